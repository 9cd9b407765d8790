namespace GameSynth.Data
{
    /// <summary>
    /// What a string parameter holds, which decides how its panel edits it.
    /// </summary>
    public enum StringType
    {
        Text,
        Keypad,
        WindowTitle,
        GenericString,
        FileReadPath,
        WaveFileReadPath,
        PatchFileReadPath,
        FileWritePath,
        FolderPath
    }
}
