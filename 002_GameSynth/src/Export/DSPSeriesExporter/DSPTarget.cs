/*
 * Describes one GameSynth parameter driven by a DSPParameter: its name, type, min/max range,
 * response curve and, for enum-style use, a list of values. Map reshapes a normalised value
 * through the selected curve. Read and Write store the target as a Target element whose children
 * depend on the type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GameSynth.Export.DSPSeriesExporter
{
    public class DSPTarget
    {
        public enum TargetType
        {
            Float,
            Enum,
            Boolean
        }

        public enum TargetMapping
        {
            Linear,
            Slow,
            Fast,
            SCurve
        }

        string m_name = "";
        float m_min;
        float m_max = 1;
        TargetMapping m_mapping;
        TargetType m_type;
        List<string> m_enumValues = new List<string>();
        string m_valueInPatch = "";

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public float Min
        {
            get { return m_min; }
            set { m_min = value; }
        }
        public float Max
        {
            get { return m_max; }
            set { m_max = value; }
        }

        public TargetMapping Mapping
        {
            get { return m_mapping; }
            set { m_mapping = value; }
        }

        public TargetType Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public List<string> EnumValues
        {
            get { return m_enumValues; }
            set { m_enumValues = value; }
        }

        public string ValueInPatch
        {
            get { return m_valueInPatch; }
            set { m_valueInPatch = value; }
        }

        public DSPTarget() { }

        /// <summary>
        /// Starts as a linear 0-to-1 target with no enum values, and m_type keeps its default,
        /// Float.
        /// </summary>
        public DSPTarget(string name)
        {
            m_name = name;
            m_min = 0;
            m_max = 1;
            m_mapping = TargetMapping.Linear;
            m_enumValues = new List<string>();
            m_valueInPatch = "";
        }

        public float Map(float value)
        {
            return Map(value, m_mapping);
        }


        /// <summary>
        /// Bends a value through one of four curves. All of them map 0 to 0 and 1 to 1, so inputs
        /// in 0..1 stay in 0..1. At 0.5, Slow gives 0.125, Fast gives 0.875, and SCurve and Linear
        /// both give 0.5; at 0.25, SCurve gives about 0.146. Mapping values outside the four cases
        /// return the input unchanged.
        /// </summary>
        public static float Map(float value, TargetMapping mapping)
        {
            switch (mapping)
            {
                case TargetMapping.Slow:
                    {
                        value = (float)Math.Pow(value, 3);
                    }
                    break;
                case TargetMapping.Fast:
                    {
                        value = 1 - (float)Math.Pow(1 - value, 3);
                    }
                    break;
                case TargetMapping.SCurve:
                    {
                        // Half a sine period shifted down by pi/2 runs from -1 at 0 to 1 at 1. The
                        // 0.5 scale and offset bring that to 0..1, with a slope that is flattest
                        // at both ends.
                        value = 0.5f + 0.5f * (float)Math.Sin(Math.PI * value - Math.PI / 2);
                    }
                    break;
                case TargetMapping.Linear:
                    break;
            }

            return value;
        }

        /// <summary>
        /// Reads the children matching the stored type. Float targets get min, max, mapping and
        /// optional enumValues, while Enum and Boolean targets get mapping and enumValues and keep
        /// their current min and max. A type name that does not parse throws from Enum.Parse.
        /// </summary>
        public void Read(System.Xml.XmlNode targetNode)
        {
            m_name = targetNode.Attributes["name"].Value;
            m_type = (TargetType)Enum.Parse(typeof(TargetType), targetNode.Attributes["type"].Value);
            if (m_type == TargetType.Float)
            {
                m_min = Convert.ToSingle(XmlUtils.GetValue(targetNode, "min"), System.Globalization.CultureInfo.InvariantCulture);
                m_max = Convert.ToSingle(XmlUtils.GetValue(targetNode, "max"), System.Globalization.CultureInfo.InvariantCulture);
                m_mapping = (TargetMapping)Enum.Parse(typeof(TargetMapping), XmlUtils.GetValue(targetNode, "mapping"));
                // enumValues is optional for Float targets: if reading it throws, the list is
                // reset to empty instead of failing the whole read.
                try
                {
                    XmlUtils.GetValue(targetNode, "enumValues");
                    m_enumValues = new List<string>(XmlUtils.GetValue(targetNode, "enumValues").Split(','));
                }
                catch
                {
                    m_enumValues = new List<string>();
                }
            }
            else if (m_type == TargetType.Enum || m_type == TargetType.Boolean)
            {
                m_mapping = (TargetMapping)Enum.Parse(typeof(TargetMapping), XmlUtils.GetValue(targetNode, "mapping"));
                m_enumValues = new List<string>(XmlUtils.GetValue(targetNode, "enumValues").Split(','));
            }
        }


        /// <summary>
        /// Writes the same children Read expects for each type, inside a Target element that it
        /// opens and closes. The children go through XmlUtils, which DSPPatch.Write points at this
        /// writer.
        /// </summary>
        public void Write(ref System.Xml.XmlTextWriter writer)
        {
            writer.WriteStartElement("Target");
            writer.WriteAttributeString("name", m_name);
            writer.WriteAttributeString("type", m_type.ToString());
            if (m_type == TargetType.Float)
            {
                XmlUtils.WriteElement("min", m_min.ToString(System.Globalization.CultureInfo.InvariantCulture));
                XmlUtils.WriteElement("max", m_max.ToString(System.Globalization.CultureInfo.InvariantCulture));
                XmlUtils.WriteElement("mapping", m_mapping.ToString());
                XmlUtils.WriteElement("enumValues", String.Join(",", m_enumValues));
            }
            else if (m_type == TargetType.Enum || m_type == TargetType.Boolean)
            {
                XmlUtils.WriteElement("enumValues", String.Join(",", m_enumValues));
                XmlUtils.WriteElement("mapping", m_mapping.ToString());
            }
            writer.WriteEndElement();
        }
    }
}
