/*
 * Generates repeated fracture clicks. Tick counts samples, and when the count reaches the
 * scheduled interval, Update draws a new random rate, restarts the envelope with a random length
 * and retunes both filters. Each sample, uniform noise in [-1, 1) is shaped by the envelope and
 * mixed from a highpass and a bandpass, with weights set by Size. Reset zeroes both counters, so
 * the first Tick after Initialize runs Update.
 */
using System;

namespace GameSynth.DSP
{
    public class LeatherFractureGenerator : FractureGenerator
    {
        private readonly static float[] envelope = 
        {
            0.0f, 1.0f, 0.055483870967742f, 0.4095863677039730f, 0.129677419354839f, 0.1459854014598540f, 0.421935483870968f, 0.03406328f, 1.0f, 0.000911882f,
       }; 		

        private readonly Biquad m_bp1 = new Biquad(Biquad.Type.Highpass, 0.5, 0.707f, 0.0);
        private readonly Biquad m_bp2 = new Biquad(Biquad.Type.Bandpass, 0.5, 0.707f, 0.0);
        private readonly LinearEnvelope m_envelope = new LinearEnvelope();
        /// <summary>
        /// The fixed seed gives every new instance the same sequence, and Reset does not reseed.
        /// Interval, envelope length and noise all draw from it, so the order of draws matters.
        /// </summary>
        private readonly Random m_random = new Random(1345) {};

        private int m_timeStamp;
        private int m_intervalInSamples;

        public LeatherFractureGenerator()
        {
            m_envelope.SetTable(envelope);
        }

        private void UpdateEnvelope()
        {
            m_envelope.Initialize(Globals.Settings.SampleRate, Interpolation.Linear(0.01f - 0.002f * Crack, 0.012f + 0.005f * Size, (float)m_random.NextDouble()));
        }
		
        private void Update()
        {
            m_timeStamp = 0;

            // The exponent is (r - 0.5) * Fluctuation. With Fluctuation 0.1 and a base of 3.5 the
            // factor spans about 0.94 to 1.06, so Speed 0.5 gives roughly 0.47 to 0.53 updates per
            // second.
            float newFrq = (float)Math.Pow(Interpolation.Linear(3.5f, 1.6f, Crack), ((float)m_random.NextDouble() - 0.5f) * Fluctuation) * Speed;
            // Adding 0.5 before the int cast rounds to the nearest sample: 48000 / 0.5 gives
            // 96000.
            m_intervalInSamples = (int)(Globals.Settings.SampleRate / newFrq + 0.5f);

            UpdateEnvelope();

            // 2^(1 - 2*Size) scales the normalized cutoff by 2 at Size 0, by 1 at Size 0.5 and by
            // 0.5 at Size 1. m_bp1 is built as a highpass.
            this.m_bp1.Update(Interpolation.Linear(60f, 150f, Crack) / Globals.Settings.SampleRate * (float)Math.Pow(2, (1f - Size * 2f)), 2.3682f - Crack * 0.6f);
            this.m_bp2.Update(Interpolation.Linear(184.95f, 750.45f, Crack) / Globals.Settings.SampleRate * (float)Math.Pow(2, (1f - Size * 2f)), 8.2f - Crack * 1.8f);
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
            // On the matching sample Update sets the counter to 0 without incrementing, so updates
            // come m_intervalInSamples + 1 samples apart.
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
