using System.Collections.Generic;

namespace GameSynth.Export
{
    /// <summary>
    /// Binary context for export of objects to binary packages.
    /// </summary>
    public class BinaryContext
    {
        // Default platform is 32bit aligned big endian
        // (PS3, XBox360)
        private uint m_alignment = 4;
        /// <summary>
        /// These defaults match the parameterless constructor: 4-byte alignment and big-endian.
        /// </summary>
        private Endianness m_endianness = Endianness.BigEndian;
        /// <summary>
        /// Neither constructor sets this, so it stays "unknown" until PlatformName is assigned.
        /// </summary>
        private string m_platform = "unknown";

        /// <summary>
        /// Constructs the default binary context for the PS3.
        /// </summary>
        public BinaryContext() 
        {
            m_alignment = 4;
            m_endianness = Endianness.BigEndian;
            // External assets start as null rather than an empty list, so callers check for null
            // before iterating.
            m_externalAssets = null;
        }

        /// <summary>
        /// Constructs a binary context with a specified alignment and endianness.
        /// </summary>
        /// <param name="alignment">Alignment for binary blocks</param>
        /// <param name="endianness">Little-Endian if LSB goes first, otherwise Big-Endian.</param>
        public BinaryContext(uint alignment, Endianness endianness)
        {
            // Alignment and endianness are stored exactly as given.
            m_alignment = alignment;
            m_endianness = endianness;
            m_externalAssets = null;
        }

        /// <summary>
        /// The alignment used for the platform.
        /// </summary>
        public uint Alignment { 
            get { return m_alignment; } 
            set { m_alignment = value; } 
        }
        
        /// <summary>
        /// The endianness used on the platform.
        /// </summary>
        public Endianness Endianness {
            get { return m_endianness; } 
            set { m_endianness = value;} 
        }

        private List<string> m_externalAssets = null;

        /// <summary>
        /// External assets to load.
        /// </summary>
        public List<string> ExternalAssets 
        { 
            set 
            { 
                m_externalAssets = value; 
            } 

            get 
            { 
                return m_externalAssets; 
            } 
        }

        public string PlatformName
        {
            get
            {
                return m_platform;
            }
            set
            {
                m_platform = value;
            }
        }

        /// <summary>
        /// Returns the bytes needed to reach the next multiple of Alignment. With alignment 4, size
        /// 10 gives 2 and size 12 gives 0. Alignment must not be zero, because it is used as a
        /// divisor.
        /// </summary>
        public uint GetPaddingSize(uint size)
        {
            if (size % m_alignment == 0)
                return 0;
            return m_alignment - size % m_alignment;
        }
    }
}
