/*
 * Draws from a symmetric triangular distribution on [Mean − b, Mean + b] by inverting its
 * cumulative distribution. b = sqrt(6 × Variance), because such a distribution has variance b²/6.
 */
using System;

namespace GameSynth.DSP
{
	class TriangularDistribution
	{
		private float m_variance = 1; // 分散
		public float Variance
		{
			get { return m_variance; }
			set
			{
				m_variance = value;
				m_b = MathUtils.Sqrt(6 * m_variance);
				m_range = m_b * 2;
				m_randomCoeff = m_range * m_b;
				m_lowerOffset = -m_b + Mean;
				m_upperOffset = +m_b + Mean;
			}
		}

		float m_range;
		float m_randomCoeff;
		float m_lowerOffset;
		float m_upperOffset;
		float m_b;
	
		private float m_mean; // 平均
		public float Mean
		{
			get { return m_mean; }
			set
			{
				m_mean = value;
				m_lowerOffset = -m_b + value;
				m_upperOffset = +m_b + value;
			}
		}

		Random m_random;

		public TriangularDistribution(float mean, float variance)
		{
			m_random = new Random();
			Reset(mean, variance);
		}

		public TriangularDistribution(float mean, float variance, int seed)
		{
			m_random = new Random(seed);
			Reset(mean, variance);
		}

		public void Reset(float mean, float variance)
		{
			// Mean is set before Variance, so the Variance setter computes its offsets around the
			// new mean.
			Mean = mean;
			Variance = variance;

			m_b = MathUtils.Sqrt(6 * variance);
			m_range = m_b * 2;
			m_randomCoeff = m_range * m_b;
			m_lowerOffset = -m_b + Mean;
			m_upperOffset = +m_b + Mean;
		}

		/// <summary>
		/// 次の値
		/// </summary>
		/// <returns>三角分布にマップされた値</returns>
		public float Next()
		{
			float val = (float)m_random.NextDouble();
			if (val < 0.5f)
			{
				// m_randomCoeff is 2b², so u below 0.5 maps to lower + sqrt(2b²u); e.g. variance 1
				// gives b ≈ 2.449, and u = 0.5 lands on the mean.
				return MathUtils.Sqrt(val * m_randomCoeff) + m_lowerOffset;
			}
			else
			{
				return m_upperOffset - MathUtils.Sqrt((1.0f - val) * m_randomCoeff);
			}
		}
	}
}
