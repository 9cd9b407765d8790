/*
 * Plays one chirp: UpdateParameters or Init builds a new DSP.Chirp from the stored tone and
 * duration. Process scales each chirp sample by the amplitude, and IsDone reports finished once
 * the chirp is finished.
 */
using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    public class ChirpVoice : Voice
    {
        private float m_amp = 1.0f;
        private float m_duration = 1.0f;
        private float m_tone = 0.01f;
        private DSP.Chirp m_chirp = null;

        /// <summary>
        /// Each call replaces the current chirp with a new one built from the new tone and
        /// duration.
        /// </summary>
        public void UpdateParameters(float amp, float duration, float tone, uint time)
        {
            m_duration = duration;
            m_amp = amp;
            m_tone = tone;

            Time = time;

            m_chirp = new DSP.Chirp(m_tone, m_duration);
        }

        public override void Init()
        {
            m_chirp = new DSP.Chirp(m_tone, m_duration);
        }

        public override void Terminate()
        {
        }

        public override bool IsDone()
        {
            return m_chirp.IsFinished();
        }

        public override float Process()
        {
            return m_amp * m_chirp.Tick();
        }
    }
}
