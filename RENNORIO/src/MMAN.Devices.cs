/*
 * Keeps the form's device grid in step with the attached drives and loads the selected device's
 * database into the content and playlist grids. When the selection changes, UpdateCurrentDevice
 * runs a worker through OperateProgressDialog. That worker calls RefreshAllArea, which loads the
 * database on its own thread. CheckDevice compares the previous drive list (drives) with a fresh
 * one, then adds or removes grid rows and chooses a new row when the selected device goes away.
 * Backup and restore copy the device's RALRALIX_DJ data with a FileManager, polling every 100 ms
 * while pumping messages until the copy ends or progressAborting is set. Errors gathered by
 * ErrorCode are shown together by DisplayErrorMsg.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using BrameVo;

using DDJContents;
using DDJDatabase;
using DDJDevice;
using DDJString;
using GarriZo;
using NorreZo;
using LanveRex;
using GarvoNixPrinter;
using DDJMessageDialog = BrameVo.BELVELIOMessageDialog;

namespace RENNORIO
{
    public partial class MMAN : System.Windows.Forms.Form
    {
		/// <summary>
		/// Selects a row and makes one of its cells current, focusing the grid first. Negative
		/// indexes do nothing, so header clicks, which report -1, leave the selection as it is. The
		/// current cell is taken from SelectedRows[0], so it is only set once the Selected
		/// assignment has taken effect.
		/// </summary>
		public void SelectDataGridCell( DataGridView dgv, int indexRow, int indexCol )
		{
			if ( indexRow >= 0 && indexCol >= 0 )
			{
				dgv.Focus();

				dgv.Rows[indexRow].Selected = true;

				if ( dgv.SelectedRows.Count > 0 )
				{
					dgv.CurrentCell = dgv.SelectedRows[0].Cells[indexCol];
				}
			}
		}

		private void dataGridDevice_SelectionChanged
			( Object sender, System.EventArgs e )
		{
			// An empty selection only forgets the remembered cell (in the else branch), and the
			// button states are still refreshed below.
			if ( dataGridDevice.SelectedRows.Count > 0)
			{
				// ダイアログ表示時は再呼び出しを行わないようにする
				if ( rowSorting == false )
				{
					rowSorting = true; // 再帰呼出し防止

					// OperatePLIgnoreMsg decides whether leaving the current device is allowed. If
					// it is, the new device is loaded; if not, the grid is moved back to the cell
					// saved at the last successful change.
					if ( OperatePLIgnoreMsg() )
					{	// プレイリストタブでダイアログなし
						if ( selectedPLTab == TYPE_PLAYLIST_TAB.PLAYLIST_TAB ||
							 selectedPLTab == TYPE_PLAYLIST_TAB.PLAYLISTITEM_TAB )
						{	// タブが変わる場合はダイアログ
        					// A playlist tab depends on the device, so the view is moved to the
        					// playlist list tab before the new device is loaded.
        					ChangeTab( labelTabPlayList );
						}

						// 対象デバイスをアップデートする
						UpdateCurrentDevice();

						// デバイス欄選択行をバックアップ
						selectedCellOldDevice = dataGridDevice.CurrentCell;
					}
					else
					{	// プレイリストタブでダイアログあり
						// デバイス欄選択行を復帰
						dataGridDevice.CurrentCell = selectedCellOldDevice;
						// On this path the handler returns with rowSorting still true and skips
						// UpdateButtonEnableState, so SelectionChanged events raised before the
						// queued delegate runs are ignored. The delegate clears the guard once it
						// has put the device's Icon cell back.
						if ( Type.GetType( "Mono.Runtime" ) != null )	// Mono selects the clicked row after this handler (and forgot the previous cell when it cleared the selection before): held off till then, the device's row made current again
						{
							// The row is found by looking up the selected device's drive path in
							// dataViewDevice. This index is then used on the grid's Rows, so it
							// assumes the grid shows rows in the view's order.
							DataGridViewCell cell = dataGridDevice.Rows[ dataViewDevice.Find( selectedDevice.DrivePath ) ].Cells[ "Icon" ];
							BeginInvoke( ( MethodInvoker )delegate { dataGridDevice.CurrentCell = cell; rowSorting = false; } );
							return;
						}
					}

					// The guard is cleared only after the load or the revert has finished, because
					// both of them change the selection again and would otherwise re-enter this
					// handler.
					rowSorting = false; // 再帰呼出し防止 解除
				}
			}
			else
			{
				selectedCellOldDevice = null;
			}

			// ボタンメニュー状態更新
			UpdateButtonEnableState();
		}

		/// <summary>
		/// Holds where the left button was pressed on the device grid. Point.Empty means no drag
		/// can start; it is reset on mouse up, on a non-left press and once a drag begins.
		/// </summary>
		private Point mouseDownPoint;
        private void dataGridDevice_CellMouseDown
			( Object sender, DataGridViewCellMouseEventArgs e )
        {
			// A right click selects the row under the pointer before the context menu opens, so
			// the menu acts on the clicked device.
			if( e.Button == System.Windows.Forms.MouseButtons.Right )
			{
				// クリックした行を選択する
                SelectDataGridCell( ( DataGridView )sender, e.RowIndex, e.ColumnIndex );
			}
		}

        private void dataGridDevice_MouseUp( object sender, MouseEventArgs e )
        {
            // マウスダウン時のＸ・Ｙ座標初期化
            mouseDownPoint = Point.Empty;
        }

        // デバイスのドライブをドラッグする(コンテンツ一覧、他のデバイスへドロップ)
        private void dataGridDevice_MouseMove( object sender, MouseEventArgs e )
        {
            // A drag is only considered while the left button is held after a press that recorded
            // mouseDownPoint.
            if ( ( e.Button & MouseButtons.Left ) != MouseButtons.Left || mouseDownPoint == Point.Empty )
            {
                return;
            }
            Size dragSize = SystemInformation.DragSize;
            // The box is centred on the press point. For example, with a 4×4 drag size and a press
            // at (100,50), it covers x 98–101 and y 48–51, so moving to x 102 starts the drag.
            Rectangle dragRect = new Rectangle( mouseDownPoint.X - dragSize.Width / 2, mouseDownPoint.Y - dragSize.Height / 2, dragSize.Width, dragSize.Height );
            if ( dragRect.Contains( e.X, e.Y ) || dataGridDevice.CurrentRow == null )
            {
                return;
            }
            DataObject data = new DataObject();
            // The dragged data is the current row's Path value, given as a single-entry file-drop
            // list.
            data.SetData( DataFormats.FileDrop, false, new string[] { (string)dataGridDevice.CurrentRow.Cells["Path"].Value } );

            // mouseDownPoint is cleared before DoDragDrop, which blocks until the drop ends, so
            // later moves do not start a second drag. dragParent marks the device grid as the drag
            // source only for the length of that call.
            mouseDownPoint = Point.Empty;
            dragParent = dataGridDevice;
            dataGridDevice.DoDragDrop( data, DragDropEffects.Copy | DragDropEffects.Move );
            dragParent = null;
        }

        // マウスダウン時のＸ・Ｙ座標を記憶(ドラッグ開始の判定)
        private void dataGridDevice_MouseDownForDrag( object sender, MouseEventArgs e )
        {
            mouseDownPoint = ( e.Button == MouseButtons.Left ) ? new Point( e.X, e.Y ) : Point.Empty;
        }

        private void dataGridDevice_QueryContinueDrag
			( Object sender, System.Windows.Forms.QueryContinueDragEventArgs e )
		{
			// ドラッグ中にＥＳＣキーを押されると、ドロップをキャンセル
			if( (e.KeyState & 2) == 2 ) e.Action = System.Windows.Forms.DragAction.Cancel;
		}

        private void dataGridDevice_DragOver( Object sender, DragEventArgs e )
		{
			Point screenPoint = new Point( e.X, e.Y );
			// DragEventArgs gives screen coordinates, which are converted to grid coordinates
			// before hit testing.
			Point clientPoint = dataGridDevice.PointToClient( screenPoint );
			// dataGridDevice 上の x,y 座標が、どのセル内にあるか
			// 又は、セル等が無い場合は (-1,-1)
			int indexRow = dataGridDevice.HitTest(clientPoint.X, clientPoint.Y).RowIndex;
			System.Windows.Forms.DataGridViewRow row;

			if( indexRow >= 0 )
			{
				// セルが存在
				row = dataGridDevice.Rows[indexRow];
				// A row is accepted as a drop target only when its device is valid and
				// CheckValidDrag accepts the dragged data. Every other position gets
				// DragDropEffects.None.
				if (
					deviceManager.Select(
						(string)row.Cells["Path"].Value
					).Valid )
				{
					if ( CheckValidDrag( e.Data ) )
					{
						e.Effect = DragDropEffects.Move;
						return;
					}
				}
			}

			e.Effect = DragDropEffects.None;
		}

        private void dataGridDevice_DragDrop( Object sender, DragEventArgs e )
        {
			// The effect here is the one chosen in DragOver, so a drop that was refused there is
			// ignored.
			if ( e.Effect != DragDropEffects.None )
			{
				Point point = new Point( e.X, e.Y );
				// dataGridDevice 上の x,y 座標が、どのセル内にあるか
				// 又は、セル等が無い場合は (-1,-1)
				Point convPoint = dataGridDevice.PointToClient( point );
				int selectedRow = dataGridDevice.HitTest(convPoint.X,
					convPoint.Y).RowIndex;
				System.Windows.Forms.DataGridViewRow row = dataGridDevice.Rows[selectedRow];

				DDJDevice.Device dest = deviceManager.Select(
					(string)row.Cells["Path"].Value );

				// Dropping onto the row of the device already selected is passed to the content
				// grid's drop handler. Dropping onto any other device sends the dropped file list
				// to TransportContent with that device's drive path.
				if ( dest == selectedDevice )
				{
					dataGridContent_DragDrop( sender, e );
				}
				else
				{
					// ここから転送処理へ入る
					string [] files
						= ( string[] )e.Data.GetData( DataFormats.FileDrop, false);

					TransportContent( dest.DrivePath, files );
				}
			}
        }

		private void dataGridDevice_KeyDown( Object sender, KeyEventArgs e )
		{
			// Return is marked handled so the grid does not move the current row down, which would
			// select and load another device.
			if ( e.KeyData == Keys.Return )
			{
				e.Handled = true;
			}
		}

        /// <summary>
        /// Called to reconcile the device table with the drives now present. A device counts as
        /// present only if the new drive list has a ready drive of at least 10 MiB at its path. It
        /// counts as previously present only if the stored drive list had it and its Exist flag is
        /// set. A device that has newly become ready gets a row; one that was present but is now
        /// gone or no longer ready is marked invalid and its row is removed.
        /// </summary>
        public void CheckDevice()
        {
            try
            {
                DriveInfo[] drivesNew = DriveInfo.GetDrives();

                // The scan begins at deviceArray index 2, so entries 0 and 1 are never added or
                // removed here.
                for (int i = 2; i < deviceManager.deviceArray.Length; ++i)
                {
                    DriveInfo driveExist = PfmCheckDeviceExistOld(i);
                    DriveInfo driveInfoNew = PfmCheckDeviceExistNew(drivesNew, i);

                    if (driveInfoNew != null && driveInfoNew.IsReady
                        && (driveExist == null || !driveExist.IsReady))
                    {
                        //Create row
                        System.Object[] objRow = MakeDeviceRow(driveInfoNew);

                        try
                        {
                            if (objRow != null)
                            {
                                // A row whose drive name is already in the table is not added a
                                // second time.
                                if (dataViewDevice.Table.Rows.Find(driveInfoNew.Name) == null)
                                {
                                    // Mono: a row added (or deleted) above the current one moves the grid's current row to another device and loads it; the grid is put back on its device
                                    string pathSelected = (string)dataGridDevice.CurrentRow.Cells["Path"].Value;
                                    // The handler is detached while the row is inserted, so moving
                                    // the current row does not load another device. The previous
                                    // device is then made current again by its path.
                                    dataGridDevice.SelectionChanged -= dataGridDevice_SelectionChanged;
                                    dataViewDevice.Table.Rows.Add(objRow);
                                    dataGridDevice.CurrentCell = dataGridDevice.Rows[dataViewDevice.Find(pathSelected)].Cells["Icon"];
                                    dataGridDevice.SelectionChanged += dataGridDevice_SelectionChanged;
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // A failure to add a row is only logged, and the scan moves on to the
                            // next device.
                            ApplicationLog.Trace.WriteLine(ex.Message);
                        }
                    }
                    else if (driveExist != null
                        && (driveInfoNew == null || (driveExist.IsReady && !driveInfoNew.IsReady)))
                    {
                        int indexSetTo = -1;

                        // Both flags are cleared before the grid is changed, so the lost device is
                        // treated as invalid from here on.
                        deviceManager.deviceArray[i].Valid = false;
                        deviceManager.deviceArray[i].Exist = false;

                        // 選択デバイスが外された場合の処理
                        if (driveExist.Name.Equals(
                            selectedDevice.DrivePath, StringComparison.OrdinalIgnoreCase))
                        {
                            // 選択してた行の番号を確保しておく
                            indexSetTo = dataGridDevice.CurrentRow.Index;

                            // The warning is shown before the row is deleted. playListModifying is
                            // cleared because playlist edits on the lost device can no longer be
                            // saved.
                            DDJMessageDialog.Warning(
                                this,
                                DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.DEVICE_LOST)
                                );
                            // 選択デバイスが取り外された場合 playListModifying に false を
                            // 設定する
                            playListModifying = false;
                        }

                        DataRow row = dataViewDevice.Table.Rows.Find(driveExist.Name);
                        if (row != null)
                        {
                            // Mono: as when a row is added, unless the selected device itself is lost (its row is chosen below)
                            string pathSelected = (string)dataGridDevice.CurrentRow.Cells["Path"].Value;
                            // When the selected device is the one lost, SelectionChanged stays
                            // attached during the delete, and a new row is chosen below from the
                            // saved index.
                            if (indexSetTo < 0) dataGridDevice.SelectionChanged -= dataGridDevice_SelectionChanged;
                            row.Delete();
                            if (indexSetTo < 0) dataGridDevice.CurrentCell = dataGridDevice.Rows[dataViewDevice.Find(pathSelected)].Cells["Icon"];
                            if (indexSetTo < 0) dataGridDevice.SelectionChanged += dataGridDevice_SelectionChanged;
                        }

                        // 選択デバイスが外された場合の処理
                        if (indexSetTo >= 0)
                        {
                            // The same row index is chosen again, limited to the last row. For
                            // example, if row 3 of 4 rows was removed, 3 rows remain and index
                            // min(3, 2) = 2, the new last row, is selected. With no rows left the
                            // application exits.
                            if (dataGridDevice.Rows.Count > 0)
                            {
                                // 選択してた行がなくなってた場合は、
                                // 一番下の行を選択する
                                int indexSet = Math.Min(
                                    indexSetTo, dataGridDevice.Rows.Count - 1);

                                dataGridDevice.Rows[indexSet].Selected = true;
                                dataGridDevice.CurrentCell =
                                    dataGridDevice.Rows[indexSet].Cells["Icon"];
                            }
                            else
                            {
                                // デバイスがなくなってた場合
                                Application.Exit();
                            }
                        }
                    }
                }

                // ドライブ確認完了
                drives = drivesNew;

                UpdateDeviceInfo();
                UpdateButtonEnableState();
            }
            catch (DBFatalException ex)
            {
                // DBFatalException is passed to the caller. Any other exception is only logged,
                // and in that case drives is not replaced.
                throw (ex);
            }
            catch (System.Exception es)
            {
                ApplicationLog.Trace.WriteLine(es.Message);
            }
        }

        /// <summary>
        /// Returns the drive from the previous list whose name matches the device path, ignoring
        /// case, but only while the device is flagged as existing. Otherwise it returns null.
        /// </summary>
        private DriveInfo PfmCheckDeviceExistOld(int index)
        {
            foreach (DriveInfo driveInfoOld in drives)
            {
                if (deviceManager.deviceArray[index].DrivePath.Equals(
                    driveInfoOld.Name, StringComparison.OrdinalIgnoreCase)
                    && deviceManager.deviceArray[index].Exist)
                {
                    return driveInfoOld;
                }
            }

            return null;
        }

        private DriveInfo PfmCheckDeviceExistNew(DriveInfo[] drivesNew, int index)
        {
            foreach (DriveInfo driveInfoNew in drivesNew)
            {
                // A drive must be ready and hold at least 10,485,760 bytes (10 MiB) to count, so a
                // smaller drive at the device's path is treated as absent.
                if (deviceManager.deviceArray[index].DrivePath.Equals(
                    driveInfoNew.Name, StringComparison.OrdinalIgnoreCase)
                    && driveInfoNew.IsReady
                    && driveInfoNew.TotalSize >= 10485760)
                {
                    return driveInfoNew;
                }
            }

            return null;
        }

        /// <summary>
        /// Runs the device-load worker under a progress dialog titled "Load Database" and returns
        /// OperateProgressDialog's result. progressAbortHook is reset first so a previous run's
        /// setting does not carry over.
        /// </summary>
        public bool UpdateCurrentDevice()
        {
	    	System.Object[] arg = { };

	    	progressAbortHook = false;

		    return OperateProgressDialog
		   (
		       // Progress Dialog Title
		       "Load Database",

		       // Progress Dialog Message
		       "Loading Database...",

		       pfmUpdateCurDevDelegate,

		       // Worker Function Parameters
		       arg,

		       null, null, null, null
		   );
		}

        /// <summary>
        /// Loads the device of the first selected grid row: it resets the player and search
        /// controls, sets selectedDevice, and reloads the content and playlists through
        /// RefreshAllArea(true). The search controls are set here and again by ClearAreaContent
        /// inside RefreshAllArea. Cancel is disabled for the whole load, and the wait cursor is
        /// restored at the end. The return value is always 0.
        /// </summary>
        private int PfmUpdateCurDev()
        {
            progressDlg.cancelBtn.Enabled = false;

            Cursor oldCurrent = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            // DoEvents is called between steps so the progress dialog keeps painting during this
            // long run on the UI thread.
            Application.DoEvents();

            // ①Player初期化
            ResetPlayerPanel();
            Application.DoEvents();

            // ②ContentList初期化
            comboSearchType.SelectedIndex = 0;
            comboSearchKey1.SelectedIndex = 0;
            comboSearchKey2.SelectedIndex = 0;
            textSearchKey1.Text = "";
            textSearchKey2.Text = "";

            selectedDevice
                = deviceManager.Select((string)dataGridDevice.SelectedRows[0].Cells["Path"].Value);

            RefreshAllArea(true);
            Application.DoEvents();

			// Checked after RefreshAllArea, so a valid device whose database file is missing is
			// unregistered and reported only after its areas have been cleared.
			CheckDeviceDBExist( selectedDevice.DrivePath );
            Application.DoEvents();

            // AcceptChanges on all three tables leaves freshly loaded rows unmodified, so they are
            // not treated as edits.
            dataSetContent.Tables["ContentList"].AcceptChanges();
            playListSorting = true;     // Mono: see UpdatePLSearchCombo
            dataSetPlayList.Tables["PlayListList"].AcceptChanges();
            playListSorting = false;
            dataSetPlayListItem.Tables["PlayListItemList"].AcceptChanges();
            
            UpdateDeviceLabelIcon();

            Cursor.Current = oldCurrent;

            return 0;
        }

        /// <summary>
        /// Fills the selected-device labels. The song count comes from the database only for a
        /// valid device and is "0 Songs" otherwise. Free space, name and icon are copied from the
        /// first selected grid row, so a row must be selected when this is called.
        /// </summary>
        public void UpdateDeviceLabelIcon()
        {
            if (selectedDevice.Valid)
            {
                // Song数
                numSongLabel.Text = database.GetContentsCnt() + " Songs";
            }
            else
            {
                // Song数
                numSongLabel.Text = "0" + " Songs";
            }

            // 空き容量
            // UpdateDeviceInfoで取得してるので、これを利用
            blankAreaLabel.Text
                = (string)dataGridDevice.SelectedRows[0].Cells["BlankArea"].Value;

            deviceNameLabel.Text
                = (string)dataGridDevice.SelectedRows[0].Cells["Name"].Value;

            pictureSelectedDevice.Image
                = (Image)dataGridDevice.SelectedRows[0].Cells["Icon"].Value;
        }

        /// <summary>
        /// Returns false when the selected device is valid but RALRALIX_DJ\DDJ_DTBS.ddb is missing
        /// under pathDrive. In that case the device is unregistered, its icon is replaced and an
        /// error is shown. An invalid device, or one whose file exists, returns true.
        /// </summary>
        public bool CheckDeviceDBExist(string pathDrive)
        {
            string path = System.IO.Path.Combine(pathDrive, "RALRALIX_DJ");
            string pathDDB = System.IO.Path.Combine(path, "DDJ_DTBS.ddb");

            if (selectedDevice.Valid && !File.Exists(pathDDB))
            {
                deviceManager.Unregister(pathDrive);

                // The replacement icon is imageDNHD_0 when a file named 154E5000 exists in the
                // RALRALIX_DJ folder, and imageUSBHD_0 otherwise. It is set on both the current
                // grid row and the selected-device picture.
                if (File.Exists(System.IO.Path.Combine(path, "154E5000")))
                {
                    dataGridDevice.CurrentRow.Cells["Icon"].Value = imageDNHD_0;
                    pictureSelectedDevice.Image = imageDNHD_0;
                }
                else
                {
                    dataGridDevice.CurrentRow.Cells["Icon"].Value = imageUSBHD_0;
                    pictureSelectedDevice.Image = imageUSBHD_0;
                }

                DDJMessageDialog.Error(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.DB_NOT_EXIST));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Asks for a destination device, then copies this drive's database to a new folder on it.
        /// Returns true only when the copy worker left at least one file in fileManager's list. A
        /// cancelled dialog returns false without copying.
        /// </summary>
        public bool BackupDevice(string pathDrive)
        {
            string pathDest;
            int indexBK;
            string fromBuf;
            
            bool ret = false;

            DeviceSelectDialog deviceSelDlg
                = new DeviceSelectDialog( pathDrive, deviceManager, true, true );

            if (deviceSelDlg.ShowDialog(this) == DialogResult.OK)
            {
                // BACKUPフォルダ作成
                indexBK = 0;
                // The base name is the current day in yyMMdd form. A two-digit suffix is appended,
                // so backups made on the same day get separate folders.
                fromBuf = System.DateTime.Today.ToString("yyMMdd");

                pathDest = System.IO.Path.Combine(deviceSelDlg.device, fromBuf);

                int exist = 0;
                int indexPath = 0;

                // Looks for the first unused suffix. If suffix 00 is free it is used; otherwise
                // 01, 02 and so on are tried until a folder is missing. For example, with 00 and
                // 01 present, the loop stops with exist = 2 and the folder gets suffix 02. The
                // "#00" format pads to two digits but allows more, so 100 becomes "100".
                if (System.IO.Directory.Exists(pathDest + indexPath.ToString("#00")))
                {
                    // 存在しない番号を探す
                    exist = 0;
                    indexBK = 0;

                    while (System.IO.Directory.Exists(pathDest + indexPath.ToString("#00")))
                    {
                        exist = (indexBK += 1);
                        indexPath = indexBK;
                    }
                }
                indexBK = exist;

                // ファイルコピー
                pathDest = pathDest + indexBK.ToString("#00");
                System.Object[] arg = { pathDrive, pathDest };

                progressAbortHook = false;

                OperateProgressDialog
                (
                    // Progress Dialog Title
                    "Backup Device",

                    // Progress Dialog Message
                    "Copying Files...",

                    pfmCopyBackupFilesDelegate,

                    // Worker Function Parameters
                    arg,

                    null, null, null, null
                );

                UpdateDeviceInfo();
                // PfmCopyBackupFiles replaces fileManager with an empty one when space runs short,
                // so that case returns false.
                ret = fileManager.Count > 0;
            }

           return ret;
        }

        /// <summary>
        /// Collects the database file, the *.dpf files directly in RALRALIX_DJ (dirDepthMax 0 keeps
        /// subfolders out), and every content file path listed for the drive. It copies them only
        /// if their total size fits in the destination drive's free space. Returns the number of
        /// files listed.
        /// </summary>
        private int PfmCopyBackupFiles(string pathDrive, string pathDest)
        {
            String path = System.IO.Path.Combine(pathDrive, "RALRALIX_DJ");
            String pathDDB = System.IO.Path.Combine(path, "DDJ_DTBS.ddb");

            fileManager = new FileManager();
            fileManager.Add(pathDDB);

            fileManager.dirDepthMax = 0;
            fileManager.EnumFiles(path, "*.dpf");

            fileManager.AddRange(contentMngrWhole.GetFilePathList(pathDrive));

            // コピー先デバイスの空き容量と数をチェック
            DriveInfo diDest = new DriveInfo(FileManager.GetDriveRoot(pathDest));

            if (fileManager.GetTotalFileSize() <= diDest.AvailableFreeSpace)
            {
                fileManager.CopyAllAsync(pathDest);

                // Polls the asynchronous copy every 100 ms and pumps messages so the progress
                // dialog can repaint and its cancel can set progressAborting. Breaking out on
                // abort does not stop the copy itself here.
                while (fileManager.IsCopyAll())
                {
                    // ユーザー操作によるキャンセルの要求
                    if (progressAborting)
                    {
                        break;
                    }
                    // プログレスバーが描画されないので無理やりメッセージループを回しておく
                    System.Threading.Thread.Sleep(100);
                    Application.DoEvents();
                }
            }
            else
            {
                // 空きがないときはエラー表示
                DDJMessageDialog.Error(
                    this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.BKUP_BLANK_AREA));

                // Emptying the list makes the returned count 0, which BackupDevice reports as a
                // failed backup.
                fileManager = new FileManager();
            }

           return fileManager.Count;
        }

        /// <summary>
        /// Lists the files under the backup folder, then restores them to the destination drive
        /// asynchronously. It waits in 100 ms steps while pumping messages until IsRestore reports
        /// done or progressAborting is set. Returns fileManager's count.
        /// </summary>
        private int PfmCopyRestoreFiles(string driveDest, string pathSrc)
        {
            // リストアすべきファイルを取得する
            EnumFilesAsync(0, new string[] { pathSrc }, null);

            fileManager.RestoreAsync(pathSrc, driveDest);
            
            // ここまで来れば fileManager は操作中
            if (fileManager.IsRestore())
            {
                while ( !progressAborting )
                {
                    // プログレスバーが描画されないので無理やりメッセージループを回しておく
                    System.Threading.Thread.Sleep(100);
                    Application.DoEvents();
                    if (!(fileManager.IsRestore()))
                    {
                        break;
                    }
                }
            }
            
            return fileManager.Count;
        }

        /// <summary>
        /// Clears the read-only attribute on the folder, its files and, recursively, every
        /// subfolder. Setting FileAttributes.Normal also removes any other attributes such as
        /// hidden on each item changed.
        /// </summary>
        public void RemoveReadonlyAttribute(DirectoryInfo infoDir)
        {
            if ((infoDir.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                infoDir.Attributes = FileAttributes.Normal;
            }

            // フォルダに含まれるファイルを取得
            FileInfo [] infoFiles = infoDir.GetFiles();
            foreach (FileInfo infoFile in infoFiles)
            {
                // 読み取り属性を解除
                if ((infoFile.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    infoFile.Attributes = FileAttributes.Normal;
                }
            }

            // フォルダ内のフォルダについて、すべて操作
            DirectoryInfo [] infoDirs = infoDir.GetDirectories();
            foreach (DirectoryInfo infoDirS in infoDirs)
            {
                RemoveReadonlyAttribute(infoDirS);
            }
        }

        /// <summary>
        /// Adds up the byte lengths of all files in the folder and all its subfolders, recursing
        /// once per subfolder.
        /// </summary>
        public Int64 GetDirectorySize(DirectoryInfo infoDir)
        {
            Int64 size = 0;

            // フォルダに含まれるファイルを取得
            FileInfo [] infoFiles = infoDir.GetFiles();
            foreach (FileInfo infoFile in infoFiles)
            {
                size += infoFile.Length;
            }

            // フォルダ内のフォルダについて、すべて操作
            DirectoryInfo [] infoDirs = infoDir.GetDirectories();
            foreach (DirectoryInfo infoDirS in infoDirs)
            {
                size += GetDirectorySize(infoDirS);
            }

            return size;
        }

        /// <summary>
        /// Restores a device from a folder the user picks. The folder must contain
        /// RALRALIX_DJ\DDJ_DTBS.ddb, must not be a drive root, and its total size must fit in the
        /// destination drive's free space; the user must also confirm. Each failed check shows its
        /// own error and returns false. DisplayErrorMsg runs after any choice except being refused
        /// by OperatePLIgnoreMsg.
        /// </summary>
        public bool RestoreDevice(string pathDir)
        {
            string pathBK;
            object[] arg;
            bool ret = false;

            if (OperatePLIgnoreMsg())
            {
                pathBK = ShowFolderBrowseDialog("Restore Database", pathDir);

                if ( pathBK != null )
                {
                    // The free space is read from the drive that contains pathDir.
                    DriveInfo infoDestDrive = new DriveInfo(pathDir);

                    // SongDB は選択フォルダからの相対パスで検索
                    string pathSongDB = System.IO.Path.Combine(System.IO.Path.Combine(pathBK, "RALRALIX_DJ"), "DDJ_DTBS.ddb");

                    if (File.Exists(pathSongDB))
                    {   // そのドライブにSongDB がある場合

                            // コピー先のサイズチェックのため区別
                            if ((pathBK.Length) > 3)
                            {
                                // コピーするサイズがコピー先の空き容量以下かどうかをチェックする
                                if (GetDirectorySize(new DirectoryInfo(pathBK)) <= infoDestDrive.AvailableFreeSpace)
                                {
                                    if (DDJMessageDialog.OKCancel(
                                        this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.RSTR_PERFORM)) == DialogResult.OK)
                                    {
                                        arg = new object[2];
                                        arg[0] = pathDir;
                                        arg[1] = pathBK;

                                        // リストアの為
                                        DetachDataSourceContent();

                                        progressAbortHook = false;

                                        OperateProgressDialog
                                        (
                                            // Progress Dialog Title
                                            "Restore Device",

                                            // Progress Dialog Message
                                            "Restoring Files...",

                                            pfmCopyRestoreFilesDelegate,

                                            // Worker Function Parameters
                                            arg,

                                            null, null, null, null
                                        );

                                        UpdateContentLabelPanel(true);

                                        // リストアの為
                                        AttachDataSourceContent();

                                        ret = true;
                                    }
                                }
                                else
                                {
                                    DDJMessageDialog.Error(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.RSTR_BLANK_AREA));
                                }
                            }
                            else
                            {
                                DDJMessageDialog.Error(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.RSTR_ROOT_FOLDER));
                            }
                    }
                    else
                    {
                        DDJMessageDialog.Error(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.RSTR_FAULT_FOLDER));
                    }
                }

                DisplayErrorMsg();
            }

            return ret;
        }

        /// <summary>
        /// Records an error for the error list dialog only when its border is at least
        /// errorMsgBorder, so a raised border filters out lower-level errors. The list is cleared,
        /// and the border reset to 0, by DisplayErrorMsg.
        /// </summary>
        public void ErrorCode(string path, MSG_RENNORIO code, ContentTypeErrorEnum codeSub, int border)
        {
            if (border >= this.errorMsgBorder)
            {
                MMANErrorCode errCode = new MMANErrorCode(path, code, codeSub);
                errorMsgCodes.Add(errCode);
            }
        }

        private void DisplayErrorMsg()
        {
        	DisplayErrorMsg( this );
        }

        public void DisplayErrorMsg( System.Windows.Forms.Form parent )
        {
			// 処理可能なエラー情報有り
			if ( errorMsgCodes.Count > 0 )
			{
				// Up to 50,000 recorded errors are passed to the dialog, each split into its
				// folder and file name.
				DDJFileNameListDlg.FileNameListDlg errMsgDlg = new DDJFileNameListDlg.FileNameListDlg();
	
				// 念の為5万件まで表示する。
				int max = Math.Min(50000, errorMsgCodes.Count);
				string strFileName, strFilePath;
				string strPath = System.IO.Path.Combine(selectedDevice.DrivePath, "RALRALIX_DJ");

				for (int i = 0; i < max; i++)
                {
					strFilePath = System.IO.Path.GetDirectoryName(errorMsgCodes[i].path);
                    strFileName = System.IO.Path.GetFileName(errorMsgCodes[i].path);
					errMsgDlg.GetErrFNListDB().Add(strFilePath, strFileName,
                        (ushort)errorMsgCodes[i].code, errorMsgCodes[i].codeSub);
				}

				errMsgDlg.SetSystemPath(strPath);

		        // The failure count is derived from the progress counters: for example,
		        // progressMax 120 and progressCurVal 100 shows 20 failures and 100 successes.
		        errMsgDlg.SetFailCnt( progressMax - progressCurVal );
		        errMsgDlg.SetSuccessCnt( progressCurVal );

				errMsgDlg.ShowDialog( parent );
			}

			// The list and the border are reset even when nothing was shown, so each operation
			// starts with no leftover errors or filter.
			errorMsgCodes.Clear();
			errorMsgBorder = 0;
        }

        //曲の更新
        public bool RefreshAllArea(bool refreshDB)
        {
            bool result = false;

            rowDeleting = true;

            // 現在のカラムのソートマーク参照
            orderContent
                = dataGridContent.Columns[lastSortColumn].HeaderCell.SortGlyphDirection;

            // 現状のカラムのソートマークはこれから逆に変更
            switch (orderContent)
            {
            case SortOrder.Ascending:
                orderContent = SortOrder.Descending;
                break;

            case SortOrder.Descending:
                orderContent = SortOrder.Ascending;
                break;

            case SortOrder.None:
                orderContent = SortOrder.None;
                break;

            default:
                break;
            }

            ClearAreaContent();
            ClearAreaPlayList();

            if (selectedDevice != null && selectedDevice.Valid)
            {
                if (refreshDB)
                {
                    // The device's system folder is prepared before the worker opens its database.
                    CreateSystemFolder(selectedDevice.DrivePath, false);

                    Thread thread;

                    // データベース新規生成のスレッド起動
                    refAALDBThreadRunning = true;

                    thread = new Thread(new ThreadStart(PfmRefreshAALoadDBDoWork));
                    threadRefreshAALDB = thread;
                    thread.Start();

                    // ウェイト
                    if (refAALDBThreadRunning)
                    {
                        while (!progressAborting)
                        {
                            // プログレスバーが描画されないので無理やりメッセージループを回しておく
                            System.Threading.Thread.Sleep(100);
                            Application.DoEvents();
                            if (!refAALDBThreadRunning)
                            {
                                break;
                            }
                        }
                    }
                    refAALDBThreadRunning = false;

                    // 生成スレッドの中止
                    thread = threadRefreshAALDB;
                    if (thread != null)
                    {
                        // A worker still running after an abort is aborted and joined, so it
                        // cannot write to database or contentMngrWhole while the grids are being
                        // filled.
                        if (thread.ThreadState == ThreadState.Running)
                        {
                            threadRefreshAALDB.Abort();
                            threadRefreshAALDB.Join();
                        }
                    }

                    // 結果表示
                    if (retRefAALDB)
                    {
                        PrepareDataGridContent();
                        PrepareDataGridPlayList();
                    }

                    result = retRefAALDB;
                }
                else
                {
                    DataView dataView = dataSetContent.Tables["ContentList"].DefaultView;

                    dataViewContent = dataView;
                    orderContent = SetSortKey(dataView, "Title",
                        lastSortColumn, lastSortColumn, orderContent);

                    UpdateContentTrackNum();

                    // dataViewContent is switched to the default view of a copy of the sorted
                    // table, so later changes to ContentList do not reach this view.
                    dataViewContent = dataViewContent.ToTable().DefaultView;

                    //　ソートマーク更新
                    dataGridContent.Columns[lastSortColumn].
                        HeaderCell.SortGlyphDirection = orderContent;
                }

                if (dataGridContent.Rows.Count > 0)
                {
                    // The first content row is made current, at the column named " ".
                    dataGridContent.CurrentCell = dataGridContent.Rows[0].Cells[" "];
                }

                // The playlist category combo is rebuilt only for a valid device; the other branch
                // leaves it as ClearAreaPlayList emptied it.
                UpdatePLSearchCombo();

            }
            else
            {
                DataView dataView = dataSetContent.Tables["ContentList"].DefaultView;

                dataViewContent = dataView;
                orderContent = SetSortKey(dataView, "Title",
                    lastSortColumn, lastSortColumn, orderContent);

                dataViewContent = dataViewContent.ToTable().DefaultView;

                //　ソートマーク更新
                dataGridContent.Columns[lastSortColumn].
                    HeaderCell.SortGlyphDirection = orderContent;
            }

            // Free-space strings and the device labels are refreshed on every path, valid device
            // or not.
            UpdateDeviceInfo();

            if (dataGridContent.Rows.Count > 0)
            {
                dataGridContent.CurrentCell = dataGridContent.Rows[0].Cells[" "];
            }

            rowDeleting = false;

            return result;
        }

        /// <summary>
        /// Empties the ContentList table, the current content view's table and both content
        /// managers. It removes row filters and resets the search controls to their first entries
        /// and empty text.
        /// </summary>
        private void ClearAreaContent()
        {
            dataSetContent.Tables["ContentList"].Rows.Clear();
            dataViewContent.Table.Rows.Clear();
            contentMngrWhole.Clear();
            contentMngrPlayList.Clear();

            dataSetContent.Tables["ContentList"].DefaultView.RowFilter = "";
            dataViewContent.RowFilter = "";

            comboSearchType.SelectedIndex = 0;
            comboSearchKey1.SelectedIndex = 0;
            comboSearchKey2.SelectedIndex = 0;
            textSearchKey1.Text = "";
            textSearchKey2.Text = "";
        }

        /// <summary>
        /// Empties both playlist tables and the whole-playlist manager, removes their row filters
        /// and clears the category combo.
        /// </summary>
        private void ClearAreaPlayList()
        {
            dataViewPlayList.Table.Rows.Clear();
            dataViewPlayListItem.Table.Rows.Clear();
            playListMngrWhole.Clear();

            dataViewPlayList.RowFilter = "";
            dataViewPlayListItem.RowFilter = "";

            comboPlayListSearch.Items.Clear();
        }

        /// <summary>
        /// Runs on the worker thread started by RefreshAllArea. It clears the database, loads the
        /// selected device's database, records the success in retRefAALDB and copies its contents
        /// into contentMngrWhole, setting numWholeContent. Clearing refAALDBThreadRunning last is
        /// what releases the waiting loop.
        /// </summary>
        private void PfmRefreshAALoadDBDoWork()
        {
			database.Clear();

			retRefAALDB = PfmRefreshAALoadDatabase();
            numWholeContent = database.GetContents(contentMngrWhole);

			refAALDBThreadRunning = false;
        }

        private bool PfmRefreshAALoadDatabase()
        {
            if (LoadDatabase(database, selectedDevice.DrivePath))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds one ContentList row for each of the first numWholeContent entries of
        /// contentMngrWhole, sorts the default view and renumbers tracks. If the grid had a data
        /// source, it is detached during the fill and attached again afterwards.
        /// </summary>
        private bool PrepareDataGridContent()
        {
            bool setedDataSource = dataGridContent.DataSource != null;

            if (setedDataSource)
            {
                // スレッドはこの後の単なる変数操作なので一旦切り離しておく。
                DetachDataSourceContent();
            }

            // Each row gets its position i, which AddContentRow stores one-based as the track
            // number.
            for (int i = 0; i < numWholeContent; i++)
            {
                AddContentRow(contentMngrWhole[i], i);
            }

            DataView dataView = dataSetContent.Tables["ContentList"].DefaultView;

            dataViewContent = dataView;
            orderContent = SetSortKey(dataView, "Title",
                lastSortColumn, lastSortColumn, orderContent);

            UpdateContentTrackNum();

            dataViewContent = dataViewContent.ToTable().DefaultView;

            if (setedDataSource)
            {
                AttachDataSourceContent();
            }

            return true;
        }

        /// <summary>
        /// Fills the playlist table from the database. Each row holds the ID, the file name, the
        /// DeleteArticle form of the category and the category itself. One object array is reused
        /// for every row, because DataRowCollection.Add copies the values into a new row.
        /// </summary>
        private bool PrepareDataGridPlayList()
        {
            bool setedDataSource = dataGridPlayList.DataSource != null;

            object[] data = new object[dataViewPlayList.Table.Columns.Count];

            database.GetPlayLists(playListMngrWhole);

            for (int i = 0; i < playListMngrWhole.Count; ++i)
            {
                PlayListInfo info = playListMngrWhole[i];

                data[3] = info.category.GetString();
                data[0] = info.playListID;
                data[1] = info.fileName.GetString();
                data[2] = DeleteArticle(info.category.GetString());

                dataViewPlayList.Table.Rows.Add(data);
                // Mono's DataGridView does not make the first row added current (and selected) as Windows does
                if (dataGridPlayList.CurrentCell == null && dataGridPlayList.Rows.Count > 0) dataGridPlayList.CurrentCell = dataGridPlayList.Rows[0].Cells["Name"];

                if (dataGridPlayList.SelectedRows.Count == 0) --i;
            }

            // When a data source was set, detaching and attaching it again makes the grid rebind
            // to the filled table.
            if (setedDataSource)
            {
                DetachDataSourcePlayList();

                AttachDataSourcePlayList();
            }

            return true;
        }

        /// <summary>
        /// For each device row on a drive that is ready and not a CD-ROM, writes the free-space
        /// string produced by GetBlankAreaString. A value is written only when it differs, so
        /// unchanged rows raise no change events. Then the selected-device labels are refreshed.
        /// </summary>
        public void UpdateDeviceInfo()
        {
            foreach (DataRow rowDevice in dataViewDevice.Table.Rows)
            {
                DriveInfo driveInfo = new DriveInfo((string)rowDevice["Path"]);
                if (driveInfo.DriveType != DriveType.CDRom && driveInfo.IsReady)
                {
                    string strBlank = GetBlankAreaString(driveInfo.AvailableFreeSpace);
                    if (!rowDevice["BlankArea"].Equals(strBlank))
                    {
                        rowDevice["BlankArea"] = strBlank;
                    }
                }
            }

            UpdateDeviceLabelIcon();
        }

        /// <summary>
        /// Rebuilds the category filter with "(All categories)" at index 0, followed by the
        /// database's categories, and selects index 0. The caller's playListSorting value is
        /// restored afterwards rather than set to false.
        /// </summary>
        public void UpdatePLSearchCombo()
        {
            comboPlayListSearch.Items.Clear();

            List<DDJString.ByteString> categoryList = new List<DDJString.ByteString>();
            database.GetCategoryTable(categoryList);

            comboPlayListSearch.Items.Add("(All categories)");
            foreach (DDJString.ByteString category in categoryList)
            {
                comboPlayListSearch.Items.Add( category.GetString() );
            }
            comboPlayListSearch.SelectedIndex = 0; 

            // Mono's DataGridView raises SelectionChanged while it clears its rows on the reset, and dataGridPlayList_SelectionChanged would reselect a row being removed
            bool sorting = playListSorting;
            playListSorting = true;
            dataSetPlayList.Tables["PlayListList"].AcceptChanges();
            playListSorting = sorting;
        }

        /// <summary>
        /// Builds one content row and adds the same values to both the current content view's table
        /// and the ContentList table. Columns 12–17 hold the title, artist, album, genre and
        /// original file name as read. Columns 3–6 and 16 hold their DeleteArticle forms. Column 0
        /// is the master ID, and column 1 is the one-based position.
        /// </summary>
        public void AddContentRow(DDJContents.Content content, int index)
        {
            object[] data = new object[dataViewContent.Table.Columns.Count];

            // 整形
            data[12] = content.MusicName.GetString();
            data[13] = content.Artist.GetString();
            data[14] = content.Album.GetString();
            data[15] = content.MusicGenre.GetString();
            data[16] = DeleteArticle(content.fileNameOrg);
            data[17] = content.fileNameOrg;

            data[0] = content.masterID;
			data[1] = index + 1;
			data[2] = null;
			data[3] = DeleteArticle(content.MusicName.GetString());
			data[4] = DeleteArticle(content.Artist.GetString());
			data[5] = DeleteArticle(content.Album.GetString());
			data[6] = DeleteArticle(content.MusicGenre.GetString());
	        data[7] = content.Duration;

			// Duration is divided by 75 to get whole seconds, then written as
			// hours:minutes:seconds for TimeSpan.Parse. For example, 16875 gives 225 s, so min 3
			// and sec 45, parsed as "0:3:45". 270000 gives 3600 s, so min 60, parsed as "1:0:00".
			int time = (int)(content.Duration / 75);
			int min = time / 60;
			int sec = time - min * 60;
			string str = ( ":" );
			data[8] =TimeSpan.Parse( "" + min / 60 + str + min % 60 + str + sec.ToString("#00") );

            // A non-negative recording year is limited to 0–9999; a negative value is stored
            // unchanged.
            if( content.RecYearN >= 0 )
            {
                data[9] = Math.Max(0, Math.Min(9999, (int)content.RecYearN ));
            }
            else
            {
                data[9] = content.RecYearN;
            }

            // -1 is kept as -1. Any other value is divided by 10 with integer division, and when
            // the result is not negative it is limited to 60–599. For example, 1285 gives 128, and
            // 300 gives 30, raised to 60.
            if(content.Bpm == -1)
            {
                data[10] = -1;
            }
            else
            {
                if(content.Bpm / 10 >= 0)
                {
                    data[10] = Math.Max(60, Math.Min(599, content.Bpm / 10) );
                }
                else
                {
                    data[10] = content.Bpm / 10;
                }
            }

            dataViewContent.Table.Rows.Add(data);
            dataSetContent.Tables["ContentList"].Rows.Add(data);
        }
    }
}
