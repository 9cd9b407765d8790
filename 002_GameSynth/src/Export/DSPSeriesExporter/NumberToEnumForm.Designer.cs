namespace GameSynth.Export.DSPSeriesExporter
{
    partial class NumberToEnumForm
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_btnDown = new System.Windows.Forms.Button();
            this.m_btnUp = new System.Windows.Forms.Button();
            this.m_btnRemove = new System.Windows.Forms.Button();
            this.m_btnAdd = new System.Windows.Forms.Button();
            this.m_btnAll = new System.Windows.Forms.Button();
            this.m_btnClear = new System.Windows.Forms.Button();
            this.m_gridMapping = new System.Windows.Forms.DataGridView();
            this.EnumColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.WeightColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_lblTargetName = new System.Windows.Forms.Label();
            this.m_lblParamName = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.m_gridMapping)).BeginInit();
            this.SuspendLayout();
            // 
            // m_btnDown
            // 
            this.m_btnDown.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_btnDown.Location = new System.Drawing.Point(318, 309);
            this.m_btnDown.Name = "m_btnDown";
            this.m_btnDown.Size = new System.Drawing.Size(55, 23);
            this.m_btnDown.TabIndex = 6;
            this.m_btnDown.Text = "Down";
            this.m_btnDown.UseVisualStyleBackColor = true;
            this.m_btnDown.Click += new System.EventHandler(this.m_btnDown_Click);
            // 
            // m_btnUp
            // 
            this.m_btnUp.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_btnUp.Location = new System.Drawing.Point(257, 309);
            this.m_btnUp.Name = "m_btnUp";
            this.m_btnUp.Size = new System.Drawing.Size(55, 23);
            this.m_btnUp.TabIndex = 3;
            this.m_btnUp.Text = "Up";
            this.m_btnUp.UseVisualStyleBackColor = true;
            this.m_btnUp.Click += new System.EventHandler(this.m_btnUp_Click);
            // 
            // m_btnRemove
            // 
            this.m_btnRemove.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_btnRemove.Location = new System.Drawing.Point(73, 309);
            this.m_btnRemove.Name = "m_btnRemove";
            this.m_btnRemove.Size = new System.Drawing.Size(55, 23);
            this.m_btnRemove.TabIndex = 4;
            this.m_btnRemove.Text = "Remove";
            this.m_btnRemove.UseVisualStyleBackColor = true;
            this.m_btnRemove.Click += new System.EventHandler(this.m_btnRemove_Click);
            // 
            // m_btnAdd
            // 
            this.m_btnAdd.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_btnAdd.Location = new System.Drawing.Point(12, 309);
            this.m_btnAdd.Name = "m_btnAdd";
            this.m_btnAdd.Size = new System.Drawing.Size(55, 23);
            this.m_btnAdd.TabIndex = 5;
            this.m_btnAdd.Text = "Add";
            this.m_btnAdd.UseVisualStyleBackColor = true;
            this.m_btnAdd.Click += new System.EventHandler(this.m_btnAdd_Click);
            // 
            // m_btnAll
            // 
            this.m_btnAll.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_btnAll.Location = new System.Drawing.Point(134, 309);
            this.m_btnAll.Name = "m_btnAll";
            this.m_btnAll.Size = new System.Drawing.Size(55, 23);
            this.m_btnAll.TabIndex = 5;
            this.m_btnAll.Text = "All";
            this.m_btnAll.UseVisualStyleBackColor = true;
            this.m_btnAll.Click += new System.EventHandler(this.m_btnAll_Click);
            // 
            // m_btnClear
            // 
            this.m_btnClear.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_btnClear.Location = new System.Drawing.Point(195, 309);
            this.m_btnClear.Name = "m_btnClear";
            this.m_btnClear.Size = new System.Drawing.Size(55, 23);
            this.m_btnClear.TabIndex = 9;
            this.m_btnClear.Text = "Clear";
            this.m_btnClear.UseVisualStyleBackColor = true;
            this.m_btnClear.Click += new System.EventHandler(this.m_btnClear_Click);
            // 
            // m_gridMapping
            // 
            this.m_gridMapping.AllowUserToAddRows = false;
            this.m_gridMapping.AllowUserToDeleteRows = false;
            this.m_gridMapping.AllowUserToResizeColumns = false;
            this.m_gridMapping.AllowUserToResizeRows = false;
            this.m_gridMapping.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_gridMapping.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.m_gridMapping.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_gridMapping.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.EnumColumn,
            this.WeightColumn});
            this.m_gridMapping.Location = new System.Drawing.Point(12, 65);
            this.m_gridMapping.MultiSelect = false;
            this.m_gridMapping.Name = "m_gridMapping";
            this.m_gridMapping.RowHeadersVisible = false;
            this.m_gridMapping.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
            this.m_gridMapping.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_gridMapping.Size = new System.Drawing.Size(361, 238);
            this.m_gridMapping.TabIndex = 11;
            // 
            // EnumColumn
            // 
            this.EnumColumn.HeaderText = "Enum Value";
            this.EnumColumn.Name = "EnumColumn";
            this.EnumColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // WeightColumn
            // 
            this.WeightColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.WeightColumn.HeaderText = "Weight";
            this.WeightColumn.Name = "WeightColumn";
            // 
            // m_lblTargetName
            // 
            this.m_lblTargetName.AutoSize = true;
            this.m_lblTargetName.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblTargetName.ForeColor = System.Drawing.Color.White;
            this.m_lblTargetName.Location = new System.Drawing.Point(101, 37);
            this.m_lblTargetName.Name = "m_lblTargetName";
            this.m_lblTargetName.Size = new System.Drawing.Size(19, 14);
            this.m_lblTargetName.TabIndex = 14;
            this.m_lblTargetName.Text = "---";
            // 
            // m_lblParamName
            // 
            this.m_lblParamName.AutoSize = true;
            this.m_lblParamName.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblParamName.ForeColor = System.Drawing.Color.White;
            this.m_lblParamName.Location = new System.Drawing.Point(101, 14);
            this.m_lblParamName.Name = "m_lblParamName";
            this.m_lblParamName.Size = new System.Drawing.Size(19, 14);
            this.m_lblParamName.TabIndex = 15;
            this.m_lblParamName.Text = "---";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(54, 37);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(43, 14);
            this.label2.TabIndex = 12;
            this.label2.Text = "Target:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(12, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 14);
            this.label1.TabIndex = 13;
            this.label1.Text = "DSP Parameter:";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewTextBoxColumn1.HeaderText = "Enum Value";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn1.Width = 258;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewTextBoxColumn2.HeaderText = "Weight";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // NumberToEnumForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(72)))), ((int)(((byte)(75)))), ((int)(((byte)(78)))));
            this.ClientSize = new System.Drawing.Size(385, 340);
            this.Controls.Add(this.m_lblTargetName);
            this.Controls.Add(this.m_lblParamName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_gridMapping);
            this.Controls.Add(this.m_btnClear);
            this.Controls.Add(this.m_btnDown);
            this.Controls.Add(this.m_btnUp);
            this.Controls.Add(this.m_btnRemove);
            this.Controls.Add(this.m_btnAll);
            this.Controls.Add(this.m_btnAdd);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Name = "NumberToEnumForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Mapping: Number to Enum";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EnumForm_FormClosing);
            this.Load += new System.EventHandler(this.EnumForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NumberToEnumForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.m_gridMapping)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button m_btnDown;
        private System.Windows.Forms.Button m_btnUp;
        private System.Windows.Forms.Button m_btnRemove;
        private System.Windows.Forms.Button m_btnAdd;
        private System.Windows.Forms.Button m_btnAll;
        private System.Windows.Forms.Button m_btnClear;
        private System.Windows.Forms.DataGridView m_gridMapping;
        private System.Windows.Forms.Label m_lblTargetName;
        private System.Windows.Forms.Label m_lblParamName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewComboBoxColumn EnumColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn WeightColumn;
    }
}
