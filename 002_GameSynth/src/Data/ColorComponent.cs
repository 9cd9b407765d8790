namespace GameSynth.Data
{
    /// <summary>
    /// Colour component of the sketch-pad background read along a stroke. The order follows the
    /// sketch-pad combo box, whose index is cast to this type, and the value is written to the
    /// binary export.
    /// </summary>
    public enum ColorComponent
    {
        None,
        Hue,
        Saturation,
        Brightness,
        Red,
        Green,
        Blue
    }
}
