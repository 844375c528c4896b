/*
 * Runs the main window MMAN against drives made by bind-mounting temp folders or mounting an
 * image, and checks the database commands: Create and Update, refusal on a full drive, reading
 * back a FAT drive's database, and how the selected drive holds while others come and go. Grids,
 * labels and menu items are reached through the reflection helper Field, and message boxes are
 * answered by a catcher or a harness that records their text. The first two tests point
 * XDG_CONFIG_HOME at a temp folder and put it back afterwards. Each finally block closes windows
 * before unmounting and deleting.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RENNORIO.Tests.Dialogs;
using RENNORIO.Tests.Job19;
using RENNORIO.Tests.MainWindow;
using Xunit;
using static RENNORIO.Tests.DDJContentsTests.ContentTests;
using static RENNORIO.Tests.MainWindow.MainWindowTests;

namespace RENNORIO.Tests.Job11
{
    /// <summary>
    /// xUnit runs the tests of one collection one at a time, so these windows and their message
    /// boxes never overlap those of other Dialogs tests.
    /// </summary>
    [Collection("Dialogs")]
    public class DeviceDatabaseTests
    {

        /// <summary>
        /// Makes the row whose Path cell equals path current; with no match nothing changes, with
        /// several the last wins, and DoEvents lets the grid's selection handlers run before the
        /// caller goes on.
        /// </summary>
        private static void Select(DataGridView devices, string path)
        {
            foreach (DataGridViewRow row in devices.Rows)
            {
                if (path.Equals(row.Cells["Path"].Value as string))
                    devices.CurrentCell = row.Cells["Name"];
            }
            Application.DoEvents();
        }

        /// <summary>
        /// One Title/Artist/BPM string per row, sorted so comparisons don't depend on grid order.
        /// </summary>
        private static List<string> Titles(DataGridView contents)
        {
            var titles = new List<string>();
            foreach (DataGridViewRow row in contents.Rows)
                titles.Add(row.Cells["Title"].Value + "/" + row.Cells["Artist"].Value + "/" + row.Cells["BPM"].Value);
            titles.Sort();
            return titles;
        }

        // Database > Create registers every music file of the drive, Update follows files added and removed outside, and selecting the drive again loads it
        [Fact]
        public void CreateRegistersTheDriveUpdateFollowsItAndSelectingLoadsIt()
        {
            string id = Guid.NewGuid().ToString("N");
            string root = Path.Combine(Path.GetTempPath(), "rennorio-job11-" + id);
            string folder = Path.Combine(root, "src"), other = Path.Combine(root, "other"), settings = Path.Combine(root, "cfg");
            string mountPoint = Path.Combine(root, "mnt"), otherMount = Path.Combine(root, "mnt2");
            // The old value is kept so the finally block can restore it after the test sets its
            // own.
            string oldSettings = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            foreach (string d in new[] { Path.Combine(folder, "sub", "deep"), other, mountPoint, otherMount })
                Directory.CreateDirectory(d);
            // two.mp3 sits two folders down, so Create has to walk subfolders to find it.
            File.WriteAllBytes(Path.Combine(folder, "one.mp3"), Concat(Id3v23("TIT2", "One", "TPE1", "Band", "TBPM", "128"), Mpeg(200)));
            File.WriteAllBytes(Path.Combine(folder, "sub", "deep", "two.mp3"), Concat(Id3v23("TIT2", "Two", "TPE1", "Duo", "TBPM", "90"), Mpeg(200)));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", settings);
            // Bind-mounting gives each folder a mount point of its own, which the device grid
            // lists by path.
            MainWindowTests.Run("mount", "--bind " + folder + " " + mountPoint);
            MainWindowTests.Run("mount", "--bind " + other + " " + otherMount);
            // The catcher answers each message box with Answer and gathers the messages in Text.
            var catcher = new MessageBoxCatcher();
            MMAN window = null;
            try
            {
                window = new MMAN();
                window.Show();
                Application.DoEvents();
                var devices = Field<DataGridView>(window, "dataGridDevice");
                var contents = Field<DataGridView>(window, "dataGridContent");
                var menu = Field<ToolStripMenuItem>(window, "CreateToolStripMenuItem");
                Select(devices, mountPoint);
                JobHarness.ScrollRight(contents, 3);    // Mono painted the grid from that column once Create took its columns away

                catcher.Answer = "Yes";   // register all of the music files
                menu.PerformClick();
                // The catcher's text is the failure message, so whatever Create reported shows in
                // the test output.
                Assert.True(File.Exists(Path.Combine(mountPoint, "RALRALIX_DJ", "DDJ_DTBS.ddb")), catcher.Text);
                Assert.Equal(2, Directory.GetFiles(folder, "*.mp3", SearchOption.AllDirectories).Length);   // registered where they are, not copied
                Assert.DoesNotContain(".mp3: ", catcher.Text);   // no list of files that failed
                // Titles and artists come back upper case, and the BPM comes from the TBPM tag.
                Assert.Equal(new List<string> { "ONE/BAND/128", "TWO/DUO/90" }, Titles(contents));
                Assert.Equal("2 Songs", Field<Label>(window, "numSongLabel").Text);

                // three.mp3 has no TBPM tag, which the grid shows as -1 after Update.
                File.WriteAllBytes(Path.Combine(folder, "sub", "three.mp3"), Concat(Id3v23("TIT2", "Three", "TPE1", "Trio"), Mpeg(200)));
                File.Delete(Path.Combine(folder, "one.mp3"));
                catcher.Answer = "OK";
                JobHarness.ScrollRight(contents, 3);
                Field<ToolStripMenuItem>(window, "UpdateToolStripMenuItem").PerformClick();
                Assert.Equal(new List<string> { "THREE/TRIO/-1", "TWO/DUO/90" }, Titles(contents));
                // Update must name the removed file with the not-exist message and say nothing of
                // two.mp3, which stayed.
                Assert.True(catcher.Text.Contains("/one.mp3: " + BrameVo.DLG_RENNORIO.ReturnMSG(BrameVo.MSG_RENNORIO.CONT_NOT_EXIST)) && !catcher.Text.Contains("two.mp3"), catcher.Text);   // the file gone is reported

                // Switching away empties the grid; switching back has to fill it again from the
                // drive's database.
                Select(devices, otherMount);
                Assert.Empty(contents.Rows);
                Select(devices, mountPoint);
                Assert.Equal(new List<string> { "THREE/TRIO/-1", "TWO/DUO/90" }, Titles(contents));
            }
            finally
            {
                // window stays null if the constructor threw, so only a created window is closed.
                if (window != null)
                {
                    window.Close();
                    window.Dispose();
                }
                catcher.Dispose();
                // Unmounted before the delete, since a directory still in use as a mount point
                // can't be removed.
                MainWindowTests.Run("umount", mountPoint);
                MainWindowTests.Run("umount", otherMount);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldSettings);
                Directory.Delete(root, true);
            }
        }

        // On a drive with less than 10 MB free Create refuses (DB_CREATE_BLANK_AREA) and writes nothing; the selected drive unmounted leaves the list with a warning
        [Fact]
        public void CreateOnAFullDriveChangesNothingAndTheSelectedDriveLostIsWarned()
        {
            string root = Path.Combine(Path.GetTempPath(), "rennorio-job11-" + Guid.NewGuid().ToString("N"));
            string image = Path.Combine(root, "small.img"), mountPoint = Path.Combine(root, "mnt"), settings = Path.Combine(root, "cfg");
            string oldSettings = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Directory.CreateDirectory(mountPoint);
            MainWindowTests.MountImage(image, mountPoint, 14);
            File.WriteAllBytes(Path.Combine(mountPoint, "fill.bin"), new byte[6 << 20]);   // 14 MB drive, under 10 MB free
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", settings);
            // Any box is answered Yes; Text must then hold the refusal alone.
            var catcher = new MessageBoxCatcher { Answer = "Yes" };
            MMAN window = null;
            try
            {
                window = new MMAN();
                window.Show();
                Application.DoEvents();
                var devices = Field<DataGridView>(window, "dataGridDevice");
                Select(devices, mountPoint);
                Field<ToolStripMenuItem>(window, "CreateToolStripMenuItem").PerformClick();
                // Text holds each message followed by a newline, so an exact match proves the
                // refusal was the only box.
                Assert.Equal(BrameVo.DLG_RENNORIO.ReturnMSG(BrameVo.MSG_RENNORIO.DB_CREATE_BLANK_AREA) + "\n", catcher.Text);
                // Apart from the lost+found folder a fresh filesystem may carry, the fill file
                // must be the only entry: Create left no folder or database behind.
                Assert.Equal(new[] { Path.Combine(mountPoint, "fill.bin") }, Directory.GetFileSystemEntries(mountPoint, "*", SearchOption.AllDirectories).Where(e => !e.Contains("lost+found")).ToArray());

                // Cleared so the next assert sees only what the lost drive brings.
                catcher.Text = "";
                MainWindowTests.Run("umount", mountPoint);
                Stopwatch watch = Stopwatch.StartNew();
                // The list drops the drive only once the window notices the unmount, so messages
                // are pumped every 50 ms for up to 15 s.
                while (MainWindowTests.Listed(devices, mountPoint) && watch.ElapsedMilliseconds < 15000)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
                Assert.False(MainWindowTests.Listed(devices, mountPoint));
                Assert.Equal(BrameVo.DLG_RENNORIO.ReturnMSG(BrameVo.MSG_RENNORIO.DEVICE_LOST) + "\n", catcher.Text);
            }
            finally
            {
                if (window != null)
                {
                    window.Close();
                    window.Dispose();
                }
                catcher.Dispose();
                // umount runs only while the mount point is still among the drives, which happens
                // when an assert failed before the unmount in the body.
                if (Array.Exists(DriveInfo.GetDrives(), d => d.Name == mountPoint)) MainWindowTests.Run("umount", mountPoint);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldSettings);
                Directory.Delete(root, true);
            }
        }

        // On a device's FAT drive (stubs/fatdrive) the database keeps the files' 8.3 names; read back by a new window, a long-named file plays,
        // Update finds nothing missing and keeps its Favorites item, Transport copies it under its long name, Delete takes it off the drive.
        // Create found SONG.WAV too (*.wav, any case).
        [Fact]
        public void LongNamedFilesOfAFatDriveWorkOnceTheDatabaseIsReadBack()
        {
            using (var h = new JobHarness(true, "Morning_Drive.wav", "SONG.WAV"))
            {
                // Finds the long-named file's row by its full name rather than an index, since the
                // order can differ between the two windows; Single fails if the row is missing or
                // doubled.
                Func<DataGridView, int> longNamed = grid => grid.Rows.Cast<DataGridViewRow>().Single(r => "Morning_Drive.wav".Equals(r.Cells["FileNameFull"].Value)).Index;
                DataGridView contents = h.Grid("dataGridContent");
                // Both files were found, SONG.WAV with its upper-case extension included.
                Assert.Equal(2, contents.Rows.Count);
                Job12.AddRemoveMusicTests.Tab(h.Window, "labelTabMyFavorite");
                contents.CurrentCell = contents.Rows[longNamed(contents)].Cells["Title"];
                h.Click("addToPlayListToolStripMenuItem");
                // Saving puts the Favorites playlist on the drive, where the second window reads
                // it back.
                h.Field<Button>("buttonPLItemSave").PerformClick();
                // Closing the first window leaves only what is on the drive for the next window to
                // read.
                h.Window.Close();
                string other = h.Folder + "-to", otherMount = h.MountPoint + "-to";   // a device to transport to
                Directory.CreateDirectory(Path.Combine(other, "RALRALIX_DJ"));
                Directory.CreateDirectory(otherMount);
                // Gives the transport target a database of its own, with no contents, before it is
                // mounted.
                new DDJDatabase.Database().Save(Path.Combine(other, "RALRALIX_DJ", "DDJ_DTBS.ddb"));
                MainWindowTests.Run("mount", "--bind " + other + " " + otherMount);

                // The finally block sits inside both using statements, so the target is unmounted
                // and deleted before the device pick and the window are disposed.
                using (MMAN again = new MMAN())
                using (JobHarness.PickDevice(otherMount))
                try
                {
                    again.Show();
                    Application.DoEvents();
                    contents = Field<DataGridView>(again, "dataGridContent");
                    // Cleared so each later assert sees only what this window reported.
                    h.Messages = "";
                    // The row comes from the database read back; playing it must reach the file
                    // under its long name.
                    Job19.PlayerPanelJobTests.DoubleClick(contents, longNamed(contents));
                    Assert.True(Field<NorreZo.PlayerPanel>(again, "playerPanel").IsPlaying(), h.Messages);
                    Field<ToolStripMenuItem>(again, "UpdateToolStripMenuItem").PerformClick();
                    // A missing-file message here would mean Update could not match a stored name
                    // with the file on the drive.
                    Assert.DoesNotContain(BrameVo.DLG_RENNORIO.ReturnMSG(BrameVo.MSG_RENNORIO.CONT_NOT_EXIST), h.Messages);
                    Job12.AddRemoveMusicTests.Tab(again, "labelTabMyFavorite");
                    Assert.Equal(1, Field<DataGridView>(again, "dataGridPlayListItem").Rows.Count);

                    contents.CurrentCell = contents.Rows[longNamed(contents)].Cells["Title"];
                    Field<ToolStripMenuItem>(again, "transportToDeviceToolStripMenuItem").PerformClick();   // the copy keeps the long name
                    // The copy lands in CONTENTS/CONT0000 of the target.
                    Assert.True(File.Exists(Path.Combine(other, "RALRALIX_DJ", "CONTENTS", "CONT0000", "Morning_Drive.wav")), h.Messages);

                    // Deletes the row still selected, the long-named file, which must leave the
                    // source drive.
                    Field<ToolStripMenuItem>(again, "deleteDToolStripMenuItem2").PerformClick();
                    Application.DoEvents();
                    Assert.False(File.Exists(Path.Combine(h.Folder, "Morning_Drive.wav")), h.Messages);
                    again.Close();
                }
                finally
                {
                    // otherMount is unmounted before its directory and the target folder are
                    // removed.
                    MainWindowTests.Run("umount", otherMount);
                    Directory.Delete(otherMount);
                    Directory.Delete(other, true);
                }
            }
        }

        // Another drive mounted and unmounted before the selected one in the list leaves the selected drive selected and its contents listed;
        // a click (xdotool) on the other drive with an unsaved playlist asks once (PL_NOT_SAVED): Cancel keeps the drive in use selected and named,
        // a click on that drive asks nothing; OK moves to the drive clicked
        [Fact]
        public void ADriveComingAndGoingLeavesTheSelectedDriveLoaded()
        {
            using (JobHarness first = new JobHarness("a.wav"))
            using (JobHarness second = new JobHarness("a.wav", "b.wav"))
            {
                // first's window is closed, leaving first as a drive in second's list and as one
                // more answerer of message boxes.
                first.Window.Close();
                // Built from second's folder name, so it stays a distinct folder next to the
                // harnesses' own.
                string third = second.Folder.Replace("-dev-", "-job11-");   // sorts before both
                Directory.CreateDirectory(third);
                // Pumps messages for up to 15 s until third's presence in the list matches
                // mounted, then checks that second still shows its two files, still has its own
                // mount point as selectedDevice, and still has that row current.
                Func<bool, bool> wait = mounted =>
                {
                    Stopwatch watch = Stopwatch.StartNew();
                    while (MainWindowTests.Listed(second.Grid("dataGridDevice"), third) != mounted && watch.ElapsedMilliseconds < 15000)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(50);
                    }
                    return MainWindowTests.Listed(second.Grid("dataGridDevice"), third) == mounted && second.Grid("dataGridContent").Rows.Count == 2
                        && second.Field<DDJDevice.Device>("selectedDevice").DrivePath == second.MountPoint
                        && second.MountPoint.Equals(second.Grid("dataGridDevice").CurrentRow.Cells["Path"].Value);
                };
                try
                {
                    // Binding the folder onto itself makes it a mount point, so it shows up as a
                    // drive.
                    JobHarness.Run("mount", "--bind " + third + " " + third);
                    Assert.True(wait(true));

                    DataGridView devices = second.Grid("dataGridDevice");
                    // Clicks the Name cell of the row whose Path equals path through ClickCell, a
                    // real mouse click, so the grid's own mouse handling runs instead of a
                    // CurrentCell change.
                    Action<string> click = path => JobHarness.ClickCell(devices, devices.Columns["Name"].Index, devices.Rows.Cast<DataGridViewRow>().Single(r => path.Equals(r.Cells["Path"].Value)).Index, "click 1");
                    // A new playlist with one item added leaves unsaved changes, which is what
                    // makes a drive change ask.
                    using (second.NamePlayLists("Unsaved")) second.Click("createCToolStripMenuItem1");
                    second.Click("addToPlayListToolStripMenuItem");
                    string notSaved = BrameVo.DLG_RENNORIO.ReturnMSG(BrameVo.MSG_RENNORIO.PL_NOT_SAVED);
                    first.Answer = second.Answer = "Cancel";   // both harnesses answer the boxes
                    click(third);
                    // Waits until the question appeared and the grid is back to one selected row
                    // after Cancel.
                    Job12.AddRemoveMusicTests.WaitFor(() => (first.Messages + second.Messages).Contains(notSaved) && devices.SelectedRows.Count == 1);
                    // A click on the drive already in use; the count below proves it asked
                    // nothing.
                    click(second.MountPoint);
                    // With no box expected there is nothing to wait for, so a few message pumps
                    // let the click land.
                    for (int i = 0; i < 10; i++) Application.DoEvents();
                    first.Answer = second.Answer = "OK";
                    // Splitting on the message gives one more piece than it has occurrences: 2
                    // pieces means it was asked exactly once.
                    Assert.Equal(2, (first.Messages + second.Messages).Split(new[] { notSaved }, StringSplitOptions.None).Length);
                    Assert.Equal(new object[] { second.MountPoint }, devices.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Cells["Path"].Value));
                    Assert.Equal(second.MountPoint, second.Field<Label>("deviceNameLabel").Text);
                    // The playlist keeps its one unsaved item after the cancel.
                    Assert.Equal(1, second.Grid("dataGridPlayListItem").Rows.Count);
                    JobHarness.Run("umount", third);
                    // Unmounting third must not move the selection either.
                    Assert.True(wait(false));
                    click(first.MountPoint);    // OK: the drive clicked is loaded
                    Assert.True(Job12.AddRemoveMusicTests.WaitFor(() => second.Field<DDJDevice.Device>("selectedDevice").DrivePath == first.MountPoint));
                }
                finally
                {
                    // third is unmounted here only if an assert stopped the test while it was
                    // still mounted.
                    if (Array.Exists(DriveInfo.GetDrives(), d => d.Name == third)) JobHarness.Run("umount", third);
                    Directory.Delete(third);
                }
            }
        }

        /// <summary>
        /// Joins two arrays, here an ID3 tag followed by MPEG data.
        /// </summary>
        private static byte[] Concat(byte[] a, byte[] b)
        {
            var all = new byte[a.Length + b.Length];
            a.CopyTo(all, 0);
            b.CopyTo(all, a.Length);
            return all;
        }
    }
}
