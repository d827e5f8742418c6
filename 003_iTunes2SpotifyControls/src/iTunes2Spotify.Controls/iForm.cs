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
        private int m_left;
        private int m_top;
        private int m_width;
        private int m_height;

        #endregion Private Members

        public event EventHandler Load;

        #region Properties

        public Gdk.Cursor Cursor
        {
            set
            {
                if (GdkWindow != null)
                    GdkWindow.Cursor = value;
            }
        }

        public int Left
        {
            get { KeepGeometry(); return m_left; }
        }

        public int Top
        {
            get { KeepGeometry(); return m_top; }
        }

        public int Width
        {
            get { KeepGeometry(); return m_width; }
        }

        public int Height
        {
            get { KeepGeometry(); return m_height; }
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
            KeepGeometry();
            base.OnUnmapped();
        }

        /// <summary>
        /// Keeps position and size while the window is on screen, for after it has been hidden or closed
        /// </summary>
        private void KeepGeometry()
        {
            if (IsMapped)
            {
                GetPosition(out m_left, out m_top);
                GetSize(out m_width, out m_height);
            }
        }

        #endregion Methods
    }
}
