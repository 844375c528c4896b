/*
 * Runs the main window and shared helpers from outside. Run starts a command and fails the test on
 * a nonzero exit. Field reads hidden members by reflection, and Listed scans a grid's Path column.
 * The window test bind-mounts a fresh temporary folder before opening the window and checks that
 * the device grid lists it. It then unmounts the folder and pumps the message loop until the row
 * goes. The settings variable and the mount are restored or undone in a finally block.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using RENNORIO.Tests.Dialogs;
using Xunit;

namespace RENNORIO.Tests.MainWindow
{
    /// <summary>
    /// Joining the "Dialogs" collection makes xUnit run these tests one after another with the
    /// other classes in that collection, not in parallel.
    /// </summary>
    [Collection("Dialogs")]
    public class MainWindowTests
    {
        internal static void Run(string command, string args)
        {
            // With UseShellExecute false the program is started directly by name and its exit code
            // can be read; the process is disposed once it has ended.
            using (Process p = Process.Start(new ProcessStartInfo(command, args) { UseShellExecute = false }))
            {
                p.WaitForExit();
                // The message carries the whole command line, so a failing step names itself.
                Assert.True(p.ExitCode == 0, command + " " + args);
            }
        }

        // a private field of the object (or of a base type), as the tests of the main window and its dialogs read them
        internal static T Field<T>(object o, string name)
        {
            const BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            Type type = o.GetType();
            // GetField on a derived type does not return private fields declared by a base class,
            // so the loop climbs one base type at a time until one declares name.
            while (type.GetField(name, any) == null)
                type = type.BaseType;
            return (T)type.GetField(name, any).GetValue(o);
        }

        // a small drive: an ext2 image of the given size, loop-mounted on the folder
        internal static void MountImage(string image, string mountPoint, int megabytes)
        {
            // megabytes << 20 is megabytes × 1,048,576, so 8 gives an 8,388,608-byte file; the
            // shift fits in an int only below 2048. SetLength sizes the file without writing data.
            using (FileStream f = File.Create(image)) f.SetLength(megabytes << 20);
            // -F lets mkfs format a plain file instead of a block device, -m 0 reserves no blocks
            // and -q silences output; the loop mount then attaches the file.
            Run("mkfs.ext2", "-q -F -m 0 " + image);
            Run("mount", "-o loop " + image + " " + mountPoint);
        }

        internal static bool Listed(DataGridView grid, string path)
        {
            foreach (DataGridViewRow row in grid.Rows)
            {
                // A null or non-string cell value becomes null through as, and Equals then returns
                // false instead of throwing.
                if (path.Equals(row.Cells["Path"].Value as string))
                    return true;
            }
            return false;
        }

        // The main window lists the drives in its device grid when it loads; its device watch takes away a drive that is gone
        [Fact]
        public void LoadedWindowListsAMountedFolderAndDropsItWhenUnmounted()
        {
            // One 32-hex-digit id names the folder, the mount point and the settings directory, so
            // separate runs don't collide.
            string id = Guid.NewGuid().ToString("N");
            string folder = Path.Combine(Path.GetTempPath(), "rennorio-dev-" + id);
            string mountPoint = Path.Combine(Path.GetTempPath(), "rennorio-mnt-" + id);
            string settings = Path.Combine(Path.GetTempPath(), "rennorio-cfg-" + id);
            // The old value is kept so finally can restore it; a null old value removes the
            // variable again.
            string oldSettings = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Directory.CreateDirectory(folder);
            Directory.CreateDirectory(mountPoint);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", settings);   // the window saves its settings on closing
            // The folder is mounted before the window exists, so the grid must pick it up while
            // loading.
            Run("mount", "--bind " + folder + " " + mountPoint);
            var catcher = new MessageBoxCatcher();
            MMAN window = null;
            try
            {
                window = new MMAN();
                window.Show();
                // DoEvents runs the pending messages so the load handlers fill the grid before it
                // is read.
                Application.DoEvents();
                var grid = (DataGridView)typeof(MMAN).GetField("dataGridDevice", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window);
                Assert.True(Listed(grid, mountPoint));

                Run("umount", mountPoint);
                Stopwatch watch = Stopwatch.StartNew();
                // Removal happens in the window's own event handling, so the loop pumps messages
                // every 50 ms for at most 15 s and stops as soon as the row is gone.
                while (Listed(grid, mountPoint) && watch.ElapsedMilliseconds < 15000)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
                Assert.False(Listed(grid, mountPoint));
            }
            finally
            {
                if (window != null)
                {
                    // Closing first lets the window save its settings into the redirected folder
                    // before the variable is restored.
                    window.Close();
                    window.Dispose();
                }
                catcher.Dispose();
                // Unmounts only when an assertion failed before the test's own umount, because Run
                // would fail the cleanup on an umount of a path that is no longer mounted.
                if (Array.Exists(DriveInfo.GetDrives(), d => d.Name == mountPoint)) Run("umount", mountPoint);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldSettings);
                // This delete is not recursive, so the mount point must be empty, which holds once
                // nothing is mounted on it.
                Directory.Delete(mountPoint);
                Directory.Delete(folder, true);
                if (Directory.Exists(settings)) Directory.Delete(settings, true);
            }
        }
    }
}
