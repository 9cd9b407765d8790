using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using GameSynth.Export;

namespace GameSynth.Data
{
    /// <summary>
    /// Single float value, written as one float in the binary export.
    /// </summary>
    public sealed class SingleParameter : Parameter
    {
        /// <summary>
        /// Initializes a new instance of the SingleParameter class.
        /// </summary>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="default">The default value of the parameter.</param>
        /// <param name="description">The description of the parameter</param>
        public SingleParameter(string name, string description, float value, Parameter.Flags flags)
        {
            this.m_name = name;
            this.m_description = description;
            this.m_flags = flags;
            this.m_value = value;
            this.m_defValue = value;
        }

        public override void Random(ref Random random)
        {
            // Random values lie in [0, 1).
            m_value = (float)random.NextDouble();
        }

        /// <summary>
        /// Write the complete status of the parameter to the stream in binary format.
        /// </summary>
        /// <param name="writer">The BinaryWriter to write the parameter to.</param>
        public override void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            // The unboxing cast requires m_value to hold a float; a boxed value of another numeric
            // type throws here.
            writer.Write((float)m_value);
            writer.AlignToWord(context.Alignment);
        }

        /// <summary>
        /// Write the complete status of the parameter to the stream in XML format.
        /// </summary>
        /// <param name="stream">The stream to write the XML to.</param>
        public override void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("SingleParameter");
            {
                // Basic stuff
                writer.WriteAttributeString("Name", Name);
                WriteAutomationCurveName();
                XmlUtils.WriteElement("Value", ((float)Value).ToString(CultureInfo.InvariantCulture));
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
            // Parsed with the invariant culture to match Write, so a decimal point is always '.'.
            Value = Convert.ToSingle(XmlUtils.GetParameter(node, "Value", "value"), CultureInfo.InvariantCulture);
        }

        public override object[] GetConstructorParameterArray()
        {
            List<object> parameterList = new List<object>();
            parameterList.Add(this.m_name);
            parameterList.Add(this.m_description);
            parameterList.Add(this.m_defValue);
            parameterList.Add(this.m_flags);
            object[] parameterArray = parameterList.ToArray();
            return parameterArray;
        }
    
        public override void SetDataFromParameter(Parameter parameter)
        {
            SetGeneralParameterDataFromParameter(parameter);
        }
    }
}
