/*
 * Drives the playlist side of the main form: it adds content to the device database, renames
 * playlists, changes their category, deletes them, switches between them and drag-reorders their
 * items. Grid events feed shared form state (cellEditing, validText, lastPLName, playListSorting,
 * playListModifying, selectedCellOldPLID) to later handlers. Edits pass CellBeginEdit,
 * EditingControlShowing, CellValueChanged, PfmSaveUpdatePlayList and CellEndEdit in that order.
 * Each accepted change is written to the database with SaveDatabase, and playlist files are kept
 * in step under GetPlayListCopyPath. A database call that returns 65535 goes to
 * ThrowTerminateAppFatalError.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using DDJDatabase;
using DDJContents;
using DDJDevice;
using GarriZo;
using BrameVo;
using NorreZo;
using DDJString;
using GarvoNix;
using DDJProgressDlg;
using System.IO;
using System.Collections.Generic;
using JalreLor;
using DDJMessageDialog = BrameVo.BELVELIOMessageDialog;

namespace RENNORIO
{
	/// <summary>
	/// Summary description for MMAN.
	/// </summary>
	public partial class MMAN : System.Windows.Forms.Form
	{
		#region "PfmAddContentEx"
		/// <summary>
		/// Checks the path length and a directory depth of at most 9, then adds the file to mngr,
		/// registers its Content in dB and stores the returned value as masterID. Returns true only
		/// on a successful add. An invalid file, a content already present (65534) or a failing
		/// path check returns false, with an ErrorCode message in the first two cases.
		/// </summary>
		private bool PfmAddContentEx(Database dB, ContentsManager mngr, string pathDest, string pathSrc)
		{
			ushort retVal;
			Content content;
			try
			{
				if (FileManager.IsBELVELIOPathLength(pathDest) && FileManager.GetDirDepth(pathDest) <= 9)
				{
					// When AddList fails, control falls through to the CONT_INVALID_FILE report,
					// and mngr.ContentTypeErrorCode supplies the reason.
					if (mngr.AddList(pathDest))
					{
						content = mngr.GetLast();
						retVal = dB.AddContentEx(content);
						content.masterID = retVal;
						switch (retVal)
						{
							case 65535:
								ThrowTerminateAppFatalError(pathSrc);
								break;
							case 65534:
								// Both branches report the same message and differ only in the
								// last ErrorCode argument, which depends on whether fileManager
								// holds more than one entry.
								if (fileManager.Count > 1)
								{
									ErrorCode(pathSrc, MSG_RENNORIO.CONT_ADD_ALREADY, ContentTypeErrorEnum.CTE_SUCCESS, 350);
									return false;
								}
								else
								{
									ErrorCode(pathSrc, MSG_RENNORIO.CONT_ADD_ALREADY, ContentTypeErrorEnum.CTE_SUCCESS, 340);
									return false;
								}
							default:
								//otherwise the returned value is the master contents bin index.
								if (mngr == contentMngrWhole)
								{
									AddContentRow(content, dataSetContent.Tables["ContentList"].Rows.Count);
								}
								return true;
						}
					}
					ErrorCode(pathSrc, MSG_RENNORIO.CONT_INVALID_FILE, mngr.ContentTypeErrorCode, 500);
				}
			}
			catch (DBFatalException exc)
			{
				throw exc;
			}
			catch (Exception exc)
			{
				ApplicationLog.Trace.WriteLine(exc.Message);
				throw exc;
			}
			return false;
		}

		#endregion

		#region "ReloadRow Except MT_FILE_NAME Column"
		/// <summary>
		/// Reloads the Content behind a content-list row from the device and rewrites the row
		/// through UpdateContentRow. Returns false when the grid has no current row, when the
		/// content is the track the player holds, or when Load fails.
		/// </summary>
		public bool ReloadRow(DataRow row)
		{
			JalreLor.State state;
			Content content;
			bool isSkip = false;

			bool retVal = false;
			if (dataGridContent.CurrentRow != null)
			{
				// The cell holds a boxed int, so it is unboxed to int before narrowing. A direct
				// cast to ushort would throw InvalidCastException.
				content = contentMngrWhole.GetContentByMT_DB_ID((ushort)(int)row["MT_DB_ID"]);

				state = (JalreLor.State)playerPanel.GetState();

				//Player play, stop, pause and current content is same
				if (state == JalreLor.State.STATE_RUNNING || state == JalreLor.State.STATE_PAUSED || state == JalreLor.State.STATE_STOPPED)
				{
					//Content(param) is same Content playing -> skip Contents Load
					if (content == contentPlayTrack)
					{
						isSkip = true;
					}
				}
				if (!isSkip)
				{
					if (content.Load(selectedDevice.DrivePath))
					{
						// cellLoading is saved and restored rather than set to false afterwards,
						// so an outer caller that already set it keeps its value.
						bool tmp = cellLoading;
						cellLoading = true;
						retVal = UpdateContentRow(row, content, false);
						cellLoading = tmp;
					}
				}
			}
			return retVal;
		}

		#endregion
		
		#region "GetRowByIcon"
		/// <summary>
		/// Returns the first row whose icon column (named with two spaces) holds a value, or null
		/// when none does. The item view is searched while a playlist is playing (namePlayTrack
		/// non-empty); otherwise the content view is searched.
		/// </summary>
		public DataRowView GetRowByIcon()
		{
			DataView drv;
			if (namePlayTrack.Length == 0)
			{
				drv = dataViewContent;
			}
			else
			{
				drv = dataViewPlayListItem;
			}
			foreach (DataRowView item in drv)
			{
				if (item["  "].GetType() != typeof(System.DBNull))
				{
					return item;
				}
			}
			return null;
		}
		#endregion


		#region "GetRowByContent) from dataviewcontent"
		/// <summary>
		/// Linear search of dataViewContent for the row whose MT_DB_ID equals content.masterID.
		/// Returns null for a null content or when no row matches.
		/// </summary>
		public DataRowView GetRowByContent(Content content)
		{
			if (content != null)
			{
				foreach (DataRowView item in dataViewContent)
				{
					if ((int)item["MT_DB_ID"] == content.masterID)
					{
						return item;
					}
				}
			}
			return null;
		}
		#endregion

		#region "MoveDeleteResetContent)"
		/// <summary>
		/// That Content(contentPlayTrack) is deleting at contentslist cause that player play all content.
		/// </summary>
		/// <returns></returns>
		public bool MoveDeleteResetContent()
		{
			// Only acts when the player runs from the whole content list (no playlist name). For a
			// playlist track this returns false without touching the player.
			if (namePlayTrack.Length == 0)
			{
				DataRowView rowView;
				int i;

				Content content = contentPlayTrack;
				if (content != null)
				{
					rowView = GetRowByContent(content);		//dataViewContent
					if (rowView != null)
					{
						//for getting rowconnter before deleted
						viewPlayTrack = rowView;
						rowPlayTrackContent = rowView.Row;
					
						// Finds the playing row's position in its own DataView by ID, so
						// indexPlayTrack is the visible index, not the table index. For example,
						// if the row with ID 12 sits third in the sorted view, indexPlayTrack and
						// lastPlayTrack become 2.
						int masterID = (int)rowView["MT_DB_ID"];

						for (i = 0; i < rowView.DataView.Count; ++i)
						{
							if ((int)rowView.DataView[i]["MT_DB_ID"] == masterID)
							{
								indexPlayTrack = i;
								break;
							}
						}

						lastPlayTrack = indexPlayTrack;
						return true;
					}
					else
					{
						//view player stop iocn
						ResetPlayerPanel();
					}
				}
			}
			return false;
		}
		#endregion

		#region "dataGrid_SelectionChanged, dataGrid_CurrentChanged"
		private void dataGridPlayList_SelectionChanged(object sender, System.EventArgs e)
		{
			// The row count is compared with the view count so that the Rows index and the
			// DataView index used below refer to the same rows.
			if (dataGridPlayList.Rows.Count != dataViewPlayList.Count)	// Mono: raised while a row deleted from the list is still in the grid
				return;
			// playListSorting works as a re-entrancy guard. Sorting, the selection restore below
			// and the AcceptChanges in CellEndEdit set it so that selection changes they cause are
			// ignored.
			if (!playListSorting)
			{
				if (dataGridPlayList.SelectedRows.Count > 0)
				{
					//1. save old PL
					bool tmp = playListSorting;
					// OperatePLIgnoreMsg returns true when there are no unsaved item changes or
					// the user accepts leaving them. Only then is the newly selected playlist
					// loaded.
					if (OperatePLIgnoreMsg())
					{
						//operate smoothly
						PfmSelectedPlayList();
					}
					else
					{ //restore the previous selection
						playListSorting = true;
						// The previous selection is found by ID in selectedCellOldPLID, which
						// PfmSelectedPlayList sets whenever a playlist loads.
						foreach (DataGridViewRow row in dataGridPlayList.Rows)
						{
							if ((int)row.Cells["PLAYLIST_ID"].Value == selectedCellOldPLID)
							{
								dataGridPlayList.CurrentCell = row.Cells["Name"];
								break;
							}
						}
						playListSorting = tmp;
						if (Type.GetType("Mono.Runtime") != null)	// Mono selects the clicked row after this handler: held off till then, the previous row made current again
						{
							DataGridViewCell cell = dataGridPlayList.CurrentCell;
							playListSorting = true;
							BeginInvoke((MethodInvoker)delegate { dataGridPlayList.CurrentCell = cell; playListSorting = tmp; });
						}
					}
				}
				else //no playlist.
				{
					//set selection
					if (dataGridPlayList.Rows.Count > 0)
					{
						// Selecting the last row raises SelectionChanged again, and that nested
						// call does the loading. Hence the early return.
						dataGridPlayList.Rows[dataViewPlayList.Count - 1].Selected = true;
						//do nothing... Selectionchanged will be occur again.
						return;
					}

					// With no playlist rows at all, an empty PlayList stands in so that the item
					// grid clears. TOP40 is constructed with 40, the other tabs with 99.
					switch (selectedPLTab)
					{
						case TYPE_PLAYLIST_TAB.PLAYLIST:
							playList = new PlayList(99);
							break;
						case TYPE_PLAYLIST_TAB.FAVORITES:
							playList = new PlayList(99);
							break;
						case TYPE_PLAYLIST_TAB.TOP40:
							playList = new PlayList(40);
							break;
					}
					//setting end, reset
					selectedCellOldPLID = 0;
				}

				//3. Update Playlist
				UpdatePlayListItem(playList);
				// These updates also run after the selection was restored because the user
				// cancelled, so labels and buttons match whatever is now current.
				UpdatePlayListLabel();
				UpdateButtonEnableState();
			}
		}

		private void dataGridPlayList_CurrentCellChanged(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region "dataGrid_CellValueChanged(~)" (handling)
		private void dataGridPlayList_CellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			// cellEditing is cleared first because the cell writes below raise CellValueChanged
			// again. The nested call then does nothing.
			if (cellEditing)
			{
				cellEditing = false;
				DataGridView dataGridPL = (DataGridView)sender;
				// The PlayListInfo is looked up by the row's PLAYLIST_ID. PfmSaveUpdatePlayList
				// gets whatever this finds.
				int selectedPLID = (int)dataGridPL.CurrentRow.Cells["PLAYLIST_ID"].Value;

				PlayListInfo info = null;
				foreach (PlayListInfo playListInfo in playListMngrWhole)
				{
					if (playListInfo.playListID != selectedPLID)
						continue;
					info = playListInfo;
					break;
				};

				if (e.ColumnIndex == dataGridPL.Columns["Name"].Index)
				{
					// validText, not the typed value, is written back. It is set at CellBeginEdit
					// and, for the category column, at EditingControlShowing, and the edit-box
					// handlers work on it.
					dataGridPL.CurrentRow.Cells["Name"].Value = validText;
				}
				else if (e.ColumnIndex == dataGridPL.Columns["Category"].Index)
				{
					// The full category is stored in both cells for now. CellEndEdit then replaces
					// Category with DeleteArticle of CategoryFull.
					dataGridPL.CurrentRow.Cells["CategoryFull"].Value = validText;
					dataGridPL.CurrentRow.Cells["Category"].Value = validText;
				}

				PfmSaveUpdatePlayList(dataGridPL, info);
			}
		}

		/// <summary>
		/// Returns the new file path when the name changed, is non-empty, no file already has that
		/// name and the old file exists. In that case only info.fileName is changed and the caller
		/// moves the file. Every other changed-name case returns null and puts lastPLName back into
		/// the cell. A missing old file also deletes the row.
		/// </summary>
		private string PfmRenamePlayList(DataGridView dgv, PlayListInfo info, string value)
		{
			string NewPLFilePath = null;

			string lppath;
			string npath;

			lppath = GetPlayListCopyPath(selectedDevice.DrivePath, info.fileName.GetString());
			npath = GetPlayListCopyPath(selectedDevice.DrivePath, value);
			if (!info.fileName.GetString().Equals(value))
			{
				//new PL is not exist...
				if ((value.Length > 0) && !File.Exists(npath))
				{
					if (File.Exists(lppath))
					{
						info.fileName.SetString(value);
						NewPLFilePath = npath;
					}
					else
					{
						//if pl become not found...
						playListModifying = false;
						DeleteNotExistPlayListRow();
					}
				}
				if (NewPLFilePath == null)
				{
					string strText = lastPLName;
					validText = strText;
					dgv.CurrentRow.Cells["Name"].Value = strText;
				}
			}
			return NewPLFilePath;
		}

		/// <summary>
		/// Updates info.category whenever the value differs. Returns the new category only when the
		/// playlist file exists. Null means either no change or a missing file, and in the second
		/// case the row and its database entry are deleted.
		/// </summary>
		private string PfmChangeCategory(DataGridView dgv, PlayListInfo info, string value)
		{
			string cname = null;
			if (!info.category.GetString().Equals(value))
			{
				info.category.SetString(value);
				string strPath = info.fileName.GetString();
				if (File.Exists(GetPlayListCopyPath(selectedDevice.DrivePath, strPath)))
				{
					cname = value;
				}
				else
				{
					//if playlist is not exist, not valid.
					playListModifying = false;
					DeleteNotExistPlayListRow();
				}
			}
			return cname;
		}

		/// <summary>
		/// Order matters here. Category is checked first, a missing file is recreated empty, and
		/// the rename is only computed. Then the database entry is edited and saved, the file is
		/// rewritten under its old name, and only after that is it moved to the new name. The grid
		/// is refreshed last.
		/// </summary>
		private bool PfmSaveUpdatePlayList(DataGridView dgv, PlayListInfo info)
		{
			PlayList list = null;

			//renaming input check
			string filename = info.fileName.GetString();
			// filename and path are captured before PfmRenamePlayList changes info.fileName, so
			// the load, save and move below all use the old file.
			string path = GetPlayListCopyPath(selectedDevice.DrivePath, filename);

			string cate = PfmChangeCategory(dgv, info, (string)dgv.CurrentRow.Cells["CategoryFull"].Value);
			if (!playListMngrWhole.Contains(info))
			{	//its file was missing: PfmChangeCategory deleted its row and entry
				return false;
			}
			// Reached only when the category was unchanged, because a changed category with a
			// missing file already returned above. cate is then set so the empty file is rewritten
			// below.
			if (!File.Exists(path))
			{
				File.Create(path).Close();
				cate = (string)dgv.CurrentRow.Cells["CategoryFull"].Value;
			}

			string NewPLFilePath = PfmRenamePlayList(dgv, info, (string)dgv.CurrentRow.Cells["Name"].Value);
			ushort retVal = database.EditPlayList(info);
			if (retVal != -1 && retVal != 65535)
			{
				dgv.CurrentRow.Cells["PLAYLIST_ID"].Value = retVal;
				//Database.bin file save...
				SaveDatabase(database, selectedDevice.DrivePath);

				// The file is rewritten only when the category changed or the file was just
				// recreated. The load happens first so that Save keeps the existing items.
				if (cate != null)
				{
					switch (selectedPLTab)
					{
						case TYPE_PLAYLIST_TAB.PLAYLIST:
							list = new PlayList(99);
							break;
						case TYPE_PLAYLIST_TAB.FAVORITES:
							list = new PlayList(99);
							break;
						case TYPE_PLAYLIST_TAB.TOP40:
							list = new PlayList(40);
							break;
					}
					bool loaded = false;
					try
					{
						//a file made empty above has no items to lose
						loaded = LoadPlayList(list, selectedDevice.DrivePath, filename) || new FileInfo(path).Length == 0;
					}
					catch (DBFatalException exc)
					{
						throw exc;
					}
					catch (Exception exc)
					{
						DDJMessageDialog.Error(this, exc.Message);
					}
					try
					{
						// If loading failed the file is not saved, so an empty list never
						// overwrites a file that still holds items.
						if (loaded)
						{
							SavePlayList(list, selectedDevice.DrivePath, filename, false);
						}
					}
					catch (DBFatalException exc)
					{
						throw exc;
					}
					catch (Exception exc)
					{
						DDJMessageDialog.Error(this, exc.Message);
					}
				}
				if (NewPLFilePath != null)
				{
					File.Move(path, NewPLFilePath);
				}

				//get playList List
				database.GetPlayLists(playListMngrWhole);

				UpdateDataGridPlayListID();
				dataGridPlayList.Enabled = false;

				// Both handlers are detached while the search combo is rebuilt and the old row is
				// made current. Otherwise those changes would run
				// dataGridPlayList_SelectionChanged and load a playlist.
				dataGridPlayList.SelectionChanged -= dataGridPlayList_SelectionChanged;
				dataGridPlayList.CurrentCellChanged -= dataGridPlayList_CurrentCellChanged;

				//setting combobox; because of unfiltering..
				UpdatePLSearchCombo();

				//restore selected
				foreach (DataGridViewRow row in dataGridPlayList.Rows)
				{
					if ((int)row.Cells["PLAYLIST_ID"].Value == selectedCellOldPLID)
					{
						dataGridPlayList.CurrentCell = row.Cells["Name"];
						break;
					}
				}

				dataGridPlayList.SelectionChanged += dataGridPlayList_SelectionChanged;
				dataGridPlayList.CurrentCellChanged += dataGridPlayList_CurrentCellChanged;
				dataGridPlayList.Enabled = true;
				return true;
			}

			ThrowTerminateAppFatalError(path);
			return false;
		}
		#endregion

		#region "dataGrid_KeyDown(~)" (Delete the PlayList row)
		/// <summary>
		/// Delete takes the same path as the context menu's delete item.
		/// </summary>
		private void dataGridPlayList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				contextPlayListDelete_Click(sender, e);
			}
		}
		#endregion

		#region "dataGridPlayList_CellFormatting(~) and CellEndEdit" (replacing category)
		/// <summary>
		/// Outside editing, the Category column shows CategoryFull. The stored Category value is
		/// the article-stripped text set in CellEndEdit.
		/// </summary>
		private void dataGridPlayList_CellFormatting(object sender, System.Windows.Forms.DataGridViewCellFormattingEventArgs e)
		{
			if (!cellEditing)
			{
				DataGridView dataGridPL = (DataGridView)sender;
				if (e.ColumnIndex == dataGridPL.Columns["Category"].Index)
				{
					e.Value = dataGridPL.Rows[e.RowIndex].Cells["CategoryFull"].Value;
				}
			}
		}
		#endregion
		
		#region "dataGrid_EditingControlShowing(~)" (adding restriction editbox)
		private void dataGridPlayList_EditingControlShowing(object sender, System.Windows.Forms.DataGridViewEditingControlShowingEventArgs e)
		{
			//find the event object
			DataGridView dataGridPL = (DataGridView)sender;

			// Each edit attaches one pair of handlers according to the column. CellEndEdit removes
			// both pairs, because removing a delegate that was never added does nothing.
			editBoxDGPlayList = e.Control;
			if (dataGridPL.CurrentCell.ColumnIndex == dataGridPL.Columns["Name"].Index)
			{
				//PlayList Name
				//capturing editing... For picking up Max char limit
				editBoxDGPlayList.TextChanged += eventFileNameTextChanged;
				//capturing keypress(alphabat, etc... not regular)
				editBoxDGPlayList.KeyPress += eventFileNameKeyPress;
			}
			else if (dataGridPL.CurrentCell.ColumnIndex == dataGridPL.Columns["Category"].Index)
			{
				//Category include Article(The, A, An)
				editBoxDGPlayList.Text = (string)dataGridPL.CurrentRow.Cells["CategoryFull"].Value;
				validText = (string)dataGridPL.CurrentRow.Cells["CategoryFull"].Value;
				//capturing editing... to pick up max char limit
				editBoxDGPlayList.TextChanged += eventValidTextChanged;
				//capturing keypress(alphabat, etc... not regular)
				editBoxDGPlayList.KeyPress += eventValidKeyPress;
			}
		}

		private void dataGridPlayList_CellBeginEdit(object sender, System.Windows.Forms.DataGridViewCellCancelEventArgs e)
		{
			if (Type.GetType("Mono.Runtime") != null && Control.MouseButtons != MouseButtons.None)
			{
				e.Cancel = true;	// Mono begins editing on a click on the current cell, whatever EditMode says; as on Windows, F2 only
				return;
			}

			DataGridView dataGridPL = (DataGridView)sender;
			DataGridViewCellCollection collection = dataGridPL.CurrentRow.Cells;

			//this bool(cellEditing) use for cell_value_Changed method
			cellEditing = true;
			if (collection["Name"].Value.GetType() == typeof(System.DBNull))
			{
				lastPLName = "";
			}
			else
			{
				lastPLName = collection["Name"].Value.ToString();
			}
			if (dataGridPL.CurrentCell.Value.GetType() == typeof(System.DBNull))
			{
				validText = "";
			}
			else
			{
				validText = dataGridPL.CurrentCell.Value.ToString();
			}
		}

		private void dataGridPlayList_CellEndEdit(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			DataGridView dataGridPL = (DataGridView)sender;
			// All four handlers are removed, because EditingControlShowing adds the file-name pair
			// or the valid-text pair depending on the column.
			editBoxDGPlayList.TextChanged -= eventValidTextChanged;
			editBoxDGPlayList.KeyPress -= eventValidKeyPress;
			editBoxDGPlayList.TextChanged -= eventFileNameTextChanged;
			editBoxDGPlayList.KeyPress -= eventFileNameKeyPress;

			cellEditing = false;

			if (e.ColumnIndex == dataGridPL.Columns["Category"].Index)
			{
				DataGridViewCellCollection collection = dataGridPL.Rows[e.RowIndex].Cells;
				collection["Category"].Value = DeleteArticle((string)collection["CategoryFull"].Value);
			}
			bool sorting = playListSorting;
			playListSorting = true;		// Mono: see UpdatePLSearchCombo
			dataSetPlayList.Tables["PlayListList"].AcceptChanges();
			playListSorting = sorting;
		}
		#endregion

		#region "SortingHeader(~)"
		/// <summary>
		/// Only columns with Programmatic sort mode are handled. SetSortKey gets the new column,
		/// the previously sorted column and its glyph direction, and returns the direction to show.
		/// The row that was current is then reselected by its Name.
		/// </summary>
		private void dataGridPlayList_ColumnHeaderMouseClick(object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
		{
			DataGridView dataGridPL = dataGridPlayList;
			if (dataGridPL.Columns[e.ColumnIndex].SortMode == System.Windows.Forms.DataGridViewColumnSortMode.Programmatic)
			{
				playListSorting = true;
				DataView dataView = dataViewPlayList;
				//don't forget nullable..
				string selectedString;
				string CellName;
				//set initial...
				System.Windows.Forms.SortOrder lastDirection = System.Windows.Forms.SortOrder.None;
				string lastCellName = null;

				CellName = dataView.Table.Columns[e.ColumnIndex].ToString();

				if (dataGridPL.CurrentRow != null)
				{
					selectedString = (string)dataGridPL.CurrentRow.Cells["Name"].Value;
				}
				else
				{
					selectedString = null;
				}

				//if last... only existed when dataGridPL was sorted
				if (dataGridPL.SortedColumn != null)
				{
					lastDirection = dataGridPL.Columns[dataGridPL.SortedColumn.Name].HeaderCell.SortGlyphDirection;
					lastCellName = dataView.Table.Columns[dataGridPL.SortedColumn.Name].ToString();
				}

				System.Windows.Forms.SortOrder sortDirection = this.SetSortKey(dataView, null, CellName, lastCellName, lastDirection);
				dataGridPL.Columns[CellName].HeaderCell.SortGlyphDirection = sortDirection;
				SelectRowPlayList(selectedString);
				playListSorting = false;
			}
		}
		#endregion

		#region "updataDataGridPlayListID"
		/// <summary>
		/// Writes each PlayListInfo's ID into the grid row whose Name matches its file name,
		/// ignoring case. Rows with no match keep their old PLAYLIST_ID.
		/// </summary>
		public void UpdateDataGridPlayListID()
		{
			foreach (PlayListInfo info in playListMngrWhole)
			{
				foreach (DataGridViewRow row in dataGridPlayList.Rows)
				{
					if (info.fileName.GetString().Equals(row.Cells["Name"].Value.ToString(), StringComparison.OrdinalIgnoreCase))
					{
						row.Cells["PLAYLIST_ID"].Value = info.playListID;
						break;
					}
				}
			}
		}
		#endregion

		#region "deleteRow_On_Database(for)"
		/// <summary>
		/// Finds the PlayListInfo by the row's NAME, ignoring case, then deletes the database
		/// entry, saves the database, removes the file if present and resets the player when that
		/// playlist is the one playing. A failed database delete ends in
		/// ThrowTerminateAppFatalError.
		/// </summary>
		public bool HandleDeletingPlayList(DataRow row, int index)
		{
			PlayListInfo info = null;
			string filePath;
			ushort retVal;
			string name = (string)row["NAME"];

			foreach (PlayListInfo playListInfo in playListMngrWhole)
			{
				if (!playListInfo.fileName.GetString().Equals(name, StringComparison.OrdinalIgnoreCase))
					continue;
				info = playListInfo;
				break;
			}

			filePath = GetPlayListCopyPath(selectedDevice.DrivePath, info.fileName.GetString());
			retVal = database.DeletePlayList(info);
			if (retVal != -1 && retVal != 65535)
			{
				SaveDatabase(database, selectedDevice.DrivePath);
				
				//delete PL file on drive
				if (File.Exists(filePath))
				{
					File.Delete(filePath);
				}

				if (info.fileName.GetString().Equals(namePlayTrack, StringComparison.OrdinalIgnoreCase))
				{
					ResetPlayerPanel();
				}
				return true;
			}

			ThrowTerminateAppFatalError(filePath);
			return false;
		}

		/// <summary>
		/// Rebuilds the playlist manager from the database, then the grid IDs and the category
		/// combo. Call it after the row has been removed.
		/// </summary>
		public void HandleDeletedPlayList()
		{
			//get playList List
			database.GetPlayLists(playListMngrWhole);

			UpdateDataGridPlayListID();

			//Category Search comboBox setting
			UpdatePLSearchCombo();
		}
		#endregion

		#region "select dataGrid or deleting dataGrid PlayList case(tab), work with UpdatePlayListItem(dgvSelectedRows.Count <= 0)"
		public void PfmSelectedPlayList()
		{
			// The Favorites and Top 40 tabs load their fixed-name lists even with no row selected.
			// The Playlist tab needs a selected row.
			if (dataGridPlayList.SelectedRows.Count > 0 || selectedPLTab == TYPE_PLAYLIST_TAB.FAVORITES || selectedPLTab == TYPE_PLAYLIST_TAB.TOP40)
			{
				//set by selection tab; 
				string name = (dataGridPlayList.SelectedRows.Count > 0) ? (string)dataGridPlayList.SelectedRows[0].Cells["Name"].Value : null;
				switch (selectedPLTab)
				{
					case TYPE_PLAYLIST_TAB.PLAYLIST:
						//PL
						playList = PfmLoadPlayList(name);
						break;
					case TYPE_PLAYLIST_TAB.FAVORITES:
						//FAVORITES
						playList = PfmLoadPlayList("Favorites");
						break;
					case TYPE_PLAYLIST_TAB.TOP40:
						//TOP40
						playList = PfmLoadPlayList("Top 40");
						break;
				}

				if (playList != null)
				{
					// A playlist track currently loaded in the player is stopped, because the item
					// list it came from is being replaced.
					if (namePlayTrack.Length > 0 && contentPlayTrack != null)
					{
						//playstop and reset button; 
						ResetPlayerPanel();
					}
					selectedCellOldPLID = (dataGridPlayList.SelectedRows.Count > 0) ? (int)dataGridPlayList.SelectedRows[0].Cells["PLAYLIST_ID"].Value : 0;
				}
				else
				{
					DeleteNotExistPlayListRow();
				}
			}
		}

		public void DeleteNotExistPlayListRow()
		{
			// Assumes a selected row exists, since SelectedRows[0] is read directly.
			int index = dataGridPlayList.SelectedRows[0].Index;
			DDJMessageDialog.Error(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.PL_NOT_EXIST));
			//must modifying false, set because.on next method(SavePlayListItem -> SavePlayList) occur playlistmodifying case.
			playListModifying = false;
			DataRowView rowView = (DataRowView)dataGridPlayList.SelectedRows[0].DataBoundItem;
			if (HandleDeletingPlayList(rowView.Row, index))
			{
				// The grid row is only deleted after the database delete succeeds. AcceptChanges
				// then commits the deletion to the table.
				rowView.Delete();
			}
			HandleDeletedPlayList();
			dataSetPlayList.Tables["PlayListList"].AcceptChanges();
			UpdateButtonEnableState();
		}

		/// <summary>
		/// Returns true when there are no unsaved item changes. On the Playlist tab the user is
		/// asked; OK returns true without saving here, and Cancel returns false with the flag left
		/// set. Favorites and Top 40 are saved silently and count as OK.
		/// </summary>
		public bool OperatePLIgnoreMsg()
		{
			DialogResult retVal = new DialogResult();
			if (!playListModifying)
			{
				return true;
			}

			bool blResult = false;
			switch (selectedPLTab)
			{
				//MODIFYING STRING
				case TYPE_PLAYLIST_TAB.PLAYLIST:
					retVal = DDJMessageDialog.OKCancel(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.PL_NOT_SAVED));
					break;
				case TYPE_PLAYLIST_TAB.FAVORITES:
				case TYPE_PLAYLIST_TAB.TOP40:
					buttonPLItemSave_Click(null, null);
					retVal = System.Windows.Forms.DialogResult.OK;
					break;
			}
			if (retVal == System.Windows.Forms.DialogResult.OK)
			{
				playListModifying = false;
				blResult = true;
			}
			return blResult;
		}

		/// <summary>
		/// save the playlist file in the playlist directory.
		/// </summary>
		/// <param name="list">instance of playlist</param>
		/// <param name="drivePath">selected storage path</param>
		/// <param name="fileName">playlist saved in the name</param>
		/// <param name="reset">passed to the playlist save</param>
		public bool SavePlayList(PlayList list, string drivePath, string fileName, bool reset)
		{
			// An IOException while saving removes the file at that path and shows a
			// broken-registration message. Other non-fatal errors are shown as they are. Both
			// return false.
			string path = GetPlayListCopyPath(drivePath, fileName);
			try
			{
				list.Save(path, reset);
				return true;
			}
			catch (DBFatalException exc)
			{
				throw exc;
			}
			catch (IOException)
			{
				//delete the previous playlist file
				File.Delete(path);
				DDJMessageDialog.Error(this, DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.ERR_PLAYLIST_REGIST_BROKEN));
			}
			catch (Exception exc)
			{
				DDJMessageDialog.Error(this, exc.Message);
			}
			return false;
		}

		/// <summary>
		/// load the playlist file from the playlist directory.
		/// </summary>
		/// <param name="list">instance of playlist</param>
		/// <param name="drivePath">selected storage path</param>
		/// <param name="fileName">playlist saved in the name</param>
		public bool LoadPlayList(PlayList list, string drivePath, string fileName)
		{
			// A missing file returns false with no message. Any other non-fatal error is shown and
			// also returns false.
			string path = GetPlayListCopyPath(drivePath, fileName);

			try
			{
				if (File.Exists(path))
				{
					list.Load(path);
					return true;
				}
			}
			catch (DBFatalException exc)
			{
				throw exc;
			}
			catch (Exception exc)
			{
				DDJMessageDialog.Error(this, exc.Message);
			}
			return false;
		}
		#endregion

		#region "dataGridPlayListItem_SelectionChanged(~)"
		private void dataGridPlayListItem_SelectionChanged(object sender, System.EventArgs e)
		{
			// pLItemUpdating suppresses button-state updates while the item grid is being
			// refilled.
			if (!pLItemUpdating)
			{
				UpdateButtonEnableState();
			}
		}
		#endregion

		#region "dataGridPlayListItem_MouseDown" (DragnDrop)"
		private void dataGridPlayListItem_CellMouseDown(object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
		{
			// mouseDownPoint equal to Point.Empty means no drag is pending. A press on a header
			// (RowIndex below 0) clears it, and a right press only selects the cell.
			if (e.RowIndex < 0)
			{
				mouseDownPoint = Point.Empty;
			}
			else if (e.Button == MouseButtons.Right)
			{
				SelectDataGridCell((DataGridView)sender, e.RowIndex, e.ColumnIndex);
				return;
			}
		}
		private void dataGridPlayListItem_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				Point pos = new Point(e.X, e.Y);
				mouseDownPoint = pos;
				return;
			}
			mouseDownPoint = Point.Empty;
		}

		private void dataGridPlayListItem_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			mouseDownPoint = Point.Empty;
		}

		// Start dragging the selected playlist items (to move them in the list)
		private void dataGridPlayListItem_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A drag starts only when the left button has been held since a press recorded in
			// MouseDown.
			if ((e.Button & MouseButtons.Left) != MouseButtons.Left || mouseDownPoint == Point.Empty)
			{
				return;
			}
			Size dragSize = SystemInformation.DragSize;
			// The dead zone is centred on the press point. With DragSize 4x4 and a press at
			// (100,50), the rectangle spans x 98 to 101 and y 48 to 51, so a move to (102,50)
			// starts the drag.
			Rectangle dragRect = new Rectangle(mouseDownPoint.X - dragSize.Width / 2, mouseDownPoint.Y - dragSize.Height / 2, dragSize.Width, dragSize.Height);
			if (dragRect.Contains(e.X, e.Y) || dataGridPlayListItem.SelectedRows.Count == 0)
			{
				return;
			}
			DataObject data = new DataObject();
			data.SetData(typeof(DataGridViewSelectedRowCollection), dataGridPlayListItem.SelectedRows);

			mouseDownPoint = Point.Empty;
			// DoDragDrop blocks until the drop ends. dragParent is set around it so DragOver and
			// DragDrop can tell an internal reorder from a drop from the content grid.
			dragParent = dataGridPlayListItem;
			dataGridPlayListItem.DoDragDrop(data, DragDropEffects.Move);
			dragParent = null;
			timerPLAutoScroll.Stop();
		}

		private void dataGridPlayListItem_QueryContinueDrag(object sender, System.Windows.Forms.QueryContinueDragEventArgs e)
		{
			// If the right mouse button is pressed, cancel the drag.
			if ((e.KeyState & 2) == 2)
			{
				e.Action = DragAction.Cancel;
				return;
			}
		}

		private void dataGridPlayListItem_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (selectedDevice != null && selectedDevice.Valid)
			{
				// Drops are accepted only onto a valid device with a playlist in view, and only
				// for row collections when Move is allowed.
				if (dataGridPlayList.SelectedRows.Count > 0 || selectedPLTab == TYPE_PLAYLIST_TAB.FAVORITES || selectedPLTab == TYPE_PLAYLIST_TAB.TOP40)
				{
					if (e.Data.GetDataPresent(typeof(DataGridViewSelectedRowCollection)))
					{
						if ((e.AllowedEffect & System.Windows.Forms.DragDropEffects.Move) == System.Windows.Forms.DragDropEffects.Move)
						{
							e.Effect = DragDropEffects.Move;
							return;
						}
						e.Effect = DragDropEffects.None;
						return;
					}
					e.Effect = DragDropEffects.None;
				}
			}
		}

		private void dataGridPlayListItem_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Auto-scrolling runs only for internal reorders. DragLeave and DragDrop stop it.
			if (dragParent == dataGridPlayListItem)
				timerPLAutoScroll.Start();		// for scroll
		}

		private void dataGridPlayListItem_DragLeave(object sender, System.EventArgs e)
		{
			timerPLAutoScroll.Stop();
		}

		private void dataGridPlayListItem_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{

			if (e.Effect != DragDropEffects.None)
			{
				if (e.Data.GetDataPresent(typeof(DataGridViewSelectedRowCollection)))
				{
					DataGridViewSelectedRowCollection dgvSelectedRows = (DataGridViewSelectedRowCollection)e.Data.GetData(typeof(DataGridViewSelectedRowCollection));

					object source = dragParent;
					// Rows dragged from the content grid are added to the current playlist, and
					// any errors collected are shown after the batch.
					if (source == dataGridContent)
					{
						AddPlayListItems(playList, dgvSelectedRows);
						DisplayErrorMsg();
					}
					else if (source == dataGridPlayListItem)
					{
						int dstRowIndex;
						Point mousePosition = new Point(e.X, e.Y);
						Point clientPosition = this.dataGridPlayListItem.PointToClient(mousePosition);
						DataGridView.HitTestInfo hitTest = this.dataGridPlayListItem.HitTest(clientPosition.X, clientPosition.Y);
						// The target row comes from hit-testing the drop point in client
						// coordinates. Each dragged row is passed to MovePlayListItem with that
						// same index, in the order SelectedRows lists them.
						dstRowIndex = hitTest.RowIndex;
						foreach (DataGridViewRow row in dgvSelectedRows)
						{
							MovePlayListItem(playList, row, dstRowIndex);
						}
					}
				}
			}
			timerPLAutoScroll.Stop();
		}
		#endregion

		#region "dataGridPlayListItem_CellMouseDoubleClick(~)"
		private void dataGridPlayListItem_CellMouseDoubleClick(object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
		{
			if (e.RowIndex >= 0)
			{
				//left button action
				if (e.Button == MouseButtons.Left)
				{
					DataRowView drv;
					//all content row number update for only view error..
					Content temp = contentMngrWhole.GetContentByMT_DB_ID(contentMngrPlayList[e.RowIndex].masterID);
					drv = GetRowByContent(temp);
					ReloadRow(drv.Row);

					//play content
					PlayCurrentContent((DataGridView)sender, contentMngrPlayList[e.RowIndex].masterID, GetRelatedPlayTrackName(), e.RowIndex);
				}
			}
		}
		#endregion
	}

}
