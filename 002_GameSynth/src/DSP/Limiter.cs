/*
 * A look-ahead peak limiter. Input is scaled and written into a circular delay line, and the
 * output is read m_attackInSamples positions behind the write index. A peak above 1 starts a gain
 * change that is handled as a log coefficient, moving through attack, hold (saturated) and release
 * phases. The setters must run before Initialize, which sizes the buffers from the look-ahead, and
 * Initialize must run before Tick.
 */
using System;
using System.Linq;

using GameSynth.DSP;

namespace GameSynth.DSP
{
    class Limiter
    {
        public Limiter() { }

        /// <summary>
        /// Upper limits, in milliseconds, for look-ahead and release.
        /// </summary>
        public const float MAX_LOOK_AHEAD = 100;
        public const float MAX_RELEASE = 1000;

        private float[] m_mag;
        private float[] m_buffer;
        private int m_writeIndex;

        // state
        private float m_lastPeak;
        private float m_lastCoeff;
        private float m_lastGain;
        private float m_c0;
        private float m_c1;

        // cursors
        private int m_samplesBeforeReachingTheTarget;
        private int m_samplesBeforeReleasing;
        private int m_samplesBeforeIdle;

        // parameters
        private int m_attackInSamples;
        private int m_releaseInSamples;
        private float m_ceilingRange;
        private float m_ceilingOffset;
        private float m_input;
        private float m_output;

        // phases
        private bool m_isAttack;
        private bool m_isSaturated;
        private bool m_isReleasing;

        /// <summary>
        /// Converts milliseconds to samples with rounding, plus one: 5 ms at 48000 Hz gives 240 + 1
        /// = 241.
        /// </summary>
        public void SetLookAHead(float lookAHead)
        {
            // Note : 0.5f rounding
            m_attackInSamples = (int)(Math.Min(lookAHead, MAX_LOOK_AHEAD) * 0.001f * Globals.Settings.SampleRate + 0.5f) + 1;
        }

        public void SetRelease(float release)
        {
            // Note : 0.5f rounding
            m_releaseInSamples = (int)(Math.Min(release, MAX_RELEASE) * 0.001f * Globals.Settings.SampleRate + 0.5f) + 1;
        }

        public void SetCeiling(float ceiling)
        {
            m_ceilingOffset = ceiling;
            m_ceilingRange = 1 - ceiling;
        }

        public void SetInputGain(float input)
        {
            m_input = input;
        }

        public void SetOutputGain(float output)
        {
            m_output = output;
        }

        public void Initialize()
        {
            m_writeIndex = 0;
            // Note : 0.5f rounding
            int size = (int)(m_attackInSamples * 0.001f * Globals.Settings.SampleRate + 0.5f);
            m_buffer = new float[size];
            m_mag = new float[size];
            m_lastPeak = 0.0f;
            m_lastCoeff = 0.0f;

            m_c0 = 0.0f;
            m_c1 = 0.0f;
            m_samplesBeforeReachingTheTarget = 0;
            m_samplesBeforeReleasing = 0;
            m_samplesBeforeIdle = 0;
            m_isAttack = false;
            m_isReleasing = false;
            m_isSaturated = false;
            m_lastGain = 1.0f;
        }

        public float Tick(float input)
        {
            //> Find the read index position from the attack time
            int readIndex = m_writeIndex - m_attackInSamples;
            // Wraps a negative read position back into the circular buffer.
            while (readIndex < 0)
            {
                readIndex += m_buffer.Length;
            }

            float val = m_buffer[readIndex];

            input *= m_input;
            // Peak detection sees the signal after input gain, so the threshold of 1 applies to
            // the scaled input.
            float mag = Math.Abs(input);
            m_mag[m_writeIndex] = mag;
            m_buffer[m_writeIndex++] = input;
            if (m_buffer.Length == m_writeIndex) m_writeIndex = 0;

            //> Find signal peak
            if (mag > 1)
            {
                // A new attack ramps from whatever coefficient is current, so a peak during hold
                // or release continues smoothly from the present gain.
                if (!m_isAttack) // ready to reach the target
                {
                    m_samplesBeforeReachingTheTarget = m_attackInSamples;
                    m_c0 = m_lastCoeff;
                    m_isAttack = true;
                    m_isSaturated = false;
                    m_isReleasing = false;
                }

                if (mag > m_lastPeak) // update the peak
                {
                    m_lastPeak = mag;
                    // For the target coefficient, ceiling 1 and peak 2 give ln(1 / (2 + 2/3)) ≈
                    // -0.98, i.e. a gain of about 0.375; only a larger peak moves the target
                    // further.
                    m_c1 = (float)(Math.Log(m_ceilingOffset / (m_lastPeak + (m_lastPeak / (m_lastPeak + 1)))));
                }
            }

            //> state machine
            if (m_isAttack)
            {
                // delta runs from 1 down to 1/m_attackInSamples, so the coefficient moves from
                // m_c0 toward m_c1 over the attack.
                float delta = (float)m_samplesBeforeReachingTheTarget-- / m_attackInSamples;
                if (m_attackInSamples == 1)
                    m_lastCoeff = m_c1;
                else
                    m_lastCoeff = Interpolation.Linear(m_c1, m_c0, delta);
                if (m_samplesBeforeReachingTheTarget == 0)
                {
                    m_isAttack = false;
                    m_isSaturated = true;
                    m_isReleasing = false;
                    // The gain is held for another m_attackInSamples samples.
                    m_samplesBeforeReleasing = m_attackInSamples;
                }
                m_lastGain = (float)Math.Exp(m_lastCoeff);
                return val * m_output * m_lastGain;
            }
            else if (m_isSaturated)
            {
                m_samplesBeforeReleasing--;

                if (m_samplesBeforeReleasing == 0)
                {
                    m_isAttack = false;
                    m_isSaturated = false;
                    m_isReleasing = true;
                    m_samplesBeforeIdle = m_releaseInSamples;
                    // Clearing the peak lets the next overshoot set a fresh target.
                    m_lastPeak = 0.0f;
                }
                return val * m_output * m_lastGain;
            }
            else if (m_isReleasing)
            {
                float delta = (float)m_samplesBeforeIdle-- / m_releaseInSamples;
                // The coefficient moves from m_c1 toward 0, so the gain returns toward 1.
                m_lastCoeff = Interpolation.Linear(0.0f, m_c1, delta);
                if (m_samplesBeforeIdle == 0)
                {
                    m_isReleasing = false;
                    m_isAttack = false;
                    m_isSaturated = false;
                }
                m_lastGain = (float)Math.Exp(m_lastCoeff);
                return val * m_output * m_lastGain;
            }

            // In idle, only the output gain is applied.
            return val * m_output;
        }
    }
}
