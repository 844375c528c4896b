/*
 * Holds text as raw bytes together with the Encoding used to convert it. An optional cap keeps at
 * most maxLength - 1 bytes, so a terminating NUL still fits a field of maxLength. Every setter
 * goes through Store, which copies and truncates. Derived strings (SubString, the trims, ToUpper,
 * ToASCII) start from Copy, so they keep the same cap and encoding. Comparison works on bytes, not
 * characters.
 */
using System;
using System.Text;

namespace DDJString
{
	//--------------------------------------------------------------------------
	//! ByteStringクラス（タグ・データベース用のバイト文字列）
	//!	バイト列をそのまま保持し、Encoding で文字列に変換する。
	//!	最大長を指定した場合は終端のヌル文字の分を除いた (最大長 - 1) バイトで切り詰める。
	public class ByteString : IDisposable
	{
		private byte[] bytes;					//!< 文字列のバイト列（終端のヌル文字は含まない）
		private uint maxLength;					//!< 最大長（ヌル文字込み、0 は無制限）
		private Encoding encoding;				//!< バイト列と文字列の変換に使うエンコーディング

		public ByteString()
		{
			this.bytes = new byte[0];
			this.maxLength = 0;
			this.encoding = Encoding.Default;
		}

		public ByteString(uint _maxLength) : this()
		{
			this.maxLength = _maxLength;
		}

		public ByteString(byte[] _value) : this()
		{
			SetString(_value);
		}

		//! バイト列と文字列の変換に使うエンコーディング
		public Encoding Encoding
		{
			get { return this.encoding; }
			set { this.encoding = value; }
		}

		//! 文字列をエンコーディングでバイト列にして格納する
		public void SetString(string _value)
		{
			Store(_value == null ? null : this.encoding.GetBytes(_value), -1);
		}

		//! バイト列をそのまま格納する
		public void SetString(byte[] _value)
		{
			Store(_value, -1);
		}

		//! 他のByteStringの内容（エンコーディングも）を格納する
		public void SetString(ByteString _value)
		{
			this.encoding = _value.encoding;
			Store(_value.bytes, -1);
		}

		//! 固定長領域（ヌル文字詰め）のバイト列から、最初のヌル文字の手前までを格納する
		public void SetStringEx(byte[] _value, uint _length)
		{
			int len = (int)Math.Min(_length, (uint)_value.Length);
			// Only the first _length bytes are searched. Bytes 41 42 00 00 with length 4 store two
			// bytes, and without a NUL all _length bytes are kept.
			int end = Array.IndexOf(_value, (byte)0, 0, len);
			Store(_value, end < 0 ? len : end);
		}

		public string GetString()
		{
			return this.encoding.GetString(this.bytes);
		}

		//! 格納しているバイト列（コピーではない）
		public byte[] GetByteString()
		{
			return this.bytes;
		}

		public int GetLength()
		{
			return this.bytes.Length;
		}

		//! 空か、ヌル文字だけなら true
		public bool IsNullOrEmpty()
		{
			// An all-zero buffer, such as a blank fixed field, also counts as empty.
			foreach (byte b in this.bytes)
			{
				if (b != 0) return false;
			}
			return true;
		}

		//! 先頭の指定文字を除いた文字列を返す
		public ByteString TrimStart(sbyte _c)
		{
			int start = 0;
			while (start < this.bytes.Length && this.bytes[start] == (byte)_c) start++;
			return SubString(start, (uint)(this.bytes.Length - start));
		}

		//! 末尾の指定文字を除いた文字列を返す
		public ByteString TrimEnd(sbyte _c)
		{
			int end = this.bytes.Length;
			while (end > 0 && this.bytes[end - 1] == (byte)_c) end--;
			return SubString(0, (uint)end);
		}

		//! 全文字を大文字にした文字列を返す
		public static ByteString ToUpper(ByteString _str)
		{
			ByteString ret = _str.Copy();
			// The text is uppercased and re-encoded, so the cap can cut the result if its byte
			// length grows.
			ret.SetString(_str.GetString().ToUpperInvariant());
			return ret;
		}

		//! 全角英数記号・全角スペースを半角にした文字列を返す
		public ByteString ToASCII()
		{
			char[] chars = GetString().ToCharArray();
			for (int i = 0; i < chars.Length; i++)
			{
				if (chars[i] >= '\uFF01' && chars[i] <= '\uFF5E')
				{
					// Full-width U+FF01..U+FF5E map to ASCII U+0021..U+007E by subtracting 0xFEE0,
					// so U+FF21 becomes 'A'.
					chars[i] = (char)(chars[i] - 0xFEE0);
				}
				else if (chars[i] == '\u3000')
				{
					chars[i] = ' ';
				}
			}
			ByteString ret = Copy();
			ret.SetString(new string(chars));
			return ret;
		}

		//! 指定文字列で始まっていれば true
		public bool StartWith(ByteString _str)
		{
			if (_str.bytes.Length > this.bytes.Length) return false;
			for (int i = 0; i < _str.bytes.Length; i++)
			{
				if (this.bytes[i] != _str.bytes[i]) return false;
			}
			return true;
		}

		//! _start バイト目から最大 _length バイトの文字列を返す
		public ByteString SubString(int _start, uint _length)
		{
			ByteString ret = Copy();
			// A start or length past the end is clamped, giving a shorter or empty result instead
			// of throwing.
			int start = Math.Min(_start, this.bytes.Length);
			int len = (int)Math.Min(_length, (uint)(this.bytes.Length - start));
			byte[] buf = new byte[len];
			Array.Copy(this.bytes, start, buf, 0, len);
			ret.Store(buf, -1);
			return ret;
		}

		//! 数値に変換する。変換できなければ _default
		public int ToIntDef(int _default)
		{
			int ret;
			if (int.TryParse(GetString().Trim('\0', ' '), out ret))
			{
				return ret;
			}
			return _default;
		}

		//! バイト列で比較する（短い方が前、戻り値は -1, 0, 1）
		public int CompareTo(ByteString _other)
		{
			return CompareTo(_other, false);
		}

		//! バイト列で比較する。_ignoreCase が true なら英字の大文字小文字を区別しない
		public int CompareTo(ByteString _other, bool _ignoreCase)
		{
			int len = Math.Min(this.bytes.Length, _other.bytes.Length);
			for (int i = 0; i < len; i++)
			{
				byte a = this.bytes[i];
				byte b = _other.bytes[i];
				if (_ignoreCase)
				{
					// Case folding covers ASCII letters only; every other byte, including parts of
					// multibyte characters, compares as is.
					if (a >= (byte)'a' && a <= (byte)'z') a -= 0x20;
					if (b >= (byte)'a' && b <= (byte)'z') b -= 0x20;
				}
				if (a != b) return a < b ? -1 : 1;
			}
			// When the common prefix is equal, the shorter string sorts first: AB comes before
			// ABC.
			return this.bytes.Length.CompareTo(_other.bytes.Length);
		}

		public static int Compare(ByteString _a, ByteString _b)
		{
			return _a.CompareTo(_b);
		}

		public void Dispose()
		{
			// Disposing only empties the buffer; the object stays usable.
			this.bytes = new byte[0];
			GC.SuppressFinalize(this);
		}

		//! 最大長とエンコーディングが同じ空の文字列
		private ByteString Copy()
		{
			ByteString ret = new ByteString(this.maxLength);
			ret.encoding = this.encoding;
			return ret;
		}

		//! バイト列の先頭 _count バイト（-1 は全部）を、最大長で切り詰めて複写する
		private void Store(byte[] _value, int _count)
		{
			int len = _value == null ? 0 : (_count < 0 ? _value.Length : _count);
			// maxLength 31 keeps at most 30 bytes, and maxLength 0 keeps all of them. A null value
			// stores an empty array.
			if (this.maxLength > 0 && len > this.maxLength - 1)
			{
				len = (int)this.maxLength - 1;
			}
			this.bytes = new byte[len];
			if (len > 0)
			{
				Array.Copy(_value, this.bytes, len);
			}
		}
	}
}
