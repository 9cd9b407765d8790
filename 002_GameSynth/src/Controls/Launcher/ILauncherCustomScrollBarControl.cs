namespace GameSynth.Controls.Launcher
{
    /// <summary>
    /// Marks a launcher control that draws its own scroll bars.
    /// </summary>
    public interface ILauncherCustomScrollBarControl
    {
    }
}
