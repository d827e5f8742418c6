/*
 * Plays tracks through MiniPlayer and checks its static media player, which is read through
 * reflection from the private static field m_mediaPlayer, so each test can check the player's URL,
 * play state and volume directly. A row from the test library is given a Location URI of the
 * test's choice. One test runs a temporary file through play, pause and stop. The other expects a
 * missing file to throw with the decoded local path.
 */
using System;
using System.IO;
using System.Reflection;
using iTunes2Spotify.Base.Data;
using Xunit;

namespace iTunes2Spotify.Controls.Tests
{
    public class MiniPlayerTests
    {
        /// <summary>
        /// Reads the private static field on each access; since the field is static, every
        /// MiniPlayer instance shares this one player.
        /// </summary>
        static WMPLib.WindowsMediaPlayer MediaPlayer =>
            (WMPLib.WindowsMediaPlayer)typeof(MiniPlayer).GetField("m_mediaPlayer", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        /// <summary>
        /// Takes the first Library track and overwrites only Location, so the test decides which
        /// file is played.
        /// </summary>
        static DataSetiTunesLibrary.PlaylistTracksRow SongA(string location)
        {
            DataSetiTunesLibrary.PlaylistTracksRow row = TestWinForms.FillPlaylistTracks(TestWinForms.LoadLibrary(), "Library")[0];
            row.Location = location;
            return row;
        }

        [Fact]
        public void Play_PlaysTheLocalFileOfTheSelectedTrack_AndStopStopsIt()
        {
            // The GUID keeps file names from colliding between runs; 16 zero bytes are enough for
            // the file to exist.
            string path = Path.Combine(Path.GetTempPath(), "i2s-miniplayer " + Guid.NewGuid().ToString("N") + ".mp3");
            File.WriteAllBytes(path, new byte[16]);
            try
            {
                using (MiniPlayer player = new MiniPlayer())
                {
                    player.SelectedPlaylistTracksRow = SongA(new Uri(path).AbsoluteUri);
                    Assert.True(player.PlayButtonEnabled);

                    player.Play();
                    // Volume is forced to 0 between the two Play calls, and the check below
                    // expects Play to set it back to 50 rather than keep the faded-out level.
                    MediaPlayer.settings.volume = 0; // as left by a fade-out
                    player.Play();

                    Assert.True(player.IsPlaying());
                    // URL holds the local path, not the file URI that was set as Location.
                    Assert.Equal(path, MediaPlayer.URL);
                    Assert.Equal(WMPLib.WMPPlayState.wmppsPlaying, MediaPlayer.playState);
                    Assert.Equal(50, MediaPlayer.settings.volume);

                    player.Pause();
                    Assert.True(player.IsPaused());
                    Assert.Equal(WMPLib.WMPPlayState.wmppsPaused, MediaPlayer.playState);

                    player.Stop();
                    Assert.False(player.IsPlaying());
                    Assert.Equal(WMPLib.WMPPlayState.wmppsStopped, MediaPlayer.playState);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void Play_MissingFile_ReportsFileNotFound()
        {
            using (MiniPlayer player = new MiniPlayer())
            {
                player.SelectedPlaylistTracksRow = SongA("file:///nonexistent/i2s/Song%20A.mp3");

                Exception ex = Assert.Throws<Exception>(() => player.Play());

                // The %20 in the URI comes back as a space in the message.
                Assert.Equal("The file '/nonexistent/i2s/Song A.mp3' could not be found.", ex.Message);
                Assert.False(player.IsPlaying());
            }
        }
    }
}
