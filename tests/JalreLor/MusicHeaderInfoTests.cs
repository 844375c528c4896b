/*
 * Checks how MusicHeaderInfo.BuildHeader reads format, bit rate, frequency and length from WAV and
 * MPEG audio files that are built in memory and written to a per-test temp folder. Wav assembles a
 * RIFF file with a LIST chunk ahead of fmt. Frame writes one MPEG frame with given header bytes
 * and an optional payload. Read writes the bytes out and requires BuildHeader to succeed. The
 * expected lengths show fullscan switching from a length estimated from byte count and bit rate to
 * one counted from frames.
 */
using System;
using System.IO;
using JalreLor;
using Xunit;

namespace RENNORIO.Tests.JalreLorTests
{
    public class MusicHeaderInfoTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder, made by
        /// the constructor and deleted with its contents by Dispose.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "jalrelor-" + Guid.NewGuid().ToString("N"));

        public MusicHeaderInfoTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// Builds a WAV with zeroed samples and is shared with other test classes; block is bytes
        /// per sample frame, so 2 channels of 16 bits give 4, and at 44100 Hz the byte rate is
        /// 176400.
        /// </summary>
        internal static byte[] Wav(short format, short channels, int rate, short bits, int dataBytes)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            int block = channels * bits / 8;
            // Chunk ids go in as little-endian ints; the RIFF size counts everything after its own
            // field: form type 4, LIST header 8 plus its 4-byte body, fmt header 8 plus 16, data
            // header 8, then the samples.
            w.Write(0x46464952); w.Write(4 + 8 + 16 + 8 + 4 + 8 + dataBytes); w.Write(0x45564157);
            w.Write(0x5453494C); w.Write(4); w.Write(0x4F464E49);                      // a LIST chunk first
            w.Write(0x20746D66); w.Write(16); w.Write(format); w.Write(channels);
            w.Write(rate); w.Write(rate * block); w.Write((short)block); w.Write(bits);
            w.Write(0x61746164); w.Write(dataBytes); w.Write(new byte[dataBytes]);
            return ms.ToArray();
        }

        // one MPEG audio frame: header bytes, then zeros up to its size (payload written at 4 + offset)
        private static void Frame(Stream s, byte b2, byte b3, int size, int offset = 0, byte[] payload = null)
        {
            // The frame is zero-filled to size, and the payload lands after the 4 header bytes
            // plus offset, where side info would sit.
            var f = new byte[size];
            f[0] = 0xFF; f[1] = 0xFB; f[2] = b2; f[3] = b3;
            if (payload != null) Array.Copy(payload, 0, f, 4 + offset, payload.Length);
            s.Write(f, 0, size);
        }

        /// <summary>
        /// Fails the test if BuildHeader returns false, so callers only ever get a header that was
        /// read.
        /// </summary>
        private MusicHeaderInfo Read(string name, byte[] data, bool fullscan)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, data);
            var info = new MusicHeaderInfo();
            Assert.True(info.BuildHeader(path, fullscan));
            return info;
        }

        [Fact]
        public void PcmWaveGivesFormatAndLengthFromItsChunks()
        {
            // Stereo 16-bit at 44100 Hz moves 176400 bytes a second, so 88200 data bytes last 500
            // ms, and 44100 × 2 × 16 / 1000 = 1411.2 is truncated to the kbps figure.
            MusicHeaderInfo info = Read("a.wav", Wav(1, 2, 44100, 16, 44100 * 4 / 2), false);
            Assert.Equal((int)FileType.FILETYPE_WAV_PCM, info.filetype);
            Assert.Equal(1411, info.bitrate);
            Assert.Equal(44100, info.frequency);
            Assert.Equal(16, info.bitdepth);
            Assert.Equal(500, info.length);
            Assert.True(info.isStereo && !info.isMono && !info.isVBR);
        }

        [Fact]
        public void CbrFramesBehindId3TagAreFound()
        {
            var ms = new MemoryStream();
            ms.Write(new byte[] { 0x49, 0x44, 0x33, 3, 0, 0, 0, 0, 1, 0 }, 0, 10);   // ID3v2, 128 bytes
            ms.Write(new byte[128], 0, 128);
            for (int i = 0; i < 10; i++)
                Frame(ms, 0x90, 0x00, 417);                 // MPEG1 Layer III 128 kbps 44.1 kHz stereo
            MusicHeaderInfo info = Read("cbr.mp3", ms.ToArray(), false);
            Assert.Equal((int)FileType.FILETYPE_MP3, info.filetype);
            Assert.Equal(128, info.bitrate);
            Assert.Equal(44100, info.frequency);
            Assert.True(info.isStereo && !info.isMono && !info.isVBR);
            Assert.Equal(260, info.length);                 // 4170 bytes at 128 kbps

            // 10 × 1152 / 44100 s is 261.2 ms, one more than the estimate from the byte count.
            info = Read("cbr.mp3", ms.ToArray(), true);     // counted: 10 frames of 1152 samples
            Assert.Equal(261, info.length);
            Assert.False(info.isVBR);
        }

        [Fact]
        public void XingHeaderMarksVbrWithFramesAndToc()
        {
            // Layout: tag, flags, frame count and byte count, each 4 bytes big-endian, then the
            // 100-entry TOC.
            var xing = new byte[4 + 4 + 4 + 4 + 100];
            xing[0] = (byte)'X'; xing[1] = (byte)'i'; xing[2] = (byte)'n'; xing[3] = (byte)'g';
            xing[7] = 7;                                    // frames, bytes, TOC
            xing[11] = 125;                                 // 125 frames of 24 ms
            xing[14] = 0xBB; xing[15] = 0x80;               // 48000 bytes
            for (int i = 0; i < 100; i++) xing[16 + i] = (byte)(i * 2);
            var ms = new MemoryStream();
            // At 48 kHz the 128 kbps frame is 144 × 128000 / 48000 = 384 bytes; the two frames
            // after it, 192 and 960 bytes, carry other bit rates.
            Frame(ms, 0x94, 0xC0, 384, 17, xing);           // 128 kbps 48 kHz mono, Xing behind 17 bytes of side info
            Frame(ms, 0x54, 0xC0, 192);
            Frame(ms, 0xE4, 0xC0, 960);
            MusicHeaderInfo info = Read("vbr.mp3", ms.ToArray(), false);
            Assert.Equal((int)FileType.FILETYPE_MP3, info.filetype);
            Assert.True(info.isVBR && info.isMono && !info.isStereo);
            Assert.Equal(48000, info.frequency);
            // 125 frames × 1152 samples / 48000 Hz = 3 s, and 48000 bytes × 8 / 3 s gives the 128
            // kbps average.
            Assert.Equal(3000, info.length);
            Assert.Equal(128, info.vbrAverage);
            Assert.Equal(100, info.vbrTocList.Count);
            // TOC entry 25 holds 50, expected back scaled to percent as 50 × 100 / 256.
            Assert.Equal(50.0 * 100 / 256, info.vbrTocList[25], 6);
        }

        // an Info header (as encoders write it for a constant bit rate) keeps the file CBR; its frame holds no audio
        [Fact]
        public void InfoHeaderKeepsAConstantBitRate()
        {
            // Flags 3 mark frame and byte counts present; 0x0EA9 is 3753 = 9 × 417, the nine audio
            // frames that follow.
            var tag = new byte[] { (byte)'I', (byte)'n', (byte)'f', (byte)'o', 0, 0, 0, 3, 0, 0, 0, 9, 0, 0, 0x0E, 0xA9 };  // 9 frames, 3753 bytes
            var ms = new MemoryStream();
            Frame(ms, 0x90, 0x00, 417, 32, tag);            // 128 kbps 44.1 kHz stereo, Info behind 32 bytes of side info
            for (int i = 0; i < 9; i++)
                Frame(ms, 0x90, 0x00, 417);
            MusicHeaderInfo info = Read("info.mp3", ms.ToArray(), false);
            Assert.False(info.isVBR);
            Assert.Equal(128, info.bitrate);
            // 3753 × 8 / 128 = 234.6, truncated; the byte count leaves out the Info frame's own
            // 417 bytes.
            Assert.Equal(234, info.length);                 // 3753 bytes at 128 kbps
        }

        [Fact]
        public void FileThatIsNeitherGivesFalse()
        {
            // Zeros around a single valid-looking header: with only zeros behind it, no MPEG
            // stream is found.
            var text = new MemoryStream();
            text.Write(new byte[2000], 0, 2000);
            text.Write(new byte[] { 0xFF, 0xFB, 0x90, 0x00 }, 0, 4);        // a lone frame header: no frame behind it
            text.Write(new byte[1000], 0, 1000);
            // Format code 3 differs from the PCM code 1 the other tests use; both inputs must make
            // BuildHeader return false and leave the type unknown.
            foreach (byte[] data in new[] { Wav(3, 1, 8000, 32, 400), text.ToArray() })   // float WAV, no MPEG stream
            {
                string path = Path.Combine(dir, "x.bin");
                File.WriteAllBytes(path, data);
                var info = new MusicHeaderInfo();
                Assert.False(info.BuildHeader(path, false));
                Assert.Equal((int)FileType.FILETYPE_UNKNOWN, info.filetype);
            }
        }
    }
}
