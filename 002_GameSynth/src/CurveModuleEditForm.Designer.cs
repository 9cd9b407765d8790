namespace GameSynth
{
    partial class CurveModuleEditForm
    {
        private System.ComponentModel.IContainer components = null;
        private GameSynth.Controls.GameSynthDoubleBufferedPanel m_pnlView;
        private System.Windows.Forms.Label m_lblCurveType;
        private GameSynth.Controls.GameSynthComboBox m_cmbCurveType;
        private GameSynth.Controls.GameSynthButton m_btnOk;
        private GameSynth.Controls.GameSynthButton m_btnCancel;
        private GameSynth.Controls.Editor.GameSynthSliderPanel m_sliderSensitivity;
        private GameSynth.Controls.Editor.GameSynthSliderPanel m_sliderNoiseThreshold;
        private GameSynth.Controls.GameSynthButton m_btnApply;

        /// <summary>使用中のリソースをすべて解放する</summary>
        /// <param name="disposing">マネージリソースを破棄する場合は true</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CurveModuleEditForm));
            this.m_pnlView = new GameSynth.Controls.GameSynthDoubleBufferedPanel();
            this.m_lblCurveType = new System.Windows.Forms.Label();
            this.m_cmbCurveType = new GameSynth.Controls.GameSynthComboBox();
            this.m_btnOk = new GameSynth.Controls.GameSynthButton();
            this.m_btnCancel = new GameSynth.Controls.GameSynthButton();
            this.m_sliderSensitivity = new GameSynth.Controls.Editor.GameSynthSliderPanel();
            this.m_sliderNoiseThreshold = new GameSynth.Controls.Editor.GameSynthSliderPanel();
            this.m_btnApply = new GameSynth.Controls.GameSynthButton();
            this.SuspendLayout();
            // 
            // m_pnlView
            // 
            this.m_pnlView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.m_pnlView.Location = new System.Drawing.Point(9, 34);
            this.m_pnlView.Name = "m_pnlView";
            this.m_pnlView.Size = new System.Drawing.Size(662, 220);
            this.m_pnlView.TabIndex = 0;
            // 
            // m_lblCurveType
            // 
            this.m_lblCurveType.Location = new System.Drawing.Point(9, 260);
            this.m_lblCurveType.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblCurveType.Name = "m_lblCurveType";
            this.m_lblCurveType.Size = new System.Drawing.Size(62, 21);
            this.m_lblCurveType.TabIndex = 1;
            this.m_lblCurveType.Text = "Curve type";
            this.m_lblCurveType.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_cmbCurveType
            // 
            this.m_cmbCurveType.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(45)))), ((int)(((byte)(45)))));
            this.m_cmbCurveType.ButtonHot = ((System.Drawing.Image)(resources.GetObject("m_cmbCurveType.ButtonHot")));
            this.m_cmbCurveType.ButtonNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbCurveType.ButtonNormal")));
            this.m_cmbCurveType.ButtonPressed = ((System.Drawing.Image)(resources.GetObject("m_cmbCurveType.ButtonPressed")));
            this.m_cmbCurveType.ButtonSurfacePressed = ((System.Drawing.Image)(resources.GetObject("m_cmbCurveType.ButtonSurafacePressed")));
            this.m_cmbCurveType.ButtonSurfaceHot = ((System.Drawing.Image)(resources.GetObject("m_cmbCurveType.ButtonSurfaceHot")));
            this.m_cmbCurveType.ButtonSurfaceNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbCurveType.ButtonSurfaceNormal")));
            this.m_cmbCurveType.DropDownHeight = 100;
            this.m_cmbCurveType.Font = new System.Drawing.Font("Calibri", 9F);
            this.m_cmbCurveType.ForeColor = System.Drawing.Color.Black;
            this.m_cmbCurveType.ItemHotBackColor = System.Drawing.Color.BlanchedAlmond;
            this.m_cmbCurveType.ItemHotForeColor = System.Drawing.Color.Black;
            this.m_cmbCurveType.ItemNormalForeColor = System.Drawing.Color.Bisque;
            this.m_cmbCurveType.Items.AddRange(new string[] {
            "None",
            "Amplitude",
            "Pitch",
            "Noisiness"});
            this.m_cmbCurveType.Location = new System.Drawing.Point(77, 260);
            this.m_cmbCurveType.Name = "m_cmbCurveType";
            this.m_cmbCurveType.PopUpBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.m_cmbCurveType.ScrollBarArrowHotColor = System.Drawing.Color.Aqua;
            this.m_cmbCurveType.ScrollBarArrowNormalColor = System.Drawing.Color.AntiqueWhite;
            this.m_cmbCurveType.ScrollBarArrowPressedColor = System.Drawing.Color.Aquamarine;
            this.m_cmbCurveType.ScrollBarMinimumThumbHight = 10;
            this.m_cmbCurveType.ScrollBarThumbMovingColor = System.Drawing.Color.Beige;
            this.m_cmbCurveType.ScrollBarThumbNormalColor = System.Drawing.Color.Azure;
            this.m_cmbCurveType.ScrollBarTrackColor = System.Drawing.Color.AliceBlue;
            this.m_cmbCurveType.SelectedIndex = -1;
            this.m_cmbCurveType.Size = new System.Drawing.Size(127, 21);
            this.m_cmbCurveType.TabIndex = 2;
            this.m_cmbCurveType.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_cmbCurveType.TextBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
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
            this.m_btnOk.Location = new System.Drawing.Point(535, 373);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(65, 19);
            this.m_btnOk.TabIndex = 6;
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
            this.m_btnCancel.Location = new System.Drawing.Point(606, 373);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(65, 19);
            this.m_btnCancel.TabIndex = 7;
            this.m_btnCancel.Text = "gameSynthButton2";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // m_sliderSensitivity
            // 
            this.m_sliderSensitivity.AssignDestinationAutomationCurveName = "";
            this.m_sliderSensitivity.AutomationCurveButtonVisible = false;
            this.m_sliderSensitivity.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_sliderSensitivity.DisplayingParameterName = "Sensitivity";
            this.m_sliderSensitivity.IncrementalValueForRandom = 0.1F;
            this.m_sliderSensitivity.InnerValue = 0F;
            this.m_sliderSensitivity.IsInteger = false;
            this.m_sliderSensitivity.LargeIncrementalValue = 0.1F;
            this.m_sliderSensitivity.Location = new System.Drawing.Point(9, 287);
            this.m_sliderSensitivity.MaximumRandomValue = 1F;
            this.m_sliderSensitivity.MetaParameterButtonVisible = false;
            this.m_sliderSensitivity.Name = "m_sliderSensitivity";
            this.m_sliderSensitivity.ParameterName = null;
            this.m_sliderSensitivity.RandomValue = 0F;
            this.m_sliderSensitivity.Size = new System.Drawing.Size(195, 37);
            this.m_sliderSensitivity.SliderOnlyMode = false;
            this.m_sliderSensitivity.SmallIncrementalValue = 0.01F;
            this.m_sliderSensitivity.TabIndex = 3;
            this.m_sliderSensitivity.TextColor = System.Drawing.Color.White;
            this.m_sliderSensitivity.Unit = "";
            this.m_sliderSensitivity.ValueScale = GameSynth.Data.NumberParameter.Scale.LogDB;
            // 
            // m_sliderNoiseThreshold
            // 
            this.m_sliderNoiseThreshold.AssignDestinationAutomationCurveName = "";
            this.m_sliderNoiseThreshold.AutomationCurveButtonVisible = false;
            this.m_sliderNoiseThreshold.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_sliderNoiseThreshold.DisplayingParameterName = "Noise threshold";
            this.m_sliderNoiseThreshold.IncrementalValueForRandom = 0.1F;
            this.m_sliderNoiseThreshold.InnerValue = 0F;
            this.m_sliderNoiseThreshold.IsInteger = false;
            this.m_sliderNoiseThreshold.LargeIncrementalValue = 0.1F;
            this.m_sliderNoiseThreshold.Location = new System.Drawing.Point(9, 330);
            this.m_sliderNoiseThreshold.MaximumRandomValue = 1F;
            this.m_sliderNoiseThreshold.MetaParameterButtonVisible = false;
            this.m_sliderNoiseThreshold.Name = "m_sliderNoiseThreshold";
            this.m_sliderNoiseThreshold.ParameterName = null;
            this.m_sliderNoiseThreshold.RandomValue = 0F;
            this.m_sliderNoiseThreshold.Size = new System.Drawing.Size(195, 37);
            this.m_sliderNoiseThreshold.SliderOnlyMode = false;
            this.m_sliderNoiseThreshold.SmallIncrementalValue = 0.01F;
            this.m_sliderNoiseThreshold.TabIndex = 4;
            this.m_sliderNoiseThreshold.TextColor = System.Drawing.Color.White;
            this.m_sliderNoiseThreshold.Unit = "";
            this.m_sliderNoiseThreshold.ValueScale = GameSynth.Data.NumberParameter.Scale.Exp01Center;
            // 
            // m_btnApply
            // 
            this.m_btnApply.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnApply.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnApply.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_Apply_Disabled;
            this.m_btnApply.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_Apply_Hot;
            this.m_btnApply.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_Apply_Normal;
            this.m_btnApply.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_Apply_Pressed;
            this.m_btnApply.Image = global::GameSynth.Properties.Resources.GSBTN_Apply_Normal;
            this.m_btnApply.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnApply.Location = new System.Drawing.Point(139, 373);
            this.m_btnApply.Name = "m_btnApply";
            this.m_btnApply.Size = new System.Drawing.Size(65, 19);
            this.m_btnApply.TabIndex = 5;
            this.m_btnApply.Text = "gameSynthButton1";
            this.m_btnApply.UseVisualStyleBackColor = true;
            // 
            // CurveModuleEditForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Caption = "Curve";
            this.ClientSize = new System.Drawing.Size(680, 401);
            this.Controls.Add(this.m_btnApply);
            this.Controls.Add(this.m_sliderNoiseThreshold);
            this.Controls.Add(this.m_sliderSensitivity);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_cmbCurveType);
            this.Controls.Add(this.m_lblCurveType);
            this.Controls.Add(this.m_pnlView);
            this.DrawIconBackground = false;
            this.DrawSpecialIcon = false;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CurveModuleEditForm";
            this.Padding = new System.Windows.Forms.Padding(6, 30, 6, 6);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "CurveModuleEditForm";
            this.ResumeLayout(false);

        }
    }
}
