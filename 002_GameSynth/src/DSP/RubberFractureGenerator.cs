/*
 * Generates fracture clicks. At each scheduled sample, Update draws a new random rate, restarts
 * the envelope with a random length, and retunes a highpass and a bandpass from Crack and Size.
 * Tick mixes both filtered copies of enveloped noise in [-1, 1), with weights set by Size.
 * Initialize only resets counters and filter state, so the first Tick performs the first Update.
 */
using System;

namespace GameSynth.DSP
{
    public class RubberFractureGenerator : FractureGenerator
    {
        private readonly static float[] envelope =
        {
            0.0f,  1.0f,  0.055483870967742f,  0.4695863677039730f,  0.149677419354839f,  0.1459854014598540f,  0.421935483870968f,  0.03406328f,  1.0f,  0.000911882f,
        };

        private readonly Biquad m_bp1 = new Biquad(Biquad.Type.Highpass, 0.5, 0.707f, 0.0);
        private readonly Biquad m_bp2 = new Biquad(Biquad.Type.Bandpass, 0.5, 0.707f, 0.0);
        private readonly LinearEnvelope m_envelope = new LinearEnvelope();
        /// <summary>
        /// The fixed seed makes each new instance repeat the same sequence, and Reset does not
        /// reseed.
        /// </summary>
        private readonly Random m_random = new Random(1345) { };

        private int m_timeStamp;
        private int m_intervalInSamples;

        public RubberFractureGenerator()
        {
            m_envelope.SetTable(envelope);
        }

        private void UpdateEnvelope()
        {
            m_envelope.Initialize(Globals.Settings.SampleRate, Interpolation.Linear(0.008f - 0.001f * Crack, 0.012f + 0.003f * Size, (float)m_random.NextDouble()));
        }

        private void Update()
        {
            m_timeStamp = 0;

            // With Fluctuation 0.1 and a base of 3.5, the exponent (r - 0.5) * 0.1 gives a factor
            // of about 0.94 to 1.06, so Speed 0.5 gives roughly 0.47 to 0.53 updates per second.
            float newFrq = (float)Math.Pow(Interpolation.Linear(3.5f, 1.6f, Crack), ((float)m_random.NextDouble() - 0.5f) * Fluctuation) * Speed;
            m_intervalInSamples = (int)(Globals.Settings.SampleRate / newFrq + 0.5f);

            UpdateEnvelope();

            // Cutoffs are normalized by the sample rate and scaled by 2^(1 - 2*Size): Size 0.25
            // gives a factor of about 1.41. m_bp1 is built as a highpass.
            this.m_bp1.Update(Interpolation.Linear(284f, 484f, Crack) / Globals.Settings.SampleRate * (float)Math.Pow(2.0, (1f - Size * 2f)), 3.53682f - Crack * 0.5f);
            this.m_bp2.Update(Interpolation.Linear(45.95f, 185.45f, Crack) / Globals.Settings.SampleRate * (float)Math.Pow(2.0, (1f - Size * 2f)), 5.7f - Crack * 1.5f);
        }

        public override void Initialize()
        {
            Reset();
        }

        public override void Reset()
        {
            m_timeStamp = 0;
            m_intervalInSamples = 0;

            this.m_bp1.Reset();
            this.m_bp2.Reset();
        }
        
        public override float Tick()
        {
            // Update sets the counter to 0 without incrementing, so updates come
            // m_intervalInSamples + 1 samples apart.
            if (m_timeStamp == m_intervalInSamples)
            {
                Update();
            }
            else m_timeStamp++;

            float noise = (float)m_random.NextDouble() * 2f - 1f;
            noise *= m_envelope.Tick();

            return (this.m_bp1.Process(noise) * Interpolation.Linear(1.8f, 0.5f, Size) + this.m_bp2.Process(noise) * Interpolation.Linear(0.5f, 2.5f, Size)) * Amplitude;
        }
    }
}
