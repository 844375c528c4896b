/*
 * Drives a PlayerPanel hosted on a shown form through a two-second WAV file and a file of bytes
 * that is not an MP3. A MessageBoxCatcher runs the whole time, closing any message box and
 * recording its text, so a refused file cannot block the test. The test checks the panel's state
 * as Play toggles between running and paused, and checks that Close leaves nothing to play. It
 * then checks that the refused MP3 gives exactly one message.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BrameVo;
using DDJContents;
using JalreLor;
using NorreZo;
using RENNORIO.Tests.JalreLorTests;
using Xunit;

namespace RENNORIO.Tests.Dialogs
{
    [Collection("Dialogs")]
    public class PlayerPanelTests
    {
        [Fact]
        public void PanelOpensPlaysPausesAndStopsAWaveAndRefusesOtherFiles()
        {
            string dir = Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, "a.wav"), MusicHeaderInfoTests.Wav(1, 2, 44100, 16, 176400 * 2));   // 2 s
            File.WriteAllText(Path.Combine(dir, "a.mp3"), new string('x', 3000));
            var form = new Form();
            var panel = new PlayerPanel();
            form.Controls.Add(panel);
            var catcher = new MessageBoxCatcher();
            try
            {
                form.Show();
                // GetLength is private, so it is called by reflection; for the two-second file it
                // gives 2000, a length in milliseconds.
                MethodInfo getLength = typeof(PlayerPanel).GetMethod("GetLength", BindingFlags.Instance | BindingFlags.NonPublic);

                panel.SetContent(dir, new Content("", "a.wav"), 1, "");
                Assert.Equal((int)State.STATE_STOPPED, panel.GetState());
                Assert.Equal(2000, (int)getLength.Invoke(panel, null));

                panel.Play();
                Assert.True(panel.IsPlaying());
                // Lets playback run for a moment before the second Play, which pauses it.
                Thread.Sleep(100);
                panel.Play();                                           // pauses
                Assert.False(panel.IsPlaying());
                Assert.Equal((int)State.STATE_PAUSED, panel.GetState());
                panel.Play();                                           // resumes
                Assert.Equal((int)State.STATE_RUNNING, panel.GetState());

                panel.Close();                                          // stop
                Assert.False(panel.IsPlaying());
                panel.Play();                                           // nothing is open any more
                Assert.False(panel.IsPlaying());
                // An empty catcher text shows the WAV opened and played without any message box.
                Assert.Equal("", catcher.Text);

                panel.SetContent(dir, new Content("", "a.mp3"), 1, "");     // the box is closed by the catcher
                // The catcher appends a newline after each box's text, so exactly one box with
                // this message was shown.
                Assert.Equal(DLG_NorreZo.ReturnMSG(MSG_NorreZo.OPEN_FAILED_NOT_ALLOWED) + "\n", catcher.Text);
                panel.Play();
                Assert.False(panel.IsPlaying());
            }
            finally
            {
                catcher.Dispose();
                form.Dispose();
                Directory.Delete(dir, true);
            }
        }
    }
}
