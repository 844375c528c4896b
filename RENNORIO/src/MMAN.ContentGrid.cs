using System;
using System.Drawing;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Collections.Generic;

using DDJContents;
using DDJDatabase;
using DDJDevice;
using GarriZo;
using DDJFileNameListDlg;
using NorreZo;
using GarvoNix;
using LanveRex;
using GarvoNixPrinter;
using DDJProgressDlg;
using DDJString;
using BrameVo;

using DDJAutoBPM;
using DDJMessageDialog = BrameVo.BELVELIOMessageDialog;

namespace RENNORIO
{
	//====================
	// コンテンツ一覧操作
	//====================
	public partial class MMAN
	{
		// Content list state
		private Control		editBoxDGContent	= null;
		private bool		cellEditing			= false;
		private bool		cellLoading			= false;
		private bool		rowDeleting			= false;
		private bool		rowSorting			= false;
		private bool		contentAdding		= false;
		private bool		sameDriveProcessing	= false;
		private string		lastSortColumn		= "Title";
		private SortOrder	orderContent		= SortOrder.Ascending;
		private string		sortKeyContent		= "Title ASC";
		private int			numWholeContent		= 0;
		private DataTable	dispTable			= null;
		// Play state icons of the content list
		private Image		imageContentPlay	= Properties.Resources.ContentPlay;
		private Image		imageContentStop	= Properties.Resources.ContentStop;

		// Write content attributes to the row, returns true when something was different
		public bool UpdateContentRow( DataRow row, DDJContents.Content content, bool save )
		{
			// Duration is held in 1/75 seconds
			int		durationSec	= ( int )( content.Duration / 75u );
			// This must run before the row is overwritten below, because it compares against the
			// old row values. It may also replace content.fileNameOrg, which the FileName columns
			// then take.
			bool	different	= CheckContentDifferent( row, content );

			row["TitleFull"]	= content.MusicName.GetString();
			row["ArtistFull"]	= content.Artist.GetString();
			row["AlbumFull"]	= content.Album.GetString();
			row["GenreFull"]	= content.MusicGenre.GetString();
			row["FileName"]		= DeleteArticle( content.fileNameOrg );
			row["FileNameFull"]	= content.fileNameOrg;
			row["Title"]		= DeleteArticle( content.MusicName.GetString() );
			row["Artist"]		= DeleteArticle( content.Artist.GetString() );
			row["Album"]		= DeleteArticle( content.Album.GetString() );
			row["Genre"]		= DeleteArticle( content.MusicGenre.GetString() );
			row["Duration"]		= content.Duration;

			int		minutes	= durationSec / 60;
			int		seconds	= durationSec - minutes * 60;
			string	sep		= ":";

			// The string has the form hours:minutes:seconds. For example, a durationSec of 3725
			// gives minutes = 62 and seconds = 5, so "1:2:05" parses to 1 h 2 m 5 s.
			TimeSpan	time = TimeSpan.Parse( String.Concat(	( minutes / 60 ).ToString(),
																sep,
																( minutes % 60 ).ToString(),
																sep,
																seconds.ToString( "#00" ) ) );
			row["Time"] = time;

			int		year;
			// A non-negative year is clamped to 0..9999. A negative year is kept as it is, and the
			// grid shows it blank through the sign-bit test in CellFormatting.
			if( 0 <= content.RecYearN )
				year = Math.Max( 0, Math.Min( 9999, (int)content.RecYearN ) );
			else
				year = content.RecYearN;
			row["Year"] = year;

			int		bpm;
			// A Bpm of -1 passes through unchanged. Any other value is stored times ten, so 1285
			// shows as 128. A non-negative result is then clamped to 60..599.
			if( -1 == content.Bpm )
				bpm = content.Bpm;
			else
				bpm = content.Bpm / 10;

			if( 0 <= bpm )
				row["BPM"] = Math.Max( 60, Math.Min( 599, bpm ) );
			else
				row["BPM"] = bpm;

			// When the row is unchanged, there is no database write, no label refresh and no
			// DataSet copy. The row cells above have still been rewritten with the same values.
			if( different )
			{
				if( save )
				{
					// EditContent returns 0xffff on failure. That case ends the application with
					// the content's full path in the message.
					UInt16	ret = database.EditContent( content );
					if( 0xffff == ret )
					{
						ThrowTerminateAppFatalError( Path.GetFullPath( Path.Combine( selectedDevice.DrivePath, Path.Combine( content.pathName, content.fileName ) ) ) );
					}
				}

				UpdateContentLabelPanel( false );
				SaveRowDBDataSet( -1, save );

				return true;
			}

			return false;
		}

		public void ThrowTerminateAppFatalError( string path )
		{
			DDJMessageDialog.Error( this, String.Concat( "A fatal error occurred.\n\n" + path, "\n\nThe application will be shut down." ) );

			AttachDataSourceDevice();
			AttachDataSourceContent();
			AttachDataSourcePlayList();
			AttachDataSourcePlayListItem();

			Application.Exit();

			// Application.Exit returns to its caller, so this throw is what stops the rest of the
			// calling handler from running after the fatal error.
			throw new DBFatalException();
		}

		// Returns upper case string without leading article for sorting
		public string DeleteArticle( string src )
		{
			// The result is upper-cased and trimmed, and one leading "A ", "AN " or "THE " is
			// dropped. For example, " the  Who " becomes "WHO". A bare "A" has no following space
			// after trimming and is kept.
			string	str = src.TrimEnd( ' ' ).ToUpper().TrimStart( ' ' );

			if( str.Length > 0 )
			{
				if( str.StartsWith( "A " ) )
					return str.Substring( 2 ).TrimStart( ' ' );

				if( str.StartsWith( "AN " ) )
					return str.Substring( 3 ).TrimStart( ' ' );

				if( str.StartsWith( "THE " ) )
					return str.Substring( 4 ).TrimStart( ' ' );
			}

			return str;
		}

		public bool CheckContentDifferent( DataRow row, DDJContents.Content content )
		{
			bool	different = false;
			int		duration;

			try
			{
				duration = ( int )row["Duration"];
			}
			catch( InvalidCastException )	// an empty cell (DBNull)
			{
				duration = 0;
			}

			string	path = Path.GetFullPath( Path.Combine( selectedDevice.DrivePath, Path.Combine( content.pathName, content.fileName ) ) );
			if( !Path.GetFileName( path ).Equals( content.fileName ) )	// Mono's GetFullPath keeps the 8.3 name; Windows' gives the long one, which the content holds
				content.fileNameOrg = Path.GetFileName( path );

			if( PfmCheckContentString( content.MusicName.GetString(), row["TitleFull"] ) )
				different = true;
			if( PfmCheckContentString( content.Artist.GetString(), row["ArtistFull"] ) )
				different = true;
			if( PfmCheckContentString( content.Album.GetString(), row["AlbumFull"] ) )
				different = true;
			if( PfmCheckContentString( content.MusicGenre.GetString(), row["GenreFull"] ) )
				different = true;
			if( PfmCheckContentString( content.fileNameOrg, row["FileNameFull"] ) )
				different = true;
			if( ( int )content.Duration != duration )
				different = true;
			// The row's Year is checked against both RecYearN and RecYear, with -1 when RecYear
			// does not parse. A mismatch with either marks the row different.
			if( PfmCheckContentShort( content.RecYearN, row["Year"] ) )
				different = true;
			if( PfmCheckContentShort( content.RecYear.ToIntDef( -1 ), row["Year"] ) )
				different = true;

			if( -1 == content.Bpm )
			{
				if( PfmCheckContentShort( content.Bpm, row["BPM"] ) )
					different = true;
			}
			else if( PfmCheckContentShort( content.Bpm / 10, row["BPM"] ) )
				different = true;

			return different;
		}

		/// <summary>
		/// DBNull counts as an empty string, and trailing NULs on either side are ignored. The
		/// result is true when the strings differ.
		/// </summary>
		private bool PfmCheckContentString( string strByte, object obj )
		{
			string	str;
			if( obj.GetType() == typeof( System.DBNull ) )
				str = "";
			else
				str = ( string )obj;

			return !strByte.TrimEnd( '\0' ).Equals( str.TrimEnd( '\0' ) );
		}

		private bool PfmCheckContentShort( int numByte, object obj )
		{
			return PfmCheckContentShort( numByte, obj, 1 );
		}

		/// <summary>
		/// DBNull counts as -1 before scaling. A non-null value must be a boxed Int16, or the
		/// unboxing cast throws. The result is true when the values differ.
		/// </summary>
		private bool PfmCheckContentShort( int numByte, object obj, int scale )
		{
			int		num;
			if( obj.GetType() == typeof( System.DBNull ) )
				num = -1;
			else
				num = ( Int16 )obj;

			return numByte != num * scale;
		}

		private void dataGridContent_SelectionChanged( Object sender, EventArgs e )
		{
			// While deleting, sorting, adding or analysing BPM, selection changes are side effects
			// of those operations. Only the button states are refreshed, so DeleteNotExistContent
			// is not run again.
			if( rowDeleting || rowSorting || contentAdding || BPMAnalyzing )
			{
				UpdateButtonEnableState();
				return;
			}
			
			if( dataGridContent.SelectedRows.Count > 0 )
			{
				// Delete non existing content
				DeleteNotExistContent( dataGridContent.SelectedRows[0] );

				DisplayErrorMsg();
			}

			UpdateButtonEnableState();
		}

		private void dataGridContent_CurrentCellChanged( Object sender, EventArgs e )
		{
		}

		private void dataGridContent_CellValueChanged( Object sender, DataGridViewCellEventArgs e )
		{
			DataGridView dg = ( DataGridView )sender;

			// Check to see if this event is triggered by text change, or new row becomes current
			if( cellEditing )
			{
				// Set flag right away in order not to react to the following CellValueChanged events
				cellEditing = false;

				// Don't update here as CellValueChanged don't check 'values' are actually changed
				// Let row validating event do so
				// Just update file name so that it can be used in title when database eventually gets updated
				cellLoading = true;

				string	str;
				int		val;

				int		col	= dg.CurrentCell.ColumnIndex;
			
				// A negative or empty BPM entry is stored as the -1 sentinel. A non-negative one
				// is kept as typed.
				if( col == dg.Columns["BPM"].Index )
				{
					if( dg.CurrentCell.Value.GetType() != typeof( System.DBNull ) )
					{
						val = ( Int16 )dg.CurrentCell.Value;
						if( 0 <= val )
							dg.CurrentCell.Value = val;
						else
							dg.CurrentCell.Value = -1;
					}
					else
						dg.CurrentCell.Value = -1;
				}
				else if( col == dg.Columns["Genre"].Index )
				{
					if( dg.CurrentCell.Value.GetType() != typeof( System.DBNull ) )
						str = ( string )dg.CurrentCell.Value;
					else
						str = "";

					dg.CurrentCell.Value = GenreTable.CheckiTunesGenre2( str );
				}

				// Adjust data in the current cell
				AdjustCellArticle( e.RowIndex, e.ColumnIndex );
			}
			else if( cellLoading )
			{
				// Do nothing here, already handled by above cell editing process
			}
			else if( rowSorting )
			{
				// Event has been invoked when sorting is taking place
			}
			else
			{
				// Event has been invoked when this cell was changed without current cell change
				// e.g. by paste
				cellLoading = true;

				DDJContents.Content			content;
				// The cell holds a boxed int, so it must be unboxed as int before narrowing to
				// UInt16; a direct (UInt16) cast of the object would throw InvalidCastException.
				content = contentMngrWhole.GetContentByMT_DB_ID( ( UInt16 )( int )dg.CurrentRow.Cells["MT_DB_ID"].Value );

				DataRowView drv = ( DataRowView )dg.CurrentRow.DataBoundItem;
				if( RewriteContentDifferent( drv.Row, content, false ) )
				{
					UInt16	ret = database.EditContent( content );
					if( 0xffff != ret )
					{
						// Attributes are updated in above RewriteContentDifferent
						UpdateContentLabelPanel( false );
						// Save content
						SaveRowDBDataSet( e.ColumnIndex, true );
					}
					else
					{
						ThrowTerminateAppFatalError( Path.GetFullPath( Path.Combine( selectedDevice.DrivePath, Path.Combine( content.pathName, content.fileName ) ) ) );
					}
				}

				AdjustCellArticle( e.RowIndex, e.ColumnIndex );

				cellLoading = false;
			}
		}

		private void dataGridContent_CurrentCellDirtyStateChanged( Object sender, EventArgs e )
		{
		}

		private void dataGridContent_CellMouseDown( Object sender, DataGridViewCellMouseEventArgs e )
		{
			if( e.RowIndex < 0 )
			{
				mouseDownPoint = Point.Empty;
				return;
			}

			// Right click delete
			if( e.Button == MouseButtons.Right )
			{
				int		RIndex = e.RowIndex;
				if( 0 <= RIndex && 0 <= e.ColumnIndex )
				{
					DataGridView dg = ( DataGridView )sender;

					// Remove specified row
					DeleteNotExistContent( dg.Rows[RIndex] );

					// Deleting may have removed the last row, so the index is clamped to the new
					// last row. It stays negative when the list is now empty, and then nothing is
					// selected.
					RIndex = Math.Min( RIndex, dg.Rows.Count - 1 );
					if( 0 <= RIndex )
					{
						// This keeps SelectionChanged from running DeleteNotExistContent again
						// while the new cell is selected.
						rowDeleting = true;

						SelectDataGridCell( dg, RIndex, e.ColumnIndex );
						dg.Refresh();

						rowDeleting = false;
					}

					DisplayErrorMsg();
				}
			}
		}

		// For Dragging
		private void dataGridContent_MouseDown( Object sender, MouseEventArgs e )
		{
			if( e.Button == MouseButtons.Left )
			{
				Point point = new Point( e.X, e.Y );
				mouseDownPoint = point;

				// Mono: the click moves the bound grid's list position, which clears the selection before Ctrl+click toggles the row; moved here first, the selected rows stay
				int row = dataGridContent.HitTest( e.X, e.Y ).RowIndex;
				if( ( ModifierKeys & Keys.Control ) != 0 && 0 <= row && Type.GetType( "Mono.Runtime" ) != null )
				{
					DataGridViewSelectedRowCollection rows = dataGridContent.SelectedRows; // a copy under Mono
					dataGridContent.BindingContext[dataGridContent.DataSource].Position = row;
					dataGridContent.Rows[row].Selected = false;
					foreach( DataGridViewRow r in rows )
						r.Selected = true;
				}
			}
			else
			{
				mouseDownPoint = Point.Empty;
			}
		}

		private void dataGridContent_MouseUp( Object sender, MouseEventArgs e )
		{
			// For Dragging
			mouseDownPoint = Point.Empty;
		}

		// Start dragging the selected contents (to the playlist items or to a device)
		private void dataGridContent_MouseMove( Object sender, MouseEventArgs e )
		{
			if( ( e.Button & MouseButtons.Left ) != MouseButtons.Left || mouseDownPoint == Point.Empty )
				return;

			Size dragSize = SystemInformation.DragSize;
			// The threshold box is SystemInformation.DragSize, centred on the press point. With a
			// 4x4 size, the pointer must leave the box 2 px either side of the press before a drag
			// starts.
			Rectangle dragRect = new Rectangle( mouseDownPoint.X - dragSize.Width / 2, mouseDownPoint.Y - dragSize.Height / 2, dragSize.Width, dragSize.Height );
			if( dragRect.Contains( e.X, e.Y ) || dataGridContent.SelectedRows.Count == 0 || selectedDevice == null )
				return;

			List<string> paths = new List<string>();
			foreach( DataGridViewRow row in dataGridContent.SelectedRows )
			{
				Content content = contentMngrWhole.GetContentByMT_DB_ID( ( ushort )( int )row.Cells["MT_DB_ID"].Value );
				if( content != null )
					paths.Add( Path.GetFullPath( Path.Combine( selectedDevice.DrivePath, Path.Combine( content.pathName, content.fileNameOrg ) ) ) );	// the long name, as Windows' GetFullPath gives it (Mono's keeps the 8.3 one): the copy is named by it
			}

			DataObject data = new DataObject();
			// Two formats are offered: the row collection for targets inside this window, and
			// FileDrop paths for targets that take files.
			data.SetData( typeof( DataGridViewSelectedRowCollection ), dataGridContent.SelectedRows );
			data.SetData( DataFormats.FileDrop, false, paths.ToArray() );

			mouseDownPoint = Point.Empty;
			dragParent = dataGridContent;
			dataGridContent.DoDragDrop( data, DragDropEffects.Move | DragDropEffects.Copy );
			dragParent = null;
		}

		private void dataGridContent_QueryContinueDrag( Object sender, QueryContinueDragEventArgs e )
		{
			// Right mouse button pressed
			if( ( e.KeyState & 2 ) == 2 )
			{
				e.Action = DragAction.Cancel;
			}
		}

		private void dataGridContent_DragEnter( Object sender, DragEventArgs e )
		{
			if( null == selectedDevice || selectedDevice.Valid == false )
				return;

			if( true == CheckValidDrag( e.Data ) )
			{
				e.Effect = DragDropEffects.Move;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		private void dataGridContent_DragDrop( Object sender, DragEventArgs e )
		{
			// Add Content
			if( DragDropEffects.None == e.Effect )
			{ 
				return;
			}

			String[] paths = ( String[] )e.Data.GetData( DataFormats.FileDrop, false );
			string drivePath = selectedDevice.DrivePath;

			contentAdding = true;
			// Only the first dropped path's root is compared with the device drive. A mixed
			// selection is classed by that first path alone.
			sameDriveProcessing = ( 0 == String.Compare( Path.GetPathRoot( paths[0] ), drivePath, StringComparison.OrdinalIgnoreCase ) );

			// The grid is detached while AddContentFolder adds rows and reattached after, with
			// contentAdding still set so SelectionChanged stays passive.
			DetachDataSourceContent();

			AddContentFolder( database, contentMngrWhole, selectedDevice.DrivePath, paths, "Add Content", false );
			UpdateContentLabelPanel( false );

			AttachDataSourceContent();

			sameDriveProcessing = false;
			contentAdding = false;
		}

		private void dataGridContent_KeyDown( Object sender, KeyEventArgs e )
		{
			switch( e.KeyCode )
			{
				case Keys.Delete:
					contextContentDelete_Click( sender, e );
					break;

				default:
					break;
			}
		}

		private void dataGridContent_ColumnHeaderMouseClick( Object sender, DataGridViewCellMouseEventArgs e )
		{
			DataGridView dg = ( DataGridView )sender;

			if( DataGridViewColumnSortMode.Programmatic == dg.Columns[e.ColumnIndex].SortMode )
			{
				rowSorting = true;
				Cursor  oldCursor = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor;

				// Retrieve sort order of the before now
				orderContent = dg.Columns[lastSortColumn].HeaderCell.SortGlyphDirection;

				string	previousColumn	= lastSortColumn;
				string	currentColumn	= dataViewContent.Table.Columns[e.ColumnIndex].ToString();

				// This stays -1 when there is no current row. SelectRowContent then receives -1 to
				// restore.
				int		MT_DB_ID = -1;

				if( dg.CurrentRow != null )
					MT_DB_ID = ( int )dg.CurrentRow.Cells["MT_DB_ID"].Value;

				int		cellIndex = 0;

				if( null != dg.CurrentCell )
					cellIndex = dg.CurrentCell.ColumnIndex;

				DetachDataSourceContent();
				
				orderContent = SetSortKey
								(
									dataViewContent,
									"Title",
									currentColumn,
									previousColumn,
									orderContent
								);

				lastSortColumn = currentColumn;

				UpdateContentTrackNum();
				MoveDeleteResetContent();

				// Recreate dataview so that CurrentCell handling will be as expected
				dataViewContent = dataViewContent.ToTable().DefaultView;

				AttachDataSourceContent();

				dg.Columns[currentColumn].HeaderCell.SortGlyphDirection = orderContent;

				// Restore current row
				SelectRowContent( MT_DB_ID, cellIndex );

				Cursor.Current = oldCursor;

				rowSorting = false; // Be sure to execute this line after AttachDataSourceContent
			}
		}

		private void dataGridContent_CellMouseDoubleClick( Object sender, DataGridViewCellMouseEventArgs e )
		{
			if( 0 > e.RowIndex )
			{
				return;
			}

			if( e.Button == MouseButtons.Left )
			{
				DataGridView dg = ( DataGridView )sender;

				// Remove specified row
				bool result = DeleteNotExistContent( dg.CurrentRow );

				if( null != dataGridContent.CurrentRow )
					ReloadRow ( (( DataRowView )dataGridContent.CurrentRow.DataBoundItem).Row );

				// A true result means the row was removed as non-existing, so playback happens
				// only for content that still exists.
				if( false == result )
					PlayCurrentContent( dg, ( int )dg.CurrentRow.Cells["MT_DB_ID"].Value, "", e.RowIndex );
				
				DisplayErrorMsg();
			}
		}

		private void dataGridContent_CellFormatting( Object sender, DataGridViewCellFormattingEventArgs e )
		{
			DataGridView dg = ( DataGridView )sender;
			
			if( e.ColumnIndex == dg.Columns["  "].Index )
			{
				// An empty play-state cell is drawn with the stop icon.
				if( e.Value.GetType() == typeof( System.DBNull ) )
				{
					e.Value = imageContentStop;
				}
			}

			else if( e.ColumnIndex == dg.Columns["Title"].Index )
			{
				e.Value = dg.Rows[e.RowIndex].Cells["TitleFull"].Value;
			}
			else if( e.ColumnIndex == dg.Columns["Artist"].Index )
			{
				e.Value = dg.Rows[e.RowIndex].Cells["ArtistFull"].Value;
			}
			else if( e.ColumnIndex == dg.Columns["Album"].Index )
			{
				e.Value = dg.Rows[e.RowIndex].Cells["AlbumFull"].Value;
			}
			else if( e.ColumnIndex == dg.Columns["Genre"].Index )
			{
				e.Value = dg.Rows[e.RowIndex].Cells["GenreFull"].Value;
			}
			else if( e.ColumnIndex == dg.Columns["FileName"].Index )
			{
				e.Value = dg.Rows[e.RowIndex].Cells["FileNameFull"].Value;
			}

			else if( e.ColumnIndex == dg.Columns["Time"].Index )
			{
				// Hours are folded into minutes for display. For example, 1 h 2 m 5 s shows as
				// "62:05". Whole days in the TimeSpan are not included.
				TimeSpan	t = ( TimeSpan )e.Value;

				int	hours	= t.Hours * 60;
				int	sec		= t.Seconds;

				e.Value = String.Concat(	( t.Minutes + hours ).ToString(),
											":",
											sec.ToString( "#00" ) );
			}
			else if( e.ColumnIndex == dg.Columns["Year"].Index )
			{
				// Bit 0x8000 is the Int16 sign bit. Any negative year, such as -1, is shown as an
				// empty cell.
				if( e.Value.GetType() == typeof( System.DBNull ) || ( ( Int16 )e.Value & 0x8000 ) != 0 )
				{
					e.Value = "";
				}
			}
			else if( e.ColumnIndex == dg.Columns["BPM"].Index )
			{
				// Negative BPM values, including the -1 that means none, are shown as an empty
				// cell.
				if( e.Value.GetType() == typeof( System.DBNull ) || ( ( Int16 )e.Value & 0x8000 ) != 0 )
				{
					e.Value = "";
				}
			}
		}

		// Used to check valid number entries 
		private void dataGridContent_EditingControlShowing( Object sender, DataGridViewEditingControlShowingEventArgs e )
		{
			DataGridView dg = ( DataGridView )sender;

			// A fresh pair of handlers is attached on every edit. CellEndEdit detaches both pairs,
			// because which pair was attached is not recorded. Detaching a handler that was never
			// attached does nothing.
			editBoxDGContent = e.Control;

			if( dg.CurrentCell.ColumnIndex == dg.Columns["Year"].Index )
			{
				editBoxDGContent.TextChanged += eventNumberTextChanged;
				editBoxDGContent.KeyPress += eventNumberKeyPress;
			}
			else if( dg.CurrentCell.ColumnIndex == dg.Columns["BPM"].Index )
			{
				editBoxDGContent.TextChanged += eventNumberTextChanged;
				editBoxDGContent.KeyPress += eventNumberKeyPress;
			}
			else
			{
				editBoxDGContent.TextChanged += eventValidTextChanged;
				editBoxDGContent.KeyPress += eventValidKeyPress;
			}
		}

		// Required for some special cases to enable valid text checks
		private void dataGridContent_CellBeginEdit( Object sender, DataGridViewCellCancelEventArgs e )
		{
			if( Type.GetType( "Mono.Runtime" ) != null && Control.MouseButtons != MouseButtons.None )
			{
				e.Cancel = true;	// Mono begins editing on a click on the current cell, whatever EditMode says; as on Windows, F2 only
				return;
			}

			DataGridView dg = ( DataGridView )sender;

			// Reload the current row to see if other data is changed by other
			// And reload the setting pane as well
			if( dataGridContent.CurrentRow != null )
				cellLoading = ReloadRow( ( ( DataRowView )dataGridContent.CurrentRow.DataBoundItem ).Row );
			else
				cellLoading = false;

			cellEditing = true;

			// validText is seeded with the full, article-keeping text, because the TextChanged
			// checks revert to it. A BPM of -1 starts as an empty box.
			if( dg.CurrentCell.Value.GetType() == typeof( System.DBNull ) )
			{
				validText = "";
			}
			else
			{
				int		col = dg.CurrentCell.ColumnIndex;
			
				if( col == dg.Columns["BPM"].Index )
				{
					string	str = dg.CurrentCell.Value.ToString();
					if( str.Equals( "-1" ) )
						validText = "";
					else
						validText = str;
				}
				else if( col == dg.Columns["Title"].Index )
					validText = dg.CurrentRow.Cells["TitleFull"].Value.ToString();
				else if( col == dg.Columns["Artist"].Index )
					validText = dg.CurrentRow.Cells["ArtistFull"].Value.ToString();
				else if( col == dg.Columns["Album"].Index )
					validText = dg.CurrentRow.Cells["AlbumFull"].Value.ToString();
				else if( col == dg.Columns["Genre"].Index )
					validText = dg.CurrentRow.Cells["GenreFull"].Value.ToString();
				else if( col == dg.Columns["FileName"].Index )
					validText = dg.CurrentRow.Cells["FileNameFull"].Value.ToString();
				else
					validText = dg.CurrentCell.Value.ToString();
			}
		}

		// Used to remove valid text checks which is set by EditingControlShowing
		private void dataGridContent_CellEndEdit( Object sender, DataGridViewCellEventArgs e )
		{
			DataGridView dg = ( DataGridView )sender;
			
			// DataGridView を備える画面が アクティブな場合は EndEdit が、
			// 非アクティブは rowValidating が先に発生するので、
			// EndEdit の時も Validation をメインに行って、注意で問題となるケースを防ぐ

			editBoxDGContent.TextChanged -= eventValidTextChanged;
			editBoxDGContent.KeyPress -= eventValidKeyPress;
			editBoxDGContent.TextChanged -= eventNumberTextChanged;
			editBoxDGContent.KeyPress -= eventNumberKeyPress;

			// Apply change, or retrieve original value
			if( editBoxDGContent.Text.Equals( dg.CurrentCell.Value ) && !editBoxDGContent.Text.Equals( validText ) )
			{
				// The value was committed and differs from the text at edit start. The short
				// column is copied into its Full twin before the content is rewritten.
				cellLoading = true;

				SetArticleCell( e.RowIndex, e.ColumnIndex );
			}

			// Store Content
			if( cellLoading )
			{
				DataRow	row = ( ( DataRowView )dg.CurrentRow.DataBoundItem).Row;
				DDJContents.Content content = contentMngrWhole.GetContentByMT_DB_ID( ( UInt16 )( int )dataGridContent.CurrentRow.Cells["MT_DB_ID"].Value );

				RewriteContentDifferent( row, content, true );

				UInt16	ret = database.EditContent( content );
				if( 0xffff != ret )
				{
					// Attributes are updated in above RewriteContentDifferent
					UpdateContentLabelPanel( false );
					// Save content
					SaveRowDBDataSet( -1, true ); // the whole row: the edited cell's Full column (shown, and what Clear rebuilds from) changed too
					cellLoading = false;
				}
				else
				{
					ThrowTerminateAppFatalError( Path.GetFullPath( Path.Combine( selectedDevice.DrivePath, Path.Combine( content.pathName, content.fileName ) ) ) );
				}
			}
			
			// This marks every ContentList row unchanged after the edit has been stored.
			dataSetContent.Tables["ContentList"].AcceptChanges();

			cellEditing = false;
		}

		// As KeyDown, KeyPress, KeyUp is not hooked correctly, 
		// Check validation on TextChanged event
		// During the changed event, the validation will take place 
		// and can be applied correctly
		//     Not allows full-byte Character
		//     Check TAB (0x09) to 0x0B are entered
		public bool CheckCharaValid( string str )
		{
			for( int i = 0; i < str.Length; ++i )
			{
				char	c = str[i];

				// Of the control characters, only 9..11 (tab, line feed, vertical tab) are
				// rejected. Others, such as backspace arriving through KeyPress, pass. Anything
				// above '~' (126) is rejected.
				if( c < 32 )
				{
					if( 9 <= c && c <= 11 )
						return false;
				}
				else if( 128 <= c )
					return false;
				else if( 126 < c )
					return false;
			}
			
			return true;
		}

		// called from generic editor
		private void textValidOnlyType_KeyPress( Object sender, KeyPressEventArgs e )
		{
			e.Handled = !( CheckCharaValid( e.KeyChar.ToString() ) );
		}

		private void textValidOnlyType_TextChanged( Object sender, EventArgs e )
		{
			Control ctrl = ( Control )sender;

			if( CheckCharaValid( ctrl.Text ) )
				validText = ctrl.Text;
			else
				ctrl.Text = validText;
		}

		// As KeyDown, KeyPress, KeyUp is not hooked correctly, 
		// Check validation on TextChanged event
		// During the changed event, the validation will take place 
		// and can be applied correctly
		//     Not allows non-number Character
		//     Check TAB (0x09) to 0x0B are entered
		public bool CheckCharaNumber( string str )
		{
			// The -1 BPM sentinel is never accepted as typed text. The loop below rejects '-'
			// anyway.
			if( str.Equals( "-1" ) )
				return false;

			for( int i = 0; i < str.Length; ++i )
			{
				char	c = str[i];

				if( c < 32 )
				{
					if( 9 <= c && c <= 11 )
						return false;
				}
				else if( '0' <= c && c <= '9' )
					continue; // Valid
				else
					return false;
			}
			
			return true;
		}

		// called from generic editor
		private void textNumberOnlyType_KeyPress( Object sender, KeyPressEventArgs e )
		{
			e.Handled = !( CheckCharaNumber( e.KeyChar.ToString() ) );
		}

		private void textNumberOnlyType_TextChanged( Object sender, EventArgs e )
		{
			Control ctrl = ( Control )sender;

			if( CheckCharaNumber( ctrl.Text ) )
				validText = ctrl.Text;
			else if( validText.Equals( "-1" ) )
			{
				ctrl.Text = "";
				validText = "";
			}
			else
				ctrl.Text = validText;
		}

		// As KeyDown, KeyPress, KeyUp is not hooked correctly, 
		// Check validation on TextChanged event
		// During the changed event, the validation will take place 
		// and can be applied correctly
		//     Not allows characters invalid in file names and full-byte characters
		public bool CheckCharaFileName( string str )
		{
			 // '\', '/', ':', '*', '?', '"', '<', '>', '|', Tab, 
			String	strCheck = "\\/:*?\"<>|\t";

			// Any one of these characters makes the whole string invalid, and so does any
			// character of 128 or above.
			if( str.IndexOfAny( strCheck.ToCharArray() ) >= 0 )
				return false;

			// Not Allow Full Byte Character
			for( int i = 0; i < str.Length; ++i )
			{
				if( 128 <= str[i] )
					return false;
			}

			return true;
		}

		// called from generic editor
		private void textFileNameOnlyType_KeyPress( Object sender, KeyPressEventArgs e )
		{
			e.Handled = !( CheckCharaFileName( e.KeyChar.ToString() ) );
		}

		private void textFileNameOnlyType_TextChanged( Object sender, EventArgs e )
		{
			Control ctrl = ( Control )sender;

			if( CheckCharaFileName( ctrl.Text ) )
				validText = ctrl.Text;
			else
				ctrl.Text = validText;
		}

		/// <summary>
		/// Only these five text columns have a Full twin. Other columns are left untouched.
		/// </summary>
		public void AdjustCellArticle( int indexRow, int indexCol )
		{
			DataGridView dg = dataGridContent;

			DataGridViewCellCollection cells = dg.Rows[indexRow].Cells;

			if( indexCol == dg.Columns["Title"].Index )
				PfmAdjustCellArticle( cells, "Title", "TitleFull" );
			else if( indexCol == dg.Columns["Artist"].Index )
				PfmAdjustCellArticle( cells, "Artist", "ArtistFull" );
			else if( indexCol == dg.Columns["Album"].Index )
				PfmAdjustCellArticle( cells, "Album", "AlbumFull" );
			else if( indexCol == dg.Columns["Genre"].Index )
				PfmAdjustCellArticle( cells, "Genre", "GenreFull" );
			else if( indexCol == dg.Columns["FileName"].Index )
				PfmAdjustCellArticle( cells, "FileName", "FileNameFull" );
		}

		public void PfmAdjustCellArticle( DataGridViewCellCollection cells, String colShort, String colFull )
		{
			string	str;
			object	obj = cells[colShort].Value;
			if( obj.GetType() != typeof( System.DBNull ) )
				str = ( string )obj;
			else
				str = "";

			// Store original string to 'long' column
			cells[colFull].Value = str;

			// Remove article and parse again
			cells[colShort].Value = DeleteArticle( str );
		}

		public void SetArticleCell( int indexRow, int indexCol )
		{
			DataGridView	dg = dataGridContent;
			DataRow			drow = ( ( DataRowView )dg.Rows[indexRow].DataBoundItem ).Row;

			if( indexCol == dg.Columns["Title"].Index )
			{
				drow["TitleFull"] = drow["Title"];
			}
			else if( indexCol == dg.Columns["Artist"].Index )
			{
				drow["ArtistFull"] = drow["Artist"];
			}
			else if( indexCol == dg.Columns["Album"].Index )
			{
				drow["AlbumFull"] = drow["Album"];
			}
			else if( indexCol == dg.Columns["Genre"].Index )
			{
				drow["GenreFull"] = drow["Genre"];
			}
			else if( indexCol == dg.Columns["FileName"].Index )
			{
				drow["FileNameFull"] = drow["FileName"];
			}
		}

		// A negative indexColumn copies all columns of the row
		public bool SaveRowDBDataSet( int indexColumn, bool save )
		{
			bool		result = false;

			if( save )
				SaveDatabase( database, selectedDevice.DrivePath );

			// Locate data row of the previous selected content and set new values
			// and read the changed values from dg ( dataGridContent.CurrentRow.Cells[n] )
			int MT_DB_ID = ( int )dataGridContent.CurrentRow.Cells["MT_DB_ID"].Value;
			// The DataSet row is found by MT_DB_ID because the grid's view can be a sorted copy
			// whose rows are not the DataSet rows. This needs a current row in the grid.
			foreach( DataRow	drow in dataSetContent.Tables["ContentList"].Rows )
			{
				if( ( int )drow["MT_DB_ID"] == MT_DB_ID )
				{
					// With a column index, only that one cell is copied and the loop stops there.
					if( 0 <= indexColumn )
					{
						drow[indexColumn] = dataGridContent.CurrentRow.Cells[indexColumn].Value;
						result = true;
						break;
					}
					drow["MT_DB_ID"]	= dataGridContent.CurrentRow.Cells["MT_DB_ID"].Value;
					drow["Title"]		= dataGridContent.CurrentRow.Cells["Title"].Value;
					drow["Artist"]		= dataGridContent.CurrentRow.Cells["Artist"].Value;
					drow["Album"]		= dataGridContent.CurrentRow.Cells["Album"].Value;
					drow["Genre"]		= dataGridContent.CurrentRow.Cells["Genre"].Value;
					drow["Duration"]	= dataGridContent.CurrentRow.Cells["Duration"].Value;
					drow["Time"]		= dataGridContent.CurrentRow.Cells["Time"].Value;
					drow["Year"]		= dataGridContent.CurrentRow.Cells["Year"].Value;
					drow["BPM"]			= dataGridContent.CurrentRow.Cells["BPM"].Value;
					drow["TitleFull"]	= dataGridContent.CurrentRow.Cells["TitleFull"].Value;
					drow["ArtistFull"]	= dataGridContent.CurrentRow.Cells["ArtistFull"].Value;
					drow["AlbumFull"]	= dataGridContent.CurrentRow.Cells["AlbumFull"].Value;
					drow["GenreFull"]	= dataGridContent.CurrentRow.Cells["GenreFull"].Value;
					drow["FileName"]	= dataGridContent.CurrentRow.Cells["FileName"].Value;
					drow["FileNameFull"] = dataGridContent.CurrentRow.Cells["FileNameFull"].Value;
					result = true;
					break;
				}
			}

			// Refresh cell to show error icon
			DataGridViewCell	cell = dataGridContent.CurrentCell;
			// Moving focus away and back makes the grid repaint the current cell.
			dataGridDevice.Focus();
			dataGridContent.Focus();

			// Deleted, reset controls
			if( null == cell.DataGridView )
			{
				// A cell whose DataGridView is null belonged to a row that has been removed, so
				// the player panel is reset.
				ResetPlayerPanel();
			}
			
			return result;
		}

		public bool CheckValidDrag( IDataObject data )
		{
			bool valid = false;

			// CF_HDROP ?
			if( data.GetDataPresent( DataFormats.FileDrop ) )
			{
				// retrieve HDROP info
				String[] paths = ( String[] )data.GetData( DataFormats.FileDrop, false );

				List<string>	list = new List<string>();
				for( int i = 0; i < paths.Length; ++i )
					list.Add( paths[i] );

				TYPE_SEEK_VALID_FILE_RET	ret;
				ret = SeekValidFile( list );

				switch( ret )
				{
				// Both file results accept the drop. NON_EXIST, or any other result, leaves it
				// rejected.
				case TYPE_SEEK_VALID_FILE_RET.SVFR__NOT_FCA:
				case TYPE_SEEK_VALID_FILE_RET.SVFR__FCA:
					valid = true;
					break;

				case TYPE_SEEK_VALID_FILE_RET.SVFR__NON_EXIST:
					break;
				}
			}

			return valid;
		}

		public TYPE_SEEK_VALID_FILE_RET SeekValidFile( List<string> paths )
		{
			TYPE_SEEK_VALID_FILE_RET	ret;
			// The first path that is not NON_EXIST decides the result. An empty list gives
			// NON_EXIST.
			foreach( string path in paths )
			{
				ret = CheckValidFile( path );
				if( ret != TYPE_SEEK_VALID_FILE_RET.SVFR__NON_EXIST )
					return ret;
			}

			return TYPE_SEEK_VALID_FILE_RET.SVFR__NON_EXIST;
		}
	}

}
