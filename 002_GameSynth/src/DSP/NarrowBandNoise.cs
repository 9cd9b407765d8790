/*
 * Makes a noise band around a centre frequency by multiplying lowpassed white noise with a sine at
 * m_centerFreq, which moves the noise spectrum up to either side of the centre frequency. The
 * band's width follows the lowpass cutoff, set from m_bandwidth.
 */
using System;

namespace GameSynth.DSP
{
	// ナローバンド　ノイズ
	public class NarrowBandNoise
	{
		public void SetCenterFrequency(float centerFreq)
		{
			m_centerFreq = centerFreq;
		}
		
		public void SetResonance(float resonance)
		{
			m_resonance = resonance;
		}
		
		public void SetBandwidth(float bandwidth)
		{
			m_bandwidth = bandwidth;
		}
		
		private Noise m_noise = new Noise();
		private MultiModeFilter m_filter = new MultiModeFilter(MultiModeFilter.Type.Lowpass24dB);
		private float m_centerFreq = 1000; // 特徴的に出てくる周波数
		private float m_bandwidth = 200; // 帯域 
		private float m_resonance = 1.0f; // 共振。Q値みたいなの
		private float m_index = 0;
		
		public NarrowBandNoise()
		{
		}
		public NarrowBandNoise(float centerFreq, float bandwidth, float resonance)
		{
			m_centerFreq = centerFreq;
			m_bandwidth = bandwidth;
			m_resonance = resonance;
		}

		public float Tick()
		{
			// Cutoff and Q are reapplied on every sample, so the setters take effect on the next
			// Tick; the cutoff is bandwidth divided by the sample rate, e.g. 200/48000 ≈ 0.0042.
			m_filter.Fc = m_bandwidth/Globals.Settings.SampleRate;
			m_filter.Q = m_resonance;
			float filtered_noise = m_filter.Process(m_noise.Tick());
			// m_index wraps at one carrier period, so it stays small enough for float precision.
			float tone = (float)Math.Sin(Globals.Settings.AngularFreqScaler *m_index * m_centerFreq);
			m_index = (float)((m_index + 1.0) % (2.0 * Math.PI / (Globals.Settings.AngularFreqScaler * m_centerFreq)));
			return tone*filtered_noise;
		}
	}
}
