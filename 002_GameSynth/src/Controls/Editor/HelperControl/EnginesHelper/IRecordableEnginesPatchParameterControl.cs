namespace GameSynth.Controls.Editor.HelperControl.EnginesHelper
{
    /// <summary>
    /// Marks an engines parameter control whose value can be recorded.
    /// </summary>
    public interface IRecordableEnginesPatchParameterControl
    {
    }
}
