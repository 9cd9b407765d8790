/*
 * Uniform white noise in [-1, 1); the seeded constructor makes the sequence repeatable.
 */
using System;

namespace GameSynth.DSP
{
	public class Noise
	{
		Random m_random;

		public Noise()
		{
			m_random = new Random();
		}

		public Noise(int seed)
		{
			m_random = new Random(seed);
		}

		public float Tick()
		{
			return (float)m_random.NextDouble() * 2 - 1.0f;
		}
	}
}
