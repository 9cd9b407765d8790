/*
 * A flat button that paints only one of three images, stretched over its whole area on a BackColor
 * background, instead of the standard button look. The mouse overrides swap the inherited Image
 * property among the stored normal, hot and pressed images and repaint at once. The combo box
 * supplies its own images through the three properties. With the Selectable style turned off, the
 * button cannot take the focus.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GameSynth.Controls
{
    public class ShowItemsButton : Button
    {
        private Image m_normalImage;
        private Image m_hotImage;
        private Image m_pressedImage;

        public Image NormalImage
        {
            get { return m_normalImage; }
            // Only stores the image; it is shown after the next mouse event selects it.
            set { m_normalImage = value; }
        }
        public Image HotImage
        {
            get { return m_hotImage; }
            set { m_hotImage = value; }
        }
        public Image PressedImage
        {
            get { return m_pressedImage; }
            set { m_pressedImage = value; }
        }

        public ShowItemsButton()
        {
            // A click on this button therefore leaves the focus where it was.
            SetStyle(ControlStyles.Selectable, false);
            this.DoubleBuffered = true;

            m_normalImage = global::GameSynth.Properties.Resources.GSBTN_ComboBox_Normal;
            m_hotImage = global::GameSynth.Properties.Resources.GSBTN_ComboBox_Hot;
            m_pressedImage = global::GameSynth.Properties.Resources.GSBTN_ComboBox_Pressed;
            this.Image = m_normalImage;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // base.OnPaint is not called, so no standard border, text or focus cue is drawn.
            e.Graphics.Clear(this.BackColor);
            // DrawBackGround
            if (this.Image != null)
                e.Graphics.DrawImage(this.Image, 0, 0, this.Width, this.Height);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            this.Image = m_normalImage;
            // Refresh repaints synchronously, so the swapped image shows immediately.
            Refresh();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            this.Image = m_hotImage;
            Refresh();
            base.OnMouseLeave(e);
        }
        
        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            this.Image = m_pressedImage;
            Refresh();
            base.OnMouseDown(mevent);
        }
        
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            this.Image = m_hotImage;
            Refresh();
            base.OnMouseUp(mevent);
        }
    }
}
