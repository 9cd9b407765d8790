/*
 * Provides a reflection helper that fires a Playback object's finished callbacks, and a WinForms
 * progress bar control that animates its fill. The progress bar clamps Value into its range, and a
 * timer started on load calls Refresh every 50 ms. Each repaint computes the target fill width
 * from Value but lets the drawn width grow by at most 15% of the full width per paint. The width
 * last drawn is kept in m_lastBarWidth between paints, so the bar fills in steps rather than
 * jumping.
 */
using System.Windows.Forms;
using System.Reflection;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Collections;
using GameSynth;
namespace GameSynth
{
    public static class PlaybackExt
    {
        /// <summary>
        /// Scans the runtime type's non-public instance fields for ones declared as
        /// Playback.PlaybackFinishedCallback. For each non-null delegate it invokes every handler
        /// in invocation-list order, passing no arguments through MethodInfo.Invoke. An exception
        /// from a handler arrives wrapped in TargetInvocationException and skips the handlers after
        /// it.
        /// </summary>
        public static void InvokePlaybackFinishedCallback(this Playback me)
        {
            IEnumerable<MemberInfo> members = me.GetType().FindMembers(MemberTypes.Field, BindingFlags.Instance | BindingFlags.NonPublic, null, null);
            foreach (MemberInfo member in members)
            {
                FieldInfo field = member as FieldInfo;
                if (field == null) continue;
                if (field.FieldType == typeof(Playback.PlaybackFinishedCallback))
                {
                    var thefun = field.GetValue(me) as MulticastDelegate;
                    if (thefun != null) foreach (Delegate handler in thefun.GetInvocationList()) handler.Method.Invoke(handler.Target, null);
                }
            }
        }
    }

    public class GameSynthProgressBar : UserControl
    {
        /// <summary>
        /// Timer interval in milliseconds; each tick forces one repaint and so one animation step.
        /// </summary>
        private const int UPDATE_INTERVAL = 50;
        /// <summary>
        /// Largest growth per paint, as a percent of the full bar width; 15 means an empty bar
        /// needs 7 paints to reach full width.
        /// </summary>
        private const float MAX_BAR_DELTA_PERCENT_PER_UPDATE = 15f;

        private BarStyle m_barStyle;

        private int m_borderThickness = 2;
        private Color m_borderColor = Color.LightGray;
        private Color m_barColor1 = Color.FromArgb(252, 255, 6);
        private Color m_barColor2 = Color.FromArgb(252, 255, 6);
        private int m_barPadding = 1;

        private int m_minimum;
        private int m_maximum = 100;
        private int m_value;

        /// <summary>
        /// Width drawn at the previous paint, the starting point for the next growth step.
        /// </summary>
        private float m_lastBarWidth;

        private IContainer components;
        private Timer m_timUpdate;

        public BarStyle Style { get => m_barStyle; set => m_barStyle = value; }
        public int BorderThickness { get => m_borderThickness; set => m_borderThickness = value; }
        public Color BorderColor { get => m_borderColor; set => m_borderColor = value; }
        public Color BarColor1 { get => m_barColor1; set => m_barColor1 = value; }
        public Color BarColor2 { get => m_barColor2; set => m_barColor2 = value; }
        public int BarPadding { get => m_barPadding; set => m_barPadding = value; }
        public int Minimum { get => m_minimum; set => m_minimum = value; }
        public int Maximum { get => m_maximum; set => m_maximum = value; }
        /// <summary>
        /// Clamped to [Minimum, Maximum] on assignment; changing Minimum or Maximum later does not
        /// re-clamp a stored value.
        /// </summary>
        public int Value { get => m_value; set => m_value = Math.Min(m_maximum, Math.Max(m_minimum, value)); }

        public GameSynthProgressBar()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            // The tick handler is attached here, so the animation only starts once the control has
            // loaded.
            m_timUpdate.Tick += this.m_timUpdate_Tick;
            m_timUpdate.Interval = GameSynthProgressBar.UPDATE_INTERVAL;
            m_timUpdate.Start();

            base.OnLoad(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            e.Graphics.Clear(this.BackColor);

            float barWidth;
            float maxBarWidth;

            // The border is drawn as a filled rectangle in BorderColor, then a rectangle shrunk by
            // the thickness on every side in BackColor, leaving a ring.
            if (m_borderThickness > 0)
            {
                Rectangle borderRect = new Rectangle(Padding.Left, Padding.Top, 0, 0);
                borderRect.Width = Width - Padding.Right - Padding.Left;
                borderRect.Height = Height - Padding.Bottom - Padding.Top;

                //Draw the outer border
                using (SolidBrush outerBrush = new SolidBrush(this.BorderColor))
                {
                    e.Graphics.FillRectangle(outerBrush, borderRect);

                    //Draw the inner border
                    borderRect.Inflate(-m_borderThickness, -m_borderThickness);
                    outerBrush.Color = this.BackColor;
                    e.Graphics.FillRectangle(outerBrush, borderRect);
                }
            }

            // Inner width available to the bar after padding, border and bar padding on both
            // sides.
            barWidth = (float)Width - (float)Padding.Right - Padding.Left - (m_borderThickness * 2f) - (m_barPadding * 2f);
            maxBarWidth = barWidth;
            // Allowed growth per paint: for a 200 px inner width, 200 / (100 / 15) = 30 px.
            float deltaChange = maxBarWidth / (100f / GameSynthProgressBar.MAX_BAR_DELTA_PERCENT_PER_UPDATE);

            barWidth *= ((float)m_value - (float)m_minimum) / ((float)m_maximum - (float)m_minimum);

            // Only growth is limited; a smaller or zero target is drawn at once. Example: last 0,
            // target 150, step 30 draws 30, then 60, 90 and onward on later ticks.
            if (barWidth != 0f && m_lastBarWidth < barWidth - deltaChange)
            {
                barWidth = m_lastBarWidth + deltaChange;
            }
            m_lastBarWidth = barWidth;

            // A negative width, as when the control is narrower than its padding and borders,
            // draws no bar.
            if (barWidth >= 0)
            {
                RectangleF barRect = RectangleF.Empty;
                barRect.X = this.Padding.Left + this.m_borderThickness + this.m_barPadding;
                barRect.Y = this.Padding.Top + this.m_borderThickness + this.m_barPadding;
                barRect.Width = barWidth;
                barRect.Height = this.Height - this.Padding.Bottom - this.Padding.Top - (this.m_borderThickness * 2) - (this.m_barPadding * 2);

                if (m_barStyle == BarStyle.Solid)
                {
                    using (SolidBrush innerBrush = new SolidBrush(this.BarColor1))
                    {
                        e.Graphics.FillRectangle(innerBrush, barRect);
                    }
                }
                else
                {
                    RectangleF gradientBounds = barRect;
                    // Uses the full inner width rather than the bar's width, so the brush
                    // rectangle is not zero-wide when the bar is empty. The LinearGradientBrush
                    // constructor rejects a zero-wide rectangle.
                    gradientBounds.Width = this.Width - Padding.Right - Padding.Left - (m_borderThickness * 2) - (m_barPadding * 2);
                    using (System.Drawing.Drawing2D.LinearGradientBrush innerBrush = new System.Drawing.Drawing2D.LinearGradientBrush(gradientBounds, this.BarColor1, this.BarColor2, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                    {
                        e.Graphics.FillRectangle(innerBrush, barRect);
                    }
                }
            }
        }

        private void m_timUpdate_Tick(object sender, EventArgs e)
        {
            // Refresh repaints synchronously, and each paint advances the growth animation by one
            // step.
            this.Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // The container owns the timer, so disposing it stops and releases the timer too.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Double buffering avoids flicker from the repaint every 50 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.m_timUpdate = new Timer(this.components);
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.DoubleBuffered = true;
            this.Name = "GameSynthProgressBar";
            this.Size = new Size(264, 37);
            this.ResumeLayout(false);
        }

        #region Nested Types

        /// <summary>
        /// Solid fills with BarColor1 only; Gradient blends BarColor1 into BarColor2 from top to
        /// bottom.
        /// </summary>
        public enum BarStyle
        {
            Solid,
            Gradient
        }

        #endregion
    }
}
