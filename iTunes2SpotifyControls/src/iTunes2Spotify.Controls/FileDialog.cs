/*
 * Wraps a GTK file chooser in the members that callers use from a Windows Forms file dialog.
 * Setting InitialDirectory moves the chooser at once, and FilterString turns pipe-separated name
 * and pattern pairs into GTK filters. FileName reads the chooser's Filename and appends DefaultExt
 * when the name has no extension. ShowDialog runs the chooser modally, runs it again while
 * CheckFileExists rejects the chosen name, then hides it. Dispose destroys the native widget
 * before the managed dispose.
 */
using System.IO;
using iTunes2Spotify.Base;
using Gtk;

namespace iTunes2Spotify.Controls
{
    /// <summary>
    /// File chooser with the members of the Windows Forms FileDialog the callers use
    /// </summary>
    public class FileDialog : FileChooserDialog
    {
        #region Private Members

        private string m_initialDirectory;

        #endregion Private Members

        public FileDialog(string title, Gtk.Window parent, FileChooserAction action, params object[] buttonData)
            : base(title, parent, action, buttonData)
        {
        }

        #region Properties

        public string DefaultExt { get; set; }

        public bool CheckFileExists { get; set; }

        public string InitialDirectory
        {
            get { return m_initialDirectory; }
            set
            {
                m_initialDirectory = value;
                SetCurrentFolder(value);
            }
        }

        /// <summary>
        /// Filters as "Description|*.ext1;*.ext2|Description|*.ext3"
        /// </summary>
        public string FilterString
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                    return;

                string[] parts = value.Split('|');
                // Steps through the parts two at a time, so a trailing name without patterns is
                // skipped: "Text|*.txt|Odd" adds only the Text filter.
                for (int index = 0; index + 1 < parts.Length; index += 2)
                {
                    FileFilter filter = new FileFilter();
                    filter.Name = parts[index];
                    foreach (string pattern in parts[index + 1].Split(';'))
                        filter.AddPattern(pattern.Trim());
                    AddFilter(filter);
                }
            }
        }

        /// <summary>
        /// The chosen file; without an extension it gets DefaultExt
        /// </summary>
        public string FileName
        {
            get
            {
                string fileName = Filename;
                // With DefaultExt ".xml", "list" becomes "list.xml" and "list.txt" stays as it is;
                // a null Filename is returned unchanged.
                if (fileName != null && !string.IsNullOrEmpty(DefaultExt) && !System.IO.Path.HasExtension(fileName))
                    fileName += "." + DefaultExt.TrimStart('.');
                return fileName;
            }
            set
            {
                // A save dialog takes the value as the name in its entry field; every other action
                // selects it as a path.
                if (Action == FileChooserAction.Save)
                    CurrentName = value;
                else
                    SetFilename(value);
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Shows the dialog modal to the owner until Ok (with an existing file if CheckFileExists) or Cancel; hides it but keeps FileName.
        /// </summary>
        public DialogResultType ShowDialog(Gtk.Window owner)
        {
            TransientFor = owner;
            Modal = true;

            ResponseType response = (ResponseType)Run();
            // The name checked is FileName with DefaultExt already added, so it is the same name
            // the caller will read back.
            while (response == ResponseType.Ok && CheckFileExists && !File.Exists(FileName))
            {
                iMessageBox.Show(string.Format(ControlHelper.GetMessageText("msgFileNotFound"), FileName), Title);
                response = (ResponseType)Run();
            }

            // The dialog is hidden rather than destroyed, so FileName can still be read after
            // ShowDialog returns.
            Hide();
            return iMessageBox.ConvertToDialogResultType(response);
        }

        public override void Dispose()
        {
            Destroy();
            base.Dispose();
        }

        #endregion Methods
    }
}
