/*
 * Provides two analysis helpers. One is an envelope follower that turns samples into a smoothed
 * amplitude curve. The other is a table of auditory bands whose centre frequencies and widths are
 * filled in from a frequency range. InitializeERBBands must run before Band.Bands is read, since
 * the array starts with null entries.
 */
using System;
using System.Windows.Forms;

namespace GameSynth.DSP
{
    class AmplitudeEnvelope
    {
        public static float[] Extract(float[] input, float sampleRate, float attack, float release)
        {
            // The coefficients make the gap between envelope and input shrink to 1% after attack
            // (or release) seconds, since a raised to attack*sampleRate equals 0.01. Rising input
            // uses the attack coefficient and falling input the release one.
            float log = (float)Math.Log(0.01);
            float a = (float)Math.Exp(log / (attack * sampleRate));
            float b = (float)Math.Exp(log / (release * sampleRate));

            float[] output = new float[input.Length];
            float prev = 0.0f;
            for (uint i = 0; i < input.Length; i++)
            {
                float fabsIn = Math.Abs(input[i]);
                if(fabsIn > prev)
                    prev = a * (prev - fabsIn) + fabsIn;
                else
                    prev = b * (prev - fabsIn) + fabsIn;

                output[i] = prev;
            }
            return output;
        }
    }

    /// <summary>
    /// A general core class for sample bands
    /// </summary>
    public class Band
    {
        public static readonly int NumBands = 31; // about the optimal number of bands?

        public static readonly Band[] Bands = new Band[NumBands];

        private float m_centrerFreq;
        public float CenterFreq { get { return m_centrerFreq; } set { m_centrerFreq = value; } }
        private float m_bandWidth;
        public float BandWidth { get { return m_bandWidth; } set { m_bandWidth = value; } }
        private uint m_numFFTBins;
        public uint NumFFTBins { get { return m_numFFTBins; } set { m_numFFTBins = value; } }

        /// <summary>
        /// Band width is a function of the center frequency... 
        /// 
        /// In Hz
        /// </summary>
        public static void InitializeERBBands(float lowFreq, float highFreq)
        {
            float earQ = 9.26449f;
            float minBW = 24.7f;

            for (int i = 0; i < NumBands; i++)
            {
                int reversedIndex = NumBands - 1 - i;
                Bands[reversedIndex] = new Band();
                // Centres are spaced evenly on a log scale of f + earQ*minBW. Since i = 0 gives
                // exactly highFreq and lands in the last slot, the array runs from low to high,
                // and the lowest centre sits one step above lowFreq.
                Bands[reversedIndex].CenterFreq = -(earQ * minBW) +
                    (float)Math.Exp((float)i * (-Math.Log(highFreq + (earQ * minBW)) + Math.Log(lowFreq + (earQ * minBW))) / NumBands) *
                    (highFreq + (earQ * minBW));

                float fc = Bands[reversedIndex].CenterFreq;
                // The width grows quadratically with the centre frequency: about 28.5 Hz near 0 Hz
                // and about 128 Hz at 1 kHz.
                Bands[reversedIndex].BandWidth =
                    6.23e-6f * fc * fc + 0.09339f * fc + 28.52f;
            }
            return;
        }
    }
}
