namespace GameSynth
{
    partial class RandomRangeDetailSettingForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RandomRangeDetailSettingForm));
            this.m_lblExplain = new System.Windows.Forms.Label();
            this.m_btnCancel = new GameSynth.Controls.GameSynthButton();
            this.m_btnOk = new GameSynth.Controls.GameSynthButton();
            this.m_nudTempRandomValue = new GameSynth.Controls.GameSynthNumericUpDownV2();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudTempRandomValue)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblExplain
            // 
            this.m_lblExplain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblExplain.Location = new System.Drawing.Point(10, 10);
            this.m_lblExplain.Name = "m_lblExplain";
            this.m_lblExplain.Size = new System.Drawing.Size(188, 16);
            this.m_lblExplain.TabIndex = 0;
            this.m_lblExplain.Text = "Random range";
            this.m_lblExplain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnCancel.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnCancel.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeDisabledImage")));
            this.m_btnCancel.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeHotImage")));
            this.m_btnCancel.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeNomalImage")));
            this.m_btnCancel.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForePressedImage")));
            this.m_btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.Image")));
            this.m_btnCancel.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(133, 64);
            this.m_btnCancel.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(65, 19);
            this.m_btnCancel.TabIndex = 3;
            this.m_btnCancel.Text = "gameSynthButton1";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // m_btnOk
            // 
            this.m_btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOk.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnOk.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnOk.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeDisabledImage")));
            this.m_btnOk.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeHotImage")));
            this.m_btnOk.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeNomalImage")));
            this.m_btnOk.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForePressedImage")));
            this.m_btnOk.Image = ((System.Drawing.Image)(resources.GetObject("m_btnOk.Image")));
            this.m_btnOk.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Ok;
            this.m_btnOk.Location = new System.Drawing.Point(62, 64);
            this.m_btnOk.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(65, 19);
            this.m_btnOk.TabIndex = 2;
            this.m_btnOk.Text = "gameSynthButton1";
            this.m_btnOk.UseVisualStyleBackColor = true;
            // 
            // m_nudTempRandomValue
            // 
            this.m_nudTempRandomValue.BackColor = System.Drawing.Color.FromArgb(152, 152, 157);
            this.m_nudTempRandomValue.BorderInner = System.Drawing.Color.FromArgb(152, 152, 157);
            this.m_nudTempRandomValue.BorderOuter = System.Drawing.Color.FromArgb(43, 43, 43);
            this.m_nudTempRandomValue.ButtonBackgroundGradientEnd = System.Drawing.Color.FromArgb(93, 93, 100);
            this.m_nudTempRandomValue.ButtonBackgroundGradientStart = System.Drawing.Color.FromArgb(109, 109, 116);
            this.m_nudTempRandomValue.ButtonTriangleGradientStart = System.Drawing.Color.FromArgb(201, 201, 204);
            this.m_nudTempRandomValue.ButtonTriangleGradietnEnd = System.Drawing.Color.FromArgb(223, 223, 225);
            this.m_nudTempRandomValue.DecimalPlaces = 2;
            this.m_nudTempRandomValue.Increment = 0.01m;
            this.m_nudTempRandomValue.Location = new System.Drawing.Point(13, 29);
            this.m_nudTempRandomValue.Maximum = 0.5m;
            this.m_nudTempRandomValue.Name = "m_nudTempRandomValue";
            this.m_nudTempRandomValue.Size = new System.Drawing.Size(90, 22);
            this.m_nudTempRandomValue.TabIndex = 1;
            this.m_nudTempRandomValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // RandomRangeDetailSettingForm
            // 
            this.AcceptButton = this.m_btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(207, 92);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_nudTempRandomValue);
            this.Controls.Add(this.m_lblExplain);
            this.DrawCaption = false;
            this.DrawIconBackground = false;
            this.DrawSpecialIcon = false;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RandomRangeDetailSettingForm";
            this.Padding = new System.Windows.Forms.Padding(6);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "RandomRangeDetailSettingForm";
            ((System.ComponentModel.ISupportInitialize)(this.m_nudTempRandomValue)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label m_lblExplain;
        private GameSynth.Controls.GameSynthNumericUpDownV2 m_nudTempRandomValue;
        private GameSynth.Controls.GameSynthButton m_btnOk;
        private GameSynth.Controls.GameSynthButton m_btnCancel;
    }
}
