using System;
using DDJString;
using DDJContents;
using BrameVo;

namespace GarvoNix
{
	/// <summary>
	/// PLTableで使用するプレイリストアイテム（1曲分）のクラス
	/// </summary>
	/// <remarks>
	/// <h3>  [ PLItemクラス ]  </h3>
	///   プレイリストファイル(.dpf)内の1アイテム　マスタID(2バイト)＋予約エリア(2バイト)　ビッグエンディアン
	///   エクスポートファイル(.tmp)内の1アイテム　パス名(239バイト)＋ファイル名(13バイト)　ヌル文字詰め
	/// </remarks>
	public class PLItem
	{
		/// <summary>
		/// パス名の長さ（ヌル文字込み）　データベースのパス名テーブルと同じ
		/// </summary>
		private const int PATH_LENGTH = 239;
		/// <summary>
		/// ファイル名の長さ（ヌル文字込み）　データベースのファイル名テーブルと同じ
		/// </summary>
		private const int NAME_LENGTH = 13;

		/// <summary>
		/// コンテンツのマスタID
		/// </summary>
		public ushort masterID;
		/// <summary>
		/// 予約エリア（機器側の情報　リセット時は0）
		/// </summary>
		private short reserved;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PLItem()
		{
			// An item that is neither loaded nor imported keeps master ID 0xffff.
			masterID = 0xffff;
			reserved = 0;
		}

		/// <summary>
		/// プレイリストアイテムのロード
		/// </summary>
		/// <param name="_br">プレイリストファイルストリームリーダー</param>
		public void Load(System.IO.BinaryReader _br)
		{
			// Load and Save must stay symmetric: a 2-byte ID, then a 2-byte reserved value, both
			// through Endian.Convert, 4 bytes per item.
			masterID = Endian.Convert(_br.ReadUInt16());		// マスタID
			reserved = Endian.Convert(_br.ReadInt16());			// 予約エリア
		}

		/// <summary>
		/// プレイリストアイテムのセーブ
		/// </summary>
		/// <param name="_bw">プレイリストファイルストリームライター</param>
		/// <param name="_resetFlg">登録時に古いファイルの削除を行う場合はtrue（予約エリアを0にする）</param>
		public void Save(System.IO.BinaryWriter _bw, bool _resetFlg)
		{
			// The reset also clears the field in memory, so later saves write 0 too.
			if(_resetFlg){
				reserved = 0;
			}
			_bw.Write(Endian.Convert(masterID));
			_bw.Write(Endian.Convert(reserved));
		}

		/// <summary>
		/// プレイリストアイテムのインポート　パス名とファイル名から取込先のコンテンツを探す
		/// </summary>
		/// <param name="_br">保存元のプレイリストファイルのストリームリーダー</param>
		/// <param name="_cm">取込先のコンテンツ</param>
		/// <returns>取込先にコンテンツがあればtrue、なければfalse</returns>
		public bool Import(System.IO.BinaryReader _br, ContentsManager _cm)
		{
			// Both fixed-length fields are read before the lookup, so the stream moves on 239 + 13
			// = 252 bytes even when no content matches, keeping the next item aligned.
			ByteString path = ReadString(_br, PATH_LENGTH);
			ByteString name = ReadString(_br, NAME_LENGTH);

			Content content = _cm.GetContentByPath(path.GetString(), name.GetString());
			if(content == null){
				return false;
			}
			masterID = content.masterID;
			reserved = 0;
			return true;
		}

		/// <summary>
		/// プレイリストアイテムのエクスポート　マスタIDのコンテンツのパス名とファイル名を書き出す
		/// </summary>
		/// <param name="_bw">保存先プレイリストファイルストリームライター</param>
		/// <param name="_cm">保存元のコンテンツ</param>
		public void Export(System.IO.BinaryWriter _bw, ContentsManager _cm)
		{
			ByteString path = new ByteString(PATH_LENGTH);
			ByteString name = new ByteString(NAME_LENGTH);

			// A master ID missing from _cm still writes both fields, so every exported item stays
			// 252 bytes.
			Content content = _cm.GetContentByMT_DB_ID(masterID);
			if(content != null){
				path.SetString(content.pathName);
				name.SetString(content.fileName);
			}
			WriteString(_bw, path, PATH_LENGTH);
			WriteString(_bw, name, NAME_LENGTH);
		}

		/// <summary>
		/// 固定長（ヌル文字詰め）の文字列を読む
		/// </summary>
		private static ByteString ReadString(System.IO.BinaryReader _br, int _length)
		{
			ByteString str = new ByteString((uint)_length);
			str.SetStringEx(_br.ReadBytes(_length), (uint)_length);
			return str;
		}

		/// <summary>
		/// 固定長（ヌル文字詰め）で文字列を書く
		/// </summary>
		private static void WriteString(System.IO.BinaryWriter _bw, ByteString _str, int _length)
		{
			byte[] work = _str.GetByteString();
			// This copies at most _length - 1 bytes and pads with zeros; the last byte is always
			// null. With PATH_LENGTH 239, a longer path keeps only its first 238 bytes.
			for(int i=0; i<_length-1; ++i){
				_bw.Write(i < work.Length ? work[i] : (byte)0);
			}
			_bw.Write((byte)0);					// ヌル文字を付加
		}
	}
}
