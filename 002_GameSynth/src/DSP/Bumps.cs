using System;

namespace GameSynth.DSP
{
	/// <summary>
	/// Emits random pulses whose spacing comes from the density and whose width is between half and
	/// (0.5 + width/100) of that spacing.
	/// </summary>
	public class Bumps
	{
		public Bumps()
		{
			Init();
		}
		
		public Bumps(uint density, uint width, bool linkHeightToWidth, float sampleRate)
		{
			Init();
			m_bumpsDensity = density;
			m_bumpsWidth = width;
			m_bumpsHeightLinkedToWidth = linkHeightToWidth;
			m_sampleRate = sampleRate;
		}
		
		void Init()
		{
			// Fixed seeds make every instance produce the same bump sequence, which the interval
			// comment below relies on.
			m_random1 = new System.Random(456);
			m_random2 = new System.Random(789);
			m_random3 = new System.Random(265); // for bumps height
			m_indexInBump = 0;
		}
		
		public uint Width { get { return m_bumpsWidth; } set { m_bumpsWidth = value; } }
		public uint Density { get { return m_bumpsDensity; } set { m_bumpsDensity = value; } }
		public bool HeightLinkedToWidth { get { return m_bumpsHeightLinkedToWidth; } set { m_bumpsHeightLinkedToWidth = value; } }
		
		public float Tick(bool bForDisplay)
		{
			// check to see if we're going to generate a new bump or continue on with the current bump
			if (m_samplesToNextBump <= m_indexInBump)
			{
				// The interval between bumps is drawn from the density setting with a seeded generator,
				// so that the lightning routines, which use the interval between bumps to determine
				// some other settings, stay deterministic
				m_samplesToNextBump = (uint) MathUtils.NextInterval(ref m_random1, (float) m_bumpsDensity / m_sampleRate);

				// the width is randomized based on the set width, which becomes a percentage adder (in other words,
				// the width is the base width plus an optional random variation of up to the width percentage)
				m_currentBumpWidth = m_samplesToNextBump / 2 + (uint)(m_samplesToNextBump * m_random2.NextDouble() * ((float) m_bumpsWidth / 100.0f));

				// the height can either be linked to the width (i.e. the taller the bump the wider it gets)
				// or it can be randomized between 0 and 1.0.
				if (m_bumpsHeightLinkedToWidth)
				{
					// The height is the bump width relative to the mean interval,
					// sampleRate/density. It is capped at 1.
					m_currentBumpHeight = m_currentBumpWidth / (m_sampleRate / m_bumpsDensity);

					if (m_currentBumpHeight > 1.0)
					{
						m_currentBumpHeight = 1.0f;
					}
				}
				else
				{
					m_currentBumpHeight = (float)m_random3.NextDouble();
				}

				m_indexInBump = 0;
			}

			float sample;
			if (m_indexInBump >= m_currentBumpWidth)
			{
				sample = 0.0f;
			}
			else
			{
				sample = m_currentBumpHeight;
				if (bForDisplay == false)
				{
					// don't decay the bump if we're outputting a Lightning Bump (for display purposes)
					sample *= (float) Math.Exp(-25f * m_indexInBump / m_currentBumpWidth);
				}
			}

			m_indexInBump++;

			return sample;
		}

		private System.Random m_random1, m_random2, m_random3;
		private uint m_indexInBump;
		private uint m_samplesToNextBump;

		private float m_currentBumpHeight;
		private uint m_currentBumpWidth;

		uint m_bumpsDensity = 20;
		uint m_bumpsWidth = 45;
		bool m_bumpsHeightLinkedToWidth;
		float m_sampleRate = Globals.Settings.SampleRate;
	}
}
