/*
 * Plays the local file behind a selected playlist track through a single Windows Media Player
 * object that every instance shares. A Play click copies the selected row into the control's own
 * row, asks Spotify to pause when a client is set, and makes this instance the current one. It
 * then shows the transport buttons and starts a 100 ms GLib timer that updates the time label and
 * the track bar. The track bar counts tenths of a second; while the mouse or an arrow key is held
 * on it the timer leaves it alone, and on release the player seeks. Static handlers send
 * end-of-media and the end of a fade-out back to the current instance's Stop.
 */
using Gtk;
using iTunes2Spotify.Base.Data;
using SpotifyAPI.Web;
using System;
using System.IO;

namespace iTunes2Spotify.Controls
{
    /// <summary>
    /// Small player for the local file of a playlist track (through the media player).
    /// </summary>
    [System.ComponentModel.ToolboxItem(true)]
    public class MiniPlayer : Gtk.Bin
    {
        #region Variables

        /// <summary>
        /// The volume set before each track starts and restored after a fade-out.
        /// </summary>
        private const int DEFAULT_VOLUME = 50;
        /// <summary>
        /// Milliseconds between ticks, used by both the position timer and the fade-out timer.
        /// </summary>
        private const uint TIMER_INTERVAL = 100;

        /// <summary>
        /// While either flag is set, a timer tick leaves the label and the bar alone, so a drag or
        /// arrow-key move is not overwritten.
        /// </summary>
        private bool m_mouseOnTrackBarDown = false;
        private bool m_keyOnTrackBarDown = false;

        /// <summary>
        /// The control's own copy of the row being played, filled column by column on Play, so a
        /// later change of selection does not affect it.
        /// </summary>
        private DataSetiTunesLibrary.PlaylistTracksRow m_playingPlaylistTracksRow;
        /// <summary>
        /// GLib source id of the position timer; 0 means no timer is running.
        /// </summary>
        private uint m_playTimer;
        /// <summary>
        /// Holds "playing", "paused", "stopped" or null before the first play; IsPlaying and
        /// IsPaused test it.
        /// </summary>
        private string m_playState;
        private string m_playInfoFormat;

        /// <summary>
        /// Created on the first successful play and shared by all instances; m_currentMiniPlayer is
        /// the instance that last pressed Play and gets the stops for end-of-media and fade-out.
        /// </summary>
        private static WMPLib.WindowsMediaPlayer m_mediaPlayer = null;
        private static MiniPlayer m_currentMiniPlayer = null;
        private static string m_fileNotFound = null;
        /// <summary>
        /// These track the shared player across instances; FadeoutMediaPlayer starts only when it
        /// is playing and not already fading.
        /// </summary>
        private static bool m_mediaPlayerIsPlaying = false;
        private static bool m_mediaPlayerIsFadingOut = false;

        private DataSetiTunesLibrary.PlaylistTracksRow m_selectedPlaylistTracksRow;

        private SpotifyWebAPI m_spotify;

        private VBox ctrlVBox;
        private HBox ctrlHBox;
        private Button ctrlBtnRewind;
        private Button ctrlBtnPlay;
        private Button ctrlBtnPause;
        private Image ctrlImagePause;
        private Button ctrlBtnStop;
        private Button ctrlBtnFastForward;
        private Label lblPlayInfo;
        private Label lblPlayTime;
        private HScale ctrlTrackBar;

        #endregion

        #region Constructor

        public MiniPlayer()
        {
            this.Build();

            // A detached row from a new table; Dispose disposes that table.
            this.m_playingPlaylistTracksRow = new DataSetiTunesLibrary.PlaylistTracksDataTable().NewPlaylistTracksRow();

            // A static field that every constructor reloads; PlayTrackOnMediaPlayer formats it
            // with the missing path.
            m_fileNotFound = ControlHelper.GetMessageText("msgFileNotFound");

            this.m_playInfoFormat = ControlHelper.GetMessageText("MiniPlayer_lblPlayInfo");
            this.lblPlayInfo.Text = string.Empty;

            // Another instance may already be playing on the shared player, and this one then
            // reports playing, so Pause and Fadeout act on it.
            if (m_mediaPlayer != null && m_mediaPlayer.playState == WMPLib.WMPPlayState.wmppsPlaying)
            {
                this.m_playState = "playing";
            }
        }

        public override void Dispose()
        {
            if (this.m_playingPlaylistTracksRow != null && this.m_playingPlaylistTracksRow.Table != null)
            {
                this.m_playingPlaylistTracksRow.Table.Dispose();
            }

            // The timer callback is bound to this instance, so it is removed before the control is
            // disposed.
            this.StopPlayTimer();

            // Clears the static reference so end-of-media and fade-out no longer call Stop on a
            // disposed control.
            if (m_currentMiniPlayer == this)
            {
                m_currentMiniPlayer = null;
            }

            base.Dispose();
        }

        #endregion

        #region Properties

        public DataSetiTunesLibrary.PlaylistTracksRow SelectedPlaylistTracksRow
        {
            get { return this.m_selectedPlaylistTracksRow; }
            set
            {
                this.m_selectedPlaylistTracksRow = value;
                // A null row disables the Play button.
                this.PlayButtonEnabled = value != null;
            }
        }

        public bool PlayButtonEnabled
        {
            get { return this.ctrlBtnPlay.Sensitive; }
            set { this.ctrlBtnPlay.Sensitive = value; }
        }

        public SpotifyWebAPI Spotify
        {
            get { return this.m_spotify; }
            set { this.m_spotify = value; }
        }

        #endregion

        #region Event implementation

        private void ctrlBtnPlay_Click(object sender, EventArgs e)
        {
            if (this.SelectedPlaylistTracksRow != null)
            {
                // Copies by column name; a column missing from the playing row's table would
                // throw.
                foreach (System.Data.DataColumn dataColumn in this.SelectedPlaylistTracksRow.Table.Columns)
                {
                    this.m_playingPlaylistTracksRow[dataColumn.ColumnName] = this.SelectedPlaylistTracksRow[dataColumn.ColumnName];
                }

                if (this.Spotify != null)
                {
                    // Spotify playback is paused before local playback starts.
                    this.Spotify.PausePlayback("");
                }

                // Set before the file is tried, so end-of-media and fade-out reach this instance
                // even when the play then fails.
                m_currentMiniPlayer = this;

                // A track with no Location cannot be played locally; the else branch stops and
                // shows the remote-file message.
                if (!this.m_playingPlaylistTracksRow.IsLocationNull())
                {
                    this.lblPlayInfo.Text = string.Empty;

                    if (this.PlayTrackOnMediaPlayer(this.m_playingPlaylistTracksRow.Location))
                    {
                        // A chained assignment that shows Pause and enables Stop, the seek buttons
                        // and the bar; the bar's state is set again below from whether a duration
                        // exists.
                        this.ctrlBtnPause.Visible = this.ctrlBtnStop.Sensitive =
                            this.ctrlBtnRewind.Sensitive = this.ctrlBtnFastForward.Sensitive =
                            this.ctrlTrackBar.Sensitive = true;
                        this.m_playState = "playing";
                        this.ctrlImagePause.Stock = "gtk-media-pause";
                        this.ctrlBtnPlay.Visible = false;

                        // Fills the format's slots {0}, {1} and {2} with artist, album and title,
                        // and uses a fixed fallback for each null or empty value.
                        this.lblPlayInfo.Text = string.Format(this.m_playInfoFormat,
                            (this.m_playingPlaylistTracksRow.IsArtistNull() || string.IsNullOrEmpty(this.m_playingPlaylistTracksRow.Artist) ?
                                "Unknown artist" :
                                this.m_playingPlaylistTracksRow.Artist),
                            (this.m_playingPlaylistTracksRow.IsAlbumNull() || string.IsNullOrEmpty(this.m_playingPlaylistTracksRow.Album) ?
                                "Unknown album" :
                                this.m_playingPlaylistTracksRow.Album),
                            (this.m_playingPlaylistTracksRow.IsNameNull() || string.IsNullOrEmpty(this.m_playingPlaylistTracksRow.Name) ?
                                "Unknown title" :
                                this.m_playingPlaylistTracksRow.Name));

                        this.ctrlTrackBar.Value = 0;
                        if (!this.m_playingPlaylistTracksRow.IsDurationNull())
                        {
                            // Duration is held as a DateTime whose time of day is the length; the
                            // range is in tenths of a second, so 3:25 gives 205000 ms and a range
                            // of 0..2050.
                            this.ctrlTrackBar.SetRange(0, (int)this.m_playingPlaylistTracksRow.Duration.TimeOfDay.TotalMilliseconds / 100);
                        }
                        // Without a duration the bar stays disabled and the timer tick shows no
                        // time.
                        this.ctrlTrackBar.Sensitive = !this.m_playingPlaylistTracksRow.IsDurationNull();

                        this.StartPlayTimer();
                    }
                    else
                    {
                        // PlayTrackOnMediaPlayer has already shown the missing-file message; Stop
                        // resets the buttons.
                        this.Stop();
                    }
                }
                else
                {
                    this.Stop();
                    // The remote-file message gets the title, or "Unknown title".
                    this.lblPlayInfo.Text = string.Format(ControlHelper.GetMessageText("msgRemoteFile"),
                        (this.m_playingPlaylistTracksRow.IsNameNull() || string.IsNullOrEmpty(this.m_playingPlaylistTracksRow.Name) ?
                            "Unknown title" :
                            this.m_playingPlaylistTracksRow.Name));
                }
            }
        }

        private void ctrlBtnPause_Click(object sender, EventArgs e)
        {
            // From "paused" this resumes and restarts the timer; in any other state it pauses and
            // removes the timer. The button image switches to show the next action.
            if (this.IsPaused())
            {
                if (this.Spotify != null)
                {
                    this.Spotify.PausePlayback("");
                }

                MiniPlayer.PlayMediaPlayer();
                this.ctrlImagePause.Stock = "gtk-media-pause";
                this.m_playState = "playing";
                this.StartPlayTimer();
            }
            else
            {
                MiniPlayer.PauseMediaPlayer();
                this.ctrlImagePause.Stock = "gtk-media-play";
                this.m_playState = "paused";
                this.StopPlayTimer();
            }
        }

        private void ctrlBtnStop_Click(object sender, EventArgs e)
        {
            // Stops the shared player no matter which instance started it, then returns the
            // buttons to the idle layout.
            MiniPlayer.StopMediaPlayer();
            this.ctrlBtnPlay.Visible = true;
            this.ctrlBtnPause.Visible = this.ctrlBtnStop.Sensitive =
                this.ctrlBtnRewind.Sensitive = this.ctrlBtnFastForward.Sensitive =
                this.ctrlTrackBar.Sensitive = false;
            // Resets the image so the next play starts with the pause icon showing.
            this.ctrlImagePause.Stock = "gtk-media-pause";
            this.m_playState = "stopped";
            this.lblPlayInfo.Text = string.Empty;
            this.StopPlayTimer();
            this.lblPlayTime.Text = string.Empty;
            this.ctrlTrackBar.Value = 0;
        }

        private void ctrlBtnRewind_Click(object sender, EventArgs e)
        {
            // StepIncrement is in tenths of a second, so dividing by 10 gives seconds: the step of
            // 50 moves 5 seconds. Math.Max keeps the position from going below 0.
            m_mediaPlayer.controls.currentPosition = Math.Max(0, m_mediaPlayer.controls.currentPosition - (this.ctrlTrackBar.Adjustment.StepIncrement / 10));
            // Updates the label and the bar at once instead of waiting for the next tick.
            this.m_playTimer_Elapsed();
        }

        private void ctrlBtnFastForward_Click(object sender, EventArgs e)
        {
            // Moves forward by the same step, 5 seconds at a step of 50.
            m_mediaPlayer.controls.currentPosition += (this.ctrlTrackBar.Adjustment.StepIncrement / 10);
            this.m_playTimer_Elapsed();
        }

        /// <summary>
        /// The timer tick, also called directly after each seek. It always returns true so GLib
        /// keeps the timeout, and only StopPlayTimer removes it.
        /// </summary>
        private bool m_playTimer_Elapsed()
        {
            // Any failure while reading the player, such as before the player exists, is swallowed
            // so the tick still returns true.
            try
            {
                if (this.m_playingPlaylistTracksRow != null && !this.m_playingPlaylistTracksRow.IsDurationNull() &&
                    !this.m_mouseOnTrackBarDown && !this.m_keyOnTrackBarDown)
                {
                    // The remaining time is Duration less the whole seconds played: a 3:25 track
                    // at 70.4 s shows 02:15 after the slash.
                    this.lblPlayTime.Text = MiniPlayer.m_mediaPlayer.controls.currentPositionString + " / " + this.m_playingPlaylistTracksRow.Duration.AddSeconds(-(int)MiniPlayer.m_mediaPlayer.controls.currentPosition).ToString("mm:ss");
                    // Seconds become tenths: 70.4 s sets the bar to 704.
                    this.ctrlTrackBar.Value = (int)(MiniPlayer.m_mediaPlayer.controls.currentPosition * 10);
                }
            }
            catch { }

            return true;
        }

        private static void Player_MediaError(object pMediaObject)
        {
            // Static, because it is attached to the shared player; the message shows that player's
            // current URL.
            iMessageBox.Show(string.Format(ControlHelper.GetMessageText("msgWindowsMediaPlayerError"), m_mediaPlayer.URL), "Media error");
        }

        private static void Player_PlayStateChange(int newState)
        {
            // Only the instance that last started playback is reset when the media ends.
            if (newState == 8 && m_currentMiniPlayer != null)
            { // wmppsMediaEnded
                m_currentMiniPlayer.Stop();
            }
        }

        private void ctrlTrackBar_Scroll(object o, ChangeValueArgs args)
        {
            if (this.m_playingPlaylistTracksRow != null && !this.m_playingPlaylistTracksRow.IsDurationNull())
            {
                // Args[1] is the value the user is moving to, capped at the bar's upper bound;
                // multiplying by 100 turns tenths into milliseconds, so 704 gives 70400 ms.
                TimeSpan ts = TimeSpan.FromMilliseconds((int)Math.Min((double)args.Args[1], this.ctrlTrackBar.Adjustment.Upper) * 100);
                // Shows the position being moved to, not the one playing; the timer does not
                // overwrite it while the mouse or key flag is set.
                this.lblPlayTime.Text = DateTime.Today.Add(ts).ToString("mm:ss") + " / " + this.m_playingPlaylistTracksRow.Duration.Subtract(ts).ToString("mm:ss");
            }
        }

        /// <summary>
        /// ConnectBefore runs the handler ahead of the scale's own handling, so the flag is set
        /// before the value starts to change.
        /// </summary>
        [GLib.ConnectBefore]
        private void ctrlTrackBar_MouseDown(object o, ButtonPressEventArgs args)
        {
            this.m_mouseOnTrackBarDown = true;
        }

        [GLib.ConnectBefore]
        private void ctrlTrackBar_MouseUp(object o, ButtonReleaseEventArgs args)
        {
            this.m_mouseOnTrackBarDown = false;

            // Value is in tenths, and the int division drops the fraction, so 704 seeks to 70 s.
            m_mediaPlayer.controls.currentPosition = (int)this.ctrlTrackBar.Value / 10;

            this.m_playTimer_Elapsed();
        }

        [GLib.ConnectBefore]
        private void ctrlTrackBar_KeyDown(object o, KeyPressEventArgs args)
        {
            var keyCode = args.Event.Key;

            // Only Left and Right move the bar; other keys leave the flag unchanged.
            if (keyCode == Gdk.Key.Left || keyCode == Gdk.Key.Right)
            {
                this.m_keyOnTrackBarDown = true;
            }
        }

        private void ctrlTrackBar_KeyUp(object o, KeyReleaseEventArgs args)
        {
            var keyCode = args.Event.Key;

            if (keyCode == Gdk.Key.Left || keyCode == Gdk.Key.Right)
            {
                this.m_keyOnTrackBarDown = false;

                // The same seek as on mouse release: tenths divided by 10 with the fraction
                // dropped.
                m_mediaPlayer.controls.currentPosition = (int)this.ctrlTrackBar.Value / 10;

                this.m_playTimer_Elapsed();
            }
        }

        [GLib.ConnectBefore]
        private void MiniPlayer_KeyPressEvent(object o, KeyPressEventArgs args)
        {
            bool keyProcessed = false;

            switch (args.Event.Key)
            {
                case Gdk.Key.space:

                    // Space acts on whichever of Play or Pause is visible; they are shown in turn
                    // by the play and stop handlers.
                    if (this.ctrlBtnPlay.Visible)
                    {
                        this.ctrlBtnPlay_Click(null, null);
                        keyProcessed = true;
                    }
                    else if (this.ctrlBtnPause.Visible)
                    {
                        this.ctrlBtnPause_Click(null, null);
                        keyProcessed = true;
                    }
                    break;
                case Gdk.Key.Home:

                    // Home jumps to the start once the shared player exists.
                    if (m_mediaPlayer != null)
                    {
                        m_mediaPlayer.controls.currentPosition = 0;
                        this.m_playTimer_Elapsed();
                        keyProcessed = true;
                    }
                    break;
                default:
                    break;
            }

            // When the bar has focus, Left and Right are left to the scale and its own key
            // handlers. Otherwise they rewind or fast-forward and move focus to the bar, so later
            // presses reach it.
            if (!this.ctrlTrackBar.HasFocus)
            {
                switch (args.Event.Key)
                {
                    case Gdk.Key.Left:

                        if (this.ctrlBtnRewind.Sensitive)
                        {
                            this.ctrlBtnRewind_Click(null, null);
                            this.ctrlTrackBar.GrabFocus();
                            keyProcessed = true;
                        }
                        break;
                    case Gdk.Key.Right:

                        if (this.ctrlBtnFastForward.Sensitive)
                        {
                            this.ctrlBtnFastForward_Click(null, null);
                            this.ctrlTrackBar.GrabFocus();
                            keyProcessed = true;
                        }
                        break;
                    default:
                        break;
                }
            }

            // True marks the key as handled, so GTK does not pass it on; only keys acted on here
            // are claimed.
            args.RetVal = keyProcessed;
        }

        #endregion

        #region Methods

        private bool IsPlaying()
        {
            // Compared this way so that a null state counts as neither playing nor paused.
            return "playing".Equals(this.m_playState);
        }

        private bool IsPaused()
        {
            return "paused".Equals(this.m_playState);
        }

        /// <summary>
        /// Public entry for callers; it behaves like a Play click, including the Spotify pause.
        /// </summary>
        public void Play()
        {
            this.ctrlBtnPlay_Click(null, null);
        }

        public void Pause()
        {
            if (this.IsPlaying())
            {
                this.ctrlBtnPause_Click(null, null);
            }
        }

        /// <summary>
        /// Used by end-of-media, fade-out and failed plays to reset the control through the Stop
        /// click path.
        /// </summary>
        private void Stop()
        {
            this.ctrlBtnStop_Click(null, null);
        }

        /// <summary>
        /// Stops this control's position updates and fades the shared player; when the fade ends,
        /// it calls Stop on the current instance.
        /// </summary>
        public void Fadeout()
        {
            if (this.IsPlaying())
            {
                this.StopPlayTimer();
                MiniPlayer.FadeoutMediaPlayer();
            }
        }

        public void Focus()
        {
            (this.ctrlBtnPause.Visible ? this.ctrlBtnPause : this.ctrlBtnPlay).GrabFocus();
        }

        private bool PlayTrackOnMediaPlayer(string location)
        {
            // Location is parsed as a URI and LocalPath gives the file-system path; a value that
            // is not an absolute URI throws.
            string path = new Uri(location).LocalPath;

            if (!File.Exists(path))
            {
                iMessageBox.Show(string.Format(m_fileNotFound, path));
                return false;
            }

            // Created once for all instances; the static handlers attached here act on whichever
            // instance is current.
            if (m_mediaPlayer == null)
            {
                m_mediaPlayer = new WMPLib.WindowsMediaPlayer();
                m_mediaPlayer.PlayStateChange += Player_PlayStateChange;
                m_mediaPlayer.MediaError += Player_MediaError;
            }

            // The volume is set to 50 before every track.
            m_mediaPlayer.settings.volume = DEFAULT_VOLUME;
            m_mediaPlayer.URL = path;
            MiniPlayer.PlayMediaPlayer();

            return true;
        }

        private void StartPlayTimer()
        {
            // The check keeps a second timer from being added while one is running.
            if (this.m_playTimer == 0)
            {
                this.m_playTimer = GLib.Timeout.Add(TIMER_INTERVAL, this.m_playTimer_Elapsed);
            }
        }

        private void StopPlayTimer()
        {
            if (this.m_playTimer != 0)
            {
                GLib.Source.Remove(this.m_playTimer);
                this.m_playTimer = 0;
            }
        }

        /// <summary>
        /// Each of these static helpers does nothing before the player exists, and keeps
        /// m_mediaPlayerIsPlaying in step with the control it calls.
        /// </summary>
        private static void PlayMediaPlayer()
        {
            if (m_mediaPlayer != null)
            {
                m_mediaPlayer.controls.play();

                m_mediaPlayerIsPlaying = true;
            }
        }

        private static void PauseMediaPlayer()
        {
            if (m_mediaPlayer != null)
            {
                m_mediaPlayer.controls.pause();

                m_mediaPlayerIsPlaying = false;
            }
        }

        private static void StopMediaPlayer()
        {
            if (m_mediaPlayer != null)
            {
                m_mediaPlayer.controls.stop();

                m_mediaPlayerIsPlaying = false;
            }
        }

        private static void FadeoutMediaPlayer()
        {
            // Starts only one fade at a time, and only while the shared player is playing.
            if (m_mediaPlayer != null && m_mediaPlayerIsPlaying && !m_mediaPlayerIsFadingOut)
            {
                m_mediaPlayerIsFadingOut = true;

                // The source id is not kept; the fade ends only when FadeoutTimer_Elapsed returns
                // false.
                GLib.Timeout.Add(TIMER_INTERVAL, FadeoutTimer_Elapsed);
            }
        }

        private static bool FadeoutTimer_Elapsed()
        {
            if (m_mediaPlayer != null)
            {
                // Drops 10 per tick, so from 50 it reaches 0 after 5 ticks, about half a second.
                m_mediaPlayer.settings.volume -= 10;

                if (m_mediaPlayer.settings.volume == 0)
                {
                    // Stops through the current instance so its buttons reset too; with no current
                    // instance, only the player is stopped.
                    if (m_currentMiniPlayer != null)
                    {
                        m_currentMiniPlayer.Stop();
                    }
                    else
                    {
                        MiniPlayer.StopMediaPlayer();
                    }
                    // Restored so the next play or fade starts from 50.
                    m_mediaPlayer.settings.volume = DEFAULT_VOLUME;
                    m_mediaPlayerIsFadingOut = false;

                    // Returning false removes this timeout.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the widget tree in code: a row of transport buttons and two labels above a track
        /// bar, after which it connects the handlers.
        /// </summary>
        protected virtual void Build()
        {
            global::Stetic.Gui.Initialize(this);
            // Widget iTunes2Spotify.Controls.MiniPlayer
            global::Stetic.BinContainer.Attach(this);
            this.Name = "iTunes2Spotify.Controls.MiniPlayer";
            // Container child iTunes2Spotify.Controls.MiniPlayer.Gtk.Container+ContainerChild
            this.ctrlVBox = new global::Gtk.VBox();
            this.ctrlVBox.Name = "ctrlVBox";
            // Container child ctrlVBox.Gtk.Box+BoxChild
            this.ctrlHBox = new global::Gtk.HBox();
            this.ctrlHBox.Name = "ctrlHBox";
            this.ctrlHBox.Spacing = 2;
            // Container child ctrlHBox.Gtk.Box+BoxChild
            this.ctrlBtnRewind = new global::Gtk.Button(new global::Gtk.Image("gtk-media-rewind", global::Gtk.IconSize.Button));
            this.ctrlBtnRewind.CanFocus = true;
            this.ctrlBtnRewind.Name = "ctrlBtnRewind";
            this.ctrlBtnRewind.Relief = global::Gtk.ReliefStyle.None;
            this.ctrlBtnRewind.Sensitive = false;
            this.ctrlHBox.Add(this.ctrlBtnRewind);
            global::Gtk.Box.BoxChild w1 = ((global::Gtk.Box.BoxChild)(this.ctrlHBox[this.ctrlBtnRewind]));
            w1.Position = 0;
            w1.Expand = false;
            w1.Fill = false;
            // Container child ctrlHBox.Gtk.Box+BoxChild
            this.ctrlBtnPlay = new global::Gtk.Button(new global::Gtk.Image("gtk-media-play", global::Gtk.IconSize.Button));
            this.ctrlBtnPlay.CanFocus = true;
            this.ctrlBtnPlay.Name = "ctrlBtnPlay";
            this.ctrlBtnPlay.Relief = global::Gtk.ReliefStyle.None;
            this.ctrlHBox.Add(this.ctrlBtnPlay);
            global::Gtk.Box.BoxChild w2 = ((global::Gtk.Box.BoxChild)(this.ctrlHBox[this.ctrlBtnPlay]));
            w2.Position = 1;
            w2.Expand = false;
            w2.Fill = false;
            // Container child ctrlHBox.Gtk.Box+BoxChild
            this.ctrlImagePause = new global::Gtk.Image("gtk-media-pause", global::Gtk.IconSize.Button);
            this.ctrlImagePause.Name = "ctrlImagePause";
            this.ctrlImagePause.Show();
            this.ctrlBtnPause = new global::Gtk.Button(this.ctrlImagePause);
            this.ctrlBtnPause.CanFocus = true;
            this.ctrlBtnPause.Name = "ctrlBtnPause";
            this.ctrlBtnPause.Relief = global::Gtk.ReliefStyle.None;
            // NoShowAll keeps Pause hidden when ShowAll runs below, so only Play shows until a
            // track starts.
            this.ctrlBtnPause.NoShowAll = true;
            this.ctrlHBox.Add(this.ctrlBtnPause);
            global::Gtk.Box.BoxChild w3 = ((global::Gtk.Box.BoxChild)(this.ctrlHBox[this.ctrlBtnPause]));
            w3.Position = 2;
            w3.Expand = false;
            w3.Fill = false;
            // Container child ctrlHBox.Gtk.Box+BoxChild
            this.ctrlBtnStop = new global::Gtk.Button(new global::Gtk.Image("gtk-media-stop", global::Gtk.IconSize.Button));
            this.ctrlBtnStop.CanFocus = true;
            this.ctrlBtnStop.Name = "ctrlBtnStop";
            this.ctrlBtnStop.Relief = global::Gtk.ReliefStyle.None;
            this.ctrlBtnStop.Sensitive = false;
            this.ctrlHBox.Add(this.ctrlBtnStop);
            global::Gtk.Box.BoxChild w4 = ((global::Gtk.Box.BoxChild)(this.ctrlHBox[this.ctrlBtnStop]));
            w4.Position = 3;
            w4.Expand = false;
            w4.Fill = false;
            // Container child ctrlHBox.Gtk.Box+BoxChild
            this.ctrlBtnFastForward = new global::Gtk.Button(new global::Gtk.Image("gtk-media-forward", global::Gtk.IconSize.Button));
            this.ctrlBtnFastForward.CanFocus = true;
            this.ctrlBtnFastForward.Name = "ctrlBtnFastForward";
            this.ctrlBtnFastForward.Relief = global::Gtk.ReliefStyle.None;
            this.ctrlBtnFastForward.Sensitive = false;
            this.ctrlHBox.Add(this.ctrlBtnFastForward);
            global::Gtk.Box.BoxChild w5 = ((global::Gtk.Box.BoxChild)(this.ctrlHBox[this.ctrlBtnFastForward]));
            w5.Position = 4;
            w5.Expand = false;
            w5.Fill = false;
            // Container child ctrlHBox.Gtk.Box+BoxChild
            this.lblPlayInfo = new global::Gtk.Label();
            this.lblPlayInfo.WidthRequest = 400;
            this.lblPlayInfo.Name = "lblPlayInfo";
            this.lblPlayInfo.Xalign = 0F;
            this.lblPlayInfo.Ellipsize = global::Pango.EllipsizeMode.End;
            this.ctrlHBox.Add(this.lblPlayInfo);
            global::Gtk.Box.BoxChild w6 = ((global::Gtk.Box.BoxChild)(this.ctrlHBox[this.lblPlayInfo]));
            w6.Position = 5;
            // Container child ctrlHBox.Gtk.Box+BoxChild
            this.lblPlayTime = new global::Gtk.Label();
            this.lblPlayTime.WidthRequest = 95;
            this.lblPlayTime.Name = "lblPlayTime";
            this.lblPlayTime.Xalign = 1F;
            this.ctrlHBox.Add(this.lblPlayTime);
            global::Gtk.Box.BoxChild w7 = ((global::Gtk.Box.BoxChild)(this.ctrlHBox[this.lblPlayTime]));
            w7.Position = 6;
            w7.Expand = false;
            w7.Fill = false;
            this.ctrlVBox.Add(this.ctrlHBox);
            global::Gtk.Box.BoxChild w8 = ((global::Gtk.Box.BoxChild)(this.ctrlVBox[this.ctrlHBox]));
            w8.Position = 0;
            w8.Expand = false;
            w8.Fill = false;
            // Container child ctrlVBox.Gtk.Box+BoxChild
            this.ctrlTrackBar = new global::Gtk.HScale(0, 5000, 50);
            this.ctrlTrackBar.CanFocus = true;
            this.ctrlTrackBar.Name = "ctrlTrackBar";
            this.ctrlTrackBar.DrawValue = false;
            this.ctrlTrackBar.Sensitive = false;
            this.ctrlVBox.Add(this.ctrlTrackBar);
            global::Gtk.Box.BoxChild w9 = ((global::Gtk.Box.BoxChild)(this.ctrlVBox[this.ctrlTrackBar]));
            w9.Position = 1;
            w9.Expand = false;
            w9.Fill = false;
            this.Add(this.ctrlVBox);
            if ((this.Child != null))
            {
                this.Child.ShowAll();
            }
            // The control starts hidden, so its parent has to show it.
            this.Hide();
            this.KeyPressEvent += new global::Gtk.KeyPressEventHandler(this.MiniPlayer_KeyPressEvent);
            this.ctrlBtnRewind.Clicked += new global::System.EventHandler(this.ctrlBtnRewind_Click);
            this.ctrlBtnPlay.Clicked += new global::System.EventHandler(this.ctrlBtnPlay_Click);
            this.ctrlBtnPause.Clicked += new global::System.EventHandler(this.ctrlBtnPause_Click);
            this.ctrlBtnStop.Clicked += new global::System.EventHandler(this.ctrlBtnStop_Click);
            this.ctrlBtnFastForward.Clicked += new global::System.EventHandler(this.ctrlBtnFastForward_Click);
            this.ctrlTrackBar.ChangeValue += new global::Gtk.ChangeValueHandler(this.ctrlTrackBar_Scroll);
            this.ctrlTrackBar.ButtonPressEvent += new global::Gtk.ButtonPressEventHandler(this.ctrlTrackBar_MouseDown);
            this.ctrlTrackBar.ButtonReleaseEvent += new global::Gtk.ButtonReleaseEventHandler(this.ctrlTrackBar_MouseUp);
            this.ctrlTrackBar.KeyPressEvent += new global::Gtk.KeyPressEventHandler(this.ctrlTrackBar_KeyDown);
            this.ctrlTrackBar.KeyReleaseEvent += new global::Gtk.KeyReleaseEventHandler(this.ctrlTrackBar_KeyUp);
        }

        #endregion
    }
}
