namespace GameSynth.DSP
{
    /// <summary>
    /// This is a base class for a polyphonic voice.
    /// </summary>
    public abstract class PolyphonicVoice
    {
        public abstract bool IsDone
        {
            get;
        }

        /// <summary>
        /// Produces one output sample per call.
        /// </summary>
        public abstract float Tick();

        public abstract void Reset();
    }
}
