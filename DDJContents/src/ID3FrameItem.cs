/*
 * Holds one tag frame: its id bytes, a text-encoding code, the payload bytes, header flag bytes,
 * and the TagValue the frame maps to. The constructors fill the payload from a string or a byte
 * array and set the code and flags to zero. GetString and GetBytes read the payload from an
 * offset. Static helpers convert between the code and an Encoding, compare byte arrays, and map
 * frame ids and "DDJ/" subtags to TagValue. Dispose releases nothing.
 */
using System;
using System.Text;
using BrameVo;

namespace DDJContents
{
	public class ID3FrameItem : IDisposable
	{
		public DDJContents.TagValue tagValue;
		public System.UInt32 frameIndex;
		public System.Byte[] frameID;
		/// <summary>
		/// 1, 2 and 3 select UTF-16LE, UTF-16BE and UTF-8. In GetString, 0 means Default and any
		/// other value means ISO-8859-1, while the static helpers return Default for both.
		/// </summary>
		public System.Byte charCode;
		public System.Byte[] subTag;
		public System.Byte[] data;
		public System.Byte[] size;
		public System.Byte[] orgSize;
		public System.Byte statusFlag;
		public System.Byte formatFlag;
		public System.Byte encryption;
		public System.Byte grouping;

		/// <summary>
		/// The string is encoded with Encoding.Default and charCode is 0, so GetString decodes it
		/// back with the same encoding.
		/// </summary>
		public ID3FrameItem(DDJContents.TagValue tv, System.Byte[] fid, System.String value)
		{
			frameID = fid;
			charCode = 0;
			data = System.Text.Encoding.Default.GetBytes(value);
			encryption = 0;
			formatFlag = 0;
			statusFlag = 0;
			tagValue = tv;
		}

		/// <summary>
		/// The array reference is stored without copying, so later changes the caller makes to
		/// value show through data.
		/// </summary>
		public ID3FrameItem(DDJContents.TagValue tv, System.Byte[] fid, System.Byte[] value)
		{
			frameID = fid;
			charCode = 0;
			data = value;
			encryption = 0;
			formatFlag = 0;
			statusFlag = 0;
			tagValue = tv;
		}

		/// <summary>
		/// data stays null here, so GetString, GetBytes with a range, and GetCharEncByCharCode
		/// throw until data is assigned.
		/// </summary>
		public ID3FrameItem()
		{
			tagValue = DDJContents.TagValue.TAG_NONE;
		}

		private void InitializeComponent()
		{
		}
		/// <summary>
		/// Decodes from start to the end of data. start must lie within 0..data.Length. For
		/// example, with charCode 1, six bytes and start 0, the result is three UTF-16LE
		/// characters.
		/// </summary>
		public System.String GetString(System.Int32 start)
		{
			switch (charCode)
			{
				case 0 :
					return System.Text.Encoding.Default.GetString(data, start, data.Length - start);

				case 1 :
					return System.Text.Encoding.Unicode.GetString(data, start, data.Length - start);

				case 2 :
					return System.Text.Encoding.BigEndianUnicode.GetString(data, start, data.Length - start);

				case 3 :
					return System.Text.Encoding.UTF8.GetString(data, start, data.Length - start);

				default :
					return System.Text.Encoding.GetEncoding("iso-8859-1").GetString(data, start, data.Length - start);
			}
		}
		public System.String GetString()
		{
			return GetString(0);
		}
		/// <summary>
		/// A length of 0 returns null, not an empty array. The count is clipped to the bytes left:
		/// with 10 bytes, start 8 and length 5, 8+5 exceeds 10, so 2 bytes are copied. start must
		/// not exceed data.Length.
		/// </summary>
		public System.Byte[] GetBytes(System.Int32 start, System.Int32 length)
		{
			if (length == 0)
				return null;
			System.Int32 count;
			if (data.Length < start + length)
				count = data.Length - start;
			else
				count = length;

			System.Byte[] buf = new System.Byte[count];
			System.Array.Copy(data, start, buf, 0, count);
			return buf;
		}
		public System.Byte[] GetBytes()
		{
			return data;
		}
		/// <summary>
		/// A null frame or an empty payload gives Default whatever charCode says.
		/// </summary>
		public static System.Text.Encoding GetCharEncByCharCode(DDJContents.ID3FrameItem fi)
		{
			if (fi == null)
				return System.Text.Encoding.Default;
			if (fi.data.Length == 0)
				return System.Text.Encoding.Default;

			switch (fi.charCode)
			{
				case 1 :
					return System.Text.Encoding.Unicode;

				case 2 :
					return System.Text.Encoding.BigEndianUnicode;

				case 3 :
					return System.Text.Encoding.UTF8;

				default :
					return System.Text.Encoding.Default;
			}
		}
		/// <summary>
		/// Encoding does not overload ==, so these are reference checks and only the shared static
		/// instances match. Any other encoding gives 0.
		/// </summary>
		public static System.Byte GetCharCodeByCharEnc(System.Text.Encoding enc)
		{
			if (enc == null)
				return 0;
			if (enc == System.Text.Encoding.Unicode)
				return 1;
			if (enc == System.Text.Encoding.BigEndianUnicode)
				return 2;
			if (enc == System.Text.Encoding.UTF8)
				return 3;
			return 0;
		}
		public static System.Boolean BytesComp(System.Byte[] a, System.String b, System.Int32 length)
		{
			return BytesComp(a, System.Text.Encoding.ASCII.GetBytes(b), length);
		}
		/// <summary>
		/// Prefix check on the first length bytes. A null array, or either array shorter than
		/// length, gives false. length 0 with two non-null arrays gives true.
		/// </summary>
		public static System.Boolean BytesComp(System.Byte[] a, System.Byte[] b, System.Int32 length)
		{
			if (a == null || b == null)
				return false;
			if (a.Length < length || b.Length < length)
				return false;
			for (System.Int32 i = 0; i < length; i++)
			{
				if (a[i] != b[i])
					return false;
			}
			return true;
		}
		public static System.Boolean BytesComp(System.Byte[] a, System.String b)
		{
			return BytesComp(a, System.Text.Encoding.ASCII.GetBytes(b));
		}
		/// <summary>
		/// Whole-array equality: the lengths must match exactly, so trailing padding makes arrays
		/// unequal.
		/// </summary>
		public static System.Boolean BytesComp(System.Byte[] a, System.Byte[] b)
		{
			if (a == null || b == null)
				return false;
			System.Int32 length = a.Length;
			if (length != b.Length)
				return false;
			for (System.Int32 i = 0; i < length; i++)
			{
				if (a[i] != b[i])
					return false;
			}
			return true;
		}
		/// <summary>
		/// Each id is matched against the whole array, in order, and the first match wins. "TIT2"
		/// matches only a 4-byte array, never a padded one. Unrecognized ids and null give
		/// TAG_NONE. TDRC maps to TAG_RECYEAR, kept apart from TAG_YEAR.
		/// </summary>
		public static DDJContents.TagValue FrameID(System.Byte[] fid)
		{
			System.String s;
			
			s = "NAME";
			if (BytesComp(fid, System.Text.Encoding.ASCII.GetBytes(s)))
				return DDJContents.TagValue.TAG_TITLE;
			
			s = "TT2";
			if (BytesComp(fid, System.Text.Encoding.ASCII.GetBytes(s)))
				return DDJContents.TagValue.TAG_TITLE;
			
			s = "TIT2";
			if (BytesComp(fid, System.Text.Encoding.ASCII.GetBytes(s)))
				return DDJContents.TagValue.TAG_TITLE;

			s = "ARTIST";
			if (BytesComp(fid, System.Text.Encoding.ASCII.GetBytes(s)))
				return DDJContents.TagValue.TAG_ARTIST;
			
			s = "TP1";
			if (BytesComp(fid, System.Text.Encoding.ASCII.GetBytes(s)))
				return DDJContents.TagValue.TAG_ARTIST;

			s = "TPE1";
			if (BytesComp(fid, System.Text.Encoding.ASCII.GetBytes(s)))
				return DDJContents.TagValue.TAG_ARTIST;

			s = "ALBUM";
			if (BytesComp(fid, System.Text.Encoding.ASCII.GetBytes(s)))
				return DDJContents.TagValue.TAG_ALBUM;
			
			s = "TAL";
			if (BytesComp(fid, System.Text.Encoding.ASCII.GetBytes(s)))
				return DDJContents.TagValue.TAG_ALBUM;
			
			s = "TALB";
			if (BytesComp(fid, System.Text.Encoding.ASCII.GetBytes(s)))
				return DDJContents.TagValue.TAG_ALBUM;

			s = "GENRE";
			if (BytesComp(fid, System.Text.Encoding.ASCII.GetBytes(s)))
				return DDJContents.TagValue.TAG_GENRE;
			
			s = "TCO";
			if (BytesComp(fid, System.Text.Encoding.ASCII.GetBytes(s)))
				return DDJContents.TagValue.TAG_GENRE;
			
			if (BytesComp(fid, "TCON"))
				return DDJContents.TagValue.TAG_GENRE;

			if (BytesComp(fid, "YEAR"))
				return DDJContents.TagValue.TAG_YEAR;
			
			if (BytesComp(fid, "TYE"))
				return DDJContents.TagValue.TAG_YEAR;
			
			if (BytesComp(fid, "TYER"))
				return DDJContents.TagValue.TAG_YEAR;
			
			if (BytesComp(fid, "TDRC"))
				return DDJContents.TagValue.TAG_RECYEAR;

			if (BytesComp(fid, "TBP"))
				return DDJContents.TagValue.TAG_BPM;
			
			if (BytesComp(fid, "TBPM"))
				return DDJContents.TagValue.TAG_BPM;

			if (BytesComp(fid, "TRACK"))
				return DDJContents.TagValue.TAG_TRACK;
			
			if (BytesComp(fid, "TRK"))
				return DDJContents.TagValue.TAG_TRACK;

			if (BytesComp(fid, "TRCK"))
				return DDJContents.TagValue.TAG_TRACK;

			if (BytesComp(fid, "COMMENT"))
				return DDJContents.TagValue.TAG_COMMENT;
			
			if (BytesComp(fid, "COM"))
				return DDJContents.TagValue.TAG_COMMENT;
			
			if (BytesComp(fid, "COMM"))
				return DDJContents.TagValue.TAG_COMMENT;

			if (BytesComp(fid, "AENCORD"))
				return DDJContents.TagValue.TAG_AENC;
			
			if (BytesComp(fid, "CRA"))
				return DDJContents.TagValue.TAG_AENC;
			
			if (BytesComp(fid, "AENC"))
				return DDJContents.TagValue.TAG_AENC;

			return DDJContents.TagValue.TAG_NONE;
		}
		/// <summary>
		/// Exact 8-byte matches. The first two entries are arrays whose last byte is zero, and the
		/// rest are 8-character ASCII strings. Anything else gives TAG_NONE.
		/// </summary>
		public static DDJContents.TagValue SubTag(System.Byte[] st)
		{
			System.Byte[] dv = {0x44, 0x44, 0x4A, 0x2F,
								0x56, 0x45, 0x52, 0x0};
			if (BytesComp(st, dv))
				return DDJContents.TagValue.TAG_VERINFO;

			System.Byte[] du = {0x44, 0x44, 0x4A, 0x2F,
								0x44, 0x55, 0x52, 0x0};
			if (BytesComp(st, du))
				return DDJContents.TagValue.TAG_DURATION;

			System.String s = "DDJ/L1AT";
			if (BytesComp(st, System.Text.Encoding.ASCII.GetBytes(s)))
				return DDJContents.TagValue.TAG_A1TIME;
			
			s = "DDJ/L2AT";
			if (BytesComp(st, System.Text.Encoding.ASCII.GetBytes(s)))
				return DDJContents.TagValue.TAG_A2TIME;

			s = "DDJ/L1BT";
			if (BytesComp(st, System.Text.Encoding.ASCII.GetBytes(s)))
				return DDJContents.TagValue.TAG_B1TIME;

			s = "DDJ/L2BT";
			if (BytesComp(st, System.Text.Encoding.ASCII.GetBytes(s)))
				return DDJContents.TagValue.TAG_B2TIME;

			s = "DDJ/CUET";
			if (BytesComp(st, System.Text.Encoding.ASCII.GetBytes(s)))
				return DDJContents.TagValue.TAG_CUETIME;

			s = "DDJ/L1AP";
			if (BytesComp(st, System.Text.Encoding.ASCII.GetBytes(s)))
				return DDJContents.TagValue.TAG_PBPMA1;

			s = "DDJ/L2AP";
			if (BytesComp(st, System.Text.Encoding.ASCII.GetBytes(s)))
				return DDJContents.TagValue.TAG_PBPMA2;

			s = "DDJ/STUP";
			if (BytesComp(st, System.Text.Encoding.ASCII.GetBytes(s)))
				return DDJContents.TagValue.TAG_SETUPINFO;

			return DDJContents.TagValue.TAG_NONE;
		}
		/// <summary>
		/// Same mapping as GetCharEncByCharCode but taken from a plain integer, with no null or
		/// empty-payload checks.
		/// </summary>
		public static System.Text.Encoding GetEncByCharCode(System.Int32 charCode)
		{
			switch (charCode)
			{
				case 1 :
					return System.Text.Encoding.Unicode;

				case 2 :
					return System.Text.Encoding.BigEndianUnicode;

				case 3 :
					return System.Text.Encoding.UTF8;
			}
			return System.Text.Encoding.Default;
		}
		protected virtual void Dispose(System.Boolean disposing)
		{
		}
		/// <summary>
		/// Standard dispose pattern: the virtual overload is empty, and SuppressFinalize skips
		/// finalization for this instance.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}
