namespace GameSynth.Export.DSPSeriesExporter
{
    partial class EnumToEnumForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        enum MappingColumn
        {
            Source = 0,
            Destination = 1
        };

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
            this.m_gridMapping = new System.Windows.Forms.DataGridView();
            this.ParamEnumColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TargetEnumColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_lblParamName = new System.Windows.Forms.Label();
            this.m_lblTargetName = new System.Windows.Forms.Label();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_btnSpread = new GameSynth.Controls.GameSynthButton();
            this.m_btnReset = new GameSynth.Controls.GameSynthButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_gridMapping)).BeginInit();
            this.SuspendLayout();
            // 
            // m_gridMapping
            // 
            this.m_gridMapping.AllowUserToAddRows = false;
            this.m_gridMapping.AllowUserToDeleteRows = false;
            this.m_gridMapping.AllowUserToResizeColumns = false;
            this.m_gridMapping.AllowUserToResizeRows = false;
            this.m_gridMapping.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_gridMapping.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.m_gridMapping.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_gridMapping.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ParamEnumColumn,
            this.TargetEnumColumn});
            this.m_gridMapping.Location = new System.Drawing.Point(12, 63);
            this.m_gridMapping.MultiSelect = false;
            this.m_gridMapping.Name = "m_gridMapping";
            this.m_gridMapping.RowHeadersVisible = false;
            this.m_gridMapping.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
            this.m_gridMapping.Size = new System.Drawing.Size(387, 236);
            this.m_gridMapping.TabIndex = 10;
            // 
            // ParamEnumColumn
            // 
            this.ParamEnumColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ParamEnumColumn.HeaderText = "Param Enum";
            this.ParamEnumColumn.Name = "ParamEnumColumn";
            this.ParamEnumColumn.ReadOnly = true;
            this.ParamEnumColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ParamEnumColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // TargetEnumColumn
            // 
            this.TargetEnumColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.TargetEnumColumn.FillWeight = 98.47716F;
            this.TargetEnumColumn.HeaderText = "Target  Enum";
            this.TargetEnumColumn.Name = "TargetEnumColumn";
            this.TargetEnumColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.TargetEnumColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(12, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 14);
            this.label1.TabIndex = 9;
            this.label1.Text = "DSP Parameter:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(54, 37);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(43, 14);
            this.label2.TabIndex = 9;
            this.label2.Text = "Target:";
            // 
            // m_lblParamName
            // 
            this.m_lblParamName.AutoSize = true;
            this.m_lblParamName.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblParamName.ForeColor = System.Drawing.Color.White;
            this.m_lblParamName.Location = new System.Drawing.Point(101, 14);
            this.m_lblParamName.Name = "m_lblParamName";
            this.m_lblParamName.Size = new System.Drawing.Size(19, 14);
            this.m_lblParamName.TabIndex = 11;
            this.m_lblParamName.Text = "---";
            // 
            // m_lblTargetName
            // 
            this.m_lblTargetName.AutoSize = true;
            this.m_lblTargetName.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblTargetName.ForeColor = System.Drawing.Color.White;
            this.m_lblTargetName.Location = new System.Drawing.Point(101, 37);
            this.m_lblTargetName.Name = "m_lblTargetName";
            this.m_lblTargetName.Size = new System.Drawing.Size(19, 14);
            this.m_lblTargetName.TabIndex = 11;
            this.m_lblTargetName.Text = "---";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Enum Value";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn1.Width = 284;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewTextBoxColumn2.HeaderText = "Value";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // m_btnSpread
            // 
            this.m_btnSpread.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnSpread.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnSpread.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnSpread.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_TestSpread_Disabled;
            this.m_btnSpread.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_TestSpread_Hot;
            this.m_btnSpread.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_TestSpread_Normal;
            this.m_btnSpread.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_TestSpread_Pressed;
            this.m_btnSpread.Image = global::GameSynth.Properties.Resources.GSBTN_TestSpread_Normal;
            this.m_btnSpread.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnSpread.Location = new System.Drawing.Point(83, 308);
            this.m_btnSpread.Name = "m_btnSpread";
            this.m_btnSpread.Size = new System.Drawing.Size(65, 19);
            this.m_btnSpread.TabIndex = 12;
            this.m_btnSpread.Text = "gameSynthButton1";
            this.m_btnSpread.UseVisualStyleBackColor = true;
            this.m_btnSpread.Click += new System.EventHandler(this.m_btnSpread_Click);
            // 
            // m_btnReset
            // 
            this.m_btnReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnReset.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnReset.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnReset.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_TestReset_Disabled;
            this.m_btnReset.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_TestReset_Hot;
            this.m_btnReset.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_TestReset_Normal;
            this.m_btnReset.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_TestReset_Pressed;
            this.m_btnReset.Image = global::GameSynth.Properties.Resources.GSBTN_TestReset_Normal;
            this.m_btnReset.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnReset.Location = new System.Drawing.Point(12, 308);
            this.m_btnReset.Name = "m_btnReset";
            this.m_btnReset.Size = new System.Drawing.Size(65, 19);
            this.m_btnReset.TabIndex = 13;
            this.m_btnReset.Text = "gameSynthButton1";
            this.m_btnReset.UseVisualStyleBackColor = true;
            this.m_btnReset.Click += new System.EventHandler(this.m_btnReset_Click);
            // 
            // EnumToEnumForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(72)))), ((int)(((byte)(75)))), ((int)(((byte)(78)))));
            this.ClientSize = new System.Drawing.Size(411, 336);
            this.Controls.Add(this.m_btnSpread);
            this.Controls.Add(this.m_btnReset);
            this.Controls.Add(this.m_lblTargetName);
            this.Controls.Add(this.m_lblParamName);
            this.Controls.Add(this.m_gridMapping);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Name = "EnumToEnumForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Mapping: Enum to Enum";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EnumMappingForm_FormClosing);
            this.Load += new System.EventHandler(this.EnumMappingForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EnumToEnumForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.m_gridMapping)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView m_gridMapping;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label m_lblParamName;
        private System.Windows.Forms.Label m_lblTargetName;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private GameSynth.Controls.GameSynthButton m_btnSpread;
        private GameSynth.Controls.GameSynthButton m_btnReset;
        private System.Windows.Forms.DataGridViewTextBoxColumn ParamEnumColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn TargetEnumColumn;
    }
}
