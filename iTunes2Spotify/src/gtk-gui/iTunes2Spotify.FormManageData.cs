/*
 * Builds the widget tree of the data-management dialog: a top row with an Edit/Delete toolbar and
 * a filter entry, a scrolling grid under it, and Cancel and OK buttons at the bottom. The two
 * actions are put in an ActionGroup that is handed to a UIManager. The UIManager then builds the
 * toolbar from a UI string that refers to the actions by name. The dialog ends hidden, and the
 * three event handlers are attached only after the whole layout exists.
 */
using Gtk;
using iTunes2Spotify.Controls;
using Mono.Unix;
using Action = Gtk.Action;

namespace iTunes2Spotify
{
    public partial class FormManageData
    {
        /// <summary>
        /// Initialize runs before any widget is created or configured, so the Stetic helper setup
        /// is in place for everything below.
        /// </summary>
        protected virtual void Build()
        {
            Stetic.Gui.Initialize(this);

            UIManager = new UIManager();
            ActionGroup actionGroup = new ActionGroup("Default");

            // The action name must match the action attribute in the UI string at 135, or the
            // toolbar gets no item for it. The stock id supplies the icon. IsImportant makes the
            // label show beside the icon in the BothHoriz style set at 139.
            m_command_Edit = new Action("m_command_Edit", Catalog.GetString("Edit (F2)"), null, "gtk-edit");
            m_command_Edit.IsImportant = true;
            m_command_Edit.ShortLabel = Catalog.GetString("Edit (F2)");
            // Passing null as the accelerator registers no key binding for the action, so the key
            // names in the labels are text only.
            actionGroup.Add(m_command_Edit, null);

            m_command_Delete = new Action("m_command_Delete", Catalog.GetString("Delete (Del)"), null, "gtk-delete");
            m_command_Delete.IsImportant = true;
            m_command_Delete.ShortLabel = Catalog.GetString("Delete (Del)");
            actionGroup.Add(m_command_Delete, null);

            // The group is inserted at position 0, and the manager's AccelGroup is added to the
            // window so that accelerators of the group's actions can reach this window.
            UIManager.InsertActionGroup(actionGroup, 0);
            AddAccelGroup(UIManager.AccelGroup);
            Name = "iTunes2Spotify.FormManageData";
            Title = Catalog.GetString("Manage data");
            WindowPosition = WindowPosition.CenterOnParent;

            Box.BoxChild boxChild;

            // VBox and ActionArea belong to the Dialog base, so they are configured here rather
            // than created.
            VBox.Name = "ctrlVBoxMain";
            VBox.Spacing = 6;
            VBox.BorderWidth = 6;

            ctrlHBoxToolbar = new HBox();
            ctrlHBoxToolbar.Name = "ctrlHBoxToolbar";
            ctrlHBoxToolbar.Spacing = 6;

            UIManager.AddUiFromString("<ui><toolbar name='ctrlToolbar'><toolitem name='m_command_Edit' action='m_command_Edit'/><toolitem name='m_command_Delete' action='m_command_Delete'/></toolbar></ui>");
            // The path "/ctrlToolbar" fetches the toolbar that AddUiFromString just built. The
            // cast relies on that path naming a toolbar element in the UI string.
            ctrlToolbar = (Toolbar)UIManager.GetWidget("/ctrlToolbar");
            ctrlToolbar.Name = "ctrlToolbar";
            ctrlToolbar.ShowArrow = false;
            ctrlToolbar.ToolbarStyle = ToolbarStyle.BothHoriz;
            ctrlHBoxToolbar.Add(ctrlToolbar);
            ((Box.BoxChild)ctrlHBoxToolbar[ctrlToolbar]).Position = 0;

            lblFilter = new Label();
            lblFilter.Name = "lblFilter";
            lblFilter.Xalign = 1f;
            lblFilter.LabelProp = Catalog.GetString("Filter");
            ctrlHBoxToolbar.Add(lblFilter);
            // Expand and Fill are false for the label and the entry, so they keep their natural
            // width (the entry asks for 200 pixels). The toolbar, added with the default packing,
            // takes the rest of the row.
            boxChild = (Box.BoxChild)ctrlHBoxToolbar[lblFilter];
            boxChild.Position = 1;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlFilter = new Entry();
            ctrlFilter.WidthRequest = 200;
            ctrlFilter.CanFocus = true;
            ctrlFilter.Name = "ctrlFilter";
            ctrlFilter.IsEditable = true;
            ctrlFilter.InvisibleChar = '●';
            ctrlHBoxToolbar.Add(ctrlFilter);
            boxChild = (Box.BoxChild)ctrlHBoxToolbar[ctrlFilter];
            boxChild.Position = 2;
            boxChild.Expand = false;
            boxChild.Fill = false;

            // The header row keeps its natural height. The scrolled grid at position 1 keeps the
            // default Expand and takes any extra height when the dialog grows.
            VBox.Add(ctrlHBoxToolbar);
            boxChild = (Box.BoxChild)VBox[ctrlHBoxToolbar];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            GtkScrolledWindow = new ScrolledWindow();
            GtkScrolledWindow.Name = "GtkScrolledWindow";
            GtkScrolledWindow.ShadowType = ShadowType.In;

            ctrlDataGridView = new iDataGridView();
            ctrlDataGridView.CanFocus = true;
            ctrlDataGridView.Name = "ctrlDataGridView";
            ctrlDataGridView.RulesHint = true;
            GtkScrolledWindow.Add(ctrlDataGridView);
            VBox.Add(GtkScrolledWindow);
            ((Box.BoxChild)VBox[GtkScrolledWindow]).Position = 1;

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
            // AddActionWidget ties each button to a ResponseType, so a click emits Cancel or Ok as
            // the dialog's response.
            AddActionWidget(ctrlBtnCancel, ResponseType.Cancel);

            ctrlBtnOk = new Button();
            ctrlBtnOk.CanDefault = true;
            ctrlBtnOk.CanFocus = true;
            ctrlBtnOk.Name = "ctrlBtnOk";
            ctrlBtnOk.UseUnderline = true;
            ctrlBtnOk.Label = Catalog.GetString("_OK");
            AddActionWidget(ctrlBtnOk, ResponseType.Ok);

            // ShowAll on the child makes the whole tree visible. The Hide at 209 keeps the dialog
            // itself hidden until a caller shows or runs it.
            if (Child != null)
                Child.ShowAll();

            DefaultWidth = 640;
            DefaultHeight = 480;
            Hide();

            // Handlers are attached last. Each change to the filter text fires
            // ctrlFilter_TextChanged.
            m_command_Edit.Activated += m_command_Edit_Click;
            m_command_Delete.Activated += m_command_Delete_Click;
            ctrlFilter.Changed += ctrlFilter_TextChanged;
        }
    }
}
