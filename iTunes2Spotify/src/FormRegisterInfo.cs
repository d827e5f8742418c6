/*
 * Read-only dialog that shows the details held by a Lic instance: application name with main and
 * sub version, user name, e-mail, licence date and licence version. An Unregister button asks for
 * confirmation and closes the dialog with Ok only when the user says yes. The removal itself is
 * left to the caller.
 */
using iTunes2Spotify.Base;
using iTunes2Spotify.Controls;
using System;
using Gtk;

namespace iTunes2Spotify
{
    public partial class FormRegisterInfo : iForm
    {
        private Lic m_lic = null;
        private Frame ctrlGBLicInfo;
        private Table ctrlTable;
        private Label ctrlAppName;
        private Label ctrlEmail;
        private Label ctrlLicDate;
        private Label ctrlLicVersion;
        private Label ctrlUserName;
        private Label lblAppName;
        private Label lblEmail;
        private Label lblLicDate;
        private Label lblLicVersion;
        private Label lblUserName;
        private Label lblGBLicInfo;
        private Button ctrlBtnUnregister;
        private Button ctrlBtnClose;

        public FormRegisterInfo(Lic lic) : base()
        {
            Build();
            HasSeparator = false;

            this.Translate();

            m_lic = lic;

            CSettings.RegisterControl(this);
            CSettings.ApplySettingsToControls(this);

            // The values go into LabelProp wrapped in <b> tags, so they are shown in bold, for
            // example "<b>Name 2.1</b>".
            ctrlAppName.LabelProp = $"<b>{lic.AppName} {lic.AppMainVersion}.{lic.AppSubVersion}</b>";
            ctrlUserName.LabelProp = $"<b>{lic.UserName}</b>";
            ctrlEmail.LabelProp = $"<b>{lic.UserEmail}</b>";
            // ToShortDateString formats the date in the current culture, so its look differs
            // between locales.
            ctrlLicDate.LabelProp = $"<b>{lic.LicDate.ToShortDateString()}</b>";
            ctrlLicVersion.LabelProp = $"<b>{lic.LicVersion}</b>";
        }

        private void ctrlBtnUnregister_Click(object sender, EventArgs e)
        {
            // Any answer other than Yes leaves the dialog open with no response.
            if (iMessageBox.ShowRequest(FormStart.GetMessageText("msgSureToUnregister")) == DialogResultType.Yes)
                Respond(ResponseType.Ok);
        }
    }
}
