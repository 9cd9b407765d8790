/*
 * Produces a two-operator FM sine in which a modulator sine shifts the carrier's instantaneous
 * frequency by depth × modulator output on each sample. UpdateParameters derives the modulator
 * frequency, the depth and both phase steps from the carrier frequency, index and ratio. The
 * Frequency and MCRatio setters route through it. Init must set the sample rate before any
 * parameter update, since the steps divide by it.
 */
using System.Diagnostics;


#pragma warning disable 1591

namespace GameSynth.DSP {
    class FM2Osc {
        public float ModulationIndex {
            get { return m_modIndex; }
            set {
                m_modIndex = value;
                // Depth is measured in Hz, as index × modulator frequency. It is also recomputed
                // whenever Frequency or MCRatio changes.
                m_modulationDepth = value * this.ModulationFrequency;
            }
        }

        public float MCRatio {
            get { return m_mcRatio; }
            set {
                m_mcRatio = value;
                UpdateParameters(m_frequency, m_modIndex, value);
            }
        }

        public float Frequency {
            get { return m_frequency; }
            set {
                m_frequency = value;
                UpdateParameters(value, m_modIndex, m_mcRatio);
            }
        }

        public float ModulationFrequency { get; private set; }

        public void Init(float sampleRate) {
            m_fs = sampleRate;
            m_CIndex = m_MIndex = 0f;
        }

        public void Init(float sampleRate, float frequency, float modIndex, float mcRatio) {
            m_fs = sampleRate;
            m_CIndex = m_MIndex = 0f;
            UpdateParameters(frequency, modIndex, mcRatio);
        }

        public void UpdateParameters(float frequency, float modIndex, float mcRatio) {
            m_frequency = frequency;
            m_modIndex = modIndex;
            m_mcRatio = mcRatio;
            this.ModulationFrequency = frequency * m_mcRatio;
            // Example: 200 Hz with ratio 2 and index 1.5 gives a 400 Hz modulator and 600 Hz
            // depth, so the carrier swings between -400 and 800 Hz.
            m_modulationDepth = modIndex * this.ModulationFrequency;
            m_CInc = frequency / m_fs;
            m_MInc = this.ModulationFrequency / m_fs;
        }

        public float Tick() {
            Debug.Assert(m_CIndex < 1 && m_CIndex > -1);
            // Both sines are read at the current phases before advancing, so the first Tick after
            // Init returns the value at phase 0.
            float modSine = SineOsc.FastSin(m_MIndex * MathUtils.PI2);
            float carSine = SineOsc.FastSin(m_CIndex * MathUtils.PI2);
            m_MIndex = m_MIndex + (m_MInc);
            if (m_MIndex > 1) {
                m_MIndex -= (int)m_MIndex;
            }
            else if (m_MIndex < -1) {
                // A negative phase, caused by a negative instantaneous frequency, is wrapped
                // toward zero by removing its ceiling, which keeps it within -1 to 1.
                m_MIndex -= MathUtils.FastCeil(m_MIndex);
            }
            float frequencyY = m_frequency + (m_modulationDepth * modSine);
            // The carrier step is recomputed on every sample, replacing the one that
            // UpdateParameters stored.
            m_CInc = frequencyY / m_fs;
            m_CIndex = m_CIndex + (m_CInc);
            if (m_CIndex > 1) {
                m_CIndex -= (int)m_CIndex;
            }
            else if (m_CIndex < -1) {
                m_CIndex -= MathUtils.FastCeil(m_CIndex);
            }
            return carSine;
        }

        private float m_modulationDepth;
        private float m_modIndex;
        private float m_mcRatio;
        private float m_frequency;
        private float m_CIndex;
        private float m_CInc;
        private float m_MIndex;
        private float m_MInc;
        private float m_fs;
    }
}
