/*
 * Runs the main window of a GTK# program that reads an iTunes library XML file, shows its
 * playlists and tracks, and exports checked playlists either as text playlist files or to Spotify
 * through CSpotifyHelper. The constructor builds the widgets, fills the option combo boxes,
 * registers controls with CSettings and restores their saved values, then loads the mapping data
 * set from Data.xml. The Load event checks the registration key, may check for an update, and
 * analyzes the library when its file exists. Analyse fills m_dataSetiTunesLibrary, which the three
 * playlist trees and the track grid all read. Long loops stay responsive by pumping GTK events
 * through SetProgressInfo and Application_DoEvents, so other handlers can run inside them.
 * m_dataSetData holds mappings shared with the manage dialogs and the Spotify helper, and SaveData
 * writes it back to disk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using Gdk;
using Gtk;
using iTunes2Spotify.Base;
using iTunes2Spotify.Base.Data;
using iTunes2Spotify.Base.Export2Text;
using iTunes2Spotify.Controls;
using iTunes2Spotify.Settings;
using IgeMacIntegration;
using Mono.Unix;
using Action = Gtk.Action;
using Environment = System.Environment;
using ProgressBar = Gtk.ProgressBar;
using Window = Gtk.Window;

namespace iTunes2Spotify
{
    /// <summary>
    /// Derives from iWindow, whose Load event and Cursor property are used throughout. The base
    /// constructor is given a top-level window type.
    /// </summary>
    public class FormStart : iWindow
    {
        /// <summary>
        /// Base address that the update check, the library help link and the download prompt append
        /// relative paths to. Those paths are joined by plain string concatenation, so this value
        /// must end with a slash.
        /// </summary>
        public const string WEBSITE = "https://itunes2spotify.example/";
        /// <summary>
        /// Relative path that CheckForUpdate downloads. The response is split on double quotes and
        /// the second piece is taken as the newest version.
        /// </summary>
        private const string VERSION_JS = "JS/VersionMac.js";
        /// <summary>
        /// Recipient of the mailto link opened by the Feedback menu item.
        /// </summary>
        public const string EMAIL = "info@itunes2spotify.example";
        /// <summary>
        /// Folder name looked up under the user's Music folder when the constructor tries to find
        /// the library on its own.
        /// </summary>
        private const string ITUNES_DIR = "iTunes";
        /// <summary>
        /// First library file name tried inside that folder. The constructor falls back to the next
        /// name only when this one is missing.
        /// </summary>
        private const string ITUNES_XML = "iTunes Music Library.xml";
        private const string ITUNES_XML_2 = "iTunes Library.xml";
        /// <summary>
        /// Appended to WEBSITE when the "library not found" link is clicked.
        /// </summary>
        private const string ITUNES_SETTINGS_PAGE = "iTunesSettings.html";

        /// <summary>
        /// Created lazily by whichever runs first, the search-results manager or the Spotify
        /// export, and then reused by both. It is bound to the form and to both data sets given at
        /// creation.
        /// </summary>
        private CSpotifyHelper m_spotifyHelper;

        /// <summary>
        /// True from the start of a Spotify export until Worker_RunWorkerCompleted. While set, the
        /// Spotify button acts as a cancel button, and FillPlaylistTracks turns the button off
        /// during its refill.
        /// </summary>
        private bool m_isExporting;
        /// <summary>
        /// Set at the end of the Load handler. Until then, ctrlBtnAnalyze_Click does not copy tree
        /// states into the settings, so the startup analysis cannot overwrite saved check and
        /// selection states with empty trees.
        /// </summary>
        private bool m_loaded;
        /// <summary>
        /// Updated by every Log call, even when the text is blank. GetLogFilename stamps log file
        /// names with it, so a saved log is named after its last entry, or after window creation if
        /// nothing was logged.
        /// </summary>
        private DateTime m_lastLogDate = DateTime.Now;
        /// <summary>
        /// Registration data. CheckKeyFile fills it from the stored key string, and removing the
        /// key replaces it with a fresh instance.
        /// </summary>
        private Lic m_lic = new Lic();
        private DataSetData m_dataSetDataTemp = new DataSetData();
        /// <summary>
        /// Mapping data such as search results, skip lists and aliases. LoadData reads it from
        /// DataFilePath; the manage dialogs and the Spotify helper change it; SaveData writes it
        /// and accepts the changes.
        /// </summary>
        private DataSetData m_dataSetData = new DataSetData();
        /// <summary>
        /// Library data filled by Analyse and cleared before each new analysis. The track grid is
        /// bound to its PlaylistTracks table, and all three playlist trees are filled from its
        /// Playlists table.
        /// </summary>
        private DataSetiTunesLibrary m_dataSetiTunesLibrary = new DataSetiTunesLibrary();
        /// <summary>
        /// Denominator for the progress bar fraction. It starts at 100 and is reset by each loop
        /// that reports progress.
        /// </summary>
        private int m_progressBarMaximum = 100;
        /// <summary>
        /// Current progress count. It is kept at or below ProgressBarMaximum by the property
        /// setter, and zero means the progress label stays empty.
        /// </summary>
        private int m_progressBarValue;

        /// <summary>
        /// Holds the action group and turns the XML strings in Build into the menubar and toolbars.
        /// Its accelerator group is attached to the window, which is what makes the Quit shortcut
        /// work.
        /// </summary>
        private UIManager UIManager;
        /// <summary>
        /// Analyze, Export to File and Export to Spotify share one radio group, so only one of them
        /// is active at a time. Each one's Activated handler switches the notebook to its page.
        /// </summary>
        private RadioAction m_command_Analyze;
        private RadioAction m_command_ExportToSpotify;
        private Action m_menuItem_Quit;
        private Action m_command_Settings;
        private Action m_menuItem_ManageSearchResults;
        private Action m_menuItem_ManageArtistsToSkip;
        private Action m_menuItem_ManageAlbumsToSkip;
        private Action m_menuItem_ManageArtistAlias;
        private Action m_menuItem_ManageAlbumAlias;
        private Action m_command_Help;
        private Action m_menuItem_CheckUpdate;
        private ToggleAction m_menuItem_AutoCheckUpdate;
        private Action m_menuItem_Feedback;
        private Action m_menuItem_Website;
        private RadioAction m_command_ExportToFile;
        private Action m_menuItem_About;
        /// <summary>
        /// Every widget field below is created and laid out by Build. The constructor and all
        /// handlers assume they are non-null, so Build must run before anything else touches them.
        /// </summary>
        private VBox ctrlVBoxMain;
        private MenuBar ctrlMenubar;
        private HBox ctrlHBoxToolbar;
        private Toolbar ctrlToolbarLeft;
        private Toolbar ctrlToolbar;
        private Toolbar ctrlToolbarRight;
        private Alignment ctrlAlignmentiTunesLibrary;
        private VBox ctrlVBoxiTunesLibrary;
        private LinkLabel lbliTunesLibraryNotFound;
        private HBox ctrlHBoxiTunesLibrary;
        private Label lbliTunesLibrary;
        private CtrlFileSystemTextBox ctrliTunesLibrary;
        private Button ctrlBtnAnalyze;
        /// <summary>
        /// Notebook with hidden tabs: page 0 is Analyze, 1 is Export to File and 2 is Export to
        /// Spotify. The page numbers in the three command handlers and in the constructor depend on
        /// this order.
        /// </summary>
        private Notebook ctrlTabControl;
        private VBox ctrlVBoxAnalyze;
        private HBox ctrlHBoxTreeViewSpotify;
        private CtrlTreeView ctrlTreeViewPlaylists;
        private VBox ctrlVBoxAnalyzeRight;
        private HBox ctrlHBoxPlayer;
        private MiniPlayer ctrlMiniPlayer;
        private ScrolledWindow ctrlScrolledWindowTracks;
        /// <summary>
        /// Bound in the constructor to the PlaylistTracks table. FillPlaylistTracks rebuilds its
        /// ListStore by hand each time a playlist is shown.
        /// </summary>
        private iDataGridView ctrlDataGridViewTracks;
        private HBox ctrlHBoxMusicFolder;
        private Label lblMusicFolder;
        private Entry ctrlMusicFolder;
        private HBox ctrlHBoxFile;
        private Frame ctrlGBPlaylistsFile;
        private Alignment ctrlAlignmentPlaylistsFile;
        private VBox ctrlVBoxTreeSpotify1;
        private CtrlTreeView ctrlTreeViewPlaylistsFile;
        private Button ctrlBtnSaveToFile;
        private Label lblGBPlaylistsFile;
        private VBox ctrlVBoxFileRight;
        private Frame ctrlGBOptionsFile;
        private Alignment ctrlAlignmentOptionsFile;
        private Table ctrlTableExportOptionsFile;
        private iComboBox ctrlCBEncoding;
        private iComboBox ctrlCBExportType;
        private iComboBox ctrlCBNewline;
        private CheckBox ctrlCheckIncludeDisabledFile;
        private CheckBox ctrlCheckReplaceMusicFolder;
        private CtrlFileSystemTextBox ctrlExportFolder;
        private HBox ctrlHBoxDirectorySeparator;
        private Entry ctrlDirectorySeparator;
        private VBox ctrlVBoxReplaceMusicFolder;
        private Entry ctrlMusicFolderLocal;
        private Entry ctrlMusicFolderReplacement;
        private Label lblDirectorySeparator;
        private Label lblEncoding;
        private Label lblExportFolder;
        private Label lblExportType;
        private Label lblNewline;
        private Label lblGBOptionsFile;
        private HBox ctrlHBoxSpotify;
        private Frame ctrlGBPlaylistsSpotify;
        private Alignment ctrlAlignmentPlaylistsSpotify;
        private VBox ctrlVBoxTreeSpotify;
        private CtrlTreeView ctrlTreeViewPlaylistsSpotify;
        private Button ctrlBtnSaveToSpotify;
        private Label lblGBPlaylistsSpotify;
        private VBox ctrlVBoxSpotifyRight;
        private Frame ctrlGBOptionsSpotify;
        private Alignment ctrlAlignmentOptionsSpotify;
        private Table ctrlTableExportOptionsSpotify;
        private Frame ctrlBorderRegister;
        private EventBox ctrlEventBoxRegister;
        private VBox ctrlVBoxRegister;
        private HBox ctrlHBoxRegister;
        private Label lblRegisterInfo;
        private VBox ctrlVBoxBtnRegister;
        private Label lblSpacerTop;
        private Button ctrlBtnRegister;
        private Label lblSpacerBottom;
        private LinkLabel lblRegistered;
        private iComboBox ctrlCBActionIfMultipleFound;
        private iComboBox ctrlCBActionIfNotFound;
        private iComboBox ctrlCBExportMode;
        private iComboBox ctrlCBSaveToMyMusic;
        private CheckBox ctrlCheckDurationDelta;
        private CheckBox ctrlCheckIncludeDisabledSpotify;
        private CheckBox ctrlCheckPublicPL;
        private CheckBox ctrlCheckRetrySkippedTracks;
        private CheckBox ctrlCheckSaveMappings;
        private CheckBox ctrlCheckSaveToMyMusic;
        private CheckBox ctrlCheckTryAgainWithoutAlbum;
        private SpinButton ctrlDurationDelta;
        private Label lblActionIfMultipleFound;
        private Label lblActionIfNotFound;
        private Label lblMode;
        private Label lblSeconds;
        private Label lblSpacer;
        private Label lblGBOptionsSpotify;
        private Frame ctrlGBLog;
        private Alignment ctrlAlignmentLog;
        private VBox ctrlVBoxLog;
        private ScrolledWindow GtkScrolledWindow3;
        /// <summary>
        /// Read-only text view. Text reaches it only through the Log overloads, and ClearLog
        /// empties it.
        /// </summary>
        private TextView ctrlLog;
        private HBox ctrlHBoxLog;
        private CheckBox ctrlCheckAutoSaveLog;
        private CtrlFileSystemTextBox ctrlLogFolder;
        private Button ctrlBtnClearLog;
        private Button ctrlBtnSaveLog;
        private Label lblGBLog;
        private Label lblTabPageSpotify;
        private Alignment ctrlAlignmentProgressbar;
        private HBox ctrlHBoxProgressBar;
        private ProgressBar ctrlProgressBar;
        private Label lblProgressInfo;

        /// <summary>
        /// Builds and wires the window, detects the library file, sets up the track grid columns,
        /// translates texts, and restores settings. Order matters here: widgets first, then
        /// templates that are saved before labels get overwritten, then combo items before saved
        /// selections are applied.
        /// </summary>
        public FormStart()
            : base(Gtk.WindowType.Toplevel)
        {
            // Creates every widget and action. Everything after this line uses those fields.
            Build();

            // Right-aligns the number shown in the duration spin button.
            ctrlDurationDelta.Alignment = 1;

            // Shows the Spotify page first and marks the matching toolbar radio action as active,
            // so the toolbar and the notebook agree.
            ctrlTabControl.Page = 2;
            m_command_ExportToSpotify.Active = true;

            lblRegistered.HeightRequest = 31;
            // FormStart_Load does the work that needs the window to exist, such as the key check,
            // the update check and the first analysis.
            base.Load += FormStart_Load;
            base.DeleteEvent += FormStart_DeleteEvent;
            // Each insertion into the log buffer re-checks whether Save log can be used. ClearLog
            // calls the same handler itself, since clearing is not an insertion.
            ctrlLog.Buffer.InsertText += ctrlLog_TextChanged;

            // The log folder box opens a folder chooser, and its dialog title is taken from the
            // auto-save checkbox label.
            ctrlLogFolder.DialogType = CtrlFileSystemTextBox_DialogTypes.SelectFolderDialog;
            ctrlLogFolder.ControlTextForDialogTitle = ctrlCheckAutoSaveLog;
            ctrliTunesLibrary.ControlTextForDialogTitle = lbliTunesLibrary;
            // Pale yellow background behind the registration box.
            ctrlEventBoxRegister.ModifyBg(StateType.Normal, new Gdk.Color(255, 255, 225));
            // Static owner window that iMessageBox uses for the message boxes it shows.
            iMessageBox.m_Window = this;

            // A GTK label pattern marks underlined characters with underscores. A run of
            // underscores as long as the text underlines the whole link; it is built from the
            // current text length, so it must follow any change to that text.
            lbliTunesLibraryNotFound.Pattern = new string('_', lbliTunesLibraryNotFound.Text.Length);

            // Library detection: the file dialog starts in the Music folder. If an iTunes folder
            // is there, the dialog starts in it instead, and the first existing file name of the
            // two is put into the text box. In every other case the "not found" link is shown.
            string defaultFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            ctrliTunesLibrary.InitialDirectory = defaultFolder;
            string iTunesFolder = System.IO.Path.Combine(defaultFolder, ITUNES_DIR);

            // Example: Music/iTunes holds only the second file name, so the first test fails, path
            // switches to the second name, and that name is used.
            if (Directory.Exists(iTunesFolder))
            {
                ctrliTunesLibrary.InitialDirectory = iTunesFolder;

                string path = System.IO.Path.Combine(iTunesFolder, ITUNES_XML);

                if (!File.Exists(path))
                    path = System.IO.Path.Combine(iTunesFolder, ITUNES_XML_2);

                // If both file names are missing, the box stays empty and the help link appears.
                // Saved settings applied later may still supply a path.
                if (File.Exists(path))
                    ctrliTunesLibrary.Text = path;
                else
                    lbliTunesLibraryNotFound.Visible = true;
            }
            else
                lbliTunesLibraryNotFound.Visible = true;

            // Makes every boolean column default to false, so new rows never carry DBNull in flag
            // columns that code reads as bool.
            foreach (DataTable dataTable in m_dataSetiTunesLibrary.Tables)
                foreach (DataColumn dataColumn in dataTable.Columns)
                    if (dataColumn.DataType == typeof(bool))
                        dataColumn.DefaultValue = false;

            // Overrides the false default just set: new playlist rows start visible.
            m_dataSetiTunesLibrary.Playlists.VisibleColumn.DefaultValue = true;

            // The grid is bound to the whole data set with PlaylistTracks as the member table;
            // FillPlaylistTracks later supplies the rows themselves.
            ctrlDataGridViewTracks.DataSource = m_dataSetiTunesLibrary;
            ctrlDataGridViewTracks.DataMember = m_dataSetiTunesLibrary.PlaylistTracks.TableName;

            // Adds one grid column per PlaylistTracks column in table order. Duration uses the
            // format "HH:mm:ss", Year uses "#", Year and SortOrder get extra settings, and the ID
            // and timing columns listed below get no column at all.
            foreach (DataColumn dataColumn in m_dataSetiTunesLibrary.PlaylistTracks.Columns)
                switch (dataColumn.ColumnName)
                {
                    case "Duration":
                        ctrlDataGridViewTracks.AddColumn(dataColumn.ColumnName, dataColumn.DataType, null, "HH:mm:ss");
                        break;
                    case "Year":
                        ctrlDataGridViewTracks.AddColumn(dataColumn.ColumnName, dataColumn.DataType, null, "#", null, false, 0f);
                        break;
                    case "SortOrder":
                        ctrlDataGridViewTracks.AddColumn(dataColumn.ColumnName, dataColumn.DataType, null, null, null, false, 0.5f);
                        break;
                    // Cases that only break skip adding a column for these fields; the data stays
                    // in the table.
                    case "TrackID":
                        break;
                    case "TotalTime":
                        break;
                    case "StartTime":
                        break;
                    case "StopTime":
                        break;
                    case "PlayDate":
                        break;
                    default:
                        ctrlDataGridViewTracks.AddColumn(dataColumn.ColumnName, dataColumn.DataType);
                        break;
                }

            // Translation runs after Build, so every label exists, and before the texts below are
            // copied as templates, so the templates are the translated ones.
            ControlHelper.Translate(this);
            ControlHelper.Translate(UIManager);
            // The three radio actions take their texts from the notebook page keys.
            ControlHelper.TranslateAction(m_command_Analyze, "FormStart_ctrlTabControl_ctrlTabPageAnalyze", true);
            ControlHelper.TranslateAction(m_command_ExportToFile, "FormStart_ctrlTabControl_ctrlTabPageFile", true);
            ControlHelper.TranslateAction(m_command_ExportToSpotify, "FormStart_ctrlTabControl_ctrlTabPageSpotify", true);

            // Title holds a {0} placeholder, which is replaced by the running assembly's version.
            // This happens once; after formatting, no placeholder is left.
            Title = string.Format(Title, Func.GetVersionString(Assembly.GetExecutingAssembly()));
            // These labels contain {0} or {1} placeholders and are overwritten with formatted text
            // later. The untouched templates are stored in Data under "OriginalText" so each later
            // format starts from the template.
            lblRegistered.Data.Add("OriginalText", lblRegistered.Text);
            ctrlBtnSaveToSpotify.Data.Add("OriginalText", ctrlBtnSaveToSpotify.Label);
            ctrlBtnSaveToFile.Data.Add("OriginalText", ctrlBtnSaveToFile.Label);

            // Formats both export buttons once at startup. No playlists exist yet, so they read
            // with 0 and are disabled.
            ctrlTreeViewPlaylistsSpotify_AfterCheck(null, null);
            ctrlTreeViewPlaylistsFile_AfterCheck(null, null);

            // The export folder box opens a folder chooser, starts at the Desktop, and may be
            // overwritten by saved settings.
            ctrlExportFolder.DialogType = CtrlFileSystemTextBox_DialogTypes.SelectFolderDialog;
            ctrlExportFolder.ControlTextForDialogTitle = lblExportFolder;
            ctrlExportFolder.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            // Separator written into exported paths by default. It is editable, so exports can
            // target another platform's style.
            ctrlDirectorySeparator.Text = System.IO.Path.DirectorySeparatorChar.ToString();

            // Mac integration only for 32-bit processes: the menubar is handed to IgeMacMenu, the
            // items that live in the application menu are regrouped there, and the in-window
            // menubar is hidden.
            if (PlatformDetection.IsMac && !Environment.Is64BitProcess)
            {
                // Lets IgeMacMenu handle the menu keyboard shortcuts globally.
                IgeMacMenu.GlobalKeyHandlerEnabled = true;
                // The settings menu and About are hidden here because the application menu groups
                // built below offer them instead.
                m_command_Settings.Visible = false;
                m_menuItem_About.Visible = false;
                IgeMacMenu.MenuBar = ctrlMenubar;

                // A separate menu item is given to the Mac quit slot and sends activation to the
                // same quit handler as the menu action.
                var menuItem = new Gtk.MenuItem();
                IgeMacMenu.QuitMenuItem = menuItem;

                menuItem.Activated += m_menuItem_Quit_Click;
                // Each inner list becomes one application menu group in this order: About; the
                // search-result and skip managers; then the two alias managers.
                var groups = new ArrayList();
                groups.Add(new List<Action> { m_menuItem_About });
                groups.Add(new List<Action> { m_menuItem_ManageSearchResults, m_menuItem_ManageArtistsToSkip, m_menuItem_ManageAlbumsToSkip });
                groups.Add(new List<Action> { m_menuItem_ManageArtistAlias, m_menuItem_ManageAlbumAlias });

                foreach (List<Action> list in groups)
                {
                    IgeMacMenuGroup group = IgeMacMenu.AddAppMenuGroup();
                    foreach (Action item in list)
                    {
                        // Each Mac menu item stores its Action in Data so MenuItem_Activated can
                        // forward the click to it, reusing the Action's handlers and label.
                        menuItem = new Gtk.MenuItem();
                        menuItem.Data.Add("Action", item);
                        menuItem.Activated += MenuItem_Activated;
                        group.AddMenuItem(menuItem, item.Label);
                    }
                }

                // Hidden because IgeMacMenu now shows these menus.
                ctrlMenubar.Hide();
            }

            // Combos must hold their items before the settings are applied, or saved selections
            // would have nothing to select.
            FillCBs();

            // Registers the window and each control whose state is saved and restored by
            // CSettings; only these controls take part in ApplySettingsToControls and the
            // read-backs below.
            CSettings.RegisterControl(this);
            CSettings.RegisterControl(ctrliTunesLibrary);
            CSettings.RegisterControl(ctrlTreeViewPlaylists);
            CSettings.RegisterControl(ctrlTreeViewPlaylistsFile);
            CSettings.RegisterControl(ctrlCheckIncludeDisabledFile);
            CSettings.RegisterControl(ctrlExportFolder);
            CSettings.RegisterControl(ctrlCBExportType);
            CSettings.RegisterControl(ctrlCBEncoding);
            CSettings.RegisterControl(ctrlCBNewline);
            CSettings.RegisterControl(ctrlCheckReplaceMusicFolder);
            CSettings.RegisterControl(ctrlMusicFolderReplacement);
            CSettings.RegisterControl(ctrlDirectorySeparator);
            CSettings.RegisterControl(ctrlTreeViewPlaylistsSpotify);
            CSettings.RegisterControl(ctrlCheckIncludeDisabledSpotify);
            CSettings.RegisterControl(ctrlCheckPublicPL);
            CSettings.RegisterControl(ctrlCBExportMode);
            CSettings.RegisterControl(ctrlCheckSaveToMyMusic);
            CSettings.RegisterControl(ctrlCBSaveToMyMusic);
            CSettings.RegisterControl(ctrlCheckTryAgainWithoutAlbum);
            CSettings.RegisterControl(ctrlCheckDurationDelta);
            CSettings.RegisterControl(ctrlDurationDelta);
            CSettings.RegisterControl(ctrlCBActionIfNotFound);
            CSettings.RegisterControl(ctrlCBActionIfMultipleFound);
            CSettings.RegisterControl(ctrlCheckRetrySkippedTracks);
            CSettings.RegisterControl(ctrlCheckSaveMappings);
            CSettings.RegisterControl(ctrlCheckAutoSaveLog);
            CSettings.RegisterControl(ctrlLogFolder);

            // Keeps the auto-detected library path. If the applied settings leave the box empty,
            // the detected path is restored and read back into the settings so it is stored next
            // time.
            string savedPath = ctrliTunesLibrary.Text;
            CSettings.ApplySettingsToControls(this);

            if (string.IsNullOrEmpty(ctrliTunesLibrary.Text))
            {
                ctrliTunesLibrary.Text = savedPath;
                CSettings.ReadSettingsFromControl(ctrliTunesLibrary);
            }

            // Loads saved mappings from Data.xml now, before any export or manage dialog can use
            // them.
            LoadData();
        }

        /// <summary>
        /// Progress count shown by the bar and label. Setting it redraws both and pumps pending
        /// events through SetProgressInfo.
        /// </summary>
        public int ProgressBarValue
        {
            get { return m_progressBarValue; }
            set
            {
                // Clamped to the maximum: with a maximum of 4, setting 7 stores 4 and the bar
                // shows 1.0; setting 3 gives a fraction of 0.75.
                m_progressBarValue = Math.Min(value, ProgressBarMaximum);
                // With a maximum of 0 or less, the fraction is fixed at 0, which avoids dividing
                // by zero.
                ctrlProgressBar.Fraction = ProgressBarMaximum > 0 ? (double)m_progressBarValue / (double)ProgressBarMaximum : 0;

                SetProgressInfo();
            }
        }

        /// <summary>
        /// Total that the progress count is measured against. Setting it first resets the count to
        /// 0, so an old count is not measured against the new total.
        /// </summary>
        public int ProgressBarMaximum
        {
            get { return m_progressBarMaximum; }
            set
            {
                // Runs before the new maximum is stored. The reset is clamped against the old
                // maximum and then rendered as an empty label and an empty bar.
                ProgressBarValue = 0;
                m_progressBarMaximum = value;
                SetProgressInfo();
            }
        }

        /// <summary>
        /// Enabled state of the Export to Spotify button, which is also the cancel button while an
        /// export runs.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool ButtonSaveToSpotifyEnabled
        {
            get { return ctrlBtnSaveToSpotify.Sensitive; }
            set { ctrlBtnSaveToSpotify.Sensitive = value; }
        }

        /// <summary>
        /// Mapping file path: the user's application data folder, then a subfolder named after the
        /// application, then Data.xml. SaveData creates the subfolder if it is missing.
        /// </summary>
        private string DataFilePath
        {
            get { return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Func.GetApplicationName(), "Data.xml"); }
        }

        /// <summary>
        /// Enabled state of the Export to File button.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool ButtonSaveToFileEnabled
        {
            get { return ctrlBtnSaveToFile.Sensitive; }
            set { ctrlBtnSaveToFile.Sensitive = value; }
        }

        /// <summary>
        /// Startup work that runs once the window is loaded: key check, optional update check, and
        /// an automatic analysis. Only then is Analyze enabled and m_loaded set.
        /// </summary>
        private void FormStart_Load(object sender, EventArgs e)
        {
            // Shows either the registration prompt or the registered-to link, depending on the
            // stored key.
            CheckKeyFile();

            // A stored value that is missing or not a valid bool leaves the menu item at its Build
            // default of checked. If the parsed value differs, GTK raises Toggled and the handler
            // writes the value back.
            string autoCheck = CSettings.GetValue("AutoCheckUpdate");
            bool isChecked;
            if (!string.IsNullOrEmpty(autoCheck) && bool.TryParse(autoCheck, out isChecked))
                m_menuItem_AutoCheckUpdate.Active = isChecked;

            // A startup check shows a message only when a newer version exists or when the user is
            // asked to download it; a failed download stays silent.
            if (m_menuItem_AutoCheckUpdate.Active)
                CheckForUpdate(showMsgIfUsingLatestVersion: false);

            // Analyzes straight away when the detected or saved path exists. m_loaded is still
            // false here, so tree states are not read back from the still-empty trees.
            if (File.Exists(ctrliTunesLibrary.Text))
                ctrlBtnAnalyze_Click(null, null);

            // Analyze was created insensitive in Build and is usable only from this point on.
            ctrlBtnAnalyze.Sensitive = true;
            m_loaded = true;
        }

        /// <summary>
        /// Closing the window quits the whole application instead of only destroying this window.
        /// </summary>
        private void FormStart_DeleteEvent(object o, DeleteEventArgs args)
        {
            m_menuItem_Quit_Click(o, args);
            // RetVal true tells GTK the delete event is handled, so the window is not destroyed by
            // the default handler.
            args.RetVal = true;
        }

        /// <summary>
        /// Page 0 is the Analyze page in the notebook built by Build.
        /// </summary>
        protected void m_command_Analyze_CheckedChanged(object sender, EventArgs e)
        {
            ctrlTabControl.Page = 0;
        }

        protected void m_command_ExportToFile_CheckedChanged(object sender, EventArgs e)
        {
            ctrlTabControl.Page = 1;
        }

        protected void m_command_ExportToSpotify_CheckedChanged(object sender, EventArgs e)
        {
            ctrlTabControl.Page = 2;
        }

        /// <summary>
        /// Used only by the Mac application menu items: it reads the Action stored under "Action"
        /// and activates it, which runs that Action's own handler.
        /// </summary>
        private void MenuItem_Activated(object sender, EventArgs e)
        {
            (((Gtk.MenuItem)sender).Data["Action"] as Action).Activate();
        }

        /// <summary>
        /// Ensures the shared Spotify helper exists, since the search-results dialog needs it;
        /// later exports reuse the same instance.
        /// </summary>
        private void m_menuItem_ManageSearchResults_Click(object sender, EventArgs e)
        {
            if (m_spotifyHelper == null)
                m_spotifyHelper = new CSpotifyHelper(this, m_dataSetiTunesLibrary, m_dataSetData);

            // The menu Action is passed so its label can become the dialog title.
            ManageData((Action)sender, new FormManageSearchResults(this, m_spotifyHelper, m_dataSetData));
        }

        /// <summary>
        /// The remaining manage dialogs work only on the mapping data set.
        /// </summary>
        private void m_menuItem_ManageArtistsToSkip_Click(object sender, EventArgs e)
        {
            ManageData((Action)sender, new FormManageArtistsToSkip(m_dataSetData));
        }

        private void m_menuItem_ManageAlbumsToSkip_Click(object sender, EventArgs e)
        {
            ManageData((Action)sender, new FormManageAlbumsToSkip(m_dataSetData));
        }

        private void m_menuItem_ManageArtistAlias_Click(object sender, EventArgs e)
        {
            ManageData((Action)sender, new FormManageArtistAlias(m_dataSetData));
        }

        private void m_menuItem_ManageAlbumAlias_Click(object sender, EventArgs e)
        {
            ManageData((Action)sender, new FormManageAlbumAlias(m_dataSetData));
        }

        /// <summary>
        /// A manual check reports download errors and also says when the running version is already
        /// the newest.
        /// </summary>
        protected void m_menuItem_CheckUpdate_Click(object sender, EventArgs e)
        {
            CheckForUpdate(true);
        }

        /// <summary>
        /// Stores the startup-check flag and saves the settings at once, so the choice survives
        /// even without a later settings save.
        /// </summary>
        protected void m_menuItem_AutoCheckUpdate_CheckedChanged(object sender, EventArgs e)
        {
            CSettings.SetValue("AutoCheckUpdate", m_menuItem_AutoCheckUpdate.Active);
            CSettings.SaveSettings();
        }

        /// <summary>
        /// Opens the default mail client. The subject carries the running version, with the space
        /// written as %20 so the mailto link stays valid.
        /// </summary>
        protected void m_menuItem_Feedback_Click(object sender, EventArgs e)
        {
            Process.Start($"mailto:{EMAIL}?subject=iTunes2Spotify%20v{Func.GetVersionString(Assembly.GetExecutingAssembly())}");
        }

        protected void m_menuItem_Website_Click(object sender, EventArgs e)
        {
            Process.Start(WEBSITE);
        }

        /// <summary>
        /// Ends the GTK main loop. Both the Quit action and the window's close button lead here.
        /// </summary>
        protected void m_menuItem_Quit_Click(object sender, EventArgs e)
        {
            Application.Quit();
        }

        /// <summary>
        /// Re-reads the library file: saves the tree states, clears the grid and the library data,
        /// parses the file again, refills the trees, and selects the first playlist.
        /// </summary>
        protected void ctrlBtnAnalyze_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            // Before clearing, the current check and selection states of the three trees are
            // copied into the settings, so FillTreeViews can apply them to the rebuilt trees.
            if (m_loaded)
            {
                CSettings.ReadSettingsFromControl(ctrlTreeViewPlaylists);
                CSettings.ReadSettingsFromControl(ctrlTreeViewPlaylistsSpotify);
                CSettings.ReadSettingsFromControl(ctrlTreeViewPlaylistsFile);
            }

            // Clears the grid before the data set, so the grid never shows rows that are being
            // removed.
            ctrlDataGridViewTracks.Clear();
            m_dataSetiTunesLibrary.Clear();
            // Passes the now-empty selection to the mini player, so it does not keep a track from
            // the old data.
            ctrlDataGridViewTracks_CurrentCellChanged(null, null);

            // If the file is missing or cannot be parsed, Analyse only shows a message, and the
            // trees are filled from empty tables.
            Analyse();
            FillTreeViews();
            Cursor = Cursors.Default;

            // Selecting a playlist raises AfterSelect, which fills the grid. With no playlists the
            // grid stays empty.
            if (m_dataSetiTunesLibrary.Playlists.Count > 0)
                ctrlTreeViewPlaylists.SelectedPlaylistsRow = m_dataSetiTunesLibrary.Playlists[0];
        }

        /// <summary>
        /// Shows the selected playlist's tracks in the grid and selects the first one, which in
        /// turn updates the mini player.
        /// </summary>
        private void ctrlTreeViewPlaylists_AfterSelect(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            FillPlaylistTracks(m_dataSetiTunesLibrary.PlaylistTracks, ctrlTreeViewPlaylists.SelectedPlaylistsRow);
            ctrlDataGridViewTracks.SelectFirstRow();
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Keeps the Spotify button text and state in step with the number of checked playlists.
        /// </summary>
        private void ctrlTreeViewPlaylistsSpotify_AfterCheck(object sender, ToggledArgs e)
        {
            // Also called with null arguments after filling and at startup, so it must not use its
            // parameters.
            int checkedPlaylistsCount = ctrlTreeViewPlaylistsSpotify.GetCheckedPlaylistsRows(false).Count;
            // Example: with the template "Export {0} checked playlists" and three checked
            // playlists, the button reads "Export 3 checked playlists". The template comes from
            // Data, since Label itself has already been replaced.
            ctrlBtnSaveToSpotify.Label = string.Format(ctrlBtnSaveToSpotify.Data["OriginalText"].ToString(), checkedPlaylistsCount);
            // No checked playlist means nothing to export, so the button is disabled at zero.
            ButtonSaveToSpotifyEnabled = (checkedPlaylistsCount > 0);
        }

        /// <summary>
        /// Same counting and labelling as the Spotify version, for the Export to File button.
        /// </summary>
        private void ctrlTreeViewPlaylistsFile_AfterCheck(object sender, ToggledArgs e)
        {
            int checkedPlaylistsCount = ctrlTreeViewPlaylistsFile.GetCheckedPlaylistsRows(false).Count;
            ctrlBtnSaveToFile.Label = string.Format(ctrlBtnSaveToFile.Data["OriginalText"].ToString(), checkedPlaylistsCount);
            ButtonSaveToFileEnabled = (checkedPlaylistsCount > 0);
        }

        /// <summary>
        /// Re-analyzes right after a file is picked in the dialog. Analyze is disabled meanwhile,
        /// so it cannot be pressed again during the run.
        /// </summary>
        private void ctrliTunesLibrary_AfterFileDialogSelection(object sender, FileDialog fileDialog, EventArgs e)
        {
            if (File.Exists(ctrliTunesLibrary.Text))
            {
                ctrlBtnAnalyze.Sensitive = false;
                ctrlBtnAnalyze_Click(null, null);
                ctrlBtnAnalyze.Sensitive = true;
            }
        }

        /// <summary>
        /// Writes one text playlist file per checked playlist, using the chosen export format,
        /// encoding, newline and path options, and reports every written path at the end.
        /// </summary>
        private void ctrlBtnSaveToFile_Click(object sender, EventArgs e)
        {
            // An empty export folder only shows a hint and opens the folder chooser; the export
            // does not start, so the user must press the button again.
            if (string.IsNullOrWhiteSpace(ctrlExportFolder.Text))
            {
                iMessageBox.ShowInfo(GetMessageText("msgEmptyExportFolder"));
                ctrlExportFolder.ButtonClick();
                return;
            }

            Cursor = Cursors.WaitCursor;

            // Creates a missing export folder, including any missing parent folders.
            if (!Directory.Exists(ctrlExportFolder.Text))
                Directory.CreateDirectory(ctrlExportFolder.Text);

            // Reads every option once before the loop, so all playlists in one run use the same
            // settings.
            Export2TextBase export2Text = (Export2TextBase)ctrlCBExportType.SelectedItem;

            bool includeDisabled = ctrlCheckIncludeDisabledFile.Checked;
            bool replaceMusicFolder = ctrlCheckReplaceMusicFolder.Checked;
            string musicFolderLocal = ctrlMusicFolderLocal.Text;
            string musicFolderReplacement = ctrlMusicFolderReplacement.Text;
            iEncodingInfo encodingInfo = (iEncodingInfo)ctrlCBEncoding.SelectedItem;
            Encoding encoding = encodingInfo.EncodingInfo.GetEncoding();
            // Newline chosen from the combo box, not the platform's default, so exports can target
            // another system.
            string newLine = ((NewLineInfo)ctrlCBNewline.SelectedItem).NewLine;
            string directorySeparator = ctrlDirectorySeparator.Text;

            string exportedFiles = string.Empty;
            // Progress goes from 0 to the number of checked playlists, one step per written file.
            List<DataSetiTunesLibrary.PlaylistsRow> playlistsRows = ctrlTreeViewPlaylistsFile.GetCheckedPlaylistsRows(false);
            ProgressBarValue = 0;
            ProgressBarMaximum = playlistsRows.Count;
            SetProgressInfo();

            // Each playlist is selected in the Analyze tree and the File tree, its tracks are
            // loaded into PlaylistTracks, and its text is built from that table's default view.
            foreach (DataSetiTunesLibrary.PlaylistsRow playlistsRow in playlistsRows)
            {
                // AfterSelect is detached while the Analyze tree's selection changes, so the grid
                // is not filled there; FillPlaylistTracks is called explicitly right after.
                ctrlTreeViewPlaylists.AfterSelect -= ctrlTreeViewPlaylists_AfterSelect;
                ctrlTreeViewPlaylists.SelectedPlaylistsRow = playlistsRow;
                ctrlTreeViewPlaylists.AfterSelect += ctrlTreeViewPlaylists_AfterSelect;
                ctrlTreeViewPlaylistsFile.SelectedPlaylistsRow = playlistsRow;
                FillPlaylistTracks(m_dataSetiTunesLibrary.PlaylistTracks, playlistsRow);
                // The exporter reads the rows through DefaultView, so the order and filter of the
                // grid's table view apply.
                string output = export2Text.ExportPlaylist(playlistsRow, m_dataSetiTunesLibrary.PlaylistTracks.DefaultView, includeDisabled, replaceMusicFolder, musicFolderLocal, musicFolderReplacement, newLine, directorySeparator, encodingInfo);

                // File name is the cleaned playlist name plus the format's extension, for example
                // a playlist named Rock exported as M3U becomes Rock plus that extension in the
                // export folder.
                string filePath = System.IO.Path.Combine(ctrlExportFolder.Text, Func.CleanFileName(playlistsRow.Name) + export2Text.FileExtenstion);

                // If the file exists and the user answers No to overwriting, a free numbered name
                // is chosen; any other answer overwrites the existing file.
                if (File.Exists(filePath) && iMessageBox.ShowRequest(string.Format(GetMessageText("msgOverwrite"), filePath)) == DialogResultType.No)
                {
                    // Example: with Rock.m3u taken, Rock_1.m3u is tried, then Rock_2.m3u and so on
                    // until a name is free.
                    int counter = 1;
                    string extension = System.IO.Path.GetExtension(filePath);
                    string filePathWithoutExtension = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(filePath), System.IO.Path.GetFileNameWithoutExtension(filePath));
                    filePath = filePathWithoutExtension + "_" + counter.ToString() + extension;

                    while (File.Exists(filePath))
                    {
                        counter++;
                        filePath = filePathWithoutExtension + "_" + counter.ToString() + extension;
                    }
                }

                // Writes the text with the encoding chosen in the combo box, not a fixed one.
                File.WriteAllText(filePath, output, encoding);
                exportedFiles += Environment.NewLine + filePath;
                ProgressBarValue++;
                SetProgressInfo();
            }

            // Lists every written path, one per line, after the success message.
            iMessageBox.ShowInfo(GetMessageText("msgSuccessfullyExported") + exportedFiles);

            // Resetting to zero also clears the count label.
            ProgressBarValue = 0;
            SetProgressInfo();

            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Starts an export to Spotify, or, while one is running, pauses it and asks whether to
        /// cancel.
        /// </summary>
        private void ctrlBtnSaveToSpotify_Click(object sender, EventArgs e)
        {
            // Because the export runs on this thread, a second click reaches this handler only
            // while pending GTK events are being pumped inside the export, as Application_DoEvents
            // does.
            if (m_isExporting)
            {
                // The export is paused while the question is open, so no more work runs until the
                // answer is known.
                m_spotifyHelper.PauseExport();

                if (iMessageBox.ShowRequest(GetMessageText("msgSureToCancelAll")) == DialogResultType.Yes)
                {
                    // m_isExporting is read again after the dialog closes; if it became false in
                    // the meantime, nothing is cancelled.
                    if (m_isExporting)
                    {
                        // The button is disabled and shows a canceling text until
                        // Worker_RunWorkerCompleted restores it.
                        ButtonSaveToSpotifyEnabled = false;
                        ctrlBtnSaveToSpotify.Label = GetMessageText("lblCanceling");
                        m_spotifyHelper.CancelExport();
                    }
                }
                else
                    m_spotifyHelper.ResumeExport();

                return;
            }

            // From here until completion the form counts as exporting: the controls are locked and
            // the button becomes a cancel button.
            Cursor = Cursors.WaitCursor;
            m_isExporting = true;
            EnableControls(false);

            ctrlBtnSaveToSpotify.Label = GetMessageText("lblCancelExport");

            // Automatic log saving is switched off when no folder is set, so LogFileName below
            // ends up empty.
            if (string.IsNullOrWhiteSpace(ctrlLogFolder.Text))
                ctrlCheckAutoSaveLog.Checked = false;

            // Collects every option for the helper. DurationDelta is converted from seconds to
            // milliseconds: 2.5 seconds becomes 2500.
            SpotifyExportOptions spotifyExportOptions = new SpotifyExportOptions
            {
                UserEmail = m_lic.UserEmail,
                ExportMode = ((ExportModeItem)ctrlCBExportMode.SelectedItem).Mode,
                IncludeDisabled = ctrlCheckIncludeDisabledSpotify.Checked,
                CreatePublicPlaylists = ctrlCheckPublicPL.Checked,
                SaveToMyMusic = ctrlCheckSaveToMyMusic.Checked,
                SaveToMyMusicRating = ((SaveToMyMusicItem)ctrlCBSaveToMyMusic.SelectedItem).Rating,
                TryAgainWithoutAlbum = ctrlCheckTryAgainWithoutAlbum.Checked,
                CompareDurationDelta = ctrlCheckDurationDelta.Checked,
                DurationDelta = Convert.ToInt32(ctrlDurationDelta.Value * 1000),
                ActionIfNotFound = ((ActionItem)ctrlCBActionIfNotFound.SelectedItem).Action,
                ActionIfMultipleFound = ((ActionItem)ctrlCBActionIfMultipleFound.SelectedItem).Action,
                RetrySkippedTracks = ctrlCheckRetrySkippedTracks.Checked,
                SaveMappings = ctrlCheckSaveMappings.Checked,
                LogFileName = ctrlCheckAutoSaveLog.Checked ? System.IO.Path.Combine(ctrlLogFolder.Text, GetLogFilename()) : string.Empty,
                VerbalString = lblGBOptionsSpotify.Text + ":" + Environment.NewLine +
                               "- " + lblMode.Text + ": " + ctrlCBExportMode.Text +
                               (ctrlCheckIncludeDisabledSpotify.Checked ? Environment.NewLine + "- " + ctrlCheckIncludeDisabledSpotify.Text : string.Empty) +
                               (ctrlCheckPublicPL.Checked ? Environment.NewLine + "- " + ctrlCheckPublicPL.Text : string.Empty) +
                               (ctrlCheckSaveToMyMusic.Checked ? Environment.NewLine + "- " + ctrlCheckSaveToMyMusic.Text + ": " + ctrlCBSaveToMyMusic.Text : string.Empty) +
                               (ctrlCheckTryAgainWithoutAlbum.Checked ? Environment.NewLine + "- " + ctrlCheckTryAgainWithoutAlbum.Text : string.Empty) +
                               Environment.NewLine + "- " + lblActionIfNotFound.Text + ": " + ctrlCBActionIfNotFound.Text +
                               (ctrlCheckDurationDelta.Checked ? Environment.NewLine + "- " + ctrlCheckDurationDelta.Text + " " + ctrlDurationDelta.Text + " " + lblSeconds.Text : string.Empty) +
                               Environment.NewLine + "- " + lblActionIfMultipleFound.Text + ": " + ctrlCBActionIfMultipleFound.Text +
                               (ctrlCheckRetrySkippedTracks.Checked ? Environment.NewLine + "- " + ctrlCheckRetrySkippedTracks.Text : string.Empty) +
                               (ctrlCheckSaveMappings.Checked ? Environment.NewLine + "- " + ctrlCheckSaveMappings.Text : string.Empty) +
                               (ctrlCheckAutoSaveLog.Checked ? Environment.NewLine + "- " + ctrlCheckAutoSaveLog.Text + ": " + ctrlLogFolder.Text : string.Empty)
            };

            // Created here if the search-results manager has not already done it.
            if (m_spotifyHelper == null)
                m_spotifyHelper = new CSpotifyHelper(this, m_dataSetiTunesLibrary, m_dataSetData);

            // Removing before adding guarantees a single subscription, even if an earlier run left
            // one attached.
            m_spotifyHelper.PlaylistExporting -= SpotifyHelper_PlaylistExporting;
            m_spotifyHelper.PlaylistExporting += SpotifyHelper_PlaylistExporting;
            // The worker exists to carry the cancellation flag and to be passed to the helper.
            // Worker_DoWork is called directly, so the export runs on this thread and returns only
            // when it is finished.
            BackgroundWorker worker = new BackgroundWorker { WorkerSupportsCancellation = true };
            worker.DoWork += Worker_DoWork;
            worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
            Worker_DoWork(worker, new DoWorkEventArgs(spotifyExportOptions));
        }

        /// <summary>
        /// Runs the export with the Spotify tree's checked playlists and then calls the completion
        /// handler itself, passing on whether the export reported success.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            SpotifyExportOptions spotifyExportOptions = (SpotifyExportOptions)e.Argument;
            // The helper gets the worker, so it can see cancellation, and it reports progress
            // through this form.
            bool result = m_spotifyHelper.ExportToSpotify(ctrlTreeViewPlaylistsSpotify.GetCheckedPlaylistsRows(true), spotifyExportOptions, (BackgroundWorker)sender);
            // A false result from the helper is treated as a cancellation.
            e.Cancel = !result;
            // e.Result is never set here, so completion receives null as the result; only the
            // cancelled flag matters to it.
            Worker_RunWorkerCompleted(sender, new RunWorkerCompletedEventArgs(e.Result, null, e.Cancel));
        }

        /// <summary>
        /// Restores the form after an export: event unhooked, button text and state reset, controls
        /// unlocked, flag cleared, cancel steps done if needed, worker disposed.
        /// </summary>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Unhooked so that later tree changes outside an export do not go through this
            // handler.
            m_spotifyHelper.PlaylistExporting -= SpotifyHelper_PlaylistExporting;

            // Rebuilds the button text from the stored template with the current number of checked
            // playlists, replacing the cancel texts.
            ctrlBtnSaveToSpotify.Label = string.Format(ctrlBtnSaveToSpotify.Data["OriginalText"].ToString(), ctrlTreeViewPlaylistsSpotify.GetCheckedPlaylistsRows(false).Count);

            ButtonSaveToSpotifyEnabled = true;
            EnableControls(true);
            m_isExporting = false;

            // On cancellation, a note is logged, the progress is reset, and any mapping changes
            // are saved.
            if (e.Cancelled)
                CancelledByUser();

            ((BackgroundWorker)sender).Dispose();
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Raised by the helper as each playlist starts. It selects that playlist in the Analyze
        /// tree and the Spotify tree, so the user can see which one is in progress.
        /// </summary>
        private void SpotifyHelper_PlaylistExporting(object sender, PlaylistsRowEventArgs e)
        {
            // AfterSelect is detached while the Analyze tree's selection changes, so this
            // selection change does not refill the track grid.
            ctrlTreeViewPlaylists.AfterSelect -= ctrlTreeViewPlaylists_AfterSelect;
            ctrlTreeViewPlaylists.SelectedPlaylistsRow = e.PlaylistsRow;
            ctrlTreeViewPlaylists.AfterSelect += ctrlTreeViewPlaylists_AfterSelect;
            ctrlTreeViewPlaylistsSpotify.SelectedPlaylistsRow = e.PlaylistsRow;
        }

        /// <summary>
        /// Save log is enabled only when the log holds text.
        /// </summary>
        private void ctrlLog_TextChanged(object sender, EventArgs e)
        {
            ctrlBtnSaveLog.Sensitive = ctrlLog.Buffer.Text.Length > 0;
        }

        /// <summary>
        /// The folder box is enabled only when automatic saving is on. Turning saving on with an
        /// empty folder fills in a Logs folder under the program's base directory.
        /// </summary>
        private void ctrlCheckAutoSaveLog_CheckedChanged(object sender, EventArgs e)
        {
            ctrlLogFolder.Enabled = ctrlCheckAutoSaveLog.Checked;

            if (ctrlCheckAutoSaveLog.Checked && ctrlLogFolder.Text.Length == 0)
                ctrlLogFolder.Text = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
        }

        /// <summary>
        /// Empties the log and disables Save log.
        /// </summary>
        private void ctrlBtnClearLog_Click(object sender, EventArgs e)
        {
            ClearLog();
        }

        /// <summary>
        /// Asks where to save the log and writes the whole text there. The dialog starts in the log
        /// folder, or in the Logs folder under the program's base directory if no folder is set.
        /// </summary>
        private void ctrlBtnSaveLog_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog sfd = new SaveFileDialog(this))
            {
                string folder = ctrlLogFolder.Text.Length > 0 ? ctrlLogFolder.Text : System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");

                // Tries to create the start folder so the dialog can open in it; any exception
                // from creating it is caught and ignored.
                if (!Directory.Exists(folder))
                    try
                    {
                        Directory.CreateDirectory(folder);
                    }
                    catch
                    {
                    }

                // The dialog asks before overwriting an existing file. Its default name comes from
                // GetLogFilename.
                sfd.OverwritePrompt = true;
                sfd.DefaultExt = "log";
                sfd.InitialDirectory = folder;
                sfd.FileName = GetLogFilename();

                // Nothing is written unless the user confirms with OK.
                if (sfd.ShowDialog(this) == DialogResultType.OK)
                {
                    File.WriteAllText(sfd.FileName, ctrlLog.Buffer.Text);
                    iMessageBox.ShowInfo(string.Format(GetMessageText("msgLogSaved"), sfd.FileName));
                }
            }
        }

        /// <summary>
        /// Opens the registration dialog with the current key data. On OK, the key string is stored
        /// in the settings and CheckKeyFile is run again to update the registration box.
        /// </summary>
        protected void ctrlBtnRegister_Click(object sender, EventArgs e)
        {
            using (FormRegister form = new FormRegister(m_lic))
                if (form.ShowDialog(this) == DialogResultType.OK)
                {
                    // The key string is saved at once, so it survives the next start without
                    // relying on a later settings save.
                    CSettings.SetValue("KeyFile", m_lic.KeyStr);
                    CSettings.SaveSettings();
                    iMessageBox.ShowInfo(string.Format(GetMessageText("msgKeyApplied"), m_lic.UserEmail));
                    // Parses the stored key again and switches between the prompt and the
                    // registered-to link.
                    CheckKeyFile();
                }
        }

        /// <summary>
        /// Opens the registration info dialog. On OK the key is removed: fresh key data, an empty
        /// setting, and the unregistered view shown again.
        /// </summary>
        private void lblRegistered_LinkClicked(object sender, EventArgs e)
        {
            using (FormRegisterInfo form = new FormRegisterInfo(m_lic))
                if (form.ShowDialog(this) == DialogResultType.OK)
                {
                    // A fresh key object is used, so no data from the removed key can linger.
                    m_lic = new Lic();
                    CSettings.SetValue("KeyFile", string.Empty);
                    CSettings.SaveSettings();
                    iMessageBox.ShowInfo(GetMessageText("msgKeyRemoved"));
                    CheckKeyFile();
                }
        }

        /// <summary>
        /// Opens the help page about the library file location in the browser.
        /// </summary>
        private void lbliTunesLibraryNotFound_LinkClicked(object sender, ButtonPressEventArgs e)
        {
            Process.Start(WEBSITE + ITUNES_SETTINGS_PAGE);
        }

        /// <summary>
        /// The mini player follows the grid selection and may receive null when no row is selected.
        /// </summary>
        private void ctrlDataGridViewTracks_CurrentCellChanged(object sender, EventArgs e)
        {
            ctrlMiniPlayer.SelectedPlaylistTracksRow = GetCurrentPlaylistTracksRow();
        }

        /// <summary>
        /// Double-clicking a track starts playback of the selected row and moves focus to the
        /// player; nothing happens if no row is selected.
        /// </summary>
        private void ctrlDataGridViewTracks_CellDoubleClick(object o, RowActivatedArgs args)
        {
            if (ctrlDataGridViewTracks.SelectedDataRows.Count > 0)
            {
                ctrlMiniPlayer.Play();
                ctrlMiniPlayer.Focus();
            }
        }

        /// <summary>
        /// Shows a modal About dialog with the logo, name, version and comment. It is destroyed
        /// after Run returns, so no hidden dialog is kept.
        /// </summary>
        private void m_menuItem_About_Click(object sender, EventArgs e)
        {
            using (AboutDialog ad = new AboutDialog())
            {
                ad.TransientFor = this;
                ad.WindowPosition = WindowPosition.CenterOnParent;
                // The logo is loaded from a resource embedded in the assembly under this exact
                // name.
                ad.Logo = Pixbuf.LoadFromResource("iTunes2Spotify.Resources.iTunes2Spotify128.png");
                ad.ProgramName = Func.GetApplicationName();
                ad.Version = Func.GetVersionString(Assembly.GetExecutingAssembly());
                ad.Comments = GetMessageText("msgAboutComment");
                ad.Copyright = "Copyright © 2018 Jane Doe";
                ad.Run();
                ad.Destroy();
            }
        }

        /// <summary>
        /// Static forwarder so other classes can fetch translated message texts through the form.
        /// </summary>
        public static string GetMessageText(string key)
        {
            return ControlHelper.GetMessageText(key);
        }

        /// <summary>
        /// Parses the library file into m_dataSetiTunesLibrary and fills in the music folder
        /// fields. Any failure is shown to the user, and no exception leaves this method.
        /// </summary>
        private void Analyse()
        {
            // A missing file leaves the just-cleared data set empty and only shows a message.
            if (!File.Exists(ctrliTunesLibrary.Text))
            {
                iMessageBox.Show(string.Format(GetMessageText("msgFileNotFound"), ctrliTunesLibrary.Text));
                return;
            }

            try
            {
                // XmlHelper writes straight into the shared library data set, which the grid and
                // trees read from.
                XmlHelper xmlHelper = new XmlHelper(m_dataSetiTunesLibrary);
                xmlHelper.Analyse(ctrliTunesLibrary.Text);
                // The music folder is shown as stored in the library, and also as a local path for
                // the folder-replacement option of the text export.
                ctrlMusicFolder.Text = xmlHelper.MusicFolder;
                ctrlMusicFolderLocal.Text = Func.ConvertLocationToLocalPath(xmlHelper.MusicFolder);
            }
            catch (Exception ex)
            {
                // Builds an error text from the file name, a blank line, and the message of each
                // exception in the inner chain. Example: an outer message A with inner message B
                // gives the header, a blank line, A, then B on the next line.
                string msg = string.Format(GetMessageText("msgCorruptXML"), ctrliTunesLibrary.Text) + Environment.NewLine + Environment.NewLine + ex.Message;

                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    msg += Environment.NewLine + ex.Message;
                }

                iMessageBox.ShowError(msg);
            }
        }

        /// <summary>
        /// The grid's selected data row cast to a track row; null when nothing is selected.
        /// </summary>
        private DataSetiTunesLibrary.PlaylistTracksRow GetCurrentPlaylistTracksRow()
        {
            return (DataSetiTunesLibrary.PlaylistTracksRow)ctrlDataGridViewTracks.SelectedDataRow;
        }

        /// <summary>
        /// Rebuilds playlistTracks and the grid's ListStore from the items of one playlist, in item
        /// order, copying each item's sort order onto its row. A null playlist leaves both empty.
        /// </summary>
        public void FillPlaylistTracks(DataSetiTunesLibrary.PlaylistTracksDataTable playlistTracks, DataSetiTunesLibrary.PlaylistsRow playlistsRow)
        {
            // During an export, the cancel button is disabled while the grid is refilled and
            // enabled again at the end.
            if (m_isExporting)
                ButtonSaveToSpotifyEnabled = false;

            // Runs only while the grid has a ListStore; otherwise neither the table nor the grid
            // is touched.
            if (ctrlDataGridViewTracks.ListStore != null)
            {
                ListStore listStore = ctrlDataGridViewTracks.ListStore;
                // The store is detached from the grid before the refill and attached again
                // afterwards, so the view does not react to each added row.
                ctrlDataGridViewTracks.ListStore = null;
                listStore.Clear();

                // The table is cleared too, so the view and the table always hold the same rows in
                // the same order.
                playlistTracks.Clear();

                if (playlistsRow != null)
                    foreach (DataSetiTunesLibrary.PlaylistItemsRow playlistItemsRow in playlistsRow.GetPlaylistItemsRows())
                    { 
                        // TracksRow is the library track that the item refers to. If it is there,
                        // ImportRow copies its values into the table and the new last row gets the
                        // item's sort order.
                        if (playlistItemsRow.TracksRow != null)
                        {
                            playlistTracks.ImportRow(playlistItemsRow.TracksRow);
                            playlistTracks[playlistTracks.Count - 1].SortOrder = playlistItemsRow.SortOrder;
                        }
                        else
                        {
                            // An item that points to a missing track shows a message and still
                            // gets a row, carrying only its TrackID and sort order, so the
                            // playlist keeps its length and order.
                            Controls.iMessageBox.Show("Invalid track ID in playlist detected: " + playlistItemsRow.TrackID);
                            DataSetiTunesLibrary.PlaylistTracksRow playlistTracksRow = playlistTracks.NewPlaylistTracksRow();
                            playlistTracks.AddPlaylistTracksRow(playlistTracksRow);
                            playlistTracksRow.SortOrder = playlistItemsRow.SortOrder;
                            playlistTracksRow.TrackID = playlistItemsRow.TrackID;
                        }

                        // The row just added to the table is always the last one, so both branches
                        // append that same row to the store.
                        listStore.AppendValues(playlistTracks[playlistTracks.Count - 1]);
                    }

                // The player's Play button is enabled only when the playlist has at least one row.
                ctrlMiniPlayer.PlayButtonEnabled = playlistTracks.Count > 0;
                ctrlDataGridViewTracks.ListStore = listStore;

                if (m_isExporting)
                    ButtonSaveToSpotifyEnabled = true;
            }
        }

        /// <summary>
        /// Fills the option combo boxes with items and default selections; saved settings may then
        /// replace the selections.
        /// </summary>
        private void FillCBs()
        {
            // Export mode items: New, then Append. The first is selected by default.
            ctrlCBExportMode.AddItem(new ExportModeItem(ExportMode.New, GetMessageText("lblExportModeNew")));
            ctrlCBExportMode.AddItem(new ExportModeItem(ExportMode.Append, GetMessageText("lblExportModeAppend")));
            ctrlCBExportMode.SelectedIndex = 0;

            // Item values 0 to 5 stand for star counts and 6 for favorites. Index 6, the favorites
            // item, is the default.
            ctrlCBSaveToMyMusic.AddItem(new SaveToMyMusicItem(0, GetMessageText("lblStars0")));
            ctrlCBSaveToMyMusic.AddItem(new SaveToMyMusicItem(1, GetMessageText("lblStars1")));
            ctrlCBSaveToMyMusic.AddItem(new SaveToMyMusicItem(2, GetMessageText("lblStars2")));
            ctrlCBSaveToMyMusic.AddItem(new SaveToMyMusicItem(3, GetMessageText("lblStars3")));
            ctrlCBSaveToMyMusic.AddItem(new SaveToMyMusicItem(4, GetMessageText("lblStars4")));
            ctrlCBSaveToMyMusic.AddItem(new SaveToMyMusicItem(5, GetMessageText("lblStars5")));
            ctrlCBSaveToMyMusic.AddItem(new SaveToMyMusicItem(6, GetMessageText("lblFavorite")));
            ctrlCBSaveToMyMusic.SelectedIndex = 6;

            // Both track action combos offer the same two choices, opening the search dialog or
            // skipping the track. The search dialog is the default.
            ctrlCBActionIfNotFound.AddItem(new ActionItem(TrackAction.OpenSearchDialog, GetMessageText("lblOpenSearchDialog")));
            ctrlCBActionIfNotFound.AddItem(new ActionItem(TrackAction.SkipTrack, GetMessageText("lblSkipTrack")));
            ctrlCBActionIfNotFound.SelectedIndex = 0;
            ctrlCBActionIfMultipleFound.AddItem(new ActionItem(TrackAction.OpenSearchDialog, GetMessageText("lblOpenSearchDialog")));
            ctrlCBActionIfMultipleFound.AddItem(new ActionItem(TrackAction.SkipTrack, GetMessageText("lblSkipTrack")));
            ctrlCBActionIfMultipleFound.SelectedIndex = 0;

            // One exporter per file format; the selected item is cast back to Export2TextBase at
            // export time, so every item here must derive from it. CSV is the default.
            ctrlCBExportType.AddItem(new Export2TextCSV(this));
            ctrlCBExportType.AddItem(new Export2TextM3U(this));
            ctrlCBExportType.AddItem(new Export2TextM3UExtended(this));
            ctrlCBExportType.AddItem(new Export2TextPLS(this));
            ctrlCBExportType.AddItem(new Export2TextWPL(this));
            ctrlCBExportType.AddItem(new Export2TextXMLExcel(this));
            ctrlCBExportType.SelectedIndex = 0;

            // Adds every encoding the runtime reports, then sorts the list. The default is
            // searched for after sorting, because sorting moves the indexes.
            foreach (EncodingInfo encodingInfo in Encoding.GetEncodings())
                ctrlCBEncoding.AddItem(new iEncodingInfo(encodingInfo));

            ctrlCBEncoding.Sorted = true;

            // Selects the encoding whose code page equals the platform's default encoding. If none
            // matches, no encoding is selected.
            for (int index = 0; index < ctrlCBEncoding.Items.Count; index++)
                if (((iEncodingInfo)ctrlCBEncoding.Items[index]).EncodingInfo.CodePage == Encoding.Default.CodePage)
                {
                    ctrlCBEncoding.SelectedIndex = index;
                    break;
                }

            // Three fixed newline choices. The one equal to Environment.NewLine is selected: LF,
            // index 1, on Linux and macOS; CR LF, index 2, on Windows.
            ctrlCBNewline.AddItem(new NewLineInfo("\r", "MacOS Classic (CR)"));
            ctrlCBNewline.AddItem(new NewLineInfo("\n", "MacOS X, Linux, Unix (LF)"));
            ctrlCBNewline.AddItem(new NewLineInfo("\r\n", "Windows (CR LF)"));

            for (int index = 0; index < ctrlCBNewline.Items.Count; index++)
                if (((NewLineInfo)ctrlCBNewline.Items[index]).NewLine == Environment.NewLine)
                {
                    ctrlCBNewline.SelectedIndex = index;
                    break;
                }
        }

        /// <summary>
        /// Refills all three playlist trees from the same Playlists table, updates both export
        /// buttons, and then applies each tree's saved settings.
        /// </summary>
        private void FillTreeViews()
        {
            ctrlTreeViewPlaylists.Fill(m_dataSetiTunesLibrary.Playlists);
            ctrlTreeViewPlaylistsSpotify.Fill(m_dataSetiTunesLibrary.Playlists);
            ctrlTreeViewPlaylistsFile.Fill(m_dataSetiTunesLibrary.Playlists);

            // The export buttons are updated right away for the fresh trees.
            ctrlTreeViewPlaylistsFile_AfterCheck(null, null);
            ctrlTreeViewPlaylistsSpotify_AfterCheck(null, null);

            // Saved check and selection states are applied only now that the trees hold rows, so
            // there is something to check or select.
            CSettings.ApplySettingsToControl(ctrlTreeViewPlaylists);
            CSettings.ApplySettingsToControl(ctrlTreeViewPlaylistsSpotify);
            CSettings.ApplySettingsToControl(ctrlTreeViewPlaylistsFile);
        }

        /// <summary>
        /// Reads the stored key string and tries to parse it into m_lic, then shows either the
        /// registration prompt and button or the registered-to link. Returns whether the key was
        /// accepted.
        /// </summary>
        private bool CheckKeyFile()
        {
            string keyFile = CSettings.GetValue("KeyFile");
            // An empty or missing setting counts as unregistered without trying to parse it;
            // otherwise the parse result decides.
            bool registered = !string.IsNullOrEmpty(keyFile) && m_lic.FromIntHexString(keyFile);
            lblRegisterInfo.Visible = !registered;
            ctrlVBoxBtnRegister.Visible = !registered;
            lblRegistered.Visible = registered;

            // Fills name and e-mail into the stored label template, which has {0} and {1}
            // placeholders.
            if (registered)
                lblRegistered.Text = string.Format(lblRegistered.Data["OriginalText"].ToString(), m_lic.UserName, m_lic.UserEmail);

            return registered;
        }

        /// <summary>
        /// Log file name: the application name, an underscore, the time of the last log entry in
        /// the format yyyy-MM-dd--HH-mm-ss, and .log. Hyphens keep the name free of colons.
        /// </summary>
        private string GetLogFilename()
        {
            return Func.GetApplicationName() + $"_{m_lastLogDate.ToString("yyyy-MM-dd--HH-mm-ss")}.log";
        }

        /// <summary>
        /// Shows a manage dialog for the mapping data. OK saves the mapping data to disk; any other
        /// result reloads the file, discarding edits the dialog made in memory.
        /// </summary>
        private void ManageData(Action sender, FormManageData form)
        {
            Cursor = Cursors.WaitCursor;
            // Example: the label "Manage artists to skip ..." becomes the title "Manage artists to
            // skip " with a trailing space, since TrimEnd removes only the dots.
            form.Title = sender.Label.TrimEnd('.');

            // Reloading on cancel works only if the dialog edits m_dataSetData in place, which it
            // was given in its constructor.
            if (form.ShowDialog(this) == DialogResultType.OK)
                SaveData();
            else
                LoadData();

            form.Dispose();
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Refreshes the count label and pumps pending GTK events, so the bar and label repaint
        /// during long loops and other handlers get a chance to run.
        /// </summary>
        public void SetProgressInfo()
        {
            // With the N0 format and an English culture, a count of 1234 out of 5000 shows "1,234
            // / 5,000". A count of zero shows nothing.
            lblProgressInfo.Text = ProgressBarValue > 0 ? $"{ProgressBarValue:N0} / {ProgressBarMaximum:N0}" : string.Empty;
            Application_DoEvents();
        }

        /// <summary>
        /// Downloads the version script and compares the version string in it with the running
        /// assembly. A newer version prompts for the download page; showMsgIfUsingLatestVersion
        /// controls both the up-to-date message and error reporting.
        /// </summary>
        private void CheckForUpdate(bool showMsgIfUsingLatestVersion)
        {
            Cursor = Cursors.WaitCursor;

            using (WebClient wc = new WebClient())
            {
                string newVersion = null;

                try
                {
                    // Network or HTTP errors leave newVersion null, so the comparison below is
                    // skipped.
                    newVersion = wc.DownloadString(WEBSITE + VERSION_JS);
                }
                catch (Exception ex)
                {
                    // Download errors are shown only on a manual check; at startup they stay
                    // silent.
                    if (showMsgIfUsingLatestVersion)
                        iMessageBox.ShowError(ex);
                }

                if (!string.IsNullOrEmpty(newVersion))
                {
                    // Takes the text between the first pair of double quotes. For example, a
                    // response of  v = "1.2.3";  splits into three parts, and the second part,
                    // 1.2.3, is the version. Fewer than two quotes means no check.
                    string[] split = newVersion.Split('\"');

                    if (split.Length > 2)
                    {
                        newVersion = split[1];

                        Assembly assembly = Assembly.GetExecutingAssembly();

                        // When Func.IsVersionHigher reports true for the running assembly and the
                        // downloaded string, the user is asked whether to open the downloads
                        // section of the website.
                        if (Func.IsVersionHigher(assembly, newVersion))
                        {
                            if (iMessageBox.ShowRequest(string.Format(GetMessageText("msgNewVersion"), Func.GetVersionString(assembly), newVersion)) == DialogResultType.Yes)
                                Process.Start(WEBSITE + "index.html#downloads");
                        }
                        else if (showMsgIfUsingLatestVersion)
                            iMessageBox.ShowInfo(GetMessageText("msgUsingLatestVersion"));
                    }
                }
            }

            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Replaces the in-memory mappings with the saved file. If the file does not exist, the
        /// current contents are kept unchanged.
        /// </summary>
        public void LoadData()
        {
            if (File.Exists(DataFilePath))
            {
                // Clearing first means ReadXml fills an empty set, so no rows from before are
                // mixed in.
                m_dataSetData.Clear();
                m_dataSetData.ReadXml(DataFilePath);
                // After loading, all rows count as unchanged, so IsDataModified reports false
                // until the next edit.
                m_dataSetData.AcceptChanges();
            }
        }

        /// <summary>
        /// Writes the mappings, schema included, to DataFilePath and marks them unchanged, then
        /// writes a note in the log.
        /// </summary>
        public void SaveData()
        {
            // Creates the application's data folder if needed; an existing folder is left alone.
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(DataFilePath));
            // The schema is written with the data, so ReadXml in LoadData gets the table layout
            // from the file as well.
            m_dataSetData.WriteXml(DataFilePath, XmlWriteMode.WriteSchema);
            m_dataSetData.AcceptChanges();
            // The second argument adds a separator line after the message.
            Log(GetMessageText("msgMappingsSaved"), true);
        }

        /// <summary>
        /// True when the mapping set has any added, changed or deleted rows since the last load or
        /// save. GetChanges returns null when there are none.
        /// </summary>
        public bool IsDataModified()
        {
            bool value = false;

            using (DataSet dataSetChanges = m_dataSetData.GetChanges())
                value = dataSetChanges != null;

            return value;
        }

        /// <summary>
        /// Empties the log buffer and then re-checks Save log directly, because clearing does not
        /// raise the insert event it listens to.
        /// </summary>
        public void ClearLog()
        {
            ctrlLog.Buffer.Clear();
            ctrlLog_TextChanged(null, null);
        }

        public string GetLogText()
        {
            return ctrlLog.Buffer.Text;
        }

        /// <summary>
        /// Logs the search string that failed, then the Spotify API error details.
        /// </summary>
        public void Log(string searchString, SpotifyAPI.Web.Models.Error error)
        {
            Log(string.Format(GetMessageText("msgSearchString"), searchString));
            Log(error);
        }

        /// <summary>
        /// Logs the error message and status code and ends with a separator line.
        /// </summary>
        public void Log(SpotifyAPI.Web.Models.Error error)
        {
            Log("Error: " + error.Message);
            Log("Status: " + error.Status.ToString(), true);
        }

        public void Log(string text)
        {
            Log(text, false);
        }

        /// <summary>
        /// A null text writes only the separator, with no timestamp line.
        /// </summary>
        public void LogAddSeperator()
        {
            Log(null, true);
        }

        /// <summary>
        /// Appends a line stamped with the current date and time, and optionally a separator line,
        /// at the end of the log, then scrolls to the end.
        /// </summary>
        public void Log(string text, bool addSeperator)
        {
            // Even blank text updates the timestamp that log file names use.
            m_lastLogDate = DateTime.Now;
            TextIter iter = ctrlLog.Buffer.EndIter;

            // Blank or whitespace-only text writes no line.
            if (!string.IsNullOrWhiteSpace(text))
                ctrlLog.Buffer.Insert(ref iter, $"{m_lastLogDate.ToShortDateString()} {m_lastLogDate.ToLongTimeString()}: {text}" + Environment.NewLine);

            // Insert takes the iterator by ref and moves it past the inserted text, so the
            // separator always lands after the message.
            if (addSeperator)
                ctrlLog.Buffer.Insert(ref iter, "----------------------------------" + Environment.NewLine);

            // Scrolls so the newest entry is visible.
            ctrlLog.ScrollToIter(iter, 0.0, true, 0.0, 0.0);
        }

        /// <summary>
        /// Repaints pending window areas, then runs the GTK loop until no events are left. Any
        /// event handler, such as a button click, can run inside this call.
        /// </summary>
        public void Application_DoEvents()
        {
            GdkWindow.ProcessUpdates(true);

            while (Application.EventsPending())
                Application.RunIteration(true);
        }

        /// <summary>
        /// Ends a cancelled export: logs a separator and a cancel message, resets the progress, and
        /// saves mappings collected before the cancel, if there are any.
        /// </summary>
        private void CancelledByUser()
        {
            LogAddSeperator();
            Log(GetMessageText("msgUserCancelled"), true);
            ProgressBarValue = 0;

            // Only changed data is written, so a cancel with no new mappings leaves the file
            // untouched.
            if (IsDataModified())
                SaveData();
        }

        /// <summary>
        /// Locks or unlocks the controls that must not change during a Spotify export. The Export
        /// to Spotify button stays usable because it doubles as the cancel button.
        /// </summary>
        private void EnableControls(bool enable)
        {
            // The settings menu, the Analyze and Export to File radio actions, and the auto-save
            // checkbox all get the same state.
            m_command_Settings.Sensitive = m_command_Analyze.Sensitive = m_command_ExportToFile.Sensitive = ctrlCheckAutoSaveLog.Sensitive = enable;

            // Changes the sensitivity of each widget that the options frame lists as a child,
            // which includes the alignment holding the whole options table, so everything inside
            // follows.
            foreach (Widget widget in ctrlGBOptionsSpotify.Children)
                widget.Sensitive = enable;
        }

        /// <summary>
        /// Creates the actions, menus and toolbars, then the widget tree of all notebook pages,
        /// sets the initial widget state, and finally connects the event handlers.
        /// </summary>
        protected virtual void Build()
        {
            // Stetic's helper setup must run before any widget is created.
            Stetic.Gui.Initialize(this);

            UIManager = new UIManager();
            ActionGroup actionGroup = new ActionGroup("Default");

            // Each action is created with a translatable label and, for the radio actions, an icon
            // name, and is added to one action group used by UIManager.
            m_command_Analyze = new RadioAction("m_command_Analyze", Catalog.GetString("Analyze"), null, "iTunes", 0);
            // An empty list as the group starts a new radio group holding only this action. The
            // other two radio actions join it by taking this action's Group.
            m_command_Analyze.Group = new GLib.SList(IntPtr.Zero);
            m_command_Analyze.ShortLabel = Catalog.GetString("Analyze");
            actionGroup.Add(m_command_Analyze, null);

            m_command_ExportToSpotify = new RadioAction("m_command_ExportToSpotify", Catalog.GetString("Export to Spotify"), null, "Spotify", 0);
            m_command_ExportToSpotify.Group = m_command_Analyze.Group;
            m_command_ExportToSpotify.ShortLabel = Catalog.GetString("Export to Spotify");
            actionGroup.Add(m_command_ExportToSpotify, null);

            m_menuItem_Quit = new Action("m_menuItem_Quit", Catalog.GetString("Quit iTunes2Spotify"), null, null);
            m_menuItem_Quit.ShortLabel = Catalog.GetString("Quit");
            // The quit shortcut is Ctrl+Shift+Q, or Cmd on macOS through the Primary modifier. It
            // works because the UIManager's accelerator group is attached to the window below.
            actionGroup.Add(m_menuItem_Quit, "<Primary><Shift>Q");

            m_command_Settings = new Action("m_command_Settings", Catalog.GetString("iTunes2Spotify"), null, null);
            m_command_Settings.ShortLabel = Catalog.GetString("iTunes2Spotify");
            actionGroup.Add(m_command_Settings, null);

            m_menuItem_ManageSearchResults = new Action("m_menuItem_ManageSearchResults", Catalog.GetString("Manage previous search results ..."), null, null);
            m_menuItem_ManageSearchResults.ShortLabel = Catalog.GetString("Manage previous search results ...");
            actionGroup.Add(m_menuItem_ManageSearchResults, null);

            m_menuItem_ManageArtistsToSkip = new Action("m_menuItem_ManageArtistsToSkip", Catalog.GetString("Manage artists to skip ..."), null, null);
            m_menuItem_ManageArtistsToSkip.ShortLabel = Catalog.GetString("Manage artists to skip ...");
            actionGroup.Add(m_menuItem_ManageArtistsToSkip, null);

            m_menuItem_ManageAlbumsToSkip = new Action("m_menuItem_ManageAlbumsToSkip", Catalog.GetString("Manage albums to skip ..."), null, null);
            m_menuItem_ManageAlbumsToSkip.ShortLabel = Catalog.GetString("Manage albums to skip ...");
            actionGroup.Add(m_menuItem_ManageAlbumsToSkip, null);

            m_menuItem_ManageArtistAlias = new Action("m_menuItem_ManageArtistAlias", Catalog.GetString("Manage artists alias ..."), null, null);
            m_menuItem_ManageArtistAlias.ShortLabel = Catalog.GetString("Manage artists alias ...");
            actionGroup.Add(m_menuItem_ManageArtistAlias, null);

            m_menuItem_ManageAlbumAlias = new Action("m_menuItem_ManageAlbumAlias", Catalog.GetString("Manage album alias ..."), null, null);
            m_menuItem_ManageAlbumAlias.ShortLabel = Catalog.GetString("Manage album alias ...");
            actionGroup.Add(m_menuItem_ManageAlbumAlias, null);

            m_command_Help = new Action("m_command_Help", Catalog.GetString("Help"), null, null);
            m_command_Help.ShortLabel = Catalog.GetString("Help");
            actionGroup.Add(m_command_Help, null);

            m_menuItem_CheckUpdate = new Action("m_menuItem_CheckUpdate", Catalog.GetString("Check for update now"), null, null);
            m_menuItem_CheckUpdate.ShortLabel = Catalog.GetString("Check for update now");
            actionGroup.Add(m_menuItem_CheckUpdate, null);

            m_menuItem_AutoCheckUpdate = new ToggleAction("m_menuItem_AutoCheckUpdate", Catalog.GetString("Check for update on startup"), null, null);
            // Checked by default. Handlers are attached only at the end of Build, so this
            // assignment does not save a setting.
            m_menuItem_AutoCheckUpdate.Active = true;
            m_menuItem_AutoCheckUpdate.ShortLabel = Catalog.GetString("Check for update on startup");
            actionGroup.Add(m_menuItem_AutoCheckUpdate, null);

            m_menuItem_Feedback = new Action("m_menuItem_Feedback", Catalog.GetString("Feedback"), null, null);
            m_menuItem_Feedback.ShortLabel = Catalog.GetString("Feedback");
            actionGroup.Add(m_menuItem_Feedback, null);

            m_menuItem_Website = new Action("m_menuItem_Website", Catalog.GetString("Visit website"), null, null);
            m_menuItem_Website.ShortLabel = Catalog.GetString("Visit website");
            actionGroup.Add(m_menuItem_Website, null);

            m_command_ExportToFile = new RadioAction("m_command_ExportToFile", Catalog.GetString("Export to File"), null, "Text", 0);
            m_command_ExportToFile.Group = m_command_Analyze.Group;
            m_command_ExportToFile.ShortLabel = Catalog.GetString("Export to File");
            actionGroup.Add(m_command_ExportToFile, null);

            m_menuItem_About = new Action("m_menuItem_About", Catalog.GetString("About iTunes2Spotify"), null, null);
            m_menuItem_About.ShortLabel = Catalog.GetString("About iTunes2Spotify");
            actionGroup.Add(m_menuItem_About, null);

            // The action group is registered before the XML strings are parsed, since the XML
            // refers to the actions by name.
            UIManager.InsertActionGroup(actionGroup, 0);
            AddAccelGroup(UIManager.AccelGroup);
            Name = "iTunes2Spotify.FormStart";
            // Title template with a {0} version placeholder that the constructor fills in. Any
            // literal brace added here would break that string.Format.
            Title = Catalog.GetString("iTunes2Spotify (and more...) v{0} © 2018 by Jane Doe");
            WindowPosition = WindowPosition.CenterOnParent;

            Box.BoxChild boxChild;
            Table.TableChild tableChild;

            ctrlVBoxMain = new VBox();
            ctrlVBoxMain.Name = "ctrlVBoxMain";

            // Defines both menus and their separators. The names used in these XML strings are the
            // paths that GetWidget receives below.
            UIManager.AddUiFromString("<ui><menubar name='ctrlMenubar'><menu name='m_command_Settings' action='m_command_Settings'><menuitem name='m_menuItem_ManageSearchResults' action='m_menuItem_ManageSearchResults'/><menuitem name='m_menuItem_ManageArtistsToSkip' action='m_menuItem_ManageArtistsToSkip'/><menuitem name='m_menuItem_ManageAlbumsToSkip' action='m_menuItem_ManageAlbumsToSkip'/><separator/><menuitem name='m_menuItem_ManageArtistAlias' action='m_menuItem_ManageArtistAlias'/><menuitem name='m_menuItem_ManageAlbumAlias' action='m_menuItem_ManageAlbumAlias'/><separator/><menuitem name='m_menuItem_Quit' action='m_menuItem_Quit'/></menu><menu name='m_command_Help' action='m_command_Help'><menuitem name='m_menuItem_CheckUpdate' action='m_menuItem_CheckUpdate'/><menuitem name='m_menuItem_AutoCheckUpdate' action='m_menuItem_AutoCheckUpdate'/><separator/><menuitem name='m_menuItem_Feedback' action='m_menuItem_Feedback'/><menuitem name='m_menuItem_Website' action='m_menuItem_Website'/><separator/><menuitem name='m_menuItem_About' action='m_menuItem_About'/></menu></menubar></ui>");
            // The menubar widget is fetched by its path in the UI definition and placed at the top
            // of the main box.
            ctrlMenubar = (MenuBar)UIManager.GetWidget("/ctrlMenubar");
            ctrlMenubar.Name = "ctrlMenubar";
            ctrlVBoxMain.Add(ctrlMenubar);
            boxChild = (Box.BoxChild)ctrlVBoxMain[ctrlMenubar];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlHBoxToolbar = new HBox();
            ctrlHBoxToolbar.Name = "ctrlHBoxToolbar";

            // Empty toolbars on both sides of the main toolbar. These two expand while the middle
            // one does not, which centres the command buttons.
            UIManager.AddUiFromString("<ui><toolbar name='ctrlToolbarLeft'/></ui>");
            ctrlToolbarLeft = (Toolbar)UIManager.GetWidget("/ctrlToolbarLeft");
            ctrlToolbarLeft.Name = "ctrlToolbarLeft";
            ctrlToolbarLeft.ShowArrow = false;
            ctrlHBoxToolbar.Add(ctrlToolbarLeft);
            ((Box.BoxChild)ctrlHBoxToolbar[ctrlToolbarLeft]).Position = 0;

            // Toolbar order: Export to Spotify, Export to File, Analyze. Icons and labels are
            // shown together.
            UIManager.AddUiFromString("<ui><toolbar name='ctrlToolbar'><toolitem name='m_command_ExportToSpotify' action='m_command_ExportToSpotify'/><toolitem name='m_command_ExportToFile' action='m_command_ExportToFile'/><toolitem name='m_command_Analyze' action='m_command_Analyze'/></toolbar></ui>");
            ctrlToolbar = (Toolbar)UIManager.GetWidget("/ctrlToolbar");
            ctrlToolbar.Name = "ctrlToolbar";
            ctrlToolbar.ShowArrow = false;
            ctrlToolbar.ToolbarStyle = ToolbarStyle.Both;
            ctrlHBoxToolbar.Add(ctrlToolbar);
            boxChild = (Box.BoxChild)ctrlHBoxToolbar[ctrlToolbar];
            boxChild.Position = 1;
            boxChild.Expand = false;
            boxChild.Fill = false;

            UIManager.AddUiFromString("<ui><toolbar name='ctrlToolbarRight'/></ui>");
            ctrlToolbarRight = (Toolbar)UIManager.GetWidget("/ctrlToolbarRight");
            ctrlToolbarRight.Name = "ctrlToolbarRight";
            ctrlToolbarRight.ShowArrow = false;
            ctrlHBoxToolbar.Add(ctrlToolbarRight);
            ((Box.BoxChild)ctrlHBoxToolbar[ctrlToolbarRight]).Position = 2;

            ctrlVBoxMain.Add(ctrlHBoxToolbar);
            boxChild = (Box.BoxChild)ctrlVBoxMain[ctrlHBoxToolbar];
            boxChild.Position = 1;
            boxChild.Expand = false;
            boxChild.Fill = false;

            // Library row area with padding on the left, top and right.
            ctrlAlignmentiTunesLibrary = new Alignment(0.5f, 0.5f, 1f, 1f);
            ctrlAlignmentiTunesLibrary.Name = "ctrlAlignmentiTunesLibrary";
            ctrlAlignmentiTunesLibrary.LeftPadding = 12;
            ctrlAlignmentiTunesLibrary.TopPadding = 12;
            ctrlAlignmentiTunesLibrary.RightPadding = 12;

            ctrlVBoxiTunesLibrary = new VBox();
            ctrlVBoxiTunesLibrary.Name = "ctrlVBoxiTunesLibrary";
            ctrlVBoxiTunesLibrary.Spacing = 6;

            lbliTunesLibraryNotFound = new LinkLabel();
            lbliTunesLibraryNotFound.Events = EventMask.ButtonPressMask;
            lbliTunesLibraryNotFound.Name = "lbliTunesLibraryNotFound";
            lbliTunesLibraryNotFound.Text = "Your iTunes-Library could not be found automatically, click here for more informations.";
            lbliTunesLibraryNotFound.Xalign = 0f;
            lbliTunesLibraryNotFound.Yalign = 0f;
            // Padding of 126 equals the 120-pixel library label plus the 6-pixel row spacing, so
            // the link text lines up with the file path box.
            lbliTunesLibraryNotFound.Xpad = 126;
            lbliTunesLibraryNotFound.Ypad = 0;
            ctrlVBoxiTunesLibrary.Add(lbliTunesLibraryNotFound);
            boxChild = (Box.BoxChild)ctrlVBoxiTunesLibrary[lbliTunesLibraryNotFound];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlHBoxiTunesLibrary = new HBox();
            ctrlHBoxiTunesLibrary.Name = "ctrlHBoxiTunesLibrary";
            ctrlHBoxiTunesLibrary.Spacing = 6;

            lbliTunesLibrary = new Label();
            // Label width of 120 pixels, shared with the music folder label on the Analyze page,
            // so both text boxes line up.
            lbliTunesLibrary.WidthRequest = 120;
            lbliTunesLibrary.Name = "lbliTunesLibrary";
            lbliTunesLibrary.Xalign = 0f;
            lbliTunesLibrary.LabelProp = Catalog.GetString("iTunes Library");
            ctrlHBoxiTunesLibrary.Add(lbliTunesLibrary);
            boxChild = (Box.BoxChild)ctrlHBoxiTunesLibrary[lbliTunesLibrary];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            // The library path box only accepts existing files. The constructor sets its start
            // folder and dialog title.
            ctrliTunesLibrary = new CtrlFileSystemTextBox();
            ctrliTunesLibrary.Events = EventMask.ButtonPressMask;
            ctrliTunesLibrary.Name = "ctrliTunesLibrary";
            ctrliTunesLibrary.AllowNonexistingFile = false;
            ctrliTunesLibrary.Multiselect = false;
            ctrliTunesLibrary.ReadOnly = false;
            ctrliTunesLibrary.MaxLength = 0;
            ctrliTunesLibrary.ButtonWidth = 0;
            ctrliTunesLibrary.ShowNewFolderButton = false;
            ctrliTunesLibrary.RelativeToDefault = false;
            ctrlHBoxiTunesLibrary.Add(ctrliTunesLibrary);
            ((Box.BoxChild)ctrlHBoxiTunesLibrary[ctrliTunesLibrary]).Position = 1;

            ctrlBtnAnalyze = new Button();
            ctrlBtnAnalyze.WidthRequest = 100;
            // Analyze starts disabled; the Load handler enables it after the startup analysis.
            ctrlBtnAnalyze.Sensitive = false;
            ctrlBtnAnalyze.CanFocus = true;
            ctrlBtnAnalyze.Name = "ctrlBtnAnalyze";
            ctrlBtnAnalyze.UseUnderline = true;
            ctrlBtnAnalyze.Label = Catalog.GetString("Analyze");
            ctrlHBoxiTunesLibrary.Add(ctrlBtnAnalyze);
            boxChild = (Box.BoxChild)ctrlHBoxiTunesLibrary[ctrlBtnAnalyze];
            boxChild.Position = 2;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlVBoxiTunesLibrary.Add(ctrlHBoxiTunesLibrary);
            boxChild = (Box.BoxChild)ctrlVBoxiTunesLibrary[ctrlHBoxiTunesLibrary];
            boxChild.Position = 1;
            boxChild.Expand = false;
            boxChild.Fill = false;
            ctrlAlignmentiTunesLibrary.Add(ctrlVBoxiTunesLibrary);
            ctrlVBoxMain.Add(ctrlAlignmentiTunesLibrary);
            boxChild = (Box.BoxChild)ctrlVBoxMain[ctrlAlignmentiTunesLibrary];
            boxChild.Position = 2;
            boxChild.Expand = false;
            boxChild.Fill = false;

            // The notebook holds all pages. Tabs are hidden, so pages change only through the
            // toolbar radio actions.
            ctrlTabControl = new Notebook();
            ctrlTabControl.CanFocus = true;
            ctrlTabControl.Name = "ctrlTabControl";
            // Pages are added afterwards, and the constructor sets Page to 2 again once they
            // exist.
            ctrlTabControl.CurrentPage = 2;
            ctrlTabControl.ShowTabs = false;
            ctrlTabControl.BorderWidth = 12;

            ctrlVBoxAnalyze = new VBox();
            ctrlVBoxAnalyze.Name = "ctrlVBoxAnalyze";
            ctrlVBoxAnalyze.Spacing = 6;
            ctrlVBoxAnalyze.BorderWidth = 6;

            ctrlHBoxTreeViewSpotify = new HBox();
            ctrlHBoxTreeViewSpotify.Name = "ctrlHBoxTreeViewSpotify";
            ctrlHBoxTreeViewSpotify.Spacing = 6;

            // Analyze tree: selection only, no checkboxes. Selecting a playlist fills the track
            // grid.
            ctrlTreeViewPlaylists = new CtrlTreeView();
            ctrlTreeViewPlaylists.WidthRequest = 268;
            ctrlTreeViewPlaylists.CanFocus = true;
            ctrlTreeViewPlaylists.Name = "ctrlTreeViewPlaylists";
            ctrlTreeViewPlaylists.EnableSearch = false;
            ctrlTreeViewPlaylists.HeadersVisible = false;
            ctrlTreeViewPlaylists.CheckBoxes = false;
            ctrlHBoxTreeViewSpotify.Add(ctrlTreeViewPlaylists);
            boxChild = (Box.BoxChild)ctrlHBoxTreeViewSpotify[ctrlTreeViewPlaylists];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlVBoxAnalyzeRight = new VBox();
            ctrlVBoxAnalyzeRight.Name = "ctrlVBoxAnalyzeRight";
            ctrlVBoxAnalyzeRight.Spacing = 6;

            ctrlHBoxPlayer = new HBox();
            ctrlHBoxPlayer.Name = "ctrlHBoxPlayer";
            ctrlHBoxPlayer.Spacing = 6;

            ctrlMiniPlayer = new MiniPlayer();
            ctrlMiniPlayer.Events = EventMask.ButtonPressMask;
            ctrlMiniPlayer.Name = "ctrlMiniPlayer";
            ctrlMiniPlayer.PlayButtonEnabled = false;
            ctrlHBoxPlayer.Add(ctrlMiniPlayer);
            boxChild = (Box.BoxChild)ctrlHBoxPlayer[ctrlMiniPlayer];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlVBoxAnalyzeRight.Add(ctrlHBoxPlayer);
            boxChild = (Box.BoxChild)ctrlVBoxAnalyzeRight[ctrlHBoxPlayer];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlScrolledWindowTracks = new ScrolledWindow();
            ctrlScrolledWindowTracks.Name = "ctrlScrolledWindowTracks";
            ctrlScrolledWindowTracks.ShadowType = ShadowType.In;

            // Track grid inside a scrolled window. Columns come from the constructor and rows from
            // FillPlaylistTracks.
            ctrlDataGridViewTracks = new iDataGridView();
            ctrlDataGridViewTracks.CanFocus = true;
            ctrlDataGridViewTracks.Name = "ctrlDataGridViewTracks";
            ctrlDataGridViewTracks.RulesHint = true;
            ctrlDataGridViewTracks.AutoSizeColumnsToFill = false;
            ctrlScrolledWindowTracks.Add(ctrlDataGridViewTracks);
            ctrlVBoxAnalyzeRight.Add(ctrlScrolledWindowTracks);
            ((Box.BoxChild)ctrlVBoxAnalyzeRight[ctrlScrolledWindowTracks]).Position = 1;
            ctrlHBoxTreeViewSpotify.Add(ctrlVBoxAnalyzeRight);
            ((Box.BoxChild)ctrlHBoxTreeViewSpotify[ctrlVBoxAnalyzeRight]).Position = 1;
            ctrlVBoxAnalyze.Add(ctrlHBoxTreeViewSpotify);
            ((Box.BoxChild)ctrlVBoxAnalyze[ctrlHBoxTreeViewSpotify]).Position = 0;

            ctrlHBoxMusicFolder = new HBox();
            ctrlHBoxMusicFolder.Name = "ctrlHBoxMusicFolder";
            ctrlHBoxMusicFolder.Spacing = 6;

            lblMusicFolder = new Label();
            lblMusicFolder.WidthRequest = 120;
            lblMusicFolder.Name = "lblMusicFolder";
            lblMusicFolder.Xalign = 0f;
            lblMusicFolder.LabelProp = Catalog.GetString("iTunes Music Folder");
            ctrlHBoxMusicFolder.Add(lblMusicFolder);
            boxChild = (Box.BoxChild)ctrlHBoxMusicFolder[lblMusicFolder];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            // Read-only music folder display, filled by Analyse.
            ctrlMusicFolder = new Entry();
            ctrlMusicFolder.Sensitive = false;
            ctrlMusicFolder.CanFocus = true;
            ctrlMusicFolder.Name = "ctrlMusicFolder";
            ctrlMusicFolder.IsEditable = false;
            ctrlMusicFolder.InvisibleChar = '●';
            ctrlHBoxMusicFolder.Add(ctrlMusicFolder);
            ((Box.BoxChild)ctrlHBoxMusicFolder[ctrlMusicFolder]).Position = 1;

            ctrlVBoxAnalyze.Add(ctrlHBoxMusicFolder);
            boxChild = (Box.BoxChild)ctrlVBoxAnalyze[ctrlHBoxMusicFolder];
            boxChild.Position = 1;
            boxChild.Expand = false;
            boxChild.Fill = false;
            ctrlTabControl.Add(ctrlVBoxAnalyze);

            ctrlHBoxFile = new HBox();
            ctrlHBoxFile.Name = "ctrlHBoxFile";
            ctrlHBoxFile.Spacing = 6;
            ctrlHBoxFile.BorderWidth = 6;

            ctrlGBPlaylistsFile = new Frame();
            ctrlGBPlaylistsFile.Name = "ctrlGBPlaylistsFile";

            ctrlAlignmentPlaylistsFile = new Alignment(0f, 0f, 1f, 1f);
            ctrlAlignmentPlaylistsFile.Name = "ctrlAlignmentPlaylistsFile";

            ctrlVBoxTreeSpotify1 = new VBox();
            ctrlVBoxTreeSpotify1.Name = "ctrlVBoxTreeSpotify1";
            ctrlVBoxTreeSpotify1.Spacing = 6;
            ctrlVBoxTreeSpotify1.BorderWidth = 6;

            // Playlist tree of the Export to File page, with checkboxes. Checked playlists are the
            // ones exported to files.
            ctrlTreeViewPlaylistsFile = new CtrlTreeView();
            ctrlTreeViewPlaylistsFile.WidthRequest = 260;
            ctrlTreeViewPlaylistsFile.CanFocus = true;
            ctrlTreeViewPlaylistsFile.Name = "ctrlTreeViewPlaylistsFile";
            ctrlTreeViewPlaylistsFile.EnableSearch = false;
            ctrlTreeViewPlaylistsFile.HeadersVisible = false;
            ctrlTreeViewPlaylistsFile.CheckBoxes = true;
            ctrlVBoxTreeSpotify1.Add(ctrlTreeViewPlaylistsFile);
            ((Box.BoxChild)ctrlVBoxTreeSpotify1[ctrlTreeViewPlaylistsFile]).Position = 0;

            ctrlBtnSaveToFile = new Button();
            ctrlBtnSaveToFile.HeightRequest = 34;
            ctrlBtnSaveToFile.CanDefault = true;
            ctrlBtnSaveToFile.CanFocus = true;
            ctrlBtnSaveToFile.Name = "ctrlBtnSaveToFile";
            ctrlBtnSaveToFile.UseUnderline = true;
            // The {0} in this label is the checked playlist count. The constructor stores this
            // template before it is formatted.
            ctrlBtnSaveToFile.Label = Catalog.GetString("Export {0} checked playlists");
            ctrlVBoxTreeSpotify1.Add(ctrlBtnSaveToFile);
            boxChild = (Box.BoxChild)ctrlVBoxTreeSpotify1[ctrlBtnSaveToFile];
            boxChild.Position = 1;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlAlignmentPlaylistsFile.Add(ctrlVBoxTreeSpotify1);
            ctrlGBPlaylistsFile.Add(ctrlAlignmentPlaylistsFile);

            lblGBPlaylistsFile = new Label();
            lblGBPlaylistsFile.Name = "lblGBPlaylistsFile";
            lblGBPlaylistsFile.LabelProp = Catalog.GetString("<b>Playlists</b>");
            lblGBPlaylistsFile.UseMarkup = true;
            ctrlGBPlaylistsFile.LabelWidget = lblGBPlaylistsFile;
            ctrlHBoxFile.Add(ctrlGBPlaylistsFile);
            boxChild = (Box.BoxChild)ctrlHBoxFile[ctrlGBPlaylistsFile];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlVBoxFileRight = new VBox();
            ctrlVBoxFileRight.Name = "ctrlVBoxFileRight";
            ctrlVBoxFileRight.Spacing = 6;

            ctrlGBOptionsFile = new Frame();
            ctrlGBOptionsFile.Name = "ctrlGBOptionsFile";

            ctrlAlignmentOptionsFile = new Alignment(0f, 0f, 1f, 1f);
            ctrlAlignmentOptionsFile.Name = "ctrlAlignmentOptionsFile";
            ctrlAlignmentOptionsFile.BorderWidth = 6;

            // File options grid with 7 rows by 2 columns. Rows: include disabled, export folder,
            // export type, encoding, newline, replace music folder, directory separator. Labels
            // sit in column 0 and inputs in column 1.
            ctrlTableExportOptionsFile = new Table(7, 2, false);
            ctrlTableExportOptionsFile.Name = "ctrlTableExportOptionsFile";
            ctrlTableExportOptionsFile.RowSpacing = 4;
            ctrlTableExportOptionsFile.ColumnSpacing = 6;

            ctrlCBEncoding = new iComboBox();
            ctrlCBEncoding.WidthRequest = 140;
            ctrlCBEncoding.Name = "ctrlCBEncoding";
            ctrlCBEncoding.Sorted = false;
            ctrlTableExportOptionsFile.Add(ctrlCBEncoding);
            tableChild = (Table.TableChild)ctrlTableExportOptionsFile[ctrlCBEncoding];
            tableChild.TopAttach = 3;
            tableChild.BottomAttach = 4;
            tableChild.LeftAttach = 1;
            tableChild.RightAttach = 2;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            ctrlCBExportType = new iComboBox();
            ctrlCBExportType.WidthRequest = 140;
            ctrlCBExportType.Name = "ctrlCBExportType";
            ctrlCBExportType.Sorted = false;
            ctrlTableExportOptionsFile.Add(ctrlCBExportType);
            tableChild = (Table.TableChild)ctrlTableExportOptionsFile[ctrlCBExportType];
            tableChild.TopAttach = 2;
            tableChild.BottomAttach = 3;
            tableChild.LeftAttach = 1;
            tableChild.RightAttach = 2;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            ctrlCBNewline = new iComboBox();
            ctrlCBNewline.WidthRequest = 140;
            ctrlCBNewline.Name = "ctrlCBNewline";
            ctrlCBNewline.Sorted = false;
            ctrlTableExportOptionsFile.Add(ctrlCBNewline);
            tableChild = (Table.TableChild)ctrlTableExportOptionsFile[ctrlCBNewline];
            tableChild.TopAttach = 4;
            tableChild.BottomAttach = 5;
            tableChild.LeftAttach = 1;
            tableChild.RightAttach = 2;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            // No attach rows are set, so this checkbox takes row 0, column 0.
            ctrlCheckIncludeDisabledFile = new CheckBox();
            ctrlCheckIncludeDisabledFile.CanFocus = true;
            ctrlCheckIncludeDisabledFile.Name = "ctrlCheckIncludeDisabledFile";
            ctrlCheckIncludeDisabledFile.Label = Catalog.GetString("Include disabled tracks");
            ctrlCheckIncludeDisabledFile.DrawIndicator = true;
            ctrlCheckIncludeDisabledFile.UseUnderline = true;
            ctrlTableExportOptionsFile.Add(ctrlCheckIncludeDisabledFile);
            tableChild = (Table.TableChild)ctrlTableExportOptionsFile[ctrlCheckIncludeDisabledFile];
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            ctrlCheckReplaceMusicFolder = new CheckBox();
            ctrlCheckReplaceMusicFolder.CanFocus = true;
            ctrlCheckReplaceMusicFolder.Name = "ctrlCheckReplaceMusicFolder";
            ctrlCheckReplaceMusicFolder.Label = Catalog.GetString("Replace iTunes\r\nMusic Folder");
            ctrlCheckReplaceMusicFolder.DrawIndicator = true;
            ctrlCheckReplaceMusicFolder.UseUnderline = true;
            ctrlTableExportOptionsFile.Add(ctrlCheckReplaceMusicFolder);
            tableChild = (Table.TableChild)ctrlTableExportOptionsFile[ctrlCheckReplaceMusicFolder];
            tableChild.TopAttach = 5;
            tableChild.BottomAttach = 6;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            // Export folder box; it may point to a folder that does not exist yet, since the file
            // export creates it.
            ctrlExportFolder = new CtrlFileSystemTextBox();
            ctrlExportFolder.Events = EventMask.ButtonPressMask;
            ctrlExportFolder.Name = "ctrlExportFolder";
            ctrlExportFolder.AllowNonexistingFile = true;
            ctrlExportFolder.Multiselect = false;
            ctrlExportFolder.ReadOnly = false;
            ctrlExportFolder.MaxLength = 0;
            ctrlExportFolder.ButtonWidth = 0;
            ctrlExportFolder.ShowNewFolderButton = false;
            ctrlExportFolder.RelativeToDefault = false;
            ctrlTableExportOptionsFile.Add(ctrlExportFolder);
            tableChild = (Table.TableChild)ctrlTableExportOptionsFile[ctrlExportFolder];
            tableChild.TopAttach = 1;
            tableChild.BottomAttach = 2;
            tableChild.LeftAttach = 1;
            tableChild.RightAttach = 2;
            tableChild.YOptions = AttachOptions.Fill;

            ctrlHBoxDirectorySeparator = new HBox();
            ctrlHBoxDirectorySeparator.Name = "ctrlHBoxDirectorySeparator";
            ctrlHBoxDirectorySeparator.Spacing = 6;

            // Narrow box for the directory separator; the constructor fills in the platform's
            // separator.
            ctrlDirectorySeparator = new Entry();
            ctrlDirectorySeparator.WidthRequest = 28;
            ctrlDirectorySeparator.CanFocus = true;
            ctrlDirectorySeparator.Name = "ctrlDirectorySeparator";
            ctrlDirectorySeparator.IsEditable = true;
            ctrlDirectorySeparator.InvisibleChar = '●';
            ctrlDirectorySeparator.Xalign = 0.5f;
            ctrlHBoxDirectorySeparator.Add(ctrlDirectorySeparator);
            boxChild = (Box.BoxChild)ctrlHBoxDirectorySeparator[ctrlDirectorySeparator];
            boxChild.Position = 0;
            boxChild.Expand = false;

            ctrlTableExportOptionsFile.Add(ctrlHBoxDirectorySeparator);
            tableChild = (Table.TableChild)ctrlTableExportOptionsFile[ctrlHBoxDirectorySeparator];
            tableChild.TopAttach = 6;
            tableChild.BottomAttach = 7;
            tableChild.LeftAttach = 1;
            tableChild.RightAttach = 2;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            ctrlVBoxReplaceMusicFolder = new VBox();
            ctrlVBoxReplaceMusicFolder.Name = "ctrlVBoxReplaceMusicFolder";
            ctrlVBoxReplaceMusicFolder.Spacing = 4;

            // Local music folder, filled by Analyse and not editable. The replacement box below is
            // editable.
            ctrlMusicFolderLocal = new Entry();
            ctrlMusicFolderLocal.Sensitive = false;
            ctrlMusicFolderLocal.CanFocus = true;
            ctrlMusicFolderLocal.Name = "ctrlMusicFolderLocal";
            ctrlMusicFolderLocal.IsEditable = false;
            ctrlMusicFolderLocal.InvisibleChar = '●';
            ctrlVBoxReplaceMusicFolder.Add(ctrlMusicFolderLocal);
            boxChild = (Box.BoxChild)ctrlVBoxReplaceMusicFolder[ctrlMusicFolderLocal];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlMusicFolderReplacement = new Entry();
            ctrlMusicFolderReplacement.CanFocus = true;
            ctrlMusicFolderReplacement.Name = "ctrlMusicFolderReplacement";
            ctrlMusicFolderReplacement.IsEditable = true;
            ctrlMusicFolderReplacement.InvisibleChar = '●';
            ctrlVBoxReplaceMusicFolder.Add(ctrlMusicFolderReplacement);
            boxChild = (Box.BoxChild)ctrlVBoxReplaceMusicFolder[ctrlMusicFolderReplacement];
            boxChild.Position = 1;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlTableExportOptionsFile.Add(ctrlVBoxReplaceMusicFolder);
            tableChild = (Table.TableChild)ctrlTableExportOptionsFile[ctrlVBoxReplaceMusicFolder];
            tableChild.TopAttach = 5;
            tableChild.BottomAttach = 6;
            tableChild.LeftAttach = 1;
            tableChild.RightAttach = 2;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            lblDirectorySeparator = new Label();
            lblDirectorySeparator.Name = "lblDirectorySeparator";
            lblDirectorySeparator.Xalign = 0f;
            lblDirectorySeparator.LabelProp = Catalog.GetString("Directory separator");
            ctrlTableExportOptionsFile.Add(lblDirectorySeparator);
            tableChild = (Table.TableChild)ctrlTableExportOptionsFile[lblDirectorySeparator];
            tableChild.TopAttach = 6;
            tableChild.BottomAttach = 7;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            lblEncoding = new Label();
            lblEncoding.Name = "lblEncoding";
            lblEncoding.Xalign = 0f;
            lblEncoding.LabelProp = Catalog.GetString("Encoding");
            ctrlTableExportOptionsFile.Add(lblEncoding);
            tableChild = (Table.TableChild)ctrlTableExportOptionsFile[lblEncoding];
            tableChild.TopAttach = 3;
            tableChild.BottomAttach = 4;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            lblExportFolder = new Label();
            lblExportFolder.Name = "lblExportFolder";
            lblExportFolder.Xalign = 0f;
            lblExportFolder.LabelProp = Catalog.GetString("Export folder");
            ctrlTableExportOptionsFile.Add(lblExportFolder);
            tableChild = (Table.TableChild)ctrlTableExportOptionsFile[lblExportFolder];
            tableChild.TopAttach = 1;
            tableChild.BottomAttach = 2;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            lblExportType = new Label();
            lblExportType.Name = "lblExportType";
            lblExportType.Xalign = 0f;
            lblExportType.LabelProp = Catalog.GetString("Export type");
            ctrlTableExportOptionsFile.Add(lblExportType);
            tableChild = (Table.TableChild)ctrlTableExportOptionsFile[lblExportType];
            tableChild.TopAttach = 2;
            tableChild.BottomAttach = 3;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            lblNewline = new Label();
            lblNewline.Name = "lblNewline";
            lblNewline.Xalign = 0f;
            lblNewline.LabelProp = Catalog.GetString("Newline sequence");
            ctrlTableExportOptionsFile.Add(lblNewline);
            tableChild = (Table.TableChild)ctrlTableExportOptionsFile[lblNewline];
            tableChild.TopAttach = 4;
            tableChild.BottomAttach = 5;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            ctrlAlignmentOptionsFile.Add(ctrlTableExportOptionsFile);
            ctrlGBOptionsFile.Add(ctrlAlignmentOptionsFile);

            lblGBOptionsFile = new Label();
            lblGBOptionsFile.Name = "lblGBOptionsFile";
            lblGBOptionsFile.LabelProp = Catalog.GetString("<b>Export Options</b>");
            lblGBOptionsFile.UseMarkup = true;
            ctrlGBOptionsFile.LabelWidget = lblGBOptionsFile;
            ctrlVBoxFileRight.Add(ctrlGBOptionsFile);
            boxChild = (Box.BoxChild)ctrlVBoxFileRight[ctrlGBOptionsFile];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlHBoxFile.Add(ctrlVBoxFileRight);
            ((Box.BoxChild)ctrlHBoxFile[ctrlVBoxFileRight]).Position = 1;
            ctrlTabControl.Add(ctrlHBoxFile);
            ((Notebook.NotebookChild)ctrlTabControl[ctrlHBoxFile]).Position = 1;

            ctrlHBoxSpotify = new HBox();
            ctrlHBoxSpotify.Name = "ctrlHBoxSpotify";
            ctrlHBoxSpotify.Spacing = 6;
            ctrlHBoxSpotify.BorderWidth = 6;

            ctrlGBPlaylistsSpotify = new Frame();
            ctrlGBPlaylistsSpotify.Name = "ctrlGBPlaylistsSpotify";

            ctrlAlignmentPlaylistsSpotify = new Alignment(0f, 0f, 1f, 1f);
            ctrlAlignmentPlaylistsSpotify.Name = "ctrlAlignmentPlaylistsSpotify";

            ctrlVBoxTreeSpotify = new VBox();
            ctrlVBoxTreeSpotify.Name = "ctrlVBoxTreeSpotify";
            ctrlVBoxTreeSpotify.Spacing = 6;
            ctrlVBoxTreeSpotify.BorderWidth = 6;

            ctrlTreeViewPlaylistsSpotify = new CtrlTreeView();
            ctrlTreeViewPlaylistsSpotify.WidthRequest = 260;
            ctrlTreeViewPlaylistsSpotify.CanFocus = true;
            ctrlTreeViewPlaylistsSpotify.Name = "ctrlTreeViewPlaylistsSpotify";
            ctrlTreeViewPlaylistsSpotify.EnableSearch = false;
            ctrlTreeViewPlaylistsSpotify.HeadersVisible = false;
            ctrlTreeViewPlaylistsSpotify.CheckBoxes = true;
            ctrlVBoxTreeSpotify.Add(ctrlTreeViewPlaylistsSpotify);
            ((Box.BoxChild)ctrlVBoxTreeSpotify[ctrlTreeViewPlaylistsSpotify]).Position = 0;

            ctrlBtnSaveToSpotify = new Button();
            ctrlBtnSaveToSpotify.HeightRequest = 34;
            ctrlBtnSaveToSpotify.CanDefault = true;
            ctrlBtnSaveToSpotify.CanFocus = true;
            ctrlBtnSaveToSpotify.Name = "ctrlBtnSaveToSpotify";
            ctrlBtnSaveToSpotify.UseUnderline = true;
            ctrlBtnSaveToSpotify.Label = Catalog.GetString("Export {0} checked playlists");
            ctrlVBoxTreeSpotify.Add(ctrlBtnSaveToSpotify);
            boxChild = (Box.BoxChild)ctrlVBoxTreeSpotify[ctrlBtnSaveToSpotify];
            boxChild.Position = 1;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlAlignmentPlaylistsSpotify.Add(ctrlVBoxTreeSpotify);
            ctrlGBPlaylistsSpotify.Add(ctrlAlignmentPlaylistsSpotify);

            lblGBPlaylistsSpotify = new Label();
            lblGBPlaylistsSpotify.Name = "lblGBPlaylistsSpotify";
            lblGBPlaylistsSpotify.LabelProp = Catalog.GetString("<b>Playlists</b>");
            lblGBPlaylistsSpotify.UseMarkup = true;
            ctrlGBPlaylistsSpotify.LabelWidget = lblGBPlaylistsSpotify;
            ctrlHBoxSpotify.Add(ctrlGBPlaylistsSpotify);
            boxChild = (Box.BoxChild)ctrlHBoxSpotify[ctrlGBPlaylistsSpotify];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlVBoxSpotifyRight = new VBox();
            ctrlVBoxSpotifyRight.Name = "ctrlVBoxSpotifyRight";
            ctrlVBoxSpotifyRight.Spacing = 6;

            ctrlGBOptionsSpotify = new Frame();
            ctrlGBOptionsSpotify.Name = "ctrlGBOptionsSpotify";

            ctrlAlignmentOptionsSpotify = new Alignment(0f, 0f, 1f, 1f);
            ctrlAlignmentOptionsSpotify.Name = "ctrlAlignmentOptionsSpotify";
            ctrlAlignmentOptionsSpotify.BorderWidth = 6;

            // Spotify options grid with 10 rows by 4 columns. Export mode is in row 0; the
            // registration box spans rows 1 and 2 in columns 1 to 3; rows 3 to 9 hold the save,
            // retry, not-found, duration and mapping options.
            ctrlTableExportOptionsSpotify = new Table(10, 4, false);
            ctrlTableExportOptionsSpotify.Name = "ctrlTableExportOptionsSpotify";
            ctrlTableExportOptionsSpotify.RowSpacing = 4;
            ctrlTableExportOptionsSpotify.ColumnSpacing = 6;

            // Registration box with a framed background. It shows either the unregistered prompt
            // with the Register button or the registered-to link, as CheckKeyFile decides.
            ctrlBorderRegister = new Frame();
            ctrlBorderRegister.Name = "ctrlBorderRegister";
            ctrlBorderRegister.ShadowType = ShadowType.EtchedOut;

            ctrlEventBoxRegister = new EventBox();
            ctrlEventBoxRegister.Name = "ctrlEventBoxRegister";

            ctrlVBoxRegister = new VBox();
            ctrlVBoxRegister.Name = "ctrlVBoxRegister";
            ctrlVBoxRegister.BorderWidth = 6;

            ctrlHBoxRegister = new HBox();
            ctrlHBoxRegister.Name = "ctrlHBoxRegister";
            ctrlHBoxRegister.Spacing = 6;

            lblRegisterInfo = new Label();
            lblRegisterInfo.Name = "lblRegisterInfo";
            lblRegisterInfo.Xalign = 0f;
            lblRegisterInfo.LabelProp = Catalog.GetString("Unregistered version is limited to 20 tracks per playlist.\r\nPlease register to export unlimited tracks per playlist to Spotify.");
            ctrlHBoxRegister.Add(lblRegisterInfo);
            ((Box.BoxChild)ctrlHBoxRegister[lblRegisterInfo]).Position = 0;

            ctrlVBoxBtnRegister = new VBox();
            ctrlVBoxBtnRegister.Name = "ctrlVBoxBtnRegister";
            ctrlVBoxBtnRegister.Spacing = 6;

            lblSpacerTop = new Label();
            lblSpacerTop.HeightRequest = 2;
            lblSpacerTop.Name = "lblSpacerTop";
            ctrlVBoxBtnRegister.Add(lblSpacerTop);
            ((Box.BoxChild)ctrlVBoxBtnRegister[lblSpacerTop]).Position = 0;

            ctrlBtnRegister = new Button();
            ctrlBtnRegister.WidthRequest = 100;
            ctrlBtnRegister.CanFocus = true;
            ctrlBtnRegister.Name = "ctrlBtnRegister";
            ctrlBtnRegister.UseUnderline = true;
            ctrlBtnRegister.Label = Catalog.GetString("Register");
            ctrlVBoxBtnRegister.Add(ctrlBtnRegister);
            boxChild = (Box.BoxChild)ctrlVBoxBtnRegister[ctrlBtnRegister];
            boxChild.Position = 1;
            boxChild.Expand = false;
            boxChild.Fill = false;

            lblSpacerBottom = new Label();
            lblSpacerBottom.HeightRequest = 2;
            lblSpacerBottom.Name = "lblSpacerBottom";
            ctrlVBoxBtnRegister.Add(lblSpacerBottom);
            ((Box.BoxChild)ctrlVBoxBtnRegister[lblSpacerBottom]).Position = 2;

            ctrlHBoxRegister.Add(ctrlVBoxBtnRegister);
            boxChild = (Box.BoxChild)ctrlHBoxRegister[ctrlVBoxBtnRegister];
            boxChild.Position = 1;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlVBoxRegister.Add(ctrlHBoxRegister);
            boxChild = (Box.BoxChild)ctrlVBoxRegister[ctrlHBoxRegister];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            lblRegistered = new LinkLabel();
            lblRegistered.Events = EventMask.ButtonPressMask;
            lblRegistered.Name = "lblRegistered";
            // Template with {0} for the name and {1} for the e-mail. The constructor stores it,
            // and CheckKeyFile formats it.
            lblRegistered.Text = "Registered to: {0}\r\nE-Mail: {1}";
            lblRegistered.Xalign = 0f;
            lblRegistered.Yalign = 0f;
            lblRegistered.Xpad = 0;
            lblRegistered.Ypad = 0;
            ctrlVBoxRegister.Add(lblRegistered);
            boxChild = (Box.BoxChild)ctrlVBoxRegister[lblRegistered];
            boxChild.Position = 1;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlEventBoxRegister.Add(ctrlVBoxRegister);
            ctrlBorderRegister.Add(ctrlEventBoxRegister);
            ctrlTableExportOptionsSpotify.Add(ctrlBorderRegister);
            tableChild = (Table.TableChild)ctrlTableExportOptionsSpotify[ctrlBorderRegister];
            tableChild.TopAttach = 1;
            tableChild.BottomAttach = 3;
            tableChild.LeftAttach = 1;
            tableChild.RightAttach = 4;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            ctrlCBActionIfMultipleFound = new iComboBox();
            ctrlCBActionIfMultipleFound.Name = "ctrlCBActionIfMultipleFound";
            ctrlCBActionIfMultipleFound.Sorted = false;
            ctrlTableExportOptionsSpotify.Add(ctrlCBActionIfMultipleFound);
            tableChild = (Table.TableChild)ctrlTableExportOptionsSpotify[ctrlCBActionIfMultipleFound];
            tableChild.TopAttach = 7;
            tableChild.BottomAttach = 8;
            tableChild.LeftAttach = 1;
            tableChild.RightAttach = 3;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            ctrlCBActionIfNotFound = new iComboBox();
            ctrlCBActionIfNotFound.Name = "ctrlCBActionIfNotFound";
            ctrlCBActionIfNotFound.Sorted = false;
            ctrlTableExportOptionsSpotify.Add(ctrlCBActionIfNotFound);
            tableChild = (Table.TableChild)ctrlTableExportOptionsSpotify[ctrlCBActionIfNotFound];
            tableChild.TopAttach = 5;
            tableChild.BottomAttach = 6;
            tableChild.LeftAttach = 1;
            tableChild.RightAttach = 3;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            // No attach rows are set, so the export mode combo takes row 0, across columns 1 to 3.
            ctrlCBExportMode = new iComboBox();
            ctrlCBExportMode.Name = "ctrlCBExportMode";
            ctrlCBExportMode.Sorted = false;
            ctrlTableExportOptionsSpotify.Add(ctrlCBExportMode);
            tableChild = (Table.TableChild)ctrlTableExportOptionsSpotify[ctrlCBExportMode];
            tableChild.LeftAttach = 1;
            tableChild.RightAttach = 4;
            tableChild.YOptions = AttachOptions.Fill;

            ctrlCBSaveToMyMusic = new iComboBox();
            ctrlCBSaveToMyMusic.WidthRequest = 180;
            ctrlCBSaveToMyMusic.Name = "ctrlCBSaveToMyMusic";
            ctrlCBSaveToMyMusic.Sorted = false;
            ctrlTableExportOptionsSpotify.Add(ctrlCBSaveToMyMusic);
            tableChild = (Table.TableChild)ctrlTableExportOptionsSpotify[ctrlCBSaveToMyMusic];
            tableChild.TopAttach = 3;
            tableChild.BottomAttach = 4;
            tableChild.LeftAttach = 1;
            tableChild.RightAttach = 3;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            // Duration check spans columns 0 and 1 of row 6. The spin button and the seconds label
            // follow in columns 2 and 3.
            ctrlCheckDurationDelta = new CheckBox();
            ctrlCheckDurationDelta.CanFocus = true;
            ctrlCheckDurationDelta.Name = "ctrlCheckDurationDelta";
            ctrlCheckDurationDelta.Label = Catalog.GetString("If multiple tracks are found, compare durations allowing a delta of");
            ctrlCheckDurationDelta.Active = true;
            ctrlCheckDurationDelta.DrawIndicator = true;
            ctrlCheckDurationDelta.UseUnderline = true;
            ctrlTableExportOptionsSpotify.Add(ctrlCheckDurationDelta);
            tableChild = (Table.TableChild)ctrlTableExportOptionsSpotify[ctrlCheckDurationDelta];
            tableChild.TopAttach = 6;
            tableChild.BottomAttach = 7;
            tableChild.RightAttach = 2;
            tableChild.XOptions = AttachOptions.Shrink | AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            ctrlCheckIncludeDisabledSpotify = new CheckBox();
            ctrlCheckIncludeDisabledSpotify.CanFocus = true;
            ctrlCheckIncludeDisabledSpotify.Name = "ctrlCheckIncludeDisabledSpotify";
            ctrlCheckIncludeDisabledSpotify.Label = Catalog.GetString("Include disabled tracks");
            ctrlCheckIncludeDisabledSpotify.DrawIndicator = true;
            ctrlCheckIncludeDisabledSpotify.UseUnderline = true;
            ctrlTableExportOptionsSpotify.Add(ctrlCheckIncludeDisabledSpotify);
            tableChild = (Table.TableChild)ctrlTableExportOptionsSpotify[ctrlCheckIncludeDisabledSpotify];
            tableChild.TopAttach = 1;
            tableChild.BottomAttach = 2;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            ctrlCheckPublicPL = new CheckBox();
            ctrlCheckPublicPL.CanFocus = true;
            ctrlCheckPublicPL.Name = "ctrlCheckPublicPL";
            ctrlCheckPublicPL.Label = Catalog.GetString("Create public playlists");
            ctrlCheckPublicPL.DrawIndicator = true;
            ctrlCheckPublicPL.UseUnderline = true;
            ctrlTableExportOptionsSpotify.Add(ctrlCheckPublicPL);
            tableChild = (Table.TableChild)ctrlTableExportOptionsSpotify[ctrlCheckPublicPL];
            tableChild.TopAttach = 2;
            tableChild.BottomAttach = 3;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            ctrlCheckRetrySkippedTracks = new CheckBox();
            ctrlCheckRetrySkippedTracks.CanFocus = true;
            ctrlCheckRetrySkippedTracks.Name = "ctrlCheckRetrySkippedTracks";
            ctrlCheckRetrySkippedTracks.Label = Catalog.GetString("Retry previously skipped tracks");
            ctrlCheckRetrySkippedTracks.DrawIndicator = true;
            ctrlCheckRetrySkippedTracks.UseUnderline = true;
            ctrlTableExportOptionsSpotify.Add(ctrlCheckRetrySkippedTracks);
            tableChild = (Table.TableChild)ctrlTableExportOptionsSpotify[ctrlCheckRetrySkippedTracks];
            tableChild.TopAttach = 8;
            tableChild.BottomAttach = 9;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            ctrlCheckSaveMappings = new CheckBox();
            ctrlCheckSaveMappings.CanFocus = true;
            ctrlCheckSaveMappings.Name = "ctrlCheckSaveMappings";
            ctrlCheckSaveMappings.Label = Catalog.GetString("Save Spotify mappings for future exports");
            ctrlCheckSaveMappings.Active = true;
            ctrlCheckSaveMappings.DrawIndicator = true;
            ctrlCheckSaveMappings.UseUnderline = true;
            ctrlTableExportOptionsSpotify.Add(ctrlCheckSaveMappings);
            tableChild = (Table.TableChild)ctrlTableExportOptionsSpotify[ctrlCheckSaveMappings];
            tableChild.TopAttach = 9;
            tableChild.BottomAttach = 10;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            ctrlCheckSaveToMyMusic = new CheckBox();
            ctrlCheckSaveToMyMusic.CanFocus = true;
            ctrlCheckSaveToMyMusic.Name = "ctrlCheckSaveToMyMusic";
            ctrlCheckSaveToMyMusic.Label = Catalog.GetString("Save tracks to your liked songs if");
            ctrlCheckSaveToMyMusic.Active = true;
            ctrlCheckSaveToMyMusic.DrawIndicator = true;
            ctrlCheckSaveToMyMusic.UseUnderline = true;
            ctrlTableExportOptionsSpotify.Add(ctrlCheckSaveToMyMusic);
            tableChild = (Table.TableChild)ctrlTableExportOptionsSpotify[ctrlCheckSaveToMyMusic];
            tableChild.TopAttach = 3;
            tableChild.BottomAttach = 4;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            ctrlCheckTryAgainWithoutAlbum = new CheckBox();
            ctrlCheckTryAgainWithoutAlbum.CanFocus = true;
            ctrlCheckTryAgainWithoutAlbum.Name = "ctrlCheckTryAgainWithoutAlbum";
            ctrlCheckTryAgainWithoutAlbum.Label = Catalog.GetString("if track cannot be found, try again without album criteria");
            ctrlCheckTryAgainWithoutAlbum.Active = true;
            ctrlCheckTryAgainWithoutAlbum.DrawIndicator = true;
            ctrlCheckTryAgainWithoutAlbum.UseUnderline = true;
            ctrlTableExportOptionsSpotify.Add(ctrlCheckTryAgainWithoutAlbum);
            tableChild = (Table.TableChild)ctrlTableExportOptionsSpotify[ctrlCheckTryAgainWithoutAlbum];
            tableChild.TopAttach = 4;
            tableChild.BottomAttach = 5;
            tableChild.RightAttach = 4;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            // Duration tolerance in seconds, from 0 to 9999999 in steps of 1, with three decimals
            // for millisecond precision. The default of 2 becomes 2000 ms in the export options.
            ctrlDurationDelta = new SpinButton(0, 9999999, 1);
            ctrlDurationDelta.WidthRequest = 40;
            ctrlDurationDelta.CanFocus = true;
            ctrlDurationDelta.Name = "ctrlDurationDelta";
            ctrlDurationDelta.Adjustment.PageIncrement = 10;
            ctrlDurationDelta.ClimbRate = 1;
            ctrlDurationDelta.Digits = 3;
            ctrlDurationDelta.Numeric = true;
            ctrlDurationDelta.Value = 2;
            ctrlTableExportOptionsSpotify.Add(ctrlDurationDelta);
            tableChild = (Table.TableChild)ctrlTableExportOptionsSpotify[ctrlDurationDelta];
            tableChild.TopAttach = 6;
            tableChild.BottomAttach = 7;
            tableChild.LeftAttach = 2;
            tableChild.RightAttach = 3;
            tableChild.YPadding = 1;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            lblActionIfMultipleFound = new Label();
            lblActionIfMultipleFound.Name = "lblActionIfMultipleFound";
            lblActionIfMultipleFound.Xalign = 0f;
            lblActionIfMultipleFound.LabelProp = Catalog.GetString("Action if none of the multiple tracks fits the duration");
            ctrlTableExportOptionsSpotify.Add(lblActionIfMultipleFound);
            tableChild = (Table.TableChild)ctrlTableExportOptionsSpotify[lblActionIfMultipleFound];
            tableChild.TopAttach = 7;
            tableChild.BottomAttach = 8;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            lblActionIfNotFound = new Label();
            lblActionIfNotFound.Name = "lblActionIfNotFound";
            lblActionIfNotFound.Xalign = 0f;
            lblActionIfNotFound.LabelProp = Catalog.GetString("Action if track (still) cannot be found");
            ctrlTableExportOptionsSpotify.Add(lblActionIfNotFound);
            tableChild = (Table.TableChild)ctrlTableExportOptionsSpotify[lblActionIfNotFound];
            tableChild.TopAttach = 5;
            tableChild.BottomAttach = 6;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            lblMode = new Label();
            lblMode.Name = "lblMode";
            lblMode.Xalign = 0f;
            lblMode.LabelProp = Catalog.GetString("Export mode");
            ctrlTableExportOptionsSpotify.Add(lblMode);
            tableChild = (Table.TableChild)ctrlTableExportOptionsSpotify[lblMode];
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            lblSeconds = new Label();
            lblSeconds.Name = "lblSeconds";
            lblSeconds.Xalign = 0f;
            lblSeconds.LabelProp = Catalog.GetString("seconds");
            ctrlTableExportOptionsSpotify.Add(lblSeconds);
            tableChild = (Table.TableChild)ctrlTableExportOptionsSpotify[lblSeconds];
            tableChild.TopAttach = 6;
            tableChild.BottomAttach = 7;
            tableChild.LeftAttach = 3;
            tableChild.RightAttach = 4;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            // Empty label that fills the last column of the save-to-liked-songs row.
            lblSpacer = new Label();
            lblSpacer.Name = "lblSpacer";
            ctrlTableExportOptionsSpotify.Add(lblSpacer);
            tableChild = (Table.TableChild)ctrlTableExportOptionsSpotify[lblSpacer];
            tableChild.TopAttach = 3;
            tableChild.BottomAttach = 4;
            tableChild.LeftAttach = 3;
            tableChild.RightAttach = 4;
            tableChild.YOptions = AttachOptions.Fill;

            ctrlAlignmentOptionsSpotify.Add(ctrlTableExportOptionsSpotify);
            ctrlGBOptionsSpotify.Add(ctrlAlignmentOptionsSpotify);

            lblGBOptionsSpotify = new Label();
            lblGBOptionsSpotify.Name = "lblGBOptionsSpotify";
            lblGBOptionsSpotify.LabelProp = Catalog.GetString("<b>Export Options</b>");
            lblGBOptionsSpotify.UseMarkup = true;
            ctrlGBOptionsSpotify.LabelWidget = lblGBOptionsSpotify;
            ctrlVBoxSpotifyRight.Add(ctrlGBOptionsSpotify);
            boxChild = (Box.BoxChild)ctrlVBoxSpotifyRight[ctrlGBOptionsSpotify];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlGBLog = new Frame();
            ctrlGBLog.Name = "ctrlGBLog";

            ctrlAlignmentLog = new Alignment(0f, 0f, 1f, 1f);
            ctrlAlignmentLog.Name = "ctrlAlignmentLog";
            ctrlAlignmentLog.BorderWidth = 6;

            ctrlVBoxLog = new VBox();
            ctrlVBoxLog.Name = "ctrlVBoxLog";
            ctrlVBoxLog.Spacing = 6;

            GtkScrolledWindow3 = new ScrolledWindow();
            GtkScrolledWindow3.Name = "GtkScrolledWindow3";
            GtkScrolledWindow3.ShadowType = ShadowType.In;

            // The log view cannot be edited; only Log and ClearLog change its text.
            ctrlLog = new TextView();
            ctrlLog.CanFocus = true;
            ctrlLog.Name = "ctrlLog";
            ctrlLog.Editable = false;
            GtkScrolledWindow3.Add(ctrlLog);
            ctrlVBoxLog.Add(GtkScrolledWindow3);
            ((Box.BoxChild)ctrlVBoxLog[GtkScrolledWindow3]).Position = 0;

            ctrlHBoxLog = new HBox();
            ctrlHBoxLog.Name = "ctrlHBoxLog";
            ctrlHBoxLog.Spacing = 6;

            ctrlCheckAutoSaveLog = new CheckBox();
            ctrlCheckAutoSaveLog.CanFocus = true;
            ctrlCheckAutoSaveLog.Name = "ctrlCheckAutoSaveLog";
            ctrlCheckAutoSaveLog.Label = Catalog.GetString("Save log to folder");
            ctrlCheckAutoSaveLog.DrawIndicator = true;
            ctrlCheckAutoSaveLog.UseUnderline = true;
            ctrlHBoxLog.Add(ctrlCheckAutoSaveLog);
            boxChild = (Box.BoxChild)ctrlHBoxLog[ctrlCheckAutoSaveLog];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            // The log folder starts disabled, and the auto-save checkbox handler enables it.
            ctrlLogFolder = new CtrlFileSystemTextBox();
            ctrlLogFolder.Sensitive = false;
            ctrlLogFolder.Events = EventMask.ButtonPressMask;
            ctrlLogFolder.Name = "ctrlLogFolder";
            ctrlLogFolder.AllowNonexistingFile = true;
            ctrlLogFolder.Multiselect = false;
            ctrlLogFolder.ReadOnly = false;
            ctrlLogFolder.MaxLength = 0;
            ctrlLogFolder.ButtonWidth = 0;
            ctrlLogFolder.ShowNewFolderButton = false;
            ctrlLogFolder.RelativeToDefault = false;
            ctrlHBoxLog.Add(ctrlLogFolder);
            ((Box.BoxChild)ctrlHBoxLog[ctrlLogFolder]).Position = 1;

            ctrlBtnClearLog = new Button();
            ctrlBtnClearLog.WidthRequest = 100;
            ctrlBtnClearLog.CanFocus = true;
            ctrlBtnClearLog.Name = "ctrlBtnClearLog";
            ctrlBtnClearLog.UseUnderline = true;
            ctrlBtnClearLog.Label = Catalog.GetString("Clear log");
            ctrlHBoxLog.Add(ctrlBtnClearLog);
            boxChild = (Box.BoxChild)ctrlHBoxLog[ctrlBtnClearLog];
            boxChild.Position = 2;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlBtnSaveLog = new Button();
            ctrlBtnSaveLog.WidthRequest = 100;
            // Save log starts disabled because the log is empty.
            ctrlBtnSaveLog.Sensitive = false;
            ctrlBtnSaveLog.CanFocus = true;
            ctrlBtnSaveLog.Name = "ctrlBtnSaveLog";
            ctrlBtnSaveLog.UseUnderline = true;
            ctrlBtnSaveLog.Label = Catalog.GetString("Save log");
            ctrlHBoxLog.Add(ctrlBtnSaveLog);
            boxChild = (Box.BoxChild)ctrlHBoxLog[ctrlBtnSaveLog];
            boxChild.Position = 3;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlVBoxLog.Add(ctrlHBoxLog);
            boxChild = (Box.BoxChild)ctrlVBoxLog[ctrlHBoxLog];
            boxChild.Position = 1;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlAlignmentLog.Add(ctrlVBoxLog);
            ctrlGBLog.Add(ctrlAlignmentLog);

            lblGBLog = new Label();
            lblGBLog.Name = "lblGBLog";
            lblGBLog.LabelProp = Catalog.GetString("<b>Log</b>");
            lblGBLog.UseMarkup = true;
            ctrlGBLog.LabelWidget = lblGBLog;
            ctrlVBoxSpotifyRight.Add(ctrlGBLog);
            ((Box.BoxChild)ctrlVBoxSpotifyRight[ctrlGBLog]).Position = 1;

            ctrlHBoxSpotify.Add(ctrlVBoxSpotifyRight);
            ((Box.BoxChild)ctrlHBoxSpotify[ctrlVBoxSpotifyRight]).Position = 1;
            ctrlTabControl.Add(ctrlHBoxSpotify);
            ((Notebook.NotebookChild)ctrlTabControl[ctrlHBoxSpotify]).Position = 2;

            // A fourth, empty page that only carries the tab label below. Tabs are hidden, so that
            // label is never shown.
            Label tabPagePlaceholder = new Label();
            tabPagePlaceholder.Visible = true;
            ctrlTabControl.Add(tabPagePlaceholder);

            lblTabPageSpotify = new Label();
            lblTabPageSpotify.Name = "lblTabPageSpotify";
            lblTabPageSpotify.LabelProp = Catalog.GetString("Export to Spotify");
            ctrlTabControl.SetTabLabel(tabPagePlaceholder, lblTabPageSpotify);
            lblTabPageSpotify.ShowAll();

            ctrlVBoxMain.Add(ctrlTabControl);
            ((Box.BoxChild)ctrlVBoxMain[ctrlTabControl]).Position = 3;

            ctrlAlignmentProgressbar = new Alignment(0.5f, 0.5f, 1f, 1f);
            ctrlAlignmentProgressbar.Name = "ctrlAlignmentProgressbar";
            ctrlAlignmentProgressbar.LeftPadding = 12;
            ctrlAlignmentProgressbar.RightPadding = 12;
            ctrlAlignmentProgressbar.BottomPadding = 12;

            ctrlHBoxProgressBar = new HBox();
            ctrlHBoxProgressBar.Name = "ctrlHBoxProgressBar";
            ctrlHBoxProgressBar.Spacing = 6;

            // Progress bar with a count label to its right. ProgressBarValue and SetProgressInfo
            // update both.
            ctrlProgressBar = new ProgressBar();
            ctrlProgressBar.Name = "ctrlProgressBar";
            ctrlHBoxProgressBar.Add(ctrlProgressBar);
            ((Box.BoxChild)ctrlHBoxProgressBar[ctrlProgressBar]).Position = 0;

            lblProgressInfo = new Label();
            lblProgressInfo.WidthRequest = 80;
            lblProgressInfo.Name = "lblProgressInfo";
            lblProgressInfo.Xalign = 1f;
            ctrlHBoxProgressBar.Add(lblProgressInfo);
            boxChild = (Box.BoxChild)ctrlHBoxProgressBar[lblProgressInfo];
            boxChild.Position = 1;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlAlignmentProgressbar.Add(ctrlHBoxProgressBar);
            ctrlVBoxMain.Add(ctrlAlignmentProgressbar);
            boxChild = (Box.BoxChild)ctrlVBoxMain[ctrlAlignmentProgressbar];
            boxChild.Position = 4;
            boxChild.Expand = false;
            boxChild.Fill = false;

            Add(ctrlVBoxMain);

            // Shows the whole widget tree at once. The lines below then hide the parts that must
            // start hidden.
            if (Child != null)
                Child.ShowAll();

            // Initial window size in pixels.
            DefaultWidth = 1167;
            DefaultHeight = 754;
            // The library help link starts hidden. The constructor makes it visible when detection
            // fails.
            lbliTunesLibraryNotFound.Hide();
            ctrlBtnSaveToFile.HasDefault = true;
            ctrlBtnSaveToSpotify.HasDefault = true;
            // The window itself is left hidden at the end of Build.
            Hide();

            // Handlers are connected only after all initial property values are set, so none of
            // those assignments run a handler.
            m_command_Analyze.Activated += m_command_Analyze_CheckedChanged;
            m_command_ExportToSpotify.Activated += m_command_ExportToSpotify_CheckedChanged;
            m_menuItem_Quit.Activated += m_menuItem_Quit_Click;
            m_menuItem_ManageSearchResults.Activated += m_menuItem_ManageSearchResults_Click;
            m_menuItem_ManageArtistsToSkip.Activated += m_menuItem_ManageArtistsToSkip_Click;
            m_menuItem_ManageAlbumsToSkip.Activated += m_menuItem_ManageAlbumsToSkip_Click;
            m_menuItem_ManageArtistAlias.Activated += m_menuItem_ManageArtistAlias_Click;
            m_menuItem_ManageAlbumAlias.Activated += m_menuItem_ManageAlbumAlias_Click;
            m_menuItem_CheckUpdate.Activated += m_menuItem_CheckUpdate_Click;
            // The startup check option reacts to Toggled rather than Activated, so each change of
            // its checked state is saved.
            m_menuItem_AutoCheckUpdate.Toggled += m_menuItem_AutoCheckUpdate_CheckedChanged;
            m_menuItem_Feedback.Activated += m_menuItem_Feedback_Click;
            m_menuItem_Website.Activated += m_menuItem_Website_Click;
            m_command_ExportToFile.Activated += m_command_ExportToFile_CheckedChanged;
            m_menuItem_About.Activated += m_menuItem_About_Click;
            lbliTunesLibraryNotFound.LinkClicked += lbliTunesLibraryNotFound_LinkClicked;
            ctrliTunesLibrary.AfterFileDialogSelection += ctrliTunesLibrary_AfterFileDialogSelection;
            ctrlBtnAnalyze.Clicked += ctrlBtnAnalyze_Click;
            // The Analyze tree's AfterSelect fills the grid. Code that changes this tree's
            // selection by itself detaches this handler for the change.
            ctrlTreeViewPlaylists.AfterSelect += ctrlTreeViewPlaylists_AfterSelect;
            // A cursor change in the grid updates the mini player's track; row activation starts
            // playback.
            ctrlDataGridViewTracks.CursorChanged += ctrlDataGridViewTracks_CurrentCellChanged;
            ctrlDataGridViewTracks.RowActivated += ctrlDataGridViewTracks_CellDoubleClick;
            ctrlTreeViewPlaylistsFile.AfterCheck += ctrlTreeViewPlaylistsFile_AfterCheck;
            ctrlBtnSaveToFile.Clicked += ctrlBtnSaveToFile_Click;
            ctrlTreeViewPlaylistsSpotify.AfterCheck += ctrlTreeViewPlaylistsSpotify_AfterCheck;
            ctrlBtnSaveToSpotify.Clicked += ctrlBtnSaveToSpotify_Click;
            ctrlBtnRegister.Clicked += ctrlBtnRegister_Click;
            lblRegistered.LinkClicked += lblRegistered_LinkClicked;
            ctrlCheckAutoSaveLog.Toggled += ctrlCheckAutoSaveLog_CheckedChanged;
            ctrlBtnClearLog.Clicked += ctrlBtnClearLog_Click;
            ctrlBtnSaveLog.Clicked += ctrlBtnSaveLog_Click;
        }
    }
}
