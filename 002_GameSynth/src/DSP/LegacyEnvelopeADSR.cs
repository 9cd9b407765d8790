/*
 * Generates an ADSR envelope over a fixed one-second span. Setting KeyOn true restarts it in
 * Attack. Each Tick converts the tick count to normalised time and moves through Attack, Decay,
 * Sustain and Release as each segment's normalised length is used up. Attack rises linearly to 1,
 * Decay falls linearly to the sustain level, Sustain holds it, and Release falls linearly to 0.
 * Past the span, the envelope switches itself off and outputs 0.
 */
namespace GameSynth.DSP
{
    public class LegacyEnvelopeADSR
    {
        private bool m_bKeyOn;
        private int m_ticks;
        private EnvelopeSegment m_currentSegment = EnvelopeSegment.None;
        private float m_startCurrentSegment;

        /// <summary>
        /// Sustain lasts this total minus the attack, decay and release times, so the total must
        /// exceed their sum (0.35 with the defaults) for Sustain to last at all; it starts at 0.
        /// </summary>
        private float m_normTotalTime;
        private float m_normAttackTime = 0.05f;
        private float m_normDecayTime = 0.1f;
        private float m_sustainLevel = 0.8f;
        private float m_normReleaseTime = 0.2f;

        public bool KeyOn
        {
            get { return m_bKeyOn; }
            set
            {
                m_bKeyOn = value;
                if (m_bKeyOn)
                {
                    m_ticks = 0;
                    m_startCurrentSegment = 0.0f;
                    m_currentSegment = EnvelopeSegment.Attack;
                }
                else
                {
                    m_currentSegment = EnvelopeSegment.None;
                }
            }
        }

        /// <summary>
        /// Sets m_normTotalTime, the normalised total used to place the release; the span Tick runs
        /// over is m_duration, fixed at 1 second.
        /// </summary>
        public float Duration
        {
            get { return m_normTotalTime; }
            set { m_normTotalTime = value; }
        }
        public float NormAttackTime
        {
            get { return m_normAttackTime; }
            set { m_normAttackTime = value; }
        }

        public float NormDecayTime
        {
            get { return m_normDecayTime; }
            set { m_normDecayTime = value; }
        }

        public float SustainLevel
        {
            get { return m_sustainLevel; }
            set { m_sustainLevel = value; }
        }

        public float NormReleaseTime
        {
            get { return m_normReleaseTime; }
            set { m_normReleaseTime = value; }
        }


        private float m_srate = Globals.Settings.SampleRate;
        private float m_inverseSRate = 1.0f / Globals.Settings.SampleRate;
        private float m_duration = 1.0f;

        public enum EnvelopeSegment
        {
            None, Attack, Decay, Sustain, Release
        }
        
        public LegacyEnvelopeADSR()
        {

        }

        public float Tick()
        {
            float output = 0.0f;
            if (KeyOn)
            {
                // Seconds since key-on; with m_duration at 1, curTimeNorm equals this value.
                float t = m_ticks * m_inverseSRate;

                if (t < m_duration)
                {
                    float curTimeNorm = t / m_duration;

                    // The three checks run in order within one tick, so a segment shorter than a
                    // sample can be passed in the same call.
                    if (curTimeNorm - m_startCurrentSegment > m_normAttackTime && m_currentSegment == EnvelopeSegment.Attack)
                    {
                        m_startCurrentSegment += m_normAttackTime;
                        m_currentSegment = EnvelopeSegment.Decay;
                    }

                    if (curTimeNorm - m_startCurrentSegment > m_normDecayTime && m_currentSegment == EnvelopeSegment.Decay)
                    {
                        m_startCurrentSegment += m_normDecayTime;
                        m_currentSegment = EnvelopeSegment.Sustain;
                    }

                    if (curTimeNorm - m_startCurrentSegment > (m_normTotalTime - m_normReleaseTime - m_normDecayTime - m_normAttackTime) && m_currentSegment == EnvelopeSegment.Sustain)
                    {
                        m_startCurrentSegment += m_normTotalTime - m_normReleaseTime - m_normDecayTime - m_normAttackTime;
                        m_currentSegment = EnvelopeSegment.Release;
                    }

                    // Example with the default times and Duration 1: Attack runs 0 to 0.05, Decay
                    // to 0.15, Sustain to 0.8 and Release to 1.0. At 0.1, timeCurrentSeg is 0.05
                    // and the output is 1 + (0.8 - 1) x 0.5 = 0.9.
                    int segment = (int)m_currentSegment;
                    float timeCurrentSeg = curTimeNorm - m_startCurrentSegment;

                    switch (segment)
                    {
                        case (int)EnvelopeSegment.Attack:
                            output = timeCurrentSeg/m_normAttackTime;
                            break;
                        case (int)EnvelopeSegment.Decay:                           
                            output = 1.0f + (m_sustainLevel - 1.0f) * timeCurrentSeg / m_normDecayTime;
                            break;
                        case (int)EnvelopeSegment.Sustain:
                            output = m_sustainLevel;
                            break;
                        case (int)EnvelopeSegment.Release:
                            // Clamped because Release keeps running past its own length when the
                            // span is longer than the segments.
                            output = System.Math.Max(0.0f, m_sustainLevel - m_sustainLevel * timeCurrentSeg / m_normReleaseTime);
                            break;
                        default:
                            output = 0.0f;
                            break;
                    }
                    
                }
                else
                {
                    // Past the span the envelope turns itself off; only setting KeyOn true
                    // restarts it.
                    m_bKeyOn = false;
                    m_currentSegment = EnvelopeSegment.None;

                    output = 0.0f;
                }
            }
            // Counts even while the key is off; only the KeyOn setter resets it.
            m_ticks++;

            return output;
        }
    }
    
}
