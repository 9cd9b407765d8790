/*
 * A two-pole resonant filter: each output is gain × input plus coef1 and coef2 times the two
 * previous outputs, placing the poles at radius beta and angle filterFrequency. The constructors,
 * SetFrequency and SetResonance all go through CalculateCoeffs, which stores the last frequency
 * and Q so either can change without the other. Tick resets the history to zero when it becomes
 * extremely small, extremely large or NaN.
 */
using System;

namespace GameSynth.DSP
{
    /// <summary>
    /// A 2nd Order Biquad Bandpass Filter.
    /// </summary>
    public class Bandpass
    {
        private float m_last;
        private float m_prev;
        private float m_coef1;
        private float m_coef2;
        private float m_gain;

        float m_freq, m_q;

        public Bandpass()
        {
            m_last = 0.0f;
            m_prev = 0.0f;
            CalculateCoeffs(1000.0f, 10f);
        }

        public Bandpass(float f, float q)
        {
            m_last = 0.0f;
            m_prev = 0.0f;
            CalculateCoeffs(f, q);
        }

        /// <summary>
        /// Polynomial approximation of the cosine function, valid within
        /// [-PI/2, PI/2]; returns 0 outside of that range.
        /// </summary>
        /// <param name="f"></param>
        private float CalculateQCos(float f)
        {
            if (f >= -1.570795f && f <= 1.570795f)
            {
                // At the range edges the series gives about -0.0009 rather than exactly 0.
                float f2 = f * f;
                return (float)(1.0 - f2 / 2.0f + f2 * f2 / 24.0f - f2 * f2 * f2 / 720.0f);
            }
            return 0;
        }

        private void CalculateCoeffs(float f, float q)
        {
            const float c_min_freq = 0.001f;
            // Frequencies below 0.001 fall back to 10 rather than to the minimum, and a negative Q
            // becomes 0.
            if (f < c_min_freq) f = 10f;
            if (q < 0) q = 0;

            m_freq = f;
            m_q = q;
            float filterFrequency = f * Globals.Settings.AngularFreqScaler;
            float alpha;
            // A Q near zero, or a scaled frequency larger than Q, gives alpha 1 and beta 0, so
            // both feedback coefficients vanish and the filter becomes a plain gain of 2.
            if (q < 0.001f)
                alpha = 1.0f;
            else
                alpha = filterFrequency / q;

            if (alpha > 1.0f)
                alpha = 1.0f;

            float beta = 1.0f - alpha;
            m_coef1 = 2.0f * CalculateQCos(filterFrequency) * beta;
            m_coef2 = -beta * beta;
            m_gain = 2.0f * alpha * (alpha + beta * filterFrequency);
        }

        private bool BigOrSmall(float f)
        {
            const double c_max_double = 1e+19;
            const double c_min_double = 1e-19;
            double d = Math.Abs(f);
            if (d < c_min_double || d > c_max_double)
                return true;
            else
                return false;
        }

        public void SetFrequency(float f)
        {
            CalculateCoeffs(f, m_q);
        }

        public void SetResonance(float q)
        {
            CalculateCoeffs(m_freq, q);
        }

        public void ClearHistory()
        {
            m_last = m_prev = 0.0f;
        }

        public float Tick(float input)
        {
            float output = m_gain * input + m_coef1 * m_last + m_coef2 * m_prev;
            m_prev = m_last;
            m_last = output;

            float d = Math.Abs(m_last);
            // History values with magnitude at or below 1e-19 or at or above 1e+19, and NaN (which
            // fails both comparisons), are reset to 0; the returned output is the value from
            // before this check.
            m_last = d > 1e-19 && d < 1e+19 ? m_last : 0.0f;
            d = Math.Abs(m_prev);
            m_prev = d > 1e-19 && d < 1e+19 ? m_prev : 0.0f;
            return output;
        }
    }
}
