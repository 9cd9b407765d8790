/*
 * Inverse-square falloff envelope: each Tick returns Reference / (1 + k·n)² for n = 1, 2, 3 and so
 * on, where k is SpeedOfSound / 340.29 and so 1 at the default speed. Initialize works out how
 * many samples to run and must be called before Tick; until then the count and counter are both 0
 * and Tick reports done.
 */
namespace GameSynth.DSP
{
    internal class InverseSquareLawEnvelope : IEnvelope
    {
        public bool IsDone { get { return m_isDone; } }
        public bool KeyOn { get; set; }
        public float Duration { get; set; }
        public bool Looping { get; set; }
        public float SampleRate { get { return m_fs; } set { m_fs = value; } }
        public float SpeedOfSound { get { return m_speedOfSound; } set { m_speedOfSound = value; } }
        private bool m_isDone;
        private int m_timeStamp;
        private float m_distanceInc;
        private int m_durationInSamples;
        private float m_speedOfSound = 340.29f;
        private float m_rt = 0.000001f;
        public float Reference = 1;

        public InverseSquareLawEnvelope(float reference, float speedOfSound)
        {
            Reference = reference;
            m_speedOfSound = speedOfSound;
            KeyOn = true;
            Looping = false;
        }
        public void Initialize()
        {
            m_distanceInc = m_speedOfSound / 340.29f;
            // Example: Reference 1 and m_rt 0.000001 give sqrt(999999) / 1, about 1000 samples;
            // Duration is that count over the global sample rate.
            m_durationInSamples = (int)MathUtils.FastCeil(MathUtils.Sqrt((Reference / m_rt) - 1) / m_distanceInc);
            Duration = m_durationInSamples / Globals.Settings.SampleRate;
            m_isDone = false;
            m_timeStamp = 0;
        }
        private float m_fs = Globals.Settings.SampleRate;
        private float NextValue()
        {
            return Reference / MathUtils.Sqr((1f + (m_distanceInc * (++m_timeStamp))));
        }
        public float Tick()
        {
            if (KeyOn == true)
            {
                // IsDone is set from this comparison on every tick; when looping, Initialize
                // restarts the counter and the first value is returned on the same sample.
                if (m_isDone = (m_durationInSamples == m_timeStamp))
                {
                    if (Looping == true)
                    {
                        Initialize();
                        return NextValue();
                    }
                    return 0;
                }
                return NextValue();
            }
            return 0;
        }

    }
}
