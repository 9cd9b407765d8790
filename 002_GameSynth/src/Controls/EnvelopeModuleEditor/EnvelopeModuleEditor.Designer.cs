namespace GameSynth.Controls.EnvelopeModuleEditor
{
    partial class EnvelopeModuleEditor
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region コンポーネント デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pnlGridView = new GameSynth.Controls.EnvelopeModuleEditor.EnvelopeModuleGridView();
            this.m_pnlUtilities = new GameSynth.Controls.GameSynthDoubleBufferedPanel();
            this.m_btnSave = new GameSynth.Controls.GameSynthButton();
            this.m_btnLoad = new GameSynth.Controls.GameSynthButton();
            this.m_btnFlipY = new GameSynth.Controls.GameSynthButton();
            this.m_btnFlipX = new GameSynth.Controls.GameSynthButton();
            this.m_btnAlign = new GameSynth.Controls.GameSynthButton();
            this.m_btnBand = new GameSynth.Controls.GameSynthButton();
            this.m_btnMoveDown = new GameSynth.Controls.GameSynthButton();
            this.m_btnMoveUp = new GameSynth.Controls.GameSynthButton();
            this.m_btnMoveRight = new GameSynth.Controls.GameSynthButton();
            this.m_btnMoveLeft = new GameSynth.Controls.GameSynthButton();
            this.m_btnClear = new GameSynth.Controls.GameSynthButton();
            this.m_btnRandomize = new GameSynth.Controls.GameSynthButton();
            this.gameSynthButton1 = new GameSynth.Controls.GameSynthButton();
            this.gameSynthButton2 = new GameSynth.Controls.GameSynthButton();
            this.gameSynthButton3 = new GameSynth.Controls.GameSynthButton();
            this.gameSynthButton4 = new GameSynth.Controls.GameSynthButton();
            this.gameSynthButton5 = new GameSynth.Controls.GameSynthButton();
            this.gameSynthButton6 = new GameSynth.Controls.GameSynthButton();
            this.gameSynthButton7 = new GameSynth.Controls.GameSynthButton();
            this.m_btmBand = new GameSynth.Controls.GameSynthButton();
            this.m_pnlUtilities.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pnlGridView
            // 
            this.m_pnlGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlGridView.EnvelopeData = null;
            this.m_pnlGridView.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_pnlGridView.ForeColor = System.Drawing.Color.White;
            this.m_pnlGridView.Location = new System.Drawing.Point(0, 0);
            this.m_pnlGridView.Margin = new System.Windows.Forms.Padding(0);
            this.m_pnlGridView.Name = "m_pnlGridView";
            this.m_pnlGridView.Size = new System.Drawing.Size(791, 425);
            this.m_pnlGridView.TabIndex = 2;
            // 
            // m_pnlUtilities
            // 
            this.m_pnlUtilities.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(87)))), ((int)(((byte)(89)))), ((int)(((byte)(94)))));
            this.m_pnlUtilities.Controls.Add(this.m_btnSave);
            this.m_pnlUtilities.Controls.Add(this.m_btnLoad);
            this.m_pnlUtilities.Controls.Add(this.m_btnFlipY);
            this.m_pnlUtilities.Controls.Add(this.m_btnFlipX);
            this.m_pnlUtilities.Controls.Add(this.m_btnAlign);
            this.m_pnlUtilities.Controls.Add(this.m_btnBand);
            this.m_pnlUtilities.Controls.Add(this.m_btnMoveDown);
            this.m_pnlUtilities.Controls.Add(this.m_btnMoveUp);
            this.m_pnlUtilities.Controls.Add(this.m_btnMoveRight);
            this.m_pnlUtilities.Controls.Add(this.m_btnMoveLeft);
            this.m_pnlUtilities.Controls.Add(this.m_btnClear);
            this.m_pnlUtilities.Controls.Add(this.m_btnRandomize);
            this.m_pnlUtilities.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_pnlUtilities.Location = new System.Drawing.Point(0, 424);
            this.m_pnlUtilities.Margin = new System.Windows.Forms.Padding(0);
            this.m_pnlUtilities.Name = "m_pnlUtilities";
            this.m_pnlUtilities.Padding = new System.Windows.Forms.Padding(3, 1, 0, 1);
            this.m_pnlUtilities.Size = new System.Drawing.Size(791, 20);
            this.m_pnlUtilities.TabIndex = 1;
            // 
            // m_btnSave
            // 
            this.m_btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnSave.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnSave.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnSave.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Save_Disabled;
            this.m_btnSave.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Save_Hot;
            this.m_btnSave.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Save_Normal;
            this.m_btnSave.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Save_Pressed;
            this.m_btnSave.Image = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Save_Normal;
            this.m_btnSave.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnSave.Location = new System.Drawing.Point(201, 1);
            this.m_btnSave.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnSave.Name = "m_btnSave";
            this.m_btnSave.Size = new System.Drawing.Size(18, 18);
            this.m_btnSave.TabIndex = 11;
            this.m_btnSave.Text = "gameSynthButton7";
            this.m_btnSave.UseVisualStyleBackColor = true;
            // 
            // m_btnLoad
            // 
            this.m_btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnLoad.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnLoad.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnLoad.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Load_Disabled;
            this.m_btnLoad.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Load_Hot;
            this.m_btnLoad.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Load_Normal;
            this.m_btnLoad.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Load_Pressed;
            this.m_btnLoad.Image = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_Load_Normal;
            this.m_btnLoad.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnLoad.Location = new System.Drawing.Point(183, 1);
            this.m_btnLoad.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnLoad.Name = "m_btnLoad";
            this.m_btnLoad.Size = new System.Drawing.Size(18, 18);
            this.m_btnLoad.TabIndex = 10;
            this.m_btnLoad.Text = "gameSynthButton7";
            this.m_btnLoad.UseVisualStyleBackColor = true;
            // 
            // m_btnFlipY
            // 
            this.m_btnFlipY.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnFlipY.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnFlipY.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnFlipY.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_FlipY_Disabled;
            this.m_btnFlipY.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_FlipY_Hot;
            this.m_btnFlipY.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_FlipY_Normal;
            this.m_btnFlipY.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_FlipY_Pressed;
            this.m_btnFlipY.Image = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_FlipY_Normal;
            this.m_btnFlipY.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnFlipY.Location = new System.Drawing.Point(165, 1);
            this.m_btnFlipY.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnFlipY.Name = "m_btnFlipY";
            this.m_btnFlipY.Size = new System.Drawing.Size(18, 18);
            this.m_btnFlipY.TabIndex = 9;
            this.m_btnFlipY.Text = "gameSynthButton7";
            this.m_btnFlipY.UseVisualStyleBackColor = true;
            // 
            // m_btnFlipX
            // 
            this.m_btnFlipX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnFlipX.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnFlipX.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnFlipX.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_FlipX_Disabled;
            this.m_btnFlipX.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_FlipX_Hot;
            this.m_btnFlipX.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_FlipX_Normal;
            this.m_btnFlipX.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_FlipX_Pressed;
            this.m_btnFlipX.Image = global::GameSynth.Properties.Resources.GSBTN_EnvelopeModule_FlipX_Normal;
            this.m_btnFlipX.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnFlipX.Location = new System.Drawing.Point(147, 1);
            this.m_btnFlipX.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnFlipX.Name = "m_btnFlipX";
            this.m_btnFlipX.Size = new System.Drawing.Size(18, 18);
            this.m_btnFlipX.TabIndex = 8;
            this.m_btnFlipX.Text = "gameSynthButton7";
            this.m_btnFlipX.UseVisualStyleBackColor = true;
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
            this.m_btnAlign.Location = new System.Drawing.Point(129, 1);
            this.m_btnAlign.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnAlign.Name = "m_btnAlign";
            this.m_btnAlign.Size = new System.Drawing.Size(18, 18);
            this.m_btnAlign.TabIndex = 7;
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
            this.m_btnBand.Location = new System.Drawing.Point(111, 1);
            this.m_btnBand.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnBand.Name = "m_btnBand";
            this.m_btnBand.Size = new System.Drawing.Size(18, 18);
            this.m_btnBand.TabIndex = 6;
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
            // gameSynthButton1
            // 
            this.gameSynthButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.gameSynthButton1.FocusedRectangleColor = System.Drawing.Color.White;
            this.gameSynthButton1.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.gameSynthButton1.ForeDisabledImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Disabled;
            this.gameSynthButton1.ForeHotImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Hot;
            this.gameSynthButton1.ForeNomalImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Normal;
            this.gameSynthButton1.ForePressedImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Pressed;
            this.gameSynthButton1.Image = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Normal;
            this.gameSynthButton1.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.gameSynthButton1.Location = new System.Drawing.Point(21, 1);
            this.gameSynthButton1.Margin = new System.Windows.Forms.Padding(0);
            this.gameSynthButton1.Name = "gameSynthButton1";
            this.gameSynthButton1.Size = new System.Drawing.Size(18, 18);
            this.gameSynthButton1.TabIndex = 1;
            this.gameSynthButton1.Text = "gameSynthButton1";
            this.gameSynthButton1.UseVisualStyleBackColor = true;
            // 
            // gameSynthButton2
            // 
            this.gameSynthButton2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.gameSynthButton2.FocusedRectangleColor = System.Drawing.Color.White;
            this.gameSynthButton2.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.gameSynthButton2.ForeDisabledImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Disabled;
            this.gameSynthButton2.ForeHotImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Hot;
            this.gameSynthButton2.ForeNomalImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Normal;
            this.gameSynthButton2.ForePressedImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Pressed;
            this.gameSynthButton2.Image = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Normal;
            this.gameSynthButton2.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.gameSynthButton2.Location = new System.Drawing.Point(39, 1);
            this.gameSynthButton2.Margin = new System.Windows.Forms.Padding(0);
            this.gameSynthButton2.Name = "gameSynthButton2";
            this.gameSynthButton2.Size = new System.Drawing.Size(18, 18);
            this.gameSynthButton2.TabIndex = 2;
            this.gameSynthButton2.Text = "gameSynthButton2";
            this.gameSynthButton2.UseVisualStyleBackColor = true;
            // 
            // gameSynthButton3
            // 
            this.gameSynthButton3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.gameSynthButton3.FocusedRectangleColor = System.Drawing.Color.White;
            this.gameSynthButton3.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.gameSynthButton3.ForeDisabledImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Disabled;
            this.gameSynthButton3.ForeHotImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Hot;
            this.gameSynthButton3.ForeNomalImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Normal;
            this.gameSynthButton3.ForePressedImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Pressed;
            this.gameSynthButton3.Image = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Normal;
            this.gameSynthButton3.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.gameSynthButton3.Location = new System.Drawing.Point(57, 1);
            this.gameSynthButton3.Margin = new System.Windows.Forms.Padding(0);
            this.gameSynthButton3.Name = "gameSynthButton3";
            this.gameSynthButton3.Size = new System.Drawing.Size(18, 18);
            this.gameSynthButton3.TabIndex = 3;
            this.gameSynthButton3.Text = "gameSynthButton3";
            this.gameSynthButton3.UseVisualStyleBackColor = true;
            // 
            // gameSynthButton4
            // 
            this.gameSynthButton4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.gameSynthButton4.FocusedRectangleColor = System.Drawing.Color.White;
            this.gameSynthButton4.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.gameSynthButton4.ForeDisabledImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Disabled;
            this.gameSynthButton4.ForeHotImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Hot;
            this.gameSynthButton4.ForeNomalImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Normal;
            this.gameSynthButton4.ForePressedImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Pressed;
            this.gameSynthButton4.Image = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Normal;
            this.gameSynthButton4.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.gameSynthButton4.Location = new System.Drawing.Point(75, 1);
            this.gameSynthButton4.Margin = new System.Windows.Forms.Padding(0);
            this.gameSynthButton4.Name = "gameSynthButton4";
            this.gameSynthButton4.Size = new System.Drawing.Size(18, 18);
            this.gameSynthButton4.TabIndex = 4;
            this.gameSynthButton4.Text = "gameSynthButton4";
            this.gameSynthButton4.UseVisualStyleBackColor = true;
            // 
            // gameSynthButton5
            // 
            this.gameSynthButton5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.gameSynthButton5.FocusedRectangleColor = System.Drawing.Color.White;
            this.gameSynthButton5.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.gameSynthButton5.ForeDisabledImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Disabled;
            this.gameSynthButton5.ForeHotImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Hot;
            this.gameSynthButton5.ForeNomalImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Normal;
            this.gameSynthButton5.ForePressedImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Pressed;
            this.gameSynthButton5.Image = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Normal;
            this.gameSynthButton5.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.gameSynthButton5.Location = new System.Drawing.Point(93, 1);
            this.gameSynthButton5.Margin = new System.Windows.Forms.Padding(0);
            this.gameSynthButton5.Name = "gameSynthButton5";
            this.gameSynthButton5.Size = new System.Drawing.Size(18, 18);
            this.gameSynthButton5.TabIndex = 5;
            this.gameSynthButton5.Text = "gameSynthButton5";
            this.gameSynthButton5.UseVisualStyleBackColor = true;
            // 
            // gameSynthButton6
            // 
            this.gameSynthButton6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.gameSynthButton6.FocusedRectangleColor = System.Drawing.Color.White;
            this.gameSynthButton6.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.gameSynthButton6.ForeDisabledImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Disabled;
            this.gameSynthButton6.ForeHotImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Hot;
            this.gameSynthButton6.ForeNomalImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Normal;
            this.gameSynthButton6.ForePressedImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Pressed;
            this.gameSynthButton6.Image = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Normal;
            this.gameSynthButton6.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.gameSynthButton6.Location = new System.Drawing.Point(111, 1);
            this.gameSynthButton6.Margin = new System.Windows.Forms.Padding(0);
            this.gameSynthButton6.Name = "gameSynthButton6";
            this.gameSynthButton6.Size = new System.Drawing.Size(18, 18);
            this.gameSynthButton6.TabIndex = 6;
            this.gameSynthButton6.Text = "gameSynthButton6";
            this.gameSynthButton6.UseVisualStyleBackColor = true;
            // 
            // gameSynthButton7
            // 
            this.gameSynthButton7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.gameSynthButton7.FocusedRectangleColor = System.Drawing.Color.White;
            this.gameSynthButton7.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.gameSynthButton7.ForeDisabledImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Disabled;
            this.gameSynthButton7.ForeHotImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Hot;
            this.gameSynthButton7.ForeNomalImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Normal;
            this.gameSynthButton7.ForePressedImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Pressed;
            this.gameSynthButton7.Image = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Normal;
            this.gameSynthButton7.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.gameSynthButton7.Location = new System.Drawing.Point(129, 1);
            this.gameSynthButton7.Margin = new System.Windows.Forms.Padding(0);
            this.gameSynthButton7.Name = "gameSynthButton7";
            this.gameSynthButton7.Size = new System.Drawing.Size(18, 18);
            this.gameSynthButton7.TabIndex = 7;
            this.gameSynthButton7.Text = "gameSynthButton7";
            this.gameSynthButton7.UseVisualStyleBackColor = true;
            // 
            // m_btmBand
            // 
            this.m_btmBand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btmBand.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btmBand.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btmBand.ForeDisabledImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Disabled;
            this.m_btmBand.ForeHotImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Hot;
            this.m_btmBand.ForeNomalImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Normal;
            this.m_btmBand.ForePressedImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Pressed;
            this.m_btmBand.Image = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Normal;
            this.m_btmBand.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btmBand.Location = new System.Drawing.Point(111, 1);
            this.m_btmBand.Margin = new System.Windows.Forms.Padding(0);
            this.m_btmBand.Name = "m_btmBand";
            this.m_btmBand.Size = new System.Drawing.Size(18, 18);
            this.m_btmBand.TabIndex = 6;
            this.m_btmBand.Text = "gameSynthButton6";
            this.m_btmBand.UseVisualStyleBackColor = true;
            // 
            // EnvelopeModuleEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_pnlGridView);
            this.Controls.Add(this.m_pnlUtilities);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "EnvelopeModuleEditor";
            this.Size = new System.Drawing.Size(791, 444);
            this.m_pnlUtilities.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private EnvelopeModuleGridView m_pnlGridView;
        private GameSynthDoubleBufferedPanel m_pnlUtilities;
        private GameSynthButton m_btnRandomize;
        private GameSynthButton m_btnClear;
        private GameSynthButton m_btnBand;
        private GameSynthButton m_btnMoveDown;
        private GameSynthButton m_btnMoveUp;
        private GameSynthButton m_btnMoveRight;
        private GameSynthButton m_btnMoveLeft;
        private GameSynthButton m_btnAlign;
        private GameSynthButton gameSynthButton1;
        private GameSynthButton gameSynthButton2;
        private GameSynthButton gameSynthButton3;
        private GameSynthButton gameSynthButton4;
        private GameSynthButton gameSynthButton5;
        private GameSynthButton gameSynthButton6;
        private GameSynthButton gameSynthButton7;
        private GameSynthButton m_btmBand;
        private GameSynthButton m_btnFlipY;
        private GameSynthButton m_btnFlipX;
        private GameSynthButton m_btnSave;
        private GameSynthButton m_btnLoad;
    }
}
