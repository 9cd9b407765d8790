/*
 * Synthesizes hail on an umbrella, without a material resonator. Base-helper impacts and a shower
 * layer driven by their rectified level pass a 5481 Hz lowpass and a 108 Hz peak filter. A lowpass
 * set by IndoorToOutdoorRatio follows. Initialize must run before Tick to create the noise and
 * filters.
 */
using System;
using System.Collections.Generic;

namespace GameSynth.DSP
{
    class UmbrellaHailGenerator : HailGenerator
    {
        private TriangularDistribution m_noise;
        private const float SHOWER_HP_FC = 150;
        private WeatherUtils.BiquadLowpass m_showerSmoothing = new WeatherUtils.BiquadLowpass();

        private WeatherUtils.BiquadLowpass m_distanceLowpass = new WeatherUtils.BiquadLowpass();
        private WeatherUtils.BiquadHighpass m_showerHp = new WeatherUtils.BiquadHighpass();
        private WeatherUtils.BiquadLowpass m_showerLp = new WeatherUtils.BiquadLowpass();
        private Biquad m_postFilterA = new Biquad();
        private WeatherUtils.BiquadLowpass m_postFilterB = new WeatherUtils.BiquadLowpass();

        List<BasicImpact> m_icePellets = new List<BasicImpact>();

        List<BasicImpact> m_hailStones = new List<BasicImpact>();

        public override void Initialize(float sampleRate)
        {
            base.Initialize(sampleRate);


            m_noise = new TriangularDistribution(0, 1);
            m_showerSmoothing.Initialize(100 / m_fs, 0.707f);
            m_distanceLowpass.Initialize((2000f + IndoorToOutdoorRatio * 15000f) / m_fs, 0.707f);
            m_showerHp.Initialize(SHOWER_HP_FC / sampleRate, 2);
            m_showerLp.Initialize(5000 / sampleRate, 0.707f);

            m_postFilterA.Reset(Biquad.Type.Peak, 108.27f / sampleRate, 3.74f, 12.8f);
            // Unlike the other generators' peak filters, this second post filter is a plain
            // lowpass set through Initialize.
            m_postFilterB.Initialize(5481.47f / sampleRate, 0.707f);
        }

        public override float Tick()
        {
            float noise = GetNoise();
            // Spawning uses a per-sample chance of rate / sample rate; IcePelletsRate 200 at 40
            // kHz gives 0.005.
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
            // Density scales the rectified level from 0.30 at density 0 to 1.34 at density 1,
            // before the 0.20473 floor is added.
            shower *= 0.30f + ShowerDensity*1.04f;
            shower += 0.20473f;

            

            shower = m_showerSmoothing.Process(shower);
            shower *= ShowerAmplitude * 0.45f;

            // The shower highpass rises from 150 Hz at Tone 0 to 200 Hz at Tone 1, with the
            // lowpass fixed at 5000 Hz.
            m_showerHp.SetFrequency(SHOWER_HP_FC*(Tone+3) / 3.0f / m_fs);
            shower *= m_showerHp.Process(m_showerLp.Process(m_noise.Next()));

            float result = hail * HailstoneAmplitude + ice * IcePelletsAmplitude + shower*.1f;

            // Only a tenth of the shower passes the post filters; nine tenths are added after
            // them.
            result = m_postFilterA.Process(m_postFilterB.Process(result))+shower*0.9f;

            m_distanceLowpass.SetFrequency((2000f + IndoorToOutdoorRatio * 15000f) / m_fs);

            result = m_distanceLowpass.Process(result);


            return result * 1.39f; 
        }

        private BasicImpact BuildIcePellets()
        {
            return new BasicImpact(GetFilter(1.9f, 7f, Biquad.Type.Highpass),
                GetEnvelope(0, 3, -13.4f, -48f, 0.05300f, 0.10700f), GetAmplitude(1.9f, 7f));
        }

        private BasicImpact BuildHailStones()
        {
            // Stone sizes here run 2.9 to 14, setting both the filter cutoff and the level range.
            // Decay depth is drawn from -9.4 to -34.
            return new BasicImpact(GetFilter(2.9f, 14f, Biquad.Type.Highpass),
                GetEnvelope(0,6, -9.4f, -34f, 0.0630f,0.10700f), GetAmplitude(2.9f, 14f));
        }
    }
}
