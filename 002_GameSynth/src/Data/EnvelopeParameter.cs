using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using GameSynth.Export;

namespace GameSynth.Data
{
    /// <summary>
    /// Envelope parameter holding a list of breakpoints; Time (X) and Level (Y) are stored per
    /// point in XML and as float pairs in the binary export.
    /// </summary>
    public class EnvelopeParameter : Parameter
    {
        private EnvelopeType m_type;

        /// <summary>
        /// Gets or sets the value of the envelope parameter.
        /// </summary>
        public List<PointF> Envelope
        {
            get { return (List<PointF>)m_value; }
            set { m_value = value; }
        }

        /// <summary>
        /// Gets or sets the type of this envelope parameter.
        /// </summary>
        public EnvelopeType Type
        {
            get { return this.m_type; }
            set { this.m_type = value; }
        }

        /// <summary>
        /// Initializes a new instance of the EnvelopeParameter class.
        /// </summary>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="type">The type of the parameter.</param>
        /// <param name="description">The description of the parameter</param>
        public EnvelopeParameter(string name, string description, EnvelopeType type, Parameter.Flags flags = Parameter.Flags.None)
        {
            this.m_name = name;
            this.m_description = description;
            this.m_type = type;
            this.m_flags = flags;

            // Generate default value of envelope
            PointF[] points;
            if (type == EnvelopeType.FreeDrawing)
            {
                points = new PointF[30];
                for (int t = 0; t < points.Length; t++)
                {
                    float value = (float)t / (points.Length - 1);
                    // Maps the linear position through an exponential so tn falls from 1 at value
                    // 0 to e^-5 (about 0.0067) at value 1, crowding the curve's change toward the
                    // end.
                    float tn = (float)(Math.Exp(5 * (1 - value)) / Math.Exp(5));
                    // Raised cosine of tn: tn = 1 gives 0, tn = 0.5 gives 1, so the default
                    // free-drawing curve is a smooth hump shaped by the exponential warp.
                    float fn = 0.5f + (float)Math.Cos(Math.PI + 2 * Math.PI * tn) * 0.5f;
                    points[t] = new PointF(value, fn);
                }
            }
            else
            {
                // ADSR default: attack to full level at 0.2, decay to 0.5 by 0.4, sustain until
                // 0.7, release to zero at 1.0.
                points = new PointF[5];
                points[0] = new PointF(0, 0);
                points[1] = new PointF(0.2f, 1);
                points[2] = new PointF(0.4f, 0.5f);
                points[3] = new PointF(0.7f, 0.5f);
                points[4] = new PointF(1.0f, 0);
            }
            // Two separate ToList calls, so editing the current value never changes the stored
            // default list.
            this.m_value = points.ToList();
            this.m_defValue = points.ToList();
        }

        public override void Random(ref Random random)
        {
            m_value = EnvelopeUtils.GenerateRandomEnvelope(ref random);
        }


        /// <summary>
        /// Write the complete status of the parameter to the stream in binary format.
        /// </summary>
        /// <param name="writer">The BinaryWriter to write the parameter to.</param>
        public override void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            // Write number of data entries that follow
            writer.Write((UInt32)Envelope.Count);

            // Binary layout is a UInt32 count followed by X, Y float pairs in list order; the
            // reader must consume exactly count * 8 bytes before alignment padding.
            foreach (PointF point in Envelope)
            {
                // Write x and y coordinate of envelope breaking point
                writer.Write((float)point.X);
                writer.Write((float)point.Y);
            }
            // Pads to the context alignment so the next parameter starts on a boundary the
            // playback engine expects.
            writer.AlignToWord(context.Alignment);
        }

        /// <summary>
        /// Write the complete status of the parameter to the stream in XML format.
        /// </summary>
        /// <param name="stream">The stream to write the XML to.</param>
        public override void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("EnvelopeParameter");
            {
                writer.WriteAttributeString("Name", Name);
                writer.WriteAttributeString("Type", Type.ToString());

                foreach (PointF point in Envelope)
                {
                    writer.WriteStartElement("Data");
                    {
                        // Write x and y coordinate of envelope breaking point
                        writer.WriteAttributeString("Time", ((float)point.X).ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("Level", ((float)point.Y).ToString(CultureInfo.InvariantCulture));
                    }
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Read the complete status of the parameter from a stream in XML format.
        /// </summary>
        /// <param name="stream">The stream to read the XML from.</param>
        public override void Read(XmlNode node)
        {
            List<PointF> envelopeValues = new List<PointF>();

            // Every child node is treated as a Data element; a child lacking Time or Level makes
            // the attribute lookup fail.
            foreach (XmlNode dataNode in node.ChildNodes)
            {
                float time = float.Parse(dataNode.Attributes["Time"].Value, CultureInfo.InvariantCulture);
                float level = float.Parse(dataNode.Attributes["Level"].Value, CultureInfo.InvariantCulture);
                envelopeValues.Add(new PointF(time, level));
            }
            // Replaces the list wholesale, so an element with no children yields an empty envelope
            // and a zero count on export.
            Envelope = envelopeValues;
        }

        public override object[] GetConstructorParameterArray()
        {
            List<object> parameterList = new List<object>();
            parameterList.Add(m_name);
            parameterList.Add(m_description);
            parameterList.Add(m_type);
            parameterList.Add(m_flags);
            object[] parameterArray = parameterList.ToArray();
            return parameterArray;
        }

        public override void SetDataFromParameter(Parameter parameter)
        {
            var numberParameter = parameter as EnvelopeParameter;
            if (numberParameter != null)
            {
                m_name = numberParameter.m_name;
                m_description = numberParameter.m_description;
                m_type = numberParameter.m_type;
                m_defValue = numberParameter.m_defValue;
                m_flags = numberParameter.m_flags;
                // Assigns the same list instance, so both parameters share one envelope until one
                // of them is given a new list.
                this.Envelope = numberParameter.Envelope;
            }
        }

        public enum EnvelopeType
        {
            FreeDrawing,
            ADSR,
        }
    }
}
