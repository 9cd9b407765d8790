namespace GameSynth.DSP
{
    /// <summary>
    /// An envelope generator ticked once per sample.
    /// </summary>
    public interface IEnvelope
    {
        bool KeyOn { get; set; }
        float Duration { get; set; }
        bool Looping { get; set; }
        float Tick();
    }
}
