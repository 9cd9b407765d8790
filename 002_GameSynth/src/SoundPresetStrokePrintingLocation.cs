namespace GameSynth
{
    /// <summary>
    /// Where the preset strokes of an editor are printed; the value is the number of strokes a
    /// preset may hold there (0: no limit), as the editors pass it to the preset strokes panel.
    /// </summary>
    public enum SoundPresetStrokePrintingLocation : uint
    {
        ImpactParameterBackground = 1,
    }
}
