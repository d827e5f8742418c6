using Gtk;
using iTunes2Spotify.Base;

namespace iTunes2Spotify
{
	class MainClass
	{
		public static void Main(string[] args)
		{
			Application.Init();
			CSettings.LoadSettings();

			FormStart win = new FormStart();
			win.Show();
			Application.Run();

			// The window may still be open when the menu quits: keep what its registered controls show.
			CSettings.ReadSettingsFromControls(win, false);
			// Settings are saved only after Application.Run returns, i.e. after the main loop has
			// quit.
			CSettings.SaveSettings();
		}
	}
}
