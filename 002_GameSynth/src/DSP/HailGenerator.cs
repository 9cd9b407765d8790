/*
 * Shared base for the per-material hail synthesizers. It holds the public control parameters, the
 * random source, the sample rate, and helpers that build randomized impacts and a tone-filtered
 * noise signal. A factory picks the subclass for a material; callers then call Initialize once
 * with the sample rate and Tick once per output sample. Subclasses draw impact randomness from the
 * one m_random, so every spawn consumes draws in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameSynth.DSP
{
    abstract class HailGenerator
    {
        public float IcePelletsAmplitude;
        public float IcePelletsRate;
        public float HailstoneAmplitude;
        public float HailstoneRate;
        public float ShowerAmplitude;
        public float ShowerDensity;
        public float IndoorToOutdoorRatio;
        public float Tone;

        protected WeatherUtils.RandomCache m_random;

        protected float m_fs;

        

        public abstract float Tick();
        /// <summary>
        /// Any material value without its own case falls back to the concrete generator.
        /// </summary>
        public static HailGenerator GetHailGenerator(MaterialResonator.Material material)
        {
            switch (material)
            {
                case MaterialResonator.Material.Concrete:
                    return new ConcreteHailGenerator();
                case MaterialResonator.Material.Grass:
                    return new GrassHailGenerator();
                case MaterialResonator.Material.Umbrella:
                    return new UmbrellaHailGenerator();
                case MaterialResonator.Material.Metal:
                    return new MetalHailGenerator();
                case MaterialResonator.Material.Wood:
                    return new WoodenHailGenerator();
                case MaterialResonator.Material.Plastic:
                    return new PlasticHailGenerator();
                case MaterialResonator.Material.Lake:
                    return new LakeHailGenerator();
                case MaterialResonator.Material.Glass:
                    return new GlassHailGenerator();
                default:
                    return new ConcreteHailGenerator();
            }
        }

        public virtual void Initialize(float sampleRate)
        {
            // The random source is recreated with fixed arguments on every Initialize, so this
            // must run before Tick, GetNoise or any builder helper.
            m_random = new WeatherUtils.RandomCache(2343445, 8192, 1);

            m_fs = sampleRate;
            m_toneFilter.Initialize(Interpolation.Linear(3000f, 20000f, Tone) / sampleRate, 0.707f);

            
        }

        /// <summary>
        /// Refills the shared table with a linear ramp over the first attack entries and an
        /// exponential decay over the rest, then wraps it in a TableEnvelope of drawn duration. For
        /// attack 2 and decay -7.4, entries 0 and 1 are 0 and 0.5. The per-entry exponent is -7.4 /
        /// 98 ≈ -0.0755, so entry 2 is 1 and entry 99 is about exp(-7.32) ≈ 0.00066. The drawn
        /// attack must not exceed the table length.
        /// </summary>
        protected TableEnvelope GetEnvelope(int minAttack, int maxAttack, float minDecay, float maxDecay,
            float minDuration, float maxDuration)
        {
            int attack = m_random.Next(minAttack, maxAttack);
            float att = attack;
            for (int i = 0; i < attack; i++)
            {
                m_envTable[i] = i / att;
            }

            float decay = Interpolation.Linear(minDecay, maxDecay, m_random.Next());
            decay /= (m_envTable.Length - attack);

            for (int i = attack; i < m_envTable.Length; i++)
            {
                m_envTable[i] = (float)Math.Exp((i - attack) * decay);
            }
            TableEnvelope tableEnvelope = new TableEnvelope(m_envTable);
            tableEnvelope.Initialize(this.m_fs, Interpolation.Linear(minDuration, maxDuration, m_random.Next()));

            return tableEnvelope;

        }

        protected WeatherUtils.Filter GetFilter(float minSize, float maxSize, Biquad.Type filterType)
        {
            // The cutoff falls as size grows: size 7 gives 34029 / 7 / 2.5 ≈ 1944 Hz and size 1.7
            // about 8007 Hz, before division by the sample rate.
            float c4 = Interpolation.Linear(1.48f, 3.5f, m_random.Next());
            float fr1 = 34029.0f / Interpolation.Linear(minSize, maxSize, m_random.Next()) / 2.5f / m_fs;
            WeatherUtils.Filter filter = new WeatherUtils.Filter();
            filter.Reset(filterType, fr1, c4);

            return filter;
        }

        /// <summary>
        /// Larger sizes widen the level range downward. Size 7 draws between -44.6 dB and 0 dB,
        /// size 30 between -109 dB and 0 dB, and the result is converted to linear gain.
        /// </summary>
        protected float GetAmplitude(float minSize, float maxSize)
        {
            float amplitude = Interpolation.Linear(minSize, maxSize, m_random.Next());
            amplitude = Interpolation.Linear(-25f - 2.8f * amplitude, 0, m_random.Next());
            amplitude = Converter.DBToLinear(amplitude);

            return amplitude;
        }


        /// <summary>
        /// Scratch table refilled by every GetEnvelope call; its 100 entries bound the attack
        /// count.
        /// </summary>
        protected float[] m_envTable = new float[100];

        /// <summary>
        /// Iterates backwards so RemoveAt does not skip entries. Every impact is ticked once before
        /// its IsDone is checked, and an empty list gives 0.
        /// </summary>
        protected float ProcessImpacts(List<BasicImpact> impacts, float noise)
        {
            float result = 0;
            for (int i = impacts.Count - 1; i > -1; i--)
            {
                result += impacts[i].Tick(noise);
                if (impacts[i].IsDone)
                {
                    impacts.RemoveAt(i);
                }
            }
            return result;
        }

        private WeatherUtils.BiquadLowpass m_toneFilter = new WeatherUtils.BiquadLowpass();
        protected float GetNoise()
        {
            float noise = m_random.Next() * 2 - 1;

            // The per-sample cutoff overrides the one from Initialize. It comes from Tone on a mel
            // scale (500 to 3000 mel) and is capped at half the sample rate. The output gain then
            // runs from 2.6 at Tone 0 down to 1 at Tone 1.
            m_toneFilter.SetFrequency(Math.Min(MathUtils.MelToHz(
                Interpolation.Linear(500f, 3000f, Tone)) / m_fs, 0.5f));
            

            return m_toneFilter.Process(noise)*((1f-Tone)*1.6f+1f);
        }

        /// <summary>
        /// One impact: the shared noise sample shaped by its own envelope, filtered, and scaled by
        /// a fixed amplitude. It is finished when its envelope is.
        /// </summary>
        protected class BasicImpact
        {
            protected WeatherUtils.Filter m_filter1;
            protected TableEnvelope m_envelope;
            protected float m_noiseAmplitude;
            public BasicImpact(WeatherUtils.Filter filter, TableEnvelope envelope, float noiseAmplitude)
            {
                m_filter1 = filter;
                m_envelope = envelope;
                m_noiseAmplitude = noiseAmplitude;

            }

            public virtual float Tick(float noise)
            {

                return m_filter1.Process(noise * m_envelope.Tick()) * m_noiseAmplitude;
            }

            public bool IsDone
            {
                get
                {
                    return m_envelope.IsDone;
                }
            }
        }

    }
}
