/*
 * Five grid windows built on FormManageData for tables of DataSetData: artists to skip, albums to
 * skip, artist aliases, album aliases and search results. The two alias windows share the
 * ArtistAlbumAlias table and split it by whether AlbumAlias is empty. Each constructor follows the
 * same order: name from the class, columns, DataMember, sort column, translation, then
 * registration and application of stored settings through CSettings. The search-results window
 * replaces inline editing with a Spotify search dialog opened for each selected row.
 */
using iTunes2Spotify.Base;
using iTunes2Spotify.Base.Data;
using iTunes2Spotify.Controls;
using System;

namespace iTunes2Spotify.Settings
{
  public class FormManageArtistsToSkip : FormManageData
  {

    public FormManageArtistsToSkip(DataSetData dataSetData)
      : base(dataSetData)
    {
      // The name becomes the class name without its namespace, e.g.
      // "iTunes2Spotify.Settings.FormManageArtistsToSkip" becomes "FormManageArtistsToSkip".
      // CSettings builds the keys for this window's controls from this name.
      this.Name = this.GetType().ToString();
      this.Name = this.Name.Substring(this.Name.LastIndexOf(".") + 1);

      CtrlDataGridView.AutoSizeColumnsToFill = true;

      CtrlDataGridView.AddColumn("Artist", null, null, null, null, true, null, 2);
      CtrlDataGridView.AddColumn("Playlist", null, null, null, null, true, null, 1);
      CtrlDataGridView.AddColumn("CreationDate", typeof(DateTime), null, null, null, false, null, 1);

      // DataMember is set before DefaultSortColumnName, because that setter refills the grid.
      this.DataMember = "ArtistsToSkip";

      this.DefaultSortColumnName = "Artist";

      ControlHelper.Translate(this);

      // Registration must follow naming and translation because the settings keys come from widget
      // names. Settings are applied immediately, and RegisterControl also hooks Load to apply them
      // again.
      CSettings.RegisterControl(this);
      CSettings.ApplySettingsToControls(this);
    }
  }

  public class FormManageAlbumsToSkip : FormManageData
  {

    public FormManageAlbumsToSkip(DataSetData dataSetData)
      : base(dataSetData)
    {
      this.Name = this.GetType().ToString();
      this.Name = this.Name.Substring(this.Name.LastIndexOf(".") + 1);

      CtrlDataGridView.AutoSizeColumnsToFill = true;

      CtrlDataGridView.AddColumn("Artist", null, null, null, null, true, null, 2);
      CtrlDataGridView.AddColumn("Album", null, null, null, null, true, null, 3);
      CtrlDataGridView.AddColumn("Playlist", null, null, null, null, true, null, 1);
      CtrlDataGridView.AddColumn("CreationDate", typeof(DateTime), null, null, null, false, null, 1);

      this.DataMember = "AlbumsToSkip";

      this.DefaultSortColumnName = "Artist";

      ControlHelper.Translate(this);

      CSettings.RegisterControl(this);
      CSettings.ApplySettingsToControls(this);
    }
  }
  
  public class FormManageArtistAlias : FormManageData
  {

    public FormManageArtistAlias(DataSetData dataSetData)
      : base(dataSetData)
    {
      this.Name = this.GetType().ToString();
      this.Name = this.Name.Substring(this.Name.LastIndexOf(".") + 1);

      CtrlDataGridView.AutoSizeColumnsToFill = true;

      CtrlDataGridView.AddColumn("Artist", null, null, null, null, true, null, 2);
      CtrlDataGridView.AddColumn("ArtistAlias", null, null, null, null, true, null, 2);
      CtrlDataGridView.AddColumn("Playlist", null, null, null, null, true, null, 1);
      CtrlDataGridView.AddColumn("CreationDate", typeof(DateTime), null, null, null, false, null, 1);

      // Uses the same table as FormManageAlbumAlias; rows with an empty AlbumAlias are artist
      // aliases, and any typed filter is ANDed with this condition.
      this.DataMember = "ArtistAlbumAlias";

      this.DefaultRowFilter = "len(AlbumAlias) = 0";

      this.DefaultSortColumnName = "Artist";

      ControlHelper.Translate(this);

      CSettings.RegisterControl(this);
      CSettings.ApplySettingsToControls(this);
    }
  }

  public class FormManageAlbumAlias : FormManageData
  {

    public FormManageAlbumAlias(DataSetData dataSetData)
      : base(dataSetData)
    {
      this.Name = this.GetType().ToString();
      this.Name = this.Name.Substring(this.Name.LastIndexOf(".") + 1);

      CtrlDataGridView.AutoSizeColumnsToFill = true;

      CtrlDataGridView.AddColumn("Artist", null, null, null, null, true, null, 3);
      CtrlDataGridView.AddColumn("Album", null, null, null, null, true, null, 4);
      CtrlDataGridView.AddColumn("AlbumAlias", null, null, null, null, true, null, 4);
      CtrlDataGridView.AddColumn("Playlist", null, null, null, null, true, null, 3);
      CtrlDataGridView.AddColumn("CreationDate", typeof(DateTime), null, null, null, false, null, 3);

      this.DataMember = "ArtistAlbumAlias";

      // The opposite condition, so only rows that carry an album alias are shown.
      this.DefaultRowFilter = "len(AlbumAlias) > 0";

      this.DefaultSortColumnName = "Artist";

      ControlHelper.Translate(this);

      CSettings.RegisterControl(this);
      CSettings.ApplySettingsToControls(this);
    }
  }

  public class FormManageSearchResults : FormManageData
  {

    /// <summary>
    /// Kept so they can be passed to each FormSpotifySearch opened from this window.
    /// </summary>
    FormStart m_formStart;
    CSpotifyHelper m_spotifyHelper;

    public FormManageSearchResults(FormStart formStart, CSpotifyHelper spotifyHelper, DataSetData dataSetData)
      : base(dataSetData)
    {
      this.Name = this.GetType().ToString();
      this.Name = this.Name.Substring(this.Name.LastIndexOf(".") + 1);

      this.DefaultWidth = 800;
      this.DefaultHeight = 600;

      // Row activation runs the same search as the Edit command.
      this.CtrlDataGridView.RowActivated += ctrlDataGridView_CellDoubleClick;

      m_formStart = formStart;
      m_spotifyHelper = spotifyHelper;

      CtrlDataGridView.AutoSizeColumnsToFill = true;

      CtrlDataGridView.AddColumn("Name", null, null, null, null, false, null, 2);
      CtrlDataGridView.AddColumn("Artist", null, null, null, null, false, null, 2);
      CtrlDataGridView.AddColumn("Album", null, null, null, null, false, null, 3);
      // Duration is a TimeSpan column shown with the "HH:mm:ss" format.
      CtrlDataGridView.AddColumn("Duration", typeof(TimeSpan), null, "HH:mm:ss", null, false, null, 1);
      CtrlDataGridView.AddColumn("SpotifyID", null, null, null, ControlHelper.GetMessageText("FormManageSearchResults_lblSkip"), false, null, 2);
      CtrlDataGridView.AddColumn("Playlist", null, null, null, null, false, null, 1);
      CtrlDataGridView.AddColumn("CreationDate", typeof(DateTime), null, null, null, false, null, 1);

      this.DataMember = "SearchResults";

      this.DefaultSortColumnName = "Artist";

      ControlHelper.Translate(this);

      CSettings.RegisterControl(this);
      CSettings.ApplySettingsToControls(this);
    }

    private void ctrlDataGridView_CellDoubleClick(object sender, Gtk.RowActivatedArgs e)
    {
      m_command_Edit_Click(null, null);
    }

    /// <summary>
    /// Logs on only if no Spotify session exists, then opens a modal FormSpotifySearch for each
    /// selected row. OK with a track selected stores the first track's SpotifyID and SpotifyURI. OK
    /// with nothing selected sets both to null. Any other result leaves the row unchanged. A wait
    /// cursor is shown during the loop.
    /// </summary>
    protected override void m_command_Edit_Click(object sender, EventArgs e)
    {
      if (CtrlDataGridView != null)
      {
        if (CtrlDataGridView.Selection.CountSelectedRows() > 0)
        {
          Cursor = Cursors.WaitCursor;

          if (m_spotifyHelper.Spotify == null) { m_spotifyHelper.Logon(); }
          foreach (DataSetData.SearchResultsRow drSearchResults in CtrlDataGridView.SelectedDataRows)
          {
            using (FormSpotifySearch form = new FormSpotifySearch(m_formStart, m_spotifyHelper, drSearchResults))
            {
              if (form.ShowDialog(this) == DialogResultType.OK)
              {
                if (form.SelectedTrackRows.Count > 0)
                {
                  drSearchResults.SpotifyID = form.SelectedTrackRows[0].SpotifyID;
                  drSearchResults.SpotifyURI = form.SelectedTrackRows[0].SpotifyURI;
                }
                else
                {
                  drSearchResults.SetSpotifyIDNull();
                  drSearchResults.SetSpotifyURINull();
                }
              }
            }
          }

          Cursor = Cursors.Default;
        }
      }
    }
  }
}
