/*
 * Dark-themed replacements for WinForms tool strip pieces: a drop-down host, a drop-down button, a
 * button, a menu item and a separator. The button, drop-down button and menu item each fill their
 * whole bounds with a normal grey, or with a lighter hot grey when Selected, then draw their text
 * through a fresh ToolStripSystemRenderer. Enabled state shows only through ForeColor, which
 * OnEnabledChanged switches between white and gray before the base handler runs. The menu item
 * also draws a right-aligned shortcut string and a right-pointing arrow when it has sub-items or
 * AlwaysDrawArrow is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace GameSynth.Controls
{
    public class GameSynthToolStripDropDown : ToolStripDropDown
    {
        private Color m_frameColor = Color.Black;
        public Color FrameColor
        {
            get { return m_frameColor; }
            // Refresh repaints at once, so the new frame colour appears without waiting for
            // another invalidation.
            set { m_frameColor = value; Refresh(); }
        }

        public GameSynthToolStripDropDown()
            : base()
        {
            this.DoubleBuffered = true;
            this.BackColor = Color.FromArgb(73, 77, 80);
        }

        /// <summary>
        /// The frame is drawn after the base paint so it sits on top of the items; Width - 1 and
        /// Height - 1 keep the 1-pixel right and bottom edges inside the client area.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen pen = new Pen(m_frameColor, 1.0f))
                e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
        }

        /// <summary>
        /// Replaces the base background paint with a flat fill of BackColor, which the constructor
        /// sets to the same dark grey the items use as their normal colour.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            using (SolidBrush brush = new SolidBrush(this.BackColor))
                e.Graphics.FillRectangle(brush, 0, 0, this.Width, this.Height);
        }
    }

    public class GameSynthToolStripDropDownButton : ToolStripDropDownButton
    {
        private Color m_normalColor = Color.FromArgb(73, 77, 80);
        private Color m_hotColor = Color.FromArgb(101, 108, 110);

        public GameSynthToolStripDropDownButton()
            : base()
        {
            this.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.ForeColor = Color.White;
        }

        public GameSynthToolStripDropDownButton(string text)
            : base(text)
        {
            this.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.ForeColor = Color.White;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.Selected)
            {
                // Filled, not cleared: Mono paints the items on the strip's unclipped Graphics.
                using (SolidBrush clearBrush = new SolidBrush(m_hotColor)) e.Graphics.FillRectangle(clearBrush, 0, 0, this.Width, this.Height);
            }
            else
            {
                using (SolidBrush clearBrush = new SolidBrush(m_normalColor)) e.Graphics.FillRectangle(clearBrush, 0, 0, this.Width, this.Height);
            }

            // A new system renderer is built on each paint only to draw the text; the rectangle
            // covers the whole item, so MiddleLeft places the text at the left edge, vertically
            // centred.
            ToolStripSystemRenderer tssr = new ToolStripSystemRenderer();
            ToolStripItemTextRenderEventArgs tsitrea = new ToolStripItemTextRenderEventArgs(
                e.Graphics,
                this,
                this.Text,
                new Rectangle(0, 0, this.Width, this.Height),
                this.ForeColor,
                this.Font,
                ContentAlignment.MiddleLeft);

            tssr.DrawItemText(tsitrea);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            if (this.Enabled)
            {
                this.ForeColor = Color.White;
            }
            else
            {
                this.ForeColor = Color.Gray;
            }

            // ForeColor is updated before the base handler raises EnabledChanged, so subscribers
            // already see the matching colour.
            base.OnEnabledChanged(e);
        }
    }

    /// <summary>
    /// Same painting and enabled-colour behaviour as the drop-down button, applied to a plain
    /// clickable item.
    /// </summary>
    public class GameSynthToolStripButton : ToolStripButton
    {
        private Color m_normalColor = Color.FromArgb(73, 77, 80);
        private Color m_hotColor = Color.FromArgb(101, 108, 110);

        public GameSynthToolStripButton()
            : base()
        {
            this.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.ForeColor = Color.White;
        }

        public GameSynthToolStripButton(string text)
            : base(text)
        {
            this.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.ForeColor = Color.White;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.Selected)
            {
                using (SolidBrush clearBrush = new SolidBrush(m_hotColor)) e.Graphics.FillRectangle(clearBrush, 0, 0, this.Width, this.Height);
            }
            else
            {
                using (SolidBrush clearBrush = new SolidBrush(m_normalColor)) e.Graphics.FillRectangle(clearBrush, 0, 0, this.Width, this.Height);
            }

            ToolStripSystemRenderer tssr = new ToolStripSystemRenderer();
            ToolStripItemTextRenderEventArgs tsitrea = new ToolStripItemTextRenderEventArgs(
                e.Graphics,
                this,
                this.Text,
                new Rectangle(0, 0, this.Width, this.Height),
                this.ForeColor,
                this.Font,
                ContentAlignment.MiddleLeft);

            tssr.DrawItemText(tsitrea);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            if (this.Enabled)
            {
                this.ForeColor = Color.White;
            }
            else
            {
                this.ForeColor = Color.Gray;
            }

            base.OnEnabledChanged(e);
        }
    }

    public class NewGameSynthToolStripMenuItem : ToolStripMenuItem
    {
        private string m_shortCutKeysString;
        public string ShortCutKeysString
        {
            get { return m_shortCutKeysString; }
            set
            {
                m_shortCutKeysString = value;

                // Widens the item by 20 pixels of spacing plus the measured shortcut width; for
                // example, a shortcut measuring 60 pixels adds 80 to the current width.
                Width += 20;
                this.Width += TextRenderer.MeasureText(m_shortCutKeysString, this.Font).Width;
            }
        }
        /// <summary>
        /// Forces the sub-menu arrow even when the drop-down is null or has no items.
        /// </summary>
        public bool AlwaysDrawArrow { get; set; }

        private Color m_normalColor = Color.FromArgb(73, 77, 80);
        private Color m_hotColor = Color.FromArgb(101, 108, 110);

        public NewGameSynthToolStripMenuItem()
            : base()
        {
            this.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.ForeColor = Color.White;
        }

        public NewGameSynthToolStripMenuItem(string text)
            : base()
        {
            this.Text = text;

            this.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.ForeColor = Color.White;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // ClearControl fills the background first, and its hot colour applies only when the
            // item is both enabled and selected.
            ClearControl(e.Graphics);

            ToolStripSystemRenderer tssr = new ToolStripSystemRenderer();
            ToolStripItemTextRenderEventArgs tsitrea = new ToolStripItemTextRenderEventArgs(
                e.Graphics,
                this,
                this.Text,
                new Rectangle(0, 0, this.Width, this.Height),
                this.ForeColor,
                this.Font,
                ContentAlignment.MiddleLeft);

            tssr.DrawItemText(tsitrea);

            // The shortcut shares the item rectangle with the main text but is aligned
            // MiddleRight. When the item has sub-items, the right edge is pulled in by Height, so
            // the text ends before the square arrow area.
            if (m_shortCutKeysString != null && m_shortCutKeysString != string.Empty)
            {
                int offsetWidth = this.Width;
                if (this.DropDown != null)
                {
                    if (this.DropDown.Items.Count != 0)
                    {
                        offsetWidth -= this.Height;
                    }
                }

                tsitrea = new ToolStripItemTextRenderEventArgs(
                    e.Graphics,
                    this,
                    m_shortCutKeysString,
                    new Rectangle(0, 0, offsetWidth, this.Height),
                    this.ForeColor,
                    this.Font,
                    ContentAlignment.MiddleRight);

                tssr.DrawItemText(tsitrea);
            }

            // The arrow box is a Height-by-Height square at the right end, one pixel in from the
            // edge; for example, a 150-wide, 22-high item draws it from x 127 up to 149.
            if (this.DropDown != null)
            {
                if (this.DropDown.Items.Count != 0 || AlwaysDrawArrow)
                {
                    // Antialiases the arrow's diagonal edges.
                    e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                    tssr.DrawArrow(new ToolStripArrowRenderEventArgs(
                        e.Graphics,
                        this,
                        new Rectangle(this.Width - (1 + this.Height), 0, this.Height, this.Height),
                        this.ForeColor,
                        ArrowDirection.Right));
                }
            }
            else if(AlwaysDrawArrow)
            {
                e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                tssr.DrawArrow(new ToolStripArrowRenderEventArgs(
                    e.Graphics,
                    this,
                    new Rectangle(this.Width - (1 + this.Height), 0, this.Height, this.Height),
                    this.ForeColor,
                    ArrowDirection.Right));
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            if (this.Enabled)
            {
                this.ForeColor = Color.White;
            }
            else
            {
                this.ForeColor = Color.Gray;
            }

            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// A disabled item always gets the normal colour, even while selected, so a selected
        /// disabled entry is not highlighted.
        /// </summary>
        protected void ClearControl(Graphics g)
        {
            if (this.Enabled)
            {
                if (this.Selected)
                {
                    using (SolidBrush clearBrush = new SolidBrush(m_hotColor)) g.FillRectangle(clearBrush, 0, 0, this.Width, this.Height);
                    return;
                }
            }

            using (SolidBrush clearBrush = new SolidBrush(m_normalColor)) g.FillRectangle(clearBrush, 0, 0, this.Width, this.Height);
        }
    }

    /// <summary>
    /// Paints its own BackColor, then draws one white line across the vertical middle from x 0 to
    /// Width - 1; for example, a 6-pixel-high separator draws it at y 3.
    /// </summary>
    public class GameSynthToolStripSeparator : ToolStripSeparator
    {
        public GameSynthToolStripSeparator()
        {

        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (SolidBrush clearBrush = new SolidBrush(this.BackColor)) e.Graphics.FillRectangle(clearBrush, 0, 0, this.Width, this.Height);
            e.Graphics.DrawLine(
                Pens.White,
                0.0f,
                (float)this.Height / 2.0f,
                (float)this.Width - 1,
                (float)this.Height / 2.0f);
        }
    }
}
