/*
 * Opens the program's dialogs from a started FormStart and drives them while they run modally.
 * WithDialog schedules a GLib timeout before calling the opening action, because the modal run
 * blocks until the dialog closes. Inside that loop the timeout finds the visible dialog, runs the
 * test's checks and cancels the dialog if it fails or stays open. Errors are captured there and
 * rethrown after open returns, so assertion failures reach the test. SampleData gives each manage
 * dialog two rows to list, filter and delete.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Gtk;
using iTunes2Spotify.Base;
using iTunes2Spotify.Base.Data;
using iTunes2Spotify.Controls;
using Xunit;

namespace iTunes2Spotify.Tests
{
	/// <summary>The dialogs as FormStart opens them: the five Manage dialogs, the Spotify search as the search results open it, and Register.</summary>
	public class DialogTests
	{
		/// <summary>Calls open, which runs a dialog of type T modally, and drives that dialog from inside its loop;
		/// a dialog that fails or is still open 3 s after drive gets Cancel, so that open returns.</summary>
		static void WithDialog<T>(System.Action open, Action<T> drive) where T : Dialog
		{
			ExceptionDispatchInfo error = null;
			bool shown = false, done = false;
			int tries = 0;
			// Polls every 20 ms for a visible T, up to 250 tries (about 5 s); returning true keeps
			// the timeout running.
			GLib.Timeout.Add(20, () => {
				T dialog = Gtk.Window.ListToplevels().OfType<T>().FirstOrDefault(d => d.Visible);
				if (dialog == null)
					return ++tries < 250;
				// The dialog is marked as found before drive runs, so a failing drive still counts
				// as shown.
				shown = true;
				try {
					drive(dialog);
				} catch (Exception ex) {
					error = ExceptionDispatchInfo.Capture(ex);
				}
				// A second timeout fires 3000 ms after a successful drive, or at once after a
				// failure. It cancels the dialog only if the dialog is still a toplevel and done
				// has not been set by open returning.
				GLib.Timeout.Add(error == null ? 3000u : 0u, () => {
					if (!done && Gtk.Window.ListToplevels().Contains(dialog)) {
						error = error ?? ExceptionDispatchInfo.Capture(new Exception(typeof(T).Name + " stayed open"));
						// Cancel ends the modal run, so open returns and the test can report the
						// error.
						dialog.Respond(ResponseType.Cancel);
					}
					return false;
				});
				return false;
			});
			open();
			done = true;
			// Rethrows with the original stack trace, so the drive failure is reported as it
			// happened.
			error?.Throw();
			Assert.True(shown, typeof(T).Name + " was not shown");
		}

		static int Rows(TreeView grid)
		{
			// Counts the top-level rows of the model the grid currently shows.
			return grid.Model.IterNChildren();
		}

		static DataSetData SampleData()
		{
			DataSetData data = new DataSetData();
			DateTime date = new DateTime(2020, 1, 2);
			data.ArtistsToSkip.AddArtistsToSkipRow("Abba", "Party", date);
			data.ArtistsToSkip.AddArtistsToSkipRow("Queen", null, date);
			data.AlbumsToSkip.AddAlbumsToSkipRow("Abba", "Arrival", null, date);
			data.AlbumsToSkip.AddAlbumsToSkipRow("Queen", "Jazz", "Party", date);
			data.ArtistAlbumAlias.AddArtistAlbumAliasRow("Abba", "ABBA", "", "", null, date);
			data.ArtistAlbumAlias.AddArtistAlbumAliasRow("Queen", "Queen UK", "", "", null, date);
			data.ArtistAlbumAlias.AddArtistAlbumAliasRow("Abba", "", "Gold", "Gold (Remastered)", null, date);
			data.ArtistAlbumAlias.AddArtistAlbumAliasRow("Queen", "", "Jazz", "Jazz 2011", "Party", date);
			foreach (string[] track in new[] { new[] { "Fernando", "Abba", "Arrival" }, new[] { "Mustapha", "Queen", "Jazz" } }) {
				DataSetData.SearchResultsRow row = data.SearchResults.NewSearchResultsRow();
				row.Name = track[0];
				row.Artist = track[1];
				row.Album = track[2];
				row.Duration = TimeSpan.FromSeconds(200);
				row.CreationDate = date;
				row.SpotifyID = "id" + track[0];
				row.SpotifyURI = "spotify:track:id" + track[0];
				data.SearchResults.AddSearchResultsRow(row);
			}
			// The rows start as unchanged, as if they had been loaded.
			data.AcceptChanges();
			return data;
		}

		[Theory]
		[InlineData("m_menuItem_ManageArtistsToSkip", "ArtistsToSkip")]
		[InlineData("m_menuItem_ManageAlbumsToSkip", "AlbumsToSkip")]
		[InlineData("m_menuItem_ManageArtistAlias", "ArtistAlbumAlias")]
		[InlineData("m_menuItem_ManageAlbumAlias", "ArtistAlbumAlias")]
		[InlineData("m_menuItem_ManageSearchResults", "SearchResults")]
		public void ManageDialog_ListsFiltersDeletes_OkSavesDataXml_CancelReloadsIt(string menuItem, string table)
		{
			FormStart start = TestGtk.StartProgram(SampleData());
			DataSetData data = TestGtk.Field<DataSetData>(start, "m_dataSetData");
			// Select() without arguments skips deleted rows, so this count drops as soon as a row
			// is deleted in memory.
			int total = data.Tables[table].Select().Length;
			Gtk.Action menu = TestGtk.Field<Gtk.Action>(start, menuItem);
			string deleted = null;

			WithDialog<FormManageData>(menu.Activate, form => {
				TreeView grid = form.CtrlDataGridView;
				Entry filter = TestGtk.Field<Entry>(form, "ctrlFilter");
				Assert.Equal(2, Rows(grid));
				filter.Text = "abba";
				Assert.Equal(1, Rows(grid));
				// A pattern with an unmatched bracket shows no rows and does not throw.
				filter.Text = "b*[a";
				Assert.Equal(0, Rows(grid));
				filter.Text = "";
				Assert.Equal(2, Rows(grid));
				grid.Selection.SelectPath(new TreePath("0"));
				// The deleted row's values are joined with | so that the row can be found again in
				// the saved file.
				deleted = string.Join("|", form.CtrlDataGridView.SelectedDataRows[0].ItemArray);
				TestGtk.Field<Gtk.Action>(form, "m_command_Delete").Activate();
				Assert.Equal(1, Rows(grid));
				TestGtk.Field<Button>(form, "ctrlBtnOk").Click();
			});
			DataSetData saved = new DataSetData();
			saved.ReadXml(TestGtk.DataXml());
			// OK wrote Data.xml, which now holds one row fewer than at the start.
			Assert.Equal(total - 1, saved.Tables[table].Rows.Count);
			Assert.DoesNotContain(deleted, saved.Tables[table].Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)));

			WithDialog<FormManageData>(menu.Activate, form => {
				form.CtrlDataGridView.Selection.SelectPath(new TreePath("0"));
				TestGtk.Field<Gtk.Action>(form, "m_command_Delete").Activate();
				// The delete reaches the in-memory table before the dialog closes.
				Assert.Equal(total - 2, data.Tables[table].Select().Length);
				TestGtk.Field<Button>(form, "ctrlBtnCancel").Click();
			});
			// After Cancel the table is back to total - 1, the state the first OK saved, not the
			// original total.
			Assert.Equal(total - 1, data.Tables[table].Select().Length);
			start.Destroy();
		}

		[Fact]
		public void SearchResultsEdit_SearchesSpotify_AndUseSelectedTrackStoresItsId()
		{
			Environment.SetEnvironmentVariable("SPOTIFY_STANDIN_DIR", TestGtk.NewTempDir());
			FormStart start = TestGtk.StartProgram(SampleData());
			DataSetData data = TestGtk.Field<DataSetData>(start, "m_dataSetData");

			WithDialog<FormManageData>(TestGtk.Field<Gtk.Action>(start, "m_menuItem_ManageSearchResults").Activate, form => {
				form.CtrlDataGridView.Selection.SelectPath(new TreePath("0"));
				// The nested WithDialog drives the search opened from the manage dialog; its
				// timeout runs inside the search's own modal loop while the outer drive is still
				// in Activate.
				WithDialog<FormSpotifySearch>(TestGtk.Field<Gtk.Action>(form, "m_command_Edit").Activate, search => {
					Button use = TestGtk.Field<Button>(search, "ctrlBtnUse");
					Assert.True(use.Visible);
					// When opened from the manage dialog, the search offers Use and hides Add.
					Assert.False(TestGtk.Field<Button>(search, "ctrlBtnAdd").Visible);
					foreach (string entry in new[] { "ctrlArtist", "ctrlTrackName", "ctrlAlbum" })
						TestGtk.Field<Entry>(search, entry).Text = "";
					TestGtk.Field<Entry>(search, "ctrlAnything").Text = "Under Pressure";
					TestGtk.Field<Button>(search, "ctrlBtnSearch").Click();
					TreeView grid = TestGtk.Field<TreeView>(search, "ctrlDataGridViewTracks");
					Assert.Equal(1, Rows(grid));
					grid.Selection.SelectPath(new TreePath("0"));
					Assert.True(use.Sensitive);
					use.Click();
				});
				TestGtk.Field<Button>(form, "ctrlBtnOk").Click();
			});
			// Use stored the selected track's ID in the row selected first, Fernando, and OK kept
			// it.
			Assert.Equal("oLE66KDhKQTg9DxhVgz1Xk", data.SearchResults.Select("Name = 'Fernando'")[0]["SpotifyID"]);
			start.Destroy();
		}

		[Fact]
		public void Register_MadeUpKey_IsRejectedWithAnError_AndTheProgramStaysUnregistered()
		{
			FormStart start = TestGtk.StartProgram();
			Exception rejection = null;
			// The rejection arrives as an unhandled GLib exception; the handler records it and
			// keeps the application running.
			GLib.UnhandledExceptionHandler onError = args => {
				rejection = (Exception)args.ExceptionObject;
				args.ExitApplication = false;
			};
			GLib.ExceptionManager.UnhandledException += onError;
			try {
				WithDialog<FormRegister>(TestGtk.Field<Button>(start, "ctrlBtnRegister").Click, form => {
					Button useKey = TestGtk.Field<Button>(form, "ctrlBtnUseKey");
					Assert.False(useKey.Sensitive);
					TestGtk.Field<TextView>(form, "ctrlKey").Buffer.Text = "MADE-UP-KEY-1234";
					Assert.True(useKey.Sensitive);
					useKey.Click();
					// A rejected key leaves the dialog open.
					Assert.True(form.Visible);
					TestGtk.Field<Button>(form, "ctrlBtnCancel").Click();
				});
			} finally {
				GLib.ExceptionManager.UnhandledException -= onError;
			}
			Assert.Contains("failed", rejection?.GetBaseException().Message);
			// Nothing is stored under KeyFile, and the start window still shows the register
			// controls.
			Assert.True(string.IsNullOrEmpty(CSettings.GetValue("KeyFile")));
			Assert.False(TestGtk.Field<Widget>(start, "lblRegistered").Visible);
			Assert.True(TestGtk.Field<Widget>(start, "ctrlVBoxBtnRegister").Visible);
			start.Destroy();
		}
	}
}
