/*
 * Draws a borderless horizontal progress bar on a double-buffered user control. OnPaint clears to
 * the back color, then fills a rectangle from the left edge. Its width is the control width scaled
 * by where Value sits between Minimum and Maximum. The fill is either flat BarColor1 or a vertical
 * gradient from BarColor1 to BarColor2. Only the Value setter forces a repaint; the other setters
 * just store their value, which takes effect on the next paint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DSP_Motion
{
    public class MOProgressBar : UserControl
    {
        #region Member Variables   
        public enum BarStyle { Solid, Gradient };
        private BarStyle m_barStyle;
        private Color m_borderColor = Color.LightGray;
        /// <summary>
        /// Both colors start equal, so the Gradient style looks solid until BarColor2 is changed.
        /// </summary>
        private Color m_barColor1 = Color.FromArgb(252, 255, 6);
        private Color m_barColor2 = Color.FromArgb(252, 255, 6);
        private int m_minimum;
        private int m_maximum = 100;
        private int m_value;
        private System.Windows.Forms.Timer m_timerUpdate;
        private System.ComponentModel.IContainer components;
        #endregion

        #region Properties
        public BarStyle Style
        {
            get
            {
                return m_barStyle;
            }
            set
            {
                m_barStyle = value;
            }
        }

        public Color BorderColor
        {
            get
            {
                return m_borderColor;
            }
            set
            {
                m_borderColor = value;
            }
        }

        public Color BarColor1
        {
            get
            {
                return m_barColor1;
            }
            set
            {
                m_barColor1 = value;
            }
        }

        public Color BarColor2
        {
            get
            {
                return m_barColor2;
            }
            set
            {
                m_barColor2 = value;
            }
        }

        public int Minimum
        {
            get
            {
                return m_minimum;
            }
            set
            {
                m_minimum = value;
            }
        }

        public int Maximum
        {
            get
            {
                return m_maximum;
            }
            set
            {
                m_maximum = value;
            }
        }

        public int Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
                // Refresh invalidates and repaints at once on the calling thread, so Value must be
                // set from the UI thread, as with any WinForms control call.
                this.Refresh();
            }
        }
        #endregion

        #region Constructor
        public MOProgressBar()
        {
            InitializeComponent();
        }
        #endregion

        #region Drawing
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.Clear(this.BackColor);

            //Calculate size of the progress bar
            float barWidth = (float)this.Width * ((float)(m_value - m_minimum) / (m_maximum - m_minimum));

            //Draw the progress bar
            if (barWidth > 0)
            {
                RectangleF barRect = RectangleF.Empty;
                barRect.X = 0;
                barRect.Y = 0;
                barRect.Width = barWidth;
                barRect.Height = this.Height;

                if (m_barStyle == BarStyle.Solid)
                {
                    using (SolidBrush brushBar = new SolidBrush(this.BarColor1)) e.Graphics.FillRectangle(brushBar, barRect);
                }
                else
                {
                    // Vertical mode shades from BarColor1 at the top to BarColor2 at the bottom of
                    // the filled part.
                    using (LinearGradientBrush brushBar = new LinearGradientBrush(barRect, this.BarColor1, this.BarColor2, LinearGradientMode.Vertical)) e.Graphics.FillRectangle(brushBar, barRect);
                }

            }
        }
        #endregion

        #region Clean up
        /// <summary>
        /// Disposes the designer container, which owns the timer created in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_timerUpdate = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // MOProgressBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.DoubleBuffered = true;
            this.Name = "ACProgressBar";
            this.Size = new System.Drawing.Size(264, 37);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
