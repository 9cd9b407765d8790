namespace GameSynth
{
    partial class BankEditFormV2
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BankEditFormV2));
            this.m_lblTitleName = new System.Windows.Forms.Label();
            this.m_txtBankName = new System.Windows.Forms.TextBox();
            this.m_lblTitlePatches = new System.Windows.Forms.Label();
            this.m_lblValuePatches = new System.Windows.Forms.Label();
            this.m_lblTitleTotalMemory = new System.Windows.Forms.Label();
            this.m_lblValueTotalMemory = new System.Windows.Forms.Label();
            this.m_dgvPatchInfomations = new GameSynth.Controls.GameSynthDataGridView();
            this.Model = new System.Windows.Forms.DataGridViewImageColumn();
            this.PatchName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AutomationCurves = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Metaparameters = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ModelEvents = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MemoryCost = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_btnClear = new GameSynth.Controls.GameSynthButton();
            this.m_btnAddFiles = new GameSynth.Controls.GameSynthButton();
            this.m_btnRemove = new GameSynth.Controls.GameSynthButton();
            this.m_btnLoad = new GameSynth.Controls.GameSynthButton();
            this.m_btnSave = new GameSynth.Controls.GameSynthButton();
            this.m_btnClose = new GameSynth.Controls.GameSynthButton();
            this.m_btnExport = new GameSynth.Controls.GameSynthButton();
            this.m_cmbPlatform = new GameSynth.Controls.GameSynthComboBox();
            this.m_btnAddCurrent = new GameSynth.Controls.GameSynthButton();
            this.m_btnModelSettings = new GameSynth.Controls.GameSynthButton();
            this.m_lblTitleSelectedPatchesMemory = new System.Windows.Forms.Label();
            this.m_lblValueSelectedPatchesMemory = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvPatchInfomations)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblTitleName
            // 
            this.m_lblTitleName.Location = new System.Drawing.Point(109, 9);
            this.m_lblTitleName.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.m_lblTitleName.Name = "m_lblTitleName";
            this.m_lblTitleName.Size = new System.Drawing.Size(42, 15);
            this.m_lblTitleName.TabIndex = 0;
            this.m_lblTitleName.Text = "Name:";
            this.m_lblTitleName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_txtBankName
            // 
            this.m_txtBankName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_txtBankName.Location = new System.Drawing.Point(154, 9);
            this.m_txtBankName.Margin = new System.Windows.Forms.Padding(3, 3, 12, 3);
            this.m_txtBankName.Name = "m_txtBankName";
            this.m_txtBankName.ReadOnly = true;
            this.m_txtBankName.Size = new System.Drawing.Size(150, 15);
            this.m_txtBankName.TabIndex = 1;
            // 
            // m_lblTitlePatches
            // 
            this.m_lblTitlePatches.Location = new System.Drawing.Point(319, 9);
            this.m_lblTitlePatches.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.m_lblTitlePatches.Name = "m_lblTitlePatches";
            this.m_lblTitlePatches.Size = new System.Drawing.Size(52, 15);
            this.m_lblTitlePatches.TabIndex = 2;
            this.m_lblTitlePatches.Text = "Patches:";
            this.m_lblTitlePatches.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_lblValuePatches
            // 
            this.m_lblValuePatches.Location = new System.Drawing.Point(371, 9);
            this.m_lblValuePatches.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.m_lblValuePatches.Name = "m_lblValuePatches";
            this.m_lblValuePatches.Size = new System.Drawing.Size(30, 15);
            this.m_lblValuePatches.TabIndex = 3;
            this.m_lblValuePatches.Text = "999";
            this.m_lblValuePatches.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_lblTitleTotalMemory
            // 
            this.m_lblTitleTotalMemory.Location = new System.Drawing.Point(407, 9);
            this.m_lblTitleTotalMemory.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.m_lblTitleTotalMemory.Name = "m_lblTitleTotalMemory";
            this.m_lblTitleTotalMemory.Size = new System.Drawing.Size(83, 15);
            this.m_lblTitleTotalMemory.TabIndex = 4;
            this.m_lblTitleTotalMemory.Text = "Total memory:";
            this.m_lblTitleTotalMemory.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_lblValueTotalMemory
            // 
            this.m_lblValueTotalMemory.Location = new System.Drawing.Point(490, 9);
            this.m_lblValueTotalMemory.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.m_lblValueTotalMemory.Name = "m_lblValueTotalMemory";
            this.m_lblValueTotalMemory.Size = new System.Drawing.Size(100, 15);
            this.m_lblValueTotalMemory.TabIndex = 5;
            this.m_lblValueTotalMemory.Text = "999";
            this.m_lblValueTotalMemory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_dgvPatchInfomations
            // 
            this.m_dgvPatchInfomations.AllowDrop = true;
            this.m_dgvPatchInfomations.AllowUserToAddRows = false;
            this.m_dgvPatchInfomations.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(52, 55, 58);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(102, 105, 108);
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.m_dgvPatchInfomations.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.m_dgvPatchInfomations.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvPatchInfomations.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.m_dgvPatchInfomations.BackgroundColor = System.Drawing.Color.FromArgb(92, 95, 98);
            this.m_dgvPatchInfomations.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_dgvPatchInfomations.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(42, 45, 48);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(42, 45, 48);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.m_dgvPatchInfomations.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.m_dgvPatchInfomations.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.m_dgvPatchInfomations.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Model,
            this.PatchName,
            this.AutomationCurves,
            this.Metaparameters,
            this.ModelEvents,
            this.MemoryCost});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(62, 65, 68);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(102, 105, 108);
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.m_dgvPatchInfomations.DefaultCellStyle = dataGridViewCellStyle3;
            this.m_dgvPatchInfomations.EnableHeadersVisualStyles = false;
            this.m_dgvPatchInfomations.GridColor = System.Drawing.Color.Black;
            this.m_dgvPatchInfomations.Location = new System.Drawing.Point(109, 30);
            this.m_dgvPatchInfomations.Name = "m_dgvPatchInfomations";
            this.m_dgvPatchInfomations.NoNeedFocusWhenMouseEnter = false;
            this.m_dgvPatchInfomations.OneRowScrolling = false;
            this.m_dgvPatchInfomations.ReadOnly = true;
            this.m_dgvPatchInfomations.RowHeadersVisible = false;
            this.m_dgvPatchInfomations.RowHeadersWidth = 50;
            this.m_dgvPatchInfomations.RowTemplate.Height = 21;
            this.m_dgvPatchInfomations.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_dgvPatchInfomations.Size = new System.Drawing.Size(882, 634);
            this.m_dgvPatchInfomations.TabIndex = 8;
            // 
            // Model
            // 
            this.Model.FillWeight = 10F;
            this.Model.HeaderText = "Model";
            this.Model.Name = "Model";
            this.Model.ReadOnly = true;
            this.Model.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.Model.Width = 88;
            // 
            // PatchName
            // 
            this.PatchName.FillWeight = 18F;
            this.PatchName.HeaderText = "Patch name";
            this.PatchName.Name = "PatchName";
            this.PatchName.ReadOnly = true;
            this.PatchName.Width = 159;
            // 
            // AutomationCurves
            // 
            this.AutomationCurves.FillWeight = 18F;
            this.AutomationCurves.HeaderText = "Automation curves";
            this.AutomationCurves.Name = "AutomationCurves";
            this.AutomationCurves.ReadOnly = true;
            this.AutomationCurves.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.AutomationCurves.Width = 158;
            // 
            // Metaparameters
            // 
            this.Metaparameters.FillWeight = 18F;
            this.Metaparameters.HeaderText = "Metaparameters";
            this.Metaparameters.Name = "Metaparameters";
            this.Metaparameters.ReadOnly = true;
            this.Metaparameters.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Metaparameters.Width = 159;
            // 
            // ModelEvents
            // 
            this.ModelEvents.FillWeight = 18F;
            this.ModelEvents.HeaderText = "Events";
            this.ModelEvents.Name = "ModelEvents";
            this.ModelEvents.ReadOnly = true;
            this.ModelEvents.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ModelEvents.Width = 158;
            // 
            // MemoryCost
            // 
            this.MemoryCost.FillWeight = 18F;
            this.MemoryCost.HeaderText = "Memory cost";
            this.MemoryCost.Name = "MemoryCost";
            this.MemoryCost.ReadOnly = true;
            this.MemoryCost.Width = 159;
            // 
            // m_btnClear
            // 
            this.m_btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnClear.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnClear.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnClear.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_Clear_Disabled;
            this.m_btnClear.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_Clear_Hot;
            this.m_btnClear.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_Clear_Normal;
            this.m_btnClear.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_Clear_Pressed;
            this.m_btnClear.Image = global::GameSynth.Properties.Resources.GSBTN_Clear_Normal;
            this.m_btnClear.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnClear.Location = new System.Drawing.Point(109, 672);
            this.m_btnClear.Name = "m_btnClear";
            this.m_btnClear.Size = new System.Drawing.Size(65, 19);
            this.m_btnClear.TabIndex = 9;
            this.m_btnClear.Text = "gameSynthButton1";
            this.m_btnClear.UseVisualStyleBackColor = true;
            // 
            // m_btnAddFiles
            // 
            this.m_btnAddFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnAddFiles.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnAddFiles.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnAddFiles.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_AddFiles_Disabled;
            this.m_btnAddFiles.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_AddFiles_Hot;
            this.m_btnAddFiles.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_AddFiles_Normal;
            this.m_btnAddFiles.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_AddFiles_Pressed;
            this.m_btnAddFiles.Image = global::GameSynth.Properties.Resources.GSBTN_AddFiles_Normal;
            this.m_btnAddFiles.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnAddFiles.Location = new System.Drawing.Point(180, 672);
            this.m_btnAddFiles.Name = "m_btnAddFiles";
            this.m_btnAddFiles.Size = new System.Drawing.Size(82, 19);
            this.m_btnAddFiles.TabIndex = 10;
            this.m_btnAddFiles.Text = "gameSynthButton1";
            this.m_btnAddFiles.UseVisualStyleBackColor = true;
            // 
            // m_btnRemove
            // 
            this.m_btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnRemove.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnRemove.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnRemove.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_Remove_Disabled;
            this.m_btnRemove.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_Remove_Hot;
            this.m_btnRemove.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_Remove_Normal;
            this.m_btnRemove.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_Remove_Pressed;
            this.m_btnRemove.Image = global::GameSynth.Properties.Resources.GSBTN_Remove_Normal;
            this.m_btnRemove.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnRemove.Location = new System.Drawing.Point(356, 672);
            this.m_btnRemove.Name = "m_btnRemove";
            this.m_btnRemove.Size = new System.Drawing.Size(65, 19);
            this.m_btnRemove.TabIndex = 12;
            this.m_btnRemove.Text = "gameSynthButton1";
            this.m_btnRemove.UseVisualStyleBackColor = true;
            // 
            // m_btnLoad
            // 
            this.m_btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnLoad.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnLoad.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnLoad.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_LoadText_Disabled;
            this.m_btnLoad.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_LoadText_Hot;
            this.m_btnLoad.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_LoadText_Normal;
            this.m_btnLoad.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_LoadText_Pressed;
            this.m_btnLoad.Image = global::GameSynth.Properties.Resources.GSBTN_LoadText_Normal;
            this.m_btnLoad.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnLoad.Location = new System.Drawing.Point(535, 672);
            this.m_btnLoad.Margin = new System.Windows.Forms.Padding(40, 3, 3, 3);
            this.m_btnLoad.Name = "m_btnLoad";
            this.m_btnLoad.Size = new System.Drawing.Size(65, 19);
            this.m_btnLoad.TabIndex = 14;
            this.m_btnLoad.Text = "gameSynthButton1";
            this.m_btnLoad.UseVisualStyleBackColor = true;
            // 
            // m_btnSave
            // 
            this.m_btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnSave.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnSave.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnSave.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_SaveText_Disabled;
            this.m_btnSave.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_SaveText_Hot;
            this.m_btnSave.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_SaveText_Normal;
            this.m_btnSave.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_SaveText_Pressed;
            this.m_btnSave.Image = global::GameSynth.Properties.Resources.GSBTN_SaveText_Normal;
            this.m_btnSave.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnSave.Location = new System.Drawing.Point(606, 672);
            this.m_btnSave.Name = "m_btnSave";
            this.m_btnSave.Size = new System.Drawing.Size(65, 19);
            this.m_btnSave.TabIndex = 15;
            this.m_btnSave.Text = "gameSynthButton2";
            this.m_btnSave.UseVisualStyleBackColor = true;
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
            this.m_btnClose.Location = new System.Drawing.Point(926, 672);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Size = new System.Drawing.Size(65, 19);
            this.m_btnClose.TabIndex = 18;
            this.m_btnClose.Text = "gameSynthButton1";
            this.m_btnClose.UseVisualStyleBackColor = true;
            // 
            // m_btnExport
            // 
            this.m_btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnExport.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnExport.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnExport.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_Export_Disabled;
            this.m_btnExport.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_Export_Hot;
            this.m_btnExport.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_Export_Normal;
            this.m_btnExport.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_Export_Pressed;
            this.m_btnExport.Image = global::GameSynth.Properties.Resources.GSBTN_Export_Normal;
            this.m_btnExport.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnExport.Location = new System.Drawing.Point(677, 672);
            this.m_btnExport.Name = "m_btnExport";
            this.m_btnExport.Size = new System.Drawing.Size(65, 19);
            this.m_btnExport.TabIndex = 16;
            this.m_btnExport.Text = "gameSynthButton2";
            this.m_btnExport.UseVisualStyleBackColor = true;
            // 
            // m_cmbPlatform
            // 
            this.m_cmbPlatform.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_cmbPlatform.BorderColor = System.Drawing.Color.FromArgb(45, 45, 45);
            this.m_cmbPlatform.ButtonHot = ((System.Drawing.Image)(resources.GetObject("m_cmbPlatform.ButtonHot")));
            this.m_cmbPlatform.ButtonNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbPlatform.ButtonNormal")));
            this.m_cmbPlatform.ButtonPressed = ((System.Drawing.Image)(resources.GetObject("m_cmbPlatform.ButtonPressed")));
            this.m_cmbPlatform.ButtonSurfacePressed = ((System.Drawing.Image)(resources.GetObject("m_cmbPlatform.ButtonSurafacePressed")));
            this.m_cmbPlatform.ButtonSurfaceHot = ((System.Drawing.Image)(resources.GetObject("m_cmbPlatform.ButtonSurfaceHot")));
            this.m_cmbPlatform.ButtonSurfaceNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbPlatform.ButtonSurfaceNormal")));
            this.m_cmbPlatform.DropDownHeight = 100;
            this.m_cmbPlatform.Font = new System.Drawing.Font("Calibri", 9F);
            this.m_cmbPlatform.ForeColor = System.Drawing.Color.Black;
            this.m_cmbPlatform.ItemHotBackColor = System.Drawing.Color.BlanchedAlmond;
            this.m_cmbPlatform.ItemHotForeColor = System.Drawing.Color.Black;
            this.m_cmbPlatform.ItemNormalForeColor = System.Drawing.Color.Bisque;
            this.m_cmbPlatform.Location = new System.Drawing.Point(748, 670);
            this.m_cmbPlatform.Name = "m_cmbPlatform";
            this.m_cmbPlatform.PopUpBackColor = System.Drawing.Color.FromArgb(73, 77, 80);
            this.m_cmbPlatform.ScrollBarArrowHotColor = System.Drawing.Color.Aqua;
            this.m_cmbPlatform.ScrollBarArrowNormalColor = System.Drawing.Color.AntiqueWhite;
            this.m_cmbPlatform.ScrollBarArrowPressedColor = System.Drawing.Color.Aquamarine;
            this.m_cmbPlatform.ScrollBarMinimumThumbHight = 10;
            this.m_cmbPlatform.ScrollBarThumbMovingColor = System.Drawing.Color.Beige;
            this.m_cmbPlatform.ScrollBarThumbNormalColor = System.Drawing.Color.Azure;
            this.m_cmbPlatform.ScrollBarTrackColor = System.Drawing.Color.AliceBlue;
            this.m_cmbPlatform.SelectedIndex = -1;
            this.m_cmbPlatform.Size = new System.Drawing.Size(100, 21);
            this.m_cmbPlatform.TabIndex = 17;
            this.m_cmbPlatform.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_cmbPlatform.TextBackColor = System.Drawing.Color.FromArgb(152, 152, 157);
            // 
            // m_btnAddCurrent
            // 
            this.m_btnAddCurrent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnAddCurrent.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnAddCurrent.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnAddCurrent.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_AddCurrent_Disabled;
            this.m_btnAddCurrent.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_AddCurrent_Hot;
            this.m_btnAddCurrent.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_AddCurrent_Normal;
            this.m_btnAddCurrent.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_AddCurrent_Pressed;
            this.m_btnAddCurrent.Image = global::GameSynth.Properties.Resources.GSBTN_AddCurrent_Normal;
            this.m_btnAddCurrent.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnAddCurrent.Location = new System.Drawing.Point(268, 672);
            this.m_btnAddCurrent.Name = "m_btnAddCurrent";
            this.m_btnAddCurrent.Size = new System.Drawing.Size(82, 19);
            this.m_btnAddCurrent.TabIndex = 11;
            this.m_btnAddCurrent.Text = "gameSynthButton1";
            this.m_btnAddCurrent.UseVisualStyleBackColor = true;
            // 
            // m_btnModelSettings
            // 
            this.m_btnModelSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnModelSettings.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnModelSettings.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnModelSettings.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_Settings_Disabled;
            this.m_btnModelSettings.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_Settings_Hot;
            this.m_btnModelSettings.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_Settings_Normal;
            this.m_btnModelSettings.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_Settings_Pressed;
            this.m_btnModelSettings.Image = global::GameSynth.Properties.Resources.GSBTN_Settings_Normal;
            this.m_btnModelSettings.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnModelSettings.Location = new System.Drawing.Point(427, 672);
            this.m_btnModelSettings.Name = "m_btnModelSettings";
            this.m_btnModelSettings.Size = new System.Drawing.Size(65, 19);
            this.m_btnModelSettings.TabIndex = 13;
            this.m_btnModelSettings.Text = "gameSynthButton1";
            this.m_btnModelSettings.UseVisualStyleBackColor = true;
            // 
            // m_lblTitleSelectedPatchesMemory
            // 
            this.m_lblTitleSelectedPatchesMemory.Location = new System.Drawing.Point(596, 9);
            this.m_lblTitleSelectedPatchesMemory.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.m_lblTitleSelectedPatchesMemory.Name = "m_lblTitleSelectedPatchesMemory";
            this.m_lblTitleSelectedPatchesMemory.Size = new System.Drawing.Size(149, 15);
            this.m_lblTitleSelectedPatchesMemory.TabIndex = 6;
            this.m_lblTitleSelectedPatchesMemory.Text = "Selected patches memory:";
            this.m_lblTitleSelectedPatchesMemory.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_lblValueSelectedPatchesMemory
            // 
            this.m_lblValueSelectedPatchesMemory.Location = new System.Drawing.Point(745, 9);
            this.m_lblValueSelectedPatchesMemory.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.m_lblValueSelectedPatchesMemory.Name = "m_lblValueSelectedPatchesMemory";
            this.m_lblValueSelectedPatchesMemory.Size = new System.Drawing.Size(100, 15);
            this.m_lblValueSelectedPatchesMemory.TabIndex = 7;
            this.m_lblValueSelectedPatchesMemory.Text = "999";
            this.m_lblValueSelectedPatchesMemory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BankEditFormV2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.m_btnClose;
            this.ClientSize = new System.Drawing.Size(1000, 700);
            this.Controls.Add(this.m_lblValueSelectedPatchesMemory);
            this.Controls.Add(this.m_lblTitleSelectedPatchesMemory);
            this.Controls.Add(this.m_btnModelSettings);
            this.Controls.Add(this.m_btnAddCurrent);
            this.Controls.Add(this.m_cmbPlatform);
            this.Controls.Add(this.m_btnExport);
            this.Controls.Add(this.m_btnClose);
            this.Controls.Add(this.m_btnSave);
            this.Controls.Add(this.m_btnLoad);
            this.Controls.Add(this.m_btnRemove);
            this.Controls.Add(this.m_btnAddFiles);
            this.Controls.Add(this.m_btnClear);
            this.Controls.Add(this.m_dgvPatchInfomations);
            this.Controls.Add(this.m_lblValueTotalMemory);
            this.Controls.Add(this.m_lblTitleTotalMemory);
            this.Controls.Add(this.m_lblValuePatches);
            this.Controls.Add(this.m_lblTitlePatches);
            this.Controls.Add(this.m_txtBankName);
            this.Controls.Add(this.m_lblTitleName);
            this.DrawCaption = false;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "BankEditFormV2";
            this.Padding = new System.Windows.Forms.Padding(106, 6, 6, 6);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SpecialIconImage = global::GameSynth.Properties.Resources.GS_WI_Bank;
            this.Text = "BankEditForm";
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvPatchInfomations)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label m_lblTitleName;
        private System.Windows.Forms.TextBox m_txtBankName;
        private System.Windows.Forms.Label m_lblTitlePatches;
        private System.Windows.Forms.Label m_lblValuePatches;
        private System.Windows.Forms.Label m_lblTitleTotalMemory;
        private System.Windows.Forms.Label m_lblValueTotalMemory;
        private GameSynth.Controls.GameSynthDataGridView m_dgvPatchInfomations;
        private GameSynth.Controls.GameSynthButton m_btnClear;
        private GameSynth.Controls.GameSynthButton m_btnAddFiles;
        private GameSynth.Controls.GameSynthButton m_btnRemove;
        private GameSynth.Controls.GameSynthButton m_btnLoad;
        private GameSynth.Controls.GameSynthButton m_btnSave;
        private GameSynth.Controls.GameSynthButton m_btnClose;
        private GameSynth.Controls.GameSynthButton m_btnExport;
        private GameSynth.Controls.GameSynthComboBox m_cmbPlatform;
        private System.Windows.Forms.DataGridViewImageColumn Model;
        private System.Windows.Forms.DataGridViewTextBoxColumn PatchName;
        private System.Windows.Forms.DataGridViewTextBoxColumn AutomationCurves;
        private System.Windows.Forms.DataGridViewTextBoxColumn Metaparameters;
        private System.Windows.Forms.DataGridViewTextBoxColumn ModelEvents;
        private System.Windows.Forms.DataGridViewTextBoxColumn MemoryCost;
        private GameSynth.Controls.GameSynthButton m_btnAddCurrent;
        private GameSynth.Controls.GameSynthButton m_btnModelSettings;
        private System.Windows.Forms.Label m_lblTitleSelectedPatchesMemory;
        private System.Windows.Forms.Label m_lblValueSelectedPatchesMemory;
    }
}
