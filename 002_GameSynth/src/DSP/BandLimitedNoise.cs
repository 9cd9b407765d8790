/*
 * Produces band-passed noise by running a seeded noise source through a biquad highpass at the
 * lower cutoff and then a biquad lowpass at the upper cutoff. Init orders the two frequencies,
 * builds the source and both filters, and then calls UpdateScaler. UpdateScaler measures the peak
 * output over 1000 samples and restarts the noise source. The frequency setters retune one filter
 * and measure again.
 */
using System;

namespace GameSynth.DSP
{
    /// <summary>
    /// Aka Band Pass Noise
    /// </summary>
    public class BandLimitedNoise
    {
        #region public functions

        public float LowFreq 
        { 
            get
            {
                return m_lowFrequency;
            }
            set
            {
                m_lowFrequency = value;
                if (m_lowpass != null)
                { 
                    // The setter stores the frequency as given; unlike Init, it neither swaps the
                    // pair nor limits it to half the sample rate.
                    m_lowpass.Fc = m_lowFrequency / m_sampleRate;
                    this.UpdateScaler();
                }
            }
        }

        public float HighFreq 
        {
            get
            {
                return m_highFrequency;
            }
            set
            {
                m_highFrequency = value;
                if (m_highpass != null)
                { 
                    m_highpass.Fc = m_highFrequency / m_sampleRate;
                    this.UpdateScaler();
                }
            }
        }

        public float Scaler
        {
            get
            {
                return m_scaler;
            }
        }

        public BandLimitedNoise()
        {
            Init();
        }

        public BandLimitedNoise(float lowFrequency, float highFrequency, float sampleRate)
        {
            m_lowFrequency = lowFrequency;
            m_highFrequency = highFrequency;
            m_sampleRate = sampleRate;
            Init();
        }

        private void Init()
        {
            m_noise = new Noise(kSeed);

            MathUtils.SwapIfNeeded(ref m_lowFrequency, ref m_highFrequency);

            // Cutoffs are normalised by the sample rate after being limited to half of it, so at
            // 48000 Hz a 30000 Hz request becomes 24000 / 48000 = 0.5.
            m_lowpass = new Biquad(Biquad.Type.Highpass, Math.Min(m_lowFrequency, 0.5f * m_sampleRate) / m_sampleRate, 1, 1);
            m_highpass = new Biquad(Biquad.Type.Lowpass, Math.Min(m_highFrequency, 0.5f * m_sampleRate) / m_sampleRate, 1, 1);

            UpdateScaler();
        }

        /// <summary>
        /// m_scaler keeps the largest absolute output seen and is never lowered, so after a retune
        /// it holds the larger of the old and new peaks.
        /// </summary>
        private void UpdateScaler()
        {
            float tmp;
            for (uint i = 0; i < 1000; ++i)
            {
                tmp = m_highpass.Process(m_lowpass.Process(m_noise.Tick()));
                if (Math.Abs(tmp) > m_scaler)
                {
                    m_scaler = Math.Abs(tmp);
                }
            }

            // A fresh Noise with the same seed makes Tick start again from the same noise samples
            // that were just measured.
            m_noise = new Noise(kSeed);
        }

        public float Tick()
        {
            return m_highpass.Process(m_lowpass.Process(m_noise.Tick()));
        }
        #endregion

        #region private properties

            const int kSeed = 78935;
            Noise m_noise;
            Biquad m_lowpass;
            Biquad m_highpass;
            private float m_lowFrequency = 400;
            private float m_highFrequency = 500;
            private float m_scaler;
            /// <summary>
            /// Field initialisers run before either constructor body, so the default constructor
            /// uses a 400 to 500 Hz band at the global sample rate.
            /// </summary>
            float m_sampleRate = Globals.Settings.SampleRate;


        #endregion
    }
}
