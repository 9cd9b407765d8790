/*
 * Maps parameter values between three forms: a 0–1 inner value, a linear value inside the bounds,
 * and a display value on a log, log-dB, exponential, cubic or pitch curve. It also converts
 * between dB and amplitude, normalizes power spectra, runs an old radix-2 FFT, resamples through
 * Src, applies a per-block gain ramp and wraps WAV files into AudioFile objects. The scale
 * dispatchers send each NumberParameter.Scale to a matching forward or inverse helper, and every
 * exponential curve gets its shape from GetExpBase. WAVFileManager keeps one loaded WaveFile,
 * keyed by its path. ResampleCache stores the original samples plus one converted copy per
 * requested rate, so Init must run before any Get.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using GameSynth.Data;
using GameSynth.DSP;

using tsugi.DSP;



namespace GameSynth
{
    public static class AudioUtils
    {
        private const float DIVISOR = 32768.0f;
        private const string INVALID_BOUND_ERROR_MSG = "The lower bound is greater than the upper bound.";
        private const string INVALID_LOW_OR_MID_BOUND_ERROR_MSG = "The lower bound must be lower than the middle point.";
        private const string INVALID_HIGH_OR_MID_BOUND_ERROR_MSG = "The upper bound must be higher than the middle point.";

        #region
        /// <summary>
        /// Turns raw FFT power bins into 0–1 display heights on a warped dB axis. Each bin is
        /// divided by the FFT size twice, converted with 20·log10, bent by LinearToLog and then
        /// normalized over maximumDB − minimumDB. A zero or negative bin is treated as minimumDB
        /// and ends up as 0. The output array has the same length as the input.
        /// </summary>
        public static float[] RawPowerSpectrumToInnerValue(float[] powerSpectrum, float originalFFTSize, float minimumDB = -96f, float maximumDB = 0f)
        {
            var result = new float[powerSpectrum.Length];

            var range = maximumDB - minimumDB;

            for (int i = 0; i < result.Length; ++i)
            {
                // Divides by originalFFTSize twice to remove the N² growth an unnormalized
                // transform puts into power values.
                var powerSpectrumShifted = powerSpectrum[i] / originalFFTSize / originalFFTSize;

                //Value in dB
                var tempMagnitudeInDB = powerSpectrumShifted > 0 ? (float)(20.0 * Math.Log10(powerSpectrumShifted)) : minimumDB;

                // LinearToLog clamps the dB value into [minimumDB, maximumDB] and bends it upward.
                // With the defaults (−96..0, range 96), −48 dB becomes 96·ln(49)/ln(97) − 96 ≈
                // −14.33 dB, which normalizes to about 0.851.
                tempMagnitudeInDB = LinearToLog(tempMagnitudeInDB, minimumDB, maximumDB);

                //Caution the data is in log 
                if (tempMagnitudeInDB > maximumDB)
                {
                    result[i] = 1f;
                }

                // This if/else writes the stored value: 0 below minimumDB, otherwise the warped dB
                // shifted by minimumDB and divided by the range. Because the warp already clamped
                // it, the result lies in 0..1.
                if (tempMagnitudeInDB < minimumDB)
                {
                    result[i] = 0f;
                }
                else
                {
                    result[i] = (tempMagnitudeInDB - minimumDB) / range;
                }
            }

            return result;
        }
        #endregion

        #region IRandomize scale related
        /// <summary>
        /// Inverts a display value to a linear value inside [lowerBound, upperBound] by applying
        /// the inverse of the curve chosen by scale. Log and LogDB share LogToLinear. The Exp cases
        /// differ only in the midPoint passed to ExpToLinear. Pitch2Octave and Cubic return the 0–1
        /// results of their own helpers instead. Any other scale just clamps the display value into
        /// the bounds.
        /// </summary>
        public static float DisplayValueToLinearValue(float displayValue, NumberParameter.Scale scale, float lowerBound, float upperBound)
        {
            switch (scale)
            {
                case NumberParameter.Scale.Log:
                    return LogToLinear(displayValue, lowerBound, upperBound);
                case NumberParameter.Scale.LogDB:
                    return LogToLinear(displayValue, lowerBound, upperBound);
                case NumberParameter.Scale.Exp0Center:
                    return ExpToLinear(displayValue, lowerBound, upperBound, 0);
                case NumberParameter.Scale.Exp01Center:
                    return ExpToLinear(displayValue, lowerBound, upperBound, 0.1f);
                case NumberParameter.Scale.Exp05Center:
                    return ExpToLinear(displayValue, lowerBound, upperBound, 0.5f);
                case NumberParameter.Scale.Exp1Center:
                    return ExpToLinear(displayValue, lowerBound, upperBound, 1f);
                case NumberParameter.Scale.Exp10Center:
                    return ExpToLinear(displayValue, lowerBound, upperBound, 10f);
                case NumberParameter.Scale.Exp100Center:
                    return ExpToLinear(displayValue, lowerBound, upperBound, 100f);
                case NumberParameter.Scale.Exp500Center:
                    return ExpToLinear(displayValue, lowerBound, upperBound, 500f);
                case NumberParameter.Scale.Exp1000Center:
                    return ExpToLinear(displayValue, lowerBound, upperBound, 1000f);
                // The midpoint sits 5% of the range above lowerBound. For 20..20000 that gives
                // 19980·0.05 + 20 = 1019; FrequencyNarrow uses 25%, which gives 5015.
                case NumberParameter.Scale.FrequencyWide:
                    return ExpToLinear(displayValue, lowerBound, upperBound, (upperBound - lowerBound) * 0.05f + lowerBound);
                case NumberParameter.Scale.FrequencyNarrow:
                    return ExpToLinear(displayValue, lowerBound, upperBound, (upperBound - lowerBound) * 0.25f + lowerBound);
                // Both duration scales put the midpoint one twelfth of the range above lowerBound,
                // so 0..12 gives a midpoint of 1.
                case NumberParameter.Scale.DurationWithInfinity:
                    return ExpToLinear(displayValue, lowerBound, upperBound, (upperBound - lowerBound) / 12 + lowerBound);
                case NumberParameter.Scale.Duration:
                    return ExpToLinear(displayValue, lowerBound, upperBound, (upperBound - lowerBound) / 12 + lowerBound);
                // Ten octaves are assumed above lowerBound, so the display pitch is divided by
                // lowerBound·1024 and clamped to 0..1.
                case NumberParameter.Scale.Pitch2Octave:
                    return PitchScaleHzToInnervalue(10, lowerBound, displayValue);
                case NumberParameter.Scale.Cubic:
                    return CubicScaleToInnerValue(displayValue, lowerBound, upperBound);
                default:
                    return MathUtils.Clamp(displayValue, lowerBound, upperBound);
            }
        }

        /// <summary>
        /// Forward counterpart of DisplayValueToLinearValue: takes a linear value inside the bounds
        /// and bends it onto the display curve with the same per-scale midpoints. Values outside
        /// the bounds are clamped by the helpers. The exception is Pitch2Octave, which treats
        /// linearValue as a 0–1 fraction.
        /// </summary>
        public static float LinearValueToDisplayValue(float linearValue, NumberParameter.Scale scale, float lowerBound, float upperBound)
        {
            switch (scale)
            {
                case NumberParameter.Scale.Log:
                    return LinearToLog(linearValue, lowerBound, upperBound);
                case NumberParameter.Scale.LogDB:
                    return LinearToLog(linearValue, lowerBound, upperBound);
                case NumberParameter.Scale.Exp0Center:
                    return LinearToExp(linearValue, lowerBound, upperBound, 0);
                case NumberParameter.Scale.Exp01Center:
                    return LinearToExp(linearValue, lowerBound, upperBound, 0.1f);
                case NumberParameter.Scale.Exp05Center:
                    return LinearToExp(linearValue, lowerBound, upperBound, 0.5f);
                case NumberParameter.Scale.Exp1Center:
                    return LinearToExp(linearValue, lowerBound, upperBound, 1f);
                case NumberParameter.Scale.Exp10Center:
                    return LinearToExp(linearValue, lowerBound, upperBound, 10f);
                case NumberParameter.Scale.Exp100Center:
                    return LinearToExp(linearValue, lowerBound, upperBound, 100f);
                case NumberParameter.Scale.Exp500Center:
                    return LinearToExp(linearValue, lowerBound, upperBound, 500f);
                case NumberParameter.Scale.Exp1000Center:
                    return LinearToExp(linearValue, lowerBound, upperBound, 1000f);
                case NumberParameter.Scale.FrequencyWide:
                    return LinearToExp(linearValue, lowerBound, upperBound, (upperBound - lowerBound) * 0.05f + lowerBound);
                case NumberParameter.Scale.FrequencyNarrow:
                    return LinearToExp(linearValue, lowerBound, upperBound, (upperBound - lowerBound) * 0.25f + lowerBound);
                case NumberParameter.Scale.DurationWithInfinity:
                    return LinearToExp(linearValue, lowerBound, upperBound, (upperBound - lowerBound) / 12 + lowerBound);
                case NumberParameter.Scale.Duration:
                    return LinearToExp(linearValue, lowerBound, upperBound, (upperBound - lowerBound) / 12 + lowerBound);
                case NumberParameter.Scale.Pitch2Octave:
                    return InnerValueToPitchScaleHz(10, lowerBound, linearValue);
                case NumberParameter.Scale.Cubic:
                    return InnerValueToCubicScale(linearValue, lowerBound, upperBound);
                default:
                    return MathUtils.Clamp(linearValue, lowerBound, upperBound);
            }
        }

        /// <summary>
        /// Maps a 0–1 inner value (for example a slider position) to its display value. Each curve
        /// helper returns lowerBound at or below 0 and upperBound at or above 1. LogDB is handled
        /// apart from Log because it first places the index linearly inside the dB range.
        /// </summary>
        public static float InnerValueToDisplayValue(float innerValue, NumberParameter.Scale scale, float lowerBound, float upperBound)
        {
            switch (scale)
            {
                case NumberParameter.Scale.Log:
                    return IndexToLog(innerValue, lowerBound, upperBound);
                case NumberParameter.Scale.LogDB:
                    return IndexToLogDB(innerValue, lowerBound, upperBound);
                case NumberParameter.Scale.Exp0Center:
                    return IndexToExp(innerValue, lowerBound, upperBound, 0);
                case NumberParameter.Scale.Exp01Center:
                    return IndexToExp(innerValue, lowerBound, upperBound, 0.1f);
                case NumberParameter.Scale.Exp05Center:
                    return IndexToExp(innerValue, lowerBound, upperBound, 0.5f);
                case NumberParameter.Scale.Exp1Center:
                    return IndexToExp(innerValue, lowerBound, upperBound, 1f);
                case NumberParameter.Scale.Exp10Center:
                    return IndexToExp(innerValue, lowerBound, upperBound, 10f);
                case NumberParameter.Scale.Exp100Center:
                    return IndexToExp(innerValue, lowerBound, upperBound, 100f);
                case NumberParameter.Scale.Exp500Center:
                    return IndexToExp(innerValue, lowerBound, upperBound, 500f);
                case NumberParameter.Scale.Exp1000Center:
                    return IndexToExp(innerValue, lowerBound, upperBound, 1000f);
                case NumberParameter.Scale.FrequencyWide:
                    return IndexToExp(innerValue, lowerBound, upperBound, (upperBound - lowerBound) * 0.05f + lowerBound);
                case NumberParameter.Scale.FrequencyNarrow:
                    return IndexToExp(innerValue, lowerBound, upperBound, (upperBound - lowerBound) * 0.25f + lowerBound);
                case NumberParameter.Scale.DurationWithInfinity:
                    return IndexToExp(innerValue, lowerBound, upperBound, (upperBound - lowerBound) / 12 + lowerBound);
                case NumberParameter.Scale.Duration:
                    return IndexToExp(innerValue, lowerBound, upperBound, (upperBound - lowerBound) / 12 + lowerBound);
                // Linear in Hz: 0.5 with lowerBound 20 gives 0.5·1024·20 = 10240 Hz.
                case NumberParameter.Scale.Pitch2Octave:
                    return InnerValueToPitchScaleHz(10, lowerBound, innerValue);
                case NumberParameter.Scale.Cubic:
                    return InnerValueToCubicScale(innerValue, lowerBound, upperBound);
                // Plain linear scale with clamping: inner 0.25 on 0..200 gives 50, and anything
                // above 1 gives 200.
                default:
                    if (innerValue > 1f)
                        return upperBound;
                    if (innerValue < 0f)
                        return lowerBound;
                    else
                        return innerValue * (upperBound - lowerBound) + lowerBound;
            }
        }

        /// <summary>
        /// Inverse of InnerValueToDisplayValue: returns the 0–1 position that would produce
        /// displayValue on the given scale. Values outside the bounds map to 0 or 1.
        /// </summary>
        public static float DisplayValueToInnerValue(float displayValue, NumberParameter.Scale scale, float lowerBound, float upperBound)
        {
            switch (scale)
            {
                case NumberParameter.Scale.Log:
                    return LogToIndex(displayValue, lowerBound, upperBound);
                case NumberParameter.Scale.LogDB:
                    return LogDBToIndex(displayValue, lowerBound, upperBound);
                case NumberParameter.Scale.Exp0Center:
                    return ExpToIndex(displayValue, lowerBound, upperBound, 0);
                case NumberParameter.Scale.Exp01Center:
                    return ExpToIndex(displayValue, lowerBound, upperBound, 0.1f);
                case NumberParameter.Scale.Exp05Center:
                    return ExpToIndex(displayValue, lowerBound, upperBound, 0.5f);
                case NumberParameter.Scale.Exp1Center:
                    return ExpToIndex(displayValue, lowerBound, upperBound, 1f);
                case NumberParameter.Scale.Exp10Center:
                    return ExpToIndex(displayValue, lowerBound, upperBound, 10f);
                case NumberParameter.Scale.Exp100Center:
                    return ExpToIndex(displayValue, lowerBound, upperBound, 100f);
                case NumberParameter.Scale.Exp500Center:
                    return ExpToIndex(displayValue, lowerBound, upperBound, 500f);
                case NumberParameter.Scale.Exp1000Center:
                    return ExpToIndex(displayValue, lowerBound, upperBound, 1000f);
                case NumberParameter.Scale.FrequencyWide:
                    return ExpToIndex(displayValue, lowerBound, upperBound, (upperBound - lowerBound) * 0.05f + lowerBound);
                case NumberParameter.Scale.FrequencyNarrow:
                    return ExpToIndex(displayValue, lowerBound, upperBound, (upperBound - lowerBound) * 0.25f + lowerBound);
                case NumberParameter.Scale.DurationWithInfinity:
                    return ExpToIndex(displayValue, lowerBound, upperBound, (upperBound - lowerBound) / 12 + lowerBound);
                case NumberParameter.Scale.Duration:
                    return ExpToIndex(displayValue, lowerBound, upperBound, (upperBound - lowerBound) / 12 + lowerBound);
                case NumberParameter.Scale.Pitch2Octave:
                    return PitchScaleHzToInnervalue(10, lowerBound, displayValue);
                case NumberParameter.Scale.Cubic:
                    return CubicScaleToInnerValue(displayValue, lowerBound, upperBound);
                default:
                    // Equal bounds would make the division below 0/0, so a flat range reports
                    // position 0.
                    if (upperBound == lowerBound) return 0;

                    return (Math.Min(Math.Max(displayValue, lowerBound), upperBound) - lowerBound) / (upperBound - lowerBound);
            }
        }

        /// <summary>
        /// Same mapping as the bounds-based InnerValueToDisplayValue, but reads the scale and the
        /// MinValue/MaxValue range from the parameter. The Duration midpoints divide by 12f here,
        /// which gives the same value as the integer 12 used elsewhere.
        /// </summary>
        public static float InnerValueToDisplayValue(float innerValue, IRandomizable param)
        {
            switch (param.Scale)
            {
                case NumberParameter.Scale.Log:
                    return IndexToLog(innerValue, param.MinValue, param.MaxValue);
                case NumberParameter.Scale.LogDB:
                    return IndexToLogDB(innerValue, param.MinValue, param.MaxValue);
                case NumberParameter.Scale.Exp0Center:
                    return IndexToExp(innerValue, param.MinValue, param.MaxValue, 0);
                case NumberParameter.Scale.Exp01Center:
                    return IndexToExp(innerValue, param.MinValue, param.MaxValue, 0.1f);
                case NumberParameter.Scale.Exp05Center:
                    return IndexToExp(innerValue, param.MinValue, param.MaxValue, 0.5f);
                case NumberParameter.Scale.Exp1Center:
                    return IndexToExp(innerValue, param.MinValue, param.MaxValue, 1f);
                case NumberParameter.Scale.Exp10Center:
                    return IndexToExp(innerValue, param.MinValue, param.MaxValue, 10f);
                case NumberParameter.Scale.Exp100Center:
                    return IndexToExp(innerValue, param.MinValue, param.MaxValue, 100f);
                case NumberParameter.Scale.Exp500Center:
                    return IndexToExp(innerValue, param.MinValue, param.MaxValue, 500f);
                case NumberParameter.Scale.Exp1000Center:
                    return IndexToExp(innerValue, param.MinValue, param.MaxValue, 1000f);
                case NumberParameter.Scale.FrequencyWide:
                    return IndexToExp(innerValue, param.MinValue, param.MaxValue, (param.MaxValue - param.MinValue) * 0.05f + param.MinValue);
                case NumberParameter.Scale.FrequencyNarrow:
                    return IndexToExp(innerValue, param.MinValue, param.MaxValue, (param.MaxValue - param.MinValue) * 0.25f + param.MinValue);
                case NumberParameter.Scale.DurationWithInfinity:
                    return IndexToExp(innerValue, param.MinValue, param.MaxValue, (param.MaxValue - param.MinValue) / 12f + param.MinValue);
                case NumberParameter.Scale.Duration:
                    return IndexToExp(innerValue, param.MinValue, param.MaxValue, (param.MaxValue - param.MinValue) / 12f + param.MinValue);
                case NumberParameter.Scale.Pitch2Octave:
                    return InnerValueToPitchScaleHz(10, param.MinValue, innerValue);
                case NumberParameter.Scale.Cubic:
                    return InnerValueToCubicScale(innerValue, param.MinValue, param.MaxValue);
                // Clamps the inner value to 0..1 first, so out-of-range input lands exactly on
                // MinValue or MaxValue.
                default:
                    return Math.Min(Math.Max(innerValue, 0), 1) * (param.MaxValue - param.MinValue) + param.MinValue;
            }
        }

        /// <summary>
        /// Parameter-based inverse mapping: returns the 0–1 position for displayValue using the
        /// parameter's scale and MinValue/MaxValue.
        /// </summary>
        public static float DisplayValueToInnerValue(float displayValue, IRandomizable param)
        {
            switch (param.Scale)
            {
                case NumberParameter.Scale.Log:
                    return LogToIndex(displayValue, param.MinValue, param.MaxValue);
                case NumberParameter.Scale.LogDB:
                    return LogDBToIndex(displayValue, param.MinValue, param.MaxValue);
                case NumberParameter.Scale.Exp0Center:
                    return ExpToIndex(displayValue, param.MinValue, param.MaxValue, 0f);
                case NumberParameter.Scale.Exp01Center:
                    return ExpToIndex(displayValue, param.MinValue, param.MaxValue, 0.1f);
                case NumberParameter.Scale.Exp05Center:
                    return ExpToIndex(displayValue, param.MinValue, param.MaxValue, 0.5f);
                case NumberParameter.Scale.Exp1Center:
                    return ExpToIndex(displayValue, param.MinValue, param.MaxValue, 1f);
                case NumberParameter.Scale.Exp10Center:
                    return ExpToIndex(displayValue, param.MinValue, param.MaxValue, 10f);
                case NumberParameter.Scale.Exp100Center:
                    return ExpToIndex(displayValue, param.MinValue, param.MaxValue, 100f);
                case NumberParameter.Scale.Exp500Center:
                    return ExpToIndex(displayValue, param.MinValue, param.MaxValue, 500f);
                case NumberParameter.Scale.Exp1000Center:
                    return ExpToIndex(displayValue, param.MinValue, param.MaxValue, 1000f);
                case NumberParameter.Scale.FrequencyWide:
                    return ExpToIndex(displayValue, param.MinValue, param.MaxValue, (param.MaxValue - param.MinValue) * 0.05f + param.MinValue);
                case NumberParameter.Scale.FrequencyNarrow:
                    return ExpToIndex(displayValue, param.MinValue, param.MaxValue, (param.MaxValue - param.MinValue) * 0.25f + param.MinValue);
                case NumberParameter.Scale.DurationWithInfinity:
                    return ExpToIndex(displayValue, param.MinValue, param.MaxValue, (param.MaxValue - param.MinValue) / 12f + param.MinValue);
                case NumberParameter.Scale.Duration:
                    return ExpToIndex(displayValue, param.MinValue, param.MaxValue, (param.MaxValue - param.MinValue) / 12f + param.MinValue);
                case NumberParameter.Scale.Pitch2Octave:
                    return PitchScaleHzToInnervalue(10, param.MinValue, displayValue);
                case NumberParameter.Scale.Cubic:
                    return CubicScaleToInnerValue(displayValue, param.MinValue, param.MaxValue);
                // Out-of-range display values return 1 or 0 before the division. For example, 50
                // on 0..200 gives 0.25.
                default:
                    if (displayValue > param.MaxValue) return 1;
                    if (displayValue < param.MinValue) return 0;

                    return (displayValue - param.MinValue) / (param.MaxValue - param.MinValue);
            }
        }
        #endregion

        #region Scale
        /// <summary>
        /// Symmetric cubic curve centred on the middle of the range: inner 0.5 gives (lowerBound +
        /// upperBound)/2, and the ends flatten towards the centre. Example on −12..12: inner 0.75 →
        /// (0.5)³ = 0.125 → (0.125·24 + 0)/2 = 1.5.
        /// </summary>
        public static float InnerValueToCubicScale(float innerValue, float lowerBound, float upperBound)
        {
            if (innerValue <= 0)
                return lowerBound;
            if (innerValue >= 1)
                return upperBound;

            // Moves the index to −1..1 before cubing, so the cube keeps the sign and the curve is
            // odd around the centre.
            innerValue = (float)Math.Pow(innerValue * 2 - 1, 3);

            // Scales the cubed −1..1 value by the range and adds lowerBound + upperBound. Halving
            // that sum puts −1 on lowerBound, 0 on the centre and 1 on upperBound.
            return (innerValue * (upperBound - lowerBound) + lowerBound + upperBound) / 2;
        }

        /// <summary>
        /// Inverse of InnerValueToCubicScale: normalizes the display value to −1..1, takes the
        /// signed cube root and maps it back to 0..1. On −12..12, 1.5 → 0.125 → 0.5 → 0.75.
        /// </summary>
        public static float CubicScaleToInnerValue(float displayValue, float lowerBound, float upperBound)
        {
            if (displayValue <= lowerBound)
                return 0;

            if (displayValue >= upperBound)
                return 1;

            // These two steps map lowerBound to −1, the centre to 0 and upperBound to 1.
            displayValue = displayValue * 2 - (lowerBound + upperBound);
            displayValue /= (upperBound - lowerBound);

            // The sign is split off because Math.Pow and Math.Log do not give real roots of
            // negative numbers. At the exact centre the value is 0, so sign becomes −1, but the
            // root is 0 either way.
            float sign = displayValue > 0 ? 1 : -1;


            // exp(log|x|/3) is the cube root of |x|; at x = 0, log gives −∞ and exp returns 0, so
            // the centre maps to 0.5.
            displayValue = ((float)Math.Exp(Math.Log(Math.Abs(displayValue)) / 3) * sign + 1) / 2;

            return displayValue;
        }

        /// <summary>
        /// Logarithmic curve over [lowerBound, upperBound]: ln(index·range + 1)/ln(range + 1) rises
        /// quickly near 0 and equals 1 at index 1. On 0..100, index 0.1 gives ln 11/ln 101 ≈
        /// 0.5196, which is ≈ 51.96.
        /// </summary>
        public static double IndexToLog(double index, double lowerBound, double upperBound)
        {
            if (index <= 0) return lowerBound;
            if (index >= 1) return upperBound;

            double range = upperBound - lowerBound;

            return (Math.Log((index * range) + 1) / Math.Log(range + 1)) * range + lowerBound;
        }

        /// <summary>
        /// Single-precision twin of the double IndexToLog; the logarithms are still taken in double
        /// and cast once.
        /// </summary>
        public static float IndexToLog(float index, float lowerBound, float upperBound)
        {
            if (index <= 0) return lowerBound;
            if (index >= 1) return upperBound;

            float range = upperBound - lowerBound;

            return (float)(Math.Log((index * range) + 1) / Math.Log(range + 1)) * range + lowerBound;
        }

        /// <summary>
        /// Inverse of IndexToLog: exp((v − lowerBound)/range · ln(range + 1)) − 1, divided by
        /// range. On 0..100, 51.96 gives e^2.398 − 1 ≈ 10, which divided by 100 is 0.1.
        /// </summary>
        public static double LogToIndex(double logValue, double lowerBound, double upperBound)
        {
            if (logValue <= lowerBound) return 0;
            if (logValue >= upperBound) return 1;

            double range = upperBound - lowerBound;

            return (Math.Exp((logValue - lowerBound) / range * Math.Log(range + 1)) - 1) / (range);
        }

        /// <summary>
        /// Float version of LogToIndex. The exponent is computed from a float-cast logarithm, so
        /// results can differ slightly from the double overload.
        /// </summary>
        public static float LogToIndex(float logValue, float lowerBound, float upperBound)
        {
            if (logValue <= lowerBound) return 0;
            if (logValue >= upperBound) return 1;

            float range = upperBound - lowerBound;

            return ((float)Math.Exp((logValue - lowerBound) / range * (float)Math.Log(range + 1)) - 1) / (range);
        }

        /// <summary>
        /// Same curve as IndexToLog, but takes a value already inside the bounds: the offset from
        /// lowerBound plays the role of index·range. On 0..100, 10 maps to ≈ 51.96, and values
        /// outside the bounds are clamped to them.
        /// </summary>
        public static double LinearToLog(double linearValue, double lowerBound, double upperBound)
        {
            if (linearValue <= lowerBound) return lowerBound;
            if (linearValue >= upperBound) return upperBound;

            double range = upperBound - lowerBound;

            return (Math.Log(linearValue - lowerBound + 1) / Math.Log(range + 1)) * range + lowerBound;
        }

        /// <summary>
        /// Float version of LinearToLog. RawPowerSpectrumToInnerValue and IndexToLogDB use it to
        /// warp dB values.
        /// </summary>
        public static float LinearToLog(float linearValue, float lowerBound, float upperBound)
        {
            if (linearValue <= lowerBound) return lowerBound;
            if (linearValue >= upperBound) return upperBound;

            float range = upperBound - lowerBound;

            return (float)Math.Log(linearValue - lowerBound + 1) / (float)Math.Log(range + 1) * range + lowerBound;
        }

        /// <summary>
        /// Inverse of LinearToLog: undoes the log warp and returns a value inside the bounds. On
        /// 0..100, 51.96 comes back as about 10.
        /// </summary>
        public static double LogToLinear(double logValue, double lowerBound, double upperBound)
        {
            if (logValue <= lowerBound) return lowerBound;
            if (logValue >= upperBound) return upperBound;

            double range = upperBound - lowerBound;

            return Math.Exp((logValue - lowerBound) / range * Math.Log(range + 1)) - 1 + lowerBound;
        }

        /// <summary>
        /// Float version of LogToLinear, used by DisplayValueToLinearValue and LogDBToIndex.
        /// </summary>
        public static float LogToLinear(float logValue, float lowerBound, float upperBound)
        {
            if (logValue <= lowerBound) return lowerBound;
            if (logValue >= upperBound) return upperBound;

            float range = upperBound - lowerBound;

            return (float)Math.Exp((logValue - lowerBound) / range * (float)Math.Log(range + 1)) - 1 + lowerBound;
        }

        /// <summary>
        /// Converts decibels to an amplitude factor as 10^(dB/20), with −96 dB or lower treated as
        /// silence. For example, −6 dB ≈ 0.501 and 0 dB = 1.
        /// </summary>
        public static float DBToAmp(float dB)
        {
            if (dB <= -96) return 0;

            return (float)Math.Pow(10, dB * 0.05f);
        }

        /// <summary>
        /// Converts every element in place from dB to amplitude, using the same −96 dB floor as the
        /// scalar overload.
        /// </summary>
        public static void DBToLinear(float[] dB)
        {
            for (var i = 0; i < dB.Length; ++i)
            {
                dB[i] = (dB[i] <= -96) ? 0 : (float)Math.Pow(10, dB[i] * 0.05f);
            }
        }

        /// <summary>
        /// Same conversion as DBToAmp, kept under the name paired with LinearToDB.
        /// </summary>
        public static float DBToLinear(float dB)
        {
            if (dB <= -96) return 0;

            return (float)Math.Pow(10, dB * 0.05f);
        }


        /// <summary>
        /// Converts an amplitude to dB as 20·log10, so 0.5 gives about −6.02 dB.
        /// </summary>
        public static float LinearToDB(float linear)
        {
            // The negated comparison sends zero, negative values and NaN to the −96 dB floor
            // instead of to −∞ or NaN.
            if (!(linear > 0)) return -96;

            return (float)(20.0f * Math.Log10(linear));
        }

        /// <summary>
        /// Straight linear position of a dB value in the range. With the defaults −96..12, −42 dB
        /// gives 54/108 = 0.5. The tests are strict, so the bounds themselves fall through to the
        /// formula and still give exactly 0 or 1.
        /// </summary>
        public static float LinearDBToIndex(float dB, float lowerBound = -96, float upperBound = 12)
        {
            if (dB < lowerBound) return 0;
            if (dB > upperBound) return 1;

            var range = upperBound - lowerBound;

            return (dB - lowerBound) / range;
        }

        /// <summary>
        /// Places the index linearly inside the dB range, then warps that dB value with
        /// LinearToLog. With the defaults, index 0.5 → −42 dB → 108·ln 55/ln 109 − 96 ≈ −3.75 dB.
        /// LinearToLog's bound checks clamp indexes outside 0..1.
        /// </summary>
        public static double IndexToLogDB(double index, double lowerBound = -96, double upperBound = 12)
        {
            return LinearToLog((upperBound - lowerBound) * index + lowerBound, lowerBound, upperBound);
        }

        /// <summary>
        /// Float version used by InnerValueToDisplayValue for LogDB parameters.
        /// </summary>
        public static float IndexToLogDB(float index, float lowerBound = -96, float upperBound = 12)
        {
            return LinearToLog((upperBound - lowerBound) * index + lowerBound, lowerBound, upperBound);
        }

        /// <summary>
        /// Inverse of IndexToLogDB: unwarps with LogToLinear, then normalizes linearly, so −3.75 dB
        /// on −96..12 comes back as about 0.5. The final clamp keeps the result within 0..1.
        /// </summary>
        public static double LogDBToIndex(double logDB, double lowerBound = -96, double upperBound = 12)
        {
            var lin = LogToLinear(logDB, lowerBound, upperBound);
            var range = upperBound - lowerBound;

            return MathUtils.Clamp((lin - lowerBound) / range, 0d, 1d);
        }

        /// <summary>
        /// Float version of LogDBToIndex, used by DisplayValueToInnerValue for LogDB parameters.
        /// </summary>
        public static float LogDBToIndex(float logDB, float lowerBound = -96, float upperBound = 12)
        {
            var lin = LogToLinear(logDB, lowerBound, upperBound);
            var range = upperBound - lowerBound;

            return MathUtils.Clamp((lin - lowerBound) / range, 0f, 1f);
        }

        /// <summary>
        /// Chains IndexToLogDB and the dB-to-amplitude formula. With the defaults, index 0.5 →
        /// −3.75 dB → 10^(−0.1875) ≈ 0.649. An index that lands on lowerBound or below gives
        /// exactly 0.
        /// </summary>
        public static double LogDBScaleIndexToAmplitude(double index, double lowerBound = -96, double upperBound = 12)
        {
            var logDB = IndexToLogDB(index, lowerBound, upperBound);

            return logDB <= lowerBound ? 0f : Math.Pow(10, logDB * 0.05);
        }

        /// <summary>
        /// Float version of LogDBScaleIndexToAmplitude; the power is computed in double and cast.
        /// </summary>
        public static float LogDBScaleIndexToAmplitude(float index, float lowerBound = -96, float upperBound = 12)
        {
            var logDB = IndexToLogDB(index, lowerBound, upperBound);

            return logDB <= lowerBound ? 0f : (float) Math.Pow(10, logDB * 0.05);
        }

        /// <summary>
        /// Inverse of LogDBScaleIndexToAmplitude: amplitude to dB, then dB to a warped 0–1 index.
        /// </summary>
        public static double AmplitudeToLogDBScaleIndex(double amplitude, double lowerBound = -96, double upperBound = 12)
        {
            // Zero or negative amplitude becomes a fixed −96 dB whatever lowerBound is;
            // LogDBToIndex then clamps it into 0..1.
            return LogDBToIndex(amplitude > 0 ? 20 * Math.Log10(amplitude) : -96, lowerBound, upperBound);
        }

        /// <summary>
        /// Float version of AmplitudeToLogDBScaleIndex with the same fixed −96 dB for non-positive
        /// amplitude.
        /// </summary>
        public static float AmplitudeToLogDBScaleIndex(float amplitude, float lowerBound = -96, float upperBound = 12)
        {
            return LogDBToIndex(amplitude > 0 ? (float) (20 * Math.Log10(amplitude)) : -96, lowerBound, upperBound);
        }

        /// <summary>
        /// Linear position of a pitch within octave octaves above lowerBoundHz:
        /// pitch/(lowerBoundHz·2^octave), clamped to 0..1. With 10 octaves and 20 Hz, 10240 Hz
        /// gives 0.5.
        /// </summary>
        private static float PitchScaleHzToInnervalue(float octave, float lowerBoundHz, float pitch)
        {
            var actual = pitch;
            var lower = lowerBoundHz;

            return MathUtils.Clamp((actual / lower / ((float)Math.Pow(2, octave))), 0, 1);
        }

        /// <summary>
        /// Inverse of PitchScaleHzToInnervalue: the clamped fraction is multiplied by
        /// 2^octave·lowerBoundHz.
        /// </summary>
        private static float InnerValueToPitchScaleHz(float octave, float lowerBoundHz, float innervalue)
        {
            return MathUtils.Clamp(innervalue, 0, 1) * ((float)Math.Pow(2, octave)) * lowerBoundHz;
        }

        /// <summary>
        /// Derives the exponential curve (base^index − 1)·scaleFactor + lowerBound used by
        /// IndexToExp and ExpToIndex. pi1 is the midpoint's fractional position in the range.
        /// baseValue is 1/pi1², and scaleFactor makes index 1 land exactly on upperBound.
        /// </summary>
        private static void GetExpBase(double lowerBound, double upperBound, out double baseValue, out double scaleFactor, double midPoint = 1000)
        {
            var lrange = midPoint - lowerBound;
            var range = upperBound - lowerBound;
            var pi1 = lrange / range;

            // Squaring the inverse means a midpoint nearer lowerBound gives a larger base and a
            // more sharply bent curve. For 20..20000 with midpoint 1000, pi1 ≈ 0.0491 and base ≈
            // 415.7.
            baseValue = 1 / pi1 / pi1;
            // Chosen so that (base − 1)·scaleFactor equals the whole range; for the example above,
            // 19980/414.7 ≈ 48.2.
            scaleFactor = range / (baseValue - 1);
        }

        /// <summary>
        /// Float twin of the double GetExpBase, with the same formula and default midpoint.
        /// </summary>
        private static void GetExpBase(float lowerBound, float upperBound, out float baseValue, out float scaleFactor, float midPoint = 1000)
        {
            var lrange = midPoint - lowerBound;
            var range = upperBound - lowerBound;
            var pi1 = lrange / range;

            baseValue = 1 / pi1 / pi1;
            scaleFactor = range / (baseValue - 1);
        }

        /// <summary>
        /// Maps a 0–1 index onto the exponential curve from GetExpBase, returning the bounds at or
        /// beyond 0 and 1. With 20..20000 and midpoint 1000, index 0.5 gives (√415.7 − 1)·48.2 + 20
        /// ≈ 954, so the midpoint shapes the bend rather than landing exactly at 0.5.
        /// </summary>
        public static double IndexToExp(double linearIndex, double lowerBound = 20, double upperBound = 20000, double midPoint = 1000)
        {
            if (linearIndex >= 1)
                return upperBound;
            if (linearIndex <= 0)
                return lowerBound;

            double baseValue;
            double scaleFactor;

            GetExpBase(lowerBound, upperBound, out baseValue, out scaleFactor, midPoint);

            // Subtracting 1 makes index 0 give exactly lowerBound, because base^0 − 1 = 0.
            return (Math.Pow(baseValue, linearIndex) - 1) * scaleFactor + lowerBound;
        }

        /// <summary>
        /// Float version used by the Exp, Frequency and Duration scales when turning inner values
        /// into display values.
        /// </summary>
        public static float IndexToExp(float linearIndex, float lowerBound = 20, float upperBound = 20000, float midPoint = 1000)
        {
            if (linearIndex >= 1)
                return upperBound;
            if (linearIndex <= 0)
                return lowerBound;

            float baseValue;
            float scaleFactor;

            GetExpBase(lowerBound, upperBound, out baseValue, out scaleFactor, midPoint);

            return (float)(Math.Pow(baseValue, linearIndex) - 1) * scaleFactor + lowerBound;
        }

        /// <summary>
        /// Inverse of IndexToExp: log base baseValue of ((value − lowerBound)/scaleFactor + 1).
        /// With the defaults, 954 → 934/48.2 + 1 ≈ 20.39, and ln 20.39/ln 415.7 ≈ 0.5.
        /// </summary>
        public static double ExpToIndex(double expValue, double lowerBound = 20, double upperBound = 20000, double midPoint = 1000)
        {
            if (expValue <= lowerBound)
                return 0;
            if (expValue >= upperBound)
                return 1;

            double baseValue;
            double scaleFactor;

            GetExpBase(lowerBound, upperBound, out baseValue, out scaleFactor, midPoint);

            // Values at or beyond the bounds have already returned 0 or 1, so the log argument
            // here is greater than 1.
            return Math.Log((expValue - lowerBound) / scaleFactor + 1) / Math.Log(baseValue);
        }

        /// <summary>
        /// Float-signature inverse used by the scale dispatchers.
        /// </summary>
        public static float ExpToIndex(float expValue, float lowerBound = 20, float upperBound = 20000, float midPoint = 1000)
        {
            if (expValue <= lowerBound)
                return 0;
            if (expValue >= upperBound)
                return 1;

            // The out variables are doubles, so the double GetExpBase overload runs and the whole
            // computation stays in double until the final cast.
            double baseValue;
            double scaleFactor;

            GetExpBase(lowerBound, upperBound, out baseValue, out scaleFactor, midPoint);
            return (float)(Math.Log((expValue - lowerBound) / scaleFactor + 1) / Math.Log(baseValue));
        }


        /// <summary>
        /// Turns a value inside the bounds into its 0–1 position, then applies IndexToExp. With the
        /// defaults, 10010 (halfway) becomes index 0.5 and then ≈ 954.
        /// </summary>
        public static double LinearToExp(double linearValue, double lowerBound = 20, double upperBound = 20000, double midPoint = 1000)
        {
            var range = (upperBound - lowerBound);
            return IndexToExp((linearValue - lowerBound) / range, lowerBound, upperBound, midPoint);
        }

        /// <summary>
        /// Float version used by LinearValueToDisplayValue.
        /// </summary>
        public static float LinearToExp(float linearValue, float lowerBound = 20, float upperBound = 20000, float midPoint = 1000)
        {
            var range = (upperBound - lowerBound);
            return IndexToExp((linearValue - lowerBound) / range, lowerBound, upperBound, midPoint);
        }

        /// <summary>
        /// Inverse of LinearToExp: finds the exponential index and spreads it linearly over the
        /// range, so ≈ 954 comes back as 0.5·19980 + 20 = 10010.
        /// </summary>
        public static double ExpToLinear(double expValue, double lowerBound = 20, double upperBound = 20000, double midPoint = 1000)
        {
            var range = (upperBound - lowerBound);
            return ExpToIndex(expValue, lowerBound, upperBound, midPoint) * range + lowerBound;
        }


        /// <summary>
        /// Float version used by DisplayValueToLinearValue.
        /// </summary>
        public static float ExpToLinear(float expValue, float lowerBound = 20, float upperBound = 20000, float midPoint = 1000)
        {
            var range = (upperBound - lowerBound);
            return ExpToIndex(expValue, lowerBound, upperBound, midPoint) * range + lowerBound;
        }
        #endregion

        #region FFT
        /// <summary>
        /// Returns the exponent of the smallest power of two at or above length, so 1000 gives 10
        /// (1024) and 1024 also gives 10. Lengths of 1 or less give 0. Because 2^31 exceeds
        /// int.MaxValue, a match is found for every int.
        /// </summary>
        public static int ConfirmationPowers(int length)
        {
            var ret = 0;

            for (int i = 0; i < 32; i++)
            {
                var tempTerm = (float)Math.Pow(2, i);

                if (length <= tempTerm)
                {
                    ret = i;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Builds the bit-reversal permutation for a power-of-two size by doubling the filled
        /// prefix and adding a halving offset. For size 8 it yields 0, 4, 2, 6, 1, 5, 3, 7.
        /// </summary>
        private static int[] BitScrollArray(int arraySize)
        {
            var bitRev = new int[arraySize];;
            // Starts at half the size, the value of the top bit, and halves each pass as lower
            // bits are filled in.
            var modNum = arraySize >> 1;

            bitRev[0] = 0; // put zero on no circulation number array's first element.

            for (var i = 1; i < arraySize; i <<= 1) //refer pattern and algorithm.
            {
                for (var j = 0; j < i; ++j)
                {
                    // The second half of each block is the first half with the current bit set,
                    // which is how reversed indices extend as the block doubles.
                    bitRev[j + i] = bitRev[j] + modNum;
                }

                modNum >>= 1;
            }

            return bitRev;
        }

        /// <summary>
        /// Iterative radix-2 Cooley–Tukey forward transform with no normalization. inputRe and
        /// inputIm must hold at least 2^bitSize samples. The output arrays are newly allocated, so
        /// the inputs are not modified.
        /// </summary>
        [Obsolete]
        public static void FastFourierTransform(float[] inputRe, float[] inputIm, out float[] outputRe, out float[] outputIm, int bitSize)
        {
            // bitSize is the log2 of the transform length, as returned by ConfirmationPowers.
            var arraySize = 1 << bitSize;
            var bitRev = BitScrollArray(arraySize);

            /* put reverse bit data */
            outputRe = new float[arraySize];
            outputIm = new float[arraySize];

            // Reordering into bit-reversed order lets the butterfly stages below work in place on
            // contiguous pairs.
            for (var i = 0; i < arraySize; ++i)
            {
                outputRe[i] = inputRe[bitRev[i]];
                outputIm[i] = inputIm[bitRev[i]];
            }

            // Each stage doubles the butterfly span op0 (2, 4, … 2^bitSize), and k is half the
            // span, the distance to each butterfly's partner.
            for (var i = 1; i <= bitSize; ++i)
            {
                var op0 = 1 << i;
                var dltBp = op0 >> 1;
                var k = op0 >> 1;

                float tempRe = 1;
                float tempIm = 0;

                // The per-stage rotation e^(−iπ/k); the negative sine makes this the forward
                // direction.
                float omgRe = (float)Math.Cos(Math.PI / k);
                float omgIm = (float)-Math.Sin(Math.PI / k);

                // j walks the positions inside a half-block. The twiddle starts at 1 and is
                // multiplied by omega after each j, so position j uses omega^j.
                for (var j = 0; j < dltBp; ++j)
                {
                    // Applies the same twiddle to every block of size op0 that contains position
                    // j.
                    for (var q = j; q < arraySize; q += op0)
                    {
                        // The lower element of the butterfly takes the upper plus the rotated
                        // partner, and the partner takes the difference. The partner is computed
                        // first because the upper value is overwritten last.
                        var twi = q + k;
                        var addRe = outputRe[twi] * tempRe - outputIm[twi] * tempIm;
                        var addIm = outputRe[twi] * tempIm + outputIm[twi] * tempRe;

                        outputRe[twi] = outputRe[q] - addRe;
                        outputIm[twi] = outputIm[q] - addIm;

                        outputRe[q] += addRe;
                        outputIm[q] += addIm;
                    }

                    // Complex multiply that advances the twiddle by one step of omega.
                    var pltRe = tempRe * omgRe - tempIm * omgIm;
                    var pltIm = tempRe * omgIm + tempIm * omgRe;

                    tempRe = pltRe;
                    tempIm = pltIm;
                }
            }
        }

        /// <summary>
        /// Inverse transform using the conjugation trick: negate the imaginary part, run the
        /// forward FFT, then conjugate again and divide by N. The caller's inputIm array is negated
        /// in place and left that way after the call.
        /// </summary>
        [Obsolete]
        public static void InverseFastFourierTransform(float[] inputRe, float[] inputIm, out float[] outputRe, out float[] outputIm, int bitSize)
        {
            var arraySize = 1 << bitSize;

            outputRe = new float[arraySize];
            outputIm = new float[arraySize];

            for (var i = 0; i < arraySize; ++i)
            {
                inputIm[i] = -inputIm[i];
            }

            // The out parameters are replaced by the arrays the forward transform allocates.
            FastFourierTransform(inputRe, inputIm, out outputRe, out outputIm, bitSize);

            // Dividing the imaginary part by −N both scales by 1/N and undoes the conjugation.
            for (var i = 0; i < arraySize; ++i)
            {
                outputRe[i] /= arraySize;
                outputIm[i] /= -arraySize;
            }
        }
        #endregion

        /// <summary>
        /// Measures how concentrated the spectrum's power is: the fraction of total power held by
        /// the 11 strongest bins of the lower half. Returns 0 for an all-zero spectrum, and needs
        /// at least 12 bins for the index below.
        /// </summary>
        [Obsolete]
        private static float WorldD4C(float[] normalizationData)
        {
            var tempInputRe = new float[normalizationData.Length];
            var tempInputIm = new float[normalizationData.Length];

            // The exponent rounded up to a power of two is passed as the FFT bitSize, so the FFT
            // reads 2^bitSize input samples.
            var powerSpectrum = ConfirmationPowers(normalizationData.Length);
            var amplitude = new float[normalizationData.Length / 2];

            var ratio = 0.0f;

            FastFourierTransform(normalizationData, tempInputIm, out tempInputRe, out tempInputIm, powerSpectrum);

            // Squared magnitude per bin, over the first half of the spectrum only.
            for (var i = 0; i < tempInputRe.Length / 2; ++i)
            {
                amplitude[i] = tempInputRe[i] * tempInputRe[i] + tempInputIm[i] * tempInputIm[i];
            }

            // Sorting ascending and then taking a running sum leaves the total in the last
            // element.
            Array.Sort(amplitude);

            for (var i = 1; i < amplitude.Length; ++i)
            {
                amplitude[i] += amplitude[i - 1];
            }

            if (amplitude.Last() == 0)
                return 0.0f;

            // The running sum up to position Length − 12 is the power of every bin except the 11
            // largest, so one minus this share is the share of those 11.
            ratio = amplitude[amplitude.Length - 1 - 11] / amplitude[amplitude.Length - 1];

            return 1.0f - ratio;
        }

        /// <summary>
        /// Returns the RMS level in dB: mean of squares, square root, then 20·log10. A constant 0.5
        /// signal gives about −6.02 dB. All-zero input gives −∞, and an empty array gives NaN from
        /// 0/0.
        /// </summary>
        private static float CalculateRMSLevel(float[] workingData)
        {
            var decibel = 0.0f;

            for (var i = 0; i < workingData.Length; ++i)
            {
                decibel += (workingData[i] * workingData[i]);
            }

            decibel /= workingData.Length;

            return 20.0f * (float)Math.Log10(Math.Sqrt(decibel));
        }

        /// <summary>
        /// Resamples each buffer in the list with one Src converter, keeping the list order.
        /// Returns false with null output when the two rates are equal, so callers must check the
        /// result before using outputData.
        /// </summary>
        public static bool Resample(int channel, float oldSampleRate, float newSampleRate, List<float[]> inputData, out List<float[]> outputData)
        {
            bool endOfInput = false;

            if (oldSampleRate != newSampleRate)
            {
                // The conversion ratio: 44100 → 48000 gives ≈ 1.0884, so a 1000-sample buffer gets
                // an output of (int)1088.4 = 1088 samples.
                float factor = (float)newSampleRate / oldSampleRate;
                outputData = new List<float[]>(inputData.Count);

                // The converter is cast to IDisposable for the using block, so it is disposed
                // after all buffers are processed, and cast back to Src for Process.
                using (var src = new Src(channel, factor) as IDisposable)
                {
                    foreach (var data in inputData)
                    {

                        // Each output buffer is sized by truncating length·factor, so a few
                        // trailing samples may be dropped by rounding.
                        var outForProcess = new float[(int)(data.Length * factor)];

                        (src as Src).Process(data, 0, data.Length, true, ref outForProcess, 0, outForProcess.Length,
                            null, ref endOfInput);

                        outputData.Add(outForProcess);
                    }
                }

                return true;
            }

            outputData = null;
            return false;

        }

        /// <summary>
        /// Single-buffer resample with the same contract as the list overload: true and a new array
        /// when the rates differ, false and null when they match.
        /// </summary>
        public static bool Resample(int channel, float oldSampleRate, float newSampleRate, float[] inputData, out float[] outputData)
        {
            bool endOfInput = false;

            if (oldSampleRate != newSampleRate)
            {
                float factor = (float)newSampleRate / oldSampleRate;

                using (var src = new Src(channel, factor) as IDisposable)
                {
                    // The output length is the input length times the ratio, truncated toward
                    // zero.
                    outputData = new float[(int)(inputData.Length * factor)];
                    (src as Src).Process(inputData, 0, inputData.Length, true, ref outputData, 0, outputData.Length,
                        null, ref endOfInput);
                }

                return true;
            }

            outputData = null;
            return false;

        }

        /// <summary>
        /// Holds the most recently loaded WaveFile and offers static header and sample-rate checks
        /// that report problems with the user-facing texts below.
        /// </summary>
        public class WAVFileManager
        {
            #region constant string
            /// <summary>
            /// Messages and captions that the checks below return or show; the header checks pair
            /// CANNOT_READ, TOO_LONG and INVALID_FILE_TYPE with CANNOT_USE_CAPTION.
            /// </summary>
            public const string CANNOT_READ = "This file could not be read. Please make sure it exists and you have the access rights.";
            public const string NOT_MONO = "This file is not a mono WAV file. Please convert it to a mono file.";
            public const string TOO_LONG = "This WAV file has exceeded the maximum permissible length.";

            public const string ONEFILE_DIFFERENT_FS = "The sample rate of this WAV file is different from the current sample rate.";
            public const string INPUT_FS_DIFFERENT = "The sample rate of the input file is different from the current sample rate.";

            public const string ONLY_SUPPORT_441N48 = "GameSynth only supports WAV files in 44.1kHz or 48kHz.";

            public const string INVALID_FILE_TYPE = "Invalid file type or unsupported data format.";

            public const string IR_TOO_LONG = "This WAV file is too long. Only the first 65536 samples will be used for convolution.";

            public const string PREVIEW_CANNOT_START = "Could not start playback. Some files in the list have been used by some of the racks.";
            public const string PROCESS_CANNOT_START = "Could not start processing. Some files in the list have been used by some of the racks.";
            public const string INIT_FAIL = "Fail to initialize. Playback has been terminated.";

            public const string FS_IS_DIFFERENT_CAPTION = "Different sample rates";
            public const string TOO_LONG_CAPTION = "WAV file is too long";
            public const string CANNOT_USE_CAPTION = "WAV file cannot be used";
            public const string INIT_FAIL_CAPTION = "Initialization failed";
            #endregion

            #region Private fields
            /// <summary>
            /// The single cached file; GetCurrentAudioFile replaces it only when a different path
            /// loads successfully.
            /// </summary>
            private WaveFile m_currentWaveFile;
            #endregion

            #region Properties
            /// <summary>
            /// Current audio file path
            /// </summary>
            public string CurrentPath
            {
                // Returns an empty string rather than null when no file is loaded.
                get
                {
                    if (m_currentWaveFile == null) return string.Empty;
                    return m_currentWaveFile.FileName;
                }
            }

            public WaveFile WaveFile
            {
                get
                {
                    return m_currentWaveFile;
                }
            }
            #endregion

            /// <summary>
            /// Drops the cached file, so the next GetCurrentAudioFile call reloads from disk.
            /// </summary>
            public void Clear()
            {
                m_currentWaveFile = null;
            }

            /// <summary>
            /// Return true if any error
            /// </summary>
            /// <param name="path"></param>
            /// <param name="errorMessage"></param>
            /// <param name="captions"></param>
            /// <returns></returns>
            public static bool CheckAudioHeader(string path, out string errorMessage, out string captions)
            {
                // Inverted result: true means the file cannot be used, and both out strings are
                // then set. An empty or missing path is rejected before any read; File.Exists also
                // returns false for null. Only the header is read here, not the samples.
                if (path == string.Empty || !File.Exists(path))
                {
                    errorMessage = CANNOT_READ;
                    captions = CANNOT_USE_CAPTION;
                    return true;
                }

                var temp = new WaveFile(path);
                var result = temp.ReadHeader();

                if (result == WaveFile.Result.Success)
                {
                    // A header that reads correctly is still rejected when its frame count is
                    // above int.MaxValue.
                    if (temp.Frames > int.MaxValue)
                    {
                        errorMessage = TOO_LONG;
                        captions = CANNOT_USE_CAPTION;
                        return true;
                    }
                }
                else if (result == WaveFile.Result.WrongFileType || result == WaveFile.Result.UnsupportedReadingFormat)
                {
                    // Wrong file type and unsupported sample format share the same invalid-type
                    // message.
                    errorMessage = INVALID_FILE_TYPE;
                    captions = CANNOT_USE_CAPTION;
                    return true;
                }
                else
                {
                    // Every other header result is reported as unreadable.
                    errorMessage = CANNOT_READ;
                    captions = CANNOT_USE_CAPTION;
                    return true;
                }

                // Success is the only path that reaches here, and both out strings are null on it.
                captions = null;
                errorMessage = null;
                return false;

            }

            /// <summary>
            /// Same checks and inverted result as CheckAudioHeader, but also returns the frame
            /// count so the caller can size the impulse response.
            /// </summary>
            public static bool CheckAudioHeaderForImpulseResponse(string path, out string errorMessage, out string captions, out uint fileLength)
            {
                // fileLength stays 0 on every error path and is set only after a successful, small
                // enough header.
                fileLength = 0;

                if (path == string.Empty || !File.Exists(path))
                {
                    errorMessage = CANNOT_READ;
                    captions = CANNOT_USE_CAPTION;
                    return true;
                }

                var temp = new WaveFile(path);
                var result = temp.ReadHeader();

                if (result == WaveFile.Result.Success)
                {
                    if (temp.Frames > int.MaxValue)
                    {
                        errorMessage = TOO_LONG;
                        captions = CANNOT_USE_CAPTION;
                        return true;
                    }

                    fileLength = temp.Frames;
                }
                else if (result == WaveFile.Result.WrongFileType || result == WaveFile.Result.UnsupportedReadingFormat)
                {
                    errorMessage = INVALID_FILE_TYPE;
                    captions = CANNOT_USE_CAPTION;
                    return true;
                }
                else
                {
                    errorMessage = CANNOT_READ;
                    captions = CANNOT_USE_CAPTION;
                    return true;
                }

                captions = null;
                errorMessage = null;
                return false;
            }

            /// <summary>
            /// Return true if it is OK
            /// </summary>
            public static bool CheckSampleRateOfInputWaveFile(WaveFile waveFile)
            {
                // Normal result here: true means the rate matches. A null file fails without any
                // message.
                if (waveFile == null) return false;

                // Compared with the global settings rate, not with a fixed list of rates.
                if (waveFile.SampleRate != Globals.Settings.SampleRate)
                {
                    // The error box is shown only when the current patch is a VoiceFXPatch not
                    // opened from the sketch pad; every other mismatch returns false silently.
                    var patch = Globals.Patch as VoiceFXPatch;
                    if (patch != null && patch.IsFromSketchPad == false)
                        GameSynthMessageBox.Show(INPUT_FS_DIFFERENT, FS_IS_DIFFERENT_CAPTION, GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                    return false;

                }


                return true;
            }

            /// <summary>
            /// Returns the cached file for path, reading the whole file only when nothing is cached
            /// or the cached file has a different name. If ReadAll fails, the previous cached file
            /// is kept and returned, even when it belongs to another path.
            /// </summary>
            public WaveFile GetCurrentAudioFile(string path)
            {
                // An empty path clears the cache as well as returning null.
                if (path == string.Empty)
                {
                    m_currentWaveFile = null;
                    return null;
                }

                //If AudioFile is null && File path is changed
                if (m_currentWaveFile == null || m_currentWaveFile.FileName != path)
                {
                    var tempAudioFile = new WaveFile(path);

                    // Only a fully read file replaces the cached one.
                    if (tempAudioFile.ReadAll() == WaveFile.Result.Success)
                    {
                        m_currentWaveFile = tempAudioFile;
                    }
                }

                return m_currentWaveFile;
            }
        }

        /// <summary>
        /// Keeps one mono sample buffer per sample rate for one source path. Rates are converted
        /// from the original buffer on first request and reused afterwards.
        /// </summary>
        public class ResampleCache
        {
            /// <summary>
            /// Keyed by sample rate in Hz; the entry for the original rate is the source for every
            /// conversion.
            /// </summary>
            private Dictionary<int, float[]> m_cache;
            private string m_path;
            private int m_originalSampleRate;

            private bool m_needToShownMsg;
            /// <summary>
            /// Static, so the conversion notice is shared by every cache instance and, once shown,
            /// is not shown again by any of them.
            /// </summary>
            private static bool m_MsgWasDisplayed = false;

            private const string SRC_CPATION = "Sample rate conversion";
            private const string SRC_INFO = "Sample rate conversion will be performed automatically";

            /// <summary>
            /// Starts with no path and an empty cache; Init must run before Get can find an
            /// original-rate buffer.
            /// </summary>
            public ResampleCache(bool alwaysResample = true)
            {
                m_cache = new Dictionary<int, float[]>();
                m_path = string.Empty;
            }

            /// <summary>
            /// Resets the cache only when the path changes. Calling it again with the same path but
            /// new data or a new rate changes nothing.
            /// </summary>
            public void Init(string path, float[] originalAudioData, int originalSampleRate)
            {
                if (path != m_path)
                {
                    m_path = path;
                    m_cache.Clear();

                    // Stores a copy, so later changes to the caller's array do not reach the
                    // cached original.
                    var cache = new float[originalAudioData.Length];
                    Array.Copy(originalAudioData, cache, originalAudioData.Length);


                    m_cache.Add(originalSampleRate, cache);
                    m_originalSampleRate = originalSampleRate;
                    m_needToShownMsg = false;
                }
            }

            #region CL
            /// <summary>
            /// Returns the buffer for sampleRate, converting from the original rate and caching the
            /// result the first time a rate is asked for. The returned array is the cached
            /// instance, so changes to it affect later calls.
            /// </summary>
            public float[] Get(int sampleRate)
            {
                bool endOfInput = false;

                if (!m_cache.ContainsKey(sampleRate))
                {
                    // For example, 44100 Hz original and 48000 Hz requested give a factor of ≈
                    // 1.0884.
                    float factor = (float)sampleRate / m_originalSampleRate;

                    using (var src = new Src(1, factor) as IDisposable)
                    {
                        // Every conversion starts from the original buffer stored by Init, never
                        // from another converted rate.
                        var _in = m_cache[m_originalSampleRate];
                        var _out = new float[(int)(_in.Length * factor)];
                        (src as Src).Process(_in, 0, _in.Length, true, ref _out, 0, _out.Length,
                            null, ref endOfInput);


                        if (m_cache.ContainsKey(sampleRate))
                        {
                            m_cache[sampleRate] = _out;
                        }
                        else
                        {
                            m_cache.Add(sampleRate, _out);
                        }

                    }


                }
                // For the original rate this is the copy made in Init.
                return m_cache[sampleRate];


            }
            #endregion

            /// <summary>
            /// Shows the sample-rate-conversion notice at most once for all caches. It is shown
            /// only for non–command-line, non–sketch-pad calls after a conversion actually
            /// happened, and is owned by the main form when one exists.
            /// </summary>
            private void ShowSRCInfo(bool isFromCommandLine, bool isFromSketchPad)
            {
                if (!isFromCommandLine) //This msg should not be displayed for command line version.
                {
                    // m_needToShownMsg is set only by the Get overload below when it converts a
                    // new rate. A conversion requested from the command line or sketch pad leaves
                    // it set for a later interactive call.
                    if (m_MsgWasDisplayed == false && m_needToShownMsg == true)
                    {
                        if (isFromSketchPad == false)
                        {
                            if (Globals.MainForm != null)
                            {
                                GameSynthMessageBox.Show(Globals.MainForm, SRC_INFO, SRC_CPATION, GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Information);
                            }
                            else
                            {
                                GameSynthMessageBox.Show(SRC_INFO, SRC_CPATION, GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Information);
                            }

                            // Setting the static flag here suppresses the notice for every
                            // instance from now on.
                            m_MsgWasDisplayed = true;
                            m_needToShownMsg = false;
                        }
                    }
                }
            }

            /// <summary>
            /// Same lookup and conversion as Get(int), plus the one-time notice that a conversion
            /// took place.
            /// </summary>
            public float[] Get(int sampleRate, bool isFromCommandLine, bool isFromSketchPad)
            {
                bool endOfInput = false;

                if (!m_cache.ContainsKey(sampleRate))
                {
                    // Asks for the notice only on a cache miss and only if it has not been shown
                    // yet.
                    m_needToShownMsg = !m_MsgWasDisplayed;
                    float factor = (float)sampleRate / m_originalSampleRate;

                    using (var src = new Src(1, factor) as IDisposable)
                    {
                        var _in = m_cache[m_originalSampleRate];
                        var _out = new float[(int)(_in.Length * factor)];
                        (src as Src).Process(_in, 0, _in.Length, true, ref _out, 0, _out.Length,
                            null, ref endOfInput);


                        if (m_cache.ContainsKey(sampleRate))
                        {
                            m_cache[sampleRate] = _out;
                        }
                        else
                        {
                            m_cache.Add(sampleRate, _out);
                        }

                    }


                }

                // Runs on hits as well, so a pending notice from an earlier non-interactive
                // conversion can appear on a later interactive call.
                ShowSRCInfo(isFromCommandLine, isFromSketchPad);

                return m_cache[sampleRate];


            }

        }

        /// <summary>
        /// Applies a control-rate gain to interleaved audio in place. gain holds one target per
        /// block of a2kRate frames. Within a block, the first channel's sample of each frame is
        /// scaled by Interpolation.Linear(lastValue, gain[block], t), and the result overwrites
        /// every channel of that frame. lastValue is carried across calls through ref, and each
        /// call's data must start on a block boundary.
        /// </summary>
        public static void ApplyGain(float[] audioData, int channel, int a2kRate, float[] gain, ref float lastValue)
        {
            // t advances by 1/a2kRate per frame, so within a block it runs from 0 up to (a2kRate −
            // 1)/a2kRate and never reaches 1.
            var intervalTime = 1f / a2kRate;

            //caution always gain is in mono
            for (var j = 0; j < audioData.Length; j += channel)
            {
                // j steps over whole frames, so this is the frame number counted from the start of
                // this buffer.
                var ssIndex = j / channel;
                // Integer division gives the block and the frame's position in it. With a2kRate 4,
                // frame 9 is block 2, position 1, and t = 0.25.
                var idx = ssIndex / a2kRate;
                var dIdx = ssIndex - idx * a2kRate;

                var t = dIdx * intervalTime;
                var tempValue = audioData[j] * Interpolation.Linear(lastValue, gain[idx], t);

                // lastValue moves to the block's target only on the block's last frame, so the
                // next block ramps from there and every frame in a block uses the same start
                // value.
                lastValue = (dIdx + 1 == a2kRate) ? gain[idx] : lastValue;

                // Writes the single scaled value to all channels of the frame, which makes the
                // output identical across channels.
                for (var i = 0; i < channel; ++i)
                {
                    audioData[j + i] = tempValue;
                }
            }
        }

        /// <summary>
        /// Wraps a WaveFile as a one-channel AudioFile whose frame count is the data length. The
        /// samples are copied and clamped to −1..1, so the WaveFile's data is left unchanged.
        /// </summary>
        public static AudioFile ToAudioFile(WaveFile waveFile)
        {
            return new AudioFile()
            {
                Channels = 1,
                BitDepth = BitDepthTypeExtensions.UshortToBitDepthType(waveFile.BitDepth),
                Data = Clamp(waveFile.Data),
                Frames = (uint)waveFile.Data.Length,
                SampleRate = waveFile.SampleRate
            }; 
        }

        /// <summary>
        /// Resamples the file's data to sampelRate when the rates differ and wraps the result as a
        /// mono AudioFile at the new rate. When the rates match, Resample returns false and the
        /// plain ToAudioFile copy is used instead.
        /// </summary>
        public static AudioFile ResampleToAudioFile(WaveFile waveFile, float sampelRate)
        {
            float[] data = null;
            // Mono conversion (one channel), because these files are handled as single-channel
            // data throughout.
            if (AudioUtils.Resample(1, waveFile.SampleRate, sampelRate, waveFile.Data, out data))
            {
                 return new AudioFile()
                 {
                     Channels = 1,
                     BitDepth = BitDepthTypeExtensions.UshortToBitDepthType(waveFile.BitDepth),
                     Data = Clamp(data),
                     Frames = (uint)data.Length,
                     SampleRate = (uint)sampelRate
                 }; 
            }

            // Reached only when the rates are equal, so the source rate is kept.
            return ToAudioFile(waveFile);

        }

        /// <summary>
        /// Returns a new array with every sample limited to −1..1, leaving the input untouched. It
        /// uses long indexing so arrays with more elements than int.MaxValue are handled.
        /// </summary>
        private static float[] Clamp(float[] data)
        {
            var clamped = new float[data.LongLength];

            for (long i = 0; i < clamped.LongLength; i++)
			{
			    // Min then Max bounds the sample from above and below, so 1.7 becomes 1 and −2
			    // becomes −1.
			    clamped[i] = Math.Max(Math.Min(1f, data[i]), -1f);
			}

            return clamped;
        }
    }
}
