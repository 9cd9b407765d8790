/*
 * Plays a single tone whose frequency sweeps from a start to an end value while its level follows
 * a preset envelope, over a set number of seconds. Initialize builds both envelopes and the sine
 * oscillator and rewinds the sample count. It must run before Tick, which returns silence once the
 * duration is reached.
 */
using GameSynth.Data;

namespace GameSynth.DSP
{
	public class DropTone
	{
		public enum EnvelopeType { Linear, SoftExponential, HardExponential, HalfSine, ModulatedSine }
		float m_startFreq = 200f;
		float m_endFreq = 10f;
		float m_duration = 1f;
		float m_level;
		EnvelopeType m_ampEnvType = EnvelopeType.ModulatedSine;
		EnvelopeType m_pitchEnvType;
		WaveTableOsc m_osc;
		EnvelopeModel m_ampEnvelope;
		EnvelopeModel m_pitchEnvelope;
		uint m_durationInSamples;
		uint m_index;

		public DropTone(float startFreq, float endFreq, float duration, EnvelopeType ampEnvType, EnvelopeType pitchEnvType, float level)
		{
			m_startFreq = startFreq;
			m_endFreq = endFreq;
			m_level = level;
			m_ampEnvType = ampEnvType;
			m_pitchEnvType = pitchEnvType;
			m_duration = duration;
			m_durationInSamples = (uint)(m_duration * Globals.Settings.SampleRate);
		}

		public void Initialize()
		{
			InitializeEnvelope(ref m_ampEnvelope, m_ampEnvType);
			InitializeEnvelope(ref m_pitchEnvelope, m_pitchEnvType);
			m_osc = WaveUtils.sineOsc();
			m_index = 0;
		}

		/// <summary>
		/// Creates a fresh, non-looping, multi-segment envelope from the preset for the type, with
		/// its duration given in milliseconds.
		/// </summary>
		private void InitializeEnvelope(ref EnvelopeModel env, EnvelopeType envType)
		{
			env = new EnvelopeModel();
			switch (envType)
			{
				case EnvelopeType.Linear: env.Points = EnvelopeUtils.Presets.FadeOut(); break;
				case EnvelopeType.SoftExponential: env.Points = EnvelopeUtils.Presets.SoftExponentialRelease(); break;
				case EnvelopeType.HardExponential: env.Points = EnvelopeUtils.Presets.HardExponentialRelease(); break;
				case EnvelopeType.HalfSine: env.Points = EnvelopeUtils.Presets.HalfSineRelease(); break;
				case EnvelopeType.ModulatedSine: env.Points = EnvelopeUtils.Presets.ModulatedSine(); break;
			}

			env.Mode = EnvelopeModel.EnvelopeMode.MultiSegment;
			env.Duration = m_duration * 1000f;
			env.Looping = false;
			env.Initialize(env.Points, env.Duration);
		}

		public float Tick()
		{
			if (m_index >= m_durationInSamples) return 0f;
			// A pitch envelope value of 0 gives the start frequency and 1 gives the end; at 0.5, a
			// 200-to-10 Hz sweep gives 105 Hz.
			float frequency = m_startFreq + m_pitchEnvelope.Tick() * (m_endFreq - m_startFreq);
			// The oscillator takes frequency as a fraction of the sample rate.
			m_osc.SetFrequency(frequency / Globals.Settings.SampleRate);
			float outp = m_ampEnvelope.Tick() * m_osc.GetOutput();
			m_osc.UpdatePhase();
			m_index++;
			return outp * m_level;
		}
	}
}
