using System;
using System.IO;

namespace JalreLor
{
	public class Sound
    {
        private WMPLib.WindowsMediaPlayerClass m_pPlayer;
        private MusicHeaderInfo m_HeaderInfo;
        private Int32 m_iState;
        private bool m_bEnded;

        private FileStream m_pFSOccupation;

        public Sound()
        {
            m_pPlayer = new WMPLib.WindowsMediaPlayerClass();
            m_HeaderInfo = new MusicHeaderInfo();
            m_pPlayer.PlayStateChange += __wmp_PlayStateChange;
        }
        
        public bool Open(string _fname)
        {
            if (_fname == null)
            {
                return false;
            }

            if (m_pPlayer == null)
            {
                return false;
            }
            
            m_pPlayer.URL = _fname;

            m_pPlayer.currentMedia.setItemInfo(string.Empty, string.Empty);
            
            if (!m_HeaderInfo.BuildHeader(_fname, false))
            {
                // Close sets the error state, so a failed Open blocks the playback calls.
                Close();
                return false;
            }

            if (m_HeaderInfo.isVBR)
            {
                // For VBR files the duration is taken from the player instead.
                m_HeaderInfo.vbrDuration = m_pPlayer.currentMedia.duration;

                int bitrate = 0;
                if(int.TryParse(m_pPlayer.currentMedia.getItemInfo("Bitrate"), out bitrate))
                {
                    // Truncating division, e.g. 192500 gives 192. If the value does not parse,
                    // vbrAverage is left as the header set it.
                    m_HeaderInfo.vbrAverage = bitrate / 1000;
                }
            }

            m_iState = (int)State.STATE_STOPPED;
            m_bEnded = false;

            m_pFSOccupation?.Close();
            // Holds the file open until Close or the next Open. File.OpenRead shares it for
            // reading only, so other writers are blocked while it is loaded.
            m_pFSOccupation = File.OpenRead(_fname);
            return true;
        }

        public bool Close()
        {
            if(m_pPlayer == null)
            {
                return false;
            }

            // The error state makes Play, Pause, Seek and GetLength refuse until Open succeeds
            // again.
            m_iState = (int)State.STATE_ERROR;
            m_bEnded = false;
            
            m_pPlayer.close();

            m_pFSOccupation?.Close();
            m_pFSOccupation = null;
            return true;
        }

        public bool Play() 
        {
            if (m_pPlayer == null) return false;
            if (m_pPlayer.controls == null) return false;
            if (m_iState == (int)State.STATE_ERROR) return false;
            m_iState = (int)State.STATE_RUNNING;
            m_pPlayer.controls.play();
            return true;
        }

        public bool Stop() 
        {
            if (m_pPlayer == null) return false;
            if (m_pPlayer.controls == null) return false;
            m_iState = (int)State.STATE_STOPPED;
            m_bEnded = false;
            m_pPlayer.controls.stop();
            return true;
        }

        public bool IsPlaying() 
        {
            switch (m_iState)
            {
                case (int)State.STATE_RUNNING:
                // Ended counts as playing until Stop, Pause or a new Open changes the state.
                case (int)State.STATE_ENDED:
                   
                    return true;
            }
            return false;
        }

        public bool Pause() 
        {
            if (m_pPlayer == null) return false;
            if (m_pPlayer.controls == null) return false;
            if (m_iState == (int)State.STATE_ERROR) return false;
            m_iState = (int)State.STATE_PAUSED;
            m_pPlayer.controls.pause();
            return true;
        }

        public bool Resume() 
        { 
            return Play(); 
        }
        
        public int SetVolume(int _value) 
        {
            int oldValue = m_pPlayer.volume;

            // Clamped to 0..100. The return value is the volume before the change.
            if (_value > 100)
            {
                _value = 100;
            }
            else if (_value < 0)
            {
                _value = 0;
            }

            m_pPlayer.volume = _value; 
            return oldValue;
        }
        
        public bool Mute(bool _state) 
        {
            if (m_pPlayer == null) return false; 
            m_pPlayer.mute = _state; 
            return true;
        }
        
        public int GetLength() 
        {
            if( m_pPlayer == null) return 0; 
            if (m_pPlayer.currentMedia == null) return 0;
            if (m_iState == (int)State.STATE_ERROR) return 0;

            // Seconds to milliseconds, truncated, e.g. 2.5 gives 2500.
            return (int)(m_pPlayer.currentMedia.duration * 1000.0);
        }

        public int GetPosition() 
        {
            if (m_pPlayer == null) return 0;
            if (m_iState == (int)State.STATE_ERROR) return 0;
            // Once the end is reported, the position reads as the full length until Seek, Stop or
            // a new Open clears the flag.
            if (m_bEnded) return GetLength();

            return (int)(m_pPlayer.currentPosition * 1000.0);
        }
        
        public bool Seek(int _time) 
        {
            if (m_pPlayer == null) return false;
            if (m_iState == (int)State.STATE_ERROR) return false;

            // Milliseconds to seconds, e.g. 1500 becomes 1.5. It also clears the ended flag.
            m_pPlayer.currentPosition = _time / 1000.0;
            m_bEnded = false;
            return true;
        }

        public MusicHeaderInfo GetInfo() 
        {
            return m_HeaderInfo; 
        }

        public int GetState() { return m_iState; }

        private void __wmp_PlayStateChange(int _state)
        {
            if (_state == (int)WMPLib.WMPPlayState.wmppsPlaying)
            {
                // If the player starts playing while a pause was requested, it is paused again so
                // the player follows m_iState.
                if (m_iState == (int)State.STATE_PAUSED)
                {
                    Pause();
                }
            }
            else if (_state == (int)WMPLib.WMPPlayState.wmppsMediaEnded)
            {
                m_bEnded = true;
                m_iState = (int)State.STATE_ENDED;
            }
        }

        private bool Stereo
        {
            get
            {
                return m_HeaderInfo.isStereo;
            }
        }
    }

    public enum FileType
    {
        FILETYPE_UNKNOWN = 0x0,
        FILETYPE_WAV_PCM = 0x1,
        FILETYPE_MP3 = 0x2
    }

    public enum State
    {
        STATE_ERROR = -1,   //!< Error
        STATE_STOPPED = 0,  //!< Stopped
        STATE_PAUSED = 1,   //!< Paused
        STATE_RUNNING = 2,  //!< Playing
        STATE_ENDED = 3,    //!< Ended
    }
}
