using System;
using System.IO;
using System.Collections.Generic; // <-- List を使うのに必要
using System.Windows.Forms;
using BrameVo;
using DDJString;

namespace DDJDatabase
{
	//--------------------------------------------------------------------------
	//--------------------------------------------------------------------------
	//! IDStrTableクラス（テーブルIDで使用する文字列格納テーブルのコンテンツ格納クラス）
	public class IDStrTable : Table
	{
		/// <summary>
		/// Always holds exactly itemMax slots. Filled items are kept packed from index 0, followed
		/// by empty slots whose strItem is empty. itemCnt counts the filled items and is also the
		/// index of the next free slot.
		/// </summary>
		public List<IDStrItem> table;
		public int strLenMax;		//!< 最大文字列長

		//!  [IDStrTable] コンストラクタ
		//! Param:	(int)_itemMax	: アイテム数最大値
		//!			(int)_strLenMax	: 最大文字列長
		public IDStrTable(int _itemMax, int _strLenMax)
		{
			int i;										// ループカウンタ
			itemMax = _itemMax;
			strLenMax = _strLenMax;
			// Filling every slot up front lets Add write straight to table[itemCnt] without
			// growing the list.
			table = new List<IDStrItem>(itemMax);
			for (i = 0; i < itemMax; ++i) {
				table.Add(new IDStrItem(strLenMax));	// 空きアイテムで埋める
			}
		}

		//!===========================================================
		//! [IDStrTable] 指定テーブルのロード処理
		//! Param:	(ref class)_br	: バイナリリーダークラス
		//!			
		//! Return:	チェックサム累算値
		//!===========================================================
		public uint Load(BinaryReader _br)
		{
			// The table is rebuilt from scratch. Exactly itemMax items are read whether or not
			// they hold data, so itemMax fixes the file layout.
			table.Clear();
			itemCnt = 0;
			int i;										// ループカウンタ
			// The returned sum is the header sum plus every item's sum, in read order.
			uint retSum = base.Load(_br);				// 戻り値用チェックサム累算値にIDStrテーブルヘッダの累算値をセット
			for (i = 0; i < itemMax; ++i) {
				IDStrItem item = new IDStrItem(strLenMax);
				retSum += item.Load(_br);					// アイテムのテーブルデータをロード
				table.Add(item);
			}
			return retSum;
		}

		//!===========================================================
		//! [IDStrTable] 指定テーブルのセーブ処理
		//! Param:	(ref class)_bs	: BufferedStreamクラス
		//!			
		//! Return:	チェックサム累算値
		//!===========================================================
		public uint Save(BufferedStream _bs)
		{
			uint retSum = base.Save(_bs);							// 戻り値用チェックサム累算値にIDStrテーブルヘッダの累算値をセット
			// Every slot is written, empty ones included, so the file holds the item count that
			// Load expects.
			foreach (IDStrItem item in table) {
				retSum += item.Save(_bs);								// テープへアイテムのテーブルデータを保存
			}
			
				//==== チェックサムを計算して返す ====
			return retSum;
		}

		public void Clear()
		{
			table.Clear();
			itemCnt = 0;
			for (int i = 0; i < itemMax; ++i) {
				table.Add(new IDStrItem(strLenMax));	// 空きアイテムで埋める
			}
		}


		//!===========================================================================
		//! [IDStrTable] パラメータ付きでアイテムを追加
		//!	Param:	(ByteString)_strItem		: 格納文字列
		//!			(ByteString)_ShortFilename	: ショートファイルネーム
		//!			(short)		_masterID		: マスタID
		//!			
		//! Return:	 
		//!			(ID)格納した文字列のID
		//!			ID value	=1 ... 追加した
		//!						=0 ... 追加しなかった（IDは0xFFFF）
		//!
		//!	条件：A, AN, THE はソートの比較文字列では除去する
		//!===========================================================================
		public ID Add(ByteString _strItem, ByteString _shortFilename, short _masterID)
		{
			ID				retID = new ID();					// 戻り値
			// This overload checks the short filename, not _strItem, and does nothing once itemCnt
			// reaches itemMax.
			if(!_shortFilename.IsNullOrEmpty() && itemCnt < itemMax)
			{
				// Writing at itemCnt relies on filled items being packed at the front, which Sort
				// maintains.
				ushort index = (ushort)itemCnt;
				retID.id = index;									// インデックスをセット
				table[index].strItem.SetString(_strItem);									// 格納文字列セット
				table[retID.id].compStrItem.SetString(StrCompareItem.CreateCompareString(_strItem, strLenMax));					// A,BはソートのときAで比較する
				table[retID.id].masterID = _masterID;							// マスタIDセット
				table[retID.id].shortFilename.SetString(_shortFilename);					// ショートフィルネーム

				itemCnt++;											// アイテム数を更新

				// 文字列の追加後、テーブルをソート
				Sort();

				// Sort may have moved the new item, so its slot is found again by master ID. Only
				// the first slot with that master ID is found, so duplicate master IDs can return
				// another item's index.
				retID.id = IsExistSameValue(_masterID);
				retID.value = 1;
			}
			return retID;
		}


		//!===========================================================================
		//! [IDStrTable] パラメータ付きでアイテムを追加
		//!	Param:	(ByteString)_strItem		: 格納文字列
		//!			(short)		_masterID		: マスタID
		//!			
		//! Return:	 
		//!			(ID)格納した文字列のID
		//!			ID value	=1 ... 追加した
		//!						=0 ... 追加しなかった（IDは0xFFFF）
		//!
		//!	条件：A, AN, THE はソートの比較文字列では除去する
		//!===========================================================================
		public ID Add(ByteString _strItem, short _masterID)
		{
			ID retID = new ID();								// 戻り値
			// In this overload the stored string itself must be non-empty.
			if(!_strItem.IsNullOrEmpty() && itemCnt < itemMax)
			{
				ushort index = (ushort)itemCnt;
				retID.id = index;									// インデックスをセット
				table[index].strItem.SetString(_strItem);									// 格納文字列セット
				table[retID.id].compStrItem.SetString(StrCompareItem.CreateCompareString(_strItem, strLenMax));					// A,BはソートのときAで比較する
				table[retID.id].masterID = _masterID;							// マスタIDセット

				itemCnt++;											// アイテム数を更新

				// 文字列の追加後、テーブルをソート
				Sort();

				retID.id = IsExistSameValue(_masterID);
				retID.value = 1;
			}
			return retID;
		}


		//!===========================================================================
		//! [IDStrTable] パラメータ付きでアイテムを追加（ソートしない）
		//!	Param:	(ByteString)_strItem		: 格納文字列
		//!			(ByteString)_ShortFilename	: ショートファイルネーム
		//!			(ushort)	_masterID		: マスタID
		//!			
		//! Return:	 
		//!			(ID)格納した文字列のID
		//!			ID value	=1 ... 追加した
		//!						=0 ... 追加しなかった（IDは0xFFFF）
		//!
		//!	条件：A, AN, THE はソートの比較文字列では除去する
		//!===========================================================================
		public ID AddEx(ByteString _strItem, ByteString _shortFilename, ushort _masterID)
		{
			// Unlike Add, nothing is sorted here, so the returned id is the slot just written and
			// items stay in insertion order.
			ID retID = new ID();								// 戻り値
			if(!_shortFilename.IsNullOrEmpty() && itemCnt < itemMax)
			{
				ushort index = (ushort)itemCnt;
				retID.id = index;									// インデックスをセット
				table[index].strItem.SetString(_strItem);										// 格納文字列セット
				table[retID.id].compStrItem.SetString(StrCompareItem.CreateCompareString(_strItem, strLenMax));							// A,BはソートのときAで比較する
				table[retID.id].shortFilename.SetString(_shortFilename);						// ショートファイルネーム

				itemCnt++;											// アイテム数を更新
				retID.value = 1;
				// This still targets the new slot after the itemCnt increment because it goes
				// through retID.id.
				table[retID.id].masterID = _masterID;								// マスタIDセット
			}
			return retID;
		}


		//!===========================================================================
		//! [IDStrTable] パラメータ付きでアイテムを追加（ソートしない）
		//!	Param:	(ByteString)_strItem		: 格納文字列
		//!			(ushort)	_masterID		: マスタID
		//!			
		//! Return:	 
		//!			(ID)格納した文字列のID
		//!			ID value	=1 ... 追加した
		//!						=0 ... 追加しなかった（IDは0xFFFF）
		//!
		//!	条件：A, AN, THE はソートの比較文字列では除去する
		//!===========================================================================
		public ID AddEx(ByteString _strItem, ushort _masterID)
		{
			ID retID = new ID();								// 戻り値
			if(!_strItem.IsNullOrEmpty() && itemCnt < itemMax)
			{
				ushort index = (ushort)itemCnt;
				retID.id = index;									// インデックスをセット
				table[index].strItem.SetString(_strItem);										// 格納文字列セット
				table[retID.id].compStrItem.SetString(StrCompareItem.CreateCompareString(_strItem, strLenMax));							// A,BはソートのときAで比較する

				itemCnt++;											// アイテム数を更新
				retID.value = 1;
				table[retID.id].masterID = _masterID;								// マスタIDセット
			}
			return retID;
		}


		//!===========================================================================
		//! [IDStrTable] 指定文字列IDに格納された文字列データを削除
		//!	Param:	(ushort)_strItemID	: 文字列ID
		//!	
		//!	Return:	(ID)削除した文字列のID（削除時は value = -1）
		//!===========================================================================
		public ID Delete(ushort _strItemID)
		{
			ID retID = new ID();
			// 0xFFFF is the null ID and is ignored, so the default ID is returned.
			if(_strItemID != UInt16.MaxValue)
			{
				// Only a filled slot is cleared, so deleting the same id twice decrements itemCnt
				// only once.
				if(table[_strItemID].strItem.IsNullOrEmpty()==false)
				{
											// パラメータ無しでアイテムを削除
					table[_strItemID].masterID = -1;
					table[_strItemID].strItem.SetString("");
					table[_strItemID].compStrItem.SetString("");
					table[_strItemID].shortFilename.SetString("");
		
					// Sorting after the decrement pushes the emptied slot to the end, so itemCnt
					// again points at the first free slot.
					itemCnt--;							// 格納アイテム数を更新

					// 文字列の削除後、テーブルをソート
					Sort();
					
					// This is the index before Sort ran, and the remaining items may have moved
					// since.
					retID.id = _strItemID;
					retID.value = -1;
				}
			}
			return retID;
		}

		//!===========================================================================
		//!		[IDStrTable] 指定した文字列IDに記録されている文字列データを取得
		//!		Param:	(ushort			_strItemID	: 文字列ID
		//!		
		//!		Return:	文字列項目の文字列.
		//!===========================================================================
		public ByteString Get(ushort _strItemID)
		{
			ByteString ptr;
			// The null ID maps to a new empty string of strLenMax capacity instead of indexing the
			// table.
			if(_strItemID == UInt16.MaxValue)
			{						// 文字列IDがヌルなら
				ptr = new ByteString((uint)strLenMax);				
			}
			else
			{						// 文字列IDがヌルでないなら
				ptr = table[_strItemID].strItem;
			}
			return ptr;
		}


		//!=========================================================================
		//! [IDStrTable] 指定文字列IDに記録されている短エリアファイル名を取得
		//! Param:	(ushort)		_strItemID	: 文字列ID
		//!
		//! Return:	指定文字列IDに記録されている短エリアファイル名
		//!=========================================================================
		public ByteString GetSFN(ushort _strItemID)
		{
			ByteString	ptr;
			if(_strItemID == UInt16.MaxValue)
			{						// 文字列IDがヌルなら
				ptr = new ByteString((uint)strLenMax);				
			}
			else
			{						// 文字列IDがヌルでないなら
				ptr = table[_strItemID].shortFilename;
			}
			return ptr;
		}


		//!=========================================================================
		//! [IDStrTable] 指定文字列IDに対するマスタIDを取得
		//! Param:	(ushort)		_strItemID	: 文字列ID
		//!
		//! Return:	指定文字列IDに記録されているマスタID
		//!=========================================================================
		public ushort GetMasterID(ushort _strItemID)
		{
			// There is no null-ID mapping here, so _strItemID must be a valid slot. A slot cleared
			// by Delete has masterID -1, which this cast returns as 0xFFFF.
			return (ushort)table[_strItemID].masterID;
		}


		//!===========================================================================
		//! [IDStrTable] テーブルをソート
		//!	Param:	 	なし
		//!			
		//! Return:	なし
		//!===========================================================================
		public void SortTable()
		{
			// Orders the list by the item type's own comparison through List.Sort, not by the
			// insertion sort below.
			table.Sort();
		}


		//! 安定整列(stable sorting)の、挿入ソートを書いた。(2007.4.26)
		//! QuickSortの方が速いが、ここでは記述の容易さを優先した。(テーブルのソート処理を柔軟に変更に対応できる)
		//!===========================================================================
		//! [IDStrTable] ソート処理
		//! Param:	なし
		//!		
		//! Return:	なし
		//!===========================================================================	
		void Sort() 
		{
			// Stable insertion sort. Empty slots are never moved as keys. Each filled item moves
			// left past empty slots and past items whose comparison string is greater. Equal keys
			// keep their order. Example with comparison keys: [B, empty, A] becomes [A, B, empty].
			try {
				int i, j, k;
				IDStrItem temp;

				// All itemMax slots are walked, not just itemCnt, because a Delete leaves its
				// emptied slot in place until this sort runs.
				for (i = 1; i < itemMax; ++i) {
					temp = table[i];
					j = i;

					if(temp.strItem.IsNullOrEmpty()== true)
					{					// ヌルキーの場合はnullになるように格納
						table[i] = temp;
					}
					else
					{					// ヌルキーではないとき
							// temp より大きなキーが最終的な位置より
							//  前にある場合は 1 つ後ろへ移動させる
						while (j >= 1 ) {
							k = j-1;
							// An empty left neighbour never stops the shift, which is how empty
							// slots drain to the end.
							if(table[k].strItem.IsNullOrEmpty()== false &&
									table[k].compStrItem.CompareTo(temp.compStrItem) <= 0)
							{		// nullでなくて temp.compStrItem 以下なら break
								break;
							}

							table[j] = table[j-1];
							j = k;
						}
						// 挿入処理
						// temp を最終的な位置へ
						table[j] = temp;
					}
				}
			} catch (System.Exception e) { 
				// General exception to catch Exception
				string message="A fatal error occurred.\n";
				message +=e.Message;
				// The exception is shown and not rethrown, so the caller carries on with whatever
				// order was reached.
				MessageBox.Show(message, "IDStrTable::Sort Error");
			}
		}


		/// <summary>
		/// Linear scan over every slot, empty ones included. Returns the first matching index, or
		/// 0xFFFF when there is no match.
		/// </summary>
		private ushort IsExistSameValue(int _masterID)
		{
			int i = 0;
			foreach (IDStrItem item in table) {
				if(item.masterID == _masterID) {
					return (ushort)i;
				}
				++i;
			}
			return UInt16.MaxValue;
		}

		//------------------------------------------------------------
		//! 後始末処理. Dispose patten の実装
		//! Param:	(bool)_disposing : 明示的に解放したか（true),
		//!								ファイナライザから解放したか(false)
		//------------------------------------------------------------
		protected override void Dispose(bool _disposing)
		{
			if (_disposing) {
				try {
					//==== ここに解放処理を書く =====
					IDisposable table = this.table as IDisposable;
					if (table != null) {
						table.Dispose();
					}
				} finally {
					// Placed in finally so the base cleanup runs even if disposing the list
					// throws.
					base.Dispose(true);
				}
			} else {
				base.Dispose(false);
			}
		}
	}
}
