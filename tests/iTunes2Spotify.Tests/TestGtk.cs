using System;
using System.IO;
using Xunit;

// Gtk is single-threaded: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace iTunes2Spotify.Tests
{
	/// <summary>Shared test set-up: Gtk started once, pending events run, test data found, fresh folders.</summary>
	public static class TestGtk
	{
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
			while (Gtk.Application.EventsPending())
				Gtk.Application.RunIteration(false);
		}

		public static string DataFile(string name)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);
		}

		public static string NewTempDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "i2s-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}
	}
}
