/*
 * OscBank resynthesises a sum of sinusoids. It fills magnitude bins, builds a conjugate-symmetric
 * spectrum, inverse-transforms it with CylerelFFT2 and overlap-adds Hamming-windowed frames at
 * half-window hops into a circular buffer that Tick drains one sample at a time. Callers set bins
 * with Add or SetSpectrum, then call Initialize, which primes two frames, before Tick. Oscillator
 * plays a float table as a sample: a fractional read index advances by a per-tick increment and is
 * linearly interpolated. The index either wraps inside a loop region or marks the voice Done at
 * the end, and MarkerEvent fires when it steps across a marker position.
 */
using System;

namespace GameSynth.DSP
{
    public class OscBank
    {
        private CylerelFFT2
                          m_fft;
        private float[]    m_hamming;
        /// <summary>
        /// One magnitude and one phase per bin from DC to Nyquist, winSize/2 + 1 entries.
        /// </summary>
        private float[]   m_magnitude,
                                 m_phase;
        /// <summary>
        /// Phase advance per hop for each bin; bin i moves 2π·i·hop/win = π·i, because hop is half
        /// the window.
        /// </summary>
        private readonly float[]   m_dPhase;
        /// <summary>
        /// Interleaved real and imaginary parts for winSize complex values, hence twice the window
        /// length.
        /// </summary>
        private float[]   m_complexSpectrum;
        private int       m_winSize,
                                 m_hopSize;

        private float     m_fs,
                                 m_hzToIndex,
                                 m_normalize;

        /// <summary>
        /// Circular output buffer one window long; frames are summed into it at m_writeIndex and
        /// read out at m_readIndex.
        /// </summary>
        private float[]   m_buffer;
        private int       m_readIndex,
                                 m_writeIndex,
                                 m_hopIndex;

        public OscBank(int winSize, float sampleRate)
        {
            //ensure power of 2
            if (MathUtils.IsPowerOf2(winSize))
            {
                m_winSize = winSize;
            }
            else
            {
                // Window sizes are rounded up to a power of two, so the FFT size and every derived
                // length follow the rounded value.
                m_winSize = MathUtils.NextPowerOf2(winSize);
            }

            //initialize fft
            m_fft = new CylerelFFT2(m_winSize);

            // Half-window hops give 50% overlap, with two frames summed at every output sample.
            m_hopSize = m_winSize / 2;

            //normalize 
            m_normalize = (m_winSize / 2.0f) / 1.085f;

            //hamming
            m_hamming = Window.Hamming((uint)m_winSize);

            m_magnitude = new float[m_winSize / 2 + 1];
            m_phase = new float[m_magnitude.Length];

            m_dPhase = new float[m_phase.Length];

            //sine wave phase
            for (int i = 0; i < m_dPhase.Length; ++i)
            {
                //sine cos-phase
                m_phase[i] = (float)(Math.PI / 2.0);

                //calculate phase change between frames
                m_dPhase[i] = (float)(2.0 * Math.PI * i * m_hopSize / m_winSize);
            }

            //frame buffer
            m_complexSpectrum = new float[m_winSize * 2];

            m_fs = sampleRate;

            // Bins per hertz: a 1024 window at 48000 Hz puts 440 Hz at 9.39, which Add rounds to
            // bin 9.
            m_hzToIndex = m_winSize / sampleRate;
        }

        public void SetSpectrum(float[] spectrum)
        {
            // Copies as many bins as both arrays share; extra input is ignored, and bins past a
            // short input keep their old values.
            if (spectrum.Length < m_magnitude.Length)
            {
                for (int i = 0; i < spectrum.Length; ++i)
                {
                    m_magnitude[i] = spectrum[i];
                }
            }
            else
            {
                for (int i = 0; i < m_magnitude.Length; ++i)
                {
                    m_magnitude[i] = spectrum[i];
                }
            }
        }

        public void Add(float Hz, float amp)
        {
            int index;

            //convert Hz to index
            index = Convert.ToInt32(Hz * m_hzToIndex);

            // The bound excludes the Nyquist bin and negative indices, and out-of-range partials
            // are dropped silently; amp is scaled by m_normalize and added, so two partials in one
            // bin sum.
            if (index + 1 < m_magnitude.Length && index > -1)
            {
                m_magnitude[index] += amp * m_normalize;
            }
        }

        /// <summary>
        /// Phases return to 0 here, not the π/2 the constructor sets.
        /// </summary>
        public void ClearOsc()
        {
            for (int i = 0; i < m_magnitude.Length; ++i)
            {
                m_magnitude[i] = 0.0f;
                m_phase[i] = 0;
            }
        }

        public void AddPhase()
        {
            float temp;

            for (int i = 0; i < m_dPhase.Length; ++i)
            {
                // Each bin advances by its per-hop step once per frame, after GetFrame has used
                // the current phase.
                temp = m_phase[i] + m_dPhase[i];

                if (2.0f * Math.PI <= temp)
                {
                    temp -= (int)(m_phase[i] / (2.0f * Math.PI)) * (float)(2.0f * Math.PI);
                }

                m_phase[i] = temp;
            }
        }

        public void Initialize()
        {
            //allocate memory for buffer
            m_buffer = new float[m_winSize];

            //prepare index for processing
            m_readIndex = m_hopSize;
            // The first GetFrame writes a whole window from 0 and moves m_writeIndex to hop;
            // reading starts at hop, the second half of that frame.
            m_writeIndex = 0;
            m_hopIndex = 0;

            //fill buffer
            GetFrame();

            // The first half of the priming frame is discarded, and the second GetFrame writes
            // from hop around to hop − 1, leaving m_writeIndex at 0.
            for (int i = 0; i < m_hopSize; ++i)
            {
                m_buffer[i] = 0.0f;
            }

            //fill buffer
            GetFrame();
        }

        /// <summary>
        /// Called once per hop: builds the spectrum from the current bins, adds one windowed frame
        /// at m_writeIndex, moves the write point by one hop, then advances phases.
        /// </summary>
        private void GetFrame()
        {
            float   magnitude,
                    phase,
                    real,
                    img;

            //create spectrum using magnitudes & phases
            magnitude = m_magnitude[0];
            phase = m_phase[0];

            //Kronecker delta doesnt work well
            real = SineOsc.FastSin((float)(phase + Math.PI / 2.0f)) * magnitude;
            // The π/2 shift turns FastSin into a cosine, so each bin is magnitude·(cos φ + i·sin
            // φ).
            img = SineOsc.FastSin(phase) * magnitude;

            m_complexSpectrum[0] = real;
            m_complexSpectrum[1] = img;

            for (int n = 1; n < m_magnitude.Length; ++n)
            {
                magnitude = m_magnitude[n];
                phase = m_phase[n];

                //Kronecker delta doesnt work well
                real = SineOsc.FastSin((float)(phase + Math.PI / 2.0f)) * magnitude;
                img = SineOsc.FastSin(phase) * magnitude;

                //hold index steady so we can add the reflected/mirrored value
                int steady = n * 2;
                m_complexSpectrum[steady] = real;
                m_complexSpectrum[steady + 1] = img;

                //reflection across real axis, subtract for conjugate
                steady = m_complexSpectrum.Length - steady;
                // Bin n is mirrored as its conjugate at length − 2n so the inverse transform is
                // real; for the Nyquist bin both slots coincide and the negated imaginary part
                // overwrites the first.
                m_complexSpectrum[steady] = real;
                m_complexSpectrum[steady + 1] = -img;
            }

            //record size and endpoint for efficiency
            int bufferSize, endPoint;

            bufferSize = m_buffer.Length;

            endPoint = m_writeIndex + m_hopSize;

            //handle overflow
            if (endPoint >= bufferSize)
            {
                // With hop = win/2, endPoint is either hop or exactly the buffer length, which
                // folds back to 0.
                endPoint -= (endPoint / m_buffer.Length) * bufferSize;
            }

            //perform ifft
            m_complexSpectrum = m_fft.IFFT(m_complexSpectrum);

            //first half of complex buffer is our real signal. Discard the rest
            for (int n = 0; n < m_winSize; ++n)
            {
                //unroll circulor buffer one frame at a time
                m_buffer[m_writeIndex] += m_complexSpectrum[n * 2] * m_hamming[n];
                // Only even slots, the real parts, are windowed and added, so each frame overlaps
                // the tail left by the previous one.
                ++m_writeIndex;

                //Simple loop around when reached the end of buffer.
                if (m_writeIndex == bufferSize)
                {
                    m_writeIndex = 0;
                }
            }

            // The write point moves by one hop, not one window, so the next frame overlaps half of
            // this one.
            m_writeIndex = endPoint;

            //add phases
            AddPhase();
        }

        public float Tick()
        {
            float sample;

            // A new frame is mixed in every hop samples, before this sample is read.
            if (m_hopIndex == m_hopSize)
            {
                m_hopIndex = 0;

                //get next frame
                GetFrame();
            }

            sample = m_buffer[m_readIndex];
            // The slot is zeroed after reading, because GetFrame adds into the buffer rather than
            // overwriting it.
            m_buffer[m_readIndex] = 0;

            ++m_readIndex;

            //Circular buffer
            if (m_readIndex == m_buffer.Length)
            {
                m_readIndex = 0;
            }

            ++m_hopIndex;

            return sample;
        }
    }

    /// <summary>
    /// Sample Wavetable Oscillator
    /// </summary>
    public class Oscillator
    {
        #region fields

        /// <summary>
        /// Fractional read position in table samples.
        /// </summary>
        private float m_index;
        private float m_inc;
        private float[] m_table;
        private int tableLength;
        private float m_level = 1.0f;
        private bool m_bDone;
        private bool m_bLooping;
        private int m_loopStart;
        private int m_loopEnd;
        private int m_loopLength;
        private float m_frequency;
        private Random m_random;
        private float m_start;
        /// <summary>
        /// Marker positions in table samples; Tick reports at most one per call.
        /// </summary>
        private uint[] m_markers;

        public delegate void OscillatorMarkerEventHandler(object sender, CounterEventArgs e);

        public event OscillatorMarkerEventHandler MarkerEvent;

        /// <summary>
        /// Sends the marker's array index and its position in the table.
        /// </summary>
        private void RaiseEvent(uint marker, uint offset)
        {
            if (MarkerEvent != null)
            {
                MarkerEvent(this, new CounterEventArgs(marker, offset));
            }
        }

        #endregion

        #region constructors

        /// <summary>
        /// m_inc starts at 0, so nothing moves until Frequency or Shape is set, and loop length
        /// stays 0 until a loop property calls UpdateLoop.
        /// </summary>
        public Oscillator(float[] table)
        {
            m_index = 0;
            m_table = table;
            tableLength = m_table.Length;
            m_bDone = false;

            m_frequency = 440;

            //no looping
            m_loopStart = m_loopEnd = -1;

            m_random = new Random();
        }

        #endregion

        #region public methods

        public float[] Shape
        {
            get
            {
                return m_table;
            }
            set
            {
                m_table = value;
                tableLength = m_table.Length;
                // Here the increment is computed as frequency × length /
                // Globals.Settings.SampleRate, so a 440 Hz value on a 1000-sample table at 48000
                // Hz steps about 9.17 samples per tick.
                m_inc = m_frequency * tableLength / Globals.Settings.SampleRate;
            }
        }

        public float Level
        {
            get
            {
                return m_level;
            }
            set
            {
                m_level = value;
            }
        }

        public bool Done
        {
            get
            {
                return m_bDone;
            }
            set
            {
                m_bDone = value;
            }
        }

        public uint[] Markers
        {
            get
            {
                return m_markers;
            }
            set
            {
                m_markers = value;
            }
        }

        public bool Looping
        {
            get
            {
                return m_bLooping;
            }
            set
            {
                m_bLooping = value;
                // Each loop setter recomputes the loop length, so properties can be set in any
                // order.
                UpdateLoop();
            }
        }

        public int LoopStart
        {
            get
            {
                return m_loopStart;
            }
            set
            {
                m_loopStart = value;
                UpdateLoop();
            }
        }

        public int LoopEnd
        {
            get
            {
                return m_loopEnd;
            }
            set
            {
                m_loopEnd = value;
                UpdateLoop();
            }
        }

        public float Frequency
        {
            get
            {
                return m_frequency;
            }
            set
            {
                m_frequency = value;
                // Unlike Shape, this stores the value directly as samples-per-tick.
                m_inc = m_frequency;
            }
        }

        public float Start
        {
            get
            {
                return m_start;
            }
            set
            {
                m_start = value;
                // Start is a fraction of the table: 1.25 on 100 samples gives index 125, reduced
                // to 25.
                m_index = (uint)(m_start * tableLength);
                m_index -= ((int)m_index/tableLength)*tableLength;
            }
        }

        public float Tick()
        {
            //done not do anything when over
            if (m_table == null || m_bDone)
            {
                // Also covers a voice that finished, or one a caller stopped through Done.
                return 0.0f;
            }

            // Kept so marker detection can compare the position before and after this step.
            float past = m_index;

            //update indicies
            //old value
            int iIndex = (int)(m_index);
            float fSample = m_table[iIndex];

            //next value
            int iIndexNext = (int)(m_index) + 1;
            float fSampleNext = 0.0f;

            //check if beyond
            if (iIndexNext >= tableLength || (m_bLooping && iIndexNext >= m_loopEnd))
            {
                //if looping, then jump to start
                if (m_bLooping)
                {
                    // At the loop end the interpolation target becomes the loop start, so the seam
                    // blends toward it; without looping it blends toward 0 and fades out the final
                    // sample.
                    iIndexNext = m_loopStart;
                    fSampleNext = m_table[iIndexNext];
                }
                else
                {
                    //stop playing
                    fSampleNext = 0.0f;
                }
            }
            //else noothing
            else
            {
                fSampleNext = m_table[iIndexNext];
            }

            //get amp
            float amp = fSample + (fSampleNext - fSample) * (m_index - iIndex);
            // Level scales the interpolated value only, not the index.
            amp *= m_level;

            //move to next position
            m_index += m_inc;

            //deal with loop
            if (m_bLooping)
            {
                //handle large freqenecies
                while (m_index >= m_loopEnd)
                {
                    // Repeated subtraction handles increments larger than the loop length; the
                    // second loop brings back positions that fall below the start.
                    m_index -= m_loopLength;
                }

                while (m_index < m_loopStart)
                {
                    m_index += m_loopLength;
                }
            }
            //otherwise, just drop it
            else if (m_index >= tableLength)
            {
                // Done is set once the index passes the end, and the next Tick returns 0.
                m_bDone = true;
            }

            //deal with markers
            if(m_markers != null && m_markers.Length != 0)
            {
                for(uint i = 0; i < m_markers.Length; ++i)
                {
                    uint marker = m_markers[i];

                    // A backwards move means the loop wrapped: with past 98 and a new index of 3,
                    // marker 1 (below 3) or 99 (at least 98) fires; otherwise markers must lie in
                    // [past, m_index).
                    if ((m_index < past && (marker < m_index || marker >= past)) ||
                        (m_index > past && marker >= past && marker < m_index))
                    {
                        // Only the first matching marker in array order fires this tick, and later
                        // ones are skipped.
                        RaiseEvent(i, marker);

                        //break because only need 1 event to occur. Might cause off timing if get too many event cues
                        break;
                    }
                }
            }
            return amp;
        }

        #endregion

        #region private methods

        private void UpdateLoop()
        {
            // −1 means no loop start was given, so the whole table loops: start 0, end length − 1,
            // length equal to the table; otherwise start 10 and end 19 give length 10.
            if(m_loopStart == -1)
            {
                m_loopStart = 0;
                m_loopEnd = tableLength - 1;
                m_loopLength = tableLength;
            }
            else
            {
                m_loopLength = m_loopEnd - m_loopStart + 1;
            }
        }

        #endregion
    }
}
