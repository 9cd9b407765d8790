namespace GameSynth.Data
{
    /// <summary>
    /// Target platform of a bank export; written in the header of the binary bank.
    /// </summary>
    public enum PlatformID
    {
        PC,
        MAC,
        PS4,
        Switch,
        XboxOne
    }
}
