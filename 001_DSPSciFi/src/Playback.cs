namespace DSP_SciFi
{
    /// <summary>
    /// The engine's real-time playback, with each synthesized frame also handed to the
    /// visualizer, which nothing else feeds.
    /// </summary>
    public class Playback : GameSynth.Playback
    {
        protected override void UpdateVuMeters(float left, float right)
        {
            base.UpdateVuMeters(left, right);

            if (Globals.Visualizer != null)
                Globals.Visualizer.Tick(left, right);
        }
    }
}
