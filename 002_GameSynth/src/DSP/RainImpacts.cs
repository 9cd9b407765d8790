/*
 * Synthesises rain impacts by feeding normally distributed noise into an ODESynth whose filters
 * and physical parameters follow a density value, then scaling and soft-clipping the result.
 */
using System;

namespace GameSynth.DSP
{
    public class RainImpacts
    {
        #region public interface

        public float Volume
        {
            get
            {
                return (float)this.m_Synth.Volume;
            }
            set
            {
                this.m_Synth.Volume = value;
            }
        }

        public float Density
        {
            set
            {
                this.m_density = value;
                // Each parameter moves linearly from its light-rain value at density 0 to its
                // heavy-rain value at 1; at 0.5, PreLowCut is 125.5 Hz and PreHighCut is 4500 Hz.
                this.m_Synth.PreLowCut = 250f - value * (250f - 1f);
                this.m_Synth.PreHighCut = 3000f + value * (6000f - 3000f);
                this.m_Synth.PostLowCut = 2500f - value * (2500f - 1000f);
                this.m_Synth.Stiffness = 0.009f + value * (0.02f - 0.009f);
                this.m_Synth.Pressure = 0.005f + value * (0.040f - 0.005f);
            }
        }

        /// <param name="density">0 is light rain, 1 is heavy rain.</param>
        public RainImpacts(float density, float volume)
        {
            this.m_Synth = new ODESynth();
            this.m_Synth.PostHighCut = 20000f;
            this.m_Synth.LFOFrequency = 200f;
            this.m_Synth.Mass = 75f;
            this.m_Synth.LFOAmplitude = 0.001f;
            this.m_Synth.Damping = 1.95f;

            this.Density = density;
            this.Volume = volume;

            this.normalRandom = new NormalRandom(123);
        }

        public float Tick()
        {
            float sample = (float)this.normalRandom.Tick();
            sample = this.m_Synth.Tick(sample , 0.97f, 1f) + sample * 0.001f;
            // Gain falls from 3.5 at density 0 to 0.9 at density 1. The squashing below, x / (1 +
            // |x|), keeps the magnitude under Volume; for example, 1 becomes 0.5.
            sample *= 3.5f - m_density * 2.6f;

            // Squashing
            sample = sample / (1f + Math.Abs(sample)) * this.Volume;

            return sample;
        }

        #endregion

        #region private variables

        private ODESynth m_Synth;

        private NormalRandom normalRandom;

        private float m_density;

        #endregion
    }

}
