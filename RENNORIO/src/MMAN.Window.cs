/*
 * Keeps the main window's menus and buttons in step with what is selected in the device, content,
 * playlist and playlist-item grids, and handles the window closing, moving and resizing.
 * UpdateButtonEnableState builds a set of flags from grid selections, row counts, the selected
 * playlist tab and the modifying flag. It then assigns each flag to the group of menu items and
 * buttons that share that rule. On close, the form checks OperatePLIgnoreMsg, clears the running
 * flags of three worker threads, aborts any that are running and saves the configuration.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace RENNORIO
{
    public partial class MMAN : Form
    {
        public void UpdateButtonEnableState()
        {
            // check selected item exist
            bool isDeviceRowsCheck = (dataGridDevice.SelectedRows.Count > 0);
            // A selected device row is not enough here: selectedDevice must also be non-null and
            // Valid, so commands that need a usable device stay off for an invalid one.
            bool isDeviceSelected = (selectedDevice != null) && (selectedDevice.Valid);
            bool isCTRowsCheck = (dataGridContent.SelectedRows.Count > 0);
            bool isCTRowsExist = dataGridContent.Rows.Count > 0;
            // True only on the playlist tab with a row selected; the AAL and smart-list tabs never
            // enable export or transfer of a playlist.
            bool isPLTabCT = (dataGridPlayList.SelectedRows.Count > 0) && (selectedPLTab == TYPE_PLAYLIST_TAB.TAB_PLAYLIST);
            // On the AAL and smart-list tabs a playlist counts as chosen even when no row is
            // selected.
            bool isPLRowsCheck = (dataGridPlayList.SelectedRows.Count > 0) || (selectedPLTab == TYPE_PLAYLIST_TAB.TAB_AAL) || (selectedPLTab == TYPE_PLAYLIST_TAB.TAB_SMART_LIST);
            bool isPLIRowsCheck = dataGridPlayListItem.SelectedRows.Count > 0;
            int plilistCnt = dataGridPlayListItem.Rows.Count;
            // check database rows limit count
            bool isDBRowInCTCount = dataSetContent.Tables["ContentList"].Rows.Count < 50000;
            // check playlist rows limit count
            bool isRowInPLCount = false;
            // Any other tab value leaves isRowInPLCount false, which keeps adding to a playlist
            // disabled. For example, 98 items on the playlist tab gives 98 < 99, so adding is
            // allowed; 99 items blocks it. The smart list stops at 40.
            switch (selectedPLTab)
            {
                case TYPE_PLAYLIST_TAB.TAB_PLAYLIST:
                    isRowInPLCount = plilistCnt < 99;
                    break;
                case TYPE_PLAYLIST_TAB.TAB_AAL:
                    isRowInPLCount = plilistCnt < 99;
                    break;
                case TYPE_PLAYLIST_TAB.TAB_SMART_LIST:
                    isRowInPLCount = plilistCnt < 40;
                    break;
            }
            // Adding files or folders needs a valid device and a content table holding fewer than
            // 50000 rows.
            bool isDBSrcFolderExnableAFD = isDeviceSelected && isDBRowInCTCount;
            bool isPLAddEnable = isCTRowsCheck && isPLRowsCheck && isRowInPLCount;
            bool isPLItemMoveUp = false;
            bool isPLItemMoveDown = false;
            // Only the first selected row is used. With 3 items and index 0 selected, up is false
            // and down is true (0 < 2). With index 2 selected, up is true and down is false. A
            // single item leaves both false.
            if (dataGridPlayListItem.SelectedRows.Count > 0)
            {
                if (plilistCnt > 1)
                {
                    isPLItemMoveUp = (dataGridPlayListItem.SelectedRows[0].Index > 0);
                    isPLItemMoveDown = (dataGridPlayListItem.SelectedRows[0].Index < (plilistCnt - 1));
                }
            }
            // update device menu
            this.createCToolStripMenuItem2.Enabled = this.CreateToolStripMenuItem.Enabled = isDeviceRowsCheck;
            // update content menu
            this.UpdateToolStripMenuItem.Enabled = this.updateUToolStripMenuItem1.Enabled = isDeviceSelected;
            // The chained assignment gives every menu item on the line the same value.
            this.addFileToToolStripMenuItem.Enabled = this.addFileToDatabaseToolStripMenuItem.Enabled = this.addFileToDatabaseAToolStripMenuItem.Enabled = isDBSrcFolderExnableAFD;
            this.addFolderToDatabaseToolStripMenuItem.Enabled = this.addFolderToDatabaseFToolStripMenuItem2.Enabled = this.addFolderToDatabaseFToolStripMenuItem1.Enabled = isDBSrcFolderExnableAFD;
            this.backupBToolStripMenuItem.Enabled = this.backupBToolStripMenuItem1.Enabled = isDeviceSelected;
            // Restore, like create, only needs a selected device row, not a valid device.
            this.restoreRToolStripMenuItem.Enabled = this.restoreRToolStripMenuItem1.Enabled = isDeviceRowsCheck;
            // update playlist menu
            this.createCToolStripMenuItem1.Enabled = this.createPlayListCToolStripMenuItem.Enabled = isDeviceSelected;
            this.importIToolStripMenuItem.Enabled = this.importPlayListIToolStripMenuItem.Enabled = isDeviceSelected;
            this.transportToDeviceToolStripMenuItem1.Enabled = this.transportToDeviceTToolStripMenuItem.Enabled = isPLTabCT;
            this.editInfoEToolStripMenuItem.Enabled = this.editInfoEToolStripMenuItem1.Enabled = isPLRowsCheck;
            this.printPToolStripMenuItem.Enabled = this.printRToolStripMenuItem.Enabled = isPLRowsCheck;
            this.addToPlayListToolStripMenuItem.Enabled = this.addToPlayListPToolStripMenuItem.Enabled = isPLAddEnable;
            this.deleteDToolStripMenuItem1.Enabled = isPLIRowsCheck;
            this.deleteDToolStripMenuItem.Enabled = isPLRowsCheck;
            // update copy/trans menu and button
            this.transportToDeviceToolStripMenuItem.Enabled = isCTRowsCheck;
            this.transportToDeviceTToolStripMenuItem1.Enabled = isCTRowsCheck;
            this.autoBPMToolStripMenuItem.Enabled = this.autoBPMToolStripMenuItem1.Enabled = isCTRowsCheck;
            // update edit menu and button
            this.selectAllAToolStripMenuItem.Enabled = isCTRowsExist;
            this.deleteDToolStripMenuItem3.Enabled = this.deleteDToolStripMenuItem2.Enabled = isCTRowsCheck;
            // update database in CT menu
            this.editID3TagToolStripMenuItem.Enabled = this.editID3TagEToolStripMenuItem1.Enabled = isCTRowsCheck;
            // update device-button
            this.buttonLBAddDevice.Enabled = isDeviceRowsCheck;
            // update copy/trans button
            this.buttonLBTransAudio.Enabled = isCTRowsCheck;
            // The first transfer button follows the content selection, while this one follows the
            // playlist-tab state.
            this.buttonLBTransAudio2.Enabled = isPLTabCT;
            // update database-button
            this.buttonDatabaseCreate.Enabled = isDeviceRowsCheck;
            this.buttonDatabaseUpdate.Enabled = isDeviceSelected;
            this.buttonLBCreatePlayList.Enabled = isDeviceSelected;
            this.buttonLBImportPlayList.Enabled = isDeviceSelected;
            // update play-list button and menu
            this.buttonPlayListCreate.Enabled = isDeviceSelected;
            this.buttonPlayListImport.Enabled = isDeviceSelected;
            this.buttonPlayListExport.Enabled = isPLTabCT;
            this.buttonPlayListDelete.Enabled = isPLRowsCheck;
            // update play-list-item button
            this.buttonPLItemUp.Enabled = isPLItemMoveUp;
            this.buttonPLItemDown.Enabled = isPLItemMoveDown;
            this.buttonPLItemAddToPL.Enabled = isPLAddEnable;
            // Save is enabled only while playListModifying is set.
            this.buttonPLItemSave.Enabled = isPLRowsCheck && playListModifying;
            this.buttonPLItemPrint.Enabled = isPLRowsCheck;
            this.buttonPLItemDelete.Enabled = isPLIRowsCheck;
        }

        private void MMAN_FormClosing(object sender, FormClosingEventArgs e)
        {
            // If OperatePLIgnoreMsg returns false, the close is cancelled before any thread flag
            // or thread is touched.
            if (OperatePLIgnoreMsg() == false)
            {   // the close is cancelled: the threads keep running
                e.Cancel = true;
                return;
            }
            // The flag is cleared before Abort, so a loop that checks it can also end by itself.
            // Abort and Join run only when ThreadState is exactly Running; a thread in another
            // state, such as sleeping, is left to the cleared flag.
            deviceThreadRunning = false;
            if (threadDeviceWatch != null)
            {
                if (threadDeviceWatch.ThreadState == ThreadState.Running)
                {
                    threadDeviceWatch.Abort();
                    threadDeviceWatch.Join();
                }   
            }   
            notExistThreadRunning = false;
            if (threadDelNotExist != null)
            {
                if (threadDelNotExist.ThreadState == ThreadState.Running)
                {
                    threadDelNotExist.Abort();
                    threadDelNotExist.Join();
                }   
            }   
            refAALDBThreadRunning = false;
            if (threadRefreshAALDB != null)
            {
                if (threadRefreshAALDB.ThreadState == ThreadState.Running)
                {
                    threadRefreshAALDB.Abort();
                    threadRefreshAALDB.Join();
                }   
            }
            // OperatePLIgnoreMsg is asked a second time. Only a true result saves the settings; a
            // false result cancels the close without saving.
            if (OperatePLIgnoreMsg() == true)
            {
                config.configParams = this.GetConfigParams();
                // The fresh instance only supplies the type passed to Save; the values saved are
                // the ones just stored in config.configParams.
                ConfigParams configParams = new ConfigParams();
                config.Save(configParams.GetType());
                ResetPlayerPanel();
            }
            else
            {
                e.Cancel = true;
            }
        }


        private void MMAN_Move(object sender, EventArgs e)
        {
            // Only the normal state is recorded, so a minimized or maximized location does not
            // overwrite the stored one.
            if (this.WindowState == FormWindowState.Normal)
            {
                this.formPoint = this.Location;
            }
        }

        private void MMAN_Resize(object sender, EventArgs e)
        {
            // The same rule as for the location: a minimized or maximized size is not stored.
            if (this.WindowState == FormWindowState.Normal)
            {
                this.formSize = this.Size;
            }
        }
    }
}
