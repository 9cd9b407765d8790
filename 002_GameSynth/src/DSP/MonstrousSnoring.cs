/*
 * Filters noise into a snore-like texture by passing it through a highpass, then a lowpass, then a
 * peaking biquad. Each Get method loads one animal preset: the lowpass cutoff range and Q, the
 * highpass cutoff and the peak settings, with every frequency divided by the sample rate. Airflow
 * selects the lowpass cutoff inside the preset's range, and Tick re-reads it every sample. The
 * highpass and peak filters stay as the preset set them. A Get method must run before Tick, since
 * m_lpMin and m_lpMax stay 0 until then.
 */
using System;

namespace GameSynth.DSP
{
    class MonstrousSnoring
    {
        Biquad m_lp = new Biquad(Biquad.Type.Lowpass, 0.5, 0.7070000171661377, 0);
        Biquad m_hp = new Biquad(Biquad.Type.Highpass, 0.5, 0.7070000171661377, 0);
        Biquad m_bell = new Biquad(Biquad.Type.Peak, 0.5, 0.7070000171661377, 0);




        float m_lpMin;
        float m_lpMax;
        public float Airflow;
       
        public MonstrousSnoring()
        {
        }

        public void GetLion()
        {
            m_lpMin = 613f / Globals.Settings.SampleRate;
            m_lpMax = 1000f / Globals.Settings.SampleRate;
            // Lion example: the cutoff lies between 613 Hz at one end of Airflow and 1000 Hz at
            // the other, stored as fractions of the sample rate.
            m_lp.Reset(Interpolation.Linear(m_lpMin, m_lpMax, Airflow), 1.3f);

            m_hp.Reset(20.3f / Globals.Settings.SampleRate, 0.707f);

            m_bell.Reset(Biquad.Type.Peak, 89.7f / Globals.Settings.SampleRate, 0.5f, 15);
        }

        public void GetTiger()
        {
            m_lpMin = 893f / Globals.Settings.SampleRate;
            m_lpMax = 1500f / Globals.Settings.SampleRate;
            m_lp.Reset(Interpolation.Linear(m_lpMin, m_lpMax, Airflow), 1.2f);

            m_hp.Reset(56.3f / Globals.Settings.SampleRate, 0.707f);

            m_bell.Reset(Biquad.Type.Peak, 139.7f / Globals.Settings.SampleRate, 0.4f, 16);
        }

        public void GetTroll()
        {
            m_lpMin = 463f / Globals.Settings.SampleRate;
            m_lpMax = 926f / Globals.Settings.SampleRate;
            m_lp.Reset(Interpolation.Linear(m_lpMin, m_lpMax, Airflow), 1.2f);

            m_hp.Reset(30.3f / Globals.Settings.SampleRate, 0.707f);

            m_bell.Reset(Biquad.Type.Peak, 246.7f / Globals.Settings.SampleRate, 0.5f, 14);
        }

        public void GetWolf()
        {
            m_lpMin = 606f / Globals.Settings.SampleRate;
            m_lpMax = 1212f / Globals.Settings.SampleRate;
            m_lp.Reset(Interpolation.Linear(m_lpMin, m_lpMax, Airflow), 0.707f);

            m_hp.Reset(90.3f / Globals.Settings.SampleRate, 0.707f);

            m_bell.Reset(Biquad.Type.Peak, 182.7f / Globals.Settings.SampleRate, 0.7f, 13);
        }

        public void GetBird()
        {

            m_lpMin = 15000f / Globals.Settings.SampleRate;
            // The Bird and Bat presets put every corner in the kHz range; here the lowpass spans
            // 15000 to 18888 Hz, above a highpass at 11106.3 Hz.
            m_lpMax = 18888f / Globals.Settings.SampleRate;
            m_lp.Reset(Interpolation.Linear(m_lpMin, m_lpMax, Airflow), 3.14f);

            m_hp.Reset(11106.3f / Globals.Settings.SampleRate, 3.14f);

            m_bell.Reset(Biquad.Type.Peak, 13826.5f / Globals.Settings.SampleRate, 10f, 28);
        }

        public void GetBear()
        {
            m_lpMin = 797f / Globals.Settings.SampleRate;
            m_lpMax = 1400f / Globals.Settings.SampleRate;
            m_lp.Reset(Interpolation.Linear(m_lpMin, m_lpMax, Airflow), 1.2f);

            m_hp.Reset(64.3f / Globals.Settings.SampleRate, 0.707f);

            m_bell.Reset(Biquad.Type.Peak, 467.5f / Globals.Settings.SampleRate, 0.34f, 7);
        }

        public void GetBat()
        {
            m_lpMin = 16317f / Globals.Settings.SampleRate;
            m_lpMax = 19000f / Globals.Settings.SampleRate;
            m_lp.Reset(Interpolation.Linear(m_lpMin, m_lpMax, Airflow), 2f);

            m_hp.Reset(9006.3f / Globals.Settings.SampleRate, 2f);

            m_bell.Reset(Biquad.Type.Peak, 13023.5f / Globals.Settings.SampleRate, 17f, 14);
        }

        /// <summary>
        /// Only the three filters are reset. m_lpMin, m_lpMax and Airflow keep their values, so
        /// Tick continues with the last preset's range without another Get call.
        /// </summary>
        public void Reset()
        {
            m_lp.Reset();
            m_hp.Reset();
            m_bell.Reset();
        }
        Random m_random = new Random(32523);
        public float Tick(float noise)
        { 
            // Only Fc is set here, so the lowpass keeps the Q from the last Get method while its
            // cutoff tracks Airflow.
            m_lp.Fc=Interpolation.Linear( m_lpMin, m_lpMax, Airflow);
            // The highpass output feeds the lowpass, and the peak filter then shapes the band that
            // remains.
            noise = m_lp.Process(m_hp.Process(noise));
            return m_bell.Process(noise);
        }


         
    }
}
