/*
 * Keeps playlist file names in a fixed list of itemMax slots, each tagged with the short ID of a
 * category; a playlist's ID is its slot index. Add writes into the slot index the caller passes,
 * and SearchInsPos returns the first free slot. Delete blanks a slot. Both then call Sort, so
 * filled slots sit at the front in name order, and both return the index with value 1 or -1.
 * UpdateRelation keeps the stored category IDs in step when category indexes shift.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using DDJString;

namespace DDJDatabase
{
	/// <summary>
	/// プレイリスト文字列バッファクラス
	/// データとIDの変換を行う 
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class PNTable : Table
	{
		public List<PNItem> table;

		/// <summary>
		/// コンストラクタ（空きアイテムで埋める）
		/// </summary>
		/// <param name="_itemMax"></param>
		public PNTable(int _itemMax)
		{
			this.itemMax = _itemMax;
			this.table = new List<PNItem>(this.itemMax);
			for (int ii = 0; ii < this.itemMax; ii++)
			{
				this.table.Add(new PNItem());
			}
		}

		#region テーブルデータロード・セーブ
		/// <summary>
		/// ファイルからのデータ読み込み処理
		/// </summary>
		/// <param name="_br"></param>
		/// <returns></returns>
		public uint Load(BinaryReader _br)
		{
			this.table.Clear();
			this.itemCnt = 0;
			uint len = base.Load(_br);
			for (int ii = 0; ii < this.itemMax; ii++)
			{
				PNItem item = new PNItem();
				len += item.Load(_br);
				this.table.Add(item);
			}
			return len;
		}
		/// <summary>
		/// ファイルへのデータ書き込み処理
		/// </summary>
		/// <param name="_bs"></param>
		/// <returns></returns>
		public uint Save(BufferedStream _bs)
		{
			uint len = base.Save(_bs);
			foreach (PNItem item in this.table)
			{
				len += item.Save(_bs);
			}
			return len;
		}
		/// <summary>
		/// データ初期化処理
		/// データが無くなるので十分注意すること
		/// </summary>
		public void Clear()
		{
			this.table.Clear();
			this.itemCnt = 0;
			for (int ii = 0; ii < this.itemMax; ii++)
			{
				this.table.Add(new PNItem());
			}
		}
		#endregion

		#region データ追加・削除・取得関数
		/// <summary>
		/// データ追加
		/// </summary>
		/// <param name="_fileName"></param>
		/// <param name="_categoryID"></param>
		/// <param name="_playListID"></param>
		/// <returns></returns>
		public ID Add(DDJString.ByteString _fileName, ID _categoryID, ushort _playListID)
		{
			ID retId = new ID();

			// An existing name returns its index and leaves the table unchanged.
			ushort index = IsExistSameValue(_fileName);
			retId.id = index;
			if (index == 0xffff)
			{
				DDJString.ByteString str = new DDJString.ByteString(31u);
				str.SetString(_fileName);
				this.table[_playListID].fileName.SetString(str);
				// The category index is stored as a short. The entry's final index is found again
				// after Sort, since the entry may have moved.
				this.table[_playListID].categoryID = (short)_categoryID.id;
				this.itemCnt++;
				this.Sort();
				retId.id = IsExistSameValue(str);
				retId.value = 1;
			}
			return retId;
		}
		/// <summary>
		/// データ削除
		/// </summary>
		/// <param name="_categoryID"></param>
		/// <param name="_playListID"></param>
		/// <returns></returns>
		public ID Delete(ID _categoryID, ushort _playListID)
		{
			ID retId = new ID();

			if (0xffff != _playListID)
			{
				if (true != this.table[_playListID].fileName.IsNullOrEmpty())
				{
					// Loads the deleted entry's category into _categoryID.id. IsExistSameID then
					// sets it to 0xffff if any other playlist still uses that category.
					_categoryID.id = (ushort)this.table[_playListID].categoryID;
					IsExistSameID(_categoryID, _playListID);
					this.table[_playListID].fileName.SetString("");
					// -1 marks no category. GetCategoryID reads it back as 0xffff, because
					// (ushort)-1 is 65535.
					this.table[_playListID].categoryID = -1;
					this.itemCnt--;
					this.Sort();
					retId.id = _playListID;
					retId.value = -1;
				}
			}
			return retId;
		}
		/// <summary>
		/// Index指定でプレイリスト名を取得する
		/// </summary>
		/// <param name="_playListID"></param>
		/// <returns></returns>
		public DDJString.ByteString Get(ushort _playListID)
		{
			if (0xffff == _playListID) return new ByteString(31u);
			return this.table[_playListID].fileName;
		}
		/// <summary>
		/// Index指定でカテゴリIDを取得する
		/// </summary>
		/// <param name="_playListID"></param>
		/// <returns></returns>
		public ushort GetCategoryID(ushort _playListID)
		{
			if (0xffff == _playListID) return 0xffff;
			return (ushort)this.table[_playListID].categoryID;
		}
		/// <summary>
		/// カテゴリIDの更新（データ追加時）
		/// </summary>
		/// <param name="_categoryID"></param>
		public void UpdateRelation(ID _categoryID)
		{
			short categoryID;
			foreach (PNItem item in this.table)
			{
				categoryID = item.categoryID;
				// Shifts every stored category index at or above _categoryID.id by
				// _categoryID.value, matching the 1 or -1 returned by a category Add or Delete.
				// For example, a category added at index 3 turns stored IDs 3 and 4 into 4 and 5
				// and leaves 2 alone.
				if (categoryID >= _categoryID.id && categoryID != 0xffff)
				{
					item.categoryID = (short)(_categoryID.value + categoryID);
				}
			}
		}
		/// <summary>
		/// 挿入位置（空きIndex）を検索する
		/// </summary>
		/// <returns></returns>
		public ushort SearchInsPos()
		{
			// Returns the first slot with an empty file name, or 0xffff when every slot is filled.
			ushort idx = 0;
			foreach (PNItem item in this.table)
			{
				if (item.fileName.IsNullOrEmpty())
				{
					return idx;
				}
				idx++;
			}
			return 0xffff;
		}
		#endregion

		#region テーブル操作内部処理
		/// <summary>
		/// 自前のソート処理
		/// </summary>
		void Sort()
		{
			try
			{
				// Insertion sort by file name over all slots. Entries with an empty name stay in
				// place, while filled ones move left past empty slots and larger names, so the
				// filled entries end packed at the front in order. Any exception goes to a message
				// box and is not rethrown.
				for (int i = 1; i < this.itemMax; i++)
				{
					PNItem item = this.table[i];
					int j;
					for (j = i; j >= 1; j--)
					{
						int pos = j - 1;
						if ((this.table[pos].fileName.CompareTo(item.fileName, true) <= 0 && true != this.table[pos].fileName.IsNullOrEmpty()) || true == item.fileName.IsNullOrEmpty())
						{
							break;
						}
						this.table[j] = this.table[pos];
					}
					this.table[j] = item;
				}
			}
			//例外が回収されない場合
			catch (Exception e)
			{
				string sMsg;
				//エラーメッセージ作成
				sMsg = "A fatal error occurred.\n";
				sMsg += e.Message;
				//エラーメッセージ表示
				MessageBox.Show(sMsg, "PNTable::Sort Error");
			}
		}
		void IsExistSameID(ID _categoryID, ushort _playListID)
		{
			// Skips the slot being deleted and stops at the first other entry with the same
			// category, overwriting _categoryID.id with 0xffff.
			ushort idx = 0;
			foreach (PNItem item in this.table)
			{
				if (idx == _playListID)
				{
					idx++;
					continue;
				}
				if (item.categoryID == _categoryID.id)
				{
					_categoryID.id = 0xffff;
					break;
				}
				idx++;
			}
		}
		ushort IsExistSameValue(DDJString.ByteString _fileName)
		{
			ushort idx = 0;

			foreach (PNItem item in this.table)
			{
				// Exact match on the file name that returns the first matching slot, or 0xffff.
				if (item.fileName.CompareTo(_fileName, false) == 0)
				{
					return idx;
				}
				idx++;
			}
			return 0xffff;
		}
		#endregion
		#region デストラクタ
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					this.DisposeTable();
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

		void DisposeTable()
		{
			if (this.table is IDisposable)
			{
				((IDisposable)this.table).Dispose();
			}
		}

		#endregion
	}
}
