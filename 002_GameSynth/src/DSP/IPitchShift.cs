namespace GameSynth.DSP
{
    /// <summary>
    /// A pitch shifter processing one sample at a time.
    /// </summary>
    public interface IPitchShift
    {
        float Tick(float input);
        void SetShiftAmount(float amount);
    }
}
