using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GameSynth.DSP;

namespace GameSynth.Controls.Editor
{
    /// <summary>
    /// Draws the impulse response of a reverb under a caption, as a level envelope in dB. The
    /// editors give it a new reverb each time one of the reverb sliders moves.
    /// </summary>
    public class GameSynthReverbImpulsePanel : UserControl
    {
        // The view covers 60 dB, and at most three seconds of the tail.
        private const float RANGE_DB = 60f;
        /// <summary>
        /// The tail is measured up to three seconds and never drawn shorter than 0.1 s, so even a
        /// very short reverb spreads over the whole width.
        /// </summary>
        private const float MAX_DURATION_SECONDS = 3f;
        private const float MIN_DURATION_SECONDS = 0.1f;

        private IContainer components = null;
        private Label m_lblCaption;
        private GameSynthDoubleBufferedPanel m_pnlView;

        private Reverb2 m_reverb;
        private float[] m_levels;

        public string Caption
        {
            get { return m_lblCaption.Text; }
            set { m_lblCaption.Text = value; }
        }

        public Reverb2 Reverb
        {
            get { return m_reverb; }
            set
            {
                m_reverb = value;
                UpdateLevels();
                // Refresh paints at once, so the curve follows the slider while it is dragged.
                m_pnlView.Refresh();
            }
        }

        public GameSynthReverbImpulsePanel()
        {
            InitializeComponent();

            GUIUtils.SetUpLabels(this.Controls, null);
        }

        /// <summary>
        /// Keeps the peak of the impulse response in each pixel column, in dB below full scale.
        /// </summary>
        private void UpdateLevels()
        {
            m_levels = null;
            int width = m_pnlView.ClientSize.Width;
            if (m_reverb == null || width <= 0)
                return;

            float sampleRate = Globals.Settings.SampleRate;
            // Dividing by the sample rate turns the length from GetDuration into seconds before it
            // is clamped.
            float duration = m_reverb.GetDuration(sampleRate, MAX_DURATION_SECONDS) / sampleRate;
            duration = Math.Max(MIN_DURATION_SECONDS, Math.Min(MAX_DURATION_SECONDS, duration));
            List<float> ir = m_reverb.GetIR(duration, sampleRate);

            m_levels = new float[width];
            for (int x = 0; x < width; x++)
            {
                // Column x covers samples [x*n/w, (x+1)*n/w); e.g. 48000 samples over 200 columns
                // gives 240 samples per column. The long product keeps x*n from overflowing an
                // int.
                int start = (int)((long)x * ir.Count / width);
                // With fewer samples than columns every column still takes one sample; the bound
                // in the loop stops at the end of the list.
                int end = Math.Max(start + 1, (int)((long)(x + 1) * ir.Count / width));
                float peak = 0f;
                for (int i = start; i < end && i < ir.Count; i++)
                {
                    peak = Math.Max(peak, ir[i]);
                }
                // A zero peak, or an empty column, sits on the floor of the view and never reaches
                // Log10(0).
                m_levels[x] = (peak > 0f) ? (float)(20.0 * Math.Log10(peak)) : -RANGE_DB;
            }
        }

        private void m_pnlView_Paint(object sender, PaintEventArgs e)
        {
            Size size = m_pnlView.ClientSize;
            GUIUtils.DrawBackgroundGrid(e.Graphics, size, 3, 5);

            // Levels computed for another width are not drawn until the resize handler recomputes
            // them; DrawLines needs two points.
            if (m_levels == null || m_levels.Length != size.Width || size.Width < 2)
                return;

            PointF[] points = new PointF[m_levels.Length];
            for (int x = 0; x < m_levels.Length; x++)
            {
                float db = Math.Max(-RANGE_DB, Math.Min(0f, m_levels[x]));
                // 0 dB is at the top and -60 dB at the bottom; e.g. -30 dB in a 90 pixel view
                // gives y = 45.
                points[x] = new PointF(x, size.Height * (-db / RANGE_DB));
            }

            using (SolidBrush brush = new SolidBrush(Color.FromArgb(48, Color.Cyan)))
            {
                List<PointF> polygon = new List<PointF>(points);
                // Closing the curve down to the bottom edge makes the fill cover the area under
                // it.
                polygon.Add(new PointF(points[points.Length - 1].X, size.Height));
                polygon.Add(new PointF(points[0].X, size.Height));
                e.Graphics.FillPolygon(brush, polygon.ToArray());
            }
            // Set after the fill, so only the outline is smoothed.
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            using (Pen pen = new Pen(Color.Cyan, 1f))
            {
                e.Graphics.DrawLines(pen, points);
            }
        }

        private void m_pnlView_Resize(object sender, EventArgs e)
        {
            UpdateLevels();
            m_pnlView.Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_lblCaption = new Label();
            this.m_pnlView = new GameSynthDoubleBufferedPanel();
            this.SuspendLayout();
            // 
            // m_lblCaption
            // 
            this.m_lblCaption.Dock = DockStyle.Top;
            this.m_lblCaption.Name = "m_lblCaption";
            this.m_lblCaption.Size = new Size(200, 20);
            this.m_lblCaption.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // m_pnlView
            // 
            this.m_pnlView.Dock = DockStyle.Fill;
            this.m_pnlView.Name = "m_pnlView";
            this.m_pnlView.Paint += new PaintEventHandler(this.m_pnlView_Paint);
            this.m_pnlView.Resize += new EventHandler(this.m_pnlView_Resize);
            // 
            // GameSynthReverbImpulsePanel
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.m_pnlView);
            this.Controls.Add(this.m_lblCaption);
            this.DoubleBuffered = true;
            this.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = Color.White;
            this.Margin = new Padding(3, 3, 3, 9);
            this.Name = "GameSynthReverbImpulsePanel";
            this.Size = new Size(200, 110);
            this.ResumeLayout(false);
        }
    }
}
