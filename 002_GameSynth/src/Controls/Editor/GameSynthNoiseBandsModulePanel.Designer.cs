namespace GameSynth.Controls.Editor
{
    partial class GameSynthNoiseBandsModulePanel
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            GameSynth.Controls.SpectralPanel.MultiSelectionRectangleVisualSettings multiSelectionRectangleVisualSettings1 = new GameSynth.Controls.SpectralPanel.MultiSelectionRectangleVisualSettings();
            GameSynth.Controls.SpectralPanel.PeakVisualSettings peakVisualSettings1 = new GameSynth.Controls.SpectralPanel.PeakVisualSettings();
            this.m_lblName = new System.Windows.Forms.Label();
            this.m_pnlView = new GameSynth.Controls.SpectralPanel();
            this.SuspendLayout();
            // 
            // m_lblName
            // 
            this.m_lblName.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_lblName.Location = new System.Drawing.Point(0, 0);
            this.m_lblName.Margin = new System.Windows.Forms.Padding(0);
            this.m_lblName.Name = "m_lblName";
            this.m_lblName.Size = new System.Drawing.Size(130, 14);
            this.m_lblName.TabIndex = 0;
            this.m_lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_pnlView
            // 
            this.m_pnlView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlView.CurrentExclusionDrawMode = GameSynth.Controls.SpectralPanel.MaximumPeakExclusionDrawMode.Gray;
            this.m_pnlView.CurrentExclusionMode = GameSynth.Controls.SpectralPanel.MaximumPeakExclusionMode.LowestOne;
            this.m_pnlView.Cursor = System.Windows.Forms.Cursors.Hand;
            this.m_pnlView.FrameColor = System.Drawing.Color.Black;
            this.m_pnlView.GridHorizontalLineCount = ((uint)(0u));
            this.m_pnlView.GridVerticalLineCount = ((uint)(0u));
            this.m_pnlView.InitialPeakDegreeAngle = 0F;
            this.m_pnlView.Location = new System.Drawing.Point(0, 15);
            this.m_pnlView.Margin = new System.Windows.Forms.Padding(3, 1, 3, 0);
            this.m_pnlView.MaximumPeakCount = ((uint)(8u));
            this.m_pnlView.MaximumPeakDegreeAngle = 120F;
            this.m_pnlView.MinimumPeakDegreeAngle = 0F;
            multiSelectionRectangleVisualSettings1.EdgeColor = System.Drawing.Color.Black;
            multiSelectionRectangleVisualSettings1.EdgeDashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            multiSelectionRectangleVisualSettings1.EdgeWidth = 1F;
            multiSelectionRectangleVisualSettings1.FillAlpha = 128;
            multiSelectionRectangleVisualSettings1.FillColor = System.Drawing.Color.White;
            this.m_pnlView.MultiSelectionRectangleVisual = multiSelectionRectangleVisualSettings1;
            this.m_pnlView.Name = "m_pnlView";
            this.m_pnlView.NoPeakText = "";
            this.m_pnlView.Peaks = new GameSynth.PeakData[0];
            peakVisualSettings1.EdgeWidth = 1F;
            peakVisualSettings1.HotEdgeColor = System.Drawing.Color.Gray;
            peakVisualSettings1.NormalEdgeColor = System.Drawing.Color.Black;
            peakVisualSettings1.Radius = 1F;
            peakVisualSettings1.SelectedEdgeColor = System.Drawing.Color.White;
            this.m_pnlView.PeakVisual = peakVisualSettings1;
            this.m_pnlView.SelectedPeakIndex = uint.MaxValue;
            this.m_pnlView.ShiftXPositionValue = 0.001F;
            this.m_pnlView.ShiftYPositionValue = 0.001F;
            this.m_pnlView.Size = new System.Drawing.Size(130, 100);
            this.m_pnlView.TabIndex = 1;
            // 
            // GameSynthNoiseBandsModulePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_pnlView);
            this.Controls.Add(this.m_lblName);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.MaximumSize = new System.Drawing.Size(1000, 115);
            this.MinimumSize = new System.Drawing.Size(0, 115);
            this.Name = "GameSynthNoiseBandsModulePanel";
            this.Size = new System.Drawing.Size(130, 115);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label m_lblName;
        private Controls.SpectralPanel m_pnlView;

    }
}
