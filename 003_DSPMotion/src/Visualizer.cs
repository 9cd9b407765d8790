/*
 * Turns a live stereo sample stream into animated pictures of its waveform or spectrum, drawn into
 * a fixed 382×104 area of a larger surface. Tick is fed one sample pair at a time. It mixes the
 * pair to mono and advances either the oscilloscope or the spectrum analyzer, depending on the
 * current VisualizationType. Now and then it asks the main form to redraw through Invoke. Draw
 * renders into a fresh offscreen bitmap: it paints the background, runs the one routine that
 * matches the type, then copies the bitmap to the caller's Graphics at a fixed position. SetSound
 * recolours everything; StartAfterSoundPlayingAnimation followed by repeated
 * UpdateAfterSoundPlayingAnimation calls fades the buffers out, and Reset zeroes them.
 */
namespace DSP_Motion
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using GameSynth.DSP;
    using System.Windows.Forms;

    /// <summary>
    /// Tick writes m_waveformData or m_spectrumData and Draw reads them, so both work on the same
    /// arrays with no copy between them. The shape grids (diamonds, hexagons) are built once in the
    /// constructor, while the active cells and circles are rebuilt on every Draw from a seed
    /// derived from the sound name.
    /// </summary>
    public class Visualizer
    {
        /// <summary>
        /// Indexes the four entries of Polygon. DrawDiamonds and DrawHexagons also cast these
        /// values to plain integers 0, 1 and 2 to pick a scale list, so the enum order matters
        /// beyond the corners.
        /// </summary>
        private enum Corner
        {
            TopLeft,
            TopRight,
            BottomRight,
            BottomLeft
        }

        /// <summary>
        /// The value chooses two things: which analyzer Tick advances (the four Waveform* members
        /// use the oscilloscope, the rest use the spectrum analyzer) and which routine Draw runs.
        /// None advances neither, and Draw then paints only the background.
        /// </summary>
        public enum VisualizationType
        {
            None,
            Waveform,
            WaveformEllipses,
            WaveformPlanes,
            WaveformTriangles,
            SpectralBars,
            SpectralLines,
            SpectralTriangles,
            Spectrum,
            Harmonics,
            Diamonds,
            Hexagons,
            Circles
        }

        /// <summary>
        /// Immutable description of one circle built by InitCircles. Size is the full diameter,
        /// used as the side of the bounding square in DrawCircles.
        /// </summary>
        private class Shape
        {
            public readonly PointF Center;
            public readonly float Size;
            public readonly ShapeType Type;

            public Shape(PointF center, float size, ShapeType type)
            {
                this.Center = center;
                this.Size = size;
                this.Type = type;
            }

            public enum ShapeType
            {
                Circle,
                Triangle,
                Square
            }
        }

        //
        // Fields
        //
        private const float NUMBER_OF_FRAMES = 20f;
        /// <summary>
        /// The offscreen bitmap is WIDTH×HEIGHT pixels, and both analyzer buffers hold WIDTH
        /// values, so DrawSpectrum can place one buffer entry per horizontal pixel.
        /// </summary>
        private const int WIDTH = 382;
        private const int HEIGHT = 104;
        /// <summary>
        /// Top-left corner on the caller's Graphics where the finished bitmap is copied; the
        /// Rectangle property reports the same area.
        /// </summary>
        private const int POSX = 1010;
        private const int POSY = 585;

        // Waveform values
        private VisualizationType m_type = VisualizationType.WaveformEllipses;
        /// <summary>
        /// Set only by SetSound; until then it holds the default Color value, and Draw and
        /// DrawEmpty fill with that.
        /// </summary>
        private Color m_colBackground;
        /// <summary>
        /// Starting colours, replaced by SetSound with values derived from the sound's colour.
        /// </summary>
        private Color m_colGradient1 = Color.FromArgb(206, 170, 119);
        private Color m_colGradient2 = Color.FromArgb(109, 93, 71);
        private Color m_colPlain = Color.FromArgb(208, 184, 141);
        /// <summary>
        /// Both gradients run from the top edge to the bottom edge of the drawing area. A brush
        /// keeps the colours it was created with, so every colour change must rebuild it.
        /// </summary>
        private LinearGradientBrush m_gradientBrush;
        private LinearGradientBrush m_transparentGradientBrush;
        private Pen m_gradientPen;
        private RealTimeOscilloscope m_oscilloscope;
        private float[] m_waveformData;
        private float[] m_waveformAnimationData;
        /// <summary>
        /// Upper bound on m_waveformHistory, which DrawWaveformTest keeps newest-first.
        /// </summary>
        private uint m_waveformHistorySize = 10;
        private List<float[]> m_waveformHistory;

        // Spectrum values
        private RealTimeSpectrumAnalyzer m_spectrumAnalyzer;
        private float[] m_spectrumData;
        /// <summary>
        /// Per-bin amount subtracted on each UpdateAfterSoundPlayingAnimation call; null until
        /// StartAfterSoundPlayingAnimation runs.
        /// </summary>
        private float[] m_spectrumAnimationData;

        // Planes
        private int m_numHexagonsColumns = 13;
        private int m_numHexagonsRows = 4;

        /// <summary>
        /// Three lists, one per ring scale. Each list holds rows×columns hexagons in row-major
        /// order, so cell (col,row) sits at row×13+col.
        /// </summary>
        private List<PointF[]>[] m_hexagons;
        /// <summary>
        /// Grid cells as (column,row) points chosen by SelectActiveObjects and sorted by column;
        /// null until the first Hexagons draw.
        /// </summary>
        private List<Point> m_activeHexagons;

        private int m_numDiamondsRows = 8;
        private int m_numDiamondsColumns = 18;

        /// <summary>
        /// Array of three lists, of which InitDiamonds fills only element 0, in row-major order
        /// with 18 per row.
        /// </summary>
        private List<PointF[]>[] m_diamonds;
        private List<Point> m_activeDiamonds;

        // Harmonics
        private int m_harmonicsOffset;
        private int m_harmonicsInc = 2;

        // Circles
        private List<Shape> m_shapes;

        /// <summary>
        /// Counts Tick calls since the last redraw request; only the redraw branch in Tick and
        /// Reset set it back to zero.
        /// </summary>
        private uint m_index;
        /// <summary>
        /// Tick sets this to true and Reset clears it; callers can also read or set it through
        /// IsStopping.
        /// </summary>
        private bool m_bIsStopping = false;

        public static Bitmap PreviousBitmap = null;

        //
        // Constructors
        //
        public Visualizer()
        {
            // Both analyzers and their output arrays are sized to WIDTH, which keeps the buffers
            // matched to the 382-pixel bitmap.
            m_oscilloscope = new RealTimeOscilloscope(WIDTH);
            m_spectrumAnalyzer = new RealTimeSpectrumAnalyzer(WIDTH);
            m_waveformData = new float[WIDTH];
            m_spectrumData = new float[WIDTH];

            // Polygon is static and its initializer runs before any instance constructor, so the
            // corners are available here. The gradient runs vertically from (0,0) to (0,104).
            m_gradientBrush = new LinearGradientBrush(new Point((int)Polygon[(int)Corner.TopLeft].X, (int)Polygon[(int)Corner.TopLeft].Y), Polygon[(int)Corner.BottomLeft], m_colGradient1, m_colGradient2);
            // Same gradient at alpha 80 of 255, about 31% opacity, used for fills drawn over an
            // outline.
            m_transparentGradientBrush = new LinearGradientBrush(new Point((int)Polygon[(int)Corner.TopLeft].X, (int)Polygon[(int)Corner.TopLeft].Y), Polygon[(int)Corner.BottomLeft], Color.FromArgb(80, m_colGradient1), Color.FromArgb(80, m_colGradient2));
            m_gradientPen = new Pen(m_gradientBrush);

            // Grid geometry depends only on the row and column counts, so it is built once here
            // and reused by every draw.
            InitHexagons();
            InitDiamonds();

            m_harmonicsOffset = 0;

            m_waveformHistory = new List<float[]>();
            // The saved setting overrides the field initializer's WaveformEllipses.
            m_type = Globals.Settings.Visualizer;
        }

        //
        // Destructors
        //
        ~Visualizer()
        {
            // Releases the GDI+ objects that SetSound may also have replaced; the finalizer
            // disposes whichever instances are current.
            m_gradientPen.Dispose();
            m_gradientBrush.Dispose();
            m_transparentGradientBrush.Dispose();
        }

        /// <summary>
        /// Used to change the color scheme based on the given sound
        /// </summary>
        public void SetSound(string sound)
        {
            this.m_colPlain = MOColors.Sounds[sound];
            // The gradient ends are the sound colour darkened by 15 and 30 per channel.
            // Color.FromArgb throws ArgumentException for components outside 0–255, so every
            // channel of the sound colour must be at least 30 for these two lines.
            this.m_colGradient1 = System.Drawing.Color.FromArgb(MOColors.Sounds[sound].R - 15, MOColors.Sounds[sound].G - 15, MOColors.Sounds[sound].B - 15);
            this.m_colGradient2 = System.Drawing.Color.FromArgb(MOColors.Sounds[sound].R - 30, MOColors.Sounds[sound].G - 30, MOColors.Sounds[sound].B - 30);

            var x = (System.Drawing.Color.FromArgb(40, 43, 53));
            // Blends the fixed dark base (40,43,53) 50/255 ≈ 19.6% of the way toward the sound
            // colour. For a red channel of 240: 40 + (240−40)×0.196 = 79.2, truncated to 79.
            var y = 50 / 255f;
            var target_r = (int)(x.R + (MOColors.Sounds[sound].R - x.R) * y);
            var target_g = (int)(x.G + (MOColors.Sounds[sound].G - x.G) * y);
            var target_b = (int)(x.B + (MOColors.Sounds[sound].B - x.B) * y);

            this.m_colBackground = System.Drawing.Color.FromArgb(target_r, target_g, target_b);

            // The old brushes and pen hold the previous colours, so they are released before being
            // rebuilt. The pen is rebuilt last because it is created from the new gradient brush.
            m_gradientPen.Dispose();
            m_gradientBrush.Dispose();
            m_transparentGradientBrush.Dispose();

            this.m_gradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Point((int)Polygon[(int)Visualizer.Corner.TopLeft].X, (int)Polygon[(int)Visualizer.Corner.TopLeft].Y), Polygon[(int)Visualizer.Corner.BottomLeft], this.m_colGradient1, this.m_colGradient2);
            this.m_transparentGradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Point((int)Polygon[(int)Visualizer.Corner.TopLeft].X, (int)Polygon[(int)Visualizer.Corner.TopLeft].Y), Polygon[(int)Visualizer.Corner.BottomLeft], System.Drawing.Color.FromArgb(80, this.m_colGradient1), System.Drawing.Color.FromArgb(80, this.m_colGradient2));
            this.m_gradientPen = new System.Drawing.Pen(this.m_gradientBrush);
        }

        //
        // Public methods
        //
        public void Tick(float left, float right)
        {
            // Marks the visualizer as active as soon as samples arrive; Reset is the only place in
            // the class that sets this back to false.
            m_bIsStopping = true;
            m_index++;

            // Mono mix: each analyzer works on the average of the two channels.
            float sample = (left + right) / 2f;

            bool bDataUpdated = false;
            // Only the analyzer for the current type advances. After a type switch, the other
            // buffer keeps its last contents until that type is chosen again.
            if (m_type == VisualizationType.Waveform ||
                m_type == VisualizationType.WaveformEllipses ||
                m_type == VisualizationType.WaveformPlanes ||
                m_type == VisualizationType.WaveformTriangles)
            {
                bDataUpdated = m_oscilloscope.Tick(sample, ref m_waveformData);
            }
            else if (m_type == VisualizationType.Spectrum ||
                     m_type == VisualizationType.SpectralBars ||
                     m_type == VisualizationType.SpectralLines ||
                     m_type == VisualizationType.Harmonics ||
                     m_type == VisualizationType.SpectralTriangles ||
                     m_type == VisualizationType.Diamonds ||
                     m_type == VisualizationType.Hexagons ||
                     m_type == VisualizationType.Circles)
            {
                bDataUpdated = m_spectrumAnalyzer.Tick(sample, ref m_spectrumData);
            }

            // A redraw needs fresh analyzer output and more than 4000 ticks since the last
            // request. The counter resets only when a request is sent, so between analyzer updates
            // it keeps climbing. Control.Invoke runs the delegate on the form's UI thread and
            // blocks the calling thread until it returns.
            if (bDataUpdated && Globals.MainForm != null && m_index > 4000)
            {
                m_index = 0;
                Globals.MainForm.Invoke(new MethodInvoker(() => { Globals.MainForm.DrawVisualizer(); }));
            }
        }

        public void Reset()
        {
            // Returns everything to its idle state: counters, both analyzers, both data buffers,
            // the history and the harmonic phase.
            m_index = 0;
            m_bIsStopping = false;

            m_oscilloscope.Reset();
            m_spectrumAnalyzer.Reset();

            if (m_waveformData != null)
            {
                for (int i = 0; i < m_waveformData.Length; i++)
                {
                    m_waveformData[i] = 0;
                }
            }
            // Clearing the history stops ghost frames of the previous sound from being drawn
            // behind the next one.
            m_waveformHistory.Clear();

            if (m_spectrumData != null)
            {
                for (int i = 0; i < m_spectrumData.Length; i++)
                {
                    m_spectrumData[i] = 0;
                }
            }
            m_harmonicsOffset = 0;
            // Restores the scroll speed that StartAfterSoundPlayingAnimation set to zero.
            m_harmonicsInc = 2;
        }

        /// <summary>
        /// Start the animation that takes place when playing a sound
        /// </summary>
        public void StartAfterSoundPlayingAnimation()
        {
            // New arrays each time, holding 1/20 of each current value. A spectrum bin of 0.8 gets
            // a step of 0.04 and reaches zero after 20 updates.
            m_waveformAnimationData = new float[m_waveformData.Length];
            m_spectrumAnimationData = new float[m_spectrumData.Length];

            int nLength = Math.Max(m_waveformData.Length, m_spectrumData.Length);
            for (int i = 0; i < nLength; i++)
            {
                if (i < m_waveformData.Length)
                    m_waveformAnimationData[i] = m_waveformData[i] / NUMBER_OF_FRAMES;

                if (i < m_spectrumData.Length)
                    m_spectrumAnimationData[i] = m_spectrumData[i] / NUMBER_OF_FRAMES;
            }
            // Freezes the harmonic waves in place while they fade.
            m_harmonicsInc = 0;
        }

        /// <summary>
        /// Update the data (waveform/spectrum) and returns true if the animation is finished
        /// </summary>
        public bool UpdateAfterSoundPlayingAnimation()
        {
            // Starts as finished and becomes false if any value is still visible. For None,
            // neither branch runs and the method reports the end at once.
            bool bEnd = true;
            if (m_type == VisualizationType.Waveform ||
                m_type == VisualizationType.WaveformEllipses ||
                m_type == VisualizationType.WaveformPlanes ||
                m_type == VisualizationType.WaveformTriangles)
            {
                for (int i = 0; i < m_waveformData.Length; i++)
                {
                    // The waveform decays geometrically, not by the stored step: a peak of 1.0
                    // needs 44 calls to reach 0.01, because 0.9^43 ≈ 0.0108 and 0.9^44 ≈ 0.0097.
                    m_waveformData[i] *= 0.9F;
                    if (Math.Abs(m_waveformData[i]) > 0.01F)
                    {
                        bEnd = false;
                    }
                }
            }
            else if (m_type == VisualizationType.Spectrum ||
                     m_type == VisualizationType.SpectralBars ||
                     m_type == VisualizationType.SpectralLines ||
                     m_type == VisualizationType.Harmonics ||
                     m_type == VisualizationType.SpectralTriangles ||
                     m_type == VisualizationType.Diamonds ||
                     m_type == VisualizationType.Hexagons ||
                     m_type == VisualizationType.Circles)
            {
                for (int i = 0; i < m_spectrumData.Length; i++)
                {
                    // Reads m_spectrumAnimationData, so StartAfterSoundPlayingAnimation must have
                    // run first with a buffer of the same length. The fade counts as finished once
                    // no bin is still positive; bins that were already zero never hold it back.
                    m_spectrumData[i] -= m_spectrumAnimationData[i];
                    if (m_spectrumData[i] > 0)
                    {
                        bEnd = false;
                    }
                }
            }
            return bEnd;
        }

        public void DrawEmpty(Graphics g)
        {
            // Bitmap size comes from the Polygon corners: 382 by 104.
            Bitmap bm = new Bitmap((int)(Polygon[(int)Corner.BottomRight].X - Polygon[(int)Corner.TopLeft].X), (int)(Polygon[(int)Corner.BottomRight].Y - Polygon[(int)Corner.TopLeft].Y));
            Graphics _g = Graphics.FromImage(bm);

            // Only an axis-aligned rectangle is drawn, so anti-aliasing is turned off here.
            _g.SmoothingMode = SmoothingMode.None;

            // Clean drawing area
            SolidBrush backgroundBrush = new SolidBrush(m_colBackground);
            _g.FillRectangle(backgroundBrush, 0, 0, (Polygon[(int)Corner.BottomRight].X - Polygon[(int)Corner.TopLeft].X), (Polygon[(int)Corner.BottomRight].Y - Polygon[(int)Corner.TopLeft].Y));

            // The bitmap is copied at the fixed screen position and then released together with
            // its Graphics.
            g.DrawImage(bm, POSX, POSY, bm.Width, bm.Height);
            bm.Dispose(); _g.Dispose();
        }

        /// <summary>
        /// Corners in bitmap-local coordinates, in the order of the Corner enum. Every routine
        /// offsets from these rather than from POSX/POSY, because drawing happens on the offscreen
        /// bitmap.
        /// </summary>
        private static PointF[] Polygon = new PointF[]
        {
            new PointF(0,       0),          // Top left corner
            new PointF(WIDTH,   0),          // Top right corner
            new PointF(WIDTH,   HEIGHT),     // Bottom right corner
            new PointF(0,       HEIGHT),     // Bottom left corner
        };

        /// <summary>
        /// Static initializers run in textual order, so these three fields must stay below Polygon.
        /// With the current corners, m_height is 104, m_slide is 0 and m_halfHeight is 52.
        /// </summary>
        private static float m_height = (Polygon[(int)Corner.BottomLeft].Y - Polygon[(int)Corner.TopLeft].Y);
        private static float m_slide = (Polygon[(int)Corner.BottomLeft].X - Polygon[(int)Corner.TopLeft].X);

        private static float m_halfHeight = m_height / 2;

        public VisualizationType Type
        {
            get
            {
                return m_type;
            }
            set
            {
                m_type = value;
            }
        }

        public bool IsStopping
        {
            get
            {
                return m_bIsStopping;
            }
            set
            {
                m_bIsStopping = value;
            }
        }

        /// <summary>
        /// The on-screen area covered by each Draw, usable for invalidating just that region.
        /// </summary>
        public Rectangle Rectangle
        {
            get
            {
                return new Rectangle(POSX, POSY, WIDTH, HEIGHT);
            }
        }

        /// <summary>
        /// Builds a new bitmap on every call and disposes it at the end. soundName is used only by
        /// the Diamonds, Hexagons and Circles modes.
        /// </summary>
        public void Draw(Graphics g, string soundName)
        {
            Bitmap bm = new Bitmap((int)(Polygon[(int)Corner.BottomRight].X - Polygon[(int)Corner.TopLeft].X), (int)(Polygon[(int)Corner.BottomRight].Y - Polygon[(int)Corner.TopLeft].Y));
            Graphics _g = Graphics.FromImage(bm);

            _g.SmoothingMode = SmoothingMode.HighQuality;

            // Clean drawing area
            SolidBrush backgroundBrush = new SolidBrush(m_colBackground);
            _g.FillRectangle(backgroundBrush, 0, 0, (Polygon[(int)Corner.BottomRight].X - Polygon[(int)Corner.TopLeft].X), (Polygon[(int)Corner.BottomRight].Y - Polygon[(int)Corner.TopLeft].Y));

            // The first three checks are separate if statements and the rest form one else-if
            // chain, but every type matches at most one branch, so exactly one routine runs. None
            // draws only the background.
            if (m_type == VisualizationType.Waveform)
            {
                DrawWaveform(_g);
            }

            if (m_type == VisualizationType.WaveformEllipses)
            {
                DrawWaveformEllipses(_g);
            }

            if (m_type == VisualizationType.WaveformPlanes)
            {
                DrawWaveformPlanes(_g);
            }

            if (m_type == VisualizationType.WaveformTriangles)
            {
                DrawWaveformTriangles(_g);
            }

            else if (m_type == VisualizationType.SpectralBars)
            {
                DrawSpectralBars(_g);
            }

            else if (m_type == VisualizationType.SpectralLines)
            {
                DrawSpectralLines(_g);
            }
            else if (m_type == VisualizationType.SpectralTriangles)
            {
                DrawSpectralTriangles(_g);
            }
            else if (m_type == VisualizationType.Spectrum)
            {
                DrawSpectrum(_g);
            }
            else if (m_type == VisualizationType.Harmonics)
            {
                DrawHarmonics(_g);
            }
            else if (m_type == VisualizationType.Diamonds)
            {
                // 40% of the 8×18 grid: (int)(0.4×144) = (int)57.6 = 57 active diamonds.
                SelectActiveObjects(soundName, m_numDiamondsRows, m_numDiamondsColumns, (int)(0.4f * m_numDiamondsRows * m_numDiamondsColumns), ref m_activeDiamonds);
                DrawDiamonds(_g);
            }
            else if (m_type == VisualizationType.Hexagons)
            {
                // 17 of the 52 hexagon cells are active.
                SelectActiveObjects(soundName, m_numHexagonsRows, m_numHexagonsColumns, 17, ref m_activeHexagons);
                DrawHexagons(_g);
            }
            else if (m_type == VisualizationType.Circles)
            {
                // The circle layout is rebuilt every frame, but the seed comes from the sound
                // name, so the positions stay the same from frame to frame.
                InitCircles(soundName);
                DrawCircles(_g);
            }

            g.DrawImage(bm, POSX, POSY, bm.Width, bm.Height);
            bm.Dispose(); _g.Dispose();
        }

        //
        // Private methods
        //
        private void DrawWaveformTest(Graphics g)
        {
            // Draws a stack of up to ten fading peak outlines, newest in front, each older one
            // shifted up and to the left.
            if (m_waveformData != null)
            {
                g.SmoothingMode = SmoothingMode.HighQuality;

                uint resolution = 80;
                // 382 samples across 80 columns gives 4.775 samples per column; the loop keeps
                // each column's largest absolute sample.
                Single frameSize = m_waveformData.Length / (Single)resolution;

                float[] frameData = new float[resolution];
                for (int i = 0; i < m_waveformData.Length; i++)
                {
                    int index = (int)(i / frameSize);

                    if (frameData[index] < Math.Abs(m_waveformData[i]))
                    {
                        frameData[index] = Math.Abs(m_waveformData[i]);
                    }
                }

                // Add to the queue the new waveform of this frame
                float[] position = new float[resolution];
                for (int i = 0; i < resolution; i++)
                {
                    float peak = Math.Min(1.0f, Math.Max(-1.0f, frameData[i]));
                    // Maps a peak to a y value: a peak of 0 gives 52×2 = 104 (the bottom edge),
                    // and a peak of 1 gives 52 (the middle).
                    position[i] = 52 * (2 - peak);
                }

                // The newest frame goes to index 0. Once there are more than ten entries, the one
                // at index 10 (the oldest) is dropped.
                m_waveformHistory.Insert(0, position);
                if (m_waveformHistory.Count > m_waveformHistorySize)
                {
                    m_waveformHistory.RemoveAt((int)m_waveformHistorySize);
                }

                // Draw all the candidate frames
                for (int j = 0; j < m_waveformHistory.Count; j++)
                {
                    float[] data = m_waveformHistory[j];

                    // Alpha falls by 20 per step back: 240 for the newest frame, down to 60 for j
                    // = 9.
                    Color color = Color.FromArgb(240 - j * 20, m_colPlain);

                    // Draw
                    List<PointF> points = new List<PointF>();
                    for (uint i = 0; i < resolution; i++)
                    {
                        // Each older frame shifts 40 pixels left and 10 pixels up, giving a
                        // receding trail.
                        var x = Polygon[(int)Corner.TopLeft].X + i * frameSize - j * 40;
                        var y = (int)data[i] - j * 10;

                        points.Add(new PointF(x, y));
                    }

                    g.DrawLines(new Pen(color, 1.0f), points.ToArray());
                }

            }
        }

        /// <summary>
        /// Draws a symmetric envelope: the peak of each of 100 columns is mirrored above and below
        /// the centre line, and the shape is outlined and filled as one polygon.
        /// </summary>
        private void DrawWaveform(Graphics g)
        {
            if (m_waveformData != null)
            {
                g.SmoothingMode = SmoothingMode.HighQuality;

                uint resolution = 100;
                // 382/100 = 3.82 samples per column; the last sample, 381, lands in column 99, so
                // the index stays in range.
                Single stepLeft = m_waveformData.Length / (Single)resolution;

                float[] maxPower = new float[resolution];
                for (int i = 0; i < m_waveformData.Length; i++)
                {
                    int index = (int)(i / stepLeft);

                    if (maxPower[index] < Math.Abs(m_waveformData[i]))
                    {
                        maxPower[index] = Math.Abs(m_waveformData[i]);
                    }
                }

                // Draw
                PointF[] points = new PointF[resolution * 2];
                for (int i = 0; i < resolution; i++)
                {
                    // The peaks are absolute values, so only the upper clamp to 1 can take effect.
                    float val = Math.Min(1.0f, Math.Max(-1.0f, maxPower[i]));

                    PointF pt;

                    pt = PointF.Empty;
                    pt.X = Polygon[(int)Corner.TopLeft].X + i * stepLeft;
                    // A peak of 0.5 gives y = 52×1.5 = 78 for this point and 52×0.5 = 26 for its
                    // mirror.
                    pt.Y = Polygon[(int)Corner.TopLeft].Y + m_halfHeight * (1 + val);
                    points[i] = pt;

                    pt = PointF.Empty;
                    pt.X = Polygon[(int)Corner.TopLeft].X + i * stepLeft;
                    pt.Y = Polygon[(int)Corner.TopLeft].Y + m_halfHeight * (1 - val);
                    // The mirrored points are stored in reverse order from the end of the array.
                    // The polygon therefore runs left to right along one edge and back along the
                    // other, instead of zig-zagging.
                    points[2 * resolution - i - 1] = pt;
                }

                g.DrawPolygon(m_gradientPen, points.ToArray());
                g.FillPolygon(m_transparentGradientBrush, points.ToArray());
            }
        }

        /// <summary>
        /// Draws 20 thin lines over the same 50-column peak profile, each nudged by a different
        /// phase, so together they look like a twisted ribbon.
        /// </summary>
        private void DrawWaveformRibbon(Graphics g)
        {
            if (m_waveformData != null)
            {
                g.SmoothingMode = SmoothingMode.HighQuality;

                uint resolution = 50;
                Single framesize = m_waveformData.Length / (Single)resolution;

                float[] maxPower = new float[resolution];
                for (int i = 0; i < m_waveformData.Length; i++)
                {
                    int index = (int)(i / framesize);

                    if (maxPower[index] < Math.Abs(m_waveformData[i]))
                    {
                        maxPower[index] = Math.Abs(m_waveformData[i]);
                    }
                }

                int nWaves = 20;
                float amplitude = 20;
                for (uint waveIndex = 0; waveIndex < nWaves; waveIndex++)
                {
                    // The phases are evenly spread around a full turn: 2π×k/20 for wave k.
                    float phase = waveIndex * 2 * 3.1415927F / nWaves;
                    PointF[] points = new PointF[resolution];
                    for (int i = 0; i < resolution; i++)
                    {
                        float x = i;
                        float offset = 0.2f;
                        // The fourth root lifts small peaks: a peak of 0.0625 gives an offset of
                        // 0.2×0.5 = 0.1.
                        offset *= (float)Math.Pow(maxPower[i], 0.25f);

                        // The sine term moves points sideways in column units, and the cosine term
                        // moves them vertically in peak units.
                        float newX = x + amplitude * offset * (float)Math.Sin(phase);
                        float newY = offset * (float)Math.Cos(phase);
                        newY += (float)Math.Min(1.0f, Math.Max(-1.0f, maxPower[i]));

                        PointF pt = PointF.Empty;
                        // Column units are scaled by 7.64 pixels (382/50), and the whole ribbon is
                        // shifted right by 20 pixels.
                        pt.X = Polygon[(int)Corner.TopLeft].X + newX * framesize + amplitude;
                        pt.Y = Polygon[(int)Corner.TopLeft].Y + m_halfHeight * (1 - newY);
                        points[i] = pt;
                    }

                    // Opacity rises from 50 for wave 0 to 50 + 170×19/20 = 211 for wave 19, so
                    // later waves are drawn more solid on top.
                    float alpha = 50 + 170 * waveIndex / (float)nWaves;
                    LinearGradientBrush transparentGradientBrush = new LinearGradientBrush(new Point((int)Polygon[(int)Corner.TopLeft].X, (int)Polygon[(int)Corner.TopLeft].Y), Polygon[(int)Corner.BottomLeft], Color.FromArgb((int)alpha, m_colGradient1), Color.FromArgb((int)alpha, m_colGradient2));
                    Pen brush = new Pen(transparentGradientBrush);
                    // In silent stretches the offset and peak are both 0, so points lie exactly on
                    // y = 52. Segments with both ends there are skipped, which hides a flat line.
                    float threshold = Polygon[(int)Corner.TopLeft].Y + m_halfHeight;
                    for (int i = 0; i < points.Length - 1; i++)
                    {
                        if (points[i].Y == threshold && points[i + 1].Y == threshold)
                            continue;
                        g.DrawLine(brush, points[i], points[i + 1]);
                    }

                    transparentGradientBrush.Dispose();
                    brush.Dispose();
                }
            }
        }

        /// <summary>
        /// Draws one ellipse for each of 50 peak bins, tall and wide in proportion to the peak and
        /// centred on the middle line.
        /// </summary>
        private void DrawWaveformEllipses(Graphics g)
        {
            if (m_waveformData != null)
            {
                g.SmoothingMode = SmoothingMode.HighQuality;

                // ceil(382/50) = 8 samples per bin. The last sample falls in bin 47, so bins 48
                // and 49 stay zero and the threshold below skips them.
                uint resolution = ((uint)Math.Ceiling(m_waveformData.Length / 50.0));
                float[] maxPower = new float[50];
                for (int i = 0; i < m_waveformData.Length; i++)
                {
                    int index = (int)(i / resolution);

                    if (maxPower[index] < Math.Abs(m_waveformData[i]))
                    {
                        maxPower[index] = Math.Abs(m_waveformData[i]);
                    }
                }

                for (int i = 0; i < 50; i++)
                {
                    if (maxPower[i] > 0.01f)
                    {
                        RectangleF rect = new RectangleF();
                        rect.X = Polygon[(int)Corner.TopLeft].X + i * resolution;
                        // The top is placed half the height above the centre, so every ellipse is
                        // vertically centred on y = 52.
                        rect.Y = Polygon[(int)Corner.TopLeft].Y + m_halfHeight * (1 - maxPower[i]);
                        // The width is 40×peak pixels against an 8-pixel step, so loud neighbours
                        // overlap. A peak of 0.5 gives a 20×52 ellipse at x = 8i, y = 26.
                        rect.Width = resolution * 5 * maxPower[i];
                        rect.Height = maxPower[i] * m_height;

                        g.DrawEllipse(m_gradientPen, rect);
                        g.FillEllipse(new SolidBrush(Color.FromArgb(127, m_colPlain)), rect);
                    }
                }
            }
        }

        /// <summary>
        /// Draws skewed quadrilaterals, one per 30 peak bins, whose left edge is shifted down
        /// relative to the right edge so each looks like a tilted plane.
        /// </summary>
        private void DrawWaveformPlanes(Graphics g)
        {
            if (m_waveformData != null)
            {
                g.SmoothingMode = SmoothingMode.HighQuality;

                // ceil(382/30) = 13 samples per bin; sample 381 falls in bin 29, the last one.
                uint resolution = ((uint)Math.Ceiling(m_waveformData.Length / 30.0));

                float[] maxPower = new float[30];
                for (int i = 0; i < m_waveformData.Length; i++)
                {
                    int index = (int)(i / resolution);

                    if (maxPower[index] < Math.Abs(m_waveformData[i]))
                    {
                        maxPower[index] = Math.Abs(m_waveformData[i]);
                    }
                }

                float factor = 0.3f;
                for (int i = 0; i < 30; i++)
                {
                    if (maxPower[i] > 0.01f)
                    {
                        RectangleF rect = new RectangleF();
                        rect.X = Polygon[(int)Corner.TopLeft].X + i * resolution;
                        rect.Y = Polygon[(int)Corner.TopLeft].Y + m_halfHeight * (1 - maxPower[i]);
                        rect.Width = resolution * 3 * maxPower[i];
                        rect.Height = maxPower[i] * m_height;

                        PointF[] points = new PointF[4];
                        // With factor 0.3, the left edge covers 30%–100% of the box height and the
                        // right edge covers 0%–70%. The shape keeps the full height but leans
                        // upward to the right.
                        points[0] = new PointF(rect.X, rect.Y + rect.Height * factor);
                        points[1] = new PointF(rect.X + rect.Width, rect.Y);
                        points[2] = new PointF(rect.X + rect.Width, rect.Y + rect.Height * (1 - factor));
                        points[3] = new PointF(rect.X, rect.Y + rect.Height);

                        g.DrawPolygon(m_gradientPen, points);
                        g.FillPolygon(new SolidBrush(Color.FromArgb(80, m_colPlain)), points);
                    }
                }
            }
        }

        /// <summary>
        /// Draws 15 peak bins twice as triangles: on the left half pointing left, and mirrored on
        /// the right half pointing right.
        /// </summary>
        private void DrawWaveformTriangles(Graphics g)
        {
            if (m_waveformData != null)
            {
                g.SmoothingMode = SmoothingMode.HighQuality;

                // ceil(382/15) = 26 samples per bin; sample 381 lands in bin 14.
                uint resolution = ((uint)Math.Ceiling(m_waveformData.Length / 15.0));

                float[] maxPower = new float[15];
                for (int i = 0; i < m_waveformData.Length; i++)
                {
                    int index = (int)(i / resolution);

                    if (maxPower[index] < Math.Abs(m_waveformData[i]))
                    {
                        maxPower[index] = Math.Abs(m_waveformData[i]);
                    }
                }

                for (int i = 0; i < 15; i++)
                {
                    if (maxPower[i] > 0.01f)
                    {
                        RectangleF rect = new RectangleF();
                        // i×26/2 is integer arithmetic and gives 13i, so the left-hand triangles
                        // step 13 pixels apart, from x = 0 to x = 182.
                        rect.X = Polygon[(int)Corner.TopLeft].X + i * resolution / 2;
                        rect.Y = Polygon[(int)Corner.TopLeft].Y + m_halfHeight * (1 - maxPower[i]);
                        // 26×0.5×3 = 39, so a triangle is 39×peak pixels wide, wider than the
                        // 13-pixel step when the peak is above one third.
                        rect.Width = resolution * 0.5f * 3 * maxPower[i];
                        rect.Height = maxPower[i] * m_height;

                        PointF[] points = new PointF[3];
                        points[0] = new PointF(rect.X, rect.Y + rect.Height * 0.5f);
                        points[1] = new PointF(rect.X + rect.Width, rect.Y);
                        points[2] = new PointF(rect.X + rect.Width, rect.Y + rect.Height);

                        g.DrawPolygon(m_gradientPen, points);
                        g.FillPolygon(m_transparentGradientBrush, points);

                        // The mirror starts at the centre (382×0.5 = 191) and counts down from bin
                        // 15, so bin i sits at 191 + 13×(15−i). Low bins end up at both outer
                        // edges and high bins near the middle.
                        rect.X = Polygon[(int)Corner.TopLeft].X + m_waveformData.Length * 0.5f + (15 - i) * resolution / 2;
                        rect.Y = Polygon[(int)Corner.TopLeft].Y + m_halfHeight * (1 - maxPower[i]);
                        rect.Width = resolution * 0.5f * 3 * maxPower[i];
                        rect.Height = maxPower[i] * m_height;

                        points[0] = new PointF(rect.X, rect.Y);
                        points[1] = new PointF(rect.X, rect.Y + rect.Height);
                        points[2] = new PointF(rect.X + rect.Width, rect.Y + rect.Height * 0.5f);
                        g.DrawPolygon(m_gradientPen, points);
                        g.FillPolygon(m_transparentGradientBrush, points);


                    }
                }
            }
        }

        /// <summary>
        /// Groups the spectrum into 22 bars that keep each group's maximum and grow upward from the
        /// bottom edge.
        /// </summary>
        private void DrawSpectralBars(Graphics g)
        {
            if (m_spectrumData != null)
            {
                uint nBars = 22;
                float[] aData = new float[nBars];
                for (int i = 0; i < m_spectrumData.Length; i++)
                {
                    // Scales the sample index to a bar index: i×22/382 stays below 22 for every i
                    // below 382.
                    int index = (int)(i * nBars / (float)(m_spectrumData.Length));

                    if (m_spectrumData[i] > aData[index])
                    {
                        aData[index] = m_spectrumData[i];
                    }
                }

                RectangleF[] rects = new RectangleF[nBars];
                // Length and bar count are integers, so the division truncates: 382/22 = 17 pixels
                // per bar. The 22 bars cover 374 pixels and leave 8 empty on the right.
                float width = m_spectrumData.Length / nBars;
                for (uint i = 0; i < nBars; i++)
                {
                    var height = m_height * Math.Max(0.0f, aData[i]);

                    var x = Polygon[(int)Corner.BottomLeft].X + i * width;
                    var y = Polygon[(int)Corner.BottomLeft].Y - height;

                    // One pixel less than the step, which leaves a 1-pixel gap between bars.
                    rects[i] = new RectangleF(x, y, (float)(width - 1.0f), height);
                }

                g.FillRectangles(this.m_gradientBrush, rects);
            }
        }

        /// <summary>
        /// Uses the same 22-bin grouping as DrawSpectralBars but draws thin solid columns 17/5 =
        /// 3.4 pixels wide, filled and outlined in the plain colour.
        /// </summary>
        private void DrawSpectralLines(Graphics g)
        {
            if (m_spectrumData != null)
            {
                uint nBars = 22;
                float[] aData = new float[nBars];
                for (int i = 0; i < m_spectrumData.Length; i++)
                {
                    int index = (int)(i * nBars / (float)(m_spectrumData.Length));

                    if (m_spectrumData[i] > aData[index])
                    {
                        aData[index] = m_spectrumData[i];
                    }
                }

                RectangleF[] rects = new RectangleF[nBars];
                float width = m_spectrumData.Length / nBars;
                for (uint i = 0; i < nBars; i++)
                {
                    var height = m_height * Math.Max(0.0f, aData[i]);

                    var x = Polygon[(int)Corner.TopLeft].X + i * width;
                    var y = Polygon[(int)Corner.BottomLeft].Y - height;

                    rects[i] = new RectangleF(x, y, (float)(width / 5.0f), height);
                }

                g.FillRectangles(new SolidBrush(m_colPlain), rects);
                g.DrawRectangles(new Pen(m_colPlain), rects);
            }
        }

        /// <summary>
        /// Draws eight sine waves across the full width, one per spectrum band. Band k completes
        /// k+1 cycles, and its amplitude follows that band's peak.
        /// </summary>
        private void DrawHarmonics(Graphics g)
        {
            if (m_spectrumData != null)
            {
                g.SmoothingMode = SmoothingMode.HighQuality;

                uint nCount = 8;
                float[] aData = new float[nCount];
                for (int i = 0; i < m_spectrumData.Length; i++)
                {
                    int index = (int)(i * nCount / (float)(m_spectrumData.Length));

                    if (m_spectrumData[i] > aData[index])
                    {
                        aData[index] = m_spectrumData[i];
                    }
                }

                // Waves are centred on y = 52, and a band peak of 1 makes a wave touch the top and
                // bottom edges.
                float centerY = m_height / 2;

                for (uint index = 0; index < nCount; index++)
                {
                    var data = centerY * Math.Max(0.0f, aData[index]);

                    // factor×x/WIDTH runs from 0 to 2π(k+1) across the width, so band index 1
                    // draws exactly two cycles.
                    var factor = (float)(2 * Math.PI * (index + 1));
                    Pen pen = new Pen(m_colPlain, 1);
                    List<PointF> points = new List<PointF>();
                    for (uint x = 0; x < WIDTH; x++)
                    {
                        points.Add(new PointF(x, centerY + (data * ((float)Math.Sin(m_harmonicsOffset + factor * x / WIDTH)))));
                    }

                    // Going back to the centre line at the right, then along it to the left, then
                    // to the first point closes the shape between the curve and the middle line so
                    // it can be filled.
                    points.Add(new PointF(WIDTH - 1, centerY));
                    points.Add(new PointF(0, centerY));
                    points.Add(points[0]);

                    g.DrawLines(pen, points.ToArray());

                    // The fill uses the darker gradient colour at alpha 120 of 255, so overlapping
                    // bands build up.
                    Color fillColor = Color.FromArgb(120, (int)m_colGradient2.R, (int)m_colGradient2.G, (int)m_colGradient2.B);
                    g.FillPolygon(new SolidBrush(fillColor), points.ToArray());

                    pen.Dispose();
                }

                // Advances the shared phase after all eight bands are drawn, so the waves scroll
                // as one group from frame to frame.
                m_harmonicsOffset += m_harmonicsInc;
            }
        }

        /// <summary>
        /// Draws one triangle per 22-bin group above 0.01, with its apex at the bin's height and
        /// its base along the bottom edge.
        /// </summary>
        private void DrawSpectralTriangles(Graphics g)
        {
            if (m_spectrumData != null)
            {
                uint nBars = 22;
                float[] aData = new float[nBars];
                for (int i = 0; i < m_spectrumData.Length; i++)
                {
                    int index = (int)(i * nBars / (float)(m_spectrumData.Length));

                    if (m_spectrumData[i] > aData[index])
                    {
                        aData[index] = m_spectrumData[i];
                    }
                }

                RectangleF[] rects = new RectangleF[nBars];
                float width = m_spectrumData.Length / nBars;
                for (uint i = 0; i < nBars; i++)
                {
                    if (aData[i] > 0.01f)
                    {
                        var height = m_height * Math.Max(0.0f, aData[i]);

                        RectangleF rect = new RectangleF();
                        rect.X = Polygon[(int)Corner.TopLeft].X + i * width;
                        rect.Y = Polygon[(int)Corner.BottomLeft].Y - height;
                        // A 51-pixel base (3×17) against a 17-pixel step, so each triangle
                        // overlaps its two neighbours on either side.
                        rect.Width = width * 3;
                        rect.Height = height - 2;

                        PointF[] points = new PointF[3];
                        points[0] = new PointF(rect.X + rect.Width * 0.5f, rect.Y);
                        points[1] = new PointF(rect.X, rect.Y + rect.Height);
                        points[2] = new PointF(rect.X + rect.Width, rect.Y + rect.Height);

                        // Only the two slanted sides are stroked; the base along the bottom edge
                        // is filled but not outlined.
                        g.DrawLine(m_gradientPen, points[0], points[1]);
                        g.DrawLine(m_gradientPen, points[0], points[2]);
                        g.FillPolygon(m_transparentGradientBrush, points);
                    }
                }
            }
        }

        /// <summary>
        /// Plots one point per spectrum entry, so the 382 entries map to 382 pixel columns, and
        /// fills the area under the curve.
        /// </summary>
        private void DrawSpectrum(Graphics g)
        {
            if (m_spectrumData != null)
            {
                PointF[] points = new PointF[m_spectrumData.Length];
                for (int i = 0; i < m_spectrumData.Length; i++)
                {
                    PointF pt = PointF.Empty;
                    // The y position is 104×(1−value): a value of 0 sits on the bottom edge and a
                    // value of 1 on the top.
                    var height = m_height * (1 - Math.Max(0.0f, m_spectrumData[i]));
                    // Shifts points sideways in proportion to their height by the left edge's
                    // horizontal lean. With the current Polygon that lean, m_slide, is 0, so there
                    // is no shift.
                    var slide = m_slide * height / m_height;

                    pt.X = Polygon[(int)Corner.TopLeft].X + i + slide;
                    pt.Y = Polygon[(int)Corner.TopLeft].Y + height;
                    points[i] = pt;
                }

                var final = points.ToList();
                // The bottom-left point is put first so the filled polygon closes down to the
                // baseline.
                final.Insert(0, new PointF(Polygon[(int)Corner.BottomLeft].X, Polygon[(int)Corner.TopLeft].Y + m_height));

                g.FillPolygon(m_gradientBrush, final.ToArray());

                float yCenter = Polygon[(int)Corner.BottomLeft].Y;

                // Segments whose two ends both lie on the bottom edge (zero magnitude) are
                // skipped, so silent ranges show no line.
                for (int i = 0; i < points.Length - 1; i++)
                {
                    if (points[i].Y == yCenter && points[i + 1].Y == yCenter)
                        continue;

                    g.DrawLine(new Pen(m_colPlain), points[i], points[i + 1]);
                }
            }
        }

        /// <summary>
        /// Builds an 8×18 staggered lattice of diamonds, 16 pixels wide and 20 tall, stored
        /// row-major in m_diamonds[0].
        /// </summary>
        private void InitDiamonds()
        {
            float x0 = Polygon[(int)Corner.TopLeft].X + 8;
            float y0 = Polygon[(int)Corner.TopLeft].Y;
            float diameter = 20;
            float step = 24;

            this.m_diamonds = new List<PointF[]>[3];
            this.m_diamonds[0] = new List<PointF[]>();

            for (int row = 0; row < m_numDiamondsRows; row++)
            {
                float offsetX = 0.0f;
                if (row % 2 != 0)
                {
                    // Odd rows move right by half a cell (10 pixels) so they sit between the
                    // diamonds of the rows above and below.
                    offsetX = (float)((diameter) * 0.5);
                }
                for (int col = 0; col < m_numDiamondsColumns; col++)
                {
                    PointF[] points = new PointF[4];
                    // For row r, the top vertex is at y = 12r and the bottom at 12r + 20. Rows are
                    // only 12 pixels apart, so the points of one row reach into the gaps of the
                    // next.
                    points[0] = new PointF(x0 + col * diameter + diameter * 0.5f + offsetX - 2, y0 + (float)(row * step * 0.5));                     // Top
                    points[1] = new PointF(x0 + col * diameter + diameter + offsetX - 4, y0    + (float)(row * step * 0.5 + step * 0.5 - 2));    // Right
                    points[2] = new PointF(x0 + col * diameter + diameter * 0.5f + offsetX - 2, y0 + (float)(row * step * 0.5 + step - 4));         // Bottom
                    points[3] = new PointF(x0 + col * (diameter) + offsetX, y0      + (float)(row * step * 0.5 + step * 0.5 - 2));    // Left

                    this.m_diamonds[0].Add(points);
                }
            }
        }

        private void InitHexagons()
        {
            // Builds every hexagon in the 4×13 grid at three scales, centred on the same points.
            // Each hexagon's vertices are rotated by 0.5 radian.
            float x0 = Polygon[(int)Corner.TopLeft].X + 35;
            float y0 = Polygon[(int)Corner.TopLeft].Y + 17;

            this.m_hexagons = new List<PointF[]>[3];
            for (int i = 0; i < 3; i++)
            {
                this.m_hexagons[i] = new List<PointF[]>();
            }

            float radio = 15;
            // Column spacing is 15√3 ≈ 25.98 pixels, and odd rows shift by half of that (≈12.99)
            // to interlock. Rows are 1.5×15 = 22.5 pixels apart.
            float step = (radio * (float)Math.Sqrt(3));

            for (int row = 0; row < m_numHexagonsRows; row++)
            {
                float offsetX = 0.0f;
                if (row % 2 != 0)
                {
                    offsetX = step / 2;
                }
                for (int col = 0; col < m_numHexagonsColumns; col++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        // Scales 1, 0.75 and 0.5 times 0.9 give radii of 13.5, 10.125 and 6.75
                        // pixels for lists 0, 1 and 2.
                        float factor = 1.0f - j * 0.25f;

                        PointF[] points = new PointF[6];
                        for (int i = 0; i < 6; i++)
                        {
                            points[i] = new PointF(x0 + radio * factor * 0.9f * (float)Math.Cos(0.5 + i * Math.PI / 3) + col * step + offsetX,
                                                   y0 + radio * factor * 0.9f * (float)Math.Sin(0.5 + i * Math.PI / 3) + row * (radio * 1.5f));
                        }

                        this.m_hexagons[j].Add(points);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces activeObjects with numActiveObjects distinct (column,row) cells chosen by a
        /// Random seeded from the sound name, so the same name gives the same cells on every frame
        /// within a run. soundName must not be null.
        /// </summary>
        private void SelectActiveObjects(string soundName, int numRows, int numCols, int numActiveObjects, ref List<Point> activeObjects)
        {
            activeObjects = new List<Point>();

            System.Random random = new Random(soundName.GetHashCode());
            Point pt = Point.Empty;

            for (uint i = 0; i < numActiveObjects; i++)
            {
                // Redraws until it finds an unused cell, so numActiveObjects must not exceed
                // numRows×numCols or the loop never ends; the current calls use 57 of 144 and 17
                // of 52.
                do
                {
                    pt = new Point(random.Next(numCols), random.Next(numRows));
                } while (activeObjects.Contains(pt));

                activeObjects.Add(pt);
            }

            // Sorting by column means the lowest spectrum groups light the leftmost active cells.
            // OrderBy is stable, so cells in the same column keep the order they were picked.
            activeObjects = activeObjects.OrderBy(p => p.X).ToList();
        }

        private void DrawDiamonds(Graphics g)
        {
            if (m_spectrumData != null)
            {
                int nActiveObjects = m_activeDiamonds.Count;
                float[] data = new float[nActiveObjects];

                // Only the first 75% of the spectrum is used: 382×0.75 = 286.5, so samples 0–285.
                float nNewSize = (m_spectrumData.Length * 0.75f);    // It removes the last quarter of the spectrum
                for (int i = 0; i < (int)nNewSize; i++)
                {
                    // Spreads the 286 samples over the active cells; with 57 diamonds that is
                    // about five samples per cell, each keeping its maximum.
                    int index = (int)(i * nActiveObjects / (float)(nNewSize));

                    if (m_spectrumData[i] > data[index])
                    {
                        data[index] = m_spectrumData[i];
                    }
                }

                for (UInt16 i = 0; i < nActiveObjects; i++)
                {
                    Point pt = m_activeDiamonds[i];
                    float shapeData = data[i];

                    // Row-major index into the diamond list, with pt.X as the column and pt.Y as
                    // the row.
                    int index = this.m_numDiamondsColumns * pt.Y + pt.X;

                    // Alpha is the level times 255. Color.FromArgb accepts only 0–255, so this
                    // relies on spectrum levels between 0 and 1.
                    int alpha = (int)(shapeData * 255);

                    var brush = new LinearGradientBrush(new Point((int)Polygon[(int)Corner.TopLeft].X, (int)Polygon[(int)Corner.TopLeft].Y), Polygon[(int)Corner.BottomLeft], Color.FromArgb(alpha, m_colGradient1), Color.FromArgb(alpha, m_colGradient2));

                    //// Outline
                    if (shapeData < 0.2f)
                    {
                        // Corner.TopLeft is 0, which picks m_diamonds[0], the only list
                        // InitDiamonds fills. Below 0.2 a diamond is a faint outline; up to 0.45 a
                        // gradient fill; up to 0.65 a plain outline; above that both.
                        g.DrawPolygon(new Pen(Color.FromArgb(alpha, this.m_colGradient1)), this.m_diamonds[(int)Visualizer.Corner.TopLeft][index]);
                    }

                    else if (shapeData < 0.45f)
                    {
                        g.FillPolygon(brush, this.m_diamonds[(int)Visualizer.Corner.TopLeft][index]);
                    }

                    //// Draw the shapes with the color effects

                    else if (shapeData < 0.65f)
                    {
                        g.DrawPolygon(new Pen(m_colPlain), this.m_diamonds[(int)Visualizer.Corner.TopLeft][index]);
                    }
                    else
                    {
                        g.DrawPolygon(new Pen(m_colPlain), this.m_diamonds[(int)Visualizer.Corner.TopLeft][index]);
                        g.FillPolygon(brush, this.m_diamonds[(int)Visualizer.Corner.TopLeft][index]);
                    }

                    brush.Dispose();
                }
            }
        }

        private void DrawHexagons(Graphics g)
        {
            if (m_spectrumData != null)
            {
                int nActiveObjects = m_activeHexagons.Count;
                float[] data = new float[nActiveObjects];

                // The same mapping as DrawDiamonds: samples 0–285 spread over the 17 active
                // hexagons, about 17 samples each.
                float nNewSize = (m_spectrumData.Length * 0.75f);    // It removes the last quarter of the spectrum
                for (int i = 0; i < (int)nNewSize; i++)
                {
                    int index = (int)(i * nActiveObjects / (float)(nNewSize));

                    if (m_spectrumData[i] > data[index])
                    {
                        data[index] = m_spectrumData[i];
                    }
                }

                for (int i = 0; i < m_activeHexagons.Count; i++)
                {
                    float shapeData = data[i];
                    // Levels below 0.06 draw nothing, which keeps the grid blank during quiet
                    // passages.
                    if (shapeData < 0.06f)
                    {
                        // Do not draw any hexagon
                    }
                    else if (shapeData < 0.12f)
                    {
                        // Alpha rises with the level: 164×0.06/0.1 ≈ 98 at the lower bound and
                        // about 195 just under 0.12.
                        Color outlineColor = Color.FromArgb((int)(164 * shapeData / 0.1f), this.m_colGradient2);
                        // Cell index is row×13 + column, where 13 must equal m_numHexagonsColumns
                        // as used by InitHexagons.
                        g.DrawPolygon(new Pen(outlineColor), this.m_hexagons[(int)Visualizer.Corner.TopLeft][m_activeHexagons[i].Y * 13 + m_activeHexagons[i].X]);
                    }
                    else if (shapeData < 0.2f)
                    {
                        g.DrawPolygon(new Pen(this.m_colGradient2), this.m_hexagons[(int)Visualizer.Corner.TopLeft][m_activeHexagons[i].Y * 13 + m_activeHexagons[i].X]);
                        // The Corner values serve as scale indexes here: TopLeft (0) is the
                        // full-size ring, TopRight (1) the 0.75 ring and BottomRight (2) the 0.5
                        // ring. This band draws the outer and inner rings.
                        g.DrawPolygon(new Pen(this.m_colGradient2), this.m_hexagons[(int)Visualizer.Corner.BottomRight][m_activeHexagons[i].Y * 13 + m_activeHexagons[i].X]);
                    }
                    else if (shapeData < 0.3f)
                    {
                        g.DrawPolygon(new Pen(this.m_colGradient2), this.m_hexagons[(int)Visualizer.Corner.TopLeft][m_activeHexagons[i].Y * 13 + m_activeHexagons[i].X]);
                        g.DrawPolygon(new Pen(this.m_colGradient2), this.m_hexagons[(int)Visualizer.Corner.TopRight][m_activeHexagons[i].Y * 13 + m_activeHexagons[i].X]);
                        g.DrawPolygon(new Pen(this.m_colGradient2), this.m_hexagons[(int)Visualizer.Corner.BottomRight][m_activeHexagons[i].Y * 13 + m_activeHexagons[i].X]);
                    }

                    else if (shapeData < 0.4f)
                    {
                        // A fill whose alpha is 30 + 134×level, for example 70 at 0.3 and about 83
                        // just under 0.4.
                        SolidBrush brush = new SolidBrush(Color.FromArgb((int)(30 + 134 * shapeData), this.m_colGradient1));
                        g.FillPolygon(brush, this.m_hexagons[(int)Visualizer.Corner.TopLeft][m_activeHexagons[i].Y * 13 + m_activeHexagons[i].X]);
                        brush.Dispose();
                    }

                    //// Draw the shapes with the color effects

                    else if (shapeData < 0.5f)
                    {
                        // From 0.4 up, the ring steps repeat in the plain colour: one ring, then
                        // two, then three, as the level passes 0.5 and 0.6.
                        g.DrawPolygon(new Pen(m_colPlain), this.m_hexagons[(int)Visualizer.Corner.TopLeft][m_activeHexagons[i].Y * 13 + m_activeHexagons[i].X]);
                    }
                    else if (shapeData < 0.6f)
                    {
                        g.DrawPolygon(new Pen(m_colPlain), this.m_hexagons[(int)Visualizer.Corner.TopLeft][m_activeHexagons[i].Y * 13 + m_activeHexagons[i].X]);
                        g.DrawPolygon(new Pen(m_colPlain), this.m_hexagons[(int)Visualizer.Corner.BottomRight][m_activeHexagons[i].Y * 13 + m_activeHexagons[i].X]);
                    }
                    else if (shapeData < 0.7f)
                    {
                        g.DrawPolygon(new Pen(m_colPlain), this.m_hexagons[(int)Visualizer.Corner.TopLeft][m_activeHexagons[i].Y * 13 + m_activeHexagons[i].X]);
                        g.DrawPolygon(new Pen(m_colPlain), this.m_hexagons[(int)Visualizer.Corner.TopRight][m_activeHexagons[i].Y * 13 + m_activeHexagons[i].X]);
                        g.DrawPolygon(new Pen(m_colPlain), this.m_hexagons[(int)Visualizer.Corner.BottomRight][m_activeHexagons[i].Y * 13 + m_activeHexagons[i].X]);
                    }
                    else
                    {
                        // Above 0.7 the full hexagon is filled, with alpha rising from 50 at 0.7
                        // to 164 at a level of 1.0.
                        SolidBrush brush = new SolidBrush(Color.FromArgb((int)(50 + 114 * ((shapeData - 0.7f) / 0.3f)), m_colPlain));
                        g.FillPolygon(brush, this.m_hexagons[(int)Visualizer.Corner.TopLeft][m_activeHexagons[i].Y * 13 + m_activeHexagons[i].X]);
                        brush.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Draws a yellow closed blob around the centre of the area, whose radius at each angle
        /// grows with an early spectrum value.
        /// </summary>
        private void DrawBlobs(Graphics g)
        {
            if (m_spectrumData != null)
            {
                float radio = 20;
                // 382/30 is integer division and gives 12, so the blob uses the first 12 spectrum
                // entries.
                PointF[] points = new PointF[m_spectrumData.Length / 30];
                for (int i = 0; i < m_spectrumData.Length / 30; i++)
                {
                    PointF pt = PointF.Empty;
                    // The base radius is 20 pixels, plus up to 51 at a level of 1.
                    var newRadio = radio + 51 * (m_spectrumData[i]);

                    // Dividing by 11 rather than 12 makes the last point's angle 2π, so it lands
                    // on the same direction as the first.
                    var angle = ((float)(2 * Math.PI)) * i / ((m_spectrumData.Length / 30) - 1);
                    float x = newRadio * ((float)Math.Cos(angle));
                    float y = newRadio * ((float)Math.Sin(angle));

                    // The cosine term goes to y and the sine term to x, so angle 0 points straight
                    // down from the centre at (191, 52).
                    pt.X = Polygon[(int)Corner.TopLeft].X + WIDTH / 2 + y;
                    pt.Y = Polygon[(int)Corner.TopLeft].Y + m_halfHeight + x;
                    points[i] = pt;
                }
                // Tension 1.2 makes the curve round out a little past the points.
                g.FillClosedCurve(new SolidBrush(Color.Yellow), points, FillMode.Winding, 1.2f);
            }
        }

        /// <summary>
        /// Rebuilds 40 circles from a Random seeded with the sound name, so the same name gives the
        /// same layout each frame: 8 of diameter 50, then 12 of 20, then 20 of 10.
        /// </summary>
        private void InitCircles(string soundName)
        {
            m_shapes = new List<Shape>();

            System.Random random = new Random(soundName.GetHashCode());

            short bigCirclesCount = 8;
            for (short i = 0; i < bigCirclesCount; i++)
            {
                // The fixed offsets are 10% of the width (38.2) and height (10.4), and the random
                // part spans 80% of each.
                float pos_x = (float)(Polygon[(int)Corner.TopLeft].X + 38.2 + random.NextDouble() * WIDTH * 0.8f);
                float pos_y = (float)(Polygon[(int)Corner.TopLeft].Y + 10.4 + random.NextDouble() * HEIGHT * 0.8f);
                float size = 50.0f;
                m_shapes.Add(new Shape(new PointF(pos_x, pos_y), size, Shape.ShapeType.Circle));
            }

            short lowCirclesCount = 12;
            for (short i = 0; i < lowCirclesCount; i++)
            {
                // This group starts at the midpoint (191, 52) and spreads over up to 90% of the
                // width and height from there.
                float pos_x = (float)(Polygon[(int)Corner.TopLeft].X + 191 + random.NextDouble() * WIDTH * 0.9f);
                float pos_y = (float)(Polygon[(int)Corner.TopLeft].Y + 52 + random.NextDouble() * HEIGHT * 0.9f);
                float size = 20.0f;
                m_shapes.Add(new Shape(new PointF(pos_x, pos_y), size, Shape.ShapeType.Circle));
            }

            short highCirclesCount = 20;
            for (short i = 0; i < highCirclesCount; i++)
            {
                // This group starts at 20% of the width and height (76.4, 20.8) and spreads over
                // up to 96% of each.
                float pos_x = (float)(Polygon[(int)Corner.TopLeft].X + 76.4 + random.NextDouble() * WIDTH * 0.96f);
                float pos_y = (float)(Polygon[(int)Corner.TopLeft].Y + 20.8 + random.NextDouble() * HEIGHT * 0.96f);
                float size = 10.0f;
                m_shapes.Add(new Shape(new PointF(pos_x, pos_y), size, Shape.ShapeType.Circle));
            }
        }

        private void DrawCircles(Graphics g)
        {
            if (m_spectrumData != null)
            {
                float nNewSize = (m_spectrumData.Length * 0.75f);    // It removes the last quarter of the spectrum
                // The shapes keep their creation order, so the 8 largest circles take the lowest
                // part of the spectrum and the 20 smallest the highest. The 286 samples give about
                // 7 per circle.
                float[] data = new float[m_shapes.Count];
                for (int i = 0; i < (int)nNewSize; i++)
                {
                    int index = (int)(i * m_shapes.Count / nNewSize);

                    if (m_spectrumData[i] > data[index])
                    {
                        data[index] = m_spectrumData[i];
                    }
                }

                for (int i = 0; i < m_shapes.Count; i++)
                {
                    // The bounding square is centred on the shape's centre, with sides equal to
                    // its diameter.
                    RectangleF rect = new RectangleF(m_shapes[i].Center.X - m_shapes[i].Size / 2.0f,
                                                     m_shapes[i].Center.Y - m_shapes[i].Size / 2.0f,
                                                     m_shapes[i].Size, m_shapes[i].Size);

                    //// Outline
                    if (data[i] < 0.06f)
                    {
                        // Do not draw any circle
                    }
                    else if (data[i] < 0.2f)
                    {
                        // Outline alpha grows linearly up to 164 at 0.2; a level of 0.1 gives 82.
                        Color outlineColor = Color.FromArgb((int)(164 * data[i] / 0.2f), this.m_colGradient2);
                        g.DrawEllipse(new Pen(outlineColor), rect);
                    }
                    else if (data[i] < 0.5f)
                    {
                        // A filled disc whose alpha runs from 50 at a level of 0.2 to 214 at 0.5.
                        Color backgroundColor = Color.FromArgb((int)(50 + (164 * ((data[i] - 0.2f) / 0.3f))), m_colGradient2);
                        g.FillEllipse(new SolidBrush(backgroundColor), rect);
                    }

                    //// Draw the shapes with the color effects

                    else
                    {
                        g.DrawEllipse(new Pen(this.m_colGradient2, 4.0f), rect);
                        // The inner disc is 80% of the diameter, leaving a gap inside the 4-pixel
                        // ring.
                        RectangleF rect2 = new RectangleF(m_shapes[i].Center.X - m_shapes[i].Size * 0.8f / 2.0f,
                                                         m_shapes[i].Center.Y - m_shapes[i].Size * 0.8f / 2.0f,
                                                         m_shapes[i].Size * 0.8f, m_shapes[i].Size * 0.8f);
                        // Inner fill alpha runs from 80 at a level of 0.5 to 244 at 1.0.
                        Color backgroundColor = Color.FromArgb((int)(80 + (164 * ((data[i] - 0.5f) / 0.5f))), m_colGradient2);
                        g.FillEllipse(new SolidBrush(backgroundColor), rect2);
                    }
                }
            }
        }
    }
}
