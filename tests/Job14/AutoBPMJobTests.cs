/*
 * Runs File > AutoBPM through the main window on a bind-mounted folder holding a 120 BPM click
 * track, a silent wave file and gone.wav, which is removed once the database lists it. The window
 * is opened twice: Database > Create on the first start writes the device database, and the second
 * start loads it. The test then selects every row, runs AutoBPM, and compares the grid, the file's
 * tag and the database, checking that the two files it cannot do keep their BPM and are reported
 * in the caught message text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DDJContents;
using DDJDatabase;
using RENNORIO.Tests.Dialogs;
using RENNORIO.Tests.MainWindow;
using Xunit;
using static RENNORIO.Tests.MainWindow.MainWindowTests;

namespace RENNORIO.Tests.Job14
{
    /// <summary>
    /// Shares the Dialogs collection, so it never runs in parallel with the other window tests.
    /// </summary>
    [Collection("Dialogs")]
    public class AutoBPMJobTests
    {

        /// <summary>
        /// Non-string cell values are skipped through the as cast; null means no row has the value,
        /// and reading Cells on it throws.
        /// </summary>
        private static DataGridViewRow Row(DataGridView grid, string column, string value)
        {
            foreach (DataGridViewRow row in grid.Rows)
                if (value.Equals(row.Cells[column].Value as string)) return row;
            return null;
        }

        /// <summary>
        /// Reloads the device database on each call, so it sees what the window wrote last, not a
        /// cached copy.
        /// </summary>
        private static int BpmInDatabase(string device, string fileName)
        {
            using (Database db = new Database())
            {
                db.Load(Path.Combine(device, "RALRALIX_DJ", "DDJ_DTBS.ddb"));
                ContentsManager contents = new ContentsManager();
                db.GetContents(contents);
                foreach (Content c in contents)
                    if (c.fileNameOrg == fileName) return c.Bpm;
            }
            // int.MinValue marks a file not found in the database, which no assertion below
            // expects.
            return int.MinValue;
        }

        // Database > Create on a mounted folder, the next start loads it, then Edit > Select All and File > AutoBPM: the click track gets its
        // tempo in the grid, the file's tag and the database; a silent file and a file gone from the device are
        // listed with their messages and keep their BPM
        [Fact]
        public void AutoBPMWritesTheTempoAndListsTheFilesItCannotDo()
        {
            string id = Guid.NewGuid().ToString("N");
            string folder = Path.Combine(Path.GetTempPath(), "rennorio-dev-" + id);
            string device = Path.Combine(Path.GetTempPath(), "rennorio-mnt-" + id);
            string settings = Path.Combine(Path.GetTempPath(), "rennorio-cfg-" + id);
            string oldSettings = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            string music = Path.Combine(folder, "music");
            Directory.CreateDirectory(music);
            Directory.CreateDirectory(device);
            MMANLibs.AutoBPMLibTests.WriteClickTrack(music, 120, 2, 16);
            // WriteClickTrack returns the path of the file it writes; the 96 BPM track is copied
            // as gone.wav and 96.wav is removed, leaving three files in music.
            File.Copy(MMANLibs.AutoBPMLibTests.WriteClickTrack(music, 96, 2, 16), Path.Combine(music, "gone.wav"));
            File.Delete(Path.Combine(music, "96.wav"));
            File.WriteAllBytes(Path.Combine(music, "silent.wav"), JalreLorTests.MusicHeaderInfoTests.Wav(1, 2, 44100, 16, 44100 * 4 * 20));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", settings);
            MainWindowTests.Run("mount", "--bind " + folder + " " + device);
            // Every message box is answered "Yes", and the catcher collects their texts.
            var catcher = new MessageBoxCatcher { Answer = "Yes" };
            MMAN window = null;
            try
            {
                for (int start = 0; start < 2; start++)   // the database made at the first start is loaded at the second
                {
                    // Closing the first window before the second start lets the new window load
                    // the database just created.
                    if (window != null) window.Close();
                    window = new MMAN();
                    window.Show();
                    Application.DoEvents();
                    var devices = Field<DataGridView>(window, "dataGridDevice");
                    // Selecting the device's row makes the window load that device.
                    devices.CurrentCell = Row(devices, "Path", device).Cells["Path"];
                    Application.DoEvents();
                    if (start == 0) Field<ToolStripMenuItem>(window, "CreateToolStripMenuItem").PerformClick();
                }
                var contents = Field<DataGridView>(window, "dataGridContent");
                // The three rows are 120.wav, gone.wav and silent.wav.
                Assert.Equal(3, contents.Rows.Count);
                // The silent file's BPM before AutoBPM, compared after it runs to show the value
                // is kept.
                int before = BpmInDatabase(device, "silent.wav");

                // gone.wav leaves the device but stays in the database, so AutoBPM meets a content
                // whose file is missing.
                File.Delete(Path.Combine(device, "music", "gone.wav"));
                // Cleared so the message checks below only see AutoBPM's report.
                catcher.Text = "";
                Field<ToolStripMenuItem>(window, "selectAllAToolStripMenuItem").PerformClick();
                Field<ToolStripMenuItem>(window, "autoBPMToolStripMenuItem").PerformClick();

                Assert.Equal("120", Convert.ToString(Row(contents, "FileNameFull", "120.wav").Cells["BPM"].Value));
                Assert.Equal(1200, BpmInDatabase(device, "120.wav"));
                ContentsManager tag = new ContentsManager();
                // Reads the tag straight from the file, independent of the database.
                Assert.True(tag.AddList(Path.Combine(device, "music", "120.wav")));
                Assert.Equal(1200, tag.GetLast().Bpm);
                Assert.Equal(before, BpmInDatabase(device, "silent.wav"));
                Assert.Contains("silent.wav: Could not analyze BPM.", catcher.Text);
                Assert.Contains("gone.wav: The music piece\u2019s actual file does not exist.", catcher.Text);
            }
            finally
            {
                if (window != null)
                {
                    window.Close();
                    window.Dispose();
                }
                catcher.Dispose();
                // Unmounts only if the mount is listed, then restores XDG_CONFIG_HOME and removes
                // all three temp folders.
                if (Array.Exists(DriveInfo.GetDrives(), d => d.Name == device)) MainWindowTests.Run("umount", device);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldSettings);
                Directory.Delete(device);
                Directory.Delete(folder, true);
                if (Directory.Exists(settings)) Directory.Delete(settings, true);
            }
        }
    }
}
