/*
 * Exports library playlists to Spotify. It logs on through the SpotifyAPI web factory, walks each
 * selected playlist's tracks and resolves every track to a Spotify URI, then creates a Spotify
 * playlist or appends to an existing one, and can also save tracks to the user's library. A track
 * is resolved from a stored Spotify ID, a remembered search result, the persistent or session-only
 * skip lists, or finally a series of searches with looser and looser matching that may end in a
 * manual search dialog. FormStart receives all log output, progress and data saves, while
 * DataSetData holds the mappings, aliases and skip lists that the dialog also changes through the
 * public Add methods. Playlist, library and search calls first check the token and log on again
 * when it is missing or expired. ExportToSpotify must run before CancelExport, because it stores
 * the BackgroundWorker whose cancellation the export loop polls.
 */
using Gdk;
using Gtk;
using iTunes2Spotify.Base;
using iTunes2Spotify.Base.Data;
using iTunes2Spotify.Controls;
using SpotifyAPI.Web;
using SpotifyAPI.Web.Auth;
using SpotifyAPI.Web.Enums;
using SpotifyAPI.Web.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace iTunes2Spotify
{
    /// <summary>
    /// Holds one Spotify session and the export state for a FormStart. The playlist cache and the
    /// session-only skip lists are reset at the start of each export, while the error counters
    /// persist for the life of the instance.
    /// </summary>
    public class CSpotifyHelper
    {
        /// <summary>
        /// Tried in array order by SearchTrackForMultipleArtists, matching case-insensitively
        /// against the lowercased artist. Longer forms come before their shorter prefixes (" feat.
        /// " before " feat ", ", " before ","), so the longer form is split first. Because the
        /// search loop stops as soon as a search returns tracks, later entries are tried only while
        /// nothing has been found.
        /// </summary>
        public static readonly string[] ARTISTS_SEPARATORS = new string[] {
            " and ",
            " & ",
            " featuring ",
            " feat. ",
            " feat ",
            " ft. ",
            "(featuring ",
            "(feat. ",
            "(feat ",
            "(ft. ",
            "[featuring ",
            "[feat. ",
            "[feat ",
            "[ft. ",
            "/",
            ", ",
            ",",
            "; ",
            ";"
        };

        /// <summary>
        /// Page size for track searches and for reading the user's playlists. Each further page of
        /// results is fetched with an offset equal to the number of tracks already collected.
        /// </summary>
        public const int MAX_GET_SEARCH_RESULTS = 50;
        private const int MAX_GET_PLAYLIST_TRACKS = 100;
        /// <summary>
        /// URIs sent per AddPlaylistTracks call. For example, 200 URIs go out as batches of 90, 90
        /// and 20.
        /// </summary>
        private const int MAX_ADD_PLAYLIST_TRACKS = 90;
        /// <summary>
        /// IDs sent per SaveTracks call. For example, 100 IDs go out as batches of 40, 40 and 20.
        /// </summary>
        private const int MAX_SAVE_TRACKS = 40;
        /// <summary>
        /// Passed as the final argument of every track search in SearchTrack.
        /// </summary>
        private const string FROM_TOKEN = "from_token";
        private const string WEBPLAYER_URL = "https://open.spotify.com/track/{0}";
        /// <summary>
        /// Number of repeated failures on the same search string that SearchTrack absorbs by
        /// logging on again before it asks the user whether to keep trying.
        /// </summary>
        private const int MAX_RETRIES = 10;
        /// <summary>
        /// Upper bound on the tracks collected across result pages before matching. Paging stops
        /// once at least this many have been gathered, so at 50 per page it stops after 20 pages.
        /// </summary>
        private const int MAX_TOTAL_SEARCH_RESULTS = 1000;
        /// <summary>
        /// BuildSearchString shortens the album, or failing that the track name, when the query
        /// exceeds this many characters.
        /// </summary>
        private const int MAX_SEARCH_STRING_LENGTH = 100;
        /// <summary>
        /// After this many new search-result mappings have been added, FormStart.SaveData is called
        /// mid-export, so a crash loses at most this many remembered choices.
        /// </summary>
        private const int SEARCH_RESULTS_SAVE_AT = 10;

        /// <summary>
        /// Fetched once per helper in ExportToSpotify. Its Id is the owner for playlist calls, and
        /// its Email decides the unregistered track limit.
        /// </summary>
        private PrivateProfile m_profile;
        /// <summary>
        /// Lazily filled by FindPlaylist from GetPlaylists and reset at the start of every export,
        /// so playlists created during an earlier run are seen by the next one.
        /// </summary>
        private List<SimplePlaylist> m_playlists;
        private FormStart m_formStart;
        private DataSetiTunesLibrary m_dataSetiTunesLibrary;
        private DataSetData m_dataSetData;
        /// <summary>
        /// Holds skip rows that the user chose not to remember. It is cleared at each export start,
        /// so these skips last only for one run, while m_dataSetData rows persist.
        /// </summary>
        private DataSetData m_dataSetDataTemp = new DataSetData();
        /// <summary>
        /// Counts consecutive SearchTrack failures for m_lastErrorSearchString. It resets to 0
        /// whenever a different search string fails.
        /// </summary>
        private int m_lastErrorCount;
        /// <summary>
        /// Grows with every retry for the life of the helper and is never reset. Its value is shown
        /// in the retry log message.
        /// </summary>
        private int m_retryCount;

        /// <summary>
        /// Lowercase artist values that trigger splitting the track name into artist and title in
        /// FindTrackURI.
        /// </summary>
        private List<string> m_variousArtistsStrings = new List<string>(new string[] { "various", "various artists" });
        /// <summary>
        /// Checked in order against the track name. The first one found splits "X / Y" into artist
        /// "X" and track "Y".
        /// </summary>
        private List<string> m_variousArtistsSeparators = new List<string>(new string[] { " - ", " / " });
        /// <summary>
        /// Set by ExportToSpotify and read by FindTrackURI and CancelExport. CancelExport throws if
        /// no export has started yet.
        /// </summary>
        private BackgroundWorker m_worker;
        private string m_lastErrorSearchString = string.Empty;
        /// <summary>
        /// Polled every 500 ms by the export loop and before each search dialog. While it is true,
        /// the worker thread sleeps in place.
        /// </summary>
        private bool m_pauseWorker;

        /// <summary>
        /// Raised before a playlist's tracks are loaded. PlaylistExported is raised after that
        /// playlist has been fully processed, including when no tracks were found.
        /// </summary>
        public event PlaylistEventHandler PlaylistExporting;
        public event PlaylistEventHandler PlaylistExported;

        /// <summary>
        /// Null until Logon succeeds, and set back to null whenever a token is rejected or expired,
        /// so that Logon creates a fresh session.
        /// </summary>
        private SpotifyWebAPI m_spotify = null;
        public SpotifyWebAPI Spotify
        {
            get
            {
                return m_spotify;
            }
        }

        /// <summary>
        /// Stores the references only. No Spotify session exists until Logon or ExportToSpotify is
        /// called.
        /// </summary>
        public CSpotifyHelper(FormStart formStart, DataSetiTunesLibrary dataSetiTunesLibrary, DataSetData dataSetData)
        {
            m_formStart = formStart;
            m_dataSetiTunesLibrary = dataSetiTunesLibrary;
            m_dataSetData = dataSetData;
        }
        /// <summary>
        /// Builds a field-qualified query such as artist:"Beatles" album:"Abbey Road"
        /// track:"Something". Empty or whitespace parts are omitted, and the result is trimmed of
        /// its trailing space.
        /// </summary>
        public static string BuildSearchString(string artist, string album, string trackName, string anything)
        {
            string retval = string.Empty;
            // A leading "the " is stripped only when the value has at least six characters. "The
            // Beatles" becomes "Beatles", while "The X" (five characters) is kept.
            string drop = "the ";

            if (!string.IsNullOrWhiteSpace(artist))
            {
                if (artist.ToLower().StartsWith(drop) &&
                    artist.Length > drop.Length + 1)
                {
                    artist = artist.Substring(drop.Length);
                }
                // Trim after the substring drops any extra spaces left after "the " and around the
                // value.
                retval += string.Format("artist:\"{0}\" ", artist.Trim());
            }

            if (!string.IsNullOrWhiteSpace(album))
            {
                if (album.ToLower().StartsWith(drop) &&
                    album.Length > drop.Length + 1)
                {
                    album = album.Substring(drop.Length);
                }
                retval += string.Format("album:\"{0}\" ", album.Trim());
            }

            if (!string.IsNullOrWhiteSpace(trackName))
            {
                if (trackName.ToLower().StartsWith(drop) &&
                    trackName.Length > drop.Length + 1)
                {
                    trackName = trackName.Substring(drop.Length).Trim();
                }
                retval += string.Format("track:\"{0}\" ", trackName.Trim());
            }

            if (!string.IsNullOrWhiteSpace(anything))
            {
                // The free-text part is quoted but has no field prefix, so it matches anywhere in
                // the track.
                retval += string.Format("\"{0}\" ", anything.Trim());
            }

            retval = retval.Trim();

            // Only the album or the track name is shortened, never the artist. If neither of them
            // is longer than the overflow, the query is returned over length.
            if (retval.Length > MAX_SEARCH_STRING_LENGTH)
            {
                // For example, a 120-character query gives an overflow of 20. A 30-character album
                // must then end up at 10 characters or fewer.
                int maxCharactersToRemove = retval.Length - MAX_SEARCH_STRING_LENGTH;
                if (!string.IsNullOrWhiteSpace(album) &&
                    album.Length > maxCharactersToRemove)
                {
                    int mustBeThisSize = album.Length - maxCharactersToRemove;
                    // Whole words are removed from the end first. A single remaining word that is
                    // still too long is cut hard to the target size, which guarantees the loop
                    // ends.
                    while (album.Length > mustBeThisSize)
                    {
                        if (album.Contains(' '))
                        {
                            album = RemoveLastWord(album);
                        }
                        else
                        {
                            album = album.Substring(0, mustBeThisSize);
                        }
                    }
                    // The query is rebuilt from the shortened album, which now lacks at least the
                    // overflow count of characters. Because the leading "the " was already removed
                    // above, the recursion does not shorten the values again.
                    retval = BuildSearchString(artist, album, trackName, anything);
                }
                else if (!string.IsNullOrWhiteSpace(trackName) &&
                         trackName.Length > maxCharactersToRemove)
                {
                    // Same shortening as for the album, used only when the album is missing or too
                    // short to absorb the overflow.
                    int mustBeThisSize = trackName.Length - maxCharactersToRemove;
                    while (trackName.Length > mustBeThisSize)
                    {
                        if (trackName.Contains(' '))
                        {
                            trackName = RemoveLastWord(trackName);
                        }
                        else
                        {
                            trackName = trackName.Substring(0, mustBeThisSize);
                        }
                    }
                    retval = BuildSearchString(artist, album, trackName, anything);
                }
            }
            return retval;
        }
        /// <summary>
        /// Returns the text up to the last space, for example "Dark Side Of" from "Dark Side Of
        /// The". Text without a space comes back unchanged.
        /// </summary>
        private static string RemoveLastWord(string text)
        {
            if (!string.IsNullOrWhiteSpace(text) &&
                text.Contains(' '))
            {
                text = text.Substring(0, text.LastIndexOf(' '));
            }
            return text;
        }
        /// <summary>
        /// Returns false when the user cancels, through the email dialog, the worker or a search
        /// dialog. Returns true otherwise, including when logon fails. Mappings are saved
        /// periodically and at the end, and the log is written to a file if one is configured.
        /// </summary>
        public bool ExportToSpotify(
            List<DataSetiTunesLibrary.PlaylistsRow> playlistsRows,
            SpotifyExportOptions exportOptions,
            BackgroundWorker worker)
        {
            m_worker = worker;
            // The log is cleared first, so the file written at the end holds only this run.
            m_formStart.ClearLog();
            LogAddSeperator();
            Assembly iTunes2SpotifyAssembly = Assembly.GetExecutingAssembly();
            Log(iTunes2SpotifyAssembly.GetName().Name + " " + Func.GetVersionString(iTunes2SpotifyAssembly));
            Log(FormStart.GetMessageText("msgExportStarted"), true);
            // Logon only acts when no session exists. If it fails, m_spotify stays null and the
            // export ends at once with nothing done.
            Logon();
            if (m_spotify == null)
            {
                return true;
            }

            if (m_profile == null)
            {
                m_profile = m_spotify.GetPrivateProfile();
            }
            // The cached playlist list is dropped so that FindPlaylist fetches a fresh list for
            // this run.
            if (m_playlists != null)
            {
                m_playlists.Clear();
                m_playlists = null;
            }

            // Session-only skips from a previous run are discarded.
            m_dataSetDataTemp.Clear();
            // Sets the default of the dialog's remember checkbox from the export options.
            FormSpotifySearch.m_CheckRememberValue = exportOptions.SaveMappings;

            // A mismatch between the logged-on account and the configured email is only checked
            // when an email is configured. On OK the export continues under the unregistered track
            // limit below.
            if (!string.IsNullOrEmpty(exportOptions.UserEmail) &&
                m_profile.Email.ToLower() != exportOptions.UserEmail.ToLower())
            {
                string msgInvalidSpotifyEmail = string.Format(FormStart.GetMessageText("msgInvalidSpotifyEmail"), m_profile.Email, exportOptions.UserEmail);
                Log(msgInvalidSpotifyEmail);

                if (iMessageBox.ShowOKCancel(msgInvalidSpotifyEmail) == DialogResultType.Cancel)
                {
                    Log(FormStart.GetMessageText("msgUserCancelled"), true);
                    return false;
                }
                else
                {
                    Log(FormStart.GetMessageText("msgContinueAsUnregistred"), true);
                }
            }
            Log(exportOptions.VerbalString, true);

            // Counts mappings added since the last mid-export save. It is shared across all
            // playlists.
            int savedSearchResults = 0;
            foreach (DataSetiTunesLibrary.PlaylistsRow playlistsRow in playlistsRows)
            {
                PlaylistExporting?.Invoke(this, new PlaylistsRowEventArgs(playlistsRow));

                // Loads the playlist's tracks into PlaylistTracks. The rows are then read through
                // DefaultView, so the view's sort and filter decide their order.
                m_formStart.FillPlaylistTracks(m_dataSetiTunesLibrary.PlaylistTracks, playlistsRow);

                // Three parallel collections per playlist: full URIs to add to the playlist, bare
                // IDs that came from stored data or search, and bare IDs to save to the library.
                List<string> playListTrackIDs = new List<string>();
                List<string> playListTrackIDsStoredInDatabase = new List<string>();
                List<string> playListTrackIDsForMyMusic = new List<string>();
                Log(string.Format(FormStart.GetMessageText("msgExportingPlaylists"),
                    playlistsRow.Name,
                    m_dataSetiTunesLibrary.PlaylistTracks.Count),
                    true);
                // Counts only tracks that pass the disabled filter. It drives the unregistered
                // limit of 20.
                int iCounter = 0;
                m_formStart.ProgressBarMaximum = m_dataSetiTunesLibrary.PlaylistTracks.Count;
                m_formStart.SetProgressInfo();
                foreach (DataRowView drv in m_dataSetiTunesLibrary.PlaylistTracks.DefaultView)
                {
                    // Pausing blocks here before the cancellation check, so CancelExport clears
                    // the pause flag to let this loop reach the check.
                    while (m_pauseWorker)
                    {
                        Thread.Sleep(500);
                    }
                    if (worker.CancellationPending)
                    {
                        return false;
                    }

                    DataSetiTunesLibrary.PlaylistTracksRow playlistTrackRow = (DataSetiTunesLibrary.PlaylistTracksRow)drv.Row;
                    // A track is exported when disabled tracks are included, when its Disabled
                    // value is null, or when it is not disabled. Disabled tracks otherwise only
                    // advance the progress bar.
                    if (exportOptions.IncludeDisabled ||
                        playlistTrackRow.IsDisabledNull() ||
                        !playlistTrackRow.Disabled)
                    {
                        iCounter++;
                        // If the account email differs from the configured one, including when the
                        // configured email is empty, only the first 20 eligible tracks are
                        // processed. For example, with 50 tracks the 21st stops the loop and 50 -
                        // 20 = 30 are reported as skipped.
                        if (iCounter > 20 &&
                            m_profile.Email.ToLower() != exportOptions.UserEmail.ToLower())
                        {
                            Log(FormStart.GetMessageText("msgUnregistredVersion"));
                            Log(string.Format(FormStart.GetMessageText("msgSkippingTracks"), m_formStart.ProgressBarMaximum - (iCounter - 1)), true);

                            break;
                        }

                        // A Spotify ID stored on the library track wins over any remembered search
                        // or new search. It is turned into a URI by adding the track prefix.
                        if (!playlistTrackRow.IsSpotifyIDNull())
                        {
                            playListTrackIDsStoredInDatabase.Add(playlistTrackRow.SpotifyID);
                            playListTrackIDs.Add("spotify:track:" + playlistTrackRow.SpotifyID);
                            if (!playlistTrackRow.IsAlbumNull())
                            {
                                Log(string.Format(FormStart.GetMessageText("msgArtistTrackAlbum"), drv["Artist"], playlistTrackRow.Name, playlistTrackRow.Album));
                            }
                            else
                            {
                                Log(string.Format(FormStart.GetMessageText("msgArtistTrack"), drv["Artist"], playlistTrackRow.Name));
                            }
                            Log(string.Format(FormStart.GetMessageText("msgTrackSpotifyIdPresent"), playlistTrackRow.SpotifyID), true);

                            // For the rating rule, see QualifiesToBeSavedToMyMusic.
                            if (exportOptions.SaveToMyMusic &&
                                QualifiesToBeSavedToMyMusic(playlistTrackRow, exportOptions.SaveToMyMusicRating))
                            {
                                playListTrackIDsForMyMusic.Add(playlistTrackRow.SpotifyID);
                            }
                        }
                        else
                        {
                            // Looks up a remembered mapping by name, artist, album and duration.
                            DataSetData.SearchResultsRow searchResultsRow = FindSearchListRow(playlistTrackRow);
                            // A remembered row without a URI records a track the user skipped.
                            // With RetrySkippedTracks it is ignored here so that the track is
                            // searched again.
                            if (exportOptions.RetrySkippedTracks &&
                                searchResultsRow != null &&
                                searchResultsRow.IsSpotifyURINull())
                            {
                                searchResultsRow = null;
                            }
                            if (searchResultsRow != null)
                            {
                                if (!playlistTrackRow.IsAlbumNull())
                                {
                                    Log(string.Format(FormStart.GetMessageText("msgArtistTrackAlbum"), drv["Artist"], playlistTrackRow.Name, playlistTrackRow.Album));
                                }
                                else
                                {
                                    Log(string.Format(FormStart.GetMessageText("msgArtistTrack"), drv["Artist"], playlistTrackRow.Name));
                                }
                                // A remembered skip is logged as a user skip and adds nothing to
                                // the playlist.
                                Log(string.Format(FormStart.GetMessageText("msgTrackUriKnown"),
                                    searchResultsRow.IsSpotifyURINull() ? FormStart.GetMessageText("msgUserSkippedTrack") : searchResultsRow.SpotifyURI), true);
                                if (!searchResultsRow.IsSpotifyURINull())
                                {
                                    playListTrackIDs.Add(searchResultsRow.SpotifyURI);
                                }
                                if (!searchResultsRow.IsSpotifyIDNull())
                                {
                                    playListTrackIDsStoredInDatabase.Add(searchResultsRow.SpotifyID);

                                    if (exportOptions.SaveToMyMusic &&
                                        QualifiesToBeSavedToMyMusic(playlistTrackRow, exportOptions.SaveToMyMusicRating))
                                    {
                                        playListTrackIDsForMyMusic.Add(searchResultsRow.SpotifyID);
                                    }
                                }
                            }
                            else
                            {
                                // Compilation tracks use an empty artist for the skip lookups, so
                                // artist-level skips do not hide compilation tracks. Album skips
                                // for a compilation are stored under an empty artist.
                                string artist = playlistTrackRow.IsCompilationNull() || !playlistTrackRow.Compilation ?
                                    drv["Artist"].ToString() :
                                    string.Empty;
                                string album = drv["Album"].ToString();

                                // Persistent and session-only skip lists are both checked. An
                                // artist skip takes precedence over an album skip.
                                if (m_dataSetData.ArtistsToSkip.FindByArtist(artist) != null ||
                                    m_dataSetDataTemp.ArtistsToSkip.FindByArtist(artist) != null)
                                {
                                    Log(string.Format(FormStart.GetMessageText("msgSkipArtist"), playlistTrackRow.Name, artist), true);
                                }
                                else if (m_dataSetData.AlbumsToSkip.FindByArtistAlbum(artist, album) != null ||
                                         m_dataSetDataTemp.AlbumsToSkip.FindByArtistAlbum(artist, album) != null)
                                {
                                    Log(string.Format(FormStart.GetMessageText("msgSkipAlbum"), playlistTrackRow.Name, album, artist), true);
                                }
                                else
                                {
                                    // A null result means the user cancelled, either through the
                                    // worker or in a search dialog. An empty list means the track
                                    // was skipped.
                                    List<string> trackURIs = FindTrackURI(exportOptions, playlistsRow.Name, playlistTrackRow, out List<string> trackIDs, out bool rememberAction);
                                    if (trackURIs == null)
                                    {
                                        // User cancelled export
                                        return false;
                                    }
                                    // rememberAction starts as SaveMappings and can be overridden
                                    // by the dialog's remember choice.
                                    if (rememberAction)
                                    {
                                        // When a skipped mapping was ignored above, it is fetched
                                        // again here so that the existing row is updated instead
                                        // of a duplicate being added. Without RetrySkippedTracks,
                                        // searchResultsRow is always null at this point.
                                        if (exportOptions.RetrySkippedTracks)
                                        {
                                            searchResultsRow = FindSearchListRow(playlistTrackRow);
                                        }
                                        if (searchResultsRow == null)
                                        {
                                            searchResultsRow = m_dataSetData.SearchResults.NewSearchResultsRow();
                                        }
                                        searchResultsRow.Name = playlistTrackRow.Name;
                                        searchResultsRow.Artist = drv["Artist"].ToString();
                                        searchResultsRow.Album = drv["Album"].ToString();
                                        // The duration is stored as the time of day of the row's
                                        // DateTime, the same key FindSearchListRow uses, so the
                                        // mapping is found again on the next run.
                                        searchResultsRow.Duration = playlistTrackRow.IsDurationNull() ?
                                            TimeSpan.Zero :
                                            playlistTrackRow.Duration.TimeOfDay;
                                        searchResultsRow.Playlist = playlistsRow.Name;
                                        searchResultsRow.CreationDate = DateTime.Now;

                                        // Only newly created rows are detached. They are added to
                                        // the table and counted toward the periodic save, while an
                                        // updated existing row is not counted.
                                        if (searchResultsRow.RowState == DataRowState.Detached)
                                        {
                                            m_dataSetData.SearchResults.AddSearchResultsRow(searchResultsRow);
                                            savedSearchResults++;
                                        }
                                    }
                                    // With no tracks found, a remembered row keeps a null URI,
                                    // which later runs read as a user skip.
                                    if (trackURIs.Count > 0)
                                    {
                                        playListTrackIDs.AddRange(trackURIs);
                                        playListTrackIDsStoredInDatabase.AddRange(trackIDs);

                                        if (exportOptions.SaveToMyMusic &&
                                            QualifiesToBeSavedToMyMusic(playlistTrackRow, exportOptions.SaveToMyMusicRating))
                                        {
                                            playListTrackIDsForMyMusic.AddRange(trackIDs);
                                        }
                                        // A mapping records a URI and ID only for a single choice.
                                        // When the dialog returns several tracks, they are all
                                        // added to the playlist but the row keeps no URI.
                                        if (rememberAction && trackURIs.Count == 1)
                                        {
                                            searchResultsRow.SpotifyURI = trackURIs[0];
                                        }
                                        if (rememberAction && trackIDs.Count == 1)
                                        {
                                            searchResultsRow.SpotifyID = trackIDs[0];
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Progress advances for every row, including disabled and skipped ones, so it
                    // ends at the row count.
                    m_formStart.ProgressBarValue++;
                    m_formStart.SetProgressInfo();

                    // Saves after every 10 new mappings when mappings are remembered, so an
                    // interrupted export keeps most choices.
                    if (exportOptions.SaveMappings &&
                        savedSearchResults >= SEARCH_RESULTS_SAVE_AT)
                    {
                        // Save every "x" times
                        savedSearchResults = 0;
                        m_formStart.SaveData();
                    }
                }

                // A playlist whose tracks all failed to resolve creates no Spotify playlist.
                if (playListTrackIDs.Count > 0)
                {
                    // Create playlist or get existing one
                    string playlistID = null;
                    // In append mode an existing playlist with exactly the same name is reused.
                    // URIs already in it are removed from the list, one occurrence per track
                    // already present, so only missing tracks are added.
                    if (exportOptions.ExportMode == ExportMode.AppendToExistingPlaylists)
                    {
                        SimplePlaylist simplePlaylist = FindPlaylist(playlistsRow.Name);
                        if (simplePlaylist != null)
                        {
                            playlistID = simplePlaylist.Id;
                            int iFound = 0;
                            foreach (string trackURI in GetTrackURIsFromPlaylist(playlistID, simplePlaylist.Name))
                            {
                                if (playListTrackIDs.Contains(trackURI))
                                {
                                    playListTrackIDs.Remove(trackURI);
                                    iFound++;
                                }
                            }
                            Log(string.Format(FormStart.GetMessageText("msgTracksAlreadyPresent"), iFound, playlistsRow.Name));
                            if (playListTrackIDs.Count == 0)
                            {
                                Log(string.Format(FormStart.GetMessageText("msgNoTracksLeftToBeAdded"), playlistsRow.Name));
                            }
                            LogAddSeperator();
                        }
                    }
                    // Also reached in append mode when no playlist has that name, so a new one is
                    // created.
                    if (string.IsNullOrEmpty(playlistID))
                    {
                        Log(string.Format(FormStart.GetMessageText("msgCreatingPlaylist"),
                            FormStart.GetMessageText(exportOptions.CreatePublicPlaylists ? "msgPublic" : "msgPrivate"),
                            playlistsRow.Name));
                        CheckTokenTimeout();
                        // A creation error is logged and playlistID stays empty, so adding and
                        // library saving are skipped for this playlist.
                        FullPlaylist fullPlaylist = m_spotify.CreatePlaylist(m_profile.Id, playlistsRow.Name, exportOptions.CreatePublicPlaylists);
                        if (fullPlaylist.HasError())
                        {
                            Log(fullPlaylist.Error);
                        }
                        else
                        {
                            playlistID = fullPlaylist.Id;
                            Log(string.Format(FormStart.GetMessageText("msgPlaylistCreated"), playlistsRow.Name));
                        }
                    }
                    if (!string.IsNullOrEmpty(playlistID))
                    {
                        ErrorResponse response = null;
                        if (playListTrackIDs.Count > 0)
                        {
                            // Add tracks to playlist
                            List<string> spotifyURIs = new List<string>(playListTrackIDs);
                            // Starts at the full count. A failed full batch subtracts its size,
                            // while a failure of the final batch is logged instead of the totals.
                            int addedTracks = playListTrackIDs.Count;
                            Log(string.Format(FormStart.GetMessageText("msgAddingTracks"), spotifyURIs.Count));
                            // The loop leaves between 1 and 90 URIs, so the final call below
                            // always runs and always sets response.
                            while (spotifyURIs.Count > MAX_ADD_PLAYLIST_TRACKS)
                            {
                                List<string> trackURIs = new List<string>();
                                for (int i = 0; i < MAX_ADD_PLAYLIST_TRACKS; i++)
                                {
                                    trackURIs.Add(spotifyURIs[0]);
                                    spotifyURIs.RemoveAt(0);
                                }

                                CheckTokenTimeout();
                                response = m_spotify.AddPlaylistTracks(m_profile.Id, playlistID, trackURIs);
                                if (response.HasError())
                                {
                                    Log(response.Error);
                                    addedTracks -= trackURIs.Count;
                                }
                            }
                            if (spotifyURIs.Count > 0)
                            {
                                CheckTokenTimeout();
                                response = m_spotify.AddPlaylistTracks(m_profile.Id, playlistID, spotifyURIs);
                            }
                            if (response != null && response.HasError())
                            {
                                Log(response.Error);
                            }
                            else
                            {
                                Log(string.Format(FormStart.GetMessageText("msgTracksAdded"), addedTracks));
                                // The skipped count compares against the playlist's ItemsCount.
                                // Disabled tracks, unresolved tracks and tracks already present in
                                // an appended playlist all count as skipped.
                                if (addedTracks != playlistsRow.ItemsCount)
                                {
                                    Log(string.Format(FormStart.GetMessageText("msgTracksSkipped"), playlistsRow.ItemsCount - addedTracks));
                                }
                                LogAddSeperator();
                            }
                        }

                        // Save tracks to mymusic
                        if (exportOptions.SaveToMyMusic &&
                            playListTrackIDsForMyMusic.Count > 0)
                        {
                            // Library saving needs a playlist ID even though it does not use one,
                            // so it is skipped when playlist creation failed.
                            int totalSavedTracks = 0;
                            Log(string.Format(FormStart.GetMessageText("msgSavingTracksToLibrary"), playListTrackIDsForMyMusic.Count));
                            // The loop leaves between 1 and 40 IDs, so response below always comes
                            // from a SaveTracks call.
                            while (playListTrackIDsForMyMusic.Count > MAX_SAVE_TRACKS)
                            {
                                List<string> spotifyIDs = new List<string>();
                                for (int i = 0; i < MAX_SAVE_TRACKS; i++)
                                {
                                    spotifyIDs.Add(playListTrackIDsForMyMusic[0]);
                                    playListTrackIDsForMyMusic.RemoveAt(0);
                                }

                                CheckTokenTimeout();
                                response = m_spotify.SaveTracks(spotifyIDs);
                                if (response.HasError())
                                {
                                    Log(response.Error);
                                }
                                else
                                {
                                    totalSavedTracks += spotifyIDs.Count;
                                }
                            }
                            // The remaining IDs are counted as saved only when this final call
                            // succeeds. Failed full batches are logged and not counted.
                            if (playListTrackIDsForMyMusic.Count > 0)
                            {
                                CheckTokenTimeout();
                                response = m_spotify.SaveTracks(playListTrackIDsForMyMusic);
                            }
                            if (response != null && response.HasError())
                            {
                                Log(response.Error);
                            }
                            else
                            {
                                totalSavedTracks += playListTrackIDsForMyMusic.Count;
                                Log(string.Format(FormStart.GetMessageText("msgTracksSaved"), totalSavedTracks), true);
                            }
                        }
                    }
                }
                else
                {
                    Log(string.Format(FormStart.GetMessageText("msgNoTracksFound"), playlistsRow.Name), true);
                }

                // Progress is reset before the next playlist sets its own maximum.
                m_formStart.ProgressBarValue = 0;
                PlaylistExported?.Invoke(this, new PlaylistsRowEventArgs(playlistsRow));
            }

            // Final save of mappings and of any alias or skip rows that dialogs added.
            if (exportOptions.SaveMappings)
            {
                m_formStart.SaveData();
            }
            Log(FormStart.GetMessageText("msgExportFinished"), true);

            // Save the log if required
            if (!string.IsNullOrWhiteSpace(exportOptions.LogFileName))
            {
                try
                {
                    // The log folder is created when missing. Any IO error is shown to the user
                    // and does not change the return value.
                    string folder = Path.GetDirectoryName(exportOptions.LogFileName);
                    if (!Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }
                    File.WriteAllText(exportOptions.LogFileName, m_formStart.GetLogText());
                }
                catch (Exception ex)
                {
                    iMessageBox.ShowError(ex);
                }
            }

            // Reached after all playlists, whatever individual API calls returned.
            return true;
        }

        /// <summary>
        /// Logs you in Spotify using built-in login page.
        /// </summary>
        public void Logon()
        {
            // Does nothing when a session already exists. Callers that need a new login set
            // m_spotify to null first.
            if (m_spotify == null)
            {
                Log(FormStart.GetMessageText("msgSpotifyLogon"));
                // The scopes cover reading the email and private profile, reading and modifying
                // playlists and the library, and reading and controlling playback for Play and
                // PausePlayback.
                WebAPIFactory webApiFactory = new WebAPIFactory(
                        "http://localhost",
                        8000,
                        "YOUR_SPOTIFY_CLIENT_ID",
                        Scope.PlaylistReadPrivate |
                        Scope.UserReadEmail |
                        Scope.UserReadPrivate |
                        Scope.UserLibraryRead |
                        Scope.UserLibraryModify |
                        Scope.PlaylistModifyPublic |
                        Scope.PlaylistModifyPrivate |
                        Scope.PlaylistReadCollaborative |
                        Scope.UserReadPlaybackState |
                        Scope.UserModifyPlaybackState
                    );

                // GetWebApi is awaited synchronously, so the calling thread blocks until the
                // browser login completes or fails.
                try
                {
                    // This will open the Spotify website in your browser
                    m_spotify = webApiFactory.GetWebApi().GetAwaiter().GetResult();
                    // Lets the library retry failed requests itself before an error reaches the
                    // callers here.
                    m_spotify.UseAutoRetry = true;
                    Log(FormStart.GetMessageText("msgLoginSuccessful"), true);
                    // Brings the main window back in front after the browser login.
                    m_formStart.Present();
                }
                catch (Exception ex)
                {
                    Log(ex.Message, true);
                    Log(FormStart.GetMessageText("msgLoginNotSuccessful"), true);
                }
            }
        }

        /// <summary>
        /// Returns the chosen track URIs and, in trackIDs, their IDs in the same order. Returns
        /// null when the user cancels and an empty list when the track is skipped. Aliases are
        /// applied, compilation-style artists are split out of the title, and searches then run
        /// with looser criteria until results appear. Several results are matched by album
        /// equality, then by album prefix, then by duration with strict and then soft title
        /// comparison, before a dialog or a skip.
        /// </summary>
        private List<string> FindTrackURI(
            SpotifyExportOptions exportOptions,
            string playlist,
            DataSetiTunesLibrary.PlaylistTracksRow playlistTrackRow,
            out List<string> trackIDs,
            out bool rememberAction)
        {
            List<string> trackURIs = new List<string>();
            trackIDs = new List<string>();
            // Defaults to the export option. Only the search dialog can change it.
            rememberAction = exportOptions.SaveMappings;

            // Cleaning replaces " & " with " and ", "#" with "*" and " - " with a space, and drops
            // quotes, before aliases are looked up.
            string artist = playlistTrackRow.IsArtistNull() ? string.Empty : CleanSearchString(playlistTrackRow.Artist);
            string album = playlistTrackRow.IsAlbumNull() ? string.Empty : CleanSearchString(playlistTrackRow.Album);
            string trackName = CleanSearchString(playlistTrackRow.Name);

            // Album aliases are looked up first under the cleaned artist and album, then under the
            // raw ones. An alias found under the cleaned key is used as stored, while one found
            // under the raw key is cleaned first.
            DataSetData.ArtistAlbumAliasRow artistAlbumRow = m_dataSetData.ArtistAlbumAlias.FindByArtistAlbum(artist, album);
            string origArtist, origAlbum;
            if (artistAlbumRow != null &&
                !artistAlbumRow.IsAlbumAliasNull() &&
                artistAlbumRow.AlbumAlias.Length > 0)
            {
                Log(string.Format(FormStart.GetMessageText("msgAlbumAliasFound"),
                    artist, album, artistAlbumRow.AlbumAlias));
                album = artistAlbumRow.AlbumAlias;
            }
            else
            {
                origArtist = playlistTrackRow.IsArtistNull() ? string.Empty : playlistTrackRow.Artist;
                origAlbum = playlistTrackRow.IsAlbumNull() ? string.Empty : playlistTrackRow.Album;
                artistAlbumRow = m_dataSetData.ArtistAlbumAlias.FindByArtistAlbum(origArtist, origAlbum);
                if (artistAlbumRow != null &&
                    !artistAlbumRow.IsAlbumAliasNull() &&
                    artistAlbumRow.AlbumAlias.Length > 0)
                {
                    Log(string.Format(FormStart.GetMessageText("msgAlbumAliasFound"),
                        origArtist, origAlbum, artistAlbumRow.AlbumAlias));
                    album = CleanSearchString(artistAlbumRow.AlbumAlias);
                }
            }
            // Artist aliases are stored under an empty album, matching how AddArtistAlias creates
            // them. The same cleaned-then-raw lookup order applies.
            artistAlbumRow = m_dataSetData.ArtistAlbumAlias.FindByArtistAlbum(artist, string.Empty);
            if (artistAlbumRow != null &&
                !artistAlbumRow.IsArtistAliasNull() &&
                artistAlbumRow.ArtistAlias.Length > 0)
            {
                Log(string.Format(FormStart.GetMessageText("msgArtistAliasFound"),
                    artist, artistAlbumRow.ArtistAlias));
                artist = artistAlbumRow.ArtistAlias;
            }
            else
            {
                origArtist = playlistTrackRow.IsArtistNull() ? string.Empty : playlistTrackRow.Artist;
                artistAlbumRow = m_dataSetData.ArtistAlbumAlias.FindByArtistAlbum(origArtist, string.Empty);
                if (artistAlbumRow != null &&
                    !artistAlbumRow.IsArtistAliasNull() &&
                    artistAlbumRow.ArtistAlias.Length > 0)
                {
                    Log(string.Format(FormStart.GetMessageText("msgArtistAliasFound"),
                        origArtist, artistAlbumRow.ArtistAlias));
                    artist = CleanSearchString(artistAlbumRow.ArtistAlias);
                }
            }

            // For an artist like "Various Artists", the artist is taken from the track name, so "X
            // / Y" becomes artist "X" and track "Y".
            if (m_variousArtistsStrings.Contains(artist.ToLower()))
            {
                string foundString = null;
                foreach (string s in m_variousArtistsSeparators)
                {
                    if (trackName.Contains(s))
                    {
                        foundString = s;
                        break;
                    }
                }
                if (!string.IsNullOrEmpty(foundString))
                {
                    int pos = trackName.IndexOf(foundString);
                    artist = trackName.Substring(0, pos).Trim();
                    trackName = trackName.Substring(pos + foundString.Length).Trim();
                }
            }

            if (!string.IsNullOrEmpty(album))
            {
                Log(string.Format(FormStart.GetMessageText("msgSearching"), string.Format(FormStart.GetMessageText("msgArtistTrackAlbum"), artist, trackName, album)));
            }
            else
            {
                Log(string.Format(FormStart.GetMessageText("msgSearching"), string.Format(FormStart.GetMessageText("msgArtistTrack"), artist, trackName)));
            }

            // The first search uses artist, album and track. An API error is only logged, and the
            // empty track list is returned.
            string searchString = BuildSearchString(artist, album, trackName, null);
            Log(string.Format(FormStart.GetMessageText("msgSearchString"), searchString));
            SearchItem item = SearchTrack(searchString, MAX_GET_SEARCH_RESULTS);
            // SearchTrack returns null only when the user declines to retry after repeated
            // failures, which cancels the export.
            if (item == null)
            {
                return null;
            }

            if (item.HasError())
            {
                Log(searchString, item.Error);
            }
            else
            {
                // Runs only when the search found nothing. It then tries splitting the artist on
                // known separators.
                item = SearchTrackForMultipleArtists(item, artist, album, trackName, ref searchString);
                if (item == null)
                {
                    return null;
                }
                // Dropping the album is optional here. The bracket retry below may still drop it
                // anyway.
                if (item.Tracks.Items.Count == 0 &&
                    exportOptions.TryAgainWithoutAlbum &&
                    !string.IsNullOrEmpty(album))
                {
                    // No results; try again without album
                    Log(FormStart.GetMessageText("msgNotFoundTryAgainWithoutAlbum"));
                    album = string.Empty;
                    searchString = BuildSearchString(artist, album, trackName, null);
                    Log(string.Format(FormStart.GetMessageText("msgSearchString"), searchString));
                    item = SearchTrack(searchString, MAX_GET_SEARCH_RESULTS);
                    if (item == null)
                    {
                        return null;
                    }
                    if (item.HasError())
                    {
                        Log(item.Error);
                        return trackURIs;
                    }
                    if (item.Tracks.Items.Count == 0)
                    {
                        item = SearchTrackForMultipleArtists(item, artist, album, trackName, ref searchString);
                        if (item == null)
                        {
                            return null;
                        }
                    }
                }
                // Cuts a trailing description such as " (Live)" from the title. Stage one searches
                // again with the row's own cleaned album, not an alias, and stage two then
                // searches without the album.
                if (item.Tracks.Items.Count == 0 &&
                    trackName.ToLower().Contains(" ("))
                {
                    // No results; try again without trackname descriptions "(xyz...abc)"
                    album = playlistTrackRow.IsAlbumNull() ? string.Empty : CleanSearchString(playlistTrackRow.Album);
                    // Everything from the first " (" on is removed, so "Song (Remix) (Edit)"
                    // becomes "Song".
                    trackName = trackName.Substring(0, trackName.IndexOf(" ("));
                    Log(FormStart.GetMessageText("msgNotFoundTryAgain"));
                    if (!string.IsNullOrEmpty(album))
                    {
                        Log(string.Format(FormStart.GetMessageText("msgSearching"), string.Format(FormStart.GetMessageText("msgArtistTrackAlbum"), artist, trackName, album)));
                    }
                    else
                    {
                        Log(string.Format(FormStart.GetMessageText("msgSearching"), string.Format(FormStart.GetMessageText("msgArtistTrack"), artist, trackName)));
                    }
                    searchString = BuildSearchString(artist, album, trackName, null);
                    Log(string.Format(FormStart.GetMessageText("msgSearchString"), searchString));
                    item = SearchTrack(searchString, MAX_GET_SEARCH_RESULTS);
                    if (item == null)
                    {
                        return null;
                    }
                    if (item.HasError())
                    {
                        Log(item.Error);
                        return trackURIs;
                    }
                    if (item.Tracks.Items.Count == 0)
                    {
                        item = SearchTrackForMultipleArtists(item, artist, album, trackName, ref searchString);
                        if (item == null)
                        {
                            return null;
                        }
                    }
                    if (item.Tracks.Items.Count == 0 &&
                        !string.IsNullOrEmpty(album))
                    {
                        // No results; try again without album
                        Log(FormStart.GetMessageText("msgNotFoundTryAgain"));
                        Log(string.Format(FormStart.GetMessageText("msgSearching"), string.Format(FormStart.GetMessageText("msgArtistTrack"), artist, trackName)));
                        album = string.Empty;
                        searchString = BuildSearchString(artist, album, trackName, null);
                        Log(string.Format(FormStart.GetMessageText("msgSearchString"), searchString));
                        item = SearchTrack(searchString, MAX_GET_SEARCH_RESULTS);
                        if (item == null)
                        {
                            return null;
                        }
                        if (item.HasError())
                        {
                            Log(item.Error);
                            return trackURIs;
                        }
                        if (item.Tracks.Items.Count == 0)
                        {
                            item = SearchTrackForMultipleArtists(item, artist, album, trackName, ref searchString);
                            if (item == null)
                            {
                                return null;
                            }
                        }
                    }
                }

                // Exactly one result is accepted without any comparison.
                if (item.Tracks.Items.Count == 1)
                {
                    // Just the one result
                    Log(string.Format(FormStart.GetMessageText("msgTrackFound"), FormatTrack(item.Tracks.Items[0])), true);
                    trackURIs.Add(item.Tracks.Items[0].Uri);
                    trackIDs.Add(item.Tracks.Items[0].Id);
                }
                else if (item.Tracks.Items.Count == 0)
                {
                    // No results
                    if (exportOptions.ActionIfNotFound == TrackAction.SearchWithMatchOverview)
                    {
                        // With no results, either the search dialog opens, if the option is set,
                        // or the track is skipped.
                        Log(FormStart.GetMessageText("msgNotFoundOpenSearchDialog"));
                        // The dialog gets the values actually searched for, after aliases and
                        // splitting, together with the playlist name so that skips and aliases
                        // made there record it.
                        using (FormSpotifySearch form = new FormSpotifySearch(m_formStart, this, artist, album, trackName, playlistTrackRow, playlist))
                        {
                            // Waits out a pause and checks cancellation before showing a modal
                            // dialog.
                            while (m_pauseWorker)
                            {
                                Thread.Sleep(500);
                            }
                            if (m_worker.CancellationPending)
                            {
                                return null;
                            }
                            else
                            {
                                // Cancel in the dialog cancels the whole export by returning null.
                                // OK with no selection leaves the list empty, which skips the
                                // track.
                                if (form.ShowDialog(m_formStart) == DialogResultType.OK)
                                {
                                    rememberAction = form.RememberAction;
                                    if (form.SelectedTrackRows.Count > 0)
                                    {
                                        foreach (DataSetiTunesLibrary.TracksRow trackRow in form.SelectedTrackRows)
                                        {
                                            Log(string.Format(FormStart.GetMessageText("msgTrackManuallyAdded"), FormatTrackRow(trackRow)));
                                            trackURIs.Add(trackRow.SpotifyURI);
                                            trackIDs.Add(trackRow.SpotifyID);
                                        }
                                    }
                                    LogAddSeperator();
                                }
                                else
                                {
                                    return null;
                                }
                            }
                        }
                    }
                    else
                    {
                        Log(FormStart.GetMessageText("msgNotFoundSkippingTrack"), true);
                    }
                }
                else
                {
                    // More than one result... can we match?
                    List<FullTrack> tracks = new List<FullTrack>();
                    // Several results: the first page is copied and further pages are fetched to
                    // gather candidates for matching.
                    foreach (FullTrack track in item.Tracks.Items)
                    {
                        tracks.Add(track);
                    }
                    // The offset for each next page is the number already collected. An error
                    // keeps the tracks gathered so far, while a declined retry cancels.
                    while (item.Tracks.HasNextPage() &&
                           tracks.Count < MAX_TOTAL_SEARCH_RESULTS)
                    {
                        item = SearchTrack(searchString, MAX_GET_SEARCH_RESULTS, tracks.Count);
                        if (item == null)
                        {
                            return null;
                        }
                        if (item.HasError())
                        {
                            Log(item.Error);
                            break;
                        }
                        foreach (FullTrack track in item.Tracks.Items)
                        {
                            tracks.Add(track);
                        }
                    }

                    // Strict pass: the album must equal the candidate's cleaned album ignoring
                    // case, the artists must match loosely, and the titles must be equal. Requires
                    // a known album, and the first candidate that matches is taken.
                    bool bMatchFound = false;
                    Log(string.Format(FormStart.GetMessageText("msgTracksFound"), tracks.Count));
                    foreach (FullTrack track in tracks)
                    {
                        string compareArtistString = string.Join(", ", track.Artists.Select(a => CleanSearchString(a.Name)).ToList());
                        string compareAlbumString = CleanSearchString(track.Album.Name).ToUpper();
                        string compareTrackString = CleanSearchString(track.Name).ToUpper();
                        if (!string.IsNullOrEmpty(album) &&
                            CompareArtists(artist, compareArtistString) &&
                            compareAlbumString == album.ToUpper() &&
                            CompareTrackNames(compareTrackString, trackName))
                        {
                            if (compareArtistString.ToUpper() != artist.ToUpper())
                            {
                                Log(string.Format(FormStart.GetMessageText("msgAssumingSameArtists"), artist, compareArtistString));
                            }
                            Log(string.Format(FormStart.GetMessageText("msgMatchFoundSearchCriterias"), FormatTrack(track)), true);
                            bMatchFound = true;
                            trackURIs.Add(track.Uri);
                            trackIDs.Add(track.Id);
                            break;
                        }
                    }
                    // Album pass: like the strict pass, but CompareAlbum ignores any suffix after
                    // "-", "(", "[", "{" or ":".
                    if (!bMatchFound)
                    {
                        foreach (FullTrack track in tracks)
                        {
                            string compareArtistString = string.Join(", ", track.Artists.Select(a => CleanSearchString(a.Name)).ToList());
                            string compareAlbumString = CleanSearchString(track.Album.Name);
                            string compareTrackString = CleanSearchString(track.Name).ToUpper();
                            if (!string.IsNullOrEmpty(album) &&
                                CompareAlbum(album, compareAlbumString) &&
                                CompareArtists(artist, compareArtistString) &&
                                CompareTrackNames(compareTrackString, trackName))
                            {
                                if (compareArtistString.ToUpper() != artist.ToUpper())
                                {
                                    Log(string.Format(FormStart.GetMessageText("msgAssumingSameArtists"), artist, compareArtistString));
                                }
                                if (compareAlbumString.ToUpper() != album.ToUpper())
                                {
                                    Log(string.Format(FormStart.GetMessageText("msgAssumingSameAlbums"), album, compareAlbumString));
                                }
                                Log(string.Format(FormStart.GetMessageText("msgMatchFoundSearchCriterias"), FormatTrack(track)), true);
                                bMatchFound = true;
                                trackURIs.Add(track.Uri);
                                trackIDs.Add(track.Id);
                                break;
                            }
                        }
                    }
                    // Duration pass: only candidates whose whole-second durations differ by at
                    // most DurationDelta qualify. The one closest to the library track wins.
                    if (!bMatchFound &&
                        exportOptions.CompareDurationDelta)
                    {
                        FullTrack selectedTrack = null;
                        // Starts one above the allowed delta so that the first qualifying
                        // candidate is always taken.
                        long lengthDifference = exportOptions.DurationDelta + 1;
                        // A missing TotalTime counts as 0, so only candidates whose whole-second
                        // length is within the delta of 0 can match.
                        long trackLength = playlistTrackRow.IsTotalTimeNull() ? 0 : playlistTrackRow.TotalTime;
                        string message = string.Empty;
                        // Two passes over the same candidates: the first requires an album match
                        // when an album is known, the second ignores the album. The selection
                        // carries over between passes, so the second pass replaces it only with a
                        // strictly closer duration.
                        bool bTry1 = true;
                        List<bool> bTries = new List<bool> {
                            bTry1,
                            !bTry1
                        };

                        foreach (bool bTry1Value in bTries)
                        {
                            //First try with matching album, than without
                            foreach (FullTrack track in tracks)
                            {
                                string compareArtistString = string.Join(", ", track.Artists.Select(a => CleanSearchString(a.Name)).ToList());
                                string compareAlbumString = CleanSearchString(track.Album.Name);
                                string compareTrackString = CleanSearchString(track.Name).ToUpper();
                                // For example, with a delta of 2000, a library length of 215400
                                // and a candidate of 216900 are floored to 215000 and 216000 and
                                // qualify. The raw difference of 1500 is then used for ranking.
                                if ((!bTry1Value || string.IsNullOrEmpty(album) || CompareAlbum(album, compareAlbumString)) &&
                                    CompareArtists(artist, compareArtistString) &&
                                    CompareTrackNames(compareTrackString, trackName) &&
                                    AreTimeSpansSimilar(track.DurationMs, trackLength, exportOptions.DurationDelta))
                                {
                                    // Ties keep the earlier candidate because the comparison is
                                    // strictly less than.
                                    if (selectedTrack == null ||
                                        GetTimeSpansDifference(track.DurationMs, trackLength) < lengthDifference)
                                    {
                                        message = string.Empty;
                                        selectedTrack = track;
                                        lengthDifference = GetTimeSpansDifference(track.DurationMs, trackLength);
                                        if (compareArtistString.ToUpper() != artist.ToUpper())
                                        {
                                            message = string.Format(FormStart.GetMessageText("msgAssumingSameArtists"), artist, compareArtistString);
                                        }
                                        if (!string.IsNullOrEmpty(album) &&
                                            compareAlbumString.ToUpper() != album.ToUpper())
                                        {
                                            if (!string.IsNullOrEmpty(message))
                                            {
                                                message += Environment.NewLine;
                                            }
                                            message += string.Format(FormStart.GetMessageText("msgAssumingSameAlbums"), album, compareAlbumString);
                                        }
                                    }
                                }
                            }
                        }
                        // Soft pass: symbols are removed and either title may be a prefix of the
                        // other, so "HELLO (REMIX)" can match "HELLO". The assumed-same-track note
                        // is always logged.
                        if (selectedTrack == null)
                        {
                            // Still not found. Try again with less criteria
                            Log(FormStart.GetMessageText("msgNotFoundTryAgainWithSoftCompare"));
                            foreach (bool bTry1Value in bTries)
                            {
                                //First try with matching album, than without
                                foreach (FullTrack track in tracks)
                                {
                                    string compareArtistString = string.Join(", ", track.Artists.Select(a => CleanSearchString(a.Name)).ToList());
                                    string compareAlbumString = CleanSearchString(track.Album.Name);
                                    string compareTrackString = CleanSearchString(track.Name).ToUpper();
                                    if ((!bTry1Value || string.IsNullOrEmpty(album) || CompareAlbum(album, compareAlbumString)) &&
                                        CompareArtists(artist, compareArtistString) &&
                                        CompareTrackNames(compareTrackString, trackName, true) &&
                                        AreTimeSpansSimilar(track.DurationMs, trackLength, exportOptions.DurationDelta))
                                    {
                                        if (selectedTrack == null ||
                                            GetTimeSpansDifference(track.DurationMs, trackLength) < lengthDifference)
                                        {
                                            selectedTrack = track;
                                            lengthDifference = GetTimeSpansDifference(track.DurationMs, trackLength);
                                            message = string.Format(FormStart.GetMessageText("msgAssumingSameTrack"), trackName, track.Name);
                                            if (compareArtistString.ToUpper() != artist.ToUpper())
                                            {
                                                message += Environment.NewLine + string.Format(FormStart.GetMessageText("msgAssumingSameArtists"), artist, compareArtistString);
                                            }
                                            if (!string.IsNullOrEmpty(album) &&
                                                compareAlbumString.ToUpper() != album.ToUpper())
                                            {
                                                if (!string.IsNullOrEmpty(message))
                                                {
                                                    message += Environment.NewLine;
                                                }
                                                message += string.Format(FormStart.GetMessageText("msgAssumingSameAlbums"), album, compareAlbumString);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Any assumptions found along the way are logged before the match and both
                        // durations.
                        if (selectedTrack != null)
                        {
                            if (!string.IsNullOrEmpty(message))
                            {
                                Log(message);
                            }
                            Log(string.Format(FormStart.GetMessageText("msgMatchFoundDurations"),
                                Func.FormatTimeSpan(trackLength),
                                Func.FormatTimeSpan(selectedTrack.DurationMs),
                                FormatTrack(selectedTrack)),
                                true);
                            bMatchFound = true;
                            trackURIs.Add(selectedTrack.Uri);
                            trackIDs.Add(selectedTrack.Id);
                        }
                    }
                    // With no match after all passes, the search dialog opens or the track is
                    // skipped, depending on ActionIfMultipleFound.
                    if (!bMatchFound)
                    {
                        if (exportOptions.ActionIfMultipleFound == TrackAction.SearchWithMatchOverview)
                        {
                            Log(FormStart.GetMessageText(exportOptions.CompareDurationDelta ? "msgNoMatchFoundWithinDelta" : "msgNoMatchFound"));
                            using (FormSpotifySearch form = new FormSpotifySearch(m_formStart, this, artist, album, trackName, playlistTrackRow, playlist))
                            {
                                while (m_pauseWorker)
                                {
                                    Thread.Sleep(500);
                                }
                                if (m_worker.CancellationPending)
                                {
                                    return null;
                                }
                                else
                                {
                                    if (form.ShowDialog(m_formStart) == DialogResultType.OK)
                                    {
                                        rememberAction = form.RememberAction;
                                        if (form.SelectedTrackRows.Count > 0)
                                        {
                                            foreach (DataSetiTunesLibrary.TracksRow trackRow in form.SelectedTrackRows)
                                            {
                                                Log(string.Format(FormStart.GetMessageText("msgTrackManuallyAdded"), FormatTrackRow(trackRow)));
                                                trackURIs.Add(trackRow.SpotifyURI);
                                                trackIDs.Add(trackRow.SpotifyID);
                                            }
                                        }
                                        LogAddSeperator();
                                    }
                                    else
                                    {
                                        return null;
                                    }
                                }
                            }
                        }
                        else
                        {
                            Log(FormStart.GetMessageText(exportOptions.CompareDurationDelta ? "msgNoMatchFoundWithinDeltaSkipping" : "msgNoMatchFoundSkipping"), true);
                        }
                    }
                }
            }

            // Empty when nothing was chosen, which the caller treats as a skipped track.
            return trackURIs;
        }

        /// <summary>
        /// Runs only while the current results are empty. For each separator found after position
        /// 0, the artist is split into two quoted terms, and a search is tried in that order and
        /// then in reverse. Returns the first non-empty result, the original result on an API
        /// error, or null when the user cancels.
        /// </summary>
        private SearchItem SearchTrackForMultipleArtists(SearchItem item, string artist, string album, string trackName, ref string searchString)
        {
            string origArtist = artist;
            SearchItem origItem = item;
            foreach (string s in ARTISTS_SEPARATORS)
            {
                if (item.Tracks.Items.Count > 0)
                {
                    break;
                }
                // The artist has already been joined by an earlier split, so later separators are
                // searched in the joined string.
                int pos = artist.ToLower().IndexOf(s);
                if (pos > 0)
                {
                    List<string> separatedArtists = new List<string>() { artist.Substring(0, pos), artist.Substring(pos + s.Length) };
                    // Joining with two quote characters closes the artist value and opens a new
                    // quoted term. For example, "A and B" becomes the query part artist:"A""B".
                    artist = string.Join("\"\"", separatedArtists);
                    Log(FormStart.GetMessageText("msgNotFoundTryAgain"));
                    if (!string.IsNullOrEmpty(album))
                    {
                        Log(string.Format(FormStart.GetMessageText("msgSearching"), string.Format(FormStart.GetMessageText("msgArtistTrackAlbum"), origArtist, trackName, album)));
                    }
                    else
                    {
                        Log(string.Format(FormStart.GetMessageText("msgSearching"), string.Format(FormStart.GetMessageText("msgArtistTrack"), origArtist, trackName)));
                    }
                    searchString = BuildSearchString(artist, album, trackName, null);
                    Log(string.Format(FormStart.GetMessageText("msgSearchString"), searchString));
                    item = SearchTrack(searchString, MAX_GET_SEARCH_RESULTS);
                    if (item == null)
                    {
                        return null;
                    }
                    if (item.HasError())
                    {
                        Log(item.Error);
                        // An API error ends the attempts and hands back the original empty result,
                        // so the caller goes on to its next fallback.
                        return origItem;
                    }
                    if (item.Tracks.Items.Count == 0)
                    {
                        Log(FormStart.GetMessageText("msgNotFoundTryAgainWithArtistsReversed"));
                        // Reversing swaps the two parts, so the second attempt searches "B" as the
                        // artist term and "A" as free text.
                        separatedArtists.Reverse();
                        artist = string.Join("\"\"", separatedArtists);
                        searchString = BuildSearchString(artist, album, trackName, null);
                        Log(string.Format(FormStart.GetMessageText("msgSearchString"), searchString));
                        item = SearchTrack(searchString, MAX_GET_SEARCH_RESULTS);
                        if (item == null)
                        {
                            return null;
                        }
                        if (item.HasError())
                        {
                            Log(item.Error);
                            return origItem;
                        }
                    }
                }
            }
            return item;
        }

        /// <summary>
        /// Formats a found track as its artist names joined by commas, its title and, when present,
        /// its album, then its URI, using the localized message format.
        /// </summary>
        private string FormatTrack(FullTrack track)
        {
            string retval;
            string artistNames = string.Empty;
            if (track.Artists != null)
            {
                foreach (SimpleArtist artist in track.Artists)
                {
                    artistNames += artist.Name + ", ";
                }
            }
            if (track.Album != null &&
                !string.IsNullOrWhiteSpace(track.Album.Name))
            {
                retval = string.Format(FormStart.GetMessageText("msgArtistTrackAlbum"),
                    artistNames.TrimEnd(',', ' '),
                    track.Name,
                    track.Album.Name);
            }
            else
            {
                retval = string.Format(FormStart.GetMessageText("msgArtistTrack"),
                    artistNames.TrimEnd(',', ' '),
                    track.Name);
            }
            retval += ", " + track.Uri;
            return retval;
        }

        /// <summary>
        /// Same format as FormatTrack for a library row chosen in the dialog. Indexed access is
        /// used for Artist, Name and Album so that null values format as empty text.
        /// </summary>
        private string FormatTrackRow(DataSetiTunesLibrary.TracksRow trackRow)
        {
            string retval;
            if (!string.IsNullOrWhiteSpace(trackRow["Album"].ToString()))
            {
                retval = string.Format(FormStart.GetMessageText("msgArtistTrackAlbum"),
                    trackRow["Artist"],
                    trackRow["Name"],
                    trackRow.Album);
            }
            else
            {
                retval = string.Format(FormStart.GetMessageText("msgArtistTrack"),
                    trackRow["Artist"],
                    trackRow["Name"]);
            }
            retval += ", " + trackRow.SpotifyURI;
            return retval;
        }

        /// <summary>
        /// Normalizes names on both the query and the result side so that the comparisons see the
        /// same form. The text must not be null.
        /// </summary>
        private string CleanSearchString(string text)
        {
            return text.Replace(" & ", " and ").
                Replace("#", "*").
                Replace("'", "").
                Replace("\"", "").
                Replace(" - ", " ");
        }

        /// <summary>
        /// Both values are floored to whole seconds before they are compared. For example, 215900
        /// and 214100 become 215000 and 214000, a difference of 1000.
        /// </summary>
        private bool AreTimeSpansSimilar(long milliseconds1, long milliseconds2, int millisecondsAllowedToDiffer)
        {
            milliseconds1 = (long)Math.Floor((decimal)milliseconds1 / 1000) * 1000;
            milliseconds2 = (long)Math.Floor((decimal)milliseconds2 / 1000) * 1000;
            return GetTimeSpansDifference(milliseconds1, milliseconds2) <= millisecondsAllowedToDiffer;
        }

        /// <summary>
        /// Absolute difference in milliseconds, on the raw values and not on whole seconds.
        /// </summary>
        private long GetTimeSpansDifference(long milliseconds1, long milliseconds2)
        {
            return Math.Abs(milliseconds1 - milliseconds2);
        }

        /// <summary>
        /// The Log overloads and LogAddSeperator pass straight through to FormStart, which owns the
        /// log text that is later written to the file.
        /// </summary>
        public void Log(string searchString, SpotifyAPI.Web.Models.Error error)
        {
            m_formStart.Log(searchString, error);
        }

        public void Log(SpotifyAPI.Web.Models.Error error)
        {
            m_formStart.Log(error);
        }

        public void Log(string text)
        {
            m_formStart.Log(text);
        }
        
        public void LogAddSeperator()
        {
            m_formStart.LogAddSeperator();
        }

        public void Log(string text, bool addSeperator)
        {
            m_formStart.Log(text, addSeperator);
        }

        /// <summary>
        /// A remembered skip goes into the persistent data and is saved with the mappings.
        /// Otherwise it lasts only for the current export. An existing row for the artist is left
        /// unchanged, and a blank playlist is stored as null.
        /// </summary>
        public void AddArtistToSkip(string playlist, string artist, bool rememberAction)
        {
            if (rememberAction)
            {
                if (m_dataSetData.ArtistsToSkip.FindByArtist(artist) == null)
                {
                    m_dataSetData.ArtistsToSkip.AddArtistsToSkipRow(
                        artist,
                        string.IsNullOrWhiteSpace(playlist) ? null : playlist,
                        DateTime.Now);
                }
            }
            else
            {
                if (m_dataSetDataTemp.ArtistsToSkip.FindByArtist(artist) == null)
                {
                    m_dataSetDataTemp.ArtistsToSkip.AddArtistsToSkipRow(
                        artist,
                        string.IsNullOrWhiteSpace(playlist) ? null : playlist,
                        DateTime.Now);
                }
            }
        }

        /// <summary>
        /// Same split between persistent and session-only storage as AddArtistToSkip, keyed by the
        /// artist and album pair.
        /// </summary>
        public void AddAlbumToSkip(string playlist, string album, string artist, bool rememberAction)
        {
            if (rememberAction)
            {
                if (m_dataSetData.AlbumsToSkip.FindByArtistAlbum(artist, album) == null)
                {
                    m_dataSetData.AlbumsToSkip.AddAlbumsToSkipRow(
                        artist,
                        album,
                        string.IsNullOrWhiteSpace(playlist) ? null : playlist,
                        DateTime.Now);
                }
            }
            else
            {
                if (m_dataSetDataTemp.AlbumsToSkip.FindByArtistAlbum(artist, album) == null)
                {
                    m_dataSetDataTemp.AlbumsToSkip.AddAlbumsToSkipRow(
                        artist,
                        album,
                        string.IsNullOrWhiteSpace(playlist) ? null : playlist,
                        DateTime.Now);
                }
            }
        }

        /// <summary>
        /// Artist aliases are stored under the key of the artist with an empty album, which
        /// FindTrackURI looks up. An existing row only gets its ArtistAlias replaced, and a new row
        /// leaves both album columns empty.
        /// </summary>
        public void AddArtistAlias(string playlist, string artist, string artistAlias)
        {
            DataSetData.ArtistAlbumAliasRow artistAlbumRow = m_dataSetData.ArtistAlbumAlias.FindByArtistAlbum(artist, string.Empty);
            if (artistAlbumRow != null)
            {
                artistAlbumRow.ArtistAlias = artistAlias;
            }
            else
            {
                m_dataSetData.ArtistAlbumAlias.AddArtistAlbumAliasRow(
                    artist,
                    artistAlias,
                    string.Empty,
                    string.Empty,
                    string.IsNullOrWhiteSpace(playlist) ? null : playlist,
                    DateTime.Now);
            }
            Log(string.Format(FormStart.GetMessageText("msgArtistAliasCreated"), artist, artistAlias));
        }

        /// <summary>
        /// Album aliases are keyed by the artist and album pair. An existing row only gets its
        /// AlbumAlias replaced, and a new row has an empty artist alias.
        /// </summary>
        public void AddAlbumAlias(string playlist, string artist, string album, string albumAlias)
        {
            DataSetData.ArtistAlbumAliasRow artistAlbumRow = m_dataSetData.ArtistAlbumAlias.FindByArtistAlbum(artist, album);
            if (artistAlbumRow != null)
            {
                artistAlbumRow.AlbumAlias = albumAlias;
            }
            else
            {
                m_dataSetData.ArtistAlbumAlias.AddArtistAlbumAliasRow(
                    artist,
                    string.Empty,
                    album,
                    albumAlias,
                    string.IsNullOrWhiteSpace(playlist) ? null : playlist,
                    DateTime.Now);
            }
            Log(string.Format(FormStart.GetMessageText("msgAlbumAliasCreated"), artist, album, albumAlias));
        }

        /// <summary>
        /// Searches Spotify for tracks matching the search string.
        /// </summary>
        /// <param name="searchString">The item name to search for.</param>
        public SearchItem SearchTrack(string searchString, int limit = MAX_GET_SEARCH_RESULTS, int offset = 0)
        {
            // On failure the session is dropped and logon runs again, and the search is retried
            // recursively. Repeated failures on the same string are counted until the user is
            // asked. Returns null only when the user cancels that prompt.
            try
            {
                CheckTokenTimeout();
                return m_spotify.SearchItems(searchString, SearchType.Track, limit, offset, FROM_TOKEN);
            }
            catch (Exception ex)
            {
                string msg;
                try
                {
                    // The first failure on a new string sets the counter to 0, and each repeat
                    // adds one. When a failure finds the counter already at 10, the exception goes
                    // to the inner catch, which prompts the user.
                    if (searchString == m_lastErrorSearchString)
                    {
                        if (m_lastErrorCount == MAX_RETRIES)
                        {
                            // The rethrow lands in the catch below. After OK the counter stays at
                            // 10, so the next failure prompts again at once.
                            throw ex;
                        }
                        m_lastErrorCount++;
                    }
                    else
                    {
                        m_lastErrorSearchString = searchString;
                        m_lastErrorCount = 0;
                    }

                    // The message collects the whole chain of inner exceptions, one per line.
                    msg = ex.Message;
                    while (ex.InnerException != null)
                    {
                        ex = ex.InnerException;
                        msg += Environment.NewLine + ex.Message;
                    }
                    msg += Environment.NewLine + string.Format(FormStart.GetMessageText("msgRetrying"), ++m_retryCount);
                    LogAddSeperator();
                    Log(msg, true);

                    // Sometimes the Spotify token is not accepted (when the token has expired or when running for a very long time)
                    m_spotify = null;
                    Logon();
                    // The recursive call runs through CheckTokenTimeout with the fresh session. If
                    // logon failed, m_spotify is null and the call fails again into this counting
                    // path.
                    return SearchTrack(searchString, limit, offset);
                }
                catch (Exception ex2)
                {
                    msg = ex2.Message;
                    while (ex2.InnerException != null)
                    {
                        ex2 = ex2.InnerException;
                        msg += Environment.NewLine + ex2.Message;
                    }
                    if (iMessageBox.ShowOKCancel(msg) == DialogResultType.OK)
                    {
                        return SearchTrack(searchString, limit, offset);
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// Fetches a single track by ID after making sure a valid session exists.
        /// </summary>
        public FullTrack GetTrack(string trackID)
        {
            CheckTokenTimeout();
            return m_spotify.GetTrack(trackID, "");
        }

        /// <summary>
        /// Replaces a missing or expired session by logging on again before playlist, library and
        /// search calls. If logon fails, m_spotify stays null.
        /// </summary>
        private void CheckTokenTimeout()
        {
            if (m_spotify == null ||
                m_spotify.Token == null ||
                m_spotify.Token.IsExpired())
            {                
                LogAddSeperator();
                Log(FormStart.GetMessageText("msgAccessTokenExpired"));
                // Sometimes the Spotify token is not accepted (when the token has expired or when running for a very long time)
                m_spotify = null;
                Logon();
            }
        }

        /// <summary>
        /// Collects all of the user's playlists page by page, 50 at a time. An API error stops
        /// paging and keeps what was already collected.
        /// </summary>
        private List<SimplePlaylist> GetPlaylists()
        {
            int offset = 0;
            List<SimplePlaylist> playlists = new List<SimplePlaylist>();

            Paging<SimplePlaylist> items;
            do
            {
                CheckTokenTimeout();
                items = m_spotify.GetUserPlaylists(m_profile.Id, MAX_GET_SEARCH_RESULTS, offset);
                if (items.HasError())
                {
                    Log(items.Error);
                    break;
                }
                playlists.AddRange(items.Items);
                offset += MAX_GET_SEARCH_RESULTS;
            } while (items.HasNextPage());

            return playlists;
        }

        /// <summary>
        /// Returns an empty string when no playlist has the name.
        /// </summary>
        private string FindPlaylistID(string name)
        {
            // https://developer.spotify.com/web-api/get-list-users-playlists/
            string playlistID = "";
            SimplePlaylist playlist = FindPlaylist(name);
            if (playlist != null)
            {
                playlistID = playlist.Id;
            }
            return playlistID;
        }

        /// <summary>
        /// Matching is exact and case-sensitive, and the first playlist with that name wins. The
        /// user's playlists are fetched on the first lookup of each export and reused afterwards.
        /// </summary>
        private SimplePlaylist FindPlaylist(string name)
        {
            // https://developer.spotify.com/web-api/get-list-users-playlists/
            Log(string.Format(FormStart.GetMessageText("msgLookingForPlaylist"), name));
            SimplePlaylist foundPlaylist = null;
            if (m_playlists == null)
            {
                m_playlists = GetPlaylists();
            }
            foreach (SimplePlaylist playlist in m_playlists)
            {
                if (playlist.Name == name)
                {
                    foundPlaylist = playlist;
                    break;
                }
            }
            Log(foundPlaylist != null ?
                string.Format(FormStart.GetMessageText("msgPlaylistFound"), foundPlaylist.Id) :
                string.Format(FormStart.GetMessageText("msgPlaylistNotFound"), name));
            return foundPlaylist;
        }

        private List<string> GetTrackURIsFromPlaylist(string playlistID, string playlistName)
        {
            // https://developer.spotify.com/web-api/get-users-playlists/
            Log(string.Format(FormStart.GetMessageText("msgGettingPlaylistTracks"), playlistName));
            int offset = 0;
            List<string> trackURIs = new List<string>();
            Paging<PlaylistTrack> items = new Paging<PlaylistTrack>();
            do
            {
                CheckTokenTimeout();
                // Reads the playlist 100 tracks per page. Paging ends when there is no next page
                // or after an error.
                items = m_spotify.GetPlaylistTracks(m_profile.Id, playlistID, "", MAX_GET_PLAYLIST_TRACKS, offset, "");
                if (items.HasError())
                {
                    Log(items.Error);
                    break;
                }
                // Only URIs are kept. Duplicates are kept too, so the append step removes one URI
                // per track already present.
                foreach (var i in items.Items)
                {
                    trackURIs.Add(i.Track.Uri);
                }
                offset += MAX_GET_PLAYLIST_TRACKS;
            } while (items.HasNextPage());

            Log(string.Format(FormStart.GetMessageText("msgTracksFound"), trackURIs.Count), true);

            return trackURIs;
        }

        /// <summary>
        /// The key must be built the same way ExportToSpotify builds new rows: indexed Artist and
        /// Album values as text, and the duration as time of day, or zero when null.
        /// </summary>
        private DataSetData.SearchResultsRow FindSearchListRow(DataSetiTunesLibrary.PlaylistTracksRow playlistTrackRow)
        {
            return m_dataSetData.SearchResults.FindByNameArtistAlbumDuration(
                playlistTrackRow.Name,
                playlistTrackRow["Artist"].ToString(),
                playlistTrackRow["Album"].ToString(),
                playlistTrackRow.IsDurationNull() ?
                    TimeSpan.Zero :
                    playlistTrackRow.Duration.TimeOfDay);
        }

        /// <summary>
        /// Builds a detached playlist-track row from a remembered mapping, for use by callers
        /// outside the export. Its Location is copied from the first library track with the same
        /// name, artist and album.
        /// </summary>
        public DataSetiTunesLibrary.PlaylistTracksRow GetPlaylistTrackRowFromSearchResultRow(DataSetData.SearchResultsRow searchResultsRow)
        {
            DataSetiTunesLibrary.PlaylistTracksRow retval = null;
            if (searchResultsRow != null)
            {
                retval = m_dataSetiTunesLibrary.PlaylistTracks.NewPlaylistTracksRow();
                retval.Name = searchResultsRow.Name;
                retval["Artist"] = searchResultsRow["Artist"];
                retval["Album"] = searchResultsRow["Album"];
                // A zero duration means none was recorded, so Duration stays null on the new row.
                if (searchResultsRow.Duration != TimeSpan.Zero)
                {
                    retval.Duration = DateTime.Today.Add(searchResultsRow.Duration);
                }

                // Single quotes are doubled for the DataTable filter syntax. An empty artist or
                // album matches library rows where that column is null.
                string filter = string.Format("Name = '{0}'", searchResultsRow.Name.Replace("'", "''"));
                if (searchResultsRow.Artist.Length == 0)
                {
                    filter += " and Artist is null";
                }
                else
                {
                    filter += string.Format(" and Artist = '{0}'", searchResultsRow.Artist.ToString().Replace("'", "''"));
                }
                if (searchResultsRow.Album.Length == 0)
                {
                    filter += " and Album is null";
                }
                else
                {
                    filter += string.Format(" and Album = '{0}'", searchResultsRow.Album.ToString().Replace("'", "''"));
                }
                // If no library track matches, Location stays unset.
                DataSetiTunesLibrary.TracksRow[] trackRows =
                    (DataSetiTunesLibrary.TracksRow[])m_dataSetiTunesLibrary.Tracks.Select(filter);
                if (trackRows.Length > 0)
                {
                    retval.Location = trackRows[0].Location;
                }
            }
            return retval;
        }

        /// <summary>
        /// Uppercases both sides and removes every "THE ". They match when either string contains
        /// the other, and an empty side matches anything. If they do not match and the second side
        /// is a list like "A, B", only its first artist is compared again.
        /// </summary>
        private bool CompareArtists(string artist1, string artist2)
        {
            artist1 = artist1.ToUpper().Trim().Replace("THE ", string.Empty);
            artist2 = artist2.ToUpper().Trim().Replace("THE ", string.Empty);
            bool retval = artist1.Contains(artist2) || artist2.Contains(artist1);
            // For example, "ADELE X" against "ADELE, Y" fails on containment, then "ADELE X"
            // contains "ADELE" and the comparison succeeds.
            int pos = artist2.IndexOf(", ");
            if (!retval && pos > 0)
            {
                // Maybe the first artist is the one we're looking for
                artist2 = artist2.Substring(0, pos);
                retval = CompareArtists(artist1, artist2);
            }
            return retval;
        }

        /// <summary>
        /// Compares uppercased album names after cutting each one at the first of these characters,
        /// applied in turn. "ABBEY ROAD (REMASTERED)" and "ABBEY ROAD" then compare as equal.
        /// </summary>
        private bool CompareAlbum(string album1, string album2)
        {
            string[] chars = new string[] { "-", "(", "[", "{", ":" };
            album1 = album1.ToUpper().Trim();
            album2 = album2.ToUpper().Trim();
            foreach (string c in chars)
            {
                if (album1.Contains(c))
                {
                    album1 = album1.Substring(0, album1.IndexOf(c)).Trim();
                }
                if (album2.Contains(c))
                {
                    album2 = album2.Substring(0, album2.IndexOf(c)).Trim();
                }
            }
            return album1 == album2;
        }

        /// <summary>
        /// Apostrophes and case are ignored. Strict mode needs equal names, while soft mode drops
        /// all non-letter, non-digit characters and accepts either name as a prefix of the other.
        /// </summary>
        private bool CompareTrackNames(string name1, string name2, bool useSoftCompare = false)
        {
            name1 = name1.ToUpper().Replace("'", "").Trim();
            name2 = name2.ToUpper().Replace("'", "").Trim();
            if (useSoftCompare)
            {
                name1 = RemoveAllSymbols(name1);
                name2 = RemoveAllSymbols(name2);
                return name1.StartsWith(name2) || name2.StartsWith(name1);
            }
            else
            {
                return name1 == name2;
            }
        }

        /// <summary>
        /// Keeps only letters and digits, including non-Latin ones, so "HELLO, WORLD!" becomes
        /// "HELLOWORLD".
        /// </summary>
        private string RemoveAllSymbols(string text)
        {
            string retval = string.Empty;
            foreach (char c in text)
            {
                if (char.IsLetter(c) || char.IsNumber(c))
                {
                    retval += c;
                }
            }
            return retval;
        }

        /// <summary>
        /// Takes the part after the last colon, so "spotify:track:abc" gives "abc". Text without a
        /// colon gives an empty string.
        /// </summary>
        private string GetIdFromUri(string uri)
        {
            string retval = string.Empty;
            if (uri.Contains(':'))
            {
                retval = uri.Substring(uri.LastIndexOf(':') + 1);
            }
            return retval;
        }

        /// <summary>
        /// Play a track through Spotify. 
        /// </summary>
        public ErrorResponse Play(string uri)
        {
            // Starts playback of the single URI on the active device. A 404 error opens the track
            // in the web player in the browser and is reported to the caller as success, while
            // other errors are shown to the user.
            ErrorResponse errorResponse = Spotify.ResumePlayback("", "", new List<string> { uri });
            if (errorResponse.HasError())
            {
                if (errorResponse.Error.Status == 404)
                {
                    // Premium account needed, open web player
                    Process.Start(string.Format(WEBPLAYER_URL, GetIdFromUri(uri)));
                    // A fresh ErrorResponse carries no error, so callers treat the fallback as a
                    // success.
                    errorResponse = new ErrorResponse();
                }
                else
                {
                    iMessageBox.ShowError(errorResponse.Error);
                }
            }

            return errorResponse;
        }

        /// <summary>
        /// Pauses Spotify playback.
        /// </summary>
        public ErrorResponse PausePlayback()
        {
            // Pauses playback on the active device and returns the API response unchanged.
            return Spotify.PausePlayback("");
        }

        public void CancelExport()
        {
            // Requests cancellation of the worker stored by ExportToSpotify. Clearing the pause
            // flag lets a paused loop wake up and see the cancellation.
            m_worker.CancelAsync();
            m_pauseWorker = false;
        }

        public void PauseExport()
        {
            // Takes effect at the next track or before the next search dialog, where the worker
            // polls the flag.
            m_pauseWorker = true;
        }

        public void ResumeExport()
        {
            m_pauseWorker = false;
        }

        /// <summary>
        /// Rating 0 qualifies every track, and 6 qualifies only loved tracks. Values from 1 to 5
        /// need a stored rating of at least the value times 20, so 4 requires 80, and a missing
        /// rating counts as 0.
        /// </summary>
        private bool QualifiesToBeSavedToMyMusic(DataSetiTunesLibrary.PlaylistTracksRow row, int rating)
        {
            if (rating == 0)
            {
                return true;
            }
            else if (rating == 6)
            {
                return !row.IsLovedNull() && row.Loved;
            }
            else
            {
                return (row.IsRatingNull() ? 0 : row.Rating) >= rating * 20;
            }
        }
    }
}
