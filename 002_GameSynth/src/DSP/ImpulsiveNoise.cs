/*
 * Holds the shared state for step-like random sources: a random generator, a magnitude that scales
 * each draw, a mask that subclasses test against raw random integers, and a count of value
 * changes. getToggleCount returns that count and clears it. The class's own Tick always returns 0,
 * and its process only counts.
 */
using System;

namespace GameSynth.DSP
{
    public class ImpulsiveNoise
    {
        protected Random m_rand = new Random();

        protected uint m_toggleCounter;
        /// <summary>
        /// With the default of 0, no masked integer is non-zero, so a subclass Tick never changes
        /// its value.
        /// </summary>
        public uint counterMask = 0;
        protected float m_magnitude = 1.0f;

        public void seed(int value)
        {
            m_rand = new Random(value);
        }

        public uint getToggleCount()
        {
            uint returnValue = m_toggleCounter;
            m_toggleCounter = 0;
            return returnValue;
        }

        public void clearToggleCount()
        {
            getToggleCount();
        }

        public float rangeRandomBipolar()
        {
            return ((2.0f * (float)m_rand.NextDouble()) - 1.0f) * m_magnitude;
        }

        public float rangeRandomUnipolar()
        {
            return (float)m_rand.NextDouble() * m_magnitude;
        }

        public float Tick() 
        {
            return 0;
        }

        public void setMagnitude(float magnitude)
        {
            m_magnitude = magnitude;
        }

        public float getMagnitude()
        {
            return m_magnitude;
        }

        public void process() 
        {
            ++m_toggleCounter;
        }
    }
}
