/*
 * Holds a choice from a fixed list of names as a 16-bit index into m_valueNames, and saves it to
 * binary and to XML. The current index lives in the base class's m_value. RandomNameIndices lists
 * other indices that playback may pick instead. WriteBinary packs those indices into a bitmask,
 * while Write and Read keep them as a list of Index elements. GetRandomValueIndex and
 * GetRandomValue use the patch-wide RandomPlay percentage and the shared random generator in
 * Globals to decide, on each call, whether to swap the current index for one of those
 * alternatives.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using GameSynth.DSP;
using GameSynth.Export;

namespace GameSynth.Data
{
    public sealed class EnumParameter : Parameter
    {
        public readonly string m_unit;
        public readonly string[] m_valueNames;
        /// <summary>
        /// Indices into m_valueNames that GetRandomValueIndex may pick besides the current value;
        /// null and empty both mean no alternatives, and Read always leaves a non-null array.
        /// </summary>
        public short[] RandomNameIndices;
        
        /// <summary>
        /// Initializes a new instance of the EnumParameter class.
        /// </summary>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="unit">The unit of the parameter.</param>
        /// <param name="default">The default value of the parameter.</param>
        /// <param name="description">The description of the parameter</param>
        public EnumParameter(string name, string description, string unit, Int16 def, string[] valueNames, Parameter.Flags flags = Parameter.Flags.None)
        {
            this.m_name = name;
            this.m_description = description;
            this.m_flags = flags;
            this.m_unit = unit;
            this.m_defValue = def;
            // Current and default start at the same value, which is an index into valueNames, not
            // a name.
            this.m_value = def;
            this.m_valueNames = valueNames;
        }

        public override void Random(ref Random random)
        {
            // Next's upper bound is exclusive, so with three names the result is 0, 1 or 2.
            m_value = (Int16)random.Next(m_valueNames.Length);
        }

        /// <summary>
        /// Write the complete status of the parameter to the stream in binary format.
        /// </summary>
        /// <param name="writer">The BinaryWriter to write the parameter to.</param>
        public override void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            // The index is written as its 16-bit pattern, so -1 would appear as 0xFFFF.
            writer.Write((UInt16)(Int16)m_value);
                        
            if (this.RandomNameIndices != null)
            {
                // After the value come a UInt16 count of alternatives and then a UInt32 with one
                // bit per index.
                writer.Write((UInt16)this.RandomNameIndices.Length);                

                UInt32 bitmask = 0;
                foreach (UInt16 nameIndex in RandomNameIndices)
                {
                    // Each index adds its own bit; for indices {0, 2} the mask is 1 + 4 = 5.
                    bitmask += (UInt32)(1 << nameIndex);
                }
                writer.Write(bitmask);
            }
            else
            {
                // With no alternatives the same layout is kept, with a zero count and a zero mask,
                // so the record size does not change.
                writer.Write((UInt16)0);
                writer.Write((UInt32)0);
            }
            writer.AlignToWord(context.Alignment);
        }

        /// <summary>
        /// Write the complete status of the parameter to the stream in XML format.
        /// </summary>
        /// <param name="stream">The stream to write the XML to.</param>
        public override void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("EnumParameter");
            {
                // Basic stuff
                writer.WriteAttributeString("Name", Name);

                WriteAutomationCurveName();
                                
                XmlUtils.WriteElement("Value", Value.ToString());

                writer.WriteStartElement("RandomNameIndices");
                {
                    if (RandomNameIndices != null)
                    {
                        foreach (Int16 val in RandomNameIndices)
                        {
                            XmlUtils.WriteElement("Index", val.ToString(CultureInfo.InvariantCulture));
                        }
                    }
                }
                writer.WriteEndElement();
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

            Value = Int16.Parse(XmlUtils.GetParameter(node, "Value", "value"));


            List<Int16> indices = new List<Int16>();
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == "RandomNameIndices")
                {
                    foreach (XmlNode ch in child.ChildNodes)
			        {
                        // Only the first attribute of each Index element is read, whatever its
                        // name.
                        indices.Add(Convert.ToInt16(ch.Attributes[0].Value, CultureInfo.InvariantCulture));
            	    }
                }
            }
            // An empty array, not null, results when the RandomNameIndices element is absent or
            // has no children.
            RandomNameIndices = indices.ToArray();
        }

        public override object[] GetConstructorParameterArray()
        {
            List<object> parameterList = new List<object>();
            parameterList.Add(m_name);
            parameterList.Add(m_description);
            parameterList.Add(m_unit);
            parameterList.Add(m_defValue);
            // Entries follow the constructor's parameter order: name, description, unit, default,
            // value names, flags; changing the order on either side breaks the match.
            parameterList.Add(m_valueNames);
            parameterList.Add(m_flags);
            object[] parameterArray = parameterList.ToArray();
            return parameterArray;
        }

        public override void SetDataFromParameter(Parameter parameter)
        {
            SetGeneralParameterDataFromParameter(parameter);

            var enumParameter = parameter as EnumParameter;
            if (enumParameter != null)
            {
                // If the source has no alternatives, this parameter keeps its own; the clone keeps
                // the two parameters from sharing one array.
                if (enumParameter.RandomNameIndices != null)
                {
                    RandomNameIndices = (short[])enumParameter.RandomNameIndices.Clone();
                }
            }
        }

        public string GetRandomValue()
        {
            // Looks up m_valueNames with whatever GetRandomValueIndex returns, so that index must
            // lie within the array.
            return m_valueNames[GetRandomValueIndex()];   
        }

        public short GetRandomValueIndex()
        {            
            if (RandomNameIndices != null && RandomNameIndices.Length > 0)
            {                
                // The current value joins the candidates and duplicates are removed, so each
                // distinct index has equal odds.
                List<short> indices = new List<short>(RandomNameIndices);

                indices.Add(Convert.ToInt16(m_value));
                indices = indices.Distinct().ToList();

                // RandomPlay is a percentage: 25 gives 0.25, so about one call in four picks a
                // candidate; for example, with candidates {1, 3} and value 3, the result is 1 or 3
                // with 50% each.
                float currentValueRatio = ((float)Globals.Patch.RandomPlay / 100.0f);
           
                if (Globals.Random.NextDouble() <= currentValueRatio) 
                {
                    return indices[Globals.Random.Next(0, indices.Count)];                
                }
            }            
            // Reached when there are no alternatives or when the draw is above the ratio.
            return Convert.ToInt16(m_value);
        }
    }
}
