/*
 * Synthesizes the rattle of a dropped case as up to 20 noise-excited BulletCaseImpact voices. A
 * Make* method fills m_impacts with randomized filter, mode, amplitude and onset values for one
 * cartridge type, shaped by the public Height, Elasticity, Acceleration, Pitch and Decay fields.
 * Initialize then sorts the voices by onset, works out the total length in samples and initializes
 * each voice. Tick is then called once per sample until IsDone. Every voice shares one white-noise
 * sample per tick, and their outputs are summed and scaled by Amplitude.
 */
using System;

namespace GameSynth.DSP
{
    internal class BulletCaseImpacts
	{
		public enum Cartridge
		{
			_22,
			_9MM,
			_357,
			_556,
			_762,
			shotgun
		}
		/// <summary>
		/// Six names, one for each Cartridge member in the same order, so (int)cartridge indexes
		/// the matching string.
		/// </summary>
		public static readonly string[] CartridgeName = new string[] { "5.6x15mm", "9x19mm", "9x33mm", "5.56x45mm", "7.62x51mm", "shotgun" };

		/// <summary>
		/// Fixed capacity of 20 voices. Every Make* loop stops once it is full, and only the first
		/// m_count slots are live.
		/// </summary>
		private BulletCaseImpact[] m_impacts = new BulletCaseImpact[20];
		private int m_count;
		/// <summary>
		/// Index of the first voice that may still sound. Tick moves it past finished voices at the
		/// front of the onset-sorted array.
		/// </summary>
		private int m_startIdx;
		/// <summary>
		/// Samples ticked since Initialize. It is compared with each voice's Onset and with
		/// m_durationInSamples.
		/// </summary>
		private int m_timeStamp;
		/// <summary>
		/// Onset plus rounded duration of the voice that sits in the last slot when Initialize
		/// starts, before sorting.
		/// </summary>
		private int m_durationInSamples;
		private Random m_random = new Random();

		public float Amplitude = 1;
		/// <summary>
		/// Scales the gaps after the second bounce through stretch = 2^(Acceleration * -k), where k
		/// is a small per-cartridge constant. A value of 0 leaves the gaps unchanged and positive
		/// values shorten them.
		/// </summary>
		public float Acceleration;
		/// <summary>
		/// Each Make* adds a per-cartridge multiple of Pitch, in Hz, to BandpassFc1 and the mode
		/// frequencies, e.g. 1200 * Pitch on Fc1 for 9x19mm.
		/// </summary>
		public float Pitch = 1.0f;
		/// <summary>
		/// Drop height. The first onset is sqrt(Height / 9.8) seconds after the start.
		/// </summary>
		public float Height = 1.0f;
		/// <summary>
		/// Amplitude floor. A Make* loop stops adding bounces once its running amp falls to this
		/// value or below.
		/// </summary>
		public float Decay = 0.1f;
		/// <summary>
		/// Higher values shorten the first gap and multiply amp by more on each later bounce, so
		/// more bounces stay above Decay.
		/// </summary>
		public float Elasticity = 0.5f;

		public BulletCaseImpacts()
		{

		}

		/// <summary>
		/// Must follow a Make* call and precede Tick. The total length comes from the
		/// last-generated voice, read before sorting. If m_count is 0 the length stays 0, and
		/// IsDone is true at once.
		/// </summary>
		public void Initialize()
		{
			m_startIdx = 0;
			m_timeStamp = 0;
            m_durationInSamples = 0;
			if (m_count > 0)
			{
				BulletCaseImpact impact = m_impacts[m_count - 1];
				m_durationInSamples = impact.Onset + (int)((impact.Duration * Globals.Settings.SampleRate) + 0.5f);
			}
			// Selection sort into ascending onset order. Pass i finds the largest onset in the
			// first m_count - i slots (ties keep the earliest index) and swaps it into slot
			// m_count - i - 1. Sorting is needed because each later onset is nextOnset plus an
			// offset with a fresh random exponent, so generation order need not be time order.
			// Tick's m_startIdx skipping relies on sorted onsets.
			for (int i = 0; i < m_count; i++)
			{
				// Despite its name, minId ends up holding the index of the largest onset seen in
				// this pass.
				int minId = 0;
				for (int j = 1; j < m_count - i; j++)
				{
					if (m_impacts[j].Onset > m_impacts[minId].Onset)
					{
						minId = j;
					}
				}
				BulletCaseImpact tmp = m_impacts[m_count - i - 1];
				m_impacts[m_count - i - 1] = m_impacts[minId];
				m_impacts[minId] = tmp;
			}

			for (int i = 0; i < m_count; ++i)
			{
				m_impacts[i].Initialize();
			}
		}

		/// <summary>
		/// Builds the 9x19mm voice list. The do-while runs at least once, so m_count is at least 1.
		/// It stops when amp drops to Decay or below, or when 20 voices exist. Amp2 is zeroed and
		/// Mode2 is not set here.
		/// </summary>
		public void Make9mmX19mm()
		{
			float amp = 1.240f;
			m_count = 0;

			// First contact in samples, rounded. For example, Height 1 at 48000 Hz gives sqrt(1 /
			// 9.8) = 0.3194 s, which is 15333 samples.
			int onset = (int)((MathUtils.Sqrt(Height / 9.8f) * Globals.Settings.SampleRate) + 0.5f);
			// Second onset: Linear between 0.359 and 0.587 with a random t, minus Elasticity *
			// 0.1, in seconds after the first. Every later onset is measured from this point, not
			// from the previous bounce.
			int nextOnset = onset + (int)(((Interpolation.Linear(0.359f, 0.587f, (float)m_random.NextDouble()) - Elasticity * 0.1f) * Globals.Settings.SampleRate) + 0.5f);
			// Acceleration 0 gives stretch 1. Acceleration 200 gives 2^-1 = 0.5, which halves the
			// later offsets.
			float stretch = (float)Math.Pow(2, Acceleration * -0.005f);

			do
			{
				BulletCaseImpact bulletCaseImpact = new BulletCaseImpact();
				// Each field draws its own random number, and frequencies get a random part plus a
				// Pitch-scaled shift.
				bulletCaseImpact.BandpassFc1 = Interpolation.Linear(3400, 3600, (float)m_random.NextDouble()) + 1200 * Pitch;
				bulletCaseImpact.BandpassFc2 = Interpolation.Linear(1000, 14000, (float)m_random.NextDouble());
				bulletCaseImpact.BandpassQ1 = Interpolation.Linear(3, 4.5f, (float)m_random.NextDouble());
				bulletCaseImpact.BandpassQ2 = Interpolation.Linear(0.01f, 0.55f, (float)m_random.NextDouble());
				// Amp0 and Amp1 are multiplied by the running amp, which falls as the loop goes
				// on.
				bulletCaseImpact.Amp0 = Interpolation.Linear(0.900f, 1.7000f, (float)m_random.NextDouble()) * amp;
				bulletCaseImpact.Amp1 = Interpolation.Linear(0.190f, 1.9600f, (float)m_random.NextDouble()) * amp;
				bulletCaseImpact.Amp2 = 0;
				bulletCaseImpact.Mode1 = Interpolation.Linear(8490.12f, 8700.5f, (float)m_random.NextDouble()) + 1500.0f * Pitch;
				bulletCaseImpact.Onset = onset;
				bulletCaseImpact.Duration = Interpolation.Linear(0.340f, 0.410f, (float)m_random.NextDouble());
				m_impacts[m_count++] = bulletCaseImpact;

				// First bounce only: amp drops by a random 0 to 0.15, by a fixed 0.07 and, half
				// the time, by a further 0.5. For example, 1.24 - 0.075 - 0.07 - 0.5 = 0.595. The
				// next voice starts exactly at nextOnset.
				if (m_count == 1)
				{
					amp -= (float)m_random.NextDouble() * 0.150f;
					amp -= 0.070f;
					amp -= (float)m_random.NextDouble() > 0.5f ? 0.5f : 0;
					onset = nextOnset;
				}
				else
				{
					// Later bounces multiply amp by a random factor times (0.4 + Elasticity *
					// 0.6). With Elasticity 0.5 that term is 0.7, so amp shrinks to roughly 0.60
					// to 0.68 of its value per bounce.
					amp *= (Interpolation.Linear(0.855f, 0.974f, (float)m_random.NextDouble())) * (0.4f + Elasticity * 0.6f);
					Interpolation.Linear(0.86f, 0.93f, (float)m_random.NextDouble());
					// dur is the exponent of the offset curve, not a time.
					float dur = Interpolation.Linear(0.58f, 0.66f, (float)m_random.NextDouble()) - Elasticity * 0.12f;
					// The offset from nextOnset is fs * ((m_count - 1) / (15 - Elasticity *
					// 6.3))^dur * stretch. Take Elasticity 0.5, dur 0.56 and stretch 1 at m_count
					// 2: (1 / 11.85)^0.56 is about 0.25, or about 12000 samples at 48000 Hz.
					onset = nextOnset + (int)((Globals.Settings.SampleRate) * (float)Math.Pow((m_count - 1) / (15.0f - Elasticity * 6.3f), dur) * stretch + 0.5f);
				}

			} while (amp > Decay && m_count < m_impacts.Length);
		}

		/// <summary>
		/// Same scheme as Make9mmX19mm with its own ranges. It also sets Mode2 and a nonzero Amp2,
		/// uses k 0.004 for stretch, and uses denominator 14 - Elasticity * 5.7 for later offsets.
		/// </summary>
		public void Make357Inch()
		{
			float amp = 1.400f;
			m_count = 0;

			int onset = (int)((MathUtils.Sqrt(Height / 9.8f) * Globals.Settings.SampleRate) + 0.5f);
			int nextOnset = onset + (int)(((Interpolation.Linear(0.379f, 0.577f, (float)m_random.NextDouble()) - Elasticity * 0.1f) * Globals.Settings.SampleRate) + 0.5f);
			float stretch = (float)Math.Pow(2, Acceleration * -0.004f);

			do
			{
				BulletCaseImpact bulletCaseImpact = new BulletCaseImpact();
				bulletCaseImpact.BandpassFc1 = Interpolation.Linear(5400, 6000, (float)m_random.NextDouble()) + 1200 * Pitch;
				bulletCaseImpact.BandpassFc2 = Interpolation.Linear(1000, 14000, (float)m_random.NextDouble());
				bulletCaseImpact.BandpassQ1 = Interpolation.Linear(0.4f, 0.696f, (float)m_random.NextDouble());
				bulletCaseImpact.BandpassQ2 = Interpolation.Linear(0.008f, 0.55f, (float)m_random.NextDouble());
				bulletCaseImpact.Amp0 = Interpolation.Linear(0.320f, 1.5900f, (float)m_random.NextDouble()) * amp;
				bulletCaseImpact.Amp1 = Interpolation.Linear(0.0004f, 0.1400f, (float)m_random.NextDouble()) * amp;
				bulletCaseImpact.Amp2 = Interpolation.Linear(0.0021f, 0.1198f, (float)m_random.NextDouble()) * amp;
				bulletCaseImpact.Mode1 = Interpolation.Linear(5000.12f, 5200.5f, (float)m_random.NextDouble()) + 1000.0f * Pitch;
				bulletCaseImpact.Mode2 = Interpolation.Linear(2000.12f, 2300.5f, (float)m_random.NextDouble()) + 700.0f * Pitch;
				bulletCaseImpact.Onset = onset;
				bulletCaseImpact.Duration = Interpolation.Linear(0.293f, 0.462f, (float)m_random.NextDouble());
				m_impacts[m_count++] = bulletCaseImpact;

				if (m_count == 1)
				{
					amp -= (float)m_random.NextDouble() * 0.130f;
					amp -= 0.090f;
					amp -= (float)m_random.NextDouble() > 0.5f ? 0.5f : 0;
					onset = nextOnset;
				}
				else
				{
					amp *= (Interpolation.Linear(0.805f, 0.9104f, (float)m_random.NextDouble())) * (0.45f + Elasticity * 0.55f);
					Interpolation.Linear(0.87f, 0.962f, (float)m_random.NextDouble());
					float dur = Interpolation.Linear(0.58f, 0.66f, (float)m_random.NextDouble()) - Elasticity * 0.13f;
					onset = nextOnset + (int)((Globals.Settings.SampleRate) * (float)Math.Pow((m_count - 1) / (14f - Elasticity * 5.7f), dur) * stretch + 0.5f);
				}

			} while (amp > Decay && m_count < m_impacts.Length);
		}

		/// <summary>
		/// Same scheme with its own ranges, setting only Mode1 of the modes. Its elasticity term
		/// (0.65 + Elasticity * 0.35) stays above the 9x19mm one for any Elasticity below 1.
		/// </summary>
		public void Make22inch()
		{
			float amp = 1.41f;
			m_count = 0;

			int onset = (int)((MathUtils.Sqrt(Height / 9.8f) * Globals.Settings.SampleRate) + 0.5f);
			int nextOnset = onset + (int)(((Interpolation.Linear(0.329f, 0.509f, (float)m_random.NextDouble()) - Elasticity * 0.11f) * Globals.Settings.SampleRate) + 0.5f);
			float stretch = (float)Math.Pow(2, Acceleration * -0.0047f);

			do
			{
				BulletCaseImpact bulletCaseImpact = new BulletCaseImpact();
                bulletCaseImpact.BandpassFc1 = Interpolation.Linear(4200, 4910, (float)m_random.NextDouble()) + 700 * Pitch;
				bulletCaseImpact.BandpassFc2 = Interpolation.Linear(1000, 14000, (float)m_random.NextDouble());
				bulletCaseImpact.BandpassQ1 = Interpolation.Linear(2.4f, 10.696f, (float)m_random.NextDouble());
				bulletCaseImpact.BandpassQ2 = Interpolation.Linear(0.0308f, 0.1095f, (float)m_random.NextDouble());
				bulletCaseImpact.Amp0 = Interpolation.Linear(0.320f, 2.1929f, (float)m_random.NextDouble()) * amp;
				bulletCaseImpact.Amp1 = Interpolation.Linear(0.2140f, 1.5400f, (float)m_random.NextDouble()) * amp;
				bulletCaseImpact.Mode1 = Interpolation.Linear(9800.12f, 10900.5f, (float)m_random.NextDouble()) + 1000.0f * Pitch;
				bulletCaseImpact.Onset = onset;
				bulletCaseImpact.Duration = Interpolation.Linear(0.213f, 0.362f, (float)m_random.NextDouble());
				m_impacts[m_count++] = bulletCaseImpact;

				if (m_count == 1)
				{
					amp -= (float)m_random.NextDouble() * 0.130f;
					amp -= 0.080f;
					amp -= (float)m_random.NextDouble() > 0.5f ? 0.5f : 0;
					onset = nextOnset;
				}
				else
				{
					amp *= (Interpolation.Linear(0.855f, 0.9604f, (float)m_random.NextDouble())) * (0.65f + Elasticity * 0.35f);
					Interpolation.Linear(0.89f, 0.982f, (float)m_random.NextDouble());
					float dur = Interpolation.Linear(0.78f, 0.86f, (float)m_random.NextDouble()) - Elasticity * 0.17f;
					onset = nextOnset + (int)((Globals.Settings.SampleRate) * (float)Math.Pow((m_count - 1) / (11 - Elasticity * 4.7f), dur) * stretch + 0.5f);
				}

			} while (amp > Decay && m_count < m_impacts.Length);
		}

		/// <summary>
		/// Same scheme, starting from a higher amp of 2.67, setting both modes and Amp2, and using
		/// denominator 7 - Elasticity * 2.7 for later offsets.
		/// </summary>
		public void MakeNATO556()
		{
			float amp = 2.67f;
			m_count = 0;

			int onset = (int)((MathUtils.Sqrt(Height / 9.8f) * Globals.Settings.SampleRate) + 0.5f);
			int nextOnset = onset + (int)(((Interpolation.Linear(0.379f, 0.589f, (float)m_random.NextDouble()) - Elasticity * 0.03f) * Globals.Settings.SampleRate) + 0.5f);
			float stretch = (float)Math.Pow(2, Acceleration * -0.0047f);

			do
			{
				BulletCaseImpact bulletCaseImpact = new BulletCaseImpact();
				bulletCaseImpact.BandpassFc1 = Interpolation.Linear(4700, 5210, (float)m_random.NextDouble()) + 500 * Pitch;
				bulletCaseImpact.BandpassFc2 = Interpolation.Linear(1000, 14000, (float)m_random.NextDouble());
				bulletCaseImpact.BandpassQ1 = Interpolation.Linear(1.5650f, 2.415600f, (float)m_random.NextDouble());
				bulletCaseImpact.BandpassQ2 = Interpolation.Linear(0.0908f, 0.3295f, (float)m_random.NextDouble());
				bulletCaseImpact.Amp0 = Interpolation.Linear(0.710f, 1.5490f, (float)m_random.NextDouble()) * amp;
				bulletCaseImpact.Amp1 = Interpolation.Linear(0.05944f, 0.00668f, (float)m_random.NextDouble()) * amp;
				bulletCaseImpact.Amp2 = Interpolation.Linear(0.0408f, 0.1931f, (float)m_random.NextDouble()) * amp;
				bulletCaseImpact.Mode1 = Interpolation.Linear(1280.0f, 1360.5f, (float)m_random.NextDouble()) + 400.0f * Pitch;
				bulletCaseImpact.Mode2 = Interpolation.Linear(10386.0f, 10730f, (float)m_random.NextDouble()) + 500.0f * Pitch;
				bulletCaseImpact.Onset = onset;
				bulletCaseImpact.Duration = Interpolation.Linear(0.190f, 0.382f, (float)m_random.NextDouble());
				m_impacts[m_count++] = bulletCaseImpact;

				if (m_count == 1)
				{
					amp -= (float)m_random.NextDouble() * 0.130f;
					amp -= 0.080f;
					amp -= (float)m_random.NextDouble() > 0.5f ? 0.5f : 0;
					onset = nextOnset;
				}
				else
				{
					amp *= (Interpolation.Linear(0.855f, 0.9604f, (float)m_random.NextDouble())) * (0.35f + Elasticity * 0.65f);
					Interpolation.Linear(0.89f, 0.982f, (float)m_random.NextDouble());
					float dur = Interpolation.Linear(0.78f, 0.86f, (float)m_random.NextDouble()) - Elasticity * 0.20f;
					onset = nextOnset + (int)((Globals.Settings.SampleRate) * (float)Math.Pow((m_count - 1) / (7 - Elasticity * 2.7f), dur) * stretch + 0.5f);
				}

			} while (amp > Decay && m_count < m_impacts.Length);
		}

		/// <summary>
		/// Same scheme as MakeNATO556 with its own ranges, denominator 9 - Elasticity * 2.7 and
		/// stretch k 0.0039.
		/// </summary>
		public void MakeNATO762()
		{
			float amp = 1.71f;
			m_count = 0;

			int onset = (int)((MathUtils.Sqrt(Height / 9.8f) * Globals.Settings.SampleRate) + 0.5f);
			int nextOnset = onset + (int)(((Interpolation.Linear(0.379f, 0.589f, (float)m_random.NextDouble()) - Elasticity * 0.03f) * Globals.Settings.SampleRate) + 0.5f);
			float stretch = (float)Math.Pow(2, Acceleration * -0.0039f);

			do
			{
				BulletCaseImpact bulletCaseImpact = new BulletCaseImpact();
				bulletCaseImpact.BandpassFc1 = Interpolation.Linear(4800, 5510, (float)m_random.NextDouble()) + 700 * Pitch;
				bulletCaseImpact.BandpassFc2 = Interpolation.Linear(1000, 14000, (float)m_random.NextDouble());
				bulletCaseImpact.BandpassQ1 = Interpolation.Linear(3.5650f, 5.415600f, (float)m_random.NextDouble());
				bulletCaseImpact.BandpassQ2 = Interpolation.Linear(0.0908f, 0.3295f, (float)m_random.NextDouble());
				bulletCaseImpact.Amp0 = Interpolation.Linear(1.010f, 1.7549f, (float)m_random.NextDouble()) * amp;
				bulletCaseImpact.Amp1 = Interpolation.Linear(0.04208f, 0.02631f, (float)m_random.NextDouble()) * amp;
				bulletCaseImpact.Amp2 = Interpolation.Linear(0.5244f, 0.43668f, (float)m_random.NextDouble()) * amp;
				bulletCaseImpact.Mode1 = Interpolation.Linear(1080.0f, 1160.5f, (float)m_random.NextDouble()) + 400.0f * Pitch;
				bulletCaseImpact.Mode2 = Interpolation.Linear(9086.0f, 9430f, (float)m_random.NextDouble()) + 700.0f * Pitch;
				bulletCaseImpact.Onset = onset;
				bulletCaseImpact.Duration = Interpolation.Linear(0.230f, 0.392f, (float)m_random.NextDouble());
				m_impacts[m_count++] = bulletCaseImpact;

				if (m_count == 1)
				{
					amp -= (float)m_random.NextDouble() * 0.130f;
					amp -= 0.080f;
					amp -= (float)m_random.NextDouble() > 0.5f ? 0.5f : 0;
					onset = nextOnset;
				}
				else
				{
					amp *= (Interpolation.Linear(0.855f, 0.9604f, (float)m_random.NextDouble())) * (0.25f + Elasticity * 0.75f);
					Interpolation.Linear(0.89f, 0.982f, (float)m_random.NextDouble());
					float dur = Interpolation.Linear(0.78f, 0.86f, (float)m_random.NextDouble()) - Elasticity * 0.20f;
					onset = nextOnset + (int)((Globals.Settings.SampleRate) * (float)Math.Pow((m_count - 1) / (9 - Elasticity * 2.7f), dur) * stretch + 0.5f);
				}

			} while (amp > Decay && m_count < m_impacts.Length);
		}

		/// <summary>
		/// Same scheme. This is the only variant here that also sets Mode1Q and Mode2Q.
		/// </summary>
		public void MakeShotgun()
		{
			float amp = 1.48f;
			m_count = 0;

			int onset = (int)((MathUtils.Sqrt(Height / 9.8f) * Globals.Settings.SampleRate) + 0.5f);
			int nextOnset = onset + (int)(((Interpolation.Linear(0.379f, 0.589f, (float)m_random.NextDouble()) - Elasticity * 0.03f) * Globals.Settings.SampleRate) + 0.5f);
			float stretch = (float)Math.Pow(2, Acceleration * -0.0039f);

			do
			{
				BulletCaseImpact bulletCaseImpact = new BulletCaseImpact();
				bulletCaseImpact.BandpassFc1 = Interpolation.Linear(2000f, 5510, (float)m_random.NextDouble()) + 500 * Pitch;
				bulletCaseImpact.BandpassFc2 = Interpolation.Linear(1000, 14000, (float)m_random.NextDouble());
				bulletCaseImpact.BandpassQ1 = Interpolation.Linear(2.7050f, 6.1156f, (float)m_random.NextDouble());
				bulletCaseImpact.BandpassQ2 = Interpolation.Linear(1.3080f, 3.95f, (float)m_random.NextDouble());
				bulletCaseImpact.Amp0 = Interpolation.Linear(0.810f, 1.4549f, (float)m_random.NextDouble()) * amp;
				bulletCaseImpact.Amp1 = Interpolation.Linear(1.4040f, 3.5647f, (float)m_random.NextDouble()) * amp;
				bulletCaseImpact.Amp2 = Interpolation.Linear(2.2040f, 2.9470f, (float)m_random.NextDouble()) * amp;
				bulletCaseImpact.Mode1 = Interpolation.Linear(796f, 850f, (float)m_random.NextDouble()) + 320.0f * Pitch;
				bulletCaseImpact.Mode1Q = Interpolation.Linear(14.510f, 15.50f, (float)m_random.NextDouble());
				bulletCaseImpact.Mode2 = Interpolation.Linear(3353.0f, 3610.5f, (float)m_random.NextDouble()) + 420.0f * Pitch;
				bulletCaseImpact.Mode2Q = Interpolation.Linear(13.510f, 14.549f, (float)m_random.NextDouble());
				bulletCaseImpact.Onset = onset;
				bulletCaseImpact.Duration = Interpolation.Linear(0.120f, 0.087f, (float)m_random.NextDouble());
				m_impacts[m_count++] = bulletCaseImpact;

				if (m_count == 1)
				{
					amp -= (float)m_random.NextDouble() * 0.130f;
					amp -= 0.080f;
					amp -= (float)m_random.NextDouble() > 0.5f ? 0.5f : 0;
					onset = nextOnset;
				}
				else
				{
					amp *= (Interpolation.Linear(0.855f, 0.9604f, (float)m_random.NextDouble())) * (0.45f + Elasticity * 0.55f);
					Interpolation.Linear(0.89f, 0.982f, (float)m_random.NextDouble());
					float dur = Interpolation.Linear(0.78f, 0.86f, (float)m_random.NextDouble()) - Elasticity * 0.35f;
					onset = nextOnset + (int)((Globals.Settings.SampleRate) * (float)Math.Pow((m_count - 1) / (9.9f - Elasticity * 3.7f), dur) * stretch + 0.5f);
				}

			} while (amp > Decay && m_count < m_impacts.Length);
		}

		/// <summary>
		/// True only when the tick count equals the length exactly. Tick keeps incrementing, so one
		/// Tick past that point makes this false again.
		/// </summary>
		public bool IsDone()
		{
			return m_timeStamp == m_durationInSamples;
		}

		public float Tick()
		{
            // Incremented first, so a voice with Onset 15333 first sounds on the tick where
            // m_timeStamp reaches 15334, because the test is strict.
            ++m_timeStamp;

			// One white-noise value in [-1, 1), shared as the excitation of every active voice
			// this tick.
			float sample = ((float)m_random.NextDouble() * 2.0f) - 1.0f;
			float amp = 0;
			// Scanning starts after the finished impacts at the front, so finished voices are skipped
			// on later ticks while earlier ones still sounding keep playing.
			for (int i = m_startIdx; i < m_count; i++)
            {
				if (m_timeStamp > m_impacts[i].Onset)
                {
					amp += m_impacts[i].Tick(sample);
                }
				// Only the voice at m_startIdx can move it. Since i then equals the new m_startIdx
				// on the next pass, a run of finished voices at the front is skipped in a single
				// tick.
				if (m_impacts[i].IsDone && i == m_startIdx)
                {
                    m_startIdx = i + 1;
                }
            }
			return (amp * Amplitude);
		}
	}
}
