/*
 * Dialog where the user finds the Spotify track that matches one iTunes playlist track, or picks a
 * replacement for an existing search result. Searches fill a private DataSetiTunesLibrary Tracks
 * table page by page through CSpotifyHelper. When nothing is found, the search is retried with the
 * artist text split at known separators. The iTunes artist, album and duration captured in the
 * constructor drive both the preselection of the closest-length row and the alias buttons. Skip
 * and alias choices are written to CSpotifyHelper before responding. Added rows are left in
 * SelectedTrackRows, and the Remember box in RememberAction, for the caller to read after the
 * response.
 */
using iTunes2Spotify.Base;
using iTunes2Spotify.Base.Data;
using iTunes2Spotify.Controls;
using SpotifyAPI.Web.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static iTunes2Spotify.Base.Data.DataSetiTunesLibrary;
using Gtk;

namespace iTunes2Spotify
{
    public partial class FormSpotifySearch : iForm
    {
        /// <summary>
        /// Constructor for re-choosing the track of an existing search result. A null row turns
        /// into empty search fields and an empty playlist name. The dialog is then switched to a
        /// single-choice mode: Add, both skip buttons and the Remember box are hidden, Use is
        /// shown, and Cancel is relabelled as Close.
        /// </summary>
        public FormSpotifySearch(FormStart formStart, CSpotifyHelper spotifyHelper, DataSetData.SearchResultsRow searchResultsRow)
            : this(formStart, spotifyHelper, searchResultsRow != null ? searchResultsRow["Artist"].ToString() : string.Empty, searchResultsRow != null ? searchResultsRow["Album"].ToString() : string.Empty, searchResultsRow != null ? searchResultsRow.Name : string.Empty, spotifyHelper.GetPlaylistTrackRowFromSearchResultRow(searchResultsRow), searchResultsRow == null || searchResultsRow.IsPlaylistNull() ? string.Empty : searchResultsRow.Playlist)
        {
            m_searchResultsRow = searchResultsRow;
            // The chained constructor has already run Build and all its setup, so these changes
            // override the normal multi-track layout.
            ctrlBtnAdd.Visible = ctrlBtnSkipAlbum.Visible = ctrlBtnSkipArtist.Visible = ctrlCheckRemember.Visible = false;
            ctrlBtnUse.Visible = true;

            ctrlBtnCancel.Label = ControlHelper.GetMessageText("FormSpotifySearch_ctrlGBAction_ctrlBtnClose");

            // Replaces the Multiple selection mode set in the chained constructor, so only one row
            // can be picked here.
            ctrlDataGridViewTracks.SelectionMode = SelectionMode.Single;
        }

        private CSpotifyHelper m_spotifyHelper = null;
        private FormStart m_formStart = null;
        private DataSetData.SearchResultsRow m_searchResultsRow = null;
        private MiniPlayer ctrlMiniPlayer;
        private Frame ctrlGBiTunesTrack;
        private VBox ctrlVBoxiTunesTrack;
        private Entry ctrliTunes;
        private Label lblGBiTunesTrack;
        private HBox ctrlHBoxSpotify;
        private Frame ctrlGBSpotify;
        private VBox ctrlVBoxSpotify;
        private HBox ctrlHBoxArtist;
        private Label lblArtist;
        private Entry ctrlArtist;
        private HBox ctrlHBoxTrack;
        private Label lblTrackName;
        private Entry ctrlTrackName;
        private HBox ctrlHBoxAlbum;
        private Label lblAlbum;
        private Entry ctrlAlbum;
        private HBox ctrlHBoxAnything;
        private Label lblAnything;
        private Entry ctrlAnything;
        private Button ctrlBtnSearch;
        private SpinButton ctrlMaxResults;
        private Label lblMaxResults;
        private InfoLabel lblSearchInfo;
        private ScrolledWindow GtkScrolledWindow;
        private iDataGridView ctrlDataGridViewTracks;
        private HBox ctrlHBoxPlayback;
        private Label lblPlayback;
        private Button ctrlBtnStop;
        private Label lblGBSpotify;
        private Frame ctrlGBAction;
        private VBox ctrlVBoxAction;
        private Button ctrlBtnAdd;
        private Button ctrlBtnUse;
        private Button ctrlBtnSkipTrack;
        private Button ctrlBtnSkipAlbum;
        private Button ctrlBtnSkipArtist;
        private CheckButton ctrlCheckRemember;
        private Label lblSpacer;
        private Button ctrlBtnArtistAlias;
        private Button ctrlBtnAlbumAlias;
        private Label lblGBAction;
        private Button ctrlBtnCancel;

        private string m_iTunesArtist = string.Empty;
        private string m_iTunesAlbum = string.Empty;
        private DataSetiTunesLibrary m_dataSetiTunesLibrary = new DataSetiTunesLibrary();
        private TimeSpan m_iTunesTrackDuration = TimeSpan.Zero;
        /// <summary>
        /// Static, so the Remember choice is shared by every instance and carries over to the next
        /// dialog opened in the same process.
        /// </summary>
        public static bool m_CheckRememberValue = true;
        private string m_playlist = string.Empty;
        /// <summary>
        /// Filled only by Add; the caller reads it through SelectedTrackRows after the dialog
        /// responds.
        /// </summary>
        private List<TracksRow> m_selectedTrackRows = new List<TracksRow>();

        public FormSpotifySearch(FormStart formStart, CSpotifyHelper spotifyHelper, string artist, string album, string trackName, DataSetiTunesLibrary.PlaylistTracksRow playlistTracksRow, string playlist) : base()
        {
            Build();
            // Centres the text in the max-results spinner.
            ctrlMaxResults.Alignment = 0.5f;

            this.Load += FormSpotifySearch_Load;
            this.Response += new ResponseHandler(FormSpotifySearch_Response);

            // Pressing Enter in any search field, or in the spinner, runs the same search as the
            // Search button.
            ctrlArtist.Activated += ctrlBtnSearch_Click;
            ctrlTrackName.Activated += ctrlBtnSearch_Click;
            ctrlAlbum.Activated += ctrlBtnSearch_Click;
            ctrlAnything.Activated += ctrlBtnSearch_Click;
            ctrlMaxResults.Activated += ctrlBtnSearch_Click;

            m_formStart = formStart;
            m_spotifyHelper = spotifyHelper;
            m_playlist = playlist;

            ctrlMiniPlayer.Spotify = m_spotifyHelper.Spotify;
            ctrlMiniPlayer.SelectedPlaylistTracksRow = playlistTracksRow;

            // The grid is bound to the form's own Tracks table, so every search result row is a
            // TracksRow that the casts below rely on.
            ctrlDataGridViewTracks.DataSource = m_dataSetiTunesLibrary;
            ctrlDataGridViewTracks.DataMember = m_dataSetiTunesLibrary.Tracks.TableName;
            ctrlDataGridViewTracks.SelectionMode = SelectionMode.Multiple;
            ctrlDataGridViewTracks.AutoSizeColumnsToFill = true;

            ctrlDataGridViewTracks.AddColumn(m_dataSetiTunesLibrary.Tracks.NameColumn.ToString(), null, null, null, null, false, null, 20);
            // Durations are stored as DateTime values on today's date (see
            // AddTracksRowFromFullTrack), so the HH:mm:ss format shows only the track length.
            ctrlDataGridViewTracks.AddColumn(m_dataSetiTunesLibrary.Tracks.DurationColumn.ToString(), typeof(DateTime), null, "HH:mm:ss", null, false, null, 10).SortIndicator = true;
            ctrlDataGridViewTracks.AddColumn(m_dataSetiTunesLibrary.Tracks.ArtistColumn.ToString(), null, null, null, null, false, null, 20);
            ctrlDataGridViewTracks.AddColumn(m_dataSetiTunesLibrary.Tracks.AlbumColumn.ToString(), null, null, null, null, false, null, 25);
            ctrlDataGridViewTracks.AddColumn(m_dataSetiTunesLibrary.Tracks.TrackNumberColumn.ToString(), typeof(int), null, null, null, false, null, 10);
            ctrlDataGridViewTracks.AddColumn(m_dataSetiTunesLibrary.Tracks.DiscNumberColumn.ToString(), typeof(int), null, null, null, false, null, 10);
            // Results are sorted by duration by default.
            ctrlDataGridViewTracks.SortColumnName = m_dataSetiTunesLibrary.Tracks.DurationColumn.ToString();

            this.Translate();
            // Cancel gets its own translation key, which the single-choice constructor later
            // replaces with the Close text.
            ctrlBtnCancel.TranslateControl("FormSpotifySearch_ctrlGBAction_ctrlBtnCancel");

            string separator = "  |  ";

            // Search fields are filled only from non-blank values, trimmed, so blank arguments
            // leave the fields empty.
            if (!string.IsNullOrWhiteSpace(artist))
            {
                ctrlArtist.Text = artist.Trim();
            }
            if (!string.IsNullOrWhiteSpace(trackName))
            {
                ctrlTrackName.Text = trackName.Trim();
            }
            if (!string.IsNullOrWhiteSpace(album))
            {
                ctrlAlbum.Text = album.Trim();
            }

            // Builds the read-only summary of the iTunes track, such as "Artist: X  |  Track: Y  |
            // Album: Z". It also keeps the trimmed artist, album and duration that the alias
            // buttons and the duration match compare against.
            if (playlistTracksRow != null)
            {
                if (playlistTracksRow.IsArtistNull())
                {
                    // With no iTunes artist there is nothing to skip, so Skip Artist is disabled
                    // and m_iTunesArtist stays empty, which also keeps the Artist Alias button
                    // disabled.
                    ctrlBtnSkipArtist.Sensitive = false;
                }
                else
                {
                    m_iTunesArtist = playlistTracksRow.Artist.Trim();
                    ctrliTunes.Text += $"{lblArtist.Text}: {playlistTracksRow.Artist}{separator}";
                }
                if (!playlistTracksRow.IsNameNull())
                {
                    ctrliTunes.Text += $"{lblTrackName.Text}: {playlistTracksRow.Name}{separator}";
                }
                if (playlistTracksRow.IsAlbumNull())
                {
                    ctrlBtnSkipAlbum.Sensitive = false;
                }
                else
                {
                    m_iTunesAlbum = playlistTracksRow.Album.Trim();
                    ctrliTunes.Text += $"{lblAlbum.Text}: {playlistTracksRow.Album}{separator}";
                    // The track number is shown only when an album is present, because the number
                    // only makes sense within an album.
                    if (!playlistTracksRow.IsTrackNumberNull())
                    {
                        ctrliTunes.Text += $"{ControlHelper.GetMessageText("columnHeader_TrackNumber")}: {playlistTracksRow.TrackNumber}{separator}";
                    }
                }
                if (!playlistTracksRow.IsDurationNull())
                {
                    // TimeOfDay turns the stored DateTime back into a track length; it stays zero
                    // when the duration is missing, and zero turns off the duration-based
                    // preselection.
                    m_iTunesTrackDuration = playlistTracksRow.Duration.TimeOfDay;
                    ctrliTunes.Text += $"{ControlHelper.GetMessageText("columnHeader_Duration")}: {playlistTracksRow.Duration.ToString("HH:mm:ss")}{separator}";
                }

                // Strips the separator left after the last segment.
                ctrliTunes.Text = ctrliTunes.Text.TrimEnd(' ', '|');
            }

            // The saved value is set before the Toggled handler is attached, so this assignment
            // does not write back to the static field.
            ctrlCheckRemember.Active = m_CheckRememberValue;
            ctrlCheckRemember.Toggled += ctrlCheckRemember_CheckedChanged;

            CSettings.RegisterControl(this);
            // The spinner is registered on its own as well as with the whole form before stored
            // settings are applied.
            CSettings.RegisterControl(ctrlMaxResults);
            CSettings.ApplySettingsToControls(this);
        }

        public override void Dispose()
        {
            // The mini player is disposed first, then the dialog itself.
            ctrlMiniPlayer.Dispose();
            base.Dispose();
        }

        public List<TracksRow> SelectedTrackRows
        {
            get
            {
                return m_selectedTrackRows;
            }
        }

        public bool RememberAction
        {
            get
            {
                // Reads the check box live, so the value reflects its state at the moment the
                // caller asks.
                return ctrlCheckRemember.Active;
            }
        }

        #region eventHandlers

        private void FormSpotifySearch_Load(object sender, EventArgs e)
        {
            // When the result row already has a Spotify URI, its stored Spotify ID is looked up
            // directly instead of running a text search.
            if(m_searchResultsRow != null && !m_searchResultsRow.IsSpotifyURINull())
            {
                SearchByID(m_searchResultsRow.SpotifyID);
            }
            else
            {
                ctrlBtnSearch_Click(null, null);
            }
        }

        private void FormSpotifySearch_Response(object o, ResponseArgs args)
        {
            // Runs for every response, including Close, Cancel and None, so the mini player fades
            // out whenever a button answers the dialog.
            ctrlMiniPlayer.Fadeout();
        }

        private void ctrlBtnArtistAlias_Click(object sender, EventArgs e)
        {
            // Uses the single current row, not the whole multi-selection.
            TracksRow trackRow = GetCurrentTrackRow();

            if (trackRow != null)
            {
                string spotifyArtist = trackRow.Artist;

                // The prompt shows the iTunes artist against the Spotify artist of the chosen row.
                if (iMessageBox.ShowOKCancel($"{FormStart.GetMessageText("msgSetAlias")}\n\n" +
                                                    $"{string.Format(FormStart.GetMessageText("msgArtistAlias"), m_iTunesArtist, spotifyArtist)}\n\n" +
                                                    $"{FormStart.GetMessageText("msgAliasNote")}") == DialogResultType.OK)
                {
                    m_spotifyHelper.AddArtistAlias(m_playlist, m_iTunesArtist, spotifyArtist);
                }

                // The dialog answers Ok even when the alias prompt is cancelled.
                Respond(ResponseType.Ok);
            }
        }

        private void ctrlBtnAlbumAlias_Click(object sender, EventArgs e)
        {
            TracksRow trackRow = GetCurrentTrackRow();

            if (trackRow != null)
            {
                string spotifyAlbum = trackRow.Album;

                if (iMessageBox.ShowOKCancel($"{FormStart.GetMessageText("msgSetAlias")}\n\n" +
                                                    $"{string.Format(FormStart.GetMessageText("msgAlbumAlias"), m_iTunesArtist, m_iTunesAlbum, spotifyAlbum)}\n\n" +
                                                    $"{FormStart.GetMessageText("msgAliasNote")}") == DialogResultType.OK)
                {
                    // Album aliases are keyed by the iTunes artist as well as the iTunes album, so
                    // the same album title by another artist is not affected.
                    m_spotifyHelper.AddAlbumAlias(m_playlist, m_iTunesArtist, m_iTunesAlbum, spotifyAlbum);
                }

                Respond(ResponseType.Ok);
            }
        }

        private void ctrlBtnSearch_Click(object sender, EventArgs e)
        {
            // Disables the search controls during the blocking search so they cannot start a
            // second search. Application_DoEvents lets the disabled state and the wait cursor show
            // before Search blocks the UI thread.
            this.Cursor = Cursors.WaitCursor;
            ctrlBtnSearch.Sensitive = false;
            ctrlMaxResults.Sensitive = false;

            // Only Entry widgets inside the Spotify group are collected. Read-only entries are
            // skipped both times, so they keep their original state.
            List<Widget> enabledControls = ctrlGBSpotify.GetAllChildControls(new List<Type>() { typeof(Entry) });
            foreach (Entry currentControl in enabledControls)
            {
                if (currentControl.IsEditable)
                {
                    currentControl.Sensitive = false;
                }
            }
            m_formStart.Application_DoEvents();

            Search();

            foreach (Entry tempControl in enabledControls)
            {
                if (tempControl.IsEditable)
                {
                    tempControl.Sensitive = true;
                }
            }

            ctrlMaxResults.Sensitive = true;
            ctrlBtnSearch.Sensitive = true;
            // Add and Use are enabled only when the search produced at least one row.
            ctrlBtnAdd.Sensitive = ctrlBtnUse.Sensitive = m_dataSetiTunesLibrary.Tracks.Count > 0;
            // Refreshes the alias buttons for whatever row the search preselected, or disables
            // them when nothing is selected.
            ctrlDataGridViewTracks_SelectionChanged(null, null);
            this.Cursor = Cursors.Default;
        }

        private void ctrlBtnAdd_Click(object sender, EventArgs e)
        {
            // Copies every selected row, which may be several in multi-selection mode, into the
            // list the caller reads.
            foreach (TracksRow row in GetSelectedTrackRows())
            {
                SelectedTrackRows.Add(row);
            }
            Respond(ResponseType.Ok);
        }

        private void ctrlBtnSkipTrack_Click(object sender, EventArgs e)
        {
            // Only logs the skip; unlike the album and artist skips, nothing is stored in
            // CSpotifyHelper.
            m_formStart.Log(FormStart.GetMessageText("msgUserSkippedTrack"));
            Respond(ResponseType.Ok);
        }

        private void ctrlBtnSkipAlbum_Click(object sender, EventArgs e)
        {
            // For a compilation the artist is left empty, so the skip covers the album on its own
            // and the messages leave out the "of artist" part.
            string albumArtist = !ctrlMiniPlayer.SelectedPlaylistTracksRow.IsCompilationNull() && ctrlMiniPlayer.SelectedPlaylistTracksRow.Compilation ? string.Empty : ctrlMiniPlayer.SelectedPlaylistTracksRow["Artist"].ToString();

            if (iMessageBox.ShowRequest(string.Format(FormStart.GetMessageText("msgSureToSkipAlbum"),
                                                                          ctrlMiniPlayer.SelectedPlaylistTracksRow.Album,
                                                                          string.IsNullOrEmpty(albumArtist) ? string.Empty : string.Format(FormStart.GetMessageText("msgOfArtist"), albumArtist))) == DialogResultType.No)
            {
                // Declining the confirmation answers None rather than Ok or Cancel.
                Respond(ResponseType.None);
            }
            else
            {
                m_formStart.Log(string.Format(FormStart.GetMessageText("msgUserSkippedAlbum"),
                                                               ctrlMiniPlayer.SelectedPlaylistTracksRow.Album,
                                                               string.IsNullOrEmpty(albumArtist) ? string.Empty : string.Format(FormStart.GetMessageText("msgOfArtist"), albumArtist)));

                // RememberAction is passed along with the skip to CSpotifyHelper.
                m_spotifyHelper.AddAlbumToSkip(m_playlist, ctrlMiniPlayer.SelectedPlaylistTracksRow.Album, albumArtist, RememberAction);
                Respond(ResponseType.Ok);
            }
        }

        private void ctrlBtnSkipArtist_Click(object sender, EventArgs e)
        {
            if (iMessageBox.ShowRequest(string.Format(FormStart.GetMessageText("msgSureToSkipArtist"), ctrlMiniPlayer.SelectedPlaylistTracksRow.Artist)) == DialogResultType.No)
            {
                Respond(ResponseType.None);
            }
            else
            {
                m_formStart.Log(string.Format(FormStart.GetMessageText("msgUserSkippedArtist"), ctrlMiniPlayer.SelectedPlaylistTracksRow.Artist));
                // The artist is used as stored in the iTunes row, untrimmed, unlike
                // m_iTunesArtist.
                m_spotifyHelper.AddArtistToSkip(m_playlist, ctrlMiniPlayer.SelectedPlaylistTracksRow.Artist, RememberAction);
                Respond(ResponseType.Ok);
            }
        }

        private void ctrlDataGridViewTracks_SelectionChanged(object sender, EventArgs e)
        {
            TracksRow trackRow = GetCurrentTrackRow();

            if (trackRow != null)
            {
                // Each alias button is enabled only when the iTunes value is known, the Spotify
                // value is not blank, and the two differ ignoring case and outer spaces on the
                // Spotify side. For example, "The Beatles" against "the beatles " gives no alias.
                ctrlBtnArtistAlias.Sensitive = !string.IsNullOrEmpty(m_iTunesArtist) && !string.IsNullOrWhiteSpace(trackRow["Artist"].ToString()) && m_iTunesArtist.ToLower() != trackRow["Artist"].ToString().Trim().ToLower();
                ctrlBtnAlbumAlias.Sensitive = !string.IsNullOrEmpty(m_iTunesAlbum) && !string.IsNullOrWhiteSpace(trackRow["Album"].ToString()) && m_iTunesAlbum.ToLower() != trackRow["Album"].ToString().Trim().ToLower();
            }
            else
            {
                ctrlBtnArtistAlias.Sensitive = false;
                ctrlBtnAlbumAlias.Sensitive = false;
            }
        }

        private void ctrlDataGridViewTracks_DoubleClick(object sender, EventArgs e)
        {
            TracksRow trackRow = GetCurrentTrackRow();

            if (trackRow != null)
            {
                this.Cursor = Cursors.WaitCursor;
                // The mini player is paused first, so the chosen Spotify track is not played over
                // the mini player's own playback.
                ctrlMiniPlayer.Pause();
                m_spotifyHelper.Play(trackRow.SpotifyURI);
                this.Cursor = Cursors.Default;
            }
        }

        private void ctrlBtnStop_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            ctrlMiniPlayer.Pause();
            m_spotifyHelper.PausePlayback();
            this.Cursor = Cursors.Default;
        }

        private void ctrlBtnCancel_Click(object sender, EventArgs e)
        {
            // In single-choice mode (Use visible) Cancel closes at once. Otherwise the user must
            // confirm cancelling everything, and a No answers None.
            if (ctrlBtnUse.Visible || iMessageBox.ShowRequest(FormStart.GetMessageText("msgSureToCancelAll")) == DialogResultType.Yes)
            {
                Respond(ResponseType.Cancel);
            }
            else
            {
                Respond(ResponseType.None);
            }
        }

        private void ctrlCheckRemember_CheckedChanged(object sender, EventArgs e)
        {
            // Writes to the static field, so the next dialog starts with this choice.
            m_CheckRememberValue = ctrlCheckRemember.Active;
        }
        #endregion

        #region private Methods

        private List<TracksRow> GetSelectedTrackRows()
        {
            List<TracksRow> trackRows = new List<TracksRow>();
            // Each selected DataRow comes from the bound Tracks table, so the cast to TracksRow
            // holds.
            foreach (System.Data.DataRow row in ctrlDataGridViewTracks.SelectedDataRows)
            {
                trackRows.Add((TracksRow)row);
            }

            return trackRows;
        }

        private TracksRow GetCurrentTrackRow()
        {
            // SelectedDataRow is cast to TracksRow; a null current row stays null, which the
            // callers check for.
            return (TracksRow)ctrlDataGridViewTracks.SelectedDataRow;
        }

        private void Search()
        {
            //We search with all words first.
            string artist = ctrlArtist.Text;
            string album = ctrlAlbum.Text;
            string trackname = ctrlTrackName.Text;
            string anything = ctrlAnything.Text;

            // Each Search(string) call clears the grid first, so only the results of the last
            // attempt remain.
            Search(CSpotifyHelper.BuildSearchString(artist, album, trackname, anything));

            //If we did not found anything, we search without the second artist if the track has them
            for (int i = 0; i < CSpotifyHelper.ARTISTS_SEPARATORS.Length; i++)
            {
                // The loop stops at the first separator once an earlier attempt has found rows.
                // Replacements build up across separators, because each retry changes the
                // already-modified artist.
                string separator = CSpotifyHelper.ARTISTS_SEPARATORS[i];
                if (m_dataSetiTunesLibrary.Tracks.Count > 0)
                {
                    break;
                }

                //search only for the first artist
                int pos = artist.ToLower().IndexOf(separator);
                // pos > 0 ignores a separator found at the very start of the artist. The separator
                // is replaced by a pair of double quotes while the text on both sides is kept.
                if (pos > 0)
                {
                    //We search by setting second artist as empty
                    artist = artist.Substring(0, pos) + "\"\"" + artist.Substring(pos + separator.Length);
                    Search(CSpotifyHelper.BuildSearchString(artist, album, trackname, anything));
                }


            }
        }

        private void SearchByID(string trackID)
        {
            // The grid and its table are cleared even when the lookup returns no track, leaving an
            // empty list.
            ctrlDataGridViewTracks.Clear();
            FullTrack track = m_spotifyHelper.GetTrack(trackID);
            if (track != null)
            {
                AddTracksRowFromFullTrack(track, 1);
                ctrlDataGridViewTracks.FillDataGridView();
                ctrlBtnUse.Sensitive = true;
                // With a single row, this selects it only if its length is strictly closer to the
                // iTunes length than the iTunes length itself.
                SelectTrackAccordingToDuration();
            }
        }

        private void Search(string searchString)
        {
            ctrlDataGridViewTracks.Clear();

            if (!string.IsNullOrWhiteSpace(searchString))
            {
                // The spinner sets the total number of rows wanted, fetched in pages of at most
                // MAX_GET_SEARCH_RESULTS. For example, if that limit were 50 and the spinner 120,
                // the requests are (limit 50, offset 0), then (50, 50), then (20, 100). A page
                // shorter than the limit, an empty page or an error ends the loop early.
                int spotifyMaxResult = (int)ctrlMaxResults.Value;
                int limit = Math.Min(spotifyMaxResult, CSpotifyHelper.MAX_GET_SEARCH_RESULTS);
                int offset = 0;
                int currentCount;

                do
                {
                    currentCount = 0;
                    SearchItem searchResult = m_spotifyHelper.SearchTrack(searchString, limit, offset);

                    // On an error the rows gathered so far are kept, and the grid is still filled
                    // below.
                    if (searchResult.HasError())
                    {
                        m_formStart.Log(searchResult.Error);
                        iMessageBox.ShowError(searchResult.Error);

                        break;
                    }

                    if (searchResult.Tracks.Items.Count > 0)
                    {
                        currentCount = searchResult.Tracks.Items.Count;
                        // Row IDs run from 1 across pages, so the first row of the second page in
                        // the example above gets ID 51.
                        int trackID = offset + 1;
                        foreach (FullTrack track in searchResult.Tracks.Items)
                        {
                            AddTracksRowFromFullTrack(track, trackID++);
                        }

                        offset += limit;
                        // The remaining count is recomputed after each full page; once it reaches
                        // 0, the loop condition stops further requests.
                        limit = Math.Min(spotifyMaxResult - offset, CSpotifyHelper.MAX_GET_SEARCH_RESULTS);
                    }

                }
                while (currentCount == CSpotifyHelper.MAX_GET_SEARCH_RESULTS && limit > 0);
            }

            ctrlDataGridViewTracks.FillDataGridView();
            SelectTrackAccordingToDuration();
        }

        private TracksRow AddTracksRowFromFullTrack(FullTrack track, int trackID)
        {
            TracksRow trackRow = m_dataSetiTunesLibrary.Tracks.NewTracksRow();
            trackRow.TrackID = trackID;
            trackRow.Name = track.Name;
            // The length in milliseconds is stored as today's date plus that time, so the grid can
            // format it as HH:mm:ss. For example, 215000 ms shows as 00:03:35.
            trackRow.Duration = DateTime.Today.Add(TimeSpan.FromMilliseconds(track.DurationMs));
            trackRow.TrackNumber = track.TrackNumber;
            trackRow.DiscNumber = track.DiscNumber;
            trackRow.SpotifyURI = track.Uri;
            trackRow.SpotifyID = track.Id;

            // Album is set only when the track carries album data; otherwise it stays unset.
            if (track.Album != null)
            {
                trackRow.Album = track.Album.Name;
            }

            trackRow.Artist = string.Empty;

            // All artist names are joined with ", " and the trailing separator is then trimmed. A
            // track with no artists ends up with an empty Artist.
            foreach (SimpleArtist artist in track.Artists)
            {
                trackRow.Artist += artist.Name + ", ";
            }

            trackRow.Artist = trackRow.Artist.TrimEnd(' ', ',');

            m_dataSetiTunesLibrary.Tracks.AddTracksRow(trackRow);

            return trackRow;
        }

        private void SelectTrackAccordingToDuration()
        {
            // Does nothing when the iTunes duration is unknown (zero), which leaves the grid's own
            // selection as it is.
            if (m_iTunesTrackDuration != TimeSpan.Zero)
            {
                ctrlDataGridViewTracks.ClearSelection();
                ctrlDataGridViewTracks.SelectedDataRow = null;
                // Starting from the full iTunes length means a row is picked only if it is
                // strictly closer than that, and ties keep the earlier row. For example, for a
                // 3:30 iTunes track, rows of 3:45 (15 s off) and 3:28 (2 s off) give 3:28.
                TimeSpan minDifference = m_iTunesTrackDuration;
                TracksRow trackRowToSelect = null;

                foreach (TracksRow trackRow in m_dataSetiTunesLibrary.Tracks)
                {
                    if (!trackRow.IsDurationNull())
                    {
                        TimeSpan difference;
                        // The larger value is always subtracted from the smaller one, so the
                        // difference is never negative.
                        if (trackRow.Duration.TimeOfDay > m_iTunesTrackDuration)
                        {
                            difference = trackRow.Duration.TimeOfDay.Subtract(m_iTunesTrackDuration);
                        }
                        else
                        {
                            difference = m_iTunesTrackDuration.Subtract(trackRow.Duration.TimeOfDay);
                        }

                        if (difference < minDifference)
                        {
                            minDifference = difference;
                            trackRowToSelect = trackRow;
                        }
                    }
                }

                if (trackRowToSelect != null)
                {
                    ctrlDataGridViewTracks.SelectedDataRow = trackRowToSelect;
                    // Setting SelectedDataRow in code may not raise the grid's selection event, so
                    // the alias buttons are refreshed explicitly.
                    ctrlDataGridViewTracks_SelectionChanged(null, null);
                }
            }
        }
        #endregion
    }
}
