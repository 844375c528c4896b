using System;
using System.Text;
using System.IO;
using BrameVo;
using DDJString;


namespace DDJDatabase
{
	//--------------------------------------------------------------------------
	//--------------------------------------------------------------------------
	//! 各テーブルクラスの基底クラス
	//!
	//! The class Table can be the base class for not only "content table" but
	//! also "folder table", and other tables.
	//!
	//! When you add a table class, it is required that the table class implements
	//! each function in the table class.
	//--------------------------------------------------------------------------

	public abstract class Table : IDisposable
	{
		protected int version;			//!< バージョン
		protected int itemCnt;		//!< アイテム数
		protected int itemMax;			//!< アイテム数最大値


		//!  [Table] コンストラクタ
		public Table()
		{
			// This is the default version; Load replaces it with the stored value.
			version = 0x00100001;
			// While itemMax is 0, CanAdd returns false until a derived table sets a limit.
			itemMax = 0;
			itemCnt = 0;
		}


		//!===========================================================
		//! [Table] コンテンツテーブルヘッダから得た情報をロード
		//! param:	(ref class)_br	: バイナリリーダークラス
		//!			
		//! Return:	チェックサム累算値
		//!===========================================================
		public uint Load(BinaryReader _br) 
		{
			// The header is 8 bytes: a 4-byte version then a 4-byte item count, each passed
			// through Endian.Convert.
			version = (int)Endian.Convert(_br.ReadUInt32());		// バージョン
			uint work = Endian.Convert(_br.ReadUInt32());			// アイテム数
			// A stored count above int.MaxValue becomes negative here.
			itemCnt = (int)work;

			// The checksum contribution is version plus count, wrapping modulo 2^32. For example,
			// version 3 with 10 items gives 13.
			return (uint)version + work;
		}


		//!===========================================================
		//! [Table] テーブルヘッダデータのセーブ処理
		//! param:	(ref class)_bs	: BufferedStreamクラス
		//!			
		//! Return:	チェックサム累算値
		//!===========================================================
		public uint Save(BufferedStream _bs)
		{
			byte[] versionBa = BrameVo.Convert.ToUCA(Endian.Convert(version));		// バージョン
			byte[] itemCntBa = BrameVo.Convert.ToUCA(Endian.Convert(itemCnt));		// アイテム数
				
			_bs.Write(versionBa,0,versionBa.Length);
			_bs.Write(itemCntBa,0,itemCntBa.Length);

			// This matches the sum Load returns for the same header.
			return (uint)(itemCnt+version);
		}



		//!===========================================================================
		//! [Table] 現在有効なアイテム数を取得
		//!	Param:	 なし
		//!			
		//! Return:	 アイテム数
		//!===========================================================================
		public int GetItemCnt()
		{
			return itemCnt;
		}
	
		
		//!===========================================================================
		//! [Table] アイテム数MAXを取得
		//!	Param:	 なし
		//!			
		//! Return:	 アイテム数MAX
		//!===========================================================================
		public int GetItemMax()
		{
			return itemMax;
		}

		//!===========================================================================
		//! [Table] テーブルにデータが追加できるかチェック
		//!	Param:	 なし
		//!			
		//! Return:	 (bool)falseなら追加できない
		//!===========================================================================
		public bool CanAdd()
		{
			// The table is full once itemCnt reaches itemMax, so at most itemMax items can be
			// added.
			if(itemCnt >= itemMax)
			{
				return false;
			}
			return true;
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
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

	}
}
