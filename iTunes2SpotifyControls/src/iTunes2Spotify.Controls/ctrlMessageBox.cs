/*
 * Static helpers show modal GTK message dialogs for warnings, questions, errors and information.
 * Each dialog is titled with the application name plus an optional caption, and its GTK response
 * is mapped to DialogResultType. When m_ThrowExceptionInsteadMessageBox is set, every dialog
 * method throws instead of showing anything, and the Exception overloads rethrow the given
 * exception. The file also holds a save-dialog wrapper with localized button labels and shared
 * cursor instances.
 */
using System;
using iTunes2Spotify.Base;
using Gtk;
using Spotify = SpotifyAPI.Web;
using SpotifyAPI.Web.Models;

namespace iTunes2Spotify.Controls
{
    public class iMessageBox
    {
        /// <summary>
        /// Each dialog method checks this first and, when it is set, throws an Exception carrying
        /// the text, so no dialog appears.
        /// </summary>
        public static bool m_ThrowExceptionInsteadMessageBox = false;
        /// <summary>
        /// Parent window passed to every dialog created here.
        /// </summary>
        public static Window m_Window = null;

        /// <summary>
        /// Zeigt eine einfache Fehlermeldung an (Hauptmeldung und Status)
        /// </summary>
        /// <param name="error"></param>
        public static void ShowError(Spotify.Models.Error error)
        {
            // Uses the error's status as the caption; for example, a status of 404 gives the
            // caption "Status: 404".
            ShowError(error.Message, "Status: " + error.Status.ToString());
        }

        public static void Show(string text)
        {
            Show(text, string.Empty);
        }

        public static void Show(string text, string caption)
        {
            if (m_ThrowExceptionInsteadMessageBox)
                throw new Exception(text);

            MessageDialog md = new MessageDialog(m_Window, DialogFlags.Modal,
                MessageType.Warning, ButtonsType.Ok, null);
            md.Text = text;
            // The title is the application name alone for a null or empty caption, otherwise
            // "name: caption".
            md.Title = Func.GetApplicationName() + (string.IsNullOrEmpty(caption) ? string.Empty : ": " + caption);
            md.Run();
            md.Destroy();
        }

        public static DialogResultType ShowOKCancel(string text)
        {
            return ShowOKCancel(text, string.Empty);
        }

        public static DialogResultType ShowOKCancel(string text, string caption)
        {
            if (m_ThrowExceptionInsteadMessageBox)
                throw new Exception(text);

            MessageDialog md = new MessageDialog(m_Window, DialogFlags.Modal,
                MessageType.Warning, ButtonsType.OkCancel, null);
            md.Text = text;
            md.Title = Func.GetApplicationName() + (string.IsNullOrEmpty(caption) ? string.Empty : ": " + caption);
            // Run blocks until a button is pressed or the window is closed; the dialog is
            // destroyed before the response is mapped.
            ResponseType result = (ResponseType)md.Run();
            md.Destroy();

            return ConvertToDialogResultType(result);
        }

        public static DialogResultType ShowRequest(string text)
        {
            return ShowRequest(text, string.Empty);
        }

        public static DialogResultType ShowRequest(string text, string caption)
        {
            if (m_ThrowExceptionInsteadMessageBox)
                throw new Exception(text);

            MessageDialog md = new MessageDialog(m_Window, DialogFlags.Modal,
                MessageType.Question, ButtonsType.YesNo, null);
            md.Text = text;
            md.Title = Func.GetApplicationName() + (string.IsNullOrEmpty(caption) ? string.Empty : ": " + caption);
            ResponseType result = (ResponseType)md.Run();
            md.Destroy();

            return ConvertToDialogResultType(result);
        }

        public static void ShowError(string text)
        {
            ShowError(text, string.Empty);
        }

        /// <summary>
        /// Zeigt eine Fehlermeldung zusätzlich zu der Fehlermeldung der ggf. übergebenen InnerExceptions an.
        /// </summary>
        /// <param name="ex"></param>
        public static void ShowError(Exception ex)
        {
            iMessageBox.ShowError(ex, "");
        }

        /// <summary>
        /// Zeigt eine Fehlermeldung zusätzlich zu der Fehlermeldung der ggf. übergebenen InnerExceptions an.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="kontext"></param>
        public static void ShowError(Exception ex, string kontext)
        {
            // In throw mode the given exception itself is rethrown rather than wrapped.
            if (m_ThrowExceptionInsteadMessageBox)
                throw ex;

            string fehler = ex.Message;
            Exception error;
            // Appends each nested InnerException message on its own line, outermost first; "A"
            // with inner "B" with inner "C" becomes three lines.
            for (error = ex.InnerException; error != null; error = error.InnerException)
            {
                fehler += Environment.NewLine + "InnerException: " + error.Message;
            }
            iMessageBox.ShowError(fehler, kontext);
        }

        /// <summary>
        /// Zeigt eine Fehlermeldung zusätzlich zu der Fehlermeldung der ggf. übergebenen InnerExceptions an und beendet die aktuelle Anwendung.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="kontext"></param>
        public static void ShowErrorAndExitApplication(Exception ex, string kontext)
        {
            iMessageBox.ShowError(ex, kontext);
            // Exits with code 1 once the modal dialog closes; in throw mode the exception leaves
            // ShowError first, so Exit is not reached.
            System.Environment.Exit(1);
        }

        /// <summary>
        /// Zeigt eine Fehlermeldung zusätzlich zu der Fehlermeldung der ggf. übergebenen InnerExceptions an und beendet die aktuelle Anwendung.
        /// </summary>
        /// <param name="ex"></param>
        public static void ShowErrorAndExitApplication(Exception ex)
        {
            iMessageBox.ShowErrorAndExitApplication(ex, "");
        }

        public static void ShowError(string text, string caption)
        {
            if (m_ThrowExceptionInsteadMessageBox)
                throw new Exception(text);

            MessageDialog md = new MessageDialog(m_Window, DialogFlags.Modal,
                MessageType.Error, ButtonsType.Ok, null);
            md.Text = text;
            md.Title = Func.GetApplicationName() + (string.IsNullOrEmpty(caption) ? string.Empty : ": " + caption);
            md.Run();
            md.Destroy();
        }

        public static void ShowInfo(string text)
        {
            ShowInfo(text, string.Empty);
        }

        public static void ShowInfo(string text, string caption)
        {
            if (m_ThrowExceptionInsteadMessageBox)
                throw new Exception(text);

            MessageDialog md = new MessageDialog(m_Window, DialogFlags.Modal,
                MessageType.Info, ButtonsType.Ok, null);
            md.Text = text;
            md.Title = Func.GetApplicationName() + (string.IsNullOrEmpty(caption) ? string.Empty : ": " + caption);
            md.Run();
            md.Destroy();
        }

        /// <summary>
        /// Both Cancel and closing the window map to Cancel, and Reject maps to Abort; any unlisted
        /// response gives None.
        /// </summary>
        public static DialogResultType ConvertToDialogResultType(ResponseType responseType)
        {
            switch (responseType)
            {
                case ResponseType.Cancel:
                case ResponseType.DeleteEvent:
                    return DialogResultType.Cancel;
                case ResponseType.No:
                    return DialogResultType.No;
                case ResponseType.Ok:
                    return DialogResultType.OK;
                case ResponseType.Reject:
                    return DialogResultType.Abort;
                case ResponseType.Yes:
                    return DialogResultType.Yes;
            }
            return DialogResultType.None;
        }
    }

    /// <summary>
    /// Wrapper for the SaveFileDialog
    /// </summary>
    public class SaveFileDialog : FileDialog
    {
        /// <summary>
        /// The title and button labels come from the message catalog. Save answers Ok and Close
        /// answers Cancel, which are the two responses that end the dialog loop in
        /// CtrlFileSystemTextBox.
        /// </summary>
        public SaveFileDialog(Window parent) :
            base(ControlHelper.GetMessageText("lblSaveAs"), parent, FileChooserAction.Save, ControlHelper.GetMessageText("ctrlBtnSave"), ResponseType.Ok, ControlHelper.GetMessageText("FormSpotifySearch_ctrlGBAction_ctrlBtnClose"), ResponseType.Cancel)
        {
        }

        /// <summary>
        /// Reads and writes GTK's DoOverwriteConfirmation.
        /// </summary>
        public bool OverwritePrompt { get { return DoOverwriteConfirmation; } set { DoOverwriteConfirmation = value; } }
    }

    public class Cursors
    {
        /// <summary>
        /// Left null; setting a Gdk window's cursor to null makes it use its parent's cursor. The
        /// cursors below are created when the class is first used, so Gdk must be initialized
        /// before then.
        /// </summary>
        public static Gdk.Cursor Default = null;
        //Wrist Watch
        public static Gdk.Cursor WaitCursor = new Gdk.Cursor(Gdk.CursorType.Watch);
        //Hand
        public static Gdk.Cursor Hand = new Gdk.Cursor(Gdk.CursorType.Hand1);
    }
}
