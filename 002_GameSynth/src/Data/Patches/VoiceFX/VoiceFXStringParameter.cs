/*
 * Holds a string-valued voice effect parameter whose StringType decides how it is randomized and
 * loaded. Random replaces the value only for wave-file paths, by picking a file under the audio
 * assets folder; Read loads the stored text and turns every type except GenericString into a full
 * data-file path. WriteBinary writes nothing here, while the effect instance writes only the
 * StringType as an integer for this parameter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using GameSynth.Export;
using System.IO;

namespace GameSynth.Data.Patches.VoiceFX
{
    //StringParameter
    //VoiceFXStringParameter
    public class VoiceFXStringParameter : VoiceFXParameter
    {
        private readonly StringType m_stringType;
        public StringType StringType
        {
            get
            {
                return m_stringType;
            }
        }

        public VoiceFXStringParameter(string name, string description, string def, StringType stringType,
                             Parameter.Flags flags)
        {
            m_name = name;
            m_description = description;
            m_flags = flags;
            m_value = def;
            // The current and default values both start as the given default.
            m_defValue = def;
            m_stringType = stringType;
        }

        public override void Random(ref Random random)
        {
            // Any other string type keeps its current value when randomized.
            if (m_stringType == GameSynth.Data.StringType.WaveFileReadPath)
            {
                try
                {
                    // The search includes subfolders; if it throws, the catch below leaves the
                    // value unchanged.
                    var files = Directory.GetFiles(Globals.Settings.AudioAssetsPath, "*.wav", SearchOption.AllDirectories);

                    if (files != null && files.Length > 0)
                    {
                        // Next(n) returns 0 to n-1, so with three files the index is 0, 1 or 2.
                        m_value = files[random.Next(files.Length)];
                    }
                }
                catch
                {
                    //can probably ignore exceptions here
                }
            }
        }

        //===================================================================//
        /// <summary>
        ///      Write binary implementation.
        /// </summary>
        /// <param name="writer">
        ///     The reference to the binary writer.
        /// </param>
        /// <param name="context">
        ///     The write context.
        /// </param>
        //===================================================================//
        public override void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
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
            // Only generic strings keep the stored text as is; path types are expanded after the
            // value is read.
            if (m_stringType != GameSynth.Data.StringType.GenericString)
            {
                Value = GUIUtils.GetDataFileFullPath(Value.ToString());
            }
        }

        public override object[] GetConstructorParameterArray()
        {
            // The order matches the constructor's arguments (name, description, default, string
            // type, flags), so the array can be passed back to it.
            return (new List<object>()
                        {
                           Name, 
                           Description, 
                           DefaultValue,
                           StringType,
                           ParamFlags,                        
                        }).ToArray();
        }

        public override void SetDataFromParameter(Parameter parameter)
        {
            SetGeneralParameterDataFromParameter(parameter);
        }

    }
}
