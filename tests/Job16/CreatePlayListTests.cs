using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RENNORIO.Tests.Dialogs;
using RENNORIO.Tests.Job19;
using Xunit;
using static RENNORIO.Tests.MainWindow.MainWindowTests;

namespace RENNORIO.Tests.Job16
{
    /// <summary>
    /// Run one after another with the other Dialogs tests, which share the open forms and the
    /// settings variable.
    /// </summary>
    [Collection("Dialogs")]
    public class CreatePlayListTests
    {
        // Playlist > Create makes a playlist file and row, Edit Info renames both (Next: a name in use refused; Next and Prev leave the grid one selected row),
        // the context menu's Delete (OK) takes them away; the window opened again on the device lists what is left
        [Fact]
        public void CreateRenameAndDeleteAPlayListThroughTheMenus()
        {
            using (JobHarness job = new JobHarness("a.wav"))
            using (Timer answer = new Timer { Interval = 50 })
            {
                DataGridView grid = job.Grid("dataGridPlayList");
                // The Name values of all selected rows, joined by commas.
                Func<string> selected = () => string.Join(",", grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Cells["Name"].Value));
                string shown = "";
                // Next is disabled on the last playlist, so Prev is used there.
                Action<CreatePlayList> next = d => (d.buttonNext.Enabled ? d.buttonNext : d.buttonPrev).PerformClick();
                // Steps are taken in order, one per tick while the dialog is shown. The first
                // three answer the three Create clicks and the rest one Edit Info dialog.
                Queue<Action<CreatePlayList>> steps = new Queue<Action<CreatePlayList>>(new Action<CreatePlayList>[] {
                    d => { d.textFileName.Text = "Zoo"; d.buttonOK.PerformClick(); },
                    d => { d.textFileName.Text = "Party"; d.buttonOK.PerformClick(); },
                    d => { d.textFileName.Text = "Chill"; d.buttonOK.PerformClick(); },
                    d => { d.textFileName.Text = "Party"; next(d); },      // Edit Info on Chill: the name in use is refused
                    d => { d.textFileName.Text = "Dance"; next(d); },      // Chill becomes Dance, the dialog goes on to Party
                    d => { shown += selected() + ";"; d.buttonPrev.PerformClick(); },      // to Zoo and back to Party, then Cancel
                    d => { shown += selected() + ";"; d.buttonNext.PerformClick(); },
                    d => { shown += selected(); d.buttonCancel.PerformClick(); } });
                answer.Tick += delegate
                {
                    // Only a shown dialog counts; a hidden or closing one is skipped.
                    CreatePlayList dialog = Application.OpenForms.OfType<CreatePlayList>().FirstOrDefault(f => f.Visible);
                    // Waits while a message box is open, so a step never acts on the dialog
                    // beneath it.
                    if (dialog != null && steps.Count > 0 && !Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "MessageBoxForm"))
                        steps.Dequeue()(dialog);
                };
                answer.Start();
                string folder = Path.Combine(job.MountPoint, "RALRALIX_DJ", "PLAYLISTS");
                // Favorites.dpf and Top 40.dpf are on the device beside the user's playlists and
                // are left out.
                Func<string[]> lists = () => Directory.GetFiles(folder).Select(Path.GetFileName).Except(new[] { "Favorites.dpf", "Top 40.dpf" }).ToArray();

                for (int i = 0; i < 3; i++)
                    job.Click("createCToolStripMenuItem1");
                Assert.Equal(new[] { "Chill.dpf", "Party.dpf", "Zoo.dpf" }, lists().OrderBy(n => n));
                // Edit Info runs steps four to eight within this one click.
                job.Click("editInfoEToolStripMenuItem");
                Assert.Equal(new[] { "Dance.dpf", "Party.dpf", "Zoo.dpf" }, lists().OrderBy(n => n));
                Assert.Contains(BrameVo.DLG_RENNORIO.ReturnMSG(BrameVo.MSG_RENNORIO.PL_EXIST), job.Messages);
                // Each step saw exactly one selected row.
                Assert.Equal("Party;Zoo;Party", shown);
                Assert.Equal("Party", selected());
                job.Click("deleteDToolStripMenuItem");
                Assert.Equal(new[] { "Dance.dpf", "Zoo.dpf" }, lists().OrderBy(n => n));
                Assert.Equal(new object[] { "Dance", "Zoo" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Name"].Value).OrderBy(n => n));

                job.Window.Close();                    // the program started again lists the playlists on the device
                MMAN again = new MMAN();
                again.Show();
                Application.DoEvents();
                // The selected lambda captures the variable grid, so from here on it reads the new
                // window's grid.
                grid = MainWindow.MainWindowTests.Field<DataGridView>(again, "dataGridPlayList");
                Assert.Equal(new object[] { "Dance", "Zoo" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Name"].Value).OrderBy(n => n));
                MainWindow.MainWindowTests.Field<ToolStripMenuItem>(again, "UpdateToolStripMenuItem").PerformClick();
                Assert.Equal("Dance", selected());
                again.Close();
                // Closing a form shown without ShowDialog disposes it.
                Assert.True(again.IsDisposed);
            }
        }

        // File > Add to Playlist puts the selected contents in the selected playlist; Down and Delete change its items, Save writes them;
        // a click (xdotool) on another playlist with unsaved items asks once (PL_NOT_SAVED), Cancel keeps the playlist selected with its items;
        // changing the tab with unsaved items asks first; Top 40 refuses a 41st item (PL_ITEM_OVER_MAX_40)
        [Fact]
        public void AddMoveDeleteAndSaveItemsOfAPlayList()
        {
            using (JobHarness job = new JobHarness("a.wav", "b.wav", "c.wav"))
            {
                DataGridView items = job.Grid("dataGridPlayListItem"), grid = job.Grid("dataGridPlayList");
                // The Time column tells the files apart by their lengths.
                Func<string[]> titles = () => items.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Time"].Value.ToString()).ToArray();   // a.wav 2 s, b.wav 3 s, c.wav 4 s
                Action<int> click = row => JobHarness.ClickCell(grid, grid.Columns["Name"].Index, row, "click 1");
                foreach (string name in new[] { "Chill", "Party", "Zoo" })
                    using (job.NamePlayLists(name)) job.Click("createCToolStripMenuItem1");
                click(1);
                Assert.True(Job12.AddRemoveMusicTests.WaitFor(() => grid.SelectedRows.Cast<DataGridViewRow>().All(r => r.Index == 1)));      // Party
                job.Click("selectAllAToolStripMenuItem");
                job.Click("addToPlayListToolStripMenuItem");
                string[] added = titles();
                Assert.Equal(3, added.Length);

                items.CurrentCell = items.Rows[0].Cells[" "];
                // Down on row 0, then Delete on row 2: [x0, x1, x2] becomes [x1, x0, x2] and then
                // [x1, x0].
                job.Field<Button>("buttonPLItemDown").PerformClick();
                items.CurrentCell = items.Rows[2].Cells[" "];
                job.Field<Button>("buttonPLItemDelete").PerformClick();
                Assert.Equal(new[] { added[1], added[0] }, titles());
                job.Field<Button>("buttonPLItemSave").PerformClick();
                // The eighth character of each Time text is read as the seconds digit: '2' gives
                // a.wav, '3' b.wav, '4' c.wav.
                Assert.Equal(titles().Select(t => "abc"[t[7] - '2'] + ".wav"), Job17.ImportPlayListTests.Items(job.MountPoint, "Party"));

                // Three more unsaved items, making 5 with the 2 saved ones.
                job.Click("addToPlayListToolStripMenuItem");
                string notSaved = BrameVo.DLG_RENNORIO.ReturnMSG(BrameVo.MSG_RENNORIO.PL_NOT_SAVED);
                // The first PL_NOT_SAVED question is answered Cancel.
                job.Answer = "Cancel";
                using (Timer once = new Timer { Interval = 20 })      // a question asked again is answered OK
                {
                    once.Tick += delegate { if (job.Messages.Contains(notSaved)) job.Answer = "OK"; };
                    once.Start();
                    click(2);      // Zoo
                    Job12.AddRemoveMusicTests.WaitFor(() => job.Messages.Contains(notSaved) && grid.SelectedRows.Cast<DataGridViewRow>().All(r => r.Index == 1));
                }
                // Split into two parts means the question was asked exactly once.
                Assert.Equal(2, job.Messages.Split(new[] { notSaved }, StringSplitOptions.None).Length);
                Assert.Equal(new object[] { "Party" }, grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Cells["Name"].Value));
                Assert.Equal("Party", grid.CurrentRow.Cells["Name"].Value);
                Assert.Equal(5, items.Rows.Count);
                // The Answer is OK by now, so the tab change goes ahead after the question.
                Job12.AddRemoveMusicTests.Tab(job.Window, "labelTabMyFavorite");
                Assert.Contains(BrameVo.DLG_RENNORIO.ReturnMSG(BrameVo.MSG_RENNORIO.PL_NOT_SAVED), job.Messages);
                Assert.Equal(0, items.Rows.Count);     // My Favorite's list, still empty

                Job12.AddRemoveMusicTests.Tab(job.Window, "labelTabTop40");                  // Top 40 holds 40 items at most
                // 14 clicks of 3 items would be 42; the list stops at 40.
                for (int i = 0; i < 14; i++)
                    job.Click("addToPlayListToolStripMenuItem");
                Assert.Equal(40, items.Rows.Count);
                Assert.Contains(BrameVo.DLG_RENNORIO.ReturnMSG(BrameVo.MSG_RENNORIO.PL_ITEM_OVER_MAX_40), job.Messages);
            }
        }

        // Playlist > Transport to Device copies the selected playlist and its music (each song once, though listed twice) to the device
        // (a FAT drive) picked in DeviceSelectDialog; a second time it is refused (PL_TRANS_ALREADY)
        [Fact]
        public void TransportAPlayListToAnotherDevice()
        {
            string id = Guid.NewGuid().ToString("N");
            string folder = Path.Combine(Path.GetTempPath(), "rennorio-dev2-" + id), other = Path.Combine(Path.GetTempPath(), "rennorio-mnt2-" + id);
            Directory.CreateDirectory(Path.Combine(folder, "RALRALIX_DJ"));
            Directory.CreateDirectory(other);
            // An empty database saved before fatdrive.py runs on the folder.
            new DDJDatabase.Database().Save(Path.Combine(folder, "RALRALIX_DJ", "DDJ_DTBS.ddb"));
            JobHarness.Run("/usr/bin/python3", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fatdrive.py") + " " + folder + " " + other);
            try
            {
                using (JobHarness job = new JobHarness("a.wav", "b.wav"))
                using (job.NamePlayLists("Party"))
                using (JobHarness.PickDevice(other))
                {
                    job.Click("createCToolStripMenuItem1");
                    job.Click("selectAllAToolStripMenuItem");
                    job.Click("addToPlayListToolStripMenuItem");
                    // Added twice, so the playlist lists each song twice.
                    job.Click("addToPlayListToolStripMenuItem");
                    job.Field<Button>("buttonPLItemSave").PerformClick();
                    job.Click("transportToDeviceTToolStripMenuItem");
                    // Case is ignored, since names on the FAT drive may differ in case.
                    Assert.Equal(new[] { "a.wav", "a.wav", "b.wav", "b.wav" }, Job17.ImportPlayListTests.Items(other, "Party").OrderBy(n => n), StringComparer.OrdinalIgnoreCase);
                    // Two files: a song listed twice is copied once.
                    Assert.Equal(2, Directory.GetFiles(Path.Combine(other, "RALRALIX_DJ", "CONTENTS"), "*.wav", SearchOption.AllDirectories).Length);
                    job.Click("transportToDeviceTToolStripMenuItem");
                    Assert.Contains(BrameVo.DLG_RENNORIO.ReturnMSG(BrameVo.MSG_RENNORIO.PL_TRANS_ALREADY), job.Messages);
                }
            }
            finally
            {
                JobHarness.Run("umount", other);
                Directory.Delete(other);
                Directory.Delete(folder, true);
            }
        }

        // a song copied to the device after one the device holds (not copied), added again, is found in the copy's folder
        [Fact]
        public void ASongAddedAgainAfterOneTheDeviceHoldsIsFoundInItsCopysFolder()
        {
            using (JobHarness job = new JobHarness("a.wav"))
            {
                // The song lies outside the device, so it has to be copied.
                string song = Path.Combine(Directory.CreateDirectory(job.Settings).FullName, "b.wav");
                File.WriteAllBytes(song, JalreLorTests.MusicHeaderInfoTests.Wav(1, 2, 44100, 16, 176400 * 5));
                List<string> paths = new List<string>();
                List<int> ids = new List<int>();
                DDJDatabase.Database db = job.Field<DDJDatabase.Database>("database");
                DDJContents.ContentsManager all = job.Field<DDJContents.ContentsManager>("contentMngrWhole");
                // a.wav is already on the device and is registered without a copy.
                Assert.NotNull(job.Window.CopyAddContent(db, all, job.MountPoint, Path.Combine(job.MountPoint, "a.wav"), paths, ids));
                string copy = job.Window.CopyAddContent(db, all, job.MountPoint, song, paths, ids);
                Assert.NotNull(copy);
                // Adding the same song again returns the earlier copy's path.
                Assert.Equal(copy, job.Window.CopyAddContent(db, all, job.MountPoint, song, paths, ids));
            }
        }

        // A device with two playlists, the window opened on it: one row selected; a click on that playlist opens no name for editing, a right-click on it
        // then the context menu's Delete (OK) takes that playlist and its file away, and the window closes
        [Fact]
        public void RightClickedPlayListIsDeletedThroughTheContextMenu()
        {
            using (JobHarness job = new JobHarness("a.wav"))
            {
                foreach (string name in new[] { "Party", "Chill" })
                    using (job.NamePlayLists(name)) job.Click("createCToolStripMenuItem1");
                // Closed so the new window opens on a device that already holds two playlists.
                job.Window.Close();
                MMAN again = new MMAN();
                again.Show();
                Application.DoEvents();
                DataGridView grid = Field<DataGridView>(again, "dataGridPlayList");
                Assert.Equal(new object[] { "Chill" }, grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Cells["Name"].Value));
                // The half-second pause lets the click settle before the edit-mode check.
                JobHarness.ClickCell(grid, grid.CurrentCell.ColumnIndex, grid.CurrentCell.RowIndex, "click 1 sleep 0.5");
                Assert.False(grid.IsCurrentCellInEditMode);     // else the right-click reaches the name's text box and its Undo/Cut/Copy/Paste menu
                // Button 3 is the right button.
                JobHarness.ClickCell(grid, grid.CurrentCell.ColumnIndex, grid.CurrentCell.RowIndex, "click 3");
                Assert.True(Job12.AddRemoveMusicTests.WaitFor(() => Field<ContextMenuStrip>(again, "contextPlayList").Visible));
                Field<ToolStripMenuItem>(again, "deleteDToolStripMenuItem").PerformClick();
                Assert.False(File.Exists(Path.Combine(job.MountPoint, "RALRALIX_DJ", "PLAYLISTS", "Chill.dpf")));
                Assert.Equal("Party", grid.Rows.Cast<DataGridViewRow>().Single().Cells["Name"].Value);
                again.Close();
                Assert.True(again.IsDisposed);
            }
        }

        // Favorites tab on a device with no playlist (no playlist row selected): its list is loaded
        [Fact]
        public void FavoritesAreLoadedWithNoPlayListSelected()
        {
            using (JobHarness job = new JobHarness("a.wav"))
            {
                Job12.AddRemoveMusicTests.Tab(job.Window, "labelTabMyFavorite");
                // Called with no playlist row selected.
                job.Window.PfmSelectedPlayList();
                Assert.NotNull(job.Field<GarvoNix.PlayList>("playList"));
            }
        }

        // Create/Edit Info: a name whose playlist file is already on the device is refused with PL_EXIST; the playlist's own name and a free name pass, an empty one does not
        [Fact]
        public void NameInUseIsRefusedWithPlExist()
        {
            string folder = Path.Combine(Path.GetTempPath(), "job16-pl-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // An empty Party.dpf is enough to put the name in use.
            File.WriteAllBytes(Path.Combine(folder, "Party.dpf"), new byte[0]);
            var catcher = new MessageBoxCatcher();
            try
            {
                // Party is in use by another file than the renamed one, so it is refused with a
                // message.
                Assert.False(CreatePlayList.OperateCreatePLFileExist(folder, "Party", "Chill"));
                Assert.Contains(BrameVo.DLG_RENNORIO.ReturnMSG(BrameVo.MSG_RENNORIO.PL_EXIST), catcher.Text);
                catcher.Text = "";
                // A playlist may keep its own name.
                Assert.True(CreatePlayList.OperateCreatePLFileExist(folder, "Party", "Party"));
                Assert.True(CreatePlayList.OperateCreatePLFileExist(folder, "Calm", "Party"));
                // A name of a single space is refused.
                Assert.False(CreatePlayList.OperateCreatePLFileExist(folder, " ", ""));
                // None of the three calls since the clear showed a message.
                Assert.Equal("", catcher.Text);
            }
            finally
            {
                catcher.Dispose();
                Directory.Delete(folder, true);
            }
        }
    }
}
