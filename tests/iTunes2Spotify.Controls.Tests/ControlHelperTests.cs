/*
 * xUnit tests of ControlHelper on Windows Forms controls. SetPropertyValue and GetPropertyValue
 * turn properties to and from strings: an ID list joined by a separator char, a Size as
 * "width;height", and enum names. An unknown property name throws Exception. TranslateControl sets
 * texts by control name, including items nested in a drop-down button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace iTunes2Spotify.Controls.Tests
{
    public class ControlHelperTests
    {
        [Fact]
        public void SetPropertyValue_And_GetPropertyValue_RoundTripTheStringForm()
        {
            // The separator char that joins ID lists in their string form.
            string sep = ((char)30).ToString();

            using (CtrlTreeView tree = new CtrlTreeView { CheckBoxes = true })
            using (CtrlFileSystemTextBox box = new CtrlFileSystemTextBox())
            {
                tree.Fill(TestWinForms.LoadLibrary().Playlists);

                Assert.True(ControlHelper.SetPropertyValue(tree, "CheckedIDs", "104" + sep + "103"));
                // IDs given as 104 then 103 come back as 103 then 104, not in the order given.
                Assert.Equal("103" + sep + "104", ControlHelper.GetPropertyValue(tree, "CheckedIDs"));

                Assert.True(ControlHelper.SetPropertyValue(tree, "Size", "300;200"));
                Assert.Equal(new Size(300, 200), tree.Size);
                // "300;200" parses to width 300 and height 200, and formats back the same way.
                Assert.Equal("300;200", ControlHelper.GetPropertyValue(tree, "Size"));

                Assert.True(ControlHelper.SetPropertyValue(box, "DialogType", "directory"));
                // The lower-case name is accepted and comes back in the enum's own casing.
                Assert.Equal("Directory", ControlHelper.GetPropertyValue(box, "DialogType"));
            }
        }

        [Fact]
        public void UnknownProperty_IsReported()
        {
            TestWinForms.Init();

            using (CtrlTreeView tree = new CtrlTreeView())
            {
                Exception ex = Assert.Throws<Exception>(() => ControlHelper.SetPropertyValue(tree, "NoSuchProperty", "1"));
                Assert.Contains("doesn't implement the property 'NoSuchProperty'", ex.Message);
                // Both Set and Get throw for the unknown name. Only the Set message is checked.
                Assert.Throws<Exception>(() => ControlHelper.GetPropertyValue(tree, "NoSuchProperty"));
            }
        }

        [Fact]
        public void TranslateControl_TranslatesADropDownButtonAndItsItems()
        {
            using (ToolStrip toolStrip = new ToolStrip())
            {
                ToolStripDropDownButton button = new ToolStripDropDownButton { Name = "lblSaveAs" };
                button.DropDownItems.Add(new ToolStripMenuItem { Name = "ctrlBtnOpen" });
                toolStrip.Items.Add(button);

                ControlHelper.TranslateControl(toolStrip);

                Assert.Equal("Save as", button.Text);
                // The drop-down's own item was translated too: "ctrlBtnOpen" became "_Open", with
                // the underscore kept.
                Assert.Equal("_Open", button.DropDownItems[0].Text);
            }
        }
    }
}
