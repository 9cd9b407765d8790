/*
 * Simulates one damped spring struck by a single impulse and returns its displacement times the
 * amplitude for a fixed number of samples. UpdateParameters sets the constants and the length,
 * Init clears the motion state, and each Process call advances the spring by one sample.
 */
namespace GameSynth.Data.Patches.Modular
{
    public class SpringVoice : Voice
    {
        float m_amplitude;

        float m_damping;
        float m_stiffness;
        float m_mass;

        float m_force;

        float m_x;
        float m_xp;
        float m_xpp;

        float m_duration;

        uint m_durationInSamples;

        uint m_index;

        public void UpdateParameters(float amp, float damp, float stiffness, float mass, float force, float duration)
        {
            m_duration = duration;

            // Rounded to the nearest sample: 1.0 s at 44100 Hz gives 44100, and 0.01 s gives 441.
            m_durationInSamples = (uint)((duration * Globals.Settings.SampleRate) + 0.5f);
            m_force = force;
            m_amplitude = amp;

            m_damping = damp;
            m_stiffness = stiffness;
            m_mass = mass;

        }

        public override void Init()
        {
            m_index = 0;

            m_x = 0.0f;
            m_xp = 0.0f;
            m_xpp = 0.0f;
        }

        public override void Terminate()
        {
        }

        public override bool IsDone()
        {
            return (m_index >= m_durationInSamples);
        }

        public override float Process()
        {
            if (m_index >= m_durationInSamples)
            {
                return 0.0f;
            }

            // Solves force = stiffness*x + damping*velocity + mass*acceleration for x, using the
            // previous sample's differences; for example, force 0.5 and stiffness 50 from rest
            // give x = 0.01 on the first sample.
            float newpos = (m_force - m_damping * m_xp - m_mass * m_xpp) / m_stiffness;

            float deltaPos = newpos - m_x;
            float deltaVel = deltaPos - m_xp;

            m_xp = deltaPos;
            m_xpp = deltaVel;

            m_x = newpos;

            // don't apply any more forces
            m_force = 0.0f;

            m_index++;

            return m_x * m_amplitude;
        }

    }
}
