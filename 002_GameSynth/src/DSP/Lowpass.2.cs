/*
 * Smooths a signal with a one-pole lowpass. Each input moves its single state m_last toward the
 * input by the fraction m_coef. m_coef is the cutoff times the global angular-frequency scaler,
 * clamped to 0..1.
 */
using GameSynth.DSP;
using System;

namespace GameSynth.DSP
{
    /// <summary>
    /// One pole lowpass
    /// </summary>
    public class Lowpass
    {
        float m_freq;
        float m_last, m_coef;

        public Lowpass(float freq)
        {
            m_last = 0f;
            CalculateCoeffs(freq);
        }

        public void SetFrequency(float freq)
        {
            CalculateCoeffs(freq);
        }
        public float GetCoeff()
        {
            return m_coef;
        }

        private void CalculateCoeffs(float f)
        {
            if (f < 0f)
                f = 0f;

            m_freq = f;

            m_coef = f * Globals.Settings.AngularFreqScaler;

            if (m_coef > 1f)
            {
                m_coef = 1f;
            }

            else if (m_coef < 0f)
            {
                m_coef = 0f;
            }
        }

        public void ClearHistory()
        {
            m_last = 0f;
        }

        private bool BigOrSmall(float f)
        {
            float abs = (float)Math.Abs(f);
            if (abs < 1E-19 || abs > 1E+19)
                return true;
            else
                return false;
        }

        public float Tick(float input)
        {
            // With m_coef 1 the output equals the input, and with 0 it holds the last value. At
            // 0.25, an input step from 0 to 1 gives 0.25, then 0.4375.
            m_last = (m_coef * input) + ((1f - m_coef) * m_last);

            if (BigOrSmall(m_last))
                m_last = 0f;

            return m_last;
        }
    }
}
