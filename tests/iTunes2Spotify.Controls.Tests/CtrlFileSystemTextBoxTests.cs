/*
 * Tests path validation in CtrlFileSystemTextBox for each DialogType. Open accepts only an
 * existing file and Directory only an existing folder. Save appends DefaultExtension to a name
 * without one. Text is trimmed, and empty text counts as Unknown rather than Invalid.
 * PathValidationChanged reports each new state in order. The real Library.xml from the test data
 * supplies an existing file and folder.
 */
using System.Collections.Generic;
using System.IO;
using iTunes2Spotify.Base;
using Xunit;

namespace iTunes2Spotify.Controls.Tests
{
    public class CtrlFileSystemTextBoxTests
    {
        [Fact]
        public void Text_ValidatesTheFileAndReportsEachChange()
        {
            string file = TestWinForms.DataFile("Library.xml");

            using (CtrlFileSystemTextBox box = new CtrlFileSystemTextBox { DialogType = CtrlFileSystemTextBox_DialogTypes.Open })
            {
                List<ValidationEvent_Validation> reported = new List<ValidationEvent_Validation>();
                // Collects every reported state, to check their order at the end.
                box.PathValidationChanged += (sender, e) => reported.Add(e.Validation);

                box.Text = "  " + file + " ";
                // Leading and trailing spaces are trimmed from the stored text.
                Assert.Equal(file, box.Text);
                Assert.Equal(ValidationEvent_Validation.Valid, box.IsPathValid);

                // a folder is not a file
                box.Text = Path.GetDirectoryName(file);
                Assert.Equal(ValidationEvent_Validation.Invalid, box.IsPathValid);

                box.Text = string.Empty;
                Assert.Equal(ValidationEvent_Validation.Unknown, box.IsPathValid);

                // Only the last three reports are checked, so any reports from setup do not
                // matter. They must be Valid, Invalid, Unknown in that order.
                Assert.Equal(new List<ValidationEvent_Validation> { ValidationEvent_Validation.Valid, ValidationEvent_Validation.Invalid, ValidationEvent_Validation.Unknown },
                    reported.GetRange(reported.Count - 3, 3));
            }
        }

        [Fact]
        public void Directory_AcceptsFoldersOnly_AndDefaultExtensionIsAppendedToFiles()
        {
            string file = TestWinForms.DataFile("Library.xml");

            using (CtrlFileSystemTextBox box = new CtrlFileSystemTextBox { DialogType = CtrlFileSystemTextBox_DialogTypes.Directory })
            {
                box.Text = Path.GetDirectoryName(file);
                Assert.Equal(ValidationEvent_Validation.Valid, box.IsPathValid);
                box.Text = file;
                Assert.Equal(ValidationEvent_Validation.Invalid, box.IsPathValid);

                box.DialogType = CtrlFileSystemTextBox_DialogTypes.Save;
                box.DefaultExtension = ".xml";
                // ChangeExtension with null strips ".xml". Save mode then appends
                // DefaultExtension, which rebuilds the original, existing path.
                box.Text = Path.ChangeExtension(file, null);
                Assert.Equal(file, box.Text);
                Assert.Equal(ValidationEvent_Validation.Valid, box.IsPathValid);
            }
        }

        [Fact]
        public void CreateDirectoryIfNecessary_BareFileName_CreatesNothing()
        {
            // AllowNonexistingFile lets a Save path name a file that does not exist yet.
            using (CtrlFileSystemTextBox box = new CtrlFileSystemTextBox { DialogType = CtrlFileSystemTextBox_DialogTypes.Save, AllowNonexistingFile = true })
            {
                box.Text = "Playlist.csv";
                // A bare file name has no folder part, so nothing is created and the method
                // returns false.
                Assert.False(box.CreateDirectoryIfNecessary());
            }
        }
    }
}
