namespace GameSynth.Data
{
    /// <summary>
    /// Place of a VoiceFX effect in the chain.
    /// </summary>
    public enum EffectTypes
    {
        Input,
        Output,
        AudioProcessor
    }
}
