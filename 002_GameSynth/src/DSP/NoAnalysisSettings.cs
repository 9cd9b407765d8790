using System.Xml;

namespace GameSynth.DSP
{
    /// <summary>
    /// No use of analysis. Use global prespecificated frame size settlement, for example when input is an unrecognized file.
    /// </summary>
    public class NoAnalysisSettings : IAnalysisSetting
    {
        /// <summary>
        /// These values are not written to or read from the XML, and Clone does not copy them.
        /// </summary>
        public uint FrameSize { get; set; }

        public float IntervalInSecond { get; set; }

        public float Sensitivity { get; set; }

        public float NoiseFloor { get; set; }

        // Xml
        public void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("NoAnalysisSettings");
            writer.WriteEndElement();
        }

        /// <summary>
        /// Nothing to read; the element carries no attributes.
        /// </summary>
        public void Read(System.Xml.XmlNode node)
        {
        }

        public IAnalysisSetting Clone()
        {
            return new NoAnalysisSettings();
        }
    }
}
