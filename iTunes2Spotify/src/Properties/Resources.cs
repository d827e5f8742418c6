// Hand-written in place of the ResX-generated Resources.Designer.cs of the Windows edition:
// the images are the PNGs of Properties/Resources, embedded as
// iTunes2Spotify.Controls.Properties.Resources.<name>.png (blank placeholders).
using System.Drawing;

namespace iTunes2Spotify.Controls.Properties
{
    internal static class Resources
    {
        #region Methods

        /// <summary>
        /// Names are case-sensitive and must match the embedded file. For example, "Audiobooks"
        /// reads iTunes2Spotify.Controls.Properties.Resources.Audiobooks.png. An unknown name gives
        /// a null stream, which the Bitmap constructor rejects with an exception.
        /// </summary>
        private static Bitmap GetImage(string name)
        {
            return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("iTunes2Spotify.Controls.Properties.Resources." + name + ".png"));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each read of a property builds a new Bitmap from a fresh stream, so repeated reads give
        /// separate instances that the caller owns.
        /// </summary>
        internal static Bitmap Audiobooks => GetImage("Audiobooks");

        internal static Bitmap Books => GetImage("Books");

        internal static Bitmap CheckAll => GetImage("CheckAll");

        internal static Bitmap CollapseAll => GetImage("CollapseAll");

        internal static Bitmap Downloaded => GetImage("Downloaded");

        internal static Bitmap ExpandAll => GetImage("ExpandAll");

        internal static Bitmap FolderPlaylist => GetImage("FolderPlaylist");

        internal static Bitmap InvertChecks => GetImage("InvertChecks");

        internal static Bitmap iTunesU => GetImage("iTunesU");

        internal static Bitmap Movies => GetImage("Movies");

        internal static Bitmap Music => GetImage("Music");

        internal static Bitmap PlayerFF => GetImage("PlayerFF");

        internal static Bitmap PlayerPause => GetImage("PlayerPause");

        internal static Bitmap PlayerPlay => GetImage("PlayerPlay");

        internal static Bitmap PlayerRW => GetImage("PlayerRW");

        internal static Bitmap PlayerStop => GetImage("PlayerStop");

        internal static Bitmap Playlist => GetImage("Playlist");

        internal static Bitmap Podcasts => GetImage("Podcasts");

        internal static Bitmap Purchases => GetImage("Purchases");

        internal static Bitmap SmartPlaylist => GetImage("SmartPlaylist");

        internal static Bitmap TVShows => GetImage("TVShows");

        internal static Bitmap UncheckAll => GetImage("UncheckAll");

        #endregion
    }
}
