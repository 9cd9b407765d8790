/*
 * Synthesizes one bubble as a decaying sine whose frequency rises linearly with elapsed time from
 * a base set by the radius. Each Tick call yields one sample and multiplies the envelope by a
 * fixed factor. Once the envelope drops below kEpsilon, Done is set and later calls return zero.
 */
using System;

namespace GameSynth.DSP
{
	public class Bubble
	{
		public bool Done { get { return bDone;  } set { bDone = value; } }
		
		public Bubble(float amp, float damp, float radius, float rise)
		{
			r = radius;
			f0 = 3.0f / r;
			d = 0.13f / r + 7.2E-3f * (float) Math.Pow(r, -1.5);
			
			a = amp;
			rising = 2.0f * rise;
			
			ticks = 0;
			bDone = false;
			
			damping = damp;
			// This is the per-sample envelope multiplier, so the envelope follows exp(-d·t) in
			// seconds.
			dampingScale = (float) Math.Exp(-d / Globals.Settings.SampleRate);
		}
		
		public float Tick()
		{
			if (!bDone)
			{
				float theTime = (float) ticks / Globals.Settings.SampleRate;
				float theFreq = f0 * (1 + rising * theTime);
				float sound = (0.01f * (float) Math.Sin(Globals.Settings.AngularFreqScaler * theFreq * ticks)) * damping;
				ticks++;
				
				if (damping < kEpsilon)
					bDone = true;
				
				damping *= dampingScale;
				
				return a * (sound * 40.0f);
			}
			
			return 0.0f;
		}
		
		public static int GetDuration(float radius, float damping)
		{
			float r = radius;
			float ds = (float) Math.Exp(-(0.13f / r + 7.2E-3f * (float) Math.Pow(r, -1.5)) / Globals.Settings.SampleRate);
			// This counts the samples n for which damping·ds^n reaches kEpsilon, using the same
			// decay rate that the constructor derives.
			return (int) (float) (Math.Log(kEpsilon / damping) / Math.Log(ds));
		}

		private float r, f0, d, a, rising;
		private uint ticks;
		private bool bDone;
		private float damping, dampingScale;
		
		private const float kEpsilon = 0.00001f;
	}
}
