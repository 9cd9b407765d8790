/*
 * Turns a stream of stereo or mono samples into a level meter reading. Tick writes each sample
 * into 4096-sample ring buffers and, on the first sample of every hop, recomputes the mean square
 * over the whole window. That value is converted to dB and shifted and scaled for the meter type,
 * and a reading lower than the last one falls by a fixed step instead. Results go into a
 * caller-supplied MeterValue as a dB DisplayValue and a 0-based InnerValue over the range set by
 * ChangeMeterType. GetMeterCalibration separately supplies colour region boundaries for a meter
 * type.
 */
using System;

namespace GameSynth.DSP
{
    /**
     * メータークラス
     */
    public class Meters
    {
        #region Values

        private float[] m_bufferL;
        private float[] m_bufferR;

        /// <summary>
        /// Next slot to write in the ring buffers.
        /// </summary>
        private int m_writeIdx;
        /// <summary>
        /// Counts samples within the current hop, not a read position; a meter update happens when
        /// it is 0.
        /// </summary>
        private int m_readIdx;

        private Type m_meterType;
        private float m_minDisplayValue;
        private float m_maxDisplayValue;

        /// <summary>
        /// m_maxDisplayValue - m_minDisplayValue, recomputed by ChangeMeterType and used to scale
        /// InnerValue.
        /// </summary>
        private float m_DisplayRange;

        // デクリメントされた音量を保持します
        private MathUtils.KahanSum m_previousMeterReading;

        // 前回メーター描画時のRMSパワー
        private MathUtils.KahanSum m_rmsPowerL;
        private MathUtils.KahanSum m_rmsPowerR;


        public Type MeterType
        {
            get { return m_meterType; }
            private set { m_meterType = value;  }
        }

        public float MaximumDisplayValue
        {
            get { return m_maxDisplayValue;  }
            set { m_maxDisplayValue = value; }
        }

        public float MinimumDisplayValue
        {
            get { return m_minDisplayValue; }
            set { m_minDisplayValue = value; }
        }

        #endregion

        #region Static Define

        private const int WINSIZE = 4096;
        /// <summary>
        /// Each hop size gives 30 meter updates per second at its rate: 44100 / 1470 = 48000 / 1600
        /// = 30.
        /// </summary>
        private const int HOPSIZE_44100 = 1470;
        private const int HOPSIZE_48000 = 1600;
        private const int HOPSIZE_88200 = 2940;
        private const int HOPSIZE_96000 = 3200;
        /// <summary>
        /// dB subtracted from a falling reading per update; at 30 updates per second that is about
        /// 12.2 dB per second.
        /// </summary>
        private const float DECREMENT = -0.40677965f;


        /**
         * メータータイプ
         */
        public enum Type
        {
            K20, K14, K12, RMS
        }


        /**
         * メーターのキャリブレーション値
         */
        public static MeterCalibration GetMeterCalibration(Type meterType)
        {
            // These defaults are the values RMS (and any unlisted type) gets.
            float maxDisplayValue = 0.0f;
            float minDisplayValue = -60.0f;
            float magic = -6.0f;
            float centerCalibration = -12.0f;


            if (meterType == Type.K12)
            {
                maxDisplayValue = 12.0f;
                minDisplayValue = -48.0f;
                magic = 4.0f;
                centerCalibration = 0.0f;
            }
            else if (meterType == Type.K20)
            {
                maxDisplayValue = 20.0f;
                minDisplayValue = -40.0f;
                magic = 4.0f;
                centerCalibration = 0.0f;
            }
            else if (meterType == Type.K14)
            {
                maxDisplayValue = 14.0f;
                minDisplayValue = -46.0f;
                magic = 4.0f;
                centerCalibration = 0.0f;
            }

            // Top and bottom boundaries are fixed at InnerValue 1 and 0; the two middle ones are
            // converted with AudioUtils.LinearDBToIndex over the same dB range. K12, for example,
            // gives 12, 4, 0 and -48 dB.
            return new MeterCalibration()
            {
                RedRegionTop = new MeterValue() { DisplayValue = maxDisplayValue, InnerValue = 1.0f },
                YellowRegionTop = new MeterValue() { DisplayValue = magic, InnerValue = AudioUtils.LinearDBToIndex(magic, minDisplayValue, maxDisplayValue) },
                GreenRegionTop = new MeterValue() { DisplayValue = centerCalibration, InnerValue = AudioUtils.LinearDBToIndex(centerCalibration, minDisplayValue, maxDisplayValue) },
                GreenRegionBottom = new MeterValue() { DisplayValue = minDisplayValue, InnerValue = 0.0f }
            };
        }


        /**
         * メーターの値
         */
        public class MeterValue
        {
            /**
             * 0.0 ~ 1.0で指定する実際のメーター値
             */
            public float InnerValue { get; set; }

            /**
             * -60 to 20dbの値
             */
            public float DisplayValue { get; set; }

            /**
             * クリッピングしているか
             */
            public bool IsPeak { get; set; }
        }


        /**
         * メーターキャリブレーション用のクラス
         */
        public class MeterCalibration
        {
            /// <summary>
            /// RedRegionBottom and YellowRegionTop share m_yellowTop, and YellowRegionBottom and
            /// GreenRegionTop share m_greenTop, so adjacent region edges always coincide and
            /// setting one moves the other.
            /// </summary>
            private MeterValue m_yellowTop = null;
            private MeterValue m_greenTop = null;

            public MeterValue RedRegionTop { get; set; }

            public MeterValue RedRegionBottom
            {
                get { return m_yellowTop; }
                set { m_yellowTop = value; }
            }

            public MeterValue YellowRegionTop
            {
                get { return m_yellowTop; }
                set { m_yellowTop = value; }
            }


            public MeterValue YellowRegionBottom
            {
                get { return m_greenTop; }
                set { m_greenTop = value; }
            }

            public MeterValue GreenRegionTop
            {
                get { return m_greenTop; }
                set { m_greenTop = value; }
            }


            public MeterValue GreenRegionBottom { get; set; }
        }

        #endregion


        /**
         * Constructor
         */
        public Meters(Type meterType = Type.K12)
        {
            Init();

            ChangeMeterType(meterType);
        }

        /**
         * 参照の解除
         */
        public void Release()
        {
            // After Release, Tick throws NullReferenceException until Init runs again.
            m_bufferL = null;
            m_bufferR = null;
            m_previousMeterReading = null;
            m_rmsPowerL = null;
            m_rmsPowerR = null;
        }

        /**
         * 初期化
         */
        public void Init()
        {
            m_bufferL = new float[WINSIZE];
            m_bufferR = new float[WINSIZE];

            m_writeIdx = 0;
            m_readIdx = 0;

            m_previousMeterReading = new MathUtils.KahanSum(-96f);  // -96 = 0.0f
            m_rmsPowerL = new MathUtils.KahanSum();
            m_rmsPowerR = new MathUtils.KahanSum();
        }

        /**
         * バッファを0で埋めて、値が入っている位置をリセットする
         */
        public void Reset()
        {
            // Meter type and display range are kept; only samples, counters and the falling
            // reading start over.
            for (int i = 0; i < m_bufferL.Length; ++i)
            {
                m_bufferL[i] = m_bufferR[i] = 0.0f;
            }

            m_writeIdx = 0;
            m_readIdx = 0;

            m_previousMeterReading.Set(-96f);  // -96 = 0.0f
        }

        public void ChangeMeterType(Type meterType)
        {
            m_meterType = meterType;
            if (meterType == Type.K12)
            {
                // 最大 : 12db
                m_maxDisplayValue = 12.0f;
                // 最小 : -48db
                m_minDisplayValue = -48.0f;
            }
            else if (meterType == Type.RMS)
            {
                // 最大 : 0db
                m_maxDisplayValue = 0.0f;
                // 最小 : -60db
                m_minDisplayValue = -60.0f;
            }
            else if (meterType == Type.K20)
            {

                // 最大 : 20db
                m_maxDisplayValue = 20.0f;
                // 最小 : -40db
                m_minDisplayValue = -40.0f;
            }
            else if (meterType == Type.K14)
            {
                // 最大 : 14
                m_maxDisplayValue = 14.0f;
                // 最小 : -46
                m_minDisplayValue = -46.0f;
            }


            m_DisplayRange = m_maxDisplayValue - m_minDisplayValue;
        }

        /**
         * バッファのライトポインタを進める
         * @param left 左チャンネルのデータ
         * @param right 右チャンネルのデータ
         * @param meterValue ボリュームの値
         * @return バッファが一周したか(true: 一周した/false: まだしてない)
         */
        public bool Tick(float left, float right, ref MeterValue meterValue)
        {
            Write(left, right);

            // tick is true when m_readIdx was 0, that is, on the first call after Init or Reset
            // and then on every hop-size-th call (every 1600th at 48000 Hz). Each update covers
            // the full 4096-sample window, so consecutive windows overlap.
            bool tick = m_readIdx++ == 0;
            if (m_readIdx >= GetHopSize())
            {
                m_readIdx = 0;
            }

            if (tick)
            {
                GetStereoMeterValue(ref meterValue);
            }

            return tick;
        }
        /// <summary>
        /// The mono path uses only the left buffer, but it shares both indices with the stereo path
        /// on the same instance.
        /// </summary>
        public bool Tick(float audioData, ref MeterValue meterValue)
        {
            Write(audioData);

            bool tick = m_readIdx++ == 0;
            if (m_readIdx >= GetHopSize())
            {
                m_readIdx = 0;
            }

            if (tick)
            {
                GetMeterValue(ref meterValue);
            }

            return tick;
        }


        /**
         * 各サンプリング周波数ごとのメーターが更新できる周期をだす
         */
        private int GetHopSize()
        {
            // Reads the global sample rate on every call; rates without a table entry use the
            // 44100 Hz hop.
            switch ((int)Globals.Settings.SampleRate)
            {
                case 44100:
                    return HOPSIZE_44100;
                case 48000:
                    return HOPSIZE_48000;
                case 88200:
                    return HOPSIZE_88200;
                case 96000:
                    return HOPSIZE_96000;
                default:
                    return HOPSIZE_44100;
            }
        }


        /**
         * 書き込み
         */
        private void Write(float left, float right)
        {
            // Both channels share one write index, advanced once per stereo sample.
            m_bufferR[m_writeIdx] = right;
            m_bufferL[m_writeIdx++] = left;


            if (m_writeIdx == m_bufferL.Length)
            {
                m_writeIdx = 0;
            }
        }
        private void Write(float data)
        {
            m_bufferL[m_writeIdx++] = data;
            if (m_writeIdx == m_bufferL.Length)
            {
                m_writeIdx = 0;
            }
        }

        /**
         * メーターの値をだす
         */
        private void GetStereoMeterValue(ref MeterValue meterValue)
        {
            m_rmsPowerL.Reset();
            m_rmsPowerR.Reset();
            bool isPeak = false;

            // Peak is flagged when any sample's magnitude exceeds 1, since only then does its
            // square exceed 1.
            foreach (float d in m_bufferL)
            {
                float s = d * d;

                // 1.0以上は赤色にしてPeak判定をする
                if (s > 1.0f)
                {
                    isPeak = true;
                }

                m_rmsPowerL.Add(s);
            }

            foreach (float d in m_bufferR)
            {
                float s = d * d;

                // 1.0以上は赤色にしてPeak判定をする
                if (s > 1.0f)
                {
                    isPeak = true;
                }

                m_rmsPowerR.Add(s);
            }

            meterValue.IsPeak = isPeak;
            // The channel with more summed power decides the reading. Dividing by WINSIZE averages
            // over the whole window, including zeros not yet overwritten after Init or Reset.
            if (m_rmsPowerR.Sum > m_rmsPowerL.Sum)
            {
                FindMeterReading(m_rmsPowerR.Sum / WINSIZE, ref meterValue);
            }
            else
            {
                FindMeterReading(m_rmsPowerL.Sum / WINSIZE, ref meterValue);
            }
        }

        private void GetMeterValue(ref MeterValue meterValue)
        {
            m_rmsPowerL.Reset();
            bool isPeak = false;

            foreach (float d in m_bufferL)
            {
                float s = d * d;

                // 1.0以上は赤色にしてPeak判定をする
                if (s > 1.0f)
                {
                    isPeak = true;
                }

                m_rmsPowerL.Add(s);
            }
            meterValue.IsPeak = isPeak;
            FindMeterReading(m_rmsPowerL.Sum / WINSIZE, ref meterValue);
        }

        /**
         * メーターの値をだす
         */
        private void FindMeterReading(float rms, ref MeterValue meterValue)
        {
            // 0.0以下はLogがマイナス無限大になってしまうためエラー回避
            if (rms == 0.0f)
            {
                // Silence maps straight to -96 dB, the same floor the falling reading starts from.
                rms = -96.0f;
            }
            else
            {
                // 10 * log10 of the mean square: 0.01 gives -20 dB and 1.0 gives 0 dB.
                rms = 10.0f * (float)Math.Log10(rms);  // Amp -> db not dbm
            }


            // The K types add 14 dB. K12 then scales positive values by 12/14 and K20 by 20/14, so
            // a full-scale mean square of 1 shows 12 on K12, 20 on K20 and 14 on K14; RMS keeps
            // the plain dB value.
            if (MeterType == Type.K12)
            {
                // 補正
                rms += 14.0f;
                // OverUnder付近を少し明るくして、それ以外は暗くして見やすくする
                if (rms > 0.0f)
                {
                    rms = (rms / 14.0f) * 12.0f;
                }
            }
            else if (MeterType == Type.K20)
            {
                rms += 14.0f;
                if (rms > 0.0f)
                {
                    rms = (rms / 14.0f) * 20.0f;
                }
            }
            else if (MeterType == Type.K14)
            {
                rms += 14.0f;
            }



            // A quieter reading does not drop at once: the previous reading falls by 0.40677965 dB
            // and is shown instead, e.g. 10 becomes about 9.59. A louder or equal reading is taken
            // at once.
            if (rms < m_previousMeterReading.Sum)
            {
                m_previousMeterReading.Add(DECREMENT);
                rms = m_previousMeterReading.Sum;
            }
            else
            {
                m_previousMeterReading.Set(rms);
            }

            // Only the lower end is clamped: on K12, -6 dB gives InnerValue (-6 + 48) / 60 = 0.7,
            // while a reading above the maximum gives an InnerValue above 1.
            rms = Math.Max(rms, m_minDisplayValue);
            meterValue.DisplayValue = rms;
            meterValue.InnerValue = (rms - m_minDisplayValue) / (m_DisplayRange);
        }
    }
}
