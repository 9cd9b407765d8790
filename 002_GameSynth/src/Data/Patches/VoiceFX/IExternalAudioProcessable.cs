namespace GameSynth.Data.Patches.VoiceFX
{
    /// <summary>
    /// An effect that reads audio files; the patch refreshes its file manager when the effect is
    /// created.
    /// </summary>
    public interface IExternalAudioProcessable
    {
        AudioUtils.WAVFileManager WAVFileManager { get; set; }

        void UpdateWAVFileManager();
    }
}
