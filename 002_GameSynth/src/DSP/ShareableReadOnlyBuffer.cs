/*
 * Circular buffer over a caller-supplied array. It reads at fractional positions by linear
 * interpolation between neighboring slots, with both slots wrapped at either end. Init keeps the
 * given array rather than copying it, so Clear and any writes are visible to every holder of that
 * array.
 */
namespace GameSynth.DSP
{
    // Circular buffer
    public class ShareableReadOnlyBuffer : IShareableBuffer
    {
        protected float[] m_buffer;
        protected int m_size;

        public float ReadSamples(float index)
        {
            // For a buffer of 10 and index 9.25, fIndex is 9 and dt is 0.25, and the next slot
            // wraps to 0, giving 0.75 × b[9] + 0.25 × b[0].
            int fIndex = (int)System.Math.Floor(index);
            float dt = index - fIndex;
            fIndex = ClampToBufferSize(fIndex);
            int nextIndex = ClampToBufferSize(fIndex + 1);
            return (float)(m_buffer[fIndex] * (1.0f - dt) + m_buffer[nextIndex] * dt);
        }

        /// <summary>
        /// Wraps by repeated addition or subtraction, so the cost grows with how many buffer
        /// lengths away the index is.
        /// </summary>
        private int ClampToBufferSize(int idx)
        {
            while (idx < 0)
            {
                idx += m_size;
            }
            while (idx >= m_size)
            {
                idx -= m_size;
            }
            return idx;
        }

        public int Size
        {
            get { return m_size; }
        }

        public void Clear()
        {
            for (int i = 0; i < m_buffer.Length; i++ )
            {
                m_buffer[i] = 0f;
            }
        }

        public void Init(float[] data)
        {
            this.m_buffer = data;
            this.m_size = data.Length;
        }

        public void Release()
        {
            // After this, Size still reports the old length, but any read or Clear throws a
            // NullReferenceException.
            this.m_buffer = null;
        }
    }
}
