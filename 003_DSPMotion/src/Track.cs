/*
 * Holds one timeline track's name, start time, duration, level and an engine patch. It reads and
 * writes the first four as attributes of a Track element. Numbers use the invariant culture, so a
 * duration of 2.5 is written as "2.5" on any locale. The patch is neither written nor read, so
 * Read leaves it unchanged.
 */
using System;
using System.Xml;
using System.Globalization;
using DSPSeriesExporter = GameSynth.Export.DSPSeriesExporter;

namespace DSP_Motion
{
	public class Track
	{
		/// <summary>
		/// The name starts empty. The numeric fields start at 0 until set or read.
		/// </summary>
		private String							m_name			= "";
		private float							m_startTime;
		private float							m_duration;
		private float							m_level;
		private DSPSeriesExporter.DSPPatch		m_patch;

		public string Name
		{
			get
			{
				return m_name;
			}
			set
			{
				m_name = value;
			}
		}

		public DSPSeriesExporter.DSPPatch Patch
		{
			get
			{
				return m_patch;
			}
			set
			{
				m_patch = value;
			}
		}

		public float Duration
		{
			get
			{
				return m_duration;
			}
			set
			{
				m_duration = value;
			}
		}

		public float StartTime
		{
			get
			{
				return m_startTime;
			}
			set
			{
				m_startTime = value;
			}
		}

		public float Level
		{
			get
			{
				return m_level;
			}
			set
			{
				m_level = value;
			}
		}

		/// <summary>
		/// Attribute names are lowercase and case-sensitive. A missing attribute throws on .Value,
		/// and fields assigned before it keep their new values.
		/// </summary>
		public void Read(XmlNode trackNode)
		{
			m_name			= trackNode.Attributes["name"].Value;
			m_startTime		= Convert.ToSingle(trackNode.Attributes["startTime"].Value, CultureInfo.InvariantCulture);
			m_duration		= Convert.ToSingle(trackNode.Attributes["duration"].Value, CultureInfo.InvariantCulture);
			m_level			= Convert.ToSingle(trackNode.Attributes["level"].Value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Timeline calls this inside its open Tracks element, so each track becomes one child
		/// there.
		/// </summary>
		public void Write(ref XmlTextWriter writer)
		{
			writer.WriteStartElement("Track");
			writer.WriteAttributeString("name", m_name);
			writer.WriteAttributeString("startTime", m_startTime.ToString(CultureInfo.InvariantCulture));			
			writer.WriteAttributeString("duration", m_duration.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("level", m_level.ToString(CultureInfo.InvariantCulture));
			writer.WriteEndElement();
		}
	}
}
