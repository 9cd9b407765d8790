/*
 * Emits single-sample impulses at a set rate by adding freq/fs to a phase on each call and firing
 * once that phase reaches the threshold. Tick and IsTrigger advance the same phase.
 */
namespace GameSynth.DSP
{
    public class ImpulseTrain
    {
        public float Frequency
        {
            set { m_inc = value / m_fs; }

        }

        public ImpulseTrain(float freq, float fs)
        {
            m_fs = fs;
            m_inc = freq / m_fs;
            // Starting at 1 makes the first Tick fire, and Reset relies on the same value.
            m_timeStamp = 1f;
        }

        public void Reset()
        {
            m_timeStamp = 1;
        }

        public bool IsTrigger(float threshold)
        {
            bool result = m_timeStamp >= threshold;
            if (result)
            {
                m_timeStamp -= (int)m_timeStamp;
            }
            m_timeStamp += m_inc;
            return result;
        }


        public float Tick()
        {
            float result;
            if (m_timeStamp >= 1)
            {
                result = 1;
                // Only the whole part is removed, so the remainder carries over: 440 Hz at 44100
                // Hz fires about every 100 samples.
                m_timeStamp -= (int)m_timeStamp;
            }
            else
            {
                result = 0;
            }
            m_timeStamp += m_inc;
            return result;
        }

        private float m_timeStamp;
        private float m_inc;
        private float m_fs;
    }
}
