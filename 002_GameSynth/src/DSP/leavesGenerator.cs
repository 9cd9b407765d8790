/*
 * Synthesises wind through foliage one sample at a time. A triangle LFO, whose rate follows
 * band-passed noise, shapes a gust level. Two random walks over ten loudness bands pick crackle
 * levels that LineRamps glide toward; these scale white noise through small-leaf and large-leaf
 * band filters (the Far layer) and through a separate tunable band (the Close layer). The layers
 * are summed, passed through a one-pole allpass and scaled by a gain derived from the control
 * fields, and Initialize must run first to create both random streams, the ramps and the level
 * bands.
 */
using System;
using System.Collections.Generic;

namespace GameSynth.DSP
{
    internal class LeavesGenerator
    {
        /// <summary>
        /// Public controls are read on every Tick so they can change live, except Height, which is
        /// only converted to m_dbh inside Initialize.
        /// </summary>
        public float Tone = 0.5f;
        public float LargeLeaves = 0.5f;
        public float SmallLeaves = 0.5f;
        public float Rustling = 0.6f;
        public float Leafy = 0.4f;
        public float Height = 20.0f;
        public float Far = 0.5f;
        public float Close = 0.5f;
        public float WindSpeed = 1.0f;
        public float Fluctuation = 0.0f;
        public float Amplitude = 1.0f;
        private WeatherUtils.RandomCache m_noise;
        private WeatherUtils.RandomCache m_random;
        
        private Triangle m_triangle;


        private WeatherUtils.BiquadBandpass m_bandpass = new WeatherUtils.BiquadBandpass();
        private OnePoleAllpass m_allpass = new OnePoleAllpass();

        private WeatherUtils.BiquadLowpass m_smallLeafLp = new WeatherUtils.BiquadLowpass();
        private WeatherUtils.BiquadHighpass m_smallLeafHp = new WeatherUtils.BiquadHighpass();
        private WeatherUtils.BiquadLowpass m_largeLeafLp = new WeatherUtils.BiquadLowpass();
        private WeatherUtils.BiquadHighpass m_largeLeafHp = new WeatherUtils.BiquadHighpass();

        private LineRamp m_leafCrackAmpRamp;
        private List<RandomAmplitude> m_envelopes = new List<RandomAmplitude>();
        private int m_state;
        /// <summary>
        /// Set before Initialize: it fixes how many level bands each list gets and how the 57 dB
        /// span is split.
        /// </summary>
        private int m_stateCount = 10;

        private WeatherUtils.BiquadLowpass m_closeLeafLp = new WeatherUtils.BiquadLowpass();
        private WeatherUtils.BiquadHighpass m_closeLeafHp = new WeatherUtils.BiquadHighpass();
        private LineRamp m_closeCrackAmpRamp;
        private List<RandomAmplitude> m_closeEnvelope = new List<RandomAmplitude>();
        private int m_closeState;

        private float m_fs;
        private float m_dbh;

        private class RandomAmplitude
        {
            private float m_mindB;
            private float m_dBRange;

            public void Reset(float min, float range)
            {
                m_mindB = min;
                m_dBRange = range;
            }
            public float GetRandom(WeatherUtils.RandomCache random)
            {
                return AudioUtils.LogDBScaleIndexToAmplitude(random.Next(), m_mindB, m_dBRange + m_mindB);
            }
            public RandomAmplitude()
            {
            }
        }

        public LeavesGenerator()
        {
        }

        public void Initialize(float sampleRate)
        {
            m_fs = sampleRate;
            m_noise = new WeatherUtils.RandomCache(34978, 8192, 1);
            m_random = new WeatherUtils.RandomCache(38, 8192, 1);
            m_leafCrackAmpRamp = new LineRamp(0.0f, 0.0f, Convert.ToInt32(sampleRate * (0.07f) + 0.5f));
            m_closeCrackAmpRamp = new LineRamp(0.0f, 0.0f, Convert.ToInt32(sampleRate * (0.1254f) + 0.5f));
            m_envelopes.Clear();
            m_closeEnvelope.Clear();
            m_state = 0;
            // The 57 dB span is split into 10 bands of 5.7 dB: band 0 spans -60 to -54.3 dB and
            // band 9 spans -8.7 to -3 dB. The close layer gets its own identical set.
            float quantDB = 57.0f / m_stateCount;
            for (int i = 0; i < m_stateCount; ++i)
            {
                RandomAmplitude random = new RandomAmplitude();
                random.Reset(-60.0f + quantDB * i, quantDB);
                m_envelopes.Add(random);
                random = new RandomAmplitude();
                random.Reset(-60.0f + quantDB * i, quantDB);
                m_closeEnvelope.Add(random);
            }

            m_triangle = new Triangle();
            m_triangle.SampleRate = sampleRate;

            // Height 20 gives m_dbh 7.5556 and Type1Summer 0.4795, so the bandpass starts near
            // 0.48 Hz. Tick retunes it to ten times that, about 4.8 Hz.
            m_dbh = HeightToDBH(Height);
            float w = Type1Summer(m_dbh);
            m_bandpass.Initialize(w / sampleRate, 10.0f);
            m_triangle.Reset(m_random.Next());
            // The triangle starts at a random phase with zero rate, and Tick sets its rate each
            // sample. SampleRate is set first because the Frequency setter divides by it.
            m_triangle.Frequency = 0.0f;

            m_smallLeafHp.Initialize(4300.0f / sampleRate, 0.707f);
            m_smallLeafLp.Initialize(13000.0f / sampleRate, 0.707f);
            m_largeLeafHp.Initialize(1300.0f / sampleRate, 0.707f);
            m_largeLeafLp.Initialize(5200.0f / sampleRate, 0.707f);

            m_allpass.Reset();
            m_allpass.Coeff = -0.9f;

            m_closeLeafLp.Initialize(6000.0f / sampleRate, 1.5f);
            m_closeLeafHp.Initialize(1500.0f / sampleRate, 1.6f);
        }

        public float Tick()
        {
            int lastState = m_stateCount - 1;
            float noiseX = m_random.Next() * 2.0f - 1.0f;
            m_bandpass.SetFrequency(Type1Summer(m_dbh) * 10.0f / m_fs);
            // Band-passed noise, clamped to 0..1, sets the triangle rate between 0 and 100 Hz.
            m_triangle.Frequency = MathUtils.Clamp(m_bandpass.Process(noiseX), 0.0f, 1.0f) * 100f;

            // With defaults WindSpeed 1 and Fluctuation 0, the triangle's 0–1 output is scaled by
            // 0.3 and offset by 0.525, so gust ranges from 0.525 to 0.825.
            float gust = m_triangle.Tick() * Interpolation.Linear(WindSpeed, Fluctuation, 0.7f) + (WindSpeed + 1.1f - Fluctuation) * 0.25f;
            // Leafy 0.4 maps the gust into a -36 to -4 dB span, while Rustling's mapping below
            // uses -90 to 4 dB.
            float leafyGust = Leafy * AudioUtils.LogDBScaleIndexToAmplitude(gust, -50.0f + 35.0f * Leafy, -10.0f * Leafy);
            gust = Rustling * AudioUtils.LogDBScaleIndexToAmplitude(gust, -90.0f, 4.0f);

            float amp = m_envelopes[m_state].GetRandom(m_random);
            m_leafCrackAmpRamp.SetTarget(amp);

            // Each sample the band moves up on a draw above 0.97 and down on a draw below 0.025,
            // then is clamped to the valid band indices.
            m_state += GetNextState(m_random, 0.025f, 0.97f);
            m_state = (m_state < 0) ? 0 : (m_state > lastState) ? lastState : m_state;

            amp = (m_leafCrackAmpRamp.Tick() * gust + leafyGust)*1.7f;
            noiseX = (m_noise.Next() * 2.0f - 1.0f) * amp * Amplitude;
            // Tone tilts the far layer: large leaves go from 0 dB at Tone 0 to -4 dB at Tone 1,
            // small leaves go the opposite way, and both sit at -2 dB at the default 0.5.
            float largeLeaf = m_largeLeafLp.Process(m_largeLeafHp.Process(noiseX)) * Converter.DBToLinear(0f - 4.0f * Tone);
            float output = (m_smallLeafLp.Process(m_smallLeafHp.Process(noiseX)) * Converter.DBToLinear(4.0f * Tone - 4.0f) * SmallLeaves + largeLeaf * LargeLeaves) * Far;

            float closeAmp = m_closeEnvelope[m_closeState].GetRandom(m_random);
            // Close ramp time shortens from 0.2554 s at Fluctuation 0 to 0.1854 s at Fluctuation
            // 1.
            m_closeCrackAmpRamp.SetTarget(closeAmp, (int)(m_fs * (0.2554f - 0.07f * Fluctuation) + 0.5f));

            // Here a draw below 0.28 (at Fluctuation 0) steps down and one above 0.92 steps up, so
            // downward steps need a much wider range of draws than upward ones.
            m_closeState += GetNextState(m_random, 0.28f - Fluctuation * 0.2f, 0.92f);
            m_closeState = (m_closeState < 0) ? 0 : (m_closeState > lastState) ? lastState : m_closeState;

            float closeOutput = m_noise.Next() * 2.0f - 1.0f;
            closeAmp = m_closeCrackAmpRamp.Tick() * amp * 6.5f;
            float ampScale = WindSpeed * 10.5f;
            closeAmp = AudioUtils.LogDBScaleIndexToAmplitude(closeAmp, -100.0f + ampScale, ampScale) * amp;
            float tone = Tone * 555.5f;
            // With defaults (Tone 0.5, both leaf sizes 0.5) the close band runs from about 1722 Hz
            // to 8128 Hz, and raising Tone widens it on both sides.
            m_closeLeafHp.SetFrequency((Interpolation.Linear(2200.0f, 1800.0f, LargeLeaves) - tone) / m_fs);
            m_closeLeafLp.SetFrequency((Interpolation.Linear(6200.0f, 9500.0f, SmallLeaves) + tone) / m_fs);
            closeOutput = m_closeLeafLp.Process(m_closeLeafHp.Process(closeOutput * closeAmp)) * Close;

            // The variable is reused as the output gain, built from the sum of four controls; the
            // defaults sum to 2.0, giving a gain of about 0.227.
            tone = WindSpeed + Fluctuation + Rustling + Leafy;
            // Normalises overall level: the sum 0.4 gives 12 / 10.89 ≈ 1.1, and at or below 0.4
            // the gain holds at that value.
            tone = (tone > 0.4f) ? 12f / (0.4f + tone * 26.23f) : 12f / (0.4f + 0.4f * 26.23f);
            return m_allpass.Tick(closeOutput + output) * tone;
        }

        private float HeightToDBH(float height)
        {
            return 4.0f + 0.177778f * height;
        }

        private float Type1Summer(float dbh)
        {
            return 0.497087f - dbh * 0.00233f;
        }

        private float Type1Winter(float dbh)
        {
            return 1.253074f - dbh * 0.01014887f;
        }

        /// <summary>
        /// -1 for back state, 0 for same, 1 for next state
        /// </summary>
        private int GetNextState(WeatherUtils.RandomCache random, float previous, float next)
        {
            float r = random.Next();
            if (r > next)
            {
                return 1;
            }
            if (r < previous)
            {
                return -1;
            }
            return 0;
        }

        private class Triangle
        {
            private float m_idx;
            private float m_inc;
            private float m_fs;
            private float m_output;

            public Triangle()
            {
            }

            public float Output
            {
                get
                {
                    return m_output;
                }
            }

            public float SampleRate
            {
                set
                {
                    m_fs = value;
                }
            }
            public float Frequency
            {
                set
                {
                    m_inc = value / m_fs;
                }
            }

            public void Reset(float phase = 0.0f)
            {
                m_idx = phase;
            }

            public float Tick()
            {
                // Rises linearly from 0 to 1 over the first half of the phase and falls back to 0
                // over the second half.
                float output = ((m_idx >= 0.5f) ? (1.0f - m_idx) : (m_idx)) * 2.0f;
                m_idx += m_inc;
                // Only the integer part is removed, so a phase of exactly 1 is kept for one sample
                // and yields 0.
                if (m_idx > 1)
                {
                    m_idx -= (int)(m_idx);
                }
                return m_output = output;
            }
        }
    }
}
