namespace GameSynth.Data
{
    /// <summary>
    /// A parameter with a numeric range that a random play can draw from.
    /// </summary>
    public interface IRandomizable
    {
        float MinValue { get; }

        float MaxValue { get; }

        NumberParameter.Scale Scale { get; }

        float GetRandomValue();
    }
}
