using System.Collections.Generic;
using System.Drawing;

namespace GameSynth.Data.Patches.VoiceFX
{
  /// <summary>
  /// An output effect that applies a final gain to the audio it receives.
  /// IMPORTANT NOTE: Note that in the audio data each frame contains two (or more) samples, which correspond to the left (or more) channels. Thus, the effect must be calculated for each channel, applying either the same values (tied parameters) or different values (independent ones) to each channel. Also important, the audio buffer is smaller than a second, thus several calls per second will be done to process the audio.
  /// The A2K rate is the amount of audio samples before a new control block is processed. You can check any control parameter every 'RATE' samples, with:
  /// if (index % RATE == 0) ... 
  /// The first index in audio (left channel) is 2*k, and in audio right (right channel) is 2*k+1, with k being an integer from 0 up to 'bufferSize'. Each process call the size is different, but remember to process your effect for the whole size. Consider also that the audio buffer is interleaved.
  /// </summary>
  [VoiceFXEffect(EffectTypes.Output)]
  public class VoiceFXOutput : VoiceFXEffect
  {
    public VoiceFXOutput()
    {
      m_name = "Output";

      m_parameters.Add("Gain", new VoiceFXNumberParameter("Gain", "Gain adjustment", "dB", 0, -96, 12, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, VoiceFXParameter.ModulationFlags.Modulable, Parameter.AllFlags));
    }

    public override Image Icon
    {
      get { return null; }
    }

    private bool m_isProcessing;
    public override bool IsProcessing
    {
      get { return m_isProcessing; }
    }

    private Dictionary<string, GeneralParameterInfo> m_parameterMap;
    private float[] m_gain = null;
    /// <summary>
    /// Linear gain carried from one block to the next so ApplyGain can ramp without steps at block
    /// boundaries.
    /// </summary>
    private float m_lastGain;

    public override bool Initialize(Patch patch)
    {
      m_parameterMap = patch.GetParameterInfoOfAnInstance(m_name, m_instanceCount);
      m_gain = patch.MakeControlRateBuffer();
      m_lastGain = AudioUtils.DBToAmp(m_parameterMap["Gain"].CurrentValue);      
      
      return true;
    }

    public override void Process(float[] audioData, int inputLength, out int processedLength, int channel, int a2kRate, Patch patch)
    {
      // processedLength is set before the branch because it is an out parameter and must be
      // assigned on every path.
      m_isProcessing = (inputLength != 0);
      processedLength = inputLength;

      if (m_isProcessing)
      {
        VoiceFXPatch voiceFXPatch = patch as VoiceFXPatch;

        GeneralParameterInfo gpi = m_parameterMap["Gain"];
        patch.GetParameterValuesFromInfo(gpi, m_gain);
        voiceFXPatch.GetModulationValues(gpi, m_gain);

        // The buffer is in dB until this call; ApplyGain expects linear values.
        AudioUtils.DBToLinear(m_gain);
        AudioUtils.ApplyGain(audioData, channel, a2kRate, m_gain, ref m_lastGain);
      }
    }

    public override bool Terminate()
    {
      m_parameterMap = null;
      m_gain = null;
      return true;
    }
  }
}
