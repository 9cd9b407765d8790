namespace GameSynth
{
    partial class ImpactEditor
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.m_table = new System.Windows.Forms.TableLayoutPanel();
            this.m_pnlResonantSection = new GameSynth.Controls.Editor.HelperControl.ImpactHelper.ImpactResonantSectionPanel();
            this.m_pnlNoiseSection = new GameSynth.Controls.Editor.HelperControl.ImpactHelper.ImpactNoiseSectionPanel();
            this.m_surfaceEditor = new GameSynth.Controls.Editor.ImpactSurfaceEditor();
            this.sectionTitlePictureBox3 = new GameSynth.Controls.SectionTitlePictureBox();
            this.m_sketchPad = new GameSynth.Controls.SketchPadControl();
            this.m_table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sectionTitlePictureBox3)).BeginInit();
            this.SuspendLayout();
            // 
            // m_table
            // 
            this.m_table.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.m_table.ColumnCount = 1;
            this.m_table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_table.Controls.Add(this.m_pnlResonantSection, 0, 0);
            this.m_table.Controls.Add(this.m_pnlNoiseSection, 0, 1);
            this.m_table.Location = new System.Drawing.Point(3, 3);
            this.m_table.Name = "m_table";
            this.m_table.RowCount = 2;
            this.m_table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.m_table.Size = new System.Drawing.Size(631, 814);
            this.m_table.TabIndex = 0;
            // 
            // m_pnlResonantSection
            // 
            this.m_pnlResonantSection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlResonantSection.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_pnlResonantSection.ForeColor = System.Drawing.Color.White;
            this.m_pnlResonantSection.Location = new System.Drawing.Point(0, 0);
            this.m_pnlResonantSection.Margin = new System.Windows.Forms.Padding(0);
            this.m_pnlResonantSection.Name = "m_pnlResonantSection";
            this.m_pnlResonantSection.Size = new System.Drawing.Size(631, 407);
            this.m_pnlResonantSection.TabIndex = 0;
            // 
            // m_pnlNoiseSection
            // 
            this.m_pnlNoiseSection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlNoiseSection.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_pnlNoiseSection.ForeColor = System.Drawing.Color.White;
            this.m_pnlNoiseSection.Location = new System.Drawing.Point(0, 407);
            this.m_pnlNoiseSection.Margin = new System.Windows.Forms.Padding(0);
            this.m_pnlNoiseSection.Name = "m_pnlNoiseSection";
            this.m_pnlNoiseSection.Size = new System.Drawing.Size(631, 407);
            this.m_pnlNoiseSection.TabIndex = 1;
            // 
            // m_surfaceEditor
            // 
            this.m_surfaceEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_surfaceEditor.Location = new System.Drawing.Point(657, 637);
            this.m_surfaceEditor.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this.m_surfaceEditor.Name = "m_surfaceEditor";
            this.m_surfaceEditor.Size = new System.Drawing.Size(560, 180);
            this.m_surfaceEditor.SurfaceTypeIndex = -1;
            this.m_surfaceEditor.TabIndex = 1;
            // 
            // sectionTitlePictureBox3
            // 
            this.sectionTitlePictureBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sectionTitlePictureBox3.Image = global::GameSynth.Properties.Resources.GSE_Impact_Title_Surface;
            this.sectionTitlePictureBox3.LineColor = System.Drawing.Color.White;
            this.sectionTitlePictureBox3.LineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.sectionTitlePictureBox3.LineWidth = 1;
            this.sectionTitlePictureBox3.Location = new System.Drawing.Point(657, 611);
            this.sectionTitlePictureBox3.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this.sectionTitlePictureBox3.Name = "sectionTitlePictureBox3";
            this.sectionTitlePictureBox3.Size = new System.Drawing.Size(560, 20);
            this.sectionTitlePictureBox3.TabIndex = 18;
            this.sectionTitlePictureBox3.TabStop = false;
            // 
            // m_sketchPad
            // 
            this.m_sketchPad.ActiveStrokeCount = -1;
            this.m_sketchPad.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_sketchPad.ClearStrokeEachTime = false;
            this.m_sketchPad.ComboBoxIndex = 0;
            this.m_sketchPad.DrawAnalysisSpectralHoriLine = true;
            this.m_sketchPad.InitialSketchPadSize = new System.Drawing.Size(489, 526);
            this.m_sketchPad.Location = new System.Drawing.Point(657, 3);
            this.m_sketchPad.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this.m_sketchPad.Name = "m_sketchPad";
            this.m_sketchPad.NoStrokesText = "Draw here to generate a contact";
            this.m_sketchPad.NumericUpDownEnabled = true;
            this.m_sketchPad.Size = new System.Drawing.Size(560, 602);
            this.m_sketchPad.SketchPadBackgroundImage = null;
            this.m_sketchPad.SketchPadBakColor = System.Drawing.Color.White;
            this.m_sketchPad.TabIndex = 0;
            this.m_sketchPad.VisibleBackgroundSelector = true;
            this.m_sketchPad.VisibleColorButton = true;
            this.m_sketchPad.VisibleComboBox = true;
            this.m_sketchPad.VisibleEnvelopeCheckBox = true;
            this.m_sketchPad.VisibleNumericUpDowns = true;
            this.m_sketchPad.VisiblePanCheckBox = true;
            this.m_sketchPad.VisiblePlayButton = true;
            this.m_sketchPad.VisiblePressureCheckBox = true;
            // 
            // ImpactEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.Controls.Add(this.m_table);
            this.Controls.Add(this.m_surfaceEditor);
            this.Controls.Add(this.sectionTitlePictureBox3);
            this.Controls.Add(this.m_sketchPad);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.MinimumSize = new System.Drawing.Size(1220, 800);
            this.Name = "ImpactEditor";
            this.Size = new System.Drawing.Size(1220, 820);
            this.m_table.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sectionTitlePictureBox3)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private GameSynth.Controls.SketchPadControl m_sketchPad;
        private GameSynth.Controls.SectionTitlePictureBox sectionTitlePictureBox3;
        private GameSynth.Controls.Editor.ImpactSurfaceEditor m_surfaceEditor;
        private System.Windows.Forms.TableLayoutPanel m_table;
        private GameSynth.Controls.Editor.HelperControl.ImpactHelper.ImpactResonantSectionPanel m_pnlResonantSection;
        private GameSynth.Controls.Editor.HelperControl.ImpactHelper.ImpactNoiseSectionPanel m_pnlNoiseSection;
    }
}
