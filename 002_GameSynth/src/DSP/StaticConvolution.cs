/*
 * Convolves a sample stream with a fixed impulse response by FFT overlap-add. Tick writes each
 * input sample into a ring buffer. Once per hop of half a window, it takes the last window of
 * samples, applies a Hamming window and zero-pads it to twice the window length. It then
 * multiplies the frame's spectrum by the stored impulse-response spectrum and inverse-transforms
 * the product into one of four output slots. Every Tick returns the sum of the four slots at their
 * read positions. ImpulseResponse must be set after construction and before Tick.
 */
using System;

namespace GameSynth.DSP
{
    public class StaticConvolution
    {
        /// <summary>
        /// Holds the last winSize input samples; after each Write, m_writeIdx points at the oldest
        /// one.
        /// </summary>
        private class RingBuffer
        {
            private float[] m_buffer;
            private int m_writeIdx;

            public RingBuffer(int winSize)
            {
                m_buffer = new float[winSize];
                m_writeIdx = 0;
            }

            public void Reset()
            {
                for (int i = 0; i < m_buffer.Length; ++i)
                    m_buffer[i] = 0;

                m_writeIdx = 0;
            }

            public void Write(float data)
            {
                m_buffer[m_writeIdx++] = data;

                if (m_writeIdx == m_buffer.Length)
                    m_writeIdx = 0;
            }
            /// <summary>
            /// Builds an interleaved complex frame four window lengths long. Windowed samples,
            /// oldest first, fill the real slots of the first half, while the imaginary slots and
            /// the second half stay 0 as padding. window must have the buffer's length.
            /// </summary>
            public float[] GetFrame(float[] window)
            {
                int idx = 0;
                int j = 0;
                float[] frame = new float[window.Length * 4];
                for (int i = m_writeIdx; i < m_buffer.Length; ++i)
                {
                    frame[idx] = m_buffer[i] * window[j++];
                    idx += 2;
                }
                for (int i = 0; i < m_writeIdx; ++i)
                {
                    frame[idx] = m_buffer[i] * window[j++];
                    idx += 2;
                }

                return frame;
            }
        }
        /// <summary>
        /// Holds four output slots of 2*winSize samples each. A new frame arrives every winSize/2
        /// samples and lasts four hops, so four frames overlap at any time.
        /// </summary>
        private class RingFrame
        {
            private float[][] m_buffer;
            private int[] m_readIdx;
            private int m_FrameIdx;
            private int m_winSize;
            private MathUtils.KahanSum kahanSum;
            public RingFrame(int winSize)
            {
                m_buffer = new float[4][];
                 m_buffer[0] = new float[winSize];
                m_buffer[1] = new float[winSize];
                m_buffer[2] = new float[winSize];
                m_buffer[3] = new float[winSize];
                m_winSize = winSize;
                m_readIdx = new int[4];
                m_FrameIdx = 0;

                kahanSum = new MathUtils.KahanSum();
            }

           public void Reset()
           {
               for (int i = 0; i < m_winSize; ++i)
               {
                   m_buffer[0][i] = m_buffer[1][i] = m_buffer[2][i] = m_buffer[3][i] = 0;
               }
               kahanSum.Reset();
               for (int i = 0; i < m_readIdx.Length; ++i)
               {
                   m_readIdx[i] = 0;
               }
               m_FrameIdx = 0;
           }

            public void Write(float[] data)
            {
                for (int i = 0; i < m_winSize; ++i)
                {
                    // Only the real parts of the inverse transform are kept, taken from the even
                    // indices.
                    m_buffer[m_FrameIdx][i] = data[i * 2];
                }
                // A slot is overwritten every four hops, 2*winSize reads later, so its read index
                // runs from 0 to 2*winSize-1 and never passes the end.
                m_readIdx[m_FrameIdx] = 0;
                m_FrameIdx++;
                if (m_FrameIdx == 4)
                    m_FrameIdx = 0;
            }
            public float ReadAll()
            {
                // Compensated summation keeps rounding error low while the four overlapping
                // samples are added.
                kahanSum.Reset();

                for (int i = 0; i < 4; ++i)
                {
                    kahanSum.Add(m_buffer[i][m_readIdx[i]++]);
                }
                return kahanSum.Sum;
            }

        }
        public enum WindowSize
        {
            _1024,
            _2048,
            _4096,
            _8192,
            _16384,
            _32768,
            _65536
        }

        private int m_winSize;
        private int m_hopSize;
        private int m_irLength;
        private RingBuffer m_realTimeBufferA;
        private RingFrame m_outputBuffer;
        private float[] m_fftWorkspaceA;
        private float[] m_fftWorkspaceB;
        private float[] m_hamming;

        private int count;
        private uint m_irSampleRate;

        public uint IRSamplerate
        {
            get { return m_irSampleRate; }
            set { m_irSampleRate = value; }
        }
        /// <summary>
        /// Setter only. 
        /// </summary>
        public float[] ImpulseResponse
        {
            set
            {
                int i = 0, idx = 0;
                // The IR is cut to winSize+1 taps. Convolving it with a winSize-sample frame
                // yields winSize + winSize + 1 - 1 = 2*winSize outputs, exactly the transform
                // length, so no result wraps around.
                m_irLength = value.Length < (m_winSize + 1) ? value.Length : (m_winSize + 1);
                while (i < m_irLength)
                {
                    m_fftWorkspaceB[idx++] = value[i++];
                    m_fftWorkspaceB[idx++] = 0;
                }
                while (idx < m_fftWorkspaceB.Length)
                {
                    m_fftWorkspaceB[idx++] = 0;
                }
                // The workspace now holds the IR spectrum, which Tick multiplies into every frame.
                m_fftWorkspaceB = CylerelFFT.FFT(m_fftWorkspaceB);
            }
        }

        public int CurrentWindowSize
        {
            get
            {
                return m_winSize;
            }
        }
        public int IRLength
        {
            get
            {
                return m_irLength;
            }
        }

        public StaticConvolution(WindowSize winSize)
        {

            // The enum index plus 9 gives the shift; _4096 has index 2, so 2 << 11 = 4096.
            m_winSize = 2 << ((int)winSize + 9); //1024
            m_hopSize = m_winSize / 2;

            m_realTimeBufferA = new RingBuffer(m_winSize);

            m_hamming = Window.Hamming((uint)m_winSize);

            count = 0;

            // Output slots hold 2*winSize real samples, and the FFT workspaces hold 2*winSize
            // complex values as 4*winSize floats.
            int bufferSize = m_winSize * 2;

            m_outputBuffer = new RingFrame(bufferSize);

            bufferSize *= 2;
            m_fftWorkspaceA = new float[bufferSize];
            m_fftWorkspaceB = new float[bufferSize];
        }

        public void Reset()
        {
            m_realTimeBufferA.Reset();
            count = 0;
            m_outputBuffer.Reset();
            // The IR spectrum in m_fftWorkspaceB is kept, so ImpulseResponse need not be set
            // again.
            for (int i = 0; i < m_fftWorkspaceA.Length; ++i)
            {
                m_fftWorkspaceA[i] = 0;
            }

        }


        public float Tick(float inputA)
        {
            m_realTimeBufferA.Write(inputA);
            // count is 0 on the first Tick and then every m_hopSize samples, which is every 512
            // samples for a 1024 window.
            if (count == 0)
            {
                m_fftWorkspaceA = CylerelFFT.FFT(m_realTimeBufferA.GetFrame(m_hamming));

                int forwardIdx = 0;
                int reverseIdx = 1;
                // Bin 0 has no mirror partner, so it is multiplied in place.
                CylerelFFT.ComplexMul(out m_fftWorkspaceA[forwardIdx], out m_fftWorkspaceA[reverseIdx],
                                   m_fftWorkspaceA[forwardIdx], m_fftWorkspaceA[reverseIdx],
                                   m_fftWorkspaceB[forwardIdx], m_fftWorkspaceB[reverseIdx]);

                forwardIdx = 2;
                int revIdx2 = m_fftWorkspaceA.Length - 2;
                // Bins 1 to N/2-1 are multiplied, and each result's conjugate is written to bin
                // N-k, which keeps the spectrum conjugate-symmetric for a real inverse. With
                // winSize 1024, N is 2048, so the loop covers bins 1 to 1023 and mirrors them into
                // bins 2047 down to 1025.
                while (forwardIdx < m_fftWorkspaceA.Length / 2)
                {
                    reverseIdx = forwardIdx + 1;
                    int revIdx2B = revIdx2 + 1;

                    Tuple<float, float> complex = CylerelFFT.ComplexMul(m_fftWorkspaceA[forwardIdx], m_fftWorkspaceA[reverseIdx],
                                                                      m_fftWorkspaceB[forwardIdx], m_fftWorkspaceB[reverseIdx]);
                    m_fftWorkspaceA[forwardIdx] = complex.Item1;
                    m_fftWorkspaceA[reverseIdx] = complex.Item2;
                    m_fftWorkspaceA[revIdx2] = complex.Item1;
                    m_fftWorkspaceA[revIdx2B] = -complex.Item2;

                    forwardIdx += 2;
                    revIdx2 -= 2;
                }

                reverseIdx = forwardIdx + 1;
                // forwardIdx now points at the Nyquist bin N/2, which also has no partner.
                CylerelFFT.ComplexMul(out m_fftWorkspaceA[forwardIdx], out m_fftWorkspaceA[reverseIdx],
                                  m_fftWorkspaceA[forwardIdx], m_fftWorkspaceA[reverseIdx],
                                  m_fftWorkspaceB[forwardIdx], m_fftWorkspaceB[reverseIdx]);

                m_outputBuffer.Write(CylerelFFT.IFFT(m_fftWorkspaceA));
            }

            count++;
            if (count == m_hopSize)
                count = 0;


            // Reading after the write lets a new slot's first sample reach the output on the same
            // Tick.
            return m_outputBuffer.ReadAll();
        }


    }
}
