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
using NoahServerLib.Common.Way.Common.NoahHelper;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NoahL
{/// <summary>
 /// Verwaltung des Lizenzsystem (P&P)
 /// </summary>
    public class PPHelper
    {
        private string NoahLicenseFilePath;
        protected int lfhandle;
        private readonly bool noahSystemDetected;
        private readonly Mutex lfAccess;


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
        [DllImport("keylib32v3.dll", CharSet = CharSet.Ansi)]
        private static extern int pp_getvarchar(int handle, int varNo, [MarshalAs(UnmanagedType.LPStr)] StringBuilder buffer);
        [DllImport("keylib32v3.dll", CharSet = CharSet.Ansi)]
        private static extern int pp_setvarchar(int handle, int varNo, [MarshalAs(UnmanagedType.LPStr)] StringBuilder buffer);
        [DllImport("keylib32v3.dll", CharSet = CharSet.Ansi)]
        private static extern int pp_getvarnum(int handle, int varNo, ref int value);
        [DllImport("keylib32v3.dll", CharSet = CharSet.Ansi)]
        private static extern int pp_getvardate(int handle, int varNo, ref int monthHours, ref int dayMinutes, ref int yearSeconds);
        [DllImport("keylib32v3.dll", CharSet = CharSet.Ansi)]
        private static extern int pp_setvardate(int handle, int varNo, int monthHours, int dayMinutes, int yearSeconds);

        private readonly Dictionary<long, string> licenstypestring;

        public static string lfPath;


        /// <summary>
        /// .ctor
        /// </summary>
        /// <param name="noahSystemDetected"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PPHelper(bool noahSystemDetected)
        {
            this.noahSystemDetected = noahSystemDetected;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        static PPHelper()
        {
            lfPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), NoahLib.Constants.CommonProgramFilesSubPath);
        }


        /// <summary>
        /// Free Resources
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Uninitialize()
        {
        }


        #region 3-er kompatibel, powrer&power bis 13.0.0.0

        /// <summary>
        /// Ermittelt den vollständigen Dateinamen für die noah3.lf im 3.0.x Format.
        /// </summary>
        /// <returns>den vollständigen dateinamen</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetLicenseFileInfo()
        {
            return null;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DumpProperties()
        {
        }
        #endregion

        /// <summary>
        /// Lizenzdateipfad vollständig
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string LicensePath(string LicenseFileName)
        {
            return null;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public string LicensePath()
        {
            return null;
        }


        /// <summary>
        /// Lizenzsystem initialisieren, wenn chsapiActive = false
        /// </summary>
        /// <param name="ignoreNoahSystemDetected">Keine Exception werfen wenn NOAH-Systemtest fehlgeschlagen war</param>
        /// <param name="acceptDemoFile">Lizenzcheck soll Demo-Lizensen zulassen</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitializeNoah3(bool ignoreNoahSystemDetected, bool acceptDemoFile)
        {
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
            return 0;
        }


        /// <summary>
        /// Ermittelt die Lizenzart-Informationen aus einem in P&P darstellbaren LicenseType
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool GetTypeInf(LicenseType LicenseType, out LicenseProductType ProductType, out LicenseUserType UserType)
        {
            ProductType = default(LicenseProductType);
            UserType = default(LicenseUserType);
            return true;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private int ToInt(string s)
        {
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
            return true;
        }


        /// <summary>
        /// Ermittelt die Hardwareinformationsversion aus der Hardwareinformation 
        /// </summary>
        /// <param name="FileInfo">die Hardwareinformation als String (25 Zeichen)</param>
        /// <returns>Wert der Hardwareinformationsversion</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int GetHardwareInfoVersion(string FileInfo)
        {
            return 0;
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
            return true;
        }

        /// <summary>
        /// Hardwareanbindung prüfen
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckHardware()
        {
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
            return 0;
        }


        /// <summary>
        /// Entfernt die von ezlib unsachgemäß gesetzten ACLs: Everyone "Full Control" 
        /// für licence files and subdirs
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RemoveEveryoneAclAddedByLicenseSystem()
        {
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private int Eztrial1(string demoLFFilepath, string passWord, ref int errorCode)
        {
            return 0;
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
            return 0;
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
            return 0;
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
        }
        #endregion


        /// <summary>
        /// Liest die P&P Variable "expired" aus der LIzenzdatei
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int expired()
        {
            return 0;
        }


        /// <summary>
        /// Liest die P&P Variable "days left" aus der LIzenzdatei
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int daysleft()
        {
            return 0;
        }


        /// <summary>
        /// Liest die P&P Variable "valdate" aus der Lizenzdatei
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int valdate()
        {
            return 0;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsLicenseNorP()
        {
            return true;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetLicenseStateBlacklisted()
        {
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetSuspicousLicense(DateTime? expireDate)
        {
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetLicenseStateOk()
        {
        }
    }
}
