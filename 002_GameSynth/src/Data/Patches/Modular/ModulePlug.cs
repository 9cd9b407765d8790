/*
 * Describes one named connection point on a module: its signal kind, whether it takes or gives a
 * value, its placement, and a PlugShaper that each new plug gets with default settings. Write and
 * Read persist only the shaper settings and, on write, the plug name; type, direction and position
 * come from the module constructor that creates the plug.
 */
using System;
using System.Drawing;
using System.Xml;

namespace GameSynth.Data.Patches.Modular
{
    public class ModulePlug
    {
        public enum PlugType
        {
            Audio,
            Control,
            Trigger
        }

        public enum PlugDirection
        {
            Input,
            Output
        }

        protected string m_name = "";
        protected PlugType m_type;
        protected PlugDirection m_direction;
        protected PointF m_position = PointF.Empty;
        protected PlugShaper m_plugShaper;

        public string Name
        {
            get { return m_name; }
        }

        public PlugType Type
        {
            get { return m_type; }
        }

        public PlugDirection Direction
        {
            get { return m_direction; }
        }

        public PointF Position
        {
            get { return m_position; }
        }

        public PlugShaper PlugShaper
        {
            get { return m_plugShaper; }
        }

        public ModulePlug(string name, PlugType type, PlugDirection direction, PointF position)
        {
            m_name = name;
            m_type = type;
            m_direction = direction;
            m_position = position;
            m_plugShaper = new PlugShaper();
        }

        /// <summary>
        /// Opens a Plug element carrying the name attribute. The four shaper settings are written
        /// with ToString, so Read below expects the same text forms.
        /// </summary>
        public void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("Plug");
            writer.WriteAttributeString("Name", m_name);

            XmlUtils.WriteElement("CurveType", m_plugShaper.CurveType.ToString());
            XmlUtils.WriteElement("Scale", m_plugShaper.Scale.ToString());
            XmlUtils.WriteElement("Offset", m_plugShaper.Offset.ToString());
            XmlUtils.WriteElement("Reversed", m_plugShaper.Reversed.ToString());

            writer.WriteEndElement();
        }

        /// <summary>
        /// Each setting comes from the value attribute of the like-named child. Enum.Parse,
        /// float.Parse and bool.Parse throw on malformed text, so a bad entry aborts the read
        /// partway, and the settings read before it stay changed.
        /// </summary>
        public void Read(XmlNode node)
        {
            m_plugShaper.CurveType = (PlugShaper.Curve)Enum.Parse(typeof(PlugShaper.Curve), XmlUtils.GetParameter(node, "CurveType", "value"));
            m_plugShaper.Scale = float.Parse(XmlUtils.GetParameter(node, "Scale", "value"));
            m_plugShaper.Offset = float.Parse(XmlUtils.GetParameter(node, "Offset", "value"));
            m_plugShaper.Reversed = bool.Parse(XmlUtils.GetParameter(node, "Reversed", "value"));
        }
    }
}
