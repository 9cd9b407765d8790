/*
 * Synthesizes wind one sample at a time by shaping a single white-noise value through four layers
 * (whistle, stormy, howling and rumble), each driven by its own list of grain envelopes.
 * Initialize stores the sample rate, resets the filters and seeds each list with grains that start
 * partway through the window table. Tick then calls AddEnvelopes, which spawns new grains from a
 * per-layer phase accumulator, and ProcessEnvelope, which sums the grains and prunes finished
 * ones. Each layer's summed envelope sweeps its filter's frequency and also scales its output. The
 * mix then passes through a one-pole lowpass.
 */
using System;
using System.Collections.Generic;

namespace GameSynth.DSP
{
    class WindGenerator
    {
        /// <summary>
        /// These public parameters are read again on every Tick, so changes take effect on the next
        /// sample, and nothing here clamps them. Whistle, Stormy, Howling and Rumble each gate
        /// their layer: at zero or below, that layer neither spawns grains nor ticks them.
        /// </summary>
        public float WindSpeed;
        public float DayToNightRatio;
        public float Fluctuation;
        public float IndoorToOutdoorRatio;
        public float Tornado;
        public float Whistle;
        public float Stormy;
        public float Howling;
        public float Rumble;
        /// <summary>
        /// Number of entries in the shared window table; seeded grains copy a tail of it, so their
        /// length is TABLE_SIZE minus an offset.
        /// </summary>
        private const int TABLE_SIZE = 100;
        /// <summary>
        /// Sample rate set by Initialize; every cutoff and the per-sample phase step divide by it,
        /// so Initialize must run before Tick.
        /// </summary>
        private float m_fs;
        /// <summary>
        /// Sum of the enabled layers' envelope values divided by 10, rebuilt from zero on each
        /// Tick.
        /// </summary>
        private float m_currentWindspeed;
        /// <summary>
        /// Cutoff bounds normalized to the sample rate (Hz divided by m_fs), because the biquads
        /// take a normalized fc; each layer's filter moves between its pair as its summed envelope
        /// changes.
        /// </summary>
        private float m_whistleMinFc;
        private float m_whistleMaxFc;
        private float m_stormMinFc;
        private float m_stormMaxFc;
        private float m_howlingMinFc;
        private float m_howlingMaxFc;
        private float m_rumbleMinFc;
        private float m_rumbleMaxFc;

        public float CurrentWindSpeed
        {
            get
            {
                return m_currentWindspeed;
            }
        }

        /// <summary>
        /// Source of grain amplitude jitter and per-layer rate factors; it is a separate object
        /// from m_noise, which feeds the audio.
        /// </summary>
        private WeatherUtils.RandomCache m_random = new WeatherUtils.RandomCache(435, 8192, 1);
        /// <summary>
        /// Final one-pole filter; its cutoff is 1000 Hz when IndoorToOutdoorRatio is 0 and 19500 Hz
        /// when it is 1.
        /// </summary>
        private OnePoleLowpass m_lowpass = new OnePoleLowpass();
        private WeatherUtils.RandomCache m_noise = new WeatherUtils.RandomCache(43457, 8192, 1);
        /// <summary>
        /// Active whistle grains; each stays in the list until its envelope reports done.
        /// </summary>
        private List<EnvelopeData> m_whistleEnvelopes = new List<EnvelopeData>(10);
        private BiquadBandpass m_whistleBandpass = new BiquadBandpass();
        /// <summary>
        /// Spawn phase for whistle grains; starting at 1 makes the first AddEnvelopes call spawn a
        /// grain immediately whenever the step is positive.
        /// </summary>
        private float m_whistleWindspeedPhase = 1;
        /// <summary>
        /// Rate multiplier 2^(r*2-1); a draw r from 0 to 1 gives 0.5 to 2, so the spacing between
        /// grains varies by up to a factor of four.
        /// </summary>
        private float m_whistleWindspeedRandom = 1;
        private List<EnvelopeData> m_stormyEnvelopes = new List<EnvelopeData>(10);
        private BiquadBandpass m_stormBandpass = new BiquadBandpass();
        private float m_stormWindspeedPhase = 1;
        private float m_stormWindspeedRandom = 1;
        private List<EnvelopeData> m_howlingEnvelopes = new List<EnvelopeData>(10);
        private BiquadBandpass m_howlingBandpass = new BiquadBandpass();
        private float m_howlingWindspeedPhase = 1;
        private float m_howlingWindspeedRandom = 1;
        private List<EnvelopeData> m_rumbleEnvelopes = new List<EnvelopeData>(10);
        private BiquadLowpass m_rumbleLowpass = new BiquadLowpass();
        private float m_rumbleWindspeedPhase = 1;
        private float m_rumbleWindspeedRandom = 1;
        private BiquadLowpass m_tornadoLowpass = new BiquadLowpass();
        /// <summary>
        /// Shared window shape; full-table grains reference this array directly, so it must not be
        /// written to.
        /// </summary>
        private static readonly float[] m_hammingWindow = Window.Hanning(TABLE_SIZE);

        /// <summary>
        /// One grain: a table envelope scaled by a fixed amplitude that is set once, when the grain
        /// is created.
        /// </summary>
        private class EnvelopeData
        {
            private TableEnvelope m_envelope;
            private float m_amplitude;

            public void SetEnvelope(TableEnvelope env)
            {
                m_envelope = env;
            }

            public void SetAmplitude(float amplitude)
            {
                m_amplitude = amplitude;
            }

            /// <summary>
            /// Reflects the envelope state after the latest Tick, so ProcessEnvelope counts a
            /// grain's final sample before dropping it.
            /// </summary>
            public bool IsDone()
            {
                return m_envelope.IsDone;
            }

            public float Tick()
            {
                return m_amplitude * m_envelope.Tick();
            }
        }

        /// <summary>
        /// Second-order lowpass in transposed direct form II; fc is normalized to the sample rate
        /// and must stay between 0 and 0.5 for tan(pi*fc) to stay finite and positive.
        /// </summary>
        private class BiquadLowpass
        {
            private float m_a0;
            private float m_a1;
            private float m_a2;
            private float m_b1;
            private float m_b2;
            private float m_z1;
            private float m_z2;
            private float m_fc;
            private float m_q;

            private void Update()
            {
                // Bilinear prewarp K = tan(pi*fc); for example, 1000 Hz at 48000 Hz gives fc ≈
                // 0.0208 and K ≈ 0.0655.
                float K = MathUtils.Tan((float)Math.PI * m_fc);

                // Lowpass
                float sq_tmp1 = K * K;
                // Shared normalizer 1/(1 + K/Q + K²). The a terms sum to 4K² times it, and so does
                // 1 + b1 + b2, which gives a gain of exactly one at DC.
                float sq_tmp2 = 1.0f / (1 + K / m_q + sq_tmp1);
                m_a0 = sq_tmp1 * sq_tmp2;
                m_a1 = 2 * m_a0;
                m_a2 = m_a0;
                m_b1 = 2 * (sq_tmp1 - 1) * sq_tmp2;
                m_b2 = (1 - K / m_q + K * K) * sq_tmp2;
            }

            /// <summary>
            /// Recomputes coefficients only when Q actually changes, and keeps the delay state so a
            /// live change does not reset the filter.
            /// </summary>
            public void SetQ(float q)
            {
                if (q != m_q)
                {
                    m_q = q;
                    Update();
                }
            }

            /// <summary>
            /// Tick calls this on every sample; the equality check skips the tan call while the
            /// envelope holds still.
            /// </summary>
            public void SetFrequency(float fc)
            {
                if (m_fc != fc)
                {
                    m_fc = fc;
                    Update();
                }
            }

            /// <summary>
            /// Sets both parameters and is the only place that zeroes the delay state z1 and z2.
            /// </summary>
            public void Initialize(float fc, float q)
            {
                m_fc = fc;
                m_q = q;
                m_z1 = 0;
                m_z2 = 0;
                Update();
            }

            public float Process(float input)
            {
                // Output is a0·x plus the stored z1; z1 and z2 are then updated from the same
                // input and the new output for the next sample.
                float auxiliary = (input * m_a0) + m_z1;
                m_z1 = (input * m_a1) + m_z2 - m_b1 * auxiliary;
                m_z2 = (input * m_a2) - m_b2 * auxiliary;

                return auxiliary;
            }
        }

        /// <summary>
        /// Bandpass with the same structure as BiquadLowpass; a1 is zero and a2 = -a0, so the
        /// numerator vanishes at both DC and Nyquist.
        /// </summary>
        private class BiquadBandpass
        {
            private float m_a0;
            private float m_a1;
            private float m_a2;
            private float m_b1;
            private float m_b2;
            private float m_z1;
            private float m_z2;
            private float m_fc;
            private float m_q;

            private void Update()
            {
                float K = MathUtils.Tan((float)Math.PI * m_fc);
                float sq_tmp1 = K * K;
                float sq_tmp2 = 1.0f / (1 + K / m_q + sq_tmp1);
                // a0 = (K/Q)·norm ties the bandwidth to Q, so whistle's Q of 12 gives a narrow
                // band and storm's Q of 0.5 a wide one, each with a peak gain of one.
                m_a0 = (K / m_q) * sq_tmp2;
                m_a1 = 0;
                m_a2 = -m_a0;
                m_b1 = 2 * (sq_tmp1 - 1) * sq_tmp2;
                m_b2 = (1 - K / m_q + sq_tmp1) * sq_tmp2;
            }

            public void SetQ(float q)
            {
                if (q != m_q)
                {
                    m_q = q;
                    Update();
                }
            }

            public void SetFrequency(float fc)
            {
                if (m_fc != fc)
                {
                    m_fc = fc;
                    Update();
                }
            }

            public void Initialize(float fc, float q)
            {
                m_fc = fc;
                m_q = q;
                m_z1 = 0;
                m_z2 = 0;
                Update();
            }

            public float Process(float input)
            {
                float auxiliary = (input * m_a0) + m_z1;
                m_z1 = (input * m_a1) + m_z2 - m_b1 * auxiliary;
                m_z2 = (input * m_a2) - m_b2 * auxiliary;

                return auxiliary;
            }
        }

        /// <summary>
        /// Call this after setting the public parameters, because the seeded grains and the first
        /// lowpass cutoff are derived from them here.
        /// </summary>
        public void Initialize(float sampleRate)
        {
            m_fs = sampleRate;
            m_lowpass.Reset();
            m_lowpass.SetFrequency(1000.0f + (IndoorToOutdoorRatio * 18500.0f), sampleRate);
            m_whistleEnvelopes.Clear();
            m_whistleWindspeedPhase = 1;
            // m_random advances once per layer here, so each layer starts with its own rate
            // factor.
            m_whistleWindspeedRandom = (float)Math.Pow(2.0f, m_random.Next() * 2.0f - 1.0f);
            // Whistle sweeps 700–1200 Hz, stored as fractions of the sample rate.
            m_whistleMinFc = 700.0f / sampleRate;
            m_whistleMaxFc = 1200.0f / sampleRate;
            m_whistleBandpass.Initialize(m_whistleMinFc, 12);
            m_stormyEnvelopes.Clear();
            m_stormWindspeedPhase = 1;
            m_stormWindspeedRandom = (float)Math.Pow(2.0f, m_random.Next() * 2.0f - 1.0f);
            m_stormMinFc = 170.0f / sampleRate;
            m_stormMaxFc = 350.0f / sampleRate;
            m_stormBandpass.Initialize(m_stormMinFc, 0.5f);
            m_howlingEnvelopes.Clear();
            m_howlingWindspeedPhase = 1;
            m_howlingWindspeedRandom = (float)Math.Pow(2.0f, m_random.Next() * 2.0f - 1.0f);
            m_howlingMinFc = 329.04f / sampleRate;
            m_howlingMaxFc = 669.04f / sampleRate;
            m_howlingBandpass.Initialize(m_howlingMinFc, 5);
            m_rumbleEnvelopes.Clear();
            m_rumbleWindspeedPhase = 1;
            m_rumbleWindspeedRandom = (float)Math.Pow(2.0f, m_random.Next() * 2.0f - 1.0f);
            m_rumbleMinFc = 100.0f / sampleRate;
            m_rumbleMaxFc = 250.0f / sampleRate;
            m_rumbleLowpass.Initialize(m_rumbleMinFc, 0.707f);
            m_tornadoLowpass.Initialize(Interpolation.Linear(0.1f, 10.0f, Tornado) / m_fs, 0.707f);

            // dayToNightGain = 2^(D/2 - 1/2): D = 0 gives about 0.707 and D = 1 gives 1.
            float dayToNightGain = (float)Math.Pow(2.0f, (DayToNightRatio * 0.5f) - 0.5f);
            // Tornado adds a tenth of itself to speed and 0.11 of itself to random. For example,
            // WindSpeed 0.5, Tornado 0 and DayToNightRatio 1 give a speed of 0.5.
            float speed = (WindSpeed + Tornado * 0.1f) * dayToNightGain;
            float random = Fluctuation + Tornado * 0.11f;
            float calcSpeed = speed * 1.0f;

            // With no positive speed no grains are seeded, and AddEnvelopes spawns none either, so
            // Tick returns only the lowpass response to a zero mix.
            if (calcSpeed <= 0.0f)
                return;

            //whistle
            const float ALPHA = 2.15f;
            const float ALPHA_BASE = 2.8f;
            const float ALPHA_DIFF = 2.3f;
            const float ALPHA_COEF = 0.7f;
            const float MIN_AMP = 0.01f;
            const float MAX_AMP = 0.4f;
            const float MAX_AMP_COEF = 0.7f;
            // The int cast truncates the particle count toward zero, so any result below one seeds
            // no grain.
            int maxParticle = (int)Interpolation.Linear(0.0f, ALPHA, (WindSpeed * 3 + Whistle * 3 + Tornado + Fluctuation) / 8.0f);
            // The divisor calcSpeed·0.7 + 0.3 is 1 at speed 1 and 0.65 at speed 0.5, so slower
            // wind divides by less and passes a larger envelope argument.
            float alphaRand = Interpolation.Linear(ALPHA_BASE, ALPHA_DIFF - Tornado, random) / (calcSpeed * ALPHA_COEF + (1 - ALPHA_COEF));
            for (int i = 0; i < maxParticle; i++)
            {
                // a sets how far into the window the grain starts; for a draw below 1, a stays
                // under 0.31, so at most 30 leading entries are dropped.
                float a = (float)GameSynth.Globals.Random.NextDouble() * 0.310f;
                // Example: a = 0.2 gives iOffset = 20, so windowPart holds entries 20 through 99,
                // which is 80 values.
                int iOffset = (int)(m_hammingWindow.Length * a);

                // Seeded grains start partway into the window, so they are staggered rather than
                // all starting from the table's first entry.
                float[] windowPart = new float[TABLE_SIZE - iOffset];
                for (int j = 0; j < windowPart.Length; j++)
                {
                    windowPart[j] = m_hammingWindow[j + iOffset];
                }

                EnvelopeData env = new EnvelopeData();
                TableEnvelope env2 = new TableEnvelope(windowPart);
                // The envelope argument shrinks by (1 - a), the share of the table kept; for
                // example, it is 0.8 when a = 0.2.
                env2.Initialize(m_fs, alphaRand * (1 - a));
                env.SetEnvelope(env2);
                float amp = Interpolation.Linear(MIN_AMP, MAX_AMP, speed) * Interpolation.Linear(0.5f, 1.0f, random);
                // The random extra amplitude uses the headroom 0.7 - amp, scaled by random; with
                // zero fluctuation and zero Tornado, grains get only the base amplitude.
                float relamp = (MAX_AMP_COEF - amp) * random * (float)GameSynth.Globals.Random.NextDouble();
                // Only the random extra is scaled by dayToNightGain here; the base amplitude
                // already includes it through speed.
                env.SetAmplitude(amp + relamp * dayToNightGain);
                m_whistleEnvelopes.Add(env);
            }

            //init stormy
            const float ALPHA_B = 2.85f;
            const float ALPHA_BASE_B = 2.8f;
            const float ALPHA_DIFF_B = 2.3f;
            const float ALPHA_COEF_B = 0.75f;
            const float MIN_AMP_B = 0.02f;
            const float MAX_AMP_B = 0.32f;
            // Computed with double arguments and then cast to int, so it truncates just as the
            // whistle count does; the weights 3+3+1+1 match the divisor 8.
            maxParticle = (int)Interpolation.Linear(0.0, ALPHA_B, (WindSpeed * 3 + Stormy * 3 + Tornado + Fluctuation) / 8.0);
            alphaRand = Interpolation.Linear(ALPHA_BASE_B, ALPHA_DIFF_B - Tornado, random) / (calcSpeed * ALPHA_COEF_B + (1 - ALPHA_COEF_B));
            for (int i = 0; i < maxParticle; i++)
            {
                // Offsets here reach 54 at most, so stormy seeds keep at least 46 table values.
                float a = (float)GameSynth.Globals.Random.NextDouble() * 0.55f;
                int iOffset = (int)(m_hammingWindow.Length * a);

                float[] windowPart = new float[TABLE_SIZE - iOffset];
                for (int j = 0; j < windowPart.Length; j++)
                {
                    windowPart[j] = m_hammingWindow[j + iOffset];
                }

                EnvelopeData env = new EnvelopeData();
                TableEnvelope env2 = new TableEnvelope(windowPart);
                env2.Initialize(m_fs, alphaRand * (1 - a));
                env.SetEnvelope(env2);
                float amp = Interpolation.Linear(MIN_AMP_B, MAX_AMP_B, speed) * Interpolation.Linear(0.5f, 1.0f, random);
                // Stormy, howling and rumble use a fixed extra-amplitude scale (0.1, 0.16 and
                // 0.26) in place of whistle's headroom term.
                float relamp = 0.1f * random * (float)GameSynth.Globals.Random.NextDouble();
                env.SetAmplitude(amp + relamp * dayToNightGain);
                m_stormyEnvelopes.Add(env);
            }

            //howling
            const float ALPHA_C = 1.35f;
            const float ALPHA_BASE_C = 2.65f;
            const float ALPHA_DIFF_C = 2.22f;
            const float ALPHA_COEF_C = 0.8f;
            const float MIN_AMP_C = 0.195f;
            const float MAX_AMP_C = 0.472f;
            // Howling weights its own parameter by 5 and divides by 10, so the weights 3+5+1+1
            // still sum to the divisor.
            maxParticle = (int)Interpolation.Linear(0.0f, ALPHA_C, (WindSpeed * 3 + Howling * 5 + Tornado + Fluctuation) / 10.0f);
            alphaRand = Interpolation.Linear(ALPHA_BASE_C, ALPHA_DIFF_C - Tornado, random) / (calcSpeed * ALPHA_COEF_C + (1 - ALPHA_COEF_C));
            for (int i = 0; i < maxParticle; i++)
            {
                float a = (float)GameSynth.Globals.Random.NextDouble() * 0.30f;
                int iOffset = (int)(m_hammingWindow.Length * a);

                float[] windowPart = new float[TABLE_SIZE - iOffset];
                for (int j = 0; j < windowPart.Length; j++)
                {
                    windowPart[j] = m_hammingWindow[j + iOffset];
                }

                EnvelopeData env = new EnvelopeData();
                TableEnvelope env2 = new TableEnvelope(windowPart);
                env2.Initialize(m_fs, alphaRand * (1 - a));
                env.SetEnvelope(env2);
                float amp = Interpolation.Linear(MIN_AMP_C, MAX_AMP_C, speed) * Interpolation.Linear(0.5f, 1.0f, random);
                float relamp = 0.16f * random * (float)GameSynth.Globals.Random.NextDouble();
                env.SetAmplitude(amp + relamp * dayToNightGain);
                m_howlingEnvelopes.Add(env);
            }

            //rumble
            const float ALPHA_D = 4.75f;
            const float ALPHA_BASE_D = 2.65f;
            const float ALPHA_DIFF_D = 2.22f;
            const float ALPHA_COEF_D = 0.75f;
            const float MIN_AMP_D = 0.095f;
            const float MAX_AMP_D = 0.372f;
            maxParticle = (int)Interpolation.Linear(0.0f, ALPHA_D, (WindSpeed * 3 + this.Rumble * 3 + Tornado + Fluctuation) / 8.0f);
            alphaRand = Interpolation.Linear(ALPHA_BASE_D, ALPHA_DIFF_D - Tornado, random) / (calcSpeed * ALPHA_COEF_D + (1 - ALPHA_COEF_D));
            for (int i = 0; i < maxParticle; i++)
            {
                // Rumble offsets reach 24 at most, so these seeds keep at least 76 table values.
                float a = (float)GameSynth.Globals.Random.NextDouble() * 0.25f;
                int iOffset = (int)(m_hammingWindow.Length * a);

                float[] windowPart = new float[TABLE_SIZE - iOffset];
                for (int j = 0; j < windowPart.Length; j++)
                {
                    windowPart[j] = m_hammingWindow[j + iOffset];
                }

                EnvelopeData env = new EnvelopeData();
                TableEnvelope env2 = new TableEnvelope(windowPart);
                env2.Initialize(m_fs, alphaRand * (1 - a));
                env.SetEnvelope(env2);
                float amp = Interpolation.Linear(MIN_AMP_D, MAX_AMP_D, speed) * Interpolation.Linear(0.5f, 1.0f, random);
                float relamp = 0.26f * random * (float)GameSynth.Globals.Random.NextDouble();
                env.SetAmplitude(amp + relamp * dayToNightGain);
                m_rumbleEnvelopes.Add(env);
            }
        }

        /// <summary>
        /// Runs once per sample from Tick, advancing each enabled layer's phase and spawning at
        /// most one full-window grain per layer per call.
        /// </summary>
        private void AddEnvelopes()
        {
            float dayToNightGain = (float)Math.Pow(2.0f, (DayToNightRatio * 0.5f) - 0.5f);
            float speed = (WindSpeed + Tornado * 0.1f) * dayToNightGain;
            float random = Fluctuation + Tornado * 0.11f;
            float calcSpeed = speed * 1.0f;
            // rd turns a per-second rate into a per-sample step; a Tornado of 1 multiplies it by
            // 4.
            float rd = (1.0f + (Tornado * 3.0f)) / m_fs;

            if (calcSpeed <= 0.0f)
                return;

            if (Whistle > 0)
            {
                // Example: fs 48000, calcSpeed 0.5, Whistle 0.5, a rate factor of 1 and Tornado 0
                // give a step of 1/48000, so a grain spawns about once a second.
                m_whistleWindspeedPhase += ((calcSpeed + Whistle)* m_whistleWindspeedRandom)* rd;
                if (m_whistleWindspeedPhase >= 1)
                {
                    // Subtracting the integer part wraps the phase but keeps the overshoot; a step
                    // above one still spawns only one grain.
                    m_whistleWindspeedPhase -= (int)m_whistleWindspeedPhase;
                    EnvelopeData env = new EnvelopeData();
                    // Spawned grains use the whole shared table without copying it, unlike the
                    // trimmed seeds made in Initialize.
                    TableEnvelope env2 = new TableEnvelope(m_hammingWindow);
                    env2.Initialize(m_fs, Interpolation.Linear(2.8f, 2.3f - Tornado, random) / (calcSpeed * 0.7f + 0.3f));
                    env.SetEnvelope(env2);
                    float amp = Interpolation.Linear(0.01f, 0.4f, speed) * Interpolation.Linear(0.5f, 1f, random);
                    float relamp = (0.7f - amp) * random * m_random.Next();
                    env.SetAmplitude(amp + relamp * dayToNightGain);
                    m_whistleEnvelopes.Add(env);
                    // A new rate factor after each spawn makes the spacing between grains
                    // irregular.
                    m_whistleWindspeedRandom = (float)Math.Pow(2.0f, m_random.Next() * 2.0f - 1.0f);
                }
            }

            if (Stormy > 0)
            {
                m_stormWindspeedPhase += ((calcSpeed + Stormy)* m_stormWindspeedRandom)* rd;
                if (m_stormWindspeedPhase >= 1)
                {
                    m_stormWindspeedPhase -= (int)m_stormWindspeedPhase;
                    EnvelopeData env = new EnvelopeData();
                    TableEnvelope env2 = new TableEnvelope(m_hammingWindow);
                    env2.Initialize(m_fs, Interpolation.Linear(2.8f, 2.3f - Tornado, random) / (calcSpeed * 0.7f + 0.3f));
                    env.SetEnvelope(env2);
                    float amp = Interpolation.Linear(0.02f, 0.32f, speed) * Interpolation.Linear(0.5f, 1f, random);
                    float relamp = 0.1f * random * m_random.Next();
                    env.SetAmplitude(amp + relamp * dayToNightGain);
                    m_stormyEnvelopes.Add(env);
                    m_stormWindspeedRandom = (float)Math.Pow(2.0f, m_random.Next() * 2.0f - 1.0f);
                }
            }

            if (Howling > 0)
            {
                m_howlingWindspeedPhase += ((calcSpeed + Howling)* m_howlingWindspeedRandom)* rd;
                if (m_howlingWindspeedPhase >= 1)
                {
                    m_howlingWindspeedPhase -= (int)m_howlingWindspeedPhase;
                    EnvelopeData env = new EnvelopeData();
                    TableEnvelope env2 = new TableEnvelope(m_hammingWindow);
                    env2.Initialize(m_fs, Interpolation.Linear(2.65f, 2.22f - Tornado, random) / (calcSpeed * 0.7f + 0.3f));
                    env.SetEnvelope(env2);
                    float amp = Interpolation.Linear(0.195f, 0.472f, speed) * Interpolation.Linear(0.5f, 1f, random);
                    float relamp = 0.16f * random * m_random.Next();
                    env.SetAmplitude(amp + relamp * dayToNightGain);
                    m_howlingEnvelopes.Add(env);
                    m_howlingWindspeedRandom = (float)Math.Pow(2.0f, m_random.Next() * 2.0f - 1.0f);
                }
            }

            if (Rumble > 0)
            {
                // Rumble's rate also adds Fluctuation, which the other layers leave out of theirs.
                m_rumbleWindspeedPhase += ((calcSpeed + Rumble + Fluctuation)* m_rumbleWindspeedRandom)* rd;
                if (m_rumbleWindspeedPhase >= 1)
                {
                    m_rumbleWindspeedPhase -= (int)m_rumbleWindspeedPhase;
                    EnvelopeData env = new EnvelopeData();
                    TableEnvelope env2 = new TableEnvelope(m_hammingWindow);
                    env2.Initialize(m_fs, Interpolation.Linear(2.65f, 2.22f - Tornado, random) / (calcSpeed * 0.7f + 0.3f));
                    env.SetEnvelope(env2);
                    float amp = Interpolation.Linear(0.095f, 0.372f, speed) * Interpolation.Linear(0.5f, 1f, random);
                    float relamp =0.26f * random * m_random.Next();
                    env.SetAmplitude(amp + relamp * dayToNightGain);
                    m_rumbleEnvelopes.Add(env);
                    m_rumbleWindspeedRandom = (float)Math.Pow(2.0f, m_random.Next() * 2.0f - 1.0f);
                }
            }
        }

        /// <summary>
        /// Sums one sample from every grain in the list; iterating backwards lets RemoveAt drop
        /// finished grains without skipping the next index.
        /// </summary>
        private float ProcessEnvelope(List<EnvelopeData> envelopes)
        {
            float output = 0;

            for (int i = envelopes.Count - 1; i > -1; i--)
            {
                EnvelopeData env = envelopes[i];
                output += env.Tick();
                if (env.IsDone())
                {
                    envelopes.RemoveAt(i);
                }
            }

            return output;
        }

        /// <summary>
        /// Per sample, grains are spawned first and then ticked, so a grain spawned on this call
        /// already contributes to this output.
        /// </summary>
        public float Tick()
        {
            float output = 0;
            // Maps a 0..1 value to -1..1; this one noise sample feeds all four filters.
            float noise = (m_noise.Next() * 2) - 1;
            m_currentWindspeed = 0;

            AddEnvelopes();

            // A disabled layer's grains are not ticked, so any left over stay frozen until the
            // parameter turns positive again.
            if (Whistle > 0)
            {
                float env = ProcessEnvelope(m_whistleEnvelopes);
                m_currentWindspeed += env;
                // The summed envelope sets both the filter's centre frequency and the layer's
                // level for this sample.
                m_whistleBandpass.SetFrequency(Interpolation.Linear(m_whistleMinFc, m_whistleMaxFc, env));
                output += m_whistleBandpass.Process(noise) * env * Whistle;
            }

            if (Stormy > 0)
            {
                float env = ProcessEnvelope(m_stormyEnvelopes);
                m_currentWindspeed += env;
                m_stormBandpass.SetFrequency(Interpolation.Linear(m_stormMinFc, m_stormMaxFc, env));
                output += m_stormBandpass.Process(noise) * env * Stormy;
            }

            if (Howling > 0)
            {
                float env = ProcessEnvelope(m_howlingEnvelopes);
                m_currentWindspeed += env;
                m_howlingBandpass.SetFrequency(Interpolation.Linear(m_howlingMinFc, m_howlingMaxFc, env));
                output += m_howlingBandpass.Process(noise) * env * Howling;
            }

            if (Rumble > 0)
            {
                float env = ProcessEnvelope(m_rumbleEnvelopes);
                m_currentWindspeed += env;
                // Rumble sweeps a lowpass instead of a bandpass, so it passes the low band rather
                // than a peak.
                m_rumbleLowpass.SetFrequency(Interpolation.Linear(m_rumbleMinFc, m_rumbleMaxFc, env));
                output += m_rumbleLowpass.Process(noise) * env * Rumble;
            }
            // Scales the layer sum for CurrentWindSpeed only; the audio output is not affected.
            m_currentWindspeed /= 10;
            // Set again on every sample so a change to IndoorToOutdoorRatio is heard without
            // calling Initialize again.
            m_lowpass.SetFrequency(1000.0f + (IndoorToOutdoorRatio * 18500.0f), m_fs);
            return m_lowpass.Tick(output);
        }
    }
}
