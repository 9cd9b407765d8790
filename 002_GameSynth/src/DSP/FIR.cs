/*
 * Filters one sample at a time as an FIR. The newest input takes the first coefficient, and a ring
 * buffer holding the previous length-minus-one inputs supplies the rest.
 */
using System;

namespace GameSynth.DSP
{
    class FIR
    {
        private float[] m_coeff;
        private float[] m_ringBuffer;

        private int m_head;
        private int m_size;

        public FIR(float[] data)
        {
            m_coeff = new float[data.Length];
            Array.Copy(data, m_coeff, data.Length);
            m_size = data.Length - 1;

            m_ringBuffer = new float[m_size];
            m_head = 0;
        }

        public float Tick(float x)
        {
            float sum = x * m_coeff[0];

            // tail starts at the newest stored input, one slot behind m_head, and steps back,
            // wrapping below zero, so coefficient k meets the input k samples old.
            for (int idx = 1, tail = m_head - 1; idx < m_coeff.Length; )
            {
                if (tail < 0)
                {
                    tail += m_size;
                }

                sum += m_coeff[idx] * m_ringBuffer[tail];
                ++idx;
                --tail;
            }

            m_ringBuffer[m_head] = x;
            ++m_head;

            if (m_head == m_size)
            {
                m_head = 0;
            }

            return sum;
        }
    }
}
