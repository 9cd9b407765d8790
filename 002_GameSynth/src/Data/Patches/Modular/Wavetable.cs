/*
 * Plays samples from a wave file as a table read at a fractional position that advances by a speed
 * each sample, with linear interpolation between neighbouring samples. Initialize loads the file
 * named by the Sample parameter, reads the looping flag and randomizes amplitude, speed, start
 * position and duration. Process handles the trigger like the other generators, lets the
 * amplitude, speed and position inputs override the stored values, reads and advances the
 * position, then wraps it when looping or clamps it otherwise. If the file cannot be read the
 * module still runs its duration and stopped logic but outputs silence.
 */
using System;
using System.Drawing;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioGenerator)]
    public class Wavetable : Module
    {
        enum eInput { Trigger, Amplitude, Position, Speed }
        enum eOutput { Output, Stopped }

		WaveFile m_waveFile;

        float m_position;
		float m_speed;
		
		/// <summary>
		/// m_table holds the decoded samples; m_tableLength is 0 when the file could not be read.
		/// </summary>
		float[] m_table;
		float m_duration;
		int m_tableLength = 0;

		bool m_bLooping = false;
		/// <summary>
		/// Guards all table access in Process; it is false when the last load failed.
		/// </summary>
		bool m_bFileRead = false;
		
		bool m_bTriggered = false;
		float m_trigger = 0.0f;
		
		UInt32 m_index = 0;
		UInt32 m_durationInSamples = 0;

        private float m_amplitude = 0.5f;
        bool m_bFinished = true;

        public Wavetable()
        {
            m_name = "Wavetable";
            m_bIsDurationModifier = true;
            m_size = DEFAULT_SIZE;
			m_size.Width += 20;

			m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.2f, 0.0f)));
			m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.4f, 0.0f)));
            m_inputDefs.Add("position", new ModulePlug("position", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.6f, 0.0f)));
            m_inputDefs.Add("speed", new ModulePlug("speed", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.8f, 0.0f)));

			m_parameters.Add("Sample", new StringParameter("Sample", "Wave file to be played", "", StringType.WaveFileReadPath, Parameter.NoFlags));
			m_parameters.Add("Looping", new BooleanParameter("Looping", "Looping", false, Parameter.NoFlags));
			m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Amplitude", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Speed", new NumberParameter("Speed", "Speed", "", 1.0f, -10.0f, 10.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Cubic, Parameter.Flags.Random));
			m_parameters.Add("Position", new NumberParameter("Position", "Position", "", 0.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0.0f, 0.0f, 60.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));

			m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1.0f)));
			m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1.0f)));
            
            m_bitmap = GameSynth.Properties.Resources.GSMI_WaveTable;

            CreateParameterNameList();
		}

        public override bool IsProcessing()
        {
            return m_isProcessing;
        }

		public override bool IsInfinite()
		{
			return ( m_durationInSamples == 0 );
		}

        public override void Initialize()
        {
			string FileName = ((StringParameter)m_parameters["Sample"]).Value.ToString();
			// The file is read from disk on every Initialize, which Process calls on each trigger.
			m_waveFile = new WaveFile(FileName);
            if (m_waveFile.ReadAll() == WaveFile.Result.Success)
            {
                m_table = m_waveFile.Data;
                m_tableLength = m_table.Length;
                m_bFileRead = true;
            }
            else
            {
				m_tableLength = 0;
                m_bFileRead = false;
            }

			// Looping decides whether the position wraps around the table or stops at its ends.
			m_bLooping = (bool) m_parameters["Looping"].Value;

			m_amplitude = ((NumberParameter) m_parameters["Amplitude"]).GetRandomValue();
			m_speed = ((NumberParameter) m_parameters["Speed"]).GetRandomValue();
			m_position = ((NumberParameter) m_parameters["Position"]).GetRandomValue();
			// The random 0..1 start is mapped to a sample index: 0.5 on a 1001-sample table gives
			// position 500.
			m_position = AudioUtils.InnerValueToDisplayValue(m_position, NumberParameter.Scale.Linear, 0.0f, m_tableLength - 1);
			
			m_duration = ((NumberParameter) m_parameters["Duration"]).GetRandomValue();
			// Rounded to the nearest sample; 0 s still gives 0, which IsInfinite treats as
			// endless.
			m_durationInSamples = (uint) (m_duration * Globals.Settings.SampleRate + 0.5f);
			m_index = 0;

            m_bTriggered = false;
            m_bFinished = false;
			m_isProcessing = false;
        }

		public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
			InputPlugState trigger_state = InputPlugState.NotConnected;
			// A trigger value of 1.0 reloads and restarts playback; m_trigger is zeroed so the
			// pulse acts once.
			if ( GetInputPlugValue(ref patch, (int)eInput.Trigger, ref inputInstances, ref m_trigger, out trigger_state) )
			{
				if ( m_trigger == 1.0f )
				{
					Initialize();
					m_bTriggered = true;
                    m_isProcessing = true;
                    m_bFinished = false;
					m_trigger = 0.0f;
				}
			}
            else if (trigger_state == InputPlugState.NotConnected && m_bTriggered == false)
            {
                // Unconnected trigger: playback starts at once from the position chosen by the
                // last Initialize.
                m_bTriggered = true;
                m_index = 0;
                m_bFinished = false;
                m_isProcessing = true;
            }

			if ( m_bTriggered && !m_bFinished)
			{
				float amp = 0.0f;

				if ( m_bFileRead )
				{
					if ( GetInputPlugValue(ref patch, (int)eInput.Amplitude, ref inputInstances, ref m_amplitude) )
						m_amplitude = AudioUtils.InnerValueToDisplayValue(m_amplitude, NumberParameter.Scale.Linear, 0.0f, 1.0f);

					// Speed uses the cubic scale over −10..10; negative values read the table
					// backwards.
					if ( GetInputPlugValue(ref patch, (int)eInput.Speed, ref inputInstances, ref m_speed) )
						m_speed = AudioUtils.InnerValueToDisplayValue(m_speed, NumberParameter.Scale.Cubic, -10.0f, 10.0f);

					// A connected position input sets the read point directly and forces speed to
					// 0, so the input drives the position rather than playback.
					if ( GetInputPlugValue(ref patch, (int)eInput.Position, ref inputInstances, ref m_position) )
					{
						m_position = AudioUtils.InnerValueToDisplayValue(m_position, NumberParameter.Scale.Linear, 0.0f, (m_tableLength - 1));
						m_speed = 0.0f;
					}

					// Reads only when both neighbouring indices fall inside the table; otherwise
					// the sample stays 0.
					if ( m_position + 1.0f <= m_table.Length && m_position >= 0.0f )
					{
						float pos = m_position;
						int intPos = (int)m_position;
						// Position 10.25 reads indices 10 and 11 and blends them by the fraction
						// 0.25; on a whole position such as 10.0 both indices are 10.
						int intPosNext = (int)MathUtils.FastCeil(pos);
						amp = DSP.Interpolation.Linear(m_table[intPos], m_table[intPosNext], pos - intPos);
					}

					m_position += m_speed;

					// Looping wraps by whole table lengths, so on a 1000-sample table position
					// 1002.5 becomes 2.5 and −1 becomes 999; otherwise the position is clamped and
					// holds the first or last sample.
					if ( m_bLooping )
					{
						while (m_position >= m_table.Length)
							m_position -= m_tableLength;
						while (m_position < 0.0f)
							m_position += m_tableLength;
					}
					else
                        m_position = MathUtils.Clamp(m_position, 0.0f, m_tableLength - 1);
				
					amp *= m_amplitude;
				}

                patch.InstanceOutputs[calculationIndex, (int)eOutput.Output] = amp;
				
				// The stopping sample still carries audio, so indices 0 through
				// m_durationInSamples are played.
				if ( m_durationInSamples != 0 && m_index == m_durationInSamples )
				{
					m_bFinished = true;
					patch.InstanceOutputs[calculationIndex, (int)eOutput.Stopped] = 1.0f;
				}
				else
					patch.InstanceOutputs[calculationIndex, (int)eOutput.Stopped] = 0.0f;

				m_index++;
			}
			else
            {
				// Idle or finished: both outputs are silent and m_isProcessing is cleared for
				// IsProcessing.
				patch.InstanceOutputs[calculationIndex, (int)eOutput.Output] = 0.0f;
				patch.InstanceOutputs[calculationIndex, (int)eOutput.Stopped] = 0.0f;

                m_isProcessing = false;
			}


        }

        
        public override void Terminate()
        {
        }

    }
}
