/*
 * Produces footstep trigger pulses: Tick returns true on the sample where a running counter equals
 * the next stored offset. Init allocates zeroed offsets and sizes one stride; subclasses fill
 * m_intervals after calling base.Init. With m_isLoop left at true, the pattern repeats each
 * stride.
 */
namespace GameSynth.DSP
{
    class FootstepsTriggerGenerator
    {
        protected int m_index = 0;
        protected int[] m_intervals;
        protected float[] m_stepsPercentage;
        protected int m_currentInterval = 0;
        protected int m_nextTriggerPoint;
        protected int m_loopLength;
        protected bool m_isLoop = true;
        protected bool m_isDone = false;
        public float SpeedCoeff = 0.16f;

        public uint Feet;
        public float Duration;
        public float Speed;
        public float Gallop;
        public float StepDistance;

        public virtual void Init(float sampleRate)
        {
            // With no feet, nothing is allocated and Tick always returns false.
            if (Feet > 0)
            {
                m_intervals = new int[Feet];
                m_currentInterval = 0;
                m_nextTriggerPoint = m_intervals[m_currentInterval];
            }

            m_index = 0;
            // One stride in samples; a looping pass restarts the count there.
            m_loopLength = (int)(StepDistance / Speed * sampleRate + 0.5f);
            m_isDone = false;
            m_stepsPercentage = new float[Feet];
        }

        public bool Tick()
        {
            if (Feet == 0 || m_isDone)
            {
                return false;
            }

            // m_index restarts at zero after each stride when looping, so every pass triggers at
            // each offset. The offsets must be in ascending order.
            bool trigger = m_index++ == m_intervals[m_currentInterval];
            // Each offset must lie below m_loopLength. Otherwise the counter wraps before reaching
            // it, and no later step fires.
            if (m_isLoop && m_index == m_loopLength)
            {
                m_index = 0;
            }
            if (trigger)
            {
                m_currentInterval++;

                if (m_isLoop)
                {
                    if (m_intervals.Length == m_currentInterval)
                    {
                        m_currentInterval = 0;
                        return trigger;
                    }
                }
                else if (m_intervals.Length == m_currentInterval)
                {
                    // Without looping, the last offset marks the end, and Tick returns false from
                    // then on.
                    m_isDone = true;
                }
            }

            return trigger;
        }
    }
}
