/*
 * Synthesizes one sand footstep from two filtered scuff generators, set at 1700 and 260 before
 * pitch scaling, plus an optional triangle impact, all passed through one peak filter. Init gets
 * InitData from ShoesDataFactory and derives the amplitudes, attack and release times, and the low
 * scuff's start delay from it. In Quality mode the low scuff joins after the delay and the voice
 * ends when both scuffs end. In Speed mode only the high scuff and the impact play, and the voice
 * ends with the high scuff.
 */
using System;
using System.Linq;

namespace GameSynth.DSP
{
    internal class FootstepsSand : FootstepsVoice
    {
        private ScuffGenerator m_scuff1;
        private ScuffGenerator m_scuff2;
        private TriImpact m_triImpact;
        private bool m_isDone;
        private Biquad m_filter;

        private float m_lastAmplitude;
        private int m_delay;
        private int m_time;
        private bool m_useImpact;

        public override Boolean IsDone { get { return m_isDone; } }
        public override float LastAmplitude { get { return m_lastAmplitude; } }
        

        /// <summary>
        /// Shoe-dependent sand settings: HighToLowRatio splits ScuffAmplitude between the two
        /// scuffs, and HighAttack and LowAttack split Duration into attack and release.
        /// </summary>
        public class InitData
        {
            public float HighToLowRatio = .5f;
            public float ScuffAmplitude = 1;

            public float Duration = .1f;
            public float HighAttack = .5f;
            public float LowAttack = .5f;
            public float LowDelay = .5f;

            public float PitchScale = 1;
            public float QScale = .5f;

            public Biquad.Type FilterType = Biquad.Type.Bandpass;
            public bool UseImpact=false;
            public float ImpactAttack = .5f;
            public float ImpactDuration = .01f;
            public float ImpactFrequency = 100;
            public float ImpactAmplitude = 1;





            public float LowAmplitude
            {
                get
                {
                    // The high and low amplitudes always sum to 1.01 times ScuffAmplitude: ratio
                    // 0.5 gives 0.505 each, and ratio 1 gives 1.01 high and 0 low.
                    return (1 + .01f - HighToLowRatio * 1.01f) * ScuffAmplitude;
                }
            }
            public float HighAmplitude
            {
                get
                {
                    return (HighToLowRatio * 1.01f) * ScuffAmplitude;
                }
            }

            /// <summary>
            /// Attack plus release always equals Duration: HighAttack 0.5 with Duration 0.1 gives
            /// 0.05 s each, and HighAttack 0.2 gives 0.02 and 0.08.
            /// </summary>
            public float HighAttackInSec
            {
                get
                {
                    return HighAttack * Duration;
                }
            }
            public float HighReleaseInSec
            {
                get
                {
                    return (1 - HighAttack) * Duration;
                }
            }
            public float LowAttackInSec
            {
                get
                {
                    return LowAttack * Duration;
                }
            }
            public float LowReleaseInSec
            {
                get
                {
                    return (1 - LowAttack) * Duration;
                }
            }
        }

        public override float GetDuration()
        {
            if (m_scuff1 == null || m_scuff2 == null)
            {
                return 0;
            }

            // Speed mode plays only the high scuff, so only its duration counts; otherwise the
            // longer of the two scuffs is used.
            if (Mode == ProcessingMode.Speed)
            {
                return m_scuff1.Duration;
            }
            else
            {
                return Math.Max(m_scuff1.Duration, m_scuff2.Duration);
            }
        }
        public override void Init(System.Random random, FootstepsBuilderData data)
        {
            m_lastAmplitude = 0;
            m_time = 0;
            m_isDone = false;

            InitData iData = ShoesDataFactory.GetSandInitData(data.Shoes, data.Movement, data);
            m_scuff1 = new ScuffGenerator()
            {
                Amplitude = iData.HighAmplitude,
                AttackTime = iData.HighAttackInSec,
                ReleaseTime = iData.HighReleaseInSec,
                FilterType = iData.FilterType,
                Frequency = (1700) * iData.PitchScale,
                Q = (.6f) * iData.QScale,
                Random = random
            };
            m_scuff1.Init(data.SampleRate);
            // Low scuff onset in samples, a LowDelay fraction of the high scuff's length rounded
            // to nearest by the +0.5. For example, a 0.1 s scuff at 44100 Hz with LowDelay 0.5
            // gives (int)2205.5, which is 2205.
            m_delay = (int)(m_scuff1.Duration * data.SampleRate * iData.LowDelay + .5f);

            m_scuff2 = new ScuffGenerator()
            {
                Amplitude = iData.LowAmplitude,
                AttackTime = iData.LowAttackInSec,
                ReleaseTime = iData.LowReleaseInSec,
                FilterType = iData.FilterType,
                Frequency = (260) * iData.PitchScale,
                Q = (.5f) * iData.QScale,
                Random = random
            };
            m_scuff2.Init(data.SampleRate);

            m_filter = new Biquad(
                Biquad.Type.Peak,
                10000f / data.SampleRate,
                (double).2f,
                10d
                );

            // The impact frequency adds 35 per unit of PitchScale, so 100 with PitchScale 1 gives
            // 135.
            m_triImpact = new TriImpact()
            {
                Amplitude = iData.ImpactAmplitude,
                Attack = iData.ImpactAttack,
                Duration = iData.ImpactDuration,
                Frequency = iData.ImpactFrequency+35*iData.PitchScale,
            };
            m_triImpact.Init(data.SampleRate);

            m_useImpact = iData.UseImpact;
        }
        public override float Tick()
        {
            // A finished voice returns silence without ticking the filter.
            if (m_isDone)
            {
                return 0;
            }

            float signal;
            switch (Mode)
            {
                case ProcessingMode.Quality:
                    signal = GenerateFullFootsteps();
                    break;
                case ProcessingMode.Speed:
                    signal = GenerateHalfFootsteps();
                    break;
                default:
                    signal = GenerateFullFootsteps();
                    break;
            }

            // Both paths share this filter, while the counter is advanced inside each generator.
            return m_filter.Process(signal);
        }

        /// <summary>
        /// The impact, when enabled, is summed from the first sample and plays no part in
        /// completion.
        /// </summary>
        private float GenerateFullFootsteps()
        {
            float signal;
            signal = m_scuff1.Tick();
            if (m_useImpact)
            {
                signal += m_triImpact.Tick();
            }
            if (m_time >= m_delay)
            {
                signal += m_scuff2.Tick();
                m_lastAmplitude = 0;
            }
            m_time++;
            // Requires both scuffs done; the low scuff only starts ticking after m_delay calls.
            m_isDone = m_scuff1.IsDone && m_scuff2.IsDone;
            return signal;
        }

        /// <summary>
        /// Speed path never ticks the low scuff, so m_delay has no effect here.
        /// </summary>
        private float GenerateHalfFootsteps()
        {
            float signal = m_scuff1.Tick();
            if (m_useImpact)
            {
                signal += m_triImpact.Tick();
            }
            m_time++;
            m_isDone = m_scuff1.IsDone;
            return signal;
        }
        /// <summary>
        /// Only the scuffs and time are reset; the done flag, the impact and the filter keep their
        /// state.
        /// </summary>
        public override void Reset()
        {
            // The null checks let Reset be called before Init.
            if (m_scuff1 != null)
            {
                m_scuff1.Reset();
            }
            if (m_scuff2 != null)
            {
                m_scuff2.Reset();
            }
            m_time = 0;
        }
    }
}
