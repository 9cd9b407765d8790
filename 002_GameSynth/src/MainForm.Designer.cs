namespace GameSynth
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			 System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.controlPanel1 = new GameSynth.Controls.ControlPanel();
			this.controlPanel2 = new GameSynth.Controls.ControlPanel();
			this.m_synthesizerSelector = new GameSynth.Controls.SoundModelSelectorV2();
			this.m_picGameSynthLogo = new System.Windows.Forms.PictureBox();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.m_pnlPatchInfo = new GameSynth.Controls.PatchInfoPanel();
			this.m_picLogo = new System.Windows.Forms.PictureBox();
			this.m_btnPlay = new GameSynth.Controls.GameSynthButton();
			this.m_sliderRandomRangeEfficiency = new GameSynth.GameSynthRandomRangeSlider();
			this.label1 = new System.Windows.Forms.Label();
			this.m_lblValue = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.gameSynthButton1 = new GameSynth.Controls.GameSynthButton();
			this.m_pnlVuMeter = new GameSynth.Controls.GameSynthDoubleBufferedPanel();
			this.m_pnlEditorParent = new GameSynth.Controls.GameSynthCustomScrollBarPanel3();
			((System.ComponentModel.ISupportInitialize)(this.m_picGameSynthLogo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_picLogo)).BeginInit();
			this.SuspendLayout();
			// 
			// controlPanel1
			// 
			this.controlPanel1.BackColor = System.Drawing.Color.Silver;
			this.controlPanel1.Location = new System.Drawing.Point(0, 0);
			this.controlPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.controlPanel1.Name = "controlPanel1";
			this.controlPanel1.Size = new System.Drawing.Size(853, 76);
			this.controlPanel1.TabIndex = 0;
			this.controlPanel1.TabStop = false;
			this.controlPanel1.CommandTriggered += new GameSynth.Controls.ControlPanel.CommandEventHandler(this.controlPanel1_CommandTriggered);
			this.controlPanel1.Load += new System.EventHandler(this.controlPanel1_Load);
			// 
			// controlPanel2
			// 
			this.controlPanel2.BackColor = System.Drawing.Color.Silver;
			this.controlPanel2.Location = new System.Drawing.Point(0, 0);
			this.controlPanel2.Margin = new System.Windows.Forms.Padding(0);
			this.controlPanel2.Name = "controlPanel2";
			this.controlPanel2.Size = new System.Drawing.Size(943, 79);
			this.controlPanel2.TabIndex = 0;
			// 
			// m_synthesizerSelector
			// 
			this.m_synthesizerSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_synthesizerSelector.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(52)))), ((int)(((byte)(55)))));
			this.m_synthesizerSelector.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_synthesizerSelector.ForeColor = System.Drawing.Color.White;
			this.m_synthesizerSelector.Location = new System.Drawing.Point(850, 0);
			this.m_synthesizerSelector.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
			this.m_synthesizerSelector.MaximumSize = new System.Drawing.Size(10000, 76);
			this.m_synthesizerSelector.MinimumSize = new System.Drawing.Size(188, 76);
			this.m_synthesizerSelector.Name = "m_synthesizerSelector";
			this.m_synthesizerSelector.Size = new System.Drawing.Size(391, 76);
			this.m_synthesizerSelector.TabIndex = 1;
			this.m_synthesizerSelector.SynthesizerSelected += new GameSynth.Controls.SoundModelSelectorV2.SoundModelSelectorV2SelectSoundModelEventHandler(this.m_syntheSizerSelector_SynthesizerSelected);
			// 
			// m_picGameSynthLogo
			// 
			this.m_picGameSynthLogo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_picGameSynthLogo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(52)))), ((int)(((byte)(55)))));
			this.m_picGameSynthLogo.Image = global::GameSynth.Properties.Resources.CommandPanelLogo;
			this.m_picGameSynthLogo.Location = new System.Drawing.Point(1247, 0);
			this.m_picGameSynthLogo.Margin = new System.Windows.Forms.Padding(0);
			this.m_picGameSynthLogo.MaximumSize = new System.Drawing.Size(233, 76);
			this.m_picGameSynthLogo.MinimumSize = new System.Drawing.Size(233, 76);
			this.m_picGameSynthLogo.Name = "m_picGameSynthLogo";
			this.m_picGameSynthLogo.Size = new System.Drawing.Size(233, 76);
			this.m_picGameSynthLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.m_picGameSynthLogo.TabIndex = 79;
			this.m_picGameSynthLogo.TabStop = false;
			this.m_picGameSynthLogo.MouseClick += new System.Windows.Forms.MouseEventHandler(this.m_picGameSynthLogo_MouseClick);
			this.m_picGameSynthLogo.MouseEnter += new System.EventHandler(this.m_picGameSynthLogo_MouseEnter);
			this.m_picGameSynthLogo.MouseLeave += new System.EventHandler(this.m_picGameSynthLogo_MouseLeave);
			// 
			// tabPage1
			// 
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(142, 124);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "tabPage1";
			// 
			// tabPage2
			// 
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(142, 124);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "tabPage2";
			// 
			// m_pnlPatchInfo
			// 
			this.m_pnlPatchInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.m_pnlPatchInfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
			this.m_pnlPatchInfo.ForeColor = System.Drawing.Color.White;
			this.m_pnlPatchInfo.ListingPanelItemFullNameHintBackColor = System.Drawing.Color.Silver;
			this.m_pnlPatchInfo.ListingPanelItemFullNameHintForeColor = System.Drawing.Color.Gold;
			this.m_pnlPatchInfo.ListingPanelItemHotBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(131)))), ((int)(((byte)(134)))), ((int)(((byte)(141)))));
			this.m_pnlPatchInfo.ListingPanelItemNameEditingTextBoxBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(39)))), ((int)(((byte)(40)))));
			this.m_pnlPatchInfo.ListingPanelItemNameEditingTextBoxForeColor = System.Drawing.Color.White;
			this.m_pnlPatchInfo.ListingPanelItemSelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(160)))), ((int)(((byte)(169)))));
			this.m_pnlPatchInfo.Location = new System.Drawing.Point(12, 92);
			this.m_pnlPatchInfo.Margin = new System.Windows.Forms.Padding(3, 12, 3, 3);
			this.m_pnlPatchInfo.Name = "m_pnlPatchInfo";
			this.m_pnlPatchInfo.RenderAudio = false;
			this.m_pnlPatchInfo.RoundedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(87)))), ((int)(((byte)(89)))), ((int)(((byte)(94)))));
			this.m_pnlPatchInfo.RoundedBackgroundEgdeColor = System.Drawing.Color.FromArgb(((int)(((byte)(52)))), ((int)(((byte)(52)))), ((int)(((byte)(54)))));
			this.m_pnlPatchInfo.Size = new System.Drawing.Size(227, 747);
			this.m_pnlPatchInfo.TabIndex = 2;
			// 
			// m_picLogo
			// 
			this.m_picLogo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(52)))), ((int)(((byte)(55)))));
			this.m_picLogo.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_picLogo.Image = global::GameSynth.Properties.Resources.CommandPanelLogo;
			this.m_picLogo.Location = new System.Drawing.Point(1244, 0);
			this.m_picLogo.Margin = new System.Windows.Forms.Padding(0);
			this.m_picLogo.MaximumSize = new System.Drawing.Size(233, 76);
			this.m_picLogo.MinimumSize = new System.Drawing.Size(233, 76);
			this.m_picLogo.Name = "m_picLogo";
			this.m_picLogo.Size = new System.Drawing.Size(233, 76);
			this.m_picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.m_picLogo.TabIndex = 79;
			this.m_picLogo.TabStop = false;
			// 
			// m_btnPlay
			// 
			this.m_btnPlay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_btnPlay.FocusedRectangleColor = System.Drawing.Color.White;
			this.m_btnPlay.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
			this.m_btnPlay.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_Play_Disabled;
			this.m_btnPlay.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_Play_Hot;
			this.m_btnPlay.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_Play_Normal;
			this.m_btnPlay.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_Play_Pressed;
			this.m_btnPlay.Image = global::GameSynth.Properties.Resources.GSBTN_Play_Normal;
			this.m_btnPlay.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
			this.m_btnPlay.Location = new System.Drawing.Point(12, 849);
			this.m_btnPlay.Name = "m_btnPlay";
			this.m_btnPlay.Size = new System.Drawing.Size(50, 50);
			this.m_btnPlay.TabIndex = 3;
			this.m_btnPlay.Text = "gameSynthButton1";
			this.m_btnPlay.UseVisualStyleBackColor = false;
			// 
			// m_sliderRandomRangeEfficiency
			// 
			this.m_sliderRandomRangeEfficiency.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_sliderRandomRangeEfficiency.ColorOfRandomArea = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(246)))), ((int)(((byte)(0)))));
			this.m_sliderRandomRangeEfficiency.ColorOfSlideArea = System.Drawing.Color.FromArgb(((int)(((byte)(14)))), ((int)(((byte)(14)))), ((int)(((byte)(27)))));
			this.m_sliderRandomRangeEfficiency.ColorOfValueArea = System.Drawing.Color.FromArgb(((int)(((byte)(87)))), ((int)(((byte)(87)))), ((int)(((byte)(96)))));
			this.m_sliderRandomRangeEfficiency.DisplayValue = 0F;
			this.m_sliderRandomRangeEfficiency.DisplayValueScale = GameSynth.Data.NumberParameter.Scale.Linear;
			this.m_sliderRandomRangeEfficiency.IncrementalValueForRandom = 0.1F;
			this.m_sliderRandomRangeEfficiency.InnerValue = 0F;
			this.m_sliderRandomRangeEfficiency.LargeIncrementalValue = 0.5F;
			this.m_sliderRandomRangeEfficiency.Location = new System.Drawing.Point(68, 857);
			this.m_sliderRandomRangeEfficiency.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.m_sliderRandomRangeEfficiency.MaximumRandomValue = 1F;
			this.m_sliderRandomRangeEfficiency.Name = "m_sliderRandomRangeEfficiency";
			this.m_sliderRandomRangeEfficiency.RandomValue = 0F;
			this.m_sliderRandomRangeEfficiency.Size = new System.Drawing.Size(171, 22);
			this.m_sliderRandomRangeEfficiency.SlidableAreaHeight = 6;
			this.m_sliderRandomRangeEfficiency.SmallIncrementalValue = 0.1F;
			this.m_sliderRandomRangeEfficiency.TabIndex = 7;
			this.m_sliderRandomRangeEfficiency.ThumbColor = System.Drawing.Color.Black;
			this.m_sliderRandomRangeEfficiency.ThumbHeight = 22;
			this.m_sliderRandomRangeEfficiency.ThumbImage = ((System.Drawing.Image)(resources.GetObject("m_sliderRandomRangeEfficiency.ThumbImage")));
			this.m_sliderRandomRangeEfficiency.ThumbWidth = 22;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label1.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.White;
			this.label1.Location = new System.Drawing.Point(78, 843);
			this.label1.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(79, 12);
			this.label1.TabIndex = 4;
			this.label1.Text = "Variation";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lblValue
			// 
			this.m_lblValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_lblValue.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_lblValue.ForeColor = System.Drawing.Color.White;
			this.m_lblValue.Location = new System.Drawing.Point(163, 843);
			this.m_lblValue.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
			this.m_lblValue.Name = "m_lblValue";
			this.m_lblValue.Size = new System.Drawing.Size(54, 12);
			this.m_lblValue.TabIndex = 5;
			this.m_lblValue.Text = "0";
			this.m_lblValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label3
			// 
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label3.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label3.ForeColor = System.Drawing.Color.White;
			this.label3.Location = new System.Drawing.Point(217, 843);
			this.label3.Margin = new System.Windows.Forms.Padding(0, 1, 3, 1);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(14, 12);
			this.label3.TabIndex = 6;
			this.label3.Text = "%";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.ForeColor = System.Drawing.Color.White;
			this.label2.Location = new System.Drawing.Point(160, 754);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(57, 25);
			this.label2.TabIndex = 82;
			this.label2.Text = "0";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// gameSynthButton1
			// 
			this.gameSynthButton1.FocusedRectangleColor = System.Drawing.Color.White;
			this.gameSynthButton1.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
			this.gameSynthButton1.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_Play_Disabled;
			this.gameSynthButton1.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_Play_Hot;
			this.gameSynthButton1.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_Play_Normal;
			this.gameSynthButton1.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_Play_Pressed;
			this.gameSynthButton1.Image = global::GameSynth.Properties.Resources.GSBTN_Play_Normal;
			this.gameSynthButton1.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
			this.gameSynthButton1.Location = new System.Drawing.Point(12, 729);
			this.gameSynthButton1.Name = "gameSynthButton1";
			this.gameSynthButton1.Size = new System.Drawing.Size(50, 50);
			this.gameSynthButton1.TabIndex = 5;
			this.gameSynthButton1.Text = "gameSynthButton1";
			this.gameSynthButton1.UseVisualStyleBackColor = true;
			// 
			// m_pnlVuMeter
			// 
			this.m_pnlVuMeter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_pnlVuMeter.Location = new System.Drawing.Point(68, 881);
			this.m_pnlVuMeter.Margin = new System.Windows.Forms.Padding(3, 1, 3, 3);
			this.m_pnlVuMeter.Name = "m_pnlVuMeter";
			this.m_pnlVuMeter.Size = new System.Drawing.Size(171, 18);
			this.m_pnlVuMeter.TabIndex = 8;
			// 
			// m_pnlEditorParent
			// 
			this.m_pnlEditorParent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_pnlEditorParent.AutoScroll = true;
			this.m_pnlEditorParent.Location = new System.Drawing.Point(245, 92);
			this.m_pnlEditorParent.Name = "m_pnlEditorParent";
			this.m_pnlEditorParent.ReturnAutoScrollPositionFromScrollToControl = false;
			this.m_pnlEditorParent.Size = new System.Drawing.Size(1223, 807);
			this.m_pnlEditorParent.TabIndex = 80;
			// 
			// MainForm
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
			this.ClientSize = new System.Drawing.Size(1480, 911);
			this.Controls.Add(this.m_pnlEditorParent);
			this.Controls.Add(this.m_pnlVuMeter);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.m_sliderRandomRangeEfficiency);
			this.Controls.Add(this.m_lblValue);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.m_btnPlay);
			this.Controls.Add(this.m_picGameSynthLogo);
			this.Controls.Add(this.m_pnlPatchInfo);
			this.Controls.Add(this.m_synthesizerSelector);
			this.Controls.Add(this.controlPanel1);
			this.DoubleBuffered = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(1227, 500);
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "GameSynth v1.1";
			((System.ComponentModel.ISupportInitialize)(this.m_picGameSynthLogo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_picLogo)).EndInit();
			this.ResumeLayout(false);

        }

        #endregion

        private GameSynth.Controls.ControlPanel controlPanel1;
        private GameSynth.Controls.ControlPanel controlPanel2;
        private Controls.SoundModelSelectorV2 m_synthesizerSelector;
        private System.Windows.Forms.PictureBox m_picGameSynthLogo;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private GameSynth.Controls.PatchInfoPanel m_pnlPatchInfo;
        private Controls.GameSynthButton m_btnPlay;
        private GameSynthRandomRangeSlider m_sliderRandomRangeEfficiency;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label m_lblValue;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private GameSynth.Controls.GameSynthButton gameSynthButton1;
        private System.Windows.Forms.PictureBox m_picLogo;
        private Controls.GameSynthDoubleBufferedPanel m_pnlVuMeter;
        private Controls.GameSynthCustomScrollBarPanel3 m_pnlEditorParent;
    }
}
