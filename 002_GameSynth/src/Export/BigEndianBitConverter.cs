using System.Linq;

namespace GameSynth.Export
{
    /// <summary>
    /// Stores and reads integers with the most significant byte first.
    /// </summary>
    public sealed class BigEndianBitConverter : EndianBitConverter
    {
        /// <summary>
        /// Indicates the byte order ("endianess") in which data is converted using this class.
        /// </summary>
        /// <returns>true if the least significant byte is stored first, otherwise false</returns>
        public sealed override bool IsLittleEndian() { return false; }

        /// <summary>
        /// Gets a value indicating the <see cref="Endianness"/> of this connector
        /// </summary>
        public sealed override Endianness Endianness
        {
            get { return Export.Endianness.BigEndian; }
        }

        /// <summary>
        /// Copies the specified number of bytes from value to buffer, starting at index.
        /// </summary>
        /// <param name="value">The value to copy</param>
        /// <param name="bytes">The number of bytes to copy</param>
        /// <param name="buffer">The buffer to copy the bytes into</param>
        /// <param name="index">The index to copy the bytes at.</param>
        protected override void CopyBytesImpl(long value, int bytes, byte[] buffer, int index)
        {
            // Bytes are written from the last slot backwards, lowest byte first. For example,
            // value 0x0102 with 2 bytes at index 0 gives buffer[1] = 0x02 and buffer[0] = 0x01.
            int endOffset = index + bytes - 1; // Offset from index of first byte
            for (int i = 0; i < bytes; i++)
            {
                buffer[endOffset - i] = (byte)(value & 0xff);
                // Only the low `bytes` bytes of value reach the buffer; higher bytes are dropped.
                value = value >>8;
            }
        }

        /// <summary>
        /// Returns a value built from the specified number of bytes from the given buffer,
        /// starting at index.
        /// </summary>
        /// <param name="buffer">The data in byte array format</param>
        /// <param name="startIndex">The first index to use</param>
        /// <param name="bytesToConvert">The number of bytes to use</param>
        /// <returns>The value built from the given bytes</returns>
        protected override long FromBytes(byte[] buffer, int startIndex, int bytesToConvert)
        {
            long ret = 0;
            for (int i = 0; i < bytesToConvert; i++)
            {
                // Each byte pushes the earlier ones up by 8 bits, so 0x01, 0x02 gives 0x0102.
                // Bytes are unsigned, so a single 0xFF reads as 255, not -1.
                ret = unchecked((ret << 8) | buffer[startIndex + i]);
            }
            return ret;
        }


    }
}
