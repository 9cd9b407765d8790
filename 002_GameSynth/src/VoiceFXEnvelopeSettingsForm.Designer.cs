namespace GameSynth {
	partial class VoiceFXEnvelopeSettingsForm {
		/// <summary> 
		/// 必要なデザイナー変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region コンポーネント デザイナーで生成されたコード

		/// <summary> 
		/// デザイナー サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディターで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GameSynth.VoiceFXEnvelopeSettingsForm));
			this.m_pnlEnvelope = new GameSynth.Controls.GameSynthDoubleBufferedPanel();
			this.m_pnlUtiltyButtons = new GameSynth.Controls.Editor.GraphUtilityPanel();
			this.m_btnOk = new GameSynth.Controls.GameSynthButton();
			this.SuspendLayout();
			// 
			// m_pnlEnvelope
			// 
			this.m_pnlEnvelope.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(47)))), ((int)(((byte)(56)))));
			this.m_pnlEnvelope.Location = new System.Drawing.Point(23, 43);
			this.m_pnlEnvelope.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
			this.m_pnlEnvelope.Name = "m_pnlEnvelope";
			this.m_pnlEnvelope.Size = new System.Drawing.Size(403, 187);
			this.m_pnlEnvelope.TabIndex = 0;
			// 
			// m_pnlUtiltyButtons
			// 
			this.m_pnlUtiltyButtons.AutoSize = true;
			this.m_pnlUtiltyButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.m_pnlUtiltyButtons.ButtonAlign = true;
			this.m_pnlUtiltyButtons.ButtonBand = true;
			this.m_pnlUtiltyButtons.ButtonClear = true;
			this.m_pnlUtiltyButtons.ButtonDown = true;
			this.m_pnlUtiltyButtons.ButtonFlipX = true;
			this.m_pnlUtiltyButtons.ButtonFlipY = true;
			this.m_pnlUtiltyButtons.ButtonLeft = true;
			this.m_pnlUtiltyButtons.ButtonLoad = true;
			this.m_pnlUtiltyButtons.ButtonMinus = false;
			this.m_pnlUtiltyButtons.ButtonPlay = false;
			this.m_pnlUtiltyButtons.ButtonPlus = false;
			this.m_pnlUtiltyButtons.ButtonRandom = true;
			this.m_pnlUtiltyButtons.ButtonRight = true;
			this.m_pnlUtiltyButtons.ButtonSave = true;
			this.m_pnlUtiltyButtons.ButtonUp = true;
			this.m_pnlUtiltyButtons.Location = new System.Drawing.Point(23, 230);
			this.m_pnlUtiltyButtons.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.m_pnlUtiltyButtons.Name = "m_pnlUtiltyButtons";
			this.m_pnlUtiltyButtons.Size = new System.Drawing.Size(336, 32);
			this.m_pnlUtiltyButtons.TabIndex = 1;
			// 
			// m_btnOk
			// 
			this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOk.FocusedRectangleColor = System.Drawing.Color.White;
			this.m_btnOk.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
			this.m_btnOk.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeDisabledImage")));
			this.m_btnOk.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeHotImage")));
			this.m_btnOk.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeNomalImage")));
			this.m_btnOk.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForePressedImage")));
			this.m_btnOk.Image = ((System.Drawing.Image)(resources.GetObject("m_btnOk.Image")));
			this.m_btnOk.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Close;
			this.m_btnOk.Location = new System.Drawing.Point(361, 283);
			this.m_btnOk.Margin = new System.Windows.Forms.Padding(3, 21, 3, 3);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(65, 19);
			this.m_btnOk.TabIndex = 2;
			this.m_btnOk.Text = "gameSynthButton1";
			this.m_btnOk.UseVisualStyleBackColor = true;
			// 
			// VoiceFXEnvelopeSettingsForm
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.m_btnOk;
			this.ClientSize = new System.Drawing.Size(449, 314);
			this.Controls.Add(this.m_btnOk);
			this.Controls.Add(this.m_pnlUtiltyButtons);
			this.Controls.Add(this.m_pnlEnvelope);
			this.DrawCaption = false;
			this.DrawIconBackground = false;
			this.DrawSpecialIcon = false;
			this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ForeColor = System.Drawing.Color.White;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "VoiceFXEnvelopeSettingsForm";
			this.Padding = new System.Windows.Forms.Padding(20, 40, 20, 9);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "VoiceFXEnvelopeSettingsForm";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private GameSynth.Controls.GameSynthDoubleBufferedPanel m_pnlEnvelope;
		private GameSynth.Controls.Editor.GraphUtilityPanel m_pnlUtiltyButtons;
		private GameSynth.Controls.GameSynthButton m_btnOk;
	}
}
