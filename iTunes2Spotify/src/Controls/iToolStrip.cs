/*
 * Paints a solid one-pixel border in the system ActiveBorder colour around the toolbar after
 * normal painting, so the border stays on top.
 */
using System.Windows.Forms;

namespace iTunes2Spotify.Controls
{
    public class iToolStrip : ToolStrip
    {
        #region Methods

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            System.Windows.Forms.ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, System.Drawing.SystemColors.ActiveBorder, ButtonBorderStyle.Solid);
        }

        #endregion
    }
}
