/*
 * Synthesizes hail on a hard surface, one sample per Tick after Initialize has set the sample rate
 * and filters. Each tick may spawn ice-pellet and hailstone impacts and sums the live ones through
 * the base ProcessImpacts. A shower layer follows the rectified impact level and modulates
 * band-limited triangular noise. Impacts and shower then pass two peak filters and a lowpass whose
 * cutoff follows IndoorToOutdoorRatio.
 */
using System;
using System.Collections.Generic;

namespace GameSynth.DSP
{
    class ConcreteHailGenerator : HailGenerator
    {
        private TriangularDistribution m_noise = new TriangularDistribution(0, 1);
        private const float SHOWER_LP_FC = 3000;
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

            // This is only a starting state: Tick calls Update on this filter every sample,
            // replacing the 400 Hz cutoff with one set by ShowerDensity.
            m_showerSmoothing.Initialize(400 / m_fs, 0.707f);
            m_distanceLowpass.Initialize((2000f + IndoorToOutdoorRatio * 15000f) / m_fs, 0.707f);
            m_showerHp.Initialize(550 / sampleRate, 0.707f);
            m_showerLp.Initialize(SHOWER_LP_FC / sampleRate, 1);
            
            m_postFilterA.Reset(Biquad.Type.Peak, 203.9f / sampleRate, 0.8f, -2.5f);
            m_postFilterB.Reset(Biquad.Type.Peak, 3121.2f / sampleRate, 0.4f, 4.42f);

        }

        public override float Tick()
        {
            float noise = GetNoise();
            // Spawning is a per-sample draw against rate / sample rate. At 48 kHz an
            // IcePelletsRate of 96 gives a 0.002 chance per sample, about 96 pellets a second on
            // average.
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
            // The shower level follows the rectified impact sum. The 0.23473 offset keeps it above
            // zero while no impact sounds, so the shower noise is still heard between impacts.
            shower = Math.Abs(hail) + Math.Abs(ice);
            shower *= 0.25f + ShowerDensity;
            shower += 0.23473f;

            

            shower = m_showerSmoothing.Process(shower);
            shower *= ShowerAmplitude * 0.5f;


            // Tone moves the shower lowpass from 2000 Hz at Tone 0 to 3000 Hz at Tone 1 (3000 * (2
            // + Tone) / 3).
            m_showerLp.SetFrequency(SHOWER_LP_FC * (2.0f + Tone) / 3.0f / m_fs);
            shower *= m_showerHp.Process(m_showerLp.Process( m_noise.Next()));

            

            float result = hail * HailstoneAmplitude + ice * IcePelletsAmplitude + shower*0.5f;

            // Half of the shower goes through the peak filters with the impacts. The other half is
            // added after them, so that part skips the EQ.
            result = m_postFilterA.Process(m_postFilterB.Process(result))+shower*0.5f;

            m_distanceLowpass.SetFrequency((2000f + IndoorToOutdoorRatio * 15000f) / m_fs);

            result = m_distanceLowpass.Process(result);


            return result*0.6f;
        }

        private BasicImpact BuildIcePellets()
        {
            return new BasicImpact(GetFilter(1.7f, 7f, Biquad.Type.Highpass),
                GetEnvelope(0, 2, -7.4f, -18f, 0.07300f, 0.10700f), GetAmplitude(1.7f, 7f));
        }

        private BasicImpact BuildHailStones()
        {
            return new BasicImpact(GetFilter(7.9f, 30f, Biquad.Type.Highpass),
                GetEnvelope(0, 6, -7.4f,-18, 0.07300f, 0.12700f), GetAmplitude(7.9f, 30f));
        }
    }
}
