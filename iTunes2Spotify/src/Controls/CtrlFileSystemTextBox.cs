/*
 * Provides a path entry control made of a text box and a "..." button, where a file or directory
 * path can be typed, picked in an open, save or folder dialog, or dropped from the shell. Every
 * change of the inner text flows through ctrlTextBox_TextChanged into OnTextChanged, which
 * recomputes m_isPathValid, colours the text and raises PathValidationChanged. The Validating
 * handler trims the text, forces DefaultExtension and cancels when a required path is missing;
 * Validated then records m_lastValidText, which Escape in ProcessCmdKey restores. With
 * RelativeToDefault, paths are resolved against and returned relative to InitialDirectory. Setting
 * Text from code runs the same Validating/Validated pair directly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Windows.Forms;
using iTunes2Spotify.Base;

namespace iTunes2Spotify.Controls
{
    public class CtrlFileSystemTextBox : UserControl
    {
        /// <summary>
        /// Raised with this control as sender each time the inner text box text changes, so
        /// subscribers never need to reach the inner box.
        /// </summary>
        public event EventHandler TextChanged;

        /// <summary>
        /// Raised by every run of OnTextChanged with the state just computed, whether or not it
        /// differs from the previous state.
        /// </summary>
        public event ValidationEventHandler PathValidationChanged;

        /// <summary>
        /// Raised only after an open or save dialog returns OK, not for the folder dialog; the
        /// dialog object is passed so handlers can read further data such as all selected names.
        /// </summary>
        public event FileDialogEventHandler AfterFileDialogSelection;

        private System.Windows.Forms.TextBox ctrlTextBox;
        private System.Windows.Forms.Button ctrlButton;
        private System.ComponentModel.Container components;

        /// <summary>
        /// True once non-empty text has been edited since the last Validated or Escape;
        /// ProcessCmdKey restores m_lastValidText only while this is set.
        /// </summary>
        private bool m_hasTextChanged;
        private bool m_allowNonexistingFile;
        private bool m_multiselect;
        /// <summary>
        /// Chooses between directory and file checks in Exists, Validating and
        /// CreateDirectoryIfNecessary, and which dialog the button opens.
        /// </summary>
        private CtrlFileSystemTextBox_DialogTypes m_dialogType;
        /// <summary>
        /// Mutually exclusive with m_dialogTitle: each setter clears the other, and GetDialogTitle
        /// prefers this control's text when it is non-empty.
        /// </summary>
        private Control m_controlTextForDialogTitle;
        private string m_fileFilter;
        private bool m_relativeToDefault;
        /// <summary>
        /// Text as it stood after the last successful validation; Escape puts it back into the text
        /// box.
        /// </summary>
        private string m_lastValidText = String.Empty;
        private string m_defaultExtension = String.Empty;
        private ValidationEvent_Validation m_isPathValid = ValidationEvent_Validation.Unknown;
        private Color m_invalidPathColor = Color.Red;
        private CtrlFileSystemTextBox_ButtonPositions m_buttonPosition = CtrlFileSystemTextBox_ButtonPositions.Right;
        private string m_dialogTitle = String.Empty;
        /// <summary>
        /// Serves both as the dialogs' start folder and as the base for relative paths, which are
        /// resolved by plain concatenation, e.g. "C:\\Music\\" + "a.mp3" gives "C:\\Music\\a.mp3".
        /// </summary>
        private string m_initialDirectory = "C:\\";
        private bool m_showNewFolderButton = true;

        public CtrlFileSystemTextBox()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the text box at x 0 with width 200 and the button at x 200 with width 24, filling
        /// the 224 wide control; the button sits at y -1 with height 22 so it lines up with the 20
        /// high text box. AllowDrop enables the DragOver and DragDrop handlers wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.ctrlTextBox = new System.Windows.Forms.TextBox();
            this.ctrlButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ctrlTextBox
            // 
            this.ctrlTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right));
            this.ctrlTextBox.Location = new System.Drawing.Point(0, 0);
            this.ctrlTextBox.Name = "ctrlTextBox";
            this.ctrlTextBox.Size = new System.Drawing.Size(200, 20);
            this.ctrlTextBox.TabIndex = 0;
            this.ctrlTextBox.TextChanged += new EventHandler(this.ctrlTextBox_TextChanged);
            // 
            // ctrlButton
            // 
            this.ctrlButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ctrlButton.Location = new System.Drawing.Point(200, -1);
            this.ctrlButton.Name = "ctrlButton";
            this.ctrlButton.Size = new System.Drawing.Size(24, 22);
            this.ctrlButton.TabIndex = 1;
            this.ctrlButton.Text = "...";
            this.ctrlButton.Click += new System.EventHandler(this.ctrlButton_Click);
            // 
            // CtrlFileSystemTextBox
            // 
            this.AllowDrop = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.ctrlButton);
            this.Controls.Add(this.ctrlTextBox);
            this.Name = "CtrlFileSystemTextBox";
            this.Size = new System.Drawing.Size(224, 21);
            this.DragDrop += new DragEventHandler(this.CtrlFileSystemTextBox_DragDrop);
            this.DragOver += new DragEventHandler(this.CtrlFileSystemTextBox_DragOver);
            this.Validating += new System.ComponentModel.CancelEventHandler(this.CtrlFileSystemTextBox_Validating);
            this.Validated += new EventHandler(this.CtrlFileSystemTextBox_Validated);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Gets/Sets whether to allow non-existing files in the field
        /// </summary>
        public bool AllowNonexistingFile
        {
            // When true, OnTextChanged reports every non-empty text as Valid, Validating never
            // cancels, and the file dialogs stop requiring an existing file.
            get { return m_allowNonexistingFile; }
            set { m_allowNonexistingFile = value; }
        }

        /// <summary>
        /// Gets/Sets the default extension for this control that is appended to the path.
        /// e.g. path "a" and default extension is ".b" then the full path: "a.b"
        /// </summary>
        public string DefaultExtension
        {
            // Validating replaces any other extension with this one through Path.ChangeExtension,
            // so with ".b" both "a" and "a.txt" become "a.b"; an empty value disables this, and
            // directory mode ignores it.
            set { this.m_defaultExtension = value; }
            get { return this.m_defaultExtension; }
        }

        /// <summary>
        /// Gets an enum value whether the path entered in the textbox is valid or not. The value depends on the method ValidateFileOrDirectory and CreateDirectoryIfNecessary
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ValidationEvent_Validation IsPathValid
        {
            // Only OnTextChanged updates this value; it starts as Unknown and returns to Unknown
            // whenever the text becomes empty.
            get
            {
                return m_isPathValid;
            }
        }

        /// <summary>
        /// Gets/Sets whether to allow multi selection or not.
        /// However, this works only if the dialog type is set to <c>CtrlFileSystemTextBox_DialogTypes.Open</c>.
        /// Please see also ToolTip property of Selected Songs textbox
        /// </summary>
        public bool Multiselect
        {
            // Only the OpenFileDialog uses this; the text box then receives dialog.FileName, and
            // the other selected names are reachable through the dialog passed to
            // AfterFileDialogSelection.
            set { this.m_multiselect = value; }
            get { return this.m_multiselect; }
        }

        /// <summary>
        /// Gets/Sets whether there can be edited anything or not in the textbox
        /// </summary>
        public bool ReadOnly
        {
            // Only the text box becomes read-only; the button still opens the dialog and can still
            // replace the text.
            set { this.ctrlTextBox.ReadOnly = value; }
            get { return this.ctrlTextBox.ReadOnly; }
        }

        /// <summary>
        /// Gets/Sets the path
        /// </summary>
        public override string Text
        {
            get { return this.ctrlTextBox.Text; }
            // Writing the inner text first raises TextChanged and OnTextChanged; the Validating
            // handler is then called directly and may trim or change the extension, causing
            // further change events. If it does not cancel, Validated stores the result as the
            // last valid text; otherwise the new text stays but m_lastValidText keeps its previous
            // value.
            set
            {
                this.ctrlTextBox.Text = value;

                CancelEventArgs args = new CancelEventArgs();
                this.CtrlFileSystemTextBox_Validating(this, args);
                if (!args.Cancel)
                {
                    this.CtrlFileSystemTextBox_Validated(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Gets/Sets the color of the path in case when the path is not valid
        /// </summary>
        public Color InvalidPathColor
        {
            // Applied by OnTextChanged to a non-existing path; an existing path resets the text
            // colour to black instead of to any earlier colour.
            get { return this.m_invalidPathColor; }
            set { this.m_invalidPathColor = value; }
        }
        
        /// <summary>
        /// Gets or sets the maximum length of the textbox.
        /// </summary>
        public int MaxLength
        {
            get { return this.ctrlTextBox.MaxLength; }
            set { this.ctrlTextBox.MaxLength = value; }
        }

        /// <summary>
        /// Gets or sets the position of the Button (left or right)
        /// </summary>
        public CtrlFileSystemTextBox_ButtonPositions ButtonPosition
        {
            get { return this.m_buttonPosition; }
            set
            {
                // Nothing is moved unless the position really changes, because each branch shifts
                // controls relative to where they are now.
                if (this.m_buttonPosition != value)
                {
                    this.m_buttonPosition = value;
                    // With the default widths, Left moves the button to x 0 and the text box from
                    // x 0 to x 24 and puts the button first in tab order; switching back to Right
                    // returns the text box to x 0 and the button to x 200.
                    if (this.m_buttonPosition == CtrlFileSystemTextBox_ButtonPositions.Left)
                    {
                        this.ctrlButton.Location = new Point(0, this.ctrlButton.Location.Y);
                        this.ctrlTextBox.Location = new Point(this.ctrlTextBox.Location.X + this.ctrlButton.Width, this.ctrlTextBox.Location.Y);
                        this.ctrlTextBox.TabIndex = this.ctrlButton.TabIndex + 1;
                    }
                    else
                    {
                        this.ctrlTextBox.Location = new Point(0, this.ctrlTextBox.Location.Y);
                        this.ctrlButton.Location = new Point(this.ctrlTextBox.Width, this.ctrlButton.Location.Y);
                        this.ctrlButton.TabIndex = this.ctrlTextBox.TabIndex + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the text of the Button
        /// </summary>
        [Localizable(true)]
        public string ButtonText
        {
            get { return this.ctrlButton.Text; }
            set { this.ctrlButton.Text = value; }
        }

        /// <summary>
        /// Gets or sets the width of the Button
        /// </summary>
        public int ButtonWidth
        {
            get { return this.ctrlButton.Width; }
            set
            {
                // The difference keeps the combined width constant: widening the button from 24 to
                // 40 gives a difference of 16, so the text box shrinks from 200 to 184 and either
                // the right-hand button moves left by 16 or the right-hand text box moves right by
                // 16.
                int difference = value - this.ctrlButton.Width;

                this.ctrlButton.Width = value;
                this.ctrlTextBox.Width -= difference;

                if (this.ButtonPosition == CtrlFileSystemTextBox_ButtonPositions.Right)
                {
                    this.ctrlButton.Left -= difference;
                }
                else
                {
                    this.ctrlTextBox.Left += difference;
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the dialog (Open, Save, or Directory selction)
        /// </summary>
        public CtrlFileSystemTextBox_DialogTypes DialogType
        {
            get { return this.m_dialogType; }
            set { this.m_dialogType = value; }
        }

        /// <summary>
        /// Gets/Sets the text which should appear in the selection dialog's title
        /// </summary>
        [Localizable(true)]
        public string DialogTitle
        {
            get { return this.m_dialogTitle; }
            set
            {
                // Only a non-empty title clears the control source; assigning an empty title
                // leaves a linked control in place.
                this.m_dialogTitle = value;
                if (value != null && value.Length > 0)
                {
                    this.m_controlTextForDialogTitle = null;
                }
            }
        }

        /// <summary>
        /// The title is read from this control's Text each time a dialog opens, so it follows later
        /// changes of that control; assigning non-null clears the fixed DialogTitle, and assigning
        /// null leaves both sources empty.
        /// </summary>
        public Control ControlTextForDialogTitle
        {
            get { return m_controlTextForDialogTitle; }
            set
            {
                this.m_controlTextForDialogTitle = value;
                if (value != null)
                    this.m_dialogTitle = String.Empty;
            }
        }

        /// <summary>
        /// Gets/Sets the initial directory of the dialog
        /// </summary>
        public string InitialDirectory
        {
            get { return this.m_initialDirectory; }
            set { this.m_initialDirectory = value; }
        }

        /// <summary>
        /// Gets/Sets whether the dialog should show the button entry to create a new folder.
        /// </summary>
        public bool ShowNewFolderButton
        {
            // Only the folder dialog uses this setting.
            get { return m_showNewFolderButton; }
            set { m_showNewFolderButton = value; }
        }

        /// <summary>
        /// Gets/Sets the file filter of the dialog
        /// </summary>
        public string FileFilter
        {
            // Handed unchanged to FileDialog.Filter, so it must follow that class's
            // "Description|*.ext" format or the dialog setup throws.
            get { return m_fileFilter; }
            set 
            {
                if (this.m_fileFilter != value)
                {
                    this.m_fileFilter = value;
                }
            }
        }

        /// <summary>
        /// Gets/Sets whether the returned path of the dialog has a relative or absolute path. If it is a relative, than only the difference between the full path of the selected file and of the initial directory will be set, and if the seelcted file is under another directory than the initial directory than only the full path will be set.
        /// </summary>
        public bool RelativeToDefault
        {
            get { return m_relativeToDefault; }
            set { m_relativeToDefault = value; }
        }

        /// <summary>
        /// Reads and writes RelativeToDefault; hidden from the designer and not serialized, so
        /// designer code only stores RelativeToDefault.
        /// </summary>
        [Obsolete("Ersetzt durch RelativeToDefault (war falsch benannt).", false)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Recursive
        {
            get
            {
                return RelativeToDefault;
            }
            set
            {
                RelativeToDefault = value;
            }
        }

        #region Event handlers

        private void ctrlButton_Click(object sender, EventArgs e)
        {
            // Directory mode opens a folder browser; every other dialog type falls through to the
            // file dialog branch.
            if(m_dialogType == CtrlFileSystemTextBox_DialogTypes.Directory)
            {
                using (FolderBrowserDialog dialog = new FolderBrowserDialog())
                {
                    dialog.Description = GetDialogTitle();
                    dialog.SelectedPath = this.InitialDirectory;
                    dialog.ShowNewFolderButton = this.ShowNewFolderButton;

                    // Texts of zero or one character keep InitialDirectory as the start folder.
                    if (this.ctrlTextBox.Text.Trim().Length > 1)
                    {
                        if (Directory.Exists(this.ctrlTextBox.Text.Trim()))
                        {
                            dialog.SelectedPath = this.ctrlTextBox.Text.Trim();
                        }   
                        else
                        {
                            // Walks up from a missing directory until an existing ancestor is
                            // found, e.g. "C:\\Music\\Old\\Sub" tries "C:\\Music\\Old", then
                            // "C:\\Music". Reaching the root (GetDirectoryName returns null) or a
                            // part without separator falls back to "C:\\".
                            string path = this.ctrlTextBox.Text;
                            bool canUpDir = true;
                            if (path.IndexOf(Path.DirectorySeparatorChar) >= 0)
                            {
                                while (canUpDir)
                                {
                                    try
                                    {
                                        // Path.GetDirectoryName throws for some malformed paths;
                                        // the error is shown and the dialog is not opened at all.
                                        path = Path.GetDirectoryName(path);
                                    }
                                    catch (Exception exception)
                                    {
                                        iMessageBox.ShowError(exception.Message, exception.Source);
                                        return;
                                    }
                                    if (Directory.Exists(path))
                                    {
                                        dialog.SelectedPath = path;
                                        canUpDir = false;
                                    }
                                    else if (path == null || path.IndexOf(Path.DirectorySeparatorChar) == -1)
                                    {
                                        dialog.SelectedPath = "C:\\";
                                        canUpDir = false;
                                    }
                                }
                            }
                            else 
                            {
                                dialog.SelectedPath = "C:\\";
                            }
                        }
                    }

                    // The folder dialog ignores RelativeToDefault and does not raise
                    // AfterFileDialogSelection; the chosen path is stored as an absolute path.
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        this.ctrlTextBox.Text = dialog.SelectedPath;
                        
                        this.OnTextChanged();
                    }
                }
            }
            else
            {
                FileDialog dialog;

                // Any dialog type other than Open and Directory gets a SaveFileDialog.
                if (this.m_dialogType == CtrlFileSystemTextBox_DialogTypes.Open)
                {
                    dialog = new OpenFileDialog();
                    ((OpenFileDialog)dialog).Multiselect = this.Multiselect;
                }
                else
                {
                    dialog = new SaveFileDialog();
                }

                dialog.DefaultExt = DefaultExtension;
                dialog.Title = GetDialogTitle();
                dialog.InitialDirectory = this.InitialDirectory;
                dialog.Filter = FileFilter;
                // For a save dialog this also means a new file name is rejected unless
                // AllowNonexistingFile is set.
                dialog.CheckFileExists = !this.AllowNonexistingFile;

                if (this.ctrlTextBox.Text.Trim().Length > 1)
                {
                    string path = this.ctrlTextBox.Text;
                    // Path.Combine returns the text unchanged when it is already rooted, so an
                    // absolute path in relative mode still works here; unlike the concatenation
                    // used elsewhere it inserts a separator when needed.
                    if (this.RelativeToDefault)
                    {
                        path = Path.Combine(this.InitialDirectory, path);
                    }
                    // The dialog is preset with only the file name part, while the folder part,
                    // when it exists, becomes the start folder.
                    dialog.FileName = Path.GetFileName(path);
                    if (Directory.Exists(Path.GetDirectoryName(path)))
                    {
                        dialog.InitialDirectory = Path.GetDirectoryName(path);
                    }
                    else
                    {
                        // Same upward walk as in directory mode, except that on reaching the root
                        // it tries the whole text as a folder before falling back to "C:\\".
                        bool canUpDir = true;
                        if (path.IndexOf(Path.DirectorySeparatorChar) >= 0)
                        {
                            while (canUpDir)
                            {
                                try
                                {
                                    path = Path.GetDirectoryName(path);
                                }
                                catch (Exception exception)
                                {
                                    iMessageBox.ShowError(exception.Message, exception.Source);
                                    return;
                                }
                                if (Directory.Exists(path))
                                {
                                    dialog.InitialDirectory = path;
                                    canUpDir = false;
                                }
                                else if (path == null || path.IndexOf(Path.DirectorySeparatorChar) == -1)
                                {
                                    canUpDir = false;
                                    if (Directory.Exists(this.ctrlTextBox.Text))
                                    {
                                        dialog.InitialDirectory = this.ctrlTextBox.Text;
                                    }
                                    else
                                    {
                                        dialog.InitialDirectory = "C:\\";
                                    }
                                }
                            }
                        }
                        else if (Directory.Exists(path))
                        {
                            dialog.InitialDirectory = path;
                        }
                        else
                        {
                            dialog.InitialDirectory = "C:\\";
                        }
                    }
                }

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // In relative mode a file under InitialDirectory is stored as its relative
                    // part, while a file elsewhere keeps its full path, as GetRelativePath returns
                    // it unchanged.
                    if (this.m_relativeToDefault)
                    {
                        this.ctrlTextBox.Text = this.GetRelativePath(dialog.FileName);
                    }
                    else
                    {
                        this.ctrlTextBox.Text = dialog.FileName;
                    }
                    
                    this.OnTextChanged();

                    if (AfterFileDialogSelection != null)
                    {
                        // Raised before the dialog is disposed, so handlers can still read its
                        // properties.
                        AfterFileDialogSelection(this, dialog, new EventArgs());
                    }
                }
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Runs when focus leaves the control and also directly from the Text setter. It edits the
        /// text itself, which raises TextChanged and OnTextChanged again.
        /// </summary>
        private void CtrlFileSystemTextBox_Validating(object sender, CancelEventArgs e)
        {
            //
            // trim text
            //
            this.ctrlTextBox.Text = this.ctrlTextBox.Text.Trim();

            //
            // check and set file-extension
            //
            if (DialogType != CtrlFileSystemTextBox_DialogTypes.Directory
                    && this.ctrlTextBox.Text.Length > 0
                    && this.DefaultExtension.Length > 0
                    && Path.GetExtension(this.ctrlTextBox.Text) != this.DefaultExtension)
            {
                // E.g. "song.txt" with DefaultExtension ".xml" becomes "song.xml"; the comparison
                // is case-sensitive, so "song.XML" is rewritten to "song.xml" as well.
                this.ctrlTextBox.Text = Path.ChangeExtension(this.ctrlTextBox.Text, this.DefaultExtension);
            }

            //
            // check if valid contents in edit control
            //
            if (!this.AllowNonexistingFile)
            {
                string path = this.ctrlTextBox.Text;
                // In relative mode a text that does not exist as given (relative to the current
                // directory) is retried with InitialDirectory prepended.
                if (m_relativeToDefault)
                {
                    if ((DialogType != CtrlFileSystemTextBox_DialogTypes.Directory && !File.Exists(path))
                        || (DialogType == CtrlFileSystemTextBox_DialogTypes.Directory && !Directory.Exists(path)))
                    {
                        path = m_initialDirectory + path;
                    }
                }

                // only if something is changed, no need to check again (is this right concerning performance?)
                if (this.ctrlTextBox.Text.Length > 0)
                {
                    // An empty text never cancels. Cancelling keeps the focus in the control and
                    // skips Validated, so m_lastValidText and m_hasTextChanged are left as they
                    // were.
                    if ((DialogType != CtrlFileSystemTextBox_DialogTypes.Directory && !File.Exists(path)) ||
                    (DialogType == CtrlFileSystemTextBox_DialogTypes.Directory && !Directory.Exists(path)))
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Clearing the flag here makes Escape do nothing until the text is edited again.
        /// </summary>
        private void CtrlFileSystemTextBox_Validated(object sender, EventArgs e)
        {
            this.m_lastValidText = this.ctrlTextBox.Text;
            this.m_hasTextChanged = false;
        }

        /// <summary>
        /// The inner event is forwarded first, then validity is recomputed, so TextChanged handlers
        /// still read the previous IsPathValid.
        /// </summary>
        private void ctrlTextBox_TextChanged(object sender, EventArgs e)
        {
            if (this.TextChanged != null)
            {
                this.TextChanged(this, new EventArgs());
            }
            this.OnTextChanged();
        }
        #endregion

        private void OnTextChanged()
        {
            // Empty text yields Unknown; otherwise the result is Valid or Invalid depending on
            // AllowNonexistingFile and on whether the path exists.
            if (this.ctrlTextBox.Text.Length > 0)
            {
                this.m_hasTextChanged = true;
                
                //
                // show valid pfad
                //
                if (AllowNonexistingFile)
                {
                    // The text colour is not touched in this case.
                    m_isPathValid = ValidationEvent_Validation.Valid;
                    if (this.PathValidationChanged != null)
                    {
                        ValidationEventArgs validationEvent = new ValidationEventArgs();
                        validationEvent.Validation = this.m_isPathValid;
                        this.PathValidationChanged(this, validationEvent);
                    }
                }
                else
                {
                    string path = this.ctrlTextBox.Text;
                    // checkUNC false makes a bare "\\\\server" count as missing. In relative mode
                    // the InitialDirectory prefix is tried only if the text does not exist as
                    // given.
                    if (this.m_relativeToDefault && !this.Exists(path, false))
                    {
                        path = this.m_initialDirectory + path;
                    }

                    if (this.Exists(path, false))
                    {
                        if (this.ctrlTextBox.ForeColor != Color.Black)
                        {
                            this.ctrlTextBox.ForeColor = Color.Black;
                        }
                        m_isPathValid = ValidationEvent_Validation.Valid;
                        if (this.PathValidationChanged != null)
                        {
                            ValidationEventArgs validationEvent = new ValidationEventArgs();
                            validationEvent.Validation = this.m_isPathValid;
                            this.PathValidationChanged(this, validationEvent);
                        }
                    }
                    else
                    {
                        if (this.ctrlTextBox.ForeColor != this.m_invalidPathColor)
                        {
                            this.ctrlTextBox.ForeColor = this.m_invalidPathColor;
                        }
                        m_isPathValid = ValidationEvent_Validation.Invalid;
                        if (this.PathValidationChanged != null)
                        {
                            ValidationEventArgs validationEvent = new ValidationEventArgs();
                            validationEvent.Validation = this.m_isPathValid;
                            this.PathValidationChanged(this, validationEvent);
                        }
                    }
                }

            }
            else
            {
                // Clearing the flag here also means Escape after emptying the box passes through
                // to the base class.
                this.m_hasTextChanged = false;
                m_isPathValid = ValidationEvent_Validation.Unknown;
                if (this.PathValidationChanged != null)
                {
                    ValidationEventArgs validationEvent = new ValidationEventArgs();
                    validationEvent.Validation = this.m_isPathValid;
                    this.PathValidationChanged(this, validationEvent);
                }
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool processed = true;
            // Escape is consumed only when there is an edit to undo, so otherwise, for example, a
            // form's cancel button still receives it.
            if (keyData == Keys.Escape && this.m_hasTextChanged)
            {
                this.ctrlTextBox.Text = this.m_lastValidText;
                // Cleared after the assignment because restoring the text runs OnTextChanged,
                // which sets the flag again for non-empty text.
                this.m_hasTextChanged = false;
            }
            else
                processed = base.ProcessCmdKey(ref msg, keyData);

            return processed;
        }

        private void CtrlFileSystemTextBox_DragOver(object sender, DragEventArgs e)
        {
            bool fileDropAllowed = false;
            // Only the first dropped item decides; it must exist as a directory or a file,
            // matching DialogType. A disabled button also disables dropping.
            if (this.ctrlButton.Enabled && e.Data.GetDataPresent("FileDrop"))
            {
                string[] files = e.Data.GetData("FileDrop") as string[];
                if (files.Length > 0)
                {
                    fileDropAllowed = Exists(files[0]);
                }
            }

            // The Link effect set here is what DragDrop checks before accepting the drop.
            e.Effect = fileDropAllowed ? DragDropEffects.Link : DragDropEffects.None;
        }

        private void CtrlFileSystemTextBox_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("FileDrop") && e.Effect == DragDropEffects.Link)
            {
                string[] files = e.Data.GetData("FileDrop") as string[];
                // Goes through the Text setter so the dropped path is trimmed, given the default
                // extension and validated as if entered.
                this.Text = files[0];
            }
        }

        /// <summary>
        /// Cuts the last segment off repeatedly until the remaining prefix equals InitialDirectory
        /// without its trailing separator. With InitialDirectory "C:\\Music\\" and
        /// "C:\\Music\\Rock\\a.mp3", the prefix "C:\\Music" (8 characters) matches and
        /// "Rock\\a.mp3" is returned. The comparison is case-sensitive; without a match the full
        /// path comes back.
        /// </summary>
        private string GetRelativePath(string path)
        {
            string absolutePath = path;
            while (path.IndexOf(Path.DirectorySeparatorChar) != -1)
            {
                path = path.Substring(0, path.LastIndexOf(Path.DirectorySeparatorChar));
                if (path == this.m_initialDirectory.TrimEnd(Path.DirectorySeparatorChar))
                {
                    return absolutePath.Substring(this.m_initialDirectory.TrimEnd(Path.DirectorySeparatorChar).Length).Trim(Path.DirectorySeparatorChar);
                }
            }
            return absolutePath;
        }

        /// <summary>
        /// Returns a file stream for the filename in <c>ctrlTextBox</c>
        /// Note: If textbox is empty or filename does not exists than returned stream will be null.
        /// </summary>
        /// <returns>if file exists then a stream containing this file with mode <c>FileMode.Open</c>, otherwise null</returns>
        public FileStream GetFileStream()
        {
            // The text is checked as given, relative to the current directory rather than
            // InitialDirectory; the caller owns the returned stream and must dispose it.
            if (File.Exists(this.ctrlTextBox.Text.Trim()))
                return new FileStream(this.ctrlTextBox.Text.Trim(), FileMode.Open);

            return null;
        }

        /// <summary>
        /// Performs the <c>Click</c> method of the <c>Button</c> in this UserControl
        /// </summary>
        public void ButtonClick()
        {
            // Runs the same dialog flow as a user click, including the Text update and
            // AfterFileDialogSelection.
            this.ctrlButton.PerformClick();
        }

        /// <summary>
        /// Creates the directory if it does not exists and only if it is allowed, and returns <c>true</c> if the directory was created, otherwise <c>false</c>
        /// </summary>
        public bool CreateDirectoryIfNecessary()
        {
            // Picks the folder to create: the whole text in directory mode; in relative mode
            // without a drive colon, InitialDirectory plus the folder part (e.g. "Rock\\a.mp3"
            // with "C:\\Music\\" gives "C:\\Music\\Rock"), or InitialDirectory alone for a bare
            // name; otherwise the folder part of the text. An absolute-mode bare file name yields
            // no folder. Directory.CreateDirectory creates all missing levels, and its exceptions
            // reach the caller.
            bool result = false;
            string fullPath = this.ctrlTextBox.Text.Trim();
            if (fullPath.Length > 0)
            {
                string path = String.Empty;
                if (DialogType == CtrlFileSystemTextBox_DialogTypes.Directory)
                {
                    path = fullPath;
                }
                else if (this.m_relativeToDefault && fullPath.IndexOf(':') == -1)
                {
                    if (fullPath.LastIndexOf('\\') == -1)
                    {
                        path = this.InitialDirectory;
                    }
                    else
                    {
                        path = this.InitialDirectory + fullPath.Substring(0, fullPath.LastIndexOf('\\'));
                    }
                }
                else if (fullPath.LastIndexOf('\\') != -1)
                {
                    path = fullPath.Substring(0, fullPath.LastIndexOf('\\'));
                }
                if (path.Length > 0 && !Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the text which should appear in the selection dialog's title
        /// </summary>
        public string GetDialogTitle()
        {
            // An empty linked control text falls back to m_dialogTitle, which may itself be empty.
            if (this.m_controlTextForDialogTitle != null && this.m_controlTextForDialogTitle.Text.Length > 0)
                return this.m_controlTextForDialogTitle.Text;

            return this.m_dialogTitle;
        }

        /// <summary>
        /// Used by drag-over with checkUNC true, which skips the bare server test.
        /// </summary>
        private bool Exists(string pfad)
        {
            return this.Exists(pfad, true);
        }

        /// <summary>
        /// With checkUNC false, a text starting with "\\\\" whose last backslash is at index 0 or
        /// 1, such as "\\\\server", is reported missing without touching the file system;
        /// "\\\\server\\share" has its last backslash at index 8 and is checked normally.
        /// </summary>
        private bool Exists(string pfad, bool checkUNC)
        {
            // BEGIN-NOTE:
            // in .NET are serveral bugs concerning UNC paths:
            // - when UNC path is just server without file or directory than an exception is thrown
            // - when UNC path is something like "\\server\" then "method Exists returns true" event it is not true.
            if (!checkUNC && pfad.StartsWith(@"\\") && pfad.LastIndexOf('\\') < 2)
            {
                return false;
            }
            // END-NODE

            if (this.DialogType == CtrlFileSystemTextBox_DialogTypes.Directory)
                return Directory.Exists(pfad);

            return File.Exists(pfad);
        }
    }
}
