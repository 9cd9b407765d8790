/*
 * Static helpers that convert between decibels and linear gain, fold interleaved multichannel
 * buffers into one peak-normalized channel, rescale buffers by their peak, and convert between
 * milliseconds, seconds and sample counts. Each method works only on its arguments, except the two
 * single-argument time conversions, which read the sample rate from Globals.Settings.
 */
using System;
using GameSynth.DSP;

namespace GameSynth.DSP
{
    public sealed class Converter
    {
        /// <summary>
        /// The private constructor keeps the class from being instantiated, so every member is used
        /// statically.
        /// </summary>
        private Converter() { }

        /// <summary>
        /// Multiplying by 0.05 is dividing by 20, so -6 dB gives 10^-0.3, about 0.501, and +20 dB
        /// gives 10.
        /// </summary>
        public static float DBToLinear(float dB)
        {
            // if dB is less than or equal to the noise floor, set the linear equivalent to 0 to avoid tiny numbers
            return (dB <= -96.0f ? 0.0f : (float)Math.Pow(10.0, dB * 0.05f));
        }

        /// <summary>
        /// This is the inverse of DBToLinear: 0.5 gives about -6.02. Zero or negative input returns
        /// the same -96 floor, so a round trip through both methods only holds above that floor.
        /// </summary>
        public static float LinearToDB(float linear)
        {
            return (linear > 0.0f) ? (float)(20.0f * Math.Log10(linear)) : - 96.0f;
        }

        /// Converts multi-channel data to mono by averaging equally.
        /// It also normalizes the data before returning it.
        public static float[] MultiChannelToMono(float[] data, int channels)
        {
            // Data is interleaved frame by frame at index i * channels + j. Samples left over that
            // do not fill a whole frame are dropped by the integer division.
            int numSamples = data.Length / channels;

            float[] converted = new float[numSamples];

            // average channels
            for (int i = 0; i < numSamples; ++i)
            {
                converted[i] = 0.0f;
                for (int j = 0; j < channels; ++j)
                {
                    // Channels are summed rather than divided by the count, and the peak division
                    // below makes that scale irrelevant.
                    converted[i] += data[i * channels + j];
                }
            }

            // normalize to 1
            float max = 0.0f;
            for (int i = 0; i < converted.Length; ++i)
            {
                if (Math.Abs(converted[i]) > max)
                    max = Math.Abs(converted[i]);
            }

            // An all-silent buffer stays all zeros instead of being divided by zero.
            if (max != 0.0f)
            {
                for (int i = 0; i < converted.Length; ++i)
                {
                    converted[i] /= max;
                }
            }

            return converted;
        }

        /// <summary>
        /// Scales the buffer in place so its largest absolute sample is exactly 1, and returns the
        /// old peak. For example, [0.5, -0.25] becomes [1, -0.5] and returns 0.5, while an all-zero
        /// buffer is left untouched and returns 0.
        /// </summary>
        public static float Normalize(float[] data)
        {
            float max = 0.0f;
            for (int i = 0; i < data.Length; ++i)
            {
                if (Math.Abs(data[i]) > max)
                    max = Math.Abs(data[i]);
            }

            if (max != 0.0f)
            {
                for (int i = 0; i < data.Length; ++i)
                {
                    data[i] /= max;
                }
            }

            return max;
        }

        /// Normalize if the value has exceeded 1.0 (0dB).
        /// This can occur by operations such as multiple notes being on at once with GigEngine.
        public static float NormalizeIfOverOne(float[] data)
        {
            float max = 0.0f;
            for (int i = 0; i < data.Length; ++i)
            {
                if (Math.Abs(data[i]) > max)
                    max = Math.Abs(data[i]);
            }

            // Only peaks above 1 are pulled down to 1, so quieter buffers keep their level. The
            // measured peak is returned either way.
            if (max > 1.0f)
            {
                for (int i = 0; i < data.Length; ++i)
                {
                    data[i] /= max;
                }
            }

            return max;
        }

        /// <summary>
        /// Truncates toward zero: 10 ms at 44100 Hz gives 441 samples, and 10.01 ms gives 441 as
        /// well.
        /// </summary>
        public static int MsToSample(float ms)
        {
            return (int)(ms * 0.001f * Globals.Settings.SampleRate);
        }

        public static float SampleToMS(int sample)
        {
            return 1000.0f * sample / Globals.Settings.SampleRate;
        }

        public static int MsToSample(float ms, float fs)
        {
            return (int)(ms * 0.001f * fs);
        }

        public static float SampleToMS(int sample, float fs)
        {
            return 1000.0f * sample / fs;
        }

        /// <summary>
        /// Unlike MsToSample, this rounds to the nearest sample for positive input: 0.0126 s at
        /// 1000 Hz gives 13, where MsToSample(12.6f, 1000) gives 12.
        /// </summary>
        public static int SecondsToSample(float s, float fs)
        {
            return (int)(s * fs + 0.5f);
        }

        public static float SampleToSeconds(int sample, float fs)
        {
            return sample / fs;
        }
    }
}
