using BrameVo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace JalreLor
{
    public partial class MusicHeaderInfo
    {
        public int filetype;
        public int bitrate;
        public int frequency;
        public int bitdepth;
        public int length;
        public bool isMono;
        public bool isStereo;
        public bool isVBR;
        public int vbrAverage;
        public double vbrDuration;
        public readonly List<double> vbrTocList = new List<double>();

        public bool BuildHeader(BinaryReader _br, bool _fullscan)
        {
            if (_br == null)
                return false;

            bool result = true;

            // WAV is tried first; MP3 is tried only when the WAV check fails, and its result is
            // returned.
            if (!__get_Wav_Header(_br))
            {
                result = __get_Mp3_Header(_br, _fullscan);
            }

            return result;
        }

        public bool BuildHeader(string _fname, bool _fullscan)
        {
            if (_fname == null)
                return false;

            // File.OpenRead throws on a missing file. The file is closed again on return.
            using (BinaryReader br = new BinaryReader(File.OpenRead(_fname)))
            {
                if (br != null)
                {
                    bool result = true;

                    if (!__get_Wav_Header(br))
                    {
                        result = __get_Mp3_Header(br, _fullscan);
                    }

                    return result;
                }

                return false;
            }
        }

        private bool __analysisID3Tag(BinaryReader br)
        {
            if (br == null)
                return false;

            if(br.BaseStream.Position != 0)
            {
                br.BaseStream.Position = 0;
            }

            long iCurrentPos = 0;
            byte[] _pseek;
            bool valueResult = false;

             bool bResult = false;
            try
            {
                // Walks back-to-back tags from the start of the stream. A stream of 10 bytes or
                // fewer never enters the loop and gives false.
                while (br.BaseStream.Length - br.BaseStream.Position > 10)
                {
                    _pseek = br.ReadBytes(3);
                    if (_pseek[0] != 0x49 || _pseek[1] != 0x44 || _pseek[2] != 0x33)
                    {
                        break;
                    }

                    // Skips the version and flag bytes; with the marker and the size, the tag
                    // header is 10 bytes, hence the + 10 below.
                    br.BaseStream.Position += 3;

                    // The size is synchsafe: each byte adds 7 bits, so bytes 00 00 02 01 give
                    // 2*128 + 1 = 257.
                    uint iSize = __synchsafe4ToUInt32(br.ReadBytes(4));
                    iCurrentPos += iSize + 10;
                    br.BaseStream.Position = iCurrentPos;
                    
                    bResult = true;
                }

                valueResult = bResult;
            }
            catch (Exception e)
            {
                ApplicationLog.Trace.WriteRawLine(
                    string.Format("{0} >> {1}",
                    $"{MethodBase.GetCurrentMethod().DeclaringType.Name}::{MethodBase.GetCurrentMethod().Name}", e.Message));
            }
            finally
            {
                // Leaves the stream just past the last tag found, or at 0 when there is none, even
                // when a read throws.
                br.BaseStream.Position = iCurrentPos;
            }

            return valueResult;
        }
        
        private UInt32 __synchsafe4ToUInt32(byte[] synchsafe)
        {
           if(synchsafe.Length != 4)
                throw new Exception("Synchsafe4ToUInt32()");
            
            return ((UInt32)synchsafe[0] << 21 | (UInt32)synchsafe[1] << 14 | (UInt32)synchsafe[2] << 7 | (UInt32)synchsafe[3]);
        }
    }
}
