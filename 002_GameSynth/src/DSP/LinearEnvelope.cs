/*
 * Breakpoint envelope whose points hold x as a fraction of the duration (0 to 1) and y as a level.
 * Points come from interleaved (x, y) data, a size, HardAttack or the point setters; Initialize
 * then sets the step so x runs from 0 to 1 over duration seconds. Each Tick finds the first point
 * ahead of the current phase, interpolates linearly from the point before it, and advances the
 * phase; at the end it loops to the start or holds the last output. RandomizePoint and RandomizeY
 * perturb the table in place using the caller's Random.
 */
using System;
namespace GameSynth.DSP
{
    internal class LinearEnvelope : IEnvelope
    {
        private int m_index;
        private int m_timeStamp;
        private float m_lastValue;
        private float[] m_x;
        private float[] m_y;
        private float m_phase;
        private float m_inc;
        private float m_duration;
        private float m_fs;
        public bool KeyOn { get { return m_keyOn; } set { m_keyOn = value; } }
        public float Duration { get { return m_duration; } set { } }
        public bool Looping { get; set; }
        public bool IsDone { get { return m_isDone; } set { m_isDone = value; } }
        private bool m_keyOn = true;
        /// <summary>
        /// Starts as done, so Tick before Initialize or Reset only returns the initial last value
        /// of 0.
        /// </summary>
        private bool m_isDone = true;

        public int Count { get { return m_x.Length; } }
        public LinearEnvelope()
        {
        }

        public LinearEnvelope(float[] data)
        {
            // An odd trailing element is ignored.
            int size = data.Length / 2;
            m_x = new float[size];
            m_y = new float[size];
            for (int i = 0; i < size; ++i)
            {
                m_x[i] = data[i * 2];
                m_y[i] = data[i * 2 + 1];
            }
        }

        public LinearEnvelope(int size)
        {
            m_x = new float[size];
            m_y = new float[size];
        }

        /// <summary>
        /// Builds (0, 0), a jump to (attackTime, 1), the decay points, then a final (1, 0); each
        /// decayY is a ratio of the previous level, so decayY of 0.5 and 0.5 gives levels 1, 0.5,
        /// 0.25.
        /// </summary>
        public void HardAttack(float attackTime, float[] decayX, float[] decayY)
        {
            int dataCount = decayX.Length;
            int count = dataCount + 3;
            m_x = new float[count];
            m_y = new float[count];
            m_x[0] = 0;
            m_x[1] = attackTime;
            // The loop below fills only the slots between index 2 and count-2, so the last point
            // stays at (1, 0).
            m_x[count - 1] = 1;
            m_y[0] = 0;
            m_y[1] = 1;
            m_y[count - 1] = 0;
            int index = 0;
            int current = 2;
            while (index < dataCount)
            {
                m_x[current] = decayX[index];
                m_y[current] = m_y[current - 1] * decayY[index];
                index++;
                current++;
            }
        }

        public void SetTable(float[] data)
        {
            int size = data.Length / 2;
            m_x = new float[size];
            m_y = new float[size];
            for (int i = 0; i < size; ++i)
            {
                m_x[i] = data[i * 2];
                m_y[i] = data[i * 2 + 1];
            }
        }

        /// <summary>
        /// Inner points move x to a random spot between their neighbours, at 0.5 ± 0.49·scale of
        /// the gap, so with scale up to 1 the points keep their order; every point's y is scaled by
        /// a random factor in 1 ± scale/2 and clamped, and end points keep their x.
        /// </summary>
        public void RandomizePoint(int index, ref System.Random random, float scale, float yMin, float yMax)
        {
            if (index > 0 && index < m_x.Length - 1)
            {
                float left = m_x[index - 1];
                float right = m_x[index + 1];
                m_x[index] = Interpolation.Linear(left, right, 0.5f + ((float)random.NextDouble() - 0.5f) * 0.98f * scale);
                m_y[index] = m_y[index] * (((float)random.NextDouble() - 0.5f) * scale + 1f);
                m_y[index] = MathUtils.Clamp(m_y[index], yMin, yMax);
            }
            else
            {
                m_y[index] = m_y[index] * (((float)random.NextDouble() - 0.5f) * scale + 1f);
                m_y[index] = MathUtils.Clamp(m_y[index], yMin, yMax);
            }
        }

        public void RandomizeY(ref System.Random random, float scale, float min = 0, float max = 1)
        {
            for (int i = 0; i < m_y.Length; ++i)
            {
                // Adds a uniform offset in ±scale/2 to each level before clamping.
                m_y[i] = MathUtils.Clamp((((float)random.NextDouble() - 0.5f) * scale + m_y[i]), min, max);
            }
        }

        public void SetPoint(int index, float x, float y)
        {
            m_x[index] = x;
            m_y[index] = y;
        }

        public void GetPoint(int index, out float x, out float y)
        {
            x = m_x[index];
            y = m_y[index];
        }

        /// <summary>
        /// Out-of-range indices are ignored here and give 0 in GetY, while SetPoint, GetPoint and
        /// SetX do not check.
        /// </summary>
        public void SetY(int index, float value)
        {
            if (index < m_y.Length && index > -1)
                m_y[index] = value;
        }

        public float GetY(int index)
        {
            if (index < m_y.Length && index > -1)
                return m_y[index];
            return 0f;
        }

        public void SetX(int index, float value)
        {
            m_x[index] = value;
        }

        /// <summary>
        /// Rewinds without changing the step set by Initialize.
        /// </summary>
        public void Reset()
        {
            m_index = 0;
            m_timeStamp = 0;
            m_lastValue = m_y[0];
            m_phase = 0;
            IsDone = false;
        }

        public void Initialize(float sampleRate, float duration)
        {
            m_fs = sampleRate;
            m_duration = duration;
            IsDone = false;
            m_lastValue = m_y[0];
            m_phase = 0;
            // Example: duration 0.5 s at 100 Hz gives a step of 0.02, so the phase reaches 1 after
            // 50 ticks.
            m_inc = 1f / duration / m_fs;
            m_index = 0;
            m_timeStamp = 0;
        }

        public float Tick()
        {
            if (m_keyOn == true)
            {
                if (m_isDone == true)
                    return m_lastValue;
                // The first x must be at most 0, so at least one point is skipped at phase 0 and
                // prev below is a valid index.
                while (m_index < m_x.Length && m_x[m_index] <= m_phase)
                {
                    m_index++;
                }
                // Every point is behind the phase, which happens when the last x is below 1.
                if (m_index == m_x.Length)
                {
                    if (Looping == true)
                    {
                        m_index = 0;
                        m_timeStamp = 0;
                        m_phase = 0;
                    }
                    else
                        m_isDone = true;
                    return m_lastValue;
                }
                int prev = m_index - 1;
                m_lastValue = Interpolation.Linear(m_y[prev], m_y[m_index], (m_phase - m_x[prev]) / (m_x[m_index] - m_x[prev]));
                // The phase is recomputed from the tick count rather than summed, so rounding does
                // not build up over long envelopes.
                m_phase = m_inc * (++m_timeStamp);
                if (m_phase >= 1)
                {
                    if (Looping == true)
                    {
                        m_index = 0;
                        m_timeStamp = 0;
                        m_phase = 0;
                    }
                    else
                        m_isDone = true;
                }
                return m_lastValue;
            }
            else
                return 0;
        }
    }
}
