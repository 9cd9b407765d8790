using System;

namespace GameSynth.DSP
{
    /// <summary>
    /// A simple 3 band EQ
    /// </summary>
    public class EQ3Bands
    {
        /// <summary>
        /// Initializes the 3 Bands EQ
        /// </summary>
        /// <param name="lowfreq">The lowfreq.</param>
        /// <param name="highfreq">The highfreq.</param>
        public void Init(float lowfreq, float highfreq)
        {
            // Set filter parameters
            lf = 2.0 * Math.Sin(Math.PI * ((double)lowfreq / Globals.Settings.SampleRate));
            // lf and hf are 2·sin(π·f/fs), using the sample rate read at this point, so Init must
            // be called again after the rate changes. E.g. 880 Hz at 44100 Hz gives about 0.125.
            hf = 2.0 * Math.Sin(Math.PI * ((double)highfreq / Globals.Settings.SampleRate));

            // Init also clears all filter and delay state.
            f1p0 = 0.0;
            f1p1 = 0.0;
            f1p2 = 0.0;
            f1p3 = 0.0;

            f2p0 = 0.0;
            f2p1 = 0.0;
            f2p2 = 0.0;
            f2p3 = 0.0;

            sdm1 = 0.0;
            sdm2 = 0.0;
            sdm3 = 0.0;

            // Default to pass-through.
            lg = 1.0;
            mg = 1.0;
            hg = 1.0;
        }

        /// <summary>
        /// Sets the low, mid, and high band gains.
        /// </summary>
        /// <param name="lowGain">The low gain.</param>
        /// <param name="midGain">The mid gain.</param>
        /// <param name="highGain">The high gain.</param>
        public void SetGains(float lowGain, float midGain, float highGain)
        {
            lg = lowGain;
            mg = midGain;
            hg = highGain;
        }

        /// <summary>
        /// Process the specified input audio sample.
        /// </summary>
        /// <param name="input">The input audio sample.</param>
        /// <returns>The processed audio sample.</returns>
        public float Tick(float input)
        {
            // Four cascaded one-pole low-pass stages per band. vsa is added only to the first
            // stage of each band.
            f1p0 += (lf * (input - f1p0)) + vsa;
            f1p1 += (lf * (f1p0 - f1p1));
            f1p2 += (lf * (f1p1 - f1p2));
            f1p3 += (lf * (f1p2 - f1p3));

            double low = f1p3;

            f2p0 += (hf * (input - f2p0)) + vsa;
            f2p1 += (hf * (f2p0 - f2p1));
            f2p2 += (hf * (f2p1 - f2p2));
            f2p3 += (hf * (f2p2 - f2p3));

            double high, mid;

            // high is the input from three samples earlier minus the high-cutoff low-pass, and mid
            // is what is left after removing low and high. With all gains at 1, the output is
            // exactly the input delayed by three samples.
            high = sdm3 - f2p3;
            mid = sdm3 - (high + low);

            // Scale by gains.
            low *= lg;
            mid *= mg;
            high *= hg;

            // Shifted after use so sdm3 always holds the input from three ticks earlier.
            sdm3 = sdm2;
            sdm2 = sdm1;
            sdm1 = input;

            return (float)(low + mid + high);
        }

        // VSA - about 2^(-32)
        static double vsa = (1.0 / 4294967295.0);
       
        double lf, f1p0, f1p1, f1p2, f1p3, hf, f2p0, f2p1, f2p2, f2p3;
        double sdm1, sdm2, sdm3;
        double lg, mg, hg;

    }
}
