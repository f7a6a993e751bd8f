using System;
using Microsoft.Win32;
using System.Security.Cryptography;
using NoahL;
using CommonLib;
using InputManager;
using NOAHErrorLib;

namespace NoahL
{
    class PP_RET_EZTRIAL1 // eztrial1
    {
        internal const int PP_FAILURE = 0;
        internal const int PP_SUCCESS = 1;
    }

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

        internal static readonly DateTime SuspicousDate = new DateTime(3000, 1, 1);
        internal static readonly DateTime BlacklistkDate = new DateTime(1000, 1, 1);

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

        internal void CheckLicense() {
        }

        private bool esMagic = false;

        private bool IsESmagic() {
            return true;
        }

        private void CheckForClockTamper() {
        }

        bool licenseChecked = false;

        private bool internalCheckLicense() {
            return true;
        }

        DateTime? lastDay = null;

        /// <summary>
        /// Sets the properties.
        /// </summary>
        private void SetProperties() {
        }

        #endregion

        /// <summary>
        /// Reloads this instance.
        /// </summary>
        internal void Reload() {
        }

        #region Public Properties

        public string EndUserFirstName {
            get { return null; }
            private set { }
        }
        public string EndUserLastName {
            get { return null; }
            private set { }
        }
        public string EndUserAddress1 {
            get { return null; }
            private set { }
        }
        public string EndUserAddress2 {
            get { return null; }
            private set { }
        }
        public string EndUserCity {
            get { return null; }
            private set { }
        }
        public string EndUserCompany {
            get { return null; }
            private set { }
        }
        public string EndUserCountry {
            get { return null; }
            private set { }
        }
        public string EndUserEMail {
            get { return null; }
            private set { }
        }
        public string EndUserFax {
            get { return null; }
            private set { }
        }
        public string EndUserPhone {
            get { return null; }
            private set { }
        }
        public string EndUserProvince {
            get { return null; }
            private set { }
        }
        public string EndUserZip {
            get { return null; }
            private set { }
        }
        public Int32 LicenseeManufacturerID {
            get { return 0; }
            private set { }
        }
        public Int32 LicenseeSalesPersonID {
            get { return 0; }
            private set { }
        }

        public string N3SerialNumber {
            get { return null; }
            private set { }
        }
        public Int32 N3DaysLeft {
            get { return 0; }
            private set { }
        }
        public Int16 N3LicenseType {
            get { return 0; }
            private set { }
        }
        public Int32 MaxNumberOfConcurrentUsers {
            get { return 0; }
            private set { }
        }
        public string ExpireType {
            get { return null; }
            private set { }
        }
        /// <summary>
        /// Gets a value indicating whether this <see cref="LicenseFile"/> is blacklisted.
        /// </summary>
        /// <value><c>true</c> if blacklisted; otherwise, <c>false</c>.</value>
        public bool Blacklisted {
            get { return true; }
            private set { }
        }
        /// <summary>
        /// Gets a value indicating whether this <see cref="LicenseFile"/> is suspicious.
        /// </summary>
        /// <value><c>true</c> if suspicious; otherwise, <c>false</c>.</value>
        public bool Suspicious {
            get { return true; }
            private set { }
        }

        /// <summary>
        /// Gets the expire date.
        /// </summary>
        /// <value>The expire date.</value>
        public DateTime? ExpireDate {
            get { return null; }
            private set { }
        }

        #endregion
    }
}
