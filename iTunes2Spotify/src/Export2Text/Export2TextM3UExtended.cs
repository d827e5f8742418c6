/*
 * Writes an extended M3U file. A #EXTM3U header comes first, then two lines for each exported
 * track: an #EXTINF line with its length in seconds and its title, followed by its path. Tracks
 * without a location are left out by the base class.
 */
using System.Collections.Generic;
using System.Data;
using iTunes2Spotify.Base.Data;

namespace iTunes2Spotify.Base.Export2Text
{
    /// <summary>
    /// Extended M3U playlist: #EXTM3U, then per track #EXTINF with length and title, and the path.
    /// </summary>
    public class Export2TextM3UExtended : Export2TextBase
    {
        #region Constructor

        public Export2TextM3UExtended(FormStart formStart) : base(formStart)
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
            List<string> lines = new List<string>();
            lines.Add("#EXTM3U");

            for (int index = 0; index < tracks.Count; index++)
            {
                // A 185 s track with artist A and name B gives "#EXTINF:185,A - B"; an unknown
                // length is written as -1.
                lines.Add(string.Format("#EXTINF:{0},{1}", GetSeconds(tracks[index]), GetTitle(tracks[index])));
                // The path must directly follow its own #EXTINF line.
                lines.Add(locations[index]);
            }

            return lines;
        }

        public override string ToString()
        {
            return "M3U extended";
        }

        #endregion
    }
}
