/*
 * Holds a wave file together with three analysis curves (amplitude, pitch and noisiness) and their
 * settings, and tells callers which curve still needs computing. A shared one-element array marks
 * a curve as not computed. Assigning WaveFile or calling Reset puts all three curves back to that
 * marker, and NeedUpdate compares each curve with it by reference. SetType chooses the curve that
 * CurrentCurve, NeedUpdate() and the type-less setting changes act on. The WaveForm type stands
 * for the raw samples.
 */
using System;

namespace GameSynth.DSP
{
    public class WaveFileFeatures
    {
        /// <summary>
        /// These casts succeed because each field is created with the matching type and is not
        /// reassigned here.
        /// </summary>
        public AmplitudeAnalysisSetting AmplitudeAnalysisSetting { get { return (AmplitudeAnalysisSetting)m_amplitudeSetting; } }
        public PitchAnalysisSetting PitchAnalysisSetting { get { return (PitchAnalysisSetting)m_pitchSetting; } }
        public NoisinessAnalysisSetting NoisinessAnalysisSetting { get { return (NoisinessAnalysisSetting)m_noisinessSetting; } }

        public string AudioSourcePath { get; set; }

        public enum Types
        {
            WaveForm,
            Amplitude,
            Pitch,
            Noisiness
        }

        /// <summary>
        /// Equals on arrays compares references, so only this instance counts as not computed. A
        /// separately created one-element array counts as computed.
        /// </summary>
        private static readonly float[] EMPTY_CURVE = new float[1];
        private float[] m_amplitude = EMPTY_CURVE;
        private float[] m_pitch = EMPTY_CURVE;
        private float[] m_noisiness = EMPTY_CURVE;

        private WaveFile m_waveFile;

        /// <summary>
        /// Holds WaveForm, the first enum member, until SetType is called.
        /// </summary>
        private Types m_type;

        private IAnalysisSetting m_amplitudeSetting = new AmplitudeAnalysisSetting();
        private IAnalysisSetting m_pitchSetting = new PitchAnalysisSetting();
        private IAnalysisSetting m_noisinessSetting = new NoisinessAnalysisSetting();

        /// <summary>
        /// Setting a file, even the same one, discards all three curves so they are recomputed for
        /// it.
        /// </summary>
        public WaveFile WaveFile { get { return m_waveFile; } set { m_waveFile = value; m_amplitude = EMPTY_CURVE; m_pitch = EMPTY_CURVE; m_noisiness = EMPTY_CURVE; } }

        public void Reset()
        {
            m_waveFile = null;
            m_amplitude = EMPTY_CURVE;
            m_pitch = EMPTY_CURVE;
            m_noisiness = EMPTY_CURVE;
        }

        /// <summary>
        /// Writes the value to the setting of the given type. WaveForm has no setting and is
        /// ignored. The overload without a type uses the current type, and ChangeNoiseThreshold
        /// routes its value the same way.
        /// </summary>
        private void ChangeSensitivity(Types type, float sensitivity)
        {
            switch (type)
            {
                case Types.Amplitude:
                    m_amplitudeSetting.Sensitivity = sensitivity;
                    break;
                case Types.Pitch:
                    m_pitchSetting.Sensitivity = sensitivity;
                    break;
                case Types.Noisiness:
                    m_noisinessSetting.Sensitivity = sensitivity;
                    break;
                default:
                    break;
            }
        }

        private void ChangeSensitivity(float sensitivity)
        {
            switch (m_type)
            {
                case Types.Amplitude:
                    m_amplitudeSetting.Sensitivity = sensitivity;
                    break;
                case Types.Pitch:
                    m_pitchSetting.Sensitivity = sensitivity;
                    break;
                case Types.Noisiness:
                    m_noisinessSetting.Sensitivity = sensitivity;
                    break;
                default:
                    break;
            }
        }

        private void ChangeNoiseThreshold(Types type, float noiseFloor)
        {
            switch (type)
            {
                case Types.Amplitude:
                    m_amplitudeSetting.NoiseFloor = noiseFloor;
                    break;
                case Types.Pitch:
                    m_pitchSetting.NoiseFloor = noiseFloor;
                    break;
                case Types.Noisiness:
                    m_noisinessSetting.NoiseFloor = noiseFloor;
                    break;
                default:
                    break;
            }
        }

        private void ChangeNoiseThreshold(float noiseFloor)
        {
            switch (m_type)
            {
                case Types.Amplitude:
                    m_amplitudeSetting.NoiseFloor = noiseFloor;
                    break;
                case Types.Pitch:
                    m_pitchSetting.NoiseFloor = noiseFloor;
                    break;
                case Types.Noisiness:
                    m_noisinessSetting.NoiseFloor = noiseFloor;
                    break;
                default:
                    break;
            }
        }

        public Types CurrentType()
        {
            return m_type;
        }

        public void SetType(Types t)
        {
            m_type = t;
        }

        public float[] CurrentCurve
        {
            get
            {
                switch (m_type)
                {
                    case Types.Amplitude:
                        return m_amplitude;
                    case Types.Pitch:
                        return m_pitch;
                    case Types.Noisiness:
                        return m_noisiness;
                    // For WaveForm, this returns the file's samples, or the marker when no file is
                    // set. GetCurve, by contrast, returns the marker for WaveForm.
                    default:
                        return RawWaveForm;
                }
            }
        }

        public float[] AmplitudeCurve
        {
            get { return m_amplitude; }
            // Assigning any array other than the marker makes NeedUpdate report this curve as
            // current.
            set { m_amplitude = value; }
        }

        public float[] PitchCurve
        {
            get { return m_pitch; }
            set { m_pitch = value; }
        }

        public float[] NoiseCurve
        {
            get { return m_noisiness; }
            set { m_noisiness = value; }
        }

        public float[] RawWaveForm
        {
            get
            {
                if (m_waveFile == null)
                {
                    return EMPTY_CURVE;
                }
                return m_waveFile.Data;
            }
        }

        public float[] GetCurve(Types type)
        {
            switch (type)
            {
                case Types.Amplitude:
                    return m_amplitude;
                case Types.Pitch:
                    return m_pitch;
                case Types.Noisiness:
                    return m_noisiness;
                default:
                    return EMPTY_CURVE;
            }
        }

        public bool NeedUpdate(Types type)
        {
            switch (type)
            {
                case Types.Amplitude:
                    return m_amplitude.Equals(EMPTY_CURVE);
                case Types.Pitch:
                    return m_pitch.Equals(EMPTY_CURVE);
                case Types.Noisiness:
                    return m_noisiness.Equals(EMPTY_CURVE);
                // The raw waveform has nothing to compute, so it only needs a loaded file.
                default:
                    return m_waveFile == null;
            }
        }

        public bool NeedUpdate()
        {
            return NeedUpdate(m_type);
        }
    }
}
