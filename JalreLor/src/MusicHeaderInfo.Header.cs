/*
 * Reads the audio header of a WAV or MPEG Layer II/III stream and fills the shared MusicHeaderInfo
 * fields: type, bit rate, sampling rate, bit depth, channels, length and the VBR data. Both
 * parsers call __clear_Header first, so on a false return the fields are cleared or only partly
 * filled. The MPEG path finds the first real frame with __mpeg_Frame and reads a Xing/Info or VBRI
 * header when there is one. It then takes the length from the frame count, from a scan by
 * __count_Frames, or from the byte count and bit rate. The small readers move the stream position,
 * and their callers depend on where they leave it.
 */
using System;
using System.IO;

namespace JalreLor
{
    // Units of the fields: filetype is a FileType, bitrate and vbrAverage are kbps, frequency is Hz,
    // bitdepth is bits per sample (WAV), length is milliseconds (as Sound.GetLength), vbrDuration seconds.
    public partial class MusicHeaderInfo
    {
        // kbps by bitrate index: MPEG1 Layer II, MPEG1 Layer III, MPEG2/2.5 Layer II and III
        private static readonly int[,] s_mpegBitrates =
        {
            { 0, 32, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 384, 0 },
            { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 0 },
            { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160, 0 },
        };

        // Hz by sampling rate index: MPEG1, MPEG2, MPEG2.5
        private static readonly int[,] s_mpegFrequencies =
        {
            { 44100, 48000, 32000 },
            { 22050, 24000, 16000 },
            { 11025, 12000, 8000 },
        };

        /// <summary>
        /// Every parse starts from an unknown type, zeros and an empty TOC list; the list is
        /// cleared, not replaced.
        /// </summary>
        private void __clear_Header()
        {
            filetype = (int)FileType.FILETYPE_UNKNOWN;
            bitrate = 0;
            frequency = 0;
            bitdepth = 0;
            length = 0;
            isMono = false;
            isStereo = false;
            isVBR = false;
            vbrAverage = 0;
            vbrDuration = 0.0;
            vbrTocList.Clear();
        }

        // RIFF/WAVE holding PCM: "fmt " and "data" chunks
        private bool __get_Wav_Header(BinaryReader br)
        {
            __clear_Header();

            Stream s = br.BaseStream;
            // The header is always read from the start of the stream, whatever position the caller
            // left.
            s.Position = 0;
            // Twelve bytes hold the RIFF id, its size and the WAVE id, so a shorter stream cannot
            // be a WAV.
            if (s.Length < 12)
                return false;

            if (br.ReadUInt32() != 0x46464952u)      // "RIFF"
                return false;
            // The RIFF size is skipped, and the chunk walk uses the real stream length instead.
            br.ReadUInt32();
            if (br.ReadUInt32() != 0x45564157u)      // "WAVE"
                return false;

            int channels = 0;
            int byteRate = 0;
            bool fmt = false;

            // Walks chunk by chunk while a full 8-byte chunk header remains; chunks other than fmt
            // and data are jumped over.
            while (s.Length - s.Position >= 8)
            {
                uint id = br.ReadUInt32();
                long size = br.ReadUInt32();
                // Chunks are padded to an even length: after a 17-byte chunk there is one pad
                // byte, so next lies 18 bytes past the start of its data.
                long next = s.Position + size + (size & 1);

                // Only a fmt chunk of at least 16 bytes is read; any extra bytes in it are skipped
                // by the jump to next.
                if (id == 0x20746D66u && size >= 16)     // "fmt "
                {
                    if (br.ReadUInt16() != 1)           // WAVE_FORMAT_PCM
                        return false;
                    channels = br.ReadUInt16();
                    frequency = br.ReadInt32();
                    byteRate = br.ReadInt32();
                    br.ReadUInt16();
                    bitdepth = br.ReadUInt16();
                    fmt = true;
                }
                else if (id == 0x61746164u && fmt)      // "data"
                {
                    // A data chunk that comes before fmt is skipped by the condition above; a byte
                    // rate of zero would divide by zero below.
                    if (byteRate <= 0)
                        return false;

                    // The data size is clamped to the bytes that are left, so a truncated file
                    // gives the length of what is really there.
                    size = Math.Min(size, s.Length - s.Position);
                    filetype = (int)FileType.FILETYPE_WAV_PCM;
                    // Example: 44100 Hz stereo 16-bit PCM has byteRate 176400, which gives a
                    // bitrate of 1411 kbps and, for 1764000 data bytes, a length of 10000 ms.
                    bitrate = byteRate * 8 / 1000;
                    length = (int)(size * 1000 / byteRate);
                    // Channel counts other than 1 and 2 leave both flags false.
                    isMono = (channels == 1);
                    isStereo = (channels == 2);
                    return true;
                }

                s.Position = next;
            }

            // Reached when the chunks run out without a data chunk after a fmt chunk.
            return false;
        }

        // MPEG audio (Layer II/III): first frame behind the ID3v2 tags, then Xing/Info or VBRI
        private bool __get_Mp3_Header(BinaryReader br, bool _fullscan)
        {
            __clear_Header();

            Stream s = br.BaseStream;
            // The search starts wherever __analysisID3Tag leaves the stream.
            __analysisID3Tag(br);
            long start = s.Position;
            long end = s.Length;

            // A trailing 128-byte ID3v1 tag is cut off the end so it is not taken for frame data.
            if (end - start >= 128)
            {
                s.Position = end - 128;
                byte[] tag = br.ReadBytes(3);
                if (tag[0] == 0x54 && tag[1] == 0x41 && tag[2] == 0x47)    // ID3v1 "TAG"
                    end -= 128;
            }

            int ver = 0, layer = 0, kbps = 0, freq = 0, samples = 0, size = 0;
            long first = -1;
            uint head = 0;

            s.Position = start;
            // Slides a 4-byte window one byte at a time: head holds the last four bytes read, and
            // once four bytes have been read, at is where that candidate header begins.
            for (long pos = start; pos < end; pos++)
            {
                head = (head << 8) | br.ReadByte();
                if (pos - start < 3)
                    continue;

                long at = pos - 3;
                size = __mpeg_Frame(head, out ver, out layer, out kbps, out freq, out samples);
                if (size == 0 || at + size > end)
                    continue;

                // When a following header fits before end, it has to match this one, which rejects
                // stray bytes that only look like a header; a frame ending within 4 bytes of end
                // is accepted unchecked.
                if (at + size + 4 <= end)
                {
                    // the next frame must follow with the same version, layer and sampling rate
                    int ver2, layer2, kbps2, freq2, samples2;
                    s.Position = at + size;
                    bool next = __mpeg_Frame(__read_BE32(br), out ver2, out layer2, out kbps2, out freq2, out samples2) != 0
                        && ver2 == ver && layer2 == layer && freq2 == freq;
                    // Puts the position back just after the last byte read, so the sliding read
                    // carries on where it was.
                    s.Position = pos + 1;
                    if (!next)
                        continue;
                }

                // After the break, head, size, ver, layer, kbps, freq and samples all describe
                // this first frame, and the code below relies on that.
                first = at;
                break;
            }

            if (first < 0)
                return false;

            filetype = (int)FileType.FILETYPE_MP3;
            bitrate = kbps;
            frequency = freq;
            isMono = ((head >> 6) & 3u) == 3u;       // channel mode 3: single channel
            isStereo = !isMono;

            long frames = 0;
            long bytes = 0;

            // Xing/Info stands behind the side information, VBRI 32 bytes behind the header
            int side = (ver == 0) ? (isMono ? 17 : 32) : (isMono ? 9 : 17);
            // __read_Tag leaves the stream just past the four tag bytes, which is where the flags
            // are read next.
            string xing = __read_Tag(br, first + 4 + side, end);
            if (xing == "Xing" || xing == "Info")
            {
                isVBR = (xing == "Xing");           // "Info": the same header in a constant bit rate stream
                uint flags = __read_BE32(br);
                // Flag bits: 1 frame count, 2 byte count, 4 table of contents. Each field is
                // present only when its bit is set, in that order.
                if ((flags & 1u) != 0)
                    frames = __read_BE32(br);
                if ((flags & 2u) != 0)
                    bytes = __read_BE32(br);
                // Example: a TOC byte of 128 is stored as 50.0.
                if ((flags & 4u) != 0)
                {
                    // 100 entries: percent of the stream's bytes at each percent of its time
                    foreach (byte b in br.ReadBytes(100))
                        vbrTocList.Add(b * 100.0 / 256.0);
                }
            }
            else if (__read_Tag(br, first + 4 + 32, end) == "VBRI")
            {
                isVBR = true;
                br.ReadBytes(6);                    // version, delay, quality
                // VBRI stores the byte count before the frame count, the other way round from
                // Xing.
                bytes = __read_BE32(br);
                frames = __read_BE32(br);
                int entries = __read_BE16(br);
                int scale = __read_BE16(br);
                int entrySize = __read_BE16(br);
                __read_BE16(br);                    // frames per entry

                // one entry per part of the stream: percent of its bytes where that part ends
                long sum = 0;
                // Stops at once when the byte count is 0, since each entry is divided by it.
                for (int i = 0; i < entries && bytes > 0; i++)
                {
                    long value = 0;
                    foreach (byte b in br.ReadBytes(entrySize))
                        value = (value << 8) | b;
                    // Each entry is a big-endian integer of entrySize bytes, scaled and added to a
                    // running total; with 1000000 bytes and a total of 250000, the entry stored is
                    // 25.0.
                    sum += value * scale;
                    vbrTocList.Add(sum * 100.0 / bytes);
                }
            }

            // the Xing/Info/VBRI frame holds no audio
            long audio = (isVBR || xing == "Info") ? first + size : first;

            // audio starts past the tag frame when there is one. A scan is forced for a VBR header
            // that gave no frame count.
            if (_fullscan || (isVBR && frames == 0))
            {
                long scanned;
                bool varied;
                // The scan replaces any byte count from the header with the sum of the frame sizes
                // it walked.
                frames = __count_Frames(br, audio, end, kbps, out scanned, out varied);
                bytes = scanned;
                // A changing bit rate marks the stream VBR even when it has no Xing or VBRI
                // header.
                if (varied)
                    isVBR = true;
            }

            if (isVBR)
            {
                // Without a byte count, the bytes from the first audio frame to end are used.
                if (bytes == 0)
                    bytes = end - audio;
                // Example: 1000 frames of 1152 samples at 44100 Hz give 26.12 s, so length is
                // 26122 ms.
                vbrDuration = (double)frames * samples / freq;
                length = (int)(vbrDuration * 1000.0);
                if (vbrDuration > 0.0)
                    vbrAverage = (int)(bytes * 8 / vbrDuration / 1000.0);
            }
            else if (_fullscan)
            {
                length = (int)(frames * samples * 1000 / freq);
            }
            else
            {
                // Bytes times 8 give bits, and kbps is bits per millisecond: 4000000 bytes at 128
                // kbps give 250000 ms.
                length = (int)((end - audio) * 8 / kbps);
            }

            return true;
        }

        // Size in bytes of the frame the header starts (0 if it is no Layer II/III header)
        private static int __mpeg_Frame(uint head, out int ver, out int layer, out int kbps, out int freq, out int samples)
        {
            // All outputs are zeroed first, so a rejected header returns 0 with zeros in every
            // output.
            ver = layer = kbps = freq = samples = 0;

            // The 11 sync bits must be set, and the header must also pass
            // MpegAudio.__check_mpegaudio_header.
            if ((head & 0xFFE00000u) != 0xFFE00000u || !MpegAudio.__check_mpegaudio_header(head))
                return 0;

            uint v = (head >> 19) & 3u;     // 3: MPEG1, 2: MPEG2, 0: MPEG2.5, 1: reserved
            uint l = (head >> 17) & 3u;     // 2: Layer II, 1: Layer III, 0: reserved
            if (v == 1u || l == 0u)
                return 0;

            ver = (v == 3u) ? 0 : ((v == 2u) ? 1 : 2);
            layer = 4 - (int)l;
            // MPEG1 uses row 0 for Layer II and row 1 for Layer III; MPEG2 and MPEG2.5 share row
            // 2.
            kbps = s_mpegBitrates[(ver == 0) ? layer - 2 : 2, (head >> 12) & 15u];
            freq = s_mpegFrequencies[ver, (head >> 10) & 3u];
            // Layer III on MPEG2/2.5 has 576 samples per frame; every other case here has 1152.
            samples = (layer == 3 && ver != 0) ? 576 : 1152;

            // Example: MPEG1 Layer III at 128 kbps and 44100 Hz gives 144*1000*128/44100 = 417
            // bytes, or 418 with the padding bit.
            return samples / 8 * 1000 * kbps / freq + (int)((head >> 9) & 1u);
        }

        // Walks the frames from pos to end: their number, their bytes, and whether the bit rate changes
        private long __count_Frames(BinaryReader br, long pos, long end, int kbps, out long bytes, out bool varied)
        {
            long frames = 0;
            bytes = 0;
            varied = false;

            // Frames are taken back to back; the walk stops at the first position that is not a
            // header, or when fewer than 4 bytes remain.
            while (pos + 4 <= end)
            {
                br.BaseStream.Position = pos;
                int ver, layer, kbps2, freq, samples;
                int size = __mpeg_Frame(__read_BE32(br), out ver, out layer, out kbps2, out freq, out samples);
                if (size == 0)
                    break;

                if (kbps2 != kbps)
                    varied = true;
                frames++;
                bytes += size;
                pos += size;
            }

            return frames;
        }

        private static string __read_Tag(BinaryReader br, long pos, long end)
        {
            // When fewer than 4 bytes remain before end, the empty string returned matches no tag.
            if (pos + 4 > end)
                return string.Empty;

            br.BaseStream.Position = pos;
            byte[] tag = br.ReadBytes(4);
            // Each byte becomes one char directly, so only ASCII tags compare as expected.
            return new string(new char[] { (char)tag[0], (char)tag[1], (char)tag[2], (char)tag[3] });
        }

        private static uint __read_BE32(BinaryReader br)
        {
            byte[] b = br.ReadBytes(4);
            // A short read at the end of the stream gives 0 instead of throwing.
            if (b.Length < 4)
                return 0;
            return (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]);
        }

        private static int __read_BE16(BinaryReader br)
        {
            byte[] b = br.ReadBytes(2);
            if (b.Length < 2)
                return 0;
            return b[0] << 8 | b[1];
        }
    }
}
