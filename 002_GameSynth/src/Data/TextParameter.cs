/*
 * Holds a text value typed by TextType. Randomizing and binary writing both do nothing, so the
 * text never enters the binary output. The XML form stores the value as a Value element, and on
 * reading every type except CSharpCode is expanded to a full data-file path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameSynth.Export;
using System.Xml;

namespace GameSynth.Data
{
    public sealed class TextParameter : Parameter
    {
        public readonly TextType m_textType;

        public TextParameter(string name, string description, string def, TextType textType, Flags flags)
		{
            m_name = name;
			m_description = description;
            m_flags = flags;
            m_value = def;
            m_defValue = def;
            m_textType = textType;
		}

        public override void Random(ref Random random)
        {
        }

        /// <summary>
        /// Writes nothing, not even alignment padding, so this parameter adds no bytes to the
        /// binary output.
        /// </summary>
        public override void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
        }

        public override void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("TextParameter");
            writer.WriteAttributeString("Name", Name);
            WriteAutomationCurveName();
            XmlUtils.WriteElement("Value", Value.ToString());
            writer.WriteEndElement();
        }

        public override void Read(XmlNode node)
        {
            ReadAutomationCurveName(node);
            Value = XmlUtils.GetParameter(node, "Value", "value");
            // CSharpCode text is kept as read, and other types go through path expansion.
            if (m_textType != TextType.CSharpCode)
            {
                Value = GUIUtils.GetDataFileFullPath((string)Value);
            }
        }

        public override object[] GetConstructorParameterArray()
        {
            List<object> parameters = new List<object>();
            parameters.Add(m_name);
            parameters.Add(m_description);
            // The copy starts from the default text; SetDataFromParameter then sets the current
            // value.
            parameters.Add(m_defValue);
            parameters.Add(m_textType);
            parameters.Add(m_flags);
            return parameters.ToArray();
        }

        public override void SetDataFromParameter(Parameter parameter)
        {
            // The text is shared by reference, which is enough because strings are immutable.
            SetGeneralParameterDataFromParameter(parameter);
        }
    }
}
