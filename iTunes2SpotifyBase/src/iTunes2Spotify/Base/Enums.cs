namespace iTunes2Spotify {

   // FormStart sets OpenSearchDialog, CSpotifyHelper asks for SearchWithMatchOverview: one value, two names
   public enum TrackAction {
      OpenSearchDialog,
      /// <summary>
      /// Equal values make these names one case: a switch listing both fails to compile, and
      /// ToString may print either name.
      /// </summary>
      SearchWithMatchOverview = OpenSearchDialog,
      SkipTrack
   }

   // FormStart sets Append, CSpotifyHelper asks for AppendToExistingPlaylists: one value, two names
   public enum ExportMode {
      New,
      Append,
      AppendToExistingPlaylists = Append
   }
}

namespace iTunes2Spotify.Base {

   // the numbers of System.Windows.Forms.DialogResult (the WinForms iMessageBox casts it)
   public enum DialogResultType {
      None = 0,
      OK = 1,
      Cancel = 2,
      Abort = 3,
      Retry = 4,
      Ignore = 5,
      Yes = 6,
      No = 7
   }

   // Gtk names NotInit/Valid/NotValid, WinForms names Unknown/Valid/Invalid
   public enum ValidationEvent_Validation {
      NotInit,
      /// <summary>
      /// Unknown equals NotInit and Invalid equals NotValid, so comparisons cannot tell them apart.
      /// </summary>
      Unknown = NotInit,
      Valid,
      NotValid,
      Invalid = NotValid
   }

   public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);

   public delegate void PlaylistEventHandler(object sender, PlaylistsRowEventArgs e);
}
