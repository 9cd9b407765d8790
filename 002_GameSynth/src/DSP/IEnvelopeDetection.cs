namespace GameSynth.DSP
{
    /// <summary>
    /// An envelope detector: set Buffer to the audio, then read the envelope by index.
    /// </summary>
    public interface IEnvelopeDetection
    {
        float[] Buffer { get; set; }
        float this[int index] { get; }
        void Reset();
    }
}
