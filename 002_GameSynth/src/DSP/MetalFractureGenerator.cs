/*
 * Generates metallic fracture crackle. Every Tick sends enveloped noise in [-0.5, 0.5) through a
 * low-shelf EQ, a lowpass and then a resonator. At each scheduled sample, Update sets a random
 * rate and a random envelope length, retunes the shelf from Size, Crack and a random draw, and
 * retunes the lowpass from Crack. Reset builds the resonator with GetHailResonator for the current
 * sample rate, so Initialize or Reset must run before Tick; until then m_resonator is null.
 */
using System;

namespace GameSynth.DSP
{
    public class MetalFractureGenerator : FractureGenerator
    {
        private static readonly float[] envelope =
        {
            0.0f, 0.0f, 0.010322580645161f, 0.4549878345498780f, 0.0270967741935484f, 1.0f, 0.109677419354839f, 0.5523114355231140f, 0.194838709677419f, 0.1727493917274940f, 0.309677419354839f, 0.03892946f, 0.444444444444444f, 0.001272633791762290f, 1.0f, 0f,
        };
        private readonly LinearEnvelope m_envelope = new LinearEnvelope();
        private readonly Random m_random = new Random(2345) {};
        private readonly Biquad m_lp = new Biquad(Biquad.Type.Lowpass, 0.5, 0.707f, 0.0);
        private readonly MultiTypesEQFilter m_ls;
        /// <summary>
        /// Not readonly because Reset replaces it with a new resonator on every call.
        /// </summary>
        private MaterialResonator m_resonator;
		
        private int m_timeStamp;
        private int m_intervalInSamples;

        public MetalFractureGenerator()
        {
            this.m_ls = new MultiTypesEQFilter(6.7f, 470f, 3.14f, MultiTypesEQFilter.FilterType.LowShelf, true);
            m_envelope.SetTable(envelope);
        }

        private void UpdateEnvelope()
        {
            // The envelope-length bounds widen with Crack: 0.105 and 0.135 at Crack 0, and 0.055
            // and 0.225 at Crack 1.
            m_envelope.Initialize(Globals.Settings.SampleRate, Interpolation.Linear(0.105f - 0.05f * Crack, 0.135f + 0.09f * Crack, (float)m_random.NextDouble()));
        }
        
        private void Update()
        {
            m_timeStamp = 0;

            // At Size 0.5, Fluctuation 0.1 and a base of 3.5, the factor spans about 0.59 to 1.10,
            // so Speed 0.5 gives about 0.29 to 0.55 updates per second before the cap of 45.
            float newInterval = (float)m_random.NextDouble() * 5f - 4f - 0.5f * Size;
            newInterval = (float)Math.Pow(Interpolation.Linear(3.5f, 1.6f, Crack), newInterval * Fluctuation) * Speed;
            newInterval = MathUtils.Clamp(newInterval, 0f, 45f);
            // Adding 0.5 rounds to the nearest sample, and the cap keeps the interval at least
            // 1067 samples at 48000 Hz.
            m_intervalInSamples = (int)(Globals.Settings.SampleRate / newInterval + 0.5f);

            UpdateEnvelope();

            // Here the shelf frequency rises with Size, from 190 at Size 0 to 990 at Size 1.
            m_ls.Frequency = Interpolation.Linear(190f, 990f, Size);
            m_ls.Q = Interpolation.Linear(8.5f, 3.5f, Crack);
            m_ls.Gain = Interpolation.Linear(8f, 3.6f, Crack) + Interpolation.Linear(-2f, 2f, (float) m_random.NextDouble()) * Fluctuation;
            m_ls.LowShelfFilter();

            m_lp.Update(Interpolation.Linear(1200f, 3500f, Crack) / Globals.Settings.SampleRate, 4.1f - Crack * 0.5f);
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
            this.m_resonator = MaterialResonator.GetHailResonator(MaterialResonator.Material.Metal, Globals.Settings.SampleRate);
        }
        
        public override float Tick()
        {
            if (m_timeStamp == m_intervalInSamples)
            {
                Update();
            }
            else m_timeStamp++;

            float noise = (float) m_random.NextDouble() - 0.5f;
            noise *= m_envelope.Tick();

            // The resonator receives the lowpassed noise, and Amplitude scales its output.
            return m_resonator.Tick(m_lp.Process(m_ls.Process(noise))) * Amplitude;
        }
        
    }
}
