/*
 * Writes a Windows Media Player playlist as SMIL xml. A head holds the generator, the item count
 * and the escaped playlist name. The body is a seq with one media element per converted location.
 * The base class leaves out tracks without a location.
 */
using System.Collections.Generic;
using System.Data;
using iTunes2Spotify.Base.Data;

namespace iTunes2Spotify.Base.Export2Text
{
    /// <summary>
    /// Windows Media Player playlist (WPL, SMIL xml).
    /// </summary>
    public class Export2TextWPL : Export2TextBase
    {
        #region Constructor

        public Export2TextWPL(FormStart formStart) : base(formStart)
        {
        }

        #endregion

        #region Properties

        public override string FileExtenstion
        {
            get { return ".wpl"; }
        }

        #endregion

        #region Functions

        protected override List<string> GetLines(DataSetiTunesLibrary.PlaylistsRow playlistsRow, DataTable playlistTracks, List<DataSetiTunesLibrary.PlaylistTracksRow> tracks, List<string> locations, iEncodingInfo encodingInfo)
        {
            List<string> lines = new List<string>();
            // The declaration names the encoding that the caller writes the file with.
            lines.Add(GetXmlDeclaration(encodingInfo));
            lines.Add("<?wpl version=\"1.0\"?>");
            lines.Add("<smil>");
            lines.Add("    <head>");
            lines.Add("        <meta name=\"Generator\" content=\"iTunes2Spotify\"/>");
            // Matches the number of media elements written below.
            lines.Add("        <meta name=\"ItemCount\" content=\"" + tracks.Count + "\"/>");
            // Escaped so that characters such as & and < in the name do not break the xml.
            lines.Add("        <title>" + EscapeXml(playlistsRow.Name) + "</title>");
            lines.Add("    </head>");
            lines.Add("    <body>");
            lines.Add("        <seq>");

            // Each location is escaped for use in the attribute value; the order is the playlist
            // order.
            foreach (string location in locations)
                lines.Add("            <media src=\"" + EscapeXml(location) + "\"/>");

            lines.Add("        </seq>");
            lines.Add("    </body>");
            lines.Add("</smil>");

            return lines;
        }

        public override string ToString()
        {
            return "WPL";
        }

        #endregion
    }
}
