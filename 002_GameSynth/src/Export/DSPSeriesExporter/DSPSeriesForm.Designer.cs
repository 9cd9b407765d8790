using System.Drawing;

namespace GameSynth.Export.DSPSeriesExporter
{
    partial class DSPSeriesForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DSPSeriesForm));
            this.m_lblConnecting = new System.Windows.Forms.Label();
            this.m_treeObjects = new System.Windows.Forms.TreeView();
            this.m_gridParams = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TypeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.StepsColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MinValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaxValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UnitColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StringsColumn = new System.Windows.Forms.DataGridViewButtonColumn();
            this.m_gridTargets = new System.Windows.Forms.DataGridView();
            this.ParameterColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.MinColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MappingColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ValidValuesColumn = new System.Windows.Forms.DataGridViewButtonColumn();
            this.InPatchColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewButtonColumn1 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewButtonColumn2 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dataGridViewButtonColumn3 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.m_btnSave = new GameSynth.Controls.GameSynthButton();
            this.m_btnLoad = new GameSynth.Controls.GameSynthButton();
            this.m_btnTest = new GameSynth.Controls.GameSynthButton();
            this.label3 = new System.Windows.Forms.Label();
            this.m_cbDrawingMode = new GameSynth.Controls.GameSynthComboBox();
            this.m_gridDrawing = new System.Windows.Forms.DataGridView();
            this.Input = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MetaParameter = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewComboBoxColumn2 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.label4 = new System.Windows.Forms.Label();
            this.m_cbBackground = new GameSynth.Controls.GameSynthComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_gridParams)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_gridTargets)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_gridDrawing)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblConnecting
            // 
            this.m_lblConnecting.AutoSize = true;
            this.m_lblConnecting.ForeColor = System.Drawing.Color.White;
            this.m_lblConnecting.Location = new System.Drawing.Point(111, 19);
            this.m_lblConnecting.Name = "m_lblConnecting";
            this.m_lblConnecting.Size = new System.Drawing.Size(206, 14);
            this.m_lblConnecting.TabIndex = 6;
            this.m_lblConnecting.Text = "Organize DSP parameters in sections";
            // 
            // m_treeObjects
            // 
            this.m_treeObjects.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.m_treeObjects.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.m_treeObjects.Location = new System.Drawing.Point(114, 36);
            this.m_treeObjects.Name = "m_treeObjects";
            this.m_treeObjects.Size = new System.Drawing.Size(200, 611);
            this.m_treeObjects.TabIndex = 7;
            // 
            // m_gridParams
            // 
            this.m_gridParams.AllowUserToAddRows = false;
            this.m_gridParams.AllowUserToDeleteRows = false;
            this.m_gridParams.AllowUserToResizeColumns = false;
            this.m_gridParams.AllowUserToResizeRows = false;
            this.m_gridParams.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_gridParams.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.m_gridParams.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_gridParams.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.TypeColumn,
            this.StepsColumn,
            this.MinValueColumn,
            this.MaxValueColumn,
            this.UnitColumn,
            this.StringsColumn});
            this.m_gridParams.Location = new System.Drawing.Point(333, 36);
            this.m_gridParams.MultiSelect = false;
            this.m_gridParams.Name = "m_gridParams";
            this.m_gridParams.RowHeadersVisible = false;
            this.m_gridParams.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
            this.m_gridParams.Size = new System.Drawing.Size(1010, 186);
            this.m_gridParams.TabIndex = 8;
            this.m_gridParams.Enter += new System.EventHandler(this.m_gridParams_Enter);
            // 
            // NameColumn
            // 
            this.NameColumn.HeaderText = "Name";
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.NameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // TypeColumn
            // 
            this.TypeColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.TypeColumn.HeaderText = "Type";
            this.TypeColumn.Items.AddRange(new object[] {
            "Integer",
            "Float",
            "Enum"});
            this.TypeColumn.Name = "TypeColumn";
            this.TypeColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // StepsColumn
            // 
            this.StepsColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.StepsColumn.HeaderText = "Num Steps";
            this.StepsColumn.Name = "StepsColumn";
            this.StepsColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.StepsColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // MinValueColumn
            // 
            this.MinValueColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.MinValueColumn.HeaderText = "Min Value";
            this.MinValueColumn.Name = "MinValueColumn";
            this.MinValueColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.MinValueColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // MaxValueColumn
            // 
            this.MaxValueColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.MaxValueColumn.HeaderText = "Max Value";
            this.MaxValueColumn.Name = "MaxValueColumn";
            this.MaxValueColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.MaxValueColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // UnitColumn
            // 
            this.UnitColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.UnitColumn.HeaderText = "Unit";
            this.UnitColumn.Name = "UnitColumn";
            // 
            // StringsColumn
            // 
            this.StringsColumn.HeaderText = "Strings";
            this.StringsColumn.Name = "StringsColumn";
            // 
            // m_gridTargets
            // 
            this.m_gridTargets.AllowUserToAddRows = false;
            this.m_gridTargets.AllowUserToDeleteRows = false;
            this.m_gridTargets.AllowUserToResizeColumns = false;
            this.m_gridTargets.AllowUserToResizeRows = false;
            this.m_gridTargets.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_gridTargets.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.m_gridTargets.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_gridTargets.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ParameterColumn,
            this.MinColumn,
            this.MaxColumn,
            this.MappingColumn,
            this.ValidValuesColumn,
            this.InPatchColumn});
            this.m_gridTargets.Location = new System.Drawing.Point(333, 258);
            this.m_gridTargets.MultiSelect = false;
            this.m_gridTargets.Name = "m_gridTargets";
            this.m_gridTargets.RowHeadersVisible = false;
            this.m_gridTargets.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
            this.m_gridTargets.Size = new System.Drawing.Size(1010, 172);
            this.m_gridTargets.TabIndex = 9;
            this.m_gridTargets.Enter += new System.EventHandler(this.m_gridTargets_Enter);
            // 
            // ParameterColumn
            // 
            this.ParameterColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ParameterColumn.HeaderText = "Parameter";
            this.ParameterColumn.Name = "ParameterColumn";
            this.ParameterColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // MinColumn
            // 
            this.MinColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.MinColumn.HeaderText = "Min Value";
            this.MinColumn.Name = "MinColumn";
            this.MinColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.MinColumn.Width = 105;
            // 
            // MaxColumn
            // 
            this.MaxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.MaxColumn.HeaderText = "Max value";
            this.MaxColumn.Name = "MaxColumn";
            this.MaxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.MaxColumn.Width = 105;
            // 
            // MappingColumn
            // 
            this.MappingColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.MappingColumn.HeaderText = "Mapping";
            this.MappingColumn.Items.AddRange(new object[] {
            "Linear",
            "Slow",
            "Fast",
            "SCurve"});
            this.MappingColumn.Name = "MappingColumn";
            this.MappingColumn.Width = 105;
            // 
            // ValidValuesColumn
            // 
            this.ValidValuesColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ValidValuesColumn.HeaderText = "Valid values";
            this.ValidValuesColumn.Name = "ValidValuesColumn";
            this.ValidValuesColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ValidValuesColumn.Width = 150;
            // 
            // InPatchColumn
            // 
            this.InPatchColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.InPatchColumn.HeaderText = "Value in patch";
            this.InPatchColumn.Name = "InPatchColumn";
            this.InPatchColumn.ReadOnly = true;
            this.InPatchColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.InPatchColumn.Width = 105;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(330, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(132, 14);
            this.label1.TabIndex = 6;
            this.label1.Text = "DSP Series Parameters ";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(330, 241);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(172, 14);
            this.label2.TabIndex = 6;
            this.label2.Text = "GameSynth Target Parameters ";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Name";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn1.Width = 101;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Num Steps";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn2.Width = 101;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.HeaderText = "Min Value";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn3.Width = 101;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.HeaderText = "Max Value";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn4.Width = 101;
            // 
            // dataGridViewButtonColumn1
            // 
            this.dataGridViewButtonColumn1.HeaderText = "Strings";
            this.dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            this.dataGridViewButtonColumn1.Width = 101;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewTextBoxColumn5.HeaderText = "Min Value";
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn5.Width = 105;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewTextBoxColumn6.HeaderText = "Max value";
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn6.Width = 105;
            // 
            // dataGridViewButtonColumn2
            // 
            this.dataGridViewButtonColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewButtonColumn2.HeaderText = "Valid values";
            this.dataGridViewButtonColumn2.Name = "dataGridViewButtonColumn2";
            this.dataGridViewButtonColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewButtonColumn3
            // 
            this.dataGridViewButtonColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewButtonColumn3.HeaderText = "Valid objects";
            this.dataGridViewButtonColumn3.Name = "dataGridViewButtonColumn3";
            this.dataGridViewButtonColumn3.Text = "Edit...";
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
            this.m_btnSave.Location = new System.Drawing.Point(404, 628);
            this.m_btnSave.Name = "m_btnSave";
            this.m_btnSave.Size = new System.Drawing.Size(65, 19);
            this.m_btnSave.TabIndex = 11;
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
            this.m_btnLoad.Location = new System.Drawing.Point(333, 628);
            this.m_btnLoad.Name = "m_btnLoad";
            this.m_btnLoad.Size = new System.Drawing.Size(65, 19);
            this.m_btnLoad.TabIndex = 10;
            this.m_btnLoad.Text = "gameSynthButton1";
            this.m_btnLoad.UseVisualStyleBackColor = true;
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
            this.m_btnTest.Location = new System.Drawing.Point(475, 628);
            this.m_btnTest.Name = "m_btnTest";
            this.m_btnTest.Size = new System.Drawing.Size(65, 19);
            this.m_btnTest.TabIndex = 12;
            this.m_btnTest.Text = "gameSynthButton1";
            this.m_btnTest.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(330, 451);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(86, 14);
            this.label3.TabIndex = 13;
            this.label3.Text = "Drawing Mode";
            // 
            // m_cbDrawingMode
            // 
            this.m_cbDrawingMode.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(45)))), ((int)(((byte)(45)))));
            this.m_cbDrawingMode.ButtonHot = null;
            this.m_cbDrawingMode.ButtonNormal = null;
            this.m_cbDrawingMode.ButtonPressed = null;
            this.m_cbDrawingMode.ButtonSurfaceHot = ((System.Drawing.Image)(resources.GetObject("m_cbDrawingMode.ButtonSurfaceHot")));
            this.m_cbDrawingMode.ButtonSurfaceNormal = ((System.Drawing.Image)(resources.GetObject("m_cbDrawingMode.ButtonSurfaceNormal")));
            this.m_cbDrawingMode.ButtonSurfacePressed = ((System.Drawing.Image)(resources.GetObject("m_cbDrawingMode.ButtonSurfacePressed")));
            this.m_cbDrawingMode.ColumnsNumber = ((uint)(4u));
            this.m_cbDrawingMode.DropDownHeight = 0;
            this.m_cbDrawingMode.Font = new System.Drawing.Font("Calibri", 9F);
            this.m_cbDrawingMode.ForeColor = System.Drawing.Color.Black;
            this.m_cbDrawingMode.ItemHotBackColor = System.Drawing.Color.BlanchedAlmond;
            this.m_cbDrawingMode.ItemHotForeColor = System.Drawing.Color.Black;
            this.m_cbDrawingMode.ItemNormalForeColor = System.Drawing.Color.Bisque;
            this.m_cbDrawingMode.Location = new System.Drawing.Point(422, 448);
            this.m_cbDrawingMode.MaxItemsBeforeMultiColumn = ((uint)(30u));
            this.m_cbDrawingMode.Name = "m_cbDrawingMode";
            this.m_cbDrawingMode.PopUpBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.m_cbDrawingMode.ScrollBarArrowHotColor = System.Drawing.Color.Empty;
            this.m_cbDrawingMode.ScrollBarArrowNormalColor = System.Drawing.Color.Empty;
            this.m_cbDrawingMode.ScrollBarArrowPressedColor = System.Drawing.Color.Empty;
            this.m_cbDrawingMode.ScrollBarMinimumThumbHight = 0;
            this.m_cbDrawingMode.ScrollBarThumbMovingColor = System.Drawing.Color.Empty;
            this.m_cbDrawingMode.ScrollBarThumbNormalColor = System.Drawing.Color.Empty;
            this.m_cbDrawingMode.ScrollBarTrackColor = System.Drawing.Color.Empty;
            this.m_cbDrawingMode.SelectedIndex = -1;
            this.m_cbDrawingMode.Size = new System.Drawing.Size(150, 21);
            this.m_cbDrawingMode.TabIndex = 14;
            this.m_cbDrawingMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_cbDrawingMode.TextBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
            this.m_cbDrawingMode.IndexChanged += new GameSynth.Controls.GameSynthComboBox.IndexChangeEventHandler(this.m_cbDrawingMode_IndexChanged);
            // 
            // m_gridDrawing
            // 
            this.m_gridDrawing.AllowUserToAddRows = false;
            this.m_gridDrawing.AllowUserToDeleteRows = false;
            this.m_gridDrawing.AllowUserToResizeColumns = false;
            this.m_gridDrawing.AllowUserToResizeRows = false;
            this.m_gridDrawing.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_gridDrawing.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.m_gridDrawing.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_gridDrawing.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Input,
            this.MetaParameter,
            this.dataGridViewTextBoxColumn7,
            this.dataGridViewTextBoxColumn8,
            this.dataGridViewComboBoxColumn2});
            this.m_gridDrawing.Location = new System.Drawing.Point(333, 475);
            this.m_gridDrawing.MultiSelect = false;
            this.m_gridDrawing.Name = "m_gridDrawing";
            this.m_gridDrawing.RowHeadersVisible = false;
            this.m_gridDrawing.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
            this.m_gridDrawing.Size = new System.Drawing.Size(724, 147);
            this.m_gridDrawing.TabIndex = 9;
            this.m_gridDrawing.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.m_gridDrawing_CellBeginEdit);
            this.m_gridDrawing.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_gridDrawing_CellEndEdit);
            this.m_gridDrawing.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_gridDrawing_CellEnter);
            this.m_gridDrawing.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.m_gridDrawing_DataError);
            this.m_gridDrawing.Enter += new System.EventHandler(this.m_gridTargets_Enter);
            // 
            // Input
            // 
            this.Input.HeaderText = "Input";
            this.Input.Name = "Input";
            this.Input.ReadOnly = true;
            // 
            // MetaParameter
            // 
            this.MetaParameter.HeaderText = "Meta-Parameter";
            this.MetaParameter.Name = "MetaParameter";
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewTextBoxColumn7.HeaderText = "Min Value";
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn7.Width = 105;
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewTextBoxColumn8.HeaderText = "Max value";
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            this.dataGridViewTextBoxColumn8.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn8.Width = 105;
            // 
            // dataGridViewComboBoxColumn2
            // 
            this.dataGridViewComboBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewComboBoxColumn2.HeaderText = "Mapping";
            this.dataGridViewComboBoxColumn2.Items.AddRange(new object[] {
            "Linear",
            "Slow",
            "Fast",
            "SCurve"});
            this.dataGridViewComboBoxColumn2.Name = "dataGridViewComboBoxColumn2";
            this.dataGridViewComboBoxColumn2.Width = 105;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(598, 451);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(70, 14);
            this.label4.TabIndex = 13;
            this.label4.Text = "Background";
            // 
            // m_cbBackground
            // 
            this.m_cbBackground.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(45)))), ((int)(((byte)(45)))));
            this.m_cbBackground.ButtonHot = null;
            this.m_cbBackground.ButtonNormal = null;
            this.m_cbBackground.ButtonPressed = null;
            this.m_cbBackground.ButtonSurfaceHot = ((System.Drawing.Image)(resources.GetObject("m_cbBackground.ButtonSurfaceHot")));
            this.m_cbBackground.ButtonSurfaceNormal = ((System.Drawing.Image)(resources.GetObject("m_cbBackground.ButtonSurfaceNormal")));
            this.m_cbBackground.ButtonSurfacePressed = ((System.Drawing.Image)(resources.GetObject("m_cbBackground.ButtonSurfacePressed")));
            this.m_cbBackground.ColumnsNumber = ((uint)(4u));
            this.m_cbBackground.DropDownHeight = 0;
            this.m_cbBackground.Font = new System.Drawing.Font("Calibri", 9F);
            this.m_cbBackground.ForeColor = System.Drawing.Color.Black;
            this.m_cbBackground.ItemHotBackColor = System.Drawing.Color.BlanchedAlmond;
            this.m_cbBackground.ItemHotForeColor = System.Drawing.Color.Black;
            this.m_cbBackground.ItemNormalForeColor = System.Drawing.Color.Bisque;
            this.m_cbBackground.Location = new System.Drawing.Point(674, 448);
            this.m_cbBackground.MaxItemsBeforeMultiColumn = ((uint)(30u));
            this.m_cbBackground.Name = "m_cbBackground";
            this.m_cbBackground.PopUpBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.m_cbBackground.ScrollBarArrowHotColor = System.Drawing.Color.Empty;
            this.m_cbBackground.ScrollBarArrowNormalColor = System.Drawing.Color.Empty;
            this.m_cbBackground.ScrollBarArrowPressedColor = System.Drawing.Color.Empty;
            this.m_cbBackground.ScrollBarMinimumThumbHight = 0;
            this.m_cbBackground.ScrollBarThumbMovingColor = System.Drawing.Color.Empty;
            this.m_cbBackground.ScrollBarThumbNormalColor = System.Drawing.Color.Empty;
            this.m_cbBackground.ScrollBarTrackColor = System.Drawing.Color.Empty;
            this.m_cbBackground.SelectedIndex = -1;
            this.m_cbBackground.Size = new System.Drawing.Size(150, 21);
            this.m_cbBackground.TabIndex = 14;
            this.m_cbBackground.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_cbBackground.TextBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
            this.m_cbBackground.IndexChanged += new GameSynth.Controls.GameSynthComboBox.IndexChangeEventHandler(this.m_cbBackground_IndexChanged);
            // 
            // DSPSeriesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1362, 663);
            this.Controls.Add(this.m_cbBackground);
            this.Controls.Add(this.m_cbDrawingMode);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.m_btnTest);
            this.Controls.Add(this.m_btnSave);
            this.Controls.Add(this.m_btnLoad);
            this.Controls.Add(this.m_gridDrawing);
            this.Controls.Add(this.m_gridTargets);
            this.Controls.Add(this.m_gridParams);
            this.Controls.Add(this.m_treeObjects);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_lblConnecting);
            this.DrawCaption = false;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(1000, 500);
            this.Name = "DSPSeriesForm";
            this.Padding = new System.Windows.Forms.Padding(106, 6, 6, 6);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SpecialIconImage = global::GameSynth.Properties.Resources.GS_WI_Export;
            this.Text = "DSP Series Patch Export";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DSPSeriesForm_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DSPSeriesForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.m_gridParams)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_gridTargets)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_gridDrawing)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label m_lblConnecting;
        private System.Windows.Forms.TreeView m_treeObjects;
        private System.Windows.Forms.DataGridView m_gridParams;
        private System.Windows.Forms.DataGridView m_gridTargets;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn2;
        private System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn3;
        private GameSynth.Controls.GameSynthButton m_btnSave;
        private GameSynth.Controls.GameSynthButton m_btnLoad;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn TypeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn StepsColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn MinValueColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn MaxValueColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn UnitColumn;
        private System.Windows.Forms.DataGridViewButtonColumn StringsColumn;
        private GameSynth.Controls.GameSynthButton m_btnTest;
        private System.Windows.Forms.DataGridViewComboBoxColumn ParameterColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn MinColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn MaxColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn MappingColumn;
        private System.Windows.Forms.DataGridViewButtonColumn ValidValuesColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn InPatchColumn;
        private System.Windows.Forms.Label label3;
        private GameSynth.Controls.GameSynthComboBox m_cbDrawingMode;
        private System.Windows.Forms.DataGridView m_gridDrawing;
        private System.Windows.Forms.DataGridViewTextBoxColumn Input;
        private System.Windows.Forms.DataGridViewComboBoxColumn MetaParameter;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private System.Windows.Forms.DataGridViewComboBoxColumn dataGridViewComboBoxColumn2;
        private System.Windows.Forms.Label label4;
        private GameSynth.Controls.GameSynthComboBox m_cbBackground;

    }
}
