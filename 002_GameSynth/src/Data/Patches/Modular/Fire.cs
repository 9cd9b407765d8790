/*
 * Produces a fire sound as a patch module by stepping the DSP Fire generator once per Process
 * call. Initialize draws random values for amplitude, intensity, hiss, crackle, crackle tone,
 * flame and duration, then builds a new generator for the current sample rate. Playback starts
 * when the trigger input is exactly 1, or on the first Process call when no trigger is connected.
 * After that, connected controls override the random values on each sample, clamped to 0..1. A
 * nonzero duration ends playback and raises the stopped output for one sample.
 */
using System;
using GameSynth.Properties;
using System.Drawing;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    [Module(ModuleType.AudioGenerator)]
    class Fire : Module
    {
        /// <summary>
        /// Input x positions are sevenths of the width, from 1/7 for trigger to 6/7 for flame.
        /// Crackle Tone has a parameter but no input plug, so it keeps its random value for the
        /// whole run.
        /// </summary>
        public Fire()
        {
            m_name = "Fire";
            m_bitmap = ICON;
            m_bIsDurationModifier = true;

            m_size = DEFAULT_SIZE;
            m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.14285715f, 0)));

            m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.2857143f, 0)));
            m_inputDefs.Add("intensity", new ModulePlug("intensity", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.42857143f, 0)));
            m_inputDefs.Add("hiss", new ModulePlug("hiss", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.5714286f, 0)));
            m_inputDefs.Add("crackle", new ModulePlug("crackle", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.71428573f, 0)));
            m_inputDefs.Add("flame", new ModulePlug("flame", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.85714287f, 0)));

            m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1)));
            m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1)));

            m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "amplitude", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Intensity", new NumberParameter("Intensity", "intensity", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Hiss", new NumberParameter("Hiss", "hiss", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Crackle", new NumberParameter("Crackle", "crackle", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Crackle Tone", new NumberParameter("Crackle Tone", "crackle tone", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
            m_parameters.Add("Flame", new NumberParameter("Flame", "flame", "", 0.5f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0f, 0f, 60f, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));

			CreateParameterNameList();
        }

		public override bool IsProcessing()
		{
			return m_isProcessing;
		}

		public override bool IsInfinite()
		{
			return (m_durationInSamples == 0);
		}

		public override void Initialize()
		{
			m_amplitude = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
			m_intensity = ((NumberParameter)m_parameters["Intensity"]).GetRandomValue();
			m_hiss = ((NumberParameter)m_parameters["Hiss"]).GetRandomValue();
			m_crackle = ((NumberParameter)m_parameters["Crackle"]).GetRandomValue();
			m_crackleTone = ((NumberParameter)m_parameters["Crackle Tone"]).GetRandomValue();
			m_flame = ((NumberParameter)m_parameters["Flame"]).GetRandomValue();
			// The +0.5 rounds to the nearest sample. For example, 0.5 s at 44100 Hz gives 22050.5,
			// which becomes 22050. A duration of 0 stays 0, which means unlimited.
			m_durationInSamples = (uint)(((NumberParameter)m_parameters["Duration"]).GetRandomValue() * Globals.Settings.SampleRate + 0.5f);

			// Every Initialize creates a new generator and gives it the current sample rate.
			m_fire = new GameSynth.DSP.Fire();
			m_fire.Initialize(Globals.Settings.SampleRate);

			m_index = 0;
			m_bTriggered = false;
			m_bFinished = false;
			m_isProcessing = false;
		}

		public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
		{
			Module.InputPlugState plugState;
			if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out plugState))
			{
				// A trigger here only resets the index and flags. It does not call Initialize, so
				// the random values and the generator's state carry over from the last Initialize.
				if (m_trigger == 1.0f)
				{
					m_bTriggered = true;
					m_isProcessing = true;
					m_bFinished = false;
					m_trigger = 0.0f;
					m_index = 0;
				}
			}
			else
			{
				// With nothing connected to trigger, playback starts once on the first call.
				// Because m_bTriggered stays true, it does not restart after the duration ends.
				if (plugState == Module.InputPlugState.NotConnected && !m_bTriggered)
				{
					m_bTriggered = true;
					m_index = 0;
					m_bFinished = false;
					m_isProcessing = true;
				}
			}

			// While idle or finished, both outputs are zeroed so downstream modules read silence.
			if (!m_bTriggered || m_bFinished)
			{
				patch.InstanceOutputs[calculationIndex, 0] = 0;
				patch.InstanceOutputs[calculationIndex, 1] = 0;
				m_isProcessing = false;
				return;
			}

			// Each connected control replaces its stored value and is clamped to the same 0..1
			// range as its parameter.
			if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref m_amplitude))
			{
				m_amplitude = MathUtils.Clamp(m_amplitude, 0.0f, 1.0f);
			}

			if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_intensity))
			{
				m_intensity = MathUtils.Clamp(m_intensity, 0.0f, 1.0f);
			}

			if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref m_hiss))
			{
				m_hiss = MathUtils.Clamp(m_hiss, 0.0f, 1.0f);
			}

			if (GetInputPlugValue(ref patch, 4, ref inputInstances, ref m_crackle))
			{
				m_crackle = MathUtils.Clamp(m_crackle, 0.0f, 1.0f);
			}

			if (GetInputPlugValue(ref patch, 5, ref inputInstances, ref m_flame))
			{
				m_flame = MathUtils.Clamp(m_flame, 0.0f, 1.0f);
			}


			// All six settings are pushed to the generator before every Tick, so control changes
			// apply at the sample rate.
			m_fire.Amplitude = m_amplitude;
			m_fire.Crackle = m_crackle;
			m_fire.Hiss = m_hiss;
			m_fire.Intensity = m_intensity;
			m_fire.Flame = m_flame;
			m_fire.CrackleTone = m_crackleTone;

			patch.InstanceOutputs[calculationIndex, 0] = m_fire.Tick();

			// Stopped is raised on the sample whose index equals the duration, and that sample
			// still outputs audio. Later calls take the silent branch.
			if (m_durationInSamples != 0 && m_index == m_durationInSamples)
			{
				m_bFinished = true;
				patch.InstanceOutputs[calculationIndex, 1] = 1.0f;
			}
			else
			{
				patch.InstanceOutputs[calculationIndex, 1] = 0.0f;
			}

			m_index++;
		}

        /// <summary>
        /// m_fire is left in place, and the next Initialize replaces it.
        /// </summary>
        public override void Terminate()
        {
        }

		private GameSynth.DSP.Fire m_fire;
		private float m_amplitude;
		private float m_intensity; 
		private float m_crackle;
		private float m_flame;
		private float m_crackleTone;
		private float m_hiss;
	

		private bool m_bFinished = true;

		private bool m_bTriggered = false;
		private float m_trigger;

		private uint m_index;
		private uint m_durationInSamples;

        /// <summary>
        /// Static, so all Fire instances share one loaded icon.
        /// </summary>
        static readonly Bitmap ICON = GameSynth.Properties.Resources.GSMI_Fire;
    }
}
