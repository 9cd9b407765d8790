/*
 * Returns uniform noise in [0, 1) per Tick, so its mean is 0.5 rather than 0.
 */
using System;

namespace GameSynth.DSP
{
    public class WhiteUniformNoise
    {
        private Random m_rand = new Random();

        public float Tick()
        {
            return (float)(m_rand.NextDouble());
        }
    }
}
