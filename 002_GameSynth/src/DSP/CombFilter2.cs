using System;

using Microsoft.CSharp;
using System.CodeDom.Compiler;
using System.CodeDom;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;



namespace GameSynth.DSP
{
    internal class CombFilter2
    {
        public float MaxDelay = 100;
        public float Delay = 50;
        public float Feedback = 0.5f;
        public float Damping = 0.5f;
        public enum FilterType
        {
            Feedback, Feedforward
        }

        public static readonly string[] FilterTypeName = { "Feedback", "Feedforward" };
        
        private float[] m_buffer; //buffer memory
        private int m_write;      //write address within buffer
        private int m_size;       //buffer size
        
        public FilterType Filter;
        private float m_fs;
        private float m_fc;
        private Biquad m_filter = new Biquad(Biquad.Type.Lowpass, 0.5, 0.707f, 0);

        

        public void Initialize()
        {
            m_fs = Globals.Settings.SampleRate;
            // Damping is divided by the sample rate before use as the Biquad Fc, so it acts as a
            // low-pass cutoff in Hz.
            m_fc = Damping / m_fs;

            // The buffer holds 2 + sampleRate * MaxDelay samples, e.g. 48000 * 100 gives 4,800,002
            // floats. Initialize must run before Tick.
            m_size = 2 + (int)(m_fs * MaxDelay);
            m_buffer = new float[m_size];
            m_write = 0;

            m_filter.Reset(m_fc, 0.707f);
        }
        
        public float Tick(float input)
        {
            float output = 0.0f;
            //calculate the read address as a floating point number
            float readptr = m_write - Delay - 1.0f;
            while (readptr < 0.0f) readptr += m_size;

            //split the read address into an integer and a fractional part.
            int i = (int)readptr; //integer part
            // Delay is in samples: the read starts Delay + 1 samples behind the write index. For
            // example, write 10 and Delay 2.5 read between elements 6 and 7 with weight 0.5.
            readptr -= i; //fractional part

            //get the indices for the two elements surrounding the read address
            int i1 = i;
            int i0 = i + 1;
            if (i0 >= m_size) i0 -= (i0 / m_size) * m_size; //wrapping
            if (i1 >= m_size) i1 -= (i1 / m_size) * m_size; //wrapping

            {   //IMPORTANT: this line needs to be *before* FilterProcess(...) is called!
                m_filter.Fc = Damping / m_fs;
            }

            //do linear interpolation on the two elements
            output = Interpolation.Linear(m_buffer[i1], m_buffer[i0], readptr) * MathUtils.Sqrt( Feedback);
            output = m_filter.Process(output);

            

            // Feedback mode stores the input minus the filtered delayed signal, so the signal
            // recirculates. Feedforward stores the raw input and only adds the delayed copy to the
            // output.
            if (Filter == FilterType.Feedback)
            {
                //FEEDBACK comb (through path)
                //calculate the output
                output = input - output;
                //store the output in the buffer
                m_buffer[m_write] = output;
            }
            else //FEEDFORWARD comb (through path)
            {
                //store the delayed input in the buffer
                m_buffer[m_write] = input;
                //calculate the output
                output = input + output;
            }
            //increment the write pointer
            if (++m_write >= m_size) m_write -= m_size; //effectively a modulo operation
            
            //return the output
            return output;
        }
    }
}
