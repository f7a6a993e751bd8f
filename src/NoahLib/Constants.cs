/*
 * Shared constants and license enums. Numbering starts at 1, so a zero value matches no named
 * member.
 */
namespace NoahLib
{
    public static class Constants
    {
        public const string CommonProgramFilesSubPath = "NoahServer";
    }

    public enum LicenseType
    {
        NoahSingleUser = 1,
        NoahMultiUser = 2,
        NoahDemo = 3
    }

    public enum LicenseProductType
    {
        Noah = 1,
        Demo = 2
    }

    public enum LicenseUserType
    {
        SingleUser = 1,
        MultiUser = 2
    }
}
