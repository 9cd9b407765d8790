using System;
using GameSynth.DSP;
using Xunit;

namespace Program.Tests
{
	public class DspTests
	{
		[Fact]
		public void BiquadLowpassKeepsLowAndCutsHighFrequencies()
		{
			// A low-pass at a tenth of the sample rate: a constant passes, the Nyquist tone does not.
			var dc = new float[512];
			var nyquist = new float[512];
			for (int i = 0; i < 512; i++) { dc[i] = 1f; nyquist[i] = (i % 2 == 0) ? 1f : -1f; }
			new Biquad(Biquad.Type.Lowpass, 0.1, 0.707, 0).Process(dc);
			new Biquad(Biquad.Type.Lowpass, 0.1, 0.707, 0).Process(nyquist);
			Assert.InRange(dc[511], 0.99f, 1.01f);
			Assert.InRange(Math.Abs(nyquist[511]), 0f, 0.01f);
		}
	}
}
