/*
 * Exercises LicenseManager and the per-client LicenseManagerIF wrapper against empty or junk
 * license folders, checking the error codes they report and that a license file appearing later is
 * picked up by polling. Each test first points PPHelper at its own new temporary folder, so no
 * file left by an earlier test can be seen.
 */
using System;
using System.IO;
using System.Threading;
using NOAHErrorLib;
using NoahDataObjects;
using NoahL;
using NoahServerLib;
using Xunit;

namespace NoahServer.Tests
{
    public class LicenseManagerTests
    {
        /// <summary>
        /// Fixed caller identity for the wrapper; only Name is asserted on, and the other values
        /// just satisfy the interface.
        /// </summary>
        class Client : INoahClient
        {
            public string Name { get { return "client"; } }
            public string IPAddress { get { return "127.0.0.1"; } }
            public int ClientPid { get { return 1; } }
            public Guid ConnectionGUID { get { return Guid.Empty; } }
            public string ClientVersion { get { return "4"; } }
        }

        [Fact]
        public void ClientIsRefusedWithCantValidateLicenseFile()
        {
            PPHelperTests.NewLicenseFolder();
            // With an empty folder no license can be validated, so CheckLicense, the status from
            // GetLicenseInfo and ObtainLicense are all expected to give CANT_VALIDATE_LIC_FILE.
            LicenseManagerIF license = new LicenseManagerIF(new Client(), new LicenseManager(true, true));
            Assert.Equal("client", license.Name);
            Assert.Equal(NOAHErrorType.CANT_VALIDATE_LIC_FILE, Assert.Throws<NOAHException>(() => license.CheckLicense()).ErrorType);
            LicenseInfo info;
            license.GetLicenseInfo(out info);
            Assert.Equal(NOAHErrorType.CANT_VALIDATE_LIC_FILE, info.LicenseStatus);
            Assert.Equal(NOAHErrorType.CANT_VALIDATE_LIC_FILE, Assert.Throws<NOAHException>(() => license.ObtainLicense()).ErrorType);
        }

        [Fact]
        public void WithoutNoahSystemTheManagerReportsIt()
        {
            PPHelperTests.NewLicenseFolder();
            // Constructed with false as the first argument, the manager is expected to report
            // NOAH_SYSTEM_NOT_DETECTED as its status rather than throw.
            LicenseManager manager = new LicenseManager(false, true);
            Assert.Equal((int)NOAHErrorType.NOAH_SYSTEM_NOT_DETECTED, manager.LicenseStatus);
        }

        [Fact]
        public void LicenseFileWrittenIntoTheFolderIsReloaded()
        {
            string folder = PPHelperTests.NewLicenseFolder();
            LicenseManager manager = new LicenseManager(true);
            int loads = 0;
            manager.LicenseFileLoaded += () => loads++;
            // A check on the still empty folder must not raise LicenseFileLoaded.
            manager.Check2ReLoad(1);
            Assert.Equal(0, loads);

            File.WriteAllText(Path.Combine(folder, "noah4.lf"), "no license");
            // Polls up to 100 times at 100 ms, about 10 seconds in all, and stops once the event
            // fires; the junk file must load exactly once and then fail validation.
            for (int i = 0; i < 100 && loads == 0; i++)
            {
                Thread.Sleep(100);
                manager.Check2ReLoad(1);
            }
            Assert.Equal(1, loads);
            Assert.Equal((int)NOAHErrorType.CANT_VALIDATE_LIC_FILE, manager.LicenseStatus);
        }
    }
}
