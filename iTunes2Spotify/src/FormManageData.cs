/*
 * Shows one table of a DataSetData in a multi-select grid window. F2 edits, Delete removes the
 * selected rows, and F3 jumps to a text box that filters across the string columns. Subclasses
 * supply the columns, DataMember, DefaultSortColumnName and an optional DefaultRowFilter. The
 * typed filter is always ANDed with the default filter. Removing the filter, which also happens on
 * destroy, restores just the default.
 */
using Gtk;
using iTunes2Spotify.Base.Data;
using iTunes2Spotify.Controls;
using System;
using System.Data;
using System.Text.RegularExpressions;

namespace iTunes2Spotify
{
  public partial class FormManageData : iForm
  {
    private Gtk.UIManager UIManager;
    private Gtk.Action m_command_Edit;
    private Gtk.Action m_command_Delete;
    private Gtk.HBox ctrlHBoxToolbar;
    private Gtk.Toolbar ctrlToolbar;
    private Gtk.Label lblFilter;
    private Gtk.Entry ctrlFilter;
    private Gtk.ScrolledWindow GtkScrolledWindow;
    private iDataGridView ctrlDataGridView;
    private Gtk.Button ctrlBtnCancel;
    private Gtk.Button ctrlBtnOk;

    public iDataGridView CtrlDataGridView
    {
      get { return ctrlDataGridView; }
    }
    public string DataMember
    {
      get { return ctrlDataGridView.DataMember; }
      set { ctrlDataGridView.DataMember = value; }
    }
    /// <summary>
    /// Base filter that every filter built from typed text includes; setting it applies it to the
    /// grid at once.
    /// </summary>
    private string m_defaultRowFilter = string.Empty;
    public string DefaultRowFilter
    {
      get { return m_defaultRowFilter; }
      set { ctrlDataGridView.RowFilter = m_defaultRowFilter = value; }
    }
    public string DefaultSortColumnName
    {
      get { return ctrlDataGridView.SortColumnName; }
      // Setting the sort column refills the grid, so DataMember and the columns should already be
      // set.
      set { ctrlDataGridView.SortColumnName = value; ctrlDataGridView.FillDataGridView(); }
    }

    public FormManageData(DataSetData dataSetData)
    {
      this.Build();
      this.lblFilter.TooltipText = this.ctrlFilter.TooltipText = "F3";

      this.KeyPressEvent += FormManageData_KeyPressEvent;

      this.ctrlFilter.Activated += ctrlFilter_Activated;

      this.Destroyed += FormManageData_Destroyed;

      this.ctrlDataGridView.DataSource = dataSetData;

      this.ctrlDataGridView.Selection.Mode = SelectionMode.Multiple;

      ControlHelper.Translate(this);
    }

    private void FormManageData_Destroyed(object sender, EventArgs e)
    {
      RemoveFilter();
    }

    /// <summary>
    /// F2 and Delete act only while the grid has focus, so pressing Delete in the filter box edits
    /// text instead of deleting rows.
    /// </summary>
    private void FormManageData_KeyPressEvent(object o, KeyPressEventArgs args)
    {
      switch (args.Event.Key)
      {
        case Gdk.Key.F2:
          if (this.ctrlDataGridView.HasFocus)
          {
            this.m_command_Edit.Activate();
          }
          break;
        case Gdk.Key.F3:
          this.ctrlFilter.GrabFocus();
          break;
        case Gdk.Key.Delete:
          if (this.ctrlDataGridView.HasFocus)
          {
            this.m_command_Delete.Activate();
          }
          break;
      } 
    }

    protected virtual void m_command_Edit_Click(object sender, EventArgs e)
    {
      if (CtrlDataGridView != null)
      {
        if (CtrlDataGridView.SelectedDataRows.Count > 0)
        {
          CtrlDataGridView.BeginEdit();
        }
      }
    }

    /// <summary>
    /// Remembers the path of the first selected row, so after deletion the row that moved into that
    /// position is selected. Each row is removed from the view and then marked deleted in its
    /// table.
    /// </summary>
    protected virtual void m_command_Delete_Click(object sender, EventArgs e)
    {
      if (CtrlDataGridView.SelectedDataRows.Count > 0)
      {
        var pathSelectAfterDelete = CtrlDataGridView.GetPathFromDataRow(CtrlDataGridView.SelectedDataRows[0]);
        foreach (DataRow drData in CtrlDataGridView.SelectedDataRows)
        {
          CtrlDataGridView.RemoveRow(drData);
          drData.Delete();
        }

        CtrlDataGridView.Selection.SelectPath(pathSelectAfterDelete);
      }
    }

    private void ctrlFilter_TextChanged(object sender, EventArgs e)
    {
      ApplyFilter(ctrlFilter.Text);
    }

    private void ctrlFilter_Activated(object sender, EventArgs e)
    {
      this.ctrlDataGridView.GrabFocus();
    }

    protected void RemoveFilter()
    {
      ApplyFilter(null);
    }
    /// <summary>
    /// Builds a row filter from "Col LIKE '%text%'" terms joined by OR, one for each column whose
    /// bound DataTable column is a string. Quotes are doubled and [ ] * % are bracketed so they
    /// match literally. For example, "a'b*" on Artist becomes "Artist LIKE '%a''b[*]%'". The
    /// leading " OR " is cut off. With a default filter, the result is "len(AlbumAlias) &gt; 0 AND
    /// (...)". Empty or whitespace text, or no table, restores only the default.
    /// </summary>
    protected void ApplyFilter(string filterText)
    {
      if (!string.IsNullOrWhiteSpace(filterText) && CtrlDataGridView.DataTable != null)
      {
        string strRowFilter = string.Empty;

        foreach (TreeViewColumn column in CtrlDataGridView.Columns)
        {
          string strDataMember = column.Data.ContainsKey("DataMember") ? column.Data["DataMember"].ToString() : string.Empty;

          if(CtrlDataGridView.DataTable.Columns[strDataMember].DataType == typeof(string))
          {
            strRowFilter += string.Format(" OR {0} LIKE '%{1}%'", strDataMember, Regex.Replace(filterText.Replace("'", "''"), @"[\[\]*%]", "[$0]"));
          }
        }

        strRowFilter = strRowFilter.Substring(" OR ".Length);

        if (!string.IsNullOrEmpty(this.DefaultRowFilter))
        {
          strRowFilter = string.Format("{0} AND ({1})", this.DefaultRowFilter, strRowFilter);
        }

        CtrlDataGridView.RowFilter = strRowFilter;
      }
      else
      {
        CtrlDataGridView.RowFilter = DefaultRowFilter;
      }
    }
  }
}
