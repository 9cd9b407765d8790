/*
 * Synthesises hail falling on water, one sample per Tick. A private bubble generator adds randomly
 * timed, decaying bubble blips to a quiet noise floor, and this background goes into the rendering
 * of randomly spawned ice-pellet and hailstone impacts. A rectified, randomly jittered sum of the
 * impacts and the background drives a smoothed envelope that gates band-limited shower noise. Half
 * of that shower bypasses the two peaking EQs before the distance lowpass. Initialize must run
 * before Tick because it builds the noise source and the bubble generator.
 */
using System;
using System.Collections.Generic;

namespace GameSynth.DSP
{
    internal class LakeHailGenerator : HailGenerator
    {
        private TriangularDistribution m_noise;
        private BubbleGenerator m_bubbles;

        private const float SHOWER_LP_FC = 5000.0f;
        private WeatherUtils.BiquadLowpass m_showerSmoothing = new WeatherUtils.BiquadLowpass();
        private WeatherUtils.BiquadHighpass m_showerHp = new WeatherUtils.BiquadHighpass();
        private WeatherUtils.BiquadLowpass m_showerLp = new WeatherUtils.BiquadLowpass();
        private WeatherUtils.BiquadLowpass m_distanceLowpass = new WeatherUtils.BiquadLowpass();
        private Biquad m_postFilterA = new Biquad();
        private Biquad m_postFilterB = new Biquad();

        private List<BasicImpact> m_icePellets = new List<BasicImpact>();
        private List<BasicImpact> m_hailStones = new List<BasicImpact>();

        public LakeHailGenerator()
        {
        }

        public override void Initialize(float sampleRate)
        {
            base.Initialize(sampleRate);

            m_noise = new TriangularDistribution(0.0f, 1.0f);
            m_showerSmoothing.Initialize(100.0f / m_fs, 0.707f);
            m_distanceLowpass.Initialize((2000.0f + IndoorToOutdoorRatio * 15000.0f) / m_fs, 0.707f);
            m_showerHp.Initialize(250.0f / sampleRate, 0.707f);
            m_showerLp.Initialize(SHOWER_LP_FC / sampleRate, 0.707f);
            m_postFilterA.Reset(Biquad.Type.Peak, 7306.85f / sampleRate, 0.23f, 4.8f);
            m_postFilterB.Reset(Biquad.Type.Peak, 177.34f / sampleRate, 0.72f, 11.9f);

            // The bubble generator shares the random stream used by the impact triggers, and Tick
            // draws from it before the spawn checks, so reordering these calls changes the whole
            // random sequence. Low and high bubble levels are scaled by 0.3 and 0.89.
            m_bubbles = new BubbleGenerator(sampleRate, m_random, 0.3f, 0.89f);
        }

        public override float Tick()
        {
            float bg = GetNoise() * 0.048f + m_bubbles.Tick(m_random) * 1.39f;
            if (m_random.Next() < IcePelletsRate / m_fs)
            {
                m_icePellets.Add(BuildIcePellets());
            }
            if (m_random.Next() < HailstoneRate / m_fs)
            {
                m_hailStones.Add(BuildHailStones());
            }
            float iceOutput = ProcessImpacts(m_icePellets, bg) * 8.0f;
            float hailOutput = ProcessImpacts(m_hailStones, bg) * 6.2f;
            float showerOutput = 0.0f;
            m_showerSmoothing.Update(Interpolation.Linear(20.0f, 350.0f, ShowerDensity) / m_fs, 1.0f / (1.0f + ShowerDensity * 3.0f));
            showerOutput = Math.Abs(hailOutput) + Math.Abs(iceOutput) + Math.Abs(bg);
            // With no additive base, ShowerDensity 0 leaves only the 0.23473 floor as the envelope
            // input.
            showerOutput *= (ShowerDensity * 7.0f);
            showerOutput += 0.23473f;
            // Multiplying by a fresh random draw each sample roughens the envelope before the
            // 20–350 Hz smoother evens it out.
            showerOutput = m_showerSmoothing.Process(showerOutput * m_random.Next()) * ShowerAmplitude * 0.5f;
            m_showerLp.SetFrequency(SHOWER_LP_FC * (Tone + 2.0f) / 3.0f / m_fs);
            showerOutput *= m_showerHp.Process(m_showerLp.Process(m_noise.Next()));
            float output = hailOutput * HailstoneAmplitude + iceOutput * IcePelletsAmplitude + showerOutput * 0.5f;
            // Half the shower is summed before the peaking EQs and half after, so only part of the
            // shower is coloured by them.
            output = m_postFilterA.Process(m_postFilterB.Process(output)) + showerOutput * 0.5f;
            m_distanceLowpass.SetFrequency((2000.0f + IndoorToOutdoorRatio * 15000.0f) / m_fs);
            output = m_distanceLowpass.Process(output);
            return output * 0.98f;
        }

        private BasicImpact BuildIcePellets()
        {
            return new BasicImpact(GetFilter(3.7f, 17.1f, Biquad.Type.Highpass)
                                  , GetEnvelope(0, 3, -17.4f, -38.0f, 0.173f, 0.407f)
                                  , GetAmplitude(3.7f, 17.1f));
        }

        private BasicImpact BuildHailStones()
        {
            return new BasicImpact(GetFilter(7.9f, 30.0f, Biquad.Type.Highpass)
                                  , GetEnvelope(0, 6, -7.4f, -14.0f, 0.073f, 0.127f)
                                  , GetAmplitude(7.9f, 30.0f));
        }

        /// <summary>
        /// Keeps two independent countdowns, one for low bubbles and one for high bubbles. Whenever
        /// a countdown reaches zero, a new MicroImpactTri with random level, frequency and decay is
        /// added to the active list and the countdown is reloaded.
        /// </summary>
        private class BubbleGenerator
        {
            List<MicroImpactTri> m_bubbles = new List<MicroImpactTri>();
            private int m_lowBubbleTimestamps;
            private int m_highBubbleTimestamps;
            private float m_lowBubble;
            private float m_highBubble;
            private float m_fs;

            public BubbleGenerator(float sampleRate, WeatherUtils.RandomCache random, float lowBubble = 1.2f, float highBubble = 0.4f)
            {
                m_fs = sampleRate;
                m_lowBubble = lowBubble;
                m_highBubble = highBubble;

                // Spawn rate is drawn between 275 and 925 per second and floored at 1 so the
                // division stays finite. At 44100 Hz the gap rounds to between 48 and 160 samples.
                float rate = Interpolation.Linear(275.0f, 925.0f, random.Next());
                if (rate < 1.0f)
                {
                    rate = 1.0f;
                }
                m_lowBubbleTimestamps = (int)(sampleRate / rate + 0.5f);
                rate = Interpolation.Linear(275.0f, 925.0f, random.Next());
                if (rate < 1.0f)
                {
                    rate = 1.0f;
                }
                m_highBubbleTimestamps = (int)(sampleRate / rate + 0.5f);
            }

            private void Update(WeatherUtils.RandomCache random)
            {
                if (m_lowBubbleTimestamps == 0)
                {
                    // Level is drawn between -70 and -10 dB and scaled by the low-bubble factor.
                    // Frequency and decay come from the low-bubble ranges, which sit below the
                    // high-bubble frequency range.
                    float amp = Converter.DBToLinear(Interpolation.Linear(-70.0f, -10.0f, random.Next())) * m_lowBubble;
                    float w = Interpolation.Linear(221.05368f, 737.03357f, random.Next());
                    float tau = Interpolation.Linear(0.0037750003f, 0.004025f, random.Next());
                    float rate = Interpolation.Linear(275.0f, 925.0f, random.Next());
                    if (rate < 1.0f)
                    {
                        rate = 1.0f;
                    }
                    m_lowBubbleTimestamps = (int)(m_fs / rate + 0.5f);
                    m_bubbles.Add(new MicroImpactTri(m_fs, w, amp, tau));
                }
                if (m_highBubbleTimestamps == 0)
                {
                    float amp2 = Converter.DBToLinear(Interpolation.Linear(-70.0f, -10.0f, random.Next())) * m_highBubble;
                    float w2 = Interpolation.Linear(891.0542f, 8215.207f, random.Next());
                    float tau2 = Interpolation.Linear(0.0006620369f, 0.0009120367f, random.Next());

                    float rate = Interpolation.Linear(275.0f, 925.0f, random.Next());
                    if (rate < 1.0f)
                    {
                        rate = 1.0f;
                    }
                    m_highBubbleTimestamps = (int)(m_fs / rate + 0.5f);
                    m_bubbles.Add(new MicroImpactTri(m_fs, w2, amp2, tau2));
                }

                // Decrementing after the zero check means a countdown reloaded to N fires again
                // exactly N calls later.
                m_lowBubbleTimestamps--;
                m_highBubbleTimestamps--;
            }

            public float Tick(WeatherUtils.RandomCache random)
            {
                Update(random);
                float report = 0.0f;
                // Walking backward lets RemoveAt drop finished bubbles without skipping the next
                // element. A bubble's final sample is still summed before it is removed.
                for (int i = m_bubbles.Count - 1; i > -1; --i)
                {
                    report += m_bubbles[i].Tick();
                    if (m_bubbles[i].IsDone)
                    {
                        m_bubbles.RemoveAt(i);
                    }
                }
                return report;
            }
        }
    }
}
