/*
 * Extends DataGridView with header styling and helpers for grids bound to DataTables through
 * DataRowViews. Selection is read and written as DataRow objects: the getters unwrap each row's
 * bound DataRowView, and the setter searches for the grid row bound to a given DataRow. AddColumn
 * builds a column from a data member name and type, choosing the column kind, alignment and number
 * format.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace iTunes2Spotify.Controls
{
    public class iDataGridView : DataGridView
    {
        #region Variables

        private IContainer components = null;

        #endregion

        #region Constructor

        public iDataGridView()
        {
            this.InitializeComponent();

            // Must follow InitializeComponent: setting ColumnHeadersBorderStyle to None there
            // resets all advanced header borders, and this line then restores only the bottom
            // line.
            this.AdvancedColumnHeadersBorderStyle.Bottom = DataGridViewAdvancedCellBorderStyle.Single;
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // iDataGridView
            // 
            this.BackgroundColor = System.Drawing.SystemColors.Window;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Properties

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataRow SelectedDataRow
        {
            // Null when there is no current row or when the current row is not bound through a
            // DataRowView, as in an unbound grid.
            get
            {
                DataRow dataRow = null;
                if ((this.CurrentRow != null) && (this.CurrentRow.DataBoundItem is DataRowView))
                {
                    dataRow = ((DataRowView)this.CurrentRow.DataBoundItem).Row;
                }
                return dataRow;
            }
            set
            {
                // A null or unmatched row clears the current cell; a match moves the current cell
                // to that row's first cell.
                DataGridViewRow dataGridViewRow = this.FindDataGridViewRow(value);
                this.CurrentCell = (dataGridViewRow != null) ? dataGridViewRow.Cells[0] : null;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<DataRow> SelectedDataRows
        {
            // Rows not bound through a DataRowView are left out, so the list can be shorter than
            // SelectedRows; the order follows SelectedRows.
            get
            {
                List<DataRow> dataRows = new List<DataRow>();
                foreach (DataGridViewRow row in this.SelectedRows)
                {
                    if (row.DataBoundItem is DataRowView)
                    {
                        dataRows.Add(((DataRowView)row.DataBoundItem).Row);
                    }
                }
                return dataRows;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Scans every row in order and returns the first whose bound row equals dataRow; null
        /// input or no match returns null.
        /// </summary>
        private DataGridViewRow FindDataGridViewRow(DataRow dataRow)
        {
            DataGridViewRow dataGridViewRow = null;
            if (dataRow != null)
            {
                foreach (DataGridViewRow row in this.Rows)
                {
                    if ((row.DataBoundItem is DataRowView) && ((DataRowView)row.DataBoundItem).Row.Equals(dataRow))
                    {
                        dataGridViewRow = row;
                        break;
                    }
                }
            }
            return dataGridViewRow;
        }

        /// <summary>
        /// Example: AddColumn("Count", typeof(int)) gives a read-only text column named and bound
        /// to "Count", with header "Count", right alignment and format N0. An explicit xAlign
        /// replaces the alignment of both cells and header, which also overrides the centred header
        /// of a bool column, and in that case no default format is applied.
        /// </summary>
        public DataGridViewColumn AddColumn(string dataMember, Type type = null, string caption = null, string formatString = null, string nullValue = null, bool editable = false, DataGridViewContentAlignment? xAlign = null, float fillWeight = 100)
        {
            if (type == null) type = typeof(string);

            DataGridViewColumn dataGridViewColumn;
            if (type == typeof(bool))
            {
                dataGridViewColumn = new DataGridViewCheckBoxColumn();
                dataGridViewColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
            else
            {
                dataGridViewColumn = new DataGridViewTextBoxColumn();
            }

            if (xAlign.HasValue)
            {
                dataGridViewColumn.DefaultCellStyle.Alignment = dataGridViewColumn.HeaderCell.Style.Alignment = xAlign.Value;
            }
            else if ((type == typeof(int)) || (type == typeof(long)))
            {
                dataGridViewColumn.DefaultCellStyle.Alignment = dataGridViewColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                formatString = formatString ?? "N0";
            }

            // A null or empty caption falls back to dataMember, so the header is never blank.
            caption = string.IsNullOrEmpty(caption) ? dataMember : caption;

            dataGridViewColumn.HeaderText = caption;
            // Name matches DataPropertyName, so Columns[dataMember] finds the column.
            dataGridViewColumn.Name = dataMember;
            dataGridViewColumn.ReadOnly = !editable;
            dataGridViewColumn.DataPropertyName = dataMember;
            dataGridViewColumn.FillWeight = fillWeight;
            dataGridViewColumn.DefaultCellStyle.Format = formatString;
            dataGridViewColumn.DefaultCellStyle.NullValue = nullValue;

            this.Columns.Add(dataGridViewColumn);

            return dataGridViewColumn;
        }

        #endregion
    }
}
