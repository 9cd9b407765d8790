namespace GameSynth.Controls
{
    /// <summary>
    /// Window message numbers read in WndProc overrides.
    /// </summary>
    public enum WindowsMessageNumbers
    {
        WM_CHAR = 0x0102,
        WM_PASTE = 0x0302
    }
}
