/*
 * Filtered white noise: each Tick feeds a uniform value in [-1, 1) through a Biquad whose
 * frequency is given normalized as freq/fs, e.g. 100/48000 ≈ 0.0021.
 */
using System;

namespace GameSynth.DSP
{
	class LFN
	{
		public Biquad Filter;

		public LFN(float freq, float fs, float q, Biquad.Type type, Random random)
		{
			m_random  = random;
			Filter = new Biquad(type, freq / fs, q, 0);
		}

		private Random m_random;

		public void Reset()
		{
			Filter.Reset();
		}
		
		public float Tick()
		{			
			return Filter.Process((float)m_random.NextDouble() * 2.0f - 1.0f);
		}
	}
}
