namespace GameSynth
{
    partial class ControllerConfigurationForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControllerConfigurationForm));
            this.m_dataGridView = new System.Windows.Forms.DataGridView();
            this.m_btnTest = new GameSynth.Controls.GameSynthButton();
            this.m_btnLearn = new GameSynth.Controls.GameSynthButton();
            this.m_btnRemove = new GameSynth.Controls.GameSynthButton();
            this.m_btnAdd = new GameSynth.Controls.GameSynthButton();
            this.m_btnSave = new GameSynth.Controls.GameSynthButton();
            this.m_btnLoad = new GameSynth.Controls.GameSynthButton();
            this.m_btnClose = new GameSynth.Controls.GameSynthButton();
            this.m_btnNew = new GameSynth.Controls.GameSynthButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // m_dataGridView
            // 
            this.m_dataGridView.AllowUserToAddRows = false;
            this.m_dataGridView.AllowUserToDeleteRows = false;
            this.m_dataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.m_dataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.m_dataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.m_dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.m_dataGridView.EnableHeadersVisualStyles = false;
            this.m_dataGridView.GridColor = System.Drawing.Color.FromArgb(255, 192, 192);
            this.m_dataGridView.Location = new System.Drawing.Point(109, 9);
            this.m_dataGridView.Margin = new System.Windows.Forms.Padding(3, 3, 3, 20);
            this.m_dataGridView.MultiSelect = false;
            this.m_dataGridView.Name = "m_dataGridView";
            this.m_dataGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.m_dataGridView.RowHeadersWidth = 15;
            this.m_dataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.m_dataGridView.RowTemplate.Height = 23;
            this.m_dataGridView.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.m_dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_dataGridView.ShowCellToolTips = false;
            this.m_dataGridView.Size = new System.Drawing.Size(663, 346);
            this.m_dataGridView.TabIndex = 2;
            // 
            // m_btnTest
            // 
            this.m_btnTest.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnTest.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnTest.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_Test_Disabled;
            this.m_btnTest.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_Test_Hot;
            this.m_btnTest.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_Test_Normal;
            this.m_btnTest.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_Test_Pressed;
            this.m_btnTest.Image = global::GameSynth.Properties.Resources.GSBTN_Test_Normal;
            this.m_btnTest.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnTest.Location = new System.Drawing.Point(535, 378);
            this.m_btnTest.Name = "m_btnTest";
            this.m_btnTest.Size = new System.Drawing.Size(65, 19);
            this.m_btnTest.TabIndex = 9;
            this.m_btnTest.Text = "gameSynthButton1";
            this.m_btnTest.UseVisualStyleBackColor = true;
            // 
            // m_btnLearn
            // 
            this.m_btnLearn.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnLearn.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnLearn.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_Learn_Disabled;
            this.m_btnLearn.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_Learn_Hot;
            this.m_btnLearn.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_Learn_Normal;
            this.m_btnLearn.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_Learn_Pressed;
            this.m_btnLearn.Image = global::GameSynth.Properties.Resources.GSBTN_Learn_Normal;
            this.m_btnLearn.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnLearn.Location = new System.Drawing.Point(464, 378);
            this.m_btnLearn.Name = "m_btnLearn";
            this.m_btnLearn.Size = new System.Drawing.Size(65, 19);
            this.m_btnLearn.TabIndex = 8;
            this.m_btnLearn.Text = "gameSynthButton1";
            this.m_btnLearn.UseVisualStyleBackColor = true;
            // 
            // m_btnRemove
            // 
            this.m_btnRemove.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnRemove.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnRemove.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_Remove_Disabled;
            this.m_btnRemove.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_Remove_Hot;
            this.m_btnRemove.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_Remove_Normal;
            this.m_btnRemove.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_Remove_Pressed;
            this.m_btnRemove.Image = global::GameSynth.Properties.Resources.GSBTN_Remove_Normal;
            this.m_btnRemove.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnRemove.Location = new System.Drawing.Point(393, 378);
            this.m_btnRemove.Name = "m_btnRemove";
            this.m_btnRemove.Size = new System.Drawing.Size(65, 19);
            this.m_btnRemove.TabIndex = 7;
            this.m_btnRemove.Text = "gameSynthButton1";
            this.m_btnRemove.UseVisualStyleBackColor = true;
            // 
            // m_btnAdd
            // 
            this.m_btnAdd.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnAdd.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnAdd.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_Add_Disabled;
            this.m_btnAdd.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_Add_Hot;
            this.m_btnAdd.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_Add_Normal;
            this.m_btnAdd.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_Add_Pressed;
            this.m_btnAdd.Image = global::GameSynth.Properties.Resources.GSBTN_Add_Normal;
            this.m_btnAdd.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnAdd.Location = new System.Drawing.Point(322, 378);
            this.m_btnAdd.Name = "m_btnAdd";
            this.m_btnAdd.Size = new System.Drawing.Size(65, 19);
            this.m_btnAdd.TabIndex = 6;
            this.m_btnAdd.Text = "gameSynthButton1";
            this.m_btnAdd.UseVisualStyleBackColor = true;
            // 
            // m_btnSave
            // 
            this.m_btnSave.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnSave.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnSave.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_SaveText_Disabled;
            this.m_btnSave.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_SaveText_Hot;
            this.m_btnSave.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_SaveText_Normal;
            this.m_btnSave.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_SaveText_Pressed;
            this.m_btnSave.Image = global::GameSynth.Properties.Resources.GSBTN_SaveText_Normal;
            this.m_btnSave.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnSave.Location = new System.Drawing.Point(251, 378);
            this.m_btnSave.Name = "m_btnSave";
            this.m_btnSave.Size = new System.Drawing.Size(65, 19);
            this.m_btnSave.TabIndex = 5;
            this.m_btnSave.Text = "gameSynthButton1";
            this.m_btnSave.UseVisualStyleBackColor = true;
            // 
            // m_btnLoad
            // 
            this.m_btnLoad.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnLoad.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnLoad.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_LoadText_Disabled;
            this.m_btnLoad.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_LoadText_Hot;
            this.m_btnLoad.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_LoadText_Normal;
            this.m_btnLoad.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_LoadText_Pressed;
            this.m_btnLoad.Image = global::GameSynth.Properties.Resources.GSBTN_LoadText_Normal;
            this.m_btnLoad.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnLoad.Location = new System.Drawing.Point(180, 378);
            this.m_btnLoad.Name = "m_btnLoad";
            this.m_btnLoad.Size = new System.Drawing.Size(65, 19);
            this.m_btnLoad.TabIndex = 4;
            this.m_btnLoad.Text = "gameSynthButton1";
            this.m_btnLoad.UseVisualStyleBackColor = true;
            // 
            // m_btnClose
            // 
            this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnClose.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnClose.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnClose.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForeDisabledImage")));
            this.m_btnClose.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForeHotImage")));
            this.m_btnClose.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForeNomalImage")));
            this.m_btnClose.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnClose.ForePressedImage")));
            this.m_btnClose.Image = ((System.Drawing.Image)(resources.GetObject("m_btnClose.Image")));
            this.m_btnClose.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Close;
            this.m_btnClose.Location = new System.Drawing.Point(707, 378);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new System.Drawing.Size(65, 19);
            this.m_btnClose.TabIndex = 10;
            this.m_btnClose.Text = "gameSynthButton2";
            this.m_btnClose.UseVisualStyleBackColor = true;
            // 
            // m_btnNew
            // 
            this.m_btnNew.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnNew.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnNew.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_New_Disabled;
            this.m_btnNew.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_New_Hot;
            this.m_btnNew.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_New_Normal;
            this.m_btnNew.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_New_Pressed;
            this.m_btnNew.Image = global::GameSynth.Properties.Resources.GSBTN_New_Normal;
            this.m_btnNew.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnNew.Location = new System.Drawing.Point(109, 378);
            this.m_btnNew.Name = "m_btnNew";
            this.m_btnNew.Size = new System.Drawing.Size(65, 19);
            this.m_btnNew.TabIndex = 3;
            this.m_btnNew.Text = "gameSynthButton1";
            this.m_btnNew.UseVisualStyleBackColor = true;
            // 
            // ControllerConfigurationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(781, 406);
            this.Controls.Add(this.m_btnTest);
            this.Controls.Add(this.m_btnLearn);
            this.Controls.Add(this.m_btnRemove);
            this.Controls.Add(this.m_btnAdd);
            this.Controls.Add(this.m_btnSave);
            this.Controls.Add(this.m_btnLoad);
            this.Controls.Add(this.m_btnClose);
            this.Controls.Add(this.m_btnNew);
            this.Controls.Add(this.m_dataGridView);
            this.DrawCaption = false;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ControllerConfigurationForm";
            this.Padding = new System.Windows.Forms.Padding(106, 6, 6, 6);
            this.SpecialIconImage = global::GameSynth.Properties.Resources.GS_WI_ControllerConfiguration;
            this.Text = "ControllerConfigurationForm";
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView m_dataGridView;
        private GameSynth.Controls.GameSynthButton m_btnNew;
        private GameSynth.Controls.GameSynthButton m_btnClose;
        private GameSynth.Controls.GameSynthButton m_btnLoad;
        private GameSynth.Controls.GameSynthButton m_btnSave;
        private GameSynth.Controls.GameSynthButton m_btnAdd;
        private GameSynth.Controls.GameSynthButton m_btnRemove;
        private GameSynth.Controls.GameSynthButton m_btnLearn;
        private GameSynth.Controls.GameSynthButton m_btnTest;
    }
}
