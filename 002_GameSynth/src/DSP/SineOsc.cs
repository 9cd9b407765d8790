namespace GameSynth.DSP
{
    /// <summary>
    /// Precomputes one sine cycle in a 64-sample table at construction, then steps through it by a
    /// fractional phase that the frequency sets, reading the entry at or below the phase.
    /// </summary>
    public class SineOsc
    {
        static int LOOP_INTEGER = 64;
        float[] m_memory = new float[LOOP_INTEGER];
        float m_index = 0;
        float m_increment;

        public SineOsc(float freq)
        {
            FillMemoryBuffer(freq);
        }

        private void FillMemoryBuffer(float frequency)
        {
            m_index = 0;

            m_increment = frequency * LOOP_INTEGER / Globals.Settings.SampleRate;
            for (int i = 0; i < LOOP_INTEGER; i++)
            {
                float newvalue = FastSin(360f * i / LOOP_INTEGER);
                m_memory[i] = newvalue;
            }
        }

        /// <summary>
        /// Wraps the phase into (-360, 360] and returns the sine of the phase in degrees, a value in [-1, 1].
        /// </summary>
        public static float FastSin(float phase)
        {
            while (phase > 360.0f) phase -= 360.0f;
            while (phase < -360.0f) phase += 360.0f;

            float result = (float)System.Math.Sin(phase * System.Math.PI / 180.0);
            return result;
        }

        public float Tick()
        {
            float outp = m_memory[(int)m_index];

            m_index += m_increment;
            m_index%=LOOP_INTEGER;

            return outp;
        }
    }
}
