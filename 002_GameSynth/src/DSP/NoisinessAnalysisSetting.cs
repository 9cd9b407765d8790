/*
 * Holds frame size, interval, sensitivity and noise floor for a noisiness analysis. Write stores
 * them as attributes of one NoisinessAnalysisSettings element using invariant-culture text, Read
 * parses the same four attributes back, and Clone copies them into a new instance.
 */
using System;
using System.Xml;
using System.Globalization;

namespace GameSynth.DSP
{
    public class NoisinessAnalysisSetting : IAnalysisSetting
    {
        public const float DEFAULT_VALUE_SENSITIVITY = 1f;
        public const float DEFAULT_VALUE_NOISE_FLOOR = 0.001f;

        /// <summary>
        /// Defaults: frame size 2048, an interval of 0.02 s, sensitivity 1 and noise floor 0.001.
        /// </summary>
        uint m_frameSize = 2048;
        float m_intervalInSecond = 0.02f;
        float m_sensitivity = DEFAULT_VALUE_SENSITIVITY;
        float m_noiseFloor = DEFAULT_VALUE_NOISE_FLOOR;

        public uint FrameSize
        {
            get { return m_frameSize; }
            set { m_frameSize = value; }
        }

        public float IntervalInSecond
        {
            get { return m_intervalInSecond; }
            set { m_intervalInSecond = value; }
        }

        public float Sensitivity
        {
            get { return m_sensitivity; }
            set { m_sensitivity = value; }
        }

        public float NoiseFloor
        {
            get { return m_noiseFloor; }
            set { m_noiseFloor = value; }
        }

        // Xml
        public void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("NoisinessAnalysisSettings");

            // The invariant culture fixes the decimal separator, so Read parses these values the
            // same way under any locale.
            writer.WriteAttributeString("FrameSize", m_frameSize.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("IntervalInSecond", m_intervalInSecond.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Sensitivity", m_sensitivity.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("NoiseFloor", m_noiseFloor.ToString(CultureInfo.InvariantCulture));
            
            writer.WriteEndElement();
        }

        public void Read(System.Xml.XmlNode node)
        {
            // XPath "//" searches the whole document containing node, not just its children, and
            // takes the first match. A missing element or attribute makes the lookups below throw
            // a NullReferenceException.
            XmlNode settingNode = node.SelectSingleNode("//NoisinessAnalysisSettings");

            // Convert throws on text it cannot parse or that is out of range, e.g. a negative
            // FrameSize.
            m_frameSize = Convert.ToUInt32(settingNode.Attributes["FrameSize"].Value, CultureInfo.InvariantCulture);
            m_intervalInSecond = Convert.ToSingle(settingNode.Attributes["IntervalInSecond"].Value, CultureInfo.InvariantCulture);
            m_sensitivity = Convert.ToSingle(settingNode.Attributes["Sensitivity"].Value, CultureInfo.InvariantCulture);
            m_noiseFloor = Convert.ToSingle(settingNode.Attributes["NoiseFloor"].Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Copies all four values through the properties.
        /// </summary>
        public IAnalysisSetting Clone()
        {
            return new NoisinessAnalysisSetting()
            {
                FrameSize = FrameSize,
                IntervalInSecond = IntervalInSecond,
                Sensitivity = Sensitivity,
                NoiseFloor = NoiseFloor
            };
        }
    }
}
