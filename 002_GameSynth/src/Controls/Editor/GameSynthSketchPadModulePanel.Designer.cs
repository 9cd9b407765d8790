namespace GameSynth.Controls.Editor
{
    partial class GameSynthSketchPadModulePanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lblName = new System.Windows.Forms.Label();
            this.m_pnlView = new GameSynthDoubleBufferedPanel();
            this.SuspendLayout();
            // 
            // m_lblName
            // 
            this.m_lblName.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_lblName.Location = new System.Drawing.Point(0, 0);
            this.m_lblName.Margin = new System.Windows.Forms.Padding(0);
            this.m_lblName.Name = "m_lblName";
            this.m_lblName.Size = new System.Drawing.Size(300, 14);
            this.m_lblName.TabIndex = 1;
            this.m_lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_pnlView
            // 
            this.m_pnlView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlView.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_pnlView.Location = new System.Drawing.Point(0, 15);
            this.m_pnlView.Margin = new System.Windows.Forms.Padding(3, 1, 3, 0);
            this.m_pnlView.Name = "m_pnlView";
            this.m_pnlView.Size = new System.Drawing.Size(300, 235);
            this.m_pnlView.TabIndex = 2;
            // 
            // GameSynthSketchPadModulePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_pnlView);
            this.Controls.Add(this.m_lblName);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.MaximumSize = new System.Drawing.Size(1000, 250);
            this.MinimumSize = new System.Drawing.Size(0, 250);
            this.Name = "GameSynthSketchPadModulePanel";
            this.Size = new System.Drawing.Size(300, 250);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label m_lblName;
        private GameSynthDoubleBufferedPanel m_pnlView;
    }
}
