using System;
using System.Collections.Generic;
using System.Data;
using System.Security;
using System.Text;
using iTunes2Spotify.Base.Data;

namespace iTunes2Spotify.Base.Export2Text
{
    /// <summary>
    /// Base of the text exports: writes one playlist into the text of one file.
    /// The derived classes give the format, the base class selects the tracks and converts their locations.
    /// </summary>
    public abstract class Export2TextBase
    {
        #region Constructor

        protected Export2TextBase(FormStart formStart)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// extension of the exported files, with the leading dot
        /// </summary>
        public abstract string FileExtenstion { get; }

        /// <summary>
        /// true if the format also lists tracks without a location (remote tracks);
        /// playlists of file paths leave them out
        /// </summary>
        protected virtual bool IncludeTracksWithoutLocation
        {
            get { return false; }
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Returns the text of the file for one playlist.
        /// </summary>
        /// <param name="playlistsRow">the playlist</param>
        /// <param name="playlistTracks">the tracks of the playlist in their order</param>
        /// <param name="includeDisabled">true to export disabled tracks too</param>
        /// <param name="replaceMusicFolder">true to replace the local music folder and the directory separator in the locations</param>
        /// <param name="musicFolderLocal">the local music folder of the library</param>
        /// <param name="musicFolderReplacement">the folder written instead of the local music folder</param>
        /// <param name="newLine">the line end</param>
        /// <param name="directorySeparator">the directory separator written in the locations</param>
        /// <param name="encodingInfo">the encoding the caller writes the file with</param>
        /// <returns>the text of the file</returns>
        public string ExportPlaylist(DataSetiTunesLibrary.PlaylistsRow playlistsRow, DataView playlistTracks, bool includeDisabled, bool replaceMusicFolder, string musicFolderLocal, string musicFolderReplacement, string newLine, string directorySeparator, iEncodingInfo encodingInfo)
        {
            List<DataSetiTunesLibrary.PlaylistTracksRow> tracks = new List<DataSetiTunesLibrary.PlaylistTracksRow>();
            List<string> locations = new List<string>();

            // Rows come in the view's order, so the export follows its sort and filter.
            foreach (DataRowView dataRowView in playlistTracks)
            {
                DataSetiTunesLibrary.PlaylistTracksRow playlistTracksRow = (DataSetiTunesLibrary.PlaylistTracksRow)dataRowView.Row;

                // A null Disabled counts as enabled.
                if (!includeDisabled && !playlistTracksRow.IsDisabledNull() && playlistTracksRow.Disabled)
                    continue;

                if (playlistTracksRow.IsLocationNull())
                {
                    if (!IncludeTracksWithoutLocation)
                        continue;

                    // The empty entry keeps the two lists in step, so that locations[i] always
                    // belongs to tracks[i].
                    locations.Add(string.Empty);
                }
                else
                    locations.Add(GetLocation(playlistTracksRow.Location, replaceMusicFolder, musicFolderLocal, musicFolderReplacement, directorySeparator));

                tracks.Add(playlistTracksRow);
            }

            StringBuilder output = new StringBuilder();

            foreach (string line in GetLines(playlistsRow, playlistTracks.Table, tracks, locations, encodingInfo))
                output.Append(line).Append(newLine);

            return output.ToString();
        }

        #endregion

        #region Protected functions

        /// <summary>
        /// Returns the lines of the file.
        /// </summary>
        /// <param name="playlistsRow">the playlist</param>
        /// <param name="playlistTracks">the table of the tracks (its columns)</param>
        /// <param name="tracks">the tracks to export, in their order</param>
        /// <param name="locations">the converted location of each track (empty if it has none)</param>
        /// <param name="encodingInfo">the encoding of the file</param>
        protected abstract List<string> GetLines(DataSetiTunesLibrary.PlaylistsRow playlistsRow, DataTable playlistTracks, List<DataSetiTunesLibrary.PlaylistTracksRow> tracks, List<string> locations, iEncodingInfo encodingInfo);

        /// <summary>
        /// "Artist - Name", or the name alone if the artist is unknown
        /// </summary>
        protected static string GetTitle(DataSetiTunesLibrary.PlaylistTracksRow playlistTracksRow)
        {
            // A null name becomes empty. A null artist gives the name alone; for example, artist
            // "A" with a null name gives "A - ".
            string name = playlistTracksRow.IsNameNull() ? string.Empty : playlistTracksRow.Name;
            return playlistTracksRow.IsArtistNull() ? name : playlistTracksRow.Artist + " - " + name;
        }

        /// <summary>
        /// length of the track in whole seconds, -1 if unknown
        /// </summary>
        protected static long GetSeconds(DataSetiTunesLibrary.PlaylistTracksRow playlistTracksRow)
        {
            // TotalTime is in milliseconds and is rounded, so 215600 gives 216. Duration is used
            // only when TotalTime is null.
            if (!playlistTracksRow.IsTotalTimeNull())
                return (long)Math.Round(playlistTracksRow.TotalTime / 1000.0);

            if (!playlistTracksRow.IsDurationNull())
                return (long)Math.Round(playlistTracksRow.Duration.TimeOfDay.TotalSeconds);

            return -1;
        }

        /// <summary>
        /// the column header as the track grid shows it
        /// </summary>
        protected static string GetColumnHeader(DataColumn dataColumn)
        {
            string header = FormStart.GetMessageText("columnHeader_" + dataColumn.ColumnName);
            // The column name is used when there is no message text for the header.
            return string.IsNullOrEmpty(header) ? dataColumn.ColumnName : header;
        }

        /// <summary>
        /// the declaration of an xml file in the chosen encoding
        /// </summary>
        protected static string GetXmlDeclaration(iEncodingInfo encodingInfo)
        {
            // EncodingInfo.Name is the encoding's registered name, for example "utf-8".
            return string.Format("<?xml version=\"1.0\" encoding=\"{0}\"?>", encodingInfo.EncodingInfo.Name);
        }

        protected static string EscapeXml(string text)
        {
            // This replaces <, >, &, quote and apostrophe with entities.
            return SecurityElement.Escape(text);
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Converts the location of the iTunes library into a path.
        /// With replaceMusicFolder the local music folder is replaced and the directory separator applied.
        /// </summary>
        private static string GetLocation(string location, bool replaceMusicFolder, string musicFolderLocal, string musicFolderReplacement, string directorySeparator)
        {
            location = Func.ConvertLocationToLocalPath(location);

            if (replaceMusicFolder)
            {
                string prefix = string.Empty;

                // The comparison ignores case, as Windows paths do. For example, "C:\Music" with
                // "C:\Music\A\b.mp3", replacement "/mnt/music" and separator "/" gives
                // "/mnt/music/A/b.mp3".
                if (location.StartsWith(musicFolderLocal, StringComparison.OrdinalIgnoreCase))
                {
                    // Leading separators are removed so the join with the prefix holds exactly
                    // one.
                    location = location.Substring(musicFolderLocal.Length).TrimStart('\\', '/');
                    prefix = musicFolderReplacement;

                    // An empty replacement leaves the path relative to the music folder. A
                    // separator is added only if the replacement doesn't already end in one.
                    if (prefix.Length > 0 && !prefix.EndsWith("\\") && !prefix.EndsWith("/") && !prefix.EndsWith(directorySeparator))
                        prefix += directorySeparator;
                }

                // Both kinds of separator are replaced, also in paths outside the music folder,
                // which then keep no prefix.
                location = prefix + location.Replace("\\", directorySeparator).Replace("/", directorySeparator);
            }

            return location;
        }

        #endregion
    }
}
