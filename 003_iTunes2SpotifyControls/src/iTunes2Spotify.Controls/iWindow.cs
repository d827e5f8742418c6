using System;
using Gtk;

namespace iTunes2Spotify.Controls
{
    /// <summary>
    /// Window with the members of the Windows Forms Form the callers use
    /// </summary>
    public class iWindow : Gtk.Window, IForm
    {
        #region Private Members

        private bool m_loaded;
        private int m_left;
        private int m_top;
        private int m_width;
        private int m_height;

        #endregion Private Members

        public iWindow(Gtk.WindowType type)
            : base(type)
        {
        }

        /// <summary>
        /// Raised once, when the window is shown the first time
        /// </summary>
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

        protected override void OnShown()
        {
            base.OnShown();

            if (!m_loaded)
            {
                m_loaded = true;
                if (Load != null)
                    Load(this, new EventArgs());
            }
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
