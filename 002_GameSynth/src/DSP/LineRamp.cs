/*
 * Produces a linear ramp, one value per Tick, from a start value to a target over a set number of
 * samples, then holds the target. SetTarget restarts the ramp from the value currently being
 * output, so the target can change mid-ramp without a jump.
 */
using System;
using System.Linq;

namespace GameSynth.DSP
{
    public class LineRamp
    {
        public LineRamp() { }

        public LineRamp(float init, int delayInSample)
        {
            m_init = init;
            m_target = init;
            m_diff = m_target - m_init;
            SetDelay(delayInSample);
        }

        public LineRamp(float init, float target, int delayInSample)
        {
            m_init = init;
            m_target= target;
            m_diff = m_target - m_init;
            SetDelay(delayInSample);
        }

        public LineRamp(LineRamp other)
        {
            if (other != null && !other.Equals(this))
            {
                m_init = other.m_init;
                m_target = other.m_target;
                m_diff = other.m_diff;
                m_index = other.m_index;
                m_delay = other.m_delay;
            }
        }

        float m_init;
        float m_target;
        float m_diff;
        int m_index;
        int m_delay;

        public int Delay { get { return m_delay; } }

        /// <summary>
        /// Keeps the current delay and starts a new ramp from the value now being output.
        /// </summary>
        public void SetTarget(float target)
        {
            m_init = GetValue();
            m_target = target;
            m_diff = m_target - m_init;
            m_index = 0;
        }

        public void SetTarget(float target,int delayInSample)
        { 
            m_init = GetValue();
            m_target = target;
            m_diff = m_target - m_init;
            m_index = 0;
            m_delay = delayInSample;
        }

        public void ToTarget(float target)
        {
            m_init = target;
            m_target = target;
            m_diff = 0;
            // Setting the index to the delay makes IsDone true immediately.
            m_index = m_delay;
        }

        public void Reset(float init,float target,int delayInSample)
        {
            m_init = init;
            m_target = target;
            m_diff = m_target - m_init;
            SetDelay(delayInSample);
        }

        public void SetDelay(int delay)
        {
            m_delay = delay;
            m_index = 0;
        }

        public bool IsDone()
        {
            return m_index == m_delay;
        }

        public float Tick()
        {
            float val = GetValue();
            // The index stops at the delay, so further ticks keep returning the final value.
            if(m_index != m_delay)
                m_index++;
            return val;
        }

        /// <summary>
        /// For a delay above 1 the value reaches the target at index delay-1: init 0, target 1 and
        /// delay 5 give 0, 0.25, 0.5, 0.75, 1. A delay of 0 or 1 yields the target at once.
        /// </summary>
        public float GetValue()
        {
            if (m_delay > 1)
            {
                float delta = (float)m_index / (m_delay - 1);
                delta = Math.Min(delta, 1.0f);
                return m_diff * delta + m_init;
            }
            else
            {
                return m_target;
            }
        }
    }
}
