/*
 * Drives the main window's add, list, export and delete commands and its drop handlers, with User
 * standing in for a person at the keyboard. User's timer finds each dialog as it opens and answers
 * it from queues filled beforehand: buttons for message and delete boxes, paths for file and
 * folder dialogs. It also records message texts and error-list rows for the asserts. Drop, Tab and
 * Menu reach the window's private handlers and menu items by reflection, and WaitFor pumps
 * messages until a condition holds or 15 s pass; Tab and WaitFor are also used by the device
 * database tests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DDJFileNameListDlg;
using RENNORIO.Tests.Job19;
using Xunit;
using static RENNORIO.Tests.MainWindow.MainWindowTests;

namespace RENNORIO.Tests.Job12
{
    [Collection("Dialogs")]
    public class AddRemoveMusicTests
    {
        /// <summary>
        /// Reflection flags that reach public and private instance members alike.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;


        /// <summary>
        /// Clicks the first button whose text, with its &amp; mnemonic marker removed, equals text;
        /// with no match the form is left as it is.
        /// </summary>
        private static void Click(Form form, string text)
        {
            foreach (Control c in form.Controls)
            {
                if (c is Button && c.Text.Replace("&", "") == text)
                {
                    ((Button)c).PerformClick();
                    return;
                }
            }
        }

        // Answers the dialogs the window opens, as its user would: message boxes with the queued button
        // (else Yes/OK), file dialogs with the queued paths, the folder dialog with the queued folder.
        private sealed class User : IDisposable
        {
            /// <summary>
            /// A Windows Forms timer ticks on the UI thread, also while a modal dialog runs its own
            /// message loop, which is how it reaches boxes opened in the middle of a click.
            /// </summary>
            private readonly Timer timer = new Timer { Interval = 50 };
            public readonly Queue<string> Buttons = new Queue<string>();
            public readonly Queue<string> Paths = new Queue<string>();
            public readonly List<string> Messages = new List<string>();
            public readonly List<string> Errors = new List<string>();
            public bool SaveErrorList;
            /// <summary>
            /// Each form is answered once; the main window also lands here on the first tick and
            /// then falls through every branch of Answer.
            /// </summary>
            private readonly HashSet<Form> answered = new HashSet<Form>();

            public User()
            {
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        if (!form.Visible || !answered.Add(form))
                            continue;
                        // answered after this tick: a dialog opened by the answer must not block the timer
                        form.BeginInvoke((MethodInvoker)delegate { Answer(form); });
                        // One new form per tick; any others wait for later ticks, 50 ms apart.
                        break;
                    }
                };
                timer.Start();
            }

            private void Answer(Form form)
            {
                string type = form.GetType().Name;
                if (type == "MessageBoxForm")
                {
                    // The box's text is read from a private field of its form.
                    FieldInfo text = form.GetType().GetField("msgbox_text", Any);
                    Messages.Add((string)text.GetValue(form));
                    string answer = Buttons.Count > 0 ? Buttons.Dequeue() : null;
                    // The queued button is tried first, then Yes, then OK; each is clicked only
                    // while the box is still open, so the first one that closes it ends the run.
                    foreach (string b in new[] { answer, "Yes", "OK" })
                        if (b != null && form.Visible) Click(form, b);
                    // A box with none of those buttons is closed outright.
                    if (form.Visible) form.Close();
                }
                else if (type == "FileDeleteDialog")
                    Click(form, Buttons.Count > 0 ? Buttons.Dequeue() : "Yes");
                else if (form is FileNameListDlg)
                {
                    // Columns 2 and 3 give each error as "name: message", the form the asserts
                    // compare with.
                    foreach (DataGridViewRow row in ((DataGridView)form.Controls["dataGridView1"]).Rows)
                        Errors.Add(row.Cells[2].Value + ": " + row.Cells[3].Value);
                    if (SaveErrorList)
                    {
                        // Reset so only this error list saves its log; Save opens a file dialog,
                        // answered on a later tick from Paths.
                        SaveErrorList = false;
                        ((Button)form.Controls["logSaveBtn"]).PerformClick();
                    }
                    ((Button)form.Controls["okBtn"]).PerformClick();
                }
                else if (type == "DialogForm")
                {
                    // The common dialog is reached through the hosting form's owner field; with no
                    // path queued it is cancelled.
                    object dialog = Field<object>(form, "owner");
                    if (Paths.Count == 0)
                        Field<Button>(dialog, "cancelButton").PerformClick();
                    else if (dialog is FolderBrowserDialog)
                    {
                        ((FolderBrowserDialog)dialog).SelectedPath = Paths.Dequeue();
                        Field<Button>(dialog, "okButton").PerformClick();
                    }
                    else if (dialog is FileDialog)
                    {
                        // The file name box accepts several quoted names separated by spaces, as
                        // the first Add File uses.
                        Field<ComboBox>(dialog, "fileNameComboBox").Text = Paths.Dequeue();
                        Field<Button>(dialog, "openSaveButton").PerformClick();
                    }
                }
            }

            public void Dispose()
            {
                timer.Dispose();
            }
        }

        private static byte[] Wav(int rate)
        {
            // Stereo 16-bit moves rate × 4 bytes a second, so each file lasts one second.
            return JalreLorTests.MusicHeaderInfoTests.Wav(1, 2, rate, 16, rate * 4);
        }

        private static List<string> Titles(DataGridView grid)
        {
            // File names sorted, so asserts don't depend on grid order.
            return grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["FileNameFull"].Value).OrderBy(t => t).ToList();
        }

        private static void Menu(MMAN window, string item)
        {
            Field<ToolStripMenuItem>(window, item).PerformClick();
            Application.DoEvents();
        }

        // a file dropped from outside onto a grid, as its handlers get it: the enter (or over) event, then the drop at that screen point
        internal static void Drop(MMAN window, string grid, string enter, string path, System.Drawing.Point at)
        {
            // The drop point is in screen coordinates; one args object goes to both handlers, as
            // from a single drag.
            var args = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { path }), 0, at.X, at.Y, DragDropEffects.All, DragDropEffects.None);
            object[] handlerArgs = { Field<DataGridView>(window, grid), args };
            // Handlers are found by the name grid_event, so grid must be the field name the
            // handler names start with.
            typeof(MMAN).GetMethod(grid + "_" + enter, Any).Invoke(window, handlerArgs);
            typeof(MMAN).GetMethod(grid + "_DragDrop", Any).Invoke(window, handlerArgs);
            Application.DoEvents();
        }

        internal static void Tab(MMAN window, string label)
        {
            // The label goes in as sender with a left-button press, as if the tab label had been
            // clicked.
            typeof(MMAN).GetMethod("labelTabs_MouseDown", Any).Invoke(window, new object[] { Field<Label>(window, label), new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
        }

        internal static bool WaitFor(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Messages are pumped every 50 ms so the window keeps working during the wait; the
            // condition is checked once more after the 15 s limit.
            while (!done() && watch.ElapsedMilliseconds < 15000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            return done();
        }

        // A drop onto the content or device grid adds only when one of the dropped paths is a folder or an MP3/WAV
        [Fact]
        public void DropIsTakenOnlyWithAFolderOrAMusicFileAmongThePaths()
        {
            string dir = Path.Combine(Path.GetTempPath(), "rennorio-drop-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // GetUninitializedObject skips the constructor, so SeekValidFile runs on a window
                // that was never built or shown.
                var window = (MMAN)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(MMAN));
                string text = Path.Combine(dir, "notes.txt");
                // None of these files exists: a lone .txt gives NON_EXIST, a missing .MP3 beside
                // it gives NOT_FCA, and an existing folder with a .wav gives FCA.
                Assert.Equal(TYPE_SEEK_VALID_FILE_RET.SVFR__NON_EXIST, window.SeekValidFile(new List<string> { text }));
                Assert.Equal(TYPE_SEEK_VALID_FILE_RET.SVFR__NOT_FCA, window.SeekValidFile(new List<string> { text, Path.Combine(dir, "A.MP3") }));
                Assert.Equal(TYPE_SEEK_VALID_FILE_RET.SVFR__FCA, window.SeekValidFile(new List<string> { dir, Path.Combine(dir, "b.wav") }));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // Files and a folder from outside are copied into the device and listed; a file that can't be registered
        // comes back in the error list, whose Save writes the log; the listed contents export to CSV; Select All
        // and Delete take them out of the list.
        [Fact]
        public void AddListExportAndDeleteMusicThroughTheMenus()
        {
            string id = Guid.NewGuid().ToString("N");
            string folder = Path.Combine(Path.GetTempPath(), "rennorio-dev-" + id);
            string mountPoint = Path.Combine(Path.GetTempPath(), "rennorio-mnt-" + id);
            string music = Path.Combine(Path.GetTempPath(), "rennorio-music-" + id);
            string settings = Path.Combine(Path.GetTempPath(), "rennorio-cfg-" + id);
            string oldSettings = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Directory.CreateDirectory(folder);
            Directory.CreateDirectory(mountPoint);
            Directory.CreateDirectory(Path.Combine(music, "more"));
            File.WriteAllBytes(Path.Combine(music, "one.wav"), Wav(44100));
            File.WriteAllText(Path.Combine(music, "text.mp3"), "not music");
            File.WriteAllBytes(Path.Combine(music, "more", "two.wav"), Wav(44100));
            File.WriteAllBytes(Path.Combine(music, "three.wav"), Wav(44100));
            File.WriteAllBytes(Path.Combine(music, "four.wav"), Wav(44100));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", settings);
            Run("mount", "--bind " + folder + " " + mountPoint);
            var user = new User();
            MMAN window = null;
            try
            {
                window = new MMAN();
                window.Show();
                Application.DoEvents();
                var devices = Field<DataGridView>(window, "dataGridDevice");
                var contents = Field<DataGridView>(window, "dataGridContent");
                DataGridViewRow device = devices.Rows.Cast<DataGridViewRow>().First(r => mountPoint.Equals(r.Cells["Path"].Value));
                devices.CurrentCell = device.Cells["Path"];
                Application.DoEvents();
                // Yes answers Create's question about the device's music, of which there is none
                // yet.
                user.Buttons.Enqueue("Yes");    // a new database of the (empty) device's music
                Field<Button>(window, "buttonDatabaseCreate").PerformClick();
                Application.DoEvents();
                // The database may appear after the click returns, so it is waited for; the
                // messages seen explain a failure.
                Assert.True(WaitFor(() => Directory.Exists(Path.Combine(mountPoint, "RALRALIX_DJ")) && Directory.GetFiles(Path.Combine(mountPoint, "RALRALIX_DJ"), "*.ddb").Length > 0), string.Join("|", user.Messages));
                Assert.Empty(Titles(contents));

                string log = Path.Combine(mountPoint, "RALRALIX_DJ", "DB_ERR_" + DateTime.Today.ToString("yyMMdd") + "01.csv");
                // The Add File dialog gets both files as quoted names first, then the log's save
                // dialog gets its path.
                user.Paths.Enqueue("\"" + Path.Combine(music, "one.wav") + "\" \"" + Path.Combine(music, "text.mp3") + "\"");
                user.Paths.Enqueue(log);
                // text.mp3 is refused, which opens the error list; this flag makes it save the log
                // before OK.
                user.SaveErrorList = true;
                JobHarness.ScrollRight(contents, 3);    // Mono painted the grid from that column while Add File had taken its columns away
                Menu(window, "addFileToToolStripMenuItem");
                Assert.Equal(new[] { "one.wav" }, Titles(contents));
                Assert.True(File.Exists(Path.Combine(mountPoint, "RALRALIX_DJ", "CONTENTS", "CONT0000", "one.wav")));
                Assert.Equal(new[] { "text.mp3: This file is not supported." }, user.Errors);
                Assert.Equal(2, File.ReadAllLines(log).Length);

                // Adding the copy already on the device is refused as a duplicate name, and the
                // list stays as it was.
                user.Paths.Enqueue(Path.Combine(mountPoint, "RALRALIX_DJ", "CONTENTS", "CONT0000", "one.wav"));   // already registered
                Menu(window, "addFileToToolStripMenuItem");
                Assert.Equal(new[] { "one.wav" }, Titles(contents));
                Assert.Equal("one.wav: A file with the same names already exist.", user.Errors.Last());

                // Add Folder takes the music in the queued folder, two.wav here.
                user.Paths.Enqueue(Path.Combine(music, "more"));
                Menu(window, "addFolderToDatabaseToolStripMenuItem");
                Assert.Equal(new[] { "one.wav", "two.wav" }, Titles(contents));

                string csv = Path.Combine(music, "list.csv");
                user.Paths.Enqueue(csv);
                Menu(window, "exportContentsToCSVFileToolStripMenuItem");
                // Every file lasts one second; Year and BPM have no value and are written without
                // quotes.
                Assert.Equal(new[]
                {
                    "\"No.\",\"Title\",\"Artist\",\"Album\",\"Genre\",\"Time\",\"Year\",\"BPM\",\"FileName\"",
                    "\"1\",\"\",\"\",\"\",\"\",\"00:00:01\",,,\"one.wav\"",
                    "\"2\",\"\",\"\",\"\",\"\",\"00:00:01\",,,\"two.wav\"",
                }, File.ReadAllLines(csv));

                // three.wav goes onto the content grid at the origin, four.wav onto the middle of
                // the device row, converted to screen points as drag events carry them.
                Drop(window, "dataGridContent", "DragEnter", Path.Combine(music, "three.wav"), System.Drawing.Point.Empty);
                System.Drawing.Rectangle row = devices.GetRowDisplayRectangle(device.Index, true);
                Drop(window, "dataGridDevice", "DragOver", Path.Combine(music, "four.wav"), devices.PointToScreen(new System.Drawing.Point(row.X + 5, row.Y + row.Height / 2)));
                Assert.Equal(new[] { "four.wav", "one.wav", "three.wav", "two.wav" }, Titles(contents));

                // one of them in Favorites, saved, then the playlist tab shown: the delete warns and takes it out of Favorites' file
                Tab(window, "labelTabMyFavorite");
                // Whichever row is first in the grid goes into Favorites.
                contents.CurrentCell = contents.Rows[0].Cells["FileNameFull"];
                contents.Rows[0].Selected = true;
                Menu(window, "addToPlayListToolStripMenuItem");
                Field<Button>(window, "buttonPLItemSave").PerformClick();
                Tab(window, "labelTabPlayList");
                string favorites = Path.Combine(mountPoint, "RALRALIX_DJ", "PLAYLISTS", "Favorites.dpf");
                // Byte 11 of the saved Favorites file reads 1 now and must read 0 after the
                // delete.
                Assert.Equal(1, File.ReadAllBytes(favorites)[11]);

                Menu(window, "selectAllAToolStripMenuItem");
                Assert.Equal(4, contents.SelectedRows.Count);
                // The first dialog to open gets Yes and the next Yes to All; any box past those
                // falls back to Yes or OK.
                user.Buttons.Enqueue("Yes");
                user.Buttons.Enqueue("Yes to All");
                Menu(window, "deleteDToolStripMenuItem2");
                Assert.Empty(Titles(contents));
                Assert.Equal(BrameVo.DLG_RENNORIO.ReturnMSG(BrameVo.MSG_RENNORIO.CONT_DEL_REL_S), user.Messages.Last());
                Assert.Equal(0, File.ReadAllBytes(favorites)[11]);
                Assert.False(File.Exists(Path.Combine(mountPoint, "RALRALIX_DJ", "CONTENTS", "CONT0000", "one.wav")));   // its file leaves the device too
            }
            finally
            {
                if (window != null)
                {
                    window.Close();
                    window.Dispose();
                }
                user.Dispose();
                // The drive is unmounted only if still mounted, before its mount point is removed.
                if (Array.Exists(DriveInfo.GetDrives(), d => d.Name == mountPoint)) Run("umount", mountPoint);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldSettings);
                Directory.Delete(mountPoint);
                Directory.Delete(folder, true);
                Directory.Delete(music, true);
                // settings is deleted only if something created it.
                if (Directory.Exists(settings)) Directory.Delete(settings, true);
            }
        }
    }
}
