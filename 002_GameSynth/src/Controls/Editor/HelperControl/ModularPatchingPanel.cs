/*
 * Draws the current modular patch, taken from Globals.Patch when it is a ModularPatch, and turns
 * mouse, keyboard and drag-and-drop input into editing actions on it. Zoom and pan are held in
 * m_zoom and m_pan and folded into one shared Matrix. OnLoad must run before any input arrives: it
 * builds the renderer, the context menus, the shortcut dictionaries, the cursors and the repaint
 * timer that the handlers rely on. Mouse events are sent by the current EditingMode to per-mode
 * handlers, and most input is cut short while m_bEnabled is false or m_bContextMenu is true.
 * Dropped data passes through three steps: OnDragEnter builds ghost module instances, OnDragOver
 * moves them and checks for overlap, and OnDragDrop adds them to the patch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GameSynth.Controls.Editor.HelperControl.ModulePatchingPanel;
using GameSynth.Data.Patches;
using GameSynth.Data.Patches.Modular;
using GameSynth.Export;
using System.Drawing.Text;

namespace GameSynth.Controls.Editor.HelperControl
{
    public partial class ModularPatchingPanel : UserControl
    {
        #region Fields

        /// <summary>
        /// Zoom factor for each axis. OnMouseWheel keeps X and Y equal and clamps them to
        /// ZOOM_MINIMUM..ZOOM_MAXIMUM, but the ZoomX and ZoomY setters take any value for either
        /// axis.
        /// </summary>
        private PointF m_zoom = new PointF(1.0f, 1.0f);
        private PointF m_pan = new PointF(0.0f, 0.0f);

        /// <summary>
        /// OnLoad passes this instance to ModuleElementRenderer, so the renderer and the panel work
        /// from the same object.
        /// </summary>
        private Matrix m_matrix = new Matrix();

        private Point m_startPan;
        private Rectangle m_rectBlockSelection = Rectangle.Empty;
        /// <summary>
        /// Chooses which MouseMove and MouseUp handler runs. A Space key press in OnPreviewKeyDown
        /// resets it to Normal from any mode.
        /// </summary>
        private EditingMode m_editingMode = EditingMode.Normal;
        
        private String m_wiringOutput = "";
        
        private FontFamily m_noteFontFamily = new FontFamily("Arial");

        /// <summary>
        /// A wheel notch changes zoom by exactly ZOOM_INCREMENT in the notch's direction, so going
        /// from 1.0 to the 2.0 maximum takes five notches up.
        /// </summary>
        private const float ZOOM_MINIMUM = 0.2f;
        private const float ZOOM_MAXIMUM = 2.0f;
        private const float ZOOM_INCREMENT = 0.2f;
        private const float MultipleItemDropOffsetX = 50.0f;
        private const float MultipleItemDropOffsetY = 50.0f;

        private float m_lastNoteSize = 20;
        private Color m_lastNoteColor = Color.Yellow;

        private ModuleIdPlugNames m_lastModuleIdPlugNameSet = new ModuleIdPlugNames(Guid.Empty, String.Empty, String.Empty);

        /// <summary>
        /// While this is true, the mouse down, up, move and double-click handlers return early, so
        /// the panel ignores clicks meant for an open menu.
        /// </summary>
        private bool m_bContextMenu = false;

        /// <summary>
        /// Plug positions for each module id, one list per direction. OnLoad hands both
        /// dictionaries to the renderer, so entries added later are visible to it as well.
        /// </summary>
        private Dictionary<Guid, List<Tuple<String, PointF>>> m_dicInputPlugPositions = new Dictionary<Guid, List<Tuple<string, PointF>>>();
        private Dictionary<Guid, List<Tuple<String, PointF>>> m_dicOutputPlugPositions = new Dictionary<Guid, List<Tuple<string, PointF>>>();
        private bool m_bAutoWiringEnabled;

        private Point m_pntBlockSelectionStart;
        private PointF m_endOfWire;
        private ModuleInstance m_wiringModule;
        private PointF m_startMovePosition;
        private PointF m_lastMovePosition;

        private StringFormat m_noteStringFormat;

        private List<ModuleInstance> m_copiedSourceModules;
        private List<Wire> m_copiedSourceWires;
        private List<Note> m_copiedSourceNotes;

        private NewGameSynthContextMenuStrip m_cmsEdit;
        private NewGameSynthToolStripMenuItem m_tsmiAddNote;
        private NewGameSynthToolStripMenuItem m_tsmiCut;
        private NewGameSynthToolStripMenuItem m_tsmiCopy;
        private NewGameSynthToolStripMenuItem m_tsmiPaste;
        private NewGameSynthToolStripMenuItem m_tsmiDelete;
        private NewGameSynthToolStripMenuItem m_tsmiSelectAll;
        private NewGameSynthToolStripMenuItem m_tsmiDeselectAll;
        private NewGameSynthToolStripMenuItem m_tsmiAutoConnect;
        private NewGameSynthToolStripMenuItem m_tsmiDisconnectAllWires;
        private NewGameSynthToolStripMenuItem m_tsmiAlign;
        private NewGameSynthToolStripMenuItem m_tsmiSpaceEvenly;
        private NewGameSynthToolStripMenuItem m_tsmiMoveToCenter;
        private NewGameSynthToolStripMenuItem m_tsmiCreateRandomPatch;
        private NewGameSynthToolStripMenuItem m_tsmiAddRandomRanges;
        private NewGameSynthToolStripMenuItem m_tsmiClearRandomRanges;
        private NewGameSynthToolStripMenuItem m_tsmiMatchGeneratorDurations;
        private NewGameSynthToolStripMenuItem m_tsmiOpenModularDocumentation;

        private Dictionary<ModuleType, NewGameSynthContextMenuStrip> m_newModuleContextMenus;
        private bool m_bAddingModuleFromQuickAccess = false;
        private NewGameSynthContextMenuStrip m_cmsWires;
        private NewGameSynthToolStripMenuItem m_tsmiDisconnectSingleWire;
        private NewGameSynthToolStripMenuItem m_tsmiDisconnectWiresFromPlug;

        private NewGameSynthContextMenuStrip m_cmsModule;
        private NewGameSynthToolStripMenuItem m_tsmiEnableOrDisable;
        private NewGameSynthToolStripMenuItem m_tsmiDisconnectWiresFromSelectedModule;
        private NewGameSynthToolStripMenuItem m_tsmiReadModuleDocumentation;
        
        private List<Tuple<Guid, PointF>> m_listSelectedModulesOriginalPositions;
        private List<Tuple<Guid, PointF>> m_listSelectedNotesOriginalPositions;

        private Cursor m_cursorModulePlug;
        private KeyInputMode m_keyInputMode;
        private KeyInputMode m_keyInputModeForEditContextMenu;
        private IContainer components;
        private ModulePatchingUtilityButtonsPanel m_pnlUtilityButtons;
        private ModuleSignalAnalyzer m_signalAnalyzer;
        private ModularTimeline m_timelineEditor;
        
        private Dictionary<Type, Keys> m_dicModuleShortcutKey;
        private Dictionary<Keys, NewGameSynthToolStripMenuItem> m_dicAddModuleToolStripMenuItem;

        private Dictionary<Keys, Action> m_dicShortcutMethodForKeyDown;
        private Dictionary<Keys, Action> m_dicShortcutMethodForEditContextKeyDown;
        private Dictionary<Keys, Action> m_dicShortcutMethodForModuleContext;
        private Point m_posOpenContextMenuStrip = Point.Empty;
        private ModuleElementRenderer m_moduleElementRenderer;
        private bool m_bShowToolTip;
        private String m_strFakeToolTipText = String.Empty;

        private List<Note> m_listCopySourceNotes;
        private List<ModuleInstance> m_listCopySourceModuleInstances;
        private List<RectangleF> m_listCopyDestinationGhostRectangles;
        private Cursor m_cursorCannotModuleCopy;
        /// <summary>
        /// When this has a value, OnPaint draws a ghost module body at this rectangle.
        /// </summary>
        private RectangleF? m_rectCancelAddingModule = null;

        /// <summary>
        /// Ghost instances built from the current drag payload. OnPaint draws them and OnDragDrop
        /// adds them, but only while m_bCanAddedByDragDrop is true.
        /// </summary>
        private List<ModuleInstance> m_listNewModuleInstancesByDrag;
        private bool m_bCanAddedByDragDrop;
        private bool m_bSkipConfirmMessageInCreateRandomPatch = false;
        private bool m_bEnabled = true;
        private bool m_bCancelModuleMovingMode;
        private bool m_bAddModuleFromShortCut;

        /// <summary>
        /// Created and started in OnLoad with a 16 ms interval, which is about 60 ticks per second.
        /// </summary>
        private Timer m_timer = null;

        private Boolean m_bMouseOverWire = false;
        private Cursor m_latestWireCursor;

        /// <summary>
        /// Opacity table with WIRESCOPE_WIDTH entries, filled once in the constructor.
        /// </summary>
        private int[] m_wireOpacities = new int[WIRESCOPE_WIDTH];

        private Cursor m_cursorMagnifier;
        private ModulePlug.PlugType m_wireType;
        private const int WIRESCOPE_WIDTH = 200;
        private const int WIRESCOPE_HEIGHT = 100;
        /// <summary>
        /// Public size for plugs. The hit tests also use it as the pen width, so a wire reacts to
        /// the mouse within a band PIN_SIZE wide around its outline.
        /// </summary>
        public const float PIN_SIZE = 10;

        //for shortcut key
        private const Keys HOT_KEY_CUT_SELECTED_MODULES = Keys.X;
        private const Keys HOT_KEY_COPY_SELECTED_MODULES = Keys.C;
        private const Keys HOT_KEY_PASTE_SELECTED_MODULES = Keys.V;
        private const Keys HOT_KEY_DELETE_SELECTED_MODULES = Keys.Delete;
        private const Keys HOT_KEY_SELECT_ALL_MODULES = Keys.A;
        private const Keys HOT_KEY_DESELECT_ALL_MODULES = Keys.D;

        private const Keys HOT_KEY_OPEN_EDIT_CONTEXTMENU = Keys.Apps;
        private const Keys HOT_KEY_GO_TO_ADD_MODULE_MODE = Keys.M;

        private const Keys HOT_KEY_MOVE_TO_ALL_MODULES_CENTER = Keys.Home;
        private const Keys HOT_KEY_CREATE_RANDOM_PATCH = Keys.P;
        private const Keys HOT_KEY_MATCH_DURATIONS = Keys.T;

        #endregion

        #region Properties

        /// <summary>
        /// Each zoom or pan setter rebuilds the matrix right away. None of them clamps the value or
        /// writes it to the patch's LevelOfZoom, which only the wheel handler does.
        /// </summary>
        public float ZoomX
        {
            get { return m_zoom.X; }
            set
            {
                m_zoom.X = value;
                UpdateTransformMatrix();
            }
        }

        public float ZoomY
        {
            get { return m_zoom.Y; }
            set
            {
                m_zoom.Y = value;
                UpdateTransformMatrix();
            }
        }

        public float PanX
        {
            get { return m_pan.X; }
            set
            {
                m_pan.X = value;
                UpdateTransformMatrix();
            }
        }

        public float PanY
        {
            get { return m_pan.Y; }
            set
            {
                m_pan.Y = value;
                UpdateTransformMatrix();
            }
        }

        /// <summary>
        /// Unlike the zoom and pan setters, this setter swaps the field without calling
        /// UpdateTransformMatrix.
        /// </summary>
        public Matrix Matrix
        {
            get { return m_matrix; }
            set { m_matrix = value; }
        }

        #endregion

        #region Events

        public event ModularPatchingPanelModuleSelectedEventHandler SelectedModules;
        public event ModularPatchingPanelPlugClickEventHandler PlugClick;
        /// <summary>
        /// Raised last in OnPaint, after the border, so subscribers draw on top of everything else.
        /// </summary>
        public event ModularPatchingPanelExtraPaintEventHandler ExtraPaint;
        public event ModularPatchingPanelModuleSelectedEventHandler OpenPropertiesWindow;
        public event ModularPatchingPanelPlugClickEventHandler OpenPlugPropertiesWindow;
        public event ModularPatchingPanelModuleSelectedEventHandler DeleteModules;
        public event ModularPatchingPanelEventHandler ChangeParameterDisplayingMode;
        public event ModularPatchingPanelModuleDurationMatchingEventHandler ModuleDurationMatching;
        public event ModularPatchingPanelModuleSelectedEventHandler ModuleEnabledChanged;

        public event ModularPatchingPanelUpdateRandomRangesEventHandler UpdateRandomRanges;

        #endregion

        #region Constructor

        public ModularPatchingPanel()
        {
            InitializeComponent();

            // Utility and analyzer backgrounds are 75% of BackColor on each channel, for example R
            // 200 becomes 150. OnLoad and OnBackColorChanged compute the same value again, so the
            // shade follows later colour changes.
            const float COLOR_SCALE = 0.75f;
            m_pnlUtilityButtons.BackColor = Color.FromArgb((int)(BackColor.R * COLOR_SCALE), (int)(BackColor.G * COLOR_SCALE), (int)(BackColor.B * COLOR_SCALE));
            m_signalAnalyzer.BackColor = m_pnlUtilityButtons.BackColor;
                        
            // store wire opacities.
            for (int i = 0; i < WIRESCOPE_WIDTH; i++)
            {
                // Sine over i = 0..199 covers 0..π, so the two ends are 0 and the middle is about
                // 1. The cube root then lifts low values: sin 0.125 becomes 0.5, which gives
                // opacity 127, while both ends stay at 0.
                float o = (float)Math.Sin(i * Math.PI / (WIRESCOPE_WIDTH - 1));
                o = (float)Math.Pow(o, 1.0f / 3.0f);
                m_wireOpacities[i] = (int)(o * 255);
            }
        }

        #endregion

        #region Events

        protected override void OnLoad(EventArgs e)
        {
            // The renderer is built here rather than in the constructor. It receives the two
            // plug-position dictionaries and m_matrix by reference, so later changes to those
            // objects reach it without any extra step.
            m_moduleElementRenderer = new ModuleElementRenderer(m_dicInputPlugPositions, m_dicOutputPlugPositions, PIN_SIZE, m_matrix);

            CreateAddModuleShortcutKeyDictionary();

            SetupEditContextMenu();
            SetupWiresContextMenu();
            SetupModuleContextMenu();
            SetupAudioAnalyzerContextMenu();
            SetupNewModuleContextMenus();

            SetupUtilityButtons();
            SetupSignalAnalyzer();
            SetupTimeline();

            //
            m_timer = new Timer();
            // Each tick runs m_timer_Tick, so Tick is wired up before Start.
            m_timer.Tick += m_timer_Tick;
            m_timer.Interval = 16;
            m_timer.Start();

            m_cursorModulePlug = CursorUtils.CreateCursorFromImage(Properties.Resources.CursorModulePlug, new System.Drawing.Size(-3, -7), false);
            m_cursorMagnifier = CursorUtils.CreateCursorFromImage(Properties.Resources.CursorMagnifier, new System.Drawing.Size(-15, -15), false);
            InitializeShortcutMethodDictionaries();

            const float COLOR_SCALE = 0.75f;
            m_pnlUtilityButtons.BackColor = Color.FromArgb((int)(BackColor.R * COLOR_SCALE), (int)(BackColor.G * COLOR_SCALE), (int)(BackColor.B * COLOR_SCALE));
            m_signalAnalyzer.BackColor = m_pnlUtilityButtons.BackColor;

            // Note text is left-aligned and vertically centred within its rectangle.
            m_noteStringFormat = new StringFormat();
            m_noteStringFormat.Alignment = StringAlignment.Near;
            m_noteStringFormat.LineAlignment = StringAlignment.Center;

            m_cursorCannotModuleCopy = CursorUtils.CreateCursorFromImage(Properties.Resources.CursorCannotModuleCopy, new System.Drawing.Size(-17, -17), false);

            // base.OnLoad runs last, so Load subscribers see the control after all of the setup
            // above.
            base.OnLoad(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The panel is fully repainted each time: it is cleared first, then notes are drawn
            // before modules so that modules paint over them.
            e.Graphics.Clear(BackColor);

            using (GraphicsPath path = new GraphicsPath())
            {
                SmoothingMode oldSmoothingMode = e.Graphics.SmoothingMode;

                ModularPatch modularPatch = Globals.Patch as ModularPatch;

                if (modularPatch != null)
                {
                    DrawNotes(modularPatch, e.Graphics, path);
                    // Enabling the utility buttons is re-evaluated on every paint from whether the
                    // patch has any modules.
                    m_pnlUtilityButtons.SetButtonsEnableByModuleCount(modularPatch.ModuleInstances.Count != 0);

                    // The id list returned by DrawAllModules feeds DrawAllConnections. The wires
                    // returned from that call are drawn by DrawWires after DrawModules, so items
                    // drawn later cover those drawn earlier.
                    var listMovingModuleIds = DrawAllModules(modularPatch, e.Graphics, path);

                    var listMovingWires = DrawAllConnections(modularPatch, e.Graphics, path, listMovingModuleIds);

                    DrawModules(modularPatch, e.Graphics, path, listMovingModuleIds);

                    DrawWires(e.Graphics, path, listMovingWires);
                }

                // Floating-wire and signal-analyzer drawing runs even when the current patch is
                // not modular.
                DrawFloatingWire(e.Graphics, path);
                DrawSignalAnalyzerWires(e.Graphics);

                e.Graphics.SmoothingMode = SmoothingMode.Default;
                //ドラッグ直後、ドラッグは効いているけど、まだ移動モードではない場合に表示
                if (m_editingMode == EditingMode.MovingModule &&  this.Cursor.Equals(m_cursorCannotModuleCopy) && m_listCopyDestinationGhostRectangles != null)
                {
                    foreach (var rectangle in m_listCopyDestinationGhostRectangles)
                    {
                        m_moduleElementRenderer.DrawGhostModuleBody(e.Graphics, path, rectangle);
                    }
                }

                if (m_rectCancelAddingModule != null)
                {
                    m_moduleElementRenderer.DrawGhostModuleBody(e.Graphics, path, m_rectCancelAddingModule.Value);
                }

                if (m_bCanAddedByDragDrop)
                {
                    foreach (var instance in m_listNewModuleInstancesByDrag)
                    {
                        m_moduleElementRenderer.DrawGhostModuleBody(e.Graphics, path, instance.GetBounds());
                    }
                }
            }

            // The selection rectangle, the tool tip and the border are drawn outside the path
            // block. The tool tip is skipped during block selection.
            DrawBlockSelectionRectangle(e.Graphics);

            if (m_editingMode != EditingMode.Selecting)
            {
                DrawFakeToolTip(e.Graphics);
            }

            DrawBorder(e.Graphics);

            if (ExtraPaint != null)
            {
                ExtraPaint(this, e);
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (!m_bEnabled)
            {
                base.OnMouseWheel(e);
                return;
            }

            // Math.Sign keeps only the wheel direction, whatever the Delta size. From 1.8, a step
            // up gives 2.0, which meets the maximum and stays 2.0; from 0.2, a step down gives 0,
            // which is raised back to 0.2.
            m_zoom.X += ZOOM_INCREMENT * Math.Sign(e.Delta);
            if (m_zoom.X < ZOOM_MINIMUM)
            {
                m_zoom.X = ZOOM_MINIMUM;
            }
            else if (m_zoom.X >= ZOOM_MAXIMUM)
            {
                m_zoom.X = ZOOM_MAXIMUM;
            }

            // Y copies X, so zooming with the wheel is always uniform.
            m_zoom.Y = m_zoom.X;

            UpdateTransformMatrix();

            ModularPatch modularPatch = Globals.Patch as ModularPatch;
            if (modularPatch == null)
            {
                Refresh();
                base.OnMouseWheel(e);
                return;
            }
            // Without a modular patch there are no notes or stored zoom to update. Note rectangles
            // are cleared so that they get measured again at the new zoom.
            foreach (Note note in modularPatch.Notes)
            {
                note.Rectangle = RectangleF.Empty;
            }

            Refresh();

            // Only the X zoom is stored in the patch. This happens after the repaint.
            modularPatch.LevelOfZoom = m_zoom.X;

            base.OnMouseWheel(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (!m_bEnabled)
            {
                base.OnMouseUp(e);
                return;
            }

            // While a context menu is active, this handler returns without calling base.OnMouseUp.
            if (m_bContextMenu)
            {
                return;
            }

            ModularPatch modularPatch = Globals.Patch as ModularPatch; 
            
            if (modularPatch == null)
            {
                return;
            }            

            switch (m_editingMode)
            {
                case EditingMode.MovingModule:
                    MouseUpForMovingModuleMode(modularPatch);
                    break;
                case EditingMode.Normal:
                    MouseUpForNormalMode(e.Location);
                    break;
                case EditingMode.Selecting:
                    MouseUpForSelectingMode(modularPatch);
                    break;
                case EditingMode.Wiring:
                    MouseUpWiringMode(modularPatch);
                    break;
            }

            // The panel repaints after every mode handler, so any state a handler changed shows at
            // once.
            Refresh();

            base.OnMouseUp(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!m_bEnabled)
            {
                base.OnMouseDown(e);
                return;
            }

            if (m_bContextMenu)
            {
                base.OnMouseDown(e);
                return;
            }

            // Taking focus here lets later key presses reach OnPreviewKeyDown and OnKeyDown on
            // this control.
            Focus();

            ModularPatch modularPatch = Globals.Patch as ModularPatch;
            if (modularPatch == null)
            {
                base.OnMouseDown(e);
                return;
            }

            // The element under the mouse is resolved once and shared by both buttons. The
            // right-button path gets only the module id and the two plug names.
            var idPlugNames = GetElementUnderMouse(modularPatch);

            switch (e.Button)
            {
                case MouseButtons.Left:
                    DownMouseLeftButton(modularPatch, idPlugNames, e);
                    break;
                case MouseButtons.Right:
                    DownMouseRightButton(modularPatch, idPlugNames.ModuleId, idPlugNames.InputPlugName, idPlugNames.OutputPlugName);
                    break;
            }

            base.OnMouseDown(e);
        }

        /// <summary>
        /// 指定した場所にワイヤーがあるかを確認して、ExaminedWireに値を格納する。
        /// </summary>
        /// <param name="patch">モジュラー</param>
        /// <param name="point">マウス位置</param>
        private void GetWireUnderMouse(ref ModularPatch patch, Point point)
        {
            // The first wire whose path contains the point, or whose outline drawn with a
            // PIN_SIZE-wide pen contains it, wins. If no wire matches, the examined wire and
            // m_bMouseOverWire are left as they were.
            foreach (Wire wire in patch.Wires)
            {
                if (wire.WirePath.IsVisible(point) || wire.WirePath.IsOutlineVisible(point, new Pen(Color.Black, PIN_SIZE)))
                {
                    patch.SetExaminedWire(wire);
                    // The wire's type comes from its source module's output plug, found by
                    // SourceModule and SourcePlug.
                    m_wireType = patch.ModuleInstances[wire.SourceModule].Module.Outputs[wire.SourcePlug].Type;
                    m_bMouseOverWire = true;
                    return;
                }
            }

        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            ModularPatch modularPatch = Globals.Patch as ModularPatch;
            if (modularPatch == null)
            {
                return;
            }

            // While disabled, only wire hover is tracked. A hit returns at once without calling
            // base; a miss clears the examined wire and the hover flag and restores the default
            // cursor.
            if (!m_bEnabled)
            {
                foreach (Wire wire in modularPatch.Wires)
                {
                    if (wire.WirePath.IsVisible(e.Location) || wire.WirePath.IsOutlineVisible(e.Location, new Pen(Color.Black, PIN_SIZE)))
                    {
                        modularPatch.SetExaminedWire(wire);
                        m_wireType = modularPatch.ModuleInstances[wire.SourceModule].Module.Outputs[wire.SourcePlug].Type;
                        m_bMouseOverWire = true;
                        return;
                    }
                }
                modularPatch.SetExaminedWire(null);
                m_bMouseOverWire = false;
                Cursor = Cursors.Default;
                base.OnMouseMove(e);
                return;
            }

            if (m_bContextMenu)
            {
                return;
            }

            var idPlugNames = GetElementUnderMouse(modularPatch);

            switch (m_editingMode)
            {
                case EditingMode.MovingModule:
                    MouseMoveForMovingModuleMode(modularPatch, idPlugNames);
                    break;
                case EditingMode.Normal:
                    MouseMoveForNormalMode(e.Location, idPlugNames);
                    break;
                case EditingMode.Selecting:
                    MouseMoveForSelectingMode(e.Location);
                    break;
                case EditingMode.Wiring:
                    MouseMoveForWiringMode(modularPatch, idPlugNames);
                    break;
            }

            // A tool tip may have been displayed or hidden by the
            // code above. If so, we need to repaint the modular 
            // patch panel.
            bool bOldShowToolTip = m_bShowToolTip;
            ShowFakeToolTip(idPlugNames.InputPlugName, idPlugNames.OutputPlugName);
            // A repaint happens during a left-button drag, while a tool tip is showing, or just
            // after one was hidden. Plain moves that change none of these skip it.
            if (e.Button == MouseButtons.Left || m_bShowToolTip || (bOldShowToolTip && !m_bShowToolTip))
            {
                Refresh();
            }

            base.OnMouseMove(e);
        }

        protected override void OnResize(EventArgs e)
        {
            Refresh();
            base.OnResize(e);
        }

        //これがないと、KeyDownが動作しない。
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Unmodified G, P, C, L and O open the new-module menu for a module type. M and N do
            // nothing here.
            switch (e.KeyCode)
            {
                case Keys.G:
                    ShowNewModuleContextMenu(ModuleType.AudioGenerator, ref e);
                    
                    break;

                case Keys.P:
                    ShowNewModuleContextMenu(ModuleType.AudioProcessor, ref e);
                    break;

                case Keys.C:
                    ShowNewModuleContextMenu(ModuleType.ControlGenerator, ref e);
                    break;

                case Keys.L:
                    ShowNewModuleContextMenu(ModuleType.EventGenerator, ref e);
                    break;

                case Keys.O:
                    ShowNewModuleContextMenu(ModuleType.Output, ref e);
                    break;

                case Keys.M:
                    break;
                case Keys.N:
                    break;
            }

            // Return during wiring calls AutoConnectToNearestPlug instead of CheckKeyInput. For
            // every other key, CheckKeyInput still runs after the menu keys above, getting e with
            // Handled already set when a menu was opened.
            if (m_editingMode == EditingMode.Wiring && e.KeyCode == Keys.Return)
            {
                AutoConnectToNearestPlug();
            }
            else
            {
                CheckKeyInput(ref e);
            }


            base.OnKeyDown(e);
        }

        // This method is necessary to capture Tab and the
        // other arrow keys, which would normally not be
        // registered by OnKeyUp anyway.
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            // All keys start as input keys, and every branch that does not consume its key sets
            // IsInputKey back to false.
            e.IsInputKey = true;
            switch (e.KeyCode)
            {
                case Keys.Space:
                    // Space drops any mode back to Normal. Unlike CancelWiringMode, it leaves the
                    // signal analyzer's floating wire flag unchanged.
                    m_editingMode = EditingMode.Normal;
                    Cursor = Cursors.Default;
                    e.IsInputKey = false;
                    break;

                case Keys.Tab:
                    // Ctrl+Tab raises ChangeParameterDisplayingMode. A plain Tab is not claimed,
                    // so normal focus movement goes on.
                    if (e.Control)
                    {
                        if (ChangeParameterDisplayingMode != null)
                        {
                            ChangeParameterDisplayingMode(this);
                        }
                    }
                    else
                    {
                        e.IsInputKey = false;
                    }
                    break;

                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    // Arrow keys move elements only while the panel is enabled, but they stay
                    // marked as input keys even when disabled.
                    if (m_bEnabled)
                    {
                        MovingByKeysWrapper(e.KeyCode);
                    }
                    break;

                default:
                    e.IsInputKey = false;
                    break;
            }

            base.OnPreviewKeyDown(e);
        }

        private void ShowNewModuleContextMenu(ModuleType type, ref KeyEventArgs e)
        {
            // The menu opens only for a key with no modifier and when no key input mode is active.
            // Suppressing the key press stops it from reaching other handlers. The screen position
            // is recorded in m_posOpenContextMenuStrip, and selecting the first item lets keyboard
            // navigation start there.
            if (e.Modifiers == Keys.None && m_keyInputMode == KeyInputMode.None)
            {
                e.SuppressKeyPress = true;
                e.Handled = true;
                m_editingMode = EditingMode.Normal;
                m_posOpenContextMenuStrip = Control.MousePosition;
                m_newModuleContextMenus[type].Items[0].Select();
                m_newModuleContextMenus[type].Show(Control.MousePosition);
            }

            
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (!m_bEnabled)
            {
                base.OnMouseDoubleClick(e);
                return;
            }

            if (m_bContextMenu)
            {
                base.OnMouseDoubleClick(e);
                return;
            }

            Focus();

            ModularPatch modularPatch = Globals.Patch as ModularPatch;
            if (modularPatch == null)
            {
                base.OnMouseDoubleClick(e);
                return;
            }

            var idPlugNames = GetElementUnderMouse(modularPatch);

            // Only a left double-click has an action. The right button is accepted and ignored.
            switch (e.Button)
            {
                case MouseButtons.Left:
                    DoubleClickMouseLeftButton(modularPatch, idPlugNames, e);
                    break;
                case MouseButtons.Right:
                    break;
            }

            base.OnMouseDoubleClick(e);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            // Same 75% scaling as in the constructor, so the child panels follow theme changes.
            const Single COLOR_SCALE = 0.75f;
            m_pnlUtilityButtons.BackColor = System.Drawing.Color.FromArgb((Int32)(this.BackColor.R * COLOR_SCALE), (Int32)(this.BackColor.G * COLOR_SCALE), (Int32)(this.BackColor.B * COLOR_SCALE));
            m_signalAnalyzer.BackColor = m_pnlUtilityButtons.BackColor;

            base.OnBackColorChanged(e);
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            // The ghost list and the drop flag are reset on every entry, so nothing from an
            // earlier drag is kept.
            m_listNewModuleInstancesByDrag = new List<ModuleInstance>();
            m_bCanAddedByDragDrop = false;
            object dropData;
            // GetDropData sorts the payload into a source type and outputs the data. Named
            // parameter sources are cast to string, and wave files to string[].
            DropSources sourceType = GetDropData(e.Data, out dropData);
            if (sourceType != DropSources.CannotDrop)
            {
                e.Effect = DragDropEffects.Copy;
                m_bCanAddedByDragDrop = true;
                ModuleInstance moduleInstance = null;

                switch (sourceType)
                {
                    case DropSources.AutomationCurve:
                        moduleInstance = GetGameSynthParameterModuleInstance(typeof(AutomationCurveInput), (string)dropData);
                        break;

                    case DropSources.Event:
                        moduleInstance = GetGameSynthParameterModuleInstance(typeof(EventOutput), (string)dropData);
                        break;

                    case DropSources.MetaParameter:
                        moduleInstance = GetGameSynthParameterModuleInstance(typeof(MetaParameterInput), (string)dropData);
                        break;

                    case DropSources.WaveFiles:
                        moduleInstance = GetSamplePalyerOrGranularPlayerModuleInstance((string[])dropData);
                        break;
                }

                // A null instance is skipped. The flag and the Copy effect stay set, though, so
                // the ghost list can be empty while a drop is still allowed.
                if (moduleInstance != null)
                {
                    m_listNewModuleInstancesByDrag.Add(moduleInstance);
                }
                UpdateModuleInstancePositionByDrag();
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
            base.OnDragEnter(e);
        }

        

        protected override void OnDragLeave(EventArgs e)
        {
            m_listNewModuleInstancesByDrag = new List<ModuleInstance>();
            m_bCanAddedByDragDrop = false;
            Refresh();
            base.OnDragLeave(e);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            if (m_bCanAddedByDragDrop)
            {
                UpdateModuleInstancePositionByDrag();

                // If any ghost's bounds overlap an existing module, the effect becomes None for
                // this position. OnDragDrop does not check overlap again.
                bool bCanPutTheModule = true;

                foreach (var instance in m_listNewModuleInstancesByDrag)
                {
                    if (IsOverlappingWithModule(instance.GetBounds()))
                    {
                        bCanPutTheModule = false;
                        break;
                    }
                }

                if (bCanPutTheModule)
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }

            // Don't forget to call base method (especially for existing controls)
            base.OnDragOver(e);
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            if (m_bCanAddedByDragDrop)
            {
                // Each ghost is added to the patch, and its pin positions are saved from its
                // current bounds. Everything is then deselected by calling the menu handler with a
                // null sender.
                foreach (var instance in m_listNewModuleInstancesByDrag)
                {
                    AddModuleInstance(instance);
                    SavePinPosition(instance, instance.GetBounds());
                }
                m_tsmiDeselectAll_Click(null, EventArgs.Empty);
                ModularPatch modularPatch = Globals.Patch as ModularPatch;
                if (modularPatch != null && modularPatch.ModuleInstances.Count != 0)
                {
                    m_pnlUtilityButtons.SetButtonsEnableByModuleCount(true);
                }
                // Marks the patch as modified once after all dropped modules are added.
                RaiseIsModifiedFlag(false);
            }

            // The list is set to null here, while OnDragLeave uses an empty list. OnPaint reads it
            // only when m_bCanAddedByDragDrop is true, which is now false.
            m_bCanAddedByDragDrop = false;
            m_listNewModuleInstancesByDrag = null;
            Refresh();
            base.OnDragDrop(e);
        }

        #endregion

        #region Members

        public void CancelWiringMode()
        {
            // Does nothing when the current patch is not modular. Otherwise it leaves wiring mode,
            // hides the analyzer's floating wire and repaints.
            ModularPatch modularPatch = Globals.Patch as ModularPatch;
            if (modularPatch != null)
            {
                m_editingMode = EditingMode.Normal;
                m_signalAnalyzer.DrawFloatingWire = false;
                Cursor = Cursors.Default;
                Refresh();
            }
        }

        public void SetEnabled(bool enabled)
        {
            // The utility buttons follow the enabled state directly. When disabling, the hover
            // flag is cleared and the wire under the cursor, converted to client coordinates, is
            // checked again, so hover state is right before the mouse moves.
            m_pnlUtilityButtons.Enabled = enabled;
            m_bEnabled = enabled;
            if (!m_bEnabled)
            {
                ModularPatch modularPatch = Globals.Patch as ModularPatch;
                m_bMouseOverWire = false;
                GetWireUnderMouse(ref modularPatch, this.PointToClient(Cursor.Position));
            }
        }

        #endregion
    }
}
