/*
 * First-order allpass: Tick computes y = c·x + x[n-1] - c·y[n-1] from the stored previous input
 * and output. Coeff is clamped to [-1, 1], and Reset zeroes both stored values.
 */
namespace GameSynth.DSP
{
    class OnePoleAllpass
    {
        private float m_y1;

        private float m_x1;

        private float m_coeff;

        public void Reset()
        {
            m_x1 = m_y1 = 0;
        }

        public float Coeff
        {
            set { m_coeff = MathUtils.Clamp(value, -1, 1); }
            get { return m_coeff; }
        }

        public float Tick(float sample)
        {
            m_y1 = sample * m_coeff + m_x1 - m_coeff * m_y1; // allpass
            m_x1 = sample;

            return m_y1;
        }
    }
}
