using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GameSynth.Data.Patches.Modular;

namespace GameSynth.Controls.Editor.HelperControl.ModulePatchingPanel
{
    /// <summary>
    /// One plug of a module panel, drawn as a small square coloured by the plug type: audio,
    /// control or trigger. The module panel places it on the edge given by the plug's position.
    /// </summary>
    public class ModulePlugPanel : Panel
    {
        /// <summary>
        /// Size at scale 1; the module panel scales plugs from this size.
        /// </summary>
        public static Size FIXED_SIZE = new Size(10, 10);

        private static readonly Color COLOR_AUDIO = Color.FromArgb(255, 170, 60);
        private static readonly Color COLOR_CONTROL = Color.FromArgb(90, 200, 255);
        private static readonly Color COLOR_TRIGGER = Color.FromArgb(240, 90, 90);

        private ModulePlug m_modulePlug;

        public ModulePlug ModulePlug { get { return m_modulePlug; } }

        public ModulePlugPanel(ModulePlug modulePlug)
        {
            m_modulePlug = modulePlug;
            this.DoubleBuffered = true;
            this.Size = FIXED_SIZE;
            this.Cursor = Cursors.Hand;
            this.BackColor = Color.Transparent;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Color color = COLOR_AUDIO;
            switch (m_modulePlug.Type)
            {
                case ModulePlug.PlugType.Control:
                    color = COLOR_CONTROL;
                    break;
                case ModulePlug.PlugType.Trigger:
                    color = COLOR_TRIGGER;
                    break;
            }

            Rectangle rect = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
            using (SolidBrush brush = new SolidBrush((m_modulePlug.Direction == ModulePlug.PlugDirection.Input) ? Color.FromArgb(128, color) : color))
            {
                e.Graphics.FillRectangle(brush, rect);
            }
            using (Pen pen = new Pen(color, 1f))
            {
                e.Graphics.DrawRectangle(pen, rect);
            }
        }
    }
}
