/*
 * Provides a dialog for editing a VoiceFX envelope, stored as a list of PointF nodes under the
 * "Envelope" parameter, with X and Y normalized to 0–1. The mouse, arrow-key, context-menu and
 * utility-button handlers change that list in place, repaint the panel, and in most cases raise
 * UpdateEnvelope so listeners see each edit. GetCurveData maps the nodes into pixels inside
 * m_rectDrawArea, and GetNodeRectangles turns those pixels into the hit boxes used for painting,
 * hover, selection and removal. The selection is a list of node indices shared by dragging, key
 * nudges, deletion, banding and aligning. Only the three-argument constructor wires these handlers
 * and sets the curve colors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using GameSynth.Controls;
using GameSynth.Controls.Editor;
using GameSynth.Data.Patches;
using GameSynth.Data.Patches.VoiceFX;
using Math = System.Math;

namespace GameSynth {
	public partial class VoiceFXEnvelopeSettingsForm : GameSynthFormBase
	{
		public delegate void VoiceFXEnvelopeSettingsFormEventHandler(VoiceFXEnvelopeSettingsForm sender);

		/// <summary>
		/// Raised after the envelope list has been edited; the argument is this form, so a handler
		/// can read EnvelopeInstance from it.
		/// </summary>
		public event VoiceFXEnvelopeSettingsFormEventHandler UpdateEnvelope = null;

		/// <summary>
		/// Diameter in pixels of each node circle and of its square hit box. The draw area is inset
		/// by half of it so that nodes at 0 and 1 stay inside the panel.
		/// </summary>
		private const float NODE_CIRCLE_SIZE = 9.0f;

		/// <summary>
		/// Exposes the edited envelope. Assigning a new one does not reset the selection or
		/// repaint, so any held indices still refer to the old node list.
		/// </summary>
		public VoiceFXEnvelope EnvelopeInstance {
			get {
				return m_envelopeData;
			}
			set {
				m_envelopeData = value;
			}
		}

		private Color m_curveColor = Color.Transparent;
		private Color m_curveColorHot = Color.Transparent;
		private Color m_curveColorPressed = Color.Transparent;
		private VoiceFXEnvelope m_envelopeData = null;
		/// <summary>
		/// Pixel rectangle that the normalized 0–1 range maps onto. It is computed once from the
		/// panel size in SetupEnvelopePanel.
		/// </summary>
		private RectangleF m_rectDrawArea = RectangleF.Empty;
		/// <summary>
		/// Index of the node under a button-less mouse, or -1 for none. Each MouseMove resets it
		/// before hit-testing.
		/// </summary>
		private int m_idxHotNode = -1;
		/// <summary>
		/// Selected node indices into the envelope list. Dragging, arrow keys, Delete, Clear, Band
		/// and Align act on these entries.
		/// </summary>
		private List<int> m_listMoveTargetNodes = new List<int>();
		/// <summary>
		/// Anchor (Point1) and current corner (Point2) of the rubber-band selection rectangle, in
		/// panel pixels.
		/// </summary>
		private PointTuple m_multiSelectRectanglePoints;
		private bool m_bUpdateMultiSelect = false;
		/// <summary>
		/// Point1 holds the last mouse position seen while dragging, so each move applies only the
		/// delta since the previous event. MouseUp resets it.
		/// </summary>
		private PointTuple m_multiNodeMoveSource;
		private String m_envelopeName = string.Empty;

		public VoiceFXEnvelopeSettingsForm() {
			InitializeComponent();
		}

		/// <summary>
		/// Chains to the parameterless constructor first because the setup methods read the
		/// designer-created panel size and controls.
		/// </summary>
		public VoiceFXEnvelopeSettingsForm(string envelopeName, VoiceFXEnvelope envelopeData, Color curveColor)
			:this() {

			m_envelopeData = envelopeData;

			// Hooked here rather than in the designer. Forms built with the parameterless
			// constructor therefore have no OK handler and no panel editing.
			m_btnOk.Click += new EventHandler(m_btnOk_Click);

			SetupEnvelopePanel();
			SetupContextMenuStrip();
			SetupUtilityButtons();

			// Must be set before the two GetColor calls, because GetColor scales m_curveColor.
			m_curveColor = curveColor;
			m_curveColorHot = GetColor(0.75f);
			m_curveColorPressed = GetColor(0.5f);
			m_envelopeName = envelopeName;
		}

		/// <summary>
		/// Draws a 30-pixel title band over the form. It has a dark fill, a 6-pixel strip and a
		/// 14-pixel dot in the curve color, and then the envelope name.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);

			Rectangle rectTitlePanel = new Rectangle(
				2,
				1 + 0,
				Width - 4,
				30
				);

			using (SolidBrush br = new SolidBrush(Color.FromArgb(39, 47, 56))) {
				e.Graphics.FillRectangle(br, rectTitlePanel);

				rectTitlePanel.Width -= 6;

				br.Color = m_curveColor;
				e.Graphics.FillRectangle(br,
					rectTitlePanel.X,
					rectTitlePanel.Y,
					6,
					rectTitlePanel.Height
					);
				rectTitlePanel.X += 6;

				e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

				rectTitlePanel.X += 15;
				rectTitlePanel.Width -= 15;

				// Centers the 14-pixel dot vertically in the band: with Y = 1 and Height = 30,
				// circleTop = 1 + 15 − 7 = 9.
				int circleTop = rectTitlePanel.Y + rectTitlePanel.Height / 2 - 14 / 2;
				e.Graphics.FillEllipse(br,
					rectTitlePanel.X,
					circleTop,
					14, 14);
				using (Pen pen = new Pen(Color.FromArgb(23, 25, 31))) {
					e.Graphics.DrawEllipse(pen,
						rectTitlePanel.X,
						circleTop,
						14, 14);
				}
				rectTitlePanel.X += 16;
				rectTitlePanel.Width -= 16;

				using (Font font = new Font(Font.FontFamily, 12.0f)) {
					TextRenderer.DrawText(e.Graphics,
						m_envelopeName,
						font,
						rectTitlePanel,
						Color.White,
						TextFormatFlags.VerticalCenter
						);
				}
			}
		}

		/// <summary>
		/// Replaces all nodes with the ModulatedSine preset, clearing the selection and notifying
		/// listeners through ResetEnvelope.
		/// </summary>
		public void ResetParameters() {

			ResetEnvelope(EnvelopeUtils.Presets.ModulatedSine());
		}

		/// <summary>
		/// With the designer size of 403×187, the draw area starts at (4.5, 4.5) and is 403 − 9 − 3
		/// = 391 wide and 187 − 9 − 3 = 175 high.
		/// </summary>
		private void SetupEnvelopePanel() {
			m_rectDrawArea.X = NODE_CIRCLE_SIZE / 2.0f;
			m_rectDrawArea.Y = NODE_CIRCLE_SIZE / 2.0f;
			m_rectDrawArea.Width = m_pnlEnvelope.Width - NODE_CIRCLE_SIZE - 3;
			m_rectDrawArea.Height = m_pnlEnvelope.Height - NODE_CIRCLE_SIZE - 3;

			// -- panel
			m_pnlEnvelope.ChangeSelectableState(true);
			// The panel must be able to take focus, or arrow and Delete keys would never reach its
			// PreviewKeyDown handler.
			m_pnlEnvelope.TabStop = true;

			// Repaints on focus changes because the panel's Paint handler draws a dotted border
			// only while the panel is focused.
			m_pnlEnvelope.GotFocus += delegate {
				m_pnlEnvelope.Refresh();
			};
			m_pnlEnvelope.LostFocus += delegate {
				m_pnlEnvelope.Refresh();
			};
			m_pnlEnvelope.Paint += new PaintEventHandler(m_pnlEnvelope_Paint);
			m_pnlEnvelope.MouseMove += new MouseEventHandler(m_pnlEnvelope_MouseMove);
			m_pnlEnvelope.MouseDown += new MouseEventHandler(m_pnlEnvelope_MouseDown);
			m_pnlEnvelope.MouseUp += new MouseEventHandler(m_pnlEnvelope_MouseUp);
			m_pnlEnvelope.MouseDoubleClick += new MouseEventHandler(m_pnlEnvelope_MouseDoubleClick);
			m_pnlEnvelope.PreviewKeyDown += new PreviewKeyDownEventHandler(m_pnlEnvelope_PreviewKeyDown);
		}

		/// <summary>
		/// Builds the panel's right-click menu: one item per preset name, where clicking replaces
		/// the envelope with that preset, then a separator, then Load and Save.
		/// </summary>
		private void SetupContextMenuStrip() {
			NewGameSynthContextMenuStrip strip = new NewGameSynthContextMenuStrip();
			List<ToolStripMenuItem> items = new List<ToolStripMenuItem>();

			// アイテムを作成。
			foreach (String item in EnvelopePanel.CONTEXT_MENU_ITEMS) {
				NewGameSynthToolStripMenuItem menuItem = GUIUtils.GetContextMenuItem(item);
				menuItem.Click += new EventHandler(item_Click);
				items.Add(menuItem);
			}

			strip.Items.AddRange(items.ToArray());

			strip.Items.Add(new GameSynthToolStripSeparator());

			// -- アイテムLoad / Save
			{
				NewGameSynthToolStripMenuItem itemLoad = GUIUtils.GetContextMenuItem("Load envelope");
				strip.Items.Add(itemLoad);
				itemLoad.Click += new EventHandler(itemLoad_Click);

				NewGameSynthToolStripMenuItem itemSave = GUIUtils.GetContextMenuItem("Save envelope");
				strip.Items.Add(itemSave);
				itemSave.Click += new EventHandler(itemSave_Click);
			}
			GUIUtils.AdjustmentContextMenuStripSize(strip, true);
			m_pnlEnvelope.ContextMenuStrip = strip;
		}

		private void SetupUtilityButtons() {
			m_pnlUtiltyButtons.ButtonRandomClick += m_pnlUtiltyButtons_ButtonRandomClick;
			m_pnlUtiltyButtons.ButtonClearClick += m_pnlUtiltyButtons_ButtonClearClick;
			m_pnlUtiltyButtons.ButtonBandClick += m_pnlUtiltyButtons_ButtonBandClick;
			m_pnlUtiltyButtons.ButtonAlignClick += m_pnlUtiltyButtons_ButtonAlignClick;
			m_pnlUtiltyButtons.ButtonLeftClick += m_pnlUtiltyButtons_ButtonLeftClick;
			m_pnlUtiltyButtons.ButtonRightClick += m_pnlUtiltyButtons_ButtonRightClick;
			m_pnlUtiltyButtons.ButtonUpClick += m_pnlUtiltyButtons_ButtonUpClick;
			m_pnlUtiltyButtons.ButtonDownClick += m_pnlUtiltyButtons_ButtonDownClick;
			m_pnlUtiltyButtons.ButtonFlipXClick += m_pnlUtiltyButtons_ButtonFlipXClick;
			m_pnlUtiltyButtons.ButtonFlipYClick += m_pnlUtiltyButtons_ButtonFlipYClick;
			m_pnlUtiltyButtons.ButtonLoadClick += m_pnlUtiltyButtons_ButtonLoadClick;
			m_pnlUtiltyButtons.ButtonSaveClick += m_pnlUtiltyButtons_ButtonSaveClick;
		}

		/// <summary>
		/// Marks the first node whose hit box contains the mouse as hot. If none does, m_idxHotNode
		/// keeps the -1 set by the caller.
		/// </summary>
		private void CheckHotNode(Point mouseLocation, RectangleF[] nodeRectangles) {
			for (int i = 0; i < nodeRectangles.Length; ++i) {
				if (nodeRectangles[i].Contains(mouseLocation)) {
					m_idxHotNode = i;
					break;
				}
			}
		}

		/// <summary>
		/// On a click over a node, keeps an existing multi-selection if that node is already in it,
		/// so the drag moves the whole group; otherwise it selects only that node. Clicking empty
		/// space clears the selection. BeginMultiSelect then starts a rubber band.
		/// </summary>
		private void GetSingleMoveTargetNodeIndex(Point mouseLocation, RectangleF[] nodeRectangles) {
			bool bFound = false;
			for (int i = 0; i < nodeRectangles.Length; ++i) {
				if (nodeRectangles[i].Contains(mouseLocation)) {
					if (!m_listMoveTargetNodes.Contains(i)) {
						m_listMoveTargetNodes.Clear();
						m_listMoveTargetNodes.Add(i);
					}
					m_multiNodeMoveSource.Point1 = mouseLocation;
					m_multiNodeMoveSource.Point2 = mouseLocation;
					bFound = true;
					break;
				}
			}

			if (!bFound) {
				m_listMoveTargetNodes.Clear();
			}
		}

		/// <summary>
		/// Drags the single selected node to the mouse. The first and last nodes keep their X, and
		/// inner nodes are clamped between their neighbours' X so the list stays in ascending X
		/// order.
		/// </summary>
		private void MoveSingleNode(Point mouseLocation) {
			List<PointF> targetData = (List<PointF>)m_envelopeData.Parameters["Envelope"].Value;
			int idx = m_listMoveTargetNodes.First();
			PointF pt = targetData[idx];

			// X座標を設定。
			if (idx != 0 && idx != targetData.Count - 1) {
				float fromX = targetData[idx - 1].X;
				float toX = targetData[idx + 1].X;
				float value = (mouseLocation.X - m_rectDrawArea.Left) / m_rectDrawArea.Width;
				pt.X = Math.Max(fromX, Math.Min(toX, value));
			}

			// Y座標を設定。
			pt.Y = Math.Max(0.0f, Math.Min(1.0f, 1.0f - (mouseLocation.Y - m_rectDrawArea.Top) / (m_rectDrawArea.Height)));

			targetData[idx] = pt;
		}

		/// <summary>
		/// Shifts every selected node by the mouse delta in normalized units. Inner nodes are
		/// clamped between their current neighbours, Y is clamped to 0–1, and the first and last
		/// nodes move only vertically.
		/// </summary>
		private void MoveMultipleNodes(Point mouseLocation) {
			List<PointF> targetData = (List<PointF>)m_envelopeData.Parameters["Envelope"].Value;

			// Point1 holds the mouse position of the previous event, so the X delta is negated to
			// read as new minus old. Y needs no minus because screen Y is inverted against
			// envelope Y.
			float xOffset = -(m_multiNodeMoveSource.Point1.X - mouseLocation.X) / m_rectDrawArea.Width;

			// Example: the mouse moving from Y 100 to 65 over a height of 175 gives (100 − 65)/175
			// = +0.2, which raises the nodes.
			float yOffset = (m_multiNodeMoveSource.Point1.Y - mouseLocation.Y) / m_rectDrawArea.Height;

			foreach (int i in m_listMoveTargetNodes) {
				PointF pt = targetData[i];

				// X座標を設定。
				if (i != 0 && i != targetData.Count - 1) {
					float fromX = targetData[i - 1].X;
					float toX = targetData[i + 1].X;
					float value = pt.X + (xOffset);
					pt.X = Math.Max(fromX, Math.Min(toX, value));
				}

				// Y座標を設定。
				pt.Y = Math.Max(0.0f, Math.Min(1.0f, pt.Y + (yOffset)));

				targetData[i] = pt;
			}

			// Advances the reference point so that the next move uses only the new delta rather
			// than the distance since the mouse went down.
			m_multiNodeMoveSource.Point2 = m_multiNodeMoveSource.Point1;
			m_multiNodeMoveSource.Point1 = mouseLocation;
		}

		/// <summary>
		/// Starts a rubber band only when the mouse-down hit no node, since
		/// GetSingleMoveTargetNodeIndex clears the selection in that case.
		/// </summary>
		private void BeginMultiSelect(Point mouseLocation) {
			if (m_listMoveTargetNodes.Count == 0) {
				m_multiSelectRectanglePoints.Point1 = mouseLocation;
				m_multiSelectRectanglePoints.Point2 = mouseLocation;
				m_bUpdateMultiSelect = true;
			}
		}

		/// <summary>
		/// Rebuilds the selection on every move from scratch, as all nodes whose hit box intersects
		/// the current band. Nodes that leave the band are therefore dropped.
		/// </summary>
		private void UpdateMultiSelect(Point mouseLocation, RectangleF[] nodeRectangles) {
			if (m_bUpdateMultiSelect) {
				m_multiSelectRectanglePoints.Point2 = mouseLocation;
				m_listMoveTargetNodes.Clear();

				Rectangle rect = GetMultiSelectRectangle();
				RectangleF rectF = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);

				for (int i = 0; i < nodeRectangles.Length; ++i) {
					if (rectF.IntersectsWith(nodeRectangles[i])) {
						m_listMoveTargetNodes.Add(i);
					}
				}
			}
		}

		/// <summary>
		/// Drops the band rectangle but keeps the nodes it selected, so they can then be dragged,
		/// nudged or deleted.
		/// </summary>
		private void EndMultiSelect() {
			if (m_bUpdateMultiSelect) {
				m_multiSelectRectanglePoints = PointTuple.Empty;
				m_bUpdateMultiSelect = false;
			}
		}

		/// <summary>
		/// Converts the click to normalized coordinates clamped to 0–1. It inserts the new node
		/// after the first pair whose X range contains it, keeping the list sorted. Example: with
		/// nodes at X 0, 0.5 and 1, a click at X 0.3 inserts at index 1.
		/// </summary>
		private void AddNode(Point mouseLocation) {
			float x = Math.Max(0.0f, Math.Min(1.0f, (mouseLocation.X - m_rectDrawArea.Left) / (m_rectDrawArea.Width)));
			float y = Math.Max(0.0f, Math.Min(1.0f, 1.0f - (mouseLocation.Y - m_rectDrawArea.Top) / (m_rectDrawArea.Height)));

			List<PointF> envParam = (List<PointF>)m_envelopeData.Parameters["Envelope"].Value;

			for (int i = 0; i < envParam.Count - 1; ++i) {
				float left = envParam[i].X;
				float right = envParam[i + 1].X;
				
				if (x >= left && x <= right) {
					envParam.Insert(i + 1, new PointF(x, y));
					break;
				}
			}
		}

		/// <summary>
		/// Removes the inner node under the mouse. The loop starts at 1 and stops before the last
		/// index, so the start and end nodes cannot be deleted. The selection is cleared because
		/// the removal shifts later indices.
		/// </summary>
		private void RemoveNode(Point mouseLocation) {
			List<PointF> envParam = (List<PointF>)m_envelopeData.Parameters["Envelope"].Value;
			RectangleF[] nodeRectangles = GetNodeRectangles(GetCurveData());

			// -- 始点と終点は、いじっちゃダメだ。
			for (int i = 1; i < nodeRectangles.Length - 1; ++i) {
				RectangleF rect = nodeRectangles[i];

				if (rect.Contains(mouseLocation)) {
					m_listMoveTargetNodes.Clear();

					m_pnlEnvelope.Refresh();

					envParam.RemoveAt(i);

					break;
				}
			}
		}

		/// <summary>
		/// Nudges each selected inner node by 0.01 left (true) or right (false), clamped between
		/// its neighbours' X. The end nodes are skipped so their X stays fixed.
		/// </summary>
		private void MoveHorizontalFromKey(bool gotoWest) {
			List<PointF> envParam = (List<PointF>)m_envelopeData.Parameters["Envelope"].Value;

			foreach (int i in m_listMoveTargetNodes) {
				if (i != 0 && i != envParam.Count - 1) {
					PointF pt = envParam[i];

					float fromX = envParam[i - 1].X;
					float toX = envParam[i + 1].X;
					float value = pt.X + (gotoWest ? -0.01f : 0.01f);
					pt.X = Math.Max(fromX, Math.Min(toX, value));

					envParam[i] = pt;
				}
			}
			
			if (UpdateEnvelope != null) {
				UpdateEnvelope(this);
			}
		}

		/// <summary>
		/// Adds −0.01 to Y for true and +0.01 for false, clamped to 0–1. The end nodes are included
		/// here. The Up key and Up button pass false, which raises the node.
		/// </summary>
		private void MoveVerticalFromKey(bool gotoNorth) {
			List<PointF> envParam = (List<PointF>)m_envelopeData.Parameters["Envelope"].Value;

			foreach (int i in m_listMoveTargetNodes) {
				PointF pt = envParam[i];
				pt.Y = Math.Max(0, Math.Min(1.0f, pt.Y + (gotoNorth ? -0.01f : 0.01f)));
				envParam[i] = pt;
			}
			
			if (UpdateEnvelope != null) {
				UpdateEnvelope(this);
			}
		}

		/// <summary>
		/// Deletes the selected inner nodes. It collects their points first and then removes them
		/// by value, so earlier removals cannot shift indices that are still to be read.
		/// </summary>
		private void RemoveAllNodes() {
			List<PointF> envelopeData = (List<PointF>)m_envelopeData.Parameters["Envelope"].Value;
			List<PointF> targets = new List<PointF>();

			foreach (int i in m_listMoveTargetNodes) {
				if (i != 0 && i != envelopeData.Count - 1) {
					targets.Add(envelopeData[i]);
				}
			}

			m_listMoveTargetNodes.Clear();
			targets.ForEach(delegate(PointF p) {
				envelopeData.Remove(p);
			});

			m_pnlEnvelope.Refresh();

			if (UpdateEnvelope != null) {
				UpdateEnvelope(this);
			}
		}

		/// <summary>
		/// Draws nine evenly spaced lines each way at tenths of the full panel size, not of the
		/// inset draw area. The loop variable serves as the step count for both axes.
		/// </summary>
		private void DrawGrid(Graphics g) {
			float gridSizeX = m_pnlEnvelope.Width / 10.0f;
			float gridSizeY = m_pnlEnvelope.Height / 10.0f;
			using (Pen penGrid = new Pen(Color.FromArgb(128, SystemColors.ControlDarkDark), 1.0f)) {
				for (float y = 1; y < 10; ++y) {
					float x = gridSizeX * y;
					float yy = gridSizeY * y;
					g.DrawLine(penGrid, x, 0.0f, x, m_pnlEnvelope.Height);
					g.DrawLine(penGrid, 0.0f, yy, m_pnlEnvelope.Width, yy);
				}
			}
		}

		/// <summary>
		/// Fills the area under the curve at low alpha and then strokes the curve. The fill polygon
		/// runs from the bottom-left corner up to the first node's height, along the nodes, across
		/// to the right edge at the last node's height, and back down. This carries the fill past
		/// the inset to both panel edges.
		/// </summary>
		private void DrawCurve(Graphics g, PointF[] curveData) {

			// -- フィールで塗りつぶし。
			using (Brush br = new SolidBrush(Color.FromArgb(32, m_curveColor))) {
				List<PointF> pts = new List<PointF>();
				pts.Add(new PointF(0, m_pnlEnvelope.Height - 1));
				pts.Add(new PointF(0, curveData.First().Y));
				pts.AddRange(curveData);
				pts.Add(new PointF(m_pnlEnvelope.Width - 1, curveData.Last().Y));
				pts.Add(new PointF(m_pnlEnvelope.Width - 1, m_pnlEnvelope.Height - 1));

				g.FillPolygon(br, pts.ToArray());
			}

			// -- カーブを線で描く
			using (Pen pen = new Pen(m_curveColor, 1.0f)) {
				g.DrawLines(pen, curveData);
			}
		}

		/// <summary>
		/// Selected nodes take the pressed color, which wins over the hot color. Other nodes use
		/// the base curve color, and all nodes get a white outline.
		/// </summary>
		private void DrawNodes(Graphics g, PointF[] curveData) {
			using (SolidBrush br = new SolidBrush(m_curveColor)) {
				RectangleF[] rectNodes = GetNodeRectangles(curveData);

				for (int i = 0; i < rectNodes.Length; ++i) {
					RectangleF rect = rectNodes[i];

					br.Color = m_curveColor;

					if (m_listMoveTargetNodes.Contains(i)) {
						br.Color = m_curveColorPressed;
					}
					else if (i == m_idxHotNode) {
						br.Color = m_curveColorHot;
					}

					g.FillEllipse(br, rect);
					g.DrawEllipse(Pens.White, rect);
				}
			}
		}

		/// <summary>
		/// Turns antialiasing off so the dotted band draws on whole pixels, then restores
		/// HighQuality for any later drawing in the same paint.
		/// </summary>
		private void DrawMultiSelectRectangle(Graphics g) {
			if (m_bUpdateMultiSelect) {
				Rectangle rect = GetMultiSelectRectangle();
				g.SmoothingMode = SmoothingMode.Default;
				using (SolidBrush br = new SolidBrush(Color.FromArgb(64, m_curveColorPressed))) {
					g.FillRectangle(br, rect);
				}
				using (Pen pen = new Pen(Color.FromArgb(128, m_curveColorHot))) {
					pen.DashStyle = DashStyle.Dot;
					g.DrawRectangle(pen, rect);
				}
				g.SmoothingMode = SmoothingMode.HighQuality;
			}
		}

		/// <summary>
		/// Scales each RGB channel and returns an opaque color. Example: (200, 100, 40) at 0.75
		/// becomes (150, 75, 30).
		/// </summary>
		private Color GetColor(float magnitude) {
			int r = Math.Min(255, Math.Max(0, (int)(m_curveColor.R * magnitude)));
			int g = Math.Min(255, Math.Max(0, (int)(m_curveColor.G * magnitude)));
			int b = Math.Min(255, Math.Max(0, (int)(m_curveColor.B * magnitude)));
			return Color.FromArgb(r, g, b);
		}

		private PointF[] GetRawEnvelopeData() {
			return ((List<PointF>)m_envelopeData.Parameters["Envelope"].Value).ToArray();
		}

		/// <summary>
		/// Maps each normalized node into panel pixels, with Y flipped. Using the 391×175 area from
		/// (4.5, 4.5), the node (0.5, 1.0) lands at (200, 4.5).
		/// </summary>
		private PointF[] GetCurveData() {
			PointF[] s = GetRawEnvelopeData();
			List<PointF> curveData = new List<PointF>();

			foreach (PointF p in s) {
				PointF entryPoint;

				entryPoint = new PointF();
				entryPoint.X = m_rectDrawArea.Width * p.X + m_rectDrawArea.Left;
				entryPoint.Y = m_rectDrawArea.Height * (1.0f - p.Y) + m_rectDrawArea.Top;
				curveData.Add(entryPoint);

			}

			return curveData.ToArray();
		}

		/// <summary>
		/// Centers a NODE_CIRCLE_SIZE square on each pixel point. The result stays index-aligned
		/// with the envelope list, which is why hit indices can be used directly as node indices.
		/// </summary>
		private RectangleF[] GetNodeRectangles(PointF[] curveData) {
			RectangleF[] rectNodes = new RectangleF[curveData.Length];

			for (int i = 0; i < rectNodes.Length; ++i) {
				float x = curveData[i].X - (NODE_CIRCLE_SIZE / 2.0f);
				float y = curveData[i].Y - (NODE_CIRCLE_SIZE / 2.0f);
				rectNodes[i] = new RectangleF(x, y, NODE_CIRCLE_SIZE, NODE_CIRCLE_SIZE);
			}

			return rectNodes;
		}

		/// <summary>
		/// Normalizes the band corners so the rectangle is valid whatever direction the drag takes.
		/// Example: (50, 40) and (20, 80) give x 20, y 40, width 30, height 40.
		/// </summary>
		private Rectangle GetMultiSelectRectangle() {
			int x = Math.Min(m_multiSelectRectanglePoints.Point1.X, m_multiSelectRectanglePoints.Point2.X);
			int y = Math.Min(m_multiSelectRectanglePoints.Point1.Y, m_multiSelectRectanglePoints.Point2.Y);
			int w = Math.Max(m_multiSelectRectanglePoints.Point1.X, m_multiSelectRectanglePoints.Point2.X) - Math.Min(m_multiSelectRectanglePoints.Point1.X, m_multiSelectRectanglePoints.Point2.X);
			int h = Math.Max(m_multiSelectRectanglePoints.Point1.Y, m_multiSelectRectanglePoints.Point2.Y) - Math.Min(m_multiSelectRectanglePoints.Point1.Y, m_multiSelectRectanglePoints.Point2.Y);
			return new Rectangle(x, y, w, h);
		}

		/// <summary>
		/// Clears and refills the same list object rather than assigning a new one, so the
		/// envelope's parameter keeps its reference. The selection is cleared because old indices
		/// may not fit the new node count.
		/// </summary>
		private void ResetEnvelope(PointF[] data) {
			List<PointF> envelopeData = (List<PointF>)m_envelopeData.Parameters["Envelope"].Value;

			envelopeData.Clear();
			m_listMoveTargetNodes.Clear();
			envelopeData.AddRange(data);

			if (UpdateEnvelope != null) {
				UpdateEnvelope(this);
			}
			m_pnlEnvelope.Refresh();
		}

		/// <summary>
		/// Replaces the envelope only if the dialog returns OK and EnvelopePanel.LoadFile reports
		/// success. Otherwise the current nodes remain as they are.
		/// </summary>
		private void LoadEnvelope() {
			using (OpenFileDialog dlg = new OpenFileDialog()) {
				dlg.Title = "Load envelope";
				dlg.Filter = "GameSynth Envelope files (*.gsenv)|*.gsenv";
				dlg.FilterIndex = 0;
				dlg.Multiselect = false;
				dlg.InitialDirectory = EnvelopePanel.LastEnvelopeFileFolder;


				if (dlg.ShowDialog(this) == DialogResult.OK) {
					PointF[] env = null;

					if (EnvelopePanel.LoadFile(dlg.FileName, out env)) {
						ResetEnvelope(env);
					}
				}
			}
		}

		/// <summary>
		/// Writes a snapshot array of the current nodes to the chosen file. The envelope itself is
		/// not changed.
		/// </summary>
		private void SaveEnvelope() {
			using (SaveFileDialog dlg = new SaveFileDialog()) {
				dlg.Title = "Save envelope";
				dlg.Filter = "GameSynth Envelope files (*.gsenv)|*.gsenv";
				dlg.FilterIndex = 0;
				dlg.InitialDirectory = EnvelopePanel.LastEnvelopeFileFolder;


				if (dlg.ShowDialog(this) == DialogResult.OK) {
					List<PointF> env = (List<PointF>)m_envelopeData.Parameters["Envelope"].Value;

					EnvelopePanel.SaveFile(dlg.FileName, env.ToArray());
				}
			}
		}

		/// <summary>
		/// Hides the form rather than closing it. The designer also makes this button both the
		/// Accept and the Cancel button, so Enter and Escape lead here too.
		/// </summary>
		private void m_btnOk_Click(object sender, EventArgs e) {
			Visible = false;
		}
		#region event handling

		/// <summary>
		/// Paint order matters: grid, then fill and curve, then nodes on top, then the selection
		/// band. The focus border is drawn last, without antialiasing.
		/// </summary>
		private void m_pnlEnvelope_Paint(object sender, PaintEventArgs e) {
			DrawGrid(e.Graphics);

			PointF[] envelopeCurveData = GetCurveData();

			e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

			DrawCurve(e.Graphics, envelopeCurveData);

			DrawNodes(e.Graphics, envelopeCurveData);

			DrawMultiSelectRectangle(e.Graphics);

			if (m_pnlEnvelope.Focused) {
				e.Graphics.SmoothingMode = SmoothingMode.Default;
				using (Pen pen = new Pen(Color.White, 1.0f)) {
					pen.DashStyle = DashStyle.Dot;
					e.Graphics.DrawRectangle(pen, 0, 0, m_pnlEnvelope.Width - 1, m_pnlEnvelope.Height - 1);
				}
			}
		}

		/// <summary>
		/// With the left button held, this either extends the rubber band or drags the selection,
		/// and raises UpdateEnvelope on each move. Without it, the handler only updates the hover
		/// highlight.
		/// </summary>
		private void m_pnlEnvelope_MouseMove(object sender, MouseEventArgs e) {
			m_idxHotNode = -1;

			RectangleF[] nodeRectangles = GetNodeRectangles(GetCurveData());

			if (e.Button == MouseButtons.Left) {
				if (m_bUpdateMultiSelect) {
					UpdateMultiSelect(e.Location, nodeRectangles);
				}
				else {
					// A single selected node follows the mouse directly, while a group moves by
					// deltas. This keeps a lone node under the cursor even after it has been
					// clamped.
					if (m_listMoveTargetNodes.Count == 1) {
						MoveSingleNode(e.Location);
					}
					else {
						MoveMultipleNodes(e.Location);
					}


					// カーソル形状を決める。
					if (m_listMoveTargetNodes.Count != 0) {
						// A lone start or end node can only move vertically, so the cursor shows a
						// vertical resize shape for it.
						if (m_listMoveTargetNodes.Count == 1 && (m_listMoveTargetNodes.First() == 0 || m_listMoveTargetNodes.First() == nodeRectangles.Length - 1)) {
							m_pnlEnvelope.Cursor = Cursors.SizeNS;
						}
                        else {
							m_pnlEnvelope.Cursor = Cursors.SizeAll;
						}
					}

					if (UpdateEnvelope != null) {
						UpdateEnvelope(this);
					}
				}
			}
			else {
				CheckHotNode(e.Location, nodeRectangles);
			}

			m_pnlEnvelope.Refresh();
		}

		/// <summary>
		/// Order matters: hit-testing first decides whether a node was grabbed, and only then can
		/// BeginMultiSelect see an empty selection and start a band. Focusing the panel lets the
		/// arrow keys and Delete work next.
		/// </summary>
		private void m_pnlEnvelope_MouseDown(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Left) {
				RectangleF[] nodeRectangles = GetNodeRectangles(GetCurveData());
				GetSingleMoveTargetNodeIndex(e.Location, nodeRectangles);

				BeginMultiSelect(e.Location);
			}

			m_pnlEnvelope.Focus();

			m_pnlEnvelope.Refresh();
		}

		/// <summary>
		/// Ends the band and clears the drag reference, but keeps the selection for later key or
		/// button actions.
		/// </summary>
		private void m_pnlEnvelope_MouseUp(object sender, MouseEventArgs e) {
			EndMultiSelect();

			m_multiNodeMoveSource = PointTuple.Empty;
			m_pnlEnvelope.Cursor = Cursors.Default;

			m_pnlEnvelope.Refresh();
		}

		/// <summary>
		/// The first click of a double-click already ran MouseDown. Double-clicking a node selects
		/// and then removes it, while double-clicking empty space clears the selection and then
		/// adds a node there.
		/// </summary>
		private void m_pnlEnvelope_MouseDoubleClick(object sender, MouseEventArgs e) {

			if (e.Button == MouseButtons.Left) {

				if (m_listMoveTargetNodes.Count == 0) {
					AddNode(e.Location);
				}
				else {
					RemoveNode(e.Location);
				}

				if (UpdateEnvelope != null) {
					UpdateEnvelope(this);
				}

				m_pnlEnvelope.Refresh();
			}
		}

		/// <summary>
		/// Arrow keys and Delete are marked as input keys so the form's dialog navigation does not
		/// consume them. Any other key is handed back to normal processing.
		/// </summary>
		private void m_pnlEnvelope_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
			e.IsInputKey = true;
			switch (e.KeyCode) {
				case Keys.Left:
					MoveHorizontalFromKey(true);
					break;
				case Keys.Right:
					MoveHorizontalFromKey(false);
					break;
				case Keys.Up:
					MoveVerticalFromKey(false);
					break;
				case Keys.Down:
					MoveVerticalFromKey(true);
					break;

				case Keys.Delete:
					RemoveAllNodes();
					break;

				default:
					e.IsInputKey = false;
					break;
			}
			Refresh();
		}

		/// <summary>
		/// Pair of panel points used for both the band corners and the drag reference. Empty
		/// returns both points at (0, 0).
		/// </summary>
		private struct PointTuple {
			public Point Point1;
			public Point Point2;

			public static PointTuple Empty {
				get {
					return new PointTuple();
				}
			}
		}

		/// <summary>
		/// The menu item's text is the preset name passed to EnvelopeUtils.Presets.GetCurve.
		/// </summary>
		private void item_Click(object sender, EventArgs e) {
			ToolStripMenuItem item = sender as ToolStripMenuItem;

			if (item != null) {
				ResetEnvelope(EnvelopeUtils.Presets.GetCurve(item.Text));
			}
		}

		private void itemLoad_Click(object sender, EventArgs e) {
			LoadEnvelope();
		}
		private void itemSave_Click(object sender, EventArgs e) {
			SaveEnvelope();
		}

		#endregion

		#region Utility Buttons

		private void m_pnlUtiltyButtons_ButtonRandomClick(GraphUtilityPanel sender) {
			// -- ランダムにセットする。
			ResetEnvelope(EnvelopeUtils.GenerateRandomEnvelope(ref Globals.Random).ToArray());
		}

		/// <summary>
		/// With no selection, Clear asks for confirmation and then resets to the FadeOut preset.
		/// With a selection, it deletes only the selected inner nodes without asking.
		/// </summary>
		private void m_pnlUtiltyButtons_ButtonClearClick(GraphUtilityPanel sender) {
			// -- 選択されているノードが無い場合はすべてのノードを削除、
			// -- 選択されている場合は選択されているノードを削除。
			if (m_listMoveTargetNodes.Count == 0) {
				if (GameSynthMessageBox.Show(this,
					"Do you want you really remove all nodes?",
					"Confirm",
					GameSynthMessageBox.Buttons.YesNo,
					GameSynthMessageBox.Types.Question
					) == DialogResult.Yes) {
						ResetEnvelope(EnvelopeUtils.Presets.FadeOut());
					}
			}
			else {
				RemoveAllNodes();
			}
		}

		/// <summary>
		/// Spaces nodes evenly in X. With two or more selected, every node whose X lies in the
		/// selected span is respaced; otherwise all nodes are. Example: span 0.2–0.6 holding three
		/// nodes gives a step of 0.2, so X becomes 0.2, 0.4 and 0.6. The first and last nodes are
		/// then pinned to X 0 and 1.
		/// </summary>
		private void m_pnlUtiltyButtons_ButtonBandClick(GraphUtilityPanel sender) {
			List<PointF> envelopeData = (List<PointF>)m_envelopeData.Parameters["Envelope"].Value;

			List<int> targetIndexes = new List<int>();

			float minX = float.MaxValue;
			float maxX = float.MinValue;

			// -- 選択されているノードがあれば、それを対象に調整する。
			if (m_listMoveTargetNodes.Count > 1) {
				// -- 選択されている範囲を求める。
				foreach (int t in m_listMoveTargetNodes) {
					minX = Math.Min(envelopeData[t].X, minX);
					maxX = Math.Max(envelopeData[t].X, maxX);
				}

				// -- ターゲットを選択する。
				for (int i = 0; i < envelopeData.Count; ++i) {
					if (envelopeData[i].X >= minX) {
						if (envelopeData[i].X <= maxX) {
							targetIndexes.Add(i);
						}
					}
				}
			}
			else {
				// 全てが対象。
				for (int i = 0; i < envelopeData.Count; ++i) {
					minX = Math.Min(envelopeData[i].X, minX);
					maxX = Math.Max(envelopeData[i].X, maxX);
					targetIndexes.Add(i);
				}
			}

			float offsetX = (maxX - minX) / (targetIndexes.Count - 1);

			for (int i = 0; i < targetIndexes.Count; ++i) {
				envelopeData[targetIndexes[i]] = new PointF(minX + offsetX * i, envelopeData[targetIndexes[i]].Y);
			}
			// -- 最初と最後
			if (envelopeData.Count > 0) {
				envelopeData[0] = new PointF(0, envelopeData[0].Y);
				envelopeData[envelopeData.Count - 1] = new PointF(1, envelopeData[envelopeData.Count - 1].Y);
			}

			m_pnlEnvelope.Refresh();

			if (UpdateEnvelope != null) {
				UpdateEnvelope(this);
			}
		}

		/// <summary>
		/// Sets every selected node's Y to the mean of their Y values. X is left unchanged.
		/// </summary>
		private void m_pnlUtiltyButtons_ButtonAlignClick(GraphUtilityPanel sender) {
			List<PointF> envelopeData = (List<PointF>)m_envelopeData.Parameters["Envelope"].Value;

			// -- 選択されているノードを対象にする。
			float avr = 0;

			foreach (int i in m_listMoveTargetNodes) {
				avr += envelopeData[i].Y;
			}
			avr = avr / m_listMoveTargetNodes.Count;

			foreach (int i in m_listMoveTargetNodes) {
				PointF pt = envelopeData[i];
				pt.Y = avr;
				envelopeData[i] = pt;
			}

			m_pnlEnvelope.Refresh();

			if (UpdateEnvelope != null) {
				UpdateEnvelope(this);
			}
		}

		/// <summary>
		/// The utility arrows reuse the keyboard nudges, so they also move the selection by 0.01
		/// and raise UpdateEnvelope.
		/// </summary>
		private void m_pnlUtiltyButtons_ButtonLeftClick(GraphUtilityPanel sender) {
			MoveHorizontalFromKey(true);

			m_pnlEnvelope.Refresh();
		}

		private void m_pnlUtiltyButtons_ButtonRightClick(GraphUtilityPanel sender) {
			MoveHorizontalFromKey(false);

			m_pnlEnvelope.Refresh();
		}

		private void m_pnlUtiltyButtons_ButtonUpClick(GraphUtilityPanel sender) {
			MoveVerticalFromKey(false);

			m_pnlEnvelope.Refresh();
		}

		private void m_pnlUtiltyButtons_ButtonDownClick(GraphUtilityPanel sender) {
			MoveVerticalFromKey(true);

			m_pnlEnvelope.Refresh();
		}

		/// <summary>
		/// Mirrors the envelope in time. It reverses the order and maps X to 1 − X so the list
		/// stays ascending; a temporary array avoids overwriting points still to be read. Example:
		/// X 0, 0.2 and 1 become 0, 0.8 and 1.
		/// </summary>
		private void m_pnlUtiltyButtons_ButtonFlipXClick(GraphUtilityPanel sender) {
			List<PointF> envelopeData = (List<PointF>)m_envelopeData.Parameters["Envelope"].Value;

			PointF[] pts = new PointF[envelopeData.Count];

			for (int i = 0; i < envelopeData.Count; ++i) {
				pts[i].X = 1.0f - envelopeData[envelopeData.Count - (1 + i)].X;
				pts[i].Y = envelopeData[envelopeData.Count - (1 + i)].Y;
			}

			for (int i = 0; i < envelopeData.Count; ++i) {
				envelopeData[i] = pts[i];
			}

			m_pnlEnvelope.Refresh();

			if (UpdateEnvelope != null) {
				UpdateEnvelope(this);
			}
		}

		/// <summary>
		/// Mirrors each Y value about 0.5 (Y becomes 1 − Y). Node order and X are unchanged.
		/// </summary>
		private void m_pnlUtiltyButtons_ButtonFlipYClick(GraphUtilityPanel sender) {
			List<PointF> envelopeData = (List<PointF>)m_envelopeData.Parameters["Envelope"].Value;

			for (int i = 0; i < envelopeData.Count; ++i) {
				envelopeData[i] = new PointF(envelopeData[i].X, 1.0f - envelopeData[i].Y);
			}

			m_pnlEnvelope.Refresh();

			if (UpdateEnvelope != null) {
				UpdateEnvelope(this);
			}
		}

		private void m_pnlUtiltyButtons_ButtonLoadClick(GraphUtilityPanel sender) {
			LoadEnvelope();
		}

		private void m_pnlUtiltyButtons_ButtonSaveClick(GraphUtilityPanel sender) {
			SaveEnvelope();
		}

		#endregion
	}
}
