using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace GameSynth.Data
{
    /// <summary>
    /// A hand-drawn Impact surface profile: one height per pixel column of the editable segment,
    /// in pixels of the surface view.
    /// </summary>
    public class SurfaceHandDrawnData
    {
        public enum PointListType
        {
            Flat
        }

        private float[] m_heights = new float[0];
        // Last point of the stroke being drawn, so a fast stroke fills the columns it skips.
        private Point? m_lastPoint;

        public IEnumerable<PointF> PointListForDrawing
        {
            get { return m_heights.Select((y, x) => new PointF(x, y)); }
        }

        /// <summary>
        /// One column per pixel of the width; Flat puts every column at mid height.
        /// </summary>
        public void InitializePointList(PointListType type, Size size)
        {
            m_heights = new float[Math.Max(size.Width, 2)];
            for (int i = 0; i < m_heights.Length; i++)
            {
                m_heights[i] = size.Height / 2f;
            }
            m_lastPoint = null;
        }

        public void AddPoint(Point location, Size size)
        {
            if (m_heights.Length != Math.Max(size.Width, 2))
            {
                InitializePointList(PointListType.Flat, size);
            }
            Point point = new Point(Math.Max(0, Math.Min(location.X, m_heights.Length - 1)), Math.Max(0, Math.Min(location.Y, size.Height)));
            Point from = m_lastPoint ?? point;
            int step = (point.X >= from.X) ? 1 : -1;
            for (int x = from.X; x != point.X + step; x += step)
            {
                float t = (point.X == from.X) ? 1f : (float)(x - from.X) / (point.X - from.X);
                m_heights[x] = from.Y + t * (point.Y - from.Y);
            }
            m_lastPoint = point;
        }

        public void FinishUpdatePointList()
        {
            m_lastPoint = null;
        }

        /// <summary>
        /// The heights as levels from 0 (bottom of the view) to 1 (top).
        /// </summary>
        public float[] GetPatchPointList(int height)
        {
            return m_heights.Select(y => 1f - y / Math.Max(height, 1)).ToArray();
        }
    }
}
