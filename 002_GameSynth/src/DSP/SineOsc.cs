namespace GameSynth.DSP
{
    /// <summary>
    /// Precomputes a 64-sample table at construction and then loops it. The output repeats every 64
    /// samples whatever the frequency.
    /// </summary>
    public class SineOsc
    {
        static int LOOP_INTEGER = 64;
        float[] m_memory = new float[LOOP_INTEGER];
        int m_index = 0;

        public SineOsc(float freq)
        {
            FillMemoryBuffer(freq);
        }

        private void FillMemoryBuffer(float frequency)
        {
            m_index = 0;

            float freq = frequency * 2 / (float)Globals.Settings.SampleRate;
            for (int i = 0; i < LOOP_INTEGER; i++)
            {
                float newvalue = FastSin(freq * i * Globals.Settings.AngularFreqScaler);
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
            float outp = m_memory[m_index];

            m_index++;
            m_index%=LOOP_INTEGER;

            return outp;
        }
    }
}
