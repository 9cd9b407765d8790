/*
 * A second-order filter with biquad highpass coefficients. calcCoef rebuilds them from the cutoff
 * and Q whenever either property is set, and Tick filters one sample using the last two inputs and
 * outputs.
 */
namespace GameSynth.DSP
{
    public class Highpass
    {
        private float c_clip = 0.000001f;
        private float m_a1 = 0.0f;
        private float m_a2 = 0.0f;
        private float m_b0 = 1.0f;
        private float m_b1 = 0.0f;
        private float m_b2 = 0.0f;
        private float m_cutoff = 0.0f;
        private float m_freqToCalcCoeffs = 0.0f;
        private float m_Q = 0.0f;
        private float m_w0 = 0.0f;
        private float m_x1 = 0.0f;
        private float m_x2 = 0.0f;
        private float m_y1 = 0.0f;
        private float m_y2 = 0.0f;

        public Highpass(float cutoff, float Q)
        {
            m_cutoff = cutoff;
            m_Q = Q;
            calcCoef();
        }

        /// <summary>
        /// Only the output history is cleared; the two stored inputs remain.
        /// </summary>
        public void Reset()
        {
            m_y1 = 0.0f;
            m_y2 = 0.0f;
        }

        public float Tick(float inp)
        {
            // Feedforward taps are 1, -2, 1 scaled by half of m_b0; the feedback terms are added,
            // so m_a1 and m_a2 carry their own signs.
            float outp = (m_b0 / 2.0f) * (inp - 2.0f * m_x1 + m_x2) + m_a1 * m_y1 + m_a2 * m_y2;

            m_x2 = m_x1;
            m_x1 = inp;

            m_y2 = m_y1;
            m_y1 = outp;

            return outp;
        }

        public float Cutoff
        {
            get { return m_cutoff; }
            set
            {
                m_cutoff = value;
                calcCoef();
            }
        }

        public float Q
        {
            get { return m_Q; }
            set
            {
                m_Q = value;
                calcCoef();
            }
        }

        private void calcCoef()
        {
            m_freqToCalcCoeffs = m_cutoff;

            m_w0 = GameSynth.DSP.Globals.Settings.AngularFreqScaler * m_freqToCalcCoeffs * (48000.0f / Globals.Settings.SampleRate);

            // Biquad highpass coefficients from w0 and Q; m_b0 holds twice the feedforward gain,
            // which Tick halves.
            float cs = (float)System.Math.Cos(m_w0);
            // A Q of 0 divides by zero here.
            float alpha = (float)System.Math.Sin(m_w0) / (2.0f * m_Q);
            // c_clip adds a tiny offset to the normaliser that every coefficient divides by.
            float a0 = 1.0f + alpha + c_clip;
            m_b0 = (1.0f + cs) / a0;
            float m_b0Norm = m_b0 * 0.5f;
            m_b1 = -m_b0;
            m_b2 = m_b0Norm;
            // Stored negated relative to the usual denominator terms, since Tick adds rather than
            // subtracts them: a1 = 2cos(w0)/a0 and a2 = (alpha-1)/a0.
            m_a1 = 2.0f * cs / a0;
            m_a2 = (alpha - 1.0f) / a0;
        }
    }
}
