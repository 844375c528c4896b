/*
 * Handles the context-menu actions of the content and playlist grids on MMAN. These actions rescan
 * or add files and folders into the selected device's content database, delete content after
 * checking playlists for references, add rows to a playlist, print it, copy content to another
 * device, edit tags with next/previous stepping, and run automatic BPM analysis. Device file paths
 * are built by combining selectedDevice.DrivePath with a content's pathName and file name, and
 * content is found from the grid's MT_DB_ID column through contentMngrWhole. Adds to the selected
 * device's database detach the content data source during AddContentFolder and reattach it
 * afterwards, while flags such as contentAdding, rowDeleting or BPMAnalyzing are held true for the
 * operation. Long jobs run through OperateProgressDialog with delegates and poll progressAborting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.XPath;

using BrameVo;
using DDJContents;
using DDJDatabase;
using NorreZo;
using GarvoNix;
using DDJString;
using DDJDevice;
using DDJID3TagEditDlg;
using GarvoNixPrinter;
using GarriZo;
using JalreLor;
using DDJProgressDlg;
using DDJFileNameListDlg;
using DDJAutoBPM;
using DDJMessageDialog = BrameVo.BELVELIOMessageDialog;

namespace RENNORIO
{
    public partial class MMAN : Form
    {
        /// <summary>
        /// Makes sure the Favorites and Top 40 playlists exist on the selected device. With execute
        /// true, both are written as new PlayList objects whatever is already there. With execute
        /// false, each is written only when no file exists at its GetPlayListCopyPath location, so
        /// an existing list keeps its items.
        /// </summary>
        private void CreatePlayListFavTop40(string pathSystem, Boolean execute)
        {
            if (execute) // createNew -> create all PLs
            {
                SavePlayList(new PlayList(99), selectedDevice.DrivePath, "Favorites", true);
                SavePlayList(new PlayList(40), selectedDevice.DrivePath, "Top 40", true);
            }
            else // create FAV or TOP40 (ONLY)
            {
                if (File.Exists(GetPlayListCopyPath(selectedDevice.DrivePath, "Favorites")) == false)
                    SavePlayList(new PlayList(99), selectedDevice.DrivePath, "Favorites", true);
                if (File.Exists(GetPlayListCopyPath(selectedDevice.DrivePath, "Top 40")) == false)
                    SavePlayList(new PlayList(40), selectedDevice.DrivePath, "Top 40", true);
            }

        }

        /// <summary>
        /// Asks for confirmation and rescans the whole selected drive only on OK; Cancel leaves
        /// everything untouched. databaseUpdating stays true from the player reset until after the
        /// error display. The search type and key boxes go back to their first entry with empty
        /// text before the scan starts.
        /// </summary>
        public void UpdateDatabase()
        {
            DialogResult diaResult;

            diaResult = DDJMessageDialog.OKCancel(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.DB_UPDATE));
            if (diaResult == DialogResult.OK)
            {
                databaseUpdating = true;

                ResetPlayerPanel();

                // Starts the error-code list empty before the scan; DisplayErrorMsg runs once
                // after AddAllFiles returns.
                errorMsgCodes.Clear();

                comboSearchType.SelectedIndex = 0;
                comboSearchKey1.SelectedIndex = 0;
                comboSearchKey2.SelectedIndex = 0;
                textSearchKey1.Text = "";
                textSearchKey2.Text = "";

                AddAllFiles(false, "Update Database", false);
                DisplayErrorMsg();

                databaseUpdating = false;
            }
        }

        /// <summary>
        /// Scans the whole selected drive into database and contentMngrWhole and returns
        /// AddContentFolder's result. During the scan the content view is unsorted and detached
        /// from the grid. Afterwards it is rebuilt sorted by Title, and the header glyphs move from
        /// lastSortColumn to Title so they match the new order. abortHook is handed straight to
        /// AddContentFolder.
        /// </summary>
        public Boolean AddAllFiles(Boolean createDatabase, string caption, Boolean abortHook)
        {
            string path = selectedDevice.DrivePath;

            //----- prepare for errorMsg -----
            errorMsgBorder = 300;

            //----- prepare for flush and refresh -----
            dataViewContent.Sort = "";
            // With an empty Sort, the DataView does not keep re-sorting itself while the scan adds
            // rows.
            DetachDataSourceContent();

            // The drive root is both the base path and the only entry in the list to add, so the
            // scan covers the entire drive.
            bool ret = AddContentFolder(database, contentMngrWhole, path, new string[] { path }, caption, abortHook);

            //----- restore after flush and refresh -----
            dataViewContent.Sort = "Title ASC";
            UpdateContentLabelPanel(true);
            // ToTable copies the rows, in the Title order just set, into a new DataTable.
            // dataViewContent is replaced by that table's default view before
            // AttachDataSourceContent runs.
            dataViewContent = dataViewContent.ToTable().DefaultView;
            AttachDataSourceContent();
            // Clears the previous column's glyph first; if lastSortColumn is Title, the next line
            // sets it again, so the Title arrow always ends Ascending.
            dataGridContent.Columns[lastSortColumn].HeaderCell.SortGlyphDirection = SortOrder.None;
            dataGridContent.Columns["Title"].HeaderCell.SortGlyphDirection = SortOrder.Ascending;

            return ret;
        }

        /// <summary>
        /// Applies the dialog's new name and category to the current playlist-grid row and saves
        /// it. The PlayListInfo whose playListID matches the row's PLAYLIST_ID is found by a linear
        /// scan of playListMngrWhole. It stays null when none matches and is passed, with the grid,
        /// to PfmSaveUpdatePlayList. CategoryFull receives the dialog's category unchanged, while
        /// Category receives it after DeleteArticle.
        /// </summary>
        public void OperateChangePlayList(CreatePlayList dialog)
        {
            DataGridViewCell cell;
            object value;

            cell = dataGridPlayList.CurrentRow.Cells["Name"];
            value = cell.Value;
            if (value.GetType() != typeof(System.DBNull))
            {
                string name = (string)value;
            }

            int id = (int)dataGridPlayList.CurrentRow.Cells["PLAYLIST_ID"].Value;
            PlayListInfo pl_info = null;
            foreach (PlayListInfo temp in playListMngrWhole)
            {
                if (temp.playListID == id)
                {
                    pl_info = temp;
                    break;
                }
            }

            // Must be read before the Name cell is overwritten below; read afterwards, it would
            // hold the new name instead of the previous one.
            lastPLName = dataGridPlayList.CurrentRow.Cells["Name"].Value.ToString();

            validText = dialog.fileName;

            dataGridPlayList.CurrentRow.Cells["Name"].Value = dialog.fileName;
            dataGridPlayList.CurrentRow.Cells["CategoryFull"].Value = dialog.category;
            dataGridPlayList.CurrentRow.Cells["Category"].Value = DeleteArticle(dialog.category);

            PfmSaveUpdatePlayList(dataGridPlayList, pl_info);
        }

        /// <summary>
        /// Removes one playlist item, the row at SelectedRows[0], even when more rows are selected.
        /// HandleDeletingPlayListItem runs while the row still exists and HandleDeletedPlayListItem
        /// runs after it is gone. Both receive the row's grid index as it was before removal.
        /// </summary>
        private void contextPLItemDelete_Click(System.Object sender, System.EventArgs e)
        {
            DataGridViewRow row;
            DataRow dataRow;
            int index;

            if (dataGridPlayListItem.SelectedRows.Count > 0)
            {
                row = dataGridPlayListItem.SelectedRows[0];
                dataRow = ((DataRowView)row.DataBoundItem).Row;
                index = row.Index;

                HandleDeletingPlayListItem(playList, row, index);
                dataRow.Delete();
                HandleDeletedPlayListItem(playList, dataGridPlayListItem, index);

                // Delete leaves an already committed row in the Deleted state; AcceptChanges
                // commits it so the row leaves the PlayListItemList table.
                dataSetPlayListItem.Tables["PlayListItemList"].AcceptChanges();
                playListModifying = true;

                UpdateButtonEnableState();
            }
        }

        private void contextPLItemPrint_Click(System.Object sender, System.EventArgs e)
        {
            // Prints when a playlist row is selected or when the Favorites or Top 40 tab is
            // active, since those tabs print under fixed names and need no row. The current
            // playList goes to printOutDelegate through the progress dialog, with
            // progressAbortHook cleared first.
            if ((dataGridPlayList.SelectedRows.Count
                    > 0) || (selectedPLTab == TYPE_PLAYLIST_TAB.TYPE_FAVORITE) || (selectedPLTab == TYPE_PLAYLIST_TAB.TYPE_TOP40))
            {
                object[] args = new object[] { playList };
                progressAbortHook = false;
                OperateProgressDialog("Print Playlist", "Printing Playlist.", printOutDelegate, args, null, null, null, null);
            }
        }

        /// <summary>
        /// Prints list and waits for the printer to finish. Returns -1 when the printer fails to
        /// initialise or to start; otherwise returns contentMngrPlayList's count, also when the
        /// wait ends by abort or print error. On the playlist tab, the name and category come from
        /// the selected row's Name and CategoryFull. On the Favorites and Top 40 tabs they are
        /// fixed names with an empty category, and on any other tab both are left as the new
        /// printer set them.
        /// </summary>
        public int PrintOut(PlayList list)
        {
            printer = new PlayListPrinter();
            if (printer.Init() == false)
            {
                return -1;
            }

            GetContentDataByPLItem(list);
            switch (selectedPLTab)
            {
                case TYPE_PLAYLIST_TAB.TYPE_PLAYLIST:
                    // SelectedRows[0] exists here because the click handler only reaches printing
                    // on the playlist tab when at least one playlist row is selected.
                    printer.PlayListName = (string)(dataGridPlayList.SelectedRows[0].Cells["Name"].Value);
                    printer.CategoryName = (string)(dataGridPlayList.SelectedRows[0].Cells["CategoryFull"].Value);
                    break;
                case TYPE_PLAYLIST_TAB.TYPE_FAVORITE:
                    printer.PlayListName = "Favorites";
                    printer.CategoryName = "";
                    break;
                case TYPE_PLAYLIST_TAB.TYPE_TOP40:
                    printer.PlayListName = "Top 40";
                    printer.CategoryName = "";
                    break;
                default:
                    break;
            }

            printer.PrintContents = contentMngrPlayList;
            if (printer.Print() == false)
            {
                return -1;
            }

            // Polls the printer every 100 ms, pumping window messages with DoEvents between checks
            // so the window keeps handling input. The loop ends on PrintState.End, on
            // progressAborting, or on PrintState.Error after the error is shown over the progress
            // dialog.
            while (printer.Status != PrintState.End)
            {
                if (progressAborting)
                {
                    break;
                }
                else
                {
                    Thread.Sleep(100);
                    Application.DoEvents();
                }

                if (printer.Status == PrintState.Error)
                {
                    DDJMessageDialog.Error(progressDlg, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.PRINT_ERROR));
                    break;
                }
            }

            return contentMngrPlayList.Count;
        }

        /// <summary>
        /// Adds files chosen in an open dialog, filtered to .wav and .mp3, to the selected device's
        /// database. contentAdding is true and the content data source is detached for the whole
        /// add. When the dialog returns null, nothing is added. Unlike AddAllFiles, the view's sort
        /// is left as it is.
        /// </summary>
        private void contextContentAddFileToDatabase_Click(System.Object sender, System.EventArgs e)
        {
            if (selectedDevice != null && selectedDevice.Valid)
            {
                string[] addPaths = ShowFileOpenDialog("Add File to Database", true, "Audio Files(*.wav;*.mp3)|*.wav;*.mp3", TYPE_FILE_DIALOG_TYPE.TYPE_ADD_VALID);
                if (addPaths != null)
                {
                    contentAdding = true;
                    DetachDataSourceContent();
                    AddContentFolder(database, contentMngrWhole, selectedDevice.DrivePath, addPaths, "Add Content", false);
                    UpdateContentLabelPanel(false);
                    AttachDataSourceContent();
                    contentAdding = false;
                }
            }
        }

        /// <summary>
        /// Adds one folder, picked in a browse dialog that starts at the drive root.
        /// sameDriveProcessing is true during the add only when the folder lies on the selected
        /// device's own drive. For example, with DrivePath "E:\" a folder "e:\Music\Rock" has root
        /// "e:\", which matches ignoring case, while "D:\Music" gives false. Both flags are cleared
        /// after the add.
        /// </summary>
        private void contextContentAddFolderToDatabase_Click(object sender, EventArgs e)
        {
            if (selectedDevice != null && selectedDevice.Valid)
            {
                string addPath = ShowFolderBrowseDialog("Add Folder to Database", selectedDevice.DrivePath);
                if (addPath != null)
                {
                    string[] addPaths = { addPath };
                    string device = selectedDevice.DrivePath;

                    contentAdding = true;
                    sameDriveProcessing = Path.GetPathRoot(addPath).Equals(device, StringComparison.OrdinalIgnoreCase);
                    DetachDataSourceContent();
                    AddContentFolder(database, contentMngrWhole, selectedDevice.DrivePath, addPaths, "Add Content", false);
                    UpdateContentLabelPanel(false);
                    AttachDataSourceContent();
                    sameDriveProcessing = false;
                    contentAdding = false;
                }
            }
        }

        /// <summary>
        /// Deletes the selected content rows after asking about playlist references. The selected
        /// IDs are looked up in the current playlist, Favorites, Top 40 and every listed playlist.
        /// On OK or Yes the list is dropped, on No it is kept for PfmDeleteRow, and any other
        /// answer deletes nothing. rowDeleting and rowSorting stay true for the whole operation,
        /// and the wait cursor is shown only during PfmDeleteRow.
        /// </summary>
        private void contextContentDelete_Click(System.Object sender, System.EventArgs e)
        {
            List<int> listRelated;
            Boolean proceed = true;

            if (dataGridContent.SelectedRows.Count > 0)
            {
                rowDeleting = true;
                rowSorting = true;

                listRelated = CheckPLItemsRelatedContentAllPL(false);
                switch (ShowDeleteRelationMessage(listRelated))
                {
                    case DialogResult.OK:
                    case DialogResult.Yes:
                        // A null listRelated makes PfmDeleteRow show its file-delete dialog for
                        // every row, while a kept list skips that dialog for the IDs it contains.
                        listRelated = null;    // clearance
                        break;
                    case DialogResult.No:
                        break;
                    default:
                        proceed = false;
                        break;
                }

                if (proceed)
                {
                    Cursor current = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;
                    PfmDeleteRow(listRelated);
                    Cursor.Current = current;
                }

                rowDeleting = false;
                rowSorting = false;
            }
        }
        /// <summary>
        /// Removes each selected content row through DeleteContentWithRelation and, when the answer
        /// allows, the file behind it. The FileDeleteDialog answer is kept in type across rows.
        /// After Yes to all or No to all, no further dialog appears and that answer applies to
        /// every later row. Cancel stops the loop before its row is touched, and earlier deletions
        /// stay. DeleteContentWithRelationPost receives the ContentList row count taken before any
        /// deletion.
        /// </summary>
        private void PfmDeleteRow(List<int> listRelated)
        {
            SelectedType type = SelectedType.SELECTED_NONE;
            FileDeleteDialog dialog = null;
            string path;
            DataRow dataRow;
            Content content;
            int masterID;
            Boolean fileDel;
            int totalBeforeCount = dataSetContent.Tables["ContentList"].Rows.Count;

            type = SelectedType.SELECTED_NONE;
            foreach (DataGridViewRow row in dataGridContent.SelectedRows)
            {
                dataRow = ((DataRowView)row.DataBoundItem).Row;
                masterID = (int)(dataRow["MT_DB_ID"]);
                content = contentMngrWhole.GetContentByMT_DB_ID((ushort)masterID);
                // Full path of the file on the device: with DrivePath "E:\", pathName "MUSIC" and
                // fileName "A.MP3" it is "E:\MUSIC\A.MP3". The dialog and File.Delete both use
                // this path.
                path = Path.GetFullPath(Path.Combine(selectedDevice.DrivePath, Path.Combine(content.pathName, content.fileName)));

                switch (type)
                {
                    case SelectedType.SELECTED_YES_TO_ALL:
                        break;

                    case SelectedType.SELECTED_NO_TO_ALL:
                        break;

                    default:
                        if (listRelated == null || listRelated.IndexOf(masterID) < 0)
                        {
                            dialog = new FileDeleteDialog(path);
                            try
                            {
                                dialog.ShowDialog();

                                type = dialog.selectedType;
                            }
                            finally { if (dialog != null) dialog.Dispose(); }
                        }
                        break;
                }

                if (type == SelectedType.SELECTED_CANCEL)
                {
                    break;
                }

                // The file is removed only when DeleteContentWithRelation returned true and the
                // answer was Yes or Yes to all. No, No to all and a still-unset answer all keep
                // the file on disk.
                fileDel = DeleteContentWithRelation(dataRow, listRelated);
                if (fileDel)
                {
                    if (type == SelectedType.SELECTED_YES || type == SelectedType.SELECTED_YES_TO_ALL)
                    {
                        if (File.Exists(path))
                        {
                            FileInfo info = new FileInfo(path);
                            // File.Delete throws UnauthorizedAccessException on a read-only file,
                            // so the attribute is reset to Normal first.
                            if ((info.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                            {
                                info.Attributes = FileAttributes.Normal;
                            }
                            File.Delete(path);
                        }
                    }
                }
            }

            // Deletions in ContentList and PlayListItemList are committed once, after the loop,
            // not per row.
            dataSetContent.Tables["ContentList"].AcceptChanges();
            dataSetPlayListItem.Tables["PlayListItemList"].AcceptChanges();

            DeleteContentWithRelationPost(totalBeforeCount);
        }

        /// <summary>
        /// Collects the MT_DB_ID of each selected content row found in the current playList, in
        /// Favorites, in Top 40 or in any playlist listed in playListMngrWhole. An ID is added once
        /// per list it appears in, so it can occur several times. With immediate true, the method
        /// returns as soon as the first match is added, holding just that ID. An empty result means
        /// no selected row is referenced.
        /// </summary>
        private List<int> CheckPLItemsRelatedContentAllPL(Boolean immediate)
        {
            List<int> listRelated = new List<int>();
            int id;
            foreach (DataGridViewRow temp in dataGridContent.SelectedRows)
            {
                id = (int)((DataRowView)temp.DataBoundItem).Row["MT_DB_ID"];
                if (CheckPLItemsRelatedContent(playList, id))
                {
                    listRelated.Add(id);
                    if (immediate)
                        return listRelated;
                }
                // A null list from PfmLoadPlayList counts as no match, since
                // CheckPLItemsRelatedContent returns false for null.
                if (CheckPLItemsRelatedContent(PfmLoadPlayList("Favorites"), id))
                {
                    listRelated.Add(id);
                    if (immediate)
                        return listRelated;
                }
                if (CheckPLItemsRelatedContent(PfmLoadPlayList("Top 40"), id))
                {
                    listRelated.Add(id);
                    if (immediate)
                        return listRelated;
                }

                foreach (PlayListInfo temp2 in playListMngrWhole)
                {
                    PlayList workPL = PfmLoadPlayList(temp2.fileName.GetString());
                    if (CheckPLItemsRelatedContent(PfmLoadPlayList(temp2.fileName.GetString()), id))
                    {
                        listRelated.Add(id);
                        if (immediate)
                            return listRelated;
                    }
                }
            }
            return listRelated;
        }

        /// <summary>
        /// Returns true when any content of list has masterID equal to ID. The list is expanded
        /// into a fresh ContentsManager, and the count returned by GetContents bounds the scan,
        /// which runs from the last entry down. A null list, or one yielding zero contents, gives
        /// false.
        /// </summary>
        private Boolean CheckPLItemsRelatedContent(PlayList list, int ID)
        {
            if (list != null)
            {
                ContentsManager manager = new ContentsManager();
                int ret = list.GetContents(manager);
                for (int i = ret - 1; i >= 0; i--)
                {
                    Content temp = manager[i];
                    if (temp.masterID == ID)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Appends the selected content rows to the current playList and then refreshes
        /// contentMngrPlayList from it. Only the first selected row is passed to
        /// DeleteNotExistContent. The add goes ahead only when that call returns false and a
        /// playlist row is selected or the Favorites or Top 40 tab is active. DisplayErrorMsg runs
        /// whenever the device is valid, whether or not anything was added.
        /// </summary>
        private void contextContentAddToPlayList_Click(object sender, EventArgs e)
        {
            if (dataGridContent.SelectedRows.Count > 0)
            {
                if (selectedDevice != null && selectedDevice.Valid)
                {
                    Boolean ret = DeleteNotExistContent(dataGridContent.SelectedRows[0]);
                    if (ret == false)
                    {
                        if ((dataGridPlayList.SelectedRows.Count
                                > 0) || (selectedPLTab == TYPE_PLAYLIST_TAB.TYPE_FAVORITE) || (selectedPLTab == TYPE_PLAYLIST_TAB.TYPE_TOP40))
                        {
                            AddPlayListItems(playList, dataGridContent.SelectedRows);

                            UpdatePlayListLabel();
                            playList.GetContents(contentMngrPlayList);
                        }
                    }
                    DisplayErrorMsg();
                }
            }
        }

        /// <summary>
        /// Copies the selected content to a device chosen in DeviceSelectDialog through
        /// TransportContent. One full path per selected row is built in SelectedRows order, using
        /// fileNameOrg rather than fileName. The dialog is disposed whether or not OK was pressed.
        /// </summary>
        private void contextContentTransport_Click(object sender, EventArgs e)
        {
            if ((selectedDevice != null && selectedDevice.Valid) && (dataGridContent.SelectedRows.Count > 0))
            {
                DeviceSelectDialog dialog = new DeviceSelectDialog(this.selectedDevice.DrivePath, deviceManager, false, false);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    string[] path_list = new string[dataGridContent.SelectedRows.Count];

                    for (int i = 0; i < dataGridContent.SelectedRows.Count; i++)
                    {
                        int id = (int)dataGridContent.SelectedRows[i].Cells["MT_DB_ID"].Value;
                        Content myContent = contentMngrWhole.GetContentByMT_DB_ID((ushort)id);
                        path_list[i] = Path.GetFullPath(Path.Combine(selectedDevice.DrivePath, Path.Combine(myContent.pathName, myContent.fileNameOrg)));   // the long name, as Windows' GetFullPath gives it (Mono's keeps the 8.3 one): the copy is named by it
                    }

                    TransportContent(dialog.device, path_list);
                }
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Opens the tag editor for the first selected content row once DeleteNotExistContent
        /// returns false for it. After that check passes, the database is saved whether the dialog
        /// ended with OK or not. lastID3DlgBPM keeps the BPM from before editing so
        /// PfmOpeID3TagDlgUpdate can tell whether it changed. The next and previous buttons go
        /// through OperateID3TagNextPrev and start disabled at the last and first grid rows.
        /// </summary>
        private void contextContentID3Edit_Click(System.Object sender, System.EventArgs e)
        {
            if (dataGridContent.SelectedRows.Count > 0)
            {
                Boolean ret = DeleteNotExistContent(dataGridContent.SelectedRows[0]);
                if (ret == false)
                {
                    int id = (int)dataGridContent.SelectedRows[0].Cells["MT_DB_ID"].Value;
                    Content currentContent = contentMngrWhole.GetContentByMT_DB_ID((ushort)id);

                    List<ByteString> genreTable = new List<ByteString>();
                    database.GetGenreTable(genreTable);

                    lastID3DlgBPM = currentContent.Bpm;

                    iD3TagDlg = new ID3TagEditDlg();

                    iD3TagDlg.buttonNext.Click += new EventHandler(dialogID3TagEditNext_Click);
                    iD3TagDlg.buttonPrev.Click += new EventHandler(dialogID3TagEditPrev_Click);

                    Boolean notUpdate;
                    switch (playerPanel.GetState())
                    {
                        case (int)State.STATE_PAUSED:
                        case (int)State.STATE_ENDED:
                        case (int)State.STATE_STOPPED:
                            {
                                notUpdate = false;
                                break;
                            }
                        default:
                            {
                                notUpdate = true;
                                break;
                            }
                    }

                    // The last LoadState argument matches the enableEdit condition in
                    // OperateID3TagNextPrev. It is false only when this is contentPlayTrack and
                    // the player is paused, ended or stopped.
                    var updatableContent = (currentContent == contentPlayTrack) && !notUpdate;

                    iD3TagDlg.LoadState(currentContent, selectedDevice.DrivePath, genreTable, true, !updatableContent);

                    int rowIndex = dataGridContent.SelectedRows[0].Index;

                    if (rowIndex == dataGridContent.Rows.Count - 1)
                    {
                        iD3TagDlg.buttonNext.Enabled = false;
                    }
                    if (rowIndex == 0)
                    {
                        iD3TagDlg.buttonPrev.Enabled = false;
                    }

                    if (iD3TagDlg.ShowDialog(this) == DialogResult.OK)
                    {
                        PfmOpeID3TagDlgUpdate(iD3TagDlg);
                    }

                    SaveDatabase(database, selectedDevice.DrivePath);
                }

                DisplayErrorMsg();
            }
        }

        private void dialogID3TagEditNext_Click(System.Object sender, EventArgs e)
        {
            OperateID3TagNextPrev(sender, true);
        }

        private void dialogID3TagEditPrev_Click(System.Object sender, EventArgs e)
        {
            OperateID3TagNextPrev(sender, false);
        }

        /// <summary>
        /// Runs BPM analysis of the selected rows under a progress dialog, with one AutoBPMLib
        /// instance shared by every row. The count delegate takes no arguments, and the work
        /// delegate receives the library in args. SaveDatabase runs after OperateProgressDialog
        /// returns, whether or not the run was aborted.
        /// </summary>
        private void contextContentAutoBPM_Click(object sender, EventArgs e)
        {
            object[] target;

            AutoBPMLib bpmLib = new AutoBPMLib();
            target = new object[] { };
            object[] args = new object[] { bpmLib };

            progressAbortHook = false;
            OperateProgressDialog("BPM Analysis", "", pfmReturnAutoBPMCountDelegate, target, pfmAnalyzeUpdateBPMDelegate, args, null, null);

            SaveDatabase(database, selectedDevice.DrivePath);
        }

        /// <summary>
        /// Total for the BPM progress: the number of selected content rows.
        /// </summary>
        private int PfmReturnAutoBPMCount()
        {
            return dataGridContent.SelectedRows.Count;
        }

        /// <summary>
        /// Analyzes each selected row, walking SelectedRows from index progressMax - 1 down to 0,
        /// so progressMax must not exceed the number of selected rows. Each row is made current,
        /// reloaded and shown in the progress before analysis. count and the progress value rise
        /// only on successful analyses: with 5 rows, 2 missing files and 1 tempo under 60, the run
        /// ends at 2. Returns true unless progressAborting is set, even when progressAbortHookLoop
        /// or an exception ended the loop.
        /// </summary>
        private Boolean PfmAnalyzeUpdateBPM(AutoBPMLib aBPM)
        {
            Content content;
            DataRow row;
            long count = 0;
            string path;
            DataGridViewSelectedRowCollection selected;
            Boolean ret = false;

            count = 0;
            selected = dataGridContent.SelectedRows;
            try
            {
                BPMAnalyzing = true;

                for (int i = progressMax - 1; i >= 0; i--)
                {
                    if (progressAbortHookLoop || progressAborting)
                    {
                        break;
                    }

                    row = ((DataRowView)(selected[i].DataBoundItem)).Row;
                    int id = (int)row["MT_DB_ID"];
                    content = contentMngrWhole.GetContentByMT_DB_ID((ushort)id);
                    DataGridViewCell cell = selected[i].Cells[" "];

                    path = Path.GetFullPath(Path.Combine(selectedDevice.DrivePath, Path.Combine(content.pathName, content.fileName)));
                    if (File.Exists(path))
                    {
                        dataGridContent.CurrentCell = cell;
                        ReloadRow(row);
                        UpdateProgressValue((int)count, content.fileNameOrg);
                        Application.DoEvents();

                        Boolean analyzed = AnalyzeBPM(aBPM, row, content, path);
                        if (analyzed)
                        {
                            count++;

                            UpdateProgressValue((int)count, content.fileNameOrg);
                            Application.DoEvents();
                        }
                    }
                    else
                    {
                        // A missing file is recorded as CONT_NOT_EXIST and skipped, without
                        // analysis or counting.
                        ErrorCode(path, MSG_RENNORIO.CONT_NOT_EXIST, ContentTypeErrorEnum.CTE_SUCCESS, 750);
                    }
                }
            }
            catch (DBFatalException ex)
            {
                // Database-fatal errors go to the caller; any other exception ends the loop with
                // an error dialog. The finally clears BPMAnalyzing either way.
                throw ex;
            }
            catch (Exception ex)
            {
                DDJMessageDialog.Error(this, ex.Message);
            }
            finally { BPMAnalyzing = false; }
            if (progressAborting == false)
            {
                ret = true;
            }

            DisplayErrorMsg();
            return ret;
        }

        /// <summary>
        /// Analyzes one file and stores the result in the content, its file, both grid rows and the
        /// database. The ContentList row with the same MT_DB_ID is found by a linear search, and it
        /// and rowCur both get the new BPM. Returns true only when a tempo of at least 60 was found
        /// and the file still exists afterwards. Otherwise an error code is recorded and
        /// EditContent is skipped.
        /// </summary>
        private Boolean AnalyzeBPM(AutoBPMLib aBPM, DataRow rowCur, Content content, string path)
        {
            Boolean playing;
            Boolean error = false;
            Boolean ret = false;
            DataRow row = null;

            foreach (DataRow temp in dataSetContent.Tables["ContentList"].Rows)
            {
                if ((int)temp["MT_DB_ID"] == content.masterID)
                {
                    row = temp;
                    break;
                }
            }
            try
            {
                double bpm = aBPM.Analyze(path);
                if (bpm >= 60.0)
                {
                    if (File.Exists(path))
                    {
                        // Bpm is kept in tenths, rounded half up: 128.46 becomes (int)(128.51 *
                        // 10) = 1285. The grid shows (short)1285 / 10 = 128, whole beats with the
                        // tenth dropped.
                        content.Bpm = (int)((bpm + 0.05) * 10.0);
                        contentModifying = content;

                        switch ((State)playerPanel.GetState())
                        {
                            case State.STATE_PAUSED:
                            case State.STATE_ENDED:
                            case State.STATE_STOPPED:
                                {
                                    playing = false;
                                    break;
                                }
                            default:
                                {
                                    playing = true;
                                    break;
                                }
                        }
                        // The file is written unless this is contentPlayTrack with the player
                        // paused, ended or stopped. In that case only the content object, the grid
                        // rows and the database get the new value.
                        if ((content != (contentPlayTrack)) || playing)
                        {
                            content.Save(selectedDevice.DrivePath);
                        }

                        row["BPM"] = ((short)content.Bpm / 10);
                        rowCur["BPM"] = ((short)content.Bpm / 10);
                        ret = true;
                    }
                    else
                    {
                        error = true;
                        ErrorCode(path, MSG_RENNORIO.CONT_NOT_EXIST, ContentTypeErrorEnum.CTE_SUCCESS, 750);
                    }
                }
                else
                {
                    error = true;
                    ErrorCode(path, MSG_RENNORIO.AUTO_BPM_WRONG, ContentTypeErrorEnum.CTE_SUCCESS, 730);
                }
            }
            catch (Exception e)
            {
                // Failures from the analyzer or from saving are logged with the library's last
                // error text and passed on to PfmAnalyzeUpdateBPM.
                ApplicationLog.Trace.WriteLine("CepBpmDetector Error : " + aBPM.GetLastError());
                throw e;
            }

            if (!error)
            {
                // Only a Fatal result is acted on; any other DatabaseException value lets the
                // method return normally.
                DatabaseException databaseException = database.EditContent(content);
                if (databaseException == DatabaseException.Fatal)
                {
                    // unlike the other database handling, terminate with error message
                    ThrowTerminateAppFatalError(Path.GetFullPath(Path.Combine(selectedDevice.DrivePath, Path.Combine(content.pathName, content.fileName))));
                }
            }

            return ret;
        }

        //----- Transport -----
        public bool TransportContent(string driveDest, string[] paths)
        {
            // Adds the given files to the database on drive driveDest instead of the selected
            // device's. A separate Database is loaded from that drive, and its current contents
            // fill a new ContentsManager, so AddContentFolder works against what the destination
            // already holds. The Database is disposed afterwards, and AddContentFolder's result is
            // returned.
            Database dbDest = new Database();
            ContentsManager contentMngr = new ContentsManager();
            LoadDatabase(dbDest, driveDest);
            dbDest.GetContents(contentMngr);
            bool ret = AddContentFolder(dbDest, contentMngr, driveDest, paths, "Add Content", false);
            if (dbDest != null)
            {
                dbDest.Dispose();
            }
            return ret;
        }

        //- Operations
        private Boolean PfmOpeID3TagDlgUpdate(ID3TagEditDlg dialog)
        {
            // Writes the dialog's edits back to the content, its grid row and the database, and
            // always returns true. The wait cursor shows and next/previous stay disabled during
            // the save; both are restored in the finally block even on an exception. The genre
            // passes through GenreTable.CheckiTunesGenre2 before the row is updated. cellLoading
            // is true meanwhile and is restored only when EditContent is not Fatal.
            // SaveContentModified runs only while OK is enabled. Its changed flag is true when
            // UpdateContentRow returned true or the BPM differs from lastID3DlgBPM.
            Cursor cursor = Cursor.Current;
            Content content;
            DatabaseException exception;
            string oldGenre;
            Boolean ret;
            Boolean nextEnabled;
            Boolean prevEnabled;
            Boolean tempCur;
            DataRow row;
            Boolean bpmChanged;

            Cursor.Current = Cursors.WaitCursor;

            nextEnabled = dialog.buttonNext.Enabled;
            prevEnabled = dialog.buttonPrev.Enabled;
            dialog.buttonNext.Enabled = false;
            dialog.buttonPrev.Enabled = false;

            try
            {
                row = ((DataRowView)dataGridContent.SelectedRows[0].DataBoundItem).Row;
                content = dialog.content;

                tempCur = cellLoading;
                dialog.SetState();
                cellLoading = true;
                oldGenre = content.MusicGenre.GetString();
                content.MusicGenre.SetString(GenreTable.CheckiTunesGenre2(oldGenre));
                ret = UpdateContentRow(row, content, false);

                if (lastID3DlgBPM == content.Bpm)
                    bpmChanged = false;
                else
                    bpmChanged = true;
                ret = ret || bpmChanged;

                if (dialog.buttonOK.Enabled)
                {
                    SaveContentModified(content, ret, false);
                }

                exception = database.EditContent(content);
                if (exception != DatabaseException.Fatal)
                {
                    cellLoading = tempCur;
                }
                else
                {
                    // unlike the other database handling, terminate with error message
                    ThrowTerminateAppFatalError(Path.GetFullPath(Path.Combine(selectedDevice.DrivePath, Path.Combine(content.pathName, content.fileName))));
                }
            }
            finally
            {
                Cursor.Current = cursor;
                dialog.buttonNext.Enabled = nextEnabled;
                dialog.buttonPrev.Enabled = prevEnabled;
            }

            return true;
        }

        /// <summary>
        /// Saves the open dialog's edits, then moves it to the next or previous content row and
        /// reloads it there; always returns true. The dialog is the parent of the clicked button.
        /// The target index is clamped to the grid: with 10 rows and row 9 selected, forward gives
        /// Math.Min(10, 9) = 9, so the dialog stays on the last row.
        /// </summary>
        private Boolean OperateID3TagNextPrev(object sender, Boolean forward)
        {
            int index;
            int count;
            DataGridViewRow row;
            State state;
            Content content;
            ID3TagEditDlg dialog = null;
            int totalBeforeCount;
            Boolean fileDel;
            Boolean enableEdit;
            Boolean enableLoad;
            Boolean playing;
            List<ByteString> genreTable;
            int masterID;
            dialog = (ID3TagEditDlg)((Button)sender).Parent;
            PfmOpeID3TagDlgUpdate(dialog);

            totalBeforeCount = dataGridContent.Rows.Count;
            if (forward)
            {
                index = Math.Min(((dataGridContent.SelectedRows[0].Index + 1)), (totalBeforeCount - 1));
            }
            else
            {
                index = Math.Max(((dataGridContent.SelectedRows[0].Index - 1)), 0);
            }

            row = dataGridContent.Rows[index];
            // The row count is read again after DeleteNotExistContent, the index is clamped to it
            // and the buttons are set from it. With no rows left, the dialog is closed.
            fileDel = DeleteNotExistContent(row);
            count = dataGridContent.Rows.Count;
            if (count > 0)
            {
                index = Math.Min(index, (count - 1));

                dialog.buttonNext.Enabled = (index < (count - 1));
                dialog.buttonPrev.Enabled = (index > 0);
            }
            else
            {
                dialog.Close();
            }
            DisplayErrorMsg(dialog);

            if (fileDel)
            {
                // rowDeleting is true only while the current cell moves to a row for which
                // DeleteNotExistContent returned true.
                rowDeleting = true;
                dataGridContent.CurrentCell = row.Cells[" "];
                rowDeleting = false;
            }
            else
            {
                dataGridContent.CurrentCell = row.Cells[" "];
            }

            masterID = (int)row.Cells["MT_DB_ID"].Value;

            content = contentMngrWhole.GetContentByMT_DB_ID((ushort)masterID);
            genreTable = new List<ByteString>();
            database.GetGenreTable(genreTable);
            lastID3DlgBPM = content.Bpm;

            state = (State)playerPanel.GetState();
            switch (state)
            {
                case State.STATE_PAUSED:
                case State.STATE_ENDED:
                case State.STATE_STOPPED:
                    {
                        playing = false;
                        break;
                    }
                default:
                    {
                        playing = true;
                        break;
                    }
            }

            // Editing is allowed unless DeleteNotExistContent returned true or this is
            // contentPlayTrack with the player paused, ended or stopped. Loading is allowed
            // whenever that call returned false.
            if (((content != contentPlayTrack) || playing) && !fileDel)
            {
                enableEdit = true;
            }
            else
            {
                enableEdit = false;
            }
            enableLoad = !fileDel;
            dialog.LoadState(content, selectedDevice.DrivePath, genreTable, enableLoad, enableEdit);

            return true;
        }

        //- DB DML
        public Boolean DeleteContentWithRelation(DataRow row, List<int> listRelated)
        {
            // Runs HandleDeletingContent first and deletes the row through
            // PfmDeleteContentWithRelDelete only when that returns true; otherwise it returns
            // false without deleting. PfmDeleteRow removes the file on disk only on a true result.
            Boolean retRel;
            Boolean ret = false;

            retRel = HandleDeletingContent(row, listRelated);

            if (retRel)
            {
                ret = PfmDeleteContentWithRelDelete(row);
            }

            return ret;
        }

    }
}
