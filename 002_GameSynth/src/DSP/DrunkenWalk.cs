/*
 * Generates a random walk of control values. After each period, given in milliseconds, a new
 * target is chosen a random step above or below the current value. Tick either holds the current
 * value or ramps linearly toward the target. The first Tick after construction or Retrigger
 * returns the start value and picks the first target; later Ticks count samples through the
 * period.
 */
using System;

namespace GameSynth.DSP
{
    public class DrunkenWalk
    {
        public enum Interpolation
        {
            None,
            Linear,
        }

        System.Random m_random;
        bool m_bStarted;
        float m_startValue;
        float m_currentValue;
        float m_nextValue;

        // Movement limits
        float m_minStep;
        float m_maxStep;
     
        uint m_period;
        uint m_index;
        Interpolation m_interpolation;

        public DrunkenWalk(float start, float minStep, float maxStep, float period, Interpolation interpolation, bool bFixedSeed = true)
        {
            if (minStep > maxStep)
            {
                throw new Exception("minStep must be greater than or equal to maxStep");
            }

            if (minStep < 0 || maxStep < 0 || minStep > 1 || maxStep > 1)
            {
                throw new Exception("minStep and maxStep must be in the range [0...1]");
            }

            if (period < 1)
            {
                throw new Exception("period must be positive and not zero");
            }

            if (start < 0 || start > 1)
            {
                throw new Exception("start must be in the range [0...1]");
            }

            this.m_startValue = start;
            this.m_currentValue = start;
            this.m_minStep = minStep;
            this.m_maxStep = maxStep;
            // Milliseconds become samples: 100 ms at a 48000 Hz rate gives 4800.
            this.m_period = (uint)((float)period * Globals.Settings.SampleRate / 1000f);
            this.m_bStarted = false;
            this.m_index = 0;
            this.m_interpolation = interpolation;

            if (bFixedSeed)
            {
                // A fixed seed repeats the same walk on every run; otherwise the seed comes from
                // the clock ticks.
                this.m_random = new System.Random(64333);
            }
            else
            {
                this.m_random = new System.Random((int)DateTime.Now.Ticks);
            }
        }

        public void Retrigger()
        {
            // The random generator is not reset, so the walk after a retrigger takes different
            // steps from the first one.
            this.m_currentValue = m_startValue;
            this.m_bStarted = false;
            this.m_index = 0;
        }

        public float Tick()
        {
            if (!this.m_bStarted)
            {
                this.m_bStarted = true;
                this.m_index++;
                this.m_nextValue = this.GetNextValue();
                return this.m_currentValue;
            }
            else
            {
                float result = 0;

                if (m_interpolation == Interpolation.Linear)
                {
                    // Worked example with period 4: the start Tick sets index 1, and the next
                    // three Ticks return 1/4, 2/4 and 3/4 of the way to the target. When index
                    // reaches 4 the target becomes current, so the following Tick returns it
                    // exactly.
                    result = this.m_currentValue + (this.m_nextValue - this.m_currentValue) * (float)this.m_index / (float)this.m_period;
                }
                else
                {
                    result = this.m_currentValue;
                }

                this.m_index++;
                if (m_index == m_period)
                {
                    this.m_currentValue = m_nextValue;
                    this.m_nextValue = this.GetNextValue();
                    this.m_index = 0;
                }
                return result;
            }
        }

        private float GetNextValue()
        {
            float value = this.m_currentValue;
            // The step size is uniform between minStep and maxStep, and a coin flip picks its
            // direction.
            float step = m_minStep + (m_maxStep - m_minStep) * (float)m_random.NextDouble();

            if (m_random.Next(2) == 0)
            {
                value = value + step;
                if (value > 1)
                {
                    // A step that would pass 1 goes down instead: current 0.9 with step 0.2 gives
                    // 1.1, then 0.7. The downward branch mirrors this at 0.
                    value = value - 2f * step;
                }
            }
            else
            {
                value = value - step;
                if (value < 0)
                {
                    value = value + 2f * step;
                }
            }

            return value;
        }
    }
}
