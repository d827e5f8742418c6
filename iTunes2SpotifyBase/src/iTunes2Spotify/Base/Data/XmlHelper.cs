/*
 * Parses an Apple property-list library file with a forward-only XmlReader and loads it into the
 * Tracks, Playlists and PlaylistItems tables of the DataSetiTunesLibrary passed to the
 * constructor. Analyse walks the top-level dict. ReadDict and ReadValue turn each nested dict into
 * an ordered list of key/value pairs. AddTrack or AddPlaylist then copy those pairs into new rows
 * through FillRow. Besides the data set, the only state kept is the music folder string, which
 * Analyse sets when the key occurs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Xml;

namespace iTunes2Spotify.Base.Data {

   // reads the iTunes library XML (an Apple property list) into a DataSetiTunesLibrary
   public class XmlHelper {

      private DataSetiTunesLibrary m_dataSetiTunesLibrary;
      private string m_musicFolder = string.Empty;

      public XmlHelper(DataSetiTunesLibrary dataSetiTunesLibrary) {
         m_dataSetiTunesLibrary = dataSetiTunesLibrary;
      }

      // the "Music Folder" URL of the library, "" when it has none
      public string MusicFolder {
         get { return m_musicFolder; }
      }

      // fills Tracks, Playlists (in file order) and PlaylistItems; throws on a file that is no iTunes library
      public void Analyse(string fileName) {
         // DTD processing is ignored and the resolver is null, so the plist DOCTYPE triggers no
         // external fetch. Dropping whitespace and comments lets the loops test NodeType directly
         // on the next element or end tag.
         XmlReaderSettings settings = new XmlReaderSettings();
         settings.DtdProcessing = DtdProcessing.Ignore;
         settings.XmlResolver = null;
         settings.IgnoreWhitespace = true;
         settings.IgnoreComments = true;

         using (XmlReader reader = XmlReader.Create(fileName, settings)) {
            reader.MoveToContent();
            reader.ReadStartElement("plist");
            reader.ReadStartElement("dict");
            // Each pass reads one <key> and then exactly one value element;
            // ReadElementContentAsString throws if the current element is not a <key>. The loop
            // stops on the top-level dict's end tag without consuming it.
            while (reader.NodeType != XmlNodeType.EndElement) {
               switch (reader.ReadElementContentAsString("key", string.Empty)) {
                  case "Music Folder":
                     m_musicFolder = reader.ReadElementContentAsString();
                     break;
                  case "Tracks":
                     if (ReadStartElement(reader, "dict")) {
                        while (reader.NodeType != XmlNodeType.EndElement) {
                           // The key of each track entry is read and dropped; only the values
                           // inside the track dict reach the row.
                           reader.ReadElementContentAsString("key", string.Empty);
                           AddTrack(ReadDict(reader));
                        }
                        reader.ReadEndElement();
                     }
                     break;
                  case "Playlists":
                     if (ReadStartElement(reader, "array")) {
                        while (reader.NodeType != XmlNodeType.EndElement)
                           AddPlaylist(ReadDict(reader));
                        reader.ReadEndElement();
                     }
                     break;
                  default:
                     reader.Skip();
                     break;
               }
            }
         }
      }

      private void AddTrack(List<KeyValuePair<string, object>> dict) {
         DataRow row = m_dataSetiTunesLibrary.Tracks.NewRow();
         FillRow(row, dict);
         // Duration is today's midnight plus TotalTime in milliseconds, so 215000 gives today
         // 00:03:35; the unboxing cast needs the TotalTime column to hold Int32.
         if (!row.IsNull("TotalTime"))
            row["Duration"] = DateTime.Today.Add(TimeSpan.FromMilliseconds((int)row["TotalTime"]));
         m_dataSetiTunesLibrary.Tracks.Rows.Add(row);
      }

      private void AddPlaylist(List<KeyValuePair<string, object>> dict) {
         DataRow row = m_dataSetiTunesLibrary.Playlists.NewRow();
         FillRow(row, dict);
         List<object> items = new List<object>();
         // A "Smart Info" key marks the playlist smart whatever its value. "Playlist Items"
         // supplies the item dicts; without it, the empty list gives ItemsCount 0.
         foreach (KeyValuePair<string, object> pair in dict) {
            if (pair.Key == "Smart Info")
               row["Smart"] = true;
            else if (pair.Key == "Playlist Items")
               items = (List<object>)pair.Value;
         }
         row["ItemsCount"] = items.Count;
         m_dataSetiTunesLibrary.Playlists.Rows.Add(row);

         // Each item row gets the PlaylistID that FillRow took from the playlist's "Playlist ID"
         // key, plus a 1-based SortOrder in file order, so the third item gets 3.
         for (int i = 0; i < items.Count; i++) {
            DataRow itemRow = m_dataSetiTunesLibrary.PlaylistItems.NewRow();
            FillRow(itemRow, (List<KeyValuePair<string, object>>)items[i]);
            itemRow["PlaylistID"] = row["PlaylistID"];
            itemRow["SortOrder"] = i + 1;
            m_dataSetiTunesLibrary.PlaylistItems.Rows.Add(itemRow);
         }
      }

      // the column of a key is the key without blanks ("Play Date UTC" -> PlayDateUTC); keys without a column are left out
      private static void FillRow(DataRow row, List<KeyValuePair<string, object>> dict) {
         foreach (KeyValuePair<string, object> pair in dict) {
            // Columns[name] yields null for an unknown column. Only IConvertible values are
            // copied, so nested dicts, arrays and the null from <data> are skipped. ChangeType can
            // throw, for example OverflowException for a long too large for an Int32 column. A
            // later duplicate key overwrites an earlier one.
            DataColumn column = row.Table.Columns[pair.Key.Replace(" ", string.Empty)];
            if (column != null && pair.Value is IConvertible)
               row[column] = Convert.ChangeType(pair.Value, column.DataType, CultureInfo.InvariantCulture);
         }
      }

      #region Property list

      // false for an empty element (<dict/>), which has no end element to read
      private static bool ReadStartElement(XmlReader reader, string name) {
         // IsEmptyElement has to be read before ReadStartElement moves past the element.
         bool isEmpty = reader.IsEmptyElement;
         reader.ReadStartElement(name);
         return !isEmpty;
      }

      private static List<KeyValuePair<string, object>> ReadDict(XmlReader reader) {
         List<KeyValuePair<string, object>> dict = new List<KeyValuePair<string, object>>();
         if (ReadStartElement(reader, "dict")) {
            while (reader.NodeType != XmlNodeType.EndElement) {
               string key = reader.ReadElementContentAsString("key", string.Empty);
               // ReadValue consumes the value element after each key, leaving the reader on the
               // next key or the end tag.
               dict.Add(new KeyValuePair<string, object>(key, ReadValue(reader)));
            }
            reader.ReadEndElement();
         }
         return dict;
      }

      // string, long, double, DateTime (local), bool, a dict, a List<object>; null for <data>
      private static object ReadValue(XmlReader reader) {
         // Dispatches on the value's element name. Integer and real text is parsed with the
         // invariant culture and throws FormatException on bad text; dates are converted to local
         // time.
         switch (reader.LocalName) {
            case "dict":
               return ReadDict(reader);
            case "array":
               List<object> array = new List<object>();
               if (ReadStartElement(reader, "array")) {
                  while (reader.NodeType != XmlNodeType.EndElement)
                     array.Add(ReadValue(reader));
                  reader.ReadEndElement();
               }
               return array;
            case "string":
               return reader.ReadElementContentAsString();
            case "integer":
               return long.Parse(reader.ReadElementContentAsString(), CultureInfo.InvariantCulture);
            case "real":
               return double.Parse(reader.ReadElementContentAsString(), CultureInfo.InvariantCulture);
            case "date":
               return XmlConvert.ToDateTime(reader.ReadElementContentAsString(), XmlDateTimeSerializationMode.Local);
            case "true":
            case "false":
               // <true/> and <false/> have no content, so the element name is the value and Skip
               // moves past it.
               bool value = reader.LocalName == "true";
               reader.Skip();
               return value;
            default:
               reader.Skip();
               return null;
         }
      }

      #endregion
   }
}
