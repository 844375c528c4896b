/*
 * Reads and writes fixed-layout binary records. MTItem holds a duration and ten 16-bit IDs.
 * IDStrItem and StrItem hold fixed-width byte strings tied to a master ID. Each Load reads the
 * fields from a BinaryReader, passing the integers through Endian.Convert. Each Save writes the
 * same layout to a BufferedStream. Both return an additive checksum built from the fields. The
 * string records also derive a comparison string when loaded, and CompareTo sorts by that string.
 */
using System;
using System.IO;
using System.Text;
using System.Security;

using BrameVo;
using DDJString;
using DDJContents;

namespace DDJDatabase
{
	public class MTItem : IDisposable
	{
		public uint duration;

		public ushort fileNameID;
		public ushort pathNameID;
		public ushort fileFormatID;

		public ushort musicNameID;
		public ushort artistID;
		public ushort albumID;

		public ushort musicGenreID;
		public ushort recYearID;
		public ushort bpmID;

		public ushort reserved;

		/// <summary>
		/// Calling Delete puts a new item in the same state as a deleted one: every ID at its
		/// maximum value and reserved at 0.
		/// </summary>
		public MTItem()
		{
			Delete();
		}

		private void ReleaseResources()
		{

		}

		/// <summary>
		/// Reads 24 bytes: a 4-byte duration, then ten 16-bit fields in declaration order, with
		/// reserved last. The return value is the checksum of the fields just read.
		/// </summary>
		public uint Load(BinaryReader _br)
		{
			this.duration = (uint)Endian.Convert(_br.ReadInt32());
			this.fileNameID = (UInt16)Endian.Convert(_br.ReadInt16());
			this.pathNameID = (UInt16)Endian.Convert(_br.ReadInt16());
			this.fileFormatID = (UInt16)Endian.Convert(_br.ReadInt16());


			this.musicNameID = (UInt16)Endian.Convert(_br.ReadInt16());
			this.artistID = (UInt16)Endian.Convert(_br.ReadInt16());
			this.albumID = (UInt16)Endian.Convert(_br.ReadInt16());


			this.musicGenreID = (UInt16)Endian.Convert(_br.ReadInt16());
			this.recYearID = (UInt16)Endian.Convert(_br.ReadInt16());
			this.bpmID = (UInt16)Endian.Convert(_br.ReadInt16());


			this.reserved = (UInt16)Endian.Convert(_br.ReadInt16());

			return this.CreateCheckSum();
		}

		/// <summary>
		/// The byte arrays are built in reverse order, but that order has no effect. What matters
		/// is the write order below, which must match the read order in Load so a saved record
		/// loads back field for field.
		/// </summary>
		public uint Save(BufferedStream _bs)
		{
			byte[] reserved = BrameVo.Convert.ToUCA(Endian.Convert(this.reserved));

			byte[] bpmID = BrameVo.Convert.ToUCA(Endian.Convert(this.bpmID));
			byte[] recYearID = BrameVo.Convert.ToUCA(Endian.Convert(this.recYearID));
			byte[] musicGenreID = BrameVo.Convert.ToUCA(Endian.Convert(this.musicGenreID));

			byte[] albumID = BrameVo.Convert.ToUCA(Endian.Convert(this.albumID));
			byte[] artistID = BrameVo.Convert.ToUCA(Endian.Convert(this.artistID));
			byte[] musicNameID = BrameVo.Convert.ToUCA(Endian.Convert(this.musicNameID));

			byte[] fileFormatID = BrameVo.Convert.ToUCA(Endian.Convert(this.fileFormatID));
			byte[] pathNameID = BrameVo.Convert.ToUCA(Endian.Convert(this.pathNameID));
			byte[] fileNameID = BrameVo.Convert.ToUCA(Endian.Convert(this.fileNameID));

			byte[] duration = BrameVo.Convert.ToUCA(Endian.Convert(this.duration));

			_bs.Write(duration, 0, duration.Length);

			_bs.Write(fileNameID, 0, fileNameID.Length);
			_bs.Write(pathNameID, 0, pathNameID.Length);
			_bs.Write(fileFormatID, 0, fileFormatID.Length);

			_bs.Write(musicNameID, 0, musicNameID.Length);
			_bs.Write(artistID, 0, artistID.Length);
			_bs.Write(albumID, 0, albumID.Length);

			_bs.Write(musicGenreID, 0, musicGenreID.Length);
			_bs.Write(recYearID, 0, recYearID.Length);
			_bs.Write(bpmID, 0, bpmID.Length);

			_bs.Write(reserved, 0, reserved.Length);

			return CreateCheckSum();
		}

		/// <summary>
		/// Every ID is set to its maximum, not zero. So a deleted item's checksum starts from
		/// uint.MaxValue and wraps around in the additions of CreateCheckSum.
		/// </summary>
		public void Delete()
		{
			this.duration = uint.MaxValue;
			this.fileFormatID = ushort.MaxValue;

			this.pathNameID = ushort.MaxValue;
			this.fileNameID = ushort.MaxValue;

			this.albumID = ushort.MaxValue;
			this.artistID = ushort.MaxValue;
			this.musicNameID = ushort.MaxValue;

			this.recYearID = ushort.MaxValue;
			this.musicGenreID = ushort.MaxValue;
			this.bpmID = ushort.MaxValue;

			this.reserved = 0;
		}

		/// <summary>
		/// The ten 16-bit fields are paired in declaration order into five CheckSum calls. The uint
		/// sum wraps on overflow in the default unchecked context.
		/// </summary>
		private uint CreateCheckSum()
		{
			uint returnValue = this.duration;

			returnValue += CheckSum.CreateCheckSum(this.fileNameID, this.pathNameID);
			returnValue += CheckSum.CreateCheckSum(this.fileFormatID, this.musicNameID);

			returnValue += CheckSum.CreateCheckSum(this.artistID, this.albumID);
			returnValue += CheckSum.CreateCheckSum(this.musicGenreID, this.recYearID);

			returnValue += CheckSum.CreateCheckSum(this.bpmID, this.reserved);

			return returnValue;
		}

		protected virtual void Dispose(bool _disposing)
		{
			if (_disposing)
			{
				ReleaseResources();
			}
		}

		public void Dispose()
		{

			Dispose(true);

			GC.SuppressFinalize(this);
		}
	}

	public class IDStrItem : IComparable<IDStrItem>, IDisposable
	{
		public int masterID;

		public ByteString strItem;
		public ByteString compStrItem;

		public ByteString shortFilename;

		public int strLenMax;

		/// <summary>
		/// masterID starts at -1. shortFilename is sized 13 so it can hold the 12 bytes read for
		/// 68-wide records.
		/// </summary>
		public IDStrItem(int _strLenMax)
		{
			this.masterID = -1;
			this.strLenMax = _strLenMax;

			this.strItem = new ByteString((uint)_strLenMax);
			this.compStrItem = new ByteString((uint)this.strLenMax);
			this.shortFilename = new ByteString(13);
		}

		private void ReleaseResources()
		{

		}

		/// <summary>
		/// Reads a 4-byte master ID and strLenMax string bytes, plus 12 short-filename bytes only
		/// when strLenMax is 68. For example, a width of 68 consumes 4 + 68 + 12 = 84 bytes.
		/// </summary>
		public uint Load(BinaryReader _br)
		{
			int i;
			byte[] tmpByteArray = new byte[this.strLenMax];

			this.masterID = Endian.Convert(_br.ReadInt32());

			for (i = 0; i < this.strLenMax; i++)
			{
				tmpByteArray[i] = _br.ReadByte();
			}

			this.strItem = new ByteString((uint)this.strLenMax);
			this.strItem.SetStringEx(tmpByteArray, (uint)this.strLenMax);

			this.compStrItem = new ByteString((uint)this.strLenMax);
			// compStrItem is derived from the raw string here and is never written by Save.
			// CompareTo depends on it being rebuilt on every load.
			this.compStrItem.SetString(StrCompareItem.CreateCompareString(this.strItem, this.strLenMax));


			if (this.strLenMax == 68)
			{
				// Reuses the first 12 slots of the string buffer for the short filename instead of
				// allocating a new array.
				for (i = 0; i < 12; i++)
				{
					tmpByteArray[i] = _br.ReadByte();
				}

				this.shortFilename = new ByteString(13);
				this.shortFilename.SetStringEx(tmpByteArray, 13);
			}

			// A masterID of -1 becomes 0xFFFFFFFF here, so the checksum sum wraps.
			uint result = (uint)masterID;

			result += CheckSum.CreateCheckSum(this.strItem.GetByteString(), this.strLenMax - 1);
			// This term is added even when no short filename was read. In that case it covers
			// whatever shortFilename already holds.
			result += CheckSum.CreateCheckSum(this.shortFilename.GetByteString(), 12);

			return result;
		}

		public uint Save(BufferedStream _bs)
		{
			int i;

			byte[] strMByteArray = this.strItem.GetByteString();
			byte[] strFByteArray = this.shortFilename.GetByteString();

			byte[] masterIDByteArray = BrameVo.Convert.ToUCA(Endian.Convert(this.masterID));

			_bs.Write(masterIDByteArray, 0, masterIDByteArray.Length);

			// Writes at most strLenMax - 1 string bytes and pads shorter strings with zeros.
			// Longer strings are cut at that width.
			for (i = 0; i < this.strLenMax - 1; i++)
			{
				if (i < strMByteArray.Length)
				{
					_bs.WriteByte(strMByteArray[i]);
				}
				else
				{
					_bs.WriteByte(0);
				}
			}

			// This forced final zero makes the string field exactly strLenMax bytes, matching what
			// Load reads, and always zero-terminated on disk.
			_bs.WriteByte(0);

			if (this.strLenMax == 68)
			{
				for (i = 0; i < 12; i++)
				{
					if (i < strFByteArray.Length)
					{
						_bs.WriteByte(strFByteArray[i]);
					}
					else
					{
						_bs.WriteByte(0);
					}
				}
			}

			uint result = (uint)this.masterID;
			result += CheckSum.CreateCheckSum(this.strItem.GetByteString(), this.strLenMax - 1);

			result += CheckSum.CreateCheckSum(this.shortFilename.GetByteString(), 12);

			return result;
		}

		public virtual int CompareTo(IDStrItem _other)
		{
			int plus = 1;

			// If either raw string is empty, the comparison result is negated, which reverses the
			// usual order for that pair.
			if (this.strItem.IsNullOrEmpty() || _other.strItem.IsNullOrEmpty())
			{
				plus = -1;
			}

			int result = this.compStrItem.CompareTo(_other.compStrItem);

			if (result != 0)
			{
				return result * plus;
			}

			// Equal comparison strings fall back to masterID, so CompareTo returns 0 only when
			// both the string and the ID match.
			return (this.masterID).CompareTo(_other.masterID);
		}

		/// <summary>
		/// Computes the same sum that Load and Save return: the master ID plus the checksums of the
		/// string and the 12-byte short filename.
		/// </summary>
		private uint CreateCheckSum()
		{
			uint result = (uint)this.masterID;

			result += CheckSum.CreateCheckSum(this.strItem.GetByteString(), this.strLenMax - 1);
			result += CheckSum.CreateCheckSum(this.shortFilename.GetByteString(), 12);

			return result;
		}

		protected virtual void Dispose(bool _disposing)
		{
			if (_disposing)
			{
				ReleaseResources();
			}
		}

		public void Dispose()
		{

			Dispose(true);

			GC.SuppressFinalize(this);
		}
	}

	public class StrItem : IComparable<StrItem>, IDisposable
	{
		public ByteString strItem;
		public ByteString compStrItem;

		public byte reserved;

		public int masterID;

		public int strLenMax;

		/// <summary>
		/// masterID is not set here, so it keeps the default 0 until Load runs.
		/// </summary>
		public StrItem(int _strLenMax)
		{
			this.strLenMax = _strLenMax;

			this.strItem = new ByteString((uint)_strLenMax);
			this.compStrItem = new ByteString((uint)this.strLenMax);
		}

		private void ReleaseResources()
		{

		}

		/// <summary>
		/// The layout differs from IDStrItem: strLenMax string bytes first, then one reserved byte,
		/// then a 4-byte master ID. For example, a width of 32 consumes 37 bytes.
		/// </summary>
		public uint Load(BinaryReader _br)
		{
			int i;
			ByteString byteStr;

			byte[] tmpByteArray = new byte[this.strLenMax];

			for (i = 0; i < this.strLenMax; i++)
			{
				tmpByteArray[i] = _br.ReadByte();
			}

			byteStr = new ByteString((uint)this.strLenMax);

			this.strItem = byteStr;

			byteStr.SetStringEx(tmpByteArray, (uint)this.strLenMax);

			this.compStrItem = new ByteString((uint)this.strLenMax);

			this.compStrItem.SetString(StrCompareItem.CreateCompareString(this.strItem, this.strLenMax));

			reserved = _br.ReadByte();
			masterID = Endian.Convert(_br.ReadInt32());

			uint crc = CheckSum.CreateCheckSum(this.strItem.GetByteString(), this.strLenMax - 1);

			// reserved and masterID are added as ints before the cast. For example, reserved 0 and
			// masterID 5 give 5 plus the string checksum.
			return (uint)(this.reserved + this.masterID) + crc;
		}

		public uint Save(BufferedStream _bs)
		{
			int i;
			byte[] name = this.strItem.GetByteString();

			for (i = 0; i < this.strLenMax - 1; i++)
			{
				if (i < name.Length)
				{
					_bs.WriteByte(name[i]);
				}
				else
				{
					_bs.WriteByte(0);
				}
			}

			// Pads the string field to strLenMax bytes with a final zero, so the reserved byte and
			// master ID land where Load expects them.
			_bs.WriteByte(0);

			_bs.WriteByte(this.reserved);

			byte[] masterIDBytes = BrameVo.Convert.ToUCA(Endian.Convert(this.masterID));

			_bs.Write(masterIDBytes, 0, masterIDBytes.Length);

			uint result = CheckSum.CreateCheckSum(this.strItem.GetByteString(), this.strLenMax - 1);

			return (uint)(this.reserved + this.masterID) + result;
		}

		/// <summary>
		/// This uses the same empty-string sign flip as IDStrItem but has no masterID tie-break, so
		/// two items with equal comparison strings compare as 0.
		/// </summary>
		public virtual int CompareTo(StrItem _other)
		{
			int plus = 1;

			if (this.strItem.IsNullOrEmpty() || _other.strItem.IsNullOrEmpty())
			{
				plus = -1;
			}

			return this.compStrItem.CompareTo(_other.compStrItem) * plus;
		}

		/// <summary>
		/// Matches the value returned by Load and Save: reserved plus masterID plus the string
		/// checksum over strLenMax - 1 bytes.
		/// </summary>
		private uint CreateCheckSum()
		{
			uint result = CheckSum.CreateCheckSum(this.strItem.GetByteString(), this.strLenMax - 1);

			return (uint)(this.reserved + this.masterID) + result;
		}

		protected virtual void Dispose(bool _disposing)
		{
			if (_disposing)
			{
				ReleaseResources();
			}
		}

		public void Dispose()
		{

			Dispose(true);

			GC.SuppressFinalize(this);
		}
	}
}
