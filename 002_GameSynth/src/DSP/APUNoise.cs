/*
 * Generates pseudo-random numbers from a 32-bit shift register: Next shifts the state right and
 * feeds the XOR of its two lowest bits into bit 31, and the float methods divide that state by
 * 2^32, or by 2^31 minus 1, to give values near 0..1 or -1..1.
 */
namespace GameSynth.DSP
{
    public class APUNoise
    {
        uint m_data;
        const float unsignedFactor = 0x100000000;
        const float signedFactor = 0x80000000;

        public APUNoise(ushort seed)
        {
            m_data = (uint)0x8235 + seed;
        }

        public uint Next()
        {
            uint bit = ((m_data >> 1) ^ m_data) & 1;
            m_data >>= 1;
            m_data = (bit << 31) + m_data;
            return m_data;
        }

        public float NextFloat()
        {
            return (float)this.Next() / unsignedFactor;
        }

        public float NextSignedFloat()
        {
            return (float)this.Next() / signedFactor - 1f;
        }
    }
}
