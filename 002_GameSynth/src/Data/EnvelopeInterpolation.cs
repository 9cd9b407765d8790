namespace GameSynth.Data
{
    /// <summary>
    /// Linear is value 0, so it is the default of an unset field.
    /// </summary>
    public enum EnvelopeInterpolation
    {
        Linear,
        Polynomial,
        CubicSpline
    }
}
