/*
 * Holds the pitch range, frame size, interval, sensitivity and noise floor for a pitch analysis.
 * Write stores them as attributes of one PitchAnalysisSettings element using invariant-culture
 * text, and Read parses them back from the first such element in the document. Clone copies all
 * six values.
 */
using System;
using System.Xml;
using System.Globalization;

namespace GameSynth.DSP
{
    public class PitchAnalysisSetting : IAnalysisSetting
    {
        public const float DEFAULT_VALUE_SENSITIVITY = 0.99f;
        public const float DEFAULT_VALUE_NOISE_FLOOR = 0.001f;

        /// <summary>
        /// Default pitch range is 80 to 500; nothing here checks that MinPitch stays below
        /// MaxPitch.
        /// </summary>
        float m_minPitch = 80;
        float m_maxPitch = 500;
        float m_sensitivity = DEFAULT_VALUE_SENSITIVITY;
        float m_noiseFloor = DEFAULT_VALUE_NOISE_FLOOR;

        /// <summary>
        /// Defaults: frame size 4096 and interval 0.05 s, both larger than the noisiness defaults
        /// of 2048 and 0.02 s.
        /// </summary>
        uint m_frameSize = 4096;
        float m_intervalInSecond = 0.05f;
        
        public float MinPitch 
        {
            get { return m_minPitch; }
            set { m_minPitch = value; }
        }

        public float MaxPitch
        {
            get { return m_maxPitch; }
            set { m_maxPitch = value; }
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

        // Xml
        public void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("PitchAnalysisSettings");
            
            // With the invariant culture, 0.99 is written as "0.99" even where the locale uses a
            // decimal comma.
            writer.WriteAttributeString("MinPitch", m_minPitch.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("MaxPitch", m_maxPitch.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("FrameSize", m_frameSize.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("IntervalInSecond", m_intervalInSecond.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Sensitivity", m_sensitivity.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("NoiseFloor", m_noiseFloor.ToString(CultureInfo.InvariantCulture));
            
            writer.WriteEndElement();
        }

        public void Read(System.Xml.XmlNode node)
        {
            // "//" matches the first PitchAnalysisSettings element anywhere in the owning
            // document; if there is none, settingNode is null and the next line throws.
            XmlNode settingNode = node.SelectSingleNode("//PitchAnalysisSettings");

            // Attributes are looked up by name, so reading them in a different order than Write is
            // harmless, but each one must be present.
            m_minPitch = Convert.ToSingle(settingNode.Attributes["MinPitch"].Value, CultureInfo.InvariantCulture);
            m_maxPitch = Convert.ToSingle(settingNode.Attributes["MaxPitch"].Value, CultureInfo.InvariantCulture);
            m_sensitivity = Convert.ToSingle(settingNode.Attributes["Sensitivity"].Value, CultureInfo.InvariantCulture);
            m_frameSize = Convert.ToUInt32(settingNode.Attributes["FrameSize"].Value, CultureInfo.InvariantCulture);
            m_intervalInSecond = Convert.ToSingle(settingNode.Attributes["IntervalInSecond"].Value,CultureInfo.InvariantCulture);
            m_noiseFloor = Convert.ToSingle(settingNode.Attributes["NoiseFloor"].Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Copies all six values through the properties.
        /// </summary>
        public IAnalysisSetting Clone()
        {
            return new PitchAnalysisSetting()
            {
                MinPitch = MinPitch,
                MaxPitch = MaxPitch,
                Sensitivity = Sensitivity,
                FrameSize = FrameSize,
                IntervalInSecond = IntervalInSecond,
                NoiseFloor = NoiseFloor
            }; 
        }
    }
}
