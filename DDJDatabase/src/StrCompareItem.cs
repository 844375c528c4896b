/*
 * Builds the sort key used by the tables: it trims leading spaces, upper-cases the text, drops one
 * leading "A ", "AN " or "THE ", trims again and passes the result through ToASCII. For example, "
 * the Beatles" becomes "THE BEATLES" and then "BEATLES".
 */
using System;
using DDJString;

namespace DDJDatabase
{
	//--------------------------------------------------------------------------
	//--------------------------------------------------------------------------
	//! StrCompareItemクラス（各テーブルのアイテムデータ比較用文字列格納クラス）
	public class StrCompareItem
	{
		//! SortTable用比較文字列作成関数
		//!	条件：A, AN, THE はソートの比較文字列では除去する
		//!===========================================================================
		//! [StrCompareItem] 指定文字列からソート比較用文字列を作成する
		//! Param:	(ByteString)_str	: 文字列
		//!			(int)_strLenMax	: 書き込み先の文字列の最大長
		//!
		//! Return:	(ByteString)ソート比較用文字列
		//!===========================================================================
		public static ByteString CreateCompareString(ByteString _str, int _strLenMax)
		{
			ByteString str = new ByteString((uint)_strLenMax);	// 作業用の文字列オブジェクト
			ByteString strHelpA; 				// 除去するユーザ定義文字列（"A "）
			ByteString strHelpAn; 				// 除去するユーザ定義文字列（"AN "）
			ByteString strHelpThe; 				// 除去するユーザ定義文字列（"THE "）

			strHelpA = new ByteString();
			strHelpA.SetString("A ");						// "A"文字
			strHelpAn = new ByteString();
			strHelpAn.SetString("AN ");						// "AN"文字
			strHelpThe = new ByteString();
			strHelpThe.SetString("THE ");					// "THE"文字

			str.SetString(_str.TrimStart((sbyte)' '));		// 先頭がスペースだったら除去して比較用文字列に格納
			str.SetString(ByteString.ToUpper(str));		// 全文字を大文字に変換

			// Only the first matching article is dropped, so "THE A TEAM" keeps "A TEAM" after
			// this check.
			if(str.StartWith(strHelpA) == true)
			{											// 先頭にユーザ定義文字（"A"）
				// The second argument comes from the untrimmed input's length plus one, not from
				// the length of the trimmed copy.
				str.SetString(str.SubString(2, (uint)(_str.GetLength()+1)));	// ユーザ定義文字を除去
			}
			else if(str.StartWith(strHelpAn) == true)
			{											// 先頭にユーザ定義文字（"AN"）
				str.SetString(str.SubString(3, (uint)(_str.GetLength()+1)));	// ユーザ定義文字を除去
			}
			else if(str.StartWith(strHelpThe) == true)
			{											// 先頭にユーザ定義文字（"THE"）
				str.SetString(str.SubString(4, (uint)(_str.GetLength()+1)));	// ユーザ定義文字を除去
			}
			// Trims again so that "THE   X" yields "X" rather than a key starting with spaces.
			str.SetString(str.TrimStart((sbyte)' '));		// 先頭がスペースだったら除去
			str.SetString(str.ToASCII());			// 文字を半角に変換
			return str;
		}
	}
}
