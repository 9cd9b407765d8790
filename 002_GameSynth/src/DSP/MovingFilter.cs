/*
 * Provides a fixed-length ring buffer for sliding-window detectors and a peak detector built on
 * it. The detector returns the largest absolute value among the last size samples and counts how
 * many copies of that value sit in the window, so it rescans the buffer only when the last copy
 * leaves.
 */
using System;

namespace GameSynth.DSP
{

    /**
     * 移動平均系のフィルタの規定クラス
     */
    abstract class MovingFilter
    {
        protected float[] m_buffer;
        protected int m_writeCursor;
        protected int m_length;

        /**
         * 作成したフィルタを用いてイベントを検出します
         * @param sample 検出する値
         */
        public abstract float Detect(float sample);

        /**
         * @param length フィルタのバッファサイズ
         */
        public MovingFilter(int length)
        {
            m_buffer = new float[length];

            m_length = length;

            m_writeCursor = 0;
        }

        /**
         * @param index 取得するバッファのindex
         */
        protected float this[int index]
        {
            get { return m_buffer[index]; }
        }

        /**
         * @param data 書き込みをするデータ
         * @return バッファのwriteposにあった値
         */
        protected float Push(float data)
        {
            // The slot about to be overwritten holds the value written length calls ago (0 until
            // the buffer has filled), which is the sample leaving the window.
            float out_data = m_buffer[m_writeCursor];

            // 元のバッファに上書き
            Write(data);

            return out_data;
        }

        /**
         * @param data バッファに書き込むデータ
         */
        protected void Write(float data)
        {
            m_buffer[m_writeCursor] = data;

            m_writeCursor++;
            if (m_writeCursor == m_length)
            {
                m_writeCursor = 0;
            }
        }
    }

    /**
     * 移動(最大地?)フィルタクラス
     */
    class MovingPeakFilter : MovingFilter
    {
        private float m_peak;
        private int m_count;  // 範囲内の最大値の個数(負数にはならない)

        /**
         * @param size フィルタのバッファサイズ
         */
        public MovingPeakFilter(int size) : base(size)
        {
            // The buffer starts all zero, so the peak starts at 0 with a count equal to size.
            FindPeak();
        }

        /**
         * 作成したフィルタを用いてピークを検出します
         * @param sample 検出する値
         */
        public override float Detect(float sample)
        {
            float f = Math.Abs(sample);


            // 範囲外へ消える
            if (Push(f) == m_peak)
            {
                m_count--;
            }

            // The rescan includes the new sample, which Push has already stored. With size 3 and
            // inputs -2, 1, 1, the window is {2, 1, 1}; input 0.5 evicts 2, the count drops to 0,
            // and the rescan finds peak 1 with count 2.
            if (m_count == 0)  // 値が消えその値がピークだった
            {
                FindPeak();
            }
            else if (f > m_peak)  // 新たにピークと判定
            {
                m_peak = f;
                m_count = 1;  // ピークは一つ
            }
            else if (f == m_peak)  // ピークに達した
            {
                m_count++;
            }

            return m_peak;
        }

        /**
         * バッファの中身からピークを探す。
         */
        private void FindPeak()
        {
            m_peak = m_buffer[0];
            m_count = 1;

            for (int i = 1; i < m_length; ++i)
            {
                float t = m_buffer[i];
                if (t > m_peak)
                {
                    m_peak = t;  // ピーク更新
                    m_count = 1;  // ピーク個数リセット
                }
                else if (t == m_peak)
                {
                    m_count++;  // ピーク個数更新
                }
            }
        }
    }
}
