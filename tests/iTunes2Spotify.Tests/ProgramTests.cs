/*
 * Drives the main window as a user would, reaching its private fields by reflection. One test
 * analyses the test library and checks what the playlist tree and track grid show. The other runs
 * the program's entry point and quits from the menu, then reads the saved settings file. Both
 * depend on process-wide CSettings state, so each points XDG_CONFIG_HOME at a fresh folder first.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Gtk;
using iTunes2Spotify.Base;
using iTunes2Spotify.Base.Data;
using iTunes2Spotify.Controls;
using Xunit;

namespace iTunes2Spotify.Tests
{
	/// <summary>The program as it starts: Main, the main window's analysis of a library.</summary>
	public class ProgramTests
	{
		[Fact]
		public void Analyze_FillsThePlaylistTreeAndTheSelectedPlaylistsTracks()
		{
			FormStart formStart = TestGtk.StartProgram();
			Assert.True(TestGtk.Field<Button>(formStart, "ctrlBtnAnalyze").Sensitive);
			TestGtk.Field<CtrlFileSystemTextBox>(formStart, "ctrliTunesLibrary").Text = TestGtk.DataFile("Library.xml");
			// Click goes through the button's clicked signal, whereas AnalyseAndCheck calls the
			// handler by reflection.
			TestGtk.Field<Button>(formStart, "ctrlBtnAnalyze").Click();

			CtrlTreeView tree = TestGtk.Field<CtrlTreeView>(formStart, "ctrlTreeViewPlaylists");
			DataSetiTunesLibrary library = TestGtk.Field<DataSetiTunesLibrary>(formStart, "m_dataSetiTunesLibrary");
			// Every playlist ID is checked, yet Empty is still missing from the result because the
			// tree never holds it.
			tree.CheckedIDs = library.Playlists.Select(p => p["PlaylistID"].ToString()).ToList();
			Assert.Equal(new[] { "Library", "Folder", "Rock", "Top Rated", "Mixed", "Music" }, tree.GetCheckedPlaylistsRows(false).Select(p => p.Name));

			// Selecting Rock loads its tracks into the grid in playlist order and selects the
			// first one.
			tree.SelectedPlaylistsRow = library.Playlists.Single(p => p.Name == "Rock");
			iDataGridView grid = TestGtk.Field<iDataGridView>(formStart, "ctrlDataGridViewTracks");
			string[] names = new string[grid.Model.IterNChildren()];
			int index = 0;
			// Column 0 of the grid's model holds the DataRow itself; returning false from the
			// callback lets Foreach go on to the next row.
			grid.Model.Foreach((model, path, iter) => { names[index++] = (string)((System.Data.DataRow)model.GetValue(iter, 0))["Name"]; return false; });
			Assert.Equal(new[] { "Paranoid Android", "Karma Police", "Bohemian Rhapsody" }, names);
			Assert.Equal("Paranoid Android", grid.SelectedDataRow["Name"]);
			formStart.Destroy();
		}

		[Fact]
		public void Main_QuitFromTheMenu_SavesTheOptionsAndTheWindowSize()
		{
			TestGtk.Init();
			string config = TestGtk.NewTempDir();
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
			iMessageBox.m_ThrowExceptionInsteadMessageBox = true;
			// Clears CSettings' registry of controls and windows left by earlier tests, so
			// quitting saves only this run's window.
			foreach (string name in new[] { "m_registeredControls", "m_forms" })
				((Hashtable)typeof(CSettings).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
			CSettings.SetValue("AutoCheckUpdate", false);
			Gtk.Window[] before = Gtk.Window.ListToplevels();
			FormStart formStart = null;
			// Main blocks in the Gtk main loop, so this 100 ms timer waits for a new visible
			// FormStart, sets a check box and quits through the menu. Returning true retries on
			// the next tick, and returning false ends the timer.
			GLib.Timeout.Add(100, () => {
				formStart = Gtk.Window.ListToplevels().OfType<FormStart>().FirstOrDefault(w => w.Visible && !before.Contains(w));
				if (formStart == null)
					return true;
				TestGtk.Field<CheckBox>(formStart, "ctrlCheckPublicPL").Checked = true;
				TestGtk.Field<Gtk.Action>(formStart, "m_menuItem_Quit").Activate();
				return false;
			});

			typeof(FormStart).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
			formStart.Destroy();

			DataSetSettings settings = new DataSetSettings();
			settings.ReadXml(Path.Combine(config, Func.GetApplicationName(), "Settings.xml"));
			// Keys end with the control name and property, such as ctrlCheckPublicPL;Active, and
			// the saved value is the text True.
			Assert.Equal("True", settings.Setting.Single(s => ((string)s["Key"]).EndsWith("ctrlCheckPublicPL;Active")).Value);
			Assert.Single(settings.Setting, s => ((string)s["Key"]).EndsWith("FormStart;ClientSize"));
		}
	}
}
