namespace GameSynth.Controls
{
    /// <summary>
    /// The editor of a sound model button added without an editor of its own
    /// (SoundModelSelectorV2.AddButtonWithDummyEditor): it shows no parameters.
    /// </summary>
    public class EmptyEditor : EditorBase
    {
    }
}
