using System;
using System.IO;
using BrameVo;
using DDJString;

namespace DDJDatabase
{
	//--------------------------------------------------------------------------
	//--------------------------------------------------------------------------
	//! PNItemクラス（パスファイル名テーブルのアイテムデータ格納クラス）
	public class PNItem : IComparable<PNItem>, IDisposable
	{
		/// <summary>
		/// Record layout: 2-byte categoryID, 2-byte work, 31 name bytes, 1 reserved byte = 36
		/// bytes, with the same order in Load and Save.
		/// </summary>
		public short categoryID;			//!< カテゴリID
		public short work;					//!< 2バイトスペーサ用
		public ByteString fileName;				//!< フォルダ・ファイル名
		public byte reserved;			//!< 予約エリア
		

		//!  [PNItem] コンストラクタ
		public PNItem()
		{
			// -1 marks an empty entry; cast to ushort it is 0xFFFF.
			categoryID = -1;
			fileName = new ByteString(31);
		}


		//!===========================================================================
		//! [PNItem] 指定パスファイル名テーブルアイテムのロード処理
		//! Param:	 (ref class)_br		: バイナリリーダークラス
		//!			
		//! Return:	 チェックサム累算値
		//!===========================================================================
		public uint Load(BinaryReader _br)
		{
			int i;										// ループカウンタ
			ByteString str;								// ByteStringクラスオブジェクト
			byte[] nameWork = new byte[31];	// テープ格納用テンポラリ変数
															// テープからファイル名をローカル変数へコピー
			categoryID = Endian.Convert(_br.ReadInt16());	// カテゴリID
			work = Endian.Convert(_br.ReadInt16());			// work
			for(i = 0; i < 31; i++){
				nameWork[i] = _br.ReadByte();
			}
			str = new ByteString(31);
			fileName = str;										// フォルダ・ファイル名をロード
			str.SetStringEx(nameWork, 31);			// フォルダ・ファイル名のセット
			reserved = _br.ReadByte();									// 予約エリア

				//==== チェックサムを計算して返す ====
			return CreateCheckSum();
		}



		//!===========================================================================
		//! [PNItem] 指定パスファイル名テーブルアイテムのセーブ処理
		//! Param:	 (ref class)_bs		: BufferedStreamオブジェクト
		//!			
		//! Return:	 チェックサム累算値
		//!===========================================================================
		public uint Save(BufferedStream _bs)
		{
			int i;											// ループカウンタ
			byte[] workCateg, workWork;						// セーブ用バイト列 フォルダカテゴリID
			byte[] fileNameByteString = fileName.GetByteString();				// ファイル名のbyte配列を取得
			
			workCateg = BrameVo.Convert.ToUCA(Endian.Convert(categoryID));		// カテゴリIDのセット
			_bs.Write(workCateg, 0, workCateg.Length);
			workWork = BrameVo.Convert.ToUCA(Endian.Convert(work));				// workのセット
			_bs.Write(workWork, 0, workWork.Length);
			// 30 name bytes, truncated or zero-padded, plus the forced terminator make 31, the
			// count Load reads.
			for(i = 0; i < 30; i++)
			{										// ファイル名の長さ分
				if(i < fileNameByteString.Length)
				{										// ヌル文字を付加する分も考慮する
					_bs.WriteByte(fileNameByteString[i]);				// 文字列の先頭アドレスに指定文字数分だけファイル名をセット
				}
				else
				{										// ファイル名の長さが足らない
					_bs.WriteByte(0);							// 0x00をセット
				}
			}
			_bs.WriteByte(0);								// ヌル文字を付加

			_bs.WriteByte(reserved);							// 予約エリアのセット

				//==== チェックサムを計算して返す ====
			return CreateCheckSum();
		}


		//!===========================================================================
		//! [PNItem] 相手オブジェクトと自オブジェクトが等しいかを比較
		//! Param:	 (ref class)_other	: （相手の）整数アイテム
		//!				
		//! Return:	 比較結果	正:自◎相手, 0:自==相手, 負:自○相手
		//! 2007.5.5 ヌル文字を比較できるたよう無条件で負を返していた処理を放棄
		//!===========================================================================
		public virtual int CompareTo(PNItem _other)
		{
			// Negating when either name is empty reverses the order of that pair.
			int flg = 1;						//!< ヌル文字の場合は負のソートにするための補正用
			
			if(fileName.IsNullOrEmpty() || _other.fileName.IsNullOrEmpty())
			{
				flg = -1;						//!< ヌル文字の場合は負のソートにするための補正用
			}

			return fileName.CompareTo(_other.fileName)*flg;
		}
	
		//!===========================================================================
		//! [PNItem] チェックサム計算
		//!	Param:	 	なし
		//!			
		//! Return:	 (uint)チェックサム値
		//!===========================================================================
		uint CreateCheckSum()
		{
			uint retSum;

			// categoryID -1 is summed as 0xFFFF. Only 30 name bytes are included; the terminator
			// is excluded.
			retSum = CheckSum.CreateCheckSum((ushort)categoryID, (ushort)work); // 2バイトスペーサ含む
			retSum = CheckSum.CreateCheckSum(fileName.GetByteString(), 30) + retSum;	// フォルダ・ファイル名
			retSum = reserved + retSum;				// 予約エリア
	
				//==== チェックサムを計算して返す ====
			return retSum;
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
