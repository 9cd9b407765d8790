/*
 * Allpass filter computing y = c·x + x[n−order] − c·y[n−order] over rings of past inputs and
 * outputs whose length is set by Initialize, which must be called before Tick.
 */
namespace GameSynth.DSP
{
    internal class AllpassFilter2
    {
        private float[] m_input;
        private float[] m_output;
        private int m_write;
        public float Coefficient;

        public void Initialize(int order)
        {
            this.m_input = new float[order];
            this.m_output = new float[order];
            this.m_write = 0;
        }

        public float Tick(float input)
        {
            // The slot after the write position holds the oldest input and output, written order
            // samples ago; with order 1 it is the write slot itself, read before it is
            // overwritten.
            int index = this.m_write + 1;
            index = (index < this.m_input.Length) ? index : 0;
            float output = (((input * this.Coefficient) + this.m_input[index]) - (this.Coefficient * this.m_output[index]));
            this.m_input[this.m_write] = input;
            this.m_output[this.m_write] = output;
            this.m_write++;
            if (this.m_write == this.m_input.Length)
            {
                this.m_write = 0;
            }
            return output;
        }
    }
}
