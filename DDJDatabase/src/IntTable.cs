/*
 * Keeps short integers in a fixed list of itemMax slots, with -1 marking a free slot and the slot
 * index serving as the value's ID. Add and Delete change one slot and then reorder the list with
 * List<T>.Sort, which uses IntItem's own comparison, so Add looks the ID up again afterwards.
 * AddEx appends without sorting and records a master ID, leaving the ordering to a later SortTable
 * call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;

namespace DDJDatabase
{
	/// <summary>
	/// 整数値バッファクラス
	/// データとIDの変換を行う 
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class IntTable: Table
	{
		public List<IntItem> table;

		/// <summary>
		/// コンストラクタ（空きアイテムで埋める）
		/// </summary>
		/// <param name="_itemMax"></param>
		public IntTable(int _itemMax)
		{
			this.itemMax = _itemMax;
			this.table = new List<IntItem>(this.itemMax);
			for (int ii = 0; ii < this.itemMax; ii++)
			{
				this.table.Add(new IntItem());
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
			// The list is rebuilt from the stream: the base header first, then exactly itemMax
			// records, the same count that Save writes.
			this.table.Clear();
			this.itemCnt = 0;
			uint len = base.Load(_br);
			for (int ii = 0; ii < this.itemMax; ii++)
			{
				IntItem item = new IntItem();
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
			foreach (IntItem item in this.table)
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
				this.table.Add(new IntItem());
			}
		}
		#endregion

		#region データ追加・削除・取得処理
		/// <summary>
		/// データ追加
		/// </summary>
		/// <param name="_intItem"></param>
		/// <returns></returns>
		public ID Add(short _intItem)
		{
			ID retId = new ID();

			// -1 is the free-slot marker, so it cannot be stored as a value.
			if (-1 != _intItem)
			{
				ushort index = IsExistSameValue(_intItem);	
				retId.id = index;
				if (index == 0xffff && this.itemCnt < this.itemMax)
				{
					// Writing at itemCnt assumes the filled slots occupy the front. The index is
					// searched again because Sort may move the new entry.
					this.table[this.itemCnt].intItem = _intItem;
					this.itemCnt++;
					this.table.Sort();
					retId.id = IsExistSameValue(_intItem);
					retId.value = 1;
				}
			}
			return retId;
		}
		/// <summary>
		/// データ追加
		/// グループ対応
		/// </summary>
		/// <param name="_intItem"></param>
		/// <param name="_masterID"></param>
		/// <returns></returns>
		public ID AddEx(short _intItem, ushort _masterID)
		{
			ID retId = new ID();
			ushort index;

			if (-1 != _intItem)
			{
				index = IsExistSameValue(_intItem);
				retId.id = index;
				if (index == 0xffff && this.itemCnt < this.itemMax)
				{
					// AddEx skips sorting, so the returned index stays valid until SortTable runs.
					// A value that is already present returns its existing index, and its masterID
					// is left unchanged.
					index = (ushort)this.itemCnt;
					retId.id = index;
					this.table[index].intItem = _intItem;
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
		/// <param name="_intItemID"></param>
		/// <returns></returns>
		public ID Delete(ushort _intItemID)
		{
			ID retId = new ID();

			if (0xffff != _intItemID)
			{
				// Resetting the value to -1 frees the slot; where the slot lands after Sort
				// depends on IntItem's comparison.
				this.table[_intItemID].intItem = -1;
				this.itemCnt--;
				this.table.Sort();
				retId.id = _intItemID;
				retId.value = -1;
			}
			return retId;
		}
		/// <summary>
		/// Index指定でデータを取得する
		/// </summary>
		/// <param name="_intItemID"></param>
		/// <returns></returns>
		public short Get(ushort _intItemID) 
		{ 
			// 0xffff is the no-ID sentinel and maps back to the -1 free marker.
			if(0xffff == _intItemID) return -1;
			return this.table[_intItemID].intItem;
		}
		/// <summary>
		/// ユーザー定義のマスターIDを取得する
		/// </summary>
		/// <param name="_intItemID"></param>
		/// <returns></returns>
		public ushort GetMasterID(ushort _intItemID)
		{
			return this.table[_intItemID].masterID;
		}
		/// <summary>
		/// テーブル内をソートする
		/// </summary>
		public void SortTable()
		{
			this.table.Sort();
		}
		/// <summary>
		/// 整数値が既に存在するか否かを判定する
		/// </summary>
		/// <param name="_intItem"></param>
		/// <returns></returns>
		public ushort IsExistSameValue(int _intItem)
		{
			// Linear search that returns the first slot holding the value, or 0xffff. Searching
			// for -1 finds a free slot.
			ushort idx = 0;
			foreach (IntItem item in this.table)
			{
				if (item.intItem == _intItem)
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
					// base.Dispose runs in finally, so base cleanup happens even if DisposeTable
					// throws.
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
