/*
 * Builds the registration dialog as two framed sections. The first pairs an info text with a
 * button that opens the online form. The second holds a multi-line key editor and a button to load
 * a key file. Cancel is bound to a dialog response, while the "Apply key" button is added to the
 * action area directly and starts insensitive, so it acts only through its Clicked handler. The
 * three button handlers are attached after the layout is finished and the dialog is hidden.
 */
using Gtk;
using iTunes2Spotify.Controls;
using Mono.Unix;

namespace iTunes2Spotify
{
    public partial class FormRegister
    {
        protected virtual void Build()
        {
            Stetic.Gui.Initialize(this);

            Name = "iTunes2Spotify.FormRegister";
            Title = Catalog.GetString("Registration");
            WindowPosition = WindowPosition.CenterOnParent;

            Box.BoxChild boxChild;

            VBox.Name = "ctrlVBoxMain";
            VBox.Spacing = 6;
            VBox.BorderWidth = 6;

            ctrlGBPayPal = new Frame();
            ctrlGBPayPal.Name = "ctrlGBPayPal";

            // Alignment(0, 0, 1, 1) anchors the child at the top left but scales it to fill all
            // the space. Its only layout effect is the 6-pixel BorderWidth padding inside the
            // frame.
            ctrlAlignmentPayPal = new Alignment(0f, 0f, 1f, 1f);
            ctrlAlignmentPayPal.Name = "ctrlAlignmentPayPal";
            ctrlAlignmentPayPal.BorderWidth = 6;

            ctrlHBoxPayPal = new HBox();
            ctrlHBoxPayPal.Name = "ctrlHBoxPayPal";
            ctrlHBoxPayPal.Spacing = 6;

            lblPayPal = new InfoLabel();
            lblPayPal.Name = "lblPayPal";
            lblPayPal.Text = Catalog.GetString("Please use the online form to register. You will receive the key file within 24 hours.");
            ctrlHBoxPayPal.Add(lblPayPal);
            ((Box.BoxChild)ctrlHBoxPayPal[lblPayPal]).Position = 0;

            ctrlBtnOnlineForm = new Button();
            ctrlBtnOnlineForm.WidthRequest = 160;
            ctrlBtnOnlineForm.CanFocus = true;
            ctrlBtnOnlineForm.Name = "ctrlBtnOnlineForm";
            ctrlBtnOnlineForm.UseUnderline = true;
            ctrlBtnOnlineForm.Label = Catalog.GetString("Open online form");
            ctrlHBoxPayPal.Add(ctrlBtnOnlineForm);
            // The button has a fixed 160-pixel width and no expansion, so the info text to its
            // left takes the rest of the row.
            boxChild = (Box.BoxChild)ctrlHBoxPayPal[ctrlBtnOnlineForm];
            boxChild.Position = 1;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlAlignmentPayPal.Add(ctrlHBoxPayPal);
            ctrlGBPayPal.Add(ctrlAlignmentPayPal);

            lblGBPayPal = new Label();
            lblGBPayPal.Name = "lblGBPayPal";
            // UseMarkup makes the "<b>" tags render as bold rather than appear as literal text.
            // The label then becomes the frame's title via LabelWidget.
            lblGBPayPal.LabelProp = Catalog.GetString("<b>Get a key file</b>");
            lblGBPayPal.UseMarkup = true;
            ctrlGBPayPal.LabelWidget = lblGBPayPal;
            VBox.Add(ctrlGBPayPal);
            boxChild = (Box.BoxChild)VBox[ctrlGBPayPal];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlGBApplyKey = new Frame();
            ctrlGBApplyKey.Name = "ctrlGBApplyKey";

            ctrlAlignmentApplyKey = new Alignment(0f, 0f, 1f, 1f);
            ctrlAlignmentApplyKey.Name = "ctrlAlignmentApplyKey";
            ctrlAlignmentApplyKey.BorderWidth = 6;

            ctrlHBoxApplyKey = new HBox();
            ctrlHBoxApplyKey.Name = "ctrlHBoxApplyKey";
            ctrlHBoxApplyKey.Spacing = 6;

            ctrlVBoxKey = new VBox();
            ctrlVBoxKey.Name = "ctrlVBoxKey";
            ctrlVBoxKey.Spacing = 6;

            lblKey = new InfoLabel();
            lblKey.Name = "lblKey";
            lblKey.Text = Catalog.GetString("Please paste the key from the clipboard here or choose the key file with 'Load key file'.");
            ctrlVBoxKey.Add(lblKey);
            boxChild = (Box.BoxChild)ctrlVBoxKey[lblKey];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            GtkScrolledWindow = new ScrolledWindow();
            GtkScrolledWindow.Name = "GtkScrolledWindow";
            GtkScrolledWindow.ShadowType = ShadowType.In;

            // WrapMode.Char lets a long key without spaces break at any character instead of
            // widening the view. HeightRequest 120 fixes a minimum height, and the surrounding
            // scrolled window supplies scrollbars for longer text.
            ctrlKey = new TextView();
            ctrlKey.HeightRequest = 120;
            ctrlKey.CanFocus = true;
            ctrlKey.Name = "ctrlKey";
            ctrlKey.WrapMode = WrapMode.Char;
            GtkScrolledWindow.Add(ctrlKey);
            ctrlVBoxKey.Add(GtkScrolledWindow);
            ((Box.BoxChild)ctrlVBoxKey[GtkScrolledWindow]).Position = 1;

            ctrlHBoxApplyKey.Add(ctrlVBoxKey);
            ((Box.BoxChild)ctrlHBoxApplyKey[ctrlVBoxKey]).Position = 0;

            // The button column is packed at position 1 without expansion, so the key text column
            // at position 0 receives all spare width.
            ctrlVBoxApplyKeyButtons = new VBox();
            ctrlVBoxApplyKeyButtons.Name = "ctrlVBoxApplyKeyButtons";
            ctrlVBoxApplyKeyButtons.Spacing = 6;

            ctrlBtnLoadKey = new Button();
            ctrlBtnLoadKey.WidthRequest = 160;
            ctrlBtnLoadKey.CanFocus = true;
            ctrlBtnLoadKey.Name = "ctrlBtnLoadKey";
            ctrlBtnLoadKey.UseUnderline = true;
            ctrlBtnLoadKey.Label = Catalog.GetString("Load key file");
            ctrlVBoxApplyKeyButtons.Add(ctrlBtnLoadKey);
            boxChild = (Box.BoxChild)ctrlVBoxApplyKeyButtons[ctrlBtnLoadKey];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlHBoxApplyKey.Add(ctrlVBoxApplyKeyButtons);
            boxChild = (Box.BoxChild)ctrlHBoxApplyKey[ctrlVBoxApplyKeyButtons];
            boxChild.Position = 1;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlAlignmentApplyKey.Add(ctrlHBoxApplyKey);
            ctrlGBApplyKey.Add(ctrlAlignmentApplyKey);

            lblGBApplyKey = new Label();
            lblGBApplyKey.Name = "lblGBApplyKey";
            lblGBApplyKey.LabelProp = Catalog.GetString("<b>Apply key</b>");
            lblGBApplyKey.UseMarkup = true;
            ctrlGBApplyKey.LabelWidget = lblGBApplyKey;
            // This frame keeps the default Expand, so it, not the top frame, grows when the dialog
            // is resized.
            VBox.Add(ctrlGBApplyKey);
            ((Box.BoxChild)VBox[ctrlGBApplyKey]).Position = 1;

            ActionArea.Name = "ctrlActionArea";
            ActionArea.Spacing = 10;
            ActionArea.BorderWidth = 5;
            ActionArea.LayoutStyle = ButtonBoxStyle.End;

            ctrlBtnCancel = new Button();
            ctrlBtnCancel.CanDefault = true;
            ctrlBtnCancel.CanFocus = true;
            ctrlBtnCancel.Name = "ctrlBtnCancel";
            ctrlBtnCancel.UseUnderline = true;
            ctrlBtnCancel.Label = Catalog.GetString("_Cancel");
            AddActionWidget(ctrlBtnCancel, ResponseType.Cancel);

            // The button starts insensitive, and nothing in Build enables it. Code elsewhere has
            // to set Sensitive before it can be clicked.
            ctrlBtnUseKey = new Button();
            ctrlBtnUseKey.Sensitive = false;
            ctrlBtnUseKey.CanDefault = true;
            ctrlBtnUseKey.CanFocus = true;
            ctrlBtnUseKey.Name = "ctrlBtnUseKey";
            ctrlBtnUseKey.UseUnderline = true;
            ctrlBtnUseKey.Label = Catalog.GetString("_Apply key");
            // The button is added with ActionArea.Add rather than AddActionWidget, so it emits no
            // dialog response and only its Clicked handler runs.
            ActionArea.Add(ctrlBtnUseKey);
            boxChild = (Box.BoxChild)ActionArea[ctrlBtnUseKey];
            boxChild.Expand = false;
            boxChild.Fill = false;

            if (Child != null)
                Child.ShowAll();

            // The default size is 600 x 360. The Hide keeps the dialog invisible even though
            // ShowAll made its children visible.
            DefaultWidth = 600;
            DefaultHeight = 360;
            Hide();

            // The handlers are attached after construction, once every widget they refer to
            // exists.
            ctrlBtnOnlineForm.Clicked += ctrlBtnOnlineForm_Click;
            ctrlBtnLoadKey.Clicked += ctrlBtnLoadKey_Click;
            ctrlBtnUseKey.Clicked += ctrlBtnUseKey_Click;
        }
    }
}
