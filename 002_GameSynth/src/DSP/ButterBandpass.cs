namespace GameSynth.DSP
{
    /// <summary>
    /// Butterworth Bandpass filter
    /// </summary>
    public class ButterBandpass : ButterLowpass
    {
        /// <summary>
        /// Band-pass is this class's low-pass at the high roll-off, in series with a separate
        /// high-pass at the low roll-off.
        /// </summary>
        private ButterHighpass m_hp;
        public float LowRollOff
        {
            set { m_hp.Frequency = value; }
        }

        public float HighRollOff
        {
            set { Frequency = value; }
        }

        public override float SampleRate
        {
            // Only sets the rate on both stages. Coefficients change only through the Frequency
            // setters, so set both roll-offs again after changing the rate.
            set { m_hp.SampleRate = m_fs = value; }
        }

        /// <summary>
        /// Instianciate a new Butterworth Bandpass filter
        /// </summary>
        /// <param name="order">Filter order</param>
        /// <param name="lowRolloff">Low roll off frequency in Hz</param>
        /// <param name="highRolloff">High roll off frequency in Hz</param>
        /// <param name="sampleRate">Sample rate in Hz</param>
        public ButterBandpass(uint order, float lowRolloff, float highRolloff, float sampleRate)
            : base(order, highRolloff, sampleRate)
        {
            m_hp = new ButterHighpass(order, lowRolloff, sampleRate);
        }

        public override float Tick(float x)
        {
            // The low-pass stage runs first and its output feeds the high-pass.
            return m_hp.Tick(base.Tick(x));
        }
    }
}
