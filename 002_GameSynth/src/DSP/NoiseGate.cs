/*
 * Applies a level-dependent gain to single samples. The input's level in dB sets a position across
 * a knee around Threshold, and that position picks a gain between 1 and 1/Ratio. The gain is
 * smoothed in the log domain with separate attack and release times, and pre and post gains are in
 * dB.
 */
using System;

namespace GameSynth.DSP
{
    class NoiseGate
    {
        public float Threshold = -60f; //-100 to 0 dB
        public float Ratio = 0.5f;
        public float Knee = 4f;
        public float PreGain = 1f;
        public float PostGain = 1f;
        public float AttackTime = 0.05f;
        public float ReleaseTime = 0.2f;
        private float m_lastRatio;

        public void Initialize()
        {
            m_lastRatio = 0f;
        }

        public float Tick(float input)
        {
            float threshold = Converter.DBToLinear(this.Threshold);

            input *= Converter.DBToLinear(this.PreGain);

            // With the defaults of -60 dB and knee 4 the half-width is 120 dB, so the knee runs
            // from -180 to 60 dB. interp is 0 at the top and 1 at the bottom.
            float derivedThresh = System.Math.Abs(this.Threshold * this.Knee) / 2f;

            float tMax = this.Threshold + derivedThresh;

            float tMin = this.Threshold - derivedThresh;

            float interp = (Converter.LinearToDB(System.Math.Abs(input)) - tMax) / (tMin - tMax);
            if( tMin == tMax )
            {
                interp = 1f;
            }
            else
            {
                interp = MathUtils.Clamp(interp, 0f, 1f);
            }
            float ratio = Interpolation.Linear(1f, 1f/this.Ratio, interp);
            // Smoothing log(ratio) and applying Exp afterwards makes the glide uniform in dB.
            ratio = (float)System.Math.Log(ratio);

            float timeInFrames = Globals.Settings.SampleRate / 1000;

            //is our ratio falling or increasing. We need to use the slide param in the correct direction so it sounds decent. 
            if (ratio < m_lastRatio)
            {
                timeInFrames *= AttackTime;
                // Clamping to one frame keeps the step 1/timeInFrames at most 1, so the value
                // never overshoots its target.
                timeInFrames = System.Math.Max(timeInFrames, 1.0f);
                m_lastRatio = Interpolation.Linear(m_lastRatio, ratio, 1.0f / timeInFrames);
            }
            else
            {
                timeInFrames *= ReleaseTime;
                timeInFrames = System.Math.Max(timeInFrames, 1.0f);
                m_lastRatio = Interpolation.Linear(m_lastRatio, ratio, 1.0f / timeInFrames);
            }
            return input * Converter.DBToLinear(this.PostGain) * (float)System.Math.Exp(m_lastRatio);
        }
    }

}
