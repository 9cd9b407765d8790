namespace GameSynth.Controls.Editor
{
    partial class GameSynthSampleListPanel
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
            this.m_lblName = new System.Windows.Forms.Label();
            this.m_btnSetAllSameWeight = new GameSynthButton();
            this.m_btnClear = new GameSynthButton();
            this.m_btnRemove = new GameSynthButton();
            this.m_btnAdd = new GameSynthButton();
            this.m_pnlList = new GameSynthDoubleBufferedPanel();
            this.SuspendLayout();
            // 
            // m_lblName
            // 
            this.m_lblName.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_lblName.Location = new System.Drawing.Point(0, 0);
            this.m_lblName.Name = "m_lblName";
            this.m_lblName.Size = new System.Drawing.Size(87, 14);
            this.m_lblName.TabIndex = 0;
            this.m_lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_btnSetAllSameWeight
            // 
            this.m_btnSetAllSameWeight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnSetAllSameWeight.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnSetAllSameWeight.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnSetAllSameWeight.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_SampleListDefault_Disabled;
            this.m_btnSetAllSameWeight.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_SampleListDefault_Hot;
            this.m_btnSetAllSameWeight.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_SampleListDefault_Normal;
            this.m_btnSetAllSameWeight.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_SampleListDefault_Pressed;
            this.m_btnSetAllSameWeight.Image = global::GameSynth.Properties.Resources.GSBTN_SampleListDefault_Normal;
            this.m_btnSetAllSameWeight.Kind = GameSynthButton.ButtonKind.UserSetting;
            this.m_btnSetAllSameWeight.Location = new System.Drawing.Point(66, 98);
            this.m_btnSetAllSameWeight.Margin = new System.Windows.Forms.Padding(3, 0, 0, 3);
            this.m_btnSetAllSameWeight.Name = "m_btnSetAllSameWeight";
            this.m_btnSetAllSameWeight.Size = new System.Drawing.Size(18, 18);
            this.m_btnSetAllSameWeight.TabIndex = 5;
            this.m_btnSetAllSameWeight.Text = "gameSynthButton1";
            this.m_btnSetAllSameWeight.UseVisualStyleBackColor = true;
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
            this.m_btnClear.Kind = GameSynthButton.ButtonKind.UserSetting;
            this.m_btnClear.Location = new System.Drawing.Point(45, 98);
            this.m_btnClear.Margin = new System.Windows.Forms.Padding(3, 0, 0, 3);
            this.m_btnClear.Name = "m_btnClear";
            this.m_btnClear.Size = new System.Drawing.Size(18, 18);
            this.m_btnClear.TabIndex = 4;
            this.m_btnClear.Text = "gameSynthButton1";
            this.m_btnClear.UseVisualStyleBackColor = true;
            // 
            // m_btnRemove
            // 
            this.m_btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnRemove.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnRemove.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnRemove.ForeDisabledImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Remove_Disabled;
            this.m_btnRemove.ForeHotImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Remove_Hot;
            this.m_btnRemove.ForeNomalImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Remove_Normal;
            this.m_btnRemove.ForePressedImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Remove_Pressed;
            this.m_btnRemove.Image = global::GameSynth.Properties.Resources.GSPIP_LPUB_Remove_Normal;
            this.m_btnRemove.Kind = GameSynthButton.ButtonKind.UserSetting;
            this.m_btnRemove.Location = new System.Drawing.Point(24, 98);
            this.m_btnRemove.Margin = new System.Windows.Forms.Padding(3, 0, 0, 3);
            this.m_btnRemove.Name = "m_btnRemove";
            this.m_btnRemove.Size = new System.Drawing.Size(18, 18);
            this.m_btnRemove.TabIndex = 3;
            this.m_btnRemove.Text = "gameSynthButton1";
            this.m_btnRemove.UseVisualStyleBackColor = true;
            // 
            // m_btnAdd
            // 
            this.m_btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnAdd.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnAdd.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnAdd.ForeDisabledImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Disabled;
            this.m_btnAdd.ForeHotImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Hot;
            this.m_btnAdd.ForeNomalImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Normal;
            this.m_btnAdd.ForePressedImage = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Pressed;
            this.m_btnAdd.Image = global::GameSynth.Properties.Resources.GSPIP_LPUB_Add_Normal;
            this.m_btnAdd.Kind = GameSynthButton.ButtonKind.UserSetting;
            this.m_btnAdd.Location = new System.Drawing.Point(3, 98);
            this.m_btnAdd.Margin = new System.Windows.Forms.Padding(3, 0, 0, 3);
            this.m_btnAdd.Name = "m_btnAdd";
            this.m_btnAdd.Size = new System.Drawing.Size(18, 18);
            this.m_btnAdd.TabIndex = 2;
            this.m_btnAdd.Text = "gameSynthButton1";
            this.m_btnAdd.UseVisualStyleBackColor = true;
            // 
            // m_pnlList
            // 
            this.m_pnlList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlList.Location = new System.Drawing.Point(0, 15);
            this.m_pnlList.Margin = new System.Windows.Forms.Padding(3, 1, 3, 3);
            this.m_pnlList.MinimumSize = new System.Drawing.Size(0, 80);
            this.m_pnlList.Name = "m_pnlList";
            this.m_pnlList.Size = new System.Drawing.Size(87, 80);
            this.m_pnlList.TabIndex = 1;
            // 
            // GameSynthSampleListPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.m_btnSetAllSameWeight);
            this.Controls.Add(this.m_lblName);
            this.Controls.Add(this.m_btnClear);
            this.Controls.Add(this.m_btnRemove);
            this.Controls.Add(this.m_btnAdd);
            this.Controls.Add(this.m_pnlList);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.MinimumSize = new System.Drawing.Size(87, 119);
            this.Name = "GameSynthSampleListPanel";
            this.Size = new System.Drawing.Size(87, 119);
            this.ResumeLayout(false);

        }

        private GameSynthDoubleBufferedPanel m_pnlList;
        private GameSynthButton m_btnAdd;
        private GameSynthButton m_btnRemove;
        private GameSynthButton m_btnClear;
        private System.Windows.Forms.Label m_lblName;
        private GameSynthButton m_btnSetAllSameWeight;
    }
}
