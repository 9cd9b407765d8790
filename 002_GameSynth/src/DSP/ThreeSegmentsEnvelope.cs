/*
 * Envelope of three linear segments through four (level, time in seconds) points. The static
 * builders derive those points for amplitude and frequency shapes; Init converts the times to
 * strictly increasing sample counts and must run before Tick. Tick returns 0 before the first
 * point, interpolates within the current segment, returns the reached point's level on the sample
 * where a segment ends, and after the last point either restarts from sample 0 or sets IsDone and
 * holds the last level.
 */
using System;
namespace GameSynth.DSP
{
    internal class ThreeSegmentsEnvelope : IEnvelope
    {
        float[] m_y;
        float[] m_t;
        int[] m_s;
        int m_currentIdx;
        int m_t0;
        int m_t1;
        float m_y0;
        float m_y1;
        float m_segLength;
        float m_lastValue;
        float m_fs;
        int m_timeStamp;
        private bool m_key = true;
        private bool m_loop;
        private bool m_isDone;

        public bool KeyOn { get { return m_key; } set { m_key = value; } }
        /// <summary>
        /// Reads and writes the last point's time in seconds.
        /// </summary>
        public float Duration { get { return m_t[3]; } set { m_t[3] = value; } }
        public bool Looping { get { return m_loop; } set { m_loop = value; } }
        public bool IsDone { get { return m_isDone; } }

        private int m_durationInSample = 44100;

        /// <summary>
        /// attack and sustain are 0-to-1 shape controls, and the first and last levels stay 0.
        /// Below 0.5 the curve rises to a sustain level and then to a late peak; from 0.5 up it
        /// peaks early and falls to the sustain level. Example with duration 1, sustain 0.5, coeff
        /// 2: attack 0.25 gives 0, about 0.25 at 0.375 s, 1 at 0.75 s, 0 at 1 s; attack 0.75 gives
        /// 0, 1 at 0.25 s, about 0.25 at 0.625 s, 0 at 1 s.
        /// </summary>
        public static ThreeSegmentsEnvelope GetAmplitudeEnvelope(float duration, float attack, float sustain, float coeff = 2, float delay = 0)
        {
            attack = MathUtils.Clamp(attack, 0, 1);
            sustain = MathUtils.Clamp(sustain, 0, 1);
            // A floor on coeff keeps the power exponent positive, so sustain 0 maps to the 0.0001
            // level rather than 1.
            if (coeff < 0.001f)
                coeff = 0.001f;
            float[] y = new float[4];
            float[] t = new float[4];
            t[3] = duration;
            if (attack < 0.5f)
            {
                t[2] = duration * 0.9999f * (1f - attack);
                t[1] = t[2] * (1f - (sustain * 0.9999f));
                y[1] = 0.0001f + ((float)Math.Pow(sustain, coeff)) * 0.9999f;
                y[2] = 1;
            }
            else
            {
                t[1] = duration * (1f - attack) * 0.9999f;
                t[2] = t[1] + ((duration - t[1]) * ((sustain * 0.9999f) + 0.0001f));
                y[1] = 1f;
                y[2] = 0.0001f + ((float)Math.Pow(sustain, coeff)) * 0.9999f;
            }
            MathUtils.ArrayAdd(t, delay);
            return new ThreeSegmentsEnvelope(y, t);
        }

        public static ThreeSegmentsEnvelope GetFrequencyEnvelope(float duration, float startY, float endY, float centroidX, float centroidY, float delay = 0)
        {
            // The centroid (t1, y1) is not itself a point: the inner points lie halfway from the
            // start to it and halfway from it to the end. Example: duration 1, 100 to 200,
            // centroid (0.5, 0.5) gives (0, 100), (0.25, 125), (0.75, 175), (1, 200), a straight
            // line.
            float t1 = duration * MathUtils.Clamp(centroidX, 0, 1) + delay;
            float t2 = duration + delay;
            float y1 = MathUtils.Clamp(centroidY, 0, 1) * (endY - startY) + startY;
            return new ThreeSegmentsEnvelope(new float[4] { startY, (y1 + startY) * 0.5f, (y1 + endY) * 0.5f, endY }, new float[4] { delay, (delay + t1) * 0.5f, (t2 + t1) * 0.5f, t2 });
        }
        public static ThreeSegmentsEnvelope GetFrequencyEnvelope(float duration, System.Tuple<float, float> range, System.Tuple<float, float> centroid, float delay = 0)
        {
            return GetFrequencyEnvelope(duration, range.Item1, range.Item2, centroid.Item1, centroid.Item2, delay);
        }

        public ThreeSegmentsEnvelope()
        {
            m_y = new float[4];
            m_t = new float[4];
            m_s = new int[4];
        }
        public ThreeSegmentsEnvelope(float[] values, float[] timeInSeconds)
        {
            m_y = new float[4];
            m_t = new float[4];
            m_s = new int[4];
            SetPoints(values, timeInSeconds);
        }

        public void ScaleYValues(float scale, float offset)
        {
            for (int i = 0; i < m_y.Length; ++i)
                m_y[i] = m_y[i] * scale + offset;
        }
        public void SetPoint(int index, float value, float time)
        {
            m_y[index] = value;
            m_t[index] = time;
        }
        public float GetXValue(int index)
        {
            return m_t[index];
        }
        public void SetPoints(float[] values, float[] timeInSeconds)
        {
            // Both arrays must hold at least four values; only the first four are used.
            System.Array.Copy(values, m_y, 4);
            System.Array.Copy(timeInSeconds, m_t, 4);
        }
        public void ShiftPoints(float time)
        {
            MathUtils.ArrayAdd(m_t, time);
        }

        public void Init(float sampleRate)
        {
            m_fs = sampleRate;
            m_isDone = false;
            m_currentIdx = 1;
            for (int i = 0; i < m_t.Length; ++i)
            {
                m_s[i] = (int)(m_t[i] * m_fs + 0.5f);
                // Forces each point at least one sample after the one before, so no segment has
                // zero length; e.g. times 0, 0, 0.5, 1 at 100 Hz become samples 0, 1, 50, 100.
                if (i > 0 && m_s[i - 1] >= m_s[i])
                    m_s[i] = m_s[i - 1] + 1;
            }
            m_t0 = m_s[0];
            m_t1 = m_s[1];
            m_y0 = m_y[0];
            m_y1 = m_y[1];
            m_segLength = m_t1 - m_t0;
            m_lastValue = m_y[m_y.Length - 1];
            m_durationInSample = m_s[3];
            m_timeStamp = 0;
        }

        public void Reset()
        {
            m_timeStamp = 0;
        }

        public float Tick()
        {
            if (KeyOn == true)
            {
                if (m_isDone == true)
                    return m_lastValue;
                if(m_timeStamp < m_t0){
                    m_timeStamp++;
                    return 0;
                }
                    
                if (m_timeStamp < m_t1)
                {
                    float frac = (m_timeStamp - m_t0) / m_segLength;
                    m_timeStamp++;
                    return (m_y0 * (1f - frac)) + (m_y1 * frac);
                }
                // On the sample at a segment's end, the reached point becomes the new start, its
                // level is returned, and the next segment is loaded below.
                m_t0 = m_t1;
                m_y0 = m_y1;
                m_currentIdx++;
                m_timeStamp++;
                if (m_currentIdx == m_s.Length)
                {
                    // Looping sets the counter to 0, so any lead-in before the first point repeats
                    // each cycle.
                    if (Looping == true)
                    {
                        m_currentIdx = 1;
                        m_timeStamp = 0;
                        m_t0 = m_s[0];
                        m_t1 = m_s[1];
                        m_y0 = m_y[0];
                        m_y1 = m_y[1];
                        m_segLength = m_t1 - m_t0;
                        return m_lastValue;
                    }
                    else
                    {
                        m_isDone = true;
                        return m_lastValue;
                    }
                }
                m_t1 = m_s[m_currentIdx];
                m_y1 = m_y[m_currentIdx];
                m_segLength = m_t1 - m_t0;
                return m_y0;
            }
            return 0;
        }
    }
}
