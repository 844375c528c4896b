/*
 * Prints a playlist through the menus and checks the PDF that comes out. An MP3 carrying a random
 * title is added to a new playlist, Print is clicked, and the PDF folder is polled until a new
 * file's extracted text holds that title. pdftotext, run as a child process, turns each PDF into
 * text.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RENNORIO.Tests.DDJContentsTests;
using RENNORIO.Tests.Job19;
using Xunit;

namespace RENNORIO.Tests.Job18
{
    [Collection("Dialogs")]
    public class PrintPlayListJobTests
    {
        // Playlist > Print prints the selected playlist through PlayListPrinter on the default printer (cups-pdf, set up by .ci/run):
        // the PDF's text holds the playlist's name, its category and its item's title
        [Fact]
        public void PlaylistPrintLandsAsAPdfWithItsText()
        {
            // The printer leaves its PDFs in this folder. The files already there are listed in
            // before and ignored.
            string pdfs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            // A random title lets this run's PDF be told apart from any other.
            string title = "Groove " + Guid.NewGuid().ToString("N").Substring(0, 8);
            Directory.CreateDirectory(pdfs);
            string[] before = Directory.GetFiles(pdfs);
            using (var h = new JobHarness())
            using (h.NamePlayLists("Sunday Mix", "Deep House"))
            {
                // The file's ID3v2.3 TIT2 frame carries the title, and the MPEG frames after it
                // make it a playable song.
                File.WriteAllBytes(Path.Combine(h.Folder, "groove.mp3"), ContentTests.Id3v23("TIT2", title).Concat(ContentTests.Mpeg(200)).ToArray());
                h.Click("CreateToolStripMenuItem");
                h.Click("createCToolStripMenuItem1");
                h.Grid("dataGridContent").SelectAll();
                h.Click("addToPlayListPToolStripMenuItem");
                h.Click("printPToolStripMenuItem");

                string pdf = null, text = "";
                Stopwatch watch = Stopwatch.StartNew();
                while (pdf == null && watch.ElapsedMilliseconds < 30000)     // other runs may print at the same time
                {
                    Thread.Sleep(200);
                    foreach (string file in Directory.GetFiles(pdfs).Except(before))
                        if ((text = PdfText(file)).Contains(title)) { pdf = file; break; }
                }
                // If no matching PDF appeared within 30 s, text holds the last file read or stays
                // empty, and this check fails before the delete is reached.
                Assert.Contains(title, text);
                Assert.Contains("Sunday Mix", text);
                Assert.Contains("Deep House", text);
                File.Delete(pdf);
            }
        }

        private static string PdfText(string pdf)
        {
            // Given "-", pdftotext writes to standard output. The path is quoted in case it holds
            // spaces.
            using (Process p = Process.Start(new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                // The output is read to the end before WaitForExit, so a full pipe cannot block
                // the child process.
                string text = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return text;
            }
        }
    }
}
