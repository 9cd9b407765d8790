using System;

namespace GameSynth.DSP
{
    /// <summary>
    /// One-pole lowpass y = b*x - a*y1. Its coefficients are zero until configured by a frequency
    /// or gain.
    /// </summary>
    class OnePoleLowpass
    {
        private float m_lp_last;

        private float m_lp_b;

        private float m_lp_a;

        private float m_gainAtHalfNyquist;

        public OnePoleLowpass()
        {
            m_lp_last = 0;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="gainAtHalfNyquist"></param>
        public OnePoleLowpass(float gainAtHalfNyquist)
        {
            m_lp_last = 0;
            GainAtHalfNyquist = gainAtHalfNyquist;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="frequency"></param>
        /// <param name="sampleRate"></param>
        public OnePoleLowpass(float frequency, float sampleRate)
        {
            m_lp_last = 0;

            SetFrequency(frequency, sampleRate);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="hz"></param>
        /// <param name="sampleRate"></param>
        public void SetFrequency(float hz, float sampleRate)
        {
            // Calculate poles

            float Fc = hz / sampleRate * 2 * (float)Math.PI;
            // Fc is reused to hold 8 - 2cos(w).
            float value = 4 + 4;
            Fc = value - 2 * (float)Math.Cos(Fc);
            // Solves the pole quadratic. At w = 0 this gives a = (sqrt(0) - 6)/6 = -1, so b = 0.
            m_lp_a = (MathUtils.Sqrt(Fc * Fc - 36) - Fc) / 6;
            m_lp_b = 1 + m_lp_a;
        }

        public float GainAtHalfNyquist
        {
            set
            {
                // Calculate pole position
                if (value != m_gainAtHalfNyquist)
                {
                    // Pole from the target gain at fs/4.
                    m_lp_a = 1 - 4 * value * (value - 1);
                    m_lp_a = MathUtils.Sqrt(m_lp_a);
                    m_lp_a = 1 - m_lp_a;
                    // A value of 0 divides by zero.
                    m_lp_a /= (2 * value);

                    // Adjust input gain
                    m_lp_b = 1 + m_lp_a;
                    m_gainAtHalfNyquist = value;
                }
            }
        }

        public void Reset()
        {
            m_lp_last = 0;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public float Tick(float x)
        {
            return m_lp_last = (m_lp_b * x - m_lp_a * m_lp_last);
        }
    }
}
