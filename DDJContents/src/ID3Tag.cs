using System;
using DDJString;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

namespace DDJContents
{
	public class ID3Tag : IDisposable
	{
		// Fields
		private byte version;
		private byte flag;
		private ID3FrameList id3FrameList = null;
		private bool doUnsynchronisation = false;
		private int frameSize = 0;
		private bool AEnc = false;

		// Methods
		public ID3Tag(string filePath)       //file、URL、ローカルファイル等の生存確認は行っていない
		{
			if( !this.LoadV2(filePath) )
			{
				this.LoadV1(filePath);
			}
		}
	
		public ID3Tag()
		{
			this.id3FrameList = null;
			this.doUnsynchronisation = false;
			this.frameSize = 0;
			this.AEnc = false;
		}

		private void dx()
		{
		}

		// 判定に必要なフォーマットを4バイト程度に抑え、断定している。
		// → 汎用性がなくなっている
		public bool Load(BinaryReader br)
		{
			if (br == null)
			{
				return false;
			}
			if ((br.BaseStream.Length - br.BaseStream.Position) < 4L)
			{
				return false;
			}
			byte[] buffer = br.ReadBytes(3);
			if ((((buffer[0] == 0x49) && (buffer[1] == 0x44)) && (buffer[2] == 0x33)))
			{
				this.LoadV2(br);
				return true;
			}
			if ((((buffer[0] == 0x54) && (buffer[1] == 0x41)) && (buffer[2] == 0x47)))
			{
				this.LoadV1(br);
				return true;
			}
			if (br.BaseStream.Length > 128L)
			{
				br.BaseStream.Position = br.BaseStream.Length - 128L;
				buffer = br.ReadBytes(3);
				if ((((buffer[0] == 0x54) && (buffer[1] == 0x41)) && (buffer[2] == 0x47)))
				{
					this.LoadV1(br);
					return true;
				}
			}
			return false;
		}

		public bool Load(string filePath)
		{
			if (this.LoadV2(filePath))
			{
				return true;
			}
			return this.LoadV1(filePath);
		}

		public ByteString GetData(TagValue tagValue, Encoding enc)
		{
			ByteString ret = new ByteString();
			ID3FrameItem frame;
			if (enc != null){
				ret.Encoding = enc;
			}
			if (id3FrameList == null){
				return ret;
			}
			if (id3FrameList.Count == 0){
				return ret;                
			}
			for (int i = 0; i < id3FrameList.Count; i++)
			{
				frame = this.id3FrameList[i];
				if (frame.tagValue == tagValue)
				{
					ret.SetString(frame.data);
					return ret;
				}
			}
			return ret;
		}

		public ByteString GetData(TagValue tagValue)
		{
			ByteString ret = new ByteString();
			ID3FrameItem frame;
			if (id3FrameList == null)
			{
				return ret;
			}
			if (id3FrameList.Count == 0)
			{
				return ret;
			}
			for (int i = 0; i < id3FrameList.Count; i++)
			{
				frame = this.id3FrameList[i];
				if (frame.tagValue == tagValue)
				{
					ret.SetString(frame.data);
					return ret;
				}
			}
			return ret;
		}

		public void SetData(TagValue tagValue, ByteString value)
		{
			int index;
			ID3FrameItem item;
			byte[] subTag;
			ID3FrameItem newItem;
			byte[] frameID;
			if (id3FrameList == null)
			{
				return;
			}
			for (index = 0; index < id3FrameList.Count; index++)
			{
				if (this.id3FrameList[index].tagValue == tagValue)
				{
					this.id3FrameList[index].data = value.GetByteString();
					return;
				}
			}
			frameID = this.id3FrameList.TagToFrameID(tagValue);
			if (frameID != null)
			{
				newItem = new ID3FrameItem(tagValue, frameID, value.GetByteString());
				newItem.frameIndex = (uint)this.id3FrameList.Count;
				this.id3FrameList.Add(newItem);
			}
			subTag = this.id3FrameList.TagToSubTag(tagValue);
			if (subTag != null)
			{
				item = new ID3FrameItem(tagValue, this.id3FrameList.TagToFrameID(TagValue.TAG_EXTEND), value.GetByteString());
				item.frameIndex = (uint)this.id3FrameList.Count;
				item.subTag = subTag;
				this.id3FrameList.Add(item);
			}
		}

		public void SetData(TagValue tagValue, string value)
		{
			int index;
			ID3FrameItem item;
			byte[] subTag;
			ID3FrameItem newItem;
			byte[] frameID;
			if (id3FrameList != null)
			{
				for (index = 0; index < id3FrameList.Count; index++)
				{
                    item = this.id3FrameList[index];
					if (item.tagValue == tagValue)
					{
						Encoding encoding = ID3FrameItem.GetCharEncByCharCode(item);
						if (value == "")
						{
							item.data = null;
						}
						else
						{
							item.data = encoding.GetBytes(value);
						}
						return;
					}
				}
				frameID = this.id3FrameList.TagToFrameID(tagValue);
                if (frameID != null)
                {
                    newItem = new ID3FrameItem(tagValue, frameID, value);
                    newItem.frameIndex = (uint)this.id3FrameList.Count;
                    this.id3FrameList.Add(newItem);
                }
                else
                {
                    subTag = this.id3FrameList.TagToSubTag(tagValue);
				    if (subTag != null){
					    item = new ID3FrameItem(tagValue, this.id3FrameList.TagToFrameID(TagValue.TAG_EXTEND), value);
					    item.frameIndex = (uint)this.id3FrameList.Count;
					    item.subTag = subTag;
					    this.id3FrameList.Add(item);
				    }
                }
			}
		}

		public byte[] GetBuffer()
		{
		    byte[] data = new byte[] { 0x49, 0x44, 0x33, (byte)this.id3FrameList.minorVer, 0, 0, 0, 0, 0, 0 };
		    for (int i = 0; i < this.id3FrameList.Count; i++)
		    {
				byte[] b = this.id3FrameList.GetItemBuffer(i);
				if (b != null)
				{
					byte[] joined;
					int length = data.Length;
					joined = new byte[b.Length + length];
					Array.Copy(data, 0, joined, 0, length);
					Array.Copy(b, 0, joined, data.Length, b.Length);
					data = joined;
				}
			}
			Array.Copy(UInt32ToSynchsafe4((uint)(data.Length - 10)), 0, data, 6, 4);
			return data;
		}
		
		public byte GetCharCode(TagValue tagValue)
		{
			int index;
			ID3FrameItem frameItem;
			for (index = 0; index < id3FrameList.Count; index++)
			{
				frameItem = this.id3FrameList[index];
				if (frameItem.tagValue == tagValue)
				{
					return frameItem.charCode;
				}
			}
			return 0xff;
		}

		public void SetCharCode(TagValue tagValue, byte charCode)
		{
			ID3FrameItem frameItem;
			int index;
			for (index = 0; index < id3FrameList.Count; index++)
			{
				frameItem = this.id3FrameList[index];
				if (frameItem.tagValue == tagValue)
				{
					frameItem.charCode = charCode;
					break;
				}
			}
		}

		public int GetMajorVer()
		{
			return id3FrameList.majorVer;
		}

		public int GetMinorVer()
		{
			return id3FrameList.minorVer;
		}

		public int GetRevision()
		{
			return id3FrameList.revision;
		}

		public ID3FrameItem Get(TagValue tagValue)
		{
			int index;
			if (id3FrameList == null)
			{
				return null;
			}
			for (index = 0; index < id3FrameList.Count; index++)
			{
				if (this.id3FrameList[index].tagValue == tagValue)
				{
					return this.id3FrameList[index];
				}
			}
			return null;
		}

		public void CreateTag(int majVer, int minVer, int rev)
		{
			doUnsynchronisation = false;
			frameSize = 0;
			version = (byte)minVer;
			if (this.id3FrameList != null)
			{
				this.id3FrameList.Clear();
			}
			this.id3FrameList = new ID3FrameList(majVer, minVer, rev);
		}

		//正常な場合は true を、
		//エラーの場合は false を返す。
		public static bool AnalysisID3TagV1(BinaryReader br)
		{
			if (br == null)
			{
				return false;
			}
			if (br.BaseStream.Length < 128L)
			{
				return false;
			}
			br.BaseStream.Position = br.BaseStream.Length - 128L;
			try
			{
				byte[] buffer = br.ReadBytes(3);
				if ((((buffer[0] == 0x54) && (buffer[1] == 0x41)) && (buffer[2] == 0x47)))
				{
					return true;
				}
			}
			catch (Exception e)
			{
				ExceptionTrace.WriteID3TagError(e, ("DDJContets.dll"+" [ID3Tag::AnalysisID3TagV1]"));
			}
			return false;
		}

        public static bool AnalysisID3Tag(BinaryReader br, ref long start)
        {
			if (br == null)
			{
				return false;
			}
			if (br.BaseStream.Position != 0)
			{
				br.BaseStream.Position = 0;
			}
			byte[] buffer;
			bool ret = false;
			start = 0;
			try
			{
				while ((br.BaseStream.Length - br.BaseStream.Position) > 10)
				{
					buffer = br.ReadBytes(3);
					if ((((buffer[0] != 0x49) || (buffer[1] != 0x44)) || (buffer[2] != 0x33)))
					{
						break;
					}
					br.BaseStream.Position += 3L;
					uint tagSize = Synchsafe4ToUInt32(br.ReadBytes(4));
					start += tagSize + 10;					// +10 -> Tag HEADER
					br.BaseStream.Position = start;		//+ Size -> Tag data

					//1個でも発見したら true
					ret = true;
				}
				return ret;
			}
			catch (Exception e)
			{
				ExceptionTrace.WriteID3TagError(e, ("DDJContets.dll"+" [ID3Tag::AnalysisID3Tag]"));
			}
			finally
			{
				br.BaseStream.Position = 0L;
			}
			return false;
		}

		private void LoadV1(BinaryReader br)
		{
			byte[] title = br.ReadBytes(30);
			byte[] artist = br.ReadBytes(30);
			byte[] album = br.ReadBytes(30);
			byte[] year = br.ReadBytes(4);
			byte[] comment = br.ReadBytes(30);
			if (((comment[28] == 0) && (comment[0x1d] != 0)))
			{
				string name;
				byte[] field;

				this.version = 1;
				this.id3FrameList = new ID3FrameList(1, 1, 0);
				
				name = "NAME";
				this.SetTagV1(Encoding.ASCII.GetBytes(name), TagValue.TAG_TITLE, title);

				name = "ARTIST";
				this.SetTagV1(Encoding.ASCII.GetBytes(name), TagValue.TAG_ARTIST, artist);

				name = "ALBUM";
				this.SetTagV1(Encoding.ASCII.GetBytes(name), TagValue.TAG_ALBUM, album);
				
				name = "YEAR";
				this.SetTagV1(Encoding.ASCII.GetBytes(name), TagValue.TAG_YEAR, year);

				field = new byte[0x1c];
				Array.Copy(comment, 0, field, 0, 0x1c);
				name = "COMMENT";
				this.SetTagV1(Encoding.ASCII.GetBytes(name), TagValue.TAG_COMMENT, field);

                field = new byte[1];
				Array.Copy(comment, 29, field, 0, 1);
				name = "TRACK";
				this.SetTagV1(Encoding.ASCII.GetBytes(name), TagValue.TAG_TRACK, field);

				field = br.ReadBytes(1);
				name = "GENRE";
				this.SetTagV1(Encoding.ASCII.GetBytes(name), TagValue.TAG_GENRE, field);
			}
			else
			{
			    string name;

				this.version = 0;
				this.id3FrameList = new ID3FrameList(1, 0, 0);

				
			    name = "NAME";
				this.SetTagV1(Encoding.ASCII.GetBytes(name), TagValue.TAG_TITLE, title);
			
				name = "ARTIST";
				this.SetTagV1(Encoding.ASCII.GetBytes(name), TagValue.TAG_ARTIST, artist);
				
				name = "ALBUM";
				this.SetTagV1(Encoding.ASCII.GetBytes(name), TagValue.TAG_ALBUM, album);
			
				name = "YEAR";
				this.SetTagV1(Encoding.ASCII.GetBytes(name), TagValue.TAG_YEAR, year);
				
				name = "COMMENT";
				this.SetTagV1(Encoding.ASCII.GetBytes(name), TagValue.TAG_COMMENT, comment);
				name = "GENRE";
				this.SetTagV1(Encoding.ASCII.GetBytes(name), TagValue.TAG_GENRE, br.ReadBytes(1));
			}
		}
		public bool LoadV1(string filePath)
		{
			FileStream file = File.OpenRead(filePath);			
			BinaryReader br;
			br = new BinaryReader(file);
			try
			{
			    if (br != null)
			    {
			        long length = br.BaseStream.Length;
                    if (length < 128) return false;
                    br.BaseStream.Position = length - 128;

                    if (br.ReadByte() != 0x54) return false;
                    if (br.ReadByte() != 0x41) return false;
                    if (br.ReadByte() != 0x47) return false;

                    this.LoadV1(br);

                    return true;
			    }
            }
			catch(Exception e)
			{
				ExceptionTrace.WriteID3TagError(e, ("DDJContets.dll"+" [ID3Tag::LoadV1]"));
			}
		    finally
		    {
		        file.Close();
		    }
            return false;
		}

		private void SetTagV1(byte[] frameID, TagValue tagValue, byte[] frameData)
		{
			if (frameData.GetLength(0) == 0) return;

			ID3FrameItem item = new ID3FrameItem();
			item.frameIndex = (uint)this.id3FrameList.Count;
			item.frameID = frameID;
			item.statusFlag = 0;
			item.formatFlag = 0;
			item.encryption = 0;
			item.grouping = 0;
            item.charCode = 0;

			byte[] data = new byte[frameData.Length + 1];
			item.data = data;
			Array.Copy(frameData, 0, data, 0, frameData.Length);

			data[data.Length - 1] = 0;
			
			item.size = UInt32ToSynchsafe4((uint)(item.data.Length + 1));
			
			item.tagValue = tagValue;
			this.id3FrameList.Add(item);
		}
		
		private void LoadV2(BinaryReader br)
		{
			byte headCode;

			// バージョン
			byte majVer = br.ReadByte();
			headCode = br.ReadByte();
			if (majVer == 2)
			{
				this.version = 2;
			}
			else if (majVer == 3)
			{
				if (headCode == 0)
				{
					this.version = 3;
				}
				else if (headCode == 1)
				{
					this.version = 4;
				}
			}
			else if (majVer == 4)
			{
				this.version = 4;
			}
            this.id3FrameList = new ID3FrameList(2, version, headCode);

			//tagBlockFlag
			this.flag = br.ReadByte();
			// '-Tag ID(3 byte)、バージョン(2 byte)、サイズ72R(4 byte)、ヘッダ部(10 byte)
			uint tagSize = Synchsafe4ToUInt32(br.ReadBytes(4));
			this.SetTagV2(br.ReadBytes((int)tagSize));

			byte Enc = 0;
			if (Get(TagValue.TAG_AENC)!=null)
			{
				Enc = 1;
			}
			AEnc = Enc != 0;
		}

		private bool LoadV2(string filePath)
		{
			FileStream file;
			BinaryReader br;
			file = File.OpenRead(filePath);
			br = new BinaryReader(file);
			try
			{
				if (br == null)
				{
					return false;
				}
				// '-Tag ID(3 byte)、バージョン(2 byte)、サイズ72R(4 byte)、ヘッダ部(10 byte)
				if ((br.BaseStream.Length - br.BaseStream.Position) < 10L)
				{
					return false;
				}
				byte[] buffer = br.ReadBytes(3);
				if ((((buffer[0] != 0x49) || (buffer[1] != 0x44)) || (buffer[2] != 0x33)))
				{
					return false;
				}
				this.LoadV2(br);
				return true;
            }
            catch (Exception e)
            {
				string errmes;
				errmes = ("DDJContets.dll"+" [ID3Tag::LoadV2]\n");
				errmes = errmes + ("FileName = ");
				errmes = errmes + (filePath);
				ExceptionTrace.WriteID3TagError(e, errmes);
			}
            finally
            {
                file.Close();
            }
            return false;
        }

		// headerのサイズ故の例外処理はあるけど、バッファ容量不足に対する考慮はしていない。
		private void SetTagV2(byte[] buffer)
		{
			ID3FrameItem item;
			ushort errFlag = 0;

            uint[] arraySubTag = new uint[] { 3, 0, 3, 4, 4 };

			string extTag;
            string[] arrayExtTag = new string[] { "TXX", "", "TXX", "TXXX", "TXXX" };

			uint bufferSize;
			uint readSize, i;
			byte[] tempBuffer;
			byte[] tmpsubTag;
			byte[] tmpPtr;
			uint headersize = 0;

			uint sizeOfDataFile = 0;

			try
			{
				if ((byte)(this.flag & 0x80) != 0)
				{
					bufferSize = DecodeUnsynchronisation(buffer);
				}
				else
				{
					bufferSize = (uint)(buffer.Length);
				}
				if ((byte)(this.flag & 0x40) != 0)
				{
					tempBuffer = new byte[arraySubTag[this.version]];
					for (i = 0; i < arraySubTag[this.version]; i++)
					{
						tempBuffer[i] = buffer[headersize];
						headersize++;
					}
					// v2.4 はサイズ自身を含む synchsafe
					headersize = (this.version == 4) ? SynchsafeToUInt32(tempBuffer, 4) : BytesToUInt32(tempBuffer, (int)(arraySubTag[this.version])) + headersize;
				}
				while (headersize < bufferSize && buffer[headersize] != (byte)0 /*TOKEN_PADDING*/)
				{
					item = new ID3FrameItem();
					item.frameID = new byte[arraySubTag[this.version]];
					item.size = new byte[arraySubTag[this.version]];
					item.frameIndex = (uint)this.id3FrameList.Count;
					for (i = 0; i < arraySubTag[this.version]; i++)
					{
						item.frameID[i] = buffer[headersize];
						headersize++;
					}
					for (i = 0; i < arraySubTag[this.version]; i++)
					{
						item.size[i] = buffer[headersize];
						headersize++;
					}
					if (this.version > 2)
					{
						item.statusFlag = buffer[headersize];
						headersize++;
						item.formatFlag = buffer[headersize];
						headersize++;
						
						if ((byte)(item.formatFlag & 0x80) != 0)
						{
							item.orgSize = new byte[arraySubTag[this.version]];

							for (i = 0; i < arraySubTag[this.version]; i++)
							{
								item.orgSize[i] = buffer[headersize];
								headersize++;
							}
						}

						if ((byte)(item.formatFlag & 0x40) != 0)
						{
							item.encryption = buffer[headersize];
							headersize++;
						}
						if ((byte)(item.formatFlag & 0x20) != 0)
						{
							item.grouping = buffer[headersize];
							headersize++;
						}
					}
					item.charCode = buffer[headersize];
					headersize++;

					errFlag = 12; //A－１．フレーム文字列解析エラー
                    
					// フレームサイズを取得
				    uint frmSize;
				    if (version != 4)
                    {
                        frmSize = BytesToUInt32(item.size, (int) (arraySubTag[version]));
                    } else {
                        frmSize = SynchsafeToUInt32(item.size, (int) (arraySubTag[version]));
                    }
				    readSize = frmSize ;
					sizeOfDataFile = readSize; //データ作成実体エラー表示用

					if (readSize != 0)
					{
                        item.data = new byte[(int)readSize - 1];

						for (i = 0; i < readSize - 1; i++)
						{
							item.data[i] = buffer[headersize];
							headersize++;
						}

						errFlag = 13; //B－１．データ作成実体エラー

						item.tagValue = ID3FrameItem.FrameID(item.frameID);

						if (ID3FrameItem.BytesComp(item.frameID, arrayExtTag[version]))  // TXXX
						{
							tmpsubTag = new byte[8];
							item.subTag = tmpsubTag;
							Array.Copy(item.data, 0, tmpsubTag, 0, 8);
							
							tmpPtr = item.data;

							tempBuffer = new byte[tmpPtr.Length-8];
							
							Array.Copy(tmpPtr, 8, tempBuffer, 0, tempBuffer.Length);

							item.data = tempBuffer;
							item.tagValue = ID3FrameItem.SubTag(item.subTag);
						}

						id3FrameList.Add(item);
						
					}
					else
					{
						throw(new System.Exception("Frame size is ZERO."));
					}
				}
				return;
            }
            catch (Exception)
            {
				extTag = ("DDJContets.dll"+" [ID3Tag::SetTagV2]\n");
				extTag = extTag + ("  ErrCode = ");
				extTag = extTag + (errFlag).ToString();
				extTag = extTag + (" : DataSize = ");
				uint errDataSize;
				errDataSize = sizeOfDataFile;
				errDataSize.ToString();

				if (errFlag==12)
				{
					throw(new System.Exception("Frame size is ZERO."));
				}
				else
				{
					throw;
				}
			}
		}

		private uint DecodeUnsynchronisation(byte[] data)
		{
			int i;
			bool isFirstFF = false;

			uint bufferSize = 0;
			isFirstFF = false;
			for (i = 0; i < data.Length; i++)
			{
				byte value = data[i];
				if (value == 0xff)
				{
					isFirstFF = true;
				}
				else
				{
					if (isFirstFF && (value == 0))
					{
						isFirstFF = false;
						continue;
					}
					isFirstFF = false;
				}
				data[bufferSize]=value;
				bufferSize++;
			}
			return bufferSize;
		}

		private void WriteTagV2(ID3FrameItem framItem, BinaryWriter bw)
		{
			uint size;
			uint[] arrayFieldTag = new uint[] { 3, 0, 3, 4, 4 };
			byte[] bp;
			try
			{
				if (framItem.data == null)
				{
					return;
				}

				bw.Write(framItem.frameID);

				int sz = 0;
				if (null != framItem.subTag)
				{
					sz = framItem.subTag.Length;
				}

				size = (uint)sz + (uint)framItem.data.GetLength(0) + 1;

				if (this.version > 2)
				{
					bp = new byte[arrayFieldTag[version]];
					bp[0] = (byte)(size >> 24);
					bp[1] = (byte)(size >> 16);
					bp[2] = (byte)(size >> 8);
					bp[3] = (byte)size;
					if (version == 4)
					{
						bp = UInt32ToSynchsafe4(size);
					}
					bw.Write(bp);
					bw.Write(framItem.statusFlag);
					bw.Write(framItem.formatFlag);
					bw.Write(framItem.charCode);

					if (framItem.subTag != null)
					{
						bw.Write(framItem.subTag);
					}
					bw.Write(framItem.data);
					
					this.frameSize += ((int)arrayFieldTag[this.version] * 2) + 2 + (int)size;
				}
				else
				{
					byte[] bufferToWrite = new byte[arrayFieldTag[this.version]];
					bufferToWrite[0] = (byte)(size >> 16);
					bufferToWrite[1] = (byte)(size >> 8);
					bufferToWrite[2] = (byte)size;
					bw.Write(bufferToWrite);
					bw.Write(framItem.charCode);

					if (framItem.subTag != null)
					{
						bw.Write(framItem.subTag);
					}
					bw.Write(framItem.data);

					this.frameSize += ((int)arrayFieldTag[this.version] * 2) + (int)size;
				}
				
			}
			catch (Exception e)
			{
				ExceptionTrace.WriteID3TagError(e, ("DDJContets.dll"+" [ID3Tag::WriteTagV2]"));

			}
		}

		// Properties
		public ByteString Title
		{
			get
			{
				return this.GetData(TagValue.TAG_TITLE);
			}
			set
			{
				this.SetData(TagValue.TAG_TITLE, value);
			}
		}

		public ByteString Artist
		{
			get
			{
				return this.GetData(TagValue.TAG_ARTIST);
			}
			set
			{
				this.SetData(TagValue.TAG_ARTIST, value);
			}
		}

		public ByteString Album
		{
			get
			{
				return this.GetData(TagValue.TAG_ALBUM);
			}
			set
			{
				this.SetData(TagValue.TAG_ALBUM, value);
			}
		}
		
		public ByteString Genre
		{
			get
			{
				return this.GetData(TagValue.TAG_GENRE);
			}
			set
			{
				this.SetData(TagValue.TAG_GENRE, value);
			}
		}

		public ByteString Year
		{
			get
			{
				return this.GetData(TagValue.TAG_YEAR);
			}
			set
			{
				this.SetData(TagValue.TAG_YEAR, value);
			}
		}

		public ByteString RecYear
		{
			get
			{
				return this.GetData(TagValue.TAG_RECYEAR);
			}
			set
			{
				this.SetData(TagValue.TAG_RECYEAR, value);
			}
		}

		public ByteString BPM
		{
			get
			{
				return this.GetData(TagValue.TAG_BPM);
			}
			set
			{
				this.SetData(TagValue.TAG_BPM, value);
			}
		}

		public ByteString TrackNo
		{
			get
			{
				return this.GetData(TagValue.TAG_TRACK);
			}
			set
			{
				this.SetData(TagValue.TAG_TRACK, value);
			}
		}

		public ByteString Comment
		{
			get
			{
				return this.GetData(TagValue.TAG_COMMENT);
			}
			set
			{
				this.SetData(TagValue.TAG_COMMENT, value);
			}
		}
		
		public ByteString VerInfo
		{
			get
			{
				return this.GetData(TagValue.TAG_VERINFO);
			}
			set
			{
				this.SetData(TagValue.TAG_VERINFO, value);
			}
		}

		public ByteString Duration
		{
			get
			{
				return this.GetData(TagValue.TAG_DURATION);
			}
			set
			{
				this.SetData(TagValue.TAG_DURATION,value);
			}
		}

		public ByteString L1ATime
		{
			get
			{
				return this.GetData(TagValue.TAG_A1TIME);
			}
			set
			{
				this.SetData(TagValue.TAG_A1TIME,value);
			}
		}
		
		public ByteString L2ATime
		{
			get
			{
				return this.GetData(TagValue.TAG_A2TIME);
			}
			set
			{
				this.SetData(TagValue.TAG_A2TIME,value);
			}
		}

		public ByteString L1BTime
		{
			get
			{
				return this.GetData(TagValue.TAG_B1TIME);
			}
			set
			{
				this.SetData(TagValue.TAG_B1TIME,value);
			}
		}
		
		public ByteString L2BTime
		{
			get
			{
				return this.GetData(TagValue.TAG_B2TIME);
			}
			set
			{
				this.SetData(TagValue.TAG_B2TIME,value);
			}
		}

		public ByteString CueTime
		{
			get
			{
				return this.GetData(TagValue.TAG_CUETIME);
			}
			set
			{
				this.SetData(TagValue.TAG_CUETIME,value);
			}
		}

		public ByteString PBPMA1
		{
			get
			{
				return this.GetData(TagValue.TAG_PBPMA1);
			}
			set
			{
				this.SetData(TagValue.TAG_PBPMA1,value);
			}
		}

		public ByteString PBPMA2
		{
			get
			{
				return this.GetData(TagValue.TAG_PBPMA2);
			}
			set
			{
				this.SetData(TagValue.TAG_PBPMA2,value);
			}
		}

		public ByteString SetupInfo
		{
			get
			{
				return this.GetData(TagValue.TAG_SETUPINFO);
			}
			set
			{
				this.SetData(TagValue.TAG_SETUPINFO,value);
			}
		}

		public bool AEncord
		{
			get
			{
				return this.AEnc;
			}
		}

		// Static methods
	
		//--------------------------------------------
		// UINTエンディアンサポート関数
		//--------------------------------------------
		public static uint SynchsafeToUInt32(byte[] Bytes, int mode)
		{
			if (Bytes == null)
			{
				return 0;
			}
			switch (mode)
			{
				case 3:
					return Synchsafe3ToUInt32(Bytes);
				case 4:
					return Synchsafe4ToUInt32(Bytes);
			}
			return 0;
		}
		
		public static uint Synchsafe4ToUInt32(byte[] synchsafe)
		{
			if (synchsafe.Length != 4)
			{
				throw(new System.Exception("Synchsafe4ToUInt32()"));
			}
			return ((((uint)synchsafe[0] << 7 | synchsafe[1]) << 7 | synchsafe[2]) << 7) | synchsafe[3];
		}

		public static uint Synchsafe3ToUInt32(byte[] synchsafe)
		{
			if (synchsafe.Length != 3)
			{
				throw(new System.Exception("Synchsafe3ToUInt32()"));
			}
			return (((uint)synchsafe[0]) << 7 | synchsafe[1]) << 7 | synchsafe[2];
		}
        // ------------------create set-byte for making id3tag

		private byte[] UInt32ToSynchsafe(uint i, int mode)
		{
			switch (mode)
			{
				case 3:
					return UInt32ToSynchsafe3(i);
				case 4:
					return UInt32ToSynchsafe4(i);
			}
			return null;
		}

		private byte[] UInt32ToSynchsafe4(uint i)
		{
			byte[] buffer = new byte[4];
			buffer[3] = (byte)((byte)i & 0x7f);
			buffer[2] = (byte)((i >> 7) & 0x7f);
			buffer[1] = (byte)((i >> 14) & 0x7f);
			buffer[0] = (byte)((i >> 21) & 0x7f); 
			return buffer;
		}

		private byte[] UInt32ToSynchsafe3(uint i)
		{
			byte[] buffer = new byte[3];
			buffer[2] = (byte)((byte)i & 0x7f);
			buffer[1] = (byte)((i >> 7) & 0x7f);
			buffer[0] = (byte)((i >> 14) & 0x7f);
			return buffer;
		}

		private uint BytesToUInt32(byte[] bytes, int mode)
		{
			if (bytes == null)
			{
				return 0;
			}
			switch (mode)
			{
				case 3:
					return Bytes3ToUInt32(bytes);
				case 4:
					return Bytes4ToUInt32(bytes);
			}
			return 0;
		}

		private uint Bytes4ToUInt32(byte[] bytes)
		{
			if (bytes.GetLength(0) != 4)
			{
				throw(new System.Exception("Bytes4ToUInt32()"));
			}
			return (((uint)bytes[0] << 8 | bytes[1]) << 8 | bytes[2]) << 8 | bytes[3];
		}
		
		private uint Bytes3ToUInt32(byte[] bytes)
		{
			if (bytes.GetLength(0) != 3)
			{
				throw(new System.Exception("Bytes4ToUInt32()"));
			}
			return ((uint)bytes[0] << 8 | bytes[1]) << 8 | bytes[2];
		}

        //-- IDisposable interface
		protected virtual void Dispose(bool disposing)
		{
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
