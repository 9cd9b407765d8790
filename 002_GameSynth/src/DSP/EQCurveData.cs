/*
 * Result of a frequency-response plot: per-point values, their unit, display limits, and each
 * point's frequency in Hz.
 */
namespace GameSynth.DSP
{
    public class EQCurveData
    {
        public float[] FrequencyResponse { get; set; }
        public EQCurveUtils.Unit ResponseUnit { get; set; }
        public float UpperLimit { get; set; }
        public float LowerLimit { get; set; }
        public float[] FrequencyRange { get; set; }
    }
}
