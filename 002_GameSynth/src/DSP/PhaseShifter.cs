using GameSynth.DSP;
using System;
using System.Linq;

namespace GameSynth.DSP
{
    /// <summary>
    /// This is just one approach for a phase shifter (or phase vocoder)
    /// Works ok if hop size is 1/4 of the frame size.
    /// Computes a FFT frame, does the processing and then constructs a new signal frame.
    /// </summary>
    class PhaseShifter : IPitchShift
    {
        #region public properties

        /// <summary>
        /// Converts cents to a ratio, e.g. +700 gives about 1.498.
        /// </summary>
        public float PitchShift
        {
            set
            {
                this.pitchShift = (float)Math.Pow(2, value / 1200f);
            }
        }

        #endregion

        #region private properties

        private int m_winSize;          // power of 2 size of the analysis window
        private int m_halfWinSize;      // half of the analysis window
        private int m_stepSize;         // new spectral frame period

        private float[] m_inFIFO;       // values are added to the input frame
        private float[] m_accumFIFO;    // values are read from the output frame
        private float[] m_window;       // hanning window
        private float[] m_LastPhase;    // the stored phase values of the previous sector
        private float[] m_SumPhase;     // frame addition coefficient

        private float[] m_fftBuffer;    // the FFT frame values
        private float[] m_synth;        // the processed FFT frame

        private int m_inFIFOIndex;
        private int m_accumFIFOHead;

        /// <summary>
        /// Replaced in Initialize by a transform of winSize, and Initialize must run before Tick.
        /// </summary>
        private CylerelFFT2 m_fft = new CylerelFFT2(4096);

        // Expected delta phase per original FFT bin
        private float m_ohm;             // (2*pi*SA)/WS => phase

        private float pitchShift;        // the shift factor

        private float m_freqPerBin;
        private float m_osampling;

        #endregion

        #region public functions

        /// <param name="winSize">Must be a power of 2</param>
        public void Initialize(int winSize, int hopSize)
        {
            m_winSize = winSize;
            m_stepSize = hopSize;

            // Alloc frames
            m_synth = new float[m_winSize * 2];
            m_fftBuffer = new float[m_winSize * 2];
            m_inFIFO = new float[m_winSize];
            // The extra stepSize slots keep the overlap-add at i + m_stepSize in bounds.
            m_accumFIFO = new float[m_winSize + m_stepSize];
            m_LastPhase = new float[m_winSize / 2 + 1];
            m_SumPhase = new float[m_winSize / 2 + 1];
            m_window = Window.Hanning((uint)m_winSize);

            m_fft = new CylerelFFT2(winSize);

            // Overlap factor, e.g. 1024 / 256 = 4.
            m_osampling = (float)m_winSize / (float)m_stepSize;
            m_halfWinSize = m_winSize / 2;

            m_accumFIFOHead = 0;
            m_inFIFOIndex = 0;

            m_ohm = (2.0f * (float)Math.PI * m_stepSize) / m_winSize;

            m_freqPerBin = (float)Globals.Settings.SampleRate / m_winSize;
        }

        public float Tick(float input)
        {
            float sample = 0;

            m_inFIFO[m_inFIFOIndex] = input;
            sample = m_accumFIFO[m_accumFIFOHead];

            m_inFIFOIndex++;

            // Reached after the first winSize inputs, then every stepSize inputs, because the
            // index drops by stepSize below.
            if (m_inFIFOIndex == m_winSize)
            {
                for (int i = 0; i < m_winSize; ++i)
                {
                    m_fftBuffer[i * 2] = m_inFIFO[i] * m_window[i];
                }

                m_fftBuffer = m_fft.FFT(m_fftBuffer);

                int j = 0;
                for (int i = m_stepSize; i < m_winSize; ++i)
                {
                    m_inFIFO[j++] = m_inFIFO[i]; 
                }
                // Keeps the newest winSize - stepSize samples so the next frame overlaps this one.
                m_inFIFOIndex -= m_stepSize;

                // for each analysis bin
                for (int i = 0; i <= m_halfWinSize; ++i)
                {
                    // Compute magnitude and phase for the current analysis frame
                    float real = m_fftBuffer[i * 2];
                    float imag = m_fftBuffer[i * 2 + 1];
                    float magn = (float)Math.Sqrt((double)(real * real + imag * imag));
                    float phase = (float)Math.Atan2(imag, real);

                    // compute phase difference by taking the difference between the current and the previous phase
                    float tmp = phase - m_LastPhase[i];
                    m_LastPhase[i] = phase;

                    tmp -= i * m_ohm;

                    // map delta phase into +/- Pi interval
                    int qpd = (int)(tmp / (float)Math.PI);   // qpd = number of PIs in phase difference
                    if (qpd >= 0) qpd += qpd & 1;            // correct potential Pi discontinuity ~~~
                    else qpd -= qpd & 1;
                    tmp -= (float)Math.PI * qpd;             // subtract [qpd * pi] from the phase difference
                    // True frequency in Hz: bin index plus the phase-derived deviation, times bin
                    // width.
                    tmp = (i + m_osampling * tmp / (2.0f * (float)Math.PI)) * m_freqPerBin;

                    // store magnitude and true frequency in analysis arrays
                    m_fftBuffer[i * 2] = magn;
                    // The buffer now holds magnitude and frequency pairs in place of re/im.
                    m_fftBuffer[i * 2 + 1] = tmp;
                }

                // Processing
                MathUtils.FillArray(m_synth, 0);

                // Source bins at or above halfWinSize / max(1, ratio) are dropped; with
                // halfWinSize 512 and ratio 2, only source bins below 256 survive.
                int lastValidFrequncyBin = (int)(m_halfWinSize / Math.Max(1, pitchShift));

                for (int i = 0; i <= m_halfWinSize; ++i)
                {
                    int index = (int)(i * pitchShift);
                    if (i < lastValidFrequncyBin)
                    {
                        m_synth[index * 2] = m_fftBuffer[i * 2];
                        m_synth[index * 2 + 1] = m_fftBuffer[i * 2 + 1] * pitchShift;
                    }
                }

                for (int i = 0; i <= m_halfWinSize; ++i)
                {
                    int index = i * 2;

                    float magn = m_synth[index];
                    float tmp = m_synth[index + 1];

                    tmp = (float)(2.0f * Math.PI * ((tmp / m_freqPerBin - i) / m_osampling));
                    tmp += i * m_ohm;
                    m_SumPhase[i] += tmp;

                    float phase = m_SumPhase[i];
                    // sin(phase + π/2) is the cosine, so this yields magn·cos and magn·sin.
                    m_fftBuffer[index] = magn * SineOsc.FastSin((phase + 0.5f * (float)Math.PI));
                    m_fftBuffer[index + 1] = magn * SineOsc.FastSin(phase);
                }

                // Mirrors the conjugate into the negative-frequency half so the inverse transform
                // gives a real signal.
                for (int i = 1; i < m_LastPhase.Length; ++i)
                {
                    int index = 2 * i;
                    m_fftBuffer[m_fftBuffer.Length - index] = m_fftBuffer[index];
                    m_fftBuffer[m_fftBuffer.Length - index + 1] = -m_fftBuffer[index + 1];
                }


                m_fftBuffer = m_fft.IFFT(m_fftBuffer);
                for (int i = 0; i < m_winSize; ++i)
                {
                    // Output gain is 4 / m_osampling, which is 1 at an overlap factor of 4.
                    m_accumFIFO[i + m_stepSize] += m_window[i] * m_fftBuffer[i * 2] / m_osampling * 4f;
                }

                for (int i = 0; i < m_winSize; ++i)
                {
                    m_accumFIFO[i] = m_accumFIFO[i + m_stepSize];
                }
                Array.Clear(m_accumFIFO, m_winSize, m_stepSize);
                m_accumFIFOHead = 0;
            }

            m_accumFIFOHead++;

            return sample;
        }

        public void SetShiftAmount(float amount)
        {
            this.PitchShift = amount;
        }

        #endregion
    }
}
