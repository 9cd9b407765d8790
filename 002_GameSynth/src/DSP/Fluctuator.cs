/*
 * Produces a slowly wandering control value. Each segment picks a random length between MinLag and
 * MaxLag seconds and a random target, and Tick ramps linearly from the previous target to the new
 * one, one sample at a time. Initialize must run first, because it supplies the Random that Update
 * and Tick draw from.
 */
using System;
using System.Linq;

namespace GameSynth.DSP
{
	class Fluctuator
	{
		public Fluctuator()
		{
		}

		public float MinValue = -1.0f;
		public float MaxValue = 1.0f;
		public float MinLag = 0.01f;
		public float MaxLag = 0.01f;
		public float Smoothness = 0.9f; // 1f 不変更、0f 最大変更

		private int m_lag;
		private int m_timeStamp;
		private float m_from;
		private float m_to;
		private Random m_random;

		private void Update()
		{
			m_timeStamp = 0;
			m_lag = (int)(Interpolation.Linear(MinLag, MaxLag, (float)m_random.NextDouble()) * Globals.Settings.SampleRate + 0.5f); // ここでデフォルトのサンプリングレートを使用している注意

			float mid = (MaxValue + MinValue) * 0.5f;
			m_from = m_to;
			// The target is drawn between m_from and a point a Smoothness fraction of the way from
			// the far bound back to m_from, so values pull toward the midpoint; e.g. Min −1, Max
			// 1, from 0.5 and Smoothness 0.9 give under = 0.35 and a target in [0.35, 0.5].
			if (m_from > mid)
			{
				float under = Interpolation.Linear(MinValue, m_from, Math.Min(Smoothness, 0.999f));
				m_to = Interpolation.Linear(under, m_from, (float)m_random.NextDouble());
			}
			else
			{
				float above = Interpolation.Linear(MaxValue, m_from, Math.Min(Smoothness, 0.999f));
				m_to = Interpolation.Linear(above, m_from, (float)m_random.NextDouble());
			}
		}

		public void Initialize(Random random)
		{
			m_random = random;
			// On a fresh instance m_from and m_to are both 0, so the first segment starts from 0.
			m_to = Interpolation.Linear(m_from, m_to, (float)m_random.NextDouble());
			Update();
		}

		public float Tick()
		{
			if (m_timeStamp == m_lag)
			{
				Update();
			}
			return Interpolation.Linear(m_from, m_to, (float)m_timeStamp++ / (float)m_lag);
		}
	}
}
