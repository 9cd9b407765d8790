namespace GameSynth.Controls.Editor.HelperControl.WhooshHelper
{
    partial class WhooshDeflectorsSampleEditPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WhooshDeflectorsSampleEditPanel));
            this.m_chkReverse = new GameSynthCheckBox();
            this.m_chkLoop = new GameSynthCheckBox();
            this.m_selectorDeflectorsWaveFile = new WhooshEditorWaveFileSelector();
            this.m_spectralDisplay = new SpectralDisplay();
            this.m_chkPitched = new GameSynthCheckBox();
            this.SuspendLayout();
            // 
            // m_chkReverse
            // 
            this.m_chkReverse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_chkReverse.AutoSize = true;
            this.m_chkReverse.DrawFocusedRectangle = true;
            this.m_chkReverse.DrawText = true;
            this.m_chkReverse.FitImage = false;
            this.m_chkReverse.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_chkReverse.ForeCheckedHot = ((System.Drawing.Image)(resources.GetObject("m_chkReverse.ForeCheckedHot")));
            this.m_chkReverse.ForeCheckedNormal = ((System.Drawing.Image)(resources.GetObject("m_chkReverse.ForeCheckedNormal")));
            this.m_chkReverse.ForeCheckedPressed = ((System.Drawing.Image)(resources.GetObject("m_chkReverse.ForeCheckedPressed")));
            this.m_chkReverse.ForeDisabled = ((System.Drawing.Image)(resources.GetObject("m_chkReverse.ForeDisabled")));
            this.m_chkReverse.ForeUncheckedHot = ((System.Drawing.Image)(resources.GetObject("m_chkReverse.ForeUncheckedHot")));
            this.m_chkReverse.ForeUncheckedNormal = ((System.Drawing.Image)(resources.GetObject("m_chkReverse.ForeUncheckedNormal")));
            this.m_chkReverse.ForeUncheckedPressed = ((System.Drawing.Image)(resources.GetObject("m_chkReverse.ForeUncheckedPressed")));
            this.m_chkReverse.Image = ((System.Drawing.Image)(resources.GetObject("m_chkReverse.Image")));
            this.m_chkReverse.Location = new System.Drawing.Point(216, 169);
            this.m_chkReverse.Margin = new System.Windows.Forms.Padding(3, 5, 0, 9);
            this.m_chkReverse.Name = "m_chkReverse";
            this.m_chkReverse.Size = new System.Drawing.Size(69, 20);
            this.m_chkReverse.TabIndex = 3;
            this.m_chkReverse.Text = "Reverse";
            this.m_chkReverse.UseVisualStyleBackColor = true;
            // 
            // m_chkLoop
            // 
            this.m_chkLoop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_chkLoop.AutoSize = true;
            this.m_chkLoop.DrawFocusedRectangle = true;
            this.m_chkLoop.DrawText = true;
            this.m_chkLoop.FitImage = false;
            this.m_chkLoop.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_chkLoop.ForeCheckedHot = ((System.Drawing.Image)(resources.GetObject("m_chkLoop.ForeCheckedHot")));
            this.m_chkLoop.ForeCheckedNormal = ((System.Drawing.Image)(resources.GetObject("m_chkLoop.ForeCheckedNormal")));
            this.m_chkLoop.ForeCheckedPressed = ((System.Drawing.Image)(resources.GetObject("m_chkLoop.ForeCheckedPressed")));
            this.m_chkLoop.ForeDisabled = ((System.Drawing.Image)(resources.GetObject("m_chkLoop.ForeDisabled")));
            this.m_chkLoop.ForeUncheckedHot = ((System.Drawing.Image)(resources.GetObject("m_chkLoop.ForeUncheckedHot")));
            this.m_chkLoop.ForeUncheckedNormal = ((System.Drawing.Image)(resources.GetObject("m_chkLoop.ForeUncheckedNormal")));
            this.m_chkLoop.ForeUncheckedPressed = ((System.Drawing.Image)(resources.GetObject("m_chkLoop.ForeUncheckedPressed")));
            this.m_chkLoop.Image = ((System.Drawing.Image)(resources.GetObject("m_chkLoop.Image")));
            this.m_chkLoop.Location = new System.Drawing.Point(158, 169);
            this.m_chkLoop.Margin = new System.Windows.Forms.Padding(3, 5, 3, 9);
            this.m_chkLoop.Name = "m_chkLoop";
            this.m_chkLoop.Size = new System.Drawing.Size(52, 20);
            this.m_chkLoop.TabIndex = 2;
            this.m_chkLoop.Text = "Loop";
            this.m_chkLoop.UseVisualStyleBackColor = true;
            // 
            // m_selectorDeflectorsWaveFile
            // 
            this.m_selectorDeflectorsWaveFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_selectorDeflectorsWaveFile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_selectorDeflectorsWaveFile.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_selectorDeflectorsWaveFile.Location = new System.Drawing.Point(0, 169);
            this.m_selectorDeflectorsWaveFile.Margin = new System.Windows.Forms.Padding(0, 5, 3, 9);
            this.m_selectorDeflectorsWaveFile.MaximumSize = new System.Drawing.Size(1000, 20);
            this.m_selectorDeflectorsWaveFile.MinimumSize = new System.Drawing.Size(0, 20);
            this.m_selectorDeflectorsWaveFile.Name = "m_selectorDeflectorsWaveFile";
            this.m_selectorDeflectorsWaveFile.Size = new System.Drawing.Size(152, 20);
            this.m_selectorDeflectorsWaveFile.TabIndex = 1;
            this.m_selectorDeflectorsWaveFile.WaveFilePath = "";
            // 
            // m_spectralDisplay
            // 
            this.m_spectralDisplay.AllowDrop = true;
            this.m_spectralDisplay.AlphaValue = 128;
            this.m_spectralDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_spectralDisplay.BackColor = System.Drawing.Color.Black;
            this.m_spectralDisplay.FillColor = System.Drawing.Color.Cyan;
            this.m_spectralDisplay.GridHorizontalLineCount = ((uint)(1u));
            this.m_spectralDisplay.GridVerticalLineCount = ((uint)(1u));
            this.m_spectralDisplay.Location = new System.Drawing.Point(0, 0);
            this.m_spectralDisplay.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.m_spectralDisplay.Name = "m_spectralDisplay";
            this.m_spectralDisplay.Size = new System.Drawing.Size(357, 160);
            this.m_spectralDisplay.TabIndex = 0;
            // 
            // m_chkPitched
            // 
            this.m_chkPitched.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_chkPitched.AutoSize = true;
            this.m_chkPitched.DrawFocusedRectangle = true;
            this.m_chkPitched.DrawText = true;
            this.m_chkPitched.FitImage = false;
            this.m_chkPitched.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_chkPitched.ForeCheckedHot = ((System.Drawing.Image)(resources.GetObject("m_chkPitched.ForeCheckedHot")));
            this.m_chkPitched.ForeCheckedNormal = ((System.Drawing.Image)(resources.GetObject("m_chkPitched.ForeCheckedNormal")));
            this.m_chkPitched.ForeCheckedPressed = ((System.Drawing.Image)(resources.GetObject("m_chkPitched.ForeCheckedPressed")));
            this.m_chkPitched.ForeDisabled = ((System.Drawing.Image)(resources.GetObject("m_chkPitched.ForeDisabled")));
            this.m_chkPitched.ForeUncheckedHot = ((System.Drawing.Image)(resources.GetObject("m_chkPitched.ForeUncheckedHot")));
            this.m_chkPitched.ForeUncheckedNormal = ((System.Drawing.Image)(resources.GetObject("m_chkPitched.ForeUncheckedNormal")));
            this.m_chkPitched.ForeUncheckedPressed = ((System.Drawing.Image)(resources.GetObject("m_chkPitched.ForeUncheckedPressed")));
            this.m_chkPitched.Image = ((System.Drawing.Image)(resources.GetObject("m_chkPitched.Image")));
            this.m_chkPitched.Location = new System.Drawing.Point(291, 169);
            this.m_chkPitched.Margin = new System.Windows.Forms.Padding(3, 5, 0, 9);
            this.m_chkPitched.Name = "m_chkPitched";
            this.m_chkPitched.Size = new System.Drawing.Size(66, 20);
            this.m_chkPitched.TabIndex = 4;
            this.m_chkPitched.Text = "Pitched";
            this.m_chkPitched.UseVisualStyleBackColor = true;
            // 
            // WhooshDeflectorsSampleEditPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_chkPitched);
            this.Controls.Add(this.m_chkReverse);
            this.Controls.Add(this.m_chkLoop);
            this.Controls.Add(this.m_selectorDeflectorsWaveFile);
            this.Controls.Add(this.m_spectralDisplay);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "WhooshDeflectorsSampleEditPanel";
            this.Size = new System.Drawing.Size(357, 198);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private SpectralDisplay m_spectralDisplay;
        private WhooshEditorWaveFileSelector m_selectorDeflectorsWaveFile;
        private GameSynthCheckBox m_chkLoop;
        private GameSynthCheckBox m_chkReverse;
        private GameSynthCheckBox m_chkPitched;
    }
}
