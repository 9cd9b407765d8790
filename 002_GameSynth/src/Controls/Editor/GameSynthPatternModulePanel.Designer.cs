namespace GameSynth.Controls.Editor
{
    partial class GameSynthPatternModulePanel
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
            this.m_lblName = new System.Windows.Forms.Label();
            this.m_pnlPattern = new GameSynth.Controls.GameSynthDoubleBufferedPanel();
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
            // m_pnlPattern
            // 
            this.m_pnlPattern.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlPattern.Location = new System.Drawing.Point(0, 15);
            this.m_pnlPattern.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.m_pnlPattern.Name = "m_pnlPattern";
            this.m_pnlPattern.Size = new System.Drawing.Size(150, 135);
            this.m_pnlPattern.TabIndex = 1;
            // 
            // GameSynthPatternModulePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_pnlPattern);
            this.Controls.Add(this.m_lblName);
            this.DoubleBuffered = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "GameSynthPatternModulePanel";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label m_lblName;
        private Controls.GameSynthDoubleBufferedPanel m_pnlPattern;

    }
}
