/*
 * Sums stepwise random generators drawn from System.Random. With the constructor's settings, each
 * generator has delay 1 and mask 1 and takes a new value every other sample. Each tick adds every
 * active generator's value, mapped to about [-1, 1), weighted by balance plus gain and divided by
 * the maximum generator count.
 */
using System;

namespace GameSynth.DSP
{
    public class TriangularNoise
    {
        Random m_rand = new Random();
        int m_maxNoiseGenerators;
        int m_numActiveGenerators;
        int[] m_index;
        int[] m_indexMask;
        int[] m_resetTime;
        int[] m_lastValue;
        int[] m_delay;
        float[] m_balance;
        float[] m_gain;
        float RECIP_RAND_MAX = 0.00048828125f;

        public TriangularNoise(int maxGenerators, int num)
        {
            m_maxNoiseGenerators = maxGenerators;
            m_numActiveGenerators = num;

            m_index = new int[maxGenerators];
            m_indexMask = new int[maxGenerators];
            m_resetTime = new int[maxGenerators];
            m_lastValue = new int[maxGenerators];
            m_delay = new int[maxGenerators];
            m_balance = new float[maxGenerators];
            m_gain = new float[maxGenerators];
            RECIP_RAND_MAX *= maxGenerators;
            int noiseGeneratorIndex;
            for (noiseGeneratorIndex = 0; noiseGeneratorIndex < m_maxNoiseGenerators; ++noiseGeneratorIndex)
            {
                // Every generator gets delay 1 and mask 1, then balance 0.8 and gain 1.
                setDelay(noiseGeneratorIndex, 1, 1);
                setBalance(noiseGeneratorIndex, 0.8f, 1.0f);
            }

            // Only active generators get an initial random value; the rest start at 0.
            for (noiseGeneratorIndex = 0; noiseGeneratorIndex < m_activeGenerators; ++noiseGeneratorIndex)
            {
                m_lastValue[noiseGeneratorIndex] = m_rand.Next();
                m_resetTime[noiseGeneratorIndex] = m_index[noiseGeneratorIndex];
            }
        }

        int m_activeGenerators
        {
            get { return m_numActiveGenerators; }
            set { m_numActiveGenerators = value; }
        }

        void setDelay(int index, int maxd, int ud)
        {
            //maximum delay ud <= maxd 
            float contribution = 1.0f / (float)maxd;

            m_gain[index] = m_balance[index] * contribution;
            m_delay[index] = ud;
            m_indexMask[index] = (1 << maxd) - 1;
        }

        void setBalance(int index, float tb, float nb) 
        {
            //"sum" of tb and nb must be <= 1
            m_balance[index] = tb;
            m_gain[index] = nb * (1.0f / (float)m_delay[index]);    
        }

        public float Tick()
        {
            // With 4 of 4 generators active, each adds up to 1.8/4 = 0.45, so the sum stays within
            // about plus or minus 1.8.
            float value = 0.0f;
            for (int generatorIndex = 0; generatorIndex < m_numActiveGenerators; ++generatorIndex)
            {
                // With mask 1 the index alternates between 0 and 1 while resetTime is 0, so a
                // refresh happens every other sample.
                if (((m_index[generatorIndex] - m_resetTime[generatorIndex]) & m_indexMask[generatorIndex]) == 0)
                {
                    int nextValue;

                    if (m_delay[generatorIndex] > 1)
                    {
                        int diff = (m_lastValue[generatorIndex] >> 10) - (nextValue = m_rand.Next() >> 10);
                        diff *= m_delay[generatorIndex];
                        m_lastValue[generatorIndex] += diff;
                        m_resetTime[generatorIndex] = m_index[generatorIndex] + m_delay[generatorIndex] - 1;
                    }
                    else
                    {
                        // The new value is used on this same tick.
                        nextValue = m_rand.Next();
                        m_lastValue[generatorIndex] = nextValue;
                        m_resetTime[generatorIndex] = m_index[generatorIndex];
                    }
                }
                // Adds the normalized value weighted by balance plus the normalized value
                // weighted by gain, shared across the generators.
                value += (m_balance[generatorIndex] + (float)m_gain[generatorIndex]) * (2.0f * (m_lastValue[generatorIndex] >> 10) / (float)(int.MaxValue >> 10) - 1.0f) / (float)m_maxNoiseGenerators;
                ++m_index[generatorIndex];
                // Masking keeps the index inside the mask; with mask 1 it alternates between 0 and
                // 1.
                m_index[generatorIndex] &= m_indexMask[generatorIndex];
            }
            return value;
        }
    }
}
