namespace GameSynth
{
    /// <summary>
    /// Values are fixed explicitly, so code that stores or casts these as int relies on them;
    /// renumbering or reordering changes what a saved integer means.
    /// </summary>
    public enum BitDepthType : int
    {
        Unsigned8 = 0,      // 8 bit unsigned int samples
        Signed16 = 1,       // 16 bit signed int samples
        Signed24 = 2,       // 24 bit signed int samples
        Signed32 = 3,       // 32 bit signed int samples
        Float = 4,          // 32 bit floating point samples
        Double = 5          // 64 bit floating point samples
    }
}
