/*
 * Holds one noise band's frequency, bandwidth and amplitude, writes it to and reads it from XML,
 * and orders bands by amplitude. Both directions use invariant culture, so a value written on one
 * locale parses the same on another.
 */
using System;
using System.Xml;
using System.Globalization;

namespace GameSynth.DSP
{
	/// <summary>
	/// Arbitrary Noise Band with frequency & amplitude.
	/// </summary>
	public class NoiseBand : IComparable
	{
		public float Amplitude
		{
			get { return m_amplitude; }
			set { m_amplitude = value; }
		}
		public float Frequency // 周波数
		{
			get { return m_frequency; }
			set { m_frequency = value; }
		}
		public float Bandwidth // 帯域幅
		{
			get { return m_bandwidth; }
			set { m_bandwidth = value; }
		}

		public NoiseBand(float frequency, float bandwidth, float amplitude)
		{
			m_frequency = frequency;
			m_bandwidth = bandwidth;
			m_amplitude = amplitude;
		}

		public override string ToString()
		{
			return "Frequency = " + m_frequency + " - Bandwidth = " + m_bandwidth + " - Amplitude = " + m_amplitude;
		}

		public int CompareTo(object obj)
		{
			// The sign of other minus this sorts bands by descending amplitude: this 0.2 against
			// other 0.5 gives +1, so this band goes after. An argument that is not a NoiseBand
			// throws InvalidCastException on the cast.
			return Math.Sign(((NoiseBand)obj).m_amplitude - m_amplitude);
		}

		public void Write(ref XmlTextWriter writer)
		{
			writer.WriteStartElement("NoiseBand");
			XmlUtils.WriteElement("Amplitude", Amplitude.ToString(CultureInfo.InvariantCulture));
			XmlUtils.WriteElement("Frequency", Frequency.ToString(CultureInfo.InvariantCulture));
			XmlUtils.WriteElement("Bandwidth", Bandwidth.ToString(CultureInfo.InvariantCulture));
			writer.WriteEndElement();
		}

		public void Read(XmlNode node)
		{
			// Values are parsed with invariant culture to match Write; a missing or non-numeric
			// value makes Convert.ToSingle throw.
			Amplitude = Convert.ToSingle(XmlUtils.GetParameter(node, "Amplitude", "value"), CultureInfo.InvariantCulture);
			Frequency = Convert.ToSingle(XmlUtils.GetParameter(node, "Frequency", "value"), CultureInfo.InvariantCulture);
			Bandwidth = Convert.ToSingle(XmlUtils.GetParameter(node, "Bandwidth", "value"), CultureInfo.InvariantCulture);
		}


		#region Private Fields

		private float m_amplitude;
		private float m_frequency;
		private float m_bandwidth;

		#endregion
	}
}
