/*
 * Keeps category strings in a fixed list of itemMax slots, where a category's ID is its slot
 * index. Add and Delete change one slot and then call Sort, which packs filled slots to the front
 * in CompareTo order, so IDs can shift after each change. Both return the affected index with
 * value 1 or -1 so callers can adjust the IDs they have stored. Load and Save stream the base
 * header and then every slot, blank ones included.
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
	/// カテゴリ文字列バッファクラス
	/// データとIDの変換を行う
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class CTTable : Table
	{
		public List<CTItem> table;

		/// <summary>
		/// コンストラクタ（空きアイテムで埋める）
		/// </summary>
		/// <param name="_itemMax"></param>
		public CTTable(int _itemMax)
		{
			this.itemMax = _itemMax;
			this.table = new List<CTItem>(this.itemMax);
			for (int ii = 0; ii < this.itemMax; ii++)
			{
				this.table.Add(new CTItem());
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
			// Reads the base header, then exactly itemMax item records; len totals the sizes that
			// each Load reports.
			uint len = base.Load(_br);
			for (int ii = 0; ii < this.itemMax; ii++)
			{
				CTItem item = new CTItem();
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
			foreach (CTItem item in this.table)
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
				this.table.Add(new CTItem());
			}
		}
		#endregion

		#region データ追加・削除・取得関数
		/// <summary>
		/// データ追加
		/// </summary>
		/// <param name="_category"></param>
		/// <returns></returns>
		public ID Add(DDJString.ByteString _category)
		{
			ID retId = new ID();

			if (true != _category.IsNullOrEmpty())
			{
				ushort index = IsExistSameValue(_category);
				retId.id = index;
				// 0xffff means not found. When the table is full nothing is written, and value
				// keeps its default.
				if (index == 0xffff && this.itemCnt < this.itemMax)
				{
					DDJString.ByteString str = new ByteString(50u);

					str.SetString(_category);
					// Slot itemCnt is free because Sort keeps filled slots packed at the front.
					// The index is looked up again after Sort: adding A to [B, C] writes slot 2,
					// and the entry ends at index 0.
					this.table[itemCnt].category.SetString(str);
					this.itemCnt++;
					this.Sort();
					retId.id = IsExistSameValue(str);
					retId.value = 1;
				}
			}
			return retId;
		}
		/// <summary>
		/// データ削除
		/// </summary>
		/// <param name="_categoryID"></param>
		/// <returns></returns>
		public ID Delete(ushort _categoryID)
		{
			ID retId = new ID();

			if (0xffff != _categoryID)
			{
				if (true != this.table[_categoryID].category.IsNullOrEmpty())
				{
					// Blanking the slot lets Sort move it behind the filled ones, so the IDs after
					// it shift down by one.
					this.table[_categoryID].category.SetString("");
					this.table[_categoryID].compCategory.SetString("");
					this.itemCnt--;
					this.Sort();
					retId.id = _categoryID;
					retId.value = -1;
				}
			}
			return retId;
		}
		/// <summary>
		/// Index指定でデータを取得する
		/// </summary>
		/// <param name="_categoryID"></param>
		/// <returns></returns>
		public DDJString.ByteString Get(ushort _categoryID)
		{
			if (0xffff == _categoryID) return new ByteString(50u);
			return this.table[_categoryID].category;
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
				// Insertion sort over all itemMax slots. An empty item stays where it is, while a
				// filled item moves left past empty or greater neighbours, so [B, empty, A]
				// becomes [A, B, empty]. Any exception is shown in a message box and is not
				// rethrown.
				for (int i = 1; i < this.itemMax; i++)
				{
					CTItem item = this.table[i];
					int j;
					for (j = i; j >= 1; j--)
					{
						int pos = j - 1;
						if ((this.table[pos].category.CompareTo(item.category, true) <= 0 && true != this.table[pos].category.IsNullOrEmpty()) || true == item.category.IsNullOrEmpty())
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
				MessageBox.Show(sMsg, "CTTable::Sort Error");
			}
		}

		ushort IsExistSameValue(DDJString.ByteString _category)
		{
			ushort idx = 0;
			foreach (CTItem item in this.table)
			{
				if (item.category.CompareTo(_category) == 0)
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
					DisposeTable();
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
