/*
 * Gives a Gtk Dialog a Forms-like surface: a Load event, ShowDialog returning a DialogResultType,
 * a write-only Cursor, and Left/Top/Width/Height. Each position getter calls Keep on the shared
 * WindowGeometry with this dialog and reads the value from what it returns. OnUnmapped also calls
 * Keep before the dialog is unmapped. ShowDialog raises Load only before the first Run.
 */
using System;
using Gtk;
using iTunes2Spotify.Base;

namespace iTunes2Spotify.Controls
{
    /// <summary>
    /// Dialog with the members of the Windows Forms Form the callers use
    /// </summary>
    public class iForm : Dialog, IForm
    {
        #region Private Members

        private bool m_loaded;
        private readonly WindowGeometry m_geometry = new WindowGeometry();

        #endregion Private Members

        public event EventHandler Load;

        #region Properties

        public Gdk.Cursor Cursor
        {
            set
            {
                // Without a GdkWindow (before realization) the cursor is silently not set.
                if (GdkWindow != null)
                    GdkWindow.Cursor = value;
            }
        }

        public int Left
        {
            get { return m_geometry.Keep(this).Left; }
        }

        public int Top
        {
            get { return m_geometry.Keep(this).Top; }
        }

        public int Width
        {
            get { return m_geometry.Keep(this).Width; }
        }

        public int Height
        {
            get { return m_geometry.Keep(this).Height; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Shows the dialog modal to the owner until it gets a response other than ResponseType.None, then destroys it.
        /// </summary>
        public DialogResultType ShowDialog(Gtk.Window owner)
        {
            TransientFor = owner;
            Modal = true;
            // Realize creates the GdkWindow before Load runs, so Load handlers can already set
            // Cursor.
            Realize();

            if (!m_loaded)
            {
                m_loaded = true;
                if (Load != null)
                    Load(this, new EventArgs());
            }

            ResponseType response;
            do
                response = (ResponseType)Run();
            while (response == ResponseType.None);

            // The dialog is destroyed before returning, so an instance serves a single ShowDialog.
            Destroy();
            return iMessageBox.ConvertToDialogResultType(response);
        }

        public override void Dispose()
        {
            Destroy();
            base.Dispose();
        }

        protected override void OnUnmapped()
        {
            // Keep is called before the base class unmaps the window.
            m_geometry.Keep(this);
            base.OnUnmapped();
        }

        #endregion Methods
    }
}
