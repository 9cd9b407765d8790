namespace GameSynth
{
	partial class MetaParameterEditForm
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MetaParameterEditForm));
			this.m_listAssignedParameters = new GameSynth.Controls.Editor.MetaParameterAssignedParameterList();
			this.label1 = new System.Windows.Forms.Label();
			this.m_pnlCurveDrawer = new GameSynth.Controls.Editor.MetaParameterCurvesPanel();
			this.m_btnTest = new GameSynth.Controls.GameSynthButton();
			this.m_cmbMetaParameter = new GameSynth.Controls.GameSynthComboBox();
			this.m_btnClose = new GameSynth.Controls.GameSynthButton();
			this.m_btnSave = new GameSynth.Controls.GameSynthButton();
			this.m_btnLoad = new GameSynth.Controls.GameSynthButton();
			this.m_toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_pnlGraphUtility = new GameSynth.Controls.Editor.GraphUtilityPanel();
			this.SuspendLayout();
			// 
			// m_listAssignedParameters
			// 
			this.m_listAssignedParameters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.m_listAssignedParameters.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_listAssignedParameters.ForeColor = System.Drawing.Color.White;
			this.m_listAssignedParameters.Location = new System.Drawing.Point(9, 57);
			this.m_listAssignedParameters.Margin = new System.Windows.Forms.Padding(3, 3, 1, 3);
			this.m_listAssignedParameters.Name = "m_listAssignedParameters";
			this.m_listAssignedParameters.Size = new System.Drawing.Size(254, 468);
			this.m_listAssignedParameters.TabIndex = 4;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.White;
			this.label1.Location = new System.Drawing.Point(6, 30);
			this.label1.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(95, 21);
			this.label1.TabIndex = 0;
			this.label1.Text = "Meta parameter";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_pnlCurveDrawer
			// 
			this.m_pnlCurveDrawer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_pnlCurveDrawer.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_pnlCurveDrawer.IsPlaying = false;
			this.m_pnlCurveDrawer.Location = new System.Drawing.Point(264, 57);
			this.m_pnlCurveDrawer.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.m_pnlCurveDrawer.Name = "m_pnlCurveDrawer";
			this.m_pnlCurveDrawer.Size = new System.Drawing.Size(591, 468);
			this.m_pnlCurveDrawer.TabIndex = 5;
			// 
			// m_btnTest
			// 
			this.m_btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnTest.FocusedRectangleColor = System.Drawing.Color.White;
			this.m_btnTest.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
			this.m_btnTest.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_Test_Disabled;
			this.m_btnTest.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_Test_Hot;
			this.m_btnTest.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_Test_Normal;
			this.m_btnTest.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_Test_Pressed;
			this.m_btnTest.Image = global::GameSynth.Properties.Resources.GSBTN_Test_Normal;
			this.m_btnTest.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
			this.m_btnTest.Location = new System.Drawing.Point(719, 548);
			this.m_btnTest.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
			this.m_btnTest.Name = "m_btnTest";
			this.m_btnTest.Size = new System.Drawing.Size(65, 19);
			this.m_btnTest.TabIndex = 7;
			this.m_btnTest.Text = "gameSynthButton1";
			this.m_btnTest.UseVisualStyleBackColor = true;
			this.m_btnTest.Click += new System.EventHandler(this.m_btnTest_Click);
			// 
			// m_cmbMetaParameter
			// 
			this.m_cmbMetaParameter.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(45)))), ((int)(((byte)(45)))));
			this.m_cmbMetaParameter.ButtonHot = ((System.Drawing.Image)(resources.GetObject("m_cmbMetaParameter.ButtonHot")));
			this.m_cmbMetaParameter.ButtonNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbMetaParameter.ButtonNormal")));
			this.m_cmbMetaParameter.ButtonPressed = ((System.Drawing.Image)(resources.GetObject("m_cmbMetaParameter.ButtonPressed")));
			this.m_cmbMetaParameter.ButtonSurfacePressed = ((System.Drawing.Image)(resources.GetObject("m_cmbMetaParameter.ButtonSurafacePressed")));
			this.m_cmbMetaParameter.ButtonSurfaceHot = ((System.Drawing.Image)(resources.GetObject("m_cmbMetaParameter.ButtonSurfaceHot")));
			this.m_cmbMetaParameter.ButtonSurfaceNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbMetaParameter.ButtonSurfaceNormal")));
			this.m_cmbMetaParameter.DropDownHeight = 100;
			this.m_cmbMetaParameter.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_cmbMetaParameter.ForeColor = System.Drawing.Color.Black;
			this.m_cmbMetaParameter.ItemHotBackColor = System.Drawing.Color.BlanchedAlmond;
			this.m_cmbMetaParameter.ItemHotForeColor = System.Drawing.Color.Black;
			this.m_cmbMetaParameter.ItemNormalForeColor = System.Drawing.Color.Bisque;
			this.m_cmbMetaParameter.Location = new System.Drawing.Point(101, 30);
			this.m_cmbMetaParameter.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.m_cmbMetaParameter.Name = "m_cmbMetaParameter";
			this.m_cmbMetaParameter.PopUpBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
			this.m_cmbMetaParameter.ScrollBarArrowHotColor = System.Drawing.Color.Aqua;
			this.m_cmbMetaParameter.ScrollBarArrowNormalColor = System.Drawing.Color.AntiqueWhite;
			this.m_cmbMetaParameter.ScrollBarArrowPressedColor = System.Drawing.Color.Aquamarine;
			this.m_cmbMetaParameter.ScrollBarMinimumThumbHight = 10;
			this.m_cmbMetaParameter.ScrollBarThumbMovingColor = System.Drawing.Color.Beige;
			this.m_cmbMetaParameter.ScrollBarThumbNormalColor = System.Drawing.Color.Azure;
			this.m_cmbMetaParameter.ScrollBarTrackColor = System.Drawing.Color.AliceBlue;
			this.m_cmbMetaParameter.SelectedIndex = -1;
			this.m_cmbMetaParameter.Size = new System.Drawing.Size(159, 21);
			this.m_cmbMetaParameter.TabIndex = 1;
			this.m_cmbMetaParameter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_cmbMetaParameter.TextBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
			// 
			// m_btnClose
			// 
			this.m_btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnClose.FocusedRectangleColor = System.Drawing.Color.White;
			this.m_btnClose.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
			this.m_btnClose.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForeDisabledImage")));
			this.m_btnClose.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForeHotImage")));
			this.m_btnClose.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForeNomalImage")));
			this.m_btnClose.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForePressedImage")));
			this.m_btnClose.Image = ((System.Drawing.Image)(resources.GetObject("m_btnClose.Image")));
			this.m_btnClose.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Close;
			this.m_btnClose.Location = new System.Drawing.Point(790, 548);
			this.m_btnClose.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
			this.m_btnClose.Name = "m_btnClose";
			this.m_btnClose.Size = new System.Drawing.Size(65, 19);
			this.m_btnClose.TabIndex = 8;
			this.m_btnClose.Text = "gameSynthButton1";
			this.m_btnClose.UseVisualStyleBackColor = true;
			this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
			// 
			// m_btnSave
			// 
			this.m_btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnSave.FocusedRectangleColor = System.Drawing.Color.White;
			this.m_btnSave.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
			this.m_btnSave.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_Load_Disabled;
			this.m_btnSave.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_Load_Hot;
			this.m_btnSave.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_Load_Normal;
			this.m_btnSave.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_Load_Pressed;
			this.m_btnSave.Image = global::GameSynth.Properties.Resources.GSBTN_Load_Normal;
			this.m_btnSave.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
			this.m_btnSave.Location = new System.Drawing.Point(829, 27);
			this.m_btnSave.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.m_btnSave.Name = "m_btnSave";
			this.m_btnSave.Size = new System.Drawing.Size(26, 26);
			this.m_btnSave.TabIndex = 3;
			this.m_btnSave.Text = "gameSynthButton1";
			this.m_btnSave.UseVisualStyleBackColor = false;
			// 
			// m_btnLoad
			// 
			this.m_btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnLoad.FocusedRectangleColor = System.Drawing.Color.White;
			this.m_btnLoad.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
			this.m_btnLoad.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_Save_Disabled;
			this.m_btnLoad.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_Save_Hot;
			this.m_btnLoad.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_Save_Normal;
			this.m_btnLoad.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_Save_Pressed;
			this.m_btnLoad.Image = global::GameSynth.Properties.Resources.GSBTN_Save_Normal;
			this.m_btnLoad.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
			this.m_btnLoad.Location = new System.Drawing.Point(797, 27);
			this.m_btnLoad.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			this.m_btnLoad.Name = "m_btnLoad";
			this.m_btnLoad.Size = new System.Drawing.Size(26, 26);
			this.m_btnLoad.TabIndex = 2;
			this.m_btnLoad.Text = "gameSynthButton1";
			this.m_btnLoad.UseVisualStyleBackColor = false;
			// 
			// m_pnlGraphUtility
			// 
			this.m_pnlGraphUtility.AutoSize = true;
			this.m_pnlGraphUtility.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.m_pnlGraphUtility.ButtonAlign = true;
			this.m_pnlGraphUtility.ButtonBand = true;
			this.m_pnlGraphUtility.ButtonClear = true;
			this.m_pnlGraphUtility.ButtonDown = true;
			this.m_pnlGraphUtility.ButtonFlipX = true;
			this.m_pnlGraphUtility.ButtonFlipY = true;
			this.m_pnlGraphUtility.ButtonLeft = true;
			this.m_pnlGraphUtility.ButtonMinus = false;
			this.m_pnlGraphUtility.ButtonPlay = false;
			this.m_pnlGraphUtility.ButtonPlus = false;
			this.m_pnlGraphUtility.ButtonRandom = true;
			this.m_pnlGraphUtility.ButtonRight = true;
			this.m_pnlGraphUtility.ButtonUp = true;
			this.m_pnlGraphUtility.Location = new System.Drawing.Point(264, 528);
			this.m_pnlGraphUtility.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.m_pnlGraphUtility.Name = "m_pnlGraphUtility";
			this.m_pnlGraphUtility.Size = new System.Drawing.Size(280, 32);
			this.m_pnlGraphUtility.TabIndex = 6;
			// 
			// MetaParameterEditForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
			this.CancelButton = this.m_btnClose;
			this.Caption = "Meta parameter editor";
			this.ClientSize = new System.Drawing.Size(864, 576);
			this.ControlBox = false;
			this.Controls.Add(this.m_pnlGraphUtility);
			this.Controls.Add(this.m_btnLoad);
			this.Controls.Add(this.m_btnSave);
			this.Controls.Add(this.m_btnClose);
			this.Controls.Add(this.m_btnTest);
			this.Controls.Add(this.m_pnlCurveDrawer);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.m_cmbMetaParameter);
			this.Controls.Add(this.m_listAssignedParameters);
			this.DrawSpecialIcon = false;
			this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ForeColor = System.Drawing.Color.White;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "MetaParameterEditForm";
			this.Padding = new System.Windows.Forms.Padding(6, 27, 6, 6);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "Meta paramter editor";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private GameSynth.Controls.Editor.MetaParameterAssignedParameterList m_listAssignedParameters;
		private GameSynth.Controls.GameSynthComboBox m_cmbMetaParameter;
		private System.Windows.Forms.Label label1;
		private GameSynth.Controls.Editor.MetaParameterCurvesPanel m_pnlCurveDrawer;
		private GameSynth.Controls.GameSynthButton m_btnTest;
		private GameSynth.Controls.GameSynthButton m_btnClose;
		private GameSynth.Controls.GameSynthButton m_btnSave;
		private GameSynth.Controls.GameSynthButton m_btnLoad;
		private System.Windows.Forms.ToolTip m_toolTip;
		private GameSynth.Controls.Editor.GraphUtilityPanel m_pnlGraphUtility;
	}
}
