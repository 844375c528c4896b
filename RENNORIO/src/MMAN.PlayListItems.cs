/*
 * Implements the MMAN form's play list item grid and the long file and content tasks that run
 * behind its progress dialog. The playback, delete and move handlers keep indexPlayTrack,
 * namePlayTrack, contentPlayTrack and the player panel's track number in step as rows shift.
 * UpdatePlayListItem and GetContentDataByPLItem rebuild the grid rows from a PlayList, using
 * contentMngrPlayList and GetRelatedContentData. Adding a row first checks the row limit of the
 * current tab, then writes to both the list and the grid table. EnumFilesAsync counts files and
 * then enumerates them, polling the FileManager every 100 ms with Application.DoEvents so the
 * abort button handler can run, and it stops when OperateProgressAbortHook returns false.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using DDJContents;
using NorreZo;
using BrameVo;
using DDJProgressDlg;
using DDJDevice;
using DDJDatabase;
using GarvoNix;
using LanveRex;
using GarvoNixPrinter;
using GarriZo;
using JalreLor;
using System.Drawing.Printing;

namespace RENNORIO
{
    public partial class MMAN : Form
    {
        /// <summary>
        /// Plays the content in the control on row index.
        /// </summary>
        /// <param name="dgv">The DataGridView.</param>
        /// <param name="ID">The id.</param>
        /// <param name="trackName">Name of the track.</param>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        private bool PlayCurrentContent(DataGridView dgv, int ID, String trackName, int index)
        {
            // The 1-based track number comes from the column named by a single space. It is read
            // before any state changes so that it can be passed to the player panel.
            int track = (int)dgv.CurrentRow.Cells[" "].Value;
            // The previous track is kept so it can be restored if the new file is missing, and so
            // that its row can be redrawn after a different track starts.
            Content oldTrack = contentPlayTrack;
            // The field is replaced right away. If no content matches the ID, it holds that null
            // result and the method falls through to return false.
            contentPlayTrack = contentMngrWhole.GetContentByMT_DB_ID((UInt16)ID);
            if (contentPlayTrack != null)
            {
                // The full path joins the device drive path with the content's pathName and
                // fileName. For example, a drive "E:\", a pathName "MUSIC" and a fileName "a.mp3"
                // give "E:\MUSIC\a.mp3".
                string contentPath = Path.GetFullPath(
                    Path.Combine(selectedDevice.DrivePath, Path.Combine(contentPlayTrack.pathName, contentPlayTrack.fileName)));
                if (File.Exists(contentPath))
                {
                    // The playing icon moves from the row that currently shows it to the clicked
                    // row before playback starts.
                    SetPlayingIcon(GetRowByIcon(), dgv.CurrentRow);
                    playerPanel.SetContent((selectedDevice).DrivePath, contentPlayTrack, track, trackName);
                    playerPanel.Play();
                    // The previous track's row is rewritten only when the track has changed. This
                    // must happen before rowPlayTrackContent is overwritten below, because it uses
                    // the old row.
                    if (oldTrack != null && oldTrack != contentPlayTrack)
                    {
                        RewriteContentDifferent(rowPlayTrackContent, oldTrack, false);
                    }
                    // The playing state is recorded after playback starts. indexPlayTrack and
                    // lastPlayTrack both take the grid index, which is one less than the track
                    // number.
                    DataRowView rowView = GetRowByContent(contentPlayTrack);
                    namePlayTrack = trackName;
                    viewPlayTrack = (DataRowView)dgv.CurrentRow.DataBoundItem;
                    rowPlayTrackContent = rowView == null ? null : rowView.Row;
                    indexPlayTrack = index;
                    lastPlayTrack = index;
                    return true;
                }
                // When the file is not on the device, the previous track is restored as current,
                // the panel is reset, and an error showing the missing path is displayed.
                contentPlayTrack = oldTrack;
                ResetPlayerPanel();
                BELVELIOMessageDialog.Error(this, DLG_BELVELIOContents.ReturnMSG(MSG_BELVELIOContents.USER_AUTHORIT) + "\n\n" + contentPath);
            }
            return false;
        }

        /// <summary>
        /// Handles the Tick event of the timerPLAutoScroll control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void timerPLAutoScroll_Tick(object sender, EventArgs e)
        {
            // This runs on each tick while the cursor is near the top or bottom of the grid. The
            // closer the cursor is to the edge, the shorter the timer interval, so scrolling
            // speeds up.
            DataGridView dgv = dataGridPlayListItem;
            // Index 0 (1 ms) is used for the strip nearest the edge and index 2 (200 ms) for the
            // farthest one.
            int[] intervals = new int[] { 1, 50, 200 };
            int columnHeaderHeight = dgv.ColumnHeadersHeight;
            int x = dgv.Location.X;
            int y = dgv.Location.Y;
            int width = dgv.Width;
            int height = dgv.Height - columnHeaderHeight;
            // With three intervals each strip is 10 pixels high (30 / 3).
            int lineHeight = 30 / intervals.Length;
            Point cPos = new Point(Cursor.Position.X, Cursor.Position.Y);
            // The cursor is converted to the parent's coordinates so it can be compared with the
            // grid's Location-based rectangles.
            cPos = dgv.Parent.PointToClient(cPos);    // the parent's coordinates, as the grid's Location
            try
            {
                // Positions above the grid's vertical middle scroll up, and all others scroll
                // down.
                if (cPos.Y < height / 2 + y + columnHeaderHeight)
                {
                    for (int i = 0; i < intervals.Length; ++i)
                    {
                        int j = i + 1;
                        // Each upward rectangle starts at the grid top, includes the header, and
                        // grows by one strip per step. The loop checks the smallest first, so the
                        // nearest strip picks the fastest interval. For example, 5 px below the
                        // header picks 1 ms, and 15 px below picks 50 ms.
                        Rectangle rect = new Rectangle(x, y, width, j * lineHeight + columnHeaderHeight);
                        if (rect.Contains(cPos.X, cPos.Y) && dgv.FirstDisplayedScrollingRowIndex > 0)
                        {
                            // Moves up by at most three rows and never above row 0. For example, a
                            // first displayed index of 2 moves to 0.
                            dataGridPlayListItem.FirstDisplayedScrollingRowIndex -=
                                Math.Min(3, dataGridPlayListItem.FirstDisplayedScrollingRowIndex);
                            timerPLAutoScroll.Interval = intervals[i];
                            break;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < intervals.Length; ++i)
                    {
                        int j = i + 1;
                        // The downward strips are 10 px high, measured up from the grid's bottom
                        // edge. j = 1 is the lowest 10 px, j = 2 is the band 10 to 20 px above it,
                        // and so on.
                        Rectangle rect = new Rectangle(x, height - (j * lineHeight) + y + columnHeaderHeight, width, lineHeight);
                        if (rect.Contains(cPos.X, cPos.Y) && dgv.FirstDisplayedScrollingRowIndex >= 0)
                        {
                            // Moves down by at most three rows and never past the last row. For
                            // example, with 20 rows and a first index of 18, the step is min(3, 1)
                            // = 1.
                            dataGridPlayListItem.FirstDisplayedScrollingRowIndex +=
                            Math.Min(3, dataGridPlayListItem.Rows.Count - dataGridPlayListItem.FirstDisplayedScrollingRowIndex - 1);
                            timerPLAutoScroll.Interval = intervals[i];
                            break;
                        }
                    }
                }
            }
            catch (Exception theException)
            {
                // Any exception from changing the scroll position is written to the trace log, and
                // the tick ends without scrolling.
                ApplicationLog.Trace.WriteLine(theException.Message);
            }
        }

        /// <summary>
        /// Handles the play list item KeyDown event of the control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        private void dataGridPlayListItem_KeyDown(object sender, KeyEventArgs e)
        {
            // The Delete key goes through the same handler as the context menu's delete item, so
            // the keyboard and the menu share one deletion path.
            if (e.KeyCode == Keys.Delete)
            {
                contextPLItemDelete_Click(sender, e);
            }
        }

        /// <summary>
        /// Handles the CellFormatting event of the dataGridPlayListItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellFormattingEventArgs"/> instance containing the event data.</param>
        private void dataGridPlayListItem_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            // The column named by two spaces holds the play state image. Rows with no image show
            // the stop image instead.
            if (e.ColumnIndex == dgv.Columns["  "].Index)
            {
                if (e.Value.GetType() == typeof(DBNull))
                {
                    e.Value = imageContentStop;
                }
            }
            else if (e.ColumnIndex == dgv.Columns["Time"].Index)
            {
                // Time values are shown as total minutes and two-digit seconds, with hours folded
                // into minutes. For example, 1:02:05 is shown as "62:05".
                TimeSpan timeTmp = (TimeSpan)e.Value;
                int sec = timeTmp.Seconds;
                int hour = timeTmp.Hours * 60;
                e.Value = (timeTmp.Minutes + hour) + ":" + sec.ToString("#00");
            }
        }

        /// <summary>
        /// Handles the CellMouseDown event of the dataGridPlayList control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellMouseEventArgs"/> instance containing the event data.</param>
        private void dataGridPlayList_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            int rowIdx = e.RowIndex;
            // Only a right click on a real cell (not a header) moves the selection and rechecks
            // the play list files.
            if (e.Button == MouseButtons.Right)
            {
                if (rowIdx >= 0 && e.ColumnIndex >= 0)
                {
                    DataGridView dgv = (DataGridView)sender;
                    if (dgv.SelectedRows.Count > 0)
                    {
                        // The play list name comes from the first selected row. A DBNull name is
                        // treated as an empty string before the device path is built.
                        object cellValue = dgv.SelectedRows[0].Cells["Name"].Value;
                        String plName;
                        if (cellValue.GetType() == typeof(DBNull))
                        {
                            plName = "";
                        }
                        else
                        {
                            plName = (String)cellValue;
                        }
                        // If the copy of the selected play list is no longer on the device, the
                        // rows whose files no longer exist are removed before the selection moves.
                        if (!File.Exists(GetPlayListCopyPath(selectedDevice.DrivePath, plName)))
                        {
                            DeleteNotExistPlayListRow();
                        }
                    }
                    // The index is clamped to the last row because the removal above can shrink
                    // the grid. If the grid becomes empty, the index goes to -1 and nothing is
                    // selected.
                    rowIdx = Math.Min(rowIdx, dgv.Rows.Count - 1);
                    if (rowIdx >= 0)
                    {
                        // rowDeleting is held true only while the cell is selected and the grid is
                        // redrawn.
                        rowDeleting = true;
                        this.SelectDataGridCell(dgv, rowIdx, e.ColumnIndex);
                        dgv.Refresh();
                        rowDeleting = false;
                    }
                    DisplayErrorMsg();
                }
            }
        }

        /// <summary>
        /// Handles deleting play list item.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="row">The row.</param>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public bool HandleDeletingPlayListItem(PlayList list, DataGridViewRow row, Int32 index)
        {
            // The item is removed from the PlayList first. The grid row is still passed in, so its
            // track number can be read afterwards.
            list.DeleteContent((UInt16)index);
            // The playing index is adjusted only while a track is playing, meaning a name is set
            // and a content is loaded.
            if (row != null && namePlayTrack.Length > 0 && contentPlayTrack != null)
            {
                /* プレイリスト(列)より該当行のtrack番号を取得 */
                int track = (int)row.Cells[" "].Value;
                int oldIndex = indexPlayTrack;
                // idxTmp is the playing track's 1-based number, which can be compared directly
                // with the deleted row's track number.
                int idxTmp = oldIndex + 1;
                // If the deleted row is the playing one, the player panel is reset.
                if (idxTmp == track)
                {
                    /* 該当行を削除します */
                    ResetPlayerPanel();
                }
                else if (idxTmp > track)
                {
                    /* 再生トラックの1つ前のトラックを削除 */
                    idxTmp = oldIndex - 1;
                    // If the deleted row came before the playing track, the playing track moves up
                    // by one. For example, playing index 4 (track 5) with track 2 deleted becomes
                    // index 3, and the panel shows 4. Deleting a later track leaves the index
                    // unchanged.
                    indexPlayTrack = idxTmp;
                    playerPanel.SetTrackNo(idxTmp + 1);
                }
            }
            return true;
        }

        /// <summary>
        /// Handles the delete of the play list item.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="dgv">The DataGridView.</param>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public bool HandleDeletedPlayListItem(PlayList list, DataGridView dgv, Int32 index)
        {
            if (dgv != null)
            {
                // The row to select after the delete is computed from the row count before the
                // grid is rebuilt. For example, deleting index 4 of 5 rows leaves 4 rows, and the
                // selection goes to the new index 3.
                Int32 rowIndex = Math.Min(dgv.Rows.Count - 1, index);

                /* リストアイテムへの書き込み */
                UpdatePlayListItem(list);
                UpdatePlayListLabel();

                /* カレントセルを設定する行を選択 */
                if (rowIndex >= 0)
                {
                    // After the rebuild, the current cell is set on the Title / Artist column of
                    // the chosen row.
                    dgv.CurrentCell = dgv.Rows[rowIndex].Cells["Title / Artist"];
                }
            }
            return true;
        }

        /// <summary>
        /// Adds the play list items.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="row">The row.</param>
        /// <returns></returns>
        private bool AddPlayListItems(PlayList list, DataRow row)
        {
            /* プレイリストの追加 */
            bool ret = PfmAddPlayListItem(playList, row);

            // Button states are refreshed whether or not the add succeeded.
            UpdateButtonEnableState();

            return ret;
        }

        /// <summary>
        /// Adds the play list items.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="rows">The rows.</param>
        /// <returns></returns>
        public bool AddPlayListItems(PlayList list, DataGridViewSelectedRowCollection rows)
        {
            bool ret = true;
            // Selected rows are added from the last one in the collection to the first.
            Int32 count = rows.Count - 1;
            if (count >= 0)
            {
                do
                {
                    // The loop stops at the first row that cannot be added, for example when the
                    // play list is full, and the method returns false. Rows already added stay in
                    // the list.
                    if (!PfmAddPlayListItem(playList, ((DataRowView)rows[count].DataBoundItem).Row))
                    {
                        ret = false;
                        break;
                    }
                }
                while (--count >= 0);
            }

            UpdateButtonEnableState();

            return ret;
        }

        /// <summary>
        /// Adds the play list item.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="row">The row.</param>
        /// <returns></returns>
        private bool PfmAddPlayListItem(PlayList list, DataRow row)
        {
            // The new grid row array is sized to the table's column count. Only the first four
            // entries are filled.
            Object[] content = new Object[dataViewPlayListItem.Table.Columns.Count];
            int arraySize = 0;
            int rowCnt = dataViewPlayListItem.Table.Rows.Count;

            // The row limit depends on the tab: 99 for My Music and Favorites, 40 for Top 40. Any
            // other tab leaves the limit at 0, so nothing is added and the switch below shows no
            // message.
            switch (selectedPLTab)
            {
                case TYPE_PLAYLIST_TAB.PLT_MY_MUSIC:                /* マイ・ミュージック */
                    arraySize = 99;
                    break;
                case TYPE_PLAYLIST_TAB.PLT_FAVORITES:               /* お気に入り */
                    arraySize = 99;
                    break;
                case TYPE_PLAYLIST_TAB.PLT_TOP40:                   /* トップ40 */
                    arraySize = 40;
                    break;
            }

            // The check uses the grid table's current row count. For example, with 40 rows on Top
            // 40 the add is refused and the 40-item message is shown.
            if (rowCnt < arraySize)
            {
                // The content is looked up by the row's MT_DB_ID and appended to the PlayList
                // before the grid row is added.
                list.AddContent(contentMngrWhole.GetContentByMT_DB_ID((UInt16)(int)row["MT_DB_ID"]));
                // The track number is one past the last row, and the play icon column starts
                // empty.
                content[0] = rowCnt + 1;
                content[1] = null;
                content[2] = row["TitleFull"] + " / " + row["ArtistFull"];
                content[3] = row["Time"];

                dataViewPlayListItem.Table.Rows.Add(content);
                UpdatePlayListLabel();
                // The play list contents are reloaded into contentMngrPlayList so that the manager
                // matches the new row.
                list.GetContents(contentMngrPlayList);
                // The new last row becomes current, and the list is marked as modified.
                dataGridPlayListItem.CurrentCell =
                    dataGridPlayListItem.Rows[dataGridPlayListItem.Rows.Count - 1].Cells[" "];
                playListModifying = true;

                return true;
            }
            else
            {
                switch (selectedPLTab)
                {
                    case TYPE_PLAYLIST_TAB.PLT_MY_MUSIC:            /* マイ・ミュージック */
                        BELVELIOMessageDialog.Error(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.PL_ITEM_OVER_MAX_99));
                        break;
                    case TYPE_PLAYLIST_TAB.PLT_FAVORITES:           /* お気に入り */
                        BELVELIOMessageDialog.Error(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.PL_ITEM_OVER_MAX_99));
                        break;
                    case TYPE_PLAYLIST_TAB.PLT_TOP40:               /* トップ40 */
                        BELVELIOMessageDialog.Error(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.PL_ITEM_OVER_MAX_40));
                        break;
                }
                return false;
            }
        }

        /// <summary>
        /// Moves the play list item.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="row">The row.</param>
        /// <param name="ID">The id.</param>
        /// <returns></returns>
        public bool MovePlayListItem(PlayList list, DataGridViewRow row, Int32 ID)
        {
            bool ret = false;
            // A negative target ID means no move happens. The grid is still refreshed below, and
            // the method returns false.
            if (ID >= 0)
            {
                // ID is the row index the dragged row is moved to, and row is the row being moved.
                DataGridViewRow targetRow = dataGridPlayListItem.Rows[ID];

                if (namePlayTrack.Length > 0 && contentPlayTrack != null)			/* 再生中 */
                {
                    int oldIndex;
                    /* リストアイテムの移動による再生トラックの移動 */
                    if (indexPlayTrack > row.Index)			/* 目標が再生トラックの1つ前か、もしくは前にあるか。 */
                    {
                        oldIndex = indexPlayTrack;
                        if (oldIndex < targetRow.Index)		/* 位置が後ろだった場合、 */
                        {
                            int idxTmp = oldIndex - 1;		/* デバイスの行削除によりカレントトラックを前に１つ移動 */
                            indexPlayTrack = idxTmp;
                            playerPanel.SetTrackNo(idxTmp + 1);
                        }
                    }
                    else if (indexPlayTrack < row.Index)	/* 目標が再生トラックの1つ前か、もしくは後ろにあるか。 */
                    {
                        oldIndex = indexPlayTrack;
                        if (oldIndex >= targetRow.Index)	/* 位置が前だった場合、 */
                        {
                            int idxTmp = oldIndex + 1;		/* デバイスの行削除によりカレントトラックを後に１つ移動 */
                            indexPlayTrack = idxTmp;
                            playerPanel.SetTrackNo(idxTmp + 1);
                        }
                    }
                    else                /* 目標が再生トラック */
                    {
                        // The playing row itself is moving. It lands just before the target row,
                        // so a target further down gives target - 1 and a target further up gives
                        // the target index itself.
                        if (indexPlayTrack < targetRow.Index)   /* 移動先が後ろの場合は、１つ前のトラックに設定すること */
                        {
                            int idxTmp = targetRow.Index - 1;
                            indexPlayTrack = idxTmp;
                            playerPanel.SetTrackNo(idxTmp + 1);
                        }
                        else if (indexPlayTrack > targetRow.Index)  /* 移動先が前の場合 */
                        {
                            int idxTmp = targetRow.Index;
                            indexPlayTrack = idxTmp;
                            playerPanel.SetTrackNo(idxTmp + 1);
                        }
                    }
                }
                // lastPlayTrack follows indexPlayTrack even when nothing is playing.
                lastPlayTrack = indexPlayTrack;

                /* リストへ記録とカーソル位置の変更 */
                list.MoveContent((UInt16)(targetRow.Index), (UInt16)(row.Index));
                // When the target is below the moved row, removing the moved row shifts the target
                // up by one, so the cursor goes to target - 1.
                if (targetRow.Index > row.Index)
                {
                    dataGridPlayListItem.CurrentCell = dataGridPlayListItem.Rows[targetRow.Index - 1].Cells[" "];
                }
                else
                {
                    dataGridPlayListItem.CurrentCell = targetRow.Cells[" "];
                }

                playListModifying = true;
                ret = true;
            }

            // Grid rows are refreshed in place from the list after every call, and the table's
            // changes are accepted.
            GetContentDataByPLItem(list);
            dataSetPlayListItem.Tables["PlayListItemList"].AcceptChanges();
            UpdateButtonEnableState();

            return ret;
        }

        /// <summary>
        /// Gets the content data by pl item.
        /// </summary>
        /// <param name="list">The list.</param>
        public void GetContentDataByPLItem(PlayList list)
        {
            // The list is loaded into contentMngrPlayList and each existing table row is
            // overwritten column by column. No rows are added, so the table must already hold at
            // least as many rows as the list.
            int sum = list.GetContents(contentMngrPlayList);

            for (int i = 0; i < sum; ++i)
            {
                object[] content = GetRelatedContentData(contentMngrPlayList, i);
                int columnCount = dataViewPlayListItem.Table.Columns.Count;
                for (int j = 0; j < columnCount; ++j)
                {
                    dataViewPlayListItem.Table.Rows[i][j] = content[j];
                }
            }
        }

        /// <summary>
        /// Loads the play list.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        public PlayList PfmLoadPlayList(String fileName)
        {
            PlayList playList;
            // Favorites and Top 40 are matched by name, ignoring case, and loaded with capacities
            // of 99 and 40. Any other name is loaded with capacity 99.
            if (fileName.Equals("Favorites", StringComparison.OrdinalIgnoreCase))
            {
                playList = new PlayList(99);
                if (!LoadPlayList(playList, selectedDevice.DrivePath, "Favorites"))
                {
                    return null;
                }
            }
            else if (fileName.Equals("Top 40", StringComparison.OrdinalIgnoreCase))
            {
                playList = new PlayList(40);
                if (!LoadPlayList(playList, selectedDevice.DrivePath, "Top 40"))
                {
                    return null;
                }
            }
            else
            {
                playList = new PlayList(99);
                // For other names, the file is read only when a play list row is selected. With no
                // selection, an empty list is returned. A failed load returns null.
                if (dataGridPlayList.SelectedRows.Count > 0 &&
                    !LoadPlayList(playList, selectedDevice.DrivePath, fileName))
                {
                    return null;
                }
            }
            return playList;
        }

        /// <summary>
        /// Updates the play list item.
        /// </summary>
        /// <param name="list">The list.</param>
        public void UpdatePlayListItem(PlayList list)
        {
            if (list != null)
            {
                // pLItemUpdating stays true while the rows are rebuilt.
                pLItemUpdating = true;
                // The current row index is saved so the cursor can be put back after the table is
                // cleared and refilled.
                DataGridViewRow currentRow = dataGridPlayListItem.CurrentRow;
                Int32 currentRowIndex =
                    (currentRow != null) ? currentRow.Index : -1;
                int sum = list.GetContents(contentMngrPlayList);
                // The data source is detached while the table is cleared and refilled, then
                // attached again.
                this.DetachDataSourcePlayListItem();
                dataViewPlayListItem.Table.Rows.Clear();
                for (int i = 0; i < sum; ++i)
                {
                    dataViewPlayListItem.Table.Rows.Add(GetRelatedContentData(contentMngrPlayList, i));
                }
                this.AttachDataSourcePlayListItem();
                // The cursor is restored only if the old index still exists. For example, if row 6
                // was current and the list now has 4 rows, no current cell is set.
                if (currentRowIndex >= 0 &&
                    dataGridPlayListItem.Rows.Count > currentRowIndex)
                {
                    dataGridPlayListItem.CurrentCell =
                        dataGridPlayListItem.Rows[currentRowIndex].Cells[" "];
                }
                pLItemUpdating = false;
                UpdateButtonEnableState();
            }
        }

        /// <summary>
        /// Updates the play list label.
        /// </summary>
        public void UpdatePlayListLabel()
        {
            // Each row's Time is added as total seconds. Zero durations add nothing.
            int sum = dataViewPlayListItem.Table.Rows.Count;
            int totalTime = 0;
            for (int i = 0; i < sum; ++i)
            {
                TimeSpan time = (
                    TimeSpan)dataViewPlayListItem.Table.Rows[i]["Time"];
                if (time.Hours > 0 || time.Minutes > 0 || time.Seconds > 0)
                {
                    int h = time.Hours * 60;
                    int m = (time.Minutes + h) * 60;
                    totalTime += (time.Seconds + m);
                }
            }
            // The labels are blanked only when no play list row is selected and the tab is neither
            // Favorites nor Top 40.
            if (dataGridPlayList.SelectedRows.Count <= 0 &&
                selectedPLTab != TYPE_PLAYLIST_TAB.PLT_FAVORITES &&
                selectedPLTab != TYPE_PLAYLIST_TAB.PLT_TOP40)
            {
                this.labelSumTrack.Text = "";
                this.labelSumTime.Text = "";
            }
            else
            {
                this.labelSumTrack.Text = sum + " Songs";
                // The total is shown as totalTime / 60 and the two-digit remainder. For example,
                // 3:30 plus 4:15 is 465 seconds, which is shown as "7:45".
                int h = totalTime / 60;
                int m = totalTime - (h * 60);
                this.labelSumTime.Text = h + ":" + m.ToString("#00");
            }
        }

        /// <summary>
        /// Gets the data of the relevant content.
        /// </summary>
        /// <param name="mngr">The mngr.</param>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public Object[] GetRelatedContentData(ContentsManager mngr, Int32 index)
        {
            Object[] content = new Object[dataViewPlayListItem.Table.Columns.Count];
            // A row gets the play image only when a track name is set and the index equals
            // indexPlayTrack.
            bool playTrack = namePlayTrack.Length > 0 && index == indexPlayTrack;
            // The entry's masterID is looked up in the whole-content manager, and a match replaces
            // the entry in the given manager.
            Content contentTmp = contentMngrWhole.GetContentByMT_DB_ID(mngr[index].masterID);
            if (contentTmp != null)
            {
                mngr[index] = contentTmp;
                // Duration divided by 75 gives the value stored as sec, and the time string is
                // built as hours:minutes:seconds from it. For example, a Duration of 20250 gives
                // sec 270, min 4 and "0:4:30".
                int sec = (int)(contentTmp.Duration / 75);
                content[0] = index + 1;
                content[1] = playTrack ? imageContentPlay : null;
                content[2] = contentTmp.MusicName.GetString() + " / " + contentTmp.Artist.GetString();
                int min = sec / 60;
                content[3] = TimeSpan.Parse((min / 60) + ":" + ((min % 60) + ":" + (sec - (min * 60))));
            }
            else
            {
                // Content with no match keeps its track number and play image but shows "-- / --"
                // and a zero time.
                content[0] = index + 1;
                content[1] = playTrack ? imageContentPlay : null;
                content[2] = "-- / --";
                content[3] = TimeSpan.Parse("0:0:00");
            }
            return content;
        }

        /// <summary>
        /// Handles the Click event of the buttonLBTransAudio control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void buttonLBTransAudio_Click(object sender, EventArgs e)
        {
            // Both buttons forward to the matching context menu handlers, so they share the same
            // code path.
            contextContentTransport_Click(sender, e);
        }

        /// <summary>
        /// Handles the Click event of the buttonLBTransAudio2 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void buttonLBTransAudio2_Click(object sender, EventArgs e)
        {
            contextPlayListTransport_Click(sender, e);
        }

        /// <summary>
        /// Handles the Click event of the buttonProgressDlgAbort control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void buttonProgressDlgAbort_Click(object sender, EventArgs e)
        {
            // While progressAbortHook is set, the click only sets progressAbortHookLoop. Otherwise
            // the abort happens immediately.
            if (progressAbortHook)
            {
                progressAbortHookLoop = true;
            }
            else
            {
                AbortProgressDialog();
            }
        }

        /// <summary>
        /// Aborts the progress dialog.
        /// </summary>
        private void AbortProgressDialog()
        {
            // progressAborting is set and the two thread-running flags are cleared before the
            // running operations are cancelled.
            progressAborting = true;
            notExistThreadRunning = false;
            refAALDBThreadRunning = false;
            AbortProgressProcessing();
        }

        /// <summary>
        /// Cancels the running file operations and printing.
        /// </summary>
        private void AbortProgressProcessing()
        {
            // Each running FileManager operation (counting, enumerating, restoring, copying all)
            // is cancelled only if it is in progress.
            if (fileManager.IsGetFilesCount())
            {
                fileManager.CancelGetFilesCount();
            }
            if (fileManager.IsSearch())
            {
                fileManager.CancelEnumFiles();
            }
            if (fileManager.IsRestore())
            {
                fileManager.CancelRestore();
            }
            if (fileManager.IsCopyAll())
            {
                fileManager.CancelCopyAll();
            }
            // The printer field is read once into a local, so the null check and the PrintCancel
            // assignment use the same object.
            PlayListPrinter currentPrinter = printer;
            if (currentPrinter != null)
            {
                currentPrinter.PrintCancel = true;
            }
        }

        /// <summary>
        /// Handles the Closing event of the buttonProgressDlgAbort control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void buttonProgressDlgAbort_Closing(object sender, CancelEventArgs e)
        {
            // Closing always cancels the running operations, but the window stays open unless
            // allowCloseProgress is set.
            AbortProgressProcessing();
            if (!allowCloseProgress)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Deletes the not exist content.
        /// </summary>
        /// <param name="rows">The rows.</param>
        /// <returns></returns>
        public bool DeleteNotExistContentAsync(DataRowCollection rows)
        {
            // rowDeleting stays true and the wait cursor stays shown for the whole pass. Both are
            // restored at the end.
            rowDeleting = true;
            Cursor prevCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            bool dataDeleted = false;
            // The content row count is taken before any deletion and passed to
            // DeleteContentWithRelationPost.
            int dataCnt = dataSetContent.Tables["ContentList"].Rows.Count;
            // Masking with int.MaxValue clears the sign bit, so the tick value stays non-negative
            // after Environment.TickCount wraps.
            int intervalTimer = Environment.TickCount & int.MaxValue;
            Int32 sumOfMessageLoop;

            // Rows are walked from the last one to the first.
            Int32 count = rows.Count - 1;
            if (count >= 0)
            {
                do
                {
                    // The full path is built before the delete so it can be written to the error
                    // record for content that was removed.
                    Content tmpData = contentMngrWhole.GetContentByMT_DB_ID((UInt16)(int)rows[count]["MT_DB_ID"]);
                    string path = Path.GetFullPath(
                        Path.Combine(selectedDevice.DrivePath, Path.Combine(tmpData.pathName, tmpData.fileName)));
                    bool ret = PfmDeleteNotExistContent(rows[count], false);
                    if (ret)
                    {
                        ErrorCode(path, MSG_RENNORIO.CONT_NOT_EXIST, ContentTypeErrorEnum.CTE_SUCCESS, 900);
                    }
                    dataDeleted = ret || dataDeleted;
                    // When the abort hook returns false, createDBAddAllFiles is cleared and the
                    // pass stops. Changes made so far are still accepted below.
                    if (!OperateProgressAbortHook(MSG_RENNORIO.MI_52_LOAD_FILE_INFO))
                    {
                        createDBAddAllFiles = false;
                        break;
                    }

                    /* メッセージループ */
                    sumOfMessageLoop = (Environment.TickCount & int.MaxValue) - intervalTimer;
                    if (sumOfMessageLoop >= 100)			// ０．１秒以上後
                    {
                        // One DoEvents call runs for each full 100 ms that has passed, and the
                        // remainder carries over. For example, 250 ms gives two calls,
                        // intervalTimer moves forward 200, and 50 ms carries.
                        for (; sumOfMessageLoop >= 100; sumOfMessageLoop -= 100)
                        {
                            Application.DoEvents();			// 制御を OS へ戻す
                            intervalTimer += 100;
                        }
                    }
                } while (--count >= 0);

                // Both tables accept changes only if at least one row was deleted.
                if (dataDeleted)
                {
                    dataSetContent.Tables["ContentList"].AcceptChanges();
                    dataSetPlayListItem.Tables["PlayListItemList"].AcceptChanges();
                }
            }

            DeleteContentWithRelationPost(dataCnt);
            Cursor.Current = prevCursor;
            rowDeleting = false;

            return dataDeleted;
        }

        /// <summary>
        /// Deletes the not exist content.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <returns></returns>
        private bool DeleteNotExistContent(DataRow row)
        {
            bool ret = false;
            try
            {
                rowDeleting = true;
                Cursor prevCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                int dataCnt = dataSetContent.Tables["ContentList"].Rows.Count;

                // In this single-row path the message flag is set. A missing file only shows the
                // not-exist error and returns true, and the tables then accept changes.
                if (ret = PfmDeleteNotExistContent(row, true))
                {
                    dataSetContent.Tables["ContentList"].AcceptChanges();
                    dataSetPlayListItem.Tables["PlayListItemList"].AcceptChanges();
                }

                DeleteContentWithRelationPost(dataCnt);

                Cursor.Current = prevCursor;
            }
            catch (Exception ex)
            {
                // Exceptions are passed on, but the finally block still clears rowDeleting.
                throw ex;
            }
            finally
            {
                rowDeleting = false;
            }

            return ret;
        }

        /// <summary>
        /// Deletes the not exist content.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <returns></returns>
        private bool DeleteNotExistContent(DataGridViewRow row)
        {
            // The grid row is unwrapped to its bound DataRow and handled by the DataRow overload.
            return DeleteNotExistContent(
                ((DataRowView)row.DataBoundItem).Row);
        }

        /// <summary>
        /// Deletes the not exist content.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="message">if set to <c>true</c> [message].</param>
        /// <returns></returns>
        private bool PfmDeleteNotExistContent(DataRow row, bool message)
        {
            bool ret = false;
            Content tmpData = contentMngrWhole.GetContentByMT_DB_ID((UInt16)(int)row["MT_DB_ID"]);
            string path = Path.GetFullPath(
                Path.Combine(selectedDevice.DrivePath, Path.Combine(tmpData.pathName, tmpData.fileName)));
            // Returns false when the file still exists on the device.
            if (!File.Exists(path))
            {
                if (message)
                {
                    BELVELIOMessageDialog.Error(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.CONT_NOT_EXIST));
                    ret = true;
                }
                else
                {
                    // Without the message flag, a missing file's content is deleted along with its
                    // related rows, and the result of that delete is returned.
                    ret = DeleteContentWithRelation(row, null);
                }
            }
            return ret;
        }

        /// <summary>
        /// Enumerate files async.
        /// </summary>
        /// <param name="dirDepth">The directory depth.</param>
        /// <param name="paths">The paths.</param>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public int EnumFilesAsync(int dirDepth, String[] paths, String key)
        {
            int validSum = 0;
            sumEnumFiles = 0;
            sumEnumFolders = 0;
            // A new FileManager is created on each call, with the same depth limit for counting
            // and for enumerating.
            fileManager = new FileManager();
            fileManager.getFilesDirDepthMax = (uint)dirDepth;
            fileManager.dirDepthMax = (uint)dirDepth;
            // During a database update, content whose files are gone is removed before the new
            // files are counted.
            if (databaseUpdating)
            {
                DeleteNotExistContentAsync(dataViewContent.Table.Rows);
            }
            // Enumeration runs only if counting finished without an abort.
            if (PfmEnumFilesAsyncCount(paths))
            {
                PfmEnumFilesAsyncAdd(paths, key);
            }
            if (!progressAborting)
            {
                // On an abort the results are skipped and the database is saved. Otherwise the
                // valid files are checked.
                if (SeekValidContent(fileManager, sumEnumFiles))
                {
                    bool displayAlert = false;

                    int directoriesSum = 0;
                    for (int i = 0; i < paths.Length; ++i)
                    {
                        string path = paths[i];
                        // Paths reported as invalid directories are counted so they can be taken
                        // out of the total.
                        if (CheckValidFile(path) == TYPE_SEEK_VALID_FILE_RET.SVFR_INVALID_DIRECTORY)
                        {
                            ++directoriesSum;
                        }
                        // Once per call, when same-drive processing has already found 5000 or more
                        // folders, the user is asked to confirm. Cancel runs the abort button
                        // handler.
                        if (sameDriveProcessing &&
                            !displayAlert && sumEnumFolders >= 5000)
                        {
                            displayAlert = true;
                            if (BELVELIOMessageDialog.OKCancel(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.FOLDER_CANCEL)) == DialogResult.Cancel)
                            {
                                buttonProgressDlgAbort_Click(null, null);
                            }
                        }
                    }

                    // The result is the FileManager's item count minus those directory entries. It
                    // is 0 after an abort or when no valid content was found.
                    validSum = fileManager.Count - directoriesSum;
                }
                else if (contentAdding)
                {
                    BELVELIOMessageDialog.Error(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.CONT_NO_VALID_FILE));
                }
            }
            else
            {
                SaveDatabase(this.database, selectedDevice.DrivePath);
            }

            return validSum;
        }

        /// <summary>
        /// Pfms the enum files async count.
        /// </summary>
        /// <param name="paths">The paths.</param>
        /// <returns></returns>
        private bool PfmEnumFilesAsyncCount(String[] paths)
        {
            try
            {
                foreach (String path in paths)
                {
                    DirectoryInfo folder = new DirectoryInfo(path);
                    // The abort hook is checked before each path. A false result clears
                    // playListMaintaining and stops the loop.
                    if (!OperateProgressAbortHook(MSG_RENNORIO.MI_53_SEARCH_FILE))
                    {
                        playListMaintaining = false;
                        break;
                    }
                    if (folder.Exists)
                    {
                        // A directory is counted asynchronously and polled every 100 ms, with
                        // DoEvents so the dialog stays responsive.
                        fileManager.GetFilesCountAsync(path, null);
                        while (fileManager.IsGetFilesCount())
                        {
                            if (!OperateProgressAbortHook(MSG_RENNORIO.MI_53_SEARCH_FILE))
                            {
                                playListMaintaining = false;
                                break;
                            }
                            System.Threading.Thread.Sleep(100);
                            Application.DoEvents();
                        }

                        sumEnumFiles += (int)fileManager.GetFileCountResult();
                    }
                    else
                    {
                        // A path that is not an existing directory counts as one file.
                        ++sumEnumFiles;
                    }
                }
            }
            catch (DBFatalException ex)
            {
                // DBFatalException is passed on. Any other exception is logged and ends the
                // counting, and the result still depends only on progressAborting.
                throw ex;
            }
            catch (Exception ex)
            {
                ApplicationLog.Trace.WriteLine(ex.Message);
            }

            return !progressAborting;
        }

        /// <summary>
        /// Pfms the enum files async add.
        /// </summary>
        /// <param name="paths">The paths.</param>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        private bool PfmEnumFilesAsyncAdd(String[] paths, String key)
        {
            for (int i = 0; i < paths.Length; ++i)
            {
                String path = paths[i];
                // Paths with any segment starting with "." are skipped entirely.
                if (!SearchHeadDotPath(path))
                {
                    DirectoryInfo folder = new DirectoryInfo(path);
                    // Directories are enumerated asynchronously with the key, and other paths are
                    // added directly as single entries.
                    if (folder.Exists)
                    {
                        fileManager.EnumFilesAsync(path, key);
                    }
                    else
                    {
                        fileManager.Add(path);
                    }
                    // The search is polled every 100 ms until it ends or the abort hook returns
                    // false.
                    if (fileManager.IsSearch())
                    {
                        while (fileManager.IsSearch())
                        {
                            if (!OperateProgressAbortHook(MSG_RENNORIO.MI_53_SEARCH_FILE))
                            {
                                playListMaintaining = false;
                                break;
                            }
                            System.Threading.Thread.Sleep(100);
                            Application.DoEvents();
                        }
                    }
                    // The folder count is added for every path that is not skipped. EnumFilesAsync
                    // compares it with its 5000 limit.
                    sumEnumFolders += (int)fileManager.GetFolderCountFiles();
                }
            }

            return !progressAborting;
        }

        /// <summary>
        /// Seeks the valid content.
        /// </summary>
        /// <param name="mngr">The mngr.</param>
        /// <param name="sum">The sum.</param>
        /// <returns></returns>
        private bool SeekValidContent(FileManager mngr, int sum)
        {
            bool ret = false;
            // Only the SVFR_TIME_GOOD result counts as success.
            if (SeekValidFile(mngr) == TYPE_SEEK_VALID_FILE_RET.SVFR_TIME_GOOD)
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Searches the head dot path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        private bool SearchHeadDotPath(String path)
        {
            if (path == null)
            {
                return false;
            }

            string FIND_ALL_DIRECTORY_SEPARATOR = "\\/";						// フォルダ区切り文字
            String target = path;

            // Each segment is tested in turn by cutting the string after the next "\" or "/". For
            // example, "C:\music\.hidden\a.mp3" returns true, and "C:\music\a.mp3" returns false.
            while (target.Length > 0)
            {
                if (target.Substring(0, 1).Equals("."))	// ヘッドが "." か判定
                {
                    return true;
                }
                else if (target.IndexOfAny(
                    FIND_ALL_DIRECTORY_SEPARATOR.ToCharArray()) >= 0)
                {
                    int index = target.IndexOfAny(
                        FIND_ALL_DIRECTORY_SEPARATOR.ToCharArray());
                    // A trailing separator leaves an empty string, which ends the loop with false.
                    target = target.Substring(index + 1, target.Length - index - 1);
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Pfms the return import content count.
        /// </summary>
        /// <param name="importer">The importer.</param>
        /// <returns></returns>
        private int PfmReturnImportContentCount(PlayListImporter importer)
        {
            // The count is the number of paths in the importer's ExistFilePathList.
            return importer.ExistFilePathList.Count;
        }

        /// <summary>
        /// Pfms the return transport content count.
        /// </summary>
        /// <param name="listSrc">The list SRC.</param>
        /// <returns></returns>
        private int PfmReturnTransportContentCount(PlayList listSrc)
        {
            return listSrc.GetContentsCnt();
        }
    }
}
