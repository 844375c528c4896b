using System;
using System.Collections.Generic;
using DDJContents;
using BrameVo;
using DDJDatabase;

namespace GarvoNix
{
	/// <summary>
	/// PlayListで使用するプレイリストアイテムのテーブルを管理するクラス
	/// </summary>
	/// <remarks>
	/// <h3>  [ PLTableクラス ]  </h3>
	///   プレイリストアイテムのテーブルを管理するクラス
	///   ヘッダ情報とプレイリストアイテムを管理するクラス
	/// <h3>  [ メソッド概略説明 ]  </h3>
	/// <table border=1>
	///   <tr>
	///     <th>メソッド名<br>戻り値</th>
	///     <th>機能　：　引数の説明</th>
	///     <th>補足</th>
	///   </tr>
	///   <tr>
	///     <th>PLTable_</th>
	///     <td>コンストラクタ
	///         ：[IN] _itemMax プレイリストアイテムの最大数</td>
	///     <td></td>
	///   </tr>
	///   <tr>
	///     <th>Destroy</th>
	///     <td>デストラクタ</td>
	///     <td></td>
	///   </tr>
	///   <tr>
	///     <th>Load</th>
	///     <td>プレイリストファイルのロード
	///         ：[IN] cin ロード元のストリーム</td>
	///     <td></td>
	///   </tr>
	///   <tr>
	///     <th>Save</th>
	///     <td>プレイリストファイルのセーブ
	///         ：[IN] cout セーブ先のストリーム</td>
	///     <td></td>
	///   </tr>
	///   <tr>
	///     <th>Import</th>
	///     <td>プレイリストファイルのセーブ
	///         ：[IN] cout 取込先のストリーム
	///         ：[IN] contentsManager どのコンテンツが読込可能かのチェック用</td>
	///     <td></td>
	///   </tr>
	///   <tr>
	///     <th>Export</th>
	///     <td>プレイリストファイルのセーブ
	///         ：[IN] cout 取出先のストリーム
	///         ：[IN] contentsManager どのコンテンツが読込可能かのチェック用</td>
	///     <td></td>
	///   </tr>
	///   <tr>
	///     <th>GetCnt</th>
	///     <td>プレイリストのヘッダ情報を取得</td>
	///     <td></td>
	///   </tr>
	///   <tr>
	///     <th>Add</th>
	///     <td>プレイリストアイテムテーブルへのアイテム追加
	///         ：[IN] item 追加するプレイリストアイテム
	///         ：[OUT] プレイリストテーブル内での登録場所</td>
	///     <td></td>
	///   </tr>
	///   <tr>
	///     <th>Delete</th>
	///     <td># プレイリストテーブルからアイテムの削除
	///         ：[IN] contentID 削除するコンテンツのプレイリストテーブル内での場所
	///         ：[OUT] 戻り値　削除後のプレイリストテーブル内の選択されたアイテム</td>
	///     <td></td>
	///   </tr>
	///   <tr>
	///     <th>MoveContent</th>
	///     <td>プレイリストアイテムの移動
	///         ：[IN] _destID 移動先のプレイリストテーブルでのIndex
	///         ：[IN] _srcID  移動先のプレイリストテーブルでのIndex</td>
	///     <td></td>
	///   </tr>
	///   <tr>
	///     <th>GetContents</th>
	///     <td>プレイリストテーブルのアイテム取得
	///         ：[IN] contentsManager 取得したプレイリストを格納するテーブル初期化済み
	///         ：[OUT] 戻り値 テーブルの要素数</td>
	///     <td></td>
	///   </tr>
	///   <tr>
	///     <th>GetContentsCnt</th>
	///     <td>プレイリストテーブルの要素数の取得
	///         ：[OUT] 戻り値 テーブルの要素数</td>
	///     <td></td>
	///   </tr>
	///   <tr>
	///     <th>IsExsitContent</th>
	///     <td>プレイリストテーブルの中にmasterIDのコンテンツが存在するかを確認
	///         ：[IN] masterID コンテンツID
	///         ：[OUT] 戻り値 テーブル内に存在する場合　true</td>
	///     <td></td>
	///   </tr>
	/// </table>
	/// </remarks>
	public class PLTable : IDisposable
	{
		/// <summary>
		/// プレイリストテーブル
		/// </summary>
		private List<PLItem> table;
		/// <summary>
		/// プレイリスト登録中のコンテンツ数
		/// </summary>
		private int itemCnt;					    // プレイリスト登録中のコンテンツ数
		/// <summary>
		/// プレイリストに登録可能なコンテンツ最大数
		/// </summary>
		private int itemMax;						// プレイリストに登録可能なコンテンツ最大数

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_itemMax">プレイリストに登録可能なコンテンツ数</param>
		public PLTable(int _itemMax)
		{
			itemCnt = 0;
			itemMax = _itemMax;
			table = new List<PLItem>();
			table.Clear();
		}

		/// <summary>
		/// デストラクタ　何もしない
		/// </summary>
		private void Destroy()
		{
			// 何もしない
		}

		/// <summary>
		/// プレイリストテーブルのロードメソッド
		/// </summary>
		/// <param name="_br">プレイリストファイルストリームリーダー</param>
		public void Load(System.IO.BinaryReader _br)
		{
			table.Clear();
			// itemCnt is set from the file before any item is read; if a read fails midway, it no
			// longer matches table.Count.
			itemCnt = (int) Endian.Convert(_br.ReadUInt32());

			for (int i=0; i<itemCnt; ++i){
				PLItem item = new PLItem();
				item.Load(_br);
				table.Add(item);
			}
		}

		/// <summary>
		/// プレイリストテーブルのセーブメソッド
		/// </summary>
		/// <param name="_bw">プレイリストファイルストリームライター</param>
		/// <param name="_resetFlg">登録時に古いファイルの削除を行う場合はtrue</param>
		public void Save(System.IO.BinaryWriter _bw, bool _resetFlg)
		{
			// Every method that changes the table resets itemCnt. So after a successful Load,
			// Import, Add or Delete, the 4-byte count written here matches the items that follow.
			_bw.Write(Endian.Convert(itemCnt));
			foreach( PLItem info in table){
				info.Save(_bw, _resetFlg);
			}
		}

		/// <summary>
		/// プレイリストテーブルのインポートメソッド
		/// </summary>
		/// <param name="_br">保存元のプレイリストファイルのストリームリーダー</param>
		/// <param name="_cm">読込可能なコンテンツのチェック用</param>
		/// <returns>全アイテムを取り込めた場合true、取り込めなかったアイテムがある場合false</returns>
		public bool Import(System.IO.BinaryReader _br, ContentsManager _cm)
		{
			uint count;
			bool result = true;
			table.Clear();
			itemCnt = 0;

			int fileItemCnt = (int) Endian.Convert(_br.ReadUInt32());
			// A count above int.MaxValue turns negative after the cast and imports nothing.
			if(fileItemCnt > 0){

				for(count = (uint)fileItemCnt;count>0;--count){
					
					PLItem item = new PLItem();
					
					bool ret = item.Import(_br, _cm);
					
					// Items whose path and name are not in _cm are dropped, so the table and
					// itemCnt can be shorter than the file's count. A false result only reports
					// that.
					if(ret) {
						table.Add(item);
						++itemCnt;
					}
					else {
						result = false;
					}
				}/* end for*/
			}
			return result;
		}

		/// <summary>
		/// プレイリストテーブルのエクスポートメソッド
		/// </summary>
		/// <param name="_bw">保存先プレイリストファイルストリームライター</param>
		/// <param name="_cm">読込可能なコンテンツのチェック用</param>
		public void Export(System.IO.BinaryWriter _bw, ContentsManager _cm)
		{
			// This is the same 4-byte count as Save, followed by 252 bytes per item.
			_bw.Write(Endian.Convert(itemCnt));

			foreach( PLItem info in table){
				info.Export(_bw, _cm);
			}
		}

		/// <summary>
		/// 現在のプレイリストに登録されているコンテンツ数を返します。
		/// </summary>
		/// <returns>プレイリストに登録されているコンテンツ数</returns>
		public int GetCnt()
		{
			int tableCount = table.Count;
			itemCnt = tableCount;
			return tableCount;
		}

		/// <summary>
		/// プレイリストへコンテンツを追加する関数
		/// </summary>
		/// <param name="_item">登録するプレイリストアイテム</param>
		/// <returns>登録後のプレイリストテーブルの要素数を返す。登録できない場合はUInt16.MaxValue</returns>
		public ushort Add(PLItem _item)
		{
			ushort ret = UInt16.MaxValue;
			
			itemCnt = table.Count;
			if(itemCnt < itemMax)
			{
				table.Add(_item);
				int count = table.Count;
				itemCnt = count;
				// This returns the new count, not the new item's index: adding to an empty table
				// returns 1. A full table (itemCnt equal to itemMax) stays unchanged and returns
				// UInt16.MaxValue.
				ret = (ushort) count;		// 追加成功
			}
			return ret;
		} // Add

		/// <summary>
		/// プレイリストテーブルから削除
		/// </summary>
		/// <param name="_contentID">削除するコンテンツのプレイリストテーブル内でのテーブルID</param>
		/// <returns>削除後表示されるプレイリストアイテムのプレイリストテーブル内その場所を返す</returns>
		public ushort Delete(ushort _contentID)
		{
			ushort ret = UInt16.MaxValue;

			int count;
			count = table.Count;
			itemCnt = count;
			// 引数の正当性
			if(count > _contentID){
				table.RemoveAt(_contentID);
				itemCnt = table.Count;
				ret = _contentID;
			}

			return ret;
		}

		/// <summary>
		/// プレイリストアイテムの移動
		/// </summary>
		/// <param name="_destID">移動先　テーブル中のIndex</param>
		/// <param name="_srcID">移動元　テーブル中のIndex</param>
		/// <returns>移動後のIndexを返す(後ろへの移動ではDstIDの1つ前)</returns>
		public ushort MoveContent(ushort _destID, ushort _srcID)
		{
			// An out-of-range _srcID throws here before the table is touched; PlayList.MoveContent
			// catches it and returns UInt16.MaxValue.
			PLItem srcItem = table[_srcID];

			// The item is inserted before the old copy is removed, and which index to remove
			// depends on direction. Example: with A B C D E, moving D (src 3) to dest 1 gives A D
			// B C D E. The old D is now at src + 1 = 4, and removing it leaves A D B C E with D at
			// 1.
			if(_destID < _srcID){
				// Srcが下に移動する場合
				table.Insert(_destID, srcItem);
				table.RemoveAt(_srcID+1);
			}
			else if(_destID > _srcID){
				// Srcが上に移動する場合
				table.Insert(_destID, srcItem);
				// Example: moving B (src 1) to dest 4 gives A B C D B E. Removing index 1 leaves A
				// C D B E, so B ends at 3, one before _destID. Equal indexes change nothing and
				// return _destID.
				table.RemoveAt(_srcID);
				_destID--;	// 移動元の削除で1つ前に詰まる
			}

			return _destID;
		}

		/// <summary>
		/// プレイリストテーブルに登録されているコンテンツのコンテンツIDを取得して格納する
		/// </summary>
		/// <param name="_contentsManager">取得したコンテンツIDを格納するテーブル 外から初期化しておく</param>
		/// <returns>戻り値はテーブルの要素数</returns>
		public ushort GetContents(ContentsManager _contentsManager)
		{
			Content contentInfo;

			foreach( PLItem item in table){
				// Entries carry only masterID; the caller must look up any other field.
				contentInfo = new Content("", "");
				contentInfo.masterID = item.masterID;
				_contentsManager.Add(contentInfo);
			}
			return (ushort)table.Count;
		}

		/// <summary>
		/// プレイリストテーブルの要素数を取得
		/// </summary>
		/// <returns>要素数</returns>
		public ushort GetContentsCnt()
		{
			return (ushort)table.Count;
		}

		/// <summary>
		/// プレイリストテーブルの中にmasterIDのコンテンツが存在するかを確認
		/// </summary>
		/// <param name="_masterID">確認するコンテンツID</param>
		/// <returns>テーブル内に存在する場合true、存在しない場合はfalse</returns>
		public bool IsExistContent(ushort _masterID)
		{
			bool ret = false;

			foreach( PLItem item in table){
				if(item.masterID == _masterID){
					ret = true;
					break;
				}
			}
			return ret;
		}

		#region ------ IDisposable メンバ ------		

		protected virtual void Dispose(bool disposing)
		{
		}

		// プレイリストのテーブルは Disposeしないとリークになるがここでテーブル削除(Destroy)するのはリークの元になるので
		// プレイリストのnewからDisposeすること。
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		#endregion
	}
}
