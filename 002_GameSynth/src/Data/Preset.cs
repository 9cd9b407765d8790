/*
 * Holds a named set of synth parameter values as new Parameter objects rather than the caller's
 * own. The constructor and Read each build a new instance of a source parameter's runtime type
 * from that parameter's constructor arguments. The constructor then copies the data across, while
 * Read loads it from XML. Write and Read share one layout: a Preset element holding a Name and a
 * ParameterValues list, where each entry holds a Name and then the parameter's own element.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameSynth.Data
{
    public class Preset
    {
        string m_name = "";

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

        Dictionary<string, Parameter> m_parameterValues;
        public Dictionary<string, Parameter> ParameterValues
        {
            get
            {
                return m_parameterValues;
            }
            set
            {
                m_parameterValues = value;
            }
        }

        public Preset(string name, Dictionary<string, Parameter> values)
        {
            m_name = name;
            Dictionary<string, Parameter> newValues = new Dictionary<string, Parameter>();
            foreach (KeyValuePair<string, Parameter> pair in values)
            {
                // If the created object is not a Parameter, null is still stored under the key.
                Parameter newParameter = Activator.CreateInstance(pair.Value.GetType(), pair.Value.GetConstructorParameterArray()) as Parameter;
                if (newParameter != null)
                {
                    newParameter.SetDataFromParameter(pair.Value);
                }
                newValues.Add(pair.Key,newParameter);
            }

            m_parameterValues = newValues;
        }

        public void Write(ref System.Xml.XmlTextWriter writer)
        {
            writer.WriteStartElement("Preset");
            XmlUtils.WriteElement("Name",m_name);

            writer.WriteStartElement("ParameterValues");
            foreach (KeyValuePair<string, Parameter> pair in m_parameterValues)
            {
                writer.WriteStartElement("ParameterValue");
                XmlUtils.WriteElement("Name",pair.Key);

                // A null parameter produces an entry holding only its Name.
                if (pair.Value != null)
                {
                    pair.Value.Write(ref writer);
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        public void Read(System.Xml.XmlNode parentNode,Dictionary<string,Parameter> parameters)
        {
            m_name = XmlUtils.GetValue(parentNode, "Name");

            foreach (System.Xml.XmlNode node in parentNode.SelectSingleNode("ParameterValues").ChildNodes)
            {
                string key = XmlUtils.GetValue(node, "Name");
                // Entries named outside the given template set are skipped, so the template
                // decides which parameters can load and what type each one has.
                if (parameters.Keys.Contains(key))
                {
                    Parameter parameter = parameters[key];
                    Parameter newParameter = Activator.CreateInstance(parameter.GetType(), parameter.GetConstructorParameterArray()) as Parameter;
                    if (newParameter != null)
                    {
                        // The last child is the parameter's own element, which Write places after
                        // Name.
                        newParameter.Read(node.LastChild);
                        // Add throws on a key already present, so the dictionary must be non-null
                        // and must not yet hold these keys.
                        m_parameterValues.Add(key, newParameter);
                    }
                }
            }
        }

    }
}
