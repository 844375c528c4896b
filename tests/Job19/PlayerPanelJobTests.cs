using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using JalreLor;
using NorreZo;
using RENNORIO.Tests.MainWindow;
using Xunit;

namespace RENNORIO.Tests.Job19
{
    [Collection("Dialogs")]
    public class PlayerPanelJobTests
    {
        // With a device loaded and nothing played yet: the panel's Stop, Rewind and Forward leave it stopped (Stop saved a null track before),
        // and Play Mode > Continuous/Single Play switch the panel's mode with their checks
        [Fact]
        public void PanelButtonsWithNothingPlayingAndPlayModeMenu()
        {
            using (var h = new JobHarness("a.wav", "b.wav"))
            {
                Assert.Equal(2, h.Grid("dataGridContent").Rows.Count);
                PlayerPanel panel = h.Field<PlayerPanel>("playerPanel");
                FieldInfo mode = typeof(PlayerPanel).GetField("playMode", BindingFlags.Instance | BindingFlags.NonPublic);

                panel.button_stop.PerformClick();
                panel.button_rewind.PerformClick();
                panel.button_forward.PerformClick();
                Application.DoEvents();
                Assert.False(panel.IsPlaying());

                h.Click("ContinuousToolStripMenuItem");
                Assert.Equal(PlayModeType.PLAY_MODE_CONTINUOUS, mode.GetValue(panel));
                Assert.True(h.Field<ToolStripMenuItem>("ContinuousToolStripMenuItem").Checked);
                Assert.False(h.Field<ToolStripMenuItem>("singlePlayToolStripMenuItem").Checked);
                h.Click("singlePlayToolStripMenuItem");
                Assert.Equal(PlayModeType.PLAY_MODE_SINGLE, mode.GetValue(panel));
                Assert.False(h.Field<ToolStripMenuItem>("ContinuousToolStripMenuItem").Checked);
            }
        }

        // the grid raises CellMouseDoubleClick on the row the first click made current
        internal static void DoubleClick(DataGridView grid, int row, string column = "Title")
        {
            // the player takes this thread's context for its events; Mono's WinForms one posts to the run's first UI thread, not this test's
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            grid.CurrentCell = grid.Rows[row].Cells[column];
            var e = new DataGridViewCellMouseEventArgs(grid.Columns[column].Index, row, 5, 5, new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0));
            typeof(DataGridView).GetMethod("OnCellMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { e });
            Application.DoEvents();
        }

        // a click on one of the panel's labels (its buttons), at (x, 1)
        private static void Press(PlayerPanel panel, string label, int x = 1)
        {
            var e = new MouseEventArgs(MouseButtons.Left, 1, x, 1, 0);
            Control control = MainWindowTests.Field<Control>(panel, label);
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
            Application.DoEvents();
        }

        private static string Text(PlayerPanel panel, string label)
        {
            return MainWindowTests.Field<Control>(panel, label).Text;
        }

        // runs the window's events until the condition holds (at most 10 s)
        private static void Wait(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        // the row (only) that shows the play icon
        private static int PlayingRow(DataGridView grid)
        {
            int found = -1;
            foreach (DataGridViewRow row in grid.Rows)
                if (row.Cells["  "].Value is Image) { Assert.Equal(-1, found); found = row.Index; }
            return found;
        }

        // A double-clicked content plays in the panel (its title and artist, a running time) with the play icon drawn on its row;
        // the panel's Forward and Rewind move to the next and previous row of the list, Stop stops
        [Fact]
        public void DoubleClickedContentPlaysMovesForwardAndBackAndStops()
        {
            using (var h = new JobHarness("a.wav", "b.wav", "c.wav"))
            {
                DataGridView grid = h.Grid("dataGridContent");
                PlayerPanel panel = h.Field<PlayerPanel>("playerPanel");
                DoubleClick(grid, 0);
                Assert.True(panel.IsPlaying());
                Assert.Equal(grid.Rows[0].Cells["TitleFull"].Value, Text(panel, "label_title_value"));
                Assert.Equal(grid.Rows[0].Cells["ArtistFull"].Value, Text(panel, "label_artist_value"));
                Assert.Equal(0, PlayingRow(grid));
                Assert.IsAssignableFrom<Image>(grid.Rows[0].Cells["  "].FormattedValue);
                Wait(() => Text(panel, "label_currentTime_sec") + Text(panel, "label_currentTime_frame") != "0000");
                Assert.NotEqual("0000", Text(panel, "label_currentTime_sec") + Text(panel, "label_currentTime_frame"));

                Press(panel, "label_forward");
                Assert.True(panel.IsPlaying());
                Assert.Equal(1, PlayingRow(grid));
                Press(panel, "label_rewind");
                Assert.True(panel.IsPlaying());
                Assert.Equal(0, PlayingRow(grid));

                Press(panel, "label_stop");
                Assert.False(panel.IsPlaying());
                Assert.Equal("None", Text(panel, "label_title_value"));
                Assert.Equal(BrameVo.DLG_RENNORIO.ReturnMSG(BrameVo.MSG_RENNORIO.DB_CREATE_ADD_ALL) + "\n", h.Messages);
            }
        }

        // At the end of a track (the position bar clicked at its end) Continuous Play goes on to the next row, Single Play stops
        [Fact]
        public void AtTheEndOfATrackContinuousPlayGoesOnAndSinglePlayStops()
        {
            using (var h = new JobHarness("a.wav", "b.wav", "c.wav"))
            {
                DataGridView grid = h.Grid("dataGridContent");
                PlayerPanel panel = h.Field<PlayerPanel>("playerPanel");
                int end = MainWindowTests.Field<Control>(panel, "label_track").Width - 4;
                h.Click("ContinuousToolStripMenuItem");
                DoubleClick(grid, 0);
                Press(panel, "label_track", end);
                Wait(() => PlayingRow(grid) == 1);
                Assert.True(panel.IsPlaying());
                Assert.Equal(1, PlayingRow(grid));

                h.Click("singlePlayToolStripMenuItem");
                Press(panel, "label_track", end);
                Wait(() => !panel.IsPlaying());
                Assert.False(panel.IsPlaying());
                Assert.Equal("None", Text(panel, "label_title_value"));
            }
        }

        // A content whose file is gone from the device is reported (CONT_NOT_EXIST) when it is picked and double-clicked, and nothing plays
        [Fact]
        public void AContentWhoseFileIsGoneIsReportedAndNotPlayed()
        {
            using (var h = new JobHarness("a.wav", "b.wav"))
            {
                DataGridView grid = h.Grid("dataGridContent");
                PlayerPanel panel = h.Field<PlayerPanel>("playerPanel");
                File.Delete(Path.Combine(h.Folder, (string)grid.Rows[1].Cells["FileNameFull"].Value));
                h.Messages = "";
                DoubleClick(grid, 1);
                Assert.False(panel.IsPlaying());
                Assert.Equal(-1, PlayingRow(grid));
                Assert.Contains(BrameVo.DLG_RENNORIO.ReturnMSG(BrameVo.MSG_RENNORIO.CONT_NOT_EXIST), h.Messages);
            }
        }

        // Lock saves the BPM typed (or tapped) in the panel to the playing track: the grid's BPM and the device database
        [Fact]
        public void LockSavesThePanelBpmToThePlayingTrack()
        {
            using (var h = new JobHarness("a.wav"))
            {
                DataGridView grid = h.Grid("dataGridContent");
                PlayerPanel panel = h.Field<PlayerPanel>("playerPanel");
                DoubleClick(grid, 0);
                MainWindowTests.Field<Control>(panel, "maskedTextBox_bpm_value").Text = "1280";
                Press(panel, "label_lock");
                Assert.Equal((short)128, grid.Rows[0].Cells["BPM"].Value);
                var db = new DDJDatabase.Database();
                db.Load(Path.Combine(h.MountPoint, "RALRALIX_DJ", "DDJ_DTBS.ddb"));
                var all = new DDJContents.ContentsManager();
                db.GetContents(all);
                foreach (DDJContents.Content c in all)
                    Assert.Equal(1280, c.Bpm);
            }
        }

        // The add button puts the playing track in the playlist selected in the list (one made through Playlist > Create),
        // whose item then plays on a double-click
        [Fact]
        public void AddButtonPutsThePlayingTrackInTheSelectedPlaylist()
        {
            using (var h = new JobHarness("a.wav", "b.wav"))
            using (h.NamePlayLists("Mix"))
            {
                h.Click("createCToolStripMenuItem1");
                DataGridView grid = h.Grid("dataGridContent"), items = h.Grid("dataGridPlayListItem");
                PlayerPanel panel = h.Field<PlayerPanel>("playerPanel");
                Assert.Equal(0, items.Rows.Count);
                DoubleClick(grid, 1);
                Press(panel, "label_addToPlayList");
                Assert.Equal(1, items.Rows.Count);
                Assert.Equal(grid.Rows[1].Cells["TitleFull"].Value + " / " + grid.Rows[1].Cells["ArtistFull"].Value, items.Rows[0].Cells["Title / Artist"].Value);

                Press(panel, "label_stop");            // a double-clicked playlist item plays too
                DoubleClick(items, 0, "Title / Artist");
                Assert.Equal(grid.Rows[1].Cells["TitleFull"].Value, Text(panel, "label_title_value"));
            }
        }
    }
}
