/*
 * Prints a two-item playlist through PlayListPrinter, with a counting controller in place of the
 * printer. After Print returns, the test polls the printer's Status until it settles. It then
 * checks the error text, the end state and the page count.
 */
using System;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Threading;
using DDJContents;
using GarvoNixPrinter;
using Xunit;

namespace RENNORIO.Tests.Playlists
{
    public class PlayListPrinterTests
    {
        // counts the pages the printer hands over, keeps them off any real printer
        private class CountingController : PreviewPrintController
        {
            public int Pages;

            /// <summary>
            /// PreviewPrintController renders pages to images instead of a device; counting in
            /// OnEndPage adds one for each finished page.
            /// </summary>
            public override void OnEndPage(PrintDocument document, PrintPageEventArgs e)
            {
                Pages++;
                base.OnEndPage(document, e);
            }
        }

        // Mono takes page settings from an installed printer only (CUPS, set up by .ci/run)
        [Fact]
        public void TwoItemPlayListPrintsOnePageAndEndsAtEnd()
        {
            ContentsManager cm = new ContentsManager();
            cm.Add(new Content("MUSIC", "ONE.MP3"));
            cm.Add(new Content("MUSIC", "TWO.MP3"));

            using (PlayListPrinter printer = new PlayListPrinter())
            {
                // Init must succeed before the controller and the playlist details are set and
                // Print is called.
                Assert.True(printer.Init());
                CountingController controller = new CountingController();
                printer.PrintController = controller;
                printer.PlayListName = "Mix";
                printer.CategoryName = "House";
                printer.PrintContents = cm;

                Assert.True(printer.Print());
                Stopwatch watch = Stopwatch.StartNew();
                // The loop stops on End or Error, or after 30 s, so a stuck print fails the
                // assertions below instead of hanging the run.
                while (printer.Status != PrintState.End && printer.Status != PrintState.Error && watch.ElapsedMilliseconds < 30000)
                    Thread.Sleep(50);

                Assert.Equal("", printer.ErrorMessage);
                Assert.Equal(PrintState.End, printer.Status);
                Assert.Equal(1, controller.Pages);
            }
        }
    }
}
