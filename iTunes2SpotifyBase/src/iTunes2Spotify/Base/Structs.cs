/*
 * Small data holders used across the app. Two EventArgs subclasses carry a validation result or a
 * playlist row to handlers. Several item classes pair a value with display text that ToString
 * returns, so list controls show the text while code reads the value. SpotifyExportOptions bundles
 * export settings in public fields with no logic.
 */
using iTunes2Spotify.Base.Data;
using System;
using System.Text;

namespace iTunes2Spotify.Base {

   public class ValidationEventArgs : EventArgs {
      public ValidationEvent_Validation Validation;
   }

   public class PlaylistsRowEventArgs : EventArgs {

      public DataSetiTunesLibrary.PlaylistsRow PlaylistsRow;

      public PlaylistsRowEventArgs(DataSetiTunesLibrary.PlaylistsRow playlistsRow) {
         PlaylistsRow = playlistsRow;
      }
   }

   /// <summary>
   /// Each constructor fills StringValue and one typed field; the rest keep defaults (0, null,
   /// Guid.Empty), so callers must read the field matching the constructor they used.
   /// </summary>
   public class MultiItem {
      public string StringValue;
      public object ObjectValue;
      public int Int32Value;
      public double DoubleValue;
      public Guid GuidValue;

      public MultiItem() {
      }

      public MultiItem(int val, string text) : this() {
         Int32Value = val;
         StringValue = text;
      }

      public MultiItem(object val, string text) : this() {
         ObjectValue = val;
         StringValue = text;
      }

      public MultiItem(double val, string text) : this() {
         DoubleValue = val;
         StringValue = text;
      }

      public MultiItem(Guid val, string text) : this() {
         GuidValue = val;
         StringValue = text;
      }

      /// <summary>
      /// Returning StringValue lets a list control show the text while the item carries its value.
      /// </summary>
      public override string ToString() {
         return StringValue;
      }
   }

   public class iEncodingInfo {
      public EncodingInfo EncodingInfo;

      public iEncodingInfo(EncodingInfo encodingInfo) {
         EncodingInfo = encodingInfo;
      }

      /// <summary>
      /// Builds text such as "UTF-8 - Codepage 65001" from Name and CodePage. It then prefixes
      /// DisplayName unless that starts with "globalization.", checked case-insensitively through
      /// ToLower.
      /// </summary>
      public override string ToString() {
         string s = string.Format("{0} - Codepage {1}", EncodingInfo.Name.ToUpper(), EncodingInfo.CodePage);
         if (!EncodingInfo.DisplayName.ToLower().StartsWith("globalization.")) {
            s = EncodingInfo.DisplayName + " - " + s;
         }
         return s;
      }
   }

   public class NewLineInfo {
      public string NewLine;
      public string Text;

      public NewLineInfo(string newLine, string text) {
         NewLine = newLine;
         Text = text;
      }

      public override string ToString() {
         return Text;
      }
   }

   public class ActionItem {
      public TrackAction Action;
      public string Text;

      public ActionItem(TrackAction action, string text) {
         Action = action;
         Text = text;
      }

      public override string ToString() {
         return Text;
      }
   }

   public class ExportModeItem {
      public ExportMode Mode;
      public string Text;

      public ExportModeItem(ExportMode mode, string text) {
         Mode = mode;
         Text = text;
      }

      public override string ToString() {
         return Text;
      }
   }

   public class SaveToMyMusicItem {
      public int Rating;
      public string Text;

      public SaveToMyMusicItem(int rating, string text) {
         Rating = rating;
         Text = text;
      }

      public override string ToString() {
         return Text;
      }
   }

   /// <summary>
   /// No defaults are set here: bools start false, ints 0, strings null and enums at their zero
   /// value, so callers must fill every field they rely on.
   /// </summary>
   public class SpotifyExportOptions {
      public string UserEmail;
      public ExportMode ExportMode;
      public bool IncludeDisabled;
      public bool CreatePublicPlaylists;
      public bool SaveToMyMusic;
      public int SaveToMyMusicRating;
      public bool TryAgainWithoutAlbum;
      public bool CompareDurationDelta;
      public int DurationDelta;
      public TrackAction ActionIfNotFound;
      public TrackAction ActionIfMultipleFound;
      public bool RetrySkippedTracks;
      public bool SaveMappings;
      public string LogFileName;
      public string VerbalString;
   }
}
