/*
 * Represents a sampled signal as a float array with a sample rate and an offset. It supports
 * sample-by-sample arithmetic and can rescale its levels in place. The operators build a new
 * Signal whose length and sample rate come from the left operand, and they leave both inputs
 * unchanged. Normalize and NormalizeRMS rewrite the signal's own array. Data returns the live
 * array, so writes through it or through the indexer change the signal directly.
 */
using System;

namespace GameSynth.Controls.SignalDisplay
{
    public class Signal
    {
        // Arithmetic operators
        #region Operator overload
        public static Signal operator+(Signal x, Signal y)
        {
            // The result takes its length and sample rate from x. y must be at least as long as x
            // or indexing throws, and any extra samples in y are ignored. Offset is not copied
            // here or in subtraction, so it stays 0.
            Signal rt = new Signal(x.Length, x.SampleRate);
            for (int i=0; i<x.Length;i++)
            {
                rt.Data[i] = x.Data[i] + y.Data[i];
            }
            return rt;
        }

        public static Signal operator-(Signal x, Signal y)
        {
            Signal rt = new Signal(x.Length, x.SampleRate);
            for (int i = 0; i < x.Length; i++)
            {
                rt.Data[i] = x.Data[i] - y.Data[i];
            }
            return rt;
        }

        /// <summary>
        /// Unlike + and -, the scaling and division operators copy x.Offset into the result.
        /// </summary>
        public static Signal operator*(Signal x, float s)
        {
            Signal rt = new Signal(x.Length, x.SampleRate);
            for (int i = 0; i < x.Length; i++)
            {
                rt.Data[i] = x.Data[i] * s;
            }
            rt.Offset = x.Offset;
            return rt;
        }

        public static Signal operator*(Signal x, Signal y)
        {
            Signal rt = new Signal(x.Length, x.SampleRate);
            for (int i = 0; i < x.Length; i++)
            {
                rt.Data[i] = x.Data[i] * y.Data[i];
            }
            rt.Offset = x.Offset;
            return rt;
        }

        public static Signal operator /(Signal x, float s)
        {
            Signal rt = new Signal(x.Length, x.SampleRate);
            for (int i = 0; i < x.Length; i++)
            {
                // A zero divisor s is not special-cased, so float division yields infinity for
                // each nonzero sample and NaN for each zero sample.
                rt.Data[i] = x.Data[i] / s;
            }
            rt.Offset = x.Offset;
            return rt;
        }

        public static Signal operator /(Signal x, Signal y)
        {
            Signal rt = new Signal(x.Length, x.SampleRate);
            for (int i = 0; i < x.Length; i++)
            {
                // A zero sample in y gives 0 in the result instead of infinity. For example, x=3
                // and y=0 gives 0, while x=3 and y=2 gives 1.5.
                if (y.Data[i] == 0)
                {
                    rt.Data[i] = 0;
                }
                else
                {
                    rt.Data[i] = x.Data[i] / y.Data[i];
                }
            }
            rt.Offset = x.Offset;
            return rt;
        }
        #endregion

        #region Public Properties

        public uint Length
        {
            get { return (uint)m_data.Length; }
            // Assigning a different length throws away all samples and allocates a zero-filled
            // array. Assigning the current length keeps the data.
            set
            {
                if (value != (uint)m_data.Length)
                {
                    m_data = new float[value];
                }
            }
        }
        
        /// <summary>
        /// Returns the backing array itself, so callers share its storage.
        /// </summary>
        public float[] Data
        {
            get { return m_data; }
        }

        public float this[int index]
        {
            get { return m_data[index]; }
            set { m_data[index] = value; }
        }

        public float SampleRate
        {
            get { return m_sampleRate; }
            set { m_sampleRate = value; }
        }

        public uint Offset
        {
            get { return m_offset; }
            set { m_offset = value; }
        }

        #endregion

        #region Constructors
        public Signal(uint length)
        {
            m_data = new float[length];
        }

        public Signal() : this(0)
        {
        }

        public Signal(uint length, float sampleRate) : this(length)
        {
            m_sampleRate = sampleRate;
        }
        /// <summary>
        /// Keeps the caller's array reference without copying, so the caller and this signal share
        /// samples. Offset starts at 0.
        /// </summary>
        public Signal(float[] data, float sampleRate)
        {
            m_data = data;
            m_sampleRate = sampleRate;
        }
        /// <summary>
        /// Allocates a new array and copies the samples into it, along with the sample rate and the
        /// offset.
        /// </summary>
        public Signal(Signal other)
        {
            m_data = new float[other.Length];
            Array.Copy(other.Data, m_data, m_data.Length);
            m_sampleRate = other.SampleRate;
            m_offset = other.Offset;
        }
        #endregion

        #region Methods
        
        /// <summary>
        /// Normalizes the signal between -1 and 1.
        /// </summary>
        public float Normalize()
        {
            // Finds the largest absolute sample, then divides every sample by it so the peak
            // becomes ±1, and returns that peak. For example, {0.5, -2, 1} has a peak of 2 and
            // becomes {0.25, -1, 0.5}. An empty or all-zero signal is left as it is and 0 is
            // returned.
            float max = 0;
            for (int i = 0; i < m_data.Length; i++)
            {
                if (Math.Abs(m_data[i]) > max)
                {
                    max = Math.Abs(m_data[i]);
                }
            }
            if (max != 0)
            {
                for (int i = 0; i < m_data.Length; i++)
                {
                    m_data[i] /= max;
                }
            }
            return max;
        }

        /// <summary>
        /// Multiplies every sample by targetRMSLevel divided by the current RMS and returns that
        /// factor. For example, an RMS of 0.5 with a target of 0.25 gives a factor of 0.5. A signal
        /// whose RMS is 0 keeps a factor of 1 and is unchanged.
        /// </summary>
        public float NormalizeRMS(float targetRMSLevel)
        {
            float rms = CalculateRMSLevel();
            float factor = rms != 0 ? targetRMSLevel / rms : 1;
            for (int i = 0; i < m_data.Length; i++)
            {
                m_data[i] *= factor;
            }
            rms = CalculateRMSLevel();
            return factor;
        }

        /// <summary>
        /// Returns the square root of the mean of the squared samples. For {3, -4} this is
        /// sqrt((9+16)/2) ≈ 3.54. An empty array divides 0 by 0 and yields NaN.
        /// </summary>
        public float CalculateRMSLevel()
        {
            float level = 0;
            for (int i = 0; i < m_data.Length; ++i)
            {
                level += m_data[i] * m_data[i];
            }
            level /= m_data.Length;
            return (float)Math.Sqrt(level);
        }
        #endregion

        #region Members
        private float[] m_data;
        private float m_sampleRate;
        private uint m_offset;
        #endregion
    }
}
