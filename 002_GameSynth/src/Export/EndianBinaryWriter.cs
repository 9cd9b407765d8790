using System;
using System.IO;
using System.Text;

namespace GameSynth.Export
{
    /// <summary>
    /// Like BinaryWriter, but with the byte order given by an EndianBitConverter, and with
    /// padding to the alignment of the target platform.
    /// </summary>
    public class EndianBinaryWriter : IDisposable
    {
        private bool m_disposed;
        /// <summary>
        /// One scratch buffer is reused by every write, so an instance serves one caller at a time.
        /// Sixteen bytes covers the largest 8-byte value and the 5 bytes at most of a 7-bit encoded
        /// int.
        /// </summary>
        private readonly byte[] m_buffer = new byte[16];
        private readonly char[] m_charBuffer = new char[1];
        private readonly EndianBitConverter m_bitConverter;
        private readonly Encoding m_encoding;
        private readonly Stream m_stream;

        public EndianBinaryWriter(EndianBitConverter bitConverter, Stream stream)
            : this(bitConverter, stream, Encoding.UTF8)
        {
        }

        public EndianBinaryWriter(EndianBitConverter bitConverter, Stream stream, Encoding encoding)
        {
            m_stream = stream;
            m_bitConverter = bitConverter;
            m_encoding = encoding;
        }

        public Stream BaseStream
        {
            get { return m_stream; }
        }

        public void Close()
        {
            // Same as Dispose, and it also closes the underlying stream.
            Dispose();
        }

        public void Flush()
        {
            CheckDisposed();
            m_stream.Flush();
        }

        /// <summary>
        /// Writes zero bytes until the stream position is a multiple of alignment.
        /// </summary>
        public void AlignToWord(uint alignment)
        {
            CheckDisposed();
            if (alignment <= 1)
                return;
            // Reading Position needs a seekable stream. For example, position 13 with alignment 4
            // leaves remainder 1, so 3 zero bytes are written and the stream ends at 16. An
            // alignment of 0 or 1 returns before this line, which also avoids a modulo by zero.
            long remainder = m_stream.Position % alignment;
            if (remainder == 0)
                return;
            long padding = alignment - remainder;
            for (long i = 0; i < padding; i++)
                m_stream.WriteByte(0);
        }

        public void Write(bool value)
        {
            m_bitConverter.CopyBytes(value, m_buffer, 0);
            WriteInternal(m_buffer, 1);
        }

        public void Write(short value)
        {
            m_bitConverter.CopyBytes(value, m_buffer, 0);
            WriteInternal(m_buffer, 2);
        }

        public void Write(int value)
        {
            m_bitConverter.CopyBytes(value, m_buffer, 0);
            WriteInternal(m_buffer, 4);
        }

        public void Write(long value)
        {
            m_bitConverter.CopyBytes(value, m_buffer, 0);
            WriteInternal(m_buffer, 8);
        }

        public void Write(ushort value)
        {
            m_bitConverter.CopyBytes(value, m_buffer, 0);
            WriteInternal(m_buffer, 2);
        }

        public void Write(uint value)
        {
            m_bitConverter.CopyBytes(value, m_buffer, 0);
            WriteInternal(m_buffer, 4);
        }

        public void Write(ulong value)
        {
            m_bitConverter.CopyBytes(value, m_buffer, 0);
            WriteInternal(m_buffer, 8);
        }

        public void Write(float value)
        {
            m_bitConverter.CopyBytes(value, m_buffer, 0);
            WriteInternal(m_buffer, 4);
        }

        public void Write(double value)
        {
            m_bitConverter.CopyBytes(value, m_buffer, 0);
            WriteInternal(m_buffer, 8);
        }

        public void Write(byte value)
        {
            m_buffer[0] = value;
            WriteInternal(m_buffer, 1);
        }

        public void Write(sbyte value)
        {
            // unchecked keeps the bit pattern, so -1 is written as 0xFF.
            m_buffer[0] = unchecked((byte)value);
            WriteInternal(m_buffer, 1);
        }

        public void Write(byte[] value)
        {
            WriteInternal(value, value.Length);
        }

        public void Write(byte[] value, int offset, int count)
        {
            CheckDisposed();
            m_stream.Write(value, offset, count);
        }

        /// <summary>
        /// Writes a single character in the writer's encoding.
        /// </summary>
        public void Write(char value)
        {
            m_charBuffer[0] = value;
            // Goes through the encoding rather than the bit converter, so in UTF-8 one char may
            // take more than one byte.
            Write(m_charBuffer);
        }

        /// <summary>
        /// Writes the characters in the writer's encoding, without any length prefix.
        /// </summary>
        public void Write(char[] value)
        {
            CheckDisposed();
            byte[] data = m_encoding.GetBytes(value, 0, value.Length);
            WriteInternal(data, data.Length);
        }

        /// <summary>
        /// Writes a string in the writer's encoding, prefixed by its byte length as a 7-bit
        /// encoded integer (as BinaryWriter does).
        /// </summary>
        public void Write(string value)
        {
            CheckDisposed();
            byte[] data = m_encoding.GetBytes(value);
            // The prefix counts encoded bytes, not characters. In UTF-8, "é" gets prefix 2.
            Write7BitEncodedInt(data.Length);
            WriteInternal(data, data.Length);
        }

        public void Write7BitEncodedInt(int value)
        {
            CheckDisposed();
            int index = 0;
            while (value >= 128)
            {
                // Low 7 bits come first, and the high bit marks that more bytes follow. For
                // example, 300 is written as 0xAC 0x02, and values 0..127 take a single byte.
                m_buffer[index++] = (byte)((value & 0x7f) | 0x80);
                value = value >> 7;
            }
            m_buffer[index++] = (byte)value;
            m_stream.Write(m_buffer, 0, index);
        }

        private void CheckDisposed()
        {
            if (m_disposed)
                throw new ObjectDisposedException("EndianBinaryWriter");
        }

        private void WriteInternal(byte[] bytes, int length)
        {
            CheckDisposed();
            m_stream.Write(bytes, 0, length);
        }

        public void Dispose()
        {
            // Flush runs before the flag is set because Flush calls CheckDisposed and would throw
            // afterwards. A second call does nothing. The writer disposes the stream it was given,
            // so the caller must not keep using it.
            if (!m_disposed)
            {
                Flush();
                m_disposed = true;
                ((IDisposable)m_stream).Dispose();
            }
        }
    }
}
