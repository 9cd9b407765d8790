namespace GameSynth
{
    partial class Eq5BandsEditForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Eq5BandsEditForm));
            this.m_pnlCurve = new GameSynth.Controls.GameSynthDoubleBufferedPanel();
            this.m_pnlCheckBox = new GameSynth.Controls.GameSynthDoubleBufferedPanel();
            this.m_sliderGain = new GameSynth.Controls.Editor.GameSynthSliderPanel();
            this.m_sliderFrequency = new GameSynth.Controls.Editor.GameSynthSliderPanel();
            this.m_sliderQ = new GameSynth.Controls.Editor.GameSynthSliderPanel();
            this.m_cmbFilter = new GameSynth.Controls.GameSynthComboBox();
            this.m_picFilter = new System.Windows.Forms.PictureBox();
            this.m_btnOk = new GameSynth.Controls.GameSynthButton();
            this.m_picNumber = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_picFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // m_pnlCurve
            // 
            this.m_pnlCurve.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlCurve.BackColor = System.Drawing.Color.FromArgb(50, 50, 50);
            this.m_pnlCurve.Location = new System.Drawing.Point(9, 34);
            this.m_pnlCurve.Name = "m_pnlCurve";
            this.m_pnlCurve.Size = new System.Drawing.Size(669, 292);
            this.m_pnlCurve.TabIndex = 0;
            // 
            // m_pnlCheckBox
            // 
            this.m_pnlCheckBox.Location = new System.Drawing.Point(9, 347);
            this.m_pnlCheckBox.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.m_pnlCheckBox.Name = "m_pnlCheckBox";
            this.m_pnlCheckBox.Size = new System.Drawing.Size(21, 22);
            this.m_pnlCheckBox.TabIndex = 1;
            this.m_pnlCheckBox.TabStop = true;
            // 
            // m_sliderGain
            // 
            this.m_sliderGain.AssignDestinationAutomationCurveName = "";
            this.m_sliderGain.AutomationCurveButtonVisible = false;
            this.m_sliderGain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_sliderGain.DisplayingParameterName = "Gain";
            this.m_sliderGain.IncrementalValueForRandom = 0.1F;
            this.m_sliderGain.InnerValue = 0F;
            this.m_sliderGain.IsInteger = false;
            this.m_sliderGain.LargeIncrementalValue = 0.5F;
            this.m_sliderGain.Location = new System.Drawing.Point(63, 332);
            this.m_sliderGain.MaximumRandomValue = 1F;
            this.m_sliderGain.MetaParameterButtonVisible = false;
            this.m_sliderGain.Name = "m_sliderGain";
            this.m_sliderGain.ParameterName = null;
            this.m_sliderGain.RandomValue = 0F;
            this.m_sliderGain.Size = new System.Drawing.Size(150, 37);
            this.m_sliderGain.SliderOnlyMode = false;
            this.m_sliderGain.SmallIncrementalValue = 0.1F;
            this.m_sliderGain.TabIndex = 2;
            this.m_sliderGain.TextColor = System.Drawing.Color.White;
            this.m_sliderGain.Unit = "";
            this.m_sliderGain.ValueScale = GameSynth.Data.NumberParameter.Scale.Linear;
            // 
            // m_sliderFrequency
            // 
            this.m_sliderFrequency.AssignDestinationAutomationCurveName = "";
            this.m_sliderFrequency.AutomationCurveButtonVisible = false;
            this.m_sliderFrequency.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_sliderFrequency.DisplayingParameterName = "Freq.";
            this.m_sliderFrequency.IncrementalValueForRandom = 0.1F;
            this.m_sliderFrequency.InnerValue = 0F;
            this.m_sliderFrequency.IsInteger = false;
            this.m_sliderFrequency.LargeIncrementalValue = 0.5F;
            this.m_sliderFrequency.Location = new System.Drawing.Point(228, 332);
            this.m_sliderFrequency.MaximumRandomValue = 1F;
            this.m_sliderFrequency.MetaParameterButtonVisible = false;
            this.m_sliderFrequency.Name = "m_sliderFrequency";
            this.m_sliderFrequency.ParameterName = null;
            this.m_sliderFrequency.RandomValue = 0F;
            this.m_sliderFrequency.Size = new System.Drawing.Size(150, 37);
            this.m_sliderFrequency.SliderOnlyMode = false;
            this.m_sliderFrequency.SmallIncrementalValue = 0.1F;
            this.m_sliderFrequency.TabIndex = 3;
            this.m_sliderFrequency.TextColor = System.Drawing.Color.White;
            this.m_sliderFrequency.Unit = "";
            this.m_sliderFrequency.ValueScale = GameSynth.Data.NumberParameter.Scale.Linear;
            // 
            // m_sliderQ
            // 
            this.m_sliderQ.AssignDestinationAutomationCurveName = "";
            this.m_sliderQ.AutomationCurveButtonVisible = false;
            this.m_sliderQ.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_sliderQ.DisplayingParameterName = "Q";
            this.m_sliderQ.IncrementalValueForRandom = 0.1F;
            this.m_sliderQ.InnerValue = 0F;
            this.m_sliderQ.IsInteger = false;
            this.m_sliderQ.LargeIncrementalValue = 0.5F;
            this.m_sliderQ.Location = new System.Drawing.Point(393, 332);
            this.m_sliderQ.MaximumRandomValue = 1F;
            this.m_sliderQ.MetaParameterButtonVisible = false;
            this.m_sliderQ.Name = "m_sliderQ";
            this.m_sliderQ.ParameterName = null;
            this.m_sliderQ.RandomValue = 0F;
            this.m_sliderQ.Size = new System.Drawing.Size(150, 37);
            this.m_sliderQ.SliderOnlyMode = false;
            this.m_sliderQ.SmallIncrementalValue = 0.1F;
            this.m_sliderQ.TabIndex = 4;
            this.m_sliderQ.TextColor = System.Drawing.Color.White;
            this.m_sliderQ.Unit = "";
            this.m_sliderQ.ValueScale = GameSynth.Data.NumberParameter.Scale.Linear;
            // 
            // m_cmbFilter
            // 
            this.m_cmbFilter.BorderColor = System.Drawing.Color.FromArgb(45, 45, 45);
            this.m_cmbFilter.ButtonHot = null;
            this.m_cmbFilter.ButtonNormal = null;
            this.m_cmbFilter.ButtonPressed = null;
            this.m_cmbFilter.ButtonSurfacePressed = ((System.Drawing.Image)(resources.GetObject("m_cmbFilter.ButtonSurafacePressed")));
            this.m_cmbFilter.ButtonSurfaceHot = ((System.Drawing.Image)(resources.GetObject("m_cmbFilter.ButtonSurfaceHot")));
            this.m_cmbFilter.ButtonSurfaceNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbFilter.ButtonSurfaceNormal")));
            this.m_cmbFilter.DropDownHeight = 0;
            this.m_cmbFilter.Font = new System.Drawing.Font("Calibri", 9F);
            this.m_cmbFilter.ForeColor = System.Drawing.Color.Black;
            this.m_cmbFilter.ItemHotBackColor = System.Drawing.Color.BlanchedAlmond;
            this.m_cmbFilter.ItemHotForeColor = System.Drawing.Color.Black;
            this.m_cmbFilter.ItemNormalForeColor = System.Drawing.Color.Bisque;
            this.m_cmbFilter.Location = new System.Drawing.Point(550, 348);
            this.m_cmbFilter.Name = "m_cmbFilter";
            this.m_cmbFilter.PopUpBackColor = System.Drawing.Color.FromArgb(73, 77, 80);
            this.m_cmbFilter.ScrollBarArrowHotColor = System.Drawing.Color.Empty;
            this.m_cmbFilter.ScrollBarArrowNormalColor = System.Drawing.Color.Empty;
            this.m_cmbFilter.ScrollBarArrowPressedColor = System.Drawing.Color.Empty;
            this.m_cmbFilter.ScrollBarMinimumThumbHight = 0;
            this.m_cmbFilter.ScrollBarThumbMovingColor = System.Drawing.Color.Empty;
            this.m_cmbFilter.ScrollBarThumbNormalColor = System.Drawing.Color.Empty;
            this.m_cmbFilter.ScrollBarTrackColor = System.Drawing.Color.Empty;
            this.m_cmbFilter.SelectedIndex = -1;
            this.m_cmbFilter.Size = new System.Drawing.Size(95, 21);
            this.m_cmbFilter.TabIndex = 5;
            this.m_cmbFilter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_cmbFilter.TextBackColor = System.Drawing.Color.FromArgb(152, 152, 157);
            // 
            // m_picFilter
            // 
            this.m_picFilter.Location = new System.Drawing.Point(651, 348);
            this.m_picFilter.Name = "m_picFilter";
            this.m_picFilter.Size = new System.Drawing.Size(27, 21);
            this.m_picFilter.TabIndex = 7;
            this.m_picFilter.TabStop = false;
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
            this.m_btnOk.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Close;
            this.m_btnOk.Location = new System.Drawing.Point(613, 393);
            this.m_btnOk.Margin = new System.Windows.Forms.Padding(3, 21, 3, 3);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(65, 19);
            this.m_btnOk.TabIndex = 6;
            this.m_btnOk.Text = "gameSynthButton1";
            this.m_btnOk.UseVisualStyleBackColor = true;
            // 
            // m_picNumber
            // 
            this.m_picNumber.Location = new System.Drawing.Point(30, 347);
            this.m_picNumber.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.m_picNumber.Name = "m_picNumber";
            this.m_picNumber.Size = new System.Drawing.Size(12, 22);
            this.m_picNumber.TabIndex = 10;
            this.m_picNumber.TabStop = false;
            // 
            // Eq5BandsEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.m_btnOk;
            this.Caption = "EQ 5 Bands";
            this.ClientSize = new System.Drawing.Size(687, 421);
            this.Controls.Add(this.m_picNumber);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_picFilter);
            this.Controls.Add(this.m_cmbFilter);
            this.Controls.Add(this.m_sliderQ);
            this.Controls.Add(this.m_sliderFrequency);
            this.Controls.Add(this.m_sliderGain);
            this.Controls.Add(this.m_pnlCheckBox);
            this.Controls.Add(this.m_pnlCurve);
            this.DrawIconBackground = false;
            this.DrawSpecialIcon = false;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Eq5BandsEditForm";
            this.Padding = new System.Windows.Forms.Padding(6, 30, 6, 6);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Eq5BandsEditForm";
            ((System.ComponentModel.ISupportInitialize)(this.m_picFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_picNumber)).EndInit();
            this.ResumeLayout(false);

        }

        private GameSynth.Controls.GameSynthDoubleBufferedPanel m_pnlCurve;
        private GameSynth.Controls.GameSynthDoubleBufferedPanel m_pnlCheckBox;
        private GameSynth.Controls.Editor.GameSynthSliderPanel m_sliderGain;
        private GameSynth.Controls.Editor.GameSynthSliderPanel m_sliderFrequency;
        private GameSynth.Controls.Editor.GameSynthSliderPanel m_sliderQ;
        private GameSynth.Controls.GameSynthComboBox m_cmbFilter;
        private System.Windows.Forms.PictureBox m_picFilter;
        private GameSynth.Controls.GameSynthButton m_btnOk;
        private System.Windows.Forms.PictureBox m_picNumber;
    }
}
