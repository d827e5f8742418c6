namespace iTunes2Spotify.Controls
{
    partial class iTreeView
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // iTreeView
            // 
            this.LineColor = System.Drawing.Color.Black;
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.iTreeView_MouseDown);
            this.ResumeLayout(false);
        }
    }
}
