using System;

namespace GameSynth.Data.Patches.Creature
{
    /// <summary>
    /// An implementation of a Biquad filter.
    /// Based on the code found at:
    /// http://www.musicdsp.org/files/Audio-EQ-Cookbook.txt
    /// http://www.musicdsp.org/archive.php?classid=3#236
    /// </summary>
    public class Biquad
    {             
        float A;
        float w0;
        float a_q;
        float a_q_db;
        float S;
        float a_s;
        float b0;
        float b1;
        float b2;
        float a0;
        float a1;
        float a2;

        float x1;
        float x2;
        float y1;
        float y2;

        /// <summary>
        /// Initializes a new instance of the <see cref="Biquad"/> class.
        /// </summary>
        /// <param name="frequency">The frequency.</param>
        /// <param name="gain">The gain.</param>
        /// <param name="Q">The q.</param>
        public Biquad(float frequency, float gain, float Q)
        {
            // Only w0 and a_q from Init feed the coefficients set below.
            Init(frequency, gain, Q);

            // set the gain of this filter to 1
            b0 = a_q;
            b1 = 0;
            b2 = -a_q;
            a0 = 1 + a_q;
            a1 = -2 * (float)Math.Cos(w0);
            a2 = 1 - a_q;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="frequency">The frequency.</param>
        /// <param name="gain">The gain.</param>
        /// <param name="Q">The q.</param>
        private void Init(float frequency, float gain, float Q)
        {
            A = (float)Math.Pow(10, gain / 40);
            w0 = GameSynth.Globals.Settings.AngularFreqScaler * frequency;
            a_q = (float)Math.Sin(w0) / (2 * Q);
            a_q_db = (float)Math.Sin(w0) / 2 * (float)Math.Pow(10, Q / 20);
            S = 1;
            a_s = (float)Math.Sin(w0) / 2 * (float)Math.Sqrt((A + 1 / A) * (1 / S - 1) + 2);
        }

        /// <summary>
        /// Ticks the specified x0.
        /// </summary>
        /// <param name="x0">The x0.</param>
        /// <returns>The filtered sample</returns>
        public float Tick(float x0)
        {
            // Each coefficient is divided by a0 on every tick. The history values start at 0, so
            // output begins from silence.
            float y0 = (b0 / a0) * x0 + (b1 / a0) * x1 + (b2 / a0) * x2 - (a1 / a0) * y1 - (a2 / a0) * y2;
           
            // shift data around for the next iteration
            y2 = y1;
            y1 = y0;

            x2 = x1;
            x1 = x0;

            return y0;
        }
    }
}
