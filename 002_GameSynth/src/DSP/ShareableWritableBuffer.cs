/*
 * A circular buffer that also accepts writes. Every write records its slot in CurrentPosition, and
 * ShareableDelayReader measures its delays back from that position.
 */
namespace GameSynth.DSP
{
    // Circular buffer
    public class ShareableWritableBuffer : ShareableReadOnlyBuffer
    {
        public float CurrentPosition { get; set; }

        public void WirteSample(float sample, int index)
        {
            int bufferSize = m_buffer.Length;
            // Reduces the index modulo the array length; with a length of 8, index 19 becomes 19 -
            // 2 × 8 = 3.
            index -= (index / bufferSize) * bufferSize;
            CurrentPosition = index;
            m_buffer[index] = sample;
        }

        /// <summary>
        /// Unlike WirteSample, this returns quietly when no array is set, and it only reduces
        /// indexes at or above the length.
        /// </summary>
        protected void Write(float sample, int index)
        {
            if (m_buffer == null)
            {
                return;
            }
            int bufferSize = m_buffer.Length;
            if (index >= bufferSize)
            {
                index -= (index / bufferSize) * bufferSize;
            }
            CurrentPosition = index;
            m_buffer[index] = sample;
        }
    }
}
