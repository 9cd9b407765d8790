/*
 * Draws a radio button as one image per state, swapping the Image property and repainting at once
 * whenever the enabled, checked, hover or mouse-button state changes. The constructor gives six of
 * the seven images resource defaults; the disabled image starts null. OnPaint draws only the
 * current image and, when the control has focus, a dotted rectangle, so the control's text is not
 * drawn. m_bEnteredMouse, kept by the enter and leave handlers, lets OnCheckedChanged show the
 * pressed image when the check changes under the mouse.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GameSynth.Controls
{
    public class GameSynthRadioButton : RadioButton
    {
        /// <summary>
        /// Setting an image stores it and repaints, but the displayed Image is only replaced at the
        /// next state change handled below.
        /// </summary>
        public System.Drawing.Image UncheckedNormal
        {
            get { return m_uncheckedNormal; }
            set { m_uncheckedNormal = value; Refresh(); }
        }

        public System.Drawing.Image UncheckedHot
        {
            get { return m_uncheckedHot; }
            set { m_uncheckedHot = value; Refresh(); }
        }

        public System.Drawing.Image UncheckedPressed
        {
            get { return m_uncheckedPressed; }
            set { m_uncheckedPressed = value; Refresh(); }
        }

        public System.Drawing.Image CheckedNormal
        {
            get { return m_checkedNormal; }
            set { m_checkedNormal = value; Refresh(); }
        }

        public System.Drawing.Image CheckedHot
        {
            get { return m_checkedHot; }
            set { m_checkedHot = value; Refresh(); }
        }

        public System.Drawing.Image CheckedPressed
        {
            get { return m_checkedPressed; }
            set { m_checkedPressed = value; Refresh(); }
        }

        public System.Drawing.Image Disabled
        {
            get { return m_disabled; }
            set { m_disabled = value; Refresh(); }
        }

        public System.Drawing.Color FocusedRectangleColor
        {
            get { return m_focusedRectangleColor; }
            set { m_focusedRectangleColor = value; }
        }

        private Image m_uncheckedNormal;
        private Image m_uncheckedHot;
        private Image m_uncheckedPressed;
        private Image m_checkedNormal;
        private Image m_checkedHot;
        private Image m_checkedPressed;
        private Image m_disabled;
        private Color m_focusedRectangleColor = Color.White;

        /// <summary>
        /// True between OnMouseEnter and OnMouseLeave; only OnCheckedChanged reads it.
        /// </summary>
        private bool m_bEnteredMouse;

        public GameSynthRadioButton()
            : base()
        {
            DoubleBuffered = true;
            AutoSize = false;
            m_checkedHot = Properties.Resources.GSRADIO_Default_Checked_Hot;
            m_checkedNormal = Properties.Resources.GSRADIO_Default_Checked_Normal;
            m_checkedPressed = Properties.Resources.GSRADIO_Default_Checked_Pressed;
            m_uncheckedHot = Properties.Resources.GSRADIO_Default_Unchecked_Hot;
            m_uncheckedNormal = Properties.Resources.GSRADIO_Default_Unchecked_Normal;
            m_uncheckedPressed = Properties.Resources.GSRADIO_Default_Unchecked_Pressed;
            // The control takes the size of the unchecked-pressed image, and AutoSize is off so
            // that size is kept.
            Size = m_uncheckedPressed.Size;
        }

        /// <summary>
        /// Picks the starting image before the handle is created; a disabled button with no
        /// Disabled image set gets null, and OnPaint then draws only the background.
        /// </summary>
        protected override void OnCreateControl()
        {
            if (Enabled)
            {
                if (Checked)
                {
                    Image = m_checkedNormal;
                }
                else
                {
                    Image = m_uncheckedNormal;
                }
            }
            else
            {
                Image = m_disabled;
            }
            base.OnCreateControl();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            if (Image != null)
            {
                // The image is drawn at its natural size from the top-left corner, without scaling
                // to the control.
                e.Graphics.DrawImage(Image, 0, 0, Image.Width, Image.Height);
            }
            if (Focused)
            {
                // The rectangle is shrunk by one pixel so the dotted outline's right and bottom
                // edges stay inside the client area.
                Rectangle rect = ClientRectangle;
                rect.Width -= 1;
                rect.Height -= 1;

                using (Pen pen = new Pen(m_focusedRectangleColor, 1.0f))
                {
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    e.Graphics.DrawRectangle(pen, rect);
                }
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            if (Checked)
            {
                Image = m_checkedHot;
            }
            else
            {
                Image = m_uncheckedHot;
            }
            Refresh();
            m_bEnteredMouse = true;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs eventargs)
        {
            if (Checked)
            {
                Image = m_checkedNormal;
            }
            else
            {
                Image = m_uncheckedNormal;
            }
            Refresh();
            m_bEnteredMouse = false;
            base.OnMouseLeave(eventargs);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            if (Checked)
            {
                Image = m_checkedPressed;
            }
            else
            {
                Image = m_uncheckedPressed;
            }
            Refresh();
            base.OnMouseDown(mevent);
        }

        /// <summary>
        /// The base handler runs first, so Checked is read after any change it makes and the hot
        /// image matches the state it leaves.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            if (Checked)
            {
                Image = m_checkedHot;
            }
            else
            {
                Image = m_uncheckedHot;
            }
            Refresh();
        }

        /// <summary>
        /// Enabling restores the normal image for the current check state; disabling shows the
        /// Disabled image even if it is null.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            if (Enabled)
            {
                if (Checked)
                {
                    Image = m_checkedNormal;
                }
                else
                {
                    Image = m_uncheckedNormal;
                }
            }
            else
            {
                Image = m_disabled;
            }
            Refresh();
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// A check change while the pointer is over the control shows the pressed image, which
        /// OnMouseUp replaces with the hot one on release; a change made while the pointer is
        /// elsewhere, such as from code, shows the normal image.
        /// </summary>
        protected override void OnCheckedChanged(EventArgs e)
        {
            if (!Enabled)
            {
                Image = m_disabled;
            }
            else if (m_bEnteredMouse)
            {
                if (Checked)
                {
                    Image = m_checkedPressed;
                }
                else
                {
                    Image = m_uncheckedPressed;
                }
            }
            else
            {
                if (Checked)
                {
                    Image = m_checkedNormal;
                }
                else
                {
                    Image = m_uncheckedNormal;
                }
            }
            Refresh();
            base.OnCheckedChanged(e);
        }
    }
}
