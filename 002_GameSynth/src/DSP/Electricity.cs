/*
 * Generates a buzzing, crackling signal. Two sawtooth phasors 0.4 apart in pitch are averaged and
 * multiplied by white noise that two cascaded filters smooth, then square, then scale by 500, so
 * loud bursts come and go with the noise. Speed sets the filter frequency and pitch the phasor
 * frequency; Update retunes both without resetting phase.
 */
using System;
using System.Windows.Forms;

namespace GameSynth.DSP
{
    public class Electricity
    {
        private WaveTableOsc m_phasor1 = WaveUtils.sawOsc();
        private WaveTableOsc m_phasor2 = WaveUtils.sawOsc();
        private Lowpass m_mainLP1;
        private Lowpass m_mainLP2;

        /// <summary>
        /// Static, so every instance draws noise from one shared generator.
        /// </summary>
        static System.Random m_random = new Random();


        public Electricity()
        {
            m_mainLP1 = new Lowpass(1.0f);
            m_mainLP2 = new Lowpass(1.0f);
        }

        public Electricity(float speed, float pitch)
        {
            m_phasor1.SetFrequency(pitch / Globals.Settings.SampleRate);
            m_phasor2.SetFrequency((pitch + 0.4f) / Globals.Settings.SampleRate);
            m_mainLP1 = new Lowpass(speed);
            m_mainLP2 = new Lowpass(speed);
        }

        public void Update(float speed, float pitch)
        {
            m_phasor1.SetFrequency(pitch / Globals.Settings.SampleRate);
            m_phasor2.SetFrequency((pitch + 0.4f)/Globals.Settings.SampleRate);
            m_mainLP1.SetFrequency(speed);
            m_mainLP2.SetFrequency(speed);
        }

        public float Tick()
        {
            float s1 = m_phasor1.GetOutput();
            float s2 = m_phasor2.GetOutput();

            float s3 = (float)(m_random.NextDouble() * 2.0f - 1.0f);

            s3 = m_mainLP2.Tick(m_mainLP1.Tick(s3));
            s3 *= s3;
            s3 *= 500.0f;


            float s4 = 0.5f * (s1 + s2);
            s4 *= s3;

            // The clamp is asymmetric, keeping output within [-0.9, 0.1].
            if (s4 < -0.9f)
            {
                s4 = -0.9f;
            }

            if (s4 > 0.1)
            {
                s4 = 0.1f;
            }

            m_phasor1.UpdatePhase();
            m_phasor2.UpdatePhase();

            return s4;
        }
    }
}
