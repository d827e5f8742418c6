/*
 * Drives a single Windows Media Player instance, shared by every MiniPlayer through static fields,
 * to play one playlist track, and keeps the buttons, info label, time label and track bar in step
 * with it. Play copies the selected row into a private row, starts local playback and a timer
 * whose ticks move the track bar and time label; the track-bar and key handlers pause those
 * updates while the user seeks, then write the new position back. The pause button's Tag
 * ("playing", "paused", "stopped") is the instance's playback state read by IsPlaying and
 * IsPaused. m_currentMiniPlayer records the instance that last started a track, so end-of-media
 * and fade-out stop that instance's controls.
 */
using iTunes2Spotify.Base;
using iTunes2Spotify.Base.Data;
using SpotifyAPI.Web;
using System;
using System.Timers;
using System.Windows.Forms;
using Timer = System.Timers.Timer;

namespace iTunes2Spotify.Controls
{
    public partial class MiniPlayer : UserControl
    {
        /// <summary>
        /// Volume restored after a fade-out reaches zero, so the next track does not start silent.
        /// </summary>
        private const int DEFAULT_VOLUME = 50;

        /// <summary>
        /// Set while the user holds the mouse or an arrow key on the track bar; the timer tick
        /// skips its update then, so the thumb does not jump back under the user before the seek is
        /// applied.
        /// </summary>
        private bool m_mouseOnTrackBarDown = false;
        private bool m_keyOnTrackBarDown = false;

        /// <summary>
        /// Detached row of its own table that holds a copy of the track being played, so changing
        /// SelectedPlaylistTracksRow later does not change what the labels and track bar describe.
        /// </summary>
        private DataSetiTunesLibrary.PlaylistTracksRow m_playingPlaylistTracksRow;
        private Timer m_playTimer;

        /// <summary>
        /// Static, so all MiniPlayer instances control one shared player and its playing and fading
        /// flags.
        /// </summary>
        private static WMPLib.WindowsMediaPlayer m_mediaPlayer = null;
        private static MiniPlayer m_currentMiniPlayer = null;
        private static string m_fileNotFound = null;
        private static bool m_mediaPlayerIsPlaying = false;
        private static bool m_mediaPlayerIsFadingOut = false;

        private DataSetiTunesLibrary.PlaylistTracksRow m_selectedPlaylistTracksRow;

        private SpotifyWebAPI m_spotify;

        /// <summary>
        /// The play timer is created before InitializeComponent, and the Elapsed handler is
        /// attached only after it.
        /// </summary>
        public MiniPlayer()
        {
            this.m_playTimer = new Timer();

            this.InitializeComponent();

            this.m_playTimer.Elapsed += this.m_playTimer_Elapsed;

            this.m_playingPlaylistTracksRow = new DataSetiTunesLibrary.PlaylistTracksDataTable().NewPlaylistTracksRow();

            // Looked up once per construction into a static field shared by all instances.
            m_fileNotFound = ControlHelper.GetMessageText("msgFileNotFound");

            // The info label's Tag keeps the format template with three placeholders (artist,
            // album, title); Text is cleared until a track plays.
            this.lblPlayInfo.Tag = ControlHelper.GetMessageText("MiniPlayer_lblPlayInfo");
            this.lblPlayInfo.Text = string.Empty;

            // If the shared player is already playing when this instance is created, the new
            // instance reports IsPlaying as true.
            if (m_mediaPlayer != null && m_mediaPlayer.playState == WMPLib.WMPPlayState.wmppsPlaying)
            {
                this.ctrlBtnPause.Tag = "playing";
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes the private table created in the constructor for the playing row.
                if (this.m_playingPlaylistTracksRow != null && this.m_playingPlaylistTracksRow.Table != null)
                {
                    this.m_playingPlaylistTracksRow.Table.Dispose();
                }

                this.m_playTimer.Dispose();

                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        public DataSetiTunesLibrary.PlaylistTracksRow SelectedPlaylistTracksRow
        {
            get { return this.m_selectedPlaylistTracksRow; }
            // Play is enabled only while a row is selected; assigning null disables it.
            set
            {
                this.m_selectedPlaylistTracksRow = value;
                this.PlayButtonEnabled = value != null;
            }
        }

        public bool PlayButtonEnabled
        {
            get { return this.ctrlBtnPlay.Enabled; }
            set { this.ctrlBtnPlay.Enabled = value; }
        }

        public SpotifyWebAPI Spotify
        {
            get { return this.m_spotify; }
            set { this.m_spotify = value; }
        }

        /// <summary>
        /// Plays the selected track locally: rows without a Location are shown as remote and stop
        /// this player instead of playing. Spotify playback is paused first with an empty device
        /// id, so only one source sounds at a time.
        /// </summary>
        private void ctrlBtnPlay_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            if (this.SelectedPlaylistTracksRow != null)
            {
                // Copies column by column by name, so both rows must come from tables with the
                // same column names.
                foreach (System.Data.DataColumn dataColumn in this.SelectedPlaylistTracksRow.Table.Columns)
                {
                    this.m_playingPlaylistTracksRow[dataColumn.ColumnName] = this.SelectedPlaylistTracksRow[dataColumn.ColumnName];
                }

                if (this.Spotify != null)
                {
                    this.Spotify.PausePlayback("");
                }

                // Set before playback starts so the static end-of-media and fade-out handlers act
                // on this instance.
                m_currentMiniPlayer = this;

                if (!this.m_playingPlaylistTracksRow.IsLocationNull())
                {
                    this.lblPlayInfo.Text = string.Empty;

                    if (this.PlayTrackOnMediaPlayer(this.m_playingPlaylistTracksRow.Location))
                    {
                        // Controls are switched to playing state only when PlayTrackOnMediaPlayer
                        // reports success; on failure they keep their previous state.
                        this.ctrlBtnPause.Visible = this.ctrlBtnStop.Enabled =
                            this.ctrlBtnRewind.Enabled = this.ctrlBtnFastForward.Enabled =
                            this.ctrlTrackBar.Enabled = true;
                        this.ctrlBtnPause.Tag = "playing";
                        this.ctrlBtnPause.Image = global::iTunes2Spotify.Controls.Properties.Resources.PlayerPause;
                        this.ctrlBtnPlay.Visible = false;

                        this.lblPlayInfo.Text = string.Format(this.lblPlayInfo.Tag.ToString(),
                            (this.m_playingPlaylistTracksRow.IsArtistNull() || string.IsNullOrEmpty(this.m_playingPlaylistTracksRow.Artist) ?
                                "Unknown artist" :
                                this.m_playingPlaylistTracksRow.Artist),
                            (this.m_playingPlaylistTracksRow.IsAlbumNull() || string.IsNullOrEmpty(this.m_playingPlaylistTracksRow.Album) ?
                                "Unknown album" :
                                this.m_playingPlaylistTracksRow.Album),
                            (this.m_playingPlaylistTracksRow.IsNameNull() || string.IsNullOrEmpty(this.m_playingPlaylistTracksRow.Name) ?
                                "Unknown title" :
                                this.m_playingPlaylistTracksRow.Name));

                        // The track bar counts tenths of a second: a 3:30 duration gives 210000 ms
                        // / 100 = 2100 steps, and the timer sets Value to position * 10.
                        this.ctrlTrackBar.Value = 0;
                        if (!this.m_playingPlaylistTracksRow.IsDurationNull())
                        {
                            this.ctrlTrackBar.Maximum = (int)this.m_playingPlaylistTracksRow.Duration.TimeOfDay.TotalMilliseconds / 100;
                        }
                        // Seeking needs a known duration; without one the bar stays disabled and
                        // the timer tick updates nothing.
                        this.ctrlTrackBar.Enabled = !this.m_playingPlaylistTracksRow.IsDurationNull();

                        this.m_playTimer.Start();
                    }
                }
                else
                {
                    this.Stop();
                    this.lblPlayInfo.Text = string.Format(ControlHelper.GetMessageText("msgRemoteFile"),
                        (this.m_playingPlaylistTracksRow.IsNameNull() || string.IsNullOrEmpty(this.m_playingPlaylistTracksRow.Name) ?
                            "Unknown title" :
                            this.m_playingPlaylistTracksRow.Name));
                }
            }

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Toggles on the Tag state: from "paused" it pauses Spotify again, resumes the shared
        /// player and restarts the timer; from any other state it pauses and stops the timer. The
        /// image shows the action the next click will take.
        /// </summary>
        private void ctrlBtnPause_Click(object sender, EventArgs e)
        {
            if (this.IsPaused())
            {
                if (this.Spotify != null)
                {
                    this.Spotify.PausePlayback("");
                }

                MiniPlayer.PlayMediaPlayer();
                this.ctrlBtnPause.Image = global::iTunes2Spotify.Controls.Properties.Resources.PlayerPause;
                this.ctrlBtnPause.Tag = "playing";
                this.m_playTimer.Start();
            }
            else
            {
                MiniPlayer.PauseMediaPlayer();
                this.ctrlBtnPause.Image = global::iTunes2Spotify.Controls.Properties.Resources.PlayerPlay;
                this.ctrlBtnPause.Tag = "paused";
                this.m_playTimer.Stop();
            }
        }

        /// <summary>
        /// Resets the instance to its idle state: Play shown, Pause hidden, seek controls disabled,
        /// labels cleared and the bar at zero.
        /// </summary>
        private void ctrlBtnStop_Click(object sender, EventArgs e)
        {
            MiniPlayer.StopMediaPlayer();
            this.ctrlBtnPlay.Visible = true;
            this.ctrlBtnPause.Visible = this.ctrlBtnStop.Enabled =
                this.ctrlBtnRewind.Enabled = this.ctrlBtnFastForward.Enabled =
                this.ctrlTrackBar.Enabled = false;
            this.ctrlBtnPause.Image = global::iTunes2Spotify.Controls.Properties.Resources.PlayerPause;
            this.ctrlBtnPause.Tag = "stopped";
            this.lblPlayInfo.Text = string.Empty;
            this.m_playTimer.Stop();
            this.lblPlayTime.Text = string.Empty;
            this.ctrlTrackBar.Value = 0;
        }

        /// <summary>
        /// SmallChange is in track-bar steps of 100 ms, so 50 / 10 gives a 5 second jump; the
        /// position is clamped at 0. The direct tick call refreshes the labels at once instead of
        /// waiting for the timer.
        /// </summary>
        private void ctrlBtnRewind_Click(object sender, EventArgs e)
        {
            m_mediaPlayer.controls.currentPosition = Math.Max(0, m_mediaPlayer.controls.currentPosition - (this.ctrlTrackBar.SmallChange / 10));
            this.m_playTimer_Elapsed(null, null);
        }

        /// <summary>
        /// No upper clamp is applied here; the jump is the same 5 seconds as Rewind.
        /// </summary>
        private void ctrlBtnFastForward_Click(object sender, EventArgs e)
        {
            m_mediaPlayer.controls.currentPosition += (this.ctrlTrackBar.SmallChange / 10);
            this.m_playTimer_Elapsed(null, null);
        }

        /// <summary>
        /// Also called directly with null arguments after every seek. Shows elapsed / remaining,
        /// e.g. a 03:30 duration at position 75.4 s gives the remaining time 03:30 minus 75 s =
        /// 02:15. Any exception during the update is swallowed, leaving the previous display.
        /// </summary>
        private void m_playTimer_Elapsed(object sender, EventArgs e)
        {
            try
            {
                if (this.m_playingPlaylistTracksRow != null && !this.m_playingPlaylistTracksRow.IsDurationNull() &&
                    !this.m_mouseOnTrackBarDown && !this.m_keyOnTrackBarDown)
                {
                    this.lblPlayTime.Text = MiniPlayer.m_mediaPlayer.controls.currentPositionString + " / " + this.m_playingPlaylistTracksRow.Duration.AddSeconds(-(int)MiniPlayer.m_mediaPlayer.controls.currentPosition).ToString("mm:ss");
                    this.ctrlTrackBar.Value = (int)(MiniPlayer.m_mediaPlayer.controls.currentPosition * 10);
                }
            }
            catch { }
        }

        private static void Player_MediaError(object pMediaObject)
        {
            iMessageBox.Show(string.Format(ControlHelper.GetMessageText("msgWindowsMediaPlayerError"), m_mediaPlayer.URL), "Media error");
        }

        private static void Player_PlayStateChange(int newState)
        {
            // Only media-ended (8) is handled; it resets the controls of the instance that last
            // started playback.
            if (newState == 8 && m_currentMiniPlayer != null)
            { // wmppsMediaEnded
                m_currentMiniPlayer.Stop();
            }
        }

        /// <summary>
        /// While dragging, the label previews the thumb position rather than the player's: Value
        /// 1237 is 123.7 s, shown as 02:03 elapsed against the duration minus that time.
        /// </summary>
        private void ctrlTrackBar_Scroll(object sender, EventArgs e)
        {            
            if (this.m_playingPlaylistTracksRow != null && !this.m_playingPlaylistTracksRow.IsDurationNull())
            {
                TimeSpan ts = TimeSpan.FromMilliseconds(this.ctrlTrackBar.Value * 100);
                this.lblPlayTime.Text = DateTime.Today.Add(ts).ToString("mm:ss") + " / " + this.m_playingPlaylistTracksRow.Duration.Subtract(ts).ToString("mm:ss");
            }
        }

        private void ctrlTrackBar_MouseDown(object sender, MouseEventArgs e)
        {
            this.m_mouseOnTrackBarDown = true;
        }

        /// <summary>
        /// Ends the drag and seeks the player to whole seconds: integer division turns Value 1237
        /// into 123 s.
        /// </summary>
        private void ctrlTrackBar_MouseUp(object sender, MouseEventArgs e)
        {
            this.m_mouseOnTrackBarDown = false;

            m_mediaPlayer.controls.currentPosition = this.ctrlTrackBar.Value / 10;

            this.m_playTimer_Elapsed(null, null);
        }

        /// <summary>
        /// Only a bare Left or Right (no modifiers, since KeyData is compared) marks a keyboard
        /// seek in progress.
        /// </summary>
        private void ctrlTrackBar_KeyDown(object sender, KeyEventArgs e)
        {
            var keyCode = e.KeyData;

            if (keyCode == Keys.Left || keyCode == Keys.Right)
            {
                this.m_keyOnTrackBarDown = true;
            }
        }

        /// <summary>
        /// Releasing the arrow key applies the bar position to the player, as MouseUp does.
        /// </summary>
        private void ctrlTrackBar_KeyUp(object sender, KeyEventArgs e)
        {
            var keyCode = e.KeyData;

            if (keyCode == Keys.Left || keyCode == Keys.Right)
            {
                this.m_keyOnTrackBarDown = false;

                m_mediaPlayer.controls.currentPosition = this.ctrlTrackBar.Value / 10;

                this.m_playTimer_Elapsed(null, null);
            }
        }

        /// <summary>
        /// Space toggles play/pause and Home seeks to the start, regardless of focus. Left and
        /// Right act as rewind and fast-forward only when the track bar is not focused; focus then
        /// moves to the bar so later arrow presses go through the bar's own KeyDown/KeyUp seek
        /// path. Unhandled keys fall through to the base implementation.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool keyProcessed = false;

            switch (keyData)
            {
                case Keys.Space:

                    // Play takes precedence: after Stop, Play is visible and Pause hidden.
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
                case Keys.Home:

                    if (m_mediaPlayer != null)
                    {
                        m_mediaPlayer.controls.currentPosition = 0;
                        this.m_playTimer_Elapsed(null, null);
                        keyProcessed = true;
                    }
                    break;
                default:
                    break;
            }

            if (!this.ctrlTrackBar.Focused)
            {
                switch (keyData)
                {
                    case Keys.Left:

                        if (this.ctrlBtnRewind.Enabled)
                        {
                            this.ctrlBtnRewind_Click(null, null);
                            this.ctrlTrackBar.Focus();
                            keyProcessed = true;
                        }
                        break;
                    case Keys.Right:

                        if (this.ctrlBtnFastForward.Enabled)
                        {
                            this.ctrlBtnFastForward_Click(null, null);
                            this.ctrlTrackBar.Focus();
                            keyProcessed = true;
                        }
                        break;
                    default:
                        break;
                }
            }

            return keyProcessed || base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Both read the pause button's Tag, so they describe this instance's last action, not the
        /// shared player's state.
        /// </summary>
        public bool IsPlaying()
        {
            return "playing".Equals(this.ctrlBtnPause.Tag);
        }

        public bool IsPaused()
        {
            return "paused".Equals(this.ctrlBtnPause.Tag);
        }

        /// <summary>
        /// Same path as clicking Play, including pausing Spotify.
        /// </summary>
        public void Play()
        {
            this.ctrlBtnPlay_Click(null, null);
        }

        /// <summary>
        /// Guarded by the Tag state, so Pause and UnPause never toggle in the wrong direction.
        /// </summary>
        public void Pause()
        {
            if (this.IsPlaying())
            {
                this.ctrlBtnPause_Click(null, null);
            }
        }

        public void UnPause()
        {
            if (this.IsPaused())
            {
                this.ctrlBtnPause_Click(null, null);
            }
        }

        public void Stop()
        {
            this.ctrlBtnStop_Click(null, null);
        }

        /// <summary>
        /// Stops this instance's timer first so labels stop updating while volume fades.
        /// </summary>
        public void Fadeout()
        {
            if (this.IsPlaying())
            {
                m_playTimer.Stop();
                MiniPlayer.FadeoutMediaPlayer();
            }
        }

        public void FastForward()
        {
            this.ctrlBtnFastForward_Click(null, null);
        }

        public void Rewind()
        {
            this.ctrlBtnRewind_Click(null, null);
        }

        /// <summary>
        /// The three static helpers do nothing while no player exists and keep
        /// m_mediaPlayerIsPlaying in step, which FadeoutMediaPlayer requires.
        /// </summary>
        public static void PlayMediaPlayer()
        {
            if (m_mediaPlayer != null)
            {
                m_mediaPlayer.controls.play();

                m_mediaPlayerIsPlaying = true;
            }
        }

        public static void PauseMediaPlayer()
        {
            if (m_mediaPlayer != null)
            {
                m_mediaPlayer.controls.pause();

                m_mediaPlayerIsPlaying = false;
            }
        }

        public static void StopMediaPlayer()
        {
            if (m_mediaPlayer != null)
            {
                m_mediaPlayer.controls.stop();

                m_mediaPlayerIsPlaying = false;
            }
        }

        /// <summary>
        /// Starts a fade only when playing and no fade is running, so repeated calls do not stack
        /// timers. Every 100 ms the volume drops by 10; from 50 that is five ticks, about half a
        /// second.
        /// </summary>
        public static void FadeoutMediaPlayer()
        {
            if (m_mediaPlayer != null && m_mediaPlayerIsPlaying && !m_mediaPlayerIsFadingOut)
            {
                m_mediaPlayerIsFadingOut = true;

                Timer fadeoutTimer = new Timer { Interval = 100 };
                fadeoutTimer.Elapsed += FadeoutTimer_Elapsed;

                fadeoutTimer.Start();
            }
        }

        /// <summary>
        /// At zero volume it stops the current instance, restores DEFAULT_VOLUME, clears the fading
        /// flag and disposes the timer that raised the event.
        /// </summary>
        private static void FadeoutTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (m_mediaPlayer != null)
            {
                m_mediaPlayer.settings.volume -= 10;

                if (m_mediaPlayer.settings.volume == 0)
                {
                    m_currentMiniPlayer.Stop();
                    m_mediaPlayer.settings.volume = DEFAULT_VOLUME;
                    m_mediaPlayerIsFadingOut = false;

                    Timer fadeoutTimer = (Timer)sender;
                    fadeoutTimer.Stop();
                    fadeoutTimer.Dispose();
                }
            }
        }
    }
}
