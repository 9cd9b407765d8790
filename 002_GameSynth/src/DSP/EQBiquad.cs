namespace GameSynth.DSP
{
    /// <summary>
    /// Biquad filter referenced on http://www.musicdsp.org/files/Audio-EQ-Cookbook.txt.
    /// </summary>
    public abstract class EQBiquad
    {
        protected double m_a0;
        protected double m_a1;
        protected double m_a2;
        protected double m_b0;
        protected double m_b1;
        protected double m_b2;
        private double m_x1 = 0;
        private double m_x2 = 0;
        private double m_y1 = 0;
        private double m_y2 = 0;

        public float Process(float input)
        {
            // Computes y[n] = b0 x[n] + b1 x[n-1] + b2 x[n-2] - a1 y[n-1] - a2 y[n-2]. The history
            // is then shifted oldest first, so no value is overwritten before it moves.
            double output = m_b0 * input + m_b1 * m_x1 + m_b2 * m_x2 - m_a1 * m_y1 - m_a2 * m_y2;

            m_x2 = m_x1;
            m_x1 = input;
            m_y2 = m_y1;
            m_y1 = output;

            return (float) output;
        }

        public float[] Process(float[] input)
        {
            // Clears the history first, so each array call starts from silence and leaves the
            // input array unchanged.
            Reset();
            float[] output = new float[input.Length];
            for (int i = 0; i<input.Length; ++i)
            {
                output[i] = Process(input[i]);
            }
            return output;
        }

        public void Reset()
        {
            m_x1 = 0;
            m_x2 = 0;
            m_y1 = 0;
            m_y2 = 0;
        }
    }
}
