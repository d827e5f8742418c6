namespace iTunes2Spotify.Controls
{
    /// <summary>
    /// Position and size of a window, kept after the window has been hidden or closed
    /// </summary>
    public interface IForm
    {
        int Left { get; }
        int Top { get; }
        int Width { get; }
        int Height { get; }
    }

    /// <summary>
    /// Position and size of a window, kept while it is on screen for after it has been hidden or closed
    /// </summary>
    internal class WindowGeometry
    {
        public int Left;
        public int Top;
        public int Width;
        public int Height;

        public WindowGeometry Keep(Gtk.Window window)
        {
            // Only a mapped window gives its real position and size. Otherwise the last values
            // kept stay. The method returns this so calls can be chained.
            if (window.IsMapped)
            {
                window.GetPosition(out Left, out Top);
                window.GetSize(out Width, out Height);
            }
            return this;
        }
    }
}
