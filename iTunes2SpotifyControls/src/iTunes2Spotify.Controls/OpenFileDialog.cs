/*
 * An open-mode file dialog whose buttons and title come from message texts and whose Ok needs an
 * existing file; Multiselect maps to SelectMultiple.
 */
using Gtk;

namespace iTunes2Spotify.Controls
{
    /// <summary>
    /// Wrapper for the OpenFileDialog
    /// </summary>
    public class OpenFileDialog : FileDialog
    {
        /// <summary>
        /// The title is the Open button text with its underscores, GTK's mnemonic markers, removed.
        /// </summary>
        public OpenFileDialog(Window parent) :
            base(ControlHelper.GetMessageText("ctrlBtnOpen").Replace("_", string.Empty), parent, FileChooserAction.Open, ControlHelper.GetMessageText("ctrlBtnOpen"), ResponseType.Ok, ControlHelper.GetMessageText("FormSpotifySearch_ctrlGBAction_ctrlBtnClose"), ResponseType.Cancel)
        {
            CheckFileExists = true;
        }

        public bool Multiselect
        {
            get { return SelectMultiple; }
            set { SelectMultiple = value; }
        }
    }
}
