using System;

namespace GameSynth.DSP
{
    /// <summary>
    /// Butterworth Lowpass filter
    /// </summary>
    public class ButterLowpass
    {

        /// <summary>
        /// Stores value used in filters output computation
        /// </summary>
        private struct FilterOutput
        {
            /// <summary>
            /// Output at index t-1
            /// </summary>
            public float y1;

            /// <summary>
            /// Output at index t-2
            /// </summary>
            public float y2;
        } 

        protected float a0, a1, b1, b2, x1, x2, c, sqrt_2_c, c2;
        private float m_frequency;
        private ButterLowpass.FilterOutput[] m_filtersOut;

        private const float sqrt_2 = 1.41421356237309504880f;
        private const float Pi2 = 9.869605f;
        private const float m_5Pi2 = 49.348026f;

        protected float m_fs;

        public float Frequency
        {
            set
            {
                // The cutoff is clamped to 0..Nyquist. c is the reciprocal of the prewarped
                // frequency, e.g. 12 kHz at 48 kHz gives tan(pi/4) = 1 and c = 1. A cutoff of 0
                // makes c infinite.
                m_frequency = MathUtils.Clamp(value, 0, m_fs / 2);
                c = 1.0f / (float)Math.Tan((m_frequency / m_fs) * (float)Math.PI);
                sqrt_2_c = c * sqrt_2;
                c2 = c * c;
                UpdateCoeff();
            }
        }

        public virtual float SampleRate
        {
            get { return m_fs; }
            set { m_fs = value; }
        }

        /**
         * Instantiate a new Butterworth Lowpass filter
         * @param order filter order
         * @param frequency roll off frequency in Hz
         * @param sampleRate samples rate in Hz
         */
        public ButterLowpass(uint order, float frequency, float sampleRate)
        {
            // An order below 2 becomes 2, and odd orders round down: order 5 gives two
            // second-order sections.
            if(order < 2)
            {
                order = 2;
            }

            m_filtersOut = new ButterLowpass.FilterOutput[(int)(order / 2)];
            m_fs = sampleRate;
            // m_fs must be assigned before Frequency, whose setter reads it.
            Frequency = frequency;
        }

        /**
         * Update common coefficients to next time variation of c
         * c depends on cutoff frequency
         */
        protected virtual void UpdateCoeff()
        {
            // All sections share these coefficients. With c = 1: a0 ≈ 0.2929, a1 ≈ 0.5858, b1 = 0,
            // b2 ≈ 0.1716.
            a0 = 1.0f / (c2 + sqrt_2_c + 1.0f);
            a1 = 2.0f * a0;
            b1 = (-2.0f * c2 + 2.0f) * a0;
            b2 = (c2 - sqrt_2_c + 1.0f) * a0;
        }

        /// <summary>
        /// Apply filter on input sample
        /// </summary>
        /// <param name="x">Unfiltered input</param>
        /// <returns>Filtered output</returns>
        public virtual float Tick(float x)
        {
            float lastOutput = 0;

            // For biquad filter, we must compute each output one after the other
            // n filter(s) will give n biquad filter(s)
            // n filter(s) where n = length(m_filtersOut) = (order / 2)
            for (int i = 0; i < m_filtersOut.Length; i++)
            {
                if (i != 0)
                {
                    // A section's input history is the previous section's stored outputs. The
                    // previous section's registers are therefore shifted only after this output is
                    // computed.
                    float xout = (lastOutput + m_filtersOut[i - 1].y2) * a0 + m_filtersOut[i - 1].y1 * a1
                        - m_filtersOut[i].y1 * b1 - m_filtersOut[i].y2 * b2;

                    // Update shift register
                    m_filtersOut[i - 1].y2 = m_filtersOut[i - 1].y1;
                    m_filtersOut[i - 1].y1 = lastOutput;

                    lastOutput = xout;
                }
                else
                {
                    // The first section keeps its own input history in x1 and x2.
                    lastOutput = (x + x2) * a0 + x1 * a1 - m_filtersOut[i].y1 * b1 - m_filtersOut[i].y2 * b2;

                    x2 = x1;
                    x1 = x;
                }

                // Update filters outputs values
                if (i == (m_filtersOut.Length - 1))
                {
                    // Only the last section stores its outputs here. Earlier sections are shifted
                    // by the section that follows them.
                    m_filtersOut[i].y2 = m_filtersOut[i].y1;
                    m_filtersOut[i].y1 = lastOutput;
                }

            }
            return lastOutput;
        }

    }
}
