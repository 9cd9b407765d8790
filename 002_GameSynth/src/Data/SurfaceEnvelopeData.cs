using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace GameSynth.Data
{
    /// <summary>
    /// The editable envelope of an Impact surface, in pixels of the surface view: the nodes, the
    /// node under the cursor, the selected node and a rubber-band multi-selection. The first and
    /// last nodes stay at the left and right edges.
    /// </summary>
    public class SurfaceEnvelopeData
    {
        public enum PresetNames
        {
            ExponentialAttackRelease,
            FadeOut,
            HalfSineRelease,
            HardExponentialRelease,
            ModulatedSine,
            SoftExponentialRelease
        }

        // Nodes are drawn 8 pixels wide; a click within this distance hits one.
        private const float NODE_HIT_RADIUS = 5f;

        private Point m_multiSelectStart;

        public List<PointF> PointList { get; private set; }
        public int SelectedNodeIndex { get; private set; }
        public int UnderCursorNodeIndex { get; private set; }
        public List<int> MultiSelectedIndexList { get; private set; }
        public Rectangle MultiSelectRectangle { get; private set; }

        public SurfaceEnvelopeData()
        {
            PointList = new List<PointF>();
            MultiSelectedIndexList = new List<int>();
            SelectedNodeIndex = -1;
            UnderCursorNodeIndex = -1;
            MultiSelectRectangle = Rectangle.Empty;
        }

        public void FindUnderCursorNode(Point location)
        {
            UnderCursorNodeIndex = FindNode(location);
        }

        /// <summary>
        /// A press on a node selects it; a press elsewhere starts a rubber-band selection.
        /// </summary>
        public void FindSelectNode(Point location)
        {
            SelectedNodeIndex = FindNode(location);
            if (SelectedNodeIndex == -1)
            {
                MultiSelectedIndexList.Clear();
                m_multiSelectStart = location;
                MultiSelectRectangle = new Rectangle(location, Size.Empty);
            }
        }

        /// <summary>
        /// Keeps the node inside the view and between its neighbours; the end nodes only move
        /// vertically.
        /// </summary>
        public void MoveSelectedNode(Size size, Point location)
        {
            if (SelectedNodeIndex < 0 || SelectedNodeIndex >= PointList.Count)
            {
                return;
            }
            float y = Math.Max(0, Math.Min(location.Y, size.Height));
            float x = PointList[SelectedNodeIndex].X;
            if (SelectedNodeIndex > 0 && SelectedNodeIndex < PointList.Count - 1)
            {
                x = Math.Max(PointList[SelectedNodeIndex - 1].X, Math.Min(location.X, PointList[SelectedNodeIndex + 1].X));
            }
            PointList[SelectedNodeIndex] = new PointF(x, y);
        }

        public void MultiSelectNodes(Point location)
        {
            int left = Math.Min(m_multiSelectStart.X, location.X);
            int top = Math.Min(m_multiSelectStart.Y, location.Y);
            MultiSelectRectangle = new Rectangle(left, top, Math.Abs(location.X - m_multiSelectStart.X), Math.Abs(location.Y - m_multiSelectStart.Y));
            MultiSelectedIndexList.Clear();
            for (int i = 0; i < PointList.Count; i++)
            {
                if (((RectangleF)MultiSelectRectangle).Contains(PointList[i]))
                {
                    MultiSelectedIndexList.Add(i);
                }
            }
        }

        public void FinishMultiSelect()
        {
            MultiSelectRectangle = Rectangle.Empty;
        }

        /// <summary>
        /// A double click on an inner node removes it, elsewhere adds a node. Returns true when the
        /// list changed.
        /// </summary>
        public bool AddOrRemoveNode(Size size, Point location)
        {
            int index = FindNode(location);
            if (index != -1)
            {
                if (index == 0 || index == PointList.Count - 1)
                {
                    return false;
                }
                PointList.RemoveAt(index);
                ClearSelection();
                return true;
            }
            if (location.X < 0 || location.X > size.Width || location.Y < 0 || location.Y > size.Height)
            {
                return false;
            }
            AddNode(location);
            return true;
        }

        /// <summary>
        /// Inserts the node in x order, between the end nodes.
        /// </summary>
        public void AddNode(Point location)
        {
            int index = PointList.FindIndex(p => p.X > location.X);
            if (index == -1)
            {
                index = Math.Max(0, PointList.Count - 1);
            }
            if (index == 0 && PointList.Count > 0)
            {
                index = 1;
            }
            PointList.Insert(Math.Min(index, PointList.Count), location);
            ClearSelection();
        }

        /// <summary>
        /// Removes the selected and multi-selected nodes, except the end nodes.
        /// </summary>
        public void RemoveNodes()
        {
            List<int> indices = new List<int>(MultiSelectedIndexList);
            if (SelectedNodeIndex != -1)
            {
                indices.Add(SelectedNodeIndex);
            }
            foreach (int index in indices.Distinct().OrderByDescending(i => i))
            {
                if (index > 0 && index < PointList.Count - 1)
                {
                    PointList.RemoveAt(index);
                }
            }
            ClearSelection();
        }

        /// <summary>
        /// Replaces the nodes with a preset curve stretched over the view (level 1 at the top).
        /// </summary>
        public void SetPresetEnvelope(Size size, PresetNames preset)
        {
            PointF[] curve;
            switch (preset)
            {
                case PresetNames.ExponentialAttackRelease: curve = EnvelopeUtils.Presets.ExponentialAttackRelease(); break;
                case PresetNames.HalfSineRelease: curve = EnvelopeUtils.Presets.HalfSineRelease(); break;
                case PresetNames.HardExponentialRelease: curve = EnvelopeUtils.Presets.HardExponentialRelease(); break;
                case PresetNames.ModulatedSine: curve = EnvelopeUtils.Presets.ModulatedSine(); break;
                case PresetNames.SoftExponentialRelease: curve = EnvelopeUtils.Presets.SoftExponentialRelease(); break;
                default: curve = EnvelopeUtils.Presets.FadeOut(); break;
            }
            PointList = curve.Select(p => new PointF(p.X * size.Width, (1f - p.Y) * size.Height)).ToList();
            ClearSelection();
        }

        private int FindNode(Point location)
        {
            for (int i = 0; i < PointList.Count; i++)
            {
                float dx = PointList[i].X - location.X;
                float dy = PointList[i].Y - location.Y;
                if (dx * dx + dy * dy <= NODE_HIT_RADIUS * NODE_HIT_RADIUS)
                {
                    return i;
                }
            }
            return -1;
        }

        private void ClearSelection()
        {
            SelectedNodeIndex = -1;
            UnderCursorNodeIndex = -1;
            MultiSelectedIndexList.Clear();
        }
    }
}
