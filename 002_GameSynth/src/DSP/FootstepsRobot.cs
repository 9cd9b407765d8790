/*
 * Synthesizes one robot footstep from heel and toe FootstepsBPN2 voices built from the Concrete
 * shoe data, mixed by a sample counter against a toe delay and passed through a peak filter. Init
 * must run before Tick. Tick always uses the full heel-plus-toe path regardless of Mode, and the
 * voice is done when the toe voice is.
 */
using System;

namespace GameSynth.DSP
{
    internal class FootstepsRobot : FootstepsVoice
    {
        private FootstepsBPN m_heel;
        private FootstepsBPN m_toe;
        private Biquad m_filter;
        private float m_lastAmplitude;
        private float m_modOffset;
        private float m_toeModDepth;
        private float m_delayInSec;
        private int m_delay;
        private int m_time;

        /// <summary>
        /// Read straight from the toe voice, so there is no separate flag; true before Init.
        /// </summary>
        public override Boolean IsDone { get { return m_toe == null || m_toe.IsDone; } }
        public override float LastAmplitude { get { return m_lastAmplitude; } }

        public override float GetDuration()
        {
            if (m_toe == null || m_heel == null)
            {
                return 0;
            }

            // Always the heel and toe envelope lengths plus the toe delay in seconds.
            float heelT = m_heel.Envelope.GetDuration();
            float toeT = m_toe.Envelope.GetDuration();
            return heelT + toeT + m_delayInSec;
        }

        public override void Init(System.Random random, FootstepsBuilderData data)
        {
            m_lastAmplitude = 0;
            var shoes = ShoesDataFactory.GetShoesData(Surfaces.Concrete, data.Shoes, data.Movement, data);
            m_modOffset = shoes.ModOffset;
            m_toeModDepth = shoes.ModDepth;

            // Noise amounts of 0.012 and 0.013 keep the noise small next to the 0.7 and 0.6
            // triangle amounts.
            m_heel = new FootstepsBPN2(random)
            {
                Amp = shoes.HeelAmp,
                Fc = shoes.HeelFc,
                FilterType = shoes.HeelType,
                Q = shoes.HeelQ,
                Gain = shoes.HeelGain,
                TriangleFreq = shoes.ModFreq,
                TriangleAmp = 0.7f,
                NoiseAmp = 0.012f,
            };
            m_heel.Envelope.SetPoints(shoes.HeelEnv);
            m_heel.Init(data.SampleRate);

            m_toe = new FootstepsBPN2(random)
            {
                Amp = shoes.ToeAmp,
                Fc = shoes.ToeFc,
                FilterType = shoes.ToeType,
                Q = shoes.ToeQ,
                Gain = shoes.ToeGain,
                TriangleFreq = shoes.ModFreq,
                TriangleAmp = 0.6f,
                NoiseAmp = 0.013f,
            };
            m_toe.Envelope.SetPoints(shoes.ToeEnv);
            m_toe.Init(data.SampleRate);

            m_time = 0;
            m_delay = shoes.ToeDly;
            m_delayInSec = m_delay / data.SampleRate;

            m_filter = new Biquad(
                Biquad.Type.Peak,
                10000f / data.SampleRate,
                (double).2f,
                10d
                );
        }

       

        public override float Tick()
        {
            // After the toe ends, output is silence and neither the counter nor the filter
            // advances.
            if (m_toe.IsDone)
            {
                return 0;
            }

            float signal;
            if (m_heel.IsDone)
            {
                // With the heel finished, the toe plays alone once m_time reaches m_delay,
                // otherwise there is silence; while the heel runs, the toe is added from that
                // point on. With delay 2205 at 44100 Hz the toe enters 0.05 s in.
                if (m_time >= m_delay)
                {
                    signal = m_toe.Tick();
                    m_lastAmplitude = m_toe.LastEnvelopeValue;
                }
                else
                {
                    m_lastAmplitude = signal = 0;
                }
            }
            else
            {
                signal = m_heel.Tick();
                m_lastAmplitude = m_heel.LastEnvelopeValue;
                if (m_time >= m_delay)
                {
                    signal += m_toe.Tick();
                    m_lastAmplitude += m_toe.LastEnvelopeValue;
                }
            }
            m_time++;
            return m_filter.Process(signal);
        }

        public override void Reset()
        {
            // Resets the two voices' envelopes rather than the voices themselves, along with the
            // sample counter.
            m_heel.Envelope.Reset();
            m_toe.Envelope.Reset();
            m_time = 0;
        }
    }
}
