/*
 * Holds one folder-category record: a category name, a derived comparison key and two numeric
 * fields, read from and written to a binary stream in one fixed order. Load reads 50 name bytes,
 * then reserved and work, and rebuilds compCategory from the name with
 * StrCompareItem.CreateCompareString. Save writes the same fields back in that order. Load, Save
 * and the private CreateCheckSum all return one formula: the name checksum over 49 bytes plus
 * reserved plus work, so a record that is loaded and saved unchanged gives the same sum. CompareTo
 * orders records by the comparison key and falls back to the raw name on a tie.
 */
using System;
using System.IO;
using BrameVo;
using DDJString;

namespace DDJDatabase
{
	//--------------------------------------------------------------------------
	//--------------------------------------------------------------------------
	//! CTItemクラス（フォルダカテゴリ名テーブルのアイテムデータ格納クラス）
	public class CTItem : IComparable<CTItem>, IDisposable
	{
		public ByteString category;				//!< カテゴリ名
		/// <summary>
		/// Never read from the file; Load derives it from category so that sorting ignores leading
		/// spaces and a leading article.
		/// </summary>
		public ByteString compCategory;			//!< 比較用カテゴリ名
		public short reserved;			//!< 予約エリア
		/// <summary>
		/// Stored and written back unchanged; like reserved, it is added to the checksum.
		/// </summary>
		public int work;						//!< 4バイトスペーサ用
		

		//!  [CTItem] コンストラクタ
		public CTItem()
		{
			category = new ByteString(50);
			compCategory = new ByteString(50);
		}


		//!===========================================================================
		//! [CTItem] 指定フォルダカテゴリ名テーブルアイテムのロード処理
		//! Param:	 (ref class)_br		: バイナリリーダークラス
		//!			
		//! Return:	 チェックサム累算値
		//!===========================================================================
		public uint Load(BinaryReader _br)
		{
			int i;											// ループカウンタ
			byte[] nameWork = new byte[50];			// テープ格納用テンポラリ変数
			ByteString str;
	
			// The name field is always 50 bytes in the stream, whatever the length of the stored
			// string.
			for(i = 0; i < 50; i++){			// フォルダカテゴリ名変数をロード
				nameWork[i] = _br.ReadByte();					// テープからフォルダカテゴリ名をローカル変数へコピー
			}
			str = new ByteString(50);
			category = str;
			str.SetStringEx(nameWork, 50);			// フォルダカテゴリ名のロード
			compCategory = new ByteString(50);			// 比較用フォルダカテゴリ名のロード
			compCategory.SetString(StrCompareItem.CreateCompareString(category, 50));	
																// トリムをかけて比較用カテゴリ名にセット
			reserved = Endian.Convert(_br.ReadInt16());					// 予約エリアのロード
			work = Endian.Convert(_br.ReadInt32());						// 4バイトスペーサをロード

				//==== チェックサムを計算して返す ====
			uint retSum = CheckSum.CreateCheckSum(category.GetByteString(), 49);
			// The int sum is cast to uint, so negative reserved or work values wrap modulo 2^32
			// before the name checksum is added.
			return (uint)(reserved + work) + retSum;
		}



		//!===========================================================================
		//! [CTItem] 指定フォルダカテゴリ名テーブルアイテムのセーブ処理
		//! Param:	 (ref class)_bs		: BufferdStreamクラスオブジェクト
		//!			
		//! Return:	 チェックサム累算値
		//!===========================================================================
		public uint Save(BufferedStream _bs)
		{
			int i;											// ループカウンタ
			byte[] fldCatByteString = category.GetByteString();	// フォルダカテゴリのバイト列取得
			
			// Writes exactly 49 bytes, the name truncated or zero-padded, and the extra zero
			// written below completes the same 50-byte field that Load reads.
			for(i = 0; i < 49; i++){		// フォルダカテゴリ名は49Byte分
				if(i < fldCatByteString.Length){						// ヌル文字を付加する分も考慮する
					_bs.WriteByte(fldCatByteString[i]);				// 文字列の先頭アドレスに指定文字数分だけ登録する
				}
				else{
					_bs.WriteByte(0);					// タイトル名の長さが足らないので0x00をセットする
				}
			}
			_bs.WriteByte(0);								// ヌル文字を付加

			byte[] workReserved;							// セーブ用バイト列 予約エリア用
			workReserved = BrameVo.Convert.ToUCA(Endian.Convert(reserved));				// 予約エリアのセット
			_bs.Write(workReserved,0,workReserved.Length);

			byte[] workWork;								// セーブ用バイト列 4バイトワーク用
			workWork = BrameVo.Convert.ToUCA(Endian.Convert(work));				// 4バイトワークのセット
			_bs.Write(workWork,0,workWork.Length);

				//==== チェックサムを計算して返す ====
			uint retSum = CheckSum.CreateCheckSum(category.GetByteString(), 49);
			return (uint)(reserved + work) + retSum;
		}


		//!===========================================================================
		//! [CTItem] 相手オブジェクトと自オブジェクトが等しいかを比較
		//! Param:	 (ref class)_other	: （相手の）整数アイテム
		//!				
		//! Return:	 比較結果	正:自◎相手, 0:自==相手, 負:自○相手
		//!===========================================================================
		public virtual int CompareTo(CTItem _other)
		{
// 2007.5.5 ヌル文字を比較できるたよう無条件で負を返していた処理を放棄
			int		flg = 1;
			
			// If either name is empty, the final sign is reversed; for example, a key comparison
			// that returns -3 is returned as 3.
			if(category.IsNullOrEmpty() || _other.category.IsNullOrEmpty())
			{
				flg = -1;						//!< ヌル文字の場合は負のソートにするための補正用
			}

			int		rtn = compCategory.CompareTo(_other.compCategory);
			if(rtn == 0)
			{													// 比較用カテゴリ名が一致なら
				// Equal keys, such as those for "The Doors" and "Doors", are ordered by comparing
				// the raw names.
				return category.CompareTo(_other.category, true)*flg;	// カテゴリー名で比較
			}
			else
			{												// 比較用カテゴリ名が不一致なら
				return (rtn)*flg;							// 比較用カテゴリ名で比較
			}
		}

	
		//!===========================================================================
		//! [CTItem] チェックサム計算
		//!	Param:	 	なし
		//!			
		//! Return:	 (uint)チェックサム値
		//!===========================================================================
		uint CreateCheckSum()
		{
			uint retSum = CheckSum.CreateCheckSum(category.GetByteString(), 49);
									// フォルダカテゴリ
			return (uint)(reserved + work) + retSum;
				                    // 予約エリアを加算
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
