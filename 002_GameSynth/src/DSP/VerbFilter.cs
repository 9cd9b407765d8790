/*
 * One reverb stage built on a circular delay buffer of dly seconds. Each stored value is the
 * delayed value × b plus the input × a, and the output is the delayed value minus b times that
 * stored value, scaled by amp. Init must run before Tick.
 */
using System;

namespace GameSynth.DSP
{
	class VerbFilter
	{
		float[] buffer;
		int m_idx;
		float m_dly;
		float m_a; // 減衰率
		float m_b; // 飽和
		float m_amp;

		public void Mute()
		{
			for (int i = 0; i < buffer.Length; ++i)
			{
				buffer[i] = 0;
			}
		}

		public VerbFilter(float dly, float a, float b, float amp = 1.0f)
		{
			m_dly = dly;
			m_a = a;
			m_b = b;
			m_amp = amp;
		}

		public void Init(float sampleRate)
		{
			m_idx = 0;

			// Convert.ToInt32 rounds to nearest, e.g. 0.0147 s at 48000 Hz gives 705.6, which
			// becomes 706.
			var bufferSize = Convert.ToInt32(sampleRate * m_dly);
			buffer = new float[bufferSize];
		}

		public float Tick(float x)
		{
			if (m_idx <= buffer.Length)
			{
				// m_idx reaches at most buffer.Length, and this wraps exactly that value back to 0
				// while leaving smaller values unchanged.
				m_idx -= (m_idx / buffer.Length) * buffer.Length;
			}

			float out_delay = buffer[m_idx];
			float output = out_delay * m_b + x * m_a;
			float last_out = output * -m_b + out_delay;

			buffer[m_idx] = output;

			m_idx++;
   
            return last_out*m_amp;
		}
	}
}
