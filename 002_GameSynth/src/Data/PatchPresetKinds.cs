namespace GameSynth.Data
{
    /// <summary>
    /// Where a preset patch comes from: the user's own folder, or the factory presets shipped
    /// with the program (Cylerel).
    /// </summary>
    public enum PatchPresetKinds
    {
        User,
        Cylerel
    }
}
