// Stand-in for the SpotifyAPI.Web client library (SpotifyAPI.Web.Enums): the flags the program passes.
using System;

namespace SpotifyAPI.Web.Enums
{
    [Flags]
    public enum Scope
    {
        PlaylistModifyPublic = 2,
        PlaylistModifyPrivate = 4,
        PlaylistReadPrivate = 8,
        UserReadPrivate = 32,
        UserReadEmail = 64,
        UserLibraryRead = 128,
        UserLibraryModify = 256,
        PlaylistReadCollaborative = 8192,
        UserReadPlaybackState = 32768,
        UserModifyPlaybackState = 65536
    }

    [Flags]
    public enum SearchType
    {
        Track = 4
    }
}
