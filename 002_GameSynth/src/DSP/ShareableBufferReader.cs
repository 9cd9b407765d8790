/*
 * Reads an IShareableBuffer at fractional positions computed as m_index × speed + offset. When a
 * position passes MaxIndex it wraps if Loop is set, or otherwise stops and reports IsDone. A speed
 * change folds the position reached so far into the offset, so playback continues without a jump.
 * The clone methods start a second reader at the same position, which lets callers run two readers
 * side by side.
 */
namespace GameSynth.DSP
{
    public class ShareableBufferReader
    {
        private int m_index = 0;
        private int m_maxIndex;
        private float m_playBackSpeed = 1.0f;
        private float m_indexOffset = 0f;

        public int MaxIndex
        {
            get { return m_maxIndex; }
            set 
            {
                m_maxIndex = value;
            }
        }

        public bool Loop { get; set; }
        public bool IsDone { get; private set; }
        public float PlayBackSpeed {
            get
            {
                return m_playBackSpeed;
            }
            set
            {
                // Keeps the position continuous across a speed change. At speed 1 with m_index 100
                // and offset 0, the offset becomes 100, so at speed 2 the next reads are 100, 102,
                // and so on.
                m_indexOffset += m_playBackSpeed * m_index;
                if (m_indexOffset >= MaxIndex)
                {
                    // Wraps the offset into [0, MaxIndex); for example, 2500 with a MaxIndex of
                    // 1000 becomes 500.
                    m_indexOffset -= (int)(m_indexOffset / MaxIndex) * MaxIndex;
                }
                m_playBackSpeed = value;
                m_index = 0;
            }
        }

        public float DelaySample { get; set; }

        public ShareableBufferReader(int maxIndex)
        {
            // Loop defaults to true, so a new reader wraps until Loop is cleared.
            this.MaxIndex = maxIndex;
            Loop = true;
            IsDone = false;
        }

        public ShareableBufferReader(int maxIndex, float speed, int initIndex, float offset, float currentDelay)
        {
            this.MaxIndex = maxIndex;
            m_index = initIndex;
            m_playBackSpeed = speed;
            m_indexOffset = offset;
            Loop = true;
            IsDone = false;
        }

        public void Reset()
        {
            m_index = 0;
        }

        public ShareableBufferReader Clone()
        {
            // The copy keeps the index, speed and offset, so its first Tick reads the same
            // position as this reader.
            return new ShareableBufferReader(MaxIndex, m_playBackSpeed, m_index, m_indexOffset, DelaySample);
        }

        public ShareableBufferReader CloneWithNewPlaybackSpeed(float playBackSpeed)
        {
            return new ShareableBufferReader(MaxIndex, playBackSpeed, m_index, m_indexOffset, DelaySample);
        }

        public float Tick(IShareableBuffer m_buffer)
        {
            if (IsDone)
            {
                return 0;
            }
            else
            {
                // The position uses the index before the increment, so the first read after a
                // reset is exactly at the offset.
                float index = m_index++ * m_playBackSpeed + m_indexOffset;
                if (index >= MaxIndex)
                {
                    if (Loop)
                    {
                        // Wraps and rebases. With a MaxIndex of 1000, 1001.5 becomes 1.5, and the
                        // offset becomes 1.5 with m_index 1, so the next read is 1.5 + speed.
                        index -= (int)(index / MaxIndex) * MaxIndex;
                        m_indexOffset = index;
                        m_index = 1;
                        return m_buffer.ReadSamples(index);
                    }
                    else
                    {
                        // Once IsDone is set, every later Tick returns 0. Reset clears only
                        // m_index, not IsDone.
                        IsDone = true;
                        m_indexOffset = 0f;
                        m_index = 0;
                        return 0f;
                    }
                }
                else if (index < 0)
                {
                    // Handles negative speeds or offsets. For example, -0.5 with a MaxIndex of
                    // 1000 becomes -0.5 + 1 × 1000 = 999.5.
                    index += ((int)(-index / MaxIndex) + 1) * MaxIndex;
                    m_indexOffset = index;
                    m_index = 1;
                    return m_buffer.ReadSamples(index);
                }
                else
                {
                    return m_buffer.ReadSamples(index);
                }
            }
        }
    }
}
