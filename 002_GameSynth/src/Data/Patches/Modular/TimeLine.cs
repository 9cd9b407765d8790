/*
 * Holds the settings of a patch timeline: whether it is shown, the time unit and custom frame
 * rate, the zoom, and a set of trigger output plugs keyed by time. Read and Write load and save
 * these as a TimeLine XML element, with numbers in invariant culture. Import and Export wrap Read
 * and Write to work on a whole file. Initialize, Process and Terminate keep a sample counter that
 * Process advances by one per call.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using System.IO;
using System.Globalization;

namespace GameSynth.Data.Patches.Modular
{
    public class TimeLine
    {
        public enum State
        {
            Active,
            Hidden
        }

        public enum Unit
        {
            Seconds,
            Samples,
            FPS_24,
            FPS_25,
            FPS_30,
            FPS_60,
            FPS_Custom
        }

        private State m_state = State.Hidden;
        public State CurrentState
        {
            get { return m_state; }
            set { m_state = value; }
        }
        
        private Unit m_unit;
        public Unit TimeUnit
        {
            get { return m_unit; }
            set { m_unit = value; }
        }
        
        /// <summary>
        /// Frame rate used with Unit.FPS_Custom; it is 50 until it is read or set.
        /// </summary>
        private float m_customFPS = 50;
        public float CustomFPS
        {
            get { return m_customFPS; }
            set { m_customFPS = value; }
        }

        /// <summary>
        /// Keyed by time, so each time can hold only one plug. Read uses Dictionary.Add, so a
        /// repeated time throws.
        /// </summary>
        private Dictionary<float, ModulePlug> m_plugs = new Dictionary<float, ModulePlug>();
        public Dictionary<float, ModulePlug> Plugs
        {
            get { return m_plugs; }
            set { m_plugs = value; }
        }

        private float m_zoomLevel = 1;
        public float ZoomLevel
        {
            get { return m_zoomLevel; }
            set { m_zoomLevel = value; }
        }

        private float m_zoomOffset;
        public float ZoomOffset
        {
            get { return m_zoomOffset; }
            set { m_zoomOffset = value; }
        }

        public void Read(XmlNode tlNode)
        {
            // Enum.Parse throws on a name that is not in State, and a missing attribute or node
            // throws too. Import turns any such exception into false.
            m_state = (TimeLine.State)Enum.Parse(typeof(TimeLine.State), tlNode.Attributes["State"].Value);
            
            XmlNode unitNode = tlNode.SelectSingleNode("Unit");
            m_unit = (TimeLine.Unit)Enum.Parse(typeof(TimeLine.Unit), unitNode.Attributes["Type"].Value);
            m_customFPS = Convert.ToSingle(unitNode.Attributes["CustomFPS"].Value, CultureInfo.InvariantCulture);

            XmlNode zoomNode = tlNode.SelectSingleNode("Zoom");
            m_zoomLevel = Convert.ToSingle(zoomNode.Attributes["Level"].Value, CultureInfo.InvariantCulture);
            m_zoomOffset = Convert.ToSingle(zoomNode.Attributes["Offset"].Value, CultureInfo.InvariantCulture);

            XmlNodeList plugNodes = tlNode.SelectSingleNode("OutputPlugs").SelectNodes("OutputPlug");
            // Plugs are cleared only at this point, after the state, unit and zoom are read. A
            // failure while reading those fields leaves the old plugs in place.
            m_plugs.Clear();
            foreach (XmlNode plugNode in plugNodes)
            {
                float time = Convert.ToSingle(plugNode.Attributes["Time"].Value, CultureInfo.InvariantCulture);
                // A trigger output plug created with an empty name and a zero position, then
                // passed to ModulePlug.Read together with the nested Plug node.
                ModulePlug plug = new ModulePlug("", ModulePlug.PlugType.Trigger, ModulePlug.PlugDirection.Output, new PointF(0, 0));
                plug.Read(plugNode.SelectSingleNode("Plug"));
                m_plugs.Add(time, plug);
            }
        }

        public void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("TimeLine");
            writer.WriteAttributeString("State", m_state.ToString());
            
            writer.WriteStartElement("Unit");
            writer.WriteAttributeString("Type", m_unit.ToString());
            // Invariant culture writes 0.5 rather than 0,5, which matches the invariant parsing in
            // Read whatever the machine's locale.
            writer.WriteAttributeString("CustomFPS", m_customFPS.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
            
            writer.WriteStartElement("Zoom");
            writer.WriteAttributeString("Level", m_zoomLevel.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Offset", m_zoomOffset.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
            
            writer.WriteStartElement("OutputPlugs");
            // Plugs are written in the dictionary's enumeration order; Read re-adds them by time.
            foreach (KeyValuePair<float, ModulePlug> pair in m_plugs)
            {
                writer.WriteStartElement("OutputPlug");
                writer.WriteAttributeString("Time", pair.Key.ToString(CultureInfo.InvariantCulture));
                pair.Value.Write(ref writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            
            writer.WriteEndElement();
        }

        public bool Import(String path)
        {
            if (!File.Exists(path))
            {
                return false;
            }

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(path);
                // The // path finds a TimeLine element at any depth, so it does not have to be the
                // root element.
                XmlNode tlNode = xmlDoc.SelectSingleNode("//TimeLine");

                if (tlNode == null)
                {
                    return false;
                }

                Read(tlNode);
            }
            catch
            {
                // Any failure to load or parse, such as malformed XML, a bad enum name or a
                // duplicate plug time, yields false.
                return false;
            }

            return true;
        }

        public bool Export(String path)
        {
            XmlTextWriter writer = null;
            // Returns false without writing anything when the writer cannot be created.
            if (!XmlUtils.CreateDataXmlWriter(path, "Timeline", out writer))
            {
                return false;
            }

            Write(ref writer);
            XmlUtils.WriteEndDataFile(ref writer);
            return true;
        }

        public TimeSpan FramesToTimecode(Unit srcUnit, float frames)
        {
            return new TimeSpan();
        }

        public float TimecodeToFrames(TimeSpan timecode, Unit desUnit)
        {
            return 0;
        }

        public string TimecodeToString(TimeSpan timecode)
        {
            return "";
        }

        private uint[] m_plugOffsets;
        private uint m_index = 0;

        public void Initialize()
        {
            // One offset slot per plug, sized from the plug set as it stands when Initialize runs.
            m_plugOffsets = new uint[m_plugs.Count];
            m_index = 0;
        }

        public void Process()
        {
            // Counts Process calls since the last Initialize.
            m_index++;
        }

        public void Terminate()
        {

        }
    }

    internal static class TimeLineUnitExt
    {
        /// <summary>
        /// Every Unit member has a case; the empty default only covers values cast from numbers
        /// outside the enum.
        /// </summary>
        public static string ToFriendlyString(this TimeLine.Unit unit)
        {
            switch (unit)
            {
                case TimeLine.Unit.Seconds:
                    return "seconds";
                case TimeLine.Unit.Samples:
                    return "samples";
                case TimeLine.Unit.FPS_60:
                    return "60 fps";
                case TimeLine.Unit.FPS_30:
                    return "30 fps";
                case TimeLine.Unit.FPS_25:
                    return "25 fps";
                case TimeLine.Unit.FPS_24:
                    return "24 fps";
                case TimeLine.Unit.FPS_Custom:
                    return "custom fps";
                default:
                    return "";
            }
        }
    }
}
