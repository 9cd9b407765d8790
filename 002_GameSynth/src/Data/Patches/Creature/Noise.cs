using System;

namespace GameSynth.Data.Patches.Creature
{
    /// <summary>
    /// Uniform white noise passed through two band-pass biquads in series.
    /// </summary>
    public class Noise
    {
        Random m_random;
        Biquad m_aspirateFilter;
        Biquad m_fricativeFilter;

        /// <summary>
        /// Initializes the specified f1.
        /// </summary>
        /// <param name="f1">The f1.</param>
        /// <param name="q1">The q1.</param>
        /// <param name="f2">The f2.</param>
        /// <param name="q2">The q2.</param>
        public void Init(float f1, float q1, float f2, float q2)
        {
            // The fixed seed means every instance yields the same sequence after Init.
            m_random = new Random(8945);
            m_aspirateFilter = new Biquad(f1, 1, q1);
            m_fricativeFilter = new Biquad(f2, 1, q2);
        }

        /// <summary>
        /// Processes this instance.
        /// </summary>
        /// <returns></returns>
        public float Tick()
        {
            float noise;
            // Maps NextDouble's [0, 1) onto [-1, 1).
            noise = (((float)m_random.NextDouble()) * 2.0f) - 1.0f;
            return m_fricativeFilter.Tick( m_aspirateFilter.Tick (noise) );
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            m_aspirateFilter = null;
            m_fricativeFilter = null;
            m_random = null;
        }
    }
}
