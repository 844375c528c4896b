/*
 * Keeps one Device for each drive path ever seen. Entries are added but never removed, so a drive
 * that goes away keeps its Device and its flags. A:\ and B:\ are present from the start.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DDJDevice
{
    // デバイス (ドライブ) の一覧
    public class DeviceManager
    {
        // 0, 1 は A:\, B:\ (フロッピー、MMAN は 2 から見る)
        private readonly List<Device> devices = new List<Device> { new Device("A:\\"), new Device("B:\\") };

        // 2 から: これまでにマウントされたドライブ (Windows のドライブレターの欄と同じく、外されても欄は残り、
        // MMAN.CheckDevice が Exist と DriveInfo.GetDrives() を比べて出入りを見る)
        public Device[] deviceArray
        {
            get
            {
                // Each read adds every drive present now and then returns a snapshot array,
                // reusing existing entries.
                foreach (DriveInfo info in DriveInfo.GetDrives()) Select(info.Name);
                return devices.ToArray();
            }
        }

        // パスのデバイスを返す (一覧になければ加える)
        public Device Select(string drivePath)
        {
            // Matching ignores case, so "c:\" and "C:\" share an entry. Unknown paths are created,
            // which lets Register and Unregister act on drives not listed yet.
            Device device = devices.Find(d => d.DrivePath.Equals(drivePath, StringComparison.OrdinalIgnoreCase));
            if (device == null)
            {
                device = new Device(drivePath);
                devices.Add(device);
            }
            return device;
        }

        // データベースを作ったデバイスを有効にする
        public void Register(string drivePath)
        {
            Select(drivePath).Valid = true;
        }

        // データベースがなくなったデバイスを無効にする
        public void Unregister(string drivePath)
        {
            Select(drivePath).Valid = false;
        }
    }
}
