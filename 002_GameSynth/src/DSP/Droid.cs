/*
 * Turns an input voice into a synthetic one. Process first runs the first channel through pitch
 * and envelope followers. It then rebuilds every frame from a phasor plus an LFO, fed through a
 * sine and a bandpass and scaled by the followed amplitude. Ramps smooth the followed values, and
 * three random lines vary the phasor, the LFO rate and the LFO depth. The input buffer is
 * overwritten in place. Terminate releases the followers and nulls every field, so Process cannot
 * run afterwards.
 */
using System;
using tsugiFeatureExtractionCSharp;

namespace GameSynth.DSP
{
	public class Droid
	{
		private const uint PITCH_ANALYSIS_WINSIZE = 4096;
		private const int PITCH_ANALYSIS_HOPSIZE = 2048;
		private const uint AMP_ANALYSIS_WINSIZE = 512;
		private const int AMP_ANALYSIS_HOPSIZE = 256;
		private const int MIN_RAMP_TIME = 10;
		private const int MAX_RAMP_TIME = 2000;
		private const float SENSITIVITY = 0.994f;
		private const float PHASOR_RANDOM_RANGE = 1.0f;
		private const float LFO_RANDOM_RANGE = 800.0f;
		private const float LFO_AM_RANDOM_RANGE = 0.5f;

		private ButterBandpass m_butterBandpass;
		private LineRamp m_AmpLineRamp;
		private LineRamp m_FreqLineRamp;
		private RandomLine m_PhasorRandomLine;
		private RandomLine m_LFORandomLine;
		private RandomLine m_LFOAMRandomLine;
		private SineOsc m_lfo;
		private Phasor m_phasor;
		private PitchFollower m_pitchFollower;
		private EnvelopeFollower m_envelopeFollower;

		public enum VoiceType { Male = 0, Female = 1, Any = 2, Children = 3 }

		public Droid(VoiceType voiceType, float basePitch, float variation, float smoothness, int randomSeed, float sampleRate)
		{
			int rampRange = MAX_RAMP_TIME - MIN_RAMP_TIME;
			// Smoothness 0..1 maps to 10..2000 ms, converted to samples at the global rate; e.g.
			// 0.5 gives 1005 ms, or 48240 samples at 48 kHz.
			int rampTime = (int)((smoothness * rampRange + MIN_RAMP_TIME) * 0.001 * Globals.Settings.SampleRate);

			m_lfo = new SineOsc();
			m_phasor = new Phasor(sampleRate);
			m_butterBandpass = new ButterBandpass(2, 200.0f, 18000.0f, Globals.Settings.SampleRate);
			// Ramp lengths grow with smoothness: 256 + 2560 * smoothness samples for amplitude
			// (1536 at 0.5), and 2048 + 20480 * smoothness for pitch.
			m_AmpLineRamp = new LineRamp(0.0f, AMP_ANALYSIS_HOPSIZE + (int)(AMP_ANALYSIS_HOPSIZE * smoothness * 10.0f));
			m_FreqLineRamp = new LineRamp(0.0f, PITCH_ANALYSIS_HOPSIZE + (int)(PITCH_ANALYSIS_HOPSIZE * smoothness * 10.0f));
			m_PhasorRandomLine = new RandomLine(PHASOR_RANDOM_RANGE * variation, rampTime, 1.0f, 0.5f, 4.8f, 0.2f, randomSeed);
			m_LFORandomLine = new RandomLine(LFO_RANDOM_RANGE * variation, rampTime, 0.25f, 0.50f, 1.00f, 20.0f, randomSeed);
			m_LFOAMRandomLine = new RandomLine(LFO_AM_RANDOM_RANGE * variation, rampTime, 0.24f, 0.50f, 1.00f, 0.2f, randomSeed);

			Tuple<float, float> range = GetVoiceRange(voiceType);
			// The voice type only sets the pitch range the follower searches.
			m_pitchFollower = new PitchFollower(PITCH_ANALYSIS_WINSIZE, PITCH_ANALYSIS_HOPSIZE, range.Item1, range.Item2, (uint)Globals.Settings.SampleRate, SENSITIVITY);
			m_envelopeFollower = new EnvelopeFollower(AMP_ANALYSIS_WINSIZE, AMP_ANALYSIS_HOPSIZE, 0.00001f);
		}

		public void Process(float[] audioData, int inputLength, int channel, float[] tuning, int a2kRate)
		{
			// Frame count; inputLength counts samples over all channels.
			int bufferLength = inputLength / channel;

			//get maximum pitch and amp of the buffer
			for (int i = 0; i < inputLength; i += channel)
			{
				m_envelopeFollower.Tick(audioData[i]);
				m_pitchFollower.Tick(audioData[i]);
			}

			// The ramps head toward the values found over the whole buffer, so each buffer sets
			// one new target.
			m_AmpLineRamp.SetTarget((float)m_envelopeFollower.FollowAmplitude());
			m_FreqLineRamp.SetTarget((float)m_pitchFollower.GetPitch());

			m_PhasorRandomLine.Update();
			m_LFOAMRandomLine.Update();
			m_LFORandomLine.Update();

			for (int i = 0; i < bufferLength; i += a2kRate)
			{
				// One tuning value in cents applies to each block of a2kRate frames.
				var centsToPitch = CentsToPitch(tuning[i / a2kRate]);
				for (int j = 0; j < a2kRate; j++)
				{
					float phasorRandomRamp = m_PhasorRandomLine.Tick();
					float panningLFORandomRamp = m_LFORandomLine.Tick();
					float feedbackAMLFORandomRamp = m_LFOAMRandomLine.Tick();
			
					//antiderivative version of plotinus algorithm
					float pitchSignal = m_FreqLineRamp.Tick() + centsToPitch;
					float ampSignal = m_AmpLineRamp.Tick();
					m_phasor.Frequency = phasorRandomRamp * pitchSignal;
					m_lfo.Frequency = phasorRandomRamp * panningLFORandomRamp;
					// The LFO output, scaled by the AM line, is added to the phasor phase before
					// the sine lookup.
					float phasorSignal = m_phasor.Tick() + m_lfo.Tick() * m_LFOAMRandomLine.Tick();
			
					int index = (i + j) * channel;
					// Reads this frame's original input before it is overwritten below; an input
					// of 0.5 gives a factor of 1.045.
					float feedback = (audioData[index] * 0.1f + 0.995f);
					float sineAsFilter = SineOsc.FastSin(phasorSignal * SineOsc.TWO_PI);
					float result = m_butterBandpass.Tick(sineAsFilter * feedback) * ampSignal;
					for (int k = 0; k < channel; ++k)
						audioData[index + k] = result; //replace original buffer of audio.
				}
			}
		}

		public void Terminate()
		{
			if(m_pitchFollower != null)
			{
				m_pitchFollower.Dispose();
				m_pitchFollower = null;
			}
			if(m_envelopeFollower != null)
			{
				m_envelopeFollower.Dispose();
				m_envelopeFollower = null;
			}
			m_butterBandpass = null;
			m_AmpLineRamp = null;
			m_FreqLineRamp = null;
			m_PhasorRandomLine = null;
			m_LFORandomLine = null;
			m_LFOAMRandomLine = null;
			m_lfo = null;
			m_phasor = null;
		}

		/// <summary>
		/// Minimum and maximum pitch in Hz for the follower; Any and unlisted values get 80–400.
		/// </summary>
		private Tuple<float, float> GetVoiceRange(VoiceType voiceType)
		{
			switch (voiceType)
			{
				case VoiceType.Male: return new Tuple<float, float>(100.0f, 220.0f);
				case VoiceType.Female: return new Tuple<float, float>(150.0f, 350.0f);
				case VoiceType.Children: return new Tuple<float, float>(190.0f, 370.0f);
				default: return new Tuple<float, float>(80.0f, 400.0f);
			}
		}

		/// <summary>
		/// Computes 256 * 2^(cents/1200), so 0 cents gives 256 and 1200 gives 512; the result is
		/// added to the followed pitch, not multiplied.
		/// </summary>
		private float CentsToPitch(float cents)
		{
			return (float)(256 * Math.Pow(4, cents / 2400d));
		}
	}
}
