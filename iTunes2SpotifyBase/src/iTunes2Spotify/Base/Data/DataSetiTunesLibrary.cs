/*
 * holds an iTunes library as typed tables: Playlists joined to PlaylistItems by playlist id,
 * Tracks joined to PlaylistItems by track id, and PlaylistTracks as a flat copy of the tracks of
 * one playlist. Tracks and PlaylistTracks build their shared columns from one name/type list;
 * Tracks adds SpotifyURI and a key on TrackID, while PlaylistTracks adds SortOrder and has no key.
 * the constructor adds all tables before the relations, since a relation can only join tables
 * already in the set.
 */
using System;
using System.Data;

namespace iTunes2Spotify.Base.Data {

   // the iTunes library as XmlHelper reads it (Playlists, PlaylistItems, Tracks) and the tracks of one
   // playlist as FormStart.FillPlaylistTracks copies them (PlaylistTracks)
   public class DataSetiTunesLibrary : DataSet {

      /// <summary>
      /// these names serve both to create the relations and to look them up in GetChildRows and
      /// GetParentRow, so the two uses cannot drift apart.
      /// </summary>
      private const string RELATION_PLAYLISTS_PLAYLISTITEMS = "Playlists_PlaylistItems";
      private const string RELATION_TRACKS_PLAYLISTITEMS = "Tracks_PlaylistItems";

      // the columns Tracks and PlaylistTracks share: the keys of a track in the iTunes library without
      // their blanks (in the order of the columnHeader_ translations), Duration, SpotifyID
      private static readonly object[] m_trackColumns = {
         "TrackID", typeof(int), "Disabled", typeof(bool), "Name", typeof(string), "Artist", typeof(string),
         "Album", typeof(string), "Duration", typeof(DateTime), "TotalTime", typeof(int), "Size", typeof(long),
         "TrackNumber", typeof(int), "TrackCount", typeof(int), "DiscNumber", typeof(int), "DiscCount", typeof(int),
         "Year", typeof(int), "DateModified", typeof(DateTime), "DateAdded", typeof(DateTime), "BitRate", typeof(int),
         "SampleRate", typeof(int), "VolumeAdjustment", typeof(int), "PartOfGaplessAlbum", typeof(bool),
         "SkipCount", typeof(int), "SkipDate", typeof(DateTime), "PlayCount", typeof(int), "PlayDate", typeof(long),
         "PlayDateUTC", typeof(DateTime), "StartTime", typeof(int), "StopTime", typeof(int), "Rating", typeof(int),
         "RatingComputed", typeof(bool), "AlbumRating", typeof(int), "AlbumRatingComputed", typeof(bool),
         "ArtworkCount", typeof(int), "Compilation", typeof(bool), "Explicit", typeof(bool), "TrackType", typeof(string),
         "HasVideo", typeof(bool), "MusicVideo", typeof(bool), "FileFolderCount", typeof(int),
         "LibraryFolderCount", typeof(int), "AlbumArtist", typeof(string), "Composer", typeof(string),
         "Grouping", typeof(string), "Kind", typeof(string), "Comments", typeof(string), "SortName", typeof(string),
         "SortAlbum", typeof(string), "SortComposer", typeof(string), "SortArtist", typeof(string),
         "SortAlbumArtist", typeof(string), "Location", typeof(string), "Protected", typeof(bool),
         "Purchased", typeof(bool), "Podcast", typeof(bool), "Movie", typeof(bool), "TVShow", typeof(bool),
         "Unplayed", typeof(bool), "ReleaseDate", typeof(DateTime), "Work", typeof(string), "Series", typeof(string),
         "Season", typeof(int), "Episode", typeof(string), "EpisodeOrder", typeof(int), "ContentRating", typeof(string),
         "SpotifyID", typeof(string), "Loved", typeof(bool), "Matched", typeof(bool), "Normalization", typeof(int),
         "VideoWidth", typeof(int), "VideoHeight", typeof(int), "AppleMusic", typeof(bool), "SortSeries", typeof(string),
         "AlbumLoved", typeof(bool), "Disliked", typeof(bool), "PlaylistOnly", typeof(bool),
         "MovementName", typeof(string), "MovementNumber", typeof(int), "MovementCount", typeof(int), "FileType", typeof(int)
      };

      #region Tables

      private PlaylistsDataTable m_tablePlaylists;
      private PlaylistItemsDataTable m_tablePlaylistItems;
      private TracksDataTable m_tableTracks;
      private PlaylistTracksDataTable m_tablePlaylistTracks;

      public PlaylistsDataTable Playlists {
         get { return m_tablePlaylists; }
      }

      public PlaylistItemsDataTable PlaylistItems {
         get { return m_tablePlaylistItems; }
      }

      public TracksDataTable Tracks {
         get { return m_tableTracks; }
      }

      public PlaylistTracksDataTable PlaylistTracks {
         get { return m_tablePlaylistTracks; }
      }

      #endregion

      /// <summary>
      /// if the set is written with DataSet.WriteXml, DataSetName and the table names become
      /// element names.
      /// </summary>
      public DataSetiTunesLibrary() {
         DataSetName = "DataSetiTunesLibrary";
         Tables.Add(m_tablePlaylists = new PlaylistsDataTable());
         Tables.Add(m_tablePlaylistItems = new PlaylistItemsDataTable());
         Tables.Add(m_tableTracks = new TracksDataTable());
         Tables.Add(m_tablePlaylistTracks = new PlaylistTracksDataTable());
         // created with constraints: Playlists.PlaylistID stays unique and
         // PlaylistItems.PlaylistID gets a foreign key, so while constraints are enforced an item
         // can be added only after its playlist, and deleting a playlist row cascades to its
         // items; both columns are long, as a relation needs matching types.
         Relations.Add(new DataRelation(RELATION_PLAYLISTS_PLAYLISTITEMS, m_tablePlaylists.Columns["PlaylistID"], m_tablePlaylistItems.Columns["PlaylistID"]));
         // no foreign key: a playlist may name a track the library lacks (FormStart.FillPlaylistTracks)
         Relations.Add(new DataRelation(RELATION_TRACKS_PLAYLISTITEMS, m_tableTracks.Columns["TrackID"], m_tablePlaylistItems.Columns["TrackID"], false));
      }

      /// <summary>
      /// walks the list two entries at a time, name at i and type at i + 1: i = 0 adds TrackID as
      /// int, i = 2 adds Disabled as bool; the list must hold whole string/Type pairs, or a cast
      /// fails or i + 1 runs past the end, and the columns come out in list order.
      /// </summary>
      private static void AddTrackColumns(DataTable table) {
         for (int i = 0; i < m_trackColumns.Length; i += 2)
            table.Columns.Add((string)m_trackColumns[i], (Type)m_trackColumns[i + 1]);
      }

      #region Playlists

      public class PlaylistsDataTable : TypedDataTable<PlaylistsRow> {

         public PlaylistsDataTable() : base("Playlists") {
            Columns.Add("PlaylistID", typeof(long));
            Columns.Add("PlaylistPersistentID", typeof(string));
            Columns.Add("ParentPersistentID", typeof(string));
            Columns.Add("Name", typeof(string));
            Columns.Add("ItemsCount", typeof(int));
            // every flag column forbids DBNull and defaults to false except Visible, which
            // defaults to true: a row created without setting flags reads Visible true and every
            // other flag false, so the direct bool casts in PlaylistsRow never meet DBNull.
            foreach (string flag in new string[] { "Visible", "Master", "Movies", "TVShows", "Podcasts", "iTunesU", "Audiobooks", "Books", "Downloaded", "Folder", "PurchasedMusic", "Smart" }) {
               DataColumn column = Columns.Add(flag, typeof(bool));
               column.AllowDBNull = false;
               column.DefaultValue = flag == "Visible";
            }
            // the key on PlaylistID is also the parent column of the relation the DataSet
            // constructor adds.
            PrimaryKey = new DataColumn[] { Columns["PlaylistID"] };
         }

         public DataColumn VisibleColumn {
            get { return Columns["Visible"]; }
         }

         protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
            return new PlaylistsRow(builder);
         }
      }

      public class PlaylistsRow : DataRow {

         internal PlaylistsRow(DataRowBuilder builder) : base(builder) {
         }

         public string PlaylistPersistentID {
            get { return PlaylistsDataTable.GetValue<string>(this, "PlaylistPersistentID"); }
         }

         public string Name {
            get { return PlaylistsDataTable.GetValue<string>(this, "Name"); }
         }

         public int ItemsCount {
            get { return PlaylistsDataTable.GetValue<int>(this, "ItemsCount"); }
         }

         public bool Master { get { return (bool)this["Master"]; } }
         public bool Movies { get { return (bool)this["Movies"]; } }
         public bool TVShows { get { return (bool)this["TVShows"]; } }
         public bool Podcasts { get { return (bool)this["Podcasts"]; } }
         public bool iTunesU { get { return (bool)this["iTunesU"]; } }
         public bool Audiobooks { get { return (bool)this["Audiobooks"]; } }
         public bool Books { get { return (bool)this["Books"]; } }
         public bool Downloaded { get { return (bool)this["Downloaded"]; } }
         public bool Folder { get { return (bool)this["Folder"]; } }
         public bool PurchasedMusic { get { return (bool)this["PurchasedMusic"]; } }
         public bool Smart { get { return (bool)this["Smart"]; } }

         /// <summary>
         /// returns the items whose PlaylistID equals this row's; the relation is on PlaylistID
         /// alone and orders nothing by SortOrder, so playlist order has to come from sorting on
         /// SortOrder.
         /// </summary>
         public PlaylistItemsRow[] GetPlaylistItemsRows() {
            return (PlaylistItemsRow[])GetChildRows(RELATION_PLAYLISTS_PLAYLISTITEMS);
         }
      }

      #endregion

      #region PlaylistItems

      public class PlaylistItemsDataTable : TypedDataTable<PlaylistItemsRow> {

         public PlaylistItemsDataTable() : base("PlaylistItems") {
            // all three columns forbid DBNull and the table has no key, so the same track can
            // appear more than once in a playlist, each time with its own SortOrder.
            Columns.Add("PlaylistID", typeof(long)).AllowDBNull = false;
            Columns.Add("TrackID", typeof(int)).AllowDBNull = false;
            Columns.Add("SortOrder", typeof(int)).AllowDBNull = false;
         }

         protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
            return new PlaylistItemsRow(builder);
         }
      }

      public class PlaylistItemsRow : DataRow {

         internal PlaylistItemsRow(DataRowBuilder builder) : base(builder) {
         }

         /// <summary>
         /// the direct casts are safe for rows in the table, since these columns forbid DBNull.
         /// </summary>
         public int TrackID {
            get { return (int)this["TrackID"]; }
         }

         public int SortOrder {
            get { return (int)this["SortOrder"]; }
         }

         // null when the playlist names a track the library lacks
         public TracksRow TracksRow {
            get { return (TracksRow)GetParentRow(RELATION_TRACKS_PLAYLISTITEMS); }
         }
      }

      #endregion

      #region Tracks

      public class TracksDataTable : TypedDataTable<TracksRow> {

         public TracksDataTable() : base("Tracks") {
            AddTrackColumns(this);
            // SpotifyURI is added after the shared columns, so it exists only in Tracks and not in
            // PlaylistTracks.
            Columns.Add("SpotifyURI", typeof(string));
            // the key on TrackID makes each track id unique, which gives every playlist item at
            // most one parent track.
            PrimaryKey = new DataColumn[] { Columns["TrackID"] };
         }

         /// <summary>
         /// each getter looks the column up by name and returns the same DataColumn the constructor
         /// added.
         /// </summary>
         public DataColumn NameColumn { get { return Columns["Name"]; } }
         public DataColumn DurationColumn { get { return Columns["Duration"]; } }
         public DataColumn ArtistColumn { get { return Columns["Artist"]; } }
         public DataColumn AlbumColumn { get { return Columns["Album"]; } }
         public DataColumn TrackNumberColumn { get { return Columns["TrackNumber"]; } }
         public DataColumn DiscNumberColumn { get { return Columns["DiscNumber"]; } }

         /// <summary>
         /// the cast holds because NewRow goes through NewRowFromBuilder; the row stays detached
         /// until AddTracksRow, which throws if TrackID is unset or already used.
         /// </summary>
         public TracksRow NewTracksRow() {
            return (TracksRow)NewRow();
         }

         public void AddTracksRow(TracksRow row) {
            Rows.Add(row);
         }

         protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
            return new TracksRow(builder);
         }
      }

      public class TracksRow : DataRow {

         internal TracksRow(DataRowBuilder builder) : base(builder) {
         }

         public int TrackID {
            set { this["TrackID"] = value; }
         }

         public string Name {
            set { this["Name"] = value; }
         }

         public string Artist {
            get { return TracksDataTable.GetValue<string>(this, "Artist"); }
            set { this["Artist"] = value; }
         }

         public string Album {
            get { return TracksDataTable.GetValue<string>(this, "Album"); }
            set { this["Album"] = value; }
         }

         /// <summary>
         /// this Duration is a DateTime, unlike the TimeSpan Duration of DataSetData.SearchResults,
         /// so moving a value between them needs a conversion.
         /// </summary>
         public DateTime Duration {
            get { return TracksDataTable.GetValue<DateTime>(this, "Duration"); }
            set { this["Duration"] = value; }
         }

         public int TrackNumber {
            set { this["TrackNumber"] = value; }
         }

         public int DiscNumber {
            set { this["DiscNumber"] = value; }
         }

         // null for a track without a file (CSpotifyHelper copies it into a PlaylistTracksRow unchecked)
         public string Location {
            get { return this["Location"] as string; }
         }

         public string SpotifyID {
            get { return TracksDataTable.GetValue<string>(this, "SpotifyID"); }
            set { this["SpotifyID"] = value; }
         }

         public string SpotifyURI {
            get { return TracksDataTable.GetValue<string>(this, "SpotifyURI"); }
            set { this["SpotifyURI"] = value; }
         }

         public bool IsDurationNull() {
            return IsNull("Duration");
         }
      }

      #endregion

      #region PlaylistTracks

      // works on its own too (MiniPlayer keeps the playing track in a table outside any DataSet)
      public class PlaylistTracksDataTable : TypedDataTable<PlaylistTracksRow> {

         /// <summary>
         /// no primary key, so rows can repeat a track, and nothing in the table ties a row back to
         /// its Tracks row apart from the copied TrackID.
         /// </summary>
         public PlaylistTracksDataTable() : base("PlaylistTracks") {
            AddTrackColumns(this);
            // SetOrdinal(2) moves SortOrder from the end to the third place, after TrackID and
            // Disabled, shifting Name and every later column one place right; anything that fills
            // or reads this table by position, such as Rows.Add with values or ItemArray, must
            // follow this order, which differs from Tracks.
            Columns.Add("SortOrder", typeof(int)).SetOrdinal(2);
         }

         /// <summary>
         /// the cast holds because NewRow goes through NewRowFromBuilder below; the row stays
         /// detached until AddPlaylistTracksRow.
         /// </summary>
         public PlaylistTracksRow NewPlaylistTracksRow() {
            return (PlaylistTracksRow)NewRow();
         }

         public void AddPlaylistTracksRow(PlaylistTracksRow row) {
            Rows.Add(row);
         }

         protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
            return new PlaylistTracksRow(builder);
         }
      }

      public class PlaylistTracksRow : DataRow {

         internal PlaylistTracksRow(DataRowBuilder builder) : base(builder) {
         }

         /// <summary>
         /// SortOrder and TrackID are write-only here and can only be read back through the DataRow
         /// indexer.
         /// </summary>
         public int SortOrder {
            set { this["SortOrder"] = value; }
         }

         public int TrackID {
            set { this["TrackID"] = value; }
         }

         // "" for the row FormStart.FillPlaylistTracks adds for a missing track (CSpotifyHelper reads it unchecked)
         public string Name {
            get { return IsNull("Name") ? string.Empty : (string)this["Name"]; }
            set { this["Name"] = value; }
         }

         /// <summary>
         /// apart from Name, the getters go through GetValue and give no "" fallback, so a row may
         /// hold DBNull in any of these columns, as the row added for a missing track does.
         /// </summary>
         public string Artist {
            get { return PlaylistTracksDataTable.GetValue<string>(this, "Artist"); }
         }

         public string Album {
            get { return PlaylistTracksDataTable.GetValue<string>(this, "Album"); }
         }

         public DateTime Duration {
            get { return PlaylistTracksDataTable.GetValue<DateTime>(this, "Duration"); }
            set { this["Duration"] = value; }
         }

         public int TotalTime {
            get { return PlaylistTracksDataTable.GetValue<int>(this, "TotalTime"); }
         }

         public int TrackNumber {
            get { return PlaylistTracksDataTable.GetValue<int>(this, "TrackNumber"); }
         }

         public int Rating {
            get { return PlaylistTracksDataTable.GetValue<int>(this, "Rating"); }
         }

         public bool Disabled {
            get { return PlaylistTracksDataTable.GetValue<bool>(this, "Disabled"); }
         }

         public bool Compilation {
            get { return PlaylistTracksDataTable.GetValue<bool>(this, "Compilation"); }
         }

         public bool Loved {
            get { return PlaylistTracksDataTable.GetValue<bool>(this, "Loved"); }
         }

         public string Location {
            get { return PlaylistTracksDataTable.GetValue<string>(this, "Location"); }
            set { this["Location"] = value; }
         }

         public string SpotifyID {
            get { return PlaylistTracksDataTable.GetValue<string>(this, "SpotifyID"); }
         }

         /// <summary>
         /// each test checks the stored value itself, so IsNameNull tells a DBNull name apart from
         /// an empty one, though the Name getter returns "" for both.
         /// </summary>
         public bool IsNameNull() { return IsNull("Name"); }
         public bool IsArtistNull() { return IsNull("Artist"); }
         public bool IsAlbumNull() { return IsNull("Album"); }
         public bool IsDurationNull() { return IsNull("Duration"); }
         public bool IsTotalTimeNull() { return IsNull("TotalTime"); }
         public bool IsTrackNumberNull() { return IsNull("TrackNumber"); }
         public bool IsRatingNull() { return IsNull("Rating"); }
         public bool IsDisabledNull() { return IsNull("Disabled"); }
         public bool IsCompilationNull() { return IsNull("Compilation"); }
         public bool IsLovedNull() { return IsNull("Loved"); }
         public bool IsLocationNull() { return IsNull("Location"); }
         public bool IsSpotifyIDNull() { return IsNull("SpotifyID"); }
      }

      #endregion
   }
}
