namespace GameSynth.DSP
{
    /// <summary>
    /// Butterworth Highpass Filter
    /// </summary>
    public class ButterHighpass : ButterLowpass
    {

        /// <summary>
        /// Instantiantes a new ButterHighpass filter
        /// </summary>
        /// <param name="order">Filter order</param>
        /// <param name="frequency">Rolloff frequency in Hz</param>
        /// <param name="sampleRate">Sample rate in Hz</param>
        public ButterHighpass(uint order, float frequency, float sampleRate)
            : base(order, frequency, sampleRate)
        {
        }

        public override float Tick(float x)
        {
            // High-pass as the complement of the low-pass at the same cutoff: input minus
            // low-passed input.
            return x - base.Tick(x);
        }
    }
}
