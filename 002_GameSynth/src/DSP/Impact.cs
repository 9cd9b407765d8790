/*
 * Synthesizes one impact as the sum of two decaying sine modes, two decaying noise modes shaped by
 * lowpass and lowshelf filters, and a filtered friction noise heard only during the attack. The
 * public fields must be set before Initialize, which converts the times to samples and builds the
 * decay objects. Tick then yields one sample per call and sets IsDone once the full duration has
 * passed. Filter settings are recomputed from the fields on every tick.
 */
using System;

namespace GameSynth.DSP
{
	class Impact
	{	
		public float AttackDuration;
		public float DecayDuration;

		public float Amp1;
		public float Frequency1;
		public float Damp1;
		private ExpDecay m_expDecay1;

		public float Amp2;
		public float Frequency2;
		public float Damp2;
		private ExpDecay m_expDecay2;

		public float Amp3;
		public float Frequency3;
		public float Damp3;
		private ExpDecay m_expDecay3;

		public float Amp4;
		public float Frequency4;
		public float Damp4;
		private ExpDecay m_expDecay4;

		public float FrictionAmp;
		public float FrictionFreq;
		public float FrictionDamp;
		
		readonly float[] FrictionEnvelopeData = {0.0f, 0.0f, 0.2993549f, 0.0291971f, 0.607742f, 0.1046229f, 0.8077419f, 0.2238443f, 0.9277419f, 0.5815085f, 0.9999999f, 1, 1, 0};
		private Random m_random;
		private LinearEnvelope m_frictionEnvelope;
		private int m_durationInSamples, m_attackInSamples, m_decayInSamples;
		private int m_timeStamp;
		private float m_duration;
		private float m_mode1Phi, m_mode2Phi;		
		private float m_fs;
		private Biquad m_lowshelf3Filter = new Biquad(Biquad.Type.Lowshelf, 0.1f, 4.20f, 0);
		private Biquad m_lowpass3Filter = new Biquad(Biquad.Type.Lowpass, 0.1f, 4.20f, 0);
		private Biquad m_lowshelf4Filter = new Biquad(Biquad.Type.Lowshelf, 0.1f, 4.20f, 0);
		private Biquad m_lowpass4Filter = new Biquad(Biquad.Type.Lowpass, 0.1f, 4.20f, 0);
		private Biquad m_frictionLowpassFilter = new Biquad(Biquad.Type.Lowpass, 0.1f, 2, 0);
		private Biquad m_frictionBandpassFilter = new Biquad(Biquad.Type.Bandpass, 0.1f, 2, 0);
		public float Amplitude = 1;
		public bool IsDone = true;

		public Impact()
		{
			m_frictionEnvelope = new LinearEnvelope(FrictionEnvelopeData);
		}
		
		public void Initialize()
		{
			m_fs = Globals.Settings.SampleRate;						
			m_random = new Random();
			IsDone = false;
			m_mode1Phi = 0;
			m_mode2Phi = 0;
			m_timeStamp = 0;
			m_duration = AttackDuration + DecayDuration;
			// A 10 ms ramp is taken off the attack, which is clamped at zero. At 48 kHz, an attack
			// of 0.05 s and a decay of 0.5 s give ramp 480, attack 1920, duration 26400, decay
			// 24480, and 9302 for modes 3 and 4.
			int ramp = (int)(0.010f * m_fs + 0.5f);
			
			m_attackInSamples = (int)(AttackDuration * m_fs + 0.5f) - ramp;

			if (m_attackInSamples < 0)
				m_attackInSamples = 0;
			
			m_durationInSamples = (int)(m_duration * m_fs + 0.5f);
			m_decayInSamples = m_durationInSamples - m_attackInSamples;
			
			m_expDecay1 = new ExpDecay(m_decayInSamples, m_attackInSamples);
			m_expDecay2 = new ExpDecay(m_decayInSamples, m_attackInSamples);
			m_expDecay3 = new ExpDecay((int)(m_decayInSamples * 0.38f + 0.5f), m_attackInSamples);
			m_expDecay4 = new ExpDecay((int)(m_decayInSamples * 0.38f + 0.5f), m_attackInSamples);
			m_frictionEnvelope.Initialize(m_fs, AttackDuration);
		}

		public float Tick()
		{
			// One uniform value in [-1, 1) per tick feeds both the friction path and modes 3 and
			// 4.
			float randValue = (float)m_random.NextDouble() * 2 - 1;
			float frictionEnv = 0;


			if (m_timeStamp < m_attackInSamples)
			{
				frictionEnv = m_frictionEnvelope.Tick();
				// The lowpass cutoff follows the friction envelope mapped onto a 0–20000 Hz wide
				// scale, expressed as a fraction of the sample rate.
				m_frictionLowpassFilter.Update((AudioUtils.InnerValueToDisplayValue(frictionEnv, Data.NumberParameter.Scale.FrequencyWide, 0, 20000) / m_fs), 0.707f);
				m_frictionBandpassFilter.Update(FrictionFreq / m_fs, Interpolation.Linear(1.34f, 3.34f, FrictionDamp));
				frictionEnv = FrictionAmp * m_frictionBandpassFilter.Process(m_frictionLowpassFilter.Process(randValue * frictionEnv));
			}

			// The cutoff sits 1700 Hz above Frequency3 at Damp3 0 and 900 Hz above it at Damp3 1.
			m_lowpass3Filter.Update(((Interpolation.Linear(1700, 900, Damp3) + Frequency3) / m_fs), 0.68f);
			m_lowshelf3Filter.Update(Frequency3 * 0.25f / m_fs, 4.40f, -25.0f);

			m_lowpass4Filter.Update((Interpolation.Linear(1700, 900, Damp4) + Frequency4) / m_fs, 0.68f);
			m_lowshelf4Filter.Update((Frequency4 * 0.25f / m_fs), 4.40f, Interpolation.Linear(-24, -29, Damp4));
			float mode1 = Amp1 * (float)Math.Sin(m_mode1Phi * MathUtils.PI2) * (float)Math.Pow(m_expDecay1.Tick(), 1.0f + Damp1);
			float mode2 = Amp2 * (float)Math.Sin(m_mode2Phi * MathUtils.PI2) * (float)Math.Pow(m_expDecay2.Tick(), 1.0f + Damp2);
			// The gain factor 2 + 2 * damp runs from 2 to 4.
			float highmode3 = Amp3 * m_lowshelf3Filter.Process(m_lowpass3Filter.Process(m_expDecay3.Tick() * randValue)) * (2 + Damp3 * 2); 
			float highmode4 = Amp4 * m_lowshelf4Filter.Process(m_lowpass4Filter.Process(m_expDecay4.Tick() * randValue)) * (2 + Damp4 * 2); 

			m_mode1Phi += Frequency1 / m_fs;
			m_mode2Phi += Frequency2 / m_fs;

			// Keeps each phase in [0, 1) by dropping its integer part.
			if (m_mode1Phi >= 1) m_mode1Phi -= (int)m_mode1Phi;
			if (m_mode2Phi >= 1) m_mode2Phi -= (int)m_mode2Phi;

			m_timeStamp++;
			// IsDone turns true only after m_durationInSamples + 1 ticks; Tick keeps producing
			// output if called again.
			IsDone = m_timeStamp > m_durationInSamples;

			return (mode1 + mode2 + highmode3 + highmode4 + frictionEnv) * Amplitude;
		}
	}
}
