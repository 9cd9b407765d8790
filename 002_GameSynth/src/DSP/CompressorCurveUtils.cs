using System;
using System.Linq;
using System.Drawing;

namespace GameSynth.DSP
{
    /// <summary>
    /// Points are normalised: X is the input position 0 to 1 across minDB..maxDB, and Y is the
    /// output level mapped onto the same dB range.
    /// </summary>
    public class CompressorCurveUtils
    {
        public class CompressorCurve
        {
            public PointF[] Points { get; set; }
            public int MaxdB { get; set; }
            public int MindB { get; set; }
        }

        /// <summary>
        /// A really precise compressor curve uses a formula and it can never be exactly straight line,
        /// but here is a approximation
        /// http://www.logic-fx.com/index.php?option=com_smf&Itemid=66&topic=2343.0
        /// Joshua Reiss. “DAFX: Digital Audio Effects,
        /// Second Edition / Edited by Udo Zoelzer. 
        /// Dept. of Signal Processing and Communications, Queen Mary, University of London, UK.
        /// </summary>
        /// <param name="threshold"> The level where the compressor starts to work, unit dB</param>
        /// <param name="ratio">Usually a value between 1 to 20 (even infinity), higher mean more compressed</param>
        /// <param name="knee">Defines the slope of transition near the threshold area. The value is
        /// between 0f to 1f
        /// </param>
        public static CompressorCurve GetCompressorCurve(float threshold, float ratio, float knee, int numberOfPoint = 100, int minDB = -96, int maxDB = 12)
        {
            // Knee width is a fraction of the threshold's magnitude. Threshold -20 dB with knee
            // 0.5 gives a 10 dB knee from -25 to -15 dB.
            float kneeWidthDb = Math.Abs(threshold * knee);
            float thresholdLower = threshold - kneeWidthDb / 2.0f;
            float thresholdUpper = threshold + kneeWidthDb / 2.0f;

            int range = maxDB - minDB;
            // numberOfPoint must be at least 2. With 1, i / last is 0/0 and the only point is NaN.
            float last = (numberOfPoint - 1);

            PointF[] point = new PointF[numberOfPoint];

            for (int i = 0; i < numberOfPoint; i++)
            {
                float percentInput = i / last;
                float inputDb = percentInput * range + minDB;

                // Ratio 4 gives 0.75, so each dB above threshold loses 0.75 dB. Ratio 1 gives no
                // reduction.
                float slope = 1f - 1f / ratio;

                float gainDb;
                if (kneeWidthDb > 0 && inputDb > thresholdLower && inputDb < thresholdUpper)
                {
                    slope *= (inputDb - thresholdLower) / kneeWidthDb * 0.5f;
                    gainDb = slope * (thresholdLower - inputDb);

                }
                else
                {
                    gainDb = slope * (threshold - inputDb);
                    // Below threshold the gain would be positive, so clamping to 0 keeps the curve
                    // at unity there.
                    gainDb = Math.Min(gainDb, 0.0f);
                }

                float outputDb = inputDb + gainDb;
                float percentOutput = (outputDb - minDB) / range;

                point[i] = new PointF(percentInput, percentOutput);
            }

            CompressorCurve compressorCurve = new CompressorCurve { Points = point, MaxdB = maxDB, MindB = minDB };
            return compressorCurve;
        }


    }
}
