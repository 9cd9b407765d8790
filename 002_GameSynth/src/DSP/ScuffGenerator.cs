/*
 * Generates a short scuff: uniform noise through a biquad, shaped by a squared attack-then-release
 * ramp and scaled by Amplitude. Init builds the filter and converts AttackTime and ReleaseTime to
 * sample points; Tick then advances the envelope until it reports done. Reset rewinds the envelope
 * but keeps the filter.
 */
using System;

namespace GameSynth.DSP
{
    class ScuffGenerator
    {
        public float Frequency = 1000;
        public float Q = 1.0f;
        public float AttackTime = 0.07f;
        public float ReleaseTime = 0.03f;
        public float Amplitude = 1.0f;
        public Biquad.Type FilterType = Biquad.Type.Highpass;
        /// <summary>
        /// Last envelope value, written on every Tick; the squared ramp stays within 0 to 1.
        /// </summary>
        public float EnvelopeValue = 1.0f;
        public System.Random Random;

        int m_attackPoint;
        int m_timeStamp;
        int m_endPoint;
        Biquad m_filter;
        bool m_isDone;

        public bool IsDone { get { return m_isDone; } }

        /// <summary>
        /// Length in seconds from the public times, valid even before Init.
        /// </summary>
        public float Duration { get { return AttackTime + ReleaseTime; } }

        public void Reset()
        {
            m_timeStamp = 0;
            m_isDone = false;
        }

        public void Init(float sampleRate)
        {
            m_filter = new Biquad(FilterType, Frequency / sampleRate, Q, 0);
            // Example at 44100 Hz: attack 0.082 s gives 3616 samples and attack plus release 0.142
            // s gives an end point of 6262.
            m_attackPoint = (int)(AttackTime * sampleRate + .5f);
            m_endPoint = (int)((AttackTime + ReleaseTime) * sampleRate + .5f); //constant
            m_isDone = false;
            m_timeStamp = 0;
        }

        /// <summary>
        /// Noise is still drawn and filtered after the envelope ends; the envelope then returns 0,
        /// so the output is 0.
        /// </summary>
        public float Tick()
        {
            float o = (float)Random.NextDouble() * 2 - 1;
            o = m_filter.Process(o);
            EnvelopeValue = GetNextEnvelope();
            o *= EnvelopeValue;
            return o * Amplitude;
        }

        private float GetNextEnvelope()

        {
            float value = 0;
            if (m_timeStamp < m_attackPoint)
            {
                // Linear attack from 0 up toward 1 at the attack point, then squared on return.
                value = (float)m_timeStamp / (float)m_attackPoint;
            }
            else if (m_timeStamp < m_endPoint)
            {
                // Falls linearly from 1 at the attack point toward 0 at the end point before
                // squaring.
                value = (float)(m_endPoint - m_timeStamp) / (float)(m_endPoint - m_attackPoint);
            }
            else
            {
                // The counter stops advancing here, so every later call also returns 0 until Reset
                // or Init.
                m_isDone = true;
                return 0;
            }

            m_timeStamp++;
            return value * value;
        }

    }
}
