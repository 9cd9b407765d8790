using GameSynth.DSP;
using System;
using System.Linq;

namespace GameSynth.DSP
{
    /// <summary>
    /// Transient shaper
    /// </summary>
    class Transient
    {
        #region Processor Parameters
        //Threshold used to determine where the boost state change occurs
        public float Threshold = -20f;
        //Boost value applied when signal is not transienting
        public float Boost = 100f;
        //Width of knee
        public float Knee = 0.5f;
        //Gain applied to input prior to processing
        public float PreGain = 1f;
        //Gain applied to output
        public float PostGain = 1f;
        //Time in seconds for the compressor to attack the gain reduction
        public float AttackTime = 0.01f;
        //Time in seconds for the compressor to release the gain reduction
        public float ReleaseTime = 0.01f;
        #endregion

        #region Variables
        private float m_lastRatio;
        private float m_attackRatio;
        private float m_releaseRatio;
        #endregion

        public void Initialize()
        {
            m_lastRatio = 0f;
            m_attackRatio = 0f;
            m_releaseRatio = 0f;
        }

        /// <summary>
        /// PreGain and PostGain are in decibels, converted on every call, so the default 1 amounts
        /// to roughly 1.12 times linear gain.
        /// </summary>
        public float Tick(float input)
        {
            float thresholdLin = Converter.DBToLinear(Threshold);

            input *= Converter.DBToLinear(PreGain);

            //Variables necessary for knee calculation
            float kneeWidth = -(Math.Abs(Threshold * Knee) / 2);
            float threshLower = Threshold + kneeWidth;
            float threshUpper = Threshold - kneeWidth;

            //Knee calculation
            float gain = (Converter.LinearToDB(Math.Abs(input)) - threshLower);
            gain /= threshUpper - threshLower;

            // With zero knee width the division above has already produced infinity or NaN; gain
            // is forced to 1 here.
            if (threshUpper - threshLower == 0f)
            {
                gain = 1f;
            }
            else
            {
                gain = MathUtils.Clamp(gain, 0f, 1f);
            }

            //Apply actual "compression" with gain reduction equation
            float target = Interpolation.Linear(1.0f, 100f / Boost, gain);
            //Convert from linear to log output
            target = (float)Math.Log(target);
            float sr = Globals.Settings.SampleRate;

            //Second series of if statements measures attackTime
            //and releaseTime parameters to add smoothing and 
            //ensure that no parameter is at zero, avoiding crashing
            if (target > m_lastRatio)
            {
                sr *= AttackTime;
                sr = Math.Max(sr, 1f);
                m_lastRatio = Interpolation.Linear(m_lastRatio, target, m_attackRatio);
                m_attackRatio += 1f / sr;
                if (m_attackRatio >= 1f)
                    m_attackRatio = 1f;

                m_releaseRatio = 0f;
            }
            else
            {
                sr *= ReleaseTime;
                sr = Math.Max(sr, 1f);
                m_lastRatio = Interpolation.Linear(m_lastRatio, target, m_releaseRatio);
                m_releaseRatio += 1f / sr;
                if (m_releaseRatio >= 1f)
                    m_releaseRatio = 1f;

                m_attackRatio = 0f;
            }

            // The smoothed value is a natural log, so Exp turns it back into a linear divisor.
            return (input * Converter.DBToLinear(PostGain)) / (float)Math.Exp(m_lastRatio);
        }
    }
}
