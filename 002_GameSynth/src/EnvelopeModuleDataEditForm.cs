/*
 * Hosts an envelope editor panel in a fixed-size dialog whose OK and Cancel buttons close it with
 * the matching DialogResult, and exposes the panel's point list and duration to the caller. The
 * nested types model an envelope as nodes in a normalized 0..1 space, with one fixed node at each
 * end, kept in X order. Mouse and keyboard edits enter through GetNodePositionFromMousePosition or
 * fixed steps and are written to Node.Position, which clamps each node to [0,1] and to bounds
 * taken from its neighbours; SetMinMaxXPositionToEachNode refreshes those bounds after each move.
 * MultiSelectionData carries the rubber-band rectangle and the selected index lists, and drawing
 * maps nodes back to pixels with GetRealPosition.
 */
namespace GameSynth
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Drawing2D;
    using GameSynth.Controls.EnvelopeModuleEditor;

    public class EnvelopeModuleDataEditForm : GameSynthFormBase
    {
        /// <summary>
        /// Reads and writes go straight to the editor panel. In design mode the getter yields null
        /// and the setter does nothing.
        /// </summary>
        public List<PointF> EnvelopeData
        {
            get
            {
                if (this.DesignMode) { return null; }
                return m_pnlEditor.EnvelopeData;
            }
            set
            {
                if (this.DesignMode) { return; }
                m_pnlEditor.EnvelopeData = value;
            }
        }


        /// <summary>
        /// InitializeComponent has to run first, because it creates m_pnlEditor, which then
        /// receives the duration.
        /// </summary>
        public EnvelopeModuleDataEditForm(float duration)
        {
            InitializeComponent();
            this.DoubleBuffered = true;
            m_pnlEditor.Duration = duration;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnvelopeModuleDataEditForm));
            this.m_btnOk = new GameSynth.Controls.GameSynthButton();
            this.m_btnCancel = new GameSynth.Controls.GameSynthButton();
            this.m_pnlEditor = new GameSynth.Controls.EnvelopeModuleEditor.EnvelopeModuleEditor();
            this.SuspendLayout();
            // 
            // m_btnOk
            // 
            this.m_btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOk.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnOk.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnOk.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeDisabledImage")));
            this.m_btnOk.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeHotImage")));
            this.m_btnOk.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeNomalImage")));
            this.m_btnOk.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForePressedImage")));
            this.m_btnOk.Image = ((System.Drawing.Image)(resources.GetObject("m_btnOk.Image")));
            this.m_btnOk.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Ok;
            this.m_btnOk.Location = new System.Drawing.Point(658, 483);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(65, 19);
            this.m_btnOk.TabIndex = 2;
            this.m_btnOk.Text = "gameSynthButton1";
            this.m_btnOk.UseVisualStyleBackColor = true;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnCancel.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnCancel.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeDisabledImage")));
            this.m_btnCancel.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeHotImage")));
            this.m_btnCancel.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeNomalImage")));
            this.m_btnCancel.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForePressedImage")));
            this.m_btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.Image")));
            this.m_btnCancel.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(729, 483);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(65, 19);
            this.m_btnCancel.TabIndex = 3;
            this.m_btnCancel.Text = "gameSynthButton2";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // m_pnlEditor
            // 
            this.m_pnlEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlEditor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.m_pnlEditor.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_pnlEditor.Location = new System.Drawing.Point(10, 31);
            this.m_pnlEditor.Margin = new System.Windows.Forms.Padding(3, 3, 3, 9);
            this.m_pnlEditor.Name = "m_pnlEditor";
            this.m_pnlEditor.Size = new System.Drawing.Size(784, 440);
            this.m_pnlEditor.TabIndex = 4;
            // 
            // EnvelopeModuleDataEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Caption = "Envelope";
            this.ClientSize = new System.Drawing.Size(803, 511);
            this.Controls.Add(this.m_pnlEditor);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOk);
            this.DrawIconBackground = false;
            this.DrawSpecialIcon = false;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EnvelopeModuleDataEditForm";
            this.Padding = new System.Windows.Forms.Padding(6, 27, 6, 6);
            this.Text = "EnvelopeModuleDataEditForm";
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// InitializeComponent never assigns this container, so it can stay null, which is why
        /// Dispose checks it before disposing it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private GameSynth.Controls.GameSynthButton m_btnOk;
        private GameSynth.Controls.GameSynthButton m_btnCancel;
        private GameSynth.Controls.EnvelopeModuleEditor.EnvelopeModuleEditor m_pnlEditor;

        #region Member Variables

        /// <summary>
        /// Marks "no node" for the hover and selection fields. Real indices come from a counter
        /// that starts at 0, so they stay below this value.
        /// </summary>
        private const uint NOT_NODE_INDEX = uint.MaxValue;
        private const float RADIUS_NODE = 5f;
        private const float PEN_WIDTH_CURVE = 2f;
        private const float PEN_WIDTH_NODE_CIRCLE_EDGE = 2f;
        /// <summary>
        /// Size of one arrow-key step in normalized units: 0.01 is one hundredth of the drawing
        /// area's width or height.
        /// </summary>
        private const float KEYBORD_INCREMENT_VALUE = 0.01f;

        /// <summary>
        /// States of the rubber-band selection. Assigning MultiSelectionData.Mode also clears the
        /// data tied to the state being left.
        /// </summary>
        public enum MultiSelectionMode : int
        {
            None = 0,
            Rectangle = 1,          // when using mouse in drawing area 1
            AddRectangle = 2,       // using pressed control key and mouse in drawing area 1
            Selected = 3,           // between seleted node 2
            Move = 4                // when seleted node is moving 3
        }

        public enum KeybordMoveKind : int
        {
            Left = 0,
            Right = 1,
            Up = 2,
            Down = 3
        }

        /// <summary>
        /// One envelope point. Its position is normalized so that 0..1 spans the drawing area, and
        /// Y grows upward. Its index is a stable identity that does not change when the list is
        /// re-sorted.
        /// </summary>
        public class Node
        {
            private uint m_index = NOT_NODE_INDEX;
            private PointF m_position = PointF.Empty;
            private bool m_bRemovable = true;  // removable                            (default: true)
            private bool m_bMovable = true;    // movable                              (default: true)
            private bool m_bXPositionMovable = true;    // x position movable          (default: true)

            /// <summary>
            /// These default to the full float range, so until SetMinMaxXPosition is called only
            /// the 0..1 clamp limits X.
            /// </summary>
            private float m_minimumXPosition = float.MinValue;
            private float m_maximumXPosition = float.MaxValue;

            public uint Index { get { return m_index; } }

            /// <summary>
            /// When X is locked, only Y is taken from the new value and the stored X is kept. Both
            /// are then clamped by CheckPositionValue.
            /// </summary>
            public PointF Position
            {
                get
                {
                    return m_position;
                }
                set
                {
                    if(m_bXPositionMovable == true) 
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

            /// <summary>
            /// Position is assigned while m_bXPositionMovable still holds its default of true.
            /// Because of that order, even a node created with bXPosMovable false keeps its initial
            /// X.
            /// </summary>
            public Node(uint index, PointF position, bool bRemovable = true, bool bXPosMovable = true)
            {
                m_index = index;
                Position = position;
                m_bRemovable = bRemovable;
                m_bXPositionMovable = bXPosMovable;
                
            }
            /// <summary>
            /// Sets the bounds only. The current position is not re-clamped until Position is next
            /// assigned.
            /// </summary>
            public void SetMinMaxXPosition(float minX, float maxX)
            {
                m_minimumXPosition = minX;
                m_maximumXPosition = maxX;
            }

            /// <summary>
            /// Clamps X to 0..1 first and then to the neighbour bounds, so the bounds win. For
            /// example, X = 1.2 with bounds 0.3..0.5 becomes 1 and then 0.5. Y is clamped to 0..1
            /// only.
            /// </summary>
            private void CheckPositionValue()
            {
                if (m_position.X < 0)
                { m_position.X = 0; }
                else if (m_position.X > 1)
                { m_position.X = 1; }

                if (m_position.X < m_minimumXPosition)
                { m_position.X = m_minimumXPosition; }
                else if (m_position.X > m_maximumXPosition)
                { m_position.X = m_maximumXPosition; }

                if (m_position.Y < 0)
                { m_position.Y = 0; }
                else if (m_position.Y > 1)
                { m_position.Y = 1; }
            }
        }

        /// <summary>
        /// Rubber-band selection state. It holds the rectangle in pixel coordinates, the final and
        /// temporary index lists, and the last two drag positions used to compute a group move.
        /// </summary>
        public class MultiSelectionData
        {
            private MultiSelectionMode m_mode;              // default: none
            private RectangleF m_rectangle = RectangleF.Empty;                // current data
            private PointF m_rectStartLocation = PointF.Empty;
            private PointF m_rectEndLocation = PointF.Empty;
            private List<uint> m_selectedIndexList;          // final selected list
            private List<uint> m_tempSelectedIndexList;      // temp selected list

            private PointF m_moveStartPosition = PointF.Empty;
            private PointF m_moveEndPosition = PointF.Empty;

            /// <summary>
            /// A Move to Selected transition resets the drag positions. Entering any mode other
            /// than Rectangle, including AddRectangle, clears the rectangle and its corners, so
            /// they must be set after the mode. Entering None also empties SelectedIndexList, but
            /// not the temporary list.
            /// </summary>
            public MultiSelectionMode Mode
            {
                get { return m_mode; }
                set
                {
                    // clear last selected temp data when mode (Move to Selected)
                    if (m_mode == MultiSelectionMode.Move && value == MultiSelectionMode.Selected)
                    {
                        m_moveStartPosition = Point.Empty;
                        m_moveEndPosition = Point.Empty;
                    }

                    m_mode = value;

                    if (m_mode != MultiSelectionMode.Rectangle)
                    {
                        m_rectangle = RectangleF.Empty;
                        m_rectStartLocation = PointF.Empty;
                        m_rectEndLocation = PointF.Empty;
                    }

                    // clear final selected list
                    if (m_mode == MultiSelectionMode.None) { m_selectedIndexList.Clear(); }
                }
            }
            public MultiSelectionData()
            {
                m_mode = MultiSelectionMode.None;
                m_selectedIndexList = new List<uint>();
                m_tempSelectedIndexList = new List<uint>();
            }
            public RectangleF Rectangle
            {
                get { return m_rectangle;}
            }
            public List<uint> SelectedIndexList
            {
                get { return m_selectedIndexList; }
                set { m_selectedIndexList = value; }
            }
            public PointF MoveStart
            {
                set
                {
                    m_moveStartPosition = value;
                }
            }
            /// <summary>
            /// Returns start minus end, which is the last step between two calls to
            /// SetNewMoveStart. Until SetNewMoveStart has run, the end is empty, so the value
            /// equals the start position itself.
            /// </summary>
            public PointF RelativePositionAddValue
            {
                get
                {
                    
                    float horizontalValue =  m_moveStartPosition.X - m_moveEndPosition.X;
                    float verticalValue =  m_moveStartPosition.Y - m_moveEndPosition.Y;

                    return new PointF(horizontalValue, verticalValue);
                }
            }

            public List<uint> TempSelectedIndexList
            {
                get { return m_tempSelectedIndexList; }
                set { m_tempSelectedIndexList = value; }
            }

            /// <summary>
            /// Stores only the press corner. The rectangle itself is rebuilt when SetRectangleSize
            /// is called.
            /// </summary>
            public void SetRectangleLocation(PointF mouseLocation)
            {
                m_rectStartLocation = mouseLocation;
            }
            /// <summary>
            /// Normalizes the two corners so that width and height are never negative. For example,
            /// start (100,80) and end (40,120) give X 40, Y 80, W 60, H 40.
            /// </summary>
            public void SetRectangleSize(PointF mouseLocation)
            {
                m_rectEndLocation = mouseLocation;

                m_rectangle.X =
                    m_rectStartLocation.X <= m_rectEndLocation.X ?
                    m_rectStartLocation.X : m_rectEndLocation.X;
                m_rectangle.Y =
                    m_rectStartLocation.Y <= m_rectEndLocation.Y ?
                    m_rectStartLocation.Y : m_rectEndLocation.Y;
                m_rectangle.Width = Math.Abs(m_rectEndLocation.X - m_rectStartLocation.X);
                m_rectangle.Height = Math.Abs(m_rectEndLocation.Y - m_rectStartLocation.Y);
            }

            /// <summary>
            /// Shifts the previous start into the end slot. After (0.2,0.5) and then (0.25,0.45),
            /// RelativePositionAddValue yields (0.05,-0.05).
            /// </summary>
            public void SetNewMoveStart(PointF newPosition)
            {
                m_moveEndPosition = m_moveStartPosition;
                m_moveStartPosition = newPosition;

            }

        }

        /// <summary>
        /// One envelope curve. It holds the ordered node list, with fixed first and last nodes
        /// identified by m_firstNodeIndex and m_lastNodeIndex, along with hover and selection
        /// state, and it draws itself.
        /// </summary>
        public class EnvelopeCurveData
        {
            private string m_parameterName = string.Empty;   // type of parameter
            private Color m_color = Color.White;            // curve color
            private List<Node> m_nodeList;                  // node list
            private uint m_underCursorNodeIndex = NOT_NODE_INDEX;   // not node index
            private uint m_selectedNodeIndex = NOT_NODE_INDEX;      // not node index
            /// <summary>
            /// Source of new node indices. It only grows, so an index freed by a removal is never
            /// handed out again.
            /// </summary>
            private uint m_nodeCount = 0;
            private uint m_firstNodeIndex = NOT_NODE_INDEX;         // not node index
            private uint m_lastNodeIndex = NOT_NODE_INDEX;          // not node index
            private bool m_bDrawing = true;                 // Drawing
            private bool m_bMoveSelectedNode;               // moving flag

            public string ParameterName
            {
                get { return m_parameterName; }
            }
            public Color Color
            {
                get { return m_color; }
                set { m_color = value; }
            }
            public List<Node> NodeList
            {
                get { return m_nodeList; }
                set { m_nodeList = value; }
            }
            /// <summary>
            /// Builds a new array on every read, so the callers can convert it to pixels in place
            /// without moving any node.
            /// </summary>
            public PointF[] PointArray
            {
                get { return m_nodeList.Select(node => node.Position).ToArray(); }
            }
            public bool Drawing
            {
                get { return m_bDrawing; }
                set { m_bDrawing = value; }
            }

            /// <summary>
            /// Any real index turns the moving flag on, and NOT_NODE_INDEX turns it off. AddNode
            /// writes the field directly, so it leaves the flag unchanged.
            /// </summary>
            public uint SelectedNodeIndex
            {
                get { return m_selectedNodeIndex; }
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

                    return; 
                }
            }
            public uint UnderCursorNodeIndex
            { 
                get { return m_underCursorNodeIndex; }
            }
            public bool MovingSlectedNode
            {
                get { return m_bMoveSelectedNode; }
                set { m_bMoveSelectedNode = value; }
            }

            /// <summary>
            /// The curve is yellow whatever the field default says. The points are copied into
            /// nodes, and the first and last points become the fixed endpoints.
            /// </summary>
            public EnvelopeCurveData(List<PointF> envelopeData)
            {
                m_color = Color.Yellow;
                InitializeNodeList(envelopeData.ToArray());
            }

            /// <summary>
            /// Node circles are drawn only along with the black outline, so a curve drawn without
            /// an edge shows only its line.
            /// </summary>
            public void Draw(Graphics g, RectangleF drawingArea, MultiSelectionData multiSelectionData, bool drawLineEdge)
            {
                if (m_bDrawing == false) return;

                DrawCurve(g, drawingArea, drawLineEdge);
                if (drawLineEdge == true)
                {
                DrawNodes(g, drawingArea, multiSelectionData);
                }
            }

            public uint FindUnderCursorNode(Point mousePos, RectangleF drawingArea)
            {
                // The mouse is clamped into the drawing area and mapped back to pixels. Because of
                // that clamp, a cursor just outside the area can still hit a node on the edge.
                PointF mPos =
                    GetRealPosition(GetNodePositionFromMousePosition(mousePos, drawingArea), drawingArea, false);

                m_underCursorNodeIndex = NOT_NODE_INDEX;
                foreach (Node node in m_nodeList)
                {
                    PointF currentNodePosition = 
                        GetRealPosition(node.Position, drawingArea, true);
                    // The hit square is the node's 10-pixel bounding box. A node at X 0.5 in an
                    // area starting at 10 with width 784 has its centre at 402 and covers
                    // 397..407.
                    RectangleF nodeBounds = new RectangleF(currentNodePosition.X, currentNodePosition.Y,
                        RADIUS_NODE * 2, RADIUS_NODE * 2);

                    // Nodes are scanned in X order and the first hit wins. If nothing is hit, the
                    // hover index stays at NOT_NODE_INDEX.
                    if (nodeBounds.Contains(mPos))
                    {
                        m_underCursorNodeIndex = node.Index;
                        break;
                    }
                }

                return m_underCursorNodeIndex;
            }
            /// <summary>
            /// The new node is removable and can move in X, and the cursor position is already
            /// clamped to 0..1. Sorting puts it between its neighbours and recomputes every node's
            /// bounds.
            /// </summary>
            public void AddNode(Point mousePos, RectangleF drawingArea)
            {
                uint index = m_nodeCount++;
                Node newNode = new Node(index, GetNodePositionFromMousePosition(mousePos, drawingArea));
                m_nodeList.Add(newNode);

                SortingNodeList();

                m_selectedNodeIndex = index;
            }

            /// <summary>
            /// Single throws when the index is absent, and the empty catch turns that into a no-op.
            /// The fixed endpoints report CanRemoving false and so are kept.
            /// </summary>
            public void RemoveNode(uint nodeIndex)
            {
                try
                {
                    Node removingNode = m_nodeList.Where(node => node.Index == nodeIndex).Single();
                    if (removingNode.CanRemoving == true)
                    {
                        m_nodeList.Remove(removingNode);
                        SortingNodeList();

                        // Clears the selection through the property so that the moving flag is
                        // turned off too.
                        SelectedNodeIndex = NOT_NODE_INDEX;
                        m_underCursorNodeIndex = NOT_NODE_INDEX;
                    }
                }
                catch { }
            }

            /// <summary>
            /// Rectangle mode rebuilds the final list, and AddRectangle rebuilds only the temporary
            /// list. In any other mode nothing is cleared or added.
            /// </summary>
            public void FindNodesForMultiSelection(MultiSelectionData multiSelectionData,
                RectangleF drawingArea)
            {
                if (multiSelectionData.Mode == MultiSelectionMode.Rectangle)
                {
                    multiSelectionData.SelectedIndexList.Clear();
                }
                else if (multiSelectionData.Mode == MultiSelectionMode.AddRectangle)
                {
                    multiSelectionData.TempSelectedIndexList.Clear();
                }

                for (int i = 0; i < m_nodeList.Count; i++)
                {
                    // A node counts as inside when its pixel centre lies in the rectangle.
                    // RectangleF.Contains excludes the right and bottom edges, and a zero-size
                    // rectangle contains nothing.
                    PointF currentNodePosition = GetRealPosition(m_nodeList[i].Position, drawingArea, false);

                    if (multiSelectionData.Rectangle.Contains(currentNodePosition))
                    {
                        if (multiSelectionData.Mode == MultiSelectionMode.Rectangle)
                        {
                            multiSelectionData.SelectedIndexList.Add(m_nodeList[i].Index);
                        }
                        else if (multiSelectionData.Mode == MultiSelectionMode.AddRectangle)
                        {
                            multiSelectionData.TempSelectedIndexList.Add(m_nodeList[i].Index);
                        }
                    }
                }
            }
            /// <summary>
            /// Acts only in Selected mode. Fixed endpoints in the list survive through RemoveNode's
            /// check, and switching to None then empties the selection.
            /// </summary>
            public void RemoveAllFromMultiSelected(MultiSelectionData multiSelectionData)
            {
                if (multiSelectionData.Mode == MultiSelectionMode.Selected)
                {
                    foreach (uint nodeIndex in multiSelectionData.SelectedIndexList)
                    {
                        RemoveNode(nodeIndex);
                    }

                    multiSelectionData.Mode = MultiSelectionMode.None;
                }
                
            }

            /// <summary>
            /// A node must be selected first, because Single throws for NOT_NODE_INDEX. The new X
            /// is clamped between the neighbours, so the list stays ordered without a re-sort.
            /// </summary>
            public void MoveNodePosition(Point mousePos, RectangleF drawingArea)
            {
                m_nodeList.Where(node => node.Index == m_selectedNodeIndex).Single().Position
                    = GetNodePositionFromMousePosition(mousePos, drawingArea);

                SetMinMaxXPositionToEachNode();
            }

            /// <summary>
            /// Up raises Y because normalized Y grows upward. Like the mouse overload, this needs a
            /// selected node.
            /// </summary>
            public void MoveNodePosition(KeybordMoveKind direction)
            {
                Node selectedNode = m_nodeList.Where(node => node.Index == m_selectedNodeIndex).Single();
                PointF lastPosition = selectedNode.Position;
                switch (direction)
                {
                    case KeybordMoveKind.Left:
                        // A keyboard step moves this node only; the neighbour bounds are
                        // refreshed after the step.
                        selectedNode.Position = new PointF(lastPosition.X - KEYBORD_INCREMENT_VALUE, lastPosition.Y);
                        break;
                    case KeybordMoveKind.Right:
                        selectedNode.Position = new PointF(lastPosition.X + KEYBORD_INCREMENT_VALUE, lastPosition.Y);
                        break;
                    case KeybordMoveKind.Up:
                        selectedNode.Position = new PointF(lastPosition.X, lastPosition.Y + KEYBORD_INCREMENT_VALUE);
                        break;
                    case KeybordMoveKind.Down:
                        selectedNode.Position = new PointF(lastPosition.X, lastPosition.Y - KEYBORD_INCREMENT_VALUE);
                        break;
                }
                SetMinMaxXPositionToEachNode();
                return;
            }

            /// <summary>
            /// Unknown indices are skipped by the catch. Every node is clamped by the bounds from
            /// before this call, so a node cannot pass its neighbour's old X even if that neighbour
            /// moves in the same call.
            /// </summary>
            public void MoveNodesPosition(List<uint> selectedNodeList, PointF addValue)
            {
                foreach(uint index in selectedNodeList)
                {
                    try
                    {
                        Node selectedNode = m_nodeList.Where(node =>
                        node.Index == index).Single();
                        selectedNode.Position = new PointF(selectedNode.Position.X + addValue.X, selectedNode.Position.Y + addValue.Y);

                    }
                    catch{ }
                }
                SetMinMaxXPositionToEachNode();
            }

            /// <summary>
            /// Does nothing unless the mode is Selected. Unlike the delta overload, a missing index
            /// throws here. Nodes are stepped in list order, and bounds are refreshed after each
            /// horizontal step.
            /// </summary>
            public void MoveNodesPosition(List<uint> selectedNodeList, MultiSelectionMode mode, KeybordMoveKind direction)
            {
                if (mode == MultiSelectionMode.Selected)
                {
                    foreach (uint index in selectedNodeList)
                    {
                        Node selectedNode = m_nodeList.Where(node => 
                        node.Index == index).Single();
                        PointF lastPosition = selectedNode.Position;
                        switch (direction)
                        {
                            case KeybordMoveKind.Left:
                                selectedNode.Position = new PointF(lastPosition.X - KEYBORD_INCREMENT_VALUE, lastPosition.Y);
                                SetMinMaxXPositionToEachNode();
                                break;
                            case KeybordMoveKind.Right:
                                selectedNode.Position = new PointF(lastPosition.X + KEYBORD_INCREMENT_VALUE, lastPosition.Y);
                                SetMinMaxXPositionToEachNode();
                                break;
                            case KeybordMoveKind.Up:
                                // Vertical steps leave the X bounds unchanged, so no refresh is
                                // needed here.
                                selectedNode.Position = new PointF(lastPosition.X, lastPosition.Y + KEYBORD_INCREMENT_VALUE);
                                break;
                            case KeybordMoveKind.Down:
                                selectedNode.Position = new PointF(lastPosition.X, lastPosition.Y - KEYBORD_INCREMENT_VALUE);
                                break;
                        }
                    }
                    return;
                }

            }

            /// <summary>
            /// An empty list makes First throw. Points are matched by value, so every point equal
            /// to the first or last point is created fixed, not removable and locked in X.
            /// </summary>
            private void InitializeNodeList(PointF[] pointArray)
            {
                m_nodeList = new List<Node>();
                foreach (PointF point in pointArray)
                {
                    if (pointArray.First() == point || pointArray.Last() == point)
                    {
                        m_nodeList.Add(new Node(m_nodeCount++, point, false, false));
                    }
                    else
                    {
                        m_nodeList.Add(new Node(m_nodeCount++, point, true, true));
                    }
                }

                // The first and last fixed nodes in input order become the endpoints that
                // SortingNodeList pins to the two ends of the list.
                m_firstNodeIndex =
                    m_nodeList.First(node =>
                    { return node.CanRemoving == false && node.CanReplacingXPosition == false; }).Index;
                m_lastNodeIndex =
                    m_nodeList.Last(node =>
                    { return node.CanRemoving == false && node.CanReplacingXPosition == false; }).Index;

                SortingNodeList();
            }

            private void SortingNodeList()
            {
                // After sorting by X, the endpoints are moved to the front and back whatever their
                // X is.
                m_nodeList.Sort((node1, node2) => node1.Position.X.CompareTo(node2.Position.X));

                Node firstNode = m_nodeList.Single(node => node.Index == m_firstNodeIndex);
                Node lastNode = m_nodeList.Single(node => node.Index == m_lastNodeIndex);

                m_nodeList.Remove(firstNode);
                m_nodeList.Remove(lastNode);

                // Bounds of [0,0] and [1,1] mean that the next Position assignment snaps the
                // endpoints' X. An endpoint loaded at X 0.1 becomes 0 as soon as its Y is changed.
                firstNode.SetMinMaxXPosition(0, 0);
                m_nodeList.Insert(0, firstNode);
                lastNode.SetMinMaxXPosition(1, 1);
                m_nodeList.Add(lastNode);

                SetMinMaxXPositionToEachNode();
            }

            /// <summary>
            /// Requires the endpoints to sit at index 0 and at the last index, as SortingNodeList
            /// leaves them, because every other node reads the entries at i-1 and i+1. Both bounds
            /// are the neighbours' X shifted by the same small offset.
            /// </summary>
            private void SetMinMaxXPositionToEachNode()
            {
                float calibrationValue = 0.00000003f;
                for (int i = 0; i < m_nodeList.Count; i++)
                {
                    if (m_nodeList[i].Index == m_firstNodeIndex
                        || m_nodeList[i].Index == m_lastNodeIndex) { continue; }

                    m_nodeList[i].SetMinMaxXPosition(
                        m_nodeList[i - 1].Position.X + calibrationValue,
                        m_nodeList[i + 1].Position.X + calibrationValue);
                }
            }

            /// <summary>
            /// Converts normalized coordinates to pixels and flips Y. In area (10,31,784,440), the
            /// point (0.25,0.75) maps to (206,141), and adjustRadius then gives the circle's
            /// top-left corner (201,136).
            /// </summary>
            private PointF GetRealPosition(PointF pos, RectangleF drawingArea, bool adjustRadius)
            {
                pos.Y = 1 - pos.Y;
                pos.X = drawingArea.X + drawingArea.Width * pos.X;
                pos.Y = drawingArea.Y + drawingArea.Height * pos.Y;

                if (adjustRadius)
                {
                    pos.X -= RADIUS_NODE;
                    pos.Y -= RADIUS_NODE;
                }
                return new PointF(pos.X, pos.Y);
            }

            private void DrawCurve(Graphics g, RectangleF drawingArea, bool drawEdge)
            {
                PointF[] points = PointArray;
                for (int i = 0; i < points.Length; i++)
                {
                    points[i] = GetRealPosition(points[i], drawingArea, false);
                }

                // A black line one pixel wider is drawn first, so the coloured line on top appears
                // outlined.
                if (drawEdge == true)
                {
                using (Pen penBlackCurve = new Pen(Color.Black, PEN_WIDTH_CURVE + 1f))
                {
                    penBlackCurve.LineJoin = LineJoin.Round;
                    g.DrawLines(penBlackCurve, points.ToArray());
                }
                }

                using (Pen penCurve = new Pen(m_color, PEN_WIDTH_CURVE))
                {
                    penCurve.LineJoin = LineJoin.Round;
                    g.DrawLines(penCurve, points.ToArray());
                }

            }

            private void DrawNodes(Graphics g, RectangleF drawingArea, MultiSelectionData multiSelectionData)
            {
                SolidBrush nodeBrush = new SolidBrush(m_color);
                Pen penEdgeBlack = new Pen(Color.Black, PEN_WIDTH_NODE_CIRCLE_EDGE);
                Pen penEdgeGray = new Pen(Color.Gray, PEN_WIDTH_NODE_CIRCLE_EDGE);
                Pen penEdgeWihte = new Pen(Color.White, PEN_WIDTH_NODE_CIRCLE_EDGE);

                float diameter = RADIUS_NODE * 2;

                foreach(Node node in m_nodeList)
                {
                    PointF nodePosition =  GetRealPosition(node.Position, drawingArea, true);

                    g.FillEllipse(nodeBrush, nodePosition.X, nodePosition.Y,
                                diameter, diameter);

                    // Edge colour priority: white for any entry in the final list, and for
                    // temporary entries only while AddRectangle is active. Next comes white for
                    // the single selection, then gray for the hovered node, and black otherwise.
                    Pen nodeEdgePen = penEdgeBlack;
                    if(multiSelectionData.SelectedIndexList.Contains(node.Index)||
                        multiSelectionData.Mode == MultiSelectionMode.AddRectangle &&
                        multiSelectionData.TempSelectedIndexList.Contains(node.Index))
                    {
                        nodeEdgePen = penEdgeWihte;
                    }

                    else if (m_selectedNodeIndex == node.Index)
                    {
                        nodeEdgePen = penEdgeWihte;
                    }

                    else if (m_underCursorNodeIndex == node.Index)
                    {
                        nodeEdgePen = penEdgeGray;
                    }

                    g.DrawEllipse(nodeEdgePen, nodePosition.X, nodePosition.Y,
                                    diameter, diameter);
                }

                penEdgeWihte.Dispose();
                penEdgeGray.Dispose();
                penEdgeBlack.Dispose();
                nodeBrush.Dispose();
                
            }
        }

        /// <summary>
        /// Inverse of GetRealPosition without the radius shift, with the cursor clamped to the
        /// area. In area (10,31,784,440), the mouse at (206,141) gives (0.25,0.75).
        /// </summary>
        private static PointF GetNodePositionFromMousePosition(Point mousePos, RectangleF drawingArea)
        {
            float newPositionX = float.MinValue;
            if (mousePos.X <= drawingArea.Left) { newPositionX = 0f; }
            else if (mousePos.X >= drawingArea.Right) { newPositionX = 1f; }
            else { newPositionX = (float)(mousePos.X - drawingArea.X) / drawingArea.Width; } 

            float newPositionY = float.MaxValue;
            // Pixel Y grows downward, so the top edge maps to 1 and the bottom edge to 0.
            if (mousePos.Y <= drawingArea.Top) { newPositionY = 1f; }
            else if (mousePos.Y >= drawingArea.Bottom) { newPositionY = 0f; }
            else { newPositionY = 1 - (float)(mousePos.Y - drawingArea.Y) / drawingArea.Height; }

            return new PointF(newPositionX, newPositionY);
        }
        #endregion
    }
}
