/*
 * Simulates a moving source: each input sample is written to a ring buffer and read back with a
 * delay equal to the current distance over the speed of sound, so a changing distance shifts the
 * pitch. Every Tick moves the distance by SourceVelocity per second, smooths the delay change
 * through a LineRamp, and applies a lowpass cutoff and a gain that both fall as the distance
 * grows. Initialize sizes the buffer and records the starting parameters that Reset restores; it
 * must run before Tick.
 */
using System;

namespace GameSynth.DSP
{
    internal class Doppler
    {
        private LineRamp m_line;
        private float[] m_buffer;
        private int m_write;
        private float m_amplitude;
        private float m_initialMaxDistance;
        private float m_initialVelocity;
        private float m_initialDistance;

        public float Amplitude = 1f;
        public float SourceDistance = 500f;
        public float SourceVelocity = 1f;
        public float SourceMaxDistance = 1000f;
        private Biquad m_filter = new Biquad(Biquad.Type.Lowpass, 0.5, 0.707f, 0);

        /// <summary>
        /// Samples until the source, moving at SourceVelocity, travels from SourceDistance past the
        /// far side of SourceMaxDistance; e.g. distance 500, velocity 10 and max 1000 give (500 +
        /// 1000) / 10 = 150 s worth of samples.
        /// </summary>
        public int TailSize()
        {
            var target = (SourceVelocity > 0) ? -SourceMaxDistance : SourceMaxDistance;
            if (SourceVelocity != 0f)
                return (int)(((SourceDistance - target) / SourceVelocity) * Globals.Settings.SampleRate + 0.5f);
            return 0;
        }

        public void Initialize()
        {
            // Room for the longest delay, twice the maximum distance in sound travel time, plus
            // 257 samples so the fixed 256-sample read offset in Tick stays inside.
            m_buffer = new float[(int)((2f * SourceMaxDistance / 340.29f) * Globals.Settings.SampleRate + 0.5f) + 257];
            m_write = 0;
            float delay = (Math.Abs(SourceDistance) / 340.29f) * Globals.Settings.SampleRate;
            // The ramp starts at the initial delay and takes about 0.1 s to follow each new
            // target.
            m_line = new LineRamp(delay, (int)((0.1f * Globals.Settings.SampleRate) + 0.5f));
            m_amplitude = Amplitude;
            m_initialMaxDistance = SourceMaxDistance;
            m_initialVelocity = SourceVelocity;
            m_initialDistance = SourceDistance;
        }
        public void Reset()
        {
            Amplitude = m_amplitude;
            SourceMaxDistance = m_initialMaxDistance;
            SourceVelocity = m_initialVelocity;
            SourceDistance = m_initialDistance;
        }
        public float Tick(float source)
        {
            float delay = (Math.Min(Math.Abs(SourceDistance), SourceMaxDistance) /
                340.29f) * Globals.Settings.SampleRate;
            m_line.SetTarget(delay);
            // Reads 256 samples further back than the ramped delay, wrapping negative positions
            // around the buffer.
            var output = m_write - m_line.Tick() - 256f;
            while (output < 0)
                output += m_buffer.Length;
            m_buffer[m_write++] = source;
            if (m_write == m_buffer.Length)
                m_write = 0;
            int ind = (int)output;
            // The upper neighbour is clamped to the last slot rather than wrapped to slot 0.
            int ind1 = Math.Min((int)MathUtils.FastCeil(output), m_buffer.Length - 1);
            output -= ind;
            source = Interpolation.Linear(m_buffer[ind], m_buffer[ind1], output);
            SourceDistance -= SourceVelocity / Globals.Settings.SampleRate;
            // At distance 0 this factor is 1, giving the full 20000 Hz cutoff and no extra
            // attenuation; the cutoff is passed normalised by the sample rate.
            var airAbsorptionOutput = (float)Math.Exp((MathUtils.LogRT80 * Math.Abs(SourceDistance)) / 2242f);
            m_filter.Update(Interpolation.Linear(800f, 20000f, Math.Abs(airAbsorptionOutput)) / Globals.Settings.SampleRate, 0.707f, 0f);
            source = m_filter.Process(source);
            return source * Amplitude * airAbsorptionOutput;
        }
    }
}
