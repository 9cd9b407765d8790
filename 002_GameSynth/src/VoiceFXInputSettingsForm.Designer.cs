namespace GameSynth
{
    partial class VoiceFXInputSettingsForm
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

        #region コンポーネント デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VoiceFXInputSettingsForm));
            this.m_picTitle = new System.Windows.Forms.PictureBox();
            this.m_cmbKinds = new GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.GameSynthVoiceFXComboBoxPanel();
            this.m_sliderNoiseThreshold = new GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.GameSynthVoiceFXSliderPanel();
            this.m_btnClose = new GameSynth.Controls.GameSynthButton();
            this.m_sliderSensitivity = new GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.GameSynthVoiceFXSliderPanel();
            ((System.ComponentModel.ISupportInitialize)(this.m_picTitle)).BeginInit();
            this.SuspendLayout();
            // 
            // m_picTitle
            // 
            this.m_picTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_picTitle.Image = global::GameSynth.Properties.Resources.GS_VoiceFX_Title_Input_AnalysisSettings;
            this.m_picTitle.Location = new System.Drawing.Point(2, 2);
            this.m_picTitle.Name = "m_picTitle";
            this.m_picTitle.Size = new System.Drawing.Size(279, 30);
            this.m_picTitle.TabIndex = 0;
            this.m_picTitle.TabStop = false;
            // 
            // m_cmbKinds
            // 
            this.m_cmbKinds.DropDownHeight = 100;
            this.m_cmbKinds.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_cmbKinds.ForeColor = System.Drawing.Color.White;
            this.m_cmbKinds.Location = new System.Drawing.Point(23, 38);
            this.m_cmbKinds.MinimumSize = new System.Drawing.Size(60, 38);
            this.m_cmbKinds.Name = "m_cmbKinds";
            this.m_cmbKinds.ParameterName = null;
            this.m_cmbKinds.SelectedIndex = -1;
            this.m_cmbKinds.Size = new System.Drawing.Size(238, 38);
            this.m_cmbKinds.TabIndex = 1;
            this.m_cmbKinds.Title = "ParameterName";
            // 
            // m_sliderNoiseThreshold
            // 
            this.m_sliderNoiseThreshold.AssignDestinationAutomationCurveName = "";
            this.m_sliderNoiseThreshold.AutomationCurveButtonVisible = true;
            this.m_sliderNoiseThreshold.DisplayingParameterName = "label1";
            this.m_sliderNoiseThreshold.DrawAutomationCurveRectangle = false;
            this.m_sliderNoiseThreshold.DrawMetaParameterRectangle = false;
            this.m_sliderNoiseThreshold.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_sliderNoiseThreshold.ForeColor = System.Drawing.Color.White;
            this.m_sliderNoiseThreshold.IncrementalValueForRandom = 0.1F;
            this.m_sliderNoiseThreshold.InnerValue = 0F;
            this.m_sliderNoiseThreshold.IsInteger = false;
            this.m_sliderNoiseThreshold.LargeIncrementalValue = 0.5F;
            this.m_sliderNoiseThreshold.Location = new System.Drawing.Point(23, 83);
            this.m_sliderNoiseThreshold.MaximumRandomValue = 1F;
            this.m_sliderNoiseThreshold.MetaParameterButtonVisible = true;
            this.m_sliderNoiseThreshold.ModulationAmount = 0F;
            this.m_sliderNoiseThreshold.ModulationSource = GameSynth.Data.Patches.VoiceFX.VoiceFXParameter.Modulations.None;
            this.m_sliderNoiseThreshold.Name = "m_sliderNoiseThreshold";
            this.m_sliderNoiseThreshold.ParameterInstanceCount = ((uint)(0u));
            this.m_sliderNoiseThreshold.ParameterName = null;
            this.m_sliderNoiseThreshold.ParameterPrefix = null;
            this.m_sliderNoiseThreshold.RandomValue = 0F;
            this.m_sliderNoiseThreshold.Size = new System.Drawing.Size(238, 37);
            this.m_sliderNoiseThreshold.SmallIncrementalValue = 0.1F;
            this.m_sliderNoiseThreshold.TabIndex = 2;
            this.m_sliderNoiseThreshold.TextColor = System.Drawing.Color.White;
            this.m_sliderNoiseThreshold.ThumbImage = ((System.Drawing.Image)(resources.GetObject("m_sliderNoiseThreshold.ThumbImage")));
            this.m_sliderNoiseThreshold.Unit = "";
            this.m_sliderNoiseThreshold.ValueScale = GameSynth.Data.NumberParameter.Scale.Linear;
            // 
            // m_btnClose
            // 
            this.m_btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnClose.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnClose.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnClose.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForeDisabledImage")));
            this.m_btnClose.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForeHotImage")));
            this.m_btnClose.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForeNomalImage")));
            this.m_btnClose.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForePressedImage")));
            this.m_btnClose.Image = ((System.Drawing.Image)(resources.GetObject("m_btnClose.Image")));
            this.m_btnClose.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Close;
            this.m_btnClose.Location = new System.Drawing.Point(196, 187);
            this.m_btnClose.Margin = new System.Windows.Forms.Padding(3, 21, 3, 12);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new System.Drawing.Size(65, 19);
            this.m_btnClose.TabIndex = 4;
            this.m_btnClose.Text = "gameSynthButton1";
            this.m_btnClose.UseVisualStyleBackColor = true;
            // 
            // m_sliderSensitivity
            // 
            this.m_sliderSensitivity.AssignDestinationAutomationCurveName = "";
            this.m_sliderSensitivity.AutomationCurveButtonVisible = true;
            this.m_sliderSensitivity.DisplayingParameterName = "label1";
            this.m_sliderSensitivity.DrawAutomationCurveRectangle = false;
            this.m_sliderSensitivity.DrawMetaParameterRectangle = false;
            this.m_sliderSensitivity.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_sliderSensitivity.ForeColor = System.Drawing.Color.White;
            this.m_sliderSensitivity.IncrementalValueForRandom = 0.1F;
            this.m_sliderSensitivity.InnerValue = 0F;
            this.m_sliderSensitivity.IsInteger = false;
            this.m_sliderSensitivity.LargeIncrementalValue = 0.5F;
            this.m_sliderSensitivity.Location = new System.Drawing.Point(23, 126);
            this.m_sliderSensitivity.MaximumRandomValue = 1F;
            this.m_sliderSensitivity.MetaParameterButtonVisible = true;
            this.m_sliderSensitivity.ModulationAmount = 0F;
            this.m_sliderSensitivity.ModulationSource = GameSynth.Data.Patches.VoiceFX.VoiceFXParameter.Modulations.None;
            this.m_sliderSensitivity.Name = "m_sliderSensitivity";
            this.m_sliderSensitivity.ParameterInstanceCount = ((uint)(0u));
            this.m_sliderSensitivity.ParameterName = null;
            this.m_sliderSensitivity.ParameterPrefix = null;
            this.m_sliderSensitivity.RandomValue = 0F;
            this.m_sliderSensitivity.Size = new System.Drawing.Size(238, 37);
            this.m_sliderSensitivity.SmallIncrementalValue = 0.1F;
            this.m_sliderSensitivity.TabIndex = 3;
            this.m_sliderSensitivity.TextColor = System.Drawing.Color.White;
            this.m_sliderSensitivity.ThumbImage = ((System.Drawing.Image)(resources.GetObject("m_sliderSensitivity.ThumbImage")));
            this.m_sliderSensitivity.Unit = "";
            this.m_sliderSensitivity.ValueScale = GameSynth.Data.NumberParameter.Scale.Linear;
            // 
            // VoiceFXInputSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(283, 220);
            this.Controls.Add(this.m_btnClose);
            this.Controls.Add(this.m_sliderSensitivity);
            this.Controls.Add(this.m_sliderNoiseThreshold);
            this.Controls.Add(this.m_cmbKinds);
            this.Controls.Add(this.m_picTitle);
            this.DrawCaption = false;
            this.DrawIconBackground = false;
            this.DrawSpecialIcon = false;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "VoiceFXInputSettingsForm";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.Text = "VoiceFXInputSettingsForm";
            ((System.ComponentModel.ISupportInitialize)(this.m_picTitle)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox m_picTitle;
        private GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.GameSynthVoiceFXComboBoxPanel m_cmbKinds;
        private GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.GameSynthVoiceFXSliderPanel m_sliderNoiseThreshold;
        private GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.GameSynthVoiceFXSliderPanel m_sliderSensitivity;
        private GameSynth.Controls.GameSynthButton m_btnClose;
    }
}
