using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using Gtk;
using iTunes2Spotify.Base;
using iTunes2Spotify.Base.Data;
using iTunes2Spotify.Controls;
using Xunit;

// Gtk is single-threaded: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace iTunes2Spotify.Tests
{
	/// <summary>Shared test set-up: Gtk started once, pending events run, test data found, fresh folders,
	/// the program started as Main does and its private parts reached.</summary>
	public static class TestGtk
	{
		/// <summary>
		/// Gtk.Application.Init is called once per process. The flag is not locked, which holds
		/// because tests run one at a time.
		/// </summary>
		static bool m_init;

		public static void Init()
		{
			if (!m_init) {
				Gtk.Application.Init();
				m_init = true;
			}
		}

		public static void Pump()
		{
			// RunIteration(false) never blocks. The loop stops once no events are queued.
			while (Gtk.Application.EventsPending())
				Gtk.Application.RunIteration(false);
		}

		public static string DataFile(string name)
		{
			// Test data is read from a Data folder next to the test assembly.
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);
		}

		public static string NewTempDir()
		{
			// A GUID keeps names unique across tests. The folders are left in place afterwards.
			string dir = Path.Combine(Path.GetTempPath(), "i2s-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		public static T Field<T>(object o, string name)
		{
			// GetField does not return private fields declared on a base class, so each base type
			// is searched in turn.
			for (Type t = o.GetType(); t != null; t = t.BaseType) {
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (f != null)
					return (T)f.GetValue(o);
			}
			// An unknown name fails loudly instead of yielding a default value.
			throw new MissingFieldException(o.GetType().Name, name);
		}

		/// <summary>Calls an event handler of the form as its widget would.</summary>
		public static void Call(object o, string handler)
		{
			// Only private instance handlers taking (sender, EventArgs) are found. The sender is
			// null.
			o.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { null, EventArgs.Empty });
		}

		public static string DataXml()
		{
			// On Unix, .NET resolves ApplicationData from XDG_CONFIG_HOME, so this follows the
			// folder that StartProgram sets.
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Func.GetApplicationName(), "Data.xml");
		}

		/// <summary>Starts the program as Main does, its settings folder a fresh one holding the given Data.xml.</summary>
		public static FormStart StartProgram(DataSetData data = null)
		{
			Init();
			// This must be set before DataXml and LoadSettings, which both resolve paths from it.
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", NewTempDir());
			if (data != null) {
				Directory.CreateDirectory(Path.GetDirectoryName(DataXml()));
				// The schema is written with the data so the typed DataSet reads its columns back
				// with their types.
				data.WriteXml(DataXml(), XmlWriteMode.WriteSchema);
			}
			// An unexpected message box throws instead of waiting for a click that never comes.
			iMessageBox.m_ThrowExceptionInsteadMessageBox = true;
			CSettings.LoadSettings();
			// Set after loading, so a stored value cannot re-enable the update check.
			CSettings.SetValue("AutoCheckUpdate", false);
			FormStart form = new FormStart();
			form.Show();
			Pump();
			return form;
		}

		/// <summary>Analyses the library as the Analyze button does and checks the named playlists in the given tree.</summary>
		public static void AnalyseAndCheck(FormStart formStart, string library, string tree, params string[] playlists)
		{
			Field<CtrlFileSystemTextBox>(formStart, "ctrliTunesLibrary").Text = library;
			Call(formStart, "ctrlBtnAnalyze_Click");
			DataSetiTunesLibrary dataSet = Field<DataSetiTunesLibrary>(formStart, "m_dataSetiTunesLibrary");
			Field<CtrlTreeView>(formStart, tree).CheckedIDs = playlists.Select(name => dataSet.Playlists.Single(p => p.Name == name)["PlaylistID"].ToString()).ToList();
		}

		/// <summary>Runs the action, answering every message box it shows (questions with answer); returns their texts.</summary>
		public static List<string> AnswerMessageBoxes(ResponseType answer, System.Action action)
		{
			bool throwException = iMessageBox.m_ThrowExceptionInsteadMessageBox;
			// The boxes must really be shown so the timer can find and answer them. The old mode
			// is restored in finally.
			iMessageBox.m_ThrowExceptionInsteadMessageBox = false;
			List<string> texts = new List<string>();
			// Modal dialogs run their own loop, in which this timer still fires every 20 ms.
			// Questions get the given answer, all others Ok.
			uint timeout = GLib.Timeout.Add(20, () => {
				foreach (MessageDialog messageDialog in Gtk.Window.ListToplevels().OfType<MessageDialog>().Where(d => d.Visible)) {
					texts.Add(messageDialog.Text);
					messageDialog.Respond(messageDialog.MessageType == MessageType.Question ? answer : ResponseType.Ok);
				}
				return true;
			});
			try {
				action();
			} finally {
				// Removed even when action throws, so no later test has its dialogs answered by
				// this timer.
				GLib.Source.Remove(timeout);
				iMessageBox.m_ThrowExceptionInsteadMessageBox = throwException;
			}
			return texts;
		}
	}
}
