using System;
using GameSynth.Data;
namespace GameSynth.DSP
{
    /// <summary>
    /// Feeds an impulse train into an ODESynth and soft-clips the result. Pitch and NormalizedPitch
    /// are write-only, and both set the impulse rate and the mass.
    /// </summary>
    public class Rumble
    {
        private ODESynth m_Synth;
        private ImpulseTrain m_impulseTrain;
        /// <summary>
        /// A normalized interface to set a natural pitch.
        /// </summary>
        public float NormalizedPitch
        {
            set
            {
                // The impulse train takes the mapped frequency, but GetMass takes the normalized
                // value unchanged. Pitch applies the inverse mapping, so both setters give the
                // same mass.
                m_impulseTrain.Frequency = GetPitch(MapToFreq(value));
                m_Synth.Mass = GetMass(value);
            }
        }
        /// <summary>
        /// Sets the pitch as a frequency value.
        /// </summary>
        public float Pitch
        {
            set
            {
                m_impulseTrain.Frequency = GetPitch(value);
                m_Synth.Mass = GetMass(MapToInnerValue(value));
            }
        }
        public float Volume
        {
            get { return (float)m_Synth.Volume; }
            set { m_Synth.Volume = value; }
        }
        private float m_Guttural;
        /// <summary>
        /// The amount of guttural noise.
        /// </summary>
        public float Guttural
        {
            set
            {
                m_Guttural = value;
                m_Synth.LFOFrequency = GetLFOFrequency(value);
                m_Synth.Stiffness = GetStiffness(value);
                m_Synth.LFOAmplitude = GetLFOAmplitude(value);
                m_Synth.PostHighCut = GetPostHighCut(value);
            }
        }
        /// <summary>
        /// Creates the Rumble class.
        /// </summary>
        /// <param name="pitch">The initial pitch value.</param>
        /// <param name="volume">The volume of the sound.</param>
        /// <param name="shriekiness">The amount of shriekiness in this sound tick.</param>
        public Rumble(float pitch, float volume, float shriekiness)
        {
            // Both objects must exist before the property setters below use them.
            m_impulseTrain = new ImpulseTrain(GetPitch(pitch), Globals.Settings.SampleRate);
            m_Synth = new ODESynth();
            // We need frequencies below middle register.
            m_Synth.PreHighCut = 200;
            m_Synth.PreLowCut = 1;
            m_Synth.PostLowCut = 50;
            m_Synth.Pressure = 1.0f;
            // The Guttural setter pushes LFO rate, LFO depth, stiffness and post high cut into
            // m_Synth.
            Guttural = m_Guttural = shriekiness;
            Pitch = pitch;
            Volume = volume;
        }
        /// <summary>
        /// Generate waveform.
        /// </summary>
        public float Tick()
        {
            float v = m_Synth.Tick(m_impulseTrain.Tick(), 0.99f, 30f);
            v *= 3f;
            // A gain of 3 followed by v/(1+|v|) keeps the output inside (-1, 1); a synth output of
            // 1 becomes 0.75.
            return v / (1f + Math.Abs(v));
        }
        private float GetPitch(float pitch)
        {
            // The impulse train runs at 1.5 times the requested pitch, e.g. 40 gives 60.
            return pitch * 1.5f;
        }
        private float GetMass(float pitch)
        {
            // Expects the normalized value: 0 gives 20000 and 1 gives 4000.
            return 20000f / (1f + (pitch * 4f));
        }
        private float MapToInnerValue(float freq)
        {
            return AudioUtils.DisplayValueToInnerValue(freq, NumberParameter.Scale.FrequencyNarrow, 20f, 100f);
        }
        private float MapToFreq(float innerValue)
        {
            return AudioUtils.InnerValueToDisplayValue(innerValue, NumberParameter.Scale.FrequencyNarrow, 20f, 100f);
        }
        /// <summary>
        /// Determines how frequently LFO wobbles.
        /// </summary>
        private float GetLFOFrequency(float guttural)
        {
            // 1 Hz at guttural 0, up to 8.3 Hz at 1.
            return (guttural * 7.3f) + 1.0f;
        }
        /// <summary>
        /// Determines how much central pitch wiggles in uncertain manner.
        /// </summary>
        private float GetLFOAmplitude(float guttural)
        {
            return 0.25f + guttural;
        }
        /// <summary>
        /// We initialize the stiffness to the default value then
        /// grow by a guttural value.
        /// </summary>
        private float GetStiffness(float guttural)
        {
            return 0.5f + guttural * 1.5f;
        }
        private float GetPostHighCut(float guttural)
        {
            // 500 Hz at guttural 0, up to 4500 Hz at 1.
            return 500 + 4000 * guttural;
        }
    }
}
