/*
 * Writes a plain M3U file, which is just the converted locations in playlist order, one per line.
 * ExportPlaylist adds the line ends. Tracks without a location never get here, because the base
 * class default leaves them out.
 */
using System.Collections.Generic;
using System.Data;
using iTunes2Spotify.Base.Data;

namespace iTunes2Spotify.Base.Export2Text
{
    /// <summary>
    /// M3U playlist: one path per line.
    /// </summary>
    public class Export2TextM3U : Export2TextBase
    {
        #region Constructor

        public Export2TextM3U(FormStart formStart) : base(formStart)
        {
        }

        #endregion

        #region Properties

        public override string FileExtenstion
        {
            get { return ".m3u"; }
        }

        #endregion

        #region Functions

        protected override List<string> GetLines(DataSetiTunesLibrary.PlaylistsRow playlistsRow, DataTable playlistTracks, List<DataSetiTunesLibrary.PlaylistTracksRow> tracks, List<string> locations, iEncodingInfo encodingInfo)
        {
            // Returned as is; the playlist, the columns and the encoding are not used.
            return locations;
        }

        public override string ToString()
        {
            return "M3U";
        }

        #endregion
    }
}
