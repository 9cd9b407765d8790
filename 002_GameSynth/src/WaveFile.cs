using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GameSynth
{
    /// <summary>
    /// Reads and writes RIFF WAVE files: PCM 8 (unsigned), 16, 24 and 32-bit, and 32/64-bit
    /// floating point, plain or WAVE_FORMAT_EXTENSIBLE. Samples are held as interleaved floats
    /// in -1..1, indexed as Data[Channels * frame + channel]. The "cue " chunk gives the cue
    /// point offsets and the "smpl" chunk the loops. Writing 32 bits stores floating point.
    /// </summary>
    public class WaveFile : ICloneable
    {
        public enum Result
        {
            Success,
            FileNotFound,
            CannotOpenFile,
            WrongFileType,
            UnsupportedReadingFormat,
            UnsupportedWritingFormat,
            CorruptedFile,
            NoData,
            CannotWriteFile
        }

        /// <summary>
        /// A loop of the "smpl" chunk, in frames.
        /// </summary>
        public class Loop
        {
            public uint CuePointID;
            public uint Type;
            public uint Start;
            public uint End;
            public uint Fraction;
            public uint PlayCount;
        }

        private const ushort WAVE_FORMAT_PCM = 1;
        private const ushort WAVE_FORMAT_IEEE_FLOAT = 3;
        private const ushort WAVE_FORMAT_EXTENSIBLE = 0xFFFE;

        private string m_fileName = "";
        private float[] m_data;
        private ushort m_channels;
        private uint m_sampleRate;
        private ushort m_bitDepth;
        private ushort m_formatTag;
        private uint m_frames;
        private long m_dataOffset = -1;
        private uint m_dataSize;
        private List<uint> m_cuePoints = new List<uint>();
        private List<Loop> m_loops = new List<Loop>();
        private Result m_lastResult = Result.Success;

        /// <summary>
        /// A file to read with ReadHeader, ReadData or ReadAll.
        /// </summary>
        public WaveFile(string path)
        {
            m_fileName = path;
        }

        /// <summary>
        /// Interleaved samples to write with Write; offset samples are skipped at the start.
        /// </summary>
        public WaveFile(float[] data, uint sampleRate, ushort channels, int offset = 0)
        {
            if (offset > 0)
            {
                m_data = new float[Math.Max(0, data.Length - offset)];
                Array.Copy(data, offset, m_data, 0, m_data.Length);
            }
            else
            {
                // Without an offset the caller's array is held rather than copied, so later
                // changes to it show in Data.
                m_data = data;
            }
            m_sampleRate = sampleRate;
            m_channels = channels;
            // Such an object describes 32-bit float samples until Write sets the written format.
            m_bitDepth = 32;
            m_formatTag = WAVE_FORMAT_IEEE_FLOAT;
            m_frames = (channels == 0) ? 0 : (uint)(m_data.Length / channels);
        }

        public string FileName
        {
            get { return m_fileName; }
        }

        public float[] Data
        {
            get { return m_data; }
        }

        public ushort Channels
        {
            get { return m_channels; }
        }

        public uint SampleRate
        {
            get { return m_sampleRate; }
        }

        /// <summary>
        /// Bits per sample as stored in the file (32 for both 32-bit integer and float).
        /// </summary>
        public ushort BitDepth
        {
            get { return m_bitDepth; }
        }

        public bool IsFloatingPoint
        {
            get { return m_formatTag == WAVE_FORMAT_IEEE_FLOAT; }
        }

        public uint Frames
        {
            get { return m_frames; }
        }

        public int NumLoops
        {
            get { return m_loops.Count; }
        }

        public Loop[] Loops
        {
            get { return m_loops.ToArray(); }
        }

        public uint[] GetCuePointsOffsets()
        {
            return m_cuePoints.ToArray();
        }

        /// <summary>
        /// The samples of one channel.
        /// </summary>
        public float[] GetChannelData(int channel)
        {
            if (m_data == null || m_channels == 0)
                return null;
            // Mono returns Data itself, so writes to the result change Data. Other channel counts
            // return a copy.
            if (m_channels == 1)
                return m_data;
            float[] result = new float[m_data.Length / m_channels];
            for (long i = 0; i < result.LongLength; i++)
                result[i] = m_data[i * m_channels + channel];
            return result;
        }

        public string GetLastResultText()
        {
            switch (m_lastResult)
            {
                case Result.Success: return "The operation succeeded.";
                case Result.FileNotFound: return "The file could not be found:\n\n" + m_fileName;
                case Result.CannotOpenFile: return "The file could not be opened:\n\n" + m_fileName;
                case Result.WrongFileType: return "The file is not a WAV file:\n\n" + m_fileName;
                case Result.UnsupportedReadingFormat: return "The format of this WAV file is not supported:\n\n" + m_fileName;
                case Result.UnsupportedWritingFormat: return "This bit depth can't be written: " + m_bitDepth;
                case Result.CorruptedFile: return "The WAV file is corrupted:\n\n" + m_fileName;
                case Result.NoData: return "There is no audio data.";
                case Result.CannotWriteFile: return "The file could not be written:\n\n" + m_fileName;
            }
            return "Unknown error.";
        }

        public object Clone()
        {
            // The sample array is copied and the lists are rebuilt, but the Loop objects stay
            // shared with the original.
            WaveFile clone = (WaveFile)MemberwiseClone();
            if (m_data != null)
                clone.m_data = (float[])m_data.Clone();
            clone.m_cuePoints = new List<uint>(m_cuePoints);
            clone.m_loops = new List<Loop>(m_loops);
            return clone;
        }

        /// <summary>
        /// Reads the format, the size of the data and the cue and loop chunks, but no samples.
        /// </summary>
        public Result ReadHeader()
        {
            // Cleared first so a failed read leaves no offset for ReadData to trust, and a
            // repeated read does not append the cues and loops twice.
            m_dataOffset = -1;
            m_cuePoints.Clear();
            m_loops.Clear();

            if (!File.Exists(m_fileName))
                return SetResult(Result.FileNotFound);

            FileStream stream;
            try
            {
                stream = new FileStream(m_fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            catch
            {
                return SetResult(Result.CannotOpenFile);
            }

            using (BinaryReader reader = new BinaryReader(stream))
            {
                try
                {
                    return SetResult(ReadChunks(reader));
                }
                catch (EndOfStreamException)
                {
                    // A chunk that ends before its fields do shows up here as a read past the end
                    // of the stream.
                    return SetResult(Result.CorruptedFile);
                }
            }
        }

        private Result ReadChunks(BinaryReader reader)
        {
            Stream stream = reader.BaseStream;
            // The file is shorter than the 12-byte RIFF/WAVE header.
            if (stream.Length < 12)
                return Result.WrongFileType;
            string riff = Encoding.ASCII.GetString(reader.ReadBytes(4));
            // The RIFF size is not checked; the chunk walk goes by the real file length.
            reader.ReadUInt32();
            string wave = Encoding.ASCII.GetString(reader.ReadBytes(4));
            if (riff != "RIFF" || wave != "WAVE")
                return Result.WrongFileType;

            bool formatFound = false;
            while (stream.Position + 8 <= stream.Length)
            {
                string id = Encoding.ASCII.GetString(reader.ReadBytes(4));
                uint size = reader.ReadUInt32();
                // The start of the next chunk is fixed before any field is read, so a chunk read
                // short or long does not shift the walk. An odd size is followed by one pad byte:
                // size 7 moves 8 bytes on.
                long next = stream.Position + size + (size & 1);

                if (id == "fmt ")
                {
                    if (size < 16)
                        return Result.CorruptedFile;
                    m_formatTag = reader.ReadUInt16();
                    m_channels = reader.ReadUInt16();
                    m_sampleRate = reader.ReadUInt32();
                    reader.ReadUInt32(); // bytes per second
                    reader.ReadUInt16(); // block align
                    m_bitDepth = reader.ReadUInt16();
                    if (m_formatTag == WAVE_FORMAT_EXTENSIBLE && size >= 40)
                    {
                        reader.ReadUInt16(); // extension size
                        reader.ReadUInt16(); // valid bits
                        reader.ReadUInt32(); // channel mask
                        // For an extensible file the format tag is replaced by the sub-format's
                        // leading value, so the support check and IsFloatingPoint treat the file
                        // as plain PCM or float. An extensible header under 40 bytes keeps 0xFFFE
                        // and is rejected as unsupported.
                        m_formatTag = reader.ReadUInt16(); // first bytes of the sub-format GUID
                    }
                    formatFound = true;
                }
                else if (id == "data")
                {
                    m_dataOffset = stream.Position;
                    // A data chunk that claims more bytes than the file holds is cut to what
                    // remains, so a truncated file still reads.
                    m_dataSize = (uint)Math.Min(size, stream.Length - stream.Position);
                }
                else if (id == "cue ")
                {
                    uint count = reader.ReadUInt32();
                    for (uint i = 0; i < count; i++)
                    {
                        // Each cue point takes 24 bytes; only the last field, the sample offset,
                        // is kept.
                        reader.ReadBytes(20); // ID, position, data chunk ID, chunk start, block start
                        m_cuePoints.Add(reader.ReadUInt32());
                    }
                }
                else if (id == "smpl")
                {
                    // Skips the fixed fields ahead of the loop count. Each loop that follows takes
                    // 24 bytes.
                    reader.ReadBytes(28);
                    uint count = reader.ReadUInt32();
                    reader.ReadUInt32(); // sampler data
                    for (uint i = 0; i < count; i++)
                    {
                        Loop loop = new Loop();
                        loop.CuePointID = reader.ReadUInt32();
                        loop.Type = reader.ReadUInt32();
                        loop.Start = reader.ReadUInt32();
                        loop.End = reader.ReadUInt32();
                        loop.Fraction = reader.ReadUInt32();
                        loop.PlayCount = reader.ReadUInt32();
                        m_loops.Add(loop);
                    }
                }

                // A chunk running past the end of the file ends the walk; what was found so far is
                // kept.
                if (next > stream.Length)
                    break;
                stream.Position = next;
            }

            if (!formatFound || m_dataOffset < 0)
                return Result.CorruptedFile;
            if (m_channels == 0)
                return Result.CorruptedFile;

            bool supported;
            if (m_formatTag == WAVE_FORMAT_PCM)
                supported = m_bitDepth == 8 || m_bitDepth == 16 || m_bitDepth == 24 || m_bitDepth == 32;
            else if (m_formatTag == WAVE_FORMAT_IEEE_FLOAT)
                supported = m_bitDepth == 32 || m_bitDepth == 64;
            else
                supported = false;
            if (!supported)
                return Result.UnsupportedReadingFormat;

            // A trailing partial frame is dropped: 1001 bytes of 16-bit stereo give 1001 / 4 = 250
            // frames. The divisor cannot be zero, since the channels and the bit depth were
            // checked above.
            m_frames = m_dataSize / (uint)(m_channels * (m_bitDepth / 8));
            return Result.Success;
        }

        /// <summary>
        /// Reads the samples into Data (reading the header first if that wasn't done).
        /// </summary>
        public Result ReadData()
        {
            // m_dataOffset stays -1 until a header read succeeds.
            if (m_dataOffset < 0)
            {
                Result header = ReadHeader();
                if (header != Result.Success)
                    return header;
            }

            byte[] bytes;
            try
            {
                using (FileStream stream = new FileStream(m_fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    int bytesPerSample = m_bitDepth / 8;
                    int count = (int)(m_frames * m_channels * bytesPerSample);
                    bytes = new byte[count];
                    stream.Position = m_dataOffset;
                    int read = 0;
                    // Read may return fewer bytes than asked, hence the loop. A zero return means
                    // the file is shorter than the header says.
                    while (read < count)
                    {
                        int n = stream.Read(bytes, read, count - read);
                        if (n <= 0)
                            return SetResult(Result.CorruptedFile);
                        read += n;
                    }
                }
            }
            catch
            {
                return SetResult(Result.CannotOpenFile);
            }

            long samples = (long)m_frames * m_channels;
            m_data = new float[samples];
            for (long i = 0; i < samples; i++)
            {
                long p = i * (m_bitDepth / 8);
                float value;
                if (m_formatTag == WAVE_FORMAT_IEEE_FLOAT)
                {
                    // 64-bit samples are narrowed to float.
                    value = (m_bitDepth == 32) ? BitConverter.ToSingle(bytes, (int)p) : (float)BitConverter.ToDouble(bytes, (int)p);
                }
                else
                {
                    switch (m_bitDepth)
                    {
                        case 8:
                            // 8-bit PCM is unsigned, with 128 as silence: byte 0 gives -1, 128
                            // gives 0 and 255 gives 127/128.
                            value = (bytes[p] - 128) / 128f;
                            break;
                        case 16:
                            value = BitConverter.ToInt16(bytes, (int)p) / 32768f;
                            break;
                        case 24:
                            // The three bytes go into the top of an int, and the arithmetic shift
                            // right by 8 carries the sign down. Bytes 00 00 80 give 0x80000000 >>
                            // 8 = -8388608, which maps to -1.
                            value = ((bytes[p + 2] << 24 | bytes[p + 1] << 16 | bytes[p] << 8) >> 8) / 8388608f;
                            break;
                        default:
                            // Divided in double, so the full 32-bit range maps to -1..1 without
                            // rounding the integer to float first.
                            value = (float)(BitConverter.ToInt32(bytes, (int)p) / 2147483648.0);
                            break;
                    }
                }
                m_data[i] = value;
            }

            return SetResult(Result.Success);
        }

        public Result ReadAll()
        {
            Result result = ReadHeader();
            if (result != Result.Success)
                return result;
            return ReadData();
        }

        /// <summary>
        /// Writes Data to path as PCM of 8, 16 or 24 bits, or as 32-bit floating point.
        /// </summary>
        public Result Write(string path, ushort bitDepth)
        {
            // Set first so the error texts name the target path.
            m_fileName = path;
            if (m_data == null || m_channels == 0)
                return SetResult(Result.NoData);
            if (bitDepth != 8 && bitDepth != 16 && bitDepth != 24 && bitDepth != 32)
            {
                // Kept so GetLastResultText can name the rejected depth.
                m_bitDepth = bitDepth;
                return SetResult(Result.UnsupportedWritingFormat);
            }

            bool isFloat = bitDepth == 32;
            ushort formatTag = isFloat ? WAVE_FORMAT_IEEE_FLOAT : WAVE_FORMAT_PCM;
            int bytesPerSample = bitDepth / 8;
            // A trailing partial frame of Data is not written.
            uint frames = (uint)(m_data.Length / m_channels);
            uint dataSize = (uint)(frames * m_channels * bytesPerSample);
            uint fmtSize = isFloat ? 18u : 16u;
            // The size counts 4 bytes of "WAVE", the fmt chunk with its 8-byte header, the 12-byte
            // fact chunk for float, the data header and the pad byte. For 100 frames of 16-bit
            // stereo, dataSize is 400 and riffSize is 4 + 24 + 8 + 400 = 436. As 32-bit float the
            // values are 800 and 4 + 26 + 12 + 8 + 800 = 850.
            uint riffSize = 4 + (8 + fmtSize) + (isFloat ? 12u : 0u) + 8 + dataSize + (dataSize & 1);

            try
            {
                using (BinaryWriter writer = new BinaryWriter(new FileStream(path, FileMode.Create, FileAccess.Write)))
                {
                    writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                    writer.Write(riffSize);
                    writer.Write(Encoding.ASCII.GetBytes("WAVE"));

                    writer.Write(Encoding.ASCII.GetBytes("fmt "));
                    writer.Write(fmtSize);
                    writer.Write(formatTag);
                    writer.Write(m_channels);
                    writer.Write(m_sampleRate);
                    writer.Write((uint)(m_sampleRate * m_channels * bytesPerSample));
                    writer.Write((ushort)(m_channels * bytesPerSample));
                    writer.Write(bitDepth);
                    if (isFloat)
                    {
                        writer.Write((ushort)0);
                        writer.Write(Encoding.ASCII.GetBytes("fact"));
                        writer.Write(4u);
                        writer.Write(frames);
                    }

                    writer.Write(Encoding.ASCII.GetBytes("data"));
                    writer.Write(dataSize);
                    long samples = (long)frames * m_channels;
                    byte[] buffer = new byte[samples * bytesPerSample];
                    for (long i = 0; i < samples; i++)
                    {
                        float value = m_data[i];
                        long p = i * bytesPerSample;
                        if (isFloat)
                        {
                            byte[] b = BitConverter.GetBytes(value);
                            Buffer.BlockCopy(b, 0, buffer, (int)p, 4);
                            continue;
                        }
                        // Integer formats clamp to -1..1. Float samples are written as they are,
                        // including values above 1.
                        value = Math.Max(-1f, Math.Min(1f, value));
                        switch (bitDepth)
                        {
                            case 8:
                                // Scaling by 128 would turn +1 into 128, one past the top, so the
                                // positive side is capped: -1 writes 0, 0 writes 128 and +1 writes
                                // 255.
                                buffer[p] = (byte)(Math.Min(127, (int)Math.Round(value * 128f)) + 128);
                                break;
                            case 16:
                                // The same cap as 8-bit: +1 gives 32767 and -1 gives -32768. Bytes
                                // are stored low first.
                                short s = (short)Math.Min(32767, (int)Math.Round(value * 32768f));
                                buffer[p] = (byte)s;
                                buffer[p + 1] = (byte)(s >> 8);
                                break;
                            default:
                                int v = Math.Min(8388607, (int)Math.Round(value * 8388608.0));
                                buffer[p] = (byte)v;
                                buffer[p + 1] = (byte)(v >> 8);
                                buffer[p + 2] = (byte)(v >> 16);
                                break;
                        }
                    }
                    writer.Write(buffer);
                    // The size is odd only for 8 or 24-bit with an odd sample count. The pad byte
                    // is counted in riffSize but not in dataSize.
                    if ((dataSize & 1) != 0)
                        writer.Write((byte)0);
                }
            }
            catch
            {
                return SetResult(Result.CannotWriteFile);
            }

            // Set only after a full write, so a failed write keeps the previous format and frame
            // count.
            m_bitDepth = bitDepth;
            m_formatTag = formatTag;
            m_frames = frames;
            return SetResult(Result.Success);
        }

        private Result SetResult(Result result)
        {
            m_lastResult = result;
            return result;
        }
    }
}
