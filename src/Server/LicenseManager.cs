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


namespace NoahL
{
	public class LicenseManager 
	{
		public delegate void LicenseFileLoadedHandler();

		LicenseFile licenseFile;

		public event LicenseFileLoadedHandler LicenseFileLoaded {
			add { }
			remove { }
		}

		int runningLicenses;
		readonly object runningLicensesMonitor;

		readonly Boolean noahSystem;

		int licenseStatus;

		object flaglockobj;

		bool noLicenseFileWatcher = false;
		FileSystemWatcher lfWatcher;

		public LicenseManager(bool noahSystem, bool noLFWatcher = false) {} 

		private void Initialize(bool noLFWatcher = false) {}

        public int LicenseStatus { get { return 0; } }

		private void SetLicenOK() {}

		private void SetLicenseBlacklisted() {}

		private void SetLicenseSuspicious(DateTime? LastDay) {}

		private void CheckServerStatus(int threadId) {}

		private bool bReloadFlag = false;
		private bool bInReloadFlag = false;
		private DateTime LicenseLoadedTime;

		public void Check2ReLoad(int threadId){}
		
		private void LicenseFile_Changed(object sender, FileSystemEventArgs e) {}

		private void LicenseFileInitializeThread(int threadId) {}


		object lockobj = new object();

		public void GetLicenseInfo(out LicenseInfo licenseInfo) {
            licenseInfo = null;
        }

        public int GetLicenseType() { return 0; }

		public void CheckLicense(bool reload = false) {}

        public void IncrementNumberOfRunningLicenses() {}

        public void DecrementNumberOfRunningLicenses() { }

        public void ObtainLicense() {}
       
	
        LicenseFileLoadedHandler licenseFileLoaded;

		private void OnLicenseFileLoaded() { }
	}
}
