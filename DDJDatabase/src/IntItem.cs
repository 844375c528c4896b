/*
 * Holds one integer table record, a short value and a ushort master ID, stored as two 16-bit
 * fields in that order. Load and Save both return the checksum of the two values, so the sums
 * agree for unchanged data. CompareTo orders items by the value read as unsigned.
 */
using System;
using System.IO;
using BrameVo;

namespace DDJDatabase
{
	//--------------------------------------------------------------------------
	//--------------------------------------------------------------------------
	//! IntItemクラス（年テーブルのアイテムデータ格納クラス）
	public class IntItem : IComparable<IntItem>, IDisposable
	{
		public short intItem;		//!< 整数値
		public ushort masterID;			//!< マスタID


		//!  [IntItem] コンストラクタ
		public IntItem()
		{
			// -1 marks an unused item; CompareTo reads it as 65535, so unused items sort after all
			// others.
			intItem = -1;
		}


		//!===========================================================================
		//! [IntItem] 指定IDStrテーブルアイテムのロード処理
		//! Param:	 (ref class)_br		: バイナリリーダークラス
		//!			
		//! Return:	 チェックサム累算値
		//!===========================================================================
		public uint Load(BinaryReader _br)
		{
			// Both fields pass through Endian.Convert on load, just as they do on save.
			intItem = Endian.Convert(_br.ReadInt16());		// 整数値をロード
			// Read as Int16 and then cast, so a stored 0xFFFF becomes 65535.
			masterID = (ushort)Endian.Convert(_br.ReadInt16());		// マスタIDをロード

				//==== チェックサムを計算して返す ====
			return CheckSum.CreateCheckSum((ushort)intItem,masterID);
		}



		//!===========================================================================
		//! [IntItem] 指定IDStrテーブルアイテムのセーブ処理
		//! Param:	 (ref class)_bs		: BufferdStreamクラスオブジェクト
		//!			
		//! Return:	 チェックサム累算値
		//!===========================================================================
		public uint Save(BufferedStream _bs)
		{
			byte[] workInt, workID;					// セーブ用バイト列(整数値、マスタID)
													// 整数値のセーブ
			workInt = BrameVo.Convert.ToUCA(Endian.Convert(intItem));
			_bs.Write(workInt,0,workInt.Length);
													// マスタIDのセット
			workID = BrameVo.Convert.ToUCA(Endian.Convert(masterID));
			// Written after the value, matching the order in which Load reads.
			_bs.Write(workID,0,workID.Length);

				//==== チェックサムを計算して返す ====
			return CheckSum.CreateCheckSum((ushort)intItem,masterID);
		}


		//!===========================================================================
		//! [IntItem] 相手オブジェクトと自オブジェクトが等しいかを比較
		//! Param:	 (ref class)_other	: （相手の）整数アイテム
		//!				
		//! Return:	 比較結果	正:自◎相手, 0:自==相手, 負:自○相手
		//!===========================================================================
		public virtual int CompareTo(IntItem _other)
		{
			// Casting to ushort places negative values above every non-negative one: 1999 against
			// -1 compares 1999 with 65535 and returns a negative result.
			ushort other = (ushort)_other.intItem;
			ushort self  = (ushort)intItem;
				
			return self.CompareTo(other);
		}

	
		//!===========================================================================
		//! [IntItem] チェックサム計算
		//!	Param:	 	なし
		//!			
		//! Return:	 (uint)チェックサム値
		//!===========================================================================
		uint CreateCheckSum()
		{
				// チェックサムを計算して返す
			return (CheckSum.CreateCheckSum((ushort)intItem,masterID));
		}

		//------------------------------------------------------------
		//! 後始末処理. Dispose pattern の実装
		//! Param:	(bool)_disposing : 明示的に解放したか（true),
		//!								ファイナライザから解放したか(false)
		//------------------------------------------------------------
		protected virtual void Dispose(bool _disposing)
		{
		}

		#region IDisposable Member
		/// <summary>
		/// Dispose(true) runs the overridable cleanup, then SuppressFinalize tells the runtime not
		/// to finalize this object.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion


	}
}
