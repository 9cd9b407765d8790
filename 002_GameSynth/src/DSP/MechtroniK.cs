
/*
 * Synthesizes short mechanical clang and rattle events sample by sample, plus a separate
 * noise-driven servo whine. Each RoboClangGenerator adds up to three sources: a sine partial,
 * noise sent through a highpass and then a lowpass, and noise through a bandpass. Each source is
 * gated by its gain, and the sum is scaled by a breakpoint envelope and a saturation blend.
 * GetSequencer fills a MechanismSequencer with three randomized groups of such events, whose
 * counts and spacing follow force, size, tone, crank and impact. Servo feeds filtered white noise
 * through two feedback delay lines in series and recomputes its cutoffs and delay times on every
 * Tick.
 */
namespace GameSynth.DSP {
    internal class RoboClangGenerator : MechanicalEvent
    {
        private Biquad m_resonanceFilter = new Biquad(Biquad.Type.Bandpass, 0.5f, 0.707f);
        private Biquad m_lowpassFilter = new Biquad(Biquad.Type.Lowpass, 0.5f, 0.707f);
        private Biquad m_highpassFilter = new Biquad(Biquad.Type.Highpass, 0.5f, 0.707f);
        private LinearEnvelope m_envelope = new LinearEnvelope();

        private float m_lowpass = 5000.0f;
        private float m_lowpassQ = 0.707f;

        private float m_highpass = 1000.0f;
        private float m_highpassQ = 0.707f;

        /// <summary>
        /// These act as gains. A value of zero or below skips that source in Tick, so an event
        /// sounds only the sources whose gain was set.
        /// </summary>
        private float m_resonance;
        private float m_noise;
        private float m_harmonics;
        private float m_frequency;
        
        /// <summary>
        /// Breakpoint table that Initialize hands to the envelope, so it must be assigned before
        /// Initialize is called.
        /// </summary>
        private float[] m_points;

        private float m_saturation;
        private float m_phase;
        private float m_inc;

	    public void HeavyImpact(float attack, float decay, float weightInKG, float sizeInCM, float noiseAmplitude, float sine, float sineAmplitude, float duration, float onset) {
            // Breakpoints are stored as time/level pairs, with times running from 0 to 1. Attack
            // moves the time of the second breakpoint, and decay moves the times of the fourth and
            // fifth. For example, attack 0.5 puts the first rise at about 0.014.
            float[] table = new float[] { 0.0f, 0.0f, 0.02709677f, 0.03406328f, 0.0270968f, 1.0f, 0.1509677f, 0.5060827f, 0.5135484f, 0.1021898f, 1.0f, 0.000911882f };
            table[2] = Interpolation.Linear(0.001f, 0.02709677f, attack);
            table[6] = Interpolation.Linear(0.07596f, 0.2212f, decay);
            table[8] = Interpolation.Linear(0.4135484f, 0.6135484f, decay);

            m_envelope.SetTable(table);
	        m_envelope.Initialize(Globals.Settings.SampleRate, duration);

            // Bandpass centre as a fraction of the sample rate, falling as size grows. A size of
            // 100 cm gives 170.145 Hz, about 0.00386 at 44100 Hz.
            float db = 17014.5f / sizeInCM / Globals.Settings.SampleRate;
            // noiseAmplitude feeds only the bandpass source. m_noise is not set here, so the
            // highpass/lowpass noise path stays off for these impacts unless it is set separately.
            m_resonance = noiseAmplitude;
            // The Q passed with the centre frequency shrinks from 3.88 toward 0.209 as weight
            // rises to 100 kg, so heavier objects get a broader band.
            m_resonanceFilter.Reset(Biquad.Type.Bandpass, db, Interpolation.Linear(3.88f, 0.209f, weightInKG / 100.0f));

	        m_phase = 0.0f;
	        // Phase increment in cycles per sample. Tick keeps the phase in [0, 1).
	        m_inc = sine / Globals.Settings.SampleRate;
	        m_harmonics = sineAmplitude;
	        // Only the base initializer runs here. This class's Initialize would replace the
	        // envelope table with m_points and re-derive m_inc from m_frequency.
	        base.Initialize( duration, onset );
        }

        /// <summary>
        /// m_points, m_frequency, m_lowpass and m_highpass must already hold their values, because
        /// the envelope, the sine increment and both noise filters are derived from them here.
        /// </summary>
        public override void Initialize(float duration, float onset) {
            base.Initialize(duration, onset);

            m_phase = 0.0f;
            m_inc = m_frequency / Globals.Settings.SampleRate;

            m_envelope.SetTable(m_points);
            m_envelope.Initialize(Globals.Settings.SampleRate, duration);

            m_lowpassFilter.Reset(m_lowpass / Globals.Settings.SampleRate, m_lowpassQ);
            m_highpassFilter.Reset(m_highpass / Globals.Settings.SampleRate, m_highpassQ);
        }

        public override float Tick(float noise) {
            float output = 0.0f;

            if (m_harmonics > 0.0f) {
                output += SineOsc.FastSin(m_phase * MathUtils.PI2) * m_harmonics;
                m_phase += m_inc;
                if (m_phase >= 1.0f) {
                    // Dropping the integer part keeps the phase fractional even if the increment
                    // exceeds one cycle.
                    m_phase -= (int)m_phase;
                }
            }

            if (m_noise > 0.0f) {
                // Highpass first, then lowpass, which limits the noise to the band between
                // m_highpass and m_lowpass.
                output += m_lowpassFilter.Process(m_highpassFilter.Process(noise)) * m_noise;
            }

            if (m_resonance > 0.0f) {
                output += m_resonanceFilter.Process(noise) * m_resonance;
            }

            output *= m_envelope.Tick();
            // Blends the signal with output/(output+1) by m_saturation. At zero the signal passes
            // unchanged; at one, an input of 0.5 becomes 0.333.
            output = output * (1.0f - m_saturation) + m_saturation * output / (output + 1.0f);

            // Advances the base class sample counter once per generated sample.
            m_timeStamp++;
            return output;
        }

        //---------------------------------------
        // 
        // HeavyScrap
        // 
        // 
        //---------------------------------------
        public static MechanismSequencer GetSequencer(System.Random random, float crank, float impact, float force, float tone, float size) { 
            // Force is scaled down by 1000 before use. Force 500 becomes 0.5, which yields
            // (int)(0.5*5+2) = 4 impact events.
            force /= 1000.0f; 
	        MechanismSequencer sequencer = new MechanismSequencer();
	        sequencer.Resize(50);

	        RoboClangGenerator mechanisms;

            float onset = 0.0f;
	        int events = (int)(force * 5 + 2);

	        for( int i=0; i<events; ++i) {
                mechanisms = new RoboClangGenerator();

                // Each impact draws fresh random values. Higher force lowers the attack range's
                // lower bound; force 0.5 gives an attack between 0.35 and 0.95.
                mechanisms.HeavyImpact(
			        // Attack
			        Interpolation.Linear(0.65f - 0.6f * force, 0.95f, (float)random.NextDouble()), 
			        // Decay
			        Interpolation.Linear(0.1f, 0.9f, (float)random.NextDouble()), 
			        // weightInKG
			        Interpolation.Linear(10.0f + 20.0f * size, 20.0f + 50 * size, (float)random.NextDouble()), 
			        // sizeInCM
			        Interpolation.Linear(65.0f + 50.0f * size, 95.0f + 80 * size, (float)random.NextDouble()), 
			        // noiseAmplitude
			        Interpolation.Linear(0.84f, 6.9f, (float)random.NextDouble()) * impact, 
			        // sine
			        Interpolation.Linear(19.3f, 93.0f, (float)random.NextDouble()),
			        // sineAmplitude
			        Interpolation.Linear(0.014f, 0.274f, (float)random.NextDouble()) * impact, 
			        // duration
			        Interpolation.Linear(0.23f, 0.32f, (float)random.NextDouble()), 
			        // onset
			        onset);

		        // Onsets are staggered by 0.008 to 0.019, in the same units as duration, so the
		        // impacts overlap.
		        onset += Interpolation.Linear(0.008f, 0.019f, (float)random.NextDouble());
		        sequencer.Add(mechanisms);
	        }

            // Scrape events start after a delay that grows with size, from 0.01 at size 0 to 0.034
            // at size 1. There are (int)(force*3+1) of them.
            onset = Interpolation.Linear(0.01f, 0.034f, size);
	        events = (int)(force * 3 + 1);

	        for( int i=0; i<events; ++i) {
		        mechanisms = new RoboClangGenerator();

                mechanisms.m_points = new float[] { 0.0f, 0.0f, 0.07f, 1.0f, 0.268456f, 0.41f, 0.75906f, 0.191f, 1.0f, 0.0f };
		        // The noise band scales with tone. Tone 0 gives 226.92 to 1342.24 Hz; tone 1 gives
		        // 926.92 to 4542.24 Hz.
		        mechanisms.m_lowpass = 1342.24f + 3200 * tone;
		        mechanisms.m_highpass = 226.92f + 700 * tone;
                mechanisms.m_noise = Interpolation.Linear(0.34f, 0.98f, (float)random.NextDouble()) * crank;
		        mechanisms.Initialize(0.018f, onset);
		        sequencer.Add(mechanisms);

                onset += Interpolation.Linear(0.007f, 0.053f, (float)random.NextDouble());
	        }

	        //---------------
	        // 
	        // HeavyChain
	        // 
	        //---------------
	        onset = 0.0136f;
	        events = (int)(force * 3 + 1);

	        // Each chain step stacks three events at the same onset: a high sine partial, a lower
	        // sine partial and a filtered noise burst. Crank scales all three gains, so crank 0
	        // silences the chain.
	        for( int i=0; i<events; ++i) {
		        mechanisms = new RoboClangGenerator();

                mechanisms.m_points = new float[] { 0.0f, 0.0f, 0.0003f, 1.0f, 0.05f + force * 2E-2f, 0.17f + force * 0.137f, 0.12f, 0.11f, 0.153f, 9E-3f, 1.0f, 0.0f };
                // With size, crank and tone all at 0, this partial sits at 1266 Hz and the next
                // one at 166 Hz.
                mechanisms.m_frequency = 1266.0f + 300.0f * size + 900.0f * crank + 2100.0f * tone;
                mechanisms.m_harmonics = Interpolation.Linear(0.095f, 0.11f, (float)random.NextDouble()) * crank;
                mechanisms.Initialize(0.14f + 0.12f * crank, onset);
		        sequencer.Add(mechanisms);

                mechanisms = new RoboClangGenerator();

                mechanisms.m_points = new float[] { 0.0f, 0.0f, 0.0007f, 1.0f, 0.016f + force * 0.03f, 0.11f + force * 0.07f, 0.13f, 0.16f, 0.1843f, 2E-3f, 1.0f, 0.0f };
                mechanisms.m_frequency = 166.0f + 200.0f * size + 600.0f * crank + 1100.0f * tone;
                mechanisms.m_harmonics = Interpolation.Linear(0.0675f, 0.0875f, (float)random.NextDouble()) * crank;
                mechanisms.Initialize(0.126f + 0.22f * crank, onset);
		        sequencer.Add(mechanisms);

                mechanisms = new RoboClangGenerator();
                
                // This table has ten breakpoints. Its second level is 1.1 + force, so it can
                // exceed 1.
                mechanisms.m_points = new float[] { 0.0f, 0.0f, 0.01f, 0.9f, 0.03f + force * 0.05f, 1.1f + force, 0.125f, 0.68f, 0.23f, 0.348f, 0.305f, 0.238f, 0.46f, 0.15f, 0.668456f, 0.08f, 0.75906f, 0.051f, 1.0f, 0.0f };
                mechanisms.m_lowpass = 1242.240f + force * 777.0f + 2800.0f * tone;
                mechanisms.m_highpass = 126.9200f * tone;
                mechanisms.m_noise = (Interpolation.Linear(0.418f, 2.514f, (float)random.NextDouble()) + force * 2.0f) * crank;
                mechanisms.Initialize(0.025f, onset);
		        sequencer.Add(mechanisms);

		        onset += Interpolation.Linear(0.007f, 0.083f, (float)random.NextDouble());
            }

            //---------------

            sequencer.Initialize();
            return sequencer;
        }
    }

    /// <summary>
    /// Noise excitation is coloured by a low shelf and a lowpass, then passed through two delay
    /// lines in series. Each line writes its input minus its delayed output times a feedback gain.
    /// </summary>
    internal class Servo {
        private Biquad m_lowself = new Biquad(Biquad.Type.Lowshelf, 0.4f, 2.42f, -34.5f);
        private Biquad m_lowpass = new Biquad(Biquad.Type.Lowpass, 0.4f, 0.707f);

        private RingBuffer m_buffer1 = new RingBuffer(4096);
        private RingBuffer m_buffer2 = new RingBuffer(4096);

        private System.Random m_random;

        /// <summary>
        /// Takes effect on the next Tick, because Update copies Lowcut and Highcut into the filters
        /// on every sample.
        /// </summary>
        public void SetTone(float tone) {
            Lowcut = Interpolation.Linear(100.43f, 34.34f, tone);
            Highcut = Interpolation.Linear(2133.08f, 5933.05f, tone);
        }

        public float Throttle = 0.4f;
        public float Speed = 0.5f;
        public float Damping = 0.5f;

        /// <summary>
        /// Update overwrites both delays from Throttle and Speed, so these values only hold until
        /// the first Update.
        /// </summary>
        private float Delay1 = 9.0f;        // ms
        private float Delay2 = 13.23f;      // ms
        private float Feedback1 = 0.99f;    // [0-1]
        private float Feedback2 = 0.76f;    // [0-1]

        private float Lowcut = 37.43f;
        private float Highcut = 3233.09f;

        public void Initialize() {
            // Fixed seed, so each Initialize restarts the same noise sequence.
            m_random = new System.Random(3262);
            m_buffer1.Clear();
            m_buffer2.Clear();
            m_lowself.Reset();
            m_lowpass.Reset();
            Update();
        }

        private void Update() {
            m_lowself.Fc = Lowcut / Globals.Settings.SampleRate;
            m_lowpass.Fc = Highcut / Globals.Settings.SampleRate;

            // Example: Speed 0.5 gives recip 0.25. With Throttle 0.4 the interpolation position is
            // 0.425, so Delay1 is 15 + 65*0.425 = 42.625 ms and Delay2 is 10.66 ms.
            float recip = (1 - Speed) * 0.5f; 
            
            Delay1 = Interpolation.Linear(15.0f, 80.0f, Throttle + recip * 0.1f);
            Delay2 = Delay1 * recip;
        }

        public float Tick() {
            Update();
            
            float input = (float)m_random.NextDouble() - 0.5f;
            input = m_lowself.Process(input);
            input = m_lowpass.Process(input);

            // Milliseconds are converted to a fractional sample offset behind the write cursor.
            // For example, 42.625 ms at 44100 Hz is about 1879.8 samples, inside the 4096-sample
            // buffer.
            float output = m_buffer1.FractionalRead(m_buffer1.WriteCursor - Delay1 * 0.001f * Globals.Settings.SampleRate);
            // Feedback is subtracted from the input rather than added.
            m_buffer1.Add(input - output * Feedback1);
            // The first line's delayed output becomes the second line's input.
            input = output;
            
            output = m_buffer2.FractionalRead(m_buffer2.WriteCursor - Delay2 * 0.001f * Globals.Settings.SampleRate);
            m_buffer2.Add(input - output * Feedback2);

            return output;
        }
    }
}
