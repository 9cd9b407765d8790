/*
 * Implements a second-order recursive filter set by a center frequency and Q. The constructor and
 * both property setters call calcCoef to rebuild five coefficients. Tick pushes one sample
 * through, keeping the last two scaled inputs and outputs as state. Reset clears that state but
 * keeps the coefficients.
 */
namespace GameSynth.DSP
{
    public class Bandpass
    {
        /// <summary>
        /// m_x0 holds the newest input already multiplied by c1; m_x2 is the scaled input from two
        /// ticks earlier.
        /// </summary>
        private float m_x0 = 0.0f;
        private float m_x1 = 0.0f;
        private float m_x2 = 0.0f;
        private float m_y0 = 0.0f;
        private float m_y1 = 0.0f;
        private float m_y2 = 0.0f;
        private float m_center = 0.0f;
        private float m_Q = 0.0f;
        private float c1 = 0.0f;
        private float c2 = 0.0f;
        private float c3 = 0.0f;
        private float c4 = 0.0f;
        private float c5 = 0.0f;

        public Bandpass(float center, float Q)
        {
            m_center = center;
            m_Q = Q;
            calcCoef();
        }

        public void Reset()
        {
            m_x0 = 0.0f;
            m_x1 = 0.0f;
            m_x2 = 0.0f;
            m_y0 = 0.0f;
            m_y1 = 0.0f;
            m_y2 = 0.0f;
        }

        public float Tick(float inp)
        {
            m_x2 = m_x1;
            m_x1 = m_x0;
            m_x0 = inp * c1;

            // Because c5 is -c4, the feedforward is c4 times the difference of scaled inputs two
            // samples apart, and the feedback uses the last two outputs.
            float outp = c2*m_y0 + c3*m_y1 + c4*m_x0 + c5*m_x2;

            m_y2 = m_y1;
            m_y1 = m_y0;
            m_y0 = outp;

            return outp;
        }

        public float Center
        {
            get { return m_center; }
            set
            {
                m_center = value;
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
            // The 48000/SampleRate factor rescales w0 for other rates: at 96000 Hz it halves w0
            // for the same center.
            float w0 = Globals.Settings.AngularFreqScaler * m_center * (48000.0f / Globals.Settings.SampleRate);
            // D is floored at 0.00001 because c4 divides by it; a zero Q or center would otherwise
            // give infinity.
            float D = System.Math.Max(0.00001f, m_Q * w0);

            float f0 = 1.0f;
            float f1 = 1 + (0.5f * D) + (f0 * f0 * 0.5f) * (1.0f / (D + 4 * (float)System.Math.PI * (float)System.Math.PI));

            c1 = 1.0f / f1;
            c2 = 2.0f - (f0 * w0) * (f0 * w0) * (1.0f / (D + 4 * (float)System.Math.PI * (float)System.Math.PI));
            c3 = (0.5f * D) - 1.0f - (f0 * f0 * 0.5f) * (1.0f / (D + 4 * (float)System.Math.PI * (float)System.Math.PI));
            c4 = ((float)System.Math.PI * w0) / (D * f0);
            c5 = -c4;
        }
    }
}
