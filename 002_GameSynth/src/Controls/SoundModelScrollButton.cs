using System;
using System.Drawing;
using System.Windows.Forms;

namespace GameSynth.Controls
{
    /// <summary>
    /// Scroll arrow of the sound model selector: draws the image of its state (normal, hot,
    /// pressed or disabled) over the whole button, without text or focus.
    /// </summary>
    public class SoundModelScrollButton : Button
    {
        private Image m_imageNormal;
        private Image m_imageHot;
        private Image m_imagePressed;
        private Image m_imageDisabled;

        public Image ImageNormal
        {
            get { return m_imageNormal; }
            // The normal and disabled images redraw at once; the hot and pressed images appear
            // only on mouse events, so their setters just store them.
            set { m_imageNormal = value; UpdateImage(false, false); }
        }
        public Image ImageHot
        {
            get { return m_imageHot; }
            set { m_imageHot = value; }
        }
        public Image ImagePressed
        {
            get { return m_imagePressed; }
            set { m_imagePressed = value; }
        }
        public Image ImageDisabled
        {
            get { return m_imageDisabled; }
            set { m_imageDisabled = value; UpdateImage(false, false); }
        }

        public SoundModelScrollButton()
        {
            // Clicking scrolls the list without taking the focus from it.
            SetStyle(ControlStyles.Selectable, false);
            this.DoubleBuffered = true;
        }

        private void UpdateImage(bool hot, bool pressed)
        {
            // Disabled wins over pressed, and pressed over hot.
            if (!this.Enabled)
                this.Image = m_imageDisabled;
            else if (pressed)
                this.Image = m_imagePressed;
            else if (hot)
                this.Image = m_imageHot;
            else
                this.Image = m_imageNormal;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Cleared to the parent's colour so transparent parts of the image blend in; base
            // painting is skipped, so no text, border or focus is drawn.
            e.Graphics.Clear(this.Parent != null ? this.Parent.BackColor : this.BackColor);
            if (this.Image != null)
                e.Graphics.DrawImage(this.Image, 0, 0, this.Width, this.Height);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            UpdateImage(true, false);
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            UpdateImage(false, false);
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            // Only the left button shows the pressed image.
            if (mevent.Button == MouseButtons.Left)
                UpdateImage(true, true);
            base.OnMouseDown(mevent);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            // Released inside the button it shows hot, outside it goes back to normal.
            UpdateImage(this.ClientRectangle.Contains(mevent.Location), false);
            base.OnMouseUp(mevent);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            UpdateImage(false, false);
            base.OnEnabledChanged(e);
        }
    }
}
