using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using GameSynth.DSP;
using GameSynth.Export;

namespace GameSynth.Data
{
    /// <summary>
    /// Resonant modes, each with frequency, damping, amplitude and its own envelope.
    /// </summary>
    public sealed class ModesParameter : Parameter
    {
        public enum DataSource
        {
            Creation,
            Analysis
        }

        private DataSource m_source;

        /// <summary>
        /// Gets or sets where the setting of modes come from.
        /// </summary>
        public DataSource Source
        {
            get { return this.m_source; }
            set { this.m_source = value; }
        }

        /// <summary>
        /// Gets or sets the path of the source file which was used for the analysis.
        /// </summary>
        public string SourcePath
        {
            get { return this.m_sourcePath; }
            set { this.m_sourcePath = value; }
        }

        /// <summary>
        /// Gets or sets the modes of the parameter.
        /// </summary>
        public List<Mode> Modes
        {
            get { return (List<Mode>)m_value; }
            set { m_value = value; }
        }

        private string m_sourcePath = "";

        /// <summary>
        /// Initializes a new instance of the ModesParameter class.
        /// </summary>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="description">The description of the parameter</param>
        public ModesParameter(string name, string description, List<Mode> modes, Parameter.Flags flags)
        {
            this.m_name = name;
            this.m_description = description;
            this.m_flags = flags;
            this.m_value = modes;
            this.m_defValue = modes;

            this.m_source = DataSource.Creation;
            this.m_sourcePath = "";
        }

        public override void Random(ref Random random)
        {            
            // Always between 2 and 31 modes, each field drawn in [0, 1).
            int modeCount = random.Next(30) + 2;
            List<Mode> modes = new List<Mode>();
            for (int modeIndex = 0; modeIndex < modeCount; modeIndex++)
            {
                float frequency = (float)random.NextDouble();
                float damping = (float)random.NextDouble();
                float amplitude = (float)random.NextDouble();
                Mode mode = new Mode(frequency, damping, amplitude);
                modes.Add(mode);
            }
            m_value = modes;
        }

        /// <summary>
        /// Write the complete status of the parameter to the stream in binary format.
        /// </summary>
        /// <param name="writer">The BinaryWriter to write the parameter to.</param>
        public override void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {            
            writer.Write((UInt32)this.Modes.Count);
            foreach (Mode mode in Modes)
            {
                // Per-mode binary order is amplitude, frequency, damping, then a UInt32 point
                // count and X, Y float pairs; this differs from the constructor's argument order.
                writer.Write((float)mode.Amplitude);
                writer.Write((float)mode.Frequency);
                writer.Write((float)mode.Damping);

                writer.Write((UInt32)mode.Envelope.Length);
                foreach (PointF point in mode.Envelope)
                {
                    writer.Write((float)point.X);
                    writer.Write((float)point.Y);
                }
            }
            writer.AlignToWord(context.Alignment);
        }

        /// <summary>
        /// Write the complete status of the parameter to the stream in XML format.
        /// </summary>
        /// <param name="stream">The stream to write the XML to.</param>
        public override void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("ModesParameter");
            {
                writer.WriteAttributeString("Name", Name);

                WriteAutomationCurveName();

                XmlUtils.WriteElement("Source", Source.ToString());
                XmlUtils.WriteElement("SourcePath", SourcePath);

                writer.WriteStartElement("Modes");
                {
                    foreach (Mode mode in this.Modes)
                    {
                        mode.Write(ref writer);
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

            this.Source = (DataSource)Enum.Parse(typeof(DataSource), XmlUtils.GetParameter(node, "Source", "value"));
            this.SourcePath = XmlUtils.GetParameter(node, "SourcePath", "value");
            
            // Clears the current list in place, so a default sharing this instance is emptied too.
            Modes.Clear();
            // Iterate over all child elements of <Modes>
            foreach (XmlNode childNode in node.SelectSingleNode("Modes").ChildNodes)
            {
                Mode newMode = new Mode(0, 0, 0);
                newMode.Read(childNode);
                Modes.Add(newMode);
            }
        }

        public override object[] GetConstructorParameterArray()
        {
            List<object> parameterList = new List<object>();
            parameterList.Add(m_name);
            parameterList.Add(m_description);
            // Passes a new empty list instead of the current modes, so an instance built from
            // these arguments starts with no modes.
            parameterList.Add(new List<Mode>());
            parameterList.Add(m_flags);
            object[] parameterArray = parameterList.ToArray();
            return parameterArray;
        }

        public override void SetDataFromParameter(Parameter parameter)
        {
            var modesParameter = parameter as ModesParameter;
            if (modesParameter != null)
            {
                this.m_name = modesParameter.m_name;
                this.m_description = modesParameter.m_description;
                this.m_defValue = modesParameter.m_defValue;
                this.m_flags = modesParameter.m_flags;
                this.m_automationCurve = modesParameter.m_automationCurve;
                this.m_source = modesParameter.m_source;
                this.m_sourcePath = modesParameter.m_sourcePath;

                // Each mode and its envelope are copied, so editing one parameter's modes leaves
                // the other's unchanged.
                this.Modes = modesParameter.Modes.Select(mode => new Mode(mode.Frequency, mode.Damping, mode.Amplitude)
                    { Envelope = mode.Envelope == null ? null : (PointF[])mode.Envelope.Clone() }).ToList();
            }
        }

        public List<Mode> GetRandomValue()
        {
            List<Mode> modes = new List<Mode>();
            // RandomPlay is a percentage; 50 gives a range of 0.5, so each field moves by up to
            // ±25% of its own value.
            float randomRange = (float)Globals.Patch.RandomPlay / 100;
            foreach (Mode mode in Modes)
            {
                float amplitude = (float)mode.Amplitude + randomRange * (float)(mode.Amplitude * (Globals.Random.NextDouble() - .5));
                // Clamped to [0, 1] after the offset; a field of zero stays zero because the
                // offset scales with it.
                amplitude = MathUtils.Clamp(amplitude, 0, 1);
                float damping = (float)mode.Damping + randomRange * (float)(mode.Damping * (Globals.Random.NextDouble() - .5));
                damping = MathUtils.Clamp(damping, 0, 1);
                float frequency = (float)mode.Frequency + randomRange * (float)(mode.Frequency * (Globals.Random.NextDouble() - .5));
                frequency = MathUtils.Clamp(frequency, 0, 1);
                modes.Add(new Mode(frequency, damping, amplitude));
            }
            return modes;
        }
    }
}
