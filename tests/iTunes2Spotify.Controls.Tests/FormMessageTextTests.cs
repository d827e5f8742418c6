/*
 * FormMessageText returns a label's text by name, keeping "{0}" placeholders and "\r\n", and
 * returns an empty string for an unknown name.
 */
using Xunit;

namespace iTunes2Spotify.Controls.Tests
{
    public class FormMessageTextTests
    {
        [Fact]
        public void Constructs_WithTheTextsOfItsLabels()
        {
            using (FormMessageText form = new FormMessageText())
            {
                Assert.Equal("The file '{0}' could not be found.", form.GetMessage("msgFileNotFound"));
                Assert.Equal("Overwrite existing file:\r\n{0}", form.GetMessage("msgOverwrite"));
                Assert.Equal("Create new playlists", form.GetMessage("lblExportModeNew"));
                Assert.Equal(string.Empty, form.GetMessage("noSuchLabel"));
            }
        }
    }
}
