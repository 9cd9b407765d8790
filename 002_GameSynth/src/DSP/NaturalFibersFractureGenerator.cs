/*
 * Generates short crackle events. Tick counts samples up to a scheduled interval, where Update
 * draws a new rate from an exponentially shaped random value, restarts a short envelope, and
 * retunes a bandpass and a lowpass. Each sample, noise in [-1.3, 1.3) is enveloped and bandpassed,
 * then mixed with a lowpassed copy of that bandpass output. Size sets the weights of both
 * branches.
 */
using System;

namespace GameSynth.DSP
{
    public class NaturalFibersFractureGenerator : FractureGenerator
    {
        private static readonly float[] envelope =
        {
            0.0f, 1.0f, 0.111111111111111f, 0.4594257667630873f, 0.222222222222222f, 0.2110720762595653f, 0.333333333333333f, 0.0969719589116748f, 0.555555555555556f, 0.0204680747443415f, 0.777777778f, 0.004320239399227935f, 1.0f, 0.000911882f,
        };
        private readonly LinearEnvelope m_envelope = new LinearEnvelope();
        private readonly Random m_random = new Random(2345) { };
        private readonly Biquad m_bp = new Biquad(Biquad.Type.Bandpass, 0.5, 0.707f, 0.0);
        private readonly Biquad m_lp = new Biquad(Biquad.Type.Lowpass, 0.5, 0.707f, 0.0);

        private int m_timeStamp;
        private int m_intervalInSamples;

        public NaturalFibersFractureGenerator()
        {
            m_envelope.SetTable(envelope);
        }

        private void UpdateEnvelope()
        {
            // Envelope lengths stay short: the bounds are 0.009 and 0.011 at Crack 0, and 0.005
            // and 0.015 at Crack 1.
            m_envelope.Initialize(Globals.Settings.SampleRate, Interpolation.Linear(0.009f - Crack * 0.004f, 0.011f + Crack * 0.004f, (float)m_random.NextDouble()));
        }

        private void Update()
        {
            m_timeStamp = 0;

            // exp(u * LogRT80) * 2 - 1 lies in (-1, 1] and falls as u grows.
            float newFrq = (float)Math.Exp(m_random.NextDouble() * MathUtils.LogRT80) * 2f - 1f;
            // With the value in (-1, 1], Fluctuation 0.1 and a base of 3.5, the factor spans about
            // 0.88 to 1.13, so Speed 0.5 gives about 0.44 to 0.57 updates per second. No clamp is
            // applied to this rate.
            newFrq = Speed * (float)Math.Pow(Interpolation.Linear(3.5f, 1.6f, Crack), newFrq * Fluctuation);
            m_intervalInSamples = (int)(Globals.Settings.SampleRate / newFrq + 0.5f);

            UpdateEnvelope();

            // The bandpass centre drops by 300 Hz per unit of Size before being normalized by the
            // sample rate.
            this.m_bp.Update((Interpolation.Linear(1432.26f, 2400f, Crack) - 300f * Size) / Globals.Settings.SampleRate, 1.67f - 0.2f * Crack);
            this.m_lp.Update(Interpolation.Linear(400.26f, 600f, Crack) / Globals.Settings.SampleRate, 0.74f - 0.2f * Crack);
        }

        public override void Initialize()
        {
            Reset();
        }

        public override void Reset()
        {
            m_timeStamp = 0;
            m_intervalInSamples = 0;

            this.m_bp.Reset();
            this.m_lp.Reset();
        }

        public override float Tick()
        {
            if (m_timeStamp == m_intervalInSamples)
            {
                Update();
            }

            // This runs on the update sample too, so the counter restarts at 1 and updates come
            // exactly m_intervalInSamples samples apart.
            m_timeStamp++;

            float noise = (float)m_random.NextDouble() * 2.6f - 1.3f;
            noise *= m_envelope.Tick();

            // The lowpass is fed the bandpass output, so the branches run in series before being
            // mixed.
            float onset = this.m_bp.Process(noise);
            return (onset * Interpolation.Linear(0.4f, 1.6f, Size) + this.m_lp.Process(onset) * Interpolation.Linear(0.4f, 2.6f, Size)) * Amplitude;
        }
    }
}
