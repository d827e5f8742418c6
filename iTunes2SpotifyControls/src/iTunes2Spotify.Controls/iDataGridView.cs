/*
 * Shows the rows of one DataTable of a DataSet in a Gtk TreeView. FillDataGridView runs the table
 * through a DataView with RowFilter and SortColumnName, then fills a one-column ListStore with
 * references to the resulting DataRows. Each column added by AddColumn draws its cells by reading
 * row[dataMember] on every redraw. Text edits write back into that DataRow. Setting DataSource,
 * DataMember or RowFilter refills at once, while SortColumnName only takes effect at the next
 * fill. Selection helpers translate between TreePaths and DataRows, and the size handler spreads
 * the width over the columns by their FillWeight.
 */
using Gtk;
using System;
using System.Collections.Generic;
using System.Data;

namespace iTunes2Spotify.Controls
{
    /// <summary>
    /// TreeView bound to a table of a DataSet. The ListStore holds one column with the DataRow,
    /// the cells are rendered from row[DataMember] of each column.
    /// </summary>
    [System.ComponentModel.ToolboxItem(true)]
    public class iDataGridView : Gtk.TreeView
    {
        #region Variables

        private DataSet m_dataSource;
        private string m_dataMember;
        /// <summary>
        /// Both start empty rather than null because they go straight into the DataView
        /// constructor, where an empty filter keeps every row and an empty sort keeps table order.
        /// </summary>
        private string m_rowFilter = string.Empty;
        private string m_sortColumnName = string.Empty;
        /// <summary>
        /// Created by FillDataGridView or supplied through ListStore. Column 0 must hold a DataRow,
        /// since the cell functions and lookups cast it.
        /// </summary>
        private ListStore m_listStore;
        private bool m_autoSizeColumnsToFill;
        /// <summary>
        /// The width last spread over the columns. It is reset to 0 to force a new spread at the
        /// next allocation even when the width is unchanged.
        /// </summary>
        private int m_autoSizeWidth;

        #endregion

        #region Constructor

        public iDataGridView()
        {
            // The handler runs on every allocation but acts only when auto-sizing is on and the
            // width changed.
            this.SizeAllocated += iDataGridView_SizeAllocated;
        }

        #endregion

        #region Properties

        public DataSet DataSource
        {
            get { return m_dataSource; }
            set
            {
                m_dataSource = value;
                // While DataMember is still null, DataTable is null and the fill does nothing.
                // Either order of setting DataSource and DataMember therefore works, and the
                // second setter fills.
                FillDataGridView();
            }
        }

        public string DataMember
        {
            get { return m_dataMember; }
            set
            {
                m_dataMember = value;
                FillDataGridView();
            }
        }

        public DataTable DataTable
        {
            // DataTableCollection's string indexer gives null for an unknown name, so an unknown
            // DataMember makes fills do nothing.
            get { return (m_dataSource != null && m_dataMember != null) ? m_dataSource.Tables[m_dataMember] : null; }
        }

        public string RowFilter
        {
            get { return m_rowFilter; }
            set
            {
                m_rowFilter = value;
                // The value is stored before the refill. If DataView rejects the expression, the
                // exception reaches the caller and the stored filter stays for later fills.
                FillDataGridView();
            }
        }

        public string SortColumnName
        {
            get { return m_sortColumnName; }
            // No refill here: a DataView sort string such as "Name DESC" applies at the next
            // FillDataGridView or RowFilter change.
            set { m_sortColumnName = value; }
        }

        public ListStore ListStore
        {
            get { return m_listStore; }
            set
            {
                m_listStore = value;
                // Later fills reuse and clear this store rather than creating their own.
                this.Model = value;
            }
        }

        public bool AutoSizeColumnsToFill
        {
            get { return m_autoSizeColumnsToFill; }
            set
            {
                m_autoSizeColumnsToFill = value;
                m_autoSizeWidth = 0;
                // QueueResize triggers a new allocation, and the zeroed width makes the handler
                // spread the columns again.
                this.QueueResize();
            }
        }

        public SelectionMode SelectionMode
        {
            get { return this.Selection.Mode; }
            set { this.Selection.Mode = value; }
        }

        public DataRow SelectedDataRow
        {
            get
            {
                TreePath path;
                TreeViewColumn column;
                this.GetCursor(out path, out column);

                // The cursor row wins if it is selected. Otherwise the first selected row is used,
                // for example row 1 when rows 1 and 5 are selected and the cursor is on unselected
                // row 3. With nothing selected the result is null.
                if (path == null || !this.Selection.PathIsSelected(path))
                {
                    TreePath[] paths = this.Selection.GetSelectedRows();
                    path = paths.Length > 0 ? paths[0] : null;
                }

                return GetDataRowFromPath(path);
            }
            set
            {
                TreePath path = GetPathFromDataRow(value);

                if (path != null)
                {
                    // SetCursor moves focus to the row and selects it. ScrollToCell without
                    // alignment scrolls only as far as needed.
                    this.SetCursor(path, null, false);
                    this.ScrollToCell(path, null, false, 0, 0);
                }
                else
                {
                    // A null row, or one not in the store (for example filtered out), clears the
                    // selection.
                    this.Selection.UnselectAll();
                }
            }
        }

        public List<DataRow> SelectedDataRows
        {
            get
            {
                List<DataRow> dataRows = new List<DataRow>();
                foreach (TreePath path in this.Selection.GetSelectedRows())
                {
                    dataRows.Add(GetDataRowFromPath(path));
                }
                return dataRows;
            }
        }

        #endregion

        #region Event implementation

        private void iDataGridView_SizeAllocated(object o, SizeAllocatedArgs args)
        {
            // Setting FixedWidth causes further allocations. The width check makes those repeats
            // with the same width do nothing.
            if (m_autoSizeColumnsToFill && args.Allocation.Width != m_autoSizeWidth)
            {
                m_autoSizeWidth = args.Allocation.Width;

                float fillWeights = 0;
                foreach (TreeViewColumn column in this.Columns)
                {
                    // Every column is expected to carry a float FillWeight, as AddColumn stores.
                    fillWeights += (float)column.Data["FillWeight"];
                }

                foreach (TreeViewColumn column in this.Columns)
                {
                    column.Sizing = TreeViewColumnSizing.Fixed;
                    // Example: at 600 px with weights 100 and 200, the sum is 300, giving widths
                    // 200 and 400. Math.Max keeps each column at least 1 px wide.
                    column.FixedWidth = Math.Max(1, (int)(m_autoSizeWidth * (float)column.Data["FillWeight"] / fillWeights));
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// A null DataTable leaves the current rows untouched. DataViewRowState.CurrentRows leaves
        /// out deleted rows. The store holds references, so later changes to a DataRow show at the
        /// next redraw.
        /// </summary>
        public void FillDataGridView()
        {
            DataTable dataTable = this.DataTable;

            if (dataTable != null)
            {
                if (m_listStore == null)
                {
                    m_listStore = new ListStore(typeof(DataRow));
                }

                // The model is detached while clearing and appending and set back afterwards, so
                // the view is not updated row by row.
                this.Model = null;
                m_listStore.Clear();

                using (DataView dataView = new DataView(dataTable, m_rowFilter, m_sortColumnName, DataViewRowState.CurrentRows))
                {
                    foreach (DataRowView dataRowView in dataView)
                    {
                        m_listStore.AppendValues(dataRowView.Row);
                    }
                }

                this.Model = m_listStore;
            }
        }

        /// <summary>
        /// A bool type gets a non-activatable, centred toggle, and any other type gets a text
        /// renderer. Without xAlign, int and long are right aligned and default to "N0". Given
        /// xAlign, they keep formatString as passed, possibly null.
        /// </summary>
        public TreeViewColumn AddColumn(string dataMember, Type type = null, string caption = null, string formatString = null, string nullValue = null, bool editable = false, float? xAlign = null, float fillWeight = 100)
        {
            if (type == null) type = typeof(string);

            TreeViewColumn column = new TreeViewColumn();
            CellRenderer cellRenderer;

            if (type == typeof(bool))
            {
                CellRendererToggle cellRendererToggle = new CellRendererToggle();
                cellRendererToggle.Activatable = false;
                cellRenderer = cellRendererToggle;
                column.Alignment = 0.5f;
            }
            else
            {
                CellRendererText cellRendererText = new CellRendererText();
                cellRendererText.Editable = editable;
                cellRendererText.Edited += delegate (object o, EditedArgs args)
                {
                    try
                    {
                        // The edited text is assigned as a string. An exception from the
                        // assignment, such as a value the column rejects, is shown in a message
                        // box instead of leaving the GTK signal handler.
                        GetDataRowFromPath(new TreePath(args.Path))[dataMember] = args.NewText;
                    }
                    catch (Exception ex)
                    {
                        iMessageBox.ShowError(ex);
                    }
                };
                cellRenderer = cellRendererText;
            }

            if (xAlign.HasValue)
            {
                // Sets the renderer's and the header's alignment together.
                cellRenderer.Xalign = column.Alignment = xAlign.Value;
            }
            else if ((type == typeof(int)) || (type == typeof(long)))
            {
                cellRenderer.Xalign = column.Alignment = 1f;
                // "N0" gives no decimals and group separators in the current culture, for example
                // 12345 as "12,345" under en-US.
                formatString = formatString ?? "N0";
            }

            column.Title = string.IsNullOrEmpty(caption) ? dataMember : caption;
            column.Resizable = true;
            column.Data["DataMember"] = dataMember;
            // The FillWeight entry is what the size handler reads.
            column.Data["FillWeight"] = fillWeight;
            column.PackStart(cellRenderer, true);
            column.SetCellDataFunc(cellRenderer, delegate (TreeViewColumn treeColumn, CellRenderer cell, TreeModel model, TreeIter iter)
            {
                object value = ((DataRow)model.GetValue(iter, 0))[dataMember];

                // Bool cells are checked only for a true bool, so DBNull shows unchecked. For
                // text, null or DBNull shows nullValue (or empty), an IFormattable with a format
                // string is formatted, and anything else uses ToString.
                if (cell is CellRendererToggle)
                {
                    ((CellRendererToggle)cell).Active = value is bool && (bool)value;
                }
                else if (value == null || value == DBNull.Value)
                {
                    ((CellRendererText)cell).Text = nullValue ?? string.Empty;
                }
                else if (formatString != null && value is IFormattable)
                {
                    // A TimeSpan shown with a time of day format ("HH:mm:ss") is shown as that time of day.
                    if (value is TimeSpan) value = DateTime.Today.Add((TimeSpan)value);
                    ((CellRendererText)cell).Text = ((IFormattable)value).ToString(formatString, null);
                }
                else
                {
                    ((CellRendererText)cell).Text = value.ToString();
                }
            });

            this.AppendColumn(column);
            // Forces the widths to be spread again over the new set of columns.
            m_autoSizeWidth = 0;

            return column;
        }

        public void Clear()
        {
            m_listStore.Clear();
            // Empties the DataTable in the DataSet as well, not just the view. It needs both the
            // store and DataTable to exist.
            this.DataTable.Clear();
        }

        public void ClearSelection()
        {
            this.Selection.UnselectAll();
        }

        public void SelectFirstRow()
        {
            TreeIter iter;
            if (m_listStore != null && m_listStore.GetIterFirst(out iter))
            {
                // SetCursor also selects the row. An empty or missing store does nothing.
                this.SetCursor(m_listStore.GetPath(iter), null, false);
            }
        }

        public void BeginEdit()
        {
            TreePath path;
            TreeViewColumn column;
            this.GetCursor(out path, out column);

            if (path != null)
            {
                // Falls back to the first column when the cursor has none. Only text renderers
                // made with editable true open an editor.
                this.SetCursor(path, column ?? this.Columns[0], true);
            }
        }

        public TreePath GetPathFromDataRow(DataRow dataRow)
        {
            TreePath result = null;
            if (dataRow != null && m_listStore != null)
            {
                // A linear walk that stops at the first reference match (object ==).
                m_listStore.Foreach(delegate (TreeModel model, TreePath path, TreeIter iter)
                {
                    if (model.GetValue(iter, 0) == dataRow)
                    {
                        // The path handed to the Foreach callback is only valid during the
                        // callback, hence the copy.
                        result = path.Copy();
                        return true;
                    }
                    return false;
                });
            }
            return result;
        }

        public void RemoveRow(DataRow dataRow)
        {
            TreePath path = GetPathFromDataRow(dataRow);
            TreeIter iter;
            if (path != null && m_listStore.GetIter(out iter, path))
            {
                // Removes only from the store. The DataRow stays in the DataTable, and the next
                // fill shows it again if it still matches.
                m_listStore.Remove(ref iter);
            }
        }

        private DataRow GetDataRowFromPath(TreePath path)
        {
            TreeIter iter;
            // Reads Model, not m_listStore. Gives null for a null path, no model, or a path out of
            // range.
            if (path != null && this.Model != null && this.Model.GetIter(out iter, path))
            {
                return (DataRow)this.Model.GetValue(iter, 0);
            }
            return null;
        }

        #endregion
    }
}
