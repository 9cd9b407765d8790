namespace GameSynth
{
    partial class LauncherForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private GameSynth.Controls.Launcher.LauncherPanel m_launcherPanel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LauncherForm));
            this.m_launcherPanel = new GameSynth.Controls.Launcher.LauncherPanel();
            this.SuspendLayout();
            // 
            // m_launcherPanel
            // 
            this.m_launcherPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_launcherPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_launcherPanel.Location = new System.Drawing.Point(6, 27);
            this.m_launcherPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_launcherPanel.Name = "m_launcherPanel";
            this.m_launcherPanel.Size = new System.Drawing.Size(708, 419);
            this.m_launcherPanel.TabIndex = 0;
            // 
            // LauncherForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Caption = "GameSynth launcher";
            this.ClientSize = new System.Drawing.Size(720, 453);
            this.Controls.Add(this.m_launcherPanel);
            this.DrawSpecialIcon = false;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LauncherForm";
            this.Padding = new System.Windows.Forms.Padding(6, 27, 6, 3);
            this.Text = "GameSynth Launcher";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
