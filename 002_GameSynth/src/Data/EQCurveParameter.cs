/*
 * Wraps an AbstractEQ that is stored in the base m_value; the gain properties read and write the
 * EQ directly. Random changes the type, gain, frequency and Q of each existing filter in place.
 * WriteBinary and Write store the input and output gains, the filter count and per-filter values.
 * Read rebuilds the filter list from XML, creating an EQ5Bands if no EQ is set.
 * GetConstructorParameterArray and SetDataFromParameter both build a fresh EQ5Bands with copied
 * filters, so the new parameter shares no filter objects with the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameSynth.DSP;
using System.Xml;
using GameSynth.Export;

namespace GameSynth.Data
{
    public class EQCurveParameter : Parameter
    {
        #region Accessors
        /// <summary>
        /// Setting this replaces the whole EQ object. The gain properties below then act on the new
        /// one.
        /// </summary>
        public AbstractEQ EqInstance
        {
            get
            {
                return (AbstractEQ)this.m_value;
            }
            set
            {
                this.m_value = value;
            }
        }

        /// <summary>
        /// Goes straight through to the EQ, so it throws NullReferenceException while no EQ
        /// instance is set.
        /// </summary>
        public float InputGain
        {
            get
            {
                return ((AbstractEQ)this.m_value).InputGain;
            }
            set
            {
                ((AbstractEQ)this.m_value).InputGain = value;
            }
        }

        public float OutputGain
        {
            get
            {
                return ((AbstractEQ)this.m_value).OutputGain;
            }
            set
            {
                ((AbstractEQ)this.m_value).OutputGain = value;
            }
        }

        #endregion

        /// <summary>
        /// eqInstance may be null. Read then creates an EQ5Bands, but the binary and XML writers
        /// need a non-null EQ.
        /// </summary>
        public EQCurveParameter(string name, string description, AbstractEQ eqInstance, Flags flags = Flags.None) : base()
        {
            this.m_name = name;
            this.m_description = description;
            this.m_flags = flags;
            this.m_value = eqInstance;
        }

        override public void Random(ref System.Random random)
        {
            // Keeps the existing filter count and only changes each filter's settings.
            for (int i = 0, iEnd = this.EqInstance.Filters.Count; i != iEnd; ++i)
            {
                // figure out a random filter type
                MultiTypesEQFilter.FilterType filterType = (MultiTypesEQFilter.FilterType)random.Next(5);

                // range values accordingly
                float gain = 0.0f, frequency = 0.0f, q = 0.0f;
                // Next(5) gives 0 to 4, cast directly to FilterType. Any value that matches none
                // of the named cases falls to default, leaving gain, frequency and Q at 0.
                switch (filterType)
                {
                    case MultiTypesEQFilter.FilterType.Bell:
                        // A value from NextDouble, between 0 and just under 1, is mapped onto each
                        // control's range: gain from -24 to +12 on the LogDB scale, frequency from
                        // 20 to 20000 Hz, and Q from 0.1 to 10.
                        gain = AudioUtils.InnerValueToDisplayValue((float)random.NextDouble(), NumberParameter.Scale.LogDB, -24, +12);
                        frequency = AudioUtils.InnerValueToDisplayValue((float)random.NextDouble(), NumberParameter.Scale.Exp1000Center, 20, 20000);
                        q = AudioUtils.InnerValueToDisplayValue((float)random.NextDouble(), NumberParameter.Scale.Exp1Center, 0.1f, 10);
                        break;
                    case MultiTypesEQFilter.FilterType.Highpass:
                        // The input is limited to 0–0.25, the bottom quarter of the frequency
                        // control. Gain stays 0 for this type.
                        frequency = AudioUtils.InnerValueToDisplayValue((float)random.NextDouble() * 0.25f, NumberParameter.Scale.Exp1000Center, 20, 20000);
                        q = AudioUtils.InnerValueToDisplayValue((float)random.NextDouble(), NumberParameter.Scale.Exp1Center, 0.1f, 10);
                        break;
                    case MultiTypesEQFilter.FilterType.Lowpass:
                        // The input is limited to 0.75–1.0, the top quarter of the frequency
                        // control. Gain stays 0.
                        frequency = AudioUtils.InnerValueToDisplayValue((float)random.NextDouble() * 0.25f + 0.75f, NumberParameter.Scale.Exp1000Center, 20, 20000);
                        q = AudioUtils.InnerValueToDisplayValue((float)random.NextDouble(), NumberParameter.Scale.Exp1Center, 0.1f, 10);
                        break;
                    // Frequency comes from the bottom quarter of the control, and gain takes the
                    // full -24 to +12 range.
                    case MultiTypesEQFilter.FilterType.HighShelf:
                        gain = AudioUtils.InnerValueToDisplayValue((float)random.NextDouble(), NumberParameter.Scale.LogDB, -24, +12);
                        frequency = AudioUtils.InnerValueToDisplayValue((float)random.NextDouble() * 0.25f, NumberParameter.Scale.Exp1000Center, 20, 20000);
                        q = AudioUtils.InnerValueToDisplayValue((float)random.NextDouble(), NumberParameter.Scale.Exp1Center, 0.1f, 10);
                        break;
                    // Frequency comes from the top quarter of the control, and gain takes the full
                    // -24 to +12 range.
                    case MultiTypesEQFilter.FilterType.LowShelf:
                        gain = AudioUtils.InnerValueToDisplayValue((float)random.NextDouble(), NumberParameter.Scale.LogDB, -24, +12);
                        frequency = AudioUtils.InnerValueToDisplayValue((float)random.NextDouble() * 0.25f + 0.75f, NumberParameter.Scale.Exp1000Center, 20, 20000);
                        q = AudioUtils.InnerValueToDisplayValue((float)random.NextDouble(), NumberParameter.Scale.Exp1Center, 0.1f, 10);
                        break;
                    default:
                        break;
                }

                // update filter
                this.EqInstance.UpdateFilter(i, gain, frequency, q);
                // The values are set first, then the type.
                this.EqInstance.UpdateType(i, filterType);
            }
        }

        override public void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            // Layout: input gain, output gain, a uint filter count, then for each filter the
            // enable flag, gain, frequency, Q and type, then padding to context.Alignment.
            writer.Write(this.InputGain);
            writer.Write(this.OutputGain);

            uint numberOfFilters = (uint)this.EqInstance.Filters.Count;
            writer.Write(numberOfFilters);

            for (int i = 0; i != numberOfFilters; ++i)
            {
                // Convert.ToUInt32 turns true into 1 and false into 0.
                writer.Write(Convert.ToUInt32(this.EqInstance.IsEnableFilter(i)));
                writer.Write(this.EqInstance.GetGain(i));
                writer.Write(this.EqInstance.GetFrequency(i));
                writer.Write(this.EqInstance.GetQ(i));
                // The enum goes through int into uint, so the binary field holds the enum's
                // numeric value.
                writer.Write((uint)(int)this.EqInstance.GetFilterType(i));
            }
            writer.AlignToWord(context.Alignment);
        }

        override public void Write(ref XmlTextWriter writer)
        {
            // write params header
            writer.WriteStartElement("EQCurveParameter");
            writer.WriteAttributeString("Name", this.Name);
            // The invariant culture always writes '.' as the decimal point, which matches the
            // invariant parsing in Read.
            writer.WriteAttributeString("InputGain", this.InputGain.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("OutputGain", this.OutputGain.ToString(System.Globalization.CultureInfo.InvariantCulture));
            int numberOfFilter = this.EqInstance.Filters.Count;
            writer.WriteAttributeString("NumberOfFilter", numberOfFilter.ToString(System.Globalization.CultureInfo.InvariantCulture));

            //loop the filters
            for (int i = 0; i != numberOfFilter; ++i)
            {
                // The filters are named Filter0, Filter1 and so on. Read finds each one by that
                // same name.
                writer.WriteStartElement("Filter" + (i).ToString());
                writer.WriteAttributeString("Gain", this.EqInstance.GetGain(i).ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Frequency", this.EqInstance.GetFrequency(i).ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Q", this.EqInstance.GetQ(i).ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("FilterType", this.EqInstance.GetFilterType(i).ToString());
                // bool.ToString writes "True" or "False", which Convert.ToBoolean in Read accepts.
                writer.WriteAttributeString("Enable", this.EqInstance.IsEnableFilter(i).ToString());
                writer.WriteEndElement();
            }
        
            writer.WriteEndElement(); //EqCurve
        }

        override public void Read(XmlNode node)
        {
            // An existing EQ is kept, whatever its type, but its filter list is replaced below.
            if (this.EqInstance == null)
            {
                this.EqInstance = new EQ5Bands();
            }

            this.InputGain = Convert.ToSingle(node.Attributes["InputGain"].Value, System.Globalization.CultureInfo.InvariantCulture);
            this.OutputGain = Convert.ToSingle(node.Attributes["OutputGain"].Value, System.Globalization.CultureInfo.InvariantCulture);
            // The filter count comes from the NumberOfFilter attribute, not from how many child
            // elements are present.
            int numberOfFilter = Convert.ToInt32(node.Attributes["NumberOfFilter"].Value, System.Globalization.CultureInfo.InvariantCulture);
            this.EqInstance.Filters = new List<MultiTypesEQFilter>();
            this.EqInstance.Filters.Capacity = numberOfFilter;
            for (int i = 0; i != numberOfFilter; ++i)
            {
                // If a FilterN element is missing, filterNode is null and the Attributes access
                // below throws.
                XmlNode filterNode = node["Filter" + i.ToString()];
                float gain=0.0f;
                // The default frequency spreads the filters across the range. With 5 filters, i/4
                // gives 0, 0.25, 0.5, 0.75 and 1, mapped onto 20–20000 Hz on the FrequencyWide
                // scale.
                float frequency=AudioUtils.InnerValueToDisplayValue((float)i/(float)(numberOfFilter-1), NumberParameter.Scale.FrequencyWide, 20, 20000);
                float q=1.0f;
                MultiTypesEQFilter.FilterType filterType = MultiTypesEQFilter.FilterType.Bell;
                bool enable = true;

                // Unknown attributes are ignored. Any missing attribute keeps its default: gain 0,
                // the spread frequency, Q 1, Bell, enabled.
                foreach (XmlAttribute attribute in filterNode.Attributes)
                {
                    if (attribute.Name == "Gain")
                    {
                        gain = Convert.ToSingle(filterNode.Attributes["Gain"].Value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (attribute.Name == "Frequency")
                    {
                        frequency = Convert.ToSingle(filterNode.Attributes["Frequency"].Value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (attribute.Name == "Q")
                    {
                        q = Convert.ToSingle(filterNode.Attributes["Q"].Value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (attribute.Name == "FilterType")
                    {
                        filterType = (MultiTypesEQFilter.FilterType)Enum.Parse(typeof(MultiTypesEQFilter.FilterType), filterNode.Attributes["FilterType"].Value);
                    }
                    else if (attribute.Name == "Enable")
                    {
                        enable = Convert.ToBoolean(filterNode.Attributes["Enable"].Value);
                    }
                }

                // The enable state read from XML is applied after construction.
                MultiTypesEQFilter filter = new MultiTypesEQFilter(gain, frequency, q, filterType, true);
                filter.Enable = enable;
                this.EqInstance.Filters.Add(filter);
            }
        }

        override public object[] GetConstructorParameterArray()
        {
            List<object> results = new List<object>();

            results.Add(this.m_name);
            results.Add(this.m_description);

            // make a fresh EQ5
            AbstractEQ eq = null;

            // Only an EQ5Bands is copied. Any other AbstractEQ, or null, leaves a null EQ in the
            // array.
            if (this.m_value is EQ5Bands)
            {
                EQ5Bands eq5 = (EQ5Bands)this.m_value;

                // copy everything
                eq = new EQ5Bands();
                eq.InputGain = eq5.InputGain;
                eq.OutputGain = eq5.OutputGain;
                eq.Filters = new List<MultiTypesEQFilter>();

                foreach (MultiTypesEQFilter filter in eq5.Filters)
                {
                    // Uses the copy constructor, so the new EQ shares no filter objects with this
                    // one.
                    MultiTypesEQFilter newFilter = new MultiTypesEQFilter(filter);
                    eq.Filters.Add(newFilter);
                }    
            }

            results.Add(eq);
            results.Add(this.m_flags);

            return results.ToArray();
        }

        public override void SetDataFromParameter(Parameter parameter)
        {
            // set all data from parameter
           
            if ((parameter as EQCurveParameter) != null)
            {
                // The base method copies the general fields. The EQ is then always rebuilt as an
                // EQ5Bands with copied filters, whatever the source EQ's type.
                base.SetGeneralParameterDataFromParameter(parameter);
                
                EQCurveParameter pCurve = parameter as EQCurveParameter;

                this.EqInstance = new GameSynth.DSP.EQ5Bands();
                this.EqInstance.Filters = new List<MultiTypesEQFilter>();
                foreach (MultiTypesEQFilter filter in pCurve.EqInstance.Filters)
                {
                    MultiTypesEQFilter newFilter = new MultiTypesEQFilter(filter);
                    this.EqInstance.Filters.Add(newFilter);
                }
                this.EqInstance.InputGain = pCurve.InputGain;
                this.EqInstance.OutputGain = pCurve.OutputGain;
            }
        }
    }
}
