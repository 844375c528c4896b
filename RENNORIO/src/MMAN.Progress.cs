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
    using Microsoft.VisualBasic.CompilerServices;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows.Forms;
    using DDJMessageDialog = BrameVo.BELVELIOMessageDialog;

    public partial class MMAN : Form
    {
        public bool OperateProgressDialog(string caption, string message, Delegate method1, object[] args1, Delegate method2, object[] args2, Delegate method3, object[] args3)
        {
            bool flag;
            object[] parameters;
            object[] objArray;
            object[] objArray2;
            object[] objArray3;
            object[] objArray4;
            object[] objArray5;
            object[] args;
            flag = false;
            try
            {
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
                progressDlg.Show(this);
                progressDlg.Title = caption;
                progressDlg.Message = message;
                progressDlg.ProgressStyle = ProgressBarStyle.Marquee;
                if (method1 != null)
                {
                    this.progressMax = Conversions.ToInteger(base.Invoke(method1, args1));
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
                flag = false;
                ApplicationLog.Trace.WriteLine(exception.Message);
            }
            try
            {
                if (!this.progressAborting)
                {
                    this.progressCurVal = 0;
                    objArray3 = new object[] { "Processing files..." };
                    progressDlg.Invoke(this.setProgressMessageDelegate, objArray3);
                    objArray4 = new object[] { ProgressBarStyle.Continuous };
                    progressDlg.Invoke(this.setProgressStyleDelegate, objArray4);
                    objArray5 = new object[] { this.progressMax };
                    progressDlg.Invoke(this.setProgressMaxDelegate, objArray5);
                    args = new object[] { this.progressCurVal };
                    progressDlg.Invoke(this.setProgressMinDelegate, args);
                    parameters = new object[] { this.progressCurVal };
                    progressDlg.Invoke(this.setProgressValueDelegate, parameters);
                    if (method2 != null)
                    {
                        flag = Conversions.ToBoolean(base.Invoke(method2, args2));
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
                flag = false;
                ApplicationLog.Trace.WriteLine(exception.Message);
            }
            try
            {
                if (!this.allowCloseProgress)
                {
                    objArray2 = new object[] { "Saving database..." };
                    progressDlg.Invoke(this.setProgressMessageDelegate, objArray2);
                    objArray = new object[] { ProgressBarStyle.Marquee };
                    progressDlg.Invoke(this.setProgressStyleDelegate, objArray);
                }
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
                flag = false;
                ApplicationLog.Trace.WriteLine(exception.Message);
            }
            this.allowCloseProgress = true;
            if ((progressDlg != null) && progressDlg.Visible)
            {
                progressDlg.Invoke(this.closeProgressDelegate);
            }
            return flag;
        }

        public void PfmOperateProgressDlgAbort()
        {
            this.buttonProgressDlgAbort_Click(progressDlg, null);
            this.allowCloseProgress = true;
            if ((progressDlg != null) && progressDlg.Visible)
            {
                progressDlg.Invoke(this.closeProgressDelegate);
            }
        }

        public bool PfmAddContentsEnum(Database dB, ContentsManager mngr, string driveDest)
        {
            bool flag;
            int i;
            int totalCount = mngr.Count;
            int tagCountup = 0;
            flag = false;
            try
            {
                this.CreateSystemFolder(driveDest, false);
                for (i = 0; i < this.fileManager.Count; i++)
                {
                    if (!this.OperateProgressAbortHook(MSG_RENNORIO.DB_CREATE_CONT_ABORT))
                    {
                        this.playListMaintaining = false;
                        break;
                    }
                    int curTotalCount = mngr.Count;
                    this.UpdateProgressValue(tagCountup, this.fileManager[i]);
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
                    else if (mngr.Count >= 0xc350)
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
                flag = true;
            }
            this.SaveDatabase(dB, driveDest);
            this.DisplayErrorMsg();
            return flag;
        }

        public bool PfmAddContentsEnumEx(Database dB, ContentsManager mngr, string driveDest)
        {
            bool flag;
            int i;
            int totalCount = mngr.Count;
            int tagCountup = 0;
            flag = false;
            try
            {
                this.CreateSystemFolder(driveDest, false);
                for (i = 0; i < this.fileManager.Count; i++)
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
                    else if (mngr.Count >= 0xc350)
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
                flag = true;
            }
            this.DisplayErrorMsg();
            return flag;
        }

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

        private static void DeleteProgress()
        {
            if (progressDlg != null)
            {
                progressDlg.Dispose();
            }
            progressDlg = null;
        }

        private void comboPlayListSearch_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SearchPlayList();
        }

        private void comboPlayListSearch_TextUpdate(object sender, EventArgs e)
        {
            this.SearchPlayList();
        }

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

        public bool SelectRowPlayList(string fileName)
        {
            IEnumerator enumerator;
            DataGridViewRow current;
            bool flag = false;
            if (fileName != null)
            {
                enumerator = ((IEnumerable)this.dataGridPlayList.Rows).GetEnumerator();
                while (enumerator.MoveNext())
                {
                    current = (DataGridViewRow)enumerator.Current;
                    if (current.Cells["Name"].Value.ToString().Equals(fileName, StringComparison.OrdinalIgnoreCase))
                    {
                        this.dataGridPlayList.CurrentCell = current.Cells["Name"];
                        flag = true;
                        break;
                    }
                }
            }
            return flag;
        }

        public DataGridViewRow GetRowPlayList(string fileName)
        {
            IEnumerator enumerator;
            DataGridViewRow current;
            if (fileName != null)
            {
                enumerator = ((IEnumerable)this.dataGridPlayList.Rows).GetEnumerator();
                while (enumerator.MoveNext())
                {
                    current = (DataGridViewRow)enumerator.Current;
                    if (current.Cells["Name"].Value.ToString().Equals(fileName, StringComparison.OrdinalIgnoreCase))
                    {
                        return current;
                    }
                }
            }
            return null;
        }

        public bool ImportTemporaryPlayList()
        {
            object[] objArray2;
            object[] args = new object[0];
            objArray2 = new object[0];
            this.progressAbortHook = true;
            return this.OperateProgressDialog("Recover Playlists", "Recovering Playlists...", this.pfmImportTempPLReturnCountDelegate, args, this.pfmImportTempPLImportDelegate, objArray2, null, null);
        }

        public int PfmImportTempPLReturnCount()
        {
            return this.listPLInfo.Count;
        }

        public bool PfmImportTempPLImport()
        {
            PlayListInfo current;
            PlayList list;
            IEnumerator enumerator;
            try
            {
                string drivePath = this.selectedDevice.DrivePath;
                int num = 0;
                PlayListInfo info = new PlayListInfo();
                info.playListID = 0xffff;
                enumerator = this.listPLInfo.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    current = (PlayListInfo)enumerator.Current;
                    if (!this.OperateProgressAbortHook(MSG_RENNORIO.DB_CREATE_PL_I_ABORT))
                    {
                        this.SaveDatabase(this.database, drivePath);
                        return false;
                    }
                    num++;
                    this.UpdateProgressValue(num, current.fileName.GetString());
                    Application.DoEvents();
                    list = new PlayList(0x63);
                    current = list.Import(drivePath, current, this.contentMngrWhole);
                    this.PfmAddPlayListRow(this.database, this.PfmAddPlayList(this.database, current.fileName.GetString(), current.category.GetString()));
                }
                if (!this.OperateProgressAbortHook(MSG_RENNORIO.DB_CREATE_PL_I_ABORT))
                {
                    this.SaveDatabase(this.database, drivePath);
                    return false;
                }
                this.UpdateProgressValue(num, "Favorites");
                Application.DoEvents();
                list = new PlayList(0x63);
                info.fileName.SetString("Favorites");
                info = list.Import(drivePath, info, this.contentMngrWhole);
                if (!this.OperateProgressAbortHook(MSG_RENNORIO.DB_CREATE_PL_I_ABORT))
                {
                    this.SaveDatabase(this.database, drivePath);
                    return false;
                }
                this.UpdateProgressValue(num, "Top 40");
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

        public bool ExportTemporaryPlayList()
        {
            bool flag = false;
            bool flag2;
            string path = Path.Combine(this.selectedDevice.DrivePath, PlayList.tempPath);
            object[] objArray2;
            object[] args = new object[0];
            objArray2 = new object[0];
            DialogResult result = DDJMessageDialog.YesNoCancel(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.DB_CREATE_MAINTAIN_PL));
            if (result != DialogResult.Yes)
            {
                if (result == DialogResult.No)
                {
                    flag = true;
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
                flag = flag2 = this.OperateProgressDialog("Maintain Playlists", "Maintaining Playlists...", this.pfmExportTempPLDelNotExistDelegate, args, this.pfmExportTempPLExportDelegate, objArray2, null, null);
                this.exportPLSucceed = flag2;
            }
            return flag;
        }

        public int PfmExportTempPLDelNotExist()
        {
            this.DeleteNotExistContentAsync(this.dataViewContent.Table.Rows);
            this.DisplayErrorMsg();
            return this.playListMngrWhole.Count;
        }

        public bool PfmExportTempPLExport()
        {
            PlayList list;
            PlayListInfo info2;
            IEnumerator enumerator;
            try
            {
                string drivePath = this.selectedDevice.DrivePath;
                int num = 0;
                PlayListInfo info = new PlayListInfo();
                info.playListID = 0xffff;
                enumerator = this.playListMngrWhole.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    info2 = (PlayListInfo)enumerator.Current;
                    if (!this.OperateProgressAbortHook(MSG_RENNORIO.DB_CREATE_PL_E_ABORT))
                    {
                        this.createDBAddAllFiles = false;
                        return false;
                    }
                    num++;
                    this.UpdateProgressValue(num, info2.fileName.GetString());
                    Application.DoEvents();
                    list = new PlayList(0x63);
                    list.Export(drivePath, info2, this.contentMngrWhole);
                    this.listPLInfo.Add(info2);
                }
                if (!this.OperateProgressAbortHook(MSG_RENNORIO.DB_CREATE_PL_E_ABORT))
                {
                    this.createDBAddAllFiles = false;
                    return false;
                }
                this.UpdateProgressValue(num, "Favorites");
                Application.DoEvents();
                list = new PlayList(0x63);
                info.fileName.SetString("Favorites");
                list.Export(drivePath, info, this.contentMngrWhole);
                if (!this.OperateProgressAbortHook(MSG_RENNORIO.DB_CREATE_PL_E_ABORT))
                {
                    this.createDBAddAllFiles = false;
                    return false;
                }
                this.UpdateProgressValue(num, "Top 40");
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

        public bool ImportPlayList()
        {
            int num2;
            string[] strArray;
            bool flag = false;
            if (this.OperatePLIgnoreMsg())
            {
                int count = this.dataViewPlayList.Table.Rows.Count;
                if (count < 0x3e8)
                {
                    if (this.database.GetNextContentID() <= 0xc34f)
                    {
                        strArray = this.ShowFileOpenDialog("Import PlayList", false, "XML Files(*.xml)|*.xml|M3U Files(*.m3u)|*.m3u", 0);
                        if (strArray != null)
                        {
                            num2 = 0;
                            this.m_PathsLastAdded = new List<string>();
                            this.m_IDsLastAdded = new List<int>();
                            while (num2 < strArray.Length)
                            {
                                bool flag2;
                                string filePath = strArray[num2];
                                PlayList list = new PlayList(0x63);
                                PlayListImporter importer = new PlayListImporter();
                                int num = this.contentMngrWhole.Count;
                                flag2 = this.PfmImportPlayList(list, this.selectedDevice.DrivePath, filePath, importer);
                                flag |= flag2;
                                if (flag2)
                                {
                                    this.SelectRowPlayList(Path.GetFileNameWithoutExtension(filePath));
                                }
                                if (this.progressAbortHookLoop || this.progressAborting)
                                {
                                    break;
                                }
                                num2++;
                            }
                            if (flag)
                            {
                                this.UpdateContentLabelPanel(true);
                                this.SaveDatabase(this.database, this.selectedDevice.DrivePath);
                            }
                            this.playListSorting = true;    // Mono: see UpdatePLSearchCombo
                            this.dataSetPlayList.Tables["PlayListList"].AcceptChanges();
                            this.playListSorting = false;
                            this.dataSetPlayListItem.Tables["PlayListItemList"].AcceptChanges();
                            if (this.progressMax >= 0x63)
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
            return flag;
        }

        private bool PfmImportPlayList(PlayList list, string driveDest, string filePath, PlayListImporter importer)
        {
            object[] objArray;
            string lastError;
            object[] objArray2;
            bool flag = false;
            DriveInfo info = new DriveInfo(driveDest);
            FileInfo info2 = new FileInfo(filePath);
            if (info2.Length <= info.AvailableFreeSpace)
            {
                lastError = importer.ReadPlayList(filePath);
                if (!string.IsNullOrEmpty(lastError))
                {
                    if (!File.Exists(this.GetPlayListCopyPath(driveDest, lastError)))
                    {
                        this.CreateSystemFolder(driveDest, false);
                        this.DetachDataSourceContent();
                        objArray2 = new object[] { importer };
                        objArray = new object[] { list, importer, lastError };
                        this.progressAbortHook = false;
                        flag = this.OperateProgressDialog("Import PlayList", "", this.pfmReturnImportContentCountDelegate, objArray2, this.pfmAddImportedPlayListDelegate, objArray, null, null);
                        this.AttachDataSourceContent();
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
            return flag;
        }

        public bool TransportPlayList(string driveDest)
        {
            Database database;
            DataGridViewCellCollection cells;
            string str;
            string str2;
            IEnumerator enumerator;
            bool flag = false;
            database = new Database();
            ContentsManager manager = new ContentsManager();
            this.LoadDatabase(database, driveDest);
            database.GetContents(manager);
            this.m_PathsLastAdded = new List<string>();
            this.m_IDsLastAdded = new List<int>();
            enumerator = this.dataGridPlayList.SelectedRows.GetEnumerator();
            while (enumerator.MoveNext())
            {
                cells = ((DataGridViewRow)enumerator.Current).Cells;
                if (cells["Name"].Value.GetType() == typeof(DBNull))
                {
                    str = "";
                }
                else
                {
                    str = (string)cells["Name"].Value;
                }
                if (cells["CategoryFull"].Value.GetType() == typeof(DBNull))
                {
                    str2 = "";
                }
                else
                {
                    str2 = (string)cells["CategoryFull"].Value;
                }
                string category = str2;
                flag = this.PfmTransportPlayList(database, driveDest, this.GetPlayListCopyPath(this.selectedDevice.DrivePath, str), category) | flag;
            }
            this.DisplayErrorMsg();
            if (database != null)
            {
                database.Dispose();
            }
            return flag;
        }

        private bool PfmTransportPlayList(Database dB, string driveDest, string filePath, string category)
        {
            object[] objArray;
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(filePath);
            object[] objArray2;
            DriveInfo info = new DriveInfo(driveDest);
            FileInfo info2 = new FileInfo(filePath);
            string str = this.GetPlayListCopyPath(this.selectedDevice.DrivePath, fileNameWithoutExtension);
            string path = this.GetPlayListCopyPath(driveDest, fileNameWithoutExtension);
            if (File.Exists(str))
            {
                if (info2.Length <= info.AvailableFreeSpace)
                {
                    if (!File.Exists(path))
                    {
                        this.CreateSystemFolder(driveDest, false);
                        objArray2 = new object[] { this.playList };
                        objArray = new object[] { dB, this.playList, driveDest, fileNameWithoutExtension, category };
                        this.progressAbortHook = false;
                        return this.OperateProgressDialog("Transport PlayList", "", this.pfmReturnTransportContentCountDelegate, objArray2, this.pfmAddTransportedPlayListDelegate, objArray, null, null);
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
