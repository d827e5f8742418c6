using iTunes2Spotify.Base;
using System.IO;

namespace iTunes2Spotify.Controls
{
    public partial class MiniPlayer
    {
        #region Methods

        /// <summary>
        /// Plays the file of an iTunes location on the shared media player.
        /// </summary>
        /// <param name="location">The track's location (file:// URL of the library, or a local path)</param>
        /// <returns>true if the file is played, false if it could not be found</returns>
        private bool PlayTrackOnMediaPlayer(string location)
        {
            // The player is static and created only once, so its events are subscribed here and
            // never again per control.
            if (m_mediaPlayer == null)
            {
                m_mediaPlayer = new WMPLib.WindowsMediaPlayer();
                m_mediaPlayer.PlayStateChange += Player_PlayStateChange;
                m_mediaPlayer.MediaError += Player_MediaError;
            }

            // The volume is set on every play because the shared player keeps whatever volume it
            // was last left at.
            m_mediaPlayer.settings.volume = DEFAULT_VOLUME;

            string path = Func.ConvertLocationToLocalPath(location);

            // A missing file shows the message and returns false, so the caller leaves the buttons
            // in their stopped state.
            if (!File.Exists(path))
            {
                iMessageBox.Show(string.Format(m_fileNotFound, path));
                return false;
            }

            m_mediaPlayer.URL = path;
            MiniPlayer.PlayMediaPlayer();

            return true;
        }

        #endregion
    }
}
