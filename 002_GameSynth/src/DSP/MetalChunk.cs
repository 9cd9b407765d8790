/*
 * Generates a decaying metal-scrap rattle from three noise layers (clang, resonance and rumble),
 * each triggered by its own randomized Clock. On a trigger, a layer adds an enveloped burst to its
 * ClangEnvelope, which sums overlapping bursts and drops finished ones. The summed envelope scales
 * white noise, which the layer then filters. Tick mixes the layers with amplitudes set by
 * SetScrapSize, drives a MaterialResonator with the mix, fades the result exponentially over
 * Duration and ends with a tone lowpass. The setters and Duration are applied before Initialize,
 * which copies Duration into the clocks and resets the filters and envelopes.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace GameSynth.DSP {

    internal class MetalChunk {

        /// <summary>
        /// Default layer gains, used until SetScrapSize replaces them.
        /// </summary>
        private const float METAL_CLANG_AMPLITUDE = 1.005773f;
        private const float RESONANCE_AMPLITUDE = 0.89433f;
        private const float RUMBLE_AMPLITUDE = 0.35359f;

        public float Duration = 1.85f;
        public float Amplitude = 1.0f;

        private MaterialResonator m_resonator = new MaterialResonator(20.9f, 42.07f, 10.26f, 0.86f, 0.16f, 7209.23f, Globals.Settings.SampleRate, 1.0f, 1.0f);
        
        private float m_scrapSize;
        /// <summary>
        /// Starts at 0, so unless SetDecay is called the fade in Tick stays at a gain of 1.
        /// </summary>
        private float m_decay;
        /// <summary>
        /// Each Clock seeds its own generator with this same value, so on the first Initialize the
        /// three clocks start from the same phase.
        /// </summary>
        private System.Random m_random = new System.Random(34534);
        
        private ClangEnvelope m_metalClangEnvelope = new ClangEnvelope();
        private ClangEnvelope m_resonanceEnvelope = new ClangEnvelope();
        private ClangEnvelope m_rumbleEnvelope = new ClangEnvelope();

        private Biquad m_metalClanglowpass1 = new Biquad(Biquad.Type.Lowpass, 0.4f, 0.63f);
        private Biquad m_metalClanglowpass2 = new Biquad(Biquad.Type.Lowpass, 0.4f, 0.63f);
        private Biquad m_metalClangHighpass = new Biquad(Biquad.Type.Highpass, 0.4f, 0.63f);

        private Biquad m_resonanceBandpass = new Biquad(Biquad.Type.Bandpass, 0.4f, 1.634f);
        private Biquad m_resonanceLowpass = new Biquad(Biquad.Type.Lowpass, 0.7f, 0.707f);

        private Biquad m_rumbleLowpass1 = new Biquad(Biquad.Type.Lowpass, 0.5f, 0.5f);
        private Biquad m_rumbleLowpass2 = new Biquad(Biquad.Type.Lowpass, 0.5f, 0.5f);

        private float m_metalClangAmplitude = METAL_CLANG_AMPLITUDE;
        private float m_resonanceAmplitude = RESONANCE_AMPLITUDE;
        private float m_rumbleAmplitude = RUMBLE_AMPLITUDE;

        private int m_timeStamp;
        private float m_attackInSamples;
        private Clock m_metalClangClock = new Clock();
        private Clock m_resonanceClock = new Clock();
        private Clock m_rumbleClock = new Clock();
        private Biquad m_toneFilter = new Biquad(Biquad.Type.Lowpass, 0.5f, 0.707f);

        /// <summary>
        /// Phase accumulator that fires when the phase wraps. Its rate is MinRate plus a random
        /// share of RangeRate triggers per second, slowed exponentially over Duration.
        /// </summary>
        private class Clock {
            public float RangeRate = 5.0f;
            public float MinRate = 20.0f;
            public float Duration = 1.0f;
            public float Attack = 0.3f;
            public float Decay = 0.7f;

            private System.Random m_random = new System.Random(34534);
            private float m_phase;
            private int m_timeStamp;
            private float m_durationInSamples;

            public bool IsDone() { return m_timeStamp >= m_durationInSamples; }
            public void Initialize() {
                m_phase = (float)m_random.NextDouble();
                m_timeStamp = 0;
                m_durationInSamples = Globals.Settings.SampleRate * Duration;
            }
            
            public bool IsTrigger() {
                // The rate falls by exp(-(t/Duration)*(Decay*2.3+1.3)). With the default Decay of
                // 0.7, the factor at t = Duration is exp(-2.91), about 0.054, so triggers thin out
                // toward the end.
                m_phase += (RangeRate * (float)m_random.NextDouble() + MinRate) / Globals.Settings.SampleRate
                        * (float)System.Math.Exp((m_timeStamp / Duration / Globals.Settings.SampleRate) * -(Decay * 2.3f + 1.3f));
                m_timeStamp++;
                if (m_phase >= 1) {
                    m_phase -= (int)m_phase;
                    return true;
                }
                return false;
            }
        }

        public void SetScrapSize(float scrapSize) {
            // Maps scrap size to a scale offset by 0.1. Size 45 gives 0.6, which sets the clang
            // gain to about 2.61 and the rumble gain to about 0.31; bigger scrap trades clang for
            // rumble.
            m_scrapSize = scrapSize / 90.0f + 0.1f;
            m_metalClangAmplitude = Interpolation.Linear(4.2539f, 1.518f, m_scrapSize);
            m_resonanceAmplitude = Interpolation.Linear(0.8839f, 1.098f, m_scrapSize);
            m_rumbleAmplitude = Interpolation.Linear(0.039f, 0.49f, m_scrapSize);
        }

        public void SetRate(float rate) {
            // Each layer scales the same rate differently. Rate 10 gives clang triggers at 6.8 to
            // 19 per second before the fade slows them.
            m_metalClangClock.MinRate = rate * 0.68f;
            m_resonanceClock.MinRate = rate * 0.88f;
            m_rumbleClock.MinRate = rate * 0.4f;

            m_metalClangClock.RangeRate = rate * 1.22f;
            m_resonanceClock.RangeRate = rate * 1.4f;
            m_rumbleClock.RangeRate = rate * 1.11f;
        }

        public void SetDecay(float decay) {
            // Negative exponent for the overall fade. Decay 0 leaves exp(-1.6), about 0.2, at t =
            // Duration; decay 1 leaves exp(-5.1), about 0.006.
            m_decay = -1.6f - decay * 3.5f;
        }

        public void SetTone(float tone) {
            // Cutoff runs from 1000 Hz at tone 0 to 17000 Hz at tone 1, given as a fraction of the
            // sample rate.
            m_toneFilter.Fc = Interpolation.Linear(1000.0f, 17000f, tone) / Globals.Settings.SampleRate;
        }
        
        public MetalChunk() {
            // Each layer has one breakpoint table, shared by every burst it spawns.
            m_metalClangEnvelope.Envelope = new float[] { 0.0f, 0.0f, 0.0245161f, 0.3381995f, 0.02451613f, 1.0f, 0.1122581f, 0.4282238f, 0.3729032f, 0.1386861f, 1.0f, 0.0f };
            m_resonanceEnvelope.Envelope = new float[] { 0.0f, 0.0f, 0.01806452f, 1.0f, 1.0f, 0.0f };
            m_rumbleEnvelope.Envelope = new float[] { 0.0f, 1.0f, 0.1111111f, 0.1888756f, 0.2222222f, 0.03567399f, 0.3333333f, 0.006737946f, 0.4444444f, 0.001272634f, 0.5555556f, 0.0002403694f, 0.6666667f, 4.539992E-05f, 0.7777778f, 8.574937E-06f, 0.8888889f, 1.619597E-06f, 1.0f, 3.059023E-07f };
        }

        public void Initialize() {
            // The clocks read Duration only here. Changing Duration later alters the fade in Tick,
            // but not the trigger slowdown, until the next Initialize.
            m_metalClangClock.Duration = Duration;
            m_resonanceClock.Duration = Duration;
            m_rumbleClock.Duration = Duration;

            m_metalClangClock.Initialize();
            m_resonanceClock.Initialize();
            m_rumbleClock.Initialize();

            m_resonator.Reset();

            // These starting cutoffs are replaced on each clang trigger in Tick.
            m_metalClanglowpass1.Update(Interpolation.Linear(2257.22f, 18000.0f, (float)m_random.NextDouble()) / Globals.Settings.SampleRate, 0.707f);
            m_metalClangHighpass.Update(Interpolation.Linear(20.0f, 352.7f, (float)m_random.NextDouble()) / Globals.Settings.SampleRate, 0.707f);
            m_metalClanglowpass1.Reset();
            m_metalClanglowpass2.Reset();
            m_metalClangHighpass.Reset();

            m_resonanceBandpass.Update(430.64f / Globals.Settings.SampleRate, 1.64f);
            m_resonanceBandpass.Reset();

            m_rumbleLowpass1.Update(1408.74f / Globals.Settings.SampleRate, 0.707f);
            m_rumbleLowpass1.Reset();

            m_rumbleLowpass2.Update(511.82f / Globals.Settings.SampleRate, 1.45f);
            m_rumbleLowpass2.Reset();
            m_resonanceLowpass.Update(Interpolation.Linear(1250.7f, 15401.85f, (float)m_random.NextDouble()) / Globals.Settings.SampleRate, 0.707f);
            m_resonanceLowpass.Reset();

            m_timeStamp = 0;
            m_attackInSamples = 0.22f * Globals.Settings.SampleRate;

            // Clearing drops any bursts left from a previous run.
            m_metalClangEnvelope.Clear();
            m_resonanceEnvelope.Clear();
            m_rumbleEnvelope.Clear();
            m_toneFilter.Reset();
        }

        /// <summary>
        /// Sums any number of overlapping bursts. Each burst uses the shared table with its own
        /// duration and amplitude.
        /// </summary>
        private class ClangEnvelope {
            public float[] Envelope;

            public void Clear() { m_envelopes.Clear(); }
            public void Add(float duration, float amplitude) {
                var impact = new Impact();
                impact.Amplitude = amplitude;
                impact.LinearEnvelope.SetTable(Envelope);
                impact.LinearEnvelope.Initialize(Globals.Settings.SampleRate, duration);
                m_envelopes.Add(impact);
            }
            public float Tick() {
                float output = 0.0f;
                // Iterating backward lets RemoveAt run without skipping the next burst. A burst is
                // removed after the tick in which it finishes, so its last value still counts.
                for (int i = m_envelopes.Count - 1; i > -1; i--) {
                    output += m_envelopes[i].Tick();
                    if (m_envelopes[i].LinearEnvelope.IsDone) {
                        m_envelopes.RemoveAt(i);
                    }
                }
                return output;
            }

            private class Impact {
                public LinearEnvelope LinearEnvelope = new LinearEnvelope();
                public float Amplitude = 1.0f;
                public float Tick() {
                    return LinearEnvelope.Tick() * Amplitude;
                }
            }
            private List<Impact> m_envelopes = new List<Impact>();
        }

        public float Tick() {
            float output = 0.0f;

            if (m_metalClangClock.IsTrigger()) {
                m_metalClangEnvelope.Add(Interpolation.Linear(0.15f, 0.38f, (float)m_random.NextDouble()), 
                                        Interpolation.Linear(0.001f, 1.99f, (float)System.Math.Exp(-2 * m_random.NextDouble())));
                // Larger scrap lowers the clang band; a scrap scale of 0.6 gives a lowpass between
                // about 677 and 5200 Hz.
                m_metalClanglowpass1.Fc = Interpolation.Linear(1157.22f - 800 * m_scrapSize, 8800.0f - 6000 * m_scrapSize, (float)m_random.NextDouble()) / Globals.Settings.SampleRate;
                m_metalClangHighpass.Fc = Interpolation.Linear(430.0f - 300 * m_scrapSize, 952.7f - 700 * m_scrapSize, (float)m_random.NextDouble()) / Globals.Settings.SampleRate;
            }
            output = m_metalClangEnvelope.Tick();
            // The envelope modulates white noise in [-0.5, 0.5), so each burst is a noise hit.
            output *= (float)m_random.NextDouble() - 0.5f;
            output = m_metalClangHighpass.Process(m_metalClanglowpass1.Process(output));
            // This second lowpass is re-randomized on every sample, not just on triggers.
            m_metalClanglowpass2.Fc = Interpolation.Linear(5000f - 4000 * m_scrapSize, 8960.0f - 5000 * m_scrapSize, (float)m_random.NextDouble()) / Globals.Settings.SampleRate;
            output = m_metalClanglowpass2.Process(output);

            float output2 = 0.0f;
            if (m_resonanceClock.IsTrigger()) {
                m_resonanceEnvelope.Add(Interpolation.Linear(0.143f, 0.57f, (float)m_random.NextDouble()),
                                        Interpolation.Linear(0.02f, 2.68f, (float)System.Math.Exp(-2 * m_random.NextDouble())));
                m_resonanceLowpass.Fc = Interpolation.Linear(2050.7f - 1500 * m_scrapSize, 17401.85f - 12000 * m_scrapSize, (float)m_random.NextDouble()) / Globals.Settings.SampleRate;
            }
            output2 = m_resonanceEnvelope.Tick();
            output2 *= (float)m_random.NextDouble() - 0.5f;
            output2 = m_resonanceLowpass.Process(output2);
            // After its random lowpass, the resonance layer passes through the fixed 430.64 Hz
            // bandpass set in Initialize.
            output2 = m_resonanceBandpass.Process(output2);

            float output3 = 0.0f;
            if (m_rumbleClock.IsTrigger()) {
                m_rumbleEnvelope.Add(Interpolation.Linear(0.02f, 0.301f, (float)m_random.NextDouble()),
                                        Interpolation.Linear(0.08f, 3.8f, (float)System.Math.Exp(-2 * m_random.NextDouble())));
            }
            output3 = m_rumbleEnvelope.Tick();
            output3 *= (float)m_random.NextDouble() - 0.5f;
            output3 = m_rumbleLowpass1.Process(output3);
            output3 = m_rumbleLowpass2.Process(output3);
            output3 *= 2.4f;

            // The weighted mix is the resonator's middle argument; the other two arguments are
            // zero.
            output = m_resonator.Tick(0.0f, 
                (output * m_metalClangAmplitude) + 
                (output2 * m_resonanceAmplitude) +
                (output3 * m_rumbleAmplitude), 0.0f);
            // t/Duration is the elapsed fraction of Duration. With m_decay at -1.6 the gain is
            // exp(-0.8), about 0.45, halfway through, and it keeps falling past Duration.
            output *= (float)System.Math.Exp((m_timeStamp / Duration / Globals.Settings.SampleRate) * m_decay);
            // Bigger scrap is louder: a scale of 0.6 multiplies by 1.1, while the unset scale of 0
            // multiplies by 0.5.
            output *=  m_scrapSize + 0.5f;
            m_timeStamp++;

            return m_toneFilter.Process(output);
        }
    }
}
