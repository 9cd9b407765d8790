/*
 * Synthesizes a concrete footstep as two filtered-noise bursts, a heel and a toe, with the toe
 * starting m_delay samples after the first Tick. Init takes the concrete-surface parameters for
 * the chosen shoes and movement from ShoesDataFactory, builds both bursts and a peak filter that
 * every output sample passes through. Tick dispatches on Mode: Quality plays until the toe
 * finishes, Speed stops when the heel finishes. m_time counts samples since Init or Reset and
 * gates the toe start, and Init must run before Tick or Reset.
 */
using System;

namespace GameSynth.DSP
{
    class FootstepsConcrete : FootstepsVoice
    {
        FootstepsBPN m_heel;
        FootstepsBPN m_toe;
        Biquad m_filter;
        float m_lastAmplitude;

        float m_delayInSec; // heel to toe
        /// <summary>
        /// m_delay is the toe offset in samples taken from ShoesData.ToeDly; m_time is the sample
        /// counter it is compared against.
        /// </summary>
        int m_delay, m_time;

        public override bool IsDone { get { return m_isDone; } }
        bool m_isDone;

        public override float LastAmplitude { get { return m_lastAmplitude; } }

        public FootstepsConcrete()
        { }

        /// <summary>
        /// Before Init it returns 0. Speed mode ends with the heel, so only the heel envelope plus
        /// the toe delay count; other modes add the toe envelope as well.
        /// </summary>
        public override float GetDuration()
        {
            if (m_toe == null || m_heel == null)
            {
                return 0f;
            }
            else
            {
                float d1 = m_heel.Envelope.GetDuration();
                if (Mode == ProcessingMode.Speed)
                {
                    return m_delayInSec + d1;
                }
                float d2 = m_toe.Envelope.GetDuration();
                return d1 + d2 + m_delayInSec;
            }
        }

        public override void Init(Random random, FootstepsBuilderData data)
        {
            m_lastAmplitude = 0f;
            m_isDone = false;

            // The returned ShoesData supplies both bursts' envelopes, filter settings and
            // amplitudes, and the toe delay.
            ShoesData d = ShoesDataFactory.GetShoesData(Surfaces.Concrete, data.Shoes, data.Movement, data);

            m_heel = new FootstepsBPN(random)
            {
                Amp = d.HeelAmp,
                Fc = d.HeelFc,
                FilterType = d.HeelType,
                Q = d.HeelQ,
                Gain = d.HeelGain,
            };
            // Points are set before Init so that Init prepares the envelope with them in place.
            m_heel.Envelope.SetPoints(d.HeelEnv);
            m_heel.Init(data.SampleRate);

            m_toe = new FootstepsBPN(random)
            {
                Amp = d.ToeAmp,
                Fc = d.ToeFc,
                FilterType = d.ToeType,
                Q = d.ToeQ,
                Gain = d.ToeGain,
            };
            m_toe.Envelope.SetPoints(d.ToeEnv);
            m_toe.Init(data.SampleRate);

            m_time = 0;
            m_delay = d.ToeDly;
            // Seconds form of the toe delay, used only by GetDuration.
            m_delayInSec = m_delay / data.SampleRate;

            // The heel-plus-toe mix is passed through this filter on every Tick, in both modes.
            m_filter = new Biquad(Biquad.Type.Peak, 10000 / data.SampleRate, .2f, -2);
        }

        public override float Tick()
        {
            if (m_isDone)
            {
                return 0;
            }

            float a = 0; // out

            switch (Mode)
            {
                case ProcessingMode.Quality:
                    a = FullFootstepsProcecssing();
                    break;
                case ProcessingMode.Speed:
                    a = HalfFootstepsProcecssing();
                    break;
                default:
                    a = FullFootstepsProcecssing();
                    break;
            }

            // Advanced after the mode branch, so the toe first sounds on the Tick where m_time
            // equals m_delay, counting from 0.
            m_time++;

            return m_filter.Process(a);
        }

        /// <summary>
        /// While the heel sounds it is played and the toe is added once m_time reaches m_delay;
        /// after the heel finishes only the toe plays, or silence until the delay passes.
        /// m_lastAmplitude sums the envelope values of the bursts that ticked.
        /// </summary>
        float FullFootstepsProcecssing()
        {
            float a = 0;
            if (m_heel.IsDone)
            {
                if (m_time >= m_delay)
                {
                    a = m_toe.Tick();
                    m_lastAmplitude = m_toe.LastEnvelopeValue;
                }
                else
                {
                    m_lastAmplitude = a = 0;
                }
            }
            else
            {
                a = m_heel.Tick(); // heel
                m_lastAmplitude = m_heel.LastEnvelopeValue;
                if (m_time >= m_delay)
                {
                    a += m_toe.Tick();
                    m_lastAmplitude += m_toe.LastEnvelopeValue;
                }
            }

            // Completion follows the toe alone, so in this mode the voice ends when the toe's
            // envelope does.
            m_isDone = m_toe.IsDone;
            return a;
        }

        float HalfFootstepsProcecssing()
        {
            // Unlike Quality mode the heel is ticked even after it is done, when it returns 0.
            float a = m_heel.Tick(); // heel
            m_lastAmplitude = m_heel.LastEnvelopeValue;
            if (m_time >= m_delay)
            {
                a += m_toe.Tick();
                m_lastAmplitude += m_toe.LastEnvelopeValue;
            }

            // Completion follows the heel, so a toe still sounding is cut off at that point.
            m_isDone = m_heel.IsDone;
            return a;
        }

        /// <summary>
        /// Only the envelopes and m_time are rewound; m_isDone and the bursts' own IsDone flags
        /// keep their values, so once they are set Tick keeps returning 0.
        /// </summary>
        public override void Reset()
        {
            m_heel.Envelope.Reset();
            m_toe.Envelope.Reset();
            m_time = 0;
        }

    }
}
