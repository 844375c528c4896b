/*
 * Tests the ID3 tag editing dialog on a real MP3 file. Mp3 builds the file in memory: an ID3v2.3
 * header, two text frames, padding, and then plain audio frames. The test loads the file into the
 * dialog and edits the title, year and BPM through its controls. It then confirms with OK, has the
 * dialog save, and reads the file back through Content to see what was kept.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DDJContents;
using DDJID3TagEditDlg;
using Xunit;

namespace RENNORIO.Tests.Dialogs
{
    [Collection("Dialogs")]
    public class ID3TagEditDlgTests
    {
        // an MPEG-1 Layer III file (128 kbps, 44.1 kHz, stereo) with an ID3v2.3 tag
        internal static byte[] Mp3(string title, string year)
        {
            var ms = new MemoryStream();
            var frames = new MemoryStream();
            // Each frame is a 4-byte ID, a 4-byte big-endian size, two flag bytes and one encoding
            // byte set to 0, followed by the text; the size is text length + 1 so that it counts
            // the encoding byte.
            foreach (var f in new[] { Tuple.Create("TIT2", title), Tuple.Create("TYER", year) })
            {
                byte[] text = Encoding.GetEncoding(28591).GetBytes(f.Item2);
                frames.Write(Encoding.ASCII.GetBytes(f.Item1), 0, 4);
                int size = text.Length + 1;
                frames.Write(new byte[] { (byte)(size >> 24), (byte)(size >> 16), (byte)(size >> 8), (byte)size, 0, 0, 0 }, 0, 7);
                frames.Write(text, 0, text.Length);
            }
            // The ID3 tag size leaves out the 10-byte header; "Old title" and "1999" give frames
            // of 20 and 15 bytes, so tagSize is 35 + 256 = 291.
            int tagSize = (int)frames.Length + 256;                     // some padding
            // The size is written seven bits per byte, as ID3v2 requires, so 291 becomes 0, 0, 2,
            // 35 (2 × 128 + 35).
            ms.Write(new byte[] { (byte)'I', (byte)'D', (byte)'3', 3, 0, 0,
                (byte)((tagSize >> 21) & 0x7F), (byte)((tagSize >> 14) & 0x7F), (byte)((tagSize >> 7) & 0x7F), (byte)(tagSize & 0x7F) }, 0, 10);
            frames.WriteTo(ms);
            ms.Write(new byte[256], 0, 256);
            for (int i = 0; i < 40; i++)
            {
                var frame = new byte[417];
                frame[0] = 0xFF; frame[1] = 0xFB; frame[2] = 0x90; frame[3] = 0x00;
                ms.Write(frame, 0, frame.Length);
            }
            return ms.ToArray();
        }

        [Fact]
        public void EditedTagsAreSavedAndOutOfRangeValuesRefused()
        {
            string dir = Path.Combine(Path.GetTempPath(), "id3dlg-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, "a.mp3"), Mp3("Old title", "1999"));
            var dlg = new ID3TagEditDlg();
            try
            {
                dlg.Show();
                Assert.True(dlg.LoadState(new Content("", "a.mp3"), dir, null, true, true));
                Assert.Equal("Old title", dlg.Controls["textBoxTitle"].Text);
                Assert.Equal("1999", dlg.Controls["textBoxRecYear"].Text);
                // Right after loading nothing has been edited, so OK is still off; the edits below
                // turn it on.
                Assert.False(dlg.buttonOK.Enabled);

                dlg.Controls["textBoxTitle"].Text = "New title";
                dlg.Controls["textBoxRecYear"].Text = "1800";           // before 1901: refused, no year kept
                dlg.Controls["maskedTextBoxBPM"].Text = "700.0";        // above 599.9: held at 599.9
                Assert.True(dlg.buttonOK.Enabled);
                dlg.buttonOK.PerformClick();
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                // Pressing OK only sets DialogResult; the tags reach the file through SaveState.
                dlg.SaveState();                                         // what the caller does on OK

                var read = new Content("", "a.mp3");
                Assert.True(read.Load(dir));
                Assert.Equal("New title", read.MusicName.GetString());
                Assert.Equal(-1, read.RecYearN);
                // BPM is stored in tenths, so the 599.9 it was held at reads back as 5999.
                Assert.Equal(5999, read.Bpm);
            }
            finally
            {
                dlg.Dispose();
                Directory.Delete(dir, true);
            }
        }
    }
}
