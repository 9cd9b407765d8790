namespace DSP_Motion
{
	partial class MixControl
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MixControl));
			this.m_btnCancel = new DSP_Motion.MOButton();
			this.m_btnOk = new DSP_Motion.MOButton();
			this.SuspendLayout();
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FocusedRectangleColor = System.Drawing.Color.White;
			this.m_btnCancel.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
			this.m_btnCancel.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeDisabledImage")));
			this.m_btnCancel.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeHotImage")));
			this.m_btnCancel.ForeNormalImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeNormalImage")));
			this.m_btnCancel.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForePressedImage")));
			this.m_btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.Image")));
			this.m_btnCancel.Kind = DSP_Motion.MOButton.ButtonKind.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(494, 265);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(93, 23);
			this.m_btnCancel.TabIndex = 34;
			this.m_btnCancel.Text = "Cancel";
			this.m_btnCancel.UseVisualStyleBackColor = true;
			this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
			// 
			// m_btnOk
			// 
			this.m_btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOk.FocusedRectangleColor = System.Drawing.Color.White;
			this.m_btnOk.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
			this.m_btnOk.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeDisabledImage")));
			this.m_btnOk.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeHotImage")));
			this.m_btnOk.ForeNormalImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeNormalImage")));
			this.m_btnOk.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForePressedImage")));
			this.m_btnOk.Image = ((System.Drawing.Image)(resources.GetObject("m_btnOk.Image")));
			this.m_btnOk.Kind = DSP_Motion.MOButton.ButtonKind.OK;
			this.m_btnOk.Location = new System.Drawing.Point(396, 265);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(93, 23);
			this.m_btnOk.TabIndex = 33;
			this.m_btnOk.Text = "OK";
			this.m_btnOk.UseVisualStyleBackColor = true;
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOK_Click);
			// 
			// MixControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.m_btnOk);
			this.Name = "MixControl";
			this.Size = new System.Drawing.Size(600, 300);
			this.Load += new System.EventHandler(this.MixControl_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.MixControl_Paint);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MixControl_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MixControl_MouseMove);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MixControl_MouseUp);
			this.ResumeLayout(false);
		}

		private MOButton m_btnCancel;
		private MOButton m_btnOk;
	}
}
