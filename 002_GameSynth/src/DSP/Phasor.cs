/*
 * Phasor is a ramp in [0, 1] that moves by hz/fs per Tick and wraps with Math.Floor, so negative
 * frequencies count down and stay in range.
 */
using System;

namespace GameSynth.DSP
{
    internal class Phasor
    {
        #region fields
        
        private float m_freq,
                      m_inc,
                      m_index,
                      m_fs,
                      m_offset;

        #endregion

        #region constructors
        /// <summary>
        /// Phasor constructor
        /// </summary>
        /// <param name="fs">sample rate</param>
        public Phasor(float fs)
        {
            m_fs = fs;
            m_index = 0.0f;
            m_freq = 0;
            m_inc = 0;
            m_offset = 0.0f;
        }

        /// <summary>
        /// Phasor constructor
        /// </summary>
        /// <param name="fs">sample rate</param>
        /// <param name="hz">rate</param>
        public Phasor(float fs, float hz)
        {
            m_fs = fs;
            m_freq = hz;
            m_inc = hz / fs;
            m_index = 0.0f;
            m_offset = 0.0f;
        }

        /// <summary>
        /// Phasor constructor
        /// </summary>
        /// <param name="fs">sample rate</param>
        /// <param name="hz">rate</param>
        /// <param name="offset">start position</param>
        public Phasor(float fs, float hz, float offset)
        {
            m_fs = fs;
            m_freq = hz;
            m_inc = hz / fs;
            // The offset is kept so the parameterless Reset can return to it.
            m_index = offset;
            m_offset = offset;
        }

        /// <summary>
        /// copy constructor
        /// </summary>
        public Phasor(Phasor other)
        {
            // Copies frequency, increment, position and sample rate; m_offset keeps its default of
            // 0.
            if (other != null && !other.Equals(this))
            {
                m_freq = other.m_freq;
                m_inc = other.m_inc;
                m_index = other.m_index;
                m_fs = other.m_fs;
            }
        }

        #endregion

        #region public methods

        public float Frequency
        {
            get
            {
                return m_freq;
            }
            set
            {
                SetInc(value);
            }
        }

        /// <summary>
        /// reset
        /// </summary>
        public void Reset()
        {
            // Zeroes the frequency too, so Tick stays at the offset until Frequency is set again.
            m_index = m_offset;
            m_freq = 0.0f;
            m_inc = 0.0f;
        }

        /// <summary>
        /// reset
        /// </summary>
        /// <param name="offset">reset position</param>
        public void Reset(float offset)
        {
            // Moves the position and the remembered offset, keeping the frequency.
            m_index = m_offset = offset;
        }

        /// <summary>
        /// Increment to next position
        /// </summary>
        public float Tick()
        {
            // Advances before reading, so the first output is offset + inc; exactly 1.0 is
            // returned unwrapped, and 1.25 becomes 0.25.
            m_index += m_inc;

            float ret = m_index;

            if (ret > 1.0f || ret < 0.0f)
            {
                m_index -= (float)Math.Floor(ret);
                ret = m_index;
            }

            return ret;
        }

        #endregion

        #region private methods

        private void SetInc(float Hz)
        {
            m_freq = Hz;
            m_inc = Hz / m_fs;
        }

        #endregion
    }
}
