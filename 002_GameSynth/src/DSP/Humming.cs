/*
 * Wraps an ODESynth with fixed filter and physical settings, maps the pitch, volume and intensity
 * setters onto its parameters, and soft-limits its output.
 */
using GameSynth.Data;

namespace GameSynth.DSP
{
	public class Humming
	{
		ODESynth m_Synth;

		public float NormalizedPitch
		{
			set{
				m_Synth.Mass = 8000.0f / (1.0f + value * 4.0f);
			}
		}

		public float Pitch
		{
			set
			{
				// Maps the display value onto the narrow frequency scale over 100–250; mass is
				// then 8000 at inner value 0 and 1600 at 1.
				float innerValue = AudioUtils.DisplayValueToInnerValue(value, NumberParameter.Scale.FrequencyNarrow, 100.0f, 250.0f);
				m_Synth.Mass = 8000.0f / (1.0f + innerValue * 4.0f);
			}
		}

		public float Volume
		{
			get { return (float)m_Synth.Volume; }
			set { m_Synth.Volume = value; }
		}

		public float Intensity
		{
			set
			{
				// Intensity 1 gives LFO amplitude 0.5 and cuts of 200 and 15000 Hz; intensity 0
				// gives 1.0, 1100 and 16000.
				float noInt = 1.0f - value;		
				m_Synth.LFOAmplitude = 0.5f * noInt + 0.5f;
				m_Synth.PostLowCut = 200.0f + noInt * 900.0f;
				m_Synth.PostHighCut = 15000.0f + noInt * 1000.0f;
			}
		}

		// Sets up a new ODESynth with some initial values.
		public Humming(float pitch, float volume, float shriekiness)
		{
			m_Synth = new ODESynth();
			
			m_Synth.PreLowCut = 400;
			m_Synth.PreHighCut = 1000;
			m_Synth.PostLowCut = 100;
			m_Synth.LFOFrequency = 1000;
			m_Synth.Stiffness = 2.3f;
			m_Synth.Pressure = 0.0775f;
			
			// Setting Intensity here replaces the PostLowCut of 100 set above.
			Intensity = shriekiness;
			Pitch = pitch;
			Volume = volume;
		}

		public float Tick()
		{
			float output = m_Synth.Tick();
			// Compresses the level as output / (0.25 + |output|), keeping the sign of the output.
			output /= 0.25f + System.Math.Abs(output);
			return output;
		}
	}
}
