/*
 * Keeps genre names in a fixed list of itemMax slots, where a name's ID is its slot index. Each
 * entry holds a comparison key built by StrCompareItem.CreateCompareString, a user-defined flag
 * and a master ID. Add and Delete change one slot and then call Sort, which orders filled slots by
 * the key and packs blank ones at the end, so indexes shift and Add looks them up again. AddEx
 * appends an entry or updates a master ID without sorting; SortTable instead uses List<T>.Sort and
 * MGItem's own comparison.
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
	/// グループ名文字列バッファクラス
	/// データとIDの変換を行う 
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class MGTable : Table
	{
		public List<MGItem> table;

		/// <summary>
		/// コンストラクタ（空きアイテムで埋める）
		/// </summary>
		/// <param name="_itemMax"></param>
		public MGTable(int _itemMax)
		{
			this.itemMax = _itemMax;
			this.table = new List<MGItem>(this.itemMax);
			for (int ii = 0; ii < this.itemMax; ii++)
			{
				this.table.Add(new MGItem());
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
			// Rebuilds the list from the stream: the base header, then exactly itemMax records,
			// the same count that Save writes.
			this.table.Clear();
			this.itemCnt = 0;
			uint len = base.Load(_br);
			for (int ii = 0; ii < this.itemMax; ii++)
			{
				MGItem item = new MGItem();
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
			foreach (MGItem item in this.table)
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
				this.table.Add(new MGItem());
			}
		}
		#endregion

		#region データ追加・削除・取得関数
		/// <summary>
		/// データ追加
		/// </summary>
		/// <param name="_genreName"></param>
		/// <param name="_userDefFlg"></param>
		/// <returns></returns>
		public ID Add(DDJString.ByteString _genreName, short _userDefFlg)
		{
			ID retId = new ID();

			if (true != _genreName.IsNullOrEmpty())
			{
				ushort index;
				DDJString.ByteString str = new ByteString(50u);

				str.SetString(_genreName);
				index = IsExistSameValue(str);
				retId.id = index;
				if (index == 0xffff)
				{
					if (this.itemCnt < this.itemMax)
					{
						index = (ushort)this.itemCnt;
						retId.id = index;
						// The display name and its comparison key are stored together. Sort orders
						// entries by the key, while IsExistSameValue matches on the name.
						this.table[index].genreName.SetString(str);
						this.table[retId.id].compGenreName.SetString(StrCompareItem.CreateCompareString(str, 50));
						this.table[retId.id].userDefFlg = _userDefFlg;
						this.itemCnt++;
						this.Sort();
						// Sort may have moved the new entry, so its final index is searched again.
						retId.id = IsExistSameValue(str);
						retId.value = 1;
					}
				}
			}
			return retId;
		}
		/// <summary>
		/// データ追加
		/// </summary>
		/// <param name="_genreName"></param>
		/// <param name="_userDefFlg"></param>
		/// <param name="_masterID"></param>
		/// <returns></returns>
		public ID AddEx(DDJString.ByteString _genreName, short _userDefFlg, ushort _masterID)
		{
			ID retId = new ID();

			if (true != _genreName.IsNullOrEmpty())
			{
				ushort index;
				DDJString.ByteString str = new ByteString(50u);

				str.SetString(_genreName);
				index = IsExistSameValue(str);
				retId.id = index;
				if (index == 0xffff && this.itemCnt < this.itemMax)
				{
					index = (ushort)this.itemCnt;
					retId.id = index;
					this.table[index].genreName.SetString(str);
					this.table[retId.id].compGenreName.SetString(StrCompareItem.CreateCompareString(str, 50));
					this.table[retId.id].userDefFlg = _userDefFlg;
					this.itemCnt++;
					retId.value = 1;
					this.table[retId.id].masterID = _masterID;
				}
				else if (index != 0xffff)
				{
					this.table[index].masterID = _masterID;
				}
			}
			return retId;
		}
		/// <summary>
		/// データ削除
		/// </summary>
		/// <param name="_genreNameID"></param>
		/// <returns></returns>
		public ID Delete(ushort _genreNameID)
		{
			ID retId = new ID();

			if (0xffff != _genreNameID)
			{
				// Only entries with a non-zero userDefFlg can be deleted. Any other entry makes
				// Delete return the default ID and leaves the table untouched.
				if (0 != this.table[_genreNameID].userDefFlg)
				{
					if (true != this.table[_genreNameID].genreName.IsNullOrEmpty())
					{
						// The name, key and flag are all reset, so the slot counts as free and
						// Sort moves it behind the filled entries.
						this.table[_genreNameID].genreName.SetString("");
						this.table[_genreNameID].compGenreName.SetString("");
						this.table[_genreNameID].userDefFlg = 0;
						this.itemCnt--;
						this.Sort();
						retId.id = _genreNameID;
						retId.value = -1;
					}
				}
			}
			return retId;
		}
		/// <summary>
		/// Index指定でデータを取得する
		/// </summary>
		/// <param name="_genreNameID"></param>
		/// <returns></returns>
		public DDJString.ByteString Get(ushort _genreNameID)
		{
			// 0xffff yields a fresh blank string instead of indexing the list.
			if (0xffff == _genreNameID) return new ByteString(50u);
			return this.table[_genreNameID].genreName;
		}
		/// <summary>
		/// ユーザー定義のマスターIDを取得する
		/// </summary>
		/// <param name="_strItemID"></param>
		/// <returns></returns>
		public ushort GetMasterID(ushort _strItemID)
		{
			return this.table[_strItemID].masterID;
		}
		/// <summary>
		/// テーブル内をソートする
		/// </summary>
		public void SortTable()
		{
			this.table.Sort();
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
				// Insertion sort over all itemMax slots. An item with an empty name stays in
				// place, while a filled item moves left past empty slots and past larger keys, so
				// keys [b, empty, a] end as [a, b, empty]. Any exception is shown in a message box
				// and swallowed.
				for (int i = 1; i < this.itemMax; i++)
				{
					MGItem item = this.table[i];
					int j;
					for (j = i; j >= 1; j--)
					{
						int pos = j - 1;
						if ((this.table[pos].compGenreName.CompareTo(item.compGenreName) <= 0 && true != this.table[pos].genreName.IsNullOrEmpty()) || true == item.genreName.IsNullOrEmpty())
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
				MessageBox.Show(sMsg, "MGTable::Sort Error");
			}
		}

		ushort IsExistSameValue(DDJString.ByteString _genreName)
		{
			ushort idx = 0;

			// Linear search on the display name that returns the first matching slot, or 0xffff.
			foreach (MGItem item in this.table)
			{
				if (item.genreName.CompareTo(_genreName, true) == 0)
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
					// base.Dispose runs in finally, so it happens even if DisposeTable throws.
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
