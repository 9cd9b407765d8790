namespace GameSynth.Data
{
    /// <summary>
    /// What a text parameter holds; every kind but C# code is a file path.
    /// </summary>
    public enum TextType
    {
        Text,
        CSharpCode
    }
}
