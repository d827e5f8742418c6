namespace iTunes2Spotify.Controls
{
    partial class CtrlTreeView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.ctrliTreeView = new iTreeView();
            this.ctrlToolBar = new iToolStrip();
            this.m_command_ExpandAll = new System.Windows.Forms.ToolStripButton();
            this.m_command_CollapseAll = new System.Windows.Forms.ToolStripButton();
            this.m_checkSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.m_command_CheckAll = new System.Windows.Forms.ToolStripButton();
            this.m_command_UncheckAll = new System.Windows.Forms.ToolStripButton();
            this.m_command_InvertChecks = new System.Windows.Forms.ToolStripButton();
            this.ctrlToolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctrliTreeView
            // 
            this.ctrliTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrliTreeView.ColumnNameID = null;
            this.ctrliTreeView.Location = new System.Drawing.Point(0, 29);
            this.ctrliTreeView.Name = "ctrliTreeView";
            this.ctrliTreeView.Size = new System.Drawing.Size(326, 419);
            this.ctrliTreeView.TabIndex = 1;
            this.ctrliTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.ctrliTreeView_AfterCheck);
            this.ctrliTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ctrliTreeView_AfterSelect);
            // 
            // ctrlToolBar
            // 
            this.ctrlToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ctrlToolBar.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.ctrlToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_command_ExpandAll,
            this.m_command_CollapseAll,
            this.m_checkSeparator,
            this.m_command_CheckAll,
            this.m_command_UncheckAll,
            this.m_command_InvertChecks});
            this.ctrlToolBar.Location = new System.Drawing.Point(0, 0);
            this.ctrlToolBar.Name = "ctrlToolBar";
            this.ctrlToolBar.Size = new System.Drawing.Size(326, 31);
            this.ctrlToolBar.TabIndex = 0;
            // 
            // m_command_ExpandAll
            // 
            this.m_command_ExpandAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_command_ExpandAll.Image = Properties.Resources.ExpandAll;
            this.m_command_ExpandAll.Name = "m_command_ExpandAll";
            this.m_command_ExpandAll.Size = new System.Drawing.Size(23, 22);
            this.m_command_ExpandAll.Text = "Expand all";
            this.m_command_ExpandAll.Click += new System.EventHandler(this.m_command_ExpandAll_Click);
            // 
            // m_command_CollapseAll
            // 
            this.m_command_CollapseAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_command_CollapseAll.Image = Properties.Resources.CollapseAll;
            this.m_command_CollapseAll.Name = "m_command_CollapseAll";
            this.m_command_CollapseAll.Size = new System.Drawing.Size(23, 22);
            this.m_command_CollapseAll.Text = "Collapse all";
            this.m_command_CollapseAll.Click += new System.EventHandler(this.m_command_CollapseAll_Click);
            // 
            // m_checkSeparator
            // 
            this.m_checkSeparator.Name = "m_checkSeparator";
            this.m_checkSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // m_command_CheckAll
            // 
            this.m_command_CheckAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_command_CheckAll.Image = Properties.Resources.CheckAll;
            this.m_command_CheckAll.Name = "m_command_CheckAll";
            this.m_command_CheckAll.Size = new System.Drawing.Size(23, 22);
            this.m_command_CheckAll.Text = "Check all";
            this.m_command_CheckAll.Click += new System.EventHandler(this.m_command_CheckAll_Click);
            // 
            // m_command_UncheckAll
            // 
            this.m_command_UncheckAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_command_UncheckAll.Image = Properties.Resources.UncheckAll;
            this.m_command_UncheckAll.Name = "m_command_UncheckAll";
            this.m_command_UncheckAll.Size = new System.Drawing.Size(23, 22);
            this.m_command_UncheckAll.Text = "Uncheck all";
            this.m_command_UncheckAll.Click += new System.EventHandler(this.m_command_UncheckAll_Click);
            // 
            // m_command_InvertChecks
            // 
            this.m_command_InvertChecks.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_command_InvertChecks.Image = Properties.Resources.InvertChecks;
            this.m_command_InvertChecks.Name = "m_command_InvertChecks";
            this.m_command_InvertChecks.Size = new System.Drawing.Size(23, 22);
            this.m_command_InvertChecks.Text = "Invert checks";
            this.m_command_InvertChecks.Click += new System.EventHandler(this.m_command_InvertChecks_Click);
            // 
            // CtrlTreeView
            // 
            this.Controls.Add(this.ctrliTreeView);
            this.Controls.Add(this.ctrlToolBar);
            this.Name = "CtrlTreeView";
            this.Size = new System.Drawing.Size(326, 448);
            this.ctrlToolBar.ResumeLayout(false);
            this.ctrlToolBar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private iTreeView ctrliTreeView;
        private iToolStrip ctrlToolBar;
        private System.Windows.Forms.ToolStripButton m_command_ExpandAll;
        private System.Windows.Forms.ToolStripButton m_command_CollapseAll;
        private System.Windows.Forms.ToolStripSeparator m_checkSeparator;
        private System.Windows.Forms.ToolStripButton m_command_CheckAll;
        private System.Windows.Forms.ToolStripButton m_command_UncheckAll;
        private System.Windows.Forms.ToolStripButton m_command_InvertChecks;
    }
}
