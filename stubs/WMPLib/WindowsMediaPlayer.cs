// Stand-in for Windows Media Player's COM interop (WMPLib, Interop.WMPLib.dll), which Debian lacks.
// Only the members JalreLor.Sound calls. It plays no sound: opening a URL reads the media's duration
// from the file (a WAV from its RIFF header, an MP3 through NLayer); while playing, the position moves
// with the clock, and PlayStateChange(wmppsMediaEnded) is raised when it reaches the duration.
// Events go through the SynchronizationContext of the thread that created the player (a WinForms UI
// thread gets them on its message loop, as with the COM control); without one they come on a timer thread.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;

namespace WMPLib
{
    public enum WMPPlayState
    {
        wmppsStopped = 1,
        wmppsPaused = 2,
        wmppsPlaying = 3,
        wmppsMediaEnded = 8,
    }

    public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(int NewState);

    public interface IWMPMedia
    {
        /// <summary>Length of the media in seconds.</summary>
        double duration { get; }
        string getItemInfo(string bstrItemName);
        void setItemInfo(string bstrItemName, string bstrVal);
    }

    public interface IWMPControls
    {
        void play();
        void stop();
        void pause();
    }

    public class WindowsMediaPlayerClass : IWMPControls
    {
        private readonly object m_lock = new object();
        private readonly SynchronizationContext m_context = SynchronizationContext.Current;
        private readonly Stopwatch m_clock = new Stopwatch();
        private string m_url = string.Empty;
        private Media m_media;
        private WMPPlayState m_state = WMPPlayState.wmppsStopped;
        private double m_position;      // seconds, when m_clock was last started
        private Timer m_endTimer;
        private int m_generation;       // a timer of an older generation has been cancelled

        public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;

        public string URL
        {
            get { return m_url; }
            // Setting the URL here only reads the media and leaves the player stopped, unlike
            // Windows Media Player, which with its default autoStart setting starts playing the
            // new media at once.
            set
            {
                close();
                m_url = value ?? string.Empty;
                if (m_url.Length > 0)
                {
                    m_media = new Media(m_url);
                }
            }
        }

        public IWMPMedia currentMedia
        {
            get { return m_media; }
        }

        public IWMPControls controls
        {
            get { return this; }
        }

        /// <summary>
        /// The volume is only stored and changes nothing here, since no sound is made, whereas in
        /// Windows Media Player this value, from 0 to 100, sets how loud playback is.
        /// </summary>
        public int volume { get; set; } = 50;

        /// <summary>
        /// Muting is only stored here and has no effect, unlike Windows Media Player, where it
        /// silences the output.
        /// </summary>
        public bool mute { get; set; }

        /// <summary>Position in seconds.</summary>
        public double currentPosition
        {
            get
            {
                lock (m_lock)
                {
                    return __position();
                }
            }
            set
            {
                lock (m_lock)
                {
                    if (m_media == null)
                        return;
                    m_position = Math.Max(0.0, Math.Min(value, m_media.duration));
                    if (m_state == WMPPlayState.wmppsPlaying)
                    {
                        m_clock.Restart();
                        __schedule_end();
                    }
                }
            }
        }

        public void close()
        {
            lock (m_lock)
            {
                __cancel_end();
                m_clock.Reset();
                m_media = null;
                m_url = string.Empty;
                m_position = 0.0;
                m_state = WMPPlayState.wmppsStopped;
            }
        }

        public void play()
        {
            lock (m_lock)
            {
                if (m_media == null || m_state == WMPPlayState.wmppsPlaying)
                    return;
                if (m_position >= m_media.duration)
                    m_position = 0.0;
                m_state = WMPPlayState.wmppsPlaying;
                m_clock.Restart();
                __schedule_end();
            }
            __raise(WMPPlayState.wmppsPlaying);
        }

        public void pause()
        {
            lock (m_lock)
            {
                if (m_state != WMPPlayState.wmppsPlaying)
                    return;
                m_position = __position();
                __cancel_end();
                m_clock.Reset();
                m_state = WMPPlayState.wmppsPaused;
            }
            __raise(WMPPlayState.wmppsPaused);
        }

        public void stop()
        {
            lock (m_lock)
            {
                if (m_media == null)
                    return;
                __cancel_end();
                m_clock.Reset();
                m_position = 0.0;
                m_state = WMPPlayState.wmppsStopped;
            }
            __raise(WMPPlayState.wmppsStopped);
        }

        private double __position()
        {
            if (m_media == null)
                return 0.0;
            double pos = m_position;
            if (m_state == WMPPlayState.wmppsPlaying)
                pos += m_clock.Elapsed.TotalSeconds;
            return Math.Min(pos, m_media.duration);
        }

        private void __schedule_end()
        {
            __cancel_end();
            int generation = m_generation;
            double due = Math.Max(0.0, m_media.duration - m_position) * 1000.0;
            m_endTimer = new Timer(__on_end, generation, (long)Math.Ceiling(due), Timeout.Infinite);
        }

        private void __cancel_end()
        {
            m_generation++;
            if (m_endTimer != null)
            {
                m_endTimer.Dispose();
                m_endTimer = null;
            }
        }

        private void __on_end(object generation)
        {
            lock (m_lock)
            {
                if ((int)generation != m_generation || m_state != WMPPlayState.wmppsPlaying)
                    return;
                __cancel_end();
                m_clock.Reset();
                m_position = m_media.duration;
                m_state = WMPPlayState.wmppsMediaEnded;
            }
            __raise(WMPPlayState.wmppsMediaEnded);
        }

        private void __raise(WMPPlayState state)
        {
            _WMPOCXEvents_PlayStateChangeEventHandler handler = PlayStateChange;
            if (handler == null)
                return;
            if (m_context != null)
                m_context.Post(_ => handler((int)state), null);
            else
                handler((int)state);
        }
    }

    internal class Media : IWMPMedia
    {
        private readonly double m_duration;
        private readonly Dictionary<string, string> m_items = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        internal Media(string url)
        {
            long audioBytes;
            m_duration = __read_duration(url, out audioBytes);
            if (m_duration > 0.0)
            {
                // bits per second, averaged over the audio data, as WMP gives it
                long bps = (long)(audioBytes * 8 / m_duration);
                m_items["Bitrate"] = bps.ToString(CultureInfo.InvariantCulture);
            }
        }

        public double duration
        {
            get { return m_duration; }
        }

        /// <summary>
        /// Only "Bitrate" and names stored through setItemInfo give a value in this stub, while
        /// Windows Media Player answers many more attribute names from the media's own metadata.
        /// </summary>
        public string getItemInfo(string bstrItemName)
        {
            string value;
            return m_items.TryGetValue(bstrItemName ?? string.Empty, out value) ? value : string.Empty;
        }

        public void setItemInfo(string bstrItemName, string bstrVal)
        {
            m_items[bstrItemName ?? string.Empty] = bstrVal ?? string.Empty;
        }

        // Seconds; 0 for a file that can't be read as WAV or MPEG audio (WMP shows such media as 0:00).
        private static double __read_duration(string path, out long audioBytes)
        {
            audioBytes = 0;
            try
            {
                using (BinaryReader br = new BinaryReader(File.OpenRead(path)))
                {
                    Stream s = br.BaseStream;
                    byte[] riff = br.ReadBytes(12);
                    if (riff.Length == 12 && BitConverter.ToUInt32(riff, 0) == 0x46464952u && BitConverter.ToUInt32(riff, 8) == 0x45564157u)
                    {
                        // RIFF/WAVE: "fmt " gives the bytes per second, "data" the length
                        long byteRate = 0;
                        while (s.Length - s.Position >= 8)
                        {
                            uint id = br.ReadUInt32();
                            long size = br.ReadUInt32();
                            long next = s.Position + size + (size & 1);
                            if (id == 0x20746D66u && size >= 16)
                            {
                                br.ReadBytes(8);                // format, channels, samples per second
                                byteRate = br.ReadUInt32();
                            }
                            else if (id == 0x61746164u)
                            {
                                audioBytes = Math.Min(size, s.Length - s.Position);
                                return byteRate > 0 ? (double)audioBytes / byteRate : 0.0;
                            }
                            s.Position = next;
                        }
                        return 0.0;
                    }

                    // MPEG audio: the bytes behind an ID3v2 tag
                    s.Position = 0;
                    long start = 0;
                    byte[] id3 = br.ReadBytes(10);
                    if (id3.Length == 10 && id3[0] == 'I' && id3[1] == 'D' && id3[2] == '3')
                        start = 10 + (id3[6] << 21 | id3[7] << 14 | id3[8] << 7 | id3[9]);
                    audioBytes = Math.Max(0, s.Length - start);
                }
                using (NLayer.MpegFile mpeg = new NLayer.MpegFile(path))
                {
                    return mpeg.Duration.TotalSeconds;
                }
            }
            catch (Exception)
            {
                audioBytes = 0;
                return 0.0;
            }
        }
    }
}
