/*
 * Peak detection: the indexer returns the absolute value of the buffered sample, so -0.7 reads as
 * 0.7, and with no state kept Reset has nothing to clear.
 */
using System;

namespace GameSynth.DSP
{
    //http://www.academia.edu/1287870/A_Peak_or_RMS_Estimator
    public class DetectPeak : IEnvelopeDetection
    {
        private float[] m_Buffer;

        public float[] Buffer
        {
            get { return m_Buffer; }
            set { m_Buffer = value; }
        }

        public float this[int index]
        {
            get
            {
                return Math.Abs(m_Buffer[index]);
            }
        }

        public DetectPeak()
        {
        }

        public void Reset()
        {
        }
    }
}
