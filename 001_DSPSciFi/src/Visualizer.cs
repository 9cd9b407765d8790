/*
 * Turns a stream of stereo audio samples into one of four animated displays drawn inside a fixed
 * slanted parallelogram on the main form. Each audio frame goes to Tick, which feeds the mono mix
 * to either a real-time oscilloscope or a spectrum analyzer. Those fill 335-entry arrays, one
 * entry per pixel column, and Tick now and then asks the main form to redraw on its own thread.
 * Draw then reads the arrays and renders a waveform, a filled spectrum, 22 bars or a honeycomb of
 * hexagons, according to Type. After playback, StartAfterSoundPlayingAnimation and then repeated
 * UpdateAfterSoundPlayingAnimation calls fade the data out, and Reset zeroes it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using GameSynth.DSP;
using System.Windows.Forms;

namespace DSP_SciFi
{
    public class Visualizer
    {
        #region enums
        public enum VisualizationType
        {
            Bars,
            Spectrum,
            Waveform,
            Hexagons,

            /// <summary>
            /// Number selects no analyzer in Tick and nothing in Draw, and
            /// UpdateAfterSoundPlayingAnimation returns true at once for it.
            /// </summary>
            Number
        }

        /// <summary>
        /// Used as indexes into Polygon, so the order must match the order of the four points
        /// listed there.
        /// </summary>
        private enum Corner
        {
            TopLeft,
            TopRight,
            BottomRight,
            BottomLeft
        }
        #endregion enums

        #region properties
        /// <summary>
        /// Defaults to Bars, the enum's zero value, until set. Switching it changes which array
        /// Tick fills and which routine Draw picks, without resetting either array.
        /// </summary>
        public VisualizationType Type
        {
            get { return m_type; }
            set { m_type = value; }
        }
        #endregion properties

        #region constants
        /// <summary>
        /// Drawing area in form pixels: a parallelogram whose top edge runs from 183 to 518,
        /// exactly WIDTH_OF_GRAPH wide, and whose bottom edge is shifted 53 pixels to the right.
        /// </summary>
        private static PointF[] Polygon = new PointF[] { 
            new PointF(183, 479), 
            new PointF(518, 479),
            new PointF(571, 558), 
            new PointF(236, 558)
        };

        /// <summary>
        /// Static initializers run in textual order, so Polygon must stay above these three fields.
        /// With the current points they evaluate to height 79, slide 53 and half height 39.5.
        /// </summary>
        private static float m_height = Polygon[(int)Corner.BottomLeft].Y - Polygon[(int)Corner.TopLeft].Y;
        private static float m_slide = Polygon[(int)Corner.BottomLeft].X - Polygon[(int)Corner.TopLeft].X;
        private static float m_halfHeight = m_height / 2;

        // constant definmes
        private const float NUMBER_OF_FRAMES = 20f;

        /// <summary>
        /// Sizes both analyzers and their arrays so that each entry maps to one pixel column along
        /// the top edge.
        /// </summary>
        private const int WIDTH_OF_GRAPH = 335;

        private static Pen m_orangePen = new Pen(SFColors.Orange);
        /// <summary>
        /// Alpha 164 makes the fills translucent; the same value is the top alpha of the faded
        /// hexagons below.
        /// </summary>
        private static SolidBrush m_orangeBrush = new SolidBrush(Color.FromArgb(164, SFColors.Orange));

        /// <summary>
        /// Cells of the 13-column, 3-row hexagon grid that can light up, given as (column, row).
        /// Each maps to entry row * 13 + column in m_hexagons. There are 17 of them, which sets the
        /// number of frequency buckets in DrawHexagons.
        /// </summary>
        private List<Point> m_activeHexagons = new List<Point> { 
            new Point(0,0), new Point(0,1), new Point(1,1), new Point(2,2), new Point(3,2), 
            new Point(3,1), new Point(4,1), new Point(5,2), new Point(6,2), new Point(7,0), 
            new Point(8,0), new Point(8,2), new Point(9,2), new Point(10,2), new Point(10,1), 
            new Point(11,1), new Point(12,2)
        };
        #endregion constants

        #region members
        public static Bitmap PreviousBitmap = null; ///< bitmap of the previous frame

        private VisualizationType m_type;

        private RealTimeOscilloscope m_oscilloscope;
        private float[] m_waveformData;
        private float[] m_waveformAnimationData;

        private RealTimeSpectrumAnalyzer m_spectrumAnalyzer;
        private float[] m_spectrumData;
        private float[] m_spectrumAnimationData;

        List<SFVisuButton> m_buttons = new List<SFVisuButton>();
        /// <summary>
        /// Three lists, one per hexagon size (full, three quarters, half), each holding 39
        /// six-point outlines in the same cell order.
        /// </summary>
        private List<PointF[]>[] m_hexagons;

        /// <summary>
        /// Counts Tick calls since the last redraw request or Reset.
        /// </summary>
        private uint m_index = 0;
        #endregion members

        #region accessors
        public List<SFVisuButton> Buttons {get {return m_buttons;} set {m_buttons = value;} }
        #endregion accessors

        public Visualizer()
        {
            // Each analyzer writes its output into the array passed to it by ref in Tick.
            m_oscilloscope = new RealTimeOscilloscope(WIDTH_OF_GRAPH);
            m_spectrumAnalyzer = new RealTimeSpectrumAnalyzer(WIDTH_OF_GRAPH);

            // we need to insure that we init to 0 and not get a bogus value.
            m_waveformData = new float[WIDTH_OF_GRAPH];
            m_spectrumData = new float[WIDTH_OF_GRAPH];

            // InitHexagons must run before any Draw in Hexagons mode, because DrawHexagons indexes
            // m_hexagons without a null check.
            InitHexagons();
            SetupButtons();
        }

        ~Visualizer()
        {
            m_orangeBrush.Dispose();
            m_orangePen.Dispose();
        }

        /**
         * Create all the buttons.
         */
        public void SetupButtons()
        {
            // Each button is a small parallelogram 12 wide and 7 high, slanted 5 pixels to the
            // right, with delta pixels between buttons.
            int winL = 12;
            int winH = 7;
            int winA = 5;
            PointF[] org = { new PointF(0, 0), new PointF(winL, 0), new PointF(winL + winA, winH), new PointF(winA, winH) };
            int delta = 5;

            // Starts four button steps left of the top-right corner: 518 - 4 * 17 = 450. The
            // buttons therefore begin at x 450, 467, 484 and 501, 5 pixels below the top edge.
            float x = Polygon[(int)Corner.TopRight].X - 4 * (winL + delta);
            float y = Polygon[(int)Corner.TopRight].Y + 5;
            for (uint i = 0; i < 4; i++)
            {
                PointF[] pol = { 
                               new PointF(x + org[0].X, y + org[0].Y), 
                               new PointF(x + org[1].X, y + org[1].Y),
                               new PointF(x + org[2].X, y + org[2].Y), 
                               new PointF(x + org[3].X, y + org[3].Y)
                };

                GraphicsPath click = new GraphicsPath();
                click.AddPolygon(pol);
                SFVisuButton button = new SFVisuButton();
                // Only the first button starts On. Each call appends four more buttons, since
                // m_buttons is not cleared here.
                button.ButtonState = i == 0 ? SFVisuButton.State.On : SFVisuButton.State.Off;
                button.ClickZone = click;

                m_buttons.Add(button);
                x += winL + delta;
            }
        } //SetupButtons

        /**
         * Update received on each audio frame
         */
        public void Tick(float left, float right)
        {
            ++m_index;
            // Averages both channels; the analyzers only ever see this mono value.
            float mono = (left + right) / 2;

            bool newData = false;

            // Only the analyzer for the current mode is fed, so the other mode's array keeps its
            // last contents until Reset.
            if (m_type == VisualizationType.Waveform)
            {
                newData = m_oscilloscope.Tick(mono, ref m_waveformData);
            }
            else if (m_type == VisualizationType.Spectrum || m_type == VisualizationType.Bars || m_type == VisualizationType.Hexagons)
            {
                newData = m_spectrumAnalyzer.Tick(mono, ref m_spectrumData);
            }

            // only draw if sound is animated on screen.
            if (newData && Globals.MainForm != null && m_index > 4000)
            {
                // A redraw is requested only when an analyzer reports new data and more than 4000
                // Ticks have passed since the last request; Ticks without new data still count.
                // Zeroing the counter here starts the next wait.
                m_index = 0;
                // Control.Invoke runs the drawing on the form's UI thread and blocks the calling
                // thread until DrawForm returns.
                Globals.MainForm.Invoke(new MethodInvoker(() =>
                {
                    Globals.MainForm.DrawForm(true);
                }
                )); // needed because the drawing thread is not this thread.
            }
        } //Tick
        
        public void Reset()
        {
            // Restarting the counter makes the first redraw after a Reset wait another 4000 Ticks.
            m_index = 0;
            m_oscilloscope.Reset();
            m_spectrumAnalyzer.Reset();

            if (m_waveformData != null)
            {
                // Clears the arrays in place and keeps their lengths, so Draw and the fade logic
                // still find 335 entries.
                for (int i = 0; i < m_waveformData.Length; i++)
                {
                    m_waveformData[i] = 0;
                }
            }
            if (m_spectrumData != null)
            {
                for (int i = 0; i < m_spectrumData.Length; i++)
                {
                    m_spectrumData[i] = 0;
                }
            }
        } //Reset 

        /**
         * Init the animation when the sound is played
         */
        public void StartAfterSoundPlayingAnimation()
        {
            // Precomputes a per-entry linear step of one twentieth of each current value. A
            // spectrum value of 0.8 thus drops by 0.04 per update and reaches 0 after 20 updates.
            // Must run before UpdateAfterSoundPlayingAnimation in the spectrum-based modes, which
            // read this array.
            m_waveformAnimationData = new float[m_waveformData.Length];
            m_spectrumAnimationData = new float[m_spectrumData.Length];

            for (int i = 0; i < Math.Max(m_waveformData.Length, m_spectrumData.Length); i++)
            {
                if (i < m_waveformData.Length)
                {
                    m_waveformAnimationData[i] = m_waveformData[i] / NUMBER_OF_FRAMES;
                }

                if (i < m_spectrumData.Length)
                {
                    m_spectrumAnimationData[i] = m_spectrumData[i] / NUMBER_OF_FRAMES;
                }
            }
        } // StartAfterSoundPlayingAnimation

        /**
         * animates the sound when it stops playing
         */
        public bool UpdateAfterSoundPlayingAnimation()
        {
            // Returns true once every value has faded; the caller is expected to keep calling
            // until then.
            bool endOfAnimation = true;

            if (m_type == VisualizationType.Waveform)
            {
                for (int i = 0; i < m_waveformData.Length; i++)
                {
                    // The waveform decays geometrically rather than by the precomputed step. A
                    // sample of 1.0 goes 0.9, 0.81 and so on, and passes the 0.01 threshold after
                    // 44 calls, since 0.9^44 is about 0.0097.
                    m_waveformData[i] *= 0.9f;

                    if (Math.Abs(m_waveformData[i]) > 0.01f)
                    {
                        endOfAnimation = false;
                    }
                }
            }
            else if (m_type == VisualizationType.Spectrum || m_type == VisualizationType.Bars || m_type == VisualizationType.Hexagons)
            {
                for (int i = 0; i < m_spectrumData.Length; i++)
                {
                    // Linear fade. The last step can push a value below zero, which the drawing
                    // code treats as zero.
                    m_spectrumData[i] -= m_spectrumAnimationData[i];

                    if (m_spectrumData[i] > 0)
                    {
                        endOfAnimation = false;
                    }
                }
            }

            return endOfAnimation;
        } // UpdateAfterSoundPlayingAnimation

        #region Drawing functions
        /**
         * Draws the visualizer on the screen canvas.
         */
        public void Draw(Graphics g)
        {
            // Anti-aliasing applies to whichever mode is drawn below.
            g.SmoothingMode = SmoothingMode.HighQuality;

            if (m_type == VisualizationType.Waveform)
            {
                DrawWaveform(g, m_orangeBrush);
            }
            else if (m_type == VisualizationType.Spectrum)
            {
                DrawSpectrum(g, m_orangeBrush);
            }
            else if (m_type == VisualizationType.Bars)
            {
                DrawBars(g, m_orangeBrush);
            }
            else if (m_type == VisualizationType.Hexagons)
            {
                DrawHexagons(g, m_orangeBrush);
            }
        } //Draw

        /**
         * Draw the waveform in the right colors
         */
        private void DrawWaveform(Graphics g, SolidBrush brush)
        {
            if (m_waveformData != null)
            {
                List<PointF> points = new List<PointF>();

                for (int i = 0; i < m_waveformData.Length; i++)
                {
                    PointF point = PointF.Empty;
                    // Clamps the sample to [-1, 1] and maps it to a vertical offset: 1 gives 0
                    // (top edge), 0 gives 39.5 (middle) and -1 gives 79 (bottom edge).
                    float ys = m_halfHeight * (1 - Math.Min(1, Math.Max(-1, m_waveformData[i])));
                    // Shifts the point right in proportion to its depth so that it follows the
                    // slanted left edge; at mid-height the shift is 53 * 39.5 / 79 = 26.5.
                    float xs = m_slide * ys / m_height;
                    // Entry i sits i pixels right of the slanted edge, so the 335 entries span the
                    // full width.
                    point.X = Polygon[(int)Corner.TopLeft].X + i + xs;
                    point.Y = Polygon[(int)Corner.TopLeft].Y + ys;
                    points.Add(point);
                }

                List<PointF> polygonPoints = new List<PointF>(points);
                // Closing the fill at the mid-height points of the left and right slanted edges
                // shades the area between the curve and the centre line. The outline is then drawn
                // over it.
                polygonPoints.Insert(0, new PointF(Polygon[(int)Corner.TopLeft].X + m_slide / 2, Polygon[(int)Corner.TopLeft].Y + m_halfHeight));
                polygonPoints.Add(new PointF(Polygon[(int)Corner.TopRight].X + m_slide / 2, Polygon[(int)Corner.TopRight].Y + m_halfHeight));

                g.FillPolygon(brush, polygonPoints.ToArray());
                g.DrawLines(m_orangePen, points.ToArray());
            }
        } //DrawWaveform

        /**
         * Draw the spectrum data in its own column style
         */
        private void DrawSpectrum(Graphics g, SolidBrush brush)
        {
            if (m_spectrumData != null)
            {
                PointF[] points = new PointF[m_spectrumData.Length];

                for (int i = 0; i < m_spectrumData.Length; i++)
                {
                    PointF point = PointF.Empty;
                    // Spectrum values grow upward from the bottom edge: 0 gives offset 79, 0.5
                    // gives 39.5 and 1 gives 0. Negative values left by the fade count as 0.
                    float ys = m_height * (1 - Math.Max(0, (m_spectrumData[i])));
                    float xs = m_slide * ys / m_height;
                    point.X = Polygon[(int)Corner.TopLeft].X + i + xs;
                    point.Y = Polygon[(int)Corner.TopLeft].Y + ys;
                    points[i] = point;
                }
                List<PointF> polygonPoints = new List<PointF>(points);
                // Both added points lie on the bottom edge (479 + 79 = 558) at the bottom corners,
                // so the fill runs from the curve down to the base.
                polygonPoints.Insert(0, new PointF(Polygon[(int)Corner.BottomLeft].X, Polygon[(int)Corner.TopLeft].Y + m_height));
                polygonPoints.Add(new PointF(Polygon[(int)Corner.BottomRight].X, Polygon[(int)Corner.TopLeft].Y + m_height));

                g.FillPolygon(brush, polygonPoints.ToArray());
                g.DrawLines(m_orangePen, points);
            }
        } //DrawSpectrum

        /**
         * Draws the data in columns
         */
        private void DrawBars(Graphics g, SolidBrush brush)
        {
            if (m_spectrumData != null)
            {
                // Each bar shows the loudest entry in its range, not the average.
                uint numBars = 22;
                float[] barVals = new float[numBars];

                //Get a snapshot of the accumulated values so far
                for (int i = 0; i < m_spectrumData.Length; i++)
                {
                    // Maps entry i to bucket i * 22 / 335, computed in float and truncated. Entry
                    // 334 gives 21.93, which becomes bucket 21, so indices stay within 0..21.
                    int index = (int)(i * numBars / ((float)m_spectrumData.Length));

                    if (m_spectrumData[i] > barVals[index])
                    {
                        barVals[index] = m_spectrumData[i];
                    }
                }

                /** Draw'em */
                float w = m_spectrumData.Length / numBars;
                // w comes from integer division, 335 / 22 = 15, so the 22 bars cover 330 pixels
                // and the last 5 columns stay empty; offset stays 0.
                float offset = 0.0f;
                for (uint i = 0; i < numBars; i++)
                {
                    // A bar's top is placed like a spectrum point, while its bottom corners sit on
                    // the base 15 pixels apart. The -1 terms leave a one-pixel gap between
                    // neighbouring bars.
                    float ys = m_height * (1 - Math.Max(0, barVals[i]));
                    float xs = m_slide * ys / m_height;
                    float dx = Polygon[(int)Corner.TopLeft].X + (i * w) + xs + offset;
                    float dy = Polygon[(int)Corner.TopLeft].Y + ys;

                    PointF[] list =
                    {
                        new PointF(dx, dy),
                        new PointF(dx + w - 1, dy),
                        new PointF(Polygon[(int)Corner.BottomLeft].X + ((i + 1) * w) + offset - 1, Polygon[(int)Corner.BottomRight].Y),
                        new PointF(Polygon[(int)Corner.BottomLeft].X + (i * w) + offset - 1, Polygon[(int)Corner.BottomLeft].Y)
                    };

                    g.FillPolygon(brush, list.ToArray());
                }
            }
        } //DrawBars

        /**
         * Init the position of each hexagon
         */
        private void InitHexagons()
        {
            // The grid origin is 35 pixels right of and 17 below the top-left corner, at (218,
            // 496).
            float x = Polygon[(int)Corner.TopLeft].X + 35;
            float y = Polygon[(int)Corner.TopLeft].Y + 17;
            m_hexagons = new List<PointF[]>[3];
            for (int index = 0; index < 3; ++index)
            {
                m_hexagons[index] = new List<PointF[]>();
            }
            float radius = 15;
            // dx, about 25.98, is the column spacing. Rows are 1.5 * radius = 22.5 apart and odd
            // rows shift half a column, which gives a honeycomb.
            float dx = (float)(radius * Math.Sqrt(3));

            for (int j = 0; j < 3; j++)
            {
                float offset = 0;
                if (j % 2 != 0)
                    offset = dx / 2;

                for (int i = 0; i < 13; i++)
                {
                    // Each cell gets three concentric outlines scaled by 1, 0.75 and 0.5, then by
                    // 0.9 to leave a gap, giving radii 13.5, 10.125 and 6.75. Appending row by row
                    // makes list entry j * 13 + i the cell at column i, row j.
                    for (int index = 0; index < 3; ++index)
                    {
                        float coef = 1 - index * 0.25f;
                        var ptList = new PointF[6];
                        for (int point_index = 0; point_index < 6; point_index++)
                        {
                            // Vertices are 60 degrees apart, starting at 0.5 radians.
                            ptList[point_index] = new PointF(x + radius * coef * 0.9f * (float)Math.Cos(0.5 + point_index * Math.PI / 3) + i * dx + offset,
                                                      y + radius * coef * 0.9f * (float)Math.Sin(0.5 + point_index * Math.PI / 3) + j * (radius * 1.5f));
                        }
                        m_hexagons[index].Add(ptList);
                    }
                }
            }
        } //InitHexagons
        
        /**
         * Draws the visualisation in hexagons.
         */
        private void DrawHexagons(Graphics g, SolidBrush brush)
        {
            if (m_spectrumData != null)
            {
                int numHexagons = m_activeHexagons.Count;
                float[] values = new float[numHexagons];

                // Only the lower three quarters of the spectrum feed the hexagons: 335 * 0.75 =
                // 251.25, so entries 0..250 are bucketed.
                float sampleOffset = m_spectrumData.Length * 0.75f;

                for (int i = 0; i < (int)(sampleOffset); i++)
                {
                    // Entry 250 maps to (int)(250 * 17 / 251.25) = 16, the last bucket, so every
                    // index is valid. Each bucket keeps its maximum, and negative values never
                    // exceed the initial 0.
                    int index = (int)(i * numHexagons / sampleOffset);

                    if (m_spectrumData[i] > values[index])
                    {
                        values[index] = m_spectrumData[i];
                    }
                }

                for (int i = 0; i < m_activeHexagons.Count; i++ )
                {
                    // The value picks the look. Below 0.001 nothing is drawn, and below 0.1 a
                    // light gray outline fades in. From 0.1 to 0.4 the gray cell shows outer and
                    // smallest outlines, then all three, then a fill. From 0.4 to 0.7 the same
                    // outline pattern repeats in orange, starting with one outline, and above 0.7
                    // the cell is filled orange.
                    if (values[i] >= 0.001f)
                    {
                        if (values[i] < 0.1f)
                        {
                            // Alpha scales linearly with the value; for example, 0.05 gives 164 *
                            // 0.5 = 82.
                            Color color = Color.FromArgb((int)(164 * values[i] / 0.1f), Color.LightGray);
                            // Looks up the cell by the row * 13 + column layout built in
                            // InitHexagons; list 0 holds the full-size outline, lists 1 and 2 the
                            // smaller ones.
                            g.DrawPolygon(new Pen(color), m_hexagons[0][(m_activeHexagons[i].Y) * 13 + m_activeHexagons[i].X]);
                        }
                        else if (values[i] < 0.2f)
                        {
                            g.DrawPolygon(new Pen(SFColors.SectionText), m_hexagons[0][(m_activeHexagons[i].Y) * 13 + m_activeHexagons[i].X]);

                            g.DrawPolygon(new Pen(SFColors.SectionText), m_hexagons[2][(m_activeHexagons[i].Y) * 13 + m_activeHexagons[i].X]);
                        }
                        else if (values[i] < 0.3f)
                        {
                            g.DrawPolygon(new Pen(SFColors.SectionText), m_hexagons[0][(m_activeHexagons[i].Y) * 13 + m_activeHexagons[i].X]);

                            g.DrawPolygon(new Pen(SFColors.SectionText), m_hexagons[1][(m_activeHexagons[i].Y) * 13 + m_activeHexagons[i].X]);

                            g.DrawPolygon(new Pen(SFColors.SectionText), m_hexagons[2][(m_activeHexagons[i].Y) * 13 + m_activeHexagons[i].X]);
                        }
                        else if (values[i] < 0.4f)
                        {
                            // Fill alpha rises with the value: 0.35 gives 30 + 46.9, truncated to
                            // 76.
                            SolidBrush b = new SolidBrush(Color.FromArgb((int)(30 + values[i] * 134), SFColors.SectionText));
                            g.FillPolygon(b, m_hexagons[0][(m_activeHexagons[i].Y) * 13 + m_activeHexagons[i].X]);
                            b.Dispose();
                        }
                        else if (values[i] < 0.5f)
                        {
                            g.DrawPolygon(new Pen(SFColors.Orange), m_hexagons[0][(m_activeHexagons[i].Y) * 13 + m_activeHexagons[i].X]);
                        }
                        else if (values[i] < 0.6f)
                        {
                            g.DrawPolygon(new Pen(SFColors.Orange), m_hexagons[0][(m_activeHexagons[i].Y) * 13 + m_activeHexagons[i].X]);

                            g.DrawPolygon(new Pen(SFColors.Orange), m_hexagons[2][(m_activeHexagons[i].Y) * 13 + m_activeHexagons[i].X]);
                        }
                        else if (values[i] < 0.7f)
                        {
                            g.DrawPolygon(new Pen(SFColors.Orange), m_hexagons[0][(m_activeHexagons[i].Y) * 13 + m_activeHexagons[i].X]);

                            g.DrawPolygon(new Pen(SFColors.Orange), m_hexagons[1][(m_activeHexagons[i].Y) * 13 + m_activeHexagons[i].X]);

                            g.DrawPolygon(new Pen(SFColors.Orange), m_hexagons[2][(m_activeHexagons[i].Y) * 13 + m_activeHexagons[i].X]);
                        }
                        else
                        {
                            // Alpha grows from 50 at 0.7 to 164 at 1.0; 0.85 gives 50 + 57 = 107.
                            SolidBrush b = new SolidBrush(Color.FromArgb((int)(50 + 114 * (values[i] - 0.7f) / 0.3f), SFColors.Orange));
                            g.FillPolygon(b, m_hexagons[0][(m_activeHexagons[i].Y) * 13 + m_activeHexagons[i].X]);
                            b.Dispose();
                        }
                    }
                }
            }
        } //DrawHexagons

        #endregion Drawing functions
    }
}
