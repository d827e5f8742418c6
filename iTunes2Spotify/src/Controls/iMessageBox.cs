/*
 * Wraps MessageBox in static helpers for warnings, questions, errors and information. Each dialog
 * title is the application product name, followed by ": caption" when a caption is given, and the
 * pressed button comes back as DialogResultType. A public static flag makes every helper throw
 * instead of showing a dialog, so callers see the message as an exception. The Exception overloads
 * fold inner exception messages into the text before showing it.
 */
using System;
using System.Windows.Forms;
using iTunes2Spotify.Base;

namespace iTunes2Spotify.Controls
{
    public class iMessageBox
    {
        #region Variables

        /// <summary>
        /// Checked at the start of every method that shows a dialog. When it is true,
        /// ShowError(Exception) rethrows the given exception itself, and the other methods throw a
        /// new Exception carrying the text.
        /// </summary>
        public static bool m_ThrowExceptionInsteadMessageBox = false;

        #endregion

        #region Methods

        /// <summary>
        /// The caption becomes, for example, "Status: 401" for a status of 401.
        /// </summary>
        public static void ShowError(SpotifyAPI.Web.Models.Error error) => ShowError(error.Message, "Status: " + error.Status.ToString());

        public static void Show(string text) => iMessageBox.Show(text, string.Empty);

        public static void Show(string text, string caption)
        {
            if (m_ThrowExceptionInsteadMessageBox) throw new Exception(text);

            // Example: caption "Sync" gives the title "<product name>: Sync", while an empty
            // caption gives the product name alone.
            MessageBox.Show(text, Application.ProductName + (string.IsNullOrEmpty(caption) ? string.Empty : ": " + caption), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static DialogResultType ShowOKCancel(string text) => ShowOKCancel(text, string.Empty);

        public static DialogResultType ShowOKCancel(string text, string caption)
        {
            if (m_ThrowExceptionInsteadMessageBox) throw new Exception(text);

            return ConvertToDialogResultType(MessageBox.Show(text, Application.ProductName + (string.IsNullOrEmpty(caption) ? string.Empty : ": " + caption), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning));
        }

        public static DialogResultType ShowRetryCancel(string text) => ShowRetryCancel(text, string.Empty);

        public static DialogResultType ShowRetryCancel(string text, string caption)
        {
            if (m_ThrowExceptionInsteadMessageBox) throw new Exception(text);

            return ConvertToDialogResultType(MessageBox.Show(text, Application.ProductName + (string.IsNullOrEmpty(caption) ? string.Empty : ": " + caption), MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning));
        }

        public static DialogResultType ShowRequest(string text) => ShowRequest(text, string.Empty);

        public static DialogResultType ShowRequest(string text, string caption)
        {
            if (m_ThrowExceptionInsteadMessageBox) throw new Exception(text);

            // Yes/No buttons with a question icon; unlike ShowCancelableRequest, there is no
            // Cancel button.
            return ConvertToDialogResultType(MessageBox.Show(text, Application.ProductName + (string.IsNullOrEmpty(caption) ? string.Empty : ": " + caption), MessageBoxButtons.YesNo, MessageBoxIcon.Question));
        }

        public static DialogResultType ShowCancelableRequest(string text) => ShowCancelableRequest(text, string.Empty);

        public static DialogResultType ShowCancelableRequest(string text, string caption)
        {
            if (m_ThrowExceptionInsteadMessageBox) throw new Exception(text);

            return ConvertToDialogResultType(MessageBox.Show(text, Application.ProductName + (string.IsNullOrEmpty(caption) ? string.Empty : ": " + caption), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question));
        }

        public static void ShowError(string text) => ShowError(text, string.Empty);

        public static void ShowError(Exception ex) => ShowError(ex, "");

        /// <summary>
        /// Example: an exception "A" wrapping "B", which wraps "C", shows "A" followed by
        /// "InnerException: B" and "InnerException: C", each on its own line.
        /// </summary>
        public static void ShowError(Exception ex, string kontext)
        {
            // The original exception is rethrown here, before any inner messages are collected.
            if (m_ThrowExceptionInsteadMessageBox) throw ex;

            string msg = ex.Message;
            for (Exception innerEx = ex.InnerException; innerEx != null; innerEx = innerEx.InnerException)
            {
                msg += Environment.NewLine + "InnerException: " + innerEx.Message;
            }

            ShowError(msg, kontext);
        }

        public static void ShowErrorAndCloseForm(Exception ex, string kontext, Form form)
        {
            // When the throw flag is set, this call throws, so the form is not closed.
            ShowError(ex, kontext);

            form.Close();
        }

        public static void ShowErrorAndExitApplication(Exception ex, string kontext)
        {
            // The same order applies here: with the throw flag set, Application.Exit is never
            // reached.
            ShowError(ex, kontext);

            Application.Exit();
        }

        public static void ShowErrorAndExitApplication(Exception ex) => ShowErrorAndExitApplication(ex, "");

        public static void ShowError(string text, string caption)
        {
            if (m_ThrowExceptionInsteadMessageBox) throw new Exception(text);

            MessageBox.Show(text, Application.ProductName + (string.IsNullOrEmpty(caption) ? string.Empty : ": " + caption), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void ShowInfo(string text) => ShowInfo(text, string.Empty);

        public static void ShowInfo(string text, string caption)
        {
            if (m_ThrowExceptionInsteadMessageBox) throw new Exception(text);

            MessageBox.Show(text, Application.ProductName + (string.IsNullOrEmpty(caption) ? string.Empty : ": " + caption), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// A plain enum cast keeps the numeric value, so the result depends on DialogResultType
        /// using the same numbers as DialogResult.
        /// </summary>
        public static DialogResultType ConvertToDialogResultType(DialogResult dialogResult) => (DialogResultType)dialogResult;

        #endregion
    }
}
