/*
 * Computes magnitude responses of biquad filters for plotting. Both public response methods take
 * per-point values of z^-1 and z^-2 from a static cache keyed by integer sample rate and point
 * count, evaluate H(z) = (c0 + c1 z^-1 + c2 z^-2) / (1 + c3 z^-1 + c4 z^-2) at each point, and
 * take its squared magnitude. BiquadsToFrequencyResponse multiplies these across enabled filters
 * and converts to dB or amplitude; GetFrequencyResponseFromFilter maps one filter's dB onto 0..1
 * for drawing. The cache is a static Dictionary that only grows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace GameSynth.DSP
{
    /// <summary>
    /// This class is used to plot frequency response, the approach was based
    /// off the article http://dsp.stackexchange.com/questions/2931/how-to-plot-the-transfer-function-of-a-filter
    /// </summary>
    public class EQCurveUtils
    {
        public enum Unit
        {
            dB,
            Amplitude
        }

        /// <summary>
        /// Per-point frequency in Hz plus the real and imaginary parts of z^-1 (the ...1 arrays)
        /// and z^-2 (the ...2 arrays), all of one length.
        /// </summary>
        private class FrequencyRangesCache
        {
            public float[] Hz;
            public float[] ZReal1;
            public float[] ZImg1;
            public float[] ZReal2;
            public float[] ZImg2;

            public FrequencyRangesCache(int length)
            {
                Hz = new float[length];
                ZReal1 = new float[length];
                ZImg1 = new float[length];
                ZReal2 = new float[length];
                ZImg2 = new float[length];
            }
        }

        /// <summary>
        /// Outer key is the sample rate truncated to int, inner key the point count; 44100.5 and
        /// 44100 share an entry.
        /// </summary>
        private static Dictionary<int, Dictionary<int,FrequencyRangesCache>> FrequencyRanges = new Dictionary<int, Dictionary<int,FrequencyRangesCache>>();

        /// <summary>
        /// Combined frequency response of the enabled filters
        /// </summary>
        /// <param name="length">Number of points to plot frequency response</param>
        public static EQCurveData BiquadsToFrequencyResponse(List<MultiTypesEQFilter> filters, float sampleRate = 44100, int length = 512, 
            Unit type = Unit.dB , float upperLimit = 12f, float lowerLimit = -24f)
        {
            // Starting every point at power 1 makes an empty or all-disabled list come out as 0
            // dB, or amplitude 1.
            var assemble = new float[length];

            for (int i = 0; i < length; i++)
            {
                assemble[i] = 1;
            }

            FrequencyRangesCache frequencyRanges = CreateFrequencyRangesCache(length, sampleRate);

            foreach (var filter in filters)
            {
                if (!filter.Enable)
                {
                    continue;
                }

                var coefs = filter.FilterCoefficients;

                for (int i = 0; i < length; i++)
                {
                    // b0/b1 build the real and imaginary parts of the numerator and a0/a1 those of
                    // the denominator; coefs[0..2] are numerator terms, coefs[3..4] feedback
                    // terms, and the leading denominator term is fixed at 1.
                    float b0, b1;
                    float a0, a1;

                    b0 = coefs[0];
                    b1 = 0f;
                    a0 = 1;
                    a1 = 0f;

                    b0 += coefs[1] * frequencyRanges.ZReal1[i];
                    b1 += coefs[1] * frequencyRanges.ZImg1[i];

                    a0 += coefs[3] * frequencyRanges.ZReal1[i];
                    a1 += coefs[3] * frequencyRanges.ZImg1[i];

                    b0 += coefs[2] * frequencyRanges.ZReal2[i];
                    b1 += coefs[2] * frequencyRanges.ZImg2[i];

                    a0+= coefs[4] * frequencyRanges.ZReal2[i];
                    a1 += coefs[4] * frequencyRanges.ZImg2[i];

                    // Complex division N/D is done as N * conj(D) / |D|^2; the squared magnitude
                    // is multiplied in because filters in series multiply their responses.
                    float a3 = (a0 * a0 + a1 * a1);
                    float real = (b0 * a0 + b1 * a1) / a3;
                    float img = (b1 * a0 - b0 * a1) / a3;

                    assemble[i] *= real * real + img * img;
                }
                 
            }

            // assemble holds power, so dB is 10 * log10 (power 4 gives 6.02 dB) and amplitude is
            // its square root (2).
            if (type == Unit.dB)
            {
                for (int i = 0; i < assemble.Length; i++)
                {
                    assemble[i] = 10f * (float)Math.Log10(assemble[i]);
                }
            }
            else
            {
                for (int i = 0; i < assemble.Length; i++)
                {
                    assemble[i] = (float)Math.Sqrt(assemble[i]);
                }
            }

            // upperLimit and lowerLimit are only passed through; values are not clamped to them.
            // FrequencyRange is the cached Hz array itself, so writing into it changes the cache
            // for later calls.
            EQCurveData eqCurveData = new EQCurveData {
                FrequencyResponse = assemble,
                ResponseUnit = type,
                UpperLimit = upperLimit,
                LowerLimit = lowerLimit,
                FrequencyRange = frequencyRanges.Hz
            };

            return eqCurveData; 
        }

        /// <summary>
        /// Uses bounds 0 to 20000 Hz, unlike the cache's range of 20 Hz up to a Nyquist-capped top,
        /// so an index here does not match the same relative position in FrequencyRange.
        /// </summary>
        public static float IndexToFrequency(float indexZeroToOne) 
        {
            return AudioUtils.IndexToExp(indexZeroToOne, 0, 20000f, 1000f);
        }

        public static float FrequencyToIndex(float frequency)
        {
            return AudioUtils.ExpToIndex(frequency, 0, 20000f, 1000f);
        }

        /// <summary>
        /// The X axis is number of point. 0f - (numberOfPoint-1)
        /// The Y axis is value of frequency response in dB, mapped so that -24 dB is 0
        /// and 12 dB is 1f, never below 0.
        /// </summary>
        /// <param name="numberOfPoint">
        /// The number of point that will plotted on the graph,
        /// it must be more than 0.
        /// </param>
        public static PointF[] GetFrequencyResponseFromFilter(MultiModeFilter.Type type, float cutoff, float q, int numberOfPoint)
        {
            if (numberOfPoint <= 0)
            {
                throw new ArgumentException("The number of point can not be less than 0.");
            }

            if (type == MultiModeFilter.Type.Lowpass24dB)
            {
                throw new NotImplementedException("Frequency response of Lowpass24dB was not implemented.");
            }

            PointF[] buffer = new PointF[numberOfPoint];

            // Sample rate comes from global settings, and cutoff divided by it gives the
            // normalized Fc; 1000 Hz at 44100 Hz gives about 0.0227.
            float sampleRate =  Globals.Settings.SampleRate;
            FrequencyRangesCache frequencyRanges = CreateFrequencyRangesCache(numberOfPoint, sampleRate); 
           
            float[] coefs = new MultiModeFilter(type) { Fc = cutoff / sampleRate, Q = q }.FilterCoeff;

            for (int i = 0; i < numberOfPoint; i++)
            {
                float b0, b1;
                float a0, a1;

                b0 = coefs[0];
                b1 = 0f;
                a0 = 1;
                a1 = 0f;

                b0 += coefs[1] * frequencyRanges.ZReal1[i];
                b1 += coefs[1] * frequencyRanges.ZImg1[i];
                a0 += coefs[3] * frequencyRanges.ZReal1[i];
                a1 += coefs[3] * frequencyRanges.ZImg1[i];
                b0 += coefs[2] * frequencyRanges.ZReal2[i];
                b1 += coefs[2] * frequencyRanges.ZImg2[i];
                a0 += coefs[4] * frequencyRanges.ZReal2[i];
                a1 += coefs[4] * frequencyRanges.ZImg2[i];

                float a3 = (a0 * a0 + a1 * a1);
                float real = (b0 * a0 + b1 * a1) / a3;
                float img = (b1 * a0 - b0 * a1) / a3;

                float amplitude = (real * real + img * img);
                float value = 0f;

                // Maps dB so -24 gives 0, 0 gives 0.667 and 12 gives 1; lower values clamp to 0,
                // values above 12 dB exceed 1, and a zero power skips the logarithm and stays 0.
                if (amplitude > 0)
                {
                    value = (10f * (float)Math.Log10(amplitude) + 24f) / 36f;
                    value = Math.Max(value, 0f);
                }

                // X is the point index, not the frequency.
                buffer[i] = new PointF(i, value);
            }

            return buffer;
        }

        private static FrequencyRangesCache CreateFrequencyRangesCache(int length, float sampleRate)
        { 
            int intSampleRate = (int) sampleRate;

            if (!FrequencyRanges.ContainsKey(intSampleRate))
            {
                FrequencyRanges.Add(intSampleRate, new Dictionary<int, FrequencyRangesCache>());
            }

            FrequencyRangesCache frequencyRanges;

            if (FrequencyRanges[intSampleRate].ContainsKey(length))
            {
                frequencyRanges = FrequencyRanges[intSampleRate][length];
            }
            else
            {
                frequencyRanges = new FrequencyRangesCache(length);
                // Dividing by length, not length - 1, puts the last point at index (length - 1) /
                // length, below 1.
                float maxIndex = length;

                for (int i = 0; i < length; i++)
                {
                    // Top frequency is 20 kHz or Nyquist, whichever is lower: 44100 gives 20000,
                    // 32000 gives 16000.
                    float maxFrequency = Math.Min(20000f, sampleRate/2f);
                    float hz = AudioUtils.IndexToExp(i / maxIndex, 20, maxFrequency, 1000f);
                    frequencyRanges.Hz[i] = hz;

                    // hz / sampleRate * 2 is frequency relative to Nyquist, so x is minus the
                    // angular frequency and cos/sin give z^-1 = e^(-j omega); doubling x gives
                    // z^-2.
                    float hz_over_srnyquist = hz / sampleRate * 2;
                    float x = -(float)Math.PI * hz_over_srnyquist;
                    frequencyRanges.ZReal1[i] = (float)Math.Cos(x);
                    frequencyRanges.ZImg1[i] = (float)Math.Sin(x);
                    x *= 2;
                    frequencyRanges.ZReal2[i] = (float)Math.Cos(x);
                    frequencyRanges.ZImg2[i] = (float)Math.Sin(x);
                }

                FrequencyRanges[intSampleRate].Add(length, frequencyRanges);
            }
            return frequencyRanges;
        }

        /// <summary>
        /// Maps 0..1 onto minimum..maximum along (base^x - 1) / (base - 1); with base 10, x = 0.5
        /// lands at 0.240 of the range. baseValue must not be 1, or the divisor is zero.
        /// </summary>
        private static float LinearToExpScale(float linearRandom, float baseValue, float minimum, float maximum)
        {
            float range = maximum - minimum;
            return (float)(Math.Pow(baseValue, linearRandom) - 1) / (baseValue - 1) * range + minimum;
        }
    }
}
