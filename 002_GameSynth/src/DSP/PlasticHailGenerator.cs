/*
 * Synthesizes hail on plastic. Impacts built by the base helpers and a shower layer driven by
 * their rectified level pass through peak filters near 571 Hz and 2010 Hz. They then feed a
 * plastic MaterialResonator whose output is added to its input. A lowpass set by
 * IndoorToOutdoorRatio shapes the result, and Initialize must run before Tick.
 */
using System;
using System.Collections.Generic;

namespace GameSynth.DSP
{
    class PlasticHailGenerator : HailGenerator
    {
        private TriangularDistribution m_noise;
        MaterialResonator m_materialResonator;
        private const float SHOWER_LP_FC = 5000;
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

            this.m_materialResonator = MaterialResonator.GetHailResonator(MaterialResonator.Material.Plastic, sampleRate);
            m_noise = new TriangularDistribution(0, 1);
            // This cutoff is a placeholder until the first Tick, where Update sets it from
            // ShowerDensity.
            m_showerSmoothing.Initialize(100 / m_fs, 0.707f);
            m_distanceLowpass.Initialize((2000f + IndoorToOutdoorRatio * 15000f) / m_fs, 0.707f);
            m_showerHp.Initialize(2250 / sampleRate, 0.707f);
            m_showerLp.Initialize(SHOWER_LP_FC / sampleRate, 0.707f);

            m_postFilterA = new Biquad(Biquad.Type.Peak, 2009.85f / sampleRate, 0.4f, 5.8f);
            m_postFilterB = new Biquad(Biquad.Type.Peak, 571.34f / sampleRate, 1.0f, -5.9f);
        }

        public override float Tick()
        {
            float noise = GetNoise();
            // The chance per sample is rate / sample rate: a HailstoneRate of 24 at 48 kHz gives
            // 0.0005, about 24 stones a second.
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
            // Density scales the rectified impact level from 0.3 at density 0 to 1.3 at density 1,
            // and the 0.23473 offset keeps a floor under the shower.
            shower = Math.Abs(hail) + Math.Abs(ice);
            shower *= .3f + ShowerDensity;
            shower += 0.23473f;
            shower = m_showerSmoothing.Process(shower);
            shower *= ShowerAmplitude * 0.5f;

            // Tone moves the shower lowpass from about 3333 Hz at Tone 0 to 5000 Hz at Tone 1. The
            // (2 - Tone) factor doubles the shower noise at Tone 0 and leaves it unchanged at Tone
            // 1.
            m_showerLp.SetFrequency(SHOWER_LP_FC * (2 + Tone) / 3.0f / m_fs);
            shower *= m_showerHp.Process(m_showerLp.Process(m_noise.Next()))*(2f-Tone);

            float result = hail * HailstoneAmplitude + ice * IcePelletsAmplitude +shower*0.5f;
            
            result = m_postFilterA.Process(m_postFilterB.Process(result));

            // Only the impacts and the filtered half of the shower reach the resonator; the other
            // half is added after it.
            result += m_materialResonator.Tick(result) + shower*0.5f;

            m_distanceLowpass.SetFrequency((2000f + IndoorToOutdoorRatio * 15000f) / m_fs);

            result = m_distanceLowpass.Process(result);


            return result * 0.98f; 
        }

        private BasicImpact BuildIcePellets()
        {
            return new BasicImpact(GetFilter(2.9f, 8f, Biquad.Type.Highpass),
                GetEnvelope(0, 3, -15.4f, -28f, 0.06300f, 0.10900f), GetAmplitude(2.9f, 8f));
        }

        private BasicImpact BuildHailStones()
        {
            return new BasicImpact(GetFilter(7.9f, 29f, Biquad.Type.Highpass),
                GetEnvelope(0,6, -15.4f, -35f, 0.05300f,0.09700f), GetAmplitude(7.9f, 29f));
        }
    
    }
}
