/*
 * Shifts pitch by writing every input sample into two circular buffers and reading each back with
 * a fractional head that moves m_inc positions per sample. Each head's linearly interpolated
 * sample is weighted by a Hamming window taken at that head's position in the buffer, and the two
 * weighted readings are summed. ReInit, which the constructor calls, allocates the buffers and
 * window and places the heads; ShiftAmout sets the read speed.
 */
using System;
using System.Linq;

namespace GameSynth.DSP
{
    /// <summary>
    /// Fake pitch shifter... it also faders half the time in time... 
    /// Every 'bufferSize' frames it fades from buffer 1 to buffer 2.
    /// </summary>
    public class TapeHeadPitchShifter : IPitchShift
    {
        #region public functions

        public float ShiftAmout 
        { 
            get
            {
                return this.m_shiftAmout;
            }
            set
            {
                this.m_shiftAmout = value;
                // Read speed from cents: 1200 gives 2, so the heads move two positions per input
                // sample while the writes move one; -1200 gives 0.5.
                this.m_inc = (float)Math.Pow(2, value / 1200f);
            }
        }

        /// <param name="bufferSize">Buffer size</param>
        /// <param name="fs">Sample rate</param>
        /// <param name="shiftInCents">Shfit amount in cents</param>
        public TapeHeadPitchShifter(int bufferSize, float fs, float shiftInCents)
        {
            this.ReInit(bufferSize, fs, shiftInCents);
        }

        public void ReInit(int bufferSize, float fs, float shiftInCents)
        {
            this.m_hamming = Window.Hamming((uint)bufferSize);

            this.m_buffer1 = new float[bufferSize];
            this.m_buffer2 = new float[bufferSize];
            this.ShiftAmout = shiftInCents;

            this.m_read1 = 0;
            // The second head starts half a buffer ahead of the first and both move by the same
            // amount, so their window weights stay half a buffer apart: when one head is near a
            // window edge, the other is near the centre.
            this.m_read2 = bufferSize / 2;

            this.m_write1 = bufferSize / 2;
            this.m_write2 = 0;
        }

        public float Tick(float input)
        {
            this.Write(input);
            return this.Read();
        }

        public void SetShiftAmount(float amount)
        {
            this.ShiftAmout = amount;
        }

        #endregion

        #region private properties

        private float[] m_buffer1;
        private float[] m_buffer2;
        private float m_read1;
        private float m_read2;
        private int m_write1;
        private int m_write2;
        private float m_inc;
        private float m_shiftAmout;
        private float[] m_hamming;

        #endregion

        #region private functions
        void Write(float sample)
        {
            m_buffer1[m_write1] = sample;
            ++m_write1;

            if (m_write1 == m_buffer1.Length)
            {
                m_write1 = 0;
            }

            m_buffer2[m_write2] = sample;
            ++m_write2;

            if (m_write2 == m_buffer2.Length)
            {
                m_write2 = 0;
            }
        }

        float Read()
        {
            float sample = 0;

            // Integer and fractional parts of the head position; the wrap loops keep both sample
            // indices inside the buffer.
            int r1 = (int)m_read1;
            float f1 = m_read1 - r1;
            while (r1 >= m_buffer1.Length) r1 -= m_buffer1.Length;
            while (r1 < 0) r1 += m_buffer1.Length;

            int r1_next = r1 + 1;
            while (r1_next >= m_buffer1.Length) r1_next -= m_buffer1.Length;

            // The head advances only after its position was taken, so this call reads at the old
            // position.
            m_read1 += m_inc;
            while (m_read1 >= m_buffer1.Length) m_read1 -= m_buffer1.Length;

            // The window weight uses the same interpolation as the sample: a head at 10.25 takes
            // 0.75 of index 10 plus 0.25 of index 11 for both.
            float envelope = m_hamming[r1] * (1 - f1) + m_hamming[r1_next] * f1;
            sample += (m_buffer1[r1] * (1 - f1) + m_buffer1[r1_next] * f1) * envelope;

            int r2 = (int)m_read2;
            float f2 = m_read2 - r2;
            while (r2 >= m_buffer2.Length) r2 -= m_buffer2.Length;
            while (r2 < 0) r2 += m_buffer2.Length;

            int r2_next = r2 + 1;
            while (r2_next >= m_buffer2.Length) r2_next -= m_buffer2.Length;

            m_read2 += m_inc;
            while (m_read2 >= m_buffer2.Length) m_read2 -= m_buffer2.Length;

            envelope = m_hamming[r2] * (1 - f2) + m_hamming[r2_next] * f2;
            sample += (m_buffer2[r2] * (1 - f2) + m_buffer2[r2_next] * f2) * envelope;

            return sample;
        }
        #endregion
    }
}
