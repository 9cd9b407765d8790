/*
 * Synthesizes a one-shot chirp sample by sample. A noise burst under a fourth-power decay and a
 * short sine sweep are summed, then fed in parallel through four Bandpass filters whose centers
 * scale with tone. The four outputs are mixed with fixed weights and passed through a final filter
 * centered at 2500. Callers keep calling Tick until IsFinished returns true.
 */
using System;
using System.Windows.Forms;

namespace GameSynth.DSP
{
    public class Chirp
    {
        private Noise m_noise = new Noise();
        private Bandpass bpFormant1;
        private Bandpass bpFormant2;
        private Bandpass bpFormant3;
        private Bandpass bpFormant4;
        private Bandpass bpFinal;

        private uint m_index;
        /// <summary>
        /// These initialisers are overwritten by the constructor; at 48000 Hz the chirp part lasts
        /// 480 samples, or 10 ms.
        /// </summary>
        private uint m_noiseLength = (uint)(0.4f * Globals.Settings.SampleRate);
        private uint m_chirpLength = (uint)(0.01f * Globals.Settings.SampleRate);
        private bool m_bDone;

        public Chirp(float tone, float duration)
        {
            bpFinal = new Bandpass(2500.0f, 0.5f);
            bpFormant1 = new Bandpass(tone * 4600.0f, 5.0f);
            bpFormant2 = new Bandpass(tone * 7200.0f, 5.0f);
            bpFormant3 = new Bandpass(tone * 480.0f, 7.0f);
            bpFormant4 = new Bandpass(tone * 720.0f, 8.0f);
            m_noiseLength = (uint)(duration * Globals.Settings.SampleRate);
            m_chirpLength = (uint)(0.01f * Globals.Settings.SampleRate);

            m_bDone = false;
        }

        public bool IsFinished()
        {
            return m_bDone;
        }

        public float Tick()
        {
            float s = 0;
            
            if (m_index < m_noiseLength)
            {
                // Falls linearly from 1 to 0 over the noise length, then is raised to the fourth
                // power: halfway through, 0.5 becomes 0.0625.
                float envelope = 1.0f - ((float)m_index / (float)m_noiseLength);
                envelope *= envelope;
                envelope *= envelope;
                s = m_noise.Tick() * envelope;
                s *= 0.5f;
            }

            float c = 0.0f;

            if (m_index < m_chirpLength)
            {
                float envelope = 1.0f - ((float)m_index / (float)m_chirpLength);
                // The frequency term falls from 7020 at the start toward 20 at the end of the
                // chirp.
                float C0 = 20.0f + ((7000.0f) * envelope);
                // Converts Hz to cycles per sample so the sweep keeps the same pitch at any sample
                // rate.
                C0 /= Globals.Settings.SampleRate;
                c = envelope * (float)(Math.Sin(2.0 * Math.PI * (double)C0 * m_index));
            }

            float x = s + c;

            float output = 2.0f * bpFormant1.Tick(x) + 2.0f * bpFormant2.Tick(x) + 1.2f * bpFormant3.Tick(x) + 2.5f * bpFormant4.Tick(x);
            output = bpFinal.Tick(output);

            m_index++;
            // Done only after both the noise and chirp lengths have passed, so a zero duration
            // still plays the 10 ms chirp.
            if (m_index >= m_chirpLength && m_index >= m_noiseLength)
            {
                m_bDone = true;
            }

            return output;
        }
    }
}
