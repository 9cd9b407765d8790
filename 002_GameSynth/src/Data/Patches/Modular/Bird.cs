/*
 * Produces a bird-like voice by multiplying the output of a GameSynth.DSP.Bird synth by a
 * user-drawn multi-segment envelope. Initialize builds the envelope, optionally varied by the
 * Variation parameter, and converts its duration to samples. It also creates a new synth from
 * random draws of pitch, amplitude and modulation. Process runs once per sample: a trigger value
 * of 1 restarts, and an unconnected trigger starts on the first call. A non-looping envelope
 * raises stopped once at its end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GameSynth.Properties;
using GameSynth.DSP;
using System.Windows;

namespace GameSynth.Data.Patches.Modular
{
  internal class Bird : Module
  {
    /// <summary>
    /// Recreated by each Initialize and released by Terminate.
    /// </summary>
    GameSynth.DSP.Bird m_BirdSynth;
    float m_trigger;
    float m_fadeOutSample;
    const float MIN_DUR = 0.01f;
    uint m_index;
    uint m_durationInSamples;
    bool m_isLoop;
    bool m_bTriggered;
    bool m_bFinished = true;
    /// <summary>
    /// Per-run copy of the Envelope parameter, ticked once per output sample.
    /// </summary>
    EnvelopeModel m_envelope;

    public Bird()
      : base()
    {
      m_name = "Bird";
      m_bitmap = Resources.GSMI_Creature;
      m_size = Module.DEFAULT_SIZE;
      m_bIsDurationModifier = true;

      // Init plugs
      m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.2f, 0)));
      m_inputDefs.Add("Amplitude", new ModulePlug("Amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.4f, 0)));
      m_inputDefs.Add("Pitch", new ModulePlug("Pitch", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.6f, 0)));
      m_inputDefs.Add("Modulation", new ModulePlug("Modulation", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.8f, 0)));

      m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1)));
      m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output,new PointF(0.66f, 1)));
        
      // Init parameters
      m_parameters.Add("Envelope", new EnvelopeParameter("Envelope","Envelope",EnvelopeParameter.EnvelopeType.FreeDrawing,Parameter.NoFlags));
      m_parameters.Add("Looping", new BooleanParameter("Looping","Determines if the envelope is looping", false, Parameter.NoFlags));
      m_parameters.Add("Variation", new NumberParameter("Variation", "Variation", "%", 0, 0, 100, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
      m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0.5f, MIN_DUR, 10, NumberParameter.NumberType.Float, NumberParameter.Scale.Duration, Parameter.Flags.Random));
      m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Amplitude", "", 0.5f, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
      m_parameters.Add("Pitch", new NumberParameter("Pitch", "Pitch", "Hz", 200, 100, 1000, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyNarrow, Parameter.Flags.Random));
      m_parameters.Add("Modulation", new NumberParameter("Modulation", "Modulation", "", 0.5f, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
      
      CreateParameterNameList();
    }

    public override bool IsProcessing()
    {
      return m_isProcessing;
    }

    public override bool IsInfinite()
    {
      // Only a looping envelope counts as infinite; the Duration value alone never makes it so.
      return m_isLoop;
    }

    public override void Initialize()
    {
      // The drawn Variation percent is scaled by the patch's RandomPlay percentage and later
      // divided by 100 again when passed on. For example, 50 % with RandomPlay 100 gives 50 here
      // and 0.5 to CreateVariation, while RandomPlay 0 leaves the drawn points unchanged.
      float variation = (float)((NumberParameter)m_parameters["Variation"]).GetRandomValue() * (float)Globals.Patch.RandomPlay / 100;
      List<PointF> points = (List<PointF>)m_parameters["Envelope"].Value;
      m_envelope = new EnvelopeModel();
      if (variation == 0)
      {
        m_envelope.Points = points.ToArray();
      }
      else
      {
        m_envelope.Points = EnvelopeUtils.CreateVariation(points, ref Globals.Random, variation / 100).ToArray();
      }

      m_envelope.Mode = EnvelopeModel.EnvelopeMode.MultiSegment;
      // The envelope works in milliseconds, so the drawn seconds are multiplied by 1000 here and
      // divided back before the sample count is taken.
      m_envelope.Duration = (float)((NumberParameter)m_parameters["Duration"]).GetRandomValue() * 1000;
      m_envelope.Looping = m_isLoop = (bool)m_parameters["Looping"].Value;
      m_envelope.Initialize(m_envelope.Points, m_envelope.Duration);
      // A looping envelope gets 0 samples, which disables the stop check in Process; otherwise 0.5
      // s at 48000 Hz gives 24000.
      m_durationInSamples = (m_isLoop) ? 0 : (uint)((m_envelope.Duration / 1000) * Globals.Settings.SampleRate);
      m_fadeOutSample = (float)Math.Round(Globals.Settings.SampleRate * MIN_DUR * 0.5f);

      float pitch = ((NumberParameter)m_parameters["Pitch"]).GetRandomValue();
      float masterVol = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
      float modulation= ((NumberParameter)m_parameters["Modulation"]).GetRandomValue();
      // A fresh synth is created on each Initialize, so every trigger starts from newly drawn
      // pitch, volume and modulation.
      m_BirdSynth = new GameSynth.DSP.Bird(pitch, masterVol,modulation);

      m_index = 0;
      m_trigger = 0;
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
          // A trigger value of 1 reinitializes everything, including a new envelope and synth,
          // then sets the run flags that Initialize cleared.
          Initialize();
          m_bTriggered = true;
          m_isProcessing = true;
          m_bFinished = false;
        }
      }
      else if (plugState == Module.InputPlugState.NotConnected)
      {
        // With the trigger unconnected, the run starts on the first call only, using the envelope
        // and synth from the last Initialize.
        if (!m_bTriggered)
        {
          m_bTriggered = true;
          m_index = 0;
          m_bFinished = false;
          m_isProcessing = true;
        }
      }

      // Output is silent until started and after finishing; IsProcessing then reports false.
      if (!m_bTriggered || m_bFinished)
      {
        patch.InstanceOutputs[calculationIndex, 0] = 0;
        patch.InstanceOutputs[calculationIndex, 1] = 0;
        m_isProcessing = false;
        return;
      }

      // Retreive input values and set up envelope tick.

      float value=0;
      // Connected inputs are clamped to [0,1] and written straight to the synth, so they stay in
      // effect until the next Initialize replaces it.
      if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref value))
      {
        m_BirdSynth.Volume = Limit(value);
      }
      if (GetInputPlugValue(ref patch, 2, ref inputInstances, ref value))
      {
        m_BirdSynth.NormalizedPitch = Limit(value);
      }
      if (GetInputPlugValue(ref patch, 3, ref inputInstances, ref value))
      {
        m_BirdSynth.Shriekiness = Limit(value);
      }

      // The envelope shapes the synth's output sample by sample.
      float output = m_envelope.Tick() * m_BirdSynth.Tick();

      patch.InstanceOutputs[calculationIndex, 0] = output;

      // Stopped is 1 once, when the counter reaches the duration. The Looping check repeats the
      // guard that m_durationInSamples being 0 already gives for loops.
      if (m_durationInSamples != 0 && m_index == m_durationInSamples && !m_envelope.Looping)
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
      m_BirdSynth = null;
    }

    /// <summary>
    /// Clamps to [0,1]: 1.3 gives 1 and -0.2 gives 0.
    /// </summary>
    private float Limit(float val)
    {
      return Math.Min(Math.Max(val,0),1);
    }

  }
}
