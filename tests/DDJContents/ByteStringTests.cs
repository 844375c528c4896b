/*
 * Tests ByteString, a byte buffer that carries its own text encoding. Covers length limits,
 * null-terminated fields, encoding-aware copies, trimming, case and width folding, comparison, and
 * number parsing.
 */
using System.Text;
using DDJString;
using Xunit;

namespace RENNORIO.Tests.DDJContentsTests
{
    public class ByteStringTests
    {
        [Fact]
        public void MaximumLengthKeepsRoomForTheNullAndFixedFieldsStopAtTheNull()
        {
            // Capacity 13 leaves 12 bytes of text before the null, so the 15-character input loses
            // XYZ.
            var s = new ByteString(13);                          // an 8.3 name and its null
            s.SetString("ABCDEFGH.MP3XYZ");
            Assert.Equal("ABCDEFGH.MP3", s.GetString());
            var field = new byte[50];
            Encoding.ASCII.GetBytes("Rock").CopyTo(field, 0);
            var g = new ByteString(50);
            // The 50-byte field holds Rock and then zeros; the length stops at the first null,
            // giving 4.
            g.SetStringEx(field, 50);
            Assert.Equal(4, g.GetLength());
            Assert.True(new ByteString(new byte[31]).IsNullOrEmpty());
        }

        [Fact]
        public void EncodingTurnsTheSameBytesIntoText()
        {
            var s = new ByteString { Encoding = Encoding.Unicode };
            s.SetString("Tokyo");
            // UTF-16 takes two bytes per character: 5 × 2 = 10.
            Assert.Equal(10, s.GetLength());
            var copy = new ByteString(50);
            copy.SetString(s);                                  // bytes and their encoding
            Assert.Equal("Tokyo", copy.GetString());
        }

        [Fact]
        public void TrimAndCompareMakeTheSortKey()
        {
            var s = new ByteString();
            s.SetString("  the Beatles\0\0");
            // TrimStart drops the leading spaces, and TrimEnd(0) drops the trailing null bytes.
            Assert.Equal("the Beatles", s.TrimStart((sbyte)' ').TrimEnd(0).GetString());
            var upper = ByteString.ToUpper(s.TrimStart((sbyte)' '));
            var the = new ByteString();
            the.SetString("THE ");
            Assert.True(upper.StartWith(the));
            Assert.Equal("BEATLES", upper.SubString(4, 7).GetString());
            var wide = new ByteString();
            wide.SetString("ＡＢＣ　１");
            Assert.Equal("ABC 1", wide.ToASCII().GetString());

            var a = new ByteString(); a.SetString("abc");
            var b = new ByteString(); b.SetString("ABC");
            var ab = new ByteString(); ab.SetString("ab");
            // Byte values decide the order: a (0x61) sorts after A (0x41). With true the case is
            // ignored, and a shorter prefix sorts first.
            Assert.True(a.CompareTo(b) > 0);
            Assert.Equal(0, a.CompareTo(b, true));
            Assert.True(ByteString.Compare(ab, a) < 0);
            // An empty substring does not parse, so the default 1999 comes back.
            Assert.Equal(1999, b.SubString(0, 0).ToIntDef(1999));
        }
    }
}
