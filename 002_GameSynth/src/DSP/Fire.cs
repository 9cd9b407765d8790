/*
 * Synthesizes a fire sound one sample at a time from a single seeded white-noise stream. Tick
 * turns each noise sample into three layers: short randomly spaced crackle bursts shaped by the
 * nested Envelope and a bandpass, a hiss bandpass whose level follows the crackles, and a low hum
 * modulated by a short comb delay. The flame and crackle layers then pass through a high-shelf
 * filter, and the hiss is added after it. Initialize must run before Tick, since it creates the
 * noise source and the comb buffer and tunes the filters to the sample rate.
 */
using System;

namespace GameSynth.DSP
{
    class Fire
    {
        private Random m_noise = null;
        private float m_fs;

        private Envelope m_crackleEnvelope = new Envelope();
        private Biquad m_crackleFilter = new Biquad(Biquad.Type.Bandpass, 0.5, 1.0, 0);
        private Biquad m_lowPostFilter = new Biquad(Biquad.Type.Peak, 0.5, 1.0, 0);
        private Biquad m_highPostFilter = new Biquad(Biquad.Type.Highshelf, 0.5, 1.0, 0);

        private Biquad m_lowHumming = new Biquad(Biquad.Type.Lowpass, 0.5, 1.0, 0);
        private Biquad m_hissingFilter = new Biquad(Biquad.Type.Bandpass, 0.5, 0.6f, 0);

        private float[] m_combBuffer;
        private float m_combFeedback;
        private int m_combWrite;
        private int m_combRead;
        private float m_humOffset = 0.6f - 0.5f * 0.15f;
        private float m_humScale = 0.08f + 0.5f * 0.2f;

        private const float BP1_FC = 85.0f;

        private float m_intensity = 0.5f;
        private float m_crackle = 0.5f;
        private float m_flame = 0.5f;

        public float CrackleTone = 0.5f;

        #region Properties

        public float Amplitude = 1;
        public float Hiss = 0.5f;
        public float Intensity
        {
            get { return m_intensity; }
            set
            {
                // Shelf gain runs linearly from -14 at 0, through 0 at 0.5, to +14 at 1.
                m_highPostFilter.PeakGain = value * 28.0f - 14.0f;
                m_humOffset = 0.6f - value * 0.15f;
                m_humScale = 0.08f + value * 0.2f;
                m_intensity = value;
            }
        }

        public float Crackle
        {
            get { return m_crackle; }
            set
            {
                // Less crackle means more comb feedback: 0 gives 0.9, 0.5 gives about 0.64, and 1
                // gives 0.
                m_combFeedback = (float)Math.Sqrt(1.0f - value) * 0.9f;
                m_crackle = value;
            }
        }

        public float Flame
        {
            get { return m_flame; }
            set
            {
                if (m_lowHumming != null)
                {
                    // Divides by m_fs, so set Flame after Initialize, which resets this filter
                    // with 85 Hz whatever Flame was; Flame 1 gives 195 Hz.
                    m_lowHumming.Fc = (BP1_FC + value * 110.0f) / m_fs;
                }
                
                m_lowPostFilter.PeakGain = value * 28.0f - 14.0f;
                m_flame = value;
            }
        }
        #endregion

        public void Initialize(float sampleRate)
        {
            m_fs = sampleRate;
            m_noise = new Random(2354);
            // The length is about four samples per 44.1 kHz, rounded: 44100 Hz and 48000 Hz both
            // give 4, and 22050 Hz gives 2.
            m_combBuffer = new float[(int)((sampleRate / 44100.0f) * 4.0f + 0.5f)];
            // The read slot starts one ahead of the write slot, so each sample comes back length
            // minus one ticks later, for example 3 ticks with a buffer of 4.
            m_combRead = 1;
            m_combWrite = 0;
            // This replaces any feedback the Crackle setter stored earlier, so set Crackle after
            // Initialize.
            m_combFeedback = 0.27f;

            m_lowHumming.Reset(BP1_FC / sampleRate, 1.0f);
            m_lowPostFilter.Reset(200.0f / sampleRate, 1.0f);
            m_highPostFilter.Reset(6000.0f / sampleRate, 1.0f);
            m_crackleEnvelope.Reset(sampleRate, 0.007f, 0.001f, 0.01f);
            m_crackleFilter.Reset(4167.0f / sampleRate, 1.0f);
            m_hissingFilter.Reset(9425.0f / sampleRate, 0.575f);
        }

        public float Tick()
        {
            float noise = (float)m_noise.NextDouble() * 2.0f - 1.0f;
            if (m_crackleEnvelope.IsDone)
            {
                // Duration in seconds; with CrackleTone 0.5 it ranges from 0.5 ms to 9.4 ms.
                float duration = (float)m_noise.NextDouble() * (0.0090f - 0.0002f * CrackleTone) + 0.0004f + 0.0002f * CrackleTone;
                // Silent wait before the burst; with Crackle 0.5 it spans about 0.059 s to 0.338
                // s.
                float delay = (float)m_noise.NextDouble() * 0.279f - 0.08f * m_crackle + 0.0993f;
                // Level in dB: Crackle 0 gives -48 to -88, and Crackle 1 gives -1 to -41.
                float gain = Converter.DBToLinear((float)m_noise.NextDouble() * -40.0f - 48.0f + m_crackle * 47.0f);

                m_crackleEnvelope.Reset(m_fs, duration, delay, gain);
                m_crackleFilter.Fc = (MathUtils.MelToHz(Interpolation.Linear(700.0f, 2200.0f, CrackleTone)) + 400.0f * (float)m_noise.NextDouble()) / m_fs;
            }

            float noisePart = m_crackleFilter.Process(noise * m_crackleEnvelope.Tick());
            m_hissingFilter.Fc = Interpolation.Linear(8020.0f, 9025.0f, m_intensity) / m_fs;
            // The hiss is noise scaled by 1 plus the crackle signal, so each crackle also swells
            // the hiss.
            float hissPart = m_hissingFilter.Process(noise * (1.0f + noisePart) * (0.057f + 0.021f * m_intensity));
            // Hum is low-passed noise times an amplitude that moves around m_humOffset by the comb
            // output scaled by m_humScale, then passed through the peak filter.
            float flamePart = m_lowPostFilter.Process(m_lowHumming.Process(noise) * (m_humOffset + ProcessCombFilter(noise) * m_humScale));
            // Flame and crackle share the shelf filter; the hiss bypasses it and is weighted by
            // Hiss alone.
            return Amplitude * (2.0f * m_highPostFilter.Process(flamePart * m_flame + noisePart * m_crackle * 2.0f) + hissPart * Hiss);
        }

        private float ProcessCombFilter(float input)
        {
            float output = m_combBuffer[m_combRead++];
            m_combBuffer[m_combWrite++] = (input * (1.0f - m_combFeedback * 0.5f)) + output * m_combFeedback;
            if (m_combRead == m_combBuffer.Length)
            {
                m_combRead = 0;
            }
            if (m_combWrite == m_combBuffer.Length)
            {
                m_combWrite = 0;
            }
            return output;
        }

        /// <summary>
        /// Simple envelope generator
        /// </summary>
        class Envelope
        {
            int m_timestamp;
            int m_duration;
            float m_amplitude;

            /// <summary>
            /// Returns true if it has finished
            /// </summary>
            public bool IsDone
            {
                get { return m_timestamp == m_duration; }
            }

            /// <summary>
            /// Prepares envelope when it is done or not started
            /// </summary>
            /// <param name="sampleRate">The sample rate</param>
            /// <param name="duration">The duration of the envelope in seconds</param>
            /// <param name="initDelay">The starting delay in seconds</param>
            /// <param name="ampltidue">The highest amplitude of the envelope</param>
            public void Reset(float sampleRate, float duration, float initDelay, float ampltidue)
            {
                m_duration = (int)(sampleRate * duration + 0.5f);
                // A negative start counts off the delay; the cast truncates toward zero, so -100.3
                // + 0.5 = -99.8 becomes -99.
                m_timestamp = (int)(sampleRate * -initDelay + 0.5f);
                m_amplitude = ampltidue;
            }

            /// <summary>
            /// Continue the envelope and provides the next value at the given sample rate
            /// </summary>
            /// <returns>Returns the envelope value from 1.0f to 0.0f</returns>
            public float Tick()
            {
                if (m_timestamp == m_duration)
                {
                    return 0.0f;
                }

                if (m_timestamp < 0)
                {
                    m_timestamp++;
                    return 0.0f;
                }

                // Linear fall from m_amplitude at step 0: with duration 4 and amplitude 1 it
                // yields 1, 0.75, 0.5 and 0.25, and then the envelope is done.
                return (1.0f - (float)(m_timestamp++) / (float)m_duration) * m_amplitude;
            }
        }
    }
}
