/*
 * Draws a list of numbers as a polyline over a dashed grid inside an inset plot area, and draws
 * the Text in the bottom-right corner. Setting ValueList turns the numbers into fractional points,
 * with X as the index divided by the count and Y shifted and scaled into 0 to 1, and stores them
 * in m_listPoints. OnCreateControl and OnSizeChanged recompute the plot rectangle in pixels.
 * OnPaint maps the stored fractions into that rectangle on every repaint, so a resize needs no new
 * points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GameSynth.Controls.Editor.HelperControl.EnginesHelper
{
    public class CarParameterCurvePanel : Panel 
    {
        #region Memeber variable

        /// <summary>
        /// Plot area in pixels: 10% in from the left, 15% down from the top, 80% of the width and
        /// 70% of the height. It stays empty until OnCreateControl first sizes it.
        /// </summary>
        private RectangleF m_rectangle = RectangleF.Empty;

        /// <summary>
        /// Points as fractions of the plot area, both axes from 0 to 1 with Y measured upward. It
        /// is null until a non-empty ValueList is assigned.
        /// </summary>
        private List<PointF> m_listPoints;

        private string m_text = string.Empty;

        private Color m_lineColor = Color.Red;

        private float m_lineWidth = 1f;

        private Color m_matrixColor = Color.White;
        #endregion
        #region Properties
        public List<double> ValueList
        {
            set
            {
                // A null or empty list is ignored, so the previous curve stays on screen.
                if (value != null && value.Count > 0)
                {
                    GetParameterPercentageValueList(value);
                }
            }
        }

        public override string Text
        {
            get
            {
                return m_text;
            }
            set
            {
                m_text = value;
                Refresh();
            }
        }

        public Color LineColor
        {
            get
            {
                return m_lineColor;
            }
            set
            {
                m_lineColor = value;
                Refresh();
            }
        }

        public float LineWidth
        {
            get
            {
                return m_lineWidth;
            }
            set
            {
                m_lineWidth = value;
                Refresh();
            }
        }

        public Color MatrixColor
        {
            get
            {
                return m_matrixColor;
            }
            set
            {
                m_matrixColor = value;
                Refresh();
            }
        }

        #endregion

        #region Constructor

        public CarParameterCurvePanel()
        {
            // ResizeRedraw repaints the whole control on every resize, and double buffering keeps
            // the repaint from flickering.
            SetStyle(ControlStyles.ResizeRedraw, true);
            this.DoubleBuffered = true;
        }

        #endregion



        #region Override event

        protected override void OnCreateControl()
        {
            // The plot rectangle must be sized before the first paint, or the grid and curve would
            // be drawn into an empty rectangle at the origin.
            ChangeDrawAreaRectangle();
            Refresh();
            base.OnCreateControl();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.Clear(this.BackColor);

            DrawMatrix(e.Graphics);
            DrawLine(e.Graphics);
            // The text is measured so that its bottom-right corner lands on the control's
            // bottom-right corner.
            Size size = TextRenderer.MeasureText(m_text, this.Font);
            TextRenderer.DrawText(e.Graphics, m_text, this.Font, new Point(this.Width - size.Width, this.Height - size.Height), this.ForeColor, Color.Transparent);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            ChangeDrawAreaRectangle();
            Refresh();
            base.OnSizeChanged(e);
        }

        #endregion


        #region private function


        /// <summary>
        /// Convert real value list to percentage (percentage value contain negative).Then, convert percentage value to point list
        /// </summary>
        /// <param name="valueList"></param>
        private void GetParameterPercentageValueList(List<double> valueList)
        {
            // A negative minimum becomes an upward offset so the lowest value maps to 0. The top
            // of the scale is the larger of the maximum and 100, plus that offset. Example: values
            // {-20, 50, 80} give an offset of 20 and a divisor of 100 + 20 = 120, so 50 maps to
            // (50 + 20) / 120 ≈ 0.58. With only non-negative values below 100, the scale is simply
            // 0 to 100.
            double min = valueList.Min();

            if (Math.Sign(min) == -1)
            {
                min = Math.Abs(min);
            }
            else
            {
                min = 0;
            }

            double max = valueList.Max();

            if (max < 100)
            {
                max = 100;
            }

            if (min != 0)
            {
                max += min;
            }

            m_listPoints = new List<PointF>();

            for (int i = 0; i < valueList.Count; i++)
            {
                double value = valueList[i];

                value += min;
                value /= max;
                // X is i / Count, so 4 values sit at 0, 0.25, 0.5 and 0.75, and the last point
                // stops short of the right edge.
                m_listPoints.Add(new PointF((float)i / valueList.Count, (float)value));
            }

            Refresh();
        }

        /// <summary>
        /// change drawing area
        /// </summary>
        private void ChangeDrawAreaRectangle()
        {
            m_rectangle.X = this.Width * 0.1f;
            m_rectangle.Y = this.Height * 0.15f;
            m_rectangle.Width = this.Width * 0.8f;
            m_rectangle.Height = this.Height * 0.7f;
        }

        private void DrawMatrix(Graphics g)
        {
            // The two solid axes sit 2 pixels left of and below the plot area, outside the region
            // the curve can reach.
            using (Pen p = new Pen( m_matrixColor, 2f))
            {
                g.DrawLine(p, m_rectangle.Left  - 2, m_rectangle.Top,m_rectangle.Left - 2,  m_rectangle.Bottom + 2);
                g.DrawLine(p, m_rectangle.Left - 2 , m_rectangle.Bottom + 2 , m_rectangle.Right, m_rectangle.Bottom +2 );
            }

            using (Pen p = new Pen(m_matrixColor, 1f))
            {
                // Dashed grid lines are drawn without anti-aliasing. The mode is set back to
                // HighQuality at the end, so DrawLine, which OnPaint calls next, still draws a
                // smooth curve.
                g.SmoothingMode = SmoothingMode.HighSpeed;
                p.DashStyle = DashStyle.Dash;
                // Vertical grid lines are spaced every 5% of the plot width, starting at 5%. The
                // loop runs past 1.0, so a line can fall beyond the right edge.
                for (float x = 0.05f; x <= 1.05f; x += 0.05f)
                {
                    float value = m_rectangle.Width * x + m_rectangle.Left;
                    g.DrawLine(p, value, m_rectangle.Top, value , m_rectangle.Bottom + 2);
                }

                // Horizontal grid lines are spaced every 10% of the plot height, starting at the
                // top edge.
                for (float y = 0; y < 1; y += 0.1f)
                {
                    float value = m_rectangle.Height * y + m_rectangle.Top;
                    g.DrawLine(p,m_rectangle.Left -2, value, m_rectangle.Right, value);
                }
            }

            g.SmoothingMode = SmoothingMode.HighQuality;
        }

        private void DrawLine(Graphics g)
        {
            // Nothing is drawn before ValueList has supplied points.
            if (m_listPoints == null||m_listPoints.Count == 0)
            {
                return;
            }
            List<PointF> listValuePoint = new List<PointF>();

            foreach (PointF percentagePoint in m_listPoints)
            {
                PointF valuePoint = new PointF();

                valuePoint.X = m_rectangle.X + m_rectangle.Width * percentagePoint.X;
                // Y is flipped because screen Y grows downward. With the plot at Y = 15 and height
                // 70, a fraction of 0.5 lands at 15 + 70 × 0.5 = 50, and a fraction of 1 lands on
                // the top edge at 15.
                valuePoint.Y = m_rectangle.Y + m_rectangle.Height * (1 - percentagePoint.Y);
                listValuePoint.Add(valuePoint);
            }

            using (Pen p = new Pen(m_lineColor, m_lineWidth))
            {
                // DrawLines needs at least two points, so a single-value list draws no curve.
                if (listValuePoint.Count > 1)
                {
                    g.DrawLines(p, listValuePoint.ToArray());
                }
            }
        }
        #endregion


    }
}
