/*
 * Drives one automation value over time by playing a point curve through an envelope, either one
 * sample per call or a whole buffer at a time, and saves or loads that curve as XML or binary.
 * Init must run before either Process overload because it creates the envelope they read. m_index
 * counts consumed samples against m_totalSamples to decide when a non-looping curve is finished.
 * After that point, the last produced value is held. In the per-sample path, a line ramp can
 * smooth envelope output before it reaches LastValue.
 */
using System;
using System.Linq;
using System.Xml;
using System.Globalization;

using GameSynth.Export;
using GameSynth.DSP;

namespace GameSynth.Data
{
    public class AutomationCurve
    {
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        public float Duration
        {
            get { return m_duration; }
            // Duration is in seconds, but the envelope takes milliseconds. Once Init has built the
            // envelope, the sample count is taken from the envelope; before that it is derived
            // directly, e.g. 2.0 s at 48000 Hz gives 96000 samples.
            set 
            { 
                m_duration = value;
                if (m_envelope != null)
                {
                    m_envelope.ReInitialize(value * 1000.0f);
                    m_totalSamples = m_envelope.TotalSample;
                }
                else
                {
                    m_totalSamples = (uint)(m_duration * Globals.Settings.SampleRate);
                }
            }
        }
        public bool Looping
        {
            get { return m_bLooping; }
            set { m_bLooping = value; }
        }
        public Curve Curve
        {
            get { return m_curve; }
            set { m_curve = value; }
        }
        public float LastValue
        {
            get { return m_lastValue; }
            set { m_lastValue = value; }
        }
        public int ColorIndex
        {
            get { return m_colorIndex; }
            set { m_colorIndex = value; }
        }
        public bool IsFinished
        {
            get { return m_isFinished; } 
            private set { m_isFinished = value; }
        }
        public bool UseSmoothing
        {
            get { return m_useSmoothing; }
            set { m_useSmoothing = value; }
        }

        public AutomationCurve()
        {
        }
        /// <summary>
        /// Deep copies the line ramp, curve and envelope so the copy can be played independently.
        /// When other is null or equal to this, the fields keep their defaults.
        /// </summary>
        public AutomationCurve(AutomationCurve other)
        {
            if (other != null && (!other.Equals(this)))
            {
                if (other != null)
                {
                    m_name = other.m_name;
                    m_duration = other.m_duration;
                    m_lineRamp = new LineRamp(other.m_lineRamp);
                    m_bLooping = other.m_bLooping;
                    m_isFinished = other.m_isFinished;
                    if (other.m_curve != null)
                    {
                        m_curve = new Curve(other.m_curve);
                    }
                    m_lastValue = other.m_lastValue;
                    m_totalSamples = other.m_totalSamples;
                    m_index = other.m_index;
                    if (other.m_envelope != null)
                    {
                        m_envelope = new EnvelopeModel(other.m_envelope);
                    }
                    m_colorIndex = other.m_colorIndex;
                }
            }
        }

        /// <summary>
        /// Must run before Process and after Curve and Duration are set, since it reads
        /// m_curve.Data and both Process overloads use the envelope it creates.
        /// </summary>
        public void Init()
        {
            m_envelope = new EnvelopeModel();
            m_envelope.Points = m_curve.Data;
            m_envelope.Mode = EnvelopeModel.EnvelopeMode.MultiSegment;
            m_envelope.Duration = m_duration;   // second
            m_envelope.Looping = m_bLooping;

            m_envelope.Initialize(m_envelope.Points, m_envelope.Duration * 1000.0f);    // milisecond
            // This sets the end point from duration times sample rate, not from the envelope's own
            // count as the Duration setter does.
            m_totalSamples = (uint)(m_duration * Globals.Settings.SampleRate);
            m_index = 0;
            // The delay is 10 ms of samples, e.g. 480 at 48 kHz.
            m_lineRamp.SetDelay((int)(0.01f * Globals.Settings.SampleRate));
            // Starting the ramp at the first point's Y keeps smoothing from gliding up from zero
            // at the start. An empty curve starts at 0.
            if (m_curve.Data.Length > 0)
            {
                m_lineRamp.ToTarget(m_curve.Data[0].Y);
            }
            else
            {
                m_lineRamp.ToTarget(0.0f);
            }
            m_isFinished = false;
        }
        /// <summary>
        /// Restarts playback without rebuilding the envelope. It is safe to call before Init
        /// because the envelope is only retriggered when it exists.
        /// </summary>
        public void ReTrigger()
        {
            if (m_envelope != null)
            {
                m_envelope.Retrigger();
            }
            m_index = 0;
            m_lastValue = 0.0f;
            m_isFinished = false;
        }
        /// <summary>
        /// Produces one sample per call. Once past the end of a non-looping curve, the envelope is
        /// no longer ticked.
        /// </summary>
        public void Process()
        {
            if (m_useSmoothing)
            {
                if (m_index < m_totalSamples || m_bLooping)
                {
                    m_lineRamp.SetTarget(m_envelope.Tick());
                    m_isFinished = false;
                }
                else
                {
                    m_isFinished = true;
                }
                // The ramp keeps ticking after the end, so with smoothing the output still glides
                // to the last target rather than stopping.
                m_lastValue = m_lineRamp.Tick();
            }
            else
            {
                if (m_index < m_totalSamples || m_bLooping)
                {
                    m_lastValue = m_envelope.Tick();
                    m_isFinished = false;
                }
                else
                {
                    m_isFinished = true;
                }
            }
            ++m_index;
        }
        /// <summary>
        /// The end check happens once per block, so a block that crosses the end is still rendered
        /// entirely by the envelope.
        /// </summary>
        public void Process(float[] buffer, int a2kRate)
        {
            // only process if we're not complete
            if (m_index < m_totalSamples || m_bLooping)
            {
                m_envelope.Process(buffer, a2kRate);
                m_isFinished = false;
            }
            else
            {   // if we are complete, set to be the LastValue
                for (int i = 0; i < buffer.Length; ++i)
                {
                    buffer[i] = m_lastValue;
                }
                m_isFinished = true;
            }

            // LINQ Last throws on an empty array, so buffer must hold at least one sample.
            m_lastValue = buffer.Last();
            m_index += (uint)buffer.Length;
        }
        public void Terminate()
        {
        }

        /// <summary>
        /// Field order here must match CalculateBinarySize: duration float, looping as a 0/1 uint,
        /// then the curve's point count and X/Y pairs, then word alignment.
        /// </summary>
        public void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            writer.Write(m_duration);
            writer.Write(Convert.ToUInt32(m_bLooping));
            m_curve.WriteBinary(ref writer, ref context);
            writer.AlignToWord(context.Alignment);
        }
        /// <summary>
        /// Each point adds 8 bytes, e.g. two points give 4 + 4 + 4 + 16 = 28 bytes before the
        /// context adds padding.
        /// </summary>
        public uint CalculateBinarySize(ref BinaryContext context)
        {
            // Update this every time the WriteBinary() function is updated
            uint size = 0;
            size += sizeof(float);  // duration
            size += sizeof(uint);   // looping
            size += sizeof(uint);   // point count
            size += (uint)(m_curve.Data.Length * sizeof(float) * 2);
            size += context.GetPaddingSize(size);

            return size;
        }

        // -- XML

        public void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("AutomationCurve");
            XmlUtils.WriteElement("Name", m_name);
            XmlUtils.WriteElement("Duration", m_duration.ToString(CultureInfo.InvariantCulture));
            m_curve.Write(ref writer);
            XmlUtils.WriteElement("ColorIndex", m_colorIndex.ToString());
            XmlUtils.WriteElement("IsLoop", m_bLooping.ToString());

            writer.WriteEndElement();
        }
        /// <summary>
        /// Reads what Write produced, parsing Duration with the invariant culture so the decimal
        /// separator does not depend on the machine locale.
        /// </summary>
        public void Read(XmlNode parentNode)
        {
            m_name = XmlUtils.GetValue(parentNode, "Name");
            m_duration = Convert.ToSingle(XmlUtils.GetValue(parentNode, "Duration"), CultureInfo.InvariantCulture);
            m_curve.Read(parentNode);
            {
                // A missing ColorIndex, or any value of 16 or more, becomes -1.
                if (parentNode.SelectSingleNode("ColorIndex") != null)
                {
                    m_colorIndex = int.Parse(XmlUtils.GetValue(parentNode, "ColorIndex"));
                }
                else
                {
                    m_colorIndex = -1;
                }
                if (m_colorIndex >= 16)
                {
                    m_colorIndex = -1;
                }
            }
            // Older data without IsLoop loads as non-looping.
            if (parentNode.SelectSingleNode("IsLoop") != null)
            {
                m_bLooping = bool.Parse(XmlUtils.GetValue(parentNode, "IsLoop"));
            }
            else
            {
                m_bLooping = false;
            }
        }

        private string m_name = "";
        private float m_duration = 1.0f;
        /// <summary>
        /// Smooths per-sample output when UseSmoothing is on. Init sets its delay and start value.
        /// </summary>
        private LineRamp m_lineRamp = new LineRamp(0.0f, 50);
        private bool m_bLooping = false;
        private bool m_isFinished = false;
        private bool m_useSmoothing = true;

        private Curve m_curve = new Curve();
        private float m_lastValue = 0.0f;
        private uint m_totalSamples = 0;
        private uint m_index = 0;
        private int m_colorIndex = -1;

        /// <summary>
        /// Stays null until Init runs.
        /// </summary>
        private EnvelopeModel m_envelope;
    }
}
