/*
 * Tick counter that returns true once every m_threshold ticks. For a whole-number threshold, Reset
 * parks the index at the threshold, so Current is true and the next Tick fires at once; a
 * threshold of 3 fires on ticks 1, 4 and 7.
 */
namespace GameSynth.DSP {
    public class Metro {
        private double m_threshold;
        private int m_index;

        public double Sample { get { return m_threshold; } set { m_threshold = value; Reset(); } }

        public Metro(double sample) { 
            m_threshold = sample; 
            Reset(); 
        }

        public void Reset() { m_index = (int)m_threshold; }
        public bool Current() { return m_index >= m_threshold; }
        public bool Tick() { 
            m_index++;
            if(m_index >= m_threshold){ 
                m_index = 0; 
                return true; 
            }
            return false;
        }
    };
}
