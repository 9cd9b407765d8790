using System.Xml;

namespace GameSynth.DSP
{
    /// <summary>
    /// Settings of one kind of audio analysis (amplitude, pitch, noisiness), kept with a curve.
    /// </summary>
    public interface IAnalysisSetting
    {
        uint FrameSize { get; set; }
        float IntervalInSecond { get; set; }
        float Sensitivity { get; set; }
        float NoiseFloor { get; set; }

        void Write(ref XmlTextWriter writer);
        void Read(XmlNode node);
        IAnalysisSetting Clone();
    }
}
