/*
 * Plays one clang voice: UpdateParameters builds a mechanism sequencer from the trigger's
 * settings. Process ticks the sequencer with the stored random generator and scales the result by
 * amplitude. IsDone defers to the sequencer.
 */
using System;

using GameSynth.DSP;

namespace GameSynth.Data.Patches.Modular
{
    public class ClangVoice : Voice
    {
        private MechanismSequencer m_mechanismSequencer = null;
        private System.Random m_random = null;
        private float m_amplitude = 1.0f;

        /// <summary>
        /// Must run before IsDone or Process, both of which use the sequencer. Clang passes in its
        /// own Random, so all of its voices draw from one generator.
        /// </summary>
        public void UpdateParameters(float amplitude, float crank, float impact, float force, float tone, float size, System.Random random)
        {
            m_amplitude = amplitude;
            m_random = random;
            m_mechanismSequencer = RoboClangGenerator.GetSequencer(random, crank, impact, force, tone, size);
        }

        public override void Init()
        {
        }

        public override void Terminate()
        {
        }

        public override bool IsDone()
        {
            return m_mechanismSequencer.IsDone();
        }

        public override float Process()
        {
            return m_amplitude * m_mechanismSequencer.Tick(m_random);
        }
    }
}
