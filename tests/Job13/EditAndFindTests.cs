/*
 * Tests the main window end to end against real devices, which are temp folders bind-mounted with
 * mount, and against JobHarness. The checks cover header sorting, title search, in-grid edits of
 * title and year, the Edit ID3Tag dialog, Ctrl+click row selection and how an empty Duration cell
 * is compared. The mounted test builds MP3 files and a device database before mounting, points
 * XDG_CONFIG_HOME at a fresh folder, and undoes the mount, the variable and the folders in
 * finally. The helpers poll the message loop until a condition holds, read the grid by its
 * TitleFull column and read titles back from the files on the mounted drive, so each edit is
 * checked where it is stored.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DDJContents;
using DDJDatabase;
using RENNORIO.Tests.Dialogs;
using RENNORIO.Tests.Job19;
using RENNORIO.Tests.MainWindow;
using Xunit;
using static RENNORIO.Tests.MainWindow.MainWindowTests;

namespace RENNORIO.Tests.Job13
{
    /// <summary>
    /// Being in the Dialogs collection, xUnit runs this class one test at a time with the other
    /// classes of that collection, which also catch message boxes and scan Application.OpenForms.
    /// </summary>
    [Collection("Dialogs")]
    public class EditAndFindTests
    {

        /// <summary>
        /// Polls for up to 15 seconds, pumping the message loop every 20 ms so queued window work,
        /// timers and message boxes can run on this thread.
        /// </summary>
        private static void WaitFor(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 15000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            // The condition is checked once more after the loop, so a timeout fails the test
            // instead of falling through.
            Assert.True(done());
        }

        /// <summary>
        /// Returns the TitleFull value of every row in display order, so after a header click it
        /// shows the sort order and after a search only the rows left.
        /// </summary>
        private static List<string> Titles(DataGridView grid)
        {
            var list = new List<string>();
            foreach (DataGridViewRow row in grid.Rows)
                list.Add((string)row.Cells["TitleFull"].Value);
            return list;
        }

        /// <summary>
        /// string.Equals(object) never matches a non-string cell value, so such rows are skipped,
        /// and the XunitException fails the test with the missing title in its message.
        /// </summary>
        private static DataGridViewRow Row(DataGridView grid, string title)
        {
            foreach (DataGridViewRow row in grid.Rows)
                if (title.Equals(row.Cells["TitleFull"].Value))
                    return row;
            throw new Xunit.Sdk.XunitException("no row " + title);
        }

        /// <summary>
        /// Loads MUSIC/file relative to the drive root and returns the title read from the file's
        /// tag, so an edit is checked on disk and not only in the grid.
        /// </summary>
        private static string TitleOnDisk(string drive, string file)
        {
            var c = new Content("MUSIC", file);
            Assert.True(c.Load(drive));
            return c.MusicName.GetString();
        }

        /// <summary>
        /// Invokes the grid's non-public header-click handler by reflection, with row index -1 for
        /// the header and a left click at (1,1), so the grid sorts as on a real header click
        /// without a mouse.
        /// </summary>
        private static void ClickHeader(DataGridView grid, string column)
        {
            typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid,
                new object[] { new DataGridViewCellMouseEventArgs(grid.Columns[column].Index, -1, 1, 1, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0)) });
        }

        // Edit ID3Tag, in-grid editing, header sorting and search through the loaded main window on a mounted device
        [Fact]
        public void TagsAreEditedAndContentsSortedAndSearched()
        {
            // The "N" format gives 32 hex digits with no hyphens, which keeps the three temp paths
            // unique for each run.
            string id = Guid.NewGuid().ToString("N");
            string folder = Path.Combine(Path.GetTempPath(), "rennorio-dev-" + id);
            string drive = Path.Combine(Path.GetTempPath(), "rennorio-mnt-" + id);
            string settings = Path.Combine(Path.GetTempPath(), "rennorio-cfg-" + id);
            // Kept so finally can put the variable back for the tests that follow.
            string oldSettings = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Directory.CreateDirectory(Path.Combine(folder, "MUSIC"));
            Directory.CreateDirectory(Path.Combine(folder, "RALRALIX_DJ"));
            Directory.CreateDirectory(drive);
            // Settings the window writes land in this fresh folder, which finally deletes.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", settings);
            using (Database db = new Database())
            {
                foreach (string title in new[] { "Banana", "The Apple", "Mango" })
                {
                    // "The Apple" becomes "THEAPPLE.MP3": spaces are removed and the name is
                    // upper-cased.
                    string file = title.Replace(" ", "").ToUpper() + ".MP3";
                    File.WriteAllBytes(Path.Combine(folder, "MUSIC", file), ID3TagEditDlgTests.Mp3(title, "1999"));
                    var c = new Content("MUSIC", file);
                    Assert.True(c.Load(folder));
                    // The original path and file name are set before AddContent stores the
                    // content, and the id it returns is kept as masterID.
                    c.pathNameOrg = "MUSIC";
                    c.fileNameOrg = file;
                    c.masterID = db.AddContent(c);
                }
                // Saved before mounting, so the device already carries its database when the
                // window finds it.
                db.Save(Path.Combine(folder, "RALRALIX_DJ", "DDJ_DTBS.ddb"));
            }
            // The bind mount makes drive show the same files as folder, and the window lists drive
            // as a device.
            MainWindowTests.Run("mount", "--bind " + folder + " " + drive);
            var catcher = new MessageBoxCatcher();
            MMAN window = null;
            try
            {
                window = new MMAN();
                window.Show();
                Application.DoEvents();
                var devices = Field<DataGridView>(window, "dataGridDevice");
                var grid = Field<DataGridView>(window, "dataGridContent");
                DataGridViewCell device = null;
                // The row whose Path equals drive gives the Name cell; device stays null if no row
                // matches.
                foreach (DataGridViewRow row in devices.Rows)
                    if (drive.Equals(row.Cells["Path"].Value))
                        device = row.Cells["Name"];
                devices.CurrentCell = device;
                // Selecting the device starts loading its contents; the wait ends once all three
                // added songs are rows.
                WaitFor(() => grid.Rows.Count == 3);

                // sorted by title without the article; the header click reverses, a second one restores
                Assert.Equal(new[] { "The Apple", "Banana", "Mango" }, Titles(grid));
                ClickHeader(grid, "Title");
                Assert.Equal(new[] { "Mango", "Banana", "The Apple" }, Titles(grid));
                ClickHeader(grid, "Title");
                Assert.Equal(new[] { "The Apple", "Banana", "Mango" }, Titles(grid));

                // search: found rows only, nothing found says so, Clear shows all
                Field<ComboBox>(window, "comboSearchKey1").SelectedItem = "Title";
                // "an" occurs in "Banana" and "Mango" but not in "The Apple", so the two rows left
                // are exactly those.
                Field<TextBox>(window, "textSearchKey1").Text = "an";
                Field<Button>(window, "buttonSearchExec").PerformClick();
                Assert.Equal(new[] { "Banana", "Mango" }, Titles(grid));
                Field<TextBox>(window, "textSearchKey1").Text = "kiwi";
                Field<Button>(window, "buttonSearchExec").PerformClick();
                // The "No Match" box is caught asynchronously, so the test waits for its text
                // before checking that the grid is empty.
                WaitFor(() => catcher.Text.Contains("No Match"));
                Assert.Empty(Titles(grid));
                Field<Button>(window, "buttonSearchClear").PerformClick();
                Assert.Equal(3, grid.Rows.Count);

                // in-grid edit of a title is written to the file and the database
                grid.CurrentCell = Row(grid, "Mango").Cells["Title"];
                // BeginEdit(true) opens the cell with its text selected; it returns false if the
                // cell cannot be edited, which fails the test here.
                Assert.True(grid.BeginEdit(true));
                grid.EditingControl.Text = "Mango Two";
                // The grid refuses a title with the accented é, so the earlier text "Mango Two"
                // stays in the editing control.
                grid.EditingControl.Text = "Mango Tw\u00e9";
                Assert.Equal("Mango Two", grid.EditingControl.Text);
                // Committing the edit writes the title into the file's tag on the mounted drive,
                // which the next assertion reads back.
                Assert.True(grid.EndEdit());
                Assert.Equal("Mango Two", TitleOnDisk(drive, "MANGO.MP3"));
                grid.CurrentCell = Row(grid, "Mango Two").Cells["Year"];
                Assert.True(grid.BeginEdit(true));
                grid.EditingControl.Text = "2005";
                grid.EditingControl.Text = "20x5";                          // refused (CheckCharaNumber)
                Assert.Equal("2005", grid.EditingControl.Text);
                Assert.True(grid.EndEdit());
                // The file is reloaded from disk, so the year is checked in the tag and not in the
                // grid cell.
                var mango = new Content("MUSIC", "MANGO.MP3");
                Assert.True(mango.Load(drive));
                Assert.Equal(2005, mango.RecYearN);

                // File > Edit ID3Tag... on the selected content, OK writes the tag
                grid.CurrentCell = Row(grid, "Banana").Cells["Title"];
                // The Windows Forms timer ticks on this thread's message loop, so it can fill in
                // and confirm the dialog while PerformClick is still running.
                var timer = new Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms)
                    {
                        if (form is DDJID3TagEditDlg.ID3TagEditDlg dlg)
                        {
                            // Stopped before the OK click so a later tick cannot act on another
                            // open form.
                            timer.Stop();
                            dlg.Controls["textBoxTitle"].Text = "Banana Split";
                            dlg.buttonOK.PerformClick();
                            break;
                        }
                    }
                };
                timer.Start();
                // Opens the Edit ID3Tag dialog for the current row; the timer answers it, and the
                // timer is disposed once the click returns.
                Field<ToolStripMenuItem>(window, "editID3TagToolStripMenuItem").PerformClick();
                timer.Dispose();
                Assert.Equal("Banana Split", TitleOnDisk(drive, "BANANA.MP3"));
                // Row throws if no row is titled "Banana Split", so this asserts that the grid was
                // refreshed after the dialog.
                Row(grid, "Banana Split");
                using (Database db = new Database())
                {
                    db.Load(Path.Combine(drive, "RALRALIX_DJ", "DDJ_DTBS.ddb"));
                    var got = new ContentsManager();
                    // The database on the drive is reread, so all three titles, including both
                    // edits, are checked where they are stored.
                    db.GetContents(got);
                    var names = new List<string>();
                    foreach (Content c in got) names.Add(c.MusicName.GetString());
                    // Sorting makes the check independent of the order the database returns,
                    // giving "Banana Split", "Mango Two", "The Apple".
                    names.Sort();
                    Assert.Equal(new[] { "Banana Split", "Mango Two", "The Apple" }, names);
                }
            }
            finally
            {
                if (window != null)
                {
                    window.Close();
                    window.Dispose();
                }
                catcher.Dispose();
                // Unmounts only if drive is listed as a drive name, so a failed mount does not
                // cause a failing umount here.
                if (Array.Exists(DriveInfo.GetDrives(), d => d.Name == drive)) MainWindowTests.Run("umount", drive);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldSettings);
                // Non-recursive: after the unmount, drive is an empty mount-point folder, while
                // folder holds all the test files.
                Directory.Delete(drive);
                Directory.Delete(folder, true);
                if (Directory.Exists(settings)) Directory.Delete(settings, true);
            }
        }

        // a click and a Ctrl+click as the mouse gives them (xdotool) select two rows, a Ctrl+click takes one out and another puts it back; a title edited in the grid is still shown after a search and Clear
        [Fact]
        public void CtrlClickSelectsTwoRowsAndAnEditedTitleOutlivesSearchAndClear()
        {
            // JobHarness is given three wav names; disposing it ends the window it opens.
            using (JobHarness job = new JobHarness("a.wav", "b.wav", "c.wav"))
            {
                DataGridView grid = job.Grid("dataGridContent");
                // The keys string is the mouse and key sequence sent to the Title cell of the
                // given row.
                Action<int, string> click = (row, keys) => JobHarness.ClickCell(grid, grid.Columns["Title"].Index, row, keys);
                click(0, "click 1");
                click(2, "keydown ctrl click 1 keyup ctrl");
                // The plain click selects row 0 and the Ctrl+click adds row 2, giving two selected
                // rows.
                WaitFor(() => grid.SelectedRows.Count == 2);
                click(0, "keydown ctrl click 1 keyup ctrl");        // takes the row out
                // The Ctrl+click on row 0 clears its selection, leaving row 2 as the only selected
                // row.
                WaitFor(() => grid.SelectedRows.Count == 1 && grid.Rows[2].Selected);
                click(0, "keydown ctrl click 1 keyup ctrl");        // and puts it back, with no cell opened for editing
                WaitFor(() => grid.SelectedRows.Count == 2 && grid.Rows[0].Selected);
                // A Ctrl+click on a selected row must not open its cell in edit mode.
                Assert.False(grid.IsCurrentCellInEditMode);

                grid.CurrentCell = grid.Rows[0].Cells["Title"];
                Assert.True(grid.BeginEdit(true));
                grid.EditingControl.Text = "Night Run Grid";
                // Renames row 0 in the grid before the search, so the check after Clear shows
                // whether the rows shown again keep the edit.
                Assert.True(grid.EndEdit());
                job.Field<ComboBox>("comboSearchKey1").SelectedItem = "Title";
                job.Field<TextBox>("textSearchKey1").Text = "Night";
                job.Field<Button>("buttonSearchExec").PerformClick();
                job.Field<Button>("buttonSearchClear").PerformClick();
                // Clear restores all three rows, and Row throws unless one of them still has the
                // edited title.
                Assert.Equal(3, grid.Rows.Count);
                Row(grid, "Night Run Grid");
            }
        }

        // a content row whose Duration cell is empty (DBNull) counts as zero: the check and the rewrite of the row against its song tell it differs
        [Fact]
        public void AnEmptyDurationCellCountsAsZero()
        {
            using (JobHarness job = new JobHarness("a.wav"))
            {
                // The grid row's bound DataRowView gives the underlying DataRow, whose columns are
                // changed directly below.
                System.Data.DataRow row = ((System.Data.DataRowView)job.Grid("dataGridContent").Rows[0].DataBoundItem).Row;
                // MT_DB_ID is stored as a boxed int, so it is unboxed to int before the cast to
                // ushort for the lookup.
                Content content = job.Field<ContentsManager>("contentMngrWhole").GetContentByMT_DB_ID((ushort)(int)row["MT_DB_ID"]);
                row["Duration"] = DBNull.Value;
                // With Duration set to DBNull the row counts as zero, which differs from the
                // content's duration, so the check reports a difference.
                Assert.True(job.Window.CheckContentDifferent(row, content));
                Assert.True(job.Window.RewriteContentDifferent(row, content, true));
                // After the rewrite the content takes the zero from the empty cell.
                Assert.Equal(0u, content.Duration);
            }
        }
    }
}
