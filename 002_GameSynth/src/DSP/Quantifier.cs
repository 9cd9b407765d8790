/*
 * Reduces float samples in the range -1 to 1 to a signed grid of 2^NumberOfBits levels and maps
 * them back to floats, either one sample at a time or per interleaved frame.
 */
using System;

namespace GameSynth.DSP
{
    public class Quantifier
    {
        private int m_minValue;
        private int m_maxValue;
        #region NumberOfBits
        private uint m_numBits = 8;

        public uint NumberOfBits
        {
            get { return m_numBits; }
            set { m_numBits = value; }
        }
        #endregion

        /// <summary>
        /// Must run before Tick, because setting NumberOfBits alone does not recompute the level
        /// bounds.
        /// </summary>
        public void Init(uint numBits)
        {
            m_numBits = numBits;
            // 8 bits gives 256 levels, which run from -128 to 127.
            int levels = (int)Math.Pow(2.0, m_numBits);
            m_maxValue = levels / 2 - 1;
            m_minValue = -(levels / 2);
        }
        /// <summary>
        /// Rounds away from zero, then divides by m_maxValue + 1. At 8 bits, 1.0 becomes 127/128
        /// and -1.0 becomes -128/128, while 0 takes the negative branch and stays 0.
        /// </summary>
        public float Tick(float input)
        {
            float output = 0;
            if (input > 0)
            {
                output = (int)((input * m_maxValue) + 0.5);
            }
            else
            {
                output = (int)((input * -m_minValue) - 0.5);
            }

            return output / (m_maxValue + 1);
        }

        /// <summary>
        /// Steps one frame of channel samples at a time, quantizes the frame's first sample, and
        /// writes that value to every channel of the frame.
        /// </summary>
        public void ProcessFirstChannel(float[] audioData, int inputLength, int channel)
        {
            for (int i = 0; i < inputLength; i += channel)
            {
                float sample = audioData[i];
                float output = 0;
                if (sample > 0)
                {
                    output = (int)((sample * m_maxValue) + 0.5);
                }
                else
                {
                    output = (int)((sample * -m_minValue) - 0.5);
                }

                output /=  (m_maxValue + 1);

                for (int c = 0; c < channel; c++)
                {
                    audioData[i + c] = output;
                }
            }
        }
    }
}
