namespace iTunes2Spotify.Controls
{
    partial class MiniPlayer
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.lblPlayTime = new System.Windows.Forms.Label();
            this.lblPlayInfo = new System.Windows.Forms.Label();
            this.ctrlTrackBar = new iTunes2Spotify.Controls.iTrackBar();
            this.ctrlBtnRewind = new System.Windows.Forms.Button();
            this.ctrlBtnFastForward = new System.Windows.Forms.Button();
            this.ctrlBtnStop = new System.Windows.Forms.Button();
            this.ctrlBtnPause = new System.Windows.Forms.Button();
            this.ctrlBtnPlay = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlTrackBar)).BeginInit();
            this.SuspendLayout();
            // 
            // lblPlayTime
            // 
            this.lblPlayTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPlayTime.BackColor = System.Drawing.Color.Transparent;
            this.lblPlayTime.Location = new System.Drawing.Point(695, 0);
            this.lblPlayTime.Name = "lblPlayTime";
            this.lblPlayTime.Size = new System.Drawing.Size(95, 40);
            this.lblPlayTime.TabIndex = 6;
            this.lblPlayTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblPlayInfo
            // 
            this.lblPlayInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPlayInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblPlayInfo.Location = new System.Drawing.Point(181, 0);
            this.lblPlayInfo.Name = "lblPlayInfo";
            this.lblPlayInfo.Size = new System.Drawing.Size(508, 40);
            this.lblPlayInfo.TabIndex = 5;
            this.lblPlayInfo.Text = "Playing: {0} / {1} / {2}";
            this.lblPlayInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctrlTrackBar
            // 
            this.ctrlTrackBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrlTrackBar.BackColor = System.Drawing.SystemColors.Control;
            this.ctrlTrackBar.Enabled = false;
            this.ctrlTrackBar.LargeChange = 0;
            this.ctrlTrackBar.Location = new System.Drawing.Point(0, 38);
            this.ctrlTrackBar.Maximum = 5000;
            this.ctrlTrackBar.Name = "ctrlTrackBar";
            this.ctrlTrackBar.Size = new System.Drawing.Size(790, 45);
            this.ctrlTrackBar.SmallChange = 50;
            this.ctrlTrackBar.TabIndex = 0;
            this.ctrlTrackBar.TickFrequency = 100;
            this.ctrlTrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.ctrlTrackBar.Scroll += new System.EventHandler(this.ctrlTrackBar_Scroll);
            this.ctrlTrackBar.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ctrlTrackBar_KeyDown);
            this.ctrlTrackBar.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctrlTrackBar_KeyUp);
            this.ctrlTrackBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ctrlTrackBar_MouseDown);
            this.ctrlTrackBar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ctrlTrackBar_MouseUp);
            // 
            // ctrlBtnRewind
            // 
            this.ctrlBtnRewind.Enabled = false;
            this.ctrlBtnRewind.FlatAppearance.BorderSize = 0;
            this.ctrlBtnRewind.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.ctrlBtnRewind.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.ctrlBtnRewind.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ctrlBtnRewind.Image = global::iTunes2Spotify.Controls.Properties.Resources.PlayerRW;
            this.ctrlBtnRewind.Location = new System.Drawing.Point(0, 0);
            this.ctrlBtnRewind.Name = "ctrlBtnRewind";
            this.ctrlBtnRewind.Size = new System.Drawing.Size(40, 40);
            this.ctrlBtnRewind.TabIndex = 1;
            this.ctrlBtnRewind.UseVisualStyleBackColor = true;
            this.ctrlBtnRewind.Click += new System.EventHandler(this.ctrlBtnRewind_Click);
            // 
            // ctrlBtnFastForward
            // 
            this.ctrlBtnFastForward.Enabled = false;
            this.ctrlBtnFastForward.FlatAppearance.BorderSize = 0;
            this.ctrlBtnFastForward.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.ctrlBtnFastForward.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.ctrlBtnFastForward.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ctrlBtnFastForward.Image = global::iTunes2Spotify.Controls.Properties.Resources.PlayerFF;
            this.ctrlBtnFastForward.Location = new System.Drawing.Point(126, 0);
            this.ctrlBtnFastForward.Name = "ctrlBtnFastForward";
            this.ctrlBtnFastForward.Size = new System.Drawing.Size(40, 40);
            this.ctrlBtnFastForward.TabIndex = 4;
            this.ctrlBtnFastForward.UseVisualStyleBackColor = true;
            this.ctrlBtnFastForward.Click += new System.EventHandler(this.ctrlBtnFastForward_Click);
            // 
            // ctrlBtnStop
            // 
            this.ctrlBtnStop.Enabled = false;
            this.ctrlBtnStop.FlatAppearance.BorderSize = 0;
            this.ctrlBtnStop.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.ctrlBtnStop.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.ctrlBtnStop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ctrlBtnStop.Image = global::iTunes2Spotify.Controls.Properties.Resources.PlayerStop;
            this.ctrlBtnStop.Location = new System.Drawing.Point(84, 0);
            this.ctrlBtnStop.Name = "ctrlBtnStop";
            this.ctrlBtnStop.Size = new System.Drawing.Size(40, 40);
            this.ctrlBtnStop.TabIndex = 3;
            this.ctrlBtnStop.UseVisualStyleBackColor = true;
            this.ctrlBtnStop.Click += new System.EventHandler(this.ctrlBtnStop_Click);
            // 
            // ctrlBtnPause
            // 
            this.ctrlBtnPause.FlatAppearance.BorderSize = 0;
            this.ctrlBtnPause.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.ctrlBtnPause.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.ctrlBtnPause.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ctrlBtnPause.Image = global::iTunes2Spotify.Controls.Properties.Resources.PlayerPause;
            this.ctrlBtnPause.Location = new System.Drawing.Point(42, 0);
            this.ctrlBtnPause.Name = "ctrlBtnPause";
            this.ctrlBtnPause.Size = new System.Drawing.Size(40, 40);
            this.ctrlBtnPause.TabIndex = 2;
            this.ctrlBtnPause.UseVisualStyleBackColor = true;
            this.ctrlBtnPause.Visible = false;
            this.ctrlBtnPause.Click += new System.EventHandler(this.ctrlBtnPause_Click);
            // 
            // ctrlBtnPlay
            // 
            this.ctrlBtnPlay.FlatAppearance.BorderSize = 0;
            this.ctrlBtnPlay.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.ctrlBtnPlay.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.ctrlBtnPlay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ctrlBtnPlay.Image = global::iTunes2Spotify.Controls.Properties.Resources.PlayerPlay;
            this.ctrlBtnPlay.Location = new System.Drawing.Point(42, 0);
            this.ctrlBtnPlay.Name = "ctrlBtnPlay";
            this.ctrlBtnPlay.Size = new System.Drawing.Size(40, 40);
            this.ctrlBtnPlay.TabIndex = 2;
            this.ctrlBtnPlay.UseVisualStyleBackColor = true;
            this.ctrlBtnPlay.Click += new System.EventHandler(this.ctrlBtnPlay_Click);
            // 
            // MiniPlayer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ctrlTrackBar);
            this.Controls.Add(this.ctrlBtnRewind);
            this.Controls.Add(this.ctrlBtnFastForward);
            this.Controls.Add(this.lblPlayTime);
            this.Controls.Add(this.lblPlayInfo);
            this.Controls.Add(this.ctrlBtnStop);
            this.Controls.Add(this.ctrlBtnPause);
            this.Controls.Add(this.ctrlBtnPlay);
            this.Name = "MiniPlayer";
            this.Size = new System.Drawing.Size(790, 87);
            ((System.ComponentModel.ISupportInitialize)(this.ctrlTrackBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button ctrlBtnRewind;
        private System.Windows.Forms.Button ctrlBtnFastForward;
        private System.Windows.Forms.Label lblPlayTime;
        private System.Windows.Forms.Label lblPlayInfo;
        private System.Windows.Forms.Button ctrlBtnStop;
        private System.Windows.Forms.Button ctrlBtnPause;
        private System.Windows.Forms.Button ctrlBtnPlay;
        private iTrackBar ctrlTrackBar;
    }
}
