using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO.Compression;
using System.Windows.Forms;

using GameSynth.Data;
using static GameSynth.Data.Patches.Modular.Sequencer;

namespace GameSynth.Controls.Editor
{
    public partial class GameSynthSequenceEventListPanel : UserControl
    {
        private IContainer components = null;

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
            this.m_lblName = new Label();
            this.m_pnlView = new GameSynthDoubleBufferedPanel();
            this.SuspendLayout();
            // 
            // m_lblName
            // 
            this.m_lblName.Dock = DockStyle.Top;
            this.m_lblName.Location = new Point(0, 0);
            this.m_lblName.Margin = new Padding(0);
            this.m_lblName.Name = "m_lblName";
            this.m_lblName.Size = new Size(130, 14);
            this.m_lblName.TabIndex = 0;
            this.m_lblName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // m_pnlView
            // 
            this.m_pnlView.AllowDrop = true;
            this.m_pnlView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_pnlView.Cursor = Cursors.Hand;
            this.m_pnlView.Location = new Point(0, 15);
            this.m_pnlView.Margin = new Padding(3, 1, 3, 0);
            this.m_pnlView.Name = "m_pnlView";
            this.m_pnlView.Size = new Size(130, 100);
            this.m_pnlView.TabIndex = 1;
            // 
            // GameSynthSequenceEventListPanel
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.m_pnlView);
            this.Controls.Add(this.m_lblName);
            this.DoubleBuffered = true;
            this.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = Color.White;
            this.Margin = new Padding(0);
            this.MaximumSize = new Size(1000, 115);
            this.MinimumSize = new Size(0, 115);
            this.Name = "GameSynthSequenceEventListPanel";
            this.Size = new Size(130, 115);
            this.ResumeLayout(false);
        }

        private Label m_lblName;
        private GameSynthDoubleBufferedPanel m_pnlView;
    }
}
