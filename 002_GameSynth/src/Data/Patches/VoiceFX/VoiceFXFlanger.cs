using System.Collections.Generic;
using System.Drawing;

namespace GameSynth.Data.Patches.VoiceFX
{
  /// <summary>
  /// An effect that adds a flanger effect.
  /// IMPORTANT NOTE: Note that in the audio data each frame contains two (or more) samples, which correspond to the left (or more) channels. Thus, the effect must be calculated for each channel, applying either the same values (tied parameters) or different values (independent ones) to each channel. Also important, the audio buffer is smaller than a second, thus several calls per second will be done to process the audio.
  /// The A2K rate is the amount of audio samples before a new control block is processed. You can check any control parameter every 'RATE' samples, with:
  /// if (index % RATE == 0) ... 
  /// The first index in audio (left channel) is 2*k, and in audio right (right channel) is 2*k+1, with k being an integer from 0 up to 'bufferSize'. Each process call the size is different, but remember to process your effect for the whole size. Consider also that the audio buffer is interleaved.
  /// </summary>
  [VoiceFXEffect(EffectTypes.AudioProcessor)]
  public class VoiceFXFlanger : VoiceFXEffect
  {
    /// <summary>
    /// Registers the parameters by name; Initialize and Process read them back through the
    /// parameter map with the same keys, so a renamed key must change in all three places.
    /// </summary>
    public VoiceFXFlanger()
    {
      m_name = "Flanger";
      
      m_parameters.Add("Input Highpass", new VoiceFXNumberParameter("Input Highpass", "Input Highpass Cutoff", "Hz", 500.0f, 20.0f, 5000.0f, NumberParameter.NumberType.Integer, NumberParameter.Scale.FrequencyNarrow, VoiceFXParameter.ModulationFlags.None, Parameter.NoFlags));
      m_parameters.Add("Voices", new VoiceFXNumberParameter("Voices", "Number of delayed voices", "", 1.0f, 1.0f, 5.0f, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, VoiceFXParameter.ModulationFlags.None, Parameter.NoFlags));
      m_parameters.Add("Delay", new VoiceFXNumberParameter("Delay", "Delay time", "ms", 1.0f, 0.1f, 10.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, VoiceFXParameter.ModulationFlags.None, Parameter.NoFlags));
      // The option order here must match the shapes array built in Initialize, since the selected
      // index is used directly as a position in that array.
      m_parameters.Add("LFO Shape", new EnumParameter("LFO Shape", "Shape of the LFO", "", 0, new string[] { "Sine", "Triangle" }, Parameter.NoFlags));
      // Only LFO Rate, Depth, Feedback and Dry/Wet Mix are modulable; the other settings are read
      // once at Initialize and stay fixed for the whole render.
      m_parameters.Add("LFO Rate", new VoiceFXNumberParameter("LFO Rate", "Rate of the LFO", "Hz", 1.0f, 0.1f, 10.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Exp1Center, VoiceFXParameter.ModulationFlags.Modulable, Parameter.AllFlags));
      m_parameters.Add("Depth", new VoiceFXNumberParameter("Depth", "Depth of the modulation", "%", 20.0f, 1.0f, 100.0f, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, VoiceFXParameter.ModulationFlags.Modulable, Parameter.AllFlags));
      m_parameters.Add("Feedback", new VoiceFXNumberParameter("Feedback", "Amount of feedback", "%", 30.0f, 1.0f, 100.0f, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, VoiceFXParameter.ModulationFlags.Modulable, Parameter.AllFlags));
      m_parameters.Add("Dry/Wet Mix", new VoiceFXNumberParameter("Dry/Wet Mix", "Mix between wet and dry signals", "%", 50.0f, 0.0f, 100.0f, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, VoiceFXParameter.ModulationFlags.Modulable, Parameter.AllFlags));
    }

    public override Image Icon
    {
      get { return Properties.Resources.GS_VoiceFX_LB_Icon_Flanger; }
    }

    private bool m_isProcessing;
    public override bool IsProcessing
    {
      get { return m_isProcessing; }
    }

    private GameSynth.DSP.Flanger m_flanger;
    private Dictionary<string, GeneralParameterInfo> m_parameterMap;

    private float[] m_lfoRateBuffer;
    private float[] m_feedbackBuffer;
    private float[] m_depthBuffer;
    private float[] m_dryWetMixBuffer;

    /// <summary>
    /// Builds the flanger from the current parameter values and gives it the four control-rate
    /// buffers it reads during processing.
    /// </summary>
    public override bool Initialize(Patch patch)
    {
      m_parameterMap = patch.GetParameterInfoOfAnInstance(m_name, m_instanceCount);

      float inputHighpass = m_parameterMap["Input Highpass"].CurrentValue;
      uint voices = (uint)m_parameterMap["Voices"].CurrentValue;
      float delay = m_parameterMap["Delay"].CurrentValue;
      // Index 0 is Sine and 1 is Triangle, in the same order as the "LFO Shape" options; adding a
      // shape means extending both lists together.
      GameSynth.DSP.Flanger.FlangerShape[] shapes = { GameSynth.DSP.Flanger.FlangerShape.Sine, GameSynth.DSP.Flanger.FlangerShape.Triangle };
      GameSynth.DSP.Flanger.FlangerShape shape = shapes[patch.GetEnumParameterValueFromInfo(m_parameterMap["LFO Shape"])];
      float rate = m_parameterMap["LFO Rate"].CurrentValue;
      float depth = m_parameterMap["Depth"].CurrentValue;
      float feedback = m_parameterMap["Feedback"].CurrentValue;
      float dryWet = m_parameterMap["Dry/Wet Mix"].CurrentValue;
      // The Delay parameter is in milliseconds and the flanger takes seconds, so 1 ms becomes
      // 0.001.
      m_flanger = new GameSynth.DSP.Flanger(inputHighpass, voices, delay / 1000, shape, rate, depth, feedback, dryWet);
      m_flanger.InitForBlockProcessing(patch.GetControlBufferSize());
      m_isProcessing = false;

      m_lfoRateBuffer = patch.MakeControlRateBuffer();
      m_feedbackBuffer = patch.MakeControlRateBuffer();
      m_depthBuffer = patch.MakeControlRateBuffer();
      m_dryWetMixBuffer = patch.MakeControlRateBuffer();

      // The flanger keeps these array references, so Process refills the same arrays in place
      // rather than assigning new ones.
      m_flanger.LFORateBuffer = m_lfoRateBuffer;
      m_flanger.FeedbackBuffer = m_feedbackBuffer;
      m_flanger.LFODepthBuffer = m_depthBuffer;
      m_flanger.DryWetMixBuffer = m_dryWetMixBuffer;
      return true;
    }

    /// <summary>
    /// On an empty block nothing is read or processed, IsProcessing turns false and the input
    /// length is passed through unchanged.
    /// </summary>
    public override void Process(float[] audioData, int inputLength, out int processedLength, int channel, int a2kRate, Patch patch)
    {
      m_isProcessing = inputLength > 0;
      if (m_isProcessing)
      {
        VoiceFXPatch voiceFXPatch = patch as VoiceFXPatch;

        GeneralParameterInfo gpi = m_parameterMap["LFO Rate"];
        // The base values go in first and the modulation is then applied over them, so this order
        // must not be swapped.
        voiceFXPatch.GetParameterValuesFromInfo(gpi, m_lfoRateBuffer);
        voiceFXPatch.GetModulationValues(gpi, m_lfoRateBuffer);

        gpi = m_parameterMap["Feedback"];
        voiceFXPatch.GetParameterValuesFromInfo(gpi, m_feedbackBuffer);
        voiceFXPatch.GetModulationValues(gpi, m_feedbackBuffer);

        gpi = m_parameterMap["Depth"];
        voiceFXPatch.GetParameterValuesFromInfo(gpi, m_depthBuffer);
        voiceFXPatch.GetModulationValues(gpi, m_depthBuffer);

        gpi = m_parameterMap["Dry/Wet Mix"];
        voiceFXPatch.GetParameterValuesFromInfo(gpi, m_dryWetMixBuffer);
        voiceFXPatch.GetModulationValues(gpi, m_dryWetMixBuffer);
        
        // The buffers above must be filled before this call, because the flanger reads them during
        // the call.
        m_flanger.ProcessFirstChannel(audioData, inputLength, channel, a2kRate);
           
      }
      processedLength = inputLength;
    }

    public override bool Terminate()
    {
      m_flanger = null;
      m_parameterMap = null;

      m_lfoRateBuffer = null;
      m_feedbackBuffer = null;
      m_depthBuffer = null;
      m_dryWetMixBuffer = null;
      return true;
    }
  }
}
