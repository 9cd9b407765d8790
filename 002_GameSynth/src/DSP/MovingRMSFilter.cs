/*
 * Computes a running root-mean-square. Detect pushes the squared sample and shifts the running
 * mean by (new square minus the square Push returns) divided by m_length, then returns its square
 * root.
 */
namespace GameSynth.DSP
{
    class MovingRMSFilter : MovingFilter
    {
        float m_mean;

        public MovingRMSFilter(int size) : base(size)
        {
            FindMeanSquare();
        }

        public override float Detect(float sample)
        {
            float sqre = sample * sample;
            float frontSqre = Push(sqre);
            m_mean += ((sqre - frontSqre) / m_length);

            return Sqrt(m_mean);
        }

        float Sqrt(float value)
        {
            // Zero, negative and NaN values all fail value > 0, so each of them returns 0.
            if (!(value > 0))
                return 0f;

            return (float)System.Math.Sqrt(value);
        }

        float FindMeanSquare()
        {
            float ms = 0f;
            for (int i = 0; i < m_length; i++)
            {
                var sample = m_buffer[i];
                ms += (sample - ms) / (i + 1);
            }

            return ms;
        }
    }
}
