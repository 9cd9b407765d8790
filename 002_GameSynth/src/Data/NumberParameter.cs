/*
 * Holds one float or integer value with a minimum, a maximum and a Scale that maps between a 0–1
 * inner value and the display value. Random draws a uniform inner value and converts it to the
 * display range. GetRandomRangeData moves the current value into inner space and widens it by a
 * span built from the efficiency percentage and RandomRange. It clamps that span to 0–1 and
 * converts both ends back. The binary form writes the value as a float or a truncated int; the XML
 * form stores the value and RandomRange with invariant culture.
 */
using System;
using GameSynth.Export;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using GameSynth.DSP;

namespace GameSynth.Data
{
    public delegate void ControlGenerator(NumberParameter param, Random random);
    
    public class NumberParameter : Parameter, IRandomizable
    {
        public enum NumberType
        {
            Float,
            Integer
        };

        public enum Scale
        {
            Linear,
            Log,
            LogDB,
            Duration,
            DurationWithInfinity,
            FrequencyWide,
            FrequencyNarrow,
            Amplitude,
            Exp1000Center,
            Exp500Center,
            Exp100Center,
            Exp10Center,
            Exp1Center,
            Exp05Center,
            Exp01Center,
            Exp0Center,
            Pitch2Octave,
            Cubic
        };

        public readonly string m_unit;
        public readonly float m_minValue;
        public readonly float m_maxValue;
        public readonly NumberType m_type;
        /// <summary>
        /// Measured in inner 0–1 units: GetRandomRangeData scales it by the efficiency fraction and
        /// applies it around the inner value.
        /// </summary>
        public float RandomRange;
        public readonly Scale m_scale;
        
        public float MinValue { get { return m_minValue; } }
        public float MaxValue { get { return m_maxValue; } }
        Scale IRandomizable.Scale { get { return m_scale; } }

        public NumberParameter(string name, string description, string unit, float def, float min, float max, NumberType type, Scale scale, Flags flags = Flags.None)
        {
            m_name = name;
            m_description = description;
            m_flags = flags;
            m_unit = unit;
            m_defValue = def;
            m_value = def;
            m_minValue = min;
            m_maxValue = max;
            m_type = type;
            m_scale = scale;
        }

        public override void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            // For the integer type, the float value is cast to int, which truncates toward zero;
            // 3.9 is written as 3.
            if (m_type == NumberType.Float)
            {
                // floats
                writer.Write(((float)Value));
            }
            else
            {
                // integers
                writer.Write((int)Convert.ToSingle(Value));
            }
            
            // padding
            writer.AlignToWord(context.Alignment);
        }

        public override void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("NumberParameter");
            writer.WriteAttributeString("Name", Name);
            WriteAutomationCurveName();
            // Value must hold a boxed float, because unboxing to float fails for any other boxed
            // type.
            XmlUtils.WriteElement("Value", ((float)Value).ToString(CultureInfo.InvariantCulture));
            XmlUtils.WriteElement("RandomRange", RandomRange.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }

        public override void Read(XmlNode node)
        {
            ReadAutomationCurveName(node);
            // Invariant culture keeps '.' as the decimal separator whatever the machine locale is.
            // The value read in is not clamped to MinValue or MaxValue.
            Value = Convert.ToSingle(XmlUtils.GetParameter(node, "Value", "value"), CultureInfo.InvariantCulture);
            RandomRange = Convert.ToSingle(XmlUtils.GetParameter(node, "RandomRange", "value"), CultureInfo.InvariantCulture);
        }

        public override object[] GetConstructorParameterArray()
        {
            List<object> parameters = new List<object>();
            parameters.Add(m_name);
            parameters.Add(m_description);
            parameters.Add(m_unit);
            parameters.Add(m_defValue);
            parameters.Add(m_minValue);
            parameters.Add(m_maxValue);
            parameters.Add(m_type);
            // The copy gets this parameter's m_scale.
            parameters.Add(m_scale);
            parameters.Add(m_flags);
            return parameters.ToArray();
        }

        public override void SetDataFromParameter(Parameter parameter)
        {
            // Copies name, description, value, default, flags and curve name, then RandomRange.
            // Unit, range, type and scale are readonly and keep their constructor values.
            SetGeneralParameterDataFromParameter(parameter);

            NumberParameter param = parameter as NumberParameter;
            if (param != null)
            {
                RandomRange = param.RandomRange;
            }
        }

        public override void Random(ref Random random)
        {
            // NextDouble gives a value in [0, 1). It serves as the inner value, so the result is
            // spread according to the parameter's scale rather than linearly.
            float vD = (float)random.NextDouble();

            float newValue = AudioUtils.InnerValueToDisplayValue(vD, m_scale, m_minValue, m_maxValue);

            // Under DurationWithInfinity, a nonzero draw that maps to 0 is moved to 0.01. A
            // display value of 0 therefore comes only from a draw of exactly 0.
            if (m_scale == Scale.DurationWithInfinity && newValue == 0 && vD != 0)
            {
                newValue = 0.01f;
            }
            
            m_value = newValue;
        }

        public RandomRangeData GetRandomRangeData(float randomEfficiency)
        {
            // Very simple approach - except at the edges of the range, the value falls in
            // the middle of the default range.

            float valueD = Convert.ToSingle(Value);

            // With zero efficiency or zero RandomRange, the value, minimum and maximum are all the
            // current value.
            if (randomEfficiency == 0 || RandomRange == 0)
            {
                return new RandomRangeData(valueD, valueD, valueD);
            }

            // Randomization caused by the preset wizard slider
            float random = randomEfficiency / 100f;

            // Randomization caused by the individual random range
            float rangeD = Math.Min(0.5f * random, Math.Max(0f, RandomRange * random));

            // Adhere to the scale of the control
            float valD = AudioUtils.DisplayValueToInnerValue(valueD, m_scale, m_minValue, m_maxValue);
            // Example: efficiency 50 gives a factor of 0.5. RandomRange 0.8 then gives 0.4, which
            // is capped at 0.25. With valD at 0.9 the span is 0.65 to 1.15, clamped to 0.65 to 1.
            // The inner Min and Max keep the lower end at or below valD and the upper end at or
            // above it, even for a negative span.
            float minValD = Math.Max(0f, Math.Min(valD, (valD - rangeD)));
            float maxValD = Math.Min(1f, Math.Max(valD, (valD + rangeD)));

            // Transform the raw data explicit probability distribution 
            // into the actual shape of the distribution
            minValD = AudioUtils.InnerValueToDisplayValue(minValD, m_scale, m_minValue, m_maxValue);
            // Both ends go back through the scale, so the display range is lopsided wherever the
            // scale is not linear.
            maxValD = AudioUtils.InnerValueToDisplayValue(maxValD, m_scale, m_minValue, m_maxValue);

            return new RandomRangeData(valueD, minValD, maxValD);
        }
    
        public float GetRandomValue()
        {
 	        // Delegates to NumberParameterExtend, which decides how the value is drawn.
 	        return NumberParameterExtend.GetRandomValue(this);
        }
    }
}
