using System;

namespace GameSynth.DSP
{
	/// <summary>
	/// Plays a copied sample buffer at a variable rate set per block by tuning in cents, with
	/// per-sample linear gain and tuning ramps between blocks.
	/// </summary>
	public class FastLoop
	{
		float[] m_buffer;
		MathUtils.KahanSum m_TimeStamp;
		bool m_loop;
		float m_lastGain;
		float m_lastTuning;

		public float[] Buffer
		{
			get { return m_buffer; }
			set { m_buffer = value; }
		}

		public bool Loop
		{
			get { return m_loop; }
			set { m_loop = value; }
		}

		public FastLoop(float[] audioData, bool loop, float initialGain, float initialTuning)
		{
			// A copy is taken so later changes to the caller's array don't affect playback; the
			// Buffer setter, by contrast, stores the given array itself.
			m_buffer = (float[])audioData.Clone();
			m_TimeStamp = new MathUtils.KahanSum();
			m_loop = loop;
			m_lastGain = initialGain;
			m_lastTuning = initialTuning;
		}

		public void Retrigger()
		{
			m_TimeStamp.Set(0);
		}

		/// <summary>
		/// Resamples the buffer from k-rate arrays of gain and tuning, with linear interpolation in the buffer and between gain and tuning values.
		/// </summary>
		/// <param name="audioData">Output Buffer</param>
		/// <param name="gain">Gain values</param>
		/// <param name="tunning">Tuning values in cents</param>
		/// <param name="a2kRate">K-rate</param>
		/// <returns>Number of samples written</returns>
		public int Process(float[] audioData, float[] gain, float[] tunning, int a2kRate)
		{
			int sampleCount = m_buffer.Length;
			int nLoop = m_loop ? 1 : 0;
			// This is the reciprocal of the block size, not its negation.
			float neg_a2kRate = 1f / a2kRate;
			int length = 0;

			for (int i = 0; i < audioData.Length; i++)
			{
				// Without looping, output stops once the read position passes the end, and the
				// return value tells how many samples were written.
				if (!m_loop && m_TimeStamp.Sum >= sampleCount)
					break;

				int offsetTuning = i / a2kRate;
				int nextInternal = i - offsetTuning * a2kRate;
				float xTuning = nextInternal * neg_a2kRate;

				//interpolation between gain arrays
				float gn = Interpolation.Linear(m_lastGain, gain[offsetTuning], xTuning);
				float tn = Interpolation.Linear(m_lastTuning, tunning[offsetTuning], xTuning);
				// At the last sample of each block the ramp start is moved to that block's target,
				// so the next block ramps from it.
				bool notLastInterpolation = (nextInternal + 1) != a2kRate;
				m_lastGain = notLastInterpolation ? m_lastGain : gain[offsetTuning];
				m_lastTuning = notLastInterpolation ? m_lastTuning : tunning[offsetTuning];

				int x1 = (int)m_TimeStamp.Sum;
				int x2 = x1 + 1;
				float dx = m_TimeStamp.Sum - x1;

				// Wraps both read indices into the buffer; at the final sample x2 wraps to index 0
				// even when not looping.
				int wrap = (x2 / sampleCount) * sampleCount;
				x2 -= wrap;
				wrap = (x1 / sampleCount) * sampleCount;
				x1 -= wrap;

				audioData[i] = Interpolation.Linear(m_buffer[x1], m_buffer[x2], dx) * gn;
				// Cents become a rate: 1200 gives 2, so the sample plays an octave higher.
				tn = (float)Math.Pow(2, tn / 1200);
				m_TimeStamp.Add(tn);
				// nLoop is 0 when not looping, so the position is left past the end and the check
				// at the top stops playback.
				wrap = ((int)m_TimeStamp.Sum / sampleCount) * sampleCount * nLoop;
				m_TimeStamp.Minus(wrap);
				length = i + 1;
			}

			return length;
		}
	}
}
