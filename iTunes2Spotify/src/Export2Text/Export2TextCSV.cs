/*
 * Writes a playlist as CSV. The header line holds each column's header text. Each track exported
 * by the base class then gives one line, with one field per column of the track table. Fields are
 * joined by the current culture's list separator and quoted where needed. Tracks without a
 * location are kept, and their Location field is empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using iTunes2Spotify.Base.Data;

namespace iTunes2Spotify.Base.Export2Text
{
    /// <summary>
    /// CSV file: a header line with the column names, then one line per track,
    /// separated by the list separator of the current culture (as a spreadsheet of that culture expects).
    /// </summary>
    public class Export2TextCSV : Export2TextBase
    {
        #region Constructor

        public Export2TextCSV(FormStart formStart) : base(formStart)
        {
        }

        #endregion

        #region Properties

        public override string FileExtenstion
        {
            get { return ".csv"; }
        }

        protected override bool IncludeTracksWithoutLocation
        {
            get { return true; }
        }

        #endregion

        #region Functions

        protected override List<string> GetLines(DataSetiTunesLibrary.PlaylistsRow playlistsRow, DataTable playlistTracks, List<DataSetiTunesLibrary.PlaylistTracksRow> tracks, List<string> locations, iEncodingInfo encodingInfo)
        {
            // Culture dependent, for example "," for en-US and ";" for de-DE.
            string separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            List<string> lines = new List<string>();
            // A single list reused for every line and cleared before each track.
            List<string> fields = new List<string>();

            foreach (DataColumn dataColumn in playlistTracks.Columns)
                fields.Add(QuoteField(GetColumnHeader(dataColumn), separator));

            lines.Add(string.Join(separator, fields));

            for (int index = 0; index < tracks.Count; index++)
            {
                fields.Clear();

                foreach (DataColumn dataColumn in playlistTracks.Columns)
                {
                    object value = tracks[index][dataColumn];
                    string text;

                    // Uses the converted location from the base class instead of the raw column
                    // value.
                    if (dataColumn.ColumnName == "Location")
                        text = locations[index];
                    else if (dataColumn.ColumnName == "Duration" && value is DateTime)
                        text = ((DateTime)value).ToString("HH:mm:ss");
                    else
                        text = Convert.ToString(value, CultureInfo.CurrentCulture);

                    fields.Add(QuoteField(text, separator));
                }

                lines.Add(string.Join(separator, fields));
            }

            return lines;
        }

        /// <summary>
        /// quotes a field that holds the separator, a quote or a line break, doubling its quotes
        /// </summary>
        private static string QuoteField(string text, string separator)
        {
            // With the separator ";", the text a"b becomes "a""b", and the text x;y becomes "x;y".
            if (text.Contains(separator) || text.Contains("\"") || text.Contains("\r") || text.Contains("\n"))
                text = "\"" + text.Replace("\"", "\"\"") + "\"";

            return text;
        }

        public override string ToString()
        {
            return "CSV";
        }

        #endregion
    }
}
