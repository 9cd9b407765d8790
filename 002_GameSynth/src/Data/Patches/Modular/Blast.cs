/*
 * Produces a blast sound from a GameSynth.DSP.Blast synth. Its volume follows a user-drawn
 * envelope, and its pitch falls from 100 plus the Pitch parameter toward 100 over each run.
 * Initialize builds the envelope and its sample length, draws pitch and master amplitude, and
 * creates the synth. Process runs once per sample, starting on a trigger value of 1, or on the
 * first call when the trigger plug is unconnected. A short fade closes each period and a stopped
 * pulse ends a non-looping run, while a looping run wraps its counter and restarts the synth every
 * period.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GameSynth.Properties;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
  internal class Blast : Module
  {
    /// <summary>
    /// Replaced by Initialize and at the start of each loop period; released by Terminate.
    /// </summary>
    GameSynth.DSP.Blast m_BlastSynth;
    float m_masterVolume;
    float m_pitch;
    float m_trigger;
    /// <summary>
    /// Length of the closing fade in samples, half of MIN_DUR: 240 at 48000 Hz.
    /// </summary>
    float m_fadeOutSample;
    const float MIN_DUR = 0.01f;
    uint m_index;
    uint m_durationInSamples;
    bool m_isLoop;
    bool m_bTriggered;
    bool m_bFinished = true;
    EnvelopeModel m_envelope;

    public Blast()
      : base()
    {
      m_name = "Blast";
      m_bitmap = Resources.GSMI_Creature;
      m_size = Module.DEFAULT_SIZE;
      m_bIsDurationModifier = true;

      // Init plugs
      m_inputDefs.Add("trigger", new ModulePlug("trigger", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Input, new PointF(0.33f, 0)));
      m_inputDefs.Add("Amplitude", new ModulePlug("Amplitude", ModulePlug.PlugType.Control, ModulePlug.PlugDirection.Input, new PointF(0.66f,  0)));

      m_outputDefs.Add("output", new ModulePlug("output", ModulePlug.PlugType.Audio, ModulePlug.PlugDirection.Output, new PointF(0.33f, 1)));
      m_outputDefs.Add("stopped", new ModulePlug("stopped", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output,new PointF(0.66f, 1)));
        
      // Init parameters
      m_parameters.Add("Envelope", new EnvelopeParameter("Envelope","Envelope",EnvelopeParameter.EnvelopeType.FreeDrawing,Parameter.NoFlags));
      m_parameters.Add("Looping", new BooleanParameter("Looping","Determines if the envelope is looping", false, Parameter.NoFlags));
      m_parameters.Add("Variation", new NumberParameter("Variation", "Variation", "%", 0, 0, 100, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.NoFlags));
      m_parameters.Add("Duration", new NumberParameter("Duration", "Duration", "s", 0.5f, MIN_DUR, 10, NumberParameter.NumberType.Float, NumberParameter.Scale.Duration, Parameter.Flags.Random));
      m_parameters.Add("Amplitude", new NumberParameter("Amplitude", "Amplitude", "", 0.5f, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, Parameter.Flags.Random));
      m_parameters.Add("Pitch", new NumberParameter("Pitch", "Pitch", "Hz", 200, 50, 10000, NumberParameter.NumberType.Float, NumberParameter.Scale.FrequencyNarrow, Parameter.Flags.Random));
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
      float variation = (float)((NumberParameter)m_parameters["Variation"]).GetRandomValue() *(float)Globals.Patch.RandomPlay / 100;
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
      m_envelope.Duration = (float)((NumberParameter)m_parameters["Duration"]).GetRandomValue() * 1000;
      m_envelope.Looping = m_isLoop = (bool)m_parameters["Looping"].Value;
      m_envelope.Initialize(m_envelope.Points, m_envelope.Duration);
      // The length is computed for looping envelopes too, because the loop wraps on it and the
      // fade and pitch decay are measured against it.
      m_durationInSamples = (uint)((m_envelope.Duration / 1000) * Globals.Settings.SampleRate);
      m_fadeOutSample = (float)Math.Round(Globals.Settings.SampleRate * MIN_DUR * 0.5f);
      // Pitch sets the starting offset of the falling pitch; Amplitude scales the final output.
      m_pitch = ((NumberParameter)m_parameters["Pitch"]).GetRandomValue();
      m_masterVolume = ((NumberParameter)m_parameters["Amplitude"]).GetRandomValue();
      m_BlastSynth = new GameSynth.DSP.Blast();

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
          // A trigger value of 1 rebuilds everything, then sets the flags that Initialize cleared.
          Initialize();
          m_bTriggered = true;
          m_isProcessing = true;
          m_bFinished = false;
        }
      }
      else if (plugState == Module.InputPlugState.NotConnected)
      {
        // With the trigger unconnected, the run starts once, on the first call.
        if (!m_bTriggered)
        {
          m_bTriggered = true;
          m_index = 0;
          m_bFinished = false;
          m_isProcessing = true;
        }
      }

      if (!m_bTriggered || m_bFinished)
      {
        patch.InstanceOutputs[calculationIndex, 0] = 0;
        patch.InstanceOutputs[calculationIndex, 1] = 0;
        m_isProcessing = false;
        return;
      }

      // Retreive input values and set up envelope tick.

      float amplitude = 1;
      // Amplitude starts at 1; a value read from plug 1 is clamped to [0,1] before it scales the
      // envelope.
      if (GetInputPlugValue(ref patch, 1, ref inputInstances, ref amplitude))
      {
        amplitude = Limit(amplitude);
      }

      // If looping, take instance initialize.
      if (m_envelope.Looping)
      {
        // Wraps the counter into one period, the same as m_index % m_durationInSamples: with 24000
        // samples, 24000 becomes 0 and 24005 becomes 5. On each wrap to 0 a new synth starts the
        // next blast.
        m_index -= (m_index / (m_durationInSamples)) * m_durationInSamples;
        if (m_index == 0)
        {
          m_BlastSynth = new GameSynth.DSP.Blast();
        }
      }
      m_BlastSynth.Volume = m_envelope.Tick() * amplitude;
      // With 24000 samples the decay constant is 480. The added pitch is then the full m_pitch at
      // index 0, half at 480 and about 2 % at 24000, so the pitch goes from 100 + m_pitch to near
      // 100.
      float blastDecay = m_durationInSamples * 0.02f;
      m_BlastSynth.Pitch = 100+((blastDecay / (blastDecay + m_index)) * m_pitch);
      float output = m_BlastSynth.Tick() * FadeOut();

      patch.InstanceOutputs[calculationIndex, 0] = output*m_masterVolume;

      // In a non-looping run, stopped is 1 once at the duration; looping runs wrap before the
      // counter reaches it.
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
      m_BlastSynth = null;
    }

    private float Limit(float val)
    {
      return Math.Min(Math.Max(val,0),1);
    }

    /// <summary>
    /// Gain for the final samples is the remaining samples divided by m_fadeOutSample, capped at 1.
    /// With 24000 samples and a 240-sample fade, the gain is 1 up to index 23760, 0.5 at 23880 and
    /// 0 from 24000 on. The inner Min stops the unsigned subtraction from wrapping.
    /// </summary>
    private float FadeOut()
    {
      return Math.Min((m_durationInSamples - Math.Min(m_index, m_durationInSamples)) / m_fadeOutSample, 1);
    }
  }
}
