using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GameSynth.Data;

namespace GameSynth.Controls.Editor
{
    partial class ImpactAmplitudeEnvelopeEditor
    {
        #region Data Members

        private System.ComponentModel.IContainer components;

        private EnvelopePanel m_pnlEnvelope;

        #endregion Data Members

        #region Methods

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">
        /// true 表示應該處置 Managed 資源；false 表示僅應釋放
        /// Unmanaged 資源。
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Method for designer support - do not use the code editor to modify the contents
        /// of this method.
        /// 設計工具支援所需的方法 - 請勿使用程式碼編輯器
        /// 修改此方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            EnvelopePanel.LineVisualSettings lineVisualSettings1 = new EnvelopePanel.LineVisualSettings();
            EnvelopePanel.MultiSelectionRectangleVisualSettings multiSelectionRectangleVisualSettings1 = new EnvelopePanel.MultiSelectionRectangleVisualSettings();
            EnvelopePanel.NodeVisualSettings nodeVisualSettings1 = new EnvelopePanel.NodeVisualSettings();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImpactAmplitudeEnvelopeEditor));
            this.m_pnlEnvelope = new GameSynth.Controls.EnvelopePanel();
            this.SuspendLayout();
            // 
            // m_pnlEnvelope
            // 
            this.m_pnlEnvelope.BackgroundImage = global::GameSynth.Properties.Resources.GS_WhoochPanel_Background_Tile;
            this.m_pnlEnvelope.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlEnvelope.DrawCustomBorder = true;
            this.m_pnlEnvelope.Filled = true;
            this.m_pnlEnvelope.GridHorizontalLineCount = ((uint)(1u));
            this.m_pnlEnvelope.GridVerticalLineCount = ((uint)(1u));
            lineVisualSettings1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(251)))), ((int)(((byte)(3)))));
            lineVisualSettings1.FillAlpha = 20;
            lineVisualSettings1.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(251)))), ((int)(((byte)(3)))));
            lineVisualSettings1.Width = 2F;
            this.m_pnlEnvelope.LineVisual = lineVisualSettings1;
            this.m_pnlEnvelope.Location = new System.Drawing.Point(0, 0);
            multiSelectionRectangleVisualSettings1.EdgeColor = System.Drawing.Color.Black;
            multiSelectionRectangleVisualSettings1.EdgeDashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            multiSelectionRectangleVisualSettings1.EdgeWidth = 1F;
            multiSelectionRectangleVisualSettings1.FillAlpha = 128;
            multiSelectionRectangleVisualSettings1.FillColor = System.Drawing.Color.White;
            this.m_pnlEnvelope.MultiSelectionRectangleVisual = multiSelectionRectangleVisualSettings1;
            this.m_pnlEnvelope.Name = "m_pnlEnvelope";
            this.m_pnlEnvelope.NodePositionAddValueForKeybordMove = 0.01F;
            nodeVisualSettings1.EdgeColor = System.Drawing.Color.White;
            nodeVisualSettings1.EdgeWidth = 1F;
            nodeVisualSettings1.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(72)))), ((int)(((byte)(72)))), ((int)(((byte)(72)))));
            nodeVisualSettings1.HotEdgeColor = System.Drawing.Color.White;
            nodeVisualSettings1.HotFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            nodeVisualSettings1.MovingEdgeColor = System.Drawing.Color.White;
            nodeVisualSettings1.MovingFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(187)))), ((int)(((byte)(187)))));
            nodeVisualSettings1.MultiSelectedEdgeColor = System.Drawing.Color.White;
            nodeVisualSettings1.MultiSelectedFillColor = System.Drawing.Color.FromArgb(((int)(((byte)(218)))), ((int)(((byte)(214)))), ((int)(((byte)(30)))));
            nodeVisualSettings1.Radius = 4F;
            this.m_pnlEnvelope.NodeVisual = nodeVisualSettings1;
            this.m_pnlEnvelope.PointArray = new System.Drawing.PointF[] {
        ((System.Drawing.PointF)(resources.GetObject("m_pnlEnvelope.PointArray"))),
        ((System.Drawing.PointF)(resources.GetObject("m_pnlEnvelope.PointArray1")))};
            this.m_pnlEnvelope.ShiftXPositionValue = 0.001F;
            this.m_pnlEnvelope.ShiftYPositionValue = 0.001F;
            this.m_pnlEnvelope.Size = new System.Drawing.Size(360, 240);
            this.m_pnlEnvelope.TabIndex = 0;
            this.m_pnlEnvelope.UserCanChangeNodeNum = true;
            this.m_pnlEnvelope.ChangedNodePosition += new GameSynth.Controls.EnvelopePanelNodeEventHandler(this.m_pnlEnvelope_ChangedNodePosition);
            this.m_pnlEnvelope.AddedNode += new GameSynth.Controls.EnvelopePanelNodeEventHandler(this.m_pnlEnvelope_AddedNode);
            this.m_pnlEnvelope.RemovedNode += new GameSynth.Controls.EnvelopePanelNodeEventHandler(this.m_pnlEnvelope_RemovedNode);
            // 
            // ImpactAmplitudeEnvelopeEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_pnlEnvelope);
            this.MaximumSize = new System.Drawing.Size(700, 400);
            this.MinimumSize = new System.Drawing.Size(200, 200);
            this.Name = "ImpactAmplitudeEnvelopeEditor";
            this.Size = new System.Drawing.Size(360, 240);
            this.ResumeLayout(false);

        }

        #endregion Methods
    }
}
