/*
 * Sums several stepwise random generators, each holding a value that is refreshed when its sample
 * index meets a masked reset condition. With the constructor's settings, every generator has delay
 * 1 and mask 1, so it refreshes every other sample and outputs the previous draw scaled to [-1,
 * 1). Later draws come from myrand, a linear congruential step whose single state all generators
 * share. The constructor's second pass replaces the initial values with System.Random draws.
 */
using System;

namespace GameSynth.DSP
{
    public class ModifiedTriangularNoise
    {
        /// <summary>
        /// Arrays are sized to maxGenerators; the active count must not exceed it.
        /// </summary>
        int m_maxNoiseGenerators;
        int m_numActiveGenerators;
        int[] m_index;
        int[] m_indexMask;
        int[] m_resetTime;
        int[] m_lastValue;
        int[] m_delay;
        float[] m_balance;
        float[] m_gain;
        int[] m_rand;
        float[] m_output;
        /// <summary>
        /// 2^-11. It is divided by 2^10 in the constructor to match values shifted right by
        /// 10 bits.
        /// </summary>
        float RECIP_RAND_MAX = 0.00048828125f;

        public ModifiedTriangularNoise(int maxGenerators, int num)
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
            m_rand = new int[maxGenerators];
            m_output = new float[maxGenerators];
            RECIP_RAND_MAX /= 1 << 10;
            int noiseGeneratorIndex;
            for (noiseGeneratorIndex = 0; noiseGeneratorIndex < m_maxNoiseGenerators; ++noiseGeneratorIndex)
            {
                // Every generator gets delay 1 and mask 1; setBalance then sets balance 0.8 and
                // gain 1, replacing the gain setDelay computed.
                setDelay(noiseGeneratorIndex, 1, 1);
                setBalance(noiseGeneratorIndex, 0.8f, 1.0f);
            }
            for (noiseGeneratorIndex = 0; noiseGeneratorIndex < m_numActiveGenerators; ++noiseGeneratorIndex)
            {
                m_lastValue[noiseGeneratorIndex] = myrand();
                m_resetTime[noiseGeneratorIndex] = m_index[noiseGeneratorIndex];
                m_output[noiseGeneratorIndex] = 2.0f * (m_lastValue[noiseGeneratorIndex] >> 10) * RECIP_RAND_MAX - 1.0f;
            }
            Random r = new Random();
            // Same bound as the pass above; these System.Random values replace the ones myrand
            // produced there, though myrand's state has already advanced.
            for (noiseGeneratorIndex = 0; noiseGeneratorIndex < m_activeGenerators; ++noiseGeneratorIndex)
            {
                m_lastValue[noiseGeneratorIndex] = r.Next();
                m_resetTime[noiseGeneratorIndex] = m_index[noiseGeneratorIndex];
                m_output[noiseGeneratorIndex] = 2.0f * (m_lastValue[noiseGeneratorIndex] >> 10) * RECIP_RAND_MAX - 1.0f;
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
            float value = 0.0f;
            for (int generatorIndex = 0; generatorIndex < m_numActiveGenerators; ++generatorIndex)
            {
                // With mask 1, a refresh happens when the index has moved an even number of
                // samples since the last reset, which is every other sample.
                if (((m_index[generatorIndex] - m_resetTime[generatorIndex]) & m_indexMask[generatorIndex]) == 0)
                {
                    int nextValue;

                    if (m_delay[generatorIndex] > 1)
                    {
                        int diff = (m_lastValue[generatorIndex] >> 10) - (nextValue = myrand() >> 10);
                        diff *= m_delay[generatorIndex];
                        m_output[generatorIndex] = m_balance[generatorIndex] * (2.0f * (m_lastValue[generatorIndex] >> 10) * RECIP_RAND_MAX - 1.0f) + m_gain[generatorIndex] * (m_lastValue[generatorIndex] >> 10);
                        m_lastValue[generatorIndex] += diff;
                        m_resetTime[generatorIndex] = m_index[generatorIndex] + m_delay[generatorIndex] - 1;
                    }
                    else
                    {
                        nextValue = myrand();
                        // Outputs the value stored at the previous refresh and keeps the new draw
                        // for the next one, so output lags one refresh. A value v maps to 2 x (v
                        // >> 10) x 2^-21 - 1, in [-1, 1).
                        m_output[generatorIndex] = 2.0f * (m_lastValue[generatorIndex] >> 10) * RECIP_RAND_MAX - 1.0f;
                        m_lastValue[generatorIndex] = nextValue;
                        m_resetTime[generatorIndex] = m_index[generatorIndex];
                    }
                }

                // Not divided by the generator count, so N generators give about [-N, N).
                value += m_output[generatorIndex];

                // Left unmasked; after it wraps past int.MaxValue the masked difference still
                // works, because the subtraction wraps too.
                m_index[generatorIndex]++;
            }

            return value;
        }

        int myrand()
        {
            // The product is formed in int and wraps, then the mask keeps 31 bits. The state
            // starts at 0, so the first result is 12345 and the sequence repeats from run to run.
            long x = (1103515245 * m_rand[0] + 12345) & 0x7FFFFFFF;
            return m_rand[0] = (int)x;
        }
    }
}
