// Stand-in for WMPLib, the COM interop of Windows Media Player (a device not to be had here).
// A silent player: it keeps URL, play state, volume and a position that advances with the clock
// while playing; it raises PlayStateChange on every state change and MediaError when the file is missing.
using System;
using System.Diagnostics;
using System.IO;

namespace WMPLib
{
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPaused = 2,
        wmppsPlaying = 3
    }

    public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(int NewState);
    public delegate void _WMPOCXEvents_MediaErrorEventHandler(object pMediaObject);

    public interface IWMPControls
    {
        double currentPosition { get; set; }
        string currentPositionString { get; }
        void play();
        void pause();
        void stop();
    }

    public interface IWMPSettings
    {
        int volume { get; set; }
    }

    public class WindowsMediaPlayer : IWMPControls, IWMPSettings
    {
        #region Fields
        private string m_url = string.Empty;
        private WMPPlayState m_playState = WMPPlayState.wmppsUndefined;
        private double m_position;
        private readonly Stopwatch m_clock = new Stopwatch();
        private int m_volume = 50;
        #endregion

        public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;
        public event _WMPOCXEvents_MediaErrorEventHandler MediaError;

        #region Properties
        public string URL
        {
            get { return m_url; }
            // Setting URL here only stops playback and stores the URL; Windows Media Player, whose
            // autoStart is true by default, starts playing the new URL at once.
            set
            {
                ((IWMPControls)this).stop();
                m_url = value ?? string.Empty;
            }
        }

        public WMPPlayState playState
        {
            get { return m_playState; }
        }

        public IWMPControls controls
        {
            get { return this; }
        }

        public IWMPSettings settings
        {
            get { return this; }
        }
        #endregion

        #region IWMPControls
        double IWMPControls.currentPosition
        {
            // The position grows without bound and the play state never becomes ended, since the
            // length of the media is never read.
            get { return m_position + m_clock.Elapsed.TotalSeconds; }
            set
            {
                m_position = Math.Max(0, value);
                if (m_clock.IsRunning)
                {
                    m_clock.Restart();
                }
                else
                {
                    m_clock.Reset();
                }
            }
        }

        string IWMPControls.currentPositionString
        {
            get
            {
                int seconds = (int)controls.currentPosition;
                return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
            }
        }

        void IWMPControls.play()
        {
            if (!MediaExists())
            {
                // This passes the URL string, where Windows Media Player passes the media object.
                MediaError?.Invoke(m_url);
                return;
            }
            m_clock.Start();
            SetPlayState(WMPPlayState.wmppsPlaying);
        }

        void IWMPControls.pause()
        {
            if (m_playState == WMPPlayState.wmppsPlaying)
            {
                m_clock.Stop();
                SetPlayState(WMPPlayState.wmppsPaused);
            }
        }

        void IWMPControls.stop()
        {
            m_clock.Reset();
            m_position = 0;
            if (m_playState == WMPPlayState.wmppsPlaying || m_playState == WMPPlayState.wmppsPaused)
            {
                SetPlayState(WMPPlayState.wmppsStopped);
            }
        }
        #endregion

        #region IWMPSettings
        int IWMPSettings.volume
        {
            get { return m_volume; }
            set { m_volume = Math.Max(0, Math.Min(100, value)); }
        }
        #endregion

        #region private Methods
        private void SetPlayState(WMPPlayState state)
        {
            m_playState = state;
            PlayStateChange?.Invoke((int)state);
        }

        private bool MediaExists()
        {
            return m_url.Length > 0 && File.Exists(m_url);
        }
        #endregion
    }
}
