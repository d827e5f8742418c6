using System;
using System.Windows.Forms;

namespace iTunes2Spotify.Controls
{
    #region Enums

    /// <summary>
    /// Value types of <see cref="CtrlNumericTextBox"/>
    /// </summary>
    public enum CtrlNumericTextBox_ValueTypes
    {
        Double,
        Int32,
        Int64
    }

    /// <summary>
    /// Dialog types of <see cref="CtrlFileSystemTextBox"/>
    /// </summary>
    public enum CtrlFileSystemTextBox_DialogTypes
    {
        Open,
        Save,
        Directory
    }

    /// <summary>
    /// Button positions of <see cref="CtrlFileSystemTextBox"/>
    /// </summary>
    public enum CtrlFileSystemTextBox_ButtonPositions
    {
        Left,
        Right
    }

    #endregion

    #region Delegates

    /// <summary>
    /// Handler of a file dialog event, which also passes the dialog concerned.
    /// </summary>
    public delegate void FileDialogEventHandler(object sender, FileDialog dialog, EventArgs e);

    #endregion
}
