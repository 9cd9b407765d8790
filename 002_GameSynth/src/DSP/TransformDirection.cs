namespace GameSynth.DSP
{
    /// <summary>
    /// Direction of a Fourier transform.
    /// </summary>
    public enum TransformDirection
    {
        Forward,
        Backwards
    }
}
