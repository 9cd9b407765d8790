/*
 * Produces a tone by sampling MathUtils.SuperFormula over a phase angle that advances with the
 * sample index and the pitch, scaled by an amplitude. Initialize draws random values for
 * amplitude, pitch, duration and the seven shape arguments passed to SuperFormula, and resets the
 * phase, sample counter and run flags. Process follows the same trigger and duration pattern as
 * the other generators: a trigger value of 1.0 re-initializes, an unconnected trigger starts at
 * once, and the stopped output fires on the last sample. The amplitude and pitch inputs are read
 * raw into the stored fields each sample.
 */
using System;
using System.Drawing;

namespace GameSynth.Data.Patches.Modular
{
    class SuperOsc : Module
    {
        enum eInput { Trigger, Amplitude, Pitch }
        enum eOutput { Output, Stopped }

        float m_amp = 1.0f;
        float m_pitch = 100.0f;

        float m_duration = 0.0f;
        float m_a = 0.0f;
        float m_b = 0.0f;
        float m_m1 = 0.0f;
        float m_m2 = 0.0f;
        float m_n1 = 0.0f;
        float m_n2 = 0.0f;
        float m_n3 = 0.0f;

        bool m_bFinished = true;

        /// <summary>
        /// kAmp and kPitch hold the same values as eInput.Amplitude and eInput.Pitch and are used
        /// as plug indices in Process.
        /// </summary>
        const int kAmp = 1;
        const int kPitch = 2;

        bool m_bTriggered = false;
        float m_trigger = 0.0f;

        UInt32 m_index = 0;
        UInt32 m_durationInSamples = 0;
        /// <summary>
        /// Phase angle in radians, kept in the range 0 to 2π by Process.
        /// </summary>
        float m_phi = 0.0f;

        public SuperOsc()
        {
            m_name = "SuperOsc";
            m_bIsDurationModifier = true;
            m_size = DEFAULT_SIZE;

			m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.2f, 0.0f)));
            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.4f, 0.0f)));
            m_inputDefs.Add("pitch", new ModulePlug("pitch", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.6f, 0.0f)));

            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Oscillator amplitude", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.AllFlags));
            m_parameters.Add("Pitch", new NumberParameter("Pitch", "Oscillator pitch", "", 110.0f, 10.0f, 5000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Amplitude, Parameter.AllFlags));

            m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0.0f, 0.0f, 60.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));

            m_parameters.Add("a", new NumberParameter("a", "a", "", 1.0f, 0.1f, 100.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("b", new NumberParameter("b", "b", "", 1.0f, 0.1f, 100.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));

            m_parameters.Add("m1", new NumberParameter("m1", "m1", "", 0.1f, 0.0f, 100.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("m2", new NumberParameter("m2", "m2", "", 0.1f, 0.0f, 100.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));

            m_parameters.Add("n1", new NumberParameter("n1", "n1", "", 0.1f, 0.0f, 100.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("n2", new NumberParameter("n2", "n2", "", 0.1f, 0.0f, 100.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("n3", new NumberParameter("n3", "n3", "", 0.1f, 0.0f, 100.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));

	        m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1.0f)));
	        m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1.0f)));

            m_bitmap = GameSynth.Properties.Resources.GSMI_Noise;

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

        /// <summary>
        /// Runs again on every trigger, so all shape arguments are re-randomized per note; the
        /// phase is reset to 0 so each note starts from the same point of the curve.
        /// </summary>
        public override void Initialize()
        {
			m_amp = ((NumberParameter) m_parameters["Amplitude"]).GetRandomValue();
			m_pitch = ((NumberParameter) m_parameters["Pitch"]).GetRandomValue();
			
			m_duration = ((NumberParameter) m_parameters["Duration"]).GetRandomValue();

			m_a = ((NumberParameter) m_parameters["a"]).GetRandomValue();
			m_b = ((NumberParameter) m_parameters["b"]).GetRandomValue();

			m_m1 = ((NumberParameter) m_parameters["m1"]).GetRandomValue();
			m_m2 = ((NumberParameter) m_parameters["m2"]).GetRandomValue();

			m_n1 = ((NumberParameter) m_parameters["n1"]).GetRandomValue();
			m_n2 = ((NumberParameter) m_parameters["n2"]).GetRandomValue();
			m_n3 = ((NumberParameter) m_parameters["n3"]).GetRandomValue();

			m_index = 0;
			// Truncated to whole samples; 0 s gives 0, meaning endless playback.
			m_durationInSamples = (uint) ( m_duration * Globals.Settings.SampleRate );
            m_phi = 0.0f;
            
            m_bTriggered = false;
            m_bFinished = false;
            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
			InputPlugState trigger_state = InputPlugState.NotConnected;
			// A value of 1.0 restarts the note; m_trigger is zeroed so one pulse restarts it once.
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
				// Unconnected trigger: start immediately on the first call, with the values from
				// the last Initialize.
				m_bTriggered = true;
                m_index = 0;
                m_bFinished = false;
                m_isProcessing = true;
            }

			if ( m_bTriggered && !m_bFinished)
			{
                // Unlike the other generators, the plug values are not mapped to a parameter
                // range, so m_amp and m_pitch take the raw input value.
                GetInputPlugValue(ref patch, kAmp, ref inputInstances, ref m_amp);
                GetInputPlugValue(ref patch, kPitch, ref inputInstances, ref m_pitch);

                // The sample uses the phase computed on the previous call, so the first sample
                // after Initialize is evaluated at phase 0.
                float amp = MathUtils.SuperFormula(m_phi, m_a, m_b, m_m1, m_m2, m_n1, m_n2, m_n3);
                amp *= m_amp;
                patch.InstanceOutputs[calculationIndex, (int)eOutput.Output] = amp;

                // Phase comes from the absolute sample index rather than an accumulated step:
                // pitch 110 at 44100 Hz and index 100 gives 2π·100·110/44100, about 1.567 rad; the
                // loop then removes whole turns.
                m_phi = (float)Math.PI * 2.0f * m_index * m_pitch / Globals.Settings.SampleRate;
                while (m_phi > (float)Math.PI * 2.0f)
                    m_phi -= (float)Math.PI * 2.0f;

                // The last sample still carries audio, so m_durationInSamples + 1 samples are
                // output before stopping.
                if (m_durationInSamples != 0 && m_index == m_durationInSamples)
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
				// Idle or finished: silence on both outputs, and m_isProcessing is cleared for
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
