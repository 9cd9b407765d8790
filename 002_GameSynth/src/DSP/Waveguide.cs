/*
 * Digital waveguide models built from delay buffers. Waveguide3D joins three axis delay loops at
 * one shared junction. Waveguide1D is a single loop that takes input and blends its output with
 * the dry signal. WaveguideNetwork links WaveguideNode scattering matrices through WaveguideWire
 * delay lines. In the two Waveguide classes, each loop reads its forward buffer, writes a
 * reflected value into the backward buffer, reads that back, and passes it through an allpass, a
 * lowpass and a damping gain before writing it forward again. Lengths become sample delays through
 * the speed of sound, 34029 cm/s.
 */
using System;
using System.Linq;
using System.Collections.Generic;


namespace GameSynth.DSP
{
    /// <summary>
    /// 指定した3軸方向に伝搬する波を演算するアルゴリズム
    /// </summary>
    public class Waveguide3D
    {
        /// <summary>
        /// Each list holds one entry per axis in Dimension order (height, width, length), all
        /// filled by the constructor. The enum's int value is the list index.
        /// </summary>
        private List<ShareableWritableBuffer> m_forwardBuffer;
        private List<ShareableWritableBuffer> m_backwardBuffer;
        private List<ShareableBufferWriter> m_forwardWriter;
        private List<ShareableBufferWriter> m_backwardWriter;
        /// <summary>
        /// One reader per axis serves both that axis's forward and backward buffers, so both
        /// directions use the same delay.
        /// </summary>
        private List<ShareableDelayReader> m_readers;
        private List<MultiTypesEQFilter> m_lowpass;
        private List<float> m_damping;
        private List<OnePoleAllpass> m_allpass;
        /// <summary>
        /// m_inputBuffer holds the inputs at the start of Tick and is then overwritten with each
        /// axis's backward read. m_outputBuffer carries the forward reads out.
        /// </summary>
        private float[] m_inputBuffer;
        private float[] m_outputBuffer;
        private float m_fs;
        private const float SPEED_SOUND_CM_PER_SECOND = 34029f;

        /// <summary>
        /// 導波管の軸
        /// </summary>
        public enum Dimension : int { HEIGHT, WIDTH, LENGTH }

        /// <summary>
        /// 導波管の高さ。処理中に変化させた場合の動作は未保障
        /// </summary>
        public float Height { set { SetDelay(Dimension.HEIGHT, value); } }

        /// <summary>
        /// 導波管の幅。処理中に変化させた場合の動作は未保障
        /// </summary>
        public float Width { set { SetDelay(Dimension.WIDTH, value); } }

        /// <summary>
        /// 導波管の長さ。処理中に変化させた場合の動作は未保障
        /// </summary>
        public float Length { set { SetDelay(Dimension.LENGTH, value); } }

        /// <summary>
        /// 指定した軸の低域通過周波数を設定します。
        /// </summary>
        /// <param name="dimension"></param>
        /// <param name="Hz"></param>
        public void SetLowpass(Dimension dimension, float Hz)
        {
            int index = (int)dimension;
            m_lowpass[index].Frequency = Hz;
            m_lowpass[index].Refresh();
            return;
        }

        /// <summary>
        /// 全ての軸の低域通過周波数を設定します。
        /// </summary>
        /// <param name="Hz"></param>
        public void SetLowpass(float Hz)
        {
            foreach (MultiTypesEQFilter lp in m_lowpass)
            {
                lp.Frequency = Hz;
                lp.Refresh();
            }
            return;
        }

        /// <summary>
        /// 指定した軸の減衰率を設定します。
        /// </summary>
        /// <param name="dimension"></param>
        /// <param name="damping"></param>
        public void SetDamping(Dimension dimension, float damping)
        {
            int index = (int)dimension;
            // Stores the loop gain 1 − damping, bounded to 0.000001..1. Damping 0 keeps gain 1,
            // 0.25 gives 0.75, and 1 or more gives 0.000001.
            m_damping[index] = MathUtils.Clamp(1f - damping, 0.000001f, 1f);
            return;
        }

        /// <summary>
        /// 全ての軸の減衰率を設定します。
        /// </summary>
        /// <param name="damping"></param>
        public void SetDamping(float damping)
        {
            float damp = MathUtils.Clamp(1f - damping, 0.000001f, 1f);
            for (int i = 0; i < m_damping.Count; i++) m_damping[i] = damp;
            return;
        }

        /// <summary>
        /// 指定した軸の分散率を設定します。
        /// </summary>
        /// <param name="dimension"></param>
        /// <param name="dispersion"></param>
        public void SetDispersion(Dimension dimension, float dispersion)
        {
            int index = (int)dimension;
            // Maps 0..1 to an allpass coefficient of −1..1, with 0.5 giving 0.
            m_allpass[index].Coeff = dispersion * 2f - 1f;
            return;
        }

        /// <summary>
        /// 全ての軸の分散率を設定します。
        /// </summary>
        /// <param name="dispersion"></param>
        public void SetDispersion(float dispersion)
        {
            float disp = dispersion * 2f - 1f;
            foreach (OnePoleAllpass dst in m_allpass) dst.Coeff = disp;
            return;
        }

        /// <summary>
        /// 最大サイズを指定して導波管を初期化します。
        /// </summary>
        /// <param name="maxHeight">最大高さ(cm)</param>
        /// <param name="maxWidth">最大幅(cm)</param>
        /// <param name="maxLength">最大長さ(cm)</param>
        /// <param name="sampleRate">サンプルレート</param>
        public Waveguide3D(float maxHeight, float maxWidth, float maxLength, float sampleRate)
        {
            m_fs = sampleRate;
            m_forwardBuffer = new List<ShareableWritableBuffer>(3);
            m_backwardBuffer = new List<ShareableWritableBuffer>(3);
            m_forwardWriter = new List<ShareableBufferWriter>(3);
            m_backwardWriter = new List<ShareableBufferWriter>(3);
            m_readers = new List<ShareableDelayReader>(3);
            m_lowpass = new List<MultiTypesEQFilter>(3);
            m_allpass = new List<OnePoleAllpass>(3);
            m_damping = new List<float>(3);

            // Each buffer holds the largest delay plus one sample. Example: 100 cm at 44100 Hz is
            // 100/34029·44100 ≈ 129.6, rounded to 130, so 131 samples.
            int[] lens = new int[3]{CMToSamples(maxHeight, sampleRate) + 1,
                                    CMToSamples(maxWidth, sampleRate) + 1,
                                    CMToSamples(maxLength, sampleRate) + 1};
            m_inputBuffer = new float[3];
            m_outputBuffer = new float[3];
            foreach (int len in lens)
            {
                ShareableWritableBuffer buff = new ShareableWritableBuffer();
                buff.Init(new float[len]);
                m_forwardBuffer.Add(buff);
                buff = new ShareableWritableBuffer();
                buff.Init(new float[len]);
                m_backwardBuffer.Add(buff);
                m_forwardWriter.Add(new ShareableBufferWriter(len));
                m_backwardWriter.Add(new ShareableBufferWriter(len));
                m_readers.Add(new ShareableDelayReader());
                m_lowpass.Add(new MultiTypesEQFilter(0f, 20000f, 0.707f, MultiTypesEQFilter.FilterType.Lowpass, true));
                m_allpass.Add(new OnePoleAllpass());
                // Every axis starts with gain 0, so nothing circulates back into the forward
                // buffers until SetDamping is called.
                m_damping.Add(0f);
            }
        }

        /// <summary>
        /// 入力値に応じて各軸方向の波を演算して出力値に出力します。
        /// </summary>
        /// <param name="top">高さ方向への入力値</param>
        /// <param name="side">幅方向への入力値</param>
        /// <param name="front">長さ方向への入力値</param>
        /// <param name="topOut">高さ方向からの出力値</param>
        /// <param name="sideOut">幅方向からの出力値</param>
        /// <param name="frontOut">長さ方向からの出力値</param>
        public void Tick(float top, float side, float front, out float topOut, out float sideOut, out float frontOut)
        {
            m_inputBuffer[0] = top;
            m_inputBuffer[1] = side;
            m_inputBuffer[2] = front;
            float sum = 0f;
            // For each axis, the forward wave arriving now is the axis output. The input minus
            // that wave enters the backward buffer, and the backward read, at the same delay, is
            // summed for the junction and kept in m_inputBuffer.
            for (int i = 0; i < m_forwardBuffer.Count; i++)
            {
                float value = m_readers[i].Tick(m_forwardBuffer[i]);
                m_outputBuffer[i] = value;
                m_backwardWriter[i].Write(-value + m_inputBuffer[i], m_backwardBuffer[i]);
                float value2 = m_readers[i].Tick(m_backwardBuffer[i]);
                sum += value2;
                m_inputBuffer[i] = value2;
            }
            // Dividing by 1.5 is 2/N for N = 3 branches. Subtracting each branch's own incoming
            // wave below then gives its outgoing wave, as in an equal-impedance scattering
            // junction.
            sum /= 1.5f;
            for (int i = 0; i < m_inputBuffer.Length; i++)
            {
                // The outgoing wave passes the allpass, the lowpass and the damping gain, in that
                // order, before being written forward, which closes the loop.
                float value = m_allpass[i].Tick(sum - m_inputBuffer[i]);
                value = m_lowpass[i].Process(value);
                value *= m_damping[i];
                m_forwardWriter[i].Write(value, m_forwardBuffer[i]);
            }
            topOut = m_outputBuffer[0];
            sideOut = m_outputBuffer[1];
            frontOut = m_outputBuffer[2];
            return;
        }

        /// <summary>
        /// 残響がしきい値を下回るまでのサンプル数を返します。
        /// </summary>
        /// <param name="wet">減衰までの時間を決めるしきい値。</param>
        /// <returns>長さ</returns>
        public int GetTailLength(float wet)
        {
            // Thresholds below 0.000001 return 0 instead of taking log10 of a value near zero.
            if (wet < 0.000001f) return 0;
            float wet_db = (float)Math.Log10(wet);
            int result = 0;
            for (int i = 0; i < m_readers.Count; i++)
            {
                float damp = m_damping[i];
                if (damp > 0.0001f)
                {
                    // n = (−4 − log10 wet)/log10 gain is the pass count at which gain^n equals
                    // 0.0001/wet. The next two lines turn n into 2n − 1, or 0 when n < 0.5, and
                    // that times the axis delay is the length, with the longest axis winning.
                    // Example: wet 1 and gain 0.9 give n ≈ 87.4 and 2n − 1 ≈ 173.8, so a
                    // 100-sample delay gives about 17384.
                    float damp_db = (float)Math.Log10(damp);
                    damp = (-4f - wet_db) / damp_db;
                    damp -= 0.5f;
                    damp += Math.Abs(damp);
                    damp *= m_readers[i].DelaySample;
                    result = Math.Max((int)(damp + 0.5f), result);
                }
            }
            return result;
        }

        private void SetDelay(Dimension dimension, float value)
        {
            int index = (int)dimension;
            // The delay is capped at the writer's MaxIndex, so a dimension beyond the maximum
            // given to the constructor is cut to that size.
            m_readers[index].DelaySample = Math.Min(CMToSamples(value, m_fs), m_forwardWriter[index].MaxIndex);
            return;
        }

        private int CMToSamples(float cm, float fs)
        {
            // Convert.ToInt32 rounds to the nearest integer, with ties going to even, rather than
            // truncating.
            return Convert.ToInt32((cm / SPEED_SOUND_CM_PER_SECOND) * fs);
        }
    }

    /// <summary>
    /// 指定した方向に伝搬する波を演算するアルゴリズム
    /// </summary>
    public class Waveguide1D
    {
        private ShareableWritableBuffer m_forwardBuffer;
        private ShareableWritableBuffer m_backwardBuffer;
        private ShareableBufferWriter m_forwardWriter;
        private ShareableBufferWriter m_backwardWriter;
        private ShareableDelayReader m_reader;
        private MultiTypesEQFilter m_lowpass;
        private float m_damping;
        private OnePoleAllpass m_allpass;
        private float m_fs;
        private int m_tailLength;
        private float m_wet;

        /// <summary>
        /// 導波管の長さ。処理中に変化させた場合の動作は未保障
        /// </summary>
        public float Length { set { m_reader.DelaySample = Convert.ToInt32((value / 34029f) * m_fs); } }

        /// <summary>
        /// 低域通過フィルターの周波数
        /// </summary>
        public float Lowpass
        {
            set
            {
                m_lowpass.Frequency = value;
                m_lowpass.Refresh();
            }
        }

        /// <summary>
        /// 減衰率。0のとき減衰せず、1のとき最大に減衰します。 0 ... 1
        /// </summary>
        public float Damping
        {
            get { return m_damping; }
            // The value is stored as a loop gain, so the getter returns 1 − value: setting 0.2
            // reads back 0.8.
            set { m_damping = MathUtils.Clamp(1f - value, 0.000001f, 1f); }
        }

        /// <summary>
        /// 一次全域通過フィルター  0 ... 1
        /// </summary>
        public float Dispersion { set { m_allpass.Coeff = value * 2f - 1f; } }

        /// <summary>
        /// バッファのクリア
        /// </summary>
        public void Reset()
        {
            // Clears the delay buffers, writers and both filters. The reader's delay and all
            // settings stay.
            m_forwardBuffer.Clear();
            m_backwardBuffer.Clear();
            m_forwardWriter.Clear();
            m_backwardWriter.Clear();
            m_lowpass.Reset();
            m_allpass.Reset();
        }

        /// <summary>
        /// 最大長さを指定して導波管を初期化します。
        /// </summary>
        /// <param name="maxLengthInCM">最大長さ(cm)</param>
        /// <param name="currentLengthInCM">現在の長さ(cm)</param>
        /// <param name="damping">減衰率</param>
        /// <param name="lowpassInHz">低域通過帯域</param>
        /// <param name="dispersion">波の周波数分散率</param>
        /// <param name="sampleRate">サンプルレート</param>
        /// <param name="wet">出力におけるWetの比率</param>
        public Waveguide1D(
            float maxLengthInCM, float currentLengthInCM,
            float lowpassInHz, float damping,
            float dispersion, float sampleRate, float wet)
        {
            m_fs = sampleRate;
            // The buffers hold the maximum delay plus one sample, as in Waveguide3D.
            int samples = Convert.ToInt32(maxLengthInCM / 34029f * sampleRate) + 1;
            m_forwardBuffer = new ShareableWritableBuffer();
            m_forwardBuffer.Init(new float[samples]);
            m_backwardBuffer = new ShareableWritableBuffer();
            m_backwardBuffer.Init(new float[samples]);
            m_forwardWriter = new ShareableBufferWriter(samples);
            m_backwardWriter = new ShareableBufferWriter(samples);
            m_reader = new ShareableDelayReader();
            // Order matters: Length must be set before DelaySample is read into len, and m_allpass
            // must exist before Dispersion writes its coefficient.
            Length = currentLengthInCM;
            int len = (int)m_reader.DelaySample;
            m_lowpass = new MultiTypesEQFilter(0f, lowpassInHz, 0.707f, MultiTypesEQFilter.FilterType.Lowpass, true);
            Damping = damping;
            m_allpass = new OnePoleAllpass();
            Dispersion = dispersion;
            // A zero wet is replaced by 0.0001 so the log10 below stays finite.
            if (wet == 0f) wet = 0.0001f;
            m_wet = wet;
            // The tail is computed once from the construction values, with the same formula as
            // Waveguide3D.GetTailLength but rounded by Convert.ToInt32. Later changes to Length or
            // Damping do not update it. A gain of 1, or of 0.0001 or less, gives 0.
            if (m_damping > 0.0001f && m_damping < 1f)
            {
                float wet_db = (float)Math.Log10(wet);
                float damp_db = (float)Math.Log10(m_damping);
                float damping01 = (-4f - wet_db) / damp_db;
                damping01 -= 0.5f;
                damping01 += Math.Abs(damping01);
                damping01 *= len;
                m_tailLength = Convert.ToInt32(damping01);
            }
            else
            {
                m_tailLength = 0;
            }
        }

        /// <summary>
        /// 入力値に応じて出力値を演算します。
        /// </summary>
        /// <param name="sample">入力値</param>
        /// <returns>出力値</returns>
        public float Tick(float sample)
        {
            // The forward read is written negated into the backward buffer and negated again when
            // read back, so the wave returns with its original sign before filtering. The input is
            // added after damping, so its first pass is not attenuated. The result blends the dry
            // input and the forward read by m_wet through Interpolation.Linear.
            float forward = m_reader.Tick(m_forwardBuffer);
            m_backwardWriter.Write(-forward, m_backwardBuffer);
            float backward = -m_reader.Tick(m_backwardBuffer);
            backward = m_allpass.Tick(backward);
            backward = m_lowpass.Process(backward);
            backward *= m_damping;
            backward += sample;
            m_forwardWriter.Write(backward, m_forwardBuffer);
            //出力
            return Interpolation.Linear(sample,forward,m_wet);
        }

        /// <summary>
        /// 残響がしきい値を下回るまでのサンプル数を返します。
        /// </summary>
        /// <returns>長さ</returns>
        public int GetTailLength()
        {
            return m_tailLength;
        }
    }

    /// <summary>
    /// 超簡易伝送路シミュレーションのノード
    /// </summary>
    class WaveguideNode
    {
        /// <summary>
        /// Row i of Matrix forms outgoing signal i, and column j weights incoming signal j. Inputs
        /// and Output hold indices into WaveguideNetwork's Connections, and their order fixes the
        /// indices used by SetInput and GetOuput.
        /// </summary>
        public float[][] Matrix;
        public float OutputSample;
        public float InputSample;
        public float Feedback = 0.5f;
        public List<int> Output;
        public List<int> Inputs;
        private float[] m_incomingSignal;
        private float[] m_outgoingSignal;

        /// <summary>
        /// The diagonal is 2a_i/sum − 1 and the off-diagonal 2a_i/sum, each divided by the branch
        /// count. A single branch returns its admittance as a 1×1 matrix without that division.
        /// Example {1, 1}: sum 2, diagonal 0, off-diagonal 1, halved to give [[0, 0.5], [0.5, 0]].
        /// </summary>
        public static WaveguideNode GetLosslessScatteringNode(float[] admittance)
        {
            if (admittance.Length == 1) return new WaveguideNode(new float[1][] { new float[1] { admittance[0] } });
            float[][] mat = new float[admittance.Length][];
            float scale = admittance.Sum();
            for (int i = 0; i < mat.Length; i++)
            {
                float[] arr = new float[mat.Length];
                for (int j = 0; j < arr.Length; j++)
                {
                    if (i == j)
                        arr[j] = 2f * admittance[i] / scale - 1f;
                    else
                        arr[j] = +2f * admittance[i] / scale;
                    arr[j] /= admittance.Length;
                }
                mat[i] = arr;
            }
            return new WaveguideNode(mat);
        }

        /// <summary>
        /// Like the lossless form, except off-diagonal entries use 2√(a_i·a_j)/sum, which makes the
        /// matrix symmetric. Example {1, 4}: sum 5, diagonals −0.6 and 0.6, off-diagonals 0.8,
        /// halved to −0.3, 0.3 and 0.4.
        /// </summary>
        public static WaveguideNode GetNomalizedScatteringNode(float[] admittance)
        {
            if (admittance.Length == 1) return new WaveguideNode(new float[1][] { new float[1] { admittance[0] } });
            float[][] mat = new float[admittance.Length][];
            float scale = admittance.Sum();
            for (int i = 0; i < mat.Length; i++)
            {
                float[] arr = new float[mat.Length];
                for (int j = 0; j < arr.Length; j++)
                {
                    if (i == j)
                        arr[j] = 2f * admittance[i] / scale - 1f;
                    else
                        arr[j] = 2f * MathUtils.Sqrt(admittance[i] * admittance[j]) / scale;
                    arr[j] /= admittance.Length;
                }
                mat[i] = arr;
            }
            return new WaveguideNode(mat);
        }

        public WaveguideNode(float data)
        {
            Matrix = new float[1][] { new float[1] { data } };
            Output = new List<int>();
            Inputs = new List<int>();
        }

        public WaveguideNode(float[][] data)
        {
            Matrix = data;
            Output = new List<int>();
            Inputs = new List<int>();
        }

        /// <summary>
        /// Sizes the signal arrays from the current Inputs and Output counts, so it must run after
        /// every Connect call and again after any reconnection.
        /// </summary>
        public void Initialize()
        {
            m_incomingSignal = new float[Inputs.Count];
            m_outgoingSignal = new float[Output.Count];
            return;
        }

        public void SetInput(int index, float val)
        {
            m_incomingSignal[index] = val;
            return;
        }

        public float GetOuput(int index)
        {
            return m_outgoingSignal[index];
        }
        /// <summary>
        /// InputSample is split evenly over the rows and then cleared, so it is used once and must
        /// be set again for each sample. Each row adds its share to the matrix-weighted inputs. The
        /// row total times Feedback goes out on wire i, while OutputSample is the unscaled mean of
        /// the row totals. Matrix may have no more rows than Output has entries, and no more
        /// columns than Inputs has.
        /// </summary>
        public void Process()
        {
            float offerdSample = InputSample / Matrix.Length;
            InputSample = 0f;
            OutputSample = 0f;
            for (int i = 0; i < Matrix.Length; i++)
            {
                float[] mat = Matrix[i];
                float outData = offerdSample;
                for (int j = 0; j < mat.Length; j++)
                {
                    outData += mat[j] * m_incomingSignal[j];
                }
                m_outgoingSignal[i] = outData * Feedback;
                OutputSample += outData;
            }
            OutputSample /= Matrix.Length;
        }

    }

    /// <summary>
    /// 超簡易伝送路シミュレーションの伝送路
    /// </summary>
    public class WaveguideWire
    {
        private OnePoleLowpass m_lp = new OnePoleLowpass();
        public float LengthInMeters;
        private float[] m_data;
        private int m_ptr;
        private float m_tail;
        private float m_ap_y1;
        private float m_ap_x1;
        private float m_ap_coeff;
        public float Tail { get { return m_tail; } }

        /// <summary>
        /// LengthInMeters must be set before this call. The buffer holds LengthInMeters/340.29·fs
        /// samples, rounded, and at least 2: 1 m at 48000 Hz is 141.06, so 141 samples. allpass is
        /// bounded to −1..1, and frequency and fs go to the lowpass's SetFrequency.
        /// </summary>
        public void Initialze(float fs, float allpass, float frequency)
        {
            m_ap_coeff = MathUtils.Clamp(allpass, -1f, 1f);
            m_lp.Reset();
            m_lp.SetFrequency(frequency, fs);
            m_ap_y1 = 0f;
            m_ap_x1 = 0f;
            m_data = new float[Math.Max((int)(LengthInMeters / 340.29f * fs + 0.5f), 2)];
            m_ptr = 0;
            m_tail = 0f;
            return;
        }

        /// <summary>
        /// Takes the oldest sample, written one buffer length ago, through the lowpass and then the
        /// allpass into Tail, and overwrites it with input. Tail therefore lags input by the buffer
        /// length plus the filters.
        /// </summary>
        public void Process(float input)
        {
            m_tail = m_data[m_ptr];
            m_tail = Lowpass(m_tail);
            m_tail = Allpass(m_tail);
            m_data[m_ptr] = input;
            m_ptr++;
            if (m_ptr == m_data.Length) m_ptr = 0;
            return;
        }

        private float Allpass(float x)
        {
            // First-order allpass: y = c·x + x[n−1] − c·y[n−1].
            m_ap_y1 = x * m_ap_coeff + m_ap_x1 - m_ap_coeff * m_ap_y1;
            m_ap_x1 = x;
            return m_ap_y1;
        }

        private float Lowpass(float x)
        {
            return m_lp.Tick(x);
        }
    }


    /// <summary>
    /// 超簡易伝送路シミュレーション
    /// </summary>
    class WaveguideNetwork
    {
        private List<WaveguideNode> m_nodes = new List<WaveguideNode>();
        private List<WaveguideWire> m_connections = new List<WaveguideWire>();
        private float m_fs;

        public int Count
        {
            get { return m_nodes.Count; }
        }

        public List<WaveguideWire> Connections
        {
            get
            {
                return m_connections;
            }
        }

        /// <summary>
        /// lowpassHalfNyquistGain is passed as the frequency argument of every wire's Initialze.
        /// Call this after all Add and Connect calls, since nodes size their arrays and wires their
        /// buffers here.
        /// </summary>
        public void Initialize(float sampleRate,float allpass,float lowpassHalfNyquistGain)
        {
            m_fs = sampleRate;
            m_nodes.ForEach((n) => n.Initialize());
            m_connections.ForEach((c) => c.Initialze(sampleRate, allpass, lowpassHalfNyquistGain));
            return;
        }

        public void Add(WaveguideNode node)
        {
            m_nodes.Add(node);
            return;
        }

        public void Remove(int index)
        {
            m_nodes.RemoveAt(index);
            //Connections等の接続は更新しない。
        }

        public void Clear()
        {
            m_nodes.Clear();
            m_connections.Clear();
            return;
        }

        /// <summary>
        /// Adds two wires of length m, one per direction. With no existing wires, wire 0 is from's
        /// output and to's input, and wire 1 is to's output and from's input. Each node's input and
        /// output positions follow the order of Connect calls.
        /// </summary>
        public void Connect(int from, int to, float m)
        {
            m_nodes[from].Output.Add(m_connections.Count);
            m_nodes[to].Inputs.Add(m_connections.Count);
            m_connections.Add(new WaveguideWire() { LengthInMeters = m });
            m_nodes[to].Output.Add(m_connections.Count);
            m_nodes[from].Inputs.Add(m_connections.Count);
            m_connections.Add(new WaveguideWire() { LengthInMeters = m });
            return;
        }

        /// <summary>
        /// The nodes' signal arrays keep their old sizes until Initialize runs again.
        /// </summary>
        public void DisconnectAll()
        {
            m_connections.Clear();
            foreach (WaveguideNode n in m_nodes)
            {
                n.Output.Clear();
                n.Inputs.Clear();
            }
        }


        /// <summary>
        /// The value is consumed and reset by that node's next Process.
        /// </summary>
        public void SetInput(int node, float value)
        {
            m_nodes[node].InputSample = value;
        }

        public void SetFeedback(int node, float feedback)
        {
            m_nodes[node].Feedback = feedback;
        }

        public void SetFeedback(float feedback)
        {
            m_nodes.ForEach((n) => n.Feedback = feedback);
        }

        public float GetOutput(int node)
        {
            return m_nodes[node].OutputSample;
        }

        /// <summary>
        /// Nodes run in list order: each loads the Tail of its input wires, scatters, and feeds its
        /// output wires, which updates their Tail at once. A node later in the list sees this
        /// sample's Tail on wires fed by earlier nodes but the previous sample's Tail on wires fed
        /// by later ones, so list order shifts some paths by one sample.
        /// </summary>
        public void Process()
        {
            foreach (WaveguideNode node in m_nodes)
            {
                for (int i = 0; i < node.Inputs.Count; i++)
                {
                    node.SetInput(i, m_connections[node.Inputs[i]].Tail);
                }
                node.Process();
                for (int i = 0; i < node.Output.Count; i++)
                {
                    m_connections[node.Output[i]].Process(node.GetOuput(i));
                }
            }
        }
    }
}
