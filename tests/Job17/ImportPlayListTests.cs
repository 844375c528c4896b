/*
 * Drives the playlist import path end to end: a timer answers Mono's Open dialog from a queue of
 * paths and closes the list of unregistered files, while the tests click the import menu items and
 * button and then check the device. Items reads a saved .dpf back from the drive and maps each
 * entry's ID to a file name through the drive's own database, so the checks see what was written
 * rather than what the window shows. Message boxes are captured as text, each message followed by
 * a newline, and that text is compared after each step. The last test calls the m3u reader
 * directly, with no window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrameVo;
using DDJContents;
using DDJDatabase;
using RENNORIO.Tests.Dialogs;
using RENNORIO.Tests.MainWindow;
using Xunit;
using static RENNORIO.Tests.MainWindow.MainWindowTests;

namespace RENNORIO.Tests.Job17
{
    [Collection("Dialogs")]
    public class ImportPlayListTests
    {

        /// <summary>
        /// Yields every descendant control depth-first, each parent before its children, so a
        /// dialog's nested text boxes and buttons can be found without knowing its layout.
        /// </summary>
        private static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c))
                    yield return d;
            }
        }

        // Answers the Open dialog (Mono's DialogForm) with the next path, and closes the list of files not registered
        private static Timer Answer(Queue<string> paths)
        {
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // The open forms are copied first because clicking Open or closing a form changes
                // Application.OpenForms while it is being walked.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form.GetType().Name == "DialogForm" && form.Visible)
                    {
                        // Only a control of exactly type ComboBox (no subclass) with the editable
                        // DropDown style takes the typed path. Each visible Open dialog takes one
                        // path off the queue, so the queue must hold one path per dialog expected,
                        // and Dequeue throws once it is empty.
                        All(form).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = paths.Dequeue();
                        All(form).OfType<Button>().First(b => b.Text.Contains("Open")).PerformClick();
                    }
                    else if (form is DDJFileNameListDlg.FileNameListDlg)
                    {
                        // This list is closed at once so the import carries on without a user.
                        form.Close();
                    }
                }
            };
            timer.Start();
            // The caller owns the timer and must dispose it to stop the answers.
            return timer;
        }

        // names of the files a saved playlist holds, in order
        internal static string[] Items(string drive, string name)
        {
            Database db = new Database();
            // The program's saved database is loaded and copied into a contents manager, which is
            // then searched by master ID for file names.
            db.Load(Path.Combine(drive, "RALRALIX_DJ", "DDJ_DTBS.ddb"));
            ContentsManager all = new ContentsManager();
            db.GetContents(all);
            byte[] dpf = File.ReadAllBytes(Path.Combine(drive, "RALRALIX_DJ", "PLAYLISTS", name + ".dpf"));
            // Bytes 8 to 11 hold the item count, big-endian: the bytes 00 00 00 03 give 3.
            int count = (dpf[8] << 24) | (dpf[9] << 16) | (dpf[10] << 8) | dpf[11];
            // Each item takes four bytes from byte 12 on, and its first two bytes are read
            // big-endian as a master ID, so the second item's ID is at bytes 16 and 17. Single
            // throws if no content, or more than one, has that ID.
            return Enumerable.Range(0, count).Select(i => all.Single(c => c.masterID == ((dpf[12 + 4 * i] << 8) | dpf[13 + 4 * i])).fileName).ToArray();
        }

        // Playlist > Import copies and registers the files an m3u names (relative and absolute paths) and saves a playlist of the
        // list's name holding them in order, reporting the missing one; the Import button refuses a name in use, the context menu a .txt,
        // and with the drive full the menu refuses another list (PL_IMP_BLANK_AREA)
        [Fact]
        public void ImportsAnM3uThroughTheMenuAndRefusesANameInUseAnotherKindAndAFullDrive()
        {
            string id = Guid.NewGuid().ToString("N");
            string image = Path.Combine(Path.GetTempPath(), "job17-dev-" + id + ".img");
            string mountPoint = Path.Combine(Path.GetTempPath(), "job17-mnt-" + id);
            string music = Path.Combine(Path.GetTempPath(), "job17-music-" + id);
            string settings = Path.Combine(Path.GetTempPath(), "job17-cfg-" + id);
            // The old value is kept so finally can restore it. Pointing XDG_CONFIG_HOME at a fresh
            // folder keeps the window's settings apart from the user's own.
            string oldSettings = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Directory.CreateDirectory(mountPoint);
            Directory.CreateDirectory(Path.Combine(music, "sub"));
            foreach (string name in new[] { "one.wav", "sub/two.wav" })
                File.WriteAllBytes(Path.Combine(music, name), JalreLorTests.MusicHeaderInfoTests.Wav(1, 2, 44100, 16, 44100 * 4));
            string plain = Path.Combine(music, "plain.m3u"), text = Path.Combine(music, "list.txt"), more = Path.Combine(music, "more.m3u");
            File.WriteAllText(plain, "one.wav\n" + music + "/sub/two.wav\nmissing.wav\n");
            File.WriteAllText(text, "one.wav\n");
            File.WriteAllText(more, "one.wav\n");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", settings);
            MainWindowTests.MountImage(image, mountPoint, 16);
            Directory.CreateDirectory(Path.Combine(mountPoint, "RALRALIX_DJ"));
            new Database().Save(Path.Combine(mountPoint, "RALRALIX_DJ", "DDJ_DTBS.ddb"));
            // One path per Open dialog, in click order: the first import of plain, the Import
            // button's second try at plain, the context menu's .txt, and more.m3u on the full
            // drive. The final Assert.Empty checks that each path was asked for.
            Queue<string> paths = new Queue<string>(new[] { plain, plain, text, more });
            var catcher = new MessageBoxCatcher();
            Timer answer = Answer(paths);
            MMAN window = null;
            try
            {
                window = new MMAN();
                window.Show();
                Application.DoEvents();
                DataGridView devices = Field<DataGridView>(window, "dataGridDevice");
                // Selecting the row whose Path equals the mount point makes the image the current
                // device, and DoEvents lets the selection handlers run before any menu is used.
                devices.CurrentCell = devices.Rows.Cast<DataGridViewRow>().Single(r => mountPoint.Equals(r.Cells["Path"].Value)).Cells["Icon"];
                Application.DoEvents();

                Field<ToolStripMenuItem>(window, "importIToolStripMenuItem").PerformClick();
                Assert.Equal(new[] { "one.wav", "two.wav" }, Items(mountPoint, "plain"));
                Assert.Equal(new[] { "one.wav", "two.wav" },
                    Directory.GetFiles(Path.Combine(mountPoint, "RALRALIX_DJ", "CONTENTS"), "*", SearchOption.AllDirectories).Select(Path.GetFileName).OrderBy(n => n));
                // missing.wav gives exactly one message, and the two files that exist are still
                // imported.
                Assert.Equal(DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.PL_IMP_NOT_EXIST) + "\n", catcher.Text);

                catcher.Text = "";
                Field<Button>(window, "buttonPlayListImport").PerformClick();
                Field<ToolStripMenuItem>(window, "importPlayListIToolStripMenuItem").PerformClick();
                // Both messages arrive in this order: PL_EXIST for plain imported again, then the
                // file type error for list.txt.
                Assert.Equal(DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.PL_EXIST) + "\n" + DLG_LanveRex.ReturnMSG(MSG_LanveRex.FILETYPE_ERROR2) + "\n", catcher.Text);

                catcher.Text = "";
                // The write is expected to fail partway once the drive is full. The IOException is
                // swallowed, and the free space stays used up.
                try { File.WriteAllBytes(Path.Combine(mountPoint, "fill.bin"), new byte[16 << 20]); } catch (IOException) { }   // the drive full
                Field<ToolStripMenuItem>(window, "importIToolStripMenuItem").PerformClick();
                Assert.Equal(DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.PL_IMP_BLANK_AREA) + "\n", catcher.Text);
                Assert.False(File.Exists(Path.Combine(mountPoint, "RALRALIX_DJ", "PLAYLISTS", "more.dpf")));
                Assert.Empty(paths);
            }
            finally
            {
                if (window != null)
                {
                    window.Close();
                    window.Dispose();
                }
                answer.Dispose();
                catcher.Dispose();
                // The image is unmounted only if it is still mounted, so a failure before or
                // during mounting does not make cleanup throw.
                if (Array.Exists(DriveInfo.GetDrives(), d => d.Name == mountPoint)) MainWindowTests.Run("umount", mountPoint);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldSettings);
                Directory.Delete(mountPoint);
                File.Delete(image);
                Directory.Delete(music, true);
                if (Directory.Exists(settings)) Directory.Delete(settings, true);
            }
        }

        // On the FAT drive's stand-in, the program started again after Create: an m3u naming songs the drive holds (their long paths)
        // gives a playlist of them in the list's order
        [Fact]
        public void ImportOnAFatDriveKeepsTheSongsItAlreadyHolds()
        {
            using (Job19.JobHarness job = new Job19.JobHarness(true, "Morning_Drive.wav", "SONG.WAV"))
            {
                string list = Path.Combine(Directory.CreateDirectory(job.Settings).FullName, "Road.m3u");
                // The entries are the drive's own paths, and the third does not exist. The
                // playlist is expected to hold only the two that are found, in list order.
                File.WriteAllText(list, job.MountPoint + "/SONG.WAV\n" + job.MountPoint + "/Morning_Drive.wav\n" + job.MountPoint + "/missing.wav\n");
                job.Window.Close();
                // A new window is opened, so the import runs on a window that read the drive when
                // it started.
                using (MMAN again = new MMAN())
                using (Answer(new Queue<string>(new[] { list })))
                {
                    again.Show();
                    Application.DoEvents();
                    Field<ToolStripMenuItem>(again, "importIToolStripMenuItem").PerformClick();
                    // The playlist is read back before the window closes.
                    string[] items = Items(job.MountPoint, "Road");
                    again.Close();
                    // The long name comes back as its FAT short name.
                    Assert.Equal(new[] { "SONG.WAV", "MORNIN~1.WAV" }, items);
                }
            }
        }

        // an m3u beside the root's first folder: a relative entry is read from the list's folder, an absolute one as it is
        [Fact]
        public void M3uEntriesNextToAShallowListAreFoundRelativeOrAbsolute()
        {
            // Eight characters keep the file names short.
            string id = Guid.NewGuid().ToString("N").Substring(0, 8);
            string list = Path.Combine(Path.GetTempPath(), "job17" + id + ".m3u");
            string song = Path.Combine(Path.GetTempPath(), "pop-" + id + ".mp3");
            File.WriteAllText(song, "x");
            // The same song appears twice: first by its bare name, relative to the list's folder,
            // then by its absolute path.
            File.WriteAllText(list, Path.GetFileName(song) + "\n" + song + "\n");
            try
            {
                using (LanveRex.PlayListImporter importer = new LanveRex.PlayListImporter())
                {
                    // ReadPlayList returns the list's file name without its extension.
                    Assert.Equal("job17" + id, importer.ReadPlayList(list));
                    // Both entries resolve to the same absolute path.
                    Assert.Equal(new[] { song, song }, new[] { importer.GetExistFilePath(0), importer.GetExistFilePath(1) });
                }
            }
            finally
            {
                File.Delete(list);
                File.Delete(song);
            }
        }
    }
}
