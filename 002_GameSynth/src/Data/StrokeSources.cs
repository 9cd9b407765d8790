namespace GameSynth.Data
{
    /// <summary>
    /// Device a sketch-pad stroke was drawn with; stored by name in the patch file.
    /// </summary>
    public enum StrokeSources
    {
        Mouse,
        Pen,
        Sensel
    }
}
