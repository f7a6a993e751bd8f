/*
 * Keeps one LicenseFile and a process-wide license status, reloads the license when its folder
 * changes, and counts concurrent license users. Construction loads and checks the license at once.
 * After that, a FileSystemWatcher on PPHelper.lfPath only raises bReloadFlag, and the reload
 * itself happens when a caller polls Check2ReLoad. The reload and the readers of licenseFile share
 * lockobj, the flags share flaglockobj, and the running count has its own monitor. Subscribers of
 * LicenseFileLoaded are called after every load, outside lockobj.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Security.Cryptography;

using NOAHErrorLib;
using NoahServerLib;
using NoahMQ;
using NoahDataObjects;
using NoahDataInterfaces;
using LogProcLib;
using CommonLib;
using AADataLib;
using NoahL;
using log4net;


namespace NoahL
{
	public class LicenseManager 
	{
		public delegate void LicenseFileLoadedHandler();

		LicenseFile licenseFile;
		static readonly ILog log = LogManager.GetLogger(typeof(LicenseManager));

		public event LicenseFileLoadedHandler LicenseFileLoaded {
			add { licenseFileLoaded += value; }
			remove { licenseFileLoaded -= value; }
		}

		int runningLicenses;
		readonly object runningLicensesMonitor;

		readonly Boolean noahSystem;

		int licenseStatus;

		object flaglockobj;

		bool noLicenseFileWatcher = false;
		FileSystemWatcher lfWatcher;

		/// <summary>
		/// When noLFWatcher is true, no watcher is created, so the license then reloads only
		/// through CheckLicense(true).
		/// </summary>
		public LicenseManager(bool noahSystem, bool noLFWatcher = false) {
			this.noahSystem = noahSystem;
			runningLicensesMonitor = new object();
			flaglockobj = new object();
			licenseStatus = (int)NOAHErrorType.CANT_VALIDATE_LIC_FILE;
			Initialize(noLFWatcher);
		}

		private void Initialize(bool noLFWatcher = false) {
			noLicenseFileWatcher = noLFWatcher;
			licenseFile = new LicenseFile(noahSystem);
			LicenseFileInitializeThread(Environment.CurrentManagedThreadId);
			if (noLicenseFileWatcher)
				return;
			lfWatcher = new FileSystemWatcher(PPHelper.lfPath);
			lfWatcher.Created += LicenseFile_Changed;
			lfWatcher.Changed += LicenseFile_Changed;
			lfWatcher.Deleted += LicenseFile_Changed;
			lfWatcher.Renamed += LicenseFile_Changed;
			lfWatcher.EnableRaisingEvents = true;
		}

        public int LicenseStatus { get { return licenseStatus; } }

		private void SetLicenOK() {
			licenseStatus = (int)NOAHErrorType.OK;
		}

		private void SetLicenseBlacklisted() {
			log.Error("the license is blacklisted");
			licenseStatus = (int)NOAHErrorType.LICENSE_BLACKLISTED;
		}

		/// <summary>
		/// A clock set back only logs a warning: the status is still OK, so clients keep working.
		/// </summary>
		private void SetLicenseSuspicious(DateTime? LastDay) {
			log.WarnFormat("the system clock was set back: the license is suspicious, last day {0:d}", LastDay);
			licenseStatus = (int)NOAHErrorType.OK;
		}

		/// <summary>
		/// Maps the LicenseFile result to licenseStatus. Any NOAHException status is stored as is,
		/// and blacklisting is also logged as an error.
		/// </summary>
		private void CheckServerStatus(int threadId) {
			try {
				licenseFile.CheckLicense();
			} catch (NOAHException e) {
				log.WarnFormat("[{0}] license refused: {1}", threadId, e.ErrorType);
				if (e.ErrorType == NOAHErrorType.LICENSE_BLACKLISTED)
					SetLicenseBlacklisted();
				else
					licenseStatus = (int)e.ErrorType;
				return;
			}
			if (licenseFile.Suspicious)
				SetLicenseSuspicious(licenseFile.ExpireDate);
			else
				SetLicenOK();
		}

		private bool bReloadFlag = false;
		private bool bInReloadFlag = false;
		private DateTime LicenseLoadedTime;

		/// <summary>
		/// Does nothing unless a file event set bReloadFlag and no reload is running. The flag is
		/// cleared inside the lock, so several events before one poll lead to a single reload, and
		/// an event during the reload sets the flag again for the next poll. bInReloadFlag is reset
		/// in finally so that a failing reload does not block later ones.
		/// </summary>
		public void Check2ReLoad(int threadId){
			lock (flaglockobj) {
				if (!bReloadFlag || bInReloadFlag)
					return;
				bReloadFlag = false;
				bInReloadFlag = true;
			}
			try {
				LicenseFileInitializeThread(threadId);
			} finally {
				bInReloadFlag = false;
			}
		}
		
		private void LicenseFile_Changed(object sender, FileSystemEventArgs e) {
			log.InfoFormat("{0}: {1}", e.ChangeType, e.FullPath);
			lock (flaglockobj)
				bReloadFlag = true;
		}

		/// <summary>
		/// The LicenseFile reload and status check run under lockobj, so GetLicenseInfo and
		/// GetLicenseType never see a half-loaded license.
		/// </summary>
		private void LicenseFileInitializeThread(int threadId) {
			lock (lockobj) {
				licenseFile.Reload();
				CheckServerStatus(threadId);
				LicenseLoadedTime = DateTime.Now;
			}
			log.InfoFormat("[{0}] license file loaded at {1}: {2}", threadId, LicenseLoadedTime, (NOAHErrorType)licenseStatus);
			OnLicenseFileLoaded();
		}


		object lockobj = new object();

		public void GetLicenseInfo(out LicenseInfo licenseInfo) {
            licenseInfo = null;
			lock (lockobj) {
				licenseInfo = new LicenseInfo {
					EndUserFirstName = licenseFile.EndUserFirstName,
					EndUserLastName = licenseFile.EndUserLastName,
					EndUserAddress1 = licenseFile.EndUserAddress1,
					EndUserAddress2 = licenseFile.EndUserAddress2,
					EndUserCity = licenseFile.EndUserCity,
					EndUserCompany = licenseFile.EndUserCompany,
					EndUserCountry = licenseFile.EndUserCountry,
					EndUserEMail = licenseFile.EndUserEMail,
					EndUserFax = licenseFile.EndUserFax,
					EndUserPhone = licenseFile.EndUserPhone,
					EndUserProvince = licenseFile.EndUserProvince,
					EndUserZip = licenseFile.EndUserZip,
					LicenseeManufacturerID = licenseFile.LicenseeManufacturerID,
					LicenseeSalesPersonID = licenseFile.LicenseeSalesPersonID,
					N3SerialNumber = licenseFile.N3SerialNumber,
					N3DaysLeft = licenseFile.N3DaysLeft,
					N3LicenseType = licenseFile.N3LicenseType,
					MaxNumberOfConcurrentUsers = licenseFile.MaxNumberOfConcurrentUsers,
					ExpireType = licenseFile.ExpireType,
					Blacklisted = licenseFile.Blacklisted,
					Suspicious = licenseFile.Suspicious,
					ExpireDate = licenseFile.ExpireDate,
					LicenseStatus = (NOAHErrorType)licenseStatus
				};
			}
        }

        /// <summary>
        /// Reads the type through GetSerialAndTypeInf on each call and discards the other outputs.
        /// </summary>
        public int GetLicenseType() {
			lock (lockobj) {
				licenseFile.GetSerialAndTypeInf(out _, out var licenseType, out _, out _);
				return (int)licenseType;
			}
		}

		/// <summary>
		/// Without reload, this only tests the cached status, which may lag behind a file change
		/// until Check2ReLoad runs.
		/// </summary>
		public void CheckLicense(bool reload = false) {
			if (reload)
				LicenseFileInitializeThread(Environment.CurrentManagedThreadId);
			if (licenseStatus != (int)NOAHErrorType.OK)
				throw new NOAHException((NOAHErrorType)licenseStatus);
		}

        public void IncrementNumberOfRunningLicenses() {
			lock (runningLicensesMonitor)
				runningLicenses++;
		}

        public void DecrementNumberOfRunningLicenses() {
			lock (runningLicensesMonitor)
				runningLicenses--;
		}

        /// <summary>
        /// Only tests for a free slot and does not take one; the caller must call
        /// IncrementNumberOfRunningLicenses. With a maximum of 5, 4 running users pass and 5 throw
        /// NO_FREE_LICENSE.
        /// </summary>
        public void ObtainLicense() {
			CheckLicense();
			lock (runningLicensesMonitor)
				if (runningLicenses >= licenseFile.MaxNumberOfConcurrentUsers)
					throw new NOAHException(NOAHErrorType.NO_FREE_LICENSE);
		}
       
	
        LicenseFileLoadedHandler licenseFileLoaded;

		private void OnLicenseFileLoaded() {
			// Copying the delegate first keeps a concurrent unsubscribe from turning the field
			// null between the test and the call.
			LicenseFileLoadedHandler handler = licenseFileLoaded;
			if (handler != null)
				handler();
		}
	}
}
