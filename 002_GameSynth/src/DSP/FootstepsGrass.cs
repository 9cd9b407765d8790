/*
 * Synthesizes one grass footstep as a heel burst and a toe burst. These are two FootstepsBPN2
 * voices built from the grass shoe data, which is picked by shoe type and movement. Init must run
 * before Tick. Mode should be set before ticking, because it picks both the mixing path and the
 * reported duration. Each Tick mixes the active voices using a sample counter and a toe delay in
 * samples, then passes the mix through a peak filter. Quality mode ends when the toe finishes and
 * Speed mode ends when the heel finishes.
 */
using System;
using System.Diagnostics;


namespace GameSynth.DSP
{
    internal class FootstepsGrass : FootstepsVoice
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

        private bool m_isDone;
        public override Boolean IsDone { get { return m_isDone; } }
        public override float LastAmplitude { get { return m_lastAmplitude; } }

        /// <summary>
        /// Returns 0 before Init. Speed mode counts the heel envelope length plus the toe delay in
        /// seconds; other modes also add the toe envelope length.
        /// </summary>
        public override float GetDuration()
        {
            if (m_toe == null || m_heel == null)
            {
                return 0;
            }

            float heelT = m_heel.Envelope.GetDuration();
            if (Mode == ProcessingMode.Speed)
            {
                return heelT + m_delayInSec;
            }
            else
            {
                float toeT = m_toe.Envelope.GetDuration();
                return heelT + toeT + m_delayInSec;
            }
        }
        

        public override void Init(System.Random random, FootstepsBuilderData data)
        {
            m_lastAmplitude = 0;
            m_isDone = false;
            var shoes = ShoesDataFactory.GetShoesData(Surfaces.Grass, data.Shoes, data.Movement, data); 
            m_modOffset = shoes.ModOffset;
            m_toeModDepth = shoes.ModDepth;

            // TriangleAmp and NoiseAmp are fixed here, 0.7 and 1.2 for the heel and 0.6 and 1.3
            // for the toe; every other setting comes from the shoe data.
            m_heel = new FootstepsBPN2(random)
            {
                Amp = shoes.HeelAmp,
                Fc= shoes.HeelFc,
                FilterType = shoes.HeelType,
                Q = shoes.HeelQ,
                Gain = shoes.HeelGain,
                TriangleFreq =shoes.ModFreq,
                TriangleAmp= 0.7f,
                NoiseAmp=1.2f,
            };
            m_heel.Envelope.SetPoints(shoes.HeelEnv);
            m_heel.Init(data.SampleRate);

            m_toe = new FootstepsBPN2(random)
            {
                Amp = shoes.ToeAmp,
                Fc =shoes.ToeFc,
                FilterType = shoes.ToeType,
                Q = shoes.ToeQ,
                Gain = shoes.ToeGain,
                TriangleFreq = shoes.ModFreq,
                TriangleAmp = 0.6f,
                NoiseAmp = 1.3f, 
            };
            m_toe.Envelope.SetPoints(shoes.ToeEnv);
            m_toe.Init(data.SampleRate);

            m_time = 0;
            // Toe onset in samples: the toe starts on the call where m_time reaches it. With 4410
            // at 44100 Hz the toe enters 0.1 s after the heel, and with 0 it enters on the very
            // first tick.
            m_delay = shoes.ToeDly;
            m_delayInSec = m_delay / data.SampleRate;

            // Peak filter applied to every output sample, with the centre passed as 10000 divided
            // by the sample rate and 0.2 and 10 as the remaining arguments.
            m_filter = new Biquad(
                Biquad.Type.Peak,
                10000f / data.SampleRate,
                (double).2f,
                10d
                );
        }

        public override float Tick()
        {
            // Once done, the voice outputs silence without advancing the counter or the filter.
            if (m_isDone)
            {
                return 0;
            }

            float signal;
            switch (Mode)
            {
                case ProcessingMode.Quality:
                    signal = FullFootstepsProcecssing();
                    break;
                case ProcessingMode.Speed:
                    signal = HalfFootstepsProcecssing();
                    break;
                default:
                    signal = FullFootstepsProcecssing();
                    break;
            }
            // The counter advances after mixing, so the delay checks in the helpers see only the
            // number of earlier ticks.
            m_time++;
            return m_filter.Process(signal);
        }

        /// <summary>
        /// Quality path: while the heel runs, the toe is added once the delay has passed. After the
        /// heel ends, the toe plays alone, or there is silence until the delay is reached.
        /// LastAmplitude is the sum of the envelope values of whichever voices ticked.
        /// </summary>
        private float FullFootstepsProcecssing()
        {
            float signal;
            if (m_heel.IsDone)
            {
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
            // Completion follows the toe only, so a heel still sounding stops when the toe ends.
            m_isDone = m_toe.IsDone;
            return signal;
        }
        /// <summary>
        /// Speed path: ticks the heel every sample and adds the toe after the delay. It finishes as
        /// soon as the heel does, so a toe still sounding stops with it.
        /// </summary>
        private float HalfFootstepsProcecssing()
        {
            float signal= m_heel.Tick();

            m_lastAmplitude = m_heel.LastEnvelopeValue;
            if (m_time >= m_delay)
            {
                signal += m_toe.Tick();
                m_lastAmplitude += m_toe.LastEnvelopeValue;
            }
            m_isDone = m_heel.IsDone;
            return signal;
        }
        /// <summary>
        /// The done flag is not reset, so a finished voice stays silent after Reset.
        /// </summary>
        public override void Reset()
        {
            // Heel, toe and counter rewind together, so the toe delay is measured again from the
            // new heel start.
            m_heel.Reset();
            m_toe.Reset();
            m_time = 0;
        }
    }
}
