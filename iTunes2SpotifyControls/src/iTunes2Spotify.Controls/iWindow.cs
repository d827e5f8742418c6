/*
 * Gives a Gtk Window the same Forms-like surface as iForm. Load is raised from OnShown, once,
 * after the base has shown the window. The position getters and OnUnmapped call Keep on a
 * WindowGeometry with this window, and the getters read the value from what Keep returns. The
 * write-only Cursor is ignored until a GdkWindow exists.
 */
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
        private readonly WindowGeometry m_geometry = new WindowGeometry();

        #endregion Private Members

        /// <summary>
        /// The WindowType is passed straight to the Gtk.Window base constructor.
        /// </summary>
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

        protected override void OnShown()
        {
            // The base runs first, so Load handlers see a window that is already shown.
            base.OnShown();

            // Later shows, after hiding, do not raise Load again.
            if (!m_loaded)
            {
                m_loaded = true;
                if (Load != null)
                    Load(this, new EventArgs());
            }
        }

        protected override void OnUnmapped()
        {
            m_geometry.Keep(this);
            base.OnUnmapped();
        }

        #endregion Methods
    }
}
