using NOAHErrorLib;
using NoahServerLib;
using NoahMQ;
using NoahDataObjects;
using NoahDataInterfaces;
using NoahServerCore;
using LogProcLib;
using ProgrammingCommonLib;

namespace NoahL
{
    public class LicenseManagerIF : ManagerIF, INoahLicenseManager
    {
        LicenseManager licenseManager;
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseManagerIF"/> class.
        /// </summary>
        /// <param name="noahClient">The noah client.</param>
        /// <param name="licenseManager">The license manager.</param>
        public LicenseManagerIF(INoahClient noahClient, LicenseManager licenseManager)
            : base(noahClient) { this.licenseManager = licenseManager; }

        public void Dispose() {
            InternalDispose(true);
            base.Dispose();
        }
        protected void InternalDispose(bool disposing) {
            if (disposing && !disposed)
                licenseManager = null;
            disposed = true;
        }

        #region INoahLicenseManager Members
        /// <summary>
        /// Gets the license info.
        /// </summary>
        /// <returns>a license info object containing the license information</returns>
        public void GetLicenseInfo(out LicenseInfo licenseInfo) { licenseManager.GetLicenseInfo(out licenseInfo); }

        /// <summary>
        /// Checks the license.
        /// </summary>
        /// <returns>success or failure</returns>
        public void CheckLicense() { licenseManager.CheckLicense(); }

        /// <summary>
        /// Increments the number of running licenses.
        /// </summary>
        public void IncrementNumberOfRunningLicenses() { licenseManager.IncrementNumberOfRunningLicenses(); }

        /// <summary>
        /// Decrements the number of running licenses.
        /// </summary>
        public void DecrementNumberOfRunningLicenses() { licenseManager.DecrementNumberOfRunningLicenses(); }

        /// <summary>
        /// Obtains the license.
        /// </summary>
        public void ObtainLicense() { licenseManager.ObtainLicense(); }
        #endregion
    }
}
