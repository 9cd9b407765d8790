/*
 * A fixed-width vertical slider holds a value from 0 to 1 and shows it as a thumb image between
 * top and bottom background bitmaps. Dragging with the left mouse button or pressing Up and Down
 * changes Value, whose setter clamps the value, repaints and raises ValueChanged. The thumb
 * travels inside m_rectValueArea, which starts half a thumb height below the top and is one thumb
 * height shorter than the control. Because of this the thumb's centre follows the mouse and the
 * image stays inside the control.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GameSynth.Controls.Editor.HelperControl.EnginesHelper
{
    public class CarPedalSlider : Panel
    {
        #region Memeber variable

        /// <summary>
        /// Save the value of control (0 ~ 1.0)
        /// </summary>
        private float m_value;

        /// <summary>
        /// (Read-only )Thumb image
        /// </summary>
        private readonly Image m_imgThumb;

        /// <summary>
        /// (Read-only )Recoreded thumb image
        /// </summary>
        private readonly Image m_imgRecordedThumb;

        /// <summary>
        /// (Read-only )Thumb image half height
        /// </summary>
        private readonly float m_thumbImageHalfHeight;

        /// <summary>
        /// When set, the recorded thumb image is painted over the normal thumb at the same
        /// position.
        /// </summary>
        private bool m_bRecorded = false;
       
        /// <summary>
        /// value area rectangle
        /// </summary>
        private RectangleF m_rectValueArea = RectangleF.Empty;

        #endregion

        #region Properties

        public float Value
        {
            get
            {
                return m_value;
            }
            set
            {
                // The comparison uses the unclamped input. Setting 1.5 while the value is already
                // 1.0 therefore still repaints and raises ValueChanged with 1.0.
                if (value != m_value)
                {
                    m_value = Math.Min(1.0f, Math.Max(0f, value));
                    Refresh();
                    if (ValueChanged != null)
                    {
                        ValueChanged(this, m_value);
                    }
                }
            }

        }

        public bool Recorded
        {
            get
            {
                return m_bRecorded;
            }
            set
            {
                m_bRecorded = value;
                Refresh();
            }
        }
       
        #endregion


        #region Constructor
        public CarPedalSlider()
        {
            this.SetStyle(ControlStyles.ResizeRedraw|ControlStyles.FixedWidth, true);
            this.DoubleBuffered = true;
            // fixed the width
            this.Width = 34;

            m_imgThumb = Properties.Resources.GSE_Engine_CPS_LeftThumb;
            m_imgRecordedThumb = Properties.Resources.GSE_Engine_CPS_LeftThumb_Recorded;

            // Half the thumb height becomes the top of the value area, which lines the thumb's
            // centre up with the mouse position.
            m_thumbImageHalfHeight = m_imgThumb.Height / 2.0f;

            // Setting Width above raises OnSizeChanged before the thumb image is loaded, so the
            // value area only gets real bounds here.
            ResetValueAreaRectangle();         

            // Being selectable with a tab stop lets the slider take focus, receive arrow keys and
            // show its focus border.
            this.SetStyle(ControlStyles.Selectable, true);
            this.TabStop = true;
        }


        #endregion


        #region Event 
        public delegate void CarPedalSliderValueChanagedEventHandler(CarPedalSlider sender, float value);

        public event CarPedalSliderValueChanagedEventHandler ValueChanged;
        #endregion

        #region Override event

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawPadleBackgroundTopAndBottom(e.Graphics);
            // thumb position y
            float y = m_rectValueArea.Height * (1 - m_value);
            // y is the thumb's top edge, rounded to a whole pixel. Example: an area 180 pixels
            // high with a value of 0.5 gives y = 90.
            y = (float)Math.Round(y, MidpointRounding.ToEven);
            e.Graphics.DrawImage(m_imgThumb, 2, y, m_imgThumb.Width, m_imgThumb.Height);

            if (m_bRecorded)
            {
                e.Graphics.DrawImage(m_imgRecordedThumb, 2, y, m_imgRecordedThumb.Width, m_imgRecordedThumb.Height);
            }
  
            // A dotted white border marks keyboard focus. OnGotFocus and OnLostFocus repaint so
            // the border appears and disappears.
            if (this.Focused)
            {
                using (Pen p = new Pen(Color.White, 1))
                {
                    p.DashStyle = DashStyle.Dot;
                    e.Graphics.DrawRectangle(p, 0, 0, this.Width - 1, this.Height - 1);
                }
            }
            
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            SetValueByMouse(e);
            // Taking focus after a click lets the arrow keys adjust the slider next.
            this.Focus();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            SetValueByMouse(e);
            base.OnMouseUp(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // A move changes the value only while the left button is held, because SetValueByMouse
            // checks the button.
            SetValueByMouse(e);
            base.OnMouseMove(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            ResetValueAreaRectangle();
            base.OnSizeChanged(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            Refresh();
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            Refresh();
            base.OnLostFocus(e);
        }


        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            
            // Up and Down change the value here and are marked as input keys, so the control
            // receives them instead of them moving focus.
            if (e.KeyCode == (Keys.Up))
            {
                SetValueByKey(Keys.Up);
                e.IsInputKey = true;
            }
            else if (e.KeyCode == (Keys.Down))
            {
                SetValueByKey(Keys.Down);
                e.IsInputKey = true;
            }
            base.OnPreviewKeyDown(e);
        }
        #endregion

        #region private function

        private void DrawPadleBackgroundTopAndBottom(Graphics g)
        {
            // The top and bottom bitmaps are drawn at the control's top and bottom edges, over a
            // fill of BackColor.
            Bitmap bitmapTop = Properties.Resources.GSE_Engine_CPS_BackgroundTop;
            Bitmap bitmapBottom = Properties.Resources.GSE_Engine_CPS_BackgroundBottom;
            Rectangle rectTop = new Rectangle(0, 0, bitmapTop.Width, bitmapTop.Height);
            Rectangle rectBottom = new Rectangle(0, this.Height - bitmapBottom.Height, bitmapBottom.Width,bitmapBottom.Height);

            using (SolidBrush sb = new SolidBrush(this.BackColor))
            {
                g.FillRectangles(sb, new Rectangle[] { rectTop, rectBottom });
            }

            g.DrawImage(bitmapTop, rectTop);

            g.DrawImage(bitmapBottom, rectBottom);
        }


        private void ResetValueAreaRectangle()
        {
            // The thumb image is still null when the constructor's Width assignment raises
            // OnSizeChanged.
            if (m_imgThumb == null)
            {
                return;
            }
            m_rectValueArea.X = 0;
            m_rectValueArea.Width = this.Width;
            m_rectValueArea.Y = m_thumbImageHalfHeight;
            // Example: a control 200 pixels high with a 20-pixel thumb gives an area starting at Y
            // = 10 with a height of 180.
            m_rectValueArea.Height = this.Height - m_imgThumb.Height;
        }

        private void SetValueByMouse(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The mouse Y is measured from the top of the value area, clamped to it and
                // inverted, so the top gives 1 and the bottom gives 0. Example: with the area at Y
                // = 10 and height 180, a click at Y = 100 gives 90 / 180 and a value of 0.5.
                // OnPaint then puts the thumb's top at 90, which places its centre on the mouse.
                float y = e.Y - m_rectValueArea.Y;
                y = Math.Max(0, Math.Min(m_rectValueArea.Height, y));
                Value = 1 - y / m_rectValueArea.Height;
            }
        }
        #endregion

        #region mainuplate by key
        private void SetValueByKey(Keys key)
        {
            float value = 0;
            if (key == (Keys.Up))
            {
                // Each press moves the value by 0.01, so 100 presses cover the whole range.
                value = 0.01f;
            }
            else if (key == (Keys.Down))
            {
                value = -0.01f;
            }
            else
            {
                return;
            }

            this.Value = Math.Max(0, Math.Min(1, this.Value + value));
        }



        #endregion

    }
}
