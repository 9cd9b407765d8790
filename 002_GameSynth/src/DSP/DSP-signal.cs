/*
 * Holds a block of float samples with a sample rate and a trim offset, and builds per-column
 * min/max peaks for drawing a waveform. Signal's arithmetic operators return a new signal sized
 * and rated like the left operand. Normalize and NormalizeRMS scale the samples in place and
 * return the factor they used. SignalPeaks reads one or more signals over a sample range and folds
 * each run of samples into a minimum and a maximum. It writes the range it actually covered back
 * through its ref parameters.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GameSynth.DSP;
using System.Timers;

namespace GameSynth.DSP
{
	public class Signal
	{
		float[] m_data;
		float m_sampleRate;
        uint m_offset;

		public Signal() : this(0)
		{ }

		public Signal(uint length)
		{
			m_data = new float[length];
		}

		public Signal(uint length, float sampleRate)
		{
		    m_data = new float[length];
			m_sampleRate = sampleRate;
		}

		public Signal(float[] data, float sampleRate)
		{
			// Keeps the caller's array itself rather than a copy, so later writes through either
			// side show up in both.
			m_data = data;
			m_sampleRate = sampleRate;
		}

		/// <summary>
		/// Deep copy: the samples go into a new array, and the sample rate and offset are carried
		/// over.
		/// </summary>
		public Signal(Signal other)
		{
			m_data = new float[other.Length];
			Array.Copy(other.Data, m_data, m_data.Length);
			m_sampleRate = other.SampleRate;
			m_offset = other.Offset;
		}


		
		/// <summary>
		/// Element-wise sum over x's length, so y must be at least that long or indexing throws.
		/// The result keeps x's sample rate, but its Offset stays 0, unlike the multiply and divide
		/// operators, which copy x.Offset.
		/// </summary>
		public static Signal operator +(Signal x, Signal y)
		{
			Signal ret = new Signal(x.Length, x.SampleRate);
			for(int i=0;i < x.Length;i++)
			{
				ret.Data[i] = x.Data[i] + y.Data[i];
			}
			return ret;
		}
		public static Signal operator -(Signal x, Signal y)
		{
			Signal ret = new Signal(x.Length, x.SampleRate);
			for(int i=0;i < x.Length;i++)
			{
				ret.Data[i] = x.Data[i] - y.Data[i];
			}
			return ret;
		}
		public static Signal operator *(Signal x, float s)
		{
			Signal ret = new Signal(x.Length, x.SampleRate);
			for(int i=0;i < x.Length;i++)
			{
				ret.Data[i] = x.Data[i] * s;
			}
		    ret.Offset = x.Offset;
			return ret;
		}
		public static Signal operator *(Signal x, Signal y)
		{
			Signal ret = new Signal(x.Length, x.SampleRate);
			for(int i=0;i < x.Length;i++)
			{
				ret.Data[i] = x.Data[i] * y.Data[i];
			}
		    ret.Offset = x.Offset;
			return ret;
		}
		
		/// <summary>
		/// Follows float rules, so dividing by 0 turns each sample into plus or minus infinity, or
		/// NaN for a zero sample.
		/// </summary>
		public static Signal operator /(Signal x, float s)
		{
			Signal ret = new Signal(x.Length, x.SampleRate);
			for(int i=0;i < x.Length;i++)
			{
				ret.Data[i] = x.Data[i] / s;
			}
		    ret.Offset = x.Offset;
			return ret;
		}

        /// <summary>
        /// A zero divisor sample yields 0 instead of infinity or NaN, e.g. {2,3} / {0,1} gives
        /// {0,3}.
        /// </summary>
        public static Signal operator /(Signal x, Signal y)
        {
            Signal ret = new Signal(x.Length, x.SampleRate);
            
			for(int i=0;i < x.Length;i++)
			{
                if (y.Data[i] == 0.0f)
                    ret.Data[i] = 0.0f;
                else
                    ret.Data[i] = x.Data[i] / y.Data[i];
			}
            ret.Offset = x.Offset;
			return ret;
        }


        /// <summary>
        /// Setting a different length replaces the samples with a new zeroed array; setting the
        /// same length keeps them.
        /// </summary>
        public uint Length { get { return (uint)m_data.Length; } set { if (value != m_data.Length) m_data = new float[value]; } }
		public float[] Data { get { return m_data; } }

        public float this[int index]
        {
            get
            { 
                return m_data[index];
            }
            set
            {
                m_data[index] = value;
            }
        }
		
		
		public float SampleRate { get { return m_sampleRate; } set { m_sampleRate = value; } }
		// Also have an offset if the signal was trimmed from the beginning. This allows for accessing 
		// data matching the original offset since it should start with zeros in the beginning and end. The offest of 0 is 
		// calculated when a kernel is extracted.
        public uint Offset { get { return m_offset; } set { m_offset = value; } }


        /// <summary>
        /// Returns the normalization factor
        /// </summary>
        /// <returns></returns>
		public float Normalize()
		{
			// Finds the largest absolute sample and divides every sample by it, so the peak
			// becomes ±1: {0.5,-2,1} turns into {0.25,-1,0.5} and 2 is returned. A silent or empty
			// signal is left unchanged and returns 0.
			float maxFactor = 0.0f;
			
			for (int i = 0; i < m_data.Length; i++)
            {
                if (Math.Abs(m_data[i]) > maxFactor)
                    maxFactor = Math.Abs(m_data[i]);
            }

            if (maxFactor != 0.0f)
            {
                for (int i = 0; i < m_data.Length; i++)
                    m_data[i] /= maxFactor;
            }

            return maxFactor;
		}

        /// <summary>
        /// Normalize audio file to required rms level.
        /// http://www.csgnetwork.com/normalizergbdecibel.html
        /// </summary>
        /// <returns>Normalization factor</returns>
		public float NormalizeRMS(float targetRMSLevel)
		{
            // The factor is target over current RMS, e.g. an RMS of 0.25 with a target of 0.5
            // doubles every sample and returns 2.
            float currRMSLevel = CalculateRMSLevel();
            // A silent signal has RMS 0 here and is left as it is, with a factor of 1; an empty one
            // still gives a NaN factor.
            float normalizationFactor = currRMSLevel != 0 ? targetRMSLevel / currRMSLevel : 1;

            for (int i = 0; i < m_data.Length; i++)
                m_data[i] *= normalizationFactor;

            CalculateRMSLevel();

            return normalizationFactor;
		}

		// returns the linear rms amplitude (ie average)
        public float CalculateRMSLevel()
        {
            // Takes the square root of the mean of the squared samples, so {1,-1,1,-1} gives 1. An
            // empty signal divides 0 by 0 and returns NaN.
            float CS = 0.0f;

            for (int i = 0; i < m_data.Length; i++)
            {
                CS += m_data[i] * m_data[i];
            }
            CS /= m_data.Length;
            return (float)Math.Sqrt(CS);
        }
	}
	
    /// <summary>
    /// A saveable data structure aware of where the minimum and maximum values in different resolutions are, 
    /// so rendering anything is orders of magnitude faster.
    /// </summary>
    [Serializable]
    public class SignalPeaks
    {
        /// <summary>
        /// Min and Max are parallel arrays with one entry per rendered column.
        /// </summary>
        private float[] m_min;
        public float[] Min { get { return m_min; } set { m_min = value; } }
        private float[] m_max;
        public float[] Max { get { return m_max; } set { m_max = value; } }

        public SignalPeaks()
        {
        }

        public SignalPeaks(uint numPeaks)
        {
            m_min = new float[numPeaks];
            m_max = new float[numPeaks];
        }

        /// <summary>
        /// When the range is rejected, both arrays are zero-filled with numPeaks entries, so the
        /// caller still gets something to draw.
        /// </summary>
        public SignalPeaks(Signal signal, uint numPeaks, ref uint offsetStart, ref uint offsetEnd)
        {
            if (!InitFromSignalRange(new Signal[]{ signal }, numPeaks, ref offsetStart, ref offsetEnd))
            {
                // Empty
                m_min = new float[numPeaks];
                m_max = new float[numPeaks];
            }
        }

        private bool InitFromSignalRange(Signal[] signals, uint numPeaks, ref uint offsetStart, ref uint offsetEnd)
        {
            // Rejects null or empty input, zero peaks, a reversed range and a range past the end;
            // the first signal's length is the reference for every range check.
            if (signals == null || signals.Length == 0 || numPeaks == 0 || offsetStart > signals[0].Length || offsetEnd > signals[0].Length || offsetStart > offsetEnd)
                return false;
            // A nonzero empty range is rejected, while 0..0 is read as the whole signal just
            // below.
            if (offsetStart > 0 && offsetStart == offsetEnd)
                return false;
            if (offsetStart == 0 && offsetEnd == 0)
                offsetEnd = signals[0].Length;

            uint numRenderPeaks = numPeaks;
            uint peakSpacing = 0;
            uint dataOffset = 0;
            // The range is shorter than the column count, so each column covers one sample, e.g.
            // 10..30 with 100 peaks gives 20 columns starting at sample 10.
            if (offsetEnd - offsetStart < numRenderPeaks)
            {
                numRenderPeaks = offsetEnd - offsetStart;
                m_min = new float[numRenderPeaks];
                m_max = new float[numRenderPeaks];
                peakSpacing = 1;
                dataOffset = offsetStart;
            }
            else
            {
                m_min = new float[numRenderPeaks];
                m_max = new float[numRenderPeaks];
                // For the whole signal, samples per column are rounded up, e.g. 1000 samples over
                // 100 peaks gives 10.
                peakSpacing = (uint)Math.Ceiling((float)signals[0].Length / (float)numRenderPeaks);
                if (offsetStart != 0 || offsetEnd != signals[0].Length)
                {
                    // For a partial range, the spacing comes from the range length and the start
                    // is snapped down to a multiple of it. E.g. 97..597 over 100 peaks gives
                    // spacing 5, start 95 and end 595, and these go back through the refs.
                    peakSpacing = (uint)Math.Ceiling((float)(offsetEnd - offsetStart) / (float)numPeaks);
                    dataOffset = (offsetStart / peakSpacing) * peakSpacing;
                    offsetStart = dataOffset;
                    offsetEnd = offsetStart + peakSpacing * numPeaks;
                    if (offsetEnd > signals[0].Length)
                        offsetEnd = signals[0].Length;
                }
            }
            for (uint i = 0; i < numRenderPeaks; i++)
            {
                float min = float.MaxValue;
                float max = float.MinValue;
                float data = 0;
                for (uint j = 0; j < peakSpacing; j++)
                {
                    // Every signal feeds the same column. Past a signal's end, data keeps the
                    // value read before it instead of a value from that signal.
                    foreach (Signal s in signals)
                    {
                        if (dataOffset < s.Data.Length)
                            data = s.Data[dataOffset];
                        if (data > max)
                            max = data;
                        if (data < min)
                            min = data;
                    }
                    dataOffset++;
                }
                // Forcing min ≤ 0 ≤ max makes each column reach the zero line, so a column of only
                // positive samples still spans from 0 up.
                if (min > 0) min = 0;
                if (max < 0) max = 0;
                m_min[i] = min;
                m_max[i] = max;
            }
            return true;
        }
    }
}
