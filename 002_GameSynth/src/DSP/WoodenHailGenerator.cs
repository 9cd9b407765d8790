/*
 * Synthesizes hail on wood. Base-helper impacts and a shower layer driven by their rectified level
 * pass peak filters at 3500 Hz and 500 Hz. They then feed a wood MaterialResonator whose output is
 * added to its input, and a lowpass set by IndoorToOutdoorRatio ends the chain. Initialize must
 * run before Tick to create the resonator, noise and filters.
 */
using System;
using System.Collections.Generic;

namespace GameSynth.DSP
{
    class WoodenHailGenerator : HailGenerator
    {
        private TriangularDistribution m_noise;
        MaterialResonator m_materialResonator;
        private const float SHOWER_LP_FC = 7000;
        private WeatherUtils.BiquadLowpass m_showerSmoothing = new WeatherUtils.BiquadLowpass();
        private WeatherUtils.BiquadHighpass m_showerHp = new WeatherUtils.BiquadHighpass();
        private WeatherUtils.BiquadLowpass m_showerLp = new WeatherUtils.BiquadLowpass();

        private WeatherUtils.BiquadLowpass m_distanceLowpass = new WeatherUtils.BiquadLowpass();
        private Biquad m_postFilterA = new Biquad();
        private Biquad m_postFilterB = new Biquad();

        List<BasicImpact> m_icePellets = new List<BasicImpact>();

        List<BasicImpact> m_hailStones = new List<BasicImpact>();

        public override void Initialize(float sampleRate)
        {
            base.Initialize(sampleRate);

            this.m_materialResonator = MaterialResonator.GetHailResonator(MaterialResonator.Material.Wood, sampleRate);
            m_noise = new TriangularDistribution(0, 1);
            // This starting cutoff is replaced on the first Tick by the density-driven Update
            // call.
            m_showerSmoothing.Initialize(100 / m_fs, 0.707f);
            m_distanceLowpass.Initialize((2000f + IndoorToOutdoorRatio * 15000f) / m_fs, 0.707f);
            m_showerHp.Initialize(100 / sampleRate, 0.707f);
            m_showerLp.Initialize(SHOWER_LP_FC / sampleRate, 0.707f);

            m_postFilterA.Reset(Biquad.Type.Peak, 500f / sampleRate, 1.0f, 20f);
            m_postFilterB.Reset(Biquad.Type.Peak, 3500f / sampleRate, 1.9f, -13f);
        }

        public override float Tick()
        {
            float noise = GetNoise();
            // The chance per sample is rate / sample rate; an IcePelletsRate of 480 at 48 kHz
            // gives 0.01.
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

            float ice = ProcessImpacts(m_icePellets, noise);
            float hail = ProcessImpacts(m_hailStones, noise);

            float shower = 0;
            m_showerSmoothing.Update(Interpolation.Linear(20f, 650f, ShowerDensity) / m_fs,
                1.0f / (1.0f + (ShowerDensity) * 3.0f));
            shower = Math.Abs(hail) + Math.Abs(ice);
            // Density scales the rectified level from 0.317 at density 0 to 1.317 at density 1.
            // The 0.23473 offset keeps the shower audible between impacts.
            shower *= .317f + ShowerDensity;
            shower += 0.23473f;

            shower = m_showerSmoothing.Process(shower);
            shower *= ShowerAmplitude * 0.4f;

            // Tone moves the shower lowpass from about 4667 Hz at Tone 0 to 7000 Hz at Tone 1. The
            // 100 Hz highpass only strips the lowest band.
            m_showerLp.SetFrequency(SHOWER_LP_FC * (Tone + 2) / 3.0f / m_fs);
            shower *= m_showerHp.Process(m_showerLp.Process(m_noise.Next()));

            float result = hail * HailstoneAmplitude + ice * IcePelletsAmplitude + shower*0.3f;

            result = m_postFilterA.Process(m_postFilterB.Process(result));

            // Only 0.3 of the shower goes through the peak filters and resonator; 0.7 is added
            // afterwards, unfiltered by them.
            result += m_materialResonator.Tick(result) + shower*0.7f;

            m_distanceLowpass.SetFrequency((2000f + IndoorToOutdoorRatio * 15000f) / m_fs);

            result = m_distanceLowpass.Process(result);


            return result * 0.5f; 
        }

        private BasicImpact BuildIcePellets()
        {
            return new BasicImpact(GetFilter(2.9f, 8f, Biquad.Type.Highpass),
                GetEnvelope(0, 3, -15.4f, -28f, 0.0530f, 0.09700f), GetAmplitude(2.9f, 8f));
        }

        private BasicImpact BuildHailStones()
        {
            // Stones use sizes 7.9 to 29 for both cutoff and level range, with decay drawn from
            // -10.4 to -24 and duration from 0.063 to 0.117.
            return new BasicImpact(GetFilter(7.9f, 29f, Biquad.Type.Highpass),
                GetEnvelope(0,6, -10.4f, -24f, 0.0630f,0.11700f), GetAmplitude(7.9f, 29f));
        }
    }
}
