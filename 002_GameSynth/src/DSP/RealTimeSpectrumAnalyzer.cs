/*
 * Produces a smoothed log power spectrum from a sample stream. Tick writes each sample into a
 * 4096-sample ring buffer. Once per hop, whose length depends on the global sample rate, it
 * unrolls the buffer oldest first, computes a Hamming-windowed log power spectrum of SpectrumSize
 * values, and slows the fall of values that drop. Tick returns true only on calls that produced a
 * new spectrum.
 */
namespace GameSynth.DSP
{
    public class RealTimeSpectrumAnalyzer
    {
        private float[] m_buffer;
        private float[] m_fftBuffer;
        private float[] m_previousFrameSpectrum;
        private int m_writeIdx;
        private int m_readIdx;

        private const int WINSIZE = 4096;
        private const int HOPSIZE_44100 = 1470;
        private const int HOPSIZE_48000 = 1600;
        private const int HOPSIZE_88200 = 2940;
        private const int HOPSIZE_96000 = 3200;
        private const int FFTSIZE = 4096;
        /// <summary>
        /// These are the weights for a falling value: the previous value keeps about 97.7% and the
        /// new value adds about 2.3%, so the two weights sum to almost 1.
        /// </summary>
        private const float FEEDBACK = 0.9772372f;
        private const float CURRENTGAIN = 0.022762775f;

        public int SpectrumSize { get; private set; }

        public RealTimeSpectrumAnalyzer(int spectrumSize = 100)
        {
            this.SpectrumSize = spectrumSize;
            Init();
        }

        /// <summary>
        /// After Release the buffers are null, so Init must be called before Tick is used again.
        /// </summary>
        public void Release()
        {
            m_buffer = null;
            m_fftBuffer = null;
            m_previousFrameSpectrum = null;
        }

        public void Init()
        {
            m_buffer = new float[WINSIZE];
            m_fftBuffer = new float[WINSIZE];
            m_previousFrameSpectrum = new float[SpectrumSize];
            m_writeIdx = 0;
            m_readIdx = 0;
        }

        public void Reset()
        {
            for (int i = 0; i < m_previousFrameSpectrum.Length; i++)
            {
                m_previousFrameSpectrum[i] = 0f;
            }
            for (int i = 0; i < m_buffer.Length; i++)
            {
                m_buffer[i] = m_fftBuffer[i] = 0f;
            }
            m_writeIdx = 0;
            m_readIdx = 0;
        }

        public bool Tick(float data, ref float[] logPowerSpectrum)
        {
            // A NaN sample is stored as 0, so no NaN is written into the buffer.
            if (float.IsNaN(data))
                data = 0;
            Write(data);
            return Read(ref logPowerSpectrum);

        }

        private void GetFrame()
        {
            int k = 0;
            for (int i = m_writeIdx; i < m_buffer.Length; i++)
            {
                m_fftBuffer[k++] = m_buffer[i];
            }
            for (int i = 0; i < m_writeIdx ; i++)
            {
                m_fftBuffer[k++] = m_buffer[i];
            }
        }

        private void Write(float data)
        {
            m_buffer[m_writeIdx++] = data;
            if (m_writeIdx == m_buffer.Length)
            {
                m_writeIdx = 0;
            }
        }

        private bool Read(ref float[] logPowerSpectrum)
        {

            // fftFlag is true on the first call and then each time m_readIdx wraps. The >= test
            // also wraps an index that is already past a smaller hop after the sample rate
            // changes.
            bool fftFlag = m_readIdx++ == 0;
            if (m_readIdx >= GetHopSize())
            {
                m_readIdx = 0;
            }

            if (fftFlag)
            {
                GetFrame();
                logPowerSpectrum = AudioUtils.RawPowerSpectrumToInnerValue(CylerelFFT.LogPowerSpectrum(m_fftBuffer, FFTSIZE, SpectrumSize, Window.WindowType.Hamming), WINSIZE, -108f, 0f);
                //pre process
                for (int i = 0; i < logPowerSpectrum.Length; i++)
                {
                    // Rising values pass through at once, while falling values decay. A bin at 1.0
                    // whose new value is 0 becomes about 0.977, then about 0.955 on the next frame
                    // if the input stays at 0. logPowerSpectrum must not be longer than
                    // SpectrumSize.
                    if (logPowerSpectrum[i] < m_previousFrameSpectrum[i])
                    {
                        logPowerSpectrum[i] = m_previousFrameSpectrum[i] * FEEDBACK + logPowerSpectrum[i] * CURRENTGAIN;
                    }
                    m_previousFrameSpectrum[i] = logPowerSpectrum[i];
                }
            }

            return fftFlag;
        }

        private int GetHopSize()
        {
            // Any sample rate other than the four listed falls back to the 44100 hop.
            switch ((int)Globals.Settings.SampleRate)
            {
                case 44100:
                    return HOPSIZE_44100;
                case 48000:
                    return HOPSIZE_48000;
                case 88200:
                    return HOPSIZE_88200;
                case 96000:
                    return HOPSIZE_96000;
                default:
                    return HOPSIZE_44100;
            }
        }
    }
}
