/*
 * Serializable bag of license data: end-user contact fields, licensee ids, the serial number, days
 * left, type, user limit, expiry and flags, plus the status as a NOAHErrorType. It holds no logic,
 * and every property is freely settable.
 */
using System;
using NOAHErrorLib;

namespace NoahDataObjects
{
    [Serializable]
    public class LicenseInfo
    {
        public string EndUserFirstName { get; set; }
        public string EndUserLastName { get; set; }
        public string EndUserAddress1 { get; set; }
        public string EndUserAddress2 { get; set; }
        public string EndUserCity { get; set; }
        public string EndUserCompany { get; set; }
        public string EndUserCountry { get; set; }
        public string EndUserEMail { get; set; }
        public string EndUserFax { get; set; }
        public string EndUserPhone { get; set; }
        public string EndUserProvince { get; set; }
        public string EndUserZip { get; set; }
        public Int32 LicenseeManufacturerID { get; set; }
        public Int32 LicenseeSalesPersonID { get; set; }
        public string N3SerialNumber { get; set; }
        public Int32 N3DaysLeft { get; set; }
        public Int16 N3LicenseType { get; set; }
        public Int32 MaxNumberOfConcurrentUsers { get; set; }
        public string ExpireType { get; set; }
        public bool Blacklisted { get; set; }
        public bool Suspicious { get; set; }
        /// <summary>
        /// Nullable, so a license without an expiry date can leave it unset.
        /// </summary>
        public DateTime? ExpireDate { get; set; }
        /// <summary>
        /// Defaults to OK, the enum's first member, until set.
        /// </summary>
        public NOAHErrorType LicenseStatus { get; set; }
    }
}
