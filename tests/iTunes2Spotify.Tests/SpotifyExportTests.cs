/*
 * Runs the export to Spotify end to end. Each test writes a catalogue of known tracks, starts the
 * main window with one playlist checked and clicks the export button. It then inspects the log,
 * the account's playlists and the Data.xml that remembers matches. The Spotify client reads
 * catalog.xml and writes account.xml in the folder named by SPOTIFY_STANDIN_DIR. Before any
 * export, Start sets the not-found and multiple-found choices to their second entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Gtk;
using iTunes2Spotify.Base.Data;
using iTunes2Spotify.Controls;
using Xunit;

namespace iTunes2Spotify.Tests
{
	/// <summary>Export to Spotify: FormStart's Export button, CSpotifyHelper and the SpotifyAPI.Web stand-in, on a catalogue the test writes.</summary>
	public class SpotifyExportTests
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so each test gets its own folder.
		/// </summary>
		string m_spotifyDir = TestGtk.NewTempDir();

		/// <summary>Writes the stand-in's catalogue: id, name, album, duration (ms), artist.</summary>
		void WriteCatalog(params object[][] tracks)
		{
			// Track and disc numbers are fixed at 1; calling with no tracks writes an empty
			// catalogue.
			new XElement("catalog", tracks.Select(t => new XElement("track",
				new XAttribute("id", t[0]), new XAttribute("name", t[1]), new XAttribute("album", t[2]),
				new XAttribute("duration_ms", t[3]), new XAttribute("track_number", 1), new XAttribute("disc_number", 1),
				new XElement("artist", t[4])))).Save(Path.Combine(m_spotifyDir, "catalog.xml"));
		}

		/// <summary>The stand-in account's playlists: name and track URIs in order.</summary>
		List<KeyValuePair<string, string[]>> Playlists()
		{
			// Lists every playlist in file order with its track URIs.
			return XDocument.Load(Path.Combine(m_spotifyDir, "account.xml")).Descendants("playlist")
				.Select(p => new KeyValuePair<string, string[]>((string)p.Attribute("name"), p.Elements("track").Select(t => (string)t.Attribute("uri")).ToArray())).ToList();
		}

		FormStart Start(string library, string playlist)
		{
			// Set before the program starts, so the export works on this test's folder.
			Environment.SetEnvironmentVariable("SPOTIFY_STANDIN_DIR", m_spotifyDir);
			FormStart formStart = TestGtk.StartProgram();
			TestGtk.AnalyseAndCheck(formStart, library, "ctrlTreeViewPlaylistsSpotify", playlist);
			TestGtk.Field<iComboBox>(formStart, "ctrlCBActionIfNotFound").SelectedIndex = 1;
			TestGtk.Field<iComboBox>(formStart, "ctrlCBActionIfMultipleFound").SelectedIndex = 1;
			return formStart;
		}

		static string Export(FormStart formStart)
		{
			TestGtk.Field<Button>(formStart, "ctrlBtnSaveToSpotify").Click();
			// GetLogText returns the whole log once the click handler has returned.
			return formStart.GetLogText();
		}

		static string Text(string key, params object[] args)
		{
			return string.Format(FormStart.GetMessageText(key), args);
		}

		[Fact]
		public void Export_AddsFoundTracks_NarrowsSeveralByDuration_SkipsTheRest_AndRemembersThem()
		{
			// "Rock": Paranoid Android (found), Karma Police (not found), Bohemian Rhapsody 5:54.320 (two found on other albums)
			WriteCatalog(new object[] { "pa", "Paranoid Android", "OK Computer", 383625, "Radiohead" },
				new object[] { "live", "Bohemian Rhapsody", "Live Killers", 300000, "Queen" },
				new object[] { "hits", "Bohemian Rhapsody", "Greatest Hits", 355000, "Queen" });
			FormStart formStart = Start(TestGtk.DataFile("Library.xml"), "Rock");

			string log = Export(formStart);

			Assert.Equal("Rock", Playlists().Single().Key);
			// The library's Bohemian Rhapsody lasts 354320 ms. The Greatest Hits match at 355000
			// ms is 680 ms off, while the Live Killers match at 300000 ms is 54320 ms off, so only
			// hits is added after pa.
			Assert.Equal(new[] { "spotify:track:pa", "spotify:track:hits" }, Playlists().Single().Value);
			Assert.Contains(FormStart.GetMessageText("msgNotFoundSkippingTrack"), log);
			// The third argument is empty, and TrimEnd removes the trailing spaces it leaves, so
			// the check holds whatever follows in the actual log line.
			Assert.Contains(Text("msgMatchFoundDurations", Base.Func.FormatTimeSpan(354320), Base.Func.FormatTimeSpan(355000), "").TrimEnd(), log);
			DataSetData data = new DataSetData();
			// Data.xml keeps the search results: the chosen ID for the narrowed match and no URI
			// for the track not found.
			data.ReadXml(TestGtk.DataXml());
			Assert.Equal("hits", data.SearchResults.Single(r => r.Name == "Bohemian Rhapsody").SpotifyID);
			Assert.True(data.SearchResults.Single(r => r.Name == "Karma Police").IsSpotifyURINull());
			formStart.Destroy();
		}

		[Fact]
		public void Export_ReusesRememberedTracksWithoutSearching_AndAppendAddsOnlyMissingTracks()
		{
			WriteCatalog(new object[] { "er", "Eleanor Rigby", "Revolver", 126493, "The Beatles" },
				new object[] { "br", "Bohemian Rhapsody", "A Night at the Opera", 354320, "Queen" });
			FormStart formStart = Start(TestGtk.DataFile("Library.xml"), "Top Rated");
			// The first export finds both tracks and remembers their URIs.
			Export(formStart);

			// With an empty catalogue, the second export can only use the remembered URIs.
			WriteCatalog();
			// Export mode index 1 appends to the existing playlist. The log shows no search ran,
			// and the playlist holds each track exactly once.
			TestGtk.Field<iComboBox>(formStart, "ctrlCBExportMode").SelectedIndex = 1;
			string log = Export(formStart);

			Assert.Contains(Text("msgTrackUriKnown", "spotify:track:br"), log);
			Assert.DoesNotContain(Text("msgSearchString", ""), log);
			Assert.Equal(new[] { "spotify:track:er", "spotify:track:br" }, Playlists().Single().Value);
			formStart.Destroy();
		}

		[Fact]
		public void Export_Unregistered_StopsAfterTwentyTracksPerPlaylist()
		{
			const int count = 25;
			StringBuilder tracks = new StringBuilder(), items = new StringBuilder();
			List<object[]> catalog = new List<object[]>();
			for (int i = 1; i <= count; i++) {
				// A minimal iTunes plist: 25 tracks of 200000 ms and one playlist, Long, listing
				// them in order, each also in the catalogue so that every one could be found.
				tracks.Append($"<key>{i}</key><dict><key>Track ID</key><integer>{i}</integer><key>Name</key><string>Song {i}</string><key>Artist</key><string>Band</string><key>Album</key><string>Album</string><key>Total Time</key><integer>200000</integer></dict>");
				items.Append($"<dict><key>Track ID</key><integer>{i}</integer></dict>");
				catalog.Add(new object[] { "s" + i, "Song " + i, "Album", 200000, "Band" });
			}
			string library = Path.Combine(m_spotifyDir, "Library.xml");
			File.WriteAllText(library, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><plist version=\"1.0\"><dict><key>Tracks</key><dict>" + tracks +
				"</dict><key>Playlists</key><array><dict><key>Name</key><string>Long</string><key>Playlist ID</key><integer>1</integer>" +
				"<key>Playlist Persistent ID</key><string>AAAA</string><key>Playlist Items</key><array>" + items + "</array></dict></array></dict></plist>");
			WriteCatalog(catalog.ToArray());
			FormStart formStart = Start(library, "Long");

			string log = Export(formStart);

			// Only the first 20 are added, in order; the log reports the limit and the 5 tracks
			// skipped (25 - 20).
			Assert.Equal(Enumerable.Range(1, 20).Select(i => "spotify:track:s" + i), Playlists().Single().Value);
			Assert.Contains(FormStart.GetMessageText("msgUnregistredVersion"), log);
			Assert.Contains(Text("msgSkippingTracks", count - 20), log);
			formStart.Destroy();
		}
	}
}
