/*
 * Three oscillators share this file. SineOsc keeps its phase as a stored offset plus index ×
 * increment in Kahan-compensated sums and evaluates an odd polynomial sine of that phase.
 * SuperSawOsc sums seven detuned sine voices and crossfades between a centre level and a side
 * level. TableOsc reads any float table with linear interpolation. SineOsc.FastSin folds any angle
 * into [−π, π] before calling the same polynomial, and SuperSawOsc and OscBank use it. SineOsc
 * converts hertz with Globals.Settings.AngularFreqScaler, while the other two divide by a sample
 * rate that Initialize or Init sets, so that call must come before Tick.
 */
using System;

namespace GameSynth.DSP
{
    public class SineOsc
    {
        #region fields

        public const float TWO_PI = (float)(Math.PI * 2.0);

        /// <summary>
        /// π², the root of the (x² − π²) factor in ULPSine, which makes the result exactly zero at
        /// x = ±π as well as at 0.
        /// </summary>
        static readonly float m_pisq = (float)(Math.PI * Math.PI);
        /// <summary>
        /// Only odd powers are listed, so ULPSine(−x) = −ULPSine(x); the polynomial is scaled by
        /// x(x² − π²) rather than used alone.
        /// </summary>
        static readonly float[] coeffs =
        {
          -0.10132118f,          // x
          +0.0066208798f,        // x^3
          -0.00017350505f,       // x^5
          +0.0000025222919f,     // x^7
          -0.000000023317787f    // x^9
        };

        #endregion

        #region public methods
        /// <summary>
        /// Ticks since the last frequency change or wrap; the current angle is m_offset + m_index ×
        /// m_phase_incre, so m_offset only absorbs elapsed phase at those two events.
        /// </summary>
        uint m_index;
        float m_phase_incre;

        /// <summary>
        /// Scratch accumulator that Tick reloads from m_offset each call; Kahan compensation keeps
        /// low bits of the small per-tick steps from being lost against the larger offset.
        /// </summary>
        MathUtils.KahanSum m_current_radian = new MathUtils.KahanSum();
        MathUtils.KahanSum m_offset = new MathUtils.KahanSum();

        public float Frequency
        {
            // Folds the angle travelled so far into m_offset before the increment changes, so the
            // wave carries on from its current angle instead of jumping when index × increment is
            // recomputed; the result is not wrapped here, and Tick wraps it on its next call.
            set
            {
                //calculate current offset
                m_offset.Add((m_index * m_phase_incre));

                //update
                m_phase_incre = value * Globals.Settings.AngularFreqScaler;
                m_index = 0;
            }
            get
            {
                return m_phase_incre / Globals.Settings.AngularFreqScaler;
            }
        }

        /// <summary>
        /// slightly less safe. Not Fast. Use at Initialize() primarily
        /// </summary>
        /// <param name="freq">hertz</param>
        public void SetFreq(float freq)
        {
            //calculate current offset
            m_offset.Add((m_index * m_phase_incre));

            //update
            m_phase_incre = freq * Globals.Settings.AngularFreqScaler;
            m_index = 0;
        }

        /// <summary>
        /// Set starting phase and calculate the rest of the phase by oscillating. Not fast. Use at Initialize() primarily
        /// </summary>
        /// <param name="phase_offset">Radian, limit to +-1 * PI</param>
        public void SetPhase(float phase_offset)
        {
            //reset previous offset
            m_offset.Sum = phase_offset;

            //corrective limitations
            if(m_offset.Sum > 0.5)
            {
                // Reduces positive values to about ±0.5 before scaling: 1.7 − (int)1.7 − 1 = −0.3,
                // and 0.3 is left alone.
                m_offset.Minus((int)m_offset.Sum);
                m_offset.Minus(1);
            }

            if(m_offset.Sum < -0.5)
            {
                // Negative counterpart: −1.7 + ((int)1.7 + 1) = −1.7 + 2 = 0.3.
                m_offset.Add((int)(-m_offset.Sum)+1);
            }

            // Only after the reduction is the value scaled by MathUtils.PI2 into the units Tick
            // uses.
            m_offset.Sum *= MathUtils.PI2;
        }

        /// <summary>
        /// Reads and writes m_offset as is, without the reduction SetPhase applies and without
        /// resetting m_index.
        /// </summary>
        public float Phase
        {
            get
            {
                return m_offset.Sum;
            }
            set
            {
                m_offset.Sum = value;
            }
        }
            

        public SineOsc()
        {
            m_phase_incre = 0;
            m_offset.Sum = 0;
        }

        public SineOsc (float freq)
        {
            m_phase_incre = freq * Globals.Settings.AngularFreqScaler;
            m_offset.Sum = 0;
        }

        public SineOsc (float freq, float phase_offset)
        {
            m_phase_incre = freq * Globals.Settings.AngularFreqScaler;
            // SetPhase needs m_phase_incre already set only so the state is complete; it touches
            // m_offset alone.
            SetPhase(phase_offset);
        }

        /// <summary>
        /// Resets and initializes
        /// </summary>
        /// <param name="frequency">in Hertz</param>
        /// <param name="phase">in radian</param>
        public void Initialize(float frequency, float phase)
        {
            // Clears both sums and the tick count so the next Tick starts at angle zero with the
            // new increment.
            m_current_radian.Reset();
            m_index = 0;
            m_phase_incre = frequency * Globals.Settings.AngularFreqScaler;
            m_offset.Reset();
        }

        public float Tick()
        {
            // With a zero increment the stored offset itself is returned, without passing through
            // ULPSine.
            if(m_phase_incre == 0)
            {
                return m_offset.Sum;
            }

            m_current_radian.Sum = m_offset.Sum;

            m_current_radian.Add(m_index++ * m_phase_incre);

            // Wrapping subtracts 2π and stores the wrapped angle as the new offset, so m_offset
            // stays near [−π, π] and the index never grows without bound.
            if(m_current_radian.Sum > Math.PI)
            {
                // 1, not 0, because the wrapped offset already includes this tick's step; the next
                // Tick adds exactly one increment on top of it.
                m_index = 1;
                m_offset.Sum = m_current_radian.Sum;
                m_offset.Minus((float)(Math.PI * 2));
                return ULPSine(m_offset.Sum);
            }
            else if(m_current_radian.Sum < -Math.PI)
            {
                m_index = 1;
                m_offset.Sum = m_current_radian.Sum;
                m_offset.Add((float)(Math.PI * 2));
                return ULPSine(m_offset.Sum);
            }
            else
            {
                return ULPSine(m_current_radian.Sum);
            }
        }

        /// <summary>
        /// Modified version of Minimax approximation
        /// </summary>
        public static float FastSin (float x)
        {
            if (x < -Math.PI)
            {
                // Adds whole turns: x = −4 gives floor((4 + π)/2π) = 1, so −4 + 2π ≈ 2.283.
                return ULPSine(x + (float)(Math.Floor((-x + Math.PI) / (Math.PI * 2.0)) * (Math.PI * 2.0)));
            }

            if (x > Math.PI)
            {
                // Example: x = 4 gives floor((4 + π)/2π) = 1, so ULPSine receives 4 − 2π ≈ −2.283.
                return ULPSine(x - (float)(Math.Floor((x + Math.PI) / (Math.PI * 2.0)) * (Math.PI * 2.0)));
            }

            return ULPSine(x);
        }

        #endregion

        static float ULPSine(float x)
        {
            float x2;

            x2 = x * x;
            // Horner form in x², then multiplied by x and (x² − π²); it assumes x is already
            // within [−π, π].
            return ((((coeffs[4] * x2 + coeffs[3]) * x2 + coeffs[2]) * x2 + coeffs[1]) * x2 + coeffs[0]) * x * (x2 - m_pisq);
        }
    }

    class SuperSawOsc
    {
        /// <summary>
        /// Seventeen centre-voice gains indexed by Mix × 16, so Mix must stay in 0..1 or the lookup
        /// runs past the table; m_sideOscMix has the same length.
        /// </summary>
        static readonly float[] m_centerOscMix =
        {
            1.0f,
            0.965f,
            0.93f,
            0.901f,
            0.86f,
            0.83f,
            0.795f,
            0.76f,
            0.72f,
            0.69f,
            0.65f,
            0.62f,
            0.585f,
            0.55f,
            0.51f,
            0.48f,
            0.445f
        };

        static readonly float[] m_sideOscMix =
        {
            0.03836f,
            0.12f,
            0.19f,
            0.25f,
            0.31f,
            0.37f,
            0.42f,
            0.46f,
            0.5f,
            0.53f,
            0.56f,
            0.58f,
            0.59f,
            0.60f,
            0.605f,
            0.6f,
            0.59f
        };

        /// <summary>
        /// Voice phases in cycles, kept in [0, 1); index 3 is the undetuned centre voice.
        /// </summary>
        private float[] m_phi = new float[7];
        private float[] m_inc = new float[7];
        private float m_fs;

        public float Amplitude;
        public float Frequency;
        public float Detune;
        public float Mix;

        public void Initialize(float fs)
        {
            for (int i = 0; i < 7; ++i)
            {
                m_phi[i] = 0.0f;
            }
            m_fs = fs;
        }

        public float Tick()
        {

            float sample = 0.0f;

            //recalculate amplitude mix
            float mixValue = Mix * 16;
            // Mix = 0.53 gives mixValue 8.48, mixIdx 8 and a fraction of 0.48 that blends entries
            // 8 and secIdx.
            int mixIdx = (int)(mixValue);
            int secIdx = (int)(MathUtils.FastCeil(mixValue));
            mixValue -= mixIdx;

            float centerMix = Interpolation.Linear(m_centerOscMix[mixIdx], m_centerOscMix[secIdx], mixValue);
            float sideMix = Interpolation.Linear(m_sideOscMix[mixIdx], m_sideOscMix[secIdx], mixValue);

            // Voice i steps by (1 − Detune·(3 − i)/3) × Frequency / m_fs, so i = 0 runs at (1 −
            // Detune), i = 3 at exactly Frequency and i = 6 at (1 + Detune); each phase drops its
            // integer part once it reaches 1.
            for (int i = 0; i < m_phi.Length; ++i)
            {
                if (i == 3)
                {
                    sample += SineOsc.FastSin(m_phi[i] * MathUtils.PI2) * centerMix;
                }
                else
                {
                    sample += SineOsc.FastSin(m_phi[i] * MathUtils.PI2) * sideMix;
                }

                //update phases
                m_phi[i] += (1.0f - Detune * (3 - i) / 3.0f) * Frequency / m_fs;

                //shift it back to below 1
                if (m_phi[i] >= 1)
                    m_phi[i] -= (int)(m_phi[i]);
            }

            // The seven-voice sum is not normalised, so Amplitude alone sets the output scale.
            return sample * Amplitude;
        }
    }

    class TableOsc
    {
        public float Frequency = 440;
        public float[] Table;
        /// <summary>
        /// Read position as a fraction of the table in [0, 1]; Init resets it to 0.
        /// </summary>
        float m_ptr;
        float m_fs;

        public TableOsc()
        {
        }

        public void Init(float sampleRate)
        {
            m_fs = sampleRate;
            m_ptr = 0;
        }

        public float Tick()
        {
            // Length 8 with m_ptr 0.9 gives point 7.2, flPoint 7 and ceilPoint 8, which wraps to
            // 0, so the result is Table[7]·0.8 + Table[0]·0.2.
            float point = m_ptr * Table.Length;
            int flPoint = (int)(point);
            point -= flPoint;

            int ceilPoint = flPoint + 1;

            // Needed because m_ptr can equal exactly 1 (the wrap below tests > 1), which makes
            // flPoint equal the table length.
            if (flPoint >= Table.Length)
            {
                flPoint -= ((flPoint / Table.Length) * Table.Length);
            }

            if (ceilPoint >= Table.Length)
            {
                ceilPoint -= ((ceilPoint / Table.Length) * Table.Length);
            }

            m_ptr += (Frequency / m_fs);

            // Negative Frequency moves the pointer backwards, and Math.Floor lifts it back into
            // [0, 1): −0.1 − (−1) = 0.9.
            if(m_ptr > 1)
            {
                m_ptr -= (int)(m_ptr);
            }
            else if(m_ptr < 0)
            {
                m_ptr -= (float)Math.Floor(m_ptr);
            }

            return Table[flPoint] * (1 - point) + Table[ceilPoint] * point;
        }

        /// <summary>
        /// Same interpolation at a caller-supplied phase in cycles; m_ptr does not move.
        /// </summary>
        public float Tick(float phase)
        {
            if (phase > 1)
            {
                phase -= (int)(phase);
            }
            else if (phase < 0)
            {
                phase -= (float)Math.Floor(phase);
            }

            float point = phase * Table.Length;
            int flPoint = (int)(point);
            point -= flPoint;

            int ceilPoint = flPoint + 1;

            if (flPoint >= Table.Length)
            {
                flPoint -= ((flPoint / Table.Length) * Table.Length);
            }

            if (ceilPoint >= Table.Length)
            {
                ceilPoint -= ((ceilPoint / Table.Length) * Table.Length);
            }

            return Table[flPoint] * (1 - point) + Table[ceilPoint] * point;
        }

    }
}
