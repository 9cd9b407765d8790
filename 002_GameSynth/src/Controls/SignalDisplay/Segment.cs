/*
 * Describes a labeled span between a start offset and an end offset, carrying a payload of any
 * type T. SignalDisplayParameters uses it with object payloads for regions and selections and with
 * float payloads for markers.
 */
namespace GameSynth.Controls.SignalDisplay
{
    /// <summary>
    /// Segment class
    /// </summary>
    public class Segment<T>
    {
        #region Constructors
        /// <summary>
        /// Stores the arguments as given; nothing checks that startOffset is at most endOffset, so
        /// a reversed span is kept as it is.
        /// </summary>
        public Segment(string label, uint startOffset, uint endOffset, T data)
        {
            m_label = label;
            m_startOffset = startOffset;
            m_endOffset = endOffset;
            m_data = data;
        }
        #endregion

        #region Properties
        public string Label
        {
            get { return m_label; }
            set { m_label = value; }
        }

        public uint StartOffset
        {
            get { return m_startOffset; }
            set { m_startOffset = value; }
        }

        public uint EndOffset
        {
            get { return m_endOffset; }
            set { m_endOffset = value; }
        }

        public T Data
        {
            get { return m_data; }
            set { m_data = value; }
        }
        #endregion

        #region Members
        private string m_label;
        private uint m_startOffset;
        private uint m_endOffset;
        private T m_data;
        #endregion
    }
}
