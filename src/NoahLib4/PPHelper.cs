/*
 * Wraps a native licensing library so that a license file can be opened and its variables read or
 * written. Initialize, reached through InitializeNoah3 or InitializeNoah4, picks the license file
 * and opens it with pp_eztrial1, which stores a handle in lfhandle. It then refuses licenses whose
 * expire type is not N or P unless demos are accepted, checks the hardware binding, removes
 * Everyone rules below lfPath and logs the variables. The getters and setters use that handle and
 * go through Call, which serializes native calls with this instance's mutex. Uninitialize closes
 * the handle, and failed reads fall back to null, -1, 0 or default.
 */
using System;
using System.IO;
using System.Management;
using System.Security;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Threading;
using Common.Offers.Notstrom.NoahErrorDef;
using CommonUtil;
using NoahLib;
using log4net;
using System.Collections.Generic;
using System.Reflection;
using NoahServerLib.Common.Way.Common.NoahHelper;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using NOAHErrorLib;

namespace NoahL
{/// <summary>
 /// Verwaltung des Lizenzsystem (P&P)
 /// </summary>
    public class PPHelper
    {
        /// <summary>
        /// Full path of the license file chosen by Initialize; it stays null until then, and
        /// LicensePath() returns it and the log lines print it.
        /// </summary>
        private string NoahLicenseFilePath;
        /// <summary>
        /// Native handle that pp_eztrial1 fills and every later pp_ call receives; Uninitialize
        /// sets it back to 0 after closing.
        /// </summary>
        protected int lfhandle;
        /// <summary>
        /// Set once by the constructor; when false, Initialize throws unless its caller asks to
        /// ignore the system test.
        /// </summary>
        private readonly bool noahSystemDetected;
        /// <summary>
        /// Unnamed mutex owned by this instance, so it only orders the native calls made through
        /// this object, across its threads.
        /// </summary>
        private readonly Mutex lfAccess;
        /// <summary>
        /// Subtracted from the stored VAR_LICENSE_TYPE before it is mapped to LicenseType;
        /// Initialize sets 0 for noah3.lf and 100 for noah4.lf, so with the latter a stored 101
        /// maps to enum value 1.
        /// </summary>
        private int licenstypeoffset;
        private static readonly ILog log = LogManager.GetLogger(typeof(PPHelper));


        //pp library
        [DllImport("keylib32v3.dll", CharSet = CharSet.Ansi)]
        private static extern int pp_eztrial1(string filename, string password, ref int errorcode, ref int lfhandle);
        [DllImport("keylib32v3.dll", CharSet = CharSet.Ansi)]
        private static extern int pp_lfclose(int handle);
        [DllImport("keylib32v3.dll", CharSet = CharSet.Ansi)]
        public static extern int pp_expired(int handle);
        [DllImport("keylib32v3.dll", CharSet = CharSet.Ansi)]
        public static extern int pp_valdate(int handle);
        [DllImport("keylib32v3.dll", CharSet = CharSet.Ansi)]
        public static extern int pp_daysleft(int handle, ref int daysLeft);
        /// <summary>
        /// The StringBuilder is marshalled as an ANSI character buffer; GetString gives it a
        /// capacity of 256 before the native call fills it.
        /// </summary>
        [DllImport("keylib32v3.dll", CharSet = CharSet.Ansi)]
        private static extern int pp_getvarchar(int handle, int varNo, [MarshalAs(UnmanagedType.LPStr)] StringBuilder buffer);
        [DllImport("keylib32v3.dll", CharSet = CharSet.Ansi)]
        private static extern int pp_setvarchar(int handle, int varNo, [MarshalAs(UnmanagedType.LPStr)] StringBuilder buffer);
        [DllImport("keylib32v3.dll", CharSet = CharSet.Ansi)]
        private static extern int pp_getvarnum(int handle, int varNo, ref int value);
        /// <summary>
        /// GetDate and SetDate pass month, day and year in these three slots, in that order.
        /// </summary>
        [DllImport("keylib32v3.dll", CharSet = CharSet.Ansi)]
        private static extern int pp_getvardate(int handle, int varNo, ref int monthHours, ref int dayMinutes, ref int yearSeconds);
        [DllImport("keylib32v3.dll", CharSet = CharSet.Ansi)]
        private static extern int pp_setvardate(int handle, int varNo, int monthHours, int dayMinutes, int yearSeconds);

        /// <summary>
        /// Maps each LicenseType number to its enum name; DumpProperties looks up the
        /// offset-adjusted license type here.
        /// </summary>
        private readonly Dictionary<long, string> licenstypestring;

        /// <summary>
        /// Folder that LicensePath(string) combines every license file name with, and the root
        /// whose subfolders and files lose their Everyone rules.
        /// </summary>
        public static string lfPath;


        /// <summary>
        /// .ctor
        /// </summary>
        /// <param name="noahSystemDetected"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PPHelper(bool noahSystemDetected)
        {
            this.noahSystemDetected = noahSystemDetected;
            lfAccess = new Mutex();
            licenstypestring = new Dictionary<long, string>();
            // Keying by number lets TryGetValue in DumpProperties return no name for a number
            // outside the enum, for example when a failed read gives -1 minus the offset.
            foreach (LicenseType licenseType in Enum.GetValues(typeof(LicenseType)))
                licenstypestring[(long)licenseType] = licenseType.ToString();
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        static PPHelper()
        {
            // Shared by all instances; combines the machine's common program files folder with the
            // library's subpath.
            lfPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), NoahLib.Constants.CommonProgramFilesSubPath);
        }


        /// <summary>
        /// Free Resources
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Uninitialize()
        {
            // Goes through Call so the close cannot overlap another native call on the same
            // handle; later calls then pass handle 0.
            Call(() => pp_lfclose(lfhandle));
            lfhandle = 0;
        }


        #region 3-er kompatibel, powrer&power bis 13.0.0.0

        /// <summary>
        /// Ermittelt den vollständigen Dateinamen für die noah3.lf im 3.0.x Format.
        /// </summary>
        /// <returns>den vollständigen dateinamen</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetLicenseFileInfo()
        {
            return LicensePath("noah3.lf");
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DumpProperties()
        {
            log.InfoFormat("license file {0}", NoahLicenseFilePath);
            // Logs every string, number and date variable that the three enums define; failed
            // reads show up as empty, -1 or the default date.
            foreach (PP_VAR_CHAR varNo in Enum.GetValues(typeof(PP_VAR_CHAR)))
                log.InfoFormat("{0}: {1}", varNo, GetString(varNo));
            foreach (PP_VAR_NUM varNo in Enum.GetValues(typeof(PP_VAR_NUM)))
                log.InfoFormat("{0}: {1}", varNo, GetValue(varNo));
            foreach (PP_VAR_DATE varNo in Enum.GetValues(typeof(PP_VAR_DATE)))
                log.InfoFormat("{0}: {1:d}", varNo, GetDate(varNo));
            string typeName;
            // TryGetValue leaves typeName null when the adjusted number has no LicenseType, so the
            // log line then shows an empty name.
            licenstypestring.TryGetValue(GetValue(PP_VAR_NUM.VAR_LICENSE_TYPE) - licenstypeoffset, out typeName);
            log.InfoFormat("license type: {0}, days left: {1}", typeName, daysleft());
        }
        #endregion

        /// <summary>
        /// Lizenzdateipfad vollständig
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string LicensePath(string LicenseFileName)
        {
            return Path.Combine(lfPath, LicenseFileName);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public string LicensePath()
        {
            return NoahLicenseFilePath;
        }


        /// <summary>
        /// Lizenzsystem initialisieren, wenn chsapiActive = false
        /// </summary>
        /// <param name="ignoreNoahSystemDetected">Keine Exception werfen wenn NOAH-Systemtest fehlgeschlagen war</param>
        /// <param name="acceptDemoFile">Lizenzcheck soll Demo-Lizensen zulassen</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitializeNoah3(bool ignoreNoahSystemDetected, bool acceptDemoFile)
        {
            // Offset 0 reads the stored license type unchanged; the result of Initialize is
            // dropped here, so callers of this path get no error code.
            Initialize(ignoreNoahSystemDetected, acceptDemoFile, 0, GetLicenseFileInfo(), LicensePath("demo3.lf"));
        }


        /// <summary>
        /// Lizenzsystem initialisieren, wenn chsapiActive = false.
        /// Liest ein NOAH 4 USB Master-Dongle aus.
        /// </summary>
        /// <param name="ignoreNoahSystemDetected">Keine Exception werfen wenn NOAH-Systemtest fehlgeschlagen war</param>
        /// <param name="acceptDemoFile">Lizenzcheck soll Demo-Lizenzen zulassen</param>
        /// <returns>pp_eztrial1 Ergebnis, ggf. Fehlercode</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int InitializeNoah4(bool ignoreNoahSystemDetected, bool acceptDemoFile)
        {
            // Offset 100 is subtracted from the stored license type; the value returned is
            // PP_SUCCESS, the error code from pp_eztrial1, or PP_INVALID_LICENSE when a demo is
            // refused.
            return Initialize(ignoreNoahSystemDetected, acceptDemoFile, 100, LicensePath("noah4.lf"), LicensePath("demo4.lf"));
        }


        /// <summary>
        /// Ermittelt die Lizenzart-Informationen aus einem in P&P darstellbaren LicenseType
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool GetTypeInf(LicenseType LicenseType, out LicenseProductType ProductType, out LicenseUserType UserType)
        {
            ProductType = default(LicenseProductType);
            UserType = default(LicenseUserType);
            // Only the three cases below return true; any other value, including one that an
            // offset turned into an undefined number, returns false with both outputs at their
            // defaults.
            switch (LicenseType)
            {
                case LicenseType.NoahSingleUser:
                    ProductType = LicenseProductType.Noah;
                    UserType = LicenseUserType.SingleUser;
                    break;
                case LicenseType.NoahMultiUser:
                    ProductType = LicenseProductType.Noah;
                    UserType = LicenseUserType.MultiUser;
                    break;
                case LicenseType.NoahDemo:
                    ProductType = LicenseProductType.Demo;
                    UserType = LicenseUserType.SingleUser;
                    break;
                default:
                    return false;
            }
            return true;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private int ToInt(string s)
        {
            int i;
            // Text that is not a number, or is empty, gives 0, so a damaged hardware field reads
            // as zero rather than throwing.
            if (int.TryParse(s, out i))
                return i;
            return 0;
        }


        /// <summary>
        /// Gibt die Seriennummer sowie LizenzKenndaten zurück
        /// </summary>
        /// <returns>die Seriennummer bzw. 0 bei einem Fehler in der STatusvariablen char</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetSerialAndTypeInf(out int SerialNo, out LicenseType LicenseType, out LicenseProductType ProductType, out LicenseUserType UserType)
        {
            SerialNo = 0;
            LicenseType = default(LicenseType);
            ProductType = default(LicenseProductType);
            UserType = default(LicenseUserType);
            // GetValue returns -1 when the read fails, so the <= 0 test covers both a failed read
            // and a stored zero.
            int serialNo = GetValue(PP_VAR_NUM.VAR_SERIAL_NUMBER);
            if (serialNo <= 0)
                return false;
            SerialNo = serialNo;
            // The cast has no range check; for example, a stored 102 with offset 100 becomes enum
            // value 2, and GetTypeInf decides whether that value is usable.
            LicenseType = (LicenseType)(GetValue(PP_VAR_NUM.VAR_LICENSE_TYPE) - licenstypeoffset);
            return GetTypeInf(LicenseType, out ProductType, out UserType);
        }


        /// <summary>
        /// Ermittelt die Hardwareinformationsversion aus der Hardwareinformation 
        /// </summary>
        /// <param name="FileInfo">die Hardwareinformation als String (25 Zeichen)</param>
        /// <returns>Wert der Hardwareinformationsversion</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetHardwareInfoVersion(string FileInfo)
        {
            // Only the first character is the version; a non-digit gives version 0 through ToInt.
            return ToInt(FileInfo.Substring(0, 1));
        }


        /// <summary>
        /// Ermittelt die Informationen der (bis zu fünf, 5.1) Hardware-Prüfsummen aus einer Versionsabhänigen Platte
        /// </summary>
        /// <param name="Version">die Hardwareinformationsversion</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool GetHWInfFromLicenceFile(out int Version, out int DriveSerialNumber, out int MACAddress, out int MainBoardID, out int KeyBoardID)
        {
            Version = 0;
            DriveSerialNumber = 0;
            MACAddress = 0;
            MainBoardID = 0;
            KeyBoardID = 0;
            string hwInfo = GetString(PP_VAR_CHAR.VAR_HARDWARE_INFO);
            // Exactly 25 characters are required: one version character and four fields of six;
            // any other length, or null from a failed read, returns false with every output 0.
            if (hwInfo == null || hwInfo.Length != 25)
                return false;
            Version = GetHardwareInfoVersion(hwInfo);
            // The fields start at 1, 7, 13 and 19 and are six characters each; for example, a
            // string starting with "0123456" gives version 0 and drive number 123456.
            DriveSerialNumber = ToInt(hwInfo.Substring(1, 6));
            MACAddress = ToInt(hwInfo.Substring(7, 6));
            MainBoardID = ToInt(hwInfo.Substring(13, 6));
            KeyBoardID = ToInt(hwInfo.Substring(19, 6));
            return true;
        }

        /// <summary>
        /// Hardwareanbindung prüfen
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckHardware()
        {
            int version, driveSerialNumber, macAddress, mainBoardID, keyBoardID;
            // A missing or malformed hardware field skips the check, so nothing is written to the
            // license file.
            if (!GetHWInfFromLicenceFile(out version, out driveSerialNumber, out macAddress, out mainBoardID, out keyBoardID))
                return;
            // Version 0 uses HWCheck with only the drive and mainboard values; any other version
            // uses HWCheckVer1 with all four values.
            bool verified = version == 0
                ? new HWCheck().Verify(driveSerialNumber, mainBoardID)
                : new HWCheckVer1().Verify(driveSerialNumber, macAddress, mainBoardID, keyBoardID);
            if (!verified)
            {
                log.ErrorFormat("license file {0} belongs to other hardware", NoahLicenseFilePath);
                // Writes the blacklist date into the soft expiry of the open file; Initialize
                // still goes on and returns its success result.
                SetLicenseStateBlacklisted();
            }
        }


        /// <summary>
        /// Lizenzsystem initialisieren
        /// </summary>
        /// <param name="ignoreNoahSystemDetected">Keine Exception werfen wenn NOAH-Systemtest fehlgeschlagen war</param>
        /// <param name="acceptDemoFile">Lizenzcheck soll Demo-Lizenzen zulassen</param>
        /// <returns>pp_eztrial1 Ergebnis, ggf. Fehlercode</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected int Initialize(bool ignoreNoahSystemDetected, bool acceptDemoFile, int licenstypeoffset, string noah4LFFilepath, string demo4LFFilepath)
        {
            // Checked before the file is touched, so no handle is opened when this throws.
            if (!noahSystemDetected && !ignoreNoahSystemDetected)
                throw new NOAHException(NOAHErrorType.NOAH_SYSTEM_NOT_DETECTED);
            // Stored before any read, because GetSerialAndTypeInf and DumpProperties subtract it
            // from every license type read afterwards.
            this.licenstypeoffset = licenstypeoffset;
            // The demo file is used only when demos are accepted and the main file is missing;
            // otherwise the main path is passed on even if it does not exist, and pp_eztrial1
            // decides the outcome.
            NoahLicenseFilePath = acceptDemoFile && !File.Exists(noah4LFFilepath) ? demo4LFFilepath : noah4LFFilepath;
            int errorCode = 0;
            int result = Eztrial1(NoahLicenseFilePath, string.Empty, ref errorCode);
            // On failure the detail code from pp_eztrial1 is returned instead of its result, and
            // none of the later steps run.
            if (result != PP_RET_EZTRIAL1.PP_SUCCESS)
                return errorCode;
            // When demos are refused, only expire types N and P pass; the file opened above is
            // closed again before PP_INVALID_LICENSE is returned.
            if (!acceptDemoFile && !IsLicenseNorP())
            {
                log.ErrorFormat("demo license {0} not accepted", NoahLicenseFilePath);
                Uninitialize();
                return PP_RET_CODE.PP_INVALID_LICENSE;
            }
            // The hardware check may write the blacklist date before DumpProperties runs, so the
            // log shows the soft expiry as it is after that write.
            CheckHardware();
            RemoveEveryoneAclAddedByLicenseSystem();
            DumpProperties();
            return result;
        }


        /// <summary>
        /// Entfernt die von ezlib unsachgemäß gesetzten ACLs: Everyone "Full Control" 
        /// für licence files and subdirs
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RemoveEveryoneAclAddedByLicenseSystem()
        {
            try
            {
                // WorldSid is the well-known Everyone group; PurgeAccessRules drops every allow
                // and deny rule for it.
                SecurityIdentifier everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                // Only the folders and files below lfPath are changed; the access rules of lfPath
                // itself stay as they are.
                foreach (string dir in Directory.GetDirectories(lfPath, "*", SearchOption.AllDirectories))
                {
                    DirectorySecurity security = Directory.GetAccessControl(dir);
                    security.PurgeAccessRules(everyone);
                    Directory.SetAccessControl(dir, security);
                }
                foreach (string file in Directory.GetFiles(lfPath, "*", SearchOption.AllDirectories))
                {
                    FileSecurity security = File.GetAccessControl(file);
                    security.PurgeAccessRules(everyone);
                    File.SetAccessControl(file, security);
                }
            }
            catch (Exception e)
            {
                // Any exception stops the remaining folders and files, but it is only logged, so
                // Initialize still carries on.
                log.Warn("cannot remove the Everyone ACLs of the license files", e);
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private int Eztrial1(string demoLFFilepath, string passWord, ref int errorCode)
        {
            int code = 0;
            // The lambda cannot capture the ref parameter errorCode, so the local code receives
            // the value and is copied out afterwards; lfhandle is passed by ref so the native call
            // stores the new handle in the field.
            int result = Call(() => pp_eztrial1(demoLFFilepath, passWord, ref code, ref lfhandle));
            errorCode = code;
            if (result != PP_RET_EZTRIAL1.PP_SUCCESS)
                log.ErrorFormat("pp_eztrial1 failed for {0}: error code {1} ({2})", demoLFFilepath, errorCode, ErrorName(errorCode));
            return result;
        }


        private static string ErrorName(int code)
        {
            // Scans the non-public static fields of PP_RET_CODE by reflection; the cast expects
            // each field to be an int, and the first field with a matching value wins.
            foreach (FieldInfo field in typeof(PP_RET_CODE).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                if ((int)field.GetValue(null) == code)
                    return field.Name;
            return null;
        }


        private T Call<T>(Func<T> ppCall)
        {
            // Blocks until this instance's mutex is free; the finally block releases it even when
            // the native call throws.
            lfAccess.WaitOne();
            try
            {
                return ppCall();
            }
            finally
            {
                lfAccess.ReleaseMutex();
            }
        }

        #region Stringmethoden

        /// <summary>
        /// Liest eine String Variable de P&P Systems aus der Lizenzdatei aus
        /// </summary>
        /// <param name="varNo">die Variablennummer der PP P&P Variablen</param>
        /// <returns>den Wert der Variablen, ansonsten null wenn die lizenzdatei nicht geöffnet werden kann</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetString(PP_VAR_CHAR varNo)
        {
            // A failed call returns null, so callers can tell a failed read apart from an empty
            // value.
            StringBuilder buffer = new StringBuilder(256);
            if (Call(() => pp_getvarchar(lfhandle, (int)varNo, buffer)) == PP_RET_CODE.PP_SUCCESS)
                return buffer.ToString();
            return null;
        }


        /// <summary>
        /// Schreibt eine String Variable in das P&P Lizenzsystem in die Lizenzdatei
        /// </summary>
        /// <param name="varNo">die Variablennummer</param>
        /// <param name="s">der Wert der zu setzenden Lizenzvariablen</param>
        /// <returns>entweder den Wert 0, wenn erfolgreich ausgeführt, ansonsten eine P&P Fehlermeldung</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int SetString(PP_VAR_CHAR varNo, string s)
        {
            // A new StringBuilder is built from the value on each call, and the native result is
            // passed back unchanged.
            return Call(() => pp_setvarchar(lfhandle, (int)varNo, new StringBuilder(s)));
        }
        #endregion

        #region Numbermethods

        /// <summary>
        /// Liest eine numerische Lizenzvariablen aus dem P&P Lizenzsystem
        /// </summary>
        /// <param name="varNo">die variablennummer</param>
        /// <returns>der Wert der gelesenen Variablen, ansonsten -1 wenn ein Fehler aufgetreten ist</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetValue(PP_VAR_NUM varNo)
        {
            int value = 0;
            // -1 marks a failed read, so a stored -1 cannot be told apart from a failure.
            if (Call(() => pp_getvarnum(lfhandle, (int)varNo, ref value)) == PP_RET_CODE.PP_SUCCESS)
                return value;
            return -1;
        }
        #endregion

        #region PP datum methods

        /// <summary>
        /// Liest ein Datum aus der P&P Library
        /// </summary>
        /// <param name="varNo">die Datumsvariablennummer</param>
        /// <returns>den Wert der P&P Datemmsvariablen als DAte Object</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal DateTime GetDate(PP_VAR_DATE varNo)
        {
            int month = 0, day = 0, year = 0;
            // A failed read, or a year of 0 or less, gives default(DateTime); this is how the
            // zeros written by SetLicenseStateOk read back.
            if (Call(() => pp_getvardate(lfhandle, (int)varNo, ref month, ref day, ref year)) == PP_RET_CODE.PP_SUCCESS && year > 0)
                return new DateTime(year, month, day);
            return default;
        }


        /// <summary>
        /// Setzt den Wert einer Datumsvariablen in der Li9ensdatei
        /// </summary>
        /// <param name="varNo">die P&P Datumsvariablennumer</param>
        /// <param name="month">der Monat</param>
        /// <param name="day">der Tag</param>
        /// <param name="year">das Jahr</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetDate(PP_VAR_DATE varNo, int month, int day, int year)
        {
            // The native result is dropped, so callers such as SetLicenseStateBlacklisted learn
            // nothing about a failed write.
            Call(() => pp_setvardate(lfhandle, (int)varNo, month, day, year));
        }
        #endregion


        /// <summary>
        /// Liest die P&P Variable "expired" aus der LIzenzdatei
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int expired()
        {
            // Returns the native code as is, with no mapping.
            return Call(() => pp_expired(lfhandle));
        }


        /// <summary>
        /// Liest die P&P Variable "days left" aus der LIzenzdatei
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int daysleft()
        {
            int daysLeft = 0;
            // A failed call gives 0, the same value as a license with no days left.
            if (Call(() => pp_daysleft(lfhandle, ref daysLeft)) == PP_RET_CODE.PP_SUCCESS)
                return daysLeft;
            return 0;
        }


        /// <summary>
        /// Liest die P&P Variable "valdate" aus der Lizenzdatei
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int valdate()
        {
            return Call(() => pp_valdate(lfhandle));
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsLicenseNorP()
        {
            string expireType = GetString(PP_VAR_CHAR.VAR_EXPIRE_TYPE);
            // Any other value, including null from a failed read, fails the test, and Initialize
            // then refuses the file when demos are not accepted.
            return expireType == "N" || expireType == "P";
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetLicenseStateBlacklisted()
        {
            // Only the soft expiry is overwritten, using the parts of LicenseFile.BlacklistkDate.
            SetDate(PP_VAR_DATE.VAR_EXP_DATE_SOFT, LicenseFile.BlacklistkDate.Month, LicenseFile.BlacklistkDate.Day, LicenseFile.BlacklistkDate.Year);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetSuspicousLicense(DateTime? expireDate)
        {
            // The soft expiry gets LicenseFile.SuspicousDate; the hard expiry changes only when a
            // date is given, so null leaves the one in the file.
            SetDate(PP_VAR_DATE.VAR_EXP_DATE_SOFT, LicenseFile.SuspicousDate.Month, LicenseFile.SuspicousDate.Day, LicenseFile.SuspicousDate.Year);
            if (expireDate.HasValue)
                SetDate(PP_VAR_DATE.VAR_EXP_DATE_HARD, expireDate.Value.Month, expireDate.Value.Day, expireDate.Value.Year);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetLicenseStateOk()
        {
            // Zero month, day and year clear the soft expiry; GetDate then returns
            // default(DateTime) for it, because the year is not above 0.
            SetDate(PP_VAR_DATE.VAR_EXP_DATE_SOFT, 0, 0, 0);
        }
    }
}
