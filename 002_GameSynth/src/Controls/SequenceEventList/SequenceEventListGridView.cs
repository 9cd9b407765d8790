/*
 * A WinForms control that draws a list of sequencer events over a zoomable time axis and lets the
 * user add, select, move and edit them by mouse and keyboard. Each event appears as a marker in
 * the top strip and as up to three value dots in the grid below, with 0 at the bottom and 1 at the
 * top. The Timeline object maps between event times and pixel positions and draws the time scale
 * along the bottom. Mouse down picks a drag action by the region hit, mouse move carries it out
 * and mouse up ends it, while m_currentTime (the playhead) and m_idxSelectedEvent tie the mouse,
 * keyboard and paint paths together. Edits are made in place on the assigned list and reported
 * through EventSelected, UpdateEvent and EventListItemCountChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using System.Linq;

using static GameSynth.Data.Patches.Modular.Sequencer;
using GameSynth.Properties;

namespace GameSynth.Controls.SequenceEventList
{
    public partial class SequenceEventListGridView : UserControl
    {
        #region Constants
        /// <summary>
        /// Width of the left strip where the 0, 0.5 and 1 labels of the value axis are drawn.
        /// </summary>
        private const int VERTICAL_SACLE_WIDTH = 24;
        /// <summary>
        /// Heights of the top strip holding event markers and of the bottom strip holding the time
        /// scale; the grid fills the height left between them.
        /// </summary>
        private const int MARKER_AREA_HEIGHT = 20;
        private const int TIME_SCALE_HEIGHT = 20;

        /// <summary>
        /// Gap between the vertical scale and the grid, which DrawGridView fills with BackColor.
        /// </summary>
        private const int GRID_VIEW_LEFT_OFFSET = 10;

        /// <summary>
        /// Marker and value dot sizes in pixels; both are centred on the event's x position, so
        /// half of each lies left of it.
        /// </summary>
        private const int MARKER_WIDTH = 20;
        private const int EVENT_VALUE_SIZE = 10;

        /// <summary>
        /// Index used for both the hot and the selected event when none applies.
        /// </summary>
        private const int NON_SELECTED = -1;
        #endregion

        #region Events
        public delegate void SequenceEventListGridViewEventHandler(SequenceEventListGridView sender);
        public delegate void SequenceEventListGridViewSendEventDataEventHandler(SequenceEventListGridView sender, SequencerEvent eventData);

        /// <summary>
        /// Raised after AddEvent, RemoveEvent and ClearEvents change the number of events;
        /// assigning EventList does not raise it.
        /// </summary>
        public event SequenceEventListGridViewEventHandler EventListItemCountChanged;

        /// <summary>
        /// Raised with the newly selected event, or null when the selection is cleared, each time
        /// ChangeSelectedEventIndex runs.
        /// </summary>
        public event SequenceEventListGridViewSendEventDataEventHandler EventSelected;
        /// <summary>
        /// Raised while a drag or key press changes the selected event's time or one of its values,
        /// carrying that event; SetEventData does not raise it.
        /// </summary>
        public event SequenceEventListGridViewSendEventDataEventHandler UpdateEvent;
        #endregion

        #region Enums
        /// <summary>
        /// Chosen on mouse down by the region that was hit, consumed by DoDragAction on each move
        /// with the left button held, and reset to None on mouse up.
        /// </summary>
        private enum MouseDragActions
        {
            None,
            ScrollScale,
            ChangeCurrentTimePosition,
            ChangeSelectedEventPosition,
            ChangeEventValue,
        }

        /// <summary>
        /// Which of an event's three values is meant; None means no value dot is hot or selected.
        /// </summary>
        private enum EventValueIndex
        {
            None,
            Value1,
            Value2,
            Value3,
        }
        #endregion

        #region Rectangle
        /// <summary>
        /// Full marker strip across the grid width, used for the mouse down and double click hit
        /// tests.
        /// </summary>
        private Rectangle m_rectMarkerArea = Rectangle.Empty;
        /// <summary>
        /// Marker strip minus its bottom 5 pixels; it sets the marker height and is the hover test
        /// area for markers.
        /// </summary>
        private Rectangle m_rectMarkerAreaDrawAndMouseEvent = Rectangle.Empty;

        private Rectangle m_rectVericalScale = Rectangle.Empty;

        private Rectangle m_rectGridView = Rectangle.Empty;
        /// <summary>
        /// The grid grown by 5 pixels on every side, so value dots at 0 or 1, which stick out half
        /// their size past the grid edge, can still be hovered and clicked.
        /// </summary>
        private Rectangle m_rectGridViewMouseEvent = Rectangle.Empty;

        private Rectangle m_rectTimeline = Rectangle.Empty;
        /// <summary>
        /// Time scale strip minus its top 5 pixels, used in the hover test in OnMouseMove.
        /// </summary>
        private Rectangle m_rectTimelineMouseEvent = Rectangle.Empty;
        #endregion

        #region Member Variables
        private MouseDragActions m_dragAction;
        /// <summary>
        /// Playhead time drawn as the thick vertical bar; clicks, drags and keys move it, and
        /// keyboard moves clamp it to 0..60000.
        /// </summary>
        private uint m_currentTime;
        /// <summary>
        /// Event under the mouse, recomputed on every mouse move and drawn in DarkGoldenrod.
        /// </summary>
        private int m_idxHotEvent = NON_SELECTED;
        /// <summary>
        /// Index into m_eventList of the selected event, or NON_SELECTED; most edits act on this
        /// event.
        /// </summary>
        private int m_idxSelectedEvent = NON_SELECTED;

        private Timeline m_timeLine;

        /// <summary>
        /// X of the last mouse down, or of the last scroll step while dragging the time scale.
        /// </summary>
        private int m_oldMouseXPosition;

        /// <summary>
        /// Assigned by reference from EventList, so every add, remove, move and value change made
        /// here edits the caller's list directly.
        /// </summary>
        private List<SequencerEvent> m_eventList;

        /// <summary>
        /// Each flag hides one value row from drawing and from the hover and click hit tests.
        /// </summary>
        private bool m_bShowEventValue1 = true;
        private bool m_bShowEventValue2 = true;
        private bool m_bShowEventValue3 = true;

        /// <summary>
        /// Value dot under the mouse and value dot being edited, paired with m_idxHotEvent and
        /// m_idxSelectedEvent.
        /// </summary>
        private EventValueIndex m_eviHot;
        private EventValueIndex m_eviSelected;

        /// <summary>
        /// Hand cursor used for time scale hover; the grab cursor below is set when a scroll drag
        /// starts.
        /// </summary>
        private Cursor m_cursorHand = new Cursor(Resources.CursorHand.GetHicon());
        private Cursor m_cursorHandGrab = new Cursor(Resources.CursorHandGrab.GetHicon());
        /// <summary>
        /// Built in OnLoad from the pencil image resource rather than at field initialisation.
        /// </summary>
        private Cursor m_cursorPencil;

        /// <summary>
        /// Faint pen created in OnLoad, used for the inner horizontal lines and for the vertical
        /// lines at major scale marks.
        /// </summary>
        private Pen m_penGridLine;
        #endregion

        #region Properties
        public List<SequencerEvent> EventList
        {
            get
            {
                return m_eventList;
            }
            set
            {
                // Replaces the list, then zooms out until all events fit and keeps the old
                // selected index where the new list still has it.
                m_eventList = value;
                // The old index is saved before both indices are reset, so the selection can be
                // carried over to the new list by position.
                int selectedIdx = m_idxSelectedEvent;

                m_idxHotEvent = NON_SELECTED;
                m_idxSelectedEvent = NON_SELECTED;
                if (m_eventList != null)
                {
                    if (m_eventList.Count != 0)
                    {
                        // Zooms out one step at a time until the visible range starts at or before
                        // the first item's time and ends after the last item's time, which is
                        // first capped at 49999; only the first and last items are compared, not
                        // the smallest and largest times.
                        while (true)
                        {
                            uint min, max;
                            m_timeLine.GetTimeLineStartAndEnd(m_rectTimeline, out min, out max);
                            uint lastEventTime = Math.Min(49999, m_eventList.Last().Time);
                            if (min <= m_eventList.First().Time && max > lastEventTime) {
                                break;
                            } else {
                                m_timeLine.ZoomDown(m_currentTime, m_rectTimeline);
                            }
                        }

                        // A previous NON_SELECTED index (-1) passes this test and stays
                        // unselected; an index past the new end moves to the last event, so 5 with
                        // a 3-item list becomes 2. EventSelected is not raised here.
                        if (m_eventList.Count > selectedIdx)
                        {
                            m_idxSelectedEvent = selectedIdx;
                        }
                        else if (m_eventList.Count <= selectedIdx)
                        {
                            m_idxSelectedEvent = m_eventList.Count - 1;
                        }
                    }
                }
                // Repaints even when the new list is null or empty, in which case nothing stays
                // selected.
                Refresh();
            }
        }

        public bool ShowEventValue1
        {
            get
            {
                return m_bShowEventValue1;
            }
            set
            {
                // Hiding a row also drops it as the hot or selected value, so a hidden dot is not
                // drawn highlighted and a drag on that row stops.
                m_bShowEventValue1 = value;
                if (!m_bShowEventValue1)
                {
                    if (m_eviHot == EventValueIndex.Value1)
                    {
                        m_eviHot = EventValueIndex.None;
                    }
                    if (m_eviSelected == EventValueIndex.Value1)
                    {
                        m_eviSelected = EventValueIndex.None;
                    }
                }
                Refresh();
            }
        }

        public bool ShowEventValue2
        {
            get
            {
                return m_bShowEventValue2;
            }
            set
            {
                // Same as ShowEventValue1, for the second value row.
                m_bShowEventValue2 = value;
                if (!m_bShowEventValue2)
                {
                    if (m_eviHot == EventValueIndex.Value2)
                    {
                        m_eviHot = EventValueIndex.None;
                    }
                    if (m_eviSelected == EventValueIndex.Value2)
                    {
                        m_eviSelected = EventValueIndex.None;
                    }
                }
                Refresh();
            }
        }

        public bool ShowEventValue3
        {
            get
            {
                return m_bShowEventValue3;
            }
            set
            {
                // Same as ShowEventValue1, for the third value row.
                m_bShowEventValue3 = value;
                if (!m_bShowEventValue3)
                {
                    if (m_eviHot == EventValueIndex.Value3)
                    {
                        m_eviHot = EventValueIndex.None;
                    }
                    if (m_eviSelected == EventValueIndex.Value3)
                    {
                        m_eviSelected = EventValueIndex.None;
                    }
                }
                Refresh();
            }
        }

        /// <summary>
        /// True while an event is selected.
        /// </summary>
        public bool ShowEventDataDetail
        {
            get
            {
                return m_idxSelectedEvent != NON_SELECTED;
            }
        }
        #endregion

        #region Initialize
        public SequenceEventListGridView()
        {
            // The timeline must exist before InitializeComponent, since setting Size there can
            // raise OnSizeChanged, which uses m_timeLine.
            SetUpTimeline();

            InitializeComponent();
        }
        #endregion

        #region Override Events
        protected override void OnLoad(EventArgs e)
        {
            // The pencil cursor, layout rectangles and grid pen are built here as the control
            // loads.
            CreatePencilCursor();

            SetUpRectangles();
            CreatePensAndBrushes();

            base.OnLoad(e);
        }

        /// <summary>
        /// Later drawing covers earlier drawing, so the order matters: the inner horizontal lines
        /// span the full width and are then hidden under the grid gap fill and the left scale, and
        /// the marker strip is filled black before its markers are drawn.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);

            DrawTimeline(e.Graphics);

            DrawHorizontalLine(e.Graphics);
            DrawCurrentPosition(e.Graphics);
            DrawGridView(e.Graphics);

            DrawMarkerArea(e.Graphics);

            DrawVerticalScale(e.Graphics);

            DrawBorder(e.Graphics);

            base.OnPaint(e);
        }

        /// <summary>
        /// Rebuilds every layout rectangle from the new size and passes the new time scale
        /// rectangle to the timeline before repainting.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            SetUpRectangles();
            m_timeLine.SetRectangles(m_rectTimeline);
            Refresh();

            base.OnSizeChanged(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Stored for every button so a time scale drag measures its first step from the press
            // point.
            m_oldMouseXPosition = e.X;

            if (e.Button == MouseButtons.Left)
            {
                // The grid test comes first and its rectangle overlaps the marker strip and time
                // scale by 5 pixels, so presses in those bands go to the grid; at the default
                // 195x150 size the grid area covers y 15 to 134, the marker strip 0 to 19 and the
                // time scale 130 to 149.
                if (m_rectGridViewMouseEvent.Contains(e.Location))
                {
                    DoMouseDownActionOnGridView(e.Location);
                }
                else if (m_rectTimeline.Contains(e.Location))
                {
                    StartScrollScaleByMouse();
                }
                else if (m_rectMarkerArea.Contains(e.Location))
                {
                    // A press on the marker strip outside the grid's band selects or deselects by
                    // marker.
                    GetCurrentSelectedEventByMouseDown(e.Location);
                }
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Hot state is cleared on every move and rebuilt by the hit tests below, so it
            // vanishes once the mouse leaves a target.
            m_idxHotEvent = NON_SELECTED;
            m_eviHot = EventValueIndex.None;

            // With the left button held the move only continues the drag action chosen on mouse
            // down; the hover tests are skipped.
            if (e.Button == MouseButtons.Left)
            {
                // action drag type : change event marker position, event values
                DoDragAction(e);
            }
            else
            {
                if (m_rectTimelineMouseEvent.Contains(e.Location))
                {
                    Cursor = m_cursorHand;
                }
                else
                {
                    Cursor = Cursors.Default;
                }

                if (m_rectMarkerAreaDrawAndMouseEvent.Contains(e.Location))
                {
                    // check hot event marker
                    CheckHotEventMarker(e.Location);
                }

                if (m_rectGridViewMouseEvent.Contains(e.Location))
                {
                    Cursor = m_cursorPencil;

                    // check and set hot event data
                    CheckHotEventValue(e.Location);
                }
                else
                {
                    Cursor = Cursors.Default;
                }
            }
            // Repaints on every move so hot highlights and drag results show at once.
            Refresh();

            base.OnMouseMove(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            // A double click in the marker strip or grid moves the playhead to the click and adds
            // an event there.
            if ((m_rectMarkerArea.Contains(e.Location)) || (m_rectGridView.Contains(e.Location)))
            {
                GetCurrentTimePosition(e.X);
                AddEvent();
            }

            base.OnMouseDoubleClick(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Ends any drag, so the next move with the button up only runs the hover tests.
            m_dragAction = MouseDragActions.None;
            Cursor = Cursors.Default;

            base.OnMouseUp(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            int sign = Math.Sign(e.Delta);

            // Exactly Ctrl, with no other modifier, turns the wheel into zoom around the playhead;
            // otherwise the wheel scrolls the visible range, wheel up calling Backward.
            if (ModifierKeys == Keys.Control)
            {
                if (sign == 1)
                {
                    // zoom in
                    m_timeLine.ZoomIn(m_currentTime, m_rectTimeline);
                }
                else
                {
                    // zoom out
                    m_timeLine.ZoomDown(m_currentTime, m_rectTimeline);
                }
            }
            else
            {
                if (sign == 1)
                {
                    // move backward
                    m_timeLine.Backward();
                }
                else
                {
                    // move forward
                    m_timeLine.Forward();
                }
            }
            Refresh();

            base.OnMouseWheel(e);
        }

        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            // Marking handled keys as input keys keeps arrow and similar keys from being used for
            // focus navigation so they reach this control; the key's action itself runs inside
            // ProcessKeyDown.
            e.IsInputKey = ProcessKeyDown(e.KeyCode);

            base.OnPreviewKeyDown(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // Repaint because the playhead's opacity depends on Focused.
            Refresh();

            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            Refresh();

            base.OnLostFocus(e);
        }
        #endregion

        #region Methods
        /// <summary>
        /// The new event is appended at the playhead with values 1.0, 0.5 and 0.0 and becomes
        /// selected; the list is not re-sorted, so it can end up out of time order.
        /// </summary>
        public void AddEvent()
        {
            if (m_eventList == null)
            {
                return;
            }
            SequencerEvent newEvent = new SequencerEvent(m_currentTime, 1.0f, 0.5f, 0.0f);
            m_eventList.Add(newEvent);
            // The count event is raised before the selection event, so EventListItemCountChanged
            // handlers still see the old selection.
            CallEventListItemCountChanged();

            ChangeSelectedEventIndex(m_eventList.IndexOf(newEvent));

            Refresh();
        }

        public void RemoveEvent()
        {
            // Does nothing without a selection; otherwise removes the selected event, clears the
            // selection (raising EventSelected with null) and the hot index, then raises the count
            // event.
            if (m_idxSelectedEvent != NON_SELECTED)
            {
                m_eventList.RemoveAt(m_idxSelectedEvent);
                ChangeSelectedEventIndex(NON_SELECTED);
                if (m_idxHotEvent != NON_SELECTED)
                {
                    m_idxHotEvent = NON_SELECTED;
                }
                CallEventListItemCountChanged();

                Refresh();
            }
        }

        /// <summary>
        /// Empties the caller's list in place and clears the selection; does nothing when no list
        /// is set.
        /// </summary>
        public void ClearEvents()
        {
            if (m_eventList == null)
            {
                return;
            }
            m_eventList.Clear();
            ChangeSelectedEventIndex(NON_SELECTED);
            CallEventListItemCountChanged();

            Refresh();
        }

        public void ZoomIn()
        {
            m_timeLine.ZoomIn(m_currentTime, m_rectTimeline);
            Refresh();
        }

        public void ZoomOut()
        {
            m_timeLine.ZoomDown(m_currentTime, m_rectTimeline);
            Refresh();
        }

        /// <summary>
        /// Writes all four fields of the selected event from outside the control, moves the
        /// playhead to the new time and centres the visible range on it; without a selection the
        /// call is ignored, and UpdateEvent is not raised.
        /// </summary>
        public void SetEventData(uint time, float value1, float value2, float value3)
        {
            if (m_idxSelectedEvent != NON_SELECTED)
            {
                // set event data
                m_eventList[m_idxSelectedEvent].Time = time;
                m_eventList[m_idxSelectedEvent].Value1 = value1;
                m_eventList[m_idxSelectedEvent].Value2 = value2;
                m_eventList[m_idxSelectedEvent].Value3 = value3;

                // set current position
                m_currentTime = time;

                // set time line range
                m_timeLine.SetRangeByCenterTime(m_currentTime, m_rectTimeline);

                Refresh();
            }
        }
        #endregion

        #region Private Methods - Initialize
        /// <summary>
        /// Worked through for the designer size 195x150: the grid is (34, 20, 151, 110), its mouse
        /// area (29, 15, 161, 120), the marker strip (34, 0, 151, 20) with a 15-pixel draw area,
        /// and the time scale (34, 130, 151, 20) with a mouse area starting at y 135.
        /// </summary>
        private void SetUpRectangles()
        {
            m_rectVericalScale = new Rectangle(0, 0, VERTICAL_SACLE_WIDTH, Height);

            // The grid sits right of the scale and gap, below the marker strip and above the time
            // scale, leaving 10 pixels on the right.
            m_rectGridView = new Rectangle(GRID_VIEW_LEFT_OFFSET + VERTICAL_SACLE_WIDTH, MARKER_AREA_HEIGHT, Width - GRID_VIEW_LEFT_OFFSET - VERTICAL_SACLE_WIDTH - 10, Height - MARKER_AREA_HEIGHT - TIME_SCALE_HEIGHT);
            m_rectGridViewMouseEvent = m_rectGridView;
            m_rectGridViewMouseEvent.X -= 5;
            m_rectGridViewMouseEvent.Y -= 5;
            m_rectGridViewMouseEvent.Width += 10;
            m_rectGridViewMouseEvent.Height += 10;

            // The marker strip and the time scale each give up 5 pixels next to the grid, where
            // the grid's enlarged mouse area already takes presses.
            int markerMargin = 5;
            m_rectMarkerArea = new Rectangle(m_rectGridView.X, 0, m_rectGridView.Width, MARKER_AREA_HEIGHT);
            m_rectMarkerAreaDrawAndMouseEvent = new Rectangle(m_rectMarkerArea.X, m_rectMarkerArea.Y, m_rectMarkerArea.Width, m_rectMarkerArea.Height - markerMargin);

            m_rectTimeline = new Rectangle(m_rectGridView.X, m_rectGridView.Bottom, m_rectGridView.Width, TIME_SCALE_HEIGHT);
            m_rectTimelineMouseEvent = new Rectangle(m_rectTimeline.X, m_rectTimeline.Y + markerMargin, m_rectTimeline.Width, m_rectTimeline.Height - markerMargin);
        }

        private void SetUpTimeline()
        {
            // Hooks DrawMajorScale so vertical grid lines are drawn at the positions the timeline
            // reports.
            m_timeLine = new Timeline();
            m_timeLine.DrawMajorScale += new Timeline.TimelineMajorScaleDrawEventHandler(m_timeLine_DrawMajorScale);
        }

        private void GetCurrentTimePosition(int mouseX)
        {
            // Converts a client mouse x to a time through the timeline, passing the grid and time
            // scale rectangles for the conversion, and makes it the playhead.
            m_currentTime = m_timeLine.GetTime(m_rectGridView, m_rectTimeline, mouseX);
        }

        private RectangleF GetEventMakerRectangle(float x)
        {
            // Marker box centred on x, MARKER_WIDTH wide and as tall as the marker draw area; for
            // x = 100 it spans 90 to 110.
            RectangleF rc = new RectangleF(x, m_rectMarkerArea.Top, MARKER_WIDTH, m_rectMarkerAreaDrawAndMouseEvent.Height);
            rc.X -= MARKER_WIDTH / 2;
            return rc;
        }

        /// <summary>
        /// Sets m_idxHotEvent to the first event, in list order, whose marker box holds the mouse;
        /// events for which the timeline gives no position are skipped.
        /// </summary>
        private void CheckHotEventMarker(Point mouseLocation)
        {
            if (m_eventList != null)
            {
                foreach (SequencerEvent eventData in m_eventList)
                {
                    var timePosition = m_timeLine.GetTimePosition(eventData.Time, m_rectTimeline);
                    if (timePosition.HasValue)
                    {
                        // The timeline position is offset by the grid's X to get the client x used
                        // for drawing and hit tests.
                        var positionX = timePosition + m_rectGridView.X;
                        if (GetEventMakerRectangle(positionX.Value).Contains(mouseLocation.X, mouseLocation.Y))
                        {
                            m_idxHotEvent = m_eventList.IndexOf(eventData);
                            break;
                        }
                    }
                }
            }
        }

        private RectangleF GetEventValueRectangle(float value, float x)
        {
            // Value 1 maps to the grid top and 0 to its bottom, and the 10-pixel box is centred on
            // that point; with the grid at top 20 and height 110, value 0.5 gives y = 20 + 55 - 5
            // = 70.
            RectangleF rc = new RectangleF(0, 0, EVENT_VALUE_SIZE, EVENT_VALUE_SIZE);
            rc.X = x - EVENT_VALUE_SIZE / 2;
            rc.Y = (float)m_rectGridView.Top + (float)m_rectGridView.Height * (1.0f - value);
            rc.Y -= EVENT_VALUE_SIZE / 2;

            return rc;
        }

        /// <summary>
        /// Finds the first event in list order with a visible value dot under the mouse and records
        /// it and which dot; within one event Value1 is tested before Value2 and Value3, and break
        /// leaves the whole loop, so overlapping dots resolve to the lower-numbered value.
        /// </summary>
        private void CheckHotEventValue(Point mouseLocation)
        {
            if (m_eventList != null)
            {
                foreach (SequencerEvent eventData in m_eventList)
                {
                    var timePosition = m_timeLine.GetTimePosition(eventData.Time, m_rectTimeline);
                    if (timePosition.HasValue)
                    {
                        var positionX = timePosition + m_rectGridView.X;
                        if (m_bShowEventValue1)
                        {
                            if (GetEventValueRectangle(eventData.Value1, positionX.Value).Contains(mouseLocation.X, mouseLocation.Y))
                            {
                                m_idxHotEvent = m_eventList.IndexOf(eventData);
                                m_eviHot = EventValueIndex.Value1;
                                break;
                            }
                        }

                        if (m_bShowEventValue2)
                        {
                            if (GetEventValueRectangle(eventData.Value2, positionX.Value).Contains(mouseLocation.X, mouseLocation.Y))
                            {
                                m_idxHotEvent = m_eventList.IndexOf(eventData);
                                m_eviHot = EventValueIndex.Value2;
                                break;
                            }
                        }

                        if (m_bShowEventValue3)
                        {
                            if (GetEventValueRectangle(eventData.Value3, positionX.Value).Contains(mouseLocation.X, mouseLocation.Y))
                            {
                                m_idxHotEvent = m_eventList.IndexOf(eventData);
                                m_eviHot = EventValueIndex.Value3;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same hit order as CheckHotEventValue, but a hit selects the event, snaps the playhead to
        /// its time and starts a value drag; a miss leaves m_eviSelected as the caller set it.
        /// </summary>
        private void CheckSelectedEventValue(Point mouseLocation)
        {
            if (m_eventList != null)
            {
                foreach (SequencerEvent eventData in m_eventList)
                {
                    var timePosition = m_timeLine.GetTimePosition(eventData.Time, m_rectTimeline);
                    if (timePosition.HasValue)
                    {
                        var positionX = timePosition + m_rectGridView.X;
                        if (m_bShowEventValue1)
                        {
                            if (GetEventValueRectangle(eventData.Value1, positionX.Value).Contains(mouseLocation.X, mouseLocation.Y))
                            {
                                m_eviSelected = EventValueIndex.Value1;
                                ChangeSelectedEventIndex(m_eventList.IndexOf(eventData));
                                m_currentTime = eventData.Time;
                                m_dragAction = MouseDragActions.ChangeEventValue;
                                break;
                            }
                        }

                        if (m_bShowEventValue2)
                        {
                            if (GetEventValueRectangle(eventData.Value2, positionX.Value).Contains(mouseLocation.X, mouseLocation.Y))
                            {
                                m_eviSelected = EventValueIndex.Value2;
                                ChangeSelectedEventIndex(m_eventList.IndexOf(eventData));
                                m_currentTime = eventData.Time;
                                m_dragAction = MouseDragActions.ChangeEventValue;
                                break;
                            }
                        }

                        if (m_bShowEventValue3)
                        {
                            if (GetEventValueRectangle(eventData.Value3, positionX.Value).Contains(mouseLocation.X, mouseLocation.Y))
                            {
                                m_eviSelected = EventValueIndex.Value3;
                                ChangeSelectedEventIndex(m_eventList.IndexOf(eventData));
                                m_currentTime = eventData.Time;
                                m_dragAction = MouseDragActions.ChangeEventValue;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the selection and reports it through EventSelected, passing null for NON_SELECTED;
        /// the EventList setter writes the index without coming here.
        /// </summary>
        private void ChangeSelectedEventIndex(int index)
        {
            m_idxSelectedEvent = index;

            if (EventSelected != null)
            {
                SequencerEvent selectedEvent = null;
                if (m_idxSelectedEvent != NON_SELECTED)
                {
                    selectedEvent = m_eventList[m_idxSelectedEvent];
                }
                EventSelected(this, selectedEvent);
            }
        }

        /// <summary>
        /// Requires a selected event, since it indexes the list directly; every caller checks
        /// m_idxSelectedEvent first.
        /// </summary>
        private void CallUpdateEvent()
        {
            if (UpdateEvent != null)
            {
                UpdateEvent(this, m_eventList[m_idxSelectedEvent]);
            }
        }

        private void CallEventListItemCountChanged()
        {
            if (EventListItemCountChanged != null)
            {
                EventListItemCountChanged(this);
            }
        }

        private void CreatePencilCursor()
        {
            m_cursorPencil = CursorUtils.CreateCursorFromImage(Resources.CursorPencil, new Size(-7, -7), false);
        }

        private void CreatePensAndBrushes()
        {
            // Alpha 32 keeps the grid lines faint against the background.
            m_penGridLine = new Pen(Color.FromArgb(32, SystemColors.ControlLightLight), 1);
        }
        #endregion

        #region Private Methods - Paint
        private void DrawBorder(Graphics g)
        {
            // Width and height shrink by one so the right and bottom edges of the outline fall
            // inside the client area; a second line marks the right edge of the vertical scale.
            Rectangle border = ClientRectangle;
            border.Width -= 1;
            border.Height -= 1;

            g.DrawRectangle(Pens.Black, border);
            g.DrawLine(Pens.Black,m_rectVericalScale.RightTop(), m_rectVericalScale.RightBottom());
        }

        private void DrawCurrentPosition(Graphics g)
        {
            // Playhead line across the grid, 3 pixels wide, alpha 200 when the control has focus
            // and 64 otherwise; nothing is drawn when the timeline gives no position for the time.
            var position = m_timeLine.GetTimePosition(m_currentTime, m_rectTimeline);
            if (position.HasValue)
            {
                var startX = position + m_rectGridView.X;
                using (Pen pen = new Pen(Color.FromArgb(Focused ? 200 : 64, Color.Black), 3))
                {
                    g.DrawLine(pen, startX.Value, m_rectGridView.Top, startX.Value, m_rectGridView.Bottom);
                }
            }
        }

        private void DrawMarkerArea(Graphics g)
        {
            // The black strip spans the full width, then events are drawn in three passes, plain
            // ones first, then the hot one, then the selected one, so highlighted markers and dots
            // end up on top.
            Rectangle drawMarkerArea = m_rectMarkerArea;
            drawMarkerArea.X = 0;
            drawMarkerArea.Width = Width;
            g.FillRectangle(Brushes.Black, drawMarkerArea);

            SmoothingMode oldSmoothingMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.HighQuality;
            if (m_eventList != null)
            {
                if (m_eventList.Count != 0)
                {
                    for (int i = 0, cnt = m_eventList.Count; i < cnt; i++)
                    {
                        if (i != m_idxSelectedEvent && i != m_idxHotEvent)
                        {
                            DrawEvent(g, m_eventList[i], Brushes.White, false, false, false);
                        }
                    }

                    // The hot index is also checked against the count because ClearEvents leaves
                    // it unchanged.
                    if (m_idxHotEvent != NON_SELECTED && m_idxHotEvent < m_eventList.Count)
                    {
                        DrawEvent(g, m_eventList[m_idxHotEvent], Brushes.DarkGoldenrod, false, false, true);
                    }

                    if (m_idxSelectedEvent != NON_SELECTED)
                    {
                        DrawEvent(g, m_eventList[m_idxSelectedEvent], Brushes.Gold, true, true, false);
                    }
                }
            }
            g.SmoothingMode = oldSmoothingMode;
        }

        private void DrawEvent(Graphics g, SequencerEvent eventData, Brush markerColorBrush, bool drawSelectedCircle, bool isSelected, bool isHot)
        {
            // Draws one event's marker, its vertical line through the grid and its visible value
            // dots; the brush sets the marker colour, while isHot and isSelected only change the
            // dot outlines.
            var position = m_timeLine.GetTimePosition(eventData.Time, m_rectTimeline);
            var startX = position + m_rectGridView.X;

            if (position.HasValue)
            {
                DrawMarker(g, markerColorBrush, GetEventMakerRectangle(startX.Value));

                // The vertical line is drawn without anti-aliasing so it stays a crisp one-pixel
                // line, then high quality is restored for the dots.
                g.SmoothingMode = SmoothingMode.Default;
                g.DrawLine(Pens.Black, startX.Value, m_rectGridView.Top, startX.Value, m_rectGridView.Bottom);
                g.SmoothingMode = SmoothingMode.HighQuality;

                if (m_bShowEventValue1)
                {
                    DrawEventValue(g, Color.Red, eventData.Value1, startX.Value, EventValueIndex.Value1, drawSelectedCircle, isSelected, isHot);
                }

                if (m_bShowEventValue2)
                {
                    DrawEventValue(g, Color.Green, eventData.Value2, startX.Value, EventValueIndex.Value2, drawSelectedCircle, isSelected, isHot);
                }

                if (m_bShowEventValue3)
                {
                    DrawEventValue(g, Color.Blue, eventData.Value3, startX.Value, EventValueIndex.Value3, drawSelectedCircle, isSelected, isHot);
                }
            }
        }

        private void DrawMarker(Graphics g, Brush brush, RectangleF rect)
        {
            // Five-point shape: the top edge spans the box, the sides slope in to 10% from each
            // side at 60% of the height, and the point sits mid-width on the bottom row.
            List<PointF> pointList = new List<PointF>();
            pointList.Add(new PointF(rect.X, rect.Y));
            pointList.Add(new PointF(rect.X + (rect.Width * 0.1f), rect.Y + (rect.Height * 0.6f)));
            pointList.Add(new PointF(rect.X + (rect.Width * 0.5f), rect.Bottom - 1));
            pointList.Add(new PointF(rect.Right - (rect.Width * 0.1f), rect.Y + (rect.Height * 0.6f)));
            pointList.Add(new PointF(rect.Right, rect.Y));

            g.FillPolygon(brush, pointList.ToArray());
            g.DrawPolygon(Pens.Black, pointList.ToArray());
        }

        private void DrawEventValue(Graphics g, Color color, float value, float x, EventValueIndex index, bool drawSelectedCircle, bool isSelected, bool isHot)
        {
            // Fills the dot in its row colour, then outlines it in Gold for the selected value of
            // the selected event, Goldenrod for the hovered value of the hot event, and black
            // otherwise.
            var valueRectangle = GetEventValueRectangle(value, x);

            using (SolidBrush brush = new SolidBrush(color))
            {
                g.FillEllipse(brush, valueRectangle);
            }

            var circleColor = Color.Black;
            if (isSelected && index == m_eviSelected)
            {
                circleColor = Color.Gold;
            }
            else if (isHot && index == m_eviHot)
            {
                circleColor = Color.Goldenrod;
            }
            using (Pen pen = new Pen(circleColor, 2))
            {
                g.DrawEllipse(pen, valueRectangle); //circle line
            }

            // For the selected event a thin gold ring is added over every dot, marking all its
            // values and not just the one being edited.
            if (drawSelectedCircle)
            {
                g.DrawEllipse(Pens.Gold, valueRectangle);   //circle line
            }

        }

        private void DrawVerticalScale(Graphics g)
        {
            // Labels 1, 0.5 and 0 are right-aligned in the left strip and centred vertically on
            // the grid's top, middle and bottom, matching the mapping in GetEventValueRectangle.
            using (SolidBrush brush = new SolidBrush(BackColor))
            {
                g.FillRectangle(brush, m_rectVericalScale);
            }
            string str = string.Empty;
            TextFormatFlags flags = TextFormatFlags.Right | TextFormatFlags.VerticalCenter;

            str = "1";
            // The rectangle starts with zero height; its height is set from the measured text and
            // it is shifted up by half of that to centre the label on the line.
            Rectangle rcText = new Rectangle(0, m_rectGridView.Top, VERTICAL_SACLE_WIDTH, 0);
            rcText.Height = TextRenderer.MeasureText(str, Font).Height;
            rcText.Y -= rcText.Height / 2;
            TextRenderer.DrawText(g, str, Font, rcText, Color.White, flags);

            str = "0";
            rcText.Y = m_rectGridView.Bottom;
            rcText.Height = TextRenderer.MeasureText(str, Font).Height;
            rcText.Y -= rcText.Height / 2;
            TextRenderer.DrawText(g, str, Font, rcText, Color.White, flags);

            str = "0.5";
            rcText.Y = m_rectGridView.Top + m_rectGridView.Height / 2;
            rcText.Height = TextRenderer.MeasureText(str, Font).Height;
            rcText.Y -= rcText.Height / 2;
            TextRenderer.DrawText(g, str, Font, rcText, Color.White, flags);
        }

        private void DrawTimeline(Graphics g)
        {
            // Fills the bottom strip black across the whole width, then lets the timeline draw its
            // scale inside m_rectTimeline.
            Rectangle drawRect = m_rectTimeline;
            drawRect.X = 0;
            drawRect.Width = Width;
            g.FillRectangle(Brushes.Black, drawRect);
            m_timeLine.Draw(g, m_rectTimeline, Font);
        }

        private void DrawGridView(Graphics g)
        {
            // Fills the gap between the vertical scale and the grid with BackColor, leaving one
            // pixel at top and bottom, which hides the inner horizontal lines there; then draws
            // the grid's left edge. With the default layout the gap is 34 - 24 = 10 pixels wide.
            int x = m_rectGridView.Left - m_rectVericalScale.Right;
            using(SolidBrush brush = new SolidBrush(BackColor))
            {
                g.FillRectangle(brush, m_rectVericalScale.Right, m_rectGridView.Top + 1, x, m_rectGridView.Height - 2);
            }

            g.DrawLine(SystemPens.ControlLight, m_rectGridView.Left - 1, m_rectGridView.Top, m_rectGridView.Left - 1, m_rectGridView.Bottom - 1);
        }

        private void DrawHorizontalLine(Graphics g)
        {
            // Eleven lines split the grid into ten equal rows, the first and last in ControlDark
            // as the grid edges; with height 110 the step is 109 / 10 = 10.9, so lines fall at top
            // + 0, 10.9, and so on up to 109.
            float horizontalBlockCount = 10.0f;
            float horizontalLength = (float)(m_rectGridView.Height - 1) / horizontalBlockCount;

            for (int i = 0; i <= horizontalBlockCount; i++)
            {
                if (i == 0 || i == horizontalBlockCount)
                {
                    g.DrawLine(SystemPens.ControlDark, 0, m_rectGridView.Top + horizontalLength * i, Width, m_rectGridView.Top + horizontalLength * i);
                }
                else
                {
                    g.DrawLine(m_penGridLine, 0, m_rectGridView.Top + horizontalLength * i, Width, m_rectGridView.Top + horizontalLength * i);
                }
            }
        }
        #endregion

        #region Private Methods - Mouse Event
        private void DoMouseDownActionOnGridView(Point mouseLocation)
        {
            // check selected event value
            m_eviSelected = EventValueIndex.None;
            CheckSelectedEventValue(mouseLocation);

            // move current position by mouse down position
            if (m_eviSelected == EventValueIndex.None)
            {
                //Unselect Event Marker
                ChangeSelectedEventIndex(NON_SELECTED);

                m_dragAction = MouseDragActions.ChangeCurrentTimePosition;
                GetCurrentTimePosition(mouseLocation.X);
            }

            Refresh();
        }

        private void StartScrollScaleByMouse()
        {
            // Only sets the grab cursor and the drag mode; the scrolling itself happens in
            // ScrollScaleByMouseMove.
            Cursor = m_cursorHandGrab;
            m_dragAction = MouseDragActions.ScrollScale;
        }

        private void GetCurrentSelectedEventByMouseDown(Point mouseLocation)
        {
            // A press in the marker strip selects the first event whose marker box holds it, snaps
            // the playhead to it and starts a move drag; a press on an empty part of the strip
            // clears the selection.
            int selectedIdx = NON_SELECTED;

            if (m_eventList != null)
            {
                foreach (SequencerEvent eventData in m_eventList)
                {
                    var timePosition = m_timeLine.GetTimePosition(eventData.Time, m_rectTimeline);
                    if (timePosition.HasValue)
                    {
                        var positionX = timePosition + m_rectGridView.X;
                        if (GetEventMakerRectangle(positionX.Value).Contains(mouseLocation.X, mouseLocation.Y))
                        {
                            selectedIdx = m_eventList.IndexOf(eventData);
                            m_currentTime = eventData.Time;
                            m_dragAction = MouseDragActions.ChangeSelectedEventPosition;
                            break;
                        }
                    }
                }
            }
            ChangeSelectedEventIndex(selectedIdx);
            Refresh();
        }
        #endregion

        #region Private Methods - Drag Action
        private void DoDragAction(MouseEventArgs e)
        {
            // Dispatches a left-button move to the action chosen on mouse down; with None the move
            // does nothing.
            switch (m_dragAction)
            {
                case MouseDragActions.None:
                    return;
                case MouseDragActions.ChangeCurrentTimePosition:
                    GetCurrentTimePosition(e.X);
                    break;
                case MouseDragActions.ScrollScale:
                    ScrollScaleByMouseMove(e);
                    break;
                case MouseDragActions.ChangeSelectedEventPosition:
                    ChangeSelectedEventPositionByMouseMove(e);
                    break;
                case MouseDragActions.ChangeEventValue:
                    ChangeSelectedEventValueByMouseMove(e);
                    break;
            }
        }

        private void ScrollScaleByMouseMove(MouseEventArgs e)
        {
            // Moves the visible range one step per drag of at least 5 pixels, dragging right
            // calling Backward and left calling Forward; the reference x is only updated after a
            // step, so slow moves add up: from x 100 a move to 103 does nothing and 106 takes one
            // step and resets the reference to 106.
            if (Math.Abs(e.X - m_oldMouseXPosition) < 5)
            {
                return;
            }

            int sign = Math.Sign(e.X - m_oldMouseXPosition);
            if (sign == 1)
            {
                m_timeLine.Backward();
            }
            else if (sign == -1)
            {
                m_timeLine.Forward();
            }
            m_oldMouseXPosition = e.X;
        }

        private void ChangeSelectedEventPositionByMouseMove(MouseEventArgs e)
        {
            if (m_idxSelectedEvent != NON_SELECTED)
            {
                // The selected event's time follows the mouse x through the playhead, and
                // UpdateEvent reports each change; the list is not re-sorted as the event passes
                // others.
                Cursor = Cursors.SizeWE;

                GetCurrentTimePosition(e.X);

                m_eventList[m_idxSelectedEvent].Time = m_currentTime;
                CallUpdateEvent();
            }
        }

        private void ChangeSelectedEventValueByMouseMove(MouseEventArgs e)
        {
            // Maps the mouse y to a value clamped to 0..1 with the top as 1; with the grid at top
            // 20 and height 110, y 42 gives (42 - 20) / 110 = 0.2 and sets 0.8, above the grid
            // sets 1 and below sets 0. Only the value named by m_eviSelected changes.
            if (m_idxSelectedEvent != NON_SELECTED && m_eviSelected != EventValueIndex.None)
            {
                Cursor = Cursors.SizeNS;

                float value = 0.0f;
                if (e.Y <= m_rectGridView.Top)
                {
                    value = 0.0f;
                }
                else if (e.Y >= m_rectGridView.Bottom)
                {
                    value = 1.0f;
                }
                else
                {
                    value = (e.Y - m_rectGridView.Y) / (float)m_rectGridView.Height;
                }
                var setValue = 1.0f - value;

                switch (m_eviSelected)
                {
                    case EventValueIndex.Value1:
                        m_eventList[m_idxSelectedEvent].Value1 = setValue;
                        break;
                    case EventValueIndex.Value2:
                        m_eventList[m_idxSelectedEvent].Value2 = setValue;
                        break;
                    case EventValueIndex.Value3:
                        m_eventList[m_idxSelectedEvent].Value3 = setValue;
                        break;
                }

                CallUpdateEvent();
            }
        }
        #endregion

        #region Private Methods - Key Down
        /// <summary>
        /// Returns true for keys this control handles, after repainting, and false otherwise so
        /// other keys keep their normal meaning.
        /// </summary>
        private bool ProcessKeyDown(Keys keyCode)
        {
            // change current time by event selected
            switch (keyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.Home:
                case Keys.End:
                    // Navigation keys first snap the playhead to the selected event, so the move
                    // below starts from that event and carries it along.
                    if (m_idxSelectedEvent != NON_SELECTED)
                    {
                        m_currentTime = m_eventList[m_idxSelectedEvent].Time;
                    }
                    break;
            }

            switch (keyCode)
            {
                case Keys.Left:
                    {
                        // Ctrl+Left and Ctrl+Right step the selection through the list instead of
                        // moving time.
                        if (ModifierKeys == Keys.Control)
                        {
                            SequencialSelectionEvents(false);
                        }
                        else
                        {
                            MoveCurrentTimeByKeyDown(-1);
                        }
                        break;
                    }
                case Keys.Right:
                    {
                        if (ModifierKeys == Keys.Control)
                        {
                            SequencialSelectionEvents(true);
                        }
                        else
                        {
                            MoveCurrentTimeByKeyDown(1);
                        }
                        break;
                    }
                case Keys.Up:
                    {
                        if (ModifierKeys == Keys.Control)
                        {
                            ZoomIn();
                        }
                        else
                        {
                            // Up and Down step by the timeline's scale interval, PageUp and
                            // PageDown by its page interval.
                            MoveCurrentTimeByKeyDown(m_timeLine.ScaleIntervalMilliSecond);
                        }
                        break;
                    }
                case Keys.Down:
                    {
                        if (ModifierKeys == Keys.Control)
                        {
                            ZoomOut();
                        }
                        else
                        {
                            MoveCurrentTimeByKeyDown(-m_timeLine.ScaleIntervalMilliSecond);
                        }
                        break;
                    }
                case Keys.PageUp:
                    {
                        MoveCurrentTimeByKeyDown(m_timeLine.PageIntervalMilliSecond);
                        break;
                    }
                case Keys.PageDown:
                    {
                        MoveCurrentTimeByKeyDown(-m_timeLine.PageIntervalMilliSecond);
                        break;
                    }
                case Keys.Home:
                    {
                        // Home moves to time 0 and End to 60000, the same bounds
                        // MoveCurrentTimeByKeyDown clamps to.
                        MoveCurrentTimeByKeyDown(-(int)m_currentTime);
                        break;
                    }
                case Keys.End:
                    {
                        MoveCurrentTimeByKeyDown(60000 - (int)m_currentTime);
                        break;
                    }
                case Keys.Insert:
                    {
                        AddEvent();
                        break;
                    }
                case Keys.Delete:
                    {
                        // Ctrl+Delete empties the whole list; plain Delete removes only the
                        // selected event.
                        if (ModifierKeys == Keys.Control)
                        {
                            ClearEvents();
                        }
                        else
                        {
                            RemoveEvent();
                        }
                        break;
                    }
                case Keys.Space:
                    {
                        // Space only clears the selection, leaving the playhead where it is.
                        ChangeSelectedEventIndex(NON_SELECTED);
                        break;
                    }
                default:
                    return false;
            }
            Refresh();
            return true;
        }

        private void MoveCurrentTimeByKeyDown(int increment)
        {
            // Works in int so a step below zero can be clamped before converting back to uint; the
            // result stays in 0..60000, so 59500 + 1000 clamps to 60000. The view is centred on
            // the new time, and a selected event moves with it.
            int newValue = (int)m_currentTime;
            newValue += increment;
            if (newValue < 0)
            {
                newValue = 0;
            }
            else if (newValue > 60000)
            {
                newValue = 60000;
            }
            m_timeLine.SetRangeByCenterTime((uint)newValue, m_rectTimeline);
            m_currentTime = (uint)newValue;

            if (m_idxSelectedEvent != NON_SELECTED)
            {
                m_eventList[m_idxSelectedEvent].Time = m_currentTime;
                CallUpdateEvent();
            }
        }

        private void SequencialSelectionEvents(bool forward)
        {
            // Steps the selection one place in list order with wrap-around; with no selection,
            // forward goes from -1 to index 0 and backward from -2 to the last event. The playhead
            // jumps to the chosen event and the view is centred on it.
            if (m_eventList != null)
            {
                if (m_eventList.Count != 0)
                {
                    m_idxSelectedEvent += forward ? 1 : -1;

                    if (m_idxSelectedEvent >= m_eventList.Count)
                    {
                        m_idxSelectedEvent = 0;
                    }
                    else if (m_idxSelectedEvent < 0)
                    {
                        m_idxSelectedEvent = m_eventList.Count - 1;
                    }
                    // Called after the index is already written so that EventSelected is raised
                    // for the new event.
                    ChangeSelectedEventIndex(m_idxSelectedEvent);

                    m_currentTime = m_eventList[m_idxSelectedEvent].Time;
                    m_timeLine.SetRangeByCenterTime(m_currentTime, m_rectTimeline);
                }
            }
        }
        #endregion

        #region Events
        private void m_timeLine_DrawMajorScale(Timeline sener, float scalePosition, Graphics g)
        {
            // Called by the timeline for each major scale mark, drawing a faint vertical grid line
            // at that x between the grid's top and bottom, inset by one pixel at the top and two
            // at the bottom.
            g.DrawLine(m_penGridLine, scalePosition, m_rectGridView.Top + 1, scalePosition, m_rectGridView.Bottom - 2);
        }
        #endregion
    }
}
