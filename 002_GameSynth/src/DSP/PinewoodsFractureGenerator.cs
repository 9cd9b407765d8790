/*
 * Generates pinewood crackle. When the sample counter reaches the scheduled interval, Update draws
 * a new random rate, restarts the envelope with a length that grows with Crack and Size, and
 * recomputes a low-shelf EQ and a lowpass. On every Tick, enveloped noise in [-0.25, 0.25) passes
 * through the shelf and then the lowpass, scaled by Amplitude. Initialize resets the counters and
 * filter state, so the first Tick runs Update.
 */
using System;
namespace GameSynth.DSP
{
    public class PinewoodsFractureGenerator : FractureGenerator
    {
        private static readonly float[] envelope =
        {
            0.0f, 0.0f, 0.010322580645161f, 0.4549878345498780f, 0.0270967741935484f, 1.0f, 0.109677419354839f, 0.5523114355231140f, 0.194838709677419f, 0.1727493917274940f, 0.309677419354839f, 0.03892946f, 0.444444444444444f, 0.001272633791762290f, 1.0f, 0f,
        };
        private readonly LinearEnvelope m_envelope = new LinearEnvelope();
        private readonly Random m_random = new Random(2345) { };
        private readonly Biquad m_lp = new Biquad(Biquad.Type.Lowpass, 0.5, 0.707f, 0.0);
        private readonly MultiTypesEQFilter m_ls;

        private int m_timeStamp;
        private int m_intervalInSamples;

        public PinewoodsFractureGenerator()
        {
            this.m_ls = new MultiTypesEQFilter(3f, 1500f, 10f, MultiTypesEQFilter.FilterType.LowShelf, true);
            m_envelope.SetTable(envelope);
        }

        private void UpdateEnvelope()
        {
            // The upper bound grows with both Crack and Size, from 0.09 up to 0.13 when both are
            // 1.
            m_envelope.Initialize(Globals.Settings.SampleRate, Interpolation.Linear(0.07f - 0.02f * Crack, 0.09f + 0.02f * (Crack + Size), (float)m_random.NextDouble()));
        }

        private void Update()
        {
            m_timeStamp = 0;

            // r*3.1 - 1.9 - Size spans [-2.4, 0.7) at Size 0.5. With Fluctuation 0.1 and a base of
            // 3.5 the factor is about 0.74 to 1.09, so Speed 0.5 gives about 0.37 to 0.55 updates
            // per second.
            float newFrq = (float)m_random.NextDouble() * 3.1f - 1.9f - Size;
            newFrq = (float)Math.Pow(Interpolation.Linear(3.5f, 1.6f, Crack), newFrq * Fluctuation) * Speed;
            // The cap of 65 per second keeps the interval at least 738 samples at 48000 Hz after
            // truncation.
            newFrq = MathUtils.Clamp(newFrq, 0f, 65f);
            m_intervalInSamples = (int)(Globals.Settings.SampleRate / newFrq + 0.5f);

            UpdateEnvelope();

            // Each unit of Size lowers the shelf frequency by 1300 Hz from the Crack-based value.
            m_ls.Frequency = Interpolation.Linear(2951.0f, 3841.0f, Crack) - 1300f * Size;
            m_ls.Q = Interpolation.Linear(2.8f, 7f, Crack);
            m_ls.Gain = Interpolation.Linear(2.9f, 4.9f, Crack) + Interpolation.Linear(-1.5f, 1.5f, (float)m_random.NextDouble()) * Fluctuation;
            m_ls.LowShelfFilter();
            // The lowpass Q falls from 6.1 at Crack 0 to 4.1 at Crack 1.
            m_lp.Update(Interpolation.Linear(3800f, 11000f, Crack) / Globals.Settings.SampleRate, 6.1f - Crack * 2f);
        }

        public override void Initialize()
        {
            Reset();
        }

        public override void Reset()
        {
            m_timeStamp = 0;
            m_intervalInSamples = 0;
            this.m_lp.Reset();
            this.m_ls.Reset();
        }

        public override float Tick()
        {
            if (m_timeStamp == m_intervalInSamples)
            {
                Update();
            }
            else m_timeStamp++;

            float noise = (float)m_random.NextDouble() * 0.5f - 0.25f;
            noise *= m_envelope.Tick();

            return m_lp.Process(m_ls.Process(noise)) * Amplitude;
        }
    }
}
