/*
 * Registers three embedded PNG resources as the icon names "iTunes", "Spotify" and "Text" in a Gtk
 * icon factory added as a default. A static flag makes only the first call do this.
 */
namespace Stetic
{
	class Gui
	{
		static bool initialized = false;

		internal static void Initialize (Gtk.Widget iconRenderer)
		{
      if (!initialized) {
				initialized = true;
        Gtk.IconFactory iconFactory = new Gtk.IconFactory();
        Gtk.IconSet iconSetiTunes = new Gtk.IconSet(Gdk.Pixbuf.LoadFromResource("iTunes2Spotify.Resources.iTunes.png"));
        iconFactory.Add("iTunes", iconSetiTunes);
        Gtk.IconSet iconSetSpotify = new Gtk.IconSet(Gdk.Pixbuf.LoadFromResource("iTunes2Spotify.Resources.Spotify.png"));
        iconFactory.Add("Spotify", iconSetSpotify);
        Gtk.IconSet iconSetText = new Gtk.IconSet(Gdk.Pixbuf.LoadFromResource("iTunes2Spotify.Resources.Text.png"));
        iconFactory.Add("Text", iconSetText);
        // Adding the factory as a default lets any widget resolve these names as stock icon ids.
        iconFactory.AddDefault();
      }
		}
	}
}
