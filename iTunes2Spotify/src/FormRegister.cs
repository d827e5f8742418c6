/*
 * Dialog that takes a licence key, either typed or pasted into the text view or loaded from a
 * file. The Use Key button is enabled only while the text is not blank. Applying the key hands the
 * text to the shared Lic instance through FromIntHexString. The dialog answers Ok only when that
 * call succeeds and the resulting AppName matches this application; otherwise it shows a message,
 * and exceptions are reported in an error box. A separate button opens the registration web page.
 */
using iTunes2Spotify.Base;
using iTunes2Spotify.Controls;
using System;
using System.Diagnostics;
using System.IO;
using Gtk;

namespace iTunes2Spotify
{
    public partial class FormRegister : iForm
    {
        private Lic m_lic = null;
        private Frame ctrlGBPayPal;
        private Alignment ctrlAlignmentPayPal;
        private HBox ctrlHBoxPayPal;
        private InfoLabel lblPayPal;
        private Button ctrlBtnOnlineForm;
        private Label lblGBPayPal;
        private Frame ctrlGBApplyKey;
        private Alignment ctrlAlignmentApplyKey;
        private HBox ctrlHBoxApplyKey;
        private VBox ctrlVBoxKey;
        private InfoLabel lblKey;
        private ScrolledWindow GtkScrolledWindow;
        private TextView ctrlKey;
        private VBox ctrlVBoxApplyKeyButtons;
        private Button ctrlBtnLoadKey;
        private Label lblGBApplyKey;
        private Button ctrlBtnUseKey;
        private Button ctrlBtnCancel;

        public FormRegister(Lic lic) : base()
        {
            Build();

            // Both inserts and deletions are hooked so the Use Key button follows every edit,
            // including the text replaced by loading a key file.
            ctrlKey.Buffer.InsertText += ctrlKey_TextChanged;
            ctrlKey.Buffer.DeleteRange += ctrlKey_TextChanged;

            this.Translate();

            m_lic = lic;

            CSettings.RegisterControl(this);
            CSettings.ApplySettingsToControls(this);
        }

        private void ctrlKey_TextChanged(object sender, EventArgs e)
        {
            // Trimming means text made only of spaces or newlines still counts as empty and keeps
            // the button disabled.
            ctrlBtnUseKey.Sensitive = ctrlKey.Buffer.Text.Trim().Length > 0;
        }

        private void ctrlBtnLoadKey_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog(this))
            {
                if (dialog.ShowDialog(this) == DialogResultType.OK)
                {
                    // The file content replaces the whole buffer rather than being appended, and
                    // the change events above then update the Use Key button.
                    ctrlKey.Buffer.Text = File.ReadAllText(dialog.FileName);
                }
            }
        }

        private void ctrlBtnUseKey_Click(object sender, System.EventArgs e)
        {
            if (ctrlKey.Buffer.Text.Length > 0)
            {
                try
                {
                    // The && short-circuits, so AppName is compared only after FromIntHexString
                    // has returned true for this text.
                    if (m_lic.FromIntHexString(ctrlKey.Buffer.Text) && m_lic.AppName == "iTunes2Spotify")
                    {
                        // Ok tells the caller that m_lic now holds the accepted key data.
                        Respond(ResponseType.Ok);
                    }
                    else
                    {
                        iMessageBox.Show(FormStart.GetMessageText("msgInvalidKey"));
                    }
                }
                catch (Exception ex)
                {
                    iMessageBox.ShowError(ex);
                }
            }
        }

        private void ctrlBtnOnlineForm_Click(object sender, EventArgs e)
        {
            // Opens the registration section of the product web page in the system's default
            // handler.
            System.Diagnostics.Process.Start("https://itunes2spotify.example/index.html#register");
        }
    }
}
