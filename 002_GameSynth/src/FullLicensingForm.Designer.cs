namespace GameSynth
{
    public partial class FullLicensingForm
    {
        /// <summary>
        /// 必要なデザイン変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox m_textBox;
        private GameSynth.Controls.GameSynthButton m_btnOk;
        private GameSynth.Controls.GameSynthButton m_btnCancel;
        private System.Windows.Forms.Label m_lblExplanation;


        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FullLicensingForm));
            this.m_textBox = new System.Windows.Forms.TextBox();
            this.m_btnOk = new GameSynth.Controls.GameSynthButton();
            this.m_btnCancel = new GameSynth.Controls.GameSynthButton();
            this.m_lblExplanation = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_textBox
            // 
            this.m_textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_textBox.Location = new System.Drawing.Point(110, 31);
            this.m_textBox.Name = "m_textBox";
            this.m_textBox.Size = new System.Drawing.Size(355, 15);
            this.m_textBox.TabIndex = 0;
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
            this.m_btnOk.Location = new System.Drawing.Point(329, 72);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(65, 19);
            this.m_btnOk.TabIndex = 1;
            this.m_btnOk.Text = "gameSynthButton1";
            this.m_btnOk.UseVisualStyleBackColor = true;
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
            this.m_btnCancel.Location = new System.Drawing.Point(400, 72);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(65, 19);
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Text = "gameSynthButton1";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // m_lblExplanation
            // 
            this.m_lblExplanation.AutoSize = true;
            this.m_lblExplanation.Location = new System.Drawing.Point(107, 14);
            this.m_lblExplanation.Name = "m_lblExplanation";
            this.m_lblExplanation.Size = new System.Drawing.Size(272, 14);
            this.m_lblExplanation.TabIndex = 3;
            this.m_lblExplanation.Text = "Please type or paste your GameSynth license key";
            // 
            // FullLicensingForm
            // 
            this.AcceptButton = this.m_btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.m_btnCancel;
            this.Caption = "Licensing";
            this.ClientSize = new System.Drawing.Size(474, 100);
            this.Controls.Add(this.m_lblExplanation);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_textBox);
            this.DrawCaption = false;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FullLicensingForm";
            this.Padding = new System.Windows.Forms.Padding(106, 6, 6, 6);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SpecialIconImage = GameSynth.Properties.Resources.GS_WI_Licensing;   
            this.Text = "FullLicensingForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
