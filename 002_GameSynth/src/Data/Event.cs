using System.Xml;

namespace GameSynth.Data
{
    /// <summary>
    /// Holds a named event with an activation flag and a float value. Only the flag is restored
    /// from XML; the name comes from the constructor, and the value is not saved.
    /// </summary>
    public class Event
    {
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        public bool Activated
        {
            get { return m_bActivated; }
            set { m_bActivated = value; }
        }
        public float Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        public Event(string name, bool bActivated = false)
        {
            m_name = name;
            m_bActivated = bActivated;
        }

        public void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("Event");
            writer.WriteAttributeString("Name", m_name);
            XmlUtils.WriteElement("Activated", m_bActivated.ToString());
            writer.WriteEndElement();
        }
        /// <summary>
        /// Restores only Activated; the Name attribute written by Write is not read back here.
        /// </summary>
        public void Read(XmlNode node)
        {
            m_bActivated = bool.Parse(XmlUtils.GetValue(node, "Activated"));
        }

        private string m_name = "";
        private float m_value = 0.0f;
        private bool m_bActivated;
    }
}
