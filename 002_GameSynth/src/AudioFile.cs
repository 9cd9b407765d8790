/*
 * Holds one audio clip in memory as a flat float sample array, together with the values that
 * describe it: channel count, frame count, sample rate, bit depth, source file name, measured
 * loudness and a list of named text or binary metadata entries. The class only stores these
 * values. Nothing here checks that the length of Data matches Frames times Channels, so callers
 * must keep the two consistent.
 */
namespace GameSynth
{
    public class AudioFile
    {
        /// <summary>
        /// Interleaved samples stored frame after frame, so the sample for channel k of frame f is
        /// at index Channels * f + k, which is how Playback reads it.
        /// </summary>
        private float[] m_data;
        private uint m_channels;
        private BitDepthType m_bitDepth;
        private uint m_frames;
        private uint m_sampleRate;
        private string m_fileName = "";
        private System.Collections.Generic.List<Metadata> m_metadata = new System.Collections.Generic.List<Metadata>();
        /// <summary>
        /// Negative infinity stands for a loudness that has not been measured yet.
        /// </summary>
        private float m_lufs = float.NegativeInfinity; //loudness units relative to full scale. EBU R128

        #region Metadata class
        public class Metadata
        {
            public enum UpdateMode { Set, Clear };
            public UpdateMode Mode;

            public string Name = "";
        }

        public sealed class MetadataText : Metadata
        {
            public string Text = "";
        }

        public sealed class MetadataBinary : Metadata
        {
            public byte[] Data;
        }
        #endregion

        #region Constructor
        public AudioFile()
        {
        }
        #endregion

        #region Properties
        public string FileName
        {
            get { return m_fileName; }
            set { m_fileName = value; }
        }

        public float[] Data
        {
            get { return m_data; }
            set { m_data = value; }
        }

        public BitDepthType BitDepth
        {
            get { return m_bitDepth; }
            set { m_bitDepth = value; }
        }
        public uint Channels
        {
            get { return m_channels; }
            set { m_channels = value; }
        }
        public uint Frames
        {
            get { return m_frames; }
            set { m_frames = value; }
        }
        public uint Samples
        {
            // Computed on each read and never stored, so it follows later changes to Frames or
            // Channels. For example, 1000 frames of stereo give 2000 samples. The product is uint
            // and wraps in the default unchecked context.
            get { return m_frames * m_channels; }
        }
        public uint SampleRate
        {
            get { return m_sampleRate; }
            set { m_sampleRate = value; }
        }
        public float LUFS
        {
            get { return m_lufs; }
            set { m_lufs = value; }
        }
        public System.Collections.Generic.List<Metadata> MetaData
        {
            get { return m_metadata; }
            set { m_metadata = value; }
        }
        #endregion
    }
}
