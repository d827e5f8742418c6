/*
 * holds, as four typed tables in one DataSet, what the user chose while exporting: matched or
 * skipped tracks keyed by name, artist, album and duration, artists and albums to skip, and artist
 * or album aliases. each table adds its columns in a fixed order, sets a primary key and overrides
 * NewRowFromBuilder, so that NewRow and Rows.Add build its own row class; the Find, New and Add
 * helpers rely on that for their casts. the constructor creates the tables once, and the read-only
 * properties hand out those same instances.
 */
using System;
using System.Data;

namespace iTunes2Spotify.Base.Data {

   // what the user decided while exporting to Spotify (Data.xml): the tracks found or skipped,
   // the artists and albums to skip, the artist and album aliases
   public class DataSetData : DataSet {

      #region Tables

      private SearchResultsDataTable m_tableSearchResults;
      private ArtistsToSkipDataTable m_tableArtistsToSkip;
      private AlbumsToSkipDataTable m_tableAlbumsToSkip;
      private ArtistAlbumAliasDataTable m_tableArtistAlbumAlias;

      public SearchResultsDataTable SearchResults {
         get { return m_tableSearchResults; }
      }

      public ArtistsToSkipDataTable ArtistsToSkip {
         get { return m_tableArtistsToSkip; }
      }

      public AlbumsToSkipDataTable AlbumsToSkip {
         get { return m_tableAlbumsToSkip; }
      }

      public ArtistAlbumAliasDataTable ArtistAlbumAlias {
         get { return m_tableArtistAlbumAlias; }
      }

      #endregion

      /// <summary>
      /// if the set is saved with DataSet.WriteXml, DataSetName and the table and column names
      /// become element names, so renaming any of them changes the file layout.
      /// </summary>
      public DataSetData() {
         DataSetName = "DataSetData";
         Tables.Add(m_tableSearchResults = new SearchResultsDataTable());
         Tables.Add(m_tableArtistsToSkip = new ArtistsToSkipDataTable());
         Tables.Add(m_tableAlbumsToSkip = new AlbumsToSkipDataTable());
         Tables.Add(m_tableArtistAlbumAlias = new ArtistAlbumAliasDataTable());
      }

      #region SearchResults

      public class SearchResultsDataTable : TypedDataTable<SearchResultsRow> {

         public SearchResultsDataTable() : base("SearchResults") {
            Columns.Add("Name", typeof(string));
            Columns.Add("Artist", typeof(string));
            Columns.Add("Album", typeof(string));
            Columns.Add("Duration", typeof(TimeSpan));
            Columns.Add("Playlist", typeof(string));
            Columns.Add("CreationDate", typeof(DateTime));
            Columns.Add("SpotifyURI", typeof(string));
            Columns.Add("SpotifyID", typeof(string));
            // the four-column key makes each of these columns non-null and their combination
            // unique; with the DataSet's default case-insensitive comparison, adding
            // "song","abba","gold",3:30 after "Song","ABBA","Gold",3:30 throws a
            // ConstraintException, while the same text with duration 3:31 is a separate row.
            PrimaryKey = new DataColumn[] { Columns["Name"], Columns["Artist"], Columns["Album"], Columns["Duration"] };
         }

         /// <summary>
         /// values must come in key order (name, artist, album, duration); returns null when no row
         /// matches, and the string parts compare without case.
         /// </summary>
         public SearchResultsRow FindByNameArtistAlbumDuration(string Name, string Artist, string Album, TimeSpan Duration) {
            return (SearchResultsRow)Rows.Find(new object[] { Name, Artist, Album, Duration });
         }

         /// <summary>
         /// NewRow goes through NewRowFromBuilder below, which is why the cast holds; the row stays
         /// detached until AddSearchResultsRow.
         /// </summary>
         public SearchResultsRow NewSearchResultsRow() {
            return (SearchResultsRow)NewRow();
         }

         /// <summary>
         /// throws if a key column is still DBNull or the key already exists in the table.
         /// </summary>
         public void AddSearchResultsRow(SearchResultsRow row) {
            Rows.Add(row);
         }

         /// <summary>
         /// without this override NewRow and Rows.Add would build plain DataRow objects and every
         /// typed cast in this table would fail.
         /// </summary>
         protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
            return new SearchResultsRow(builder);
         }
      }

      public class SearchResultsRow : DataRow {

         internal SearchResultsRow(DataRowBuilder builder) : base(builder) {
         }

         /// <summary>
         /// key columns are read with a direct cast, so read them only after the key is set: once
         /// the row is in the table the key forbids DBNull, but an unset value on a detached row
         /// cannot be cast.
         /// </summary>
         public string Name {
            get { return (string)this["Name"]; }
            set { this["Name"] = value; }
         }

         public string Artist {
            get { return (string)this["Artist"]; }
            set { this["Artist"] = value; }
         }

         public string Album {
            get { return (string)this["Album"]; }
            set { this["Album"] = value; }
         }

         public TimeSpan Duration {
            get { return (TimeSpan)this["Duration"]; }
            set { this["Duration"] = value; }
         }

         public string Playlist {
            // Playlist, SpotifyURI and SpotifyID are not in the key and may be DBNull; test them
            // with the matching Is...Null method.
            get { return SearchResultsDataTable.GetValue<string>(this, "Playlist"); }
            set { this["Playlist"] = value; }
         }

         /// <summary>
         /// write-only: the value is stored, but this class offers no getter for it.
         /// </summary>
         public DateTime CreationDate {
            set { this["CreationDate"] = value; }
         }

         public string SpotifyURI {
            get { return SearchResultsDataTable.GetValue<string>(this, "SpotifyURI"); }
            set { this["SpotifyURI"] = value; }
         }

         public string SpotifyID {
            get { return SearchResultsDataTable.GetValue<string>(this, "SpotifyID"); }
            set { this["SpotifyID"] = value; }
         }

         public bool IsPlaylistNull() { return IsNull("Playlist"); }
         public bool IsSpotifyURINull() { return IsNull("SpotifyURI"); }
         public bool IsSpotifyIDNull() { return IsNull("SpotifyID"); }
         /// <summary>
         /// this stores DBNull, not an empty string, so IsSpotifyURINull and IsSpotifyIDNull return
         /// true afterwards.
         /// </summary>
         public void SetSpotifyURINull() { this["SpotifyURI"] = DBNull.Value; }
         public void SetSpotifyIDNull() { this["SpotifyID"] = DBNull.Value; }
      }

      #endregion

      #region ArtistsToSkip

      public class ArtistsToSkipDataTable : TypedDataTable<ArtistsToSkipRow> {

         public ArtistsToSkipDataTable() : base("ArtistsToSkip") {
            Columns.Add("Artist", typeof(string));
            Columns.Add("Playlist", typeof(string));
            Columns.Add("CreationDate", typeof(DateTime));
            // the key makes Artist unique and non-null, compared without case by default, so
            // skipping the same artist twice throws a ConstraintException; FindByArtist tells
            // whether a row already exists.
            PrimaryKey = new DataColumn[] { Columns["Artist"] };
         }

         public ArtistsToSkipRow FindByArtist(string Artist) {
            return (ArtistsToSkipRow)Rows.Find(Artist);
         }

         public ArtistsToSkipRow AddArtistsToSkipRow(string Artist, string Playlist, DateTime CreationDate) {
            // Rows.Add maps the values by column position, so the argument order must follow the
            // Columns.Add order above (Artist, Playlist, CreationDate).
            return (ArtistsToSkipRow)Rows.Add(Artist, Playlist, CreationDate);
         }

         protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
            return new ArtistsToSkipRow(builder);
         }
      }

      /// <summary>
      /// exposes no typed properties, so any value must be read through the DataRow indexer.
      /// </summary>
      public class ArtistsToSkipRow : DataRow {

         internal ArtistsToSkipRow(DataRowBuilder builder) : base(builder) {
         }
      }

      #endregion

      #region AlbumsToSkip

      public class AlbumsToSkipDataTable : TypedDataTable<AlbumsToSkipRow> {

         public AlbumsToSkipDataTable() : base("AlbumsToSkip") {
            Columns.Add("Artist", typeof(string));
            Columns.Add("Album", typeof(string));
            Columns.Add("Playlist", typeof(string));
            Columns.Add("CreationDate", typeof(DateTime));
            // an album to skip is identified by artist and album together: the same album title
            // under two artists makes two rows.
            PrimaryKey = new DataColumn[] { Columns["Artist"], Columns["Album"] };
         }

         public AlbumsToSkipRow FindByArtistAlbum(string Artist, string Album) {
            return (AlbumsToSkipRow)Rows.Find(new object[] { Artist, Album });
         }

         public AlbumsToSkipRow AddAlbumsToSkipRow(string Artist, string Album, string Playlist, DateTime CreationDate) {
            return (AlbumsToSkipRow)Rows.Add(Artist, Album, Playlist, CreationDate);
         }

         protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
            return new AlbumsToSkipRow(builder);
         }
      }

      public class AlbumsToSkipRow : DataRow {

         internal AlbumsToSkipRow(DataRowBuilder builder) : base(builder) {
         }
      }

      #endregion

      #region ArtistAlbumAlias

      // an artist alias has Album and AlbumAlias "" (FormManageArtistAlias filters len(AlbumAlias) = 0)
      public class ArtistAlbumAliasDataTable : TypedDataTable<ArtistAlbumAliasRow> {

         public ArtistAlbumAliasDataTable() : base("ArtistAlbumAlias") {
            Columns.Add("Artist", typeof(string));
            Columns.Add("ArtistAlias", typeof(string));
            Columns.Add("Album", typeof(string));
            Columns.Add("AlbumAlias", typeof(string));
            Columns.Add("Playlist", typeof(string));
            Columns.Add("CreationDate", typeof(DateTime));
            // Album is part of the key and so may not be DBNull, which is why an artist-only alias
            // stores "" in Album and is found with FindByArtistAlbum(artist, ""); at most one
            // alias row exists per artist and album pair.
            PrimaryKey = new DataColumn[] { Columns["Artist"], Columns["Album"] };
         }

         public ArtistAlbumAliasRow FindByArtistAlbum(string Artist, string Album) {
            return (ArtistAlbumAliasRow)Rows.Find(new object[] { Artist, Album });
         }

         public ArtistAlbumAliasRow AddArtistAlbumAliasRow(string Artist, string ArtistAlias, string Album, string AlbumAlias, string Playlist, DateTime CreationDate) {
            // the values are placed by position, so this order must match the Columns.Add order in
            // the constructor.
            return (ArtistAlbumAliasRow)Rows.Add(Artist, ArtistAlias, Album, AlbumAlias, Playlist, CreationDate);
         }

         protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
            return new ArtistAlbumAliasRow(builder);
         }
      }

      public class ArtistAlbumAliasRow : DataRow {

         internal ArtistAlbumAliasRow(DataRowBuilder builder) : base(builder) {
         }

         /// <summary>
         /// the aliases are not in the key and may be DBNull; check IsArtistAliasNull or
         /// IsAlbumAliasNull when a row may lack one.
         /// </summary>
         public string ArtistAlias {
            get { return ArtistAlbumAliasDataTable.GetValue<string>(this, "ArtistAlias"); }
            set { this["ArtistAlias"] = value; }
         }

         public string AlbumAlias {
            get { return ArtistAlbumAliasDataTable.GetValue<string>(this, "AlbumAlias"); }
            set { this["AlbumAlias"] = value; }
         }

         public bool IsArtistAliasNull() { return IsNull("ArtistAlias"); }
         public bool IsAlbumAliasNull() { return IsNull("AlbumAlias"); }
      }

      #endregion
   }
}
