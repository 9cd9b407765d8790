/*
 * Computes peaking-EQ biquad coefficients once, in the constructor, into the inherited EQBiquad
 * fields, from gain G in decibels, centre fc, Q and sample rate fs.
 */
using System;

namespace GameSynth.DSP
{
    public class PeakingFilter : EQBiquad
    {
        public PeakingFilter(float G, float fc, float Q, float fs)
        {
            double K = Math.Tan(Math.PI * fc / fs);
            double V0 = Math.Pow(10, G / 20.0);

            if (V0 < 1)
            {
                V0 = 1 / V0;
            }

            double K2 = K * K;
            // Boost keeps V0/Q in the numerator and cut moves it to the denominator. a1 equals b1
            // because both share 2(K²-1).
            if (G > 0)
            {
                double Div = (1 + (1.0f / Q) * K + K2);

                m_b0 = (1 + (V0 / Q) * K + K2) / Div;
                m_b1 = 2 * (K2 - 1) / Div;
                m_b2 = (1 - (V0 / Q) * K + K2) / Div;

                m_a1 = m_b1;
                m_a2 = (1 - (1.0f / Q) * K + K2) / Div;
            }
            else
            {
                double Div = (1 + (V0 / Q) * K + K2);

                m_b0 = (1 + (1.0f / Q) * K + K2) / Div;
                m_b1 = 2 * (K2 - 1) / Div;
                m_b2 = (1 - (1.0 / Q) * K + K2) / Div;

                m_a1 = m_b1;
                m_a2 = (1 - (V0 / Q) * K + K2) / Div;
            }

            m_a0 = 1;
        }
    }
}
