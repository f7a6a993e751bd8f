/*
 * Tests PPHelper's license loading: which file InitializeNoah4 picks, what reason code it returns,
 * the NOAH system check, variable reads with no open file, and the hardware checksum helper.
 * NewLicenseFolder creates an empty, randomly named temporary folder and points the static
 * PPHelper.lfPath at it, so the tests that call it start with no license file.
 */
using System.IO;
using NOAHErrorLib;
using NoahL;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NoahServer.Tests
{
    public class PPHelperTests
    {
        internal static string NewLicenseFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            PPHelper.lfPath = folder;
            return folder;
        }

        [Fact]
        public void InitializeNoah4ReturnsTheLibrarysReason()
        {
            string folder = NewLicenseFolder();
            PPHelper helper = new PPHelper(true);
            // A missing noah4.lf gives PP_FILE_NOT_FOUND, while a file with unreadable content
            // gives PP_INVALID_LICENSE, and LicensePath then names that file.
            Assert.Equal(PP_RET_CODE.PP_FILE_NOT_FOUND, helper.InitializeNoah4(false, false));

            File.WriteAllText(Path.Combine(folder, "noah4.lf"), "no license");
            Assert.Equal(PP_RET_CODE.PP_INVALID_LICENSE, helper.InitializeNoah4(false, false));
            Assert.Equal(Path.Combine(folder, "noah4.lf"), helper.LicensePath());
        }

        [Fact]
        public void WithoutNoah4FileTheDemoFileIsTriedWhenAccepted()
        {
            string folder = NewLicenseFolder();
            PPHelper helper = new PPHelper(true);
            File.WriteAllText(Path.Combine(folder, "demo4.lf"), "no license");
            // With the second argument true and no noah4.lf, demo4.lf is tried; with false the
            // demo file is ignored and the path falls back to noah4.lf.
            Assert.Equal(PP_RET_CODE.PP_INVALID_LICENSE, helper.InitializeNoah4(false, true));
            Assert.Equal(Path.Combine(folder, "demo4.lf"), helper.LicensePath());

            Assert.Equal(PP_RET_CODE.PP_FILE_NOT_FOUND, helper.InitializeNoah4(false, false));
            Assert.Equal(Path.Combine(folder, "noah4.lf"), helper.LicensePath());
        }

        [Fact]
        public void NoahSystemTestThrowsUnlessIgnored()
        {
            NewLicenseFolder();
            PPHelper helper = new PPHelper(false);
            // A helper built with false fails the NOAH system check unless the first argument is
            // true, which skips the check and goes on to the file lookup.
            NOAHException e = Assert.Throws<NOAHException>(() => helper.InitializeNoah4(false, true));
            Assert.Equal(NOAHErrorType.NOAH_SYSTEM_NOT_DETECTED, e.ErrorType);
            Assert.Equal(PP_RET_CODE.PP_FILE_NOT_FOUND, helper.InitializeNoah4(true, false));
        }

        [Fact]
        public void WithoutOpenFileVariablesReadAsErrors()
        {
            // No folder is set up and nothing is initialized, so the string read is expected to
            // yield null and the numeric read -1.
            PPHelper helper = new PPHelper(true);
            Assert.Null(helper.GetString(PP_VAR_CHAR.VAR_COMPANY));
            Assert.Equal(-1, helper.GetValue(PP_VAR_NUM.VAR_SERIAL_NUMBER));
        }

        [Fact]
        public void HardwareChecksums()
        {
            // The checksum must stay within 0 to 999999, repeat for the same serial and change
            // when only the last character does; GetInfo is expected to report false here.
            int checksum = HWCheckVer1.StringToInt("WD-WCC4N1234567");
            Assert.InRange(checksum, 0, 999999);
            Assert.Equal(checksum, HWCheckVer1.StringToInt("WD-WCC4N1234567"));
            Assert.NotEqual(checksum, HWCheckVer1.StringToInt("WD-WCC4N1234568"));
            Assert.False(new HWCheck().GetInfo(out _, out _));
        }
    }
}
