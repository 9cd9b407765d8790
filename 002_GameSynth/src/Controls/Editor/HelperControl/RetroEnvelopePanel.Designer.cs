namespace GameSynth.Controls.Editor.HelperControl
{
    partial class RetroEnvelopePanel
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
            EnvelopePanel.LineVisualSettings lineVisualSettings1 = new EnvelopePanel.LineVisualSettings();
            EnvelopePanel.MultiSelectionRectangleVisualSettings multiSelectionRectangleVisualSettings1 = new EnvelopePanel.MultiSelectionRectangleVisualSettings();
            EnvelopePanel.NodeVisualSettings nodeVisualSettings1 = new EnvelopePanel.NodeVisualSettings();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RetroEnvelopePanel));
            this.m_pnlEnvelope = new EnvelopePanel();
            this.m_envelopeUtility = new GraphUtilityPanel();
            this.SuspendLayout();
            // 
            // m_pnlEnvelope
            // 
            this.m_pnlEnvelope.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlEnvelope.Filled = true;
            lineVisualSettings1.Color = System.Drawing.Color.Black;
            lineVisualSettings1.FillAlpha = 128;
            lineVisualSettings1.FillColor = System.Drawing.Color.Black;
            lineVisualSettings1.Width = 1F;
            this.m_pnlEnvelope.LineVisual = lineVisualSettings1;
            this.m_pnlEnvelope.Location = new System.Drawing.Point(0, 0);
            this.m_pnlEnvelope.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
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
            nodeVisualSettings1.FillColor = System.Drawing.Color.White;
            nodeVisualSettings1.HotEdgeColor = System.Drawing.Color.Black;
            nodeVisualSettings1.HotFillColor = System.Drawing.Color.White;
            nodeVisualSettings1.MovingEdgeColor = System.Drawing.Color.Black;
            nodeVisualSettings1.MovingFillColor = System.Drawing.Color.White;
            nodeVisualSettings1.MultiSelectedEdgeColor = System.Drawing.Color.Black;
            nodeVisualSettings1.MultiSelectedFillColor = System.Drawing.Color.White;
            nodeVisualSettings1.Radius = 1F;
            this.m_pnlEnvelope.NodeVisual = nodeVisualSettings1;
            this.m_pnlEnvelope.PointArray = new System.Drawing.PointF[] {
        ((System.Drawing.PointF)(resources.GetObject("m_pnlEnvelope.PointArray"))),
        ((System.Drawing.PointF)(resources.GetObject("m_pnlEnvelope.PointArray1")))};
            this.m_pnlEnvelope.ShiftXPositionValue = 0.001F;
            this.m_pnlEnvelope.ShiftYPositionValue = 0.001F;
            this.m_pnlEnvelope.Size = new System.Drawing.Size(403, 275);
            this.m_pnlEnvelope.TabIndex = 0;
            this.m_pnlEnvelope.UserCanChangeNodeNum = true;
            // 
            // m_envelopeUtility
            // 
            this.m_envelopeUtility.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_envelopeUtility.AutoSize = true;
            this.m_envelopeUtility.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_envelopeUtility.ButtonAlign = false;
            this.m_envelopeUtility.ButtonBand = false;
            this.m_envelopeUtility.ButtonClear = true;
            this.m_envelopeUtility.ButtonDown = true;
            this.m_envelopeUtility.ButtonLeft = true;
            this.m_envelopeUtility.ButtonMinus = false;
            this.m_envelopeUtility.ButtonPlay = false;
            this.m_envelopeUtility.ButtonPlus = false;
            this.m_envelopeUtility.ButtonRandom = true;
            this.m_envelopeUtility.ButtonRight = true;
            this.m_envelopeUtility.ButtonUp = true;
            this.m_envelopeUtility.Location = new System.Drawing.Point(0, 281);
            this.m_envelopeUtility.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.m_envelopeUtility.Name = "m_envelopeUtility";
            this.m_envelopeUtility.Size = new System.Drawing.Size(168, 32);
            this.m_envelopeUtility.TabIndex = 1;
            // 
            // RetroEnvelopePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_envelopeUtility);
            this.Controls.Add(this.m_pnlEnvelope);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "RetroEnvelopePanel";
            this.Size = new System.Drawing.Size(403, 313);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private EnvelopePanel m_pnlEnvelope;
        private GraphUtilityPanel m_envelopeUtility;
    }
}
