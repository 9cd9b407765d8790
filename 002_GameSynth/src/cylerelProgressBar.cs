using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;


namespace GameSynth
{
    /// <summary>
    /// A simple progress bar like the one found in VisualStudio2008/aka WPF
    /// </summary>
    public class cylerelProgressBar : UserControl
    {
        /// <summary>
        /// Repaint period of the timer in milliseconds, so the bar is redrawn about 20 times a
        /// second.
        /// </summary>
        private const int UpdateInterval = 50;
        /// <summary>
        /// Largest growth of the drawn bar per repaint, as a percent of the full bar width. With 15
        /// an empty bar needs 7 repaints (about 350 ms at 50 ms) to reach full width; shrinking is
        /// not limited.
        /// </summary>
        private const float MaxBarDeltaPercentPerUpdate = 15f;

        public enum BarStyle
        {
            Solid,
            Gradient
        }


        private cylerelProgressBar.BarStyle m_barStyle;
        private int m_borderThickness = 2;
        private Color m_borderColor = Color.LightGray;
        private Color m_barColor1 = Color.FromArgb( 252, 255, 6 );
        private Color m_barColor2 = Color.FromArgb( 252, 255, 6 );
        private int m_barPadding = 1;

        private int m_minimum;
        private int m_maximum = 100;
        private int m_value;
        /// <summary>
        /// Width drawn by the previous paint; the growth limit in OnPaint measures from here.
        /// </summary>
        private float m_lastBarWidth;


        /// <summary>
        /// Gets or sets the type of bar to use
        /// </summary>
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


        /// <summary>
        /// Gets or sets the border thickness
        /// </summary>
        public int BorderThickness
        {
            get
            {
                return m_borderThickness;
            }
            set
            {
                m_borderThickness = value;
            }
        }

        /// <summary>
        /// Gets or sets the border color
        /// </summary>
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

        /// <summary>
        /// Gets or sets the primary (first) bar color; this is the color that will make up the majority of the bar
        /// </summary>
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

        /// <summary>
        /// Gets or sets the secondary (second) bar color.  This is used when the BarStyle is set to Gradient and can be used
        /// as a 'shadow'
        /// </summary>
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

        /// <summary>
        /// Gets or sets the padding between the bar and the border
        /// </summary>
        public int BarPadding
        {
            get
            {
                return m_barPadding;
            }
            set
            {
                m_barPadding = value;
            }
        }

        /// <summary>
        /// Gets or sets the minimum value which the progress bar may be set to - default is 0
        /// </summary>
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

        /// <summary>
        /// Gets or sets the maximum value which the progress bar may be set to - default is 100
        /// </summary>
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

        /// <summary>
        /// Gets or sets the current value of the progress bar
        /// Depending on the value for Minimum, Maximum, BorderThickness and
        /// Padding, the control will paint the correct amount of the bar 
        /// </summary>
        public int Value
        {
            get
            {
                return m_value;
            }
            set
            {
                // The stored value is clamped to Minimum..Maximum rather than rejected. Changing
                // Minimum or Maximum afterwards does not re-clamp it.
                m_value = MathUtils.Clamp(value, m_minimum, m_maximum);

                m_value = Math.Min( m_maximum, Math.Max( m_minimum, value ) );
            }
        }



        public cylerelProgressBar()
        {
            InitializeComponent();

            // The control draws its whole surface in OnPaint and skips the background erase;
            // double buffering keeps the frequent timer repaints from flickering.
            this.SetStyle( ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true );
            this.DoubleBuffered = true;
        }

        private IContainer components;
        private Timer m_tmrUpdate;



        /// <summary>
        /// Because growth per paint is capped, a new Value reaches its full width only over several
        /// ticks; without the timer the bar would stop partway until something else repaints it.
        /// </summary>
        protected override void OnLoad( EventArgs e )
        {
            m_tmrUpdate.Interval = UpdateInterval;
            m_tmrUpdate.Start();

            base.OnLoad( e );
        }

        protected override void OnPaint( PaintEventArgs e )
        {
            Rectangle bounds = new Rectangle( 0, 0, this.Width, this.Height );
            Graphics g = e.Graphics;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // clear the entire Graphics
            g.Clear( this.BackColor );

            // draw border
            if ( m_borderThickness > 0 )
            {
                // The frame comes from filling the area inside Padding with the border color, then
                // filling it again, shrunk by the border thickness on each side, with BackColor.
                Rectangle borderRect = new Rectangle( this.Padding.Left, this.Padding.Top, this.Width - this.Padding.Right - this.Padding.Left,
                    this.Height - this.Padding.Bottom - this.Padding.Top );

                using ( SolidBrush brush = new SolidBrush( this.BorderColor ) )
                {
                    g.FillRectangle( brush, borderRect );

                    borderRect.Inflate( -m_borderThickness, -m_borderThickness );
                    brush.Color = this.BackColor;

                    g.FillRectangle( brush, borderRect );
                }
            }

            // Full bar width after Padding, border and bar padding on both sides. With the default
            // width of 264, no Padding, border 2 and bar padding 1: 264 - 4 - 2 = 258.
            float barWidth = (this.Width - this.Padding.Right - this.Padding.Left - m_borderThickness * 2 - m_barPadding * 2); 

            // For 258 px the cap is 258 / (100 / 15) = 38.7 px per repaint.
            float max_bar_width = barWidth;

            // if change rate is too high, the bar is changing too fast, cut it off
            float max_bar_width_per_update = max_bar_width / (100.0f / MaxBarDeltaPercentPerUpdate);

            // Scale by the value's fraction of the range; Minimum must differ from Maximum for
            // this to give a number.
            barWidth *= (((float)m_value) - m_minimum) / ((float)m_maximum - m_minimum);
             
            
            
            // Only growth larger than one step is cut. A zero width skips the cap, so setting
            // Value to Minimum empties the bar at once. From 0 towards 258 px it draws 38.7, 77.4,
            // ... and reaches 258 on the seventh paint.
            if ( barWidth != 0.0f && m_lastBarWidth < barWidth - max_bar_width_per_update )
                barWidth = m_lastBarWidth + max_bar_width_per_update;

            // The clipped width is stored, not the target, so the next paint continues from what
            // was actually drawn.
            m_lastBarWidth = barWidth;



            if ( (int)barWidth > 0 )
            {
                // The gradient style splits the bar into halves: the top blends from BarColor2 at
                // its top edge to BarColor1, and the bottom is solid BarColor1. Each half is half
                // the inner height plus one, and the bottom starts one row higher, so the halves
                // overlap and leave no seam.
                if ( this.Style == BarStyle.Gradient )
                {
                    // Gradient
                    int barHeight = (this.Height - this.Padding.Bottom - this.Padding.Top - m_borderThickness * 2 - m_barPadding * 2) / 2 + 1;

                    Rectangle barRectTop = new Rectangle( this.Padding.Left + m_borderThickness + m_barPadding,
                        this.Padding.Top + m_borderThickness + m_barPadding, (int)barWidth, barHeight );

                    Rectangle barRectBottom = new Rectangle( this.Padding.Left + m_borderThickness + m_barPadding, 
                        this.Padding.Top + m_borderThickness + m_barPadding + barHeight - 1, (int)barWidth, barHeight );

                    using ( LinearGradientBrush brush = new LinearGradientBrush( barRectTop, this.BarColor2, BarColor1, 90.0f ) )
                    {
                        g.FillRectangle( brush, barRectTop );
                    }

                    using ( SolidBrush brush = new SolidBrush( BarColor1 ) )
                    {
                        g.FillRectangle( brush, barRectBottom );
                    }
                }
                else
                {
                    // Solid bar
                    Rectangle barRect = new Rectangle( this.Padding.Left + m_borderThickness + m_barPadding, 
                        this.Padding.Top + m_borderThickness + m_barPadding, (int)barWidth, this.Height - this.Padding.Bottom - this.Padding.Top - m_borderThickness * 2 - m_barPadding * 2 );

                    using ( SolidBrush brush = new SolidBrush( this.BarColor1 ) )
                    {
                        g.FillRectangle( brush, barRect );
                    }
                }
            }

            // Called last so Paint handlers draw on top of the bar.
            base.OnPaint( e );
        }

        private void m_tmrUpdate_Tick( object sender, EventArgs e )
        {
            this.Refresh();
        }

        protected override void Dispose( bool disposing )
        {
            // The timer was created inside components, so disposing components also stops and
            // releases the timer.
            if ( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        private void InitializeComponent()
        {

            components = new System.ComponentModel.Container();

            m_tmrUpdate = new System.Windows.Forms.Timer( components );

            this.SuspendLayout();
            // 
            // m_tmrUpdate
            // 
            m_tmrUpdate.Tick += new EventHandler(m_tmrUpdate_Tick);
            // 
            // cylerelProgressBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 96.0F, 96.0F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.DoubleBuffered = true;
            this.Name = "cylerelProgressBar";
            this.Size = new System.Drawing.Size( 264, 40 );
            this.ResumeLayout( false );

        }
    }
}
