/*
 * Repaints a NumericUpDown with a two-tone border and gradient-filled spin buttons, and lets
 * callers intercept chosen keys. The constructor uses reflection to find UpDownBase's private
 * button strip, hooks its Paint event and caches the strip's "pushed" and "mouseOver" fields.
 * nudButtons_Paint reads those fields on each repaint to pick each button's frame colour, and
 * draws each half with DrawButtonTriangle and DrawButtonFrame. OnPaint draws the control's own
 * border. Key interception stays off until EnableKeyDown supplies a callback and a key list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

namespace GameSynth.Controls
{
    public class GameSynthNumericUpDownV2 : NumericUpDown
    {

        public System.Drawing.Color ButtonBackgroundGradientStart
        {
            get { return m_colBtnBgGradientStart; }
            set { m_colBtnBgGradientStart = value; }
        }

        public System.Drawing.Color ButtonBackgroundGradientEnd
        {
            get { return m_colBtnBgGradientEnd; }
            set { m_colBtnBgGradientEnd = value; }
        }

        public System.Drawing.Color ButtonTriangleGradientStart
        {
            get { return m_colBtnTriGradientStart; }
            set { m_colBtnTriGradientStart = value; }
        }

        public System.Drawing.Color ButtonTriangleGradietnEnd
        {
            get { return m_colBtnTriGradientEnd; }
            set { m_colBtnTriGradientEnd = value; }
        }

        public System.Drawing.Color BorderOuter
        {
            get { return m_colBorderOuter; }
            set { m_colBorderOuter = value; }
        }

        public System.Drawing.Color BorderInner
        {
            get { return m_colBorderInner; }
            set { m_colBorderInner = value; }
        }

        /// <summary>
        /// Defaults for the border and button colours; the three frame colours below have no public
        /// property and can only be changed here.
        /// </summary>
        private Color m_colBorderOuter = Color.FromArgb(43, 43, 43);
        private Color m_colBorderInner = Color.FromArgb(152, 152, 157);
        private Color m_colBtnBgGradientStart = Color.FromArgb(109, 109, 116);
        private Color m_colBtnBgGradientEnd = Color.FromArgb(93, 93, 100);
        private Color m_colBtnTriGradientStart = Color.FromArgb(201, 201, 204);
        private Color m_colBtnTriGradientEnd = Color.FromArgb(223, 223, 225);
        private Color m_colBtnFrameNormal = Color.FromArgb(76, 87, 101);
        private Color m_colBtnFramePushed = Color.FromArgb(134, 152, 151);
        private Color m_colBtnFrameMouseOver = Color.FromArgb(98, 118, 117);

        /// <summary>
        /// Reflected fields of the button strip that hold which button is pressed and which is
        /// under the mouse; the constructor sets both and every button repaint reads them.
        /// </summary>
        private FieldInfo m_fiButtonIdPushed;
        private FieldInfo m_fiButtonIdMouseOver;

        /// <summary>
        /// Keys to intercept and the callback to run for them; both stay null until EnableKeyDown
        /// is called, and OnKeyDown does nothing special while either is null.
        /// </summary>
        private Keys[] m_keyDownKeys;
        private Action<Keys> m_actKeyDown;

        /// <summary>
        /// nudButtons_Paint compares the int values of the reflected pushed and mouseOver fields
        /// with (int)Up and (int)Down, so reordering these members changes which button is drawn as
        /// pressed or hovered.
        /// </summary>
        private enum ButtonId
        {
            None,
            Up,
            Down,
        }

        public GameSynthNumericUpDownV2()
            : base()
        {
            DoubleBuffered = true;
            BackColor = Color.FromArgb(152, 152, 157);

            // Finds the private up/down button child by reflecting over UpDownBase's own
            // non-public fields; the first non-TextBox Control found is taken as the button strip.
            FieldInfo[] fiArr = typeof(UpDownBase).GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
            foreach(FieldInfo fi in fiArr)
            {
                object objBtn = fi.GetValue(this);
                if (objBtn != null && objBtn is Control && !(objBtn is TextBox))
                {
                    Control btn = objBtn as Control;
                    btn.Paint += nudButtons_Paint;

                    // DoubleBuffered is protected on Control, so it is set through reflection to
                    // cut flicker when the strip is repainted.
                    PropertyInfo pi = btn.GetType().GetProperty("DoubleBuffered", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (pi != null)
                    {
                        pi.SetValue(btn, true, null);
                    }

                    FieldInfo[] fiBtnArr = btn.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
                    foreach (FieldInfo fiBtn in fiBtnArr)
                    {
                        // Field names are matched exactly; if either is absent its FieldInfo stays
                        // null, and nudButtons_Paint needs both to have been found.
                        if (fiBtn.Name == "pushed")
                        {
                            m_fiButtonIdPushed = fiBtn;
                        }
                        else if (fiBtn.Name == "mouseOver")
                        {
                            m_fiButtonIdMouseOver = fiBtn;
                        }
                        if (m_fiButtonIdMouseOver != null && m_fiButtonIdPushed != null)
                        {
                            break;
                        }
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Fills a small triangle centred in rect, pointing up or down, with a vertical gradient;
        /// None draws nothing, and the caller's smoothing mode is restored afterwards.
        /// </summary>
        private void DrawButtonTriangle(Graphics g, RectangleF rect, ButtonId btnDirection, Color colBtnTriGradientStart, Color colBtnTriGradientEnd)
        {
            if (btnDirection == ButtonId.None)
            {
                return;
            }

            System.Drawing.Drawing2D.SmoothingMode sm = g.SmoothingMode;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            PointF btnCenter = new PointF(rect.X + rect.Width / 2.0f, rect.Y + rect.Height / 2.0f);
            List<PointF> triPoint = new List<PointF>();
            // Half-height of the triangle; the base reaches delta + 1 either side of centre, so
            // for a 16x10 rect at the origin Up gives apex (8,3) and base (5,7)-(11,7).
            float delta = 2.0f;
            if (btnDirection == ButtonId.Up)
            {
                triPoint.Add(new PointF(btnCenter.X, btnCenter.Y - delta));
                triPoint.Add(new PointF(btnCenter.X - (delta + 1), btnCenter.Y + delta));
                triPoint.Add(new PointF(btnCenter.X + (delta + 1), btnCenter.Y + delta));
            }
            else if (btnDirection == ButtonId.Down)
            {
                triPoint.Add(new PointF(btnCenter.X, btnCenter.Y + delta));
                triPoint.Add(new PointF(btnCenter.X - (delta + 1), btnCenter.Y - delta));
                triPoint.Add(new PointF(btnCenter.X + (delta + 1), btnCenter.Y - delta));
            }
            using (System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath(System.Drawing.Drawing2D.FillMode.Winding))
            {
                gp.AddPolygon(triPoint.ToArray());
                using (System.Drawing.Drawing2D.LinearGradientBrush lgb = new System.Drawing.Drawing2D.LinearGradientBrush(gp.GetBounds(), colBtnTriGradientStart, colBtnTriGradientEnd, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                {
                    g.FillPath(lgb, gp);
                }
            }

            g.SmoothingMode = sm;
        }

        /// <summary>
        /// Outlines one button in its normal, pressed or hover colour; pushed wins when both flags
        /// are true.
        /// </summary>
        private void DrawButtonFrame(Graphics g, RectangleF rect, bool isBtnPushed, bool isBtnMouseOver)
        {
            Color colBtnFrame = m_colBtnFrameNormal;
            if (isBtnPushed)
            {
                colBtnFrame = m_colBtnFramePushed;
            }
            else if (isBtnMouseOver)
            {
                colBtnFrame = m_colBtnFrameMouseOver;
            }

            using (Pen p = new Pen(colBtnFrame, 1.0f))
            {
                // Width and height are reduced by one because DrawRectangle's outline covers one
                // pixel beyond the given size, which would otherwise fall outside the button half.
                g.DrawRectangle(p, rect.X, rect.Y, rect.Width - 1.0f, rect.Height - 1.0f);
            }
        }

        /// <summary>
        /// Paint handler for the reflected button strip: it paints over the strip's own drawing,
        /// with the up button in the top half and the down button in the bottom half.
        /// </summary>
        private void nudButtons_Paint(object sender, PaintEventArgs e)
        {
            Control ctrl = sender as Control;
            if (ctrl != null)
            {
                // The stored values are cast to int so they can be compared with ButtonId.
                int buttonIdPushed = (int)m_fiButtonIdPushed.GetValue(ctrl);
                int buttonIdMouseOver = (int)m_fiButtonIdMouseOver.GetValue(ctrl);
                float halfHeight = (float)(ctrl.ClientSize.Height / 2.0f);

                e.Graphics.Clear(ctrl.BackColor);

                // The up half fades from start to end going down; the down half below swaps both
                // the background and the triangle colours, so the two halves mirror each other.
                System.Drawing.RectangleF buttonUp = new System.Drawing.RectangleF(0.0f, 0.0f, ctrl.ClientSize.Width, halfHeight);
                using (System.Drawing.Drawing2D.LinearGradientBrush lgbUp = new System.Drawing.Drawing2D.LinearGradientBrush(buttonUp, m_colBtnBgGradientStart, m_colBtnBgGradientEnd, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                {
                    e.Graphics.FillRectangle(lgbUp, buttonUp);
                }
                DrawButtonTriangle(e.Graphics, buttonUp, ButtonId.Up, m_colBtnTriGradientStart, m_colBtnTriGradientEnd);
                DrawButtonFrame(e.Graphics, buttonUp, buttonIdPushed == (int)ButtonId.Up, buttonIdMouseOver == (int)ButtonId.Up);

                // The same rectangle is reused for the lower half by moving its top to halfHeight;
                // width and height are unchanged.
                buttonUp.Y = halfHeight;
                using (System.Drawing.Drawing2D.LinearGradientBrush lgbDown = new System.Drawing.Drawing2D.LinearGradientBrush(buttonUp, m_colBtnBgGradientEnd, m_colBtnBgGradientStart, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                {
                    e.Graphics.FillRectangle(lgbDown, buttonUp);
                }
                DrawButtonTriangle(e.Graphics, buttonUp, ButtonId.Down, m_colBtnTriGradientEnd, m_colBtnTriGradientStart);
                DrawButtonFrame(e.Graphics, buttonUp, buttonIdPushed == (int)ButtonId.Down, buttonIdMouseOver == (int)ButtonId.Down);
                
                // Enabled here is the NumericUpDown's own state; when it is off, a translucent
                // grey (alpha 80) is laid over the repainted area.
                if (Enabled == false)
                {
                    using (SolidBrush sb = new SolidBrush(Color.FromArgb(80, Color.Gray)))
                    {
                        e.Graphics.FillRectangle(sb, e.ClipRectangle);
                    }
                }
            }
        }

        /// <summary>
        /// Draws two nested one-pixel borders after clearing whatever base.OnPaint drew; for a
        /// 100x20 client area the outer rectangle is (0,0,99,19) and the inner one is (1,1,97,17).
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            e.Graphics.Clear(BackColor);

            using (Pen p = new Pen(m_colBorderOuter))
            {
                Rectangle rect = ClientRectangle;
                rect.Width -= 1;
                rect.Height -= 1;
                e.Graphics.DrawRectangle(p, rect);

                p.Color = m_colBorderInner;
                rect.X += 1;
                rect.Y += 1;
                rect.Width -= 2;
                rect.Height -= 2;
                e.Graphics.DrawRectangle(p, rect);
            }
        }

        /// <summary>
        /// A registered key is marked handled and its key press suppressed, then the callback runs
        /// with that key; base.OnKeyDown still runs afterwards for every key.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (m_actKeyDown != null && m_keyDownKeys != null && m_keyDownKeys.Contains(e.KeyCode))
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                m_actKeyDown(e.KeyCode);
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Replaces any earlier registration; calling it with no keys leaves an empty list that
        /// matches nothing, and a null action turns interception off.
        /// </summary>
        public void EnableKeyDown(Action<Keys> actKeyDown, params Keys[] needKeyDownKeys)
        {
            m_actKeyDown = actKeyDown;
            m_keyDownKeys = needKeyDownKeys;
        }
    }
}
