using System;

namespace GameSynth.Data
{
    /// <summary>
    /// Cubic spline through a set of points.
    /// </summary>
    public static class CubicSpline
    {
        /// <summary>
        /// Fits a parametric spline x(t), y(t) through the points, with t the distance travelled
        /// along the polyline, and samples it at nOutputPoints evenly spaced values of t from the
        /// first point to the last. A NaN end slope gives a natural end (zero curvature);
        /// otherwise (dx, dy) is the direction of the curve at that end.
        /// </summary>
        public static void FitParametric(float[] x, float[] y, int nOutputPoints, out float[] xs, out float[] ys,
            float firstDx, float firstDy, float lastDx, float lastDy)
        {
            int n = x.Length;
            float[] t = new float[n];
            for (int i = 1; i < n; i++)
            {
                float dx = x[i] - x[i - 1];
                float dy = y[i] - y[i - 1];
                t[i] = t[i - 1] + (float)Math.Sqrt(dx * dx + dy * dy);
            }

            float firstSlopeX = float.NaN, firstSlopeY = float.NaN;
            if (!float.IsNaN(firstDx) && !float.IsNaN(firstDy))
            {
                float length = (float)Math.Sqrt(firstDx * firstDx + firstDy * firstDy);
                firstSlopeX = firstDx / length;
                firstSlopeY = firstDy / length;
            }
            float lastSlopeX = float.NaN, lastSlopeY = float.NaN;
            if (!float.IsNaN(lastDx) && !float.IsNaN(lastDy))
            {
                float length = (float)Math.Sqrt(lastDx * lastDx + lastDy * lastDy);
                lastSlopeX = lastDx / length;
                lastSlopeY = lastDy / length;
            }

            float[] tOut = new float[nOutputPoints];
            for (int i = 0; i < nOutputPoints; i++)
            {
                tOut[i] = (nOutputPoints > 1) ? t[n - 1] * i / (nOutputPoints - 1) : 0f;
            }

            xs = Fit(t, x, tOut, firstSlopeX, lastSlopeX);
            ys = Fit(t, y, tOut, firstSlopeY, lastSlopeY);
        }

        /// <summary>
        /// Solves for the second derivatives at the knots (tridiagonal system), then evaluates
        /// the spline at each value of xOut (xIn must be increasing).
        /// </summary>
        private static float[] Fit(float[] xIn, float[] yIn, float[] xOut, float startSlope, float endSlope)
        {
            int n = xIn.Length;
            float[] result = new float[xOut.Length];
            if (n < 2)
            {
                for (int i = 0; i < xOut.Length; i++)
                {
                    result[i] = (n == 1) ? yIn[0] : 0f;
                }
                return result;
            }

            double[] a = new double[n];
            double[] b = new double[n];
            double[] c = new double[n];
            double[] r = new double[n];

            double h0 = xIn[1] - xIn[0];
            if (float.IsNaN(startSlope))
            {
                b[0] = 1;
            }
            else
            {
                b[0] = h0 / 3;
                c[0] = h0 / 6;
                r[0] = (yIn[1] - yIn[0]) / h0 - startSlope;
            }
            for (int i = 1; i < n - 1; i++)
            {
                double hPrev = xIn[i] - xIn[i - 1];
                double hNext = xIn[i + 1] - xIn[i];
                a[i] = hPrev / 6;
                b[i] = (hPrev + hNext) / 3;
                c[i] = hNext / 6;
                r[i] = (yIn[i + 1] - yIn[i]) / hNext - (yIn[i] - yIn[i - 1]) / hPrev;
            }
            double hLast = xIn[n - 1] - xIn[n - 2];
            if (float.IsNaN(endSlope))
            {
                b[n - 1] = 1;
            }
            else
            {
                a[n - 1] = hLast / 6;
                b[n - 1] = hLast / 3;
                r[n - 1] = endSlope - (yIn[n - 1] - yIn[n - 2]) / hLast;
            }

            // Thomas algorithm
            double[] m = new double[n];
            for (int i = 1; i < n; i++)
            {
                double w = a[i] / b[i - 1];
                b[i] -= w * c[i - 1];
                r[i] -= w * r[i - 1];
            }
            m[n - 1] = r[n - 1] / b[n - 1];
            for (int i = n - 2; i >= 0; i--)
            {
                m[i] = (r[i] - c[i] * m[i + 1]) / b[i];
            }

            int k = 0;
            for (int j = 0; j < xOut.Length; j++)
            {
                float xv = xOut[j];
                while (k < n - 2 && xv > xIn[k + 1])
                {
                    k++;
                }
                double h = xIn[k + 1] - xIn[k];
                double u = (xIn[k + 1] - xv) / h;
                double v = (xv - xIn[k]) / h;
                result[j] = (float)(u * yIn[k] + v * yIn[k + 1]
                    + ((u * u * u - u) * m[k] + (v * v * v - v) * m[k + 1]) * h * h / 6);
            }
            return result;
        }
    }
}
