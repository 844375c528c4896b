using System;

namespace DDJDevice
{
    // デバイス (ドライブ) ひとつ分の状態
    public class Device
    {
        /// <summary>
        /// The path is fixed at construction; DeviceManager.Select matches on it ignoring case.
        /// </summary>
        public Device(string drivePath)
        {
            DrivePath = drivePath;
        }

        // ドライブのパス (DriveInfo.Name と同じ書き方)
        public string DrivePath { get; private set; }

        // ドライブがつながっている
        public bool Exist { get; set; }

        // RALRALIX_DJ のデータベースがある (登録済み)
        public bool Valid { get; set; }
    }
}
