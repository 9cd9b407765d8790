/*
 * Random control line: Update sometimes picks a new random target in [0, RandomRange), and Tick
 * advances the LineRamp toward it, then applies OutputScale and the offset. Each Update call is
 * one chance of change, so how often the caller invokes Update sets how lively the line is. With
 * the default seed 110, two instances produce the same sequence unless ChangeSeed is used.
 */
using System;


namespace GameSynth.DSP
{
	/// <summary>
	/// Name:randomLine~
	/// </summary>
	public class RandomLine
	{
		LineRamp m_lineRamp;
		float m_randomRange;
		int m_rampTime;
		float m_updateRate; // Random領域を更新する確率
		float m_rampTimeUpdateRate;
		float m_outputScale;
		/// <summary>
		/// Has no property, so the offset can only be set through the constructor.
		/// </summary>
		float m_outputOffset;
		Random m_random;

		public float RandomRange { get { return m_randomRange; } set { m_randomRange = value; } }
		public int RampTime { get { return m_rampTime; } set { m_rampTime = value; } }
		public float UpdateLikehood { get { return m_updateRate; } set { m_updateRate = value; } }

		public float RamptimeUpdateRate { get { return m_rampTimeUpdateRate; } set { m_rampTimeUpdateRate = value; } }
		public float OutputScale { get { return m_outputScale; } set { m_outputScale = value; } }

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="randomRange">0 ~ value</param>
		/// <param name="rampTime">ラインが線形にランプする時間</param>
		/// <param name="updateRate">ランダム値が更新される確率</param>
		/// <param name="ramptimeUpdateRate">rampTimeが更新される確率</param>
		/// <param name="scale">出力値のスケール</param>
		/// <param name="offset">出力値のオフセット</param>
		/// <param name="randomSeed">このオブジェクトのローカルRandomのシード値</param>
		public RandomLine(float randomRange = 1000, int rampTime = 50, float updateRate = 0.25f, float ramptimeUpdateRate = 0.5f, float scale = 1, float offset = 0, int randomSeed = 110)
		{
			m_lineRamp = new LineRamp(0, rampTime);
			m_randomRange = randomRange;
			m_rampTime = rampTime;
			m_updateRate = updateRate;
			m_rampTimeUpdateRate = ramptimeUpdateRate;
			m_outputScale = scale;
			m_outputOffset = offset;
			m_random = new Random(randomSeed);
		}

		public void ChangeSeed(int seed)
		{
			m_random = new Random(seed);
		}

		public void Update()
		{
			// With probability UpdateLikehood a new target is picked. Then, with probability
			// RamptimeUpdateRate, it ramps over RampTime; otherwise it ramps over SampleRate ×
			// 0.001, e.g. 48 at 48000 Hz. With the defaults 0.25 and 0.5, about one call in eight
			// uses RampTime.
			if (m_random.NextDouble() < m_updateRate)
			{
				if (m_random.NextDouble() < m_rampTimeUpdateRate)
				{
					m_lineRamp.SetTarget((float)m_random.NextDouble() * m_randomRange, m_rampTime);
				}
				else
				{
					m_lineRamp.SetTarget((float)m_random.NextDouble() * m_randomRange, (int)(Globals.Settings.SampleRate * 0.001f));
				}
			}
		}

		public float Tick()
		{
			return m_lineRamp.Tick() * m_outputScale + m_outputOffset;
		}
	}
}
