using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;

namespace GameSynth.Export.DSPSeriesExporter
{
    /// <summary>
    /// Contains all parameters corresponding to a section
    /// </summary>
    public class DSPSection
    {
        private string m_name = "";
        private string m_nameJP = "";

        private List<DSPParameter> m_parameters = new List<DSPParameter>();

        public string Name
        {
            set
            {
                m_name = value;

            }
            get
            {
                return m_name;
            }
        }

        public string NameJP
        {
            set
            {
                m_nameJP = value;

            }
            get
            {
                return m_nameJP;
            }
        }

        public List<DSPParameter> DSPParameters
        {
            // The list is used by reference, so callers that assign or edit it change this
            // section's parameters directly.
            set { m_parameters = value; }
            get { return m_parameters; }
        }

        /// <summary>
        /// Creates a new DSP section 
        /// </summary>
        public DSPSection()
        {

        }

        /// <summary>
        /// Creates a named DSP section 
        /// </summary>
        public DSPSection(string name)
        {
            m_name = name;
        }

        /// <summary>
        /// Returns the wanted parameter from its name
        /// </summary>
        public DSPParameter GetParameter(string paramName)
        {
            // Linear scan with exact, case-sensitive match; the first parameter with that name
            // wins if names repeat, and null means no match.
            foreach (DSPParameter param in m_parameters)
            {
                if (param.Name == paramName)
                    return param;
            }
            return null;
        }

        /// <summary>
        /// Reads a DSP section from an XML node
        /// </summary>
        /// <param name="sectionNode">Section XML node</param>
        public void Read(XmlNode sectionNode)
        {
            // Both attributes must be present: a missing name or nameJP attribute makes the
            // indexer return null and this line throws.
            m_name = sectionNode.Attributes["name"].Value;
            m_nameJP = sectionNode.Attributes["nameJP"].Value;

            // Read parameters
            XmlNodeList paramNodes = sectionNode.SelectNodes("DSPParameter");
            // Parameters are appended, not replaced, so calling Read twice on one section
            // duplicates them; only direct DSPParameter children are taken.
            foreach (XmlNode node in paramNodes)
            {
                DSPParameter param = new DSPParameter();
                param.Read(node);
                m_parameters.Add(param);
            }
        }

        /// <summary>
        /// Writes a DSP section in XML format using writer
        /// </summary>
        /// <param name="writer">XmlTextWriter to use for writing</param>
        public void Write(ref XmlTextWriter writer)
        {
            // Element is named Section and parameters are written as children, matching what Read
            // expects from a section node.
            writer.WriteStartElement("Section");

            writer.WriteAttributeString("name", m_name);
            writer.WriteAttributeString("nameJP", m_nameJP);

            // Writes the DSP Parameters
            foreach (DSPParameter param in m_parameters)
            {
                param.Write(ref writer);
            }
            
            writer.WriteEndElement();
        }

    }
}
