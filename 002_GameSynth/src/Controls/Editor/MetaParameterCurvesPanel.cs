/*
 * Provides an editor control that draws one mapping curve for each parameter variation of a
 * meta-parameter and lets the user edit the nodes of one selected curve with the mouse, the
 * keyboard, context-menu presets and envelope files. Node keeps a normalized position, clamped to
 * 0..1 and to limits on X for that node. ParameterCurve owns a node list sorted by X whose fixed
 * first and last nodes frame the inner ones, and it recomputes each inner node's X limits from its
 * neighbors after every change. MultiSelectionData is the shared selection state (None, Selected,
 * Rectangle, AddRectangle, Move) that the panel's mouse and key handlers move between. Edits raise
 * NodeDataChanged, and curves are read from and written back to Globals.Patch meta-parameters;
 * VoiceFX patches match curves by prefix, instance and name. While IsPlaying is set, mouse input
 * drags the meta-parameter value marker instead and raises MetaParameterValueChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using GameSynth;
using GameSynth.Data;
using GameSynth.Data.Patches;
using GameSynth.Data.Patches.VoiceFX;

namespace GameSynth.Controls.Editor
{
    /// <summary>
    /// Parameter's curves (mapping) editor for MetaParameter.
    /// </summary>
    public partial class MetaParameterCurvesPanel : UserControl
    {
        /// <summary>
        /// Node class, has X and Y.
        /// X means just a position value and Y value range from 0 to 1.
        /// </summary>
        public class Node : EnvelopeUtils.IEnvelopeNode
        {
            /// <summary>
            /// Index，Please do not change.
            /// </summary>
            public uint Index
            {
                // Assigned once by the owning ParameterCurve from its running counter. Selection
                // lists, hit tests and the first/last checks all compare this value, so it has to
                // stay unique within one curve.
                get { return m_index; }
            }

            /// <summary>
            /// Position of point.
            /// </summary>
            public PointF Position
            {
                get { return m_position; }

                // X is taken only when the node may move horizontally, while Y is always taken.
                // Both are then clamped by CheckPositionValue, so callers can pass out-of-range
                // values, such as a drag past the grid edge, and get the nearest allowed point.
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

            /// <summary>
            /// Can I remove?
            /// </summary>
            public bool CanRemoving
            {
                get { return m_bRemovable; }
            }

            /// <summary>
            /// Can I move?
            /// </summary>
            public bool CanMoving
            {
                get { return m_bMovable; }
            }

            /// <summary>
            /// Can I move for horizontal direction?
            /// </summary>
            public bool CanReplacingXPosition
            {
                get { return m_bXPositionMovable; }
            }

            /// <summary>
            /// The maximum value of horizontal direction.
            /// </summary>
            public float MaxXPosition
            {
                get { return m_maximumXPosition; }
            }

            /// <summary>
            /// The minimum value of horizontal direction.
            /// </summary>
            public float MinXPosition
            {
                get { return m_minimumXPosition; }
            }

            #region Private member value

            /// <summary>
            /// 0xffffffff is the same value as NOT_NODE_INDEX, the 'no node' sentinel. The
            /// constructor always overwrites it.
            /// </summary>
            uint m_index = 0xffffffff;

            PointF m_position = PointF.Empty;

            bool m_bRemovable = true;

            bool m_bMovable = true;

            /// <summary>
            /// Also gates the X part of the Position setter. Nodes built from the first and last
            /// points of a curve have it false.
            /// </summary>
            bool m_bXPositionMovable = true;

            /// <summary>
            /// The default limits leave X open, so only the 0..1 clamp applies until
            /// SetMinMaxXPosition narrows them. The owning curve narrows them after every
            /// structural change.
            /// </summary>
            float m_minimumXPosition = float.MinValue;

            float m_maximumXPosition = float.MaxValue;

            #endregion

            /// <summary>
            /// ctor.
            /// </summary>
            public Node(uint index, PointF position, bool bRemovable = true, bool bXPosMovable = true)
            {
                m_index = index;
                // Runs before m_bXPositionMovable is assigned, while that flag still holds its
                // default true, so even a fixed node takes its X from the given position. The
                // clamp at this point uses the open default limits, so only 0..1 applies.
                Position = position;
                m_bRemovable = bRemovable;
                m_bXPositionMovable = bXPosMovable;
            }

            /// <summary>
            /// Set the minimum and maximum value of horizontal position.
            /// </summary>
            public void SetMinMaxXPosition(float minX, float maxX)
            {
                // Only stores the limits. The current position is not re-clamped until the next
                // Position assignment.
                m_minimumXPosition = minX;
                m_maximumXPosition = maxX;
            }

            /// <summary>
            /// Set Y value.
            /// </summary>
            public void SetYPosition(float y)
            {
                // Clamps Y to 0..1 directly without going through CheckPositionValue, so X and its
                // limits are left alone. Alignment and vertical flip use this path.
                m_position.Y = Math.Min(1.0f, Math.Max(0.0f, y));
            }

            /// <summary>
            /// Check position value.
            /// </summary>
            private void CheckPositionValue()
            {
                // The 0..1 clamp runs first and the neighbor limits second, so where they disagree
                // the limits win. For example, X=0.8 with limits 0.2..0.6 ends at 0.6, and a node
                // with limits 0..0 always ends at X=0.
                if(m_position.X < 0)
                {
                    m_position.X = 0;
                }
                else if(m_position.X > 1)
                {
                    m_position.X = 1;
                }

                if(m_position.X < m_minimumXPosition)
                {
                    m_position.X = m_minimumXPosition;
                }
                else if(m_position.X > m_maximumXPosition)
                {
                    m_position.X = m_maximumXPosition;
                }

                // Y is a normalized value where 0 is the bottom of the grid and 1 the top;
                // GetRealPosition flips it for screen coordinates.
                if(m_position.Y < 0)
                {
                    m_position.Y = 0;
                }
                else if(m_position.Y > 1)
                {
                    m_position.Y = 1;
                }
            }
        }

        /// <summary>
        /// Holds the group-selection state shared by the panel and the curve methods: the current
        /// mode, the committed selection, the nodes caught by an additive rectangle drag, the
        /// rubber-band rectangle and the anchors for a group move. The index lists hold Node.Index
        /// values of the selected curve.
        /// </summary>
        public class MultiSelectionData : EnvelopeUtils.IMultiSelections
        {
            EnvelopeUtils.MultiSelectionsMode m_mode;

            /// <summary>
            /// Committed group selection. It is emptied whenever Mode becomes None.
            /// </summary>
            List<uint> m_selectedIndexList;

            /// <summary>
            /// Nodes caught by the current Ctrl rectangle drag. The mouse-up handler merges them
            /// into the committed list.
            /// </summary>
            List<uint> m_tempSelectedIndexList;

            #region Public member value

            /// <summary>
            /// Current mode.
            /// </summary>
            public EnvelopeUtils.MultiSelectionsMode Mode
            {
                get { return m_mode; }

                set
                {
                    // Leaving Move for Selected drops both drag anchors, so nothing from the
                    // finished drag carries into the next one.
                    if(m_mode == EnvelopeUtils.MultiSelectionsMode.Move
                        && value == EnvelopeUtils.MultiSelectionsMode.Selected)
                    {
                        m_moveStartPosition = Point.Empty;
                        m_moveEndPosition = Point.Empty;
                    }

                    m_mode = value;

                    // Any mode other than Rectangle discards the rubber band, AddRectangle
                    // included. For that reason StartMultiSelection sets the mode before it
                    // records the anchor point.
                    if(m_mode != EnvelopeUtils.MultiSelectionsMode.Rectangle)
                    {
                        m_rectangle = RectangleF.Empty;
                        m_rectStartLocation = PointF.Empty;
                        m_rectEndLocation = PointF.Empty;
                    }

                    // None means nothing is selected, so switching to it empties the committed
                    // list. SelectAllNodes relies on this by passing through None before Selected.
                    if(m_mode == EnvelopeUtils.MultiSelectionsMode.None)
                    {
                        m_selectedIndexList.Clear();
                    }
                }
            }

            /// <summary>
            /// The rectangle of selection area.
            /// Available in Rectangle mode.
            /// </summary>
            public RectangleF Rectangle
            {
                get { return m_rectangle; }
            }

            /// <summary>
            /// All indices list that include in selection area.
            /// Available in Rectangle mode.
            /// </summary>
            public List<uint> SelectedIndexList
            {
                get { return m_selectedIndexList; }

                set { m_selectedIndexList = value; }
            }

            /// <summary>
            /// Move start coordinate.
            /// </summary>
            public PointF MoveStart
            {
                // Sets only the start anchor. The end anchor keeps its value until SetNewMoveStart
                // shifts the start into it on the next mouse move.
                set { m_moveStartPosition = value; }
            }

            /// <summary>
            /// Relative position value.
            /// </summary>
            public PointF RelativePositionAddValue
            {
                get
                {
                    // After SetNewMoveStart, start holds the latest pointer position and end the
                    // previous one, so the result is the step since the last move event. For
                    // example, start X 0.45 and end X 0.40 give +0.05.
                    float x = m_moveStartPosition.X - m_moveEndPosition.X;

                    float y = m_moveStartPosition.Y - m_moveEndPosition.Y;

                    return new PointF(x, y);
                }
            }

            /// <summary>
            /// Temp index list can be added on Selected list.
            /// </summary>
            public List<uint> TempSelectedIndexList
            {
                get { return m_tempSelectedIndexList; }

                set { m_tempSelectedIndexList = value; }
            }

            #endregion

            #region Private member value

            /// <summary>
            /// Kept normalized by SetRectangleSize, so width and height are never negative. It is
            /// in panel pixel coordinates, the same space as GetRealPosition without the radius
            /// offset.
            /// </summary>
            RectangleF m_rectangle = RectangleF.Empty;

            PointF m_rectStartLocation = PointF.Empty;

            PointF m_rectEndLocation = PointF.Empty;

            /// <summary>
            /// Group-move anchors in normalized curve coordinates, taken from
            /// GetNodePositionFromMousePosition.
            /// </summary>
            PointF m_moveStartPosition = PointF.Empty;

            PointF m_moveEndPosition = PointF.Empty;

            #endregion

            /// <summary>
            /// ctor.
            /// </summary>
            public MultiSelectionData()
            {
                // Starts with no selection. Both lists are created here and stay non-null unless
                // they are replaced through the setters.
                m_mode = EnvelopeUtils.MultiSelectionsMode.None;

                m_selectedIndexList = new List<uint>();

                m_tempSelectedIndexList = new List<uint>();
            }

            /// <summary>
            /// Set rectangle area.
            /// </summary>
            public void SetRectangleLocation(PointF mouseLocation)
            {
                // Records the anchor corner of the rubber band in pixels. The rectangle itself is
                // built by SetRectangleSize.
                m_rectStartLocation = mouseLocation;
            }

            /// <summary>
            /// Set rectangle area.
            /// </summary>
            public void SetRectangleSize(PointF mouseLocation)
            {
                // Builds the rectangle from the anchor and the current pointer whatever the drag
                // direction. For example, anchor (50,20) and pointer (30,60) give X=30, Y=20,
                // W=20, H=40.
                m_rectEndLocation = mouseLocation;

                m_rectangle.X = m_rectStartLocation.X <= m_rectEndLocation.X ? m_rectStartLocation.X : m_rectEndLocation.X;

                m_rectangle.Y = m_rectStartLocation.Y <= m_rectEndLocation.Y ? m_rectStartLocation.Y : m_rectEndLocation.Y;

                m_rectangle.Width = Math.Abs(m_rectEndLocation.X - m_rectStartLocation.X);

                m_rectangle.Height = Math.Abs(m_rectEndLocation.Y - m_rectStartLocation.Y);
            }

            /// <summary>
            /// Set a position value for move.
            /// </summary>
            public void SetNewMoveStart(PointF newPosition)
            {
                // Shifts the old start into the end anchor before storing the new point, so
                // RelativePositionAddValue reports one mouse step at a time and not the whole
                // drag.
                m_moveEndPosition = m_moveStartPosition;

                m_moveStartPosition = newPosition;
            }
        }

        /// <summary>
        /// Parameter's curve that has MetaParameter from the GUI user.
        /// </summary>
        public class ParameterCurve
        {
            /// <summary>
            /// Sorted by X, with the fixed first node at index 0 and the fixed last node at the
            /// end. SetMinMaxXPositionToEachNode reads neighbors by list position, so this order
            /// has to hold whenever it runs.
            /// </summary>
            List<Node> m_nodeList;

            #region Public member value

            /// <summary>
            /// Parameter name.
            /// </summary>
            public string ParameterName
            {
                get { return m_parameterName; }
            }

            /// <summary>
            /// Display curve color.
            /// </summary>
            public Color Color
            {
                get { return m_color; }

                set { m_color = value; }
            }

            /// <summary>
            /// Node list.
            /// </summary>
            public List<Node> NodeList
            {
                get { return m_nodeList; }

                // Stores the given list as it is. SetCurve, by contrast, rebuilds the list
                // together with the index bookkeeping and neighbor limits.
                set { m_nodeList = value; }
            }

            /// <summary>
            /// Convert NodeList to PointF array.
            /// </summary>
            public PointF[] PointArray
            {
                // Builds a new array on every call. Because PointF is a value type, callers may
                // change the array without touching the nodes, as DrawCurve does.
                get { return (from node in m_nodeList select node.Position).ToArray(); }
            }

            /// <summary>
            /// A Curve object converted from NodeList.
            /// </summary>
            public GameSynth.Data.Curve Curve
            {
                get
                {
                    // Wraps a fresh snapshot of the node positions in list order, so the stored
                    // curve follows ascending X.
                    GameSynth.Data.Curve curve = new Curve();
                    curve.Data = this.PointArray;
                    return curve;
                }
            }

            /// <summary>
            /// Need for drawing of curve.
            /// </summary>
            public bool Drawing
            {
                // When false the curve is not painted, and GetSelectedCurve returns null for it,
                // so it cannot be edited either.
                get { return m_bDrawing; }

                set { m_bDrawing = value; }
            }

            /// <summary>
            /// Selected node index.
            /// This value will be used for removing and moving of the selected node.
            /// </summary>
            public uint SelectedNodeIndex
            {
                get { return m_selectedNodeIndex; }

                set
                {
                    // Any real index also turns on the moving flag, so selecting a node through
                    // this setter arms a drag, and the sentinel clears it. AddNode writes the
                    // field directly and leaves the flag as it was.
                    m_selectedNodeIndex = value;
                    if (m_selectedNodeIndex != 0xffffffff)
                    {
                        m_bMoveSelectedNode = true;
                    }
                    else
                    {
                        m_bMoveSelectedNode = false;
                    }
                }
            }

            /// <summary>
            /// Under cursor node index.
            /// This value is 0xffffffff when no node is under the cursor.
            /// </summary>
            public uint UnderCursorNodeIndex
            {
                get { return m_underCursorNodeIndex; }
            }

            /// <summary>
            /// Is the selected node moving?
            /// </summary>
            public bool MovingSelectedNode
            {
                get { return m_bMoveSelectedNode; }

                set { m_bMoveSelectedNode = value; }
            }

            /// <summary>
            /// Parameter prefix.
            /// </summary>
            public string ParameterPrefix { get; private set; }

            /// <summary>
            /// Parameter instance count.
            /// </summary>
            public uint ParameterInstanceCount { get; private set; }

            #endregion

            #region Private member value

            string m_parameterName = string.Empty;

            Color m_color = Color.White;

            /// <summary>
            /// Result of the most recent FindUnderCursorNode call. The mouse-down handlers read it
            /// without a new hit test.
            /// </summary>
            uint m_underCursorNodeIndex = 0xffffffff;

            uint m_selectedNodeIndex = 0xffffffff;

            /// <summary>
            /// Index values of the fixed end nodes, found once per list by InitializeNodeList.
            /// PickFirstAndLast and the limit pass recognize the ends by these values, not by their
            /// place in the list.
            /// </summary>
            uint m_firstNodeIndex = 0xffffffff;

            uint m_lastNodeIndex = 0xffffffff;

            bool m_bMoveSelectedNode = false;

            bool m_bDrawing = true;

            /// <summary>
            /// Running counter for Node.Index. It is never reset, so indices stay unique even after
            /// SetCurve rebuilds the list.
            /// </summary>
            uint m_nodeCount = 0;

            #endregion

            /// <summary>
            /// ctor.
            /// </summary>
            public ParameterCurve(string parameterName, GameSynth.Data.Curve curve, string parameterPrefix, uint parameterInstanceCount)
            {
                m_parameterName = parameterName;

                m_color = Color.White;

                // Reads only curve.Data. ParameterPrefix and ParameterInstanceCount are set
                // afterwards and are used for VoiceFX matching and value labels.
                InitializeNodeList(curve.Data);

                ParameterPrefix = parameterPrefix;

                ParameterInstanceCount = parameterInstanceCount;
            }

            /// <summary>
            /// Draw curve and node dots.
            /// </summary>
            public void Draw(Graphics g, RectangleF drawingArea, MetaParameterCurvesPanel.MultiSelectionData multiSelectionData, bool drawLineEdge, bool drawNodeDot)
            {
                // A hidden curve draws nothing. Otherwise the line is always drawn, while the
                // black outline and the node dots need both flags, which the panel passes only for
                // the selected curve and only while not playing.
                if (m_bDrawing)
                {
                    DrawCurve(g, drawingArea, drawLineEdge && drawNodeDot);
                    if (drawLineEdge)
                    {
                        if (drawNodeDot)
                        {
                            DrawNodes(g, drawingArea, multiSelectionData);
                        }
                    }
                }
            }

            /// <summary>
            /// Find a node existing under cursor position.
            /// </summary>
            public uint FindUnderCursorNode(Point mousePos, RectangleF drawingArea)
            {
                // Maps the pointer to normalized coordinates and back to pixels without the radius
                // offset, so it is compared in the same space as the node boxes below.
                PointF mousePosF = GetRealPosition(EnvelopeUtils.GetNodePositionFromMousePosition(mousePos, drawingArea), drawingArea, false);

                m_underCursorNodeIndex = 0xffffffff;
                foreach (Node node in m_nodeList)
                {
                    // With the radius offset this is the top-left corner of the drawn dot, so the
                    // 8-by-8 box covers it. For example, a dot centred at (74.5,93.25) is hit from
                    // (70.5,89.25) to (78.5,97.25).
                    PointF realPos = GetRealPosition(node.Position, drawingArea, true);

                    RectangleF nodeRegion = new RectangleF(realPos.X, realPos.Y, 8, 8);

                    if (nodeRegion.Contains(mousePosF))
                    {
                        // Where boxes overlap, the first node in list order wins.
                        m_underCursorNodeIndex = node.Index;

                        break;
                    }
                }

                return m_underCursorNodeIndex;
            }

            /// <summary>
            /// Insert the node to some location on curve list.
            /// </summary>
            void InsertNode(List<Node> nodes, Node node)
            {
                // Takes the fixed ends out of the list so the search below sees only the inner
                // nodes. They are put back at the two ends afterwards.
                Node firstNode, lastNode;
                PickFirstAndLast(nodes, out firstNode, out lastNode);

                // With both ends lifted out, a curve holding only its two fixed nodes leaves this
                // list empty, so the new node is simply added.
                if (nodes.Count == 0)
                {
                    nodes.Add(node);
                }
                else if (nodes.Count == 1)
                {
                    if (nodes[0].Position.X > node.Position.X)
                    {
                        nodes.Insert(0, node);
                    }
                    else
                    {
                        nodes.Add(node);
                    }
                }
                else
                {
                    // The binary search keeps lo on a node whose X is not above the new X and
                    // moves hi down onto nodes above it. For example, inner X values 0.2, 0.4, 0.6
                    // and a new X of 0.5 end with lo=1 and hi=2, so the node goes in at index 2.
                    int hi = nodes.Count;
                    int lo = 0;
                    float newPosX = node.Position.X;

                    while (hi > lo + 1)
                    {
                        int mid = (lo + hi) / 2;
                        if (nodes[mid].Position.X > newPosX)
                            hi = mid;
                        else
                            lo = mid;
                    }

                    // hi stays at Count only when no probed node lies to the right of the new X,
                    // so the node is appended.
                    if (hi == nodes.Count)
                    {
                        nodes.Add(node);
                    }
                    else
                    {
                        // When the node just before hi has exactly the new X, the new node is
                        // placed in front of it.
                        int pos = (nodes[hi - 1].Position.X < newPosX) ? hi : hi - 1;
                        nodes.Insert(pos, node);
                    }                
                }

                // Re-inserts into m_nodeList itself, which relies on nodes being that same list,
                // as AddNode passes it.
                if (firstNode != null)
                {
                    m_nodeList.Insert(0, firstNode);
                }

                if (lastNode != null)
                {
                    m_nodeList.Add(lastNode);
                }
                
                // Neighbors have changed, so every inner node's X limits are recomputed.
                SetMinMaxXPositionToEachNode();
            }

            /// <summary>
            /// Add node for the specific location.
            /// </summary>
            public void AddNode(Point mousePos, RectangleF drawingArea)
            {
                // The post-increment hands the new node the next unused index.
                uint idx = m_nodeCount++;

                // The node gets default flags, so it is removable and may move horizontally. Its
                // position is what EnvelopeUtils derives from the pointer and the drawing area,
                // clamped by the Position setter.
                InsertNode(
                    m_nodeList,
                    new Node(idx, EnvelopeUtils.GetNodePositionFromMousePosition(mousePos, drawingArea))
                    );

                // Sets the field, not the property, so the new node is shown as selected without
                // arming a drag.
                m_selectedNodeIndex = idx;
            }

            /// <summary>
            /// Remove node specified by index.
            /// </summary>
            public void RemoveNode(uint nodeIndex)
            {
                // Fixed end nodes fail the CanRemoving check, so asking to remove them changes
                // nothing. The loop breaks right after Remove, so the foreach never continues over
                // the changed list.
                foreach (Node node in m_nodeList)
                {
                    if (node.Index == nodeIndex && node.CanRemoving == true)
                    {
                        m_nodeList.Remove(node);
                        // Re-sorting also recomputes the neighbor limits that the removed node
                        // took part in.
                        SortingNodeList();

                        SelectedNodeIndex = 0xffffffff;
                        m_underCursorNodeIndex = 0xffffffff;

                        break;
                    }
                }
            }

            /// <summary>
            /// Find the selected nodes in Multi-Selection mode.
            /// </summary>
            public void FindNodesForMultiSelection(MultiSelectionData multiSelectionData, RectangleF drawingArea)
            {
                // Rectangle mode rebuilds the committed selection from scratch on each drag step.
                // AddRectangle rebuilds only the temporary list and leaves the earlier selection
                // in place.
                if (multiSelectionData.Mode == EnvelopeUtils.MultiSelectionsMode.Rectangle)
                {
                    multiSelectionData.SelectedIndexList.Clear();
                }
                else if (
                    multiSelectionData.Mode == EnvelopeUtils.MultiSelectionsMode.AddRectangle)
                {
                    multiSelectionData.TempSelectedIndexList.Clear();
                }

                foreach(Node node in m_nodeList)
                {
                    // Node centres in pixels are tested against the rectangle, so a node counts as
                    // soon as its centre lies inside.
                    PointF nodeCursorPos = GetRealPosition(node.Position, drawingArea, false);

                    if (multiSelectionData.Rectangle.Contains(nodeCursorPos))
                    {
                        if (multiSelectionData.Mode == EnvelopeUtils.MultiSelectionsMode.Rectangle)
                        {
                            multiSelectionData.SelectedIndexList.Add(node.Index);
                        }
                        else if (
                            multiSelectionData.Mode == EnvelopeUtils.MultiSelectionsMode.AddRectangle)
                        {
                            multiSelectionData.TempSelectedIndexList.Add(node.Index);
                        }
                    }
                }
            }

            /// <summary>
            /// Remove the node in Multi-Selection mode.
            /// </summary>
            public void RemoveAllFromMultiSelected(MultiSelectionData multiSelectionData)
            {
                // Does nothing outside Selected mode.
                if (multiSelectionData.Mode == EnvelopeUtils.MultiSelectionsMode.Selected)
                {
                    // Indices not in this curve and fixed end nodes match nothing and are skipped.
                    foreach (uint multiSelectedNodeIndex in multiSelectionData.SelectedIndexList)
                    {
                        for (int i = 0; i < m_nodeList.Count; i++)
                        {
                            if (m_nodeList[i].Index == multiSelectedNodeIndex && m_nodeList[i].CanRemoving == true)
                            {
                                m_nodeList.RemoveAt(i);
                                break;
                            }
                        }
                    }

                    SortingNodeList();

                    SelectedNodeIndex = 0xffffffff;
                    m_underCursorNodeIndex = 0xffffffff;

                    // Setting None also empties the selection list through the Mode setter.
                    multiSelectionData.Mode = EnvelopeUtils.MultiSelectionsMode.None;
                }
            }

            /// <summary>
            /// Move selected node with mouse.
            /// </summary>
            public void MoveNodePosition(Point mousePos, RectangleF drawingArea)
            {
                // Single needs exactly one node with the selected index and throws otherwise, so a
                // node must be selected first. The new position goes through the Position setter,
                // which clamps X between the neighbors, and the limits are then refreshed for the
                // nodes beside it.
                m_nodeList.Single(node => node.Index == m_selectedNodeIndex).Position = EnvelopeUtils.GetNodePositionFromMousePosition(mousePos, drawingArea);

                SetMinMaxXPositionToEachNode();
            }

            /// <summary>
            /// Move selected node for keyboard arrow keys.
            /// </summary>
            public void MoveNodePosition(KeybordMoveKind direction)
            {
                // Same precondition as the mouse overload. One press changes the position by
                // KEYBORD_INCREMENT_VALUE in normalized units; for example, Right moves X from
                // 0.50 to 0.51, and Up raises Y because Y grows toward the top.
                Node node = m_nodeList.Single(n => n.Index == m_selectedNodeIndex);

                PointF curPos = node.Position;

                switch (direction)
                {
                    case KeybordMoveKind.Left:
                        node.Position = new PointF(curPos.X - KEYBORD_INCREMENT_VALUE, curPos.Y);
                        break;
                    case KeybordMoveKind.Right:
                        node.Position = new PointF(curPos.X + KEYBORD_INCREMENT_VALUE, curPos.Y);
                        break;
                    case KeybordMoveKind.Up:
                        node.Position = new PointF(curPos.X, curPos.Y + KEYBORD_INCREMENT_VALUE);
                        break;
                    case KeybordMoveKind.Down:
                        node.Position = new PointF(curPos.X, curPos.Y - KEYBORD_INCREMENT_VALUE);
                        break;
                }
                SetMinMaxXPositionToEachNode();
            }

            /// <summary>
            /// Move selected nodes for the location that user selected by mouse.
            /// </summary>
            public void MoveNodesPosition(List<uint> selectedNodeList, PointF addValue)
            {
                // Adds the same delta to each listed node. The setter clamps each result
                // separately, so a group dragged past an edge or a neighbor stops node by node and
                // not as a unit.
                foreach (uint index in selectedNodeList)
                {
                    // Indices not found in this curve make Single throw, and the empty catch skips
                    // them.
                    try
                    {
                        Node node = m_nodeList.Single(n => n.Index == index);

                        node.Position = new PointF(node.Position.X + addValue.X, node.Position.Y + addValue.Y);
                    }
                    catch
                    {
                    }
                }

                SetMinMaxXPositionToEachNode();
            }

            /// <summary>
            /// Move selected nodes for keyboard arrow keys.
            /// </summary>
            public void MoveNodesPosition(List<uint> selectedNodeList, EnvelopeUtils.MultiSelectionsMode mode, KeybordMoveKind direction)
            {
                // Keyboard moves apply only to a committed selection; other modes leave the nodes
                // where they are.
                if(mode == EnvelopeUtils.MultiSelectionsMode.Selected)
                {
                    foreach (uint index in selectedNodeList)
                    {
                        Node node = m_nodeList.Single(n => n.Index == index);

                        PointF curPos = node.Position;
                        switch (direction)
                        {
                            case KeybordMoveKind.Left:
                                node.Position = new PointF(curPos.X - KEYBORD_INCREMENT_VALUE, curPos.Y);
                                // Limits are refreshed after each horizontal step, so the next
                                // node in the list is clamped against its neighbor's new X.
                                // Vertical steps need no refresh because the limits concern X
                                // only.
                                SetMinMaxXPositionToEachNode();
                                break;
                            case KeybordMoveKind.Right:
                                node.Position = new PointF(curPos.X + KEYBORD_INCREMENT_VALUE, curPos.Y);
                                SetMinMaxXPositionToEachNode();
                                break;
                            case KeybordMoveKind.Up:
                                node.Position = new PointF(curPos.X, curPos.Y + KEYBORD_INCREMENT_VALUE);
                                break;
                            case KeybordMoveKind.Down:
                                node.Position = new PointF(curPos.X, curPos.Y - KEYBORD_INCREMENT_VALUE);
                                break;
                        }
                    }
                }
            }

            /// <summary>
            /// Sorting nodes for horizontal position.
            /// </summary>
            public void SortingNodeList()
            {
                // The ends are lifted out so the sort reorders only the inner nodes. They are then
                // put back at index 0 and at the end.
                Node firstNode = null, lastNode = null;
                PickFirstAndLast(m_nodeList, out firstNode, out lastNode);

                // Exchange sort: each pass swaps any later node with a smaller X into slot i.
                // Nodes with equal X are never swapped.
                for(int i=0;i<m_nodeList.Count;i++)
                {
                    for(int j=i+1;j<m_nodeList.Count;j++)
                    {
                        if(m_nodeList[i].Position.X > m_nodeList[j].Position.X)
                        {
                            SwapNodes(m_nodeList, i, j);
                        }
                    }
                }

                if(firstNode != null)
                {
                    m_nodeList.Insert(0, firstNode);
                }
                if(lastNode != null)
                {
                    m_nodeList.Add(lastNode);
                } 
                
                SetMinMaxXPositionToEachNode();
            }

            /// <summary>
            /// Set the curve data.
            /// </summary>
            public void SetCurve(PointF[] curveData)
            {
                // Rebuilds the node list from scratch with new indices, newly found fixed ends and
                // no single selection. Callers clear the group selection themselves.
                InitializeNodeList(curveData);
            }

            /// <summary>
            /// Initialized the node list.
            /// </summary>
            private void InitializeNodeList(PointF[] pointArray)
            {
                // A fresh list, so Node references held elsewhere no longer belong to the curve.
                m_nodeList = new List<Node>();

                foreach (PointF point in pointArray)
                {
                    // First and last nodes cannot be removed or moved horizontally
                    if (pointArray.First() == point ||
                        pointArray.Last() == point)
                    {
                        // The comparison is by value, so any point equal to the first or last
                        // point gets the fixed flags as well.
                        m_nodeList.Add(new Node(m_nodeCount++, point, false, false));
                    }
                    else
                    {
                        m_nodeList.Add(new Node(m_nodeCount++, point));
                    }
                }

                // First and Last with a predicate throw InvalidOperationException when no node
                // matches, so an empty point array fails here.
                m_firstNodeIndex = m_nodeList.First(node => node.CanRemoving == false && node.CanReplacingXPosition == false).Index;
                m_lastNodeIndex = m_nodeList.Last(node => node.CanRemoving == false && node.CanReplacingXPosition == false).Index;
                m_selectedNodeIndex = 0xffffffff;

                // Sorting also runs PickFirstAndLast, which sets the X limits of the ends, and
                // then sets the limits of the inner nodes.
                SortingNodeList();
            }

            /// <summary>
            /// Pick first and last node.
            /// </summary>
            private void PickFirstAndLast(List<Node> nodes, out Node first, out Node last)
            {
                // Removes the matched nodes from the given list as a side effect, so callers have
                // to put them back.
                first = null;
                last = null;
                for (int i = 0; i < nodes.Count; i++)
                {
                    if (nodes[i].Index == m_firstNodeIndex)
                    {
                        first = nodes[i];

                        // Limits of 0..0 here and 1..1 below mean that the next Position
                        // assignment, even a purely vertical one, sets the first node's X to 0 and
                        // the last node's X to 1.
                        first.SetMinMaxXPosition(0, 0);

                        nodes.RemoveAt(i);

                        break;
                    }
                }
                // Walks backward so that RemoveAt does not shift the entries still to be visited.
                for (int i = nodes.Count - 1; i > -1; i--)
                {
                    if (nodes[i].Index == m_lastNodeIndex)
                    {
                        last = nodes[i];

                        last.SetMinMaxXPosition(1, 1);

                        nodes.RemoveAt(i);
                    }
                }
            }

            /// <summary>
            /// Swap nodes.
            /// </summary>
            private void SwapNodes(List<Node> nodes, int lhs, int rhs)
            {
                Node tmp = nodes[lhs];
                nodes[lhs] = nodes[rhs];
                nodes[rhs] = tmp;
            }

            /// <summary>
            /// Set movable range of X for each node.
            /// </summary>
            private void SetMinMaxXPositionToEachNode()
            {
                // Gap added to the left neighbor's X and taken from the right neighbor's X when
                // forming each inner node's limits.
                const float mimimuBetweenNodes = 0.00000003f;

                for (int i = 0; i < m_nodeList.Count; i++)
                {
                    // Only inner nodes get limits from their neighbors, which needs the ends at
                    // index 0 and Count-1, or i-1 or i+1 would fall outside the list. For example,
                    // neighbors at 0.2 and 0.6 give limits of 0.2 plus the gap to 0.6 minus the
                    // gap.
                    if (m_nodeList[i].Index != m_firstNodeIndex && m_nodeList[i].Index != m_lastNodeIndex)
                    {
                        m_nodeList[i].SetMinMaxXPosition(
                            m_nodeList[i - 1].Position.X + mimimuBetweenNodes,
                            m_nodeList[i + 1].Position.X - mimimuBetweenNodes
                            );
                    }
                }
            }

            /// <summary>
            /// Get position convert to real size.
            /// </summary>
            private PointF GetRealPosition(PointF pos, RectangleF drawingArea, bool adjustRadius)
            {
                // Y is flipped because node Y grows upward while screen Y grows downward. With a
                // drawing area of (4,4,141,119), node (0.5,0.25) maps to (74.5,93.25), or to
                // (70.5,89.25) with the radius offset, which is the top-left of its dot.
                pos.Y = 1.0f - pos.Y;

                pos.X = drawingArea.X + drawingArea.Width * pos.X;

                pos.Y = drawingArea.Y + drawingArea.Height * pos.Y;

                if (adjustRadius)
                {
                    pos.X -= RADIUS_NODE;

                    pos.Y -= RADIUS_NODE;
                }

                return new PointF(pos.X, pos.Y);
            }

            /// <summary>
            /// Draw curve.
            /// </summary>
            private void DrawCurve(Graphics g, RectangleF drawingArea, bool drawEdge)
            {
                // PointArray returns a copy, so converting it in place leaves the nodes untouched.
                PointF[] points = PointArray;

                for (int i = 0; i < points.Length; i++)
                {
                    points[i] = GetRealPosition(points[i], drawingArea, false);
                }

                if (drawEdge)
                {
                    // The wider black pen is drawn first, so the coloured line drawn on top keeps
                    // an outline on each side.
                    using (Pen penEdge = new Pen(Color.Black, PEN_WIDTH_CURVE + 1.0f))
                    {
                        penEdge.LineJoin = LineJoin.Round;
                        g.DrawLines(penEdge, points.ToArray());
                    }
                }

                using (Pen pen = new Pen(m_color, PEN_WIDTH_CURVE))
                {
                    pen.LineJoin = LineJoin.Round;
                    g.DrawLines(pen, points.ToArray());
                }
            }

            /// <summary>
            /// Draw node dots on the curve.
            /// </summary>
            private void DrawNodes(Graphics g, RectangleF drawingArea, MultiSelectionData multiSelectionData)
            {
                // The brush and pens are created once per call and disposed at the end.
                SolidBrush brush = new SolidBrush(m_color);
                Pen penNodeEdge = new Pen(Color.Black, PEN_WIDTH_NODE_CIRCLE_EDGE);
                Pen penSelected = new Pen(Color.Gray, PEN_WIDTH_NODE_CIRCLE_EDGE);
                Pen penEdgeSelected = new Pen(Color.White, PEN_WIDTH_NODE_CIRCLE_EDGE);

                float nodeSize = RADIUS_NODE * 2;

                foreach(Node node in m_nodeList)
                {
                    PointF point = GetRealPosition(node.Position, drawingArea, true);

                    g.FillEllipse(brush, point.X, point.Y, nodeSize, nodeSize);

                    // Edge precedence: nodes in the committed group or caught by an additive
                    // rectangle, and the single selected node, get a white edge; the node under
                    // the pointer gets gray; all others get black.
                    Pen penForCircleEdge = penNodeEdge;

                    if(multiSelectionData.SelectedIndexList.Contains(node.Index) ||
                        (multiSelectionData.Mode == EnvelopeUtils.MultiSelectionsMode.AddRectangle && multiSelectionData.TempSelectedIndexList.Contains(node.Index)))
                    {
                        penForCircleEdge = penEdgeSelected;
                    }
                    else if(m_selectedNodeIndex == node.Index)
                    {
                        penForCircleEdge = penEdgeSelected;
                    }
                    else if(m_underCursorNodeIndex == node.Index)
                    {
                        penForCircleEdge = penSelected;
                    }

                    g.DrawEllipse(penForCircleEdge, point.X, point.Y, nodeSize, nodeSize);
                }

                penEdgeSelected.Dispose();
                penSelected.Dispose();
                penNodeEdge.Dispose();
                brush.Dispose();
            }
        }

        #region Other class

        /// <summary>
        /// Addition node kind for keyboard up/down/left/right key.
        /// </summary>
        public enum KeybordMoveKind
        {
            /// <summary>
            /// Left and Right change X, Up and Down change Y, each by KEYBORD_INCREMENT_VALUE.
            /// </summary>
            Left,
            Right,
            Up,
            Down,
        }

        /// <summary>
        /// Event handler for Mapping Panel.
        /// </summary>
        public delegate void MetaParameterCurvesPanelEventHandler(MetaParameterCurvesPanel sender);

        #endregion

        #region Constant member value

        /// <summary>
        /// Sentinel for 'no node', the same value the nested classes use for unset indices.
        /// </summary>
        private const uint NOT_NODE_INDEX = 0xffffffff;

        /// <summary>
        /// Dot radius in pixels. It is also the inset of the drawing area from the panel edge, and
        /// the hit box in FindUnderCursorNode is twice this size.
        /// </summary>
        const float RADIUS_NODE = 4.0f;

        const float PEN_WIDTH_CURVE = 2.0f;

        const float PEN_WIDTH_NODE_CIRCLE_EDGE = 1.0f;

        /// <summary>
        /// Keyboard step in normalized units, 1% of the full range per key press.
        /// </summary>
        const float KEYBORD_INCREMENT_VALUE = 0.01f;

        #endregion

        #region Member value

        /// <summary>
        /// One curve for each parameter variation of the current meta-parameter, in the order the
        /// variations are listed.
        /// </summary>
        List<ParameterCurve> m_parameterCurveList;

        /// <summary>
        /// Created in OnLoad, so it is null until the control has loaded.
        /// </summary>
        MultiSelectionData m_multiSelection;

        /// <summary>
        /// Ctrl state from the last key event. The mouse handlers use it to choose additive
        /// selection.
        /// </summary>
        bool m_bPressedCtrl;

        string m_metaParameterName = string.Empty;

        /// <summary>
        /// Index into m_parameterCurveList of the curve being edited. Negative or out-of-range
        /// values mean that no curve is edited, which GetSelectedCurve checks.
        /// </summary>
        int m_currentTargetCurveIndex = int.MinValue;

        /// <summary>
        /// Pixel area that the 0..1 range maps to, inset by RADIUS_NODE. It is recomputed on
        /// resize.
        /// </summary>
        RectangleF m_drawingArea = RectangleF.Empty;

        Cursor m_curDefault;

        /// <summary>
        /// Whether the coordinate label is shown. It is driven by cursor changes in
        /// m_pnlDrawTarget_CursorChanged.
        /// </summary>
        bool m_bDrawIndicate = false;

        /// <summary>
        /// Node the label describes, captured when the label turns on.
        /// </summary>
        uint m_idxIndicateTargetNode = 0xffffffff;

        /// <summary>
        /// Normalized meta-parameter position for the vertical marker line, in 0..1.
        /// </summary>
        float m_metaParameterValue = 0.5f;
        /// <summary>
        /// While true, mouse input drags the value marker, and node dots and node editing are
        /// turned off.
        /// </summary>
        bool m_bIsPlaying = false;

        #endregion

        #region Event

        /// <summary>
        /// Call when a node data changed.
        /// </summary>
        public event MetaParameterCurvesPanelEventHandler NodeDataChanged;

        /// <summary>
        /// Call when value of MetaParameter changed.
        /// </summary>
        public event MetaParameterCurvesPanelEventHandler MetaParameterValueChanged;

        #endregion

        #region Public method

        /// <summary>
        /// List of ParameterCurve.
        /// </summary>
        public List<ParameterCurve> ParameterCurveList
        {
            get { return m_parameterCurveList; }
        }

        /// <summary>
        /// MetaParameter name.
        /// </summary>
        public string MetaParameterName
        {
            get { return m_metaParameterName; }
        }

        /// <summary>
        /// Current editing parameter.
        /// </summary>
        public string ParameterName
        {
            get
            {
                // Same bounds checks as GetSelectedCurve but without the Drawing check, so a
                // hidden curve still reports its name.
                if(m_currentTargetCurveIndex <= -1)
                {
                    return string.Empty;
                }
                if (m_currentTargetCurveIndex >= m_parameterCurveList.Count)
                {
                    return string.Empty;
                }
                return m_parameterCurveList[m_currentTargetCurveIndex].ParameterName;
            }
        }

        /// <summary>
        /// Returns current curve being edited as a Curve object.
        /// </summary>
        public GameSynth.Data.Curve CurrentEditingCurve
        {
            get
            {
                // Returns null when no curve is selected or when the selected curve is hidden.
                if (GetSelectedCurve() == null)
                {
                    return null;
                }
                return m_parameterCurveList[m_currentTargetCurveIndex].Curve;
            }
        }

        /// <summary>
        /// Is meta-parameter being played?
        /// Used to make values so they can be played by mouse.
        /// </summary>
        public bool IsPlaying
        {
            get { return m_bIsPlaying; }

            set
            {
                // The field is set at once on the calling thread.
                m_bIsPlaying = value;
                // Invoke runs the cursor change and repaint on the control's thread, so the setter
                // can be called from another thread. Before the handle exists there is nothing to
                // update.
                if (this.IsHandleCreated)
                {
                    this.Invoke((MethodInvoker)delegate()
                    {
                        // The horizontal resize cursor shows that dragging now sets the value
                        // instead of editing nodes.
                        m_pnlDrawTarget.Cursor = m_bIsPlaying ? Cursors.SizeWE : m_curDefault;
                        this.Refresh();
                    });
                }
            }
        }

        /// <summary>
        /// Current value of meta-parameter. Only affects display in control.
        /// </summary>
        public float MetaParameterValue
        {
            get { return m_metaParameterValue; }
        }

        /// <summary>
        /// ctor.
        /// </summary>
        public MetaParameterCurvesPanel()
        {
            InitializeComponent();

            // ResizeRedraw makes the control repaint as a whole when resized.
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.ResizeRedraw, true);

            // SizeChanged recomputes m_drawingArea, and the other handlers drive node editing and
            // the coordinate label.
            m_pnlDrawTarget.SizeChanged += new EventHandler(m_pnlDrawTarget_SizeChanged);
            m_pnlDrawTarget.MouseDoubleClick += new MouseEventHandler(m_pnlDrawTarget_MouseDoubleClick);
            m_pnlDrawTarget.MouseMove += new MouseEventHandler(m_pnlDrawTarget_MouseMove);
            m_pnlDrawTarget.MouseDown += new MouseEventHandler(m_pnlDrawTarget_MouseDown);
            m_pnlDrawTarget.MouseUp += new MouseEventHandler(m_pnlDrawTarget_MouseUp);
            m_pnlDrawTarget.CursorChanged += new EventHandler(m_pnlDrawTarget_CursorChanged);
            m_pnlDrawTarget.MouseLeave += new EventHandler(m_pnlDrawTarget_MouseLeave);

            m_parameterCurveList = new List<ParameterCurve>();

            m_curDefault = CursorUtils.CreateCursorFromImage(GameSynth.Properties.Resources.CursorPencil, new Size(-7, -7), false);
            m_pnlDrawTarget.Cursor = m_curDefault;
        }

        /// <summary>
        /// OnLoad event.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // The selection state and the context menu of the drawing panel are both created here,
            // at load time.
            m_multiSelection = new MultiSelectionData();

            SetupEnvelopePresetContextMenu();

            base.OnLoad(e);
        }

        /// <summary>
        /// Event on key down.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            ParameterCurve selectedCurve = GetSelectedCurve();

            // Key editing works only while the playback engine is idle. The Ctrl tracking below
            // still runs in every state.
            if (Globals.Playback.EngineMode == Playback.Mode.Idle)
            {
                if (selectedCurve != null)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.Delete:
                            {
                                // The single-node path runs only when a node is selected and
                                // nothing is in the group. Otherwise the group path runs, which
                                // removes nothing unless the mode is Selected.
                                if (selectedCurve.SelectedNodeIndex != NOT_NODE_INDEX
                                    && m_multiSelection.SelectedIndexList.Count == 0)
                                {
                                    selectedCurve.RemoveNode(selectedCurve.SelectedNodeIndex);
                                }
                                else
                                {
                                    selectedCurve.RemoveAllFromMultiSelected(m_multiSelection);
                                }
                                e.Handled = true;

                                CallNodeDataChanged();
                                Refresh();
                            }
                            break;
                        case Keys.Left:
                            {
                                // Arrow keys make the same choice: a single selected node moves
                                // alone, otherwise the group moves, which only happens in Selected
                                // mode.
                                if (selectedCurve.SelectedNodeIndex != NOT_NODE_INDEX
                                    && m_multiSelection.SelectedIndexList.Count == 0)
                                {
                                    selectedCurve.MoveNodePosition(KeybordMoveKind.Left);
                                }
                                else
                                {
                                    selectedCurve.MoveNodesPosition(
                                        m_multiSelection.SelectedIndexList,
                                        m_multiSelection.Mode,
                                        KeybordMoveKind.Left);
                                }

                                e.Handled = true;

                                CallNodeDataChanged();
                                Refresh();
                            }
                            break;
                        case Keys.Right:
                            {
                                if (selectedCurve.SelectedNodeIndex != NOT_NODE_INDEX
                                    && m_multiSelection.SelectedIndexList.Count == 0)
                                {
                                    selectedCurve.MoveNodePosition(KeybordMoveKind.Right);
                                }
                                else
                                {
                                    selectedCurve.MoveNodesPosition(
                                        m_multiSelection.SelectedIndexList,
                                        m_multiSelection.Mode,
                                        KeybordMoveKind.Right);
                                }

                                e.Handled = true;

                                CallNodeDataChanged();
                                Refresh();
                            }
                            break;
                        case Keys.Up:
                            {
                                if (selectedCurve.SelectedNodeIndex != NOT_NODE_INDEX
                                    && m_multiSelection.SelectedIndexList.Count == 0)
                                {
                                    selectedCurve.MoveNodePosition(KeybordMoveKind.Up);
                                }
                                else
                                {
                                    selectedCurve.MoveNodesPosition(
                                        m_multiSelection.SelectedIndexList,
                                        m_multiSelection.Mode,
                                        KeybordMoveKind.Up);
                                }

                                e.Handled = true;

                                CallNodeDataChanged();
                                Refresh();
                            }
                            break;
                        case Keys.Down:
                            {
                                if (selectedCurve.SelectedNodeIndex != NOT_NODE_INDEX
                                    && m_multiSelection.SelectedIndexList.Count == 0)
                                {
                                    selectedCurve.MoveNodePosition(KeybordMoveKind.Down);
                                }
                                else
                                {
                                    selectedCurve.MoveNodesPosition(
                                        m_multiSelection.SelectedIndexList,
                                        m_multiSelection.Mode,
                                        KeybordMoveKind.Down);
                                }

                                e.Handled = true;

                                CallNodeDataChanged();
                                Refresh();
                            }
                            break;
                        case Keys.Insert:
                            {
                                // Insert adds a node at the current pointer position, converted to
                                // drawing-panel coordinates. The node's Position setter clamps the
                                // result into 0..1.
                                selectedCurve.AddNode(m_pnlDrawTarget.PointToClient(Control.MousePosition), m_drawingArea);

                                CallNodeDataChanged();

                                e.Handled = true;

                                Refresh();
                            }
                            break;
                        case Keys.A:
                            {
                                // An exact comparison, so Ctrl+A selects all but Ctrl+Shift+A does
                                // not.
                                if (ModifierKeys == Keys.Control)
                                {
                                    SelectAllNodes();

                                    e.Handled = true;
                                }
                            }
                            break;
                    }
                }
            }

            // Updated after the switch, so a Ctrl press arriving here is seen by the next mouse
            // event.
            m_bPressedCtrl = e.Control;

            base.OnKeyDown(e);
        }

        /// <summary>
        /// Allows keys that are normally not processed.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            // Delete and the arrow keys would otherwise be taken for focus navigation. Claiming
            // them as input keys routes them to OnKeyDown.
            if (keyData == Keys.Delete)
            {
                return true;
            }
            
            if (keyData == Keys.Up ||
                keyData == Keys.Down ||
                keyData == Keys.Left ||
                keyData == Keys.Right)
            {
                return true;
            }

            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Event on key up.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Releasing Ctrl during a drag turns an additive rectangle into one that replaces the
            // selection.
            m_bPressedCtrl = e.Control;

            if(!m_bPressedCtrl)
            {
                if(m_multiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.AddRectangle)
                {
                    m_multiSelection.Mode = EnvelopeUtils.MultiSelectionsMode.Rectangle;
                }
            }

            base.OnKeyUp(e);
        }

        /// <summary>
        /// Set list of ParameterCurve for specified MetaParameter name. (The curve will be initialized)
        /// </summary>
        public void SetCurves(string metaParameterName)
        {
            // Writes the edited curves back into the previous meta-parameter before switching, so
            // its edits are kept in the patch.
            if (m_metaParameterName != string.Empty)
            {
                StoreCurvesToMetaParameter();
            }

            m_metaParameterName = metaParameterName;

            m_parameterCurveList.Clear();

            if (m_metaParameterName != string.Empty)
            {
                GetCurveListFromMetaParameter();
            }

            // The drawing panel is disabled when the meta-parameter has no variations.
            m_pnlDrawTarget.Enabled = m_parameterCurveList.Count == 0 ? false : true;
            // The first curve becomes the edited one; SetCurrentEditCurve can choose another
            // afterwards.
            m_currentTargetCurveIndex = 0;

            EnvelopeUtils.ClearSelectedNodes(m_multiSelection);

            this.Refresh();
        }

        /// <summary>
        /// Set current editing parameter name.
        /// </summary>
        public void SetCurrentEditCurve(string parameterName)
        {
            // Modular patches always edit the first curve, and VoiceFX names are parsed into
            // prefix, instance and name. Other patches match by parameter name, and an empty or
            // unknown name leaves no curve selected.
            if(Globals.Patch is GameSynth.Data.Patches.Modular.ModularPatch)
            {
                m_currentTargetCurveIndex = 0;
            }
            else if (Globals.Patch is VoiceFXPatch)
            {
                VoiceFX_SetCurrentEditCurve(parameterName);
            }
            else
            {
                m_currentTargetCurveIndex = -1;
                if (parameterName != string.Empty)
                {
                    for (int i = 0; i < m_parameterCurveList.Count; i++)
                    {
                        if (m_parameterCurveList[i].ParameterName == parameterName)
                        {
                            m_currentTargetCurveIndex = i;
                            break;
                        }
                    }
                }
            }

            m_pnlDrawTarget.Refresh();
        }

        /// <summary>
        /// Set color of curve display for specified parameter name.
        /// </summary>
        public void SetParameterColor(string parameterName, Color color)
        {
            // Single throws when no curve, or more than one, has that name; the empty catch then
            // leaves the colors unchanged and skips the repaint. Errors from parsing a VoiceFX
            // name are swallowed the same way.
            try
            {
                if (Globals.Patch is VoiceFXPatch)
                {
                    VoiceFX_SetParameterColor(parameterName, color);
                }
                else
                {
                    m_parameterCurveList.Single(pc => pc.ParameterName == parameterName).Color = color;
                }
                m_pnlDrawTarget.Refresh();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Set draw enabled or disabled for curve of specified parameter name.
        /// </summary>
        public void SetParameterCurveDrawingFlag(string parameterName, bool drawing)
        {
            // Same lookup and error handling as SetParameterColor. Hiding the edited curve also
            // makes GetSelectedCurve return null, so that curve can no longer be edited.
            try
            {
                if (Globals.Patch is VoiceFXPatch)
                {
                    VoiceFX_SetParameterCurveDrwaingFlag(parameterName, drawing);
                }
                else
                {
                    m_parameterCurveList.Single(pc => pc.ParameterName == parameterName).Drawing = drawing;
                }
                m_pnlDrawTarget.Refresh();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Save a curve for the current MetaParameter.
        /// </summary>
        public void SaveCurve()
        {
            // Copies each curve into the matching variation of the patch's meta-parameter. The try
            // sits inside the loop, so a variation without a matching curve does not stop the
            // rest.
            if (m_metaParameterName != string.Empty)
            {
                MetaParameter metaParameter = Globals.Patch.MetaParameter_Get(m_metaParameterName);

                if (metaParameter != null)
                {
                    foreach (ParameterVariation variation in metaParameter.Variations)
                    {
                        try
                        {
                            if (Globals.Patch is VoiceFXPatch)
                            {
                                VoiceFX_SaveCurve(variation);
                            }
                            else
                            {
                                // Curve builds a new Curve object from the current node positions.
                                variation.Curve = m_parameterCurveList.Single(pc => pc.ParameterName == variation.ParameterName).Curve;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set curve for current selecting parameter.
        /// </summary>
        public void SetCurveToCurrentEditingParameterCurve(PointF[] curveData)
        {
            ParameterCurve curCurve = GetSelectedCurve();
            if (curCurve != null)
            {
                curCurve.SetCurve(curveData);
                EnvelopeUtils.ClearSelectedNodes(m_multiSelection);
                m_pnlDrawTarget.Refresh();
            }
        }

        /// <summary>
        /// Set value for specified meta-parameter.
        /// </summary>
        public void SetMetaParameterValue(string metaParameterName, float value)
        {
            // Values for other meta-parameters are ignored, so callers can pass changes for any of
            // them.
            if (m_metaParameterName == metaParameterName)
            {
                m_metaParameterValue = value;
                this.Refresh();
            }
        }

        /// <summary>
        /// Remove selecting nodes.
        /// </summary>
        public void RemoveNodes()
        {
            ParameterCurve selectedCurve = GetSelectedCurve();

            if (selectedCurve != null)
            {
                // With a group selected, every selected removable node is removed. With no group,
                // the single selected node is removed, or, when none is selected, the curve resets
                // to a straight line from (0,0) to (1,1). Other modes remove nothing.
                if (m_multiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Selected)
                {
                    selectedCurve.RemoveAllFromMultiSelected(m_multiSelection);
                }
                else if (m_multiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.None)
                {
                    if (selectedCurve.SelectedNodeIndex != NOT_NODE_INDEX)
                    {
                        selectedCurve.RemoveNode(selectedCurve.SelectedNodeIndex);
                    }
                    else
                    {
                        selectedCurve.SetCurve(
                            new PointF[]
                        {
                            new PointF(0, 0),
                            new PointF(1, 1)
                        }
                            );
                    }
                }

                CallNodeDataChanged();
                this.Refresh();
            }
        }

        /// <summary>
        /// Move selecting nodes.
        /// </summary>
        public void MoveNodes(KeybordMoveKind dir)
        {
            ParameterCurve selectedCurve = GetSelectedCurve();

            if (selectedCurve != null)
            {
                if (selectedCurve.SelectedNodeIndex != NOT_NODE_INDEX
                    && m_multiSelection.SelectedIndexList.Count == 0)
                {
                    selectedCurve.MoveNodePosition(dir);
                }
                else
                {
                    selectedCurve.MoveNodesPosition(
                        m_multiSelection.SelectedIndexList,
                        m_multiSelection.Mode,
                        dir);
                }

                CallNodeDataChanged();
                Refresh();
            }
        }

        /// <summary>
        /// Evenly space out the selecting curve points.
        /// </summary>
        public void EvenlyNodes()
        {
            ParameterCurve currentCurve = GetSelectedCurve();

            if (currentCurve != null)
            {
                // FindSelectedRange reports which nodes to respace and their X range. xMin left at
                // float.MaxValue or xMax left at float.MinValue ends the call without changes.
                float xMin, xMax;
                List<EnvelopeUtils.IEnvelopeNode> nodes = currentCurve.NodeList.ToList<EnvelopeUtils.IEnvelopeNode>();
                List<int> indices = EnvelopeUtils.FindSelectedRange(nodes, m_multiSelection, out xMin, out xMax);
                if(xMin == float.MaxValue || xMax == float.MinValue)
                {
                    return; /* an error occurred */
                }

                // Positions for indices.Count nodes spread between xMin and xMax come from
                // GetEvenPositions and are written back. Re-sorting then restores the order and
                // the neighbor limits.
                float[] nodePos = EnvelopeUtils.GetEvenPositions(xMin, xMax, indices.Count);

                EnvelopeUtils.SetNodePositions(nodes, indices, nodePos);

                currentCurve.SortingNodeList();

                CallNodeDataChanged();
                m_pnlDrawTarget.Refresh();
            }
        }

        /// <summary>
        /// Set height alignment for selecting nodes.
        /// </summary>
        public void AlignmentNodeHeight()
        {
            ParameterCurve selecton = GetSelectedCurve();

            if (selecton != null)
            {
                if (m_multiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Selected)
                {
                    // Averages Y over the nodes in the group, dividing by the length of the index
                    // list; for example, heights 0.2 and 0.6 give 0.4.
                    float heightAverage = 0;

                    foreach (Node node in selecton.NodeList)
                    {
                        if (m_multiSelection.SelectedIndexList.Contains(node.Index))
                        {
                            heightAverage += node.Position.Y;
                        }
                    }

                    heightAverage /= m_multiSelection.SelectedIndexList.Count;

                    foreach (Node node in selecton.NodeList)
                    {
                        if (m_multiSelection.SelectedIndexList.Contains(node.Index))
                        {
                            node.SetYPosition(heightAverage);
                        }
                    }
                }
                else
                {
                    // Without a group, the selected node's height is applied to every node of the
                    // curve. With no selected node the call returns before NodeDataChanged is
                    // raised.
                    if (selecton.SelectedNodeIndex == NOT_NODE_INDEX)
                    {
                        return;
                    }

                    float height = selecton.NodeList.Single(node => node.Index == selecton.SelectedNodeIndex).Position.Y;

                    foreach (Node node in selecton.NodeList)
                    {
                        node.SetYPosition(height);
                    }
                }

                CallNodeDataChanged();
                m_pnlDrawTarget.Refresh();
            }
        }

        /// <summary>
        /// Flip horizontal.
        /// </summary>
        public void FlipX()
        {
            ParameterCurve curCurve = GetSelectedCurve();

            if (curCurve != null)
            {
                if (curCurve.NodeList.Count != 0)
                {
                    // Reads the nodes from last to first and mirrors X, so the result stays in
                    // ascending X. For example, (0,0.2), (0.3,0.5), (1,0.9) becomes (0,0.9),
                    // (0.7,0.5), (1,0.2).
                    PointF[] flippedPoints = new PointF[curCurve.NodeList.Count];
                    for (int i = 0; i < flippedPoints.Length; i++)
                    {
                        flippedPoints[i].X = 1.0f - curCurve.NodeList[curCurve.NodeList.Count - (1 + i)].Position.X;
                        flippedPoints[i].Y = curCurve.NodeList[curCurve.NodeList.Count - (1 + i)].Position.Y;
                    }
                    // SetCurve rebuilds the list, so node indices change and the fixed ends are
                    // found again.
                    curCurve.SetCurve(flippedPoints);
                    EnvelopeUtils.ClearSelectedNodes(m_multiSelection);

                    CallNodeDataChanged();
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Flip vertical.
        /// </summary>
        public void FlipY()
        {
            ParameterCurve curCurve = GetSelectedCurve();

            if (curCurve != null)
            {
                if (curCurve.NodeList.Count != 0)
                {
                    // Each Y becomes 1-Y, for example 0.3 becomes 0.7. X and node order stay as
                    // they are.
                    foreach (Node node in curCurve.NodeList)
                    {
                        node.SetYPosition(1.0f - node.Position.Y);
                    }
                    EnvelopeUtils.ClearSelectedNodes(m_multiSelection);

                    CallNodeDataChanged();
                    Refresh();
                }
            }
        }
        #endregion

        #region private method

        /// <summary>
        /// Builds the preset menu from EnvelopePanel.CONTEXT_MENU_ITEMS; item_Click later looks up
        /// the preset by the clicked item's text.
        /// </summary>
        private void SetupEnvelopePresetContextMenu()
        {
            NewGameSynthContextMenuStrip cm = new NewGameSynthContextMenuStrip();
            
            foreach (string text in EnvelopePanel.CONTEXT_MENU_ITEMS)
            {
                NewGameSynthToolStripMenuItem item = GUIUtils.GetContextMenuItem(text);
                item.Click += new EventHandler(item_Click);
                cm.Items.Add(item);
            }

            cm.Items.Add(new GameSynthToolStripSeparator());            

            // load item
            NewGameSynthToolStripMenuItem itemLoad = GUIUtils.GetContextMenuItem("Load envelope");
            cm.Items.Add(itemLoad);
            itemLoad.Click += new EventHandler(itemLoad_Click);
            // save item
            NewGameSynthToolStripMenuItem itemSave = GUIUtils.GetContextMenuItem("Save envelope");
            cm.Items.Add(itemSave);
            itemSave.Click += new EventHandler(itemSave_Click);

            GUIUtils.AdjustmentContextMenuStripSize(cm, true);

            // ngscms_Opening cancels the menu while the patch is playing or when no editable curve
            // exists.
            cm.Opening += new System.ComponentModel.CancelEventHandler(ngscms_Opening);

            m_pnlDrawTarget.ContextMenuStrip = cm;
        }

        /// <summary>
        /// Get selected ParameterCurve. If not found, returns null.
        /// </summary>
        /// <returns>The selected ParameterCurve if valid, otherwise null</returns>
        private ParameterCurve GetSelectedCurve()
        {
            // Returns null for a negative index, an index past the end of the list, or a hidden
            // curve, so every editing entry point treats hidden curves as not selected.
            if (m_currentTargetCurveIndex <= -1)
            {
                return null;
            }
            if (m_currentTargetCurveIndex >= m_parameterCurveList.Count)
            {
                return null;
            }
            if (!m_parameterCurveList[m_currentTargetCurveIndex].Drawing)
            {
                return null;
            }
            return m_parameterCurveList[m_currentTargetCurveIndex];
        }

        /// <summary>
        /// Update multi-selection data.
        /// </summary>
        private void UpdateMultiSelectionData(Point mousePos, ParameterCurve parameterCurve)
        {
            // While dragging a rectangle, it grows to the pointer and the nodes inside are found
            // again; in Move mode the group shifts by the step since the previous event.
            ParameterCurve selectedCurve = GetSelectedCurve();
            if (selectedCurve == null)
            {
                return;
            }

            switch (m_multiSelection.Mode)
            {
                case EnvelopeUtils.MultiSelectionsMode.Rectangle:
                case EnvelopeUtils.MultiSelectionsMode.AddRectangle:
                    {
                        m_multiSelection.SetRectangleSize(mousePos);

                        selectedCurve.FindNodesForMultiSelection(m_multiSelection, m_drawingArea);

                        m_pnlDrawTarget.Refresh();
                    }
                    break;
                case EnvelopeUtils.MultiSelectionsMode.Move:
                    {
                        m_multiSelection.SetNewMoveStart(EnvelopeUtils.GetNodePositionFromMousePosition(mousePos, m_drawingArea));

                        selectedCurve.MoveNodesPosition(m_multiSelection.SelectedIndexList, m_multiSelection.RelativePositionAddValue);

                        m_pnlDrawTarget.Cursor = Cursors.SizeAll;
                    }
                    break;
            }
        }

        /// <summary>
        /// Start multi-selection.
        /// </summary>
        private void StartMultiSelection(PointF mousePos)
        {
            // Starting a rubber band clears the single selection. Ctrl makes it additive
            // (AddRectangle), otherwise it replaces the selection (Rectangle); the mode is set
            // before the anchor because the Mode setter can discard rectangle data.
            ParameterCurve selecedCurve = GetSelectedCurve();

            if (selecedCurve != null)
            {
                selecedCurve.SelectedNodeIndex = NOT_NODE_INDEX;

                if (m_bPressedCtrl)
                {
                    m_multiSelection.Mode = EnvelopeUtils.MultiSelectionsMode.AddRectangle;
                }
                else
                {
                    m_multiSelection.Mode = EnvelopeUtils.MultiSelectionsMode.Rectangle;
                }

                m_multiSelection.SetRectangleLocation(mousePos);
            }
        }

        /// <summary>
        /// Select node for mouse down event.
        /// </summary>
        private void SelectNodeForMouseDown(ParameterCurve parameterCurve)
        {
            // With Ctrl, the first extra click turns a single selection into a group: the
            // previously selected node joins the list and the clicked node is added too. Without
            // Ctrl, the clicked node simply becomes the selected one.
            if (m_bPressedCtrl)
            {
                if (m_multiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.None)
                {
                    m_multiSelection.Mode = EnvelopeUtils.MultiSelectionsMode.Selected;

                    if (parameterCurve.SelectedNodeIndex != NOT_NODE_INDEX &&
                        !m_multiSelection.SelectedIndexList.Contains(parameterCurve.SelectedNodeIndex))
                    {
                        m_multiSelection.SelectedIndexList.Add(parameterCurve.SelectedNodeIndex);

                        parameterCurve.SelectedNodeIndex = NOT_NODE_INDEX;
                    }
                }

                m_multiSelection.SelectedIndexList.Add(parameterCurve.UnderCursorNodeIndex);
            }
            else
            {
                parameterCurve.SelectedNodeIndex = parameterCurve.UnderCursorNodeIndex;
            }
        }

        /// <summary>
        /// Call to watchers.
        /// </summary>
        private void CallNodeDataChanged()
        {
            if (NodeDataChanged != null)
            {
                NodeDataChanged(this);
            }
        }

        /// <summary>
        /// Get under cursor index.
        /// </summary>
        private uint GetUnderCursorNodeIndex()
        {
            // Indexes the list directly, so callers have to make sure a curve is selected first.
            Point curPos = m_pnlDrawTarget.PointToClient(Control.MousePosition);

            return m_parameterCurveList[m_currentTargetCurveIndex].FindUnderCursorNode(curPos, m_drawingArea);
        }

        /// <summary>
        /// Draw indicator for point under cursor.
        /// </summary>
        private void DrawNodeIndicate(Graphics g)
        {
            ParameterCurve selectedCurve = GetSelectedCurve();
            if (m_bDrawIndicate && selectedCurve != null)
            {
                // The target node may have been removed since the label turned on, so its presence
                // is checked before Single.
                if (selectedCurve.NodeList.Exists(n => n.Index == m_idxIndicateTargetNode))
                {
                    Node node = selectedCurve.NodeList.Single(n => n.Index == m_idxIndicateTargetNode);

                    // X is shown in normalized units, rounded to two places with banker's
                    // rounding.
                    float xValue = (float)Math.Round(node.Position.X, 2, MidpointRounding.ToEven);
                    
                    string text = "X=" + xValue.ToString("0.00") + ", Y=";

                    string yText = GetYValueText(node, selectedCurve);
                    if (yText == null)
                    {
                        return;
                    }

                    text += yText;

                    Size textSize = TextRenderer.MeasureText(text, this.Font);
                    Point textLocation = Point.Empty;

                    // The label starts 10 px right of and below the node but never closer than 10
                    // px to the top or left edge. For example, node (0.5,0.25) on a 150x129 panel
                    // starts at (85,106). A label that would cross the bottom or right margin is
                    // pushed back inside.
                    textLocation.X = (int)(m_pnlDrawTarget.Width * node.Position.X);
                    textLocation.Y = (int)(m_pnlDrawTarget.Height * (1.0f - node.Position.Y));

                    int margin = 10;
                    textLocation.X = Math.Max(margin, textLocation.X + margin);
                    textLocation.Y = Math.Max(margin, textLocation.Y + margin);

                    Rectangle textRect = new Rectangle(textLocation, textSize);

                    if (textRect.Bottom >= m_pnlDrawTarget.Height - margin)
                    {
                        textRect.Y = m_pnlDrawTarget.Height - textRect.Height - margin;
                    }
                    if (textRect.Right >= m_pnlDrawTarget.Width - margin)
                    {
                        textRect.X = m_pnlDrawTarget.Width - textRect.Width - margin;
                    }

                    // A translucent fill in the control's background color keeps the label
                    // readable over the curves. The border is that color lightened by 50 per
                    // channel, capped at 255.
                    using (SolidBrush fillBrush = new SolidBrush(Color.FromArgb(200, this.BackColor)))
                    {
                        g.FillRectangle(fillBrush, textRect);
                    }

                    TextRenderer.DrawText(g, text, this.Font, textRect, Color.White, Color.Transparent);

                    using (Pen edgePen = new Pen(Color.FromArgb(
                        Math.Min(255, this.BackColor.R + 50),
                        Math.Min(255, this.BackColor.G + 50),
                        Math.Min(255, this.BackColor.B + 50)), 1.0f))
                    {
                        g.DrawRectangle(edgePen, textRect);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the node's Y index as text. Includes units.
        /// </summary>
        private string GetYValueText(Node node, ParameterCurve curve)
        {
            // These defaults are replaced on every path that reaches the formatting, since both
            // branches return null when the parameter is not numeric.
            NumberParameter.Scale scale = NumberParameter.Scale.Linear;
            float minValue, maxValue;
            NumberParameter.NumberType type = NumberParameter.NumberType.Float;
            string unit = string.Empty;
            
            if (Globals.Patch is VoiceFXPatch)
            {
                // VoiceFX parameters are looked up by name, prefix and instance count, and other
                // patches by name alone.
                VoiceFXNumberParameter info = Globals.Patch.Parameter_GetInfo(
                Globals.Patch.Parameter_GetIndex(curve.ParameterName, curve.ParameterPrefix, curve.ParameterInstanceCount)
                ) as VoiceFXNumberParameter;
                if(info == null)
                {
                    return null;
                }

                scale    = info.Scale;
                minValue = info.MinValue;
                maxValue = info.MaxValue;
                type     = info.Type;
                unit     = info.Unit;
            }
            else
            {
                NumberParameter info = Globals.Patch.Parameter_GetInfo(
                Globals.Patch.Parameter_GetIndex(curve.ParameterName)
                ) as NumberParameter;
                if(info == null)
                {
                    return null;
                }

                scale    = info.m_scale;
                minValue = info.m_minValue;
                maxValue = info.m_maxValue;
                type     = info.m_type;
                unit     = info.m_unit;
            }

            // Converts the 0..1 node value into the parameter's display range using its scale,
            // then rounds to two places. Integer types drop the fraction by casting, so 12.7 shows
            // as 12.
            float yValue = AudioUtils.InnerValueToDisplayValue(node.Position.Y, scale, minValue, maxValue);
            yValue = (float)Math.Round(yValue, 2, MidpointRounding.ToEven);

            string text = string.Empty;

            if(type == NumberParameter.NumberType.Float)
            {
                text = yValue.ToString("0.00");
            }
            else
            {
                text = ((int)yValue).ToString();
            }

            text += unit;

            return text;
        }

        /// <summary>
        /// Draw parameter line for current parameter's position.
        /// </summary>
        private void DrawMetaParameterPositionLine(Graphics g)
        {
            // The marker's X is the value times the panel width, clamped into the drawing area.
            // For example, 0.5 on a 150 px panel gives 75, and 1.0 gives 150, which is clamped to
            // 145.
            int edgeX = (int)(m_pnlDrawTarget.Width * m_metaParameterValue);
            edgeX = Math.Max((int)m_drawingArea.Left, Math.Min((int)m_drawingArea.Right, edgeX));

            using (Pen linePen = new Pen(Color.FromArgb(64, Color.White)))
            {
                // The line is solid white while playing and faint white otherwise.
                g.DrawLine(
                m_bIsPlaying ? Pens.White : linePen,
                edgeX, 1,
                edgeX, m_pnlDrawTarget.Height);
            }
        }

        /// <summary>
        /// Update value representation of parameter by user dragging on parameter panel.
        /// </summary>
        private void UpdateMetaParameterPosition(MouseEventArgs e)
        {
            // Only the left button sets the value: the pointer X divided by the panel width,
            // clamped to 0..1. For example, X=30 on a 150 px panel gives 0.2.
            if (e.Button == MouseButtons.Left)
            {
                m_metaParameterValue = Math.Max(0, Math.Min(1f, (float)e.X / m_pnlDrawTarget.Width));
                if (MetaParameterValueChanged != null)
                {
                    MetaParameterValueChanged(this);
                }
                m_pnlDrawTarget.Refresh();
            }
        }

        /// <summary>
        /// Select all nodes for current parameter.
        /// </summary>
        private void SelectAllNodes()
        {
            ParameterCurve currentCurve = GetSelectedCurve();
            if (currentCurve != null)
            {
                // Passing through None empties the group through the Mode setter before every node
                // of the curve, fixed ends included, is added.
                currentCurve.SelectedNodeIndex = NOT_NODE_INDEX;
                m_multiSelection.Mode = EnvelopeUtils.MultiSelectionsMode.None;
                m_multiSelection.Mode = EnvelopeUtils.MultiSelectionsMode.Selected;
                currentCurve.NodeList.ForEach(node => m_multiSelection.SelectedIndexList.Add(node.Index));
                this.Refresh();
            }
        }

        /// <summary>
        /// Store a curve to MetaParameter.
        /// </summary>
        private void StoreCurvesToMetaParameter()
        {
            // Counterpart of GetCurveListFromMetaParameter, called by SetCurves before switching.
            // For each variation, the first curve with a matching name is written.
            MetaParameter metaParameter = Globals.Patch.MetaParameter_Get(m_metaParameterName);

            if (metaParameter != null)
            {
                if (Globals.Patch is VoiceFXPatch)
                {
                    foreach (ParameterVariation variation in metaParameter.Variations)
                    {
                        VoiceFX_SaveCurve(variation);
                    }
                }
                else
                {
                    foreach (ParameterVariation variation in metaParameter.Variations)
                    {
                        foreach (ParameterCurve pc in m_parameterCurveList)
                        {
                            if (pc.ParameterName == variation.ParameterName)
                            {
                                variation.Curve = pc.Curve;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get a curve from MetaParameter.
        /// </summary>
        private void GetCurveListFromMetaParameter()
        {
            // Builds one ParameterCurve for each variation from its stored curve, and the marker
            // takes the meta-parameter's stored value.
            MetaParameter metaParameter = Globals.Patch.MetaParameter_Get(m_metaParameterName);

            if (metaParameter != null)
            {
                foreach (ParameterVariation variation in metaParameter.Variations)
                {
                    m_parameterCurveList.Add(new ParameterCurve(variation.ParameterName, variation.Curve, variation.ParameterPrefix, variation.InstanceCount));
                }

                m_metaParameterValue = metaParameter.Value;
             }
        }

        /// <summary>
        /// Mouse event helper.
        /// </summary>
        private void m_pnlDrawTarget_MouseEventHelper(
            object sender, MouseEventArgs e,
            Action<object, MouseEventArgs, ParameterCurve> actNone = null,
            Action<object, MouseEventArgs, ParameterCurve> actSelected = null,
            Action<object, MouseEventArgs, ParameterCurve> actAddRectangle = null,
            Action<object, MouseEventArgs, ParameterCurve> actMove = null,
            Action<object, MouseEventArgs, ParameterCurve> actRectagle = null,
            Action preMainAction = null, Action postMainAction = null)
        {
            // Shared dispatcher for mouse events: runs the optional pre-action, calls the action
            // for the current selection mode with the selected curve, runs the post-action, and
            // repaints. The mode actions are skipped when no editable curve exists, but the
            // pre-action, post-action and repaint still run.
            if (preMainAction != null)
            {
                preMainAction();
            }

            ParameterCurve selectedCurve = GetSelectedCurve();

            if (m_parameterCurveList.Count != 0 && selectedCurve != null)
            {
                switch (m_multiSelection.Mode)
                {
                    case EnvelopeUtils.MultiSelectionsMode.None:
                        {
                            if (actNone != null)
                            {
                                actNone(sender, e, selectedCurve);
                            }
                        }
                        break;
                    case EnvelopeUtils.MultiSelectionsMode.Selected:
                        {
                            if (actSelected != null)
                            {
                                actSelected(sender, e, selectedCurve);
                            }
                        }
                        break;
                    case EnvelopeUtils.MultiSelectionsMode.AddRectangle:
                        {
                            if (actAddRectangle != null)
                            {
                                actAddRectangle(sender, e, selectedCurve);
                            }
                        }
                        break;
                    case EnvelopeUtils.MultiSelectionsMode.Move:
                        {
                            if (actMove != null)
                            {
                                actMove(sender, e, selectedCurve);
                            }
                        }
                        break;
                    case EnvelopeUtils.MultiSelectionsMode.Rectangle:
                        {
                            if (actRectagle != null)
                            {
                                actRectagle(sender, e, selectedCurve);
                            }
                        }
                        break;
                }
            }

            if (postMainAction != null)
            {
                postMainAction();
            }

            m_pnlDrawTarget.Refresh();
        }

        /// <summary>
        /// MouseMove, Not Playing, NONE or SELECTED - "Node Movement".
        /// </summary>
        private void m_pnlDrawTarget_MouseMove_NoneAndSelected(object sender, MouseEventArgs e, ParameterCurve parameterCurve)
        {
            // A drag in progress moves the selected node; otherwise only the hit test runs. The
            // cursor then shows the state, and the Hand or SizeAll cursor turns on the coordinate
            // label through CursorChanged.
            if (parameterCurve.MovingSelectedNode)
            {
                parameterCurve.MoveNodePosition(e.Location, m_drawingArea);
            }
            else
            {
                parameterCurve.FindUnderCursorNode(e.Location, m_drawingArea);
            }

            if (parameterCurve.MovingSelectedNode)
            {
                m_pnlDrawTarget.Cursor = Cursors.SizeAll;
            }
            else
            {
                if (parameterCurve.UnderCursorNodeIndex != NOT_NODE_INDEX)
                {
                    m_pnlDrawTarget.Cursor = Cursors.Hand;
                }
                else
                {
                    m_pnlDrawTarget.Cursor = m_curDefault;
                }
            }
        }

        /// <summary>
        /// MouseMove, Not Playing, Not NONE and Not SELECTED - "Multi selection".
        /// </summary>
        private void m_pnlDrawtarget_MouseMove_Not_NoneAndSelected(object sender, MouseEventArgs e, ParameterCurve parameterCurve)
        {
            UpdateMultiSelectionData(e.Location, parameterCurve);
        }

        /// <summary>
        /// MouseDown, Not Playing and SELECTED.
        /// </summary>
        private void m_pnlDrawTarget_MouseDown_Selected(object sender, MouseEventArgs e, ParameterCurve parameterCurve)
        {
            // Uses the hit test from the last mouse move. With Ctrl, a click toggles a node in or
            // out of the group, and a click on empty space starts an additive rectangle. Without
            // Ctrl, a click on a grouped node starts a group move from that point, and any other
            // click drops the group by switching to None.
            if (m_bPressedCtrl)
            {
                if (m_multiSelection.SelectedIndexList.Contains(parameterCurve.UnderCursorNodeIndex))
                {
                    m_multiSelection.SelectedIndexList.Remove(parameterCurve.UnderCursorNodeIndex);
                }
                else if (parameterCurve.UnderCursorNodeIndex != NOT_NODE_INDEX)
                {
                    m_multiSelection.SelectedIndexList.Add(parameterCurve.UnderCursorNodeIndex);
                }
                else
                {
                    StartMultiSelection(e.Location);
                }
            }
            else
            {
                if (m_multiSelection.SelectedIndexList.Contains(parameterCurve.UnderCursorNodeIndex))
                {
                    m_multiSelection.Mode = EnvelopeUtils.MultiSelectionsMode.Move;

                    m_multiSelection.MoveStart = EnvelopeUtils.GetNodePositionFromMousePosition(e.Location, m_drawingArea);

                    m_pnlDrawTarget.Cursor = Cursors.SizeAll;
                }
                else
                {
                    m_multiSelection.Mode = EnvelopeUtils.MultiSelectionsMode.None;
                }
            }
        }

        /// <summary>
        /// MouseDown, Not Playing, Not SELECTED.
        /// </summary>
        private void m_pnlDrawTarget_MouseDown_Not_Selected(object sender, MouseEventArgs e, ParameterCurve parameterCurve)
        {
            // With no node selected, a click on a node selects it, which also arms a drag through
            // the setter, and a click on empty space starts a rectangle. With a node selected, a
            // fresh hit test decides: the same node arms a drag, another node is selected or
            // grouped with Ctrl, and empty space starts a rectangle.
            if (parameterCurve.SelectedNodeIndex == NOT_NODE_INDEX)
            {
                if (parameterCurve.UnderCursorNodeIndex != NOT_NODE_INDEX)
                {
                    parameterCurve.SelectedNodeIndex = parameterCurve.UnderCursorNodeIndex;
                    // Returning here skips the cursor update at the end.
                    return;
                }
                else
                {
                    StartMultiSelection(e.Location);
                    return;
                }
            }
            else
            {
                uint underCursorIndex = parameterCurve.FindUnderCursorNode(e.Location, m_drawingArea);

                if (underCursorIndex != NOT_NODE_INDEX)
                {
                    if (underCursorIndex == parameterCurve.SelectedNodeIndex)
                    {
                        parameterCurve.MovingSelectedNode = true;
                    }
                    else
                    {
                        SelectNodeForMouseDown(parameterCurve);
                    }
                }
                else
                {
                    StartMultiSelection(e.Location);
                }
            }

            m_pnlDrawTarget.Cursor = parameterCurve.MovingSelectedNode ? Cursors.SizeAll : m_curDefault;
        }

        /// <summary>
        /// MouseUp, Not Playing, PreMainAction.
        /// </summary>
        private void m_pnlDrawTarget_MouseUp_PreMainAction()
        {
            // Ends any single-node drag before the mode-specific mouse-up work runs.
            ParameterCurve selectedCurve = GetSelectedCurve();
            if (m_parameterCurveList.Count != 0 && selectedCurve != null)
            {
                if (selectedCurve.MovingSelectedNode)
                {
                    selectedCurve.MovingSelectedNode = false;
                }
            }            
        }

        /// <summary>
        /// MouseUp, Not Playing, End of Multi-Selection mode.
        /// </summary>
        private void m_pnlDrawTarget_MouseUp_EndOfMultiSelectionMode(object sender, MouseEventArgs e, ParameterCurve parameterCurve)
        {
            // AddRectangle merges the pending nodes into the group without duplicates. Rectangle
            // keeps its result as the group, or returns to None when it caught nothing, and a
            // finished group move returns to Selected.
            switch (m_multiSelection.Mode)
            {
                case EnvelopeUtils.MultiSelectionsMode.AddRectangle:
                    {
                        if (m_multiSelection.TempSelectedIndexList.Count != 0)
                        {
                            foreach (uint nodeIndex in m_multiSelection.TempSelectedIndexList)
                            {
                                if (!m_multiSelection.SelectedIndexList.Contains(nodeIndex))
                                {
                                    m_multiSelection.SelectedIndexList.Add(nodeIndex);
                                }
                            }
                        }

                        m_multiSelection.Mode = EnvelopeUtils.MultiSelectionsMode.Selected;
                    }
                    break;
                case EnvelopeUtils.MultiSelectionsMode.Rectangle:
                    {
                        if (m_multiSelection.SelectedIndexList.Count == 0)
                        {
                            m_multiSelection.Mode = EnvelopeUtils.MultiSelectionsMode.None;
                        }
                        else
                        {
                            m_multiSelection.Mode = EnvelopeUtils.MultiSelectionsMode.Selected;
                        }
                    }
                    break;
                case EnvelopeUtils.MultiSelectionsMode.Move:
                    {
                        m_multiSelection.Mode = EnvelopeUtils.MultiSelectionsMode.Selected;
                        m_pnlDrawTarget.Cursor = m_curDefault;
                    }
                    break;
            }
        }

        /// <summary>
        /// Expects names of the form prefix-number-name with a 1-based instance number. For
        /// example, 'Pre-2-Gain' looks for prefix 'Pre', instance 1 and name 'Gain'; anything after
        /// a third dash is ignored.
        /// </summary>
        private void VoiceFX_SetCurrentEditCurve(string parameterName)
        {
            if (parameterName == string.Empty)
            {
                m_currentTargetCurveIndex = -1;
            }
            else
            {
                string[] splitted = parameterName.Split('-');
                string pre = splitted[0];
                uint instanceIndex = uint.Parse(splitted[1]) - 1;
                string para = splitted[2];
                m_currentTargetCurveIndex = -1;
                for (int i = 0; i < m_parameterCurveList.Count; i++)
                {
                    ParameterCurve pc = m_parameterCurveList[i];
                    if (pc.ParameterInstanceCount == instanceIndex && pc.ParameterName == para && pc.ParameterPrefix == pre)
                    {
                        m_currentTargetCurveIndex = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Set color of curve display for specified parameter name. (For VoiceFX)
        /// </summary>
        private void VoiceFX_SetParameterColor(string parameterName, Color color)
        {
            // Same name format as VoiceFX_SetCurrentEditCurve, and only the first matching curve
            // is changed.
            string[] splitted = parameterName.Split('-');
            string pre = splitted[0];
            uint instanceIndex = uint.Parse(splitted[1]) - 1;
            string para = splitted[2];
            foreach (ParameterCurve pc in m_parameterCurveList)
            {
                if (pc.ParameterInstanceCount == instanceIndex
                    && pc.ParameterName == para
                    && pc.ParameterPrefix == pre)
                {
                    pc.Color = color;
                    return;
                }
            }
        }

        /// <summary>
        /// Set draw enabled or disabled for curve of specified parameter name. ( For VoiceFX)
        /// </summary>
        private void VoiceFX_SetParameterCurveDrwaingFlag(string parameterName, bool drawing)
        {
            string[] splitted = parameterName.Split('-');
            string pre = splitted[0];
            uint instanceIndex = uint.Parse(splitted[1]) - 1;
            string para = splitted[2];
            foreach (ParameterCurve pc in m_parameterCurveList)
            {
                if (pc.ParameterInstanceCount == instanceIndex
                    && pc.ParameterName == para
                    && pc.ParameterPrefix == pre)
                {
                    pc.Drawing = drawing;
                    return;
                }
            }
        }

        /// <summary>
        /// Save the curve. (For VoiceFX)
        /// </summary>
        private void VoiceFX_SaveCurve(ParameterVariation variation)
        {
            // Matches on the instance count, name and prefix taken straight from the variation, so
            // no name parsing is needed.
            foreach (ParameterCurve pc in m_parameterCurveList)
            {
                if (pc.ParameterInstanceCount == variation.InstanceCount
                    && pc.ParameterName == variation.ParameterName
                    && pc.ParameterPrefix == variation.ParameterPrefix)
                {
                    variation.Curve = pc.Curve;
                    return;
                }
            }
        }

        /// <summary>
        /// Painting order: grid, other curves without outline, the edited curve on top with outline
        /// and dots, then the rubber band, the label and the value marker, and finally the border.
        /// </summary>
        private void m_pnlDrawTarget_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

            GUIUtils.DrawBackgroundGrid(e.Graphics, m_pnlDrawTarget.Size, 14, 14);

            if (m_parameterCurveList.Count != 0)
            {
                ParameterCurve selectedCurve = GetSelectedCurve();

                foreach (ParameterCurve pc in m_parameterCurveList)
                {
                    // A reference comparison keeps the edited curve out of this pass so that it is
                    // drawn last, on top of the others.
                    if (pc != selectedCurve)
                    {
                        pc.Draw(e.Graphics, m_drawingArea, m_multiSelection, false, !m_bIsPlaying);
                    }
                }

                if (selectedCurve != null)
                {
                    selectedCurve.Draw(e.Graphics, m_drawingArea, m_multiSelection, true, !m_bIsPlaying);
                }

                if (!m_bIsPlaying)
                {
                    if (m_multiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Rectangle
                        || m_multiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.AddRectangle)
                    {
                        var smoothingBefore = e.Graphics.SmoothingMode;

                        // Antialiasing is turned off so the dotted rectangle stays crisp, and the
                        // previous mode is restored afterwards.
                        e.Graphics.SmoothingMode = SmoothingMode.Default;

                        Pen penRect = new Pen(Color.White, 1.0f);
                        penRect.DashStyle = DashStyle.Dot;
                        SolidBrush brush = new SolidBrush(Color.FromArgb(64, Color.Black));

                        e.Graphics.FillRectangle(brush, m_multiSelection.Rectangle);
                        e.Graphics.DrawRectangle(penRect, m_multiSelection.Rectangle.X, m_multiSelection.Rectangle.Y, m_multiSelection.Rectangle.Width, m_multiSelection.Rectangle.Height);

                        brush.Dispose();
                        penRect.Dispose();

                        e.Graphics.SmoothingMode = smoothingBefore;
                    }

                    DrawNodeIndicate(e.Graphics);
                }

                DrawMetaParameterPositionLine(e.Graphics);
            }

            // The border goes around the whole panel, also when only part of it is repainted.
            Rectangle rect = m_pnlDrawTarget.ClientRectangle;
            // Shrinking by one keeps the right and bottom edges inside the client area.
            rect.Width -= 1; rect.Height -= 1;
            e.Graphics.DrawRectangle(Pens.Black, rect);
        }

        void m_pnlDrawTarget_SizeChanged(object sender, EventArgs e)
        {
            // Insets by the node radius on every side so dots at 0 and 1 are not clipped, with one
            // more pixel removed for the pen. For example, a 150x129 panel gives (4,4,141,119).
            m_drawingArea.X = RADIUS_NODE;
            m_drawingArea.Y = RADIUS_NODE;
            m_drawingArea.Width = m_pnlDrawTarget.Width - 1 - (RADIUS_NODE * 2);
            m_drawingArea.Height = m_pnlDrawTarget.Height - 1 - (RADIUS_NODE * 2) - 1;

            m_pnlDrawTarget.Refresh();
        }

        void m_pnlDrawTarget_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ParameterCurve selectedCurve = GetSelectedCurve();

            // Ignored while playing, when clicks set the value instead.
            if (m_bIsPlaying)
            {
                return;
            }

            if (selectedCurve != null)
            {
                // add or remove node
                uint underCursorIndex = selectedCurve.FindUnderCursorNode(e.Location, m_drawingArea);

                // A double-click on empty space inside the horizontal range of the grid adds a
                // node there, and a double-click on a node removes it; fixed ends stay.
                if (underCursorIndex == NOT_NODE_INDEX)
                {
                    // ignore if point is outside the grid.
                    if (e.X <= m_drawingArea.Left) return;
                    if (e.X >= m_drawingArea.Right) return;

                    selectedCurve.AddNode(e.Location, m_drawingArea);
                    CallNodeDataChanged();
                }
                else
                {
                    selectedCurve.RemoveNode(underCursorIndex);
                    CallNodeDataChanged();
                }

                m_pnlDrawTarget.Refresh();
            }
        }

        void m_pnlDrawTarget_MouseMove(object sender, MouseEventArgs e)
        {
            // Only -1 is rejected here; other invalid indices reach GetSelectedCurve, which
            // returns null.
            if (m_currentTargetCurveIndex == -1)
            {
                return;
            }

            if (m_bIsPlaying)
            {
                UpdateMetaParameterPosition(e);
                return;
            }

            // Moves the node in None and Selected modes, and drives the rubber band or group move
            // otherwise. NodeDataChanged is raised after every move event that reaches the helper.
            m_pnlDrawTarget_MouseEventHelper(
                sender, e,
                m_pnlDrawTarget_MouseMove_NoneAndSelected,
                m_pnlDrawTarget_MouseMove_NoneAndSelected,
                m_pnlDrawtarget_MouseMove_Not_NoneAndSelected,
                m_pnlDrawtarget_MouseMove_Not_NoneAndSelected,
                m_pnlDrawtarget_MouseMove_Not_NoneAndSelected, null, CallNodeDataChanged);
        }

        void m_pnlDrawTarget_MouseDown(object sender, MouseEventArgs e)
        {
            // Takes focus so keyboard editing follows a click.
            this.Focus();

            if (m_currentTargetCurveIndex == -1)
            {
                return;
            }

            if (m_bIsPlaying)
            {
                UpdateMetaParameterPosition(e);
                return;
            }

            // In Selected mode the helper may run twice. If the first pass leaves Selected, for
            // example when a plain click off the group switches to None, the second pass handles
            // the same click under the new mode, so it can select a node or start a rectangle at
            // once.
            var n = ((m_multiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Selected) ? 2 : 1);
            for (var i = 0; i < n; ++i)
            {
                m_pnlDrawTarget_MouseEventHelper(
                    sender, e,
                    m_pnlDrawTarget_MouseDown_Not_Selected,
                    m_pnlDrawTarget_MouseDown_Selected,
                    m_pnlDrawTarget_MouseDown_Not_Selected,
                    m_pnlDrawTarget_MouseDown_Not_Selected,
                    m_pnlDrawTarget_MouseDown_Not_Selected);

                if (m_multiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Selected)
                {
                    break;
                }
            }
        }

        void m_pnlDrawTarget_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_currentTargetCurveIndex == -1)
            {
                return;
            }

            if (m_bIsPlaying)
            {
                UpdateMetaParameterPosition(e);
                return;
            }

            // Only the rectangle and move modes have mouse-up work. The pre-action ends
            // single-node drags in every mode.
            m_pnlDrawTarget_MouseEventHelper(
                sender, e, null, null,
                m_pnlDrawTarget_MouseUp_EndOfMultiSelectionMode,
                m_pnlDrawTarget_MouseUp_EndOfMultiSelectionMode,
                m_pnlDrawTarget_MouseUp_EndOfMultiSelectionMode,
                m_pnlDrawTarget_MouseUp_PreMainAction,
                null);
        }

        void m_pnlDrawTarget_CursorChanged(object sender, EventArgs e)
        {
            if (m_bIsPlaying)
            {
                return;
            }

            bool isPreviousDrawing = m_bDrawIndicate;
            // The label is on while the cursor is SizeAll or Hand, which the mouse handlers set
            // over a node or during a drag. The target node is captured only when the label turns
            // on, so it stays the same during a drag.
            m_bDrawIndicate =
                m_pnlDrawTarget.Cursor.Equals(Cursors.SizeAll) ||
                m_pnlDrawTarget.Cursor.Equals(Cursors.Hand);

            ParameterCurve selectedCurve = GetSelectedCurve();

            if (m_bDrawIndicate)
            {
                if (!isPreviousDrawing && selectedCurve != null)
                {
                    m_idxIndicateTargetNode = GetUnderCursorNodeIndex();
                }
            }
            else
            {
                m_idxIndicateTargetNode = NOT_NODE_INDEX;
            }
        }

        void m_pnlDrawTarget_MouseLeave(object sender, EventArgs e)
        {
            m_bDrawIndicate = false;
            m_pnlDrawTarget.Refresh();
        }

        private void ngscms_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Checks the patch's playing state, not this control's IsPlaying.
            e.Cancel = Globals.Patch.IsPlaying || GetSelectedCurve() == null;
        }

        void item_Click(object sender, EventArgs e)
        {
            ParameterCurve selectedCurve = GetSelectedCurve();
            if (selectedCurve != null)
            {
                NewGameSynthToolStripMenuItem item = sender as NewGameSynthToolStripMenuItem;
                if (item != null)
                {
                    // The preset is chosen by the clicked item's text.
                    selectedCurve.SetCurve(EnvelopeUtils.Presets.GetCurve(item.Text));
                    EnvelopeUtils.ClearSelectedNodes(m_multiSelection);
                    this.Refresh();
                }
            }
        }

        void itemLoad_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "GameSynth Envelope files (*.gsenv)|*.gsenv";
                dialog.FilterIndex = 0;
                dialog.Title = "Load envelope";
                dialog.Multiselect = false;
                dialog.InitialDirectory = EnvelopePanel.LastEnvelopeFileFolder;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // read
                    PointF[] data = null;
                    // LoadFile reports failure by returning false, and the curve is then left as
                    // it was.
                    if (EnvelopePanel.LoadFile(dialog.FileName, out data))
                    {
                        ParameterCurve selectedCurve = GetSelectedCurve();
                        if (selectedCurve != null)
                        {
                            selectedCurve.SetCurve(data);
                            EnvelopeUtils.ClearSelectedNodes(m_multiSelection);
                            this.Refresh();
                        }
                    }
                }
            }
        }

        void itemSave_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "GameSynth Envelope files (*.gsenv)|*.gsenv";
                dialog.FilterIndex = 0;
                dialog.Title = "Save envelope";
                dialog.InitialDirectory = EnvelopePanel.LastEnvelopeFileFolder;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    ParameterCurve selectedCurve = GetSelectedCurve();
                    if (selectedCurve != null)
                    {
                        // Writes the edited curve's current points in list order.
                        EnvelopePanel.SaveFile(dialog.FileName, selectedCurve.PointArray);
                    }
                }
            }
        }
        #endregion
    }
}
