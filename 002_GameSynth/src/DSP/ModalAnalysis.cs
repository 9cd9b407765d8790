using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace GameSynth.DSP
{
    /// <summary>
    /// 
    /// Based on William Verplanck, 1988 and William Schottstaedt, 1984/2001
    /// 
    /// http://ccrma.stanford.edu/software/clm/compmus/clm-tutorials/modal.html
    /// http://ccrma.stanford.edu/software/snd/snd/sndclm.html#mus-fft-peak-detection
    /// http://ccrma.stanford.edu/software/snd/snd/sndscm.html#analyze-modes
    /// </summary>
    public class ModalAnalysis
    {
        public enum NoiseTrimmingMethod
        {
            None,
            Amplitude
        }

        // Noise floor level, a signal below this noise floor magnitude is ignored
        private float m_noiseFloor = 0.1f; // 10% of maximum signal

        // Maximum allowed modes
        private uint m_maxModes = 200;
        // Minimum times a peak must be peak in over the signal, or it is discarded.
        // The "later" version of this sets it to three
        private uint m_minPeaks = 3;

        // Extracted modes
        private List<Mode> m_modes = new List<Mode>();

        // Process variables
        private float m_srate;
        private float m_maxAmpCoupling;
        private int m_frame;
        private float[] m_window;
        private float[] m_ampSum;
        private float[] m_ampMoment;
        private int[] m_ampNum;
        private int[] m_numPeaks;
        private List<float[]> m_prevFFTs;
        private float m_maxSignalAmp;
        private float m_totalSignalAmpSq;
        private int m_samplesPerWindow;
        private int m_binsPerWindow;
        private int m_samplesBetweenWindows;

        // Modern variables
        private bool m_bFirstBlock;

        public float NoiseFloor { get { return m_noiseFloor; } set { m_noiseFloor = value; } }
        public uint MaxModes { get { return m_maxModes; } set { m_maxModes = value; } }

        public List<Mode> GetModes(WaveFile waveFile, ref Signal residualNoise, bool bGetEnvelopes)
        {
            uint windowLength = 4096;
            // A 410-sample hop over a 4096-sample window gives about 10 windows overlapping each
            // sample.
            uint frameClockPeriod = 410;

            m_srate = waveFile.SampleRate;
            m_samplesPerWindow = (int)windowLength;
            m_binsPerWindow = m_samplesPerWindow / 2;
            m_samplesBetweenWindows = (int)frameClockPeriod;

            Start();

            uint sampleIndex = 0;
            float[] blockInput = new float[windowLength];
            // The last windows run past the data and are zero-padded.
            while (sampleIndex < waveFile.Data.Length)
            {
                for (int i = 0; i < windowLength; i++)
                {
                    if (sampleIndex + i < waveFile.Data.Length)
                        blockInput[i] = waveFile.Data[sampleIndex + i];
                    else
                        blockInput[i] = 0.0f;
                }
                Extract(blockInput);

                sampleIndex += frameClockPeriod;
            }

            Stop(bGetEnvelopes);

            return m_modes;
        }

        public void Start()
        {
            m_modes = new List<Mode>();
            m_frame = 0;

            m_bFirstBlock = true;

            m_prevFFTs = new List<float[]>();
            m_maxSignalAmp = 0.0f;
            m_totalSignalAmpSq = 0.0f;
        }

        public void Stop(bool bGetEnvelopes)
        {
            // Final processing stage that aggregates blockwise data. If bGetEnvelopes is true, it will also contain harmonic amplitude step responses

            float windowsPerClockPeriod = (float)m_samplesPerWindow / (float)m_samplesBetweenWindows;

            m_maxAmpCoupling = 0.0f;

            uint maxNumPeaks;
            // Bins are taken in falling order of peak count; the loop ends once the best remaining
            // bin has fewer than m_minPeaks peaks or none are left.
            do
            {
                maxNumPeaks = 0;

                // Find max peaks
                int maxNumPeaksIndex = 0;
                for (int i = 0; i < m_binsPerWindow; i++)
                {
                    if (m_numPeaks[i] > maxNumPeaks)
                    {
                        maxNumPeaks = (uint)m_numPeaks[i];
                        maxNumPeaksIndex = i;
                    }
                }
                if (maxNumPeaks == 0 || maxNumPeaks < m_minPeaks)
                    break;

                // Reset so we don't find it again
                m_numPeaks[maxNumPeaksIndex] = 0;

                int binIndex = maxNumPeaksIndex;
                int numAmps = m_ampNum[binIndex];
                // Least-squares line through the log amplitudes of a bin over its above-floor
                // frames, counted 0..n-1 from the first as m_ampMoment weights them; t, d, k and j
                // are the sums for 0..n-1. A bin with a single amplitude makes d divide by zero.
                float t = (numAmps - 1) * .5f;
                float d = 12.0f / (numAmps * (numAmps - 1) * (numAmps + 1));
                float k = (numAmps * (numAmps - 1)) * .5f;
                float j = 1.0f / numAmps;
                float slope = (m_ampMoment[binIndex] - t * m_ampSum[binIndex]) * d;
                float intercept = (m_ampSum[binIndex] - k * slope) * j;
                // Only falling log amplitudes are kept, since a decaying mode has a negative
                // slope.
                if (slope < 0.0f)
                {
                    float frequency = (float)binIndex / (float)m_samplesPerWindow * m_srate;
                    // Slope is per frame in natural-log units; scaling by srate/hop gives the
                    // decay rate per second.
                    float size = m_srate * -slope / m_samplesBetweenWindows;
                    float mult = windowsPerClockPeriod * -slope;
                    // Turns the fitted starting level into a coupling amplitude that allows for
                    // decay over one window.
                    float amp = (float)(Math.Exp(intercept) * mult / (1.0f - Math.Exp(-mult)));
                    if (amp > m_maxAmpCoupling)
                        m_maxAmpCoupling = amp;

                    // Envelope

                    PointF[] envelope = null;
                    if (bGetEnvelopes)
                    {
                        List<PointF> pairs = new List<PointF>();
                        for (int i = 0; i < m_prevFFTs.Count; i++)
                        {
                            float time = i * m_samplesBetweenWindows / m_srate;
                            // Each stored spectrum holds interleaved real and imaginary pairs, so
                            // bin k sits at 2k and 2k+1.
                            float ampie = MathUtils.Sqr(m_prevFFTs[i][binIndex * 2]) + MathUtils.Sqr(m_prevFFTs[i][binIndex * 2 + 1]);
                            ampie = (float)Math.Sqrt(ampie);
                            pairs.Add(new PointF(time, ampie));
                        }

                        envelope = pairs.ToArray();
                    }

                    Mode mode = new Mode(frequency, size, amp);
                    mode.Envelope = envelope;
                    mode.NormalizeEnvelope(1.0f);
                    m_modes.Add(mode);
                }
            } while (maxNumPeaks >= m_minPeaks);

            // Normalize by maximum amplitude coupling
            for (int i = 0; i < m_modes.Count; i++)
                m_modes[i].Amplitude /= m_maxAmpCoupling;

            // Discard modes above max modes.
            // Sort in ascending order and remove index range where zero is the offset
            if (m_modes.Count > m_maxModes)
            {
                // Sorting by amplitude ascending and dropping from the front keeps the m_maxModes
                // strongest modes; the final list is left in that order.
                m_modes = m_modes.OrderBy(o => o.Amplitude).ToList();
                m_modes.RemoveRange(0, Convert.ToInt32(m_modes.Count - m_maxModes));
            }
        }

        public void Extract(float[] input)
        {
            float noiseFloor = m_noiseFloor;

            // One window.
            float[] blockAmp = new float[m_binsPerWindow];

            // Per-bin accumulators are created on the first window only, so the window size must
            // not change between Start and Stop.
            if (m_bFirstBlock)
            {

                m_ampSum = new float[m_binsPerWindow];
                m_ampMoment = new float[m_binsPerWindow];
                m_ampNum = new int[m_binsPerWindow];
                m_numPeaks = new int[m_binsPerWindow];
                m_window = Window.Hanning((uint)m_samplesPerWindow);

                m_bFirstBlock = false;
            }

            float[] block = new float[m_samplesPerWindow];

            for (int i = 0; i < m_samplesPerWindow; i++)
            {
                // Abs signal  for normalization of the input signal 
                if ((float)Math.Abs(input[i]) > m_maxSignalAmp)
                    m_maxSignalAmp = Math.Abs(input[i]);

                // Only the newest hop of each window is added to the energy total, so overlapping
                // samples count once.
                if (m_samplesBetweenWindows == 0 || i > m_samplesPerWindow - m_samplesBetweenWindows)
                    m_totalSignalAmpSq += input[i] * input[i];


                block[i] = m_window[i] * input[i];
            }

            // Store the bins of every window. They're then used to look at envelopes for the harmonics.
            Fourier.RealFFT(block, m_samplesPerWindow, TransformDirection.Forward);
            // Every transformed window is kept so Stop can build envelopes; memory grows with the
            // input length.
            m_prevFFTs.Add(block);

            // Fft 2n but is real consists of only 2 * samplesPerWindow / 2 = samplesPerWindow real and "spatial" samples... use only first half.
            for (int i = 0; i < m_binsPerWindow; i++)
            {
                // Log magnitude; a silent bin gives log(0), negative infinity, which never passes
                // the noise floor test.
                blockAmp[i] = 0.5f * (float)Math.Log(block[i * 2] * block[i * 2] + block[i * 2 + 1] * block[i * 2 + 1]);

                if (blockAmp[i] > noiseFloor)
                {
                    // Accumulate amplitles and nums of amps above noise floor
                    m_ampSum[i] += blockAmp[i];
                    m_ampMoment[i] += m_ampNum[i] * blockAmp[i];
                    m_ampNum[i]++;
                }
            }

            // Count peaks in the amplitudes of the fft bins (always discards first and last bin index, but so does most data now)
            for (int i = 1; i < m_binsPerWindow - 1; i++)
            {
                // Count peaks
                if (blockAmp[i] > noiseFloor && blockAmp[i - 1] < blockAmp[i] && blockAmp[i] > blockAmp[i + 1])
                    m_numPeaks[i]++;
            }

            m_frame++;
        }
    }
}
