// Stand-in for the SpotifyAPI.Web client library (SpotifyAPI.Web.Models): the answers of the Spotify Web API,
// with only the members the program reads. An API error comes back as Error on the answer, never as an exception;
// lists (Items, Tracks, Artists) are never null.
using System;
using System.Collections.Generic;

namespace SpotifyAPI.Web.Models
{
    public abstract class BasicModel
    {
        public Error Error { get; set; }

        public bool HasError()
        {
            return Error != null;
        }
    }

    public class Error
    {
        public int Status { get; set; }
        public string Message { get; set; }
    }

    public class ErrorResponse : BasicModel
    {
    }

    public class Token
    {
        public DateTime CreateDate { get; set; }
        public double ExpiresIn { get; set; }

        public bool IsExpired()
        {
            return CreateDate.AddSeconds(ExpiresIn) <= DateTime.Now;
        }
    }

    public class PrivateProfile : BasicModel
    {
        public string Id { get; set; }
        public string Email { get; set; }
    }

    public class SimplePlaylist : BasicModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class FullPlaylist : BasicModel
    {
        public string Id { get; set; }
    }

    public class SimpleArtist
    {
        public string Name { get; set; }
    }

    public class SimpleAlbum
    {
        public string Name { get; set; }
    }

    public class FullTrack : BasicModel
    {
        public string Id { get; set; }
        public string Uri { get; set; }
        public string Name { get; set; }
        public SimpleAlbum Album { get; set; }
        public List<SimpleArtist> Artists { get; set; } = new List<SimpleArtist>();
        public int DurationMs { get; set; }
        public int TrackNumber { get; set; }
        public int DiscNumber { get; set; }
    }

    public class PlaylistTrack
    {
        public FullTrack Track { get; set; }
    }

    public class Paging<T> : BasicModel
    {
        internal bool m_hasNextPage;

        public List<T> Items { get; set; } = new List<T>();

        /// <summary>
        /// This stub answers from an internal flag that stays false unless set inside this
        /// assembly. The library's Paging answers from its Next link instead.
        /// </summary>
        public bool HasNextPage()
        {
            return m_hasNextPage;
        }
    }

    public class SearchItem : BasicModel
    {
        public Paging<FullTrack> Tracks { get; set; } = new Paging<FullTrack>();
    }
}
