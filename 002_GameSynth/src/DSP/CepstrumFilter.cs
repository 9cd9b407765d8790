/*
 * Filters a signal by a spectral envelope rebuilt from cepstral coefficients. Init rounds the
 * window up to a power of two, turns the cepstrum into one linear magnitude per bin, and gives the
 * same magnitudes to two block filters whose start times differ by half a window. Each block
 * filter windows a block of input, zero-pads it to twice its length, scales its spectrum by the
 * magnitudes and transforms it back. Tick adds the outputs of both filters. Init must run before
 * Reset or Tick.
 */
using System;
using System.Collections.Generic;

namespace GameSynth.DSP
{
    public class CepstrumFilter
    {
        int m_winSize;
        TimedomainFilter m_filterA;
        TimedomainFilter m_filterB;

        //ケプストラム法で周波数応答を求めてからFFT法で時間応答に
        public void Init(int winSize, float[] cepstrum, float maxDB = 6, float minDB = -24)
        {
            m_winSize = winSize;
            // A size that is not a power of two is raised to the next one, so 600 becomes 1024.
            // Both the FFT and the filters use the raised size.
            if (!MathUtils.IsPowerOf2(winSize))
            {
                m_winSize = MathUtils.NextPowerOf2(winSize);
            }

            CylerelFFT2 fft = new CylerelFFT2(m_winSize);

            float[] mag = CepstrumToSpectralEnvelope(cepstrum, fft, m_winSize, maxDB, minDB);

            m_filterA = new TimedomainFilter(m_winSize, 0);
            // Starting the second filter half a window late makes its Hamming-windowed blocks
            // overlap the first filter's blocks by half.
            m_filterB = new TimedomainFilter(m_winSize, m_winSize / 2);
            m_filterA.SetSpectralEnv(mag);
            m_filterB.SetSpectralEnv(mag);
        }

        //ケプストラム法で周波数応答を求める
        float[] CepstrumToSpectralEnvelope(float[] cepstrum, CylerelFFT2 fft, int winSize, float maxDB = 6, float minDB = -24)
        {
            //ケプストラムをFFTしてスペクトル包絡線に戻す
            float[] work = new float[winSize * 2];
            // Each coefficient goes into a real slot of the interleaved complex buffer. Every
            // coefficient except index 0 also goes into the mirrored slot winSize - i, which makes
            // the sequence symmetric so that the real parts of the FFT form the log spectrum.
            // cepstrum.Length must not exceed winSize, or the indexing runs past the buffer.
            for (int i = 0; i < cepstrum.Length; ++i)
            {
                work[i * 2] = cepstrum[i];
                if (i != 0)
                {
                    work[work.Length - i * 2] = cepstrum[i];
                }
            }

            work = fft.FFT(work);
            
            //強度配列生成
            float[] linear = new float[winSize / 2 + 1];
            float scale = 0;
            for(int i = 0; i < linear.Length; ++i)
            {
                // Exponentiating the real part turns the log value into a linear magnitude. scale
                // tracks the largest magnitude, which is used for normalization.
                float abs = (float)Math.Exp(work[i * 2]);
                if (abs < 0)
                {
                    abs = 0;
                }
                else if (abs > scale)
                {
                    scale = abs;
                }
                linear[i] = abs;            
            }
            // 正規化と最大最小調整
            float a = (float)((maxDB - minDB) / 96);
            for (int i = 0; i < linear.Length; ++i)
            {
                linear[i] = (float)Converter.DBToLinear((Converter.LinearToDB(linear[i] / scale) + 96) * (a) + minDB);
            }
            return linear;
        }

        public void Reset()
        {
            m_filterA.Reset();
            m_filterB.Reset();
        }

        public float Tick(float x)
        {
            return m_filterA.Tick(x) + m_filterB.Tick(x);
        }

        //穴の開いているフィルタ
        class TimedomainFilter
        {
            float[] m_buffer;
            float[] m_fftWorkSpace;
            int m_timeStamp;
            float[] m_hamming;
            float[] m_mag;
            CylerelFFT2 m_fft;
            List<float[]> m_outputBuffer;
            List<int> m_outputBufferIndex;
            int m_initDly;

            public TimedomainFilter(int winSize, int initDly)
            {
                m_initDly = initDly;
                m_buffer = new float[winSize];
                // The work buffer holds 2 * winSize interleaved complex values. Each windowed
                // block is therefore zero-padded to twice its length, and its result spans 2 *
                // winSize output samples.
                m_fftWorkSpace = new float[winSize * 4];
                // A negative start makes Tick drop the first initDly inputs and return 0 for them,
                // which shifts where this filter's blocks begin.
                m_timeStamp = -initDly;
                m_hamming = Window.Hamming((uint)winSize);
                m_fft = new CylerelFFT2(winSize * 2);
                m_outputBuffer = new List<float[]>();
                m_outputBufferIndex = new List<int>();
            }

            public void SetSpectralEnv(float[] env)
            {
                m_mag = new float[env.Length];
                for (int i = 0; i < env.Length; ++i)
                {
                    m_mag[i] = env[i];
                }
            }

            public void Reset()
            {
                for (int i  = 0; i < m_buffer.Length; ++i)
                {
                    m_buffer[i] = 0;
                }
                for (int i = 0; i < m_fftWorkSpace.Length; ++i)
                {
                    m_fftWorkSpace[i] = 0;
                }
                m_timeStamp = -m_initDly;
                m_outputBuffer.Clear();
                m_outputBufferIndex.Clear();
            }

            public float Tick(float x)
            {
                if (m_timeStamp > -1)
                {
                    m_buffer[m_timeStamp] = x;
                    m_timeStamp++;

                    if (m_timeStamp == m_buffer.Length)
                    {
                        m_timeStamp = 0;
                        for (int i = 0; i < m_fftWorkSpace.Length; ++i)
                        {
                            m_fftWorkSpace[i] = 0;
                        }
                        for (int i = 0; i < m_buffer.Length; ++i)
                        {
                            m_fftWorkSpace[i * 2] = m_buffer[i] * m_hamming[i];
                        }

                        float[] ifftWorkSpace;
                        if (m_mag == null)
                        {
                            // Without an envelope the windowed block is passed on unfiltered. It
                            // is copied because m_fftWorkSpace is cleared and reused for the next
                            // block.
                            ifftWorkSpace = new float[m_fftWorkSpace.Length];
                            Array.Copy(m_fftWorkSpace, ifftWorkSpace, m_fftWorkSpace.Length);
                        }
                        else
                        {
                            ifftWorkSpace = m_fft.FFT(m_fftWorkSpace);
                            int n = m_buffer.Length * 2;
                            for (int j = 0; j < n; ++j)
                            {
                                // Bins above n/2 reuse the magnitude of their mirror n - j, which
                                // keeps the spectrum symmetric so the inverse transform is real.
                                // k/2 maps the doubled resolution onto the envelope's winSize/2 +
                                // 1 entries. For winSize 512, bin 700 gives k = 324 and uses
                                // m_mag[162].
                                int k = j <= n / 2 ? j : n - j;
                                float dd = m_mag[k / 2];
                                ifftWorkSpace[j * 2] *= dd;
                                ifftWorkSpace[j * 2 + 1] *= dd;
                            }
                            ifftWorkSpace = m_fft.IFFT(ifftWorkSpace);
                        }

                        m_outputBuffer.Add(ifftWorkSpace);
                        m_outputBufferIndex.Add(0);
                    }

                    if (m_outputBuffer.Count == 0)
                    {
                        return 0;
                    }

                    float ret = 0;
                    // Each pending block adds one real sample per call, stepping by 2 over the
                    // interleaved pairs, and is removed once all 2 * winSize of its samples have
                    // been read. Because a new block finishes every winSize inputs, at most two
                    // blocks are pending at once. The loop runs backwards so that RemoveAt does
                    // not skip an entry.
                    for (int i = m_outputBuffer.Count - 1; i > -1; --i)
                    {

                        ret += m_outputBuffer[i][m_outputBufferIndex[i]];
                        m_outputBufferIndex[i] += 2;
                        if (m_outputBufferIndex[i] == m_outputBuffer[i].Length)
                        {
                            m_outputBuffer.RemoveAt(i);
                            m_outputBufferIndex.RemoveAt(i);
                        }
                    }
                    return ret;
                }
                m_timeStamp++;
                return 0;
            }
        }
    }
}
