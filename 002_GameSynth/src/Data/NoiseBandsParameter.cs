/*
 * Holds a list of noise bands as its value, each band with an amplitude, a frequency and a
 * bandwidth, together with a source kind, a source path and a curve. The binary form is the band
 * count followed by three values per band, then padding. The XML form stores the source, the path,
 * each band and the curve. Copying starts from GetConstructorParameterArray, which supplies an
 * empty band list. SetDataFromParameter then fills in the bands and curve points as new objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using GameSynth.DSP;
using GameSynth.Export;
using System.Xml;

namespace GameSynth.Data
{
    public sealed class NoiseBandsParameter : Parameter
    {
        /// <summary>
        /// Stored in XML by member name and parsed back with Enum.Parse, so renaming a member
        /// breaks files that used it.
        /// </summary>
        public enum DataSource
        {
            Creation,
            Analysis
        };

        private DataSource m_source = DataSource.Creation;
        private Curve m_curve;
        private string m_sourcePath = "";

        public DataSource Source { get { return m_source; } set { m_source = value; } }
        public string SourcePath { get { return m_sourcePath; } set { m_sourcePath = value; } }
        /// <summary>
        /// Bands shares storage with m_value; the cast throws if m_value holds anything but a
        /// List&lt;NoiseBand&gt;.
        /// </summary>
        public List<NoiseBand> Bands { get { return (List<NoiseBand>)m_value; } set { m_value = value; } }
        public Curve Curve { get { return m_curve; } set { m_curve = value; } }

        public NoiseBandsParameter(string name, string description, List<NoiseBand> bands, Flags flags)
		{
			m_name = name;
			m_description = description;
            m_flags = flags;
            m_value = bands;
            // Value and default refer to the same list object, so the Clear and Add calls in Read
            // also change the default.
            m_defValue = bands;

            m_source = DataSource.Creation;
            m_sourcePath = "";
            m_curve = new Curve();
		}

		public override void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
		{
            // write number of bands first (not the data size!)
            writer.Write((uint)Bands.Count);

            // write data
            foreach (NoiseBand band in Bands)
            {
                // Amplitude, frequency, bandwidth is the per-band binary layout; a reader must use
                // the same order.
                writer.Write(band.Amplitude);
                writer.Write(band.Frequency);
                writer.Write(band.Bandwidth);
            }

            // padding
            writer.AlignToWord(context.Alignment);
		}
        
        public override void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("NoiseBandsParameter");
            writer.WriteAttributeString("Name", Name);
            WriteAutomationCurveName();
            XmlUtils.WriteElement("Source", Source.ToString());
            XmlUtils.WriteElement("SourcePath", SourcePath.ToString());
            writer.WriteStartElement("Bands");
            foreach (NoiseBand band in Bands)
            {
                band.Write(ref writer);
            }
            writer.WriteEndElement();
            Curve.Write(ref writer);
            writer.WriteEndElement();
        }

        public override void Read(XmlNode node)
        {
            ReadAutomationCurveName(node);
            // Enum.Parse throws on a name that isn't a DataSource member.
            Source = (DataSource)Enum.Parse(typeof(DataSource), XmlUtils.GetParameter(node, "Source", "value"));
            SourcePath = XmlUtils.GetParameter(node, "SourcePath", "value");
            Bands.Clear();
            // A Bands element is required: SelectSingleNode returns null without one, and the loop
            // then throws. Each child of Bands becomes one band.
            foreach (XmlNode bandNode in node.SelectSingleNode("Bands").ChildNodes)
            {
                NoiseBand band = new NoiseBand(0, 0, 0);
                band.Read(bandNode);
                Bands.Add(band);
            }
            Curve.Read(node);
        }

        public override object[] GetConstructorParameterArray()
        {
            List<object> parameters = new List<object>();
            parameters.Add(m_name);
            parameters.Add(m_description);
            // A fresh list also keeps the copy from sharing the source's list object.
            parameters.Add(new List<NoiseBand>()); // don't copy bands, are assumed empty
            parameters.Add(m_flags);
            return parameters.ToArray();
        }

        public override void SetDataFromParameter(Parameter parameter)
        {
            NoiseBandsParameter param = parameter as NoiseBandsParameter;
            if (param != null)
            {
                m_name = param.m_name;
                m_description = param.m_description;
                // The default is taken by reference, so it stays the source's list.
                m_defValue = param.m_defValue;
                m_flags = param.m_flags;
                m_automationCurve = param.m_automationCurve;

                m_source = param.m_source;
                m_sourcePath = param.m_sourcePath;

                Bands.Clear();
                foreach (NoiseBand curBand in param.Bands)
                {
                    // Each band is rebuilt as a new object, so later edits to this parameter's
                    // bands don't reach the source's bands.
                    Bands.Add(new NoiseBand(curBand.Frequency, curBand.Bandwidth, curBand.Amplitude));
                }

                // Clone gives a separate array, and PointF is a value type, so the points
                // themselves are copied too.
                Curve.Data = (PointF[])param.Curve.Data.Clone();
            }
        }

        /// <summary>
        /// Randomizing leaves the bands, source and curve unchanged.
        /// </summary>
        public override void Random(ref Random random)
        {
        }        
    }
}
