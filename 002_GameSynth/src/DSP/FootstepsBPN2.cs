/*
 * Extends the filtered-noise burst with a triangle oscillator and crossfades the two by the
 * envelope value e. The noise weight is interpolated from 0 toward NoiseAmp by e and the triangle
 * weight from 0 toward TriangleAmp by 1 - e, so the tone takes over as the burst decays, and the
 * mix is scaled again by e times Amp.
 */
using System;

namespace GameSynth.DSP
{
    class FootstepsBPN2 : FootstepsBPN
    {
        public FootstepsBPN2(System.Random random) : base(random)
        {
        }

        public float TriangleFreq;
        public float TriangleAmp;
        public float NoiseAmp;

        protected TriOsc m_tri;

        public override void Init(float sampleRate)
        {
            base.Init(sampleRate);
            // The oscillator is built after base.Init at the same rate; Tick uses both m_filter
            // and m_tri, so Init must come first.
            m_tri = new TriOsc(sampleRate, TriangleFreq);
        }

        public override float Tick()
        {
            if (IsDone)
            {
                return 0;
            }

            IsDone = Envelope.IsDone;
            float r = (float)m_random.NextDouble() * 2 - 1;
            float envelope = Envelope.Tick();

            float triangle = Interpolation.Linear(0, TriangleAmp, 1.0f - envelope);
            float noise = Interpolation.Linear(0, NoiseAmp, envelope);

            r = m_filter.Process(r) * noise + m_tri.Tick() * triangle;

            LastEnvelopeValue = envelope * Amp;
            r *= LastEnvelopeValue;

            return r;
        }

    }
}
