using System;
using System.Linq;

namespace GameSynth.DSP
{
    public class KarplusExcitation
    {
        private float[] m_buffer;
        private int m_index;

        public KarplusExcitation(int buffer_size)
        {
            m_buffer = new float[buffer_size];
            m_index = 0;
        }

        public float Tick(float input, float delay, float feedback)
        {
            // The delay is clamped to the range 0 to Length-1 samples, so the read position never
            // overtakes the write position.
            delay = System.Math.Min(System.Math.Max(delay, 0), m_buffer.Length - 1); // sanity clip.

            m_buffer[m_index] = input; // Update the buffer with the input at the current index.
            float readIndex = m_index - delay; // generate the new floating point index for reading out with interpolation.
            if (readIndex < 0) // if negative, wrap around.
            {
                // This wraps a negative fractional position back into the buffer. For example,
                // with Length 8, index 2 and delay 3.5, the position -1.5 becomes 6.5.
                readIndex += (int)System.Math.Ceiling(-readIndex / m_buffer.Length) * m_buffer.Length;
            }
            int readIndex1 = (int)readIndex; // Truncate down the integer value.
            int readIndex2 = readIndex1 + 1; // Get the next indexes away as the ceiling (with wrapping in mind)
            // This is a modulo wrap, so that after the last slot the next read goes to slot 0.
            readIndex2 -= (readIndex2 / m_buffer.Length) * m_buffer.Length; // Wraperooni.

            float output = LinearInterp(m_buffer[readIndex1], // Get the value at the floor index.
                                        m_buffer[readIndex2], // Get the value at the ceiling index.
                                        readIndex - readIndex1); // Feed the amount of shift in to the interpolation algorithm.

            // Feedback is subtracted from the sample just written, so it recirculates with
            // inverted sign.
            m_buffer[m_index] -= output * feedback; // Add the feedback to the next index contents.

            m_index++; // Increment the index.
            m_index -= ((m_index) / m_buffer.Length) * m_buffer.Length; // wraperooni again

            return output;
        }
        private float LinearInterp(float x0, float x1, float delta)
        {
            return x1 * delta + x0 * (1.0f - delta);
        }
    }
}
