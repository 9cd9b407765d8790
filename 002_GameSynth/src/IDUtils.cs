/*
 * Turns ID strings into numbers: two methods parse a GUID string and hand it to
 * ShortIDGenerator.Compute, and a third folds the characters of any string into a 16-bit value.
 */
using System;

namespace GameSynth
{
    /// <summary>
    /// This static class provides functions to test and convert strings representing
    /// numerical IDs (such as ui32_Id).
    /// </summary>
    public class IDUtils
    {
        private IDUtils()
        {
        }

        public static uint GetIDAsUInt32(string ID)
        {
            // The Guid constructor throws on a null string or on one that is not in a GUID format.
            Guid guid = new Guid(ID);
            uint hash = ShortIDGenerator.Compute(guid);
            return hash;
        }

        public static uint GetID(string ID)
        {
            Guid guid = new Guid(ID);
            uint hash = ShortIDGenerator.Compute(guid);
            return hash;
        }

        public static unsafe ushort StringToUInt16(string str)
        {
            int hash = 0;
            int length = str.Length;

            fixed (char* charPtr = str)
            {
                for (int i = 0; i < length; i++)
                {
                    hash += (hash << 5) + charPtr[i] + (charPtr[i] << 7);
                }
            }
            // XOR-ing the upper 16 bits into the lower 16 before masking lets high bits of the sum
            // still change the result.
            return (ushort)((hash ^ (hash >> 16)) & 0xFFFF);
        }
    }
}
