/*
 * Produces a step trigger for a set of limbs: each limb counts down its own sample interval and,
 * on reaching zero, emits 1, draws a new interval from a triangular distribution and flips between
 * stance and swing. Stance intervals follow StanceDuration in seconds, swing intervals
 * SwingDuration divided by Pair + 1. Each trigger also draws a new Amplitude, which callers read
 * after Tick. Initialize must run first, since it allocates the per-limb arrays from Pair.
 */
using System;
using System.Linq;

namespace GameSynth.DSP
{
    class GaitGenerator
    {
        public float StanceDuration = 1f; // from 0, as soon as possible to 1, as late as possible
        public float SwingDuration = 1f; //0 ~ 1 

        public float Variation = 0.5f;
        /// <summary>
        /// Number of limbs; must be at least 1 because Initialize writes m_stance[0].
        /// </summary>
        public int Pair = 1;

        TriangularDistribution m_triangle= new TriangularDistribution(0,1);
        bool[] m_stance = null; //false: swing, true: stance, if stance, send triangle distribution
        int[] m_intervals =null; //time, keep track of steps of each limb: zero resets and calling function True

        public float Amplitude = 1.0f;

        /// <summary>
        /// Limb 0 starts in stance with interval 0, so the first Tick fires; the other limbs start
        /// in swing with staggered delays. With Pair 2 at 44100 Hz and a draw of 1.0, limb 1 waits
        /// 44100 * 1.0 / 2 * 2 = 44100 samples.
        /// </summary>
        public void Initialize ()
        {
            m_stance = new bool[Pair];
            m_intervals = new int[Pair];
            m_stance[0] = true;
            m_triangle.Reset(SwingDuration, Interpolation.Linear(0.00005f, 0.01f, Variation));
            for (int i = 1; i < Pair; i++)
            {
                m_stance[i] = false; //alternate foot steps
                m_intervals[i] = (int)( Globals.Settings.SampleRate * m_triangle.Next() / Pair * (i+1) + 0.5f);
            }
            m_triangle.Mean = 0.5f;
            m_triangle.Variance = Interpolation.Linear(0.001f, 0.01f, Variation);
            Amplitude = Math.Max(m_triangle.Next(),0f);
        }

        /// <summary>
        /// Returns 1 on any sample where at least one limb triggers, else 0. A new interval N
        /// yields the next trigger N + 1 calls later, since the counter is decremented to 0 and
        /// then checked.
        /// </summary>
        public float Tick()
        {
            float o = 0;
            for (int i=0; i<Pair; i++)
            {
                if (m_intervals[i] == 0)
                {
                    o=1; // footstep

                    if (m_stance[i])
                    {
                        m_triangle.Mean = StanceDuration;
                        m_triangle.Variance = Interpolation.Linear(0.0001f, 0.008f, Variation);

                        // The 0.001 s floor keeps a negative or tiny draw from giving a zero
                        // interval; at 44100 Hz that is 44 samples.
                        m_intervals[i] = (int)( Globals.Settings.SampleRate * Math.Max(m_triangle.Next(), 0.001f) + 0.5f);

                        // Mean amplitude shrinks with the limb index: 0.5 for limb 0, and 2 / 3 *
                        // 0.5 ≈ 0.33 for limb 1 when Pair is 2.
                        m_triangle.Mean = ((float)Pair / (float)(i + Pair)) * 0.5f;
                        m_triangle.Variance = Interpolation.Linear(0.0001f, 0.0003f, Variation);
                        Amplitude = Math.Max(m_triangle.Next(), 0f);
                    }
                    else
                    {
                        m_triangle.Mean = SwingDuration;
                        m_triangle.Variance = Interpolation.Linear(0.00005f, 0.01f, Variation);

                        // Example: a draw of 0.5 at 44100 Hz with Pair 1 gives 44100 * 0.5 / 2 =
                        // 11025 samples.
                        m_intervals[i] = (int)( Globals.Settings.SampleRate * Math.Max(m_triangle.Next(),0.001f) / (Pair+1) + 0.5f);

                        m_triangle.Mean = ((float)Pair / (float)(i + Pair)) * 0.5f;
                        m_triangle.Variance = Interpolation.Linear(0.001f, 0.006f, Variation);
                        Amplitude = Math.Max(m_triangle.Next(), 0f);
                    }

                    m_stance[i] = !m_stance[i];
                }
                else
                {
                    m_intervals[i]--;
                }
            }

            return o;
        }
    }
}
