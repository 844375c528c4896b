/*
 * Holds one music-genre record: a user-defined flag, a master ID, a genre name, a derived
 * comparison key and a reserved field. Load reads the flag, the ID, 50 name bytes and the reserved
 * field in that order, and builds compGenreName from the name. Save writes the same layout back,
 * padding the name to 50 bytes. Load, Save and CreateCheckSum compute the same sum: the checksum
 * of flag and ID, plus the name checksum over 49 bytes, plus reserved. CompareTo orders by the
 * comparison key only, so two genres with equal keys compare as equal.
 */
using System;
using System.IO;
using BrameVo;
using DDJString;

namespace DDJDatabase
{
	//--------------------------------------------------------------------------
	//--------------------------------------------------------------------------
	//! MGItemクラス（音楽ジャンル格納テーブルのアイテムデータ格納クラス）
	public class MGItem : IComparable<MGItem>, IDisposable
	{
		public short		  userDefFlg;						//!< [UtoB] ユーザー定義フラグ
		public ushort			masterID;						//!< [UtoB] マスタID
		public ByteString	  genreName;						//!< [UtoB] ジャンル名
		/// <summary>
		/// Not stored in the file; rebuilt from genreName on every Load.
		/// </summary>
		public ByteString	  compGenreName;					//!< [UtoB] 比較用ジャンル名
		public short			reserved;						//!< 予約エリア


		//!  [MGItem] コンストラクタ
		public MGItem()
		{
			genreName = new ByteString(50);
			compGenreName = new ByteString(50);
			userDefFlg = 0;
		}


		//!===========================================================================
		//! [MGItem] 指定音楽ジャンルテーブルアイテムのロード処理
		//! Param:	 (referCls)_br		: バイナリリーダークラス
		//!			
		//! Return:	 (uint)文字列ファイルアイテムのチェックサムの累算値
		//!===========================================================================
		public uint Load(BinaryReader _br)
		{
			int		i;					// ループカウンタ
			uint	retSum;				// 戻り値用チェックサム累算値
			ByteString str;					// ByteStringクラス
			byte[]	work = new byte[50];		// ロード データ格納用変数

			// The field order here must match Save: flag, master ID, name, reserved.
			userDefFlg = Endian.Convert(_br.ReadInt16());		// ユーザー定義フラグをロード
			masterID = (ushort)Endian.Convert(_br.ReadInt16());			// マスタIDをロード
			for(i = 0; i < 50; i++){
				work[i] = _br.ReadByte();							// ジャンル名をアイテムのデータサイズ分だけ読み込む
			}
			str = new ByteString(50);
			genreName = str;
			str.SetStringEx(work, 50);					// ジャンル名をロード
			// Rebuilt from the loaded name; through CreateCompareString, "The Blues" and "Blues"
			// get the same key.
			compGenreName = new ByteString(50);			
			compGenreName.SetString(StrCompareItem.CreateCompareString(genreName, 50));
																// 比較用ジャンル名をトリムをかけた後にセット
			reserved = Endian.Convert(_br.ReadInt16());				// 予約エリアをロード

				//==== チェックサムの計算と加算 ====
			retSum = CheckSum.CreateCheckSum((ushort)userDefFlg, masterID);
			retSum = CheckSum.CreateCheckSum(genreName.GetByteString(), 49) + retSum;
			// reserved is cast to uint, so a negative value wraps modulo 2^32 before it is added.
			retSum = (uint)reserved + retSum;
				
			return retSum;				// 戻り値用チェックサム累算値を返す
		}


		//!===========================================================================
		//! [MGItem] 指定音楽ジャンルテーブルアイテムのセーブ処理
		//! Param:	 (referCls)_bs		: バッファードストリームオブジェクト
		//!			
		//! Return:	 (uint)文字列ファイルアイテムのチェックサムの累算値
		//!===========================================================================
		public uint Save(BufferedStream _bs)
		{
			int i;								// ループカウンタ
			uint retSum;						// 戻り値用チェックサム累算値
			byte[] workFlg, workID, reservedWork;					// セーブ用バイト列(ユーザー定義フラグ、マスタID、予約エリア用)
			byte[] genreNameByteString = genreName.GetByteString();
									
			workFlg = BrameVo.Convert.ToUCA(Endian.Convert(userDefFlg));				// ユーザー定義フラグのセット
			_bs.Write(workFlg, 0, workFlg.Length);
			workID = BrameVo.Convert.ToUCA(Endian.Convert(masterID));						// マスタIDのセット
			_bs.Write(workID, 0, workID.Length);

			// Writes 49 name bytes, truncated or zero-padded, and the zero written below completes
			// the 50-byte field that Load expects; a 60-byte name would lose its last 11 bytes.
			for(i = 0; i < 49; i++)
			{									// 文字列を50バイト加算する分だけループ
				if(i < genreNameByteString.Length)
				{								// ヌル文字を付加する分も考慮する
					_bs.WriteByte(genreNameByteString[i]);				// 文字列の先頭アドレスに指定文字数分だけタイトル名をセット
				}
				else
				{								// タイトル名の長さが足らない
					_bs.WriteByte(0);				// 0x00をセット
				}
			}
			_bs.WriteByte(0);						// ヌル文字を付加

			reservedWork = BrameVo.Convert.ToUCA(Endian.Convert(reserved));					// 予約エリア
			_bs.Write(reservedWork, 0, reservedWork.Length);

				//==== チェックサムの計算と加算 ====
			retSum = CheckSum.CreateCheckSum((ushort)userDefFlg, masterID);
			retSum = CheckSum.CreateCheckSum(genreName.GetByteString(), 49) + retSum;
			retSum = (uint)reserved + retSum;

			return retSum;				// 戻り値用チェックサム累算値を返す
		}


		//!===========================================================================
		//! [MGItem] 相手オブジェクトと自オブジェクトが等しいかを比較
		//! Param:	 (referCls)_other	: （相手の）文字列ファイルアイテム
		//!				
		//! Return:	 比較結果	正:自◎相手, 0:自==相手, 負:自○相手
		//! 2007.5.5 ヌル文字を比較できるたよう無条件で負を返していた処理を放棄
		//!===========================================================================
		public virtual int CompareTo(MGItem _other)
		{
			int	flg = 1;

			// If either name is empty the sign is reversed, so a key comparison of -2 is returned
			// as 2.
			if(genreName.IsNullOrEmpty() || _other.genreName.IsNullOrEmpty())
			{											//!< ヌル文字の場合は負のソートにするための補正用
				flg = -1;
			}

			// There is no tie-break on the raw name, so "The Blues" and "Blues" compare as 0.
			return compGenreName.CompareTo(_other.compGenreName)*flg;
		}

	
		//!===========================================================================
		//! [MGItem] チェックサム計算
		//!	Param:	 	なし
		//!			
		//!	Return:	 (uint)チェックサム値
		//!===========================================================================
		uint CreateCheckSum()
		{
			uint	retSum;
			
			// Same formula as in Load and Save.
			retSum = CheckSum.CreateCheckSum((ushort)userDefFlg, masterID);
			retSum = CheckSum.CreateCheckSum(genreName.GetByteString(), 49) + retSum;
			retSum = (uint)reserved + retSum;
				
				// 戻り値用チェックサム累算値を返す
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
		/// <summary>
		/// Dispose(true) runs the overridable cleanup, then SuppressFinalize stops the runtime from
		/// finalizing this object.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

	}
}
