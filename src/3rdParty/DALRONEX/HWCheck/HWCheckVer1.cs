using System;
using System.Collections.Generic;

namespace NoahL
{
    public class HWCheckVer1
    {
        List<Int32> DiskDrives;
        List<Int32> MainBoards;
        public static int StringToInt(string Str) { return 0; }
        private bool GetInfo() { return true; }
        private string Found(bool Found) { return null; }
        private string IntListToString(List<Int32> il) { return null; }
        internal bool Verify(Int32 DriveSerialNumber, Int32 MACAddress, Int32 MainBoardID, Int32 KeyBoardID) { return true; }
    }
}
