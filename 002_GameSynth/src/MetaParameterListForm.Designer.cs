namespace GameSynth
{
    partial class MetaParameterListForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MetaParameterListForm));
            this.m_btnPlay = new GameSynth.Controls.GameSynthButton();
            this.m_randomRangePowerSlider = new GameSynthRandomRangeSlider();
            this.m_btnClose = new GameSynth.Controls.GameSynthButton();
            this.label1 = new System.Windows.Forms.Label();
            this.m_lblValue = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_pnlMaster = new GameSynth.Controls.GameSynthCustomScrollBarPanel();
            this.SuspendLayout();
            // 
            // m_btnPlay
            // 
            this.m_btnPlay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnPlay.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnPlay.FocusedRectanglePadding = new System.Windows.Forms.Padding(1, 1, 2, 2);
            this.m_btnPlay.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnPlay.ForeDisabledImage")));
            this.m_btnPlay.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnPlay.ForeHotImage")));
            this.m_btnPlay.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnPlay.ForeNomalImage")));
            this.m_btnPlay.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnPlay.ForePressedImage")));
            this.m_btnPlay.Image = ((System.Drawing.Image)(resources.GetObject("m_btnPlay.Image")));
            this.m_btnPlay.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnPlay.Location = new System.Drawing.Point(9, 480);
            this.m_btnPlay.Margin = new System.Windows.Forms.Padding(3, 18, 3, 3);
            this.m_btnPlay.Name = "m_btnPlay";
            this.m_btnPlay.Size = new System.Drawing.Size(50, 50);
            this.m_btnPlay.TabIndex = 1;
            this.m_btnPlay.Text = "gameSynthButton1";
            this.m_btnPlay.UseVisualStyleBackColor = true;
            this.m_btnPlay.Click += new System.EventHandler(this.m_btnPlay_Click);
            // 
            // m_randomRangePowerSlider
            // 
            this.m_randomRangePowerSlider.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_randomRangePowerSlider.ColorOfRandomArea = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(246)))), ((int)(((byte)(0)))));
            this.m_randomRangePowerSlider.ColorOfSlideArea = System.Drawing.Color.FromArgb(((int)(((byte)(14)))), ((int)(((byte)(14)))), ((int)(((byte)(27)))));
            this.m_randomRangePowerSlider.ColorOfValueArea = System.Drawing.Color.FromArgb(((int)(((byte)(87)))), ((int)(((byte)(87)))), ((int)(((byte)(96)))));
            this.m_randomRangePowerSlider.DisplayValue = 0F;
            this.m_randomRangePowerSlider.DisplayValueScale = GameSynth.Data.NumberParameter.Scale.Linear;
            this.m_randomRangePowerSlider.IncrementalValueForRandom = 0.1F;
            this.m_randomRangePowerSlider.InnerValue = 0F;
            this.m_randomRangePowerSlider.LargeIncrementalValue = 0.5F;
            this.m_randomRangePowerSlider.Location = new System.Drawing.Point(65, 480);
            this.m_randomRangePowerSlider.Margin = new System.Windows.Forms.Padding(3, 18, 3, 3);
            this.m_randomRangePowerSlider.MaximumRandomValue = 1F;
            this.m_randomRangePowerSlider.Name = "m_randomRangePowerSlider";
            this.m_randomRangePowerSlider.RandomValue = 0F;
            this.m_randomRangePowerSlider.Size = new System.Drawing.Size(150, 22);
            this.m_randomRangePowerSlider.SlidableAreaHeight = 6;
            this.m_randomRangePowerSlider.SmallIncrementalValue = 0.1F;
            this.m_randomRangePowerSlider.TabIndex = 2;
            this.m_randomRangePowerSlider.ThumbColor = System.Drawing.Color.Black;
            this.m_randomRangePowerSlider.ThumbHeight = 22;
            this.m_randomRangePowerSlider.ThumbImage = ((System.Drawing.Image)(resources.GetObject("m_randomRangePowerSlider.ThumbImage")));
            this.m_randomRangePowerSlider.ThumbWidth = 22;
            // 
            // m_btnClose
            // 
            this.m_btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnClose.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnClose.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnClose.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForeDisabledImage")));
            this.m_btnClose.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForeHotImage")));
            this.m_btnClose.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForeNomalImage")));
            this.m_btnClose.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForePressedImage")));
            this.m_btnClose.Image = ((System.Drawing.Image)(resources.GetObject("m_btnClose.Image")));
            this.m_btnClose.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Close;
            this.m_btnClose.Location = new System.Drawing.Point(250, 548);
            this.m_btnClose.Margin = new System.Windows.Forms.Padding(3, 15, 3, 3);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new System.Drawing.Size(65, 19);
            this.m_btnClose.TabIndex = 6;
            this.m_btnClose.Text = "gameSynthButton1";
            this.m_btnClose.UseVisualStyleBackColor = true;
            this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(65, 508);
            this.label1.Margin = new System.Windows.Forms.Padding(3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(86, 22);
            this.label1.TabIndex = 3;
            this.label1.Text = "Variation";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_lblValue
            // 
            this.m_lblValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_lblValue.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblValue.ForeColor = System.Drawing.Color.White;
            this.m_lblValue.Location = new System.Drawing.Point(157, 508);
            this.m_lblValue.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.m_lblValue.Name = "m_lblValue";
            this.m_lblValue.Size = new System.Drawing.Size(42, 22);
            this.m_lblValue.TabIndex = 4;
            this.m_lblValue.Text = "100";
            this.m_lblValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(199, 508);
            this.label2.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(16, 22);
            this.label2.TabIndex = 5;
            this.label2.Text = "%";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_pnlMaster
            // 
            this.m_pnlMaster.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(57)))));
            this.m_pnlMaster.ForeColor = System.Drawing.Color.White;
            this.m_pnlMaster.Location = new System.Drawing.Point(9, 30);
            this.m_pnlMaster.Name = "m_pnlMaster";
            this.m_pnlMaster.ScrollBarMode = GameSynth.Controls.CustomScrollBarInfra.CustomScrollBarMode.Normal;
            this.m_pnlMaster.Size = new System.Drawing.Size(306, 429);
            this.m_pnlMaster.SkipCheckScrollBarEnableInOnControlAdded = false;
            this.m_pnlMaster.SkipDrawAllScrollBarParts = false;
            this.m_pnlMaster.TabIndex = 0;
            // 
            // MetaParameterListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.Caption = "Meta parameter tester";
            this.ClientSize = new System.Drawing.Size(324, 576);
            this.Controls.Add(this.m_pnlMaster);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_lblValue);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_btnClose);
            this.Controls.Add(this.m_randomRangePowerSlider);
            this.Controls.Add(this.m_btnPlay);
            this.DrawSpecialIcon = false;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(250, 200);
            this.Name = "MetaParameterListForm";
            this.Padding = new System.Windows.Forms.Padding(6, 27, 6, 6);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "MetaParameterListForm";
            this.ResumeLayout(false);
        }

        private GameSynth.Controls.GameSynthButton m_btnPlay;
        private GameSynthRandomRangeSlider m_randomRangePowerSlider;
        private GameSynth.Controls.GameSynthButton m_btnClose;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label m_lblValue;
        private System.Windows.Forms.Label label2;
        private GameSynth.Controls.GameSynthCustomScrollBarPanel m_pnlMaster;
    }
}
