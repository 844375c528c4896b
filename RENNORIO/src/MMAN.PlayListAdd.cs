/*
 * Creates, imports and copies playlists on the selected device, and handles the playlist-item,
 * search and player-panel buttons of the main form. A new or imported list first goes through
 * PfmAddPlayList, which registers it in a database and returns it with its ID. It then goes
 * through PfmAddPlayListRow, which mirrors it into the playlist grid's table and refreshes the
 * grid, search combo and buttons. The import and transport loops copy each track with
 * CopyAddContent, add it to the list through AddPLItemReadyContent and report progress with
 * UpdateProgressValue, stopping when the shared abort flags are set. Content search builds a
 * DataView RowFilter from the search boxes, escaping user text with AdjustKeyString, and rewind
 * and forward step the play index through whichever grid is playing.
 */
using DDJDatabase;
namespace RENNORIO
{
	public partial class MMAN : System.Windows.Forms.Form
	{
		/// <summary>
		/// Asks for a new playlist's name and category, writes an empty list file, registers it and
		/// refreshes the views; returns false as soon as any step is refused or fails.
		/// </summary>
		public bool PfmCreatePlayList()
		{
			if (!OperatePLIgnoreMsg())
			{
				return false;
			}
			// The table holds one row per playlist, so at 1000 rows or more no further list is
			// created and the PL_OVER_MAX message is shown.
			if (dataViewPlayList.Table.Rows.Count >= 1000)
			{
				BrameVo.BELVELIOMessageDialog.Error(this, BrameVo.DLG_RENNORIO.ReturnMSG(BrameVo.MSG_RENNORIO.PL_OVER_MAX));
				return false;
			}
			System.Collections.Generic.List<DDJString.ByteString> categories = new System.Collections.Generic.List<DDJString.ByteString>();
			database.GetCategoryTable(categories);
			// With a drive path of "E:\" this gives "E:\RALRALIX_DJ\PLAYLISTS", the folder the
			// dialog works in.
			string folder = System.IO.Path.Combine(selectedDevice.DrivePath, System.IO.Path.Combine("RALRALIX_DJ", "PLAYLISTS"));
			string empty = "";
			CreatePlayList dialog = new CreatePlayList(folder, empty, empty, categories, false);
			if (dialog.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
			{
				return false;
			}
			GarvoNix.PlayList list = new GarvoNix.PlayList(99);
			// The list file is saved before the database entry is added, so AddPlayListRow can
			// delete that file again if registering it fails fatally.
			if (!SavePlayList(list, selectedDevice.DrivePath, dialog.fileName, true))
			{
				return false;
			}
			if (!AddPlayListRow(selectedDevice.DrivePath, dialog.fileName, dialog.category))
			{
				return false;
			}
			UpdatePlayListItem(list);
			UpdatePlayListLabel();
			return true;
		}

		/// <summary>
		/// Adds a PlayListInfo with the given name and category to dB and returns it carrying the
		/// ID the database assigned. The info starts with ID 65535, and a returned ID of -1 or
		/// 65535 counts as failure: ThrowTerminateAppFatalError is then called with the list's file
		/// path and null is returned.
		/// </summary>
		private DDJDatabase.PlayListInfo PfmAddPlayList(DDJDatabase.Database dB, string fileName, string category)
		{
			DDJDatabase.PlayListInfo info = new DDJDatabase.PlayListInfo();
			info.playListID = 65535;
			info.fileName.SetString(fileName);
			info.category.SetString(category);
			int id = dB.AddPlayList(info);
			if (id != -1 && id != 65535)
			{
				info.playListID = (ushort)id;
				return info;
			}
			ThrowTerminateAppFatalError(GetPlayListCopyPath(selectedDevice.DrivePath, fileName));
			return null;
		}

		/// <summary>
		/// Appends a row for info to the playlist table and brings the rest of the UI in line.
		/// Column 0 holds the ID, 1 the file name, 2 the category passed through DeleteArticle and
		/// 3 the raw category; any other columns stay null. Always returns true.
		/// </summary>
		private bool PfmAddPlayListRow(DDJDatabase.Database dB, DDJDatabase.PlayListInfo info)
		{
			object[] values = new object[dataViewPlayList.Table.Columns.Count];
			values[3] = info.category.GetString();
			values[0] = info.playListID;
			values[1] = info.fileName.GetString();
			values[2] = DeleteArticle(info.category.GetString());
			dataViewPlayList.Table.Rows.Add(values);
			SelectRowPlayList(info.fileName.GetString());
			// playListMngrWhole is reloaded from dB so that it includes the new list before the
			// IDs and the search combo are refreshed.
			dB.GetPlayLists(playListMngrWhole);
			UpdateDataGridPlayListID();
			UpdatePLSearchCombo();
			// Keeps selectedCellOldPLID on the new row; SearchPlayList keeps the same field up to
			// date when the filter changes.
			selectedCellOldPLID = (int)dataGridPlayList.CurrentRow.Cells["PLAYLIST_ID"].Value;
			UpdateButtonEnableState();
			return true;
		}

		/// <summary>
		/// Registers a playlist whose file is already written, shows it in the grid and saves the
		/// database to driveDest; returns true only when all of that succeeds.
		/// </summary>
		public bool AddPlayListRow(string driveDest, string fileName, string category)
		{
			bool result = false;
			try
			{
				PfmAddPlayListRow(database, PfmAddPlayList(database, fileName, category));
				SaveDatabase(database, driveDest);
				result = true;
			}
			catch (DBFatalException)
			{
				// On a DBFatalException the playlist file written earlier is deleted, so no list
				// file is left without a database entry, and the exception is rethrown.
				string path = GetPlayListCopyPath(driveDest, fileName);
				if (System.IO.File.Exists(path))
				{
					System.IO.File.Delete(path);
				}
				throw;
			}
			catch (System.Exception ex)
			{
				// Any other exception is only logged, and the method returns false.
				BrameVo.ApplicationLog.Trace.WriteLine(ex.Message);
			}
			return result;
		}

		/// <summary>
		/// Copies each file that importer found to the device, adds its content to list, then saves
		/// list and registers it under fileName with an empty category. The loop covers progressMax
		/// entries of importer.ExistFilePathList and ends early once either abort flag is set.
		/// </summary>
		public bool PfmAddImportedPlayList(GarvoNix.PlayList list, LanveRex.PlayListImporter importer, string fileName)
		{
			bool result = false;
			int addedCount = 0;
			try
			{
				for (int i = 0; i < progressMax && !progressAbortHookLoop && !progressAborting; i++)
				{
					LanveRex.MusicFilePathInfo fileInfo = importer.ExistFilePathList[i];
					string pathSrc = System.IO.Path.Combine(fileInfo.dirPath, fileInfo.fileName);
					// The count taken before the copy shows afterwards whether CopyAddContent
					// created a new content or matched one already present.
					int numContentOld = contentMngrWhole.Count;
					UpdateProgressValue(addedCount, pathSrc);
					System.Windows.Forms.Application.DoEvents();
					string pathDest = CopyAddContent(database, contentMngrWhole, selectedDevice.DrivePath, pathSrc, m_PathsLastAdded, m_IDsLastAdded);
					// A null path is reported and stops the loop only when the 50000-content limit
					// is reached; any other null result just skips that file.
					if (pathDest == null)
					{
						if (contentMngrWhole.Count >= 50000)
						{
							BrameVo.BELVELIOMessageDialog.Error(progressDlg, BrameVo.DLG_RENNORIO.ReturnMSG(BrameVo.MSG_RENNORIO.CONT_OVER_MAX));
							break;
						}
					}
					else
					{
						AddPLItemReadyContent(list, contentMngrWhole, selectedDevice.DrivePath, pathDest, numContentOld);
						// Files that matched existing content still go into the list, but only
						// newly added contents advance addedCount and the progress bar.
						if (numContentOld != contentMngrWhole.Count)
						{
							addedCount++;
							UpdateProgressValue(addedCount, pathSrc);
							System.Windows.Forms.Application.DoEvents();
						}
					}
				}
			}
			catch (DBFatalException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				// Other errors are shown and end the loop, but the list is still saved and
				// registered below unless the user aborted.
				BrameVo.BELVELIOMessageDialog.Error(this, ex.Message);
			}
			if (!progressAborting)
			{
				// True when the list ends up with a different number of items than
				// importer.AllFileCount; the flag is handed to SavePlayList as its fourth
				// argument.
				bool countMismatch = list.GetContentsCnt() != importer.AllFileCount;
				SavePlayList(list, selectedDevice.DrivePath, fileName, countMismatch);
				PfmAddPlayListRow(database, PfmAddPlayList(database, fileName, ""));
				result = true;
			}
			else
			{
				// On abort the list is emptied by deleting index 0 count times, since each
				// deletion moves the remaining items down one place.
				int count = list.GetContentsCnt();
				for (int i = 0; i < count; i++)
				{
					list.DeleteContent(0);
				}
			}
			return result;
		}

		/// <summary>
		/// Copies the tracks of the playlist shown in contentMngrPlayList to the device at
		/// driveDest, registering them in dB and collecting them in a new listDest. The list is
		/// registered in dB before any copy, and mngrDest is loaded from dB so that a copy which
		/// matches an existing destination content leaves its count unchanged.
		/// </summary>
		public bool PfmAddTransportedPlayList(DDJDatabase.Database dB, GarvoNix.PlayList listSrc, string driveDest, string fileName, string category)
		{
			bool result = false;
			int addedCount = 0;
			DDJContents.ContentsManager mngrDest = new DDJContents.ContentsManager();
			GarvoNix.PlayList listDest = new GarvoNix.PlayList(99);
			DDJDatabase.PlayListInfo info = PfmAddPlayList(dB, fileName, category);
			dB.GetContents(mngrDest);
			try
			{
				for (int i = 0; i < progressMax && !progressAbortHookLoop && !progressAborting; i++)
				{
					// contentMngrPlayList must hold at least progressMax entries; each one is
					// resolved to its content in contentMngrWhole through its masterID.
					DDJContents.Content content = contentMngrWhole.GetContentByMT_DB_ID(contentMngrPlayList[i].masterID);
					string pathSrc = System.IO.Path.GetFullPath(System.IO.Path.Combine(selectedDevice.DrivePath, System.IO.Path.Combine(content.pathName, content.fileNameOrg)));	// the long name, as Windows' GetFullPath gives it (Mono's keeps the 8.3 one): the copy is named by it
					int numContentOld = mngrDest.Count;
					UpdateProgressValue(addedCount, pathSrc);
					System.Windows.Forms.Application.DoEvents();
					string pathDest = CopyAddContent(dB, mngrDest, driveDest, pathSrc, m_PathsLastAdded, m_IDsLastAdded);
					if (pathDest == null)
					{
						if (mngrDest.Count >= 50000)
						{
							BrameVo.BELVELIOMessageDialog.Error(progressDlg, BrameVo.DLG_RENNORIO.ReturnMSG(BrameVo.MSG_RENNORIO.CONT_OVER_MAX));
							break;
						}
					}
					else
					{
						AddPLItemReadyContent(listDest, mngrDest, driveDest, pathDest, numContentOld);
						if (numContentOld != mngrDest.Count)
						{
							addedCount++;
							UpdateProgressValue(addedCount, pathSrc);
							System.Windows.Forms.Application.DoEvents();
						}
					}
				}
			}
			catch (DBFatalException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				BrameVo.BELVELIOMessageDialog.Error(this, ex.Message);
			}
			if (!progressAborting)
			{
				// The mismatch flag compares the source list's item count with the number of items
				// actually placed in listDest.
				bool countMismatch = listSrc.GetContentsCnt() != listDest.GetContentsCnt();
				// The database is saved to driveDest only when the list file was written.
				if (SavePlayList(listDest, driveDest, fileName, countMismatch))
				{
					SaveDatabase(dB, driveDest);
				}
				result = true;
			}
			else
			{
				// On abort the registration made at the start is removed again; ushort.MaxValue
				// from DeletePlayList is treated as a fatal failure.
				ushort deletedID = dB.DeletePlayList(info);
				if (deletedID == ushort.MaxValue)
				{
					ThrowTerminateAppFatalError(GetPlayListCopyPath(selectedDevice.DrivePath, fileName));
					return false;
				}
			}
			// DisplayErrorMsg runs on both the completed and the aborted path.
			DisplayErrorMsg();
			return result;
		}

		/// <summary>
		/// Adds to listDest the content that pathDest refers to; returns true on every path,
		/// including a null pathDest, which adds nothing.
		/// </summary>
		public bool AddPLItemReadyContent(GarvoNix.PlayList listDest, DDJContents.ContentsManager mngr, string driveDest, string pathDest, int numContentOld)
		{
			if (pathDest == null)
			{
				return true;
			}
			// When mngr grew during the copy, the new content is its last one.
			if (numContentOld != mngr.Count)
			{
				listDest.AddContent(mngr.GetLast());
				return true;
			}
			string pathShort = "", fileShort = "";	// the stored names are the short ones (Mono's GetFullPath keeps them)
			// Otherwise the file matched an existing content, so the list is searched for it by
			// full path, compared without case, or by the content IsAlreadyAdded returns for the
			// short path; held stays null when GetShortPath gives an empty result.
			DDJContents.Content held = string.IsNullOrEmpty(DDJContents.Content.GetShortPath(pathDest, ref pathShort, ref fileShort)) ? null : IsAlreadyAdded(mngr, System.IO.Path.Combine(pathShort, fileShort));
			// If no content matches either test, nothing is added.
			foreach (DDJContents.Content content in mngr)
			{
				string path = System.IO.Path.GetFullPath(System.IO.Path.Combine(driveDest, System.IO.Path.Combine(content.pathName, content.fileName)));
				if (path.Equals(pathDest, System.StringComparison.OrdinalIgnoreCase) || content == held)
				{
					listDest.AddContent(content);
					break;
				}
			}
			return true;
		}

		/// <summary>
		/// Sends the progress text and value to progressDlg through Invoke, skipping both while
		/// aborting. With index 3, progressMax 10 and path "E:\a.mp3" the text is "Processing
		/// files... 3 / 10  E:\a.mp3".
		/// </summary>
		public void UpdateProgressValue(int index, string path)
		{
			try
			{
				if (!progressAborting)
				{
					string message = "Processing files... " + index + " / " + progressMax + "  " + path;
					progressDlg.Invoke(setProgressMessageDelegate, new object[] { message });
					progressDlg.Invoke(setProgressValueDelegate, new object[] { index });
				}
			}
			catch (DBFatalException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				// Other exceptions are written to the log with a marker line and then swallowed.
				BrameVo.ApplicationLog.Trace.WriteLine(ex.Message);
				BrameVo.ApplicationLog.Trace.WriteLine("-- Progress Dialog 中断後の Invoke --");
			}
			// progressCurVal is updated even when aborting or when Invoke failed.
			progressCurVal = index;
		}

		/// <summary>
		/// Filters the playlist grid by the category in the search combo and tries to keep the
		/// selected playlist selected. It returns at once while playListSorting is set, and it sets
		/// that flag for its own duration.
		/// </summary>
		public void SearchPlayList()
		{
			if (selectedDevice == null || !selectedDevice.Valid || playListSorting)
			{
				return;
			}
			System.Windows.Forms.DataGridView grid = dataGridPlayList;
			string filterOld = dataViewPlayList.RowFilter;
			string nameOld = grid.SelectedRows.Count > 0 ? (string)grid.SelectedRows[0].Cells["Name"].Value : null;
			playListSorting = true;
			if (comboPlayListSearch.Text.Length != 0 && !comboPlayListSearch.Text.Equals("(All categories)", System.StringComparison.OrdinalIgnoreCase))
			{
				string key = AdjustKeyString(comboPlayListSearch.Text);
				// The pattern has no wildcards, so it must match the whole escaped category;
				// "Rock" matches "Rock" but not "Rock Classics".
				dataViewPlayList.RowFilter = "[CategoryFull] LIKE '" + key + "'";
			}
			else
			{
				dataViewPlayList.RowFilter = "";
			}
			if (grid.SelectedRows.Count > 0)
			{
				System.Windows.Forms.DataGridViewRow row = GetRowPlayList(nameOld);
				// When the previously selected list is filtered out, a new selection is loaded
				// only if OperatePLIgnoreMsg allows it; otherwise the old combo text, filter and
				// selection are restored.
				if (row == null)
				{
					if (OperatePLIgnoreMsg())
					{
						PfmSelectedPlayList();
						UpdatePlayListItem(playList);
						UpdatePlayListLabel();
						UpdateButtonEnableState();
					}
					else
					{
						comboPlayListSearch.Text = selectedComboPLOld;
						dataViewPlayList.RowFilter = filterOld;
						SelectRowPlayList(nameOld);
					}
				}
				else
				{
					if (!((string)grid.SelectedRows[0].Cells["Name"].Value).Equals(nameOld))
					{
						grid.CurrentCell = row.Cells["Name"];
					}
					selectedCellOldPLID = (int)grid.SelectedRows[0].Cells["PLAYLIST_ID"].Value;
				}
			}
			else
			{
				// With no row selected, 0 marks that no playlist is selected.
				selectedCellOldPLID = 0;
			}
			// Remembered so that a refused change can later restore this combo text.
			selectedComboPLOld = comboPlayListSearch.Text;
			playListSorting = false;
		}

		/// <summary>
		/// Shows an open dialog starting at the device's drive and returns the chosen paths, or
		/// null when cancelled.
		/// </summary>
		public string[] ShowFileOpenDialog(string caption, bool multi, string filter, int index)
		{
			System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
			dialog.InitialDirectory = selectedDevice.DrivePath;
			dialog.Filter = filter;
			dialog.FilterIndex = index;
			dialog.Title = caption;
			dialog.FileName = "";
			dialog.RestoreDirectory = true;
			dialog.Multiselect = multi;
			if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				return dialog.FileNames;
			}
			return null;
		}

		/// <summary>
		/// Returns the FileNames array of the save dialog, which holds the one chosen name, or null
		/// when cancelled.
		/// </summary>
		public string[] ShowFileSaveDialog(string caption, string filter, int index)
		{
			System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();
			dialog.InitialDirectory = selectedDevice.DrivePath;
			dialog.Filter = filter;
			dialog.FilterIndex = index;
			dialog.Title = caption;
			dialog.FileName = "";
			dialog.RestoreDirectory = true;
			if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				return dialog.FileNames;
			}
			return null;
		}

		/// <summary>
		/// Returns the chosen folder, or null when cancelled; start sets the initially selected
		/// path under My Computer.
		/// </summary>
		public string ShowFolderBrowseDialog(string caption, string start)
		{
			System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
			dialog.Description = caption;
			dialog.RootFolder = System.Environment.SpecialFolder.MyComputer;
			dialog.SelectedPath = start;
			dialog.ShowNewFolderButton = false;
			if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				return dialog.SelectedPath;
			}
			return null;
		}

		/// <summary>
		/// Moves the selected items up: nothing moves when the top row is selected, otherwise each
		/// selected row is handed to MovePlayListItem with target minIndex - 1, so selected rows 3
		/// and 5 give target 2.
		/// </summary>
		private void buttonPLItemUp_Click(object sender, System.EventArgs e)
		{
			if (dataGridPlayListItem.SelectedRows.Count <= 0)
			{
				return;
			}
			int minIndex = dataGridPlayListItem.SelectedRows[0].Index;
			foreach (System.Windows.Forms.DataGridViewRow row in dataGridPlayListItem.SelectedRows)
			{
				minIndex = System.Math.Min(minIndex, row.Index);
				// Index 0 is the lowest possible, so the scan can stop there.
				if (minIndex <= 0)
				{
					break;
				}
			}
			if (minIndex > 0)
			{
				foreach (System.Windows.Forms.DataGridViewRow row in dataGridPlayListItem.SelectedRows)
				{
					MovePlayListItem(playList, row, minIndex - 1);
				}
			}
		}

		/// <summary>
		/// Moves the selected items down: nothing moves when the last row is selected, otherwise
		/// the row below each selected row is handed to MovePlayListItem with target maxIndex, and
		/// the current cell then moves to the row after maxIndex.
		/// </summary>
		private void buttonPLItemDown_Click(object sender, System.EventArgs e)
		{
			if (dataGridPlayListItem.SelectedRows.Count <= 0)
			{
				return;
			}
			int maxIndex = dataGridPlayListItem.SelectedRows[0].Index;
			foreach (System.Windows.Forms.DataGridViewRow row in dataGridPlayListItem.SelectedRows)
			{
				maxIndex = System.Math.Max(maxIndex, row.Index);
			}
			if (maxIndex < dataGridPlayListItem.Rows.Count - 1)
			{
				foreach (System.Windows.Forms.DataGridViewRow row in dataGridPlayListItem.SelectedRows)
				{
					System.Windows.Forms.DataGridViewRow rowBelow = dataGridPlayListItem.Rows[row.Index + 1];
					MovePlayListItem(playList, rowBelow, maxIndex);
				}
				dataGridPlayListItem.CurrentCell = dataGridPlayListItem.Rows[maxIndex + 1].Cells[" "];
			}
		}

		/// <summary>
		/// Saves the open list under the name its tab implies: the selected grid row's Name on the
		/// playlist tab, fixed names for Favorites and Top 40. playListModifying is cleared
		/// whatever the save returns.
		/// </summary>
		private void buttonPLItemSave_Click(object sender, System.EventArgs e)
		{
			if (selectedDevice == null || !selectedDevice.Valid)
			{
				return;
			}
			string drivePath = selectedDevice.DrivePath;
			switch (selectedPLTab)
			{
				case TYPE_PLAYLIST_TAB.PLAYLIST:
					if (dataGridPlayList.SelectedRows.Count > 0)
					{
						string name = (string)dataGridPlayList.SelectedRows[0].Cells["Name"].Value;
						SavePlayList(playList, drivePath, name, true);
					}
					break;
				case TYPE_PLAYLIST_TAB.FAVORITES:
					SavePlayList(playList, drivePath, "Favorites", true);
					break;
				case TYPE_PLAYLIST_TAB.TOP40:
					SavePlayList(playList, drivePath, "Top 40", true);
					break;
			}
			playListModifying = false;
			UpdateButtonEnableState();
		}

		/// <summary>
		/// This button and the two below reuse the matching context-menu handlers.
		/// </summary>
		private void buttonPLItemAddToPL_Click(object sender, System.EventArgs e)
		{
			contextContentAddToPlayList_Click(sender, e);
		}

		private void buttonPLItemPrint_Click(object sender, System.EventArgs e)
		{
			contextPLItemPrint_Click(sender, e);
		}

		private void buttonPLItemDelete_Click(object sender, System.EventArgs e)
		{
			contextPLItemDelete_Click(sender, e);
		}

		/// <summary>
		/// Applies the search boxes to the content grid while keeping the current row, the column
		/// and the sort glyph. rowDeleting and rowSorting stay set until the grid is rebuilt.
		/// </summary>
		private void buttonSearchExec_Click(object sender, System.EventArgs e)
		{
			if (selectedDevice == null || !selectedDevice.Valid)
			{
				return;
			}
			System.Windows.Forms.Cursor cursorOld = System.Windows.Forms.Cursor.Current;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			rowDeleting = true;
			rowSorting = true;
			int selectedID = -1;
			int selectedColumn = -1;
			if (dataGridContent.CurrentRow != null)
			{
				selectedID = (int)dataGridContent.CurrentRow.Cells["MT_DB_ID"].Value;
				selectedColumn = dataGridContent.CurrentCell.ColumnIndex;
			}
			System.Windows.Forms.SortOrder sortOrder = dataGridContent.Columns[lastSortColumn].HeaderCell.SortGlyphDirection;
			DetachDataSourceContent();
			// Copying the current view into a new table makes a search narrow the rows already
			// shown, not the whole content list.
			System.Data.DataView view = dataViewContent.ToTable().DefaultView;
			dataViewContent = view;
			foreach (System.Data.DataRow row in view.Table.Rows)
			{
				// TimeString is rebuilt as total minutes and two-digit seconds, so 1:02:05 becomes
				// "62:05", which a Time search then matches as text.
				System.TimeSpan time = (System.TimeSpan)row["Time"];
				int minutes = time.Hours * 60 + time.Minutes;
				row["TimeString"] = minutes + ":" + time.Seconds.ToString("#00");
			}
			SearchContent();
			// The hits are copied into dispTable, sorted by sortKeyContent and copied again, so
			// dataViewContent holds only the sorted hits.
			System.Data.DataTable table = dataViewContent.ToTable();
			dispTable = table;
			table.DefaultView.Sort = sortKeyContent;
			dataViewContent = dispTable.DefaultView.ToTable().DefaultView;
			MoveDeleteResetContent();
			AttachDataSourceContent();
			UpdateContentTrackNum();
			SelectRowContent(selectedID, selectedColumn);
			dataGridContent.Columns[lastSortColumn].HeaderCell.SortGlyphDirection = sortOrder;
			if (dataGridContent.Rows.Count == 0)
			{
				BrameVo.BELVELIOMessageDialog.Info(this, "No Match");
			}
			rowDeleting = false;
			rowSorting = false;
			System.Windows.Forms.Cursor.Current = cursorOld;
		}

		private void buttonSearchClear_Click(object sender, System.EventArgs e)
		{
			// Nothing to clear when the view already shows every row of ContentList.
			if (selectedDevice == null || !selectedDevice.Valid || dataViewContent.Count >= dataSetContent.Tables["ContentList"].Rows.Count)
			{
				return;
			}
			System.Windows.Forms.Cursor cursorOld = System.Windows.Forms.Cursor.Current;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			rowSorting = true;
			int selectedID = -1;
			int selectedColumn = -1;
			if (dataGridContent.CurrentRow != null)
			{
				selectedID = (int)dataGridContent.CurrentRow.Cells["MT_DB_ID"].Value;
				selectedColumn = dataGridContent.CurrentCell.ColumnIndex;
			}
			System.Windows.Forms.SortOrder sortOrder = dataGridContent.Columns[lastSortColumn].HeaderCell.SortGlyphDirection;
			DetachDataSourceContent();
			dataSetContent.Tables["ContentList"].DefaultView.Sort = sortKeyContent;
			dataSetContent.Tables["ContentList"].DefaultView.RowFilter = "";
			// Returns to the full ContentList, sorted by sortKeyContent and unfiltered.
			dataViewContent = dataSetContent.Tables["ContentList"].DefaultView.ToTable().DefaultView;
			UpdatePlayingIconAll();
			MoveDeleteResetContent();
			AttachDataSourceContent();
			UpdateContentTrackNum();
			SelectRowContent(selectedID, selectedColumn);
			dataGridContent.Columns[lastSortColumn].HeaderCell.SortGlyphDirection = sortOrder;
			UpdateButtonEnableState();
			rowSorting = false;
			System.Windows.Forms.Cursor.Current = cursorOld;
		}

		/// <summary>
		/// Builds a RowFilter from up to two key and text pairs and applies it to dataViewContent;
		/// with both text boxes empty the filter is "" and every row shows. A Title search for
		/// "abc" gives "TitleFull LIKE '*abc*'". Errors other than DBFatalException are shown and
		/// false is returned.
		/// </summary>
		public bool SearchContent()
		{
			UpdatePlayingIconAll();
			try
			{
				string filter = "";
				if (textSearchKey1.Text.Length > 0)
				{
					filter += MakeSearchString(MakeKeyString(comboSearchKey1.Text), AdjustKeyString(textSearchKey1.Text));
				}
				if (textSearchKey2.Text.Length > 0)
				{
					if (textSearchKey1.Text.Length > 0)
					{
						// The search-type combo's text is placed between the two conditions just
						// as it stands.
						filter += " " + comboSearchType.Text + " ";
					}
					filter += MakeSearchString(MakeKeyString(comboSearchKey2.Text), AdjustKeyString(textSearchKey2.Text));
				}
				dataViewContent.RowFilter = filter;
				UpdateButtonEnableState();
				return true;
			}
			catch (DBFatalException)
			{
				throw;
			}
			catch (System.Exception ex)
			{
				BrameVo.BELVELIOMessageDialog.Error(this, ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Maps combo labels to the column they search; any other label, such as Year or BPM, is
		/// returned unchanged, and matching is exact and case-sensitive.
		/// </summary>
		private string MakeKeyString(string strCombo)
		{
			if (strCombo.Equals("Title"))
			{
				strCombo = "TitleFull";
			}
			else if (strCombo.Equals("Artist"))
			{
				strCombo = "ArtistFull";
			}
			else if (strCombo.Equals("Album"))
			{
				strCombo = "AlbumFull";
			}
			else if (strCombo.Equals("Genre"))
			{
				strCombo = "GenreFull";
			}
			else if (strCombo.Equals("Time"))
			{
				strCombo = "TimeString";
			}
			else if (strCombo.Equals("FileName"))
			{
				strCombo = "FileNameFull";
			}
			return strCombo;
		}

		private string MakeSearchString(string key, string strText)
		{
			if (key.Equals("Year") || key.Equals("BPM"))
			{
				// Year and BPM are numbers, so they are converted to text for LIKE; negative
				// values become an empty string, which a non-empty key never matches, and BPM 128
				// matches "12".
				return "IIF( [" + key + "] >= 0, Convert([" + key + "], 'System.String'), '' ) LIKE '*" + strText + "*'";
			}
			return key + " LIKE '*" + strText + "*'";
		}

		/// <summary>
		/// Escapes text for a DataView expression: listed characters are wrapped in brackets, a
		/// single quote is doubled and trailing spaces are removed, so "a*b'c " becomes "a[*]b''c".
		/// </summary>
		public string AdjustKeyString(string key)
		{
			const string bracketChars = "\n\t\r~()#\\/=><+-*%&|^\"[]";
			string result = "";
			foreach (char c in key)
			{
				if (bracketChars.IndexOf(c) >= 0)
				{
					result += "[" + c + "]";
				}
				else if (c == '\'')
				{
					result += "''";
				}
				else
				{
					result += c;
				}
			}
			return result.TrimEnd(' ');
		}

		/// <summary>
		/// Resets the player panel and clears the play state; when a track was playing, its grid
		/// row is rewritten and the playing icon is removed first.
		/// </summary>
		public void ResetPlayerPanel()
		{
			playerPanel.GetVolume();
			playerPanel.Reset();
			DDJContents.Content content = contentPlayTrack;
			if (content != null)
			{
				RewriteContentDifferent(rowPlayTrackContent, content, false);
				SetPlayingIcon(GetRowByIcon(), (System.Data.DataRowView)null);
			}
			contentPlayTrack = null;
			viewPlayTrack = null;
			rowPlayTrackContent = null;
			indexPlayTrack = -1;
			lastPlayTrack = -1;
		}

		private void playerPanelStop_Click(object sender, System.EventArgs e)
		{
			// The second argument is true while contentModifying is set.
			SaveContentModified(contentPlayTrack, contentModifying != null, false);
		}

		/// <summary>
		/// Steps indexPlayTrack back through the grid the track came from, the content grid when
		/// namePlayTrack is empty and the playlist items otherwise, until a track whose file exists
		/// is found. At index 0 or below it restores lastPlayTrack and closes the player.
		/// </summary>
		private void playerPanelRewind_Click(object sender, System.EventArgs e)
		{
			if (selectedDevice == null)
			{
				return;
			}
			do
			{
				if (!selectedDevice.Valid || contentPlayTrack == null)
				{
					return;
				}
				System.Windows.Forms.DataGridView grid = namePlayTrack.Length == 0 ? dataGridContent : dataGridPlayListItem;
				if (indexPlayTrack <= 0)
				{
					indexPlayTrack = lastPlayTrack;
					playerPanel.Close();
					return;
				}
				indexPlayTrack--;
				System.Windows.Forms.DataGridViewRow row = grid.Rows[indexPlayTrack];
				int id;
				if (namePlayTrack.Length == 0)
				{
					id = (int)row.Cells["MT_DB_ID"].Value;
				}
				else
				{
					// In playlist mode the ID comes from contentMngrPlayList at the same index,
					// not from the grid row.
					id = contentMngrPlayList[indexPlayTrack].masterID;
				}
				DDJContents.Content content = contentMngrWhole.GetContentByMT_DB_ID((ushort)id);
				// Tracks whose content or file is missing are skipped and the loop moves one step
				// further.
				if (content != null && System.IO.File.Exists(System.IO.Path.GetFullPath(System.IO.Path.Combine(selectedDevice.DrivePath, System.IO.Path.Combine(content.pathName, content.fileName)))))
				{
					PfmShiftPlayTrack(content, row);
					return;
				}
			}
			while (selectedDevice != null);
		}

		/// <summary>
		/// Works like rewind in the other direction, stopping at the grid's last row.
		/// </summary>
		private void playerPanelForward_Click(object sender, System.EventArgs e)
		{
			if (selectedDevice == null)
			{
				return;
			}
			do
			{
				if (!selectedDevice.Valid || contentPlayTrack == null)
				{
					return;
				}
				System.Windows.Forms.DataGridView grid = namePlayTrack.Length == 0 ? dataGridContent : dataGridPlayListItem;
				if (indexPlayTrack >= grid.Rows.Count - 1)
				{
					indexPlayTrack = lastPlayTrack;
					playerPanel.Close();
					return;
				}
				indexPlayTrack++;
				System.Windows.Forms.DataGridViewRow row = grid.Rows[indexPlayTrack];
				int id;
				if (namePlayTrack.Length == 0)
				{
					id = (int)row.Cells["MT_DB_ID"].Value;
				}
				else
				{
					id = contentMngrPlayList[indexPlayTrack].masterID;
				}
				DDJContents.Content content = contentMngrWhole.GetContentByMT_DB_ID((ushort)id);
				if (content != null && System.IO.File.Exists(System.IO.Path.GetFullPath(System.IO.Path.Combine(selectedDevice.DrivePath, System.IO.Path.Combine(content.pathName, content.fileName)))))
				{
					PfmShiftPlayTrack(content, row);
					return;
				}
			}
			while (selectedDevice != null);
		}
	}
}
