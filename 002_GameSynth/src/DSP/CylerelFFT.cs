/*
 * Converts interleaved complex buffers between time and frequency with an iterative radix-2 FFT,
 * and reduces spectra to power bands spaced on a log-frequency axis. A single static Impl is
 * created by the class's static initializer. It precomputes twiddle tables for 512 to 8192 complex
 * points. It also caches bit-reversal orders and band-centre lists in dictionaries keyed by size,
 * adding an entry the first time a size is seen. A transform copies the buffer into bit-reversed
 * order and then runs the butterfly stages in place on that copy. LogPowerSpectrum chains
 * RealToComplex, FFT and a triangular band average.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace GameSynth.DSP {
    /// <summary>
    /// 時間周波数変換クラス
    /// </summary>
    public class CylerelFFT {
        /// <summary>
        /// Shared by every static entry point. Its dictionaries only grow as new sizes are seen;
        /// nothing here removes entries.
        /// </summary>
        static Impl Instance = new Impl();
        public static void ComplexMul(
            out float outReal, out float outImg,
            float aReal, float aImg,
            float bReal, float bImg) { Instance.ComplexMul(out outReal, out outImg, aReal, aImg, bReal, bImg); }
        /// <summary>
        /// Computes the same product as the out overload but allocates a Tuple on each call; this
        /// is the form Butterfly calls in its inner loop.
        /// </summary>
        public static Tuple<float, float> ComplexMul(float aReal, float aImg, float bReal, float bImg) { return Instance.ComplexMul(aReal, aImg, bReal, bImg); }
        /// <summary>
        /// FastFourierTransform
        /// </summary>
        /// <param name="data">実数部が偶数番目、虚数部が奇数番目に格納された異なる長さのバッファ</param>
        public static float[] FFT(float[] data) { return Instance.FFT(data); }
        /// <summary>
        /// Runs the butterflies with the twiddle sign flipped and then scales by 2/data.Length,
        /// which is 1/n for n complex points. For 1024 points (2048 floats) every value is
        /// multiplied by 1/1024.
        /// </summary>
        public static float[] IFFT(float[] data) { return Instance.IFFT(data); }
        /// <summary>
        /// 周波数対数軸に等間隔なパワースペクトル取得
        /// </summary>
        /// <param name="data">異なる長さのバッファ</param>
        /// <param name="realLengthAfterZeroPadding">FFTに通す前の0 paddingを含めたトータルの長さ</param>
        /// <param name="lengthOfOutput">出力の配列の長さ　できればトータルの長さの1/2</param>
        public static float[] LogPowerSpectrum(float[] data, int realLengthAfterZeroPadding, int lengthOfOutput, Window.WindowType windowType = Window.WindowType.Hamming) {
            // realLengthAfterZeroPadding is the complex point count of the padded buffer, so it
            // must be at least data.Length. The FFT result holds that many points, and the band
            // centres are mapped onto it.
            return Instance.LogPowerSpectrum(Instance.FFT(Instance.RealToComplex(data, realLengthAfterZeroPadding, windowType)), lengthOfOutput);
        }
        class Impl {
            /// <summary>
            /// Band-centre frequency lists, keyed by the number of centres requested.
            /// </summary>
            Dictionary<int, List<float>> m_1000CenterlogFrequencyScales
                = new Dictionary<int, List<float>>();

            /// <summary>
            /// Twiddle tables keyed by complex point count. Only the constructor fills this, for
            /// the five sizes it lists.
            /// </summary>
            Dictionary<int, List<float>> m_cachedComplex
                = new Dictionary<int, List<float>>();

            /// <summary>
            /// Bit-reversal orders keyed by complex point count, added on first use by
            /// MakeReverseBits.
            /// </summary>
            Dictionary<int, List<int>> m_ReverseBits
                = new Dictionary<int, List<int>>();
            /// <summary>
            /// Only these sizes get a precomputed twiddle table. Butterfly looks the table up by n,
            /// the complex point count.
            /// </summary>
            public Impl() {
                CreateCache(512);
                CreateCache(1024);
                CreateCache(2048);
                CreateCache(4096);
                CreateCache(8192);
            }

            public float[] FFT(float[] data) {
                // SwapReverseBit returns a new array, so the caller's buffer keeps its values and
                // the returned array holds the spectrum.
                return Butterfly(SwapReverseBit(data), 1);
            }
            public float[] IFFT(float[] data) {
                data = Butterfly(SwapReverseBit(data), -1);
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
                // Uses three real multiplications instead of four. k1 - bImg(aReal+aImg) expands
                // to aReal*bReal - aImg*bImg, and k1 + bReal(aImg-aReal) expands to aReal*bImg +
                // aImg*bReal.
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
                // n is the complex point count; real and imaginary parts sit in alternating float
                // slots.
                int n = data.Length / 2;
                #region Special implementation
                // Sizes in this range take their twiddles from the CreateCache table. The
                // dictionary lookup needs n to be one of the five sizes built in the constructor.
                if (n <= 8192 && n >= 512) {
                    var cachedComplex = m_cachedComplex[n];
                    int index = 0;
                    // stride is the buffer length in floats. halfStride is the distance in floats
                    // between the two inputs of a butterfly; it doubles each stage from 2 until it
                    // reaches stride, so 512 points take 9 stages.
                    for (int stride = n << 1, halfStride = 2; stride > halfStride;) {
                        var nextHalfStride = halfStride << 1;
                        var unitReal = cachedComplex[index++];
                        var unitImg = cachedComplex[index++];
                        //相対的位相の計算
                        for (int offsetInThisHalfStride = 0; offsetInThisHalfStride < halfStride; offsetInThisHalfStride += 2) {
                            //k: テーブルの場所 i: データの場所
                            for (int i = offsetInThisHalfStride; i < stride; i += nextHalfStride) {
                                int k = i + halfStride;
                                // With forward = -1 the twiddle's imaginary part is negated,
                                // giving the conjugate rotation used by the inverse transform.
                                var d = this.ComplexMul(unitReal, unitImg * forward, data[k], data[k + 1]);
                                data[k] = data[i] - d.Item1;//差
                                data[k + 1] = data[i + 1] - d.Item2;//差
                                data[i] += d.Item1;//和
                                data[i + 1] += d.Item2;//和
                            }
                            // For each stage the table holds a leading (1, 0) plus halfStride/2
                            // successive rotations. The read after the final offset consumes the
                            // stage's last entry, so the next stage's first read lands on its own
                            // leading (1, 0).
                            unitReal = cachedComplex[index++];
                            unitImg = cachedComplex[index++];
                        }
                        halfStride = nextHalfStride;
                    }
                    return data;
                }
                #endregion
                #region Original implementation
                // Fallback for other sizes. The stage step for the angle -MathUtils.PI2 / m is
                // recomputed here, and the running twiddle is advanced by repeated multiplication,
                // which is the same recurrence that CreateCache stores.
                for (int i = n << 1, m = 2; i > m;) {
                    int k = m << 1;
                    //回転因子の計算
                    float divider/*割る数*/ = -MathUtils.PI2 / m;
                    float unitImg = (float)Math.Sin(divider);//単位円の回転
                    float unitReal = (float)Math.Cos(divider);//単位円の回転
                    //複素演算
                    float img = 0, real = 1;
                    for (int x = 0; x < m; x += 2) {
                        for (int y = x; y < i; y += k) {
                            int l = y + m;
                            Tuple<float, float> d = ComplexMul(real, img * forward, data[l], data[l + 1]);
                            data[l] = data[y] - d.Item1;//多分差
                            data[l + 1] = data[y + 1] - d.Item2;//
                            data[y] += d.Item1;//多分和
                            data[y + 1] += d.Item2;
                        }
                        // The unsigned step advances the twiddle; the direction sign is applied
                        // only where the twiddle is used in a butterfly.
                        Tuple<float, float> e = ComplexMul(real, img, unitReal, unitImg);
                        real = e.Item1;
                        img = e.Item2;
                    }
                    m = k;
                }
                return data;
                #endregion
            }
            public float[] SwapReverseBit(float[] data) {
                List<int> cachedReverseBits;
                int length = data.Length / 2;
                if (m_ReverseBits.ContainsKey(length))
                    cachedReverseBits = m_ReverseBits[length];
                else
                    cachedReverseBits = this.MakeReverseBits(length);
                // A separate output array is needed, because copying in place with this loop would
                // overwrite entries that have not yet been read.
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
                // Builds the order by doubling: each new block copies the earlier block and adds
                // the next lower bit of the reversed index. For size 8 this gives 0, 4, 2, 6, 1,
                // 5, 3, 7.
                int lastReverseBits = size >> 1;
                for (int i = 1; i < size; i <<= 1) {
                    for (int j = 0; j < i; j++)
                        reverseBits[j + i] = reverseBits[j] + lastReverseBits;//2進数値における桁上がり  インデックスとビットが1増加するたびの反転させてた結果ビットが増加するさまを表している
                    lastReverseBits >>= 1;//ビットシフトで1つ進める
                }
                m_ReverseBits.Add(size, reverseBits);
                return reverseBits;
            }
            public void CreateCache(int size) {
                var data = new List<float>();
                // Produces the per-stage layout that Butterfly reads: a leading (1, 0) followed by
                // m/2 successive products with the stage step, where m is the stage's half-stride
                // in floats. Size 512 gives 9 stages.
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
                m_cachedComplex.Add(size, data);
                return;
            }
            /// <summary> 
            /// 周波数対数軸に等間隔なパワースペクトル取得 
            /// </summary> 
            /// <param name="data">ポインタではなく配列</param> 
            /// <param name="spectrumLength">出力の配列の長さ　できればトータルの長さの1/2</param> 
            public float[] LogPowerSpectrum(float[] data, int spectrumLength) {
                // fft_length is the complex point count. Bin b lies at b × SampleRate / fft_length
                // Hz, with its parts at data[2b] and data[2b+1].
                int fft_length = data.Length / 2;
                // spectrumLength - 1 centres give spectrumLength outputs: one band below the first
                // centre, one for each following centre, and one above the last.
                List<float> centerFreq = Get1000CenterFrequencyScale(spectrumLength - 1);
                float[] powerSpectrum = new float[spectrumLength];
                int index = 0;
                int i = 0;
                int j = 0;
                int k = 0;
                // Centres are converted to bin indices by truncation. At 48000 Hz with 4096
                // points, the 20 Hz centre maps to bin 1 (20/48000 × 4096 ≈ 1.7).
                int l = (int)(centerFreq[i++] / Globals.Settings.SampleRate * fft_length);
                MathUtils.KahanSum ks = new MathUtils.KahanSum();
                int tm2_diff = l - k;
                // With fewer than three bins to the next centre there is no slope to weight, so
                // the band uses the power of bin k alone, which is bin 0 here.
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
                    // Falling half-triangle from bin k: the weights run from 1 down to 1/(diff-1),
                    // and the sum is then divided by diff.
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
                // Each pass moves the window up by one centre: j is the previous centre's bin, k
                // the current one and l the next.
                while (i != centerFreq.Count) {
                    j = k;
                    k = l;
                    l = (int)(centerFreq[i++] / Globals.Settings.SampleRate * fft_length);
                    ks.Reset();
                    int x;
                    tm2_diff = k - j;
                    // The rising side covers bins j+1 to k-1 and the falling side bins k to l-2,
                    // while x accumulates the divisor. With j = 10, k = 15 and l = 22, bins 11-14
                    // get weights 1/4 to 4/4 and bins 15-20 get 6/6 down to 1/6, and the sum is
                    // divided by 5 + 7 = 12.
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
                    // narrow, bin k is counted twice and the sum is halved.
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
                // After the loop, l holds the last centre's bin. The final band is the rising
                // slope from the previous centre up to it, divided by its width, or bin k alone
                // when the gap is narrow.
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
            public List<float> Get1000CenterFrequencyScale(int numOfBins) {
                // Returns the cached list itself, so changes a caller makes to it would alter
                // later spectra.
                if (m_1000CenterlogFrequencyScales.ContainsKey(numOfBins))
                    return m_1000CenterlogFrequencyScales[numOfBins];
                return this.Make1000CenterFrequencyScale(numOfBins);
            }
            public List<float> Make1000CenterFrequencyScale(int numOfBins) {
                List<float> logFrequency = new List<float>();
                logFrequency.Capacity = numOfBins;
                float powNum2 = numOfBins - 1;
                for (int j = 0; j < numOfBins; j++)
                    logFrequency.Add(AudioUtils.IndexToExp(j / powNum2, 20f, 20000f, 1000f));
                m_1000CenterlogFrequencyScales.Add(numOfBins, logFrequency);
                return logFrequency;
            }
            /// <summary> 
            /// Prepares real data for using the FFT on a complex data. 
            /// </summary> 
            /// <param name="realData">Real data; the window function is applied to it in place</param> 
            /// <param name="outputLength">Complex length of the output including zero padding</param> 
            public float[] RealToComplex(float[] realData, int outputLength, Window.WindowType windowType = Window.WindowType.Hamming) {
                // Zero padding needs at least as many output points as there are input samples.
                if (outputLength < realData.Length) throw new ArgumentException("The output length must be greater than or equal to the length of the real data.", "outputLength");
                Window.ApplyWindow(realData, windowType, new float[0]);
                // Two floats per point: samples go to the even (real) slots, the odd (imaginary)
                // slots stay zero, and points beyond realData.Length stay zero as padding.
                var output = new float[outputLength * 2];
                int i = 0;
                foreach (var d in realData) {
                    output[i] = d;
                    i += 2;
                }
                return output;
            }
        }
    }
}
