/*
 * A modulatable numeric parameter with a unit, min/max bounds, a display scale and a random range.
 * The value is kept in display units, while all randomisation works in a normalised 0..1 inner
 * space through AudioUtils and is converted back, so random spreads follow the parameter's scale.
 * Write and Read handle XML, and the binary export goes through VoiceFXModulator.WriteBinaryData
 * via GetRandomRangeData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Globalization;

using GameSynth.Export;

namespace GameSynth.Data.Patches.VoiceFX
{
    public class VoiceFXNumberParameter : VoiceFXParameter, IRandomizable
    {
        readonly string m_unit;
        readonly float m_minValue;
        readonly float m_maxValue;

        readonly NumberParameter.NumberType m_type;

        /// <summary>
        /// The random spread in inner (0..1) units; it is added to the inner value and clamped to
        /// [0,1].
        /// </summary>
        float m_randomRange;

        readonly NumberParameter.Scale m_scale;

        #region accessors
        public string Unit { get { return m_unit; } }
        public float MinValue { get { return m_minValue; } }
        public float MaxValue { get { return m_maxValue; } }

        public NumberParameter.NumberType Type { get { return m_type; } }
        public float RandomRange { get { return m_randomRange; } set { m_randomRange = value; } }
        public NumberParameter.Scale Scale { get { return m_scale; } }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="VoiceFXNumberParameter"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="descriptrion">The descriptrion.</param>
        /// <param name="unit">The unit.</param>
        /// <param name="def">The def.</param>
        /// <param name="min">The min.</param>
        /// <param name="max">The max.</param>
        /// <param name="type">The type.</param>
        /// <param name="scale">The scale.</param>
        /// <param name="modulationFlag">The modulation flag.</param>
        /// <param name="flags">The flags.</param>
        public VoiceFXNumberParameter(string name, string descriptrion, string unit, float def, float min, float max, NumberParameter.NumberType type, NumberParameter.Scale scale, VoiceFXParameter.ModulationFlags modulationFlag, Parameter.Flags flags)
        {
            m_name = name;
            m_description = descriptrion;
            m_modulationFlags = modulationFlag;
            m_flags = flags;

            m_unit = unit;

            // Stored as a boxed float. GetFloat, GetInt and GetUInt32 unbox it as float, so Value
            // must stay a float.
            m_defValue = def;
            m_value = def;

            m_minValue = min;
            m_maxValue = max;

            m_type = type;
            m_scale = scale;
        }

        #region implementation of BatchLoadSaveClass
        public override void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            // the writing step moved to VoiceFXModulator class
        }

        public override void Write(ref System.Xml.XmlTextWriter writer)
        {
            writer.WriteStartElement("NumberParameter");

            writer.WriteAttributeString("Name", Name);

            // The child elements come from WriteAutomationCurveName and XmlUtils.WriteElement, not
            // from the writer argument.
            WriteAutomationCurveName();

            XmlUtils.WriteElement("Value", ((float)Value).ToString(CultureInfo.InvariantCulture));
            XmlUtils.WriteElement("RandomRange", RandomRange.ToString(CultureInfo.InvariantCulture));
            XmlUtils.WriteElement("ModulationSource", ModulationSource.ToString());
            XmlUtils.WriteElement("ModulationAmount", ModulationAmount.ToString(CultureInfo.InvariantCulture));

            writer.WriteEndElement();
        }

        /// <summary>
        /// An unrecognised ModulationSource text falls back to None. Value, RandomRange and
        /// ModulationAmount must parse, otherwise the call throws.
        /// </summary>
        public override void Read(XmlNode node)
        {
            ReadAutomationCurveName(node);

            this.Value = float.Parse(XmlUtils.GetParameter(node, "Value", "value"), CultureInfo.InvariantCulture);
            this.RandomRange = Convert.ToSingle(XmlUtils.GetParameter(node, "RandomRange", "value"), CultureInfo.InvariantCulture);

            Modulations modulation;
            if (Enum.TryParse<Modulations>(XmlUtils.GetParameter(node, "ModulationSource", "value"), out modulation))
            {
                ModulationSource = modulation;
            }
            else
            {
                ModulationSource = Modulations.None;
            }
            this.ModulationAmount = float.Parse(XmlUtils.GetParameter(node, "ModulationAmount", "value"), CultureInfo.InvariantCulture);
        }

        public override object[] GetConstructorParameterArray()
        {
            List<object> result = new List<object>();
            result.Add(m_name);
            result.Add(m_description);
            result.Add(m_unit);
            result.Add(m_defValue);
            result.Add(m_minValue);
            result.Add(m_maxValue);
            result.Add(m_type);
            result.Add(m_scale);
            result.Add(m_flags);

            return result.ToArray();
        }

        public override void SetDataFromParameter(Parameter parameter)
        {
            // Copies the general fields, then the modulation fields, and copies RandomRange only
            // when the source is also a number parameter.
            SetGeneralParameterDataFromParameter(parameter);
            SetMoudlationDataFromParameter(parameter);

            VoiceFXNumberParameter temp = parameter as VoiceFXNumberParameter;

            if (temp != null)
            {
                this.RandomRange = temp.RandomRange;
            }
        }

        #endregion
        #region implementation of IRandomizable

        /// <summary>
        /// Draws a uniform inner value and maps it through the scale, so the display-value
        /// distribution follows the scale's curve.
        /// </summary>
        public override void Random(ref Random random)
        {
            float rand = (float)random.NextDouble();
            float d = AudioUtils.InnerValueToDisplayValue(rand, Scale, MinValue, MaxValue);
            // A nonzero draw that maps to 0 on this scale is raised to 0.01.
            if (Scale == NumberParameter.Scale.DurationWithInfinity && d == 0 && rand != 0)
                d = 0.01f;

            m_value = d;
        }

        #endregion

        /// <summary>
        /// randomEfficiency is a percentage. Example with efficiency 100, RandomRange 0.2 and inner
        /// value 0.9: range = min(0.5, 0.2) = 0.2, bounds 0.7 and min(1, 1.1) = 1, and both are
        /// converted back to display units. The returned centre is the unconverted value.
        /// </summary>
        public RandomRangeData GetRandomRangeData(float randomEfficiency)
        {
            float val = Convert.ToSingle(Value);

            if (randomEfficiency == 0 || RandomRange == 0)
            {
                return new RandomRangeData(val, val, val);
            }

            float refactoredEfficiency = randomEfficiency / 100;

            // The spread is capped at half the efficiency, and a negative RandomRange gives zero
            // spread.
            float range = Math.Min(0.5f * refactoredEfficiency, Math.Max(0, RandomRange * refactoredEfficiency));

            float innerVal = AudioUtils.DisplayValueToInnerValue(val, Scale, MinValue, MaxValue);

            // The Min/Max pairs keep the lower bound ≤ the inner value ≤ the upper bound even when
            // range is 0.
            float refactoredLowerBound = Math.Max(0f, Math.Min(innerVal, innerVal - range));
            float refactoredUpperBound = Math.Min(1f, Math.Max(innerVal, innerVal + range));

            refactoredLowerBound = AudioUtils.InnerValueToDisplayValue(refactoredLowerBound, Scale, MinValue, MaxValue);
            refactoredUpperBound = AudioUtils.InnerValueToDisplayValue(refactoredUpperBound, Scale, MinValue, MaxValue);

            return new RandomRangeData(val, refactoredLowerBound, refactoredUpperBound);
        }

        /// <summary>
        /// Repeats the GetRandomRangeData bounds, taking the efficiency from the patch's RandomPlay
        /// percentage, then remaps one Globals.Random draw between the bounds and converts it back
        /// to display units.
        /// </summary>
        public float GetRandomValue()
        {
            float val = Convert.ToSingle(m_value);

            float randomEfficiency = Globals.Patch.RandomPlay / 100f;

            if (randomEfficiency == 0 || m_randomRange == 0)
            {
                return val;
            }

            float innerVal = AudioUtils.DisplayValueToInnerValue(val, Scale, MinValue, MaxValue);

            float range = Math.Min(0.5f * randomEfficiency, Math.Max(0, m_randomRange * randomEfficiency));

            float refactoredLowerBound = Math.Max(0f, Math.Min(innerVal, innerVal - range));
            float refactoredUpperBound = Math.Min(1f, Math.Max(innerVal, innerVal + range));

            float randomedValue = AudioUtils.InnerValueToDisplayValue((float)MathUtils.Remap(Globals.Random.NextDouble(), 0, 1, refactoredLowerBound, refactoredUpperBound), Scale, MinValue, MaxValue);

            // don't allow 0 for avoiding invisible instruments from designers
            if (Scale == NumberParameter.Scale.DurationWithInfinity && randomedValue == 0 && range != 0)
                randomedValue = 0.01f;

            return randomedValue;
        }

        #region accessors
        public float GetFloat()
        {
            return (float)(m_value);
        }

        public int GetInt()
        {
            // The float is unboxed first; the int cast then truncates toward zero, so 2.9 becomes
            // 2.
            return (int)((float)m_value);
        }

        public uint GetUInt32()
        {
            return (uint)((float)m_value);
        }

        #endregion
    }
}
