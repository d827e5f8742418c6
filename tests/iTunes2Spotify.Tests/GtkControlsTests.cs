/*
 * Exercises the program's Gtk controls against a library parsed from the Library.xml test file:
 * the playlist tree with check boxes and its settings round trip, the data grid bound to DataSet
 * tables, and the mini player. The helpers walk a container's widget tree recursively to reach
 * named child widgets. They emit Gtk signals directly in place of user clicks and edits, and read
 * a grid cell's rendered text by running the column's cell data function for one row. Each test
 * builds its own data set and widgets, but settings and message box behaviour are process-wide
 * statics that each test sets before use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Gtk;
using iTunes2Spotify.Base;
using iTunes2Spotify.Base.Data;
using iTunes2Spotify.Controls;
using SpotifyAPI.Web;
using SpotifyAPI.Web.Auth;
using SpotifyAPI.Web.Enums;
using Xunit;

namespace iTunes2Spotify.Tests
{
	/// <summary>The playlist tree, the track grid and the mini player as the program's windows use them.</summary>
	public class GtkControlsTests
	{
		/// <summary>
		/// Starts Gtk once and parses the test library into a new data set, so each caller gets its
		/// own rows to import into or change.
		/// </summary>
		static DataSetiTunesLibrary Analyse()
		{
			TestGtk.Init();
			DataSetiTunesLibrary dataSet = new DataSetiTunesLibrary();
			new XmlHelper(dataSet).Analyse(TestGtk.DataFile("Library.xml"));
			return dataSet;
		}

		/// <summary>
		/// Yields every descendant, each widget followed at once by its own descendants, by
		/// recursing into any child that is itself a Container.
		/// </summary>
		static IEnumerable<Widget> All(Container container)
		{
			foreach (Widget child in container.AllChildren) {
				yield return child;
				if (child is Container)
					foreach (Widget widget in All((Container)child))
						yield return widget;
			}
		}

		static T Find<T>(Container container, string name = null) where T : Widget
		{
			// Returns the first match in that depth-first order. With no name the first widget of
			// type T wins, and First throws when nothing matches, which fails the test.
			return All(container).OfType<T>().First(w => name == null || w.Name == name);
		}

		static void Click(CtrlTreeView tree, string toolButton)
		{
			// Emitting clicked runs every handler connected to the named tool button, as a real
			// click would.
			GLib.Signal.Emit(Find<ToolButton>(tree, toolButton), "clicked");
		}

		/// <summary>A CtrlTreeView with check boxes as FormStart builds it, in a window of its own.</summary>
		static CtrlTreeView NewTree(out Window window)
		{
			window = new Window("test") { Name = "FormTreeTest" };
			// CheckBoxes is on, so the tree has its check column and the check items of its
			// toolbar.
			CtrlTreeView tree = new CtrlTreeView { Name = "ctrlTreeView", EnableSearch = false, HeadersVisible = false, CheckBoxes = true };
			window.Add(tree);
			window.ShowAll();
			return tree;
		}

		static string[] Names(IEnumerable<DataSetiTunesLibrary.PlaylistsRow> rows)
		{
			return rows.Select(r => r.Name).ToArray();
		}

		static string Cell(iDataGridView grid, string dataMember, int row)
		{
			// Columns are looked up by the DataMember stored in their Data, not by position, so
			// the column order does not matter here.
			TreeViewColumn column = grid.Columns.First(c => (string)c.Data["DataMember"] == dataMember);
			TreeIter iter;
			// The iter is the given top-level row counted from zero in the model's current order,
			// so filtering and sorting change which data row is read.
			grid.Model.IterNthChild(out iter, row);
			// CellSetCellData runs the column's data function for that iter, which sets the
			// renderer's Text as it would be drawn; the first renderer is cast to
			// CellRendererText.
			column.CellSetCellData(grid.Model, iter, false, false);
			return ((CellRendererText)column.CellRenderers[0]).Text;
		}

		[Fact]
		public void CtrlTreeView_FillsFolderTreeWithoutEmptyPlaylists_ChecksAndExpansionSurviveTheSettings()
		{
			DataSetiTunesLibrary dataSet = Analyse();
			// Settings are written under a fresh folder, so saving and loading later touch only
			// this test's file.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", TestGtk.NewTempDir());
			// Message boxes throw instead of showing, so an unexpected one fails the test rather
			// than waiting for an answer.
			iMessageBox.m_ThrowExceptionInsteadMessageBox = true;
			Window window;
			CtrlTreeView tree = NewTree(out window);
			// Registering the tree lets CSettings read its state when the window closes and apply
			// it to the next tree.
			CSettings.RegisterControl(tree);
			tree.Fill(dataSet.Playlists);
			int afterCheck = 0;
			tree.AfterCheck += (o, args) => afterCheck++;

			// Depth first: Library first, the folder with its playlist, the smart playlist, the rest by name; "Empty" left out.
			Click(tree, "m_command_CheckAll");
			// Passing false gives depth-first order with parents first; passing true returns the
			// same list reversed, so each playlist comes before its folder.
			Assert.Equal(new[] { "Library", "Folder", "Rock", "Top Rated", "Mixed", "Music" }, Names(tree.GetCheckedPlaylistsRows(false)));
			Assert.Equal(new[] { "Music", "Mixed", "Top Rated", "Rock", "Folder", "Library" }, Names(tree.GetCheckedPlaylistsRows(true)));
			Click(tree, "m_command_InvertChecks");
			Assert.Empty(tree.GetCheckedPlaylistsRows(false));
			// Check all and invert each raised AfterCheck once, so a bulk command fires one event
			// rather than one per playlist.
			Assert.Equal(2, afterCheck);

			// A click on a check box (Rock is hidden in its folder until selected), then the folder is expanded.
			TreeView treeView = Find<TreeView>(tree);
			// The path "1:0" is the first child of the second top-level row, the folder, which is
			// Rock; the check column's toggled handler receives this path string.
			GLib.Signal.Emit(treeView.Columns[0].CellRenderers[0], "toggled", "1:0");
			Assert.Equal(new[] { "Rock" }, Names(tree.GetCheckedPlaylistsRows(false)));
			Assert.Equal(3, afterCheck);
			// Toggling a check inside a collapsed folder does not expand it.
			Assert.Empty(tree.ExpandedIDs);
			// Rows.Find looks Rock up by its key 1003. Selecting a row inside a collapsed folder
			// expands that folder, so the folder's ID 1002 shows up in ExpandedIDs.
			tree.SelectedPlaylistsRow = (DataSetiTunesLibrary.PlaylistsRow)dataSet.Playlists.Rows.Find(1003L);
			Assert.Equal("Rock", tree.SelectedPlaylistsRow.Name);
			Assert.Equal(new List<string> { "1002" }, tree.ExpandedIDs);
			tree.CheckedIDs = new List<string> { "1006" };
			// Both Rock's 1003 and the newly set 1006 are checked afterwards, so here the setter
			// kept the check already made by the click.
			Assert.Equal(new List<string> { "1003", "1006" }, tree.CheckedIDs);

			// Closing reads and unregisters the tree; the next start loads the file and applies it to a new tree.
			CSettings.ReadSettingsFromControls(window, true);
			Assert.True(CSettings.SaveSettings());
			window.Destroy();
			((DataSetSettings)typeof(CSettings).GetField("m_dataSetSettings", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
			Assert.True(CSettings.LoadSettings());
			tree = NewTree(out window);
			CSettings.RegisterControl(tree);
			tree.Fill(dataSet.Playlists);
			afterCheck = 0;
			tree.AfterCheck += (o, args) => afterCheck++;
			// Applying the loaded settings restores both checks and expansion and raises
			// AfterCheck only once for the whole set.
			CSettings.ApplySettingsToControl(tree);
			Assert.Equal(new List<string> { "1003", "1006" }, tree.CheckedIDs);
			Assert.Equal(new List<string> { "1002" }, tree.ExpandedIDs);
			Assert.Equal(1, afterCheck);
			window.Destroy();

			// Without check boxes the check items of the toolbar are hidden.
			tree = new CtrlTreeView { CheckBoxes = false };
			Assert.False(Find<ToolButton>(tree, "m_command_CheckAll").Visible);
			// The first separator in depth-first order is hidden along with the check items, while
			// the expand item stays visible.
			Assert.False(Find<SeparatorToolItem>(tree).Visible);
			Assert.True(Find<ToolButton>(tree, "m_command_ExpandAll").Visible);
		}

		[Fact]
		public void iDataGridView_BoundToPlaylistTracks_FillsFiltersSortsFormats_ClearEmptiesStoreAndTable()
		{
			DataSetiTunesLibrary dataSet = Analyse();
			iDataGridView grid = new iDataGridView();
			grid.DataSource = dataSet;
			grid.DataMember = dataSet.PlaylistTracks.TableName;
			// Setting DataSource and DataMember creates the ListStore before any column is added;
			// the same instance is expected to survive Clear later.
			ListStore store = grid.ListStore;
			Assert.NotNull(store);
			grid.AddColumn("Name", typeof(string));
			// AddColumn takes the data member, its value type, then a format string, here a time
			// pattern applied to DateTime values.
			grid.AddColumn("Duration", typeof(DateTime), null, "HH:mm:ss");
			grid.AddColumn("Size", typeof(long));
			// Year gets the format "#" and an explicit alignment of 0f, which overrides the right
			// alignment a numeric column otherwise gets, as the Xalign checks below show.
			grid.AddColumn("Year", typeof(int), null, "#", null, false, 0f);
			// ImportRow copies each track of the first playlist into PlaylistTracks, giving the
			// grid's table its own eight rows.
			foreach (DataSetiTunesLibrary.PlaylistItemsRow item in dataSet.Playlists[0].GetPlaylistItemsRows())
				dataSet.PlaylistTracks.ImportRow(item.TracksRow);

			grid.FillDataGridView();
			Assert.Equal(8, store.IterNChildren());
			// Sort and filter apply to the filled store. After both, only two rows remain, in name
			// order, so row 0 is the name that sorts first.
			grid.SortColumnName = "Name";
			grid.RowFilter = "Artist = 'Oasis'";
			Assert.Equal(2, store.IterNChildren());
			Assert.Equal("Don't Look Back in Anger", Cell(grid, "Name", 0));
			Assert.Equal("Wonderwall", Cell(grid, "Name", 1));
			// 4:49 is printed with the HH:mm:ss pattern. Size is formatted with N0, so the
			// expected text uses the current culture's group separator.
			Assert.Equal("00:04:49", Cell(grid, "Duration", 0));
			Assert.Equal(11582400L.ToString("N0"), Cell(grid, "Size", 0));
			// Columns[2] is Size, which is right-aligned because no alignment was given for it.
			Assert.Equal(1f, grid.Columns[2].CellRenderers[0].Xalign);
			Assert.Equal("1995", Cell(grid, "Year", 0));
			Assert.Equal(0f, grid.Columns[3].CellRenderers[0].Xalign);

			DataSetiTunesLibrary.PlaylistTracksRow wonderwall = dataSet.PlaylistTracks.First(r => r.Name == "Wonderwall");
			// Selecting by data row selects its matching store row; SelectedDataRows then holds
			// just that row, and assigning null clears the selection.
			grid.SelectedDataRow = wonderwall;
			Assert.Same(wonderwall, grid.SelectedDataRow);
			Assert.Equal(new System.Data.DataRow[] { wonderwall }, grid.SelectedDataRows);
			grid.SelectedDataRow = null;
			Assert.Null(grid.SelectedDataRow);

			// Clear empties both the store and the bound table but keeps the same ListStore
			// instance.
			grid.Clear();
			Assert.Same(store, grid.ListStore);
			Assert.Equal(0, store.IterNChildren());
			Assert.Equal(0, dataSet.PlaylistTracks.Count);
		}

		[Fact]
		public void iDataGridView_SearchResults_TimeSpanShownAsTimeOfDay_NullValue_EditsWrittenBack_WrongTypeReported()
		{
			TestGtk.Init();
			DataSetData data = new DataSetData();
			DataSetData.SearchResultsRow row = data.SearchResults.NewSearchResultsRow();
			row.Name = "Wonderwall";
			row.Artist = "Oasis";
			row.Album = string.Empty;
			// 4 min 18.773 s; the grid shows the TimeSpan as a time of day and drops the
			// milliseconds, giving 00:04:18.
			row.Duration = new TimeSpan(0, 0, 4, 18, 773);
			row.CreationDate = DateTime.Now;
			data.SearchResults.AddSearchResultsRow(row);
			iDataGridView grid = new iDataGridView();
			// Here the columns are added before DataMember is set, the reverse of the order in the
			// previous test, and the cells below still render.
			grid.DataSource = data;
			// The sixth argument marks Artist editable, which lets the edited signal below write
			// back to the row.
			grid.AddColumn("Artist", null, null, null, null, true, null, 2);
			grid.AddColumn("Duration", typeof(TimeSpan), null, "HH:mm:ss", null, false, null, 1);
			// The fifth argument "<skip>" is the text shown for SpotifyID, whose value in the row
			// was never set.
			grid.AddColumn("SpotifyID", null, null, null, "<skip>", false, null, 2);
			grid.AddColumn("CreationDate", typeof(DateTime), null, null, null, true);
			grid.DataMember = "SearchResults";

			Assert.Equal("00:04:18", Cell(grid, "Duration", 0));
			Assert.Equal("<skip>", Cell(grid, "SpotifyID", 0));
			// Emitting edited with path "0" and the new text acts as a finished edit of row 0, and
			// the handler stores the text in the data row.
			GLib.Signal.Emit(grid.Columns[0].CellRenderers[0], "edited", "0", "Oasis & Friends");
			Assert.Equal("Oasis & Friends", row.Artist);
			object created = row["CreationDate"];
			// An empty string is not accepted for the DateTime column: exactly one message box is
			// shown and answered, and the stored value stays unchanged.
			Assert.Single(TestGtk.AnswerMessageBoxes(ResponseType.Ok, () => GLib.Signal.Emit(grid.Columns[3].CellRenderers[0], "edited", "0", "")));
			Assert.Equal(created, row["CreationDate"]);
		}

		[Fact]
		public void MiniPlayer_PlaysLocalFile_AfterPausingSpotify_RemoteOrMissingFilesAreReported()
		{
			DataSetiTunesLibrary dataSet = Analyse();
			iMessageBox.m_ThrowExceptionInsteadMessageBox = true;
			string dir = TestGtk.NewTempDir();
			string standInDir = Environment.GetEnvironmentVariable("SPOTIFY_STANDIN_DIR");
			Environment.SetEnvironmentVariable("SPOTIFY_STANDIN_DIR", dir);
			File.WriteAllText(Path.Combine(dir, "catalog.xml"), "<catalog/>");
			// The Spotify client is created while SPOTIFY_STANDIN_DIR points at the temp folder
			// with an empty catalogue. Restoring the variable right after still leaves this client
			// writing account.xml there, as the play check shows. Result blocks until GetWebApi's
			// task ends.
			SpotifyWebAPI spotify = new WebAPIFactory("http://localhost", 8000, "id", Scope.UserReadPrivate).GetWebApi().Result;
			Environment.SetEnvironmentVariable("SPOTIFY_STANDIN_DIR", standInDir);
			// Starts Spotify playback on the account, so the player has something to pause when it
			// plays a local file.
			spotify.ResumePlayback("", "", new List<string> { "spotify:track:x" });
			MiniPlayer player = new MiniPlayer { Spotify = spotify };
			Label info = Find<Label>(player, "lblPlayInfo");
			Button play = Find<Button>(player, "ctrlBtnPlay");
			dataSet.PlaylistTracks.ImportRow(dataSet.Tracks.Rows.Find(105));
			DataSetiTunesLibrary.PlaylistTracksRow track = dataSet.PlaylistTracks[0];
			string file = Path.Combine(dir, "Wonderwall.mp3");
			File.WriteAllText(file, "mp3");
			// Location holds a file URI, and only the file's existence matters to the checks
			// below.
			track.Location = new Uri(file).AbsoluteUri;

			player.SelectedPlaylistTracksRow = track;
			Assert.True(player.PlayButtonEnabled);
			// Play fills the info label with artist, album and name, pauses Spotify (account.xml
			// then has is_playing false), and hides the play button while playing.
			player.Play();
			Assert.Equal(string.Format(ControlHelper.GetMessageText("MiniPlayer_lblPlayInfo"), "Oasis", "(What's the Story) Morning Glory?", "Wonderwall"), info.Text);
			Assert.Equal("false", (string)XDocument.Load(Path.Combine(dir, "account.xml")).Root.Element("device").Attribute("is_playing"));
			Assert.False(play.Visible);
			player.Pause();
			Assert.Equal("gtk-media-play", Find<Image>(player, "ctrlImagePause").Stock);

			// With the file gone, Play reports the not-found message naming the full path, which
			// the message box setting turns into an exception.
			File.Delete(file);
			Exception error = Assert.ThrowsAny<Exception>(() => player.Play());
			Assert.Equal(string.Format(ControlHelper.GetMessageText("msgFileNotFound"), file), error.Message);

			// A missing file while a track plays: the player stops.
			File.WriteAllText(file, "mp3");
			player.Play();
			File.Delete(file);
			// AnswerMessageBoxes lets the dialog show and answers it with Ok, so the player
			// continues past the message and stops.
			Assert.Single(TestGtk.AnswerMessageBoxes(ResponseType.Ok, player.Play));
			Assert.True(play.Visible);

			// A row without Location is treated as remote: Play writes the remote message into the
			// info label instead of raising a message box, and nothing starts playing.
			track["Location"] = DBNull.Value;
			player.Play();
			Assert.Equal(string.Format(ControlHelper.GetMessageText("msgRemoteFile"), "Wonderwall"), info.Text);
			Assert.True(play.Visible);

			player.SelectedPlaylistTracksRow = null;
			Assert.False(player.PlayButtonEnabled);
			player.Dispose();
		}
	}
}
