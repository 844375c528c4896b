/*
 * Keeps track strings in a fixed list of itemMax slots, where a string's ID is its slot index.
 * Each string is sized by strLenMax and paired with a comparison key from
 * StrCompareItem.CreateCompareString. Add and Delete change one slot and then call Sort, which
 * orders filled slots by the key and packs blank slots at the end, so Add looks the index up
 * again. AddEx appends with a master ID and no sort, leaving the ordering to SortTable, which uses
 * List<T>.Sort and StrItem's own comparison.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using DDJString;

namespace DDJDatabase{
	/// <summary>
	/// トラック文字列バッファクラス
	/// データとIDの変換を行う 
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class StrTable : Table
	{
		public List<StrItem> table;
		/// <summary>
		/// Passed to every StrItem and ByteString the table creates, including the blank string
		/// that Get returns.
		/// </summary>
		public int strLenMax;

		/// <summary>
		/// コンストラクタ（空きアイテムで埋める）
		/// </summary>
		/// <param name="_itemMax"></param>
		/// <param name="_strLenMax"></param>
		public StrTable(int _itemMax, int _strLenMax)
		{
			this.itemMax = _itemMax;
			this.strLenMax = _strLenMax;
			this.table = new List<StrItem>(this.itemMax);
			for (int ii = 0; ii < this.itemMax; ii++)
			{
				this.table.Add(new StrItem(this.strLenMax));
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
			// Reads the base header first, then exactly itemMax records, the same count that Save
			// writes for every slot.
			uint len = base.Load(_br);
			for (int ii = 0; ii < this.itemMax; ii++)
			{
				StrItem item = new StrItem(this.strLenMax);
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
			foreach (StrItem item in this.table) {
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
				this.table.Add(new StrItem(this.strLenMax));
			}
		}
		#endregion

		#region データ追加・削除・取得処理
		/// <summary>
		/// データ追加
		/// </summary>
		/// <param name="_strItem"></param>
		/// <returns></returns>
		public ID Add(DDJString.ByteString _strItem) 
		{
			ID retId = new ID();

			if (true != _strItem.IsNullOrEmpty())
			{
				ushort index;
				// The input is copied into a strLenMax-sized ByteString before the duplicate
				// check, and that copy is what gets stored.
				DDJString.ByteString str = new ByteString((uint)this.strLenMax);
				
				str.SetString(_strItem);
				index = IsExistSameValue(str);
				retId.id = index;
				if (index == 0xffff) 
				{
					if (this.itemCnt < this.itemMax)
					{
						// Slot itemCnt is free because Sort keeps filled slots at the front. For
						// example, with 3 entries the new string goes into slot 3, and Sort may
						// then move it to slot 0.
						index = (ushort)this.itemCnt;
						retId.id = index;
						this.table[index].strItem.SetString(str);
						this.table[retId.id].compStrItem.SetString(StrCompareItem.CreateCompareString(str, this.strLenMax));
						this.itemCnt++;
						this.Sort();
						retId.id = IsExistSameValue(str);
						retId.value = 1;
					}
				}
			}
			return retId;
		}
		/// <summary>
		/// データ追加
		/// グループ対応
		/// </summary>
		/// <param name="_strItem"></param>
		/// <param name="_masterID"></param>
		/// <returns></returns>
		public ID AddEx(DDJString.ByteString _strItem, ushort _masterID)
		{
			ID retId = new ID();

			if (true != _strItem.IsNullOrEmpty())
			{
				ushort index;
				DDJString.ByteString str = new ByteString((uint)this.strLenMax);

				str.SetString(_strItem);
				index = IsExistSameValue(str);
				retId.id = index;
				// AddEx does not sort, so the returned index stays the slot the string was written
				// to until SortTable runs. An existing string returns its index and keeps its
				// masterID.
				if (index == 0xffff && this.itemCnt < this.itemMax)
				{
					index = (ushort)this.itemCnt;
					retId.id = index;
					this.table[index].strItem.SetString(str);
					this.table[retId.id].compStrItem.SetString(StrCompareItem.CreateCompareString(str, this.strLenMax));
					this.itemCnt++;
					retId.value = 1;
					this.table[retId.id].masterID = _masterID;
				}
			}
			return retId;
		}
		/// <summary>
		/// データ削除
		/// </summary>
		/// <param name="_strItemID"></param>
		/// <returns></returns>
		public ID Delete(ushort _strItemID)
		{
			ID retId = new ID();

			if (0xffff != _strItemID)
			{
				if (true != this.table[_strItemID].strItem.IsNullOrEmpty())
				{
					// Clearing both the string and its key frees the slot. Sort then moves it
					// behind the filled entries, shifting the IDs after it down by one.
					this.table[_strItemID].strItem.SetString("");
					this.table[_strItemID].compStrItem.SetString("");
					this.itemCnt--;
					this.Sort();
					retId.id = _strItemID;
					retId.value = -1;
				}
			}
			return retId;
		}
		/// <summary>
		/// Index指定でデータを取得する
		/// </summary>
		/// <param name="_strItemID"></param>
		/// <returns></returns>
		public DDJString.ByteString Get(ushort _strItemID) 
		{ 
			
			// 0xffff yields a fresh blank string instead of indexing the list.
			if (0xffff == _strItemID) return new ByteString((uint)this.strLenMax);
			return this.table[_strItemID].strItem;
		}
		/// <summary>
		/// ユーザー定義のマスターIDを取得する
		/// </summary>
		/// <param name="_strItemID"></param>
		/// <returns></returns>
		public ushort GetMasterID(ushort _strItemID)
		{
			return (ushort)this.table[_strItemID].masterID;
		}
		/// <summary>
		/// テーブル内をソートする
		/// </summary>
		public void SortTable()
		{
			this.table.Sort();
		}
		/// <summary>
		/// 文字列が既に存在するか否かを判定する
		/// </summary>
		/// <param name="_strItem"></param>
		/// <returns></returns>
		public ushort IsExistSameValue(DDJString.ByteString _strItem) 
		{
			ushort idx = 0;

			foreach (StrItem item in this.table) 
			{
				// Matches on the stored string, not the comparison key, and returns the first
				// match or 0xffff.
				if (item.strItem.CompareTo(_strItem) == 0) 
				{
					return idx;
				}
				idx++;
			}
			return 0xffff;
		}
		/// <summary>
		/// 自前のソート処理
		/// </summary>
		void Sort()
		{
			try
			{
				for (int i = 1; i < this.itemMax; i++)
				{
					StrItem item = this.table[i];
					int j;
					for (j = i; j >= 1; j--)
					{
						int pos = j - 1;
						// An empty item breaks out at once and stays put, while a filled item
						// moves left past empty slots and larger keys, so keys [b, empty, a] end
						// as [a, b, empty]. Any exception is shown in a message box and swallowed.
						if ((this.table[pos].strItem.IsNullOrEmpty() != true && this.table[pos].compStrItem.CompareTo(item.compStrItem) <= 0) || item.strItem.IsNullOrEmpty() == true)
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
				MessageBox.Show(sMsg, "StrTable::Sort Error");
			}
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
					// base.Dispose runs in finally, so it happens even if DisposeTable throws.
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}

		private void DisposeTable()
		{
			if (this.table is IDisposable)
			{
				((IDisposable)this.table).Dispose();
			}
		}

		#endregion


	}
}
