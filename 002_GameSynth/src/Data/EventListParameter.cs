using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using GameSynth;
using GameSynth.Export;
using static GameSynth.Data.Patches.Modular.Sequencer;

namespace GameSynth.Data
{
    public sealed class EventListParameter : Parameter
    {
        /// <summary>
        /// Gets or sets the value of the parameter.
        /// </summary>
        public List<SequencerEvent> EventList
        {
            get { return (List<SequencerEvent>)m_value; }
            set 
            { 
                // The setter copies every event into a new list, so later changes to the source
                // list do not reach this parameter.
                List<SequencerEvent> events = new List<SequencerEvent>();
                foreach (SequencerEvent eventItem in value)
                {
                    events.Add(new SequencerEvent(eventItem.Time, eventItem.Value1, eventItem.Value2, eventItem.Value3));
                }
                m_value = events; 
            } 
        }

        /// <summary>
        /// Gets or sets the amplitude sensitivity for the audio analysis.
        /// </summary>
        public float Sensitivity { get; set; }

        /// <summary>
        /// Gets or sets the noise floor which will be ignored of the audio analysis.
        /// </summary>
        public float NoiseFloor { get; set; }

        /// <summary>
        /// Gets or sets the minimum interval between two events in milliseconds.
        /// </summary>
        public float MinimumInterval { get; set; }

        /// <summary>
        /// Gets or sets the file path of the original sample audio.
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// Initializes a new instance of the EventListParameter class.
        /// </summary>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="default">The default value of the parameter.</param>
        /// <param name="description">The description of the parameter</param>
        public EventListParameter(string name, string description, List<SequencerEvent> events, Parameter.Flags flags)
        {
            this.m_name = name;
            this.m_description = description;
            this.m_flags = flags;
            this.m_value = events;
            // Value and default start as the same list instance; Read clears and refills that
            // list, so the default changes with it.
            this.m_defValue = events;
            this.Sensitivity = 0.9f;
            this.NoiseFloor = 0.05f;
            this.MinimumInterval = 50;
            this.FilePath = "";
        }

        public override void Random(ref Random random)
        {
            // Always between 1 and 10 events.
            int eventCount = random.Next(10) + 1;
            List<SequencerEvent> events = new List<SequencerEvent>();
            UInt32 currentTime = 0;
            for (UInt16 i = 0; i < eventCount; i++)
            {
                // Each step adds up to one millisecond's worth of samples, so times are
                // non-decreasing; with a 48000 Hz rate a step is at most 48.
                currentTime += (UInt32)((float)random.NextDouble() * Globals.Settings.SampleRate / 1000.0f);
                float value1 = (float)random.NextDouble();
                float value2 = (float)random.NextDouble();
                float value3 = (float)random.NextDouble();

                // NOTE:
                // It is very important to keep the same order of events between two equal seeds!
                // -> always generate a random number for every parameter instead of calling NextInt32(min, max)!

                SequencerEvent eventData = new SequencerEvent(currentTime, value1, value2, value3);
                events.Add(eventData);
            }
            m_value = events;
        }

        /// <summary>
        /// Write the complete status of the parameter to the stream in binary format.
        /// </summary>
        /// <param name="writer">The BinaryWriter to write the parameter to.</param>
        public override void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            // Binary layout per event: UInt32 time then three floats, 16 bytes each, after a
            // UInt32 count.
            writer.Write((UInt32)EventList.Count);
            foreach (SequencerEvent eventData in EventList)
            {
                writer.Write(eventData.Time);
                writer.Write((float)eventData.Value1);
                writer.Write((float)eventData.Value2);
                writer.Write((float)eventData.Value3);
            }
            writer.AlignToWord(context.Alignment);
        }

        /// <summary>
        /// Write the complete status of the parameter to the stream in XML format.
        /// </summary>
        /// <param name="stream">The stream to write the XML to.</param>
        public override void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("EventListParameter");
            {
                writer.WriteAttributeString("Name", Name);
                foreach (SequencerEvent eventData in EventList)
                {
                    WriteEvent(ref writer, eventData);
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
            // Clears the existing list in place rather than replacing it, which also affects any
            // list shared with the default or with a copied parameter.
            EventList.Clear();
            foreach (XmlNode eventNode in node.ChildNodes)
            {
                ReadEvent(eventNode);
            }
        }

        public override object[] GetConstructorParameterArray()
        {
            List<object> parameterList = new List<object>();
            parameterList.Add(m_name);
            parameterList.Add(m_description);
            parameterList.Add(EventList);
            parameterList.Add(m_flags);
            object[] parameterArray = parameterList.ToArray();
            return parameterArray;
        }

        public override void SetDataFromParameter(Parameter parameter)
        {
            var numberParameter = parameter as EventListParameter;
            if (numberParameter != null)
            {
                m_name = numberParameter.m_name;
                m_description = numberParameter.m_description;
                m_defValue = numberParameter.m_defValue;
                m_flags = numberParameter.m_flags;
                EventList = numberParameter.EventList;
            }
        }
        
        #region Private Helpers

        private void WriteEvent(ref XmlTextWriter writer, SequencerEvent eventData)
        {
            writer.WriteStartElement("Event");
            {
                // Written through XmlUtils, not the passed writer; ReadEvent expects each field as
                // a child element with a value attribute.
                XmlUtils.WriteElement("Time", eventData.Time.ToString(CultureInfo.InvariantCulture));
                XmlUtils.WriteElement("Value1", eventData.Value1.ToString(CultureInfo.InvariantCulture));
                XmlUtils.WriteElement("Value2", eventData.Value2.ToString(CultureInfo.InvariantCulture));
                XmlUtils.WriteElement("Value3", eventData.Value3.ToString(CultureInfo.InvariantCulture));
            }
            writer.WriteEndElement();
        }

        private void ReadEvent(XmlNode node)
        {
            // Time must parse as an unsigned integer; a negative or fractional text makes the load
            // throw.
            uint time = uint.Parse(XmlUtils.GetParameter(node, "Time", "value"), CultureInfo.InvariantCulture);
            float value1 = float.Parse(XmlUtils.GetParameter(node, "Value1", "value"), CultureInfo.InvariantCulture);
            float value2 = float.Parse(XmlUtils.GetParameter(node, "Value2", "value"), CultureInfo.InvariantCulture);
            float value3 = float.Parse(XmlUtils.GetParameter(node, "Value3", "value"), CultureInfo.InvariantCulture);

            EventList.Add(new SequencerEvent(time, value1, value2, value3));
        }

        #endregion
    }
}
