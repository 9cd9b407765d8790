/*
 * Describes one user-facing DSP control: its names, numeric or enum type, range, step count,
 * default and the DSPTarget entries it drives. Read and Write convert it to and from XML, storing
 * enum choices as comma-joined lists and numeric settings as invariant-culture text. Value, Range,
 * ClickZones and ThumbState hold per-session state that this class never writes; Read only seeds
 * Value from Default.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing.Drawing2D;

namespace GameSynth.Export.DSPSeriesExporter
{
    public class DSPParameter
    {
        #region variables

        string m_name = "";
        string m_nameJP = "";
        /// <summary>
        /// The parameterless constructor keeps these initializers: an Integer control from 0 to 100
        /// in 10 steps, with empty string and target lists.
        /// </summary>
        DSPParameterType m_type = DSPParameterType.Integer;
        string m_unit = "";
        float m_min;
        float m_max = 100;
        UInt32 m_steps = 10;

        List<string> m_strings = new List<string>();
        List<string> m_stringsJP = new List<string>();

        /// <summary>
        /// For Enum parameters this is an index into m_strings, and ValidateData in DSPPatch
        /// requires 0 &lt;= default &lt; Strings.Count.
        /// </summary>
        float m_default;

        List <DSPTarget> m_targets = new List<DSPTarget>();
        #endregion

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string NameJP
        {
            get { return m_nameJP; }
            set { m_nameJP = value; }
        }

        public DSPParameterType Type
        {
            get { return m_type; }
            set { m_type = value; }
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

        public UInt32 Steps
        {
            get { return m_steps; }
            set { m_steps = value; }
        }

        public string Unit
        {
            get { return m_unit; }
            set { m_unit = value; }
        }

        public float Default
        {
            get { return m_default; }
            set { m_default = value; }
        }

        public List<string> Strings
        {
            get { return m_strings; }
            set { m_strings = value; }
        }

        public List<string> StringsJP
        {
            get { return m_stringsJP; }
            set { m_stringsJP = value; }
        }

        public List<DSPTarget> Targets
        {
            get { return m_targets; }
            set { m_targets = value; }
        }

        #region Non serialized data
        /// <summary>
        /// These are not part of Write or Read. DSPPatch.Save and Load store Value and Range per
        /// saved sound, and DSPPatch.Reset returns them to Default and 0.
        /// </summary>
        float m_value;
        float m_range;

        List<GraphicsPath> m_clickZones = new List<GraphicsPath>();

        SliderThumbState m_thumbState;

        public float Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        public float Range
        {
            get { return m_range; }
            set { m_range = value; }
        }

        public List<GraphicsPath> ClickZones
        {
            get { return m_clickZones; }
            set { m_clickZones = value; }
        }

        public SliderThumbState ThumbState
        {
            get { return m_thumbState; }
            set { m_thumbState = value; }
        }

        #endregion


        public DSPParameter() { }

        /// <summary>
        /// Fills in a usable placeholder with a Default equal to Min, which is 0. It also adds two
        /// dummy enum strings, which meet ValidateData's two-value minimum if the type is later
        /// switched to Enum.
        /// </summary>
        public DSPParameter(string name)
        {
            m_name = name;
            m_type = DSPParameterType.Integer;
            m_unit = "";
            m_min = 0;
            m_max = 100;
            m_steps = 10;
            m_strings = new List<string>() { "dummy1","dummy2"};
            m_default = m_min;
        }

        /// <summary>
        /// Only the fields of the stored type are read. An Enum node sets the string lists and
        /// leaves min, max, steps and unit as they were, while other types do the reverse. Targets
        /// are appended to the current list, so reading into a used instance keeps its old targets.
        /// </summary>
        public void Read(System.Xml.XmlNode dspParamNode)
        {
            m_name = dspParamNode.Attributes["name"].Value;
            m_nameJP = dspParamNode.Attributes["nameJP"].Value;
            m_type = (DSPParameterType)Enum.Parse(typeof(DSPParameterType), dspParamNode.Attributes["type"].Value);
            if (m_type == DSPParameterType.Enum)
            {
                // The text is split on every comma, so an entry cannot itself contain a comma. An
                // empty value gives a one-item list holding an empty string.
                m_strings = new List<string>(XmlUtils.GetValue(dspParamNode, "strings").Split(','));
                m_stringsJP = new List<string>(XmlUtils.GetValue(dspParamNode, "stringsJP").Split(','));
            }
            else
            {
                m_steps = Convert.ToUInt32(XmlUtils.GetValue(dspParamNode, "steps"), System.Globalization.CultureInfo.InvariantCulture);
                m_min = Convert.ToSingle(XmlUtils.GetValue(dspParamNode, "min"), System.Globalization.CultureInfo.InvariantCulture);
                m_max = Convert.ToSingle(XmlUtils.GetValue(dspParamNode, "max"), System.Globalization.CultureInfo.InvariantCulture);
                m_unit = XmlUtils.GetValue(dspParamNode, "unit");
            }
            m_default = Convert.ToSingle(XmlUtils.GetValue(dspParamNode, "default"), System.Globalization.CultureInfo.InvariantCulture);
            // Value starts at the default, so a freshly read parameter holds its default until
            // DSPPatch.Load or the user changes it.
            m_value = m_default;

            foreach (System.Xml.XmlNode node in dspParamNode.SelectNodes("Target"))
            {
                DSPTarget target = new DSPTarget();
                target.Read(node);
                m_targets.Add(target);
            }
        }

        /// <summary>
        /// Opens and closes its own DSPParameter element, writes the same fields Read expects, and
        /// then writes each target as a child. The child elements go through XmlUtils.WriteElement,
        /// which is not passed this writer; DSPPatch.Write assigns XmlUtils.Writer before calling
        /// this.
        /// </summary>
        public void Write(ref System.Xml.XmlTextWriter writer)
        {
            writer.WriteStartElement("DSPParameter");
            writer.WriteAttributeString("name", m_name);
            writer.WriteAttributeString("nameJP", m_nameJP);
            writer.WriteAttributeString("type", m_type.ToString());

            if (m_type == DSPParameterType.Enum)
            {
                XmlUtils.WriteElement("strings", String.Join(",", m_strings));
                XmlUtils.WriteElement("stringsJP", String.Join(",", m_stringsJP));
            }
            else
            {
                XmlUtils.WriteElement("steps", m_steps.ToString());
                if (m_type == DSPParameterType.Integer)
                {
                    // Integer parameters store whole numbers. The cast truncates toward zero, so a
                    // Min of 2.7 is written as 2 and -2.7 as -2.
                    XmlUtils.WriteElement("min", ((int)m_min).ToString(System.Globalization.CultureInfo.InvariantCulture));
                    XmlUtils.WriteElement("max", ((int)m_max).ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                else
                {
                    XmlUtils.WriteElement("min", m_min.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    XmlUtils.WriteElement("max", m_max.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
                XmlUtils.WriteElement("unit", m_unit);
                XmlUtils.WriteElement("unitJP", "");
            }
            // Default is written for every type; for Enum parameters it is the choice index.
            XmlUtils.WriteElement("default", m_default.ToString(System.Globalization.CultureInfo.InvariantCulture));

            foreach (DSPTarget target in m_targets)
            {
                target.Write(ref writer);
            }
            writer.WriteEndElement();
        }

        public enum DSPParameterType
        {
            Float,
            Integer,
            Enum
        }

        public enum SliderClickZone
        {
            Track,
            Thumb
        }

        public enum SliderThumbState
        {
            Normal,
            Hover,
            Selected
        }

    }
}
