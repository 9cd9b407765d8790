namespace GameSynth
{
    partial class ModularModuleParameterForm
    {
        /// <summary>
        /// 必要なデザイナー変数.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします.
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナー サポートに必要なメソッド.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModularModuleParameterForm));
            this.m_btnClose = new GameSynth.Controls.GameSynthButton();
            this.m_pnlParamsPanelContainer = new GameSynth.Controls.GameSynthDoubleBufferedPanel();
            this.SuspendLayout();
            // 
            // m_btnClose
            // 
            this.m_btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnClose.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnClose.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnClose.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForeDisabledImage")));
            this.m_btnClose.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForeHotImage")));
            this.m_btnClose.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForeNomalImage")));
            this.m_btnClose.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForePressedImage")));
            this.m_btnClose.Image = ((System.Drawing.Image)(resources.GetObject("m_btnClose.Image")));
            this.m_btnClose.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Close;
            this.m_btnClose.Location = new System.Drawing.Point(244, 308);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new System.Drawing.Size(65, 19);
            this.m_btnClose.TabIndex = 1;
            this.m_btnClose.Text = "gameSynthButton1";
            this.m_btnClose.UseVisualStyleBackColor = true;
            // 
            // m_pnlParamsPanelContainer
            // 
            this.m_pnlParamsPanelContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlParamsPanelContainer.BackColor = System.Drawing.Color.FromArgb(62, 65, 68);
            this.m_pnlParamsPanelContainer.Location = new System.Drawing.Point(9, 10);
            this.m_pnlParamsPanelContainer.Margin = new System.Windows.Forms.Padding(0);
            this.m_pnlParamsPanelContainer.Name = "m_pnlParamsPanelContainer";
            this.m_pnlParamsPanelContainer.Size = new System.Drawing.Size(300, 292);
            this.m_pnlParamsPanelContainer.TabIndex = 0;
            // 
            // ModularModuleParameterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.m_btnClose;
            this.ClientSize = new System.Drawing.Size(318, 336);
            this.ControlBox = false;
            this.Controls.Add(this.m_pnlParamsPanelContainer);
            this.Controls.Add(this.m_btnClose);
            this.DrawCaption = false;
            this.DrawIconBackground = false;
            this.DrawSpecialIcon = false;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ModularModuleParameterForm";
            this.Padding = new System.Windows.Forms.Padding(6);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ModularModuleParameterForm";
            this.ResumeLayout(false);

        }

        private GameSynth.Controls.GameSynthButton m_btnClose;
        private GameSynth.Controls.GameSynthDoubleBufferedPanel m_pnlParamsPanelContainer;
    }
}
