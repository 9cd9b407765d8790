using System;

namespace GameSynth.DSP {
    /// <summary>
    /// Immutable set of patch values; a clone is rebuilt from these rather than from the working
    /// fields.
    /// </summary>
    public class AirDeflectorParams {
        public readonly float Amp;
        public readonly float GustinessOffset;
        public readonly float CenterFreq;
        public readonly float Q;
        public AirDeflectorParams(float amp, float gustinessOffset, float centerFreq, float q) {
            Amp = amp;
            GustinessOffset = gustinessOffset;
            CenterFreq = centerFreq;
            Q = q;
        }
    };
    /// <summary>
    /// Wind noise shaped by a slowly moving lowpass that sweeps the centre of a bandpass. Each
    /// instance holds filter state, so use one per voice.
    /// </summary>
    internal class AirDeflector {
        Noise m_noise;
        Lowpass m_lowpass;
        Bandpass m_bandpass;
        float m_baseFreq;
        float m_baseQ;
        float m_gustinessOffset;
        float m_amp;
        AirDeflectorParams initialParams;
        public AirDeflectorParams InitialParams { get { return initialParams; } }
        public AirDeflector(AirDeflectorParams parameters) {
            initialParams = parameters;
            #region display value to inner value
            // Maps the displayed Q range [0.1, 49.9+0.1] onto an exponential curve with the same
            // end points. For example, Q 25.05 gives v 0.5, then e^-2.5 ≈ 0.082, giving about 4.2.
            // Q 0.1 gives about 0.44 and Q 50 stays 50.
            float v = parameters.Q;
            v = (v - 0.1f) / 49.9f;
            v = (float)(Math.Exp(5 * v) / Math.Exp(5));
            v = 0.1f + v * 49.9f;
            #endregion
            m_gustinessOffset = parameters.GustinessOffset;
            m_baseFreq = parameters.CenterFreq;
            m_baseQ = v;
            m_amp = parameters.Amp;
            m_noise = new Noise(); // Create the noise source, which is produced by random values between -1 and +1.
            m_lowpass = new Lowpass(0.1f); // This simulates changes in wind direction and strength relative to the object. 
                                           // m_lowpass's m_resonance is fixed and does not change with patch.
            m_bandpass = new Bandpass(600.0f, parameters.Q); // This simulates a change of air flow speed due to a change in the object's shape. 
                                                             // m_bandpass's m_resonance changes with the patch.
        }
        public float Tick(float speed, float gustiness, float variation, float whistling) {
            float n = m_noise.Tick();
            // The gust lowpass cutoff follows the live gustiness plus the patch offset on every
            // sample.
            m_lowpass.SetFrequency(gustiness + m_gustinessOffset);
            // A larger variation widens the frequency swing. At variation 1 the gain is 121000
            // before clamping.
            float lp = m_lowpass.Tick(n) * (1000.0F + variation * 120000.0F);
            // Keeps the sweep within 0..1000 Hz above the base, so the bandpass centre never goes
            // below m_baseFreq.
            if (lp < 0.0f) lp = 0.0f;
            if (lp > 1000.0f) lp = 1000.0f;
            // Speed is in percent. Speed 100 adds 1500 Hz, so the centre spans base..base+2500 Hz.
            lp += m_baseFreq + (float)(speed / 100.0f) * 1500.0f;
            m_bandpass.SetFrequency(lp);
            // Whistling at 1 gives four times the base resonance, and 0 leaves it unchanged.
            m_bandpass.SetResonance(m_baseQ + m_baseQ * 3.0f * whistling);
            // The same noise sample feeds both filters. The lowpass only steers the bandpass
            // frequency.
            return m_bandpass.Tick(n) * m_amp;
        }
        /// <summary>
        /// The clone starts with fresh filter and noise state, not a copy of this one's state.
        /// </summary>
        public AirDeflector Clone() { return new AirDeflector(initialParams); }
    }
}
