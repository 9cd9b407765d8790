namespace GameSynth.Controls.Editor.HelperControl.EnginesHelper
{
    partial class EnginesMixerSlider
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
            this.m_lblTitle = new System.Windows.Forms.Label();
            this.m_nudValue = new GameSynth.Controls.GameSynthNumericUpDownV2();
            this.m_pnlSlider = new GameSynth.Controls.GameSynthDoubleBufferedPanel();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudValue)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblTitle
            // 
            this.m_lblTitle.AutoEllipsis = true;
            this.m_lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_lblTitle.Location = new System.Drawing.Point(0, 0);
            this.m_lblTitle.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.m_lblTitle.Name = "m_lblTitle";
            this.m_lblTitle.Size = new System.Drawing.Size(55, 28);
            this.m_lblTitle.TabIndex = 0;
            this.m_lblTitle.Text = "TestTest\r\nTest";
            this.m_lblTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // m_nudValue
            // 
            this.m_nudValue.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
            this.m_nudValue.BorderInner = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
            this.m_nudValue.BorderOuter = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.m_nudValue.ButtonBackgroundGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(93)))), ((int)(((byte)(93)))), ((int)(((byte)(100)))));
            this.m_nudValue.ButtonBackgroundGradientStart = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(116)))));
            this.m_nudValue.ButtonTriangleGradientStart = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(204)))));
            this.m_nudValue.ButtonTriangleGradietnEnd = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(223)))), ((int)(((byte)(225)))));
            this.m_nudValue.DecimalPlaces = 2;
            this.m_nudValue.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_nudValue.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.m_nudValue.Location = new System.Drawing.Point(0, 268);
            this.m_nudValue.Maximum = new decimal(new int[] {
            12,
            0,
            0,
            0});
            this.m_nudValue.Minimum = new decimal(new int[] {
            96,
            0,
            0,
            -2147483648});
            this.m_nudValue.Name = "m_nudValue";
            this.m_nudValue.Size = new System.Drawing.Size(55, 22);
            this.m_nudValue.TabIndex = 2;
            this.m_nudValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // m_pnlSlider
            // 
            this.m_pnlSlider.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlSlider.Location = new System.Drawing.Point(0, 31);
            this.m_pnlSlider.Margin = new System.Windows.Forms.Padding(0);
            this.m_pnlSlider.Name = "m_pnlSlider";
            this.m_pnlSlider.Size = new System.Drawing.Size(55, 234);
            this.m_pnlSlider.TabIndex = 1;
            // 
            // EnginesMixerSlider
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_nudValue);
            this.Controls.Add(this.m_pnlSlider);
            this.Controls.Add(this.m_lblTitle);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.Margin = new System.Windows.Forms.Padding(1, 3, 1, 3);
            this.MaximumSize = new System.Drawing.Size(55, 10000);
            this.MinimumSize = new System.Drawing.Size(55, 150);
            this.Name = "EnginesMixerSlider";
            this.Size = new System.Drawing.Size(55, 290);
            ((System.ComponentModel.ISupportInitialize)(this.m_nudValue)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label m_lblTitle;
        private GameSynthDoubleBufferedPanel m_pnlSlider;
        private GameSynthNumericUpDownV2 m_nudValue;
    }
}
