/*
 * Holds a list of NoiseBand objects in the base m_value. WriteBinary exports a count followed by
 * each band's amplitude, frequency and bandwidth. Write and Read hand each band to NoiseBand's own
 * XML methods inside a Bands element, together with the automation curve name. Random makes no
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameSynth.DSP;
using GameSynth.Export;
using System.Xml;

namespace GameSynth.Data
{
    public class FilterBankParameter : Parameter
    {

        public List<NoiseBand> Bands
        {
            get
            {
                return (List<NoiseBand>)this.m_value;
            }
            set
            {
                this.m_value = value;
            }
        }

        /// <summary>
        /// The list is kept by reference, so later edits the caller makes to it show up in Bands.
        /// </summary>
        public FilterBankParameter(string name, string description, List<NoiseBand> bands, Flags flags) : base()
        {
            this.m_name = name;
            this.m_description = description;
            this.m_value = bands;
        }

        override public void Random(ref System.Random random)
        {

        }

        override public void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            // Layout: a uint band count, then amplitude, frequency and bandwidth for each band,
            // then padding to context.Alignment.
            writer.Write((uint)this.Bands.Count);
            foreach (NoiseBand band in this.Bands)
            {
                writer.Write(band.Amplitude);
                writer.Write(band.Frequency);
                writer.Write(band.Bandwidth);
            }
            writer.AlignToWord(context.Alignment);
        }

        override public void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("FilterBankParameter");
            writer.WriteAttributeString("Name", this.Name);
            // The automation curve name is written by the base class.
            base.WriteAutomationCurveName();

            writer.WriteStartElement("Bands");
            foreach (NoiseBand band in this.Bands)
            {
                band.Write(ref writer);
            }
            writer.WriteEndElement(); //Bands

            // end
            writer.WriteEndElement();
        }

        override public void Read(XmlNode node)
        {
            base.ReadAutomationCurveName(node);

            // Clears the existing list in place, so Bands must not be null. A missing Bands
            // element makes bandsNode null, and the loop then throws.
            this.Bands.Clear();
            XmlNode bandsNode = node.SelectSingleNode("Bands");

            foreach (XmlNode bandNode in bandsNode.ChildNodes)
            {
                // The band starts with all zeros, and band.Read then fills it from the node.
                NoiseBand band = new NoiseBand(0.0f, 0.0f, 0.0f);
                band.Read(bandNode);
                this.Bands.Add(band);
            }
        }
        override public object[] GetConstructorParameterArray()
        {
            List<object> results = new List<object>();

            results.Add(this.m_name);
            results.Add(this.m_description);
            // A new, empty list is added, so a parameter built from this array starts with no
            // bands, not a copy of these.
            results.Add(new List<NoiseBand>());
            results.Add(this.m_flags);

            return results.ToArray();
        }

        public override void SetDataFromParameter(Parameter parameter)
        {
            FilterBankParameter filterBank = parameter as FilterBankParameter;
            if (filterBank != null)
            {
                this.m_name = filterBank.m_name;
                this.m_description = filterBank.m_description;
                this.m_defValue = filterBank.m_defValue;
                this.m_flags = filterBank.m_flags;
                this.m_automationCurve = filterBank.m_automationCurve;

                // The list object stays the same and only its contents are replaced. Each new
                // NoiseBand is built from the source band's values, so no band objects are shared.
                this.Bands.Clear();

                foreach (NoiseBand band in filterBank.Bands)
                {
                    this.Bands.Add(new NoiseBand(band.Frequency, band.Bandwidth, band.Amplitude));
                }
            }
        }
    }
}
