/*
 * Loads a license through the PPHelper base, caches its end-user and licensee fields, and decides
 * whether the license is usable, blacklisted or expired. CheckLicense runs the full check only
 * once and then rethrows the cached status until Reload clears licenseChecked. Two soft-expiry
 * marker dates are used: a failed clock check marks the license through SetSuspicousLicense, and
 * Blacklisted and Suspicious compare the live soft-expiry date against the markers only when
 * esMagic is set. The property getters return the snapshot taken by the last SetProperties.
 */
using System;
using Microsoft.Win32;
using System.Security.Cryptography;
using NoahL;
using CommonLib;
using InputManager;
using NOAHErrorLib;

namespace NoahL
{
    /// <summary>
    /// Result codes of InitializeNoah4, where success is 1.
    /// </summary>
    class PP_RET_EZTRIAL1 // eztrial1
    {
        internal const int PP_FAILURE = 0;
        internal const int PP_SUCCESS = 1;
    }

    /// <summary>
    /// Result codes of the valdate and expired checks, where PP_TRUE is 1 and success is 0, so
    /// these must not be mixed with PP_RET_EZTRIAL1.
    /// </summary>
    class PP_RET_CODE // retcode
    {
        internal const int PP_SUCCESS = 0;
        internal const int PP_TRUE = 1;
        internal const int PP_INVALID_HANDLE = -1;
        internal const int PP_FILE_NOT_FOUND = -2;
        internal const int PP_INVALID_LICENSE = -3;
    }

    class LicenseFile : PPHelper
    {
        private bool licenseOk = false;
        private Int32 Eztrial1Res = 0;

        /// <summary>
        /// Soft-expiry marker that Suspicious tests for; the year-1000 date below is the marker
        /// that Blacklisted tests for.
        /// </summary>
        internal static readonly DateTime SuspicousDate = new DateTime(3000, 1, 1);
        internal static readonly DateTime BlacklistkDate = new DateTime(1000, 1, 1);

        /// <summary>
        /// Stays at CANT_VALIDATE_LIC_FILE until a check finishes; internalCheckLicense resets it
        /// at the start of every run.
        /// </summary>
        private NOAHErrorType licenseStatus = NOAHErrorType.CANT_VALIDATE_LIC_FILE; // default

        private string endUserFirstName = null;
        private string endUserLastName = null;
        private string endUserAddress2 = null;
        private string endUserAddress1 = null;
        private string endUserCity = null;
        private string endUserCompany = null;
        private string endUserCountry = null;
        private string endUserEMail = null;
        private string endUserPhone = null;
        private string endUserFax = null;
        private string endUserProvince = null;
        private string endUserZip = null;
        private Int32 licenseeManufacturerID = 0;
        private Int32 licenseeSalesPersonID = 0;
        private string n3SerialNumber = null;
        private Int32 n3DaysLeft = 0;
        private Int16 n3LicenseType = 0;
        private Int32 maxNumberOfConcurrentUsers = 0;
        private string expireType = null;

        public LicenseFile(bool noahSystem)
            : base(noahSystem) {
        }

        #region Support Methods

        /// <summary>
        /// The first call, or the first call after Reload, does the full check. Later calls only
        /// rethrow the cached status, so a changed file is not seen until Reload.
        /// </summary>
        internal void CheckLicense() {
            if (!licenseChecked)
                internalCheckLicense();
            if (!licenseOk)
                throw new NOAHException(licenseStatus);
        }

        /// <summary>
        /// True when the soft expiry equals one of the two marker dates; it gates Blacklisted and
        /// Suspicious.
        /// </summary>
        private bool esMagic = false;

        private bool IsESmagic() {
            DateTime softExpiry = GetDate(PP_VAR_DATE.VAR_EXP_DATE_SOFT);
            return softExpiry == SuspicousDate || softExpiry == BlacklistkDate;
        }

        /// <summary>
        /// Needs lastDay and esMagic from SetProperties. If valdate does not report PP_TRUE, the
        /// license is marked suspicious with the hard expiry date. If it passes and the license was
        /// marked suspicious, it is set back to ok. esMagic is recomputed last, so Blacklisted and
        /// Suspicious see the soft date as it stands after either change.
        /// </summary>
        private void CheckForClockTamper() {
            if (Blacklisted)
                return;
            if (valdate() != PP_RET_CODE.PP_TRUE)
                SetSuspicousLicense(lastDay);
            else if (Suspicious)
                SetLicenseStateOk();
            esMagic = IsESmagic();
        }

        bool licenseChecked = false;

        /// <summary>
        /// Order matters. InitializeNoah4 must succeed before any property is read, and
        /// SetProperties must run before the tamper check. Blacklisting is tested before expiry, so
        /// a blacklisted license reports LICENSE_BLACKLISTED even if it is also expired. A
        /// non-success init result without an exception leaves the status at
        /// CANT_VALIDATE_LIC_FILE.
        /// </summary>
        private bool internalCheckLicense() {
            // Set first, so CheckLicense does not retry a failed check until Reload.
            licenseChecked = true;
            licenseOk = false;
            licenseStatus = NOAHErrorType.CANT_VALIDATE_LIC_FILE;
            try {
                Eztrial1Res = InitializeNoah4(false, true);
            } catch (NOAHException e) {
                licenseStatus = e.ErrorType;
                return false;
            }
            if (Eztrial1Res != PP_RET_EZTRIAL1.PP_SUCCESS)
                return false;
            SetProperties();
            CheckForClockTamper();
            if (Blacklisted) {
                licenseStatus = NOAHErrorType.LICENSE_BLACKLISTED;
                return false;
            }
            if (expired() == PP_RET_CODE.PP_TRUE) {
                licenseStatus = NOAHErrorType.LICENSE_EXPIRED;
                return false;
            }
            licenseStatus = NOAHErrorType.OK;
            licenseOk = true;
            return true;
        }

        DateTime? lastDay = null;

        /// <summary>
        /// Sets the properties.
        /// </summary>
        private void SetProperties() {
            endUserFirstName = GetString(PP_VAR_CHAR.VAR_FIRST_NAME);
            endUserLastName = GetString(PP_VAR_CHAR.VAR_LAST_NAME);
            endUserAddress1 = GetString(PP_VAR_CHAR.VAR_ADDRESS1);
            endUserAddress2 = GetString(PP_VAR_CHAR.VAR_ADDRESS2);
            endUserCity = GetString(PP_VAR_CHAR.VAR_CITY);
            endUserCompany = GetString(PP_VAR_CHAR.VAR_COMPANY);
            endUserCountry = GetString(PP_VAR_CHAR.VAR_COUNTRY);
            endUserEMail = GetString(PP_VAR_CHAR.VAR_EMAIL);
            endUserPhone = GetString(PP_VAR_CHAR.VAR_PHONE);
            endUserFax = GetString(PP_VAR_CHAR.VAR_FAX);
            endUserProvince = GetString(PP_VAR_CHAR.VAR_PROVINCE);
            endUserZip = GetString(PP_VAR_CHAR.VAR_ZIP);
            licenseeManufacturerID = GetValue(PP_VAR_NUM.VAR_MANUFACTURER_ID);
            licenseeSalesPersonID = GetValue(PP_VAR_NUM.VAR_SALES_PERSON_ID);
            n3SerialNumber = GetValue(PP_VAR_NUM.VAR_SERIAL_NUMBER).ToString();
            n3DaysLeft = daysleft();
            n3LicenseType = (Int16)GetValue(PP_VAR_NUM.VAR_LICENSE_TYPE);
            maxNumberOfConcurrentUsers = GetValue(PP_VAR_NUM.VAR_MAX_USERS);
            expireType = GetString(PP_VAR_CHAR.VAR_EXPIRE_TYPE);
            DateTime hardExpiry = GetDate(PP_VAR_DATE.VAR_EXP_DATE_HARD);
            // A default DateTime is read as no hard expiry and becomes null.
            lastDay = hardExpiry == default(DateTime) ? (DateTime?)null : hardExpiry;
            esMagic = IsESmagic();
        }

        #endregion

        /// <summary>
        /// Reloads this instance.
        /// </summary>
        internal void Reload() {
            // Only uninitializes; the next CheckLicense repeats the load and refills every cached
            // field.
            Uninitialize();
            licenseChecked = false;
        }

        #region Public Properties

        /// <summary>
        /// The getters expose the SetProperties snapshot; before a successful load, strings are
        /// null and numbers are 0. The private setters do nothing.
        /// </summary>
        public string EndUserFirstName {
            get { return endUserFirstName; }
            private set { }
        }
        public string EndUserLastName {
            get { return endUserLastName; }
            private set { }
        }
        public string EndUserAddress1 {
            get { return endUserAddress1; }
            private set { }
        }
        public string EndUserAddress2 {
            get { return endUserAddress2; }
            private set { }
        }
        public string EndUserCity {
            get { return endUserCity; }
            private set { }
        }
        public string EndUserCompany {
            get { return endUserCompany; }
            private set { }
        }
        public string EndUserCountry {
            get { return endUserCountry; }
            private set { }
        }
        public string EndUserEMail {
            get { return endUserEMail; }
            private set { }
        }
        public string EndUserFax {
            get { return endUserFax; }
            private set { }
        }
        public string EndUserPhone {
            get { return endUserPhone; }
            private set { }
        }
        public string EndUserProvince {
            get { return endUserProvince; }
            private set { }
        }
        public string EndUserZip {
            get { return endUserZip; }
            private set { }
        }
        public Int32 LicenseeManufacturerID {
            get { return licenseeManufacturerID; }
            private set { }
        }
        public Int32 LicenseeSalesPersonID {
            get { return licenseeSalesPersonID; }
            private set { }
        }

        public string N3SerialNumber {
            get { return n3SerialNumber; }
            private set { }
        }
        public Int32 N3DaysLeft {
            get { return n3DaysLeft; }
            private set { }
        }
        public Int16 N3LicenseType {
            get { return n3LicenseType; }
            private set { }
        }
        public Int32 MaxNumberOfConcurrentUsers {
            get { return maxNumberOfConcurrentUsers; }
            private set { }
        }
        public string ExpireType {
            get { return expireType; }
            private set { }
        }
        /// <summary>
        /// Gets a value indicating whether this <see cref="LicenseFile"/> is blacklisted.
        /// </summary>
        /// <value><c>true</c> if blacklisted; otherwise, <c>false</c>.</value>
        public bool Blacklisted {
            // Unlike the cached fields, this reads the soft expiry on each call, but it only
            // counts when esMagic was set by the last refresh.
            get { return esMagic && GetDate(PP_VAR_DATE.VAR_EXP_DATE_SOFT) == BlacklistkDate; }
            private set { }
        }
        /// <summary>
        /// Gets a value indicating whether this <see cref="LicenseFile"/> is suspicious.
        /// </summary>
        /// <value><c>true</c> if suspicious; otherwise, <c>false</c>.</value>
        public bool Suspicious {
            get { return esMagic && GetDate(PP_VAR_DATE.VAR_EXP_DATE_SOFT) == SuspicousDate; }
            private set { }
        }

        /// <summary>
        /// Gets the expire date.
        /// </summary>
        /// <value>The expire date.</value>
        public DateTime? ExpireDate {
            // Null when the license has no hard expiry date or has not been loaded.
            get { return lastDay; }
            private set { }
        }

        #endregion
    }
}
