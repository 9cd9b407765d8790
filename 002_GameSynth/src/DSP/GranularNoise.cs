/*
 * Builds a crackling noise. The ratio of two lowpassed noises is highpassed and squared, then fed
 * to a bandpass whose frequency follows the control value plus a slow random drift, and the result
 * is filtered again and scaled by control. Setting Density or Attenuation rebuilds every filter,
 * which also discards their running state.
 */
namespace GameSynth.DSP
{
	public class GranularNoise
	{
		float m_density = 50;
		Noise m_noise1 = new Noise();
		Noise m_noise2 = new Noise(456);
		Noise m_noise3 = new Noise(62022);
		float m_attenuation;

		public float Density
		{
			get { return m_density; }
			set
			{
				m_density = value;
				InitFilters();
			}
		}

		public float Attenuation
		{
			get { return m_attenuation; }
			set
			{
				m_attenuation = value;
				InitFilters();

			}
		}



		public GranularNoise(float density, float attenuation)
		{

			m_density = density;
			m_attenuation = attenuation;
			InitFilters();
		}

		Lowpass m_lowpass1;
		Lowpass m_lowpass2;
		Lowpass m_lowpass3;
		Lowpass m_lowpass4;
		Highpass m_highpass1;
		Highpass m_highpass2;
		Bandpass m_bandpass;

		public float Process(float control)
		{
			float n1 = m_noise1.Tick();
			float n2 = m_noise2.Tick();
			float n3 = m_noise3.Tick();
			float a1 = m_lowpass1.Tick(n1);
			float a2 = m_lowpass2.Tick(n2);
			float a3 = m_lowpass3.Tick(n3);
			float a4 = a1 / a2;
			float a5 = m_highpass1.Tick(a4);
			a5 = a5 * a5;
			if (a5 < -0.9f)
			{
				a5 = -0.9f;
			}
			if (a5 > 0.9f)
			{
				a5 = 0.9f;
			}
			// Frequency combines control with slow noise and is then clamped to 500–10000 Hz; e.g.
			// control 2 and a3 0.01 give 2000 + 500 = 2500 Hz.
			float cf = control * 1000.0f + a3 * 50000.0f;
			if (cf < 500)
			{
				cf = 500;
			}
			if (cf > 10000)
			{
				cf = 10000;
			}
			m_bandpass.SetFrequency(cf);
			float a6 = m_bandpass.Tick(a5);
			a6 = m_highpass2.Tick(a6);
			a6 = m_lowpass4.Tick(a6);
			return control * a6;
		}

		void InitFilters()
		{
			m_lowpass1 = new Lowpass(10);
			// Density raises this cutoff: density 50 gives 9 + 1000 = 1009 Hz, and attenuation 100
			// gives the last lowpass 3000 − 2900 = 100 Hz.
			m_lowpass2 = new Lowpass(9 + m_density * 20);
			m_lowpass3 = new Lowpass(100);
			m_lowpass4 = new Lowpass(3000 - 29 * m_attenuation);
			m_highpass1 = new Highpass(400);
			m_highpass2 = new Highpass(800);
			m_bandpass = new Bandpass(3333, 0.1f);
		}
	}
}
