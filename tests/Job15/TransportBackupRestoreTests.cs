/*
 * Tests File > Transport to Device, Backup and Restore on temp folders bind-mounted as devices,
 * plus how FileManager makes paths relative to a mount point. Each test writes MP3 files and
 * device databases through MakeDatabase, opens the main window, and answers its dialogs from a 50
 * ms timer: DeviceSelectDialog takes the path in pickDevice and the folder dialog the path in
 * pickFolder, each cleared once used so the next dialog needs a fresh answer. Results are checked
 * on disk, in the database through Listed, and in the text the message-box catcher collected. The
 * low-space test fills a small mounted image file to check the free-space messages for a drop and
 * a backup.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DDJContents;
using DDJDatabase;
using BrameVo;
using GarriZo;
using RENNORIO.Tests.Dialogs;
using Xunit;
using static RENNORIO.Tests.MainWindow.MainWindowTests;

namespace RENNORIO.Tests.Job15
{
    /// <summary>
    /// Shares the Dialogs collection because the static answers and the open-form scan would clash
    /// with other window tests running at the same time.
    /// </summary>
    [Collection("Dialogs")]
    public class TransportBackupRestoreTests
    {

        private static string DbPath(string drive)
        {
            return Path.Combine(drive, "RALRALIX_DJ", "DDJ_DTBS.ddb");
        }

        // a device database holding the given files of the device
        private static void MakeDatabase(string drive, params string[] files)
        {
            Directory.CreateDirectory(Path.Combine(drive, "RALRALIX_DJ"));
            var contents = new ContentsManager();
            using (Database db = new Database())
            {
                foreach (string file in files)
                {
                    // The assertion message carries the file and ContentTypeErrorCode, so a file
                    // AddList rejects shows why.
                    Assert.True(contents.AddList(file), file + " " + contents.ContentTypeErrorCode);
                    contents.GetLast().masterID = db.AddContent(contents.GetLast());
                }
                db.Save(DbPath(drive));
            }
        }

        /// <summary>
        /// Lists every content as "pathName/fileName=title" in database order; paths are relative
        /// to the device root, like "Music/ONE.MP3".
        /// </summary>
        private static List<string> Listed(string drive)
        {
            var contents = new ContentsManager();
            using (Database db = new Database())
            {
                db.Load(DbPath(drive));
                db.GetContents(contents);
            }
            return contents.Select(c => Path.Combine(c.pathName, c.fileName) + "=" + c.MusicName.GetString()).ToList();
        }

        private static void Select(DataGridView grid, string path)
        {
            // First throws if no device row has the path; DoEvents then lets the window load that
            // device's contents.
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().First(r => path.Equals(r.Cells["Path"].Value as string));
            grid.CurrentCell = row.Cells["Path"];
            Application.DoEvents();
        }

        /// <summary>
        /// Static one-shot answers: the timer reads each once, then sets it back to null.
        /// </summary>
        private static string pickDevice;            // answers the next DeviceSelectDialog
        private static string pickFolder;            // answers the next folder dialog

        /// <summary>
        /// Returns a running timer that scans open forms every 50 ms and answers the dialog whose
        /// answer is set.
        /// </summary>
        private static Timer Answerer()
        {
            int folderTicks = 0;
            var answerer = new Timer { Interval = 50 };
            answerer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form is DeviceSelectDialog && pickDevice != null)
                    {
                        ListBox list = form.Controls.OfType<ListBox>().Single();
                        // A path not in the list leaves SelectedItem unequal to pickDevice, so
                        // Cancel is clicked instead of OK.
                        list.SelectedItem = pickDevice;     // not listed: cancel
                        // Single throws unless exactly one button has that text.
                        form.Controls.OfType<Button>().Single(x => x.Text == (pickDevice.Equals(list.SelectedItem) ? "OK" : "Cancel")).PerformClick();
                        pickDevice = null;
                        break;
                    }
                    // folderTicks only grows while a folder dialog is open with an answer waiting,
                    // so the answer is given after more than five ticks, about 300 ms.
                    if (form.GetType().Name == "DialogForm" && pickFolder != null && ++folderTicks > 5)   // once it has selected its start folder
                    {
                        folderTicks = 0;
                        object dialog = Field<object>(form, "owner");
                        // The private selectedPath of the dialog held in the form's owner field is
                        // set by reflection, then DialogResult OK closes the form with that path.
                        dialog.GetType().GetField("selectedPath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dialog, pickFolder);
                        pickFolder = null;
                        form.DialogResult = DialogResult.OK;
                        break;
                    }
                }
            };
            answerer.Start();
            return answerer;
        }

        private static void Close(Timer answerer, MMAN window, MessageBoxCatcher catcher)
        {
            // The timer is disposed first so it cannot act on forms while the window closes.
            answerer.Dispose();
            if (window != null)
            {
                window.Close();
                window.Dispose();
            }
            catcher.Dispose();
        }

        // On Linux a drive is a mount point: paths on it are kept relative to the mount point, the drive's own folder being ""
        [Fact]
        public void PathsOnAMountedDriveAreRelativeToItsMountPoint()
        {
            string id = Guid.NewGuid().ToString("N");
            string folder = Path.Combine(Path.GetTempPath(), "job15-r-" + id);
            string drive = Path.Combine(Path.GetTempPath(), "job15-mr-" + id);
            Directory.CreateDirectory(Path.Combine(folder, "Music"));
            Directory.CreateDirectory(drive);
            Run("mount", "--bind " + folder + " " + drive);
            try
            {
                string file = Path.Combine(drive, "Music", "ONE.MP3");
                Assert.Equal("", FileManager.GetDirectoryWithOutPathRoot(drive));
                Assert.Equal("Music", FileManager.GetDirectoryWithOutPathRoot(file));
                Assert.Equal(Path.Combine("Music", "ONE.MP3"), FileManager.GetFileWithOutPathRoot(file));
                // "/no-such-dir/x.mp3" is on no mounted test drive, so the path is made relative
                // to "/" and keeps both of its parts.
                Assert.Equal(Path.Combine("no-such-dir", "x.mp3"), FileManager.GetFileWithOutPathRoot("/no-such-dir/x.mp3"));   // on no mounted drive: from "/"
            }
            finally
            {
                Run("umount", drive);
                Directory.Delete(drive);
                Directory.Delete(folder, true);
            }
        }

        // File > Transport to Device copies the selected content to the device picked in DeviceSelectDialog and registers it
        // there with its tags; File > Backup copies the device into a dated folder of the picked device; File > Restore
        // refuses a folder that is no backup and, after the confirmation, brings back what was backed up.
        [Fact]
        public void TransportBackupAndRestoreThroughTheFileMenu()
        {
            string id = Guid.NewGuid().ToString("N");
            string[] folders = { Path.Combine(Path.GetTempPath(), "job15-a-" + id), Path.Combine(Path.GetTempPath(), "job15-b-" + id) };
            string a = Path.Combine(Path.GetTempPath(), "job15-ma-" + id);
            string b = Path.Combine(Path.GetTempPath(), "job15-mb-" + id);
            string settings = Path.Combine(Path.GetTempPath(), "job15-cfg-" + id);
            string oldSettings = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            // Only mounts that succeeded are listed, so finally unmounts exactly those.
            var mounted = new List<string>();
            foreach (string dir in folders.Concat(new[] { a, b }))
                Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", settings);
            var catcher = new MessageBoxCatcher();
            // Started before the window opens, so every dialog shown from a menu click gets
            // answered.
            Timer answerer = Answerer();
            MMAN window = null;
            try
            {
                Run("mount", "--bind " + folders[0] + " " + a);
                mounted.Add(a);
                Run("mount", "--bind " + folders[1] + " " + b);
                mounted.Add(b);
                Directory.CreateDirectory(Path.Combine(a, "Music"));
                string one = Path.Combine(a, "Music", "ONE.MP3");
                File.WriteAllBytes(one, ID3TagEditDlgTests.Mp3("First Song", "2001"));
                // Device a holds ONE.MP3 in its database; device b gets an empty database to
                // receive the transport.
                MakeDatabase(a, one);
                MakeDatabase(b);

                window = new MMAN();
                window.Show();
                Application.DoEvents();
                var devices = Field<DataGridView>(window, "dataGridDevice");
                var contents = Field<DataGridView>(window, "dataGridContent");
                Select(devices, a);
                Assert.Equal(1, contents.Rows.Count);
                // Transport acts on the selected row, so the single row is selected first.
                contents.Rows[0].Selected = true;

                pickDevice = b;
                Field<ToolStripMenuItem>(window, "transportToDeviceToolStripMenuItem").PerformClick();
                // Transported files go under RALRALIX_DJ/CONTENTS, starting at folder CONT0000.
                Assert.True(File.Exists(Path.Combine(b, "RALRALIX_DJ", "CONTENTS", "CONT0000", "ONE.MP3")), "transported");
                Assert.Equal(new[] { Path.Combine("RALRALIX_DJ", "CONTENTS", "CONT0000", "ONE.MP3") + "=First Song" }, Listed(b));

                pickDevice = b;
                Field<ToolStripMenuItem>(window, "backupBToolStripMenuItem").PerformClick();
                // The backup folder is named from today's date as yyMMdd followed by "00".
                string backup = Path.Combine(b, DateTime.Today.ToString("yyMMdd") + "00");
                // The backup holds the source device's database byte for byte and its music under
                // the same relative path.
                Assert.Equal(File.ReadAllBytes(DbPath(a)), File.ReadAllBytes(DbPath(backup)));
                Assert.True(File.Exists(Path.Combine(backup, "Music", "ONE.MP3")), "backed up");

                // the device loses its music; a folder without a database is no backup
                File.Delete(one);
                // Device a loses its music and gets an empty database, so a restore is the only
                // way the song can come back.
                MakeDatabase(a);
                catcher.Text = "";
                // The CONTENTS folder on b has no database, so Restore must refuse it.
                pickFolder = Path.Combine(b, "RALRALIX_DJ", "CONTENTS");
                Field<ToolStripMenuItem>(window, "restoreRToolStripMenuItem").PerformClick();
                Assert.Contains("Incorrect backup folder.", catcher.Text);
                // The refused restore leaves a's database empty.
                Assert.Empty(Listed(a));

                // The restore confirmation is answered "OK", and the real backup folder is picked.
                catcher.Answer = "OK";
                pickFolder = backup;
                Field<ToolStripMenuItem>(window, "restoreRToolStripMenuItem").PerformClick();
                Assert.Contains("Continue restoring?", catcher.Text);
                Assert.True(File.Exists(one), "restored");
                Assert.Equal(new[] { Path.Combine("Music", "ONE.MP3") + "=First Song" }, Listed(a));
                // After the restore the grid shows the one restored song.
                Assert.Equal(1, contents.Rows.Count);
            }
            finally
            {
                Close(answerer, window, catcher);
                foreach (string mount in mounted)
                    Run("umount", mount);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldSettings);
                foreach (string dir in folders.Concat(new[] { a, b, settings }))
                    if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }

        // Too little room on the device: contents dropped on its row in the device grid are not copied (TRANS_BLANK_AREA in the
        // list of files that failed), and File > Backup to it copies nothing (BKUP_BLANK_AREA: the free space of the drive
        // holding the backup folder, not of "/")
        [Fact]
        public void TooLittleRoomIsReportedForADropOnTheDeviceRowAndForABackup()
        {
            string id = Guid.NewGuid().ToString("N");
            string folder = Path.Combine(Path.GetTempPath(), "job15-a-" + id), a = Path.Combine(Path.GetTempPath(), "job15-ma-" + id);
            string image = Path.Combine(Path.GetTempPath(), "job15-s-" + id + ".img"), small = Path.Combine(Path.GetTempPath(), "job15-ms-" + id);
            string settings = Path.Combine(Path.GetTempPath(), "job15-cfg-" + id);
            string oldSettings = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            foreach (string dir in new[] { Path.Combine(folder, "Music"), a, small })
                Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", settings);
            Run("mount", "--bind " + folder + " " + a);
            MountImage(image, small, 14);
            var catcher = new MessageBoxCatcher();
            Timer answerer = Answerer();
            MMAN window = null;
            try
            {
                string one = Path.Combine(a, "Music", "ONE.MP3");
                File.WriteAllBytes(one, ID3TagEditDlgTests.Mp3("First Song", "2001").Concat(DDJContentsTests.ContentTests.Mpeg(1000)).ToArray());   // 434 KB
                MakeDatabase(a, one);
                MakeDatabase(small);
                // Fills the image until 256 KiB are free; after the system folders take 50 KB,
                // about 206 KB remain, less than the 434 KB file.
                File.WriteAllBytes(Path.Combine(small, "fill.bin"), new byte[new DriveInfo(small).AvailableFreeSpace - (256 << 10)]);   // the system folders made on transport take 50 KB
                // Snapshot of every file on the small device, compared after the backup to show
                // nothing was copied.
                string[] before = Directory.GetFiles(small, "*", SearchOption.AllDirectories);

                window = new MMAN();
                window.Show();
                Application.DoEvents();
                var devices = Field<DataGridView>(window, "dataGridDevice");
                Select(devices, a);
                int index = devices.Rows.Cast<DataGridViewRow>().First(r => small.Equals(r.Cells["Path"].Value as string)).Index;
                // Scrolling the row into view makes its display rectangle valid, and the drop goes
                // to the screen point at the row's centre.
                devices.FirstDisplayedScrollingRowIndex = index;
                Rectangle rect = devices.GetRowDisplayRectangle(index, false);
                Job12.AddRemoveMusicTests.Drop(window, "dataGridDevice", "DragOver", one, devices.PointToScreen(new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2)));
                // The failed file is reported as its path, ": ", the TRANS_BLANK_AREA message and
                // a newline.
                Assert.Equal(one + ": " + DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.TRANS_BLANK_AREA) + "\n", catcher.Text);

                catcher.Text = "";
                // The backup goes to the small device; the free space checked is that of the drive
                // holding the backup folder.
                pickDevice = small;
                Field<ToolStripMenuItem>(window, "backupBToolStripMenuItem").PerformClick();
                Assert.Equal(DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.BKUP_BLANK_AREA) + "\n", catcher.Text);
                Assert.Equal(before, Directory.GetFiles(small, "*", SearchOption.AllDirectories));
            }
            finally
            {
                // Closes the timer, window and catcher, unmounts both devices, restores
                // XDG_CONFIG_HOME and removes the folders and the image file.
                Close(answerer, window, catcher);
                Run("umount", a);
                Run("umount", small);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldSettings);
                foreach (string dir in new[] { folder, a, small, settings })
                    if (Directory.Exists(dir)) Directory.Delete(dir, true);
                File.Delete(image);
            }
        }
    }
}
