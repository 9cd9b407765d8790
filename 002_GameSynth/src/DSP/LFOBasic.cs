/*
 * Produces one sine modulation value per Tick whose depth ramps in linearly after a start delay,
 * and reports each new cycle through NewPeriodEvent. Initialize turns the start and attack times
 * from seconds into sample offsets and resets the counters, so it must run before Tick and again
 * after StartTime or AttackTime change. Tick derives the phase from the sample index times a
 * per-sample angular rate plus an offset. The Rate setter adjusts that offset to keep the phase
 * continuous.
 */
using System;

namespace GameSynth.DSP {
    public class LFOBasic {

        private float m_rate = 10.0f;
        private float m_amount = 0.3f;
        private float m_startTime = 0; // Seconds
        private float m_attackTime = 1; // Seconds. Default moderate fast attack
        private uint m_startOffset; // In samples
        private uint m_sustainOffset; // In samples
        private uint m_index; // Current sample index
        /// <summary>
        /// Angular step per sample: Rate times Globals.Settings.AngularFreqScaler.
        /// </summary>
        private float m_normalizedRate;
        private float m_phaseOffset; // Keeps the phase continuous across rate changes

        private float m_lastPhase;
        /// <summary>
        /// Pre-incremented before each event, so the first reported cycle is 1.
        /// </summary>
        private uint m_numCycles;
        
        const double PI2 = (float)(Math.PI * 2.0f);

        public LFOBasic() { }

        public LFOBasic(float rate, float amount, float start, float attack) {
            m_rate = rate;
            m_amount = amount;
            m_startTime = start;
            m_attackTime = attack;
        }

        // Exciter rate expresed in radians
        public float Rate {
            get { return m_rate; }
            // Shifting the offset by index times the old rate minus the new rate leaves the
            // current phase unchanged. At index 1000, going from 0.01 to 0.02 subtracts 10, and
            // 1000 * 0.02 - 10 still equals 1000 * 0.01.
            set {
                m_rate = value;
                float newRate = Globals.Settings.AngularFreqScaler * m_rate;
                m_phaseOffset += m_index * (m_normalizedRate - newRate);
                m_normalizedRate = newRate;
            }
        }

        // Envelope amplitude expresed in float value
        public float Amount {
            get { return m_amount; }
            set { m_amount = value; }
        }
        
        public float StartTime {
            get { return m_startTime; }
            set { m_startTime = value; }
        }

        public float AttackTime {
            get { return m_attackTime; }
            set { m_attackTime = value; }
        }

        public void Initialize() {
            m_startOffset = (uint)(m_startTime * Globals.Settings.SampleRate);
            m_sustainOffset = (uint)((m_startTime + m_attackTime) * Globals.Settings.SampleRate);
            m_normalizedRate = Globals.Settings.AngularFreqScaler * m_rate;
            m_index = 0;
            m_phaseOffset = 0;
            m_numCycles = 0;
        }
        
        public float Tick() {
            float envelope = 0.0f;
            // The envelope is 0 before the start, rises linearly, then holds at 1. A start of 0.5
            // s and attack of 1 s at 48000 Hz ramp from sample 24000 to 72000, giving 0.5 at
            // sample 48000. A zero attack skips the ramp, so there is no division by zero.
            if (m_index >= m_startOffset && m_index < m_sustainOffset) {
                envelope = (float)(m_index - m_startOffset) / (float)(m_sustainOffset - m_startOffset);
            } else if (m_index >= m_sustainOffset) {
                envelope = 1.0f;
            }
                        
            float phase = m_index * m_normalizedRate + m_phaseOffset;
            float value = m_amount * envelope * (float)(Math.Sin(phase));

            // A cycle starts on the first sample and whenever the phase passes a further multiple
            // of 2π; a jump across several multiples counts once.
            if (m_index == 0 || Math.Floor(phase / PI2) > Math.Floor(m_lastPhase / PI2)) {
                m_numCycles ++;
                RaiseEvent(m_numCycles, m_index);
            }
                        
            m_lastPhase = phase;
            m_index ++;
            
            return value;
        }

        // --- Events ---

        public delegate void LFOPeriodEventHandler(object sender, CounterEventArgs e);
        public event LFOPeriodEventHandler NewPeriodEvent;

        private void RaiseEvent(uint periodNumber, uint time) {
            if (NewPeriodEvent != null) {
                NewPeriodEvent(this, new CounterEventArgs(periodNumber, time));
            }
        }
    }
}
