/*
 * Tests the Gtk window and dialog bases and the helper controls on their own, without FormStart.
 * RespondLater and PumpUntil drive the GLib main loop. The first answers a running dialog from a
 * timeout; the second pumps events until the window system has applied a move or resize. The tests
 * cover modal ShowDialog on iForm, Load and geometry on iWindow, sorting in iComboBox,
 * ControlHelper property strings, file dialog results and path checks in CtrlFileSystemTextBox.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Gtk;
using iTunes2Spotify.Base;
using iTunes2Spotify.Controls;
using Xunit;

namespace iTunes2Spotify.Tests
{
	/// <summary>The Gtk window bases, file dialogs, iComboBox and ControlHelper.SetPropertyValue (003).</summary>
	public class GtkBaseTests
	{
		/// <summary>Answers the next response each 50 ms while the dialog runs, noting whether it was still shown.</summary>
		static List<bool> RespondLater(Dialog dialog, params ResponseType[] responses)
		{
			var shown = new List<bool>();
			// After the Add, shown.Count is the 1-based number of this answer, so Count - 1 picks
			// its response; returning false after the last response stops the timeout.
			GLib.Timeout.Add(50, () => {
				shown.Add(dialog.Visible);
				dialog.Respond(responses[shown.Count - 1]);
				return shown.Count < responses.Length;
			});
			// The list fills while ShowDialog runs, so callers read it only after ShowDialog has
			// returned.
			return shown;
		}

		/// <summary>Pumps until the condition holds (the X server answers moves and resizes late).</summary>
		static void PumpUntil(Func<bool> condition)
		{
			// Runs at most 100 rounds of 20 ms, about 2 s. If the condition never holds it returns
			// without failing, and the assertions that follow report the problem.
			for (int i = 0; i < 100 && !condition(); i++) {
				TestGtk.Pump();
				System.Threading.Thread.Sleep(20);
			}
		}

		[Fact]
		public void iForm_ShowDialog_StaysOpenOnNone_LoadsOnce_DestroysAndKeepsSize()
		{
			TestGtk.Init();
			var owner = new Gtk.Window("owner");
			var form = new iForm();
			var ownersOnLoad = new List<Gtk.Window>();
			bool destroyed = false;
			form.Load += (s, e) => ownersOnLoad.Add(form.TransientFor);
			form.Destroyed += (s, e) => destroyed = true;
			form.Resize(250, 150);

			// The two None responses must not close the form; the third, Yes, ends ShowDialog.
			List<bool> shown = RespondLater(form, ResponseType.None, ResponseType.None, ResponseType.Yes);
			Assert.Equal(DialogResultType.Yes, form.ShowDialog(owner));

			Assert.Equal(new[] { true, true, true }, shown);
			// Load ran once, and TransientFor was already set to the owner by then.
			Assert.Equal(new[] { owner }, ownersOnLoad);
			Assert.True(destroyed);
			// The size set by Resize is still read back as "width;height" after the form was
			// destroyed.
			Assert.Equal("250;150", ControlHelper.GetPropertyValue(form, "ClientSize"));
			owner.Destroy();
		}

		[Fact]
		public void iWindow_LoadsOnFirstShowOnly_KeepsLocationAndSizeAfterHiding()
		{
			TestGtk.Init();
			var window = new iWindow(Gtk.WindowType.Toplevel);
			var mappedOnLoad = new List<bool>();
			window.Load += (s, e) => mappedOnLoad.Add(window.IsMapped);
			window.Show();
			window.Hide();
			window.Show();
			// Load ran once, on the first Show, when the window was already mapped.
			Assert.Equal(new[] { true }, mappedOnLoad);

			Assert.True(ControlHelper.SetPropertyValue(window, "Location", "100;120"));
			Assert.True(ControlHelper.SetPropertyValue(window, "ClientSize", "400;300"));
			Assert.True(ControlHelper.SetPropertyValue(window, "WindowState", "Normal"));
			// Moves and resizes are applied late, so events are pumped until both show.
			PumpUntil(() => window.Left == 100 && window.Width == 400);
			window.Hide();
			TestGtk.Pump();

			// Location and size still read back after Hide.
			Assert.Equal("100;120", ControlHelper.GetPropertyValue(window, "Location"));
			Assert.Equal("400;300", ControlHelper.GetPropertyValue(window, "ClientSize"));
			window.Destroy();
		}

		[Fact]
		public void iComboBox_Sorted_SortsItemsAlreadyAdded_KeepsSelectedItem_InsertsNewInOrder()
		{
			TestGtk.Init();
			var combo = new iComboBox();
			foreach (string item in new[] { "delta", "alpha", "charlie", "bravo" })
				combo.AddItem(item);
			combo.SelectedIndex = 2;

			// Sorting reorders the items already added and keeps charlie selected; charlie happens
			// to land on index 2 again.
			combo.Sorted = true;

			Assert.Equal(new object[] { "alpha", "bravo", "charlie", "delta" }, combo.Items);
			Assert.Equal("charlie", combo.SelectedItem);
			Assert.Equal(2, combo.SelectedIndex);
			// AddItem returns the sorted position, so "aa" goes to 0, while the shown text stays
			// charlie.
			Assert.Equal(0, combo.AddItem("aa"));
			Assert.Equal("charlie", combo.Text);
		}

		[Fact]
		public void SetPropertyValue_SetsByReflection_UnknownPropertyIsAnError_NullPropertyReadsAsNull()
		{
			TestGtk.Init();
			iMessageBox.m_ThrowExceptionInsteadMessageBox = true;
			var combo = new iComboBox();
			combo.AddItem("CSV");
			combo.AddItem("M3U");
			var check = new CheckBox();

			// Values are given as strings: "1" selects the second item and "True" ticks the box.
			Assert.True(ControlHelper.SetPropertyValue(combo, "Active", "1"));
			Assert.True(ControlHelper.SetPropertyValue(check, "Active", "True"));

			Assert.Equal("M3U", combo.SelectedItem);
			Assert.True(check.Checked);
			// An unknown property name raises an error that names the property, thrown by the
			// message box setting.
			Exception error = Assert.ThrowsAny<Exception>(() => ControlHelper.SetPropertyValue(check, "NoSuchProperty", "1"));
			Assert.Contains("NoSuchProperty", error.Message);
			// An unset TooltipText reads as null.
			Assert.Null(ControlHelper.GetPropertyValue(check, "TooltipText"));
		}

		[Fact]
		public void SaveFileDialog_ShowDialog_HidesAndKeepsFileName_WithDefaultExt()
		{
			TestGtk.Init();
			string dir = TestGtk.NewTempDir();
			using (var dialog = new SaveFileDialog(null)) {
				dialog.DefaultExt = "log";
				dialog.InitialDirectory = dir;
				dialog.FileName = "export";
				RespondLater(dialog, ResponseType.Ok);

				Assert.Equal(DialogResultType.OK, dialog.ShowDialog(null));

				Assert.False(dialog.Visible);
				// DefaultExt is added to the bare name and the directory joined, so "export"
				// becomes dir/export.log.
				Assert.Equal(Path.Combine(dir, "export.log"), dialog.FileName);
			}
		}

		[Fact]
		public void FileDialog_ShowDialog_CheckFileExists_OkOnMissingFile_SaysNotFound()
		{
			TestGtk.Init();
			iMessageBox.m_ThrowExceptionInsteadMessageBox = true;
			string dir = TestGtk.NewTempDir();
			using (var dialog = new SaveFileDialog(null)) {
				dialog.CheckFileExists = true;
				dialog.InitialDirectory = dir;
				dialog.FileName = "missing.key";
				RespondLater(dialog, ResponseType.Ok);

				// With CheckFileExists set, OK on a file that does not exist produces
				// msgFileNotFound, which the message box setting turns into an exception.
				Exception error = Assert.ThrowsAny<Exception>(() => dialog.ShowDialog(null));
				Assert.Equal(string.Format(ControlHelper.GetMessageText("msgFileNotFound"), Path.Combine(dir, "missing.key")), error.Message);
			}
		}

		[Fact]
		public void CtrlFileSystemTextBox_SelectFolderDialog_ChecksDirectories()
		{
			TestGtk.Init();
			string dir = TestGtk.NewTempDir();
			var folder = new CtrlFileSystemTextBox();
			var file = new CtrlFileSystemTextBox();
			folder.DialogType = CtrlFileSystemTextBox_DialogTypes.SelectFolderDialog;

			folder.Text = dir;
			file.Text = dir;

			Assert.Equal(ValidationEvent_Validation.Valid, folder.IsPathValid);
			// The same existing directory is valid only for the box set to SelectFolderDialog.
			Assert.Equal(ValidationEvent_Validation.NotValid, file.IsPathValid);
		}

		[Fact]
		public void CtrlFileSystemTextBox_CreateDirectoryIfNecessary_BareFileName_RelativeToDefaultCreatesInitialDirectory()
		{
			TestGtk.Init();
			string dir = Path.Combine(TestGtk.NewTempDir(), "new");
			var box = new CtrlFileSystemTextBox { AllowNonexistingFile = true, InitialDirectory = dir };
			box.Text = "export.csv";

			// A bare file name gives no directory to create until RelativeToDefault joins it to
			// InitialDirectory, and that directory is then created.
			Assert.False(box.CreateDirectoryIfNecessary());
			box.RelativeToDefault = true;
			Assert.True(box.CreateDirectoryIfNecessary());
			Assert.True(Directory.Exists(dir));
		}
	}
}
