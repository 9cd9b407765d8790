/*
 * Computes high-shelf coefficients once in the constructor from gain G, cutoff fc, Q and sample
 * rate fs, using separate formulas for boost and cut. Filtering is then done by the base class.
 */
using System;

namespace GameSynth.DSP
{
    public class HighShelfFilter : EQBiquad 
    {

        public HighShelfFilter(float G, float fc, float Q, float fs)
        {
            double K = System.Math.Tan((Math.PI * fc) / fs);
            double V0 = System.Math.Pow(10, G / 20.0);
            double OOQ = 1 / Q;

            // V0 is kept at or above 1, and the cut branch applies it in the opposite direction.
            // Example: G = -6 gives about 0.501, which is inverted to about 1.995.
            if (V0 < 1)
            {
                V0 = 1 / V0;
            }

            double KSquared = K * K;

            // G = 0 gives V0 = 1 and takes the cut branch.
            if (G > 0.0)
            {
                double denominator = 1 + OOQ * K + KSquared;

                m_b0 = (V0 + System.Math.Sqrt(V0) * OOQ * K + KSquared) / denominator;
                m_b1 = (2 * (KSquared - V0)) / denominator;
                m_b2 = (V0 - System.Math.Sqrt(V0) * OOQ * K + KSquared) / denominator;
                m_a1 = (2 * (KSquared - 1)) / denominator;
                m_a2 = (1 - OOQ * K + KSquared) / denominator;
            }
            else
            {
                double denominatorA = V0 + System.Math.Sqrt(V0) * OOQ * K + KSquared;
                double denominatorB = 1 + OOQ / System.Math.Sqrt(V0) * K + KSquared / V0;
                m_b0 = (1 + OOQ * K + KSquared) / denominatorA;
                m_b1 = 2 * (KSquared - 1) / denominatorA;
                m_b2 = (1 - OOQ * K + KSquared) / denominatorA;
                m_a1 = 2 * (KSquared / V0 - 1) / denominatorB;
                m_a2 = (1 - OOQ / System.Math.Sqrt(V0) * K + KSquared / V0) / denominatorB;
            }

            m_a0 = 1.0;
        }
    }
}
