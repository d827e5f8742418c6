/*
 * Writes the playlist as an Excel XML Spreadsheet 2003 workbook with a single worksheet. The sheet
 * name is cleaned from the playlist name. A header row holds the column headers, then each
 * exported track gives one row with a typed cell per column. Tracks without a location are kept
 * with an empty Location cell. The Date and Time styles declared at the top are the ones GetCell
 * refers to.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using iTunes2Spotify.Base.Data;

namespace iTunes2Spotify.Base.Export2Text
{
    /// <summary>
    /// XML Spreadsheet 2003 (SpreadsheetML) that Excel opens: one worksheet named after the playlist,
    /// a header row with the column names, then one row per track.
    /// </summary>
    public class Export2TextXMLExcel : Export2TextBase
    {
        #region Constructor

        public Export2TextXMLExcel(FormStart formStart) : base(formStart)
        {
        }

        #endregion

        #region Properties

        public override string FileExtenstion
        {
            get { return ".xml"; }
        }

        protected override bool IncludeTracksWithoutLocation
        {
            get { return true; }
        }

        #endregion

        #region Functions

        protected override List<string> GetLines(DataSetiTunesLibrary.PlaylistsRow playlistsRow, DataTable playlistTracks, List<DataSetiTunesLibrary.PlaylistTracksRow> tracks, List<string> locations, iEncodingInfo encodingInfo)
        {
            // a worksheet name has at most 31 characters and none of []:*?/\
            string sheetName = playlistsRow.Name;

            // For example, "Rock/Pop: 80s" becomes "Rock_Pop_ 80s".
            foreach (char c in "[]:*?/\\")
                sheetName = sheetName.Replace(c, '_');

            // Cut after the replacement, keeping the first 31 characters.
            if (sheetName.Length > 31)
                sheetName = sheetName.Substring(0, 31);

            List<string> lines = new List<string>();
            lines.Add(GetXmlDeclaration(encodingInfo));
            lines.Add("<?mso-application progid=\"Excel.Sheet\"?>");
            lines.Add("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">");
            lines.Add(" <Styles>");
            // The style IDs Date and Time must match the ss:StyleID values that GetCell writes.
            lines.Add("  <Style ss:ID=\"Date\"><NumberFormat ss:Format=\"General Date\"/></Style>");
            lines.Add("  <Style ss:ID=\"Time\"><NumberFormat ss:Format=\"[h]:mm:ss\"/></Style>");
            lines.Add(" </Styles>");
            lines.Add(" <Worksheet ss:Name=\"" + EscapeXml(sheetName) + "\">");
            lines.Add("  <Table>");
            lines.Add("   <Row>");

            // The header cells are always of type String.
            foreach (DataColumn dataColumn in playlistTracks.Columns)
                lines.Add("    <Cell><Data ss:Type=\"String\">" + EscapeXml(GetColumnHeader(dataColumn)) + "</Data></Cell>");

            lines.Add("   </Row>");

            for (int index = 0; index < tracks.Count; index++)
            {
                lines.Add("   <Row>");

                // The Location cell gets the converted location; the Duration flag selects the
                // Time style.
                foreach (DataColumn dataColumn in playlistTracks.Columns)
                    lines.Add("    " + GetCell(dataColumn.ColumnName == "Location" ? locations[index] : tracks[index][dataColumn], dataColumn.ColumnName == "Duration"));

                lines.Add("   </Row>");
            }

            lines.Add("  </Table>");
            lines.Add(" </Worksheet>");
            lines.Add("</Workbook>");

            return lines;
        }

        /// <summary>
        /// a cell of the value's type; a duration is a time of day (date 1899-12-31 is day 0 in Excel)
        /// </summary>
        private static string GetCell(object value, bool isDuration)
        {
            // A null value still writes an empty cell, so later cells keep their column.
            if (value == DBNull.Value)
                return "<Cell/>";

            string type = "String";
            string style = string.Empty;
            string text;

            if (value is bool)
            {
                type = "Boolean";
                // Booleans are written as 1 or 0.
                text = (bool)value ? "1" : "0";
            }
            else if (value is DateTime)
            {
                type = "DateTime";
                style = isDuration ? " ss:StyleID=\"Time\"" : " ss:StyleID=\"Date\"";
                // A duration becomes a time on 1899-12-31, which Excel treats as day 0, so 3 min 5
                // s is written as 1899-12-31T00:03:05.000 and shown as 0:03:05. The invariant
                // culture keeps the format independent of the user's settings.
                text = isDuration ? "1899-12-31T" + ((DateTime)value).ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture) : ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
            }
            else if (value is int || value is long || value is short || value is byte || value is double || value is float || value is decimal)
            {
                type = "Number";
                // The invariant culture always writes "." as the decimal point, e.g. 2.5.
                text = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            else
                text = EscapeXml(value.ToString());

            return "<Cell" + style + "><Data ss:Type=\"" + type + "\">" + text + "</Data></Cell>";
        }

        public override string ToString()
        {
            return "XML for Excel";
        }

        #endregion
    }
}
