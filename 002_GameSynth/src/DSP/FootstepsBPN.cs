/*
 * Generates one filtered-noise burst: each Tick draws uniform noise in [-1, 1), runs it through a
 * biquad and scales it by the envelope value times Amp. Callers set the public fields and the
 * envelope points, then call Init, which builds the filter from FilterType, Fc / sampleRate, Q and
 * Gain, and only then call Tick.
 */
using System;

namespace GameSynth.DSP
{
    class FootstepsBPN
    {
        public AADDREnvelope Envelope;
        public Biquad.Type FilterType = Biquad.Type.Bandpass;
        public float Amp;
        public float Gain;
        public float Q;
        public float Fc;
        public Random m_random;
        public float LastEnvelopeValue;
        public bool IsDone;
        protected Biquad m_filter;

        public FootstepsBPN(System.Random random)
        {
            m_random = random;
            Envelope = new AADDREnvelope();
        }

        public void Reset()
        {
            Envelope.Reset();
        }

        public virtual void Init(float sampleRate)
        {
            // A null envelope marks the burst finished at once, so Tick returns 0 from its first
            // call.
            if ((IsDone = (Envelope == null)) == false)
            {
                Envelope.Init(sampleRate);
            }
            m_filter = new Biquad(FilterType, Fc / sampleRate, Q, Gain);
        }

        public virtual float Tick()
        {
            if (IsDone)
            {
                return 0;
            }

            // The flag is copied before this call advances the envelope, so the burst falls silent
            // one call after the envelope reports done.
            IsDone = Envelope.IsDone;
            float r = (float)m_random.NextDouble() * 2 - 1;
            r = m_filter.Process(r);

            LastEnvelopeValue = Envelope.Tick() * Amp;
            r *= LastEnvelopeValue;

            return r;
        }
    }
}
