namespace GameSynth.Controls.Editor.HelperControl.EnginesHelper
{
    partial class EnginesGearNumberDisplayPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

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
            this.m_pnlButtonContainer = new System.Windows.Forms.Panel();
            this.m_btnMetaParameter = new GameSynth.Controls.GameSynthButton();
            this.m_btnAutomationCurve = new GameSynth.Controls.GameSynthButton();
            this.m_picGearNumber = new System.Windows.Forms.PictureBox();
            this.m_btnShiftDown = new GameSynth.Controls.GameSynthButton();
            this.m_btnShiftUp = new GameSynth.Controls.GameSynthButton();
            this.m_pnlButtonContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_picGearNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // m_pnlButtonContainer
            // 
            this.m_pnlButtonContainer.AutoSize = true;
            this.m_pnlButtonContainer.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_pnlButtonContainer.Controls.Add(this.m_btnMetaParameter);
            this.m_pnlButtonContainer.Controls.Add(this.m_btnAutomationCurve);
            this.m_pnlButtonContainer.Location = new System.Drawing.Point(35, 115);
            this.m_pnlButtonContainer.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.m_pnlButtonContainer.Name = "m_pnlButtonContainer";
            this.m_pnlButtonContainer.Size = new System.Drawing.Size(49, 23);
            this.m_pnlButtonContainer.TabIndex = 3;
            // 
            // m_btnMetaParameter
            // 
            this.m_btnMetaParameter.AllowDrop = true;
            this.m_btnMetaParameter.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnMetaParameter.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnMetaParameter.ForeDisabledImage = null;
            this.m_btnMetaParameter.ForeHotImage = null;
            this.m_btnMetaParameter.ForeNomalImage = null;
            this.m_btnMetaParameter.ForePressedImage = null;
            this.m_btnMetaParameter.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnMetaParameter.Location = new System.Drawing.Point(26, 0);
            this.m_btnMetaParameter.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.m_btnMetaParameter.Name = "m_btnMetaParameter";
            this.m_btnMetaParameter.Size = new System.Drawing.Size(23, 23);
            this.m_btnMetaParameter.TabIndex = 1;
            this.m_btnMetaParameter.Text = "gameSynthButton1";
            this.m_btnMetaParameter.UseVisualStyleBackColor = true;
            // 
            // m_btnAutomationCurve
            // 
            this.m_btnAutomationCurve.AllowDrop = true;
            this.m_btnAutomationCurve.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnAutomationCurve.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnAutomationCurve.ForeDisabledImage = null;
            this.m_btnAutomationCurve.ForeHotImage = null;
            this.m_btnAutomationCurve.ForeNomalImage = null;
            this.m_btnAutomationCurve.ForePressedImage = null;
            this.m_btnAutomationCurve.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnAutomationCurve.Location = new System.Drawing.Point(0, 0);
            this.m_btnAutomationCurve.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnAutomationCurve.Name = "m_btnAutomationCurve";
            this.m_btnAutomationCurve.Size = new System.Drawing.Size(23, 23);
            this.m_btnAutomationCurve.TabIndex = 0;
            this.m_btnAutomationCurve.Text = "gameSynthButton1";
            this.m_btnAutomationCurve.UseVisualStyleBackColor = true;
            // 
            // m_picGearNumber
            // 
            this.m_picGearNumber.Location = new System.Drawing.Point(0, 0);
            this.m_picGearNumber.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this.m_picGearNumber.Name = "m_picGearNumber";
            this.m_picGearNumber.Size = new System.Drawing.Size(118, 109);
            this.m_picGearNumber.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.m_picGearNumber.TabIndex = 4;
            this.m_picGearNumber.TabStop = false;
            // 
            // m_btnShiftDown
            // 
            this.m_btnShiftDown.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnShiftDown.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnShiftDown.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_ShiftPaddle_Down_Normal;
            this.m_btnShiftDown.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_ShiftPaddle_Down_Hot;
            this.m_btnShiftDown.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_ShiftPaddle_Down_Normal;
            this.m_btnShiftDown.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_ShiftPaddle_Down_Pressed;
            this.m_btnShiftDown.Image = global::GameSynth.Properties.Resources.GSBTN_ShiftPaddle_Down_Normal;
            this.m_btnShiftDown.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnShiftDown.Location = new System.Drawing.Point(121, 51);
            this.m_btnShiftDown.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.m_btnShiftDown.Name = "m_btnShiftDown";
            this.m_btnShiftDown.Size = new System.Drawing.Size(45, 45);
            this.m_btnShiftDown.TabIndex = 2;
            this.m_btnShiftDown.Text = "gameSynthButton2";
            this.m_btnShiftDown.UseVisualStyleBackColor = true;
            // 
            // m_btnShiftUp
            // 
            this.m_btnShiftUp.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnShiftUp.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnShiftUp.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_ShifPaddle_Up_Normal;
            this.m_btnShiftUp.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_ShifPaddle_Up_Hot;
            this.m_btnShiftUp.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_ShifPaddle_Up_Normal;
            this.m_btnShiftUp.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_ShifPaddle_Up_Pressed;
            this.m_btnShiftUp.Image = global::GameSynth.Properties.Resources.GSBTN_ShifPaddle_Up_Normal;
            this.m_btnShiftUp.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnShiftUp.Location = new System.Drawing.Point(121, 0);
            this.m_btnShiftUp.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.m_btnShiftUp.Name = "m_btnShiftUp";
            this.m_btnShiftUp.Size = new System.Drawing.Size(45, 45);
            this.m_btnShiftUp.TabIndex = 1;
            this.m_btnShiftUp.Text = "gameSynthButton1";
            this.m_btnShiftUp.UseVisualStyleBackColor = true;
            // 
            // EnginesGearNumberDisplayPanel
            // 
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_picGearNumber);
            this.Controls.Add(this.m_pnlButtonContainer);
            this.Controls.Add(this.m_btnShiftDown);
            this.Controls.Add(this.m_btnShiftUp);
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AutoSize = true;
            this.Name = "EnginesGearNumberDisplayPanel";
            this.DoubleBuffered = true;
            this.Size = new System.Drawing.Size(166, 138);
            this.m_pnlButtonContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_picGearNumber)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private GameSynthButton m_btnShiftUp;
        private GameSynthButton m_btnShiftDown;
        private System.Windows.Forms.Panel m_pnlButtonContainer;
        private GameSynthButton m_btnMetaParameter;
        private GameSynthButton m_btnAutomationCurve;
        private System.Windows.Forms.PictureBox m_picGearNumber;
    }
}
