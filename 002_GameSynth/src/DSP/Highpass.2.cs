/*
 * Removes low frequencies with a one-pole highpass. Its coefficient comes from a cutoff in Hz and
 * the global sample rate. It runs either per sample through Tick or in place over interleaved
 * frames through ProcessFirstChannel. Both paths share the single state value m_last, which
 * ClearHistory resets.
 */
using GameSynth.DSP;
using System;

namespace GameSynth.DSP
{
    /// <summary>
    /// One pole highpass
    /// </summary>
    public class Highpass
    {
        float m_sr;
        float m_last;
        float m_coef;

        public Highpass(float f)
        {
            m_sr = Globals.Settings.SampleRate;
            m_last = 0f;
            SetFrequency(f);
        }

        public void SetFrequency(float f)
        {
            if (f < 0f)
                f = 0f;

            // For example, 100 Hz at 48000 Hz gives 1 - 628.3/48000 ≈ 0.987. A cutoff of 0 Hz
            // gives 1, which Tick treats as bypass, and cutoffs above sr/2π clamp to 0.
            m_coef = 1f - (f * (float)(Math.PI * 2.0) / m_sr);

            if (m_coef < 0f)
            {
                m_coef = 0f;
            }
            else if (m_coef > 1f)
            {
                m_coef = 1f;
            }
        }

        /// <summary>
        /// Flags magnitudes below 1E-19 or above 1E+19 so the state can be reset to zero instead of
        /// carrying them on.
        /// </summary>
        private bool BigOrSmall(float f)
        {
            float abs = (float)Math.Abs(f);
            if (abs < 1E-19 || abs > 1E+19)
                return true;
            else
                return false;
        }

        public float Tick(float input)
        {
            float output;
            if (m_coef < 1f)
            {
                // The state leaks by m_coef and the output is its first difference, so a constant
                // input decays to zero.
                float temp = input + (m_coef * m_last);
                output = temp - m_last;
                m_last = temp;
                if (BigOrSmall(m_last))
                    m_last = 0f;
            }
            else
            {
                output = input;
                m_last = 0f;
            }
            return output;
        }

        public void ProcessFirstChannel(float[] audioData, int inputLength, int channel)
        {
            // Filters only the first channel of each frame and copies the result to every channel
            // of that frame. channel must be positive and inputLength a whole number of frames so
            // that i + c stays inside the array.
            for (int i = 0; i < inputLength; i+=channel)
            {
                float input = audioData[i];
                float output;
                if (m_coef < 1f)
                {
                    float temp = input + (m_coef * m_last);
                    output = temp - m_last;
                    m_last = temp;
                    if (BigOrSmall(m_last))
                        m_last = 0f;
                }
                else
                {
                    output = input;
                    m_last = 0f;
                }
                for (int c = 0; c < channel; c++)
                    audioData[i + c] = output;
            }
        }

        public void ClearHistory()
        {
            m_last = 0f;
        }
    }
}
