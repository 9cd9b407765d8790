/*
 * A round knob button that stores a value from 0 to 1 and draws it as an orange arc over a
 * foreground image chosen by state. A left-button drag changes the value by vertical mouse
 * distance, measured from a baseline recorded while the pointer moved with no button held. Every
 * Value assignment clamps, raises ValueChanged and repaints, and a right-button release resets the
 * value to 0. Mouse and enabled-state handlers swap Image between the normal, hot, pressed and
 * disabled pictures. OnPaint draws that image, then the arc, then a dotted focus rectangle.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GameSynth.Data;

namespace GameSynth.Controls
{
    public class SlidableButton : System.Windows.Forms.Button
    {
        /// <summary>
        /// Raised with the clamped value on every Value assignment, including drag steps,
        /// right-click resets and assignments that leave the value unchanged.
        /// </summary>
        public delegate void SliderEventHandler(SlidableButton sender, float value);
        public event SliderEventHandler ValueChanged;

        /// <summary>
        /// Value of slider button.
        /// 0.0f: Min, 1.0f:Max
        /// </summary>
        public float Value
        {
            get
            {
                return this.m_value;
            }
            set
            {
                // Clamps before notifying, so listeners and the arc see a value in [0, 1]; e.g.
                // 1.3 is stored and reported as 1.
                this.m_value = value;
                this.CheckValueLimit(ref this.m_value);
                this.CallValueChanged();
                this.Refresh();
            }
        }

        /// <summary>
        /// Foreground image: Normal
        /// </summary>
        public Image ForeNomal
        {
            get
            {
                return this.m_normal;
            }
            set
            {
                this.m_normal = value;
            }
        }
        
        /// <summary>
        /// Foreground image: Hot
        /// </summary>
        public Image ForeHot
        {
            get
            {
                return this.m_hot;
            }
            set
            {
                this.m_hot = value;
            }
        }
        
        /// <summary>
        /// Foreground image: Pressed
        /// </summary>
        public Image ForePressed
        {
            get
            {
                return this.m_pressed;
            }
            set
            {
                this.m_pressed = value;
            }
        }
        
        /// <summary>
        /// Foreground image: Disabled
        /// </summary>
        public Image ForeDisabled
        {
            get
            {
                return this.m_disabled;
            }
            set
            {
                this.m_disabled = value;
            }
        }

        /// <summary>
        /// The color of the strings of focused rectangle.
        /// </summary>
        public Color FocusedRectangleColor
        {
            get { return this.m_focusedRectangleColor; }
            set { this.m_focusedRectangleColor = value; }
        }

        // 定数系メンバ
        //---------------------------------------
        private const float PEN_WIDTH_SLIDER_VALUE = 4.5f;
        /// <summary>
        /// Arc angles in degrees, which GDI+ measures clockwise from the positive x axis: the arc
        /// starts at 124, and a value of 1 sweeps 291 degrees to end at 415, i.e. 55.
        /// </summary>
        private const int ANGLE_VALUE_START = 124;
        private const int ANGLE_VALUE_SWEEPABLE = 291;
		/// <summary>
		/// Sentinel meaning no drag anchor has been recorded yet; OnMouseMove compares against it
		/// by equality.
		/// </summary>
		private static readonly Point EMPTY_MOUSE_LOCATION = new Point(int.MinValue);
        private static readonly Color COLOR_VALUE = Color.FromArgb(255, 127, 23);

        // メンバ変数
        //---------------------------------------
        private float m_value;
        private Point m_mouseButtonDownLocation = EMPTY_MOUSE_LOCATION;
        /// <summary>
        /// Value at the start of the current drag; ValueChange offsets from it rather than from
        /// m_value, so successive move events don't accumulate.
        /// </summary>
        private float m_beforeValue;
        private RectangleF m_knobArea = RectangleF.Empty;

        private System.Drawing.Image m_normal;
        private System.Drawing.Image m_hot;
        private System.Drawing.Image m_pressed;
        private System.Drawing.Image m_disabled;
        
        private Color m_focusedRectangleColor = Color.White;

        /// <summary>
        /// Set by any left-button drag move and cleared by the next left release, which then skips
        /// base.OnMouseUp.
        /// </summary>
        private bool m_bValueChanged;

        /// <summary>
		/// コンストラクタ
		/// </summary>
		public SlidableButton()
        {
            this.DoubleBuffered = true;
            // ResizeRedraw repaints the whole control on resize, since the arc is laid out from
            // the client size.
            this.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// イベント系メソッド
        /// </summary>
        protected override void OnCreateControl()
        {
            // Picks the starting image from the enabled state; OnEnabledChanged repeats the same
            // choice later.
            if (this.Enabled == true)
            {
                this.Image = this.m_normal;
            }
            else
            {
                this.Image = this.m_disabled;
            }

            base.OnCreateControl();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // The knob area depends on the control size, so it is recomputed before the repaint.
            this.UpdateKnobArea();
            this.Refresh();

            base.OnSizeChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The image is then drawn at its own pixel size at the top-left corner, not stretched,
            // with the arc on top of it.
            e.Graphics.Clear(this.BackColor);

            if (this.Image != null)
            {
                e.Graphics.DrawImage(this.Image, 0, 0, this.Image.Width, this.Image.Height);
            }

            this.DrawValueArea(e.Graphics);

            if (this.Focused == true)
            {
                // DrawValueArea leaves HighQuality smoothing on; resetting it keeps the one-pixel
                // dotted focus rectangle crisp.
                e.Graphics.SmoothingMode = SmoothingMode.Default;

                using (Pen pen = new Pen(this.m_focusedRectangleColor, 1.0f))
                {
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

                    Rectangle r = this.ClientRectangle;
                    // DrawRectangle covers Width+1 by Height+1 pixels, so shrinking the rectangle
                    // keeps its right and bottom edges inside the client area.
                    r.Width -= 1;
                    r.Height -= 2;

                    e.Graphics.DrawRectangle(pen, r);
                }
            }
        }


        protected override void OnMouseMove(MouseEventArgs e)
        {
        	// Mouse drug 
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // Mouse down
                if (this.m_mouseButtonDownLocation == EMPTY_MOUSE_LOCATION)
                {
                    // Only reached when no plain mouse move came before the drag; otherwise the
                    // anchor is the position recorded by the last move without a button.
                    this.m_mouseButtonDownLocation = e.Location;
                }

                // Recomputes from the fixed baseline on each move event, so the value tracks the
                // pointer instead of adding up per event.
                this.ValueChange(e.Y);
				this.m_bValueChanged = true;

            } else {
                // Mouse up
				this.m_beforeValue = this.m_value;
                // Together with the value saved just before it, this position becomes the baseline
                // for the next drag.
                this.m_mouseButtonDownLocation = e.Location;

            }

            base.OnMouseMove(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            this.Refresh();

            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            this.Refresh();

            base.OnLostFocus(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // Hovering shows the hot picture and leaving restores the normal one; the pressed
            // picture is shown only for the left button and is swapped back to hot on release.
            this.Image = this.m_hot;
            this.Refresh();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            this.Image = this.m_normal;
            this.Refresh();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.Image = this.m_pressed;
                this.Refresh();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
        	if(e.Button == MouseButtons.Left){
        		this.Image = this.m_hot;
                this.Refresh();
			    // A release that ends a drag returns before base.OnMouseUp, so the base button's
			    // mouse-up handling is skipped for drags, while a plain click still reaches it.
			    if(this.m_bValueChanged == true){
                    this.m_bValueChanged = false;
                    return;
                }
        	}else if(e.Button == MouseButtons.Right){
        		// The reset goes through the Value setter, so ValueChanged fires and the arc
        		// repaints.
        		this.Value = 0;
        	}

            base.OnMouseUp(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            if (this.Enabled == true)
            {
                this.Image = this.m_normal;
            }
            else
            {
                this.Image = this.m_disabled;
            }
            
            base.OnEnabledChanged(e);
        }


        /// <summary>
        /// Valueの値(0-1.0f)の調整をする
        /// </summary>
        public void CheckValueLimit(ref float value)
        {
            // Clamps in place to [0, 1]; e.g. -0.2 becomes 0 and 0.4 is left unchanged.
            if (value < 0.0f)
            {
                value = 0.0f;
            }

            if (value > 1.0f)
            {
                value = 1.0f;
            }
        }

        /// <summary>
        /// イベント参照がnullでない場合、Valuyの値が変化したことをイベントを介して通知する
        /// </summary>
        private void CallValueChanged()
        {
            if (this.ValueChanged != null)
            {
                this.ValueChanged(this, this.m_value);
            }
        }

        /// <summary>
        /// valueの値を変化させる
        /// </summary>
        /// <param name="mouseY"></param>
        private void ValueChange(float mouseY)
        {
            // Moving up raises the value. With baseline 0.5, anchor Y 10, pointer Y 30 and Height
            // 100, the value becomes 0.5 - 20/100 = 0.3. Dragging one full control height spans
            // the whole range.
            this.Value = this.m_beforeValue - (float)((mouseY - m_mouseButtonDownLocation.Y) / this.Height);
        }

        //--Paint InnterMethod--

        /// <summary>
        /// knobArea（描画時のクリッピングエリア）の領域をセットする
        /// </summary>
        private void UpdateKnobArea()
        {
            // Centred square whose half-side is a fifth of the inscribed radius. For a 100x80
            // control: ray 40, half-side 8, area (42, 32, 16, 16). Integer division rounds the
            // centre down for odd sizes.
            int ray = Math.Min(this.Width, this.Height)/2;

            float width = ray * 0.2f;
            float height = ray * 0.2f;

            float x = (this.Width/2) - width;
            float y = (this.Height/2) - height;

            this.m_knobArea = new RectangleF(x, y, width*2, height*2);
        }

        /// <summary>
        /// 現在のスライダーの値（弧）を描く
        /// </summary>
        /// <param name="g"></param>
        private void DrawValueArea(System.Drawing.Graphics g)
        {
        	// Largest square centred in the control; for 100x80 this is ray 40 and rect (10, 0,
        	// 80, 80).
        	int ray = Math.Min(this.Width, this.Height)/2;
        	
        	RectangleF rect = new RectangleF((this.Width/2)-ray, (this.Height/2)-ray, ray*2, ray*2);
			
			float penWidth = 2.25f;
            // Insets by half the pen width and shrinks by the full pen width so the 4.5-pixel
            // stroke stays inside the square. The 100x80 example becomes (12.25, 2.25, 74.5, 75.5)
            // after the extra one-pixel width trim.
            rect.X += penWidth;
            rect.Y += penWidth;
            rect.Width = rect.Width - SlidableButton.PEN_WIDTH_SLIDER_VALUE;
            rect.Height = rect.Height - SlidableButton.PEN_WIDTH_SLIDER_VALUE;
            rect.Width -= 1;
            
            g.SmoothingMode = SmoothingMode.HighQuality;

            using (Pen pen = new Pen(SlidableButton.COLOR_VALUE, SlidableButton.PEN_WIDTH_SLIDER_VALUE))
            {
                // The sweep is proportional to the value; e.g. 0.5 draws 145.5 degrees starting
                // from 124.
                g.DrawArc(pen, rect, SlidableButton.ANGLE_VALUE_START, SlidableButton.ANGLE_VALUE_SWEEPABLE * this.m_value);
            }
        }
    }
}
