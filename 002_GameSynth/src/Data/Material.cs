/*
 * Holds the parameters of one synthesized impact material, in two parts. The modal part is a bank
 * of resonant modes with pitch, amplitude, damping and modulation settings; the noise part is a
 * set of filtered noise bands, hard and soft impact levels and an envelope.
 * MaterialFactory.CreateMaterial fills an instance from a sampled MaterialTemplate; the class only
 * stores values and checks none of them.
 */
using System.Drawing;
using System.Collections.Generic;
using GameSynth.DSP;

namespace GameSynth.Data
{
  public class Material
  {
    #region Private members

    #region Modal Impact Sound
    /// <summary>
    /// The factory builds each Mode from a frequency, damping and amplitude and sets its envelope
    /// to null; the list is empty when the template has modes off.
    /// </summary>
    private List<Mode> m_modes;

    /// <summary>
    /// Stays 0 unless the factory sets it, which it does for metal1 on every call and for glass on
    /// about half of them.
    /// </summary>
    private float m_modesModAmount;
    private float m_modesModRate;

    /// <summary>
    /// Base pitch is the template's lowest mode frequency and spread is max minus min, so glass
    /// gives 2452 and 1110.
    /// </summary>
    private float m_modesBasePitch;
    private float m_modesPitchSpread;

    private float m_modesAmplitude;
    private float m_modesDamping;
    #endregion

    #region Noise Impact Sound
    private List<NoiseBand> m_noiseBands;

    private float m_hardImpactLevel;
    private float m_softImpactLevel;

    private float m_softImpactDensity;
    private float m_softImpactAttenuation;

    private float m_noiseDuration;
    /// <summary>
    /// Filled from a preset, hard exponential release when HardImpactLevel is nonzero and half-sine
    /// release otherwise; it stays null when the template has noise off.
    /// </summary>
    private PointF[] m_noiseEnvelope;
    #endregion
    #endregion

    #region Property accessors

    #region Modes
    public List<Mode> Modes
    {
      get { return m_modes; }
      set { m_modes = value; }
    }

    public float ModesModAmount
    {
      get { return m_modesModAmount; }
      set { m_modesModAmount = value; }
    }

    public float ModesModRate
    {
      get { return m_modesModRate; }
      set { m_modesModRate = value; }
    }
    public float ModesBasePitch
    {
      get { return m_modesBasePitch; }
      set { m_modesBasePitch = value; }
    }

    public float ModesPitchSpread
    {
      get { return m_modesPitchSpread; }
      set { m_modesPitchSpread = value; }
    }

    public float ModesAmplitude
    {
      get { return m_modesAmplitude; }
      set { m_modesAmplitude = value; }
    }

    public float ModesDamping
    {
      get { return m_modesDamping; }
      set { m_modesDamping = value; }
    }
    #endregion

    #region Noise
    public List<NoiseBand> NoiseBands
    {
      get { return m_noiseBands; }
      set { m_noiseBands = value; }
    }

    public float HardImpactLevel
    {
      get { return m_hardImpactLevel; }
      set { m_hardImpactLevel = value; }
    }

    public float SoftImpactLevel
    {
      get { return m_softImpactLevel; }
      set { m_softImpactLevel = value; }
    }

    public float SoftImpactAttenuation
    {
      get { return m_softImpactAttenuation; }
      set { m_softImpactAttenuation = value; }
    }

    public float SoftImpactDensity
    {
      get { return m_softImpactDensity; }
      set { m_softImpactDensity = value; }
    }

    public float NoiseDuration
    {
      get { return m_noiseDuration; }
      set { m_noiseDuration = value; }
    }

    public PointF[] NoiseEnvelope
    {
      get { return m_noiseEnvelope; }
      set { m_noiseEnvelope = value; }
    }

    #endregion
    #endregion
  }
}
