/*
 * Builds four in-memory tables (drives, contents, playlists and playlist items), binds each to its
 * grid, and moves column widths and selections between the grids and the config params.
 * PrepareDataSet must run first, because MakeDeviceRow sizes its rows from the drive table and
 * every Attach method addresses the columns by name. Attach methods read widths from config,
 * Detach methods write them back before unbinding, and the Set methods reapply widths or
 * selections while the grids are bound. A worker loop calls checkDeviceDelegate on the UI thread
 * roughly every ten seconds. Drive rows come from MakeDeviceRow, which skips some drives and flags
 * others as holding a database.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;

using System.Data;
using Contents = DDJContents;
using Database = DDJDatabase;
using Player = NorreZo;
using Device = DDJDevice;
using Utility = BrameVo;
using PlayList = GarvoNix;
using PlayListImporter = LanveRex;
using PlayListPrinter = GarvoNixPrinter;
using FileManager = GarriZo;
using Progress = DDJProgressDlg;
using AutoBPM = DDJAutoBPM;

namespace RENNORIO
{
	///
	/// <summary>
	/// View Form of MMAN.
	/// </summary>
	///
	public partial class MMAN : Form
	{
		// data sets and views of the lists
		private DataSet dataSetDevice = new DataSet();
		private DataSet dataSetContent = new DataSet();
		private DataSet dataSetPlayList = new DataSet();
		private DataSet dataSetPlayListItem = new DataSet();
		/// <summary>
		/// dataViewDevice, dataViewPlayList and dataViewPlayListItem are the DefaultView of their
		/// tables, so rows added through .Table show in their grids; dataViewContent is built
		/// differently (see ContentList below).
		/// </summary>
		private DataView dataViewDevice;
		private DataView dataViewContent;
		private DataView dataViewPlayList;
		private DataView dataViewPlayListItem;
		// device icons (active / normal)
		private Image imageDNHD_0 = Properties.Resources.DNHD_0;
		/// <summary>
		/// MakeDeviceRow puts the _0 image of a pair on a drive first and swaps in the _1 image
		/// only when the drive holds the database file; the DNHD pair is picked when a marker file
		/// exists, USBHD otherwise.
		/// </summary>
		private Image imageDNHD_1 = Properties.Resources.DNHD_1;
		private Image imageUSBHD_0 = Properties.Resources.USBHD_0;
		private Image imageUSBHD_1 = Properties.Resources.USBHD_1;

		//===========================================================================
		// prepare data set
		//===========================================================================

		//===========================================================================
		public void PrepareDataSet() {
			// PREPARE DataTable FOR drivelist
			// CREATE a Table
			dataSetDevice.Tables.Add("DriveList");
			// DEFINE Columns
			dataSetDevice.Tables["DriveList"].Columns.Add("Path", typeof(string));
			// MakeDeviceRow fills rows by index, so this column order (Path, Icon, Name,
			// BlankArea) must match indexes 0 to 3 there.
			dataSetDevice.Tables["DriveList"].Columns.Add("Icon", typeof(Image));
			dataSetDevice.Tables["DriveList"].Columns.Add("Name", typeof(string));
			// Path becomes the primary key below, so Rows.Add throws a ConstraintException if a
			// row for the same drive path is already in the table.
			dataSetDevice.Tables["DriveList"].Columns.Add("BlankArea", typeof(string));

			// PREPARE DataView FOR drivelist
			dataViewDevice = dataSetDevice.Tables["DriveList"].DefaultView;
			// SET Sort Order
			dataViewDevice.Sort = "Path ASC";
			// SET Primary Key
			dataViewDevice.Table.PrimaryKey = new DataColumn[] { dataViewDevice.Table.Columns["Path"] };

			// PREPARE DateTable FOR ContentList
			// CREATE a Table
			dataSetContent.Tables.Add("ContentList");
			// DEFINE Columns
			dataSetContent.Tables["ContentList"].Columns.Add("MT_DB_ID", typeof(int));
			// The columns named by one space and by two spaces are distinct names, and the grids
			// look them up by exactly these strings; the Bitmap column binds as an image column.
			dataSetContent.Tables["ContentList"].Columns.Add(" ", typeof(int));
			dataSetContent.Tables["ContentList"].Columns.Add("  ", typeof(Bitmap));
			dataSetContent.Tables["ContentList"].Columns.Add("Title", typeof(string));
			dataSetContent.Tables["ContentList"].Columns.Add("Artist", typeof(string));
			dataSetContent.Tables["ContentList"].Columns.Add("Album", typeof(string));
			dataSetContent.Tables["ContentList"].Columns.Add("Genre", typeof(string));
			dataSetContent.Tables["ContentList"].Columns.Add("Duration", typeof(int));
			// Duration is hidden in the grid while Time is shown; both exist so a duration can be
			// held as a number and as a TimeSpan.
			dataSetContent.Tables["ContentList"].Columns.Add("Time", typeof(TimeSpan));
			dataSetContent.Tables["ContentList"].Columns.Add("Year", typeof(short));
			dataSetContent.Tables["ContentList"].Columns.Add("BPM", typeof(short));
			dataSetContent.Tables["ContentList"].Columns.Add("TimeString", typeof(string));  // for searching
			// The *Full columns and FileNameFull are hidden by AttachDataSourceContent; only
			// FileName of the file name pair is visible.
			dataSetContent.Tables["ContentList"].Columns.Add("TitleFull", typeof(string));
			dataSetContent.Tables["ContentList"].Columns.Add("ArtistFull", typeof(string));
			dataSetContent.Tables["ContentList"].Columns.Add("AlbumFull", typeof(string));
			dataSetContent.Tables["ContentList"].Columns.Add("GenreFull", typeof(string));
			dataSetContent.Tables["ContentList"].Columns.Add("FileName", typeof(string));
			// The content view is over a new table that DefaultView.ToTable copies from
			// ContentList, not over ContentList itself, so the grid shows only rows put into
			// dataViewContent.Table; rows added to dataSetContent afterwards do not appear.
			dataSetContent.Tables["ContentList"].Columns.Add("FileNameFull", typeof(string));
			// PREPARE DataView FOR ContentList
			dataViewContent = dataSetContent.Tables["ContentList"].DefaultView.ToTable().DefaultView;
			// SET Sort Order
			dataViewContent.Sort = "Title ASC";

			// PREPARE DataTable FOR PlayListList
			// CREATE a Table
			dataSetPlayList.Tables.Add("PlayListList");
			// DEFINE Columns
			dataSetPlayList.Tables["PlayListList"].Columns.Add("PLAYLIST_ID", typeof(int));
			// PLAYLIST_ID is hidden in the grid but SetConfigParamsDGVSelPL casts it to int, so
			// each playlist row needs a non-null value here.
			dataSetPlayList.Tables["PlayListList"].Columns.Add("Name", typeof(string));
			dataSetPlayList.Tables["PlayListList"].Columns.Add("Category", typeof(string));
			dataSetPlayList.Tables["PlayListList"].Columns.Add("CategoryFull", typeof(string));
			// PREPARE DataView FOR PlayListList
			dataViewPlayList = dataSetPlayList.Tables["PlayListList"].DefaultView;

			// PREPARE DataTable FOR PlayListItemList
			// CREATE a Table
			dataSetPlayListItem.Tables.Add("PlayListItemList");
			// DEFINE Columns
			dataSetPlayListItem.Tables["PlayListItemList"].Columns.Add(" ", typeof(int));
			// The item table has no id column; rows show in insertion order because
			// AttachDataSourcePlayListItem makes every column unsortable.
			dataSetPlayListItem.Tables["PlayListItemList"].Columns.Add("  ", typeof(System.Drawing.Bitmap));
			dataSetPlayListItem.Tables["PlayListItemList"].Columns.Add("Title / Artist", typeof(string));
			dataSetPlayListItem.Tables["PlayListItemList"].Columns.Add("Time", typeof(TimeSpan));
			// PREPARE DataView FOR PlayListItemList
			dataViewPlayListItem = dataSetPlayListItem.Tables["PlayListItemList"].DefaultView;
		}

		//===========================================================================
		public void PrepareDataGridDevice() {
			// PREPARE cross maming between icon file and drivelist
			// CONFIRM drives
			drives = System.IO.DriveInfo.GetDrives();

			// Each drive goes through MakeDeviceRow; a null result means the drive is skipped and
			// never enters the table.
			foreach (DriveInfo info in drives) {
				object[] newRow = MakeDeviceRow(info);
				// ADD a new record to DataTable FOR drivelist
				if (newRow != null) {
					// The table is not cleared first, so because of the Path primary key it must
					// not already hold a row for this drive.
					dataViewDevice.Table.Rows.Add(newRow);
				}
			}
		}

		//===========================================================================
		// Attach Image on button.
		//===========================================================================
		public void AttachButtonWrapper() {
			// LeftSide, Library
			new Utility.AttachImageToButton(buttonLBAddDevice, "Create Database");
			// No reference to any wrapper is kept, so whatever it does to its button has to happen
			// in its constructor; the same text can be given to two buttons, as "Create Database"
			// is.
			new Utility.AttachImageToButton(buttonLBTransAudio, "Transport Audio File");
			new Utility.AttachImageToButton(buttonLBTransAudio2, "Transport Playlist");
			new Utility.AttachImageToButton(buttonLBCreatePlayList, "Create Playlist");
			new Utility.AttachImageToButton(buttonLBImportPlayList, "Import Playlist");
			// Database..
			new Utility.AttachImageToButton(buttonDatabaseCreate, "Create Database");
			new Utility.AttachImageToButton(buttonDatabaseUpdate, "Update Database");
			// PlayList...
			new Utility.AttachImageToButton(buttonPlayListCreate, "Create Playlist");
			new Utility.AttachImageToButton(buttonPlayListImport, "Import Playlist");
			new Utility.AttachImageToButton(buttonPlayListExport, "Transport Playlist");
			new Utility.AttachImageToButton(buttonPlayListDelete, "Delete Playlist");
			// Playlist Item...
			new Utility.AttachImageToButton(buttonPLItemUp, "Up");
			new Utility.AttachImageToButton(buttonPLItemDown, "Down");
			new Utility.AttachImageToButton(buttonPLItemAddToPL, "Add To Playlist");
			new Utility.AttachImageToButton(buttonPLItemSave, "Save Playlist Item");
			new Utility.AttachImageToButton(buttonPLItemPrint, "Print Playlist Item");
			new Utility.AttachImageToButton(buttonPLItemDelete, "Delete Playlist Item");
			// Searching...
			new Utility.AttachImageToButton(buttonSearchExec, "Search Contents");
			new Utility.AttachImageToButton(buttonSearchClear, "Clear Searching");
		}

		//===========================================================================
		// Device Checking Thread
		//===========================================================================
		public void CheckDeviceDoWork(object obj) {
			// Runs on a worker thread until deviceThreadRunning is cleared; Invoke marshals each
			// check onto the UI thread and blocks until it finishes.
			try {
				while (deviceThreadRunning) {
					// While a progress dialog is showing the check is skipped for this round, but
					// the ten second wait below still runs.
					if (progressDlg == null || progressDlg.Visible == false) {
						this.Invoke(checkDeviceDelegate);
					}
					// Waits about 10 s in 100 ms slices: waitCounter goes 0, 100 … 9900, i.e. 100
					// sleeps, and clearing deviceThreadRunning ends the wait within one slice
					// instead of a full ten seconds.
					for (int waitCounter = 0;
							deviceThreadRunning && (waitCounter < 10000); 
							waitCounter += 100) {
						Thread.Sleep(100);
					}  // for
				}  // while
			} catch (Database.DBFatalException ex) {
				// A database fatal error is rethrown out of the thread method rather than logged.
				throw ex;
			} catch (Exception ex) {
				// Any other exception, including one from Invoke once the form's handle is gone,
				// is logged and ends the loop; checking does not resume.
				Utility.ApplicationLog.Trace.WriteLine(ex.Message);
			}
		}


		//===========================================================================
		// Make A Row For Devices.
		//===========================================================================
		public object[] MakeDeviceRow(System.IO.DriveInfo info) {
			// A:\ and B:\ are rejected before any drive property is read; the single | evaluates
			// both comparisons.
			if (info.Name.Equals("A:\\", StringComparison.OrdinalIgnoreCase)
					| info.Name.Equals("B:\\", StringComparison.OrdinalIgnoreCase)) {
				// IGNORE Floppy Disk Drive
				return null;
			} else {
				object[] newRow = new object[dataViewDevice.Table.Columns.Count];
				Image imageNormal;
				Image imageActive;
				// The device record is fetched by drive name, and its Exist flag is set below even
				// for drives that later return null.
				DDJDevice.Device dev = deviceManager.Select(info.Name);

				// CHECK any patterns on RALRALIX_DJ directory
				if (File.Exists(Path.Combine(Path.Combine(info.Name, "RALRALIX_DJ"), "154E5000"))) {
					// CHOOSE Icon
					imageActive = imageDNHD_0;
					imageNormal = imageDNHD_1;
				} else {
					// CHOOSE Icon
					imageActive = imageUSBHD_0;
					imageNormal = imageUSBHD_1;
				}  // if ralralix_dj dir was exist

				// The row starts with the _0 image; it changes only if the database file is found.
				newRow[0] = info.Name;
				newRow[1] = imageActive;
				dev.Exist = true;
				// VERIFY usable drive
				if ((info.DriveType != DriveType.CDRom) && (info.IsReady)) {
					// 10485760 bytes is 10 × 1024 × 1024, so drives smaller than 10 MB are
					// dropped.
					if (info.TotalSize < 10485760L) {
						// IGNORE invalid drive
						return null;
					}  // if 10MB
					// An empty label falls back to the drive name, e.g. "E:\".
					if (info.VolumeLabel.Length > 0) {
						// SET Label as is.
						newRow[2] = info.VolumeLabel;
					} else {
						// IF VolumeLabel was enpty, set Name - "X:\".
						newRow[2] = info.Name;
					}  // if volume label
					newRow[3] = GetBlankAreaString(info.AvailableFreeSpace);
					// Only here does a drive become Valid; the flag is never set back to false in
					// this method.
					if (File.Exists(Path.Combine(info.Name, Path.Combine("RALRALIX_DJ", "DDJ_DTBS.ddb")))) {
						// SET Drive is valid.
						dev.Valid = true;
						// CHANGE Icon
						newRow[1] = imageNormal;
					}  // if file was exist
					return newRow;
				}  // if drive was valid
				return null;
			}
		}  // MakeDeviceRow


		//===========================================================================
		// Blank Area -> String
		//===========================================================================
		public string GetBlankAreaString(long freeSpace) {
			// Converts bytes to whole megabytes, then to gigabytes and terabytes truncated to one
			// decimal, and picks the largest unit that is at least 1.
			string retString;
			var nFreeSpace = (int)(freeSpace / 1024 / 1024);
			// n100MB holds gigabytes in tenths: 1500 MB / 102.4 = 14.65, truncated to 14, times
			// 0.1 = 1.4, printed with F1 as "Blank Area 1.4GB".
			double n100MB = (int)(nFreeSpace / 102.4) * 0.1;
			// n100GB holds terabytes the same way and reaches 1 only when n100MB is at least 1024,
			// i.e. from about 1 TB free.
			double n100GB = (int)(n100MB / 102.4) * 0.1;
			
			if (n100GB >= 1) {
				retString = "Blank Area " + n100GB.ToString("F1") + "TB";
			} else if (n100MB >= 1) {
				retString = "Blank Area " + n100MB.ToString("F1") + "GB";
			} else {
				// Below 1 GB the raw megabyte count is shown, e.g. 800 MB gives 7.8, truncated to
				// 7, so 0.7 GB, which is under 1, giving "Blank Area 800MB".
				retString = "Blank Area " + nFreeSpace + "MB";
			}

			return retString;
		}

		//===========================================================================
		// Apply The Colomn Width Of DataGridViews.
		//===========================================================================
		public void SetConfigParamsDGVWidth() {
			// Columns are looked up by name, so this works only while the grids are bound; after a
			// Detach the lookups return null and the width assignments throw.
			var configParams = (ConfigParams)config.configParams;

			// SET content form params
			dataGridContent.Columns["Title"].Width = configParams.AFCellTitleWidth;
			dataGridContent.Columns["Artist"].Width = configParams.AFCellArtistWidth;
			dataGridContent.Columns["Album"].Width = configParams.AFCellAlbumWidth;
			dataGridContent.Columns["Genre"].Width = configParams.AFCellGenreWidth;
			dataGridContent.Columns["Time"].Width = configParams.AFCellTimeWidth;
			dataGridContent.Columns["Year"].Width = configParams.AFCellYearWidth;
			dataGridContent.Columns["BPM"].Width = configParams.AFCellBpmWidth;
			// SET playlist form params
			dataGridPlayList.Columns["Name"].Width = configParams.PLCellNameWidth;
			dataGridPlayListItem.Columns["Title / Artist"].Width = configParams.PLICellTitleArtistWidth;
		}  // SetConfigParamsDGVWidth

		//===========================================================================
		// Set Selected Cell Of Device List By Params.
		//===========================================================================
		public void SetConfigParamsDGVSelDev() {
			// Selects the device row whose Path equals the saved SelectDevice, ignoring case, and
			// falls back to the first row.
			ConfigParams configParams = (ConfigParams)config.configParams;
			DataGridViewCell selectedCell = null;
			foreach (DataGridViewRow row in dataGridDevice.Rows) {
				// Path values come from DriveInfo.Name, so they are never null here; a null
				// SelectDevice matches nothing.
				if (row.Cells["Path"].Value.ToString()
					.Equals(configParams.SelectDevice, StringComparison.OrdinalIgnoreCase)) {
					// The Icon cell is used because Path is a hidden column, and a hidden cell
					// cannot become the current cell.
					selectedCell = row.Cells["Icon"];
					break;
				}
			}
			dataGridDevice.CurrentCell = selectedCell;
			if (dataGridDevice.CurrentCell == null && dataGridDevice.Rows.Count > 0) {
				dataGridDevice.CurrentCell = dataGridDevice.Rows[0].Cells["Icon"];
			}
			// With no rows CurrentCell stays null and selectedCellOldDevice is set to null as
			// well.
			selectedCellOldDevice = dataGridDevice.CurrentCell;
		}

		//===========================================================================
		// Set Selected Cell Of Device List By Params.
		//===========================================================================
		public void SetConfigParamsDGVSelPL() {
			// Same matching as for devices, but by playlist Name, and the result is recorded as a
			// PLAYLIST_ID instead of a cell.
			ConfigParams configParams = (ConfigParams)config.configParams;
			DataGridViewCell selectedCell = null;
			foreach (DataGridViewRow row in dataGridPlayList.Rows) {
				if (row.Cells["Name"].Value.ToString()
						.Equals(configParams.SelectPlayList, StringComparison.OrdinalIgnoreCase)) {
					selectedCell = row.Cells["Name"];
					break;
				}
			}
			playListSorting = true;		// Mono raises SelectionChanged in ClearSelection, no row selected yet: the last row was selected as well
			dataGridPlayList.CurrentCell = selectedCell;
			if (dataGridPlayList.CurrentCell == null && dataGridPlayList.Rows.Count > 0) {
				dataGridPlayList.CurrentCell = dataGridPlayList.Rows[0].Cells["Name"];
			}
			playListSorting = false;
			// The selection handler is called once by hand after the flag is cleared, so it runs
			// for the final selection only; it must accept a null sender and null event args.
			dataGridPlayList_SelectionChanged(null, null);
			if (dataGridPlayList.SelectedRows.Count > 0) {
				// The id is read from the first selected row; when nothing is selected 0 is
				// stored.
				selectedCellOldPLID = (int)dataGridPlayList.SelectedRows[0].Cells["PLAYLIST_ID"].Value;
			} else {
				selectedCellOldPLID = 0;
			}
		}

		//===========================================================================
		// Attach Dataset With DataGridView.
		//===========================================================================
		// device list
		public void AttachDataSourceDevice() {
			// Columns are addressed by the table's column names once the view is bound; Path is
			// hidden and BlankArea takes up the remaining width without being resizable.
			dataGridDevice.DataSource = dataViewDevice;
			dataGridDevice.Columns["Path"].Visible = false;
			dataGridDevice.Columns["Icon"].Width = 64;
			// AUTO sizing
			dataGridDevice.Columns["BlankArea"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			dataGridDevice.Columns["BlankArea"].Resizable = DataGridViewTriState.False;
		}  // AttachDataSourceDevice

		//===========================================================================
		// content list
		public void AttachDataSourceContent() {
			// Widths come from config params, so they must have been loaded before this is called.
			ConfigParams configParams = (ConfigParams)config.configParams;

			// SET down to change Default Datagrid Columns Settings by VisualStudio .NET
			dataGridContent.DataSource = dataViewContent;
			dataGridContent.Columns["MT_DB_ID"].Visible = false;

			dataGridContent.Columns[" "].Width = 44;
			dataGridContent.Columns[" "].ReadOnly = true;
			dataGridContent.Columns[" "].SortMode = DataGridViewColumnSortMode.NotSortable;
			dataGridContent.Columns["  "].Width = 21;
			dataGridContent.Columns["  "].ReadOnly = true;
			dataGridContent.Columns["  "].SortMode = DataGridViewColumnSortMode.NotSortable;
			dataGridContent.Columns["  "].Resizable = DataGridViewTriState.False;
			dataGridContent.Columns["Title"].Width = configParams.AFCellTitleWidth;
			// Programmatic sort mode means a header click does not sort by itself; sorting and the
			// glyph are left to code such as the block at the end.
			dataGridContent.Columns["Title"].SortMode = DataGridViewColumnSortMode.Programmatic;
			dataGridContent.Columns["Artist"].Width = configParams.AFCellArtistWidth;
			dataGridContent.Columns["Artist"].SortMode = DataGridViewColumnSortMode.Programmatic;
			dataGridContent.Columns["Album"].Width = configParams.AFCellAlbumWidth;
			dataGridContent.Columns["Album"].SortMode = DataGridViewColumnSortMode.Programmatic;
			dataGridContent.Columns["Genre"].Width = configParams.AFCellGenreWidth;
			dataGridContent.Columns["Genre"].SortMode = DataGridViewColumnSortMode.Programmatic;
			dataGridContent.Columns["Duration"].Visible = false;
			dataGridContent.Columns["Duration"].SortMode = DataGridViewColumnSortMode.Programmatic;
			dataGridContent.Columns["Time"].ReadOnly = true;
			dataGridContent.Columns["Time"].Width = configParams.AFCellTimeWidth;
			dataGridContent.Columns["Time"].SortMode = DataGridViewColumnSortMode.Programmatic;
			dataGridContent.Columns["Year"].Width = configParams.AFCellYearWidth;
			dataGridContent.Columns["Year"].SortMode = DataGridViewColumnSortMode.Programmatic;
			dataGridContent.Columns["BPM"].Width = configParams.AFCellBpmWidth;
			dataGridContent.Columns["BPM"].SortMode = DataGridViewColumnSortMode.Programmatic;
			dataGridContent.Columns["TimeString"].Visible = false;
			dataGridContent.Columns["TitleFull"].Visible = false;
			dataGridContent.Columns["ArtistFull"].Visible = false;
			dataGridContent.Columns["AlbumFull"].Visible = false;
			dataGridContent.Columns["GenreFull"].Visible = false;
			// SET readonly (because unable to modify)
			dataGridContent.Columns["FileName"].ReadOnly = true;
			// AUTO sizing
			dataGridContent.Columns["FileName"].MinimumWidth = 512;
			dataGridContent.Columns["FileName"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			dataGridContent.Columns["FileName"].Resizable = DataGridViewTriState.False;
			dataGridContent.Columns["FileName"].SortMode = DataGridViewColumnSortMode.Programmatic;
			dataGridContent.Columns["FileNameFull"].Visible = false;
			// MaxInputLength
			((DataGridViewTextBoxColumn)dataGridContent.Columns["Year"]).MaxInputLength = 4;
			((DataGridViewTextBoxColumn)dataGridContent.Columns["BPM"]).MaxInputLength = 3;
			// DRAW sorting order
			DataGridViewColumnHeaderCell headerCell = dataGridContent.Columns[lastSortColumn].HeaderCell;
			// Any order other than Descending, None included, draws an ascending glyph.
			if (this.orderContent == SortOrder.Descending) {
				headerCell.SortGlyphDirection = SortOrder.Descending;
			} else {
				headerCell.SortGlyphDirection = SortOrder.Ascending;
			}
		}  // AttachDataSourceContent

		// playlist list
		public void AttachDataSourcePlayList() {
			// Name is sized from config and Category fills the rest; both sort only from code.
			ConfigParams configParams = (ConfigParams)config.configParams;

			// SET down to change Default Datagrid Columns Settings by VisualStudio .NET
			dataGridPlayList.DataSource = dataViewPlayList;
			dataGridPlayList.Columns["PLAYLIST_ID"].Visible = false;
			dataGridPlayList.Columns["Name"].Width = configParams.PLCellNameWidth;
			dataGridPlayList.Columns["Name"].SortMode = DataGridViewColumnSortMode.Programmatic;
			// AUTO sizing
			dataGridPlayList.Columns["Category"].MinimumWidth = 60;
			dataGridPlayList.Columns["Category"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			dataGridPlayList.Columns["Category"].Resizable = DataGridViewTriState.False;
			dataGridPlayList.Columns["Category"].SortMode = DataGridViewColumnSortMode.Programmatic;
			dataGridPlayList.Columns["CategoryFull"].Visible = false;
			// MaxInputLength
			// Length of playlist.name = 32
			((DataGridViewTextBoxColumn)dataGridPlayList.Columns["Name"]).MaxInputLength = 30;
			((DataGridViewTextBoxColumn)dataGridPlayList.Columns["Category"]).MaxInputLength = 49;
		}  // AttachDataSourcePlayList

		// playlist item list
		public void AttachDataSourcePlayListItem() {
			// Each column is NotSortable, so the grid always shows items in the table's row order.
			ConfigParams configParams = (ConfigParams)config.configParams;

			// SET down to change Default Datagrid Columns Settings by VisualStudio .NET
			dataGridPlayListItem.DataSource = dataViewPlayListItem;
			dataGridPlayListItem.Columns[" "].Width = 24;
			dataGridPlayListItem.Columns[" "].SortMode = DataGridViewColumnSortMode.NotSortable;
			dataGridPlayListItem.Columns["  "].Width = 21;
			dataGridPlayListItem.Columns["  "].SortMode = DataGridViewColumnSortMode.NotSortable;
			dataGridPlayListItem.Columns["  "].Resizable = DataGridViewTriState.False;
			dataGridPlayListItem.Columns["Title / Artist"].Width = configParams.PLICellTitleArtistWidth;
			dataGridPlayListItem.Columns["Title / Artist"].SortMode = DataGridViewColumnSortMode.NotSortable;
			dataGridPlayListItem.Columns["Time"].MinimumWidth = 36;
			dataGridPlayListItem.Columns["Time"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			dataGridPlayListItem.Columns["Time"].Resizable = DataGridViewTriState.False;
			dataGridPlayListItem.Columns["Time"].SortMode = DataGridViewColumnSortMode.NotSortable;
		}  // AttachDataSourcePlayListItem


		//===========================================================================
		// Detach Dataset With DataGridView
		// to save the config params.
		//===========================================================================

		// contet list
		public bool DetachDataSourceContent() {
			// Returns false without touching config when the grid is not bound, so repeated calls
			// are harmless and the saved widths are not overwritten.
			if (dataGridContent.DataSource != null) {
				// 幅のサイズ記憶
				var configParams = (ConfigParams)config.configParams;
				// Widths are cast unchecked to ushort, so the stored values are only correct for
				// widths between 0 and 65535.
				configParams.AFCellTitleWidth = (ushort)dataGridContent.Columns["Title"].Width;
				configParams.AFCellArtistWidth = (ushort)dataGridContent.Columns["Artist"].Width;
				configParams.AFCellAlbumWidth = (ushort)dataGridContent.Columns["Album"].Width;
				configParams.AFCellGenreWidth = (ushort)dataGridContent.Columns["Genre"].Width;
				configParams.AFCellTimeWidth = (ushort)dataGridContent.Columns["Time"].Width;
				configParams.AFCellYearWidth = (ushort)dataGridContent.Columns["Year"].Width;
				configParams.AFCellBpmWidth = (ushort)dataGridContent.Columns["BPM"].Width;

				// Mono paints the grid from the column it was scrolled to, even once the columns have gone with the data source: scrolled back first, where Windows' grid then is
				if (Type.GetType("Mono.Runtime") != null) {
					HScrollBar bar = (HScrollBar)dataGridContent.Controls[0];
					bar.Value = 0;
					// Setting Value does not raise the Scroll event, so the non-public
					// ScrollBar.OnScroll is called by reflection to make the grid react as if
					// scrolled to the first position.
					typeof(ScrollBar).GetMethod("OnScroll", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(bar, new object[] { new ScrollEventArgs(ScrollEventType.First, 0) });
				}
				dataGridContent.DataSource = null;
				return true;
			} else {
				return false;
			}
		}  // DetachDataSourceContent

		// playlist list
		public bool DetachDataSourcePlayList() {
			// Returns false when already unbound, leaving the saved width unchanged.
			if (dataGridPlayList.DataSource != null) {
				var configParams = (ConfigParams)config.configParams;
				// 幅のサイズ記憶
				configParams.PLCellNameWidth = (ushort)dataGridPlayList.Columns["Name"].Width;

				// Mono raises SelectionChanged while it takes the columns away (see UpdatePLSearchCombo)
				bool sorting = playListSorting;
				playListSorting = true;
				dataGridPlayList.DataSource = null;
				playListSorting = sorting;
				return true;
			} else {
				return false;
			}
		}

		// playlist item list
		public bool DetachDataSourcePlayListItem() {
			// Returns false when already unbound, leaving the saved width unchanged.
			if (dataGridPlayListItem.DataSource != null) {
				var configParams = (ConfigParams)config.configParams;
				// 幅のサイズ記憶
				configParams.PLICellTitleArtistWidth = (ushort)dataGridPlayListItem.Columns["Title / Artist"].Width;

				dataGridPlayListItem.DataSource = null;
				return true;
			} else {
				return false;
			}
		}

		//===========================================================================
		// Set Play Panel Widget.
		//===========================================================================
		public void PreparePlayerPanel() {
			// The panel is placed at the origin with a fixed 760 × 240 size.
			playerPanel.Location = new Point(0, 0);
			playerPanel.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
			playerPanel.Name = "playerPanel";
			playerPanel.Size = new Size(760, 240);
			playerPanel.TabIndex = 1;
			playerPanel.Text = "playerPanel";
			// ADD methods Click event on toolbar button
			// always
			playerPanel.button_stop.Click += playerPanelStop_Click;
			// if playable
			playerPanel.button_rewind.Click += playerPanelRewind_Click;
			playerPanel.button_forward.Click += playerPanelForward_Click;
			// if record exist
			playerPanel.button_addToPlayList.Click += playerPanelAddToPL_Click;
			// lock function
			playerPanel.button_lock.Click += playerPanelLock_Click;
		}  // PreparePlayerPanel

	}  // class
}  // namespace
