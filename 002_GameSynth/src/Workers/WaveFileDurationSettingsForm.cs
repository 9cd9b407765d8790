namespace GameSynth.Workers
{
    /// <summary>
    /// Asks for the length of the wave files rendered from a patch that plays forever. Same
    /// dialog as the one that asks for the duration of a preset stroke.
    /// </summary>
    public class WaveFileDurationSettingsForm : ImpactStrokeDurationSettingsForm
    {
        public WaveFileDurationSettingsForm()
        {
            this.Name = "WaveFileDurationSettingsForm";
            this.Text = "Rendering duration";
        }
    }
}
