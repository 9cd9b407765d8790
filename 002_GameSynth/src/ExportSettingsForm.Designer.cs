namespace GameSynth
{
    partial class ExportSettingsForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportSettingsForm));
            this.m_pnlParent = new GameSynth.Controls.GameSynthDoubleBufferedPanel();
            this.SuspendLayout();
            // 
            // m_pnlParent
            // 
            this.m_pnlParent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlParent.Location = new System.Drawing.Point(103, 6);
            this.m_pnlParent.Name = "m_pnlParent";
            this.m_pnlParent.Size = new System.Drawing.Size(637, 527);
            this.m_pnlParent.TabIndex = 0;
            // 
            // ExportSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Caption = "Exporting";
            this.ClientSize = new System.Drawing.Size(746, 539);
            this.Controls.Add(this.m_pnlParent);
            this.DrawCaption = false;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ExportSettingsForm";
            this.Padding = new System.Windows.Forms.Padding(103, 6, 6, 6);
            this.SpecialIconImage = global::GameSynth.Properties.Resources.GS_WI_Export;
            this.Text = "Exporting";
            this.ResumeLayout(false);
        }

        private GameSynth.Controls.GameSynthDoubleBufferedPanel m_pnlParent;
    }
}
