/*
 * Queries Windows Management Instrumentation for the SerialNumber of every instance of a class and
 * hashes each string to an integer below one million. It then checks expected disk drive and main
 * board values against those lists. SerialNumbers is shared with HWCheck. Verify refreshes both
 * lists through GetInfo on each call and logs every comparison.
 */
using System;
using System.Collections.Generic;
using System.Management;
using log4net;

namespace NoahL
{
    public class HWCheckVer1
    {
        List<Int32> DiskDrives;
        List<Int32> MainBoards;
        private static readonly ILog log = LogManager.GetLogger(typeof(HWCheckVer1));
        /// <summary>
        /// Rolling hash: for "AB" it is 65, then (65*31+66) % 1000000 = 2081. Null or empty input
        /// gives 0, and the running value stays below 1000000, so the multiply cannot overflow
        /// Int32.
        /// </summary>
        public static int StringToInt(string Str) {
            int checksum = 0;
            foreach (char c in Str ?? "")
                checksum = (checksum * 31 + c) % 1000000;
            return checksum;
        }
        internal static List<Int32> SerialNumbers(string wmiClass) {
            List<Int32> serialNumbers = new List<Int32>();
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT SerialNumber FROM " + wmiClass))
                foreach (ManagementBaseObject mo in searcher.Get())
                    serialNumbers.Add(StringToInt((string)mo["SerialNumber"]));
            return serialNumbers;
        }
        private bool GetInfo() {
            try {
                DiskDrives = SerialNumbers("Win32_DiskDrive");
                MainBoards = SerialNumbers("Win32_BaseBoard");
            } catch (Exception e) {
                log.Warn("no hardware information", e);
                return false;
            }
            return true;
        }
        private string Found(bool Found) { return Found ? "found" : "not found"; }
        private string IntListToString(List<Int32> il) { return string.Join(", ", il); }
        internal bool Verify(Int32 DriveSerialNumber, Int32 MACAddress, Int32 MainBoardID, Int32 KeyBoardID) {
            if (!GetInfo())
                return false;
            // A match against any listed drive or board counts, not just the first one.
            bool drive = DiskDrives.Contains(DriveSerialNumber);
            bool board = MainBoards.Contains(MainBoardID);
            log.InfoFormat("disk drive {0} {1} in ({2}), main board {3} {4} in ({5})",
                DriveSerialNumber, Found(drive), IntListToString(DiskDrives), MainBoardID, Found(board), IntListToString(MainBoards));
            return drive && board;
        }
    }
}
