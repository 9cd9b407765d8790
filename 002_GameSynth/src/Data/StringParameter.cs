/*
 * Holds a string value whose StringType decides how it is handled. For the wave-file read path
 * type, Random picks one .wav file from anywhere under the audio assets folder. The binary form
 * passes the string to Patch.AddAsset. The XML form stores the raw string, and on reading it is
 * expanded to a full data-file path unless the type is window title or keypad.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameSynth.Export;
using System.Xml;

namespace GameSynth.Data
{
    public sealed class StringParameter : Parameter
    {
        public readonly StringType m_stringType;

        public StringParameter(string name, string description, string def, StringType stringType, Flags flags)
		{
			m_name = name;
			m_description = description;
			m_flags = flags;
            m_value = def;
            m_defValue = def;
            m_stringType = stringType;
		}

        public override void Random(ref Random random)
        {
            // Other string types are left unchanged by randomizing.
            if (m_stringType == StringType.WaveFileReadPath)
            {
                try
                {
                    string[] allFiles = System.IO.Directory.GetFiles(Globals.Settings.AudioAssetsPath, "*.wav", System.IO.SearchOption.AllDirectories);
                    // The value changes only when a file is found. An empty folder, or a listing
                    // failure caught below, keeps the old string.
                    if ((allFiles != null) && (allFiles.Length != 0))
                    {
                        m_value = allFiles[random.Next(allFiles.Length)];
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Writes Value through Patch.AddAsset whatever the string type is, then pads to the
        /// context's alignment.
        /// </summary>
        public override void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
		{
            // write data file
            Patch.AddAsset((string)Value, ref writer, ref context);

            // padding
            writer.AlignToWord(context.Alignment);
		}

        public override void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("StringParameter");
            writer.WriteAttributeString("Name", Name);
            WriteAutomationCurveName();
            XmlUtils.WriteElement("Value", Value.ToString());
            writer.WriteEndElement();
        }

        public override void Read(XmlNode node)
        {
            ReadAutomationCurveName(node);
            Value = XmlUtils.GetParameter(node, "Value", "value");
            if (m_stringType != StringType.WindowTitle &&
                m_stringType != StringType.Keypad)
            {
                // Only path-like types are expanded; window titles and keypad strings are kept
                // exactly as stored.
                Value = GUIUtils.GetDataFileFullPath((string)Value);
            }
        }

        public override object[] GetConstructorParameterArray()
        {
            List<object> parameters = new List<object>();
            parameters.Add(m_name);
            parameters.Add(m_description);
            // Passes the default, not the current value; SetDataFromParameter carries the current
            // value over.
            parameters.Add(m_defValue);
            parameters.Add(m_stringType);
            parameters.Add(m_flags);
            return parameters.ToArray();
        }

        public override void SetDataFromParameter(Parameter parameter)
        {
            // Strings are immutable, so sharing the reference with the source can't let one
            // parameter change the other's text.
            SetGeneralParameterDataFromParameter(parameter);
        }
    }
}
