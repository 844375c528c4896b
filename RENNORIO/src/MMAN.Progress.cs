/*
 * Runs long playlist and content operations on the main form behind a modeless progress dialog:
 * adding content files, saving playlists before a database rebuild and restoring them afterwards,
 * importing playlist files and transporting playlists to another drive. OperateProgressDialog
 * drives the dialog with up to three delegates: the first returns the bar maximum, the second does
 * the main work and returns success, and the third is a final step. The work methods call
 * OperateProgressAbortHook and UpdateProgressValue for each item and pump messages with
 * Application.DoEvents, so the cancel button keeps working. The flags progressAborting,
 * progressAbortHookLoop and allowCloseProgress, the value progressMax and the static progressDlg
 * are shared between the driver, the hooks, the static setters and the callers. The export step
 * fills listPLInfo, and the recovery import later walks that list.
 */
namespace RENNORIO
{
    using DDJAutoBPM;
    using DDJContents;
    using DDJDatabase;
    using DDJDevice;
    using GarriZo;
    using GarvoNix;
    using LanveRex;
    using GarvoNixPrinter;
    using NorreZo;
    using DDJProgressDlg;
    using JalreLor;
    using BrameVo;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using DDJMessageDialog = BrameVo.BELVELIOMessageDialog;

    public partial class MMAN : Form
    {
        /// <summary>
        /// Runs up to three delegates on the form's thread behind a new progress dialog and returns
        /// the bool from method2. It returns false when method2 is null or when a phase fails with
        /// an exception that is caught and logged. method1 must return an int, which becomes the
        /// bar maximum. method2 must return a bool. The return of method3 is ignored. A failed
        /// phase does not stop the later ones, so method3 still runs after an abort.
        /// </summary>
        public bool OperateProgressDialog(string caption, string message, Delegate method1, object[] args1, Delegate method2, object[] args2, Delegate method3, object[] args3)
        {
            bool result = false;
            try
            {
                // Resets the shared flags, so a cancel left over from an earlier run cannot abort
                // or close this one.
                this.progressAborting = false;
                this.allowCloseProgress = false;
                this.progressAbortHookLoop = false;
                progressDlg = new ProgressDlg();
                progressDlg.cancelBtn.Enabled = true;
                progressDlg.cancelBtn.Click += new EventHandler(this.buttonProgressDlgAbort_Click);
                progressDlg.Closing += new CancelEventHandler(this.buttonProgressDlgAbort_Closing);
                progressDlg.ProgressStyle = ProgressBarStyle.Continuous;
                progressDlg.Title = "";
                progressDlg.Message = "";
                progressDlg.StepValue = 1;
                // The dialog is shown modeless with this form as owner, so the code below keeps
                // running while the dialog is visible. The real title and message are set only
                // after it is shown.
                progressDlg.Show(this);
                progressDlg.Title = caption;
                progressDlg.Message = message;
                progressDlg.ProgressStyle = ProgressBarStyle.Marquee;
                if (method1 != null)
                {
                    // base.Invoke runs method1 on the form's thread, and the boxed result is
                    // unboxed to int. A method1 that returns anything else raises
                    // InvalidCastException, which lands in the generic catch. For example,
                    // ImportTemporaryPlayList passes a delegate that returns listPLInfo.Count.
                    this.progressMax = (int)base.Invoke(method1, args1);
                }
            }
            catch (DBFatalException)
            {
                this.PfmOperateProgressDlgAbort();
                throw;
            }
            catch (IOException)
            {
                this.PfmOperateProgressDlgAbort();
                throw;
            }
            catch (Exception exception)
            {
                // Any other failure closes the dialog, is only logged, and leaves the result
                // false.
                this.PfmOperateProgressDlgAbort();
                result = false;
                ApplicationLog.Trace.WriteLine(exception.Message);
            }
            try
            {
                // The main phase runs only if nothing set progressAborting during the first phase.
                // The bar switches from marquee to a continuous range from 0 to progressMax before
                // method2 starts. For example, with progressMax 12 the bar starts at 0 of 12.
                if (!this.progressAborting)
                {
                    this.progressCurVal = 0;
                    // Dialog properties are changed through Invoke with the setter delegates, so
                    // each change runs on the thread that owns the dialog.
                    progressDlg.Invoke(this.setProgressMessageDelegate, new object[] { "Processing files..." });
                    progressDlg.Invoke(this.setProgressStyleDelegate, new object[] { ProgressBarStyle.Continuous });
                    progressDlg.Invoke(this.setProgressMaxDelegate, new object[] { this.progressMax });
                    progressDlg.Invoke(this.setProgressMinDelegate, new object[] { this.progressCurVal });
                    progressDlg.Invoke(this.setProgressValueDelegate, new object[] { this.progressCurVal });
                    if (method2 != null)
                    {
                        // method2 is the per-item worker, and its bool becomes the result of this
                        // method.
                        result = (bool)base.Invoke(method2, args2);
                    }
                }
            }
            catch (DBFatalException)
            {
                this.PfmOperateProgressDlgAbort();
                throw;
            }
            catch (IOException)
            {
                this.PfmOperateProgressDlgAbort();
                throw;
            }
            catch (Exception exception)
            {
                this.PfmOperateProgressDlgAbort();
                result = false;
                ApplicationLog.Trace.WriteLine(exception.Message);
            }
            try
            {
                // The "Saving database..." marquee appears only if nothing has already marked the
                // dialog closable, as the abort path does.
                if (!this.allowCloseProgress)
                {
                    progressDlg.Invoke(this.setProgressMessageDelegate, new object[] { "Saving database..." });
                    progressDlg.Invoke(this.setProgressStyleDelegate, new object[] { ProgressBarStyle.Marquee });
                }
                // method3 runs even after an abort or a failed main phase, so it must cope with
                // partial work.
                if (method3 != null)
                {
                    base.Invoke(method3, args3);
                }
            }
            catch (DBFatalException)
            {
                this.PfmOperateProgressDlgAbort();
                throw;
            }
            catch (IOException)
            {
                this.PfmOperateProgressDlgAbort();
                throw;
            }
            catch (Exception exception)
            {
                this.PfmOperateProgressDlgAbort();
                result = false;
                ApplicationLog.Trace.WriteLine(exception.Message);
            }
            // Marks the dialog closable and closes it only if it still exists and is visible,
            // because the abort path may already have closed it.
            this.allowCloseProgress = true;
            if ((progressDlg != null) && progressDlg.Visible)
            {
                progressDlg.Invoke(this.closeProgressDelegate);
            }
            return result;
        }

        /// <summary>
        /// Runs the cancel-button handler as if the user had clicked it, then allows and performs
        /// the close. Every catch block in OperateProgressDialog calls this, so the dialog may
        /// already be hidden. The visibility check prevents a second close.
        /// </summary>
        public void PfmOperateProgressDlgAbort()
        {
            this.buttonProgressDlgAbort_Click(progressDlg, null);
            this.allowCloseProgress = true;
            if ((progressDlg != null) && progressDlg.Visible)
            {
                progressDlg.Invoke(this.closeProgressDelegate);
            }
        }

        /// <summary>
        /// Copies each file in fileManager to driveDest and adds it to mngr. Returns true unless
        /// the run was aborted. The database is saved and collected errors are shown in every case,
        /// including after an abort or a logged exception.
        /// </summary>
        public bool PfmAddContentsEnum(Database dB, ContentsManager mngr, string driveDest)
        {
            bool result = false;
            int tagCountup = 0;
            try
            {
                this.CreateSystemFolder(driveDest, false);
                for (int i = 0; i < this.fileManager.Count; i++)
                {
                    // Checked once per file. A confirmed cancel stops the loop and clears
                    // playListMaintaining.
                    if (!this.OperateProgressAbortHook(MSG_RENNORIO.DB_CREATE_CONT_ABORT))
                    {
                        this.playListMaintaining = false;
                        break;
                    }
                    // The count is taken before the copy, so a non-null result that leaves
                    // mngr.Count unchanged does not advance the bar. For example, with 3 files
                    // where the second call adds nothing, tagCountup ends at 2.
                    int curTotalCount = mngr.Count;
                    this.UpdateProgressValue(tagCountup, this.fileManager[i]);
                    // Pumps the message queue so the progress update paints and cancel clicks are
                    // handled while files are copied.
                    Application.DoEvents();
                    if (this.CopyAddContent(dB, mngr, driveDest, this.fileManager[i], null, null) != null)
                    {
                        if (curTotalCount != mngr.Count)
                        {
                            tagCountup++;
                            this.UpdateProgressValue(tagCountup, this.fileManager[i]);
                            Application.DoEvents();
                        }
                    }
                    else if (mngr.Count >= 50000)
                    {
                        DDJMessageDialog.Error(progressDlg, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.CONT_OVER_MAX));
                        break;
                    }
                }
            }
            catch (DBFatalException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ApplicationLog.Trace.WriteLine(exception.Message);
            }
            if (!this.progressAborting)
            {
                result = true;
            }
            // Saving happens even after an abort, so files copied before the cancel are written to
            // the database.
            this.SaveDatabase(dB, driveDest);
            this.DisplayErrorMsg();
            return result;
        }

        /// <summary>
        /// Runs the same loop as PfmAddContentsEnum but copies with CopyAddContentEx. It does not
        /// save the database and leaves saving to its caller.
        /// </summary>
        public bool PfmAddContentsEnumEx(Database dB, ContentsManager mngr, string driveDest)
        {
            bool result = false;
            int tagCountup = 0;
            try
            {
                this.CreateSystemFolder(driveDest, false);
                for (int i = 0; i < this.fileManager.Count; i++)
                {
                    if (!this.OperateProgressAbortHook(MSG_RENNORIO.DB_CREATE_CONT_ABORT))
                    {
                        this.playListMaintaining = false;
                        break;
                    }
                    int curTotalCount = mngr.Count;
                    this.UpdateProgressValue(tagCountup, this.fileManager[i]);
                    Application.DoEvents();
                    if (this.CopyAddContentEx(dB, mngr, driveDest, this.fileManager[i]) != null)
                    {
                        if (curTotalCount != mngr.Count)
                        {
                            tagCountup++;
                            this.UpdateProgressValue(tagCountup, this.fileManager[i]);
                            Application.DoEvents();
                        }
                    }
                    else if (mngr.Count >= 50000)
                    {
                        DDJMessageDialog.Error(progressDlg, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.CONT_OVER_MAX));
                        break;
                    }
                }
            }
            catch (DBFatalException)
            {
                throw;
            }
            catch (Exception exception)
            {
                ApplicationLog.Trace.WriteLine(exception.Message);
            }
            if (!this.progressAborting)
            {
                result = true;
            }
            this.DisplayErrorMsg();
            return result;
        }

        /// <summary>
        /// Starts the relation update in the background and polls the database's update flag every
        /// 100 ms. Between checks it pumps messages so the form stays responsive. The save runs
        /// only after the flag clears, and the method always returns 0.
        /// </summary>
        public int UpdateRelation(Database dB, string driveDest)
        {
            dB.UpdateRelationASync();
            if (dB.GetUpdateFlg())
            {
                do
                {
                    Thread.Sleep(100);
                    Application.DoEvents();
                }
                while (dB.GetUpdateFlg());
            }
            this.SaveDatabase(dB, driveDest);
            this.DisplayErrorMsg();
            return 0;
        }

        /// <summary>
        /// These static setters act on the shared static progressDlg and assume it has already been
        /// created.
        /// </summary>
        private static void SetProgressOwner(MMAN owner)
        {
            progressDlg.Owner = owner;
        }

        private static void SetProgressTitle(string title)
        {
            progressDlg.Title = title;
        }

        private static void SetProgressMessage(string message)
        {
            progressDlg.Message = message;
        }

        private static void SetProgressStyle(ProgressBarStyle style)
        {
            progressDlg.ProgressStyle = style;
        }

        private static void SetProgressMax(int max)
        {
            progressDlg.ProgressMax = max;
        }

        private static void SetProgressMin(int min)
        {
            progressDlg.ProgressMin = min;
        }

        private static void SetProgressValue(int val)
        {
            progressDlg.NowValue = val;
        }

        private static void CloseProgress()
        {
            progressDlg.Close();
        }

        /// <summary>
        /// Disposes the dialog if there is one and clears the field, so a second call does nothing.
        /// </summary>
        private static void DeleteProgress()
        {
            if (progressDlg != null)
            {
                progressDlg.Dispose();
            }
            progressDlg = null;
        }

        /// <summary>
        /// Both selecting an entry and typing in the search combo rerun the playlist search.
        /// </summary>
        private void comboPlayListSearch_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SearchPlayList();
        }

        private void comboPlayListSearch_TextUpdate(object sender, EventArgs e)
        {
            this.SearchPlayList();
        }

        /// <summary>
        /// The playlist buttons reuse the context-menu handlers, so both entry points behave the
        /// same.
        /// </summary>
        private void buttonPlayListCreate_Click(object sender, EventArgs e)
        {
            this.contextPlayListCreate_Click(sender, e);
        }

        private void buttonPlayListImport_Click(object sender, EventArgs e)
        {
            this.contextPlayListImport_Click(sender, e);
        }

        private void buttonPlayListTransport_Click(object sender, EventArgs e)
        {
            this.contextPlayListTransport_Click(sender, e);
        }

        private void buttonPlayListDelete_Click(object sender, EventArgs e)
        {
            this.contextPlayListDelete_Click(sender, e);
        }

        /// <summary>
        /// Makes the first row whose Name cell matches fileName, using an ordinal case-insensitive
        /// comparison, the current cell of the grid. Returns false for a null name or when no row
        /// matches, and the selection is then left unchanged.
        /// </summary>
        public bool SelectRowPlayList(string fileName)
        {
            bool found = false;
            if (fileName != null)
            {
                foreach (DataGridViewRow current in this.dataGridPlayList.Rows)
                {
                    if (current.Cells["Name"].Value.ToString().Equals(fileName, StringComparison.OrdinalIgnoreCase))
                    {
                        this.dataGridPlayList.CurrentCell = current.Cells["Name"];
                        found = true;
                        break;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Uses the same search as SelectRowPlayList but returns the matching row instead. Returns
        /// null when fileName is null or no row matches.
        /// </summary>
        public DataGridViewRow GetRowPlayList(string fileName)
        {
            if (fileName != null)
            {
                foreach (DataGridViewRow current in this.dataGridPlayList.Rows)
                {
                    if (current.Cells["Name"].Value.ToString().Equals(fileName, StringComparison.OrdinalIgnoreCase))
                    {
                        return current;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Restores playlists from their temporary copies with cancel confirmation enabled. The bar
        /// runs over listPLInfo.Count items, and there is no final phase.
        /// </summary>
        public bool ImportTemporaryPlayList()
        {
            this.progressAbortHook = true;
            return this.OperateProgressDialog("Recover Playlists", "Recovering Playlists...", this.pfmImportTempPLReturnCountDelegate, new object[0], this.pfmImportTempPLImportDelegate, new object[0], null, null);
        }

        public int PfmImportTempPLReturnCount()
        {
            return this.listPLInfo.Count;
        }

        /// <summary>
        /// Imports each saved playlist in listPLInfo and adds a database entry and grid row for it,
        /// then restores Favorites and Top 40 and saves. A confirmed cancel saves what was imported
        /// so far and returns false. The two fixed lists do not raise count, so the bar stays at
        /// listPLInfo.Count while they are processed.
        /// </summary>
        public bool PfmImportTempPLImport()
        {
            PlayList list;
            try
            {
                string drivePath = this.selectedDevice.DrivePath;
                int count = 0;
                PlayListInfo info = new PlayListInfo();
                // This info starts the Favorites import. The Top 40 import reuses the info that
                // the Favorites call returns, with only its name replaced.
                info.playListID = 0xffff;
                foreach (PlayListInfo infoSaved in this.listPLInfo)
                {
                    if (!this.OperateProgressAbortHook(MSG_RENNORIO.DB_CREATE_PL_I_ABORT))
                    {
                        this.SaveDatabase(this.database, drivePath);
                        return false;
                    }
                    count++;
                    this.UpdateProgressValue(count, infoSaved.fileName.GetString());
                    Application.DoEvents();
                    list = new PlayList(99);
                    PlayListInfo infoImported = list.Import(drivePath, infoSaved, this.contentMngrWhole);
                    // Each imported playlist gets a database entry built from its file name and
                    // category, plus a grid row for that entry.
                    this.PfmAddPlayListRow(this.database, this.PfmAddPlayList(this.database, infoImported.fileName.GetString(), infoImported.category.GetString()));
                }
                if (!this.OperateProgressAbortHook(MSG_RENNORIO.DB_CREATE_PL_I_ABORT))
                {
                    this.SaveDatabase(this.database, drivePath);
                    return false;
                }
                this.UpdateProgressValue(count, "Favorites");
                Application.DoEvents();
                list = new PlayList(99);
                info.fileName.SetString("Favorites");
                info = list.Import(drivePath, info, this.contentMngrWhole);
                if (!this.OperateProgressAbortHook(MSG_RENNORIO.DB_CREATE_PL_I_ABORT))
                {
                    this.SaveDatabase(this.database, drivePath);
                    return false;
                }
                this.UpdateProgressValue(count, "Top 40");
                Application.DoEvents();
                list = new PlayList(40);
                info.fileName.SetString("Top 40");
                info = list.Import(drivePath, info, this.contentMngrWhole);
                this.SaveDatabase(this.database, drivePath);
            }
            catch (DBFatalException)
            {
                throw;
            }
            catch (IOException)
            {
                throw;
            }
            catch (Exception exception)
            {
                DDJMessageDialog.Error(this, exception.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns false when work should stop. That happens at once if an abort is already under
        /// way, or when a cancel request is pending and the user confirms with OK, which also
        /// aborts the dialog. The pending flag is cleared before the question, so each request asks
        /// only once and answering Cancel resumes the work.
        /// </summary>
        public bool OperateProgressAbortHook(MSG_RENNORIO meesageCode)
        {
            if (this.progressAborting)
            {
                return false;
            }
            if (this.progressAbortHookLoop)
            {
                this.progressAbortHookLoop = false;
                if (DDJMessageDialog.OKCancel(this, DLG_RENNORIO.ReturnMSG(meesageCode)) == DialogResult.OK)
                {
                    this.AbortProgressDialog();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Asks whether to keep playlists across the rebuild. Yes exports them to the temporary
        /// folder under the progress dialog and returns the export result, which is also stored in
        /// exportPLSucceed. No returns true without exporting. Cancel, or any other answer, returns
        /// false.
        /// </summary>
        public bool ExportTemporaryPlayList()
        {
            bool proceed = false;
            string path = Path.Combine(this.selectedDevice.DrivePath, PlayList.tempPath);
            DialogResult result = DDJMessageDialog.YesNoCancel(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.DB_CREATE_MAINTAIN_PL));
            if (result != DialogResult.Yes)
            {
                if (result == DialogResult.No)
                {
                    proceed = true;
                }
            }
            else
            {
                this.playListMaintaining = true;
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                this.progressAbortHook = true;
                proceed = this.exportPLSucceed = this.OperateProgressDialog("Maintain Playlists", "Maintaining Playlists...", this.pfmExportTempPLDelNotExistDelegate, new object[0], this.pfmExportTempPLExportDelegate, new object[0], null, null);
            }
            return proceed;
        }

        /// <summary>
        /// First phase of the export. Removes content rows whose files no longer exist, shows
        /// collected errors, and returns playListMngrWhole.Count as the bar maximum.
        /// </summary>
        public int PfmExportTempPLDelNotExist()
        {
            this.DeleteNotExistContentAsync(this.dataViewContent.Table.Rows);
            this.DisplayErrorMsg();
            return this.playListMngrWhole.Count;
        }

        /// <summary>
        /// Writes each playlist in playListMngrWhole to the device, then Favorites and Top 40. Each
        /// exported playlist is added to listPLInfo, which PfmImportTempPLImport later walks to
        /// restore them. A confirmed cancel clears createDBAddAllFiles and returns false.
        /// </summary>
        public bool PfmExportTempPLExport()
        {
            PlayList list;
            try
            {
                string drivePath = this.selectedDevice.DrivePath;
                int count = 0;
                PlayListInfo info = new PlayListInfo();
                info.playListID = 0xffff;
                foreach (PlayListInfo infoSaved in this.playListMngrWhole)
                {
                    if (!this.OperateProgressAbortHook(MSG_RENNORIO.DB_CREATE_PL_E_ABORT))
                    {
                        this.createDBAddAllFiles = false;
                        return false;
                    }
                    count++;
                    this.UpdateProgressValue(count, infoSaved.fileName.GetString());
                    Application.DoEvents();
                    list = new PlayList(99);
                    list.Export(drivePath, infoSaved, this.contentMngrWhole);
                    // Only the playlists in playListMngrWhole are recorded here. Favorites and Top
                    // 40 are restored by name during the import, not through this list.
                    this.listPLInfo.Add(infoSaved);
                }
                if (!this.OperateProgressAbortHook(MSG_RENNORIO.DB_CREATE_PL_E_ABORT))
                {
                    this.createDBAddAllFiles = false;
                    return false;
                }
                this.UpdateProgressValue(count, "Favorites");
                Application.DoEvents();
                list = new PlayList(99);
                info.fileName.SetString("Favorites");
                list.Export(drivePath, info, this.contentMngrWhole);
                if (!this.OperateProgressAbortHook(MSG_RENNORIO.DB_CREATE_PL_E_ABORT))
                {
                    this.createDBAddAllFiles = false;
                    return false;
                }
                this.UpdateProgressValue(count, "Top 40");
                Application.DoEvents();
                list = new PlayList(40);
                info.fileName.SetString("Top 40");
                list.Export(drivePath, info, this.contentMngrWhole);
            }
            catch (DBFatalException)
            {
                throw;
            }
            catch (IOException)
            {
                throw;
            }
            catch (Exception exception)
            {
                DDJMessageDialog.Error(this, exception.Message);
            }
            return true;
        }

        /// <summary>
        /// Works like OperateProgressAbortHook but asks a three-way question. Yes clears
        /// createDBAddAllFiles and aborts, No aborts without changing that flag, and Cancel resumes
        /// the work. Returns false whenever work should stop.
        /// </summary>
        public bool PfmExportTempPLExportAbortHook()
        {
            if (this.progressAborting)
            {
                return false;
            }
            if (this.progressAbortHookLoop)
            {
                this.progressAbortHookLoop = false;
                DialogResult result = DDJMessageDialog.YesNoCancel(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.DB_CREATE_PL_E_ABORT));
                if ((result == DialogResult.Yes) || (result == DialogResult.No))
                {
                    if (result == DialogResult.Yes)
                    {
                        this.createDBAddAllFiles = false;
                    }
                    this.AbortProgressDialog();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Imports user-chosen XML or M3U playlist files onto the selected device. The guards are
        /// checked in order: OperatePLIgnoreMsg must pass, fewer than 1000 playlists may exist, and
        /// the next content ID must be at most 49999. Each failed limit shows its own message.
        /// Returns true when at least one file was imported.
        /// </summary>
        public bool ImportPlayList()
        {
            string[] filePaths;
            bool imported = false;
            if (this.OperatePLIgnoreMsg())
            {
                int count = this.dataViewPlayList.Table.Rows.Count;
                if (count < 1000)
                {
                    if (this.database.GetNextContentID() <= 49999)
                    {
                        filePaths = this.ShowFileOpenDialog("Import PlayList", false, "XML Files(*.xml)|*.xml|M3U Files(*.m3u)|*.m3u", 0);
                        if (filePaths != null)
                        {
                            int index = 0;
                            // The last-added path and ID lists start empty for each import run.
                            this.m_PathsLastAdded = new List<string>();
                            this.m_IDsLastAdded = new List<int>();
                            while (index < filePaths.Length)
                            {
                                string filePath = filePaths[index];
                                PlayList list = new PlayList(99);
                                PlayListImporter importer = new PlayListImporter();
                                // Each file gets its own PlayList and importer. A successful
                                // import selects the new row by the file name without its
                                // extension.
                                bool importedOne = this.PfmImportPlayList(list, this.selectedDevice.DrivePath, filePath, importer);
                                imported |= importedOne;
                                if (importedOne)
                                {
                                    this.SelectRowPlayList(Path.GetFileNameWithoutExtension(filePath));
                                }
                                // A pending or active cancel from one file's progress dialog skips
                                // the remaining files.
                                if (this.progressAbortHookLoop || this.progressAborting)
                                {
                                    break;
                                }
                                index++;
                            }
                            // The label panel is refreshed and the database saved once, and only
                            // if some file was imported.
                            if (imported)
                            {
                                this.UpdateContentLabelPanel(true);
                                this.SaveDatabase(this.database, this.selectedDevice.DrivePath);
                            }
                            this.playListSorting = true;    // Mono: see UpdatePLSearchCombo
                            this.dataSetPlayList.Tables["PlayListList"].AcceptChanges();
                            this.playListSorting = false;
                            this.dataSetPlayListItem.Tables["PlayListItemList"].AcceptChanges();
                            // progressMax still holds the value the last OperateProgressDialog got
                            // from method1. A value of 99 or more shows the over-99 message when
                            // the All, Last Added or Favorites tab is selected. For example, a
                            // value of 120 on the All tab shows the message.
                            if (this.progressMax >= 99)
                            {
                                switch (this.selectedPLTab)
                                {
                                    case TYPE_PLAYLIST_TAB.TAB_PN_PLAYLIST_ALL:
                                    case TYPE_PLAYLIST_TAB.TAB_PN_PLAYLIST_LAST_ADDED:
                                        DDJMessageDialog.Error(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.PL_ITEM_OVER_MAX_99));
                                        break;

                                    case TYPE_PLAYLIST_TAB.TAB_PN_PLAYLIST_FAVORITES:
                                        DDJMessageDialog.Error(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.PL_ITEM_OVER_MAX_99));
                                        break;
                                }
                            }
                            this.DisplayErrorMsg();
                        }
                    }
                    else
                    {
                        DDJMessageDialog.Error(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.CONT_OVER_MAX));
                    }
                }
                else
                {
                    DDJMessageDialog.Error(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.PL_OVER_MAX));
                }
            }
            return imported;
        }

        /// <summary>
        /// Imports one playlist file if its size fits in the free space on the destination drive
        /// and no playlist copy with the same name exists there. The content grid's data source is
        /// detached during the progress run and reattached afterwards. Returns false without any
        /// message when the importer yields no name.
        /// </summary>
        private bool PfmImportPlayList(PlayList list, string driveDest, string filePath, PlayListImporter importer)
        {
            bool imported = false;
            DriveInfo drive = new DriveInfo(driveDest);
            FileInfo file = new FileInfo(filePath);
            if (file.Length <= drive.AvailableFreeSpace)
            {
                string playListName = importer.ReadPlayList(filePath);
                if (!string.IsNullOrEmpty(playListName))
                {
                    if (!File.Exists(this.GetPlayListCopyPath(driveDest, playListName)))
                    {
                        this.CreateSystemFolder(driveDest, false);
                        this.DetachDataSourceContent();
                        this.progressAbortHook = false;
                        imported = this.OperateProgressDialog("Import PlayList", "", this.pfmReturnImportContentCountDelegate, new object[] { importer }, this.pfmAddImportedPlayListDelegate, new object[] { list, importer, playListName }, null, null);
                        this.AttachDataSourceContent();
                        // A positive NotExistFileCount shows the PL_IMP_NOT_EXIST message after
                        // the run, whether or not the import succeeded.
                        if (importer.NotExistFileCount > 0)
                        {
                            DDJMessageDialog.Error(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.PL_IMP_NOT_EXIST));
                        }
                    }
                    else
                    {
                        DDJMessageDialog.Error(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.PL_EXIST));
                    }
                }
            }
            else
            {
                DDJMessageDialog.Error(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.PL_IMP_BLANK_AREA));
            }
            return imported;
        }

        /// <summary>
        /// Copies each selected playlist to another drive. Loads that drive's database into a
        /// temporary Database, transports each row, shows collected errors, then disposes the
        /// temporary database. Returns true if any row was transported.
        /// </summary>
        public bool TransportPlayList(string driveDest)
        {
            DataGridViewCellCollection cells;
            string name;
            string category;
            bool transported = false;
            Database dbDest = new Database();
            ContentsManager manager = new ContentsManager();
            this.LoadDatabase(dbDest, driveDest);
            dbDest.GetContents(manager);
            this.m_PathsLastAdded = new List<string>();
            this.m_IDsLastAdded = new List<int>();
            foreach (DataGridViewRow row in this.dataGridPlayList.SelectedRows)
            {
                cells = row.Cells;
                // DBNull cells become empty strings so that the casts to string cannot fail.
                if (cells["Name"].Value.GetType() == typeof(DBNull))
                {
                    name = "";
                }
                else
                {
                    name = (string)cells["Name"].Value;
                }
                if (cells["CategoryFull"].Value.GetType() == typeof(DBNull))
                {
                    category = "";
                }
                else
                {
                    category = (string)cells["CategoryFull"].Value;
                }
                // The source path is built from the selected device and the row's name. The result
                // is ORed into transported, so a single success makes the whole call return true.
                transported = this.PfmTransportPlayList(dbDest, driveDest, this.GetPlayListCopyPath(this.selectedDevice.DrivePath, name), category) | transported;
            }
            this.DisplayErrorMsg();
            if (dbDest != null)
            {
                dbDest.Dispose();
            }
            return transported;
        }

        /// <summary>
        /// Transports one playlist when its copy exists on the selected device, fits in the free
        /// space on driveDest, and is not already present there. Otherwise it shows the reason and
        /// returns false. A missing source copy removes rows with no file behind them instead of
        /// showing a message.
        /// </summary>
        private bool PfmTransportPlayList(Database dB, string driveDest, string filePath, string category)
        {
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(filePath);
            DriveInfo drive = new DriveInfo(driveDest);
            FileInfo file = new FileInfo(filePath);
            string pathSrc = this.GetPlayListCopyPath(this.selectedDevice.DrivePath, fileNameWithoutExtension);
            string pathDest = this.GetPlayListCopyPath(driveDest, fileNameWithoutExtension);
            if (File.Exists(pathSrc))
            {
                if (file.Length <= drive.AvailableFreeSpace)
                {
                    if (!File.Exists(pathDest))
                    {
                        this.CreateSystemFolder(driveDest, false);
                        this.progressAbortHook = false;
                        // The playList field feeds both the count phase and the add phase. The
                        // destination database, drive, name and category go only to the add phase.
                        return this.OperateProgressDialog("Transport PlayList", "", this.pfmReturnTransportContentCountDelegate, new object[] { this.playList }, this.pfmAddTransportedPlayListDelegate, new object[] { dB, this.playList, driveDest, fileNameWithoutExtension, category }, null, null);
                    }
                    DDJMessageDialog.Error(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.PL_TRANS_ALREADY));
                }
                else
                {
                    DDJMessageDialog.Error(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.TRANS_BLANK_AREA));
                }
            }
            else
            {
                this.DeleteNotExistPlayListRow();
            }
            return false;
        }
    }
}
