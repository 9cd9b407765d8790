using System;
using System.Linq;

namespace GameSynth.DSP
{
    /// <summary>
    /// Reduces the incoming samples to one value per m_stepSize samples in a DisplaySize ring.
    /// About FPS times per second, it copies the ring out oldest-first.
    /// </summary>
    public class WireScope
    {
        private const float FPS = 30;// frames per second to display
        private float[] m_input;
        int m_inputBufferIndex;
        private float[] m_buffer;
        private int m_writeIdx; // index in the buffer where we write new stuff
        private int m_displaySize;
        private int m_hopIdx; // index in the hopping process
        private int m_stepSize;// how many samples to do a maxima over
        private int m_hopSize;// how many frames to read out to get 30 frames per second
        private float m_peak;

        public int DisplaySize
        {
            get { return m_displaySize; }
            set { m_displaySize = value; }
        }

        public WireScope(int displaySize = 100)
        {
            DisplaySize = displaySize;
            m_buffer = new float[DisplaySize];
            Init();
        }

        // Release big buffers until needed
        public void Release()
        {
            m_buffer = null;
        }

        // allocate new buffers only when really needed
        public void Init()
        {
            if (m_buffer == null)
                m_buffer = new float[m_displaySize];
            m_writeIdx = 0;
            m_hopIdx = 0;
            m_peak = 0.0f;

            // At 48000 Hz this gives a hop of 1600 ticks (30 per second) and, for 100 points, 480
            // samples per point, so the display spans one second.
            m_hopSize = (int)(Globals.Settings.SampleRate / FPS);
            m_stepSize = (int)(Globals.Settings.SampleRate / m_displaySize);
            //we need to average the input to display properly
            m_input = new float[m_stepSize];
            for(int k = 0; k < m_stepSize;k++)
                m_input[k] = 0.0f;
            m_inputBufferIndex = 0;
        }

        public void Reset()
        {
            if (m_buffer != null)
                for (int i = 0; i < m_buffer.Length; i++)
                    m_buffer[i] = 0.0f;

            Init();
        }

        // Only push the data and read out every FPS
        public bool Tick(float data, ref float []waveForm)
        {
            // A NaN sample is replaced with 0 so it cannot reach the maximum and normalisation
            // below.
            if (float.IsNaN(data))
            {
                data = 0.0f;
            }

            Write(data);
            return Read(ref waveForm);
        }

        private void Write(float data)
        {
            m_input[m_inputBufferIndex++] = data;

            if (m_inputBufferIndex == m_input.Length)
            {
                m_inputBufferIndex = 0;

                //find the highest peak in m_input
                float peakEnd = m_input[0];

                float peak = peakEnd;
                float highestDerivative = peakEnd + 1.0f;//init value
                float endMax = 0.0f;//this the peak value of m_input
                for (int i = 0; i < m_input.Length; i++)
                    endMax = Math.Max(Math.Abs(m_input[i]), endMax);

                peakEnd /= endMax;//first value normalized
                for (int i = 1; i < m_input.Length;i++)
                {
                    //find highest derivative
                    float derivative = (Math.Abs(m_input[i] / endMax - peakEnd + 1.0f) / (peakEnd + 1.0f));//add 1.0f to be always positive
                    if (derivative > highestDerivative)
                    {
                        highestDerivative = derivative;
                        peak = m_input[i];
                    }
                    //next peakEnd
                    peakEnd = m_input[i] / endMax;
                }
                //check if sine (consistent derivative)
                m_peak = (highestDerivative > 1.9999f && highestDerivative < 2.0001f) ? peak : m_input[0];//m_input[0] is the first value in m_input Array

                
                // store it in a buffer
                m_buffer[m_writeIdx++] = m_peak;

                if (m_writeIdx == m_buffer.Length)
                {
                    m_writeIdx = 0;
                }

                // Reset our buffer so that we don't pass a 
                // clipped peak value, although that could be cool!
                m_peak = 0.0f;
            }
        }

        private bool Read(ref float[] waveForm)
        {
            // Returns true on the first tick of each hop, that is once every m_hopSize ticks.
            bool ret = (m_hopIdx++ == 0);

            // check if we have read enough to do all the hopping
            if (m_hopIdx == m_hopSize)
            {
                m_hopIdx = 0;
            }

            // if we've read and are supposed to pass on our data...
            if (ret)
            {
                // check to see if we need to re-size waveForm
                if (waveForm.Length != DisplaySize)
                {
                    // A size change reallocates the caller's array, which is why waveForm is
                    // passed by ref.
                    waveForm = new float[DisplaySize];
                }

                int i = 0;
                // Reading starts at the write index, the oldest entry, so waveForm runs from
                // oldest to newest.
                int idx = m_writeIdx;

                // recreate the whole buffer and write it into the buffer that 
                // is fed back to the UI in waveForm
                while (i < DisplaySize)
                {
                    waveForm[i++] = m_buffer[idx++];

                    if (idx == m_buffer.Length)
                    {
                        idx = 0;
                    }
                }
            }

            return ret;
        }
    }
}
