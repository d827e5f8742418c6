/*
 * Wraps a tree view and a toolbar into one playlist browser. Fill rebuilds the tree from a
 * playlists table by recursing downward from the rows with no parent. Each node keeps its row in
 * Tag and gets an icon key, and every key must be one of the names registered in the constructor.
 * The toolbar buttons and the public methods forward to the inner tree view, and its select and
 * check events are re-raised unchanged. Checked, expanded and collapsed IDs are read and written
 * through on the inner tree view, not stored here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using iTunes2Spotify.Base.Data;

namespace iTunes2Spotify.Controls
{
    public partial class CtrlTreeView : UserControl
    {
        #region Constructor

        public CtrlTreeView()
        {
            InitializeComponent();

            // Overrides the null that InitializeComponent assigns, so it has to come after that
            // call.
            ctrliTreeView.ColumnNameID = "PlaylistID";

            // The keys added here are the only values GetImageKey returns, so the two lists must
            // stay in step when an icon is added or renamed.
            ctrliTreeView.ImageList = new ImageList();
            ctrliTreeView.ImageList.ColorDepth = ColorDepth.Depth8Bit;
            ctrliTreeView.ImageList.ImageSize = new Size(22, 18);
            ctrliTreeView.ImageList.TransparentColor = System.Drawing.Color.Transparent;
            ctrliTreeView.ImageList.Images.Add("FolderPlaylist", Properties.Resources.FolderPlaylist);
            ctrliTreeView.ImageList.Images.Add("Playlist", Properties.Resources.Playlist);
            ctrliTreeView.ImageList.Images.Add("SmartPlaylist", Properties.Resources.SmartPlaylist);
            ctrliTreeView.ImageList.Images.Add("Purchases", Properties.Resources.Purchases);
            ctrliTreeView.ImageList.Images.Add("Music", Properties.Resources.Music);
            ctrliTreeView.ImageList.Images.Add("Movies", Properties.Resources.Movies);
            ctrliTreeView.ImageList.Images.Add("Podcasts", Properties.Resources.Podcasts);
            ctrliTreeView.ImageList.Images.Add("TVShows", Properties.Resources.TVShows);
            ctrliTreeView.ImageList.Images.Add("Audiobooks", Properties.Resources.Audiobooks);
            ctrliTreeView.ImageList.Images.Add("Books", Properties.Resources.Books);
            ctrliTreeView.ImageList.Images.Add("iTunesU", Properties.Resources.iTunesU);
            ctrliTreeView.ImageList.Images.Add("Downloaded", Properties.Resources.Downloaded);

            // Runs last because it works on the toolbar items that InitializeComponent creates.
            Translate();
        }

        #endregion

        #region Properties

        [DefaultValue(false)]
        public bool CheckBoxes
        {
            get => ctrliTreeView.CheckBoxes;
            set => ctrliTreeView.CheckBoxes = value;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TreeNodeCollection Nodes => ctrliTreeView.Nodes;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TreeNode SelectedNode
        {
            get => ctrliTreeView.SelectedNode;
            set => ctrliTreeView.SelectedNode = value;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataSetiTunesLibrary.PlaylistsRow SelectedPlaylistsRow
        {
            // The as cast yields null when the selected row is of any other row type.
            get => ctrliTreeView.SelectedDataRow as DataSetiTunesLibrary.PlaylistsRow;
            set => ctrliTreeView.SelectedDataRow = value;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> CheckedIDs
        {
            get => ctrliTreeView.CheckedIDs;
            set => ctrliTreeView.CheckedIDs = value;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> CollapsedIDs
        {
            get => ctrliTreeView.CollapsedIDs;
            set => ctrliTreeView.CollapsedIDs = value;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> ExpandedIDs
        {
            get => ctrliTreeView.ExpandedIDs;
            set => ctrliTreeView.ExpandedIDs = value;
        }

        #endregion

        #region Events

        public event TreeViewEventHandler AfterCheck;
        public event TreeViewEventHandler AfterSelect;

        #endregion

        #region Event implementation

        /// <summary>
        /// Both events are re-raised with the inner tree view as sender, not this control, so
        /// handlers should not cast sender to CtrlTreeView.
        /// </summary>
        private void ctrliTreeView_AfterSelect(object sender, TreeViewEventArgs e) => AfterSelect?.Invoke(sender, e);

        private void ctrliTreeView_AfterCheck(object sender, TreeViewEventArgs e) => AfterCheck?.Invoke(sender, e);

        private void m_command_ExpandAll_Click(object sender, EventArgs e) => this.ExpandAll();

        private void m_command_CollapseAll_Click(object sender, EventArgs e) => this.CollapseAll();

        private void m_command_CheckAll_Click(object sender, EventArgs e) => this.CheckAll();

        private void m_command_UncheckAll_Click(object sender, EventArgs e) => this.UncheckAll();

        private void m_command_InvertChecks_Click(object sender, EventArgs e) => this.InvertCheck();

        #endregion

        #region Methods

        /// <summary>
        /// The foreach casts each checked row, so a row of another type throws
        /// InvalidCastException; reverseOrder is passed through unchanged.
        /// </summary>
        public List<DataSetiTunesLibrary.PlaylistsRow> GetCheckedPlaylistsRows(bool reverseOrder = false)
        {
            List<DataSetiTunesLibrary.PlaylistsRow> playlistsRows = new List<DataSetiTunesLibrary.PlaylistsRow>();
            foreach (DataSetiTunesLibrary.PlaylistsRow playlistRow in ctrliTreeView.GetCheckedDataRows(reverseOrder))
            {
                playlistsRows.Add(playlistRow);
            }

            return playlistsRows;
        }

        public void Fill(DataSetiTunesLibrary.PlaylistsDataTable playlistsDataTable)
        {
            // Without checkboxes the check tools are hidden by name: the separator and the three
            // check buttons all contain "check" once lower-cased, while the expand and collapse
            // buttons do not. Nothing here shows them again if CheckBoxes is switched on later.
            if (!CheckBoxes)
            {
                foreach (ToolStripItem item in ctrlToolBar.Items)
                {
                    if (item.Name.ToLower().Contains("check"))
                    {
                        item.Visible = false;
                    }
                }
            }

            // Clearing first makes each Fill a full rebuild, and a null parent starts the
            // recursion at the top-level rows.
            Nodes.Clear();
            FillTreeViewSubNodes(playlistsDataTable, null);
        }

        /// <summary>
        /// Adds the children of node, or the top-level rows when node is null, and recurses into
        /// each added child, so the recursion is as deep as the folder tree.
        /// </summary>
        private void FillTreeViewSubNodes(DataSetiTunesLibrary.PlaylistsDataTable playlistsDataTable, TreeNode node)
        {
            // Collect sub nodes.
            using (DataView dataView = new DataView(playlistsDataTable))
            {
                // Children are matched by comparing their parent ID with the PlaylistPersistentID
                // of the row stored in the parent's Tag; top-level rows are the ones whose parent
                // ID is null.
                dataView.RowFilter = (node != null) ? string.Format("ParentPersistentID = '{0}'", (node.Tag as DataSetiTunesLibrary.PlaylistsRow).PlaylistPersistentID) : "ParentPersistentID is null";
                // Sorting each flag descending puts rows with that flag set first, in this order.
                // Ordinary playlists come after all flagged rows and are sorted by name.
                dataView.Sort = "Master desc, Movies desc, TVShows desc, Podcasts desc, iTunesU desc, Audiobooks desc, Books desc, Downloaded desc, Folder desc, PurchasedMusic desc, Smart desc, Name";

                foreach (DataRowView dataRowView in dataView)
                {
                    DataSetiTunesLibrary.PlaylistsRow playlistsSubRow = (DataSetiTunesLibrary.PlaylistsRow)dataRowView.Row;

                    // Empty playlists are skipped. Recursion only happens below an added node, so
                    // their children are skipped too, even when those children have items.
                    if (playlistsSubRow.ItemsCount > 0)
                    {
                        // Add sub node...
                        TreeNode subNode = ((node != null) ? node.Nodes : Nodes).Add(string.Format("{0} ({1:N0})", playlistsSubRow.Name, playlistsSubRow.ItemsCount));
                        // The node text is the name plus the count with thousands separators; for
                        // example, Name "Rock" with ItemsCount 1234 gives "Rock (1,234)" under an
                        // English culture. The row in Tag is what the recursive call reads back to
                        // build the child filter.
                        subNode.Tag = playlistsSubRow;
                        // The same key is used for the selected state, so the icon does not change
                        // when the node is selected.
                        subNode.ImageKey = subNode.SelectedImageKey = GetImageKey(playlistsSubRow);

                        // and assign sub collections recursiv...
                        FillTreeViewSubNodes(playlistsDataTable, subNode);
                    }
                }
            }
        }

        /// <summary>
        /// The first flag that is set wins; for example, a row with both Folder and Smart set gets
        /// "FolderPlaylist", and a row with no flag gets "Playlist". This precedence is separate
        /// from the sort order used in FillTreeViewSubNodes.
        /// </summary>
        private string GetImageKey(DataSetiTunesLibrary.PlaylistsRow playlistsSubRow)
        {
            if (playlistsSubRow.Master) return "Music";
            if (playlistsSubRow.Movies) return "Movies";
            if (playlistsSubRow.Podcasts) return "Podcasts";
            if (playlistsSubRow.TVShows) return "TVShows";
            if (playlistsSubRow.Audiobooks) return "Audiobooks";
            if (playlistsSubRow.Books) return "Books";
            if (playlistsSubRow.Downloaded) return "Downloaded";
            if (playlistsSubRow.Folder) return "FolderPlaylist";
            if (playlistsSubRow.Smart) return "SmartPlaylist";
            if (playlistsSubRow.PurchasedMusic) return "Purchases";
            if (playlistsSubRow.iTunesU) return "iTunesU";
            return "Playlist";
        }

        /// <summary>
        /// These methods, like the toolbar click handlers above, only forward to the inner tree
        /// view.
        /// </summary>
        public void ExpandAll() => ctrliTreeView.ExpandAll();

        public void CollapseAll() => ctrliTreeView.CollapseAll();

        public void CheckAll() => ctrliTreeView.CheckAll();

        public void UncheckAll() => ctrliTreeView.UncheckAll();

        public void InvertCheck() => ctrliTreeView.InvertCheck();

        private void Translate() => ControlHelper.TranslateControl(ctrlToolBar);

        #endregion
    }
}
