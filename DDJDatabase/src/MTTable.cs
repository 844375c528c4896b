/*
 * Keeps a fixed-size list of song records indexed by master ID, with the count of filled slots
 * kept in the base Table. The constructor, Load and Clear each refill the list to itemMax entries,
 * so any master ID below itemMax is a valid index. Add writes a record at a given master ID, and
 * Delete hands back the referenced IDs that no other record uses. When another table's IDs shift,
 * UpdateRelation moves the stored references to match. Save writes the header from Table, then
 * every slot, filled or not.
 */
using System;
using System.IO;
using System.Collections.Generic; // <-- List を使うのに必要
using BrameVo;

namespace DDJDatabase
{
	//--------------------------------------------------------------------------
	//--------------------------------------------------------------------------
	//! MTTableクラス（楽曲情報格納テーブルのコンテンツ格納クラス）
	public class MTTable : Table
	{
		/// <summary>
		/// Holds itemMax slots after construction, Load or Clear; SearchInsPos treats a slot whose
		/// fileNameID is UInt16.MaxValue as free.
		/// </summary>
		public List<MTItem> table;		//!< 楽曲情報のデータ格納領域

		//!  [MTTable] コンストラクタ
		//! Param:	(int)_itemMax	: アイテム数最大値
		public MTTable(int _itemMax)
		{
			int i;										// ループカウンタ
			itemMax = _itemMax;
			table = new List<MTItem>(itemMax);
			for (i = 0; i < itemMax; ++i) {
				table.Add(new MTItem());				// 空きアイテムで埋める
			}
		}

		//!===========================================================
		//! [MTTable] 楽曲情報テーブルのロード処理
		//! Param:	(ref class)_br	: バイナリリーダークラス
		//!			
		//! Return:	チェックサム累算値
		//!===========================================================
		public uint Load(BinaryReader _br)
		{
			// The old list is dropped; base.Load then sets itemCnt from the file.
			table.Clear();
			itemCnt = 0;
			int i;										// ループカウンタ
			uint retSum = base.Load(_br);				// テーブルヘッダの累算値をセット
			// Reads itemMax records regardless of the count in the header, matching Save, which
			// writes every slot.
			for (i = 0; i < itemMax; ++i) {
				MTItem item = new MTItem();
				retSum += item.Load(_br);					// アイテムのテーブルデータをロード
				table.Add(item);
			}
			return retSum;
		}

		//!===========================================================
		//! [MTTable] 楽曲情報テーブルのセーブ処理
		//! Param:	(ref class)_bs	: BufferedStreamクラス
		//!			
		//! Return:	チェックサム累算値
		//!===========================================================
		public uint Save(BufferedStream _bs)
		{
			// Writes version and itemCnt first, then every slot in list order, matching what Load
			// reads.
			uint retSum = base.Save(_bs);				// テーブルヘッダの累算値をセット
			foreach (MTItem item in table) {
				retSum += item.Save(_bs);				// アイテムのテーブルデータを保存
			}
			return retSum;
		}

		/// <summary>
		/// Resets to itemMax empty slots and a count of zero, the same state the constructor
		/// leaves.
		/// </summary>
		public void Clear()
		{
			table.Clear();
			itemCnt = 0;
			for (int i = 0; i < itemMax; ++i) {
				table.Add(new MTItem());	// 空きアイテムで埋める
			}
		}

		//!===========================================================================
		//! [MTTable] 指定マスタIDの位置に楽曲情報をセット
		//!	Param:	(ContentID)	_contentID	: コンテンツID
		//!			(uint)		_duration	: 演奏時間
		//!			(ushort)	_masterID	: マスタID
		//!			
		//! Return:	(ID)格納したID（value = 1）
		//!===========================================================================
		public ID Add(ContentID _contentID, uint _duration, ushort _masterID)
		{
			ID retID = new ID();
			// _masterID must be below itemMax; itemCnt rises on every call, so the caller should
			// pass a free slot, such as one returned by SearchInsPos.
			MTItem item = table[_masterID];

			item.duration = _duration;							// 演奏時間
			item.fileNameID = _contentID.fnID.id;				// ファイル名ID
			item.pathNameID = _contentID.pnID.id;				// パスファイル名ID
			item.fileFormatID = _contentID.ffID;				// ファイルフォーマットID
			item.musicNameID = _contentID.mnID.id;				// 楽曲名ID
			item.artistID = _contentID.arID.id;					// アーチスト名ID
			item.albumID = _contentID.alID.id;					// アルバム名ID
			item.musicGenreID = _contentID.mgID.id;				// 音楽ジャンルID
			item.recYearID = _contentID.ryID.id;				// 年ID
			item.bpmID = _contentID.bmID.id;					// BPMID

			itemCnt++;											// アイテム数を更新
			retID.id = _masterID;
			retID.value = 1;
			return retID;
		}

		//!===========================================================================
		//! [MTTable] 指定マスタIDのアイテムを削除
		//!	Param:	(ContentID)	_contentID	: 削除したアイテムが参照していたID（他アイテムと共有するIDは無効値になる）
		//!			(ushort)	_masterID	: マスタID
		//!			
		//! Return:	なし
		//!===========================================================================
		public void Delete(ContentID _contentID, ushort _masterID)
		{
			// The order matters: the item's IDs are copied out first, then any that another item
			// shares are set to UInt16.MaxValue, and only then is the item cleared, so the caller
			// receives just the IDs this item alone used.
			GetContentID(_contentID, _masterID);
			IsExistSameID(_contentID, _masterID);
			table[_masterID].Delete();
			itemCnt--;
		}

		//!===========================================================================
		//! [MTTable] 指定マスタIDのコンテンツIDを取得
		//!	Param:	(ContentID)	_contentID	: 取得先のコンテンツID
		//!			(ushort)	_masterID	: マスタID
		//!			
		//! Return:	なし
		//!===========================================================================
		public void GetContentID(ContentID _contentID, ushort _masterID)
		{
			// Only the eight table IDs are copied; ffID in the target is left as it was.
			MTItem item = table[_masterID];

			_contentID.fnID.id = item.fileNameID;
			_contentID.pnID.id = item.pathNameID;
			_contentID.mnID.id = item.musicNameID;
			_contentID.arID.id = item.artistID;
			_contentID.alID.id = item.albumID;
			_contentID.mgID.id = item.musicGenreID;
			_contentID.ryID.id = item.recYearID;
			_contentID.bmID.id = item.bpmID;
		}

		//!===========================================================================
		//! [MTTable] 指定マスタIDの演奏時間を取得
		//!	Param:	(ushort)	_masterID	: マスタID
		//!			
		//! Return:	演奏時間
		//!===========================================================================
		public uint GetDuration(ushort _masterID)
		{
			// Returns the stored value as is; capping happens only in AdjustDuration.
			return table[_masterID].duration;
		}

		//!===========================================================================
		//! [MTTable] 各テーブルのID変化に合わせて参照IDを更新
		//!	Param:	(ContentID)	_contentID	: 各テーブルの基準ID(id)と増減値(value)
		//!			
		//! Return:	なし
		//!===========================================================================
		public void UpdateRelation(ContentID _contentID)
		{
			// Each reference at or above the base ID has value added to it; with fnID.id 5 and
			// value -1, a fileNameID of 7 becomes 6, while 4 and UInt16.MaxValue stay as they are.
			foreach (MTItem item in table) {
				if (item.fileNameID >= _contentID.fnID.id && item.fileNameID != UInt16.MaxValue) {
					item.fileNameID = (ushort)(_contentID.fnID.value + item.fileNameID);
				}
				if (item.pathNameID >= _contentID.pnID.id && item.pathNameID != UInt16.MaxValue) {
					item.pathNameID = (ushort)(_contentID.pnID.value + item.pathNameID);
				}
				if (item.musicNameID >= _contentID.mnID.id && item.musicNameID != UInt16.MaxValue) {
					item.musicNameID = (ushort)(_contentID.mnID.value + item.musicNameID);
				}
				if (item.artistID >= _contentID.arID.id && item.artistID != UInt16.MaxValue) {
					item.artistID = (ushort)(_contentID.arID.value + item.artistID);
				}
				if (item.albumID >= _contentID.alID.id && item.albumID != UInt16.MaxValue) {
					item.albumID = (ushort)(_contentID.alID.value + item.albumID);
				}
				if (item.musicGenreID >= _contentID.mgID.id && item.musicGenreID != UInt16.MaxValue) {
					item.musicGenreID = (ushort)(_contentID.mgID.value + item.musicGenreID);
				}
				if (item.recYearID >= _contentID.ryID.id && item.recYearID != UInt16.MaxValue) {
					item.recYearID = (ushort)(_contentID.ryID.value + item.recYearID);
				}
				if (item.bpmID >= _contentID.bmID.id && item.bpmID != UInt16.MaxValue) {
					item.bpmID = (ushort)(_contentID.bmID.value + item.bpmID);
				}
			}
		}

		//!===========================================================================
		//! [MTTable] 演奏時間を上限値に丸める
		//!	Param:	なし
		//!			
		//! Return:	なし
		//!===========================================================================
		public void AdjustDuration()
		{
			foreach (MTItem item in table) {
				// UInt32.MaxValue is left alone; any other duration above 2699925 is lowered to
				// it, so 3000000 becomes 2699925.
				if (item.duration != UInt32.MaxValue && item.duration > 2699925) {
					item.duration = 2699925;				// 演奏時間の上限
				}
			}
		}

		//!===========================================================================
		//! [MTTable] 空きアイテムの位置を検索
		//!	Param:	なし
		//!			
		//! Return:	空きアイテムのマスタID（無ければ0xFFFF）
		//!===========================================================================
		public ushort SearchInsPos()
		{
			// Returns the index of the first free slot, found by a fileNameID of UInt16.MaxValue,
			// or UInt16.MaxValue when every slot is in use.
			ushort pos = 0;
			foreach (MTItem item in table) {
				if (item.fileNameID == UInt16.MaxValue) {
					return pos;
				}
				pos++;
			}
			return UInt16.MaxValue;
		}

		//!===========================================================================
		//! [MTTable] 他のアイテムが同じIDを参照していれば、そのIDを無効値にする
		//!	Param:	(ContentID)	_contentID	: コンテンツID
		//!			(ushort)	_masterID	: 対象アイテムのマスタID
		//!			
		//! Return:	なし
		//!===========================================================================
		private void IsExistSameID(ContentID _contentID, ushort _masterID)
		{
			ushort index = 0;
			foreach (MTItem item in table) {
				// The item being deleted is skipped, so its own references do not clear
				// themselves.
				if (index != _masterID) {
					// Each field is checked separately: if item 3 shares artist 12 but no other
					// item uses album 7, only arID becomes UInt16.MaxValue.
					if (item.fileNameID == _contentID.fnID.id) {
						_contentID.fnID.id = UInt16.MaxValue;
					}
					if (item.pathNameID == _contentID.pnID.id) {
						_contentID.pnID.id = UInt16.MaxValue;
					}
					if (item.musicNameID == _contentID.mnID.id) {
						_contentID.mnID.id = UInt16.MaxValue;
					}
					if (item.artistID == _contentID.arID.id) {
						_contentID.arID.id = UInt16.MaxValue;
					}
					if (item.albumID == _contentID.alID.id) {
						_contentID.alID.id = UInt16.MaxValue;
					}
					if (item.musicGenreID == _contentID.mgID.id) {
						_contentID.mgID.id = UInt16.MaxValue;
					}
					if (item.recYearID == _contentID.ryID.id) {
						_contentID.ryID.id = UInt16.MaxValue;
					}
					if (item.bpmID == _contentID.bmID.id) {
						_contentID.bmID.id = UInt16.MaxValue;
					}
				}
				index++;
			}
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
					// Runs in finally, so the base cleanup happens even if releasing the list
					// throws.
					base.Dispose(true);
				}
			} else {
				base.Dispose(false);
			}
		}
	}
}
