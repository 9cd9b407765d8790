namespace DSP_SciFi
{
	partial class DurationControl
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
			this.m_lblDurationMessage = new System.Windows.Forms.Label();
			this.m_txtDuration = new System.Windows.Forms.TextBox();
			this.m_lblDurationUnit = new System.Windows.Forms.Label();
			this.m_lblDurationTxt = new System.Windows.Forms.Label();
			this.m_btnOk = new SFButton();
			this.SuspendLayout();
			// 
			// m_lblDurationMessage
			// 
			this.m_lblDurationMessage.AutoSize = true;
			this.m_lblDurationMessage.ForeColor = SFColors.NormalText;
			this.m_lblDurationMessage.Location = new System.Drawing.Point(14, 19);
			this.m_lblDurationMessage.Name = "m_lblDurationMessage";
			this.m_lblDurationMessage.Size = new System.Drawing.Size(16, 13);
			this.m_lblDurationMessage.TabIndex = 1;
			this.m_lblDurationMessage.Text = "---";
			// 
			// m_txtDuration
			// 
			this.m_txtDuration.Location = new System.Drawing.Point(93, 40);
			this.m_txtDuration.Name = "m_txtDuration";
			this.m_txtDuration.Size = new System.Drawing.Size(70, 20);
			this.m_txtDuration.TabIndex = 4;
			// 
			// m_lblDurationUnit
			// 
			this.m_lblDurationUnit.AutoSize = true;
			this.m_lblDurationUnit.ForeColor = SFColors.NormalText;
			this.m_lblDurationUnit.Location = new System.Drawing.Point(169, 44);
			this.m_lblDurationUnit.Name = "m_lblDurationUnit";
			this.m_lblDurationUnit.Size = new System.Drawing.Size(16, 13);
			this.m_lblDurationUnit.TabIndex = 1;
			this.m_lblDurationUnit.Text = "---";
			this.m_lblDurationUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lblDurationTxt
			// 
			this.m_lblDurationTxt.ForeColor = SFColors.NormalText;
			this.m_lblDurationTxt.Location = new System.Drawing.Point(3, 44);
			this.m_lblDurationTxt.Name = "m_lblDurationTxt";
			this.m_lblDurationTxt.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.m_lblDurationTxt.Size = new System.Drawing.Size(84, 13);
			this.m_lblDurationTxt.TabIndex = 1;
			this.m_lblDurationTxt.Text = "---";
			this.m_lblDurationTxt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_btnOk
			// 
			this.m_btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnOk.Kind = SFButton.ButtonKind.OK;
			this.m_btnOk.Location = new System.Drawing.Point(287, 75);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(93, 23);
			this.m_btnOk.TabIndex = 32;
			this.m_btnOk.Text = "OK";
			this.m_btnOk.UseVisualStyleBackColor = true;
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOK_Click);
			// 
			// DurationControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.m_btnOk);
			this.Controls.Add(this.m_txtDuration);
			this.Controls.Add(this.m_lblDurationTxt);
			this.Controls.Add(this.m_lblDurationUnit);
			this.Controls.Add(this.m_lblDurationMessage);
			this.Name = "DurationControl";
			this.Size = new System.Drawing.Size(388, 104);
			this.Load += new System.EventHandler(this.DurationControl_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label m_lblDurationMessage;
		private System.Windows.Forms.TextBox m_txtDuration;
		private System.Windows.Forms.Label m_lblDurationUnit;
		private System.Windows.Forms.Label m_lblDurationTxt;
		private SFButton m_btnOk;
	}
}
