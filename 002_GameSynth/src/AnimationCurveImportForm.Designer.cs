namespace GameSynth
{
    partial class AnimationCurveImportForm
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnimationCurveImportForm));
            GameSynth.Controls.EnvelopePanel.LineVisualSettings lineVisualSettings1 = new GameSynth.Controls.EnvelopePanel.LineVisualSettings();
            GameSynth.Controls.EnvelopePanel.MultiSelectionRectangleVisualSettings multiSelectionRectangleVisualSettings1 = new GameSynth.Controls.EnvelopePanel.MultiSelectionRectangleVisualSettings();
            GameSynth.Controls.EnvelopePanel.NodeVisualSettings nodeVisualSettings1 = new GameSynth.Controls.EnvelopePanel.NodeVisualSettings();
            this.m_lblDescription = new System.Windows.Forms.Label();
            this.m_dgvAnimCurves = new GameSynth.Controls.GameSynthDataGridView();
            this.m_btnOk = new GameSynth.Controls.GameSynthButton();
            this.m_btnCancel = new GameSynth.Controls.GameSynthButton();
            this.m_cmbCurveProcessingOptions = new GameSynth.Controls.GameSynthComboBox();
            this.m_lblCurvePreviewName = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_pnlEnvelope = new GameSynth.Controls.EnvelopePanel();
            this.m_lblCurveInfo = new System.Windows.Forms.Label();
            this.m_sliderThinning = new GameSynth.GameSynthRandomRangeSlider();
            this.m_lblThinning = new System.Windows.Forms.Label();
            this.m_lblThinningValue = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvAnimCurves)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblDescription
            // 
            this.m_lblDescription.AutoSize = true;
            this.m_lblDescription.Location = new System.Drawing.Point(109, 9);
            this.m_lblDescription.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblDescription.Name = "m_lblDescription";
            this.m_lblDescription.Size = new System.Drawing.Size(265, 14);
            this.m_lblDescription.TabIndex = 0;
            this.m_lblDescription.Text = "Select the animation curves you want to import.";
            this.m_lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_dgvAnimCurves
            // 
            this.m_dgvAnimCurves.AllowUserToAddRows = false;
            this.m_dgvAnimCurves.AllowUserToDeleteRows = false;
            this.m_dgvAnimCurves.AllowUserToResizeColumns = false;
            this.m_dgvAnimCurves.AllowUserToResizeRows = false;
            this.m_dgvAnimCurves.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dgvAnimCurves.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.m_dgvAnimCurves.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(65)))), ((int)(((byte)(68)))));
            this.m_dgvAnimCurves.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_dgvAnimCurves.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.m_dgvAnimCurves.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.ActiveBorder;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.m_dgvAnimCurves.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.m_dgvAnimCurves.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.m_dgvAnimCurves.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.m_dgvAnimCurves.Location = new System.Drawing.Point(110, 30);
            this.m_dgvAnimCurves.Margin = new System.Windows.Forms.Padding(4);
            this.m_dgvAnimCurves.Name = "m_dgvAnimCurves";
            this.m_dgvAnimCurves.NoNeedFocusWhenMouseEnter = true;
            this.m_dgvAnimCurves.OneRowScrolling = false;
            this.m_dgvAnimCurves.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.m_dgvAnimCurves.RowHeadersVisible = false;
            this.m_dgvAnimCurves.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(65)))), ((int)(((byte)(68)))));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(85)))), ((int)(((byte)(88)))));
            this.m_dgvAnimCurves.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.m_dgvAnimCurves.RowTemplate.Height = 25;
            this.m_dgvAnimCurves.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_dgvAnimCurves.Size = new System.Drawing.Size(481, 265);
            this.m_dgvAnimCurves.TabIndex = 1;
            // 
            // m_btnOk
            // 
            this.m_btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOk.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnOk.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnOk.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeDisabledImage")));
            this.m_btnOk.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeHotImage")));
            this.m_btnOk.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeNomalImage")));
            this.m_btnOk.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForePressedImage")));
            this.m_btnOk.Image = ((System.Drawing.Image)(resources.GetObject("m_btnOk.Image")));
            this.m_btnOk.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Ok;
            this.m_btnOk.Location = new System.Drawing.Point(936, 331);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(65, 19);
            this.m_btnOk.TabIndex = 2;
            this.m_btnOk.Text = "gameSynthButton1";
            this.m_btnOk.UseVisualStyleBackColor = true;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnCancel.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnCancel.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeDisabledImage")));
            this.m_btnCancel.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeHotImage")));
            this.m_btnCancel.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeNomalImage")));
            this.m_btnCancel.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForePressedImage")));
            this.m_btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.Image")));
            this.m_btnCancel.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(1007, 331);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(65, 19);
            this.m_btnCancel.TabIndex = 3;
            this.m_btnCancel.Text = "gameSynthButton2";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // m_cmbCurveProcessingOptions
            // 
            this.m_cmbCurveProcessingOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_cmbCurveProcessingOptions.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(45)))), ((int)(((byte)(45)))));
            this.m_cmbCurveProcessingOptions.ButtonHot = null;
            this.m_cmbCurveProcessingOptions.ButtonNormal = null;
            this.m_cmbCurveProcessingOptions.ButtonPressed = null;
            this.m_cmbCurveProcessingOptions.ButtonSurfacePressed = ((System.Drawing.Image)(resources.GetObject("m_cmbCurveProcessingOptions.ButtonSurafacePressed")));
            this.m_cmbCurveProcessingOptions.ButtonSurfaceHot = ((System.Drawing.Image)(resources.GetObject("m_cmbCurveProcessingOptions.ButtonSurfaceHot")));
            this.m_cmbCurveProcessingOptions.ButtonSurfaceNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbCurveProcessingOptions.ButtonSurfaceNormal")));
            this.m_cmbCurveProcessingOptions.DropDownHeight = 0;
            this.m_cmbCurveProcessingOptions.Font = new System.Drawing.Font("Calibri", 9F);
            this.m_cmbCurveProcessingOptions.ForeColor = System.Drawing.Color.Black;
            this.m_cmbCurveProcessingOptions.ItemHotBackColor = System.Drawing.Color.BlanchedAlmond;
            this.m_cmbCurveProcessingOptions.ItemHotForeColor = System.Drawing.Color.Black;
            this.m_cmbCurveProcessingOptions.ItemNormalForeColor = System.Drawing.Color.Bisque;
            this.m_cmbCurveProcessingOptions.Location = new System.Drawing.Point(110, 302);
            this.m_cmbCurveProcessingOptions.Name = "m_cmbCurveProcessingOptions";
            this.m_cmbCurveProcessingOptions.PopUpBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.m_cmbCurveProcessingOptions.ScrollBarArrowHotColor = System.Drawing.Color.Empty;
            this.m_cmbCurveProcessingOptions.ScrollBarArrowNormalColor = System.Drawing.Color.Empty;
            this.m_cmbCurveProcessingOptions.ScrollBarArrowPressedColor = System.Drawing.Color.Empty;
            this.m_cmbCurveProcessingOptions.ScrollBarMinimumThumbHight = 0;
            this.m_cmbCurveProcessingOptions.ScrollBarThumbMovingColor = System.Drawing.Color.Empty;
            this.m_cmbCurveProcessingOptions.ScrollBarThumbNormalColor = System.Drawing.Color.Empty;
            this.m_cmbCurveProcessingOptions.ScrollBarTrackColor = System.Drawing.Color.Empty;
            this.m_cmbCurveProcessingOptions.SelectedIndex = -1;
            this.m_cmbCurveProcessingOptions.Size = new System.Drawing.Size(160, 21);
            this.m_cmbCurveProcessingOptions.TabIndex = 4;
            this.m_cmbCurveProcessingOptions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_cmbCurveProcessingOptions.TextBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
            // 
            // m_lblCurvePreviewName
            // 
            this.m_lblCurvePreviewName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblCurvePreviewName.AutoSize = true;
            this.m_lblCurvePreviewName.Location = new System.Drawing.Point(611, 9);
            this.m_lblCurvePreviewName.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblCurvePreviewName.Name = "m_lblCurvePreviewName";
            this.m_lblCurvePreviewName.Size = new System.Drawing.Size(82, 14);
            this.m_lblCurvePreviewName.TabIndex = 0;
            this.m_lblCurvePreviewName.Text = "Curve preview";
            this.m_lblCurvePreviewName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(599, 284);
            this.label2.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(13, 14);
            this.label2.TabIndex = 7;
            this.label2.Text = "0";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(599, 29);
            this.label3.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(13, 14);
            this.label3.TabIndex = 6;
            this.label3.Text = "1";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_pnlEnvelope
            // 
            this.m_pnlEnvelope.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlEnvelope.BackgroundImage = global::GameSynth.Properties.Resources.GS_WhoochPanel_Background_Tile;
            this.m_pnlEnvelope.Cursor = System.Windows.Forms.Cursors.Default;
            this.m_pnlEnvelope.DrawCustomBorder = true;
            this.m_pnlEnvelope.Filled = false;
            this.m_pnlEnvelope.GridHorizontalLineCount = ((uint)(1u));
            this.m_pnlEnvelope.GridVerticalLineCount = ((uint)(1u));
            lineVisualSettings1.Color = System.Drawing.Color.DeepSkyBlue;
            lineVisualSettings1.FillAlpha = 0;
            lineVisualSettings1.FillColor = System.Drawing.Color.DeepSkyBlue;
            lineVisualSettings1.Width = 0F;
            this.m_pnlEnvelope.LineVisual = lineVisualSettings1;
            this.m_pnlEnvelope.Location = new System.Drawing.Point(614, 30);
            this.m_pnlEnvelope.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            multiSelectionRectangleVisualSettings1.EdgeColor = System.Drawing.Color.Black;
            multiSelectionRectangleVisualSettings1.EdgeDashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            multiSelectionRectangleVisualSettings1.EdgeWidth = 1F;
            multiSelectionRectangleVisualSettings1.FillAlpha = 128;
            multiSelectionRectangleVisualSettings1.FillColor = System.Drawing.Color.White;
            this.m_pnlEnvelope.MultiSelectionRectangleVisual = multiSelectionRectangleVisualSettings1;
            this.m_pnlEnvelope.Name = "m_pnlEnvelope";
            this.m_pnlEnvelope.NodePositionAddValueForKeybordMove = 0.01F;
            nodeVisualSettings1.EdgeColor = System.Drawing.Color.Black;
            nodeVisualSettings1.EdgeWidth = 1F;
            nodeVisualSettings1.FillColor = System.Drawing.Color.DeepSkyBlue;
            nodeVisualSettings1.HotEdgeColor = System.Drawing.Color.Black;
            nodeVisualSettings1.HotFillColor = System.Drawing.Color.White;
            nodeVisualSettings1.MovingEdgeColor = System.Drawing.Color.Black;
            nodeVisualSettings1.MovingFillColor = System.Drawing.Color.White;
            nodeVisualSettings1.MultiSelectedEdgeColor = System.Drawing.Color.Black;
            nodeVisualSettings1.MultiSelectedFillColor = System.Drawing.Color.White;
            nodeVisualSettings1.Radius = 4F;
            this.m_pnlEnvelope.NodeVisual = nodeVisualSettings1;
            this.m_pnlEnvelope.PointArray = new System.Drawing.PointF[] {
        ((System.Drawing.PointF)(resources.GetObject("m_pnlEnvelope.PointArray"))),
        ((System.Drawing.PointF)(resources.GetObject("m_pnlEnvelope.PointArray1")))};
            this.m_pnlEnvelope.ReadOnly = true;
            this.m_pnlEnvelope.ShiftXPositionValue = 0.001F;
            this.m_pnlEnvelope.ShiftYPositionValue = 0.001F;
            this.m_pnlEnvelope.Size = new System.Drawing.Size(458, 265);
            this.m_pnlEnvelope.TabIndex = 8;
            this.m_pnlEnvelope.TabStop = false;
            this.m_pnlEnvelope.UserCanChangeNodeNum = true;
            // 
            // m_lblCurveInfo
            // 
            this.m_lblCurveInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblCurveInfo.AutoSize = true;
            this.m_lblCurveInfo.Location = new System.Drawing.Point(611, 301);
            this.m_lblCurveInfo.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblCurveInfo.Name = "m_lblCurveInfo";
            this.m_lblCurveInfo.Size = new System.Drawing.Size(29, 14);
            this.m_lblCurveInfo.TabIndex = 9;
            this.m_lblCurveInfo.Text = "Info";
            this.m_lblCurveInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_sliderThinning
            // 
            this.m_sliderThinning.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_sliderThinning.ColorOfRandomArea = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(246)))), ((int)(((byte)(0)))));
            this.m_sliderThinning.ColorOfSlideArea = System.Drawing.Color.FromArgb(((int)(((byte)(14)))), ((int)(((byte)(14)))), ((int)(((byte)(27)))));
            this.m_sliderThinning.ColorOfValueArea = System.Drawing.Color.FromArgb(((int)(((byte)(87)))), ((int)(((byte)(87)))), ((int)(((byte)(96)))));
            this.m_sliderThinning.DisplayValue = 0F;
            this.m_sliderThinning.DisplayValueScale = GameSynth.Data.NumberParameter.Scale.Linear;
            this.m_sliderThinning.IncrementalValueForRandom = 0.1F;
            this.m_sliderThinning.InnerValue = 0F;
            this.m_sliderThinning.LargeIncrementalValue = 0.5F;
            this.m_sliderThinning.Location = new System.Drawing.Point(460, 302);
            this.m_sliderThinning.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.m_sliderThinning.MaximumRandomValue = 1F;
            this.m_sliderThinning.Name = "m_sliderThinning";
            this.m_sliderThinning.RandomValue = 0F;
            this.m_sliderThinning.Size = new System.Drawing.Size(97, 22);
            this.m_sliderThinning.SlidableAreaHeight = 6;
            this.m_sliderThinning.SmallIncrementalValue = 0.1F;
            this.m_sliderThinning.TabIndex = 10;
            this.m_sliderThinning.ThumbColor = System.Drawing.Color.Black;
            this.m_sliderThinning.ThumbHeight = 22;
            this.m_sliderThinning.ThumbImage = ((System.Drawing.Image)(resources.GetObject("m_sliderThinning.ThumbImage")));
            this.m_sliderThinning.ThumbWidth = 22;
            // 
            // m_lblThinning
            // 
            this.m_lblThinning.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblThinning.AutoSize = true;
            this.m_lblThinning.Location = new System.Drawing.Point(406, 306);
            this.m_lblThinning.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblThinning.Name = "m_lblThinning";
            this.m_lblThinning.Size = new System.Drawing.Size(55, 14);
            this.m_lblThinning.TabIndex = 9;
            this.m_lblThinning.Text = "Thinning";
            this.m_lblThinning.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_lblThinningValue
            // 
            this.m_lblThinningValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblThinningValue.AutoSize = true;
            this.m_lblThinningValue.Location = new System.Drawing.Point(560, 306);
            this.m_lblThinningValue.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblThinningValue.Name = "m_lblThinningValue";
            this.m_lblThinningValue.Size = new System.Drawing.Size(34, 14);
            this.m_lblThinningValue.TabIndex = 9;
            this.m_lblThinningValue.Text = "100%";
            this.m_lblThinningValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // AnimationCurveImportForm
            // 
            this.AcceptButton = this.m_btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(1081, 359);
            this.Controls.Add(this.m_sliderThinning);
            this.Controls.Add(this.m_lblThinningValue);
            this.Controls.Add(this.m_lblThinning);
            this.Controls.Add(this.m_lblCurveInfo);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.m_pnlEnvelope);
            this.Controls.Add(this.m_cmbCurveProcessingOptions);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_dgvAnimCurves);
            this.Controls.Add(this.m_lblCurvePreviewName);
            this.Controls.Add(this.m_lblDescription);
            this.DrawCaption = false;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AnimationCurveImportForm";
            this.Padding = new System.Windows.Forms.Padding(106, 6, 6, 6);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SpecialIconImage = global::GameSynth.Properties.Resources.GS_WI_Import;
            this.Text = "AnimationCurveImportForm";
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvAnimCurves)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label m_lblDescription;
        private GameSynth.Controls.GameSynthDataGridView m_dgvAnimCurves;
        private GameSynth.Controls.GameSynthButton m_btnOk;
        private GameSynth.Controls.GameSynthButton m_btnCancel;
        private GameSynth.Controls.GameSynthComboBox m_cmbCurveProcessingOptions;
        private System.Windows.Forms.Label m_lblCurvePreviewName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private GameSynth.Controls.EnvelopePanel m_pnlEnvelope;
        private System.Windows.Forms.Label m_lblCurveInfo;
        private GameSynthRandomRangeSlider m_sliderThinning;
        private System.Windows.Forms.Label m_lblThinning;
        private System.Windows.Forms.Label m_lblThinningValue;
    }
}
