/*
 * Running RMS detector over a 128-entry window: each indexer read squares the sample, adds it to a
 * running sum, stores the square in the ring buffer and returns the square root of the mean. Until
 * the window fills the divisor is index + 1; afterwards a value read from the ring buffer is
 * subtracted and the divisor is 128.
 */
using System;

namespace GameSynth.DSP
{
    //http://www.academia.edu/1287870/A_Peak_or_RMS_Estimator
    public class DetectRms : IEnvelopeDetection
    {
        private float[] m_Buffer;
        private uint m_Iter;
        private float m_LastTotal;
        private RingBuffer m_RmsWindow;

        public float[] Buffer
        {
            get { return m_Buffer; }
            set { m_Buffer = value; }
        }

        public float this[int index]
        {
            get
            {
                // Reading changes state, so each index must be read once, in order from 0; a first
                // sample of 0.5 gives sqrt(0.25 / 1) = 0.5.
                float currentTotal = m_Buffer[index] * m_Buffer[index];
                float theNewSum = 0.0f;
                float theNewValue;
               
                if (m_Iter < m_RmsWindow.Length - 1)
                {
                    theNewSum = m_LastTotal + currentTotal;
                    theNewValue = (float)Math.Sqrt((1.0f / (index + 1)) * theNewSum);
                }
                else
                {
                    theNewSum = m_LastTotal + currentTotal - m_RmsWindow.Read();
                    theNewValue = (float)Math.Sqrt((1.0f / m_RmsWindow.Length) * theNewSum);
                }

                m_RmsWindow.Write(currentTotal);
                m_LastTotal = theNewSum;
                m_Iter ++;

                return theNewValue;
            }
        }

        public DetectRms()
        {
            m_Iter = 0;
            m_LastTotal = 0.0f;
            m_RmsWindow = new RingBuffer(128);
        }


        public void Reset()
        {
            m_Iter = 0;
            m_LastTotal = 0.0f;
            m_RmsWindow.Clear();
        }
    }
}
