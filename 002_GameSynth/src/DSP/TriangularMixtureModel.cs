/*
 * Combines several triangular distributions with weights stored as absolute values normalized to
 * sum to 1. GetNext draws once from every component and returns the weighted sum.
 * TriangularMixtureData carries means and weights for construction, and GetRandomData fills them
 * from a given Random.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameSynth.DSP
{
    /// <summary>
    /// 三角分布混合モデル
    /// </summary>
	class TriangularMixtureModel
	{
		float[] m_weights;
		List<TriangularDistribution> m_distributions;

        public void SetDistribution(int index, float mean, float variance, float weight)
        {
            m_distributions[index].Reset(mean, variance);
            m_weights[index] = weight;
            WeightSumToOne(m_weights);
        }

        public void SetMean(int index, float mean)
        {
            m_distributions[index].Mean = mean;
        }

        public void SetWeight(int index, float weight)
        {
            // Renormalizing after one change rescales every weight: {0.5, 0.5} with index 0 set to
            // 1 becomes {1, 0.5} and then {0.667, 0.333}.
            m_weights[index] = weight;
            WeightSumToOne(m_weights);
        }

        public TriangularMixtureModel(int size)
        {
            m_distributions = new List<TriangularDistribution>(size);
			m_weights = new float[size];
			for (int i = 0; i < size; ++i)
            {
                m_weights[i] = 1.0f / size;
                // Each component is seeded with its index, so the default model is repeatable and
                // its components differ.
                m_distributions.Add(new TriangularDistribution(0, 1, i));
            }
		}

        /// <summary>
        /// Weights must be at least as long as Mean; every component uses DefaultVariance.
        /// </summary>
        public TriangularMixtureModel(TriangularMixtureData data)
        {
            m_distributions = new List<TriangularDistribution>();
            m_weights = new float[data.Weights.Length];
            for (int i = 0; i < data.Mean.Length; ++i)
            {
                m_distributions.Add(new TriangularDistribution(data.Mean[i], data.DefaultVariance));
                m_weights[i] = data.Weights[i];
            }
            WeightSumToOne(m_weights);
        }

        public TriangularMixtureModel(float[] mean, float[] weights, float var)
        {
            m_distributions = new List<TriangularDistribution>();
            m_weights = new float[weights.Length];
            for (int i = 0; i < mean.Length; ++i)
            {
                m_distributions.Add(new TriangularDistribution(mean[i], var));
                m_weights[i] = weights[i];
            }
            WeightSumToOne(m_weights);
        }

        public TriangularMixtureModel(float[] mean, float[] weights, float[] var)
        {
            m_distributions = new List<TriangularDistribution>();
            m_weights = new float[weights.Length];
            for (int i = 0; i < mean.Length; ++i)
            {
                m_distributions.Add(new TriangularDistribution(mean[i], var[i]));
                m_weights[i] = weights[i];
            }
            WeightSumToOne(m_weights);
        }

        private void WeightSumToOne(float[] weights)
        {
            float sum = 0;
            for (int i = 0; i < weights.Length; ++i)
            {
                // Absolute values make negative weights count as positive: {1, −3} becomes {1, 3}
                // and then {0.25, 0.75}. If every weight is 0, the sum is 0 and every weight
                // becomes NaN.
                weights[i] = Math.Abs(weights[i]);
                sum += weights[i];
            }
            for (int i = 0; i < weights.Length; ++i)
            {
                weights[i] = weights[i] / sum;
            }
        }
		
		/// <summary>
		/// 次の値
		/// </summary>
		/// <returns>三角分布混合モデルの値</returns>
		public float GetNext()
		{
			float output = 0; // 乗数和
			for (int i = 0; i < m_weights.Length; ++i)
			{
				// E.g. weights {0.25, 0.75} with draws 2 and 4 give 0.5 + 3 = 3.5.
				output += m_weights[i] * m_distributions[i].Next();
			}
			return output;
		}
	}
    
    /// <summary>
    /// TriangularMixtureModel用のデータ
    /// </summary>
    class TriangularMixtureData
    {
        public float[] Mean;
        public float[] Weights;
        public float[] Variance;
        public float DefaultVariance = 1;

        /// <summary>
        /// Means are uniform in [pos, pos + scale), and weights are drawn the same way but floored
        /// at 0; Variance is left null, and DefaultVariance carries the spread.
        /// </summary>
        public static TriangularMixtureData GetRandomData(int size, ref Random random, float scale, float pos, float defaultVariance)
        {
            var tmd = new TriangularMixtureData() { DefaultVariance = defaultVariance };
            tmd.Mean = new float[size];
            for (int i = 0; i < size; ++i)
            {
                tmd.Mean[i] = (float)random.NextDouble() * scale + pos;
            }
            tmd.Weights = new float[size];
            for (int i = 0; i < size; ++i)
            {
                tmd.Weights[i] = Math.Max((float)random.NextDouble() * scale + pos, 0);
            }

            return tmd;
        }
    }
}
