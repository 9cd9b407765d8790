/*
 * Plays a table of levels as an envelope: each Tick steps a fractional read position so the whole
 * table spans Duration seconds, and returns the linear interpolation between neighbouring entries
 * times Scale plus Offset. Past the end it holds the last entry, or wraps when Looping is set.
 * SetTable copies the data, Initialize must follow it to set the step, and the static builders
 * make bump, triangle and square-root windows of a given length with the peak placed by centre in
 * 0 to 1.
 */
using System;
namespace GameSynth.DSP
{
    internal class TableEnvelope : IEnvelope
    {
        private float[] m_table;
        private float m_tableIndex;
        private float m_tableInc;
        public float Offset;
        public bool KeyOn { get { return m_keyON; } set { m_keyON = value; } }
        public float Duration { get; set; }
        public bool Looping { get; set; }
        /// <summary>
        /// Done once the read position passes the table, even while looping.
        /// </summary>
        public bool IsDone { get { return (m_tableIndex >= m_table.Length); } }

        private bool m_keyON = true;
        public float Scale = 1f;

        public TableEnvelope()
        {
        }

        public TableEnvelope(float[] table)
        {
            SetTable(table);
        }

        public void SetTable(float[] table)
        {
            // The table is copied, so later changes to the caller's array have no effect.
            m_table = new float[table.Length];
            for (int i = 0; i < table.Length; ++i)
                m_table[i] = table[i];
        }
        public void SetPoint(int index, float val)
        {
            m_table[index] = val;
        }
        public void Initialize(float sampleRate, float duration)
        {
            m_tableIndex = 0;
            // The step is in entries per sample: a 100-entry table over 2 s at 50 Hz advances 1
            // entry per tick.
            m_tableInc = (m_table.Length / duration) / sampleRate;
            Duration = duration;
        }

        public void Retrigger()
        {
            m_tableIndex = 0;
        }

        public void ChangeDuration(float duration)
        {
            // Takes the old duration back out and puts the new one in. The step has 1/duration in
            // it, so it is scaled by the old duration and divided by the new one.
            m_tableInc *= Duration;
            m_tableInc /= duration;
            Duration = duration;
        }

        public float Tick()
        {
            if (m_keyON == true)
            {
                int index = (int)m_tableIndex;
                int next = index + 1;
                if (next < m_table.Length)
                {
                    // The position is advanced before frac is taken, so each value comes from the
                    // position after this tick's step; e.g. table {0, 1} with a step of 0.5
                    // returns 0.5 on the first tick.
                    m_tableIndex += m_tableInc;
                    var frac = m_tableIndex - index;
                    return (Scale * (m_table[index] * (1f - frac) + m_table[next] * frac)) + Offset;
                }
                else if (index < m_table.Length)
                {
                    // On the last entry a looping envelope interpolates towards entry 0.
                    if (Looping == true)
                    {
                        m_tableIndex += m_tableInc;
                        var frac = m_tableIndex - index;
                        next -= ((next / m_table.Length) * m_table.Length);
                        return (Scale * (m_table[index] * (1f - frac) + m_table[next] * frac)) + Offset;
                    }
                    m_tableIndex += m_tableInc;
                    return (Scale * m_table[m_table.Length - 1]) + Offset;
                }
                else
                {
                    if (Looping == true)
                    {
                        // frac is taken before the position is wrapped back into the table; index
                        // and next are reduced modulo the table length.
                        var frac = m_tableIndex - index;
                        var digit = (int)(m_tableIndex / m_table.Length);
                        m_tableIndex -= digit * m_table.Length;
                        m_tableIndex += m_tableInc;
                        index -= ((index / m_table.Length) * m_table.Length);
                        next -= ((next / m_table.Length) * m_table.Length);
                        return (Scale * (m_table[index] * (1f - frac) + m_table[next] * frac)) + Offset;
                    }
                    return (Scale * m_table[m_table.Length - 1]) + Offset;
                }
            }
            return 0;
        }

        public static TableEnvelope GetModulatedSine(uint length, float centre)
        {
            float[] data = new float[length];
            var inv = 1f / (length - 1);
            for (uint i = 0; i < length; ++i)
            {
                var phase = i * inv;
                // The exponent is 2^(2·centre − 1): centre 0.5 keeps the phase linear, centre 1
                // squares it and centre 0 takes its square root, moving the peak later or earlier.
                phase = (float)Math.Pow(phase, Math.Pow(2, centre * 2f - 1));
                data[i] = ((float)Math.Sin(phase * MathUtils.Tau - MathUtils.HalfPi)) * 0.5f + 0.5f;
            }
            return new TableEnvelope(data);
        }

        public static TableEnvelope GetTriangle(uint length, float centre)
        {
            if (length < 3)
                length = 3;
            float[] data = new float[length];
            // mid is the index of the peak. A centre near 0 or 1 puts mid at 0 or length-1, and
            // the divisions by mid-1 and length-1-mid are then skipped.
            var mid = (uint)((length * centre) + 0.5f);

            var inv = mid > 1 ? 1f / (mid - 1) : 0f;
            // Example: length 5 and centre 0.5 give mid 3 and the table 0, 0.5, 1, 1, 0; the rise
            // ends at 1 on mid − 1 and the fall starts at 1 on mid.
            for (uint i = 0; i < mid; ++i)
            {
                data[i] = inv * i;
            }
            inv = length - 1 > mid ? 1f / (length - 1 - mid) : 0f;
            for (uint i = mid; i < length; ++i)
            {
                data[i] = (length - 1 - i) * inv;
            }
            return new TableEnvelope(data);
        }

        /// <summary>
        /// Zero and negative inputs are returned as they are, so Math.Sqrt only sees positive
        /// values.
        /// </summary>
        private static float Sqrt(float val)
        {
            if (val > 0f)
                return (float)Math.Sqrt(val);
            return val;
        }
        /// <summary>
        /// Same shape as GetTriangle with each entry square-rooted; length 5 and centre 0.5 give 0,
        /// about 0.707, 1, 1, 0.
        /// </summary>
        public static TableEnvelope GetConstantPowerWindow(uint length, float centre)
        {
            if (length < 3)
                length = 3;
            float[] data = new float[length];
            var mid = (uint)((length * centre) + 0.5f);

            var inv = mid > 1 ? 1f / (mid - 1) : 0f;
            for (uint i = 0; i < mid; ++i)
            {
                data[i] = Sqrt(inv * i);
            }
            inv = length - 1 > mid ? 1f / (length - 1 - mid) : 0f;
            for (uint i = mid; i < length; ++i)
            {
                data[i] = Sqrt((length - 1 - i) * inv);
            }
            return new TableEnvelope(data);
        }
    }
}
