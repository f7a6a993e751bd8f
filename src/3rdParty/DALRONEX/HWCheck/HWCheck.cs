/*
 * Reads the first disk drive serial number and the first main board serial number, each reduced to
 * an integer by HWCheckVer1.SerialNumbers, and checks them against expected values. Verify stores
 * the fresh readings in the instance fields before comparing.
 */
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
            try {
                diskDriveSrialNo = HWCheckVer1.SerialNumbers("Win32_DiskDrive")[0];
                mainBoardSerialNo = HWCheckVer1.SerialNumbers("Win32_BaseBoard")[0];
            } catch (Exception) {
                return false;
            }
            return true;
        }
        public bool Verify(Int32 diskDriveSerialNo, Int32 mainBoardSerialNo) {
            return GetInfo(out DiskDriveSerialNo, out MainBoardSerialNo)
                && DiskDriveSerialNo == diskDriveSerialNo && MainBoardSerialNo == mainBoardSerialNo;
        }
    }
}
