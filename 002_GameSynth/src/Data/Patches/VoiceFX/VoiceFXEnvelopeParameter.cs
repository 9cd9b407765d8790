/*
 * Defines a modulation envelope stored as a list of (time, level) points and seeds a default shape
 * from its envelope type. Random replaces the points in one of two ways: it either uses sorted
 * random anchor points as they are, or resamples them into a 30-point spline, retrying until time
 * never runs backward. The XML Write and Read calls round-trip the points. The binary form of the
 * points is produced by VoiceFXModulator.WriteBinaryData, which reads Envelope directly. Envelope
 * casts the shared m_value, so m_value must always hold a List<PointF>.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using System.Globalization;

using System.Drawing;


using GameSynth.Export;
using GameSynth.DSP;

namespace GameSynth.Data.Patches.VoiceFX
{
    public class VoiceFXEnvelopeParameter : VoiceFXParameter
    {
        public enum EnvelopeTypes
        {
            FreeDrawing,
            ADSR
        }

        /// <summary>
        /// Set by the constructor and SetDataFromParameter; Read does not restore it from XML.
        /// </summary>
        EnvelopeTypes m_type;

        /// <summary>
        /// The envelope data
        /// </summary>
        public List<PointF> Envelope
        {
            get { return (List<PointF>)m_value; }
            set { m_value = value; }
        }

        public EnvelopeTypes Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public VoiceFXEnvelopeParameter(string name, string description, EnvelopeTypes type, Flags flags)
        {
            this.m_name = name;
            this.m_description = description;
            this.m_type = type;
            this.m_flags = flags;

            PointF[] points;

            // The ADSR default is five points: rise to full level at 0.2, decay to 0.5 by 0.4,
            // hold until 0.7, then release to zero at 1.
            if (type == EnvelopeTypes.ADSR)
            {
                points = new PointF[5];

                points[0] = new PointF(0f, 0f);
                points[1] = new PointF(0.2f, 1f);
                points[2] = new PointF(0.4f, 0.5f);
                points[3] = new PointF(0.7f, 0.5f);
                points[4] = new PointF(1f, 0f);
            }
            else
            {
                // The free-drawing default samples 30 evenly spaced times from 0 to 1.
                points = new PointF[30];

                for (int i = 0; i < points.Length; i++)
                {
                    float x = (float)i / (points.Length - 1);
                    // Equals exp(-5x), falling from 1 at x=0 to about 0.0067 at x=1.
                    float j = (float)(Math.Exp(5f * (1 - x)) / Math.Exp(5));
                    // Works out to sin²(πj): 0 at x=0, a peak of 1 where j=0.5 (x≈0.14), then a
                    // decay to nearly 0 by x=1, giving a quick attack and a long tail.
                    float y = 0.5f + (float)(Math.Cos(Math.PI + 2 * Math.PI * j) * 0.5f);
                    points[i] = new PointF(x, y);
                }
            }

            // ToList is called twice so the current value and the default are separate lists, and
            // editing one never changes the other.
            m_value = points.ToList();
            m_defValue = points.ToList();
        }

        public override void Random(ref Random random)
        {
            // Random.Next(10) yields 0..9, so 2 to 11 anchors.
            int numPoints = 2 + random.Next(10);

            float[] xs;
            float[] ys;
            CreateAnchorPoints(ref random, numPoints, out xs, out ys);

            // A coin flip chooses the raw anchors, joined by straight segments, instead of a
            // smoothed curve.
            if (random.Next(2) == 0)
            {
                List<PointF> envelope = new List<PointF>();
                for (int i = 0; i < xs.Length; i++)
                {
                    envelope.Add(new PointF(xs[i], ys[i]));
                }
                m_value = envelope;

                return;
            }

            int fittingCount = 30;

            bool lockAgain = false;
            float[] fittedXs = null;
            float[] fittedYs = null;
            // The loop ends only once a fit has times that never decrease. Each rejected fit draws
            // a fresh set of anchors with the same count.
            while (!lockAgain)
            {
                CubicSpline.FitParametric(xs, ys, fittingCount, out fittedXs, out fittedYs, float.NaN, float.NaN, float.NaN, float.NaN);

                // A parametric spline can curl back in x between anchors even when the anchors
                // themselves are sorted. An envelope needs times that never decrease, so such fits
                // are thrown away.
                if (!IsGoingBackward(ref fittedXs))
                {
                    lockAgain = true;
                }
                else
                {
                    CreateAnchorPoints(ref random, numPoints, out xs, out ys);
                }
            }

            List<PointF> fittedEnvelope = new List<PointF>();
            for (int i = 0; i < fittingCount; i++)
            {
                fittedEnvelope.Add(new PointF(fittedXs[i], fittedYs[i]));
            }

            m_value = fittedEnvelope;
        }

        public override void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            // the writing step moved to VoiceFXModulator class
        }

        /// <summary>
        /// Output shape: &lt;EnvelopeParameter Name Type&gt; containing one &lt;Data Time
        /// Level/&gt; per point. Invariant culture keeps '.' as the decimal separator whatever the
        /// locale is.
        /// </summary>
        public override void Write(ref System.Xml.XmlTextWriter writer)
        {
            writer.WriteStartElement("EnvelopeParameter");

            writer.WriteAttributeString("Name", Name);
            writer.WriteAttributeString("Type", Type.ToString());

            foreach (PointF point in Envelope)
            {
                writer.WriteStartElement("Data");

                writer.WriteAttributeString("Time", point.X.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Level", point.Y.ToString(CultureInfo.InvariantCulture));

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Expects every child node to carry Time and Level attributes; a child without them makes
        /// the Attributes lookup fail. Name and Type are left unchanged.
        /// </summary>
        public override void Read(System.Xml.XmlNode node)
        {
            List<PointF> points = new List<PointF>();

            foreach (XmlNode pointNode in node.ChildNodes)
            {
                float x = float.Parse(pointNode.Attributes["Time"].Value, CultureInfo.InvariantCulture);
                float y = float.Parse(pointNode.Attributes["Level"].Value, CultureInfo.InvariantCulture);

                points.Add(new PointF(x, y));
            }

            Envelope = points;
        }

        /// <summary>
        /// Returns name, description, type and flags in the same order as the constructor's
        /// parameters.
        /// </summary>
        public override object[] GetConstructorParameterArray()
        {
            List<object> result = new List<object>();

            result.Add(m_name);
            result.Add(m_description);
            result.Add(m_type);
            result.Add(m_flags);

            return result.ToArray();
        }

        /// <summary>
        /// Arguments of any other Parameter type are ignored. Envelope is assigned by reference, so
        /// both objects share one point list afterwards.
        /// </summary>
        public override void SetDataFromParameter(Parameter parameter)
        {
            VoiceFXEnvelopeParameter temp = parameter as VoiceFXEnvelopeParameter;

            if (temp != null)
            {
                this.m_name = temp.m_name;
                this.m_description = temp.m_description;
                this.m_type = temp.m_type;
                this.m_defValue = temp.m_defValue;
                this.m_flags = temp.m_flags;
                this.Envelope = temp.Envelope;
            }
        }

        #region envelope utility

        /// <summary>
        /// Times are sorted so the anchors run left to right, then pinned to 0 and 1 so every
        /// envelope spans the full range. Levels stay unsorted in [0,1). With numPoints 2 the times
        /// are exactly [0, 1].
        /// </summary>
        private void CreateAnchorPoints(ref Random random, int numPoints, out float[] x, out float[] y)
        {
            x = new float[numPoints];
            y = new float[numPoints];

            for (int i = 0; i < numPoints; i++)
            {
                x[i] = (float)random.NextDouble();
                y[i] = (float)random.NextDouble();
            }

            Array.Sort(x);
            x[0] = 0f;
            x[numPoints - 1] = 1f;
        }

        /// <summary>
        /// Equal neighbouring times are allowed. For an empty array the int/uint comparison is done
        /// in long, so the loop is skipped and the result is false.
        /// </summary>
        private bool IsGoingBackward(ref float[] xs)
        {
            for (uint x = 0; x < xs.Length - 1; x++)
            {
                if (xs[x] > xs[x + 1])
                    return true;
            }

            return false;
        }

        #endregion
    }
}
