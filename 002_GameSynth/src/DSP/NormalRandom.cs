/*
 * Gaussian random numbers with mean 0 and variance 1, by the Box–Muller transform. Each
 * computation yields a pair: the cosine value is returned and the sine value is cached for the
 * next call.
 */
using System;

namespace GameSynth.DSP
{
	public class NormalRandom
	{
		Random m_Random;
		double m_normalRand;
		bool m_needNewNormRand;

		public NormalRandom(int seed)
		{
			m_Random = new Random(seed);
		}

		public double Tick()
		{
			double val1, val2, val3;
			if (m_needNewNormRand)
			{
				// 1 − NextDouble lies in (0, 1], so Math.Log never receives 0.
				val1 = 1.0 - m_Random.NextDouble();
				val2 = m_Random.NextDouble();
				val3 = Math.Sqrt(-2.0 * Math.Log(val1));
				val1 = 2.0 * Math.PI * val2;
				val2 = Math.Sin(val1);
				m_normalRand = val3 * val2;
				m_needNewNormRand = false;
				val2 = Math.Cos(val1);
				return val3 * val2;
			}
			else
			{
				m_needNewNormRand = true;
				return m_normalRand;
			}
		}
	}
}
