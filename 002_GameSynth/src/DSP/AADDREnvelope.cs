/*
 * Produces a piecewise-linear amplitude envelope through six (time, amplitude) points named A1,
 * A2, D1, D2, R and END, after an optional start delay. Points are set in seconds through
 * SetPoints or the per-point setters, and Init turns them into sample counts at the given rate.
 * Tick then advances one sample per call: it ramps from amplitude 0 at sample 0 to the A1 point,
 * interpolates between consecutive points, and returns zero with IsDone set once END is reached.
 * Setter calls after Init do not reach the sample table until Init runs again.
 */
namespace GameSynth.DSP
{
    internal class AADDREnvelope : PolyphonicVoice
    {
        /// <summary>
        /// Indices into the point arrays; END is also the segment index at which Tick stops.
        /// </summary>
        private const int A1 = 0;        private const int A2 = 1;        private const int D1 = 2;        private const int D2 = 3;        private const int R = 4;        private const int END = 5;
        /// <summary>
        /// m_segIdx is -1 during the lead-in segment from (0, 0) to the first point; m_t0/m_t1 and
        /// m_y0/m_y1 hold the current segment's sample bounds and amplitudes.
        /// </summary>
        private float[] m_timeStamps;        private int[] m_timeStampsInSamples;        private float[] m_amplitude;        private int m_timeStamp;        private int m_t0;        private int m_t1;        private int m_segIdx;        private float m_deltaT;        private float m_y0;        private float m_y1;        private int m_delaySample;        private bool m_isDone;
        /// <summary>
        /// Counted in samples, not seconds: Init copies it straight into the delay used by Tick.
        /// </summary>
        public int Delay { get; set; }
        public float GetDuration()
        {
            return m_timeStamps[END];
        }
        public int GetDurationInSamples()
        {
            return m_timeStampsInSamples[END];
        }
        /// <summary>
        /// Reads interleaved time/amplitude pairs into consecutive points from A1 on, so the array
        /// needs an even length of at most 12.
        /// </summary>
        public void SetPoints(float[] points)
        {
            var src = 0;
            var dst = 0;
            while (src < points.Length)
            {
                m_timeStamps[dst] = points[src++];
                m_amplitude[dst] = points[src++];
                dst++;
            }
        }
        public void SetA1(float t, float amp)
        {
            m_timeStamps[A1] = t;
            m_amplitude[A1] = amp;
        }
        public void SetA2(float t, float amp)
        {
            m_timeStamps[A2] = t;
            m_amplitude[A2] = amp;
        }
        public void SetD1(float t, float amp)
        {
            m_timeStamps[D1] = t;
            m_amplitude[D1] = amp;
        }
        public void SetD2(float t, float amp)
        {
            m_timeStamps[D2] = t;
            m_amplitude[D2] = amp;
        }
        public void SetR(float t, float amp)
        {
            m_timeStamps[R] = t;
            m_amplitude[R] = amp;
        }
        public void SetEnd(float t, float amp)
        {
            m_timeStamps[END] = t;
            m_amplitude[END] = amp;
        }
        public AADDREnvelope()
        {
            m_timeStamps = new float[6];
            m_amplitude = new float[6];
        }
        /// <summary>
        /// Converts every point to samples, so the points must be set before this is called. It
        /// also rebuilds the segment state, as Reset does.
        /// </summary>
        public void Init(float sampleRate)
        {
            m_timeStampsInSamples = new int[6];
            m_timeStamp = 0;
            for (int i = 0; i < m_timeStampsInSamples.Length; ++i)
                m_timeStampsInSamples[i] = ToSample(m_timeStamps[i], sampleRate);
            m_segIdx = -1;
            m_t0 = 0;
            m_t1 = m_timeStampsInSamples[0];
            m_y0 = 0;
            m_y1 = m_amplitude[0];
            m_deltaT = m_t1 - m_t0;
            m_delaySample = Delay;
            m_isDone = false;
        }
        /// <summary>
        /// Keeps the sample table and delay from the last Init; before any Init the lead-in segment
        /// has zero length.
        /// </summary>
        public override void Reset()
        {
            m_timeStamp = 0;
            m_segIdx = -1;
            m_t0 = 0;
            m_t1 = m_timeStampsInSamples != null ? m_timeStampsInSamples[0] : 0;
            m_y0 = 0;
            m_y1 = m_amplitude[0];
            m_deltaT = m_t1 - m_t0;
            m_isDone = false;
        }
        public override bool IsDone { get { return m_isDone; } }
        public override float Tick()
        {
            // The delay is applied by offsetting the counter, so the envelope's own time starts at
            // 0 once Delay samples have passed.
            int timeStamp = m_timeStamp - m_delaySample;
            if (timeStamp < 0)
            {
                m_timeStamp++;
                return 0;
            }
            if (m_isDone == true)
                return 0;
            float output;
            // Example: A1 at 0.01 s with amplitude 1 at 44100 Hz makes the lead-in run from sample
            // 0 to 441, so sample 220 outputs 220/441, about 0.5.
            if (timeStamp >= m_t0 && timeStamp < m_t1)
            {
                output = GetOutput(timeStamp);
            }
            else
            {
                // Moves past every segment whose end is at or before the current time, so
                // zero-length segments (equal times) are skipped without a division by zero; point
                // times are assumed not to decrease.
                do
                {
                    m_segIdx++;
                    if (m_segIdx == END)
                    {
                        m_isDone = true;
                        return 0;
                    }
                    m_t0 = m_timeStampsInSamples[m_segIdx];
                    m_t1 = m_timeStampsInSamples[m_segIdx + 1];
                    m_deltaT = m_t1 - m_t0;
                    m_y0 = m_amplitude[m_segIdx];
                    m_y1 = m_amplitude[m_segIdx + 1];
                }while (timeStamp >= m_t1);
                output = GetOutput(timeStamp);
            }
            m_timeStamp++;
            return output;
        }
        private float GetOutput(int t)
        {
            float p = (t - m_t0) / m_deltaT;
            return (m_y0 * (1 - p)) + (m_y1 * p);
        }
        /// <summary>
        /// Rounds to the nearest sample, e.g. 0.01 s at 44100 Hz gives 441.
        /// </summary>
        private int ToSample(float t, float fs)
        {
            return (int)(t * fs + 0.5f);
        }
    }
}
