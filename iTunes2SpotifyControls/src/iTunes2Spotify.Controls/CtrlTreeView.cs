/*
 * Shows a DataSetiTunesLibrary playlists table as a Gtk tree below a small toolbar, with an
 * optional check-box column. Fill rebuilds a TreeStore whose rows hold the PlaylistsRow, a check
 * flag, a label and a stock icon id; children are found by matching ParentPersistentID to the
 * parent's PlaylistPersistentID. Nearly every query walks GetAllTreePaths, reading or writing
 * selection, check and expansion state in the store and view. IDs leave as strings and are matched
 * as Int64 on the way back in. The constructor must run Build before creating the store and
 * columns, and set CheckBoxes only once the check column exists.
 */
using Gtk;
using iTunes2Spotify.Base.Data;
using System;
using System.Collections.Generic;
using System.Data;

namespace iTunes2Spotify.Controls
{
    /// <summary>
    /// Tree of the iTunes playlists (folder hierarchy) with a toolbar and optional check boxes.
    /// </summary>
    [System.ComponentModel.ToolboxItem(true)]
    public class CtrlTreeView : Gtk.Bin
    {
        #region Variables

        /// <summary>
        /// Name of the PlaylistsRow column whose values the CheckedIDs and ExpandedIDs lists carry.
        /// </summary>
        private const string COLUMN_NAME_ID = "PlaylistID";

        // Columns of the tree store
        private const int COL_ROW = 0;
        private const int COL_CHECKED = 1;
        private const int COL_TEXT = 2;
        private const int COL_ICON = 3;

        private bool m_checkBoxes;
        private TreeStore m_treeStore;

        private VBox ctrlVBox;
        private Toolbar ctrlToolBar;
        private ToolButton m_command_ExpandAll;
        private ToolButton m_command_CollapseAll;
        private SeparatorToolItem m_checkSeparator;
        private ToolButton m_command_CheckAll;
        private ToolButton m_command_UncheckAll;
        private ToolButton m_command_InvertChecks;
        private ScrolledWindow ctrlScrolledWindow;
        private TreeView ctrliTreeView;
        private CellRendererToggle ctrlCellCheck;
        private TreeViewColumn ctrlColumnCheck;

        #endregion

        #region Constructor

        public CtrlTreeView()
        {
            this.Build();

            // The column types must stay in the order of the COL_ constants: row object, check
            // flag, label text, stock icon id.
            m_treeStore = new TreeStore(typeof(DataSetiTunesLibrary.PlaylistsRow), typeof(bool), typeof(string), typeof(string));
            ctrliTreeView.Model = m_treeStore;

            ctrlCellCheck = new CellRendererToggle();
            ctrlCellCheck.Activatable = true;
            // The toggle renderer does not change the model by itself; ctrlCellCheck_Toggled flips
            // the COL_CHECKED value.
            ctrlCellCheck.Toggled += ctrlCellCheck_Toggled;
            // The check column is kept in ctrlColumnCheck so the CheckBoxes setter can hide it;
            // icon and label share the second column.
            ctrlColumnCheck = ctrliTreeView.AppendColumn(string.Empty, ctrlCellCheck, "active", COL_CHECKED);
            TreeViewColumn column = new TreeViewColumn();
            CellRendererPixbuf cellIcon = new CellRendererPixbuf();
            column.PackStart(cellIcon, false);
            column.AddAttribute(cellIcon, "stock-id", COL_ICON);
            CellRendererText cellText = new CellRendererText();
            column.PackStart(cellText, true);
            column.AddAttribute(cellText, "text", COL_TEXT);
            ctrliTreeView.AppendColumn(column);

            ctrliTreeView.Selection.Changed += ctrliTreeView_AfterSelect;

            // This must come after ctrlColumnCheck is created, because the setter uses it. It also
            // hides again the check tool items that Build's ShowAll made visible.
            this.CheckBoxes = false;

            Translate();
        }

        #endregion

        #region Properties

        public bool CheckBoxes
        {
            get { return m_checkBoxes; }
            set
            {
                m_checkBoxes = value;
                ctrlColumnCheck.Visible = value;

                foreach (Widget item in ctrlToolBar.Children)
                {
                    // Tool items are picked by a case-insensitive "check" in their Name: the
                    // separator and the check, uncheck and invert buttons match, while expand and
                    // collapse do not. NoShowAll keeps a hidden item hidden when a parent later
                    // calls ShowAll.
                    if (item.Name.ToLower().Contains("check"))
                    {
                        item.Visible = value;
                        item.NoShowAll = !value;
                    }
                }
            }
        }

        public bool EnableSearch
        {
            get { return ctrliTreeView.EnableSearch; }
            set { ctrliTreeView.EnableSearch = value; }
        }

        public bool HeadersVisible
        {
            get { return ctrliTreeView.HeadersVisible; }
            set { ctrliTreeView.HeadersVisible = value; }
        }

        public DataSetiTunesLibrary.PlaylistsRow SelectedPlaylistsRow
        {
            get
            {
                TreeModel model;
                TreeIter iter;
                // Null when no row is selected.
                return ctrliTreeView.Selection.GetSelected(out model, out iter) ? (DataSetiTunesLibrary.PlaylistsRow)model.GetValue(iter, COL_ROW) : null;
            }
            set
            {
                // Searches every row, including rows under collapsed folders, and expands the
                // parent chain first so the match can be shown. SetCursor selects it, which raises
                // AfterSelect. A row not in the tree leaves the selection as it is.
                foreach (TreePath path in GetAllTreePaths())
                {
                    if (GetDataRow(path) == value)
                    {
                        if (path.Depth > 1)
                        {
                            TreePath parentPath = path.Copy();
                            parentPath.Up();
                            ctrliTreeView.ExpandToPath(parentPath);
                        }
                        ctrliTreeView.SetCursor(path, null, false);
                        ctrliTreeView.ScrollToCell(path, null, false, 0, 0);
                        break;
                    }
                }
            }
        }

        public List<string> CheckedIDs
        {
            get
            {
                List<string> idList = new List<string>();

                // IDs come in tree order as PlaylistID.ToString(). A row's check state does not
                // depend on its parent's.
                foreach (DataRow dataRow in GetCheckedPlaylistsRows(false))
                {
                    idList.Add(dataRow[COLUMN_NAME_ID].ToString());
                }

                return idList;
            }
            set
            {
                // Only adds checks and never clears existing ones. Convert.ToInt64 throws on a
                // non-numeric string, and an ID with no row is skipped. AfterCheck is raised once
                // with null args, even when nothing matched.
                foreach (string id in value)
                {
                    TreePath path = FindTreePath(Convert.ToInt64(id));

                    if (path != null)
                    {
                        SetChecked(path, true);
                    }
                }

                AfterCheck?.Invoke(this, null);
            }
        }

        public List<string> ExpandedIDs
        {
            get
            {
                List<string> idList = new List<string>();

                // Paths come parent before child, so feeding this list back to the setter expands
                // outer folders before inner ones.
                foreach (TreePath path in GetAllTreePaths())
                {
                    if (ctrliTreeView.GetRowExpanded(path))
                    {
                        idList.Add(GetDataRow(path)[COLUMN_NAME_ID].ToString());
                    }
                }

                return idList;
            }
            set
            {
                foreach (string id in value)
                {
                    TreePath path = FindTreePath(Convert.ToInt64(id));

                    if (path != null)
                    {
                        // Passing false expands only this row, not its descendants.
                        ctrliTreeView.ExpandRow(path, false);
                    }
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// AfterCheck gets ToggledArgs when the user clicks a check box, and null args after bulk
        /// changes and after the CheckedIDs setter.
        /// </summary>
        public event ToggledHandler AfterCheck;
        public event EventHandler AfterSelect;

        #endregion

        #region Event implementation

        private void ctrliTreeView_AfterSelect(object sender, EventArgs e) => AfterSelect?.Invoke(this, e);

        private void ctrlCellCheck_Toggled(object o, ToggledArgs args)
        {
            // args.Path is a path string such as "0:2" (third child of the first root row). The
            // stored flag is flipped first, then AfterCheck is raised.
            TreePath path = new TreePath(args.Path);
            SetChecked(path, !IsChecked(path));
            AfterCheck?.Invoke(this, args);
        }

        private void m_command_ExpandAll_Click(object sender, EventArgs e) => this.ExpandAll();

        private void m_command_CollapseAll_Click(object sender, EventArgs e) => this.CollapseAll();

        private void m_command_CheckAll_Click(object sender, EventArgs e) => this.CheckAll();

        private void m_command_UncheckAll_Click(object sender, EventArgs e) => this.UncheckAll();

        private void m_command_InvertChecks_Click(object sender, EventArgs e) => this.InvertCheck();

        #endregion

        #region Methods

        public List<DataSetiTunesLibrary.PlaylistsRow> GetCheckedPlaylistsRows(bool reverseOrder = false)
        {
            List<DataSetiTunesLibrary.PlaylistsRow> playlistsRows = new List<DataSetiTunesLibrary.PlaylistsRow>();

            foreach (TreePath path in GetAllTreePaths())
            {
                if (IsChecked(path))
                {
                    // Inserting at the front reverses tree order, so checked A, B, C come back as
                    // C, B, A.
                    if (reverseOrder)
                    {
                        playlistsRows.Insert(0, GetDataRow(path));
                    }
                    else
                    {
                        playlistsRows.Add(GetDataRow(path));
                    }
                }
            }

            return playlistsRows;
        }

        public void Fill(DataSetiTunesLibrary.PlaylistsDataTable playlistsDataTable)
        {
            // Clearing drops all check and expansion state; CheckedIDs and ExpandedIDs can apply
            // it again after the refill.
            m_treeStore.Clear();
            FillTreeViewSubNodes(playlistsDataTable, null);
        }

        private void FillTreeViewSubNodes(DataSetiTunesLibrary.PlaylistsDataTable playlistsDataTable, TreeIter? node)
        {
            // Collect sub nodes.
            using (DataView dataView = new DataView(playlistsDataTable))
            {
                // Root rows are those with a null ParentPersistentID. Under a node, the children
                // are the rows whose ParentPersistentID equals that node playlist's
                // PlaylistPersistentID.
                dataView.RowFilter = (node != null) ? string.Format("ParentPersistentID = '{0}'", ((DataSetiTunesLibrary.PlaylistsRow)m_treeStore.GetValue(node.Value, COL_ROW)).PlaylistPersistentID) : "ParentPersistentID is null";
                // Sorting the boolean flags descending puts true first. So the master library,
                // then the special playlists, folders and smart playlists come before the rest,
                // and ties are ordered by Name.
                dataView.Sort = "Master desc, Movies desc, TVShows desc, Podcasts desc, iTunesU desc, Audiobooks desc, Books desc, Downloaded desc, Folder desc, PurchasedMusic desc, Smart desc, Name";

                foreach (DataRowView dataRowView in dataView)
                {
                    DataSetiTunesLibrary.PlaylistsRow playlistsSubRow = (DataSetiTunesLibrary.PlaylistsRow)dataRowView.Row;

                    // A playlist with ItemsCount 0 is left out together with its whole subtree,
                    // because recursion only runs for nodes that were added.
                    if (playlistsSubRow.ItemsCount > 0)
                    {
                        // Add sub node...
                        object[] values = { playlistsSubRow, false, string.Format("{0} ({1:N0})", playlistsSubRow.Name, playlistsSubRow.ItemsCount), GetImageKey(playlistsSubRow) };
                        // The label is the name plus the item count in N0 format, such as "Music
                        // (1,234)" under an English culture; a null node appends at root level.
                        TreeIter subNode = (node != null) ? m_treeStore.AppendValues(node.Value, values) : m_treeStore.AppendValues(values);

                        // and assign sub collections recursiv...
                        FillTreeViewSubNodes(playlistsDataTable, subNode);
                    }
                }
            }
        }

        private string GetImageKey(DataSetiTunesLibrary.PlaylistsRow playlistsSubRow)
        {
            // The first matching flag wins in this order, so a playlist that is both Folder and
            // Smart gets the folder icon. Audiobooks and Books share one icon, and a row with no
            // flag set gets gtk-index.
            if (playlistsSubRow.Master) return "gtk-cdrom";
            if (playlistsSubRow.Movies) return "gtk-media-record";
            if (playlistsSubRow.Podcasts) return "gtk-network";
            if (playlistsSubRow.TVShows) return "gtk-fullscreen";
            if (playlistsSubRow.Audiobooks) return "gtk-dnd-multiple";
            if (playlistsSubRow.Books) return "gtk-dnd-multiple";
            if (playlistsSubRow.Downloaded) return "gtk-go-down";
            if (playlistsSubRow.Folder) return "gtk-directory";
            if (playlistsSubRow.Smart) return "gtk-execute";
            if (playlistsSubRow.PurchasedMusic) return "gtk-home";
            if (playlistsSubRow.iTunesU) return "gtk-info";
            return "gtk-index";
        }

        private void ExpandAll() => ctrliTreeView.ExpandAll();

        private void CollapseAll() => ctrliTreeView.CollapseAll();

        private void CheckAll() => SetAllChecked(path => true);

        private void UncheckAll() => SetAllChecked(path => false);

        /// <summary>
        /// Each path's new value is computed from its own current state just before it is set.
        /// </summary>
        private void InvertCheck() => SetAllChecked(path => !IsChecked(path));

        /// <summary>
        /// Applies check to every row, including rows under collapsed nodes, and raises AfterCheck
        /// once with null args rather than once per row.
        /// </summary>
        private void SetAllChecked(Func<TreePath, bool> check)
        {
            foreach (TreePath path in GetAllTreePaths())
            {
                SetChecked(path, check(path));
            }

            AfterCheck?.Invoke(this, null);
        }

        private List<TreePath> GetAllTreePaths()
        {
            List<TreePath> paths = new List<TreePath>();
            // Foreach walks the model depth-first, parent before children, and goes on while the
            // callback returns false. The path belongs to Foreach, so a copy is stored.
            m_treeStore.Foreach(delegate (TreeModel model, TreePath path, TreeIter iter)
            {
                paths.Add(path.Copy());
                return false;
            });
            return paths;
        }

        private TreePath FindTreePath(object id)
        {
            foreach (TreePath path in GetAllTreePaths())
            {
                // id.Equals on a boxed long matches only a long of equal value, so a row is found
                // only when its PlaylistID is an Int64. The first match wins, and null is returned
                // if there is none.
                if (id.Equals(GetDataRow(path)[COLUMN_NAME_ID]))
                {
                    return path;
                }
            }

            return null;
        }

        private DataSetiTunesLibrary.PlaylistsRow GetDataRow(TreePath path)
        {
            TreeIter iter;
            // The result of GetIter is not checked, so the path must exist in the store; callers
            // pass paths from GetAllTreePaths or the renderer.
            m_treeStore.GetIter(out iter, path);
            return (DataSetiTunesLibrary.PlaylistsRow)m_treeStore.GetValue(iter, COL_ROW);
        }

        private bool IsChecked(TreePath path)
        {
            TreeIter iter;
            m_treeStore.GetIter(out iter, path);
            return (bool)m_treeStore.GetValue(iter, COL_CHECKED);
        }

        private void SetChecked(TreePath path, bool value)
        {
            TreeIter iter;
            m_treeStore.GetIter(out iter, path);
            m_treeStore.SetValue(iter, COL_CHECKED, value);
        }

        private void Translate() => ControlHelper.TranslateControl(ctrlToolBar);

        protected virtual void Build()
        {
            // Builds the toolbar above a scrolled tree view inside a VBox; BinContainer.Attach
            // makes this Bin take its size from that child.
            global::Stetic.Gui.Initialize(this);
            // Widget iTunes2Spotify.Controls.CtrlTreeView
            global::Stetic.BinContainer.Attach(this);
            this.Name = "iTunes2Spotify.Controls.CtrlTreeView";
            // Container child iTunes2Spotify.Controls.CtrlTreeView.Gtk.Container+ContainerChild
            this.ctrlVBox = new global::Gtk.VBox();
            this.ctrlVBox.Name = "ctrlVBox";
            // Container child ctrlVBox.Gtk.Box+BoxChild
            this.ctrlToolBar = new global::Gtk.Toolbar();
            this.ctrlToolBar.Name = "ctrlToolBar";
            this.ctrlToolBar.ShowArrow = false;
            this.ctrlToolBar.ToolbarStyle = global::Gtk.ToolbarStyle.Icons;
            this.ctrlToolBar.IconSize = global::Gtk.IconSize.SmallToolbar;
            this.m_command_ExpandAll = new global::Gtk.ToolButton("gtk-add");
            this.m_command_ExpandAll.Name = "m_command_ExpandAll";
            this.m_command_ExpandAll.Label = "Expand all";
            this.m_command_ExpandAll.TooltipText = "Expand all";
            this.ctrlToolBar.Insert(this.m_command_ExpandAll, -1);
            this.m_command_CollapseAll = new global::Gtk.ToolButton("gtk-remove");
            this.m_command_CollapseAll.Name = "m_command_CollapseAll";
            this.m_command_CollapseAll.Label = "Collapse all";
            this.m_command_CollapseAll.TooltipText = "Collapse all";
            this.ctrlToolBar.Insert(this.m_command_CollapseAll, -1);
            this.m_checkSeparator = new global::Gtk.SeparatorToolItem();
            // The Names of the separator and the check buttons contain "check", which is how the
            // CheckBoxes setter finds them; renaming them changes that.
            this.m_checkSeparator.Name = "m_checkSeparator";
            this.ctrlToolBar.Insert(this.m_checkSeparator, -1);
            this.m_command_CheckAll = new global::Gtk.ToolButton("gtk-select-all");
            this.m_command_CheckAll.Name = "m_command_CheckAll";
            this.m_command_CheckAll.Label = "Check all";
            this.m_command_CheckAll.TooltipText = "Check all";
            this.ctrlToolBar.Insert(this.m_command_CheckAll, -1);
            this.m_command_UncheckAll = new global::Gtk.ToolButton("gtk-clear");
            this.m_command_UncheckAll.Name = "m_command_UncheckAll";
            this.m_command_UncheckAll.Label = "Uncheck all";
            this.m_command_UncheckAll.TooltipText = "Uncheck all";
            this.ctrlToolBar.Insert(this.m_command_UncheckAll, -1);
            this.m_command_InvertChecks = new global::Gtk.ToolButton("gtk-convert");
            this.m_command_InvertChecks.Name = "m_command_InvertChecks";
            this.m_command_InvertChecks.Label = "Invert checks";
            this.m_command_InvertChecks.TooltipText = "Invert checks";
            this.ctrlToolBar.Insert(this.m_command_InvertChecks, -1);
            this.ctrlVBox.Add(this.ctrlToolBar);
            global::Gtk.Box.BoxChild w1 = ((global::Gtk.Box.BoxChild)(this.ctrlVBox[this.ctrlToolBar]));
            w1.Position = 0;
            // The toolbar keeps its natural height, while the scrolled window, added with the
            // default Expand and Fill, takes the remaining space.
            w1.Expand = false;
            w1.Fill = false;
            // Container child ctrlVBox.Gtk.Box+BoxChild
            this.ctrlScrolledWindow = new global::Gtk.ScrolledWindow();
            this.ctrlScrolledWindow.Name = "ctrlScrolledWindow";
            this.ctrlScrolledWindow.ShadowType = global::Gtk.ShadowType.In;
            this.ctrlScrolledWindow.SetPolicy(global::Gtk.PolicyType.Automatic, global::Gtk.PolicyType.Automatic);
            // Container child ctrlScrolledWindow.Gtk.Container+ContainerChild
            this.ctrliTreeView = new global::Gtk.TreeView();
            this.ctrliTreeView.CanFocus = true;
            this.ctrliTreeView.Name = "ctrliTreeView";
            this.ctrlScrolledWindow.Add(this.ctrliTreeView);
            this.ctrlVBox.Add(this.ctrlScrolledWindow);
            global::Gtk.Box.BoxChild w2 = ((global::Gtk.Box.BoxChild)(this.ctrlVBox[this.ctrlScrolledWindow]));
            w2.Position = 1;
            this.Add(this.ctrlVBox);
            if ((this.Child != null))
            {
                // ShowAll makes every child visible, check items included; the constructor's
                // CheckBoxes call hides them again. The Bin itself stays hidden until its owner
                // shows it.
                this.Child.ShowAll();
            }
            this.Hide();
            this.m_command_ExpandAll.Clicked += new global::System.EventHandler(this.m_command_ExpandAll_Click);
            this.m_command_CollapseAll.Clicked += new global::System.EventHandler(this.m_command_CollapseAll_Click);
            this.m_command_CheckAll.Clicked += new global::System.EventHandler(this.m_command_CheckAll_Click);
            this.m_command_UncheckAll.Clicked += new global::System.EventHandler(this.m_command_UncheckAll_Click);
            this.m_command_InvertChecks.Clicked += new global::System.EventHandler(this.m_command_InvertChecks_Click);
        }

        #endregion
    }
}
