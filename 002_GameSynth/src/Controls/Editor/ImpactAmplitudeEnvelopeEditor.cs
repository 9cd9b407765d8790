/*
 * A user control that hosts an EnvelopePanel for editing the "Noise Bands" curve of the global
 * patch. Every node add, move or remove event copies the panel's whole point array into that
 * parameter's curve. OnLoad builds the preset, load and save context menu and restyles the panel.
 * AddUtilityPanel attaches a GraphUtilityPanel whose buttons map to panel operations. Cursor
 * changes and mouse leave set a flag that the panel's DrawIndicator callback reads to draw a time
 * and level box for the hovered or selected node. Play clicks are passed on through
 * PlaybackFromButton.
 */
using GameSynth.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GameSynth.Controls.Editor
{
    /// <summary>
    /// ImpactAmplitudeEditor is used by ImpactEditor, this control is for the NoiseBands Parameter  
    /// </summary>
    public partial class ImpactAmplitudeEnvelopeEditor : UserControl
    {
        #region Data_Members

        /// <summary>
        /// ImpactEditor use this member to get envelope panel inside.
        /// </summary>
        public EnvelopePanel EnvelopePanel
        {
            // Gives the hosting editor direct access to the panel that InitializeComponent
            // creates. The reference stays the same for the life of the control.
            get { return m_pnlEnvelope; }
        }

        /// <summary>
        /// Whether or not to draw the envelope's level indication.
        /// </summary>
        private bool m_bDrawIndicate;
        #endregion

        #region Cosntructors

        /// <summary>
        /// Initialize ImpactAmplitudeEnvelopeEditor instance.
        /// </summary>
        public ImpactAmplitudeEnvelopeEditor()
        {
            // This must run first because it creates m_pnlEnvelope, which the next lines use.
            InitializeComponent();

            this.DoubleBuffered = true;
            
            // Replaces the designer's single grid line with ten lines in each direction.
            m_pnlEnvelope.GridHorizontalLineCount = 10;
            m_pnlEnvelope.GridVerticalLineCount = 10;
        }

        #endregion

        #region Methods

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The menu and styling wait until load rather than the constructor. The handlers added
            // in SetUpEnvelopePanel are attached once for each OnLoad call.
            this.SetupEnvelopePresetContextMenu();
            this.SetUpEnvelopePanel();
        }

        /// <summary>
        /// Set envelope's node curve.
        /// </summary>
        /// <param name="points"></param>
        public void SetCurve(PointF[] points)
        {
            // Replaces the entire node set in one step. Whether Noise Bands is updated depends on
            // whether the panel raises its node events for this assignment.
            m_pnlEnvelope.PointArray = points;
        }

        #region Utility Panel

        /// <summary>
        /// Register the Utility Panel to this editor.
        /// </summary>
        /// <param name="pnl">Panel being registered.</param>
        public void AddUtilityPanel(GraphUtilityPanel pnl)
        {
            // Only the first panel passed in is kept and wired. Later calls are ignored, even with
            // a different panel, so the buttons never get duplicate handlers.
            if (m_utilityPanel == null)
            {
                m_utilityPanel = pnl;
                m_utilityPanel.ButtonAlignClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_utilityPanel_ButtonAlignClick);
                m_utilityPanel.ButtonBandClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_utilityPanel_ButtonBandClick);
                m_utilityPanel.ButtonClearClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_utilityPanel_ButtonClearClick);
                m_utilityPanel.ButtonDownClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_utilityPanel_ButtonDownClick);
                m_utilityPanel.ButtonLeftClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_utilityPanel_ButtonLeftClick);
                m_utilityPanel.ButtonPlayClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_utilityPanel_ButtonPlayClick);
                m_utilityPanel.ButtonRandomClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_utilityPanel_ButtonRandomClick);
                m_utilityPanel.ButtonRightClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_utilityPanel_ButtonRightClick);
                m_utilityPanel.ButtonUpClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_utilityPanel_ButtonUpClick);
                m_utilityPanel.ButtonFlipXClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_utilityPanel_ButtonFlipXClick);
                m_utilityPanel.ButtonFlipYClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_utilityPanel_ButtonFlipYClick);
                m_utilityPanel.ButtonLoadClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_utilityPanel_ButtonLoadClick);
                m_utilityPanel.ButtonSaveClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_utilityPanel_ButtonSaveClick);
            }
        }
        /// <summary>
        /// Utility panel.
        /// </summary>
        private GraphUtilityPanel m_utilityPanel;

        #endregion Utility Panel

        #region ContextMenu and Envelope Panel

        /// <summary>
        /// Set the envelopes to the predetermined shape options.
        /// </summary>
        private void SetupEnvelopePresetContextMenu()
        {
            // The menu holds one entry per name in CONTEXT_MENU_ITEMS, all sharing item_Click,
            // then a separator, then Load and Save.
            NewGameSynthContextMenuStrip items = new NewGameSynthContextMenuStrip();
            NewGameSynthToolStripMenuItem item;

            foreach (string itemName in GameSynth.Controls.EnvelopePanel.CONTEXT_MENU_ITEMS)
            {
                // item_Click later looks up the preset curve by this item's Text, so the displayed
                // text acts as the preset key.
                item = GUIUtils.GetContextMenuItem(itemName);
                item.Click += new EventHandler(item_Click);
                items.Items.Add(item);
            }

            items.Items.Add(new GameSynthToolStripSeparator());

            NewGameSynthToolStripMenuItem itemLoad, itemSave;

            itemLoad = GUIUtils.GetContextMenuItem("Load envelope");
            itemLoad.Click += new EventHandler(itemLoad_Click);
            items.Items.Add(itemLoad);
            itemSave = GUIUtils.GetContextMenuItem("Save envelope");
            itemSave.Click += new EventHandler(itemSave_Click);
            items.Items.Add(itemSave);


            // The size is adjusted only after every item has been added, so it accounts for all of
            // them.
            GUIUtils.AdjustmentContextMenuStripSize(items, true);


            m_pnlEnvelope.ContextMenuStrip = items;
        }

        private void SetUpEnvelopePanel()
        {
            // Overrides the designer settings: the custom border is turned off, and the line and
            // fill take ImpactEditor.COLOR_OF_IMPACT with fill alpha 64 instead of 20.
            m_pnlEnvelope.DrawCustomBorder = false;

            m_pnlEnvelope.LineVisual.Color = ImpactEditor.COLOR_OF_IMPACT;
            m_pnlEnvelope.LineVisual.FillAlpha = 64;
            m_pnlEnvelope.LineVisual.FillColor = ImpactEditor.COLOR_OF_IMPACT;

            // These three subscriptions together drive the hover indicator. The first two update
            // m_bDrawIndicate, and the third draws based on it.
            m_pnlEnvelope.CursorChanged += new EventHandler(m_pnlEnvelope_CursorChanged);
            m_pnlEnvelope.MouseLeave += new EventHandler(m_pnlEnvelope_MouseLeave);
            m_pnlEnvelope.DrawIndicator += new EnvelopePanelDrawingEventHandler(m_pnlEnvelope_DrawIndicator);
        }

        private void UpdateNoiseBandsParamter(PointF[] points)
        {

            // The index is resolved on every edit. When no parameter has this name, -1 comes back
            // and the edit is not stored anywhere.
            short paraIndex = Globals.Patch.Parameter_GetIndex("Noise Bands");
            if (paraIndex != -1)
            {
                // The cast expects the parameter at that index to be a NoiseBandsParameter; any
                // other type throws InvalidCastException. The points array is assigned here as it
                // arrives, not copied.
                NoiseBandsParameter p = (NoiseBandsParameter)Globals.Patch.Parameter_GetInfo(paraIndex);
                p.Curve.Data = points;
            }
        }

        private void item_Click(object sender, EventArgs e)
        {
            // Senders of any other type give null and are ignored. For a menu item, the curve for
            // its text replaces all current nodes.
            NewGameSynthToolStripMenuItem item = sender as NewGameSynthToolStripMenuItem;
            if (item != null)
                m_pnlEnvelope.PointArray = EnvelopeUtils.Presets.GetCurve(item.Text);
        }

        private void itemLoad_Click(object sender, EventArgs e)
        {
            // Does the same thing as the utility panel's Load button. Saving, below, matches the
            // Save button the same way.
            m_pnlEnvelope.LoadFile();
        }

        private void itemSave_Click(object sender, EventArgs e)
        {
            m_pnlEnvelope.SaveFile();
        }

        private void m_pnlEnvelope_AddedNode(PointF[] pointArray)
        {
            // The added, moved and removed handlers all do the same thing: they push the full
            // current array, not just the changed node.
            UpdateNoiseBandsParamter(pointArray);
        }

        private void m_pnlEnvelope_ChangedNodePosition(PointF[] pointArray)
        {
            UpdateNoiseBandsParamter(pointArray);
        }

        private void m_pnlEnvelope_RemovedNode(PointF[] pointArray)
        {
            UpdateNoiseBandsParamter(pointArray);
        }

        private void m_pnlEnvelope_CursorChanged(object sender, EventArgs e)
        {
            // The indicator is enabled only while the panel shows the SizeAll or Hand cursor.
            // Refresh forces a repaint so DrawIndicator reads the new flag right away.
            m_bDrawIndicate = (m_pnlEnvelope.Cursor.Equals(Cursors.SizeAll) || m_pnlEnvelope.Cursor.Equals(Cursors.Hand));
            m_pnlEnvelope.Refresh();
        }

        private void m_pnlEnvelope_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the panel always hides the indicator, whatever cursor was last shown.
            m_bDrawIndicate = false;
            m_pnlEnvelope.Refresh();
        }

        private void m_pnlEnvelope_DrawIndicator(Graphics g)
        {

            if (m_bDrawIndicate)
            {
                // uint.MaxValue means no node is under the cursor, so the selected node is used
                // instead. If that index matches no node either, nothing is drawn.
                uint idxUnderCursor = m_pnlEnvelope.GetUnderCursorNodeIndex();
                if (idxUnderCursor == uint.MaxValue)
                {
                    idxUnderCursor = m_pnlEnvelope.SelectedNodeIndex;
                }
                if (m_pnlEnvelope.NodeList.Exists(n => n.Index == idxUnderCursor))
                {
                    // First repeats the match that Exists just confirmed, so it cannot throw here.
                    EnvelopePanel.Node nodeUnderCursor = m_pnlEnvelope.NodeList.First(n => n.Index == idxUnderCursor);

                    // X is a fraction of the patch's "Impact Noise Duration", which turns it into
                    // seconds. For example, X 0.25 with a duration of 2 gives "Time:0.50 s". Y is
                    // shown as it is, as the level.
                    float value = (float)Globals.Patch.Parameter_GetValue("Impact Noise Duration") * nodeUnderCursor.Position.X;
                    float level = nodeUnderCursor.Position.Y;
                    string indicateText = "Time:" + value.ToString("0.00") + " s" + Environment.NewLine;
                    indicateText += "Value:" + level.ToString("0.00");

                    Size sizeIndicator = TextRenderer.MeasureText(indicateText, this.Font);

                    Point pntPanel = Point.Empty;
                    // Normalized coordinates are scaled to pixels, and Y is flipped because screen
                    // Y grows downward. A node at (0.5, 0.75) on a 360x240 panel maps to (180,
                    // 60).
                    pntPanel.X = (int)(m_pnlEnvelope.Width * nodeUnderCursor.Position.X);
                    pntPanel.Y = (int)(m_pnlEnvelope.Height * (1f - nodeUnderCursor.Position.Y));
                    int marginPanelEdge = 10;

                    // The box sits 10 px right of and below the node and never closer than 10 px
                    // to the left or top edge, so (180, 60) becomes (190, 70).
                    pntPanel.X = Math.Max(marginPanelEdge, pntPanel.X + marginPanelEdge);
                    pntPanel.Y = Math.Max(marginPanelEdge, pntPanel.Y + marginPanelEdge);

                    Rectangle rctIndicator = new Rectangle(pntPanel, sizeIndicator);

                    // A box that would reach the bottom or right margin is pulled back inside it.
                    // For a node at X 1.0 on a 360 px panel, X becomes 370. With an 80 px box,
                    // Right is 450, so X becomes 360 - 80 - 10 = 270.
                    if (rctIndicator.Bottom >= m_pnlEnvelope.Height - marginPanelEdge)
                        rctIndicator.Y = m_pnlEnvelope.Height - rctIndicator.Height - marginPanelEdge;
                    if (rctIndicator.Right >= m_pnlEnvelope.Width - marginPanelEdge)
                        rctIndicator.X = m_pnlEnvelope.Width - rctIndicator.Width - marginPanelEdge;

                    // The background is the control's BackColor at alpha 200, so the curve shows
                    // faintly through it.
                    using (SolidBrush b = new SolidBrush(Color.FromArgb(200, this.BackColor)))
                    {
                        g.FillRectangle(b, rctIndicator);
                    }

                    TextRenderer.DrawText(g, indicateText, this.Font, Rectangle.Ceiling(rctIndicator), Color.White, Color.Transparent, TextFormatFlags.Default);

                    // The border is BackColor brightened by 50 on each channel and capped at 255.
                    // For example, a channel of 230 becomes 255, not 280.
                    using (Pen p = new Pen(Color.FromArgb(Math.Min(255, this.BackColor.R + 50), Math.Min(255, this.BackColor.G + 50), Math.Min(255, this.BackColor.B + 50)), 1))
                    {
                        g.DrawRectangle(p, Rectangle.Ceiling(rctIndicator));
                    }
                }
            }
        }

        #endregion ContextMenu and Envelope Panel

        #region GraphUtilityPanelEventHandling

        void m_utilityPanel_ButtonAlignClick(GraphUtilityPanel sender)
        {
            // Align, Clear, the four shifts, Play and Random do nothing while the control is
            // disabled. Band, FlipX, FlipY, Load and Save run regardless.
            if (this.Enabled) m_pnlEnvelope.AlignmentNodeHeight();
        }

        void m_utilityPanel_ButtonBandClick(GraphUtilityPanel sender)
        {
            m_pnlEnvelope.EvenlyNodes();
        }

        void m_utilityPanel_ButtonClearClick(GraphUtilityPanel sender)
        {
            if (this.Enabled)
            {
                // With a multi-selection active, the selected nodes are removed. With none, the
                // single selected node is removed. If nothing is selected at all, the curve is
                // reset to the HardExponentialRelease preset. Any other mode does nothing.
                if (m_pnlEnvelope.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Selected)
                {
                    m_pnlEnvelope.RemoveNodes(m_pnlEnvelope.MultiSelection.SelectedIndexList);
                }
                else if (m_pnlEnvelope.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.None)
                {
                    if (m_pnlEnvelope.SelectedNodeIndex != uint.MaxValue)
                    {
                        m_pnlEnvelope.RemoveNodes(new List<uint>() { m_pnlEnvelope.SelectedNodeIndex });
                    }
                    else
                    {
                        m_pnlEnvelope.RemoveAllNodes();
                        m_pnlEnvelope.PointArray = EnvelopeUtils.Presets.HardExponentialRelease();
                    }
                }
            }
        }

        void m_utilityPanel_ButtonDownClick(GraphUtilityPanel sender)
        {
            if (this.Enabled)
            {
                // The shift buttons all follow this pattern: move the multi-selected nodes, or
                // else a one-item list holding SelectedNodeIndex, which is uint.MaxValue when
                // nothing is selected. Vertical steps use ShiftYPositionValue and horizontal steps
                // use ShiftXPositionValue, both 0.001 from the designer.
                if (m_pnlEnvelope.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Selected)
                {
                    m_pnlEnvelope.ShiftDownNodes(m_pnlEnvelope.ShiftYPositionValue, m_pnlEnvelope.MultiSelection.SelectedIndexList);
                }
                else if (m_pnlEnvelope.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.None)
                {
                    m_pnlEnvelope.ShiftDownNodes(m_pnlEnvelope.ShiftYPositionValue, new List<uint>() { m_pnlEnvelope.SelectedNodeIndex });
                }
            }
        }

        void m_utilityPanel_ButtonLeftClick(GraphUtilityPanel sender)
        {
            if (this.Enabled)
            {
                if (m_pnlEnvelope.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Selected)
                {
                    // A left shift uses the X step and the same selection rules as the down shift.
                    m_pnlEnvelope.ShiftLeftNodes(m_pnlEnvelope.ShiftXPositionValue, m_pnlEnvelope.MultiSelection.SelectedIndexList);
                }
                else if (m_pnlEnvelope.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.None)
                {
                    m_pnlEnvelope.ShiftLeftNodes(m_pnlEnvelope.ShiftXPositionValue, new List<uint>() { m_pnlEnvelope.SelectedNodeIndex });
                }
            }
        }

        void m_utilityPanel_ButtonPlayClick(GraphUtilityPanel sender)
        {
            // Raises the event with the tag "PlaybackFromNoiseEditor" and the registered utility
            // panel. Nothing happens if no handler is subscribed.
            if (this.Enabled)
                if (PlaybackFromButton != null)
                    PlaybackFromButton(this, "PlaybackFromNoiseEditor", m_utilityPanel);
        }

        void m_utilityPanel_ButtonRandomClick(GraphUtilityPanel sender)
        {
            if (this.Enabled) m_pnlEnvelope.Randomize();
        }

        void m_utilityPanel_ButtonRightClick(GraphUtilityPanel sender)
        {
            if (this.Enabled)
            {
                if (m_pnlEnvelope.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Selected)
                {
                    // A right shift uses the X step and the same selection rules.
                    m_pnlEnvelope.ShiftRightNodes(m_pnlEnvelope.ShiftXPositionValue, m_pnlEnvelope.MultiSelection.SelectedIndexList);
                }
                else if (m_pnlEnvelope.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.None)
                {
                    m_pnlEnvelope.ShiftRightNodes(m_pnlEnvelope.ShiftXPositionValue, new List<uint>() { m_pnlEnvelope.SelectedNodeIndex });
                }
            }
        }

        void m_utilityPanel_ButtonUpClick(GraphUtilityPanel sender)
        {
            if (this.Enabled)
            {
                if (m_pnlEnvelope.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.Selected)
                {
                    // An up shift uses the Y step and the same selection rules.
                    m_pnlEnvelope.ShiftUpNodes(m_pnlEnvelope.ShiftYPositionValue, m_pnlEnvelope.MultiSelection.SelectedIndexList);
                }
                else if (m_pnlEnvelope.MultiSelection.Mode == EnvelopeUtils.MultiSelectionsMode.None)
                {
                    m_pnlEnvelope.ShiftUpNodes(m_pnlEnvelope.ShiftYPositionValue, new List<uint>() { m_pnlEnvelope.SelectedNodeIndex });
                }
            }
        }

        void m_utilityPanel_ButtonFlipXClick(GraphUtilityPanel sender)
        {
            // Flipping acts on the whole curve through the panel, with no check on selection or on
            // Enabled.
            m_pnlEnvelope.FlipX();
        }

        void m_utilityPanel_ButtonFlipYClick(GraphUtilityPanel sender)
        {
            m_pnlEnvelope.FlipY();
        }

        void m_utilityPanel_ButtonLoadClick(GraphUtilityPanel sender)
        {
            // Does the same as the context menu's Load item. Save, below, matches the menu's Save
            // item.
            m_pnlEnvelope.LoadFile();
        }
        void m_utilityPanel_ButtonSaveClick(GraphUtilityPanel sender)
        {
            m_pnlEnvelope.SaveFile();
        }


        #endregion GraphUtilityPanelEventHandling

        #endregion Methods

        #region Events

        /// <summary>
        /// Event for ImpactAmplitudeEnvelopeEditor.
        /// </summary>
        /// <param name="sender" type="ImpactAmplitudeEnvelopeEditor">sender</param>
        /// <param name="tag" type="String">tag</param>
        /// <param name="editorPanel" type="GraphUtilityPanel">event Control</param>
        public event EditorBase.EditorPlayButtonHelperEventHandler PlaybackFromButton;

        public delegate void ImpactAmplitudeEnvelopeEditorEventHandler(ImpactAmplitudeEnvelopeEditor sender);


        #endregion Events
    }
}
