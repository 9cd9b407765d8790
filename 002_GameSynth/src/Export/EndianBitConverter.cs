using System;

namespace GameSynth.Export
{
    /// <summary>
    /// Byte order of the binary data written for a platform.
    /// </summary>
    public enum Endianness
    {
        /// <summary>
        /// Least significant byte first.
        /// </summary>
        LittleEndian,
        /// <summary>
        /// Most significant byte first.
        /// </summary>
        BigEndian
    }

    /// <summary>
    /// Turns values into bytes in the byte order of a derived class, whatever the byte order
    /// of the machine.
    /// </summary>
    public abstract class EndianBitConverter
    {
        /// <summary>
        /// Indicates the byte order ("endianess") in which data is converted using this class.
        /// </summary>
        /// <returns>true if the least significant byte is stored first, otherwise false</returns>
        public abstract bool IsLittleEndian();

        /// <summary>
        /// Gets a value indicating the <see cref="Endianness"/> of this connector
        /// </summary>
        public abstract Endianness Endianness { get; }

        /// <summary>
        /// Copies the specified number of bytes from value to buffer, starting at index.
        /// </summary>
        protected abstract void CopyBytesImpl(long value, int bytes, byte[] buffer, int index);

        /// <summary>
        /// Returns a value built from the specified number of bytes from the given buffer,
        /// starting at index.
        /// </summary>
        protected abstract long FromBytes(byte[] buffer, int startIndex, int bytesToConvert);

        private void CopyBytes(long value, int bytes, byte[] buffer, int index)
        {
            CopyBytesImpl(value, bytes, buffer, index);
        }

        public void CopyBytes(bool value, byte[] buffer, int index)
        {
            CopyBytes(value ? 1 : 0, 1, buffer, index);
        }

        public void CopyBytes(char value, byte[] buffer, int index)
        {
            CopyBytes(value, 2, buffer, index);
        }

        public void CopyBytes(short value, byte[] buffer, int index)
        {
            CopyBytes(value, 2, buffer, index);
        }

        public void CopyBytes(ushort value, byte[] buffer, int index)
        {
            CopyBytes(value, 2, buffer, index);
        }

        public void CopyBytes(int value, byte[] buffer, int index)
        {
            CopyBytes(value, 4, buffer, index);
        }

        public void CopyBytes(uint value, byte[] buffer, int index)
        {
            CopyBytes(value, 4, buffer, index);
        }

        public void CopyBytes(long value, byte[] buffer, int index)
        {
            CopyBytes(value, 8, buffer, index);
        }

        public void CopyBytes(ulong value, byte[] buffer, int index)
        {
            CopyBytes(unchecked((long)value), 8, buffer, index);
        }

        public void CopyBytes(float value, byte[] buffer, int index)
        {
            CopyBytes(BitConverter.ToInt32(BitConverter.GetBytes(value), 0), 4, buffer, index);
        }

        public void CopyBytes(double value, byte[] buffer, int index)
        {
            CopyBytes(BitConverter.DoubleToInt64Bits(value), 8, buffer, index);
        }
    }

    /// <summary>
    /// Stores and reads integers with the least significant byte first.
    /// </summary>
    public sealed class LittleEndianBitConverter : EndianBitConverter
    {
        public sealed override bool IsLittleEndian() { return true; }

        public sealed override Endianness Endianness
        {
            get { return Export.Endianness.LittleEndian; }
        }

        protected override void CopyBytesImpl(long value, int bytes, byte[] buffer, int index)
        {
            for (int i = 0; i < bytes; i++)
            {
                buffer[i + index] = unchecked((byte)(value & 0xff));
                value = value >> 8;
            }
        }

        protected override long FromBytes(byte[] buffer, int startIndex, int bytesToConvert)
        {
            long ret = 0;
            for (int i = 0; i < bytesToConvert; i++)
            {
                ret = unchecked((ret << 8) | buffer[startIndex + bytesToConvert - 1 - i]);
            }
            return ret;
        }
    }
}
