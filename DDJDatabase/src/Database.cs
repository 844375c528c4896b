/*
 * Keeps a music library as a set of in-memory tables: a master table with one row per track, and
 * lookup tables for file names, paths, titles, artists, albums, genres, years, BPM, playlists and
 * categories. Load and Save stream all eleven tables in a fixed order between two checksum seeds
 * and a trailing checksum. Tracks are added, deleted and read back through Content objects; each
 * master row stores the IDs that point into the lookup tables. UpdateRelation sorts the lookup
 * tables and then rewrites those master IDs to the new positions, on its own thread if started
 * through UpdateRelationASync. File and path bytes go through a culture-chosen conversion table on
 * the way in and the reverse table on the way out.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Text;
using System.Globalization;
using BrameVo;
using DDJString;
using DDJContents;

namespace DDJDatabase
{
    /// <summary>
    /// Owns every table. Clear and Dispose release them through DeleteTable, and Clear builds new
    /// empty ones with CreateTable, so any outside reference to an old table object no longer
    /// reflects this database afterwards.
    /// </summary>
    public class Database : IDisposable
    {

        // データベースを構成するテーブル
        public MTTable         masterTable;
        /// <summary>
        /// Holds a 68-byte original file name and a 13-byte short name for each track, together
        /// with the master row the entry belongs to. UpdateRelation reads that master row through
        /// GetMasterID.
        /// </summary>
        public IDStrTable      fileNameTable;
        public StrTable        pathNameTable;
        public IDStrTable      musicNameTable;
		public StrTable        artistTable;
		public StrTable        albumTable;
		public MGTable         musicGenreTable;
		public IntTable        recYearTable;
		public IntTable        bpmTable;
		public PNTable         playListTable;
		public CTTable         categoryTable;

        // プロパティ
        /// <summary> 
        /// データベースファイルの名前
        /// </summary>
        public string            fileName;

        /// <summary>
        /// Set to true before the rebuild thread starts and back to false in UpdateRelation's
        /// finally block, so GetUpdateFlg can be polled to learn whether a rebuild is still
        /// running.
        /// </summary>
        public bool              updateFlg;
        /// <summary>
        /// Byte-for-byte map used by ConvertToShortASCII and indexed by raw byte value, so it needs
        /// at least 256 entries. fromTable is the map for the opposite direction.
        /// </summary>
        public byte[]            toTable;
        public byte[]            fromTable;
        /// <summary>
        /// Set only by CanAddContent and CanAddPlayList. It is reset to NONE at the start of each
        /// check, so it describes the most recent check only.
        /// </summary>
        public BrameVo.MSG_RENNORIO errCode; // エラーコード

        // コンストラクタ
        public Database()
        {
            // テーブルを作成
	        CreateTable();
			// 1033 is the Windows locale ID for English (United States); every other culture gets
			// the other pair of conversion tables.
			if( CultureInfo.CurrentCulture.LCID == 1033 )
			{
				//アスキーコード変換テーブルを設定
				toTable	= ConvertASCII.ASCII_US;
				fromTable = ConvertASCII.reASCII_US;
				Debug.WriteLine( "US" );
			}
			else
			{
				//アスキーコード変換テーブルを設定
				toTable	= ConvertASCII.ASCII;
				fromTable = ConvertASCII.reASCII;
				Debug.WriteLine( "Not US" );
			}
        }

        // デストラクタ
        private void Destruct()
        {
            // テーブルを削除
            DeleteTable();
        }

        // メソッド
        public void Load( string _fileName )
        {
            // checkSum is built up from what each table's Load returns and is then compared with
            // the value stored at the end of the file.
            uint    checkSum = 0;
            uint    checkSumInit = 0;
            uint    fileCheckSum = 0;

	        FileStream     stream = null;
			BinaryReader	reader = null;
	        
			// The wait cursor is restored in the finally block, so it comes back even when reading
			// throws.
			Cursor	oldCursor	= Cursor.Current;
	        Cursor.Current	= Cursors.WaitCursor;
            try
            {
                // ファイルを開く
                //		入力ストリームを作成
		        stream	= new FileStream( _fileName, FileMode.Open, FileAccess.Read );
		        reader	= new BinaryReader( stream );
		        //		前のどころ読み飛ばし
		        reader. ReadUInt32( );
		
		        // チェックサム初期値
		        checkSumInit	= 0x00100001;
		        // The same seed, 0x00100001 (1048577 decimal), is written twice by Save and is
		        // counted twice here. It is added once after the master table and once after the
		        // second skipped word.
		        checkSum	= checkSumInit;

		        //		それぞれのテーブルをファイルから読み込む.
		        checkSum		=	masterTable	.Load( reader )	+ checkSumInit;
		        // The tables must be read in exactly the order Save writes them, because each Load
		        // call takes its data from the current stream position.
		        checkSum		+=	fileNameTable	.Load( reader );
		        checkSum		+=	pathNameTable	.Load( reader );
		        checkSum		+=	musicNameTable	.Load( reader );
                checkSum        +=  artistTable .Load( reader );
                checkSum        +=  albumTable .Load( reader );
                checkSum        +=  musicGenreTable .Load( reader );
                checkSum        +=  recYearTable .Load( reader );
                checkSum        +=  bpmTable .Load( reader );
		        //		前のどころ読み飛ばし
		        reader. ReadUInt32( );
		        // This second seed word separates the track tables from the playlist tables. As
		        // with the first, its value in the file is skipped and the known constant is added
		        // in its place.
		        checkSum = checkSum + checkSumInit;

		        //		セットリスト保存ファイルから, 読み込んできて, セットしていく.
		        checkSum		+=	playListTable	.Load( reader );
		        checkSum		+=	categoryTable	.Load( reader );

                //      チェックサムを比較
		        fileCheckSum	=	Endian. Convert( reader. ReadUInt32( ) );
		        // A mismatch is only written to debug output. The tables keep whatever was read,
		        // and no error reaches the caller.
		        if( fileCheckSum == checkSum )
		        {
		        	Debug.WriteLine( "Database::Load : OK : Sum = " + checkSum + ", CheckSum =  " + fileCheckSum );
		        }
		        else
		        {
		        	Debug.WriteLine( "Database::Load : NG : Sum = " + checkSum + ", CheckSum =  " + fileCheckSum );
		        }
            }
            catch( Exception ex )
            {
                string   str;
                str = "A fatal error occurred.\n";
                str += ex.Message;
                MessageBox.Show( str, "Database::Load Error" );
            }
			finally
			{
				// ファイルを閉じる
				//		入力ストリームを閉じる
				if( reader != null )
				{
					reader. Close( );
				}
				if( stream != null )
				{
					stream. Close( );
				}
				
				// Runs in finally, so the master table's durations are adjusted after every load
				// attempt, including one that failed partway through.
				masterTable.AdjustDuration(); // 1.1.8
				
		        Cursor.Current	= oldCursor;
			}
        }

        //------------------------------------------------------------------

        public void Save( string _fileName )
        {
            // Accumulates the values returned by each table's Save in the same order that Load
            // adds them up.
            UInt32 checkSum = 0;
            BufferedStream bs = null;
            FileStream fs = null;
			Cursor	oldCursor	= Cursor.Current;
	        Cursor.Current	= Cursors.WaitCursor;
            try
            {
                // ファイルを開く
                fs = new FileStream( _fileName, FileMode.Create, FileAccess.Write );
                // BufferedStrem log.buf 10000000
                bs = new BufferedStream( fs, 10000000 );

                // チェックサム初期値
                byte[] buf = BrameVo.Convert.ToUCA(Endian.Convert(1048577u));
                // Writes the first seed word, converted to file byte order, before any table data,
                // which gives the leading word that Load skips.
                bs.Write( buf, 0, buf.Length );
                // Overwritten two lines later. The sum that actually counts starts from the master
                // table's Save result plus the seed.
                checkSum = 1048577;

                // それぞれのテーブルを書き込む
                checkSum = masterTable.Save( bs ) + 1048577;
                checkSum += fileNameTable.Save( bs );
                checkSum += pathNameTable.Save( bs );
                checkSum += musicNameTable.Save( bs );
                checkSum += artistTable.Save( bs );
                checkSum += albumTable.Save( bs );
                checkSum += musicGenreTable.Save( bs );
                checkSum += recYearTable.Save( bs );
                checkSum += bpmTable.Save( bs );

                // チェックサム初期値
                buf = BrameVo.Convert.ToUCA(Endian.Convert(1048577u));
                // Second seed word, written between the track tables and the playlist tables. Load
                // skips this word and adds the constant to its own sum.
                bs.Write( buf, 0, buf.Length );
                // The seed is counted again so that this sum matches Load's step at the same
                // point, which also adds checkSumInit after the BPM table.
                checkSum = 1048577 + checkSum;

                //	セットリスト用をファイルへ保存
                checkSum		+=	playListTable	.Save( bs );
                checkSum		+=	categoryTable	.Save( bs );

                // チェックサムを書き込む
                buf = BrameVo.Convert.ToUCA(Endian.Convert(checkSum));
                bs.Write( buf, 0, buf.Length );
            }
            catch( Exception ex )
            {
                string msgstr;
                msgstr = "A fatal error occurred.\n";
                msgstr += ex.Message;
                MessageBox.Show( msgstr, "Database::Save Error" );
            }
			finally
			{
				// ファイルを閉じる
				if( bs != null )
				{
					// Flush sits inside try/finally so the buffered stream is still closed if
					// pushing the last buffered bytes to the file throws.
					try
					{
						bs.Flush();
					}
					finally
					{
						bs.Close();
					}
				}
				// The underlying file stream is closed after the buffered stream, so this is also
				// reached when the BufferedStream was never created.
				if( fs != null )
				{
					fs.Close();
				}
		        Cursor.Current	= oldCursor;
			}
			
			Debug.WriteLine("Database::Save (); Finished");
        }

        //------------------------------------------------------------------

        public void Clear()
        {
            // DeleteTable runs before CreateTable, so every table is disposed and then replaced by
            // a new empty instance, which again gets the default genres.
            try
            {
                // テーブルを削除
                DeleteTable();
                // テーブルを作成
                CreateTable();
            }
            catch( Exception ex )
            {
                string   str;
                str = "A fatal error occurred.\n";
                str = str + ex.Message;
                MessageBox.Show( str, "Database::Clear Error" );
            }
        }

        // データベースにコンテンツを追加
        public ushort AddContent( Content _content )
        {
        	// sec records the last step reached. The catch block shows it as "Error Code" so that
        	// a failure can be placed at a step.
        	ushort	sec = 0;
        	
            // 挿入位置
            ushort     sp = 0xFFFF;
			// Return values: 0xFFFE when the pre-check fails (errCode says which table), 0xFFFF
			// when an exception was caught, and otherwise the master row used.
			sec = 0x0000;
            try
            {
            	ContentID	cid = new ContentID();
            	ByteString	str16, str68;
            	short		str16ID;
            	
            	sec = 0x0001;
				// The capacity check runs before any table is changed, so a refusal leaves every
				// table as it was.
				if( CanAddContent( _content ) == false )
				{
					// 0xFFFE is kept apart from 0xFFFF so callers can tell a full table from a
					// thrown error.
					return 0xFFFE; // 1.1.5
				}
            	sec = 0x0002;
                // 挿入位置を取得
                // Master内を空きを検索して, 挿入位置として保存しておく
                ushort	contentMasterID	= _content.masterID;
                // A masterID of 0xFFFF means the content has no row yet, so a free slot is
                // searched for. Any other value reuses that row, which is how EditContent puts an
                // edited track back in its old place.
                if( contentMasterID == 0xFFFF )
                {
                    sp	= masterTable.SearchInsPos( );
                }
                else
                {
                	sp	= contentMasterID;
                }

                // fileNameを登録
                // fileName ＋ VOL(4バイト) で合計68バイトのByteString
                sec = 0x0003;
            	// The 13-byte short name is converted with toTable before it is stored.
            	// GetContents converts it back with fromTable.
            	str16		= new ByteString( 13 );
            	str16.SetString( _content.fileName );
            	ConvertToShortASCII( str16 );
            	
            	// 68
                sec = 0x0004;
                // The 68-byte original name is stored without conversion. Only the short name and
                // the path go through the conversion table.
                str68	= new ByteString( 68 );
                str68.SetString( _content.fileNameOrg );
                // The master row index is also stored with the file name and the title, so
                // UpdateRelation can find the owning master row from each of those tables.
                str16ID	= (short)sp;
                cid.fnID	= fileNameTable.Add( str68, str16, str16ID );

                //　pathName
                // 239
                sec = 0x0005;
                // The path goes through the same 239-byte conversion that CanAddContent applies,
                // so the existence check there and the stored value use identical bytes.
                str68		= new ByteString( 239 );
                str68.SetString( _content.pathName );
                ConvertToShortASCII( str68 );
                cid.pnID	= pathNameTable.Add( str68 );
                	
                // FileFormat
                sec = 0x0006;
                cid.ffID = _content.fileFormatTblID;
                
                // MusicName
                sec = 0x0007;
                // Receives the same master index as the file name entry.
                cid.mnID = musicNameTable.Add( _content.MusicName, str16ID );

                sec = 0x0008;
                cid.arID = artistTable.Add( _content.Artist );

                sec = 0x0009;
                cid.alID = albumTable.Add( _content.Album );

                sec = 0x000A;
                // Genres are added with 1 as the second argument, while SetDefaultGenre adds the
                // built-in genres with 0.
                cid.mgID = musicGenreTable.Add( _content.MusicGenre, 1 );

                sec = 0x000B;
                cid.ryID = recYearTable.Add( _content.RecYearN );

                sec = 0x000C;
                // A BPM of zero or less is not stored. bmID then stays at whatever a new ContentID
                // holds.
                if( _content.Bpm > 0 )
                {
	                cid.bmID = bpmTable.Add( (short) _content.Bpm );
                }
                
                
                sec = 0x000D;
                // UpdateRelation is given the IDs just returned by the lookup tables before the
                // row is written with Add.
                masterTable.UpdateRelation( cid );
				sec = 0x000E;
                // The master row is written last, after every lookup ID in cid is known. sp is
                // either the reused masterID or the slot found above.
                masterTable.Add( cid, _content.Duration, sp);
                sec = 0x000F;
            }
            catch( Exception ex )
            {
                string   str;
                str = "A fatal error occurred.\n";
                // For example, sec 0x0005 in the message means the failure happened while the path
                // was being converted or added.
                str = str + " Error Code = " + sec;
                str = str + "\n FileName = " + _content.fileNameOrg;
                str = str + "\n FilePath = " + _content.pathNameOrg;
                str = str + "\n";
                
                str = str + ex.Message;
                MessageBox.Show( str, "Database::AddContent Error" );
                // After an exception, lookup entries added before the failing step stay in their
                // tables.
                return 0xFFFF;
            }
            // Returns the master row index that was used, which is also what GetContents later
            // hands back as masterID.
            return sp;
        }

        // データベースにコンテンツを追加
        public ushort AddContentEx( Content _content )
        {
            // 挿入位置
            ushort     sp;
            try
            {
            	ContentID	cid = new ContentID();

            	// Runs the same capacity pre-check as AddContent, with the same 0xFFFE result on
            	// refusal.
            	if( CanAddContent( _content ) == false )
				{
					return 0xFFFE; // 1.1.5
				}
            	
                // 挿入位置を取得
                // Master内を空きを検索して, 挿入位置として保存しておく
                ushort	contentMasterID	= _content.masterID;
                if( contentMasterID == 0xFFFF )
                {
                    sp	= masterTable.SearchInsPos( );
                }
                else
                {
                	sp	= contentMasterID;
                }

                // fileNameを登録
                // fileName ＋ VOL(4バイト) で合計68バイトのByteString
            	ByteString	str16		= new ByteString( 13 );
            	str16.SetString( _content.fileName );
            	ConvertToShortASCII( str16 );
            	
                ByteString	str68	= new ByteString( 68 );
                str68.SetString( _content.fileNameOrg );
                // The AddEx variants receive the master index sp directly. Unlike AddContent, this
                // method makes no masterTable.UpdateRelation call before writing the row.
                cid.fnID	= fileNameTable.AddEx( str68, str16, sp );

                //　pathName
                ByteString	str239		= new ByteString( 239 );
                str239.SetString( _content.pathName );
                ConvertToShortASCII( str239 );
                // This path uses the same 239-byte conversion as CanAddContent, so the pre-check
                // and the stored value agree.
                cid.pnID	= pathNameTable.AddEx( str239, sp );

                // FileFormat
                cid.ffID = _content.fileFormatTblID;
                
                // MusicName
                cid.mnID = musicNameTable.AddEx( _content.MusicName, sp );

                cid.arID = artistTable.AddEx( _content.Artist, sp );

                cid.alID = albumTable.AddEx( _content.Album, sp );

                cid.mgID = musicGenreTable.AddEx( _content.MusicGenre, 1, sp );

                cid.ryID = recYearTable.AddEx( _content.RecYearN, sp );

                if( _content.Bpm > 0 )
                {
	                cid.bmID = bpmTable.AddEx( (short) _content.Bpm, sp );
                }
                // The row is written with the collected IDs at sp. The result codes match
                // AddContent's: 0xFFFE, 0xFFFF, or sp.
                masterTable.Add( cid, _content.Duration, sp );
            }
            catch( Exception ex )
            {
                string   str;
                str = "A fatal error occurred.\n";
                str = str + " FileName = " + _content.fileNameOrg;
                str = str + "\n FilePath = " + _content.pathNameOrg;
                str = str + "\n";
                
                str = str + ex.Message;
                MessageBox.Show( str, "Database::AddContentEx Error" );
                return 0xFFFF;
            }
            return sp;
        }

        // データベースからコンテンツを削除
        public ushort DeleteContent ( Content _content )
        {
            ContentID	cid;
            string   str1;
            ushort		func = 0;
            
            // 削除するcontentMasterIDをセット
            ushort     cmId = _content.masterID;
			// cid starts empty. It is passed to masterTable.Delete, and every following step reads
			// its IDs from cid after that call, so the master delete has to come first.
			cid = new ContentID();

			func = 0x0000;
            try
            {
                // masterTableのcontentMasterIDに対応するものを削除(0xFFFF)
                masterTable.Delete( cid, cmId );
				// func marks how far the deletion got and is shown as "Error Code" if an exception
				// is caught.
				func = 0x0001;
                
             	// fileNameTableのfiIDに対応するデータを削除
             	cid.fnID	= fileNameTable.Delete( cid.fnID.id );
				// Each lookup Delete returns a new ID that replaces the matching field in cid, and
				// that updated cid is later given to masterTable.UpdateRelation.
				func = 0x0002;
				
				// pathNameTableのpnIDに対応するデータを削除
				cid.pnID	= pathNameTable.Delete( cid.pnID.id );
				func = 0x0003;

				// musicNameTableのmnIDに対応するデータを削除
				cid.mnID	= musicNameTable.Delete( cid.mnID.id );
				func = 0x0004;
				
				cid.arID	= artistTable.Delete( cid.arID.id );
				func = 0x0005;

				cid.alID	= albumTable.Delete( cid.alID.id );
				func = 0x0006;
				
				cid.mgID	= musicGenreTable.Delete( cid.mgID.id );
				func = 0x0007;

				cid.ryID	= recYearTable.Delete( cid.ryID.id );
				func = 0x0008;

				cid.bmID	= bpmTable.Delete( cid.bmID.id );
				func = 0x0009;
				
				// The IDs returned by the lookup deletes are handed to the master table only after
				// all eight tables have been processed.
				masterTable.UpdateRelation( cid );
				func = 0x000A;
								
            }
            catch( Exception ex )
            {
                str1 = "A fatal error occurred.\n";
                str1 = str1 + " Error Code = " + func;
                str1 = str1 + "\n FileName = " + _content.fileNameOrg;
                str1 = str1 + "\n FilePath = " + _content.pathNameOrg;
                str1 = str1 + "\n";
                str1 = str1 + ex.Message;
                
                MessageBox.Show( str1, "Database::DeleteContent Error" );
                // An exception leaves the tables processed so far changed. The return value is
                // then 0xFFFF rather than the row index.
                return 0xFFFF;
            }
            // On success the deleted master row index is returned.
            return cmId;
        }
        
        public ushort EditContent( Content _content )
        {
            ushort ret = 0xFFFF ;
            string str ;
            try
            {
                // A null content does nothing and returns 0xFFFF, the initial value.
                if( _content != null )
                {
                    // DataBaseから_contentの情報を削除
                    ret = DeleteContent ( _content );
                    // masterID is not reset between the delete and the add, so AddContent reuses
                    // the same master row rather than searching for a free one. The result of
                    // DeleteContent is overwritten and not checked.
                    ret = AddContent ( _content ) ;
                }
            }
            catch( Exception ex )
            {
                str = "A fatal error occurred.\n";
                str = str + " FileName = ";
                str = str + _content.fileNameOrg;
                str = str + "\n FilePath = ";
                str = str + _content.pathNameOrg;
                str = str + "\n";
                str = str + ex.Message;
                MessageBox.Show( str, "Database::EditContent Error" );
                return 0xFFFF;
            }
            return ret;
        }
	

        //------------------------------------------------------------------
	
	    // 非同期に再構築スレッドを生成
	    public void UpdateRelationASync()
	    {
	    	// The rebuild runs on a new thread. This method returns at once, and callers watch
	    	// GetUpdateFlg to see when it has finished.
	    	Thread t = new Thread(new ThreadStart(UpdateRelation));
	        // The flag is raised before Start so that a poll made right after this call already
	        // sees the rebuild as running.
	        updateFlg = true;
	        t.Start();
	    }
	
	    // 再構築スレッド
	    public void  UpdateRelation()
	    { 
	    	// スレッド処理
	        Monitor.Enter( this );
	        // The lock on this object is held for the whole rebuild and is released in finally. No
	        // other method in this class takes it.
	        try
	        {
	
	        // 参照しているテーブルをソートしておく
	        fileNameTable .SortTable( );
	        pathNameTable .SortTable( );
	        musicNameTable.SortTable( );
			artistTable.SortTable();
			albumTable.SortTable();
			musicGenreTable.SortTable();
			recYearTable.SortTable();
			bpmTable.SortTable();
	
	        // 再構築が終わったかどうかのフラグをリセットする
	        ResetMasterFlg( 0xFFFF );
	
	        // ファイル名を再構築
	        int	c1;
	        // Each file-name pass works like this: after sorting, position newID holds an entry
	        // whose master row still has that entry's old ID, and every unmarked master row with
	        // that old ID is moved to newID.
	        for( c1 = 0 ; c1 < fileNameTable.GetItemMax( ) ; c1 ++ )
	        {
	        	ushort	newID	= (ushort)c1;
	        	// Entries with no master row (0xFFFF) are skipped. Looking them up would index
	        	// masterTable with 65535.
	        	if( fileNameTable.GetMasterID( newID ) == 0xFFFF )
	        	{
	        		continue;
	        	}
	        	// The old ID is read from the master row the entry points to, before any row is
	        	// rewritten in this pass for that value.
	        	ushort	oldID	= masterTable	.table[fileNameTable.GetMasterID( newID )].fileNameID;
	        	
	        	int		c2;
	            // reserved marks rows that already received a new ID in this pass. Example: a row
	            // moved from 3 to 0 is marked, so when a later newID 3 finds old ID 0, that row is
	            // not moved again.
	            for( c2 = 0 ; c2 < masterTable.GetItemMax( ) ; c2 ++ )
	            {
	            	// Only rows still at 0xFFFF, meaning not yet remapped in this pass, are
	            	// candidates.
	            	if( masterTable.table[c2].reserved != 0xFFFF )
	            	{
	            		continue;
	            	}
	            	
	            	// Every row sharing the old ID is moved, so duplicates that point to one
	            	// lookup entry all follow it.
	            	if( masterTable.table[c2].fileNameID == oldID )
	            	{
	                    masterTable.table[c2].fileNameID = newID;
	                    
	                    // 再構築で検索済みの印をつける
	                    masterTable.table[c2].reserved = 1;
	            	}
	            }
	        }
	        // The marks are cleared before the next field, because each pass needs every row to be
	        // a candidate again.
	        ResetMasterFlg( 0xFFFF );
	
	        // パス名を再構築
	        int	c4;
	        // This pass is bounded by GetItemCnt rather than GetItemMax and has no 0xFFFF check.
	        // Each index below the count is used directly to index masterTable.
	        for( c4 = 0 ; c4 <	pathNameTable.GetItemCnt( ) ; c4 ++ )
	        {
	        	ushort	newID	=  (ushort)c4;
	            // Same old-to-new lookup as the file-name pass, applied to pathNameID.
	            ushort   oldID = masterTable.table[pathNameTable.GetMasterID( newID )] .pathNameID ;
	            
	            int c2;
	            for(c2 = 0 ; c2 < masterTable.GetItemMax( ) ; c2 ++ )
	            {
	            	if( masterTable.table[c2].reserved != 0xFFFF )
	            	{
	            		continue;
	            	}
	            	
	            	if( masterTable .table[c2].pathNameID == oldID )
	            	{
	                    masterTable .table[c2].pathNameID = newID ;
	
	                    // 再構築で検索済みの印をつける
	                    masterTable .table[c2].reserved = 1 ;
	            	}
	            }
	        }
			// Resets the marks inline, doing the same as ResetMasterFlg(0xFFFF).
			foreach( MTItem item in masterTable.table )
			{
				item.reserved = 0xFFFF;
			}

	
	        // ミュージック名を再構築
	        int	c5;
	        // The title pass uses GetItemMax and skips entries without a master row, like the
	        // file-name pass.
	        for( c5 =	0 ; c5 <	musicNameTable.GetItemMax( ) ; c5 ++ )
	        {
	        	ushort newID	= (ushort)c5;
	        	// The title table was given the master index when the track was added, so
	        	// GetMasterID finds the row whose musicNameID is remapped here.
	        	if( musicNameTable.GetMasterID( newID ) == 0xFFFF )
	        	{
	        		continue;
	        	}
	        	ushort	oldID	= masterTable	.table[musicNameTable.GetMasterID( newID )].musicNameID;

	            int c2 ;
	            for( c2 = 0 ; c2 < masterTable.GetItemMax( ) ; c2 ++ )
	            {
	            	if( masterTable.table[c2].reserved != 0xFFFF )
	            	{
	            		continue;
	            	}
	            	if( masterTable.table[c2].musicNameID == oldID )
	            	{
	                    masterTable.table[c2].musicNameID	=	newID;
	                    // 再構築で検索済みの印をつける
	                    masterTable.table[c2].reserved	=	1;
	            	}
	            }
	        }
			// Clears the marks again before the artist pass.
			foreach( MTItem item in masterTable.table )
			{
				item.reserved = 0xFFFF;
			}
			//artist
	        int c6;
// アーティストの再構築        
	        for( c6 =	0 ; c6 <	artistTable.GetItemCnt( ) ; c6 ++ )
	        {
	        	// The artist, album, year and BPM passes are bounded by GetItemCnt and look up
	        	// masterTable without a 0xFFFF check.
	        	ushort newID	=	(ushort)c6;
	            ushort oldID = masterTable.table[artistTable.GetMasterID(newID)].artistID;
	
	            int c2 ;
	            for( c2 = 0 ; c2 < masterTable.GetItemMax( ) ; c2 ++ )
	            {
	            	if( masterTable.table[c2].reserved != 0xFFFF )
	            	{
	            		continue;
	            	}
	            	if( masterTable.table[c2].artistID == oldID )
	            	{
	                    masterTable.table[c2].artistID	=	newID;
	                    // 再構築で検索済みの印をつける
	                    masterTable.table[c2].reserved	=	1;
	            	}
	            }
	        }
			// Clears the marks before the album pass.
			foreach( MTItem item in masterTable.table )
			{
				item.reserved = 0xFFFF;
			}
			//album
	        int c7;
// アルバムの再構築        
	        for( c7 =	0 ; c7 <	albumTable.GetItemCnt( ) ; c7 ++ )
	        {
	        	// Same remapping as the artist pass, applied to albumID.
	        	ushort newID	=	(ushort)c7;
	            ushort oldID = masterTable.table[albumTable.GetMasterID(newID)].albumID;
	
	            int c2 ;
	            for( c2 = 0 ; c2 < masterTable.GetItemMax( ) ; c2 ++ )
	            {
	            	if( masterTable.table[c2].reserved != 0xFFFF )
	            	{
	            		continue;
	            	}
	            	if( masterTable.table[c2].albumID == oldID )
	            	{
	                    masterTable.table[c2].albumID	=	newID;
	                    // 再構築で検索済みの印をつける
	                    masterTable.table[c2].reserved	=	1;
	            	}
	            }
	        }
			foreach( MTItem item in masterTable.table )
			{
				item.reserved = 0xFFFF;
			}
			//music genre
	        int c8;
// ミュージックジャンルの再構築        
	        for( c8 =	0 ; c8 <	musicGenreTable.GetItemCnt( ) ; c8 ++ )
	        {
	        	ushort newID	=	(ushort)c8;
	        	// Genre entries with master ID 0xFFFF are skipped. This includes the default
	        	// genres, which SetDefaultGenre adds with 0xFFFF.
	        	if( musicGenreTable.GetMasterID( newID ) == 0xFFFF )
	        	{
	        		continue;
	        	}
	            ushort oldID = masterTable.table[musicGenreTable.GetMasterID(newID)].musicGenreID;
	
	            int c2 ;
	            for( c2 = 0 ; c2 < masterTable.GetItemMax( ) ; c2 ++ )
	            {
	            	if( masterTable.table[c2].reserved != 0xFFFF )
	            	{
	            		continue;
	            	}
	            	if( masterTable.table[c2].musicGenreID == oldID )
	            	{
	                    masterTable.table[c2].musicGenreID	=	newID;
	                    // 再構築で検索済みの印をつける
	                    masterTable.table[c2].reserved	=	1;
	            	}
	            }
	        }
			foreach( MTItem item in masterTable.table )
			{
				item.reserved = 0xFFFF;
			}
	        int c9;
// 録音年の再構築        
	        for( c9 =	0 ; c9 <	recYearTable.GetItemCnt( ) ; c9 ++ )
	        {
	        	ushort newID	=	(ushort)c9;
	            // Same remapping applied to recYearID. The year table is limited to 200 entries in
	            // CreateTable.
	            ushort oldID = masterTable.table[recYearTable.GetMasterID(newID)].recYearID;
	
	            int c2 ;
	            for( c2 = 0 ; c2 < masterTable.GetItemMax( ) ; c2 ++ )
	            {
	            	if( masterTable.table[c2].reserved != 0xFFFF )
	            	{
	            		continue;
	            	}
	            	if( masterTable.table[c2].recYearID == oldID )
	            	{
	                    masterTable.table[c2].recYearID	=	newID;
	                    // 再構築で検索済みの印をつける
	                    masterTable.table[c2].reserved	=	1;
	            	}
	            }
	        }
			foreach( MTItem item in masterTable.table )
			{
				item.reserved = 0xFFFF;
			}
	        int ca;
// BPMの再構築        
	        for( ca =	0 ; ca <	bpmTable.GetItemCnt( ) ; ca ++ )
	        {
	        	ushort newID	=	(ushort)ca;
	            // Same remapping applied to bpmID, the last of the eight passes.
	            ushort oldID = masterTable.table[bpmTable.GetMasterID(newID)].bpmID;
	
	            int c2 ;
	            for( c2 = 0 ; c2 < masterTable.GetItemMax( ) ; c2 ++ )
	            {
	            	if( masterTable.table[c2].reserved != 0xFFFF )
	            	{
	            		continue;
	            	}
	            	if( masterTable.table[c2].bpmID == oldID )
	            	{
	                    masterTable.table[c2].bpmID	=	newID;
	                    // 再構築で検索済みの印をつける
	                    masterTable.table[c2].reserved	=	1;
	            	}
	            }
	        }
	        }
	        finally
	        {
	        // In the finally block every reserved value is set to 0 whether or not the rebuild
	        // completed.
	        ResetMasterFlg( 0x0000 );
	    	// The lock is released before updateFlg is cleared, so a caller that sees false can
	    	// take the lock straight away.
	    	Monitor.Exit( this );
		    // Cleared on the rebuild thread. Callers polling GetUpdateFlg see this as the end of
		    // the rebuild.
		    updateFlg = false;
	        }
	    }

        //------------------------------------------------------------------

        // データベースから取得して登録した件数を返す
        public ushort GetContents(ContentsManager _contentsManager)
        {
            // コンテンツをDatabaseから取得してコンテンツ管理クラスに登録
            // 登録した数を返す．
            ushort			add = 0;

            try {
	            ContentID	cid = new ContentID();
            	
                // The manager is emptied first. If an exception is caught later, it keeps the
                // contents added so far, and that count is returned.
                _contentsManager.Clear();
                int i;
                // Walks every slot up to the master table's maximum, not only the used ones.
                for( i = 0 ; i < masterTable.GetItemMax( ) ; i ++ )
                {
                    ushort	c = (ushort)i;
                    masterTable.GetContentID( cid, c );
                    // A file-name ID of 0xFFFF marks an empty master slot.
                    if( cid.fnID.id != 0xFFFF )
                    {
                        ByteString   str16, str = pathNameTable.Get( cid.pnID.id );
                        str16	= fileNameTable.GetSFN( cid.fnID.id );
						
						// The path is copied into a new ByteString before ConvertFromShortASCII
						// runs, while the short name str16 is converted directly.
						ByteString   str2 = new ByteString( );
						str2.SetString( str );
						ConvertFromShortASCII( str2 );

						ConvertFromShortASCII( str16 );

                        Content     ci;
                        // The Content is built from the restored path and short name. The original
                        // 68-byte name, the master index and the duration are then set separately.
                        ci = new Content( str2.GetString( ), str16.GetString() );
                        ci.fileNameOrg = fileNameTable.Get( cid.fnID.id ).GetString();
                        ci.masterID = c;
                        ci.Duration   = masterTable.GetDuration( c );
                        ci.MusicName .SetString ( musicNameTable.Get( cid.mnID.id ) );
                        ci.Artist. SetString ( artistTable. Get ( cid.arID.id ) );
                        ci.Album.SetString ( albumTable.Get( cid.alID.id ) );
                        ci.MusicGenre.SetString ( musicGenreTable.Get( cid.mgID.id ) );
						// -1 from the year or BPM table means no value, so the Content keeps its
						// own default for that field.
						if( recYearTable.Get( cid.ryID.id ) != -1)
						{
                        	ci.RecYearN = recYearTable.Get( cid.ryID.id );						
						}
                        if( bpmTable.Get( cid.bmID.id ) != -1 )
						{
	                    	ci.Bpm   = bpmTable.Get( cid.bmID.id );
						}
                        
                        _contentsManager.Add( ci );
                        // The counter is a ushort. The master table is created with 50000 slots,
                        // which stays below 65535.
                        add ++;
                    }
                }
            }
            catch( Exception ex )
            {
                string   str;
				str = "A fatal error occurred.\n";
                str = str + ex.Message;
                MessageBox.Show( str, "Database::GetContents Error" );
            }
            // On an exception a message box is shown and the number of contents added before the
            // failure is returned.
            return add;
        }
        
        //------------------------------------------------------------------
        
        // データベースに登録した件数を返す
        public ushort GetContentsCnt()
        {
            ushort			add = 0;

            try
            {
            	ContentID	cid = new ContentID();
                int i;
                // Uses the same empty-slot test as GetContents, fnID equal to 0xFFFF, without
                // building any Content objects.
                for( i = 0 ; i < masterTable.GetItemMax( ) ; i ++ )
                {
                    ushort	c = (ushort)i;
                    masterTable.GetContentID( cid, c );
                    if( cid.fnID.id != 0xFFFF )
                    {
                        add ++;
                    }
                }
            }
            catch( Exception ex )
            {
                string   str;
				str = "A fatal error occurred.\n";
                str = str + ex.Message;
                MessageBox.Show( str, "Database::GetContentsCnt Error" );
            }
            return add;
        }

        //------------------------------------------------------------------

        // metaContentを登録するcontentMasterIDを取得する
        public ushort  GetNextContentID ()
        {
            // Returns the master slot AddContent would pick for a content whose masterID is
            // 0xFFFF.
            return masterTable.SearchInsPos ();
        }

        public ushort GetGenreTable (List <ByteString> _genreTable)
        {
            int i;
            ushort sum = 0;
            // A null list is left alone and 0 is returned.
            if ( _genreTable != null )
            {
                for ( i = 0 ; i < musicGenreTable.GetItemMax () ; i++ )
                {
                    ushort c = (ushort) i;
                    // Empty genre slots are skipped, so the count is the number of non-empty
                    // entries, not the table size.
                    if ( !musicGenreTable.Get (c).IsNullOrEmpty () )
                    {
                        // Each genre is copied into a new 50-byte ByteString, so the caller gets
                        // copies rather than the table's own entries.
                        ByteString str = new ByteString ( 50 );
                        str.SetString ( musicGenreTable.Get ( c ) );
                        _genreTable.Add ( str );
                        sum++;
                    }
                }
            }
            return sum;
        }

        //------------------------------------------------------------------

        // プレイリストをデータベースに登録する
        public ushort AddPlayList( PlayListInfo _playListInfo )
        {
            // 挿入位置
            ushort     sp = 0xFFFF;
            // Flow: check capacity, choose the slot, add the category and get its ID, call
            // playListTable.UpdateRelation with that ID, then add the file name at the slot.
            try
            {
                ID     id = new ID();
				
				if( CanAddPlayList( ) == false )
				{
					// Unlike AddContent, a failed capacity check returns 0xFFFF, the same value as
					// a caught exception. errCode tells the two apart.
					return 0xFFFF;
				}

                // 挿入位置を取得
                // pathNameに挿入位置として保存しておく
                ushort	contentMasterID	= _playListInfo.playListID;
                // A playListID of 0xFFFF asks for a free slot. Any other value is used as the slot
                // directly.
                if( contentMasterID == 0xFFFF )
                {
                    sp	= playListTable.SearchInsPos( );
                }
                else
                {
                	sp	= contentMasterID;
                }
                
                // category
                id	= categoryTable.Add( _playListInfo.category );

                // 再構築
                playListTable.UpdateRelation( id );

                // fileName
                playListTable.Add( _playListInfo.fileName, id, sp );

            }
            catch( Exception ex )
            {
                string   str;
                str = "A fatal error occurred.\n";
                str = str + ex.Message;
                MessageBox.Show( str, "Database::AddPlayList Error" );
                return 0xFFFF;
            }
            return sp;
        }

        // データベースからプレイリストを削除
        public ushort DeletePlayList ( PlayListInfo _playListInfo )
        {
            ID		id;
            string   str1;

            // 削除するcontentMasterIDをセット
            ushort     cmId = _playListInfo.playListID;

            try
            {
				// id starts empty and is passed to playListTable.Delete. The category delete then
				// reads id.id, so the playlist must be deleted first.
				id	= new ID();
                // playListTableのpathNameIDIDに対応するものを削除
                playListTable.Delete( id, cmId );

                // categoryTableのcategoryIDに対応するデータを削除
                id	= categoryTable.Delete( id.id );
                
                // 再構築
                playListTable.UpdateRelation( id );

            }
            catch( Exception ex )
            {
                str1 = "A fatal error occurred.\n";
                str1 = str1 + ex.Message;
                MessageBox.Show( str1, "Database::DeletePlayList Error" );
                return 0xFFFF;
            }
            // Returns the deleted playlist's slot, or 0xFFFF if an exception was caught.
            return cmId;
        }
        
        // プレイリストの情報を変更
        public ushort EditPlayList( PlayListInfo _playListInfo )
        {
            ushort ret = 0xFFFF ;
            string str ;
            try
            {
                // DataBaseから_playListの情報を削除
                ret = DeletePlayList ( _playListInfo );
				// The ID is reset so AddPlayList searches for a free slot instead of reusing the
				// old one, unlike EditContent.
				_playListInfo.playListID	= 0xFFFF;
                ret = AddPlayList ( _playListInfo );
            }
            catch( Exception ex )
            {
                str = "A fatal error occurred.\n";
                str = str + ex.Message;
                MessageBox.Show( str, "Database::EditPlayList Error" );
                return 0xFFFF;
            }
            return ret;
        }

        //------------------------------------------------------------------

        public ushort GetPlayLists( PlayListInfoManager _playListInfoManager )
        {
            // プレイリストをDatabaseから取得してプレイリスト管理クラスに登録
            // 登録した数を返す．
            PlayListInfo	playListInfo;
            ushort		sum = 0;

            try
            {
                // The manager is cleared first, and playlists are then added in slot order.
                _playListInfoManager.Clear();
                int i;
                for( i = 0 ; i < playListTable.GetItemMax( ) ; i ++ )
                {
                    ushort	c = (ushort)i;
                    // Empty slots are skipped. Each playlist's slot index becomes its playListID.
                    if ( !playListTable.Get ( c ).IsNullOrEmpty () )
                    {
						playListInfo	= new PlayListInfo();
						playListInfo.playListID	= c;
                        playListInfo.fileName .SetString ( playListTable.Get( c ) );
                        // The category name is found through the category ID stored with the
                        // playlist.
                        playListInfo.category. SetString ( categoryTable.Get( playListTable.GetCategoryID( c ) ) );

	                    _playListInfoManager.Add( playListInfo );
						sum ++;
                    }
                }
            }
            catch( Exception ex )
            {
                string str;
				str = "A fatal error occurred.\n";
                str = str + ex.Message;
                MessageBox.Show( str, "Database::GetPlayLists Error" );
            }
            return sum;
        }

        /// <summary>
        /// Works like GetGenreTable: non-empty categories are copied into 50-byte strings and
        /// counted, and a null list returns 0.
        /// </summary>
        public ushort GetCategoryTable (List <ByteString> _categoryTable)
        {
            int i;
            ushort sum = 0;
            if ( _categoryTable != null )
            {
                for ( i = 0 ; i < categoryTable.GetItemMax () ; i++ )
                {
                    ushort c = (ushort) i;
                    if ( !categoryTable.Get (c).IsNullOrEmpty () )
                    {
                        ByteString str = new ByteString ( 50 );
                        str.SetString ( categoryTable.Get ( c ) );
                        _categoryTable.Add ( str );
                        sum++;
                    }
                }
            }
            return sum;
        }


        //------------------------------------------------------------------
        public bool  GetUpdateFlg()
        {
            // True from UpdateRelationASync until the rebuild thread finishes.
            return updateFlg;
        }

        //------------------------------------------------------------------

        // 前回のerrorCodeを返す
        public MSG_RENNORIO GetErrorCode ()
        {
            // Returns the result of the most recent CanAddContent or CanAddPlayList call.
            return errCode ;
        }

		/// <summary>
		/// Checks capacity only. The master, path, year and BPM tables are checked; the file-name,
		/// title, artist, album and genre tables are not checked here.
		/// </summary>
		private bool CanAddContent(Content _content)
		{
			errCode = MSG_RENNORIO.NONE;

			// データベース登録前チェック
			if( !masterTable.CanAdd( ) )
			{
				errCode = MSG_RENNORIO.MT_ERROR ;
				return false;
			}
			// The path gets the same 239-byte conversion as in AddContent, so the lookup compares
			// the bytes that would actually be stored.
			ByteString str = new ByteString(239);
			str.SetString(_content.pathName);
			ConvertToShortASCII( str );
			// If IsExistSameValue returns anything other than 0xFFFF, the capacity check is
			// skipped and the path table may be full.
			if( pathNameTable.IsExistSameValue( str ) == 0xFFFF )
			{
				if( !pathNameTable.CanAdd( ) )
				{
					errCode = MSG_RENNORIO.PT_ERROR ;
					return false;
				}
			}
			// Same rule for the year, using the numeric value directly.
			if( recYearTable.IsExistSameValue( _content.RecYearN ) == 0xFFFF )
			{
				if( !recYearTable.CanAdd( ) )
				{
					errCode = MSG_RENNORIO.RY_ERROR ;
					return false;
				}
			}
			// Same rule for BPM. The check runs even for a BPM of zero or less, although
			// AddContent does not store one.
			if( bpmTable.IsExistSameValue( _content.Bpm ) == 0xFFFF )
			{
				if( !bpmTable.CanAdd( ) )
				{
					errCode = MSG_RENNORIO.BM_ERROR ;
					return false;
				}
			}
			// errCode stays NONE when all checks pass.
			return true;
		}
		
		/// <summary>
		/// Both the playlist table and the category table must have room. The category table is
		/// checked even if the category already exists.
		/// </summary>
		private bool CanAddPlayList()
		{
			errCode = MSG_RENNORIO.NONE;

			// データベース登録前チェック
			if( !playListTable.CanAdd( ) )
			{
				errCode = MSG_RENNORIO.PL_ERROR ;
				return false;
			}
			if( !categoryTable.CanAdd( ) )
			{
				errCode = MSG_RENNORIO.CT_ERROR ;
				return false;
			}
			return true;
		}

        // テーブルを生成
        private void CreateTable()
        {
            // それぞれのテーブルを生成

            // マスターテーブルを作成
            masterTable = new MTTable( 50000 );

            // ファイル名テーブルを作成
            fileNameTable = new IDStrTable( 50000, 68 );

            // パス名テーブルを作成
            pathNameTable = new StrTable( 5000, 239 );

            // ミュージック名テーブルを作成
            musicNameTable = new IDStrTable( 50000, 32 );
			
			// アーティストテーブルを作成
			artistTable = new StrTable(20000, 31);
			
			// アルバムテーブルを作成
			albumTable = new StrTable(10000, 31);
			
			// ミュージックジャンルテーブルを作成
			musicGenreTable = new MGTable(500);

			// 録音年テーブルを作成
			recYearTable = new IntTable(200);
			
			// BPMテーブルを作成
			bpmTable = new IntTable(6000);
			
			// Must run after musicGenreTable is created. The default genres fill part of the 500
			// genre slots before any content is added.
			SetDefaultGenre( ); // 1.1.1

            // プレイリストテーブルを作成
            playListTable = new PNTable(1000);
			
			// カテゴリテーブルを作成
			categoryTable = new CTTable(1000);

        }
        
        // テーブルを削除
        private void DeleteTable()
        {
            // Each table is checked for null before being disposed, so this is also fine before
            // CreateTable has assigned them.
            if( masterTable != null )
            {
                masterTable.Dispose();
            }
            if( fileNameTable != null )
            {
                fileNameTable.Dispose();
            }

            if( pathNameTable != null )
            {
                pathNameTable.Dispose();
            }
            if( musicNameTable != null )
            {
                musicNameTable.Dispose();
            }
            if( artistTable != null )
            {
                artistTable.Dispose();
            }
            if( albumTable != null )
            {
                albumTable.Dispose();
            }
            if( musicGenreTable != null )
            {
                musicGenreTable.Dispose();
            }
            if( recYearTable != null )
            {
                recYearTable.Dispose();
            }
            if( bpmTable != null )
            {
                bpmTable.Dispose();
            }
            if( playListTable != null )
            {
                playListTable.Dispose();
            }
            if( categoryTable != null )
            {
                categoryTable.Dispose();
            }
        }
        
        /// <summary>
        /// Adds each name in GenreTable.names as a 50-byte entry, in the order of that list.
        /// </summary>
        private void SetDefaultGenre( )
        {
			foreach( string s in GenreTable.names )
			{
				ByteString str = new ByteString(50);
		    	str.SetString(s);
				// 0xFFFF as the master index leaves these genres unattached to any track, so
				// UpdateRelation's genre pass skips them.
				musicGenreTable.AddEx(str,0,0xFFFF);
				// The table is sorted after every insert, not once at the end.
				musicGenreTable.SortTable();
			}
        }

        /// <summary>
        /// Sets every master row's reserved value. UpdateRelation uses 0xFFFF to mean not yet
        /// remapped and 0 when it finishes.
        /// </summary>
        private void ResetMasterFlg( ushort _value ){
        	foreach( MTItem item in masterTable.table )
			{
				item.reserved = _value;
			}
		}

        // _strの英文字をすべてアスキー文字の下位7bitに変更する
        private void ConvertToShortASCII(ByteString _str)
        {
        	// Replaces each byte in the array from GetByteString with toTable[byte]. Any byte
        	// value from 0 to 255 can index the table.
        	byte[] buf = _str.GetByteString();
        	int i;
        	for( i=0 ; i < buf.Length ; i ++ )
        	{
				buf[i] = toTable[buf[i]];
        	}
        }

        // _strの英文字をすべてアスキー文字の上位bitを1に変更する
        private void ConvertFromShortASCII(ByteString _str)
        {
        	// The reverse of ConvertToShortASCII, using fromTable. GetContents applies it to the
        	// stored path and short name.
        	byte[] buf = _str.GetByteString();
        	int i;
        	for( i=0 ; i < buf.Length ; i ++ )
        	{
				buf[i] = fromTable[buf[i]];
        	}
        }

        /// <summary>
        /// When called with false, no tables are released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                // テーブルを削除
                DeleteTable();
            }
        }
        public void Dispose()
        {
            // Releases all tables through DeleteTable. The table fields still point to the
            // disposed objects until Clear or CreateTable replaces them.
            Dispose(true);
            // Take yourself off the Finalization queue 
            // to prevent finalization code for this 
            // object from executing a second time. 
            GC.SuppressFinalize(this);
        }
    }
}
