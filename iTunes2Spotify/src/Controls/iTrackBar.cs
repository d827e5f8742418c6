/*
 * Makes a TrackBar jump to the clicked position, ignore some navigation keys and take its parent's
 * background colour.
 */
using System.Windows.Forms;

namespace iTunes2Spotify.Controls
{
    public class iTrackBar : TrackBar
    {
        #region Constructor

        public iTrackBar()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // iTrackBar
            // 
            this.MouseDown += iTrackBar_MouseDown;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        private void iTrackBar_MouseDown(object sender, MouseEventArgs e)
        {
            // Maps X minus 13 over Width minus 26 onto 0..Maximum; for example, Width 226, Maximum
            // 100 and a click at X 113 give 100 * 100 / 200 = 50.
            int newCurrentPosition = (int)System.Math.Round(this.Maximum * ((double)(e.X - 13) / (double)(this.Width - 26)));
            // Clamped to 0..Maximum, so clicks past either edge land on an end; Minimum is not
            // consulted.
            this.Value = System.Math.Min(System.Math.Max(0, newCurrentPosition), this.Maximum);
        }

        #endregion

        #region Methods

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Up, Down and End are consumed by returning true, so they do not move the thumb; all
            // other keys keep their default handling.
            switch (keyData)
            {
                case Keys.Down:
                case Keys.End:
                case Keys.Up:
                    return true;
                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        protected override void OnCreateControl()
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            // Copies the parent's colour when there is a parent, after enabling transparent back
            // colours, and before the base creation runs.
            if (this.Parent != null)
            {
                this.BackColor = this.Parent.BackColor;
            }

            base.OnCreateControl();
        }

        #endregion
    }
}
