using System;
using System.Drawing;
using System.Windows.Forms;

namespace GameSynth.Controls
{
    /// <summary>
    /// Context menu on the dark theme: a flat background with a one-pixel frame, under the
    /// NewGameSynthToolStripMenuItem and GameSynthToolStripSeparator items that draw themselves.
    /// </summary>
    public class NewGameSynthContextMenuStrip : ContextMenuStrip
    {
        private Color m_frameColor = Color.Black;

        public NewGameSynthContextMenuStrip()
            : base()
        {
            this.DoubleBuffered = true;
            this.ShowImageMargin = false;
            this.BackColor = Color.FromArgb(73, 77, 80);
            this.ForeColor = Color.White;
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            using (SolidBrush brush = new SolidBrush(this.BackColor))
                e.Graphics.FillRectangle(brush, 0, 0, this.Width, this.Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen pen = new Pen(m_frameColor, 1.0f))
                e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
        }
    }
}
