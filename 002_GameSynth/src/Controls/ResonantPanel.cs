/*
 * Shows resonant modes as editable peaks: each is a vertical line capped by a disc, placed in a
 * normalized 0–1 space where X is horizontal position, Y is height and a colour index in 0–1 is a
 * third value. Mouse and keyboard handlers edit the peak list. They add, remove, drag, rubber-band
 * select, nudge and recolour peaks, keep group state in MultiSelectionData, and raise events
 * carrying PeakData snapshots. Dropping one wav file runs modal analysis. Each mode's frequency,
 * amplitude and damping is normalized into 0–1, and the measured ranges are stored so that, while
 * the panel is locked (Editable false), GetPeakDataArray reports raw values. The peak list and the
 * multi-selection state are created in OnLoad, and painting and mouse handling dereference them.
 */
namespace GameSynth.Controls
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Collections.Generic;
	using System.Linq;
	using System.ComponentModel;
	using System.IO;

	/// <summary>
	/// Peaks are identified by a uint Index handed out by m_peakCount, not by their place in
	/// m_peakList. The list order is also the paint order, so the last peak in the list is drawn on
	/// top.
	/// </summary>
	public class ResonantPanel : UserControl
	{
		#region Definition children class ..............................................

		/// <summary>
		/// One peak. It holds a fixed index, a position meant to lie in 0–1, a colour index in 0–1
		/// that picks its colour from Palette, and an optional envelope array that is passed
		/// through from analysis.
		/// </summary>
		public class Peak
		{
			private uint m_index = ResonantPanel.NOT_PEAK_INDEX;
			private PointF m_position = PointF.Empty;
			private Color m_color = Color.Empty;
			private float m_colorIndex = 0.0f;
			private PointF[] m_envelope = null;

			#region Public Properties ...........................................................

			public uint Index { get { return m_index; } }
			/// <summary>
			/// The stored position can leave 0–1 because the Shift methods add without clamping.
			/// The getter returns a clamped copy, so stored (1.2, -0.1) reads as (1, 0).
			/// </summary>
			public PointF Position
			{
				get
				{
					PointF ret = new PointF(m_position.X, m_position.Y);

					// ..... normalize .....
					if (ret.X < 0.0f) ret.X = 0.0f;
					else if (ret.X > 1.0f) ret.X = 1.0f;
					if (ret.Y < 0.0f) ret.Y = 0.0f;
					else if (m_position.Y > 1.0f) ret.Y = 1.0f;

					return ret;
				}
				// The setter stores the value as given. Only reads are clamped, so the constructor
				// and callers that assign Position can store out-of-range values.
				set { m_position = value; }
			}
			public Color Color
			{
				get { return m_color; }
				set { m_color = value; }
			}
			/// <summary>
			/// Builds a new snapshot each call. Position is the clamped reading, and Envelope is
			/// the same array reference the peak holds, not a copy.
			/// </summary>
			public PeakData PeakData
			{
				get
				{
					return new PeakData()
					{
						Position = this.Position,
						Color = this.m_color,
                        ColorIndex = this.m_colorIndex,
						Envelope = this.m_envelope
					};
				}
			}
            /// <summary>
            /// Setting the index recomputes the colour at once. The value itself is not clamped
            /// here; Palette.GetColor simply returns an end colour for values at or beyond 0 or 1.
            /// </summary>
            public float ColorIndex {
                get => m_colorIndex;
                set
                {
                    m_colorIndex = value;
                    m_color = Palette.GetColor(m_colorIndex);
                }
            }

            #endregion

            #region Public Method ...............................................................

            /// <summary>
            /// Position goes through the property setter, so it is stored unclamped. The colour is
            /// derived from the colour index right away.
            /// </summary>
            public Peak(uint index, PointF position, float colorIndex, PointF[] envelope)
			{
				m_index = index;
				this.Position = position;
				m_colorIndex = colorIndex;
				m_color = Palette.GetColor(m_colorIndex);
				m_envelope = envelope;
			}
			/// <summary>
			/// Clamps an absolute height into 0–1 before storing it, unlike ShiftPositionY.
			/// </summary>
			public void SetPositionY(float y)
			{
				// ..... normalize .....
				if (y < 0f) y = 0f;
				else if (y > 1f) y = 1f;

				m_position.Y = y;
			}
			public void SetPositionX(float x)
			{
				// ..... normalize .....
				if (x < 0f) x = 0f;
				else if (x > 1f) x = 1f;

				m_position.X = x;
			}
			/// <summary>
			/// Adds the offset to the stored Y with no clamping. The value may run past 0 or 1, and
			/// only the Position getter clamps it.
			/// </summary>
			public void ShiftPositionY(float shiftValue)
			{
				m_position.Y += shiftValue;
			}
			public void ShiftPositionX(float shiftValue)
			{
				m_position.X += shiftValue;
			}
			/// <summary>
			/// Alt-drag recolouring. y is the clamped cursor height, and the colour index moves by
			/// (y − stored Y), then is clamped to 0–1. Example: stored Y 0.5, y 0.7, index 0.3
			/// gives 0.3 − (0.5 − 0.7) = 0.5. Y is not changed here, so repeated calls with the
			/// cursor held above the peak keep raising the index.
			/// </summary>
			public void SetColor(float y)
			{
				// ..... normalize .....
				if (y < 0f) y = 0f;
				else if (y > 1f) y = 1f;

				m_colorIndex -= (m_position.Y - y);
				// ..... normalize .....
				if (m_colorIndex < 0) m_colorIndex = 0;
				if (m_colorIndex > 1f) m_colorIndex = 1f;

				m_color = Palette.GetColor(m_colorIndex);
			}
			/// <summary>
			/// Unlike the position shifts, the colour index is clamped right after the offset is
			/// added. With the index at 0.95, a shift of 0.1 gives 1.
			/// </summary>
			public void ShiftColorIndex(float shiftValue)
			{
				m_colorIndex += shiftValue;

				// ..... normalize .....
				if (m_colorIndex < 0) m_colorIndex = 0;
				if (m_colorIndex > 1f) m_colorIndex = 1f;

				m_color = Palette.GetColor(m_colorIndex);
			}

			#endregion
		}

		#endregion

		#region Definition visual setting class ........................................

		/// <summary>
		/// Radius and EdgeWidth are not only visual. UpdateDrawingArea shrinks the drawing area by
		/// them, and FindUnderCursorPeak uses Radius for the hit-test square.
		/// </summary>
		public class PeakVisualSettings
		{
			private float m_radius = 1.0f;
			private float m_edgeWidth = 1.0f;
			private Color m_edgeNormalColor = Color.Black;
			private Color m_edgeHotColor = Color.Gray;
			private Color m_edgeSelectedColor = Color.White;

			#region Public Properties ...........................................................

			public float Radius
			{
				get { return m_radius; }
				set { m_radius = value; }
			}
			public float EdgeWidth
			{
				get { return m_edgeWidth; }
				set { m_edgeWidth = value; }
			}
			public Color NormalEdgeColor
			{
				get { return m_edgeNormalColor; }
				set { m_edgeNormalColor = value; }
			}
			public Color HotEdgeColor
			{
				get { return m_edgeHotColor; }
				set { m_edgeHotColor = value; }
			}
			public Color SelectedEdgeColor
			{
				get { return m_edgeSelectedColor; }
				set { m_edgeSelectedColor = value; }
			}

			#endregion
		}

		#endregion

		#region Definition multi selection data struct .............................

		/// <summary>
		/// Group-selection state. None means no group. Rectangle and AddRectangle are used while a
		/// rubber band is dragged. Selected is used after release with a group, and Move while the
		/// group is dragged by one of its peaks. The mouse handlers switch on Mode to decide which
		/// list to fill and what mouse-up does.
		/// </summary>
		public class MultiSelectionData
		{
			private MultiSelectionMode m_mode;
			private RectangleF m_rectangle = RectangleF.Empty;
			private PointF m_rectStartLocation = PointF.Empty;
			private PointF m_rectEndLocation = PointF.Empty;
			/// <summary>
			/// SelectedIndexList holds the committed group of peak indices. TempSelectedIndexList
			/// holds peaks inside an AddRectangle band until mouse-up merges them.
			/// </summary>
			private List<uint> m_selectedIndexList;
			private List<uint> m_tempSelectedIndexList;
			/// <summary>
			/// The index of the group member the user grabbed. Its drag is mirrored onto the rest
			/// of the group.
			/// </summary>
			private uint m_multiSelectedMoveBasePeakIndex = ResonantPanel.NOT_PEAK_INDEX;
			private float m_multiSelectedMoveBasePeakBeforeChangingAngle = float.MinValue;

			#region Public Properties .............................................................

			public MultiSelectionMode Mode
			{
				get { return m_mode; }
				// Side effects depend on the old and new mode. Going from Move to Selected forgets
				// the grabbed peak. Any mode other than Rectangle drops the band geometry. None
				// clears the committed group, so setting None and then Selected, as SelectAllPeaks
				// does, empties the list before it is refilled.
				set
				{
					if (m_mode == MultiSelectionMode.Move && value == MultiSelectionMode.Selected)
					{
						m_multiSelectedMoveBasePeakIndex = ResonantPanel.NOT_PEAK_INDEX;
						m_multiSelectedMoveBasePeakBeforeChangingAngle = float.MinValue;
					}

					m_mode = value;

					// AddRectangle also counts as not Rectangle, so switching into it wipes the
					// start point. StartMultiSelection records the anchor after changing the mode,
					// so the anchor survives.
					if (m_mode != MultiSelectionMode.Rectangle)
					{
						m_rectangle = RectangleF.Empty;
						m_rectStartLocation = PointF.Empty;
						m_rectEndLocation = PointF.Empty;
					}

					if (m_mode == MultiSelectionMode.None)
					{
						m_selectedIndexList.Clear();
					}
				}
			}
            public RectangleF Rectangle { get { return m_rectangle; } }
            public List<uint> SelectedIndexList
			{
				get { return m_selectedIndexList; }
				set { m_selectedIndexList = value; }
			}
			public List<uint> TempSelectedIndexList
			{
				get { return m_tempSelectedIndexList; }
				set { m_tempSelectedIndexList = value; }
			}
			public uint MultiSelectedMoveBasePeakIndex
			{
				get { return m_multiSelectedMoveBasePeakIndex; }
				set { m_multiSelectedMoveBasePeakIndex = value; }
			}
			public float MultiSelectedMoveBasePeakBeforeChangingAngle
			{
				get { return m_multiSelectedMoveBasePeakBeforeChangingAngle; }
				set { m_multiSelectedMoveBasePeakBeforeChangingAngle = value; }
			}

            #endregion

            #region Public Method ...................................................................

            public MultiSelectionData()
			{
				m_mode = MultiSelectionMode.None;
				m_selectedIndexList = new List<uint>();
				m_tempSelectedIndexList = new List<uint>();
			}
			/// <summary>
			/// Fixes the anchor corner of the band. SetRectangleSize measures from it on every
			/// mouse move.
			/// </summary>
			public void SetRectangleLocation(PointF mouseLocation)
			{
				m_rectStartLocation = mouseLocation;
			}
			/// <summary>
			/// Normalizes the anchor and the current mouse point to a top-left origin with positive
			/// size, so dragging in any direction works with RectangleF.Contains. Example: start
			/// (50,40) and mouse (20,60) give X 20, Y 40, W 30, H 20.
			/// </summary>
			public void SetRectangleSize(PointF mouseLocation)
			{
				m_rectEndLocation = mouseLocation;

				m_rectangle.X = (m_rectStartLocation.X <= m_rectEndLocation.X) ? m_rectStartLocation.X : m_rectEndLocation.X;
				m_rectangle.Y = (m_rectStartLocation.Y <= m_rectEndLocation.Y) ? m_rectStartLocation.Y : m_rectEndLocation.Y;
				m_rectangle.Width = (float)Math.Abs(m_rectEndLocation.X - m_rectStartLocation.X);
				m_rectangle.Height = (float)Math.Abs(m_rectEndLocation.Y - m_rectStartLocation.Y);
			}

            #endregion
        }

		#endregion

		#region Select multi selection rectangle visual data attributes ........

		public class MultiSelectionRectangleVisualSettings
		{
			private Color m_edgeColor = Color.Black;
			private float m_edgeWidth = 1.0f;
			private DashStyle m_edgeDashStyle = DashStyle.Dot;
			private Color m_fillColor = Color.White;
			private int m_fillAlpha = 128;

			#region Public Properties ...........................................................

			public Color EdgeColor
			{
				get { return m_edgeColor; }
				set { m_edgeColor = value; }
			}
			public float EdgeWidth
			{
				get { return m_edgeWidth; }
				set { m_edgeWidth = value; }
			}
			public DashStyle EdgeDashStyle
			{
				get { return m_edgeDashStyle; }
				set { m_edgeDashStyle = value; }
			}
			public Color FillColor
			{
				get { return m_fillColor; }
				set { m_fillColor = value; }
			}
			/// <summary>
			/// Clamped to 0–255 because Color.FromArgb, which the band drawing uses with this
			/// alpha, throws outside that range. Setting 300 stores 255.
			/// </summary>
			public int FillAlpha
			{
				get { return m_fillAlpha; }
				set
				{
					m_fillAlpha = value;
					if (m_fillAlpha < 0) m_fillAlpha = 0;
					else if (m_fillAlpha > 255) m_fillAlpha = 255;
				}
			}

			#endregion
		}

		#endregion

		#region Game Synth Color Palette .......................................................

		/// <summary>
		/// A two-colour gradient that maps a colour index to a colour.
		/// </summary>
		public static class Palette
		{
			private static readonly Color PALETTE_COLOR_1 = Color.DarkOrange;
			private static readonly Color PALETTE_COLOR_2 = Color.OrangeRed;

			/// <summary>
			/// Values at or below 0 return the first colour and values at or above 1 return the
			/// second. Values between are a linear per-channel blend, so 0.5 gives each channel
			/// halfway between the two, truncated to an int.
			/// </summary>
			public static Color GetColor(float value)
			{
				Color ret = Color.Empty;

				if (value <= 0f) ret = PALETTE_COLOR_1;
				else if (value >= 1f) ret = PALETTE_COLOR_2;
				else ret = ColorInterpolation(PALETTE_COLOR_1, PALETTE_COLOR_2, value);

				return ret;
			}
            /// <summary>
            /// The same mapping with caller-chosen end colours. GetPeakColor uses it to shade peaks
            /// between two greys while the panel is locked.
            /// </summary>
            public static Color GetColor(float value, Color color1, Color color2)
            {
                Color ret = Color.Empty;

                if (value <= 0f) ret = color1;
                else if (value >= 1f) ret = color2;
                else ret = ColorInterpolation(color1, color2, value);

                return ret;
            }
            /// <summary>
            /// Each channel is r1 + (r2 − r1) × factor, truncated toward zero. Alpha is not carried
            /// over, so the result is opaque. The callers keep factor inside (0,1), so each channel
            /// stays within 0–255.
            /// </summary>
            private static Color ColorInterpolation(Color color1, Color color2, float factor)
			{
				float r1 = color1.R;
				float g1 = color1.G;
				float b1 = color1.B;

				float r2 = color2.R;
				float g2 = color2.G;
				float b2 = color2.B;

				float r = r1 + (r2 - r1) * factor;
				float g = g1 + (g2 - g1) * factor;
				float b = b1 + (b2 - b1) * factor;

				return Color.FromArgb((int)r, (int)g, (int)b);
			}
		}

        #endregion

        #region Defining enumerations ..........................................................

        /// <summary>
        /// Picks which peaks count as beyond MaximumPeakCount. LastOne takes them from the end of
        /// the list and LowestOne takes the lowest Y first.
        /// </summary>
        public enum MaximumPeakExclusionMode { LastOne, LowestOne }
		/// <summary>
		/// Unvisible skips excluded peaks when drawing. Gray still draws them, and GetPeakColor
		/// paints them silver.
		/// </summary>
		public enum MaximumPeakExclusionDrawMode { Unvisible, Gray }
		public enum MultiSelectionMode { None, Single, Rectangle, AddRectangle, Selected, Move }

        #endregion

        #region Defining structs ...............................................................

        /// <summary>
        /// Position and ColorIndex are 0–1 while the panel is editable. While it is locked,
        /// GetPeakDataArray replaces them with raw frequency, amplitude and damping values.
        /// </summary>
        public struct PeakData
		{
			public PointF Position;
			public Color Color;
            public float ColorIndex;
            public PointF[] Envelope;

            #region Public Method

            public override string ToString()
			{
				return "Position: " + this.Position.ToString() + ", Width: " + this.Color.ToString() + ", Envelope: " + ((this.Envelope != null) ? this.Envelope.Length.ToString() : "Null");
			}

            #endregion
        }
		/// <summary>
		/// Pixel endpoints of one peak's vertical line. Top is the disc centre.
		/// </summary>
		public struct CurveData
		{
			public PointF Top;
			public PointF Bottom;
		}

        #endregion

        #region Defining events ................................................................

        /// <summary>
        /// Each event below is raised with an array from GetPeakDataArray, so its values are raw
        /// while the panel is locked. ChangeEditabled passes null instead.
        /// </summary>
        public event ResonantPanel.ResonantPanelDrawingEventHandler DrawIndicate;
		public event ResonantPanel.ResonantPanelEventHandler PeakAdded;
		public event ResonantPanel.ResonantPanelEventHandler PeakRemoved;
		public event ResonantPanel.ResonantPanelEventHandler PeakPositionMoved;
		public event ResonantPanel.ResonantPanelEventHandler PeaksSet;
		public event ResonantPanel.ResonantPanelEventHandler ChangeEditabled;

		public delegate void ResonantPanelDrawingEventHandler(ResonantPanel sender, PaintEventArgs e);
		public delegate void ResonantPanelEventHandler(ResonantPanel sender, PeakData[] peakDataArray);

        #endregion

        // └ Define ......................................................................................
        // ┌ Composition ..................................................................................

        #region Define field ..................................................................
        #region Const value

        public const uint NOT_PEAK_INDEX = uint.MaxValue;
        /// <summary>
        /// Default cap on visible peaks. Peaks beyond it stay in the list but are marked through
        /// m_exclusionPeakIndexStack.
        /// </summary>
        private const uint DEFAULT_MAXIMUM_PEAK_COUNT = 8u;
		/// <summary>
		/// Default step for one arrow-key press, in normalized units. 0.001 is one thousandth of
		/// the drawing area.
		/// </summary>
		private const float DEFAULT_SHIFT_X_POS_VALUE = 0.001f;
		private const float DEFAULT_SHIFT_Y_POS_VALUE = 0.001f;
		/// <summary>
		/// Step applied per numeric-keypad plus or minus press to the colour index.
		/// </summary>
		private const float DEFAULT_INCREMENT_COLOR_VALUE = 0.05f;

        #endregion
        #region Main sounds

        // ..... visual .....
        private uint m_maximumPeakCount = DEFAULT_MAXIMUM_PEAK_COUNT;
		/// <summary>
		/// Indices of peaks currently over the limit. They are drawn silver or hidden and ignored
		/// by the count in CheckMaximumPeaks, but they stay in m_peakList.
		/// </summary>
		private Stack<uint> m_exclusionPeakIndexStack = new Stack<uint>();
		/// <summary>
		/// Created in OnLoad or SetPeaks. Its order is the paint and hit-test order, which
		/// SelectedPeakToFront changes.
		/// </summary>
		private List<Peak> m_peakList;
		/// <summary>
		/// Hue ramp built by GetColorList in OnLoad, one colour per allowed peak.
		/// </summary>
		private List<Color> m_colorList;
		// ..... interaction .....
		private uint m_peakCount = 0u;
		/// <summary>
		/// The hovered peak, or NOT_PEAK_INDEX. It picks the hot edge colour when drawing.
		/// </summary>
		private uint m_underCursorPeakIndex = ResonantPanel.NOT_PEAK_INDEX;
		private uint m_selectedPeakIndex = ResonantPanel.NOT_PEAK_INDEX;

		#endregion
		#region Appearance design

		/// <summary>
		/// Pixel rectangle onto which normalized 0–1 positions map. It is inset by the disc radius
		/// so discs at the edges stay visible.
		/// </summary>
		private RectangleF m_drawingArea = RectangleF.Empty;
		private PeakVisualSettings m_peakVisualSettings = new PeakVisualSettings();
		private MultiSelectionData m_multiSelection;
		private MultiSelectionRectangleVisualSettings m_multiSelectionRectangleVisualSettings = new MultiSelectionRectangleVisualSettings();
		private float m_shiftXPositionValue = DEFAULT_SHIFT_X_POS_VALUE;
		private float m_shiftYPositionValue = DEFAULT_SHIFT_Y_POS_VALUE;
		/// <summary>
		/// Pixel region in which the grabbed peak may move during a group move without pushing any
		/// member outside 0–1. It is computed by UpdateMultiMovableArea.
		/// </summary>
		private RectangleF m_multiMovableArea = RectangleF.Empty;
		private PointF m_multiMovingBasePoint = PointF.Empty;
		private float m_incrementColorValue = DEFAULT_INCREMENT_COLOR_VALUE;
		private MaximumPeakExclusionMode m_currentExclusionMode = MaximumPeakExclusionMode.LowestOne;
		private MaximumPeakExclusionDrawMode m_currentExclusionDrawMode = MaximumPeakExclusionDrawMode.Gray;

        #endregion
        #region User input

        /// <summary>
        /// Modifier state copied from every key event. MovePeakPosition reads these flags to decide
        /// which axis or value a drag changes.
        /// </summary>
        private bool m_bPressedCtrl = false;
		private bool m_bPressedShift = false;
		private bool m_bPressedAlt = false;
		private Cursor m_curDefault;
		private Cursor m_curChangeDumping;
		/// <summary>
		/// Set by RemoveAllPeaksHelper so RemovePeak skips its per-peak repaint and PeakRemoved
		/// event during a batch.
		/// </summary>
		private bool m_bSkipRefresh = false;
        private bool m_bEditabled = true;
        #endregion

        /// <summary>
        /// Range of the last analysed modes. The values start at opposite extremes so the first
        /// Math.Max or Math.Min replaces them. GetPeakDataArray and GetAnalyzedRawData map 0–1 back
        /// through these ranges.
        /// </summary>
        private float m_freqMaxForAnalyze = float.MinValue;
		private float m_freqMinForAnalyze = float.MaxValue;
		private float m_ampMaxForAnalyze = float.MinValue;
		private float m_ampMinForAnalyze = float.MaxValue;
		private float m_dampMaxForAnalyze = float.MinValue;
		private float m_dampMinForAnalyze = float.MaxValue;
        private System.ComponentModel.IContainer components;

        #endregion

        #region Define property ...............................................................

        /// <summary>
        /// Selecting a peak clears hover, moves the peak to the end of the list so it paints on
        /// top, and repaints. The index must exist in the list, because SelectedPeakToFront looks
        /// it up with Single. Setting NOT_PEAK_INDEX only clears hover.
        /// </summary>
        public uint SelectedPeakIndex
		{
			get { return m_selectedPeakIndex; }
			set
			{
				m_selectedPeakIndex = value;
				this.UnderCursorPeakIndex = ResonantPanel.NOT_PEAK_INDEX;

				if (m_selectedPeakIndex != ResonantPanel.NOT_PEAK_INDEX)
				{
					this.SelectedPeakToFront();
					this.Refresh();
				}
			}
		}
		/// <summary>
		/// Repaints only when the value actually changes, so hovering over empty space does not
		/// repaint on every mouse move.
		/// </summary>
		public uint UnderCursorPeakIndex
		{
			get { return m_underCursorPeakIndex; }
			private set
			{
				uint old = m_underCursorPeakIndex;
				m_underCursorPeakIndex = value;
				if (old != m_underCursorPeakIndex)
				{
					this.Refresh();
				}
			}
		}

		/// <summary>
		/// Reading returns fresh snapshots, raw while the panel is locked. Writing replaces every
		/// peak through SetPeaks, which renumbers them from 0.
		/// </summary>
		public PeakData[] Peaks
		{
			get { return GetPeakDataArray(); }
			set { SetPeaks(value); }
		}

        [TypeConverter(typeof(ExpandableObjectConverter))]
        public PeakVisualSettings PeakVisual
		{
			get { return m_peakVisualSettings; }
			set
			{
				m_peakVisualSettings = value;
				this.UpdateDrawingArea();
			}
		}
		/// <summary>
		/// Re-evaluates the exclusion stack against the new limit right away.
		/// </summary>
		public uint MaximumPeakCount
		{
			get { return m_maximumPeakCount; }
			set
			{
				m_maximumPeakCount = value;
				this.CheckMaximumPeaks();
			}
		}
		public MultiSelectionData MultiSelection { get { return m_multiSelection; } }
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public MultiSelectionRectangleVisualSettings MultiSelectionRectangleVisual
		{
			get { return m_multiSelectionRectangleVisualSettings; }
			set { m_multiSelectionRectangleVisualSettings = value; }
		}
		public float ShiftXPositionValue
		{
			get { return m_shiftXPositionValue; }
			set { m_shiftXPositionValue = value; }
		}
		public float ShiftYPositionValue
		{
			get { return m_shiftYPositionValue; }
			set { m_shiftYPositionValue = value; }
		}
		public float IncrementColorValue
		{
			get { return m_incrementColorValue; }
			set { m_incrementColorValue = value; }
		}
		public MaximumPeakExclusionDrawMode CurrentExclusionDrawMode
		{
			get { return m_currentExclusionDrawMode; }
			set
			{
				m_currentExclusionDrawMode = value;
                this.Refresh();
			}
		}
		/// <summary>
		/// Clears the stack and rebuilds it from scratch under the new rule.
		/// </summary>
		public MaximumPeakExclusionMode CurrentExclusionMode
		{
			get { return m_currentExclusionMode; }
			set
			{
				m_currentExclusionMode = value;
				m_exclusionPeakIndexStack.Clear();
				this.CheckMaximumPeaks();
			}
		}
		public uint GridHorizontalLineCount { get; set; }
		public uint GridVerticalLineCount { get; set; }
		/// <summary>
		/// Raises ChangeEditabled on every assignment, even when the value does not change.
		/// </summary>
		public bool Editable
		{
			get { return m_bEditabled; }
			set
			{
				m_bEditabled = value;
				if (ChangeEditabled != null) ChangeEditabled(this, null);
			}
		}

        #endregion

        #region Member method

        /// <summary>
        /// Custom cursors are loaded only when a main form exists and it is not in design mode.
        /// Otherwise the default cursor stays as it is.
        /// </summary>
        public ResonantPanel()
		{
            InitializeComponent();

            this.DoubleBuffered = true;

			// ..... set cursor .....
			if ((Globals.MainForm != null) && (!Globals.MainForm.IsDesignMode))
			{
				m_curDefault = CursorUtils.CreateCursorFromImage(Properties.Resources.CursorPencil, new Size(-7, -7), false);
				m_curChangeDumping = new Cursor(Properties.Resources.CorsorResonantDumpingChange.GetHicon());
				this.Cursor = m_curDefault;
			}

			// ..... set default value .....
			this.GridHorizontalLineCount = 1u;
			this.GridVerticalLineCount = 1u;
		}
		/// <summary>
		/// Creates the peak list, the colour ramp and the multi-selection state. OnPaint and the
		/// mouse handlers read m_multiSelection without a null check.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

            m_peakList = new List<Peak>();

            // ..... set peak color list .....
            GetColorList();

			// ..... set multi selection data .....
			m_multiSelection = new MultiSelectionData();
		}

		#region Override method

		/// <summary>
		/// Draws in layers, each over the previous: grid, peaks, rubber band, a hint when there are
		/// no peaks, the move area, the control border, and finally the DrawIndicate subscribers on
		/// top.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// ..... 公共設定 .....
			e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

			// ..... 背景描画 .....
			this.DrawBackgroundHelper(e);

			// ..... ピーク描画 .....
			this.DrawPeakHelper(e.Graphics);

			// ..... マルチ選択用矩形の描画 .....
			this.DrawMultiSelectionRectangle(e.Graphics);

			// ..... テキスト描画 .....
			if ((m_peakList == null)||(m_peakList.Count == 0))
			{
				string text = "Double-click to add a mode" + Environment.NewLine + "or drop a wave file";
				GUIUtils.DrawTransparentBigText(e.Graphics, text, this.Font.FontFamily, this.Size);
			}

			// ..... マルチ回転ピークの移動範囲表示 .....
			if (m_multiSelection.Mode == MultiSelectionMode.Move)
			{
				if (m_bPressedAlt == false)
				{
					// ..... back .....
					e.Graphics.SmoothingMode = SmoothingMode.Default;
					using (SolidBrush brush = new SolidBrush(Color.FromArgb(16, Color.Red)))
					{
						e.Graphics.FillRectangle(brush, m_multiMovableArea);
					}

					// ..... edge .....
					using (Pen edgePen = new Pen(Color.FromArgb(128, Color.White), 1.0f))
					{
						edgePen.DashStyle = DashStyle.Dot;
						e.Graphics.DrawRectangle(edgePen, m_multiMovableArea.X, m_multiMovableArea.Y, m_multiMovableArea.Width, m_multiMovableArea.Height);
					}
				}
			}

			// ..... コントロール用 枠の描画 .....
			using (Pen edgePen = new Pen(Color.Black, 1.0f))
			{
				// Width − 1 and Height − 1 keep the right and bottom border lines inside the
				// client area.
				e.Graphics.DrawRectangle(edgePen, 0, 0, this.Width - 1, this.Height - 1);
			}

			// ..... 描画イベント処理 .....
			if (this.DrawIndicate != null)
			{
				this.DrawIndicate(this, e);
			}
		}
		/// <summary>
		/// With no group, a click on a peak selects it whether or not Ctrl is held, and a plain
		/// click on empty space starts a rubber band. Ctrl-click on empty space does nothing. With
		/// a group selected, empty space starts a new band. Ctrl-click on a member only records it
		/// as the grabbed peak, and a plain click on a member enters Move and computes the allowed
		/// area.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// ..... 左クリックが押された & エディット可能のとき .....
			if (e.Button == MouseButtons.Left && Editable)
			{
				uint underCursorIndex = this.FindUnderCursorPeak(e.Location);
				
				// ..... 表示用マルチ選択判定 .....
				if (m_multiSelection.Mode == MultiSelectionMode.None)
				{
					if (m_bPressedCtrl)
					{
						if (underCursorIndex != ResonantPanel.NOT_PEAK_INDEX) this.SelectedPeakIndex = underCursorIndex;
					}
					else if (underCursorIndex != ResonantPanel.NOT_PEAK_INDEX)
					{
						this.SelectedPeakIndex = underCursorIndex;
					}
					else
					{
						// ..... start multi selection .....
						this.StartMultiSelection(e.Location);
					}
				}
				else if (m_multiSelection.Mode == MultiSelectionMode.Selected)
				{
					if (underCursorIndex == ResonantPanel.NOT_PEAK_INDEX)
					{
						// ..... start multi selection .....
						this.StartMultiSelection(e.Location);
					}
					else
					{
						if (m_bPressedCtrl)
						{
							m_multiSelection.MultiSelectedMoveBasePeakIndex = underCursorIndex;
						}
						else
						{
							m_multiSelection.Mode = MultiSelectionMode.Move;
							m_multiSelection.MultiSelectedMoveBasePeakIndex = underCursorIndex;
							this.UpdateMultiMovableArea();
						}

					}
				}
			}

			base.OnMouseDown(e);
		}
		/// <summary>
		/// A left drag with no group moves the selected peak. In any other mode the drag is passed
		/// to MouseMoveForMultiSelection. Without the left button held, only the hover state is
		/// updated.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// ..... 左クリックが押されている & エディット可能のとき .....
			if (e.Button == MouseButtons.Left && Editable)
			{
				// ..... マルチ選択判定 .....
				if (m_multiSelection.Mode == MultiSelectionMode.None)
				{
					if (m_selectedPeakIndex != ResonantPanel.NOT_PEAK_INDEX)
					{
						this.MovePeakPosition(e.Location, m_selectedPeakIndex);
						this.Refresh();
					}
				}
				else
				{
					this.MouseMoveForMultiSelection(e.Location);
				}
			}
			// ..... カーソルの下に要素があるかどうかの判定 .....
			else
			{
				this.UnderCursorPeakIndex = this.FindUnderCursorPeak(e.Location);
			}

			base.OnMouseMove(e);
		}
		/// <summary>
		/// Mouse-up settles the selection mode.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && Editable)
			{
				// ..... マルチ選択判定 .....
				switch (m_multiSelection.Mode)
				{
					// Merges the band's peaks into the group, skipping ones already in it, then
					// keeps the group selected.
					case MultiSelectionMode.AddRectangle:
						if (m_multiSelection.TempSelectedIndexList.Count != 0)
						{
							foreach (uint index in m_multiSelection.TempSelectedIndexList)
							{
								if (!m_multiSelection.SelectedIndexList.Contains(index))
								{
									m_multiSelection.SelectedIndexList.Add(index);
								}
							}
							m_multiSelection.TempSelectedIndexList.Clear();
						}
						m_multiSelection.Mode = MultiSelectionMode.Selected;
						this.Refresh();
						break;
					case MultiSelectionMode.Rectangle:
						// A band that caught no peak or one peak ends group mode. A single caught
						// peak becomes the ordinary selection.
						if (m_multiSelection.SelectedIndexList.Count <= 1)
						{
							if (m_multiSelection.SelectedIndexList.Count == 1)
							{
								// Writes the field directly, so the property's reorder and hover
								// reset do not run. The Refresh below repaints.
								m_selectedPeakIndex = m_multiSelection.SelectedIndexList.First();
							}
							m_multiSelection.Mode = MultiSelectionMode.None;
						}
						else
						{
							m_multiSelection.Mode = MultiSelectionMode.Selected;
						}
						this.Refresh();
						break;
					case MultiSelectionMode.Move:
						m_multiSelection.Mode = MultiSelectionMode.Selected;
						this.Refresh();
						break;
					// Mode is still Selected here only after a Ctrl-click on a group member,
					// because mouse-down leaves the mode unchanged in that case. Releasing then
					// drops the group.
					case MultiSelectionMode.Selected:
						m_multiSelection.Mode = MultiSelectionMode.None;
						this.Refresh();
						break;
					default:
						break;
				}
			}

			base.OnMouseUp(e);
		}
		/// <summary>
		/// Handled in the preview stage with IsInputKey set, so arrow keys reach OnKeyDown instead
		/// of being treated as focus navigation by WinForms.
		/// </summary>
		protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
		{
			if (this.Editable)
			{
				switch (e.KeyCode)
				{
					// ..... Delete .....
					case Keys.Delete:
						//もしMultiSelection modeが選択状態なら、foreach文によって要素一つずつ消去していく。そしてマルチセレクションモードを空に戻す。
						if (this.m_multiSelection.Mode == MultiSelectionMode.Selected)
						{
							// RemovePeak does not touch SelectedIndexList, so iterating it while
							// removing is stable. The list is then cleared by switching the mode
							// to None.
							foreach (uint index in m_multiSelection.SelectedIndexList)
							{
								RemovePeak(index);
							}
							this.m_multiSelection.Mode = MultiSelectionMode.None;
						}
						//それ以外の状態なら、選択している要素(select)を削除する
						else
						{
							// With nothing selected, Single finds no peak and the empty catch in
							// RemovePeak turns the key into a no-op.
							this.RemovePeak(m_selectedPeakIndex);
						}

						e.IsInputKey = true;
						break;
					
					// ..... LEFT MOVE .....
					case Keys.Left:
						// Arrow keys act on the group when one is selected, on the single
						// selection when no group exists, and do nothing during a band drag or
						// group move.
						if (m_multiSelection.Mode == MultiSelectionMode.Selected)
						{
							ShiftLeftPeaks(m_shiftXPositionValue, m_multiSelection.SelectedIndexList);
						}
						else if (m_multiSelection.Mode == MultiSelectionMode.None)
						{
							// The single-peak path wraps the selected index in a list. The Shift
							// methods skip indices not in the list, so NOT_PEAK_INDEX leaves
							// everything unchanged.
							ShiftLeftPeaks(m_shiftXPositionValue, new List<uint>() { m_selectedPeakIndex });
						}

						e.IsInputKey = true;
						break;

					// ..... RIGHT MOVE .....
					case Keys.Right:
						if (m_multiSelection.Mode == MultiSelectionMode.Selected)
						{
							ShiftRightPeaks(m_shiftXPositionValue, m_multiSelection.SelectedIndexList);
						}
						else if (m_multiSelection.Mode == MultiSelectionMode.None)
						{
							ShiftRightPeaks(m_shiftXPositionValue, new List<uint>() { m_selectedPeakIndex });
						}

						e.IsInputKey = true;
						break;

					// ..... UP MOVE .....
					case Keys.Up:
						if (m_multiSelection.Mode == MultiSelectionMode.Selected)
						{
							ShiftUpPeaks(m_shiftYPositionValue, m_multiSelection.SelectedIndexList);
						}
						else if (m_multiSelection.Mode == MultiSelectionMode.None)
						{
							ShiftUpPeaks(m_shiftYPositionValue, new List<uint>() { m_selectedPeakIndex });
						}

						e.IsInputKey = true;
						break;

					// ..... DOWN MOVE .....
					case Keys.Down:
						if (m_multiSelection.Mode == MultiSelectionMode.Selected)
						{
							ShiftDownPeaks(m_shiftYPositionValue, m_multiSelection.SelectedIndexList);
						}
						else if (m_multiSelection.Mode == MultiSelectionMode.None)
						{
							ShiftDownPeaks(m_shiftYPositionValue, new List<uint>() { m_selectedPeakIndex });
						}

						e.IsInputKey = true;
						break;

					// ..... ADD .....
					case Keys.Insert:
						// Adds a peak where the mouse is now, converted from screen to client
						// coordinates and clamped into 0–1 by GetPeakPositionFromMouseLocation.
						this.AddPeak(this.GetPeakPositionFromMouseLocation(this.PointToClient(Control.MousePosition)));
						e.IsInputKey = true;
						break;

					// ..... COLOR CHANGE .....
					case Keys.Add:
						// Keys.Add and Keys.Subtract are the numeric keypad plus and minus.
						// Outside group mode they recolour the single selected peak.
						if (m_multiSelection.Mode == MultiSelectionMode.Selected)
						{
							this.PeaksColorChange(m_multiSelection.SelectedIndexList, true);
						}
						else
						{
							this.PeaksColorChange(new List<uint>() { m_selectedPeakIndex }, true);
						}
						e.IsInputKey = true;
						break;

					// ..... COLOR CHANGE .....
					case Keys.Subtract:
						if (m_multiSelection.Mode == MultiSelectionMode.Selected)
						{
							this.PeaksColorChange(m_multiSelection.SelectedIndexList, false);
						}
						else
						{
							this.PeaksColorChange(new List<uint>() { m_selectedPeakIndex }, false);
						}
						e.IsInputKey = true;
						break;

					// ..... ALL SELECT .....
					case Keys.A:
						// Equality with Keys.Control means only Ctrl alone counts; Ctrl+Shift+A
						// does not select all.
						if (Control.ModifierKeys == Keys.Control)
						{
							this.SelectAllPeaks();
							e.IsInputKey = true;
						}
						break;
				}
			}
			base.OnPreviewKeyDown(e);
		}
		/// <summary>
		/// Every key event refreshes the modifier flags and repaints, so pressing or releasing Alt
		/// shows or hides the move-area overlay at once.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			m_bPressedAlt = e.Alt;
			m_bPressedCtrl = e.Control;
			m_bPressedShift = e.Shift;
			this.Refresh();

			base.OnKeyDown(e);
		}
		protected override void OnKeyUp(KeyEventArgs e)
		{
			m_bPressedAlt = e.Alt;
			m_bPressedCtrl = e.Control;
			m_bPressedShift = e.Shift;
			this.Refresh();
			base.OnKeyUp(e);
		}
		/// <summary>
		/// Double-clicking empty space adds a peak there. Double-clicking a peak removes it, but
		/// only when no group is active. The single-click handlers have already run for the same
		/// clicks.
		/// </summary>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			// ..... 左クリック & 編集可能のとき .....
			if (e.Button == MouseButtons.Left && Editable)
			{
				uint underCursorIndex = FindUnderCursorPeak(e.Location);
				// ..... その箇所にピークがなかったら .....
				if (underCursorIndex == ResonantPanel.NOT_PEAK_INDEX)
				{
					this.AddPeak(this.GetPeakPositionFromMouseLocation(e.Location));
				}
				// ..... その箇所にピークがあったら .....
				else if (underCursorIndex != ResonantPanel.NOT_PEAK_INDEX)
				{
					if (m_multiSelection.Mode == MultiSelectionMode.None) this.RemovePeak(underCursorIndex);
				}

				this.Refresh();
			}

			base.OnMouseDoubleClick(e);
		}
		/// <summary>
		/// Only Ctrl is reset. Alt and Shift keep their last values until the next key event.
		/// </summary>
		protected override void OnLostFocus(EventArgs e)
		{
			m_bPressedCtrl = false;

			base.OnLostFocus(e);
		}
		/// <summary>
		/// Takes focus on hover so keyboard shortcuts work without a click first.
		/// </summary>
		protected override void OnMouseEnter(EventArgs e)
		{
			this.Focus();
			base.OnMouseEnter(e);
		}
		/// <summary>
		/// The drawing area depends on the control size, so it is recomputed on every resize.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			this.UpdateDrawingArea();
			base.OnSizeChanged(e);
		}

		#endregion

		#region Drag and drop

		/// <summary>
		/// Offers Copy only for exactly one dropped file whose extension contains "wav". Any other
		/// file drop is refused. Data without a file list leaves the effect as it is.
		/// </summary>
		protected override void OnDragEnter(DragEventArgs e)
		{
			// ..... ファイルドロップされたのかをチェック .....
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				// ..... ドロップされたデータがファイルかをチェック .....
				string[] urlList = (string[])e.Data.GetData(DataFormats.FileDrop);
				if ((urlList.Length == 1) && (Path.GetExtension(urlList.First()).ToLower().Contains("wav")))
				{
					e.Effect = DragDropEffects.Copy;
				}
				else
				{
					e.Effect = DragDropEffects.None;
				}
			}

			base.OnDragEnter(e);
		}

		/// <summary>
		/// Stops playback and brings the main form forward. It then asks before discarding existing
		/// peaks, reads the wave file, asks for analysis settings, and runs the analysis under a
		/// wait cursor. Empty or invalid results are rejected before the editor is locked and the
		/// modes are shown. Every cancel path returns before base.OnDragDrop.
		/// </summary>
		protected override void OnDragDrop(DragEventArgs e)
		{
			// ..... ファイルドロップされたのかをチェック .....
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
				Globals.Patch.IsPlaying = false; // これがないと音が鳴り続ける。

				// ..... ドロップウインドウをアクティブにする .....
				Globals.MainForm.Activate();

				// ..... ドロップされたデータがファイルかをチェック .....
				string[] urlList = (string[])e.Data.GetData(DataFormats.FileDrop);
				if ((urlList.Length == 1) && (Path.GetExtension(urlList.First()).ToLower().Contains("wav")))
				{
					// ..... ピークが存在する場合はリセットするかを訊く .....
					if (this.Peaks.Length != 0)
					{
						// Cancel leaves the current peaks and state untouched.
						if (GameSynthMessageBox.Show(this, "This will discard the resonant modes already present. Are you sure you want to continue?", "Confirmation", GameSynthMessageBox.Buttons.OkCancel, GameSynthMessageBox.Types.Question) == DialogResult.Cancel)
						{
							return;
						}
					}

					// ..... 波形ファイルを読み込む .....
					var wavefile = new WaveFile(urlList[0]);
					if (wavefile.ReadAll() != WaveFile.Result.Success)
					{
						GameSynthMessageBox.Show(this, wavefile.GetLastResultText(), "Error", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
						base.OnDragDrop(e);
                        return;
					}

					// ..... 解析前確認フォーム .....
					float noiseFloor;
					uint maxModes;
                    using (ImpactModesAnalysisSettingsForm form = new ImpactModesAnalysisSettingsForm())
					{
						// Positions the settings dialog over the panel when it appears.
						form.Shown += this.modeAnalysisForm_Shown;
						if (form.ShowDialog(this) == DialogResult.Cancel)
						{
							return;
						}
                        noiseFloor = form.Threshold;
						// The form's values are copied out before the using block disposes the
						// form.
						maxModes = (uint)form.MaxModes;
					}

                    // ..... モード解析 .....
                    Globals.MainForm.Cursor = Cursors.WaitCursor;
					DSP.ModalAnalysis analysis = new DSP.ModalAnalysis();
                    analysis.NoiseFloor = noiseFloor;
					analysis.MaxModes = maxModes;
					DSP.Signal remainder = null;
					List<DSP.Mode> modes = analysis.GetModes(wavefile, ref remainder, true);
					Globals.MainForm.Cursor = Cursors.Default;

					// ..... モードが検出されなかった場合 .....
					if (modes.Count == 0 || modes.Exists(mode => float.IsNaN(mode.Amplitude)) || modes.TrueForAll(mode => mode.Amplitude == 0.0f))
					{
						GameSynthMessageBox.Show(this, "The analysis could not find any resonant modes. Please check that you are indeed analyzing a single impact sound.", "Unable to find modes", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
						this.RemoveAllPeaksHelper();
						return;
					}

					// ..... 表示 .....
					this.Editable = false;
					SetPeaksIfHasEnvelope(modes);
				}
			}

			base.OnDragDrop(e);
		}

		#endregion

		#region Setter/Getter

		/// <summary>
		/// Converts analysed modes into peaks in 0–1 space and records the value ranges used for
		/// the conversion. Each mode's Envelope length is read and the array copied, so every mode
		/// needs a non-null envelope. An empty list clears the panel through Peaks and leaves the
		/// stored ranges unchanged.
		/// </summary>
		public void SetPeaksIfHasEnvelope(List<DSP.Mode> modes)
		{
			// ..... 結果を反映する .....
			List<PeakData> peakDataList = new List<PeakData>();
			if (modes.Count > 0)
			{
				// With a single mode there is no range to normalise over, so each ...ForAnalyze
				// range collapses to the mode's own value and the peak is placed at the maximum.
				if (modes.Count == 1)
				{
					m_freqMaxForAnalyze = m_freqMinForAnalyze = modes.First().Frequency;
					m_ampMaxForAnalyze = m_ampMinForAnalyze = modes.First().Amplitude;
					m_dampMaxForAnalyze = m_dampMinForAnalyze = modes.First().Damping;
					// ..... モードが1つの場合、同一の値は折り返すのでカラーは最大にしておく .....
					PeakData peakData = new PeakData()
					{
						Position = new PointF(1.0f, 1.0f),
						ColorIndex = 1.0f,
						Envelope = new PointF[modes.First().Envelope.Length]
					};
					modes.First().Envelope.CopyTo(peakData.Envelope, 0);
					peakDataList.Add(peakData);
				}
				else
				{
					// ..... 解析データの最小値と最大値を求める .....
					m_freqMaxForAnalyze = float.MinValue;
					m_freqMinForAnalyze = float.MaxValue;
					m_ampMaxForAnalyze = float.MinValue;
					m_ampMinForAnalyze = float.MaxValue;
					m_dampMaxForAnalyze = float.MinValue;
					m_dampMinForAnalyze = float.MaxValue;
					foreach (DSP.Mode mode in modes)
					{
						m_freqMaxForAnalyze = Math.Max(m_freqMaxForAnalyze, mode.Frequency);
						m_freqMinForAnalyze = Math.Min(m_freqMinForAnalyze, mode.Frequency);
						m_ampMaxForAnalyze = Math.Max(m_ampMaxForAnalyze, mode.Amplitude);
						m_ampMinForAnalyze = Math.Min(m_ampMinForAnalyze, mode.Amplitude);
						m_dampMaxForAnalyze = Math.Max(m_dampMaxForAnalyze, mode.Damping);
						m_dampMinForAnalyze = Math.Min(m_dampMinForAnalyze, mode.Damping);
					}

					// ..... 0.0-1.0に正規化した座標をPeakに渡す .....
					foreach (DSP.Mode mode in modes)
					{
						// Frequency becomes X, amplitude becomes Y and damping becomes the colour
						// index. Each is remapped from the range just measured onto 0–1.
						float x = (float)MathUtils.Remap(mode.Frequency, m_freqMinForAnalyze, m_freqMaxForAnalyze, 0.0, 1.0);
						float y = (float)MathUtils.Remap(mode.Amplitude, m_ampMinForAnalyze, m_ampMaxForAnalyze, 0.0, 1.0);
						float dumping = (float)MathUtils.Remap(mode.Damping, m_dampMinForAnalyze, m_dampMaxForAnalyze, 0.0, 1.0);
						PeakData peakData = new PeakData()
						{
							Position = new PointF(x, y),
							ColorIndex = dumping,
							Envelope = new PointF[mode.Envelope.Length]
						};
						mode.Envelope.CopyTo(peakData.Envelope, 0);
						peakDataList.Add(peakData);
					}
				}
			}

			// Goes through the Peaks setter, so the peaks are renumbered from 0, exclusion and
			// selection are cleared, and PeaksSet is raised.
			this.Peaks = peakDataList.ToArray();
		}
		/// <summary>
		/// The step is clamped into 0–1 first, so a negative step becomes 0 rather than reversing
		/// direction. Indices not in the list are skipped. The stored Y is shifted without
		/// clamping, so Y 0.9995 plus 0.001 is stored as 1.0005 and reads as 1. PeakPositionMoved
		/// is raised afterwards.
		/// </summary>
		public void ShiftUpPeaks(float shiftValue, List<uint> targetPeakIndices)
		{
			shiftValue = this.CheckValueRange(shiftValue);

			foreach (uint index in targetPeakIndices)
			{
				if (m_peakList.Exists(peak => peak.Index == index))
				{
					m_peakList.Single(peak => peak.Index == index).ShiftPositionY(shiftValue);
				}
			}

			this.Refresh();

			this.CallPeakPositionMovedEvent();
		}
		/// <summary>
		/// Same as ShiftUpPeaks, with the clamped step negated.
		/// </summary>
		public void ShiftDownPeaks(float shiftValue, List<uint> targetPeakIndices)
		{
			shiftValue = this.CheckValueRange(shiftValue);

			foreach (uint index in targetPeakIndices)
			{
				if (m_peakList.Exists(peak => peak.Index == index))
				{
					m_peakList.Single(peak => peak.Index == index).ShiftPositionY(-shiftValue);
				}
			}

			this.Refresh();

			this.CallPeakPositionMovedEvent();
		}
		/// <summary>
		/// Moves X by the negated step. Stored values can drop below 0 and are clamped on read.
		/// </summary>
		public void ShiftLeftPeaks(float shiftValue, List<uint> targetPeakIndices)
		{
			shiftValue = this.CheckValueRange(shiftValue);

			foreach (uint index in targetPeakIndices)
			{
				if (m_peakList.Exists(peak => peak.Index == index))
				{
					m_peakList.Single(peak => peak.Index == index).ShiftPositionX(-shiftValue);
				}
			}

			this.Refresh();

			this.CallPeakPositionMovedEvent();
		}
		/// <summary>
		/// Moves X by the step. Stored values can exceed 1 and are clamped on read.
		/// </summary>
		public void ShiftRightPeaks(float shiftValue, List<uint> targetPeakIndices)
		{
			shiftValue = this.CheckValueRange(shiftValue);

			foreach (uint index in targetPeakIndices)
			{
				if (m_peakList.Exists(peak => peak.Index == index))
				{
					m_peakList.Single(peak => peak.Index == index).ShiftPositionX(shiftValue);
				}
			}

			this.Refresh();

			this.CallPeakPositionMovedEvent();
		}
		/// <summary>
		/// Gives each listed peak a random position and colour index from
		/// Globals.Random.NextDouble. Indices not in the list are ignored.
		/// </summary>
		public void RandomPeaks(List<uint> targetPeakIndices)
		{
			foreach (Peak peak in m_peakList)
			{
				if (targetPeakIndices.Contains(peak.Index))
				{
					peak.Position = new PointF((float)Globals.Random.NextDouble(), (float)Globals.Random.NextDouble());
					peak.ColorIndex = (float)Globals.Random.NextDouble();
				}
			}
			this.Refresh();

			this.CallPeakPositionMovedEvent();
		}
		public void RandomAllPeaks()
		{
			// Builds the index list from every peak and randomizes them all.
			this.RandomPeaks(m_peakList.Select(p => p.Index).ToList());
		}
		public void CreateRandomPeaks()
		{
			// Replaces every peak with a random set that has no envelopes. The count comes from
			// Globals.Random.Next with 1 and MaximumPeakCount as bounds.
			PeakData[] peakDataArray = new PeakData[Globals.Random.Next(1, (int)m_maximumPeakCount)];
			for (int i = 0; i < peakDataArray.Length; i++)
			{
				peakDataArray[i] = new PeakData();
				peakDataArray[i].Position = new PointF((float)Globals.Random.NextDouble(), (float)Globals.Random.NextDouble());
				peakDataArray[i].ColorIndex = (float)Globals.Random.NextDouble();
			}
			this.Peaks = peakDataArray;
		}
		/// <summary>
		/// Removes each listed index, with unknown ones ignored by RemovePeak, then leaves group
		/// mode if a group was selected.
		/// </summary>
		public void RemovePeaks(List<uint> targetPeakIndices)
		{
			foreach (uint index in targetPeakIndices)
			{
				this.RemovePeak(index);
			}

			if (m_multiSelection.Mode == MultiSelectionMode.Selected)
			{
				m_multiSelection.Mode = MultiSelectionMode.None;
			}
		}
		/// <summary>
		/// Adds or subtracts the step through the ColorIndex setter, which recolours the peak, then
		/// clamps. Example: 0.98 + 0.05 = 1.03 becomes 1. The event is raised before the repaint.
		/// </summary>
		public void PeaksColorChange(List<uint> targetPeakIndices, bool isPlus)
		{
			foreach (Peak peak in m_peakList)
			{
				if (targetPeakIndices.Contains(peak.Index))
				{
					if (isPlus) peak.ColorIndex += m_incrementColorValue;
					else peak.ColorIndex -= m_incrementColorValue;
					// ..... 正規化 .....
					peak.ColorIndex = Math.Max(0f, Math.Min(1f, peak.ColorIndex));
				}
			}
			if (this.PeakPositionMoved != null) this.PeakPositionMoved(this, this.GetPeakDataArray());
			this.Refresh();
		}
		/// <summary>
		/// In group mode, every selected peak gets the mean height of the group; heights 0.2, 0.4
		/// and 0.9 all become 0.5. With no group, every peak in the panel takes the selected peak's
		/// height.
		/// </summary>
		public void AlignmentPeakHeight()
		{
			if (m_multiSelection.Mode == MultiSelectionMode.Selected)
			{
				float averageTargetPeakY = 0.0f;
				foreach (Peak peak in m_peakList)
				{
					if (m_multiSelection.SelectedIndexList.Contains(peak.Index))
					{
						averageTargetPeakY += peak.Position.Y;
					}
				}
				// The sum is divided by the number of selected indices.
				averageTargetPeakY /= m_multiSelection.SelectedIndexList.Count;

				foreach (Peak peak in m_peakList)
				{
					if (m_multiSelection.SelectedIndexList.Contains(peak.Index))
					{
						peak.SetPositionY(averageTargetPeakY);
					}
				}
			}
			else if (m_multiSelection.Mode == MultiSelectionMode.None)
			{
				if (m_selectedPeakIndex == ResonantPanel.NOT_PEAK_INDEX) return;

				float y = m_peakList.Single(p => p.Index == m_selectedPeakIndex).Position.Y;

				foreach (Peak peak in m_peakList)
				{
					peak.SetPositionY(y);
				}
			}

			this.Refresh();

			this.CallPeakPositionMovedEvent();
		}
		/// <summary>
		/// Spreads the target peaks evenly between the leftmost and rightmost X, keeping their
		/// left-to-right order and heights. Example: X 0.1, 0.7, 0.3 gives a gap of (0.7 − 0.1) / 2
		/// = 0.3, so the peaks end at 0.1, 0.4 and 0.7 in order.
		/// </summary>
		public void EvenlyPeaks()
		{
            // ..... 全体ならリストをここで作る .....
            List<uint> targets = new List<uint>();
            foreach (var peak in m_peakList)
            {
                targets.Add(peak.Index);
            }

            if (m_multiSelection.Mode == MultiSelectionMode.Selected)
            {
                // With a group selected, only its members are spaced. Reassigning targets later
                // replaces the local variable, so the selection list itself is not reordered.
                targets = m_multiSelection.SelectedIndexList;
            }

            // One target has nothing to spread, and the gap below would divide by zero.
            if (targets.Count == 1) return;

            // ..... 並べる始点は一番左の要素のもの .....
            float startPosX = Single.MaxValue;
			float endPosX = Single.MinValue;

			var peaks = new List<Peak>();
			foreach (uint idx in targets)
			{
				var peak = m_peakList.Single(n => n.Index == idx);

				// ..... 揃えるためにここで保持しておく .....
				startPosX = Math.Min(peak.Position.X, startPosX);
				endPosX = Math.Max(peak.Position.X, endPosX);

				peaks.Add(peak);
			}

			// ..... 値を変更する .....
			float margin = (endPosX - startPosX) / (targets.Count - 1);

			// ..... 入れ替え .....
			var newIndices = new List<uint>();
			// Repeatedly takes the leftmost remaining peak, which sorts the targets by X. Equal X
			// values keep their first-found order.
			while (peaks.Count != 0)
			{
				var minXPeak = peaks.Min(p => p.Position.X);
				int minXPeakIdx = peaks.FindIndex(p => p.Position.X == minXPeak);

				newIndices.Add(peaks[minXPeakIdx].Index);

				peaks.RemoveAt(minXPeakIdx);
			}
			targets = newIndices;

			// ..... 変更処理 .....
			int count = 0;
			foreach (uint idx in targets)
			{
				var peak = m_peakList.Single(n => n.Index == idx);

				float x = startPosX + margin * count;

				peak.Position = new PointF(x, peak.Position.Y);

				count++;
			}
			this.Refresh();

			this.CallPeakPositionMovedEvent();
		}
		/// <summary>
		/// Asks for confirmation only when there is something to remove.
		/// </summary>
		public void RemoveAllPeaks()
		{
			// ..... 削除処理を行う .....
			if ((m_peakList.Count != 0))
			{
				if (GameSynthMessageBox.Show("Do you really want to remove all modes?", "Confirmation", GameSynthMessageBox.Buttons.YesNo, GameSynthMessageBox.Types.Question) == DialogResult.Yes)
				{
					this.RemoveAllPeaksHelper();
				}
			}
		}
		/// <summary>
		/// Looks up by peak Index, not list position. Returns null when the list is not created yet
		/// or no peak has that index, so negative input never matches.
		/// </summary>
		public PeakData? GetPeakDataAt(int index)
		{
			if ((m_peakList != null)&&(m_peakList.Exists(peak => peak.Index == index)))
			{
				return m_peakList.First(peak => peak.Index == index).PeakData;
			}
			else
			{
				return null;
			}
		}
		/// <summary>
		/// Converts normalized values in place to raw values through the ranges of the last
		/// analysis.
		/// </summary>
		public void GetAnalyzedRawData(ref float frequency, ref float amplitude, ref float damping)
		{
			frequency = (float)MathUtils.Remap(frequency, 0.0, 1.0, m_freqMinForAnalyze, m_freqMaxForAnalyze);
			amplitude = (float)MathUtils.Remap(amplitude, 0.0, 1.0, m_ampMinForAnalyze, m_ampMaxForAnalyze);
			damping = (float)MathUtils.Remap(damping, 0.0, 1.0, m_dampMinForAnalyze, m_dampMaxForAnalyze);
		}

        #region Private Method

        /// <summary>
        /// Returns null before the list exists. While the panel is locked, each snapshot's X, Y and
        /// colour index are mapped back to frequency, amplitude and damping.
        /// </summary>
        private PeakData[] GetPeakDataArray()
		{
			if (m_peakList != null)
			{
				PeakData[] result = m_peakList.Select(peak => peak.PeakData).ToArray();

                // ..... Unquantize editable data when read .....
                if (Editable == false)
				{
					for  (int i = 0; i < result.Length; i++)
					{
						// ..... 0.0-1.0に正規化しているのを実値(元の波形が持っている値)に戻す. フリーエディット状態も実値に戻されるのでここで処理している .....
                        float frequency = (float)MathUtils.Remap(result[i].Position.X, 0.0, 1.0, m_freqMinForAnalyze, m_freqMaxForAnalyze);
                        float amplitude = (float)MathUtils.Remap(result[i].Position.Y, 0.0, 1.0, m_ampMinForAnalyze, m_ampMaxForAnalyze);
                        result[i].Position = new PointF(frequency, amplitude);
                        result[i].ColorIndex = (float)MathUtils.Remap(result[i].ColorIndex, 0.0, 1.0, m_dampMinForAnalyze, m_dampMaxForAnalyze);
					}
				}

				return result;
			}
			else
			{
				return null;
			}
		}
		/// <summary>
		/// Replaces all peaks. The numbering restarts at 0 and the exclusion stack and selection
		/// are cleared. The multi-selection is reset only if it exists, because this can run before
		/// OnLoad.
		/// </summary>
		private void SetPeaks(PeakData[] peakDataArray)
		{
			if (m_peakList == null) m_peakList = new List<Peak>();
			m_peakList.Clear();
			m_exclusionPeakIndexStack.Clear();

			// ..... リセット .....
			m_selectedPeakIndex = ResonantPanel.NOT_PEAK_INDEX;

			m_peakCount = 0u;
			foreach (PeakData peakData in peakDataArray)
			{
				Peak peak = new Peak(m_peakCount++, peakData.Position, peakData.ColorIndex, peakData.Envelope);
				m_peakList.Add(peak);
			}

			// ..... multi Selection状態をリセット .....
			if (m_multiSelection != null) m_multiSelection.Mode = MultiSelectionMode.None;

			// ..... 再描画 .....
			this.Refresh();

			// ..... イベント処理 .....
			if (PeaksSet != null) PeaksSet(this, this.GetPeakDataArray());
		}
		/// <summary>
		/// Top is the disc centre, with Y flipped so that 1 is the top of the area. Bottom is set
		/// at area bottom plus a full area height, so the line runs past the bottom edge. Example:
		/// area Y 5 and height 100 give Top y 80 for Y 0.25 and Bottom y 205.
		/// </summary>
		private CurveData GetCurveData(PeakData peakData)
		{
			CurveData curveData = new CurveData();

			PointF positionTop = peakData.Position;
			positionTop.Y = 1.0f - positionTop.Y;
			positionTop.X = m_drawingArea.X + (m_drawingArea.Width * positionTop.X);
			positionTop.Y = m_drawingArea.Y + (m_drawingArea.Height * positionTop.Y);
			curveData.Top = positionTop;

			PointF positionBottom = peakData.Position;
			positionBottom.X = m_drawingArea.X + (m_drawingArea.Width * positionBottom.X);
			positionBottom.Y = m_drawingArea.Bottom + m_drawingArea.Height;
			curveData.Bottom = positionBottom;

			return curveData;
		}
		/// <summary>
		/// Insets the area by the radius on the left and top. The size shrinks by two radii, the
		/// edge width and one pixel. Example: width 200, radius 6, edge 1 gives X 6 and width 186.
		/// </summary>
		private void UpdateDrawingArea()
		{
			m_drawingArea.X = m_peakVisualSettings.Radius;
			m_drawingArea.Y = m_peakVisualSettings.Radius;
			m_drawingArea.Width = this.Width - 1 - (m_peakVisualSettings.Radius * 2f) - m_peakVisualSettings.EdgeWidth;
			m_drawingArea.Height = this.Height - 1 - (m_peakVisualSettings.Radius * 2f) - m_peakVisualSettings.EdgeWidth;
			this.Refresh();
		}
		/// <summary>
		/// Converts the mouse to a clamped normalized point and back to pixels, so points outside
		/// the area snap to its edge. It then tests a 2 × Radius square around each centre. The
		/// first match in list order wins, and the cursor is switched as a side effect.
		/// </summary>
		private uint FindUnderCursorPeak(Point mouseLocation)
		{
			PointF peakPosition = GetRealPosition(GetPeakPositionFromMouseLocation(mouseLocation));

			foreach (Peak peak in m_peakList)
			{
				PointF realPeakPosition = GetRealPosition(peak.Position);

				RectangleF peakArea = new RectangleF(
					realPeakPosition.X - m_peakVisualSettings.Radius,
					realPeakPosition.Y - m_peakVisualSettings.Radius,
					m_peakVisualSettings.Radius * 2.0f,
					m_peakVisualSettings.Radius * 2.0f);
				if (peakArea.Contains(peakPosition))
				{
					this.Cursor = Cursors.Hand;
					return peak.Index;
				}
			}

			this.Cursor = m_curDefault;

			return ResonantPanel.NOT_PEAK_INDEX;
		}
		/// <summary>
		/// Normalized to pixel mapping with Y flipped, the inverse of
		/// GetPeakPositionFromMouseLocation.
		/// </summary>
		private PointF GetRealPosition(PointF pos)
		{
			pos.Y = 1.0f - pos.Y;
			pos.X = m_drawingArea.X + (m_drawingArea.Width * pos.X);
			pos.Y = m_drawingArea.Y + (m_drawingArea.Height * pos.Y);
			return pos;
		}
		/// <summary>
		/// Pixel to normalized mapping, clamped to 0–1 with Y flipped. Example: area X 6 and width
		/// 186, so mouse X 99 gives (99 − 6) / 186 = 0.5.
		/// </summary>
		private PointF GetPeakPositionFromMouseLocation(Point mouseLocation)
		{
			float x = float.MinValue;
			if (mouseLocation.X <= m_drawingArea.Left)
			{
				x = 0f;
			}
			else if (mouseLocation.X >= m_drawingArea.Right)
			{
				x = 1f;
			}
			else
			{
				x = (mouseLocation.X - m_drawingArea.X) / m_drawingArea.Width;
			}
			float y = float.MinValue;
			if (mouseLocation.Y <= m_drawingArea.Top)
			{
				y = 1f;
			}
			else if (mouseLocation.Y >= m_drawingArea.Bottom)
			{
				y = 0f;
			}
			else
			{
				y = 1f - (mouseLocation.Y - m_drawingArea.Y) / m_drawingArea.Height;
			}
			return new PointF(x, y);
		}
		/// <summary>
		/// The Y-only version of GetPeakPositionFromMouseLocation, clamped the same way.
		/// </summary>
		private float GetPeakPositionYFromMouseLocation(int mouseY)
		{
			float y = float.MinValue;

			if (mouseY <= m_drawingArea.Top)
			{
				y = 1f;
			}
			else if (mouseY >= m_drawingArea.Bottom)
			{
				y = 0f;
			}
			else
			{
				y = 1f - (mouseY - m_drawingArea.Y) / m_drawingArea.Height;
			}

			return y;
		}
		/// <summary>
		/// Not clamped. SetPositionX clamps the result, so dragging left of the area pins the peak
		/// at 0.
		/// </summary>
		private float GetPeakPositionXFromMouseLocation(int mouseX)
		{
			return (mouseX - m_drawingArea.X) / m_drawingArea.Width;
		}
		/// <summary>
		/// Refuses when the list already holds MaximumPeakCount peaks, excluded ones included. A
		/// new peak starts with colour index 0 and no envelope, and adding one clears the single
		/// selection.
		/// </summary>
		private void AddPeak(PointF pos)
		{
			// ..... 要素が最大数になっているか .....
			if (m_peakList.Count >= m_maximumPeakCount)
			{
				GameSynthMessageBox.Show("Maximum number of modes reached.", "Cannot proceed", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Warning);
				return;
			}

			// ..... 要素を追加 .....
			uint index = m_peakCount++;
			m_peakList.Add(new Peak(index, pos, 0.0f, null));

			this.SelectedPeakIndex = ResonantPanel.NOT_PEAK_INDEX;

			// ..... 再描画 .....
			this.Refresh();

			// ..... イベント処理 .....
			if (this.PeakAdded != null) this.PeakAdded(this, this.GetPeakDataArray());
		}
		/// <summary>
		/// Single throws for an unknown index, and the empty catch makes that a silent no-op. Each
		/// removal pops the most recent exclusion entry, letting one more peak back under the
		/// limit.
		/// </summary>
		private void RemovePeak(uint index)
		{
			try
			{
				// ..... ピーク除去 .....
				Peak target = m_peakList.Single(peak => peak.Index == index);
				m_peakList.Remove(target);

				if (m_exclusionPeakIndexStack.Count != 0) m_exclusionPeakIndexStack.Pop();

				this.SelectedPeakIndex = ResonantPanel.NOT_PEAK_INDEX;

				if (!m_bSkipRefresh)
				{
					this.Refresh();

					if (this.PeakRemoved != null) this.PeakRemoved(this, this.GetPeakDataArray());
				}
			}
			catch { }
		}
		/// <summary>
		/// The held modifiers decide the effect. None moves X and Y, Ctrl moves X only, Shift moves
		/// Y only and Alt changes the colour index. Other combinations change nothing but still
		/// raise PeakPositionMoved. The cursor is replaced only when it differs.
		/// </summary>
		private void MovePeakPosition(Point mouseLocation, uint targetPeakIndex)
		{
			// ..... 対象ピーク取得 .....
			Peak target = m_peakList.Single(peak => peak.Index == targetPeakIndex);

			if (m_bPressedAlt == false && m_bPressedCtrl == false && m_bPressedShift == false)
			{
				target.SetPositionX(GetPeakPositionXFromMouseLocation(mouseLocation.X));
				target.SetPositionY(GetPeakPositionYFromMouseLocation(mouseLocation.Y));
				if (this.Cursor != Cursors.SizeAll)
				{
					this.Cursor = Cursors.SizeAll;
				}
			}
			else if (m_bPressedAlt == false && m_bPressedCtrl == true && m_bPressedShift == false)
			{
				target.SetPositionX(GetPeakPositionXFromMouseLocation(mouseLocation.X));
				if (this.Cursor != Cursors.SizeWE)
				{
					this.Cursor = Cursors.SizeWE;
				}
			}
			else if (m_bPressedAlt == false && m_bPressedCtrl == false && m_bPressedShift == true)
			{
				target.SetPositionY(GetPeakPositionYFromMouseLocation(mouseLocation.Y));
				if (this.Cursor != Cursors.SizeNS)
				{
					this.Cursor = Cursors.SizeNS;
				}
			}
			else if (m_bPressedAlt == true && m_bPressedCtrl == false && m_bPressedShift == false)
			{
				target.SetColor(GetPeakPositionYFromMouseLocation(mouseLocation.Y));
				if (this.Cursor != m_curChangeDumping)
				{
					this.Cursor = m_curChangeDumping;
				}
			}

			// ..... 表示値変更シグナル .....
			if (PeakPositionMoved != null) PeakPositionMoved(this, GetPeakDataArray());
		}
		/// <summary>
		/// Moving the peak to the end of the list makes it paint last, on top of overlapping peaks.
		/// The index must exist, because Single throws otherwise.
		/// </summary>
		private void SelectedPeakToFront()
		{
			// ..... 選択要素を最前面に持ってくる .....
			Peak selectedPeak = m_peakList.Single(peak => peak.Index == m_selectedPeakIndex);
			m_peakList.Remove(selectedPeak);
			m_peakList.Add(selectedPeak);
		}
		/// <summary>
		/// Spreads hues over 0–240 degrees at full saturation and value. With 8 peaks the hues are
		/// 0, 30, …, 210. Since i is always below the count, the modulo leaves i unchanged.
		/// </summary>
		private void GetColorList()
		{
			// ..... HSVのHだけを調整 .....
			m_colorList = new List<Color>();
			for (int i = 0; i < m_maximumPeakCount; i++)
			{
				long idx = i % m_maximumPeakCount;
				float hue = ((240f / m_maximumPeakCount) * idx) + 0f;
				m_colorList.Add(this.ChangeHSVToColor(hue, 1f, 1f));
			}
		}
		/// <summary>
		/// Wraps the hue into 0–360 by repeated steps of 360 and clamps saturation and value to
		/// 0–1. It then converts to RGB by 60-degree sector. Example: hue 90 with s 1 and v 1 gives
		/// sector 1 and fraction 0.5, so the result is (128, 255, 0).
		/// </summary>
		private Color ChangeHSVToColor(float hue, float saturation, float value)
		{
			while (true)
			{
				if (hue > 360f || hue < 0)
				{
					if (hue >= 360) hue -= 360;
					else if (hue < 0) hue += 360;
					continue;
				}
				break;
			}

			if (saturation > 1.0f)
			{
				saturation = 1.0f;
			}
			else if (saturation < 0)
			{
				saturation = 0.0f;
			}

			if (value > 1.0f)
			{
				value = 1.0f;
			}
			else if (value < 0)
			{
				value = 0.0f;
			}

			int v = (int)(value * 255.0f);

			int r = 0;
			int g = 0;
			int b = 0;

			if (saturation == 0.0f)
			{
				r = v;
				g = v;
				b = v;
			}
			else
			{
				// sector is the 60-degree sector and fraction the position within it. low is the fixed
				// low channel, and rising and falling the two channels that change within that sector.
				int sector = (int)(hue / 60.0f);
				float fraction = hue / 60.0f - sector;
				int low = (int)(v * (1.0f - saturation));
				int rising = low + (int)(fraction * v * saturation);
				int falling = v - (int)(fraction * v * saturation);

				switch (sector)
				{
					case 0:
						r = v;
						g = rising;
						b = low;
						break;
					case 1:
						r = falling;
						g = v;
						b = low;
						break;
					case 2:
						r = low;
						g = v;
						b = rising;
						break;
					case 3:
						r = low;
						g = falling;
						b = v;
						break;
					case 4:
						r = rising;
						g = low;
						b = v;
						break;
					case 5:
						r = v;
						g = low;
						b = falling;
						break;
				}
			}

			return Color.FromArgb(r, g, b);
		}
		/// <summary>
		/// Clears the single selection. With Ctrl held, the band adds to the existing group
		/// (AddRectangle). Without Ctrl, the band replaces the group (Rectangle), and the old group
		/// is cleared here.
		/// </summary>
		private void StartMultiSelection(Point mouseLocation)
		{
			// ..... 選択要素は解除する .....
			this.SelectedPeakIndex = ResonantPanel.NOT_PEAK_INDEX;

			// ..... マルチセレクトのモードをチェック .....
			if (m_bPressedCtrl) m_multiSelection.Mode = MultiSelectionMode.AddRectangle;
			else m_multiSelection.Mode = MultiSelectionMode.Rectangle;

			// ..... 選択中の項目を削除する .....
			if (m_multiSelection.Mode == MultiSelectionMode.Rectangle)
			{
				m_multiSelection.SelectedIndexList.Clear();
			}

			// ..... 最初の位置を設定する .....
			m_multiSelection.SetRectangleLocation(mouseLocation);
		}
		/// <summary>
		/// During a band drag, resizes the band, recomputes which peaks it holds and repaints.
		/// During a group move, drags only once a grabbed peak is recorded. In other modes the move
		/// is ignored.
		/// </summary>
		private void MouseMoveForMultiSelection(Point mouseLocation)
		{
			switch (m_multiSelection.Mode)
			{
				case MultiSelectionMode.Rectangle:
				case MultiSelectionMode.AddRectangle:
					// ..... 矩形を更新 .....
					m_multiSelection.SetRectangleSize(mouseLocation);
					// ..... 範囲の矩形内部にある要素を検出 .....
					this.FindMultiSelectionRectangleContainsPeak();
					// ..... 再描画 .....
					this.Refresh();
					break;
				case MultiSelectionMode.Move:
					if (m_multiSelection.MultiSelectedMoveBasePeakIndex != ResonantPanel.NOT_PEAK_INDEX)
					{
						// ..... 要素を更新 .....
						this.UpdateMultiSelectedPeaksPositionAndWidth(mouseLocation);
					}
					break;
			}
		}
		/// <summary>
		/// Rectangle rebuilds the committed group on every move. AddRectangle rebuilds only the
		/// temporary list, so the existing group stays intact until mouse-up merges them. A peak
		/// counts as inside when its centre point is inside the band.
		/// </summary>
		private void FindMultiSelectionRectangleContainsPeak()
		{
			// ..... 範囲の要素リストをクリア .....
			if (m_multiSelection.Mode == MultiSelectionMode.Rectangle)
			{
				m_multiSelection.SelectedIndexList.Clear();
			}
			else
			{
				m_multiSelection.TempSelectedIndexList.Clear();
			}

			foreach (Peak peak in m_peakList)
			{
				if (m_multiSelection.Rectangle.Contains(this.GetRealPosition(peak.Position)))
				{
					if (m_multiSelection.Mode == MultiSelectionMode.Rectangle)
					{
						m_multiSelection.SelectedIndexList.Add(peak.Index);
					}
					else
					{
						m_multiSelection.TempSelectedIndexList.Add(peak.Index);
					}
				}
			}
		}
		/// <summary>
		/// Clamps into 0–1. The Shift methods use it on their step, so an out-of-range step becomes
		/// 0 or 1.
		/// </summary>
		private float CheckValueRange(float value)
		{
			 if (value < 0.0f) // valueが負の値の場合,valueには0が代入される
			{
				value = 0.0f;
			}
			else if (value > 1.0f)
			{
				value = 1.0f;
			}

			return value;
		}
		/// <summary>
		/// Without Alt, mouse positions outside the allowed area are ignored. The grabbed peak
		/// moves under MovePeakPosition's modifier rules. Its change in X, Y and colour index is
		/// then applied to every other member. Example: the grabbed peak going from X 0.4 to 0.5
		/// shifts the others by +0.1.
		/// </summary>
		private void UpdateMultiSelectedPeaksPositionAndWidth(Point mouseLocation)
		{
			if (m_bPressedAlt == false && !m_multiMovableArea.Contains(mouseLocation))
			{
				return;
			}

			Peak basePeak = m_peakList.Single(peak => peak.Index == m_multiSelection.MultiSelectedMoveBasePeakIndex);

			float basePeakBeforeX = basePeak.Position.X;
			float basePeakBeforeY = basePeak.Position.Y;
			float basePeakBeforeZ = basePeak.ColorIndex;

			this.MovePeakPosition(mouseLocation, basePeak.Index);

			// Offsets are measured from clamped readings before and after, so they reflect how far
			// the grabbed peak actually moved.
			float basePeakOffsetX = basePeak.Position.X - basePeakBeforeX;
			float basePeakOffsetY = basePeak.Position.Y - basePeakBeforeY;
			float basePeakOffsetZ = basePeak.ColorIndex - basePeakBeforeZ;

			foreach (uint index in m_multiSelection.SelectedIndexList)
			{
				if (index != m_multiSelection.MultiSelectedMoveBasePeakIndex)
				{
					Peak peak = m_peakList.Single(p => p.Index == index);
					peak.ShiftPositionX(basePeakOffsetX);
					peak.ShiftPositionY(basePeakOffsetY);
					peak.ShiftColorIndex(basePeakOffsetZ);
				}
			}
			this.Refresh();

			// ..... 表示値変更シグナル .....
			if (this.PeakPositionMoved != null) this.PeakPositionMoved(this, this.GetPeakDataArray());
		}
		private void CallPeakPositionMovedEvent()
		{
			if (this.PeakPositionMoved != null) this.PeakPositionMoved(this, this.GetPeakDataArray());
		}
		/// <summary>
		/// Takes the group's bounding box in normalized units with Y flipped. From it, the method
		/// derives the pixel region where the grabbed peak can sit while every member stays within
		/// 0–1. The size shrinks with the group's span: width 200, radius 6 and X span 0.3 give
		/// (200 − 12) × 0.7 = 131.6. The region is then trimmed at the right and bottom.
		/// </summary>
		private void UpdateMultiMovableArea()
		{
			float xMin = float.MaxValue;
			float xMax = float.MinValue;
			float yMin = float.MaxValue;
			float yMax = float.MinValue;
			foreach (uint index in m_multiSelection.SelectedIndexList)
			{
				Peak peak = m_peakList.Single(p => p.Index == index);
				xMin = Math.Min(xMin, peak.Position.X);
				xMax = Math.Max(xMax, peak.Position.X);
				yMin = Math.Min(yMin, (1.0f - peak.Position.Y));
				yMax = Math.Max(yMax, (1.0f - peak.Position.Y));
			}
			Peak basePeak = m_peakList.Single(p => p.Index == m_multiSelection.MultiSelectedMoveBasePeakIndex);

			// Offset of the grabbed peak from the group's left edge, scaled by the control width
			// plus the radius inset.
			m_multiMovableArea.X = (this.Width * (basePeak.Position.X - xMin)) + m_peakVisualSettings.Radius;
			m_multiMovableArea.Y = (this.Height * ((1.0f - basePeak.Position.Y) - yMin)) + m_peakVisualSettings.Radius;
			m_multiMovableArea.Width = (this.Width - (m_peakVisualSettings.Radius * 2f)) * (1.0f - (xMax - xMin));
			m_multiMovableArea.Height = (this.Height - (m_peakVisualSettings.Radius * 2f)) * (1.0f - (yMax - yMin));

			if (m_multiMovableArea.Right >= this.Width - (m_peakVisualSettings.Radius * 2.0f))
			{
				m_multiMovableArea.Width -= (m_multiMovableArea.Right - (this.Width - (m_peakVisualSettings.Radius * 2.0f)));
			}
			if (m_multiMovableArea.Bottom >= this.Height - (m_peakVisualSettings.Radius * 2.0f))
			{
				m_multiMovableArea.Height -= (m_multiMovableArea.Bottom - (this.Height - (m_peakVisualSettings.Radius * 2.0f)));
			}

			m_multiMovingBasePoint = basePeak.Position;

			this.Refresh();
		}
		/// <summary>
		/// Counts the peaks not already excluded and repeats |count − limit| times. When over the
		/// limit it excludes one more peak; otherwise it releases one. Example: 10 peaks, limit 8
		/// and an empty stack push 2. Raising the limit to 9 then pops 1.
		/// </summary>
		private void CheckMaximumPeaks()
		{
			if (m_peakList != null)
			{
				int count = m_peakList.Count - m_exclusionPeakIndexStack.Count;
				long absDiff = Math.Abs(count - m_maximumPeakCount);
				for (int i = 0; i < absDiff; i++)
				{
					if (count >= m_maximumPeakCount)
					{
						switch (m_currentExclusionMode)
						{
							case MaximumPeakExclusionMode.LastOne:
								// Takes peaks from the end of the list inward. With count 10, list
								// positions 9 and then 8 are pushed.
								m_exclusionPeakIndexStack.Push(m_peakList[count - 1 - i].Index);
								break;

							case MaximumPeakExclusionMode.LowestOne:
								var peaks = new List<Tuple<PointF, uint>>();
								foreach (var peak in m_peakList)
								{
									peaks.Add(new Tuple<PointF, uint>(peak.Position, peak.Index));
								}
								// Sorts by Y in hundredths, truncated, so 0.305 and 0.309 compare
								// equal. It then excludes the lowest peak not already on the
								// stack.
								peaks.Sort((t1, t2) => (int)(t1.Item1.Y * 100f) - (int)(t2.Item1.Y * 100f));
								m_exclusionPeakIndexStack.Push(peaks.Where(t => m_exclusionPeakIndexStack.Contains(t.Item2) == false).First().Item2);
								break;
						}
					}
					else
					{
						if (m_exclusionPeakIndexStack.Count != 0) m_exclusionPeakIndexStack.Pop();
					}
				}

				// ..... 再描画 .....
				this.Refresh();
			}
		}
		
        /// <summary>
        /// Setting None first clears the group, so no index is added twice. Selected then accepts
        /// the full index list.
        /// </summary>
        private void SelectAllPeaks()
		{
            // ..... 全部選択する .....
            this.SelectedPeakIndex = ResonantPanel.NOT_PEAK_INDEX;
			m_multiSelection.Mode = MultiSelectionMode.None;
			m_multiSelection.Mode = MultiSelectionMode.Selected; // これで選択中になった
			m_peakList.ForEach(peak =>
			{
				m_multiSelection.SelectedIndexList.Add(peak.Index);
			});

			this.Refresh();
		}
		/// <summary>
		/// Unlocks first, so events raised afterwards carry normalized values. Removal runs with
		/// the skip flag set so per-peak repaints and events are suppressed. It ends with one
		/// repaint and one PeakRemoved event.
		/// </summary>
		private void RemoveAllPeaksHelper()
		{
			// ..... 編集状態をリセットする .....
			this.Editable = true;

			// ..... 描画をスキップして処理する .....
			m_bSkipRefresh = true;
			this.RemovePeaks(m_peakList.Select(p => p.Index).ToList());
			m_bSkipRefresh = false;

			// ..... 再描画 .....
			this.Refresh();

			// ..... イベント処理 .....
			if (PeakRemoved != null) PeakRemoved(this, GetPeakDataArray());
		}
        #endregion

        #region Game Visual Drawing

        private void DrawBackgroundHelper(PaintEventArgs e)
        {
            GUIUtils.DrawBackgroundGrid(e.Graphics, this.Size, this.GridHorizontalLineCount, this.GridVerticalLineCount);
        }
        /// <summary>
        /// Draws in list order, so later peaks cover earlier ones. The line uses default smoothing
        /// at 3 pixels wide, then the disc is filled and outlined with high-quality smoothing.
        /// </summary>
        private void DrawPeakHelper(Graphics g)
        {
            if (m_peakList != null)
            {
                foreach (Peak peak in m_peakList)
                {
                    if (m_currentExclusionDrawMode == MaximumPeakExclusionDrawMode.Unvisible)
                        if (m_exclusionPeakIndexStack.Contains(peak.Index)) continue;

                    g.SmoothingMode = SmoothingMode.Default;

                    CurveData data = GetCurveData(peak.PeakData);

                    Color peakColor = GetPeakColor(peak.Color, peak.Index);
                    using (Pen peakPen = new Pen(peakColor, 3.0f))
                    {
                        g.DrawLine(peakPen, data.Top, data.Bottom);
                    }

                    g.SmoothingMode = SmoothingMode.HighQuality;

                    RectangleF peakArea = new RectangleF(
                            data.Top.X - this.PeakVisual.Radius,
                            data.Top.Y - this.PeakVisual.Radius,
                            this.PeakVisual.Radius * 2f,
                            this.PeakVisual.Radius * 2f);

                    using (SolidBrush solid = new SolidBrush(peakColor))
                    {
                        g.FillEllipse(solid, peakArea);
                    }

                    using (Pen peakBorderPen = new Pen(GetNodeEdgeColor(peak.Index), this.PeakVisual.EdgeWidth))
                    {
                        g.DrawEllipse(peakBorderPen, peakArea);
                    }
                }
            }
        }
        /// <summary>
        /// Excluded peaks are silver. While the panel is locked, peaks are shaded from LightGray to
        /// DarkGray by colour index. Otherwise the peak's own palette colour is used.
        /// </summary>
        private Color GetPeakColor(Color peakColor, uint peakIndex)
        {
            if (m_exclusionPeakIndexStack.Contains(peakIndex)) return Color.Silver;

            if (!this.Editable && (m_peakList != null))
            {
                return Palette.GetColor(m_peakList[(int)peakIndex].ColorIndex, Color.LightGray, Color.DarkGray);
            }

            return peakColor;
        }
        /// <summary>
        /// Precedence runs: excluded (black), then selected by single selection, group or band,
        /// then hovered, then normal.
        /// </summary>
        private Color GetNodeEdgeColor(uint nodeIndex)
        {
            if (m_exclusionPeakIndexStack.Contains(nodeIndex)) return Color.Black;

            if (nodeIndex == m_selectedPeakIndex ||
                    m_multiSelection.SelectedIndexList.Contains(nodeIndex) ||
                    m_multiSelection.TempSelectedIndexList.Contains(nodeIndex))
            {
                return m_peakVisualSettings.SelectedEdgeColor;
            }
            else if (nodeIndex == m_underCursorPeakIndex)
            {
                return m_peakVisualSettings.HotEdgeColor;
            }
            else
            {
                return m_peakVisualSettings.NormalEdgeColor;
            }
        }
        /// <summary>
        /// Drawn only while a band is being dragged. The caller's smoothing mode is restored
        /// afterwards.
        /// </summary>
        private void DrawMultiSelectionRectangle(Graphics g)
        {
            if (m_multiSelection.Mode == MultiSelectionMode.Rectangle || m_multiSelection.Mode == MultiSelectionMode.AddRectangle)
            {
                SmoothingMode oldMode = g.SmoothingMode;
                g.SmoothingMode = SmoothingMode.Default;

                using (SolidBrush brush = new SolidBrush(Color.FromArgb(m_multiSelectionRectangleVisualSettings.FillAlpha, m_multiSelectionRectangleVisualSettings.FillColor)))
                {
                    g.FillRectangle(brush, m_multiSelection.Rectangle);
                }

                using (Pen edgePen = new Pen(m_multiSelectionRectangleVisualSettings.EdgeColor, m_multiSelectionRectangleVisualSettings.EdgeWidth))
                {
                    edgePen.DashStyle = m_multiSelectionRectangleVisualSettings.EdgeDashStyle;

                    g.DrawRectangle(edgePen, m_multiSelection.Rectangle.X, m_multiSelection.Rectangle.Y, m_multiSelection.Rectangle.Width, m_multiSelection.Rectangle.Height);
                }

                g.SmoothingMode = oldMode;
            }
        }
        /// <summary>
        /// Centres the dialog on the panel in screen coordinates, then pushes it back inside the
        /// monitor's working area. Example: a panel centre at (500,300) and a 400 × 200 form give
        /// left 300 and top 200 before the edge checks.
        /// </summary>
        private void modeAnalysisForm_Shown(object sender, EventArgs e)
		{
			Form form = sender as Form;
			if (form != null)
			{
				form.StartPosition = FormStartPosition.Manual;
				form.Location = this.PointToScreen(new Point(this.Width / 2, this.Height / 2));
				form.Left -= (form.Width / 2);
				form.Top -= (form.Height / 2);

				Rectangle workingArea = Screen.GetWorkingArea(this);
				if (form.Left < workingArea.Left) form.Left = workingArea.Left;
				// Shifting by the overflow keeps the form's size and moves it left until its right
				// edge meets the working area.
				if (form.Right > workingArea.Right) form.Left -= (form.Right - workingArea.Right);
				if (form.Top < workingArea.Top) form.Top = workingArea.Top;
				if (form.Bottom > workingArea.Bottom) form.Top -= (form.Bottom - workingArea.Bottom);

				form.Select();
			}
		}

        #endregion
        #endregion
        #endregion
        /// <summary>
        /// Disposes designer components only on explicit disposal, then defers to the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AllowDrop must be true for OnDragEnter and OnDragDrop to be raised. DPI autoscaling uses
        /// a 96 dpi baseline.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ResonantPanel
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.DoubleBuffered = true;
            this.Name = "ResonantPanel";
            this.ResumeLayout(false);

        }
    }
}
