/*
 * Checks tempo detection against synthetic WAV files and against a text file. Each test writes its
 * input into a per-instance temporary folder, passes the path to a new AutoBPMLib and checks the
 * returned value, reading GetLastError after the failing case. xUnit builds a fresh instance for
 * each test, so the constructor and Dispose give every test its own folder.
 */
using System;
using System.IO;
using DDJAutoBPM;
using Xunit;

namespace RENNORIO.Tests.MMANLibs
{
    public class AutoBPMLibTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "rennorio-bpm-" + Guid.NewGuid().ToString("N"));

        public AutoBPMLibTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        // 20 s click track: a decaying 1 kHz burst on every beat, from 0.13 s on
        internal static string WriteClickTrack(string dir, double bpm, int channels, int bits)
        {
            const int rate = 44100;
            // 20 s at 44.1 kHz is 882,000 frames. bits must be 16 or 24, since any other value is
            // written out as 3-byte samples.
            int frames = rate * 20, bytes = bits / 8;
            string path = Path.Combine(dir, bpm + ".wav");
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                int dataSize = frames * channels * bytes;
                // The RIFF size counts everything after its own 8 bytes: "WAVE" (4), the fmt chunk
                // (8 + 16) and the data header (8), which makes 36 + dataSize.
                w.Write("RIFF".ToCharArray()); w.Write(36 + dataSize); w.Write("WAVE".ToCharArray());
                w.Write("fmt ".ToCharArray()); w.Write(16); w.Write((short)1); w.Write((short)channels);
                w.Write(rate); w.Write(rate * channels * bytes); w.Write((short)(channels * bytes)); w.Write((short)bits);
                w.Write("data".ToCharArray()); w.Write(dataSize);
                double beat = 60.0 / bpm;
                for (int i = 0; i < frames; ++i)
                {
                    double t = i / (double)rate - 0.13;
                    // since is the time past the last beat. At 96 BPM a beat is 0.625 s, so t =
                    // 1.3 gives 1.3 − 2 × 0.625 = 0.05, which falls outside the 0.03 s burst.
                    double since = t - Math.Floor(t / beat) * beat;
                    // The envelope falls to exp(−4.5), about 1 %, by the end of the 30 ms burst;
                    // before 0.13 s t is negative and the track is silent.
                    double v = t >= 0 && since < 0.03 ? 0.8 * Math.Exp(-since * 150) * Math.Sin(2 * Math.PI * 1000 * since) : 0;
                    // Full scale is 32,767 for 16 bits, so the loudest sample is about 0.8 ×
                    // 32,767 ≈ 26,200.
                    int s = (int)(v * ((1 << (bits - 1)) - 1));
                    for (int c = 0; c < channels; ++c)
                    {
                        // Every channel gets the same sample. 24-bit samples go out as three
                        // little-endian bytes, and shifting a negative int keeps its sign bits, so
                        // the top byte carries the sign.
                        if (bits == 16) w.Write((short)s);
                        else { w.Write((byte)s); w.Write((byte)(s >> 8)); w.Write((byte)(s >> 16)); }
                    }
                }
            }
            return path;
        }

        [Fact]
        public void ClickTracksGiveTheirTempoNotHalfOrDouble()
        {
            AutoBPMLib lib = new AutoBPMLib();
            // The ±1 BPM windows rule out the half and double tempos (48 or 192, and 64 or 256);
            // the two calls cover mono 16-bit and stereo 24-bit input.
            Assert.InRange(lib.Analyze(WriteClickTrack(dir, 96, 1, 16)), 95.0, 97.0);
            Assert.InRange(lib.Analyze(WriteClickTrack(dir, 128, 2, 24)), 127.0, 129.0);
        }

        [Fact]
        public void FileThatIsNotAudioGivesBelow60AndAReason()
        {
            string path = Path.Combine(dir, "notes.mp3");
            File.WriteAllText(path, "this is not audio\n");
            AutoBPMLib lib = new AutoBPMLib();
            Assert.True(lib.Analyze(path) < 60.0);
            Assert.False(string.IsNullOrEmpty(lib.GetLastError()));
        }
    }
}
