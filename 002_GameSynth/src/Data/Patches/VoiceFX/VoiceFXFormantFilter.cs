using System.Collections.Generic;
using System.Drawing;

using GameSynth.DSP;

namespace GameSynth.Data.Patches.VoiceFX
{
  /// <summary>
  /// An effect that morphs between two vowel sets of formants.
  /// IMPORTANT NOTE: Note that in the audio data each frame contains two (or more) samples, which correspond to the left (or more) channels. Thus, the effect must be calculated for each channel, applying either the same values (tied parameters) or different values (independent ones) to each channel. Also important, the audio buffer is smaller than a second, thus several calls per second will be done to process the audio.
  /// The A2K rate is the amount of audio samples before a new control block is processed. You can check any control parameter every 'RATE' samples, with:
  /// if (index % RATE == 0) ... 
  /// The first index in audio (left channel) is 2*k, and in audio right (right channel) is 2*k+1, with k being an integer from 0 up to 'bufferSize'. Each process call the size is different, but remember to process your effect for the whole size. Consider also that the audio buffer is interleaved.
  /// </summary>
  [VoiceFXEffect(EffectTypes.AudioProcessor)]
  public class VoiceFXFormantFilter : VoiceFXEffect
  {
    /// <summary>
    /// Both vowel selectors share VOWEL_TYPES, so an option index is also a column index into the
    /// F1, F2 and F3 tables.
    /// </summary>
    public VoiceFXFormantFilter()
    {
      m_name = "Formant Filter";

      m_parameters.Add("Vowel 1", new EnumParameter("Vowel 1", "Formants for first vowel", "", 0, VOWEL_TYPES, Parameter.NoFlags));
      m_parameters.Add("Vowel 2", new EnumParameter("Vowel 2", "Formants for second vowel", "", 1, VOWEL_TYPES, Parameter.NoFlags));
      m_parameters.Add("Morphing", new VoiceFXNumberParameter("Morphing", "Morphing between the two sets of formants", "", 0.0f, 0.0f, 1.0f, NumberParameter.NumberType.Float, NumberParameter.Scale.Linear, VoiceFXParameter.ModulationFlags.Modulable, Parameter.AllFlags));
    }

    /// <summary>
    /// The order here must match the columns of F1, F2 and F3: ten vowels for each of Male, Female
    /// and Child, 30 entries in all.
    /// </summary>
    public static readonly string[] VOWEL_TYPES = {
      "Male /iy/",
      "Male /i/",
      "Male /e/",
      "Male /ae/",
      "Male /a/",
      "Male /ow/",
      "Male /u/",
      "Male /oo/",
      "Male /uh/",
      "Male /er/",
      "Female /iy/",
      "Female /i/",
      "Female /e/",
      "Female /ae/",
      "Female /a/",
      "Female /ow/",
      "Female /u/",
      "Female /oo/",
      "Female /uh/",
      "Female /er/",
      "Child /iy/",
      "Child /i/",
      "Child /e/",
      "Child /ae/",
      "Child /a/",
      "Child /ow/",
      "Child /u/",
      "Child /oo/",
      "Child /uh/",
      "Child /er/",
    };

    /// <summary>
    /// Formant frequencies in Hz, one column per entry in VOWEL_TYPES; each table must keep exactly
    /// 30 values.
    /// </summary>
    private static readonly float[] F1 =
    {
      /*Male*/ 270.0f, 400, 530, 660, 730, 570, 440, 300, 640, 490,
      /*Female*/ 300.0f, 430, 600, 860, 850, 590, 470, 370, 760, 500,
      /*Child*/ 370.0f, 530, 700, 1000, 1030, 680, 560, 430, 850, 560,
    };
    private static readonly float[] F2 =
    {
      /*Male*/ 2300.0f, 2000, 1850, 1700, 1100, 850, 1000, 850, 1200, 1350,
      /*Female*/ 2800.0f, 2500, 2350, 2050, 1200, 900, 1150, 950, 1400, 1650,
      /*Child*/ 3200.0f, 2750, 2600, 2300, 1350, 1050, 1400, 1150, 1600, 1650,
    };
    private static readonly float[] F3 =
    {
      /*Male*/ 3000.0f, 2550, 2500, 2400, 2450, 2400, 2250, 2250, 2400, 1700,
      /*Female*/ 3300.0f, 3100, 3000, 2850, 2800, 2700, 2700, 2650, 2800, 1950,
      /*Child*/ 3700.0f, 3600, 3550, 3300, 3200, 3200, 3300, 3250, 3350, 2150,
    };
    /// <summary>
    /// Row bp holds the centre frequencies for band-pass filter bp, so this array needs NUM_BP
    /// rows.
    /// </summary>
    private static readonly float[][] FORMANTS = { F1, F2, F3 };

    public override Image Icon
    {
      get { return Properties.Resources.GS_VoiceFX_LB_Icon_FormantFilter; }
    }

    const uint NUM_BP = 3;
    private bool m_isProcessing;
    public override bool IsProcessing
    {
      get { return m_isProcessing; }
    }
    private DSP.Bandpass[] m_bandpass = new DSP.Bandpass[NUM_BP];
    private Dictionary<string, GeneralParameterInfo> m_parameterMap;

    private float[] m_morphBuffer;
    private short m_vowel1 = -1;
    private short m_vowel2 = -1;
    
    public override bool Initialize(Patch patch)
    {
      m_parameterMap = patch.GetParameterInfoOfAnInstance(m_name, m_instanceCount);

      for (uint i = 0; i < NUM_BP; ++i)
      {
        m_bandpass[i] = new DSP.Bandpass();
      }
      
      // The vowels are read once here, so only the morph amount can change during a render.
      m_vowel1 = patch.GetEnumParameterValueFromInfo(m_parameterMap["Vowel 1"]);
      m_vowel2 = patch.GetEnumParameterValueFromInfo(m_parameterMap["Vowel 2"]);
      m_morphBuffer = patch.MakeControlRateBuffer();
      m_isProcessing = false;
      return true;
    }

    public override void Process(float[] audioData, int inputLength, out int processedLength, int channel, int a2kRate, Patch patch)
    {
      m_isProcessing = inputLength > 0;
      if (m_isProcessing)
      {
        VoiceFXPatch voiceFXPatch = patch as VoiceFXPatch;

        GeneralParameterInfo gpi = m_parameterMap["Morphing"];
        voiceFXPatch.GetParameterValuesFromInfo(gpi, m_morphBuffer);
        voiceFXPatch.GetModulationValues(gpi, m_morphBuffer);

        // Steps one frame at a time, with channel as the number of interleaved samples per frame;
        // only the first sample of each frame is filtered.
        for (int i = 0; i < inputLength; i += channel)
        {
          float accumulatedSignal = 0.0f;
          float sampleIn = audioData[i];
          // Converts the sample index to a control block: the frame index divided by a2kRate. For
          // example, i = 512 with 2 channels and a2kRate 64 gives block 4.
          float morph = m_morphBuffer[i / channel / a2kRate];

          for (uint bp = 0; bp < NUM_BP; ++bp)
          {
            // Linear interpolation between the two vowels: morph 0 gives Vowel 1 and morph 1 gives
            // Vowel 2. For example, with F1 values 270 and 400, morph 0.5 gives 335 Hz.
            float formant = FORMANTS[bp][m_vowel1] + morph * (FORMANTS[bp][m_vowel2] - FORMANTS[bp][m_vowel1]);
            m_bandpass[bp].SetFrequency(formant);
            // Each higher band gets a lower weight: 1.0, then 0.77, then 0.54.
            float resonance = 1.0f - bp * 0.23f;
            accumulatedSignal += resonance * m_bandpass[bp].Tick(sampleIn);
          }

          // The filtered mono signal is copied to every channel of the frame, so the output is the
          // same on all channels.
          for (int c = 0; c < channel; ++c)
          {
            audioData[i + c] = accumulatedSignal;
          }
        }
      }
      processedLength = inputLength;
    }

    public override bool Terminate()
    {
      for (uint i = 0; i < NUM_BP; ++i)
      {
        m_bandpass[i] = null;
      }
      m_morphBuffer = null;
      m_parameterMap = null;
      return true;
    }
  }
}
