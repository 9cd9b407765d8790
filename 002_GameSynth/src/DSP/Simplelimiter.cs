/*
 * Scales a buffer in place so that peaks above 1 come down to 1. Long buffers are scanned in
 * blocks of m_delay samples, and each block is multiplied by a LineRamp aimed at 1/max(peak of
 * that block, peak of the next), so the gain starts falling one block before a loud block. Short
 * buffers are simply divided by their overall peak. Peaks are floored at 1, so quiet audio is
 * never boosted.
 */
using System;

namespace GameSynth.DSP
{
	/// <summary>
	/// 最大音量でのクリッピング
	/// 非常に小さいdelayを指定し、音量変化のないディレイをかける
	/// </summary>
	public class SimpleLimiter
	{
		private LineRamp lineRamp;
		private int m_delay;

		/// <summary>
		/// ディレイ　小さすぎると変化が出る、大きすぎると減衰できない
		/// </summary>
		/// <param name="delay">second</param>
		public SimpleLimiter(float delay)
		{
			// The delay is in seconds, e.g. 0.005 s at 48000 Hz gives 240 samples; a delay under
			// one sample truncates to 0 and sends every buffer to the short path.
			m_delay = (int)(delay * Globals.Settings.SampleRate);
			lineRamp = new LineRamp(1, m_delay);
		}

		/// <summary>
		/// process
		/// </summary>
		/// <param name="input">ref input sample buffer</param>
		public void Process(float[] input)
		{
			// 適当な最大値
			float max_value = 1;
			if (m_delay > 0 && input.Length > m_delay)
			{
				int start1 = 0;
				int end1 = m_delay;
				int start2 = 0;
				int end2 = start1;

				// 最初のスライスでオリジナルのサンプリング値を見る
				for (int i = start1; i < end1; ++i)
				{
					if (Math.Abs(input[i]) > max_value)
					{
						max_value = Math.Abs(input[i]);
					}
				}
				lineRamp = new LineRamp(1.0f / max_value, m_delay);
				lineRamp.ToTarget(1.0f / max_value);
				var now_max_value = max_value;

				start1 = end2 = end1;
				end1 = end1 + m_delay;

				while (start1 < input.Length)
				{
					max_value = 1.0f;
					// 次のスライスでオリジナルのサンプリング値を見る
					for (int i = start1; i < Math.Min(end1, input.Length); ++i)
					{
						float value = Math.Abs(input[i]);
						if (value > max_value)
						{
							max_value = value;
						}
					}

					// 前回までの結果から演算値を求め、この結果での減衰率をリニアランプにセット
					// m_delay時点で最大値がきまる
					lineRamp.SetTarget(1.0f / Math.Max(now_max_value, max_value));
					now_max_value = max_value;

					for (int i = start2; i < end2; ++i)
					{
						input[i] *= lineRamp.Tick();
					}

					start2 = end2;
					start1 = end2 = end1;
					end1 = end1 + m_delay;
				}
				// クリッピングされてなければそのまま(1)
				for (int i = start2; i < input.Length; ++i)
				{
					input[i] *= lineRamp.Tick();
				}
			}
			else // 短いオーディオならここに入る
			{
				float outmax = 1;
				foreach (var c in input)
				{
					var val = Math.Abs(c);
					if (val > outmax)
					{
						outmax = val;
					}
				}
				for (int i = 0; i < input.Length; ++i)
				{
					// E.g. a peak of 2.0 halves every sample; if every sample is within ±1, outmax
					// stays 1 and nothing changes.
					input[i] /= outmax;
				}
			}
		}
	}
}
