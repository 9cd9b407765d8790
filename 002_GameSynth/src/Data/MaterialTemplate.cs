/*
 * Describes a family of materials as min/max ranges that MaterialFactory samples from. Each of its
 * two parts is gated by an on flag: a modal part (mode count, frequency, amplitude and damping
 * ranges) and a noise part (duration, hard and soft amplitude, soft density and attenuation,
 * frequency and bandwidth ranges). The parameterless constructor keeps the field initializers
 * below as defaults with both parts off; the full constructor overwrites every field. Properties
 * set values without checks, so the caller must keep each min at or below its max.
 */
namespace GameSynth.Data
{
  public class MaterialTemplate
  {
    private string m_name = "";

    /// <summary>
    /// Defaults to false; with it off the factory produces no modes and leaves the modal fields of
    /// Material at 0.
    /// </summary>
    private bool m_bModesOn;

    /// <summary>
    /// The factory's ushort sampler treats max as exclusive, so these defaults give 2 to 29 modes.
    /// MaxModes must not be below MinModes, or the draw throws.
    /// </summary>
    private ushort m_minModes = 2, m_maxModes = 30;
    /// <summary>
    /// MinFreq also becomes Material.ModesBasePitch, and max minus min becomes the pitch spread,
    /// 9990 for these defaults.
    /// </summary>
    private float m_modesMinFreq = 10.0f, m_modesMaxFreq = 10000.0f;
    private float m_modesMinAmp = 0.001f, m_modesMaxAmp = 1.0f;
    private float m_modesMinDamp = 1f, m_modesMaxDamp = 100.0f;

    /// <summary>
    /// When true, the factory samples the duration, hard and soft amplitude, soft density and soft
    /// attenuation ranges.
    /// </summary>
    private bool m_bNoiseOn;

    /// <summary>
    /// Equal min and max, as in most of these defaults, fix the sampled value.
    /// </summary>
    private float m_noiseMinHardAmp = 1.0f, m_noiseMaxHardAmp = 1.0f;
    private float m_noiseMinSoftAmp = 1.0f, m_noiseMaxSoftAmp = 1.0f;

    private float m_noiseMinSoftDensity = 1.0f, m_noiseMaxSoftDensity = 1.0f;
    private float m_noiseMinSoftAttenuation = 1.0f;
    private float m_noiseMaxSoftAttenuation = 1.0f;

    /// <summary>
    /// Bounds the factory's draw for Material.NoiseDuration; with these equal defaults it is fixed
    /// at 0.2.
    /// </summary>
    private float m_noiseMinDuration = 0.2f, m_noiseMaxDuration = 0.2f;
    private float m_noiseMinFreq = 500.0f, m_noiseMaxFreq = 500.0f;

    private float m_noiseMinBW = 1.0f, m_noiseMaxBW = 1.0f;

    public MaterialTemplate()
    {
    }

    /// <summary>
    /// Parameter order differs from field order: the noise duration pair comes right after
    /// bNoiseOn, ahead of the hard-amp pair, and the factory's positional calls rely on this order.
    /// </summary>
    public MaterialTemplate(string name,
      bool bModesOn,
      ushort minModes, ushort maxModes,
      float minFreq, float maxFreq,
      float minAmp, float maxAmp,
      float minDamp, float maxDamp,
      bool bNoiseOn,
      float noiseMinDur, float noiseMaxDur,
      float noiseMinHardAmp, float noiseMaxHardAmp,
      float noiseMinSoftAmp, float noiseMaxSoftAmp,
      float noiseMinSoftDensity, float noiseMaxSoftDensity,
      float noiseMinSoftAttenuation, float noiseMaxSoftAttenuation,
      float noiseMinFreq, float noiseMaxFreq,
      float noiseMinBW, float noiseMaxBW
      )
    {
      m_name = name;

      m_bModesOn = bModesOn;

      m_minModes = minModes;
      m_maxModes = maxModes;

      m_modesMinFreq = minFreq;
      m_modesMaxFreq = maxFreq;

      m_modesMinAmp = minAmp;
      m_modesMaxAmp = maxAmp;

      m_modesMinDamp = minDamp;
      m_modesMaxDamp = maxDamp;

      m_bNoiseOn = bNoiseOn;

      m_noiseMinHardAmp = noiseMinHardAmp;
      m_noiseMaxHardAmp = noiseMaxHardAmp;

      m_noiseMinSoftAmp = noiseMinSoftAmp;
      m_noiseMaxSoftAmp = noiseMaxSoftAmp;

      m_noiseMinSoftDensity = noiseMinSoftDensity;
      m_noiseMaxSoftDensity = noiseMaxSoftDensity;

      m_noiseMinSoftAttenuation = noiseMinSoftAttenuation;
      m_noiseMaxSoftAttenuation = noiseMaxSoftAttenuation;

      m_noiseMinDuration = noiseMinDur;
      m_noiseMaxDuration = noiseMaxDur;

      m_noiseMinFreq = noiseMinFreq;
      m_noiseMaxFreq = noiseMaxFreq;

      m_noiseMinBW = noiseMinBW;
      m_noiseMaxBW = noiseMaxBW;
    }

    #region Property accessors

    public string Name
    {
      get { return m_name; }
      set { m_name = value; }
    }

    #region Modal Impact Sound

    public bool ModesOn
    {
      get { return m_bModesOn; }
      set { m_bModesOn = value; }
    }

    /// <summary>
    /// Inclusive lower bound of the mode count in the factory's sampler.
    /// </summary>
    public ushort MinModes
    {
      get { return m_minModes; }
      set { m_minModes = value; }
    }

    /// <summary>
    /// Exclusive upper bound of the mode count in the factory's sampler.
    /// </summary>
    public ushort MaxModes
    {
      get { return m_maxModes; }
      set { m_maxModes = value; }
    }

    public float ModesMinFreq
    {
      get { return m_modesMinFreq; }
      set { m_modesMinFreq = value; }
    }

    public float ModesMaxFreq
    {
      get { return m_modesMaxFreq; }
      set { m_modesMaxFreq = value; }
    }

    public float ModesMinDamp
    {
      get { return m_modesMinDamp; }
      set { m_modesMinDamp = value; }
    }

    public float ModesMaxDamp
    {
      get { return m_modesMaxDamp; }
      set { m_modesMaxDamp = value; }
    }

    public float ModesMinAmp

    {
      get { return m_modesMinAmp; }
      set { m_modesMinAmp = value; }
    }

    public float ModesMaxAmp
    {
      get { return m_modesMaxAmp; }
      set { m_modesMaxAmp = value; }
    }
    #endregion

    #region Noise Impact Sound

    public bool NoiseOn
    {
      get { return m_bNoiseOn; }
      set { m_bNoiseOn = value; }
    }

    /// <summary>
    /// A range that starts at 0 lets the factory skip the noise band and use the half-sine
    /// envelope.
    /// </summary>
    public float NoiseMinHardAmp
    {
      get { return m_noiseMinHardAmp; }
      set { m_noiseMinHardAmp = value; }
    }

    public float NoiseMaxHardAmp
    {
      get { return m_noiseMaxHardAmp; }
      set { m_noiseMaxHardAmp = value; }
    }

    public float NoiseMinSoftAmp
    {
      get { return m_noiseMinSoftAmp; }
      set { m_noiseMinSoftAmp = value; }
    }

    public float NoiseMaxSoftAmp
    {
      get { return m_noiseMaxSoftAmp; }
      set { m_noiseMaxSoftAmp = value; }
    }

    public float NoiseMinSoftDensity
    {
      get { return m_noiseMinSoftDensity; }
      set { m_noiseMinSoftDensity = value; }
    }

    public float NoiseMaxSoftDensity
    {
      get { return m_noiseMaxSoftDensity; }
      set { m_noiseMaxSoftDensity = value; }
    }

    public float NoiseMinSoftAttenuation
    {
      get { return m_noiseMinSoftAttenuation; }
      set { m_noiseMinSoftAttenuation = value; }
    }

    public float NoiseMaxSoftAttenuation
    {
      get { return m_noiseMaxSoftAttenuation; }
      set { m_noiseMaxSoftAttenuation = value; }
    }

    public float NoiseMinDuration
    {
      get { return m_noiseMinDuration; }
      set { m_noiseMinDuration = value; }
    }

    public float NoiseMaxDuration
    {
      get { return m_noiseMaxDuration; }
      set { m_noiseMaxDuration = value; }
    }

    public float NoiseMinFreq
    {
      get { return m_noiseMinFreq; }
      set { m_noiseMinFreq = value; }
    }

    public float NoiseMaxFreq
    {
      get { return m_noiseMaxFreq; }
      set { m_noiseMaxFreq = value; }
    }

    #endregion
    #endregion
  }
}
