/*
 * Provides a WinForms editor for one envelope curve whose nodes live in normalized space, X and Y
 * both from 0 to 1 with Y pointing up, mapped onto a pixel drawing area inset from the control's
 * edges. An EnvelopeCurveData holds the node list plus the single-selected and hovered node, and a
 * MultiSelectionData holds the rectangle, multi-selection and group-move state. Mouse and key
 * handlers turn input into calls on those two objects, then repaint; OnPaint draws the grid, the
 * filled curve, the selection rectangle and a time/value readout. Points enter through the
 * EnvelopeData setter, which rebuilds both objects, and leave through its getter. The first and
 * last nodes cannot be removed and are pinned to X 0 and 1, while every node between them is kept
 * sorted by X and clamped strictly between its neighbours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GameSynth.Controls.EnvelopeModuleEditor
{
    /// <summary>
    /// The control owns one curve and one selection state at a time, and most public methods act on
    /// m_editTarget without a null check, so EnvelopeData must be assigned before they are called.
    /// </summary>
    public class EnvelopeModuleGridView : UserControl
    {
        /// <summary>
        /// Sentinel for "no node" in the selected and hovered index fields; it equals
        /// uint.MaxValue, so it can only collide with a real node index after the node counter
        /// wraps.
        /// </summary>
        private const uint NOT_NODE_INDEX = 0xFFFFFFFF;                     //NodeListとして無効値になる
        /// <summary>
        /// Used both to draw each node as a circle of twice this size and as the half-size of the
        /// square hit box in FindUnderCursorNode.
        /// </summary>
        private const float RADIUS_NODE = 4.0f;                             //表示するNodeの半径
        private const float PEN_WIDTH_CURVE = 2.0f;                         //Curveを表示するときのペンの太さ
        private const float PEN_WIDTH_NODE_CIRCLE_EDGE = 1.0f;              //Nodeを表す円の輪郭の太さ
        /// <summary>
        /// One arrow-key press moves a node by 0.01 in normalized units, which is one hundredth of
        /// the drawing area's width or height.
        /// </summary>
        private const float KEYBORD_INCREMENT_VALUE = 0.01f;                //キーボードで移動させる時加減する比率
        /// <summary>
        /// Up adds to Y and Down subtracts from it, because node space has Y pointing up, unlike
        /// screen pixels.
        /// </summary>
        public enum KeybordMoveKind
        {
            Left, Right, Up, Down,
        }

        /// <summary>
        /// One envelope point in normalized coordinates. Index is a stable identity assigned by a
        /// counter and is not the node's position in the list, so all lookups go by Index.
        /// </summary>
        public class Node : EnvelopeUtils.IEnvelopeNode
        {
            private uint m_index = 0xFFFFFFFF;
            private PointF m_position = PointF.Empty;

            private bool m_bRemovable = true;
            private bool m_bMovable = true;
            /// <summary>
            /// When false, the Position setter keeps the old X and only Y can change; the curve's
            /// first and last nodes are built this way.
            /// </summary>
            private bool m_bXPositionMovable = true;            //左・右端で動かせなくなるマジック

            /// <summary>
            /// Neighbour-based X limits written by SetMinMaxXPosition; until then the defaults
            /// leave only the 0..1 clamp in force.
            /// </summary>
            private float m_minimumXPosition = float.MinValue;
            private float m_maximumXPosition = float.MaxValue;

            public uint Index { get { return m_index; } }
            public PointF Position
            {
                get { return m_position; }
                // X is replaced only for movable nodes, and both axes are then clamped. For
                // example, setting (1.3, -0.2) on a movable node with no neighbour limits gives
                // (1, 0).
                set
                {
                    if (m_bXPositionMovable)
                    {
                        m_position.X = value.X;
                    }
                    m_position.Y = value.Y;
                    CheckPositionValue();
                }
            }
            public bool CanRemoving { get { return m_bRemovable; } }
            public bool CanMoving { get { return m_bMovable; } }
            public bool CanReplacingXPosition { get { return m_bXPositionMovable; } }
            public float MaxXPosition { get { return m_maximumXPosition; } }
            public float MinXPosition { get { return m_minimumXPosition; } }

            /// <summary>
            /// Position is assigned before m_bXPositionMovable is stored, so even a pinned node
            /// takes its X from the constructor argument; at this point only the 0..1 clamp
            /// applies, since no min/max limits are set yet.
            /// </summary>
            public Node(uint index, PointF position, bool bRemovable = true, bool bXPosMovable = true)
            {
                m_index = index;
                this.Position = position;

                m_bRemovable = bRemovable;
                m_bXPositionMovable = bXPosMovable;
            }

            /// <summary>
            /// Only stores the limits; the current position is not re-clamped until the next
            /// Position assignment.
            /// </summary>
            public void SetMinMaxXPosition(float minX, float maxX)
            {
                m_minimumXPosition = minX;
                m_maximumXPosition = maxX;
            }


            /// <summary>
            /// Clamps X to 0..1 first and then to the neighbour limits, so the limits win. For
            /// example, X=1.2 with limits 0.3..0.5 becomes 1 and then 0.5. The limit clamp also
            /// runs when X was not replaced, so a pinned node given limits (0,0) snaps to X=0 on
            /// its next Position set. Y is only kept within 0..1.
            /// </summary>
            private void CheckPositionValue()
            {
                if (m_position.X < 0)
                {
                    m_position.X = 0;
                }
                else if (m_position.X > 1)
                {
                    m_position.X = 1;
                }
                if (m_position.X < m_minimumXPosition)
                {
                    m_position.X = m_minimumXPosition;
                }
                else if (m_position.X > m_maximumXPosition)
                {
                    m_position.X = m_maximumXPosition;
                }


                if (m_position.Y < 0)
                {
                    m_position.Y = 0;
                }
                else if (m_position.Y > 1)
                {
                    m_position.Y = 1;
                }
            }
        }

        /// <summary>
        /// Selection state machine with modes None, Rectangle, AddRectangle, Selected and Move. The
        /// rectangle is in client pixels, the move points are normalized, and the index lists hold
        /// node Index values rather than list positions.
        /// </summary>
        public class MultiSelectionData : EnvelopeUtils.IMultiSelections
        {
            private EnvelopeUtils.MultiSelectionsMode m_mode;
            private RectangleF m_rectangle = RectangleF.Empty;
            private List<uint> m_selectedIndexList;

            /// <summary>
            /// Collects the nodes inside the current Ctrl-drag rectangle; OnMouseUp merges it into
            /// m_selectedIndexList, so the earlier selection stays intact while dragging.
            /// </summary>
            private List<uint> m_tempSelectedIndexList;         //AddSelect用というか、AddSelectのときだけ参照する

            /// <summary>
            /// Anchor and current corner of the drag rectangle, both in client pixels.
            /// </summary>
            private PointF m_rectStartLocation = PointF.Empty;
            private PointF m_rectEndLocation = PointF.Empty;
            /// <summary>
            /// The latest and the previous mouse positions of a group move, normalized;
            /// SetNewMoveStart shifts them along.
            /// </summary>
            private PointF m_moveStartPosition = PointF.Empty;
            private PointF m_moveEndPosition = PointF.Empty;

            public EnvelopeUtils.MultiSelectionsMode Mode
            {
                get { return m_mode; }
                // The setter has side effects. Leaving Move for Selected zeroes the move points,
                // any mode other than Rectangle (including AddRectangle) clears the rectangle and
                // its anchor, and None empties the selection list.
                set
                {
                    if ((m_mode == EnvelopeUtils.MultiSelectionsMode.Move) && (value == EnvelopeUtils.MultiSelectionsMode.Selected))
                    {
                        m_moveStartPosition = Point.Empty;
                        m_moveEndPosition = Point.Empty;
                    }

                    m_mode = value;
                    if (m_mode != EnvelopeUtils.MultiSelectionsMode.Rectangle)
                    {
                        m_rectangle = RectangleF.Empty;
                        m_rectStartLocation = PointF.Empty;
                        m_rectEndLocation = PointF.Empty;
                    }

                    if (m_mode == EnvelopeUtils.MultiSelectionsMode.None)
                    {
                        m_selectedIndexList.Clear();
                    }
                }
            }
            /// <summary>
            /// Normalized form of the drag rectangle built by SetRectangleSize, with non-negative
            /// width and height.
            /// </summary>
            public RectangleF Rectangle { get { return m_rectangle; } }
            /// <summary>
            /// Returns the live list; the control adds and removes indices on it directly.
            /// </summary>
            public List<uint> SelectedIndexList
            {
                get { return m_selectedIndexList; }
                set { m_selectedIndexList = value; }
            }
            /// <summary>
            /// Seeds the first point of a group move, in normalized coordinates.
            /// </summary>
            public PointF MoveStart
            {
                set { m_moveStartPosition = value; }
            }
            /// <summary>
            /// After SetNewMoveStart, "start" holds the newest mouse point and "end" the previous
            /// one, so this is the movement since the last mouse event. For example, a previous X
            /// of 0.40 and a new X of 0.45 give a delta of +0.05.
            /// </summary>
            public PointF RelativePositionAddValue
            {
                get
                {
                    float xDelta = m_moveStartPosition.X - m_moveEndPosition.X;
                    float yDelta = m_moveStartPosition.Y - m_moveEndPosition.Y;

                    return new PointF(xDelta, yDelta);
                }
            }

            /// <summary>
            /// Read and written only in AddRectangle handling: filled during the drag, merged on
            /// mouse up and tested when drawing node edges.
            /// </summary>
            public List<uint> TempSelectedIndexList
            {
                get { return m_tempSelectedIndexList; }
                set { m_tempSelectedIndexList = value; }
            }


            public MultiSelectionData()
            {
                m_mode = EnvelopeUtils.MultiSelectionsMode.None;
                m_selectedIndexList = new List<uint>();
                m_tempSelectedIndexList = new List<uint>();
            }

            /// <summary>
            /// Records the rectangle's anchor; it must be called after the mode is set, because the
            /// Mode setter clears the anchor for every mode except Rectangle.
            /// </summary>
            public void SetRectangleLocation(PointF mouseLocation)
            {
                m_rectStartLocation = mouseLocation;
            }
            /// <summary>
            /// Builds a rectangle that works for a drag in any direction. For example, anchor
            /// (100,50) and mouse (60,80) give X=60, Y=50, Width=40, Height=30.
            /// </summary>
            public void SetRectangleSize(PointF mouseLocation)
            {
                m_rectEndLocation = mouseLocation;
                m_rectangle.X = (m_rectStartLocation.X <= m_rectEndLocation.X) ? m_rectStartLocation.X : m_rectEndLocation.X;
                m_rectangle.Y = (m_rectStartLocation.Y <= m_rectEndLocation.Y) ? m_rectStartLocation.Y : m_rectEndLocation.Y;
                m_rectangle.Width = Math.Abs(m_rectEndLocation.X - m_rectStartLocation.X);
                m_rectangle.Height = Math.Abs(m_rectEndLocation.Y - m_rectStartLocation.Y);
            }

            /// <summary>
            /// Moves the previous "start" into "end" before storing the new point, which is what
            /// makes RelativePositionAddValue a per-event delta.
            /// </summary>
            public void SetNewMoveStart(PointF newPosition)
            {
                m_moveEndPosition = m_moveStartPosition;
                m_moveStartPosition = newPosition;
            }
        }

        /// <summary>
        /// The node list and single-node state of one curve. The list is kept as the first pinned
        /// node, then the interior nodes in ascending X, then the last pinned node; sorting and
        /// insertion rely on this order.
        /// </summary>
        public class EnvelopeCurveData
        {
            private string m_parameterName = string.Empty;
            private Color m_color = Color.White;

            private List<Node> m_nodeList;

            /// <summary>
            /// Hovered node, refreshed by FindUnderCursorNode and reset to NOT_NODE_INDEX after
            /// removals.
            /// </summary>
            private uint m_underCursorNodeIndex = 0xFFFFFFFF;
            private uint m_selectedNodeIndex = 0xFFFFFFFF;
            /// <summary>
            /// The pinned end nodes are tracked by Index, so PickFirstAndLast can pull them out of
            /// the list and put them back around the sorted interior.
            /// </summary>
            private uint m_firstNodeIndex = 0xFFFFFFFF;
            private uint m_lastNodeIndex = 0xFFFFFFFF;

            private bool m_bDrawing = true;

            /// <summary>
            /// Drag flag read by OnMouseMove; the SelectedNodeIndex setter turns it on for any real
            /// index, so selecting a node with the mouse starts a drag immediately.
            /// </summary>
            private bool m_bMoveSelectedNode;
            /// <summary>
            /// Source of new node indices. It only ever increases, survives SetCurve, and so never
            /// reuses the index of a removed node.
            /// </summary>
            private uint m_nodeCount;

            public string ParameterName { get { return m_parameterName; } }
            public Color Color { get { return m_color; } set { m_color = value; } }
            public List<Node> NodeList { get { return m_nodeList; } set { m_nodeList = value; } }
            /// <summary>
            /// Positions in list order, copied into a new array on each call.
            /// </summary>
            public PointF[] PointArray { get { return m_nodeList.Select(node => node.Position).ToArray(); } }

            public bool Drawing { get { return m_bDrawing; } set { m_bDrawing = value; } }
            public uint SelectedNodeIndex {
                get { return m_selectedNodeIndex; }
                // AddNode and InitializeNodeList write m_selectedNodeIndex directly and bypass
                // this setter, so they leave the drag flag unchanged.
                set
                {
                    m_selectedNodeIndex = value;
                    if (m_selectedNodeIndex != NOT_NODE_INDEX)
                    {
                        m_bMoveSelectedNode = true;
                    }
                    else
                    {
                        m_bMoveSelectedNode = false;
                    }
                }
            }
            public uint UnderCursorNodeIndex { get { return m_underCursorNodeIndex; } }
            public bool MovingSlectedNode { get { return m_bMoveSelectedNode; } set { m_bMoveSelectedNode = value; } }

            /// <summary>
            /// Yellow replaces the field's white default; the list is built through
            /// InitializeNodeList, which needs at least one point.
            /// </summary>
            public EnvelopeCurveData(List<PointF> envelopeData)
            {
                m_color = System.Drawing.Color.Yellow;
                InitializeNodeList(envelopeData.ToArray());
            }

            /// <summary>
            /// Draws nothing when Drawing is off; node circles are drawn only together with the
            /// curve's black edge.
            /// </summary>
            public void Draw(Graphics g, RectangleF drawingArea, MultiSelectionData multiSelectionData, bool drawLineEdge, Rectangle rectClient)
            {
                if (!m_bDrawing)
                {
                    return;
                }

                DrawCurve(g, drawingArea, drawLineEdge, rectClient);

                if (drawLineEdge)
                {
                    DrawNodes(g, drawingArea, multiSelectionData);
                }
            }

            /// <summary>
            /// The mouse is converted to clamped normalized space and back to pixels, so a pointer
            /// outside the drawing area is tested as if it were on the area's edge. The hit box is
            /// a square of twice the radius whose top-left is the node centre minus the radius. The
            /// first matching node in list order wins, and the result is stored as the hovered
            /// node.
            /// </summary>
            public uint FindUnderCursorNode(Point mousePos, RectangleF drawingArea)
            {
                PointF pos = GetNodePositionFromMousePosition(mousePos, drawingArea);
                pos = GetRealPosition(pos, drawingArea, false);

                m_underCursorNodeIndex = NOT_NODE_INDEX;

                foreach (var node in m_nodeList)
                {
                    PointF testPos = GetRealPosition(node.Position, drawingArea, true);
                    RectangleF rect = new RectangleF(testPos.X, testPos.Y, RADIUS_NODE * 2, RADIUS_NODE * 2);

                    if (rect.Contains(pos))
                    {
                        m_underCursorNodeIndex = node.Index;
                        break;
                    }
                }

                return m_underCursorNodeIndex;
            }

            /// <summary>
            /// Removes the pinned first and last nodes from the list so the caller can sort or
            /// insert among the interior nodes, and fixes their X limits to 0 and 1. The caller
            /// must put them back at the ends. The backward loop does not stop at a match, so every
            /// node with the last index is taken out.
            /// </summary>
            private void PickFirstAndLast(List<Node> nodes, out Node first, out Node last)
            {
                first = null;
                last = null;

                for (int ci = 0; ci < nodes.Count; ++ci)
                {
                    if (nodes[ci].Index == m_firstNodeIndex)
                    {
                        first = nodes[ci];
                        first.SetMinMaxXPosition(0, 0);
                        nodes.RemoveAt(ci);
                        break;
                    }
                }
                for (int ci = nodes.Count - 1; 0 <= ci; --ci)
                {
                    if (nodes[ci].Index == m_lastNodeIndex)
                    {
                        last = nodes[ci];
                        last.SetMinMaxXPosition(1, 1);
                        nodes.RemoveAt(ci);
                    }
                }
            }

            /// <summary>
            /// Places a new interior node by binary search on X while the pinned ends are out of
            /// the list. For example, interior Xs [0.2, 0.5, 0.8] and a new X of 0.6 narrow the
            /// range to first=1, last=2; since 0.5 &lt; 0.6 the node goes in at 2, giving [0.2,
            /// 0.5, 0.6, 0.8].
            /// </summary>
            private void InsertNode(List<Node> nodes, Node node)
            {
                Node first, last;
                PickFirstAndLast(nodes, out first, out last);

                if (nodes.Count == 0)
                {
                    nodes.Add(node);
                }
                else if (nodes.Count == 1)
                {
                    if (nodes[0].Position.X <= node.Position.X)
                    {
                        nodes.Add(node);
                    }
                    else
                    {
                        nodes.Insert(0, node);
                    }
                }
                else
                {

                    int last_idx = nodes.Count;
                    int first_idx = 0;
                    int target_idx;
                    float val = node.Position.X;

                    //サーチ範囲が１要素になるまで
                    while (last_idx > first_idx + 1)
                    {
                        target_idx = (first_idx + last_idx) / 2;
                        if (nodes[target_idx].Position.X > val)
                        {
                            last_idx = target_idx;
                        }
                        else
                        {
                            first_idx = target_idx;
                        }
                    }

                    // last_idx equals Count only when no interior X is greater than the new one,
                    // for example 0.9 against [0.2, 0.5, 0.8], so the node goes at the end.
                    if (last_idx == nodes.Count)
                    {
                        //リストの最後
                        nodes.Add(node);
                    }
                    else
                    {
                        // A node equal in X to its left neighbour is placed before it; for a value
                        // below every element, such as 0.1, last_idx stays 1 and the node is
                        // inserted at 0.
                        int next_idx = (nodes[last_idx - 1].Position.X < val) ? last_idx : last_idx - 1;
                        nodes.Insert(next_idx, node);
                    }
                    
                }

                // The ends are re-added to m_nodeList rather than to the nodes parameter; every
                // caller passes m_nodeList. Limits are then recomputed because the new node
                // changes its neighbours' ranges.
                if (first != null)
                {
                    m_nodeList.Insert(0, first);
                }
                if (last != null)
                {
                    m_nodeList.Add(last);
                }
                SetMinMaxXPositionToEachNode();
            }

            /// <summary>
            /// The new node is removable and movable in X, and it becomes the selected node through
            /// the field, so no drag starts. Its neighbour limits are set only after insertion, so
            /// its initial X is clamped to 0..1 alone.
            /// </summary>
            public void AddNode(Point mousePos, RectangleF drawingArea)
            {
                uint newIndex = m_nodeCount++;
                InsertNode(m_nodeList, new Node(newIndex, GetNodePositionFromMousePosition(mousePos, drawingArea)));

                m_selectedNodeIndex = newIndex;
            }

            /// <summary>
            /// Only a removable node with the given Index is taken out; an unknown or pinned index
            /// changes nothing and keeps the selection. Removing inside the foreach is allowed only
            /// because the loop breaks right after.
            /// </summary>
            public void RemoveNode(uint nodeIndex)
            {
                foreach (var node in m_nodeList)
                {
                    if (node.Index != nodeIndex)
                    {
                        continue;
                    }

                    //最初・最後のノード（自由度を下げるために）や編集不可フラグが立っているノードは
                    if (node.CanRemoving == false)
                    {
                        continue;
                    }

                    Node findedNode = node;
                    m_nodeList.Remove(findedNode);

                    SortingNodeList();

                    // Clears the selection through the property, which also stops any drag, and
                    // drops the hover index, which no longer matches a node.
                    SelectedNodeIndex = NOT_NODE_INDEX;
                    m_underCursorNodeIndex = NOT_NODE_INDEX;
                    break;
                }
            }

            /// <summary>
            /// Called on each mouse move during a rectangle drag, and rebuilds its target list from
            /// scratch every time. Rectangle mode rewrites SelectedIndexList, while AddRectangle
            /// writes only the temporary list. Each node's centre pixel, without the radius, is
            /// tested against the rectangle. Other modes change no list.
            /// </summary>
            public void FindNodesForMultiSelection(MultiSelectionData multiSelectionData, RectangleF drawingArea)
            {
                if (multiSelectionData.Mode == EnvelopeUtils.MultiSelectionsMode.Rectangle)
                {
                    multiSelectionData.SelectedIndexList.Clear();
                }
                else if (multiSelectionData.Mode == EnvelopeUtils.MultiSelectionsMode.AddRectangle)
                {
                    multiSelectionData.TempSelectedIndexList.Clear();
                }

                foreach (var node in m_nodeList)
                {
                    PointF realPos = GetRealPosition(node.Position, drawingArea, false);
                    if (multiSelectionData.Rectangle.Contains(realPos))
                    {
                        if (multiSelectionData.Mode == EnvelopeUtils.MultiSelectionsMode.Rectangle)
                        {
                            multiSelectionData.SelectedIndexList.Add(node.Index);
                        }
                        else if (multiSelectionData.Mode == EnvelopeUtils.MultiSelectionsMode.AddRectangle)
                        {
                            multiSelectionData.TempSelectedIndexList.Add(node.Index);
                        }
                    }
                }
            }

            /// <summary>
            /// Acts only in Selected mode. Pinned nodes are skipped, and the inner break removes at
            /// most one node per selected index. Setting Mode to None at the end also empties the
            /// selection list.
            /// </summary>
            public void RemoveAllFromMultiSelected(MultiSelectionData multiSelectionData)
            {
                if (multiSelectionData.Mode == EnvelopeUtils.MultiSelectionsMode.Selected)
                {
                    foreach (var idx in multiSelectionData.SelectedIndexList)
                    {
                        for (int nl = 0; nl < m_nodeList.Count; ++nl)
                        {
                            if ((m_nodeList[nl].Index == idx)
                                && (m_nodeList[nl].CanRemoving == true))
                            {
                                m_nodeList.RemoveAt(nl);
                                break;
                            }
                        }
                    }

                    SortingNodeList();

                    SelectedNodeIndex = NOT_NODE_INDEX;
                    m_underCursorNodeIndex = NOT_NODE_INDEX;

                    multiSelectionData.Mode = EnvelopeUtils.MultiSelectionsMode.None;
                }
            }

            /// <summary>
            /// Requires SelectedNodeIndex to name a node in the list, since Single throws
            /// otherwise. The Position setter's neighbour limits stop a dragged node from passing
            /// its neighbours, and the limits are then recomputed around its new X.
            /// </summary>
            public void MoveNodePosition(Point mousePos, RectangleF drawingArea)
            {
                Node selectedNode = m_nodeList.Single(node => node.Index == m_selectedNodeIndex);
                selectedNode.Position = GetNodePositionFromMousePosition(mousePos, drawingArea);
                SetMinMaxXPositionToEachNode();
            }

            /// <summary>
            /// Same precondition as the mouse overload. A pinned end node ignores Left and Right
            /// because its X is not replaced.
            /// </summary>
            public void MoveNodePosition(KeybordMoveKind direction)
            {
                Node selectedNode = m_nodeList.Single(node => node.Index == m_selectedNodeIndex);
                PointF selectedNodePosition = selectedNode.Position;
                switch (direction)
                {
                    case KeybordMoveKind.Left:
                        selectedNode.Position = new PointF(selectedNodePosition.X - KEYBORD_INCREMENT_VALUE, selectedNodePosition.Y);
                        break;
                    case KeybordMoveKind.Right:
                        selectedNode.Position = new PointF(selectedNodePosition.X + KEYBORD_INCREMENT_VALUE, selectedNodePosition.Y);
                        break;
                    case KeybordMoveKind.Up:
                        selectedNode.Position = new PointF(selectedNodePosition.X, selectedNodePosition.Y + KEYBORD_INCREMENT_VALUE);
                        break;
                    case KeybordMoveKind.Down:
                        selectedNode.Position = new PointF(selectedNodePosition.X, selectedNodePosition.Y - KEYBORD_INCREMENT_VALUE);
                        break;
                    default:
                        break;
                }
                SetMinMaxXPositionToEachNode();
            }

            /// <summary>
            /// Applies the per-event mouse delta to each selected node. Indices not found are
            /// skipped by the empty catch. Limits are recomputed only after the loop, so each node
            /// is bounded by its neighbours' old positions. For example, selected nodes at 0.3 and
            /// 0.4 moved by +0.2: if 0.3 is processed first it stops just below 0.4, while 0.4 can
            /// reach 0.6.
            /// </summary>
            public void MoveNodesPosition(List<uint> selectedNodeList, PointF addValue)
            {
                foreach (var index in selectedNodeList)
                {
                    try
                    {
                        Node node = m_nodeList.Single(n => n.Index == index);
                        node.Position = new PointF(node.Position.X + addValue.X, node.Position.Y + addValue.Y);
                    }
                    catch { }
                }
                SetMinMaxXPositionToEachNode();
            }

            /// <summary>
            /// Does nothing unless the mode is Selected. Horizontal steps recompute limits after
            /// every node so the next node sees its neighbour's new X, while vertical steps leave
            /// the limits as they are. Unlike the mouse overload, a missing index throws here.
            /// </summary>
            public void MoveNodesPosition(List<uint> selectedNodeList, EnvelopeUtils.MultiSelectionsMode mode, KeybordMoveKind direction)
            {
                if (mode == EnvelopeUtils.MultiSelectionsMode.Selected)
                {
                    foreach (var index in selectedNodeList)
                    {
                        Node node = m_nodeList.Single(n => n.Index == index);
                        PointF oldPos = node.Position;

                        switch (direction)
                        {
                            case KeybordMoveKind.Left:
                                node.Position = new PointF(oldPos.X - KEYBORD_INCREMENT_VALUE, oldPos.Y);
                                SetMinMaxXPositionToEachNode();
                                break;
                            case KeybordMoveKind.Right:
                                node.Position = new PointF(oldPos.X + KEYBORD_INCREMENT_VALUE, oldPos.Y);
                                SetMinMaxXPositionToEachNode();
                                break;
                            case KeybordMoveKind.Up:
                                node.Position = new PointF(oldPos.X, oldPos.Y + KEYBORD_INCREMENT_VALUE);
                                break;
                            case KeybordMoveKind.Down:
                                node.Position = new PointF(oldPos.X, oldPos.Y - KEYBORD_INCREMENT_VALUE);
                                break;
                        }

                    }
                }
            }

            /// <summary>
            /// A null list targets every node. The targets are set to the mean Y of their own
            /// heights, for example 0.2, 0.4 and 0.9 give 0.5, unless a single node is selected, in
            /// which case that node's Y is used even if it is not in the list. An empty list makes
            /// the mean 0/0, but the final loop then changes nothing.
            /// </summary>
            public void AlingnHeight(List<uint> targetNodeIndexList = null)
            {
                if (targetNodeIndexList == null)
                {
                    targetNodeIndexList = new List<uint>();
                    foreach (var node in m_nodeList)
                    {
                        targetNodeIndexList.Add(node.Index);
                    }
                }

                var heightAverage = 0.0f;
                foreach (var idx in targetNodeIndexList)
                {
                    heightAverage += m_nodeList.Single(node => (node.Index == idx)).Position.Y;
                }
                heightAverage /= targetNodeIndexList.Count;

                if (m_selectedNodeIndex != NOT_NODE_INDEX)
                {
                    heightAverage = m_nodeList.Single(node => (node.Index == m_selectedNodeIndex)).Position.Y;
                }

                foreach (var idx in targetNodeIndexList)
                {
                    // X is passed through unchanged, and the Position setter ignores it anyway for
                    // pinned nodes.
                    m_nodeList.Single(node => (node.Index == idx)).Position = new PointF(m_nodeList.Single(node => (node.Index == idx)).Position.X, heightAverage);
                }
            }

            /// <summary>
            /// Exposes the nodes as EnvelopeUtils.IEnvelopeNode so EnvelopeUtils can choose the
            /// target indices and X range, compute the positions for that many nodes and write them
            /// back. The list is re-sorted afterwards because the written positions may change the
            /// X order.
            /// </summary>
            public void EvenlyHorizontal(List<uint> targetNodeIndexList = null)
            {
                List<EnvelopeUtils.IEnvelopeNode> list = m_nodeList.ToList<EnvelopeUtils.IEnvelopeNode>();
                float min;
                float max;
                List<int> indices; 
                // first find target(s)
                indices = EnvelopeUtils.FindSelectedRange(list, targetNodeIndexList, out min, out max);
                // get even pos
                float[] positions = EnvelopeUtils.GetEvenPositions(min, max, indices.Count);
                // SET 
                EnvelopeUtils.SetNodePositions(list, indices, positions);
                SortingNodeList();
            }

            /// <summary>
            /// Mirrors X and reverses the order so the result is still in ascending X. For example,
            /// Xs [0, 0.3, 1] become [0, 0.7, 1], with the node that was at 0.3 keeping its Y at
            /// 0.7. The list is rebuilt through SetCurve, so every node gets a new Index.
            /// </summary>
            public void FlipX()
            {
                PointF[] newPositions = new PointF[m_nodeList.Count];
                for (int index = 0; index < newPositions.Length; ++index)
                {
                    newPositions[index].X = 1.0f - m_nodeList[(m_nodeList.Count - 1) - index].Position.X;
                    newPositions[index].Y = m_nodeList[(m_nodeList.Count - 1) - index].Position.Y;
                }

                SetCurve(newPositions);
            }
            /// <summary>
            /// Mirrors Y in place, keeping every Index. A pinned end whose limits are already set
            /// is also re-clamped to X 0 or 1 by the Position setter.
            /// </summary>
            public void FlipY()
            {
                foreach (var node in m_nodeList)
                {
                    PointF newPos = node.Position;
                    newPos.Y = 1.0f - newPos.Y;

                    node.Position = newPos;
                }

                SortingNodeList();
            }

            /// <summary>
            /// Replaces all nodes; old indices stop existing, so callers also clear any selection
            /// that refers to them.
            /// </summary>
            public void SetCurve(PointF[] curve)
            {
                InitializeNodeList(curve);
            }

            /// <summary>
            /// A point is pinned when it equals the array's first or last point by value, so an
            /// interior point that duplicates an end point is pinned too. An empty array makes
            /// First() throw, so at least one point is required. New indices continue from
            /// m_nodeCount.
            /// </summary>
            private void InitializeNodeList(PointF[] pointArray)
            {
                m_nodeList = new List<EnvelopeModuleGridView.Node>();

                foreach (var point in pointArray)
                {
                    if ((pointArray.First() == point) || (pointArray.Last() == point))
                    {
                        m_nodeList.Add(new Node(m_nodeCount++, point, false, false));
                    }
                    else
                    {
                        m_nodeList.Add(new Node(m_nodeCount++, point));
                    }

                }

                // The first and last pinned nodes in list order become the tracked ends; other
                // pinned duplicates stay in the interior.
                m_firstNodeIndex = m_nodeList.First(node => ((node.CanRemoving == false) && (node.CanReplacingXPosition == false))).Index;
                m_lastNodeIndex = m_nodeList.Last(node => ((node.CanRemoving == false) && (node.CanReplacingXPosition == false))).Index;

                m_selectedNodeIndex = NOT_NODE_INDEX;
                SortingNodeList();
            }

            private void SwapNodes(List<Node> nodes, int lhs, int rhs)
            {
                Node tmp = nodes[lhs];
                nodes[lhs] = nodes[rhs];
                nodes[rhs] = tmp;
            }

            /// <summary>
            /// Takes the ends out, runs an exchange sort on X over the interior only, then re-adds
            /// the ends, so the ends never move from positions 0 and Count-1.
            /// </summary>
            private void SortingNodeList()
            {
                Node first = null;
                Node last = null;

                PickFirstAndLast(m_nodeList, out first, out last);

                //最初と最後尾はあるという前提
                for (int i = 0; i < m_nodeList.Count; ++i )
                {
                    for (int j = i + 1; j < m_nodeList.Count; ++j)
                    {
                        if (m_nodeList[i].Position.X > m_nodeList[j].Position.X)
                        {
                            SwapNodes(m_nodeList, i, j);
                        }
                    }
                }

                if (first != null)
                {
                    m_nodeList.Insert(0, first);
                }
                if (last != null)
                {
                    m_nodeList.Add(last);
                }
                SetMinMaxXPositionToEachNode();
            }

            /// <summary>
            /// Gives each interior node limits strictly between its neighbours, offset by a tiny
            /// margin, which keeps X values distinct. For example, neighbours at 0.2 and 0.6 allow
            /// roughly 0.20000003 to 0.59999997.
            /// </summary>
            private void SetMinMaxXPositionToEachNode()
            {
                float computeLimit = 3e-08f;

                //最初と最後尾は入れ替えないという前提
                for (int i = 0; i < m_nodeList.Count; ++i)
                {
                    if ((m_nodeList[i].Index == m_firstNodeIndex) || (m_nodeList[i].Index == m_lastNodeIndex))
                    {
                        continue;
                    }

                    m_nodeList[i].SetMinMaxXPosition(m_nodeList[i - 1].Position.X + computeLimit, m_nodeList[i + 1].Position.X - computeLimit);
                }
            }

            /// <summary>
            /// Maps a normalized point to pixels, flipping Y because pixel Y grows downward. With
            /// adjustRadius it returns the top-left of the node circle's bounding box. For example,
            /// area (4,4,200,100) and point (0.5, 0.25) give (104, 79), or (100, 75) when adjusted.
            /// </summary>
            private PointF GetRealPosition(PointF pos, RectangleF drawingArea, bool adjustRadius)
            {
                pos.Y = 1.0f - pos.Y;

                pos.X = drawingArea.X + drawingArea.Width * pos.X;
                pos.Y = drawingArea.Y + drawingArea.Height * pos.Y;

                if (adjustRadius == true)
                {
                    pos.X -= RADIUS_NODE;
                    pos.Y -= RADIUS_NODE;
                }

                return new PointF(pos.X, pos.Y);
            }

            private void DrawCurve(Graphics g, RectangleF drawingArea, bool drawEdge, Rectangle rectClient)
            {
                PointF[] parameterCurve = PointArray;

                for (int ci = 0; ci < parameterCurve.Length; ++ci)
                {
                    parameterCurve[ci] = GetRealPosition(parameterCurve[ci], drawingArea, false);
                }

                // The wider black line is drawn first so the coloured line drawn last sits on top
                // of it, which leaves a dark outline on both sides.
                if (drawEdge == true)
                {
                    using (Pen penCurveEdge = new Pen(Color.Black, PEN_WIDTH_CURVE * 1.5f))
                    {
                        penCurveEdge.LineJoin = LineJoin.Round;
                        g.DrawLines(penCurveEdge, parameterCurve.ToArray());
                    }
                }

                // The fill goes between the two lines, so its translucent colour does not cover
                // the coloured curve line.
                FillCurve(g, parameterCurve.ToList(), drawingArea, rectClient);

                using (Pen penCurve = new Pen(m_color, PEN_WIDTH_CURVE))
                {
                    penCurve.LineJoin = LineJoin.Round;
                    g.DrawLines(penCurve, parameterCurve.ToArray());
                }
            }

            /// <summary>
            /// The polygon runs from the client's bottom-left corner to the first node, along the
            /// curve and to the last node, and ends at the client's bottom-right corner, then
            /// closes along the bottom. The outer points are mapped into the whole client
            /// rectangle, not the drawing area, so the fill reaches the control's edges. The fill
            /// uses alpha 64 of the curve colour.
            /// </summary>
            private void FillCurve(Graphics g, List<PointF> points, RectangleF drawinArea, Rectangle rectClient)
            {
                points.Insert(0, GetRealPosition(PointArray.First(), rectClient, false));
                points.Insert(0, GetRealPosition(new PointF(0, 0), rectClient, false));

                points.Add(GetRealPosition(PointArray.Last(), rectClient, false));
                points.Add(GetRealPosition(new PointF(1.0f, 0), rectClient, false));

                using (SolidBrush backBrush = new SolidBrush(Color.FromArgb(64, m_color)))
                {
                    g.FillPolygon(backBrush, points.ToArray());
                }
            }

            /// <summary>
            /// Every node is filled in the curve colour. The edge pen is chosen by priority: white
            /// for multi-selected nodes, including those inside a Ctrl-drag rectangle, then white
            /// for the single selection, gray for the hovered node, and black otherwise.
            /// </summary>
            private void DrawNodes(Graphics g, RectangleF drawingArea, MultiSelectionData multiSelectionData)
            {
                using (SolidBrush brushNodeFill = new SolidBrush(m_color))
                using (Pen simpleBlackNodeEdge = new Pen(Color.Black, PEN_WIDTH_NODE_CIRCLE_EDGE))
                using (Pen simpleGrayNodeEdge = new Pen(Color.Gray, PEN_WIDTH_NODE_CIRCLE_EDGE))
                using (Pen simpleWhiteNodeEdge = new Pen(Color.White, PEN_WIDTH_NODE_CIRCLE_EDGE))
                {
                    float nodeDim = RADIUS_NODE * 2;
                    foreach (var node in m_nodeList)
                    {
                        PointF pos = GetRealPosition(node.Position, drawingArea, true);

                        g.FillEllipse(brushNodeFill, pos.X, pos.Y, nodeDim, nodeDim);

                        Pen edgePen = simpleBlackNodeEdge;

                        if ((multiSelectionData.SelectedIndexList.Contains(node.Index) == true)
                            || ((multiSelectionData.Mode == EnvelopeUtils.MultiSelectionsMode.AddRectangle) && (multiSelectionData.TempSelectedIndexList.Contains(node.Index) == true)))
                        {
                            edgePen = simpleWhiteNodeEdge;
                        }
                        else if (m_selectedNodeIndex == node.Index)
                        {
                            edgePen = simpleWhiteNodeEdge;
                        }
                        else if (m_underCursorNodeIndex == node.Index)
                        {
                            edgePen = simpleGrayNodeEdge;
                        }

                        g.DrawEllipse(edgePen, pos.X, pos.Y, nodeDim, nodeDim);
                    }
                }
            }
        }


        /// <summary>
        /// Stays null until EnvelopeData is assigned; the mouse handlers check for that, but the
        /// key handlers and public commands do not.
        /// </summary>
        private EnvelopeCurveData m_editTarget;
        /// <summary>
        /// Replaced whenever a new curve or preset loads, so its indices always refer to the
        /// current m_editTarget.
        /// </summary>
        private MultiSelectionData m_multiSelection;
        /// <summary>
        /// The pencil cursor used when nothing is hovered or dragged; it is created only outside
        /// the designer.
        /// </summary>
        private Cursor m_curDefault;

        /// <summary>
        /// Shows the time/value readout; OnCursorChanged turns it on only while the cursor is
        /// SizeAll or Hand.
        /// </summary>
        private bool m_bDrawIndicate;
        /// <summary>
        /// Length in seconds that a full-width X of 1 stands for in the readout.
        /// </summary>
        private float m_duration;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Maps a pixel point to normalized space with Y flipped and both axes clamped to 0..1. For
        /// example, area (4,4,200,100) and mouse (54,29) give X = 50/200 = 0.25 and Y = 1 - 25/100
        /// = 0.75.
        /// </summary>
        private static PointF GetNodePositionFromMousePosition(Point mousePos, RectangleF drawingArea)
        {
            float positionX = float.MinValue;
            if (mousePos.X <= drawingArea.Left)
            {
                positionX = 0;
            }
            else if (mousePos.X >= drawingArea.Right)
            {
                positionX = 1.0f;
            }
            else
            {
                positionX = (mousePos.X - drawingArea.X) / drawingArea.Width;
            }

            float positionY = float.MaxValue;
            if (mousePos.Y <= drawingArea.Top)
            {
                positionY = 1.0f;
            }
            else if (mousePos.Y >= drawingArea.Bottom)
            {
                positionY = 0;
            }
            else
            {
                positionY = 1.0f - (mousePos.Y - drawingArea.Y) / drawingArea.Height;
            }

            return new PointF(positionX, positionY);
        }

        /// <summary>
        /// The getter returns a new list of positions, or null in the designer, and needs data to
        /// have been set first.
        /// </summary>
        public List<PointF> EnvelopeData
        {
            get
            {
                if (this.DesignMode)
                {
                    return null;
                }
                return m_editTarget.PointArray.ToList();
            }
            // A null value is ignored. Any other value rebuilds the curve and resets the
            // multi-selection, whose old indices would not match the new nodes.
            set
            {
                if (this.DesignMode || (value == null))
                {
                    return;
                }

                m_editTarget = new EnvelopeModuleGridView.EnvelopeCurveData(value);

                m_multiSelection = new EnvelopeModuleGridView.MultiSelectionData();

                this.Refresh();
            }
        }
        /// <summary>
        /// Used only by DrawIndicate to turn X into seconds.
        /// </summary>
        public float Duration { set { m_duration = value; } }


        /// <summary>
        /// Set in OnSizeChanged; every mouse-to-node mapping uses it, so it must have been sized
        /// before input is meaningful.
        /// </summary>
        private RectangleF m_rectDrawingArea = RectangleF.Empty;


        public EnvelopeModuleGridView()
        {
            InitializeComponent();
            // ResizeRedraw repaints the whole control on resize, since the grid and curve scale
            // with its size.
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        protected override void OnLoad(EventArgs e)
        {
            // The multi-selection object is created here too, so OnPaint and the key handlers have
            // one even before any EnvelopeData is set.
            m_multiSelection = new EnvelopeModuleGridView.MultiSelectionData();

            SetupCurvePresetsContextMenu();

            if (!this.DesignMode)
            {
                m_curDefault = CursorUtils.CreateCursorFromImage(Properties.Resources.CursorPencil, new Size(-7, -7), false);
                this.Cursor = m_curDefault;
            }

            base.OnLoad(e);
        }

        /// <summary>
        /// After any key the control refreshes before passing the event on.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Delete:       //直前に選択したものを一つ消すときとか
                    // Delete removes the single selected node only when no nodes are
                    // multi-selected; otherwise it removes the multi-selection, which does nothing
                    // outside Selected mode.
                    if ((m_editTarget.SelectedNodeIndex != NOT_NODE_INDEX) && (m_multiSelection.SelectedIndexList.Count == 0))
                    {
                        m_editTarget.RemoveNode(m_editTarget.SelectedNodeIndex);
                    }
                    else
                    {
                        m_editTarget.RemoveAllFromMultiSelected(m_multiSelection);
                    }
                    e.Handled = true;
                    break;
                case Keys.Left:
                    MoveLeft();
                    e.Handled = true;
                    break;
                case Keys.Right:
                    MoveRight();
                    e.Handled = true;
                    break;
                case Keys.Up:
                    MoveUp();
                    e.Handled = true;
                    break;
                case Keys.Down:
                    MoveDown();
                    e.Handled = true;
                    break;
                case Keys.Insert:
                    // Insert adds a node at the current mouse position converted to client
                    // coordinates, in the same way as a double-click.
                    m_editTarget.AddNode(this.PointToClient(MousePosition), m_rectDrawingArea);
                    e.Handled = true;
                    break;
                case Keys.A:
                    // The modifiers must be exactly Ctrl, so Ctrl+Shift+A does not select all.
                    if (ModifierKeys == Keys.Control)
                    {
                        SelectAllNodes();
                        e.Handled = true;
                    }
                    break;
                case Keys.Select:
                    break;
                case Keys.Print:
                    break;
                case Keys.Execute:
                    break;
                case Keys.Snapshot:
                    break;
                default:
                    break;
            }
            this.Refresh();

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Arrow keys are normally consumed by WinForms for focus navigation; returning true here
        /// lets them, and Delete, reach OnKeyDown.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Down:
                case Keys.Up:
                case Keys.Delete:
                    return true;
                default:
                    break;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Releasing Ctrl during a Ctrl-drag turns it into a plain rectangle drag. The
            // temporary list is no longer merged, and the next move replaces the selection;
            // setting Rectangle keeps the anchor, so the drag continues.
            if ((ModifierKeys != Keys.Control) && (m_multiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.AddRectangle))
            {
                m_multiSelection.Mode = EnvelopeUtils.MultiSelectionsMode.Rectangle;
            }

            base.OnKeyUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The grid covers the whole control rather than the drawing area: 21 vertical and 11
            // horizontal lines. For example, a width of 201 gives a 10-pixel column spacing.
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            //ガイドの表示
            using (Pen lightGridPen = new Pen(Color.FromArgb(32, SystemColors.ControlLightLight), 1))
            {
                List<float> guideXPositionList = new List<float>();
                float divX = 20;
                float intervalX = (this.Width - 1) / divX;
                for (int x = 0; x <= divX; ++x)
                {
                    guideXPositionList.Add(x * intervalX);
                }
                foreach (var xpos in guideXPositionList)
                {
                    e.Graphics.DrawLine(lightGridPen, xpos, 0, xpos, this.Height - 1);
                }

                guideXPositionList.Clear();
                float divY = 10;
                float intervalY = (this.Height - 1) / divY;
                for (int y = 0; y <= divY; ++y)
                {
                    guideXPositionList.Add(y * intervalY);
                }
                foreach (var ypos in guideXPositionList)
                {
                    e.Graphics.DrawLine(lightGridPen, 0, ypos, this.Width - 1, ypos);
                }
            }

            if (m_editTarget != null)
            {
                // The curve's outer fill points use ClientRectangle, while nodes and lines use the
                // inset drawing area.
                m_editTarget.Draw(e.Graphics, m_rectDrawingArea, m_multiSelection, true, this.ClientRectangle);
            }

            if ((m_multiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Rectangle)
                || (m_multiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.AddRectangle))
            {
                // Anti-aliasing is turned off while the dotted rectangle is drawn, so it stays
                // crisp, and then restored.
                var smoothingMode = e.Graphics.SmoothingMode;
                e.Graphics.SmoothingMode = SmoothingMode.Default;
                Pen selectionPen = new Pen(Color.White, 1);
                selectionPen.DashStyle = DashStyle.Dot;
                SolidBrush backBrush = new SolidBrush(Color.FromArgb(64, Color.Black));
                e.Graphics.FillRectangle(backBrush, m_multiSelection.Rectangle);
                e.Graphics.DrawRectangle(selectionPen, m_multiSelection.Rectangle.X, m_multiSelection.Rectangle.Y, m_multiSelection.Rectangle.Width, m_multiSelection.Rectangle.Height);
                backBrush.Dispose();
                selectionPen.Dispose();
                e.Graphics.SmoothingMode = smoothingMode;
            }

            DrawIndicate(e.Graphics);


            // The border rectangle is shrunk by one pixel so its right and bottom edges fall
            // inside the client area.
            var rect = ClientRectangle;
            rect.Width -= 1;
            rect.Height -= 1;
            e.Graphics.DrawRectangle(Pens.Black, rect);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Insets the drawing area by 4 pixels so node circles at the edges stay visible, with
            // one extra pixel taken off the bottom. For example, a 201x101 control gives (4, 4,
            // 192, 91).
            m_rectDrawingArea.X = m_rectDrawingArea.Y = 4.0f;
            m_rectDrawingArea.Width = this.Width - 1 - (m_rectDrawingArea.Left * 2);
            m_rectDrawingArea.Height = this.Height - 1 - (m_rectDrawingArea.Top * 2) - 1;

            Refresh();
            base.OnSizeChanged(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (m_editTarget != null)
            {
                // A double-click on empty space adds a node, and one on an existing node removes
                // it if it is removable. Clicks at or beyond the drawing area's left or right edge
                // add nothing, since those X values belong to the pinned ends.
                var nodeIndex = m_editTarget.FindUnderCursorNode(e.Location, m_rectDrawingArea);
                if (nodeIndex == NOT_NODE_INDEX)
                {
                    if (e.X <= m_rectDrawingArea.Left)
                    {
                        return;
                    }
                    else if (e.X >= m_rectDrawingArea.Right)
                    {
                        return;
                    }

                    m_editTarget.AddNode(e.Location, m_rectDrawingArea);
                }
                else
                {
                    m_editTarget.RemoveNode(nodeIndex);
                }
                Refresh();
            }
            base.OnMouseDoubleClick(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (m_editTarget != null)
            {
                // In None and Selected modes, a move either drags the single selected node or
                // updates the hover; in the other modes it grows the selection rectangle or moves
                // the group.
                if ((m_multiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.None)
                    || (m_multiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Selected))
                {
                    if (m_editTarget.MovingSlectedNode == true)
                    {
                        m_editTarget.MoveNodePosition(e.Location, m_rectDrawingArea);
                    }
                    else
                    {
                        m_editTarget.FindUnderCursorNode(e.Location, m_rectDrawingArea);
                    }

                    //カーソルの設定
                    if (m_editTarget.MovingSlectedNode == true)
                    {
                        this.Cursor = Cursors.SizeAll;
                    }
                    else if (m_editTarget.UnderCursorNodeIndex != NOT_NODE_INDEX)
                    {
                        this.Cursor = Cursors.Hand;
                    }
                    else
                    {
                        this.Cursor = m_curDefault;
                    }
                }
                else
                {
                    UpdateMultiSelectionData(e.Location);
                }
                Refresh();
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Focus is taken so the arrow, Delete and Ctrl+A keys reach this control after a
            // click.
            this.Focus();

            if (m_editTarget != null)
            {
                // This branch uses the hovered index left by the last mouse move; no new hit test
                // is made here.
                if (m_multiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Selected)
                {
                    if (ModifierKeys == Keys.Control)
                    {
                        //Ctrl + クリック時の、選択したものに対してトグルになる機能の追加
                        if (m_multiSelection.SelectedIndexList.Contains(m_editTarget.UnderCursorNodeIndex))
                        {
                            m_multiSelection.SelectedIndexList.Remove(m_editTarget.UnderCursorNodeIndex);
                            // The Ctrl toggle returns at once, without the Refresh below.
                            return;
                        }
                        else if (m_editTarget.UnderCursorNodeIndex != NOT_NODE_INDEX)
                        {
                            m_multiSelection.SelectedIndexList.Add(m_editTarget.UnderCursorNodeIndex);
                            return;
                        }
                        else
                        {
                            //何もしていない場所で押した場合は、SelectedのModeをNoneにして、下のステートの分岐へ
                            StartMultiSelection(e.Location);
                        }

                    }
                    else
                    {
                        // Pressing on an already selected node starts a group move from the
                        // current normalized mouse position; Mode must be set first so OnMouseMove
                        // routes later moves to UpdateMultiSelectionData.
                        if (m_multiSelection.SelectedIndexList.Contains(m_editTarget.UnderCursorNodeIndex))
                        {
                            m_multiSelection.Mode = EnvelopeUtils.MultiSelectionsMode.Move;
                            m_multiSelection.MoveStart = GetNodePositionFromMousePosition(e.Location, m_rectDrawingArea);
                            Cursor = Cursors.SizeAll;
                            return;
                        }
                        else
                        {
                            //その他を押したらクリア、で下の分岐へ押ちていったらOK（Multi->Singleモードに移行）
                            m_multiSelection.Mode = EnvelopeUtils.MultiSelectionsMode.None;
                        }
                    }
                }

                // With no single selection, pressing on the hovered node selects it and, through
                // the setter, starts a drag; pressing on empty space starts a rectangle.
                if (m_editTarget.SelectedNodeIndex == NOT_NODE_INDEX)
                {
                    if (m_editTarget.UnderCursorNodeIndex != NOT_NODE_INDEX)
                    {
                        m_editTarget.SelectedNodeIndex = m_editTarget.UnderCursorNodeIndex;                     //Single選択
                    }
                    else
                    {
                        StartMultiSelection(e.Location);       //MultiSelection 
                    }
                }
                else
                {
                    // With a single selection, a fresh hit test decides between a rectangle, a
                    // drag of the same node, or selecting or adding another node.
                    var nodeIndex = m_editTarget.FindUnderCursorNode(e.Location, m_rectDrawingArea);
                    if (nodeIndex == NOT_NODE_INDEX)
                    {
                        StartMultiSelection(e.Location);        //外を押した => MultiSelecctionモードへ
                    }
                    else if (nodeIndex == m_editTarget.SelectedNodeIndex)
                    {
                        m_editTarget.MovingSlectedNode = true;
                    }
                    else
                    {
                        SelectNodeForMouseDown(m_editTarget);       //上には何かあったよ => MultiSelectionモードの確認
                    }

                    if (m_editTarget.MovingSlectedNode)
                    {
                        this.Cursor = Cursors.SizeAll;
                    }
                    else
                    {
                        this.Cursor = m_curDefault;
                    }
                }
                Refresh();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (m_editTarget != null)
            {
                // Any single-node drag ends here whatever the mode.
                if (m_editTarget.MovingSlectedNode)
                {
                    m_editTarget.MovingSlectedNode = false;
                }

                switch (m_multiSelection.Mode)
                {
                    // Ctrl-drag results are merged into the selection without duplicates before
                    // the mode settles on Selected.
                    case EnvelopeUtils.MultiSelectionsMode.AddRectangle:
                        if (m_multiSelection.TempSelectedIndexList.Count != 0)
                        {
                            foreach (var tempIdx in m_multiSelection.TempSelectedIndexList)
                            {
                                if (!m_multiSelection.SelectedIndexList.Contains(tempIdx))
                                {
                                    m_multiSelection.SelectedIndexList.Add(tempIdx);
                                }
                            }
                        }
                        m_multiSelection.Mode = EnvelopeUtils.MultiSelectionsMode.Selected;
                        break;
                    case EnvelopeUtils.MultiSelectionsMode.Rectangle:
                        // An empty plain rectangle falls back to None, so the next press starts
                        // single selection again.
                        if (m_multiSelection.SelectedIndexList.Count == 0)
                        {
                            m_multiSelection.Mode = EnvelopeUtils.MultiSelectionsMode.None;
                        }
                        else
                        {
                            m_multiSelection.Mode = EnvelopeUtils.MultiSelectionsMode.Selected;
                        }
                        break;
                    case EnvelopeUtils.MultiSelectionsMode.Move:
                        // The Mode setter also zeroes the move points when going from Move to
                        // Selected.
                        m_multiSelection.Mode = EnvelopeUtils.MultiSelectionsMode.Selected;
                        this.Cursor = m_curDefault;
                        break;
                }


                Refresh();
            }
            base.OnMouseUp(e);
        }

        protected override void OnCursorChanged(EventArgs e)
        {
            // The readout follows the cursor shape, which is SizeAll while dragging and Hand while
            // hovering a node.
            m_bDrawIndicate = Cursor.Equals(Cursors.SizeAll) || Cursor.Equals(Cursors.Hand);
            Refresh();
            base.OnCursorChanged(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            m_bDrawIndicate = false;
            Refresh();
            base.OnMouseLeave(e);
        }

        public void Randomize()
        {
            // Assigning through EnvelopeData also resets the multi-selection for the new nodes.
            EnvelopeData = EnvelopeUtils.GenerateRandomEnvelope(ref Globals.Random);
        }

        public void RemoveNodes()
        {
            // The EnvelopeData getter builds a new list just to check for zero points.
            if (EnvelopeData.Count == 0)
            {
                return;
            }

            if (GameSynthMessageBox.Show("Do you really want to remove all nodes?", "Confirmation", GameSynthMessageBox.Buttons.YesNo, GameSynthMessageBox.Types.Question) == DialogResult.Yes)
            {
                // After confirmation, the nodes are replaced with the FadeOut preset rather than
                // left empty, and the selection is reset because all indices change.
                m_editTarget.SetCurve(EnvelopeUtils.Presets.FadeOut());
                m_multiSelection = new EnvelopeModuleGridView.MultiSelectionData();
                Refresh();
            }
        }

        public void AlignmentNodesHeight()
        {
            // Outside Selected mode, null makes AlingnHeight act on every node.
            List<uint> indicies = null;

            if (m_multiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Selected)
            {
                indicies = m_multiSelection.SelectedIndexList;
            }

            m_editTarget.AlingnHeight(indicies);
            Refresh();
        }

        /// <summary>
        /// Moves the single selected node when there is one and no multi-selection; otherwise the
        /// group version acts only in Selected mode.
        /// </summary>
        public void MoveLeft()
        {
            if ((m_editTarget.SelectedNodeIndex != NOT_NODE_INDEX) && (m_multiSelection.SelectedIndexList.Count == 0))
            {
                m_editTarget.MoveNodePosition(KeybordMoveKind.Left);
            }
            else
            {
                m_editTarget.MoveNodesPosition(m_multiSelection.SelectedIndexList, m_multiSelection.Mode, KeybordMoveKind.Left);
            }
            Refresh();
        }
        /// <summary>
        /// Same routing as MoveLeft, stepping +0.01 in X.
        /// </summary>
        public void MoveRight()
        {
            if ((m_editTarget.SelectedNodeIndex != NOT_NODE_INDEX) && (m_multiSelection.SelectedIndexList.Count == 0))
            {
                m_editTarget.MoveNodePosition(KeybordMoveKind.Right);
            }
            else
            {
                m_editTarget.MoveNodesPosition(m_multiSelection.SelectedIndexList, m_multiSelection.Mode, KeybordMoveKind.Right);
            }
            Refresh();
        }
        /// <summary>
        /// Same routing as MoveLeft, stepping +0.01 in Y, which is upward on screen.
        /// </summary>
        public void MoveUp()
        {
            if ((m_editTarget.SelectedNodeIndex != NOT_NODE_INDEX) && (m_multiSelection.SelectedIndexList.Count == 0))
            {
                m_editTarget.MoveNodePosition(KeybordMoveKind.Up);
            }
            else
            {
                m_editTarget.MoveNodesPosition(m_multiSelection.SelectedIndexList, m_multiSelection.Mode, KeybordMoveKind.Up);
            }
            Refresh();
        }
        /// <summary>
        /// Same routing as MoveLeft, stepping -0.01 in Y.
        /// </summary>
        public void MoveDown()
        {
            if ((m_editTarget.SelectedNodeIndex != NOT_NODE_INDEX) && (m_multiSelection.SelectedIndexList.Count == 0))
            {
                m_editTarget.MoveNodePosition(KeybordMoveKind.Down);
            }
            else
            {
                m_editTarget.MoveNodesPosition(m_multiSelection.SelectedIndexList, m_multiSelection.Mode, KeybordMoveKind.Down);
            }
            Refresh();
        }

        public void EvenlyNodes()
        {
            // Outside Selected mode, null is passed and EnvelopeUtils.FindSelectedRange receives
            // no target indices.
            List<uint> indicies = null;
            if (m_multiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Selected)
            {
                indicies = m_multiSelection.SelectedIndexList;
            }

            m_editTarget.EvenlyHorizontal(indicies);
            Refresh();
        }


        public void FlipX()
        {
            m_editTarget.FlipX();
            // FlipX rebuilds every node with a new Index, so both selections are cleared.
            ClearSelectedNodes();
            Refresh();
        }

        public void FlipY()
        {
            m_editTarget.FlipY();
            // FlipY keeps indices, but the selection is cleared the same way as for FlipX.
            ClearSelectedNodes();
            Refresh();
        }

        public void LoadEnvelope()
        {
            using (OpenFileDialog loadDlg = new OpenFileDialog())
            {
                loadDlg.Filter = "GameSynth Envelope files (*.gsenv)|*.gsenv";
                loadDlg.FilterIndex = 0;
                loadDlg.Title = "Load envelope";
                loadDlg.Multiselect = false;
                loadDlg.InitialDirectory = EnvelopePanel.LastEnvelopeFileFolder;
                if (loadDlg.ShowDialog(this) == DialogResult.OK)
                {
                    PointF[] points;
                    // The curve is replaced only when EnvelopePanel.LoadFile succeeds, and the
                    // EnvelopeData setter resets the selection.
                    if (EnvelopePanel.LoadFile(loadDlg.FileName, out points))
                    {
                        EnvelopeData = points.ToList<PointF>();
                    }
                }
            }
        }
        public void SaveEnvelope()
        {
            using (SaveFileDialog saveDlg = new SaveFileDialog())
            {
                saveDlg.Filter = "GameSynth Envelope files (*.gsenv)|*.gsenv";
                saveDlg.FilterIndex = 0;
                saveDlg.Title = "Save envelope";
                saveDlg.InitialDirectory = EnvelopePanel.LastEnvelopeFileFolder;
                if (saveDlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Saves the current node positions in list order through EnvelopePanel.
                    EnvelopePanel.SaveFile(saveDlg.FileName, this.EnvelopeData.ToArray());
                }
            }
        }

        //全てのNodeの選択を解除する
        private void ClearSelectedNodes()
        {
            // Setting None already empties SelectedIndexList.
            m_multiSelection.Mode = EnvelopeUtils.MultiSelectionsMode.None;
            m_multiSelection.SelectedIndexList.Clear();
            // Going through the property also clears the single-node drag flag.
            m_editTarget.SelectedNodeIndex = NOT_NODE_INDEX;
        }

        //コンテキストメニュー初期化
        private void SetupCurvePresetsContextMenu()
        {
            // Adds one item per preset name, each handled by item_Click, which looks up the preset
            // by the item's text, followed by a separator and the Load and Save items.
            var ctxMenu = new NewGameSynthContextMenuStrip();
            foreach (var itemName in EnvelopePanel.CONTEXT_MENU_ITEMS)
            {
                var curveSetItem = GUIUtils.GetContextMenuItem(itemName);
                curveSetItem.Click += new EventHandler(item_Click);
                ctxMenu.Items.Add(curveSetItem);
            }

            ctxMenu.Items.Add(new GameSynthToolStripSeparator());

            var loadItem = GUIUtils.GetContextMenuItem("Load envelope");
            ctxMenu.Items.Add(loadItem);
            loadItem.Click += new EventHandler(itemLoad_Click);

            var saveItem = GUIUtils.GetContextMenuItem("Save envelope");
            ctxMenu.Items.Add(saveItem);
            saveItem.Click += new EventHandler(itemSave_Click);

            GUIUtils.AdjustmentContextMenuStripSize(ctxMenu, true);
            ContextMenuStrip = ctxMenu;
        }

        private void UpdateMultiSelectionData(Point mousePos)
        {
            switch (m_multiSelection.Mode)
            {
                case EnvelopeUtils.MultiSelectionsMode.Rectangle:
                case EnvelopeUtils.MultiSelectionsMode.AddRectangle:
                    // The rectangle is redrawn and the hit nodes recollected on every move.
                    m_multiSelection.SetRectangleSize(mousePos);
                    m_editTarget.FindNodesForMultiSelection(m_multiSelection, m_rectDrawingArea);
                    Refresh();
                    break;
                case EnvelopeUtils.MultiSelectionsMode.Move:
                    // Shifts the previous point aside before applying the delta, so each mouse
                    // event moves the group only by its own step.
                    m_multiSelection.SetNewMoveStart(GetNodePositionFromMousePosition(mousePos, m_rectDrawingArea));
                    m_editTarget.MoveNodesPosition(m_multiSelection.SelectedIndexList, m_multiSelection.RelativePositionAddValue);
                    break;
                default:
                    break;
            }
        }

        private void StartMultiSelection(PointF mousePos)
        {
            // Clears the single selection through the property, which also stops any drag.
            m_editTarget.SelectedNodeIndex = NOT_NODE_INDEX;
            if (ModifierKeys == Keys.Control)
            {
                m_multiSelection.Mode = EnvelopeUtils.MultiSelectionsMode.AddRectangle;
            }
            else
            {
                m_multiSelection.Mode = EnvelopeUtils.MultiSelectionsMode.Rectangle;
            }

            // The anchor is stored after Mode is set, because setting AddRectangle clears the
            // rectangle anchor.
            m_multiSelection.SetRectangleLocation(mousePos);
            //mode=adding rectangleのときは、マウスが押された時点でも、Ctrlが押されてるので値の加わり方に注意
        }

        /// <summary>
        /// With Ctrl, the first extra node turns a single selection into a multi-selection: the old
        /// single node moves into the list and the hovered node is added after it. Without Ctrl,
        /// the hovered node becomes the single selection and starts a drag.
        /// </summary>
        private void SelectNodeForMouseDown(EnvelopeCurveData parameterCurve)
        {
            if (ModifierKeys == Keys.Control)
            {
                if (m_multiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.None)
                {
                    m_multiSelection.Mode = EnvelopeUtils.MultiSelectionsMode.Selected;
                    if ((parameterCurve.SelectedNodeIndex != NOT_NODE_INDEX) && (!m_multiSelection.SelectedIndexList.Contains(parameterCurve.SelectedNodeIndex)))
                    {
                        m_multiSelection.SelectedIndexList.Add(parameterCurve.SelectedNodeIndex);
                        parameterCurve.SelectedNodeIndex = NOT_NODE_INDEX;
                    }
                }
                // The hovered node is added without a duplicate check.
                m_multiSelection.SelectedIndexList.Add(parameterCurve.UnderCursorNodeIndex);
            }
            else
            {
                parameterCurve.SelectedNodeIndex = parameterCurve.UnderCursorNodeIndex;
            }
        }

        private void DrawIndicate(Graphics g)
        {
            if (!m_bDrawIndicate)
            {
                return;
            }

            // Shows the hovered node, or the selected one when nothing is hovered, and draws
            // nothing if that index is no longer in the list.
            uint idxUnderCursor = m_editTarget.UnderCursorNodeIndex;
            if (idxUnderCursor == NOT_NODE_INDEX)
            {
                idxUnderCursor = m_editTarget.SelectedNodeIndex;
            }
            if (!m_editTarget.NodeList.Exists(n => n.Index == idxUnderCursor))
            {
                return;
            }
            
            Node underCursorNode = m_editTarget.NodeList.First(n => n.Index == idxUnderCursor);
            
            // X is scaled by Duration. For example, a Duration of 2 and X of 0.25 give "Time:0.50
            // s".
            float timeValue = m_duration * underCursorNode.Position.X;
            float yValue = underCursorNode.Position.Y;
            string indicateText = "Time:" + timeValue.ToString("0.00") + " s" + Environment.NewLine;
            indicateText += "Value:"+yValue.ToString("0.00");

            System.Drawing.Size indicateSize = TextRenderer.MeasureText(indicateText, this.Font);

            Point indicateLocation = Point.Empty;
            // The position uses the full control size rather than the drawing area, so it is close
            // to the node but not exact.
            indicateLocation.X = (int)(this.Width * underCursorNode.Position.X);
            indicateLocation.Y = (int)(this.Height * (1.0f - underCursorNode.Position.Y));

            int ofs = 10;
            // The box sits 10 pixels below and right of the node and is pushed back so it stays at
            // least 10 pixels inside the bottom and right edges.
            indicateLocation.X = Math.Max(ofs, indicateLocation.X + ofs);
            indicateLocation.Y = Math.Max(ofs, indicateLocation.Y + ofs);

            Rectangle rectIndicate = new Rectangle(indicateLocation, indicateSize);
            if (rectIndicate.Bottom >= this.Height - ofs)
            {
                rectIndicate.Y = this.Height - rectIndicate.Height - ofs;
            }
            if (rectIndicate.Right >= this.Width - ofs)
            {
                rectIndicate.X = this.Width - rectIndicate.Width - ofs;
            }

            using (SolidBrush bkBrush = new SolidBrush(Color.FromArgb(200, this.BackColor)))
            {
                g.FillRectangle(bkBrush, rectIndicate);
            }
            TextRenderer.DrawText(g, indicateText, this.Font, Rectangle.Ceiling(rectIndicate), Color.White, Color.Transparent);
            // The border colour is the background lightened by 50 per channel, capped at 255.
            using (var backPen = new Pen(Color.FromArgb(Math.Min(255, this.BackColor.R + 50), Math.Min(255, this.BackColor.G + 50), Math.Min(255, this.BackColor.B + 50))))
            {
                g.DrawRectangle(backPen, Rectangle.Ceiling(rectIndicate));
            }

        }
        private void SelectAllNodes()
        {
            m_editTarget.SelectedNodeIndex = NOT_NODE_INDEX;
            // Going through None first empties the old selection list, so adding every node below
            // creates no duplicates.
            m_multiSelection.Mode = EnvelopeUtils.MultiSelectionsMode.None;
            m_multiSelection.Mode = EnvelopeUtils.MultiSelectionsMode.Selected;
            m_editTarget.NodeList.ForEach(node => { m_multiSelection.SelectedIndexList.Add(node.Index); });
        }

        private void item_Click(object sender, EventArgs e)
        {
            if (m_editTarget != null)
            {
                NewGameSynthToolStripMenuItem itemClicked = sender as NewGameSynthToolStripMenuItem;
                if (itemClicked != null)
                {
                    // The preset is looked up by the clicked item's text, and the selection is
                    // cleared because SetCurve gives every node a new Index.
                    m_editTarget.SetCurve(EnvelopeUtils.Presets.GetCurve(itemClicked.Text));
                    ClearSelectedNodes();
                    Refresh();
                }
            }
        }
        private void itemLoad_Click(object sender, EventArgs e)
        {
            LoadEnvelope();
        }
        private void itemSave_Click(object sender, EventArgs e)
        {
            SaveEnvelope();
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose call.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// DoubleBuffered avoids flicker, since Refresh runs on every mouse move and key press.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // EnvelopeModuleGridView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "EnvelopeModuleGridView";
            this.ResumeLayout(false);
        }
    }
}
