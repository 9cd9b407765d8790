/*
 * Obsolete noise shaper that runs each input sample through five parallel bandpass filters, each
 * followed by a one-pole allpass, and sums the five results with per-band gains. Each Positions
 * value indexes one band. SetRange stores a band's frequency and gain limits, and SetParameters
 * maps a ratio onto them. Initialize must run before SetParameters or Tick, because the bandpass
 * filters are only created there.
 */
using System;

namespace GameSynth.DSP
{
    [Obsolete]
    class MonstrousFilter
    {
        public enum Positions
        {
            Open,
            Forward,
            TongueSpread,
            TongueProtrusion,
            CavityResonance
        }

        ButterBandpass[] m_bp = new ButterBandpass[5];
        OnePoleAllpass[] m_ap = new OnePoleAllpass[5];
        float[] m_amp = new float[5];
        float[] m_minFrequencies = new float[5];
        float[] m_maxFrequencies = new float[5];
        float[] m_minAmplitudes = new float[5];
        float[] m_maxAmplitudes = new float[5];

        public MonstrousFilter()
        {
            // Band gains start at 1, so every band passes at unity until SetParameters sets its
            // gain.
            for (int i = 0; i < 5; ++i)
            {
                m_ap[i] = new OnePoleAllpass();
                m_amp[i] = 1;
            }
        }

        public void Initialize()
        {
            // With five bands incValue is 0.25, so the allpass coefficients are taken at weights
            // 0, 0.25, 0.5, 0.75 and 1 between -0.99 and 0.99.
            float incValue = 1.0f / (m_bp.Length - 1);
            for (int i = 0; i < m_bp.Length; ++i)
            {
                m_bp[i] = new ButterBandpass(2, 1000, 1000, Globals.Settings.SampleRate);
                m_ap[i].Reset();
                m_ap[i].Coeff = Interpolation.Linear(-0.99f, 0.99f, i * incValue);
            }
        }

        public void SetRange(Positions position, float minFreq, float maxFreq, float minAmp, float maxAmp)
        {
            int idx = (int)position;
            m_minFrequencies[idx] = minFreq;
            m_maxFrequencies[idx] = maxFreq;
            m_minAmplitudes[idx] = minAmp;
            m_maxAmplitudes[idx] = maxAmp;
        }

        public void SetParameters(Positions position, float ratio)
        {
            int idx = (int)position;
            float fc = Interpolation.Linear(m_minFrequencies[idx], m_maxFrequencies[idx], ratio);
            // Both roll-off edges get the same fc, so the band's lower and upper edges coincide.
            // If SetRange was never called for this position, the limits are still 0.
            m_bp[idx].LowRollOff = fc;
            m_bp[idx].HighRollOff = fc;
            m_amp[idx] = Interpolation.Linear(m_minAmplitudes[idx], m_maxAmplitudes[idx], ratio);
        }

        public float Tick(float noise)
        {
            float output = 0;
            for (int i = 0; i < m_bp.Length; ++i)
            {
                output += m_ap[i].Tick(m_bp[i].Tick(noise)) * m_amp[i];
            }



            return output;
        }
    }
}
