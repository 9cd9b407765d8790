/*
 * Drives a HailGenerator from randomized parameters to produce hail for the modular patch.
 * Initialize draws every parameter, builds a generator for the chosen material and converts
 * Duration to samples. It must run before the first Process call, because m_hail is created only
 * there. Process starts either on a trigger of exactly 1, which re-runs Initialize and so redraws
 * all values, or once on its own when the trigger plug is unconnected. On each sample it scales
 * both rates and the shower density by the density control, ticks the generator, applies the
 * amplitude and counts toward the duration.
 */
using System;
using System.Drawing;
using GameSynth.Properties;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
	[Module(ModuleType.AudioGenerator)]
	class Hail : Module
	{
		HailGenerator m_hail = null;

		/// <summary>
		/// Drawn values kept so Process can reapply them each sample with the density factor; the
		/// rate fields hold the unscaled values.
		/// </summary>
		float m_IcePelletsAmplitude = 0f;
		float m_IcePelletsRate = 0f;   /* falling ice pellets */
		float m_HailstoneAmplitude = 0f;
		float m_HailstoneRate = 0f;   /* falling hailstones */
		float m_showerAmplitude = 0f;
		float m_showerDensity = 0f;
		float m_tone = 0f;
		float m_inToOutDoorRatio = 0f;

		float m_amplitude;
		/// <summary>
		/// Density factor from the density/rate plug, clamped to 0..1 and reset to 1 by Initialize.
		/// It keeps its last plug value on calls where the plug gives none.
		/// </summary>
		float m_denstiyRate = 1f;
		float m_duration;
		MaterialResonator.Material m_material = MaterialResonator.Material.Concrete;

		public const float MIN_RATE = 0.1f;
		public const float MAX_RATE = 150f;


		bool m_bTriggered = false;
		float m_trigger = 0;
		uint m_index = 0;
		/// <summary>
		/// 0 means no duration limit: IsInfinite reports true and the stop check in Process is
		/// skipped.
		/// </summary>
		uint m_durationInSamples = 0;

		/// <summary>
		/// Set once the duration is reached; from then on Process outputs silence until a trigger
		/// or Initialize clears it.
		/// </summary>
		bool m_bFinished = true;

		public Hail()
			: base()
		{
			m_name = "Hail";
			m_bIsDurationModifier = true;
			m_size = DEFAULT_SIZE;
			m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.25f, 0f)));
			m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(.50f, 0f)));
			m_inputDefs.Add("density/rate", new ModulePlug("density/rate", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(.75f, 0f)));
			m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(.33f, 1f)));
			m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(.66f, 1f)));

			m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "the amplitude", "", 1f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Shower amplitude", new NumberParameter("Shower amplitude", "shower amplitude", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Shower density", new NumberParameter("Shower density", "shower density", "", 1f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Hailstone amplitude", new NumberParameter("Hailstone amplitude", "the amplitude of hailstones", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Hailstone rate", new NumberParameter("Hailstone rate", "the rate of falling hailstones", "Hz", MAX_RATE, MIN_RATE, MAX_RATE, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Ice pellet amplitude", new NumberParameter("Ice pellet amplitude", "the amplitude of ice pellets", "", 0.5f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Ice pellet rate", new NumberParameter("Ice pellet rate", "the rate of falling ice pellets", "Hz", MAX_RATE, MIN_RATE, MAX_RATE, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Tone", new NumberParameter("Tone", "tone", "", 0.7f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Inside/Outside", new NumberParameter("Inside/Outside", "the inside to outside ratio", "", 1f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
			m_parameters.Add("Material", new EnumParameter("Material", "material", "", 0, MaterialResonator.MaterialsNames, Parameter.Flags.Random));
			// Default 0 on the DurationWithInfinity scale, so by default the sound runs without
			// end.
			m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0, 0, 60, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));

			m_bitmap = Resources.GSMI_Hail;
			CreateParameterNameList();
		}

		public override bool IsProcessing()
		{
			return m_isProcessing;
		}

		public override bool IsInfinite()
		{
			return m_durationInSamples == 0;
		}

		public override void Initialize()
		{
			m_denstiyRate = 1.0f;

			m_amplitude = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
			m_IcePelletsAmplitude = ((NumberParameter)m_parameters["Ice pellet amplitude"]).GetRandomValue();
			m_IcePelletsRate = ((NumberParameter)m_parameters["Ice pellet rate"]).GetRandomValue();
			m_HailstoneAmplitude = ((NumberParameter)m_parameters["Hailstone amplitude"]).GetRandomValue();
			m_HailstoneRate = ((NumberParameter)m_parameters["Hailstone rate"]).GetRandomValue();
			m_showerAmplitude = ((NumberParameter)m_parameters["Shower amplitude"]).GetRandomValue();
			m_showerDensity = ((NumberParameter)m_parameters["Shower density"]).GetRandomValue();
			m_tone = ((NumberParameter)m_parameters["Tone"]).GetRandomValue();
			m_inToOutDoorRatio = (float)((NumberParameter)m_parameters["Inside/Outside"]).GetRandomValue();
			m_duration = ((NumberParameter)m_parameters["Duration"]).GetRandomValue();
			// The chosen list index is cast straight to the Material enum, so MaterialsNames must
			// list the materials in enum order.
			m_material = (MaterialResonator.Material)((EnumParameter)m_parameters["Material"]).GetRandomValueIndex();

			m_index = 0;

			m_hail = HailGenerator.GetHailGenerator(m_material);
			m_hail.IcePelletsAmplitude = m_IcePelletsAmplitude;
			m_hail.IcePelletsRate = m_IcePelletsRate;
			m_hail.HailstoneRate = m_HailstoneRate;
			m_hail.HailstoneAmplitude = m_HailstoneAmplitude;
			m_hail.ShowerAmplitude = m_showerAmplitude;
			m_hail.ShowerDensity = m_showerDensity;
			m_hail.Tone = m_tone;
			m_hail.IndoorToOutdoorRatio = m_inToOutDoorRatio;
			m_hail.Initialize(Globals.Settings.SampleRate);

			// Truncates to whole samples: 2.5 s at 44100 Hz gives 110250.
			m_durationInSamples = (uint)(m_duration * Globals.Settings.SampleRate);

			m_bTriggered = false;
			m_bFinished = false;
			m_isProcessing = false;
		}

		public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
		{
			Module.InputPlugState state;
			if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out state))
			{
				if (m_trigger == 1.0f)
				{
					// A connected trigger at exactly 1 restarts from scratch: Initialize redraws
					// every parameter and rebuilds the generator, then the flags it cleared are
					// set again.
					Initialize();
					m_bTriggered = true;
					m_isProcessing = true;
					m_bFinished = false;
					m_trigger = 0f;
				}
			}
			else if ((state == InputPlugState.NotConnected) && (m_bTriggered == false))
			{
				// Unconnected trigger: start once with the values from the last Initialize,
				// without redrawing them.
				m_bTriggered = true;
				m_index = 0;
				m_bFinished = false;
				m_isProcessing = true;
			}

			if ((m_bTriggered == false) || m_bFinished)
			{
				patch.InstanceOutputs[calculationIndex, 0] = 0;
				patch.InstanceOutputs[calculationIndex, 1] = 0;
				m_isProcessing = false;
				return;
			}

			// The amplitude plug overrides m_amplitude for this sample only; the stored value
			// stays as drawn.
			float value = m_amplitude;
			if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref value))
			{
				value = MathUtils.Clamp(value, 0f, 1f);
			}

			if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref m_denstiyRate))
			{
				m_denstiyRate = MathUtils.Clamp(m_denstiyRate, 0f, 1f);
			}

			// Reapplied every sample because the density factor can change: a 150 Hz hailstone
			// rate at density 0.5 runs at 75 Hz.
			m_hail.IcePelletsAmplitude = m_IcePelletsAmplitude;
			m_hail.IcePelletsRate = m_IcePelletsRate * m_denstiyRate;
			m_hail.HailstoneAmplitude = m_HailstoneAmplitude;
			m_hail.HailstoneRate = m_HailstoneRate * m_denstiyRate;
			m_hail.ShowerAmplitude = m_showerAmplitude;
			m_hail.ShowerDensity = m_showerDensity * m_denstiyRate;
			m_hail.Tone = m_tone;
			m_hail.IndoorToOutdoorRatio = m_inToOutDoorRatio;

			value = m_hail.Tick() * value;
			patch.InstanceOutputs[calculationIndex, 0] = value;

			// The sample at index m_durationInSamples is still output, with stopped set to 1, so a
			// duration of N samples yields N + 1 output samples before silence.
			if ((m_durationInSamples != 0) && (m_index == m_durationInSamples))
			{
				m_bFinished = true;
				patch.InstanceOutputs[calculationIndex, 1] = 1;
			}
			else
			{
				patch.InstanceOutputs[calculationIndex, 1] = 0;
			}

			m_index++;
		}

		public override void Terminate()
		{

		}
	}
}
