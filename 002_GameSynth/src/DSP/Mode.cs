/*
 * Holds one vibration mode's frequency, damping and amplitude, plus an optional breakpoint
 * envelope that it supplies to ModalResonator sample by sample. InitEnvelope converts the
 * envelope's X values from seconds into sample positions and must run before GetEnvelope.
 * GetEnvelope then interpolates between breakpoints while a read position advances by the damping
 * value on each call. Write stores the values as XML, with the envelope as deflate-compressed,
 * base64 text; Read and ReadEnvelope reverse that.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Xml;
using System.Globalization;

namespace GameSynth.DSP
{
    public class Mode : System.IComparable
    {
        private float m_amplitude;
        private float m_frequency;
        private float m_damping;
        /// <summary>
        /// Null means the resonator runs this mode as an oscillator instead of reading the
        /// envelope.
        /// </summary>
        private PointF[] m_envelope;

        /// <summary>
        /// Breakpoint positions in samples, the fractional read position that advances by Damping,
        /// and the index of the breakpoint starting the current segment.
        /// </summary>
        private uint[] m_envPoints;
        private float m_envIndex;
        private uint m_currentPoint;

        public float Amplitude
        {
            get { return m_amplitude; }
            set { m_amplitude = value; }
        }

        public float Frequency
        {
            get { return m_frequency; }
            set { m_frequency = value; }
        }

        public float Damping
        {
            get { return m_damping; }
            set { m_damping = value; }
        }

        public PointF[] Envelope
        {
            get { return m_envelope; }
            set { m_envelope = value; }
        }

        public Mode(float frequency, float damping, float amplitude)
        {
            m_frequency = frequency;
            m_damping = damping;
            m_amplitude = amplitude;
            m_envelope = null;
        }

        public void InitEnvelope()
        {
            if (m_envelope != null)
            {
                m_envPoints = new uint[m_envelope.Length];
                for (uint i = 0; i < m_envelope.Length; i++)
                {
                    // X is in seconds and is truncated: 0.5 at 48000 Hz gives sample 24000.
                    m_envPoints[i] = (uint)(m_envelope[i].X * Globals.Settings.SampleRate);
                }
                m_currentPoint = 0;
                m_envIndex = 0.0f;
            }
        }

        /// <summary>
        /// Scales Y so the largest becomes norm: a max of 2 with norm 1 halves every Y. If no Y
        /// exceeds 0, max stays 0 and the division yields infinity or NaN.
        /// </summary>
        public void NormalizeEnvelope(float norm)
        {
            if (m_envelope != null)
            {
                float max = 0;
                foreach (PointF p in m_envelope)
                {
                    if (p.Y > max) max = p.Y;
                }

                for (uint i = 0; i < m_envelope.Length; i++)
                {
                    // Writing through the array index changes the stored PointF; PointF is a value
                    // type, so changing a foreach copy would not.
                    m_envelope[i].Y = (m_envelope[i].Y / max) * norm;
                }
            }
        }

        public float GetEnvelope()
        {
            float output = 0.0f;
            if (m_envelope != null)
            {
                // Moves at most one breakpoint per call; past the last segment it returns 0
                // without advancing the position. At least two breakpoints are needed.
                if (m_envIndex > m_envPoints[(int)m_currentPoint + 1])
                {
                    if (m_currentPoint == m_envPoints.Length - 2)
                    {
                        return 0.0f;
                    }
                    else
                    {
                        m_currentPoint++;
                    }
                }
                // Fraction of the way through the segment: breakpoints at 0 and 1000 with position
                // 250 give 0.25, a quarter of the way between the two Y values. Two breakpoints on
                // the same sample make the divisor 0.
                float ln = ((float)m_envIndex - (float)m_envPoints[(int)m_currentPoint])/(float)(m_envPoints[(int)m_currentPoint+1]- m_envPoints[(int)m_currentPoint]);

                output = m_envelope[m_currentPoint].Y + (m_envelope[m_currentPoint + 1].Y - m_envelope[m_currentPoint].Y) * ln;
            }
            // Damping sets the playback rate: 2 moves through the envelope twice as fast as 1.
            m_envIndex += m_damping;
            return output;
        }

        /// <summary>
        /// Declared without override, so it runs only through a Mode-typed reference.
        /// </summary>
        public string ToString()
        {
            return "Frequency = " + m_frequency.ToString() + " - Damping = " + m_damping.ToString() + " - Amplitude = " + m_amplitude.ToString();
        }

        public int CompareTo(object obj)
        {
            // Orders by descending amplitude: when this mode's amplitude is larger the result is
            // negative and it sorts first. A non-Mode argument throws on the cast.
            return Math.Sign(((Mode)obj).m_amplitude - this.m_amplitude);
        }

        #region [ Serialization ]

        public void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("Mode");
            XmlUtils.WriteElement("Amplitude", this.Amplitude.ToString(CultureInfo.InvariantCulture));
            XmlUtils.WriteElement("Frequency", this.Frequency.ToString(CultureInfo.InvariantCulture));
            XmlUtils.WriteElement("Damping", this.Damping.ToString(CultureInfo.InvariantCulture));

            if (Envelope != null)
            {
                XmlUtils.WriteElement("Envelope", WriteCompressedEnvelopeData());
            }
            writer.WriteEndElement();
        }

        private string WriteCompressedEnvelopeData()
        {
            string s = string.Empty;
            CultureInfo ci = CultureInfo.InvariantCulture;

            for (int i = 0; i < Envelope.Length; i++)
            {
                PointF p = Envelope[i];
                // Pairs are written as x,y with invariant-culture numbers and single spaces
                // between them, the format ReadEnvelope splits on, e.g. 0,0 0.5,1.
                string point = p.X.ToString(ci) + "," + p.Y.ToString(ci);
                if (i != Envelope.Length - 1)
                {
                    point += " ";
                }
                s += point;
            }


            byte[] data = System.Text.Encoding.UTF8.GetBytes(s);
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                // leaveOpen is true so ms stays usable after ds closes; closing ds first flushes
                // the compressed bytes that ToArray then collects.
                using (System.IO.Compression.DeflateStream ds = new System.IO.Compression.DeflateStream(ms, System.IO.Compression.CompressionMode.Compress, true))
                {
                    ds.Write(data, 0, data.Length);
                    ds.Close();
                }
                data = ms.ToArray();
                ms.Close();
            }

            return System.Convert.ToBase64String(data);
        }

        public void Read(XmlNode node)
        {
            // Invariant culture matches Write; a malformed number throws.
            Amplitude = System.Convert.ToSingle(XmlUtils.GetParameter(node, "Amplitude", "value"), CultureInfo.InvariantCulture);
            Frequency = System.Convert.ToSingle(XmlUtils.GetParameter(node, "Frequency", "value"), CultureInfo.InvariantCulture);
            Damping = System.Convert.ToSingle(XmlUtils.GetParameter(node, "Damping", "value"), CultureInfo.InvariantCulture);
            Envelope = ReadEnvelope(node);
        }

        public PointF[] ReadEnvelope(XmlNode node)
        {
            // Without an Envelope child this returns null, leaving the mode oscillator-driven.
            if (node.SelectSingleNode("Envelope") != null)
            {
                byte[] data = System.Convert.FromBase64String(XmlUtils.GetParameter(node, "Envelope", "value"));
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream(data))
                {
                    using (System.IO.Compression.DeflateStream ds = new System.IO.Compression.DeflateStream(ms, System.IO.Compression.CompressionMode.Decompress))
                    {
                        using (System.IO.MemoryStream ts = new System.IO.MemoryStream())
                        {
                            ds.CopyTo(ts);
                            data = ts.ToArray();
                            ts.Close();
                        }
                        ds.Close();
                    }
                    ms.Close();
                }


                string line = System.Text.Encoding.UTF8.GetString(data);

                string[] coords = line.Split(new char[] { ' ' });
                CultureInfo ci = CultureInfo.InvariantCulture;
                List<PointF> points = new List<PointF>();

                foreach (string c in coords)
                {
                    string[] xy = c.Split(new char[] { ',' });
                    // An empty or malformed pair throws on conversion, and a pair without a comma
                    // throws when xy[1] is read.
                    float x = System.Convert.ToSingle(xy[0], ci);
                    float y = System.Convert.ToSingle(xy[1], ci);
                    points.Add(new PointF(x, y));
                }

                return points.ToArray();
            }
            else
            {
                return null;
            }
        }

        #endregion
    }
}
