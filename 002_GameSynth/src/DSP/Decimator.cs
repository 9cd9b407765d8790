namespace GameSynth.DSP
{
    /// <summary>
    /// Audio decimator. The idea behind this is that it samples less, and holds its value for longer inbetween samplers. This has the effect of what digital cheats call a sample-rate reducer.
    /// </summary>
    public class Decimator
    {
        /// <summary>
        /// Decimator constructor.
        /// </summary>
        public Decimator()
        {
        }
        /// <summary>
        /// Decimator factor - sampling rate devided value.
        /// </summary>
        public uint Factor
        {
            get { return m_factor; }
            set { m_factor = value; }
        }
        /// <summary>
        /// Inits the <c>Decimator</c> with the value for the frame condition.
        /// </summary>
        /// <param name="factor">Frame condition for the decimator.</param>
        public void Init(uint factor)
        {
            // Setting the hold count equal to the factor makes the very first Tick capture the
            // input immediately.
            m_factor = factor;
            m_lastValue = 0;
            m_framesHold = factor;
        }
        /// <summary>
        /// Ticks the Decimator.
        /// </summary>
        /// <param name="input">A single sample.</param>
        /// <returns>The input sample, unless decimation has been applied, in which case, the last sample will be returned until the frame conditin is met.</returns>
        public float Tick(float input)
        {
            // A new input is captured once every m_factor calls, and the held value is returned in
            // between. A factor of 1 passes the input through unchanged. A factor of 0 never
            // matches after the first increment, so the value stays held forever.
            if (m_framesHold == m_factor)
            {
                m_framesHold = 0;
                m_lastValue = input;
            }
            ++m_framesHold;
            return m_lastValue;
        }
        /// <summary>
        /// Processes a given number of channels in a given audio sample, but for only the first channel in the audio.
        /// </summary>
        /// <param name="audioData">A sample (or equivalent) containing the source sample appearing at the index of each channels width.</param>
        /// <param name="inputLength">The length of the incoming audio sample.</param>
        /// <param name="channel">The number of channels in the audio sample. If audio is mono, channels = 1, if stereo, channels = 2 etc.</param>
        public void ProcessFirstChannel(float[] audioData, int inputLength, int channel)
        {
            // Only the first channel of each frame is sampled. Its held value is then copied over
            // every channel in that frame, so the output is mono.
            for (int i = 0; i < inputLength; i += channel)
            {
                float x = audioData[i];
                if (m_framesHold == m_factor)
                {
                    m_framesHold = 0;
                    m_lastValue = x;
                }
                ++m_framesHold;
                for (int j = 0; j < channel; j++)
                    audioData[i + j] = m_lastValue;
            }
        }

        private float m_lastValue;
        private uint m_framesHold;
        private uint m_factor = 1;
    }
}
