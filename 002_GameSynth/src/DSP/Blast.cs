/*
 * Produces a noisy frequency-modulated tone, one sample per Tick. A sine modulator, its frequency
 * jittered by an APUNoise source, drives a sine carrier whose frequency also follows the previous
 * output scaled by Pitch. Each carrier sample passes through a KarplusExcitation stage, is kept
 * for that feedback, and is returned scaled by Volume.
 */
namespace GameSynth.DSP
{
    public class Blast
    {
        KarplusExcitation m_ks;
        APUNoise m_APUNoise;
        SineOsc m_carrier, m_modulator;

        float m_modFreq, m_modIndx, m_baseFreq, m_amp, m_lastOutput;

        public float Pitch { get { return m_baseFreq; } set { m_baseFreq = value; } }
        public float Volume { get { return m_amp; } set { m_amp = value; } }

        /// <summary>
        /// Pitch and Volume are not set here, so both start at 0. Tick returns silence until Volume
        /// is set, and with Pitch at 0 the carrier frequency comes only from the modulator.
        /// </summary>
        public Blast()
        {
            m_ks = new KarplusExcitation(101);
            m_APUNoise = new APUNoise(502);
            m_modFreq = 0.5235624f;
            m_modIndx = 10.1325f;
            m_carrier = new SineOsc();
            m_modulator = new SineOsc();
            m_lastOutput = 0;
        }

        public float Tick()
        {
            float rand = m_APUNoise.NextFloat();
            float modOutput = m_modIndx * m_modFreq;
            m_modulator.Frequency = m_modFreq * (rand * 0.5f + 0.75f);
            float modulation = m_modulator.Tick();
            float hase = m_baseFreq * m_lastOutput + modulation * modOutput;
            m_carrier.Frequency = hase;
            m_lastOutput = m_ks.Tick(m_carrier.Tick(), 100.0f, -0.1f);
            return m_lastOutput * m_amp;
        }
    }
}
