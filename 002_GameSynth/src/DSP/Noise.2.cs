/*
 * Returns uniform white noise in [-1, 1), one value per Tick, from its own Random instance.
 */
using System;

namespace GameSynth.DSP
{
    public class Noise
    {
        private Random m_random = new Random();

        public float Tick()
        {
            return ((float)(m_random.NextDouble() * 2.0 - 1.0));
        }
    }
}
