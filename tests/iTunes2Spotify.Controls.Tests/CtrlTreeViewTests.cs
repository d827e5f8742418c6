/*
 * Tests CtrlTreeView filled from the test library's playlists. Nodes show a name with an item
 * count and an ImageKey for the playlist kind. Folders nest their playlists, and a playlist
 * without items gets no node. The state properties CheckedIDs, ExpandedIDs and CollapsedIDs
 * round-trip, together with InvertCheck, UncheckAll and CollapseAll.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace iTunes2Spotify.Controls.Tests
{
    public class CtrlTreeViewTests
    {
        [Fact]
        public void Fill_BuildsTheFolderHierarchyWithCountsAndIcons_SkippingEmptyPlaylists()
        {
            using (CtrlTreeView tree = new CtrlTreeView())
            {
                tree.Fill(TestWinForms.LoadLibrary().Playlists);

                // Master first, then folders, then smart playlists; "Empty" has no items
                Assert.Equal(new[] { "Library (3)", "Favourites (2)", "Smart (1)" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // One ImageKey for each kind of top-level node.
                Assert.Equal(new[] { "Music", "FolderPlaylist", "SmartPlaylist" }, tree.Nodes.Cast<TreeNode>().Select(n => n.ImageKey));
                // The Favourites folder holds exactly one child, Rock.
                TreeNode rock = Assert.Single(tree.Nodes[1].Nodes.Cast<TreeNode>());
                Assert.Equal("Rock (2)", rock.Text);
                Assert.Equal("Playlist", rock.ImageKey);

                tree.SelectedNode = rock;
                // Selecting a node exposes the playlist row behind it.
                Assert.Equal("Rock", tree.SelectedPlaylistsRow.Name);
            }
        }

        [Fact]
        public void CheckedAndExpandedIDs_RestoreTheTreeState()
        {
            using (CtrlTreeView tree = new CtrlTreeView { CheckBoxes = true })
            {
                tree.Fill(TestWinForms.LoadLibrary().Playlists);

                tree.CheckedIDs = new List<string> { "104", "103" };
                // IDs given as 104, 103 come back as 103, 104.
                Assert.Equal(new[] { "103", "104" }, tree.CheckedIDs);
                Assert.Equal(new[] { "Smart", "Rock" }, tree.GetCheckedPlaylistsRows(true).Select(r => r.Name));

                tree.InvertCheck();
                // The unchecked nodes 100 and 102 become checked, and 103 and 104 are cleared.
                Assert.Equal(new[] { "100", "102" }, tree.CheckedIDs);
                tree.UncheckAll();
                Assert.Empty(tree.CheckedIDs);

                tree.CollapseAll();
                Assert.Empty(tree.ExpandedIDs);
                tree.ExpandedIDs = new List<string> { "102" };
                Assert.Equal(new[] { "102" }, tree.ExpandedIDs);
                Assert.Contains("100", tree.CollapsedIDs);
                // After expanding only 102, it leaves CollapsedIDs while 100 stays there.
                Assert.DoesNotContain("102", tree.CollapsedIDs);
            }
        }
    }
}
