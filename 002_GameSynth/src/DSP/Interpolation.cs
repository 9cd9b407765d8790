/*
 * Static helpers that blend between values. They provide clamped linear lookup in a table at a
 * fractional index, linear and cosine blends of two values, and a curve that crossfades two
 * piecewise-linear lookups over one breakpoint set.
 */
using System;

namespace GameSynth.DSP
{
    public class Interpolation
    {
        #region Table Interpolation

        /// <summary>
        /// 根据浮点索引在表格中取值，并进行线性插值
        /// </summary>
        /// <param name="index">可正可负的浮点索引</param>
        /// <param name="table">数据表格</param>
        /// <returns>插值数据</returns>
        public static double GetTableValue(double index, double[] table)
        {
            // Indexes past either end clamp to the end values; e.g. index 2.25 in {0,10,20,30}
            // gives 20*0.75 + 30*0.25 = 22.5. An empty table throws.
            if (index >= table.Length - 1) return table[table.Length - 1];
            if (index <= 0) return table[0];
            int idx = (int)index;
            double delta = index - idx;
            return table[idx] * (1 - delta) + table[idx + 1] * delta;
        }

        public static float GetTableValue(float index, float[] table)
        {
            if (index >= table.Length - 1) return table[table.Length - 1];
            if (index <= 0) return table[0];
            int idx = (int)index;
            float delta = index - idx;
            return table[idx] * (1 - delta) + table[idx + 1] * delta;
        }

        #endregion

        #region Linear

        public static float Linear(float x1, float x2, float delta)
        {
            return x1 * (1 - delta) + x2 * delta;
        }

        public static double Linear(double x1, double x2, double delta)
        {
            return x1 * (1 - delta) + x2 * delta;
        }

        #endregion

        #region Cosine

        public static float Cosine(float x1, float x2, float delta)
        {
            // d eases from 0 to 1 with zero slope at both ends; delta 0.25 gives d ≈ 0.146 rather
            // than 0.25.
            float d = (1 - (float)Math.Cos(delta * Math.PI)) / 2;
            return x1 * (1 - d) + x2 * d;
        }

        public static double Cosine(double x1, double x2, double delta)
        {
            double d = (1 - Math.Cos(delta * Math.PI)) / 2;
            return x1 * (1 - d) + x2 * d;
        }

        #endregion

        #region Spline Curve

        /// <summary>
        /// pointsX must ascend and match pointsY in length. The first pass maps x onto
        /// pointsX[0]..pointsX[n-1] and is weighted by 1-x; the second maps x onto
        /// pointsX[1]..pointsX[n] and is weighted by x.
        /// </summary>
        public static float Curve(float[] pointsY, float[] pointsX, float x)
        {
            int n = pointsX.Length - 1;
            if (x >= 1) return pointsY[n];
            if (x <= 0) return pointsY[0];

            float pos = (pointsX[n - 1] - pointsX[0]);
            pos = pos * x + pointsX[0];
            int si = 0;
            int ei = n - 1;
            // The binary search leaves si and ei as neighbours bracketing pos.
            while (si + 1 < ei)
            {
                int mi = (si + ei) / 2;
                if (pointsX[mi] > pos)
                    ei = mi;
                else
                    si = mi;
            }
            pos = (pos - pointsX[si]) / (pointsX[ei] - pointsX[si]);
            float y = (pointsY[si] * (1 - pos) + pointsY[ei] * pos) * (1 - x);

            pos = (pointsX[n] - pointsX[1]) * x + pointsX[1];
            si = 0;
            ei = n;
            while (si + 1 < ei)
            {
                int mi = (si + ei) / 2;
                if (pointsX[mi] > pos)
                    ei = mi;
                else
                    si = mi;
            }
            pos = (pos - pointsX[si]) / (pointsX[ei] - pointsX[si]);
            // Example: X {0,1,2}, Y {0,10,0} and x 0.5: each pass gives 10*0.5*0.5 = 2.5, so y =
            // 5.
            y += (pointsY[si] * (1 - pos) + pointsY[ei] * pos) * x;
            return y;
        }

        #endregion
    }
}
