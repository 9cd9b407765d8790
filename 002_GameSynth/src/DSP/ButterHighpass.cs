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

        protected override void UpdateCoeff()
        {
            // Same poles as the low-pass at this cutoff; the zeros move from Nyquist to DC, which
            // scales the feedforward terms by c^2 and negates the middle one.
            base.UpdateCoeff();
            a0 *= c2;
            a1 = -2.0f * a0;
        }
    }
}
