/*
 * Triangle oscillators run a phase index in [0, 1) that starts at 0.25, so output starts at zero.
 * The base Tick passes the triangle through x/(|x| + 1), which halves its peaks. MicroTri and
 * MicroImpactTri turn this into fixed-length grains; the impact grain adds a parabolic
 * rise-and-fall envelope that also raises pitch toward its middle. TriClouds spawns grains at
 * random intervals, sums the live ones each Tick and drops those reporting IsDone, and
 * BandpassClouds filters that sum through a Biquad. Init must run before the first Tick, because
 * it creates the grain list and supplies the random source and sample rate.
 */
using System;
using System.Collections.Generic;

namespace GameSynth.DSP
{
    /// <summary>
    /// (0.0, 1.0) Index
    /// (-1.0, 1.0) Oscillator
    /// </summary>
    internal class TriOsc
    {
        /// <summary>
        /// m_idx is the phase in cycles and m_inc is cycles per sample (hz / fs); SetFrequency
        /// divides by m_fs, so after the parameterless constructor Reset must run first.
        /// </summary>
        private float m_idx, 
                      m_inc,
                      m_fs;

        public TriOsc() { }

        public TriOsc(float sampleRate, float frequency)
        {
            m_fs = sampleRate;

            // 0.25 makes the first output 0.25 × 4 − 1 = 0, midway up the rising edge.
            m_idx = 0.25f;

            m_inc = frequency / sampleRate;
        }

        /// <summary>
        /// fs, frequency
        /// </summary>
        public void Reset(float sampleRate, float frequency)
        {
            m_fs = sampleRate;

            m_idx = 0.25f;

            m_inc = frequency / sampleRate;
        }

        public void SetFrequency(float hz)
        {
            m_inc = hz / m_fs;
        }

        /// <summary>
        /// Folded ramp: idx 0 → −1, 0.25 → 0, 0.5 → 1, 0.75 → 0, which gives a unit-amplitude
        /// triangle.
        /// </summary>
        public float Triangle()
        {
            //triangle
            float ret = (m_idx >= 0.5f ? 1 - m_idx : m_idx) * 4.0f - 1.0f;

            m_idx += m_inc;

            // Only values strictly above 1 wrap; exactly 1.0 is kept for one sample and yields −1,
            // the same as 0.
            if (m_idx > 1.0f)
            {
                m_idx -= (int)m_idx;
            }

            return ret;
        }

        /// <summary>
        /// Square root version
        /// </summary>
        public virtual float Tick()
        {
            //triangle
            float val = (m_idx >= 0.5f ? 1 - m_idx : m_idx) * 4.0f - 1.0f;

            m_idx += m_inc;

            if (m_idx > 1.0f)
            {
                m_idx -= (int)m_idx;
            }

            // Soft shaping: val 1 → 0.5, val 0.5 → 0.333, so peaks are halved and the slopes
            // become curved.
            return val / (Math.Abs(val) + 1);
        }
    }

    internal class MicroTri : TriOsc
    {
        private bool m_isDone;
        private float m_amp;

        protected int m_timestamp,
                    m_duration;

        public bool IsDone
        {
            get
            {
                return m_isDone;
            }
        }

        public MicroTri(float sampleRate, float hz, float amp, float duration) : base(sampleRate, hz)
        {
            m_isDone = false;
            m_timestamp = 0;
            m_amp = amp;

            // Convert.ToInt32 rounds to the nearest sample: 0.01 s at 48000 Hz gives 480, while a
            // duration under half a sample gives 0 and the grain ends on its first Tick.
            m_duration = Convert.ToInt32(duration * sampleRate);
        }

        public override float Tick()
        {
            // The assignment inside the test sets IsDone on the call where the count reaches
            // m_duration; that call returns 0, and because the count stops increasing, so does
            // every later call.
            if ((m_isDone = m_timestamp == m_duration))
            {
                return 0;
            }

            float val = base.Tick() * m_amp;
            ++m_timestamp;
            return val;
        }
    }

    internal class MicroImpactTri : MicroTri
    {
        private float m_baseFreq,
                     m_durationFactor;

        public MicroImpactTri(float sampleRate, float hz, float amp, float duration) : base(sampleRate, hz, amp, duration)
        {
            m_baseFreq = hz;
            // 2/D makes the envelope reach its peak at D/2; the guard keeps a zero duration from
            // dividing by zero.
            m_durationFactor = m_duration > 0 ? 2.0f / m_duration : 0;
        }

        public override float Tick()
        {
            //produce hann window
            float hann = 1 - (m_timestamp * m_durationFactor);
            // With D = 480: t = 0 gives 1 − 1² = 0, t = 240 gives 1 − 0 = 1 and t = 480 gives 1 −
            // (−1)² = 0, a parabolic swell.
            hann = 1-hann*hann;

            //transient like impact
            SetFrequency((m_baseFreq * (1 + hann)));

            // The frequency is set before base.Tick so this sample already uses it, rising to
            // twice the base frequency at the envelope's peak; base.Tick advances m_timestamp,
            // which the next envelope value reads.
            return base.Tick() * hann;
        }
    }

    internal class TriClouds
    {
        protected List<MicroTri> m_osc;
        protected System.Random m_random;

        protected float m_fs;

        protected int m_timeStamp,
                      m_nextTrigger;

        /// <summary>
        /// Floor for drawn grain frequencies, 0.01 Hz by default.
        /// </summary>
        protected float m_minFreq = 10e-3f;

        public float FreqMinFreq
        {
            get
            {
                return m_minFreq;
            }
            set
            {
                m_minFreq = value;
            }
        }

        public float FreqMean,
              FreqStd,
              AmpMean,
              AmpStd;

        public bool DB;

        public float DurationMean,
              DurationStd;

        public float DensityMean,
              DensityStd;

        public float ImpactPercentage;

        protected bool IsTrigger(float threshold)
        {
            // A threshold of exactly 1 always triggers; otherwise a uniform draw below
            // ImpactPercentage does, so 0.25 gives roughly one impact grain in four.
            return (threshold == 1) || m_random.NextDouble() < ImpactPercentage;
        }

        protected float GetRand()
        {
            // Uniform in [−1, 1), so GetRand(mean, std) spans mean ± std rather than following a
            // normal distribution.
            return (float)m_random.NextDouble() * 2 - 1;
        }

        protected float GetRand(float mean, float std)
        {
            return mean + GetRand() * std;
        }

        private int GetNextTrigger()
        {
            // Uniform rate in DensityMean ± DensityStd hertz, floored at 1; at 48000 Hz a rate of
            // 100 gives a gap of 480 samples, and the longest gap is fs samples.
            float hz = (float)m_random.NextDouble() * 2.0f * DensityStd - DensityStd + DensityMean;

            //make sure not less than 1, avoid div by 0 error
            if (hz < 1)
            {
                hz = 1;
            }
            return (int)(m_fs / hz);
        }

        private float GetFrequency()
        {
            // Uniform in FreqMean ± FreqStd, then clamped to [m_minFreq, 20000].
            float mod = (float)m_random.NextDouble() * 2.0f * FreqStd - FreqStd + FreqMean;

            //make sure the frequency is not close to zero
            if(mod < m_minFreq)
            {
                return m_minFreq;
            }
            else if(mod > 20000)
            {
                return 20000;
            }

            return mod;
        }

        private float GetDBAmplitude()
        {
            // The draw is taken as decibels and converted to linear gain, so no clamp is needed to
            // keep the gain non-negative.
            return Converter.DBToLinear((float)m_random.NextDouble() * 2.0f * AmpStd - AmpStd + AmpMean);
        }

        private float GetAmplitude()
        {
            float amp = (float)m_random.NextDouble() * 2.0f * AmpStd - AmpStd + AmpMean;
            // Linear draws below zero become silence instead of phase-inverted grains.
            return amp > 0 ? amp : 0;
        }

        private float GetDuration()
        {
            // Durations are seconds, held to at least 1e-5 s before MicroTri turns them into a
            // sample count.
            float dur = (float)m_random.NextDouble() * 2.0f * DurationStd - DurationStd + DurationMean;

            //dont allow hardware to error out
            if (dur < 1e-5f)
            {
                return 1e-5f;
            }
            return dur;
        }

        private float GetAmp()
        {
            if(!DB)
            {
                return GetAmplitude();
            }

            return GetDBAmplitude();
        }

        public virtual void Init(float sampleRate, Random random)
        {
            // The Random instance is stored rather than created, so clouds sharing it draw from
            // one sequence.
            m_random = random;

            m_fs = sampleRate;

            // Both counters start at 0 so the first Tick spawns a grain at once.
            m_timeStamp = m_nextTrigger = 0;

            m_osc = new List<MicroTri>();
        }

        /// <summary>
        /// mod frequency
        /// </summary>
        public virtual float Tick()
        {
            //trigger creation of microsound
            if(m_timeStamp == m_nextTrigger)
            {
                // When the counter meets the last drawn gap, a new gap is drawn and counting
                // restarts; in between, the counter only increments.
                m_nextTrigger = GetNextTrigger();
                m_timeStamp = 0;

                // Frequency, amplitude and duration are drawn in that order for each new grain,
                // whichever type is chosen.
                if (IsTrigger(ImpactPercentage))
                {
                    m_osc.Add(new MicroImpactTri(m_fs, GetFrequency(), GetAmp(), GetDuration()));
                }
                else
                {
                    m_osc.Add(new MicroTri(m_fs, GetFrequency(), GetAmp(), GetDuration()));
                }
            }
            else
            {
                ++m_timeStamp;
            }

            float sample = 0;
            // Iterating backwards lets RemoveAt drop finished grains without skipping the next
            // one; a grain is removed on the pass after the Tick that set its IsDone.
            for (int i = m_osc.Count-1; i > -1; --i)
            {
                if (m_osc[i].IsDone)
                {
                    m_osc.RemoveAt(i);
                    continue;
                }

                sample += m_osc[i].Tick();
            }
            return sample;
        }
    }

    internal class BandpassClouds : TriClouds
    {
        private Biquad filter;
        private float m_gain;

        public BandpassClouds(float fc, float fs, float Q, float amp)
        {
            m_gain = amp;
            // The centre frequency is passed normalised as fc / fs; the constructor does not call
            // Init, so the caller still must before Tick.
            filter = new Biquad(Biquad.Type.Bandpass, (fc / fs), Q, 0);
        }

        public override float Tick()
        {
            return filter.Process(base.Tick()) * m_gain;
        }

    }
}
