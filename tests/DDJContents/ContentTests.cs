/*
 * Builds MP3 and WAV files byte by byte in a temporary folder and runs them through
 * ContentsManager, Content and ID3Tag. The helpers write MPEG frames, ID3v2.3, ID3v2.2 and ID3v1
 * tags, and a PCM WAV with an ID32 chunk; Load adds one file and returns it as a Content. The
 * tests read tags, change them, save, and read them again. They also cover the async load and save
 * flags, refused files with their error codes, and CSV export. Each test instance gets its own
 * folder, which Dispose removes.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using DDJContents;
using DDJString;
using Xunit;

namespace RENNORIO.Tests.DDJContentsTests
{
    public class ContentTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test writes into its own folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "ddjcontents-" + Guid.NewGuid().ToString("N"));

        public ContentTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        // MPEG1 Layer III, 128 kbps, 44.1 kHz, stereo: 417-byte frames
        internal static byte[] Mpeg(int frames)
        {
            // Only the three header bytes of each frame are set; the rest of the frame stays zero.
            var b = new byte[417 * frames];
            for (int i = 0; i < frames; i++) { b[i * 417] = 0xFF; b[i * 417 + 1] = 0xFB; b[i * 417 + 2] = 0x90; }
            return b;
        }

        /// <summary>
        /// Takes pairs of frame ID and text, such as "TIT2", "Song", and writes each pair as an
        /// ID3v2.3 text frame.
        /// </summary>
        internal static byte[] Id3v23(params string[] idText)
        {
            var frames = new MemoryStream();
            for (int i = 0; i < idText.Length; i += 2)
            {
                byte[] text = Encoding.ASCII.GetBytes(idText[i + 1]);
                frames.Write(Encoding.ASCII.GetBytes(idText[i]), 0, 4);
                // The frame size counts the text plus the encoding byte; for example, "Song" gives
                // 5.
                int size = text.Length + 1;
                // Four big-endian size bytes, two zero flag bytes, then encoding byte 0 for
                // single-byte text.
                frames.Write(new byte[] { (byte)(size >> 24), (byte)(size >> 16), (byte)(size >> 8), (byte)size, 0, 0, 0 }, 0, 7);
                frames.Write(text, 0, text.Length);
            }
            int n = (int)frames.Length;
            var tag = new MemoryStream();
            // A ten-byte header: ID3, version 3.0, no flags, then the body size split into four
            // 7-bit bytes.
            tag.Write(new byte[] { 0x49, 0x44, 0x33, 3, 0, 0, (byte)(n >> 21 & 127), (byte)(n >> 14 & 127), (byte)(n >> 7 & 127), (byte)(n & 127) }, 0, 10);
            frames.WriteTo(tag);
            return tag.ToArray();
        }

        private static byte[] Id3v1(string title, string artist, string year, byte genre)
        {
            var t = new byte[128];
            // A fixed 128-byte layout: TAG, a 30-byte title, a 30-byte artist, a 30-byte album
            // left empty, then the year. The genre number goes in the last byte.
            Encoding.ASCII.GetBytes("TAG" + title.PadRight(30, '\0') + artist.PadRight(30, '\0') + new string('\0', 30) + year).CopyTo(t, 0);
            t[127] = genre;
            return t;
        }

        /// <summary>
        /// Builds a 16-bit PCM WAV at 44100 Hz with the given channel count and data length, an
        /// optional extra chunk, and the tag in an ID32 chunk at the end.
        /// </summary>
        private static byte[] Wav(int dataBytes, short channels, byte[] id3, byte[] chunk = null)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(0); w.Write(Encoding.ASCII.GetBytes("WAVE"));
            w.Write(Encoding.ASCII.GetBytes("fmt ")); w.Write(16); w.Write((short)1); w.Write(channels);
            // Byte rate and block align follow from 2 bytes per sample; stereo gives 44100 × 2 × 2
            // = 176400 bytes per second.
            w.Write(44100); w.Write(44100 * 2 * channels); w.Write((short)(2 * channels)); w.Write((short)16);
            w.Write(Encoding.ASCII.GetBytes("data")); w.Write(dataBytes); w.Write(new byte[dataBytes]);
            if (chunk != null) w.Write(chunk);
            w.Write(Encoding.ASCII.GetBytes("ID32")); w.Write(id3.Length); w.Write(id3);
            // The RIFF size is patched once the length is known: the whole file minus the 8-byte
            // RIFF header.
            w.Seek(4, SeekOrigin.Begin); w.Write((int)ms.Length - 8);
            return ms.ToArray();
        }

        private string Write(string name, params byte[][] parts)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, parts.SelectMany(p => p).ToArray());
            return path;
        }

        private static Content Load(string path)
        {
            var m = new ContentsManager();
            // A bad file fails here with its error code, not later in the test.
            Assert.True(m.AddList(path));
            Assert.Equal(ContentTypeErrorEnum.CTE_SUCCESS, m.ContentTypeErrorCode);
            return m.GetLast();
        }

        [Fact]
        public void Mp3TagsAreReadChangedSavedAndReadAgain()
        {
            string v2 = Write("v2.mp3", Id3v23("TIT2", "Song", "TPE1", "Band", "TALB", "Disc", "TCON", "Rock", "TYER", "2005", "TBPM", "128"), Mpeg(100));
            Content c = Load(v2);
            Assert.Equal(new[] { "Song", "Band", "Disc", "Rock" }, new[] { c.MusicName, c.Artist, c.Album, c.MusicGenre }.Select(s => s.GetString()));
            Assert.Equal(2005, c.RecYearN);
            // TBPM 128 comes back as 1280, so Bpm is kept in tenths.
            Assert.Equal(1280, c.Bpm);
            // Duration is counted in 75ths of a second: 100 frames × 1152 samples × 75 / 44100 =
            // 195 after integer division.
            Assert.Equal(100u * 1152 * 75 / 44100, c.Duration);
            Assert.Equal(v2, Path.Combine("/", c.pathName, c.fileName));   // short path as given

            c.MusicName.SetString("Other");
            c.RecYearN = 1999;
            Assert.True(c.Save("/"));
            c = Load(v2);
            Assert.Equal("Other", c.MusicName.GetString());
            Assert.Equal("Band", c.Artist.GetString());
            Assert.Equal(1999, c.RecYearN);

            // only ID3v1: genre number to name; saving upgrades to ID3v2.3 before the audio
            string v1 = Write("v1.mp3", Mpeg(100), Id3v1("Old", "Singer", "1987", 13));
            c = Load(v1);
            Assert.Equal("Old", c.MusicName.GetString());
            // The ID3v1 genre number 13 is read as the name Pop.
            Assert.Equal("Pop", c.MusicGenre.GetString());
            Assert.Equal(1987, c.RecYearN);
            c.Artist.SetString("Changed");
            Assert.True(c.Save("/"));
            Assert.Equal("ID3", Encoding.ASCII.GetString(File.ReadAllBytes(v1), 0, 3));
            c = Load(v1);
            Assert.Equal("Changed", c.Artist.GetString());
            // The genre survives the upgrade as its name.
            Assert.Equal("Pop", c.MusicGenre.GetString());
        }

        [Fact]
        public void WavRiffTagIsReadAndSaved()
        {
            string wav = Write("a.wav", Wav(176400, 2, Id3v23("TIT2", "Wave", "TPE1", "Me")));
            Content c = Load(wav);
            Assert.Equal("Wave", c.MusicName.GetString());
            // 176400 bytes of stereo data is one second at 176400 bytes per second, which is 75 in
            // Duration's units.
            Assert.Equal(75u, c.Duration);
            c.Album.SetString("Live");
            Assert.True(c.Save("/"));
            byte[] b = File.ReadAllBytes(wav);
            // Saving rewrites the RIFF size, so it still matches the file length minus 8.
            Assert.Equal(b.Length - 8, BitConverter.ToInt32(b, 4));
            c = Load(wav);
            Assert.Equal("Live", c.Album.GetString());
            Assert.Equal("Me", c.Artist.GetString());

            // a LIST chunk of odd size (15) and its pad byte before the tag
            byte[] list = Encoding.ASCII.GetBytes("LIST\u000f\0\0\0INFOISFT\u0003\0\0\0abc\0");
            c = Load(Write("b.wav", Wav(176400, 2, Id3v23("TIT2", "Padded"), list)));
            Assert.Equal("Padded", c.MusicName.GetString());
        }

        [Fact]
        public void Mp3WithTwoTagsIsSavedBeforeItsAudio()
        {
            // After saving, a single tag must be followed directly by the unchanged 100 frames.
            string mp3 = Write("twice.mp3", Id3v23("TIT2", "Song"), Id3v23("TPE1", "A longer artist name"), Mpeg(100));
            Content c = Load(mp3);
            Assert.True(c.Save("/"));
            byte[] b = File.ReadAllBytes(mp3);
            long start = 0;
            // start comes back as the offset where the audio begins in the saved file.
            Assert.True(ID3Tag.AnalysisID3Tag(new BinaryReader(new MemoryStream(b)), ref start));
            Assert.Equal(Mpeg(100), b.Skip((int)start));
        }

        private static byte[] Id3v22(params string[] idText)
        {
            var tag = new MemoryStream();
            // An ID3v2.2 header with version byte 2; its size byte is filled in at the end.
            tag.Write(new byte[] { 0x49, 0x44, 0x33, 2, 0, 0, 0, 0, 0, 0 }, 0, 10);
            for (int i = 0; i < idText.Length; i += 2)
            {
                byte[] text = Encoding.ASCII.GetBytes(idText[i + 1]);
                tag.Write(Encoding.ASCII.GetBytes(idText[i]), 0, 3);
                // v2.2 frames use a 3-byte ID and a 3-byte size; the fourth byte here is the
                // encoding byte, so the size is the text length plus 1.
                tag.Write(new byte[] { 0, 0, (byte)(text.Length + 1), 0 }, 0, 4);
                tag.Write(text, 0, text.Length);
            }
            byte[] b = tag.ToArray();
            // Only the last size byte is set, so this helper works only while the body stays under
            // 128 bytes.
            b[9] = (byte)(b.Length - 10);
            return b;
        }

        [Fact]
        public void Id3v22TrackNumberIsReadAndWrittenAsTRK()
        {
            var tag = new ID3Tag();
            // TRC comes before TRK in the tag, and the track must still be read from TRK as 5.
            Assert.True(tag.Load(new BinaryReader(new MemoryStream(Id3v22("TT2", "Song", "TRC", "JPABC0512345", "TRK", "5")))));
            Assert.Equal("5", tag.GetData(TagValue.TAG_TRACK).GetString());

            tag = new ID3Tag();
            Assert.True(tag.Load(new BinaryReader(new MemoryStream(Id3v22("TT2", "Song")))));
            // Setting the track on a v2.2 tag is expected to write a TRK frame; reloading the
            // bytes from GetBuffer reads it back.
            tag.SetData(TagValue.TAG_TRACK, "6");
            var again = new ID3Tag();
            Assert.True(again.Load(new BinaryReader(new MemoryStream(tag.GetBuffer()))));
            Assert.Equal("6", again.GetData(TagValue.TAG_TRACK).GetString());
        }

        [Fact]
        public void ByteStringConversionsKeepTheLastByteAndTheDefault()
        {
            // Embedded nulls are dropped rather than ending the text: AB\0CD gives ABCD.
            Assert.Equal("ABCD", Content.GetStringMultiLine(new ByteString(Encoding.ASCII.GetBytes("AB\0CD"))));
            // Text that is not a number yields the default: 12x gives 7, and n/a gives 1.5.
            Assert.Equal(7, Content.GetUInt16(Content.GetBytes("12x"), 7));
            Assert.Equal(1.5, Content.GetDouble(Content.GetBytes("n/a"), 1.5));
        }

        [Fact]
        public void AsyncLoadAndSaveAreBusyUntilTheirResult()
        {
            Content c = Load(Write("async.mp3", Id3v23("TIT2", "Song"), Mpeg(100)));
            for (int i = 0; i < 5; i++)     // the worker thread may or may not start before the first poll
            {
                c.LoadAsync("/");
                while (c.IsLoding()) Thread.Sleep(1);
                Assert.True(c.IsLodingResult());
                c.SaveAsync("/");
                while (c.IsSaving()) Thread.Sleep(1);
                Assert.True(c.IsSavingResult());
            }
        }

        [Fact]
        public void OtherFilesAreRefusedWithTheirCode()
        {
            // Each file is refused for a different reason: text named .mp3, MPEG data named .wav,
            // a mono WAV, and a zero-byte file.
            var cases = new[]
            {
                Tuple.Create(Write("t.mp3", Encoding.ASCII.GetBytes("not music at all")), ContentTypeErrorEnum.CTE_NOSUPORTED_MEDIA),
                Tuple.Create(Write("m.wav", Mpeg(20)), ContentTypeErrorEnum.CTE_INVALID_EXTENTION),
                Tuple.Create(Write("mono.wav", Wav(1000, 1, Id3v23())), ContentTypeErrorEnum.CTE_INVALID_CHANEL),
                Tuple.Create(Write("empty.mp3"), ContentTypeErrorEnum.CTE_NULL_DATA),
            };
            foreach (var t in cases)
            {
                var m = new ContentsManager();
                Assert.False(m.AddList(t.Item1));
                Assert.Equal(t.Item2, m.ContentTypeErrorCode);
                // A refused file is not added to the manager.
                Assert.Empty(m);
            }
        }

        [Fact]
        public void SaveCsvWritesOneLinePerContent()
        {
            var m = new ContentsManager();
            // 2000 frames × 1152 / 44100 ≈ 52.2 seconds, written as 00:00:52; the 100-frame files
            // give 00:00:02.
            Assert.True(m.AddList(Write("one.mp3", Id3v23("TIT2", "First", "TBPM", "90"), Mpeg(2000))));
            Assert.True(m.AddList(Write("two.mp3", Mpeg(100), Id3v1("Second", "Duo", "2001", 17))));
            Assert.True(m.AddList(Write("three.mp3", Id3v23("TIT2", "Say \"Hi\""), Mpeg(100))));
            // The artist is changed after AddList, so the CSV must be written from the in-memory
            // values, including non-ASCII text.
            m.GetLast().Artist.SetString("東京");
            string csv = Path.Combine(dir, "list.csv");
            Assert.True(m.SaveCsv(csv));
            // Every field is quoted, with inner quotes doubled, except a missing year or BPM,
            // which is left empty and unquoted. BPM is written as a whole number again, and ID3v1
            // genre 17 appears as Rock.
            Assert.Equal(new[]
            {
                "\"No.\",\"Title\",\"Artist\",\"Album\",\"Genre\",\"Time\",\"Year\",\"BPM\",\"FileName\"",
                "\"1\",\"First\",\"\",\"\",\"\",\"00:00:52\",,\"90\",\"one.mp3\"",
                "\"2\",\"Second\",\"Duo\",\"\",\"Rock\",\"00:00:02\",\"2001\",,\"two.mp3\"",
                "\"3\",\"Say \"\"Hi\"\"\",\"東京\",\"\",\"\",\"00:00:02\",,,\"three.mp3\"",
            }, File.ReadAllLines(csv));
        }
    }
}
