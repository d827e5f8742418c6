/*
 * Writes a PLS playlist. After the [playlist] section header, each track gets numbered File, Title
 * and Length entries. The entry count and version close the file. The base class leaves out tracks
 * without a location.
 */
using System.Collections.Generic;
using System.Data;
using iTunes2Spotify.Base.Data;

namespace iTunes2Spotify.Base.Export2Text
{
    /// <summary>
    /// PLS playlist: [playlist], File/Title/Length of each track, NumberOfEntries, Version=2.
    /// </summary>
    public class Export2TextPLS : Export2TextBase
    {
        #region Constructor

        public Export2TextPLS(FormStart formStart) : base(formStart)
        {
        }

        #endregion

        #region Properties

        public override string FileExtenstion
        {
            get { return ".pls"; }
        }

        #endregion

        #region Functions

        protected override List<string> GetLines(DataSetiTunesLibrary.PlaylistsRow playlistsRow, DataTable playlistTracks, List<DataSetiTunesLibrary.PlaylistTracksRow> tracks, List<string> locations, iEncodingInfo encodingInfo)
        {
            List<string> lines = new List<string>();
            lines.Add("[playlist]");

            for (int index = 0; index < tracks.Count; index++)
            {
                // Entries are numbered from 1, so the first track gives File1, Title1 and Length1.
                lines.Add(string.Format("File{0}={1}", index + 1, locations[index]));
                lines.Add(string.Format("Title{0}={1}", index + 1, GetTitle(tracks[index])));
                // The length is in whole seconds, or -1 when it is unknown.
                lines.Add(string.Format("Length{0}={1}", index + 1, GetSeconds(tracks[index])));
            }

            // Equals the number of File entries; with no tracks the file is only [playlist],
            // NumberOfEntries=0 and Version=2.
            lines.Add("NumberOfEntries=" + tracks.Count);
            lines.Add("Version=2");

            return lines;
        }

        public override string ToString()
        {
            return "PLS";
        }

        #endregion
    }
}
