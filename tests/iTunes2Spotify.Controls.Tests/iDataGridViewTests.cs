/*
 * Binds the Library tracks to an iDataGridView through three AddColumn overloads and checks the
 * column setup. It then maps selection both ways between grid rows and DataRows. The grid is
 * placed on a Form that is shown before rows and selection are read.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace iTunes2Spotify.Controls.Tests
{
    public class iDataGridViewTests
    {
        [Fact]
        public void AddColumn_BindsTheTracksAndSelectedDataRowsGivesTheirRows()
        {
            DataTable playlistTracks = TestWinForms.FillPlaylistTracks(TestWinForms.LoadLibrary(), "Library");

            using (Form form = new Form())
            using (iDataGridView grid = new iDataGridView { AllowUserToAddRows = false, AutoGenerateColumns = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect })
            {
                form.Controls.Add(grid);
                DataGridViewColumn name = grid.AddColumn("Name");
                // Passing the column's data type gives the number column right alignment and the
                // N0 format.
                DataGridViewColumn number = grid.AddColumn("TrackNumber", playlistTracks.Columns["TrackNumber"].DataType);
                // The six-argument overload turns a bool column into a check box headed "Off".
                // With the last argument true it stays editable, while the name-only column is
                // read-only.
                DataGridViewColumn disabled = grid.AddColumn("Disabled", typeof(bool), "Off", null, null, true);
                grid.DataSource = playlistTracks;
                form.Show();

                Assert.Equal(new[] { "Name", "TrackNumber", "Off" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                Assert.True(name.ReadOnly);
                Assert.Equal(DataGridViewContentAlignment.MiddleRight, number.DefaultCellStyle.Alignment);
                Assert.Equal("N0", number.DefaultCellStyle.Format);
                Assert.IsType<DataGridViewCheckBoxColumn>(disabled);
                Assert.False(disabled.ReadOnly);
                Assert.Equal(new object[] { "Song A", "Song B", "Song C" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Name"].Value));

                // Setting SelectedDataRow and reading it back yields the same DataRow instance.
                grid.SelectedDataRow = playlistTracks.Rows[1];
                Assert.Same(playlistTracks.Rows[1], grid.SelectedDataRow);

                grid.ClearSelection();
                grid.Rows[0].Selected = grid.Rows[2].Selected = true;
                // Names are sorted before comparing, so the order in which SelectedDataRows
                // returns them does not matter.
                Assert.Equal(new[] { "Song A", "Song C" }, grid.SelectedDataRows.Select(r => (string)r["Name"]).OrderBy(n => n));
            }
        }
    }
}
