/*
 * Builds a bird-call voice by driving an ODESynth with pulses from an ImpulseTrain and
 * soft-clipping the result. The constructor maps pitch and fluctuation into the synth's mass,
 * stiffness, filter cutoffs and LFO settings. The setters later recompute those same mappings.
 * Pitch moves between a display frequency and an inner value on the FrequencyNarrow scale with
 * bounds 100 and 1000, so one value sets both the pulse rate and the mass. ReTrigger restarts the
 * pulse train so that the next Tick emits a pulse.
 */
using System;

using GameSynth.Data;

#pragma warning disable 1591

namespace GameSynth.DSP
{
    public class Bird
    {
        /// <summary>
        /// Takes the inner value directly for mass and converts it to a display frequency for the
        /// pulse rate, the reverse of what Pitch does.
        /// </summary>
        public float NormalizedPitch
        {
            set
            {
                m_BirdUnit.Mass = GetMass(value);
                m_impulse.Frequency = AudioUtils.InnerValueToDisplayValue(value,
                                                                          NumberParameter.Scale.FrequencyNarrow,
                                                                          100, 1000);
            }
        }

        public float Pitch
        {
            set
            {
                m_BirdUnit.Mass = GetMass(AudioUtils.DisplayValueToInnerValue(value,
                                                                              NumberParameter.Scale.FrequencyNarrow, 100,
                                                                              1000));
                m_impulse.Frequency = value;
            }
        }

        public float Shriekiness
        {
            set
            {
                m_shriekiness = System.Math.Min(System.Math.Max(value, 0f), 1f);
                m_BirdUnit.LFOFrequency = GetLFOFrequency(value);
                m_BirdUnit.Stiffness = Stiffness(value);
                m_BirdUnit.LFOAmplitude = GetLFOAmp(value);
                m_BirdUnit.PostHighCut = GetPostHighCut(value);
            }
        }

        public float Volume
        {
            get
            {
                return (float)m_BirdUnit.Volume;
            }
            set
            {
                m_BirdUnit.Volume = value;
            }
        }

        public Bird(float pitch, float volume, float fluctuation)
        {
            float smoothPitch = AudioUtils.DisplayValueToInnerValue(pitch, NumberParameter.Scale.FrequencyNarrow, 100, 1000);
            m_shriekiness = System.Math.Min(System.Math.Max(fluctuation, 0f), 1f);
            ODESynthBuilder builder = new ODESynthBuilder
            {
                Volume = volume,
                Mass = GetMass(smoothPitch),
                Stiffness = Stiffness(fluctuation),
                Damping = 0.1146f,
                PreHighCut = 18000,
                PreLowCut = 1000,
                PostHighCut = GetPostHighCut(fluctuation),
                PostLowCut = 1000,
                LFOAmplitude = GetLFOAmp(fluctuation),
                LFOFrequency = GetLFOFrequency(fluctuation),
                Pressure = 0.01f
            };

            m_BirdUnit = new ODESynth(builder);
            m_impulse = new ImpulseTrain(pitch, Globals.Settings.SampleRate);
        }

        public void ReTrigger()
        {
            m_impulse.Reset();
        }

        public float Tick()
        {
            var smoothness = 1 - m_shriekiness;
            const float minGain = 50f;
            const float modifier = 150;
            // A smoothness of 0–1 puts the second argument between 0.7 and 1.0 and the pre-clip
            // gain between 50 and 200. At shriekiness 0 the gain is 200.
            var tick = m_BirdUnit.Tick(m_impulse.Tick(), (smoothness * 0.3f) + 0.7f, 1);
            tick *= minGain + smoothness * modifier;
            // x / (1 + |x|) keeps the output strictly between -1 and 1. With gain 200, a raw 0.01
            // becomes 2 and then 2/3.
            tick /= (1 + System.Math.Abs(tick));
            return tick;
        }

        private float GetMass(float pitch)
        {
            // Higher inner pitch gives less mass: pitch 0 yields 2500 and pitch 1 yields about
            // 417.
            return 5000.0f / (2 + pitch * 10);
        }

        private float Stiffness(float fluctuation)
        {
            return 13.65f + fluctuation * 4;
        }

        private float GetPostHighCut(float fluctuation)
        {
            return 17000 + 1000 * fluctuation;
        }

        private float GetLFOAmp(float fluctuation)
        {
            return 0.75f + fluctuation * 2.2f;
        }

        private float GetLFOFrequency(float fluctuation)
        {
            return (fluctuation * 83) + 1.0f;
        }

        private ODESynth m_BirdUnit;
        private ImpulseTrain m_impulse;
        private float m_shriekiness;
    }
}
