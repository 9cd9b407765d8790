namespace GameSynth
{
    partial class FilterBankModuleDataEditForm
    {
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 디자이너에서 생성한 코드

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다.
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent()
        {
            GameSynth.Controls.SpectralPanel.MultiSelectionRectangleVisualSettings multiSelectionRectangleVisualSettings1 = new GameSynth.Controls.SpectralPanel.MultiSelectionRectangleVisualSettings();
            GameSynth.Controls.SpectralPanel.PeakVisualSettings peakVisualSettings1 = new GameSynth.Controls.SpectralPanel.PeakVisualSettings();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterBankModuleDataEditForm));
            this.gameSynthDoubleBufferedPanel1 = new GameSynth.Controls.GameSynthDoubleBufferedPanel();
            this.m_pnlUtilities = new GameSynth.Controls.GameSynthDoubleBufferedPanel();
            this.m_btnMinus = new GameSynth.Controls.GameSynthButton();
            this.m_btnPlus = new GameSynth.Controls.GameSynthButton();
            this.m_btnAlign = new GameSynth.Controls.GameSynthButton();
            this.m_btnBand = new GameSynth.Controls.GameSynthButton();
            this.m_btnMoveDown = new GameSynth.Controls.GameSynthButton();
            this.m_btnMoveUp = new GameSynth.Controls.GameSynthButton();
            this.m_btnMoveRight = new GameSynth.Controls.GameSynthButton();
            this.m_btnMoveLeft = new GameSynth.Controls.GameSynthButton();
            this.m_btnClear = new GameSynth.Controls.GameSynthButton();
            this.m_btnRandomize = new GameSynth.Controls.GameSynthButton();
            this.m_pnlFilterBank = new GameSynth.Controls.SpectralPanel();
            this.m_btnOk = new GameSynth.Controls.GameSynthButton();
            this.m_btnCancel = new GameSynth.Controls.GameSynthButton();
            this.gameSynthDoubleBufferedPanel1.SuspendLayout();
            this.m_pnlUtilities.SuspendLayout();
            this.SuspendLayout();
            // 
            // gameSynthDoubleBufferedPanel1
            // 
            this.gameSynthDoubleBufferedPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gameSynthDoubleBufferedPanel1.Controls.Add(this.m_pnlUtilities);
            this.gameSynthDoubleBufferedPanel1.Controls.Add(this.m_pnlFilterBank);
            this.gameSynthDoubleBufferedPanel1.Location = new System.Drawing.Point(10, 31);
            this.gameSynthDoubleBufferedPanel1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 9);
            this.gameSynthDoubleBufferedPanel1.Name = "gameSynthDoubleBufferedPanel1";
            this.gameSynthDoubleBufferedPanel1.Size = new System.Drawing.Size(784, 440);
            this.gameSynthDoubleBufferedPanel1.TabIndex = 0;
            // 
            // m_pnlUtilities
            // 
            this.m_pnlUtilities.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlUtilities.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(87)))), ((int)(((byte)(89)))), ((int)(((byte)(94)))));
            this.m_pnlUtilities.Controls.Add(this.m_btnMinus);
            this.m_pnlUtilities.Controls.Add(this.m_btnPlus);
            this.m_pnlUtilities.Controls.Add(this.m_btnAlign);
            this.m_pnlUtilities.Controls.Add(this.m_btnBand);
            this.m_pnlUtilities.Controls.Add(this.m_btnMoveDown);
            this.m_pnlUtilities.Controls.Add(this.m_btnMoveUp);
            this.m_pnlUtilities.Controls.Add(this.m_btnMoveRight);
            this.m_pnlUtilities.Controls.Add(this.m_btnMoveLeft);
            this.m_pnlUtilities.Controls.Add(this.m_btnClear);
            this.m_pnlUtilities.Controls.Add(this.m_btnRandomize);
            this.m_pnlUtilities.Location = new System.Drawing.Point(0, 420);
            this.m_pnlUtilities.Margin = new System.Windows.Forms.Padding(0);
            this.m_pnlUtilities.Name = "m_pnlUtilities";
            this.m_pnlUtilities.Padding = new System.Windows.Forms.Padding(3, 1, 0, 1);
            this.m_pnlUtilities.Size = new System.Drawing.Size(784, 20);
            this.m_pnlUtilities.TabIndex = 1;
            // 
            // m_btnMinus
            // 
            this.m_btnMinus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnMinus.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnMinus.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnMinus.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Minus_Disabled;
            this.m_btnMinus.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Minus_Hot;
            this.m_btnMinus.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Minus_Normal;
            this.m_btnMinus.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Minus_Pressed;
            this.m_btnMinus.Image = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Minus_Normal;
            this.m_btnMinus.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnMinus.Location = new System.Drawing.Point(129, 1);
            this.m_btnMinus.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnMinus.Name = "m_btnMinus";
            this.m_btnMinus.Size = new System.Drawing.Size(18, 18);
            this.m_btnMinus.TabIndex = 7;
            this.m_btnMinus.Text = "gameSynthButton5";
            this.m_btnMinus.UseVisualStyleBackColor = true;
            // 
            // m_btnPlus
            // 
            this.m_btnPlus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnPlus.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnPlus.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnPlus.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Plus_Disable;
            this.m_btnPlus.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Plus_Hot;
            this.m_btnPlus.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Plus_Normal;
            this.m_btnPlus.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Plus_Pressed;
            this.m_btnPlus.Image = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Plus_Normal;
            this.m_btnPlus.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnPlus.Location = new System.Drawing.Point(111, 1);
            this.m_btnPlus.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnPlus.Name = "m_btnPlus";
            this.m_btnPlus.Size = new System.Drawing.Size(18, 18);
            this.m_btnPlus.TabIndex = 6;
            this.m_btnPlus.Text = "gameSynthButton5";
            this.m_btnPlus.UseVisualStyleBackColor = true;
            // 
            // m_btnAlign
            // 
            this.m_btnAlign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnAlign.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnAlign.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnAlign.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Align_Disabled;
            this.m_btnAlign.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Align_Hot;
            this.m_btnAlign.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Align_Normal;
            this.m_btnAlign.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Align_Pressed;
            this.m_btnAlign.Image = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Align_Normal;
            this.m_btnAlign.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnAlign.Location = new System.Drawing.Point(165, 1);
            this.m_btnAlign.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnAlign.Name = "m_btnAlign";
            this.m_btnAlign.Size = new System.Drawing.Size(18, 18);
            this.m_btnAlign.TabIndex = 9;
            this.m_btnAlign.Text = "gameSynthButton7";
            this.m_btnAlign.UseVisualStyleBackColor = true;
            // 
            // m_btnBand
            // 
            this.m_btnBand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnBand.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnBand.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnBand.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Band_Disabled;
            this.m_btnBand.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Band_Hot;
            this.m_btnBand.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Band_Normal;
            this.m_btnBand.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Band_Pressed;
            this.m_btnBand.Image = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Band_Normal;
            this.m_btnBand.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnBand.Location = new System.Drawing.Point(147, 1);
            this.m_btnBand.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnBand.Name = "m_btnBand";
            this.m_btnBand.Size = new System.Drawing.Size(18, 18);
            this.m_btnBand.TabIndex = 8;
            this.m_btnBand.Text = "gameSynthButton6";
            this.m_btnBand.UseVisualStyleBackColor = true;
            // 
            // m_btnMoveDown
            // 
            this.m_btnMoveDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnMoveDown.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnMoveDown.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnMoveDown.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Down_Disabled;
            this.m_btnMoveDown.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Down_Hot;
            this.m_btnMoveDown.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Down_Normal;
            this.m_btnMoveDown.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Down_Pressed;
            this.m_btnMoveDown.Image = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Down_Normal;
            this.m_btnMoveDown.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnMoveDown.Location = new System.Drawing.Point(93, 1);
            this.m_btnMoveDown.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnMoveDown.Name = "m_btnMoveDown";
            this.m_btnMoveDown.Size = new System.Drawing.Size(18, 18);
            this.m_btnMoveDown.TabIndex = 5;
            this.m_btnMoveDown.Text = "gameSynthButton5";
            this.m_btnMoveDown.UseVisualStyleBackColor = true;
            // 
            // m_btnMoveUp
            // 
            this.m_btnMoveUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnMoveUp.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnMoveUp.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnMoveUp.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Up_Disabled;
            this.m_btnMoveUp.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Up_Hot;
            this.m_btnMoveUp.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Up_Normal;
            this.m_btnMoveUp.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Up_Pressed;
            this.m_btnMoveUp.Image = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Up_Normal;
            this.m_btnMoveUp.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnMoveUp.Location = new System.Drawing.Point(75, 1);
            this.m_btnMoveUp.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnMoveUp.Name = "m_btnMoveUp";
            this.m_btnMoveUp.Size = new System.Drawing.Size(18, 18);
            this.m_btnMoveUp.TabIndex = 4;
            this.m_btnMoveUp.Text = "gameSynthButton4";
            this.m_btnMoveUp.UseVisualStyleBackColor = true;
            // 
            // m_btnMoveRight
            // 
            this.m_btnMoveRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnMoveRight.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnMoveRight.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnMoveRight.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Right_Disabled;
            this.m_btnMoveRight.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Right_Hot;
            this.m_btnMoveRight.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Right_Normal;
            this.m_btnMoveRight.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Right_Pressed;
            this.m_btnMoveRight.Image = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Right_Normal;
            this.m_btnMoveRight.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnMoveRight.Location = new System.Drawing.Point(57, 1);
            this.m_btnMoveRight.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnMoveRight.Name = "m_btnMoveRight";
            this.m_btnMoveRight.Size = new System.Drawing.Size(18, 18);
            this.m_btnMoveRight.TabIndex = 3;
            this.m_btnMoveRight.Text = "gameSynthButton3";
            this.m_btnMoveRight.UseVisualStyleBackColor = true;
            // 
            // m_btnMoveLeft
            // 
            this.m_btnMoveLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnMoveLeft.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnMoveLeft.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnMoveLeft.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Left_Disabled;
            this.m_btnMoveLeft.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Left_Hot;
            this.m_btnMoveLeft.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Left_Normal;
            this.m_btnMoveLeft.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Left_Pressed;
            this.m_btnMoveLeft.Image = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Left_Normal;
            this.m_btnMoveLeft.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnMoveLeft.Location = new System.Drawing.Point(39, 1);
            this.m_btnMoveLeft.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnMoveLeft.Name = "m_btnMoveLeft";
            this.m_btnMoveLeft.Size = new System.Drawing.Size(18, 18);
            this.m_btnMoveLeft.TabIndex = 2;
            this.m_btnMoveLeft.Text = "gameSynthButton2";
            this.m_btnMoveLeft.UseVisualStyleBackColor = true;
            // 
            // m_btnClear
            // 
            this.m_btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnClear.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnClear.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnClear.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_SampleListClear_Disabled;
            this.m_btnClear.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_SampleListClear_Hot;
            this.m_btnClear.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_SampleListClear_Normal;
            this.m_btnClear.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_SampleListClear_Pressed;
            this.m_btnClear.Image = global::GameSynth.Properties.Resources.GSBTN_SampleListClear_Normal;
            this.m_btnClear.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnClear.Location = new System.Drawing.Point(21, 1);
            this.m_btnClear.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnClear.Name = "m_btnClear";
            this.m_btnClear.Size = new System.Drawing.Size(18, 18);
            this.m_btnClear.TabIndex = 1;
            this.m_btnClear.Text = "gameSynthButton1";
            this.m_btnClear.UseVisualStyleBackColor = true;
            // 
            // m_btnRandomize
            // 
            this.m_btnRandomize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnRandomize.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnRandomize.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnRandomize.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Random_Disabled;
            this.m_btnRandomize.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Random_Hot;
            this.m_btnRandomize.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Random_Normal;
            this.m_btnRandomize.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Random_Pressed;
            this.m_btnRandomize.Image = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Random_Normal;
            this.m_btnRandomize.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnRandomize.Location = new System.Drawing.Point(3, 1);
            this.m_btnRandomize.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnRandomize.Name = "m_btnRandomize";
            this.m_btnRandomize.Size = new System.Drawing.Size(18, 18);
            this.m_btnRandomize.TabIndex = 0;
            this.m_btnRandomize.Text = "gameSynthButton1";
            this.m_btnRandomize.UseVisualStyleBackColor = true;
            // 
            // m_pnlFilterBank
            // 
            this.m_pnlFilterBank.CurrentExclusionDrawMode = GameSynth.Controls.SpectralPanel.MaximumPeakExclusionDrawMode.Gray;
            this.m_pnlFilterBank.CurrentExclusionMode = GameSynth.Controls.SpectralPanel.MaximumPeakExclusionMode.LowestOne;
            this.m_pnlFilterBank.FrameColor = System.Drawing.Color.Black;
            this.m_pnlFilterBank.GridHorizontalLineCount = ((uint)(10u));
            this.m_pnlFilterBank.GridVerticalLineCount = ((uint)(10u));
            this.m_pnlFilterBank.InitialPeakDegreeAngle = 0F;
            this.m_pnlFilterBank.Location = new System.Drawing.Point(0, 0);
            this.m_pnlFilterBank.Margin = new System.Windows.Forms.Padding(0);
            this.m_pnlFilterBank.MaximumPeakCount = ((uint)(8u));
            this.m_pnlFilterBank.MaximumPeakDegreeAngle = 120F;
            this.m_pnlFilterBank.MinimumPeakDegreeAngle = 0F;
            multiSelectionRectangleVisualSettings1.EdgeColor = System.Drawing.Color.Black;
            multiSelectionRectangleVisualSettings1.EdgeDashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            multiSelectionRectangleVisualSettings1.EdgeWidth = 1F;
            multiSelectionRectangleVisualSettings1.FillAlpha = ((byte)(128));
            multiSelectionRectangleVisualSettings1.FillColor = System.Drawing.Color.White;
            this.m_pnlFilterBank.MultiSelectionRectangleVisual = multiSelectionRectangleVisualSettings1;
            this.m_pnlFilterBank.Name = "m_pnlFilterBank";
            this.m_pnlFilterBank.NoPeakText = "";
            this.m_pnlFilterBank.Peaks = new PeakData[0];
            peakVisualSettings1.EdgeWidth = 1F;
            peakVisualSettings1.HotEdgeColor = System.Drawing.Color.Gray;
            peakVisualSettings1.NormalEdgeColor = System.Drawing.Color.Black;
            peakVisualSettings1.Radius = 1F;
            peakVisualSettings1.SelectedEdgeColor = System.Drawing.Color.White;
            this.m_pnlFilterBank.PeakVisual = peakVisualSettings1;
            this.m_pnlFilterBank.SelectedPeakIndex = ((uint)(4294967295u));
            this.m_pnlFilterBank.ShiftXPositionValue = 0.001F;
            this.m_pnlFilterBank.ShiftYPositionValue = 0.001F;
            this.m_pnlFilterBank.Size = new System.Drawing.Size(784, 420);
            this.m_pnlFilterBank.TabIndex = 0;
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
            this.m_btnOk.Location = new System.Drawing.Point(658, 483);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(65, 19);
            this.m_btnOk.TabIndex = 1;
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
            this.m_btnCancel.Location = new System.Drawing.Point(729, 483);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(65, 19);
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Text = "gameSynthButton2";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // FilterBankModuleDataEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Caption = "Filter Bank";
            this.ClientSize = new System.Drawing.Size(803, 511);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.gameSynthDoubleBufferedPanel1);
            this.DrawIconBackground = false;
            this.DrawSpecialIcon = false;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FilterBankModuleDataEditForm";
            this.Padding = new System.Windows.Forms.Padding(6, 27, 6, 6);
            this.Text = "FilterBankModuleDataEditForm";
            this.gameSynthDoubleBufferedPanel1.ResumeLayout(false);
            this.m_pnlUtilities.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private GameSynth.Controls.GameSynthDoubleBufferedPanel gameSynthDoubleBufferedPanel1;
        private GameSynth.Controls.GameSynthButton m_btnOk;
        private GameSynth.Controls.GameSynthButton m_btnCancel;
        private GameSynth.Controls.SpectralPanel m_pnlFilterBank;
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
