namespace GameSynth.Controls.Editor.HelperControl.ImpactHelper
{
    partial class ImpactResonantSectionPanel
    {
        /// <summary>
        ///必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            GameSynth.Controls.ResonantPanel.MultiSelectionRectangleVisualSettings multiSelectionRectangleVisualSettings1 = new GameSynth.Controls.ResonantPanel.MultiSelectionRectangleVisualSettings();
            GameSynth.Controls.ResonantPanel.PeakVisualSettings peakVisualSettings1 = new GameSynth.Controls.ResonantPanel.PeakVisualSettings();
            this.m_btnWood = new GameSynth.Controls.GameSynthButton();
            this.m_btnGrains = new GameSynth.Controls.GameSynthButton();
            this.m_tabResonant = new GameSynth.Controls.GameSynthTabControl();
            this.m_btnMetal = new GameSynth.Controls.GameSynthButton();
            this.m_btnGlass = new GameSynth.Controls.GameSynthButton();
            this.m_btnPlastic = new GameSynth.Controls.GameSynthButton();
            this.m_pnlUtilityButtons = new GameSynth.Controls.Editor.GraphUtilityPanel();
            this.m_pnlResonant = new GameSynth.Controls.ResonantPanel();
            this.m_picSection = new GameSynth.Controls.SectionTitlePictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_picSection)).BeginInit();
            this.SuspendLayout();
            // 
            // m_btnWood
            // 
            this.m_btnWood.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnWood.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnWood.ForeDisabledImage = null;
            this.m_btnWood.ForeHotImage = global::GameSynth.Properties.Resources.GSE_Impact_Wood_Hot;
            this.m_btnWood.ForeNomalImage = global::GameSynth.Properties.Resources.GSE_Impact_Wood_Normal;
            this.m_btnWood.ForePressedImage = global::GameSynth.Properties.Resources.GSE_Impact_Wood_Pressed;
            this.m_btnWood.Image = global::GameSynth.Properties.Resources.GSE_Impact_Wood_Normal;
            this.m_btnWood.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnWood.Location = new System.Drawing.Point(365, 266);
            this.m_btnWood.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.m_btnWood.Name = "m_btnWood";
            this.m_btnWood.Size = new System.Drawing.Size(42, 55);
            this.m_btnWood.TabIndex = 6;
            this.m_btnWood.Text = "gameSynthButton1";
            this.m_btnWood.UseVisualStyleBackColor = true;
            // 
            // m_btnGrains
            // 
            this.m_btnGrains.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnGrains.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnGrains.ForeDisabledImage = null;
            this.m_btnGrains.ForeHotImage = global::GameSynth.Properties.Resources.GSE_Impact_Grains_Hot;
            this.m_btnGrains.ForeNomalImage = global::GameSynth.Properties.Resources.GSE_Impact_Grains_Normal;
            this.m_btnGrains.ForePressedImage = global::GameSynth.Properties.Resources.GSE_Impact_Grains_Pressed;
            this.m_btnGrains.Image = global::GameSynth.Properties.Resources.GSE_Impact_Grains_Normal;
            this.m_btnGrains.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnGrains.Location = new System.Drawing.Point(549, 266);
            this.m_btnGrains.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.m_btnGrains.Name = "m_btnGrains";
            this.m_btnGrains.Size = new System.Drawing.Size(42, 55);
            this.m_btnGrains.TabIndex = 10;
            this.m_btnGrains.Text = "gameSynthButton1";
            this.m_btnGrains.UseVisualStyleBackColor = true;
            // 
            // m_tabResonant
            // 
            this.m_tabResonant.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_tabResonant.FrameColor = System.Drawing.Color.Black;
            this.m_tabResonant.InnerControlOffset = new System.Drawing.Point(0, 0);
            this.m_tabResonant.Location = new System.Drawing.Point(366, 23);
            this.m_tabResonant.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.m_tabResonant.Name = "m_tabResonant";
            this.m_tabResonant.Size = new System.Drawing.Size(251, 237);
            this.m_tabResonant.TabCheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(72)))), ((int)(((byte)(75)))), ((int)(((byte)(78)))));
            this.m_tabResonant.TabCheckedForeColor = System.Drawing.Color.White;
            this.m_tabResonant.TabHeight = 20;
            this.m_tabResonant.TabHotBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(65)))), ((int)(((byte)(68)))));
            this.m_tabResonant.TabHotForeColor = System.Drawing.Color.White;
            this.m_tabResonant.TabIndex = 1;
            this.m_tabResonant.TabNormalBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(54)))), ((int)(((byte)(58)))));
            this.m_tabResonant.TabNormalForeColor = System.Drawing.Color.White;
            // 
            // m_btnMetal
            // 
            this.m_btnMetal.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnMetal.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnMetal.ForeDisabledImage = null;
            this.m_btnMetal.ForeHotImage = global::GameSynth.Properties.Resources.GSE_Impact_Metal_Hot;
            this.m_btnMetal.ForeNomalImage = global::GameSynth.Properties.Resources.GSE_Impact_Metal_Normal;
            this.m_btnMetal.ForePressedImage = global::GameSynth.Properties.Resources.GSE_Impact_Metal_Pressed;
            this.m_btnMetal.Image = global::GameSynth.Properties.Resources.GSE_Impact_Metal_Normal;
            this.m_btnMetal.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnMetal.Location = new System.Drawing.Point(411, 266);
            this.m_btnMetal.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.m_btnMetal.Name = "m_btnMetal";
            this.m_btnMetal.Size = new System.Drawing.Size(42, 55);
            this.m_btnMetal.TabIndex = 7;
            this.m_btnMetal.Text = "gameSynthButton1";
            this.m_btnMetal.UseVisualStyleBackColor = true;
            // 
            // m_btnGlass
            // 
            this.m_btnGlass.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnGlass.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnGlass.ForeDisabledImage = null;
            this.m_btnGlass.ForeHotImage = global::GameSynth.Properties.Resources.GSE_Impact_Glass_Hot;
            this.m_btnGlass.ForeNomalImage = global::GameSynth.Properties.Resources.GSE_Impact_Glass_Normal;
            this.m_btnGlass.ForePressedImage = global::GameSynth.Properties.Resources.GSE_Impact_Glass_Pressed;
            this.m_btnGlass.Image = global::GameSynth.Properties.Resources.GSE_Impact_Glass_Normal;
            this.m_btnGlass.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnGlass.Location = new System.Drawing.Point(503, 266);
            this.m_btnGlass.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.m_btnGlass.Name = "m_btnGlass";
            this.m_btnGlass.Size = new System.Drawing.Size(42, 55);
            this.m_btnGlass.TabIndex = 9;
            this.m_btnGlass.Text = "gameSynthButton1";
            this.m_btnGlass.UseVisualStyleBackColor = true;
            // 
            // m_btnPlastic
            // 
            this.m_btnPlastic.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnPlastic.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnPlastic.ForeDisabledImage = null;
            this.m_btnPlastic.ForeHotImage = global::GameSynth.Properties.Resources.GSE_Impact_Plastic_Hot;
            this.m_btnPlastic.ForeNomalImage = global::GameSynth.Properties.Resources.GSE_Impact_Plastic_Normal;
            this.m_btnPlastic.ForePressedImage = global::GameSynth.Properties.Resources.GSE_Impact_Plastic_Pressed;
            this.m_btnPlastic.Image = global::GameSynth.Properties.Resources.GSE_Impact_Plastic_Normal;
            this.m_btnPlastic.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnPlastic.Location = new System.Drawing.Point(457, 266);
            this.m_btnPlastic.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.m_btnPlastic.Name = "m_btnPlastic";
            this.m_btnPlastic.Size = new System.Drawing.Size(42, 55);
            this.m_btnPlastic.TabIndex = 8;
            this.m_btnPlastic.Text = "gameSynthButton1";
            this.m_btnPlastic.UseVisualStyleBackColor = true;
            // 
            // m_pnlUtilityButtons
            // 
            this.m_pnlUtilityButtons.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_pnlUtilityButtons.AutoSize = true;
            this.m_pnlUtilityButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_pnlUtilityButtons.ButtonAlign = true;
            this.m_pnlUtilityButtons.ButtonBand = true;
            this.m_pnlUtilityButtons.ButtonClear = true;
            this.m_pnlUtilityButtons.ButtonDown = true;
            this.m_pnlUtilityButtons.ButtonLeft = true;
            this.m_pnlUtilityButtons.ButtonMinus = true;
            this.m_pnlUtilityButtons.ButtonPlay = true;
            this.m_pnlUtilityButtons.ButtonPlus = true;
            this.m_pnlUtilityButtons.ButtonRandom = true;
            this.m_pnlUtilityButtons.ButtonRight = true;
            this.m_pnlUtilityButtons.ButtonUp = true;
            this.m_pnlUtilityButtons.ForeColor = System.Drawing.Color.White;
            this.m_pnlUtilityButtons.Location = new System.Drawing.Point(0, 327);
            this.m_pnlUtilityButtons.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
            this.m_pnlUtilityButtons.Name = "m_pnlUtilityButtons";
            this.m_pnlUtilityButtons.Size = new System.Drawing.Size(310, 32);
            this.m_pnlUtilityButtons.TabIndex = 2;
            // 
            // m_pnlResonant
            // 
            this.m_pnlResonant.AllowDrop = true;
            this.m_pnlResonant.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.m_pnlResonant.BackgroundImage = global::GameSynth.Properties.Resources.GS_WhoochPanel_Background_Tile;
            this.m_pnlResonant.CurrentExclusionDrawMode = GameSynth.Controls.ResonantPanel.MaximumPeakExclusionDrawMode.Gray;
            this.m_pnlResonant.CurrentExclusionMode = GameSynth.Controls.ResonantPanel.MaximumPeakExclusionMode.LowestOne;
            this.m_pnlResonant.Editable = true;
            this.m_pnlResonant.GridHorizontalLineCount = ((uint)(1u));
            this.m_pnlResonant.GridVerticalLineCount = ((uint)(1u));
            this.m_pnlResonant.IncrementColorValue = 0.05F;
            this.m_pnlResonant.Location = new System.Drawing.Point(0, 23);
            this.m_pnlResonant.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.m_pnlResonant.MaximumPeakCount = ((uint)(8u));
            multiSelectionRectangleVisualSettings1.EdgeColor = System.Drawing.Color.Black;
            multiSelectionRectangleVisualSettings1.EdgeDashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            multiSelectionRectangleVisualSettings1.EdgeWidth = 1F;
            multiSelectionRectangleVisualSettings1.FillAlpha = ((byte)(128));
            multiSelectionRectangleVisualSettings1.FillColor = System.Drawing.Color.White;
            this.m_pnlResonant.MultiSelectionRectangleVisual = multiSelectionRectangleVisualSettings1;
            this.m_pnlResonant.Name = "m_pnlResonant";
            this.m_pnlResonant.Peaks = new GameSynth.Controls.ResonantPanel.PeakData[0];
            peakVisualSettings1.EdgeWidth = 1F;
            peakVisualSettings1.HotEdgeColor = System.Drawing.Color.Gray;
            peakVisualSettings1.NormalEdgeColor = System.Drawing.Color.Black;
            peakVisualSettings1.Radius = 5F;
            peakVisualSettings1.SelectedEdgeColor = System.Drawing.Color.White;
            this.m_pnlResonant.PeakVisual = peakVisualSettings1;
            this.m_pnlResonant.SelectedPeakIndex = uint.MaxValue;
            this.m_pnlResonant.ShiftXPositionValue = 0.001F;
            this.m_pnlResonant.ShiftYPositionValue = 0.001F;
            this.m_pnlResonant.Size = new System.Drawing.Size(360, 298);
            this.m_pnlResonant.TabIndex = 0;
            this.m_pnlResonant.TabStop = false;
            // 
            // m_picSection
            // 
            this.m_picSection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_picSection.Image = global::GameSynth.Properties.Resources.GSE_Impact_Title_Resonant;
            this.m_picSection.LineColor = System.Drawing.Color.White;
            this.m_picSection.LineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_picSection.LineWidth = 1;
            this.m_picSection.Location = new System.Drawing.Point(0, 0);
            this.m_picSection.Margin = new System.Windows.Forms.Padding(0);
            this.m_picSection.Name = "m_picSection";
            this.m_picSection.Size = new System.Drawing.Size(617, 20);
            this.m_picSection.TabIndex = 1;
            this.m_picSection.TabStop = false;
            // 
            // ImpactResonantSectionPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_btnWood);
            this.Controls.Add(this.m_btnGrains);
            this.Controls.Add(this.m_btnMetal);
            this.Controls.Add(this.m_pnlUtilityButtons);
            this.Controls.Add(this.m_btnGlass);
            this.Controls.Add(this.m_tabResonant);
            this.Controls.Add(this.m_btnPlastic);
            this.Controls.Add(this.m_pnlResonant);
            this.Controls.Add(this.m_picSection);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "ImpactResonantSectionPanel";
            this.Size = new System.Drawing.Size(617, 359);
            ((System.ComponentModel.ISupportInitialize)(this.m_picSection)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
