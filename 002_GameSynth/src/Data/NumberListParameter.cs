using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using GameSynth.Export;

namespace GameSynth.Data
{
    public sealed class NumberListParameter : Parameter
    {
        /// <summary>
        /// Gets or sets the value of the parameter.
        /// </summary>
        public List<float> List
        {
            // The value is a list of floats; Random replaces it with a new list.
            get { return (List<float>)m_value; }
            set { m_value = value; }
        }

        /// <summary>
        /// Initializes a new instance of the NumberListParameter class.
        /// </summary>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="default">The default value of the parameter.</param>
        /// <param name="description">The description of the parameter</param>
        public NumberListParameter(string name, string description, List<float> value, Parameter.Flags flags)
        {
            this.m_name = name;
            this.m_description = description;
            this.m_flags = flags;
            this.m_value = value;
            this.m_defValue = value;
        }

        public override void Random(ref Random random)
        {
            // Always between 1 and 10 items, each in [0, 1).
            int itemCount = random.Next(10) + 1;

            List<float> items = new List<float>();
            for (UInt16 i = 0; i < itemCount; i++)
            {
                items.Add((float)random.NextDouble());
            }
            m_value = items;
        }

        /// <summary>
        /// Write the complete status of the parameter to the stream in binary format.
        /// </summary>
        /// <param name="writer">The BinaryWriter to write the parameter to.</param>
        public override void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            // Binary layout is a UInt32 count followed by that many floats.
            writer.Write((UInt32)List.Count);
            foreach (float item in List)
            {
                writer.Write((float)item);
            }
            writer.AlignToWord(context.Alignment);
        }

        /// <summary>
        /// Write the complete status of the parameter to the stream in XML format.
        /// </summary>
        /// <param name="stream">The stream to write the XML to.</param>
        public override void Write(ref XmlTextWriter writer)
        {            
            writer.WriteStartElement("NumberListParameter");
            {// Basic stuff
                writer.WriteAttributeString("Name", Name);
                WriteAutomationCurveName();

                string strValues = string.Empty;
                ((List<float>)m_value).ForEach(item => strValues += (item.ToString(CultureInfo.InvariantCulture) + ","));
                // Drops the trailing comma; with an empty list LastIndexOf returns -1 and Remove
                // throws, so the list must be non-empty to save.
                strValues = strValues.Remove(strValues.LastIndexOf(','));
                XmlUtils.WriteElement("Value", strValues);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Read the complete status of the parameter from a stream in XML format.
        /// </summary>
        /// <param name="stream">The stream to read the XML from.</param>
        public override void Read(XmlNode node)
        {
            ReadAutomationCurveName(node);

            List<float> listValues = new List<float>();
            // Values are comma-separated invariant-culture floats; an empty value string fails to
            // convert and throws.
            XmlUtils.GetParameter(node, "Value", "value").Split(',').ToList().ForEach(item => listValues.Add(Convert.ToSingle(item, CultureInfo.InvariantCulture)));
            Value = listValues;
        }

        public override object[] GetConstructorParameterArray()
        {
            List<object> parameterList = new List<object>();
            parameterList.Add(m_name);
            parameterList.Add(m_description);
            parameterList.Add(m_defValue);
            parameterList.Add(m_flags);
            object[] parameterArray = parameterList.ToArray();
            return parameterArray;
        }

        public override void SetDataFromParameter(Parameter parameter)
        {
            SetGeneralParameterDataFromParameter(parameter);
        }
    }
}
