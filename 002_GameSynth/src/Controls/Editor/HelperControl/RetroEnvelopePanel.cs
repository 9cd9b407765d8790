/*
 * Wraps an envelope editor and a row of utility buttons into one control that reports node changes
 * through a single event. The constructor replaces the designer's node and line visuals, and
 * OnLoad sets the background and grid, fixes the node count and subscribes to the envelope and
 * button events. Envelope node moves and node additions are both forwarded as NodePositionChanged
 * with the full point array. The buttons replace the nodes with random or default shapes, shift
 * the selected nodes by 0.01, or flip the envelope.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


namespace GameSynth.Controls.Editor.HelperControl
{
    public partial class RetroEnvelopePanel : UserControl
    {
        /// <summary>
        /// Receives the complete node array, not only the node that changed.
        /// </summary>
        public delegate void RetroEnvelopePanelNodePositionChangeEventHandler(RetroEnvelopePanel sender, PointF[] nodePositions);

        public event RetroEnvelopePanelNodePositionChangeEventHandler NodePositionChanged;

        public RetroEnvelopePanel()
        {
            InitializeComponent();
            // These settings are assigned after InitializeComponent, so they replace the visuals
            // set in the designer.
            m_pnlEnvelope.NodeVisual = GetEnvelopeNodeVisualSettings();
            m_pnlEnvelope.LineVisual = GetEnvelopeLineVisualSettings();
        }

        #region Base Overridden

        /// <summary>
        /// Setup happens before base.OnLoad, so handlers of the Load event already see a configured
        /// panel.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            SetUpEnvelopePanel();
            SetUpUtilityButtons();
            m_pnlEnvelope.Refresh();
            base.OnLoad(e);
        }

        #endregion Base Overridden

        #region Public Operations

        public void SetNodes(PointF[] nodes)
        {
            m_pnlEnvelope.SetNodes(nodes);
        }

        #endregion Public Operations

        #region Private Operations

        private void SetUpEnvelopePanel()
        {
            m_pnlEnvelope.BackgroundImage = GameSynth.Properties.Resources.GS_WhoochPanel_Background_Tile;
            m_pnlEnvelope.BackgroundImageLayout = ImageLayout.Tile;
            m_pnlEnvelope.BorderStyle = BorderStyle.None;
            m_pnlEnvelope.DrawCustomBorder = true;
            // Replaces the designer's true value, so users cannot add or remove nodes after load.
            m_pnlEnvelope.UserCanChangeNodeNum = false;
            m_pnlEnvelope.GridHorizontalLineCount = 9;
            m_pnlEnvelope.GridVerticalLineCount = 9;
            // Handlers are attached in OnLoad, so node changes before the control loads raise no
            // NodePositionChanged.
            m_pnlEnvelope.ChangedNodePosition += m_pnlEnvelope_ChangedNodePosition;
            m_pnlEnvelope.AddedNode += m_pnlEnvelope_AddedNode;
        }

        private void SetUpUtilityButtons()
        {
            m_envelopeUtility.AddToolTip(GraphUtilityPanel.ButtonKinds.Random, "Randomize");
            m_envelopeUtility.AddToolTip(GraphUtilityPanel.ButtonKinds.Clear, "Set default");
            m_envelopeUtility.AddToolTip(GraphUtilityPanel.ButtonKinds.Left, "Move left");
            m_envelopeUtility.AddToolTip(GraphUtilityPanel.ButtonKinds.Right, "Move rigth");
            m_envelopeUtility.AddToolTip(GraphUtilityPanel.ButtonKinds.Up, "Move up");
            m_envelopeUtility.AddToolTip(GraphUtilityPanel.ButtonKinds.Down, "Move down");
            m_envelopeUtility.AddToolTip(GraphUtilityPanel.ButtonKinds.FlipX, "Flip X");
            m_envelopeUtility.AddToolTip(GraphUtilityPanel.ButtonKinds.FlipY, "Flip Y");
            m_envelopeUtility.ButtonRandomClick += m_envelopeUtility_ButtonRandomClick;
            m_envelopeUtility.ButtonClearClick += m_envelopeUtility_ButtonClearClick;
            m_envelopeUtility.ButtonLeftClick += m_envelopeUtility_ButtonLeftClick;
            m_envelopeUtility.ButtonRightClick += m_envelopeUtility_ButtonRightClick;
            m_envelopeUtility.ButtonUpClick += m_envelopeUtility_ButtonUpClick;
            m_envelopeUtility.ButtonDownClick += m_envelopeUtility_ButtonDownClick;
            m_envelopeUtility.ButtonFlipXClick += m_envelopeUtility_ButtonFlipXClick;
            m_envelopeUtility.ButtonFlipYClick += m_envelopeUtility_ButtonFlipYClick;
        }

        private EnvelopePanel.NodeVisualSettings GetEnvelopeNodeVisualSettings()
        {
            return new EnvelopePanel.NodeVisualSettings()
            {
                EdgeColor = Color.White,
                EdgeWidth = 1f,
                FillColor = Color.FromArgb(72, 72, 72),
                HotEdgeColor = Color.White,
                HotFillColor = Color.FromArgb(102, 102, 102),
                MovingEdgeColor = Color.White,
                MovingFillColor = Color.FromArgb(187, 187, 187),
                MultiSelectedEdgeColor = Color.White,
                MultiSelectedFillColor = Color.FromArgb(218, 214, 30),
                Radius = 4f,
            };
        }

        private EnvelopePanel.LineVisualSettings GetEnvelopeLineVisualSettings()
        {
            return new EnvelopePanel.LineVisualSettings()
            {
                 Color = Color.GreenYellow,
                 FillAlpha = 20,
                 FillColor = Color.GreenYellow,
                 Width = 2f,
            };
        }

        /// <summary>
        /// Chooses the nodes for the shift buttons: the multi-selection list when in Selected mode,
        /// else the single selected node.
        /// </summary>
        private List<uint> GetSelectedNodeIndexList()
        {
            if (m_pnlEnvelope.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Selected)
            {
                return m_pnlEnvelope.MultiSelection.SelectedIndexList;
            }
            else if (m_pnlEnvelope.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Single &&
                     m_pnlEnvelope.SelectedNodeIndex != uint.MaxValue)
            {
                return new List<uint>() { m_pnlEnvelope.SelectedNodeIndex };
            }
            // When nothing is selected, an empty list is passed on to the shift call.
            return new List<uint>();
        }

        #endregion Private Operations

        #region EventHandler

        private void m_pnlEnvelope_ChangedNodePosition(PointF[] pointArray)
        {
            if (NodePositionChanged != null)
                NodePositionChanged(this, pointArray);
        }

        private void m_pnlEnvelope_AddedNode(PointF[] pointArray)
        {
            if (NodePositionChanged != null)
                NodePositionChanged(this, pointArray);
        }

        /// <summary>
        /// Makes five nodes with x = 0, 0.25, 0.5, 0.75, 1 (0.25 is exact in binary, so the loop
        /// stops after 1.0) and random y values in [0, 1).
        /// </summary>
        private void m_envelopeUtility_ButtonRandomClick(GraphUtilityPanel sender)
        {
            var nodeList = new List<PointF>();
            // A new Random on each click is seeded from the clock.
            Random r = new Random();
            for (float x = 0.0f; x <= 1.0f; x += 0.25f)
            {
                nodeList.Add(new PointF(x, (float)r.NextDouble()));
            }
            m_pnlEnvelope.SetNodes(nodeList.ToArray());
        }

        /// <summary>
        /// Resets the envelope to a fixed five-point shape: rise to 1 at 0.2, fall to 0.5, hold to
        /// 0.7, then drop to 0 at 1.
        /// </summary>
        private void m_envelopeUtility_ButtonClearClick(GraphUtilityPanel sender)
        {
            var nodeList = new List<PointF>();
            nodeList.Add(new PointF(0.0f, 0.0f));
            nodeList.Add(new PointF(0.2f, 1.0f));
            nodeList.Add(new PointF(0.4f, 0.5f));
            nodeList.Add(new PointF(0.7f, 0.5f));
            nodeList.Add(new PointF(1.0f, 0.0f));
            m_pnlEnvelope.SetNodes(nodeList.ToArray());
        }

        private void m_envelopeUtility_ButtonLeftClick(GraphUtilityPanel sender)
        {
            // Each click shifts the chosen nodes by 0.01; the up, down and right handlers below
            // use the same step.
            m_pnlEnvelope.ShiftLeftNodes(0.01f, GetSelectedNodeIndexList());
        }

        private void m_envelopeUtility_ButtonRightClick(GraphUtilityPanel sender)
        {
            m_pnlEnvelope.ShiftRightNodes(0.01f, GetSelectedNodeIndexList());
        }

        private void m_envelopeUtility_ButtonUpClick(GraphUtilityPanel sender)
        {
            m_pnlEnvelope.ShiftUpNodes(0.01f, GetSelectedNodeIndexList());
        }

        private void m_envelopeUtility_ButtonDownClick(GraphUtilityPanel sender)
        {
            m_pnlEnvelope.ShiftDownNodes(0.01f, GetSelectedNodeIndexList());
        }

        private void m_envelopeUtility_ButtonFlipXClick(GraphUtilityPanel sender)
        {
            // Flips the envelope without using the selection list.
            m_pnlEnvelope.FlipX();
        }

        private void m_envelopeUtility_ButtonFlipYClick(GraphUtilityPanel sender)
        {
            m_pnlEnvelope.FlipY();
        }

        #endregion EventHandler
    }
}
