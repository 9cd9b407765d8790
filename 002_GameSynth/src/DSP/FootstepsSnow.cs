/*
 * Synthesizes one snow footstep from two FootstepsBPN2 layers, heel and toe, configured from the
 * snow shoe preset. Tick counts samples in m_time and lets the toe join once that count reaches
 * the preset's ToeDly, then passes the sum through a Biquad peak filter. In Quality mode the step
 * ends when the toe finishes. In Speed mode it ends when the heel does, so the toe is heard only
 * if it starts before that.
 */
using System;

namespace GameSynth.DSP
{
    class FootstepsSnow : FootstepsVoice
    {
        /// <summary>
        /// Declared as FootstepsBPN, but Init creates both layers as FootstepsBPN2.
        /// </summary>
        private FootstepsBPN    m_heel;
        private FootstepsBPN    m_toe;
        private Biquad          m_filter;

        private float           m_lastAmplitude;

        private float           m_modOffset;
        private float           m_toeModDepth;

        /// <summary>
        /// ToeDly converted to seconds; only GetDuration reads it.
        /// </summary>
        private float           m_delayInSec;
        private int             m_delay;
        /// <summary>
        /// Counts Tick calls since Init or Reset; the toe is ticked only once this reaches m_delay.
        /// </summary>
        private int             m_time;
        /// <summary>
        /// Once true, Tick returns 0 without advancing either layer.
        /// </summary>
        private bool            m_isDone;

        /// <summary>
        /// Completion follows the toe, or the step's own end in Speed mode.
        /// </summary>
        public override bool    IsDone      { get { return m_toe == null || m_isDone || m_toe.IsDone; } }
        public override float   LastAmplitude { get { return m_lastAmplitude; } }

        public FootstepsSnow()
        {
        }

        public override float GetDuration()
        {
            // Before Init both layers are null, and the duration is 0.
            if (m_toe == null || m_heel == null)
                return 0.0f;

            float delay = m_heel.Envelope.GetDuration();
            // Speed mode leaves out the toe envelope's length, matching its heel-based end.
            // Quality adds heel length, toe length and delay.
            if (Mode == ProcessingMode.Speed)
                return delay + m_delayInSec;

            float toe = m_toe.Envelope.GetDuration();
            return delay + toe + m_delayInSec;
        }

        public override void Init(Random random, FootstepsBuilderData data)
        {
            m_lastAmplitude = 0;
            m_isDone = false;

            ShoesData shoesData = ShoesDataFactory.GetShoesData
                (Surfaces.Snow, data.Shoes, data.Movement, data);

            m_modOffset = shoesData.ModOffset;
            m_toeModDepth = shoesData.ModDepth;

            m_heel = new FootstepsBPN2(random)
            {
                Amp = shoesData.HeelAmp,
                Fc = shoesData.HeelFc,
                FilterType = shoesData.HeelType,
                Q = shoesData.HeelQ,
                Gain = shoesData.HeelGain,
                TriangleFreq = shoesData.ModFreq,

                TriangleAmp = 0.7f,
                NoiseAmp = 1.2f
            };
            m_heel.Envelope.SetPoints(shoesData.HeelEnv);
            m_heel.Init(data.SampleRate);

            m_toe = new FootstepsBPN2(random)
            {
                Amp = shoesData.ToeAmp,
                Fc = shoesData.ToeFc,
                FilterType = shoesData.ToeType,
                Q = shoesData.ToeQ,
                Gain = shoesData.ToeGain,
                TriangleFreq = shoesData.ModFreq,

                TriangleAmp = 0.6f,
                NoiseAmp = 1.3f
            };
            m_toe.Envelope.SetPoints(shoesData.ToeEnv);
            m_toe.Init(data.SampleRate);

            m_time = 0;
            m_delay = shoesData.ToeDly;
            m_delayInSec = m_delay/data.SampleRate;
            // Every output sample passes through this peak filter at 350 Hz, given as a fraction
            // of the sample rate.
            m_filter = new Biquad(Biquad.Type.Peak, 350.0f/data.SampleRate, 0.1f, 10);
        }

        public override float Tick()
        {
            if (m_isDone)
                return 0.0f;

            float value;
            switch(Mode)
            {
                case ProcessingMode.Quality:
                value = GenerateFullFootsteps();
                break;

                case ProcessingMode.Speed: 
                value = GenerateHalfFootsteps();
                break;

                default:
                value = GenerateFullFootsteps();
                break;
            }

            // m_time advances after the layers, so the toe first ticks on the call where m_time
            // equals m_delay; with m_delay 0 that is the first call.
            ++m_time;
            return m_filter.Process(value);
        }

        public override void Reset()
        {
            m_heel.Envelope.Reset();
            m_toe.Envelope.Reset();
            m_time = 0;
        }

        private float GenerateFullFootsteps()
        {
            float value;
            // A finished heel is no longer ticked, and until the delay is reached both the output
            // and LastAmplitude are 0.
            if (m_heel.IsDone)
            {
                if (m_time >= m_delay)
                {
                    value = m_toe.Tick();
                    m_lastAmplitude = m_toe.LastEnvelopeValue;
                }
                else
                {
                    value = m_lastAmplitude = 0.0f;
                }
            }
            else
            {
                value = m_heel.Tick();
                m_lastAmplitude = m_heel.LastEnvelopeValue;
                if (m_time >= m_delay)
                {
                    value += m_toe.Tick();
                    m_lastAmplitude += m_toe.LastEnvelopeValue;
                }
            }

            // Quality mode ends with the toe, whatever state the heel is in.
            m_isDone = m_toe.IsDone;
            return value;

        }

        private float GenerateHalfFootsteps()
        {
            // Here the heel is ticked on every call, even after it has finished.
            float value = m_heel.Tick();
            m_lastAmplitude = m_heel.LastEnvelopeValue;
            if (m_time >= m_delay)
            {
                value += m_toe.Tick();
                m_lastAmplitude += m_toe.LastEnvelopeValue;
            }

            m_isDone = m_heel.IsDone;
            return value;
        }
    }
}
