/*
 * Draws a round gauge: a white face, tick marks labelled from 0 up to ScaleMax, a shaded bezel
 * ring, an optional caption and a red needle with a hub. OnPaint takes the largest square that
 * fits, less 2 pixels, and centres it. It passes the square's side length and top-left offset to
 * each drawing step, so every radius, pen width and font size is a fraction of that side. Angles
 * are in degrees from the positive X axis and, because screen Y points down, they turn clockwise.
 * The needle sits at StartAngle plus SweepableAngle times Value, where Value is clamped to 0
 * through 1, and every property setter repaints.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GameSynth.Controls.Editor.HelperControl.EnginesHelper
{
    public class EngineMeterAnimationPanel : Panel
    {
        #region Memeber variable

        /// <summary>
        /// Angle of the zero tick and of the needle at Value 0, in degrees. 0 points right and 90
        /// points down.
        /// </summary>
        private float m_startAngle;

        private float m_sweepableAngle = 270;//sweep angle of the arc

        /// <summary>
        /// Fraction of the sweep the needle has covered, from 0 to 1.
        /// </summary>
        private float m_value;

        private string m_extraText = string.Empty;

        /// <summary>
        /// Together with m_scaleInterval this sets how many ticks DrawScales draws. It is the last
        /// label when it is a multiple of the interval.
        /// </summary>
        private int m_scaeMax = 180;

        /// <summary>
        /// Gap between consecutive tick labels.
        /// </summary>
        private int m_scaleInterval = 20;
        #endregion

        #region Properties

        /// <summary>
        /// Get or set the starting angle of the needle
        /// </summary>
        public float StartAngle
        {
            get
            {
                return m_startAngle;
            }
            set
            {
                m_startAngle = value;
                Refresh();
            }
        }

        /// <summary>
        /// Get or set the angle of sweep which the needle sweeps
        /// </summary>
        public float SweepableAngle
        {
            get
            {
                return m_sweepableAngle;
            }
            set
            {
                m_sweepableAngle = value;
                Refresh();
            }
        }

        /// <summary>
        /// Get or set the currently indicated value
        /// </summary>
        public float Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = Math.Min(1.0f, Math.Max(0f, value));
                Refresh();
            }
        }

        /// <summary>
        /// Get or set the additional notes which will appear on the control
        /// </summary>
        public string ExtraText
        {
            get
            {
                return m_extraText;
            }
            set
            {
                m_extraText = value;
                Refresh();
            }
        }

        /// <summary>
        /// Get or set the maximum value to be displayed
        /// </summary>
        public int ScaleMax
        {
            get
            {
                return m_scaeMax;
            }
            set
            {
                m_scaeMax = value;
                Refresh();
            }
        }

        /// <summary>
        /// Get or set the values at which a divison is to be created
        /// </summary>
        public int ScaleInterval
        {
            get
            {
                return m_scaleInterval;
            }
            set
            {
                m_scaleInterval = value;
                Refresh();
            }
        }
        #endregion

        #region Constructor
        public EngineMeterAnimationPanel()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
            this.DoubleBuffered = true;
            m_sweepableAngle = 270;
            ExtraText = string.Empty;
            m_scaeMax = 180;
            m_scaleInterval = 20;
        }

        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            // The whole control is cleared to BackColor, so the corners outside the round face
            // show the control's background.
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.Clear(this.BackColor);

            //caculate the size of eclipse,note that it have to be square
            int size = Math.Min(this.Width - 2, this.Height - 2);

            float half = size / 2f;
            PointF offset = PointF.Empty;
            offset.X = (this.Width - size) != 0 ? (this.Width / 2f - half) : 0;
            offset.Y = (this.Height - size) != 0 ? (this.Height / 2f - half) : 0;

            // Each step paints over the previous ones. The bezel therefore covers the outer ends
            // of the ticks, and the needle and hub end up on top.
            DrawBackground(e.Graphics, size, offset);

            DrawScales(e.Graphics, size, offset);

            DrawCovar(e.Graphics, size, offset);

            DrawExtraText(e.Graphics, size, offset);

            DrawNeedle(e.Graphics, size, offset);



        }


        #region private function


        /// <summary>
        /// Draw background
        /// </summary>
        /// <param name="g"></param>
        /// <param name="size"></param>
        /// <param name="offset"></param>
        private void DrawBackground(Graphics g, int size, PointF offset)
        {
            g.FillEllipse(Brushes.White, offset.X, offset.Y, size, size);
        }

        private void DrawScales(Graphics g, int size, PointF offset)
        {
            // The label font and tick pens scale with the dial. For size 200 this gives a
            // 9.5-point font, a 1.6-pixel major pen and a 1-pixel minor pen.
            Font font = new Font(Font.FontFamily, size * 0.0475f);

            Pen big_pen = new Pen(Color.Black, size * 0.008f);

            Pen small_pen = new Pen(Color.Black, size * 0.005f);

            float half = size / 2f;

            // The step is half the angle between labelled ticks, so labelled and unlabelled ticks
            // alternate. With the defaults, 180 / 20 = 9 intervals by integer division, and 270 /
            // 9 / 2 = 15 degrees. That gives 19 ticks: 10 labelled from 0 to 180 and 9 small ones
            // between them.
            float step = m_sweepableAngle / (m_scaeMax / m_scaleInterval) / 2;

            // A step of 0 or less, such as one from a sweep of 0, would never advance the loop, so
            // nothing is drawn.
            if (step <= 0)
            {
                return;
            }
            int labelValue = 0;

            int c = 0;

            for (double i = 0; i <= m_sweepableAngle; i += step)
            {
                // Converts the tick's degrees, offset by the start angle, into radians for
                // Math.Cos and Math.Sin.
                double angle = (i + m_startAngle) / 180 * Math.PI;

                double cos = Math.Cos(angle);

                double sin = Math.Sin(angle);

                // Each tick starts on the dial's rim. Major ticks reach in to 85% of the radius
                // and minor ticks to 90%.
                PointF startPoint = new PointF((float)half * (float)cos, (float)half * (float)sin);

                startPoint.X += half + offset.X;
                startPoint.Y += half + offset.Y;

                PointF endPoint = new PointF((half * 0.85f) * (float)cos, (half * 0.85f) * (float)sin);
                endPoint.X += half + offset.X;
                endPoint.Y += half + offset.Y;

                // Even-numbered ticks, starting with the first, are major and carry a label.
                if (c % 2 == 0)
                {
                    g.DrawLine(big_pen, startPoint, endPoint);

                    // Labels are anchored at 76% of the radius, just inside the end of the major
                    // tick.
                    endPoint = new PointF((half * 0.76f) * (float)cos, (half * 0.76f) * (float)sin);
                    endPoint.X += half + offset.X;
                    endPoint.Y += half + offset.Y;

                    Size textSize = TextRenderer.MeasureText(labelValue.ToString(), font);

                    Rectangle textRectangle = new Rectangle((int)endPoint.X, (int)endPoint.Y, textSize.Width, textSize.Height);

                    // These steps shift the text rectangle left by half its width and up by half
                    // its height, which centres the label on the anchor point.
                    Point oldCenterPoint = new Point(textRectangle.X - textRectangle.Width / 2, textRectangle.Y - textRectangle.Height / 2);

                    Point offsetValue = new Point(oldCenterPoint.X - textRectangle.X, oldCenterPoint.Y - textRectangle.Y);

                    textRectangle.Offset(offsetValue);

                    TextRenderer.DrawText(g, labelValue.ToString(), font, textRectangle, Color.Black);

                    labelValue += m_scaleInterval;
                }
                else
                {
                    endPoint = new PointF((half * 0.9f) * (float)cos, (half * 0.9f) * (float)sin);
                    endPoint.X += half + offset.X;
                    endPoint.Y += half + offset.Y;
                    g.DrawLine(small_pen, startPoint, endPoint);
                }


                c++;
            }

            font.Dispose();
            font = null;
            big_pen.Dispose();
            big_pen = null;
            small_pen.Dispose();
            small_pen = null;

        }

        /// <summary>
        /// Draw Cover
        /// </summary>
        /// <param name="g"></param>
        /// <param name="size"></param>
        /// <param name="offset"></param>
        private void DrawCovar(Graphics g, int size, PointF offset)
        {
            float half = size / 2f;

            // The bezel is a ring 7% of size wide drawn along the rim, first with a gray-to-silver
            // gradient.
            using (GraphicsPath graphicsPath = new GraphicsPath())
            {
                graphicsPath.AddEllipse(offset.X, offset.Y, size, size);

                using (PathGradientBrush pathGradientBrush = new PathGradientBrush(graphicsPath))
                {
                    pathGradientBrush.CenterColor = Color.Gray;
                    pathGradientBrush.SurroundColors = new Color[] { Color.Silver };
                    pathGradientBrush.SetSigmaBellShape(0.09f);
                    using (Pen p = new Pen(pathGradientBrush, size * 0.07f))
                    {
                        g.DrawEllipse(p, offset.X, offset.Y, size, size);
                    }

                    // The same brush is reused for a second pass over the ring. Its centre colour
                    // is placed on the rim at StartAngle + 90 degrees and its edges are
                    // semi-transparent black, so the ring's shading varies around the dial.
                    pathGradientBrush.CenterColor = Color.Transparent;

                    pathGradientBrush.SurroundColors = new Color[] { (Color.FromArgb(100, Color.Black)) };

                    pathGradientBrush.SetSigmaBellShape(1f, 1f);

                    pathGradientBrush.FocusScales = new PointF(0.5f, 0.5f);

                    // With the default StartAngle of 0, this centre point lies straight below the
                    // dial's centre.
                    double angle = (90 + m_startAngle) / 180f * Math.PI;

                    double cos = Math.Cos(angle);

                    double sin = Math.Sin(angle); ;

                    PointF endPoint = new PointF((float)half * (float)cos, (float)half * (float)sin);

                    endPoint.X += half + offset.X;
                    endPoint.Y += half + offset.Y;

                    pathGradientBrush.CenterPoint = endPoint;
                    using (Pen p = new Pen(pathGradientBrush, size * 0.07f))
                    {
                        g.DrawEllipse(p, offset.X, offset.Y, size, size);
                    }
                }
            }



            using (Pen p = new Pen(Color.Black, 2f))
            {
                g.DrawEllipse(p, offset.X, offset.Y, size, size);
                // The inner circle has a radius of 0.465 × size, which is half the size minus half
                // the 0.07 × size ring width. It traces the ring's inner edge.
                float move = size * 0.465f;
                RectangleF rectangleF = new RectangleF(half + offset.X - move, half + offset.Y - move, move * 2, move * 2);
                g.DrawEllipse(p, rectangleF);
            }


        }

        /// <summary>
        /// Draw Needle
        /// </summary>
        /// <param name="g"></param>
        /// <param name="size"></param>
        /// <param name="offset"></param>
        private void DrawNeedle(Graphics g, int size, PointF offset)
        {

            // Example: StartAngle 135, SweepableAngle 270 and Value 0.5 give 135 + 135 = 270
            // degrees, which points straight up.
            double angle = (m_startAngle + m_sweepableAngle * m_value) / 180f * Math.PI;

            double cos = Math.Cos(angle);

            double sin = Math.Sin(angle);

            float half = size / 2f;
            PointF startPoint = new PointF((float)half + offset.X, (float)half + offset.Y);

            // The needle runs from the centre out to 90% of the radius.
            PointF endPoint = new PointF((half * 0.9f) * (float)cos, (half * 0.9f) * (float)sin);
            endPoint.X += half + offset.X;
            endPoint.Y += half + offset.Y;

            using (Pen p = new Pen(Color.Red, size * 0.01f))
            {
                p.StartCap = LineCap.Round;
                p.EndCap = LineCap.Triangle;
                g.DrawLine(p, startPoint, endPoint);
            }

            // The hub is a circle 8% of size across, centred on the needle's pivot. It is filled
            // dark gray, shaded with a dark-gray-to-black gradient and outlined in black.
            float w = size * 0.08f;
            RectangleF rectangleF = new RectangleF(half + offset.X - w / 2, half + offset.Y - w / 2, w, w);

            g.FillEllipse(Brushes.DarkGray, rectangleF);
            using (GraphicsPath gp = new GraphicsPath())
            {
                gp.AddEllipse(rectangleF);

                using (PathGradientBrush pathGradientBrush = new PathGradientBrush(gp))
                {
                    pathGradientBrush.CenterColor = Color.DarkGray;
                    pathGradientBrush.SurroundColors = new Color[] { (Color.Black) };
                    pathGradientBrush.SetSigmaBellShape(1f, 1f);

                    pathGradientBrush.FocusScales = new PointF(0.5f, 0.5f);
                    g.FillRectangle(pathGradientBrush, rectangleF);
                }
            }
            g.DrawEllipse(Pens.Black, rectangleF);
        }


        /// <summary>
        /// Draw extra text
        /// </summary>
        /// <param name="g"></param>
        /// <param name="offset"></param>
        private void DrawExtraText(Graphics g, int size, PointF offset)
        {
            // A null or empty caption draws nothing.
            if (string.IsNullOrEmpty(ExtraText))
            {
                return;
            }

            // The caption font is 6.5% of size.
            using (Font f = new Font(Font.FontFamily, size * 0.065f))
            {
                float half = size / 2f;
                Size textSize = TextRenderer.MeasureText(ExtraText, f);

                Rectangle rect = new Rectangle(0, 0, textSize.Width, textSize.Height);
                // The caption is centred horizontally, and its centre is placed 20% of size below
                // the dial's centre, under the pivot.
                rect.X = (int)(half + (offset.X - textSize.Width / 2f));

                rect.Y = (int)(half + (offset.Y - textSize.Height / 2f));
                rect.Y += (int)(size * 0.2f);
                TextRenderer.DrawText(g, ExtraText, f, rect, Color.Black);
            }




        }

        #endregion

    }
}
