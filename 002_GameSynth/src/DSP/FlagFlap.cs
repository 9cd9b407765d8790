/*
 * Synthesizes a flapping flag from one seeded noise stream. A phase accumulator advances each
 * sample, and each time it passes 1, Update adds a FlagEnvelope with randomized durations, delays
 * and levels, and the flap rate is redrawn. Tick sums all live FlagEnvelopes and drops the
 * finished ones. It uses that sum both to scale the output and to move a bandpass center. The
 * output is low-passed noise mixed with a bandpassed copy, weighted by flag size and wind speed.
 * Initialize reads the sample rate from Globals.Settings and clears earlier flaps.
 */
using System;
using System.Collections.Generic;

namespace GameSynth.DSP
{
    class FlagFlap
    {
        /// <summary>
        /// One flap: three LinearEnvelopes summed, the first starting at once and the other two
        /// after their own delays.
        /// </summary>
        class FlagEnvelope
        {
            static readonly float[] envelope1 =
            {
                0.000f,     0.000f,
                0.0545161f, 0.17785887f,
                0.1101613f, 0.3725061f,
                0.1859678f, 1.000f,
                0.3029032f, 0.4184915f,
                0.3806452f, 0.189781f,
                0.4954839f, 0.05352795f,
                0.6709678f, 0.01703161f,
                1.0000000f, 0.0000f
            };

            static readonly float[] envelope2 =
            {
                0.000f,     0.000f,
                0.1045161f, 0.07785887f,
                0.2367742f, 0.5158151f,
                0.2567742f, 1.000f,
                0.3329032f, 0.4184915f,
                0.3806452f, 0.189781f,
                0.4954839f, 0.05352795f,
                0.6709678f, 0.01703161f,
                1.0000000f, 0.0000f
            };

            static readonly float[] envelope3 =
            {
                0.0000000f, 0.000f,
                0.1045161f, 0.07785887f,
                0.1948387f, 0.2871046f,
                0.2541935f, 1.000f,
                0.3329032f, 0.4184915f,
                0.3806452f, 0.189781f,
                0.4954839f, 0.05352795f,
                0.6709678f, 0.01703161f,
                1.0000000f, 0.0000f
            };

            private LinearEnvelope m_envelope1 = new LinearEnvelope(envelope1);
            private LinearEnvelope m_envelope2 = new LinearEnvelope(envelope2);
            private LinearEnvelope m_envelope3 = new LinearEnvelope(envelope3);

            private float amp1, amp2, amp3;

            /// <summary>
            /// Samples since Initialize; it is compared against the delays to start envelopes 2 and
            /// 3.
            /// </summary>
            private int m_timeStamp;

            private int m_delay2InSamples;
            private int m_delay3InSamples;

            public bool IsDone()
            {
                return m_envelope1.IsDone && m_envelope2.IsDone && m_envelope3.IsDone;
            }

            public void Initialize(float dur1, float dur2, float dur3, float amp1dB, float amp2dB, float amp3dB, float dly2, float dly3)
            {
                m_timeStamp = 0;
                float fs = Globals.Settings.SampleRate;
                m_envelope1.Initialize(fs, dur1);
                m_envelope2.Initialize(fs, dur2);
                m_envelope3.Initialize(fs, dur3);

                // Delays in seconds become samples, rounded to the nearest; for example, 1.25 s at
                // 44100 Hz is 55125.
                m_delay2InSamples = (int)(dly2 * fs + 0.5f);
                m_delay3InSamples = (int)(dly3 * fs + 0.5f);

                amp1 = Converter.DBToLinear(amp1dB);
                amp2 = Converter.DBToLinear(amp2dB);
                amp3 = Converter.DBToLinear(amp3dB);
            }

            public float Tick()
            {
                float out1 = 0;
                float out2 = 0;
                float out3 = 0;

                if (!m_envelope1.IsDone)
                {
                    out1 = m_envelope1.Tick() * amp1;
                }

                // Envelopes 2 and 3 do not advance until m_timeStamp reaches their delay, so their
                // contours are shifted later in time.
                if (m_timeStamp >= m_delay2InSamples && !m_envelope2.IsDone)
                {
                    out2 = m_envelope2.Tick() * amp2;
                }

                if (m_timeStamp >= m_delay3InSamples && !m_envelope3.IsDone)
                {
                    out3 = m_envelope3.Tick() * amp3;
                }

                m_timeStamp++;

                return out1 + out2 + out3;
            }
        }

        private float m_phi = 0.0f;
        private float m_inc;
        private float m_fs;

        private List<FlagEnvelope> m_envelopes = new List<FlagEnvelope>();

        private Biquad m_lp = new Biquad(Biquad.Type.Lowpass, 0.5, 0.707f, 0.0);
        private Biquad m_bp = new Biquad(Biquad.Type.Bandpass, 0.5, 0.707f, 0.0);

        /// <summary>
        /// The seed is fixed and Initialize does not reseed it, so a later Initialize continues the
        /// same random sequence.
        /// </summary>
        private Random m_random = new Random(342);

        private float m_variation = 0.5261f;
        private float m_rate = 13.1900f;

        public float SpeedInMph = 10.0f;
        public float FlagSizeInMeter = 10.0f;

        public void Initialize()
        {
            m_fs = Globals.Settings.SampleRate;
            m_envelopes.Clear();

            m_lp.Reset(650.580f / m_fs, 0.707f); /* light lp filter */
            m_bp.Reset(468.910f / m_fs, 1.0f); /* light bp filter */

            m_phi = 0;
            m_variation = 0.5261f;
            // The base flap rate follows wind speed taken as a fraction of 30 mph.
            m_rate = Interpolation.Linear(1.0f, 5.0f, (SpeedInMph / 30.0f));
            // The random factor 2^(±0.5261) spreads each rate between about 0.69 and 1.44 times
            // the base.
            m_inc = m_rate / m_fs * (float)(Math.Pow(2.0, (m_variation * 2.0f * ((float)m_random.NextDouble() - 0.5f))));
            // The first flap starts immediately rather than after one period.
            Update();
        }

        public void Update()
        {
            FlagEnvelope envelope = new FlagEnvelope();
            // With FlagSizeInMeter 10, the size term cancels most of the -0.33 in the exponent.
            // Duration 2 is then 0.6 s times 2^(-0.5..0.5), about 0.42 to 0.85 s. Delay 2 is 1.1
            // to 1.6 s, and delay 3 is 1.0 s plus up to 1.1 s extra at zero speed.
            envelope.Initialize(
                1.12f * (float)(Math.Pow(2.0, (((float)m_random.NextDouble() * 0.010f) - 0.005f))),
                0.6f * (float)(Math.Pow(2.0, (((float)m_random.NextDouble()) - 0.5f + FlagSizeInMeter / 30.0f - 0.33f))),
                0.43f * (float)(Math.Pow(2.0, (((float)m_random.NextDouble()) - 0.5f + FlagSizeInMeter / 30.0f - 0.33f))),
                Interpolation.Linear(-24.0f, -46.0f, SpeedInMph / 30.0f),
                Interpolation.Linear(-20.0f, -10.0f + ((float)m_random.NextDouble() * 10.0f), SpeedInMph / 30.0f),
                Interpolation.Linear(-24.0f, -12.0f + ((float)m_random.NextDouble() * 10.0f), SpeedInMph / 30.0f),
                (float)m_random.NextDouble() * 0.50f + FlagSizeInMeter * 0.1f + 0.10f,
                (float)m_random.NextDouble() * Interpolation.Linear(1.10f, 0.45f, SpeedInMph / 30.0f) + FlagSizeInMeter * 0.1f);
            m_envelopes.Add(envelope);
        }

        public float Tick()
        {
            float input = ((float)m_random.NextDouble()) * 2.0f - 1.0f;

            float sum = 0.0f;
            // The loop walks backwards so that RemoveAt does not shift entries not yet visited;
            // each envelope is ticked once before its done check.
            for (int i = m_envelopes.Count - 1; i > -1; --i)
            {
                sum += m_envelopes[i].Tick();
                if (m_envelopes[i].IsDone())
                {
                    m_envelopes.RemoveAt(i);
                }
            }

            // Once the phase passes 1, a new flap is added and the phase keeps only its fraction.
            // The rate is redrawn here with the random factor folded into m_rate.
            if (m_phi >= 1.0f)
            {
                Update();
                m_phi -= (int)m_phi;
                m_rate = Interpolation.Linear(1.0f, 5.0f, SpeedInMph / 30.0f) * (float)(Math.Pow(2.0, (m_variation * 2.0f * ((float)m_random.NextDouble() - 0.5f))));
                m_inc = m_rate / m_fs;
            }

            m_phi += m_inc;


            // A louder envelope sum, capped at 1, moves the bandpass center from 4000 Hz toward a
            // top that grows with flag size.
            m_bp.Update(Interpolation.Linear(4000.0f, 14000.0f * (FlagSizeInMeter / 8.0f + 0.5f), Math.Min(sum, 1)) / m_fs, 1.0f);

            m_lp.Update(Interpolation.Linear(330.0f, 660.0f, SpeedInMph / 30.0f) / m_fs, 0.707f);

            input = m_lp.Process(input);
            // The low-passed noise gets a size-based gain and its bandpassed copy a speed-based
            // gain; both are then scaled by the envelope sum.
            input = input * Converter.DBToLinear(Interpolation.Linear(-7, 4, FlagSizeInMeter / 4)) + m_bp.Process(input) * Converter.DBToLinear(Interpolation.Linear(-16, 16, SpeedInMph / 30.0f));
            input = input * sum;

            return input;
        }
    }
}
