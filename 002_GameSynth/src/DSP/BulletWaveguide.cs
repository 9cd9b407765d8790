/*
 * Models a tube of three waveguide sections, named body, neck and head, each a pair of fractional
 * delay lines carrying waves in opposite directions. Init sizes the delay lines from the section
 * lengths and the sample rate and builds one filter per junction, so every geometry property must
 * be set first, and Init must run before Tick. Each Tick reads all six lines, adds the input at
 * ImpactPosition, scatters at the two junctions using radius ratios and filters, reflects at both
 * ends, and writes back.
 */
using System;

namespace GameSynth.DSP
{
    internal class BulletWaveguide
	{
		public enum Position
		{
			Body,
			Neck,
			Head
		};

		/// <summary>
		/// Circular delay line. Writer1 always stays one slot ahead of Writer0, modulo the length.
		/// Write stores at Writer1 and advances both, so afterwards Writer0 points at the value
		/// just written and Writer1 at the slot written Length writes earlier, which is overwritten
		/// next. Read blends those two slots by Fraction.
		/// </summary>
		private class FIFO
		{
			/// <summary>
			/// Supplied by the Init* methods through an object initializer. Write and Read cannot
			/// work until it is set.
			/// </summary>
			public float[] Buffer;
			public int Writer1;
			public int Writer0;
			public float Fraction;

			public FIFO()
			{
                Writer0 = 0;
                Writer1 = 1;
			}

			public void Write(float x)
			{
				Buffer[Writer1] = x;
                Writer1++;
				if (Writer1 >= Buffer.Length)
				{
                    // Acts as a modulo. Because the index only grows by 1, it simply wraps Length
                    // back to 0.
                    Writer1 -= (Writer1 / Buffer.Length) * Buffer.Length;
				}
                Writer0++;
				if (Writer0 >= Buffer.Length)
				{
                    Writer0 -= (Writer0 / Buffer.Length) * Buffer.Length;
				}
			}

			public float Read()
			{
                return Interpolation.Linear(Buffer[Writer0], Buffer[Writer1], Fraction);
			}


		}

		private const float C = 343e3f;
		private const float DEG2RAD = (float)Math.PI / 180;

		private FIFO m_bodyForward;
		private FIFO m_bodyBackward;

		private FIFO m_neckForward;
		private FIFO m_neckBackward;

		private FIFO m_headForward;
		private FIFO m_headBackward;
		
		private float m_bodyBaseFeedback;
		private float m_topCoeff;

		private Biquad m_neckBodyFilter;
		private Biquad m_headNeckFilter;
		private float m_neckBodyFc;
		private float m_headNeckFc;

		private float m_bodyLength;
		private float m_headLength;
		private float m_neckRadius;
		private float m_headRadius;
		private float m_baseRadius;

		/// <summary>
		/// Set in Init. Forward reads are multiplied by these ratios and backward reads divided,
		/// before the junction sums.
		/// </summary>
		private float m_baseToNeckRatio;
		private float m_neckToHeadRatio;

		private float m_neckAngleDegree;
		private float m_neckLength;
		private float m_neckHypotenuseLength;

		public float BaseCoeff
		{
			get { return m_bodyBaseFeedback; }
			set { m_bodyBaseFeedback = value; }
		}

		public float NeckBodyFc
		{
			get { return m_neckBodyFc; }
			set { m_neckBodyFc = value; }
		}

		public float HeadNeckFc
		{
			get { return m_headNeckFc; }
			set { m_headNeckFc = value; }
		}

		public float TopCoeff
		{
			get { return m_topCoeff; }
			set { m_topCoeff = value; }
		}

		public float BaseRadius
		{
			get { return m_baseRadius; }
			set { m_baseRadius = value; }
		}

		public float BodyLength
		{
			get { return m_bodyLength; }
			set { m_bodyLength = value; }
		}

		public float NeckRadius
		{
			get { return m_neckRadius; }
			set { m_neckRadius = value; }
		}

		public float HeadLength
		{
			get { return m_headLength; }
			set { m_headLength = value; }
		}

		public float HeadRadius
		{
			get { return m_headRadius; }
			set { m_headRadius = value; }
		}

		public float NeckLength
		{
			get { return m_neckLength; }
			set { m_neckLength = value; }
		}

		public float NeckAngle
		{
			get { return m_neckAngleDegree; }
			set { m_neckAngleDegree = value; }
		}

		public Position ImpactPosition { get; set; }

		/// <summary>
		/// Slanted length from axial length: height / cos(angle). For example, 10 at 30 degrees
		/// gives 10 / 0.866 = 11.55. The result grows without bound as the angle nears 90.
		/// </summary>
		private float GetHypotenuse(float degree, float height)
		{
			return height / (float)Math.Cos((double)(degree * DEG2RAD));
		}

		/// <summary>
		/// Item1 is inTicks rounded, but never below 3. Item2 is 1 minus the fractional part. For
		/// example, length 34.3 at 48000 Hz gives 4.8 ticks, so 5 slots and a fraction of 0.2.
		/// </summary>
		private Tuple<int, float> ToSample(float length, float fs)
		{
			float inTicks = length / C * fs;
			return new Tuple<int, float>(Math.Max((int)(inTicks + 0.5f), 3), 1.0f - inTicks + (int)inTicks);
		}

		private void InitBody(float fs)
		{
			var delay = ToSample(m_bodyLength, fs);
			m_bodyForward = new FIFO { Buffer = new float[delay.Item1], Fraction = delay.Item2 };
			m_bodyBackward = new FIFO { Buffer = new float[delay.Item1], Fraction = delay.Item2 };
		}

		private void InitHead(float fs)
		{
			var delay = ToSample(m_headLength, fs);
			m_headForward = new FIFO { Buffer = new float[delay.Item1], Fraction = delay.Item2 };
			m_headBackward = new FIFO { Buffer = new float[delay.Item1], Fraction = delay.Item2 };
		}

		private void InitNeck(float fs)
		{
			m_neckHypotenuseLength = GetHypotenuse(m_neckAngleDegree, m_neckLength);
			var delay = ToSample(m_neckHypotenuseLength, fs);
			m_neckForward = new FIFO { Buffer = new float[delay.Item1], Fraction = delay.Item2 };
			m_neckBackward = new FIFO { Buffer = new float[delay.Item1], Fraction = delay.Item2 };
		}

		/// <summary>
		/// Divides by m_neckRadius and m_headRadius, so both must be nonzero. A neck wider than the
		/// head gets a highpass at the neck-body junction and a lowpass at the head-neck junction;
		/// otherwise, including equal radii, the types swap. Cutoffs are passed as fractions of the
		/// sample rate.
		/// </summary>
		public void Init(float sampleRate)
		{
			InitBody(sampleRate);
			InitNeck(sampleRate);
			InitHead(sampleRate);

			m_baseToNeckRatio = m_baseRadius / m_neckRadius;
			m_neckToHeadRatio = m_neckRadius / m_headRadius;

			if (m_neckRadius > m_headRadius)
			{
				m_neckBodyFilter = new Biquad(Biquad.Type.Highpass, m_neckBodyFc / sampleRate, 0.707f, 0.0);
				m_headNeckFilter = new Biquad(Biquad.Type.Lowpass, m_headNeckFc / sampleRate, 0.707f, 0.0);
			}
			else
			{
				m_neckBodyFilter = new Biquad(Biquad.Type.Lowpass, m_neckBodyFc / sampleRate, 0.707f, 0.0);
				m_headNeckFilter = new Biquad(Biquad.Type.Highpass, m_headNeckFc / sampleRate, 0.707f, 0.0);
			}
		}

		public float Tick(float input)
		{
            // All six reads happen before any write, so every junction works on earlier ticks'
            // waves. The base end writes back the negated, scaled body backward wave, clamped to
            // [-1, 1]. The top end writes the negated head forward wave times TopCoeff. At each
            // junction the two incoming waves are summed and filtered, and each outgoing wave is
            // the incoming wave travelling the same way minus that filtered sum.
            float Logical_Rb_Nfwd = m_bodyForward.Read() * m_baseToNeckRatio;
            float Logical_Nb_bwd = m_bodyBackward.Read() / m_baseToNeckRatio;
			
            float Logical_Rn_Hfwd = m_neckForward.Read() * m_neckToHeadRatio;
            float Logical_Hn_nbwd = m_neckBackward.Read() / m_neckToHeadRatio;
			
            float Logical_Rh_top = m_headForward.Read();
            float Logical_TopB_hbwd = m_headBackward.Read();

			// Captured before the input is added, so a head impact does not reach the output on
			// the same tick.
			float InstantReturn = Logical_Rh_top;
			
			// The input is added to one wave only, chosen by ImpactPosition, which defaults to
			// Body.
			if (ImpactPosition == Position.Body)
				Logical_Rb_Nfwd += input;

            if (ImpactPosition == Position.Neck)
                Logical_Rn_Hfwd += input;

            if (ImpactPosition == Position.Head)
                Logical_Rh_top += input;

            // Logical_Rn_bfwd - Logical_Nb_bwd
            m_bodyForward.Write(MathUtils.Clamp(-Logical_Nb_bwd * m_bodyBaseFeedback, -1.0f, 1.0f));

            // Logical_Nb_bwd
            float rb = Logical_Hn_nbwd + Logical_Rb_Nfwd;
            // Neck to body
            rb = m_neckBodyFilter.Process(rb);

			// Logical_Nb_bwd
            m_bodyBackward.Write((Logical_Hn_nbwd - rb));

			// Logical_Rn_bfwd
            m_neckForward.Write((Logical_Rb_Nfwd - rb));
			
            // Logical_Hn_nbwd
            float rh = Logical_Rn_Hfwd + Logical_TopB_hbwd;
			// Neck to head
			rh = m_headNeckFilter.Process(rh);

			// Logical_Hn_nbwd
            m_neckBackward.Write((Logical_TopB_hbwd - rh));

			// Logical_Rn_bfwd
            m_headForward.Write((Logical_Rn_Hfwd - rh));

            // Loss item
            m_headBackward.Write(-Logical_Rh_top * m_topCoeff);

			return InstantReturn;
		}
	}
}
