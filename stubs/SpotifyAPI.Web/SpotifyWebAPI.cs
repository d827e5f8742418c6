// Stand-in for the SpotifyAPI.Web client library (SpotifyAPI.Web.SpotifyWebAPI) and the Spotify Web API behind it.
// It works on two files in the folder named by the environment variable SPOTIFY_STANDIN_DIR
// (default: SpotifyStandIn in the user's application-data folder):
//   catalog.xml  the tracks that exist (when the folder has none, the sample catalog.xml beside this assembly);
//   account.xml  the profile, the playlists with their track URIs, the saved tracks and the one playback
//                device; written after every change.
// No network, no sound.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using SpotifyAPI.Web.Enums;
using SpotifyAPI.Web.Models;

namespace SpotifyAPI.Web
{
    public class SpotifyWebAPI
    {
        #region Fields
        private const string TRACK_URI = "spotify:track:";
        private const int MAX_PLAYLIST_TRACKS_PER_REQUEST = 100;

        // field:"value", bare "value", or a bare word
        private static readonly Regex m_searchTerm = new Regex("(?:(artist|album|track):)?(?:\"([^\"]*)\"|([^\\s\"]+))", RegexOptions.IgnoreCase);

        // account.xml is read before and written after every change, so two instances (a new sign-in) never undo each other's work
        private static readonly object m_lock = new object();
        private readonly string m_accountFile;
        private readonly string m_userName;
        private readonly List<FullTrack> m_catalog;
        #endregion

        #region Properties
        /// <summary>
        /// No request is ever sent here, so the token is kept but never read or checked, unlike the
        /// Web API, which rejects calls without a valid one.
        /// </summary>
        public Token Token { get; set; }

        /// <summary>
        /// This has no effect here, since there are no requests to retry.
        /// </summary>
        public bool UseAutoRetry { get; set; }
        #endregion

        internal SpotifyWebAPI(string userName)
        {
            string folder = Environment.GetEnvironmentVariable("SPOTIFY_STANDIN_DIR");
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SpotifyStandIn");
            }

            string catalogFile = Path.Combine(folder, "catalog.xml");
            if (!File.Exists(catalogFile))
            {
                // CodeBase, not Location: a shadow-copied assembly (test runners) has no catalog beside it
                catalogFile = Path.Combine(Path.GetDirectoryName(new Uri(typeof(SpotifyWebAPI).Assembly.CodeBase).LocalPath), "catalog.xml");
            }
            m_catalog = XDocument.Load(catalogFile).Root.Elements("track").Select(t => new FullTrack
            {
                Id = (string)t.Attribute("id"),
                Uri = TRACK_URI + (string)t.Attribute("id"),
                Name = (string)t.Attribute("name"),
                Album = new SimpleAlbum { Name = (string)t.Attribute("album") ?? string.Empty },
                Artists = t.Elements("artist").Select(a => new SimpleArtist { Name = a.Value }).ToList(),
                DurationMs = (int?)t.Attribute("duration_ms") ?? 0,
                TrackNumber = (int?)t.Attribute("track_number") ?? 0,
                DiscNumber = (int?)t.Attribute("disc_number") ?? 1
            }).ToList();

            m_accountFile = Path.Combine(folder, "account.xml");
            m_userName = userName;
            lock (m_lock)
            {
                Save(LoadAccount());
            }
        }

        #region Profile
        public PrivateProfile GetPrivateProfile()
        {
            // The e-mail is never empty, whatever account.xml says: an empty one would match an unregistered licence.
            XElement profile = LoadAccount().Root.Element("profile");
            string email = (string)profile.Attribute("email");
            return new PrivateProfile { Id = (string)profile.Attribute("id"), Email = string.IsNullOrWhiteSpace(email) ? m_userName + "@localhost" : email };
        }
        #endregion

        #region Search and tracks
        /// <summary>
        /// Only tracks are searched and returned here, whatever type asks for, and market is
        /// ignored; the Web API fills the artist, album or playlist pages that type names.
        /// </summary>
        public SearchItem SearchItems(string q, SearchType type, int limit = 20, int offset = 0, string market = "")
        {
            // Every term must match: artist/album/track terms that field, bare terms any field.
            // "A""B" (no space between) gives two terms of the same field.
            List<KeyValuePair<string, string>> terms = new List<KeyValuePair<string, string>>();
            string field = null;
            int end = -1;
            foreach (Match m in m_searchTerm.Matches(q ?? string.Empty))
            {
                if (m.Groups[1].Success || m.Index != end)
                {
                    field = m.Groups[1].Success ? m.Groups[1].Value.ToLower() : null;
                }
                end = m.Index + m.Length;
                string value = Normalize(m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value);
                if (value.Replace("*", string.Empty).Trim().Length > 0)
                {
                    terms.Add(new KeyValuePair<string, string>(field, value));
                }
            }

            SearchItem item = new SearchItem();
            if (terms.Count == 0)
            {
                item.Error = new Error { Status = 400, Message = "No search query" };
                return item;
            }

            List<FullTrack> found = m_catalog.Where(track => terms.All(term => Matches(track, term.Key, term.Value))).ToList();
            item.Tracks = Page(found, limit, offset);
            return item;
        }

        /// <summary>
        /// An unknown id gives null here, where the library returns a FullTrack whose Error carries
        /// the failed request's status.
        /// </summary>
        public FullTrack GetTrack(string id, string market = "")
        {
            return m_catalog.FirstOrDefault(t => t.Id == id);
        }
        #endregion

        #region Playlists
        /// <summary>
        /// userId is ignored and the result carries only Id, whereas the Web API returns the whole
        /// new playlist with its name, owner and public flag.
        /// </summary>
        public FullPlaylist CreatePlaylist(string userId, string playlistName, bool isPublic = true)
        {
            string id = Guid.NewGuid().ToString("N").Substring(0, 22);
            lock (m_lock)
            {
                XDocument account = LoadAccount();
                account.Root.Element("playlists").Add(new XElement("playlist",
                    new XAttribute("id", id), new XAttribute("name", playlistName), new XAttribute("public", isPublic)));
                Save(account);
            }
            return new FullPlaylist { Id = id };
        }

        /// <summary>
        /// Every playlist in account.xml comes back whatever userId says, with only Id and Name
        /// set.
        /// </summary>
        public Paging<SimplePlaylist> GetUserPlaylists(string userId, int limit = 20, int offset = 0)
        {
            return Page(LoadAccount().Root.Element("playlists").Elements("playlist").Select(p =>
                new SimplePlaylist { Id = (string)p.Attribute("id"), Name = (string)p.Attribute("name") }).ToList(), limit, offset);
        }

        public Paging<PlaylistTrack> GetPlaylistTracks(string userId, string playlistId, string fields = "", int limit = 100, int offset = 0, string market = "")
        {
            XElement playlist = FindPlaylist(LoadAccount(), playlistId);
            if (playlist == null)
            {
                return new Paging<PlaylistTrack> { Error = NotFound() };
            }
            return Page(playlist.Elements("track").Select(t => new PlaylistTrack { Track = TrackFromUri((string)t.Attribute("uri")) }).ToList(), limit, offset);
        }

        /// <summary>
        /// position is ignored and tracks always go to the end, and the URIs are not checked
        /// against the catalog; the Web API inserts at position and rejects malformed URIs.
        /// </summary>
        public ErrorResponse AddPlaylistTracks(string userId, string playlistId, List<string> uris, int? position = null)
        {
            ErrorResponse response = new ErrorResponse();
            lock (m_lock)
            {
                XDocument account = LoadAccount();
                XElement playlist = FindPlaylist(account, playlistId);
                if (playlist == null)
                {
                    response.Error = NotFound();
                }
                else if (uris.Count > MAX_PLAYLIST_TRACKS_PER_REQUEST)
                {
                    response.Error = new Error { Status = 400, Message = "You can add a maximum of 100 tracks per request." };
                }
                else
                {
                    playlist.Add(uris.Select(u => new XElement("track", new XAttribute("uri", u))));
                    Save(account);
                }
            }
            return response;
        }
        #endregion

        #region Library
        public ErrorResponse SaveTracks(List<string> ids)
        {
            lock (m_lock)
            {
                XDocument account = LoadAccount();
                XElement saved = account.Root.Element("saved");
                foreach (string id in ids)
                {
                    if (!saved.Elements("track").Any(t => (string)t.Attribute("id") == id))
                    {
                        saved.Add(new XElement("track", new XAttribute("id", id)));
                    }
                }
                Save(account);
            }
            return new ErrorResponse();
        }
        #endregion

        #region Playback
        /// <summary>
        /// Only the first entry of uris is kept, and deviceId, contextUri and offset are ignored;
        /// the Web API plays the whole list or the context on the chosen device.
        /// </summary>
        public ErrorResponse ResumePlayback(string deviceId = "", string contextUri = "", List<string> uris = null, int? offset = null)
        {
            lock (m_lock)
            {
                XDocument account = LoadAccount();
                XElement device = account.Root.Element("device");
                if (uris != null && uris.Count > 0)
                {
                    device.SetAttributeValue("uri", uris[0]);
                }
                device.SetAttributeValue("is_playing", true);
                Save(account);
            }
            return new ErrorResponse();
        }

        public ErrorResponse PausePlayback(string deviceId = "")
        {
            lock (m_lock)
            {
                XDocument account = LoadAccount();
                account.Root.Element("device").SetAttributeValue("is_playing", false);
                Save(account);
            }
            return new ErrorResponse();
        }
        #endregion

        #region private Methods
        private XDocument LoadAccount()
        {
            lock (m_lock)
            {
                if (File.Exists(m_accountFile))
                {
                    return XDocument.Load(m_accountFile);
                }
            }
            // The first sign-in creates the account.
            return new XDocument(new XElement("account",
                new XElement("profile", new XAttribute("id", m_userName), new XAttribute("email", m_userName + "@localhost")),
                new XElement("playlists"),
                new XElement("saved"),
                new XElement("device", new XAttribute("id", "standin"), new XAttribute("is_playing", false), new XAttribute("uri", string.Empty))));
        }

        private void Save(XDocument account)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(m_accountFile));
            account.Save(m_accountFile);
        }

        private static XElement FindPlaylist(XDocument account, string playlistId)
        {
            return account.Root.Element("playlists").Elements("playlist").FirstOrDefault(p => (string)p.Attribute("id") == playlistId);
        }

        private FullTrack TrackFromUri(string uri)
        {
            string id = uri.Substring(uri.LastIndexOf(':') + 1);
            return m_catalog.FirstOrDefault(t => t.Uri == uri) ?? new FullTrack { Id = id, Uri = uri, Name = string.Empty, Album = new SimpleAlbum { Name = string.Empty } };
        }

        private static Paging<T> Page<T>(List<T> all, int limit, int offset)
        {
            return new Paging<T>
            {
                Items = all.Skip(offset).Take(limit).ToList(),
                m_hasNextPage = offset + limit < all.Count
            };
        }

        private static Error NotFound()
        {
            return new Error { Status = 404, Message = "Not found." };
        }

        private static bool Matches(FullTrack track, string field, string term)
        {
            switch (field)
            {
                case "artist":
                    return track.Artists.Any(a => Contains(a.Name, term));
                case "album":
                    return Contains(track.Album.Name, term);
                case "track":
                    return Contains(track.Name, term);
                default:
                    return Contains(track.Name, term) || Contains(track.Album.Name, term) || track.Artists.Any(a => Contains(a.Name, term));
            }
        }

        // Substring match on the normalized text; '*' stands for any run of characters.
        private static bool Contains(string text, string term)
        {
            string pattern = string.Join(".*", term.Split('*').Select(Regex.Escape));
            return Regex.IsMatch(Normalize(text), pattern);
        }

        // Lower case, no apostrophes, hyphens as spaces, "&" as "and", single spaces.
        private static string Normalize(string text)
        {
            text = (text ?? string.Empty).ToLowerInvariant().Replace("'", string.Empty).Replace("\u2019", string.Empty).Replace('-', ' ').Replace("&", " and ");
            return Regex.Replace(text, "\\s+", " ").Trim();
        }
        #endregion
    }
}
