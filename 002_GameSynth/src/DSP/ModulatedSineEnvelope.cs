/*
 * Raised-sine envelope driven by a ratio that changes exponentially, as in ExpDecay: forward, the
 * ratio falls from 1 towards 0.0001 over duration samples; backward, it rises from 0.0001 towards
 * 1. Each Tick after the delay maps the ratio through SineOsc.FastSin into the range 0 to 1, so
 * the output swings through its peak as the ratio passes the middle.
 */
using System;
namespace GameSynth.DSP
{
    internal class ModulatedSineEnvelope
    {
        private bool m_isDone;
        private float m_ratio;
        private float m_damping;
        private int m_time;
        private int m_initDelay;
        private int m_duration;
        private const float EPS = 0.0001f;
        private static float LOG_EPS = (float)Math.Log(EPS);
        public bool IsDone { get { return m_isDone; } }
        public ModulatedSineEnvelope(int duration, int delay, bool forward)
        {
            m_time = 0;
            m_initDelay = delay;
            m_duration = m_initDelay + duration;
            m_damping = (float)Math.Exp(LOG_EPS / duration);
            if (forward == false)
                m_damping = 1f / m_damping;
            m_ratio = (forward == true) ? 1f : EPS;
            m_isDone = false;
        }
        public void Reset()
        {
            // Reset restores the starting ratio: 1 in forward mode (decaying phase), EPS otherwise.
            m_ratio = (m_damping < 1f) ? 1f : EPS;
            m_time = 0;
            m_isDone = false;
        }
        public float Tick()
        {
            // Outside the active window the counter keeps advancing and 0 is returned; IsDone is
            // set once the counter reaches delay plus duration.
            if (m_time < m_initDelay || (m_isDone = (m_time >= m_duration)))
            {
                m_time++;
                return 0;
            }
            m_time++;
            float ratio = (SineOsc.FastSin(m_ratio * MathUtils.Tau - MathUtils.HalfPi) + 1f) * 0.5f;
            m_ratio *= m_damping;
            return ratio;
        }
    }
}
