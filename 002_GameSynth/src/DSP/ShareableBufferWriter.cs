/*
 * Writes samples in order into a ShareableWritableBuffer at an integer index that wraps within [0,
 * MaxIndex). SetIndex and Clear move the next write position.
 */
namespace GameSynth.DSP
{
    public class ShareableBufferWriter
    {
        private int m_index = 0;
        private int m_maxIndex;

        public int MaxIndex
        {
            get 
            {
                return m_maxIndex;
            }
            set
            {
                m_maxIndex = value;
            }
        }

        public ShareableBufferWriter(int maxIndex)
        {
            m_maxIndex = maxIndex;
        }

        public void SetIndex(int index)
        {
            m_index = index;
        }

        public void Clear()
        {
            m_index = 0;
        }

        public void Write(float sample, ShareableWritableBuffer buffer)
        {
            // The write uses the current index before the wrap. The loops then bring any
            // out-of-range value, including one set through SetIndex, back into [0, MaxIndex).
            buffer.WirteSample(sample, m_index++);
            while (m_index >= m_maxIndex)
            {
                m_index -= m_maxIndex;
            }
            while (m_index < 0)
            {
                m_index += m_maxIndex;
            }
        }
    }
}
