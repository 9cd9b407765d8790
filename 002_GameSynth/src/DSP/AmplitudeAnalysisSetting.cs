/*
 * Holds four amplitude-analysis parameters (frame size, interval in seconds, noise floor and
 * sensitivity) with fixed defaults, and round-trips them through one XML element. Write emits that
 * element with each value as an attribute, Read parses the same attribute names back with the same
 * culture, and Clone gives an independent copy. The properties store whatever they are given, with
 * no range checks.
 */
using System;
using System.Xml;
using System.Globalization;

namespace GameSynth.DSP
{
    public class AmplitudeAnalysisSetting : IAnalysisSetting 
    {
        /// <summary>
        /// Defaults are a frame size of 2048 and an interval of 0.02 seconds; the other two fields
        /// take the public constants below.
        /// </summary>
        private uint m_frameSize = 2048;
        private float m_intervalInSecond = 0.02f;
        private float m_noiseFloor = DEFAULT_VALUE_NOISE_FLOOR;
        private float m_sensitivity = DEFAULT_VALUE_SENSITIVITY;
        public const float DEFAULT_VALUE_SENSITIVITY = 1.0f;
        public const float DEFAULT_VALUE_NOISE_FLOOR = 0.001f;

        public float Sensitivity
        {
            get
            {
                return m_sensitivity;
            }
            set
            {
                m_sensitivity = value; 
            }
        }

        public float NoiseFloor
        {
            get
            {
                return m_noiseFloor;
            }
            set
            {
                m_noiseFloor = value;
            }
        }

        public uint FrameSize
        {
            get
            {
                return m_frameSize;
            }
            set
            {
                m_frameSize = value;
            }
        }

        public float IntervalInSecond
        {
            get
            {
                return m_intervalInSecond;
            }
            set
            {
                m_intervalInSecond = value;
            }
        }

        public void Write(ref XmlTextWriter writer)
        {
            // The invariant culture writes a float such as 0.02 with a dot on any machine locale,
            // and Read parses with the same culture, so saved files load the same everywhere.
            writer.WriteStartElement("AmplitudeAnalysisSettings");
            writer.WriteAttributeString("FrameSize", m_frameSize.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("IntervalInSecond", m_intervalInSecond.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("NoiseFloor", m_noiseFloor.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Sensitivity", m_sensitivity.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }

        public void Read(XmlNode node)
        {
            // An XPath starting with // searches from the root of the owning document, not just
            // below node, so the first AmplitudeAnalysisSettings element anywhere is used. A
            // missing element or attribute makes the following lines throw, and fields assigned
            // before that point keep their new values.
            var nodeAmplitudeSetting = node.SelectSingleNode("//AmplitudeAnalysisSettings");
            this.m_frameSize = Convert.ToUInt32(nodeAmplitudeSetting.Attributes["FrameSize"].Value, CultureInfo.InvariantCulture);
            this.m_intervalInSecond = Convert.ToSingle(nodeAmplitudeSetting.Attributes["IntervalInSecond"].Value, CultureInfo.InvariantCulture);
            this.m_sensitivity = Convert.ToSingle(nodeAmplitudeSetting.Attributes["Sensitivity"].Value, CultureInfo.InvariantCulture);
            this.m_noiseFloor = Convert.ToSingle(nodeAmplitudeSetting.Attributes["NoiseFloor"].Value, CultureInfo.InvariantCulture);
        }

        public IAnalysisSetting Clone()
        {
            // All four fields are value types, so the copy shares nothing with this instance.
            AmplitudeAnalysisSetting setting = new AmplitudeAnalysisSetting();
            setting.FrameSize = FrameSize;
            setting.IntervalInSecond = IntervalInSecond;
            setting.Sensitivity = Sensitivity;
            setting.NoiseFloor = NoiseFloor;

            return setting;
        }
    }
}
