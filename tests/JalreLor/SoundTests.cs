/*
 * Drives the Sound player through a rejected open, an open, play, pause, stop and a play to the
 * end, on a 0.4 s mono WAV built by MusicHeaderInfoTests.Wav. The player is closed and the temp
 * folder deleted in the finally block whatever the asserts do.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using JalreLor;
using Xunit;

namespace RENNORIO.Tests.JalreLorTests
{
    public class SoundTests
    {
        [Fact]
        public void WaveOpensPlaysEndsAndStops()
        {
            string dir = Path.Combine(Path.GetTempPath(), "jalrelor-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var sound = new Sound();
            try
            {
                string wav = Path.Combine(dir, "a.wav");
                // 8000 Hz mono 16-bit is 16000 bytes a second, so 6400 bytes last 400 ms.
                File.WriteAllBytes(wav, MusicHeaderInfoTests.Wav(1, 1, 8000, 16, 6400));   // 0.4 s
                string other = Path.Combine(dir, "a.txt");
                File.WriteAllText(other, new string('x', 3000));

                Assert.False(sound.Open(other));
                Assert.False(sound.Play());

                Assert.True(sound.Open(wav));
                Assert.Equal(400, sound.GetLength());
                Assert.Equal((int)FileType.FILETYPE_WAV_PCM, sound.GetInfo().filetype);
                Assert.True(sound.GetInfo().isMono);

                Assert.True(sound.Play());
                Assert.True(sound.IsPlaying());
                Thread.Sleep(150);
                int pos = sound.GetPosition();
                // Timing-based: the range allows for a slow start but not for running past the
                // end.
                Assert.InRange(pos, 100, 400);
                Assert.True(sound.Pause());
                Thread.Sleep(100);
                // A 20 ms margin allows for a position that moved just before the pause took hold.
                Assert.InRange(sound.GetPosition(), pos, pos + 20);        // held while paused
                Assert.True(sound.Stop());
                Assert.Equal((int)State.STATE_STOPPED, sound.GetState());
                Assert.Equal(0, sound.GetPosition());

                Assert.True(sound.Play());
                var clock = Stopwatch.StartNew();
                // Polls every 20 ms for up to 5 s until playback reports ended; the position then
                // sits at the full length.
                while (sound.GetState() != (int)State.STATE_ENDED && clock.ElapsedMilliseconds < 5000)
                    Thread.Sleep(20);
                Assert.Equal((int)State.STATE_ENDED, sound.GetState());
                Assert.Equal(400, sound.GetPosition());
                Assert.True(sound.Stop());
            }
            finally
            {
                sound.Close();
                Directory.Delete(dir, true);
            }
        }
    }
}
