using System;
using System.Linq;

namespace GameSynth.Controls.SignalDisplay
{
    /// <summary>
    /// Describes a collection of peak values
    /// </summary>
    [Serializable()]
    public class SignalPeaks
    {
        //Description: 
        //Pointwise minimum values.
        private float[] m_min;

        //Description: 
        //Pointwise maximum values.
        private float[] m_max;

        //Description: 
        //Pointwise minimum values.
        public float[] Min
        {
            get { return m_min; }
            set { m_min = value; }
        }

        //Description: 
        //Pointwise maximum values.
        public float[] Max
        {
            get { return m_max; }
            set { m_max = value; }
        }

        //Description: 
        //Default constructor.
        public SignalPeaks()
        { 
        }

        //Description: 
        //Creates a peaks collection with specified number of peaks. 
        //Peak indexes are non-initialized.
        //Parameter: numPeaks
        //Number of peaks to generate.
        public SignalPeaks(uint numPeaks)
        {
            m_min = new float[(int)numPeaks];
            m_max = new float[(int)numPeaks];
        }

        //Description: 
        //Creates a peaks collection for a signal.
        //Empty peaks are created if the parameters are invalid.
        //Peak values are recorded in respect with the samples count.
        //Parameter: signal
        //Signal to create a peak collection for.
        //Parameter: numPeaks
        //Number of peaks to create.
        public SignalPeaks(Signal signal, uint numPeaks)
        {
            uint offsetStart = 0;
            uint offsetEnd = signal.Length;
            //Find the peak values for the signal.
            if (!InitFromSignalRange(new Signal[] { signal }, numPeaks, ref offsetStart, ref offsetEnd))
            {
                m_min = new float[numPeaks];
                m_max = new float[numPeaks];
            }
        }

        //Description: 
        //Creates a peaks collection for a signal between time offsets.
        //Empty peaks are created if the parameters are invalid.
        //Peak values are recorded in respect with the samples count.
        //Parameter: signal
        //Signal to create a peak collection for.
        //Parameter: numPeaks
        //Number of peaks to create.
        public SignalPeaks(Signal signal, uint numPeaks, ref uint offsetStart, ref uint offsetEnd)
        {
            //Find the peak values for the signal.
            if (!InitFromSignalRange(new Signal[] { signal }, numPeaks, ref offsetStart, ref offsetEnd))
            {
                m_min = new float[numPeaks];
                m_max = new float[numPeaks];
            }
        }

        //Description: 
        //Creates a peaks collection for specified signals.
        //Empty peaks are created if the parameters are invalid.
        //Parameter: signals
        //Signals to create a peak collection for.
        //Parameter: numPeaks
        //Number of peaks to create.
        public SignalPeaks(Signal[] signals, uint numPeaks, ref uint offsetStart, ref uint offsetEnd)
        {
            //Find the peak values for the signal.
            if (!InitFromSignalRange(signals, numPeaks, ref offsetStart, ref offsetEnd))
            {
                m_min = new float[numPeaks];
                m_max = new float[numPeaks];
            }
        }

        private bool InitFromSignalRange(Signal[] signals, uint numPeaks, ref uint offsetStart, ref uint offsetEnd)
        {
            // On failure the constructors fall back to zero-filled arrays of numPeaks, so callers
            // always get arrays of the requested length.
            if (signals == null ||
                signals.Length == 0 ||
                numPeaks == 0 ||
                offsetStart > signals[0].Length ||
                offsetEnd > signals[0].Length ||
                offsetStart > offsetEnd)
            {
                return false;
            }

            // Every pair of signals is compared, so all of them must be non-null and share the
            // first signal's sample rate and length.
            foreach (Signal signal0 in signals)
            {
                if (signal0 == null)
                {
                    return false;
                }

                foreach (Signal signal1 in signals)
                {
                    if (signal1 == null)
                    {
                        return false;
                    }

                    //check the sample rates.
                    if (signal0.SampleRate != signal1.SampleRate)
                    {
                        return false;
                    }

                    //check the signal length.
                    if (signal0.Length != signal1.Length)
                    {
                        return false;
                    }
                }
            }

            // An empty range is allowed only at offset 0, where it means the whole signal.
            if (offsetStart > 0 &&
                offsetStart == offsetEnd)
            {
                return false;
            }

            //set the default stop offset value.
            if (offsetStart == 0 && offsetEnd == 0)
            {
                // 0,0 is written back through the ref parameter, so callers see the real end
                // offset.
                offsetEnd = signals[0].Length;
            }

            /*If the range holds fewer samples than the requested #peaks,
             * use one peak per sample instead.
             */
            uint dividedNumPeaks = numPeaks;
            uint blockLength = 0;
            uint signalpeaksOffset = 0;

            // Short range: one peak per sample, with fewer peaks than requested, which the
            // renderer detects by array length.
            if (offsetEnd - offsetStart < dividedNumPeaks)
            {
                dividedNumPeaks = offsetEnd - offsetStart;

                m_min = new float[(int)dividedNumPeaks];
                m_max = new float[(int)dividedNumPeaks];
                blockLength = 1;
                signalpeaksOffset = offsetStart;
            }
            else
            {
                //Set blockLength
                m_min = new float[(int)dividedNumPeaks];
                m_max = new float[(int)dividedNumPeaks];
                // Full-signal case: with 1000 samples and 300 peaks, each block is ceil(3.33) = 4
                // samples. The blocks then cover 1200 samples, and the reads past the end reuse
                // the last sample value.
                blockLength = (uint)Math.Ceiling(signals[0].Length / (float)dividedNumPeaks);
              
                if (offsetStart != 0 ||
                    offsetEnd != signals[0].Length)
                {
                    blockLength = (uint)Math.Ceiling((offsetEnd - offsetStart) / (float)numPeaks);
                    // The start is snapped down to a block boundary. For example, with blockLength
                    // 4 and start 10, the start becomes 8, and the caller sees the moved offsets.
                    signalpeaksOffset = offsetStart / blockLength * blockLength;

                    offsetStart = signalpeaksOffset;
                    offsetEnd = offsetStart + blockLength * numPeaks;
                    if (offsetEnd > (signals[0].Length))
                    {
                        offsetEnd = signals[0].Length;
                    }
                }
            }

            for (uint iPeak = 0; iPeak < dividedNumPeaks; ++iPeak)
            {
                float valueMin = float.MaxValue;
                float valueMax = float.MinValue;
                float valueSignal = 0;

                for (uint i = 0; i < blockLength; i++)
                {
                    foreach (Signal signal in signals)
                    {
                        // Reads past the data repeat the previous value instead of throwing.
                        if (signalpeaksOffset < signal.Data.Length)
                        {
                            valueSignal = signal.Data[signalpeaksOffset];
                        }

                        if (valueSignal > valueMax)
                        {
                            valueMax = valueSignal;
                        }
                        if (valueSignal < valueMin)
                        {
                            valueMin = valueSignal;
                        }
                    }

                    signalpeaksOffset++;
                }

                //Keep Min from being positive and Max from being negative.
                if (valueMin > 0)
                {
                    valueMin = 0;    
                }
                if (valueMax < 0)
                {
                    valueMax = 0;
                }

                m_min[(int)iPeak] = valueMin;
                m_max[(int)iPeak] = valueMax;
            }

            return true;
        }
    }
}
