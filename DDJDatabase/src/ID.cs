/*
 * Holds the small ID records passed between tables: an ID pairs a table index with a signed value,
 * and ContentID bundles one ID per referenced table plus a format number.
 */
using System;

using DDJString; 

namespace DDJDatabase
{
	//--------------------------------------------------------------------------
	//--------------------------------------------------------------------------
	//! IDクラス（テーブルのIDデータ格納クラス）
	public class ID
	{
		public ushort id;			//!< ID
		public short value;		//!< 値


		//!  [ID] コンストラクタ
		public ID()
		{
			// UInt16.MaxValue marks "no entry"; the tables return it unchanged when nothing was
			// added or found.
			id = UInt16.MaxValue;
			value = 0;
		}
	}

	//--------------------------------------------------------------------------
	//--------------------------------------------------------------------------
	//! ContentIDクラス(楽曲情報テーブルで使用するIDデータの格納クラス)
	public class ContentID
	{
		public ID fnID;					//!< ファイル名テーブルのID
		public ID pnID;					//!< パスファイル名テーブルのID
		public ID mnID;					//!< 楽曲名テーブルのID
		public ID arID;					//!< アーチスト名テーブルのID
		public ID alID;					//!< アルバム名テーブルのID
		public ID mgID;					//!< 音楽ジャンルテーブルのID
		public ID ryID;					//!< 年テーブルのID
		public ID bmID;					//!< BPMテーブルのID
		/// <summary>
		/// A plain number rather than an ID, so it defaults to 0.
		/// </summary>
		public ushort ffID;				//!< ファイルフォーマットID


		//!  [ContentID] コンストラクタ
		public ContentID()
		{
			fnID = new ID();
			pnID = new ID();
			mnID = new ID();
			arID = new ID();
			alID = new ID();
			mgID = new ID();
			ryID = new ID();
			bmID = new ID();
		}
	}	
}
