/*
 * A demo window that chains the library controls together. A valid path in the path box loads the
 * iTunes file into one shared data set, and the playlist tree is filled from that data set.
 * Selecting a playlist copies its tracks into the PlaylistTracks table, which is bound to the
 * grid. The current grid row is then handed to the mini player. The path box is the only way the
 * library gets loaded, so a path given on the command line also goes through its validation event.
 */
using System;
using System.Data;
using System.Windows.Forms;
using iTunes2Spotify.Base;
using iTunes2Spotify.Base.Data;
using iTunes2Spotify.Controls;

namespace iTunes2Spotify.ControlsExample
{
    /// <summary>
    /// Hosts the controls of the Windows Forms library: the playlists of an iTunes library file, the tracks of the
    /// selected playlist and a player for the selected track.
    /// </summary>
    public class FormExample : Form
    {
        #region Variables

        /// <summary>
        /// The one data set that every control reads from. Its PlaylistTracks table is bound to the
        /// grid once, in the constructor, so it is cleared and refilled rather than replaced.
        /// </summary>
        private DataSetiTunesLibrary m_dataSetiTunesLibrary = new DataSetiTunesLibrary();

        private Label lblLibrary;
        private CtrlFileSystemTextBox ctrliTunesLibrary;
        private Label lblDurationDelta;
        private CtrlNumericTextBox ctrlDurationDelta;
        private Button ctrlBtnMessageText;
        private CtrlTreeView ctrlTreeViewPlaylists;
        private iDataGridView ctrlDataGridViewTracks;
        private MiniPlayer ctrlMiniPlayer;

        #endregion

        #region Constructor

        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // The first command line argument, if there is one, is the library path to load at
            // start; with no argument the path box stays empty.
            Application.Run(new FormExample(args.Length > 0 ? args[0] : null));
        }

        public FormExample(string libraryPath)
        {
            // Must come first, because the grid and the other control fields are only created
            // there.
            InitializeComponent();

            // as the program does: bool columns default to false
            foreach (DataTable dataTable in m_dataSetiTunesLibrary.Tables)
                foreach (DataColumn dataColumn in dataTable.Columns)
                    if (dataColumn.DataType == typeof(bool))
                        dataColumn.DefaultValue = false;

            // Only these five columns are shown, in this order, taking their types from
            // PlaylistTracks; only Duration gets the format "mm:ss".
            ctrlDataGridViewTracks.AutoGenerateColumns = false;
            foreach (string columnName in new string[] { "TrackNumber", "Name", "Artist", "Album", "Duration" })
            {
                DataColumn dataColumn = m_dataSetiTunesLibrary.PlaylistTracks.Columns[columnName];
                ctrlDataGridViewTracks.AddColumn(columnName, dataColumn.DataType, null, columnName == "Duration" ? "mm:ss" : null);
            }
            // Bound after the columns exist, so no columns are generated from the table.
            ctrlDataGridViewTracks.DataSource = m_dataSetiTunesLibrary.PlaylistTracks;

            // Loading happens in the path box's PathValidationChanged handler, which calls
            // LoadLibrary once the path is valid.
            if (libraryPath != null)
                ctrliTunesLibrary.Text = libraryPath;
        }

        private void InitializeComponent()
        {
            this.lblLibrary = new Label();
            this.ctrliTunesLibrary = new CtrlFileSystemTextBox();
            this.lblDurationDelta = new Label();
            this.ctrlDurationDelta = new CtrlNumericTextBox();
            this.ctrlBtnMessageText = new Button();
            this.ctrlTreeViewPlaylists = new CtrlTreeView();
            this.ctrlDataGridViewTracks = new iDataGridView();
            this.ctrlMiniPlayer = new MiniPlayer();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlDataGridViewTracks)).BeginInit();
            this.SuspendLayout();
            // 
            // lblLibrary
            // 
            this.lblLibrary.Location = new System.Drawing.Point(12, 12);
            this.lblLibrary.Name = "lblLibrary";
            this.lblLibrary.Size = new System.Drawing.Size(92, 20);
            this.lblLibrary.Text = "iTunes library:";
            // 
            // ctrliTunesLibrary
            // 
            this.ctrliTunesLibrary.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ctrliTunesLibrary.DialogType = CtrlFileSystemTextBox_DialogTypes.Open;
            this.ctrliTunesLibrary.FileFilter = "iTunes library (*.xml)|*.xml";
            this.ctrliTunesLibrary.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            this.ctrliTunesLibrary.Location = new System.Drawing.Point(104, 9);
            this.ctrliTunesLibrary.Name = "ctrliTunesLibrary";
            this.ctrliTunesLibrary.Size = new System.Drawing.Size(530, 21);
            this.ctrliTunesLibrary.TabIndex = 0;
            this.ctrliTunesLibrary.PathValidationChanged += new ValidationEventHandler(this.ctrliTunesLibrary_PathValidationChanged);
            // 
            // lblDurationDelta
            // 
            this.lblDurationDelta.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblDurationDelta.Location = new System.Drawing.Point(646, 12);
            this.lblDurationDelta.Name = "lblDurationDelta";
            this.lblDurationDelta.Size = new System.Drawing.Size(150, 20);
            this.lblDurationDelta.Text = "Duration delta (0-60 s):";
            // 
            // ctrlDurationDelta
            // 
            this.ctrlDurationDelta.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ctrlDurationDelta.InterceptArrowKeys = true;
            this.ctrlDurationDelta.Location = new System.Drawing.Point(796, 9);
            this.ctrlDurationDelta.Maximum = 60;
            this.ctrlDurationDelta.MinMaxEnabled = true;
            this.ctrlDurationDelta.Name = "ctrlDurationDelta";
            this.ctrlDurationDelta.Negatives = false;
            this.ctrlDurationDelta.Size = new System.Drawing.Size(50, 20);
            this.ctrlDurationDelta.TabIndex = 1;
            this.ctrlDurationDelta.ValueType = CtrlNumericTextBox_ValueTypes.Int32;
            // 
            // ctrlBtnMessageText
            // 
            this.ctrlBtnMessageText.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ctrlBtnMessageText.Location = new System.Drawing.Point(858, 7);
            this.ctrlBtnMessageText.Name = "ctrlBtnMessageText";
            this.ctrlBtnMessageText.Size = new System.Drawing.Size(130, 25);
            this.ctrlBtnMessageText.TabIndex = 2;
            this.ctrlBtnMessageText.Text = "Message texts...";
            this.ctrlBtnMessageText.Click += new EventHandler(this.ctrlBtnMessageText_Click);
            // 
            // ctrlTreeViewPlaylists
            // 
            this.ctrlTreeViewPlaylists.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.ctrlTreeViewPlaylists.CheckBoxes = true;
            this.ctrlTreeViewPlaylists.Location = new System.Drawing.Point(12, 40);
            this.ctrlTreeViewPlaylists.Name = "ctrlTreeViewPlaylists";
            this.ctrlTreeViewPlaylists.Size = new System.Drawing.Size(300, 500);
            this.ctrlTreeViewPlaylists.TabIndex = 3;
            this.ctrlTreeViewPlaylists.AfterSelect += new TreeViewEventHandler(this.ctrlTreeViewPlaylists_AfterSelect);
            // 
            // ctrlDataGridViewTracks
            // 
            this.ctrlDataGridViewTracks.AllowUserToAddRows = false;
            this.ctrlDataGridViewTracks.AllowUserToDeleteRows = false;
            this.ctrlDataGridViewTracks.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ctrlDataGridViewTracks.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.ctrlDataGridViewTracks.Location = new System.Drawing.Point(320, 40);
            this.ctrlDataGridViewTracks.Name = "ctrlDataGridViewTracks";
            this.ctrlDataGridViewTracks.RowHeadersVisible = false;
            this.ctrlDataGridViewTracks.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.ctrlDataGridViewTracks.Size = new System.Drawing.Size(668, 500);
            this.ctrlDataGridViewTracks.TabIndex = 4;
            this.ctrlDataGridViewTracks.CurrentCellChanged += new EventHandler(this.ctrlDataGridViewTracks_CurrentCellChanged);
            // 
            // ctrlMiniPlayer
            // 
            this.ctrlMiniPlayer.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ctrlMiniPlayer.Location = new System.Drawing.Point(12, 548);
            this.ctrlMiniPlayer.Name = "ctrlMiniPlayer";
            this.ctrlMiniPlayer.PlayButtonEnabled = false;
            this.ctrlMiniPlayer.Size = new System.Drawing.Size(976, 87);
            this.ctrlMiniPlayer.TabIndex = 5;
            // 
            // FormExample
            // 
            this.ClientSize = new System.Drawing.Size(1000, 640);
            this.Controls.Add(this.lblLibrary);
            this.Controls.Add(this.ctrliTunesLibrary);
            this.Controls.Add(this.lblDurationDelta);
            this.Controls.Add(this.ctrlDurationDelta);
            this.Controls.Add(this.ctrlBtnMessageText);
            this.Controls.Add(this.ctrlTreeViewPlaylists);
            this.Controls.Add(this.ctrlDataGridViewTracks);
            this.Controls.Add(this.ctrlMiniPlayer);
            this.Name = "FormExample";
            this.Text = "iTunes2Spotify.Controls example";
            ((System.ComponentModel.ISupportInitialize)(this.ctrlDataGridViewTracks)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region Event implementation

        private void ctrliTunesLibrary_PathValidationChanged(object sender, ValidationEventArgs e)
        {
            // Only a change to valid loads; a path that turns invalid leaves the data already
            // shown in place.
            if (e.Validation == ValidationEvent_Validation.Valid)
                LoadLibrary(ctrliTunesLibrary.Text);
        }

        private void ctrlTreeViewPlaylists_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The selected row may be null, which FillPlaylistTracks turns into an empty track
            // list.
            FillPlaylistTracks(ctrlTreeViewPlaylists.SelectedPlaylistsRow);
        }

        private void ctrlDataGridViewTracks_CurrentCellChanged(object sender, EventArgs e)
        {
            // The `as` yields null when no row is current, and the player receives that null as
            // its track.
            ctrlMiniPlayer.SelectedPlaylistTracksRow = ctrlDataGridViewTracks.SelectedDataRow as DataSetiTunesLibrary.PlaylistTracksRow;
        }

        private void ctrlBtnMessageText_Click(object sender, EventArgs e)
        {
            // The using block disposes the form after the modal dialog closes.
            using (FormMessageText formMessageText = new FormMessageText())
            {
                // its resources hold the texts only: one label a line
                int top = 0;
                // Stacks the controls downward, each one placed at the sum of the heights above
                // it; with heights 13 and 13 the tops are 0 and 13. AutoSize is set first so each
                // Height fits its text.
                foreach (Control control in formMessageText.Controls)
                {
                    control.AutoSize = true;
                    control.Top = top;
                    top += control.Height;
                }
                // Lets a list taller than 500 pixels be scrolled.
                formMessageText.AutoScroll = true;
                formMessageText.ClientSize = new System.Drawing.Size(700, 500);
                formMessageText.Text = "FormMessageText";
                formMessageText.ShowDialog(this);
            }
        }

        #endregion

        #region Methods

        private void LoadLibrary(string path)
        {
            // the tree lets go of the old rows before they are cleared
            ctrlTreeViewPlaylists.Nodes.Clear();
            // Clears every table, PlaylistTracks included, which also empties the grid.
            m_dataSetiTunesLibrary.Clear();

            // A read error is shown together with the path; the tree is still filled with whatever
            // rows the data set holds afterwards.
            try
            {
                new XmlHelper(m_dataSetiTunesLibrary).Analyse(path);
            }
            catch (Exception ex)
            {
                iMessageBox.ShowError(ex, path);
            }

            ctrlTreeViewPlaylists.Fill(m_dataSetiTunesLibrary.Playlists);
            ctrlTreeViewPlaylists.ExpandAll();

            // Selecting the first node raises AfterSelect, which fills the tracks; an empty
            // library selects nothing.
            if (ctrlTreeViewPlaylists.Nodes.Count > 0)
                ctrlTreeViewPlaylists.SelectedNode = ctrlTreeViewPlaylists.Nodes[0];
        }

        /// <summary>
        /// Refills PlaylistTracks with copies of the playlist's track rows and then selects the
        /// first one.
        /// </summary>
        private void FillPlaylistTracks(DataSetiTunesLibrary.PlaylistsRow playlistsRow)
        {
            DataSetiTunesLibrary.PlaylistTracksDataTable playlistTracks = m_dataSetiTunesLibrary.PlaylistTracks;
            playlistTracks.Clear();

            if (playlistsRow != null)
                foreach (DataSetiTunesLibrary.PlaylistItemsRow playlistItemsRow in playlistsRow.GetPlaylistItemsRows())
                    if (playlistItemsRow.TracksRow != null)
                    {
                        // Items with no track row are skipped; ImportRow copies the track's values
                        // into PlaylistTracks.
                        playlistTracks.ImportRow(playlistItemsRow.TracksRow);
                        // The imported row is the last one in the table; its position is taken
                        // from the playlist item, not from the track.
                        playlistTracks[playlistTracks.Count - 1].SortOrder = playlistItemsRow.SortOrder;
                    }

            // Selects the first track, or null when the playlist is empty.
            ctrlDataGridViewTracks.SelectedDataRow = playlistTracks.Count > 0 ? playlistTracks[0] : null;
            // Calls the handler directly so the player gets the new row, or null, right after the
            // refill.
            ctrlDataGridViewTracks_CurrentCellChanged(null, null);
        }

        #endregion
    }
}
