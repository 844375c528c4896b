/*
 * Handles the main window's menu and context-menu commands, together with the player-panel and
 * tab-label events. Most menu items forward to a context-menu handler, so each command has a
 * single body. The form fields shared here include selectedDevice, selectedPLTab, lastLabelTab,
 * playList, contentPlayTrack and rowPlayTrackContent. The flags rowSorting, playListSorting and
 * playListImporting are set true around grid-changing work and set false afterwards. SaveDatabase
 * and LoadDatabase read and write one database file in the system folder on the selected drive.
 * CreateDatabase clears and rebuilds that folder tree, rebuilds the database, and then reloads the
 * current tab through ChangeTab.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using System.Security.Permissions;
using System.Data;
using DDJContents;
using DDJDatabase;
using NorreZo;
using DDJDevice;
using LanveRex;
using RENNORIO;
using BrameVo;
using GarvoNixPrinter;
using DDJString;
using GarvoNix;
using JalreLor;
using DDJFileNameListDlg;
using DDJAutoBPM;
using GarriZo;

namespace RENNORIO
{
    public partial class MMAN : System.Windows.Forms.Form
    {
        /// <summary>
        /// Adds the track now loaded in the player to the playlist shown in the item grid. It acts
        /// only when namePlayTrack is empty and a content is loaded. The selected device must also
        /// be valid.
        /// </summary>
        private void playerPanelAddToPL_Click(object sender, EventArgs e)
        {
            if (namePlayTrack.Length == 0 && contentPlayTrack != null)
            {
                if (this.selectedDevice != null && this.selectedDevice.Valid)
                {
                    // The track is added only when its grid row is found and DeleteNotExistContent
                    // returns false for that row. DisplayErrorMsg below runs whether or not
                    // anything was added.
                    DataRowView viewPlaybackContent = this.GetRowByContent(this.contentPlayTrack);
                    if (viewPlaybackContent != null && !this.DeleteNotExistContent(viewPlaybackContent.Row))
                    {
                        // A selected row in the playlist grid is needed only on the plain playlist
                        // tab. The Favorites and Top 40 tabs add to the loaded playList directly.
                        if (dataGridPlayList.SelectedRows.Count > 0 || selectedPLTab == TYPE_PLAYLIST_TAB.MY_FAVORITE || selectedPLTab == TYPE_PLAYLIST_TAB.RANKINGE_TOP40)
                        {
                            // The cached rowPlayTrackContent is added, not the row just looked up.
                            // After the label update, playList refills contentMngrPlayList, so the
                            // item manager reflects the new entry.
                            this.AddPlayListItems(this.playList, this.rowPlayTrackContent);
                            this.UpdatePlayListLabel();
                            this.playList.GetContents(this.contentMngrPlayList);
                        }
                    }
                    this.DisplayErrorMsg();
                }
            }
        }

        /// <summary>
        /// Writes the player panel's current BPM into the playing content, commits it to the
        /// database, saves the database to the device and updates the BPM cells of the matching
        /// grid rows.
        /// </summary>
        private void playerPanelLock_Click(object sender, EventArgs e)
        {
            if (contentPlayTrack != null)
            {
                DataRow rowContent = null;
                // BPM is stored as tenths in a short, and the cast truncates. For example, a panel
                // value of 128.56 becomes 1285.6, which is stored as 1285. The loop below scans
                // ContentList for the row whose MT_DB_ID equals the content's masterID; rowContent
                // stays null if no row matches.
                contentPlayTrack.Bpm = (short)(playerPanel.GetPanelBpm() * 10);
                // find row corresponding to playing content
                foreach (DataRow row in dataSetContent.Tables["ContentList"].Rows)
                {
                    if ((int)row["MT_DB_ID"] == contentPlayTrack.masterID)
                    {
                        rowContent = row;
                        break;
                    }
                }

                contentModifying = contentPlayTrack;
                int resultEditContent = this.database.EditContent(contentPlayTrack);
                // EditContent results of -1 or 65535 take the fatal-error branch. Any other result
                // saves the database to the selected drive at once.
                if (resultEditContent != -1 && resultEditContent != 65535)
                {
                    this.SaveDatabase(this.database, this.selectedDevice.DrivePath);

                    // The content's own file is saved only when the panel reports a state other
                    // than STATE_RUNNING.
                    State playerPanelState = (State)playerPanel.GetState();
                    if (playerPanelState != State.STATE_RUNNING && playerPanelState != State.STATE_RUNNING && playerPanelState != State.STATE_RUNNING)
                    {
                        contentPlayTrack.Save(this.selectedDevice.DrivePath);
                    }

                    // The cast binds before the division, so this is integer division and the grid
                    // shows whole BPM. For example, 1285 becomes 128 and the tenth is dropped.
                    rowContent["BPM"] = (Int16)contentPlayTrack.Bpm / 10;
                    this.rowPlayTrackContent["BPM"] = (Int16)contentPlayTrack.Bpm / 10;
                }
                else
                {
                    // On failure, the full path of the content's file on the device is handed to
                    // ThrowTerminateAppFatalError. The path is built from the drive path, pathName
                    // and fileName.
                    Content content = this.contentPlayTrack;
                    this.ThrowTerminateAppFatalError(Path.GetFullPath(Path.Combine(this.selectedDevice.DrivePath, Path.Combine(content.pathName, content.fileName))));
                }
            }
        }

        /// <summary>
        /// Switches the player to another content and keeps the play state. The playing flag is
        /// read before SetContent, and Play is called again if it was set. The previous content is
        /// kept in contentTemp. RewriteContentDifferent runs for it with the old
        /// rowPlayTrackContent, which is replaced only after that call, so keep this order.
        /// </summary>
        public void PfmShiftPlayTrack(Content content, DataGridViewRow rowNext)
        {
            bool playing = playerPanel.IsPlaying();
            Content contentTemp = this.contentPlayTrack;

            // The BPM comes from the grid column keyed by a single space. The unboxing cast throws
            // unless the cell holds an int.
            int bpm = (int)rowNext.Cells[" "].Value;
            // Moves the playing icon from the row that GetRowByIcon returns to rowNext.
            SetPlayingIcon(GetRowByIcon(), rowNext);

            contentPlayTrack = content;
            playerPanel.SetContent(selectedDevice.DrivePath, content, bpm, namePlayTrack);

            if (playing)
            {
                playerPanel.Play();
            }

            // viewPlayTrack follows the DataRowView bound to the new grid row.
            this.viewPlayTrack = (DataRowView)rowNext.DataBoundItem;
            if (contentTemp != null && contentTemp != contentPlayTrack)
            {
                this.RewriteContentDifferent(this.rowPlayTrackContent, contentTemp, false);
            }

            // rowPlayTrackContent becomes null when the new content has no row in the content
            // view.
            DataRowView viewPlaybackContent = this.GetRowByContent(this.contentPlayTrack);
            this.rowPlayTrackContent = (viewPlaybackContent != null) ? viewPlaybackContent.Row : null;

            // This method does not change indexPlayTrack. lastPlayTrack takes whatever
            // indexPlayTrack already holds.
            this.lastPlayTrack = this.indexPlayTrack;
        }

        /// <summary>
        /// Returns the playlist name tied to the current tab. On the playlist tab it is the Name
        /// cell of the first selected row, or "" when nothing is selected. Favorites and Top 40
        /// return the same fixed names that ChangeTab passes to PfmLoadPlayList.
        /// </summary>
        public string GetRelatedPlayTrackName()
        {
            string name = "";
            switch (this.selectedPLTab)
            {
                case TYPE_PLAYLIST_TAB.PLAY_LIST:
                    if (this.dataGridPlayList.SelectedRows.Count > 0)
                    {
                        name = (string)this.dataGridPlayList.SelectedRows[0].Cells["Name"].Value;
                    }
                    break;
                case TYPE_PLAYLIST_TAB.MY_FAVORITE:
                    name = "Favorites";
                    break;
                case TYPE_PLAYLIST_TAB.RANKINGE_TOP40:
                    name = "Top 40";
                    break;
                default:
                    break;
            }
            return name;
        }

        private void buttonDatabaseCreate_Click(object sender, EventArgs e)
        {
            this.contextDeviceCreate_Click(sender, e);
        }

        private void buttonDatabaseUpdate_Click(object sender, EventArgs e)
        {
            this.contextDeviceUpdate_Click(sender, e);
        }

        /// <summary>
        /// Builds the folder tree on the drive: the system folder, CONTENTS with 50 numbered
        /// subfolders, and PLAYLISTS. It then creates the Favorites and Top 40 lists through
        /// CreatePlayListFavTop40. Each directory is created only when missing, so a repeat call
        /// fills gaps in an existing tree.
        /// </summary>
        public void CreateSystemFolder(string driveDest, bool forceSave)
        {
            string pathRalralix = Path.Combine(driveDest, "RALRALIX_DJ");

            if (!Directory.Exists(pathRalralix))
            {
                Directory.CreateDirectory(pathRalralix);
            }

            String pathContents = Path.Combine(pathRalralix, "CONTENTS");
            if (!Directory.Exists(pathContents))
            {
                Directory.CreateDirectory(pathContents);
            }

            for (int i = 0; i < 50; i++)
            {
                // In this custom numeric format the letters are copied literally and the digits
                // are zero-padded to four places. For example, i = 7 gives CONT0007, and the loop
                // makes CONT0000 through CONT0049.
                string pathContS = Path.Combine(pathContents, i.ToString("CONT#0000"));
                if (!Directory.Exists(pathContS))
                {
                    Directory.CreateDirectory(pathContS);
                }
            }

            string pathPlayLists = Path.Combine(pathRalralix, "PLAYLISTS");
            if (!Directory.Exists(pathPlayLists))
            {
                Directory.CreateDirectory(pathPlayLists);
            }

            // forceSave is passed straight through. PfmCreateDatabaseClear calls with true.
            this.CreatePlayListFavTop40(pathRalralix, forceSave);
        }

        /// <summary>
        /// Returns true only when Save completes. DBFatalException is rethrown to the caller. Any
        /// other exception shows its message in an error dialog and returns false.
        /// </summary>
        public bool SaveDatabase(Database dB, String drivePath)
        {
            string pathDB = Path.Combine(Path.Combine(drivePath, "RALRALIX_DJ"), "DDJ_DTBS.ddb");
            try
            {
                dB.Save(pathDB);
                return true;
            }
            catch (DBFatalException ex)
            {
                throw ex;
            }
            catch (Exception exception)
            {
                BELVELIOMessageDialog.Error(this, exception.Message);
            }
            return false;
        }

        /// <summary>
        /// Returns false without a dialog when the database file does not exist. Other failures
        /// show an error dialog and return false. DBFatalException propagates to the caller.
        /// </summary>
        public bool LoadDatabase(Database dB, string drivePath)
        {
            string pathDB = Path.Combine(Path.Combine(drivePath, "RALRALIX_DJ"), "DDJ_DTBS.ddb");
            try
            {
                if (File.Exists(pathDB))
                {
                    dB.Load(pathDB);
                    return true;
                }
                return false;
            }
            catch (DBFatalException ex)
            {
                throw ex;
            }
            catch (Exception exception)
            {
                BELVELIOMessageDialog.Error(this, exception.Message);
            }
            return false;
        }

        /// <summary>
        /// Hovering over a tab label shows image 1. MouseLeave then restores image 0 for an
        /// inactive tab or image 2 for the active tab.
        /// </summary>
        private void labelTabs_MouseMove(object sender, MouseEventArgs e)
        {
            ((Label)sender).ImageIndex = 1;     // labelTabSelected
        }

        /// <summary>
        /// lastLabelTab is the active tab label, so comparing sender with it decides which resting
        /// image applies.
        /// </summary>
        private void labelTabs_MouseLeave(object sender, EventArgs e)
        {
            // back to normal
            if (sender != this.lastLabelTab)
            {
                ((Label)sender).ImageIndex = 0;   // labelTab
            }
            else
            {
                ((Label)sender).ImageIndex = 2;   // labelTabPressed
            }
        }

        /// <summary>
        /// Only a left click on a tab other than the active one switches tabs, and only when
        /// OperatePLIgnoreMsg returns true.
        /// </summary>
        private void labelTabs_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && sender != this.lastLabelTab && OperatePLIgnoreMsg())
            {
                this.ChangeTab(sender);
            }
        }

        /// <summary>
        /// Switches the playlist area to the tab given by the sender label and reloads that tab's
        /// list when the device is valid. Callers pass lastLabelTab to reload the current tab. A
        /// sender that matches none of the three labels leaves selectedPLTab unchanged. sender is
        /// cast to Label twice below, so it must be a Label.
        /// </summary>
        public void ChangeTab(object sender)
        {
            // When a track was started from a named list, the player is reset before the tab
            // changes.
            if (namePlayTrack.Length > 0 && contentPlayTrack != null)
            {
                ResetPlayerPanel();
            }

            if (sender == labelTabPlayList)
            {
                selectedPLTab = TYPE_PLAYLIST_TAB.PLAY_LIST;
            }
            else if (sender == labelTabMyFavorite)
            {
                selectedPLTab = TYPE_PLAYLIST_TAB.MY_FAVORITE;
            }
            else if (sender == labelTabTop40)
            {
                selectedPLTab = TYPE_PLAYLIST_TAB.RANKINGE_TOP40;
            }

            switch (this.selectedPLTab)
            {
                case TYPE_PLAYLIST_TAB.PLAY_LIST:
                    // The item grid is reparented. The playlist tab puts it in the split
                    // container's second panel. Favorites and Top 40 move it into
                    // panelFavoritesTop40 and show that panel.
                    this.dataGridPlayListItem.Parent = this.splitContainer3.Panel2;
                    this.panelFavoritesTop40.Hide();
                    break;
                case TYPE_PLAYLIST_TAB.MY_FAVORITE:
                    this.panelFavoritesTop40.Show();
                    this.dataGridPlayListItem.Parent = this.panelFavoritesTop40;
                    break;
                case TYPE_PLAYLIST_TAB.RANKINGE_TOP40:
                    this.panelFavoritesTop40.Show();
                    this.dataGridPlayListItem.Parent = this.panelFavoritesTop40;
                    break;
            }

            // The old tab's image is reset first. When sender is already lastLabelTab, the second
            // assignment wins and the tab stays pressed.
            this.lastLabelTab.ImageIndex = 0; // labelTab
            ((Label)sender).ImageIndex = 2;   // labelTabPressed

            // load playlist
            if (this.selectedDevice != null && this.selectedDevice.Valid)
            {
                switch (this.selectedPLTab)
                {
                    case TYPE_PLAYLIST_TAB.PLAY_LIST:
                        // With no selected playlist row, GetRelatedPlayTrackName returns "" and
                        // that name is what gets loaded.
                        this.playList = this.PfmLoadPlayList(this.GetRelatedPlayTrackName());
                        break;
                    case TYPE_PLAYLIST_TAB.MY_FAVORITE:
                        this.playList = this.PfmLoadPlayList("Favorites");
                        break;
                    case TYPE_PLAYLIST_TAB.RANKINGE_TOP40:
                        this.playList = this.PfmLoadPlayList("Top 40");
                        break;
                }

                // The item grid and the label are refreshed only inside the valid-device branch.
                // Otherwise they keep their previous contents.
                this.UpdatePlayListItem(this.playList);
                this.UpdatePlayListLabel();
            }

            if (this.dataGridPlayListItem.Rows.Count > 0)
            {
                // When the item grid has rows, its first row's Title / Artist cell becomes
                // current.
                this.dataGridPlayListItem.CurrentCell = this.dataGridPlayListItem.Rows[0].Cells["Title / Artist"];
            }

            Label labelTab = (Label)sender;
            // lastLabelTab is updated only at the end, so the reset above still referred to the
            // previous tab.
            this.lastLabelTab = labelTab;
            labelTab.Focus();
        }

        /// <summary>
        /// EndEdit commits pending cell edits, so commands picked from the menu see committed grid
        /// values.
        /// </summary>
        private void mainMenu_MenuActivate(object sender, EventArgs e)
        {
            this.EndDataGridViewEditAll();
        }

        /// <summary>
        /// Ends editing in the device, content, playlist and playlist-item grids. It runs whenever
        /// the main menu or any of the four context menus opens.
        /// </summary>
        public void EndDataGridViewEditAll()
        {
            dataGridDevice.EndEdit();
            dataGridContent.EndEdit();
            dataGridPlayList.EndEdit();
            dataGridPlayListItem.EndEdit();
        }

        /// <summary>
        /// Reaches contextDeviceAddFileToDatabase, which forwards again to
        /// contextContentAddFileToDatabase.
        /// </summary>
        private void menuFileAddFileToDatabase_Click(object sender, EventArgs e)
        {
            this.contextDeviceAddFileToDatabase_Click(sender, e);
        }

        private void menuFileAddFolderToDatabase_Click(object sender, EventArgs e)
        {
            this.contextContentAddFolderToDatabase_Click(sender, e);
        }

        private void menuFileAddToPlayList_Click(object sender, EventArgs e)
        {
            this.contextContentAddToPlayList_Click(sender, e);
        }

        private void menuFileTransportToDevice_Click(object sender, EventArgs e)
        {
            this.contextContentTransport_Click(sender, e);
        }

        private void menuFileBackup_Click(object sender, EventArgs e)
        {
            this.contextDeviceBackup_Click(sender, e);
        }

        private void menuFileRestore_Click(object sender, EventArgs e)
        {
            this.contextDeviceRestore_Click(sender, e);
        }

        private void menuFileID3Edit_Click(object sender, EventArgs e)
        {
            this.contextContentID3Edit_Click(sender, e);
        }

        private void menuFileAutoBPM_Click(object sender, EventArgs e)
        {
            this.contextContentAutoBPM_Click(sender, e);
        }

        private void menuFileExit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void menuEditDelete_Click(object sender, EventArgs e)
        {
            this.contextContentDelete_Click(sender, e);
        }

        private void menuEditSelectAll_Click(object sender, EventArgs e)
        {
            // Select All acts only on the content grid.
            this.dataGridContent.SelectAll();
        }

        private void menuPlayListCreate_Click(object sender, EventArgs e)
        {
            this.contextPlayListCreate_Click(sender, e);
        }

        private void menuPlayListImport_Click(object sender, EventArgs e)
        {
            this.contextPlayListImport_Click(sender, e);
        }

        private void menuPlayListTransport_Click(object sender, EventArgs e)
        {
            this.contextPlayListTransport_Click(sender, e);
        }

        private void menuPlayListEdit_Click(object sender, EventArgs e)
        {
            this.contextPlayListEdit_Click(sender, e);
        }

        /// <summary>
        /// Printing from the playlist menu uses the playlist-item print handler.
        /// </summary>
        private void menuPlayListPrint_Click(object sender, EventArgs e)
        {
            this.contextPLItemPrint_Click(sender, e);
        }

        private void menuDatabaseCreate_Click(object sender, EventArgs e)
        {
            this.contextDeviceCreate_Click(sender, e);
        }

        private void menuDatabaseUpdate_Click(object sender, EventArgs e)
        {
            this.contextDeviceUpdate_Click(sender, e);
        }

        /// <summary>
        /// The two play-mode items are set as a pair, so exactly one is checked after either click.
        /// </summary>
        private void singlePlayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.singlePlayToolStripMenuItem.Checked = true;
            this.ContinuousToolStripMenuItem.Checked = false;
            this.playerPanel.SetPlayMode(PlayModeType.PLAY_MODE_SINGLE);
        }

        private void ContinuousToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.singlePlayToolStripMenuItem.Checked = false;
            this.ContinuousToolStripMenuItem.Checked = true;
            this.playerPanel.SetPlayMode(PlayModeType.PLAY_MODE_CONTINUOUS);
        }

        private void menuHelpVersion_Click(object sender, EventArgs e)
        {
            string strAbout = "RALRALIX DJ Music Manager\n\n";
            string strVersion = "Version " + Assembly.GetExecutingAssembly().GetName().Version.Major + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor + "." + Assembly.GetExecutingAssembly().GetName().Version.Build + " Build." + Assembly.GetExecutingAssembly().GetName().Version.Revision;
            string strCopyright = "\n\nCopyright (c) 2008\nLANVARIA Holdings Inc.";
            BrameVo.BELVELIOMessageDialog.Info(this, strAbout + strVersion + strCopyright);
        }

        private void contextDevice_Opening(object sender, CancelEventArgs e)
        {
            this.EndDataGridViewEditAll();
        }

        private void contextPlayList_Opening(object sender, CancelEventArgs e)
        {
            this.EndDataGridViewEditAll();
        }

        private void contextPlayListItem_Opening(object sender, CancelEventArgs e)
        {
            this.EndDataGridViewEditAll();
        }

        private void contextContent_Opening(object sender, CancelEventArgs e)
        {
            this.EndDataGridViewEditAll();
        }

        /// <summary>
        /// Needs only a selected device, not a valid one, so a database can be created on a drive
        /// that lacks one. Creation is skipped when the current device row's BlankArea cell reads
        /// "--". rowSorting is held true around CreateDatabase, and the buttons are refreshed in
        /// every case.
        /// </summary>
        private void contextDeviceCreate_Click(object sender, EventArgs e)
        {
            if (this.selectedDevice != null)
            {
                this.rowSorting = true;
                if (!((string)this.dataGridDevice.CurrentRow.Cells["BlankArea"].Value).Equals("--"))
                {
                    this.CreateDatabase();
                }
                this.rowSorting = false;
            }
            UpdateButtonEnableState();
        }

        /// <summary>
        /// Unlike create, update requires a valid device and does not refresh the button states.
        /// </summary>
        private void contextDeviceUpdate_Click(object sender, EventArgs e)
        {
            if (this.selectedDevice != null && this.selectedDevice.Valid)
            {
                this.rowSorting = true;
                if (!((string)this.dataGridDevice.CurrentRow.Cells["BlankArea"].Value).Equals("--"))
                {
                    this.UpdateDatabase();
                }
                this.rowSorting = false;
            }
        }

        private void contextDeviceAddFileToDatabase_Click(object sender, EventArgs e)
        {
            this.contextContentAddFileToDatabase_Click(sender, e);
        }

        private void contextDeviceAddFolderToDatabase_Click(object sender, EventArgs e)
        {
            this.contextContentAddFolderToDatabase_Click(sender, e);
        }

        /// <summary>
        /// Backup runs only for a valid device.
        /// </summary>
        private void contextDeviceBackup_Click(object sender, EventArgs e)
        {
            if (this.selectedDevice != null && this.selectedDevice.Valid)
            {
                this.BackupDevice(this.selectedDevice.DrivePath);
            }
        }

        /// <summary>
        /// Runs only when RestoreDevice returns true. If the device is still invalid, the current
        /// grid row's Icon, Name and BlankArea cells are refilled from MakeDeviceRow elements 1 to
        /// 3. UpdateCurrentDevice then runs with rowSorting held true.
        /// </summary>
        private void contextDeviceRestore_Click(object sender, EventArgs e)
        {
            if (this.selectedDevice != null && this.RestoreDevice(this.selectedDevice.DrivePath))
            {
                if (this.selectedDevice != null && !this.selectedDevice.Valid)
                {
                    object[] values = this.MakeDeviceRow(new DriveInfo(this.selectedDevice.DrivePath));
                    this.dataGridDevice.CurrentRow.Cells["Icon"].Value = values[1];
                    this.dataGridDevice.CurrentRow.Cells["Name"].Value = values[2];
                    this.dataGridDevice.CurrentRow.Cells["BlankArea"].Value = values[3];
                }
                this.rowSorting = true;
                this.UpdateCurrentDevice();
                this.rowSorting = false;
            }
            UpdateButtonEnableState();
        }

        /// <summary>
        /// After a successful create on the Favorites or Top 40 tab, the view switches to the plain
        /// playlist tab.
        /// </summary>
        private void contextPlayListCreate_Click(object sender, EventArgs e)
        {
            if (this.selectedDevice != null && this.selectedDevice.Valid)
            {
                if (this.PfmCreatePlayList())
                {
                    switch (this.selectedPLTab)
                    {
                        case TYPE_PLAYLIST_TAB.MY_FAVORITE:
                        case TYPE_PLAYLIST_TAB.RANKINGE_TOP40:
                            this.ChangeTab(this.labelTabPlayList);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// rowSorting and playListImporting stay true for the whole import. A successful import
        /// made from Favorites or Top 40 then switches to the playlist tab.
        /// </summary>
        private void contextPlayListImport_Click(object sender, EventArgs e)
        {
            if (this.selectedDevice != null && this.selectedDevice.Valid)
            {
                this.rowSorting = true;
                this.playListImporting = true;

                if (ImportPlayList())
                {
                    switch (this.selectedPLTab)
                    {
                        case TYPE_PLAYLIST_TAB.MY_FAVORITE:
                        case TYPE_PLAYLIST_TAB.RANKINGE_TOP40:
                            this.ChangeTab(this.labelTabPlayList);
                            break;
                    }
                }

                this.playListImporting = false;
                this.rowSorting = false;
            }
        }

        /// <summary>
        /// Transport needs a valid device, the plain playlist tab and a selected playlist row. The
        /// target device picked in DeviceSelectDialog is passed to TransportPlayList on OK.
        /// </summary>
        private void contextPlayListTransport_Click(object sender, EventArgs e)
        {
            DeviceSelectDialog dialog;
            if (this.selectedDevice != null && this.selectedDevice.Valid && this.selectedPLTab == TYPE_PLAYLIST_TAB.PLAY_LIST && this.dataGridPlayList.SelectedRows.Count > 0)
            {
                dialog = new DeviceSelectDialog(this.selectedDevice.DrivePath, this.deviceManager, false, false);

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.TransportPlayList(dialog.device);
                }
            }
        }

        /// <summary>
        /// Stops when no playlist row is selected or when OperatePLIgnoreMsg returns false.
        /// </summary>
        private void contextPlayListDelete_Click(object sender, EventArgs e)
        {
            if (this.dataGridPlayList.SelectedRows.Count <= 0 || !this.OperatePLIgnoreMsg())
            {
                return;
            }

            // The bound row view is captured before the confirmation dialog, so the row to delete
            // is fixed at that point.
            DataRowView nextSelectedRowView = (DataRowView)this.dataGridPlayList.SelectedRows[0].DataBoundItem;

            if (BELVELIOMessageDialog.OKCancel(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.PL_DELETE)) == DialogResult.OK)
            {
                // The row is deleted only when HandleDeletingPlayList returns true.
                // HandleDeletedPlayList runs after every OK, whatever that result.
                if (this.HandleDeletingPlayList(nextSelectedRowView.Row, dataGridPlayList.SelectedRows[0].Index))
                    nextSelectedRowView.Delete();

                this.HandleDeletedPlayList();

                // playListSorting is held true while AcceptChanges commits the deletion.
                // SelectionChanged is then called directly with null arguments, so that handler
                // must accept null sender and event args.
                playListSorting = true;     // Mono: see UpdatePLSearchCombo
                dataSetPlayList.Tables["PlayListList"].AcceptChanges();
                playListSorting = false;
                dataGridPlayList_SelectionChanged(null, null);  // Mono passed it over while the row left the grid
                UpdateButtonEnableState();
            }
        }

        /// <summary>
        /// Opens the playlist editor for the first selected playlist row. If the playlist's copy
        /// file is missing from the drive, DeleteNotExistPlayListRow runs instead of the dialog.
        /// </summary>
        private void contextPlayListEdit_Click(object sender, EventArgs e)
        {
            if (this.dataGridPlayList.SelectedRows.Count <= 0)
            {
                return;
            }
            CreatePlayList dialog;

            DataGridViewCellCollection cells = this.dataGridPlayList.SelectedRows[0].Cells;
            // DBNull Name or CategoryFull cells become "" before they reach the dialog.
            string playListName = cells["Name"].Value.GetType() == typeof(DBNull) ? "" : (string)cells["Name"].Value;
            string categoryName = (cells["CategoryFull"].Value.GetType() == typeof(DBNull)) ? "" : (string)cells["CategoryFull"].Value;
            // test PL file
            if (File.Exists(this.GetPlayListCopyPath(this.selectedDevice.DrivePath, playListName)))
            {
                List<ByteString> categoryTable = new List<ByteString>();
                database.GetCategoryTable(categoryTable);
                dialog = new CreatePlayList(Path.Combine(this.selectedDevice.DrivePath, Path.Combine("RALRALIX_DJ", "PLAYLISTS")), playListName, categoryName, categoryTable, true);
                // The Next and Prev buttons are wired to the handlers below, which save the
                // current edits and step through the playlist grid while the dialog stays open.
                dialog.buttonNext.Click += dialogCreatePLNext_Click;
                dialog.buttonPrev.Click += dialogCreatePLPrev_Click;

                int nextSelectedRow = this.dataGridPlayList.SelectedRows[0].Index;
                // The step buttons start disabled at the grid's ends. For example, with the first
                // row selected, Prev is off.
                if (nextSelectedRow == dataGridPlayList.Rows.Count - 1) dialog.buttonNext.Enabled = false;
                if (nextSelectedRow == 0) dialog.buttonPrev.Enabled = false;

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Only OK applies the final edits. Steps made earlier with Next or Prev have
                    // already applied theirs.
                    OperateChangePlayList(dialog);
                }
            }
            else
            {
                DeleteNotExistPlayListRow();
            }
        }

        /// <summary>
        /// The dialog is taken from the clicked button's Parent. Nothing happens unless
        /// OperateCreatePLFileExist returns true for the PLAYLISTS folder, the typed name and the
        /// dialog's file name.
        /// </summary>
        void dialogCreatePLNext_Click(object sender, EventArgs e)
        {
            CreatePlayList dialog = (CreatePlayList)((Button)sender).Parent;
            if (CreatePlayList.OperateCreatePLFileExist(Path.Combine(this.selectedDevice.DrivePath, Path.Combine("RALRALIX_DJ", "PLAYLISTS")), dialog.textFileName.Text, dialog.fileName))
            {
                // Current edits are applied before the selection moves, so they go to the playlist
                // being edited.
                OperateChangePlayList(dialog);

                // Steps down one row and clamps at the last row. For example, with 5 rows and
                // index 4 selected, the index stays 4.
                int nextSelectedIndex = Math.Min(dataGridPlayList.SelectedRows[0].Index + 1, dataGridPlayList.Rows.Count - 1);
                // playListSorting is held true during the programmatic selection. SelectionChanged
                // is then raised by hand.
                playListSorting = true;     // Mono: see SetConfigParamsDGVSelPL
                this.SelectDataGridCell(dataGridPlayList, nextSelectedIndex, dataGridPlayList.CurrentCell.ColumnIndex);
                playListSorting = false;
                dataGridPlayList_SelectionChanged(null, null);

                int nextSelectedRow = dataGridPlayList.SelectedRows[0].Index;
                // Button states are recomputed from the row actually selected after the move.
                if (nextSelectedRow == dataGridPlayList.Rows.Count - 1) dialog.buttonNext.Enabled = false;
                else dialog.buttonNext.Enabled = true;
                if (nextSelectedRow == 0) dialog.buttonPrev.Enabled = false;
                else dialog.buttonPrev.Enabled = true;

                List<ByteString> categoryTable = new List<ByteString>();
                database.GetCategoryTable(categoryTable);
                DataGridViewCellCollection cells = dataGridPlayList.SelectedRows[0].Cells;
                string playListName = cells["Name"].Value.GetType() == typeof(DBNull) ? "" : (string)cells["Name"].Value;
                string categoryName = (cells["CategoryFull"].Value.GetType() == typeof(DBNull)) ? "" : (string)cells["CategoryFull"].Value;
                // The dialog is refilled from the newly selected row, with DBNull cells turned
                // into "" and a fresh category table.
                dialog.SetInfo(playListName, categoryName, categoryTable);
            }
        }

        /// <summary>
        /// Mirrors the Next handler, but steps up one row.
        /// </summary>
        void dialogCreatePLPrev_Click(object sender, EventArgs e)
        {
            CreatePlayList dialog = (CreatePlayList)((Button)sender).Parent;
            if (CreatePlayList.OperateCreatePLFileExist(Path.Combine(this.selectedDevice.DrivePath, Path.Combine("RALRALIX_DJ", "PLAYLISTS")), dialog.textFileName.Text, dialog.fileName))
            {
                OperateChangePlayList(dialog);

                // Clamps at the first row. For example, index 0 stays 0.
                int nextSelectedIndex = Math.Max(dataGridPlayList.SelectedRows[0].Index - 1, 0);
                playListSorting = true;     // Mono: see SetConfigParamsDGVSelPL
                this.SelectDataGridCell(dataGridPlayList, nextSelectedIndex, dataGridPlayList.CurrentCell.ColumnIndex);
                playListSorting = false;
                dataGridPlayList_SelectionChanged(null, null);

                int nextSelectedRow = dataGridPlayList.SelectedRows[0].Index;
                if (nextSelectedRow == dataGridPlayList.Rows.Count - 1) dialog.buttonNext.Enabled = false;
                else dialog.buttonNext.Enabled = true;
                if (nextSelectedRow == 0) dialog.buttonPrev.Enabled = false;
                else dialog.buttonPrev.Enabled = true;

                List<ByteString> categoryTable = new List<ByteString>();
                database.GetCategoryTable(categoryTable);
                DataGridViewCellCollection cells = dataGridPlayList.SelectedRows[0].Cells;
                string playListName = cells["Name"].Value.GetType() == typeof(DBNull) ? "" : (string)cells["Name"].Value;
                string categoryName = (cells["CategoryFull"].Value.GetType() == typeof(DBNull)) ? "" : (string)cells["CategoryFull"].Value;
                dialog.SetInfo(playListName, categoryName, categoryTable);
            }
        }

        /// <summary>
        /// Rebuilds the database on the selected drive after a Yes/No/Cancel prompt. Yes clears the
        /// database and re-adds all files, first exporting the playlists to a temporary copy. No
        /// clears it after a further confirmation and saves an empty database. Cancel clears
        /// nothing but still reloads the tab and shows collected errors. The finally block removes
        /// the temporary playlist folder on every exit, early returns included.
        /// </summary>
        public void CreateDatabase()
        {
            string drivePath = null;
            string pathSystem;
            string pathDatabase = null;

            DriveInfo drive = null;
            string temp = null;
            try
            {
                drivePath = this.selectedDevice.DrivePath;
                drive = new DriveInfo(drivePath);

                pathSystem = Path.Combine(drivePath, "RALRALIX_DJ");
                pathDatabase = Path.Combine(pathSystem, "DDJ_DTBS.ddb");

                // The free-space check applies only when no database file exists yet. The limit is
                // 1048576 * 10 = 10,485,760 bytes.
                if (!File.Exists(pathDatabase) && drive.AvailableFreeSpace < 1048576 * 10)
                {
                    BELVELIOMessageDialog.Error(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.DB_CREATE_BLANK_AREA));
                    return;
                }

                DialogResult result = BELVELIOMessageDialog.YesNoCancel(this, (DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.DB_CREATE_ADD_ALL)));

                // After the prompt, the method returns if the device manager no longer reports the
                // drive as existing.
                if (!this.deviceManager.Select(drivePath).Exist)
                {
                    return;
                }

                // The run flags, the playlist info list and the error codes are reset before each
                // run, so values left over from an earlier run cannot leak in.
                this.createDBClearing = false;
                this.createDBAddAllFiles = false;
                this.playListMaintaining = false;
                this.listPLInfo = new List<PlayListInfo>();
                this.errorMsgCodes.Clear();

                if (result == DialogResult.Yes)
                {
                    this.createDBAddAllFiles = true;

                    // For a valid device, a failed playlist export stops the run before anything
                    // is cleared.
                    if (this.selectedDevice != null && this.selectedDevice.Valid) if (!ExportTemporaryPlayList()) return;

                    this.createDBClearing = true;
                    this.PfmCreateDatabaseClear(pathSystem, pathDatabase);
                }
                else if (result == DialogResult.No)
                {
                    // clear
                    if (this.selectedDevice != null && this.selectedDevice.Valid && !this.PfmCreateDatabaseConfirm())
                    {
                        // Declining the warning in PfmCreateDatabaseConfirm stops the run before
                        // anything is cleared.
                        return;
                    }
                    this.createDBClearing = true;
                    this.PfmCreateDatabaseClear(pathSystem, pathDatabase);
                }
                else if (result == DialogResult.Cancel)
                {
                    // cancel
                }

                if ((result == DialogResult.Yes || result == DialogResult.No))
                {
                    if (this.createDBAddAllFiles)
                    {
                        // The flag passed to AddAllFiles is true only when the playlists are being
                        // maintained and their export succeeded.
                        this.AddAllFiles(true, "Create Database", this.playListMaintaining && this.exportPLSucceed);
                    }
                    else
                    {
                        this.SaveDatabase(database, drivePath);
                    }
                }

                if (this.playListMaintaining && this.exportPLSucceed)
                {
                    // playListMaintaining was reset above, so the temporary playlists are imported
                    // again only if something called after that reset set it true and the export
                    // succeeded.
                    this.ImportTemporaryPlayList();
                }

                this.ChangeTab(this.lastLabelTab);

                this.DisplayErrorMsg();
            }
            catch (DBFatalException ex)
            {
                throw ex;
            }
            catch (IOException)
            {
                // An IOException shows the blank-area message. If clearing had already begun, the
                // device view is refreshed with rowSorting held true.
                BELVELIOMessageDialog.Error(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.DB_CREATE_BLANK_AREA));
                if (this.createDBClearing)
                {
                    this.rowSorting = true;
                    this.UpdateCurrentDevice();
                    this.rowSorting = false;
                }
            }
            catch (Exception exception)
            {
                BELVELIOMessageDialog.Error(this, exception.Message);
            }
            finally
            {
                // Read-only attributes are removed first, because Directory.Delete fails on
                // read-only files.
                temp = Path.Combine(this.selectedDevice.DrivePath, PlayList.tempPath);
                if (Directory.Exists(temp))
                {
                    this.RemoveReadonlyAttribute(new DirectoryInfo(temp));
                    Directory.Delete(temp, true); //それ以下のディレクトリとファイルもすべて削除する
                }
            }
        }

        /// <summary>
        /// Resets the player and the view and empties the database manager. A device that was not
        /// yet valid is registered. The database file and the whole PLAYLISTS tree are deleted,
        /// then the system folders are recreated with forceSave true. The method always returns
        /// true.
        /// </summary>
        private bool PfmCreateDatabaseClear(string pathSystem, string pathDB)
        {
            string pathMasterInfo = Path.Combine(pathSystem, "154E5000");
            string pathContents = Path.Combine(pathSystem, "CONTENTS");
            string pathPlayLists = Path.Combine(pathSystem, "PLAYLISTS");
            Image image;

            this.playListModifying = false;
            this.ResetPlayerPanel();

            this.RefreshAllArea(false);

            // reset database manager
            database.Clear();
            if (!this.selectedDevice.Valid) //new
            {
                this.deviceManager.Register(this.selectedDevice.DrivePath);
            }

            if (File.Exists(pathDB))
            {
                File.Delete(pathDB);
            }

            if (Directory.Exists(pathPlayLists))
            {
                this.RemoveReadonlyAttribute(new DirectoryInfo(pathPlayLists));
                Directory.Delete(pathPlayLists, true); //それ以下のディレクトリとファイルもすべて削除する
            }

            this.CreateSystemFolder(this.selectedDevice.DrivePath, true);

            switch (this.selectedPLTab)
            {
                case TYPE_PLAYLIST_TAB.PLAY_LIST:
                    // The new empty playList gets 40 on the Top 40 tab and 99 on the other tabs.
                    playList = new PlayList(99);
                    break;
                case TYPE_PLAYLIST_TAB.MY_FAVORITE:
                    playList = new PlayList(99);
                    break;
                case TYPE_PLAYLIST_TAB.RANKINGE_TOP40:
                    playList = new PlayList(40);
                    break;
            }
            // playListMngrWhole is reloaded from the just-cleared database before the search combo
            // is rebuilt.
            database.GetPlayLists(this.playListMngrWhole);
            UpdatePLSearchCombo();

            // The device icon depends only on whether this file exists under the system folder.
            if (File.Exists(pathMasterInfo))
            {
                image = imageDNHD_1;
            }
            else
            {
                image = imageUSBHD_1;
            }
            this.dataGridDevice.CurrentRow.Cells["Icon"].Value = image;
            this.pictureSelectedDevice.Image = image;
            return true;
        }

        /// <summary>
        /// Returns true only when the user answers OK to the warning.
        /// </summary>
        private bool PfmCreateDatabaseConfirm()
        {
            bool confirmed;
            if (BELVELIOMessageDialog.OKCancel(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.DB_CREATE_WARNING)) == DialogResult.OK)
            {
                confirmed = true;
            }
            else
            {
                confirmed = false;
            }
            return confirmed;
        }

    }
}
