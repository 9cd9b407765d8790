using System.Collections.Generic;

using GameSynth.DSP;

namespace GameSynth.Data.Patches.VoiceFX
{
  /// <summary>
  /// An input effect that loads audio and holds the settings for its analysis.
  /// IMPORTANT NOTE: Note that in the audio data each frame contains two (or more) samples, which correspond to the left (or more) channels. Thus, the effect must be calculated for each channel, applying either the same values (tied parameters) or different values (independent ones) to each channel. Also important, the audio buffer is smaller than a second, thus several calls per second will be done to process the audio.
  /// The A2K rate is the amount of audio samples before a new control block is processed. You can check any control parameter every 'RATE' samples, with:
  /// if (index % RATE == 0) ... 
  /// The first index in audio (left channel) is 2*k, and in audio right (right channel) is 2*k+1, with k being an integer from 0 up to 'bufferSize'. Each process call the size is different, but remember to process your effect for the whole size. Consider also that the audio buffer is interleaved.
  /// </summary>
  [VoiceFXEffect(EffectTypes.Input)]
  public class VoiceFXInput : VoiceFXEffect, IExternalAudioProcessable
  {
    /// <summary>
    /// These strings are also the parameter keys read back in Initialize, so changing one breaks
    /// the lookup for patches saved with it.
    /// </summary>
    public const string KEY_AMPLITUDE_NOISE_THREHOSLD = "AmplitudeNoiseThreshold";
    public const string KEY_PITCH_NOISE_THRESHOLD = "PitchNoiseThreshold";
    public const string KEY_PITCH_SENSITIVITY = "PitchSensitivity";
    public const string KEY_NOISINESS_NOISE_THRESHOLD = "NoisinessNoiseThreshold";
    public const string KEY_NOISINESS_SENSITIVITY = "NoisiessSensitivity";

    private uint m_timeStamp;
    private uint m_duration;
    private bool m_isProcessing;

    private bool m_bReverse;
    private float[] m_gain;
    private float[] m_tuning;
    private float[] m_inputAudio;

    private SimpleOneShotPlayer m_SimpleOneShotPlayer;
    private PitchAnalysisSetting m_pitchAnalysisSetting;
    private NoisinessAnalysisSetting m_noisinessAnalysisSetting;
    private AmplitudeAnalysisSetting m_amplitudeAnalysisSetting;
    private AudioUtils.WAVFileManager m_WAVFileManager;
    private AudioUtils.ResampleCache m_resampleCache;

    private Dictionary<string, GeneralParameterInfo> m_parameterMap;

    public float[] InputAudio
    {
      get { return m_inputAudio;}
    }

    public AudioUtils.WAVFileManager WAVFileManager
    {
      get { return m_WAVFileManager; }
      set { m_WAVFileManager = value; }
    }
    public PitchAnalysisSetting PitchAnalysisSetting
    {
      get { return m_pitchAnalysisSetting; }
      set { m_pitchAnalysisSetting = value; }
    }
    public NoisinessAnalysisSetting NoisinessAnalysisSetting
    {
      get { return m_noisinessAnalysisSetting; }
      set { m_noisinessAnalysisSetting = value; }
    }
    public AmplitudeAnalysisSetting AmplitudeAnalysisSetting
    {
      get { return m_amplitudeAnalysisSetting; }
      set { m_amplitudeAnalysisSetting = value; }
    }

    public double PlaybackPosition
    {
      get
      {
        if(m_SimpleOneShotPlayer == null)
          return 0;
        return m_SimpleOneShotPlayer.GetCurrentPosition();
      }
    }
    public uint TimeStamp
    {
      get
      {
        if (m_SimpleOneShotPlayer == null)
          return 0;
        return m_SimpleOneShotPlayer.GetTimeStamp();
      }
    }

    public override System.Drawing.Image Icon
    {
      get { return null;}
    }

    public override bool IsProcessing
    {
      get { return m_isProcessing; }
    }


    /// <summary>
    /// The analysis settings are created before the parameters that take their defaults from them,
    /// so they must stay above those lines.
    /// </summary>
    public VoiceFXInput()
    {
      m_name = "Input";
      m_WAVFileManager = new AudioUtils.WAVFileManager();
      m_resampleCache = new AudioUtils.ResampleCache(false);

      m_parameters.Add("Sample", new VoiceFXStringParameter("Sample", "Wave file to be played", "", StringType.WaveFileReadPath, Parameter.NoFlags));
      m_parameters.Add("Gain", new VoiceFXNumberParameter("Gain", "Gain adjustment", "dB", 0, -96, 12, NumberParameter.NumberType.Float, NumberParameter.Scale.LogDB, VoiceFXParameter.ModulationFlags.Modulable, Parameter.AllFlags));
      m_parameters.Add("Tuning", new VoiceFXNumberParameter("Tuning", "Tuning", "cents", 0, -1200, 1200, NumberParameter.NumberType.Integer, NumberParameter.Scale.Linear, VoiceFXParameter.ModulationFlags.Modulable, Parameter.AllFlags));
      m_parameters.Add("Reverse", new BooleanParameter("Reverse", "Reverse", false, Parameter.NoFlags));
      m_pitchAnalysisSetting = new PitchAnalysisSetting();
      m_noisinessAnalysisSetting = new NoisinessAnalysisSetting();
      m_amplitudeAnalysisSetting = new AmplitudeAnalysisSetting();
      m_parameters.Add(KEY_AMPLITUDE_NOISE_THREHOSLD, new VoiceFXNumberParameter(KEY_AMPLITUDE_NOISE_THREHOSLD, "", "", m_amplitudeAnalysisSetting.NoiseFloor, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, VoiceFXParameter.ModulationFlags.None, Parameter.Flags.None));
      m_parameters.Add(KEY_PITCH_NOISE_THRESHOLD, new VoiceFXNumberParameter(KEY_PITCH_NOISE_THRESHOLD, "", "", m_pitchAnalysisSetting.NoiseFloor, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, VoiceFXParameter.ModulationFlags.None, Parameter.Flags.None));
      m_parameters.Add(KEY_PITCH_SENSITIVITY, new VoiceFXNumberParameter(KEY_PITCH_SENSITIVITY, "", "", m_pitchAnalysisSetting.Sensitivity, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, VoiceFXParameter.ModulationFlags.None, Parameter.Flags.None));
      m_parameters.Add(KEY_NOISINESS_NOISE_THRESHOLD, new VoiceFXNumberParameter(KEY_NOISINESS_NOISE_THRESHOLD, "", "", m_noisinessAnalysisSetting.NoiseFloor, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, VoiceFXParameter.ModulationFlags.None, Parameter.Flags.None));
      m_parameters.Add(KEY_NOISINESS_SENSITIVITY, new VoiceFXNumberParameter(KEY_NOISINESS_SENSITIVITY, "", "", m_noisinessAnalysisSetting.Sensitivity, 0, 1, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, VoiceFXParameter.ModulationFlags.None, Parameter.Flags.None));
    }

    public void UpdateWAVFileManager() 
    {
      // Loads the currently selected sample through the file manager; the return value is not used
      // here.
      m_WAVFileManager.GetCurrentAudioFile(m_parameters["Sample"].Value as string);
    }

    /// <summary>
    /// Returns false when the sample can't be loaded, and the rest of the setup is skipped.
    /// </summary>
    public override bool Initialize(Patch patch)
    {
      m_parameterMap = patch.GetParameterInfoOfAnInstance(m_name, m_instanceCount);

      m_bReverse = (bool)patch.GetSingleParameterValue(m_parameterMap["Reverse"]);
      
      string wavFilePath = patch.GetSingleParameterValue(m_parameterMap["Sample"]) as string;
      WaveFile wave = m_WAVFileManager.GetCurrentAudioFile(wavFilePath);
      if (wave == null)
      {
        return false;
      }

      // The file audio is resampled to the global sample rate, so the player's positions and
      // duration are counted at that rate.
      m_resampleCache.Init(wavFilePath, wave.Data, (int)wave.SampleRate);

      VoiceFXPatch voiceFXPatch = patch as VoiceFXPatch;
      m_inputAudio = m_resampleCache.Get((int)Globals.Settings.SampleRate, voiceFXPatch.IsFromCommandLine, voiceFXPatch.IsFromSketchPad);

      m_timeStamp = 0;
      // The duration is the sample count of the resampled audio, not of the file; an empty file
      // makes m_isProcessing false right away.
      m_duration = (uint)m_inputAudio.Length;
      m_isProcessing = (m_timeStamp < m_duration);
      
      m_SimpleOneShotPlayer = new SimpleOneShotPlayer(m_inputAudio, m_bReverse, m_parameterMap["Tuning"].CurrentValue, AudioUtils.DBToAmp(m_parameterMap["Gain"].CurrentValue));
      m_gain = patch.MakeControlRateBuffer();
      m_tuning = patch.MakeControlRateBuffer();
      
      // New settings objects replace the ones created in the constructor, filled from this patch's
      // stored thresholds and sensitivities.
      m_amplitudeAnalysisSetting = new AmplitudeAnalysisSetting()
      {
        NoiseFloor = (float)patch.GetSingleParameterValue(m_parameterMap[KEY_AMPLITUDE_NOISE_THREHOSLD])
      };
      m_pitchAnalysisSetting = new PitchAnalysisSetting()
      {
        Sensitivity = (float)patch.GetSingleParameterValue(m_parameterMap[KEY_PITCH_SENSITIVITY]),
        NoiseFloor = (float)patch.GetSingleParameterValue(m_parameterMap[KEY_PITCH_NOISE_THRESHOLD])
      };
      m_noisinessAnalysisSetting = new NoisinessAnalysisSetting()
      {
        Sensitivity = (float)patch.GetSingleParameterValue(m_parameterMap[KEY_NOISINESS_SENSITIVITY]),
        NoiseFloor = (float)patch.GetSingleParameterValue(m_parameterMap[KEY_NOISINESS_NOISE_THRESHOLD])
      };

      return true;
    }

    /// <summary>
    /// Unlike the other effects, this runs even for a zero-length request; the player's return
    /// value decides whether processing goes on.
    /// </summary>
    public override void Process(float[] audioData, int inputLength, out int processedLength, int channel, int a2kRate, Patch patch)
    {
      VoiceFXPatch voiceFXPatch = patch as VoiceFXPatch;

      GeneralParameterInfo gpi = m_parameterMap["Gain"];
      voiceFXPatch.GetParameterValuesFromInfo(gpi, m_gain);
      voiceFXPatch.GetModulationValues(gpi, m_gain);
      // Gain is converted from dB to linear for the player, but tuning stays in cents.
      AudioUtils.DBToLinear(m_gain);

      gpi = m_parameterMap["Tuning"];
      voiceFXPatch.GetParameterValuesFromInfo(gpi, m_tuning);
      voiceFXPatch.GetModulationValues(gpi, m_tuning);

      processedLength = m_SimpleOneShotPlayer.Process(audioData, channel, m_gain, m_tuning, a2kRate);

      // Once the player returns 0, the input reports it has finished, for example at the end of a
      // one-shot sample.
      m_isProcessing = (processedLength > 0);
    }

    public override bool Terminate()
    {
      m_gain = null;
      m_tuning = null;
      m_SimpleOneShotPlayer = null;
      m_parameterMap = null;
      m_inputAudio = null;
      return true;
    }
  }
}
