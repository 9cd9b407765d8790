/*
 * Holds one drawing-pad mapping, which is a meta-parameter name with a min/max range and a
 * TargetMapping curve, and stores it as four attributes on an XML element. Write and Read use the
 * same attribute names and invariant-culture numbers, so a saved mapping loads back unchanged.
 */
using System;
using System.Globalization;

namespace GameSynth.Export.DSPSeriesExporter
{
    public class DSPDrawingTarget
    {
        string m_metaParameter = "none";
        float m_min;
        float m_max = 1;
        DSPTarget.TargetMapping m_curve;

        public string MetaParameter
        {
            get { return m_metaParameter; }
            set { m_metaParameter = value; }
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

        public DSPTarget.TargetMapping Curve
        {
            get { return m_curve; }
            set { m_curve = value; }
        }

        /// <summary>
        /// Writes attributes only, so the caller must already have opened the element they belong
        /// to and must close it afterwards.
        /// </summary>
        public void Write(ref System.Xml.XmlTextWriter writer)
        {
            writer.WriteAttributeString("metaParameter", m_metaParameter);
            writer.WriteAttributeString("min", m_min.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("max", m_max.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("curve", m_curve.ToString());
        }

        /// <summary>
        /// Every attribute must be present, because a missing one yields null and the .Value access
        /// throws. The curve text must match a TargetMapping name such as SCurve.
        /// </summary>
        public void Read(System.Xml.XmlNode mappingNode)
        {
            m_metaParameter = mappingNode.Attributes["metaParameter"].Value;
            m_min = Convert.ToSingle(mappingNode.Attributes["min"].Value, CultureInfo.InvariantCulture);
            m_max = Convert.ToSingle(mappingNode.Attributes["max"].Value, CultureInfo.InvariantCulture);
            m_curve = (DSPTarget.TargetMapping)Enum.Parse(typeof(DSPTarget.TargetMapping), mappingNode.Attributes["curve"].Value);
        }
    }
}
