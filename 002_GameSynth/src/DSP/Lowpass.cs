/*
 * Implements a second-order recursive filter with Q fixed at sqrt(0.5). Setting Cutoff, directly
 * or through SetFrequency, stores the value passed through Clip and rebuilds the coefficients from
 * a tangent of the scaled frequency. Tick filters one sample using the current input and the last
 * two outputs.
 */
namespace GameSynth.DSP
{
    public class Lowpass
    {
        private float m_a1 = 0;
        private float m_a2 = 0;
        private float m_b0 = 1f;
        private float m_cutoff = 0;
        private float m_w0 = 0;
        private float m_x1 = 0;
        private float m_x2 = 0;
        private float m_y1 = 0;
        private float m_y2 = 0;

        /// <summary>
        /// The coefficients stay at m_b0 = 1 with zero feedback, so Tick passes input through
        /// unchanged until Cutoff is set.
        /// </summary>
        public Lowpass()
        {
        }

        public Lowpass(float cutoff)
        {
            Cutoff = cutoff;
            calcCoef();
        }

        public void Reset()
        {
            m_y1 = 0;
            m_y2 = 0;
        }

        public float Tick(float inp)
        {
            // No input history is kept; the input enters only through m_b0.
            float outp = m_b0 * inp + m_a1 * m_y1 + m_a2 * m_y2;
            m_y2 = m_y1;
            m_y1 = outp;

            return outp;
        }

        public float Cutoff
        {
            get { return m_cutoff; }
            set
            {
                m_cutoff = value.Clip(0.0001f, 0.99f);
                calcCoef();
            }
        }

        public void SetFrequency(float freq)
        {
            Cutoff = freq;
        }

        private void calcCoef()
        {
            float frequency = m_cutoff;

            double tangent = DSP.Globals.TanFast(Globals.Settings.AngularFreqScaler * frequency * (48000.0f / Globals.Settings.SampleRate));

            float x = 2.0f * (float)tangent;
            float Q = (float)System.Math.Sqrt(0.5f);
            float y = x / Q;
            float b = 1 / (1 + y + x * x);
            m_b0 = b * x * x;
            m_a1 = -2.0f * m_b0;
            m_a2 = -1.0f + y - (float)tangent * x;
        }
    }
}
