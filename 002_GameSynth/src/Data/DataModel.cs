/*
 * Holds two sound-model data objects for a patch, with their XML and binary forms. EnvelopeModel
 * builds a gain curve in one of two ways: from breakpoints that Initialize turns into sample
 * offsets, or from a stored float signal read at a chosen speed. Tick yields one value per call,
 * and Process fills a whole block, stepping a2kRate samples per value and raising NewSegmentEvent
 * as breakpoints are crossed. Initialize or ReInitialize must run before the breakpoint path of
 * Tick or Process, and Retrigger rewinds both read positions. SpectralModel keeps a list of
 * air-deflector filter settings plus an analysed spectrum and its source path. Each model writes
 * XML with Write, restores it with Read, and serialises into the export stream with WriteBinary,
 * which returns the number of bytes written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Xml;
using System.Globalization;
using GameSynth.Export;
using GameSynth.DSP;

namespace GameSynth.Data
{
    public class EnvelopeModel
    {
        /// <summary>
        /// FromAnalysis reads the stored EnvelopeSignal, and MultiSegment interpolates between
        /// Points. WriteBinary stores the mode as flag bit 0. Write stores the member name, which
        /// Read parses back with Enum.Parse, so renaming a member breaks saved XML.
        /// </summary>
        public enum EnvelopeMode
        {
            MultiSegment = 0,
            FromAnalysis
        }

        public delegate void EnvelopeSegmentEventHandler(object sender, CounterEventArgs e);

        /// <summary>
        /// Raised with the index of the breakpoint just reached and its time in samples. Process
        /// also raises it with (0, 0) at the start of a block when the position is zero.
        /// </summary>
        public event EnvelopeSegmentEventHandler NewSegmentEvent;

        #region Member Variables 

        private EnvelopeMode m_envelopeMode;
        /// <summary>
        /// Breakpoints: X is a fraction of Duration (0 and 1 in the default pair) and Y is the
        /// level. The search in Process expects the derived offsets in ascending order, and
        /// Initialize only nudges interior ones forward.
        /// </summary>
        private PointF[] m_points;

        /// <summary>
        /// Position in samples along the breakpoint curve; when looping, Process wraps it modulo
        /// m_totalSamples.
        /// </summary>
        private uint m_index;
        /// <summary>
        /// Index of the breakpoint that starts the segment being played.
        /// </summary>
        private uint m_currentPoint;
        /// <summary>
        /// Sample offset of each breakpoint, the same length as m_points. Initialize builds it and
        /// ReInitialize overwrites it in place.
        /// </summary>
        private uint[] m_offsetsInSamples;

        /// <summary>
        /// Length of the breakpoint curve in milliseconds.
        /// </summary>
        private float m_duration = 1000;
        private uint m_totalSamples;
        private float[] m_envelopeSignal;
        private string m_envelopeSourceFile = "";

        /// <summary>
        /// Fractional read position into m_envelopeSignal, advanced by m_playbackSpeed, and
        /// multiplied by a2kRate in Process.
        /// </summary>
        float m_indexSignal = 1;
        private float m_playbackSpeed = 1;
        private bool m_bLooping;

        #endregion Member Variables

        #region Properties

        public EnvelopeMode Mode
        {
            get { return m_envelopeMode; }
            set { m_envelopeMode = value; }
        }

        public float Duration
        {
            get { return m_duration; }
            set { m_duration = value; }
        }

        public bool Looping
        {
            get { return m_bLooping; }
            set { m_bLooping = value; }
        }

        public float PlaybackSpeed
        {
            get { return m_playbackSpeed; }
            set { m_playbackSpeed = value; }
        }

        public PointF[] Points
        {
            get { return m_points; }
            set { m_points = value; }
        }

        public string EnvelopeSourceFile
        {
            get { return m_envelopeSourceFile; }
            set { m_envelopeSourceFile = value; }
        }

        public float[] EnvelopeSignal
        {
            get { return m_envelopeSignal; }
            set { m_envelopeSignal = value; }
        }

        public uint TotalSample
        {
            get { return m_totalSamples; }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// The default curve is a straight ramp from level 1 at the start to 0 at the end.
        /// </summary>
        public EnvelopeModel()
        {
            m_points = new PointF[2];
            m_points[0] = new PointF(0, 1);
            m_points[1] = new PointF(1, 0);
        }

        /// <summary>
        /// Deep-copies the arrays, so the copy can be retimed or edited without touching the
        /// source. Subscribers of NewSegmentEvent are not copied. When other is null, only the
        /// field initializers apply, so m_points stays null here, unlike in the parameterless
        /// constructor.
        /// </summary>
        public EnvelopeModel(EnvelopeModel other)
        {
            if (other != null)
            {
                if (!other.Equals(this))
                {
                    m_envelopeMode = other.m_envelopeMode;
                    m_duration = other.m_duration;

                    if (other.m_points != null)
                    {
                        m_points = new PointF[other.m_points.Length];
                        for (int i = 0; i < m_points.Length; i++)
                        {
                            m_points[i] = new PointF(other.m_points[i].X, other.m_points[i].Y);
                        }
                    }
                    else
                    {
                        // A source without points gets the default ramp.
                        m_points = new PointF[2];
                        m_points[0] = new PointF(0, 1);
                        m_points[1] = new PointF(1, 0);
                    }

                    m_index = other.m_index;
                    m_currentPoint = other.m_currentPoint;

                    if (other.m_offsetsInSamples != null)
                    {
                        m_offsetsInSamples = new uint[other.m_offsetsInSamples.Length];
                        other.m_offsetsInSamples.CopyTo(m_offsetsInSamples, 0);
                    }

                    m_totalSamples = other.m_totalSamples;
                    m_envelopeSourceFile = other.m_envelopeSourceFile;
                    if (other.m_envelopeSignal != null)
                    {
                        m_envelopeSignal = new float[other.m_envelopeSignal.Length];
                        other.m_envelopeSignal.CopyTo(m_envelopeSignal, 0);
                    }
                    m_indexSignal = other.m_indexSignal;
                    m_playbackSpeed = other.m_playbackSpeed;

                    m_bLooping = other.m_bLooping;
                }
            }
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Converts each point's X into a sample offset of SampleRate × X × Duration / 1000; at
        /// 48000 Hz and 1000 ms, X = 0.25 gives 12000. The points array is stored by reference, so
        /// later edits to it change the levels without recomputing offsets. Playback is rewound to
        /// the start.
        /// </summary>
        public void Initialize(PointF[] points, float duration)
        {
            m_index = 0;
            m_duration = duration;
            m_points = points;

            if (m_points != null)
            {
                m_offsetsInSamples = new uint[m_points.Length];
                m_currentPoint = 0;

                for (int i = 0; i < m_points.Length; i++)
                {
                    m_offsetsInSamples[i] = (uint)(Globals.Settings.SampleRate * m_points[i].X * (m_duration / 1000));

                    // ensure points increase in time, except for the first and last points
                    if (0 < i && i != m_points.Length - 1 && m_offsetsInSamples[i] <= m_offsetsInSamples[i - 1])
                    {
                        // An interior point that rounds onto or before its predecessor is pushed
                        // one sample past it, so offsets 100, 100 become 100, 101 and no interior
                        // segment has zero length.
                        m_offsetsInSamples[i] = m_offsetsInSamples[i - 1] + 1;
                    }
                }
            }

            // Total curve length in samples; breakpoint playback stops, or loops, once m_index
            // reaches it.
            m_totalSamples = (uint)((m_duration / 1000) * Globals.Settings.SampleRate);

            m_indexSignal = 0;
        }

        /// <summary>
        /// Applies the same retiming as Initialize for a new duration while keeping the current
        /// points. It writes into the existing m_offsetsInSamples, so Initialize must already have
        /// run with a point array of the same length.
        /// </summary>
        public void ReInitialize(float duration)
        {
            m_index = 0;
            m_duration = duration;

            if (m_points != null)
            {
                m_currentPoint = 0;

                for (int i = 0; i < m_points.Length; i++)
                {
                    m_offsetsInSamples[i] = (uint)(Globals.Settings.SampleRate * m_points[i].X * (m_duration / 1000));

                    // ensure points increase in time, except for the first and last points
                    if (0 < i && i != m_points.Length - 1 && m_offsetsInSamples[i] <= m_offsetsInSamples[i - 1])
                    {
                        m_offsetsInSamples[i] = m_offsetsInSamples[i - 1] + 1;
                    }
                }
            }

            m_totalSamples = (uint)((m_duration / 1000) * Globals.Settings.SampleRate);

            m_indexSignal = 0;
        }

        /// <summary>
        /// Rewinds both the breakpoint position and the signal position without recomputing
        /// offsets.
        /// </summary>
        public void Retrigger()
        {
            m_index = 0;
            m_currentPoint = 0;
            m_indexSignal = 0;
        }

        /// <summary>
        /// Returns one envelope value per call. It advances by one sample in breakpoint mode, or by
        /// PlaybackSpeed in signal mode.
        /// </summary>
        public float Tick()
        {
            // The value stays 0 when there is no signal, when the signal has been read past its
            // end, or when a non-looping curve has finished.
            float returnValue = 0;

            // if defined by external file
            if (m_envelopeMode == EnvelopeMode.FromAnalysis)
            {
                if (m_envelopeSignal != null)
                {
                    // if not reached end of buffer
                    if (m_indexSignal < m_envelopeSignal.Length)
                    {
                        // The read position is truncated, not interpolated as it is in Process.
                        returnValue = m_envelopeSignal[(int)m_indexSignal];
                    }
                    // do not do anything once end is reached

                    m_indexSignal += m_playbackSpeed;
                }
            }
            // defined by multisegment definition
            else
            {
                if (m_index < m_totalSamples)
                {
                    uint lastIndex = (uint)(m_offsetsInSamples.Length - 1);

                    // Both indices are clamped, so the last breakpoint is reused instead of
                    // reading past the array.
                    uint index0 = Math.Min(m_currentPoint, lastIndex);
                    uint index1 = Math.Min(m_currentPoint + 1, lastIndex);

                    uint sampleIndex0 = m_offsetsInSamples[index0];
                    uint sampleIndex1 = m_offsetsInSamples[index1];

                    // Fraction of a sample inside envelope segment
                    float deltaAmount = (float)(m_index - sampleIndex0) / (sampleIndex1 - sampleIndex0);
                    // Clamped to 0..1 so the output never passes the segment's end levels. With
                    // offsets 0 and 48000 and m_index at 12000, the fraction is 0.25.
                    deltaAmount = Math.Max(Math.Min(deltaAmount, 1), 0);

                    returnValue =
                        Interpolation.Linear(m_points[index0].Y, m_points[index1].Y, deltaAmount);

                    // If current sample is at end of current segment and end envelope end has not been reached,
                    // increment current segment index
                    if (m_index == sampleIndex1 && index0 + 1 == index1)
                    {
                        m_currentPoint++;
                        // Reports the breakpoint just reached and the sample at which it was
                        // reached.
                        RaiseEvent(m_currentPoint, m_index);
                    }
                    m_index++;
                }
                else if (m_bLooping)
                {
                    // Looping restarts at the first breakpoint, emits its level on this call and
                    // reports segment 0 at time 0.
                    m_index = 0;
                    m_currentPoint = 0;
                    RaiseEvent(m_currentPoint, m_index);
                    returnValue = m_points[m_currentPoint].Y;
                    m_index++;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Binary search over ascending offsets for the index of the first entry greater than
        /// target, or the array length if there is none. Index 0 is never tested, so a target below
        /// the first entry still yields 1. With [0, 100, 200], target 150 gives 2 and target 250
        /// gives 3.
        /// </summary>
        private uint FirstElementGreaterThan(uint target, uint[] timeStamps)
        {
            int upper = timeStamps.Length;
            int lower = 0;
            while (upper > lower + 1)
            {
                int mid = ((upper - lower) / 2) + lower;
                if (timeStamps[mid] > target)
                {
                    upper = mid;
                }
                else
                {
                    lower = mid;
                }
            }
            return (uint)upper;
        }

        /// <summary>
        /// Fills buffer with one envelope value per element, each a2kRate samples apart, so a
        /// control-rate buffer covers a2kRate times its length in audio samples.
        /// </summary>
        public void Process(float[] buffer, int a2kRate = 1)
        {
            // Envelope from analysis is de facto not looping
            if (m_envelopeMode == EnvelopeMode.FromAnalysis)
            {
                if (m_envelopeSignal != null)
                {
                    // Reading stops one short of the end, so intIndex + 1 stays in range for
                    // interpolation.
                    float sourceSignalLength = (m_envelopeSignal.Length - 1);

                    for (int i = 0; i < buffer.Length; i++)
                    {
                        if (m_indexSignal < sourceSignalLength)
                        {
                            int intIndex = (int)m_indexSignal;
                            int intIndex2 = intIndex + 1;
                            // Fractional part of the read position, used to blend the two
                            // neighbouring signal samples.
                            float interpolation = m_indexSignal - intIndex;
                            buffer[i] = Interpolation.Linear(m_envelopeSignal[intIndex], m_envelopeSignal[intIndex2], interpolation);

                            m_indexSignal += m_playbackSpeed * a2kRate;
                        }
                        else
                        {
                            // Past the end, the last signal value is held for the rest of the
                            // buffer.
                            buffer[i] = m_envelopeSignal.Last();
                        }
                    }
                }
            }
            // Envelope defined by multiple segments
            else
            {
                // Reports the first segment when a block starts at position zero, because the
                // crossing loops below only report breakpoints after the current one.
                if (0 == m_index)
                {
                    RaiseEvent(0, 0);
                }

                uint a2krateUninit = (uint)a2kRate;
                uint numStamps = (uint)m_offsetsInSamples.Length;

                if (m_bLooping)
                {
                    for (int i = 0; i < buffer.Length; i++)
                    {
                        // x -= (x / n) * n is x modulo n. It wraps the segment start and its end
                        // point, so the last breakpoint connects back to the first.
                        m_currentPoint -= (m_currentPoint / numStamps) * numStamps;
                        uint index1 = m_currentPoint + 1;
                        index1 -= (index1 / numStamps) * numStamps;
                        uint sampleIndex0 = m_offsetsInSamples[m_currentPoint];
                        uint sampleIndex1 = m_offsetsInSamples[index1];

                        // Point is on a duration of zero
                        float deltaAmount = (float)(sampleIndex1 > sampleIndex0 ? (float)(m_index - sampleIndex0) / (sampleIndex1 - sampleIndex0) : 0);
                        // A segment whose end offset is not after its start uses fraction 0 and
                        // outputs its start level. This includes the wrap segment from the last
                        // breakpoint back to the first.
                        buffer[i] = Interpolation.Linear(m_points[m_currentPoint].Y, m_points[index1].Y, deltaAmount);

                        m_index += a2krateUninit;
                        // The position wraps at m_totalSamples, and the segment is then found
                        // again by search, so a step longer than a segment can pass several
                        // breakpoints at once.
                        m_index -= (m_index / m_totalSamples) * m_totalSamples;
                        uint next = FirstElementGreaterThan(m_index, m_offsetsInSamples);
                        m_currentPoint = next - 1;
                        next -= (next / numStamps) * numStamps;
                        // Raises an event for every breakpoint crossed by this step, wrapping past
                        // the end. With offsets [0, 100, 200], m_totalSamples 200 and a step of 1
                        // from 199, the position becomes 0 and next is 1, so events fire for point
                        // 2 and then point 0.
                        while (index1 != next)
                        {
                            RaiseEvent(index1, m_offsetsInSamples[index1]);
                            index1++;
                            index1 -= (index1 / numStamps) * numStamps;
                        }
                    }
                }
                // There's no looping
                else
                {
                    for (int i = 0; i < buffer.Length; i++)
                    {
                        // Plays only while the position is inside the curve and a following
                        // breakpoint exists.
                        if (m_index < m_totalSamples && m_currentPoint + 1 < numStamps)
                        {
                            uint index1 = m_currentPoint + 1;
                            uint sampleIndex0 = m_offsetsInSamples[m_currentPoint];
                            uint sampleIndex1 = m_offsetsInSamples[index1];

                            // Fraction of the way through the current segment at this position.
                            float deltaAmount = (float)(m_index - sampleIndex0) / (sampleIndex1 - sampleIndex0);
                            buffer[i] = Interpolation.Linear(m_points[m_currentPoint].Y, m_points[index1].Y, deltaAmount);

                            m_index += a2krateUninit;

                            uint next = FirstElementGreaterThan(m_index, m_offsetsInSamples);
                            // Reports each breakpoint passed by this step, in order. With offsets
                            // [0, 100, 200], position 99 and a step of 1, the position becomes 100
                            // and next is 2, so point 1 is reported at time 100 and segment 1
                            // becomes current.
                            while (index1 < next)
                            {
                                RaiseEvent(index1, m_offsetsInSamples[index1]);
                                index1++;
                            }
                            m_currentPoint = next - 1;
                        }
                        else
                        {
                            // Once the curve ends, the rest of the buffer gets the last
                            // breakpoint's level. The shared counter i also ends the outer loop.
                            for (; i < buffer.Length; ++i)
                            {
                                buffer[i] = m_points.Last().Y;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Layout: flags (bit 0 for signal mode, bit 1 for looping) and the duration in ms come
        /// first. Breakpoint mode then writes the no-asset marker, the point count and X/Y pairs;
        /// signal mode writes the source file asset reference and a zero point count. Padding to
        /// context.Alignment follows, and the returned size includes it.
        /// </summary>
        public uint WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            long start = writer.BaseStream.Position;

            uint flags = 0;
            if (EnvelopeMode.FromAnalysis == m_envelopeMode)
            {
                flags += 1;
            }
            if (m_bLooping == true)
            {
                flags += 2;
            }

            writer.Write(flags);
            writer.Write(m_duration);
            if (m_envelopeMode == EnvelopeMode.MultiSegment)
            {
                writer.Write(Patch.NO_EXTERNAL_ASSET);

                writer.Write(m_points.Length);
                for (int i = 0; i < m_points.Length; ++i)
                {
                    writer.Write(m_points[i].X);
                    writer.Write(m_points[i].Y);
                }
            }
            else
            {
                Patch.AddAsset(m_envelopeSourceFile, ref writer, ref context);
                writer.Write((uint)0);
            }

            writer.AlignToWord(context.Alignment);
            long end = writer.BaseStream.Position;
            return (uint)(end - start);
        }

        /// <summary>
        /// Reads back what Write produces: the mode by name, duration with invariant culture, and
        /// points from their x/y attributes. The signal's Base64 bytes are block-copied straight
        /// into floats, so it uses the byte order of the machine that wrote it.
        /// </summary>
        public void Read(ref XmlDocument xmlDoc)
        {
            XmlNode node = xmlDoc.SelectSingleNode("//EnvelopeModel");

            m_envelopeMode = (EnvelopeMode)Enum.Parse(typeof(EnvelopeMode),
                XmlUtils.GetParameter(node, "Mode", "value"));

            m_duration = Convert.ToSingle(XmlUtils.GetParameter(node, "Duration", "value"), CultureInfo.InvariantCulture);

            m_bLooping = Convert.ToBoolean(XmlUtils.GetParameter(node, "Looping", "value"));

            XmlNode pointsNode = node.SelectSingleNode("//Points");
            XmlNodeList pointList = pointsNode.SelectNodes("//Point");

            if (pointList != null)
            {
                // The point array is replaced with exactly as many entries as there are Point
                // elements.
                m_points = new PointF[pointList.Count];
                int i = 0;
                foreach (XmlNode pointInfo in pointList)
                {
                    float x = Convert.ToSingle(pointInfo.Attributes["x"].Value, CultureInfo.InvariantCulture);
                    float y = Convert.ToSingle(pointInfo.Attributes["y"].Value, CultureInfo.InvariantCulture);

                    m_points[i] = new PointF(x, y);

                    ++i;
                }
            }

            m_envelopeSourceFile = XmlUtils.GetParameter(node, "SourceFile", "Path");

            byte[] buffer = Convert.FromBase64String(node.SelectSingleNode("//EnvelopeSignal").InnerText);
            m_envelopeSignal = new float[buffer.Length / sizeof(float)];
            Buffer.BlockCopy(buffer, 0, m_envelopeSignal, 0, buffer.Length);
        }

        /// <summary>
        /// Elements are written in this order: Mode, Duration, Looping, Points, SourceFile,
        /// EnvelopeSignal. Floats use invariant culture so files read back the same under any
        /// locale.
        /// </summary>
        public void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("EnvelopeModel");

            XmlUtils.WriteElement("Mode", m_envelopeMode.ToString());

            XmlUtils.WriteElement("Duration", m_duration.ToString(CultureInfo.InvariantCulture));

            XmlUtils.WriteElement("Looping", m_bLooping.ToString());

            writer.WriteStartElement("Points");
            if (m_points != null)
            {
                for (int i = 0; i < m_points.Length; i++)
                {
                    writer.WriteStartElement("Point");
                    writer.WriteAttributeString("x", m_points[i].X.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("y", m_points[i].Y.ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();

            XmlUtils.WriteElement("SourceFile", "Path", m_envelopeSourceFile);

            writer.WriteStartElement("EnvelopeSignal");
            if (m_envelopeSignal != null)
            {
                // The signal is stored as its raw float bytes in Base64, matching the block copy
                // in Read.
                byte[] buffer = new byte[m_envelopeSignal.Length * sizeof(float)];
                Buffer.BlockCopy(m_envelopeSignal, 0, buffer, 0, buffer.Length);
                writer.WriteBase64(buffer, 0, buffer.Length);
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        /// <summary>
        /// The null check skips creating event arguments when nobody listens.
        /// </summary>
        private void RaiseEvent(uint segmentNumber, uint time)
        {
            if (NewSegmentEvent != null)
            {
                NewSegmentEvent(this, new CounterEventArgs(segmentNumber, time));
            }
        }

        #endregion Methods
    }

    /// <summary>
    /// Holds air-deflector filter settings and an analysed spectrum with its source path. Randomize
    /// draws new deflectors within the bounds declared below.
    /// </summary>
    public class SpectralModel
    {
        /// <summary>
        /// Randomize creates between 1 and this many deflectors, and each Min/Max pair bounds one
        /// random parameter.
        /// </summary>
        public const int MaxDeflectors = 8;

        public const float DeflectorMinQ = 0.1f;
        public const float DeflectorMaxQ = 50f;
        public const float DeflectorMinFreq = 10f;
        public const float DeflectorMaxFreq = 1000f;
        public const float DeflectorMinAmp = .1f;
        public const float DeflectorMaxAmp = 1f;
        public const float DeflectorMinGustiness = 0f;
        public const float DeflectorMaxGustiness = .3f;

        #region Member Variables

        /// <summary>
        /// Not read or written by any method of this class.
        /// </summary>
        [Obsolete]
        private SpectrumMode m_spectrumMode;
        private string m_spectrumSourceFile = "";
        private float[] m_spectrum;
        private List<AirDeflectorParams> m_airDeflectorParams;

        #endregion Member Variables


        #region Properties

        [Obsolete]
        public SpectrumMode Mode
        {
            get { return m_spectrumMode; }
            set { m_spectrumMode = value; }
        }

        public string SpectrumSourceFile
        {
            get { return m_spectrumSourceFile; }
            set { m_spectrumSourceFile = value; }
        }

        public float[] Spectrum
        {
            get { return m_spectrum; }
            set { m_spectrum = value; }
        }

        public List<AirDeflectorParams> AirDeflectorParams
        {
            get { return m_airDeflectorParams; }
            set { m_airDeflectorParams = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Starts with a single deflector: amplitude 1, gustiness 0.14, 200 Hz and Q 30, in the
        /// argument order used by Randomize.
        /// </summary>
        public SpectralModel()
        {
            m_airDeflectorParams = new List<AirDeflectorParams>();
            m_airDeflectorParams.Add(new AirDeflectorParams(1f, 0.14f, 200, 30f));
        }

        public void Randomize()
        {
            Random rnd = new Random();
            // Next(MaxDeflectors) yields 0 to 7, so the count is 1 to 8.
            int numDeflectors = rnd.Next(MaxDeflectors) + 1;
            m_airDeflectorParams.Clear();
            for (int i = 0; i < numDeflectors; i++)
            {
                // Each value is uniform in [min, max); for example, NextDouble 0.5 gives a
                // frequency of 10 + 0.5 × 990 = 505.
                float amp = DeflectorMinAmp + (float)rnd.NextDouble() * (DeflectorMaxAmp - DeflectorMinAmp);
                float gustiness = DeflectorMinGustiness + (float)rnd.NextDouble() * (DeflectorMaxGustiness - DeflectorMinGustiness);
                float freq = DeflectorMinFreq + (float)rnd.NextDouble() * (DeflectorMaxFreq - DeflectorMinFreq);
                float q = DeflectorMinQ + (float)rnd.NextDouble() * (DeflectorMaxQ - DeflectorMinQ);
                AirDeflectorParams param = new AirDeflectorParams(amp, gustiness, freq, q);
                m_airDeflectorParams.Add(param);

            }
        }

        /// <summary>
        /// Layout: the source-file asset reference, the deflector count, then four floats per
        /// deflector (amp, gustiness, center frequency, Q). Unlike EnvelopeModel, it adds no
        /// alignment padding.
        /// </summary>
        public uint WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            long start = writer.BaseStream.Position;

            Patch.AddAsset(m_spectrumSourceFile, ref writer, ref context);

            writer.Write((uint)m_airDeflectorParams.Count);
            foreach (AirDeflectorParams param in m_airDeflectorParams)
            {
                writer.Write(param.Amp);
                writer.Write(param.GustinessOffset);
                writer.Write(param.CenterFreq);
                writer.Write(param.Q);
            }

            long end = writer.BaseStream.Position;
            return (uint)(end - start);
        }

        /// <summary>
        /// Replaces the deflector list with the AirDeflector elements found, then restores the
        /// source path and the spectrum from Base64 float bytes.
        /// </summary>
        public void Read(ref XmlDocument xmlDoc)
        {
            XmlNode node = xmlDoc.SelectSingleNode("//SpectralModel");
            m_airDeflectorParams.Clear();
            XmlNode airDeflectorsNode = node.SelectSingleNode("//AirDeflectors");
            XmlNodeList airDeflector = airDeflectorsNode.SelectNodes("//AirDeflector");
            if (airDeflector != null)
            {

                foreach (XmlNode filterInfo in airDeflector)
                {
                    float amp = Convert.ToSingle(filterInfo.Attributes["Amp"].Value, CultureInfo.InvariantCulture);
                    float gustiness = Convert.ToSingle(filterInfo.Attributes["Gustiness"].Value, CultureInfo.InvariantCulture);
                    float centerFreq = Convert.ToSingle(filterInfo.Attributes["CenterFreq"].Value, CultureInfo.InvariantCulture);
                    float qFactor = Convert.ToSingle(filterInfo.Attributes["Q"].Value, CultureInfo.InvariantCulture);

                    m_airDeflectorParams.Add(new AirDeflectorParams(amp, gustiness, centerFreq, qFactor));
                }
            }

            m_spectrumSourceFile = XmlUtils.GetParameter(node, "SourceFile", "Path");

            byte[] buffer = Convert.FromBase64String(node.SelectSingleNode("//SpectralSignal").InnerText);
            m_spectrum = new float[buffer.Length / sizeof(float)];
            Buffer.BlockCopy(buffer, 0, m_spectrum, 0, buffer.Length);
        }

        /// <summary>
        /// Mirrors Read: deflector attributes Amp, Gustiness, CenterFreq and Q, then SourceFile and
        /// the spectrum.
        /// </summary>
        public void Write(ref XmlTextWriter writer)
        {
            //save filter params
            writer.WriteStartElement("SpectralModel");
            {
                writer.WriteStartElement("AirDeflectors");
                {
                    foreach (AirDeflectorParams param in m_airDeflectorParams)
                    {
                        writer.WriteStartElement("AirDeflector");
                        writer.WriteAttributeString("Amp", param.Amp.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("Gustiness", param.GustinessOffset.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("CenterFreq", param.CenterFreq.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("Q", param.Q.ToString(CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();

                XmlUtils.WriteElement("SourceFile", "Path", m_spectrumSourceFile);

                // The spectrum is written as raw float bytes in Base64; the element is left empty
                // when there is none.
                writer.WriteStartElement("SpectralSignal");
                if (m_spectrum != null)
                {
                    byte[] buffer = new byte[m_spectrum.Length * sizeof(float)];
                    Buffer.BlockCopy(m_spectrum, 0, buffer, 0, buffer.Length);
                    writer.WriteBase64(buffer, 0, buffer.Length);
                }
                writer.WriteEndElement();

            }
            writer.WriteEndElement();
        }

        #endregion Methods

        [Obsolete]
        public enum SpectrumMode
        {
            BandpassFilters = 0,
            FromAnalysis
        }
    }
}
