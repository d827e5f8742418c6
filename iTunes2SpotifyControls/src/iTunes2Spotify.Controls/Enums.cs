/*
 * Declares the dialog kinds a file-system text box can ask for and the event signature that passes
 * a FileDialog.
 */
using System;

namespace iTunes2Spotify.Controls
{
    public enum CtrlFileSystemTextBox_DialogTypes
    {
        File_Open,
        File_Save,
        Directory,
        /// <summary>
        /// An alias that shares Directory's value, so the two names compare equal.
        /// </summary>
        SelectFolderDialog = Directory
    }

    public delegate void FileDialogEventHandler(object sender, FileDialog fileDialog, EventArgs e);
}
