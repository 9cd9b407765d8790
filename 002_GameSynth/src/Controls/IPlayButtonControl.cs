namespace GameSynth.Controls
{
    /// <summary>
    /// A control with a play button that shows either the playback or the stop images.
    /// </summary>
    public interface IPlayButtonControl
    {
        void SetPlayButtonImages(bool setPlayback);
    }
}
