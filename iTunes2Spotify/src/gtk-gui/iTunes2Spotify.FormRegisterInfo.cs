/*
 * Builds a non-resizable dialog that lists license details in a framed 5-row, 2-column table.
 * Column 0 holds caption labels and column 1 holds value labels that are empty here and are filled
 * elsewhere with markup-parsed text. An Unregister button acts through its own click handler.
 * Close is bound to the Cancel response and made the default button.
 */
using Gtk;
using Mono.Unix;

namespace iTunes2Spotify
{
    public partial class FormRegisterInfo
    {
        protected virtual void Build()
        {
            Stetic.Gui.Initialize(this);

            Name = "iTunes2Spotify.FormRegisterInfo";
            Title = Catalog.GetString("Registration info");
            WindowPosition = WindowPosition.CenterOnParent;
            // With Resizable false and no default size set, the window takes the size its contents
            // request.
            Resizable = false;

            Box.BoxChild boxChild;
            Table.TableChild tableChild;

            VBox.Name = "ctrlVBoxMain";
            VBox.Spacing = 6;
            VBox.BorderWidth = 6;

            ctrlGBLicInfo = new Frame();
            ctrlGBLicInfo.Name = "ctrlGBLicInfo";

            // The table has five rows and two columns. The false makes it non-homogeneous, so each
            // column sizes to its widest child. Each child is moved into its cell through the
            // TableChild attach values that follow its Add.
            ctrlTable = new Table(5, 2, false);
            ctrlTable.Name = "ctrlTable";
            ctrlTable.RowSpacing = 6;
            ctrlTable.ColumnSpacing = 12;
            ctrlTable.BorderWidth = 12;

            // the widget names of lblAppName and lblLicDate are the translation keys' (Translation.cs: lblApp, lbLicDate)
            lblAppName = new Label();
            lblAppName.Name = "lblApp";
            lblAppName.Xalign = 0f;
            lblAppName.LabelProp = Catalog.GetString("Application:");
            // Table.Add attaches the child to the top-left cell (column 0, row 0). Caption labels
            // keep that column and set XOptions to Fill only, so the caption column stays at its
            // natural width.
            ctrlTable.Add(lblAppName);
            tableChild = (Table.TableChild)ctrlTable[lblAppName];
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            ctrlAppName = new Label();
            ctrlAppName.Name = "ctrlAppName";
            ctrlAppName.Xalign = 0f;
            // With UseMarkup, any text assigned to the value label later is parsed as Pango
            // markup. A value containing '<' or '&' must be escaped to display as written.
            ctrlAppName.UseMarkup = true;
            ctrlTable.Add(ctrlAppName);
            tableChild = (Table.TableChild)ctrlTable[ctrlAppName];
            // LeftAttach 1 and RightAttach 2 move the value into the second column. TopAttach
            // stays 0, so it sits beside the "Application:" caption. The value column keeps the
            // default X expansion and takes extra width.
            tableChild.LeftAttach = 1;
            tableChild.RightAttach = 2;
            tableChild.YOptions = AttachOptions.Fill;

            lblUserName = new Label();
            lblUserName.Name = "lblUserName";
            lblUserName.Xalign = 0f;
            lblUserName.LabelProp = Catalog.GetString("User name:");
            ctrlTable.Add(lblUserName);
            tableChild = (Table.TableChild)ctrlTable[lblUserName];
            // Rows advance by setting TopAttach to n and BottomAttach to n + 1. User name is row
            // 1, e-mail row 2, date row 3 and version row 4, the last of the five declared rows.
            tableChild.TopAttach = 1;
            tableChild.BottomAttach = 2;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            ctrlUserName = new Label();
            ctrlUserName.Name = "ctrlUserName";
            ctrlUserName.Xalign = 0f;
            ctrlUserName.UseMarkup = true;
            ctrlTable.Add(ctrlUserName);
            tableChild = (Table.TableChild)ctrlTable[ctrlUserName];
            tableChild.TopAttach = 1;
            tableChild.BottomAttach = 2;
            tableChild.LeftAttach = 1;
            tableChild.RightAttach = 2;
            tableChild.YOptions = AttachOptions.Fill;

            lblEmail = new Label();
            lblEmail.Name = "lblEmail";
            lblEmail.Xalign = 0f;
            lblEmail.LabelProp = Catalog.GetString("E-mail:");
            ctrlTable.Add(lblEmail);
            tableChild = (Table.TableChild)ctrlTable[lblEmail];
            tableChild.TopAttach = 2;
            tableChild.BottomAttach = 3;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            ctrlEmail = new Label();
            ctrlEmail.Name = "ctrlEmail";
            ctrlEmail.Xalign = 0f;
            ctrlEmail.UseMarkup = true;
            ctrlTable.Add(ctrlEmail);
            tableChild = (Table.TableChild)ctrlTable[ctrlEmail];
            tableChild.TopAttach = 2;
            tableChild.BottomAttach = 3;
            tableChild.LeftAttach = 1;
            tableChild.RightAttach = 2;
            tableChild.YOptions = AttachOptions.Fill;

            lblLicDate = new Label();
            lblLicDate.Name = "lbLicDate";
            lblLicDate.Xalign = 0f;
            lblLicDate.LabelProp = Catalog.GetString("License date:");
            ctrlTable.Add(lblLicDate);
            tableChild = (Table.TableChild)ctrlTable[lblLicDate];
            tableChild.TopAttach = 3;
            tableChild.BottomAttach = 4;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            ctrlLicDate = new Label();
            ctrlLicDate.Name = "ctrlLicDate";
            ctrlLicDate.Xalign = 0f;
            ctrlLicDate.UseMarkup = true;
            ctrlTable.Add(ctrlLicDate);
            tableChild = (Table.TableChild)ctrlTable[ctrlLicDate];
            tableChild.TopAttach = 3;
            tableChild.BottomAttach = 4;
            tableChild.LeftAttach = 1;
            tableChild.RightAttach = 2;
            tableChild.YOptions = AttachOptions.Fill;

            lblLicVersion = new Label();
            lblLicVersion.Name = "lblLicVersion";
            lblLicVersion.Xalign = 0f;
            lblLicVersion.LabelProp = Catalog.GetString("License version:");
            ctrlTable.Add(lblLicVersion);
            tableChild = (Table.TableChild)ctrlTable[lblLicVersion];
            tableChild.TopAttach = 4;
            tableChild.BottomAttach = 5;
            tableChild.XOptions = AttachOptions.Fill;
            tableChild.YOptions = AttachOptions.Fill;

            ctrlLicVersion = new Label();
            ctrlLicVersion.Name = "ctrlLicVersion";
            ctrlLicVersion.Xalign = 0f;
            ctrlLicVersion.UseMarkup = true;
            ctrlTable.Add(ctrlLicVersion);
            tableChild = (Table.TableChild)ctrlTable[ctrlLicVersion];
            tableChild.TopAttach = 4;
            tableChild.BottomAttach = 5;
            tableChild.LeftAttach = 1;
            tableChild.RightAttach = 2;
            tableChild.YOptions = AttachOptions.Fill;

            ctrlGBLicInfo.Add(ctrlTable);

            lblGBLicInfo = new Label();
            lblGBLicInfo.Name = "lblGBLicInfo";
            lblGBLicInfo.LabelProp = Catalog.GetString("<b>License information</b>");
            lblGBLicInfo.UseMarkup = true;
            ctrlGBLicInfo.LabelWidget = lblGBLicInfo;
            VBox.Add(ctrlGBLicInfo);
            // The frame keeps its natural height, as the dialog cannot be resized anyway.
            boxChild = (Box.BoxChild)VBox[ctrlGBLicInfo];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ActionArea.Name = "ctrlActionArea";
            ActionArea.Spacing = 10;
            ActionArea.BorderWidth = 5;
            ActionArea.LayoutStyle = ButtonBoxStyle.End;

            // Unregister is added with ActionArea.Add, not AddActionWidget, so it produces no
            // dialog response and only ctrlBtnUnregister_Click runs.
            ctrlBtnUnregister = new Button();
            ctrlBtnUnregister.CanFocus = true;
            ctrlBtnUnregister.Name = "ctrlBtnUnregister";
            ctrlBtnUnregister.UseUnderline = true;
            ctrlBtnUnregister.Label = Catalog.GetString("Unregister");
            ActionArea.Add(ctrlBtnUnregister);
            boxChild = (Box.BoxChild)ActionArea[ctrlBtnUnregister];
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlBtnClose = new Button();
            ctrlBtnClose.CanDefault = true;
            ctrlBtnClose.CanFocus = true;
            ctrlBtnClose.Name = "ctrlBtnClose";
            ctrlBtnClose.UseUnderline = true;
            ctrlBtnClose.Label = Catalog.GetString("Close");
            // Close returns ResponseType.Cancel, so a caller running the dialog sees closing and
            // cancelling the same way.
            AddActionWidget(ctrlBtnClose, ResponseType.Cancel);

            if (Child != null)
                Child.ShowAll();

            // HasDefault is set after ShowAll and depends on the CanDefault set at 568. It makes
            // Close the button that the dialog's default activation triggers.
            ctrlBtnClose.HasDefault = true;
            Hide();

            ctrlBtnUnregister.Clicked += ctrlBtnUnregister_Click;
        }
    }
}
