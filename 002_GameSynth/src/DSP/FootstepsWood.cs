/*
 * Synthesizes a wooden-floor footstep: a heel and a toe filtered-noise burst, optionally
 * amplitude-modulated by a triangle oscillator, mixed with a shoe-specific scuff noise and passed
 * through a peak filter. Init picks the scuff generator from the shoe type, reads the wood-surface
 * ShoesData, builds the bursts and the oscillator, and resets the sample counter. Tick runs the
 * Quality or Speed path like the concrete voice, then weights the step by 1 - Scuff and adds the
 * scuff. Init must run before Tick, Reset or the nonzero GetDuration.
 */
using System;

namespace GameSynth.DSP
{
    class FootstepsWood : FootstepsVoice
    {
        TriOsc m_triOsc;
        FootstepsBPN m_heel;
        FootstepsBPN m_toe;
        Biquad m_filter;
        ScuffGenerator m_generator;

        float m_lastAmplitude;
        /// <summary>
        /// Base multiplier for the triangle modulation; the oscillator's output is added to it.
        /// </summary>
        float m_modOffset;
        /// <summary>
        /// Depth applied to the oscillator on the toe only; zero or below disables the oscillator
        /// entirely.
        /// </summary>
        float m_toeModDepth;
        int m_delay, m_time;
        float m_delayInSec;
        /// <summary>
        /// Scuff mix amount: the footstep is scaled by 1 - m_scuff while the scuff generator's own
        /// amplitude is derived from the same value.
        /// </summary>
        float m_scuff;

        public override bool IsDone { get { return m_isDone; } }
        bool m_isDone;

        public override float LastAmplitude { get { return m_lastAmplitude; } }

        public FootstepsWood()
        {
        }

        /// <summary>
        /// Returns 0 before Init; Speed mode counts the toe delay and heel envelope, Quality adds
        /// the toe envelope too. The scuff generator's length is not included.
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
                else
                {
                    float d2 = m_toe.Envelope.GetDuration();
                    return m_delayInSec + d1 + d2;
                }
            }
        }

        public override void Init(Random random, FootstepsBuilderData data)
        {
            m_isDone = false;

            m_generator = GetScuffGenerator(data, random);
            m_scuff = data.Scuff;
            // The scuff generator is initialised at Globals.Settings.SampleRate, while the bursts
            // and filters below use data.SampleRate.
            m_generator.Init(Globals.Settings.SampleRate);
            m_lastAmplitude = 0f;

            ShoesData d = ShoesDataFactory.GetShoesData(Surfaces.Wood, data.Shoes, data.Movement, data);

            m_modOffset = d.ModOffset;
            m_toeModDepth = d.ModDepth;

            // A null oscillator makes both generation paths skip modulation.
            if (m_toeModDepth > 0f)
            {
                m_triOsc = new TriOsc(data.SampleRate, d.ModFreq);
            }
            else
            {
                m_triOsc = null;
            }

            m_heel = new FootstepsBPN(random)
            {
                Amp = d.HeelAmp,
                Fc = d.HeelFc,
                FilterType = d.HeelType,
                Q = d.HeelQ,
                Gain = d.HeelGain,
            };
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
            // Seconds form of the toe delay, read only by GetDuration.
            m_delayInSec = m_delay / data.SampleRate;

            // Every output sample, scuff included, passes through this filter.
            m_filter = new Biquad(Biquad.Type.Peak, 10000 / data.SampleRate, .1f, 10);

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
                    a = GenerateFullFootsteps();
                    break;
                case ProcessingMode.Speed:
                    a = GenerateHalfFootsteps();
                    break;
                default:
                    a = GenerateFullFootsteps();
                    break;
            }

            m_time++;

            // Example: Scuff 0.5 halves the footstep, and with bare shoes the scuff generator runs
            // at amplitude 0.1.
            return m_filter.Process(a * (1f - m_scuff) + m_generator.Tick());
        }

        /// <summary>
        /// Rewinds the envelopes and m_time; m_isDone and the scuff generator keep their state.
        /// </summary>
        public override void Reset()
        {
            m_heel.Envelope.Reset();
            m_toe.Envelope.Reset();
            m_time = 0;
        }

        /// <summary>
        /// The heel gain is m_modOffset plus the oscillator output without depth, and the toe gain
        /// uses the oscillator times m_toeModDepth. While the heel sounds the modulation applies to
        /// the heel only and the toe is added unmodulated. If the oscillator returns 0.4 with
        /// offset 1 and depth 0.5, the heel gain is 1.4 and the toe-only gain 1.2.
        /// </summary>
        float GenerateFullFootsteps()
        {
            float a = 0;
            if (m_heel.IsDone)
            {
                if (m_time >= m_delay)
                {
                    a = m_toe.Tick();
                    m_lastAmplitude = m_toe.LastEnvelopeValue;
                    if (m_triOsc != null)
                    {
                        // The oscillator advances only on samples where it is applied, so its
                        // phase depends on which branch ran.
                        a *= m_modOffset + m_triOsc.Tick() * m_toeModDepth;
                    }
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
                if (m_triOsc != null)
                {
                    a *= m_modOffset + m_triOsc.Tick();
                }
                if (m_time >= m_delay)
                {
                    a += m_toe.Tick();
                    m_lastAmplitude += m_toe.LastEnvelopeValue;
                }
            }

            // Completion follows the toe; the scuff generator is not consulted.
            m_isDone = m_toe.IsDone;
            return a;
        }

        /// <summary>
        /// Same heel modulation as Quality mode, but the heel is ticked every sample and the voice
        /// ends with the heel.
        /// </summary>
        float GenerateHalfFootsteps()
        {
            float a = m_heel.Tick(); // heel
            m_lastAmplitude = m_heel.LastEnvelopeValue;
            if (m_triOsc != null)
            {
                a *= m_modOffset + m_triOsc.Tick();
            }
            if (m_time >= m_delay)
            {
                a += m_toe.Tick();
                m_lastAmplitude += m_toe.LastEnvelopeValue;
            }

            m_isDone = m_heel.IsDone;
            return a;
        }

        /// <summary>
        /// Chooses per-shoe scuff settings: the frequency rises linearly with Pitch and the
        /// amplitude is proportional to Scuff. Example: Boots with Pitch 0.5 give 1605 + 222 = 1827
        /// Hz and, with Scuff 0.5, amplitude 0.1. The expression (.70f + 0.47f) evaluates to Q
        /// 1.17.
        /// </summary>
        ScuffGenerator GetScuffGenerator(FootstepsBuilderData data, System.Random random)
        {
            switch (data.Shoes)
            {
                case Shoes.Bare:
                    return new ScuffGenerator()
                    {
                        Frequency = 1805 + 544 * data.Pitch,
                        AttackTime = .082f,
                        ReleaseTime = .06f,
                        Random = random,
                        FilterType = Biquad.Type.Highpass,
                        Amplitude = data.Scuff * .2f,
                        Q = (.70f + 0.47f) * 1.0f,
                    };
                case Shoes.Boots:
                    return new ScuffGenerator()
                    {
                        Frequency = 1605 + 444 * data.Pitch,
                        AttackTime = .082f,
                        ReleaseTime = .06f,
                        Random = random,
                        FilterType = Biquad.Type.Bandpass,
                        Amplitude = data.Scuff * .2f,
                        Q = .7f,
                    };
                case Shoes.HighHeels:
                    return new ScuffGenerator()
                    {
                        Frequency = 605 + 244 * data.Pitch,
                        AttackTime = .062f,
                        ReleaseTime = .08f,
                        Random = random,
                        FilterType = Biquad.Type.Bandpass,
                        Amplitude = data.Scuff * .6f,
                        Q = .87f,
                    };
                case Shoes.Dress:
                    return new ScuffGenerator()
                    {
                        Frequency = 1105 + 444 * data.Pitch,
                        AttackTime = .082f,
                        ReleaseTime = .106f,
                        Random = random,
                        FilterType = Biquad.Type.Bandpass,
                        Amplitude = data.Scuff * .56f,
                        Q = .978f,
                    };
                case Shoes.Slippers:
                    return new ScuffGenerator()
                    {
                        Frequency = 1005 + 544 * data.Pitch,
                        AttackTime = .082f,
                        ReleaseTime = .06f,
                        Random = random,
                        FilterType = Biquad.Type.Bandpass,
                        Amplitude = data.Scuff * .3f,
                        Q = 1.17f,
                    };
                case Shoes.Sneakers:
                    return new ScuffGenerator()
                    {
                        Frequency = 705 + 744 * data.Pitch,
                        AttackTime = .082f,
                        ReleaseTime = .06f,
                        Random = random,
                        FilterType = Biquad.Type.Bandpass,
                        Amplitude = data.Scuff * .43f,
                        Q = (.70f + 0.47f) * 1f,
                    };
                // Same numbers as Bare, but with a bandpass filter instead of highpass.
                default: // Bare
                    return new ScuffGenerator()
                    {
                        Frequency = 1805 + 544 * data.Pitch,
                        AttackTime = .082f,
                        ReleaseTime = .06f,
                        Random = random,
                        FilterType = Biquad.Type.Bandpass,
                        Amplitude = data.Scuff * .2f,
                        Q = (.70f + 0.47f) * 1f,
                    };
            }
        }



    }
}
