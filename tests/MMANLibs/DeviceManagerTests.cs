/*
 * Checks that a DeviceManager tracks a bind-mounted temporary folder in deviceArray by identity.
 * The entry appears after the mount and keeps the same object and slot when unmounted and when
 * mounted again. The test also checks that it is not duplicated. Run comes from the main-window
 * tests through using static.
 */
using System;
using System.Diagnostics;
using System.IO;
using DDJDevice;
using Xunit;
using static RENNORIO.Tests.MainWindow.MainWindowTests;

namespace RENNORIO.Tests.MMANLibs
{
    public class DeviceManagerTests
    {

        /// <summary>
        /// Exact string match of the path against each drive's Name.
        /// </summary>
        private static bool Mounted(string name)
        {
            return Array.Exists(DriveInfo.GetDrives(), d => d.Name == name);
        }

        // MMAN.CheckDevice walks deviceArray from 2 and compares each DrivePath and Exist with DriveInfo.GetDrives()
        [Fact]
        public void MountedFolderJoinsTheListAndKeepsItsSlotWhenUnmounted()
        {
            string id = Guid.NewGuid().ToString("N");
            string folder = Path.Combine(Path.GetTempPath(), "rennorio-dev-" + id);
            string mountPoint = Path.Combine(Path.GetTempPath(), "rennorio-mnt-" + id);
            Directory.CreateDirectory(folder);
            Directory.CreateDirectory(mountPoint);
            try
            {
                DeviceManager manager = new DeviceManager();
                // Confirms the fresh path is absent before mounting, so finding it later shows the
                // manager picked it up.
                Assert.DoesNotContain(manager.deviceArray, d => d.DrivePath == mountPoint);

                Run("mount", "--bind " + folder + " " + mountPoint);
                Assert.True(Mounted(mountPoint));
                // No call sits between the mount and this lookup, so the manager must already show
                // the new mount when deviceArray is read.
                int index = Array.FindIndex(manager.deviceArray, d => d.DrivePath == mountPoint);
                // Slots 0 and 1 lie outside the walk described above, so a mounted folder must
                // land at 2 or later.
                Assert.True(index >= 2);
                Device device = manager.deviceArray[index];
                Assert.Same(device, manager.Select(mountPoint));

                Run("umount", mountPoint);
                Assert.False(Mounted(mountPoint));
                Assert.Same(device, manager.deviceArray[index]);   // CheckDevice still finds it and takes its row away

                Run("mount", "--bind " + folder + " " + mountPoint);
                Assert.Same(device, manager.deviceArray[index]);   // mounted again: same slot, no second entry
                // Assert.Single also fails when nothing matches, so this requires exactly one
                // entry.
                Assert.Single(manager.deviceArray, d => d.DrivePath == mountPoint);
            }
            finally
            {
                if (Mounted(mountPoint)) Run("umount", mountPoint);
                Directory.Delete(mountPoint);
                Directory.Delete(folder, true);
            }
        }
    }
}
