namespace GameSynth.Controls.Mixing
{
    partial class MixerBusPanel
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lblBusName = new System.Windows.Forms.Label();
            this.m_lpContents = new GameSynth.Controls.Editor.HelperControl.DoubleBufferedTableLayout();
            this.m_listEffects = new GameSynth.Controls.Mixing.MixerEffectsPanel();
            this.m_listSends = new GameSynth.Controls.Mixing.MixerSendsPanel();
            this.m_pnlLevelSlider = new GameSynthDoubleBufferedPanel();
            this.m_lpContents.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_lblBusName
            // 
            this.m_lblBusName.AutoEllipsis = true;
            this.m_lblBusName.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_lblBusName.Location = new System.Drawing.Point(0, 0);
            this.m_lblBusName.Name = "m_lblBusName";
            this.m_lblBusName.Size = new System.Drawing.Size(100, 14);
            this.m_lblBusName.TabIndex = 0;
            this.m_lblBusName.Text = "BusName";
            this.m_lblBusName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_lpContents
            // 
            this.m_lpContents.ColumnCount = 1;
            this.m_lpContents.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_lpContents.Controls.Add(this.m_listEffects, 0, 0);
            this.m_lpContents.Controls.Add(this.m_listSends, 0, 1);
            this.m_lpContents.Controls.Add(this.m_pnlLevelSlider, 0, 2);
            this.m_lpContents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lpContents.Location = new System.Drawing.Point(0, 14);
            this.m_lpContents.Name = "m_lpContents";
            this.m_lpContents.RowCount = 3;
            this.m_lpContents.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_lpContents.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_lpContents.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 193F));
            this.m_lpContents.Size = new System.Drawing.Size(100, 486);
            this.m_lpContents.TabIndex = 1;
            // 
            // m_listEffects
            // 
            this.m_listEffects.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(72)))), ((int)(((byte)(75)))), ((int)(((byte)(78)))));
            this.m_listEffects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_listEffects.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_listEffects.ForeColor = System.Drawing.Color.White;
            this.m_listEffects.Location = new System.Drawing.Point(0, 0);
            this.m_listEffects.Margin = new System.Windows.Forms.Padding(0);
            this.m_listEffects.Name = "m_listEffects";
            this.m_listEffects.Size = new System.Drawing.Size(100, 146);
            this.m_listEffects.TabIndex = 0;
            this.m_listEffects.Title = "Effects";
            // 
            // m_listSends
            // 
            this.m_listSends.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(72)))), ((int)(((byte)(75)))), ((int)(((byte)(78)))));
            this.m_listSends.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_listSends.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_listSends.ForeColor = System.Drawing.Color.White;
            this.m_listSends.Location = new System.Drawing.Point(0, 146);
            this.m_listSends.Margin = new System.Windows.Forms.Padding(0);
            this.m_listSends.Name = "m_listSends";
            this.m_listSends.Size = new System.Drawing.Size(100, 146);
            this.m_listSends.TabIndex = 1;
            this.m_listSends.Title = "Sends";
            // 
            // m_pnlLevelSlider
            // 
            this.m_pnlLevelSlider.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlLevelSlider.Location = new System.Drawing.Point(0, 292);
            this.m_pnlLevelSlider.Margin = new System.Windows.Forms.Padding(0);
            this.m_pnlLevelSlider.Name = "m_pnlLevelSlider";
            this.m_pnlLevelSlider.Size = new System.Drawing.Size(100, 194);
            this.m_pnlLevelSlider.TabIndex = 2;
            // 
            // MixerBusPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(72)))), ((int)(((byte)(75)))), ((int)(((byte)(78)))));
            this.Controls.Add(this.m_lpContents);
            this.Controls.Add(this.m_lblBusName);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.MaximumSize = new System.Drawing.Size(100, 5000);
            this.MinimumSize = new System.Drawing.Size(100, 10);
            this.Name = "MixerBusPanel";
            this.Size = new System.Drawing.Size(100, 500);
            this.m_lpContents.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label m_lblBusName;
        private Editor.HelperControl.DoubleBufferedTableLayout m_lpContents;
        private MixerEffectsPanel m_listEffects;
        private MixerSendsPanel m_listSends;
        private GameSynthDoubleBufferedPanel m_pnlLevelSlider;
    }
}
