namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper
{
    /// <summary>
    /// A VoiceFX effect panel holding a file path that the editor can reset.
    /// </summary>
    public interface IVoiceFXFilePathResettable
    {
        void ResetFilePath();
    }
}
