/*
 * Synthesizes hail on grass. Each impact here is a band-limited noise burst plus a low triangle
 * tone rather than a base-class BasicImpact, so this generator keeps its own GrassImpact lists and
 * sums them in Tick itself. As in the other materials, each Tick may spawn pellets and stones and
 * builds a shower layer from the rectified impact level. The mix then goes through a 9000 Hz
 * lowpass, a 200 Hz peak filter and a lowpass set by IndoorToOutdoorRatio. Initialize must run
 * first, since it creates m_noise and the random source.
 */
using System;
using System.Collections.Generic;

namespace GameSynth.DSP
{
    class GrassHailGenerator : HailGenerator
    {
        private TriangularDistribution m_noise;
        private const float SHOWER_LP_FC = 10000;
        private WeatherUtils.BiquadLowpass m_showerSmoothing = new WeatherUtils.BiquadLowpass();
        private WeatherUtils.BiquadHighpass m_showerHp = new WeatherUtils.BiquadHighpass();
        private WeatherUtils.BiquadLowpass m_showerLp = new WeatherUtils.BiquadLowpass();

        private WeatherUtils.BiquadLowpass m_distanceLowpass = new WeatherUtils.BiquadLowpass();
        private Biquad m_postFilterA = new Biquad();
        private WeatherUtils.Filter m_postFilterB = new WeatherUtils.Filter();



        List<GrassImpact> m_icePellets = new List<GrassImpact>();

        List<GrassImpact> m_hailStones = new List<GrassImpact>();

        public override void Initialize(float sampleRate)
        {
            base.Initialize(sampleRate);

            m_noise = new TriangularDistribution(0, 1);
            m_showerSmoothing.Initialize(100 / m_fs, 0.707f);
            m_distanceLowpass.Initialize((2000f + IndoorToOutdoorRatio * 15000f) / m_fs, 0.707f);
            m_showerHp.Initialize(300 / sampleRate, .1f);
            m_showerLp.Initialize(SHOWER_LP_FC / sampleRate, 1.5f);

            m_postFilterA.Reset(Biquad.Type.Peak, 200f / sampleRate, 0.45f, 4.4f);
            m_postFilterB.Reset(Biquad.Type.Lowpass, 9000.47f / sampleRate, 0.707f);
        }

        public override float Tick()
        {
            float noise = GetNoise();
            if (m_random.Next() < IcePelletsRate / m_fs)
            {
                // Ice pellets
                m_icePellets.Add(BuildIcePellets());
            }
            if (m_random.Next() < HailstoneRate / m_fs)
            {
                // Hailstones
                m_hailStones.Add(BuildHailStones());
            }

            float ice = 0f;
            float hail = 0f;

            // Walks backwards so RemoveAt on a finished impact does not shift an entry that has
            // not been ticked yet. Each impact is ticked once before its IsDone is read.
            for (int i = m_icePellets.Count - 1; i > -1; i--)
            {
                ice += m_icePellets[i].Tick(noise);
                if (m_icePellets[i].IsDone)
                {
                    m_icePellets.RemoveAt(i);
                }
            }
            ice *= 9.0f;

            for (int i = m_hailStones.Count - 1; i > -1; i--)
            {
                hail += m_hailStones[i].Tick(noise);
                if (m_hailStones[i].IsDone)
                {
                    m_hailStones.RemoveAt(i);
                }
            }
            // Fixed make-up gains are applied before the shower is derived: 9 for pellets, 5.2 for
            // stones.
            hail *= 5.20f;

            float shower = 0;
            m_showerSmoothing.Update(Interpolation.Linear(20f, 650f, ShowerDensity) / m_fs,
                1.0f / (1.0f + (ShowerDensity) * 3.0f));
            shower = Math.Abs(hail) + Math.Abs(ice);
            shower *= 0.1f + ShowerDensity*2.0f;
            shower += 0.10473f;

            shower = m_showerSmoothing.Process(shower);
            shower *= ShowerAmplitude * 0.5f;

            m_showerLp.SetFrequency(SHOWER_LP_FC * (2.0f + Tone) / 3.0f / m_fs);
            shower *= m_showerHp.Process(m_showerLp.Process(m_noise.Next()));


            // The shower enters three times: once scaled by HailstoneAmplitude, once by
            // IcePelletsAmplitude, and once at half level. A further half is added after the post
            // filters.
            float result = (hail+shower) * HailstoneAmplitude + (ice + shower) * IcePelletsAmplitude + shower * 0.5f;
            
            result = m_postFilterA.Process(m_postFilterB.Process(result))+shower*0.5f;

            m_distanceLowpass.SetFrequency((2000f + IndoorToOutdoorRatio * 15000f) / m_fs);

            result = m_distanceLowpass.Process(result);

            

            return result * 0.48f;
        }


        /// <summary>
        /// Pellets get an envelope duration drawn from 0.025 to 0.05 and a triangle tone between 50
        /// and 250 Hz. Arguments evaluate left to right, so the order of the m_random draws fixes
        /// which value feeds which parameter.
        /// </summary>
        private GrassImpact BuildIcePellets()
        {
            return new GrassImpact(Interpolation.Linear(0.025f, 0.05f, m_random.Next()),
                Converter.DBToLinear(Interpolation.Linear(-96, -32, m_random.Next())),
                Converter.DBToLinear(Interpolation.Linear(-76, -7, m_random.Next())), 50, m_fs, m_random);
        }

        /// <summary>
        /// Stones get longer bursts (0.06 to 0.08), a tone level up to -16 dB, a noise floor
        /// starting at -60 dB and a tone range of 40 to 200 Hz.
        /// </summary>
        private GrassImpact BuildHailStones()
        {
            return new GrassImpact(Interpolation.Linear(0.06f, 0.08f, m_random.Next()),
                Converter.DBToLinear(Interpolation.Linear(-96, -16, m_random.Next())),
                Converter.DBToLinear(Interpolation.Linear(-60, -7, m_random.Next())), 40, m_fs, m_random);
        }

        /// <summary>
        /// One grass impact: shared noise shaped by one envelope and band-limited by a per-impact
        /// highpass and lowpass, plus a triangle oscillator shaped by a second envelope.
        /// </summary>
        private class GrassImpact
        {
            private Biquad m_lp;
            private Biquad m_hp;

            private LinearEnvelope m_noiseEnvelope;
            private LinearEnvelope m_oscEnvelope;

            private TriOsc m_osc;

            private float m_oscAmp;
            private float m_noiseAmp;

            public GrassImpact(float duration, float toneAmplitude, float noiseAmplitude, float f0, float sampleRate,
                WeatherUtils.RandomCache random)
            {

                // The lowpass cutoff is drawn between 6000 Hz and the outer SHOWER_LP_FC of 10000
                // Hz. The highpass is drawn between 500 and 3000 Hz, so each impact has its own
                // band.
                m_lp = new Biquad(Biquad.Type.Lowpass, Interpolation.Linear(6000, SHOWER_LP_FC, random.Next()) / sampleRate, .8f, 0);
                m_hp = new Biquad(Biquad.Type.Highpass, Interpolation.Linear(500, 3000, random.Next()) / sampleRate, .1f, 0);

                m_noiseEnvelope = new LinearEnvelope(5);

                m_noiseEnvelope.SetPoint(0, 0f, 0f);
                // Only this breakpoint's position is randomized, from 0.05 to 0.17, so attack
                // shapes differ between impacts while the peak and tail stay fixed.
                m_noiseEnvelope.SetPoint(1, 0.05f+0.12f*random.Next(), 0.34f);
                m_noiseEnvelope.SetPoint(2, 0.25f, 1.00f);
                m_noiseEnvelope.SetPoint(3, 0.32f, 0.04f);
                m_noiseEnvelope.SetPoint(4, 1.00f, 0.0f);

                m_noiseEnvelope.Initialize(sampleRate, duration);

                m_oscEnvelope = new LinearEnvelope(5);

                m_oscEnvelope.SetPoint(0, 0f, 0f);
                m_oscEnvelope.SetPoint(1, 0.02f+0.02f*random.Next(), 0.05f);
                m_oscEnvelope.SetPoint(2, 0.06f, 1.00f);
                m_oscEnvelope.SetPoint(3, 0.17f, 0.03f);
                m_oscEnvelope.SetPoint(4, 0.00f, 0.0f);

                m_oscEnvelope.Initialize(sampleRate, duration);

                m_osc = new TriOsc(sampleRate, Interpolation.Linear(f0, f0*5, random.Next()));

                m_noiseAmp = noiseAmplitude;
                m_oscAmp = toneAmplitude;

            }

            /// <summary>
            /// Both envelopes advance one step per call. The noise is highpassed, then lowpassed,
            /// then scaled by the noise gain.
            /// </summary>
            public float Tick(float noise)
            {
                return m_lp.Process(m_hp.Process(noise * m_noiseEnvelope.Tick())) * m_noiseAmp + 
                    m_osc.Tick()*m_oscAmp*m_oscEnvelope.Tick();
            }

            /// <summary>
            /// Completion follows only the noise envelope, so the oscillator is dropped with it
            /// whatever state its own envelope is in.
            /// </summary>
            public bool IsDone
            {
                get
                {
                    return m_noiseEnvelope.IsDone;
                }
            }

        }


    }
}
