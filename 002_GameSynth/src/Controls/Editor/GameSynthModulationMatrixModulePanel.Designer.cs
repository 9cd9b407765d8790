namespace GameSynth.Controls.Editor
{
    partial class GameSynthModulationMatrixModulePanel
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
            this.m_lblName = new System.Windows.Forms.Label();
            this.m_pnlTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.SuspendLayout();
            // 
            // m_lblName
            // 
            this.m_lblName.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_lblName.Location = new System.Drawing.Point(0, 0);
            this.m_lblName.Margin = new System.Windows.Forms.Padding(0);
            this.m_lblName.Name = "m_lblName";
            this.m_lblName.Size = new System.Drawing.Size(150, 14);
            this.m_lblName.TabIndex = 0;
            this.m_lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_pnlTableLayout
            // 
            this.m_pnlTableLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlTableLayout.ColumnCount = 1;
            this.m_pnlTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_pnlTableLayout.Location = new System.Drawing.Point(0, 15);
            this.m_pnlTableLayout.Margin = new System.Windows.Forms.Padding(3, 1, 3, 0);
            this.m_pnlTableLayout.Name = "m_pnlTableLayout";
            this.m_pnlTableLayout.RowCount = 1;
            this.m_pnlTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_pnlTableLayout.Size = new System.Drawing.Size(150, 135);
            this.m_pnlTableLayout.TabIndex = 1;
            // 
            // GameSynthModulationMatrixModulePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_pnlTableLayout);
            this.Controls.Add(this.m_lblName);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "GameSynthModulationMatrixModulePanel";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label m_lblName;
        private System.Windows.Forms.TableLayoutPanel m_pnlTableLayout;
    }
}
