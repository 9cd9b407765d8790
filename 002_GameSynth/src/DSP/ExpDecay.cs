/*
 * Exponential decay voice: after an optional delay in samples, it outputs 1 and multiplies by a
 * fixed damping factor each sample, stopping with IsDone after duration samples. The factor is
 * exp(ln(0.0001) / duration), so the level would reach 0.0001 after duration steps.
 */
namespace GameSynth.DSP
{
    using System;

    internal class ExpDecay : PolyphonicVoice
    {
        private bool m_isDone;
        private float m_ratio;
        private float m_damping;
        private int m_timeStamp;
        private int m_initDelay;
        private int m_duration;
        private const float EPS = 0.0001f;
        public override bool IsDone
        {
            get
            {
                return this.m_isDone;
            }
        }
        public ExpDecay(int duration)
        {
            this.m_timeStamp = 0;
            this.m_initDelay = 0;
            this.m_duration = duration;
            // Example: duration 4 gives damping 0.1, so Tick yields 1, 0.1, 0.01, 0.001 and then 0
            // with IsDone set.
            this.m_damping = (float) Math.Exp((double) (LOG_EPS / ((float) duration)));
            this.m_ratio = 1f;
            this.m_isDone = false;
        }

        public ExpDecay(int duration, int delay)
        {
            this.m_timeStamp = 0;
            this.m_initDelay = delay;
            this.m_duration = delay + duration;
            this.m_damping = (float) Math.Exp((double) (LOG_EPS / ((float) duration)));
            this.m_ratio = 1f;
            this.m_isDone = false;
        }

        public override void Reset()
        {
            this.m_timeStamp = 0;
            this.m_initDelay = 0;
            this.m_ratio = 1f;
            this.m_isDone = false;
        }

        public override float Tick()
        {
            if (this.m_timeStamp < this.m_initDelay)
            {
                this.m_timeStamp++;
                return 0f;
            }
            // The comparison is stored in m_isDone, so the flag is set on the sample where the
            // counter reaches the end, and stays set because the counter stops advancing there.
            if (this.m_isDone = this.m_timeStamp == this.m_duration)
            {
                return 0f;
            }
            this.m_timeStamp++;
            float result = this.m_ratio;
            this.m_ratio *= this.m_damping;
            return result;
        }

        private static float LOG_EPS = (float)Math.Log(EPS);
    }
}
