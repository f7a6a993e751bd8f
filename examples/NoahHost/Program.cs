// Does the NOAH server's part for one client, which is not part of these sources:
// loads the license through a LicenseManager, offers it through a LicenseManagerIF and reloads
// it when the license folder changes, until Enter or end of input.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using log4net.Config;
using NOAHErrorLib;
using NoahDataObjects;
using NoahL;
using NoahServerLib;

namespace NoahHost
{
    /// <summary>
    /// Caller identity for LicenseManagerIF: a fixed name, the loopback address, this process's id
    /// and version "4". The GUID is drawn once per instance.
    /// </summary>
    class Client : INoahClient
    {
        public string Name { get { return "NoahHost"; } }
        public string IPAddress { get { return "127.0.0.1"; } }
        public int ClientPid { get { return Process.GetCurrentProcess().Id; } }
        public Guid ConnectionGUID { get; } = Guid.NewGuid();
        public string ClientVersion { get { return "4"; } }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            BasicConfigurator.Configure();
            // Without an argument, the path already in PPHelper.lfPath stays. A relative argument
            // is resolved against the current directory.
            if (args.Length > 0)
                PPHelper.lfPath = Path.GetFullPath(args[0]);
            // Ensures the folder exists; an existing one is left untouched.
            Directory.CreateDirectory(PPHelper.lfPath);
            Console.WriteLine("license folder: {0}", PPHelper.lfPath);

            LicenseManager manager = new LicenseManager(true);
            bool loaded = false;
            // The handler only sets a flag; the polling loop reprints the report and clears it.
            manager.LicenseFileLoaded += () => loaded = true;
            LicenseManagerIF license = new LicenseManagerIF(new Client(), manager);
            Console.WriteLine("caller: {0} {1} pid {2} {3} version {4}",
                license.Name, license.IPAddress, license.ClientPid, license.ConnectionGUID, license.ClientVersion);
            Report(manager, license);

            // Reads on a pool thread so the loop can keep polling. Enter or end of input completes
            // the task and ends the loop.
            Task<string> enter = Task.Run(() => Console.ReadLine());
            // Wait returns false on each one-second timeout, so a reload check runs about once a
            // second.
            while (!enter.Wait(1000))
            {
                manager.Check2ReLoad(Environment.CurrentManagedThreadId);
                if (loaded)
                {
                    loaded = false;
                    Report(manager, license);
                }
            }
            license.Dispose();
        }

        static void Report(LicenseManager manager, LicenseManagerIF license)
        {
            Console.WriteLine("LicenseStatus: {0}", (NOAHErrorType)manager.LicenseStatus);
            Console.WriteLine("GetLicenseType: {0}", manager.GetLicenseType());
            Try("CheckLicense", license.CheckLicense);
            Try("GetLicenseInfo", () => {
                LicenseInfo info;
                license.GetLicenseInfo(out info);
                Console.Write("license status {0}, ", info.LicenseStatus);
            });
            Try("ObtainLicense", license.ObtainLicense);
            // Decrement undoes the increment, so the running count ends as before. A refused
            // increment skips the decrement.
            Try("Increment/DecrementNumberOfRunningLicenses", () => {
                license.IncrementNumberOfRunningLicenses();
                license.DecrementNumberOfRunningLicenses();
            });
        }

        /// <summary>
        /// Prints the call name, then OK or the refused error type on one line. Only NOAHException
        /// is caught; other exceptions end the program.
        /// </summary>
        static void Try(string call, Action action)
        {
            Console.Write("{0}: ", call);
            try
            {
                action();
                Console.WriteLine("OK");
            }
            catch (NOAHException e)
            {
                Console.WriteLine("refused, {0}", e.ErrorType);
            }
        }
    }
}
