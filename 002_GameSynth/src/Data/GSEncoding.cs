namespace GameSynth.Data
{
    /// <summary>
    /// Sample encoding of an audio asset in an exported bank.
    /// </summary>
    public enum GSEncoding
    {
        GS_ENCODING_AUDIO_PCM16,
        GS_ENCODING_AUDIO_FLOAT
    }
}
