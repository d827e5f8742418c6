/*
 * Pairs a TrackAction with display text, so a list shows Text while callers read Action.
 */
namespace iTunes2Spotify
{
	internal class ActionItem
	{
		public TrackAction Action;

		public string Text;

		public ActionItem(TrackAction action, string text)
		{
			Action = action;
			Text = text;
		}

		public override string ToString()
		{
			return Text;
		}
	}
}
