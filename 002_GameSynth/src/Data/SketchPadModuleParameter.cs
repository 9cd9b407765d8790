/*
 * Holds a pen drawing as its value, kept as a Microsoft.Ink Ink object, together with a list of
 * stroke packets. Each packet has a normalized position, a pressure and a time.
 * TerminateStrokeEditing rebuilds the packet list from the Ink when it holds exactly one stroke,
 * mapping each raw tablet packet through SketchPadUtils. The binary form carries only these
 * packets, while XML stores both the Ink, serialized as base64 text, and the packets. Copying
 * clones the Ink, and the finalizer disposes the value and default Ink objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using GameSynth.Export;
using Microsoft.Ink;
using System.Xml;
using System.Globalization;

namespace GameSynth.Data
{
    public sealed class SketchPadModuleParameter : Parameter
    {
        /// <summary>
        /// Replaced with a new list by editing, reading and copying, rather than changed in place.
        /// </summary>
        private List<StrokePacket> m_listPacketData;

        public Ink Ink { get { return (Ink)m_value; } }
        /// <summary>
        /// Each access builds a new array, so callers get a snapshot of the packets.
        /// </summary>
        public StrokePacket[] Stroke { get { return m_listPacketData.ToArray(); } }


        public struct StrokePacket
        {
            public PointF NormalizedPosition;
            public float Pressure;
            public int Time;
        }

        public SketchPadModuleParameter(string name, string description, Ink ink, List<StrokePacket> stroke)
        {
			m_name = name;
			m_description = description;
            m_flags = Flags.None;
            // ink must not be null, because Clone is called on it. The default is a clone, while
            // the value is the given object itself.
            m_defValue = ink.Clone();

            m_value = ink;
            m_listPacketData = stroke;
            // A null stroke list becomes an empty one, so later code can rely on m_listPacketData
            // being set.
            if (stroke == null)
            {
                m_listPacketData = new List<StrokePacket>();
            }            
        }

        ~SketchPadModuleParameter()
        {            
            // Disposes the default Ink and then the current Ink when the parameter is collected.
            Ink i1 = m_defValue as Ink;
            if (i1 != null)
            {
                i1.Dispose();
                i1 = null;
            }
            
            Ink i2 = m_value as Ink;
            if (i2 != null)
            {
                i2.Dispose();
                i2 = null;
            }
        }

        public override void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            // Write number of strokes (not the actual sizeof, just the amount of objects)
            writer.Write((uint)Stroke.Length);

            // Write data
            foreach (var packet in Stroke)
            {
                // Per packet: X, Y, pressure, then time, in that order.
                writer.Write(packet.NormalizedPosition.X);
                writer.Write(packet.NormalizedPosition.Y);
                writer.Write(packet.Pressure);
                writer.Write(packet.Time);
            }

            // Padding
            writer.AlignToWord(context.Alignment);
        }

        public override void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("SketchPadModuleParameter");
            writer.WriteAttributeString("Name", Name);
            WriteAutomationCurveName();
            WriteInkData();
            WriteStroke(writer);
            writer.WriteEndElement();
        }

        public override void Read(XmlNode node)
        {
            ReadAutomationCurveName(node);
            // The Value text is turned back into bytes and loaded into the existing Ink object.
            Ink.Load(Encoding.UTF8.GetBytes(XmlUtils.GetParameter(node, "Value", "value")));

            foreach (XmlNode child in node.ChildNodes)
            {
                // Only the first Stroke child is read. Without one, the packet list keeps its
                // earlier content.
                if (child.Name == "Stroke")
                {
                    ReadStroke(child);
                    break;
                }
            }
        }

        public override object[] GetConstructorParameterArray()
        {
            List<object> parameters = new List<object>();
            parameters.Add(m_name);
            parameters.Add(m_description);
            Ink ink = this.m_value as Ink;
            if (ink != null)
            {
                parameters.Add(ink.Clone());
            }
            else
            {
                // A parameter without Ink still yields a usable constructor argument, because the
                // constructor clones it.
                parameters.Add(new Ink());
            }
            if (m_listPacketData != null)
            {
                // ToList copies the list, and StrokePacket is a struct, so the copy's packets are
                // independent.
                parameters.Add(m_listPacketData.ToList());
            }
            else
            {
                // The constructor turns a null list into an empty one.
                parameters.Add(null);
            }
            return parameters.ToArray();
        }

        public override void SetDataFromParameter(Parameter parameter)
        {
            SketchPadModuleParameter param = parameter as SketchPadModuleParameter;
            if (param != null)
            {
                m_name = parameter.Name;
                m_description = parameter.Description;
                m_flags = parameter.ParamFlags;
                m_automationCurve = parameter.AutomationCurve;
                Ink paramValue = parameter.Value as Ink;
                // If the source holds no Ink, this parameter keeps its own value and default.
                if (paramValue != null)
                {
                    m_value = paramValue.Clone();
                    m_defValue = paramValue.Clone();
                }
                // Every assignment to the source's list in this class is non-null, so this copy
                // gets a list.
                m_listPacketData = new List<StrokePacket>(param.m_listPacketData);
            }
        }

        public override void Random(ref Random random)
        {
        }

        /// <summary>
        /// Clears the packets first, so with zero strokes or with several the list ends up empty. A
        /// stroke that records NormalPressure is mapped as pen input with its measured pressure.
        /// Any other stroke is mapped as mouse input with a fixed pressure of 1.
        /// </summary>
        public void TerminateStrokeEditing(PointF dpi, Size sketchAreaSize, Range pressureRange)
        {
            m_listPacketData = new List<StrokePacket>();
            if (Ink.Strokes.Count == 1)
            {
                Stroke stroke = Ink.Strokes[0];
                bool hasPressure = stroke.PacketDescription.Contains(PacketProperty.NormalPressure);
                TabletDeviceKind dev = hasPressure ? TabletDeviceKind.Pen : TabletDeviceKind.Mouse;
                for (int i = 0; i < stroke.PacketCount; i++)
                {
                    float x, y, pressure;
                    uint time;
                    SketchPadUtils.MapTabletValues(dpi, sketchAreaSize, dev,
                                                   pressureRange.Minimum, pressureRange.Maximum,
                                                   stroke.GetPacketData(i), out x, out y, out pressure, out time);
                    // time arrives as a uint; Math.Min against int.MaxValue stops the int cast
                    // from wrapping, so 3,000,000,000 becomes 2,147,483,647.
                    m_listPacketData.Add(new StrokePacket()
                    {
                        NormalizedPosition = new PointF(x, y),
                        Pressure = hasPressure ? pressure : 1.0f,
                        Time = (int)Math.Min(time, int.MaxValue)
                    });
                }
            }
        }

        private void WriteInkData()
        {
            byte[] buffer = Ink.Save(PersistenceFormat.Base64InkSerializedFormat);
            string data = Encoding.UTF8.GetString(buffer);
            // The final character of the serialized text is dropped before it is stored as the
            // Value element.
            XmlUtils.WriteElement("Value", data.Remove(data.Length - 1));
        }

        private void WriteStroke(XmlTextWriter writer)
        {
            writer.WriteStartElement("Stroke");
            foreach (StrokePacket packet in m_listPacketData)
            {
                writer.WriteStartElement("Packet");
                // Invariant culture matches ReadStroke's parsing on any locale.
                writer.WriteAttributeString("X", packet.NormalizedPosition.X.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Y", packet.NormalizedPosition.Y.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Pressure", packet.Pressure.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Time", packet.Time.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        private void ReadStroke(XmlNode node)
        {
            m_listPacketData = new List<StrokePacket>();
            foreach (XmlNode child in node.ChildNodes)
            {
                StrokePacket packet = new StrokePacket();
                // Every child of Stroke is taken as a packet and needs X, Y, Pressure and Time
                // attributes; a missing one throws.
                packet.NormalizedPosition.X = Convert.ToSingle(child.Attributes["X"].Value, CultureInfo.InvariantCulture);
                packet.NormalizedPosition.Y = Convert.ToSingle(child.Attributes["Y"].Value, CultureInfo.InvariantCulture);
                packet.Pressure = Convert.ToSingle(child.Attributes["Pressure"].Value, CultureInfo.InvariantCulture);
                packet.Time = Convert.ToInt32(child.Attributes["Time"].Value, CultureInfo.InvariantCulture);
                m_listPacketData.Add(packet);
            }
        }
    }
}
