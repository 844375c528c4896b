using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;

using BrameVo;
using DDJString;
using DDJDevice;
using DDJContents;
using DDJDatabase;
using GarvoNix;
using LanveRex;  //DPL exporter/importer VB6DLL componet.
using GarriZo;
using NorreZo;
using DDJProgressDlg;
using DDJID3TagEditDlg;
using DDJFileNameListDlg;
using DDJAutoBPM;
using JalreLor;

namespace RENNORIO {
    /// <summary>
    /// Several names share one value (FOLDER, SVFR__FCA and SVFR_INVALID_DIRECTORY are all 0x01),
    /// so they compare equal and cannot be separate cases in one switch.
    /// </summary>
    public enum TYPE_SEEK_VALID_FILE_RET : int {    //Status of a found item(return of method SeekValidFile)
        FOLDER = 0x01,                              // This item is folder.
        VALID_FILE = 0x00,                          // This item is a valid music file.
        INVALID_FILE = 0x02,                        // This item is a invalid file.
        SVFR__FCA = FOLDER,                         // Same as FOLDER (a folder to add).
        SVFR__NOT_FCA = VALID_FILE,                 // Same as VALID_FILE (a music file to add).
        SVFR__NON_EXIST = INVALID_FILE,             // Same as INVALID_FILE (nothing to add).
        SVFR_INVALID_DIRECTORY = FOLDER,            // Same as FOLDER.
        SVFR_TIME_GOOD = VALID_FILE                 // Same as VALID_FILE.
    }

    partial class MMAN : Form {
        public TYPE_SEEK_VALID_FILE_RET CheckValidFile(string path) {
            string ext = Path.GetExtension(path).ToLower();
            try {
                // The folder test comes first, so a directory named like "x.mp3" reports FOLDER.
                // The file itself is never checked, so a missing "a.mp3" still reports VALID_FILE.
                if (Directory.Exists(path)) {   //A folder.
                    return TYPE_SEEK_VALID_FILE_RET.FOLDER;
                } else if (ext.Equals(".wav", StringComparison.OrdinalIgnoreCase) || ext.Equals(".mp3", StringComparison.OrdinalIgnoreCase)) {
                    return TYPE_SEEK_VALID_FILE_RET.VALID_FILE;
                }
            } 
            catch (Exception exp) { //It is numbered with some system files, and here the exception is caught. Do nothing on here except the message output.
                Debug.WriteLine(exp.Message);
            }
            return TYPE_SEEK_VALID_FILE_RET.INVALID_FILE;
        }

        // "Set the Playing icon on the Content view."
        void SetPlayingIcon(DataRowView rowOld, DataRowView rowCur) {
            // cellLoading is raised while the icon cells are written, and its earlier value is put
            // back rather than false, so a caller that already set it keeps it set.
            bool orgState = cellLoading;
            cellLoading = true;
            if( rowOld != null )
                rowOld.Row["  "] = null;
            if( rowCur != null )
                rowCur.Row["  "] = imageContentPlay;
            cellLoading = orgState;
            this.dataGridContent.Invalidate();  // Need the redraw on displaying of 'gridView'.
        }
        public void SetPlayingIcon(DataRowView rowOld, DataGridViewRow rowCur) {
            SetPlayingIcon(rowOld, (DataRowView)rowCur.DataBoundItem);
        }

        public void UpdatePlayingIconAll() {    //Delete Play icon and update it on the 'dataViewContent' view.
            // Icons are kept only for an unnamed playing track. If a named track is playing or
            // nothing is playing, every icon is cleared.
            if(namePlayTrack.Length==0 && contentPlayTrack != null) {   //The playing track is not a named track.
                foreach(DataRow drow in dataViewContent.Table.Rows) {
                    // A non-DBNull cell means an icon is shown; only rows whose state differs from
                    // the playing ID are written.
                    if(drow["  "].GetType() != typeof(DBNull)) {
                        if( (int)drow["MT_DB_ID"] != contentPlayTrack.masterID ) {
                            drow["  "] = null;
                        }
                    }
                    else {
                        if( (int)drow["MT_DB_ID"] == contentPlayTrack.masterID ) {
                            drow["  "] = imageContentPlay;
                        }
                    }
                }
            } else {
                foreach( DataRow drow in dataViewContent.Table.Rows ) {
                    if(drow["  "].GetType() != typeof(DBNull)) {
                        drow["  "] = null;
                    }
                }
            }
            this.dataGridContent.Invalidate();  // Need the redraw on displaying of 'gridView'.
            return;
        }

        public void SelectRowContent(int ID, int indexColumn) {
            // A negative ID, or an ID found in no row, leaves the current cell as it was.
            if(ID >= 0) {
                foreach(DataGridViewRow row in dataGridContent.Rows) {
                    if(row.Cells["MT_DB_ID"].Value.Equals(ID)) {
                        dataGridContent.CurrentCell = row.Cells[indexColumn];
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Clicking the same column again flips the order and any other column starts ascending. If
        /// orderOld is None on the same column, no direction is appended and None is returned.
        /// Example: nameColumn "Artist", keySub "Title", old order Ascending on "Artist" gives
        /// "[Artist] DESC, [Title] DESC".
        /// </summary>
        public SortOrder SetSortKey(DataView view, string keySub, string nameColumn, string columnOld, SortOrder orderOld) {
            string subKey = null;
            SortOrder retVal = default(SortOrder);

            if( columnOld != null && columnOld.Equals(nameColumn)) {
                if(orderOld==SortOrder.Descending) {    // Descending -> ascending
                    subKey = " ASC";
                    retVal = SortOrder.Ascending;
                } else if(orderOld==SortOrder.Ascending) {    // Ascending -> descending
                    subKey = " DESC";
                    retVal = SortOrder.Descending;
                }
            } else {    // First access to the column -> ascending.
                subKey = " ASC";
                retVal = SortOrder.Ascending;
            }
            if( keySub != null ) {  // Exist keySub.
                if( nameColumn.Equals(keySub) ) {
                    view.Sort = "[" + keySub + "]" + subKey;
                } else {
                    string closing = "]";
                    view.Sort = "[" + nameColumn + closing + subKey + ", [" + keySub + closing + subKey ;
                }
            } else {
                view.Sort = "[" + nameColumn + "]" + subKey;
            }
            // Any view other than dataViewContent is taken to be the playlist view.
            if( view==this.dataViewContent ) {
                sortKeyContent = view.Sort;
            } else {
                sortKeyPlayList = view.Sort;
            }
            return retVal;
        }

        // "Method calling on 'DataSetContent.ContentListRow.Deleting' in row."
        public bool HandleDeletingContent( DataRow row, List<int> listRelated ) {
            int ID = (int)row["MT_DB_ID"];
            Content content = contentMngrWhole.GetContentByMT_DB_ID((ushort)ID);
            // A content still listed in listRelated is refused before anything is changed, so
            // false here means nothing was deleted.
            if( listRelated != null && listRelated.IndexOf(ID) >= 0 ) { // This content row is it set in PlayList.
                return false;
            }
            // This content is stopped. ---------------------------------
                if( namePlayTrack.Length==0 ) { // it is not 'namePlayTrack'.
                    Content contentCur = contentPlayTrack;
                    if( contentCur != null && ID == contentCur.masterID ) {    // It delete the one currently played.
                        this.ResetPlayerPanel();    // Stop the job of 'playerPanel' conditioning.
                    }
                }
            // -----------------------------------------------------------

            // Delete needless record in the playlist.
            DeletePLItems(this.selectedDevice.DrivePath, (int)row["MT_DB_ID"]);

            // Playlist items are removed before the database record, so no saved playlist keeps
            // the deleted ID. contentMngrWhole is changed only after the database delete succeeds.
            ushort ret = database.DeleteContent(content);
            if( ret == 0xFFFF ) {   // Deletion error. FATAL. (Should not be.)
                ThrowTerminateAppFatalError(Path.GetFullPath(Path.Combine(this.selectedDevice.DrivePath, Path.Combine(content.pathName, content.fileName))));
            } else {
                contentMngrWhole.Remove(content);
                return true;
            }
            return false;   // Should not come here. Because it ends with 'ThrowTerminateAppFatalError'.
        }

        public void HandleDeletedContent() {
            // Reload the current row of 'dataGridContent'.
            if( this.dataGridContent.CurrentRow != null) {
                ReloadRow( ((DataRowView)this.dataGridContent.CurrentRow.DataBoundItem).Row );
            }
            MoveDeleteResetContent();
        }

        // Delete the items related to the content from every playlist.
        public void DeletePLItems(string driveDest, int ID) {
            // Only the open playlist passes its grid, so its rows are deleted on screen. The
            // stored lists are loaded, changed in memory and saved back only when an item was
            // removed.
            PfmDeletePLItemsRelatedContent( playList , ID , this.dataGridPlayListItem);  //(1)Playing list.

            // (2)My favorites, (3)Top40, and (4)Other lists.
            PlayList playListTarget;

            playListTarget = PfmLoadPlayList("Favorites");
            if( PfmDeletePLItemsRelatedContent(playListTarget , ID , null) ) {
                SavePlayList(playListTarget , driveDest , "Favorites" , true);
            }

            playListTarget = PfmLoadPlayList("Top 40");
            if( PfmDeletePLItemsRelatedContent(playListTarget , ID , null) ) {
                SavePlayList(playListTarget , driveDest , "Top 40" , true);
            }

            foreach( PlayListInfo plInfo in playListMngrWhole ) {
                playListTarget = PfmLoadPlayList( plInfo.fileName.GetString() );
                if( PfmDeletePLItemsRelatedContent(playListTarget , ID , null) ) {
                    SavePlayList(playListTarget , driveDest , plInfo.fileName.GetString() , true);
                }
            }

            // Accept the changes of the 'PlayListItemList' table.
            dataSetPlayListItem.Tables["PlayListItemList"].AcceptChanges();
        }

        // Delete items that are related to one content per one playlist.
        bool PfmDeletePLItemsRelatedContent(PlayList list, int ID, DataGridView dgv) {
            bool ret = false;
            if(list != null) {
                ContentsManager contentMngrTgt = new ContentsManager();
                int gcontNum = list.GetContents(contentMngrTgt);
                // Going backwards keeps the indexes of items not yet visited valid after item i is
                // removed. Grid row i is taken to be playlist item i.
                for(int i = gcontNum - 1; i >= 0; i--) {
                    if(contentMngrTgt[i].masterID == ID) {
                        if(dgv != null) {
                            DataGridViewRow row = dgv.Rows[i];
                            DataRow drow = ((DataRowView)row.DataBoundItem).Row;
                            // The order is Deleting handler, then row delete, then Deleted
                            // handler, so the handlers see the row before and after it leaves the
                            // grid.
                            this.HandleDeletingPlayListItem(list , row , i);
                            drow.Delete();
                            this.HandleDeletedPlayListItem(list, dgv , i);
                        } else {
                            this.HandleDeletingPlayListItem(list , null , i);
                            this.HandleDeletedPlayListItem(list , null , i);
                        }
                        ret = true;
                    }
                }
            }
            return ret;
        }


        // This method runs in single thread if Progress dialog is sync.
        // This method runs with delegating to main thread if Progress dialog is async.
        //  (Use the 'method.DynamicInvoke' for the call.)
        // Delegated methods of 'DataGridView.CurrentCell' and the like in method run by
        //     multiple threads, it is very dangerous because 'BeginInvoke' avoids sequential processing.
        public void UpdateContentLabelPanel(bool trackNum) {
            bool datasourceExist = this.dataGridContent.DataSource != null;
            DataRowView rowPlayOrg;
            int orgRow = -1;
            int orgCol = -1;
            if( namePlayTrack.Length==0 ) {
                rowPlayOrg = this.viewPlayTrack;
                if(rowPlayOrg != null) {
                    int orgID = (int)rowPlayOrg["MT_DB_ID"];
                    // The play track is found again by MT_DB_ID because sorting or filtering moves
                    // its position. If it is not found, indexPlayTrack keeps its old value.
                    for( int index=0 ; index < viewPlayTrack.DataView.Count ; index=index+1 ) {
                        if( (int)viewPlayTrack.DataView[index]["MT_DB_ID"] == orgID ) { // The cell value indicate the music ID matching the select row.
                            indexPlayTrack = index;
                            break;
                        }
                    }
                } else {
                    indexPlayTrack = -1;
                }
            }
            lastPlayTrack = indexPlayTrack;

            if( trackNum ) {
                if( datasourceExist ) { // Once clears 'DataSource' because the track numbers can't be rewritten while bound.
                    // Save the dataGrid currently selected Row and cell.
                    orgRow = (this.dataGridContent.CurrentRow!=null) ? (int)this.dataGridContent.CurrentRow.Cells["MT_DB_ID"].Value : -1;
                    orgCol = (this.dataGridContent.CurrentCell!=null) ? this.dataGridContent.CurrentCell.ColumnIndex : -1;

                    DetachDataSourceContent(); //Clear 'dataGridContent' datasource.
                }
                UpdateContentTrackNum();
                if( datasourceExist ) {
                    AttachDataSourceContent(); //Restore 'dataGridContent' datasource.
                                               // Return the cell which was selected before, to the selection.
                    SelectRowContent(orgRow , orgCol);
                }
            }

            UpdateDeviceInfo();
            UpdatePlayListItem(this.playList);
            UpdatePlayListLabel();
        }



        //Returns true if it rewrites content. Otherwrise false.
        public bool RewriteContentDifferent(DataRow row, Content content, bool immediate) {
            if( row == null ) {
                return false;
            }

            bool anyUpdate = false;
            int duration = 0;

            try {
                duration = (int)row["Duration"];
            } catch( InvalidCastException ) {   // an empty cell (DBNull)
                duration = 0;
            }

            //  Check the difference between content and dataset1, rewrite 'content' if different.
            anyUpdate = PfmSetContentString( row["TitleFull"] , content.MusicName ) || anyUpdate;
            anyUpdate = PfmSetContentString( row["ArtistFull"] , content.Artist ) || anyUpdate;
            anyUpdate = PfmSetContentString( row["AlbumFull"] , content.Album ) || anyUpdate;
            anyUpdate = PfmSetContentString( row["GenreFull"] , content.MusicGenre ) || anyUpdate;
            // The file name is compared ignoring case, so a change in case alone is not counted,
            // but it is still written below.
            anyUpdate = (!row["FileNameFull"].ToString().Equals(content.fileNameOrg, StringComparison.OrdinalIgnoreCase)) || anyUpdate;

            // Rewrite 'fileNameOrg'.
            content.fileNameOrg = (string)row["FileNameFull"];

            if( (int)content.Duration != duration ) {
                anyUpdate = true;
            }
            content.Duration = (uint)duration;
            // Year is clamped to 0..9999 and BPM is stored in tenths, clamped to 600..5999 (60.0
            // to 599.9).
            anyUpdate = PfmSetContentRecYearN( row , content , 9999 , 0 ) || anyUpdate;
            anyUpdate = PfmSetContentBPM( row , content , 5999 , 600 ) || anyUpdate;

            // If the save fails, the content is reloaded from the device and the row redrawn so
            // the grid matches the file. The playing content is left as it is.
            if( !SaveContentModified(content , anyUpdate , immediate) ) {
                // Because failed in save, restore a content before, rewrite grid row.
                if( content != contentPlayTrack ) { // Except 'contentPlayTrack' (, because it cannot be loaded yet.)
                    content.Load(this.selectedDevice.DrivePath);
                    this.ReloadRow(row);
                }
            }
            return anyUpdate;
        }

        // Rewrite 'contentMngrWhole' if changed
        bool PfmSetContentString(object obj , ByteString byteString) {
            string value;
            bool ret = false;
            // DBNull counts as an empty string. The value is always written back, changed or not.
            if(obj.GetType() == typeof(DBNull)) {
                value = "";
            } else {
                value = (String)obj;
            }
            if(!byteString.GetString().Equals(value)) {
                ret = true;
            }
            byteString.SetString(value);
            return ret;
        }

        // Rewrite 'contentMngrWhole' if changed
        bool PfmSetContentRecYearN(DataRow row, Content content, int max, int min) {
            int value;
            bool ret = false;
            if(row["Year"].GetType()==typeof(DBNull)) {
                value = -1;
            } else {
                // The unboxing cast needs the "Year" column to hold Int16 values. The same holds
                // for "BPM" below.
                value = (short)row["Year"];
            }
            // The comparison uses the value before clamping, so an out-of-range year counts as a
            // change. For example, 12000 is stored as 9999 and written back to the row.
            if(content.RecYearN != value) {
                ret = true;
            }
            if(value < 0) {
                content.RecYearN = -1;
            } else {
                content.RecYearN = (short)Math.Max(min,Math.Min(max,value));
                row["Year"] = content.RecYearN;
            }
            return ret;
        }
        bool PfmSetContentBPM(DataRow row, Content content, int max, int min) {
            int value;
            bool ret = false;
            if(row["BPM"].GetType()==typeof(DBNull)) {
                value = -1;
            } else {
                value = (short)row["BPM"];
            }

            // A missing BPM is stored as -1 in both the content and the row.
            if(value < 0) {
                if(content.Bpm != value) {
                    ret = true;
                }
                content.Bpm = -1;
                row["BPM"] = -1;
            } else {
                // A row value of 0 always counts as a change and is clamped up: 0 becomes 600, and
                // the row then shows 60. Example: row 120 becomes 1200 in the content, and 1200/10
                // puts 120 back in the row.
                if(value == 0 || content.Bpm/10 != value) {
                    ret = true;
                    content.Bpm = Math.Max( min , Math.Min( max , value*10 ));
                }
                row["BPM"] = content.Bpm/10;
            }
            return ret;
        }

        // "Ensure that content file is saved"
        // 'immediate' : Save immediately.
        //      if false : save upon state not playing ( save upon playing done).
        // 'modify'    : Save Modified Content.
        //                       Perform save process periodically while playing track is modified.
        // Note: This method doesn't reload the data row when the save fails.
        //       The caller should restore the content and the row if necessary.
        public bool SaveContentModified(Content content, bool modify, bool immediate) {
            bool ret = false;
            // A null content becomes 0xFFFF through the unchecked cast. When content is null and
            // nothing is playing, both IDs are 0xFFFF and compare equal.
            ushort contentCurID = (ushort)(content==null ? -1 : content.masterID);
            Content tmpContent = this.contentPlayTrack;
            ushort contentTrackID = (ushort)(tmpContent == null ? -1 : tmpContent.masterID);
            Content modifyContent = this.contentModifying;
            ushort contentModifyStateID = (ushort)(modifyContent == null ? -1 : modifyContent.masterID);

            // An edit to the playing track is recorded in contentModifying, so a later call can
            // save it.
            if (contentCurID == contentTrackID && modify) {
                this.contentModifying = content;
            }

            JalreLor.State playerState = (JalreLor.State)this.playerPanel.GetState();
            bool modifyOther = (contentCurID != contentTrackID);
            bool save = (playerState != JalreLor.State.STATE_RUNNING && playerState != JalreLor.State.STATE_RUNNING && playerState != JalreLor.State.STATE_RUNNING);
            // A save is tried only for pending, immediate or modified content, and then only when
            // the content is not the playing track or the player is not running. contentModifying
            // is cleared after the attempt whether or not Save succeeded.
            if (contentCurID == contentModifyStateID || immediate || modify) {
                if (content != null && (modifyOther || save)) {
                    ret = content.Save(this.selectedDevice.DrivePath);
                    if (contentCurID == contentTrackID) {
                        this.contentModifying = null;
                    }
                }
            }
            return ret;
        }


        public void UpdateContentTrackNum() {
            for (int i=0; i < this.dataViewContent.Count; i++) {
                // Track numbers are 1-based and follow the current view order: three rows get 1,
                // 2, 3 from top to bottom.
                dataViewContent[i][" "] = (i + 1);
            }
        }

        // Returns the content which was already added or null
        public Content IsAlreadyAdded(ContentsManager mngr, String path) {
            // Only the part after the root is compared, ignoring case. "E:\RALRALIX_DJ\a.mp3" is
            // matched as "RALRALIX_DJ\a.mp3" against each pathName + fileName, so a content on
            // another drive with the same relative path also matches.
            string drive = Path.GetPathRoot(path);
            string path_wo_drive = path.Substring(drive.Length);
            foreach (Content iterContent in mngr) {
                if (path_wo_drive.Equals(Path.Combine(iterContent.pathName, iterContent.fileName), StringComparison.OrdinalIgnoreCase)) {
                    return iterContent;
                }
            }
            return null;
        }

        //Return path of destination or null
        //   (Any of the parameters should not be null.)
        public string CopyAddContent(Database dB, ContentsManager mngr, string driveDest, string pathSrc, List<string> pathsAdded, List<int> IDsAdded) {
            FileInfo fileInfo;
            DriveInfo drive;
            string pathDest = null;
            string pathOrg;
            string shortPath;
            int contentNum = 0;
            int cfldNum=0;  // The destination folder number of the contents.("CONTxxxx")
            bool outdoor;
            string fileName;
            int sameIndex;
            string sourceSame;
            FileInfo fileInfoDest;
            string fileCopy;   // If the folder number overflow can be copied in 50 folders, then 'null' is set.

            string pathShort = null;
            string fileShort = null;

            pathDest = null;
            fileShort = null;

            try {
                drive = new DriveInfo(driveDest);
                fileInfo = new FileInfo(pathSrc);
                // The trailing separator is trimmed and then added back, so "E:" and "E:\" both
                // give the prefix "E:\". For example, "E:\music\a.mp3" on destination "E:\" is not
                // outdoor.
                outdoor = !pathSrc.StartsWith(driveDest.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
                contentNum = dB.GetNextContentID();
                pathOrg = pathSrc;
                if (CheckValidFile(pathSrc) != TYPE_SEEK_VALID_FILE_RET.VALID_FILE) {   // It include when there is no directory.
                    pathDest = null;
                } else if (contentNum <= 49999) { // [controlled error,log] MD_010, 011, 012
                    // -> ! THIS POINT CAUSES NON-LINEAR FILE SYSTEM ALLOWED BY RALRALIX SPECIFICATION.
                    if (outdoor && this.playListImporting) { // Search for the same file already copied to the device.
                        fileName = Path.GetFileName(pathSrc);
                        for (cfldNum = 0; cfldNum < 50; cfldNum++) {
                            fileCopy = GetContentCopyPath(driveDest, fileName, cfldNum);
                            fileInfoDest = new FileInfo(fileCopy);
                            if (fileInfoDest.Exists && (fileInfoDest.Length == fileInfo.Length)) {  // Use the copied file when same size with the same name.
                                pathSrc = fileCopy;
                                outdoor = false;
                                break;
                            }
                        }
                    }
                    // pathsAdded and IDsAdded run in step: IDsAdded[i] is the folder number for
                    // pathsAdded[i]. An import copy adds two entries (source and copy) with the
                    // same number, and an in-place add adds -1.
                    sameIndex = GetPathAddedSame(pathSrc, pathsAdded);
                    if (sameIndex >= 0) {
                        sourceSame = pathsAdded[sameIndex];
                    } else {
                        sourceSame = null;
                    }

                    if (outdoor) {
                        if (sourceSame != null) {  // A resource is the same alreadly copied.
                            pathDest = GetContentCopyPath(driveDest , Path.GetFileName(pathSrc) , IDsAdded[sameIndex]);
                            
                        } else if (File.Exists(pathSrc)) {
                            // When all 50 folders already hold this name, the result is -1.
                            // GetContentCopyPath then returns null, and PfmCopyAddContCopyAdd
                            // reports CONT_FAULT.
                            cfldNum = GetCopyableFolderID(driveDest , Path.GetFileName(pathSrc) , contentNum);
                            fileCopy = GetContentCopyPath(driveDest , Path.GetFileName(pathSrc) , cfldNum);
                            // Free space is checked against the file size only.
                            if(fileInfo.Length <= drive.AvailableFreeSpace) {
                                pathDest = PfmCopyAddContCopyAdd(dB, mngr, pathSrc, fileCopy);  // Add content and push 'pathDest'. Return null if the copy is not done
                                if(pathDest != null) {
                                    if(pathsAdded != null) {
                                        pathsAdded.Add(pathSrc);
                                        if(this.playListImporting) {
                                            pathsAdded.Add(fileCopy);
                                        }
                                    }
                                    if(IDsAdded != null) {
                                        IDsAdded.Add(cfldNum);
                                        if(this.playListImporting) {    // one ID for each path added
                                            IDsAdded.Add(cfldNum);
                                        }
                                    }
                                }
                            } else {    // [controlled error] MD_031
                                ErrorCode(pathSrc , MSG_RENNORIO.TRANS_BLANK_AREA , ContentTypeErrorEnum.CTE_SUCCESS, 700);
                            }
                        } else {
                            ErrorCode(pathSrc, MSG_RENNORIO.REG_CONT_NOT_EXIST, ContentTypeErrorEnum.CTE_SUCCESS, 750); //The file is not existed. // [controlled error] MD_048
                        }
                    } else {
                        // A file already on the device is registered where it is, with no copy.
                        pathDest = pathSrc;
                        if( sourceSame == null ) {  // There is not the course where same path copied.
                            shortPath = DDJContents.Content.GetShortPath(pathSrc, ref pathShort, ref fileShort);
                            if( !string.IsNullOrEmpty(shortPath) ) {    // Drive letter and Everythings not null.
                                if(IsAlreadyAdded(mngr, Path.Combine(pathShort, fileShort)) == null) {
                                    pathDest = PfmCopyAddContAddition(dB, mngr, pathSrc);
                                } else {
                                    ErrorCode(pathOrg, MSG_RENNORIO.CONT_ADD_ALREADY, ContentTypeErrorEnum.CTE_SUCCESS, 200); // [controlled error] MD_027
                                }
                            } else {
                                ApplicationLog.Trace.WriteLine("path empty check: " + pathSrc + "    drive<" + shortPath + "> path<" + pathShort + "> file<" + fileShort + ">");
                                ErrorCode(pathOrg , MSG_RENNORIO.CONT_FAULT , ContentTypeErrorEnum.CTE_SUCCESS, 900); // [ setting error ] MD_056
                            }
                            if(pathDest != null && pathsAdded != null) {
                                pathsAdded.Add(pathSrc);
                                if(IDsAdded != null) {
                                    IDsAdded.Add(-1);   // not copied: keeps the IDs in step with the paths
                                }
                            }
                        }
                    }
                } else {
                    ErrorCode(pathSrc, MSG_RENNORIO.CONT_OVER_MAX, ContentTypeErrorEnum.CTE_SUCCESS, 850); // [controlled error] MD_028
                }
            } catch( DBFatalException exp ) {
                // DBFatalException reaches the caller. Any other exception is logged and the
                // result is null.
                throw exp;
            } catch( Exception exp ) {
                ApplicationLog.Trace.WriteLine(exp.Message);
                ApplicationLog.Trace.WriteLine("wrong path: " + pathSrc + " -> path<" + pathShort + "> , file<" + fileShort + ">");
                pathDest = null;
            }
            return pathDest;
        }

        /// <summary>
        /// Returns the index of the first match ignoring case, or -1 for no match or a null list.
        /// </summary>
        public int GetPathAddedSame(string pathDest, List<string> pathsAdded) {
            int i;
            int index=(-1);
            if( pathsAdded != null ) {
                for( i=0 ; i < pathsAdded.Count ; i++) {
                    if(pathsAdded[i].Equals(pathDest, StringComparison.OrdinalIgnoreCase)) {
                        index = i;
                        break;
                    }
                }
            }
            return index;
        }

        public string PfmCopyAddContCopyAdd(Database dB, ContentsManager mngr, string pathSrc, string pathDest) {
            string pathReturn=null;
            bool fileNotCreated = pathDest == null;
            string pathShort=null;
            string fileShort=null;

            try {
                if(!fileNotCreated) {
                    // overwrite is false, so an existing file at pathDest raises an IOException.
                    // It is logged, null is returned and the existing file is left alone.
                    File.Copy(pathSrc, pathDest, false);
                    DDJContents.Content.GetShortPath(pathDest, ref pathShort, ref fileShort);
                    pathReturn = pathDest;
                    if( IsAlreadyAdded(mngr , Path.Combine(pathShort, fileShort)) == null ) {
                        // If registering fails, the copy just made is deleted and null is
                        // returned.
                        if(!PfmAddContent(dB , mngr , pathDest , pathSrc)) {
                            pathReturn = PfmCopyAddContDeleteFailedFile(false , pathDest);
                        }
                    } else {
                        ErrorCode(pathSrc, MSG_RENNORIO.CONT_ADD_ALREADY, ContentTypeErrorEnum.CTE_SUCCESS, 200); // [controlled error] MD_027
                    }
                } else {
                    ErrorCode(pathSrc, MSG_RENNORIO.CONT_FAULT, ContentTypeErrorEnum.CTE_SUCCESS, 400); // [controlled error] MD_015
                }
            } catch( DBFatalException exp ) {
                // fileNotCreated is false on this path, so the copied file is removed before the
                // fatal error is passed on.
                PfmCopyAddContDeleteFailedFile( fileNotCreated , pathDest );
                throw exp;
            } catch( Exception exp ) {
                ApplicationLog.Trace.WriteLine(exp.Message);
            }
            return pathReturn;
        }

        public string PfmCopyAddContAddition(Database dB, ContentsManager mngr, string pathSrc) {
            string pathReturn = pathSrc;
            try {
                if(!PfmAddContent(dB , mngr , pathSrc , pathSrc)) {
                    pathReturn = null;
                }
            } catch( DBFatalException exp ) {
                throw exp;
            } catch( Exception exp ) {
                ApplicationLog.Trace.WriteLine(exp.Message);
            }
            return pathReturn;
        }

        public string PfmCopyAddContDeleteFailedFile(bool existSame, string path) {
            // existSame true keeps the file. Always returns null so a caller can assign the result
            // directly.
            if( !existSame && File.Exists(path) )
                File.Delete(path);
            return null;
        }


        public int GetCopyableFolderID(string drivePath, string fileName, int ID) {
            int index;
            int folderID;
            int folderNum;
            int retVal = -1;
            string folder;

            string MT_CONTENTS_DB_DIR = Path.Combine(Path.Combine(drivePath, "RALRALIX_DJ"), "CONTENTS");

            // The search starts at folder ID/1000 and wraps at 50. ID 12345 tries 12..49 and then
            // 0..11. The first folder without this file name wins.
            for (index = 0, folderNum = ID / 1000; index < 50; index++, folderNum++) {
                folderID = folderNum % 50;
                // '#' is a digit placeholder in this format, so 12 gives "CONT0012" and folder
                // names contain no '#'.
                folder = folderID.ToString("CONT#0000");
                if (!File.Exists(Path.Combine((Path.Combine(MT_CONTENTS_DB_DIR, folder)), fileName))) {
                    retVal = folderID;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns resource-path: [driveLetter]:\RALRALIX_DJ\CONTENTS\[CONT#****]\[fileName]
        /// </summary>
        public string GetContentCopyPath(string drivePath, string fileName, int ID) {
            // A negative ID gives null; callers get -1 from GetCopyableFolderID or from in-place
            // entries in IDsAdded.
            if (ID < 0) {
                return null;
            }
            string MT_CONTENTS_DB_DIR = Path.Combine(Path.Combine(drivePath, "RALRALIX_DJ"), "CONTENTS");
            string folder = ID.ToString("CONT#0000");
            return Path.Combine(Path.Combine(MT_CONTENTS_DB_DIR, folder), fileName);
        }

        public string CopyAddContentEx(Database dB, ContentsManager mngr, string driveDest, string pathSrc) {
            string pathDest=null;

            try {
                // Unlike CopyAddContent, the source is registered where it is; nothing is copied.
                if( dB.GetNextContentID() <= 49999  ) { // [controlled error,log] MD_010, 011, 012
                    pathDest = pathSrc;
                    if( !PfmAddContentEx(dB , mngr , pathSrc , pathSrc) ) { // Add the information on the addressee memory area and push the information on 'pathDest'.
                        pathDest = null;
                    }
                } else {
                    ErrorCode(pathSrc, MSG_RENNORIO.CONT_OVER_MAX, ContentTypeErrorEnum.CTE_SUCCESS, 850); // [controlled error] MD_028
                }
            } catch( DBFatalException exp ) {
                throw exp;
            } catch( Exception exp ) {
                ApplicationLog.Trace.WriteLine(exp.Message);
                pathDest = null;
            }
            return pathDest;
        }

        public string GetPlayListCopyPath(string drivePath , string fileName) {
            // For example, drivePath "E:\" and "Mix" give "E:\RALRALIX_DJ\PLAYLISTS\Mix.dpf".
            return Path.Combine(Path.Combine(Path.Combine(drivePath, "RALRALIX_DJ"), "PLAYLISTS"), fileName + ".dpf");
        }

        // Add the content named with "paths" to the database.
        //   paths - An array of the initial point folder
        public bool AddContentFolder(Database dB, ContentsManager mngr, string driveDest, string[] paths, string caption, bool abortHook) {
            object[] paramEnumFiles = { 9 , paths , "*.mp3|*.wav" };
            object[] paramAddSasync = { dB , mngr , driveDest };

            this.progressAbortHook = abortHook;
            bool ret = OperateProgressDialog( //true execution succeeded(no abort).
                caption , // Title Caption
                "Searching contents..." , // progression Caption
                this.enumFilesAsyncDelegate , // Handled process "EnumFilesAsync"
                paramEnumFiles , // Parameter array of the handled process "EnumFilesAsync"
                this.pfmAddContentsEnumDelegate , // Handled process called after "EnumFilesAsync" -> "PfmAddContentsEnum".
                paramAddSasync , // Parameter array of the handled process "PfmAddContentsEnum"
                null , null );
            // Rows added during the run are committed only after the dialog ends.
            // AddContentFolderEx does neither this nor the button update, and runs
            // updateRelationDelegate as a third step instead.
            dataSetContent.Tables["ContentList"].AcceptChanges();
            this.UpdateButtonEnableState();
            return ret;
        }

        // Add the content named with "paths" to the database.
        //   paths - An array of the initial point folder
        public bool AddContentFolderEx(Database dB, ContentsManager mngr, string driveDest, string[] paths, string caption, bool abortHook) {
            object[] paramEnumFiles = { 9 , paths , "*.mp3|*.wav" };
            object[] paramAddSasync = { dB , mngr , driveDest };
            object[] paramUpdateRell = { dB, driveDest };

            this.progressAbortHook = abortHook;
            return OperateProgressDialog( //true execution succeeded(no abort).
                caption, // Title Caption
                "Searching contents...", // progression Caption
                this.enumFilesAsyncDelegate, // Handled process "EnumFilesAsync"
                paramEnumFiles, // Parameter array of the handled process "EnumFilesAsync"
                this.pfmAddContentsEnumExDelegate, // Handled process called after "EnumFilesAsync" -> "PfmAddContentsEnumEx".
                paramAddSasync, // Parameter array of the handled process "PfmAddContentsEnumEx"
                this.updateRelationDelegate,
                paramUpdateRell);
        }

        //The content is added by the database file.
        // retValue: true Successful. false: Unsuccessful.
        bool PfmAddContent(Database dB, ContentsManager mngr, string pathDest, string pathSrc) {
            ushort MTDBID;
            Content tmpCont;
            MSG_RENNORIO retError;

            try {
                // A path that fails the length check or is deeper than 9 levels returns false with
                // no error reported.
                if(GarriZo.FileManager.IsBELVELIOPathLength(pathDest) && GarriZo.FileManager.GetDirDepth(pathDest) <= 9) {
                    if( mngr.AddList(pathDest) ) {   // Add the content to 'mngr', then register it in the database.
                        tmpCont = mngr.GetLast();
                        MTDBID = dB.AddContent(tmpCont);
                        // masterID is set before the result is checked, so it briefly holds 0xFFFF
                        // or 0xFFFE on failure.
                        tmpCont.masterID = MTDBID;
                        // 0xFFFF ends the application, 0xFFFE means the database refused the
                        // content, and any other value is the new ID.
                        if( MTDBID != 0xFFFF && MTDBID != 0xFFFE ) {
                            if(mngr==this.contentMngrWhole) {   // You add a record to DataSet when an addition destination is made into the block of contentMngrWhole.
                                // The new row is appended at the end of ContentList, and only when
                                // adding to contentMngrWhole.
                                this.AddContentRow(tmpCont , this.dataSetContent.Tables["ContentList"].Rows.Count);
                            }
                            return true;
                        } else if( MTDBID == 0xFFFE ) { // [controlled error,log] MD_002
                            // The content was already appended to mngr, so it is removed again to
                            // keep mngr in step with the database.
                            mngr.Remove(mngr.GetLast());    // Delete the added content of 'mngr'.
                            retError = dB.GetErrorCode();
                            if(retError==MSG_RENNORIO.NONE) {  // The system's dB.AddContent   was judged to be an error for some reason in spite of it.
                                if(this.fileManager.Count > 1) {    // It is same contents already and registered it is.
                                    ErrorCode(pathSrc, MSG_RENNORIO.CONT_ADD_ALREADY, ContentTypeErrorEnum.CTE_SUCCESS, 100);
                                } else {    //This content may be added already.
                                    ErrorCode(pathSrc, MSG_RENNORIO.CONT_ADD_ALREADY , ContentTypeErrorEnum.CTE_SUCCESS, 50); // [controlled error] MD_008
                                }
                            } else {
                                ErrorCode(pathSrc, retError , ContentTypeErrorEnum.CTE_SUCCESS, 450);
                            }
                        } else {
                            ThrowTerminateAppFatalError(pathSrc);
                        }
                    } else {
                        ErrorCode(pathSrc, MSG_RENNORIO.CONT_INVALID_FILE, mngr.ContentTypeErrorCode, 500); // [controlled error,log]
                    }
                }
            } catch( DBFatalException exp ) {
                throw exp;
            } catch( Exception exp ) {
                ApplicationLog.Trace.WriteLine(exp.Message);
            }
            return false;
        }
    }
}
