/*
 * Samples a Saturator's transfer curve at numberOfPoint inputs spaced evenly from -1 to 1. Each
 * point's x is its index and its y is the saturator output, so with 100 points, point 0 is input
 * -1 and point 99 is input 1.
 */
using System;
using System.Drawing;

namespace GameSynth.DSP
{
    public class SaturatorCurveUtils
    {
        public static PointF[] GetSaturatorCurve(Saturator.Type type, float saturation, int numberOfPoint = 100)
        {
            Saturator saturator = new Saturator();
            saturator.Init(type, saturation);

            PointF[] points = new PointF[numberOfPoint];
            float length = numberOfPoint - 1;

            for (int i = 0; i < numberOfPoint; ++i)
            {
                points[i] = new PointF(i, saturator.Tick((i / length - 0.5f) * 2));
            }
            return points;
        }
    }
}
