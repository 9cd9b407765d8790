namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper
{
	partial class VoiceFXEffectPanelBase
	{
		/// <summary>
		/// 設計工具所需的變數。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 清除任何使用中的資源。
		/// </summary>
		/// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region 元件設計工具產生的程式碼

		/// <summary> 
		/// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{
			m_pnlInnerContents = new GameSynthDoubleBufferedPanel();
			m_chkPower = new VoiceFXPowerButton();
			m_picIcon = new System.Windows.Forms.PictureBox();
			m_lblTitle = new System.Windows.Forms.Label();
			m_pnlInnerContents.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(m_picIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// m_pnlInnerContents
			// 
			m_pnlInnerContents.AutoSize = true;
			m_pnlInnerContents.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			m_pnlInnerContents.Controls.Add(m_chkPower);
			m_pnlInnerContents.Controls.Add(m_picIcon);
			m_pnlInnerContents.Controls.Add(m_lblTitle);
			m_pnlInnerContents.Dock = System.Windows.Forms.DockStyle.Fill;
			m_pnlInnerContents.Location = new System.Drawing.Point(21, 1);
			m_pnlInnerContents.Name = "m_pnlInnerContents";
			m_pnlInnerContents.Size = new System.Drawing.Size(648, 31);
			m_pnlInnerContents.TabIndex = 0;
			// 
			// m_chkPower
			// 
			m_chkPower.Appearance = System.Windows.Forms.Appearance.Button;
			m_chkPower.AutoSize = true;
			m_chkPower.Location = new System.Drawing.Point(3, 3);
			m_chkPower.MaximumSize = new System.Drawing.Size(25, 25);
			m_chkPower.MinimumSize = new System.Drawing.Size(25, 25);
			m_chkPower.Name = "m_chkPower";
			m_chkPower.Size = new System.Drawing.Size(25, 25);
			m_chkPower.TabIndex = 0;
			m_chkPower.Text = "voiceFXPowerButton1";
			m_chkPower.UseVisualStyleBackColor = true;
			// 
			// m_picIcon
			// 
			m_picIcon.Location = new System.Drawing.Point(34, 3);
			m_picIcon.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			m_picIcon.Name = "m_picIcon";
			m_picIcon.Size = new System.Drawing.Size(19, 25);
			m_picIcon.TabIndex = 4;
			m_picIcon.TabStop = false;
			// 
			// m_lblTitle
			// 
			m_lblTitle.Location = new System.Drawing.Point(53, 3);
			m_lblTitle.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			m_lblTitle.Name = "m_lblTitle";
			m_lblTitle.Size = new System.Drawing.Size(481, 25);
			m_lblTitle.TabIndex = 1;
			m_lblTitle.Text = "Title";
			m_lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// VoiceFXEffectPanelBase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(72)))), ((int)(((byte)(75)))), ((int)(((byte)(78)))));
			this.Controls.Add(m_pnlInnerContents);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ForeColor = System.Drawing.Color.White;
			this.Margin = new System.Windows.Forms.Padding(3, 3, 3, 12);
			this.MaximumSize = new System.Drawing.Size(670, 1000);
			this.MinimumSize = new System.Drawing.Size(670, 33);
			this.Name = "VoiceFXEffectPanelBase";
			this.Padding = new System.Windows.Forms.Padding(21, 1, 1, 1);
			this.Size = new System.Drawing.Size(670, 33);
			m_pnlInnerContents.ResumeLayout(false);
			m_pnlInnerContents.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(m_picIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label m_lblTitle;
		private System.Windows.Forms.PictureBox m_picIcon;
		private VoiceFXPowerButton m_chkPower;
		protected GameSynthDoubleBufferedPanel m_pnlInnerContents;
	}
}
