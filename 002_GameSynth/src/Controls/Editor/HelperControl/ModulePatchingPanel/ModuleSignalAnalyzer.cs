using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using GameSynth.Controls;
using GameSynth.Controls.Editor.HelperControl;
using GameSynth.Data.Patches.Modular;
using GameSynth.DSP;
using GameSynth.Properties;

namespace GameSynth.Controls.Editor.HelperControl.ModulePatchingPanel
{
    public class ModuleSignalAnalyzer : UserControl
    {
        private bool m_bCursorInPin;
        private RectangleF? m_rectWiringTarget;

        private IContainer components;
        private Timer m_timer;

        private class Analyzers
        {
            private const float NUMBER_OF_FRAMES = 10f;

            private static readonly Size SIZE_OF_PEAK_LED = new Size(15, 12);
            private static readonly Size SIZE_OF_METER = new Size(31, 145);
            private static readonly Size SIZE_OF_METER_COLOR_BAR = new Size(15, 145);
            private static readonly Size SIZE_OF_GARAPH_WHOLE = new Size(235, 175);
            private static readonly Size SIZE_OF_ACTUAL_GRAPH_AREA = new Size(WIDTH_OF_GRAPH, 160);

            private const int WIDTH_OF_METER_AREA = 42;
            private const int WIDTH_OF_GRAPH = 220;

            private const int PADDING_OF_METER_AREA_LEFT = 5;
            private const int PADDING_OF_METER_AREA_RIGHT = 6;

            private const int MARGIN_OF_BETWEEN_PEAK_LED_AND_METER = 3;
            private const int MARGIN_OF_BETWEEN_METER_AREA_AND_GRAPH = 6;

            private readonly Rectangle m_drawBounds = Rectangle.Empty;

            private Meters m_meters;
            private Meters.MeterValue m_meterValue;
            private Meters.Type m_currentMeterType = Meters.Type.K12;
            private float m_metersHeightDecrimentValue;

            private RealTimeOscilloscope m_oscilloscope;
            private float[] m_waveformData;
            private float[] m_waveformAnimationData;
            private RealTimeSpectrumAnalyzer m_spectrumAnalyzer;
            private float[] m_spectrumData;
            private float[] m_spectrumAnimationData;

            private GraphMode m_currentGraphMode = GraphMode.Waveform;

            private bool m_bCursorInPeakLED = false;
            private bool m_bCursorInMeterColorBar = false;
            private bool m_bCursorInGraph = false;

            private bool m_bIsPeak = false;

            public float Value
            {
                get
                {
                    return m_meterValue.InnerValue;
                }
            }

            public float LastMeterHeight
            {
                get;
                set;
            }

            public bool FinishedAnimation
            {
                get
                {
                    return (LastMeterHeight <= 0f);
                }
            }

            public bool CursorInContent
            {
                get
                {
                    return (m_bCursorInPeakLED || m_bCursorInGraph || m_bCursorInMeterColorBar);
                }
            }

            public Analyzers(Rectangle drawBounds)
            {
                m_meters = new Meters(m_currentMeterType);
                m_meterValue = new Meters.MeterValue();
                m_oscilloscope = new RealTimeOscilloscope(WIDTH_OF_GRAPH);
                m_spectrumAnalyzer = new RealTimeSpectrumAnalyzer(WIDTH_OF_GRAPH);
                m_drawBounds = drawBounds;
                m_waveformData = new float[WIDTH_OF_GRAPH];
                m_spectrumData = new float[WIDTH_OF_GRAPH];
            }

            public bool Tick(float sample)
            {
                bool bOriginalPeakMeterValue = m_bIsPeak;

                bool bMeterChanged = m_meters.Tick(sample, ref m_meterValue);

                bool bWaveformChanged = m_oscilloscope.Tick(sample, ref m_waveformData);

                bool bSpectrumChanged = m_spectrumAnalyzer.Tick(sample, ref m_spectrumData);

                bool bGraphChanged = false;

                if (m_currentGraphMode == GraphMode.Waveform)
                {
                    bGraphChanged = bWaveformChanged;
                }
                else
                {
                    bGraphChanged = bSpectrumChanged;
                }

                // The peak flag latches: once set by a sample it stays on until the LED is clicked
                // or ResetMeters(true) runs.
                if (m_bIsPeak == false && m_meterValue.IsPeak)
                {
                    m_bIsPeak = m_meterValue.IsPeak;
                }

                // Reports a repaint when the meter or the visible graph changed, or when the peak
                // latch flipped on during this sample.
                return ((bMeterChanged || bGraphChanged) || (bOriginalPeakMeterValue == m_bIsPeak) == false);
            }

            public void StartAfterSoundPlayingAnimation()
            {
                // Spreads the fade over NUMBER_OF_FRAMES timer ticks; a bar 120 pixels tall loses
                // 12 pixels per tick and reaches zero after 10 ticks.
                m_metersHeightDecrimentValue = LastMeterHeight / NUMBER_OF_FRAMES;

                // Per-point step sizes are captured once, so every point reaches zero on the same
                // tick as the meter bar.
                m_waveformAnimationData = new float[m_waveformData.Length];
                m_spectrumAnimationData = new float[m_spectrumData.Length];
                // Loops to the longer array and bounds-checks each one, so the two arrays need not
                // share a length.
                for (int i = 0; i < Math.Max(m_waveformData.Length, m_spectrumData.Length); ++i)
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
            }

            public void UpdateAfterSoundPlayingAnimation()
            {
                // LastMeterHeight can fall below zero here; FinishedAnimation treats anything at
                // or under zero as done.
                LastMeterHeight -= m_metersHeightDecrimentValue;

                // Skips the graph fade if StartAfterSoundPlayingAnimation has never run for this
                // instance.
                if (m_waveformAnimationData != null && m_spectrumAnimationData != null)
                {
                    for (int i = 0; i < Math.Max(m_waveformData.Length, m_spectrumData.Length); ++i)
                    {
                        if (i < m_waveformData.Length)
                        {
                            m_waveformData[i] -= m_waveformAnimationData[i];
                        }
                        if (i < m_spectrumData.Length)
                        {
                            m_spectrumData[i] -= m_spectrumAnimationData[i];
                        }
                    }
                }
            }

            /// <summary>
            /// With resetIsPeak false the peak LED stays lit after the fade, so the user still sees
            /// that a peak happened.
            /// </summary>
            public void ResetMeters(bool resetIsPeak)
            {
                m_meters.Reset();
                // Negative infinity is the meter's silent value; the clipped bar height for it is
                // clamped to zero.
                m_meterValue.DisplayValue = Single.NegativeInfinity;
                m_meterValue.InnerValue = Single.NegativeInfinity;

                m_oscilloscope.Reset();
                m_spectrumAnalyzer.Reset();
                if (m_waveformData != null)
                {
                    for (int i = 0; i < m_waveformData.Length; ++i)
                    {
                        m_waveformData[i] = 0f;
                    }
                }
                if (m_spectrumData != null)
                {
                    for (int i = 0; i < m_spectrumData.Length; ++i)
                    {
                        m_spectrumData[i] = 0f;
                    }
                }
                LastMeterHeight = 0f;

                if (resetIsPeak)
                {
                    m_bIsPeak = false;
                }
            }

            /// <summary>
            /// The second analyzer passes drawBoundsOffset so both instances share one bounds
            /// rectangle and draw side by side.
            /// </summary>
            public void Draw(Graphics g, Color meterBackgroundColor, int height, bool durionSoundFinishedAnimation, int drawBoundsOffset = 0)
            {
                Rectangle newDrawBounds = m_drawBounds.Clone();
                newDrawBounds.X += drawBoundsOffset;

                using (SolidBrush brush = new SolidBrush(meterBackgroundColor))
                {
                    DrawMeterBackground(g, brush, newDrawBounds, height);
                    DrawPeakLED(g, newDrawBounds);
                    DrawMeter(g, newDrawBounds, durionSoundFinishedAnimation);
                    // Smoothing is switched on only after the meter parts, because
                    // DrawMeterBackground sets it back to Default.
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    // Translucent yellow fill under the graph line: alpha 64 of 255.
                    brush.Color = Color.FromArgb(64, Color.Yellow);
                    if (m_currentGraphMode == GraphMode.Waveform)
                    {
                        DrawWaveform(g, brush, newDrawBounds);
                    }
                    else
                    {
                        DrawSpectrum(g, brush, newDrawBounds);

                    }
                }
            }

            /// <summary>
            /// Hit zones are tested in order peak LED, colour bar, graph; the first match wins and
            /// the other flags stay cleared.
            /// </summary>
            public bool CheckCursorHot(MouseEventArgs e, int drawBoundsOffset = 0)
            {
                bool bOriginalPeakLED = m_bCursorInPeakLED;
                bool bOriginalMeterColorBar = m_bCursorInMeterColorBar;
                bool bOriginalGraph = m_bCursorInGraph;

                m_bCursorInPeakLED = false;
                m_bCursorInMeterColorBar = false;
                m_bCursorInGraph = false;

                Rectangle newDrawBounds = m_drawBounds.Clone();
                newDrawBounds.X += drawBoundsOffset;

                if (GetPeakMeterRectangle(newDrawBounds).Contains(e.Location))
                {
                    m_bCursorInPeakLED = true;
                }
                else if (GetMeterColorBarRectangle(newDrawBounds).Contains(e.Location))
                {
                    m_bCursorInMeterColorBar = true;
                }
                else if (GetActualGraphRectangle(newDrawBounds).Contains(e.Location))
                {
                    m_bCursorInGraph = true;
                }

                // True only when the hovered zone changed, so the caller repaints for the hover
                // frame and not on every mouse move.
                return ((bOriginalPeakLED != m_bCursorInPeakLED)
                        || (bOriginalMeterColorBar != m_bCursorInMeterColorBar)
                        || (bOriginalGraph != m_bCursorInGraph));
            }

            /// <summary>
            /// Acts on whichever zone CheckCursorHot last marked; returns true when a repaint is
            /// needed.
            /// </summary>
            public bool ClickAction()
            {
                if (m_bCursorInPeakLED)
                {
                    // Clicking an unlit LED does nothing and returns false.
                    if (m_bIsPeak)
                    {
                        m_bIsPeak = false;
                        return true;
                    }
                }
                else if (m_bCursorInMeterColorBar)
                {
                    // Clicking the colour bar cycles the scale K12 -> K14 -> K20 -> RMS -> K12;
                    // the Meters instance must be told so its values match the new images.
                    switch (m_currentMeterType)
                    {
                        case Meters.Type.K12:
                            m_currentMeterType = Meters.Type.K14;
                            break;

                        case Meters.Type.K14:
                            m_currentMeterType = Meters.Type.K20;
                            break;

                        case Meters.Type.K20:
                            m_currentMeterType = Meters.Type.RMS;
                            break;

                        case Meters.Type.RMS:
                            m_currentMeterType = Meters.Type.K12;
                            break;
                    }
                    m_meters.ChangeMeterType(m_currentMeterType);
                    return true;
                }
                else if (m_bCursorInGraph)
                {
                    switch (m_currentGraphMode)
                    {
                        case GraphMode.Waveform:
                            m_currentGraphMode = GraphMode.Spectrum;
                            break;

                        case GraphMode.Spectrum:
                            m_currentGraphMode = GraphMode.Waveform;
                            break;
                    }
                    return true;
                }

                return false;
            }

            public void ResetCursorInContent()
            {
                m_bCursorInPeakLED = false;
                m_bCursorInGraph = false;
                m_bCursorInMeterColorBar = false;
            }

            private void DrawMeterBackground(Graphics g, SolidBrush brush, Rectangle drawBounds, int height)
            {
                Rectangle meterBackgroundRect = Rectangle.Empty;
                meterBackgroundRect.X = drawBounds.X;
                meterBackgroundRect.Y = 0;
                meterBackgroundRect.Width = WIDTH_OF_METER_AREA;
                meterBackgroundRect.Height = height;
                g.SmoothingMode = SmoothingMode.Default;
                g.FillRectangle(brush, meterBackgroundRect);
            }

            private void DrawPeakLED(Graphics g, Rectangle drawBounds)
            {
                g.DrawImage(GetPeakLEDImage(), GetPeakMeterRectangle(drawBounds));
            }

            private void DrawMeter(Graphics g, Rectangle drawBounds, bool durationSoundFinishedAnimation)
            {
                Rectangle meterRectangle = GetMeterRectangle(drawBounds);
                g.DrawImage(GetMeterScaleImage(), meterRectangle);

                Rectangle meterColorBarRectangle = GetMeterColorBarRectangle(drawBounds);
                Rectangle meterColorBarClippedRectange = GetMeterColorBarClippedDestinationRectangle(meterColorBarRectangle, durationSoundFinishedAnimation);
                g.DrawImage(GetMeterColorBarImage(), meterColorBarClippedRectange, GetMeterColorBarClippedSourceRectangle(meterColorBarClippedRectange), GraphicsUnit.Pixel);

                if (m_bCursorInMeterColorBar)
                {
                    DrawFrame(g, meterColorBarRectangle);
                }
            }

            private void DrawWaveform(Graphics g, SolidBrush brush, Rectangle drawBounds)
            {
                Rectangle graphRectangle = GetGraphWholeRectangle(drawBounds);
                g.DrawImage(Resources.GS_ModularAudioAnalyzer_WaveformBackground, graphRectangle);

                graphRectangle = GetActualGraphRectangle(drawBounds);
                int halfGraphHeight = graphRectangle.Height / 2;
                if (m_waveformData != null)
                {
                    var points = new System.Collections.Generic.List<PointF>();
                    for (int i = 0; i < m_waveformData.Length; ++i)
                    {
                        var point = PointF.Empty;
                        point.X = graphRectangle.Left + i;
                        // Samples are clamped to [-1, 1] and mapped so +1 is the top edge, 0 the
                        // middle and -1 the bottom; with a height of 160, a sample of 0.5 lands 40
                        // pixels below the top.
                        point.Y = graphRectangle.Top + (halfGraphHeight * (1f - Math.Min(1f, Math.Max(-1f, m_waveformData[i]))));
                        points.Add(point);
                    }

                    var pointList = points.ToList();
                    // Extra points on the centre line at both ends close the fill polygon along
                    // the zero axis.
                    pointList.Insert(0, new PointF(points.First().X, graphRectangle.Top + halfGraphHeight));
                    pointList.Add(new PointF(points.Last().X, graphRectangle.Top + halfGraphHeight));
                    g.FillPolygon(brush, pointList.ToArray());

                    g.DrawLines(Pens.Yellow, points.ToArray());
                }

                if (m_bCursorInGraph)
                {
                    DrawFrame(g, graphRectangle);
                }
            }

            private void DrawSpectrum(Graphics g, SolidBrush brush, Rectangle drawBounds)
            {
                Rectangle graphRectangle = GetGraphWholeRectangle(drawBounds);
                g.DrawImage(GetSpectrumBackground(), graphRectangle);

                graphRectangle = GetActualGraphRectangle(drawBounds);
                if (m_spectrumData != null)
                {
                    var points = new PointF[m_spectrumData.Length];
                    for (int i = 0; i < m_spectrumData.Length; i++)
                    {
                        var point = PointF.Empty;
                        point.X = graphRectangle.Left + i;
                        // Spectrum values are clamped at 0 only; 1 maps to the top edge, and
                        // values above 1 go above the graph area.
                        point.Y = graphRectangle.Top + (graphRectangle.Height * (1f - Math.Max(0f, m_spectrumData[i])));
                        points[i] = point;
                    }

                    var pointList = points.ToList();
                    // The base points use drawBounds.Top plus the graph height, which is the
                    // bottom of the graph area only because the graph's top equals drawBounds.Top.
                    pointList.Insert(0, new PointF(points.First().X, drawBounds.Top + graphRectangle.Height));
                    pointList.Add(new PointF(points.Last().X, drawBounds.Top + graphRectangle.Height));
                    g.FillPolygon(brush, pointList.ToArray());

                    g.DrawLines(Pens.Yellow, points.ToArray());
                }

                if (m_bCursorInGraph)
                {
                    DrawFrame(g, graphRectangle);
                }
            }

            private void DrawFrame(Graphics g, Rectangle rectFrame)
            {
                using (Pen pen = new Pen(Color.FromArgb(184, 184, 184), 1.0f))
                {
                    g.DrawRectangle(pen, rectFrame);
                }
            }

            private Rectangle GetPeakMeterRectangle(Rectangle drawBounds)
            {
                Rectangle peakMeterRectange = Rectangle.Empty;
                // Right-aligns the LED in the meter area: 42 - (6 + 15) = 21 pixels from the left
                // edge.
                peakMeterRectange.X = (WIDTH_OF_METER_AREA - (PADDING_OF_METER_AREA_RIGHT + SIZE_OF_PEAK_LED.Width));
                peakMeterRectange.X += drawBounds.X;
                peakMeterRectange.Y = drawBounds.Y;
                peakMeterRectange.Size = SIZE_OF_PEAK_LED;
                return peakMeterRectange;
            }

            private Rectangle GetMeterRectangle(Rectangle drawBounds)
            {
                Rectangle meterRectangle = Rectangle.Empty;
                meterRectangle.X = drawBounds.X + PADDING_OF_METER_AREA_LEFT;
                // The meter sits under the LED: 12 + 3 = 15 pixels below the top of the bounds.
                meterRectangle.Y = drawBounds.Y + SIZE_OF_PEAK_LED.Height + MARGIN_OF_BETWEEN_PEAK_LED_AND_METER;
                meterRectangle.Size = SIZE_OF_METER;
                return meterRectangle;
            }

            private Rectangle GetMeterColorBarRectangle(Rectangle drawBounds)
            {
                Rectangle colorBarRectangle = GetMeterRectangle(drawBounds);
                // The colour bar takes the right-hand 15 pixels of the 31-pixel meter: an X offset
                // of 16.
                colorBarRectangle.X = colorBarRectangle.X + colorBarRectangle.Width - SIZE_OF_METER_COLOR_BAR.Width;
                colorBarRectangle.Width = SIZE_OF_METER_COLOR_BAR.Width;
                return colorBarRectangle;
            }

            private Rectangle GetMeterColorBarClippedDestinationRectangle(Rectangle meterColorBarRectangle, bool durationSoundFinishedAnimation)
            {
                // Value is taken as a 0..1 fraction of the bar height; 0.5 on a 145-pixel bar
                // gives 72 pixels.
                int meterValueHeight = (int)(meterColorBarRectangle.Height * Value);
                if (meterValueHeight <= 0)
                {
                    meterValueHeight = 0;
                }

                // During the fade the live value is ignored and the decaying LastMeterHeight is
                // drawn; otherwise the drawn height is stored as the fade's start.
                if (durationSoundFinishedAnimation)
                {
                    meterValueHeight = (int)LastMeterHeight;
                }
                else
                {
                    LastMeterHeight = meterValueHeight;
                }

                Rectangle meterColorBarClippedRectangle = meterColorBarRectangle.Clone();
                meterColorBarClippedRectangle.Height = meterValueHeight;
                // Moves the clipped rectangle down so the bar grows upward from the bottom.
                meterColorBarClippedRectangle.Y += (meterColorBarRectangle.Height - meterValueHeight);

                return meterColorBarClippedRectangle;
            }

            private Rectangle GetMeterColorBarClippedSourceRectangle(Rectangle meterColorBarClippedRectangle)
            {
                Rectangle meterColorBarClippedSourceRectangle = meterColorBarClippedRectangle.Clone();
                meterColorBarClippedSourceRectangle.X = 0;
                // Takes the bottom slice of the colour-bar image, matching the destination
                // rectangle, so colours keep their level positions instead of stretching.
                meterColorBarClippedSourceRectangle.Y = SIZE_OF_METER_COLOR_BAR.Height - meterColorBarClippedSourceRectangle.Height;
                return meterColorBarClippedSourceRectangle;
            }

            private Rectangle GetGraphWholeRectangle(Rectangle drawBounds)
            {
                Rectangle graphRectangle = drawBounds.Clone();
                // The graph starts 5 + 31 + 6 + 6 = 48 pixels right of the analyzer's left edge.
                graphRectangle.X = graphRectangle.X + PADDING_OF_METER_AREA_LEFT + SIZE_OF_METER.Width + PADDING_OF_METER_AREA_RIGHT + MARGIN_OF_BETWEEN_METER_AREA_AND_GRAPH;
                graphRectangle.Size = SIZE_OF_GARAPH_WHOLE;
                return graphRectangle;
            }

            private Rectangle GetActualGraphRectangle(Rectangle drawBounds)
            {
                Rectangle graphRectangle = GetGraphWholeRectangle(drawBounds);
                // The plotted area shares the whole graph's top-left corner but is 220 by 160,
                // leaving a margin on the right and bottom of the 235 by 175 background.
                graphRectangle.Size = SIZE_OF_ACTUAL_GRAPH_AREA;
                return graphRectangle;
            }

            private Bitmap GetPeakLEDImage()
            {
                Bitmap image = null;
                if (m_bIsPeak)
                {
                    if (m_bCursorInPeakLED)
                    {
                        image = Resources.GS_ModularAudioAnalyzer_MeterPeakLED_On_Hot;
                    }
                    else
                    {
                        image = Resources.GS_ModularAudioAnalyzer_MeterPeakLED_On_Normal;
                    }
                }
                else
                {
                    if (m_bCursorInPeakLED)
                    {
                        image = Resources.GS_ModularAudioAnalyzer_MeterPeakLED_Off_Hot;
                    }
                    else
                    {
                        image = Resources.GS_ModularAudioAnalyzer_MeterPeakLED_Off_Normal;
                    }
                }

                return image;
            }

            private Bitmap GetMeterScaleImage()
            {
                Bitmap image = null;
                switch (m_currentMeterType)
                {
                    case Meters.Type.K12:
                        image = Resources.GS_ModularAudioAnalyzer_MeterScale_K12;
                        break;

                    case Meters.Type.K14:
                        image = Resources.GS_ModularAudioAnalyzer_MeterScale_K14;
                        break;

                    case Meters.Type.K20:
                        image = Resources.GS_ModularAudioAnalyzer_MeterScale_K20;
                        break;

                    case Meters.Type.RMS:
                        image = Resources.GS_ModularAudioAnalyzer_MeterScale_RMS;
                        break;
                }
                return image;
            }

            private Bitmap GetMeterColorBarImage()
            {
                Bitmap image = null;
                switch (m_currentMeterType)
                {
                    case Meters.Type.K12:
                        image = Resources.GS_ModularAudioAnalyzer_MeterColorBar_K12;
                        break;

                    case Meters.Type.K14:
                        image = Resources.GS_ModularAudioAnalyzer_MeterColorBar_K14;
                        break;

                    case Meters.Type.K20:
                        image = Resources.GS_ModularAudioAnalyzer_MeterColorBar_K20;
                        break;

                    case Meters.Type.RMS:
                        image = Resources.GS_ModularAudioAnalyzer_MeterColorBar_RMS;
                        break;
                }
                return image;
            }

            private Bitmap GetSpectrumBackground()
            {
                Bitmap image = null;
                // The spectrum background follows the meter scale, so switching scale also changes
                // the graph backdrop.
                switch (m_currentMeterType)
                {
                    case Meters.Type.K12:
                        image = Resources.GS_ModularAudioAnalyzer_SpectrumBackground_K12;
                        break;

                    case Meters.Type.K14:
                        image = Resources.GS_ModularAudioAnalyzer_SpectrumBackground_K14;
                        break;

                    case Meters.Type.K20:
                        image = Resources.GS_ModularAudioAnalyzer_SpectrumBackground_K20;
                        break;

                    case Meters.Type.RMS:
                        image = Resources.GS_ModularAudioAnalyzer_SpectrumBackground_RMS;
                        break;
                }
                return image;
            }

            private enum GraphMode
            {
                Waveform,
                Spectrum
            }
        }

        private const int WIDTH_OF_SINGLE = 300;
        private RectangleF m_rectFirstPin = RectangleF.Empty;
        private RectangleF m_rectSecondPin = RectangleF.Empty;

        private RectangleF m_rectVisualizeArea = RectangleF.Empty;
        private Analyzers m_analyzersPlug1;
        private Analyzers m_analyzersPlug2;

        private NewGameSynthToolStripMenuItem m_tsmiDisconnectFirstWire;
        private NewGameSynthToolStripMenuItem m_tsmiDisconnectSecondWire;
        private NewGameSynthToolStripMenuItem m_tsmiDisconnectWires;

        public event ModuleSignalAnalyzerEventHandler CursorInPinFlagChanged;

        public event ModuleSignalAnalyzerEventHandler UpdateConnectedPlug;

        public bool CursorInPin
        {
            get
            {
                return m_bCursorInPin;
            }
            // Raises CursorInPinFlagChanged only on a real change, so repeated mouse moves over a
            // pin fire it once.
            private set
            {
                var original = m_bCursorInPin;
                m_bCursorInPin = value;

                if (original != m_bCursorInPin && CursorInPinFlagChanged != null)
                {
                    CursorInPinFlagChanged.Invoke(this);
                }
            }
        }

        public Point WiringStartPoint { get; set; }
        public Action<Graphics, PointF, PointF> DrawWireAction { get; set; }
        public bool DrawFloatingWire { get; set; }

        public Guid FirstPlugModuleId { get; private set; }
        public ModulePlug FirstPlug { get; private set; }

        public Guid SecondPlugModuleId { get; private set; }
        public ModulePlug SecondPlug { get; set; }

        public Func<Guid, string, PointF?> GetPlugStartPosition { get; set; }

        public PointF FirstPinCenter
        {
            get
            {
                var pinCenter = new PointF(m_rectFirstPin.X, m_rectFirstPin.Y);
                pinCenter.X += (m_rectFirstPin.Width / 2);
                pinCenter.Y += (m_rectFirstPin.Height / 2);
                return pinCenter;
            }
        }

        public PointF SecondPinCenter
        {
            get
            {
                var pinCenter = new PointF(m_rectSecondPin.X, m_rectSecondPin.Y);
                pinCenter.X += (m_rectSecondPin.Width / 2);
                pinCenter.Y += (m_rectSecondPin.Height / 2);
                return pinCenter;
            }
        }

        public bool NeedDrawWires
        {
            get
            {
                return FirstPlug != null || SecondPlug != null;
            }
        }

        public ModuleSignalAnalyzer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The rectangles depend on the control's size at load, and the analyzers need
        /// m_rectVisualizeArea, so this order must stay.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            InitializePinRectangles();
            InitializeRectangles();
            InitializeAnalyzers();
            SetupTimer();
            base.OnLoad(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

            DrawAnalysisVisualize(e.Graphics);
            DrawPins(e.Graphics);

            if (DrawWireAction != null)
            {
                if (DrawFloatingWire && CursorInPin)
                {
                    // WiringStartPoint is in screen coordinates and is converted here, like the
                    // mouse position.
                    var left = this.PointToClient(new Point(WiringStartPoint.X, WiringStartPoint.Y));
                    var right = this.PointToClient(MousePosition);
                    DrawWireAction.Invoke(e.Graphics, left, right);
                }

                if (GetPlugStartPosition != null)
                {
                    if (FirstPlug != null)
                    {
                        DrawConnectedWire(e.Graphics, FirstPlugModuleId, FirstPlug.Name, FirstPinCenter);
                    }

                    if (SecondPlug != null)
                    {
                        DrawConnectedWire(e.Graphics, SecondPlugModuleId, SecondPlug.Name, SecondPinCenter);
                    }
                }
            }

            base.OnPaint(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            CursorInPin = false;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            ContainsCursorToPins();

            bool bUpdateAnalyzer = false;
            // With both plugs wired, the second analyzer's hit zones are shifted by
            // WIDTH_OF_SINGLE; with one plug, either analyzer draws at offset 0.
            if (FirstPlug != null && SecondPlug != null)
            {
                bUpdateAnalyzer = m_analyzersPlug1.CheckCursorHot(e);
                // The second analyzer is tested only if the first reported no change, which can
                // leave its hover flag stale for one move.
                if (bUpdateAnalyzer == false)
                {
                    bUpdateAnalyzer = m_analyzersPlug2.CheckCursorHot(e, WIDTH_OF_SINGLE);
                }
            }
            else if (FirstPlug != null)
            {
                bUpdateAnalyzer = m_analyzersPlug1.CheckCursorHot(e);
            }
            else if (SecondPlug != null)
            {
                bUpdateAnalyzer = m_analyzersPlug2.CheckCursorHot(e);
            }

            // While the fade runs the timer repaints every tick, so no extra repaint is done here.
            if (m_bDuringAnimation == false)
            {
                if (bUpdateAnalyzer)
                {
                    this.Refresh();
                }
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            CursorInPin = false;
            if (m_analyzersPlug1.CursorInContent || m_analyzersPlug2.CursorInContent)
            {
                m_analyzersPlug1.ResetCursorInContent();
                m_analyzersPlug2.ResetCursorInContent();
                this.Refresh();
            }
            base.OnMouseLeave(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                bool bUpdateAnalyzer = false;
                if (FirstPlug != null && SecondPlug != null)
                {
                    bUpdateAnalyzer = m_analyzersPlug1.ClickAction();
                    if (!bUpdateAnalyzer)
                    {
                        bUpdateAnalyzer = m_analyzersPlug2.ClickAction();
                    }
                }
                else if (FirstPlug != null)
                {
                    bUpdateAnalyzer = m_analyzersPlug1.ClickAction();
                }
                else if (SecondPlug != null)
                {
                    bUpdateAnalyzer = m_analyzersPlug2.ClickAction();
                }

                if (m_bDuringAnimation == false)
                {
                    if (bUpdateAnalyzer)
                    {
                        this.Refresh();
                    }
                }
            }

            base.OnMouseClick(e);
        }

        protected override void OnMove(EventArgs e)
        {
            if (UpdateConnectedPlug != null)
            {
                if (FirstPlug != null || SecondPlug != null)
                {
                    UpdateConnectedPlug.Invoke(this);
                }
            }
            base.OnMove(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // The signal callback is attached only while visible, and detached when hidden, so a
            // hidden panel gets no samples.
            var modularPatch = Globals.Patch as ModularPatch;
            if (modularPatch != null)
            {
                if (Visible)
                {
                    modularPatch.GetSignalForAnalyzer += modularPatch_GetSignalForAnalyzer;
                }
                else
                {
                    modularPatch.GetSignalForAnalyzer -= modularPatch_GetSignalForAnalyzer;
                }
            }

            base.OnVisibleChanged(e);
        }

        public void ContainsCursorToPins()
        {
            m_rectWiringTarget = null;

            var point = this.PointToClient(MousePosition);
            if (m_rectFirstPin.Contains(point))
            {
                m_rectWiringTarget = m_rectFirstPin;
            }
            else if (m_rectSecondPin.Contains(point))
            {
                m_rectWiringTarget = m_rectSecondPin;
            }
            CursorInPin = m_rectWiringTarget.HasValue;
        }

        public void SetPlugAndModuleId(ModuleInstance moduleInstance, string outputPlugName)
        {
            if (moduleInstance == null)
            {
                return;
            }

            var point = this.PointToClient(MousePosition);
            if (m_rectFirstPin.Contains(point))
            {
                // Outputs is indexed by plug name, and the pin under the mouse decides which slot
                // is filled, replacing any wire already there.
                FirstPlug = moduleInstance.Module.Outputs[outputPlugName];
                FirstPlugModuleId = moduleInstance.ID;

                if (UpdateConnectedPlug != null)
                {
                    UpdateConnectedPlug.Invoke(this);
                }
            }
            else if (m_rectSecondPin.Contains(point))
            {
                SecondPlug = moduleInstance.Module.Outputs[outputPlugName];
                SecondPlugModuleId = moduleInstance.ID;

                if (UpdateConnectedPlug != null)
                {
                    UpdateConnectedPlug.Invoke(this);
                }
            }

            // ResetWidth runs even when no pin was hit, keeping the width in line with the number
            // of plugs.
            ResetWidth();
        }


        /// <summary>
        /// The check flags limit which slots are cleared, so the menu can drop one wire when both
        /// come from the same module instance.
        /// </summary>
        public void DisconnectWire(Guid moduleInstanceId, bool checkFirstPlug = true, bool checkSecondPlug = true)
        {
            var bUpdatePlug = false;
            if (FirstPlugModuleId == moduleInstanceId)
            {
                if (checkFirstPlug)
                {
                    FirstPlug = null;
                    FirstPlugModuleId = Guid.Empty;
                    bUpdatePlug = true;
                }
            }

            if (SecondPlugModuleId == moduleInstanceId)
            {
                if (checkSecondPlug)
                {
                    SecondPlug = null;
                    SecondPlugModuleId = Guid.Empty;
                    bUpdatePlug = true;
                }
            }

            if (bUpdatePlug && UpdateConnectedPlug != null)
            {
                UpdateConnectedPlug.Invoke(this);
            }

            ResetWidth();
        }

        public void ClearConnection()
        {
            FirstPlug = null;
            FirstPlugModuleId = Guid.Empty;

            SecondPlug = null;
            SecondPlugModuleId = Guid.Empty;

            if (UpdateConnectedPlug != null)
            {
                UpdateConnectedPlug.Invoke(this);
            }

            // An ongoing fade is stopped and cleared, peak included, so stale bars do not stay on
            // screen with no plug.
            if (m_bDuringAnimation)
            {
                m_timer.Stop();
                m_analyzersPlug1.ResetMeters(true);
                m_analyzersPlug2.ResetMeters(true);
                this.Refresh();
            }

            ResetWidth();
        }

        public void StartAnimation()
        {
            if (FirstPlug != null)
            {
                m_analyzersPlug1.StartAfterSoundPlayingAnimation();
            }

            if (SecondPlug != null)
            {
                m_analyzersPlug2.StartAfterSoundPlayingAnimation();
            }

            // Callers may be off the UI thread; the refresh and timer start are marshalled, and
            // m_bDuringAnimation is set on the UI thread.
            this.Invoke(new MethodInvoker(() =>
            {
                this.Refresh();
                m_timer.Enabled = true;
                m_timer.Start();

                m_bDuringAnimation = true;
            }));
        }

        public void ResetMeters()
        {
            if (m_bDuringAnimation)
            {
                m_timer.Stop();
                m_bDuringAnimation = false;
            }

            m_analyzersPlug1.ResetMeters(true);
            m_analyzersPlug2.ResetMeters(true);
        }

        public void SetContextMenu(NewGameSynthContextMenuStrip contextMenuStrip)
        {
            this.ContextMenuStrip = contextMenuStrip;
            contextMenuStrip.Opening += contextMenuStrip_Opening;

            // Items are matched by their display text, so these constants must match the menu's
            // item texts exactly.
            foreach (ToolStripMenuItem item in contextMenuStrip.Items)
            {
                if (item.Text == STR_CONTEXT_MENU_DISCONNECT_FIRST_WIRE)
                {
                    m_tsmiDisconnectFirstWire = (NewGameSynthToolStripMenuItem)(item);
                }
                else if (item.Text == STR_CONTEXT_MENU_DISCONNECT_SECOND_WIRE)
                {
                    m_tsmiDisconnectSecondWire = (NewGameSynthToolStripMenuItem)(item);
                }
                else if (item.Text == STR_CONTEXT_MENU_DISCONNECT_WIRES)
                {
                    m_tsmiDisconnectWires = (NewGameSynthToolStripMenuItem)(item);
                }
            }

            m_tsmiDisconnectFirstWire.Click += m_tsmiDisconnectFirstWire_Click;
            m_tsmiDisconnectSecondWire.Click += m_tsmiDisconnectSecondWire_Click;
            m_tsmiDisconnectWires.Click += m_tsmiDisconnectWires_Click;
        }

        private void InitializePinRectangles()
        {
            m_rectFirstPin = new RectangleF(0, 0, 10, 10);
            m_rectSecondPin = new RectangleF(m_rectFirstPin.Right + 6, 0, 10, 10);
        }

        private void InitializeRectangles()
        {
            // Leaves room for the pins: 19 pixels at the top and a 6-pixel margin each side.
            m_rectVisualizeArea = new RectangleF(6, 19, this.Width - 12, 0);
            m_rectVisualizeArea.Height = this.Height - m_rectVisualizeArea.Top;
        }

        private void InitializeAnalyzers()
        {
            Rectangle rect = new Rectangle(0, (int)m_rectVisualizeArea.Y, WIDTH_OF_SINGLE, (int)m_rectVisualizeArea.Height);
            m_analyzersPlug1 = new Analyzers(rect);
            m_analyzersPlug2 = new Analyzers(rect);
        }

        private void SetupTimer()
        {
            m_timer.Tick += m_timer_Tick;
            // 16 ms gives about 60 frames per second, so a 10-frame fade lasts about 160 ms.
            m_timer.Interval = 16;
        }

        private void DrawPins(Graphics g)
        {
            var backupSmoothingMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.HighQuality;

            g.FillEllipse(Brushes.Black, m_rectFirstPin);
            g.FillEllipse(Brushes.White, ModuleElementRenderer.GetPinInnerEllipeRectangle(m_rectFirstPin.Location, 10.0f));

            g.FillEllipse(Brushes.Black, m_rectSecondPin);
            g.FillEllipse(Brushes.White, ModuleElementRenderer.GetPinInnerEllipeRectangle(m_rectSecondPin.Location, 10.0f));

            g.SmoothingMode = backupSmoothingMode;
        }

        private void DrawConnectedWire(Graphics g, Guid plugModuleId, string plugName, PointF pinCenter)
        {
            PointF? wireOrigin = GetPlugStartPosition(plugModuleId, plugName);
            if (wireOrigin != null)
            {
                var left = this.PointToClient(Point.Round(wireOrigin.Value));
                DrawWireAction(g, left, pinCenter);
            }
        }

        private void DrawAnalysisVisualize(Graphics g)
        {
            // The meter background is the control's back colour darkened to 75 percent, so 200
            // becomes 150.
            var meterBackgroundR = (int)(this.BackColor.R * 0.75f);
            var meterBackgroundG = (int)(this.BackColor.G * 0.75f);
            var meterBackgroundB = (int)(this.BackColor.B * 0.75f);

            var meterBackgroundColor = Color.FromArgb(meterBackgroundR, meterBackgroundG, meterBackgroundB);

            if (FirstPlug != null && SecondPlug != null)
            {
                m_analyzersPlug1.Draw(g, meterBackgroundColor, Height, m_bDuringAnimation);
                m_analyzersPlug2.Draw(g, meterBackgroundColor, Height, m_bDuringAnimation, WIDTH_OF_SINGLE);
            }
            else if (FirstPlug != null)
            {
                m_analyzersPlug1.Draw(g, meterBackgroundColor, Height, m_bDuringAnimation);
            }
            else if (SecondPlug != null)
            {
                m_analyzersPlug2.Draw(g, meterBackgroundColor, Height, m_bDuringAnimation);
            }
        }

        private float GetHeight(float value, ModulePlug plug)
        {
            var lastMeterHeight = m_rectVisualizeArea.Height * value;
            if (m_bDuringAnimation)
            {
                if (FirstPlug == plug)
                {
                    lastMeterHeight = m_analyzersPlug1.LastMeterHeight;
                }
                else if (SecondPlug == plug)
                {
                    lastMeterHeight = m_analyzersPlug2.LastMeterHeight;
                }
            }

            if (lastMeterHeight <= 0f)
            {
                lastMeterHeight = 0f;
            }

            return lastMeterHeight;
        }

        private void ResetWidth()
        {
            if (FirstPlug != null && SecondPlug != null)
            {
                this.Width = WIDTH_OF_SINGLE * 2;
            }
            else
            {
                this.Width = WIDTH_OF_SINGLE;
            }
            // Keeps the panel right-aligned in its parent as its width changes; Parent must be
            // set.
            this.Left = this.Parent.Width - this.Width;
        }

        private bool m_bDuringAnimation = false;
        /// <summary>
        /// Raised by the patch while computing, likely off the UI thread, so the repaint below is
        /// marshalled with Invoke.
        /// </summary>
        void modularPatch_GetSignalForAnalyzer(ModularPatch sender)
        {
            if (Globals.Playback.EngineMode == Playback.Mode.Idle)
                return;

            bool bUpdateAnalyzer = false;

            if (FirstPlug != null)
            {
                var instanceIndex = sender.ModuleInstances[FirstPlugModuleId].CalculationIndex;
                var plugIndex = sender.ModuleInstances[FirstPlugModuleId].Module.GetOutputPlugIndex(FirstPlug.Name);
                // Index guards skip samples when the instance is not scheduled (-1) or the output
                // table is smaller than expected.
                if (instanceIndex != -1 && instanceIndex < sender.InstanceOutputs.GetLength(0)
                    && plugIndex < sender.InstanceOutputs.GetLength(1))
                {
                    var value = sender.InstanceOutputs[instanceIndex, plugIndex];

                    bUpdateAnalyzer = m_analyzersPlug1.Tick(value);
                }
            }

            if (SecondPlug != null)
            {
                var instanceIndex = sender.ModuleInstances[SecondPlugModuleId].CalculationIndex;
                var plugIndex = sender.ModuleInstances[SecondPlugModuleId].Module.GetOutputPlugIndex(SecondPlug.Name);
                if (instanceIndex != -1 && instanceIndex < sender.InstanceOutputs.GetLength(0)
                    && plugIndex < sender.InstanceOutputs.GetLength(1))
                {
                    var value = sender.InstanceOutputs[instanceIndex, plugIndex];

                    // The second analyzer always ticks, even when the first already asked for a
                    // repaint, so its state keeps up.
                    bool bSecondPlug = m_analyzersPlug2.Tick(value);
                    if (bUpdateAnalyzer == false)
                    {
                        bUpdateAnalyzer = bSecondPlug;
                    }
                }
            }

            if (bUpdateAnalyzer)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    this.Refresh();
                }));
            }
        }

        void m_timer_Tick(object sender, EventArgs e)
        {
            if (FirstPlug != null)
            {
                m_analyzersPlug1.UpdateAfterSoundPlayingAnimation();
            }

            if (SecondPlug != null)
            {
                m_analyzersPlug2.UpdateAfterSoundPlayingAnimation();
            }

            // Repaints before the finish check, so the last frame drawn is the zero-height one.
            this.Refresh();

            bool bFinishedAnimation = false;
            // The fade ends only when every wired analyzer has reached zero.
            if (FirstPlug != null && SecondPlug == null && m_analyzersPlug1.FinishedAnimation)
            {
                bFinishedAnimation = true;
            }
            else if (FirstPlug == null && SecondPlug != null && m_analyzersPlug2.FinishedAnimation)
            {
                bFinishedAnimation = true;
            }
            else if (FirstPlug != null && SecondPlug != null && m_analyzersPlug1.FinishedAnimation && m_analyzersPlug2.FinishedAnimation)
            {
                bFinishedAnimation = true;
            }

            if (bFinishedAnimation)
            {
                m_timer.Stop();
                m_bDuringAnimation = false;

                m_analyzersPlug1.ResetMeters(false);
                m_analyzersPlug2.ResetMeters(false);
                this.Refresh();
            }
        }

        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // No menu opens during playback or with nothing wired.
            if (Globals.Patch.IsPlaying || (FirstPlug == null && SecondPlug == null))
            {
                e.Cancel = true;
                return;
            }

            var point = this.PointToClient(MousePosition);

            // The shared menu is rebuilt on each open from the items cached in SetContextMenu,
            // based on where the mouse is.
            this.ContextMenuStrip.Items.Clear();
            if (m_rectFirstPin.Contains(point))
            {
                if (FirstPlug != null)
                {
                    this.ContextMenuStrip.Items.Add(m_tsmiDisconnectFirstWire);
                }

                if (FirstPlug != null && SecondPlug != null)
                {
                    this.ContextMenuStrip.Items.Add(m_tsmiDisconnectWires);
                }
            }
            else if (m_rectSecondPin.Contains(point))
            {
                if (SecondPlug != null)
                {
                    this.ContextMenuStrip.Items.Add(m_tsmiDisconnectSecondWire);
                }

                if (FirstPlug != null && SecondPlug != null)
                {
                    this.ContextMenuStrip.Items.Add(m_tsmiDisconnectWires);
                }
            }
            else
            {
                if (FirstPlug != null)
                {
                    this.ContextMenuStrip.Items.Add(m_tsmiDisconnectFirstWire);
                }

                if (SecondPlug != null)
                {
                    this.ContextMenuStrip.Items.Add(m_tsmiDisconnectSecondWire);
                }

                if (FirstPlug != null && SecondPlug != null)
                {
                    this.ContextMenuStrip.Items.Add(m_tsmiDisconnectWires);
                }
            }

            GUIUtils.AdjustmentContextMenuStripSize(this.ContextMenuStrip, false);
        }

        public const string STR_CONTEXT_MENU_DISCONNECT_FIRST_WIRE = "Disconnect first wire";
        public const string STR_CONTEXT_MENU_DISCONNECT_SECOND_WIRE = "Disconnect second wire";
        public const string STR_CONTEXT_MENU_DISCONNECT_WIRES = "Disconnect both wires";
        private void m_tsmiDisconnectFirstWire_Click(object sender, EventArgs e)
        {
            DisconnectWire(FirstPlugModuleId, true, false);
        }

        private void m_tsmiDisconnectSecondWire_Click(object sender, EventArgs e)
        {
            DisconnectWire(SecondPlugModuleId, false, true);
        }

        private void m_tsmiDisconnectWires_Click(object sender, EventArgs e)
        {
            ClearConnection();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.m_timer = new Timer(this.components);
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.DoubleBuffered = true;
            this.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ModuleSignalAnalyzer";
            this.Size = new Size(256, 144);
            this.ResumeLayout(false);
        }

        public delegate void ModuleSignalAnalyzerEventHandler(ModuleSignalAnalyzer sender);
    }
}
