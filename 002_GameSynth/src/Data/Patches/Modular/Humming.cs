/*
 * Plays a DSP.Humming generator as a modular patch source with a randomized amplitude and
 * duration. Initialize draws both, creates a new generator and converts the duration to samples,
 * with 0 meaning it runs without end. Process starts either on a trigger of exactly 1, which
 * re-runs Initialize, or once on its own when the trigger plug is unconnected. It then ticks the
 * generator each sample until the duration is reached.
 */
using System;
using System.Drawing;
using GameSynth.DSP;
using GameSynth.Properties;
using System.Drawing.Imaging;

namespace GameSynth.Data.Patches.Modular
{
	class Humming : Module
	{
		DSP.Humming m_Growl = null;
		/// <summary>
		/// m_isLoop is set in Initialize when the drawn duration is 0 and is what IsInfinite
		/// returns.
		/// </summary>
		bool m_bTriggered = false, m_isLoop;
		float m_trigger = 0;
		uint m_index = 0;
		uint m_durationInSamples = 0;

		bool m_bFinished = true;

		public Humming()
			: base()
		{
			m_name = "Humming";
			m_bitmap = Resources.GSMI_Creature;
			m_size = DEFAULT_SIZE;
			m_size.Width += 20;
			m_bIsDurationModifier = true;

			m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.33f, 0f)));
			m_inputDefs.Add("Amplitude", new ModulePlug("Amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.66f, 0f)));
			m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(.33f, 1f)));
			m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(.66f, 1f)));


			m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0, 0, 60, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));
			m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Amplitude", "", 1f, 0f, 1f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));

			CreateParameterNameList();
		}

		public override bool IsProcessing()
		{
			return m_isProcessing;
		}

		public override bool IsInfinite()
		{
			return m_isLoop;
		}

		public override void Initialize()
		{
			m_durationInSamples = (uint)(((NumberParameter)m_parameters["Duration"]).GetRandomValue() * Globals.Settings.SampleRate);
			m_isLoop = m_durationInSamples == 0;
			m_bTriggered = false;
			m_index = 0;
			m_bFinished = false;
			float amplitude = (float)((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();

			// Built anew on every Initialize, so each retrigger starts a fresh generator with a
			// newly drawn amplitude.
			m_Growl = new DSP.Humming(100, amplitude,0.5f);

			m_index = 0;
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
					Initialize();
					m_bTriggered = true;
					m_isProcessing = true;
					m_bFinished = false;
					m_trigger = 0f;
				}
			}
			else if ((state == InputPlugState.NotConnected)
				&& (m_bTriggered == false))
			{
				m_bTriggered = true;
				m_index = 0;
				m_bFinished = false;
				m_isProcessing = true;
			}

			if ((m_bTriggered == false)
				|| m_bFinished)
			{
				patch.InstanceOutputs[calculationIndex, 0] = 0;
				patch.InstanceOutputs[calculationIndex, 1] = 0;
				m_isProcessing = false;
				return;
			}

			float value = 0f;
			// The amplitude plug writes the generator's Volume, so the clamped value persists on
			// later calls where the plug gives no value.
			if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref value))
			{
				m_Growl.Volume = MathUtils.Clamp(value, 0f, 1f);
			}

			value = m_Growl.Tick();
			patch.InstanceOutputs[calculationIndex, 0] = value;

			// Index N still outputs audio and raises stopped; later calls output silence until a
			// new trigger or Initialize.
			if ((m_durationInSamples != 0)
				&& (m_index == m_durationInSamples))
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
			// Process dereferences m_Growl, so Initialize must run again before any Process call
			// after Terminate.
			m_Growl = null;
		}
	}
}
