using System;

namespace NoahL
{
    public class HWCheck
    {
        Int32 DiskDriveSerialNo;
        Int32 MainBoardSerialNo;
        public bool GetInfo(out Int32 diskDriveSrialNo, out Int32 mainBoardSerialNo) {
            diskDriveSrialNo = 0;
            mainBoardSerialNo = 0;
            return true;
        }
        public bool Verify(Int32 diskDriveSerialNo, Int32 mainBoardSerialNo) { return true; }
    }
}
