namespace iTunes2Spotify.Controls
{
    /// <summary>
    /// Check button with the members of the Windows Forms CheckBox
    /// </summary>
    public class CheckBox : Gtk.CheckButton
    {
        public bool Checked
        {
            get { return Active; }
            set { Active = value; }
        }

        /// <summary>
        /// Read-only. The text changes through the inherited Label, which SetText sets for any
        /// Button.
        /// </summary>
        public string Text
        {
            get { return Label; }
        }
    }
}
