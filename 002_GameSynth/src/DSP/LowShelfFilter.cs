/*
 * Computes low-shelf biquad coefficients once, in the constructor, into the fields inherited from
 * EQBiquad, from gain G in decibels, corner fc, Q and sample rate fs.
 */
using System;

namespace GameSynth.DSP
{
    public class LowShelfFilter : EQBiquad
    {
        public LowShelfFilter(float G, float fc, float Q, float fs)
        {
            double K = Math.Tan(Math.PI * fc / fs);
            double V0 = Math.Pow(10, G / 20.0);
            double oneOverQ = 1.0f / Q;

            // V0 is kept at or above 1 so both branches can share it, and a cut uses the boost
            // formula with numerator and denominator swapped. For example, G = -6 gives V0 about
            // 0.501, which is flipped to 1.995.
            if (V0 < 1)
            {
                V0 = 1 / V0;
            }

            double K2 = K * K;
            if (G > 0)
            {
                double sum = (1 + oneOverQ * K + K2);
                m_b0 = (1 + Math.Sqrt(V0) * oneOverQ * K + V0 * K2) / sum;
                m_b1 = (2 * (V0 * K2 - 1)) / sum;
                m_b2 = (1 - Math.Sqrt(V0) * oneOverQ * K + V0 * K2) / sum;
                m_a1 = (2 * (K2 - 1)) / sum;
                m_a2 = (1 - oneOverQ * K + K2) / sum;
            }
            else
            {
                double Div = (1 + oneOverQ * Math.Sqrt(V0) * K + V0 * K2);

                m_b0 = (1 + oneOverQ * K + K2) / Div;
                m_b1 = (2 * (K2 - 1)) / Div;
                m_b2 = (1 - oneOverQ * K + K2) / Div;
                m_a1 = (2 * (V0 * K2 - 1)) / Div;
                m_a2 = (1 - oneOverQ * Math.Sqrt(V0) * K + V0 * K2) / Div;
            }

            m_a0 = 1;
        }
    }
}
