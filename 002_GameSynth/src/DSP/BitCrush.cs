using System;

namespace GameSynth.DSP
{
	/// <summary>
	/// A sample-and-hold rate reducer. The phase accumulates m_bitcrushFreq per sample, and the
	/// input is captured each time the phase passes 1.
	/// </summary>
	public class BitCrush
	{
		public void Init(float freq, float sweep)
		{
			// convert freq value to exponential curve
			m_bitcrushFreq = 1.0f - (float) Math.Pow(freq, 1.0f / 3.0f);
			// The sweep is applied once per sample to the step, so a sweep of 1 changes it by
			// 0.015 every 1000 samples.
			m_bitcrushFreqSweep = (sweep) * 1.5E-5f;
			
			m_bitcrushPhase = 0;
			m_bitcrushLast = 0;
		}
		
		public float Tick(float input)
		{
			m_bitcrushPhase += m_bitcrushFreq;
			if (m_bitcrushPhase > 1)
			{
				m_bitcrushPhase = 0;
				m_bitcrushLast = input;
			}
			
			// eventually, we want to allow the freq to sweep up or down. However, we also want it to
			// be clamped so that we don't have random values going to it (i.e. clamp freq between
			// 0.0 and 1.0)
			m_bitcrushFreq = Math.Max(Math.Min(m_bitcrushFreq + m_bitcrushFreqSweep, 1.0f), 0.0f);
			
			return m_bitcrushLast;
		}
		
		public void Process(float[] buffer)
		{
			for (int index = 0; index < buffer.Length; ++index)
			{
				m_bitcrushPhase += m_bitcrushFreq;
				if (m_bitcrushPhase > 1)
				{
					m_bitcrushPhase = 0;
					m_bitcrushLast = buffer[index];
				}
				
				// eventually, we want to allow the freq to sweep up or down. However, we also want it to
				// be clamped so that we don't have random values going to it (i.e. clamp freq between
				// 0.0 and 1.0)
				m_bitcrushFreq = Math.Max(Math.Min(m_bitcrushFreq + m_bitcrushFreqSweep, 1.0f), 0.0f);
				
				buffer[index] = m_bitcrushLast;
			}
		}

		private float m_bitcrushFreq;
		private float m_bitcrushFreqSweep;
		private float m_bitcrushPhase;
		private float m_bitcrushLast;
	}
}
