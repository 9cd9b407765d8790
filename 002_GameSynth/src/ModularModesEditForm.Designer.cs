using System.Drawing;
using System.Windows.Forms;
using GameSynth.Controls;
using Drawing2D = System.Drawing.Drawing2D;

namespace GameSynth
{
	partial class ModularModesEditForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            ResonantPanel.MultiSelectionRectangleVisualSettings multiSelectionRectangleVisualSettings2 = new GameSynth.Controls.ResonantPanel.MultiSelectionRectangleVisualSettings();
            ResonantPanel.PeakVisualSettings peakVisualSettings2 = new GameSynth.Controls.ResonantPanel.PeakVisualSettings();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModularModesEditForm));
            m_pnlModes = new GameSynth.Controls.ResonantPanel();
            m_pnlUtilities = new GameSynth.Controls.GameSynthDoubleBufferedPanel();
            m_btnCancel = new GameSynth.Controls.GameSynthButton();
            m_btnMinus = new GameSynth.Controls.GameSynthButton();
            m_btnPlus = new GameSynth.Controls.GameSynthButton();
            m_btnAlign = new GameSynth.Controls.GameSynthButton();
            m_btnBand = new GameSynth.Controls.GameSynthButton();
            m_btnMoveDown = new GameSynth.Controls.GameSynthButton();
            m_btnMoveUp = new GameSynth.Controls.GameSynthButton();
            m_btnMoveRight = new GameSynth.Controls.GameSynthButton();
            m_btnMoveLeft = new GameSynth.Controls.GameSynthButton();
            m_btnClear = new GameSynth.Controls.GameSynthButton();
            m_btnRandomize = new GameSynth.Controls.GameSynthButton();
            m_btnOk = new GameSynth.Controls.GameSynthButton();
            m_pnlUtilities.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pnlModes
            // 
            m_pnlModes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            m_pnlModes.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            m_pnlModes.CurrentExclusionDrawMode = GameSynth.Controls.ResonantPanel.MaximumPeakExclusionDrawMode.Gray;
            m_pnlModes.CurrentExclusionMode = GameSynth.Controls.ResonantPanel.MaximumPeakExclusionMode.LowestOne;
            m_pnlModes.IncrementColorValue = 0.05F;
            m_pnlModes.Location = new System.Drawing.Point(9, 34);
            m_pnlModes.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            m_pnlModes.MaximumPeakCount = ((uint)(8u));
            multiSelectionRectangleVisualSettings2.EdgeColor = System.Drawing.Color.Black;
            multiSelectionRectangleVisualSettings2.EdgeDashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            multiSelectionRectangleVisualSettings2.EdgeWidth = 1F;
            multiSelectionRectangleVisualSettings2.FillAlpha = ((byte)(128));
            multiSelectionRectangleVisualSettings2.FillColor = System.Drawing.Color.White;
            m_pnlModes.MultiSelectionRectangleVisual = multiSelectionRectangleVisualSettings2;
            m_pnlModes.Name = "m_pnlModes";
            m_pnlModes.Peaks = new GameSynth.Controls.ResonantPanel.PeakData[] {};
            peakVisualSettings2.EdgeWidth = 1F;
            peakVisualSettings2.HotEdgeColor = System.Drawing.Color.Gray;
            peakVisualSettings2.NormalEdgeColor = System.Drawing.Color.Black;
            peakVisualSettings2.Radius = 1F;
            peakVisualSettings2.SelectedEdgeColor = System.Drawing.Color.White;
            m_pnlModes.PeakVisual = peakVisualSettings2;
            m_pnlModes.SelectedPeakIndex = uint.MaxValue;
            m_pnlModes.ShiftXPositionValue = 1E-3F;
            m_pnlModes.ShiftYPositionValue = 1E-3F;
            m_pnlModes.Size = new System.Drawing.Size(785, 417);
            m_pnlModes.TabIndex = 0;
            // 
            // m_pnlUtilities
            // 
            m_pnlUtilities.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(87)))), ((int)(((byte)(89)))), ((int)(((byte)(94)))));
            m_pnlUtilities.Controls.Add(m_btnMinus);
            m_pnlUtilities.Controls.Add(m_btnPlus);
            m_pnlUtilities.Controls.Add(m_btnAlign);
            m_pnlUtilities.Controls.Add(m_btnBand);
            m_pnlUtilities.Controls.Add(m_btnMoveDown);
            m_pnlUtilities.Controls.Add(m_btnMoveUp);
            m_pnlUtilities.Controls.Add(m_btnMoveRight);
            m_pnlUtilities.Controls.Add(m_btnMoveLeft);
            m_pnlUtilities.Controls.Add(m_btnClear);
            m_pnlUtilities.Controls.Add(m_btnRandomize);
            m_pnlUtilities.Location = new System.Drawing.Point(9, 451);
            m_pnlUtilities.Margin = new System.Windows.Forms.Padding(3, 0, 3, 9);
            m_pnlUtilities.Name = "m_pnlUtilities";
            m_pnlUtilities.Padding = new System.Windows.Forms.Padding(3, 1, 0, 1);
            m_pnlUtilities.Size = new System.Drawing.Size(785, 20);
            m_pnlUtilities.TabIndex = 1;
            // 
            // m_btnCancel
            // 
            m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            m_btnCancel.FocusedRectangleColor = System.Drawing.Color.White;
            m_btnCancel.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            m_btnCancel.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeDisabledImage")));
            m_btnCancel.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeHotImage")));
            m_btnCancel.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeNomalImage")));
            m_btnCancel.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForePressedImage")));
            m_btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.Image")));
            m_btnCancel.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Cancel;
            m_btnCancel.Location = new System.Drawing.Point(729, 483);
            m_btnCancel.Name = "m_btnCancel";
            m_btnCancel.Size = new System.Drawing.Size(65, 19);
            m_btnCancel.TabIndex = 3;
            m_btnCancel.Text = "gameSynthButton2";
            m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // m_btnMinus
            // 
            m_btnMinus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            m_btnMinus.FocusedRectangleColor = System.Drawing.Color.White;
            m_btnMinus.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            m_btnMinus.ForeDisabledImage = Properties.Resources.GSBTN_EnvelopeModule_Minus_Disabled;
            m_btnMinus.ForeHotImage = Properties.Resources.GSBTN_EnvelopeModule_Minus_Hot;
            m_btnMinus.ForeNomalImage = Properties.Resources.GSBTN_EnvelopeModule_Minus_Normal;
            m_btnMinus.ForePressedImage = Properties.Resources.GSBTN_EnvelopeModule_Minus_Pressed;
            m_btnMinus.Image = Properties.Resources.GSBTN_EnvelopeModule_Minus_Normal;
            m_btnMinus.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            m_btnMinus.Location = new System.Drawing.Point(129, 1);
            m_btnMinus.Margin = new System.Windows.Forms.Padding(0);
            m_btnMinus.Name = "m_btnMinus";
            m_btnMinus.Size = new System.Drawing.Size(18, 18);
            m_btnMinus.TabIndex = 9;
            m_btnMinus.Text = "gameSynthButton7";
            m_btnMinus.UseVisualStyleBackColor = true;
            // 
            // m_btnPlus
            // 
            m_btnPlus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            m_btnPlus.FocusedRectangleColor = System.Drawing.Color.White;
            m_btnPlus.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            m_btnPlus.ForeDisabledImage = Properties.Resources.GSBTN_EnvelopeModule_Plus_Disable;
            m_btnPlus.ForeHotImage = Properties.Resources.GSBTN_EnvelopeModule_Plus_Hot;
            m_btnPlus.ForeNomalImage = Properties.Resources.GSBTN_EnvelopeModule_Plus_Normal;
            m_btnPlus.ForePressedImage = Properties.Resources.GSBTN_EnvelopeModule_Plus_Pressed;
            m_btnPlus.Image = Properties.Resources.GSBTN_EnvelopeModule_Plus_Normal;
            m_btnPlus.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            m_btnPlus.Location = new System.Drawing.Point(111, 1);
            m_btnPlus.Margin = new System.Windows.Forms.Padding(0);
            m_btnPlus.Name = "m_btnPlus";
            m_btnPlus.Size = new System.Drawing.Size(18, 18);
            m_btnPlus.TabIndex = 8;
            m_btnPlus.Text = "gameSynthButton7";
            m_btnPlus.UseVisualStyleBackColor = true;
            // 
            // m_btnAlign
            // 
            m_btnAlign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            m_btnAlign.FocusedRectangleColor = System.Drawing.Color.White;
            m_btnAlign.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            m_btnAlign.ForeDisabledImage = Properties.Resources.GSBTN_EnvelopeModule_Align_Disabled;
            m_btnAlign.ForeHotImage = Properties.Resources.GSBTN_EnvelopeModule_Align_Hot;
            m_btnAlign.ForeNomalImage = Properties.Resources.GSBTN_EnvelopeModule_Align_Normal;
            m_btnAlign.ForePressedImage = Properties.Resources.GSBTN_EnvelopeModule_Align_Pressed;
            m_btnAlign.Image = Properties.Resources.GSBTN_EnvelopeModule_Align_Normal;
            m_btnAlign.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            m_btnAlign.Location = new System.Drawing.Point(165, 1);
            m_btnAlign.Margin = new System.Windows.Forms.Padding(0);
            m_btnAlign.Name = "m_btnAlign";
            m_btnAlign.Size = new System.Drawing.Size(18, 18);
            m_btnAlign.TabIndex = 7;
            m_btnAlign.Text = "gameSynthButton7";
            m_btnAlign.UseVisualStyleBackColor = true;
            // 
            // m_btnBand
            // 
            m_btnBand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            m_btnBand.FocusedRectangleColor = System.Drawing.Color.White;
            m_btnBand.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            m_btnBand.ForeDisabledImage = Properties.Resources.GSBTN_EnvelopeModule_Band_Disabled;
            m_btnBand.ForeHotImage = Properties.Resources.GSBTN_EnvelopeModule_Band_Hot;
            m_btnBand.ForeNomalImage = Properties.Resources.GSBTN_EnvelopeModule_Band_Normal;
            m_btnBand.ForePressedImage = Properties.Resources.GSBTN_EnvelopeModule_Band_Pressed;
            m_btnBand.Image = Properties.Resources.GSBTN_EnvelopeModule_Band_Normal;
            m_btnBand.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            m_btnBand.Location = new System.Drawing.Point(147, 1);
            m_btnBand.Margin = new System.Windows.Forms.Padding(0);
            m_btnBand.Name = "m_btnBand";
            m_btnBand.Size = new System.Drawing.Size(18, 18);
            m_btnBand.TabIndex = 6;
            m_btnBand.Text = "gameSynthButton6";
            m_btnBand.UseVisualStyleBackColor = true;
            // 
            // m_btnMoveDown
            // 
            m_btnMoveDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            m_btnMoveDown.FocusedRectangleColor = System.Drawing.Color.White;
            m_btnMoveDown.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            m_btnMoveDown.ForeDisabledImage = Properties.Resources.GSBTN_EnvelopeModule_Down_Disabled;
            m_btnMoveDown.ForeHotImage = Properties.Resources.GSBTN_EnvelopeModule_Down_Hot;
            m_btnMoveDown.ForeNomalImage = Properties.Resources.GSBTN_EnvelopeModule_Down_Normal;
            m_btnMoveDown.ForePressedImage = Properties.Resources.GSBTN_EnvelopeModule_Down_Pressed;
            m_btnMoveDown.Image = Properties.Resources.GSBTN_EnvelopeModule_Down_Normal;
            m_btnMoveDown.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            m_btnMoveDown.Location = new System.Drawing.Point(93, 1);
            m_btnMoveDown.Margin = new System.Windows.Forms.Padding(0);
            m_btnMoveDown.Name = "m_btnMoveDown";
            m_btnMoveDown.Size = new System.Drawing.Size(18, 18);
            m_btnMoveDown.TabIndex = 5;
            m_btnMoveDown.Text = "gameSynthButton5";
            m_btnMoveDown.UseVisualStyleBackColor = true;
            // 
            // m_btnMoveUp
            // 
            m_btnMoveUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            m_btnMoveUp.FocusedRectangleColor = System.Drawing.Color.White;
            m_btnMoveUp.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            m_btnMoveUp.ForeDisabledImage = Properties.Resources.GSBTN_EnvelopeModule_Up_Disabled;
            m_btnMoveUp.ForeHotImage = Properties.Resources.GSBTN_EnvelopeModule_Up_Hot;
            m_btnMoveUp.ForeNomalImage = Properties.Resources.GSBTN_EnvelopeModule_Up_Normal;
            m_btnMoveUp.ForePressedImage = Properties.Resources.GSBTN_EnvelopeModule_Up_Pressed;
            m_btnMoveUp.Image = Properties.Resources.GSBTN_EnvelopeModule_Up_Normal;
            m_btnMoveUp.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            m_btnMoveUp.Location = new System.Drawing.Point(75, 1);
            m_btnMoveUp.Margin = new System.Windows.Forms.Padding(0);
            m_btnMoveUp.Name = "m_btnMoveUp";
            m_btnMoveUp.Size = new System.Drawing.Size(18, 18);
            m_btnMoveUp.TabIndex = 4;
            m_btnMoveUp.Text = "gameSynthButton4";
            m_btnMoveUp.UseVisualStyleBackColor = true;
            // 
            // m_btnMoveRight
            // 
            m_btnMoveRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            m_btnMoveRight.FocusedRectangleColor = System.Drawing.Color.White;
            m_btnMoveRight.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            m_btnMoveRight.ForeDisabledImage = Properties.Resources.GSBTN_EnvelopeModule_Right_Disabled;
            m_btnMoveRight.ForeHotImage = Properties.Resources.GSBTN_EnvelopeModule_Right_Hot;
            m_btnMoveRight.ForeNomalImage = Properties.Resources.GSBTN_EnvelopeModule_Right_Normal;
            m_btnMoveRight.ForePressedImage = Properties.Resources.GSBTN_EnvelopeModule_Right_Pressed;
            m_btnMoveRight.Image = Properties.Resources.GSBTN_EnvelopeModule_Right_Normal;
            m_btnMoveRight.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            m_btnMoveRight.Location = new System.Drawing.Point(57, 1);
            m_btnMoveRight.Margin = new System.Windows.Forms.Padding(0);
            m_btnMoveRight.Name = "m_btnMoveRight";
            m_btnMoveRight.Size = new System.Drawing.Size(18, 18);
            m_btnMoveRight.TabIndex = 3;
            m_btnMoveRight.Text = "gameSynthButton3";
            m_btnMoveRight.UseVisualStyleBackColor = true;
            // 
            // m_btnMoveLeft
            // 
            m_btnMoveLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            m_btnMoveLeft.FocusedRectangleColor = System.Drawing.Color.White;
            m_btnMoveLeft.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            m_btnMoveLeft.ForeDisabledImage = Properties.Resources.GSBTN_EnvelopeModule_Left_Disabled;
            m_btnMoveLeft.ForeHotImage = Properties.Resources.GSBTN_EnvelopeModule_Left_Hot;
            m_btnMoveLeft.ForeNomalImage = Properties.Resources.GSBTN_EnvelopeModule_Left_Normal;
            m_btnMoveLeft.ForePressedImage = Properties.Resources.GSBTN_EnvelopeModule_Left_Pressed;
            m_btnMoveLeft.Image = Properties.Resources.GSBTN_EnvelopeModule_Left_Normal;
            m_btnMoveLeft.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            m_btnMoveLeft.Location = new System.Drawing.Point(39, 1);
            m_btnMoveLeft.Margin = new System.Windows.Forms.Padding(0);
            m_btnMoveLeft.Name = "m_btnMoveLeft";
            m_btnMoveLeft.Size = new System.Drawing.Size(18, 18);
            m_btnMoveLeft.TabIndex = 2;
            m_btnMoveLeft.Text = "gameSynthButton2";
            m_btnMoveLeft.UseVisualStyleBackColor = true;
            // 
            // m_btnClear
            // 
            m_btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            m_btnClear.FocusedRectangleColor = System.Drawing.Color.White;
            m_btnClear.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            m_btnClear.ForeDisabledImage = Properties.Resources.GSBTN_SampleListClear_Disabled;
            m_btnClear.ForeHotImage = Properties.Resources.GSBTN_SampleListClear_Hot;
            m_btnClear.ForeNomalImage = Properties.Resources.GSBTN_SampleListClear_Normal;
            m_btnClear.ForePressedImage = Properties.Resources.GSBTN_SampleListClear_Pressed;
            m_btnClear.Image = Properties.Resources.GSBTN_SampleListClear_Normal;
            m_btnClear.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            m_btnClear.Location = new System.Drawing.Point(21, 1);
            m_btnClear.Margin = new System.Windows.Forms.Padding(0);
            m_btnClear.Name = "m_btnClear";
            m_btnClear.Size = new System.Drawing.Size(18, 18);
            m_btnClear.TabIndex = 1;
            m_btnClear.Text = "gameSynthButton1";
            m_btnClear.UseVisualStyleBackColor = true;
            // 
            // m_btnRandomize
            // 
            m_btnRandomize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            m_btnRandomize.FocusedRectangleColor = System.Drawing.Color.White;
            m_btnRandomize.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            m_btnRandomize.ForeDisabledImage = Properties.Resources.GSBTN_EnvelopeModule_Random_Disabled;
            m_btnRandomize.ForeHotImage = Properties.Resources.GSBTN_EnvelopeModule_Random_Hot;
            m_btnRandomize.ForeNomalImage = Properties.Resources.GSBTN_EnvelopeModule_Random_Normal;
            m_btnRandomize.ForePressedImage = Properties.Resources.GSBTN_EnvelopeModule_Random_Pressed;
            m_btnRandomize.Image = Properties.Resources.GSBTN_EnvelopeModule_Random_Normal;
            m_btnRandomize.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            m_btnRandomize.Location = new System.Drawing.Point(3, 1);
            m_btnRandomize.Margin = new System.Windows.Forms.Padding(0);
            m_btnRandomize.Name = "m_btnRandomize";
            m_btnRandomize.Size = new System.Drawing.Size(18, 18);
            m_btnRandomize.TabIndex = 0;
            m_btnRandomize.Text = "gameSynthButton1";
            m_btnRandomize.UseVisualStyleBackColor = true;
            // 
            // m_btnOk
            // 
            m_btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            m_btnOk.FocusedRectangleColor = System.Drawing.Color.White;
            m_btnOk.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            m_btnOk.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeDisabledImage")));
            m_btnOk.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeHotImage")));
            m_btnOk.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeNomalImage")));
            m_btnOk.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForePressedImage")));
            m_btnOk.Image = ((System.Drawing.Image)(resources.GetObject("m_btnOk.Image")));
            m_btnOk.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Ok;
            m_btnOk.Location = new System.Drawing.Point(658, 483);
            m_btnOk.Name = "m_btnOk";
            m_btnOk.Size = new System.Drawing.Size(65, 19);
            m_btnOk.TabIndex = 2;
            m_btnOk.Text = "gameSynthButton1";
            m_btnOk.UseVisualStyleBackColor = true;
            // 
            // ModularModesEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = m_btnCancel;
            this.Caption = "Modes";
            this.ClientSize = new System.Drawing.Size(803, 511);
            this.Controls.Add(m_pnlUtilities);
            this.Controls.Add(m_btnCancel);
            this.Controls.Add(m_btnOk);
            this.Controls.Add(m_pnlModes);
            this.DrawIconBackground = false;
            this.DrawSpecialIcon = false;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ModularModesEditForm";
            this.Padding = new System.Windows.Forms.Padding(6, 30, 6, 6);
            this.Text = "ModularModesEditForm";
            m_pnlUtilities.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion

		private GameSynth.Controls.ResonantPanel m_pnlModes;
		private GameSynth.Controls.GameSynthButton m_btnOk;
		private GameSynth.Controls.GameSynthButton m_btnCancel;
		private GameSynth.Controls.GameSynthDoubleBufferedPanel m_pnlUtilities;
		private GameSynth.Controls.GameSynthButton m_btnAlign;
		private GameSynth.Controls.GameSynthButton m_btnBand;
		private GameSynth.Controls.GameSynthButton m_btnMoveDown;
		private GameSynth.Controls.GameSynthButton m_btnMoveUp;
		private GameSynth.Controls.GameSynthButton m_btnMoveRight;
		private GameSynth.Controls.GameSynthButton m_btnMoveLeft;
		private GameSynth.Controls.GameSynthButton m_btnClear;
		private GameSynth.Controls.GameSynthButton m_btnRandomize;
		private GameSynth.Controls.GameSynthButton m_btnMinus;
		private GameSynth.Controls.GameSynthButton m_btnPlus;
	}
}
