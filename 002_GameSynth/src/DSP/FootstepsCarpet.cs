/*
 * Plays one carpet footstep from two FootstepsBPN sources, a heel and a toe, whose settings come
 * from ShoesDataFactory for the chosen shoes and movement. Init must run before Tick or
 * GetDuration gives useful results; it builds both sources, the toe delay and a peak filter. Each
 * Tick adds the heel, plus the toe once m_time reaches m_delay samples, doubles the sum and passes
 * it through m_filter. It also tracks the summed envelope level in m_lastAmplitude. In Speed mode
 * the step ends with the heel; otherwise it ends with the toe.
 */
using System;

namespace GameSynth.DSP
{
    internal class FootstepsCarpet : FootstepsVoice
    {
        private float m_lastAmplitude;

        private FootstepsBPN m_heel;
        private FootstepsBPN m_toe;
        /// <summary>
        /// Toe onset in samples, compared against m_time, which Tick advances once per call.
        /// </summary>
        private int m_delay;
        private int m_time;
        private float m_delayInSec;
        private bool m_isDone;

        private Biquad m_filter; // Increase high part

        /// <summary>
        /// Indicate when the sound sequence is done.
        /// </summary>
        /// <returns>true when the footsteps is completed</returns>
        public override bool IsDone
        {
            get { return m_isDone; }
        }

        /// <summary>
        /// Give the last amplitude calculate by the envelope.
        /// </summary>
        /// <returns>amplitude value between 0-1</returns>
        public override float LastAmplitude
        {
            get { return m_lastAmplitude; }
        }

        /// <summary>
        /// Reset the footsteps fader.
        /// </summary>
        public override void Reset()
        {
            // Resets the envelopes and m_time. m_isDone keeps its value, so a finished voice
            // stays silent until Init is called again.
            m_heel.Envelope.Reset();
            m_toe.Envelope.Reset();
            m_time = 0;
        }

        /// <summary>
        /// Get the footstep duration.
        /// </summary>
        /// <returns>the duration in seconds</returns>
        public override float GetDuration()
        {
            // Before Init both sources are null, so the duration is reported as 0.
            if (m_heel == null || m_toe == null)
            {
                return 0;
            }

            var heelDuration = m_heel.Envelope.GetDuration();
            var toeDuration = m_toe.Envelope.GetDuration();

            // Adds the toe delay to both full envelope lengths without overlapping them: a 0.1 s
            // delay, 0.2 s heel and 0.15 s toe give 0.45 s.
            return m_delayInSec + heelDuration + toeDuration;
        }

        public override void Init(Random random, FootstepsBuilderData data)
        {
            m_lastAmplitude = 0.0f;
            // The only place the completion flag returns to false, so Init must be called before a
            // finished voice sounds again.
            m_isDone = false;
            
            var shoesData = ShoesDataFactory.GetShoesData(Surfaces.Carpet, data.Shoes, data.Movement, data);

            m_heel = new FootstepsBPN(random)
                       {
                           Amp = shoesData.HeelAmp, Fc = shoesData.HeelFc, FilterType = shoesData.HeelType, Q = shoesData.HeelQ, Gain = shoesData.HeelGain
                       };
            m_heel.Envelope.SetPoints(shoesData.HeelEnv);
            m_heel.Init(data.SampleRate);

            m_toe = new FootstepsBPN(random)
                        {
                            Amp = shoesData.ToeAmp, Fc = shoesData.ToeFc, FilterType = shoesData.ToeType, Q = shoesData.ToeQ, Gain = shoesData.ToeGain
                        };
            m_toe.Envelope.SetPoints(shoesData.ToeEnv);
            m_toe.Init(data.SampleRate);
            
            m_time = 0;
            m_delay = shoesData.ToeDly;
            // An int divided by a float, so nothing is truncated: 4410 samples at 44100 Hz gives
            // 0.1 s.
            m_delayInSec = m_delay / data.SampleRate;

            // The centre frequency is given as a fraction of the sample rate: 9900 / 44100 is
            // about 0.2245.
            m_filter = new Biquad(Biquad.Type.Peak, 9900 / data.SampleRate, 0.98f, 15);
        }

        public override float Tick()
        {
            if (m_isDone)
            {
                return 0;
            }

            float output;
            // Any mode other than Speed, including unlisted values, renders the full step.
            switch (Mode)
            {
                case ProcessingMode.Quality:
                    output = GenerateFullFootsteps();
                    break;
                case ProcessingMode.Speed:
                    output = GenerateHalfFootsteps();
                    break;
                default:
                    output = GenerateFullFootsteps();
                    break;
            }

            // Advanced after rendering, so the first Tick sees m_time 0, and a zero delay starts
            // the toe on that first call.
            m_time++;
            return m_filter.Process(output * 2);
        }

        /// <summary>
        /// The toe ends the step: m_isDone copies m_toe.IsDone after every call, so if the heel
        /// ends first the toe keeps running alone.
        /// </summary>
        private float GenerateFullFootsteps()
        {
            float result;
            if (m_heel.IsDone == false)
            {
                result = m_heel.Tick();
                m_lastAmplitude = m_heel.LastEnvelopeValue;
                if (m_time >= m_delay)
                {
                    result += m_toe.Tick();
                    m_lastAmplitude += m_toe.LastEnvelopeValue;
                }
            }
            else
            {
                if (m_time >= m_delay)
                {
                    result = m_toe.Tick();
                    m_lastAmplitude = m_toe.LastEnvelopeValue;
                }
                else
                {
                    // The heel has finished but the toe is not yet due, so this sample and its
                    // level are silent.
                    m_lastAmplitude = result = 0.0f;
                }
            }
            m_isDone = m_toe.IsDone;

            return result;
        }

        /// <summary>
        /// Ticks the heel on every call and ends when the heel does. Any toe tail past that point
        /// is cut off, and a delay longer than the heel means the toe never sounds.
        /// </summary>
        private float GenerateHalfFootsteps()
        {
            var result = m_heel.Tick();
            m_lastAmplitude = m_heel.LastEnvelopeValue;
            if (m_time >= m_delay)
            {
                result += m_toe.Tick();
                m_lastAmplitude += m_toe.LastEnvelopeValue;
            }
            m_isDone = m_heel.IsDone;

            return result;
        }
    }
}
