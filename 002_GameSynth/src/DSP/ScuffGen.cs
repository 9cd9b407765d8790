/*
 * Sums a set of LFN noise bands, added through Add, and shapes them with a parabolic window over a
 * fixed length. Duration is given in seconds and converted to samples, while the delay is compared
 * with the sample counter as given. Init and Reset rewind the bands and counter, and Tick returns
 * 0 once the counter reaches the duration.
 */
using System;
using System.Collections.Generic;

namespace GameSynth.DSP
{
    class ScuffGen : PolyphonicVoice
    {
        List<LFN> m_audioBands;
        System.Random m_random;

        int m_timeStamp;
        float m_delay;
        float m_duration;
        float m_fs;
        float m_amp;

        public override bool IsDone { get { return m_isDone; } }
        private bool m_isDone;

        public ScuffGen(float sampleRate, float duration, float delay, Random random)
        {
            m_audioBands = new List<LFN>();
            m_timeStamp = 0;

            m_delay = delay;
            m_duration = duration * sampleRate;

            m_fs = sampleRate;
            m_random = random;
            m_isDone = false;
        }

        public void Init()
        {
            Reset();
        }

        public override void Reset()
        {
            foreach (LFN n in m_audioBands)
            {
                n.Reset();
            }
            m_timeStamp = 0;
            m_isDone = false;
        }

        /// <summary>
        /// Each call replaces m_amp, so the last gain passed applies to all bands.
        /// </summary>
        public void Add(float freq, float q, float gain, Biquad.Type type)
        {
            m_audioBands.Add(new LFN(freq, m_fs, q, type, m_random));
            m_amp = gain;
        }

        public override float Tick()
        {
            // The duration counts from the first Tick, delay included, so a larger delay shortens
            // the audible part.
            if ((m_isDone = m_timeStamp >= m_duration ))
            {
                return 0;
            }

            float t = m_timeStamp - m_delay;
            float o = 0;
            // At t == 0 the output is still 0, so sound starts one sample after the delay.
            if (t > 0)
            {
                for (int i = 0; i < m_audioBands.Count; i++)
                {
                    o += m_audioBands[i].Tick();
                }

                // r = 1 - (2t/D - 1)^2 is 0 at t = 0, 1 at t = D/2 and 0 at t = D; at t = D/4 it
                // is 1 - 0.25 = 0.75.
                float r = t / m_duration; // ramp up
                r *= 2;
                r -= 1;
                r *= r;
                r = 1 - r; // parabolic
                o *= r * m_amp;
            }

            m_timeStamp++;
            return o;
        }

    }
}
