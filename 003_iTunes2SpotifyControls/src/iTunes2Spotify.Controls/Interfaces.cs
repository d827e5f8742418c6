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
}
