/*
 * Pairs an ExportMode with display text, so a list shows Text while callers read Mode.
 */
namespace iTunes2Spotify
{
	internal class ExportModeItem
	{
		public ExportMode Mode;

		public string Text;

		public ExportModeItem(ExportMode mode, string text)
		{
			Mode = mode;
			Text = text;
		}

		public override string ToString()
		{
			return Text;
		}
	}
}
