/*
 * Labels a span between two unsigned offsets and carries a value of any type with it, and nothing
 * checks that StartOffset is not after EndOffset.
 */
namespace GameSynth.DSP
{
    public class Segment<T>
    {
        private string m_label;

        private uint m_startOffset;
        private uint m_endOffset;

        private T m_data; // generic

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

        /// <summary>
        /// Stores the arguments as given. When T is a reference type, the field holds a reference
        /// to the caller's object rather than a copy of it.
        /// </summary>
        public Segment(string label, uint startOffset, uint endOffset, T data)
        {
            m_label = label;
            m_startOffset = startOffset;
            m_endOffset = endOffset;
            m_data = data;
        }
    }
}
