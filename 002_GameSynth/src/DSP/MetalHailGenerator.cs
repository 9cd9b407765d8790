/*
 * Synthesizes hail on metal. Randomized ice-pellet and hailstone impacts from the base helpers,
 * plus a shower layer driven by their rectified level, pass through two peak filters. The result
 * then feeds a metal MaterialResonator whose output is added back to it. The mix is finally
 * lowpassed at a cutoff set by IndoorToOutdoorRatio. Initialize must run before Tick to create the
 * resonator, noise and filters.
 */
using System;
using System.Collections.Generic;

namespace GameSynth.DSP
{
    class MetalHailGenerator : HailGenerator
    {
        private TriangularDistribution m_noise;
        MaterialResonator m_materialResonator;
        private const float SHOWER_HP_FC = 2850;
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
            this.m_materialResonator = MaterialResonator.GetHailResonator(MaterialResonator.Material.Metal, sampleRate);
            m_noise = new TriangularDistribution(0, 1);
            // The 100 Hz cutoff lasts only until the first Tick, whose Update call replaces it
            // from ShowerDensity.
            m_showerSmoothing.Initialize(100 / m_fs, 0.707f);
            m_distanceLowpass.Initialize((2000f + IndoorToOutdoorRatio * 15000f) / m_fs, 0.707f);
            m_showerHp.Initialize(SHOWER_HP_FC / sampleRate, 1.707f);
            m_showerLp.Initialize(10000 / sampleRate, 1.707f);

            m_postFilterA = new Biquad(Biquad.Type.Peak, 144.42f / sampleRate, .35f, -11.86f);
            m_postFilterB = new Biquad(Biquad.Type.Peak, 4665.73f / sampleRate, .34f, 11.7f);
        }

        public override float Tick()
        {
            float noise = GetNoise();
            // At 44.1 kHz a rate of 441 gives a 0.01 chance per sample, about 441 spawns a second
            // on average.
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
            // Density sets the smoothing cutoff from 20 Hz at density 0 to 650 Hz at density 1.
            // The second argument goes from 1 down to 0.25.
            m_showerSmoothing.Update(Interpolation.Linear(20f, 650f, ShowerDensity) / m_fs,
                1.0f / (1.0f + (ShowerDensity) * 3.0f));
            shower = Math.Abs(hail) + Math.Abs(ice);
            shower *= 0.4f + ShowerDensity;
            shower += 0.20473f;
            shower = m_showerSmoothing.Process(shower);
            shower *= ShowerAmplitude * 0.29f;

            // Here Tone moves the shower highpass rather than a lowpass, from 2850 Hz at Tone 0 to
            // 3800 Hz at Tone 1; the lowpass stays at 10000 Hz.
            m_showerHp.SetFrequency(SHOWER_HP_FC * (Tone + 3) / 3.0f / m_fs);
            shower *= m_showerHp.Process(m_showerLp.Process(m_noise.Next()));

            float result = hail * HailstoneAmplitude + ice * IcePelletsAmplitude + shower*0.5f;

            result = m_postFilterA.Process(m_postFilterB.Process(result));

            // The resonator hears only the impacts and the filtered half of the shower. The other
            // shower half is added after it and so is not resonated.
            result += m_materialResonator.Tick(result) + shower*0.5f;

            // The distance cutoff runs from 2000 Hz when IndoorToOutdoorRatio is 0 to 17000 Hz
            // when it is 1. It is recomputed every sample, so changes apply at once.
            m_distanceLowpass.SetFrequency((2000f + IndoorToOutdoorRatio * 15000f) / m_fs);

            result = m_distanceLowpass.Process(result);


            return result * 0.36f; 
        }

        private BasicImpact BuildIcePellets()
        {
            return new BasicImpact(GetFilter(1.7f, 7f, Biquad.Type.Highpass),
                GetEnvelope(0,2, -10.4f,-25f, 0.0730f, 0.10700f), GetAmplitude(1.7f, 7f));
        }

        private BasicImpact BuildHailStones()
        {
            return new BasicImpact(GetFilter(7.9f, 30f, Biquad.Type.Highpass),
                GetEnvelope(0,6, -6f,-18f, 0.0750f,0.11700f), GetAmplitude(7.9f, 30f));
        }
    }
}
