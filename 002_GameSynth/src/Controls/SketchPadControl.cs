/*
 * A Windows Forms user control that turns pen, mouse and Sensel contacts into ink strokes on a
 * drawing panel, and lets the user edit on-panel objects. It keeps no strokes of its own: the host
 * stores the ink and is reached through events, while the current patch is read through
 * Globals.Patch as ISketchPadData. UpdateStylusInfo takes each piece of stylus data and acts on it
 * according to the active DrawingTool. In Pencil mode it collects packets into one buffer and
 * turns them into a stroke on pen up. The other tools sample a colour, or create, move or scale
 * objects. Undo and redo keep up to ten snapshots of every stroke's packets and source, and
 * restore one by clearing the ink and adding the strokes again. OnLoad must run before any input:
 * it builds the RealTimeStylus, the renderers and a fake stylus for Sensel data, and it needs the
 * host's CreateInk handler to be attached already.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using GameSynth.Data;
using GameSynth.Input;
using Microsoft.Ink;
using System.Runtime.InteropServices;
using GameSynth.Properties;
using Microsoft.StylusInput;
using Microsoft.StylusInput.PluginData;
using Sensel;

namespace GameSynth.Controls
{
    public class SketchPadControl : UserControl, IPlayButtonControl
    {
        #region Structures and classes

        /// <summary>
        /// Holds all stylus state for one control instance: the RealTimeStylus and the two
        /// renderers, the packet buffer for the stroke being drawn, the tablet property layout used
        /// to build strokes, the panel's DPI, the pressure range passed to
        /// SketchPadUtils.MapTabletValues, and the count of live strokes.
        /// </summary>
        private class StylusInput
        {
            public RealTimeStylus RealTimeStylus;
            public DynamicRenderer DynamicRenderer;
            public Renderer Renderer;
            /// <summary>
            /// Flat int buffer for the stroke in progress. SavePacketData normally appends four
            /// values per packet, in the order X, Y, pressure, timer tick, so a stroke of n packets
            /// holds 4n entries. That matches the layout of TabletProperties, which CreateStroke
            /// receives together with this buffer.
            /// </summary>
            public ArrayList Packets;
            /// <summary>
            /// Built by UpdateTabletProperties in the fixed order X, Y, NormalPressure, TimerTick.
            /// It stays null until a stylus event or a stroke helper first calls that method.
            /// </summary>
            public TabletPropertyDescriptionCollection TabletProperties;
            public float DpiX;
            public float DpiY;
            public int MinPressure;
            public int MaxPressure;
            public TabletDeviceKind TabletDeviceKind;
            /// <summary>
            /// -1 means the count has not been set yet. AddStrokeHelper treats it as 0 before
            /// adding the first stroke.
            /// </summary>
            public int IndexLastStroke = -1;
        }

        /// <summary>
        /// Gives the position of each needed property inside one flat packet, plus the packet
        /// width. AddPacketDataToList and MakeCorrectPacketData use it to write values in the right
        /// slots. Any index left unassigned stays 0 from default initialisation.
        /// </summary>
        private struct TabletPropertyInfomation
        {
            public int NumberOfProperties;
            public int IndexOfX;
            public int IndexOfY;
            public int IndexOfTimerTick;
            public int IndexOfNormalPressure;
            public int MaximumPenPressure;

            public TabletPropertyInfomation(int numOfProperties, int idxOfX, int idxOfY, int idxOfTimerTick, int idxOfNormalPressure, int maxPenPressure)
            {
                NumberOfProperties = numOfProperties;
                IndexOfX = idxOfX;
                IndexOfY = idxOfY;
                IndexOfTimerTick = idxOfTimerTick;
                IndexOfNormalPressure = idxOfNormalPressure;
                MaximumPenPressure = maxPenPressure;
            }
        }

        /// <summary>
        /// Decides how UpdateStylusInfo reads stylus input. Pencil draws strokes. ColorPicker
        /// samples the background once and then returns to Pencil. ObjectCreator creates an object
        /// and then switches to Select. ObjectMover and ObjectScaler edit the object under the pen
        /// and go back to Select on pen up.
        /// </summary>
        public enum DrawingTool
        {
            Select = 0,
            Pencil = 1,
            ColorPicker = 2,
            ObjectCreator = 3,
            ObjectMover = 4,
            ObjectScaler = 5,
        }

        public delegate void SketchPadControlEventHandler(SketchPadControl sender);

        /// <summary>
        /// RealTimeStylus plugin on the asynchronous queue. It passes StylusDown, Packets, StylusUp
        /// and custom-data notifications on through the single StylusEvent and ignores every other
        /// notification.
        /// </summary>
        private class AsyncStylusPlugin : IStylusAsyncPlugin
        {
            public class AsyncStylusPluginEventArgs : EventArgs
            {
                public StylusDataBase StylusData { get; private set; }

                public AsyncStylusPluginEventArgs(StylusDataBase stylusData)
                {
                    this.StylusData = stylusData;
                }
            }
            public delegate void AsyncstylusPluginEventHandler(object sender, AsyncStylusPluginEventArgs e);
            public event AsyncstylusPluginEventHandler StylusEvent;
            /// <summary>
            /// Asks the RealTimeStylus for down, packet and up notifications only. In-air packets
            /// and button events are therefore not sent to this plugin.
            /// </summary>
            public DataInterestMask DataInterest
            {
                get { return DataInterestMask.StylusDown | DataInterestMask.Packets | DataInterestMask.StylusUp; }
            }

            /// <summary>
            /// Custom data, such as the Sensel packets that AddStrokeBySenselMorph queues, is
            /// passed on with null StylusData. The handler attached in InitializeStylus uses the
            /// event only as a redraw trigger, so the missing payload has no effect there.
            /// </summary>
            public void CustomStylusDataAdded(RealTimeStylus sender, CustomStylusData data)
            {
                if (StylusEvent != null)
                {
                    StylusEvent(sender, new AsyncStylusPluginEventArgs(null));
                }
            }
            public void Error(RealTimeStylus sender, ErrorData data)
            {
            }
            public void InAirPackets(RealTimeStylus sender, InAirPacketsData data)
            {
            }
            public void Packets(RealTimeStylus sender, PacketsData data)
            {
                if (StylusEvent != null)
                {
                    StylusEvent(sender, new AsyncStylusPluginEventArgs(data));
                }
            }
            public void RealTimeStylusDisabled(RealTimeStylus sender, RealTimeStylusDisabledData data)
            {
            }
            public void RealTimeStylusEnabled(RealTimeStylus sender, RealTimeStylusEnabledData data)
            {
            }
            public void StylusButtonDown(RealTimeStylus sender, StylusButtonDownData data)
            {
            }
            public void StylusButtonUp(RealTimeStylus sender, StylusButtonUpData data)
            {
            }
            public void StylusDown(RealTimeStylus sender, StylusDownData data)
            {
                if (StylusEvent != null)
                {
                    StylusEvent(sender, new AsyncStylusPluginEventArgs(data));
                }
            }
            public void StylusInRange(RealTimeStylus sender, StylusInRangeData data)
            {
            }
            public void StylusOutOfRange(RealTimeStylus sender, StylusOutOfRangeData data)
            {
            }
            public void StylusUp(RealTimeStylus sender, StylusUpData data)
            {
                if (StylusEvent != null)
                {
                    StylusEvent(sender, new AsyncStylusPluginEventArgs(data));
                }
            }
            public void SystemGesture(RealTimeStylus sender, SystemGestureData data)
            {
            }
            public void TabletAdded(RealTimeStylus sender, TabletAddedData data)
            {
            }
            public void TabletRemoved(RealTimeStylus sender, TabletRemovedData data)
            {
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Host-facing delegates. Those that return bool, float, Stroke or Strokes let the host
        /// answer queries. If several handlers are attached to a multicast event, only the last
        /// handler's return value reaches this control.
        /// </summary>
        public delegate bool SketchPadControlCheckingEventHandler(SketchPadControl sender);
        public delegate float SketchPadControlGetDurationEventHandler(SketchPadControl sender);
        public delegate void SetStylusParameterEventHandler(SketchPadControl sender, float posX, float posY, float pressure);
        public delegate bool CheckPatchSpectralModelEventHandler(SketchPadControl sender);
        public delegate void GetSketchPadMinYMaxYEventHandler(SketchPadControl sender, out float sketchMin, out float sketchMax);
        public delegate void DrawStrokesEventHandler(SketchPadControl sender, Graphics g);
        public delegate Strokes GetStrokesEventHandler(SketchPadControl sender);
        public delegate void CheckBoxEventHandler(SketchPadControl sender, bool check);
        public delegate void NumericUpDownValueChangeEventHandler(SketchPadControl sender, double value);
        public delegate void SketchPadControlIndexChangedEventHandler(SketchPadControl sender, int index);
        public delegate void SketchPadControlUpdateBackgroundImageDataEventHandler(SketchPadControl sender, int index, Image image, string originalPath);
        public delegate void SketchPadControlChangeStrokeColorEventHandler(SketchPadControl sender, Color strokeColor);
        public delegate void StrokeRemoveEventHandler(SketchPadControl sender, Stroke strokeToRemove, int removeIndex);
        public delegate Stroke CreateStrokeEventHandler(SketchPadControl sender, int[] packets, TabletPropertyDescriptionCollection tabletProperties);
        public delegate void AddStrokeEventHandler(SketchPadControl sender, Stroke stroke);
        public delegate void LineDrawnEventHandler(SketchPadControl sender, PointF point);
        public delegate void ColorPickedEventHandler(SketchPadControl sender, Color strokeColor);
        public delegate bool ObjectCreatedEventHandler(SketchPadControl sender, PointF point);
        public delegate void ObjectMovedEventHandler(SketchPadControl sender, SketchPadObject obj, PointF point);
        public delegate void ObjectScaledEventHandler(SketchPadControl sender, SketchPadObject obj, float scale);
        public delegate void ObjectSelectedEventHandler(SketchPadControl sender, SketchPadObject obj);
        public delegate void ObjectsDrawnEventHandler(SketchPadControl sender, Graphics g, Size clientSize, bool bInRealTime);

        /// <summary>
        /// Some events must have handlers or the code throws NotImplementedException: CreateInk in
        /// InitializeStylus, GetStrokes and CreateStroke when strokes are added, and
        /// CheckPatchSpectralModelMode and GetSketchPadMinYMaxY on paint. GetStrokesFromInk and
        /// ClearStroke are called directly whenever undo snapshots are taken or restored, so they
        /// need handlers too.
        /// </summary>
        public event SketchPadControlEventHandler PatchInitialize;
        public event SketchPadControlEventHandler StopSynth;
        /// <summary>
        /// Raised just before a stroke is added. The handler is expected to assign the Strokes
        /// property; if m_strokes is still null afterwards, AddStrokeHelper adds nothing.
        /// </summary>
        public event SketchPadControlEventHandler GetStrokes;
        public event SketchPadControlEventHandler UpdateSketchPad;
        public event SketchPadControlEventHandler CreateInk;
        public event SketchPadControlEventHandler ClearStroke;
        public event NumericUpDownValueChangeEventHandler HighestValueChanged;
        public event NumericUpDownValueChangeEventHandler LowestValueChanged;
        public event StrokeRemoveEventHandler RemoveStroke;
        /// <summary>
        /// Receives the packet array and the property layout, and must return a new Stroke.
        /// RaiseAddStrokeEvent then tags the stroke and passes it to AddStroke.
        /// </summary>
        public event CreateStrokeEventHandler CreateStroke;
        public event AddStrokeEventHandler AddStroke;
        public event SetStylusParameterEventHandler SetParameterFromStylus;
        public event CheckPatchSpectralModelEventHandler CheckPatchSpectralModelMode;
        public event GetSketchPadMinYMaxYEventHandler GetSketchPadMinYMaxY;
        public event DrawStrokesEventHandler DrawStrokes;
        public event GetStrokesEventHandler GetStrokesFromInk;
        public event CheckBoxEventHandler EnvelopeCheckedChanged;
        public event CheckBoxEventHandler PressureCheckedChanged;
        public event CheckBoxEventHandler PanCheckedChanged;
        public event SketchPadControlEventHandler PlayByRandom;
        public event SketchPadControlEventHandler PlayButtonClicked;
        public event SketchPadControlIndexChangedEventHandler ComboBoxIndexChanged;
        public event SketchPadControlUpdateBackgroundImageDataEventHandler UpdateBackgroundImage;
        public event SketchPadControlIndexChangedEventHandler SelectedBackgroundIndexChanged;
        public event SketchPadControlChangeStrokeColorEventHandler StrokeColorChanged;
        public event SketchPadControlCheckingEventHandler CheckSynthesizerType;
        public event SketchPadControlGetDurationEventHandler GetDurationFromEditor;
        public event LineDrawnEventHandler LineDrawn;
        public event ColorPickedEventHandler ColorPicked;
        public event ObjectCreatedEventHandler ObjectCreated;
        public event ObjectMovedEventHandler ObjectMoved;
        public event ObjectScaledEventHandler ObjectScaled;
        public event ObjectSelectedEventHandler ObjectSelected;
        public event ObjectsDrawnEventHandler ObjectsDrawn;
        #endregion

        #region Variables
        /// <summary>
        /// Pixel gap used when placing extra controls. AddExtraControlToBottom uses three times
        /// this gap between the last button and the new control.
        /// </summary>
        private const int MARGIN_BETWEEN_CONTROLS = 6;
        private const int PADDING_RIGHT = 3;
        /// <summary>
        /// Depth of both the undo and the redo stack. When a stack is full, PushStrokePacketArray
        /// drops the oldest snapshot.
        /// </summary>
        private const int NUMBER_OF_UNDO_REDO_LENGTH = 10;
        /// <summary>
        /// Stylus names compared on stylus down to decide the source of the new stroke. The Fake
        /// name marks the reflection-built stylus used for Sensel input.
        /// </summary>
        private const string STYLUS_NAME_OF_MOUSE = "Mouse";
        private const string STYLUS_NAME_OF_FAKE = "Fake";
        /// <summary>
        /// Minimum milliseconds between forced panel redraws while a live stroke is drawn. At 33
        /// this allows roughly 30 redraws per second.
        /// </summary>
        private const int RATE_OF_REAL_TIME_STROKE = 33;
        /// <summary>
        /// Ink width and height for pen and Sensel strokes. Mouse strokes are drawn at 35 in
        /// DrawStrokesHelper and DrawRealTimeStroke.
        /// </summary>
        public const float STROKE_WIDTH = 70f;

        /// <summary>
        /// Static, so every instance shares it. It holds the last folder used by the Load or Save
        /// dialog, and an empty value makes those dialogs start in the user's Personal folder.
        /// </summary>
        private static string m_s_lastDrawingDirectory = "";

        private StylusInput m_stylusInput = new StylusInput();
        private DrawingTool m_tool = DrawingTool.Pencil;

        /// <summary>
        /// The host's stroke list. It is set through the Strokes property, usually inside the
        /// GetStrokes handler, and by UpdateStrokePanel. AddStrokeHelper compares its length with
        /// ActiveStrokeCount.
        /// </summary>
        private List<Stroke> m_strokes;
        /// <summary>
        /// The background source stretched to the panel's current size. ResizeAndSetBackgroundImage
        /// rebuilds and disposes it. The paint handler draws it only while the panel's own
        /// BackgroundImage is null, since that property carries the hover preview.
        /// </summary>
        private Image m_currentStrokePanelImage = null;
        /// <summary>
        /// When true, the paint handler shows NoStrokesText over an empty pad. Any stylus down or
        /// button down clears it. Loading data and restoring undo recompute it from
        /// ActiveStrokeCount.
        /// </summary>
        private bool m_bDrawTransparentBigText = true;
        /// <summary>
        /// Set to false while UpdateStrokePanel writes many controls, so their change handlers do
        /// not each repaint. A single refresh follows at the end.
        /// </summary>
        private bool m_bRefreshByDataUpdate = true;
        /// <summary>
        /// When true, each new drawing gesture first pushes an undo snapshot and then clears the
        /// existing strokes. The pad then holds only the latest drawing.
        /// </summary>
        private bool m_bClearStrokeEachTime = false;
        /// <summary>
        /// Each entry is a snapshot of every stroke: its packet data, its packet description GUIDs,
        /// and its StrokeSources value.
        /// </summary>
        private Stack<List<Tuple<int[], Guid[], StrokeSources>>> m_stackUndoStrokes;
        private Stack<List<Tuple<int[], Guid[], StrokeSources>>> m_stackRedoStrokes;

        private Control m_ctrlExtraRight, m_ctrlExtraBottom;

        /// <summary>
        /// Makes the clear-on-draw step run once per gesture. Button up and in-air packets reset
        /// it, so the next touch may clear again.
        /// </summary>
        private bool m_bClearedStrokesAtDrawingStart = false;

        /// <summary>
        /// Built by reflection in CreateFakeStylus and used as the sender of synthetic Sensel data.
        /// Wherever tablet properties are looked up, its context id is swapped for the default
        /// tablet's id.
        /// </summary>
        private Stylus m_fakeStylus;
        /// <summary>
        /// True from a pencil stylus down until the matching stylus up. It enables the throttled
        /// redraw in asyncPlugIn_StylusEvent and the live stroke drawing in DrawRealTimeStroke.
        /// </summary>
        private bool m_bDrawRealTimeStroke;
        /// <summary>
        /// Source stored on each new stroke as an extended property. Stylus down sets it from the
        /// stylus name, except for the fake stylus, where the Sensel value set by
        /// AddStrokeBySenselMorph is kept.
        /// </summary>
        private StrokeSources m_strokeSource;

        private Image m_imgBackgroundSource = null;

        /// <summary>
        /// Environment.TickCount at the last forced live redraw. It is compared with
        /// RATE_OF_REAL_TIME_STROKE.
        /// </summary>
        private int m_lastRealTimeStrokeTick = 0;

        private List<SketchPadObject> m_objects = new List<SketchPadObject>();
        /// <summary>
        /// Normalised point where a move or scale began. PointF.Empty means no edit is in progress,
        /// so only the first stylus down of an edit records the anchor.
        /// </summary>
        private PointF m_editionAnchorPoint = PointF.Empty;
        /// <summary>
        /// Object size taken at the start of an edit. Each scale packet multiplies this stored
        /// size, not the current size, so successive packets do not compound.
        /// </summary>
        private float m_originalSize;
        private SketchPadObject m_editedObject;
        /// <summary>
        /// These four flags record that the current stylus down was used by a non-pencil action.
        /// The pencil path and the stylus-up handler check them and then skip stroke creation.
        /// </summary>
        private bool bColorPicked;
        private bool bObjectCreated;
        private bool bObjectMoving;
        private bool bObjectScaling;
        private bool m_drawTextOnTopOfPanelImage;
        /// <summary>
        /// Packet data of the last live stroke that was drawn. DrawRealTimeStroke falls back to it
        /// when copying the live buffer throws. Each new pencil stroke resets it to null.
        /// </summary>
        private int[] m_realTimePacketCache;
        /// <summary>
        /// Environment.TickCount at the start of a Sensel contact. Later Sensel packets carry the
        /// milliseconds elapsed since then as their timer tick, so the first packet has tick 0.
        /// </summary>
        private int m_senselStartTime;

        /// <summary>
        /// One cursor per DrawingTool, built from resource images. SetCursor applies them to the
        /// stroke panel.
        /// </summary>
        private Cursor m_cursorSelect = Cursors.Arrow;
        private Cursor m_cursorPencil = CursorUtils.CreateCursorFromImage(Resources.CursorPencil, new Size(-7, -7));
        private Cursor m_cursorColorPicker = CursorUtils.CreateCursorFromImage(Resources.CursorColorPicker, new Size(-6, -24));
        private Cursor m_cursorObjectCreator = CursorUtils.CreateCursorFromImage(Resources.CursorCreateObject, new Size(-12, -13));
        private Cursor m_cursorObjectMover = CursorUtils.CreateCursorFromImage(Resources.CursorMoveObject, new Size(-17, -17));
        private Cursor m_cursorObjectScaler = CursorUtils.CreateCursorFromImage(Resources.CursorScaleObject, new Size(-17, -17));

        /// <summary>
        /// Source background image. Setting it rebuilds the stretched copy at once. The ColorPicker
        /// samples this source image, not the stretched copy, and casts it to Bitmap.
        /// </summary>
        public Image SketchPadPanelImage
        {
            get { return m_imgBackgroundSource; }
            set { m_imgBackgroundSource = value; ResizeAndSetBackgroundImage(); }
        }

        public Image StretchedUserBackgroundImage { get { return m_currentStrokePanelImage; } }

        /// <summary>
        /// Static and writable, so all instances share it. It starts at 2047, and
        /// UpdateTabletProperties replaces it with the NormalPressure maximum of the last tablet it
        /// queried. It is also the pressure written for packets that carry none.
        /// </summary>
        public static int MAXIMUM_PRESSURE_VALUE = 2047;
        #endregion

        #region Properties
        /// <summary>
        /// The setter moves to the UI thread with the synchronous Invoke, because stylus callbacks
        /// can arrive on other threads. m_tool is assigned inside SetCursor, so the new value is
        /// visible once Invoke returns.
        /// </summary>
        public DrawingTool Tool
        {
            get { return m_tool; }
            set
            {
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        SetCursor(value);
                    }));
                    return;
                }

                SetCursor(value);
            }
        }

        /// <summary>
        /// Stores the tool and sets the matching panel cursor. A value outside the six listed tools
        /// changes m_tool but leaves the cursor as it was.
        /// </summary>
        private void SetCursor(DrawingTool tool)
        {
            m_tool = tool;
            if (m_tool == SketchPadControl.DrawingTool.Select)
                m_pnlStroke.Cursor = m_cursorSelect;
            else if (m_tool == SketchPadControl.DrawingTool.Pencil)
                m_pnlStroke.Cursor = m_cursorPencil;
            else if (m_tool == SketchPadControl.DrawingTool.ColorPicker)
                m_pnlStroke.Cursor = m_cursorColorPicker;
            else if (m_tool == SketchPadControl.DrawingTool.ObjectCreator)
                m_pnlStroke.Cursor = m_cursorObjectCreator;
            else if (m_tool == SketchPadControl.DrawingTool.ObjectMover)
                m_pnlStroke.Cursor = m_cursorObjectMover;
            else if (m_tool == SketchPadControl.DrawingTool.ObjectScaler)
                m_pnlStroke.Cursor = m_cursorObjectScaler;
        }

        /// <summary>
        /// Write-only. Each assignment adds another handler to the selector's GeneratePicture
        /// event, and no handler is removed.
        /// </summary>
        public SketchPadBackgroundSelector.SketchPadBackgroundGenerationHandler PictureGenerationFunction
        {
            set { m_backgroundSelector.GeneratePicture += value; }
        }

        /// <summary>
        /// Hiding or showing the selector changes the space above the panel, so the panel's top and
        /// height are recalculated.
        /// </summary>
        public bool VisibleBackgroundSelector
        {
            get { return m_backgroundSelector.Visible; }
            set
            {
                m_backgroundSelector.Visible = value;
                ResetStrokePanelPositionAndSize();
            }
        }

        public SketchPadBackgroundSelector BackgroundSelector
        {
            get { return m_backgroundSelector; }
        }

        public bool VisiblePictureGenerator
        {
            get { return m_backgroundSelector.PictureGeneratorButton.Visible; }
            set
            {
                m_backgroundSelector.PictureGeneratorButton.Visible = value;
            }
        }

        public bool VisibleComboBox
        {
            get { return m_comboBox.Visible; }
            set
            {
                m_comboBox.Visible = value;
                ResetStrokePanelPositionAndSize();
            }
        }

        /// <summary>
        /// Objects hit-tested by GetAvailableTool and GetUnderlyingObject and drawn through
        /// ObjectsDrawn. The setter stores the given list reference as it is.
        /// </summary>
        public List<SketchPadObject> Objects
        {
            get { return m_objects; }
            set { m_objects = value; }
        }

        [Obsolete]
        public Image SketchPadBackgroundImage
        {
            get { return m_pnlStroke.BackgroundImage; }
            set { m_pnlStroke.BackgroundImage = value; }
        }

        public Color SketchPadBakColor
        {
            get { return m_pnlStroke.BackColor; }
            set { m_pnlStroke.BackColor = value; }
        }

        public List<Stroke> Strokes
        {
            set { m_strokes = value; }
        }

        /// <summary>
        /// Number of strokes counted as live; strokes beyond it are removed before the next stroke
        /// is added. Setting it also writes the value into the current patch's
        /// SketchPadStrokeIndex, so the patch stays in step.
        /// </summary>
        public int ActiveStrokeCount
        {
            get { return m_stylusInput.IndexLastStroke; }
            set
            {
                m_stylusInput.IndexLastStroke = value;

                ISketchPadData curData = Globals.Patch as ISketchPadData;
                if (curData != null)
                {
                    curData.SketchPadStrokeIndex = (uint)m_stylusInput.IndexLastStroke;
                }
            }
        }

        /// <summary>
        /// Panel DPI captured in InitializeStylus. It stays zero until OnLoad has run.
        /// </summary>
        public PointF DPI
        {
            get { return new PointF(m_stylusInput.DpiX, m_stylusInput.DpiY); }
        }

        public Size SketchAreaSize
        {
            get { return m_pnlStroke.Size; }
        }

        public TabletDeviceKind TabletDeviceKind
        {
            get { return m_stylusInput.TabletDeviceKind; }
        }

        /// <summary>
        /// Range from 0 to the current shared MAXIMUM_PRESSURE_VALUE, so it follows whichever
        /// tablet was queried last.
        /// </summary>
        public Range PressureRange
        {
            get { return new Range(0, MAXIMUM_PRESSURE_VALUE); }
        }

        public int ComboBoxIndex
        {
            get { return m_comboBox.SelectedIndex; }
            set { m_comboBox.SelectedIndex = value; }
        }

        public string NoStrokesText { get; set; }

        public GameSynthDoubleBufferedPanel StrokePanel
        {
            get { return m_pnlStroke; }
        }

        public bool ClearStrokeEachTime
        {
            get { return m_bClearStrokeEachTime; }
            set { m_bClearStrokeEachTime = value; }
        }

        public Size InitialSketchPadSize { get; set; }

        public bool RefreshByDataUpdate { get { return m_bRefreshByDataUpdate; } }

        public bool DrawAnalysisSpectralHoriLine { get; set; }

        public Renderer Renderer { get { return m_stylusInput.Renderer; } }

        public bool VisibleNumericUpDowns
        {
            get { return m_numHighest.Visible; }
            set { m_numHighest.Visible = m_numLowest.Visible = value; }
        }

        public bool VisibleColorButton
        {
            get { return m_btnColor.Visible; }
            set { m_btnColor.Visible = value; }
        }

        public bool VisiblePlayButton
        {
            get { return m_btnPlay.Visible; }
            set { m_btnPlay.Visible = value; }
        }

        public bool VisiblePanCheckBox
        {
            get { return m_chkPan.Visible; }
            set { m_chkPan.Visible = value; }
        }

        public bool VisiblePressureCheckBox
        {
            get { return m_chkPressure.Visible; }
            set { m_chkPressure.Visible = value; }
        }

        public bool VisibleEnvelopeCheckBox
        {
            get { return m_chkEnvelope.Visible; }
            set { m_chkEnvelope.Visible = value; }
        }

        public bool NumericUpDownEnabled
        {
            get { return m_numHighest.Enabled; }
            set { m_numHighest.Enabled = m_numLowest.Enabled = value; }
        }

        /// <summary>
        /// Null until UpdateTabletProperties has run at least once.
        /// </summary>
        public TabletPropertyDescriptionCollection TabletPropertyDescriptions
        {
            get
            {
                if (m_stylusInput != null && m_stylusInput.TabletProperties != null)
                    return m_stylusInput.TabletProperties;
                return null;
            }
        }

        /// <summary>
        /// The renderer's DrawingAttributes are shared state. DrawStrokesHelper and
        /// DrawRealTimeStroke change their width, and RaiseAddStrokeEvent copies them onto each new
        /// stroke.
        /// </summary>
        public DrawingAttributes DynamicRendererDrawingAttributes
        {
            get
            {
                if (m_stylusInput != null &&
                    m_stylusInput.DynamicRenderer != null &&
                    m_stylusInput.DynamicRenderer.DrawingAttributes != null)
                    return m_stylusInput.DynamicRenderer.DrawingAttributes;
                return null;
            }
        }

        public bool NoNeedSenselRealTimeStrokeDrawing { get; set; }

        public bool DrawTextOnTopOfPanelImage
        {
            get { return m_drawTextOnTopOfPanelImage; }
            set { m_drawTextOnTopOfPanelImage = value; }
        }
        #endregion

        /// <summary>
        /// Builds the child controls and sets defaults. Stylus set-up waits for OnLoad, by which
        /// time the host's CreateInk handler must be attached.
        /// </summary>
        public SketchPadControl()
        {

            InitializeComponent();

            this.DoubleBuffered = true;

            DrawAnalysisSpectralHoriLine = true;

            NoNeedSenselRealTimeStrokeDrawing = false;

            VisiblePictureGenerator = false;
        }

        #region Methods overrides
        /// <summary>
        /// The stylus is created first, so the renderers exist before the first paint and before
        /// the size handler runs. The size handler is run once by hand to rescale stored strokes
        /// and build the background. After base.OnLoad the panel size is recorded as the reference
        /// for later rescales. The undo stacks are created last, so snapshots depend on OnLoad
        /// having run.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            InitializeStylus();

            m_pnlStroke.Cursor = m_cursorPencil;

            m_pnlStroke.Paint += m_pnlStroke_Paint;
            m_pnlStroke.SizeChanged += m_pnlStroke_SizeChanged;
            m_pnlStroke_SizeChanged(m_pnlStroke, EventArgs.Empty);
            m_pnlStroke.MouseEnter += m_pnlStroke_MouseEnter;

            m_comboBox.ForeColor = Color.Gray;
            m_comboBox.Enabled = false;
            m_comboBox.IndexChanged += m_comboBox_IndexChanged;

            InitializeBackgroundSelector();

            m_toolTip.ForeColor = ForeColor;
            m_toolTip.BackColor = BackColor;
            m_toolTip.Draw += m_toolTip_Draw;

            SetupNumericUpDowns();



            base.OnLoad(e);

            InitialSketchPadSize = m_pnlStroke.Size;
            ISketchPadData curData = Globals.Patch as ISketchPadData;
            if (curData != null)
            {
                curData.SketchPadSize = m_pnlStroke.Size;
            }

            InitializeUndoRedoStacks();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Handles every kind of stylus data. The branch is chosen by the runtime type, then by the
        /// active tool. UI work inside goes through the synchronous Invoke, so flags set there are
        /// visible afterwards.
        /// </summary>
        public void UpdateStylusInfo(object data)
        {
            if (data is StylusDownData)
            {
                var stylusData = (StylusDownData)data;

                // Refreshes the X, Y, pressure and tick layout for the tablet that sent the down.
                // The fake stylus is mapped to the default tablet.
                UpdateTabletProperties(stylusData.Stylus.TabletContextId);

                m_bDrawTransparentBigText = false;

                // Resets the per-gesture flags before the UI-thread block decides which action, if
                // any, this down starts.
                bColorPicked = false;
                bObjectCreated = false;
                bObjectMoving = false;
                bObjectScaling = false;

                // A return inside this lambda leaves only the lambda. The code after Invoke still
                // runs and uses the flags and the tool to decide whether a pencil stroke starts.
                Invoke(new MethodInvoker(() =>
                {
                    if (m_tool == DrawingTool.Select)
                    {
                        return;
                    }
                    else if (m_tool == DrawingTool.ColorPicker)
                    {
                        // Switches back to Pencil first. When no background image exists, the code
                        // falls through to the clear and stop-playback steps below, and because
                        // the tool is now Pencil the down starts an ordinary stroke.
                        Tool = DrawingTool.Pencil;
                        if (SketchPadPanelImage != null)
                        {
                            float xRatio, yRatio, pressure;
                            uint timerTick;
                            SketchPadUtils.MapTabletValues(new PointF(m_stylusInput.DpiX, m_stylusInput.DpiY),
                                m_pnlStroke.Size, m_stylusInput.TabletDeviceKind, m_stylusInput.MinPressure,
                                m_stylusInput.MaxPressure, stylusData.GetData(), out xRatio, out yRatio, out pressure, out timerTick);

                            // The normalised position is scaled to image pixels. For example,
                            // xRatio 0.25 on an 800-pixel-wide image gives x = 200.
                            int x = (int)(xRatio * SketchPadPanelImage.Width);
                            int y = (int)(yRatio * SketchPadPanelImage.Height);

                            Color color = ((Bitmap)SketchPadPanelImage).GetPixel(x, y);

                            if (ColorPicked != null)
                            {
                                bColorPicked = true;
                                ColorPicked(this, color);
                            }
                            return;
                        }
                    }
                    else if (m_tool == DrawingTool.ObjectCreator)
                    {
                        // Switches to Select before asking the host to create the object. If the
                        // ObjectCreated handler returns false, nothing is selected. Otherwise the
                        // object now under the point is selected.
                        Tool = DrawingTool.Select;

                        float anchorTimeRatio = 0f, anchorPitchRatio = 0f, pressure;
                        uint timerTick;
                        SketchPadUtils.MapTabletValues(new PointF(m_stylusInput.DpiX, m_stylusInput.DpiY),
                            m_pnlStroke.Size, m_stylusInput.TabletDeviceKind, m_stylusInput.MinPressure, m_stylusInput.MaxPressure,
                            stylusData.GetData(), out anchorTimeRatio, out anchorPitchRatio, out pressure, out timerTick);

                        if (ObjectCreated != null)
                        {
                            bObjectCreated = true;
                            if (!ObjectCreated(this, new PointF(anchorTimeRatio, anchorPitchRatio)))
                            {
                                return;
                            }
                        }

                        var obj = GetUnderlyingObject(new PointF(anchorTimeRatio, anchorPitchRatio), m_pnlStroke.ClientSize);

                        if (obj != null)
                        {
                            if (ObjectSelected != null)
                                ObjectSelected(this, obj);
                        }
                        return;
                    }
                    else if (m_tool == DrawingTool.ObjectScaler || m_tool == DrawingTool.ObjectMover)
                    {
                        float anchorTimeRatio = 0f, anchorPitchRatio = 0f, pressure;
                        uint timerTick;
                        SketchPadUtils.MapTabletValues(new PointF(m_stylusInput.DpiX, m_stylusInput.DpiY),
                            m_pnlStroke.Size, m_stylusInput.TabletDeviceKind, m_stylusInput.MinPressure, m_stylusInput.MaxPressure,
                            stylusData.GetData(), out anchorTimeRatio, out anchorPitchRatio, out pressure, out timerTick);

                        if (m_editionAnchorPoint == PointF.Empty)
                        {
                            m_editionAnchorPoint = new PointF(anchorTimeRatio, anchorPitchRatio);

                            if (m_tool == DrawingTool.ObjectMover)
                            {
                                bObjectMoving = true;
                            }
                            else if (m_tool == DrawingTool.ObjectScaler)
                            {
                                bObjectScaling = true;
                            }

                            var obj = GetUnderlyingObject(new PointF(anchorTimeRatio, anchorPitchRatio), m_pnlStroke.ClientSize);

                            if (obj != null)
                            {
                                if (ObjectSelected != null)
                                    ObjectSelected(this, obj);

                                if (m_tool == DrawingTool.ObjectScaler)
                                {
                                    m_originalSize = obj.GetSize();
                                }
                            }
                        }
                    }

                    // Runs once per gesture. An undo snapshot is pushed even for move and scale,
                    // but the strokes are cleared only when drawing.
                    if (m_bClearStrokeEachTime && !m_bClearedStrokesAtDrawingStart)
                    {
                        UpdateUndoStack();
                        if (!bObjectScaling && !bObjectMoving)
                        {
                            ClearStrokesHelper(false, false);
                            m_bClearedStrokesAtDrawingStart = true;
                        }

                        m_bDrawTransparentBigText = false;
                        m_pnlStroke.Refresh();
                    }

                    // Stop playing when redraw the freehand drawing. 
                    if (Globals.Playback.EngineMode != Playback.Mode.Idle)
                    {
                        Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
                        Globals.Patch.IsPlaying = false;
                    }

                    Globals.Patch.IsModified = true;

                    m_pnlStroke.Focus();
                }));

                // FOR PENCIL TOOL
                if (bColorPicked || bObjectCreated || bObjectMoving || bObjectScaling)
                    return;
                if (m_tool != DrawingTool.Pencil)
                    return;

                if (PatchInitialize != null)
                    PatchInitialize(this);

                // Each stroke gets a fresh buffer. The device kind and pressure range are fixed,
                // so MapTabletValues scales pressure against the current maximum.
                m_stylusInput.Packets = new ArrayList();

                m_stylusInput.TabletDeviceKind = TabletDeviceKind.Pen;
                m_stylusInput.MinPressure = 0;
                m_stylusInput.MaxPressure = MAXIMUM_PRESSURE_VALUE;

                m_bDrawRealTimeStroke = true;

                // For the fake stylus, the Sensel source already set in AddStrokeBySenselMorph is
                // kept.
                if (stylusData.Stylus.Name != STYLUS_NAME_OF_FAKE)
                    m_strokeSource = (stylusData.Stylus.Name == STYLUS_NAME_OF_MOUSE ? StrokeSources.Mouse : StrokeSources.Pen);

                m_realTimePacketCache = null;

                // Adds the source of the stroke now being drawn, so the patch's StrokeSources list
                // holds one more entry than the finished strokes.
                UpdateStrokeSources(m_strokeSource);

                PointF dummyPos;
                // The down packet itself goes into the buffer and is sent to the host as a
                // parameter update. The returned position is not needed here.
                RaiseSetParameterFromStylusEvent(stylusData, out dummyPos);
            }
            else if (data is StylusUpData)
            {

                var stylusData = (StylusUpData)data;

                UpdateTabletProperties(stylusData.Stylus.TabletContextId);

                // With Select active, an up does nothing. For a colour pick or object creation,
                // the up only clears the flag its down set.
                if (m_tool == DrawingTool.Select)
                {
                    return;
                }
                else if (bColorPicked)
                {
                    bColorPicked = false;
                    return;
                }
                else if (bObjectCreated)
                {
                    bObjectCreated = false;
                    return;
                }
                else if (m_tool == DrawingTool.ObjectScaler)
                {
                    // Goes back to Select and ends the scale. If an object was being edited,
                    // ObjectScaled is raised with a fixed scale of 1, and the anchor is cleared
                    // for the next edit.
                    Tool = DrawingTool.Select;

                    float anchorTimeRatio = 0f, anchorPitchRatio = 0f, pressure;
                    uint timerTick;
                    SketchPadUtils.MapTabletValues(new PointF(m_stylusInput.DpiX, m_stylusInput.DpiY),
                        m_pnlStroke.Size, m_stylusInput.TabletDeviceKind, m_stylusInput.MinPressure, m_stylusInput.MaxPressure,
                        stylusData.GetData(), out anchorTimeRatio, out anchorPitchRatio, out pressure, out timerTick);

                    if (m_editedObject != null)
                    {
                        float curScale = 1f;

                        bObjectScaling = false;
                        if (ObjectScaled != null)
                            ObjectScaled(this, m_editedObject, curScale);
                        m_editedObject = null;
                    }
                    m_editionAnchorPoint = PointF.Empty;
                    return;
                }
                else if (m_tool == DrawingTool.ObjectMover)
                {
                    // Goes back to Select and sends the final mapped position of the moved object
                    // through ObjectMoved before clearing the edit state.
                    Tool = DrawingTool.Select;

                    float anchorTimeRatio = 0f, anchorPitchRatio = 0f, pressure;
                    uint timerTick;
                    SketchPadUtils.MapTabletValues(new PointF(m_stylusInput.DpiX, m_stylusInput.DpiY),
                        m_pnlStroke.Size, m_stylusInput.TabletDeviceKind, m_stylusInput.MinPressure, m_stylusInput.MaxPressure,
                        stylusData.GetData(), out anchorTimeRatio, out anchorPitchRatio, out pressure, out timerTick);

                    if (m_editedObject != null)
                    {
                        bObjectMoving = false;
                        if (ObjectMoved != null)
                            ObjectMoved(this, m_editedObject, new PointF(anchorTimeRatio, anchorPitchRatio));
                        m_editedObject = null;
                    }
                    m_editionAnchorPoint = PointF.Empty;
                    return;
                }

                // Stops the synth before the stroke is committed. Clearing m_bDrawRealTimeStroke
                // stops the live drawing in paint, and RaiseCreateStrokeEvent adds the up packet
                // and builds the stroke.
                if (StopSynth != null)
                {
                    StopSynth(this);
                }

                m_bDrawRealTimeStroke = false;
                RaiseCreateStrokeEvent((StylusUpData)data);
            }
            else if (data is StylusButtonDownData)
            {
                // Only Pencil reacts to a barrel-button press. It pushes an undo snapshot and,
                // when ClearStrokeEachTime is set, clears the pad and marks it cleared for this
                // gesture.
                m_bDrawTransparentBigText = false;

                if (m_tool == DrawingTool.Select)
                {
                }
                else if (m_tool == DrawingTool.Pencil)
                {
                    var stylusData = (StylusButtonDownData)data;
                    Invoke(new MethodInvoker(() =>
                    {
                        UpdateUndoStack();
                        if (m_bClearStrokeEachTime)
                        {
                            ClearStrokesHelper(false, false);
                            m_bClearedStrokesAtDrawingStart = true;
                        }
                        m_bDrawTransparentBigText = false;
                        m_pnlStroke.Refresh();
                    }));
                }
            }
            else if (data is StylusButtonUpData)
            {
                // Releasing the button ends the gesture. The clear guard, the edit anchor and the
                // edited object are reset.
                m_bClearedStrokesAtDrawingStart = false;
                m_editionAnchorPoint = PointF.Empty;
                m_editedObject = null;
            }
            else if (data is PacketsData)
            {
                // Every packet is added to the buffer and sent to the host whatever the tool,
                // through RaiseSetParameterFromStylusEvent. The tool then decides what else to do.
                var stylusData = (PacketsData)data;

                try
                {
                    PointF pos;
                    RaiseSetParameterFromStylusEvent(stylusData, out pos);

                    if (m_tool == DrawingTool.Select)
                    {
                    }
                    else if (m_tool == DrawingTool.Pencil)
                    {
                        // In Pencil mode, LineDrawn and a repaint happen only when the host
                        // handles LineDrawn.
                        if (LineDrawn != null)
                        {
                            LineDrawn(this, pos);
                            Invoke(new MethodInvoker(() =>
                            {
                                Refresh();
                            }));
                        }
                    }
                    else if (m_tool == DrawingTool.ObjectMover)
                    {
                        // The mover places the object at the pen's normalised position directly,
                        // not at an offset from the anchor.
                        m_editedObject.Position = pos;
                        if (ObjectMoved != null)
                            ObjectMoved(this, m_editedObject, pos);
                        Invoke(new MethodInvoker(() =>
                        {
                            Refresh();
                        }));
                    }
                    else if (m_tool == DrawingTool.ObjectScaler)
                    {

                        // Scale is the ratio of the pen's distance from the object position to the
                        // anchor's distance. Example: object at (0.5, 0.5), anchor at (0.6, 0.5),
                        // pen at (0.7, 0.5) gives 0.2 / 0.1 = 2, applied to m_originalSize.
                        float initDist = GraphicUtils.Distance(m_editedObject.Position, m_editionAnchorPoint);
                        float newDist = GraphicUtils.Distance(m_editedObject.Position, pos);
                        m_editedObject.SetScale(m_originalSize, newDist / initDist);

                        if (ObjectScaled != null)
                            ObjectScaled(this, m_editedObject, newDist / initDist);

                        Invoke(new MethodInvoker(() =>
                        {
                            Refresh();
                        }));
                    }
                }
                catch (Exception)
                {
                }
            }
            else if (data is InAirPacketsData)
            {
                // Hover packets are mapped with a fresh buffer and the Mouse device kind, and the
                // buffer is cleared again afterwards. Hover positions therefore never become
                // stroke data.
                m_bClearedStrokesAtDrawingStart = false;

                try
                {
                    m_stylusInput.Packets = new ArrayList();
                    m_stylusInput.TabletDeviceKind = TabletDeviceKind.Mouse;
                    m_stylusInput.MinPressure = 0;
                    m_stylusInput.MaxPressure = MAXIMUM_PRESSURE_VALUE;

                    PointF pos;
                    RaiseSetParameterFromStylusEvent((InAirPacketsData)data, out pos);
                    m_stylusInput.Packets.Clear();

                    // While an editing tool is active, the tool follows what lies under the
                    // pointer. When nothing is hit, GetAvailableTool returns Select.
                    if (IsEditingObject())
                    {
                        DrawingTool tool;
                        SketchPadObject obj;
                        if (GetAvailableTool(pos, m_pnlStroke.ClientSize, out tool, out obj))
                        {
                            Tool = tool;

                            m_editedObject = obj;
                            m_originalSize = obj.GetSize();
                        }
                        else
                        {
                            Tool = tool;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// True for the tools that hover hit-testing may switch between. Pencil, ColorPicker and
        /// ObjectCreator keep their tool during hover.
        /// </summary>
        public bool IsEditingObject()
        {
            if (m_tool == DrawingTool.Select || m_tool == DrawingTool.ObjectMover || m_tool == DrawingTool.ObjectScaler)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Loads the controls from a patch's sketch pad data. Repaints are held back, and the ink
        /// is first rescaled to the current panel size. Numeric values are clamped into each box's
        /// Minimum and Maximum, because a NumericUpDown throws when given a value out of range; for
        /// example, with Maximum 100 a stored 120 becomes 100. One refresh runs at the end.
        /// </summary>
        public void UpdateStrokePanel(ISketchPadData sketchPadData, bool updateBackgroundSelector = true)
        {
            m_bRefreshByDataUpdate = false;
            m_pnlStroke_SizeChanged(m_pnlStroke, EventArgs.Empty);

            ActiveStrokeCount = (int)sketchPadData.SketchPadStrokeIndex;
            if (ActiveStrokeCount <= 0)
            {
                ActiveStrokeCount = 0;
            }

            m_bDrawTransparentBigText = (ActiveStrokeCount <= 0);

            m_chkEnvelope.Checked = sketchPadData.IsAmpModulatedByEnvelope;
            m_chkPressure.Checked = sketchPadData.IsAmpModulatedByPressure;
            m_chkPan.Checked = sketchPadData.IsPanModulatedByX;

            m_numHighest.Value = Math.Min(m_numHighest.Maximum, Math.Max(m_numHighest.Minimum, (decimal)sketchPadData.SketchPadMaxY));
            m_numLowest.Value = Math.Min(m_numLowest.Maximum, Math.Max(m_numLowest.Minimum, (decimal)sketchPadData.SketchPadMinY));

            m_comboBox.SelectedIndex = sketchPadData.ComboBoxIndex;

            if (updateBackgroundSelector)
            {
                m_backgroundSelector.UpdateGUIFromData(sketchPadData);
            }

            SetStrokeColor(sketchPadData.StrokeColor);

            // Update the strokes at last.
            m_strokes = sketchPadData.Strokes;

            m_bRefreshByDataUpdate = true;
            m_pnlStroke.Refresh();
        }

        /// <summary>
        /// Draws each stroke with the shared renderer attributes, setting their width and height to
        /// 35 for mouse strokes and STROKE_WIDTH for others. The width of the last stroke drawn
        /// stays in the shared attributes.
        /// </summary>
        public void DrawStrokesHelper(Graphics g, Strokes strokes)
        {
            if (strokes.Count == 0)
                return;

            foreach (Stroke stroke in strokes)
            {
                m_stylusInput.DynamicRenderer.DrawingAttributes.Width = m_stylusInput.DynamicRenderer.DrawingAttributes.Height = ((GetStrokeSource(stroke) == StrokeSources.Mouse) ? 35 : STROKE_WIDTH);

                m_stylusInput.Renderer.Draw(g, stroke, m_stylusInput.DynamicRenderer.DrawingAttributes);
            }
        }

        /// <summary>
        /// Key of the extended property that stores a stroke's StrokeSources name as a string.
        /// GetStrokeSource and UpdateStrokeSources read it.
        /// </summary>
        public static readonly Guid ID_OF_STROKE_EXTENDED_PROPERTY_STROKE_SOURCE = new Guid("3d6fecab-1a07-464a-be58-99b431642ac1");
        /// <summary>
        /// The renderer colour is copied onto every stroke created later. The colour button's
        /// faces, the dialog and the host are updated. Passing true for the skip flag leaves the
        /// patch's modified flag unchanged.
        /// </summary>
        public void SetStrokeColor(Color color, bool skipChangingPatchModifiedFlag = false)
        {
            m_stylusInput.DynamicRenderer.DrawingAttributes.Color = color;

            m_btnColor.ForeColor = color;
            m_btnColor.BackColor = color;
            m_btnColor.FlatAppearance.BorderColor = color;
            m_btnColor.FlatAppearance.MouseDownBackColor = color;
            m_btnColor.FlatAppearance.MouseOverBackColor = color;

            if (m_colorDialogue != null)
            {
                m_colorDialogue.Color = color;
            }

            if (StrokeColorChanged != null)
            {
                StrokeColorChanged(this, color);
            }

            if (!skipChangingPatchModifiedFlag)
            {
                Globals.Patch.IsModified = true;
            }
        }

        /// <summary>
        /// Passing true shows the play images and tooltip, and false shows stop. When the pointer
        /// is already over the button, the new hot image is applied at once instead of waiting for
        /// the next hover.
        /// </summary>
        public void SetPlayButtonImages(bool setPlayback)
        {
            Invoke(new MethodInvoker(() =>
            {
                if (setPlayback)
                {
                    m_btnPlay.ForeDisabledImage = Resources.GSGUP_Play_Disabled;
                    m_btnPlay.ForeHotImage = Resources.GSGUP_Play_Hot;
                    m_btnPlay.ForeNomalImage = Resources.GSGUP_Play_Normal;
                    m_btnPlay.ForePressedImage = Resources.GSGUP_Play_Pressed;
                    m_toolTip.SetToolTip(m_btnPlay, "Play");
                }
                else
                {
                    m_btnPlay.ForeDisabledImage = Resources.GSGUP_Stop_Disabled;
                    m_btnPlay.ForeHotImage = Resources.GSGUP_Stop_Hot;
                    m_btnPlay.ForeNomalImage = Resources.GSGUP_Stop_Normal;
                    m_btnPlay.ForePressedImage = Resources.GSGUP_Stop_Pressed;
                    m_toolTip.SetToolTip(m_btnPlay, "Stop");
                }

                if (m_btnPlay.ClientRectangle.Contains(m_btnPlay.PointToClient(MousePosition)))
                {
                    m_btnPlay.Image = m_btnPlay.ForeHotImage;
                }
            }));
        }

        /// <summary>
        /// Puts the control between the two numeric boxes, or from the top of the upper box when
        /// the boxes are hidden, and narrows the panel to fit. Example: control width 405, padding
        /// 3 and an extra control 40 wide give left 362, so the panel width becomes 362 - 6 - 4 =
        /// 352.
        /// </summary>
        public void AddExtraControlToRight(Control extraControl)
        {
            int top = m_numHighest.Bottom + MARGIN_BETWEEN_CONTROLS;
            int height = (m_numLowest.Top - MARGIN_BETWEEN_CONTROLS) - top;
            if (!VisibleNumericUpDowns)
            {
                top = m_numHighest.Top;
                height = (m_pnlStroke.Bottom - MARGIN_BETWEEN_CONTROLS);
            }

            int left = this.Width - PADDING_RIGHT - extraControl.Width;
            extraControl.Left = left;
            extraControl.Top = top;
            extraControl.Height = height;
            extraControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;

            Controls.Add(extraControl);

            // Fit the space in the stroke panel to consider the assigned extra control.
            int newWidth = left - MARGIN_BETWEEN_CONTROLS - m_pnlStroke.Left;
            m_pnlStroke.Width = newWidth;

            m_numHighest.Left = left;
            m_numLowest.Left = left;
            m_comboBox.Left = m_pnlStroke.Right - m_comboBox.Width;
            m_btnColor.Left = m_pnlStroke.Right - m_btnColor.Width;
            m_ctrlExtraRight = extraControl;
            UpdateTabIndex();
        }

        /// <summary>
        /// Places the control 18 pixels to the right of the rightmost listed button. The colour
        /// button is left out of that measurement but is still moved down. Example: an extra
        /// control 36 high against 26-high buttons shrinks the panel by 10 and moves the buttons
        /// below it.
        /// </summary>
        public void AddExtraControlToBottom(Control extraControl)
        {
            var buttons = new List<Control>()
            {
                m_btnRandom, m_btnClearStroke, m_btnUndoStroke, m_btnRedoStroke,
                m_chkEnvelope, m_chkPressure, m_chkPan, m_btnPlay
            };

            int indexOfLastButton = 0;
            foreach (Control button in buttons)
            {
                indexOfLastButton = Math.Max(button.Right, indexOfLastButton);
            }

            buttons.Add(m_btnColor);

            // Pad the extra control if it's taller than the other buttons.
            if (extraControl.Height > m_btnRandom.Height)
            {
                int heightDiff = extraControl.Height - m_btnRandom.Height;
                m_pnlStroke.Height -= heightDiff;
                foreach (Control button in buttons)
                {
                    button.Top = m_pnlStroke.Bottom + MARGIN_BETWEEN_CONTROLS;
                }
            }

            extraControl.Left = indexOfLastButton + MARGIN_BETWEEN_CONTROLS * 3;
            extraControl.Top = this.Height - (PADDING_RIGHT + extraControl.Height);
            extraControl.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

            Controls.Add(extraControl);
            m_ctrlExtraBottom = extraControl;
            UpdateTabIndex();
        }

        /// <summary>
        /// Each point list, in panel pixels, becomes one Mouse stroke with full pressure and timer
        /// ticks spread evenly over the duration. An undo snapshot is pushed before any optional
        /// clear. If an exception occurs, strokes added before it remain.
        /// </summary>
        public void AddStrokesByPointsList(List<List<Point>> pointsList, bool clearStrokes)
        {

            UpdateUndoStack();

            if (clearStrokes)
            {
                ClearStrokesHelper();
            }

            try
            {
                m_bDrawTransparentBigText = false;
                int tabletContextId = GetTabletContextId();
                foreach (List<Point> points in pointsList)
                {
                    AddStrokeHelper(tabletContextId, GetPacketData(points, tabletContextId), StrokeSources.Mouse, true);
                }

                Globals.Patch.IsModified = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The host removes the ink in its ClearStroke handler. The count is then reset, and the
        /// panel size becomes the new reference that later resizes scale from.
        /// </summary>
        public void ClearStrokesHelper(bool drawTransparentBigText = true, bool refreshToStrokePanel = true)
        {
            if (ClearStroke != null)
            {
                ClearStroke(this);
            }

            ActiveStrokeCount = 0;
            m_bDrawTransparentBigText = drawTransparentBigText;

            if (refreshToStrokePanel)
                m_pnlStroke.Refresh();

            InitialSketchPadSize = m_pnlStroke.Size;
            ISketchPadData curData = Globals.Patch as ISketchPadData;
            if (curData != null)
                curData.SketchPadSize = m_pnlStroke.Size;

            Globals.Patch.IsModified = true;
        }

        /// <summary>
        /// Returns a new bitmap at the panel size, not kept by this control, or null when no
        /// background is set.
        /// </summary>
        public Image GetStrechedBackgroundImage()
        {
            if (m_imgBackgroundSource != null)
            {
                Bitmap stretchedImage = new Bitmap(m_pnlStroke.Width, m_pnlStroke.Height);
                using (Graphics g = Graphics.FromImage(stretchedImage))
                {
                    g.Clear(Color.Transparent);
                    g.DrawImage(m_imgBackgroundSource, 0, 0, stretchedImage.Width, stretchedImage.Height);
                }
                return stretchedImage;
            }
            return null;
        }

        /// <summary>
        /// Runs the panel size handler, which rescales the ink from the stored reference size to
        /// the current size.
        /// </summary>
        public void RescalingStrokes()
        {
            m_pnlStroke_SizeChanged(m_pnlStroke, EventArgs.Empty);
        }

        public void StretchStrokeDuration()
        {
            if (m_strokes == null)
                return;

            StretchStrokeDuration(m_strokes.ToArray());
        }

        /// <summary>
        /// Applies the patch's Y range to both numeric boxes, only when the editor accepts the
        /// current patch type.
        /// </summary>
        public void SetSketchPadYRanges(EditorBase editor)
        {
            if (editor.CheckPatchType(Globals.Patch))
            {
                ISketchPadData patchData = Globals.Patch as ISketchPadData;
                if (patchData != null)
                {
                    m_numHighest.Maximum = (decimal)patchData.SketchPadYRangeMax;
                    m_numHighest.Minimum = (decimal)patchData.SketchPadYRangeMin;
                    m_numLowest.Maximum = (decimal)patchData.SketchPadYRangeMax;
                    m_numLowest.Minimum = (decimal)patchData.SketchPadYRangeMin;
                }
            }
        }

        /// <summary>
        /// Hides a button and moves every button to its right left by its width plus the margin.
        /// For a 26-pixel checkbox that is 32 pixels.
        /// </summary>
        public void OnlyRemoveEnvelopeCheckBox()
        {
            VisibleEnvelopeCheckBox = false;
            int widthOfSeveralPitchingElementButtons = m_chkEnvelope.Width + MARGIN_BETWEEN_CONTROLS;
            m_chkPressure.Left -= widthOfSeveralPitchingElementButtons;
            m_chkPan.Left -= widthOfSeveralPitchingElementButtons;
            m_btnPlay.Left -= widthOfSeveralPitchingElementButtons;
        }

        public void OnlyRemovePressureCheckBox()
        {
            VisiblePressureCheckBox = false;
            int widthOfSeveralPitchingElementButtons = m_chkPressure.Width + MARGIN_BETWEEN_CONTROLS;
            m_chkPan.Left -= widthOfSeveralPitchingElementButtons;
            m_btnPlay.Left -= widthOfSeveralPitchingElementButtons;
        }

        /// <summary>
        /// Instead of shifting, places the play button at the pan box's old left edge plus one
        /// margin.
        /// </summary>
        public void OnlyRemovePanCheckBox()
        {
            VisiblePanCheckBox = false;
            m_btnPlay.Left = m_chkPan.Left + MARGIN_BETWEEN_CONTROLS;
        }

        /// <summary>
        /// Builds TabletProperties in the fixed order X, Y, NormalPressure, TimerTick from the
        /// given tablet's metrics. The fake stylus is mapped to the default tablet. Pressure is
        /// always included with a range from 0 to the shared maximum, even for a tablet without
        /// pressure. The dictionary lookups throw KeyNotFoundException if the tablet reports no X,
        /// Y or TimerTick.
        /// </summary>
        public void UpdateTabletProperties(int tabletContextId)
        {
            if (tabletContextId == m_fakeStylus.TabletContextId)
            {
                tabletContextId = m_stylusInput.RealTimeStylus.GetTabletContextIdFromTablet(new Tablets().DefaultTablet);
            }

            TabletPropertyDescriptionCollection tabletPropertiesOrigin = m_stylusInput.RealTimeStylus.GetTabletPropertyDescriptionCollection(tabletContextId);
            Dictionary<Guid, TabletPropertyMetrics> nessesaryTabletPacketProerties = new Dictionary<Guid, TabletPropertyMetrics>();
            foreach (TabletPropertyDescription tabletProperty in m_stylusInput.RealTimeStylus.GetTabletPropertyDescriptionCollection(tabletContextId))
            {
                if (tabletProperty.PacketPropertyId == PacketProperty.X ||
                    tabletProperty.PacketPropertyId == PacketProperty.Y ||
                    tabletProperty.PacketPropertyId == PacketProperty.TimerTick)
                {
                    nessesaryTabletPacketProerties.Add(tabletProperty.PacketPropertyId, tabletProperty.TabletPropertyMetrics);
                }

                if (tabletProperty.PacketPropertyId == PacketProperty.NormalPressure)
                {
                    // Updates the shared pressure maximum for every instance whenever a tablet
                    // with pressure is queried.
                    MAXIMUM_PRESSURE_VALUE = tabletProperty.TabletPropertyMetrics.Maximum;
                }
            }

            TabletPropertyDescriptionCollection tabletProperties = new TabletPropertyDescriptionCollection(tabletPropertiesOrigin.InkToDeviceScaleX, tabletPropertiesOrigin.InkToDeviceScaleY);
            tabletProperties.Add(new TabletPropertyDescription(PacketProperty.X, nessesaryTabletPacketProerties[PacketProperty.X]));
            tabletProperties.Add(new TabletPropertyDescription(PacketProperty.Y, nessesaryTabletPacketProerties[PacketProperty.Y]));
            tabletProperties.Add(new TabletPropertyDescription(PacketProperty.NormalPressure, new TabletPropertyMetrics()
            {
                Maximum = MAXIMUM_PRESSURE_VALUE,
                Minimum = 0,
                Resolution = 1.0f,
                Units = TabletPropertyMetricUnit.Degrees
            }));
            tabletProperties.Add(new TabletPropertyDescription(PacketProperty.TimerTick, nessesaryTabletPacketProerties[PacketProperty.TimerTick]));

            m_stylusInput.TabletProperties = tabletProperties;
        }

        /// <summary>
        /// Turns one stylus data item into the four values X, Y, pressure and tick, appends them to
        /// the buffer and returns them. When the tablet reports pressure, values are placed by the
        /// tablet's property order. Example: order X, Y, TimerTick, NormalPressure with data [100,
        /// 200, 5000, 512] gives [100, 200, 512, 5000].
        /// </summary>
        public int[] SavePacketData(StylusDataBase stylusData, ref ArrayList packetsArray)
        {
            int tabletContextId = stylusData.Stylus.TabletContextId;
            if (stylusData.Stylus.TabletContextId == m_fakeStylus.TabletContextId)
            {
                tabletContextId = m_stylusInput.RealTimeStylus.GetTabletContextIdFromTablet(new Tablets().DefaultTablet);
            }

            List<TabletPropertyDescription> tabletPropertyDescriptions = new List<TabletPropertyDescription>();
            foreach (TabletPropertyDescription tpd in m_stylusInput.RealTimeStylus.GetTabletPropertyDescriptionCollection(tabletContextId))
            {
                tabletPropertyDescriptions.Add(tpd);
            }

            int[] packetData, stylusDataArray = new int[4];

            int[] stylusDataFromSensel = stylusData.GetData();

            if (tabletPropertyDescriptions.Exists(tpd => tpd.PacketPropertyId == PacketProperty.NormalPressure))
            {
                for (int i = 0; i < tabletPropertyDescriptions.Count; i++)
                {
                    Guid propertyId = tabletPropertyDescriptions[i].PacketPropertyId;
                    if (propertyId == PacketProperty.X)
                        stylusDataArray[0] = stylusDataFromSensel[i];
                    else if (propertyId == PacketProperty.Y)
                        stylusDataArray[1] = stylusDataFromSensel[i];
                    else if (propertyId == PacketProperty.NormalPressure)
                        stylusDataArray[2] = stylusDataFromSensel[i];
                    else if (propertyId == PacketProperty.TimerTick)
                        stylusDataArray[3] = stylusDataFromSensel[i];
                }
            }
            else if (stylusData.PacketPropertyCount == 3)
            {
                // This is the case when button down data.
                stylusDataArray[0] = stylusDataFromSensel[0];
                // With no pressure in a three-value packet, the full shared maximum is used as
                // pressure.
                stylusDataArray[1] = stylusDataFromSensel[1];
                stylusDataArray[2] = MAXIMUM_PRESSURE_VALUE;
                stylusDataArray[3] = stylusDataFromSensel[2];
            }
            else if (stylusData.PacketPropertyCount == 4)
            {
                // A four-value item without tablet pressure is stored exactly as it arrived. Any
                // other count leaves the array at four zeros.
                stylusDataArray = stylusDataFromSensel;
            }
            packetsArray.AddRange(packetData = stylusDataArray);
            return packetData;
        }

        /// <summary>
        /// A stroke counts as Pen when its description includes NormalPressure, and as Mouse
        /// otherwise. Its data is reshaped to the current four-property layout before it is added.
        /// </summary>
        public void RaiseCreateStrokeEvent(int[] packetData, Guid[] packetDescriptions)
        {
            StrokeSources strokeSource = (packetDescriptions.Contains(PacketProperty.NormalPressure) ? StrokeSources.Pen : StrokeSources.Mouse);
            RaiseAddStrokeEvent(MakeCorrectPacketData(packetData, packetDescriptions.ToList()), m_stylusInput.TabletProperties, strokeSource);
        }

        public void UpdateStrokeSources()
        {
            UpdateStrokeSources(null);
        }

        /// <summary>
        /// Rebuilds the patch's StrokeSources list from each ink stroke's stored source property.
        /// An optional extra entry is appended for the stroke now being drawn.
        /// </summary>
        private void UpdateStrokeSources(StrokeSources? realTimeStrokeSource)
        {
            ISketchPadData curData = Globals.Patch as ISketchPadData;
            if (curData != null)
            {
                List<StrokeSources> list = new List<StrokeSources>();

                for (int i = 0; i < curData.Ink.Strokes.Count; i++)
                {
                    StrokeSources temp = (StrokeSources)Enum.Parse(typeof(StrokeSources), curData.Ink.Strokes[i].ExtendedProperties[ID_OF_STROKE_EXTENDED_PROPERTY_STROKE_SOURCE].Data.ToString());
                    list.Add(temp);
                }

                if (realTimeStrokeSource.HasValue)
                {
                    list.Add(realTimeStrokeSource.Value);
                }

                curData.StrokeSources = list.ToArray();
            }
        }
        #endregion

        /// <summary>
        /// Does the same as clicking Clear: pushes an undo snapshot, clears the pad, and raises
        /// PlayButtonClicked while the patch is playing.
        /// </summary>
        public void ClearStrokes()
        {
            m_btnClearStroke_Click(m_btnClearStroke, null);
        }

        #region Event handlers
        public void EnableKeyDownDuringStrokeDraw(Action<Keys> actKeyDown, params Keys[] needKeyDown)
        {
            // Forwards the request to the upper numeric box.
            m_numHighest.EnableKeyDown(actKeyDown, needKeyDown);
        }

        void SetupNumericUpDowns()
        {
            m_numHighest.ValueChanged += m_numHighest_ValueChanged;
            m_numLowest.ValueChanged += m_numLowest_ValueChanged;
        }

        void InitializeUndoRedoStacks()
        {
            m_stackRedoStrokes = new Stack<List<Tuple<int[], Guid[], StrokeSources>>>();
            m_stackUndoStrokes = new Stack<List<Tuple<int[], Guid[], StrokeSources>>>();
        }
        /// <summary>
        /// Captures every current ink stroke. Packet data is reshaped to the current layout, while
        /// the stroke's own packet description is stored next to it. SendStrokes later uses only
        /// the data and the source.
        /// </summary>
        private List<Tuple<int[], Guid[], StrokeSources>> GetStrokePacketArrayList()
        {
            Strokes strokes = GetStrokesFromInk(this);
            List<Tuple<int[], Guid[], StrokeSources>> strokePacketArrayList = new List<Tuple<int[], Guid[], StrokeSources>>();
            for (int i = 0; i < strokes.Count; i++)
            {

                int[] packetData = MakeCorrectPacketData(strokes[i].GetPacketData(), strokes[i].PacketDescription.ToList());
                StrokeSources strokeSource = GetStrokeSource(strokes[i]);
                strokePacketArrayList.Add(new Tuple<int[], Guid[], StrokeSources>(packetData, strokes[i].PacketDescription, strokeSource));

            }
            return strokePacketArrayList;
        }
        /// <summary>
        /// Restores a snapshot. The pad is cleared, each stroke is added again through
        /// AddStrokeHelper, which raises the count by one each time, and then the count is re-read
        /// from the patch and clamped at 0.
        /// </summary>
        private void SendStrokes(List<Tuple<int[], Guid[], StrokeSources>> strokePacketArrayList)
        {
            ClearStroke(this);
            ActiveStrokeCount = 0;

            int tabletContextId = GetTabletContextId();
            foreach (Tuple<int[], Guid[], StrokeSources> strokePacketData in strokePacketArrayList)
            {
                AddStrokeHelper(tabletContextId, strokePacketData.Item1, strokePacketData.Item3, true);
            }
            m_bDrawTransparentBigText = false;

            ISketchPadData curData = Globals.Patch as ISketchPadData;
            if (curData != null)
            {
                ActiveStrokeCount = (int)curData.SketchPadStrokeIndex;
                if (ActiveStrokeCount <= 0)
                {
                    ActiveStrokeCount = 0;
                }
                m_bDrawTransparentBigText = (ActiveStrokeCount <= 0);
            }
            m_pnlStroke.Refresh();

            Globals.Patch.IsModified = true;
        }

        /// <summary>
        /// Push through a stack but remove the only bottom element when it's overflow.
        /// </summary>
        /// <param name="stack"></param>
        private void PushStrokePacketArray(Stack<List<Tuple<int[], Guid[], StrokeSources>>> stack)
        {
            // Example: with 10 entries, the 9 newest are popped into tempStack in reverse order
            // and the stack is cleared, which drops the oldest. Pushing the 9 back restores their
            // order, and the new snapshot brings the count back to 10.
            if (stack.Count == NUMBER_OF_UNDO_REDO_LENGTH)
            {
                var tempStack = new Stack<List<Tuple<int[], Guid[], StrokeSources>>>();
                for (int i = 0; i < NUMBER_OF_UNDO_REDO_LENGTH - 1; i++)
                {
                    tempStack.Push(stack.Pop());
                }
                stack.Clear();

                int loopCount = tempStack.Count;
                for (int i = 0; i < loopCount; i++)
                {
                    stack.Push(tempStack.Pop());
                }
            }
            stack.Push(GetStrokePacketArrayList());
        }

        /// <summary>
        /// Called before each edit. Any new edit empties the redo stack, so redo only replays
        /// states left by undo.
        /// </summary>
        private void UpdateUndoStack()
        {
            PushStrokePacketArray(m_stackUndoStrokes);
            m_stackRedoStrokes.Clear();
        }

        /// <summary>
        /// Saves the current strokes on the redo stack, then restores the newest undo snapshot.
        /// With an empty undo stack nothing happens.
        /// </summary>
        private void DoUndoStroke()
        {
            if (m_stackUndoStrokes.Count == 0)
                return;

            PushStrokePacketArray(m_stackRedoStrokes);
            SendStrokes(m_stackUndoStrokes.Pop());
        }

        /// <summary>
        /// The mirror of DoUndoStroke. It saves the current strokes for undo and restores the
        /// newest redo snapshot.
        /// </summary>
        private void DoRedoStroke()
        {
            if (m_stackRedoStrokes.Count == 0)
                return;

            PushStrokePacketArray(m_stackUndoStrokes);
            SendStrokes(m_stackRedoStrokes.Pop());
        }

        /// <summary>
        /// Get available tool and object according to the point and size
        /// It gives more high priorities to object which has been already selected
        /// </summary>
        /// <param name="pos">a position of X, Y value, from 0 to 1</param>
        /// <param name="size">a size of the sketchpad</param>
        /// <param name="tool">DrawingTool</param>
        /// <param name="obj">SketchPadObject</param>
        /// <returns></returns>
        private bool GetAvailableTool(PointF pos, SizeF size, out DrawingTool tool, out SketchPadObject obj)
        {
            // Search order: the first object whose hit test gives ObjectMover wins at once. Next
            // comes the selected object, with any tool. Last comes any other object. If several
            // objects are selected, the last selected one seen before the search stops is used.
            SketchPadObject selectedObj = null;
            foreach (var curObj in m_objects)
            {
                if (curObj.State == SketchPadObject.ObjectState.Selected)
                {
                    selectedObj = curObj;
                }
                if (curObj.GetAvailableTool(pos, size, out tool))
                {
                    if (tool == DrawingTool.ObjectMover)
                    {
                        obj = curObj;
                        return true;
                    }
                }
            }

            if (selectedObj != null)
            {
                if (selectedObj.GetAvailableTool(pos, size, out tool))
                {
                    obj = selectedObj;
                    return true;
                }
            }

            foreach (var curObj in m_objects)
            {
                if (curObj != selectedObj)
                {
                    if (curObj.GetAvailableTool(pos, size, out tool))
                    {
                        obj = curObj;
                        return true;
                    }
                }
            }

            tool = DrawingTool.Select;
            obj = null;
            return false;
        }

        /// <summary>
        /// Uses the same priority as GetAvailableTool but returns only the object, or null when
        /// nothing is hit.
        /// </summary>
        private SketchPadObject GetUnderlyingObject(PointF pos, SizeF size)
        {
            SketchPadObject selectedObj = null;

            foreach (var curObj in m_objects)
            {
                if (curObj.State == SketchPadObject.ObjectState.Selected)
                {
                    selectedObj = curObj;
                }
                DrawingTool tool;
                if (curObj.GetAvailableTool(pos, size, out tool))
                {
                    if (tool == DrawingTool.ObjectMover)
                        return curObj;
                }
            }

            if (selectedObj != null)
            {
                DrawingTool tool;
                if (selectedObj.GetAvailableTool(pos, size, out tool))
                    return selectedObj;
            }

            foreach (var curObj in m_objects)
            {
                if (curObj != selectedObj)
                {
                    DrawingTool tool;
                    if (curObj.GetAvailableTool(pos, size, out tool))
                        return curObj;
                }
            }
            return null;
        }

        private void InitializeStylus()
        {
            // If it is design mode, stop initialization
            if (DesignMode) return;

            // Prepare the stylus input
            m_stylusInput.Renderer = new Renderer();
            // The DynamicRenderer is created disabled, so it draws no live ink itself. Its
            // DrawingAttributes serve as the shared stroke style, and DrawRealTimeStroke paints
            // the stroke in progress.
            m_stylusInput.DynamicRenderer = new DynamicRenderer(m_pnlStroke);
            m_stylusInput.DynamicRenderer.DrawingAttributes.Color = m_colorDialogue.Color;

            m_stylusInput.DynamicRenderer.DrawingAttributes.Width = STROKE_WIDTH;
            m_stylusInput.DynamicRenderer.DrawingAttributes.Height = STROKE_WIDTH;

            m_stylusInput.DynamicRenderer.DrawingAttributes.PenTip = PenTip.Ball;

            m_stylusInput.DynamicRenderer.Enabled = false;

            m_stylusInput.RealTimeStylus = new RealTimeStylus(m_pnlStroke);

            // Asks for the four properties in the same order that UpdateTabletProperties uses for
            // its layout.
            m_stylusInput.RealTimeStylus.SetDesiredPacketDescription(new Guid[]{
                PacketProperty.X,
                PacketProperty.Y,
                PacketProperty.NormalPressure,
                PacketProperty.TimerTick
            });

            // The synchronous plugins run in the order they are added, SimpleStylus first. The
            // async plugin only starts the throttled redraw.
            SimpleStylus simpleStylus = new SimpleStylus();
            m_stylusInput.RealTimeStylus.SyncPluginCollection.Add(simpleStylus);
            m_stylusInput.RealTimeStylus.SyncPluginCollection.Add(m_stylusInput.DynamicRenderer);

            var asyncPlugIn = new AsyncStylusPlugin();
            asyncPlugIn.StylusEvent += asyncPlugIn_StylusEvent;
            m_stylusInput.RealTimeStylus.AsyncPluginCollection.Add(asyncPlugIn);

            m_stylusInput.RealTimeStylus.Enabled = true;
            m_stylusInput.Packets = new ArrayList();

            // A host that does not handle CreateInk stops initialisation here with
            // NotImplementedException.
            if (CreateInk == null)
                throw new NotImplementedException();
            CreateInk(this);

            using (Graphics g = m_pnlStroke.CreateGraphics())
            {
                m_stylusInput.DpiX = g.DpiX;
                m_stylusInput.DpiY = g.DpiY;
            }

            // Created last, because it needs the RealTimeStylus to look up the default tablet's
            // context id.
            CreateFakeStylus();
        }

        private void asyncPlugIn_StylusEvent(object sender, AsyncStylusPlugin.AsyncStylusPluginEventArgs e)
        {
            // Redraws at most once every 33 ms while a pencil stroke is live. Example: events at
            // 1000 and 1020 ms give one redraw, and the next one comes at 1033 ms or later. The
            // panel is hidden around the Refresh call.
            if (m_bDrawRealTimeStroke && Environment.TickCount - m_lastRealTimeStrokeTick >= RATE_OF_REAL_TIME_STROKE)
            {
                m_lastRealTimeStrokeTick = Environment.TickCount;
                Invoke(new MethodInvoker(() =>
                    {
                        m_pnlStroke.Visible = false;
                        m_pnlStroke.Refresh();
                        m_pnlStroke.Visible = true;
                    }));
            }
        }

        private void UpdateStrokePanel()
        {
            if (UpdateSketchPad != null)
                UpdateSketchPad(this);
        }

        void InitializeBackgroundSelector()
        {
            // Connects the selector's hover, selection, clear and data-update events to the
            // handlers further down.
            m_backgroundSelector.MouseEnterToRadioButton += m_backgroundSelector_MouseEnterToRadioButton;
            m_backgroundSelector.MouseLeaveFromRadioButton += m_backgroundSelector_MouseLeaveFromRadioButton;
            m_backgroundSelector.RadioButtonCheckedChanged += m_backgroundSelector_RadioButtonCheckedChanged;

            m_backgroundSelector.ClearPicture += m_backgroundSelector_ClearPicture;
            m_backgroundSelector.UpdateSketchPadData += m_backgroundSelector_UpdateSketchPadData;
        }

        /// <summary>
        /// Appends the stylus-up packet, copies the whole buffer to an int array, and adds the
        /// stroke for the tablet that sent the up.
        /// </summary>
        private void RaiseCreateStrokeEvent(StylusUpData stylusUpData)
        {
            if (this.DesignMode == true)
                return;

            SavePacketData(stylusUpData, ref m_stylusInput.Packets);
            int[] packetData = (int[])m_stylusInput.Packets.ToArray(typeof(int));
            AddStrokeHelper(stylusUpData.Stylus.TabletContextId, packetData, m_strokeSource);
        }

        void ResetStrokePanelPositionAndSize()
        {
            // The panel starts at y 1 when neither the selector nor the combo box is shown, and at
            // 41 otherwise. Its height makes its bottom line up with the lower numeric box; with
            // the designer's layout, 290 - 41 = 249.
            if (!VisibleBackgroundSelector && !VisibleComboBox)
                m_pnlStroke.Top = 1;
            else
                m_pnlStroke.Top = 41;
            m_numHighest.Top = m_pnlStroke.Top;
            m_pnlStroke.Height = (m_numLowest.Bottom - m_numHighest.Top);
        }

        /// <summary>
        /// Fills TabletProperties from the first reported stylus, and only when no layout exists
        /// yet.
        /// </summary>
        void SetTabletProperties()
        {
            if (m_stylusInput.TabletProperties == null)
            {
                Stylus[] styluses = m_stylusInput.RealTimeStylus.GetStyluses();
                if (styluses.Length > 0)
                    UpdateTabletProperties(styluses[0].TabletContextId);
            }
        }

        /// <summary>
        /// Raises GetStrokes so m_strokes is current, then removes strokes past ActiveStrokeCount
        /// newest first. Example: 5 strokes with count 3 raise RemoveStroke for index 4, then for
        /// whatever is last afterwards, so the handler must actually remove from m_strokes. The
        /// count is then raised by one and the new stroke is created.
        /// </summary>
        void AddStrokeHelper(int tabletContextId, int[] packetData, StrokeSources strokeSource, bool refreshStrokePanel = true)
        {
            UpdateTabletProperties(tabletContextId);

            if (GetStrokes == null)
                throw new NotImplementedException();
            GetStrokes(this);

            if (m_strokes == null)
                return;

            if (ActiveStrokeCount == -1)
                ActiveStrokeCount = 0;

            if (ActiveStrokeCount != m_strokes.Count)
            {
                int removeCount = m_strokes.Count - ActiveStrokeCount;
                for (int i = 0; i < removeCount; i++)
                {
                    int indexForRemove = m_strokes.Count - 1;
                    Stroke strokeToRemove = m_strokes[indexForRemove];
                    if (RemoveStroke != null)
                        RemoveStroke(this, strokeToRemove, indexForRemove);
                }
            }

            ActiveStrokeCount++;
            if (CreateStroke == null)
                throw new NotImplementedException();
            RaiseAddStrokeEvent(packetData, m_stylusInput.TabletProperties, strokeSource);

            // Runs synchronously on the UI thread. It repaints when asked and gives the panel
            // focus.
            Invoke(new MethodInvoker(() =>
            {
                if (refreshStrokePanel)
                    m_pnlStroke.Refresh();
                m_pnlStroke.Focus();
            }));
        }

        /// <summary>
        /// CreateStroke builds the stroke from packets in the given layout. The stroke is tagged
        /// with its source and given a copy of the shared renderer style: colour, width, height,
        /// pen tip and anti-aliasing.
        /// </summary>
        private void RaiseAddStrokeEvent(int[] packetData, TabletPropertyDescriptionCollection tabletProperties, StrokeSources strokeSource)
        {
            if (CreateStroke == null)
                throw new NotImplementedException();
            var realTimeStroke = CreateStroke(this, packetData, tabletProperties);

            realTimeStroke.ExtendedProperties.Add(ID_OF_STROKE_EXTENDED_PROPERTY_STROKE_SOURCE, strokeSource.ToString());
            realTimeStroke.DrawingAttributes.AntiAliased = m_stylusInput.DynamicRenderer.DrawingAttributes.AntiAliased;
            realTimeStroke.DrawingAttributes.Color = m_stylusInput.DynamicRenderer.DrawingAttributes.Color;
            realTimeStroke.DrawingAttributes.Width = m_stylusInput.DynamicRenderer.DrawingAttributes.Width;
            realTimeStroke.DrawingAttributes.Height = m_stylusInput.DynamicRenderer.DrawingAttributes.Height;
            realTimeStroke.DrawingAttributes.PenTip = m_stylusInput.DynamicRenderer.DrawingAttributes.PenTip;

            if (AddStroke != null)
                AddStroke(this, realTimeStroke);
        }

        private float GetDuration()
        {
            // Timer-tick span used for synthetic strokes. It defaults to 1000 when the host does
            // not handle GetDurationFromEditor.
            float duration = 1000f;
            if (GetDurationFromEditor != null)
            {
                duration = GetDurationFromEditor(this);
            }
            return duration;
        }

        /// <summary>
        /// x smoothly goes from 0 to 1.
        /// </summary>
        /// <param name="points"></param>
        /// <param name="tabletContextId"></param>
        /// <returns></returns>
        private int[] GetPacketData(List<Point> points, int tabletContextId)
        {
            UpdateTabletProperties(tabletContextId);
            TabletPropertyInfomation tabletPropInfo = GetTabletPropertyInfomation(tabletContextId);

            List<int> packetDataList = new List<int>();
            for (int i = 0; i < points.Count; i++)
            {
                Point point = points[i];
                // Pixels are divided by DPI to give inches, then multiplied by 2540 to give
                // ink-space units. At 96 DPI, x = 96 becomes 2540.
                point.X = (int)((float)point.X / m_stylusInput.DpiX * 2540f);
                point.Y = (int)((float)point.Y / m_stylusInput.DpiY * 2540f);

                // The scale runs from 0 to 1 across the points. With 5 points and a duration of
                // 1000, the ticks are 0, 250, 500, 750 and 1000.
                AddPacketDataToList(packetDataList, tabletPropInfo, point, (float)i / ((float)points.Count - 1));
            }

            return packetDataList.ToArray();
        }

        /// <summary>
        /// Writes one packet in the layout's slot order. Pressure is the shared maximum, ticks are
        /// the duration times the scale, and any other slot is 0. GetDuration asks the host again
        /// for each packet.
        /// </summary>
        private void AddPacketDataToList(List<int> destPacketDataList, TabletPropertyInfomation tabletPropInfo, Point point, float scale)
        {
            for (int i = 0; i < tabletPropInfo.NumberOfProperties; i++)
            {
                if (i == tabletPropInfo.IndexOfX)
                    destPacketDataList.Add(point.X);
                else if (i == tabletPropInfo.IndexOfY)
                    destPacketDataList.Add(point.Y);
                else if (i == tabletPropInfo.IndexOfTimerTick)
                    destPacketDataList.Add((int)(GetDuration() * scale));
                else if (i == tabletPropInfo.IndexOfNormalPressure)
                    destPacketDataList.Add(MAXIMUM_PRESSURE_VALUE);
                else
                    destPacketDataList.Add(0);
            }
        }

        /// <summary>
        /// Reads the slot positions from the current TabletProperties. With the layout built by
        /// UpdateTabletProperties that gives X 0, Y 1, pressure 2 and tick 3, with a width of 4.
        /// </summary>
        private TabletPropertyInfomation GetTabletPropertyInfomation(int tabletContextId)
        {
            TabletPropertyDescriptionCollection properties = m_stylusInput.TabletProperties;

            TabletPropertyInfomation targetInfo = new TabletPropertyInfomation();
            targetInfo.NumberOfProperties = properties.Count;
            for (int i = 0; i < targetInfo.NumberOfProperties; i++)
            {
                Guid tag = properties[i].PacketPropertyId;
                if (tag == PacketProperty.X)
                    targetInfo.IndexOfX = i;
                else if (tag == PacketProperty.Y)
                    targetInfo.IndexOfY = i;
                else if (tag == PacketProperty.TimerTick)
                    targetInfo.IndexOfTimerTick = i;
                else if (tag == PacketProperty.NormalPressure)
                    targetInfo.IndexOfNormalPressure = i;

                if (tag == PacketProperty.NormalPressure)
                    targetInfo.MaximumPenPressure = properties[i].TabletPropertyMetrics.Maximum;
            }
            return targetInfo;
        }

        /// <summary>
        /// Gives the same slot information, taken from a stroke's own packet description and
        /// metrics.
        /// </summary>
        [Obsolete]
        private TabletPropertyInfomation GetTabletPropertyInfomation(Stroke stroke)
        {
            TabletPropertyInfomation targetInfo = new TabletPropertyInfomation();
            targetInfo.NumberOfProperties = stroke.PacketDescription.Length;
            for (int i = 0; i < targetInfo.NumberOfProperties; i++)
            {
                Guid tag = stroke.PacketDescription[i];
                if (tag == PacketProperty.X)
                    targetInfo.IndexOfX = i;
                else if (tag == PacketProperty.Y)
                    targetInfo.IndexOfY = i;
                else if (tag == PacketProperty.TimerTick)
                    targetInfo.IndexOfTimerTick = i;
                else if (tag == PacketProperty.NormalPressure)
                    targetInfo.IndexOfNormalPressure = i;

                if (tag == PacketProperty.NormalPressure)
                    targetInfo.MaximumPenPressure = stroke.GetPacketDescriptionPropertyMetrics(tag).Maximum;
            }
            return targetInfo;
        }

        /// <summary>
        /// Respaces each stroke's ticks evenly over the duration. Example: 5 packets with a
        /// duration of 1000 become 0, 250, 500, 750 and 1000. Strokes without TimerTick are left as
        /// they are.
        /// </summary>
        private void StretchStrokeDuration(params Stroke[] strokes)
        {
            float duration = GetDuration();
            foreach (Stroke stroke in strokes)
            {
                if (stroke.PacketDescription.Contains(PacketProperty.TimerTick))
                {
                    int[] timestamp = stroke.GetPacketValuesByProperty(PacketProperty.TimerTick);
                    for (int i = 0; i < timestamp.Length; i++)
                    {
                        timestamp[i] = (int)(duration * (i / ((float)timestamp.Length - 1)));
                    }
                    stroke.SetPacketValuesByProperty(PacketProperty.TimerTick, timestamp);
                }
            }
        }

        private void UpdateTabIndex()
        {
            // Gives tab indexes in layout order, inserting the extra right and bottom controls
            // where they sit when they exist.
            int tabIndex = 0;
            m_backgroundSelector.TabIndex = tabIndex++;
            m_comboBox.TabIndex = tabIndex++;
            m_pnlStroke.TabIndex = tabIndex++;
            m_numHighest.TabIndex = tabIndex++;
            if (m_ctrlExtraRight != null)
                m_ctrlExtraRight.TabIndex = tabIndex++;
            m_numLowest.TabIndex = tabIndex++;
            m_btnRandom.TabIndex = tabIndex++;
            m_btnColor.TabIndex = tabIndex++;
            m_btnUndoStroke.TabIndex = tabIndex++;
            m_btnRedoStroke.TabIndex = tabIndex++;
            m_chkEnvelope.TabIndex = tabIndex++;
            m_chkPressure.TabIndex = tabIndex++;
            m_chkPan.TabIndex = tabIndex++;
            m_btnPlay.TabIndex = tabIndex++;
            m_btnLoad.TabIndex = tabIndex++;
            m_btnSave.TabIndex = tabIndex++;
            if (m_ctrlExtraBottom != null)
                m_ctrlExtraBottom.TabIndex = tabIndex++;
            m_btnColor.TabIndex = tabIndex++;
        }

        /// <summary>
        /// Expands packets whose description has fewer properties than the current layout. Example:
        /// [X, Y, T] data [10, 20, 0, 15, 25, 16] with layout X, Y, P, T and maximum 2047 becomes
        /// [10, 20, 2047, 0, 15, 25, 2047, 16]. Data with as many properties as the layout, or
        /// more, is returned unchanged.
        /// </summary>
        private int[] MakeCorrectPacketData(int[] sourcePacketData, List<Guid> sourcePacketDataDescription)
        {
            if (m_stylusInput.TabletProperties == null)
                UpdateTabletProperties(m_fakeStylus.TabletContextId);

            TabletPropertyInfomation info = GetTabletPropertyInfomation(m_fakeStylus.TabletContextId);
            if (sourcePacketDataDescription.Count < m_stylusInput.TabletProperties.Count)
            {
                List<int> targetPacketData = new List<int>();
                for (int i = 0; i < sourcePacketData.Length; i += sourcePacketDataDescription.Count)
                {
                    for (int j = 0; j < info.NumberOfProperties; j++)
                    {
                        if (j == info.IndexOfX)
                            targetPacketData.Add(sourcePacketData[i + sourcePacketDataDescription.IndexOf(PacketProperty.X)]);
                        else if (j == info.IndexOfY)
                            targetPacketData.Add(sourcePacketData[i + sourcePacketDataDescription.IndexOf(PacketProperty.Y)]);
                        else if (j == info.IndexOfTimerTick)
                            targetPacketData.Add(sourcePacketData[i + sourcePacketDataDescription.IndexOf(PacketProperty.TimerTick)]);
                        else if (j == info.IndexOfNormalPressure)
                            targetPacketData.Add((
                                sourcePacketDataDescription.Contains(PacketProperty.NormalPressure)
                                ? sourcePacketData[i + sourcePacketDataDescription.IndexOf(PacketProperty.NormalPressure)] : MAXIMUM_PRESSURE_VALUE
                            ));
                        else
                            targetPacketData.Add(0);
                    }
                }
                return targetPacketData.ToArray();
            }
            else
            {
                return sourcePacketData;
            }
        }

        /// <summary>
        /// Prefers the first stylus on a pen tablet, and marks the device kind as Pen when it finds
        /// one. Otherwise it uses the first stylus, or the default tablet when none is reported.
        /// </summary>
        private int GetTabletContextId()
        {
            int tabletContextId = 0;
            Stylus[] styluses = m_stylusInput.RealTimeStylus.GetStyluses();
            if (styluses.Length > 0)
            {
                Stylus stylus = styluses[0];

                // Find the tablet which is a pen.
                foreach (Stylus curStylus in styluses)
                {
                    if (m_stylusInput.RealTimeStylus.GetTabletFromTabletContextId(curStylus.TabletContextId).DeviceKind == TabletDeviceKind.Pen)
                    {
                        m_stylusInput.TabletDeviceKind = TabletDeviceKind.Pen;
                        stylus = curStylus;
                        break;
                    }
                }
                tabletContextId = stylus.TabletContextId;
            }

            // If it can't get any TabletContextId, This is a fallback.
            else
            {
                tabletContextId = m_stylusInput.RealTimeStylus.GetTabletContextIdFromTablet(new Tablets().DefaultTablet);
            }
            return tabletContextId;
        }

        private void DrawRealTimeStroke(Graphics g)
        {
            // An empty buffer draws nothing. A null buffer makes the copy below throw, and the
            // cached packets are used instead.
            if (m_stylusInput.Packets != null && m_stylusInput.Packets.Count == 0)
            {
                return;
            }
            if (m_bDrawRealTimeStroke)
            {
                int[] packetCache = null;

                try
                {
                    packetCache = (int[])m_stylusInput.Packets.ToArray(typeof(int));
                }
                catch
                {
                    packetCache = m_realTimePacketCache;
                }

                if (packetCache == null || packetCache.Length == 0)
                    return;

                DrawingAttributes attributes = m_stylusInput.DynamicRenderer.DrawingAttributes;
                attributes.Height = attributes.Width = (m_strokeSource == StrokeSources.Mouse) ? 35 : STROKE_WIDTH;

                ISketchPadData curData = Globals.Patch as ISketchPadData;
                if (curData != null)
                {
                    // The live stroke is made in the patch's Ink only to be drawn. Its packets are
                    // cached, and it is deleted at once so the stored ink is unchanged.
                    Stroke realTimeStroke = curData.Ink.CreateStroke(packetCache, m_stylusInput.TabletProperties);
                    if (curData.Ink.Strokes.Contains(realTimeStroke))
                    {
                        m_stylusInput.Renderer.Draw(g, realTimeStroke, attributes);

                        m_realTimePacketCache = realTimeStroke.GetPacketData();
                        curData.Ink.DeleteStroke(realTimeStroke);
                    }
                }
                else
                {
                    // Modular patches do not expose ISketchPadData, so the live stroke is passed
                    // to the open module edit form when one exists.
                    if (Globals.Patch is GameSynth.Data.Patches.Modular.ModularPatch && SketchPadModuleEditForm.CURRENT_EDIT_FORM != null)
                    {
                        SketchPadModuleEditForm.CURRENT_EDIT_FORM.DrawRealTimeStroke(g, packetCache, m_stylusInput.Renderer, m_stylusInput.TabletProperties,
                         m_stylusInput.DynamicRenderer.DrawingAttributes);
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Saves the packet to the buffer, maps it to normalised X, Y and pressure, sends them to
        /// the host, and returns the position. The tools use that position for drawing and editing.
        /// </summary>
        private void RaiseSetParameterFromStylusEvent(StylusDataBase data, out PointF position)
        {
            float posX, posY, pressure;
            uint timerTick;
            SketchPadUtils.MapTabletValues(new PointF(m_stylusInput.DpiX, m_stylusInput.DpiY),
                m_pnlStroke.Size, m_stylusInput.TabletDeviceKind, m_stylusInput.MinPressure, m_stylusInput.MaxPressure, 
                SavePacketData(data, ref m_stylusInput.Packets), out posX, out posY, out pressure, out timerTick);


            if (SetParameterFromStylus != null)
            {
                SetParameterFromStylus(this, posX, posY, pressure);
            }

            position = new PointF(posX, posY);
        }

        private void CreateFakeStylus()
        {
            // Finds a non-public Stylus constructor that takes arguments and calls it with context
            // id 100, the default tablet's id, not inverted, the Fake name and a one-button
            // collection. If several such constructors exist, the last one tried wins, and an
            // argument mismatch throws from Invoke.
            ConstructorInfo[] ctorInfos = typeof(Stylus).GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic);

            foreach (var ctorInfo in ctorInfos)
            {
                if (ctorInfo.GetParameters().Length <= 0)
                    continue;
                int tabletContextId = 100;
                int buttonSetId = m_stylusInput.RealTimeStylus.GetTabletContextIdFromTablet(new Tablets().DefaultTablet);
                bool inverted = false;
                string name = STYLUS_NAME_OF_FAKE;
                StylusButtons buttons = null;

                ConstructorInfo[] stylusBtnsCtors = typeof(StylusButtons).GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic);
                foreach (var sbCtor in stylusBtnsCtors)
                {
                    if (sbCtor.GetParameters().Length <= 0)
                        continue;
                    buttons = (StylusButtons)sbCtor.Invoke(new object[] { 1, new Guid[] { Guid.NewGuid() }, new string[] { STYLUS_NAME_OF_FAKE } });
                }

                m_fakeStylus = (Stylus)ctorInfo.Invoke(new object[] { tabletContextId, buttonSetId, inverted, name, buttons });
            }
        }

        /// <summary>
        /// Uses the stored source property when it parses. Otherwise it infers the source: pressure
        /// values that are all equal give Mouse, varying pressure gives Sensel, and no pressure
        /// property gives Mouse.
        /// </summary>
        private StrokeSources GetStrokeSource(Stroke stroke)
        {
            StrokeSources source = StrokeSources.Mouse;
            if (stroke.ExtendedProperties.Count > 0 &&
                stroke.ExtendedProperties.Contains(ID_OF_STROKE_EXTENDED_PROPERTY_STROKE_SOURCE) &&
                Enum.TryParse<StrokeSources>(stroke.ExtendedProperties[ID_OF_STROKE_EXTENDED_PROPERTY_STROKE_SOURCE].Data.ToString(), out source))
                return source;

            if (stroke.PacketDescription.Contains(PacketProperty.NormalPressure))
            {
                if (stroke.GetPacketValuesByProperty(PacketProperty.NormalPressure).ToList().Distinct().Count() == 1)
                    source = StrokeSources.Mouse;
                else
                    source = StrokeSources.Sensel;
            }
            else
            {
                source = StrokeSources.Mouse;
            }
            return source;
        }

        /// <summary>
        /// The point arrives normalised from 0 to 1. Example: panel 400x300 at 96 DPI with point
        /// (0.5, 0.5) gives client (200, 150) and ink (5291, 3968), and pressure 0.5 becomes 1023.
        /// The pressure scale is fixed at 2047, not the shared maximum.
        /// </summary>
        public void AddStrokeBySenselMorph(System.Drawing.PointF point, float pressure, SenselContactState state)
        {
            if (!this.Enabled)
                return;

            Point clientPoint = Point.Empty;
            clientPoint.X = (int)(m_pnlStroke.Width * point.X);
            clientPoint.Y = (int)(m_pnlStroke.Height * point.Y);

            point.X = m_pnlStroke.Width * point.X / m_stylusInput.DpiX * 2540f;
            point.Y = m_pnlStroke.Height * point.Y / m_stylusInput.DpiY * 2540f;
            pressure = 2047f * pressure;

            int senselCurPosTime = 0;
            StylusDataBase stylusData = null;
            if (state == SenselContactState.CONTACT_START)
            {
                // Contact start refreshes the layout for the fake stylus, pushes an undo snapshot,
                // may clear the pad, and starts the tick clock. The stroke source is set to
                // Sensel.
                UpdateTabletProperties(m_fakeStylus.TabletContextId);

                // Release the stroke
                Invoke(new MethodInvoker(() =>
                {
                    UpdateUndoStack();
                    if (m_bClearStrokeEachTime)
                    {
                        ClearStrokesHelper(false, false);
                        m_bClearedStrokesAtDrawingStart = true;
                    }

                    m_bDrawTransparentBigText = false;
                    m_pnlStroke.Refresh();
                }));

                m_senselStartTime = Environment.TickCount;

                // Prepare stroking.
                stylusData = new StylusDownData(m_fakeStylus, 4, new int[] { (int)point.X, (int)point.Y, (int)pressure, senselCurPosTime });
                m_strokeSource = StrokeSources.Sensel;
            }
            else if (state == SenselContactState.CONTACT_MOVE)
            {
                senselCurPosTime = Environment.TickCount - m_senselStartTime;
                stylusData = new PacketsData(m_fakeStylus, 4, new int[] { (int)point.X, (int)point.Y, (int)pressure, senselCurPosTime });
            }
            else if (state == SenselContactState.CONTACT_END)
            {
                senselCurPosTime = Environment.TickCount - m_senselStartTime;
                stylusData = new StylusUpData(m_fakeStylus, 4, new int[] { (int)point.X, (int)point.Y, (int)pressure, senselCurPosTime });
            }

            // Stroking.
            if (stylusData != null && state != SenselContactState.CONTACT_INVALID)
            {
                // The synthetic data goes onto the RealTimeStylus async queue, and the system
                // cursor follows the contact on the panel.
                m_stylusInput.RealTimeStylus.AddCustomStylusDataToQueue(StylusQueues.AsyncQueue, Guid.NewGuid(), stylusData);
                Invoke(new MethodInvoker(() =>
                {
                    Cursor.Position = m_pnlStroke.PointToScreen(clientPoint);
                }));
            }
        }

        #region Event handlers
        private void m_pnlStroke_SizeChanged(object sender, EventArgs e)
        {
            // Nothing is rescaled while the main window is minimised, while the main form forbids
            // rescaling, or while the panel has zero size. Each early return also skips the
            // background rebuild at the end.
            if (Globals.MainForm != null && Globals.MainForm.WindowState == FormWindowState.Minimized) return;
            // Check whether strokes can be rescaled.
            if (Globals.MainForm != null && Globals.MainForm.IsRescalingStrokes == false)
                return;

            if (m_pnlStroke.Size.Width == 0 || m_pnlStroke.Size.Height == 0)
                return;

            ISketchPadData curData = Globals.Patch as ISketchPadData;
            if (curData != null && CheckSynthesizerType != null && CheckSynthesizerType(this))
            {
                if (curData.SketchPadSize == Size.Empty)
                    curData.SketchPadSize = m_pnlStroke.Size;

                if (GetStrokesFromInk == null)
                    return;
                Strokes strokes = GetStrokesFromInk(this);
                if (strokes.Count == 0)
                    return;

                // Scales the ink by the new size over the stored size. Example: stored 334x249 and
                // now 668x249 give scaleX 2 and scaleY 1. The patch's stroke list and reference
                // size are then refreshed.
                float scaleX = (float)m_pnlStroke.Size.Width / (float)curData.SketchPadSize.Width;
                float scaleY = (float)m_pnlStroke.Size.Height / (float)curData.SketchPadSize.Height;
                strokes.Scale(scaleX, scaleY);
                curData.Strokes = new List<Stroke>();
                foreach (Stroke stroke in strokes)
                {
                    curData.Strokes.Add(stroke);
                }
                curData.SketchPadSize = m_pnlStroke.Size;
            }
            ResizeAndSetBackgroundImage();
        }

        /// <summary>
        /// Paint order: background grid or stretched image, objects, spectral guide line, host
        /// strokes, live stroke, empty-pad text, then a black border. While a hover preview is set
        /// as the panel's BackgroundImage, the panel draws that image and this code skips its own
        /// background.
        /// </summary>
        private void m_pnlStroke_Paint(object sender, PaintEventArgs e)
        {
            if (DesignMode)
                return;

            if (m_pnlStroke.BackgroundImage == null)
            {
                if (m_currentStrokePanelImage == null)
                {
                    GUIUtils.DrawBackgroundGrid(e.Graphics, m_pnlStroke.Size, 14, 14);
                }
                else
                {
                    e.Graphics.DrawImage(m_currentStrokePanelImage, 0, 0, m_currentStrokePanelImage.Width, m_currentStrokePanelImage.Height);
                }
            }

            if (m_objects.Count != 0)
            {
                if (ObjectsDrawn != null)
                    ObjectsDrawn(this, e.Graphics, m_pnlStroke.ClientSize, false);
            }

            bool shouldDrawSpectralHoriLine = false;
            if (CheckPatchSpectralModelMode != null)
            {
                shouldDrawSpectralHoriLine = CheckPatchSpectralModelMode(this);
            }
            else
            {
                throw new NotImplementedException();
            }

            if (shouldDrawSpectralHoriLine && DrawAnalysisSpectralHoriLine)
            {
                Size size = m_pnlStroke.ClientSize;
                float drawPitchY = 85.0f;
                ISketchPadData curData = Globals.Patch as ISketchPadData;
                if (curData != null)
                {
                    // The guide marks the middle of the patch's Y range, mapped into the displayed
                    // min..max window. Example: range 0..100 gives 50, and a window of 20..80 on a
                    // 249-pixel panel puts it at 249 * (1 - 30/60) = 124.5.
                    drawPitchY = ((float)curData.SketchPadYRangeMax - (float)curData.SketchPadYRangeMin) / 2.0f + (float)curData.SketchPadYRangeMin;
                }
                float sketchMin = 0.0f;
                float sketchMax = 0.0f;
                if (GetSketchPadMinYMaxY != null)
                {
                    GetSketchPadMinYMaxY(this, out sketchMin, out sketchMax);
                }
                else
                {
                    throw new NotImplementedException();
                }
                float pitchInPixelUnit = 0.0f;
                if (sketchMin <= sketchMax)
                {
                    if (drawPitchY >= sketchMin && drawPitchY <= sketchMax)
                    {
                        pitchInPixelUnit = size.Height * (1.0f - (drawPitchY - sketchMin) / (sketchMax - sketchMin));
                    }
                }
                else
                {
                    if (drawPitchY >= sketchMax && drawPitchY <= sketchMin)
                    {
                        pitchInPixelUnit = size.Height * (1.0f - (drawPitchY - sketchMax) / (sketchMin - sketchMax));
                    }
                }

                // If min equals max the ratio is NaN and the line is drawn at mid-height. A value
                // outside the window leaves 0, which puts the line at the top edge.
                if (!float.IsNaN(pitchInPixelUnit) && !float.IsInfinity(pitchInPixelUnit))
                {
                    e.Graphics.DrawLine(new Pen(Color.DarkGray), 0, pitchInPixelUnit, size.Width, pitchInPixelUnit);
                }
                else
                {
                    e.Graphics.DrawLine(new Pen(Color.DarkGray), 0, size.Height / 2, size.Width, size.Height / 2);
                }
            }
            if (DrawStrokes != null)
                DrawStrokes(this, e.Graphics);
            DrawRealTimeStroke(e.Graphics);

            if (m_bDrawTransparentBigText)
            {
                if (m_currentStrokePanelImage == null || m_drawTextOnTopOfPanelImage)
                {
                    if (m_objects.Count == 0)
                    {
                        GUIUtils.DrawTransparentBigText(e.Graphics, NoStrokesText, this.Font.FontFamily, m_pnlStroke.Size);
                    }
                }
            }

            e.Graphics.DrawRectangle(Pens.Black, 0, 0, m_pnlStroke.Width - 1, m_pnlStroke.Height - 1);
        }

        private void m_pnlStroke_MouseEnter(object sender, EventArgs e)
        {
            // Shows the tutorial steps. For the second step, a temporary 1x1 marker to the right
            // of the control is scrolled into view, and the pointer goes to the middle-left of the
            // extra right control, which must exist. For the first step, the stroke panel is
            // scrolled into view and returned as the target.
            Globals.TutorialManager.ShowTutorial(TutorialManager.TutorialID.SketchPad1, (startingId) =>
            {
                if (startingId == TutorialManager.TutorialID.SketchPad2)
                {
                    Point pos;
                    using (Panel tutorialMarkerPanel = new Panel())
                    {
                        tutorialMarkerPanel.Size = new Size(1, 1);
                        tutorialMarkerPanel.Location = this.Location;
                        tutorialMarkerPanel.Left += this.Width;
                        tutorialMarkerPanel.Top += this.Height / 2;
                        Parent.Controls.Add(tutorialMarkerPanel);
                        Globals.MainForm.ScrollControlIntoViewForPartOfEditor(tutorialMarkerPanel);
                        Parent.Controls.Remove(tutorialMarkerPanel);
                    }
                    pos = m_ctrlExtraRight.Location;
                    pos.Y += m_ctrlExtraRight.Height / 2;
                    return PointToScreen(pos);
                }
                return null;
            }, (id) =>
            {
                if (id == TutorialManager.TutorialID.SketchPad1)
                {
                    using (Panel tutorialMarkerPanel = new Panel())
                    {
                        tutorialMarkerPanel.Size = new Size(1, 1);
                        tutorialMarkerPanel.Location = this.Location;
                        tutorialMarkerPanel.Top += this.Height / 2;
                        Parent.Controls.Add(tutorialMarkerPanel);
                        Globals.MainForm.ScrollControlIntoViewForPartOfEditor(tutorialMarkerPanel);
                        Parent.Controls.Remove(tutorialMarkerPanel);
                    }
                    return m_pnlStroke;
                }
                return Globals.MainForm;

            }, id => null, null);
        }

        /// <summary>
        /// Pushes an undo snapshot before clearing. While the patch is playing, PlayButtonClicked
        /// is raised afterwards.
        /// </summary>
        private void m_btnClearStroke_Click(object sender, EventArgs e)
        {
            UpdateUndoStack();
            ClearStrokesHelper();

            if (PlayButtonClicked != null && Globals.Patch.IsPlaying)
                PlayButtonClicked(this);
        }       

        /// <summary>
        /// Undo, then PlayButtonClicked only while the patch is playing.
        /// </summary>
        private void m_btnUndoStroke_Click(object sender, EventArgs e)
        {
            DoUndoStroke();
            if (PlayButtonClicked != null && Globals.Patch.IsPlaying)
                PlayButtonClicked(this);
        }

        private void m_btnRedoStroke_Click(object sender, EventArgs e)
        {
            DoRedoStroke();
            if (PlayButtonClicked != null && Globals.Patch.IsPlaying)
                PlayButtonClicked(this);
        }

        /// <summary>
        /// Randomises every stroke. Each one is rotated by 0 to 180 degrees about the panel centre
        /// in ink space, then scaled into a random rectangle; x2 and y2 become its width and
        /// height. The ink is cleared and rebuilt from the captured packets without changing
        /// ActiveStrokeCount. PlayByRandom and PlayButtonClicked are always raised at the end.
        /// </summary>
        private void m_btnRandom_Click(object sender, EventArgs e)
        {
            if (GetStrokesFromInk == null)
                throw new NotImplementedException();
            Strokes strokes = GetStrokesFromInk(this);
            if (strokes.Count == 0)
                return;

            UpdateUndoStack();
            
            using (Graphics g = m_pnlStroke.CreateGraphics())
            {
                Random rnd = new Random();
                Point pt1 = new Point(m_pnlStroke.Width / 2, m_pnlStroke.Height / 2);
                Point pt2 = new Point((m_pnlStroke.Width - 1), (m_pnlStroke.Height - 1));
                m_stylusInput.Renderer.PixelToInkSpace(g, ref pt1);
                m_stylusInput.Renderer.PixelToInkSpace(g, ref pt2);

                float maxChange = 0.5f;

                List<Tuple<int[], Guid[], StrokeSources>> strokePacketArrays = new List<Tuple<int[], Guid[], StrokeSources>>();
                foreach (Stroke stroke in strokes)
                {
                    float angle = (float)rnd.NextDouble() * maxChange * 360;
                    stroke.Rotate(angle, pt1);

                    // x values fall in the first half of the panel's ink width, and the loop
                    // repeats until the two values differ, so the rectangle's size is never equal
                    // to its offset.
                    float x1 = (float)rnd.NextDouble() * (pt2.X / 2);
                    float x2;
                    do
                    {
                        x2 = (float)rnd.NextDouble() * (pt2.X / 2);
                    }
                    while (x1 == x2);
                    float y1 = (float)rnd.NextDouble() * (pt2.Y / 2);
                    float y2;
                    do
                    {
                        y2 = (float)rnd.NextDouble() * (pt2.Y / 2);
                    }
                    while (y1 == y2);

                    MathUtils.SwapIfNeeded(ref x1, ref x2);
                    MathUtils.SwapIfNeeded(ref y1, ref y2);
                    Rectangle newBounds = new Rectangle((int)x1, (int)y1, (int)x2, (int)y2);
                    stroke.ScaleToRectangle(newBounds);

                    strokePacketArrays.Add(new Tuple<int[], Guid[], StrokeSources>(stroke.GetPacketData(), stroke.PacketDescription.ToArray(), GetStrokeSource(stroke)));
                }

                if (ClearStroke != null)
                    ClearStroke(this);

                if (CreateStroke != null && AddStroke != null)
                {
                    SetTabletProperties();

                    if (m_stylusInput.TabletProperties != null)
                    {
                        foreach (Tuple<int[], Guid[], StrokeSources> strokePacketArray in strokePacketArrays)
                        {
                            RaiseAddStrokeEvent(MakeCorrectPacketData(strokePacketArray.Item1, strokePacketArray.Item2.ToList()), m_stylusInput.TabletProperties, strokePacketArray.Item3);
                        }
                    }
                }
                m_pnlStroke.Refresh();
            }
            if (PlayByRandom != null)
                PlayByRandom(this);

            if (PlayButtonClicked != null)
            {
                PlayButtonClicked(this);
            }

            Globals.Patch.IsModified = true;
        }

        /// <summary>
        /// Passes the new state to the host. When the box becomes unchecked under the pointer, its
        /// hot image is shown straight away.
        /// </summary>
        private void m_chkEnvelope_CheckedChanged(object sender, EventArgs e)
        {
            if (EnvelopeCheckedChanged != null)
                EnvelopeCheckedChanged(this, m_chkEnvelope.Checked);

            if (m_chkEnvelope.MouseEnterd && !m_chkEnvelope.Checked) m_chkEnvelope.Image = m_chkEnvelope.ForeUncheckedHot;

            Globals.Patch.IsModified = true;
        }

        private void m_chkPressure_CheckedChanged(object sender, EventArgs e)
        {
            if (PressureCheckedChanged != null)
                PressureCheckedChanged(this, m_chkPressure.Checked);

            if (m_chkPressure.MouseEnterd && !m_chkPressure.Checked) m_chkPressure.Image = m_chkPressure.ForeUncheckedHot;

            Globals.Patch.IsModified = true;
        }

        private void m_chkPan_CheckedChanged(object sender, EventArgs e)
        {
            if (PanCheckedChanged != null)
                PanCheckedChanged(this, m_chkPan.Checked);

            if (m_chkPan.MouseEnterd && !m_chkPan.Checked) m_chkPan.Image = m_chkPan.ForeUncheckedHot;

            Globals.Patch.IsModified = true;
        }

        private void m_btnColor_Click(object sender, EventArgs e)
        {
            if (m_colorDialogue.ShowDialog() == DialogResult.OK)
            {
                SetStrokeColor(m_colorDialogue.Color);
            }
        }

        private void m_btnPlay_Click(object sender, EventArgs e)
        {
            if (PlayButtonClicked != null)
                PlayButtonClicked(this);
        }

        /// <summary>
        /// Loads a .gsdrawing XML file into the current patch and then refreshes every control from
        /// it. Setting XmlResolver to null stops the parser from fetching external resources.
        /// </summary>
        private void m_btnLoad_Click(object sender, EventArgs e)
        {
            // Prepare the initial directory path for file dialog.
            if (m_s_lastDrawingDirectory == "")
            {
                m_s_lastDrawingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "SketchPad drawing (*.gsdrawing)|*.gsdrawing";
            ofd.FilterIndex = 0;
            ofd.Title = "Load a SketchPad drawing";
            ofd.InitialDirectory = m_s_lastDrawingDirectory;
            ofd.CheckFileExists = true;
            ofd.Multiselect = false;
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                m_s_lastDrawingDirectory = Path.GetDirectoryName(ofd.FileName);

                XmlDocument xDoc = new XmlDocument();
                xDoc.XmlResolver = null;
                xDoc.Load(ofd.FileName);
                bool bPlayOnLoad = false;
                ISketchPadData curData = Globals.Patch as ISketchPadData;

                XmlUtils.ReadSketchPadData(xDoc, ref curData, ref bPlayOnLoad, Patch.LoadingSource.GUI, true);
                UpdateStrokePanel(curData);
            }
        }

        /// <summary>
        /// Writes the current patch's sketch pad settings and ink to the chosen file. If the writer
        /// cannot be created, an error box is shown and nothing is saved.
        /// </summary>
        private void m_btnSave_Click(object sender, EventArgs e)
        {
            // Prepare the initial directory path for file dialog.
            if (m_s_lastDrawingDirectory == "")
            {
                m_s_lastDrawingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "SketchPad drawing (*.gsdrawing)|*.gsdrawing";
            sfd.FilterIndex = 0;
            sfd.Title = "Save the SketchPad drawing";
            sfd.InitialDirectory = m_s_lastDrawingDirectory;
            sfd.OverwritePrompt = true;
            if (sfd.ShowDialog(this) == DialogResult.OK)
            {
                m_s_lastDrawingDirectory = Path.GetDirectoryName(sfd.FileName);

                XmlTextWriter writer = null;
                if (!XmlUtils.CreateDataXmlWriter(sfd.FileName, "SketchPadDrawing", out writer))
                {
                    GameSynthMessageBox.Show("Unable to write the file :" + sfd.FileName, "Unable to save",
                        GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                    return;
                }

                ISketchPadData curData = Globals.Patch as ISketchPadData;
                XmlUtils.WriteSketchPadData(ref writer, curData, false, curData.SketchPadMinY, curData.SketchPadMaxY, curData.Ink, true);
                XmlUtils.WriteEndDataFile(ref writer);

            }
        }

        /// <summary>
        /// Keeps lowest at or below highest. Example: with lowest 50, setting highest to 40 moves
        /// lowest to 40. The lowest box's handler then finds highest (40) not below lowest (40), so
        /// the two handlers stop there.
        /// </summary>
        private void m_numHighest_ValueChanged(object sender, EventArgs e)
        {
            if (HighestValueChanged != null)
                HighestValueChanged(this, (double)m_numHighest.Value);

            if (m_numLowest.Value > m_numHighest.Value)
                m_numLowest.Value = m_numHighest.Value;

            if (m_bRefreshByDataUpdate)
                m_pnlStroke.Refresh();

            Globals.Patch.IsModified = true;
        }

        /// <summary>
        /// The mirror rule: raising lowest above highest pulls highest up to match.
        /// </summary>
        private void m_numLowest_ValueChanged(object sender, EventArgs e)
        {
            if (LowestValueChanged != null)
                LowestValueChanged(this, (double)m_numLowest.Value);

            if (m_numHighest.Value < m_numLowest.Value)
                m_numHighest.Value = m_numLowest.Value;

            if (m_bRefreshByDataUpdate)
                m_pnlStroke.Refresh();

            Globals.Patch.IsModified = true;
        }

        /// <summary>
        /// Owner-drawn tooltip using the default background, border and text. Its colours were set
        /// in OnLoad.
        /// </summary>
        private void m_toolTip_Draw(object sender, DrawToolTipEventArgs e)
        {
            e.DrawBackground();
            e.DrawBorder();
            e.DrawText();
        }

        /// <summary>
        /// Hovering over a background choice shows it as a preview in the panel's own
        /// BackgroundImage. Leaving the choice removes the preview.
        /// </summary>
        private void m_backgroundSelector_MouseEnterToRadioButton(SketchPadBackgroundSelector sender, Image backgroundImage)
        {
            m_pnlStroke.BackgroundImage = backgroundImage;
        }

        private void m_backgroundSelector_MouseLeaveFromRadioButton(SketchPadBackgroundSelector sender)
        {
            m_pnlStroke.BackgroundImage = null;
        }

        /// <summary>
        /// Selecting a background makes it the source image, rebuilds the stretched copy, and tells
        /// the host the new index.
        /// </summary>
        private void m_backgroundSelector_RadioButtonCheckedChanged(SketchPadBackgroundSelector sender, Image backgroundImage)
        {
            m_imgBackgroundSource = backgroundImage;
            ResizeAndSetBackgroundImage();

            if (SelectedBackgroundIndexChanged != null)
                SelectedBackgroundIndexChanged(this, sender.SelectedImageIndex);

            if (m_bRefreshByDataUpdate)
                m_pnlStroke.Refresh();

            Globals.Patch.IsModified = true;
        }

        /// <summary>
        /// Disposes the previous stretched bitmap and removes any panel BackgroundImage first. It
        /// then draws the source stretched to the panel's current size.
        /// </summary>
        public void ResizeAndSetBackgroundImage()
        {
            if (m_currentStrokePanelImage != null)
            {
                m_pnlStroke.BackgroundImage = null;
                m_currentStrokePanelImage.Dispose();
                m_currentStrokePanelImage = null;
            }

            if (m_imgBackgroundSource != null)
            {
                m_currentStrokePanelImage = new Bitmap(m_pnlStroke.Width, m_pnlStroke.Height);
                using (Graphics g = Graphics.FromImage(m_currentStrokePanelImage))
                {
                    g.DrawImage(m_imgBackgroundSource, 0, 0, m_currentStrokePanelImage.Width, m_currentStrokePanelImage.Height);
                }
            }
        }

        /// <summary>
        /// Removes all background state. The combo box is disabled again only when the selector has
        /// no pictures left. The panel repaints only if a background was set before.
        /// </summary>
        private void m_backgroundSelector_ClearPicture(SketchPadBackgroundSelector sender)
        {
            var bChanged = (m_imgBackgroundSource != null);
            m_imgBackgroundSource = null;
            m_currentStrokePanelImage = null;
            m_pnlStroke.BackgroundImage = null;

            if (!sender.HasPictures)
            {
                m_comboBox.ForeColor = Color.Gray;
                m_comboBox.Enabled = false;
            }

            if (SelectedBackgroundIndexChanged != null)
                SelectedBackgroundIndexChanged(this, sender.SelectedImageIndex);

            if (bChanged)
                m_pnlStroke.Refresh();

            Globals.Patch.IsModified = true;
        }

        /// <summary>
        /// Enables the combo box once pictures exist, and passes the new image data to the host.
        /// </summary>
        private void m_backgroundSelector_UpdateSketchPadData(SketchPadBackgroundSelector sender, int index, Image image, string originalPath)
        {
            if (sender.HasPictures)
            {
                m_comboBox.Enabled = true;
                m_comboBox.ForeColor = Color.Black;
            }

            if (UpdateBackgroundImage != null)
                UpdateBackgroundImage(this, index, image, originalPath);
        }

        /// <summary>
        /// Passes the selected combo index to the host and marks the patch modified.
        /// </summary>
        private void m_comboBox_IndexChanged(GameSynthComboBox sender, int index)
        {
            if (ComboBoxIndexChanged != null)
                ComboBoxIndexChanged(this, index);

            Globals.Patch.IsModified = true;
        }
        #endregion

        #region Design code
        private System.ComponentModel.IContainer components = null;
        private GameSynth.Controls.GameSynthButton m_btnClearStroke;
        private GameSynth.Controls.GameSynthButton m_btnUndoStroke;
        private GameSynth.Controls.GameSynthButton m_btnRedoStroke;
        private GameSynth.Controls.GameSynthButton m_btnRandom;
        private GameSynth.Controls.GameSynthCheckBox m_chkEnvelope;
        private GameSynth.Controls.GameSynthCheckBox m_chkPressure;
        private GameSynth.Controls.GameSynthCheckBox m_chkPan;
        private System.Windows.Forms.ToolTip m_toolTip;
        private System.Windows.Forms.Button m_btnColor;
        private System.Windows.Forms.ColorDialog m_colorDialogue;
        private GameSynth.Controls.GameSynthComboBox m_comboBox;
        private GameSynth.Controls.GameSynthButton m_btnPlay;
        private GameSynth.Controls.SketchPadBackgroundSelector m_backgroundSelector;
        private GameSynth.Controls.GameSynthNumericUpDownV2 m_numHighest;
        private GameSynth.Controls.GameSynthNumericUpDownV2 m_numLowest;
        private GameSynth.Controls.GameSynthDoubleBufferedPanel m_pnlStroke;
        private GameSynth.Controls.GameSynthButton m_btnLoad;
        private GameSynth.Controls.GameSynthButton m_btnSave;

        /// <summary>
        /// Disposes the designer container's components before the base control.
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
        /// Designer layout: the panel sits at (4, 41) with size 334x249, and the buttons run along
        /// the bottom. Button and checkbox clicks are wired here, while the panel, combo box and
        /// numeric box events are wired in OnLoad.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SketchPadControl));
            this.m_toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_btnColor = new System.Windows.Forms.Button();
            this.m_btnPlay = new GameSynth.Controls.GameSynthButton();
            this.m_chkPan = new GameSynth.Controls.GameSynthCheckBox();
            this.m_chkPressure = new GameSynth.Controls.GameSynthCheckBox();
            this.m_chkEnvelope = new GameSynth.Controls.GameSynthCheckBox();
            this.m_btnRandom = new GameSynth.Controls.GameSynthButton();
            this.m_btnRedoStroke = new GameSynth.Controls.GameSynthButton();
            this.m_btnUndoStroke = new GameSynth.Controls.GameSynthButton();
            this.m_btnClearStroke = new GameSynth.Controls.GameSynthButton();
            this.m_colorDialogue = new System.Windows.Forms.ColorDialog();
            this.m_numLowest = new GameSynth.Controls.GameSynthNumericUpDownV2();
            this.m_numHighest = new GameSynth.Controls.GameSynthNumericUpDownV2();
            this.m_backgroundSelector = new GameSynth.Controls.SketchPadBackgroundSelector();
            this.m_comboBox = new GameSynth.Controls.GameSynthComboBox();
            this.m_pnlStroke = new GameSynth.Controls.GameSynthDoubleBufferedPanel();
            this.m_btnLoad = new GameSynth.Controls.GameSynthButton();
            this.m_btnSave = new GameSynth.Controls.GameSynthButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_numLowest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numHighest)).BeginInit();
            this.SuspendLayout();
            // 
            // m_toolTip
            // 
            this.m_toolTip.AutomaticDelay = 0;
            this.m_toolTip.AutoPopDelay = 0;
            this.m_toolTip.InitialDelay = 0;
            this.m_toolTip.OwnerDraw = true;
            this.m_toolTip.ReshowDelay = 0;
            // 
            // m_btnColor
            // 
            this.m_btnColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnColor.BackColor = System.Drawing.Color.Black;
            this.m_btnColor.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.m_btnColor.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Black;
            this.m_btnColor.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Black;
            this.m_btnColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_btnColor.Location = new System.Drawing.Point(312, 296);
            this.m_btnColor.Name = "m_btnColor";
            this.m_btnColor.Size = new System.Drawing.Size(26, 26);
            this.m_btnColor.TabIndex = 13;
            this.m_toolTip.SetToolTip(this.m_btnColor, "Drawing color");
            this.m_btnColor.UseVisualStyleBackColor = false;
            this.m_btnColor.Click += new System.EventHandler(this.m_btnColor_Click);
            // 
            // m_btnPlay
            // 
            this.m_btnPlay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnPlay.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnPlay.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnPlay.ForeDisabledImage = global::GameSynth.Properties.Resources.GSWP_Play_Disabled;
            this.m_btnPlay.ForeHotImage = global::GameSynth.Properties.Resources.GSWP_Play_Hot;
            this.m_btnPlay.ForeNomalImage = global::GameSynth.Properties.Resources.GSWP_Play_Normal;
            this.m_btnPlay.ForePressedImage = global::GameSynth.Properties.Resources.GSWP_Play_Pressed;
            this.m_btnPlay.Image = global::GameSynth.Properties.Resources.GSWP_Play_Normal;
            this.m_btnPlay.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnPlay.Location = new System.Drawing.Point(224, 296);
            this.m_btnPlay.Name = "m_btnPlay";
            this.m_btnPlay.Size = new System.Drawing.Size(26, 26);
            this.m_btnPlay.TabIndex = 12;
            this.m_btnPlay.Text = "Playback";
            this.m_toolTip.SetToolTip(this.m_btnPlay, "Play");
            this.m_btnPlay.UseVisualStyleBackColor = true;
            this.m_btnPlay.Click += new System.EventHandler(this.m_btnPlay_Click);
            // 
            // m_chkPan
            // 
            this.m_chkPan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_chkPan.DrawFocusedRectangle = true;
            this.m_chkPan.DrawText = false;
            this.m_chkPan.FitImage = false;
            this.m_chkPan.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_chkPan.ForeCheckedHot = global::GameSynth.Properties.Resources.GSWP_Pan_Pressed;
            this.m_chkPan.ForeCheckedNormal = global::GameSynth.Properties.Resources.GSWP_Pan_Pressed;
            this.m_chkPan.ForeCheckedPressed = global::GameSynth.Properties.Resources.GSWP_Pan_Pressed;
            this.m_chkPan.ForeDisabled = global::GameSynth.Properties.Resources.GSWP_Pan_Disabled;
            this.m_chkPan.ForeUncheckedHot = global::GameSynth.Properties.Resources.GSWP_Pan_Hot;
            this.m_chkPan.ForeUncheckedNormal = global::GameSynth.Properties.Resources.GSWP_Pan_Normal;
            this.m_chkPan.ForeUncheckedPressed = global::GameSynth.Properties.Resources.GSWP_Pan_Pressed;
            this.m_chkPan.Image = global::GameSynth.Properties.Resources.GSWP_Pan_Normal;
            this.m_chkPan.Location = new System.Drawing.Point(186, 296);
            this.m_chkPan.Margin = new System.Windows.Forms.Padding(3, 3, 9, 3);
            this.m_chkPan.Name = "m_chkPan";
            this.m_chkPan.Size = new System.Drawing.Size(26, 26);
            this.m_chkPan.TabIndex = 11;
            this.m_chkPan.Text = "gameSynthCheckBox2";
            this.m_toolTip.SetToolTip(this.m_chkPan, "Pan");
            this.m_chkPan.UseVisualStyleBackColor = true;
            this.m_chkPan.CheckedChanged += new System.EventHandler(this.m_chkPan_CheckedChanged);
            // 
            // m_chkPressure
            // 
            this.m_chkPressure.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_chkPressure.DrawFocusedRectangle = true;
            this.m_chkPressure.DrawText = false;
            this.m_chkPressure.FitImage = false;
            this.m_chkPressure.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_chkPressure.ForeCheckedHot = global::GameSynth.Properties.Resources.GSWP_Pressure_Pressed;
            this.m_chkPressure.ForeCheckedNormal = global::GameSynth.Properties.Resources.GSWP_Pressure_Pressed;
            this.m_chkPressure.ForeCheckedPressed = global::GameSynth.Properties.Resources.GSWP_Pressure_Pressed;
            this.m_chkPressure.ForeDisabled = global::GameSynth.Properties.Resources.GSWP_Pressure_Disabled;
            this.m_chkPressure.ForeUncheckedHot = global::GameSynth.Properties.Resources.GSWP_Pressure_Hot;
            this.m_chkPressure.ForeUncheckedNormal = global::GameSynth.Properties.Resources.GSWP_Pressure_Normal;
            this.m_chkPressure.ForeUncheckedPressed = global::GameSynth.Properties.Resources.GSWP_Pressure_Pressed;
            this.m_chkPressure.Image = global::GameSynth.Properties.Resources.GSWP_Pressure_Normal;
            this.m_chkPressure.Location = new System.Drawing.Point(157, 296);
            this.m_chkPressure.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.m_chkPressure.Name = "m_chkPressure";
            this.m_chkPressure.Size = new System.Drawing.Size(26, 26);
            this.m_chkPressure.TabIndex = 10;
            this.m_chkPressure.Text = "gameSynthCheckBox2";
            this.m_toolTip.SetToolTip(this.m_chkPressure, "Pressure");
            this.m_chkPressure.UseVisualStyleBackColor = true;
            this.m_chkPressure.CheckedChanged += new System.EventHandler(this.m_chkPressure_CheckedChanged);
            // 
            // m_chkEnvelope
            // 
            this.m_chkEnvelope.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_chkEnvelope.DrawFocusedRectangle = true;
            this.m_chkEnvelope.DrawText = false;
            this.m_chkEnvelope.FitImage = false;
            this.m_chkEnvelope.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_chkEnvelope.ForeCheckedHot = global::GameSynth.Properties.Resources.GSWP_Envelope_Pressed;
            this.m_chkEnvelope.ForeCheckedNormal = global::GameSynth.Properties.Resources.GSWP_Envelope_Pressed;
            this.m_chkEnvelope.ForeCheckedPressed = global::GameSynth.Properties.Resources.GSWP_Envelope_Pressed;
            this.m_chkEnvelope.ForeDisabled = global::GameSynth.Properties.Resources.GSWP_Envelope_Disabled;
            this.m_chkEnvelope.ForeUncheckedHot = global::GameSynth.Properties.Resources.GSWP_Envelope_Hot;
            this.m_chkEnvelope.ForeUncheckedNormal = global::GameSynth.Properties.Resources.GSWP_Envelope_Normal;
            this.m_chkEnvelope.ForeUncheckedPressed = global::GameSynth.Properties.Resources.GSWP_Envelope_Pressed;
            this.m_chkEnvelope.Image = global::GameSynth.Properties.Resources.GSWP_Envelope_Normal;
            this.m_chkEnvelope.Location = new System.Drawing.Point(128, 296);
            this.m_chkEnvelope.Margin = new System.Windows.Forms.Padding(12, 3, 0, 3);
            this.m_chkEnvelope.Name = "m_chkEnvelope";
            this.m_chkEnvelope.Size = new System.Drawing.Size(26, 26);
            this.m_chkEnvelope.TabIndex = 9;
            this.m_chkEnvelope.Text = "gameSynthCheckBox1";
            this.m_toolTip.SetToolTip(this.m_chkEnvelope, "Envelope");
            this.m_chkEnvelope.UseVisualStyleBackColor = true;
            this.m_chkEnvelope.CheckedChanged += new System.EventHandler(this.m_chkEnvelope_CheckedChanged);
            // 
            // m_btnRandom
            // 
            this.m_btnRandom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnRandom.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnRandom.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnRandom.ForeDisabledImage = global::GameSynth.Properties.Resources.GSWP_Random_Disabled;
            this.m_btnRandom.ForeHotImage = global::GameSynth.Properties.Resources.GSWP_Random_Hot;
            this.m_btnRandom.ForeNomalImage = global::GameSynth.Properties.Resources.GSWP_Random_Normal;
            this.m_btnRandom.ForePressedImage = global::GameSynth.Properties.Resources.GSWP_Random_Pressed;
            this.m_btnRandom.Image = global::GameSynth.Properties.Resources.GSWP_Random_Normal;
            this.m_btnRandom.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnRandom.Location = new System.Drawing.Point(3, 296);
            this.m_btnRandom.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.m_btnRandom.Name = "m_btnRandom";
            this.m_btnRandom.Size = new System.Drawing.Size(26, 26);
            this.m_btnRandom.TabIndex = 5;
            this.m_btnRandom.Text = "gameSynthButton1";
            this.m_toolTip.SetToolTip(this.m_btnRandom, "Randomize");
            this.m_btnRandom.UseVisualStyleBackColor = true;
            this.m_btnRandom.Click += new System.EventHandler(this.m_btnRandom_Click);
            // 
            // m_btnRedoStroke
            // 
            this.m_btnRedoStroke.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnRedoStroke.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnRedoStroke.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnRedoStroke.ForeDisabledImage = global::GameSynth.Properties.Resources.GSWP_Redo_Disabled;
            this.m_btnRedoStroke.ForeHotImage = global::GameSynth.Properties.Resources.GSWP_Redo_Hot;
            this.m_btnRedoStroke.ForeNomalImage = global::GameSynth.Properties.Resources.GSWP_Redo_Normal;
            this.m_btnRedoStroke.ForePressedImage = global::GameSynth.Properties.Resources.GSWP_Redo_Pressed;
            this.m_btnRedoStroke.Image = global::GameSynth.Properties.Resources.GSWP_Redo_Normal;
            this.m_btnRedoStroke.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnRedoStroke.Location = new System.Drawing.Point(90, 296);
            this.m_btnRedoStroke.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.m_btnRedoStroke.Name = "m_btnRedoStroke";
            this.m_btnRedoStroke.Size = new System.Drawing.Size(26, 26);
            this.m_btnRedoStroke.TabIndex = 8;
            this.m_btnRedoStroke.Text = "Next stroke";
            this.m_toolTip.SetToolTip(this.m_btnRedoStroke, "Next stroke");
            this.m_btnRedoStroke.UseVisualStyleBackColor = true;
            this.m_btnRedoStroke.Click += new System.EventHandler(this.m_btnRedoStroke_Click);
            // 
            // m_btnUndoStroke
            // 
            this.m_btnUndoStroke.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnUndoStroke.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnUndoStroke.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnUndoStroke.ForeDisabledImage = global::GameSynth.Properties.Resources.GSWP_Undo_Disabled;
            this.m_btnUndoStroke.ForeHotImage = global::GameSynth.Properties.Resources.GSWP_Undo_Hot;
            this.m_btnUndoStroke.ForeNomalImage = global::GameSynth.Properties.Resources.GSWP_Undo_Normal;
            this.m_btnUndoStroke.ForePressedImage = global::GameSynth.Properties.Resources.GSWP_Undo_Pressed;
            this.m_btnUndoStroke.Image = global::GameSynth.Properties.Resources.GSWP_Undo_Normal;
            this.m_btnUndoStroke.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnUndoStroke.Location = new System.Drawing.Point(61, 296);
            this.m_btnUndoStroke.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.m_btnUndoStroke.Name = "m_btnUndoStroke";
            this.m_btnUndoStroke.Size = new System.Drawing.Size(26, 26);
            this.m_btnUndoStroke.TabIndex = 7;
            this.m_btnUndoStroke.Text = "Previous stroke";
            this.m_toolTip.SetToolTip(this.m_btnUndoStroke, "Previous stroke");
            this.m_btnUndoStroke.UseVisualStyleBackColor = true;
            this.m_btnUndoStroke.Click += new System.EventHandler(this.m_btnUndoStroke_Click);
            // 
            // m_btnClearStroke
            // 
            this.m_btnClearStroke.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnClearStroke.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnClearStroke.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnClearStroke.ForeDisabledImage = global::GameSynth.Properties.Resources.GSWP_Clear_Disabled;
            this.m_btnClearStroke.ForeHotImage = global::GameSynth.Properties.Resources.GSWP_Clear_Hot;
            this.m_btnClearStroke.ForeNomalImage = global::GameSynth.Properties.Resources.GSWP_Clear_Normal;
            this.m_btnClearStroke.ForePressedImage = global::GameSynth.Properties.Resources.GSWP_Clear_Pressed;
            this.m_btnClearStroke.Image = global::GameSynth.Properties.Resources.GSWP_Clear_Normal;
            this.m_btnClearStroke.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnClearStroke.Location = new System.Drawing.Point(32, 296);
            this.m_btnClearStroke.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.m_btnClearStroke.Name = "m_btnClearStroke";
            this.m_btnClearStroke.Size = new System.Drawing.Size(26, 26);
            this.m_btnClearStroke.TabIndex = 6;
            this.m_btnClearStroke.Text = "Clear stroke";
            this.m_toolTip.SetToolTip(this.m_btnClearStroke, "Clear strokes");
            this.m_btnClearStroke.UseVisualStyleBackColor = true;
            this.m_btnClearStroke.Click += new System.EventHandler(this.m_btnClearStroke_Click);
            // 
            // m_colorDialogue
            // 
            this.m_colorDialogue.AnyColor = true;
            this.m_colorDialogue.FullOpen = true;
            this.m_colorDialogue.SolidColorOnly = true;
            // 
            // m_numLowest
            // 
            this.m_numLowest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_numLowest.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
            this.m_numLowest.BorderInner = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
            this.m_numLowest.BorderOuter = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.m_numLowest.ButtonBackgroundGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(93)))), ((int)(((byte)(93)))), ((int)(((byte)(100)))));
            this.m_numLowest.ButtonBackgroundGradientStart = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(116)))));
            this.m_numLowest.ButtonTriangleGradientStart = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(204)))));
            this.m_numLowest.ButtonTriangleGradietnEnd = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(223)))), ((int)(((byte)(225)))));
            this.m_numLowest.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_numLowest.Location = new System.Drawing.Point(344, 268);
            this.m_numLowest.Name = "m_numLowest";
            this.m_numLowest.Size = new System.Drawing.Size(58, 22);
            this.m_numLowest.TabIndex = 4;
            this.m_numLowest.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // m_numHighest
            // 
            this.m_numHighest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_numHighest.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
            this.m_numHighest.BorderInner = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
            this.m_numHighest.BorderOuter = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.m_numHighest.ButtonBackgroundGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(93)))), ((int)(((byte)(93)))), ((int)(((byte)(100)))));
            this.m_numHighest.ButtonBackgroundGradientStart = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(116)))));
            this.m_numHighest.ButtonTriangleGradientStart = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(204)))));
            this.m_numHighest.ButtonTriangleGradietnEnd = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(223)))), ((int)(((byte)(225)))));
            this.m_numHighest.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_numHighest.Location = new System.Drawing.Point(344, 41);
            this.m_numHighest.Name = "m_numHighest";
            this.m_numHighest.Size = new System.Drawing.Size(58, 22);
            this.m_numHighest.TabIndex = 3;
            this.m_numHighest.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // m_backgroundSelector
            // 
            this.m_backgroundSelector.AutoSize = true;
            this.m_backgroundSelector.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_backgroundSelector.Location = new System.Drawing.Point(4, 10);
            this.m_backgroundSelector.Margin = new System.Windows.Forms.Padding(0);
            this.m_backgroundSelector.Name = "m_backgroundSelector";
            this.m_backgroundSelector.SelectedImageIndex = -1;
            this.m_backgroundSelector.Size = new System.Drawing.Size(245, 28);
            this.m_backgroundSelector.TabIndex = 0;
            // 
            // m_comboBox
            // 
            this.m_comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_comboBox.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(45)))), ((int)(((byte)(45)))));
            this.m_comboBox.ButtonHot = global::GameSynth.Properties.Resources.GSBTN_ComboBox_Hot;
            this.m_comboBox.ButtonNormal = global::GameSynth.Properties.Resources.GSBTN_ComboBox_Normal;
            this.m_comboBox.ButtonPressed = global::GameSynth.Properties.Resources.GSBTN_ComboBox_Pressed;
            this.m_comboBox.ButtonSurfacePressed = ((System.Drawing.Image)(resources.GetObject("m_comboBox.ButtonSurafacePressed")));
            this.m_comboBox.ButtonSurfaceHot = ((System.Drawing.Image)(resources.GetObject("m_comboBox.ButtonSurfaceHot")));
            this.m_comboBox.ButtonSurfaceNormal = ((System.Drawing.Image)(resources.GetObject("m_comboBox.ButtonSurfaceNormal")));
            this.m_comboBox.DropDownHeight = 100;
            this.m_comboBox.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_comboBox.ForeColor = System.Drawing.Color.Black;
            this.m_comboBox.ItemHotBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(92)))), ((int)(((byte)(95)))));
            this.m_comboBox.ItemHotForeColor = System.Drawing.Color.White;
            this.m_comboBox.ItemNormalForeColor = System.Drawing.Color.White;
            this.m_comboBox.Items.AddRange(new object[] {
            "None",
            "Hue",
            "Saturation",
            "Brightness",
            "Red",
            "Green",
            "Blue"});
            this.m_comboBox.Location = new System.Drawing.Point(233, 14);
            this.m_comboBox.Name = "m_comboBox";
            this.m_comboBox.PopUpBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.m_comboBox.ScrollBarArrowHotColor = System.Drawing.Color.Aqua;
            this.m_comboBox.ScrollBarArrowNormalColor = System.Drawing.Color.AntiqueWhite;
            this.m_comboBox.ScrollBarArrowPressedColor = System.Drawing.Color.Aquamarine;
            this.m_comboBox.ScrollBarMinimumThumbHight = 10;
            this.m_comboBox.ScrollBarThumbMovingColor = System.Drawing.Color.Beige;
            this.m_comboBox.ScrollBarThumbNormalColor = System.Drawing.Color.Azure;
            this.m_comboBox.ScrollBarTrackColor = System.Drawing.Color.AliceBlue;
            this.m_comboBox.SelectedIndex = 0;
            this.m_comboBox.Size = new System.Drawing.Size(105, 21);
            this.m_comboBox.TabIndex = 1;
            this.m_comboBox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.m_comboBox.TextBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
            // 
            // m_pnlStroke
            // 
            this.m_pnlStroke.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlStroke.BackColor = System.Drawing.Color.White;
            this.m_pnlStroke.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.m_pnlStroke.Location = new System.Drawing.Point(4, 41);
            this.m_pnlStroke.Name = "m_pnlStroke";
            this.m_pnlStroke.Size = new System.Drawing.Size(334, 249);
            this.m_pnlStroke.TabIndex = 2;
            // 
            // m_btnLoad
            // 
            this.m_btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnLoad.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.m_btnLoad.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnLoad.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnLoad.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_btnLoad.ForeColor = System.Drawing.Color.White;
            this.m_btnLoad.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_Save_Disabled;
            this.m_btnLoad.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_Save_Hot;
            this.m_btnLoad.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_Save_Normal;
            this.m_btnLoad.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_Save_Pressed;
            this.m_btnLoad.Image = global::GameSynth.Properties.Resources.GSBTN_Save_Normal;
            this.m_btnLoad.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnLoad.Location = new System.Drawing.Point(346, 295);
            this.m_btnLoad.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.m_btnLoad.Name = "m_btnLoad";
            this.m_btnLoad.Size = new System.Drawing.Size(26, 26);
            this.m_btnLoad.TabIndex = 14;
            this.m_btnLoad.Text = "gameSynthButton1";
            this.m_toolTip.SetToolTip(this.m_btnLoad, "Load drawing");
            this.m_btnLoad.UseVisualStyleBackColor = false;
            this.m_btnLoad.Click += new System.EventHandler(this.m_btnLoad_Click);
            // 
            // m_btnSave
            // 
            this.m_btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnSave.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.m_btnSave.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnSave.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.m_btnSave.ForeDisabledImage = global::GameSynth.Properties.Resources.GSBTN_Load_Disabled;
            this.m_btnSave.ForeHotImage = global::GameSynth.Properties.Resources.GSBTN_Load_Hot;
            this.m_btnSave.ForeNomalImage = global::GameSynth.Properties.Resources.GSBTN_Load_Normal;
            this.m_btnSave.ForePressedImage = global::GameSynth.Properties.Resources.GSBTN_Load_Pressed;
            this.m_btnSave.Image = global::GameSynth.Properties.Resources.GSBTN_Load_Normal;
            this.m_btnSave.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.UserSetting;
            this.m_btnSave.Location = new System.Drawing.Point(372, 295);
            this.m_btnSave.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.m_btnSave.Name = "m_btnSave";
            this.m_btnSave.Size = new System.Drawing.Size(26, 26);
            this.m_btnSave.TabIndex = 15;
            this.m_btnSave.Text = "gameSynthButton1";
            this.m_toolTip.SetToolTip(this.m_btnSave, "Save drawing");
            this.m_btnSave.UseVisualStyleBackColor = false;
            this.m_btnSave.Click += new System.EventHandler(this.m_btnSave_Click);
            // 
            // SketchPadControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_btnLoad);
            this.Controls.Add(this.m_btnSave);
            this.Controls.Add(this.m_pnlStroke);
            this.Controls.Add(this.m_numLowest);
            this.Controls.Add(this.m_numHighest);
            this.Controls.Add(this.m_backgroundSelector);
            this.Controls.Add(this.m_btnPlay);
            this.Controls.Add(this.m_comboBox);
            this.Controls.Add(this.m_btnColor);
            this.Controls.Add(this.m_chkPan);
            this.Controls.Add(this.m_chkPressure);
            this.Controls.Add(this.m_chkEnvelope);
            this.Controls.Add(this.m_btnRandom);
            this.Controls.Add(this.m_btnRedoStroke);
            this.Controls.Add(this.m_btnUndoStroke);
            this.Controls.Add(this.m_btnClearStroke);
            this.DoubleBuffered = true;
            this.Name = "SketchPadControl";
            this.Size = new System.Drawing.Size(405, 325);
            ((System.ComponentModel.ISupportInitialize)(this.m_numLowest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numHighest)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
