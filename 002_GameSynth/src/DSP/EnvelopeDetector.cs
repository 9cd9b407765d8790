/*
 * Follows a signal's level with a one-pole smoother whose coefficient depends on direction: attack
 * when the detected level rises above the current envelope, release otherwise. The per-sample
 * level comes from a peak or RMS detector chosen by DetectMode. The smoothed value starts at 0,
 * and it and the detector's own state carry over between GetEnvelope calls, so consecutive buffers
 * form one continuous envelope.
 */
using System;

namespace GameSynth.DSP
{
    public class EnvelopeDetector
    {
        public enum DetectionMode
        {
            Peak,
            Rms
        }

        protected float m_AttackTime;
        protected float m_ReleaseTime;
        protected float m_AttackGain;
        protected float m_ReleaseGain;
        protected float m_SampleRate;
        protected float m_EnvelopeSample;

        protected DetectionMode m_DetectMode;
        protected IEnvelopeDetection m_Detector;

        public DetectionMode DetectMode
        {
            get { return m_DetectMode; }
            set {
                m_DetectMode = value;
                // Setting the mode builds a fresh detector, discarding any RMS history; a value
                // outside these two cases leaves the previous detector, or null during
                // construction.
                switch (m_DetectMode)
                {
                    case DetectionMode.Peak:
                        m_Detector = new DetectPeak();
                        break;
                    case DetectionMode.Rms:
                        m_Detector = new DetectRms();
                        break;
                }
            }
        }

        public EnvelopeDetector(float attackTime, float releaseTime, float sampleRate, DetectionMode detectMode)
        {
            m_SampleRate = sampleRate;
            m_AttackTime = attackTime;
            m_ReleaseTime = releaseTime;

            // Coefficient is exp(-1 / (rate * time)): 44100 Hz and 0.01 s give about 0.9977, and
            // closer to 1 means slower movement; a time of 0 gives 0, so the envelope jumps
            // straight to the detector value.
            m_AttackGain = (float)Math.Exp(-1f / (m_SampleRate * m_AttackTime));
            m_ReleaseGain = (float)Math.Exp(-1f / (m_SampleRate * m_ReleaseTime));
            DetectMode = detectMode; //auto create detector
        }

        /// <summary>
        /// Get Envelope 
        /// </summary>
        /// <param name="envelope">envelope details</param>
        public void GetEnvelope(float[] audioData, out float[] envelope)
        {
            envelope = new float[audioData.Length];
            m_Detector.Buffer = audioData;
                
            for (int i = 0; i < audioData.Length; i++)
            {
                float detector = m_Detector[i];

                if (m_EnvelopeSample < detector)
                {
                    m_EnvelopeSample = detector + m_AttackGain * (m_EnvelopeSample - detector);
                }
                else
                {
                    m_EnvelopeSample = detector + m_ReleaseGain * (m_EnvelopeSample - detector);
                }

                envelope[i] = m_EnvelopeSample;
            }

        }
    }
}
