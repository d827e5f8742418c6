/*
 * Puts a Label inside an EventBox so the text can receive mouse clicks. LinkClicked subscribes
 * straight to the box's ButtonPressEvent. The text, pattern, alignment and padding properties pass
 * through to the inner label.
 */
using Gtk;

namespace iTunes2Spotify.Controls
{
    /// <summary>
    /// Label that receives clicks (a Gtk.Label has no window of its own)
    /// </summary>
    public class LinkLabel : EventBox
    {
        #region Private Members

        private Label m_label;

        #endregion Private Members

        public LinkLabel()
        {
            // With no visible window, the box takes events but draws nothing of its own, so only
            // the label shows.
            VisibleWindow = false;
            m_label = new Label();
            // The label is shown here, so it appears whenever the box itself is shown.
            m_label.Show();
            Add(m_label);
        }

        public event ButtonPressEventHandler LinkClicked
        {
            add { ButtonPressEvent += value; }
            remove { ButtonPressEvent -= value; }
        }

        #region Properties

        public string Text
        {
            get { return m_label.Text; }
            set { m_label.Text = value; }
        }

        public string Pattern
        {
            set { m_label.Pattern = value; }
        }

        public float Xalign
        {
            get { return m_label.Xalign; }
            set { m_label.Xalign = value; }
        }

        public float Yalign
        {
            get { return m_label.Yalign; }
            set { m_label.Yalign = value; }
        }

        public int Xpad
        {
            get { return m_label.Xpad; }
            set { m_label.Xpad = value; }
        }

        public int Ypad
        {
            get { return m_label.Ypad; }
            set { m_label.Ypad = value; }
        }

        #endregion Properties
    }
}
