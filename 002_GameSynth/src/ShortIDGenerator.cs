using System;

namespace GameSynth
{
    /// <summary>
    /// Turns a GUID into a 32-bit ID with the FNV-1 hash of its bytes.
    /// </summary>
    public static class ShortIDGenerator
    {
        private const uint FNV_OFFSET_BASIS = 2166136261;
        private const uint FNV_PRIME = 16777619;

        public static uint Compute(Guid guid)
        {
            uint hash = FNV_OFFSET_BASIS;
            foreach (byte b in guid.ToByteArray())
            {
                hash = unchecked(hash * FNV_PRIME);
                hash ^= b;
            }
            return hash;
        }
    }
}
