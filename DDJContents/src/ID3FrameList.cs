/*
 * Keeps a list of ID3 frame items tagged with a version triple and turns them into raw frame bytes
 * for that version. The version fields decide everything: majorVer picks the ID3v1 or ID3v2 branch
 * and minorVer picks the v2.2, v2.3 or v2.4 header layout. TagToFrameID and TagToSubTag map a
 * TagValue to the frame ID or the eight-byte sub-tag for the current version. GetItemBuffer then
 * reads an item's frameID, subTag, flags, charCode and data and packs them behind a header of the
 * matching size. Callers should set the version before building items so the IDs they store match
 * the layout GetItemBuffer writes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Reflection;

using DDJString;

namespace DDJContents
{
    /// <summary>
    /// Being a List, it can hold any number of items, including duplicates; each is encoded on its
    /// own by index, with no check across items.
    /// </summary>
    public class ID3FrameList : List<ID3FrameItem>, IDisposable
    {
        /// <summary>
        /// 1 selects the ID3v1 branches and 2 the ID3v2 branches; any other value makes
        /// GetItemBuffer and TagToFrameID return null.
        /// </summary>
        public int majorVer;
        /// <summary>
        /// Under major version 2 it picks the layout: 2 gives 3-byte IDs and 6-byte headers, 3 and
        /// 4 give 4-byte IDs and 10-byte headers.
        /// </summary>
        public int minorVer;
        /// <summary>
        /// Stored but never read by this class's methods.
        /// </summary>
        public int revision;
        public ID3FrameList(int majVer, int minVer, int rev)
        {
            majorVer = majVer;
            minorVer = minVer;
            revision = rev;
        }


        /// <summary>
        /// With no arguments the list targets version 2.3.0, so frames get 4-byte IDs and plain
        /// big-endian 32-bit sizes.
        /// </summary>
        public ID3FrameList()
        {
            majorVer = 2;
            minorVer = 3;
            revision = 0;
        }

        private void Reserved()
        {
        }


        /// <summary>
        /// Returns null when the index is past the end, when the item has no data, when the version
        /// is not handled, or when a text frame without a sub-tag holds only zero bytes. A negative
        /// index is not caught here, so the List indexer throws ArgumentOutOfRangeException.
        /// </summary>
        public byte[] GetItemBuffer(int index)
        {
            if (index >= Count)
            {
                return null;
            }
            var current = this[index];
            var data = current.data;
            if (data == null)
            {
                return null;
            }
            byte[] array;
            uint frameSize;
            uint dataOffset = 0u;
            switch (majorVer)
            {
                // The 128-byte array is returned as allocated, reaching the final return with no
                // item bytes written into it.
                case 1:
                    array = new byte[128];
                    break;
                case 2:
                    // The size counts the charCode byte, the eight sub-tag bytes when present, and
                    // the data. Example: 5 data bytes and no sub-tag give 6; with a sub-tag they
                    // give 14.
                    frameSize = (uint)(((current.subTag != null) ? 8 : 0) + data.Length + 1);
                    // Only frames without a sub-tag are dropped when ByteString's TrimEnd(0)
                    // leaves a length of zero; a frame with a sub-tag is written even if its data
                    // is empty.
                    if (current.subTag == null)
                    {
                        using (var bytestring = new ByteString(data))
                        {
                            if (bytestring.TrimEnd(0).GetLength() == 0)
                            {
                                return null;
                            }
                        }
                    }
                    switch (minorVer)
                    {
                        case 2:
                            {
                                // The 6-byte v2.2 header holds a 3-byte ID and a 3-byte big-endian
                                // size, with no flag bytes, so statusFlag and formatFlag are left
                                // out. With 5 data bytes and no sub-tag the buffer is 12 bytes: ID
                                // at 0 to 2, size at 3 to 5, charCode at 6, data at 7 to 11.
                                array = new byte[frameSize + 6u];
                                // frameID must have at least three bytes, or Array.Copy throws.
                                Array.Copy(current.frameID, 0, array, 0, 3);
                                // Only the low 24 bits of the size fit, so anything above
                                // 16,777,215 loses its high byte.
                                array[3] = (byte)(frameSize >> 16);
                                array[4] = (byte)(frameSize >> 8);
                                array[5] = (byte)frameSize;
                                array[6] = current.charCode;
                                var offset = 7u;
                                var subTag = current.subTag;
                                if (subTag != null)
                                {
                                    // Exactly eight sub-tag bytes are copied, the length
                                    // TagToSubTag returns; a shorter array makes Array.Copy throw.
                                    Array.Copy(subTag, 0, array, 7, 8);
                                    offset = 15u;
                                }
                                var payload = current.data;
                                if (payload != null)
                                {
                                    Array.Copy(payload, 0, array, (int)offset, payload.Length);
                                }
                                return array;
                            }
                        case 3:
                        case 4:
                            {
                                // The 10-byte header is a 4-byte ID, a 4-byte size and two flag
                                // bytes. With a sub-tag and 5 data bytes, frameSize is 14 and the
                                // buffer 24 bytes: charCode at 10, sub-tag at 11 to 18, data at 19
                                // to 23.
                                array = new byte[frameSize + 10u];
                                Array.Copy(current.frameID, 0, array, 0, 4);
                                switch (minorVer)
                                {
                                    case 3:
                                        // Version 2.3 writes the size as a plain big-endian 32-bit
                                        // number.
                                        array[4] = (byte)(frameSize >> 24);
                                        array[5] = (byte)(frameSize >> 16);
                                        array[6] = (byte)(frameSize >> 8);
                                        array[7] = (byte)frameSize;
                                        break;
                                    case 4:
                                        // Version 2.4 writes a syncsafe size with seven bits per
                                        // byte and the top bit clear. Example: 200 becomes 0, 0,
                                        // 1, 72, since 200 >> 7 is 1 and 200 & 127 is 72. Sizes of
                                        // 2^28 or more lose their high bits.
                                        array[4] = (byte)(frameSize >> 21 & 127u);
                                        array[5] = (byte)(frameSize >> 14 & 127u);
                                        array[6] = (byte)(frameSize >> 7 & 127u);
                                        array[7] = (byte)((byte)frameSize & 127u);
                                        break;
                                }
                                // Both flag bytes are copied from the item unchanged; nothing here
                                // validates them.
                                array[8] = current.statusFlag;
                                array[9] = current.formatFlag;
                                array[10] = current.charCode;
                                dataOffset = 11u;
                                var subTag = current.subTag;
                                if (subTag != null)
                                {
                                    Array.Copy(subTag, 0, array, 11, 8);
                                    dataOffset = 19u;
                                }
                                var payload = current.data;
                                if (payload != null)
                                {
                                    Array.Copy(payload, 0, array, (int)dataOffset, payload.Length);
                                }
                                return array;
                            }
                    }
                    // Reached when minorVer under major version 2 is not 2, 3 or 4.
                    return null;
                default:
                    return null;
            }
            return array;
        }


        /// <summary>
        /// Returns null for any tag without a mapping in the current version, and for any major
        /// version other than 1 or 2.
        /// </summary>
        public byte[] TagToFrameID(TagValue tv)
        {
            switch (majorVer)
            {
                // The major-version-1 names are words of varying length, not fixed-width IDs;
                // recording year and BPM have no entry here.
                case 1:
                    switch (tv)
                    {
                        case TagValue.TAG_TITLE:
                            return Encoding.ASCII.GetBytes("NAME");
                        case TagValue.TAG_ARTIST:
                            return Encoding.ASCII.GetBytes("ARTIST");
                        case TagValue.TAG_ALBUM:
                            return Encoding.ASCII.GetBytes("ALBUM");
                        case TagValue.TAG_GENRE:
                            return Encoding.ASCII.GetBytes("GENRE");
                        case TagValue.TAG_YEAR:
                            return Encoding.ASCII.GetBytes("YEAR");
                        case TagValue.TAG_RECYEAR:
                        case TagValue.TAG_BPM:
                            break;
                        case TagValue.TAG_TRACK:
                            return Encoding.ASCII.GetBytes("TRACK");
                        case TagValue.TAG_COMMENT:
                            return Encoding.ASCII.GetBytes("COMMENT");
                    }
                    break;
                case 2:
                    switch (minorVer)
                    {
                        case 2:
                            switch (tv)
                            {
                                case TagValue.TAG_TITLE:
                                    return Encoding.ASCII.GetBytes("TT2");
                                case TagValue.TAG_ARTIST:
                                    return Encoding.ASCII.GetBytes("TP1");
                                case TagValue.TAG_ALBUM:
                                    return Encoding.ASCII.GetBytes("TAL");
                                case TagValue.TAG_GENRE:
                                    return Encoding.ASCII.GetBytes("TCO");
                                case TagValue.TAG_YEAR:
                                    return Encoding.ASCII.GetBytes("TYE");
                                // Version 2.2 has no recording-year frame, so this tag gives null.
                                case TagValue.TAG_RECYEAR:
                                    break;
                                case TagValue.TAG_BPM:
                                    return Encoding.ASCII.GetBytes("TBP");
                                case TagValue.TAG_TRACK:
                                    return Encoding.ASCII.GetBytes("TRK");
                                case TagValue.TAG_COMMENT:
                                    return Encoding.ASCII.GetBytes("COM");
                                case TagValue.TAG_AENC:
                                    return Encoding.ASCII.GetBytes("CRA");
                                case TagValue.TAG_EXTEND:
                                    return Encoding.ASCII.GetBytes("TXX");
                            }
                            break;
                        case 3:
                            switch (tv)
                            {
                                case TagValue.TAG_TITLE:
                                    return Encoding.ASCII.GetBytes("TIT2");
                                case TagValue.TAG_ARTIST:
                                    return Encoding.ASCII.GetBytes("TPE1");
                                case TagValue.TAG_ALBUM:
                                    return Encoding.ASCII.GetBytes("TALB");
                                case TagValue.TAG_GENRE:
                                    return Encoding.ASCII.GetBytes("TCON");
                                case TagValue.TAG_YEAR:
                                    return Encoding.ASCII.GetBytes("TYER");
                                // Version 2.3 also maps only the plain year, not the recording
                                // year.
                                case TagValue.TAG_RECYEAR:
                                    break;
                                case TagValue.TAG_BPM:
                                    return Encoding.ASCII.GetBytes("TBPM");
                                case TagValue.TAG_TRACK:
                                    return Encoding.ASCII.GetBytes("TRCK");
                                case TagValue.TAG_COMMENT:
                                    return Encoding.ASCII.GetBytes("COMM");
                                case TagValue.TAG_AENC:
                                    return Encoding.ASCII.GetBytes("AENC");
                                case TagValue.TAG_EXTEND:
                                    return Encoding.ASCII.GetBytes("TXXX");
                            }
                            break;
                        case 4:
                            switch (tv)
                            {
                                case TagValue.TAG_TITLE:
                                    return Encoding.ASCII.GetBytes("TIT2");
                                case TagValue.TAG_ARTIST:
                                    return Encoding.ASCII.GetBytes("TPE1");
                                case TagValue.TAG_ALBUM:
                                    return Encoding.ASCII.GetBytes("TALB");
                                case TagValue.TAG_GENRE:
                                    return Encoding.ASCII.GetBytes("TCON");
                                // Version 2.4 drops the plain-year mapping and offers TDRC for the
                                // recording year, so callers that build TAG_YEAR get null here.
                                case TagValue.TAG_YEAR:
                                    break;
                                case TagValue.TAG_RECYEAR:
                                    return Encoding.ASCII.GetBytes("TDRC");
                                case TagValue.TAG_BPM:
                                    return Encoding.ASCII.GetBytes("TBPM");
                                case TagValue.TAG_TRACK:
                                    return Encoding.ASCII.GetBytes("TRCK");
                                case TagValue.TAG_COMMENT:
                                    return Encoding.ASCII.GetBytes("COMM");
                                case TagValue.TAG_AENC:
                                    return Encoding.ASCII.GetBytes("AENC");
                                case TagValue.TAG_EXTEND:
                                    return Encoding.ASCII.GetBytes("TXXX");
                            }
                            break;
                    }
                    break;
            }
            return null;
        }


        /// <summary>
        /// Returns an eight-byte sub-tag identifier for the tags this program stores privately, but
        /// only under major version 2, whatever the minor version. Every other tag, and any other
        /// major version, gives null.
        /// </summary>
        public byte[] TagToSubTag(TagValue tv)
        {
            if (majorVer != 2)
            {
                return null;
            }
            switch (tv)
            {
                // These two identifiers are written as byte arrays and the rest as ASCII strings;
                // either way each is eight bytes, the amount GetItemBuffer copies after the
                // charCode.
                case TagValue.TAG_VERINFO:
                    return new byte[]
                    {
                        68,
                        68,
                        74,
                        47,
                        86,
                        69,
                        82,
                        0
                    };
                case TagValue.TAG_DURATION:
                    return new byte[]
                    {
                        68,
                        68,
                        74,
                        47,
                        68,
                        85,
                        82,
                        0
                    };
                case TagValue.TAG_A1TIME:
                    return Encoding.ASCII.GetBytes("DDJ/L1AT");
                case TagValue.TAG_A2TIME:
                    return Encoding.ASCII.GetBytes("DDJ/L2AT");
                case TagValue.TAG_B1TIME:
                    return Encoding.ASCII.GetBytes("DDJ/L1BT");
                case TagValue.TAG_B2TIME:
                    return Encoding.ASCII.GetBytes("DDJ/L2BT");
                case TagValue.TAG_CUETIME:
                    return Encoding.ASCII.GetBytes("DDJ/CUET");
                case TagValue.TAG_PBPMA1:
                    return Encoding.ASCII.GetBytes("DDJ/L1AP");
                case TagValue.TAG_PBPMA2:
                    return Encoding.ASCII.GetBytes("DDJ/L2AP");
                case TagValue.TAG_SETUPINFO:
                    return Encoding.ASCII.GetBytes("DDJ/STUP");
                default:
                    return null;
            }
        }
        /// <summary>
        /// The body is empty, so disposing frees nothing and leaves the list items untouched; a
        /// derived class can override this to release its own resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Calls the virtual overload with true and then suppresses finalization, the usual pattern
        /// for IDisposable.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
