/*
 * Stores user-facing message strings as labels whose text comes from the form's localized
 * resources, so callers fetch a message by the label's name. InitializeComponent creates each
 * label, applies its resources, sets its Name and adds it to the form's Controls. GetMessage then
 * finds a label by that Name and returns its Text. Constructing the form is enough for lookups to
 * work; it does not have to be shown.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace iTunes2Spotify
{
	public class FormMessageText : Form
	{
		/// <summary>
		/// Designer container. Nothing here assigns it, so it stays null, and Dispose checks for
		/// that.
		/// </summary>
		private IContainer components = null;

		private Label msgOverwrite;

		private Label msgSuccessfullyExported;

		private Label msgInvalidSpotifyEmail;

		private Label msgContinueAsUnregistred;

		private Label msgUserCancelled;

		private Label msgImportStarted;

		private Label msgImportingPlaylists;

		private Label msgUnregistredVersion;

		private Label msgSkippingTracks;

		private Label msgTrackUriKnown;

		private Label msgSkipArtist;

		private Label msgSkipAlbum;

		private Label msgCreatingPlaylist;

		private Label msgPrivate;

		private Label msgPublic;

		private Label msgPlaylistCreated;

		private Label msgAddingTracks;

		private Label msgTracksAdded;

		private Label msgTracksSkipped;

		private Label msgSavingTracksToLibrary;

		private Label msgTracksSaved;

		private Label msgNoTracksFound;

		private Label msgImportFinished;

		private Label msgLogSaved;

		private Label msgKeyApplied;

		private Label msgKeyRemoved;

		private Label msgSpotifyAppNotRunning;

		private Label msgSpotifyWebHelperNotRunning;

		private Label msgNotFoundOpenSearchDialog;

		private Label msgCouldntConnect;

		private Label msgFileNotFound;

		private Label lblOpenSearchDialog;

		private Label lblSkipTrack;

		private Label msgSpotifyLogon;

		private Label msgLoginSuccessful;

		private Label msgLoginNotSuccessful;

		private Label msgSearching;

		private Label msgSearchString;

		private Label msgNotFoundTryAgainWithoutAlbum;

		private Label msgNotFoundTryAgain;

		private Label msgTrackFound;

		private Label msgTrackManuallyAdded;

		private Label msgNotFoundSkippingTrack;

		private Label msgTracksFound;

		private Label msgMatchFoundSearchCriterias;

		private Label msgMatchFoundDurations;

		private Label msgNoMatchFound;

		private Label msgNoMatchFoundSkipping;

		private Label msgUserSkippedTrack;

		private Label msgSureToSkipAlbum;

		private Label msgOfArtist;

		private Label msgUserSkippedAlbum;

		private Label msgSureToSkipArtist;

		private Label msgUserSkippedArtist;

		private Label msgSureToCancelAll;

		private Label msgSureToUnregister;

		private Label msgInvalidKey;

		private Label msgEmptyExportFolder;

		private Label msgNewVersion;

		private Label msgUsingLatestVersion;

		private Label msgAccessTokenExpired;

		private Label msgStillSaveData;

		private Label lblExportModeNew;

		private Label lblExportModeAppend;

		private Label msgTracksAlreadyPresent;

		private Label msgNoTracksLeftToBeAdded;

		private Label msgLookingForPlaylist;

		private Label msgPlaylistFound;

		private Label msgPlaylistNotFound;

		private Label msgGettingPlaylistTracks;

		/// <summary>
		/// Builds every message label at once, so GetMessage works right after construction.
		/// </summary>
		public FormMessageText()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Scans only the form's top-level controls and compares Name exactly, so case matters.
		/// Returns the first match, or null if no control has that name.
		/// </summary>
		private Control GetControl(string name)
		{
			foreach (Control control in Controls)
			{
				if (control.Name == name)
				{
					return control;
				}
			}
			return null;
		}

		/// <summary>
		/// An unknown name gives an empty string, not null; for example,
		/// GetMessage("msgNoSuchLabel") returns "". Callers can therefore display or format the
		/// result without a null check.
		/// </summary>
		public string GetMessage(string name)
		{
			Control control = GetControl(name);
			if (control != null)
			{
				return control.Text;
			}
			return string.Empty;
		}

		/// <summary>
		/// Releases the designer container only on explicit disposal, then lets the base Form
		/// dispose its child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Each label's Name must equal its resource key and the string callers pass to GetMessage.
		/// A label created here but never added to Controls could not be found by GetControl.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormMessageText));
			msgOverwrite = new Label();
			msgSuccessfullyExported = new Label();
			msgInvalidSpotifyEmail = new Label();
			msgContinueAsUnregistred = new Label();
			msgUserCancelled = new Label();
			msgImportStarted = new Label();
			msgImportingPlaylists = new Label();
			msgUnregistredVersion = new Label();
			msgSkippingTracks = new Label();
			msgTrackUriKnown = new Label();
			msgSkipArtist = new Label();
			msgSkipAlbum = new Label();
			msgCreatingPlaylist = new Label();
			msgPrivate = new Label();
			msgPublic = new Label();
			msgPlaylistCreated = new Label();
			msgAddingTracks = new Label();
			msgTracksAdded = new Label();
			msgTracksSkipped = new Label();
			msgSavingTracksToLibrary = new Label();
			msgTracksSaved = new Label();
			msgNoTracksFound = new Label();
			msgImportFinished = new Label();
			msgLogSaved = new Label();
			msgKeyApplied = new Label();
			msgKeyRemoved = new Label();
			msgSpotifyAppNotRunning = new Label();
			msgSpotifyWebHelperNotRunning = new Label();
			msgNotFoundOpenSearchDialog = new Label();
			msgCouldntConnect = new Label();
			msgFileNotFound = new Label();
			lblOpenSearchDialog = new Label();
			lblSkipTrack = new Label();
			msgSpotifyLogon = new Label();
			msgLoginSuccessful = new Label();
			msgLoginNotSuccessful = new Label();
			msgSearching = new Label();
			msgSearchString = new Label();
			msgNotFoundTryAgainWithoutAlbum = new Label();
			msgNotFoundTryAgain = new Label();
			msgTrackFound = new Label();
			msgTrackManuallyAdded = new Label();
			msgNotFoundSkippingTrack = new Label();
			msgTracksFound = new Label();
			msgMatchFoundSearchCriterias = new Label();
			msgMatchFoundDurations = new Label();
			msgNoMatchFound = new Label();
			msgNoMatchFoundSkipping = new Label();
			msgUserSkippedTrack = new Label();
			msgSureToSkipAlbum = new Label();
			msgOfArtist = new Label();
			msgUserSkippedAlbum = new Label();
			msgSureToSkipArtist = new Label();
			msgUserSkippedArtist = new Label();
			msgSureToCancelAll = new Label();
			msgSureToUnregister = new Label();
			msgInvalidKey = new Label();
			msgEmptyExportFolder = new Label();
			msgNewVersion = new Label();
			msgUsingLatestVersion = new Label();
			msgAccessTokenExpired = new Label();
			msgStillSaveData = new Label();
			lblExportModeNew = new Label();
			lblExportModeAppend = new Label();
			msgTracksAlreadyPresent = new Label();
			msgNoTracksLeftToBeAdded = new Label();
			msgLookingForPlaylist = new Label();
			msgPlaylistFound = new Label();
			msgPlaylistNotFound = new Label();
			msgGettingPlaylistTracks = new Label();
			SuspendLayout();
			resources.ApplyResources(msgOverwrite, "msgOverwrite");
			msgOverwrite.Name = "msgOverwrite";
			resources.ApplyResources(msgSuccessfullyExported, "msgSuccessfullyExported");
			msgSuccessfullyExported.Name = "msgSuccessfullyExported";
			resources.ApplyResources(msgInvalidSpotifyEmail, "msgInvalidSpotifyEmail");
			msgInvalidSpotifyEmail.Name = "msgInvalidSpotifyEmail";
			resources.ApplyResources(msgContinueAsUnregistred, "msgContinueAsUnregistred");
			msgContinueAsUnregistred.Name = "msgContinueAsUnregistred";
			resources.ApplyResources(msgUserCancelled, "msgUserCancelled");
			msgUserCancelled.Name = "msgUserCancelled";
			resources.ApplyResources(msgImportStarted, "msgImportStarted");
			msgImportStarted.Name = "msgImportStarted";
			resources.ApplyResources(msgImportingPlaylists, "msgImportingPlaylists");
			msgImportingPlaylists.Name = "msgImportingPlaylists";
			resources.ApplyResources(msgUnregistredVersion, "msgUnregistredVersion");
			msgUnregistredVersion.Name = "msgUnregistredVersion";
			resources.ApplyResources(msgSkippingTracks, "msgSkippingTracks");
			msgSkippingTracks.Name = "msgSkippingTracks";
			resources.ApplyResources(msgTrackUriKnown, "msgTrackUriKnown");
			msgTrackUriKnown.Name = "msgTrackUriKnown";
			resources.ApplyResources(msgSkipArtist, "msgSkipArtist");
			msgSkipArtist.Name = "msgSkipArtist";
			resources.ApplyResources(msgSkipAlbum, "msgSkipAlbum");
			msgSkipAlbum.Name = "msgSkipAlbum";
			resources.ApplyResources(msgCreatingPlaylist, "msgCreatingPlaylist");
			msgCreatingPlaylist.Name = "msgCreatingPlaylist";
			resources.ApplyResources(msgPrivate, "msgPrivate");
			msgPrivate.Name = "msgPrivate";
			resources.ApplyResources(msgPublic, "msgPublic");
			msgPublic.Name = "msgPublic";
			resources.ApplyResources(msgPlaylistCreated, "msgPlaylistCreated");
			msgPlaylistCreated.Name = "msgPlaylistCreated";
			resources.ApplyResources(msgAddingTracks, "msgAddingTracks");
			msgAddingTracks.Name = "msgAddingTracks";
			resources.ApplyResources(msgTracksAdded, "msgTracksAdded");
			msgTracksAdded.Name = "msgTracksAdded";
			resources.ApplyResources(msgTracksSkipped, "msgTracksSkipped");
			msgTracksSkipped.Name = "msgTracksSkipped";
			resources.ApplyResources(msgSavingTracksToLibrary, "msgSavingTracksToLibrary");
			msgSavingTracksToLibrary.Name = "msgSavingTracksToLibrary";
			resources.ApplyResources(msgTracksSaved, "msgTracksSaved");
			msgTracksSaved.Name = "msgTracksSaved";
			resources.ApplyResources(msgNoTracksFound, "msgNoTracksFound");
			msgNoTracksFound.Name = "msgNoTracksFound";
			resources.ApplyResources(msgImportFinished, "msgImportFinished");
			msgImportFinished.Name = "msgImportFinished";
			resources.ApplyResources(msgLogSaved, "msgLogSaved");
			msgLogSaved.Name = "msgLogSaved";
			resources.ApplyResources(msgKeyApplied, "msgKeyApplied");
			msgKeyApplied.Name = "msgKeyApplied";
			resources.ApplyResources(msgKeyRemoved, "msgKeyRemoved");
			msgKeyRemoved.Name = "msgKeyRemoved";
			resources.ApplyResources(msgSpotifyAppNotRunning, "msgSpotifyAppNotRunning");
			msgSpotifyAppNotRunning.Name = "msgSpotifyAppNotRunning";
			resources.ApplyResources(msgSpotifyWebHelperNotRunning, "msgSpotifyWebHelperNotRunning");
			msgSpotifyWebHelperNotRunning.Name = "msgSpotifyWebHelperNotRunning";
			resources.ApplyResources(msgNotFoundOpenSearchDialog, "msgNotFoundOpenSearchDialog");
			msgNotFoundOpenSearchDialog.Name = "msgNotFoundOpenSearchDialog";
			resources.ApplyResources(msgCouldntConnect, "msgCouldntConnect");
			msgCouldntConnect.Name = "msgCouldntConnect";
			resources.ApplyResources(msgFileNotFound, "msgFileNotFound");
			msgFileNotFound.Name = "msgFileNotFound";
			resources.ApplyResources(lblOpenSearchDialog, "lblOpenSearchDialog");
			lblOpenSearchDialog.Name = "lblOpenSearchDialog";
			resources.ApplyResources(lblSkipTrack, "lblSkipTrack");
			lblSkipTrack.Name = "lblSkipTrack";
			resources.ApplyResources(msgSpotifyLogon, "msgSpotifyLogon");
			msgSpotifyLogon.Name = "msgSpotifyLogon";
			resources.ApplyResources(msgLoginSuccessful, "msgLoginSuccessful");
			msgLoginSuccessful.Name = "msgLoginSuccessful";
			resources.ApplyResources(msgLoginNotSuccessful, "msgLoginNotSuccessful");
			msgLoginNotSuccessful.Name = "msgLoginNotSuccessful";
			resources.ApplyResources(msgSearching, "msgSearching");
			msgSearching.Name = "msgSearching";
			resources.ApplyResources(msgSearchString, "msgSearchString");
			msgSearchString.Name = "msgSearchString";
			resources.ApplyResources(msgNotFoundTryAgainWithoutAlbum, "msgNotFoundTryAgainWithoutAlbum");
			msgNotFoundTryAgainWithoutAlbum.Name = "msgNotFoundTryAgainWithoutAlbum";
			resources.ApplyResources(msgNotFoundTryAgain, "msgNotFoundTryAgain");
			msgNotFoundTryAgain.Name = "msgNotFoundTryAgain";
			resources.ApplyResources(msgTrackFound, "msgTrackFound");
			msgTrackFound.Name = "msgTrackFound";
			resources.ApplyResources(msgTrackManuallyAdded, "msgTrackManuallyAdded");
			msgTrackManuallyAdded.Name = "msgTrackManuallyAdded";
			resources.ApplyResources(msgNotFoundSkippingTrack, "msgNotFoundSkippingTrack");
			msgNotFoundSkippingTrack.Name = "msgNotFoundSkippingTrack";
			resources.ApplyResources(msgTracksFound, "msgTracksFound");
			msgTracksFound.Name = "msgTracksFound";
			resources.ApplyResources(msgMatchFoundSearchCriterias, "msgMatchFoundSearchCriterias");
			msgMatchFoundSearchCriterias.Name = "msgMatchFoundSearchCriterias";
			resources.ApplyResources(msgMatchFoundDurations, "msgMatchFoundDurations");
			msgMatchFoundDurations.Name = "msgMatchFoundDurations";
			resources.ApplyResources(msgNoMatchFound, "msgNoMatchFound");
			msgNoMatchFound.Name = "msgNoMatchFound";
			resources.ApplyResources(msgNoMatchFoundSkipping, "msgNoMatchFoundSkipping");
			msgNoMatchFoundSkipping.Name = "msgNoMatchFoundSkipping";
			resources.ApplyResources(msgUserSkippedTrack, "msgUserSkippedTrack");
			msgUserSkippedTrack.Name = "msgUserSkippedTrack";
			resources.ApplyResources(msgSureToSkipAlbum, "msgSureToSkipAlbum");
			msgSureToSkipAlbum.Name = "msgSureToSkipAlbum";
			resources.ApplyResources(msgOfArtist, "msgOfArtist");
			msgOfArtist.Name = "msgOfArtist";
			resources.ApplyResources(msgUserSkippedAlbum, "msgUserSkippedAlbum");
			msgUserSkippedAlbum.Name = "msgUserSkippedAlbum";
			resources.ApplyResources(msgSureToSkipArtist, "msgSureToSkipArtist");
			msgSureToSkipArtist.Name = "msgSureToSkipArtist";
			resources.ApplyResources(msgUserSkippedArtist, "msgUserSkippedArtist");
			msgUserSkippedArtist.Name = "msgUserSkippedArtist";
			resources.ApplyResources(msgSureToCancelAll, "msgSureToCancelAll");
			msgSureToCancelAll.Name = "msgSureToCancelAll";
			resources.ApplyResources(msgSureToUnregister, "msgSureToUnregister");
			msgSureToUnregister.Name = "msgSureToUnregister";
			resources.ApplyResources(msgInvalidKey, "msgInvalidKey");
			msgInvalidKey.Name = "msgInvalidKey";
			resources.ApplyResources(msgEmptyExportFolder, "msgEmptyExportFolder");
			msgEmptyExportFolder.Name = "msgEmptyExportFolder";
			resources.ApplyResources(msgNewVersion, "msgNewVersion");
			msgNewVersion.Name = "msgNewVersion";
			resources.ApplyResources(msgUsingLatestVersion, "msgUsingLatestVersion");
			msgUsingLatestVersion.Name = "msgUsingLatestVersion";
			resources.ApplyResources(msgAccessTokenExpired, "msgAccessTokenExpired");
			msgAccessTokenExpired.Name = "msgAccessTokenExpired";
			resources.ApplyResources(msgStillSaveData, "msgStillSaveData");
			msgStillSaveData.Name = "msgStillSaveData";
			resources.ApplyResources(lblExportModeNew, "lblExportModeNew");
			lblExportModeNew.Name = "lblExportModeNew";
			resources.ApplyResources(lblExportModeAppend, "lblExportModeAppend");
			lblExportModeAppend.Name = "lblExportModeAppend";
			resources.ApplyResources(msgTracksAlreadyPresent, "msgTracksAlreadyPresent");
			msgTracksAlreadyPresent.Name = "msgTracksAlreadyPresent";
			resources.ApplyResources(msgNoTracksLeftToBeAdded, "msgNoTracksLeftToBeAdded");
			msgNoTracksLeftToBeAdded.Name = "msgNoTracksLeftToBeAdded";
			resources.ApplyResources(msgLookingForPlaylist, "msgLookingForPlaylist");
			msgLookingForPlaylist.Name = "msgLookingForPlaylist";
			resources.ApplyResources(msgPlaylistFound, "msgPlaylistFound");
			msgPlaylistFound.Name = "msgPlaylistFound";
			resources.ApplyResources(msgPlaylistNotFound, "msgPlaylistNotFound");
			msgPlaylistNotFound.Name = "msgPlaylistNotFound";
			resources.ApplyResources(msgGettingPlaylistTracks, "msgGettingPlaylistTracks");
			msgGettingPlaylistTracks.Name = "msgGettingPlaylistTracks";
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(msgGettingPlaylistTracks);
			base.Controls.Add(msgPlaylistNotFound);
			base.Controls.Add(msgPlaylistFound);
			base.Controls.Add(msgLookingForPlaylist);
			base.Controls.Add(msgNoTracksLeftToBeAdded);
			base.Controls.Add(msgTracksAlreadyPresent);
			base.Controls.Add(lblExportModeAppend);
			base.Controls.Add(lblExportModeNew);
			base.Controls.Add(msgStillSaveData);
			base.Controls.Add(msgAccessTokenExpired);
			base.Controls.Add(msgUsingLatestVersion);
			base.Controls.Add(msgNewVersion);
			base.Controls.Add(msgEmptyExportFolder);
			base.Controls.Add(msgInvalidKey);
			base.Controls.Add(msgSureToUnregister);
			base.Controls.Add(msgSureToCancelAll);
			base.Controls.Add(msgUserSkippedArtist);
			base.Controls.Add(msgSureToSkipArtist);
			base.Controls.Add(msgUserSkippedAlbum);
			base.Controls.Add(msgOfArtist);
			base.Controls.Add(msgSureToSkipAlbum);
			base.Controls.Add(msgUserSkippedTrack);
			base.Controls.Add(msgNoMatchFoundSkipping);
			base.Controls.Add(msgNoMatchFound);
			base.Controls.Add(msgMatchFoundDurations);
			base.Controls.Add(msgMatchFoundSearchCriterias);
			base.Controls.Add(msgTracksFound);
			base.Controls.Add(msgNotFoundSkippingTrack);
			base.Controls.Add(msgTrackManuallyAdded);
			base.Controls.Add(msgTrackFound);
			base.Controls.Add(msgNotFoundTryAgain);
			base.Controls.Add(msgNotFoundTryAgainWithoutAlbum);
			base.Controls.Add(msgSearchString);
			base.Controls.Add(msgSearching);
			base.Controls.Add(msgLoginNotSuccessful);
			base.Controls.Add(msgLoginSuccessful);
			base.Controls.Add(msgSpotifyLogon);
			base.Controls.Add(lblSkipTrack);
			base.Controls.Add(lblOpenSearchDialog);
			base.Controls.Add(msgFileNotFound);
			base.Controls.Add(msgCouldntConnect);
			base.Controls.Add(msgNotFoundOpenSearchDialog);
			base.Controls.Add(msgSpotifyWebHelperNotRunning);
			base.Controls.Add(msgSpotifyAppNotRunning);
			base.Controls.Add(msgKeyRemoved);
			base.Controls.Add(msgKeyApplied);
			base.Controls.Add(msgLogSaved);
			base.Controls.Add(msgImportFinished);
			base.Controls.Add(msgNoTracksFound);
			base.Controls.Add(msgTracksSaved);
			base.Controls.Add(msgSavingTracksToLibrary);
			base.Controls.Add(msgTracksSkipped);
			base.Controls.Add(msgTracksAdded);
			base.Controls.Add(msgAddingTracks);
			base.Controls.Add(msgPlaylistCreated);
			base.Controls.Add(msgPublic);
			base.Controls.Add(msgPrivate);
			base.Controls.Add(msgCreatingPlaylist);
			base.Controls.Add(msgSkipAlbum);
			base.Controls.Add(msgSkipArtist);
			base.Controls.Add(msgTrackUriKnown);
			base.Controls.Add(msgSkippingTracks);
			base.Controls.Add(msgUnregistredVersion);
			base.Controls.Add(msgImportingPlaylists);
			base.Controls.Add(msgImportStarted);
			base.Controls.Add(msgUserCancelled);
			base.Controls.Add(msgContinueAsUnregistred);
			base.Controls.Add(msgInvalidSpotifyEmail);
			base.Controls.Add(msgSuccessfullyExported);
			base.Controls.Add(msgOverwrite);
			Name = "FormMessageText";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
