/*
 * Reads a ShareableWritableBuffer a fractional number of samples behind its last written position.
 * Clone copies the delay, which lets a crossfade run a second reader.
 */
namespace GameSynth.DSP
{
    public class ShareableDelayReader
    {
        private float m_delaySample = 0;
        public float DelaySample
        {
            get
            {
                return m_delaySample;
            }
            set
            {
                m_delaySample = value;
            }
        }

        public ShareableDelayReader Clone()
        {
            return new ShareableDelayReader() { DelaySample = this.m_delaySample };
        }

        public float Tick(ShareableWritableBuffer m_buffer)
        {
            // For example, CurrentPosition 10 with a delay of 25.5 asks for -15.5, which
            // ReadSamples wraps and interpolates.
            return m_buffer.ReadSamples(m_buffer.CurrentPosition - m_delaySample);
        }
    }
}
