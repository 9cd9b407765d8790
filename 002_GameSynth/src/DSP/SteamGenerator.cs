/*
 * Produces a steam hiss. Shaped white noise passes through a 1D waveguide and a highpass, then is
 * scaled by the sum of three envelopes: the main noise envelope, an opening burst at the start and
 * a closing burst timed to end with Duration. A volume derived from Diameter and Length nudges
 * three envelope levels and the noise shaping, and it is recomputed each Tick so live changes
 * apply. Initialize must run before Tick, because it creates the waveguide and sets when the
 * closing burst begins.
 */
using System;
namespace GameSynth.DSP {
    internal class SteamGenerator {
        public float Frequency;
        public float Q = 1.0f;

        public float Duration = 1.0f;
        public float Amplitude = 1.0f;
        public float Length = 10;
        public float Diameter = 0.3f;
        public float InitialBurst = 1;
        public float ClosingBurst = 1;
        public float ValveOpeningTime = 0.5f;
        public float ValveEndingTime = 0.5f;

        LinearEnvelope m_noiseEnvelope = new LinearEnvelope(
	            new float[] { 0.0f, 0.0f, 2.612903E-2f, 0.2579076f, 5.419355E-2f, 1.0f, 0.1858065f, 0.5085158f, 0.3987097f, 0.3017032f, 0.8090323f, 0.2214112f, 1.0f, 0.0f });
        LinearEnvelope m_initialBurstEnvelope = new LinearEnvelope(
	            new float[] { 0.0f, 0.0f, 3E-2f, 0.6f, 6.1E-2f, 1.8f, 0.4f, 0.25f, 1.0f, 0.0f });
        LinearEnvelope m_endingBurstEnvelope = new LinearEnvelope(
	            new float[] { 0.0f, 0.0f, 4.5E-2f, 0.5f, 6.1E-2f, 1.1f, 0.4f, 0.25f, 1.0f, 0.0f });
        Biquad m_highpass = new Biquad(Biquad.Type.Highpass, 0.3f, 1.0f);
        Waveguide1D m_waveguide1D;

        float m_diameter;
        float m_length;
        float m_volume;

        int m_offset;
        int m_timeStamp;

        System.Random m_random = new System.Random(293);

        public SteamGenerator() { }
        ~SteamGenerator() {
        }

        /// <summary>
        /// Only the main envelope decides completion; the bursts are not checked.
        /// </summary>
        public bool IsDone() { return m_noiseEnvelope.IsDone; }
        public void Initialize(System.Random random) {
            // The caller's generator replaces the built-in seeded one.
            m_random = random;
            // Frequency is passed as-is, so like the other cutoffs it is expected as a fraction of
            // the sample rate.
            m_highpass.Reset(Frequency, Q);

            // Both are scaled by 0.01. With Diameter 0.3 and Length 10 the volume is 0.003² * 2π *
            // 0.1, about 5.7e-6, so the level offsets below barely move.
            m_diameter = Diameter * 0.01f;
            m_length = Length * 0.01f;
            m_volume = m_diameter * m_diameter * MathUtils.PI2 * m_length;

            // Rebuilds the levels of breakpoints 1, 3 and 4 as their table values minus 0.1, plus
            // a volume term.
            m_noiseEnvelope.SetY(1, 0.1579076f + 8E-3f * m_volume);
            m_noiseEnvelope.SetY(3, 0.6085158f + 3.2E-3f * m_volume);
            m_noiseEnvelope.SetY(4, 0.4017032f + 3E-3f * m_volume);

            m_noiseEnvelope.Initialize(Globals.Settings.SampleRate, Duration);
            // Each burst lasts at most 40% of Duration; Duration 1 with ValveOpeningTime 0.5 gives
            // 0.4.
            m_initialBurstEnvelope.Initialize(Globals.Settings.SampleRate, Math.Min(Duration * 0.4f, ValveOpeningTime));
	        m_endingBurstEnvelope.Initialize(Globals.Settings.SampleRate, Math.Min(Duration * 0.4f, ValveEndingTime));

            // Sample index where the closing burst starts, so that it ends with Duration. For
            // example, 1 s minus 0.4 s at 44100 Hz is 26460.
            m_offset = (int)(Globals.Settings.SampleRate * (Duration - m_endingBurstEnvelope.Duration));

            m_timeStamp = 0;

            // With the defaults, the waveguide length is about 5.34 and the lowpass is sqrt(10) *
            // 442.729, about 1400.
            m_waveguide1D = new Waveguide1D(30.0f, Interpolation.Linear(5.3f, 20.0f, Diameter / 100.0f), MathUtils.Sqrt(Length) * 442.729f, 0.9f, 0.85f, Globals.Settings.SampleRate, 0.7f);
        }

        public float Tick() {
            m_diameter = Diameter * 0.01f;
            m_length = Length * 0.01f;

            m_waveguide1D.Length = Interpolation.Linear(5.3f, 20.0f, Diameter / 100.0f);
            m_waveguide1D.Lowpass = MathUtils.Sqrt(Length) * 442.729f;

            m_volume = m_diameter * m_diameter * MathUtils.PI2 * m_length;

            m_noiseEnvelope.SetY(1, 0.1579076f + 8E-3f * m_volume);
            m_noiseEnvelope.SetY(3, 0.6085158f + 3.2E-3f * m_volume);
            m_noiseEnvelope.SetY(4, 0.4017032f + 3E-3f * m_volume);

            float output = m_noiseEnvelope.Tick();
            m_timeStamp++;

            m_highpass.Fc = Frequency;
            float input = ((float)m_random.NextDouble() * 1.2f - 0.6f);
            // Sign-preserving power shaping. The exponent is 1 plus volume/890, so small volumes
            // leave the noise almost linear.
            if (input > 0) {
                input = (float)System.Math.Pow(input, 1 + m_volume / 890.0f);
            }
            else {
                input = -(float)System.Math.Pow(-input, 1 + m_volume / 890.0f);
            }

            if (!m_initialBurstEnvelope.IsDone) {
        		output += m_initialBurstEnvelope.Tick() * InitialBurst;
	        }

	        // m_timeStamp has already been advanced this sample, so the burst begins on the tick
	        // where the count reaches m_offset.
	        if (m_timeStamp >= m_offset) {
        		output += m_endingBurstEnvelope.Tick() * ClosingBurst;
	        }
            
            input = m_waveguide1D.Tick(input);

            // The waveguide output is highpassed, then scaled by the summed envelopes and
            // Amplitude.
            return m_highpass.Process(input) * output * Amplitude;
        }
    }
}
