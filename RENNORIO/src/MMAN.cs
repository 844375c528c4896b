/*
 * Runs the main window that manages a selected device's music database, content list, playlists
 * and playback panel. The constructor binds each delegate field to its same-named method, stores
 * the edit-box handlers and loads the settings. It then adds the player panel and prepares the
 * data sets and grids. On load, the window restores its saved bounds, binds the grids with the
 * device grid last, and restores the previous device and playlist. It then starts a background
 * device-watch thread. Closing reverses this: GetConfigParams gathers the values to save and
 * detaches the grids, and Dispose stops the watch flag and releases the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Resources;
using System.Xml.Serialization;
using System.Media;
using DDJDevice;
using NorreZo;
using BrameVo;
using DDJString;
using GarriZo;
using DDJProgressDlg;
using DDJID3TagEditDlg;
using GarvoNix;
using LanveRex;
using GarvoNixPrinter;
using DDJDatabase;
using DDJContents;
using DDJFileNameListDlg;
using DDJAutoBPM;
using JalreLor;
using DDJMessageDialog = BrameVo.BELVELIOMessageDialog;

namespace RENNORIO
{
    /*! \brief  RENNORIOメインクラス\n
     * ・対象デバイス選択戒述\n
     * ・コンテンツリストView表示戒述\n
     * ・プレイリストChange、リストView表示戒述\n
     * ・再生コントリール戒述\n
     * ・LED、LCD表示戒述\n
     */
    public partial class MMAN : Form
    {
        /*! \brief プログレスBar
         */
        private static ProgressDlg     progressDlg = null;
        /*! \brief ID3TAG編集クラス
         */
        private static ID3TagEditDlg   iD3TagDlg   = null;

        /*
         *  UpdateCurDevice用関数Delegate
         */
        private delegate int        PfmUpdateCurDevDelegate();
        /*
         *  UpdateCheckDevice用関数Delegate
         */
        private delegate void       CheckDeviceDelegate();
        /*
         *  UpdateAddContentsEnum用関数Delegate
         */
        private delegate bool       PfmAddContentsEnumDelegate(Database dB, ContentsManager mngr, string driveDest);
        /*
         *  UpdateAddContentsEnumEx用関数Delegate
         */
        private delegate bool       PfmAddContentsEnumExDelegate(Database dB, ContentsManager mngr, string driveDest);
        /*
         *  PfmAnalyzeUpdateBPM用関数Delegate
         */
        private delegate bool       PfmAnalyzeUpdateBPMDelegate(AutoBPMLib aBPM);
        /*
         *  PfmReturnAutoBPMCount用関数Delegate
         */
        private delegate int        PfmReturnAutoBPMCountDelegate();
        /*
         *  PfmAddTransportedPlayList用関数Delegate
         */
        private delegate bool       PfmAddTransportedPlayListDelegate(Database dB, PlayList listSrc, string driveDest,
            string fileName, string category);
        /*
         *  PfmAddImportedPlayListDelegate用関数Delegate
         */
        private delegate bool       PfmAddImportedPlayListDelegate(PlayList list, PlayListImporter importer, string fileName);
        /// <summary>
        /// Delegate types that each carry one value for the progress dialog: its maximum, message,
        /// minimum, owner, style or title.
        /// </summary>
        private delegate void       SetProgressMaxDelegate(int max);
        private delegate void       SetProgressMessageDelegate(string message);
        private delegate void       SetProgressMinDelegate(int min);
        private delegate void       SetProgressOwnerDelegate(MMAN owner);
        private delegate void       SetProgressStyleDelegate(ProgressBarStyle style);
        private delegate void       SetProgressTitleDelegate(string title);
        /*
         *  SetProgressDelegate用関数Delegate
         */
        private delegate void       SetProgressValueDelegate(int val);
        /*
         *  PfmReturnAutoImportContentCount用関数Delegate
         */
        private delegate int        PfmReturnImportContentCountDelegate(PlayListImporter importer);
        /*
         *  PfmReturnTransportContentCount用関数Delegate
         */
        private delegate int        PfmReturnTransportContentCountDelegate(PlayList listSrc);
        /*
         *  PfmUpdateRelation用関数Delegate
         */
        private delegate int        UpdateRelationDelegate(Database dB, string driveDest);
        /*
         *  PfmPrintOut用関数Delegate
         */
        private delegate int        PrintOutDelegate(PlayList list);
        /*
         *  FileCopyBackup用関数Delegate
         */
        private delegate int        PfmCopyBackupFilesDelegate(string pathDrive, string pathDest);
        /*
         *  FileCopyRestore用関数Delegate
         */
        private delegate int        PfmCopyRestoreFilesDelegate(string pathDrive, string pathSrc);
        /*
         *  ExportTempPLWithCheck用関数Dlegate
         */
        private delegate int        PfmExportTempPLDelNotExistDelegate();
        /*
         *  ExportTempPLWithoutCheck用関数Dlegate
         */
        private delegate bool       PfmExportTempPLExportDelegate();
        /*
         *  PfmImportTempPLWithCheck用関数Dlegate
         */
        private delegate bool       PfmImportTempPLImportDelegate();
        /*
         *  PfmImportTempPLReturnCount用関数Dlegate
         */
        private delegate int        PfmImportTempPLReturnCountDelegate();
        /*
         *  DeleteProgress用関数Dlegate
         */
        private delegate void       DeleteProgressDelegate();
        /*
         *  CloseProgress用関数Dlegate
         */
        private delegate void       CloseProgressDelegate();
        /// <summary>
        /// Takes a directory depth, the paths to enumerate and a key string, and returns an int;
        /// the constructor binds it to EnumFilesAsync.
        /// </summary>
        private delegate int        EnumFilesAsyncDelegate(int dirDepth, string[] paths, string key);

        /*
         *  関数Delegateのインスタンス(コンストラクタで同名のメソッドに結び付ける)
         */
        private PfmUpdateCurDevDelegate                 pfmUpdateCurDevDelegate;
        /// <summary>
        /// Each field below holds a delegate instance created once in the constructor, so every
        /// later call reuses the same bound method instead of building a new delegate.
        /// </summary>
        private CheckDeviceDelegate                     checkDeviceDelegate;
        private PfmAddContentsEnumDelegate              pfmAddContentsEnumDelegate;
        private PfmAddContentsEnumExDelegate            pfmAddContentsEnumExDelegate;
        private PfmAnalyzeUpdateBPMDelegate             pfmAnalyzeUpdateBPMDelegate;
        private PfmReturnAutoBPMCountDelegate           pfmReturnAutoBPMCountDelegate;
        private PfmAddTransportedPlayListDelegate       pfmAddTransportedPlayListDelegate;
        private PfmAddImportedPlayListDelegate          pfmAddImportedPlayListDelegate;
        private SetProgressMaxDelegate                  setProgressMaxDelegate;
        private SetProgressMessageDelegate              setProgressMessageDelegate;
        private SetProgressMinDelegate                  setProgressMinDelegate;
        private SetProgressStyleDelegate                setProgressStyleDelegate;
        private SetProgressValueDelegate                setProgressValueDelegate;
        private PfmReturnImportContentCountDelegate     pfmReturnImportContentCountDelegate;
        private PfmReturnTransportContentCountDelegate  pfmReturnTransportContentCountDelegate;
        private UpdateRelationDelegate                  updateRelationDelegate;
        private PrintOutDelegate                        printOutDelegate;
        private PfmCopyBackupFilesDelegate              pfmCopyBackupFilesDelegate;
        private PfmCopyRestoreFilesDelegate             pfmCopyRestoreFilesDelegate;
        private PfmExportTempPLDelNotExistDelegate      pfmExportTempPLDelNotExistDelegate;
        private PfmExportTempPLExportDelegate           pfmExportTempPLExportDelegate;
        private PfmImportTempPLImportDelegate           pfmImportTempPLImportDelegate;
        private PfmImportTempPLReturnCountDelegate      pfmImportTempPLReturnCountDelegate;
        private CloseProgressDelegate                   closeProgressDelegate;
        private EnumFilesAsyncDelegate                  enumFilesAsyncDelegate;

        /*! \brief 編集中セルのテキストボックス用イベント
         */
        private EventHandler            eventValidTextChanged;
        /// <summary>
        /// TextChanged and KeyPress handlers come in pairs for three kinds of input (valid-only,
        /// file-name-only and number-only). Keeping one instance of each lets the same delegate be
        /// attached to an editing text box and later removed from it.
        /// </summary>
        private KeyPressEventHandler    eventValidKeyPress;
        private EventHandler            eventFileNameTextChanged;
        private KeyPressEventHandler    eventFileNameKeyPress;
        private EventHandler            eventNumberTextChanged;
        private KeyPressEventHandler    eventNumberKeyPress;

        /*! \brief 設定ファイル
         */
        private Config                  config;
        /*! \brief データベース
         */
        private Database                database            = new Database();
        /*! \brief デバイス管理、選択中のデバイス
         */
        private DeviceManager           deviceManager       = new DeviceManager();
        /// <summary>
        /// Null while no device is chosen; GetConfigParams then saves an empty device path, and
        /// EjectWithoutMessage resets it to null.
        /// </summary>
        private Device                  selectedDevice      = null;
        private DriveInfo[]             drives;
        /*! \brief 全コンテンツ、プレイリストのコンテンツ
         */
        private ContentsManager         contentMngrWhole    = new ContentsManager();
        /// <summary>
        /// Kept apart from contentMngrWhole, so the selected playlist's contents are held
        /// separately from the full content set.
        /// </summary>
        private ContentsManager         contentMngrPlayList = new ContentsManager();
        /*! \brief 選択中のプレイリスト、全プレイリスト情報
         */
        private PlayList                playList            = null;
        private PlayListInfoManager     playListMngrWhole   = new PlayListInfoManager();
        private List<PlayListInfo>      listPLInfo          = new List<PlayListInfo>();
        /*! \brief プレイヤーパネル
         */
        private PlayerPanel             playerPanel;
        /*! \brief 再生中のコンテンツ
         */
        private Content                 contentPlayTrack    = null;
        /// <summary>
        /// Play-state fields start as "no track": null contents and rows, an empty name, and -1 for
        /// both track indexes, since 0 would be a real first row.
        /// </summary>
        private Content                 contentModifying    = null;
        private string                  namePlayTrack       = "";
        private int                     indexPlayTrack      = -1;
        private int                     lastPlayTrack       = -1;
        private DataRowView             viewPlayTrack       = null;
        private DataRow                 rowPlayTrackContent = null;
        /*! \brief ファイル列挙、印刷
         */
        private FileManager             fileManager         = new FileManager();
        private PlayListPrinter         printer             = null;
        /// <summary>
        /// Paths and database IDs of the most recently added files; the two counters start at zero.
        /// </summary>
        private List<string>            m_PathsLastAdded    = new List<string>();
        private List<int>               m_IDsLastAdded      = new List<int>();
        private int                     sumEnumFiles        = 0;
        private int                     sumEnumFolders      = 0;
        /*! \brief エラー情報
         */
        private List<MMANErrorCode>     errorMsgCodes       = new List<MMANErrorCode>();
        private int                     errorMsgBorder      = 0;
        /*! \brief プログレス
         */
        private int                     progressMax         = 0;
        /// <summary>
        /// Progress state: the range value and the current position, plus flags for an abort in
        /// progress, abort hooks and whether the progress dialog may be closed.
        /// </summary>
        private int                     progressCurVal      = 0;
        private bool                    progressAborting    = false;
        private bool                    progressAbortHook   = false;
        private bool                    progressAbortHookLoop = false;
        private bool                    allowCloseProgress  = false;
        /*! \brief スレッド
         */
        private System.Threading.Thread threadDeviceWatch   = null;
        /// <summary>
        /// Worker threads, each paired with a running flag below; deviceThreadRunning is set true
        /// just before the watch thread starts in MMAN_Load and cleared by EjectWithoutMessage.
        /// </summary>
        private System.Threading.Thread threadDelNotExist   = null;
        private System.Threading.Thread threadRefreshAALDB  = null;
        private bool                    deviceThreadRunning = false;
        private bool                    notExistThreadRunning = false;
        private bool                    refAALDBThreadRunning = false;
        private bool                    retRefAALDB         = false;
        /*! \brief 処理中フラグ
         */
        private bool                    databaseUpdating    = false;
        /// <summary>
        /// Busy flags, one per long operation, all false at start.
        /// </summary>
        private bool                    createDBAddAllFiles = false;
        private bool                    createDBClearing    = false;
        private bool                    playListMaintaining = false;
        private bool                    exportPLSucceed     = false;
        private bool                    playListImporting   = false;
        private bool                    playListModifying   = false;
        private bool                    playListSorting     = false;
        private bool                    pLItemUpdating      = false;
        private bool                    BPMAnalyzing        = false;
        private int                     lastID3DlgBPM       = 0;
        /*! \brief プレイリストタブ、プレイリスト名の編集
         */
        private TYPE_PLAYLIST_TAB       selectedPLTab       = TYPE_PLAYLIST_TAB.TAB_PLAYLIST;
        /// <summary>
        /// Set to labelTabPlayList in the constructor, which matches the default value of
        /// selectedPLTab.
        /// </summary>
        private Label                   lastLabelTab;
        private string                  lastPLName          = "";
        private string                  validText           = "";
        private string                  selectedComboPLOld  = "";
        private int                     selectedCellOldPLID = 0;
        /// <summary>
        /// Remembers the previously selected device cell; null until one is recorded.
        /// </summary>
        private DataGridViewCell        selectedCellOldDevice = null;
        private Control                 editBoxDGPlayList   = null;
        private string                  sortKeyPlayList     = "";
        /*! \brief ドラッグ元
         */
        private DataGridView            dragParent          = null;
        /*! \brief ウィンドウ位置、サイズ
         */
        private System.Drawing.Point    formPoint;
        /// <summary>
        /// Window bounds to persist. MMAN_Load copies them from the live form, and GetConfigParams
        /// writes these fields, not the live Location and Size, into the settings.
        /// </summary>
        private System.Drawing.Size     formSize;

        /*! \brief コンストラクタ\n
         * 画面部品、関数Delegate、編集用イベント、設定、プレイヤーパネル、一覧のデータを準備する\n
         */
        public MMAN()
        {
            // Must run first: every later step uses designer-created controls such as
            // splitContainer1, dataGridDevice and labelTabPlayList.
            InitializeComponent();

            // 関数Delegate
            pfmUpdateCurDevDelegate                 = PfmUpdateCurDev;
            checkDeviceDelegate                     = CheckDevice;
            pfmAddContentsEnumDelegate              = PfmAddContentsEnum;
            pfmAddContentsEnumExDelegate            = PfmAddContentsEnumEx;
            pfmAnalyzeUpdateBPMDelegate             = PfmAnalyzeUpdateBPM;
            pfmReturnAutoBPMCountDelegate           = PfmReturnAutoBPMCount;
            pfmAddTransportedPlayListDelegate       = PfmAddTransportedPlayList;
            pfmAddImportedPlayListDelegate          = PfmAddImportedPlayList;
            setProgressMaxDelegate                  = SetProgressMax;
            setProgressMessageDelegate              = SetProgressMessage;
            setProgressMinDelegate                  = SetProgressMin;
            setProgressStyleDelegate                = SetProgressStyle;
            setProgressValueDelegate                = SetProgressValue;
            pfmReturnImportContentCountDelegate     = PfmReturnImportContentCount;
            pfmReturnTransportContentCountDelegate  = PfmReturnTransportContentCount;
            updateRelationDelegate                  = UpdateRelation;
            printOutDelegate                        = PrintOut;
            pfmCopyBackupFilesDelegate              = PfmCopyBackupFiles;
            pfmCopyRestoreFilesDelegate             = PfmCopyRestoreFiles;
            pfmExportTempPLDelNotExistDelegate      = PfmExportTempPLDelNotExist;
            pfmExportTempPLExportDelegate           = PfmExportTempPLExport;
            pfmImportTempPLImportDelegate           = PfmImportTempPLImport;
            pfmImportTempPLReturnCountDelegate      = PfmImportTempPLReturnCount;
            closeProgressDelegate                   = CloseProgress;
            // After this line every delegate field declared above is bound, so none is null when
            // it is used later.
            enumFilesAsyncDelegate                  = EnumFilesAsync;

            // 編集中セルのテキストボックス用イベント
            eventValidTextChanged       = textValidOnlyType_TextChanged;
            // Only the handler instances are created here; nothing is attached until a cell edit
            // begins.
            eventValidKeyPress          = textValidOnlyType_KeyPress;
            eventFileNameTextChanged    = textFileNameOnlyType_TextChanged;
            eventFileNameKeyPress       = textFileNameOnlyType_KeyPress;
            eventNumberTextChanged      = textNumberOnlyType_TextChanged;
            eventNumberKeyPress         = textNumberOnlyType_KeyPress;

            // 設定の読み込み(無ければ既定値)
            config = new Config();
            // The ConfigParams type is passed so the loaded object can be cast back to
            // ConfigParams in MMAN_Load and GetConfigParams; a different type would make those
            // casts throw.
            config.Load(typeof(ConfigParams));

            // プレイヤーパネル
            playerPanel = new PlayerPanel();
            // The panel is placed in the right-hand split area before PreparePlayerPanel runs, so
            // that method works on a panel that is already hosted.
            this.splitContainer1.Panel2.Controls.Add(playerPanel);
            PreparePlayerPanel();

            // タブ
            lastLabelTab = labelTabPlayList;

            // デバイスのドラッグ開始位置
            this.dataGridDevice.MouseDown += dataGridDevice_MouseDownForDrag;

            // 一覧のデータ
            PrepareDataSet();
            // The device grid is prepared here but only bound to its data in MMAN_Load, after the
            // other grids.
            PrepareDataGridDevice();
            AttachButtonWrapper();
        }

        /*! \brief 起動時の処理\n
         * ウィンドウの位置とサイズ、一覧を設定し、デバイス監視を開始して、前回のデバイスとプレイリストを選ぶ\n
         */
        private void MMAN_Load(object sender, EventArgs e)
        {
            // The same settings object is read here and written back in GetConfigParams, so
            // changes made to it are the ones that get saved.
            ConfigParams configParams = (ConfigParams)config.configParams;
            // Size.IsEmpty is true only when width and height are both 0. On a first run with no
            // saved size, the window therefore keeps its designer position and size; a saved size
            // of 1024x768 takes the branch.
            if (!configParams.FormSize.IsEmpty)
            {
                // Without Manual, the form's start position rule would override the Location
                // assigned next.
                this.StartPosition = FormStartPosition.Manual;
                this.Location = configParams.FormPoint;
                this.Size = configParams.FormSize;
            }
            // Bounds are recorded after the optional restore, so an unchanged window saves back
            // exactly what it loaded.
            formPoint = this.Location;
            formSize = this.Size;

            // デバイスの選択で一覧を更新するので、デバイスは最後
            AttachDataSourceContent();
            AttachDataSourcePlayList();
            AttachDataSourcePlayListItem();
            // Binding the device grid last means that when its selection change loads a database,
            // the content and playlist grids are already bound and can be filled.
            AttachDataSourceDevice();

            // 前回のデバイス(選択の変更でデータベースを読み込む)
            SetConfigParamsDGVSelDev();
            // CurrentRow is null when the device grid has no rows, for example when no saved
            // device is present, so there is nothing to highlight.
            if (dataGridDevice.CurrentRow != null)
            {
                dataGridDevice.CurrentRow.Selected = true;
            }
            // 前回のプレイリスト
            SetConfigParamsDGVSelPL();

            // デバイス監視
            deviceThreadRunning = true;
            // As a background thread it does not keep the process alive after the main window
            // closes.
            threadDeviceWatch = new System.Threading.Thread(CheckDeviceDoWork);
            threadDeviceWatch.IsBackground = true;
            threadDeviceWatch.Start();

            // Runs after the device and playlist are restored, so button states reflect that
            // selection.
            UpdateButtonEnableState();
        }

        /*! \brief 保存する設定値(列幅、選択中のデバイスとプレイリスト、ウィンドウの位置とサイズ)\n
         */
        public ConfigParams GetConfigParams()
        {
            ConfigParams configParams = (ConfigParams)config.configParams;
            // An empty string records that no device was selected.
            configParams.SelectDevice = (selectedDevice != null) ? selectedDevice.DrivePath : "";
            // The "is string" test is false for null and DBNull cell values, so a missing
            // selection or an empty name cell is saved as an empty string rather than throwing on
            // the cast.
            configParams.SelectPlayList = (dataGridPlayList.CurrentRow != null && dataGridPlayList.CurrentRow.Cells["Name"].Value is string)
                ? (string)dataGridPlayList.CurrentRow.Cells["Name"].Value : "";
            // the window is closing: detaching the grids keeps their column widths in the settings
            DetachDataSourceContent();
            DetachDataSourcePlayList();
            DetachDataSourcePlayListItem();
            // These are the bounds held in formPoint and formSize, not read from the form at this
            // moment.
            configParams.FormPoint = formPoint;
            configParams.FormSize = formSize;
            return configParams;
        }

        /*! \brief 確認なしで選択中のデバイスを切り離す(データベースを閉じる)\n
         */
        private void EjectWithoutMessage()
        {
            // The flag is cleared before the database is released, so the watch loop is told to
            // stop before its device goes away.
            deviceThreadRunning = false;
            // The null check makes a second call harmless: the database is already null, so
            // Dispose is not called twice.
            if (database != null)
            {
                database.Dispose();
                database = null;
            }
            selectedDevice = null;
        }

        /*! \brief 関連付きコンテンツ削除時、コンテンツリストから該当行を削除する\n
         * 引数：row 削除対象の行\n
         * 返数：bool型、コンテンツリストから削除した場合true\n
         */
        private bool PfmDeleteContentWithRelDelete(System.Data.DataRow row)
        {
            // Reads the key before the search; the cast throws if MT_DB_ID holds DBNull.
            bool retDel = false;
            int delCode = (int)row["MT_DB_ID"];
            // Finds the first ContentList row with the same MT_DB_ID as the given row.
            foreach (DataRow rowTmp in dataSetContent.Tables["ContentList"].Rows)
            {
                if((int)rowTmp["MT_DB_ID"] == delCode)
                {
                    // Delete followed by AcceptChanges removes the row from the table at once.
                    // Because this changes the Rows collection, the loop must break straight away,
                    // or the next foreach step would throw.
                    rowTmp.Delete();
                    dataSetContent.Tables["ContentList"].AcceptChanges();
                    retDel = true;
                    break;
                }
            }

            // The given row is deleted whether or not a match was found in ContentList; only the
            // return value shows whether the list changed.
            row.Delete();

            return retDel;
        }
        
        /*! \brief 関連付きコンテンツ削除後の処理\n
         * 引数：numContentOld 削除前のコンテンツ数\n
         * 返数：bool型、コンテンツ数が変化した場合true\n
         */
        private bool DeleteContentWithRelationPost(int numContentOld)
        {
            bool isButtonEnable = false;

            // A change in row count means something was really removed. For example, 120 rows
            // before and 118 after leads to refreshing, saving and reselecting; equal counts skip
            // all of that.
            if (numContentOld != dataSetContent.Tables["ContentList"].Rows.Count)
            {
                HandleDeletedContent();
                UpdateContentLabelPanel(true);
                // The database is saved to the selected device's drive, so selectedDevice must not
                // be null here.
                SaveDatabase(this.database, this.selectedDevice.DrivePath);

                int cellsRowCount = dataGridContent.Rows.Count;
                // 削除後にSelectedなRowがない場合、最終行をCursorPosにする。

                if (this.dataGridContent.SelectedRows.Count == 0 && cellsRowCount > 0)
                {
                    // With no selection left, the last row is chosen; for 5 remaining rows this is
                    // index 4, and its cell in the column named " " becomes current.
                    DataGridViewRow row = this.dataGridContent.Rows[cellsRowCount - 1];
                    row.Selected = true;
                    this.dataGridContent.CurrentCell = row.Cells[" "];
                }
                isButtonEnable = true;
            }


            // Button states are refreshed in every case, including when nothing was deleted.
            this.UpdateButtonEnableState();

            return isButtonEnable;
        }

        /*! \brief 関連付きコンテンツ削除の確認メッセージを表示する\n
         * 引数：listRelated 関連するプレイリスト\n
         * 返数：DialogResult型、選択結果\n
         */
        public DialogResult ShowDeleteRelationMessage(List<int> listRelated)
        {
            DialogResult dialogResult = DialogResult.None;
            // Chooses the prompt by selection size. Several rows with related playlists ask
            // Yes/No/Cancel, and one row with related playlists asks OK/Cancel. With no related
            // playlists the answer is OK without a prompt, and with no rows selected it stays
            // None.
            if(dataGridContent.SelectedRows.Count >1)
            {
                if(listRelated.Count > 0)
                {
                    dialogResult = DDJMessageDialog.YesNoCancel(
                        this,
                        DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.CONT_DEL_REL_S));
                }
                else
                {
                    dialogResult = DialogResult.OK;
                }
            }
            else if(dataGridContent.SelectedRows.Count ==1)
            {
                if(listRelated.Count > 0)
                {
                    dialogResult = DDJMessageDialog.OKCancel(
                        this,
                        DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.CONT_DEL_REL));
                }
                else
                {
                    dialogResult = DialogResult.OK;
                }
            }

            return dialogResult;
        }

        /*! \brief プレイヤーウィンドウ エアスクラッチ用FnキーDownイベント処理\n
         * \param (sender) object型、使用しない\n
         * \param (e) KeyEventArgs型、キーイベント詳細情報\n
         * \return なし\n
         */
        private void MMAN_KeyDown(
            object sender, 
            System.Windows.Forms.KeyEventArgs e)
        {

            // F1 is passed on as a left-button press with zero clicks at position (0,0) on the
            // player panel's tap label, so holding the key acts like holding the mouse there.
            if(e.KeyCode == Keys.F1)
            {
                MouseEventArgs emMouse = 
                    new MouseEventArgs(MouseButtons.Left, 0, 0, 0, 0);

                playerPanel.label_tap_MouseDown(this, emMouse);
            }
        }

        /*! \brief プレイヤーウィンドウ エアスクラッチ用FnキーUpイベント処理\n
         * \param (sender) object型、使用しない\n
         * \param (e) KeyEventArgs型、キーイベント詳細情報\n
         * \return なし\n
         */
        private void MMAN_KeyUp(
            object sender, 
            System.Windows.Forms.KeyEventArgs e)
        {
            // The matching release for F1, sent as a left-button mouse-up, so every F1 press is
            // paired with a release.
            if(e.KeyCode == Keys.F1)
            {
                MouseEventArgs emMouse = 
                    new MouseEventArgs(MouseButtons.Left, 0, 0, 0, 0);

                playerPanel.label_tap_MouseUp(this, emMouse);
            }

        }

        /*! \brief メニュー Export Contents to CSV File押下時の処理\n
         * 引数：なし\n
         * 返数：なし\n
         */
        private void exportContentsToCSVFileToolStripMenuItem_Click(
            object sender, 
            System.EventArgs e)
        {
            string[] saveFileName;
            // A null result means nothing is saved; otherwise the first entry is used as the CSV
            // path.
            saveFileName =
                ShowFileSaveDialog(
                "Save Contents to CSV File", "CSV Files(*.csv)|*.csv",
                0);

            if(saveFileName != null)
            {
                contentMngrWhole.SaveCsv(saveFileName[0]);
            }
        }


        /*! \brief ドラッグしたらスクロールするのを防ぐ\n
         * \n
         */
        private void dataGridPlayListItem_MouseCaptureChanged(
            object sender, 
            System.EventArgs e)
        {
            // The grid is redrawn only when it can scroll vertically, because only then does a
            // capture change during a drag have any scrolling to undo.
            DataGridView dataGridView = (DataGridView)sender;
            if(dataGridView.ScrollBars ==ScrollBars.Both ||
                dataGridView.ScrollBars ==ScrollBars.Vertical)
            {
                dataGridView.Refresh();
            }
        }

        /*! \brief 終了処理\n
         *\n
         */
        protected override void Dispose(bool disposing)
        {
            // On explicit disposal the device is ejected first. The finally block ensures the base
            // form is still disposed if the eject throws. The finalizer path skips the eject and
            // does not touch the database.
            if (disposing)
            {
                try
                {
                    EjectWithoutMessage();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }

    /*! \brief 複数件同一削除ロジック用の選択された値を格納する列挙型
     */
    public enum SelectedType : int
    {
        /*! \brief 未選択値*/
        SELECTED_NONE      = 0,
        /*! \brief YES選択値*/
        SELECTED_YES       = 1,
        /*! \brief YES(ALL)選択値*/
        SELECTED_YES_TO_ALL = 2,
        /*! \brief NO選択値*/
        SELECTED_NO        = 3,
        /*! \brief NO(ALL)選択値*/
        SELECTED_NO_TO_ALL = 4,
        /*! \brief CANCEL選択値*/
        SELECTED_CANCEL    = 5
    }

    /*! \brief プレイリストタブの種類を格納する列挙型(同じタブに複数の名前がある)
     */
    public enum TYPE_PLAYLIST_TAB : int
    {
        /*! \brief プレイリストタブ*/
        TAB_PLAYLIST                = 0,
        /// <summary>
        /// Aliases share the value of their tab, so they compare equal to each other. Two aliases
        /// cannot be separate case labels in one switch, and ToString on the value may return any
        /// of the names that share it.
        /// </summary>
        TYPE_PLAYLIST               = TAB_PLAYLIST,
        PLAY_LIST                   = TAB_PLAYLIST,
        PLAYLIST                    = TAB_PLAYLIST,
        PLAYLIST_TAB                = TAB_PLAYLIST,
        PLAYLISTITEM_TAB            = TAB_PLAYLIST,
        PLT_MY_MUSIC                = TAB_PLAYLIST,
        TAB_PN_PLAYLIST_ALL         = TAB_PLAYLIST,
        /*! \brief お気に入りタブ*/
        TAB_AAL                     = 1,
        TYPE_FAVORITE               = TAB_AAL,
        MY_FAVORITE                 = TAB_AAL,
        FAVORITES                   = TAB_AAL,
        PLT_FAVORITES               = TAB_AAL,
        TAB_PN_PLAYLIST_FAVORITES   = TAB_AAL,
        /*! \brief トップ40タブ*/
        TAB_SMART_LIST              = 2,
        TYPE_TOP40                  = TAB_SMART_LIST,
        RANKINGE_TOP40              = TAB_SMART_LIST,
        TOP40                       = TAB_SMART_LIST,
        PLT_TOP40                   = TAB_SMART_LIST,
        TAB_PN_PLAYLIST_LAST_ADDED  = TAB_SMART_LIST
    }

    /*! \brief ファイルダイアログの種類(FilterIndexの値)
     */
    public static class TYPE_FILE_DIALOG_TYPE
    {
        /*! \brief 有効な音楽ファイルの追加*/
        public const int TYPE_ADD_VALID = 1;
    }
}
