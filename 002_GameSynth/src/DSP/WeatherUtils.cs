/*
 * Provides a recycled table of pseudo-random floats and second-order filters with cutoffs given as
 * a fraction of the sample rate. RandomCache fills a fixed buffer from a seeded System.Random and
 * hands values out in order, refilling only after the buffer has been read through a set number of
 * times. The filter classes share the same bilinear-transform coefficients and the same transposed
 * direct form II Process step. The dedicated lowpass, highpass and bandpass classes recompute
 * coefficients only when a setter sees a changed value, while Filter picks its response from a
 * Biquad.Type.
 */
using System;

namespace GameSynth.DSP
{
    class WeatherUtils
    {
        public class RandomCache
        {
            float[] m_buffer;

            int m_index = 0;
            int m_count = 0;
            /// <summary>
            /// Number of full passes over the buffer before it is refilled; with 1 every pass
            /// yields fresh values, with 3 each batch is read three times.
            /// </summary>
            int m_update = 0;

            Random m_random;

            /// <summary>
            /// Size must be positive, since Next reads index 0 before any length check.
            /// </summary>
            public RandomCache(int seed, int size, int update)
            {
                m_update = update;
                m_random = new Random(seed);

                m_index = 0;
                m_count = 0;

                m_buffer = new float[size];

                for (int i = 0; i < m_buffer.Length; i++)
                {
                    // NextDouble gives values in [0, 1), cast down to float.
                    m_buffer[i] = (float)m_random.NextDouble();
                }
            }

            public bool NextBool()
            {
                // A value of exactly 0.5 counts as false.
                return Next() > 0.5f;
            }

            public float Next()
            {
                var output = m_buffer[m_index++];

                // Wrapping the index here means the next call starts from the buffer's first
                // value.
                if (m_index == m_buffer.Length)
                {
                    m_index = 0;
                    m_count++;

                    // m_count is incremented before this comparison, so with update 1 the buffer
                    // is refilled at the end of every pass.
                    if (m_count == m_update)
                    {
                        m_count = 0;

                        for (int i = 0; i < m_buffer.Length; i++)
                        {
                            m_buffer[i] = (float)m_random.NextDouble();
                        }
                    }
                }

                return output;
            }

            public int Next(int min, int max)
            {
                // Scales one draw onto the span and truncates toward zero; example: min 2, max 5,
                // draw 0.9 gives 2 + (int)2.7 = 4.
                return min + (int)(Next() * (max - min));
            }
        }

        /// <summary>
        /// General biquad whose response type is chosen per call; Reset also clears the filter
        /// state, while Update keeps it so a running signal continues.
        /// </summary>
        public class Filter
        {
            private float m_a0;
            private float m_a1;
            private float m_a2;
            private float m_b1;
            private float m_b2;

            private float m_z1;
            private float m_z2;

            Biquad.Type m_type;
            float m_fc;
            float m_q;

            public void Reset(Biquad.Type type, float fc, float q)
            {
                m_type = type;
                m_fc = fc;
                m_q = q;

                m_z1 = m_z2 = 0;

                // K = tan(π·fc) requires fc below 0.5 of the sample rate, where tan grows without
                // bound; a type other than these three leaves the coefficients unchanged.
                float K = MathUtils.Tan(MathUtils.Pi * fc);
                if (type == Biquad.Type.Lowpass)
                {
                    float norm = 1 / (1 + K / q + K * K);
                    m_a0 = K * K * norm;
                    m_a1 = 2 * m_a0;
                    m_a2 = m_a0;
                    m_b1 = 2 * (K * K - 1) * norm;
                    // Example: fc 0.25 and q 0.707 give K 1 and norm ≈0.293, so a0 ≈0.293, a1
                    // ≈0.586, b1 0 and b2 ≈0.172.
                    m_b2 = (1 - K / q + K * K) * norm;
                }
                else if (type == Biquad.Type.Highpass)
                {
                    float norm = 1 / (1 + K / q + K * K);
                    m_a0 = 1 * norm;
                    m_a1 = -2 * m_a0;
                    m_a2 = m_a0;
                    m_b1 = 2 * (K * K - 1) * norm;
                    m_b2 = (1 - K / q + K * K) * norm;
                }
                else if (type == Biquad.Type.Bandpass)
                {
                    float norm = 1 / (1 + K / q + K * K);
                    m_a0 = K / q * norm;
                    m_a1 = 0;
                    m_a2 = -m_a0;
                    m_b1 = 2 * (K * K - 1) * norm;
                    m_b2 = (1 - K / q + K * K) * norm;
                }
            }

            /// <summary>
            /// Same coefficient formulas as Reset, but m_z1 and m_z2 are left untouched.
            /// </summary>
            public void Update(Biquad.Type type, float fc, float q)
            {
                m_type = type;
                m_fc = fc;
                m_q = q;

                float K = MathUtils.Tan(MathUtils.Pi * fc);
                if (type == Biquad.Type.Lowpass)
                {
                    float norm = 1 / (1 + K / q + K * K);
                    m_a0 = K * K * norm;
                    m_a1 = 2 * m_a0;
                    m_a2 = m_a0;
                    m_b1 = 2 * (K * K - 1) * norm;
                    m_b2 = (1 - K / q + K * K) * norm;
                }
                else if (type == Biquad.Type.Highpass)
                {
                    float norm = 1 / (1 + K / q + K * K);
                    m_a0 = 1 * norm;
                    m_a1 = -2 * m_a0;
                    m_a2 = m_a0;
                    m_b1 = 2 * (K * K - 1) * norm;
                    m_b2 = (1 - K / q + K * K) * norm;
                }
                else if (type == Biquad.Type.Bandpass)
                {
                    float norm = 1 / (1 + K / q + K * K);
                    m_a0 = K / q * norm;
                    m_a1 = 0;
                    m_a2 = -m_a0;
                    m_b1 = 2 * (K * K - 1) * norm;
                    m_b2 = (1 - K / q + K * K) * norm;
                }
            }

            /// <summary>
            /// Transposed direct form II: each output uses the current input plus two state values
            /// that carry the earlier terms, with b1 and b2 subtracted as feedback.
            /// </summary>
            public float Process(float input)
            {
                var output = input * m_a0 + m_z1;
                m_z1 = input * m_a1 + m_z2 - m_b1 * output;
                m_z2 = input * m_a2 - m_b2 * output;
                return output;
            }
        }

        /// <summary>
        /// Lowpass-only biquad; coefficients are zero until Initialize runs, so Process returns 0
        /// before then.
        /// </summary>
        public class BiquadLowpass
        {
            float m_a0, m_a1, m_a2, m_b1, m_b2, m_z1, m_z2;

            float m_fc;
            float m_q;

            void Update()
            {
                float K = MathUtils.Tan(MathUtils.Pi * m_fc);
                float KK = K * K;
                float norm = 1 / (1 + K / m_q + KK);
                m_a0 = KK * norm;
                m_a1 = 2 * m_a0;
                m_a2 = m_a0;
                m_b1 = 2 * (KK - 1) * norm;
                m_b2 = (1 - K / m_q + K * K) * norm;
            }

            public void Update(float fc, float q)
            {
                // Skips recomputing, including the tan call, when neither value has changed, so
                // calling this every sample costs little.
                if(fc != m_fc || q != m_q)
                {
                    m_fc = fc;
                    m_q = q;

                    float K = MathUtils.Tan(MathUtils.Pi * m_fc);
                    float KK = K * K;
                    float norm = 1 / (1 + K / m_q + KK);
                    m_a0 = KK * norm;
                    m_a1 = 2 * m_a0;
                    m_a2 = m_a0;
                    m_b1 = 2 * (KK - 1) * norm;
                    m_b2 = (1 - K / m_q + K * K) * norm;
                }
            }

            public void SetQ(float q)
            {
                if(q != m_q)
                {
                    m_q = q;
                    Update();
                }
            }

            public void SetFrequency(float fc)
            {
                if( m_fc != fc)
                {
                    m_fc = fc;
                    Update();
                }
            }

            /// <summary>
            /// Zeroes the state as well as setting coefficients, so any earlier signal is
            /// discarded.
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
                var output = input * m_a0 + m_z1;
                m_z1 = input * m_a1 + m_z2 - m_b1 * output;
                m_z2 = input * m_a2 - m_b2 * output;
                return output;
            }
        }

        /// <summary>
        /// Highpass-only biquad with the same structure; a0 and a2 are equal and a1 is -2·a0.
        /// </summary>
        public class BiquadHighpass
        {
            float m_a0, m_a1, m_a2, m_b1, m_b2, m_z1, m_z2;

            float m_fc;
            float  m_q;

            void Update()
            {
                float K = MathUtils.Tan(MathUtils.Pi * m_fc);
                float norm = 1 / (1 + K / m_q + K * K);
                m_a0 = 1 * norm;
                m_a1 = -2 * m_a0;
                m_a2 = m_a0;
                // Example: fc 0.25 and q 1 give K 1 and norm 1/3, so a0 1/3, a1 -2/3, b1 0 and b2
                // 1/3.
                m_b1 = 2 * (K * K - 1) * norm;
                m_b2 = (1 - K / m_q + K * K) * norm;
            }

            public void Update(float fc, float q)
            {
                // Recomputes only when q or fc differs from the stored value; the filter state is
                // kept.
                if(q != m_q || fc != m_fc)
                {
                    m_q = q;
                    m_fc = fc;

                    float K = MathUtils.Tan(MathUtils.Pi * m_fc);

                    float norm = 1 / (1 + K / m_q + K * K);
                    m_a0 = 1 * norm;
                    m_a1 = -2 * m_a0;
                    m_a2 = m_a0;
                    m_b1 = 2 * (K * K - 1) * norm;
                    m_b2 = (1 - K / m_q + K * K) * norm;
                }
            }

            public void SetQ(float q)
            {
                if(q != m_q)
                {
                    m_q = q;
                    Update();
                }
            }

            public void SetFrequency(float fc)
            {
                if(m_fc != fc)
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
                var output = input * m_a0 + m_z1;
                m_z1 = input * m_a1 + m_z2 - m_b1 * output;
                m_z2 = input * m_a2 - m_b2 * output;
                return output;
            }
        }

        /// <summary>
        /// Bandpass-only biquad; a1 is 0 and a2 is -a0, so the numerator is zero both at 0 Hz and
        /// at half the sample rate.
        /// </summary>
        public class BiquadBandpass
        {
            float m_a0, m_a1, m_a2, m_b1, m_b2, m_z1, m_z2;

            float m_fc;
            float m_q;

            void Update()
            {
                float K = MathUtils.Tan(MathUtils.Pi * m_fc);
                float KK = K * K;
                float norm = 1 / (1 + K / m_q + KK);
                // The peak gain is a0 scaled by K/q; unlike the lowpass and highpass classes, this
                // one has no combined Update(fc, q) method.
                m_a0 = K / m_q * norm;
                m_a1 = 0;
                m_a2 = -m_a0;
                m_b1 = 2 * (KK - 1) * norm;
                m_b2 = (1 - K / m_q + KK) * norm;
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

                // Initialize must come before Process, since fc and q start at 0 and would make
                // K/m_q a division by zero.
                Update();
            }

            public float Process(float input)
            {
                var output = input * m_a0 + m_z1;
                m_z1 = input * m_a1 + m_z2 - m_b1 * output;
                m_z2 = input * m_a2 - m_b2 * output;
                return output;
            }
        }
    }
}
