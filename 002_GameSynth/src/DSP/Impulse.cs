/*
 * Envelope that, after an optional delay, ramps linearly from 0 up to 1 over the attack time and
 * back down over the release time, then stays at 0 until Duration is reached, and then loops or
 * finishes. All times are in seconds and are converted to samples by Init, which must run after
 * they are set; the delay is kept as a negative starting sample count.
 */
namespace GameSynth.DSP
{
    internal class Impulse : IEnvelope
    {
        public float AttackTime { get { return m_attack; } set { m_attack = value; } }
        public float ReleaseTime { get { return m_release; } set { m_release = value; } }
        public bool KeyOn { get { return m_key; } set { m_key = value; } }
        public float Duration { get { return m_duration; } set { m_duration = value; } }
        public float Delay { get { return m_dly; } set { m_dly = value; } }
        public bool Looping { get { return m_loop; } set { m_loop = value; } }

        public bool IsDone { get { return m_isDone; } }

        private float m_attack = 0.05f, m_release = 0.05f;
        private float m_duration = 1;
        private float m_dly;
        private float m_fs;
        /// <summary>
        /// Defaults match 44100 Hz with 0.05 s attack and release and a 1 s duration; Init replaces
        /// them.
        /// </summary>
        private int m_midPoint = 2205, m_durationInSample = 44100;
        private int m_impulseDuration = 4410;
        private int m_timeStamp;
        private float m_releaseDuration;
        private bool m_key = true;
        private bool m_loop;
        private bool m_isDone;

        public void Init(float sampleRate)
        {
            m_fs = sampleRate;
            m_isDone = false;
            // Attack and duration are floored at one sample so the rise never divides by zero, and
            // duration is lengthened to fit attack plus release.
            m_durationInSample = System.Math.Max((int)(m_duration * m_fs + 0.5f), 1);
            m_midPoint = System.Math.Max((int)(m_attack * m_fs + 0.5f), 1);
            m_timeStamp = -(int)(m_dly * m_fs + 0.5f);
            var releaseInSamples = System.Math.Max((int)(m_release * m_fs + 0.5f), 0);
            m_impulseDuration = m_midPoint + releaseInSamples;
            m_releaseDuration = releaseInSamples;
            if (m_durationInSample < m_impulseDuration)
                m_durationInSample = m_impulseDuration;
        }
        /// <summary>
        /// Used by Tick when looping, so the start delay only precedes the first cycle;
        /// ResetWithInitialDelay puts it back.
        /// </summary>
        public void Reset()
        {
            m_timeStamp = 0;
        }

        public void ResetWithInitialDelay()
        {
            m_timeStamp = -(int)(m_dly * m_fs + 0.5f);
        }

        public float Tick()
        {
            if (KeyOn == true && !m_isDone)
            {
                if (m_timeStamp < 0)
                {
                    m_timeStamp++;
                    return 0;
                }
                if (m_timeStamp < m_midPoint)
                    return m_timeStamp++ / (float)m_midPoint;
                // With the defaults at 44100 Hz this returns 1 at sample 2205 and falls to 1/2205
                // at sample 4409; with zero release this branch is never reached.
                if (m_timeStamp < m_impulseDuration)
                    return (m_impulseDuration - (m_timeStamp++)) / m_releaseDuration;
                if (m_timeStamp < m_durationInSample)
                {
                    m_timeStamp++;
                    return 0;
                }
                if (Looping == true)
                {
                    Reset();
                }
                else
                    m_isDone = true;
            }
            return 0;
        }
    }
}
