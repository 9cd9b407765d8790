
/*
 * Synthesizes one impact sound sample by sample from a noise stream the caller passes in. It sums
 * a bandpassed noise burst under one envelope and up to two modes, and sends the total through a
 * final bandpass. Each mode is either a sine oscillator under a second envelope or a
 * highpass-filtered envelope-plus-noise signal. Public fields set amplitudes, mode frequencies and
 * Q, filter settings and Duration. Initialize must run after those fields are set and before the
 * first Tick, because it builds the envelopes, filters and oscillators from them. IsDone turns
 * true once the first two envelopes both report done.
 */
namespace GameSynth.DSP
{
    class BulletCaseImpact
    {
        /// <summary>
        /// Breakpoint data handed to LinearEnvelope.SetTable: TABLE1 goes to m_envelope1, TABLE2 to
        /// m_envelope2 and TABLE3 to m_envelope3.
        /// </summary>
        public static readonly float[] TABLE1 = 
        {
            0.0f, 1.0f, 0.0348387096774194f, 0.204379562043796f, 0.158709677419355f, 0.06569344f, 0.316129032258065f, 0.01459855f, 0.464516129032258f, 0.009732366f, 1.0f, 0.0f,
        };
        public static readonly float[] TABLE2 = 
        {
    
            0.0f, 1.0f, 0.03354838710f, 0.411192214f, 0.10709677419f, 0.160583942f, 0.227096774f, 0.04622871f, 0.40903225806f, 0.02433091f, 1.0f, 0.0f,
        };
        public static readonly float[] TABLE3 = 
        {
            0.0f, 0.67f, 0.162580645f, 0.44282238f, 0.202580645f, 0.1922141f, 0.343225806f, 0.1119221f, 0.468387097f, 0.05596107f, 0.575483871f, 0.02433091f, 0.677419355f, 0.009732366f,  0.777777778f, 0.004320239f, 0.888888889f, 0.00198483f, 1.0f, 0.0f,
        };

        private LinearEnvelope m_envelope3 = new LinearEnvelope();
        private LinearEnvelope m_envelope2 = new LinearEnvelope();
        private LinearEnvelope m_envelope1 = new LinearEnvelope();
        private Biquad m_filter1 = new Biquad(Biquad.Type.Bandpass, 0.5, 0.5, 0.0);
        private Biquad m_filter2 = new Biquad(Biquad.Type.Bandpass, 0.5, 0.5, 0.0);
        private Biquad m_modeFilter1 = new Biquad(Biquad.Type.Highpass, 0.5, 0.5, 0.0);
        private Biquad m_modeFilter2 = new Biquad(Biquad.Type.Highpass, 0.5, 0.5, 0.0);
        /// <summary>
        /// Created only in Initialize, and only when the matching amplitude is positive and its Q
        /// is zero, so Amp1, Amp2, Mode1Q and Mode2Q must not change between Initialize and Tick,
        /// since Tick repeats the same checks.
        /// </summary>
        private SineOsc m_osc1;
        private SineOsc m_osc2;

        public float Mode1Q;
        public float Mode2Q;
        public float Mode1;
        public float Mode2;
        public float Amp0;
        public float Amp1;
        public float Amp2;
        public float BandpassFc1;
        public float BandpassFc2;
        public float BandpassQ1;
        public float BandpassQ2;

        public float Duration;
        public int Onset;
        public bool IsDone;

        public void Initialize()
        {
            IsDone = false;

            m_envelope1.SetTable(TABLE1);
            m_envelope2.SetTable(TABLE2);
            m_envelope1.Initialize(Globals.Settings.SampleRate, Duration);
            m_envelope2.Initialize(Globals.Settings.SampleRate, Duration);

            // Cutoffs are divided by the sample rate, so each Biquad gets a fraction of it: 4800
            // Hz at 48000 Hz gives 0.1.
            m_filter1.Reset(BandpassFc1 / Globals.Settings.SampleRate, BandpassQ1);
            m_filter2.Reset(BandpassFc2 / Globals.Settings.SampleRate, BandpassQ2);

            if (Amp1 > 0f)
            {
                // A Q of exactly zero selects the sine path; any other Q selects the
                // filtered-envelope path.
                if (Mode1Q == 0f)
                {
                   m_osc1 = new SineOsc(Mode1);
                }
                else
                {
                    m_modeFilter1.Reset(Biquad.Type.Highpass, Mode1 / Globals.Settings.SampleRate, Mode1Q);
                    
                    m_envelope3.SetTable(TABLE3);
                    m_envelope3.Initialize(Globals.Settings.SampleRate, Duration);
                }
            }

            if (Amp2 > 0f)
            {
                if (Mode2Q == 0f)
                {
                    m_osc2 = new SineOsc(Mode2);
                }
                else
                {
                    m_modeFilter2.Reset(Biquad.Type.Highpass, Mode2 / Globals.Settings.SampleRate, Mode2Q);
                }
            }
        }
        
        public float Tick(float noise)
        {
            // envelope2 advances on every call, even when neither mode uses its value.
            float signal = 0f, amplitude = m_envelope2.Tick(), ampEnv = 0f;
            if (Amp1 > 0f)
            {
                if (Mode1Q == 0f)
                {
                    signal += m_osc1.Tick() * Amp1 * amplitude;
                }
                else
                {
                    ampEnv = m_envelope3.Tick();
                    // The filter input is the envelope value plus noise scaled to 0.0067 of it:
                    // ampEnv 0.5 and noise 1 give 0.50335, so the highpass mostly shapes the
                    // envelope itself with a faint noise layer.
                    signal += m_modeFilter1.Process(noise * ampEnv * 0.0067f + ampEnv) * Amp1;
                }
            }

            if (Amp2 > 0f)
            {
                if (Mode2Q == 0f)
                {
                    signal += m_osc2.Tick() * Amp2 * amplitude;
                }
                else
                {
                    signal += m_modeFilter2.Process(noise * ampEnv * 0.0072f + ampEnv) * Amp2;
                }
            }

            float env1 = m_envelope1.Tick();
            if (Amp0 > 0f)
            {
                // envelope1 advances every sample; the burst is added only when Amp0 is positive.
                signal += m_filter1.Process(noise) * Amp0 * env1;
            }

            IsDone = m_envelope1.IsDone & m_envelope2.IsDone;

            // Every path, including the noise burst, passes through m_filter2 last.
            return m_filter2.Process(signal);
        }
    }
}
