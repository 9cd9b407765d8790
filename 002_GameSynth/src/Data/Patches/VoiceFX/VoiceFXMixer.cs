using System.Collections.Generic;
using System.Drawing;

using GameSynth.DSP;

namespace GameSynth.Data.Patches.VoiceFX
{
  /// <summary>
  /// An effect that mixes one loop with the rest of the channel.
  /// IMPORTANT NOTE: Note that in the audio data each frame contains two (or more) samples, which correspond to the left (or more) channels. Thus, the effect must be calculated for each channel, applying either the same values (tied parameters) or different values (independent ones) to each channel. Also important, the audio buffer is smaller than a second, thus several calls per second will be done to process the audio.
  /// The A2K rate is the amount of audio samples before a new control block is processed. You can check any control parameter every 'RATE' samples, with:
  /// if (index % RATE == 0) ... 
  /// The first index in audio (left channel) is 2*k, and in audio right (right channel) is 2*k+1, with k being an integer from 0 up to 'bufferSize'. Each process call the size is different, but remember to process your effect for the whole size. Consider also that the audio buffer is interleaved.
  /// </summary>
  [VoiceFXEffect(EffectTypes.AudioProcessor)]
  public class VoiceFXMixer : VoiceFXEffect, IExternalAudioProcessable
  {                           
    private bool  m_isProcessing;

    private FastLoop m_fastLoop;
    private float[] m_gainBuffer;
    private float[] m_tuningBuffer;
    private float[] m_grooveBuffer;

    private Dictionary<string, GeneralParameterInfo> m_parameterMap;
    private AudioUtils.WAVFileManager m_WAVFileManager;
    private bool m_hasAudioFile;
    private AudioUtils.ResampleCache m_resampleCache;

    public AudioUtils.WAVFileManager WAVFileManager
    {
      get { return m_WAVFileManager; }
      set { m_WAVFileManager = value; }
    }

    public VoiceFXMixer()
    {
      m_name = "Mixer";
      m_WAVFileManager = new AudioUtils.WAVFileManager();
      // This resample cache is built with true and the input's with false, so the two caches are
      // set up differently.
      m_resampleCache = new AudioUtils.ResampleCache(true);

      m_parameters.Add("Sample", new VoiceFXStringParameter("Sample", "Wave file to be played", "", StringType.WaveFileReadPath, Parameter.NoFlags));
      m_parameters.Add("Gain", new VoiceFXNumberParameter("Gain", "Gain", "dB", 0, -96, 12, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, VoiceFXParameter.ModulationFlags.Modulable, Parameter.AllFlags));
      m_parameters.Add("Tuning", new VoiceFXNumberParameter("Tuning", "Tuning", "cents", 0, -1200, 1200, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, VoiceFXParameter.ModulationFlags.Modulable, Parameter.AllFlags));
      m_parameters.Add("Looping", new BooleanParameter("Looping", "Looping", false, Parameter.NoFlags));
    }

    public void UpdateWAVFileManager()
    {
      m_WAVFileManager.GetCurrentAudioFile(m_parameters["Sample"].Value as string);
    }

    public override Image Icon
    {
      get { return Properties.Resources.GS_VoiceFX_LB_Icon_Mixer; }
    }    

    public override bool IsProcessing
    {
      get { return m_isProcessing; }
    }

    public override bool Initialize(Patch patch)
    {
      m_parameterMap = patch.GetParameterInfoOfAnInstance(m_name, m_instanceCount);
      
      string wavFilePath = patch.GetSingleParameterValue(m_parameterMap["Sample"]) as string;
      WaveFile wave = m_WAVFileManager.GetCurrentAudioFile(wavFilePath);
      // A missing sample is not an error: Initialize still succeeds, and Process then leaves the
      // audio unchanged.
      m_hasAudioFile = (wave != null);
      if (m_hasAudioFile)
      {
        VoiceFXPatch voiceFXPatch = patch as VoiceFXPatch;
        m_resampleCache.Init(wavFilePath, wave.Data, (int)wave.SampleRate);
        float[] inputAudio = m_resampleCache.Get((int)Globals.Settings.SampleRate, voiceFXPatch.IsFromCommandLine, voiceFXPatch.IsFromSketchPad);

        bool looping = (bool)patch.GetSingleParameterValue(m_parameterMap["Looping"]);
        m_fastLoop = new DSP.FastLoop(inputAudio, looping, AudioUtils.DBToAmp(m_parameterMap["Gain"].CurrentValue), m_parameterMap["Tuning"].CurrentValue);
        // The loop writes one value per frame, so this buffer uses the audio-rate size, not the
        // control-rate size.
        m_grooveBuffer = patch.MakeAudioRateBuffer();
        m_gainBuffer = patch.MakeControlRateBuffer();
        m_tuningBuffer = patch.MakeControlRateBuffer();
      }
      
      m_isProcessing = false;
      return true;
    }

    public override void Process(float[] audioData, int inputLength, out int processedLength, int channel, int a2kRate, Patch patch)
    {
      m_isProcessing = inputLength > 0;
      if (m_isProcessing && m_hasAudioFile)
      {
        VoiceFXPatch voiceFXPatch = patch as VoiceFXPatch;

        GeneralParameterInfo gpi = m_parameterMap["Gain"];
        voiceFXPatch.GetParameterValuesFromInfo(gpi, m_gainBuffer);
        voiceFXPatch.GetModulationValues(gpi, m_gainBuffer);

        AudioUtils.DBToLinear(m_gainBuffer);

        gpi = m_parameterMap["Tuning"];
        voiceFXPatch.GetParameterValuesFromInfo(gpi, m_tuningBuffer);
        voiceFXPatch.GetModulationValues(gpi, m_tuningBuffer);

        // Returns how many frames the loop produced; a loop that is not looping can return fewer
        // than the block holds.
        int lengthInFrames = m_fastLoop.Process(m_grooveBuffer, m_gainBuffer, m_tuningBuffer, a2kRate);
        // Only frames present in both sources are mixed. For example, 1024 stereo samples make 512
        // frames; if the loop gives 300 frames, the last 212 frames stay unmixed.
        int frames = System.Math.Min(inputLength / channel, lengthInFrames);
        for (int frameIndex = 0; frameIndex < frames; ++frameIndex)
        {
          int sampleIndex = frameIndex * channel;
          // The first channel plus the loop is written to every channel, so the mixed output is
          // mono.
          float mixed = audioData[sampleIndex] + m_grooveBuffer[frameIndex];
          
          for (int c = 0; c < channel; ++c)
          {
            audioData[sampleIndex + c] = mixed;
          }
        }
      }
      processedLength = inputLength;
    }

    public override bool Terminate()
    {
      m_fastLoop = null;
      m_parameterMap = null;
      m_gainBuffer = null;
      m_tuningBuffer = null;
      m_grooveBuffer = null;
      return true;
    }
  }
}
