/*
 * Defines three Parameter subclasses that keep their state in base-class fields such as m_name,
 * m_description and m_value, and override the same set of operations: binary export through an
 * EndianBinaryWriter, XML save and load, randomisation, copying from another parameter, and
 * building a constructor-argument array. BooleanParameter stores a bool and exports it as a 32-bit
 * integer. ButtonActionParameter stores an Action and persists nothing. PatternParameter stores a
 * ushort array and exports it as a count followed by the rows, then pads to the context alignment.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GameSynth.Export;

namespace GameSynth.Data
{
    public sealed class BooleanParameter : Parameter
    {
        /// <summary>
        /// Value and default start equal; because bool is a value type, m_defValue keeps the
        /// initial setting when Value later changes.
        /// </summary>
        public BooleanParameter(string name, string description, bool def, Flags flags = Flags.None)
        {
            this.m_name = name;
            this.m_description = description;
            this.m_flags = flags;
            this.m_defValue = def;
            this.m_value = def;
        }

        public override void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            // Convert.ToInt32 turns true into 1 and false into 0, so each boolean takes four bytes
            // in the writer's byte order.
            writer.Write(Convert.ToInt32(this.Value));
        }

        public override void Write(ref System.Xml.XmlTextWriter writer)
        {
            writer.WriteStartElement("BooleanParameter");
            writer.WriteAttributeString("Name", Name);
            WriteAutomationCurveName();
            // bool.ToString gives "True" or "False", and bool.Parse in Read accepts either form
            // back.
            XmlUtils.WriteElement("Value", Value.ToString());
            writer.WriteEndElement();
        }

        public override void Read(System.Xml.XmlNode node)
        {
            ReadAutomationCurveName(node);
            // bool.Parse throws FormatException on any text other than true or false, and nothing
            // in this method catches it.
            this.Value = bool.Parse(XmlUtils.GetParameter(node, "Value", "value"));
        }

        public override object[] GetConstructorParameterArray()
        {
            // The array follows the constructor's parameter order (name, description, default,
            // flags), so the elements line up with that signature.
            return (new List<object>() { this.m_name, this.m_description, this.m_defValue, this.m_flags }).ToArray();
        }

        public override void SetDataFromParameter(Parameter parameter)
        {
            this.SetGeneralParameterDataFromParameter(parameter);
        }

        public override void Random(ref Random random)
        {
            // Next(2) returns 0 or 1 with equal odds, so this is a coin flip. It assigns m_value
            // directly rather than going through the Value setter.
            if (random.Next(2) == 0)
            {
                this.m_value = false;
            }
            else
            {
                this.m_value = true;
            }
        }
    }

    public class ButtonActionParameter : Parameter
    {
        /// <summary>
        /// The Action lives in the shared m_value field. The cast throws if m_value holds anything
        /// other than an Action; a null m_value yields null.
        /// </summary>
        public Action ButtonAction
        {
            get
            {
                return (Action)this.m_value;
            }

            set
            {
                this.m_value = value;
            }
        }

        /// <summary>
        /// Only name, description and value are assigned, so flags and default keep whatever the
        /// base class starts them with.
        /// </summary>
        public ButtonActionParameter(string name, string description, Action buttonAction)
        {
            this.m_name = name;
            this.m_description = description;
            this.m_value = buttonAction;
        }

        public override void Random(ref Random random)
        {
        }

        public override void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            // This parameter doesn't have data to write
        }

        public override void Write(ref System.Xml.XmlTextWriter writer)
        {
            // This parameter doesn't have data to write
        }

        public override void Read(System.Xml.XmlNode node)
        {
            // This parameter doesn't have data to read
        }

        public override object[] GetConstructorParameterArray()
        {
            return (new List<object>() { this.m_name, this.m_description, this.m_value }).ToArray();
        }

        public override void SetDataFromParameter(Parameter parameter)
        {
            // A parameter of any other type is ignored and leaves this one unchanged. On a match,
            // every base field is copied, including the Action delegate reference.
            ButtonActionParameter param = parameter as ButtonActionParameter;
            if (param != null)
            {
                this.m_name = param.m_name;
                this.m_description = param.m_description;
                this.m_defValue = param.m_defValue;
                this.m_flags = param.m_flags;
                this.m_automationCurve = param.AutomationCurve;
                this.m_value = param.m_value;
            }
        }
    }

    public sealed class PatternParameter : Parameter
    {
        public PatternParameter(string name, string description, ushort[] def, Flags flags = Flags.None)
        {
            this.m_name = name;
            this.m_description = description;
            this.m_flags = flags;
            this.m_defValue = def;
            this.m_value = def;
        }

        public override void Random(ref Random random)
        {
            // Fills a new array, so the default and any parameter sharing the old array keep their
            // rows.
            ushort[] values = new ushort[((ushort[])this.m_value).Length];
            for (ushort i = 0; i < values.Length; ++i)
            {
                // Next(65536) yields values from 0 to 65535, the full ushort range, so the cast
                // never truncates.
                values[i] = (ushort)random.Next(65536);
            }
            this.m_value = values;
        }

        public override void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            ushort[] values = (ushort[])this.m_value;
            // The layout is a 32-bit row count, then two bytes per row. For example, 3 rows take 4
            // + 6 = 10 bytes before AlignToWord pads.
            writer.Write((uint)values.Length);
            for (uint i = 0; i < values.Length; ++i)
            {
                writer.Write(values[i]);
            }

            writer.AlignToWord(context.Alignment);
        }

        public override void Write(ref System.Xml.XmlTextWriter writer)
        {
            writer.WriteStartElement("PatternParameter");
            writer.WriteAttributeString("Name", Name);
            WriteAutomationCurveName();
            ushort[] values = (ushort[])this.m_value;
            // The pattern is saved as a Rows count plus one-based elements Row1, Row2 and so on,
            // which are the same names Read looks up.
            XmlUtils.WriteElement("Rows", values.Length.ToString());
            for (ushort i = 0; i < values.Length; ++i)
            {
                XmlUtils.WriteElement("Row" + (i + 1), values[i].ToString());
            }

            writer.WriteEndElement();
        }

        public override void Read(System.Xml.XmlNode node)
        {
            ReadAutomationCurveName(node);
            // The count is parsed as a ushort, so a stored count above 65535 makes Parse throw.
            ushort length = ushort.Parse(XmlUtils.GetParameter(node, "Rows", "value"));
            ushort[] values = new ushort[length];
            for (uint i = 0; i < length; ++i) 
            {
                values[i] = ushort.Parse(XmlUtils.GetParameter(node, "Row" + (i + 1), "value"));
            }
            // A freshly built array goes through the Value setter, so the array held as the
            // default is not modified.
            this.Value = values;
        }

        public override object[] GetConstructorParameterArray()
        {
            return (new List<object>() { this.m_name, this.m_description, this.m_defValue, this.m_flags }).ToArray();
        }

        public override void SetDataFromParameter(Parameter parameter)
        {
            this.SetGeneralParameterDataFromParameter(parameter);
            // The rows are copied, so editing one parameter's pattern leaves the other's alone.
            this.m_value = ((ushort[])parameter.Value).Clone();
        }
    }
}
