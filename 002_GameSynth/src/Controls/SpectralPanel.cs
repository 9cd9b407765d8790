/*
 * Edits and draws a set of peaks, each a point in a normalized 0..1 square (Y up) plus a width
 * fraction that maps linearly onto an angle between the minimum and maximum degree settings and is
 * drawn as a filled triangle hanging from the peak. Mouse and keyboard handlers move peaks through
 * two paths: a single selection held in m_selectedPeakIndex, and a MultiSelectionData state
 * machine (None, Rectangle/AddRectangle, Selected, Move, ChangeWidth). Every change ends in
 * Refresh and usually raises an event that carries the whole PeakData array. Peaks beyond
 * MaximumPeakCount are tracked on an exclusion stack and drawn grey or hidden. Colors come from a
 * hue palette that shrinks as peaks are added and grows back when they are removed. OnLoad must
 * run before mouse, key or paint handling, because it creates m_multiSelection and the palette.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GameSynth.Controls
{
	public class SpectralPanel : UserControl
	{
		#region NoiseBandGeneratorsExtension
		/// <summary>
		/// item_Click matches on these exact strings, so renaming an entry here also needs the
		/// matching case label changed.
		/// </summary>
		public static readonly string[] CONTEXT_MENU_ITEMS = { "Flexible", "Thin", "Strong", "Stronger", "Powerful", "Invincible" };

		/// <summary>
		/// Builds a new strip on every call, with every item wired to item_Click; the caller owns
		/// the returned strip.
		/// </summary>
		public NewGameSynthContextMenuStrip GetContextMenuStrip()
		{
			NewGameSynthContextMenuStrip contextMenuStrip = new NewGameSynthContextMenuStrip();
			foreach (var item in CONTEXT_MENU_ITEMS) {
				NewGameSynthToolStripMenuItem menuItem = GUIUtils.GetContextMenuItem(item);
				menuItem.Click += item_Click;
				contextMenuStrip.Items.Add(menuItem);
			}
			GUIUtils.AdjustmentContextMenuStripSize(contextMenuStrip, false);
			return contextMenuStrip;
		}

		private void item_Click(object sender, EventArgs e)
		{
			// Clicks from anything other than a menu item are ignored, and text that matches no
			// case falls through to default and does nothing.
			var ctrlItem = sender as NewGameSynthToolStripMenuItem;
			if (ctrlItem == null)
				return;

			var itemText = ctrlItem.Text;
			switch (itemText) {
				case "Flexible": {
						this.SetFlexiblePeaks();
						break;
					}
				case "Thin": {
						this.SetThinPeaks();
						break;
					}
				case "Strong": {
						this.SetStrongPeaks();
						break;
					}
				case "Stronger": {
						this.SetStrongerPeaks();
						break;
					}
				case "Powerful": {
						this.SetPowerfulPeaks();
						break;
					}
				case "Invincible": {
						this.SetInvinciblePeaks();
						break;
					}
				default:
					break;
			}
		}

		public void SetFlexiblePeaks()
		{
			// Each Set*Peaks replaces the whole peak set through the Peaks setter, so SetPeaks
			// clears the selection and exclusions, rebuilds the palette and raises PeakAdded.
			Peaks = NoiseBandGenerator.GetPeakDataList(NoiseBandGenerator.Flexible()).ToArray();
		}

		public void SetThinPeaks()
		{
			Peaks = NoiseBandGenerator.GetPeakDataList(NoiseBandGenerator.Thin()).ToArray();
		}

		public void SetStrongPeaks()
		{
			Peaks = NoiseBandGenerator.GetPeakDataList(NoiseBandGenerator.Strong()).ToArray();
		}

		public void SetStrongerPeaks()
		{
			Peaks = NoiseBandGenerator.GetPeakDataList(NoiseBandGenerator.Stronger()).ToArray();
		}

		public void SetPowerfulPeaks()
		{
			Peaks = NoiseBandGenerator.GetPeakDataList(NoiseBandGenerator.Powerful()).ToArray();
		}

		public void SetInvinciblePeaks()
		{
			Peaks = NoiseBandGenerator.GetPeakDataList(NoiseBandGenerator.Invincible()).ToArray();
		}
		#endregion



		#region Inner Classes
		/// <summary>
		/// Index is a stable id taken from the panel's counter, not the position in the peak list.
		/// Position is normalized with Y measured upward. Angle is a 0..1 fraction of the panel's
		/// degree range.
		/// </summary>
		public class Peak
		{
			uint m_index = NOT_PEAK_INDEX;
			PointF m_position = PointF.Empty;
			float m_width;
			float m_angle;
			Color m_color = Color.Empty;

			public uint Index { get => m_index; }

			/// <summary>
			/// The getter returns a clamped copy, but the setter stores the raw value. Setting
			/// (1.5, -0.2) reads back as (1, 0), while PeakData still carries the stored point.
			/// </summary>
			public PointF Position
			{
				get {
					PointF pos = new PointF(m_position.X, m_position.Y);

					if (pos.X < 0)
						pos.X = 0;
					else if (pos.X > 1)
						pos.X = 1;

					if (pos.Y < 0)
						pos.Y = 0;
					else if (pos.Y > 1)
						pos.Y = 1;

					return pos;
				}
				set => m_position = value;
			}

			public float Width { get => m_width; }

			/// <summary>
			/// Clamped on every write, so a set of 1.3 stores 1. ExpendPeakWidth and the multi-peak
			/// width drag rely on this to stay in range.
			/// </summary>
			public float Angle
			{
				get => m_angle;
				set {
					m_angle = value;
					if (m_angle < 0) {
						m_angle = 0;
					} else if (m_angle > 1) {
						m_angle = 1;
					}
				}
			}

			public Color Color { get => m_color; set => m_color = value; }

			/// <summary>
			/// 从对等节点转换为数据交换结构
			/// </summary>
			public PeakData PeakData => new PeakData { Position = m_position, Width = m_angle };

			/// <summary>
			/// Position goes through the unclamped setter, but Angle goes through the clamping
			/// setter using the static degree settings that every panel shares.
			/// </summary>
			public Peak(uint index, PointF position, Color color)
			{
				m_index = index;
				Position = position;//控制碰撞边界
				Angle = GetInitialAngle();//控制碰撞边界
				m_color = color;
			}

			/// <summary>
			/// Clamps before writing, so a value from an unclamped mouse conversion such as -0.1
			/// stores 0.
			/// </summary>
			public void SetPositionY(float y)
			{
				if (y < 0)
					y = 0;
				else if (y > 1)
					y = 1;

				m_position.Y = y;
			}

			public void SetPositionX(float x)
			{
				if (x < 0)
					x = 0;
				else if (x > 1)
					x = 1;

				m_position.X = x;
			}

			/// <summary>
			/// Adds and then clamps, e.g. Y 0.998 shifted by 0.005 ends at 1, so peaks at an edge
			/// stop while others keep moving.
			/// </summary>
			public void ShiftPositionY(float shiftValue)
			{
				m_position.Y += shiftValue;

				if (m_position.Y < 0)
					m_position.Y = 0;
				else if (m_position.Y > 1)
					m_position.Y = 1;
			}

			public void ShiftPositionX(float shiftValue)
			{
				m_position.X += shiftValue;

				if (m_position.X < 0)
					m_position.X = 0;
				else if (m_position.X > 1)
					m_position.X = 1;
			}

			/// <summary>
			/// Maps the initial degree angle onto the 0..1 range: (initial - min) / (max - min).
			/// With min 0, max 120 and initial 60 this gives 0.5, and with the defaults it gives 0.
			/// Only the lower side is clamped here; the Angle setter clamps the result above 1.
			/// </summary>
			float GetInitialAngle()
			{
				float angleInterval = m_s_maximumDegreeAngle - m_s_minimumDegreeAngle;
				float initialDegreeAngle = m_s_initialDegreeAngle - m_s_minimumDegreeAngle;

				if (initialDegreeAngle < 0) {
					initialDegreeAngle = 0;
				}

				return initialDegreeAngle / angleInterval;
			}
		}

		/// <summary>
		/// Pixel corners of one peak's triangle, as produced by GetCurveData.
		/// </summary>
		public struct CurveData
		{
			public PointF Top { get; set; }

			public PointF LeftBottom { get; set; }

			public PointF RightBottom { get; set; }
		}

		/// <summary>
		/// LastOne excludes peaks taken from the end of the peak list; LowestOne excludes the peaks
		/// with the smallest Y first.
		/// </summary>
		public enum MaximumPeakExclusionMode : int
		{
			LastOne, LowestOne,
		}

		/// <summary>
		/// Invisible skips excluded peaks when drawing; Gray draws them silver.
		/// </summary>
		public enum MaximumPeakExclusionDrawMode : int
		{
			Invisible, Gray,
		}

		/// <summary>
		/// Radius sets both the drawn handle and the square hit area in FindUnderCursorPeak. Radius
		/// and EdgeWidth also inset the drawing area.
		/// </summary>
		public class PeakVisualSettings
		{
			float m_radius = 1f;

			float m_edgeWidth = 1f;

			Color m_edgeNormalColor = Color.Black;

			Color m_edgeHotColor = Color.Gray;

			Color m_edgeSelectedColor = Color.White;

			public float Radius { get => m_radius; set => m_radius = value; }

			public float EdgeWidth { get => m_edgeWidth; set => m_edgeWidth = value; }

			public Color NormalEdgeColor { get => m_edgeNormalColor; set => m_edgeNormalColor = value; }

			public Color HotEdgeColor { get => m_edgeHotColor; set => m_edgeHotColor = value; }

			public Color SelectedEdgeColor { get => m_edgeSelectedColor; set => m_edgeSelectedColor = value; }
		}

		/// <summary>
		/// Transitions: None goes to Rectangle or AddRectangle when a drag starts on empty space;
		/// mouse-up moves to Selected, or back to None if nothing was caught. Pressing on a peak
		/// while Selected enters Move or ChangeWidth, and mouse-up returns to Selected.
		/// </summary>
		public enum MultiSelectionMode : int
		{
			None, Rectangle, AddRectangle, Selected, Move, ChangeWidth,
		}

		public class MultiSelectionData
		{
			MultiSelectionMode m_mode;

			RectangleF m_rectangle = RectangleF.Empty;

			PointF m_rectStartLocation = PointF.Empty;

			PointF m_rectEndLocation = PointF.Empty;

			/// <summary>
			/// Committed multi-selection. Peaks removed through RemovePeak are not taken out of
			/// this list; leaving to None clears it.
			/// </summary>
			List<uint> m_selectedIndexList;

			/// <summary>
			/// Peaks inside an AddRectangle drag. They are shown as selected, but OnMouseUp merges
			/// them into SelectedIndexList only when the button is released.
			/// </summary>
			List<uint> m_tempSelectedIndexList;

			/// <summary>
			/// Base peak for a Move or ChangeWidth drag, plus its angle when the drag began. The
			/// other selected peaks follow the base peak's change.
			/// </summary>
			uint m_multiSelectedMoveBasePeakIndex = NOT_PEAK_INDEX;

			float m_multiSelectedMoveBasePeakBeforeChangingAngle = float.MinValue;

			/// <summary>
			/// Assigning a mode has side effects. Leaving Move for Selected resets the drag base.
			/// Any mode except Rectangle wipes the rectangle and its corners, including a
			/// reassignment of the same mode. None empties the committed selection, but not
			/// TempSelectedIndexList.
			/// </summary>
			public MultiSelectionMode Mode
			{
				get { return m_mode; }
				set {
					if (m_mode == MultiSelectionMode.Move && value == MultiSelectionMode.Selected) {
						m_multiSelectedMoveBasePeakIndex = NOT_PEAK_INDEX;
						m_multiSelectedMoveBasePeakBeforeChangingAngle = float.MinValue;
					}

					m_mode = value;
					if (m_mode != MultiSelectionMode.Rectangle) {
						m_rectangle = RectangleF.Empty;
						m_rectStartLocation = PointF.Empty;
						m_rectEndLocation = PointF.Empty;
					}
					if (m_mode == MultiSelectionMode.None) {
						m_selectedIndexList.Clear();
					}
				}
			}

			public RectangleF Rectangle { get => m_rectangle; }

			public List<uint> SelectedIndexList { get => m_selectedIndexList; set => m_selectedIndexList = value; }

			public List<uint> TempSelectedIndexList { get => m_tempSelectedIndexList; set => m_tempSelectedIndexList = value; }

			public uint MultiSelectedMoveBasePeakIndex { get => m_multiSelectedMoveBasePeakIndex; set => m_multiSelectedMoveBasePeakIndex = value; }

			public float MultiSelectedMoveBasePeakBeforeChangingAngle { get => m_multiSelectedMoveBasePeakBeforeChangingAngle; set => m_multiSelectedMoveBasePeakBeforeChangingAngle = value; }

			public MultiSelectionData()
			{
				m_mode = MultiSelectionMode.None;
				m_selectedIndexList = new List<uint>();
				m_tempSelectedIndexList = new List<uint>();
			}

			public void SetRectangleLocation(PointF mouseLocation)
			{
				m_rectStartLocation = mouseLocation;
			}


			/// <summary>
			/// Normalizes the drag so the rectangle always has a positive size. For a start of
			/// (50,40) and an end of (20,70) it gives X 20, Y 40, Width 30, Height 30.
			/// </summary>
			public void SetRectangleSize(PointF mouseLocation)
			{
				m_rectEndLocation = mouseLocation;

				m_rectangle.X = (m_rectStartLocation.X <= m_rectEndLocation.X) ? m_rectStartLocation.X : m_rectEndLocation.X;
				m_rectangle.Y = (m_rectStartLocation.Y <= m_rectEndLocation.Y) ? m_rectStartLocation.Y : m_rectEndLocation.Y;
				m_rectangle.Width = Math.Abs(m_rectEndLocation.X - m_rectStartLocation.X);// 负数时取绝对值
				m_rectangle.Height = Math.Abs(m_rectEndLocation.Y - m_rectStartLocation.Y);// 负数时取绝对值
			}
		}

		/// <summary>
		/// Appearance of the rubber-band rectangle drawn by DrawMultiSelectionRectangle.
		/// </summary>
		public class MultiSelectionRectangleVisualSettings
		{
			Color m_edgeColor = Color.Black;

			float m_edgeWidth = 1f;

			DashStyle m_edgeDashStyle = DashStyle.Dot;

			Color m_fillColor = Color.White;

			int m_fillAlpha = 128;

			public Color EdgeColor { get => m_edgeColor; set => m_edgeColor = value; }

			public float EdgeWidth { get => m_edgeWidth; set => m_edgeWidth = value; }

			public DashStyle EdgeDashStyle { get => m_edgeDashStyle; set => m_edgeDashStyle = value; }

			public Color FillColor { get => m_fillColor; set => m_fillColor = value; }

			/// <summary>
			/// Clamped to 0..255 because Color.FromArgb rejects alpha values outside that range.
			/// </summary>
			public int FillAlpha
			{
				get => m_fillAlpha;
				set {
					m_fillAlpha = value;
					if (m_fillAlpha < 0) {
						m_fillAlpha = 0;
					} else if (m_fillAlpha > 255) {
						m_fillAlpha = 255;
					}
				}
			}
		}
		#endregion

		#region Svent and Delegate Defines
		/// <summary>
		/// DrawCurve, GetPeakColor and DrawBackground replace the built-in drawing or palette when
		/// a handler is attached. The Peak* events pass the full current PeakData array rather than
		/// the single changed peak.
		/// </summary>
		public event SpectralPanelDrawingCurveEventHandler DrawCurve;

		public event SpectralPanelEventHandler PeakAdded;

		public event SpectralPanelEventHandler PeakRemoved;

		public event SpectralPanelEventHandler PeakPositionMoved;

		public event SpectralPanelEventHandler PeakAngleChanged;

		public event SpectralPanelGetPeackColorEventHandler GetPeakColor;

		public event SpectralPanelDrawingEventHandler DrawBackground;
		#endregion



		#region Properties
		/// <summary>
		/// Sentinel for "no peak". Because peak indices come from an increasing counter starting at
		/// 0, real peaks never reach it in practice.
		/// </summary>
		public const uint NOT_PEAK_INDEX = uint.MaxValue;

		/// <summary>
		/// List order is draw order, so later peaks paint over earlier ones. FindUnderCursorPeak
		/// returns the first hit in this order.
		/// </summary>
		List<Peak> m_peakList;

		/// <summary>
		/// Next index to hand out. It only goes back to 0 in SetPeaks, so indices are not reused
		/// after RemovePeak.
		/// </summary>
		uint m_peakCount;

		/// <summary>
		/// Updated from every key event and cleared on focus loss. The mouse handlers read it
		/// instead of ModifierKeys.
		/// </summary>
		bool m_bPressedCtrl;

		Cursor m_curDefault;

		Cursor m_curChangeAngle;

		System.ComponentModel.IContainer components;

		/// <summary>
		/// 获取或确定是否添加默认峰值。
		/// </summary>
		public bool AddDefaultPeaks
		{
			get => m_bAddDefaultPeaks;
			set => m_bAddDefaultPeaks = value;
		}

		/// <summary>
		/// Snapshots the selected peak's angle for Ctrl-drag width changes, clears the hover
		/// highlight and moves the peak to the end of the list so it draws on top. Single throws if
		/// the index is not in the list. The Refresh here only runs when a real peak is selected.
		/// </summary>
		public uint SelectedPeakIndex
		{
			get => m_selectedPeakIndex;

			set {
				m_selectedPeakIndex = value;
				m_beforeChangingPeakAngle = float.MinValue;

				UnderCursorPeakIndex = NOT_PEAK_INDEX;

				if (m_selectedPeakIndex != NOT_PEAK_INDEX) {
					m_beforeChangingPeakAngle = m_peakList.Single(peak => peak.Index == m_selectedPeakIndex).Angle;
					SelectedPeakToFront();
					Refresh();
				}
			}
		}

		/// <summary>
		/// Write-only, and it repaints only when the value changes, so ordinary mouse moves over
		/// the same spot do not redraw.
		/// </summary>
		uint UnderCursorPeakIndex
		{
			set {
				uint beforeIndex = m_underCursorPeakIndex;
				m_underCursorPeakIndex = value;
				if (beforeIndex != m_underCursorPeakIndex) {
					Refresh();
				}
			}
		}

		/// <summary>
		/// The getter builds a new array on each read; the setter replaces every peak.
		/// </summary>
		public PeakData[] Peaks
		{
			get => GetPeakDataArray();
			set => SetPeaks(value);
		}

		[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		public PeakVisualSettings PeakVisual
		{
			get => m_peakVisualSettings;
			// The drawing area depends on Radius and EdgeWidth, so it is recomputed here. Changing
			// fields of the existing settings object does not trigger this.
			set {
				m_peakVisualSettings = value;
				UpdateDrawingArea();
			}
		}

		/// <summary>
		/// Backed by a static field, so this changes every SpectralPanel and every peak's drawn
		/// width. Stored angle fractions stay the same, and nothing repaints here.
		/// </summary>
		public float MinimumPeakDegreeAngle
		{
			get => m_s_minimumDegreeAngle;
			set => m_s_minimumDegreeAngle = value;
		}

		public float MaximumPeakDegreeAngle
		{
			get => m_s_maximumDegreeAngle;
			set => m_s_maximumDegreeAngle = value;
		}

		public float InitialPeakDegreeAngle
		{
			get => m_s_initialDegreeAngle;
			set => m_s_initialDegreeAngle = value;
		}

		public uint MaximumPeakCount
		{
			get => m_maximumPeakCount;
			// Re-runs the exclusion check right away. The palette size is fixed when GetColorList
			// runs in OnLoad or SetPeaks, so a new maximum only reaches the palette at the next
			// SetPeaks.
			set {
				m_maximumPeakCount = value;
				CheckMaximumPeaks();
			}
		}

		[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		public MultiSelectionRectangleVisualSettings MultiSelectionRectangleVisual
		{
			get => m_multiSelectionRectangleVisualSettings;
			set => m_multiSelectionRectangleVisualSettings = value;
		}

		public float ShiftXPositionValue
		{
			get => m_shiftXPositionValue;
			set => m_shiftXPositionValue = value;
		}

		public float ShiftYPositionValue
		{
			get => m_shiftYPositionValue;
			set => m_shiftYPositionValue = value;
		}

		public MultiSelectionData MultiSelection
		{
			get => m_multiSelection;
		}

		public string NoPeakText
		{
			get => m_strNoPeak;
			set {
				m_strNoPeak = value;
				Refresh();
			}
		}

		public MaximumPeakExclusionDrawMode CurrentExclusionDrawMode
		{
			get => m_currentExclusionDrawMode;
			set {
				m_currentExclusionDrawMode = value;
				Refresh();
			}
		}

		public MaximumPeakExclusionMode CurrentExclusionMode
		{
			get => m_currentExclusionMode;
			set {
				m_currentExclusionMode = value;
				// Clears the stack first so the exclusions are rebuilt from scratch under the new
				// rule.
				m_exclusionPeakIndexStack.Clear();
				CheckMaximumPeaks();
			}
		}

		public Color FrameColor
		{
			get => m_frameColor;
			set => m_frameColor = value;
		}

		const uint DEFAULT_MAXIMUM_PEAK_COUNT = 8;
		uint m_maximumPeakCount = DEFAULT_MAXIMUM_PEAK_COUNT;

		const float DEFAULT_MINIMUM_PEAK_DEGREE_ANGLE = 0f;
		/// <summary>
		/// These three degree fields are static, so they are shared by all instances and read by
		/// Peak.GetInitialAngle.
		/// </summary>
		static float m_s_minimumDegreeAngle = DEFAULT_MINIMUM_PEAK_DEGREE_ANGLE;

		const float DEFAULT_MAXIMUM_PEAK_DEGREE_ANGLE = 120;
		static float m_s_maximumDegreeAngle = DEFAULT_MAXIMUM_PEAK_DEGREE_ANGLE;

		static float m_s_initialDegreeAngle = 0f;

		/// <summary>
		/// Indices of peaks over the maximum. RemovePeak pops one entry per removal, and SetPeaks
		/// empties the stack.
		/// </summary>
		Stack<uint> m_exclusionPeakIndexStack = new Stack<uint>();

        /// <summary>
        /// 鼠标在谱峰上方时的峰值索引
        /// </summary>
        uint m_underCursorPeakIndex = NOT_PEAK_INDEX;
		/// <summary>
		/// 正在编辑的峰值索引
		/// </summary>
		uint m_selectedPeakIndex = NOT_PEAK_INDEX;


		/// <summary>
		/// 绘图区域。
		/// </summary>
		RectangleF m_drawingArea = RectangleF.Empty;


		PeakVisualSettings m_peakVisualSettings = new PeakVisualSettings();

		/// <summary>
		/// 峰值角度变化前的值。
		/// </summary>
		float m_beforeChangingPeakAngle = float.MinValue;


		MultiSelectionRectangleVisualSettings m_multiSelectionRectangleVisualSettings = new MultiSelectionRectangleVisualSettings();

		/// <summary>
		/// Step for ExpendPeakWidth: 0.05 of the angle range, which is 6 degrees with the default
		/// 0..120 range.
		/// </summary>
		const float PEAK_WIDTH_INCREMENT_VALUE = 0.05f;
		/// <summary>
		/// Arrow-key step as a fraction of the drawing area: 0.001, or about 0.3 px on a 290 px
		/// wide area.
		/// </summary>
		const float DEFAULT_SHIFT_X_POS_VALUE = 0.001f;
		const float DEFAULT_SHIFT_Y_POS_VALUE = 0.001f;
		float m_shiftXPositionValue = DEFAULT_SHIFT_X_POS_VALUE;

		float m_shiftYPositionValue = DEFAULT_SHIFT_Y_POS_VALUE;

		/// <summary>
		/// Per-call X step used by Banding.
		/// </summary>
		const float BANDING_INCREMENT_VALUE = 0.005f;

		System.Random m_random = new Random();

		string m_strNoPeak = "Double-click to add a deflector";

		bool m_bAddDefaultPeaks = true;

		MaximumPeakExclusionMode m_currentExclusionMode = MaximumPeakExclusionMode.LowestOne;

		MaximumPeakExclusionDrawMode m_currentExclusionDrawMode = MaximumPeakExclusionDrawMode.Gray;

		Color m_frameColor = Color.Black;

		/// <summary>
		/// Used only by the default grid background when no DrawBackground handler is attached.
		/// </summary>
		public uint GridHorizontalLineCount { get; set; }

		public uint GridVerticalLineCount { get; set; }
		#endregion

		#region Drawing
		/// <summary>
		/// Static, so a caller can render peaks without a panel. Each peak gets a translucent fill
		/// (alpha 64), an open outline from left base through the apex to right base with no base
		/// line, and a round handle whose edge color comes from the callback when one is given.
		/// </summary>
		public static void DrawPeaks(Peak[] peaks, Graphics g, RectangleF drawingArea, PeakVisualSettings peakVisualSettings, MaximumPeakExclusionDrawMode drawMode = MaximumPeakExclusionDrawMode.Gray, Stack<uint> exclusionPeakIndexStack = null, float maximumDegreeAngle = DEFAULT_MAXIMUM_PEAK_DEGREE_ANGLE, float minimumDegreeAngle = DEFAULT_MINIMUM_PEAK_DEGREE_ANGLE, Func<uint, Color> funcGetPeakPointEdgeColor = null)
		{
			if (peaks != null) {
				foreach (var peak in peaks) {
					if (drawMode == MaximumPeakExclusionDrawMode.Invisible && exclusionPeakIndexStack != null && exclusionPeakIndexStack.Contains(peak.Index)) {
						continue;
					}

					CurveData cd = GetCurveData(peak.PeakData, drawingArea, maximumDegreeAngle, minimumDegreeAngle);
					var curveArray = new[] { cd.LeftBottom, cd.Top, cd.RightBottom };

					var fillColor = peak.Color;

					if (exclusionPeakIndexStack != null && exclusionPeakIndexStack.Contains(peak.Index)) {
						fillColor = Color.Silver;    //换成灰色
					}

					using (var brush = new SolidBrush(Color.FromArgb(64, fillColor))) {
						g.FillPolygon(brush, curveArray);
					}

					//关键是调用这个，上一行是填充多边形
					using (Pen pen = new Pen(fillColor)) {
						g.DrawLines(pen, curveArray);
					}

					RectangleF rectanglePeakPoint = new RectangleF(cd.Top.X - peakVisualSettings.Radius, cd.Top.Y - peakVisualSettings.Radius, peakVisualSettings.Radius * 2, peakVisualSettings.Radius * 2);
					using (SolidBrush sb = new SolidBrush(fillColor))   //这是绘画亮点实体，这是内部
						g.FillEllipse(sb, rectanglePeakPoint);

					using (Pen pen = new Pen(funcGetPeakPointEdgeColor != null ? funcGetPeakPointEdgeColor(peak.Index) : peakVisualSettings.NormalEdgeColor,
						peakVisualSettings.EdgeWidth))
						//控件的选取点小圆点，这是亮点的外部
						g.DrawEllipse(pen, rectanglePeakPoint);
				}
			}
		}

		/// <summary>
		/// The normalized Y is flipped because screen Y grows downward. The half-spread is
		/// sin(angle/2) times the apex's height above the area bottom. With area (5,5,200,100),
		/// position (0.5,0.75), width 0.5 and range 0..120, the angle is 60°, the apex is at
		/// (105,30) and the spread is 75*0.5 = 37.5. That puts the base corners at X 67.5 and
		/// 142.5, with Y = Bottom + Height = 205.
		/// </summary>
		static CurveData GetCurveData(PeakData peakData, RectangleF drawingArea,
			float maximumDegreeAngle, float minimumDegreeAngle)
		{
			// 获取真正的峰值位置值
			PointF pos = peakData.Position;
			pos.Y = 1f - pos.Y;
			pos.X = drawingArea.X + drawingArea.Width * pos.X;
			pos.Y = drawingArea.Y + drawingArea.Height * pos.Y;

			float factor = (float)Math.Sin(GetDegreeAngle(peakData.Width, maximumDegreeAngle, minimumDegreeAngle) / 2 * Math.PI / 180.0);
			float distance = Math.Abs(pos.Y - drawingArea.Bottom) * factor;

			var lb = new PointF { X = pos.X - distance, Y = drawingArea.Bottom + drawingArea.Height };
			var rb = new PointF { X = pos.X + distance, Y = drawingArea.Bottom + drawingArea.Height };

			return new CurveData { Top = pos, LeftBottom = lb, RightBottom = rb };
		}

		/// <summary>
		/// Linear map: a fraction of 0.5 in 0..120 gives 60 degrees.
		/// </summary>
		static float GetDegreeAngle(float angle, float maximumDegreeAngle, float minimumDegreeAngle)
		{
			float angleInterval = maximumDegreeAngle - minimumDegreeAngle;
			return (minimumDegreeAngle + angleInterval * angle);
		}
		#endregion

		#region Constructor
		public SpectralPanel()
		{
			InitializeComponent();

			// Double buffering stops the frequent Refresh calls from flickering.
			DoubleBuffered = true;

			m_curDefault = CursorUtils.CreateCursorFromImage(Properties.Resources.CursorPencil, new Size(-7, -7), false);
			m_curChangeAngle = new Cursor(Properties.Resources.CursorSpectralPeakAngleChange.GetHicon());

			Cursor = m_curDefault;
			// m_multiSelection is not created here; it is only created in OnLoad.
			m_peakList = new List<Peak>();
			GridHorizontalLineCount = 1;
			GridVerticalLineCount = 1;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Builds the palette and multi-selection state, which the input and paint handlers
			// dereference.
			GetColorList();
			m_multiSelection = new MultiSelectionData();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

			// Paint order: background, peaks, then the selection rectangle over them, the no-peak
			// text, and the frame last so nothing covers it.
			DrawBackgroundHelper(e.Graphics);
			DrawCurveHelper(e.Graphics);

			DrawMultiSelectionRectangle(e.Graphics);

			// 检查尖峰的出现
			if (m_peakList.Count == 0) {
				GUIUtils.DrawTransparentBigText(e.Graphics, m_strNoPeak, Font.FontFamily, Size);
			}

			using (var sp = new Pen(m_frameColor, 1)) {
				e.Graphics.DrawRectangle(sp, 0, 0, Width - 1, Height - 1);
			}
		}
		#endregion

		#region Include Mouse Key event
		/// <summary>
		/// 当控件大小改变时调用该方法。
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// The drawing area is derived from the control size, so it must follow every resize.
			UpdateDrawingArea();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			// 入口
			if (e.Button == MouseButtons.Left) {
				// 获取该峰值的索引
				uint peakIndex = FindUnderCursorPeak(e.Location);

				// In None, a press on a peak selects it with or without Ctrl. Only a plain press
				// on empty space starts a rectangle, so Ctrl on empty space does nothing here.
				if (m_multiSelection.Mode == MultiSelectionMode.None) {
					#region None Part
					if (m_bPressedCtrl) { // 在None模式下按住Ctrl时
						if (peakIndex != NOT_PEAK_INDEX) { // 点击峰值时
							SelectedPeakIndex = peakIndex;
						}
					} else { // 在None模式下未按住Ctrl时
						if (peakIndex != NOT_PEAK_INDEX) { // 点击峰值时
							SelectedPeakIndex = peakIndex;
						}
						else {
							StartMultiSelection(e.Location);
						}
					}
					#endregion
				} else if (m_multiSelection.Mode == MultiSelectionMode.Selected) {
					#region Selected
					// From Selected, a press on empty space starts a new rectangle: with Ctrl it
					// adds to the selection (AddRectangle), without Ctrl it replaces it
					// (Rectangle).
					if (peakIndex == NOT_PEAK_INDEX) { // 点击空白区域的时候
						StartMultiSelection(e.Location);
						return;
					}

					// The base peak does not have to be in the selection; the others follow its
					// change in angle.
					if (m_bPressedCtrl) { // 按住Ctrl时，宽度模式
						m_multiSelection.Mode = MultiSelectionMode.ChangeWidth;

						m_multiSelection.MultiSelectedMoveBasePeakIndex = peakIndex;
						m_multiSelection.MultiSelectedMoveBasePeakBeforeChangingAngle = 
							m_peakList.Single(peak => peak.Index == peakIndex).Angle;
					} else { // 没按住Ctrl时
						m_multiSelection.Mode = MultiSelectionMode.Move;

						m_multiSelection.MultiSelectedMoveBasePeakIndex = peakIndex;
					}
					#endregion
				}
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// A left drag acts on the single selected peak, or on the multi-selection when a mode
			// is active. With no button held, the move only updates the hover highlight and
			// cursor.
			if (e.Button == MouseButtons.Left) {
				// 左键按住
				if (m_multiSelection.Mode == MultiSelectionMode.None) {
					#region None mode
					// 未进行多重选择，光标下存在尖峰时
					if (m_selectedPeakIndex != NOT_PEAK_INDEX) {
						if (m_bPressedCtrl) { // 按住Ctrl时，宽度模式
							// Width is measured from the angle snapped at selection, so the result
							// depends only on the current mouse X.
							UpdatePeakAngle(e.X, m_selectedPeakIndex, m_beforeChangingPeakAngle);
						} else { // 没按住Ctrl时
							MovePeakPosition(e.Location, m_selectedPeakIndex);
						}
					#endregion
						Refresh();
					}
				} else {
					// 进行多重选择
					MouseMoveForMultiSelection(e.Location);
				}
			} else {
				// 在波峰上方时刷新新的抗锯齿圆
				UnderCursorPeakIndex = FindUnderCursorPeak(e.Location);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			if (e.Button == MouseButtons.Left) {
				switch (m_multiSelection.Mode) {
					#region AddRectangle and Rectangle and Move and ChangeWidth and Selected
					// Merges the peaks caught by the drag into the committed list without
					// duplicating ones already there.
					case MultiSelectionMode.AddRectangle:
						if (m_multiSelection.TempSelectedIndexList.Count != 0) {
							foreach (var index in m_multiSelection.TempSelectedIndexList) {
								if (!m_multiSelection.SelectedIndexList.Contains(index)) {
									m_multiSelection.SelectedIndexList.Add(index);
								}
							}
							m_multiSelection.TempSelectedIndexList.Clear();
						}
						m_multiSelection.Mode = MultiSelectionMode.Selected;
						Refresh();
						break;

					case MultiSelectionMode.Rectangle:
						if (m_multiSelection.SelectedIndexList.Count == 0) {
							m_multiSelection.Mode = MultiSelectionMode.None;
						} else {
							m_multiSelection.Mode = MultiSelectionMode.Selected;
						}
						Refresh();
						break;

					case MultiSelectionMode.Move:
					case MultiSelectionMode.ChangeWidth:
						m_multiSelection.Mode = MultiSelectionMode.Selected;
						Refresh();
						break;

					// OnKeyUp can switch Move back to Selected during a drag, so releasing the
					// button in that state drops the whole selection.
					case MultiSelectionMode.Selected:
						// 在空白空间点击时，清除选择
						m_multiSelection.Mode = MultiSelectionMode.None;
						Refresh();
						break;
					#endregion
				}
			}
			

			// Restores the pencil cursor after move or angle drags changed it.
			Cursor = m_curDefault;
		}


		protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
		{
			// Setting IsInputKey lets Delete, the arrows and Insert reach the control instead of
			// being used for focus navigation.
			switch (e.KeyCode) {
				case Keys.Delete: // 按Delete按键时，在单选模式下删除所选峰，在多选模式下，删除多选中的峰
					if (m_multiSelection.Mode == MultiSelectionMode.Selected) { // 多选模式
						// RemovePeak does not edit SelectedIndexList, so it is safe to loop over
						// it; the switch to None then clears it.
						foreach (var peakIndex in m_multiSelection.SelectedIndexList) {
							RemovePeak(peakIndex);
						}
						m_multiSelection.Mode = MultiSelectionMode.None; // 不再是多选模式
					} else { // 单选模式
						// With no peak selected, RemovePeak finds no peak with the sentinel index
						// and returns.
						RemovePeak(m_selectedPeakIndex); // 删除当前所选峰
					}
					e.IsInputKey = true;
					break;

				case Keys.Left: // 按左箭头键时，在单选模式下正在编辑的峰、在多选模式下所有选中的峰向左移动
					if (m_multiSelection.Mode == MultiSelectionMode.Selected) {
						ShiftLeftPeaks(m_shiftXPositionValue, m_multiSelection.SelectedIndexList);
					} else if (m_multiSelection.Mode == MultiSelectionMode.None) {
						// In None with nothing selected, the sentinel is skipped by the Exists
						// check, but the refresh and event still run. In Move or ChangeWidth the
						// arrows do nothing.
						ShiftLeftPeaks(m_shiftXPositionValue, new List<uint> { m_selectedPeakIndex });
					}
					e.IsInputKey = true;
					break;

				case Keys.Right:
					if (m_multiSelection.Mode == MultiSelectionMode.Selected) {
						ShiftRightPeaks(m_shiftXPositionValue, m_multiSelection.SelectedIndexList);
					} else if (m_multiSelection.Mode == MultiSelectionMode.None) {
						ShiftRightPeaks(m_shiftXPositionValue, new List<uint> { m_selectedPeakIndex });
					}
					e.IsInputKey = true;
					break;

				case Keys.Up:
					if (m_multiSelection.Mode == MultiSelectionMode.Selected) {
						ShiftUpPeaks(m_shiftYPositionValue, m_multiSelection.SelectedIndexList);
					} else if (m_multiSelection.Mode == MultiSelectionMode.None) {
						ShiftUpPeaks(m_shiftYPositionValue, new List<uint> { m_selectedPeakIndex });
					}
					e.IsInputKey = true;
					break;

				case Keys.Down:
					if (m_multiSelection.Mode == MultiSelectionMode.Selected) {
						ShiftDownPeaks(m_shiftYPositionValue, m_multiSelection.SelectedIndexList);
					} else if (m_multiSelection.Mode == MultiSelectionMode.None) {
						ShiftDownPeaks(m_shiftYPositionValue, new List<uint> { m_selectedPeakIndex });
					}
					e.IsInputKey = true;
					break;

				case Keys.Insert: // 按下Insert按键添加峰
					// Adds at the current cursor position, converted to client coordinates and
					// clamped into 0..1, so the cursor does not need to be over the drawing area.
					AddPeak(GetPeakPositionFromMouseLocation(PointToClient(MousePosition)));
					e.IsInputKey = true;
					break;

				case Keys.A: // 当按ctrl+A时，选择所有峰
					// An exact comparison, so Ctrl+Shift+A does not select all.
					if (ModifierKeys == Keys.Control) {
						SelectAllPeaks();
						e.IsInputKey = true;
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
			}
			base.OnPreviewKeyDown(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// e.Control reports the Ctrl state at the moment of any key press, not only presses of
			// Ctrl itself.
			m_bPressedCtrl = e.Control;
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);

			m_bPressedCtrl = e.Control;

			// 多重选择状态下，当控件被按到一半的时候，又不移动了。。。
			if (m_bPressedCtrl == false && m_multiSelection.Mode == MultiSelectionMode.Move) {
				m_multiSelection.Mode = MultiSelectionMode.Selected;
				Refresh();
			}
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)   //当按下鼠标时，加上一个峰值
		{
			base.OnMouseDoubleClick(e);

			if (e.Button == MouseButtons.Left) {
				// The mouse-down of the first click has already run, so a double-click on empty
				// space first passes through an empty Rectangle selection that ends in None.
				uint peakIndex = FindUnderCursorPeak(e.Location);

                if (peakIndex == NOT_PEAK_INDEX) {
                    AddPeak(GetPeakPositionFromMouseLocation(e.Location));
                } else if (peakIndex != NOT_PEAK_INDEX && m_multiSelection.Mode == MultiSelectionMode.None) {
                    RemovePeak(peakIndex);
                }
			}
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			// A Ctrl release can go to another control after focus moves, so the flag is reset
			// here to avoid a stuck Ctrl.
			m_bPressedCtrl = false;
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			// Taking focus on hover lets keyboard shortcuts work without a click first.
			Focus();
		}
		#endregion

		#region Include Peak event method
		/// <summary>
		/// Uses the current drawing area and static degree range, so results change after a resize.
		/// A null array throws at the foreach.
		/// </summary>
		public CurveData[] GetCurveDataArray(PeakData[] peakDataArray)
		{
			var list = new List<CurveData>();

			foreach (var peakData in peakDataArray) {
				list.Add(GetCurveData(peakData, m_drawingArea, m_s_maximumDegreeAngle, m_s_minimumDegreeAngle));
			}

			return list.ToArray();
		}

		/// <summary>
		/// 将所有峰值一次向上移动。
		/// </summary>
		/// <param name="shiftValue">Position y的调档值</param>
		public void ShiftUpAllPeaks(float shiftValue)
		{
			// The amount is clamped to 0..1, so a negative value becomes 0; the direction comes
			// only from which method is called. Each peak clamps on its own, so peaks at an edge
			// stop while the others move.
			shiftValue = CheckValueRange(shiftValue);
			foreach (var peak in m_peakList)	{
				peak.ShiftPositionY(shiftValue);
			}
			Refresh();

			CallPeakPositionMovedEvent();
		}

		public void ShiftDownAllPeaks(float shiftValue)
		{
			shiftValue = CheckValueRange(shiftValue);
			foreach (var peak in m_peakList) {
				peak.ShiftPositionY(-shiftValue);
			}
			Refresh();

			CallPeakPositionMovedEvent();
		}

		public void ShiftLeftAllPeaks(float shiftValue)
		{
			shiftValue = CheckValueRange(shiftValue);
			foreach (var peak in m_peakList) {
				peak.ShiftPositionX(-shiftValue);
			}
			Refresh();

			CallPeakPositionMovedEvent();
		}

		public void ShiftRightAllPeaks(float shiftValue)
		{
			shiftValue = CheckValueRange(shiftValue);
			foreach (var peak in m_peakList) {
				peak.ShiftPositionX(shiftValue);
			}
			Refresh();

			CallPeakPositionMovedEvent();
		}

		public void ShiftUpPeaks(float shiftValue, List<uint> targetPeakIndices)
		{
			shiftValue = CheckValueRange(shiftValue);
			// Indices not in the list are skipped, but the refresh and PeakPositionMoved still
			// happen.
			foreach (var index in targetPeakIndices) {
				if (m_peakList.Exists(peak => peak.Index == index)) {
					m_peakList.Single(peak => peak.Index == index).ShiftPositionY(shiftValue);
				}
			}
			Refresh();

			CallPeakPositionMovedEvent();
		}

		public void ShiftDownPeaks(float shiftValue, List<uint> targetPeakIndices)
		{
			shiftValue = CheckValueRange(shiftValue);
			foreach (var index in targetPeakIndices) {
				if (m_peakList.Exists(peak => peak.Index == index)) {
					m_peakList.Single(peak => peak.Index == index).ShiftPositionY(-shiftValue);
				}
			}
			Refresh();

			CallPeakPositionMovedEvent();
		}

		public void ShiftLeftPeaks(float shiftValue, List<uint> targetPeakIndices)
		{
			shiftValue = CheckValueRange(shiftValue);
			foreach (var index in targetPeakIndices) {
				if (m_peakList.Exists(peak => peak.Index == index)) {
					m_peakList.Single(peak => peak.Index == index).ShiftPositionX(-shiftValue);
				}
			}
			Refresh();

			CallPeakPositionMovedEvent();
		}

		public void ShiftRightPeaks(float shiftValue, List<uint> targetPeakIndices)
		{
			shiftValue = CheckValueRange(shiftValue);
			foreach (var index in targetPeakIndices) {
				if (m_peakList.Exists(peak => peak.Index == index)) {
					m_peakList.Single(peak => peak.Index == index).ShiftPositionX(shiftValue);
				}
			}
			Refresh();

			CallPeakPositionMovedEvent();
		}

		public void SetAngleToAllPeaks(float angle)
		{
			// Clamped to 0..1, the full angle fraction range.
			angle = CheckValueRange(angle);
			foreach (var peak in m_peakList) {
				peak.Angle = angle;
			}
			Refresh();
			CallPeakAngleChangedEvent();
		}

		public void SetMinimumAngleToAllPeaks()
		{
			foreach (var peak in m_peakList) {
				// Fraction 0 maps to MinimumPeakDegreeAngle.
				peak.Angle = 0;
			}
			Refresh();
			CallPeakAngleChangedEvent();
		}

		public void SetMaximumAngleToAllPeaks()
		{
			foreach (var peak in m_peakList) {
				// Fraction 1 maps to MaximumPeakDegreeAngle.
				peak.Angle = 1;
			}
			Refresh(); 
			CallPeakAngleChangedEvent();
		}

		public void SetAngleToPeaks(float angle, List<uint> targetPeakIndices)
		{
			angle = CheckValueRange(angle);
			foreach (var index in targetPeakIndices) {
				if (m_peakList.Exists(peak => peak.Index == index)) {
					m_peakList.Single(peak => peak.Index == index).Angle = angle;
				}
			}
			Refresh();
			CallPeakAngleChangedEvent();
		}

		public void SetMinimumAngleToPeaks(List<uint> targetPeakIndices)
		{
			foreach (var index in targetPeakIndices) {
				if (m_peakList.Exists(peak => peak.Index == index)) {
					m_peakList.Single(peak => peak.Index == index).Angle = 0;
				}
			}
			Refresh();
			CallPeakAngleChangedEvent();
		}

		public void SetMaximumAngleToPeaks(List<uint> targetPeakIndices)
		{
			foreach (var index in targetPeakIndices) {
				if (m_peakList.Exists(peak => peak.Index == index)) {
					m_peakList.Single(peak => peak.Index == index).Angle = 1;
				}
			}
			Refresh();
			CallPeakAngleChangedEvent();
		}

		public void RandomPeaks(List<uint> targetPeakIndices)
		{
			// Uses the panel's own m_random. Only PeakPositionMoved is raised, though its array
			// also carries the new widths.
			foreach (var peak in m_peakList) {
				if (targetPeakIndices.Contains(peak.Index)) {
					peak.Position = new PointF((float)(m_random.NextDouble()), (float)(m_random.NextDouble()));
					peak.Angle = (float)(m_random.NextDouble());
				}
			}
			Refresh();
			CallPeakPositionMovedEvent();
		}

		public void RandomAllPeaks()
		{
			RandomPeaks(m_peakList.Select(p => p.Index).ToList());
		}

		public void ExpendPeakWidth(List<uint> targetPeakIndices, bool isExpend)
		{
			foreach (var peak in m_peakList) {
				if (targetPeakIndices.Contains(peak.Index)) {
					// Steps by 0.05 and relies on the Angle clamp, so 0.98 widened ends at 1.
					peak.Angle += isExpend ? PEAK_WIDTH_INCREMENT_VALUE : -PEAK_WIDTH_INCREMENT_VALUE;
				}
			}
			Refresh();
			CallPeakAngleChangedEvent();
		}

		public void RemovePeaks(List<uint> targetPeakIndices)
		{
			// Each removal refreshes and raises PeakRemoved separately. Leaving Selected
			// afterwards clears the now stale selection list.
			foreach (var index in targetPeakIndices) {
				RemovePeak(index);
			}
			if (m_multiSelection.Mode == MultiSelectionMode.Selected) {
				m_multiSelection.Mode = MultiSelectionMode.None;
			}
		}

		/// <summary>
		/// 构建角度的变化值等量
		/// </summary>
		/// <param name="isExpend">是否放大</param>
		[Obsolete]
		public void Banding(bool isExpend)
		{
			// 当是唯一类型或者是一个多重选择
			if (m_multiSelection.Mode == MultiSelectionMode.None || (m_multiSelection.Mode == MultiSelectionMode.Selected && m_multiSelection.SelectedIndexList.Count == 1)) {
				// In None, nothing happens without a selected peak. In Selected, the method
				// proceeds only when exactly one peak is selected.
				if (m_selectedPeakIndex == NOT_PEAK_INDEX && m_multiSelection.Mode == MultiSelectionMode.None) return;

				// 获取目标峰值索引
				uint targetIndex = m_selectedPeakIndex;
				if (m_multiSelection.Mode == MultiSelectionMode.Selected) {
					targetIndex = m_multiSelection.SelectedIndexList.First();
				}

				// 获取目标峰
				var targetPeak = m_peakList.Single(p => p.Index == targetIndex);

				foreach (var peak in m_peakList) {
					if (peak.Index == targetIndex) continue;

					// 一切都是基于目标峰的比较
					if (isExpend) { // 将数据从大到小分别移动
						if (peak.Position.X < targetPeak.Position.X) {
							peak.ShiftPositionX(BANDING_INCREMENT_VALUE);
						} else if (peak.Position.X > targetPeak.Position.X) {
							peak.ShiftPositionX(-BANDING_INCREMENT_VALUE);
						}
					} else {
						if (peak.Position.X < targetPeak.Position.X) {
							peak.ShiftPositionX(-BANDING_INCREMENT_VALUE);
						} else if (peak.Position.X > targetPeak.Position.X) {
							peak.ShiftPositionX(BANDING_INCREMENT_VALUE);
						}
					}
				}
				Refresh();
				CallPeakPositionMovedEvent();
			}
		}

		/// <summary>
		/// 水平间距相等
		/// </summary>
		public void EvenlyPeaks()
		{
			var selectedIndexes = new List<uint>();
			foreach (var peak in m_peakList) selectedIndexes.Add(peak.Index);
			// By default every peak takes part; in Selected only the selection does. With exactly
			// one peak there is nothing to space.
			if (m_multiSelection.Mode == MultiSelectionMode.Selected) selectedIndexes = m_multiSelection.SelectedIndexList;
			if (selectedIndexes.Count == 1) return;

			float minValue = float.MaxValue;
			float maxValue = float.MinValue;
			List<Peak> selectedPeaks = new List<Peak>();
			foreach (var idx in selectedIndexes) {
				var peak = m_peakList.Single(n => n.Index == idx);
				minValue = Math.Min(peak.Position.X, minValue);
				maxValue = Math.Max(peak.Position.X, maxValue);
				selectedPeaks.Add(peak);
			}

			// 获取数据可分段级别
			float stepValue = (maxValue - minValue) / (selectedIndexes.Count - 1);

			var sortIndexes = new List<uint>();

			// Selection sort by repeatedly taking the smallest X; among ties FindIndex takes the
			// first. This keeps the left-to-right order so peaks never swap places.
			while (selectedPeaks.Count != 0) {
				// 查找最小数
				var minXPeak = selectedPeaks.Min(p => p.Position.X);
				var index = selectedPeaks.FindIndex(p => p.Position.X == minXPeak);

				sortIndexes.Add(selectedPeaks[index].Index);
				selectedPeaks.RemoveAt(index);
			}

			selectedIndexes = sortIndexes;

			int i = 0;
			// 将选择的峰移动到新的位置
			foreach (var idx in selectedIndexes) {
				var peak = m_peakList.Single(n => n.Index == idx);

				float movedPosition = minValue + stepValue * i;
				// Only X is rewritten; Y is kept.
				peak.Position = new PointF(movedPosition, peak.Position.Y);
				i++;
			}

			Refresh();
			CallPeakPositionMovedEvent();
		}

		/// <summary>
		/// 使多个峰的Y轴位置相同
		/// </summary>
		public void AlignmentPeakHeight()
		{
			// Selected peaks get the mean of their Y values, e.g. 0.2 and 0.6 both become 0.4. In
			// None every peak copies the selected peak's Y. Other modes only refresh and raise the
			// event.
			if (m_multiSelection.Mode == MultiSelectionMode.Selected) { // 在多选模式下
				float averagePositionY = 0;
				foreach (var peak in m_peakList) {
					if (m_multiSelection.SelectedIndexList.Contains(peak.Index)) {
						averagePositionY += peak.Position.Y;
					}
				}
				averagePositionY /= m_multiSelection.SelectedIndexList.Count; // 获取平均值
				foreach (var peak in m_peakList) { // 使所选峰值的位置为平均值
					if (m_multiSelection.SelectedIndexList.Contains(peak.Index)) {
						peak.SetPositionY(averagePositionY);
					}
				}
			} else if (m_multiSelection.Mode == MultiSelectionMode.None) { // 在单选模式下
				if (m_selectedPeakIndex == NOT_PEAK_INDEX) return;
				float positionY = m_peakList.Single(p => p.Index == m_selectedPeakIndex).Position.Y; // 被选中峰值的Y值
				foreach (var peak in m_peakList) {
					peak.SetPositionY(positionY);
				}
			}
			Refresh();
			CallPeakPositionMovedEvent();
		}

		/// <summary>
		/// 设置默认值。
		/// </summary>
		public void SetDefaultSpectral()
		{
			var peakData = new PeakData[1];
			peakData[0].Position = new PointF { X = 0.1919192f, Y = 1 };
			peakData[0].Width = 0.40080166f;
			// Goes through SetPeaks, so the selection, exclusions and palette are reset as with
			// any full replacement.
			Peaks = peakData;
		}

		public void CreateRandomPeaks()
		{
			var tempPeakData = new PeakData[Globals.Random.Next(1, (int)m_maximumPeakCount)];

			for (int i = 0; i < tempPeakData.Length; i++) {
				tempPeakData[i].Position = new PointF((float)Globals.Random.NextDouble(), (float)Globals.Random.NextDouble());
				tempPeakData[i].Width = (float)Globals.Random.NextDouble();
			}

			// SetPeaks builds the peaks, so the random widths pass through the Angle clamp.
			Peaks = tempPeakData;
		}

		/// <summary>
		/// peakName only appears in the prompt. Nothing happens when the list is empty or the user
		/// answers No.
		/// </summary>
		public void RemoveAllPeaks(string peakName)
		{
			if (m_peakList.Count == 0)
				return;

			var result = GameSynthMessageBox.Show("Do you really want to remove all " + peakName + "?",
				"Confirmation",
				GameSynthMessageBox.Buttons.YesNo,
				GameSynthMessageBox.Types.Question);

			if (result == DialogResult.Yes) {
				RemovePeaks(m_peakList.Select(p => p.Index).ToList());
			}
		}
		#endregion

		#region Mouse Event handler
		PeakData[] GetPeakDataArray()
		{
			if (m_peakList != null) {
				// Builds a new array each call. Width carries the normalized angle fraction and
				// Position the stored unclamped point.
				return m_peakList.Select(peak => peak.PeakData).ToArray();
			}

			return null;
		}

		void SetPeaks(PeakData[] peakDataArray)
		{
			if (m_peakList == null) {
				m_peakList = new List<Peak>();
			}
			m_peakList.Clear();
			m_exclusionPeakIndexStack.Clear();

			// The field is written directly rather than through SelectedPeakIndex, which would
			// look up a peak in the just-emptied list.
			m_selectedPeakIndex = NOT_PEAK_INDEX;
			m_peakCount = 0;

			GetColorList();

			// Indices restart at 0. Taking a color before the check means the loop stops once the
			// palette runs out, capping the set at the palette size. A GetPeakColor handler never
			// removes palette entries, so then there is no cap. Exclusions are cleared here but
			// not recomputed.
			foreach (var data in peakDataArray) {
				var peak = new Peak(m_peakCount++, data.Position, GetColorFromColorList());
				peak.Angle = data.Width;
				m_peakList.Add(peak);

				if (m_colorList.Count == 0) { // 如果产生的数太多保留的颜色不多了
					break;
				}
			}

			// m_multiSelection is null before OnLoad, so setting Peaks earlier skips this reset.
			if (m_multiSelection != null) {
				m_multiSelection.Mode = MultiSelectionMode.None;
			}

			Refresh();
			if (PeakAdded != null) {
				PeakAdded.Invoke(GetPeakDataArray());
			}
		}

		void UpdateDrawingArea()
		{
			// Insets by the handle radius so apex handles at 0 or 1 stay inside the control. For
			// 300x200 with radius 4 and edge 1 the area is (4, 4, 290, 190).
			m_drawingArea.X = m_peakVisualSettings.Radius;
			m_drawingArea.Y = m_peakVisualSettings.Radius;
			m_drawingArea.Width = Width - 1 - m_peakVisualSettings.Radius * 2 - m_peakVisualSettings.EdgeWidth; //主要是算长宽
			m_drawingArea.Height = Height - 1 - m_peakVisualSettings.Radius * 2 - m_peakVisualSettings.EdgeWidth;

			Refresh();
		}

		uint FindUnderCursorPeak(Point mouseLocation)
		{
			// 把现在的鼠标位置变换成自己坐标系
			PointF mousePosition = GetRealPosition(GetPeakPositionFromMouseLocation(new Point(mouseLocation.X, mouseLocation.Y)));
			foreach (var peak in m_peakList) {
				// 取得真实峰值位置
				PointF position = GetRealPosition(peak.Position);

				RectangleF rectanglePeakPoint
					= new RectangleF(position.X - m_peakVisualSettings.Radius, position.Y - m_peakVisualSettings.Radius,
						m_peakVisualSettings.Radius * 2, m_peakVisualSettings.Radius * 2);
				// The hit area is the handle's bounding square, not the circle. As a side effect
				// this sets the hand or pencil cursor.
				if (rectanglePeakPoint.Contains(mousePosition)) {
					Cursor = Cursors.Hand;
					return peak.Index;
				}
			}

			Cursor = m_curDefault;

			return NOT_PEAK_INDEX;
		}

		PointF GetRealPosition(PointF pos)
		{
			// The same flip and scale as the triangle apex in GetCurveData, so hit tests line up
			// with what is drawn.
			pos.Y = 1f - pos.Y;
			pos.X = m_drawingArea.X + m_drawingArea.Width * pos.X;
			pos.Y = m_drawingArea.Y + m_drawingArea.Height * pos.Y;
			return pos;
		}

		PointF GetPeakPositionFromMouseLocation(Point mouseLocation)
		{
			// 设置X轴位置
			// 鼠标现在的位置变换为坐标系上的可用坐标点，所以需要换算
			float positionX = float.MinValue;
			if (mouseLocation.X <= m_drawingArea.Left) {
				positionX = 0;
			}
			else if (mouseLocation.X >= m_drawingArea.Right) {
				positionX = 1;
			}
			else {
				// Inside the area the mapping is linear: with area X 4 and width 290, mouse X 149
				// gives (149-4)/290 = 0.5. Outside the area it snaps to 0 or 1.
				positionX = (mouseLocation.X - m_drawingArea.X) / m_drawingArea.Width; // 减去m_drawingArea.X改变x坐标位置
			}

			// 设置Y轴位置
			float positionY = float.MinValue;
			if (mouseLocation.Y <= m_drawingArea.Top) {
				positionY = 1;
			}
			else if (mouseLocation.Y >= m_drawingArea.Bottom) {
				positionY = 0;
			}
			else {
				// Screen Y grows downward, so the top edge maps to 1 and the bottom edge to 0.
				positionY = 1 - (mouseLocation.Y - m_drawingArea.Y) / m_drawingArea.Height; // 减去m_drawingArea.Y改变y坐标位置
			}

			return new PointF(positionX, positionY);
		}

		float GetPeakPositionYFromMouseLocation(int mouseY)
		{
			// 计算Y底部或顶部的值。
			float positionY = float.MinValue;
			if (mouseY <= m_drawingArea.Top) {
				positionY = 1;
			}
			else if (mouseY >= m_drawingArea.Bottom) {
				positionY = 0;
			}
			else {
				positionY = 1 - (mouseY - m_drawingArea.Y) / m_drawingArea.Height; // 计算差值
			}
			
			return positionY;
		}

		float GetPeakPositionXFromMouseLocation(int mouseX)
		{
			// Not clamped, so values can fall outside 0..1. MovePeakPosition relies on
			// SetPositionX and UpdatePeakAngle on the Angle clamp.
			return (mouseX - m_drawingArea.X) / m_drawingArea.Width;
		}
		#endregion

		#region Include peak data handler method
		void AddPeak(PointF pos)
		{
			// 无法再添加峰值时
			if (m_colorList.Count == 0 || m_peakList.Count >= m_maximumPeakCount) {
				GameSynthMessageBox.Show("Maximum number of noise bands reached.", "Cannot proceed", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Warning);
				return;
			}

			uint index = m_peakCount++;
			m_peakList.Add(new Peak(index, pos, GetColorFromColorList()));

			// The new peak is not selected; this also drops any earlier single selection.
			SelectedPeakIndex = NOT_PEAK_INDEX;

			Refresh();
			if (PeakAdded != null) {
				PeakAdded.Invoke(GetPeakDataArray());
			}
		}

		void RemovePeak(uint index)
		{
			if (m_peakList.Count == 0 || !m_peakList.Exists(peak => peak.Index == index)) {
				return;
			}
			var peakToBeDeleted = m_peakList.Single(peak => peak.Index == index);
			m_peakList.Remove(peakToBeDeleted);

			// One exclusion entry is popped for each removal, whichever peak was removed.
			if (m_exclusionPeakIndexStack.Count != 0) {
				m_exclusionPeakIndexStack.Pop();
			}

			SelectedPeakIndex = NOT_PEAK_INDEX;

			// Returns the color to the end of the palette, so it is the next color handed out.
			m_colorList.Add(peakToBeDeleted.Color); //自动删除峰值中的相应颜色

			Refresh();
			if (PeakRemoved != null) {
				PeakRemoved.Invoke(GetPeakDataArray());
			}
		}

		void MovePeakPosition(Point mouseLocation, uint targetPeakIndex)
		{
			var peak = m_peakList.Single(p => p.Index == targetPeakIndex);
			// Both axes clamp, so dragging past an edge pins the peak there. There is no Refresh
			// here; callers repaint.
			peak.SetPositionX(GetPeakPositionXFromMouseLocation(mouseLocation.X));
			peak.SetPositionY(GetPeakPositionYFromMouseLocation(mouseLocation.Y));

			if (PeakPositionMoved != null) {
				PeakPositionMoved.Invoke(GetPeakDataArray());
			}

			if (Cursor != Cursors.SizeAll) {
				Cursor = Cursors.SizeAll;
			}
		}

		void UpdatePeakAngle(int mouseX, uint targetPeakIndex, float beforeTargetPeakAngle)
		{
			var peak = m_peakList.Single(p => p.Index == targetPeakIndex);

			// The new angle is the starting angle plus the mouse's horizontal offset from the
			// apex, in normalized units. With a start of 0.3, a peak at X 0.5 and the mouse at
			// 0.6, the result is 0.4; moving left of the apex narrows the peak.
			peak.Angle = beforeTargetPeakAngle + (GetPeakPositionXFromMouseLocation(mouseX) - peak.Position.X);

			if (PeakAngleChanged != null) {
				PeakAngleChanged.Invoke(GetPeakDataArray());
			}

			if (Cursor != m_curChangeAngle) {
				Cursor = m_curChangeAngle;
			}
		}

		void SelectedPeakToFront()
		{
			// Moves the peak to the end of the list so it draws on top. This also changes which
			// peaks LastOne exclusion picks.
			var selectedPeak = m_peakList.Single(peak => peak.Index == m_selectedPeakIndex);
			m_peakList.Remove(selectedPeak);
			m_peakList.Add(selectedPeak);
		}
		#endregion

		#region Color Utility
		/// <summary>
		/// Unused colors. Taken from the end by GetColorFromColorList and refilled by RemovePeak.
		/// </summary>
		List<Color> m_colorList;
		void GetColorList()
		{
			m_colorList = new List<Color>();
			for (int i = 0; i < m_maximumPeakCount; i++) {
				long tmp = i % m_maximumPeakCount;

				// 间隔240 / 8=30,从0开始,30x0, 30x1, 30x2, 30x3, 30x4, 30x5, 30x6, 30x7
				float hue = 240f / m_maximumPeakCount * tmp + 0f;
				m_colorList.Add(ChangeHSVToColor(hue, 1f, 1f));
			}
		}

		// 将HSV转换为RGB颜色值
		Color ChangeHSVToColor(float hue, float saturation, float value)
		{
			// 将色相限制在0到360之间
			while (hue > 360f || hue < 0f) {
				if (hue >= 360f) hue -= 360f;
				else if (hue < 0f) hue += 360f;
			}

			// 将饱和度限制在0到1之间
			if (saturation > 1f) saturation = 1f;
			else if (saturation < 0f) saturation = 0f;

			// 将明度限制在0到1之间
			if (value > 1f) value = 1f;
			else if (value < 0f) value = 0f;

			int max = (int)(value * 255f);
			int r = 0, g = 0, b = 0;

			// 如果饱和度为0
			if (saturation == 0f) {
				r = max;
				g = max;
				b = max;
			} else {
				// Hue 30 gives sector 0 and f 0.5, so rising is 127 and the color is (255,127,0).
				// Hue 210 gives sector 3 and falling 128, so the color is (0,128,255).
				int i = (int)(hue / 60f);
				float f = hue / 60f - i;
				int min = (int)(max * (1f - saturation));
				int rising = min + (int)(f * max * saturation);
				int falling = max - (int)(f * max * saturation);

				switch (i) {
					case 0: r = max; g = rising; b = min; break;
					case 1: r = falling; g = max; b = min; break;
					case 2: r = min; g = max; b = rising; break;
					case 3: r = min; g = falling; b = max; break;
					case 4: r = rising; g = min; b = max; break;
					case 5: r = max; g = min; b = falling; break;
				}
			}

			return Color.FromArgb(r, g, b);
		}

		Color GetColorFromColorList()
		{
			if (GetPeakColor != null) {
				// A handler's color is used as is and not taken from the palette.
				return GetPeakColor(this);
			}

			// Throws on an empty palette; AddPeak and SetPeaks check Count first.
			var result = m_colorList[m_colorList.Count - 1];
			m_colorList.Remove(result);
			return result;
		}
		#endregion

		#region Include Multi Selection
		void SetNotSelected()
		{
			// Clears the field without the SelectedPeakIndex side effects: no angle snapshot,
			// hover reset or reorder.
			if (m_selectedPeakIndex != NOT_PEAK_INDEX) {
				m_selectedPeakIndex = NOT_PEAK_INDEX;
				Refresh();
			}
		}

		void StartMultiSelection(Point mouseLocation)
		{
			SelectedPeakIndex = NOT_PEAK_INDEX;

			// The mode is set before the start point because any mode other than Rectangle wipes
			// the rectangle corners. A plain drag clears the committed selection; a Ctrl drag
			// keeps it and collects into the temp list.
			if (m_bPressedCtrl) {
				m_multiSelection.Mode = MultiSelectionMode.AddRectangle;
			} else {
				m_multiSelection.Mode = MultiSelectionMode.Rectangle;
			}
			if (m_multiSelection.Mode == MultiSelectionMode.Rectangle) {
				m_multiSelection.SelectedIndexList.Clear();
			}
			m_multiSelection.SetRectangleLocation(mouseLocation);
		}

		void MouseMoveForMultiSelection(Point mouseLocation)
		{
			switch (m_multiSelection.Mode) {
				case MultiSelectionMode.AddRectangle:
				case MultiSelectionMode.Rectangle:
					m_multiSelection.SetRectangleSize(mouseLocation);
					FindMultiSelectionRectangleContainsPeak();
					Refresh();
					break;

				case MultiSelectionMode.Move: // 整体移动
					// A press on a peak sets the drag base, so a Move or ChangeWidth drag has a
					// base peak.
					if (m_multiSelection.MultiSelectedMoveBasePeakIndex != NOT_PEAK_INDEX) {
						UpdateMultiSelectedPeaksPositionAndWidth(mouseLocation);
					}
					break;

				case MultiSelectionMode.ChangeWidth: // 只改变峰值的宽度
					if (m_multiSelection.MultiSelectedMoveBasePeakIndex != NOT_PEAK_INDEX) {
						UpdateMultiSelectedPeaksWidth(mouseLocation);
					}
					break;
			}
		}

		void FindMultiSelectionRectangleContainsPeak()
		{
			// Rebuilt from scratch on each move, so peaks that leave the rectangle drop out again.
			// Only the apex's pixel position is tested.
			if (m_multiSelection.Mode == MultiSelectionMode.Rectangle) {
				m_multiSelection.SelectedIndexList.Clear();
			} else {
				m_multiSelection.TempSelectedIndexList.Clear();
			}

			foreach (var peak in m_peakList) {
				if (m_multiSelection.Rectangle.Contains(GetRealPosition(peak.Position))) {
					if (m_multiSelection.Mode == MultiSelectionMode.Rectangle) {
						m_multiSelection.SelectedIndexList.Add(peak.Index);
					} else {
						m_multiSelection.TempSelectedIndexList.Add(peak.Index);
					}
				}
			}
		}

		float CheckValueRange(float value)
		{
			// Clamps to 0..1, e.g. -0.2 becomes 0 and 1.5 becomes 1.
			if (value < 0) {
				value = 0;
			}
			else if (value > 1) { //1-0之间
				value = 1;
			}

			return value;
		}

		void UpdateMultiSelectedPeaksPositionAndWidth(Point mouseLocation) //整体移动水平垂直
		{
			var peak = m_peakList.Single(p => p.Index == m_multiSelection.MultiSelectedMoveBasePeakIndex);
			float positionX = peak.Position.X;
			float positionY = peak.Position.Y;

			MovePeakPosition(mouseLocation, peak.Index);

			// The other peaks get the base peak's actual move after clamping. If the base at X 0.9
			// is dragged past the edge it stops at 1, a delta of 0.1, and a peak at 0.95 is then
			// clamped at 1. PeakPositionMoved fires inside MovePeakPosition and again below.
			positionX = peak.Position.X - positionX;
			positionY = peak.Position.Y - positionY;

			foreach (var index in m_multiSelection.SelectedIndexList) {
				if (index != m_multiSelection.MultiSelectedMoveBasePeakIndex) {
					var p = m_peakList.Single(peak1 => peak1.Index == index);
					p.ShiftPositionX(positionX);
					p.ShiftPositionY(positionY);
				}
			}

			Refresh();

			if (PeakPositionMoved != null) {
				PeakPositionMoved.Invoke(GetPeakDataArray());
			}
		}

		void UpdateMultiSelectedPeaksWidth(Point mouseLocation) //鼠标拖动改变峰值宽度
		{
			var peak = m_peakList.Single(p => p.Index == m_multiSelection.MultiSelectedMoveBasePeakIndex);
			float angle = peak.Angle;

			UpdatePeakAngle(mouseLocation.X, peak.Index, m_multiSelection.MultiSelectedMoveBasePeakBeforeChangingAngle);

			// As with moving, the other selected peaks receive the base peak's actual angle
			// change, each clamped by the Angle setter.
			angle = peak.Angle - angle;

			foreach (var index in m_multiSelection.SelectedIndexList) {
				if (index != m_multiSelection.MultiSelectedMoveBasePeakIndex) {
					m_peakList.Single(peak1 => peak1.Index == index).Angle += angle;
				}
			}

			Refresh();
			if (PeakAngleChanged != null) {
				PeakAngleChanged.Invoke(GetPeakDataArray());
			}
		}

		void CallPeakPositionMovedEvent()
		{
			if (PeakPositionMoved != null) {
				PeakPositionMoved.Invoke(GetPeakDataArray());
			}
		}

		void CallPeakAngleChangedEvent()
		{
			if (PeakAngleChanged != null) {
				PeakAngleChanged.Invoke(GetPeakDataArray());
			}
		}

		void CheckMaximumPeaks()
		{
			if (m_peakList != null) {
				// Counts only peaks not already excluded, and loops for the gap to the maximum.
				// Over the limit it pushes exclusions; under it, it pops. For example, 10 peaks
				// with a maximum of 8 and an empty stack push 2; raising the maximum back pops
				// them.
				int currentPeakCount = m_peakList.Count - m_exclusionPeakIndexStack.Count;
				long exclusionCount = Math.Abs(currentPeakCount - m_maximumPeakCount);

				for (int i = 0; i < exclusionCount; i++) {
					if (currentPeakCount >= m_maximumPeakCount) {
						switch (m_currentExclusionMode) {
							case MaximumPeakExclusionMode.LastOne:
								// Reads the peak at position currentPeakCount - 1 and lowers the
								// count, so each push takes the next peak down the list; the list
								// order decides which peaks are excluded.
								m_exclusionPeakIndexStack.Push(m_peakList[--currentPeakCount].Index);
								break;

							case MaximumPeakExclusionMode.LowestOne:
								List<Tuple<PointF, uint>> peakPositionList = new List<Tuple<PointF, uint>>();
								foreach (var peak in m_peakList) {
									peakPositionList.Add(new Tuple<PointF, uint>(peak.Position, peak.Index));
								}
								// Ascending by Y scaled by 100 and truncated, so Ys within the
								// same hundredth compare equal and their order is not fixed. The
								// first peak not yet excluded is pushed.
								peakPositionList.Sort(
									(t1, t2) => (int)(t1.Item1.Y * 100) - (int)(t2.Item1.Y * 100));
								m_exclusionPeakIndexStack.Push(
									peakPositionList.Where(t => !m_exclusionPeakIndexStack.Contains(t.Item2)).First().Item2);
								break;
						}
					} else {
						if (m_exclusionPeakIndexStack.Count != 0) {
							m_exclusionPeakIndexStack.Pop();
						}
					}
				}
				Refresh();
			}
		}

		void SelectAllPeaks()
		{
			SelectedPeakIndex = NOT_PEAK_INDEX;
			// Passing through None clears the old list first, so the list built next has no
			// duplicates.
			m_multiSelection.Mode = MultiSelectionMode.None;
			m_multiSelection.Mode = MultiSelectionMode.Selected;

			m_peakList.ForEach(peak => {
				m_multiSelection.SelectedIndexList.Add(peak.Index);
			});

			Refresh();
		}
		#endregion

		#region DrawingHelper
		void DrawBackgroundHelper(Graphics g)
		{
			// A handler replaces the grid entirely.
			if (DrawBackground != null) {
				DrawBackground.Invoke(g);
			} else {
				GUIUtils.DrawBackgroundGrid(g, Size, GridHorizontalLineCount, GridVerticalLineCount);
			}
		}

		void DrawCurveHelper(Graphics g) //Peak List调用DrawPeaks()并更新线条的对象
		{
			if (m_peakList != null) {
				if (DrawCurve != null) {
					// A handler receives only the peak data and replaces all default peak drawing,
					// including handles and exclusion colors.
					DrawCurve.Invoke(g, GetPeakDataArray());
				} else {
					DrawPeaks(m_peakList.ToArray(), g, m_drawingArea, m_peakVisualSettings, m_currentExclusionDrawMode, m_exclusionPeakIndexStack, m_s_maximumDegreeAngle, m_s_minimumDegreeAngle, GetNodeEdgeColor);
				}
			}
		}


		Color GetNodeEdgeColor(uint nodeIndex)
		{
			// Precedence: excluded peaks are black, then selected (single, committed or in a
			// pending drag), then hovered, then normal.
			if (m_exclusionPeakIndexStack.Contains(nodeIndex)) {
				return Color.Black;
			}
			if (nodeIndex == m_selectedPeakIndex || m_multiSelection.SelectedIndexList.Contains(nodeIndex)
			    || m_multiSelection.TempSelectedIndexList.Contains(nodeIndex)) {
				return m_peakVisualSettings.SelectedEdgeColor;
			}
			if (nodeIndex == m_underCursorPeakIndex) {
				return m_peakVisualSettings.HotEdgeColor;
			}
			return m_peakVisualSettings.NormalEdgeColor;
		}


		/// <summary>
		/// Null until OnLoad; the handlers and painting dereference it without checks.
		/// </summary>
		MultiSelectionData m_multiSelection;

		void DrawMultiSelectionRectangle(Graphics g)
		{
			if (m_multiSelection.Mode == MultiSelectionMode.Rectangle || m_multiSelection.Mode == MultiSelectionMode.AddRectangle) {
				var backupSmoothingMode = g.SmoothingMode;
				// Default smoothing keeps the dotted edge crisp. The saved mode is restored so the
				// text and frame drawn next still use HighQuality.
				g.SmoothingMode = SmoothingMode.Default;

				using (var solidBrush = new SolidBrush(Color.FromArgb(m_multiSelectionRectangleVisualSettings.FillAlpha, m_multiSelectionRectangleVisualSettings.FillColor))) {
					g.FillRectangle(solidBrush, m_multiSelection.Rectangle);
				}

				using (var pen = new Pen(m_multiSelectionRectangleVisualSettings.EdgeColor, m_multiSelectionRectangleVisualSettings.EdgeWidth)) {
					pen.DashStyle = m_multiSelectionRectangleVisualSettings.EdgeDashStyle;
					g.DrawRectangle(pen, m_multiSelection.Rectangle.X, m_multiSelection.Rectangle.Y, m_multiSelection.Rectangle.Width, m_multiSelection.Rectangle.Height);
				}

				g.SmoothingMode = backupSmoothingMode;
			}
		}
		#endregion


		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here; the two cursors created in the
			// constructor are not in it.
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
	}
}
