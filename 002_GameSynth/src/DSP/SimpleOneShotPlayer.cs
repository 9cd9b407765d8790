/*
 * Plays a copy of a sample buffer once with linear interpolation, forward or reversed, and writes
 * the same value to every interleaved channel. Amplitude and pitch come as control-rate arrays
 * with one value per a2kRate frames, each ramped from the previous control value to the current
 * one. Pitch is in cents and is converted to a speed that advances a Kahan-summed read position.
 * Process returns the number of floats written, which is fewer than audioData.Length once the
 * buffer runs out.
 */
using System;

namespace GameSynth.DSP
{
	/// <summary>
	/// こだわらない補間（一次線形）で再生する.一回だけ再生する
	/// </summary>
	public class SimpleOneShotPlayer
	{
		bool m_reverse; // 逆再生かはここで持っとく

		float[] m_buffer;
		const float _12_TONE_BASE = 1.0594631f; // 12th tone equal temperament (2^(1/12))　平均律

		MathUtils.KahanSumDouble m_readIndex; // 桁落ち防止

		float m_lastPlaybackSpeed;
		public float LastPlaybackSped
		{
			get {return m_lastPlaybackSpeed;}
			set {m_lastPlaybackSpeed = value;}
		}
		float m_lastAmplitude;
		public float LastAmplitude
		{
			get {return m_lastAmplitude;}
			set {m_lastAmplitude = value;}
		}

		public SimpleOneShotPlayer(float[] buffer, bool reverse, float initialPlaybackSpeed, float initialAmplitude)
		{
			m_buffer = (float[])buffer.Clone();
			m_readIndex = new MathUtils.KahanSumDouble(); 
			m_reverse = reverse;

			m_lastPlaybackSpeed = initialPlaybackSpeed;
			m_lastAmplitude = initialAmplitude;
		}

		/// <summary>
		/// 現在の再生位置
		/// </summary>
		/// <returns>バッファのループ長を1として、返す</returns>
		public double GetCurrentPosition()
		{
			return m_readIndex.Sum / m_buffer.Length;
		}

		/// <summary>
		/// サンプル数単位の再生タイムスタンプ
		/// </summary>
		/// <returns></returns>
		public UInt32 GetTimeStamp()
		{
			return (UInt32)(m_readIndex.Sum + 0.5);
		}

		/*リセットオブジェクトを解放する@param*/
		public void Release()
		{
			m_buffer = null;
		}

		/*音の再生位置をm_readIndex = 0に戻す@param*/
		public void Retrigger(float initialPlaybackSpeed, float initialAmplitude)
		{
			m_readIndex.Set(0);

			m_lastPlaybackSpeed = initialPlaybackSpeed;
			m_lastAmplitude = initialAmplitude;
		}

		public int Process(float[] audioData, int channel, float[] amplitude, float[] playbackSpeed, int a2kRate)
		{
			int size_in_frame = audioData.Length / channel;
			float a2krecip = 1.0f / a2kRate;

			for (int i = 0; i < size_in_frame; ++i)
			{
				int r0 = (int)m_readIndex.Sum;
				int r1 = r0 + 1;

				// 再生終了
				if (r1 >= m_buffer.Length)
				{
					return i * channel; // 今まで書き込まれたデータ量を返す
				}

				float a, b;
				if (m_reverse)
				{
					// Reversed reading mirrors the index: with Length 10 and r0 = 0, a is
					// m_buffer[9] and b is m_buffer[8].
					int rr0 = m_buffer.Length - r1;
					a = m_buffer[rr0];
					b = m_buffer[rr0 - 1];
				}
				else
				{
					a = m_buffer[r0];
					b = m_buffer[r1];
				}
				float fr = (float)(m_readIndex.Sum - r0);

				// Control values apply per block of a2kRate frames: with a2kRate 64, frame 130
				// uses entry 2 at fraction 2/64 = 0.03125. The control arrays therefore need at
				// least ceil(frames / a2kRate) entries.
				int ctrlIndex = i / a2kRate;
				int ctrlFract = i - ctrlIndex * a2kRate;
				float ctrlFract_normalized = ctrlFract * a2krecip;

				float sample = Interpolation.Linear(a, b, fr) * Interpolation.Linear(m_lastAmplitude, amplitude[ctrlIndex], ctrlFract_normalized);

				int iOut = i * channel;
				for (int c = 0; c < channel; ++c)
				{
					audioData[iOut + c] = sample;
				}
				m_readIndex.Add(CentToPlaybackSpeed(Interpolation.Linear(m_lastPlaybackSpeed, playbackSpeed[ctrlIndex], ctrlFract_normalized)));

				// On the last frame of each block, that block's values become the new start
				// points, so the next block, or the next Process call, ramps from them.
				bool lastFract = ctrlFract+1 == a2kRate;
				m_lastAmplitude = (lastFract ? amplitude[ctrlIndex] : m_lastAmplitude);
				m_lastPlaybackSpeed = (lastFract ? playbackSpeed[ctrlIndex] : m_lastPlaybackSpeed);
			}

			return size_in_frame * channel;
		}		

        /// <summary>
        /// Converts cents to a speed ratio of 2^(cent/1200): 0 gives 1, 1200 about 2 and −1200
        /// about 0.5.
        /// </summary>
        private double CentToPlaybackSpeed(float cent)
        {
            return Math.Pow(_12_TONE_BASE, cent * 0.01f);
        }
	}
}
