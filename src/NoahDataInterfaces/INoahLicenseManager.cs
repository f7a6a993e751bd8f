/*
 * License operations for a caller; GetLicenseInfo returns its data through an out parameter.
 */
using NoahDataObjects;

namespace NoahDataInterfaces
{
    public interface INoahLicenseManager
    {
        void GetLicenseInfo(out LicenseInfo licenseInfo);
        void CheckLicense();
        void IncrementNumberOfRunningLicenses();
        void DecrementNumberOfRunningLicenses();
        void ObtainLicense();
    }
}
