/*
 * Supplies the program's user-facing text in either German or English, looked up by a string key.
 * The constructor picks one language once, from the static override if it is set or else from the
 * current UI culture's two-letter code. It then fills a private Hashtable through exactly one of
 * the two fill methods. GetMessage reads from that table and returns an empty string for any key
 * the loaded language lacks. Many entries are composite format templates with numbered
 * placeholders that callers fill in afterwards, so a translation can reorder its arguments. The
 * override must be set before an instance is built, because existing instances keep the language
 * they were constructed with.
 */
using System;
using System.Linq;
using System.Collections;
using System.Globalization;

namespace iTunes2Spotify.Base
{
	/// <summary>
	/// Translation class.
	/// </summary>
	public class Translation
	{
		#region Internal collections

		/// <summary>
		/// Maps each message key to its text for the single language chosen at construction.
		/// Hashtable.Add throws ArgumentException on a repeated key, so a key listed twice inside
		/// the same fill method would make the constructor throw. The two fill methods may share
		/// every key freely, because only one of them runs per instance.
		/// </summary>
		private Hashtable m_messages = new Hashtable();

		#endregion

		#region Public variables

		/// <summary>
		/// language that is used forcedly, regardless of the current UI culture.
		/// Use an empty string to use the current UI culture
		/// </summary>
		public static string m_ForceLanguage = string.Empty;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public Translation()
		{
			// The override wins whenever it is non-null and non-empty, and it is used exactly as
			// given, while the culture code is lowercased. A forced "de" therefore selects German,
			// but a forced "DE" fails the comparison below and falls to English. Example: with no
			// override and UI culture de-CH, TwoLetterISOLanguageName yields "de"; with fr-FR it
			// yields "fr". The static field is read only here, so changing it later leaves already
			// built instances unchanged.
			string language = !string.IsNullOrEmpty(m_ForceLanguage) ? m_ForceLanguage : CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLower();

			// Only the exact string "de" picks German; every other code, such as "en", "fr" or the
			// invariant culture's "iv", gets the English table. Exactly one fill method runs, so
			// the table never mixes both languages.
			if (language == "de")
			{
				// Deutsche Sprachübersetzungen
				InitDE();
			}
			else
			{
				// [de] Englische Sprachübersetzungen
				InitEN();
			}
		}

		#endregion

		#region Public function

		/// <summary>
		/// get a message from a key
		/// </summary>
		/// <param name="key">the key</param>
		/// <returns>a translated message</returns>
		public string GetMessage(string key)
		{
			// A missing key yields this empty string rather than an exception, so text absent from
			// the active language shows up blank instead of failing. For example,
			// "columnHeader_Artist" is added only by the German fill method, so an English
			// instance returns an empty string for it.
			string result = string.Empty;
			// Hashtable.ContainsKey throws ArgumentNullException for a null key, so callers must
			// pass a non-null key. The table was created without a comparer, so string keys match
			// case-sensitively: "MsgPublic" does not find "msgPublic".
			if (m_messages.ContainsKey(key))
			{
				// Every stored value is a string added by a fill method, so ToString hands back
				// the text itself. Placeholders such as {0} or {1:N0} are returned unfilled; the
				// caller supplies arguments, for instance through string.Format.
				result = m_messages[key].ToString();
			}
			// The result is either the stored text or the empty string, and never null, so callers
			// can format or display it without a null check.
			return result;
		}

		#endregion

		#region Private fucntion

		/// <summary>
		/// Initialize English translations
		/// </summary>
		private void InitEN()
		{
			// English texts, loaded for every language code other than "de". This table has fewer
			// keys than the German one. It lacks every m_command_ and m_menuItem_ key, all but two
			// Form-prefixed keys, and several columnHeader_ keys, so GetMessage returns an empty
			// string for those on English systems. Keys shared with the German table must keep the
			// same placeholder indices, because callers receive text by key alone and cannot tell
			// which language was loaded.
			m_messages.Add("msgPublic", "public");
			m_messages.Add("msgTrackFound", "Track found: {0}");
			m_messages.Add("msgFileNotFound", "The file '{0}' could not be found.");
			m_messages.Add("msgSearchString", "Search string: {0}");
			m_messages.Add("msgNoTracksLeftToBeAdded", "No tracks left to be added to playlist '{0}'.");
			// {0:N0} formats a number with group separators and no decimal places, using whatever
			// culture applies to the format call. For example, 1234 becomes "1,234" under en-US
			// and "1.234" under de-DE, while 0 prints as "0".
			m_messages.Add("msgTracksAdded", "{0:N0} tracks successfully added.");
			m_messages.Add("msgCouldntConnect", "Couldn't connect to Spotify client. Retry?");
			m_messages.Add("msgNotFoundSkippingTrack", "No tracks found, skipping track.");
			m_messages.Add("msgUsingLatestVersion", "This version is the latest version.");
			m_messages.Add("msgEmptyExportFolder", "Please choose an export folder.");
			m_messages.Add("msgAddingTracks", "Adding {0:N0} tracks...");
			m_messages.Add("msgGettingPlaylistTracks", "Gettings tracks for playlist '{0}'...");
			m_messages.Add("msgSkippingTracks", "Skipping {0:N0} tracks.");
			// This template needs three arguments, which the text reads as track, album and
			// artist. string.Format throws FormatException if it receives fewer arguments than the
			// highest index plus one, so passing only two here would fail.
			m_messages.Add("msgSkipAlbum", "Track '{0}' skipped because user previously chose to skip all tracks of album '{1}' of artist {2}.");
			m_messages.Add("msgTracksSkipped", "({0:N0} tracks were skipped.)");
			m_messages.Add("msgTracksFound", "{0:N0} tracks found.");
			// {0} is a word spliced before "playlist". Formatting with GetMessage("msgPublic") and
			// "Mix" gives "Creating public playlist 'Mix'...", and with "msgPrivate" it gives
			// "Creating private playlist 'Mix'...".
			m_messages.Add("msgCreatingPlaylist", "Creating {0} playlist '{1}'...");
			m_messages.Add("msgPlaylistNotFound", "No playlist with name '{0}' could be found.");
			m_messages.Add("msgMatchFoundSearchCriterias", "Match found that fits all the search criterias: {0}");
			m_messages.Add("msgSpotifyLogon", "Logging into Spotify...");
			m_messages.Add("msgSuccessfullyExported", "Successfully exported to:");
			m_messages.Add("msgAccessTokenExpired", "The Spotify access token expired.");
			// The number 20 is written into the text rather than passed as an argument, so it
			// stays fixed whatever value is supplied at format time.
			m_messages.Add("msgUnregistredVersion", "Unregistered version: amount of tracks is limited to 20 per playlist. Please register for unlimited tracks...");
			// This template takes three arguments: two numbers formatted with N0, then the match
			// text. Example under en-US: 215000, 214500 and "Song" give "Match found by comparing
			// the durations (local: 215,000, Spotify: 214,500): Song".
			m_messages.Add("msgMatchFoundDurations", "Match found by comparing the durations (local: {0:N0}, Spotify: {1:N0}): {2}");
			// The \r\n splits the prompt into two lines, a statement and then a yes/no question.
			// {0} and {1} are the two e-mail addresses being compared, in the order the text names
			// them.
			m_messages.Add("msgInvalidSpotifyEmail", "Your Spotify-E-Mail ({0}) does not match with the one from your license key ({1}).\r\nDo you want to continue as if unregistered?");
			m_messages.Add("msgExportingPlaylists", "Exporting playlist '{0}' ({1:N0} tracks)...");
			m_messages.Add("msgExportFinished", "Export finished.");
			m_messages.Add("msgSureToSkipArtist", "Are you sure you want to skip all tracks of artist {0}?");
			// The {1} slot sits directly after the closing quote with no space, and msgOfArtist
			// starts with a space to fit it. Formatting with "Album X" and the filled msgOfArtist
			// " of artist Y" gives "Are you sure you want to skip all tracks of album 'Album X' of
			// artist Y?".
			m_messages.Add("msgSureToSkipAlbum", "Are you sure you want to skip all tracks of album '{0}'{1}?");
			// The embedded \r\n and \t characters lay the prompt out over several lines. Two tabs
			// follow the shorter "Your version:" label and one tab follows "Online version:",
			// which lines up the two values at a common tab stop in tab-aware displays.
			m_messages.Add("msgNewVersion", "A new version is available:\r\nYour version:\t\t{0}\r\nOnline version:\t{1}\r\n\r\nWould you like to visit the website now?");
			m_messages.Add("msgNotFoundOpenSearchDialog", "No tracks found, open manual search dialog.");
			m_messages.Add("lblSkipTrack", "Skip track");
			m_messages.Add("msgAssumingSameArtists", "Assuming artist '{0}' (in iTunes) is the same as '{1}' (in Spotify).");
			m_messages.Add("msgArtistAliasFound", "Alias found for artist '{0}': {1}");
			m_messages.Add("msgLogSaved", "Log saved successfully to: {0}");
			m_messages.Add("msgNoTracksFound", "Playlist '{0}': no tracks could be found on Spotify.");
			m_messages.Add("msgContinueAsUnregistred", "User chose to continue as if unregistred.");
			m_messages.Add("lblExportModeAppend", "Append new tracks to playlists of the same name");
			m_messages.Add("lblExportModeNew", "Create new playlists");
			m_messages.Add("msgSureToCancelAll", "Are you sure you want to cancel the whole operation?");
			m_messages.Add("msgSetAlias", "You are going to map the following alias:");
			m_messages.Add("msgLookingForPlaylist", "Looking for playlist with name '{0}'...");
			m_messages.Add("msgExportStarted", "Export started.");
			// This uses the same {1} suffix slot as msgSureToSkipAlbum, so the msgOfArtist text
			// can be appended directly after the quoted album name.
			m_messages.Add("msgUserSkippedAlbum", "User chose to skip all tracks of album '{0}'{1}.");
			// The leading space is part of the value. Once filled, it concatenates cleanly after
			// the quote in msgSureToSkipAlbum and msgUserSkippedAlbum; removing the space would
			// glue "of" to the album quote.
			m_messages.Add("msgOfArtist", " of artist {0}");
			m_messages.Add("msgSkipArtist", "Track '{0}' skipped because user previously chose to skip all tracks of artist {1}.");
			m_messages.Add("msgNotFoundTryAgain", "No tracks found, trying again:");
			m_messages.Add("msgAliasNote", "(Please note that you can manage your mapped aliases throught the settings menu.)");
			m_messages.Add("msgSearching", "Searching for {0}");
			m_messages.Add("msgArtistTrackAlbum", "Artist: {0}, Track: {1}, Album: {2}");
			m_messages.Add("msgArtistTrack", "Artist: {0}, Track: {1}");
			m_messages.Add("msgOverwrite", "Overwrite existing file:\r\n{0}");
			m_messages.Add("lblOpenSearchDialog", "Open search dialog");
			// The template spans several lines, taking artist, iTunes album and Spotify album in
			// that order. The German version uses the same indices but prints {2} before {1}, so
			// one argument order serves both languages.
			m_messages.Add("msgAlbumAlias", "Arist: {0}\r\nAlbum (in iTunes): {1}\r\nto\r\nAlbum (in Spotify): {2}");
			m_messages.Add("msgArtistAliasCreated", "Alias created for artist '{0}': {1}");
			m_messages.Add("msgKeyApplied", "Key file for '{0}' applied successfully.");
			m_messages.Add("msgPlaylistFound", "Playlist found with ID: {0}");
			m_messages.Add("msgUserCancelled", "User cancelled export.");
			m_messages.Add("msgSavingTracksToLibrary", "Saving {0:N0} tracks to your liked songs...");
			m_messages.Add("msgTrackUriKnown", "Track found from previous search: {0}");
			m_messages.Add("msgTrackSpotifyIdPresent", "Spotify ID for track is already present is source file: {0}");
			m_messages.Add("msgAssumingSameAlbums", "Assuming album '{0}' (in iTunes) is the same as '{1}' (in Spotify).");
			// Index {1} appears before {0}, so the album (second argument) is printed before the
			// artist (first argument). Example: "A" and "B" and "C" give "Alias found for album
			// 'B' of artist 'A': C".
			m_messages.Add("msgAlbumAliasFound", "Alias found for album '{1}' of artist '{0}': {2}");
			m_messages.Add("msgPlaylistCreated", "Playlist '{0}' successfully created.");
			m_messages.Add("msgSureToUnregister", "Are you sure you want to unregister this application?");
			m_messages.Add("msgSpotifyWebHelperNotRunning", "SpotifyWebHelper isn't running!");
			m_messages.Add("msgPrivate", "private");
			m_messages.Add("msgTracksAlreadyPresent", "{0:N0} tracks are already present in playlist '{1}'.");
			m_messages.Add("msgLoginSuccessful", "Login successful.");
			m_messages.Add("msgSpotifyAppNotRunning", "Spotify app isn't running!");
			// This uses the same argument order as msgAlbumAliasFound: artist first, album second,
			// alias third, with the album printed first.
			m_messages.Add("msgAlbumAliasCreated", "Alias created for album '{1}' of artist '{0}': {2}");
			// The German counterpart of this template prints {1} before {0}, so the argument order
			// is iTunes artist first, then Spotify artist, in both languages.
			m_messages.Add("msgArtistAlias", "Artist (in iTunes): {0}\r\nto\r\nArtist (in Spotify): {1}");
			m_messages.Add("msgLoginNotSuccessful", "Login not successful, cancelling export.");
			m_messages.Add("msgNotFoundTryAgainWithoutAlbum", "No tracks found, trying again without album criteria:");
			m_messages.Add("msgKeyRemoved", "Key file removed successfully.");
			m_messages.Add("msgUserSkippedTrack", "User chose to skip this track.");
			m_messages.Add("msgTrackManuallyAdded", "User manually added the following track to the playlist: {0}");
			m_messages.Add("msgNoMatchFoundSkipping", "No match found, skipping track.");
			m_messages.Add("msgNoMatchFoundWithinDeltaSkipping", "No match found within the allowed duraton delta, skipping track.");
			m_messages.Add("msgTracksSaved", "{0:N0} tracks successfully saved.");
			m_messages.Add("msgInvalidKey", "Invalid key file.");
			m_messages.Add("msgUserSkippedArtist", "User chose to skip all tracks of artist {0}.");
			m_messages.Add("msgNoMatchFound", "No match found, open manual search dialog.");
			m_messages.Add("msgNoMatchFoundWithinDelta", "No match found within the allowed duraton delta, open manual search dialog.");
			m_messages.Add("msgWindowsMediaPlayerError", "The file '{0}' cannot be played using Windows Media Player.");
			m_messages.Add("msgAboutComment", "Exports your iTunes playlists to Spotify and various file formats.");
			m_messages.Add("msgRetrying", "Retrying ({0})...");
			m_messages.Add("msgMappingsSaved", "Search results saved.");
			m_messages.Add("msgRemoteFile", "Track '{0}' is has no local file and cannot be played.");
			m_messages.Add("msgNotFoundTryAgainWithSoftCompare", "No exact match found, trying again by comparing the beginning of track names.");
			m_messages.Add("msgAssumingSameTrack", "Assuming track '{0}' (in iTunes) is the same as '{1}' (in Spotify).");
			m_messages.Add("msgCorruptXML", "The file '{0}' seems to be corrupt. The following error occured while analyzing the XML file:");
			m_messages.Add("msgNotFoundTryAgainWithArtistsReversed", "No tracks found, trying again with artists order reversed:");
			// Three arguments are separated by slashes. Passing fewer than three makes
			// string.Format throw.
			m_messages.Add("MiniPlayer_lblPlayInfo", "Playing: {0} / {1} / {2}");
			// This is one of only two Form-prefixed keys in the English table. Like ctrlBtnSave
			// and ctrlBtnOpen, the leading underscore is stored as part of the text and returned
			// unchanged.
			m_messages.Add("FormSpotifySearch_ctrlGBAction_ctrlBtnClose", "_Cancel");
			m_messages.Add("FormManageSearchResults_lblSkip", "<skip>");
			m_messages.Add("ctrlBtnSave", "_Save");
			m_messages.Add("lblSaveAs", "Save as");
			m_messages.Add("ctrlBtnOpen", "_Open");
			m_messages.Add("lblCancelExport", "Cancel export");
			m_messages.Add("lblCanceling", "Canceling...");
			// lblStars0 to lblStars5 form a numbered series whose suffix matches the star count.
			// Suffix 0 means no rating filter ("all"), 1 to 4 mean at least that many stars, and 5
			// means exactly five.
			m_messages.Add("lblStars0", "all");
			m_messages.Add("lblStars1", "rated 1 star or more");
			m_messages.Add("lblStars2", "rated 2 stars or more");
			m_messages.Add("lblStars3", "rated 3 stars or more");
			m_messages.Add("lblStars4", "rated 4 stars or more");
			m_messages.Add("lblStars5", "rated 5 stars");
			m_messages.Add("lblFavorite", "a favorite (heart icon)");
			// English column headers cover only part of the German set. columnHeader_Artist,
			// _Album, _Year, _Rating, _Size and others are not added here, so those headers come
			// back as empty strings on English systems.
			m_messages.Add("columnHeader_SortOrder", "Sort Order");
			// The header text differs from the key: "Name" shows as "Track" here and as "Titel" in
			// German.
			m_messages.Add("columnHeader_Name", "Track");
			m_messages.Add("columnHeader_Duration", "Duration");
			m_messages.Add("columnHeader_TrackNumber", "Track No.");
			m_messages.Add("columnHeader_TrackCount", "Track Count");
			m_messages.Add("columnHeader_DiscNumber", "Disc No.");
			m_messages.Add("columnHeader_DiscCount", "Disc Count");
			m_messages.Add("columnHeader_DateModified", "Date Modified");
			m_messages.Add("columnHeader_DateAdded", "Date Added");
			m_messages.Add("columnHeader_BitRate", "Bit Rate");
			m_messages.Add("columnHeader_SampleRate", "Sample Rate");
			m_messages.Add("columnHeader_VolumeAdjustment", "Volume Adjustment");
			m_messages.Add("columnHeader_PartOfGaplessAlbum", "Part of Gapless Album");
			m_messages.Add("columnHeader_SkipCount", "Skip Count");
			m_messages.Add("columnHeader_SkipDate", "Skip Date");
			m_messages.Add("columnHeader_PlayCount", "Play Count");
			m_messages.Add("columnHeader_PlayDateUTC", "Last Play Date");
			m_messages.Add("columnHeader_RatingComputed", "Rating Computed");
			m_messages.Add("columnHeader_AlbumRating", "Album Rating");
			m_messages.Add("columnHeader_AlbumRatingComputed", "Album Rating Computed");
			m_messages.Add("columnHeader_ArtworkCount", "Artwork Count");
			m_messages.Add("columnHeader_TrackType", "Track Type");
			m_messages.Add("columnHeader_HasVideo", "Has Video");
			m_messages.Add("columnHeader_MusicVideo", "Music Video");
			m_messages.Add("columnHeader_FileFolderCount", "File Folder Count");
			m_messages.Add("columnHeader_LibraryFolderCount", "Library Folder Count");
			m_messages.Add("columnHeader_AlbumArtist", "Album Artist");
			m_messages.Add("columnHeader_SortName", "Sort Name");
			m_messages.Add("columnHeader_SortAlbum", "Sort Album");
			m_messages.Add("columnHeader_SortComposer", "Sort Composer");
			m_messages.Add("columnHeader_SortArtist", "Sort Artist");
			m_messages.Add("columnHeader_SortAlbumArtist", "Sort Album Artist");
			m_messages.Add("columnHeader_TVShow", "TV Show");
			m_messages.Add("columnHeader_Unplayed", "Unplayed");
			m_messages.Add("columnHeader_ReleaseDate", "Release Date");
			m_messages.Add("columnHeader_Season", "Season No.");
			m_messages.Add("columnHeader_Episode", "Episode No.");
			m_messages.Add("columnHeader_EpisodeOrder", "Episode Order");
			m_messages.Add("columnHeader_ContentRating", "Content Rating");
			m_messages.Add("columnHeader_SpotifyID", "Spotify ID");
			m_messages.Add("columnHeader_CreationDate", "Entry Created");
			m_messages.Add("columnHeader_ArtistAlias", "Artist Alias");
			m_messages.Add("columnHeader_AlbumAlias", "Album Alias");
			m_messages.Add("columnHeader_VideoWidth", "Video Width");
			m_messages.Add("columnHeader_VideoHeight", "Video Height");
			m_messages.Add("columnHeader_AppleMusic", "Apple Music");
			m_messages.Add("columnHeader_SortSeries", "Sort Series");
			m_messages.Add("columnHeader_AlbumLoved", "Album Loved");
			m_messages.Add("columnHeader_PlaylistOnly", "Playlist Only");
			m_messages.Add("columnHeader_MovementName", "Movement Name");
			m_messages.Add("columnHeader_MovementNumber", "Movement Number");
			m_messages.Add("columnHeader_MovementCount", "Movement Count");
			// This is the last English entry. A key added to only one fill method returns an empty
			// string in the other language, so new texts belong in both.
			m_messages.Add("columnHeader_FileType", "File Type");
		}

		/// <summary>
		/// Initialize German translations
		/// </summary>
		private void InitDE()
		{
			// German texts, loaded only when the resolved language code is exactly "de". Besides
			// the keys shared with English, this table adds menu, command, form and extra
			// column-header texts that have no English entry.
			m_messages.Add("msgPublic", "öffentliche");
			m_messages.Add("msgTrackFound", "Titel gefunden: {0}");
			m_messages.Add("msgFileNotFound", "Die Datei '{0}' konnte nicht gefunden werden.");
			m_messages.Add("msgSearchString", "Suchstring: {0}");
			m_messages.Add("msgNoTracksLeftToBeAdded", "Keine Titel mehr übrig, um sie der Wiedergabeliste '{0}' hinzuzufügen.");
			// N0 follows the culture of the format call, not this table. Under de-CH or de-DE the
			// group separator differs from en-US even though the template is the German one.
			m_messages.Add("msgTracksAdded", "{0:N0} Titel erfolgreich hinzugefügt.");
			m_messages.Add("msgCouldntConnect", "Konnte nicht mit der Spotify-App verbinden. Versuch wiederholen?");
			m_messages.Add("msgNotFoundSkippingTrack", "Keine Titel gefunden, überspringe den Titel.");
			m_messages.Add("msgUsingLatestVersion", "Ihre Version ist auf dem aktuellsten Stand.");
			m_messages.Add("msgEmptyExportFolder", "Bitte wählen Sie einen Export-Ordner.");
			m_messages.Add("msgAddingTracks", "Füge {0:N0} Titel hinzu...");
			m_messages.Add("msgGettingPlaylistTracks", "Lade Titel der Wiedergabeliste '{0}'...");
			m_messages.Add("msgSkippingTracks", "Überspringe {0:N0} Titel.");
			// This takes the same three arguments as the English template, in the order track,
			// album, artist, and each index is used once.
			m_messages.Add("msgSkipAlbum", "Titel '{0}' überspringen da der Benutzer gewählt hat, alle Titel des Albums '{1}' des Künstlers {2} zu überspringen.");
			m_messages.Add("msgTracksSkipped", "({0:N0} Titel wurden übersprungen.)");
			m_messages.Add("msgTracksFound", "{0:N0} Titel gefunden.");
			m_messages.Add("msgCreatingPlaylist", "Erstelle {0} Wiedergabeliste '{1}'...");
			m_messages.Add("msgPlaylistNotFound", "Es konnte keine Wiedergabeliste mit dem Namen '{0}' gefunden werden.");
			m_messages.Add("msgMatchFoundSearchCriterias", "Übereinstimmung gefunden, die mit allen Suchkriterien übereinstimmt: {0}");
			m_messages.Add("msgSpotifyLogon", "Bei Spotify anmelden...");
			m_messages.Add("msgSuccessfullyExported", "Erfolgreich exportiert nach:");
			m_messages.Add("msgAccessTokenExpired", "Das Spotify-Zugriffs-Token ist abgelaufen.");
			m_messages.Add("msgUnregistredVersion", "Unregistrierte Version: Anzahl Titel ist limitiert auf 20 pro Wiedergabeliste. Bitte registrieren für unbegrenzte Anzahl Titel...");
			// Three arguments are used, with the same indices as English: two N0 numbers and then
			// the match text.
			m_messages.Add("msgMatchFoundDurations", "Übereinstimmung gefunden durch Vergleich der Dauer (lokal: {0:N0}, Spotify: {1:N0}): {2}");
			// The \r\n breaks the prompt into a statement line and a question line; {0} and {1}
			// keep the same meaning as in English.
			m_messages.Add("msgInvalidSpotifyEmail", "Ihre Spotify-E-Mail ({0}) stimmt nicht mit derjenigen des Lizenz-Keys ({1}) überein.\r\nMöchten Sie fortfahren als 'unregistriert'?");
			m_messages.Add("msgExportingPlaylists", "Exportiere Wiedergabeliste '{0}' ({1:N0} Titel)...");
			m_messages.Add("msgExportFinished", "Export beendet.");
			m_messages.Add("msgSureToSkipArtist", "Sind Sie sicher, dass Sie alle Titel des Künstlers {0} überspringen möchten?");
			// The {1} suffix follows the quoted album directly. The German msgOfArtist starts with
			// a space, so filling it with "Y" gives "...des Albums 'Album X' des Künstlers Y
			// überspringen möchten?".
			m_messages.Add("msgSureToSkipAlbum", "Sind Sie sicher, dass Sie alle Titel des Albums '{0}'{1} überspringen möchten?");
			m_messages.Add("msgNewVersion", "Eine neue Version steht zur Verfügung:\r\nIhre Version:\t\t{0}\r\nOnline Version:\t{1}\r\n\r\nMöchten Sie jetzt die Webseite besuchen?");
			m_messages.Add("msgNotFoundOpenSearchDialog", "Keine Titel gefunden, öffne manuellen Suchdialog.");
			m_messages.Add("lblSkipTrack", "Titel überspringen");
			m_messages.Add("msgAssumingSameArtists", "Annahme, dass Künstler '{0}' (in iTunes) identisch ist mit '{1}' (in Spotify).");
			m_messages.Add("msgArtistAliasFound", "Alias gefunden für Künstler '{0}': {1}");
			m_messages.Add("msgLogSaved", "Log erfolgreich gespeichert nach: {0}");
			m_messages.Add("msgNoTracksFound", "Wiedergabeliste '{0}': Es konnten in Spotify keine Titel gefunden werden.");
			m_messages.Add("msgContinueAsUnregistred", "Benutzer wählte fortzufahren als 'unregistriert'.");
			m_messages.Add("lblExportModeAppend", "Neue Titel zu Wiedergabelisten mit gleichem Namen hinzufügen");
			m_messages.Add("lblExportModeNew", "Erstelle neue Wiedergabelisten");
			m_messages.Add("msgSureToCancelAll", "Sind Sie sicher, dass Sie die ganze Operation abbrechen möchten?");
			m_messages.Add("msgSetAlias", "Folgender Alias wird nun erfasst:");
			m_messages.Add("msgLookingForPlaylist", "Suche Wiedergabeliste mit Namen '{0}'...");
			m_messages.Add("msgExportStarted", "Export gestartet.");
			m_messages.Add("msgUserSkippedAlbum", "Benutzer wählte alle Titel des Albums '{0}'{1} zu überspringen.");
			// The leading space lets this suffix attach directly after the quoted album name in
			// msgSureToSkipAlbum and msgUserSkippedAlbum.
			m_messages.Add("msgOfArtist", " des Künstlers {0}");
			m_messages.Add("msgSkipArtist", "Titel '{0}' überspringen da der Benutzer gewählt hat, alle Titel des Künstlers {1} zu überspringen.");
			m_messages.Add("msgNotFoundTryAgain", "Keine Titel gefunden, versuche es nochmals:");
			m_messages.Add("msgAliasNote", "(Über das Konfigurationsmenü im Hauptfenster können Sie Ihre erfassten Aliasse verwalten.)");
			m_messages.Add("msgSearching", "Suche nach {0}");
			m_messages.Add("msgArtistTrackAlbum", "Künstler: {0}, Titel: {1}, Album: {2}");
			m_messages.Add("msgArtistTrack", "Künstler: {0}, Titel: {1}");
			m_messages.Add("msgOverwrite", "Überschreibe existierende Datei:\r\n{0}");
			m_messages.Add("lblOpenSearchDialog", "Öffne Suchdialog");
			// These are the same three indices as English, but the Spotify album {2} is printed
			// before the iTunes album {1}. Example: "A", "B", "C" give the lines "Künstler: A",
			// "Album (in Spotify): C", "für", "Album (in iTunes): B".
			m_messages.Add("msgAlbumAlias", "Künstler: {0}\r\nAlbum (in Spotify): {2}\r\nfür\r\nAlbum (in iTunes): {1}");
			m_messages.Add("msgArtistAliasCreated", "Alias erfasst für Künstler '{0}': {1}");
			m_messages.Add("msgKeyApplied", "Keyfile für '{0}' erfolgreich angewendet.");
			m_messages.Add("msgPlaylistFound", "Wiedergabeliste gefunden mit ID: {0}");
			m_messages.Add("msgUserCancelled", "Benutzer brach den Export ab.");
			m_messages.Add("msgSavingTracksToLibrary", "Speichere {0:N0} Titel in deinen Lieblingssongs...");
			m_messages.Add("msgTrackUriKnown", "Titel gefunden aufgrund vorheriger Suche: {0}");
			m_messages.Add("msgTrackSpotifyIdPresent", "Spotify-ID für diesen Titel in der Quelldatei vorhanden: {0}");
			m_messages.Add("msgAssumingSameAlbums", "Annahme, dass Album '{0}' (in iTunes) identisch ist mit '{1}' (in Spotify).");
			// As in English, {1} (the album) is printed before {0} (the artist), with the alias
			// {2} last.
			m_messages.Add("msgAlbumAliasFound", "Alias gefunden für Album '{1}' des Künstlers '{0}': {2}");
			m_messages.Add("msgPlaylistCreated", "Wiedergabeliste '{0}' erfolgreich erstellt.");
			m_messages.Add("msgSureToUnregister", "Sind Sie sicher, dass die Applikation deregistrieren möchten?");
			m_messages.Add("msgSpotifyWebHelperNotRunning", "SpotifyWebHelper läuft nicht!");
			// The value equals the English text, so both languages return the same string for this
			// key.
			m_messages.Add("msgPrivate", "private");
			m_messages.Add("msgTracksAlreadyPresent", "{0:N0} Titel sind bereits in der Wiedergabeliste '{1}' vorhanden..");
			m_messages.Add("msgLoginSuccessful", "Anmeldung erfolgreich.");
			m_messages.Add("msgSpotifyAppNotRunning", "Spotify-App läuft nicht!");
			m_messages.Add("msgAlbumAliasCreated", "Alias erfasst für Album '{1}' des Künstlers '{0}': {2}");
			// Index {1} comes before {0} here, while English prints {0} first. The arguments are
			// still passed as iTunes artist then Spotify artist.
			m_messages.Add("msgArtistAlias", "Künstler (in Spotify): {1}\r\nfür\r\nKünstler (in iTunes): {0}");
			m_messages.Add("msgLoginNotSuccessful", "Anmeldung nicht erfolgreich, der Export wird abgebrochen.");
			m_messages.Add("msgNotFoundTryAgainWithoutAlbum", "Keine Titel gefunden, versuche es nochmals ohne Album-Suchkriterium:");
			m_messages.Add("msgKeyRemoved", "Keyfile erfolgreich entfernt.");
			m_messages.Add("msgUserSkippedTrack", "Benutzer wählte den Titel zu überspringen.");
			m_messages.Add("msgTrackManuallyAdded", "Benutzer fügte manuell den folgenden Titel zur Wiedergabeliste hinzu: {0}");
			m_messages.Add("msgNoMatchFoundSkipping", "Keine Übereinstimmung gefunden, überspringe den Titel.");
			m_messages.Add("msgNoMatchFoundWithinDeltaSkipping", "Keine Übereinstimmung innerhalb der erlaubten Dauer-Abweichung gefunden, überspringe den Titel.");
			m_messages.Add("msgTracksSaved", "{0:N0} Titel erfolgreich gespeichert.");
			m_messages.Add("msgInvalidKey", "Ungültiges Keyfile.");
			m_messages.Add("msgUserSkippedArtist", "Benutzer wählte alle Titel des Künstlers {0} zu überspringen.");
			m_messages.Add("msgNoMatchFound", "Keine Übereinstimmung gefunden, öffne manuellen Suchdialog.");
			m_messages.Add("msgNoMatchFoundWithinDelta", "Keine Übereinstimmung innerhalb der erlaubten Dauer-Abweichung gefunden, öffne manuellen Suchdialog.");
			m_messages.Add("msgWindowsMediaPlayerError", "Die Datei '{0}' kann mit Windows Media Player nicht wiedergegeben werden.");
			m_messages.Add("msgAboutComment", "Exportiert deine iTunes-Wiedergabelisten nach Spotify und diverse Dateiformate.");
			m_messages.Add("msgRetrying", "Erneut versuchen ({0})...");
			m_messages.Add("msgMappingsSaved", "Suchresultate gespeichert.");
			m_messages.Add("msgRemoteFile", "Der Titel '{0}' hat keine lokale Datei und kann nicht wiedergegeben werden.");
			m_messages.Add("msgNotFoundTryAgainWithSoftCompare", "Keine exakte Übereinstimmung gefunden, versuche es nochmals mit Vergleich des Titel-Wortanfangs.");
			m_messages.Add("msgAssumingSameTrack", "Annahme, dass Titel '{0}' (in iTunes) identisch ist mit '{1}' (in Spotify).");
			m_messages.Add("msgCorruptXML", "Die Datei '{0}' scheint korrupt zu sein. Während der Analyse der XML-Datei trat folgender Fehler auf:");
			m_messages.Add("msgNotFoundTryAgainWithArtistsReversed", "Keine Titel gefunden, versuche es nochmals mit umgekehrter Künstler-Reihenfolge:");
			// Three slash-separated placeholders, matching the English template's argument count.
			m_messages.Add("MiniPlayer_lblPlayInfo", "Wiedergabe: {0} / {1} / {2}");
			// The leading underscore is kept in the stored text, as in the English ctrlBtnSave and
			// ctrlBtnOpen values.
			m_messages.Add("ctrlBtnSave", "_Speichern");
			m_messages.Add("lblSaveAs", "Speichern unter");
			m_messages.Add("ctrlBtnOpen", "_Öffnen");
			m_messages.Add("lblCancelExport", "Export abbrechen");
			m_messages.Add("lblCanceling", "Wird abgebrochen...");
			// This is the same numbered lblStars0 to lblStars5 series as in English, with the same
			// meaning for each suffix.
			m_messages.Add("lblStars0", "alle");
			m_messages.Add("lblStars1", "Wertung 1 Stern oder mehr");
			m_messages.Add("lblStars2", "Wertung 2 Sterne oder mehr");
			m_messages.Add("lblStars3", "Wertung 3 Sterne oder mehr");
			m_messages.Add("lblStars4", "Wertung 4 Sterne oder mehr");
			m_messages.Add("lblStars5", "Wertung 5 Sterne");
			m_messages.Add("lblFavorite", "Favorit (Herz-Symbol)");
			// The m_command_ and m_menuItem_ keys exist only in this table. On any non-"de"
			// language, GetMessage returns an empty string for them.
			m_messages.Add("m_command_CheckAll", "Alles selektieren");
			m_messages.Add("m_command_UncheckAll", "Alles deselektieren");
			m_messages.Add("m_command_InvertChecks", "Selektion invertieren");
			m_messages.Add("m_command_ExpandAll", "Alles aufklappen");
			m_messages.Add("m_command_CollapseAll", "Alles zuklappen");
			m_messages.Add("m_menuItem_ManageSearchResults", "Verwalte gespeicherte Suchresultate ...");
			m_messages.Add("m_menuItem_ManageArtistsToSkip", "Verwalte zu überspringende Künstler ...");
			m_messages.Add("m_menuItem_ManageAlbumsToSkip", "Verwalte zu überspringende Alben ...");
			m_messages.Add("m_menuItem_ManageArtistAlias", "Verwalte Künstler-Aliasse ...");
			m_messages.Add("m_menuItem_ManageAlbumAlias", "Verwalte Album-Aliasse ...");
			m_messages.Add("m_menuItem_AutoCheckUpdate", "Beim Programmstart auf Update prüfen");
			m_messages.Add("m_menuItem_CheckUpdate", "Jetzt auf Update prüfen");
			m_messages.Add("m_menuItem_Website", "Besuche Webseite");
			m_messages.Add("m_menuItem_About", "Über iTunes2Spotify");
			m_messages.Add("m_menuItem_Quit", "_Beenden");
			m_messages.Add("m_command_Help", "Hilfe");
			// columnHeader_Disabled, _Artist, _Album, _Size, _Year, _Rating and several later
			// headers here have no English counterpart.
			m_messages.Add("columnHeader_Disabled", "Inaktiv");
			m_messages.Add("columnHeader_SortOrder", "Sortierung");
			m_messages.Add("columnHeader_Name", "Titel");
			m_messages.Add("columnHeader_Artist", "Künstler");
			m_messages.Add("columnHeader_Album", "Album");
			m_messages.Add("columnHeader_Duration", "Dauer");
			m_messages.Add("columnHeader_Size", "Grösse");
			m_messages.Add("columnHeader_TrackNumber", "Titelnr.");
			m_messages.Add("columnHeader_TrackCount", "Titel insgesamt");
			m_messages.Add("columnHeader_DiscNumber", "CD-Nr.");
			m_messages.Add("columnHeader_DiscCount", "CDs insgesamt");
			m_messages.Add("columnHeader_Year", "Jahr");
			m_messages.Add("columnHeader_DateModified", "Geändert");
			m_messages.Add("columnHeader_DateAdded", "Hinzugefügt");
			m_messages.Add("columnHeader_BitRate", "Bitrate");
			m_messages.Add("columnHeader_SampleRate", "Samplerate");
			m_messages.Add("columnHeader_VolumeAdjustment", "Lautstärke-Anpassung");
			m_messages.Add("columnHeader_PartOfGaplessAlbum", "Teil eines unterbruchfreien Albums");
			m_messages.Add("columnHeader_SkipCount", "Übersprungen");
			m_messages.Add("columnHeader_SkipDate", "Zuletzt übersprungen");
			m_messages.Add("columnHeader_PlayCount", "Wiedergaben");
			m_messages.Add("columnHeader_PlayDateUTC", "Zuletzt gespielt");
			m_messages.Add("columnHeader_Rating", "Wertung");
			m_messages.Add("columnHeader_RatingComputed", "Wertung berechnet");
			m_messages.Add("columnHeader_AlbumRating", "Album-Wertung");
			m_messages.Add("columnHeader_AlbumRatingComputed", "Album-Wertung berechnet");
			m_messages.Add("columnHeader_ArtworkCount", "Anzahl Cover");
			m_messages.Add("columnHeader_Explicit", "Explizit");
			m_messages.Add("columnHeader_TrackType", "Titel-Typ");
			m_messages.Add("columnHeader_HasVideo", "Hat Video");
			m_messages.Add("columnHeader_MusicVideo", "Musikvideo");
			m_messages.Add("columnHeader_FileFolderCount", "Dateiordner Anzahl");
			m_messages.Add("columnHeader_LibraryFolderCount", "Bibliotheksordner Anzahl");
			m_messages.Add("columnHeader_AlbumArtist", "Album-Künstler");
			m_messages.Add("columnHeader_Composer", "Komponist");
			m_messages.Add("columnHeader_Grouping", "Gruppierung");
			m_messages.Add("columnHeader_Kind", "Art");
			m_messages.Add("columnHeader_Comments", "Kommentare");
			m_messages.Add("columnHeader_SortName", "Name für Sortierung");
			m_messages.Add("columnHeader_SortAlbum", "Album für Sortierung");
			m_messages.Add("columnHeader_SortComposer", "Komponist für Sortierung");
			m_messages.Add("columnHeader_SortArtist", "Künstler für Sortierung");
			m_messages.Add("columnHeader_SortAlbumArtist", "Album-Künstler für Sortierung");
			m_messages.Add("columnHeader_Location", "Speicherort");
			m_messages.Add("columnHeader_Protected", "Geschützt");
			m_messages.Add("columnHeader_Purchased", "Gekauft");
			m_messages.Add("columnHeader_Podcast", "Podcast");
			m_messages.Add("columnHeader_Movie", "Film");
			m_messages.Add("columnHeader_TVShow", "TV Serie");
			m_messages.Add("columnHeader_Unplayed", "Noch nie wiedergegeben");
			m_messages.Add("columnHeader_ReleaseDate", "Erscheinungsdatum");
			m_messages.Add("columnHeader_Work", "Werk");
			m_messages.Add("columnHeader_Series", "Serienname");
			m_messages.Add("columnHeader_Season", "Staffelnr.");
			m_messages.Add("columnHeader_Episode", "Episodennr.");
			m_messages.Add("columnHeader_EpisodeOrder", "Episoden-Reihenfolge");
			m_messages.Add("columnHeader_ContentRating", "Inhaltsbewertung");
			m_messages.Add("columnHeader_SpotifyID", "Spotify-Titel-ID");
			m_messages.Add("columnHeader_Playlist", "Wiedergabeliste");
			m_messages.Add("columnHeader_CreationDate", "Eintrag erstellt");
			m_messages.Add("columnHeader_ArtistAlias", "Künstler-Alias");
			m_messages.Add("columnHeader_AlbumAlias", "Album-Alias");
			m_messages.Add("columnHeader_Loved", "Favorit");
			m_messages.Add("columnHeader_Matched", "Zugeordnet");
			m_messages.Add("columnHeader_Normalization", "Normalisierung");
			m_messages.Add("columnHeader_VideoWidth", "Video-Breite");
			m_messages.Add("columnHeader_VideoHeight", "Video-Höhe");
			m_messages.Add("columnHeader_AppleMusic", "Apple Music");
			m_messages.Add("columnHeader_SortSeries", "Serienname für Sortierung");
			m_messages.Add("columnHeader_AlbumLoved", "Album-Favorit");
			m_messages.Add("columnHeader_Disliked", "Unbeliebt");
			m_messages.Add("columnHeader_PlaylistOnly", "Nur Wiedergabeliste");
			m_messages.Add("columnHeader_MovementName", "Satzname");
			m_messages.Add("columnHeader_MovementNumber", "Satznr.");
			m_messages.Add("columnHeader_MovementCount", "Satz Anzahl");
			m_messages.Add("columnHeader_FileType", "Dateityp");
			// The version is inserted as {0}; every other part of the title is fixed text.
			m_messages.Add("FormStart_FormStart", "iTunes2Spotify (und mehr...) v{0} © 2018 by Jane Example");
			m_messages.Add("FormStart_lbliTunesLibrary", "iTunes-Bibliothek");
			// This is a single fixed sentence without placeholders; GetMessage returns it as is.
			m_messages.Add("FormStart_lbliTunesLibraryNotFound", "Ihre iTunes-Bibliothek konnte nicht automatisch gefunden werden. Klicken Sie hier für weitere Informationen.");
			m_messages.Add("FormStart_ctrlBtnAnalyze", "Analyse");
			m_messages.Add("FormStart_ctrlTabControl_ctrlTabPageAnalyze", "Analyse");
			m_messages.Add("FormStart_ctrlTabControl_lblMusicFolder", "iTunes-Musik-Ordner");
			m_messages.Add("FormStart_ctrlTabControl_ctrlTabPageFile", "Datei-Export");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBOptionsFile", "Export-Optionen");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBOptionsFile_lblExportType", "Export-Typ");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBOptionsFile_lblNewline", "Zeilenumbruch-Sequenz");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBOptionsFile_lblDirectorySeparator", "Verzeichnis-Separator");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBOptionsFile_ctrlCheckReplaceMusicFolder", "Ersetze iTunes-\r\nMusik-Ordner");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBOptionsFile_lblExportFolder", "Export-Ordner");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBOptionsFile_ctrlCheckIncludeDisabledFile", "Inklusive inaktive Titel");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBOptionsFile_lblEncoding", "Codierung");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBPlaylistsFile", "Wiedergabelisten");
			// {0:N0} takes a count. For example, 3 gives "Exportiere 3 selektierte
			// Wiedergabelisten", and 1500 under de-DE gives "Exportiere 1.500 selektierte
			// Wiedergabelisten".
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBPlaylistsFile_ctrlBtnSaveToFile", "Exportiere {0:N0} selektierte Wiedergabelisten");
			m_messages.Add("FormStart_ctrlTabControl_ctrlTabPageSpotify", "Export nach Spotify");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBPlaylistsSpotify", "Wiedergabelisten");
			// This uses the same template as the file-export button but under its own key, so the
			// two can be changed independently.
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBPlaylistsSpotify_ctrlBtnSaveToSpotify", "Exportiere {0:N0} selektierte Wiedergabelisten");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBLog", "Log");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBLog_ctrlCheckAutoSaveLog", "Speichere Logdatei im Verzeichnis");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBLog_ctrlBtnClearLog", "Leere Log");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBLog_ctrlBtnSaveLog", "Speichere Log");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBOptionsSpotify", "Export-Optionen");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBOptionsSpotify_ctrlCheckRetrySkippedTracks", "Wiederhole früher übersprungene Titel");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBOptionsSpotify_ctrlBtnRegister", "Registrieren");
			// The two \r\n sequences split the label into three lines. As in
			// msgUnregistredVersion, the number 20 is literal text.
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBOptionsSpotify_lblRegisterInfo", "Die unregistrierte Version ist limitiert auf 20 Titel pro Wiedergabeliste.\r\nBitte registrieren, um unlimitierte Anzahl Titel pro Wiedergabeliste\r\nnach Spotify zu exportieren.");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBOptionsSpotify_lblMode", "Export-Modus");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBOptionsSpotify_ctrlCheckIncludeDisabledSpotify", "Inklusive inaktive Titel");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBOptionsSpotify_ctrlCheckSaveToMyMusic", "Speichere Titel in deinen Lieblingssongs falls");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBOptionsSpotify_lblActionIfMultipleFound", "Aktion falls keiner der Titel mit der Dauer übereinstimmt");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBOptionsSpotify_lblSeconds", "Sekunden erlaubter Abweichung");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBOptionsSpotify_ctrlCheckDurationDelta", "Falls mehrere Titel gefunden werden, vergleiche die Dauer mit");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBOptionsSpotify_ctrlCheckTryAgainWithoutAlbum", "Falls der Titel nicht gefunden wird, versuche es erneut ohne Album-Suchkriterium");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBOptionsSpotify_ctrlCheckSaveMappings", "Spotify-Zuweisungen für zukünftige Exportläufe speichern");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBOptionsSpotify_lblActionIfNotFound", "Aktion falls der Titel (immer noch) nicht gefunden wird");
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBOptionsSpotify_ctrlCheckPublicPL", "Erstelle öffentliche Wiedergabelisten");
			// Two arguments on two lines: {0} follows "Registriert für" and {1} follows "E-Mail".
			m_messages.Add("FormStart_ctrlTabControl_ctrlGBOptionsSpotify_lblRegistered", "Registriert für: {0}\r\nE-Mail: {1}");
			m_messages.Add("FormSpotifySearch_FormSpotifySearch", "Spotify-Suche");
			m_messages.Add("FormSpotifySearch_ctrlGBAction", "Wähle Aktion");
			m_messages.Add("FormSpotifySearch_ctrlGBAction_ctrlBtnAlbumAlias", "Erfasse Album Alias ...");
			m_messages.Add("FormSpotifySearch_ctrlGBAction_ctrlBtnUse", "Verwende selektierten Titel");
			m_messages.Add("FormSpotifySearch_ctrlGBAction_ctrlBtnArtistAlias", "Erfasse Künstler Alias ...");
			m_messages.Add("FormSpotifySearch_ctrlGBAction_ctrlBtnClose", "_Abbrechen");
			// The \r\n sequences wrap this checkbox caption onto three lines.
			m_messages.Add("FormSpotifySearch_ctrlGBAction_ctrlCheckRemember", "Aktion für diesen Titel\r\nmerken und bei einem\r\nzukünftigen Export anwenden");
			m_messages.Add("FormSpotifySearch_ctrlGBAction_ctrlBtnSkipAlbum", "Album immer überspringen");
			m_messages.Add("FormSpotifySearch_ctrlGBAction_ctrlBtnSkipArtist", "Künstler immer überspringen");
			// The \r\n splits the button caption onto two lines.
			m_messages.Add("FormSpotifySearch_ctrlGBAction_ctrlBtnAdd", "Selektierte Titel zur\r\nWiedergabeliste hinzufügen");
			m_messages.Add("FormSpotifySearch_ctrlGBAction_ctrlBtnSkipTrack", "Titel überspringen");
			m_messages.Add("FormSpotifySearch_ctrlBtnCancel", "Export _abbrechen");
			m_messages.Add("FormSpotifySearch_ctrlGBSpotify", "Spotify");
			// Line breaks with "- " prefixes build a multi-line hint list inside one string. There
			// are no placeholders, so it is safe to pass straight to a label without formatting.
			m_messages.Add("FormSpotifySearch_ctrlGBSpotify_lblSearchInfo", "Einige Hinweise, falls ein Titel nicht gefunden wird:\r\n- Versuchen Sie ähnliche Schreibweisen des Künstlers, Titels und/oder Albums.\r\n- Versuchen Sie nur nach Künstler und Album zu suchen und sehen Sie sich die Suchresultate an.\r\n- Versuchen Sie nur nach dem Titelnamen (oder einem Teil davon) zu suchen und sehen Sie sich die Suchresultate an.");
			m_messages.Add("FormSpotifySearch_ctrlGBSpotify_lblMaxResults", "Max. Suchresultate");
			m_messages.Add("FormSpotifySearch_ctrlGBSpotify_lblArtist", "Künstler");
			m_messages.Add("FormSpotifySearch_ctrlGBSpotify_lblAlbum", "Album");
			m_messages.Add("FormSpotifySearch_ctrlGBSpotify_ctrlBtnStop", "Wiedergabe stoppen");
			m_messages.Add("FormSpotifySearch_ctrlGBSpotify_lblPlayback", "Zeile doppelklicken für die Wiedergabe im Spotify Web-Player");
			m_messages.Add("FormSpotifySearch_ctrlGBSpotify_lblTrackName", "Titel");
			m_messages.Add("FormSpotifySearch_ctrlGBSpotify_lblAnything", "Freie Suche");
			m_messages.Add("FormSpotifySearch_ctrlGBSpotify_ctrlBtnSearch", "_Suchen");
			m_messages.Add("FormSpotifySearch_ctrlGBiTunesTrack", "iTunes-Titel");
			m_messages.Add("FormRegister_FormRegister", "Registrierung");
			m_messages.Add("FormRegister_ctrlBtnCancel", "_Abbrechen");
			m_messages.Add("FormRegister_ctrlGBApplyKey", "Key anwenden");
			m_messages.Add("FormRegister_ctrlGBApplyKey_lblKey", "Bitte den Key hier aus der Zwischenablage einfügen oder das Keyfile mittels 'Keyfile laden' auswählen.");
			m_messages.Add("FormRegister_ctrlGBApplyKey_ctrlBtnLoadKey", "Keyfile laden");
			m_messages.Add("FormRegister_ctrlGBPayPal", "Erhalte ein Keyfile");
			m_messages.Add("FormRegister_ctrlGBPayPal_ctrlBtnOnlineForm", "Öffne Online-Formular");
			// This is fixed text with no placeholders; "24h" is part of the sentence, not a value
			// supplied by callers.
			m_messages.Add("FormRegister_ctrlGBPayPal_lblPayPal", "Bitte verwenden Sie das Online-Formular für die Registrierung. Das Keyfile werden Sie innert 24h erhalten.");
			m_messages.Add("FormRegister_ctrlBtnUseKey", "_Key anwenden");
			m_messages.Add("FormRegisterInfo_FormRegisterInfo", "Registrierungs-Info");
			m_messages.Add("FormRegisterInfo_ctrlBtnClose", "Schliessen");
			m_messages.Add("FormRegisterInfo_ctrlBtnUnregister", "Registrierung aufheben");
			m_messages.Add("FormRegisterInfo_ctrlGBLicInfo", "Lizenz-Information");
			m_messages.Add("FormRegisterInfo_ctrlGBLicInfo_lblLicVersion", "Lizenzversion:");
			m_messages.Add("FormRegisterInfo_ctrlGBLicInfo_lbLicDate", "Lizenzdatum:");
			m_messages.Add("FormRegisterInfo_ctrlGBLicInfo_lblEmail", "E-Mail:");
			m_messages.Add("FormRegisterInfo_ctrlGBLicInfo_lblUserName", "Benutzername:");
			m_messages.Add("FormRegisterInfo_ctrlGBLicInfo_lblApp", "Applikation:");
			m_messages.Add("FormManageData_ctrlBtnCancel", "_Abbrechen");
			// The key names in parentheses, F2 and Del, are only part of the display text; this
			// class binds no keys.
			m_messages.Add("m_command_Edit", "Editieren (F2)");
			m_messages.Add("m_command_Delete", "Löschen (Del)");
			// This is the last German entry. The angle brackets belong to the text, matching the
			// English "<skip>" stored under the same key.
			m_messages.Add("FormManageSearchResults_lblSkip", "<überspringen>");
		}

		#endregion
	}
}
