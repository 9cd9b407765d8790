namespace GameSynth.Export.DSPSeriesExporter
{
    partial class TestForm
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
            this.m_tabCtrl = new System.Windows.Forms.TabControl();
            this.m_btnDefault = new GameSynth.Controls.GameSynthButton();
            this.m_btnReset = new GameSynth.Controls.GameSynthButton();
            this.m_btnRandom = new GameSynth.Controls.GameSynthButton();
            this.m_btnPlay = new GameSynth.Controls.GameSynthButton();
            this.SuspendLayout();
            // 
            // m_tabCtrl
            // 
            this.m_tabCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_tabCtrl.Location = new System.Drawing.Point(12, 12);
            this.m_tabCtrl.Name = "m_tabCtrl";
            this.m_tabCtrl.SelectedIndex = 0;
            this.m_tabCtrl.Size = new System.Drawing.Size(771, 304);
            this.m_tabCtrl.TabIndex = 0;
            // 
            // m_btnDefault
            // 
            this.m_btnDefault.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_btnDefault.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnDefault.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnDefault.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_TestDefault_Disabled;
            this.m_btnDefault.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_TestDefault_Hot;
            this.m_btnDefault.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_TestDefault_Normal;
            this.m_btnDefault.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_TestDefault_Pressed;
            this.m_btnDefault.Image = global::GameSynth.Properties.Resources.GSBTN_TestDefault_Normal;
            this.m_btnDefault.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnDefault.Location = new System.Drawing.Point(225, 338);
            this.m_btnDefault.Name = "m_btnDefault";
            this.m_btnDefault.Size = new System.Drawing.Size(65, 19);
            this.m_btnDefault.TabIndex = 11;
            this.m_btnDefault.Text = "gameSynthButton1";
            this.m_btnDefault.UseVisualStyleBackColor = true;
            this.m_btnDefault.Click += new System.EventHandler(this.m_btnDefault_Click);
            // 
            // m_btnReset
            // 
            this.m_btnReset.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_btnReset.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnReset.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnReset.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_TestReset_Disabled;
            this.m_btnReset.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_TestReset_Hot;
            this.m_btnReset.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_TestReset_Normal;
            this.m_btnReset.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_TestReset_Pressed;
            this.m_btnReset.Image = global::GameSynth.Properties.Resources.GSBTN_TestReset_Normal;
            this.m_btnReset.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnReset.Location = new System.Drawing.Point(154, 338);
            this.m_btnReset.Name = "m_btnReset";
            this.m_btnReset.Size = new System.Drawing.Size(65, 19);
            this.m_btnReset.TabIndex = 11;
            this.m_btnReset.Text = "gameSynthButton1";
            this.m_btnReset.UseVisualStyleBackColor = true;
            this.m_btnReset.Click += new System.EventHandler(this.m_btnReset_Click);
            // 
            // m_btnRandom
            // 
            this.m_btnRandom.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_btnRandom.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnRandom.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnRandom.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_TestRandom_Disabled;
            this.m_btnRandom.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_TestRandom_Hot;
            this.m_btnRandom.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_TestRandom_Normal;
            this.m_btnRandom.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_TestRandom_Pressed;
            this.m_btnRandom.Image = global::GameSynth.Properties.Resources.GSBTN_TestRandom_Normal;
            this.m_btnRandom.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnRandom.Location = new System.Drawing.Point(83, 338);
            this.m_btnRandom.Name = "m_btnRandom";
            this.m_btnRandom.Size = new System.Drawing.Size(65, 19);
            this.m_btnRandom.TabIndex = 11;
            this.m_btnRandom.Text = "gameSynthButton1";
            this.m_btnRandom.UseVisualStyleBackColor = true;
            this.m_btnRandom.Click += new System.EventHandler(this.m_btnRandom_Click);
            // 
            // m_btnPlay
            // 
            this.m_btnPlay.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_btnPlay.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnPlay.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnPlay.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_TestPlay_Disabled;
            this.m_btnPlay.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_TestPlay_Hot;
            this.m_btnPlay.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_TestPlay_Normal;
            this.m_btnPlay.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_TestPlay_Pressed;
            this.m_btnPlay.Image = global::GameSynth.Properties.Resources.GSBTN_TestPlay_Normal;
            this.m_btnPlay.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnPlay.Location = new System.Drawing.Point(12, 338);
            this.m_btnPlay.Name = "m_btnPlay";
            this.m_btnPlay.Size = new System.Drawing.Size(65, 19);
            this.m_btnPlay.TabIndex = 11;
            this.m_btnPlay.Text = "gameSynthButton1";
            this.m_btnPlay.UseVisualStyleBackColor = true;
            this.m_btnPlay.Click += new System.EventHandler(this.m_btnPlay_Click);
            // 
            // TestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(72)))), ((int)(((byte)(75)))), ((int)(((byte)(78)))));
            this.ClientSize = new System.Drawing.Size(795, 370);
            this.Controls.Add(this.m_btnDefault);
            this.Controls.Add(this.m_btnReset);
            this.Controls.Add(this.m_btnRandom);
            this.Controls.Add(this.m_btnPlay);
            this.Controls.Add(this.m_tabCtrl);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Name = "TestForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DSP Series Testing";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TestForm_FormClosing);
            this.Load += new System.EventHandler(this.TestForm_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TestForm_Paint);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TestForm_KeyDown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TestForm_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TestForm_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TestForm_MouseUp);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl m_tabCtrl;
        private GameSynth.Controls.GameSynthButton m_btnPlay;
        private GameSynth.Controls.GameSynthButton m_btnDefault;
        private GameSynth.Controls.GameSynthButton m_btnReset;
        private GameSynth.Controls.GameSynthButton m_btnRandom;
    }
}
