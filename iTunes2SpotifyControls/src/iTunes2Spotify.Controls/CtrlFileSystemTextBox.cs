/*
 * Combines a GTK text entry and a browse button into one path-picking widget. The button opens a
 * folder chooser or an open/save file dialog, depending on DialogType. Every edit, typed or
 * assigned, flows through OnTextChanged. That method checks whether the path exists, recolours the
 * text and raises PathValidationChanged; in RelativeToDefault mode the path is first resolved
 * against InitialDirectory. Focus loss and the Text setter run a Validating step that trims the
 * text and forces DefaultExtension for file modes; it can block the following Validated step,
 * which stores the text Escape later restores.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Text;
using Gtk;
using Gdk;
using System.ComponentModel;
using iTunes2Spotify.Base;

namespace iTunes2Spotify.Controls
{
    [System.ComponentModel.ToolboxItem(true)]
    public class CtrlFileSystemTextBox : Gtk.Bin
    {
        /// <summary>
        /// Colour last applied to the entry text. It is compared before each ModifyText call, so
        /// the widget is only restyled when the validity colour really changes.
        /// </summary>
        private Gdk.Color m_currentColor;
        private Gdk.Color m_black;
        /// <summary>
        /// Text stored by the Validated step; Escape puts it back into the entry while
        /// m_hasTextChanged is set.
        /// </summary>
        private string m_lastValidText;
        /// <summary>
        /// Set by OnTextChanged for any non-empty text; cleared by Validated, by Escape and when
        /// the text becomes empty.
        /// </summary>
        private bool m_hasTextChanged;
        /// <summary>
        /// When true, any non-empty text counts as valid, Validating never cancels, and the file
        /// dialog accepts a name that does not exist.
        /// </summary>
        private bool m_allowNonexistingFile;
        private string m_defaultExtension;
        /// <summary>
        /// Starts at NotInit and returns to it whenever the entry becomes empty.
        /// </summary>
        private ValidationEvent_Validation m_isPathValid;
        private bool m_multiselect;
        private Gdk.Color m_invalidPathColor;
        private CtrlFileSystemTextBox_DialogTypes m_dialogType;
        private string m_dialogTitle;
        /// <summary>
        /// Widget whose text becomes the dialog title. The setters of DialogTitle and
        /// ControlTextForDialogTitle keep it and m_dialogTitle from both being set, and
        /// GetDialogTitle prefers this one when its text is non-empty.
        /// </summary>
        private Widget m_controlTextForDialogTitle;
        /// <summary>
        /// Starting folder for both dialog kinds, and the base that relative paths are combined
        /// with when RelativeToDefault is set.
        /// </summary>
        private string m_initialDirectory;
        private bool m_showNewFolderButton;
        private string m_fileFilter;
        /// <summary>
        /// When set, paths are shown relative to m_initialDirectory and resolved against it before
        /// existence checks.
        /// </summary>
        private bool m_relativeToDefault;
        private HBox ctrlHBox;
        private Entry ctrlTextBox;
        private Button ctrlButton;

        /// <summary>
        /// Starts with an empty handler so ctrlTextBox_TextChanged can raise it without a null
        /// check; the two events below are checked for null before every raise.
        /// </summary>
        public event EventHandler TextChanged = delegate { };
        public event ValidationEventHandler PathValidationChanged;
        public event FileDialogEventHandler AfterFileDialogSelection;

        public CtrlFileSystemTextBox()
        {
            m_currentColor = new Gdk.Color(0, 0, 0);
            m_black = new Gdk.Color(0, 0, 0);
            m_lastValidText = string.Empty;
            m_defaultExtension = string.Empty;
            m_isPathValid = ValidationEvent_Validation.NotInit;
            m_invalidPathColor = new Gdk.Color(255, 0, 0);
            m_dialogTitle = string.Empty;
            m_initialDirectory = System.IO.Path.VolumeSeparatorChar.ToString();
            m_showNewFolderButton = true;
            // Build creates ctrlTextBox and ctrlButton, so the Changed handler can only be
            // attached after it.
            Build();
            ctrlTextBox.Changed += new EventHandler(ctrlTextBox_TextChanged);
            // Focus-out and key-press are hooked on the container itself: leaving the control runs
            // validation, and Escape reverts the text.
            FocusOutEvent += new FocusOutEventHandler(Handle_FocusOutEvent);
            KeyPressEvent += new KeyPressEventHandler(Handle_KeyPressEvent);
        }

        public bool AllowNonexistingFile
        {
            get { return m_allowNonexistingFile; }
            set { m_allowNonexistingFile = value; }
        }

        public string DefaultExtension
        {
            get { return m_defaultExtension; }
            set { m_defaultExtension = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public ValidationEvent_Validation IsPathValid
        {
            get { return m_isPathValid; }
        }

        public bool Multiselect
        {
            get { return m_multiselect; }
            set { m_multiselect = value; }
        }

        public bool ReadOnly
        {
            get { return !ctrlTextBox.IsEditable; }
            set { ctrlTextBox.IsEditable = !value; }
        }

        public string Text
        {
            get { return ctrlTextBox.Text; }
            set
            {
                // Assigning the entry text raises its Changed event, so OnTextChanged runs before
                // the validation pair below. The pair is the same one focus loss runs, and a path
                // that passes becomes the new Escape target.
                ctrlTextBox.Text = value;
                var e = new CancelEventArgs();
                CtrlFileSystemTextBox_Validating(this, e);
                if (!e.Cancel)
                {
                    CtrlFileSystemTextBox_Validated(this, new EventArgs());
                }
            }
        }

        public Gdk.Color InvalidPathColor
        {
            get { return m_invalidPathColor; }
            set { m_invalidPathColor = value; }
        }

        public int MaxLength
        {
            get { return ctrlTextBox.MaxLength; }
            set { ctrlTextBox.MaxLength = value; }
        }

        [Localizable(true)]
        public string ButtonText
        {
            get { return ctrlButton.Label; }
            set { ctrlButton.Label = value; }
        }

        public int ButtonWidth
        {
            get { return ctrlButton.WidthRequest; }
            // Negative widths are clamped to 0.
            set { ctrlButton.WidthRequest = Math.Max(0, value); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue("true")]
        public bool Enabled
        {
            get { return Sensitive; }
            set { Sensitive = value; }
        }

        public CtrlFileSystemTextBox_DialogTypes DialogType
        {
            get { return m_dialogType; }
            set { m_dialogType = value; }
        }

        [Localizable(true)]
        public string DialogTitle
        {
            get { return m_dialogTitle; }
            set
            {
                m_dialogTitle = value;
                // A non-empty title detaches the title-source widget; null or empty leaves the
                // widget in place, so GetDialogTitle may still use it.
                if (value != null && value.Length > 0)
                {
                    m_controlTextForDialogTitle = null;
                }
            }
        }

        public Widget ControlTextForDialogTitle
        {
            get { return m_controlTextForDialogTitle; }
            set
            {
                m_controlTextForDialogTitle = value;
                // Setting a widget clears any fixed title; assigning null leaves the title as it
                // is.
                if (value != null)
                {
                    m_dialogTitle = string.Empty;
                }
            }
        }

        public string InitialDirectory
        {
            get { return m_initialDirectory; }
            set { m_initialDirectory = value; }
        }

        public bool ShowNewFolderButton
        {
            get { return m_showNewFolderButton; }
            set { m_showNewFolderButton = value; }
        }

        public string FileFilter
        {
            get { return m_fileFilter; }
            set { if (m_fileFilter != value) { m_fileFilter = value; } }
        }

        public bool RelativeToDefault
        {
            get { return m_relativeToDefault; }
            set { m_relativeToDefault = value; }
        }

        /// <summary>
        /// Opens the dialog matching DialogType and positions it at the nearest existing folder of
        /// the current text. On OK it writes the chosen path back into the entry and refreshes
        /// validity.
        /// </summary>
        protected void OnCtrlButtonClicked(object sender, System.EventArgs e)
        {
            if (m_dialogType == CtrlFileSystemTextBox_DialogTypes.Directory)
            {
                // Create the dialog
                using (FileChooserDialog folderBrowser = new FileChooserDialog(GetDialogTitle(), ControlHelper.FindWindow(this),
                    FileChooserAction.SelectFolder, "_OK", ResponseType.Ok, ControlHelper.GetMessageText("FormSpotifySearch_ctrlGBAction_ctrlBtnClose"), ResponseType.Cancel))
                {
                    // InitialDirectory is applied first; an existing path taken from the entry
                    // then overrides it through SetFilename.
                    folderBrowser.SetCurrentFolder(InitialDirectory);

                    // if there is a valid directory set it
                    if (ctrlTextBox.Text.Trim().Length > 1)
                    {
                        if (Directory.Exists(ctrlTextBox.Text.Trim()))
                        {
                            folderBrowser.SetFilename(ctrlTextBox.Text.Trim());
                        }
                        else
                        {
                            // For a path that does not exist, climb one parent at a time until an
                            // existing folder is found. For example, with '/' as separator,
                            // "/home/u/missing/sub" tries "/home/u/missing" and then "/home/u".
                            // This walk starts from the untrimmed text.
                            string s = ctrlTextBox.Text;
                            bool go = true;
                            if (s.IndexOf(System.IO.Path.DirectorySeparatorChar) >= 0)
                            {
                                while (go)
                                {
                                    try
                                    {
                                        // If GetDirectoryName throws, the error is shown and the
                                        // dialog is discarded without ever being run.
                                        s = System.IO.Path.GetDirectoryName(s);
                                    }
                                    catch (Exception ex)
                                    {
                                        iMessageBox.ShowError(ex.Message, ex.Source);
                                        folderBrowser.Destroy();
                                        return;
                                    }
                                    if (Directory.Exists(s))
                                    {
                                        folderBrowser.SetFilename(s);
                                        break;
                                    }
                                    else if (s == null || s.IndexOf(System.IO.Path.DirectorySeparatorChar) == -1)
                                    {
                                        folderBrowser.SetFilename(System.IO.Path.VolumeSeparatorChar.ToString());
                                        break;
                                    }
                                }
                            }
                            else
                                folderBrowser.SetFilename(System.IO.Path.VolumeSeparatorChar.ToString());
                        }
                    }
                    
                    // Only an OK response writes the folder back; OnTextChanged then refreshes the
                    // colour and validity state.
                    if (folderBrowser.Run() == (int)ResponseType.Ok)
                    {
                        ctrlTextBox.Text = folderBrowser.Filename;
                        OnTextChanged();
                    }

                    folderBrowser.Destroy();
                }
            }
            else
            {
                FileDialog dialog;
                // File_Open gets an open dialog with Multiselect; every other non-Directory type
                // gets a save dialog.
                if (m_dialogType == CtrlFileSystemTextBox_DialogTypes.File_Open)
                {
                    dialog = new OpenFileDialog(ControlHelper.FindWindow(this));
                    ((OpenFileDialog)dialog).Multiselect = Multiselect;
                }
                else
                {
                    dialog = new SaveFileDialog(ControlHelper.FindWindow(this));
                }

                dialog.DefaultExt = this.DefaultExtension;
                dialog.Title = GetDialogTitle();
                dialog.InitialDirectory = InitialDirectory;
                dialog.FilterString = this.FileFilter;
                // CheckFileExists mirrors AllowNonexistingFile, and the response loop below
                // enforces the same rule again.
                dialog.CheckFileExists = !AllowNonexistingFile;

                // Preselects the file name and tries to start in the directory of the current
                // text, resolving it against InitialDirectory first in relative mode.
                if (ctrlTextBox.Text.Trim().Length > 1)
                {
                    string filename = ctrlTextBox.Text;
                    if (RelativeToDefault)
                    {
                        // For example, InitialDirectory "/data" and text "lists/a.xml" give
                        // "/data/lists/a.xml", so the dialog opens in "/data/lists" with "a.xml"
                        // preselected.
                        filename = System.IO.Path.Combine(InitialDirectory, filename);
                    }
                    dialog.FileName = System.IO.Path.GetFileName(filename);
                    if (Directory.Exists(System.IO.Path.GetDirectoryName(filename)))
                    {
                        dialog.InitialDirectory = System.IO.Path.GetDirectoryName(filename);
                    }
                    else
                    {
                        // When the directory part is missing, climb its parents as in the folder
                        // branch. If none exist, fall back to the entry text when that is a
                        // directory, else to the "C:\\" literal.
                        bool canUpDir = true;
                        if (filename.IndexOf(System.IO.Path.DirectorySeparatorChar) >= 0)
                        {
                            while (canUpDir)
                            {
                                try
                                {
                                    filename = System.IO.Path.GetDirectoryName(filename);
                                }
                                catch (Exception ex)
                                {
                                    iMessageBox.ShowError(ex.Message, ex.Source);
                                    dialog.Destroy();
                                    dialog.Dispose();
                                    return;
                                }
                                if (Directory.Exists(filename))
                                {
                                    dialog.InitialDirectory = filename;
                                    canUpDir = false;
                                }
                                else if (filename == null || filename.IndexOf(System.IO.Path.DirectorySeparatorChar) == -1)
                                {
                                    canUpDir = false;
                                    if (Directory.Exists(ctrlTextBox.Text))
                                        dialog.InitialDirectory = ctrlTextBox.Text;
                                    else
                                        dialog.InitialDirectory = "C:\\";
                                }
                            }
                        }
                        else if (Directory.Exists(filename))
                            dialog.InitialDirectory = filename;
                        else
                            dialog.InitialDirectory = "C:\\";
                    }
                }
                // Runs the dialog until it returns OK or Cancel, so any other response shows it
                // again. An OK on a missing file is turned into Reject with a message, which
                // forces another pass.
                ResponseType responseType = ResponseType.None;
                while ((responseType != ResponseType.Ok) && (responseType != ResponseType.Cancel))
                {
                        responseType = (ResponseType)dialog.Run();
                    if (responseType == ResponseType.Ok && AllowNonexistingFile == false && File.Exists(dialog.Filename) == false)
                    {
                        responseType = ResponseType.Reject;
                        iMessageBox.Show(string.Format(ControlHelper.GetMessageText("msgFileNotFound"), dialog.Filename), dialog.Title);
                    }
                }
                if (responseType == ResponseType.Ok)
                {
                    // In relative mode the chosen path is shortened by GetRelativePath when it
                    // lies under InitialDirectory.
                    if (m_relativeToDefault)
                        ctrlTextBox.Text = GetRelativePath(dialog.Filename);
                    else
                        ctrlTextBox.Text = dialog.Filename;
                    OnTextChanged();
                    // Subscribers receive the dialog itself, so they can read its state before it
                    // is destroyed below.
                    if (AfterFileDialogSelection != null)
                        AfterFileDialogSelection(this, dialog, new EventArgs());
                }
                dialog.Destroy();
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Runs the same Validating/Validated pair as the Text setter. A cancelled validation
        /// leaves m_lastValidText unchanged, so Escape still restores the previous good value.
        /// </summary>
        private void Handle_FocusOutEvent(object o, FocusOutEventArgs args)
        {
            var e = new CancelEventArgs();
            CtrlFileSystemTextBox_Validating(o, e);
            if (!e.Cancel)
            {
                CtrlFileSystemTextBox_Validated(o, args);
            }
        }

        /// <summary>
        /// Make sure the given text contains a valid file name
        /// </summary>
        private void CtrlFileSystemTextBox_Validating(object sender, CancelEventArgs e)
        {
            // remove spaces
            ctrlTextBox.Text = ctrlTextBox.Text.Trim();

            // if there is new text - check the extension, if opening a file or saving one
            if (DialogType != CtrlFileSystemTextBox_DialogTypes.Directory &&
                ctrlTextBox.Text.Length > 0 &&
                DefaultExtension.Length > 0 &&
                System.IO.Path.GetExtension(ctrlTextBox.Text) != DefaultExtension)
            {
                // don't force a extension when dealing with dir selecting
                ctrlTextBox.Text = System.IO.Path.ChangeExtension(ctrlTextBox.Text, DefaultExtension);
            }

            // Validation can only fail when paths must exist; the trim and the extension change
            // above apply in every case. For example, with DefaultExtension ".xml", "list.txt"
            // becomes "list.xml" and "list" becomes "list.xml".
            if (AllowNonexistingFile == false)
            {
                string fullpath = ctrlTextBox.Text;
                if (m_relativeToDefault)
                {
                    // A relative entry that does not exist as given is retried under
                    // m_initialDirectory, checking for a file or a directory according to
                    // DialogType.
                    if ((DialogType != CtrlFileSystemTextBox_DialogTypes.Directory && File.Exists(fullpath) == false) ||
                        (DialogType == CtrlFileSystemTextBox_DialogTypes.Directory && Directory.Exists(fullpath) == false))
                    {
                        fullpath = System.IO.Path.Combine(m_initialDirectory, fullpath);
                    }
                }
                // Empty text always passes, so a cleared control validates and becomes the Escape
                // target.
                if (ctrlTextBox.Text.Length > 0)
                {
                    if ((DialogType != CtrlFileSystemTextBox_DialogTypes.Directory && File.Exists(fullpath) == false) ||
                        (DialogType == CtrlFileSystemTextBox_DialogTypes.Directory && Directory.Exists(fullpath) == false))
                    {
                        // Cancel stops the caller from running Validated.
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Validation succeeded - save text
        /// </summary>
        private void CtrlFileSystemTextBox_Validated(object sender, System.EventArgs e)
        {
            // this is our new starting point for escape
            m_lastValidText = ctrlTextBox.Text;
            // Clearing the flag disables Escape until the text is edited again.
            m_hasTextChanged = false;
        }

        /// <summary>
        /// Runs for every edit, typed or assigned: it forwards TextChanged first, then recomputes
        /// validity.
        /// </summary>
        private void ctrlTextBox_TextChanged(object sender, System.EventArgs e)
        {
            // trigger our own event
            TextChanged(this, new System.EventArgs());
            OnTextChanged();
        }
        /// <summary>
        /// The text has been changed - update shown error mark
        /// </summary>
        private void OnTextChanged()
        {
            // Every branch raises PathValidationChanged, even when the state is unchanged.
            // Listeners receive Valid, NotValid, or NotInit for empty text.
            if (ctrlTextBox.Text.Length > 0)
            {
                m_hasTextChanged = true;

                // When nonexistent paths are allowed, any text is Valid without a filesystem
                // check, and the text colour is left as it is.
                if (AllowNonexistingFile)
                {
                    m_isPathValid = ValidationEvent_Validation.Valid;
                    if (PathValidationChanged != null)
                    {
                        var args = new ValidationEventArgs();
                        args.Validation = m_isPathValid;
                        PathValidationChanged(this, args);
                    }

                }
                else
                {
                    string pfad = ctrlTextBox.Text;

                    if (m_relativeToDefault)
                    {
                        // A relative path that does not exist as typed is retried combined with
                        // m_initialDirectory, for example "/data" plus "a.xml" gives
                        // "/data/a.xml".
                        if (Exists(pfad, false) == false)
                        {
                            pfad = System.IO.Path.Combine(m_initialDirectory, pfad);
                        }
                    }

                    if (Exists(pfad, false))
                    {
                        // The colour is only changed when it differs from the one tracked in
                        // m_currentColor.
                        if (m_currentColor.Equal(m_black) == false)
                        {
                            m_currentColor = m_black;
                            ctrlTextBox.ModifyText(StateType.Normal, m_currentColor);
                        }
                        m_isPathValid = ValidationEvent_Validation.Valid;
                        if (PathValidationChanged != null)
                        {
                            var args = new ValidationEventArgs();
                            args.Validation = m_isPathValid;
                            PathValidationChanged(this, args);
                        }

                    }
                    else
                    {
                        if (m_currentColor.Equal(m_invalidPathColor) == false)
                        {
                            m_currentColor = m_invalidPathColor;
                            ctrlTextBox.ModifyText(StateType.Normal, m_invalidPathColor);
                        }
                        m_isPathValid = ValidationEvent_Validation.NotValid;
                        if (PathValidationChanged != null)
                        {
                            var args = new ValidationEventArgs();
                            args.Validation = m_isPathValid;
                            PathValidationChanged(this, args);
                        }

                    }
                }
            }
            else
            {
                // Empty text resets the state to NotInit and clears the changed flag, so Escape
                // then does nothing.
                m_hasTextChanged = false;
                m_isPathValid = ValidationEvent_Validation.NotInit;
                if (PathValidationChanged != null)
                {
                    var args = new ValidationEventArgs();
                    args.Validation = m_isPathValid;
                    PathValidationChanged(this, args);
                }

            }
        }

        /// <summary>
        /// Escape reverts to m_lastValidText only after an edit made since the last successful
        /// validation.
        /// </summary>
        private void Handle_KeyPressEvent(object o, KeyPressEventArgs args)
        {
            // Revert to the last valid text
            if (args.Event.Key == Gdk.Key.Escape &&
                m_hasTextChanged)
            {
                ctrlTextBox.Text = m_lastValidText;
                // Needed after the assignment, because the Changed handler it triggers sets the
                // flag back to true for non-empty text.
                m_hasTextChanged = false;
            }
        }

        /// <summary>
        /// Strips trailing components one at a time until the remainder equals InitialDirectory
        /// without trailing separators, then returns the rest without leading separators. For
        /// example, InitialDirectory "/data/" and "/data/lists/a.xml" give "/data/lists", then
        /// "/data", which matches, so the result is "lists/a.xml". With no match the full path is
        /// returned. The comparison is case-sensitive.
        /// </summary>
        private string GetRelativePath(string path)
        {
            var fullpath = path;
            while (path.IndexOf(System.IO.Path.DirectorySeparatorChar) != -1)
            {
                path = path.Substring(0, path.LastIndexOf(System.IO.Path.DirectorySeparatorChar));
                if (path == m_initialDirectory.TrimEnd(System.IO.Path.DirectorySeparatorChar))
                {
                    return fullpath.Substring(m_initialDirectory.TrimEnd(System.IO.Path.DirectorySeparatorChar).Length).Trim(System.IO.Path.DirectorySeparatorChar);
                }
            }
            return fullpath;
        }

        /// <summary>
        /// Opens the trimmed path with FileMode.Open, which this FileStream constructor pairs with
        /// read/write access; returns null when no file exists there. The caller owns the stream
        /// and must dispose it.
        /// </summary>
        public FileStream GetFileStream()
        {
            if (File.Exists(ctrlTextBox.Text.Trim()) == true)
                return new FileStream(ctrlTextBox.Text.Trim(), FileMode.Open);
            else
                return null;
        }

        /// <summary>
        /// Raises the button's Clicked signal, so OnCtrlButtonClicked runs just as for a user
        /// click.
        /// </summary>
        public void ButtonClick()
        {
            ctrlButton.Click();
        }

        /// <summary>
        /// Returns true only if it created a directory; empty text or an already existing target
        /// gives false. Directory mode creates the text itself, while the file modes create the
        /// file's parent folder.
        /// </summary>
        public bool CreateDirectoryIfNecessary()
        {
            bool result = false;
            string directories = ctrlTextBox.Text.Trim();
            if (directories.Length > 0)
            {
                string directoryToCreate = string.Empty;
                if (DialogType == CtrlFileSystemTextBox_DialogTypes.Directory)
                {
                    directoryToCreate = directories;
                }
                else if (RelativeToDefault == true && System.IO.Path.IsPathRooted(directories) == false)
                {
                    // A bare relative file name has InitialDirectory itself as its parent.
                    if (directories.LastIndexOf(System.IO.Path.DirectorySeparatorChar) == -1)
                    {
                        directoryToCreate = InitialDirectory;
                    }
                    else
                    {
                        directoryToCreate = InitialDirectory + directories.Substring(0, directories.LastIndexOf(System.IO.Path.DirectorySeparatorChar));
                        // For example, InitialDirectory "/data" and text "lists/a.xml" give
                        // "/data/lists".
                        directoryToCreate = System.IO.Path.Combine(InitialDirectory, System.IO.Path.GetDirectoryName(directories));
                    }
                }
                else
                {
                    // Other paths are resolved against the process's current directory by
                    // GetFullPath, and then their parent is taken.
                    directoryToCreate = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(directories));
                }

                if (Directory.Exists(directoryToCreate) == false)
                {
                    // CreateDirectory also creates any missing parent folders.
                    Directory.CreateDirectory(directoryToCreate);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Prefers the linked widget's text when it is non-empty; otherwise it returns the fixed
        /// title, which may be empty.
        /// </summary>
        public string GetDialogTitle()
        {
            if (m_controlTextForDialogTitle != null && ControlHelper.GetText(m_controlTextForDialogTitle).Length > 0)
                return ControlHelper.GetText(m_controlTextForDialogTitle);
            else
                return m_dialogTitle;
        }

        bool Exists(string pfad)
        {
            return Exists(pfad, true);
        }

        /// <summary>
        /// With checkUNC false, a path starting with two backslashes whose last backslash is at
        /// index 0 or 1, such as "\\server", is reported missing before any filesystem call.
        /// "\\server\share" goes on to the normal check.
        /// </summary>
        bool Exists(string pfad, bool checkUNC)
        {
            if (checkUNC == false)
                if (pfad.StartsWith(@"\\") == true)
                    if (pfad.LastIndexOf(@"\") < 2)
                        return false;

            // DialogType decides whether a folder or a file must exist.
            if (DialogType == CtrlFileSystemTextBox_DialogTypes.Directory)
            {
                return Directory.Exists(pfad);
            }
            else
            {
                return File.Exists(pfad);
            }
        }

        /// <summary>
        /// Lays out the entry at position 0, where it expands, and the button at position 1 at its
        /// natural width. The button's label "..." passes through the translation catalog. The
        /// children are shown, but the control itself is left hidden until its container shows it.
        /// </summary>
        protected virtual void Build()
        {
            global::Stetic.Gui.Initialize(this);
            // Widget iTunes2Spotify.Controls.CtrlFileSystemTextBox
            global::Stetic.BinContainer.Attach(this);
            this.Name = "iTunes2Spotify.Controls.CtrlFileSystemTextBox";
            // Container child iTunes2Spotify.Controls.CtrlFileSystemTextBox.Gtk.Container+ContainerChild
            this.ctrlHBox = new global::Gtk.HBox();
            this.ctrlHBox.Name = "ctrlHBox";
            this.ctrlHBox.Spacing = 2;
            // Container child ctrlHBox.Gtk.Box+BoxChild
            this.ctrlTextBox = new global::Gtk.Entry();
            this.ctrlTextBox.CanFocus = true;
            this.ctrlTextBox.Name = "ctrlTextBox";
            this.ctrlTextBox.IsEditable = true;
            this.ctrlTextBox.InvisibleChar = '●';
            this.ctrlHBox.Add(this.ctrlTextBox);
            global::Gtk.Box.BoxChild w1 = ((global::Gtk.Box.BoxChild)(this.ctrlHBox[this.ctrlTextBox]));
            w1.Position = 0;
            // Container child ctrlHBox.Gtk.Box+BoxChild
            this.ctrlButton = new global::Gtk.Button();
            this.ctrlButton.CanFocus = true;
            this.ctrlButton.Name = "ctrlButton";
            this.ctrlButton.UseUnderline = true;
            this.ctrlButton.Label = global::Mono.Unix.Catalog.GetString("...");
            this.ctrlHBox.Add(this.ctrlButton);
            global::Gtk.Box.BoxChild w2 = ((global::Gtk.Box.BoxChild)(this.ctrlHBox[this.ctrlButton]));
            w2.Position = 1;
            w2.Expand = false;
            w2.Fill = false;
            this.Add(this.ctrlHBox);
            if ((this.Child != null))
            {
                this.Child.ShowAll();
            }
            this.Hide();
            // The click handler is attached here, so no other subscription is needed for the
            // button.
            this.ctrlButton.Clicked += new global::System.EventHandler(this.OnCtrlButtonClicked);
        }
    }
}
