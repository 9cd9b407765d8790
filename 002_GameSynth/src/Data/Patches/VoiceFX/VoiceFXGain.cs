using System.Collections.Generic;
using System.Drawing;

namespace GameSynth.Data.Patches.VoiceFX
{
  /// <summary>
  /// An effect that adds some gain.
  /// IMPORTANT NOTE: Note that in the audio data each frame contains two (or more) samples, which correspond to the left (or more) channels. Thus, the effect must be calculated for each channel, applying either the same values (tied parameters) or different values (independent ones) to each channel. Also important, the audio buffer is smaller than a second, thus several calls per second will be done to process the audio.
  /// The A2K rate is the amount of audio samples before a new control block is processed. You can check any control parameter every 'RATE' samples, with:
  /// if (index % RATE == 0) ... 
  /// The first index in audio (left channel) is 2*k, and in audio right (right channel) is 2*k+1, with k being an integer from 0 up to 'bufferSize'. Each process call the size is different, but remember to process your effect for the whole size. Consider also that the audio buffer is interleaved.
  /// </summary>
  [VoiceFXEffect(EffectTypes.AudioProcessor)]
  public class VoiceFXGain : VoiceFXEffect
  {
    public VoiceFXGain()
    {
      m_name = "Gain";

      // The range is -96 to +12 dB, with a default of 0 dB, which is unity gain.
      m_parameters.Add("Gain", new VoiceFXNumberParameter("Gain", "Gain in dB", "dB", -0, -96, 12, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, VoiceFXParameter.ModulationFlags.Modulable, Parameter.AllFlags));
    }

    public override Image Icon
    {
      get { return Properties.Resources.GS_VoiceFX_LB_Icon_Gain; }
    }

    private bool m_isProcessing;
    public override bool IsProcessing
    {
      get { return m_isProcessing; }
    }
    private float[] m_gainBuffer = null;
    private Dictionary<string, GeneralParameterInfo> m_parameterMap;
    /// <summary>
    /// Holds the linear gain reached at the end of the last block, so ApplyGain can continue from
    /// it and the gain has no jump at block boundaries.
    /// </summary>
    private float m_lastGain;

    public override bool Initialize(Patch patch)
    {
      m_parameterMap = patch.GetParameterInfoOfAnInstance(m_name, m_instanceCount);

      m_isProcessing = false;
      m_gainBuffer = patch.MakeControlRateBuffer();
      // The starting value comes from the unmodulated current setting, in linear amplitude to
      // match the converted buffer.
      m_lastGain = AudioUtils.DBToAmp(m_parameterMap["Gain"].CurrentValue);
      return true;
    }

    public override void Process(float[] audioData, int inputLength, out int processedLength, int channel, int a2kRate, Patch patch)
    {
      m_isProcessing = inputLength > 0;
      if (m_isProcessing)
      {
        VoiceFXPatch voiceFXPatch = patch as VoiceFXPatch;

        GeneralParameterInfo gpi = m_parameterMap["Gain"];
        voiceFXPatch.GetParameterValuesFromInfo(gpi, m_gainBuffer);
        voiceFXPatch.GetModulationValues(gpi, m_gainBuffer);

        // The buffer holds dB values up to this point; ApplyGain needs linear amplitudes.
        AudioUtils.DBToLinear(m_gainBuffer);
        AudioUtils.ApplyGain(audioData, channel, a2kRate, m_gainBuffer, ref m_lastGain);
      }
      processedLength = inputLength;
    }

    public override bool Terminate()
    {
      m_parameterMap = null;
      m_gainBuffer = null;
      return true;
    }

  }
}
