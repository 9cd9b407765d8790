/*
 * Spawns a new GearGenerator each time a randomly jittered phase accumulator wraps, and mixes all
 * live generators using one shared noise sample. Each generator is dropped once it reports done.
 * Initialize supplies the random source and must be called before Tick.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameSynth.DSP
{
    class GearSequencer
    {
        public float RPM = 60;
        public float Pitch;
        public float Metallic = 1;
        public float LightClick = 1;
        public float HeavyClick = 1;
        public float Fluctuation = 0.1f;
        public float Amplitude = 1.0f;

        List<GearGenerator> m_generators = new List<GearGenerator>();

        float m_fs;
        System.Random m_random;
        float m_phase;

        public void Initialize(Random random)
        {
            m_fs = Globals.Settings.SampleRate;
            m_random = random;
            // Starting the phase at 1 makes the first Tick spawn a gear immediately.
            m_phase = 1.0f;
            m_generators.Clear();
        }

        public float Tick()
        {
            // The per-sample step is RPM/60/fs times 3^(u*Fluctuation), with u in [-1, 1); at 60
            // RPM and 48000 Hz that is 1/48000, or one gear per second before jitter.
            m_phase += RPM / 60.0f / m_fs * (float)Math.Pow(3.0,((float)m_random.NextDouble()*2-1) * Fluctuation);

            if (m_phase >= 1.0f)
            {
                GearGenerator generator = new GearGenerator();
                generator.HeavyClick = HeavyClick*(1 + (float)m_random.NextDouble() * Fluctuation);
                generator.LightClick = LightClick * (1 + (float)m_random.NextDouble() * Fluctuation);
                generator.Metallic = Metallic * (1 + (float)m_random.NextDouble() * Fluctuation);
                generator.Pitch = Pitch * (1 + (float)m_random.NextDouble() * Fluctuation);
                generator.RPM = RPM * (1 + (float)m_random.NextDouble() * Fluctuation);

                generator.Initialize(60.0f / RPM * (1 + (float)m_random.NextDouble() * Fluctuation), 0);
                m_generators.Add(generator);

                // Only the fractional part is kept, so leftover phase carries into the next
                // interval.
                m_phase -= (int)(m_phase);
            }

            float signal = 0;
            float noise = (float)m_random.NextDouble() * 2.0f - 1.0f;
            // Walking backward lets RemoveAt drop finished generators without skipping the next
            // one.
            for (int i = m_generators.Count() - 1; i > -1 ; i--)
            {
                signal += m_generators[i].Tick(noise);
                if (m_generators[i].IsDone())
                    m_generators.RemoveAt(i);
            }

            return signal*Amplitude;
        }
    }
}
