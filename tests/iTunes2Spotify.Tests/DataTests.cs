/*
 * Checks the data layer: XmlHelper.Analyse fills a DataSetiTunesLibrary from a library XML file,
 * and the tests read playlists, tracks and items the way the program joins them. Analyse and
 * WriteTemp are the shared helpers. WriteTemp puts text into a new temp folder, so corrupt or
 * minimal inputs can be analysed like the real file. Further tests look up a search result in the
 * library through CSpotifyHelper and round-trip DataSetData through XML with its schema.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using iTunes2Spotify.Base.Data;
using Xunit;

namespace iTunes2Spotify.Tests
{
	/// <summary>The data layer: XmlHelper reading an iTunes library, the typed DataSets as the program uses them.</summary>
	public class DataTests
	{
		/// <summary>
		/// The XmlHelper is returned as well because MusicFolder is read from it, not from the
		/// DataSet.
		/// </summary>
		static DataSetiTunesLibrary Analyse(string path, out XmlHelper xmlHelper)
		{
			DataSetiTunesLibrary dataSet = new DataSetiTunesLibrary();
			xmlHelper = new XmlHelper(dataSet);
			xmlHelper.Analyse(path);
			return dataSet;
		}

		static string WriteTemp(string xml)
		{
			// Each call gets its own folder, so the fixed name Library.xml never clashes between
			// calls.
			string path = Path.Combine(TestGtk.NewTempDir(), "Library.xml");
			File.WriteAllText(path, xml);
			return path;
		}

		[Fact]
		public void Analyse_FillsPlaylistsInFileOrderWithFlagsParentsAndCounts()
		{
			DataSetiTunesLibrary dataSet = Analyse(TestGtk.DataFile("Library.xml"), out XmlHelper xmlHelper);

			Assert.Equal("file://localhost/C:/Users/me/Music/iTunes/iTunes%20Media/", xmlHelper.MusicFolder);
			// Playlists keep file order, so the folder is directly followed by its child Rock.
			Assert.Equal(new[] { "Library", "Music", "Folder", "Rock", "Top Rated", "Empty", "Mixed" },
				dataSet.Playlists.Select(r => r.Name));
			DataSetiTunesLibrary.PlaylistsRow library = dataSet.Playlists[0];
			Assert.True(library.Master);
			// Visible is read through the indexer as a bool: the master playlist is hidden and the
			// next one is visible.
			Assert.False((bool)library["Visible"]);
			Assert.True((bool)dataSet.Playlists[1]["Visible"]);
			Assert.Equal(1000L, library["PlaylistID"]);
			// ItemsCount follows the same order; Empty has 0 items but still has a row.
			Assert.Equal(new[] { 8, 8, 3, 3, 2, 0, 4 }, dataSet.Playlists.Select(r => r.ItemsCount));
			Assert.Equal(new[] { "Folder" }, dataSet.Playlists.Where(r => r.Folder).Select(r => r.Name));
			Assert.Equal(new[] { "Top Rated" }, dataSet.Playlists.Where(r => r.Smart).Select(r => r.Name));

			// the playlist tree finds a folder's children by ParentPersistentID, the top level by "ParentPersistentID is null"
			Assert.Equal(dataSet.Playlists[2].PlaylistPersistentID, dataSet.Playlists[3]["ParentPersistentID"]);
			// Only Rock has a parent, so every other playlist counts as top level.
			Assert.Equal(new[] { "Rock" }, dataSet.Playlists.Select("ParentPersistentID is not null").Select(r => r["Name"]));
		}

		[Fact]
		public void Analyse_FillsTracksAndItemsThatThePlaylistTracksTakeOver()
		{
			DataSetiTunesLibrary dataSet = Analyse(TestGtk.DataFile("Library.xml"), out XmlHelper xmlHelper);
			Assert.Equal(8, dataSet.Tracks.Count);

			// as FormStart.FillPlaylistTracks joins them: items in order, a missing track has no TracksRow
			DataSetiTunesLibrary.PlaylistItemsRow[] items = dataSet.Playlists[6].GetPlaylistItemsRows();
			// Item 999 keeps its place with SortOrder 3 although no track has that ID, so its
			// TracksRow is null.
			Assert.Equal(new[] { 105, 106, 999, 101 }, items.Select(i => i.TrackID));
			Assert.Equal(new[] { 1, 2, 3, 4 }, items.Select(i => i.SortOrder));
			Assert.Null(items[2].TracksRow);

			DataSetiTunesLibrary.PlaylistTracksDataTable playlistTracks = dataSet.PlaylistTracks;
			// Skipping the null TracksRow leaves three rows: 105 at index 0, the disabled 106 at
			// index 1 and 101 at index 2.
			foreach (DataSetiTunesLibrary.PlaylistItemsRow item in items.Where(i => i.TracksRow != null))
				playlistTracks.ImportRow(item.TracksRow);
			DataSetiTunesLibrary.PlaylistTracksRow wonderwall = playlistTracks[0], disabled = playlistTracks[1], yellow = playlistTracks[2];
			Assert.Equal("(What's the Story) Morning Glory?", wonderwall.Album);
			Assert.True(wonderwall.IsRatingNull());
			Assert.True(disabled.Disabled);
			// Disabled is true on one track and DBNull on another, so IsDisabledNull has to be
			// checked before the typed property is read.
			Assert.True(yellow.IsDisabledNull());
			Assert.Equal(80, yellow.Rating);
			Assert.Equal(158000, yellow.TotalTime);
			// Duration carries TotalTime as a time of day on today's date: 258773 ms is 4:18.773.
			Assert.Equal(TimeSpan.FromMilliseconds(258773), wonderwall.Duration.TimeOfDay);
			Assert.Equal(DateTime.Today, wonderwall.Duration.Date);
			// PlayDate stays the raw long from the file, not a DateTime.
			Assert.Equal(3814000101L, yellow["PlayDate"]);
			Assert.Equal(new DateTime(2024, 3, 1, 10, 15, 0, DateTimeKind.Utc), ((DateTime)yellow["DateAdded"]).ToUniversalTime());
			Assert.Equal("file://localhost/C:/Users/me/Music/iTunes/iTunes%20Media/Music/The%20Beatles/Revolver/06%20Yellow%20Submarine.mp3", yellow.Location);
			Assert.Equal("Björk", dataSet.Tracks.Last().Artist);

			// the MiniPlayer copies the playing track into a table of its own, outside the DataSet
			DataSetiTunesLibrary.PlaylistTracksRow playing = new DataSetiTunesLibrary.PlaylistTracksDataTable().NewPlaylistTracksRow();
			// The copy goes by column name, so the new table must have the same columns; the row
			// is never added to that table.
			foreach (DataColumn column in yellow.Table.Columns)
				playing[column.ColumnName] = yellow[column.ColumnName];
			Assert.Equal(yellow.Location, playing.Location);
		}

		[Fact]
		public void SearchResult_FindsTheLibraryTrackWithQuotesAndMissingAlbum()
		{
			DataSetiTunesLibrary dataSet = Analyse(TestGtk.DataFile("Library.xml"), out XmlHelper xmlHelper);
			DataSetData dataSetData = new DataSetData();
			CSpotifyHelper spotifyHelper = new CSpotifyHelper(null, dataSet, dataSetData);

			DataSetData.SearchResultsRow searchResult = dataSetData.SearchResults.NewSearchResultsRow();
			searchResult.Name = "Don't Look Back in Anger";
			searchResult.Artist = "Oasis";
			searchResult.Album = "(What's the Story) Morning Glory?";
			searchResult.Duration = TimeSpan.FromMilliseconds(289560);
			// The matching library track comes back with its full Location, and its TotalTime
			// becomes the Duration time of day.
			DataSetiTunesLibrary.PlaylistTracksRow row = spotifyHelper.GetPlaylistTrackRowFromSearchResultRow(searchResult);
			Assert.EndsWith("/04%20Don't%20Look%20Back%20in%20Anger.mp3", row.Location);
			Assert.Equal(TimeSpan.FromMilliseconds(289560), row.Duration.TimeOfDay);

			// "" in a search result stands for a track without album: Album is null in Tracks, so nothing is found
			searchResult.Album = string.Empty;
			// When nothing matches, a row is still returned, with a null Location.
			Assert.True(spotifyHelper.GetPlaylistTrackRowFromSearchResultRow(searchResult).IsLocationNull());
		}

		[Fact]
		public void Analyse_ThrowsOnACorruptFile_AndLeavesMusicFolderEmptyWhenAbsent()
		{
			string library = File.ReadAllText(TestGtk.DataFile("Library.xml"));
			// Cutting the file in half ends it mid-element, and an html root is not a plist;
			// either raises some XmlException type.
			Assert.ThrowsAny<XmlException>(() => Analyse(WriteTemp(library.Substring(0, library.Length / 2)), out XmlHelper xmlHelper));
			Assert.ThrowsAny<XmlException>(() => Analyse(WriteTemp("<html><body/></html>"), out XmlHelper xmlHelper));

			// A valid plist without a Music Folder key leaves MusicFolder empty, not null, and the
			// empty Tracks and Playlists add no rows.
			DataSetiTunesLibrary dataSet = Analyse(WriteTemp("<plist version=\"1.0\"><dict><key>Tracks</key><dict/><key>Playlists</key><array/></dict></plist>"), out XmlHelper empty);
			Assert.Equal(string.Empty, empty.MusicFolder);
			Assert.Equal(0, dataSet.Tracks.Count + dataSet.Playlists.Count);
		}

		[Fact]
		public void DataSetData_WrittenWithSchemaAndReadBack_FindsBySearchResultKey()
		{
			string path = Path.Combine(TestGtk.NewTempDir(), "Data.xml");
			TimeSpan duration = TimeSpan.FromMilliseconds(258773);
			DataSetData written = new DataSetData();
			DataSetData.SearchResultsRow searchResult = written.SearchResults.NewSearchResultsRow();
			searchResult.Name = "Wonderwall";
			searchResult.Artist = "Oasis";
			searchResult.Album = string.Empty;
			searchResult.Duration = duration;
			searchResult.CreationDate = DateTime.Now;
			searchResult.SpotifyURI = "spotify:track:1qPbGZqppFwLwcBC1JQ6Vr";
			written.SearchResults.AddSearchResultsRow(searchResult);
			written.ArtistsToSkip.AddArtistsToSkipRow("Björk", null, DateTime.Now);
			// The schema is written inline with the rows; ReadXml then loads them into a fresh
			// typed DataSetData.
			written.WriteXml(path, XmlWriteMode.WriteSchema);

			DataSetData read = new DataSetData();
			read.ReadXml(path);
			// The lookup key is Name, Artist, Album and Duration, and an empty Album works as a
			// key part.
			DataSetData.SearchResultsRow found = read.SearchResults.FindByNameArtistAlbumDuration("Wonderwall", "Oasis", string.Empty, duration);
			Assert.Equal("spotify:track:1qPbGZqppFwLwcBC1JQ6Vr", found.SpotifyURI);
			// Columns that were never set come back null after the round trip.
			Assert.True(found.IsSpotifyIDNull() && found.IsPlaylistNull());
			// 258000 ms differs from the stored 258773 ms only in milliseconds, and that is enough
			// for no match.
			Assert.Null(read.SearchResults.FindByNameArtistAlbumDuration("Wonderwall", "Oasis", string.Empty, TimeSpan.FromMilliseconds(258000)));
			Assert.NotNull(read.ArtistsToSkip.FindByArtist("Björk"));
		}
	}
}
