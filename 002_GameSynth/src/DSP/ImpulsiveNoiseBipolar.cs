/*
 * Holds a random level in [-magnitude, magnitude). On each Tick it redraws the level only when a
 * raw random integer shares a set bit with counterMask, counting each redraw; process always
 * redraws.
 */
namespace GameSynth.DSP
{
    public class ImpulsiveNoiseBipolar : ImpulsiveNoise
    {
        float m_outputValue;

        public ImpulsiveNoiseBipolar()
        {
            m_outputValue = rangeRandomBipolar();
        }

        /// <summary>
        /// Hides rather than overrides the base Tick, so a call through an ImpulsiveNoise reference
        /// returns 0.
        /// </summary>
        public float Tick()
        {
            if ((m_rand.Next() & counterMask) != 0)
            {
                ++m_toggleCounter;
                m_outputValue = rangeRandomBipolar();
            }
            return m_outputValue;
        }

        public void process() 
        {
            ++m_toggleCounter;
            m_outputValue = rangeRandomBipolar();
        }

        public float getLastValue()
        {
            return m_outputValue;
        }
    }
}
