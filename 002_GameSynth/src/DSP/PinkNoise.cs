/*
 * Approximates pink noise by summing seven random fields refreshed at different rates. Over a
 * cycle of seven ticks, field i is redrawn on 7 − i of them, so field 0 changes every sample and
 * field 6 once per cycle.
 */
using System;

namespace GameSynth.DSP
{
	class PinkNoise
	{
		const int FIELD_COUNT = 7;
		const int RANGE = 65536;
		const int HALF_RANGE = 65536/2;
		const int FIELD_RANGE = 9362; // 範囲指定 フィールドレンジ
		int[] m_buffer;
		int idx;
		Random m_random;

		public PinkNoise()
		{
			m_random = new Random();
			Init();
		}

		public PinkNoise(int seed)
		{
			m_random = new Random(seed);
			Init();
		}

		private void Init()
		{
			idx = 0;
			m_buffer = new int[FIELD_COUNT];
			for (int i = 0; i < FIELD_COUNT; ++i)
			{
				m_buffer[i] = m_random.Next(FIELD_RANGE);
			}
		}

		public float Tick()
		{
			idx++;
			int total = 0;
			for (int i = 0; i < FIELD_COUNT; ++i)
			{
				if (i < idx)
				{
					m_buffer[i] = m_random.Next(FIELD_RANGE); 
				}
				total += m_buffer[i];
			}

			if (idx == FIELD_COUNT)
			{
				idx = 0;
			}
			// The sum lies in [0, 65527] since 7 × 9361 = 65527; subtracting HALF_RANGE and
			// scaling maps it to about ±1.155.
			return (total - HALF_RANGE) / (float)RANGE * 2.31f;
		}

		public void Process(float[] data)
		{
			for (int i = 0; i < data.Length; ++i)
			{
				data[i] = Tick();
			}
		}
	}
}
