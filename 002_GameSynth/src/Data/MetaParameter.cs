using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using GameSynth.DSP;
using GameSynth.Export;

namespace GameSynth.Data
{
    /// <summary>
    /// Exposed parameter of the Core part of an AudioUnit.
    /// These parameters are visible in the AudioUnit-Editor, and can be altered
    /// by the Game-Engine using the appropriate API
    /// </summary>
    public class MetaParameter
    {
        private string                      m_name = null;       // The name of the parameter, as exposed in the editor
        private float                       m_value = 0f;        // The value of the parameter, as exposed in the editor
        private List<ParameterVariation>    m_variations;        // The different variations this parameter can have
        /// <summary>
        /// Starts true, so a new parameter counts as changed until ResetValue or HasValueChanged
        /// clears it.
        /// </summary>
        private bool                        m_bValueChanged = true; // Has the Value for this parameter changed?
        private int                         m_colorIndex = -1;      // The color index stored in the database this param represents

        /// <summary>
        /// The name of the parameter, as exposed in the editor
        /// </summary>
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// The value of the parameter, as exposed in the editor
        /// </summary>
        public float Value
        {
            // Set an helper field so we know if the value has change since we got
            // it the last time (optimizations)
            set { m_bValueChanged = (m_value != value); m_value = value; }
            get { return m_value; }
        }

        /// <summary>
        /// Has the Value for this parameter changed?
        /// </summary>
        public Boolean HasValueChanged
        {
            // Lets a consumer clear the flag once it has picked up the new value.
            set { m_bValueChanged = value; }
            get { return m_bValueChanged; }
        }
        
        /// <summary>
        /// The different variations this parameter can have
        /// </summary>
        public List<ParameterVariation> Variations
        {
            get { return m_variations; }
            set { m_variations = value; }
        }

        /// <summary>
        /// The color index stored in the database this param represents
        /// </summary>
        public int ColorIndex
        {
            get { return m_colorIndex; }
            set { m_colorIndex = value; }
        }

        /// <summary>
        /// Resets the value of the parameter without marking it as changed
        /// </summary>
        /// <param name="initValue">The value the parameter should reset it</param>
        public void ResetValue(float initValue)
        {
            m_value = initValue;
            // Clearing the flag means a reset is not reported as an edit, unlike assigning through
            // Value.
            m_bValueChanged = false;
        }

        /// <summary>
        /// Writes binary data to the supplied stream: the value, the number of variations,
        /// followed by the binary data of each variation.
        /// </summary>
        /// <param name="writer">The endian-aware stream to write to</param>
        /// <param name="context">The binary-context used to convert offsets into pointers, and determine padding</param>
        public void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            // This order (value, count, then variations) must match the 8 leading bytes counted in
            // CalculateBinarySize, whose padding is written after the variations.
            long end = writer.BaseStream.Position + CalculateBinarySize(ref context);
            writer.Write(m_value);                // float
            writer.Write((uint)(m_variations.Count));         // uint
            foreach (var variation in m_variations)
                variation.WriteBinary(ref writer, ref context);
            while (writer.BaseStream.Position < end)
                writer.Write((byte)0);
        }

        /// <summary>
        /// Returns the size in bytes used for the binary-representation in memory
        /// of the current object, counted from the point of the stream this function
        /// was called at. Used to calculate offsets and pointers during export.
        /// </summary>
        /// <returns></returns>
        public UInt32 CalculateBinarySize(ref BinaryContext context)
        {
            // Four bytes for the float plus four for the count. For example, two variations of 20
            // bytes each give 8 + 40 = 48 before padding.
            UInt32 size = 8; // float + uint
            foreach (var variation in m_variations)
                size += variation.CalculateBinarySize(ref context);
            // Padding is added once, after the variations, so the next item starts where the
            // context wants it.
            size += context.GetPaddingSize(size);
            return size;
        }

        /// <summary>
        /// Writes XML to the supplied XmlTextWriter. The XML can be read back into
        /// the parameter using the Read() function of the same object.
        /// </summary>
        /// <param name="writer">The XML writer to write the nodes to</param>
        public void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("MetaParameter");
                XmlUtils.WriteElement("Name", m_name);
                // The invariant culture keeps the decimal separator fixed, so Read parses it the
                // same way on any locale.
                XmlUtils.WriteElement("Value", m_value.ToString(CultureInfo.InvariantCulture));
                writer.WriteStartElement("Variations");
                    foreach (var variation in m_variations)
                        variation.Write(ref writer);
                writer.WriteEndElement();
                XmlUtils.WriteElement("ColorIndex", m_colorIndex.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads in a parameter that as previously been written with the
        /// Write() function of the same object. Simply pass the supplied node from that function
        /// to the supplied node-param of this function.
        /// </summary>
        /// <param name="parentNode">A node previously written by the Write() function</param>
        public void Read(XmlNode parentNode)
        {
            m_name = XmlUtils.GetValue(parentNode, "Name");
            // Parsed with the invariant culture to mirror Write. A missing or malformed value
            // throws.
            m_value = Convert.ToSingle(XmlUtils.GetValue(parentNode, "Value"), CultureInfo.InvariantCulture);
            // Read replaces any variations already held rather than appending to them.
            m_variations = new List<ParameterVariation>();

            // Requires a Variations element. Each child node becomes one variation, in document
            // order.
            foreach(XmlNode node in parentNode.SelectSingleNode("Variations").ChildNodes)
            {
                ParameterVariation param = new ParameterVariation();
                param.Read(node);
                m_variations.Add(param);
            }

            // Backward compatibility
            if (parentNode.SelectSingleNode("ColorIndex") != null)
                m_colorIndex = int.Parse(XmlUtils.GetValue(parentNode, "ColorIndex"));
            else
                m_colorIndex = -1; // Untouched param

            // Indices of 16 or more fall back to -1, the untouched state. Other negative values
            // are kept as read.
            if (m_colorIndex >= 16)
                m_colorIndex = -1;
        }
    }
}
