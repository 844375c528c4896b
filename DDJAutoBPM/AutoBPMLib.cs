/*
 * Estimates a track's tempo. The file is decoded to mono PCM, with RIFF WAVE parsed here and
 * anything else handed to NLayer. The PCM is reduced to an onset envelope of 100 points per
 * second, covering at most 60 seconds from the middle of the track, and then scored against
 * candidate tempos. Analyze runs ReadPcm, MakeOnsetEnvelope and FindTempo in that order, and each
 * stage passes only its return value to the next. Any exception along the way becomes BPM_INVALID,
 * with its message kept in lastError until the next Analyze call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using BrameVo;
using NLayer;

namespace DDJAutoBPM
{
    // 曲の BPM を求める (File > AutoBPM)
    // PCM にデコードし (WAV はそのまま、MP3 は NLayer)、立ち上がりエネルギーの包絡を作って、
    // 拍の間隔がいちばんよく合うテンポを BPM_INT_MIN..BPM_INT_MAX の中から選ぶ
    public class AutoBPMLib
    {
        private const int ENVELOPE_RATE = 100;     // 包絡のサンプル数 / 秒
        private const int ANALYZE_SECONDS = 60;    // 解析する長さ (曲の中ほど)

        /// <summary>
        /// Cleared at the start of each Analyze, so it stays empty after a successful run.
        /// </summary>
        private string lastError = "";

        // BPM を返す。読めないファイル・拍のないファイルは BPM_INVALID (GetLastError が理由)
        public double Analyze(string path)
        {
            lastError = "";
            try
            {
                int rate;
                float[] pcm = ReadPcm(path, out rate);
                double envelopeRate;
                float[] onset = MakeOnsetEnvelope(pcm, rate, out envelopeRate);
                double bpm = FindTempo(onset, envelopeRate);
                // A negative tempo is recorded as having no beat, but the value itself is still
                // returned unchanged.
                if (bpm < 0)
                {
                    lastError = "No beat found: " + path;
                }
                return bpm;
            }
            catch (Exception ex)
            {
                lastError = ex.Message;
                return (double)BPMEnum.BPM_INVALID;
            }
        }

        public string GetLastError()
        {
            return lastError;
        }

        // ファイルをモノラルの PCM (-1..1) にする
        private static float[] ReadPcm(string path, out int rate)
        {
            // The file is opened only to check the first four bytes. It is closed again before the
            // MP3 path reopens it by name, so any file without the RIFF signature, even one
            // shorter than four bytes, goes to NLayer.
            using (FileStream stream = File.OpenRead(path))
            {
                byte[] head = new byte[4];
                int n = stream.Read(head, 0, 4);
                stream.Position = 0;
                if (n == 4 && Encoding.ASCII.GetString(head) == "RIFF")
                {
                    return ReadWav(new BinaryReader(stream), out rate);
                }
            }
            return ReadMp3(path, out rate);
        }

        private static float[] ReadWav(BinaryReader reader, out int rate)
        {
            Stream stream = reader.BaseStream;
            // Skips the RIFF id and the overall size field. The chunks are then walked until one
            // named data is found.
            reader.ReadBytes(8);
            if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "WAVE")
            {
                throw new InvalidDataException("Not a WAVE file");
            }
            int format = 0, channels = 0, bits = 0;
            rate = 0;
            while (true)
            {
                // A full 8-byte chunk header must remain; running out before a data chunk is an
                // error.
                if (stream.Position + 8 > stream.Length)
                {
                    throw new InvalidDataException("WAVE file has no data chunk");
                }
                string id = Encoding.ASCII.GetString(reader.ReadBytes(4));
                long size = reader.ReadUInt32();
                // Chunks are word-aligned, so an odd size is followed by one pad byte: a 7-byte
                // chunk advances 8 bytes past its header.
                long next = stream.Position + size + (size & 1);
                if (id == "fmt ")
                {
                    format = reader.ReadUInt16();
                    channels = reader.ReadUInt16();
                    rate = reader.ReadInt32();
                    // Skips the byte rate (4 bytes) and block align (2 bytes) to reach the bits
                    // per sample.
                    reader.ReadBytes(6);
                    bits = reader.ReadUInt16();
                    // For an fmt body of at least 26 bytes, this skips cbSize, valid bits and
                    // channel mask (8 bytes), then reads the first two bytes of the sub-format
                    // GUID as the real format tag.
                    if (format == 0xFFFE && size >= 26)
                    {   // WAVE_FORMAT_EXTENSIBLE: サブフォーマット GUID の先頭が形式
                        reader.ReadBytes(8);
                        format = reader.ReadUInt16();
                    }
                }
                else if (id == "data")
                {
                    // The fmt chunk must come before data, because the sample layout is decided
                    // here.
                    if (channels == 0 || rate == 0)
                    {
                        throw new InvalidDataException("WAVE file has no fmt chunk before data");
                    }
                    // Only integer PCM of 8, 16, 24 or 32 bits and 32-bit IEEE float are accepted.
                    if (!((format == 1 && (bits == 8 || bits == 16 || bits == 24 || bits == 32)) || (format == 3 && bits == 32)))
                    {
                        throw new NotSupportedException("Unsupported WAVE format " + format + " (" + bits + " bit)");
                    }
                    // A declared size larger than what is left in a truncated file is clamped to
                    // the remaining bytes.
                    byte[] data = reader.ReadBytes((int)Math.Min(size, stream.Length - stream.Position));
                    int bytes = bits / 8;
                    // Only whole frames are kept: 10 bytes of 16-bit stereo give 2 frames, and the
                    // last 2 bytes are dropped.
                    float[] pcm = new float[data.Length / bytes / channels];
                    for (int i = 0; i < pcm.Length; ++i)
                    {
                        float sum = 0;
                        for (int c = 0; c < channels; ++c)
                        {
                            int p = (i * channels + c) * bytes;
                            // Each sample is scaled to about -1..1. 8-bit samples are unsigned and
                            // centred at 128. 24-bit samples are assembled little-endian, with the
                            // sign taken from the top byte through the sbyte cast, so FF FF FF
                            // gives -1/8388608.
                            if (format == 3) sum += BitConverter.ToSingle(data, p);
                            else if (bits == 8) sum += (data[p] - 128) / 128f;
                            else if (bits == 16) sum += BitConverter.ToInt16(data, p) / 32768f;
                            else if (bits == 24) sum += ((data[p] | (data[p + 1] << 8) | ((sbyte)data[p + 2] << 16))) / 8388608f;
                            else sum += BitConverter.ToInt32(data, p) / 2147483648f;
                        }
                        // Channels are averaged into one mono sample.
                        pcm[i] = sum / channels;
                    }
                    return pcm;
                }
                // Jumps to the next chunk, pad byte included; unread parts of fmt are skipped this
                // way too.
                stream.Position = next;
            }
        }

        private static float[] ReadMp3(string path, out int rate)
        {
            using (MpegFile mp3 = new MpegFile(path))
            {
                rate = mp3.SampleRate;
                int channels = mp3.Channels;
                List<float> pcm = new List<float>();
                // The buffer holds a whole number of frames, so interleaved samples stay aligned
                // with their channels across reads.
                float[] buffer = new float[4096 * channels];
                int read;
                while ((read = mp3.ReadSamples(buffer, 0, buffer.Length)) > 0)
                {
                    // A read that ends mid-frame drops the leftover samples.
                    for (int i = 0; i + channels <= read; i += channels)
                    {
                        float sum = 0;
                        for (int c = 0; c < channels; ++c) sum += buffer[i + c];
                        pcm.Add(sum / channels);
                    }
                }
                // An empty decode or a missing rate means the file was neither WAVE nor a readable
                // MP3.
                if (pcm.Count == 0 || rate <= 0)
                {
                    throw new InvalidDataException("Not a WAVE or MP3 file: " + path);
                }
                return pcm.ToArray();
            }
        }

        // 立ち上がりエネルギーの包絡: 10ms ごとのエネルギーの、増えた分だけを取る
        private static float[] MakeOnsetEnvelope(float[] pcm, int rate, out double envelopeRate)
        {
            // At 44100 Hz, hop is 441 and envelopeRate is 100.0. At 22050 Hz, hop is 220 and
            // envelopeRate is about 100.23; FindTempo uses that exact rate, so the tempo is not
            // skewed.
            int hop = Math.Max(1, rate / ENVELOPE_RATE);
            envelopeRate = (double)rate / hop;
            int count = pcm.Length / hop;
            // Centres the window: a 180-second track has 18000 points, so analysis starts at point
            // 6000 (60 s) and takes 6000 points. A track shorter than 60 s starts at 0 and uses
            // everything.
            int first = Math.Max(0, (count - ANALYZE_SECONDS * ENVELOPE_RATE) / 2);
            count = Math.Min(count, ANALYZE_SECONDS * ENVELOPE_RATE);

            float[] level = new float[count];
            for (int n = 0; n < count; ++n)
            {
                double energy = 0;
                // Mean square over one hop; trailing samples that do not fill a whole hop are
                // ignored.
                for (int i = (first + n) * hop, end = i + hop; i < end; ++i) energy += pcm[i] * pcm[i];
                level[n] = (float)(energy / hop);
            }
            float[] onset = new float[count];
            for (int n = 1; n < count; ++n)
            {
                // Only rises in energy count; onset[0] stays 0 because it has no predecessor.
                onset[n] = Math.Max(0, level[n] - level[n - 1]);
            }
            // 拍の位置のずれを少し許すよう 3 点でならす
            float[] smooth = new float[count];
            // The first and last points stay 0 because each lacks a neighbour.
            for (int n = 1; n + 1 < count; ++n)
            {
                smooth[n] = 0.25f * onset[n - 1] + 0.5f * onset[n] + 0.25f * onset[n + 1];
            }
            return smooth;
        }

        // 拍の上の包絡の平均から、拍の裏 (半拍ずれ) の平均を引いたものが最大のテンポ。
        // 半分のテンポは裏にも立ち上がりがあり、倍のテンポは拍の半分が空なので、どちらも点が下がる
        private static double FindTempo(float[] onset, double envelopeRate)
        {
            double bestBpm = (double)BPMEnum.BPM_INVALID;
            double bestScore = 0;
            // 包絡 1 点分のずれが解析の長さで積もらない刻み
            double step = 1.0 / Math.Max(onset.Length, 1);
            for (double bpm = (double)BPMEnum.BPM_INT_MIN; bpm <= (double)BPMEnum.BPM_INT_MAX; bpm *= 1 + step)
            {
                // Beat period in envelope points: at 120 BPM and 100 points per second it is 50,
                // and the off-beat probe sits 25 points later.
                double period = 60.0 * envelopeRate / bpm;
                // Tries every whole-point phase within one period.
                for (int phase = 0; phase < period; ++phase)
                {
                    double on = 0, off = 0;
                    int beats = 0;
                    // Stops while the off-beat probe still has a following point, so At can read
                    // index i+1.
                    for (double t = phase; t + period / 2 < onset.Length - 1; t += period, ++beats)
                    {
                        on += At(onset, t);
                        off += At(onset, t + period / 2);
                    }
                    // At least two beats are needed. Because bestScore starts at 0, only a tempo
                    // whose beats carry more onset than its off-beats can win; otherwise
                    // BPM_INVALID is returned.
                    if (beats >= 2 && (on - off) / beats > bestScore)
                    {
                        bestScore = (on - off) / beats;
                        bestBpm = bpm;
                    }
                }
            }
            return bestBpm;
        }

        private static double At(float[] onset, double t)
        {
            int i = (int)t;
            double f = t - i;
            // Linear interpolation: t = 10.25 gives 0.75 of onset[10] plus 0.25 of onset[11].
            return onset[i] * (1 - f) + onset[i + 1] * f;
        }
    }
}
