/*
 * Convolves two input streams block by block in the frequency domain. Every half window, the last
 * winSize samples of each input are Hamming-windowed, zero-padded to twice the window,
 * transformed, multiplied bin by bin and transformed back. The real result, 2 * winSize samples
 * long, fills one of four RingFrame slots. Each Tick returns the sum of the current sample from
 * all four slots, which adds the overlapping blocks together.
 */
namespace GameSynth.DSP
{
    public class Convolution
    {
        int m_winSize;
        int m_hopSize;

        RingBuffer m_realTimeBufferA;
        RingBuffer m_realTimeBufferB;
        RingFrame m_outputBuffer;

        float[] m_fftWorkspaceA;
        float[] m_fftWorkspaceB;
        float[] m_hamming;

        int count;

        public Convolution(int winSize)
        {
            if (winSize < 256)
            {
                winSize = 256;
            }
            m_winSize = winSize;
            m_hopSize = winSize / 2;
            m_realTimeBufferA = new RingBuffer(winSize);
            m_realTimeBufferB = new RingBuffer(winSize);
            m_hamming = Window.Hamming((uint)winSize);
            count = 0;
            int doubleSize = winSize * 2;
            m_outputBuffer = new RingFrame(doubleSize);
            doubleSize *= 2;
            m_fftWorkspaceA = new float[doubleSize];
            m_fftWorkspaceB = new float[doubleSize];
        }

        //Tick
        public float Tick(float inputA, float inputB)
        {
            m_realTimeBufferA.Write(inputA);
            m_realTimeBufferB.Write(inputB);
            // count is 0 on the first call and again every m_hopSize calls after that, so the
            // first block is built from buffers that are still mostly zero.
            if (count == 0)
            {
                m_fftWorkspaceA = CylerelFFT.FFT(m_realTimeBufferA.GetFrame(m_hamming));
                m_fftWorkspaceB = CylerelFFT.FFT(m_realTimeBufferB.GetFrame(m_hamming));
                int k = 0;
                int l = 1;
                // Bin 0 has no mirror partner, so it is multiplied on its own.
                CylerelFFT.ComplexMul(out m_fftWorkspaceA[k], out m_fftWorkspaceA[l], m_fftWorkspaceA[k], m_fftWorkspaceA[l], m_fftWorkspaceB[k], m_fftWorkspaceB[l]);
                k = 2;
                int n = m_fftWorkspaceA.Length - 2;
                // For each bin below Nyquist, the product goes into bin k and its complex
                // conjugate into the mirrored bin n, which keeps the inverse transform real. With
                // winSize 256 the arrays hold 512 complex bins: k covers bins 1 to 255 while n
                // moves down from bin 511 to bin 257.
                while (k < m_fftWorkspaceA.Length / 2)
                {
                    l = k + 1;
                    int m = n + 1;
                    var kl = CylerelFFT.ComplexMul(m_fftWorkspaceA[k], m_fftWorkspaceA[l], m_fftWorkspaceB[k], m_fftWorkspaceB[l]);
                    m_fftWorkspaceA[k] = kl.Item1;
                    m_fftWorkspaceA[l] = kl.Item2;
                    m_fftWorkspaceA[n] = kl.Item1;
                    m_fftWorkspaceA[m] = -kl.Item2;
                    k += 2;
                    n -= 2;
                }
                // k is now the Nyquist bin, which has no mirror either.
                l = k + 1;
                CylerelFFT.ComplexMul(out m_fftWorkspaceA[k], out m_fftWorkspaceA[l], m_fftWorkspaceA[k], m_fftWorkspaceA[l], m_fftWorkspaceB[k], m_fftWorkspaceB[l]);
                m_outputBuffer.Write(CylerelFFT.IFFT(m_fftWorkspaceA));
            }

            count++;
            if (count == m_hopSize)
            {
                count = 0;
            }

            return m_outputBuffer.ReadAll();
        }

        class RingBuffer
        {
            float[] m_buffer;
            int m_writeIdx;

            public RingBuffer(int winSize)
            {
                m_buffer = new float[winSize];
                m_writeIdx = 0;
            }

            public void Write(float data)
            {
                m_buffer[m_writeIdx++] = data;
                if (m_writeIdx == m_buffer.Length)
                {
                    m_writeIdx = 0;
                }
            }

            /// <summary>
            /// Returns the buffered samples oldest first, starting at m_writeIdx. Each sample is
            /// multiplied by the window and placed in a real slot of an interleaved frame four
            /// times the window length, so the second half of the frame is zero padding.
            /// </summary>
            public float[] GetFrame(float[] window)
            {
                int k = 0;
                int l = 0;
                float[] frame = new float[window.Length * 4];
                for (int i = m_writeIdx; i < m_buffer.Length; i++)
                {
                    frame[k] = m_buffer[i] * window[l];
                    l++;
                    k += 2;
                }
                for (int i = 0; i < m_writeIdx; i++)
                {
                    frame[k] = m_buffer[i] * window[l];
                    l++;
                    k += 2;
                }
                return frame;
            }
        }

        class RingFrame
        {
            float[][] m_buffer;
            int[] m_readIdx;
            int m_FrameIdx;
            int m_winSize;
            MathUtils.KahanSum kahanSum;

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

            /// <summary>
            /// Keeps only the real parts of the inverse transform and restarts the read index of
            /// the slot being filled. Slots are filled in turn.
            /// </summary>
            public void Write(float[] data)
            {
                for (int i = 0; i < m_winSize; i++)
                {
                    m_buffer[m_FrameIdx][i] = data[i * 2];
                }
                m_readIdx[m_FrameIdx] = 0;
                m_FrameIdx++;
                if (m_FrameIdx == 4)
                {
                    m_FrameIdx = 0;
                }
            }

            /// <summary>
            /// A block arrives every winSize/2 samples and lasts 2 * winSize samples, so each slot
            /// has been read exactly to its end when it is rewritten. Kahan summation limits
            /// rounding error when the four values are added.
            /// </summary>
            public float ReadAll()
            {
                kahanSum.Reset();
                for (int i = 0; i < 4; i++)
                {
                    kahanSum.Add(m_buffer[i][m_readIdx[i]++]);
                }
                return kahanSum.Sum;
            }
        }
    }
}
