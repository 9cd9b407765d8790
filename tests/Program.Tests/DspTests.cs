using System;
using System.Linq;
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

		/// <summary>
		/// Peak of the last half second of a 1 kHz sine run through the filter at 48 kHz.
		/// </summary>
		private static float PeakAt1kHz(Func<float, float> tick)
		{
			float peak = 0f;
			for (int i = 0; i < 48000; i++)
			{
				float y = tick((float)Math.Sin(2 * Math.PI * 1000 * i / 48000.0));
				if (i >= 24000) peak = Math.Max(peak, Math.Abs(y));
			}
			return peak;
		}

		[Fact]
		public void ButterworthHighpassAndBandpassCutLikeTheLowpassAtTheirLowCutoff()
		{
			// Each second-order section passes 1/sqrt(2) of a sine at its cutoff, as the low-pass does.
			foreach (uint order in new uint[] { 2, 4 })
			{
				float expected = (float)Math.Pow(0.5, order / 4.0);
				Assert.InRange(PeakAt1kHz(new ButterLowpass(order, 1000f, 48000f).Tick), expected - 0.01f, expected + 0.01f);
				Assert.InRange(PeakAt1kHz(new ButterHighpass(order, 1000f, 48000f).Tick), expected - 0.01f, expected + 0.01f);
				Assert.InRange(PeakAt1kHz(new ButterBandpass(order, 1000f, 20000f, 48000f).Tick), expected - 0.01f, expected + 0.01f);
			}
		}

		[Fact]
		public void ConvolutionGivesTheSameOutputWithItsInputsSwapped()
		{
			// Convolution commutes; a tone near Nyquist against a click train reaches the top bins.
			var ab = new Convolution(256);
			var ba = new Convolution(256);
			for (int i = 0; i < 2048; i++)
			{
				float a = (float)Math.Sin(2.9 * i) + (float)Math.Sin(0.3 * i);
				float b = (i % 37 == 0) ? 1f : 0f;
				Assert.Equal(ab.Tick(a, b), ba.Tick(b, a), 3);
			}
		}

		[Fact]
		public void ModalAnalysisFindsTheDecayOfAModeThatStartsAfterSilence()
		{
			// Half a second of silence, then a 1171.875 Hz sine (bin 100 of the 4096-point window)
			// that decays by e^-4 per second.
			int rate = 48000, silence = rate / 2;
			var data = new float[silence + 3 * rate];
			for (int i = silence; i < data.Length; i++)
			{
				double t = (i - silence) / (double)rate;
				data[i] = (float)(Math.Exp(-4 * t) * Math.Sin(2 * Math.PI * 1171.875 * t));
			}
			Signal residual = null;
			var modes = new ModalAnalysis().GetModes(new GameSynth.WaveFile(data, (uint)rate, 1), ref residual, false);
			Mode mode = modes.OrderBy(m => Math.Abs(m.Frequency - 1171.875f)).First();
			Assert.Equal(1171.875f, mode.Frequency, 1);
			Assert.InRange(mode.Damping, 3.6f, 4.4f);
		}

		/// <summary>
		/// Spread in dB of the mean levels of 1024-sample frames of the noise synthesized after
		/// analyzing white noise whose level swings by depth dB at 3 Hz.
		/// </summary>
		private static double SynthesizedLevelSpreadDb(double depth)
		{
			var rnd = new Random(1);
			var data = new float[65536];
			for (int i = 0; i < data.Length; i++)
				data[i] = (float)((rnd.NextDouble() * 2 - 1) * Math.Pow(10, depth * Math.Sin(2 * Math.PI * 3 * i / 44100) / 20));
			var analyzer = new MultiBandsAnalyzer { WinSize = 1024, NumberOfBands = 2, MinFrequency = 500, MaxFrequency = 4000, NumberOfSubbands = 2, SubbandMinFrequency = 200, SubbandMaxFrequency = 1000, Order = 2 };
			analyzer.Analyze(new GameSynth.WaveFile(data, 44100, 1));
			float[] output = analyzer.Process(1.5f, 44100);
			double[] levels = Enumerable.Range(0, output.Length / 1024).Select(f => Enumerable.Range(f * 1024, 1024).Average(i => 20 * Math.Log10(Math.Abs(output[i]) + 1e-30))).ToArray();
			double mean = levels.Average();
			return Math.Sqrt(levels.Average(l => (l - mean) * (l - mean)));
		}

		[Fact]
		public void MultiBandsSynthesisLevelSwingGrowsInProportionToTheAnalyzedOne()
		{
			// The synthesized dB levels are scaled by the learned standard deviation, so four times
			// the input's swing gives about four times the output's, not sixteen.
			Assert.InRange(SynthesizedLevelSpreadDb(40) / SynthesizedLevelSpreadDb(10), 1.0, 6.0);
		}
	}
}
