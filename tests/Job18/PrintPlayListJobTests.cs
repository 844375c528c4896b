using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RENNORIO.Tests.Job19;
using Xunit;

namespace RENNORIO.Tests.Job18
{
    [Collection("Dialogs")]
    public class PrintPlayListJobTests
    {
        // Playlist > Print on the My Favorite tab prints through PlayListPrinter on the default printer (cups-pdf, set up by .ci/run)
        [Fact]
        public void PlaylistPrintOnMyFavoriteLandsAsAPdf()
        {
            string pdfs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            Directory.CreateDirectory(pdfs);
            string[] before = Directory.GetFiles(pdfs);
            using (var h = new JobHarness())
            {
                Label favorite = h.Field<Label>("labelTabMyFavorite");
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(favorite, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
                Application.DoEvents();
                h.Click("printPToolStripMenuItem");

                string[] after = Directory.GetFiles(pdfs);
                Stopwatch watch = Stopwatch.StartNew();
                while (after.Length <= before.Length && watch.ElapsedMilliseconds < 30000)
                {
                    Thread.Sleep(200);
                    after = Directory.GetFiles(pdfs);
                }
                Assert.True(after.Length > before.Length);     // other runs may print at the same time
                Assert.Equal(BrameVo.DLG_RENNORIO.ReturnMSG(BrameVo.MSG_RENNORIO.DB_CREATE_ADD_ALL) + "\n", h.Messages);
                foreach (string file in after)
                    if (Array.IndexOf(before, file) < 0) File.Delete(file);
            }
        }
    }
}
