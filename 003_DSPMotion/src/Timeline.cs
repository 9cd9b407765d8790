/*
 * Holds the timeline's display unit, custom frame rate, zoom state and ordered track list, and
 * saves and loads them as XML. Read and Write mirror each other: a TimeLine element holds Unit
 * (Type, CustomFPS), Zoom (Level, Offset) and Tracks, with one Track child per list entry. Numbers
 * use the invariant culture, so files load the same on any locale. MixControl owns one instance
 * and changes its zoom fields.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

namespace DSP_Motion
{
	public class Timeline
	{
		/// <summary>
		/// Units are saved by name, so renaming a member makes older files fail to load.
		/// </summary>
		public enum Unit
		{
			Seconds = 0,
			Samples,
			FPS_24,
			FPS_25,
			FPS_30,
			FPS_60,
			FPS_Custom
		}

		private Unit			m_unit			= Unit.Seconds;
		/// <summary>
		/// Saved and loaded whatever the current unit is.
		/// </summary>
		private float			m_customFPS		= 50;
		private float			m_zoomLevel		= 1;
		private float			m_zoomOffset	= 0;
		private List<Track>		m_tracks		= new List<Track>();

		public Unit TimeUnit
		{
			get
			{
				return m_unit;
			}
			set
			{
				this.m_unit = value;
			}
		}

		public float CustomFPS
		{
			get
			{
				return m_customFPS;
			}
			set
			{
				m_customFPS = value;
			}
		}

		public float ZoomLevel
		{
			get
			{
				return m_zoomLevel;
			}
			set
			{
				m_zoomLevel = value;
			}
		}

		public float ZoomOffset
		{
			get
			{
				return m_zoomOffset;
			}
			set
			{
				m_zoomOffset = value;
			}
		}

		/// <summary>
		/// The setter replaces the list reference. Read clears and refills whichever list is
		/// current at that moment.
		/// </summary>
		public List<Track>		Tracks
		{
			get
			{
				return m_tracks;
			}
			set
			{
				m_tracks = value;
			}
		}

		public TimeSpan FramesToTimecode(Unit srcUnit,float frames)
		{
			return new TimeSpan();
		}

		public float TimecodeToFrames(TimeSpan timecode,Unit desUnit)
		{
			return 0;
		}

		public string TimecodeToString(TimeSpan timecode)
		{
			return "";
		}

		/// <summary>
		/// Children are looked up relative to tlNode, so the caller passes the TimeLine element
		/// itself. A missing node or attribute makes SelectSingleNode or the indexer return null
		/// and the access throw. Fields assigned before that point keep their new values.
		/// </summary>
		public void Read(XmlNode tlNode)
		{
			XmlNode unitNode = tlNode.SelectSingleNode("Unit");

			// Enum.Parse here is case-sensitive: "FPS_25" loads, "fps_25" throws.
			m_unit			= (Unit)Enum.Parse(typeof(Unit), unitNode.Attributes["Type"].Value);
			m_customFPS		= Convert.ToSingle(unitNode.Attributes["CustomFPS"].Value, System.Globalization.CultureInfo.InvariantCulture);

			XmlNode zoomNode = tlNode.SelectSingleNode("Zoom");

			m_zoomLevel		= Convert.ToSingle(zoomNode.Attributes["Level"].Value, System.Globalization.CultureInfo.InvariantCulture);
			m_zoomOffset	= Convert.ToSingle(zoomNode.Attributes["Offset"].Value, System.Globalization.CultureInfo.InvariantCulture);

			XmlNodeList tracksNodes		= tlNode.SelectSingleNode("Tracks").SelectNodes("Track");

			// Cleared first, so loading replaces the tracks rather than appending, and file order
			// becomes list order.
			m_tracks.Clear();

			foreach (XmlNode track in tracksNodes)
			{
				Track tr = new Track();
				tr.Read(track);
				m_tracks.Add(tr);
			}
		}

		public void Write(ref XmlTextWriter writer)
		{
			writer.WriteStartElement("TimeLine");

			writer.WriteStartElement("Unit");
			// Written as the member name, for example "FPS_25", which Read turns back with
			// Enum.Parse.
			writer.WriteAttributeString("Type", m_unit.ToString());
			writer.WriteAttributeString("CustomFPS", m_customFPS.ToString(CultureInfo.InvariantCulture));
			writer.WriteEndElement();

			writer.WriteStartElement("Zoom");
			writer.WriteAttributeString("Level", m_zoomLevel.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("Offset", m_zoomOffset.ToString(CultureInfo.InvariantCulture));
			writer.WriteEndElement();

			writer.WriteStartElement("Tracks");
			foreach(Track track in m_tracks)
			{
				track.Write(ref writer);
			}
			writer.WriteEndElement();

			writer.WriteEndElement();
		}
	}
}
