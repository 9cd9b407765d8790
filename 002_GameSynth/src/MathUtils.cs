using System;
using System.Drawing;

namespace GameSynth
{
    /// <summary>
    /// Maths helpers shared by the engine and the editors.
    /// </summary>
    public static class MathUtils
    {
        public const float Pi = (float)Math.PI;
        public const float PI = (float)Math.PI;
        public const float PI2 = (float)(Math.PI * 2.0);
        public const float Tau = (float)(Math.PI * 2.0);
        public const float HalfPi = (float)(Math.PI * 0.5);
        public const float HALF_PI = (float)(Math.PI * 0.5);

        /// <summary>
        /// ln(10^-4): the natural log of a fall of 80 dB.
        /// </summary>
        public const float LogRT80 = -9.21034037f;

        /// <summary>
        /// Weight of the squared law against the linear law in the pan laws.
        /// </summary>
        public const float PanScale = 0.5f;

        /// <summary>
        /// Keeps a running float sum with Kahan compensation, so that long accumulations
        /// (sample counters, phases) don't lose precision.
        /// </summary>
        public class KahanSum
        {
            private float m_sum;
            private float m_compensation;

            public KahanSum()
            {
            }

            public KahanSum(float init)
            {
                m_sum = init;
            }

            public float Sum
            {
                get { return m_sum; }
                set { Set(value); }
            }

            public void Add(float value)
            {
                float y = value - m_compensation;
                float t = m_sum + y;
                m_compensation = (t - m_sum) - y;
                m_sum = t;
            }

            public void Minus(float value)
            {
                Add(-value);
            }

            public void Set(float value)
            {
                m_sum = value;
                m_compensation = 0f;
            }

            public void Reset()
            {
                Set(0f);
            }
        }

        /// <summary>
        /// Double precision variant of KahanSum.
        /// </summary>
        public class KahanSumDouble
        {
            private double m_sum;
            private double m_compensation;

            public double Sum
            {
                get { return m_sum; }
                set { Set(value); }
            }

            public void Add(double value)
            {
                double y = value - m_compensation;
                double t = m_sum + y;
                m_compensation = (t - m_sum) - y;
                m_sum = t;
            }

            public void Set(double value)
            {
                m_sum = value;
                m_compensation = 0.0;
            }
        }

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : (value > max ? max : value);
        }

        public static double Clamp(double value, double min, double max)
        {
            return value < min ? min : (value > max ? max : value);
        }

        public static int Clamp(int value, int min, int max)
        {
            return value < min ? min : (value > max ? max : value);
        }

        /// <summary>
        /// Maps value from [inMin, inMax] onto [outMin, outMax] linearly (no clamping).
        /// </summary>
        public static double Remap(double value, double inMin, double inMax, double outMin, double outMax)
        {
            return outMin + (value - inMin) * (outMax - outMin) / (inMax - inMin);
        }

        public static float Lerp(float a, float b, float amount)
        {
            return a + (b - a) * amount;
        }

        public static float Sqr(float value)
        {
            return value * value;
        }

        public static float Sqrt(float value)
        {
            return (float)Math.Sqrt(value);
        }

        public static float Tan(float value)
        {
            return (float)Math.Tan(value);
        }

        public static float ATan(float value)
        {
            return (float)Math.Atan(value);
        }

        /// <summary>
        /// Smallest whole number not below value, e.g. 4410.5 gives 4411 and -1.3 gives -1.
        /// </summary>
        public static float FastCeil(float value)
        {
            int i = (int)value;
            return (value > i) ? i + 1 : i;
        }

        public static float MelToHz(float mel)
        {
            return 700f * ((float)Math.Pow(10.0, mel / 2595.0) - 1f);
        }

        /// <summary>
        /// Flushes denormal values to zero.
        /// </summary>
        public static float Undenormalise(float value)
        {
            return (Math.Abs(value) < 1.175494e-38f) ? 0f : value;
        }

        public static bool IsPowerOf2(int value)
        {
            return value > 0 && (value & (value - 1)) == 0;
        }

        public static int NextPowerOf2(int value)
        {
            int result = 1;
            while (result < value)
                result <<= 1;
            return result;
        }

        /// <summary>
        /// Draws the waiting time, in samples, to the next event of a Poisson process with
        /// ratePerSample events per sample (exponential inter-arrival times).
        /// </summary>
        public static double NextInterval(ref Random random, float ratePerSample)
        {
            return -Math.Log(1.0 - random.NextDouble()) / ratePerSample;
        }

        /// <summary>
        /// Orders a and b so that a is not above b; returns true when they were swapped.
        /// </summary>
        public static bool SwapIfNeeded(ref float a, ref float b)
        {
            if (a <= b)
                return false;
            float tmp = a;
            a = b;
            b = tmp;
            return true;
        }

        /// <summary>
        /// Angle in degrees [0, 360) of the direction from p1 to p2.
        /// </summary>
        public static float CalculateAngle(PointF p1, PointF p2)
        {
            float angle = (float)(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) * 180.0 / Math.PI);
            if (angle < 0f)
                angle += 360f;
            return angle;
        }

        /// <summary>
        /// Radius of Gielis' superformula at angle phi.
        /// </summary>
        public static float SuperFormula(float phi, float a, float b, float m1, float m2, float n1, float n2, float n3)
        {
            double t1 = Math.Pow(Math.Abs(Math.Cos(m1 * phi / 4.0) / a), n2);
            double t2 = Math.Pow(Math.Abs(Math.Sin(m2 * phi / 4.0) / b), n3);
            return (float)Math.Pow(t1 + t2, -1.0 / n1);
        }

        public static void ArrayAdd(float[] array, float value)
        {
            for (int i = 0; i < array.Length; i++)
                array[i] += value;
        }

        public static void ArrayMultiply(float[] array, float value)
        {
            for (int i = 0; i < array.Length; i++)
                array[i] *= value;
        }

        public static void ArrayExpr(float[] array, Func<float, float> expr)
        {
            for (int i = 0; i < array.Length; i++)
                array[i] = expr(array[i]);
        }

        public static void FillArray(float[] array, float value)
        {
            for (int i = 0; i < array.Length; i++)
                array[i] = value;
        }

        /// <summary>
        /// Turns the weights in place into a cumulative distribution normalised to end at 1.
        /// </summary>
        public static void CDF(float[] array)
        {
            float sum = 0f;
            for (int i = 0; i < array.Length; i++)
            {
                sum += array[i];
                array[i] = sum;
            }
            if (sum != 0f)
            {
                for (int i = 0; i < array.Length; i++)
                    array[i] /= sum;
            }
        }

        /// <summary>
        /// Pads the array with zeros up to the next power of two.
        /// </summary>
        public static void ZeroPad(ref float[] array)
        {
            ZeroPad(ref array, NextPowerOf2(array.Length));
        }

        public static void ZeroPad(ref float[] array, int size)
        {
            if (array.Length < size)
                Array.Resize(ref array, size);
        }
    }
}
