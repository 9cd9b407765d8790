/*
 * Maps one input from a device to a meta-parameter. Map clamps the raw value to 0..1, optionally
 * flips it, and shapes it with one of four curves. It then applies a linear scale and offset.
 * Settings round-trip through XML attributes, with numbers in the invariant culture and the curve
 * stored by its enum name.
 */
using System;
using System.Xml;
using System.Globalization;

namespace GameSynth.Data
{
    /// <summary>
    /// Information used to map a device input (i.e. keyboard, mouse, etc) to a GameSynth Meta Parameter.
    /// </summary>
    public class InputControl
    {
        public enum MappingCurve
        {
            Linear,
            Exponential,
            Logarithmic,
            HalfSine
        }

        public string DeviceName
        {
            get { return m_deviceName; }
            set { m_deviceName = value; }
        }
        public string InputName
        {
            get { return m_inputName; }
            set { m_inputName = value; }
        }
        public float Scale
        {
            get { return m_scale; }
            set { m_scale = value; }
        }
        public float Offset
        {
            get { return m_offset; }
            set { m_offset = value; }
        }
        public MappingCurve Curve
        {
            get { return m_curve; }
            set { m_curve = value; }
        }
        public bool Reversed
        {
            get { return m_bReversed; }
            set { m_bReversed = value; }
        }
        public string MetaParameterName
        {
            get { return m_metaParameterName; }
            set { m_metaParameterName = value; }
        }

        public InputControl()
        {

        }
        /// <summary>
        /// Sets every mapping setting explicitly.
        /// </summary>
        public InputControl(string deviceName, string inputName, float scale, float offset, MappingCurve curve, bool bReversed, string metaParameterName)
        {
            m_deviceName = deviceName;
            m_inputName = inputName;
            m_metaParameterName = metaParameterName;
            m_scale = scale;
            m_offset = offset;
            m_curve = curve;
            m_bReversed = bReversed;
        }
        /// <summary>
        /// Uses an identity mapping: scale 1, offset 0, linear curve, not reversed.
        /// </summary>
        public InputControl(string deviceName, string inputName, string metaParameterName)
        {
            m_deviceName = deviceName;
            m_inputName = inputName;
            m_metaParameterName = metaParameterName;
            m_scale = 1.0f;
            m_offset = 0.0f;
            m_curve = MappingCurve.Linear;
            m_bReversed = false;
        }

        /// <summary>
        /// Maps an input value in 0..1 to a meta-parameter value: reversed if asked, shaped by
        /// the curve, then scaled and offset.
        /// </summary>
        public float Map(float inputValue)
        {
            // Out-of-range input is clamped, so 1.4 maps like 1 and -0.2 maps like 0.
            float x = Math.Max(0f, Math.Min(inputValue, 1f));
            if (m_bReversed)
            {
                x = 1f - x;
            }
            // Linear has no case and leaves x unchanged. Example: input 0.25, Exponential, scale
            // 2, offset 1 gives 0.0625 × 2 + 1 = 1.125, and with Reversed the input becomes 0.75
            // first.
            switch (m_curve)
            {
                case MappingCurve.Exponential:
                    x = x * x;
                    break;
                case MappingCurve.Logarithmic:
                    x = (float)Math.Sqrt(x);
                    break;
                case MappingCurve.HalfSine:
                    // Gives an S-shape through (0,0), (0.5,0.5) and (1,1), flat at both ends.
                    x = 0.5f - 0.5f * (float)Math.Cos(Math.PI * x);
                    break;
            }
            return x * m_scale + m_offset;
        }

        public void Write(ref System.Xml.XmlTextWriter writer)
        {
            writer.WriteStartElement("InputControl");
            writer.WriteAttributeString("Device", m_deviceName);
            writer.WriteAttributeString("Input", m_inputName);
            writer.WriteAttributeString("MetaParameter", m_metaParameterName);
            writer.WriteAttributeString("Scale", m_scale.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Offset", m_offset.ToString(CultureInfo.InvariantCulture));

            writer.WriteAttributeString("Reversed", m_bReversed.ToString());
            // Stored by name, e.g. "HalfSine", which Read parses back with Enum.Parse.
            writer.WriteAttributeString("Curve", m_curve.ToString());
            writer.WriteEndElement();
        }
        /// <summary>
        /// All seven attributes must be present. The indexer returns null for a missing one, so
        /// reading its Value throws.
        /// </summary>
        public void Read(System.Xml.XmlNode node)
        {
            m_deviceName = node.Attributes["Device"].Value;
            m_inputName = node.Attributes["Input"].Value;
            m_metaParameterName = node.Attributes["MetaParameter"].Value;
            m_scale = Convert.ToSingle(node.Attributes["Scale"].Value, CultureInfo.InvariantCulture);
            m_offset = Convert.ToSingle(node.Attributes["Offset"].Value, CultureInfo.InvariantCulture);
            m_bReversed = Convert.ToBoolean(node.Attributes["Reversed"].Value);
            m_curve = (MappingCurve)Enum.Parse(typeof(MappingCurve), node.Attributes["Curve"].Value);
        }

        private string m_deviceName = "";
        private string m_inputName = "";
        private float m_scale = 1.0f;
        private float m_offset = 0.0f;
        /// <summary>
        /// Defaults to Linear, the first enum value, when the parameterless constructor is used.
        /// </summary>
        private MappingCurve m_curve;
        private bool m_bReversed = false;
        private string m_metaParameterName = "";
    }
}
