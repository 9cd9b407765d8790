/*
 * Shapes a noise input into one pulsed formant. The noise is scaled by a falling sawtooth at
 * ModulationFrequency, then passed through two bandpass biquads in series and scaled by Amplitude.
 * Filter settings are public and re-applied on every Tick, so callers may change them between
 * samples.
 */
using System;

namespace GameSynth.DSP
{
    class MonstrousGlottal
    {
        float m_inc;
        public float Amplitude = 1;
        public float ModulationFrequency = 110;
        public float ModulationDepth = 1;
        public float ModulationOffset;

        public float Filter1Q = 4;
        public float Filter1Frequency = 0.5f;

        public float Filter2Q = 10;
        public float Filter2Frequency = 0.5f;

        Biquad m_filter1 = new Biquad(Biquad.Type.Bandpass, 0.5, 0.7070000171661377, 0);
        Biquad m_filter2 = new Biquad(Biquad.Type.Bandpass, 0.5, 0.7070000171661377, 0);
        public MonstrousGlottal()
        {
           
        }

        public void Initialize()
        {
            // Starting the phase at 1 makes the first Tick wrap it to 0, so the saw begins at its
            // peak of 1.
            m_inc = 1;
            m_filter1.Reset(Filter1Frequency, Filter1Q);
            m_filter2.Reset(Filter2Frequency, Filter2Q);
            
        }

        float DownSaw(float phi)
        {
            return 1 - phi;
        }

        public float Tick(float noise)
        {
            
            m_filter1.Update(Filter1Frequency, Filter1Q);
            m_filter2.Update(Filter2Frequency, Filter2Q);


            if (m_inc >= 1)
            {
                // Only the fractional part of the phase is kept, and the wrap happens before use,
                // so DownSaw always receives a phase below 1.
                m_inc -= (int)m_inc;
            }

            noise *= DownSaw(m_inc) * ModulationDepth + ModulationOffset;
            noise = m_filter1.Process(noise);
            noise = m_filter2.Process(noise);
            // For example, 110 Hz at a 44100 Hz sample rate adds about 0.0025 per sample, giving
            // about 401 samples per saw period.
            m_inc += ModulationFrequency / Globals.Settings.SampleRate;

            return noise * Amplitude;
        }
    }
}
