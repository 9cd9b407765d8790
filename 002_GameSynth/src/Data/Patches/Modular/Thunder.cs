/*
 * Produces a thunder and lightning sound by feeding randomized storm settings into a
 * DSP.ThunderLightningGenerator and taking one generator sample per Process call. Initialize draws
 * a value for each of the storm parameters, pushes them into the generator before initializing it
 * at the global sample rate, and resets the counter and run flags. Process handles the trigger
 * plug like the other generators, lets the amplitude and rate inputs override the master amplitude
 * and discharge rate for the current sample only, reapplies all settings to the generator and
 * scales its output. A Duration of 0 seconds means the storm runs without end.
 */
using System;
using System.Drawing;

namespace GameSynth.Data.Patches.Modular
{
	[Module(ModuleType.AudioGenerator)]
	class Thunder : Module
	{
        enum eInput { Trigger, Amplitude, Rate }
        enum eOutput { Output, Stopped }

		UInt32 m_index = 0;
		UInt32 m_durationInSamples = 0;
        bool m_bFinished = true;

        /// <summary>
        /// Holds the synthesis state for the storm; it is reconfigured on every Initialize and
        /// every sample.
        /// </summary>
        DSP.ThunderLightningGenerator m_generator = new DSP.ThunderLightningGenerator();

		float m_amplitude = 0.0f;
		float m_lightningAmplitude = 0.0f;
		float m_thunderAmplitude = 0.0f;
		float m_distance = 0.0f;
		float m_tone = 0.0f;
		float m_rumble = 0.0f;
		float m_thunderDuration = 0.0f;
		float m_thunderDelay = 0.0f;
		float m_cloudDensity = 0.0f;
		float m_dischargeRate = 0.0f;
		float m_lightningAttack = 0.0f;
		float m_duration = 0.0f;

		/// <summary>
		/// Distance limits in kilometres; MIN_DISTANCE is also the default for the lightning and
		/// thunder amplitude parameters.
		/// </summary>
		public const float MIN_DISTANCE = 0.2f;
		public const float MAX_DISTANCE = 2.0f;

		/// <summary>
		/// Thunder delay limits in seconds; MIN_THUNDER_DLY is also the lower bound of the
		/// discharge rate parameter and the offset in the rate input mapping.
		/// </summary>
		public const float MIN_THUNDER_DLY = 0.01f;
		public const float MAX_THUNDER_DLY = 5.0f;

		float m_trigger = 0.0f;
        bool m_bTriggered = false;

        public Thunder()
        {
            m_name = "Thunder";
            m_bIsDurationModifier = true;
            m_size = DEFAULT_SIZE;

			m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.25f, 0.0f)));
			m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.5f, 0.0f)));
			m_inputDefs.Add("rate", new ModulePlug("rate", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.75f, 0.0f)));

			m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1.0f)));
			m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1.0f)));

			m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "amplitude", "", 1.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Lightning amplitude", new NumberParameter("Lightning amplitude", "lightning amplitude", "", Thunder.MIN_DISTANCE, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Thunder amplitude", new NumberParameter("Thunder amplitude", "thunder amplitude", "", Thunder.MIN_DISTANCE, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Thunder delay", new NumberParameter("Thunder delay", "thunder delay", "s", 1.0f, Thunder.MIN_THUNDER_DLY, Thunder.MAX_THUNDER_DLY, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Lightning attack", new NumberParameter("Lightning attack", "lightning attack", "", 1.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			// Discharge rate spans 0.01 to 0.25 Hz, the same range the rate input is mapped onto
			// in Process.
			m_parameters.Add("Discharge rate", new NumberParameter("Discharge rate", "discharge rate", "Hz", 0.1f, Thunder.MIN_THUNDER_DLY, 0.25f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Distance", new NumberParameter("Distance", "distance", "km", Thunder.MIN_DISTANCE, Thunder.MIN_DISTANCE, Thunder.MAX_DISTANCE, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Tone", new NumberParameter("Tone", "tone", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Rumble", new NumberParameter("Rumble", "rumble", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Thunder duration", new NumberParameter("Thunder duration", "the duration of each thunder", "s", 10.0f, 7.0f, 20.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Cloud density", new NumberParameter("Cloud density", "cloud density", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0.0f, 0.0f, 60.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));

            m_bitmap = GameSynth.Properties.Resources.GSMI_Thunder;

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
        /// Called on each trigger, so every strike gets a new random set of storm values; it clears
        /// m_bTriggered, so Process sets the run flags after calling it.
        /// </summary>
        public override void Initialize()
        {
			m_amplitude = ((NumberParameter) m_parameters["Amplitude"]).GetRandomValue();
			m_lightningAmplitude = ((NumberParameter) m_parameters["Lightning amplitude"]).GetRandomValue();
			m_thunderAmplitude = ((NumberParameter) m_parameters["Thunder amplitude"]).GetRandomValue();
			m_thunderDelay = ((NumberParameter) m_parameters["Thunder delay"]).GetRandomValue();
			m_distance = ((NumberParameter) m_parameters["Distance"]).GetRandomValue();
			m_tone = ((NumberParameter) m_parameters["Tone"]).GetRandomValue();
			m_dischargeRate = ((NumberParameter) m_parameters["Discharge rate"]).GetRandomValue();
			m_rumble = ((NumberParameter) m_parameters["Rumble"]).GetRandomValue();
			m_lightningAttack = ((NumberParameter) m_parameters["Lightning attack"]).GetRandomValue();
			m_thunderDuration = ((NumberParameter) m_parameters["Thunder duration"]).GetRandomValue();
			m_cloudDensity = ((NumberParameter) m_parameters["Cloud density"]).GetRandomValue();
			m_duration = ((NumberParameter) m_parameters["Duration"]).GetRandomValue();

			// Truncated to whole samples; 0 s yields 0, which IsInfinite treats as endless.
			m_durationInSamples = (uint) ( m_duration * Globals.Settings.SampleRate );
			m_index = 0;
			
			// set generator parameters
            m_generator.LightningAmplitude = m_lightningAmplitude;
            m_generator.ThunderAmplitude = m_thunderAmplitude;
            m_generator.ThunderDelay = m_thunderDelay;
            m_generator.CloudDensity = m_cloudDensity;
            m_generator.Distance = m_distance;
            m_generator.ThunderDuration = m_thunderDuration;
            m_generator.LightningAttack = m_lightningAttack;
            m_generator.Rumble = m_rumble;
            m_generator.DischargeRate = m_dischargeRate;
            m_generator.Tone = m_tone;
            // Called after all settings are assigned so the generator starts with the new values
            // at the current sample rate.
            m_generator.Initialize(Globals.Settings.SampleRate);

            m_bTriggered = false;
            m_bFinished = false;
            m_isProcessing = false;
        }

        public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
        {
			InputPlugState trigger_state = InputPlugState.NotConnected;
			// A trigger value of exactly 1.0 re-initializes and starts the storm; m_trigger is
			// then zeroed so the pulse acts once.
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
                // With no trigger plug connected the storm starts on the first call, keeping the
                // values of the last Initialize; m_bTriggered keeps this from repeating.
                m_bTriggered = true;
                m_index = 0;
                m_bFinished = false;
                m_isProcessing = true;
            }

			if ( m_bTriggered && !m_bFinished)
			{
				// Local copies are used so input values apply to this sample only and the
				// randomized m_amplitude and m_dischargeRate stay unchanged.
				float amplitude = m_amplitude;
				if ( GetInputPlugValue(ref patch, (int)eInput.Amplitude, ref inputInstances, ref amplitude) )
					amplitude = MathUtils.Clamp(amplitude, 0.0f, 1.0f);

				float discharge = m_dischargeRate;
				if ( GetInputPlugValue(ref patch, (int)eInput.Rate, ref inputInstances, ref discharge) )
					discharge = MathUtils.Clamp(discharge, 0.0f, 1.0f) * 0.24f + Thunder.MIN_THUNDER_DLY;

                // Every setting is reapplied each sample; only DischargeRate can differ from the
                // values given in Initialize.
                m_generator.LightningAmplitude = m_lightningAmplitude;
                m_generator.ThunderAmplitude = m_thunderAmplitude;
                m_generator.ThunderDelay = m_thunderDelay;
                m_generator.LightningAttack = m_lightningAttack;
                m_generator.CloudDensity = m_cloudDensity;
                m_generator.Distance = m_distance;
                m_generator.ThunderDuration = m_thunderDuration;
                m_generator.Rumble = m_rumble;
                m_generator.DischargeRate = discharge;
                m_generator.Tone = m_tone;
    
				// One generator sample per call, scaled by the master amplitude.
				float amp =  m_generator.Tick();
                amp *= amplitude;
				patch.InstanceOutputs[calculationIndex, (int)eOutput.Output] = amp;
				
				// The stopping sample still carries audio, so indices 0 through
				// m_durationInSamples are played before the stopped output goes to 1.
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
				// Outside a running storm both outputs are silent and m_isProcessing is cleared.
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
