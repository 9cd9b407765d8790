using System;
using System.Collections.Generic;
using System.Xml;
using GameSynth.DSP;
using System.Drawing;
using GameSynth.Export;

namespace GameSynth.Data
{
    /// <summary>
    /// One variation of a parameter. It holds a modulation curve, a display colour and the metadata
    /// used for export and codegen.
    /// </summary>
    public class ParameterVariation
    {
        // Gradient colors used to pick a random curve color
        const int GRADIENT_1ST_START_COLOR = -7246131;
        const int GRADIENT_1ST_END_COLOR  = -10864731;

        const int GRADIENT_2ND_START_COLOR = -11824691;
        const int GRADIENT_2ND_END_COLOR  = -16096096;

        const int GRADIENT_3RD_START_COLOR = -10506411;
        const int GRADIENT_3RD_END_COLOR  = -14450036;

        const int GRADIENT_4TH_START_COLOR = -11815781;
        const int GRADIENT_4TH_END_COLOR  = -15760796;

        const int GRADIENT_5TH_START_COLOR = -11485606;
        const int GRADIENT_5TH_END_COLOR = -15759591;

        const int GRADIENT_6TH_START_COLOR = -5578401;
        const int GRADIENT_6TH_END_COLOR =  -9524706;

        const int GRADIENT_7TH_START_COLOR = -11711;
        const int GRADIENT_7TH_END_COLOR =  -3631616;

        const int GRADIENT_8TH_START_COLOR = -32191;
        const int GRADIENT_8TH_END_COLOR = -3653376;

        const int GRADIENT_9TH_START_COLOR = -1701366;
        const int GRADIENT_9TH_END_COLOR = -6616561;

        const int GRADIENT_10TH_START_COLOR = -3644306;
        const int GRADIENT_10TH_END_COLOR = -6281171;

        private uint m_instanceCount;   // The amount of instances this variation exposes
        private String m_parameterName; // The name of this variation
        private String m_parameterPrefix = ""; // The hungarian-notation classifier, used for data-codegen
        /// <summary>
        /// Enum values, valid objects and the line/ramp are neither written to XML nor exported in
        /// binary, so they do not survive a save and load.
        /// </summary>
        private List<short> m_validEnumValues = new List<short>(); // List of valid enum values, if this param is of an enum-type
        private List<object> m_validObjects = new List<object>(); // List of valid EntityHandles, if this param is of objet-ref-type
        private Curve m_curve = new Curve();       // Curve used for the modulation behavior of this variation
        private Color m_color;          // Color of the curve
        private LineRamp m_lineRamp = new LineRamp(0, 500);     // line/ramp used for the modulation behavior of this variation

        /// <summary>
        /// Returns a new, default ParameterVariation that simply passes a given parameter on straight
        /// with a linear curve from 0,0 to 1,1
        /// </summary>
        public static ParameterVariation GetDefault(string parameterName, string prefix, uint instanceCount)
        {
            // A linear curve through (0,0) and (1,1) passes the input through unchanged. The
            // colour is chosen at random on each call.
            ParameterVariation pv = new ParameterVariation()
            {
                ParameterName = parameterName,
                ParameterPrefix = prefix,
                InstanceCount = instanceCount,
                Color = GetColor(),
                Curve = new Curve()
                {
                    Data = new PointF[] {
                        new PointF(0.0f, 0.0f),
                        new PointF(1.0f, 1.0f)
                    }
                }
            };
            return pv;
        }

        /// <summary>
        /// Leaves the prefix empty and InstanceCount at 0.
        /// </summary>
        public static ParameterVariation GetDefault(string parameterName)
        {
            ParameterVariation pv = new ParameterVariation()
            {
                ParameterName = parameterName,
                Color = GetColor(),
                Curve = new Curve()
                {
                    Data = new PointF[] {
                        new PointF(0.0f, 0.0f),
                        new PointF(1.0f, 1.0f)
                    }
                }
            };
            return pv;
        }

        private static Color GetColor()
        {
            Random ran = new Random();
            Color start = Color.Empty;
            Color end = Color.Empty;

            // The cast truncates the remapped value to pick a gradient number. A value outside 1
            // to 10 matches no case and leaves both ends as Color.Empty.
            int gradient = (int)MathUtils.Remap(ran.NextDouble(), 0.0, 1.0, 1, 10);

            switch(gradient)
            {
                case 1:
                    start = Color.FromArgb(GRADIENT_1ST_START_COLOR);
                    end = Color.FromArgb(GRADIENT_1ST_END_COLOR);
                    break;
                case 2:
                    start = Color.FromArgb(GRADIENT_2ND_START_COLOR);
                    end = Color.FromArgb(GRADIENT_2ND_END_COLOR);
                    break;
                case 3:
                    start = Color.FromArgb(GRADIENT_3RD_START_COLOR);
                    end = Color.FromArgb(GRADIENT_3RD_END_COLOR);
                    break;
                case 4:
                    start = Color.FromArgb(GRADIENT_4TH_START_COLOR);
                    end = Color.FromArgb(GRADIENT_4TH_END_COLOR);
                    break;
                case 5:
                    start = Color.FromArgb(GRADIENT_5TH_START_COLOR);
                    end = Color.FromArgb(GRADIENT_5TH_END_COLOR);
                    break;
                case 6:
                    start = Color.FromArgb(GRADIENT_6TH_START_COLOR);
                    end = Color.FromArgb(GRADIENT_6TH_END_COLOR);
                    break;
                case 7:
                    start = Color.FromArgb(GRADIENT_7TH_START_COLOR);
                    end = Color.FromArgb(GRADIENT_7TH_END_COLOR);
                    break;
                case 8:
                    start = Color.FromArgb(GRADIENT_8TH_START_COLOR);
                    end = Color.FromArgb(GRADIENT_8TH_END_COLOR);
                    break;
                case 9:
                    start = Color.FromArgb(GRADIENT_9TH_START_COLOR);
                    end = Color.FromArgb(GRADIENT_9TH_END_COLOR);
                    break;
                case 10:
                    start = Color.FromArgb(GRADIENT_10TH_START_COLOR);
                    end = Color.FromArgb(GRADIENT_10TH_END_COLOR);
                    break;
            }

            // Taking the per-channel min and max makes the blend independent of which end of the
            // gradient is brighter.
            byte rMin = Math.Min(start.R, end.R);
            byte rMax = Math.Max(start.R, end.R);

            byte gMin = Math.Min(start.G, end.G);
            byte gMax = Math.Max(start.G, end.G);

            byte bMin = Math.Min(start.B, end.B);
            byte bMax = Math.Max(start.B, end.B);

            // One factor is shared by all three channels, so the result lies on the segment
            // between the two chosen ends.
            double lerpFactor = ran.NextDouble();

            // For example, rMin 40, rMax 120 and a factor of 0.5 give 40 + 80 * 0.5 = 80.
            int newR = (int)Math.Round(((rMax - rMin) * lerpFactor) + rMin, MidpointRounding.ToEven);
            int newG = (int)Math.Round(((gMax - gMin) * lerpFactor) + gMin, MidpointRounding.ToEven);
            int newB = (int)Math.Round(((bMax - bMin) * lerpFactor) + bMin, MidpointRounding.ToEven);

            // The three-argument overload yields a fully opaque colour.
            return Color.FromArgb(newR, newG, newB);
        }

        /// <summary>
        /// Returns the amount of instances this variation exposes
        /// </summary>
        public UInt32 InstanceCount
        {
            get { return m_instanceCount; }
            set { m_instanceCount = value; }
        }

        /// <summary>
        /// Returns the hungarian-notation prefix this parameter uses. To be used by
        /// a code-generator for AudioUnit-Data in the future
        /// </summary>
        public String ParameterPrefix
        {
            set { m_parameterPrefix = value; }
            get { return m_parameterPrefix; }
        }

        /// <summary>
        /// The name of this parameter
        /// </summary>
        public String ParameterName
        {
            get { return m_parameterName; }
            set { m_parameterName = value; }
        }

        /// <summary>
        /// Holds the list of valid-enum values
        /// </summary>
        public List<short> ValidEnumValues
        {
            set { m_validEnumValues = value; }
            get { return m_validEnumValues; }
        }

        /// <summary>
        /// Holds the list of valid-object values
        /// </summary>
        public List<Object> ValidObjects
        {
            set { m_validObjects = value; }
            get { return m_validObjects; }
        }

        /// <summary>
        /// Returns the curve to be used for the modulation behavior
        /// </summary>
        public Curve Curve
        {
            get { return m_curve; }
            set { m_curve = value; }
        }

        public Color Color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        /// <summary>
        /// Returns the line/ramp to be used for the modulation behavior
        /// </summary>
        public LineRamp LineRamp
        {
            get { return m_lineRamp; }
            set { m_lineRamp = value; }
        }

        /// <summary>
        /// Writes binary data to the supplied stream, which is the binary data of the curve.
        /// </summary>
        /// <param name="writer">The endian-aware stream to write to</param>
        /// <param name="context">The binary-context used to convert offsets into pointers, and determine padding</param>
        public void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            // Only the curve is exported. Name, prefix, instance count and colour stay
            // editor-side.
            m_curve.WriteBinary(ref writer, ref context);
        }

        /// <summary>
        /// Returns the size in bytes used for the binary-representation in memory
        /// of the current object, counted from the point of the stream this function
        /// was called at. Used to calculate offsets and pointers during export.
        /// </summary>
        /// <returns></returns>
        public UInt32 CalculateBinarySize(ref BinaryContext context)
        {
            // Four leading bytes plus two floats per curve point. For example, the default
            // two-point curve gives 4 + 2 * 8 = 20 before padding.
            UInt32 size = 4;
            size += (UInt32)(m_curve.Data.Length * sizeof(float) * 2);
            size += context.GetPaddingSize(size);
            return size;
        }

        /// <summary>
        /// Writes XML to the supplied XmlTextWriter. The XML can be read back into
        /// the variation using the Read() function of the same object.
        /// </summary>
        /// <param name="writer">The XML writer to write the nodes to</param>
        public void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("ParameterVariation");
                XmlUtils.WriteElement("Name", m_parameterName);
                XmlUtils.WriteElement("Prefix", m_parameterPrefix);
                XmlUtils.WriteElement("InstanceCount", m_instanceCount.ToString());
                m_curve.Write(ref writer);
                // ToArgb gives a signed int, which Read turns back into the same colour with
                // FromArgb.
                XmlUtils.WriteElement("Color", m_color.ToArgb().ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads in a ParameterVariation that as previously been written with the
        /// Write() function of the same object. Simply pass the supplied node from that function
        /// to the supplied node-param of this function.
        /// </summary>
        /// <param name="parentNode">A node previously written by the Write() function</param>
        public void Read(XmlNode parentNode)
        {
            m_parameterName = XmlUtils.GetValue(parentNode, "Name");
            // For backward comp.
            var prefixNode = parentNode.SelectSingleNode("Prefix");
            // Files without a Prefix element load with an empty prefix. When present, the text
            // comes from its "value" attribute.
            m_parameterPrefix = prefixNode != null ? prefixNode.Attributes["value"].Value : string.Empty;

            var instanceCountNode = parentNode.SelectSingleNode("InstanceCount");
            // Files without an InstanceCount element load with a count of 0.
            m_instanceCount = instanceCountNode != null ? Convert.ToUInt32(instanceCountNode.Attributes["value"].Value) : 0;

            // The curve reads its own elements from the same parent node, next to Name and Color.
            m_curve.Read(parentNode);
            // Color is required here. A missing or non-numeric value makes the whole read fail.
            m_color = Color.FromArgb(int.Parse(XmlUtils.GetValue(parentNode, "Color")));
        }
    }
}
