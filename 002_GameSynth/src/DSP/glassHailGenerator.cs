/*
 * Synthesises hail falling on glass, one sample per Tick call. Each sample may add a new
 * ice-pellet or hailstone impact to its own list. Both lists are rendered over a shared background
 * noise, and their rectified sum drives a smoothed envelope that gates band-limited shower noise.
 * The mix then passes through two peaking EQs, the glass MaterialResonator and a distance lowpass.
 * Initialize must run before Tick, since it creates the resonator and the noise source and sets
 * every filter.
 */
using System;
using System.Collections.Generic;

namespace GameSynth.DSP
{
    internal class GlassHailGenerator : HailGenerator
    {
        private TriangularDistribution m_noise;
        private MaterialResonator m_materialResonator;

        private const float SHOWER_LP_FC = 5000.0f;
        private WeatherUtils.BiquadLowpass m_showerSmoothing = new WeatherUtils.BiquadLowpass();
        private WeatherUtils.BiquadHighpass m_showerHp = new WeatherUtils.BiquadHighpass();
        private WeatherUtils.BiquadLowpass m_showerLp = new WeatherUtils.BiquadLowpass();
        private WeatherUtils.BiquadLowpass m_distanceLowpass = new WeatherUtils.BiquadLowpass();
        private Biquad m_postFilterA = new Biquad();
        private Biquad m_postFilterB = new Biquad();

        private List<BasicImpact> m_icePellets = new List<BasicImpact>();
        private List<BasicImpact> m_hailStones = new List<BasicImpact>();

        public GlassHailGenerator()
        {
        }

        public override void Initialize(float sampleRate)
        {
            base.Initialize(sampleRate);

            m_materialResonator = MaterialResonator.GetHailResonator(MaterialResonator.Material.Glass, sampleRate);
            m_noise = new TriangularDistribution(0.0f, 1.0f);
            m_showerSmoothing.Initialize(100.0f / m_fs, 0.707f);
            // Cutoff runs from 2000 Hz at IndoorToOutdoorRatio 0 to 17000 Hz at 1. Tick recomputes
            // it every sample, so changes to the ratio take effect live.
            m_distanceLowpass.Initialize((2000.0f + IndoorToOutdoorRatio * 15000.0f) / m_fs, 0.707f);
            m_showerHp.Initialize(1250.0f / sampleRate, 0.707f);
            m_showerLp.Initialize(SHOWER_LP_FC / sampleRate, 0.707f);
            m_postFilterA.Reset(Biquad.Type.Peak, 1106.85f / sampleRate, 0.43f, 18.8f);
            m_postFilterB.Reset(Biquad.Type.Peak, 237.34f / sampleRate, 0.42f, -19.9f);
        }

        public override float Tick()
        {
            float bg = GetNoise();
            // Dividing the per-second rate by the sample rate gives a per-sample threshold: a rate
            // of 441 at 44100 Hz gives 0.01.
            if (m_random.Next() < IcePelletsRate / m_fs)
            {
                m_icePellets.Add(BuildIcePellets());
            }
            if (m_random.Next() < HailstoneRate / m_fs)
            {
                m_hailStones.Add(BuildHailStones());
            }
            float iceOutput = ProcessImpacts(m_icePellets, bg);
            float hailOutput = ProcessImpacts(m_hailStones, bg);
            float showerOutput = 0.0f;
            // Smoother cutoff rises from 20 Hz to 650 Hz with ShowerDensity, while Q falls from 1
            // at density 0 to 0.25 at density 1.
            m_showerSmoothing.Update(Interpolation.Linear(20.0f, 650.0f, ShowerDensity) / m_fs, 1.0f / (1.0f + ShowerDensity * 3.0f));
            showerOutput = Math.Abs(hailOutput) + Math.Abs(iceOutput);
            showerOutput *= (0.2f + (ShowerDensity));
            // The constant floor keeps the envelope input at least 0.23473, so the shower noise is
            // still gated open when no impact sounds.
            showerOutput += 0.23473f;
            showerOutput = m_showerSmoothing.Process(showerOutput) * ShowerAmplitude * 0.4f;
            // Shower lowpass cutoff runs from about 3333 Hz at Tone 0 to 5000 Hz at Tone 1, and
            // the (2 - Tone) factor below gives a gain of 2 at Tone 0 and 1 at Tone 1.
            m_showerLp.SetFrequency(SHOWER_LP_FC * (Tone + 2.0f) / 3.0f / m_fs);
            showerOutput *= m_showerHp.Process(m_showerLp.Process(m_noise.Next())) * (2.0f - Tone);
            float output = hailOutput * HailstoneAmplitude + iceOutput * IcePelletsAmplitude + showerOutput * 0.8f;
            output = m_postFilterA.Process(m_postFilterB.Process(output));
            // The resonator returns its own dry/wet blend of the input, so adding it counts the
            // dry signal again: with wetDry 0.56 the result is about 1.44 times the dry mix plus
            // 0.56 times the resonant output.
            output += m_materialResonator.Tick(output) + showerOutput * 0.2f;
            m_distanceLowpass.SetFrequency((2000.0f + IndoorToOutdoorRatio * 15000.0f) / m_fs);
            output = m_distanceLowpass.Process(output);

            return output * 0.6f;
        }



        private BasicImpact BuildIcePellets()
        {
            return new BasicImpact(GetFilter(1.7f, 7.1f, Biquad.Type.Highpass)
                                  , GetEnvelope(0, 2, -7.4f, -18.0f, 0.073f, 0.107f)
                                  , GetAmplitude(1.7f, 7.1f));
        }

        private BasicImpact BuildHailStones()
        {
            return new BasicImpact(GetFilter(7.9f, 30.0f, Biquad.Type.Highpass)
                                  , GetEnvelope(0, 6, -7.4f, -14.0f, 0.073f, 0.127f)
                                  , GetAmplitude(7.9f, 30.0f));
        }
    }
}
