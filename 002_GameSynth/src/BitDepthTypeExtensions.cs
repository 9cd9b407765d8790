using System;

namespace GameSynth
{
    public static class BitDepthTypeExtensions
    {
        public static
        string
        ToFriendlyString(this BitDepthType me)
        {
            switch (me)
            {
                case BitDepthType.Unsigned8:    return "8-bit";
                case BitDepthType.Signed16:     return "16-bit";
                case BitDepthType.Signed24:     return "24-bit";
                case BitDepthType.Signed32:     return "32-bit";
                case BitDepthType.Float:        return "32-bit (float)";
                case BitDepthType.Double:       return "64-bit (double)";
            }
            return "unknown";
        }

        /// <summary>
        /// Maps a bit count, as stored in a file header, to a depth. 32 maps to Signed32 and never
        /// to Float, and any unlisted count falls back to Signed16.
        /// </summary>
        public static
        BitDepthType
        UshortToBitDepthType(ushort bitDepth)
        {
            switch (bitDepth)
            {
                case 8:     return BitDepthType.Unsigned8;
                case 16:    return BitDepthType.Signed16;
                case 24:    return BitDepthType.Signed24;
                case 32:    return BitDepthType.Signed32;
                case 64:    return BitDepthType.Double;
            }
            return BitDepthType.Signed16;
        }
    }
}
