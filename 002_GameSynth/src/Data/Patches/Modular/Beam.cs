/*
 * Generates an audio signal from a BeamOsc oscillator whose amplitude, frequency, width and slope
 * come from randomized parameters, and which control inputs can override per sample. Initialize
 * draws the parameter values and resets the run state. Process is then called once per sample. It
 * starts the sound when the trigger value is 1, or on its first call when the trigger plug is
 * unconnected. After the configured duration it raises the stopped output for one sample and falls
 * silent, while a duration of 0 lets it run without end.
 */
using System;
using GameSynth.DSP;
using System.Drawing;
using GameSynth.Properties;

namespace GameSynth.Data.Patches.Modular
{
  [Module(ModuleType.AudioGenerator)]
  class Beam : Module
  {
    /// <summary>
    /// Oscillator kept across triggers; Initialize and Process push the current settings into it
    /// before it is ticked.
    /// </summary>
    BeamOsc m_osc = new BeamOsc();
    /// <summary>
    /// Initialize fills these working values from random parameter draws. Process overwrites the
    /// first four with mapped input values, which then persist until the next Initialize.
    /// </summary>
    float m_amplitude, m_frequency, m_width, m_slope, m_duration;
    /// <summary>
    /// m_index counts samples since the start; m_durationInSamples is the stop point, with 0
    /// meaning the run never stops.
    /// </summary>
    uint m_index, m_durationInSamples;
    float m_trigger;
    bool m_bTriggered;
    bool m_bFinished = true;
    
    public Beam()
      : base()
    {
      m_name = "Beam";
      m_size = Module.DEFAULT_SIZE;
      m_bIsDurationModifier = true;
      m_bitmap = Resources.GSMI_Beam;

      // Init plugs
      m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(1.0f/6, 0.0f)));
      m_inputDefs.Add("amplitude", new ModulePlug("amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(2.0f/6, 0)));
      m_inputDefs.Add("pitch", new ModulePlug("pitch", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(3.0f/6, 0)));
      m_inputDefs.Add("width", new ModulePlug("width", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(4.0f/6, 0)));
      m_inputDefs.Add("slope", new ModulePlug("slope", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(5.0f/6, 0)));

      m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1)));
      m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0.66f, 1)));

      // Init parameters
      m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Oscillator amplitude", "", 0.5f, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
      m_parameters.Add("Frequency", new NumberParameter("Frequency", "Oscillator frequency", "Hz", 100, 10, 2000, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyNarrow, Parameter.Flags.Random));
      m_parameters.Add("Width", new NumberParameter("Width", "Waveform width", "", 0.5f, 0.01f, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
      m_parameters.Add("Slope", new NumberParameter("Slope", "Slope", "", 0,-1, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
      // A duration of 0 gives m_durationInSamples 0, which IsInfinite reports and which disables
      // the stop check in Process.
      m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0, 0, 60, NumberParameter.NumberType.Float, NumberParameter.Scale.DurationWithInfinity, Parameter.Flags.Random));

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
      m_amplitude = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
      m_frequency = ((NumberParameter)m_parameters["Frequency"]).GetRandomValue();
      m_width = ((NumberParameter)m_parameters["Width"]).GetRandomValue();
      m_slope = ((NumberParameter)m_parameters["Slope"]).GetRandomValue();
      m_duration = ((NumberParameter)m_parameters["Duration"]).GetRandomValue();

      m_osc.Amplitude = m_amplitude;
      m_osc.Frequency = m_frequency;
      m_osc.Width = m_width;
      m_osc.Slope = m_slope;
      m_osc.Initialize(Globals.Settings.SampleRate);

      m_index = 0;
      // Seconds are converted to samples and truncated: 0.5 s at 48000 Hz gives 24000.
      m_durationInSamples = (uint)(m_duration * Globals.Settings.SampleRate);
      m_bTriggered = false;
      m_bFinished = false;
      m_isProcessing = false;
    }

    public override void Process(ref ModularPatch patch, int calculationIndex, ref InputInstance[] inputInstances)
    {
      Module.InputPlugState plugState;
      if (GetInputPlugValue(ref patch, 0, ref inputInstances, ref m_trigger, out plugState))
      {
        // If trigger is not 0, and has changed,start module.
        if (m_trigger == 1)
        {
          // A trigger value of exactly 1 restarts from scratch: Initialize redraws the random
          // parameters and resets the counter. The run flags are set after it because Initialize
          // clears them.
          Initialize();
          m_bTriggered = true;
          m_isProcessing = true;
          m_bFinished = false;
          m_trigger = 0;
        }
      }
      else if (plugState == Module.InputPlugState.NotConnected)
      {
        // With no trigger wire the module starts on its first call and runs once. m_bTriggered
        // stays set, so after finishing it does not restart until Initialize clears it.
        if (!m_bTriggered)
        {
          m_bTriggered = true;
          m_index = 0;
          m_bFinished = false;
          m_isProcessing = true;
        }
      }

      // Before a start, or after the stop point, both outputs are held at 0 and IsProcessing
      // reports false.
      if (!m_bTriggered || m_bFinished)
      {
        patch.InstanceOutputs[calculationIndex, 0] = 0;
        patch.InstanceOutputs[calculationIndex, 1] = 0;
        m_isProcessing = false;
        return;
      }

      // Connected control inputs replace the parameter values. Amplitude goes through
      // MapInputValue to [0,1], and the others go through InnerValueToDisplayValue with the same
      // scales and ranges as their parameters.
      if (GetInputPlugValue(ref patch, 1, ref inputInstances,ref m_amplitude))
      {
        m_amplitude = MapInputValue(m_amplitude, 0, 1);
      }
      if (GetInputPlugValue(ref patch, 2, ref inputInstances,ref m_frequency))
      {
        m_frequency = AudioUtils.InnerValueToDisplayValue(m_frequency, NumberParameter.Scale.FrequencyNarrow, 10, 2000);
      }
      if (GetInputPlugValue(ref patch, 3, ref inputInstances,ref m_width))
      {
        m_width = AudioUtils.InnerValueToDisplayValue(m_width, NumberParameter.Scale.Linear,0.01f,1);
      }
      if (GetInputPlugValue(ref patch, 4, ref inputInstances,ref m_slope))
      {
        m_slope = AudioUtils.InnerValueToDisplayValue(m_slope, NumberParameter.Scale.Linear, -1,1);
      }

      m_osc.Amplitude = m_amplitude;
      m_osc.Frequency = m_frequency;
      m_osc.Width = m_width;
      m_osc.Slope = m_slope;

      patch.InstanceOutputs[calculationIndex, 0] = m_osc.Tick();

      // The stopped output is 1 only on the sample where the counter reaches the duration, and the
      // next call takes the silent branch. With 24000 samples, indexes 0 to 23999 play normally,
      // and index 24000 plays one more sample and sets stopped.
      if (m_durationInSamples != 0 && m_index == m_durationInSamples)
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
