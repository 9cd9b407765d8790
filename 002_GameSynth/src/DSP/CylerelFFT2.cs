/*
 * Performs the same FFT and log-band power spectrum as CylerelFFT, but each instance is built for
 * one transform size and keeps its own bit-reversal and twiddle tables. The tables are built once
 * in the constructor, so FFT and IFFT calls on an instance must use that many complex points.
 * LogPowerSpectrum takes the sample rate as an argument, applies no window, and caps the top band
 * centre at half the sample rate. The band centres are rebuilt on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameSynth.DSP {
    public class CylerelFFT2 {
        Impl m_impl;
        /// <summary>
        /// fftSize is the complex point count. It must be a power of two, because otherwise
        /// MakeReverseBits' doubling writes past the end of its list.
        /// </summary>
        public CylerelFFT2(int fftSize) {
            m_impl = new Impl(fftSize);
        }
        public void ComplexMul(
            out float outReal, out float outImg,
            float aReal, float aImg,
            float bReal, float bImg) { m_impl.ComplexMul(out outReal, out outImg, aReal, aImg, bReal, bImg); }
        public Tuple<float, float> ComplexMul(float aReal, float aImg, float bReal, float bImg) { return m_impl.ComplexMul(aReal, aImg, bReal, bImg); }
        /// <summary>
        /// FastFourierTransform
        /// </summary>
        /// <param name="data">実数部が偶数番目、虚数部が奇数番目に格納された異なる長さのバッファ</param>
        public float[] FFT(float[] data) { return m_impl.FFT(data); }
        public float[] IFFT(float[] data) { return m_impl.IFFT(data); }
        /// <summary>
        /// RealToComplex
        /// </summary>
        public float[] RealToComplex(float[] data) { return m_impl.RealToComplex(data, data.Length); }
        /// <summary>
        /// 周波数対数軸に等間隔なパワースペクトル取得
        /// </summary>
        /// <param name="data">異なる長さのバッファ</param>
        /// <param name="realLengthAfterZeroPadding">FFTに通す前の0 paddingを含めたトータルの長さ</param>
        /// <param name="lengthOfOutput">出力の配列の長さ　できればトータルの長さの1/2</param>
        public float[] LogPowerSpectrum(float[] data, int realLengthAfterZeroPadding, int lengthOfOutput, float sampleRate) {
            // realLengthAfterZeroPadding must equal the size given to the constructor, because
            // SwapReverseBit uses the table built for that size.
            return m_impl.LogPowerSpectrum(m_impl.FFT(m_impl.RealToComplex(data, realLengthAfterZeroPadding)), lengthOfOutput, sampleRate);
        }

        class Impl {
            /// <summary>
            /// Bit-reversed source index for each output position, built for m_fftSize points.
            /// </summary>
            List<int> m_ReverseBits;
            /// <summary>
            /// Twiddle table laid out stage by stage, in the order Butterfly reads it.
            /// </summary>
            List<float> m_euler;
            int m_fftSize;
            public Impl(int fftSize) {
                m_fftSize = fftSize;
                // Both tables are stored here; MakeReverseBits and CreateCache only return their
                // lists.
                m_ReverseBits = MakeReverseBits(fftSize);
                m_euler = CreateCache(fftSize);
            }

            public float[] FFT(float[] data) {
                return Butterfly(SwapReverseBit(data), 1);
            }
            public float[] IFFT(float[] data) {
                data = Butterfly(SwapReverseBit(data), -1);
                // Scales by 1/n for n complex points, so that IFFT(FFT(x)) returns x.
                float m2 = 2.0f / data.Length;
                for (int i = 0; i < data.Length; i++) data[i] *= m2;
                return data;
            }
            public void ComplexMul(
                out float outReal, out float outImg,
                float aReal, float aImg,
                float bReal, float bImg) {
                // Equal to tne code below
                // outReal = aReal * bReal - aImg * bImg
                // outImg = aReal * bImg + aImg * bReal;

                // https://en.wikipedia.org/wiki/Multiplication_algorithm#Complex_multiplication_algorithm
                float k1 = aReal * (bReal + bImg);
                outReal = k1 - bImg * (aReal + aImg);//k2
                outImg = k1 + bReal * (aImg - aReal);//k3
            }
            public Tuple<float, float> ComplexMul(float aReal, float aImg, float bReal, float bImg) {
                float k1 = aReal * (bReal + bImg);
                float outReal = k1 - bImg * (aReal + aImg);  //k2
                float outImg = k1 + bReal * (aImg - aReal);  //k3
                return new Tuple<float, float>(outReal, outImg);
            }
            public float[] Butterfly(float[] data, int forward) {
                int n = data.Length / 2;
                #region Special implementation using reused cached complex arraies
                // Stages are stored from the smallest upward, so this table covers any butterfly
                // pass of up to m_fftSize points.
                var cachedComplex = m_euler;
                int index = 0;
                // halfStride, in floats, doubles from 2 each stage; 1024 points take 10 stages.
                for (int stride = n << 1, halfStride = 2; stride > halfStride;) {
                    var nextHalfStride = halfStride << 1;
                    var unitReal = cachedComplex[index++];
                    var unitImg = cachedComplex[index++];
                    //相対的位相の計算
                    for (int offsetInThisHalfStride = 0; offsetInThisHalfStride < halfStride; offsetInThisHalfStride += 2) {
                        //k: テーブルの場所 i: データの場所
                        for (int i = offsetInThisHalfStride; i < stride; i += nextHalfStride) {
                            int k = i + halfStride;
                            // With forward = -1 the twiddle is conjugated for the inverse
                            // transform.
                            var d = this.ComplexMul(unitReal, unitImg * forward, data[k], data[k + 1]);
                            data[k] = data[i] - d.Item1;//差
                            data[k + 1] = data[i + 1] - d.Item2;//差
                            data[i] += d.Item1;//和
                            data[i + 1] += d.Item2;//和
                        }
                        // Reading one more pair after the last offset moves index past this
                        // stage's final entry and onto the next stage's leading (1, 0).
                        unitReal = cachedComplex[index++];
                        unitImg = cachedComplex[index++];
                    }
                    halfStride = nextHalfStride;
                }
                return data;
                #endregion
            }
            public float[] SwapReverseBit(float[] data) {
                // The table fixes the size, so data must hold exactly 2 × m_fftSize floats.
                List<int> cachedReverseBits = m_ReverseBits;
                int length = data.Length / 2;
                // Writing to a fresh array leaves the caller's buffer unchanged.
                var copy = new float[data.Length];
                for (int i = 0; i < length; i++) {
                    var src = cachedReverseBits[i] * 2;
                    var dst = i * 2;
                    copy[dst] = data[src];
                    copy[dst + 1] = data[src + 1];
                }
                return copy;
            }
            public List<int> MakeReverseBits(int size) {
                List<int> reverseBits = new List<int>(new int[size]);
                reverseBits[0] = 0;
                int lastReverseBits = size >> 1;
                // Each pass copies the earlier block and adds the next lower reversed bit. For
                // size 4 this gives 0, 2, 1, 3.
                for (int i = 1; i < size; i <<= 1) {
                    for (int j = 0; j < i; j++)
                        reverseBits[j + i] = reverseBits[j] + lastReverseBits;//2進数値における桁上がり  インデックスとビットが1増加するたびの反転させてた結果ビットが増加するさまを表している
                    lastReverseBits >>= 1;//ビットシフトで1つ進める
                }
                return reverseBits;
            }
            public List<float> CreateCache(int size) {
                var data = new List<float>();
                // For each stage, stores a leading (1, 0) and then m/2 successive rotations by the
                // angle -MathUtils.PI2 / m, where m is the half-stride in floats. 1024 points give
                // 10 stages.
                for (int i = size << 1, m = 2; i > m;) {
                    int j = m << 1;
                    //回転因子の計算 正 実数部コサイン, 虚数部サイン. 負 実数部コサイン, 虚数部マイナスサイン.
                    float temp = -MathUtils.PI2 / m;
                    float unitImgc = (float)Math.Sin(temp);
                    float unitRealc = (float)Math.Cos(temp);
                    float unitReal = 1f, unitImg = 0f;
                    data.Add(unitReal);
                    data.Add(unitImg);
                    for (int x = 0; x < m; x += 2)//1周期で用いられる回転因子の数 = 1/2周期で加算された位相の数だけ用いられている
                    {
                        this.ComplexMul(out unitReal, out unitImg, unitReal, unitImg, unitRealc, unitImgc);
                        data.Add(unitReal);
                        data.Add(unitImg);
                    }
                    m = j;
                }
                return data;
            }
            /// <summary> 
            /// 周波数対数軸に等間隔なパワースペクトル取得 
            /// </summary> 
            /// <param name="data">ポインタではなく配列</param> 
            /// <param name="spectrumLength">出力の配列の長さ　できればトータルの長さの1/2</param> 
            public float[] LogPowerSpectrum(float[] data, int spectrumLength, float sampleRate) {
                int fft_length = data.Length / 2;
                // spectrumLength - 1 centres yield spectrumLength bands: one below the first
                // centre, one for each later centre, and one above the last.
                List<float> centerFreq = Get1000CenterFrequencyScale(spectrumLength - 1, sampleRate);
                float[] powerSpectrum = new float[spectrumLength];
                int index = 0;
                int i = 0;
                int j = 0;
                int k = 0;
                // Centres map to bins by truncation. At 44100 Hz with 4096 points, 1000 Hz gives
                // bin 92 (1000/44100 × 4096 ≈ 92.9).
                int l = (int)(centerFreq[i++] / sampleRate * fft_length);
                MathUtils.KahanSum ks = new MathUtils.KahanSum();
                int tm2_diff = l - k;
                // With fewer than three bins to the next centre, only bin k (here 0) is used.
                if (tm2_diff < 3) {
                    var outIndex = k << 1;
                    var re = data[outIndex];
                    var img = data[outIndex + 1];
                    ks.Add(img * img);
                    ks.Add(re * re);
                } else {
                    int diff = tm2_diff;
                    tm2_diff--;
                    var m = tm2_diff;
                    // Falling slope: the weights run from 1 down to 1/(diff-1), and the sum is
                    // then divided by diff.
                    for (int m2 = k; m2 < l - 1; m2++) {
                        var outIndex = m2 << 1;
                        var re = data[outIndex];
                        var img = data[outIndex + 1];
                        ks.Add((re * re + img * img) * m / tm2_diff);
                        m--;
                    }
                    ks.Sum /= diff;
                }
                powerSpectrum[index++] = ks.Sum;
                // On each pass, j is the previous centre's bin, k the current one and l the next.
                while (i != centerFreq.Count) {
                    j = k;
                    k = l;
                    l = (int)(centerFreq[i++] / sampleRate * fft_length);
                    ks.Reset();
                    int x;
                    // Triangle weighting example with j = 40, k = 44 and l = 50. Bins 41-43 get
                    // 1/3, 2/3 and 3/3, bins 44-48 get 5/5 down to 1/5, and the sum is divided by
                    // x = 4 + 6 = 10.
                    tm2_diff = k - j;
                    if (tm2_diff < 3) {
                        var outIndex = k * 2;
                        var re = data[outIndex];
                        var img = data[outIndex + 1];
                        ks.Add(img * img);
                        ks.Add(re * re);
                        x = 1;
                    } else {
                        x = tm2_diff;
                        tm2_diff--;
                        var m = 1;
                        for (int m2 = j + 1; m2 < k; m2++) {
                            var outIndex = m2 << 1;
                            float re = data[outIndex];
                            float img = data[outIndex + 1];
                            ks.Add((re * re + img * img) * m / tm2_diff);
                            m++;
                        }
                    }
                    tm2_diff = l - k;
                    // A narrow side adds bin k's power once and adds 1 to x. If both sides are
                    // narrow, bin k counts twice and the sum is halved.
                    if (tm2_diff < 3) {
                        var outIndex = k << 1;
                        var re = data[outIndex];
                        var img = data[outIndex + 1];
                        ks.Add(img * img);
                        ks.Add(re * re);
                        x++;
                    } else {
                        x += tm2_diff;
                        tm2_diff--;
                        var m = tm2_diff;
                        for (int m2 = k; m2 < l - 1; m2++) {
                            var outIndex = m2 << 1;
                            var re = data[outIndex];
                            var img = data[outIndex + 1];
                            ks.Add((re * re + img * img) * m / tm2_diff);
                            m--;
                        }
                    }
                    ks.Sum /= x;
                    powerSpectrum[index++] = ks.Sum;
                }
                //  Last case
                j = k;
                k = l;
                ks.Reset();
                // Final band: the rising slope from the previous centre up to the last centre's
                // bin, divided by its width, or bin k alone when the gap is narrow.
                int tm2 = k - j;
                if (tm2 < 3) {
                    var outIndex = k << 1;
                    var re = data[outIndex];
                    var img = data[outIndex + 1];
                    ks.Add(img * img);
                    ks.Add(re * re);
                } else {
                    int t = tm2;
                    tm2--;
                    int m = 1;
                    for (int m2 = j + 1; m2 < k; m2++) {
                        var outIndex = m2 << 1;
                        var re = data[outIndex];
                        var img = data[outIndex + 1];
                        ks.Add((re * re + img * img) * m / tm2);
                        m++;
                    }
                    ks.Sum /= t;
                }
                powerSpectrum[index++] = ks.Sum;
                return powerSpectrum;
            }
            /// <summary>
            /// The upper bound is 20000 or sampleRate/2, whichever is lower.
            /// </summary>
            public List<float> Get1000CenterFrequencyScale(int numOfBins, float sampleRate) {
                // Rebuilt on every call, because this class keeps no cache of centres.
                var logFrequency = new List<float>(numOfBins);
                // At 44100 Hz the top stays at 20000; at 32000 Hz it drops to 16000, so no centre
                // lies above the Nyquist frequency.
                float upperBound = Math.Min(sampleRate / 2, 20000);
                float powNum2 = numOfBins - 1;
                for (int j = 0; j < numOfBins; j++)
                    logFrequency.Add(IndexToExp(j / powNum2, 20f, upperBound, 1000f));
                return logFrequency;
            }
            private float IndexToExp(float linearIndex, float lowerBound = 20f, float upperBound = 20000f, float midPoint = 1000f) {
                // Inputs outside 0..1 are clamped to the bounds.
                if (linearIndex >= 1.0f) return upperBound;
                if (linearIndex <= 0f) return lowerBound;
                GetExpBase(lowerBound, upperBound, out float baseValue, out float scaleFactor, midPoint);
                // Computes (base^x − 1) × scale + lower. x = 0 gives lowerBound, and x = 1 gives
                // upperBound because scale = range / (base − 1).
                return (float)(Math.Pow((double)baseValue, (double)linearIndex) - 1.0) * scaleFactor + lowerBound;
            }
            private void GetExpBase(float lowerBound, float upperBound, out float baseValue, out float scaleFactor, float midPoint = 1000f) {
                float midOffset = midPoint - lowerBound;
                float range = upperBound - lowerBound;
                float midRatio = midOffset / range;
                // With 20, 20000 and 1000, midRatio is about 0.049 and the base is about 416.
                baseValue = 1f / midRatio / midRatio;
                scaleFactor = range / (baseValue - 1f);
            }
            /// <summary> 
            /// Prepares real data for using the FFT on a complex data. 
            /// </summary> 
            /// <param name="realData">Real data</param> 
            /// <param name="outputLength">Complex length of the output including zero padding</param> 
            public float[] RealToComplex(float[] realData, int outputLength) {
                // outputLength must be at least realData.Length. The imaginary slots and padding
                // stay zero, and no window is applied.
                var output = new float[outputLength * 2];
                for (int i = 0; i < realData.Length; i++) {
                    output[i * 2] = realData[i];
                }
                return output;
            }
        }
    }
}
