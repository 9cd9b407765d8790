/*
 * Generates a detuned multi-saw tone as a modular patch audio generator, delegating the waveform
 * itself to a DSP.SuperSawOsc that is ticked once per Process call. Initialize draws random values
 * from the Amplitude, Frequency, Detune, Mix and Duration parameters, pushes them into the
 * oscillator and resets the sample counter and run flags. Process then handles the trigger plug,
 * overrides the stored values with any connected control inputs, writes one sample to the audio
 * output and raises the stopped output on the sample where the duration runs out. A Duration of 0
 * seconds makes the tone run until it is retriggered.
 */
using System;
using System.Drawing;

namespace GameSynth.Data.Patches.Modular
{
	[Module(ModuleType.AudioGenerator)]
    class MegaSaw : Module
    {
        /// <summary>
        /// Member order matches the order in which the constructor adds the input plugs, and the
        /// values cast to int are passed to GetInputPlugValue as plug indices.
        /// </summary>
        enum eInput { Trigger, Amplitude, Frequency, Detune, Mix }
        enum eOutput { Output, Stopped }

		float m_amplitude = 0.0f;
		float m_frequency = 0.0f;
		float m_detune = 0.0f;
		float m_mix = 0.0f;
		float m_duration = 0.0f;

		/// <summary>
		/// m_index counts samples since the sound started; a m_durationInSamples of 0 means the
		/// sound has no end.
		/// </summary>
		UInt32 m_index = 0;
		UInt32 m_durationInSamples = 0;
        bool m_bFinished = true;

		float m_trigger = 0.0f;
        bool m_bTriggered = false;

        DSP.SuperSawOsc m_osc = new DSP.SuperSawOsc();

        public MegaSaw()
        {
            m_name = "Mega Saw";
            m_size = DEFAULT_SIZE;
			m_size.Width += 20;
            m_bIsDurationModifier = true;
            m_bitmap = GameSynth.Properties.Resources.GSMI_MegaSaw;

			m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.16666667f, 0.0f)));
			m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.33333334f, 0.0f)));
			m_inputDefs.Add("pitch", new ModulePlug("pitch", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0.0f)));
			m_inputDefs.Add("detune", new ModulePlug("detune", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.6666667f, 0.0f)));
			m_inputDefs.Add("mix", new ModulePlug("mix", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.8333333f, 0.0f)));

			m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1.0f)));
			m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1.0f)));

			m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Oscillator amplitude", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Frequency", new NumberParameter("Frequency", "Oscillator frequency", "Hz", 100.0f, 20.0f, 2000.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyNarrow, Parameter.Flags.Random));
			m_parameters.Add("Detune", new NumberParameter("Detune", "Detune", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Mix", new NumberParameter("Mix", "Mix", "", 0.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0.0f, 0.0f, 60.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));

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
        /// Called by Process on every trigger, so each trigger plays with freshly randomized
        /// values; it clears m_bTriggered, so the caller must set the run flags again afterwards.
        /// </summary>
        public override void Initialize()
        {
			m_amplitude = ((NumberParameter) m_parameters["Amplitude"]).GetRandomValue();
			m_frequency = ((NumberParameter) m_parameters["Frequency"]).GetRandomValue();
			m_detune = ((NumberParameter) m_parameters["Detune"]).GetRandomValue();
			m_mix = ((NumberParameter) m_parameters["Mix"]).GetRandomValue();
			m_duration = ((NumberParameter) m_parameters["Duration"]).GetRandomValue();

            m_osc.Amplitude = m_amplitude;
            m_osc.Frequency = m_frequency;
            m_osc.Detune = m_detune;
            m_osc.Mix = m_mix; 
            m_osc.Initialize(Globals.Settings.SampleRate);

			m_index = 0;
			// The product is truncated, so at a 44100 Hz sample rate a Duration of 0.5 s gives
			// 22050 samples, and 0 s gives 0, which IsInfinite reports as endless.
			m_durationInSamples = (uint) ( m_duration * Globals.Settings.SampleRate );
            
            m_bTriggered = false;
            m_bFinished = false;
            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
			InputPlugState trigger_state = InputPlugState.NotConnected;
			// A trigger value of exactly 1.0 restarts the sound; m_trigger is then zeroed so the
			// same pulse does not restart it again if the plug reports no new value.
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
                // With no trigger plug connected, the sound starts on the first Process call
                // without calling Initialize again; m_bTriggered stops this branch from resetting
                // m_index on later calls.
                m_bTriggered = true;
                m_index = 0;
                m_bFinished = false;
                m_isProcessing = true;
            }

			if ( m_bTriggered && !m_bFinished)
			{
				// Each connected control input overwrites the stored field, so the last value seen
				// persists for later samples; unconnected inputs keep the randomized parameter
				// value.
				if ( GetInputPlugValue(ref patch, (int)eInput.Amplitude, ref inputInstances, ref m_amplitude) )
					m_amplitude = MapInputValue(m_amplitude, 0.0f, 1.0f);

				if ( GetInputPlugValue(ref patch, (int)eInput.Frequency, ref inputInstances, ref m_frequency) )
					m_frequency = AudioUtils.InnerValueToDisplayValue(m_frequency, NumberParameter.Scale.FrequencyNarrow, 20.0f, 2000.0f);

				if ( GetInputPlugValue(ref patch, (int)eInput.Detune, ref inputInstances, ref m_detune) )
					m_detune = AudioUtils.InnerValueToDisplayValue(m_detune, NumberParameter.Scale.Linear, 0.0f, 1.0f);

				if ( GetInputPlugValue(ref patch, (int)eInput.Mix, ref inputInstances, ref m_mix) )
					m_mix = AudioUtils.InnerValueToDisplayValue(m_mix, NumberParameter.Scale.Linear, 0.0f, 1.0f);

                // The oscillator settings are pushed on every sample so that control input changes
                // take effect immediately.
                m_osc.Amplitude = m_amplitude;
                m_osc.Frequency = m_frequency;
                m_osc.Detune = m_detune;
                m_osc.Mix = m_mix;
				patch.InstanceOutputs[calculationIndex, (int)eOutput.Output] = m_osc.Tick();
				
				// The stopped sample still carries audio, so indices 0 through m_durationInSamples
				// are played: 22051 samples for a 22050-sample duration.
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
				// Once finished or before any trigger, both outputs are held at 0 and
				// m_isProcessing is cleared so IsProcessing reports the module as idle.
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
