/*
 * Holds a list of 2D points describing a curve and maps between X and Y by linear interpolation
 * along its segments. It can also write the points to binary or XML and read them back from XML.
 * The interpolation logic assumes the points are in ascending X order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Drawing;
using System.Globalization;

using GameSynth.Export;
using GameSynth.DSP;

namespace GameSynth.Data
{
    public class Curve
    {
        public PointF[] Data
        {
            get { return m_points; }
            set { m_points = value; }
        }

        /// <summary>
        /// Default curve is flat at 0.5 from X 0 to X 1.
        /// </summary>
        public Curve()
        {
            m_points = new PointF[2];
            m_points[0].X = 0.0f;
            m_points[0].Y = 0.5f;
            m_points[1].X = 1.0f;
            m_points[1].Y = 0.5f;
        }

        /// <summary>
        /// Copies each point into a new array so edits to one curve do not reach the other. A
        /// source with no points gets the flat default, and a null source leaves Data null.
        /// </summary>
        public Curve(Curve other)
        {
            if (other != null && (!other.Equals(this)))
            {
                if (other.m_points != null)
                {
                    m_points = new PointF[other.m_points.Length];
                    for (int i = 0; i < m_points.Length; ++i)
                    {
                        m_points[i] = new PointF(other.m_points[i].X, other.m_points[i].Y);
                    }
                }
                else
                {
                    m_points = new PointF[2];
                    m_points[0].X = 0.0f;
                    m_points[0].Y = 0.5f;
                    m_points[1].X = 1.0f;
                    m_points[1].Y = 0.5f;
                }
            }
        }

        /// <summary>
        /// Linear interpolation at X. It returns -1 when X is past the last point. An X below the
        /// first point also returns -1.
        /// </summary>
        public float GetYValue(float X)
        {
            for (uint nID = 0; nID < m_points.Length; ++nID)
            {
                if (X == m_points[nID].X)	// if X value is the same as X value of current point
                {
                    return m_points[nID].Y;
                }
                if (X < m_points[nID].X)
                {
                    if (nID == 0)
                    {
                        return -1.0f;
                    }
                    // Example: between (0,0) and (1,10), X = 0.25 gives 0 + 10 × 0.25 / 1 = 2.5.
                    return m_points[nID - 1].Y + (m_points[nID].Y - m_points[nID - 1].Y) * (X - m_points[nID - 1].X) / (m_points[nID].X - m_points[nID - 1].X);
                }
            }

            return -1.0f;
        }
        /// <summary>
        /// Returns X for the first rising or flat segment whose Y range contains Y. Falling
        /// segments never match. If nothing matches, it returns the X of the point whose Y is
        /// nearest, e.g. for (0,0),(1,1),(2,0) and Y = 2 the result is 1. An empty point array
        /// throws at m_points[0].
        /// </summary>
        public float GetXValue(float Y)
        {
            PointF kPoint = m_points[0];
            float fdy = Math.Abs(kPoint.Y - Y);
            float fNearX = kPoint.X;

            for (uint nID = 0; nID < m_points.Length - 1; nID++)
            {
                PointF kNextPoint = m_points[nID + 1];
                if (Y >= kPoint.Y && Y <= kNextPoint.Y)
                {
                    // A flat segment would divide by zero, so its left X is returned.
                    if (kNextPoint.Y == kPoint.Y)
                    {
                        return m_points[nID].X;
                    }
                    else
                    {
                        return Interpolation.Linear(m_points[nID].X, m_points[nID + 1].X, (Y - kPoint.Y) / (kNextPoint.Y - kPoint.Y));
                    }
                }
                float fNewdy = Math.Abs(kNextPoint.Y - Y);
                if (fNewdy < fdy)
                {
                    fdy = fNewdy;
                    fNearX = kNextPoint.X;
                }
                kPoint = kNextPoint;
            }

            return fNearX;
        }

        /// <summary>
        /// Writes a uint count followed by an X and Y float per point, 8 bytes per point, which
        /// AutomationCurve.CalculateBinarySize relies on.
        /// </summary>
        public void WriteBinary(ref EndianBinaryWriter writer, ref BinaryContext context)
        {
            writer.Write((uint)m_points.Length);
            foreach (PointF point in m_points)
            {
                writer.Write(point.X);
                writer.Write(point.Y);
            }
        }

        /// <summary>
        /// Each point is written as invariant-culture text "x,y", e.g. "0.5,1".
        /// </summary>
        public void Write(ref XmlTextWriter writer)
        {
            writer.WriteStartElement("Curve");
            foreach (PointF point in Data)
            {
                string px = point.X.ToString(CultureInfo.InvariantCulture);
                string py = point.Y.ToString(CultureInfo.InvariantCulture);
                XmlUtils.WriteElement("Data", px + "," + py);
            }
            writer.WriteEndElement();
        }
        /// <summary>
        /// Replaces all points with those under the Curve child, reading each one from its first
        /// attribute. SelectSingleNode returns null when there is no Curve child, so a missing
        /// element throws.
        /// </summary>
        public void Read(XmlNode node)
        {
            List<PointF> dataList = new List<PointF>();
            foreach (XmlNode curveNode in node.SelectSingleNode("Curve").ChildNodes)
            {
                string[] datas = curveNode.Attributes[0].Value.Split(',');
                dataList.Add(new PointF(Convert.ToSingle(datas[0], CultureInfo.InvariantCulture), Convert.ToSingle(datas[1], CultureInfo.InvariantCulture)));
            }
            Data = dataList.ToArray();
        }

        private PointF[] m_points;
    }
}
