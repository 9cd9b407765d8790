/*
 * Abstract base class for modulation sources. Subclasses implement an Initialize → Process
 * (repeated) → Terminate lifecycle and register their settings in a dictionary keyed by name. That
 * dictionary drives the XML save and load in Write and Read, and WriteBinaryData exports every
 * entry as untagged binary data whose layout depends on each parameter's type.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using GameSynth.Export;

namespace GameSynth.Data.Patches.VoiceFX
{
    public abstract class VoiceFXModulator
    {
        public abstract bool Initialize();
        /// <summary>
        /// Subclasses fill the whole buffer. playbackPosition runs from 0 to 1 over the source, and
        /// each buffer entry stands for a2kRate audio samples.
        /// </summary>
        public abstract void Process(float[] modulationBuffer, double playbackPosition/* in normalized form. 0 to 1 */, int a2kRate);
        public abstract bool Terminate();

        /// <summary>
        /// The name of this modulator
        /// </summary>
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        protected string m_name = string.Empty;
        /// <summary>
        /// The keys are written as the Name attribute of each &lt;Parameter&gt;, and Read looks
        /// them up again, so saved names must match registered keys.
        /// </summary>
        protected Dictionary<string, Parameter> m_parameters = new Dictionary<string, Parameter>();

        public Dictionary<string, Parameter> Parameters
        {
            get { return m_parameters; }
        }

        /// <summary>
        /// The modulator label comes from the name argument, not from Name. Each entry is wrapped
        /// as &lt;Parameter Name=key&gt;, and the parameter writes its own element inside it.
        /// </summary>
        public void Write(ref XmlTextWriter writer, string name)
        {
            writer.WriteStartElement("Modulator");

            writer.WriteAttributeString("Name", name);

            foreach (var parameter in m_parameters)
            {
                writer.WriteStartElement("Parameter");
                writer.WriteAttributeString("Name", parameter.Key);

                parameter.Value.Write(ref writer);

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// ".//Parameter" matches Parameter elements at any depth. Each element's first child must
        /// be the element the parameter itself wrote, and an unregistered name makes the dictionary
        /// lookup throw.
        /// </summary>
        public void Read(XmlNode node)
        {
            XmlNodeList parameters = node.SelectNodes(".//Parameter");

            foreach (XmlNode parameterNode in parameters)
            {
                string parameterName = parameterNode.Attributes["Name"].Value;
                m_parameters[parameterName].Read(parameterNode.ChildNodes[0]);
            }
        }
        
        /// <summary>
        /// No names, tags or counts are written, so a reader must walk the parameters in the same
        /// order as this dictionary's enumeration and know each one's type, including how many
        /// points each envelope has.
        /// </summary>
        public void WriteBinaryData(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            foreach (var item in m_parameters)
            {
                VoiceFXNumberParameter parameterAsNumberType = item.Value as VoiceFXNumberParameter;
                if (parameterAsNumberType != null)
                {
                    // An efficiency of 100 exports the full random range, followed by the
                    // modulation source as an int.
                    parameterAsNumberType.GetRandomRangeData(100).WriteBinary(ref writer, ref context);
                    writer.Write(Convert.ToInt32(parameterAsNumberType.ModulationSource));
                }

                VoiceFXEnvelopeParameter parameterAsEnvelope = item.Value as VoiceFXEnvelopeParameter;
                if (parameterAsEnvelope != null)
                {
                    foreach (System.Drawing.PointF point in parameterAsEnvelope.Envelope)
                    {
                        writer.Write(point.X);
                        writer.Write(point.Y);
                    }
                    // Each envelope's X/Y float pairs are padded to the context alignment.
                    writer.AlignToWord(context.Alignment);
                }

                VoiceFXStringParameter parameterAsString = item.Value as VoiceFXStringParameter;
                if (parameterAsString != null)
                {
                    writer.Write(Convert.ToInt32(parameterAsString.StringType));
                }

                EnumParameter parameterAsEnum = item.Value as EnumParameter;
                if (parameterAsEnum != null)
                {
                    RandomEnumData tempRandomEnum = new RandomEnumData((short)(parameterAsEnum.Value), parameterAsEnum.RandomNameIndices);
                    tempRandomEnum.WriteBinary(ref writer, ref context);
                }

                BooleanParameter parameterAsBoolean = item.Value as BooleanParameter;
                if (parameterAsBoolean != null)
                {
                    writer.Write((bool)parameterAsBoolean.Value);
                }
            }
            // The whole block is padded once more so the next data starts aligned.
            writer.AlignToWord(context.Alignment);
        }
    }
}
