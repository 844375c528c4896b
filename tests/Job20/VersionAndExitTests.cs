using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BrameVo;
using RENNORIO.Tests.Dialogs;
using RENNORIO.Tests.MainWindow;
using Xunit;
using static RENNORIO.Tests.MainWindow.MainWindowTests;

namespace RENNORIO.Tests.Job20
{
    [Collection("Dialogs")]
    public class VersionAndExitTests
    {

        private static MMAN Start()
        {
            MMAN window = new MMAN();
            window.Show();
            Application.DoEvents();
            return window;
        }

        // Help > Version Info shows name, version and copyright; File > Exit asks about an unsaved playlist (Cancel keeps
        // the window and saves nothing), then saves column widths, device and window place/size, which the next start restores
        [Fact]
        public void VersionInfoThenExitKeepsTheSettingsForTheNextStart()
        {
            string id = Guid.NewGuid().ToString("N");
            string folder = Path.Combine(Path.GetTempPath(), "rennorio-dev-" + id);
            string device = Path.Combine(Path.GetTempPath(), "rennorio-mnt-" + id);
            string settings = Path.Combine(Path.GetTempPath(), "rennorio-cfg-" + id);
            string oldSettings = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Directory.CreateDirectory(folder);
            Directory.CreateDirectory(device);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", settings);
            MainWindowTests.Run("mount", "--bind " + folder + " " + device);
            var catcher = new MessageBoxCatcher();
            MMAN window = null;
            try
            {
                window = Start();
                Field<ToolStripMenuItem>(window, "versionToolStripMenuItem").PerformClick();
                Version v = typeof(MMAN).Assembly.GetName().Version;
                Assert.Equal("RALRALIX DJ Music Manager\n\nVersion " + v.Major + "." + v.Minor + "." + v.Build + " Build." + v.Revision
                    + "\n\nCopyright (c) 2008\nLANVARIA Holdings Inc.\n", catcher.Text);

                var devices = Field<DataGridView>(window, "dataGridDevice");
                foreach (DataGridViewRow row in devices.Rows)
                    if (device.Equals(row.Cells["Path"].Value)) devices.CurrentCell = row.Cells["Path"];
                Application.DoEvents();
                window.Location = new Point(40, 30);
                window.Size = new Size(1100, 800);
                Field<DataGridView>(window, "dataGridContent").Columns["Title"].Width = 321;

                typeof(MMAN).GetField("playListModifying", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(window, true);
                catcher.Text = "";
                catcher.Answer = "Cancel";
                Field<ToolStripMenuItem>(window, "exitXToolStripMenuItem").PerformClick();
                Assert.Equal("The playlist is not stored.\nContinue?\n", catcher.Text);
                Assert.False(window.IsDisposed);
                Assert.False(Directory.Exists(settings));

                catcher.Answer = "OK";
                Field<ToolStripMenuItem>(window, "exitXToolStripMenuItem").PerformClick();
                Assert.True(window.IsDisposed || !window.Visible);
                Assert.False(Field<bool>(window, "deviceThreadRunning"));

                window = Start();
                Assert.Equal(new Point(40, 30), window.Location);
                Assert.Equal(new Size(1100, 800), window.Size);
                Assert.Equal(321, Field<DataGridView>(window, "dataGridContent").Columns["Title"].Width);
                Assert.Equal(device, Field<DataGridView>(window, "dataGridDevice").CurrentRow.Cells["Path"].Value);
            }
            finally
            {
                if (window != null && !window.IsDisposed)
                {
                    window.Close();
                    window.Dispose();
                }
                catcher.Dispose();
                if (Array.Exists(DriveInfo.GetDrives(), d => d.Name == device)) MainWindowTests.Run("umount", device);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldSettings);
                Directory.Delete(device);
                Directory.Delete(folder, true);
                if (Directory.Exists(settings)) Directory.Delete(settings, true);
            }
        }

        // A close cancelled on "The playlist is not stored" keeps the device watch: a drive unmounted then leaves the device list
        [Fact]
        public void CancelledCloseKeepsWatchingTheDevices()
        {
            string folder = Path.Combine(Path.GetTempPath(), "rennorio-dev-" + Guid.NewGuid().ToString("N")), device = folder + "-mnt";
            Directory.CreateDirectory(folder);
            Directory.CreateDirectory(device);
            MainWindowTests.Run("mount", "--bind " + folder + " " + device);
            try
            {
                using (Job19.JobHarness job = new Job19.JobHarness())
                {
                    DataGridView devices = job.Grid("dataGridDevice");
                    Assert.True(Listed(devices, device));
                    typeof(MMAN).GetField("playListModifying", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(job.Window, true);
                    job.Answer = "Cancel";
                    job.Window.Close();
                    Assert.False(job.Window.IsDisposed);
                    job.Answer = "OK";
                    MainWindowTests.Run("umount", device);
                    Assert.True(Job12.AddRemoveMusicTests.WaitFor(() => !Listed(devices, device)));
                }
            }
            finally
            {
                if (Array.Exists(DriveInfo.GetDrives(), d => d.Name == device)) MainWindowTests.Run("umount", device);
                Directory.Delete(device);
                Directory.Delete(folder, true);
            }
        }

        // the log is written only when its key file is beside the program
        [Fact]
        public void LogIsWrittenOnlyWithItsKeyFileBesideTheProgram()
        {
            string id = Guid.NewGuid().ToString("N");
            string beside = Path.GetDirectoryName(typeof(UserTrace).Assembly.Location);
            string key = Path.Combine(beside, "key-" + id), logs = Path.Combine(beside, "log-" + id);
            try
            {
                new UserTrace("test", "log-" + id, "key-" + id).WriteLine("not written");
                Assert.False(Directory.Exists(logs));

                File.WriteAllText(key, "");
                new UserTrace("test", "log-" + id, "key-" + id).WriteLine("written");
                TraceListener listener = Trace.Listeners["LogFile"];
                Trace.Listeners.Remove(listener);
                listener.Close();
                string log = File.ReadAllText(Directory.GetFiles(logs, "*.log")[0]);
                Assert.Contains("[START]", log);
                Assert.Contains(" : written\r\n", log);
            }
            finally
            {
                File.Delete(key);
                if (Directory.Exists(logs)) Directory.Delete(logs, true);
            }
        }

        // a second start in the same second finds the log file held by the first: that start has no log, and no error
        [Fact]
        public void LogFileHeldByAnotherStartLeavesTheLogOff()
        {
            string id = Guid.NewGuid().ToString("N");
            string beside = Path.GetDirectoryName(typeof(UserTrace).Assembly.Location);
            string key = Path.Combine(beside, "key-" + id), logs = Path.Combine(beside, "log-" + id);
            var held = new System.Collections.Generic.List<FileStream>();
            try
            {
                File.WriteAllText(key, "");
                Directory.CreateDirectory(logs);
                DateTime now = DateTime.Now;
                for (int s = 0; s < 3; s++)                 // the names of this second and the next two
                    held.Add(new FileStream(Path.Combine(logs, now.AddSeconds(s).ToString("yyyy_MM_dd_HH_mm_ss", System.Globalization.CultureInfo.InvariantCulture) + ".log"), FileMode.Create, FileAccess.Write, FileShare.Read));
                Assert.False(new UserTrace("test", "log-" + id, "key-" + id).Initialize("key-" + id, "log-" + id));
            }
            finally
            {
                held.ForEach(f => f.Close());
                File.Delete(key);
                Directory.Delete(logs, true);
            }
        }
    }
}
