/*
 * Runs the main window of a sound-design tool. It draws the whole interface into an off-screen
 * bitmap and pushes it to a per-pixel-alpha layered window, then hit-tests mouse and keyboard
 * input against regions recorded during drawing. It also drives playback, randomization, rendering
 * and undo of the selected sound's DSP parameters. State is split between shared globals
 * (categories, sounds, playback engine, undo manager, visualizer) and fields here that track the
 * current category and sound, hover and slider-drag state, and parameter snapshots. DrawForm must
 * run before any hit test that reads ClickZones or SectionZones, because drawing rebuilds those
 * regions. Play, RandomPlay, Snap, Render and Edit each copy the DSP parameters into the synth
 * patch before it sounds or renders, and snapshot dictionaries keyed "section:parameter" let
 * random and snapshot operations put the user's values back afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using DSP_SciFi.Win32;
using GameSynth;
using GameSynth.Data;
using GameSynth.DSP;
using GameSynth.Export.DSPSeriesExporter;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace DSP_SciFi
{
    /// <summary>
    /// Borderless layered window whose visible content comes from the bitmaps DrawForm builds and
    /// SetBits pushes.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Adds WS_EX_LAYERED to the extended style when the window handle is created. SetBits
        /// depends on this flag, because UpdateLayeredWindow only accepts a layered window; with
        /// it, the form's look and shape come from the pushed bitmaps rather than from ordinary
        /// painting.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x80000;      // Make it a layered window WS_EX_LAYERED = 0x80000
                return cp;
            }
        }

        /// <summary>
        /// Set when licensing fails in MainForm_Shown; it lets ConfirmClose return true without
        /// showing the confirmation box.
        /// </summary>
        private bool        m_bLicenseError = false;
        /// <summary>
        /// Any argument containing .scifi, compared case-insensitively, is stored here; with
        /// several such arguments the last one wins. MainForm_Load loads it at the end of start-up.
        /// </summary>
        private string      m_startUpFilePath = null;   // Double-click start up. File path of the loaded file

        /// <summary>
        /// Ctrl state as reported by the most recent KeyDown or KeyUp; the KeyUp switch reads it to
        /// choose between the plain and the Ctrl variant of each shortcut.
        /// </summary>
        private bool        m_bPressCtrl = false;
        /// <summary>
        /// Full background image; its width and height become the form's size in MainForm_Load, so
        /// every frame SetBits pushes has exactly this size.
        /// </summary>
        private Bitmap                 m_background;
        /// <summary>
        /// Shadow layer drawn after the sound picture and text but before the buttons, so it lies
        /// over the former and under the latter.
        /// </summary>
        private Bitmap                 m_shadows;
        /// <summary>
        /// Arrow drawn centred under the label of the selected section tab.
        /// </summary>
        private Bitmap m_bmpTabArrow = (Bitmap)DSPSciFi.Properties.Resources.ResourceManager.GetObject("SF_MAIN_TABARROW_PICT");
        /// <summary>
        /// The three slider thumb images, picked by GetThumbBitmap from each parameter's
        /// ThumbState.
        /// </summary>
        private Bitmap m_bmpKnobNormal = (Bitmap)DSPSciFi.Properties.Resources.ResourceManager.GetObject("SF_MAIN_KNOB_BTN_NORMAL");
        private Bitmap m_bmpKnobHover = (Bitmap)DSPSciFi.Properties.Resources.ResourceManager.GetObject("SF_MAIN_KNOB_BTN_HOVER");
        private Bitmap m_bmpKnobSelected = (Bitmap)DSPSciFi.Properties.Resources.ResourceManager.GetObject("SF_MAIN_KNOB_BTN_SELECTED");
        /// <summary>
        /// Random-range toggle images for enum parameters: the normal image when Range is 0, the
        /// selected one for any other Range.
        /// </summary>
        private Bitmap m_bmpRandomNormal = (Bitmap)DSPSciFi.Properties.Resources.ResourceManager.GetObject("SF_MAIN_RANDOMIZE_BTN_NORMAL");
        private Bitmap m_bmpRandomSelected = (Bitmap)DSPSciFi.Properties.Resources.ResourceManager.GetObject("SF_MAIN_RANDOMIZE_BTN_SELECTED");
        /// <summary>
        /// Folder of the running assembly, without a trailing separator; Manual builds the PDF path
        /// from it.
        /// </summary>
        private string              m_exeFolder = "";

        /// <summary>
        /// Client-space point of the last mouse press. Window dragging moves the form by the
        /// cursor's offset from this point, and because the form moves along with the cursor the
        /// point stays valid without being updated.
        /// </summary>
        private Point m_formLastPoint = new Point();
        /// <summary>
        /// True from a press on empty background until the release; MouseMove moves the window only
        /// while this is set and no other region has handled the move first.
        /// </summary>
        private bool m_bMovingWindow = false;
        /// <summary>
        /// All command buttons in creation order; the list index is the buttonIndex used by hover
        /// tracking and by IsOverCommandButton.
        /// </summary>
        private List<SFCommandButton> m_commandButtons = new List<SFCommandButton>();

        /// <summary>
        /// Index into Globals.Categories of the category whose sounds are shown.
        /// </summary>
        private int m_category = 0;
        /// <summary>
        /// Kept equal to m_category by SelectCategory; hover code skips this index, so the selected
        /// category never shows a hover state.
        /// </summary>
        private int m_lastSelectedCategory;
        /// <summary>
        /// Index of the shown sound inside the current category. SelectSound and SelectCategory
        /// keep it in step with that category's SelectedSound, and most drawing and editing code
        /// reaches the patch through it.
        /// </summary>
        private int m_lastSelectedSound;
        /// <summary>
        /// Indices of the category, sound and command button currently marked Hover, or -1 for
        /// none; MouseMove compares against them so it redraws only when the hovered item actually
        /// changes.
        /// </summary>
        private int m_lastCategoryHover = -1;
        private int m_lastSoundHover = -1;
        private int m_lastSelectedCmdButton = -1;
        private int m_lastCmdButtonHover = -1;
        /// <summary>
        /// Slider parameter whose thumb is shown in hover state, or null when none is.
        /// </summary>
        private DSPParameter m_lastParamHover = null;

        /// <summary>
        /// Number of files Render writes in one run. RenderUp and RenderDown keep it in 1..20, and
        /// DrawForm shows it as two digit images.
        /// </summary>
        private int m_numFilesToRender = 1;

        /// <summary>
        /// Selects which number blinks at the start of the selection animation: the category number
        /// or the sound number.
        /// </summary>
        private enum AnimSource
        {
            Category,
            Sound
        }

        /// <summary>
        /// Milliseconds since the selection animation started, or -1 when no animation runs. The
        /// timings below use the same unit: the number blinks in 65 ms periods during the first 260
        /// ms; the line grows from 260 to 460; the picture slides and fades in from 260 to 660; the
        /// name fades in from 260 to 360. The timer stops after 660.
        /// </summary>
        private int m_animTime = -1;
        private int m_animDuration = 660;
        private float m_blinkingPeriod = 65;
        private float m_lineAnimStart = 260;
        private float m_lineAnimDuration = 200;
        private float m_slideAnimStart = 260;
        private float m_slideAnimDuration = 400;
        private int m_slideAnimAmount = 160;
        private float m_nameAnimStart = 260;
        private float m_nameAnimDuration = 100;
        /// <summary>
        /// Ticks every 16 ms while the selection animation runs, and each tick redraws the form.
        /// </summary>
        private System.Windows.Forms.Timer m_animTimer;
        /// <summary>
        /// Environment.TickCount at the moment the animation was started; elapsed time is measured
        /// from it.
        /// </summary>
        private int m_animStart;
        private AnimSource m_animSource;

        /// <summary>
        /// Layout of the parameter panel, in form pixels. The tab row starts at (555,163) and is 35
        /// high; the box below it is 400 wide and 304 high, so its corners sit at x 555 and 955 and
        /// at y 198 and 502. Parameter rows start 30 px above m_paramY and are 50 px apart, and
        /// enum buttons have 10 px inner padding and 10 px gaps.
        /// </summary>
        private const int m_tabX = 555;
        private const int m_tabY = 163;
        private const int m_tabHeight = 304;
        private const int m_tabWidth = 400;
        private const int m_tabBorderX = 15;
        private const int m_tabTopHeight = 35;
        private const int m_paramX = 570;
        private const int m_paramY = 233;
        private const int m_paramYSpace = 50;
        private const int m_enumXSpace = 10;
        private const int m_enumBorderX = 10;
        /// <summary>
        /// Per-user data folder under the local application data directory; the path ends with a
        /// directory separator.
        /// </summary>
        public static readonly string DSPSCIFI_DATA_FOLDER = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar + "cylerel" + Path.DirectorySeparatorChar + "DSP Sci-Fi" + Path.DirectorySeparatorChar;

        /// <summary>
        /// Gesture state after a press on a slider thumb. It stays Iddle until the mouse moves past
        /// a threshold, then becomes SettingValue for a horizontal drag or SettingRange for a
        /// vertical one.
        /// </summary>
        private enum SliderAction
        {
            Iddle,
            SettingValue,
            SettingRange
        }
        /// <summary>
        /// Thresholds in pixels. A vertical move over 5 px starts range editing; otherwise a
        /// horizontal move over 10 px starts value editing. A vertical drag of 200 px changes the
        /// random range by its full 0..1 span.
        /// </summary>
        private const int m_sliderRangeThreshold = 5;
        private const int m_sliderValueThreshold = 10;
        private const int m_sliderYSpread = 200;
        private SliderAction m_sliderAction = SliderAction.Iddle;
        /// <summary>
        /// Mouse position of the thumb press. Point.Empty means no thumb press is in progress,
        /// which is how MouseMove tells a drag from plain movement.
        /// </summary>
        private Point m_sliderAnchorPoint = Point.Empty;
        /// <summary>
        /// Parameter being edited, with its Range and Value at press time; these serve as the base
        /// of the drag and as the old values recorded for undo on release.
        /// </summary>
        private DSPParameter m_sliderEdited = null;
        private float m_sliderInitialRange;
        private float m_sliderInitialValue;

        /// <summary>
        /// True while a randomized playback is sounding; DisplaySectionParameters then centres each
        /// range band on the value stored before randomizing.
        /// </summary>
        private bool m_bIsPlayingRandom = false;
        private bool m_bRandomPlayAborted = false;

        /// <summary>
        /// Parameter snapshots keyed "section:parameter". They hold the values before a random play
        /// or batch render, the values before a snap, and the values of the last playback, which
        /// Keep and Snap reuse.
        /// </summary>
        private Dictionary<string, float> m_valuesBeforeRandomPlay;
        private Dictionary<string, float> m_valuesBeforeSnap;
        private Dictionary<string, float> m_latestPlayValues;
        /// <summary>
        /// Name of the sound whose values are stored in m_latestPlayValues, set by
        /// BackupParameterValues; Keep does nothing when this differs from the shown sound.
        /// </summary>
        private string m_latestPlayedSound = "";

        /// <summary>
        /// Digit images 0 to 9, indexed by digit value when the render count is drawn.
        /// </summary>
        private Bitmap[] m_numberBitmaps;

        /// <summary>
        /// Set once GetRenderingDuration has shown its dialog. It is cleared before each render
        /// operation, so a multi-file render asks for the duration only once.
        /// </summary>
        private bool m_bDurationRequested = false;

        /// <summary>
        /// Drives the visualizer's after-playback animation at the same 16 ms rate as the selection
        /// animation.
        /// </summary>
        private System.Windows.Forms.Timer m_visuTimer;
        private bool m_bVisuResetAnimation = false;

        private Bitmap m_bmpPreviousMain;

        private System.ComponentModel.IContainer components;

        public int NumFilesToRender
        {
            get { return m_numFilesToRender; }
            set { m_numFilesToRender = value; }
        }

        public bool DurationRequested
        {
            get { return m_bDurationRequested; }
            set { m_bDurationRequested = value; }
        }

        // Constructors
        public MainForm(string[] commandLineArg)
        {
            // Cuts the assembly path at its last separator to get its folder, so a/b/app.exe gives
            // a/b.
            m_exeFolder = Globals.Assembly.Location.Substring(0, Globals.Assembly.Location.LastIndexOf(Path.DirectorySeparatorChar));

            // With UserPaint and double buffering, WinForms paints nothing of its own; what
            // appears on screen comes from SetBits.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            InitializeComponent();
            // Hands SelectPatchSection to the undo manager, so undo and redo can select a
            // category, sound and section through this form.
            Globals.UndoManager.SelectPatchSectionMethod = SelectPatchSection;

            // Any argument containing .scifi, whatever its case, becomes the start-up file.
            foreach (String arg in commandLineArg)
            {
                if (arg.ToLower().Contains(".scifi"))
                {
                    m_startUpFilePath = arg;
                }
            }
        }

        /// <summary>
        /// Runs when the window is first shown. It checks the license before anything else and
        /// closes the form when the check fails; the error flag lets ConfirmClose skip its
        /// question.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            if (Program.Licensing.ObtainLicense() != tsugiLicensing.LicensingResult.Success)
            {
                m_bLicenseError = true;
                Close();
                return;
            }

            // While visualizers are unlocked in the settings, a message box is shown at each
            // start-up.
            if (Globals.VisualizersUnlocked)
            {
                SFMessageBox msgBox = new SFMessageBox(TextManager.Get(SFText.QUOTES_ALLREAD), SFMessageBox.ConfirmWindowButtons.OK);
                msgBox.Size = new Size(300, 100);
                DropShadowForm frmMsgBox = new DropShadowForm(DropShadowForm.MessageType.Message, msgBox, TextManager.Get(SFText.ERROR));
                frmMsgBox.ShowDialog();
            }
        }

        /// <summary>
        /// Prepares everything DrawForm and the input handlers need, and the order of steps
        /// matters. The audio engine must run before any playback, bitmaps and click zones must
        /// exist before the first draw, and m_animTimer must be created before
        /// StartSoundSelectionAnimation uses it.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Category settings
            m_category = (int)Globals.Settings.DefaultCategory;
            m_lastSelectedCategory = m_category;

            // Start audio engine
            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Starting audio engine.");

            // Copies this program's sample rate into the synth library's settings, since the
            // engine is started with that value.
            GameSynth.Globals.Settings.SampleRate = Globals.Settings.SampleRate;

            // Keeps trying to start the engine until it succeeds. Each failure shows a Retry/Exit
            // box; choosing exit (DialogResult.No) cancels, closes the form and skips the rest of
            // the load.
            while (!Globals.Playback.Start(GameSynth.Globals.Settings.SampleRate, GameSynth.Globals.Settings.FramesPerBuffer))
            {
                SFMessageBox msgBox = new SFMessageBox(TextManager.Get(SFText.ERROR_NOAUDIO), SFMessageBox.ConfirmWindowButtons.RetryExit);
                msgBox.Size = new Size(340, 100);
                DropShadowForm frmMsgBox = new DropShadowForm(DropShadowForm.MessageType.Error, msgBox, TextManager.Get(SFText.ERROR));
                frmMsgBox.TopMost = true;

                if (frmMsgBox.ShowDialog() == DialogResult.No)
                {
                    DialogResult = DialogResult.Cancel;
                    this.Close();
                    return;
                }
            }

            // Main components

            m_numberBitmaps = new Bitmap[10];
            // Slot i holds the image for digit i, which DrawForm relies on when it subtracts '0'
            // from each character of the count.
            m_numberBitmaps[0] = DSPSciFi.Properties.Resources.SF_MAIN_RENDERNUM0_NUM;
            m_numberBitmaps[1] = DSPSciFi.Properties.Resources.SF_MAIN_RENDERNUM1_NUM;
            m_numberBitmaps[2] = DSPSciFi.Properties.Resources.SF_MAIN_RENDERNUM2_NUM;
            m_numberBitmaps[3] = DSPSciFi.Properties.Resources.SF_MAIN_RENDERNUM3_NUM;
            m_numberBitmaps[4] = DSPSciFi.Properties.Resources.SF_MAIN_RENDERNUM4_NUM;
            m_numberBitmaps[5] = DSPSciFi.Properties.Resources.SF_MAIN_RENDERNUM5_NUM;
            m_numberBitmaps[6] = DSPSciFi.Properties.Resources.SF_MAIN_RENDERNUM6_NUM;
            m_numberBitmaps[7] = DSPSciFi.Properties.Resources.SF_MAIN_RENDERNUM7_NUM;
            m_numberBitmaps[8] = DSPSciFi.Properties.Resources.SF_MAIN_RENDERNUM8_NUM;
            m_numberBitmaps[9] = DSPSciFi.Properties.Resources.SF_MAIN_RENDERNUM9_NUM;

            m_background = DSPSciFi.Properties.Resources.SF_MAIN_BACKGROUND_BKGND;

            // Store shadows separetely
            m_shadows = DSPSciFi.Properties.Resources.SF_MAIN_SHADOW_BKGND;

            // Initialize window parameters
            this.BackColor = Color.Transparent;
            this.FormBorderStyle = FormBorderStyle.None;
            // The form takes the background's size, so each bitmap SetBits pushes covers the form
            // exactly.
            this.Width = m_background.Width;
            this.Height = m_background.Height;
            // Sound zones and command buttons are created here, before the first draw or mouse
            // event can use them.
            CreateClickableZones();
            AddCommandButtons();

            // Start animation value
            m_animTimer = new Timer();
            m_animTimer.Interval = 16; // 16ms => 60fps
            m_animTimer.Tick += new EventHandler(AnimTimer_Tick);

            // Start animation
            m_animTime = 0;
            // Starts the blinking of the category number; m_animTime stays -1 until the first
            // tick.
            StartSoundSelectionAnimation(AnimSource.Category);

            // Initialisation
            Globals.Categories[m_category].State = Category.CategoryState.Selected;

            // Check drag and drop double-click
            if (m_startUpFilePath != null)
            {
                // A file given on the command line is loaded and drawn only now that the form is
                // fully prepared.
                LoadPatch(m_startUpFilePath);
                DrawForm();
            }

            // Created disabled; StartSoundFinishedAnimation enables it when a sound stops.
            m_visuTimer = new Timer();
            m_visuTimer.Enabled = false;
            m_visuTimer.Tick += new EventHandler(m_visuTimer_Tick);
            m_visuTimer.Interval = 16; // idem animTimer
        }

        /// <summary>
        /// Stops sound according to the engine's current mode: playback mode uses Stop, while synth
        /// modes, including fading out, stop immediately. It then marks the patch as not playing,
        /// saves the settings and disposes shared brushes and bitmaps that DrawForm uses, so
        /// nothing may be drawn after this runs.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Stopping audio engine.");

            // Unload patch file
            if (Globals.Playback.EngineMode == Playback.Mode.PlayBack)
            {
                Globals.Playback.Stop();
            }
            else if (
                     ((Globals.Playback.EngineMode == Playback.Mode.Synth) ||
                     (Globals.Playback.EngineMode == Playback.Mode.SynthFadeOut)))
            {
                Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
            }

            // Make patch stop
            if ((GameSynth.Globals.Patch != null) && (GameSynth.Globals.Patch.IsPlaying))
            {
                GameSynth.Globals.Patch.IsPlaying = false;
            }

            // Write settings
            Globals.Settings.Write();

            // Dispose graphics
            SFBrushes.SoundLine.Dispose();
            SFBrushes.SliderEmpty.Dispose();
            SFBrushes.SliderFull.Dispose();
            SFBrushes.SliderRange.Dispose();
            m_bmpTabArrow.Dispose();
            m_bmpKnobNormal.Dispose();
            m_bmpKnobHover.Dispose();
            m_bmpKnobSelected.Dispose();
        }

        /// <summary>
        /// Returns true to allow closing. After a license error it does so at once; otherwise it
        /// returns true only when the user answers Yes in the confirmation box.
        /// </summary>
        private bool ConfirmClose()
        {
            if (m_bLicenseError)
            {
                return true;
            }

            SFMessageBox msgBox = new SFMessageBox(TextManager.Get(SFText.CONFIRM_CLOSE), SFMessageBox.ConfirmWindowButtons.OKCancel);
            msgBox.Size = new Size(240, 100);
            DropShadowForm frmMsgBox = new DropShadowForm(DropShadowForm.MessageType.Question, msgBox, TextManager.Get(SFText.CONFIRM_CLOSE_TITLE));
            return frmMsgBox.ShowDialog() == DialogResult.Yes;
        }

        /// <summary>
        /// Pushes a 32-bit bitmap with alpha to the layered window at the form's current Left/Top
        /// through UpdateLayeredWindow, so per-pixel alpha decides both the look and the shape of
        /// the window. Bitmaps without an alpha channel make it throw before any GDI handle is
        /// taken.
        /// </summary>
        private void SetBits(Bitmap bitmap)
        {
            // Make sure the source picture has an alpha channel
            if (!Bitmap.IsCanonicalPixelFormat(bitmap.PixelFormat) || !Bitmap.IsAlphaPixelFormat(bitmap.PixelFormat))
            {
                throw new ApplicationException("The picture must be a 32bit picture with alpha channel.");
            }

            // The screen DC is the reference for a compatible memory DC; the GDI copy of the
            // bitmap is selected into that memory DC, and UpdateLayeredWindow copies from it.
            IntPtr oldBits = IntPtr.Zero;
            IntPtr screenDC = Win32.Win32API.GetDC(IntPtr.Zero);
            IntPtr hBitmap = IntPtr.Zero;
            IntPtr memDc = Win32.Win32API.CreateCompatibleDC(screenDC);

            try
            {
                Win32.Win32API.Win32Point topLoc = new Win32.Win32API.Win32Point(Left, Top);
                Win32.Win32API.Win32Size bitMapSize = new Win32.Win32API.Win32Size(bitmap.Width, bitmap.Height);
                Win32.Win32API.BLENDFUNCTION blendFunc = new Win32.Win32API.BLENDFUNCTION();
                Win32.Win32API.Win32Point srcLoc = new Win32.Win32API.Win32Point(0, 0);

                // GetHbitmap creates a GDI bitmap that must be deleted afterwards; a fully
                // transparent background colour keeps the alpha values.
                hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
                oldBits = Win32.Win32API.SelectObject(memDc, hBitmap);

                blendFunc.BlendOp = Win32.Win32API.AC_SRC_OVER;
                // Constant alpha 255 adds no window-wide fade, and AC_SRC_ALPHA makes the blend
                // use each pixel's own alpha.
                blendFunc.SourceConstantAlpha = 255;
                blendFunc.AlphaFormat = Win32.Win32API.AC_SRC_ALPHA;
                blendFunc.BlendFlags = 0;

                Win32.Win32API.UpdateLayeredWindow(Handle, screenDC, ref topLoc, ref bitMapSize, memDc, ref srcLoc, 0, ref blendFunc, Win32.Win32API.ULW_ALPHA);
            }
            finally
            {
                // Cleanup runs even when the update throws. The original object is selected back
                // into the memory DC before the GDI bitmap is deleted, and then both DCs are
                // released.
                if (hBitmap != IntPtr.Zero)
                {
                    Win32.Win32API.SelectObject(memDc, oldBits);
                    Win32.Win32API.DeleteObject(hBitmap);
                }
                Win32.Win32API.ReleaseDC(IntPtr.Zero, screenDC);
                Win32.Win32API.DeleteDC(memDc);
            }
        }

        /// <summary>
        /// Draws only the visualizer into a new bitmap sized like Visualizer.PreviousBitmap and
        /// pushes that bitmap through SetBits.
        /// </summary>
        public void DrawVisualizer()
        {
            Bitmap bmpCopy = new Bitmap(Visualizer.PreviousBitmap.Width, Visualizer.PreviousBitmap.Height);
            Graphics g = Graphics.FromImage(bmpCopy);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            Globals.Visualizer.Draw(g);

            SetBits(bmpCopy);

            g.Dispose();
            bmpCopy.Dispose();
        }

        /// <summary>
        /// Composes a full frame of the interface and pushes it with SetBits; every visible change
        /// goes through here. Drawing also rebuilds the click regions that the IsOver methods test
        /// (section tabs, enum buttons, slider tracks and thumbs), so those tests reflect the last
        /// frame drawn.
        /// </summary>
        public void DrawForm(bool bVisualizerOnly=false)
        {
            Bitmap bitmap = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(bitmap);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            // Clearing to transparent leaves every pixel outside the artwork fully transparent in
            // the layered window.
            g.Clear(Color.Transparent);

            // Draw the background first
            g.DrawImage(m_background, 0, 0, m_background.Width, m_background.Height);

            // Sound picture
            DisplaySoundPicture(ref g);

            // Sound information
            DisplaySoundInformation(ref g);

            // Draw the shadows on top
            g.DrawImage(m_shadows, 0, 0, m_shadows.Width, m_shadows.Height);

            // Category buttons
            int posY = Category.Offset.Y;
            // Categories stack down from Category.Offset, one ButtonSize.Height apart;
            // IsOverCategory uses the same geometry to turn a y coordinate back into an index.
            foreach (Category category in Globals.Categories)
            {
                Bitmap imgCategory = category.GetCurrentBitmap();
                g.DrawImage(imgCategory, Category.Offset.X, posY, imgCategory.Width, imgCategory.Height);
                posY += Category.ButtonSize.Height;
            }

            // Sounds buttons
            const int SoundStarY = 60;
            const int SoundStepX = 135;
            const int SoundStepY = 38;

            // Uses the same grid as CreateSoundButtonZones. The first half of the sounds run from
            // x 210 in 135 px steps; after index MaxSounds/2 - 1, the second row starts at x 195,
            // 38 px lower.
            int posX = 210;
            posY = SoundStarY;
            for (int i = 0; i < Category.MaxSounds; i++)
            {
                Sound sound = Globals.Categories[m_category].Sounds[i];
                Bitmap imgButton = sound.GetButtonBitmap();

                g.DrawImage(imgButton, posX, posY, imgButton.Width, imgButton.Height);

                // Sound text 
                if (sound.State != Sound.SoundState.Unused)
                {
                    // Japanese text is drawn with smoothing off, and smoothing is turned back on
                    // afterwards so later shapes stay antialiased; the same switch wraps every
                    // text draw below.
                    if (Globals.Settings.LanguageUsed == Settings.Language.Japanese)
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;

                    string str = TextManager.GetName(sound).ToLower();
                    if (sound.State == Sound.SoundState.Selected)
                    {
                        g.DrawString(str, FontManager.SmallSoundName, new SolidBrush(Color.White), posX + 10, posY + 4, StringFormat.GenericTypographic);
                    }
                    else
                    {
                        g.DrawString(str, FontManager.SmallSoundName, new SolidBrush(Color.White), posX + 10, posY + 4, StringFormat.GenericTypographic);
                    }

                    if (Globals.Settings.LanguageUsed == Settings.Language.Japanese)
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                }

                posX += SoundStepX;
                if (i == (Category.MaxSounds / 2) - 1)
                {
                    posX = 195;
                    posY += SoundStepY;
                }
            }

            // Sound parameters
            DisplaySoundParameters(ref g);

            // Command buttons
            foreach (SFCommandButton button in m_commandButtons)
            {
                button.Draw(ref g);
            }

            // Render Num
            string digits = m_numFilesToRender.ToString("D2");
            // First number
            int digit = digits[0] - '0';
            // The count is formatted with two digits, so 7 becomes "07" and draws the 0 image and
            // then the 7 image 9 px to its right; the 1..20 limit kept by RenderUp and RenderDown
            // fits these two slots.
            g.DrawImage(m_numberBitmaps[digit], 574, 586, m_numberBitmaps[digit].Width, m_numberBitmaps[digit].Height);
            // Second number
            digit = digits[1] - '0';
            g.DrawImage(m_numberBitmaps[digit], 583, 586, m_numberBitmaps[digit].Width, m_numberBitmaps[digit].Height);

            // Visualizer
            Globals.Visualizer.Draw(g);

            // Visualizer buttons
            foreach (SFVisuButton button in Globals.Visualizer.Buttons)
            {
                // Visualizer buttons are filled shapes: orange for the selected type, section-text
                // colour for the others.
                if (button.ButtonState == SFVisuButton.State.Selected)
                {
                    g.FillPath(new System.Drawing.SolidBrush(SFColors.Orange), button.ClickZone);
                }
                else
                {
                    g.FillPath(new System.Drawing.SolidBrush(SFColors.SectionText), button.ClickZone);
                }
            }

            // This is the main draw call f(bitmap)
            SetBits(bitmap);
            // The graphics and the bitmap are disposed only after SetBits has copied the image to
            // the window.
            g.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// Each tick advances the visualizer's after-playback animation and redraws the form. Once
        /// the visualizer reports the animation finished, the timer stops and the visualizer is
        /// reset.
        /// </summary>
        void m_visuTimer_Tick(object sender, EventArgs e)
        {
            // Update the visualization to reset it after sound has finish played
            if (Globals.Visualizer.UpdateAfterSoundPlayingAnimation())
            {
                StopEndOfVisualization();
            }

            DrawForm();
        }

        /// <summary>
        /// Stops the after-playback visualizer animation and resets the visualizer; Play and
        /// RandomPlay call it so a new sound does not start under the previous ending animation.
        /// </summary>
        private void StopEndOfVisualization()
        {
            // Stop the animation timer
            m_visuTimer.Stop();
            m_bVisuResetAnimation = false;

            // Reset the visualization
            Globals.Visualizer.Reset();
        }

        /// <summary>
        /// Draws the selected sound's picture at (180,72). During the selection animation it stays
        /// hidden until 260 ms, then over 400 ms the first `width` source columns are skipped, with
        /// width = 160 × (1 − delta^0.15), and opacity is delta^1.5, where delta runs from 0 to 1.
        /// At 360 ms, delta is 0.25, so about 30 columns are skipped and alpha is 0.125. Outside
        /// that window the picture is drawn whole and opaque.
        /// </summary>
        private void DisplaySoundPicture(ref Graphics g)
        {
            // We don't show the picture because the animation is still to start
            if ((m_animTime != -1) && (m_animTime < m_lineAnimStart))
            {
                return;
            }

            float alpha = 1.0f;
            int width = 0;
            if ((m_animTime >= m_slideAnimStart) && (m_animTime < (m_slideAnimStart + m_slideAnimDuration)))
            {
                float delta = (m_animTime - m_slideAnimStart) / m_slideAnimDuration;
                width = (int)(m_slideAnimAmount * (1.0 - Math.Pow(delta, 0.15f)));
                alpha = (float)Math.Pow(delta, 1.5);
            }

            // Draw picture
            Bitmap bitmapSound = Globals.Categories[m_category].Sounds[m_lastSelectedSound].Picture;

            // Identity colour matrix except the alpha entry, which scales each pixel's alpha by
            // the fade value.
            ColorMatrix matrix = new ColorMatrix(
            new float[][]
            {
                new float[] {1, 0, 0, 0, 0},
                new float[] {0, 1, 0, 0, 0},
                new float[] {0, 0, 1, 0, 0},
                new float[] {0, 0, 0, alpha, 0},
                new float[] {0, 0, 0, 0, 1}
            });

            ImageAttributes ia = new ImageAttributes();
            ia.SetColorMatrix(matrix);

            Rectangle destRect = new Rectangle(180, 72, bitmapSound.Width - width, bitmapSound.Height);
            g.DrawImage(bitmapSound, destRect, width, 0, bitmapSound.Width - width, bitmapSound.Height, GraphicsUnit.Pixel, ia);
        }

        /// <summary>
        /// Draws the category number, the sound number, an underline and the sound's name. Both
        /// numbers are shown 1-based with two digits, so category index 0 appears as 01.
        /// </summary>
        private void DisplaySoundInformation(ref Graphics g)
        {
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            int posX = 200;
            int posY = 200;

            // Category
            string cateogyName = (m_category + 1).ToString("D2");
            SizeF catSize = new SizeF();
            catSize = g.MeasureString(cateogyName, FontManager.CategoryNumber, new PointF(0, 0), StringFormat.GenericTypographic);

            // While the category is the animation source and less than 260 ms have passed, the
            // number is drawn only during 0–65 ms and 130–195 ms, so it blinks twice. After that,
            // or with no animation, it is drawn steadily.
            if ((m_animSource == AnimSource.Category) && (m_animTime != -1) && (m_animTime < m_blinkingPeriod * 4))
            {
                if ((m_animTime < m_blinkingPeriod) || ((m_animTime > m_blinkingPeriod * 2) && (m_animTime < m_blinkingPeriod * 3)))
                {
                    g.DrawString(cateogyName, FontManager.CategoryNumber, new SolidBrush(SFColors.NormalText), posX, posY, StringFormat.GenericTypographic);
                }
            }
            else
            {
                g.DrawString(cateogyName, FontManager.CategoryNumber, new SolidBrush(SFColors.NormalText), posX, posY, StringFormat.GenericTypographic);
            }

            // Sound
            string soundNumber = (Globals.Categories[m_category].SelectedSound + 1).ToString("D2");
            SizeF soundSize = new SizeF();
            soundSize = g.MeasureString(soundNumber, FontManager.SoundNumber, new PointF(0, 0), StringFormat.GenericTypographic);

            // The same blinking rule applies to the underscore and the sound number when a sound
            // selection started the animation.
            if ((m_animSource == AnimSource.Sound) && ((m_animTime != -1) && (m_animTime < m_blinkingPeriod * 4)))
            {
                if ((m_animTime < m_blinkingPeriod) || ((m_animTime > m_blinkingPeriod * 2) && (m_animTime < m_blinkingPeriod * 3)))
                {
                    // The sound number sits to the right of the category number. Its y is lowered
                    // by the height difference between the two numbers, minus 11 px, which brings
                    // its bottom near the category number's bottom.
                    g.DrawString("_", FontManager.SoundNumber, new SolidBrush(SFColors.NormalText), posX + catSize.Width + 10, posY + catSize.Height - soundSize.Height - 11, StringFormat.GenericTypographic);
                    g.DrawString(soundNumber, FontManager.SoundNumber, new SolidBrush(SFColors.NormalText), posX + catSize.Width + 25, posY + catSize.Height - soundSize.Height - 11, StringFormat.GenericTypographic);
                }
            }
            else
            {
                g.DrawString("_", FontManager.SoundNumber, new SolidBrush(SFColors.NormalText), posX + catSize.Width + 10, posY + catSize.Height - soundSize.Height - 11, StringFormat.GenericTypographic);
                g.DrawString(soundNumber, FontManager.SoundNumber, new SolidBrush(SFColors.NormalText), posX + catSize.Width + 25, posY + catSize.Height - soundSize.Height - 11, StringFormat.GenericTypographic);
            }

            // Line
            int lineWidth = 340;
            // The line grows between 260 and 460 ms as 340 × t^0.15, where t is the fraction of
            // the 200 ms elapsed; at 310 ms, t = 0.25 gives about 276 px. Outside that window it
            // is drawn at its full 340 px.
            if ((m_animTime >= m_lineAnimStart) && (m_animTime < (m_lineAnimStart + m_lineAnimDuration)))
            {
                lineWidth = (int)(lineWidth * Math.Pow((m_animTime - m_lineAnimStart) / m_lineAnimDuration, 0.15f));
            }
            // The line sits 6 px below the combined heights of both numbers and is 7 px thick.
            g.FillRectangle(SFBrushes.SoundLine, new Rectangle(posX, (int)(posY + catSize.Height + soundSize.Height + 6), lineWidth, 7));

            // Name
            posY += 85;

            // Uses the category's SelectedSound, which SelectSound keeps equal to
            // m_lastSelectedSound.
            string soundName = TextManager.GetName(Globals.Categories[m_category].Sounds[Globals.Categories[m_category].SelectedSound]).ToUpper();

            // With no animation, the name is opaque. During the animation it is hidden before 260
            // ms and then fades in over 100 ms with alpha = 255 × elapsed / 100, capped at 255; at
            // 310 ms this gives 127.
            if (m_animTime == -1)
            {
                DrawBigSoundName(soundName, ref g, new SolidBrush(SFColors.NormalText), posX, posY);
            }
            else
            {
                if (m_animTime >= m_nameAnimStart)
                {
                    int percent = (int)(255 * (m_animTime - m_nameAnimStart) / m_nameAnimDuration);
                    if (percent > 255)
                    {
                        percent = 255;
                    }

                    DrawBigSoundName(soundName, ref g, new SolidBrush(Color.FromArgb(percent, SFColors.NormalText)), posX, posY);
                }
            }
        }

        /// <summary>
        /// Draws the name one character at a time so the letter spacing can be widened. Each glyph
        /// advances by its measured width. In English only, an extra 15 px is added, or 9 px for
        /// names longer than 12 characters, and a space character gets that gap twice; other
        /// languages use the measured widths alone.
        /// </summary>
        private void DrawBigSoundName(string soundName, ref Graphics g, SolidBrush brush, int offsetX, int offsetY)
        {
            float posX = offsetX;
            foreach (char letter in soundName)
            {
                SizeF sz = new SizeF();
                sz = g.MeasureString(letter.ToString(), FontManager.BigSoundName, new PointF(0, 0), StringFormat.GenericTypographic);
                g.DrawString(letter.ToString(), FontManager.BigSoundName, brush, posX, offsetY, StringFormat.GenericTypographic);
                posX += sz.Width;

                const float normalSpace = 15.0f;
                float space = normalSpace;
                if (soundName.Length > 12)
                {
                    space = 9.0f;
                }

                if (Globals.Settings.LanguageUsed == Settings.Language.English)
                {
                    posX += space;
                    if (letter == ' ') // Add more space with a space sign
                    {
                        posX += space;
                    }
                }
            }
        }

        /// <summary>
        /// Draws the parameter panel for the shown sound: one tab per section when there are
        /// several, then the tab outline, then the selected section's parameters. The tab hit
        /// regions are stored on the sound for IsOverSoundSection.
        /// </summary>
        private void DisplaySoundParameters(ref Graphics g)
        {
            Sound sound = Globals.Categories[m_category].Sounds[m_lastSelectedSound];
            if (sound == null)
                return;

            int posX = m_tabX;
            int posY = m_tabY;

            UInt32 sectionIndex = 0;
            List<int> sectionWidth = new List<int>();
            List<GraphicsPath> sectionZones = new List<GraphicsPath>();
            // Each tab is its label width plus 2 × 15 px wide and starts where the previous one
            // ended, with the label 15 px in. A 60 px label starting at x 555 gives a zone from
            // 555 to 645.
            if (sound.Patch.Sections.Count > 1)
            {
                foreach (DSPSection section in sound.Patch.Sections)
                {
                    int zoneX = posX;
                    posX += m_tabBorderX;

                    string sectionName = TextManager.GetName(section).ToUpper();
                    SizeF sizeName = new SizeF();
                    sizeName = g.MeasureString(sectionName, FontManager.SectionName, new PointF(0, 0), StringFormat.GenericTypographic);
                    sectionWidth.Add((int)sizeName.Width);

                    if (Globals.Settings.LanguageUsed == Settings.Language.Japanese)
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;

                    if (sectionIndex == sound.SelectedSection)
                    {
                        g.DrawString(sectionName, FontManager.SectionName, new SolidBrush(SFColors.SelectedSectionText), posX, posY, StringFormat.GenericTypographic);
                        g.DrawImage(m_bmpTabArrow, posX + (sizeName.Width - m_bmpTabArrow.Width) / 2, posY + sizeName.Height, m_bmpTabArrow.Width, m_bmpTabArrow.Height);
                    }
                    else
                    {
                        g.DrawString(sectionName, FontManager.SectionName, new SolidBrush(SFColors.SectionText), posX, posY, StringFormat.GenericTypographic);
                    }

                    if (Globals.Settings.LanguageUsed == Settings.Language.Japanese)
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                    posX += (int)sizeName.Width + m_tabBorderX;
                    sectionIndex++;

                    int zoneWidth = posX;
                    GraphicsPath path = new GraphicsPath();
                    path.AddRectangle(new Rectangle(zoneX, m_tabY, zoneWidth - zoneX, m_tabTopHeight));
                    sectionZones.Add(path);
                }
                // SectionZones are set only when there are several sections; IsOverSoundSection
                // returns early in the single-section case, so it never reads the zones then.
                sound.SectionZones = sectionZones.ToArray();
            }

            // Draw tab contour
            DisplayTabContour(sound, ref g, sectionWidth);


            // Parameters contents
            DisplaySectionParameters(sound, ref g);
        }

        /// <summary>
        /// Draws one closed outline around the tab row and the parameter box. It starts at the
        /// box's top-left (555,198) and steps along the tab widths at that height, rising to y 163
        /// across the selected tab so that tab appears joined to the box. It then traces the box
        /// corners (955,198), (955,502) and (555,502) and returns to the start. With one section,
        /// or none, the tab loop is skipped and the outline is just the box.
        /// </summary>
        private void DisplayTabContour(Sound sound, ref Graphics g, List<int> sectionWidth)
        {
            // First coordinate
            int posY = m_tabY + m_tabTopHeight;
            int posX = m_tabX;
            List<Point> lp = new List<Point>();
            lp.Add(new Point(posX, posY));
            if (sound.Patch.Sections.Count != 1)
            {
                // Smalls tabs
                for (int i = 0; i < sound.Patch.Sections.Count; i++)
                {
                    if (i == sound.SelectedSection)
                    {
                        posY = m_tabY;
                        lp.Add(new Point(posX, posY));
                        // Each tab spans its label width plus two borders, matching the zones
                        // built in DisplaySoundParameters.
                        posX += sectionWidth[i] + m_tabBorderX*2;
                        lp.Add(new Point(posX, posY));
                        posY = m_tabY + m_tabTopHeight;
                        lp.Add(new Point(posX, posY));
                    }
                    else
                    {
                        posX += sectionWidth[i] + m_tabBorderX*2;
                        lp.Add(new Point(posX, posY));
                    }
                }
            }

            // Big tab
            posX = m_tabX + m_tabWidth;
            lp.Add(new Point(posX, posY));
            posY = m_tabY + m_tabTopHeight + m_tabHeight;
            lp.Add(new Point(posX, posY));
            posX = m_tabX;
            lp.Add(new Point(posX, posY));
            posY = m_tabY + m_tabTopHeight;
            lp.Add(new Point(posX, posY));

            g.DrawPolygon(new Pen(SFColors.SectionLine), lp.ToArray());
        }

        /// <summary>
        /// Lays out the selected section's parameters in 50 px rows starting at y 203 and rebuilds
        /// each parameter's ClickZones while drawing. An enum parameter gets one zone per option
        /// plus a last zone for its random toggle. Any other parameter gets zone 0, the slider
        /// track enlarged 10 px above and below, and zone 1, the thumb. MouseDown, MouseMove and
        /// IsOverParameter depend on this zone order.
        /// </summary>
        private void DisplaySectionParameters(Sound sound, ref Graphics g)
        {
            // A sound with no sections shows a notice instead of parameters, and no zones are
            // built.
            if (sound.Patch.Sections.Count == 0)
            {
                g.DrawString("Missing patch data".ToUpper(), FontManager.ParamName, SFBrushes.EnumText, m_paramX + 5, m_paramY - 50, StringFormat.GenericTypographic);
                return;
            }

            int posX = m_paramX;
            int posY = m_paramY - 30;

            DSPSection section = sound.Patch.Sections[sound.SelectedSection];
            foreach (DSPParameter parameter in section.DSPParameters)
            {
                string paramNameStr = TextManager.GetName(parameter).ToUpper();

                if (Globals.Settings.LanguageUsed == Settings.Language.Japanese)
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;

                g.DrawString(paramNameStr, FontManager.ParamName, new SolidBrush(SFColors.NormalText), posX, posY, StringFormat.GenericTypographic);

                if (Globals.Settings.LanguageUsed == Settings.Language.Japanese)
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                // Zones are cleared first, so after each draw a parameter holds exactly the zones
                // of the current layout.
                parameter.ClickZones.Clear();

                if (parameter.Type == DSPParameter.DSPParameterType.Enum)
                {
                    // Option buttons start 20 px in and 22 px below the parameter name. Each is
                    // its text width plus 20 px wide, with 10 px between buttons, and the option
                    // whose index equals Value is drawn selected.
                    int xEnum = posX + 20;
                    int index = 0;
                    int yEnum = posY + 20 + 2;
                    foreach (string strEnum in TextManager.GetEnumStrings(parameter))
                    {
                        // Enum buttons
                        SizeF sizeString = new SizeF();
                        sizeString = g.MeasureString(strEnum.ToUpper(), FontManager.ParamName, new PointF(0, 0), StringFormat.GenericTypographic);
                        Rectangle rectEnum = new Rectangle(xEnum, yEnum, (int)sizeString.Width + 2 * m_enumBorderX, (int)sizeString.Height);

                        GraphicsPath path = null;
                        if (index == parameter.Value)
                        {
                            // The rounded path that is filled here also becomes the option's click
                            // zone.
                            path = DrawRoundCornerFillPath(ref g, rectEnum, 10, SFBrushes.EnumButtonSelected);
                            if (Globals.Settings.LanguageUsed == Settings.Language.Japanese)
                                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                            g.DrawString(strEnum.ToUpper(), FontManager.ParamName, SFBrushes.EnumTextSelected, xEnum + m_enumBorderX, yEnum, StringFormat.GenericTypographic);
                            if (Globals.Settings.LanguageUsed == Settings.Language.Japanese)
                                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        }
                        else
                        {
                            path = DrawRoundCornerFillPath(ref g, rectEnum, 10, SFBrushes.EnumButton);
                            if (Globals.Settings.LanguageUsed == Settings.Language.Japanese)
                                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                            g.DrawString(strEnum.ToUpper(), FontManager.ParamName, SFBrushes.EnumText, xEnum + m_enumBorderX, yEnum, StringFormat.GenericTypographic);
                            if (Globals.Settings.LanguageUsed == Settings.Language.Japanese)
                                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        }
                        parameter.ClickZones.Add(path);

                        xEnum += (int)sizeString.Width + m_enumBorderX * 2 + m_enumXSpace;
                        index++;
                    }

                    // The random toggle follows the last option and shows the selected image
                    // whenever Range is not 0.
                    if (parameter.Range == 0)
                    {
                        g.DrawImage(m_bmpRandomNormal, xEnum, yEnum, m_bmpRandomNormal.Width, m_bmpRandomNormal.Height);
                    }
                    else
                    {
                        g.DrawImage(m_bmpRandomSelected, xEnum, yEnum, m_bmpRandomNormal.Width, m_bmpRandomNormal.Height);
                    }
                    // The toggle's zone is added last, at an index equal to the number of options
                    // drawn; MouseDown treats a hit at index Strings.Count as a toggle press.
                    GraphicsPath enumRandomRangePath = new GraphicsPath();
                    enumRandomRangePath.AddRectangle(new Rectangle(xEnum, yEnum, m_bmpRandomNormal.Width, m_bmpRandomNormal.Height));
                    parameter.ClickZones.Add(enumRandomRangePath);

                    posY += m_paramYSpace;

                }
                else
                {
                    string value;
                    // Float values show two decimals, so 0.5 becomes 0.50, and other types are
                    // truncated to an integer; the unit follows after a space. The text is
                    // right-aligned 20 px inside the box's right edge.
                    if (parameter.Type == DSPParameter.DSPParameterType.Float)
                    {
                        value = parameter.Value.ToString("N2") + " " + parameter.Unit;
                    }
                    else
                    {
                        value = ((int)parameter.Value).ToString("") + " " + parameter.Unit;
                    }

                    SizeF sizeValue = new SizeF();
                    sizeValue = g.MeasureString(value, FontManager.SliderValue, new PointF(0, 0), StringFormat.GenericTypographic);

                    if (Globals.Settings.LanguageUsed == Settings.Language.Japanese)
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;

                    g.DrawString(value, FontManager.SliderValue, new SolidBrush(SFColors.NormalText), m_tabX + m_tabWidth - sizeValue.Width - 20, posY, StringFormat.GenericTypographic);

                    if (Globals.Settings.LanguageUsed == Settings.Language.Japanese)
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                    // Slider empty background
                    Rectangle rectSlider = new Rectangle(posX + m_bmpKnobNormal.Width / 2, posY + 30, m_tabWidth - (m_bmpKnobNormal.Width) - 30, 7);
                    g.FillRectangle(SFBrushes.SliderEmpty, rectSlider);

                    // Zone 0 is the track grown 10 px above and below. Its first two path points
                    // are its top-left and top-right corners, which GetSliderValue and MouseMove
                    // use as the value range's ends.
                    GraphicsPath pathSlider = new GraphicsPath();
                    rectSlider.Inflate(new Size(0, 10));
                    pathSlider.AddRectangle(rectSlider);
                    parameter.ClickZones.Add(pathSlider);

                    // Slider amount background

                    int sliderWidth = m_tabWidth - (m_bmpKnobNormal.Width) - 30;
                    // The fill width is proportional to (Value − Min)/(Max − Min): Min 0, Max 10
                    // and Value 4 on a 350 px track give 140 px.
                    int sliderAmountX = (int)((float)sliderWidth * (parameter.Value - parameter.Min) / (parameter.Max - parameter.Min));
                    g.FillRectangle(SFBrushes.SliderFull, new Rectangle(posX + m_bmpKnobNormal.Width / 2, posY + 30, sliderAmountX, 7));

                    // Slider range background
                    float rndValue;
                    // During random play, the range band is centred on the value from before
                    // randomizing while the thumb shows the random value; the key format matches
                    // BackupParameterValues.
                    if (m_bIsPlayingRandom)
                    {
                        rndValue = m_valuesBeforeRandomPlay[section.Name + ":" + parameter.Name];
                    }
                    else
                    {
                        rndValue = parameter.Value;
                    }

                    // The band spans value ± Range × (Max − Min), clipped to Min..Max, and is then
                    // mapped to pixels. Value 4 and Range 0.2 on 0..10 give 2..6, which is 70 to
                    // 210 px on a 350 px track.
                    float minAmount = rndValue - parameter.Range * (parameter.Max - parameter.Min);
                    if (minAmount < parameter.Min)
                    {
                        minAmount = parameter.Min;
                    }
                    float maxAmount = rndValue + parameter.Range * (parameter.Max - parameter.Min);
                    if (maxAmount > parameter.Max)
                    {
                        maxAmount = parameter.Max;
                    }
                    minAmount = (int)((float)sliderWidth * (minAmount - parameter.Min) / (parameter.Max - parameter.Min));
                    maxAmount = (int)((float)sliderWidth * (maxAmount - parameter.Min) / (parameter.Max - parameter.Min));
                    g.FillRectangle(SFBrushes.SliderRange, new Rectangle(posX + m_bmpKnobNormal.Width / 2 + (int)minAmount, posY + 30, (int)(maxAmount - minAmount), 7));

                    // Slider thumb bitmap
                    Bitmap knobBitmap = GetThumbBitmap(parameter);
                    // The thumb image reflects its state, and the same rectangle becomes zone 1.
                    g.DrawImage(knobBitmap, posX + sliderAmountX, posY + 21, knobBitmap.Width, knobBitmap.Height);

                    // Interact zone
                    Rectangle rectKnob = new Rectangle(posX + sliderAmountX, posY + 21, knobBitmap.Width, knobBitmap.Height);
                    GraphicsPath pathKnob = new GraphicsPath();
                    pathKnob.AddRectangle(rectKnob);
                    parameter.ClickZones.Add(pathKnob);

                    posY += m_paramYSpace;
                }
            }
        }

        /// <summary>
        /// Returns the hover or selected thumb image for those states; any other state gets the
        /// normal image.
        /// </summary>
        private Bitmap GetThumbBitmap(DSPParameter param)
        {
            if (param.ThumbState == DSPParameter.SliderThumbState.Hover)
            {
                return m_bmpKnobHover;
            }
            else if (param.ThumbState == DSPParameter.SliderThumbState.Selected)
            {
                return m_bmpKnobSelected;
            }
            else
            {
                return m_bmpKnobNormal;
            }
        }

        /// <summary>
        /// Fills and returns a rounded rectangle. The angle argument is the diameter of each corner
        /// arc, so 10 gives corners with a 5 px radius. The arcs run clockwise from the top-right
        /// corner, and the caller keeps the returned path as a click zone.
        /// </summary>
        private GraphicsPath DrawRoundCornerFillPath(ref Graphics g, Rectangle r, int angle, SolidBrush brush)
        {
            // Create path
            GraphicsPath gp = new GraphicsPath();
            gp.StartFigure();

            // The rounded corners
            gp.AddArc(r.Right - angle, r.Top, angle, angle, 270, 90);
            gp.AddArc(r.Right - angle, r.Bottom - angle, angle, angle, 0, 90);
            gp.AddArc(r.Left, r.Bottom - angle, angle, angle, 90, 90);
            gp.AddArc(r.Left, r.Top, angle, angle, 180, 90);
            gp.CloseFigure();

            g.FillPath(brush, gp);

            return gp;
        }

        /// <summary>
        /// Restarts the selection animation. m_animTime stays -1 until the first tick computes the
        /// elapsed time from m_animStart, so a draw between the start and that tick shows the
        /// finished state.
        /// </summary>
        private void StartSoundSelectionAnimation(AnimSource animSource)
        {
            m_animTimer.Stop();
            m_animSource = animSource;

            m_animTimer.Enabled = true;
            m_animTime = -1;
            m_animTimer.Start();
            m_animStart = Environment.TickCount;
        }

        /// <summary>
        /// Computes the elapsed milliseconds since the start. Past 660 ms the timer stops,
        /// m_animTime returns to -1 and one final frame is drawn; the second check then skips a
        /// duplicate draw.
        /// </summary>
        private void AnimTimer_Tick(object sender, EventArgs e)
        {
            m_animTime = Environment.TickCount - m_animStart;
            if (m_animTime > m_animDuration)
            {
                m_animTimer.Stop();
                m_animTime = -1;
                DrawForm();
            }

            if (m_animTime != -1)
            {
                DrawForm();
            }
        }

        /// <summary>
        /// Keyboard shortcuts act on key release. F1–F12 select sounds 0–11 and NumPad1–6 select
        /// categories 0–5. Home, End, PageUp, PageDown and D act on the parameter under the mouse,
        /// and most letters trigger commands only with Ctrl.
        /// </summary>
        private void MainForm_KeyUp(object sender, KeyEventArgs e)
        {
            m_bPressCtrl = e.Control;

            switch (e.KeyCode)
            {
                case Keys.F1:
                case Keys.F2:
                case Keys.F3:
                case Keys.F4:
                case Keys.F5:
                case Keys.F6:
                case Keys.F7:
                case Keys.F8:
                case Keys.F9:
                case Keys.F10:
                case Keys.F11:
                case Keys.F12:
                    // Relies on F1..F12 having consecutive key codes, so F3 gives index 2.
                    int index = (int)e.KeyCode - (int)Keys.F1;
                    SelectSound(index);
                    break;

                case Keys.NumPad1:
                case Keys.NumPad2:
                case Keys.NumPad3:
                case Keys.NumPad4:
                case Keys.NumPad5:
                case Keys.NumPad6: // 6 category switching keys
                    // Same consecutive-code rule for the numeric keypad, so NumPad1 gives category
                    // 0.
                    index = (int)e.KeyCode - (int)Keys.NumPad1;
                    SelectCategory(index);
                    break;

                // Home sets the hovered parameter to Min, or with Ctrl clears its random range to
                // 0. Each change is recorded for undo before the new value is written.
                case Keys.Home:
                    // Change parameter value
                    int index0 = -1;
                    DSPParameter param0;
                    if (IsOverParameter(this.PointToClient(Control.MousePosition), out param0, out index0))
                    {
                        // Archive values
                        Sound sound = Globals.Categories[m_category].Sounds[m_lastSelectedSound];
                        if (m_bPressCtrl)
                        {
                            Globals.UndoManager.SetRandomRange(m_category, m_lastSelectedSound, sound.SelectedSection, param0.Name, param0.Range, 0);
                            param0.Range = 0;
                            DrawForm();
                        }
                        else
                        {
                            Globals.UndoManager.SetParameterValue(m_category, m_lastSelectedSound, sound.SelectedSection, param0.Name, param0.Value, param0.Min);
                            param0.Value = param0.Min;
                            AutoPlay();
                            DrawForm();
                        }
                    }
                    break;

                // End sets the value to the last option for enums or to Max otherwise, or with
                // Ctrl sets the range to 1. Here the old value is captured first and undo is
                // recorded after the change.
                case Keys.End:
                    // Change parameter value
                    int index1 = -1;
                    DSPParameter param1;
                    if (IsOverParameter(this.PointToClient(Control.MousePosition), out param1, out index1))
                    {
                        // Archive values
                        Sound sound = Globals.Categories[m_category].Sounds[m_lastSelectedSound];
                        float oldValue = param1.Value;
                        if (m_bPressCtrl)
                        {
                            Globals.UndoManager.SetRandomRange(m_category, m_lastSelectedSound, sound.SelectedSection, param1.Name, param1.Range, 1);
                            param1.Range = 1;
                            DrawForm();
                        }
                        else
                        {
                            if (param1.Type == DSPParameter.DSPParameterType.Enum)
                            {
                                param1.Value = param1.Strings.Count - 1;
                            }
                            else
                            {
                                param1.Value = param1.Max;
                            }
                            Globals.UndoManager.SetParameterValue(m_category, m_lastSelectedSound, sound.SelectedSection, param1.Name, oldValue, param1.Value);
                            AutoPlay();
                            DrawForm();
                        }
                    }
                    break;

                // Page Up raises the value by one step, (Max − Min)/Steps, clamped to Max and
                // snapped to the nearest step; with 0..1 and 10 steps, 0.3 becomes 0.4. Enums move
                // to the next option instead. With Ctrl it widens the range by 0.1, up to 1.
                case Keys.Prior:
                    // Change parameter value
                    int index2 = -1;
                    DSPParameter param2;
                    if (IsOverParameter(this.PointToClient(Control.MousePosition), out param2, out index2))
                    {
                        // Archive values
                        Sound sound = Globals.Categories[m_category].Sounds[m_lastSelectedSound];
                        float oldValue;
                        if (m_bPressCtrl)
                        {
                            // Enums have no adjustable range; this break leaves the switch without
                            // recording anything.
                            if (param2.Type == DSPParameter.DSPParameterType.Enum)
                            {
                                break;
                            }

                            float oldRange = param2.Range;

                            param2.Range += 0.1f;
                            if (param2.Range > 1.0f)
                            {
                                param2.Range = 1.0f;
                            }

                            Globals.UndoManager.SetRandomRange(m_category, m_lastSelectedSound, sound.SelectedSection, param2.Name, oldRange, param2.Range);
                            DrawForm();
                        }
                        else
                        {
                            oldValue = param2.Value;

                            if (param2.Type == DSPParameter.DSPParameterType.Enum)
                            {
                                param2.Value++;
                                if (param2.Value > param2.Strings.Count - 1)
                                {
                                    param2.Value = param2.Strings.Count - 1;
                                }
                            }
                            else
                            {
                                param2.Value += (param2.Max - param2.Min) / param2.Steps;
                                if (param2.Value > param2.Max)
                                {
                                    param2.Value = param2.Max;
                                }
                                param2.Value = ExporterUtils.GetNearestStepValue(param2.Value, param2);
                            }

                            Globals.UndoManager.SetParameterValue(m_category, m_lastSelectedSound, sound.SelectedSection, param2.Name, oldValue, param2.Value);
                            AutoPlay();
                            DrawForm();
                        }
                    }
                    break;

                // Page Down mirrors Page Up downward, stopping at Min, at option 0 or at range 0.
                case Keys.Next:
                    // Change parameter value
                    int index3 = -1;
                    DSPParameter param3;
                    if (IsOverParameter(this.PointToClient(Control.MousePosition), out param3, out index3))
                    {
                        // Archive values
                        Sound sound = Globals.Categories[m_category].Sounds[m_lastSelectedSound];
                        float oldValue;
                        if (m_bPressCtrl)
                        {
                            if (param3.Type == DSPParameter.DSPParameterType.Enum)
                            {
                                break;
                            }

                            float oldRange = param3.Range;

                            param3.Range -= 0.1f;
                            if (param3.Range < 0)
                            {
                                param3.Range = 0;
                            }

                            Globals.UndoManager.SetRandomRange(m_category, m_lastSelectedSound, sound.SelectedSection, param3.Name, oldRange, param3.Range);
                            DrawForm();
                        }
                        else
                        {
                            oldValue = param3.Value;

                            if (param3.Type == DSPParameter.DSPParameterType.Enum)
                            {
                                param3.Value--;
                                if (param3.Value < 0)
                                {
                                    param3.Value = 0;
                                }
                            }
                            else
                            {
                                param3.Value -= (param3.Max - param3.Min) / param3.Steps;
                                if (param3.Value < param3.Min)
                                {
                                    param3.Value = param3.Min;
                                }
                                param3.Value = ExporterUtils.GetNearestStepValue(param3.Value, param3);
                            }

                            Globals.UndoManager.SetParameterValue(m_category, m_lastSelectedSound, sound.SelectedSection, param3.Name, oldValue, param3.Value);
                            AutoPlay();
                            DrawForm();
                        }
                    }
                    break;

                case Keys.A:     // Auto-play
                    if (m_bPressCtrl)
                    {
                        // Ctrl+A presses the AUTO push button, which AutoPlay and Reset read.
                        GetCommandButton("AUTO").Select();
                        DrawForm();
                    }
                    break;

                case Keys.D:     // If hovering over a parameter, reset value to default
                    int index4 = -1;
                    DSPParameter param4;
                    if (IsOverParameter(this.PointToClient(Control.MousePosition), out param4, out index4))
                    {
                        // Archive values
                        float oldValue = param4.Value;
                        // The value returns to Default and is recorded for undo and auto-played
                        // like any other edit.
                        param4.Value = param4.Default;
                        Sound sound = Globals.Categories[m_category].Sounds[m_lastSelectedSound];
                        Globals.UndoManager.SetParameterValue(m_category, m_lastSelectedSound, sound.SelectedSection, param4.Name, oldValue, param4.Value);
                        AutoPlay();
                        DrawForm();
                    }
                    break;

                case Keys.E:     // English ctrl+E Edit
                    if (m_bPressCtrl)
                    {
                        Edit();
                    }
                    else if (Globals.Settings.LanguageUsed != Settings.Language.English)
                    {
                        // Without Ctrl, E switches the interface to English when it is not already
                        // in use; fonts are reloaded before the redraw.
                        Globals.Settings.LanguageUsed = Settings.Language.English;
                        FontManager.UpdateFonts();
                        DrawForm();
                    }
                    break;

                case Keys.I:     // Info = ctrl+I
                    if (m_bPressCtrl)
                    {
                        About();
                    }
                    break;

                case Keys.J:     // Japanese
                    if (Globals.Settings.LanguageUsed != Settings.Language.Japanese)
                    {
                        // J switches to Japanese whether or not Ctrl is held.
                        Globals.Settings.LanguageUsed = Settings.Language.Japanese;
                        FontManager.UpdateFonts();
                        DrawForm();
                    }
                    break;

                case Keys.K:     // Keep changes
                    if (m_bPressCtrl)
                    {
                        Keep();
                    }
                    break;


                case Keys.M:     // Manual
                    if (m_bPressCtrl)
                    {
                        Manual();
                    }
                    break;

                case Keys.N:     // New
                    if (m_bPressCtrl)
                    {
                        Reset();
                    }
                    break;

                case Keys.O:     // Open
                    if (m_bPressCtrl)
                    {
                        LoadPatch();
                    }
                    break;

                case Keys.P:     // SnaP
                    if (m_bPressCtrl)
                    {
                        Snap();
                    }
                    break;

                case Keys.R:     // Render
                    if (m_bPressCtrl)
                    {
                        Render();
                    }
                    break;

                case Keys.S:     // Save
                    if (m_bPressCtrl)
                    {
                        SavePatch();
                    }
                    break;

                case Keys.V:     // Switch Visualizer
                    // 4 vis, after 3 comes 0
                    int visu = (int)Globals.Visualizer.Type + 1;
                    // Wraps from the fourth type back to the first: 3 + 1 = 4 becomes 0.
                    if (visu == 4)
                    {
                        visu = 0;
                    }

                    // Change the visualizer type
                    Globals.Visualizer.Type = (Visualizer.VisualizationType)visu;

                    // Check correct zone
                    for (int i = 0; i < 4; i++)
                    {
                        // Only the button for the new type is shown as selected.
                        if (i == visu)
                        {
                            Globals.Visualizer.Buttons[i].ButtonState = SFVisuButton.State.Selected;
                        }
                        else
                        {
                            Globals.Visualizer.Buttons[i].ButtonState = SFVisuButton.State.Normal;
                        }
                    }

                    DrawForm();
                    break;

                case Keys.X:     // eXport to Unity
                    if (m_bPressCtrl)
                    {
                        Export();
                    }
                    break;

                case Keys.Y:     // redo (Ctrl + Y)
                    if (m_bPressCtrl)
                    {
                        Redo();
                    }
                    break;

                case Keys.Z:     // undo (Ctrl + Z)
                    if (m_bPressCtrl)
                    {
                        Undo();
                    }
                    break;


                // Space toggles playback: with Ctrl it drives the random play button, without Ctrl
                // the plain play button. Starting one mode resets the other mode's button to its
                // idle state. When no button answers to the start name, the one answering to the
                // stop name is pressed instead.
                case Keys.Space:
                    if (m_bPressCtrl)  // Random Play/Stop
                    {
                        SFCommandButton btn = GetCommandButton("RANDOMPLAY");
                        if (btn != null)
                        {
                            btn.Select();

                            if (m_bRandomPlayAborted)
                                break;

                            btn.UpdateBitmaps("RANDOMSTOP");

                            SFCommandButton stopButton = GetCommandButton("STOP");
                            if (stopButton != null)
                            {
                                stopButton.UpdateBitmaps("PLAY");
                                stopButton.ButtonState = SFCommandButton.State.Normal;
                                stopButton.IsPushed = false;
                            }
                        }
                        else
                        {
                            btn = GetCommandButton("RANDOMSTOP");
                            if (btn != null)
                            {
                                btn.Select();
                            }
                        }
                    }
                    else    // Play/Stop
                    {
                        SFCommandButton btn = GetCommandButton("PLAY");
                        if (btn != null)
                        {
                            btn.Select();
                            btn.UpdateBitmaps("STOP");

                            // Switch to normal mode
                            SFCommandButton randomButton = GetCommandButton("RANDOMSTOP");
                            if (randomButton != null)
                            {
                                randomButton.UpdateBitmaps("RANDOMPLAY");
                                randomButton.ButtonState = SFCommandButton.State.Normal;
                                randomButton.IsPushed = false;
                            }
                        }
                        else
                        {
                            btn = GetCommandButton("STOP");
                            if (btn != null)
                            {
                                btn.Select();
                            }
                        }
                    }
                    break;

                // Escape closes after the same confirmation used by the close button.
                case Keys.Escape:
                    if (ConfirmClose())
                    {
                        Close();
                    }
                    break;
            }
        }

        /// <summary>
        /// Keeps the Ctrl flag current on key presses; the commands themselves run on KeyUp.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            m_bPressCtrl = e.Control;
        }

        /// <summary>
        /// Handles mouse movement in priority order: an active slider drag first, then hover over
        /// categories, sounds, slider thumbs and command buttons, and finally window dragging. Each
        /// stage returns once it handles the move. Hover redraws are skipped while the selection
        /// animation runs, because its timer redraws anyway.
        /// </summary>
        private void MainForm_MouseMove(object sender, MouseEventArgs e)
        {
            // If slider clicked, we consider it's a click on displayed value
            if (m_sliderAnchorPoint != Point.Empty)
            {
                // A value drag clamps x to the edges of the track's zone 0, maps it linearly and
                // snaps the result to a step.
                if (m_sliderAction == SliderAction.SettingValue)
                {
                    float x = (float)GameSynth.MathUtils.Clamp(e.X, m_sliderEdited.ClickZones[0].PathPoints[0].X, m_sliderEdited.ClickZones[0].PathPoints[1].X);
                    m_sliderEdited.Value = GetSliderValue(m_sliderEdited, (int)x);
                    m_sliderEdited.Value = ExporterUtils.GetNearestStepValue(m_sliderEdited.Value, m_sliderEdited);
                }
                else if (m_sliderAction == SliderAction.SettingRange)
                {
                    // Inverted height
                    int deltaHeight = -(e.Location.Y - m_sliderAnchorPoint.Y);

                    // slider is 200px high => full range
                    float value = m_sliderInitialRange + deltaHeight / (float)m_sliderYSpread;
                    // Dragging up increases the range: 100 px up from the press adds 0.5 to the
                    // range at press time, and the result is clamped to 0..1.
                    value = GameSynth.MathUtils.Clamp(value, 0.0f, 1.0f);

                    m_sliderEdited.Range = value;
                }
                else if (m_sliderAction == SliderAction.Iddle)
                {
                    // Before a drag mode is chosen, vertical movement is checked first, so a move
                    // 6 px down and 20 px right selects range editing.
                    if (e.Button == MouseButtons.Left)
                    {
                        int deltaHeight = e.Location.Y - m_sliderAnchorPoint.Y;
                        int deltaWidth = e.Location.X - m_sliderAnchorPoint.X;

                        if (Math.Abs(deltaHeight) > m_sliderRangeThreshold)
                        {
                            m_sliderAction = SliderAction.SettingRange;
                        }
                        else if (Math.Abs(deltaWidth) > m_sliderValueThreshold)
                        {
                            m_sliderAction = SliderAction.SettingValue;
                        }
                    }
                }
                // Redraws on every move while a thumb is held, even before a drag mode is chosen.
                DrawForm();
                return;
            }

            Point pt = new Point(e.X, e.Y);
            bool changed = false;

            // Select category
            if (e.X >= Category.Offset.X && e.X < Category.Offset.X + Category.ButtonSize.Width && e.Y >= Category.Offset.Y && e.Y < Category.Offset.Y + (Category.ButtonSize.Height * Globals.Categories.Count))
            {
                changed = false;
                // The row index comes from the y offset. The selected category is never set to
                // Hover, and only a change of hover triggers a redraw.
                int index = (e.Y - Category.Offset.Y) / Category.ButtonSize.Height;
                for (int i = 0; i < Globals.Categories.Count; i++)
                {
                    if (Globals.Categories[i].State == Category.CategoryState.Hover)
                    {
                        Globals.Categories[i].State = Category.CategoryState.Normal;
                        changed = true;
                    }

                    if (i == index && i != m_lastSelectedCategory)
                    {
                        Globals.Categories[i].State = Category.CategoryState.Hover;
                        if (m_lastCategoryHover != i)
                        {
                            m_lastCategoryHover = i;
                            changed = true;
                        }
                    }
                }

                if (changed && m_animTime == -1)
                {
                    DrawForm();
                }
                return;
            }

            // Leaving the category column clears the last hovered category once and returns, so
            // other hovers are handled on the next move.
            if (m_lastCategoryHover != -1)
            {
                Globals.Categories[m_lastCategoryHover].State = Category.CategoryState.Normal;
                m_lastCategoryHover = -1;
                if (m_animTime == -1)
                {
                    DrawForm();
                }
                return;
            }

            // Select sound button
            int soundIndex = -1;
            if (IsOverSoundButton(pt, out soundIndex))
            {
                changed = false;
                for (int i = 0; i < Category.MaxSounds; i++)
                {
                    Sound sound = Globals.Categories[m_category].Sounds[i];
                    if (sound.State == Sound.SoundState.Hover)
                    {
                        sound.State = Sound.SoundState.Normal;
                        changed = true;
                    }

                    // Unused slots and the selected sound never show hover.
                    if (i == soundIndex && i != m_lastSelectedSound && sound.State != Sound.SoundState.Unused)
                    {
                        sound.State = Sound.SoundState.Hover;
                        if (m_lastSoundHover != i)
                        {
                            m_lastSoundHover = i;
                            changed = true;
                        }
                    }
                }

                if (changed && m_animTime == -1)
                {
                    DrawForm();
                }
                return;
            }

            if (m_lastSoundHover != -1)
            {
                Globals.Categories[m_category].Sounds[m_lastSoundHover].State = Sound.SoundState.Normal;
                m_lastSoundHover = -1;
                if (m_animTime == -1)
                {
                    DrawForm();
                }
                return;
            }

            // Select parameter slider
            int clickZone = -1;
            DSPParameter param = null;
            if (IsOverParameter(pt, out param, out clickZone))
            {
                // Only a slider thumb (zone 1) takes hover; IsOverParameter has already set back
                // to Normal the thumbs it checked.
                if (param.Type != DSPParameter.DSPParameterType.Enum && clickZone == 1)
                {
                    m_lastParamHover = param;
                    param.ThumbState = DSPParameter.SliderThumbState.Hover;
                    DrawForm();
                }
                return;
            }
            if (m_lastParamHover != null)
            {
                m_lastParamHover.ThumbState = DSPParameter.SliderThumbState.Normal;
                m_lastParamHover = null;
                if (m_animTime == -1)
                {
                    DrawForm();
                }
                return;
            }

            // Select command button
            int buttonIndex = -1;
            SFCommandButton btn = null;
            if (IsOverCommandButton(pt, out btn, out buttonIndex))
            {
                changed = false;
                for (int i = 0; i < m_commandButtons.Count; i++)
                {
                    SFCommandButton button = m_commandButtons[i];
                    if (button.ButtonState == SFCommandButton.State.Hover)
                    {
                        // A pushed toggle button returns to Selected, not Normal, when hover
                        // leaves it.
                        if (button.ButtonType == SFCommandButton.Type.Push && button.IsPushed)
                        {
                            button.ButtonState = SFCommandButton.State.Selected;
                        }
                        else
                        {
                            button.ButtonState = SFCommandButton.State.Normal;
                        }
                        changed = true;
                    }

                    if (i == buttonIndex && i != m_lastSelectedCmdButton)
                    {
                        button.ButtonState = SFCommandButton.State.Hover;
                        if (m_lastCmdButtonHover != i)
                        {
                            m_lastCmdButtonHover = i;
                            changed = true;
                        }
                    }
                }

                if (changed && m_animTime == -1)
                {
                    DrawForm();
                }
                return;
            }

            // Applies the same restoration when the pointer has left every command button.
            if (m_lastCmdButtonHover != -1)
            {
                // Play; Full Range; Clear Range
                if (m_commandButtons[m_lastCmdButtonHover].ButtonType == SFCommandButton.Type.Normal)
                {
                    m_commandButtons[m_lastCmdButtonHover].ButtonState = SFCommandButton.State.Normal;
                    m_lastCmdButtonHover = -1;
                    if (m_animTime == -1)
                    {
                        DrawForm();
                    }
                    return;
                }
                else if (m_commandButtons[m_lastCmdButtonHover].ButtonType == SFCommandButton.Type.Push)
                {
                    if (m_commandButtons[m_lastCmdButtonHover].IsPushed)
                    {
                        m_commandButtons[m_lastCmdButtonHover].ButtonState = SFCommandButton.State.Selected;
                    }
                    else
                    {
                        m_commandButtons[m_lastCmdButtonHover].ButtonState = SFCommandButton.State.Normal;
                    }

                    m_lastCmdButtonHover = -1;
                    if (m_animTime == -1)
                    {
                        DrawForm();
                    }
                    return;
                }
            }

            // The form moves by the cursor's offset from the press point; because the form moves
            // along with the cursor, the offset stays relative to the same client point.
            if (m_bMovingWindow)
            {
                // Move the window, don't redraw
                Left = Left + (e.X - m_formLastPoint.X);
                Top = Top + (e.Y - m_formLastPoint.Y);
            }
        }

        /// <summary>
        /// Maps x linearly to Min..Max between the edges of the track's zone 0. With Min 0, Max 100
        /// and edges at 590 and 940, x 765 gives 50. The result is not clamped here: MouseMove
        /// clamps x before calling, and a track press lies inside the zone.
        /// </summary>
        private float GetSliderValue(DSPParameter param, int x)
        {
            GraphicsPath p = param.ClickZones[0];
            float xmin = p.PathPoints[0].X;
            float xmax = p.PathPoints[1].X;

            return param.Min + (param.Max - param.Min) * (x - xmin) / (xmax - xmin);
        }

        /// <summary>
        /// Ends a thumb gesture. A range drag is recorded for undo against the range at press time;
        /// a value drag is snapped, recorded against the value at press time and auto-played; a
        /// press with no drag records nothing. Drag state is then cleared, non-push buttons that
        /// were pressed or hovered return to Normal, and the button under the cursor, if any,
        /// regains hover.
        /// </summary>
        private void MainForm_MouseUp(object sender, MouseEventArgs e)
        {
            m_bMovingWindow = false;

            if (m_sliderAction != SliderAction.Iddle)
            {
                Sound sound = Globals.Categories[m_category].Sounds[m_lastSelectedSound];
                if (m_sliderAction == SliderAction.SettingRange)
                {
                    Globals.UndoManager.SetRandomRange(m_category, m_lastSelectedSound, sound.SelectedSection, m_sliderEdited.Name, m_sliderInitialRange, m_sliderEdited.Range);
                }
                else if (m_sliderAction == SliderAction.SettingValue)
                {
                    m_sliderEdited.Value = ExporterUtils.GetNearestStepValue(m_sliderEdited.Value, m_sliderEdited);
                    Globals.UndoManager.SetParameterValue(m_category, m_lastSelectedSound, sound.SelectedSection, m_sliderEdited.Name, m_sliderInitialValue, m_sliderEdited.Value);
                    AutoPlay();
                }
            }
            m_sliderAction = SliderAction.Iddle;
            m_sliderAnchorPoint = Point.Empty;
            m_sliderEdited = null;

            // Release all new push buttons
            bool changed = false;
            foreach (SFCommandButton button in m_commandButtons)
            {
                if (((button.ButtonState == SFCommandButton.State.Selected) && (button.ButtonType != SFCommandButton.Type.Push)) || (button.ButtonState == SFCommandButton.State.Hover))
                {
                    button.ButtonState = SFCommandButton.State.Normal;
                    changed = true;
                }
            }
            if (changed)
            {
                SFCommandButton btn;
                int buttonIndex;
                if (IsOverCommandButton(e.Location, out btn, out buttonIndex))
                {
                    btn.ButtonState = SFCommandButton.State.Hover;
                }
            }
            DrawForm();
        }

        /// <summary>
        /// Sends a press to the first region under the point, in this order: category, sound,
        /// section tab, visualizer button, parameter, command button. A press on none of these
        /// starts dragging the window.
        /// </summary>
        private void MainForm_MouseDown(object sender, MouseEventArgs e)
        {
            // Anchor the mouse position
            m_formLastPoint = new Point(e.X, e.Y);

            Point pt = new Point(e.X, e.Y);
            m_bMovingWindow = false;

            int category;
            if (IsOverCategory(pt, out category))
            {
                SelectCategory(category);
                return;
            }

            int soundIndex;
            if (IsOverSoundButton(pt, out soundIndex))
            {
                SelectSound(soundIndex);
                return;
            }

            int sectionIndex;
            if (IsOverSoundSection(pt, out sectionIndex))
            {
                // A section tab switches the visible parameters without recording undo.
                Globals.Categories[m_category].Sounds[m_lastSelectedSound].SelectedSection = sectionIndex;
                DrawForm();
                return;
            }

            int vizIndex;
            if (IsOverVisualizerButton(pt, out vizIndex))
            {
                // Selects the clicked visualizer type and marks only its button as selected, as
                // the V key does.
                for (int i = 0; i < 4; i++)
                {
                    Globals.Visualizer.Buttons[i].ButtonState = (i == vizIndex ? SFVisuButton.State.Selected : SFVisuButton.State.Normal);
                    if (i == vizIndex)
                    {
                        Globals.Visualizer.Type = (Visualizer.VisualizationType)i;
                    }
                }
                DrawForm();
                return;
            }

            int index = -1;
            DSPParameter param = null;
            if (IsOverParameter(pt, out param, out index))
            {
                if (param.Type == DSPParameter.DSPParameterType.Enum)
                {
                    // An index below Strings.Count picks that option. The index just past the
                    // options is the random toggle, which sets Range to 0 when it is exactly 1 and
                    // to 1 in any other case.
                    if (index != param.Strings.Count)
                    {
                        param.Value = index;
                        AutoPlay();
                    }
                    else
                    {
                        if (param.Range == 1.0f)
                        {
                            param.Range = 0.0f;
                        }
                        else
                        {
                            param.Range = 1.0f;
                        }
                    }
                    DrawForm();
                    return;
                }

                // A press on the thumb only arms a drag. All thumbs in the section go back to
                // Normal, this one becomes Selected, and the range and value at press time are
                // kept for MouseMove and MouseUp.
                if (index == 1) // Is over knob
                {
                    int currSectionIndex = Globals.Categories[m_category].Sounds[m_lastSelectedSound].SelectedSection;
                    List<DSPParameter> parameters = Globals.Categories[m_category].Sounds[m_lastSelectedSound].Patch.Sections[currSectionIndex].DSPParameters;

                    foreach (DSPParameter param2 in parameters)
                    {
                        param2.ThumbState = DSPParameter.SliderThumbState.Normal;
                    }

                    // Start slider action
                    m_sliderAnchorPoint = e.Location;

                    param.ThumbState = DSPParameter.SliderThumbState.Selected;
                    m_sliderEdited = param;
                    m_sliderInitialRange = param.Range;
                    m_sliderInitialValue = param.Value;
                }
                else
                {
                    // Change value
                    m_sliderEdited = param;
                    // A press on the track moves the value to that point at once, snaps it to a
                    // step and records it for undo. m_sliderAnchorPoint stays empty, so no drag
                    // follows.
                    param.ThumbState = DSPParameter.SliderThumbState.Normal;
                    m_sliderInitialValue = param.Value;
                    param.Value = GetSliderValue(param, pt.X);
                    param.Value = ExporterUtils.GetNearestStepValue(param.Value, param);
                    Sound sound = Globals.Categories[m_category].Sounds[m_lastSelectedSound];
                    Globals.UndoManager.SetParameterValue(m_category, m_lastSelectedSound, sound.SelectedSection, m_sliderEdited.Name, m_sliderInitialValue, param.Value);
                    AutoPlay();
                    DrawForm();
                }
                return;
            }

            int buttonIndex = -1;
            SFCommandButton btn = null;
            if (IsOverCommandButton(pt, out btn, out buttonIndex))
            {
                // The close button bypasses Select and asks for confirmation directly.
                if (btn.Name == "CLOSE")
                {
                    CloseProgram();
                }
                else
                {
                    btn.Select();
                    // Pressing a start button swaps it to its stop image and resets the other
                    // mode's button; pressing a stop button swaps it back to its start image.
                    if (btn.Name == "PLAY")
                    {
                        btn.UpdateBitmaps("STOP");

                        SFCommandButton randomBtn = GetCommandButton("RANDOMSTOP");
                        if (randomBtn != null)
                        {
                            randomBtn.UpdateBitmaps("RANDOMPLAY");
                            randomBtn.ButtonState = SFCommandButton.State.Normal;
                            randomBtn.IsPushed = false;
                        }
                    }
                    else if ((btn.Name == "RANDOMPLAY") && (!m_bRandomPlayAborted))
                    {
                        btn.UpdateBitmaps("RANDOMSTOP");

                        SFCommandButton stopButton = GetCommandButton("STOP");
                        if (stopButton != null)
                        {
                            stopButton.UpdateBitmaps("PLAY");
                            stopButton.ButtonState = SFCommandButton.State.Normal;
                            stopButton.IsPushed = false;
                        }
                    }
                    else if (btn.Name == "STOP")
                    {
                        btn.UpdateBitmaps("PLAY");
                    }
                    else if (btn.Name == "RANDOMSTOP")
                    {
                        btn.UpdateBitmaps("RANDOMPLAY");
                    }
                    DrawForm();
                }
                return;
            }

            // Move the main window
            m_bMovingWindow = true;
        }

        /// <summary>
        /// Creates every command button with its name, position, shape, type and action delegates.
        /// Push buttons given two delegates pair a start action with a stop action: PLAY with Play
        /// and Stop, RANDOMPLAY with RandomPlay and RandomStop. Other code finds buttons by name,
        /// and the list order gives the hover index.
        /// </summary>
        private void AddCommandButtons()
        {
            m_commandButtons.Add(new SFCommandButton("PLAY", 917, 499, SFCommandButton.Shape.Diamond, SFCommandButton.Type.Push, new SFCommandButton.SelectedAction(Play), new SFCommandButton.SelectedAction(Stop)));
            m_commandButtons.Add(new SFCommandButton("UNDO", 919, 599, SFCommandButton.Shape.Diamond, SFCommandButton.Type.Normal, new SFCommandButton.SelectedAction(Undo)));
            m_commandButtons.Add(new SFCommandButton("REDO", 981, 599, SFCommandButton.Shape.Diamond, SFCommandButton.Type.Normal, new SFCommandButton.SelectedAction(Redo)));
            m_commandButtons.Add(new SFCommandButton("RESET", 1080, 566, SFCommandButton.Shape.Diamond, SFCommandButton.Type.Normal, new SFCommandButton.SelectedAction(Reset)));
            m_commandButtons.Add(new SFCommandButton("NORANGE", 1014, 566, SFCommandButton.Shape.Diamond, SFCommandButton.Type.Normal, new SFCommandButton.SelectedAction(ClearRange)));
            m_commandButtons.Add(new SFCommandButton("FULLRANGE", 1047, 533, SFCommandButton.Shape.Diamond, SFCommandButton.Type.Normal, new SFCommandButton.SelectedAction(FullRange)));
            m_commandButtons.Add(new SFCommandButton("RANDOMPLAY", 982, 434, SFCommandButton.Shape.Diamond, SFCommandButton.Type.Push, new SFCommandButton.SelectedAction(RandomPlay), new SFCommandButton.SelectedAction(RandomStop)));
            m_commandButtons.Add(new SFCommandButton("AUTO", 885, 566, SFCommandButton.Shape.Diamond, SFCommandButton.Type.Push, new SFCommandButton.SelectedAction(Auto)));
            m_commandButtons.Add(new SFCommandButton("KEEP", 1080, 500, SFCommandButton.Shape.Diamond, SFCommandButton.Type.Normal, new SFCommandButton.SelectedAction(Keep)));


            m_commandButtons.Add(new SFCommandButton("LOAD", 280, 561, SFCommandButton.Shape.Rect, SFCommandButton.Type.Normal, new SFCommandButton.SelectedAction(LoadPatch)));
            m_commandButtons.Add(new SFCommandButton("SAVE", 346, 561, SFCommandButton.Shape.Rect, SFCommandButton.Type.Normal, new SFCommandButton.SelectedAction(SavePatch)));
            m_commandButtons.Add(new SFCommandButton("SNAP", 419, 561, SFCommandButton.Shape.Rect, SFCommandButton.Type.Normal, new SFCommandButton.SelectedAction(Snap)));
            m_commandButtons.Add(new SFCommandButton("RENDER", 484, 561, SFCommandButton.Shape.Rect, SFCommandButton.Type.Normal, new SFCommandButton.SelectedAction(Render)));
            m_commandButtons.Add(new SFCommandButton("EDIT", 621, 561, SFCommandButton.Shape.Rect, SFCommandButton.Type.Normal, new SFCommandButton.SelectedAction(Edit)));
            m_commandButtons.Add(new SFCommandButton("EXPORT", 681, 561, SFCommandButton.Shape.Rect, SFCommandButton.Type.Normal, new SFCommandButton.SelectedAction(Export)));
            m_commandButtons.Add(new SFCommandButton("SETTINGS", 776, 561, SFCommandButton.Shape.Rect, SFCommandButton.Type.Normal, new SFCommandButton.SelectedAction(EditSettings)));
            m_commandButtons.Add(new SFCommandButton("RENDERDOWN", 565, 586, SFCommandButton.Shape.Rect, SFCommandButton.Type.Normal, new SFCommandButton.SelectedAction(RenderDown)));
            m_commandButtons.Add(new SFCommandButton("RENDERUP", 592, 586, SFCommandButton.Shape.Rect, SFCommandButton.Type.Normal, new SFCommandButton.SelectedAction(RenderUp)));
            m_commandButtons.Add(new SFCommandButton("ABOUT", 885, 535, SFCommandButton.Shape.Rect, SFCommandButton.Type.Normal, new SFCommandButton.SelectedAction(About)));
            m_commandButtons.Add(new SFCommandButton("CLOSE", 995, 142, SFCommandButton.Shape.Rect, SFCommandButton.Type.Normal, new SFCommandButton.SelectedAction(CloseProgram)));
            m_commandButtons.Add(new SFCommandButton("MANUAL", 857, 535, SFCommandButton.Shape.Rect, SFCommandButton.Type.Normal, new SFCommandButton.SelectedAction(Manual)));
            m_commandButtons.Add(new SFCommandButton("MINIMIZE", 995, 160, SFCommandButton.Shape.Rect, SFCommandButton.Type.Normal, new SFCommandButton.SelectedAction(Minimize)));

            // Logos
            m_commandButtons.Add(new SFCommandButton("TSUGILOGO", 793, 532, SFCommandButton.Shape.Rect, SFCommandButton.Type.Normal, new SFCommandButton.SelectedAction(CylerelLogo)));
            m_commandButtons.Add(new SFCommandButton("DSPSCIFILOGO", 38, 518, SFCommandButton.Shape.Rect, SFCommandButton.Type.Normal, new SFCommandButton.SelectedAction(DSPSciFiLogo)));
        }

        /// <summary>
        /// Searches the list by the name each button currently answers to and returns null when
        /// none matches; callers use the null result to tell which state a button is in.
        /// </summary>
        private SFCommandButton GetCommandButton(string name)
        {
            foreach (SFCommandButton button in m_commandButtons)
            {
                if (button.Name == name)
                {
                    return button;
                }
            }
            return null;
        }

        /// <summary>
        /// Only the sound buttons have fixed zones; all other clickable regions are built while
        /// drawing.
        /// </summary>
        private void CreateClickableZones()
        {
            CreateSoundButtonZones();
        }

        /// <summary>
        /// Builds one hexagonal zone per sound slot on the same grid DrawForm uses. Each button
        /// rectangle has its top-left and bottom-right corners cut by 8 px, so presses in those
        /// corners miss the button.
        /// </summary>
        private void CreateSoundButtonZones()
        {
            // Make the polygon clickable zone
            int posX = 210;
            int posY = 60;
            int polyW = Sound.ButtonWidth;
            int polyH = Sound.ButtonHeight;

            const int stepX = 135;
            const int stepY = 38;
            const int lowSize = 8;

            for (uint i = 0; i < Category.MaxSounds; i++)
            {
                Point[] polygonPoints = {
                new Point(posX + lowSize, posY),
                new Point(posX + polyW, posY),
                new Point(posX + polyW, posY + polyH - lowSize),
                new Point(posX + polyW - lowSize, posY + polyH),
                new Point(posX, posY + polyH),
                new Point(posX, posY + lowSize),
                };

                GraphicsPath path = new GraphicsPath();
                path.AddPolygon(polygonPoints);
                Category.SoundZones[i] = path;

                posX += stepX;
                if (i == (Category.MaxSounds / 2) - 1)
                {
                    posX = 195;
                    posY += stepY;
                }
            }
        }

        /// <summary>
        /// Maps a point in the category column to an index by integer division of the y offset by
        /// the button height; a point outside the column returns false with -1.
        /// </summary>
        private bool IsOverCategory(Point point, out int category)
        {
            category = -1;

            if (point.X >= Category.Offset.X && point.X < Category.Offset.X + Category.ButtonSize.Width && point.Y >= Category.Offset.Y && point.Y < Category.Offset.Y + (Category.ButtonSize.Height * Globals.Categories.Count))
            {
                category = (point.Y - Category.Offset.Y) / Category.ButtonSize.Height;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the first sound zone that contains the point or whose 1 px outline touches it.
        /// </summary>
        private bool IsOverSoundButton(Point point, out int button)
        {
            button = -1;
            for (int i = 0; i < Category.SoundZones.Length; i++)
            {
                GraphicsPath path = Category.SoundZones[i];
                if (path.IsVisible(point) || path.IsOutlineVisible(point, new Pen(System.Drawing.Color.Black, 1.0f)))
                {
                    button = i;
                    return true;
                }
            }

            return false;
        }

        private bool IsOverVisualizerButton(Point point, out int button)
        {
            button = -1;
            for (int i = 0; i < Globals.Visualizer.Buttons.Count; i++)
            {
                GraphicsPath path = Globals.Visualizer.Buttons[i].ClickZone;
                if (path.IsVisible(point) || path.IsOutlineVisible(point, new Pen(System.Drawing.Color.Black, 1.0f)))
                {
                    button = i;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns false at once for sounds with at most one section, since tabs and their zones
        /// exist only when there are several.
        /// </summary>
        private bool IsOverSoundSection(Point point, out int section)
        {
            section = -1;
            if (Globals.Categories[m_category].Sounds[m_lastSelectedSound].Patch.Sections.Count <= 1)
                return false;

            for (int i = 0; i < Globals.Categories[m_category].Sounds[m_lastSelectedSound].SectionZones.Length; i++)
            {
                GraphicsPath path = Globals.Categories[m_category].Sounds[m_lastSelectedSound].SectionZones[i];
                if (path.IsVisible(point) || path.IsOutlineVisible(point, new Pen(System.Drawing.Color.Black, 1.0f)))
                {
                    section = i;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tests the shown section's parameters in order and returns the first match with its zone
        /// index. For enums any zone counts; for sliders the thumb (zone 1) is tested before the
        /// track (zone 0), so the thumb wins where they overlap. As a side effect, each slider
        /// visited gets its thumb set back to Normal, and sliders with no zones yet are skipped.
        /// </summary>
        private bool IsOverParameter(Point point, out DSPParameter parameter, out int clickZone)
        {
            parameter = null;
            clickZone = -1;

            Sound sound = Globals.Categories[m_category].Sounds[m_lastSelectedSound];
            if (sound.Patch.Sections.Count == 0)
            {
                return false;
            }

            foreach (DSPParameter param in sound.Patch.Sections[sound.SelectedSection].DSPParameters)
            {
                if (param.Type == DSPParameter.DSPParameterType.Enum)
                {
                    int index = 0;
                    foreach (GraphicsPath path in param.ClickZones)
                    {
                        if (path.IsVisible(point) || path.IsOutlineVisible(point, new Pen(System.Drawing.Color.Black, 1.0f)))
                        {
                            parameter = param;
                            clickZone = index;
                            return true;
                        }
                        index++;
                    }
                }
                else
                {
                    param.ThumbState = DSPParameter.SliderThumbState.Normal;
                    if (param.ClickZones.Count == 0)
                        continue;
                    if (param.ClickZones[1].IsVisible(point))
                    {
                        parameter = param;
                        clickZone = 1;
                        return true;
                    }
                    else if (param.ClickZones[1].IsOutlineVisible(point, new Pen(System.Drawing.Color.Black, 1.0f)))
                    {
                        parameter = param;
                        clickZone = 1;
                        return true;
                    }
                    else if (param.ClickZones[0].IsVisible(point))
                    {
                        parameter = param;
                        clickZone = 0;
                        return true;
                    }
                    else if (param.ClickZones[0].IsOutlineVisible(point, new Pen(System.Drawing.Color.Black, 1.0f)))
                    {
                        parameter = param;
                        clickZone = 0;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first button, in list order, whose IsOver accepts the point.
        /// </summary>
        private bool IsOverCommandButton(Point point, out SFCommandButton button, out int buttonIndex)
        {
            button = null;
            buttonIndex = -1;
            for (int i = 0; i < m_commandButtons.Count; i++)
            {
                if (m_commandButtons[i].IsOver(point))
                {
                    button = m_commandButtons[i];
                    buttonIndex = i;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Makes a sound current. Unused slots are ignored, playback is stopped, and the previous
        /// selection or hover is cleared. Both the category's SelectedSound and m_lastSelectedSound
        /// are set, so drawing and editing agree. Callers from load and undo pass false to skip the
        /// animation.
        /// </summary>
        private void SelectSound(int soundIndex, bool bAnimation = true)
        {
            if (Globals.Categories[m_category].Sounds[soundIndex].State == Sound.SoundState.Unused)
                return;

            // Stop previous
            StopPlayingSound();

            // Selection
            foreach (Sound sound in Globals.Categories[m_category].Sounds)
            {
                if (sound.State == Sound.SoundState.Selected || sound.State == Sound.SoundState.Hover)
                {
                    sound.State = Sound.SoundState.Normal;
                }
            }

            Globals.Categories[m_category].Sounds[soundIndex].State = Sound.SoundState.Selected;
            Globals.Categories[m_category].SelectedSound = soundIndex;
            m_lastSelectedSound = soundIndex;
            m_lastSoundHover = -1;
            if (bAnimation)
            {
                StartSoundSelectionAnimation(AnimSource.Sound);
            }
            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Selected sound: " + Globals.Categories[m_category].Sounds[soundIndex].Name + ".");
        }

        /// <summary>
        /// Makes a category current and restores the sound it last had selected. Playback stops
        /// only when the index matches a category. With an index that matches none, every category
        /// is left unselected while m_category keeps its old value.
        /// </summary>
        private void SelectCategory(int categoryIndex, bool bAnimation=true)
        {
            // Category can stay selected even if not hover
            for (int i = 0; i < Globals.Categories.Count; i++)
            {
                // back to normal unselected
                if (Globals.Categories[i].State == Category.CategoryState.Selected)
                {
                    Globals.Categories[i].State = Category.CategoryState.Normal;
                }

                // change selection to current
                if (i == categoryIndex)
                {
                    // Stop previous
                    StopPlayingSound();

                    Globals.Categories[i].State = Category.CategoryState.Selected;
                    m_lastSelectedCategory = i;

                    // Sound Category
                    m_category = i;
                    m_lastSelectedSound = Globals.Categories[i].SelectedSound;
                }
            }

            m_lastCategoryHover = -1;
            m_lastSoundHover = -1;

            if (bAnimation)
            {
                StartSoundSelectionAnimation(AnimSource.Category);
            }

            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Selected category: " + Globals.Categories[m_category].Name + ".");
        }

        /// <summary>
        /// Finds a sound's patch by category name and sound name. When nothing matches, it returns
        /// null with soundIndex -1; categoryIndex may still be set if only the category name
        /// matched.
        /// </summary>
        private DSPPatch GetPatchAndIndices(string categoryName, string soundName, out int categoryIndex, out int soundIndex)
        {
            categoryIndex = -1;
            soundIndex = -1;

            for (int c = 0; c < Globals.Categories.Count; c++)
            {
                if (Globals.Categories[c].Name == categoryName)
                {
                    categoryIndex = c;
                    for (int s = 0; s < Globals.Categories[c].Sounds.Count; s++)
                    {
                        if (Globals.Categories[c].Sounds[s].Name == soundName)
                        {
                            soundIndex = s;
                            return Globals.Categories[c].Sounds[s].Patch;
                        }
                    }
                }
            }
            return null;
        }

        public string GetCurrentSoundName()
        {
            return TextManager.GetName(Globals.Categories[m_category].Sounds[m_lastSelectedSound]);
        }

        /// <summary>
        /// Target of the undo manager's callback: it selects the category, sound and section
        /// without animation and redraws.
        /// </summary>
        public void SelectPatchSection(int category, int sound, int section)
        {
            SelectCategory(category, false);
            SelectSound(sound, false);
            Globals.Categories[category].Sounds[sound].SelectedSection = section;
            DrawForm();
        }

        /// <summary>
        /// Opens the product page in Japanese, French or English according to the two-letter
        /// language of the UI culture.
        /// </summary>
        public void DSPSciFiLogo()
        {
            System.Globalization.CultureInfo info = System.Globalization.CultureInfo.CurrentUICulture;
            if (info.TwoLetterISOLanguageName == "ja")
            {
                GameSynth.WebUtils.Open("http://vendor.example/web/jp/products-dspscifi.html");
            }
            else if (info.TwoLetterISOLanguageName == "fr")
            {
                GameSynth.WebUtils.Open("http://vendor.example/web/fr/products-dspscifi.html");
            }
            else
            {
                GameSynth.WebUtils.Open("http://vendor.example/web/en/products-dspscifi.html");
            }
        }

        /// <summary>
        /// Uses the same language choice to open the home page.
        /// </summary>
        public void CylerelLogo()
        {
            System.Globalization.CultureInfo info = System.Globalization.CultureInfo.CurrentUICulture;
            if (info.TwoLetterISOLanguageName == "ja")
            {
                GameSynth.WebUtils.Open("http://www.vendor.example/web/jp/index.html");
            }
            else if (info.TwoLetterISOLanguageName == "fr")
            {
                GameSynth.WebUtils.Open("http://www.vendor.example/web/fr/index.html");
            }
            else
            {
                GameSynth.WebUtils.Open("http://www.vendor.example/web/en/index.html");
            }
        }

        public void About()
        {
            // Raffraichir la page pour enlever le survol du boutton About
            DrawForm();

            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "About window.");

            AboutControl aboutControl = new AboutControl();
            aboutControl.Size = new Size(435, 402);
            DropShadowForm aboutForm = new DropShadowForm(DropShadowForm.MessageType.About, aboutControl, "About");
            aboutForm.ShowDialog();

        }

        /// <summary>
        /// Chooses the Japanese manual only when the current culture is exactly ja-JP, which is a
        /// different test from the UI-culture check used for the web pages. Any failure to open the
        /// file shows an error box.
        /// </summary>
        public void Manual()
        {
            string pdfFilename = "";
            if (System.Globalization.CultureInfo.CurrentCulture.Name == "ja-JP")
            {
                pdfFilename = m_exeFolder + Path.DirectorySeparatorChar + "DSP SciFi Manual (JP).pdf";
            }
            else
            {
                pdfFilename = m_exeFolder + Path.DirectorySeparatorChar + "DSP SciFi Manual (EN).pdf";
            }

            try
            {
                pdfFilename = "\"" + pdfFilename + "\"";
                GameSynth.WebUtils.Open(pdfFilename);
            }
            catch
            {
                SFMessageBox msgBox = new SFMessageBox(TextManager.Get(SFText.ERROR_PDF), SFMessageBox.ConfirmWindowButtons.OK);
                msgBox.Size = new Size(350, 100);
                DropShadowForm frmMsgBox = new DropShadowForm(DropShadowForm.MessageType.Error, msgBox, TextManager.Get(SFText.ERROR_PDF_TITLE));
                frmMsgBox.ShowDialog();
            }
        }
			
        public void Minimize()
        {
            WindowState = FormWindowState.Minimized;
            DrawForm();
        }
		
        private void MainForm_Resize(object sender, EventArgs e)
        {
            if (m_background != null)    // Background is not loaded at startup but resize is called
            {
                DrawForm();
            }
        }

        public void CloseProgram()
        {
            if (ConfirmClose())
                this.Close();
        }
        /// <summary>
        /// Stops playback, redraws, then lets the user pick a parameter file, starting in the
        /// settings' parameters folder.
        /// </summary>
        public void LoadPatch()
        {
            StopPlayingSound();
            DrawForm();

            // Show File Open prompt
            OpenFileDialog fd = new OpenFileDialog();
            fd.Title = TextManager.Get(SFText.LOAD_PARAM_TITLE);
            fd.Filter = TextManager.Get(SFText.LOAD_PARAM_FILTER);
            fd.InitialDirectory = Globals.Settings.SoundParametersFolder;
            fd.FilterIndex = 0;
            fd.RestoreDirectory = true;
            fd.Multiselect = false;

            if (fd.ShowDialog() == DialogResult.OK)
            {
                LoadPatch(fd.FileName);
            }
        }

        /// <summary>
        /// Loads a parameter file into the sound the file names, which may differ from the shown
        /// sound. The file header gives the category and sound names, and the matching patch loads
        /// the values. Undo records the shown sound's old values against the loaded patch's new
        /// ones under the shown indices. The loaded sound is then selected without animation and
        /// auto-played. Either read failure shows the returned message and stops.
        /// </summary>
        public void LoadPatch(string fileName)
        {
            // Archive previous values
            Sound sound = Globals.Categories[m_category].Sounds[m_lastSelectedSound];
            DSPPatch dspPatch = sound.Patch;
            float[] oldValues = Globals.UndoManager.GetPatchParameterData(dspPatch);    // Take values

            // Read filename and data info
            string catName="";
            string soundName="";
            string userMessage="";

            if (!DSPPatch.GetSoundInPatch(Application.ProductName, fileName, out catName, out soundName, out userMessage))
            {
                SFMessageBox msgBox = new SFMessageBox(userMessage, SFMessageBox.ConfirmWindowButtons.OK);
                msgBox.Size = new Size(300, 100);
                DropShadowForm frmMsgBox = new DropShadowForm(DropShadowForm.MessageType.Error, msgBox, "Unable to load");
                frmMsgBox.ShowDialog();
                return;
            }

            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Loading sound parameters: " + fileName);

            // Check category and sound names
            int newCategoryIndex = -1;
            int newSoundIndex = -1;
            DSPPatch newDspPatch = GetPatchAndIndices(catName, soundName, out newCategoryIndex, out newSoundIndex);
            
            // Load file
            if (!newDspPatch.Load(Application.ProductName, fileName, out userMessage))
            {
                SFMessageBox msgBox = new SFMessageBox(userMessage, SFMessageBox.ConfirmWindowButtons.OK);
                msgBox.Size = new Size(300, 100);
                DropShadowForm frmMsgBox = new DropShadowForm(DropShadowForm.MessageType.Error, msgBox, TextManager.Get(SFText.LOAD_PARAM_ERROR));
                frmMsgBox.ShowDialog();
                return;
            }

            // Take values after loading
            float[] newValues = Globals.UndoManager.GetPatchParameterData(newDspPatch);

            // Archive sound parameter changes
            Globals.UndoManager.LoadSoundParameters(m_category, m_lastSelectedSound, sound.SelectedSection, oldValues, newValues);

            // Update category madness !
            SelectCategory(newCategoryIndex, false);
            SelectSound(newSoundIndex, false);
            AutoPlay();
            DrawForm();
        }

        /// <summary>
        /// Saves the shown sound's parameters together with its category and sound names, which
        /// LoadPatch reads back. The suggested file name has each '/' replaced by '-'.
        /// </summary>
        public void SavePatch()
        {
            StopPlayingSound();
            DrawForm();

            // Show Save As prompt
            SaveFileDialog fd = new SaveFileDialog();
            fd.Title = TextManager.Get(SFText.SAVE_PARAM_TITLE);
            fd.Filter = TextManager.Get(SFText.SAVE_PARAM_FILTER);
            fd.InitialDirectory = Globals.Settings.SoundParametersFolder;
            fd.FilterIndex = 0;
            fd.FileName = TextManager.GetName(Globals.Categories[m_category].Sounds[m_lastSelectedSound]).Replace('/', '-');
            fd.RestoreDirectory = true;

            if (fd.ShowDialog() == DialogResult.OK)
            {
                if (Globals.Logger != null)
                    Globals.Logger.Write(Logger.Level.Info, "Saving sound parameters: " + fd.FileName);

                // Save it
                string error = "";
                if (!Globals.Categories[m_category].Sounds[m_lastSelectedSound].Patch.Save(Application.ProductName, fd.FileName, Globals.Categories[m_category].Name, Globals.Categories[m_category].Sounds[m_lastSelectedSound].Name, out error))
                {
                    SFMessageBox msgBox = new SFMessageBox(error, SFMessageBox.ConfirmWindowButtons.OK);
                    msgBox.Size = new Size(300, 100);
                    DropShadowForm frmMsgBox = new DropShadowForm(DropShadowForm.MessageType.Error, msgBox, TextManager.Get(SFText.SAVE_PARAM_ERROR));
                    frmMsgBox.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Puts back the values heard in the last playback of this sound, random ones included, and
        /// records the change for undo. It does nothing when the last played sound has a different
        /// name.
        /// </summary>
        public void Keep()
        {
            Sound sound = Globals.Categories[m_category].Sounds[m_lastSelectedSound];
            DSPPatch dspPatch = sound.Patch;    // Extract dspPatch information
            if (m_latestPlayedSound != Globals.Categories[m_category].Sounds[m_lastSelectedSound].Name)
            {
                return;
            }

            if (m_latestPlayValues == null)
            {
                BackupParameterValues(dspPatch, ref m_latestPlayValues);
            }

            float[] currentValues = Globals.UndoManager.GetPatchParameterData(dspPatch);

            RestoreParameterValues(dspPatch, ref m_latestPlayValues);

            float[] newValues = Globals.UndoManager.GetPatchParameterData(dspPatch);

            Globals.UndoManager.ResetSoundParameters(m_category, m_lastSelectedSound, sound.SelectedSection, currentValues, newValues);

            DrawForm();
        }

        /// <summary>
        /// Renders the values last heard to a numbered WAV in a per-day subfolder of the snap
        /// folder, then restores the current values. Files for a sound are named name_N.wav, and
        /// the next N is one above the highest found, so with name_1 and name_3 present the new
        /// file is name_4.
        /// </summary>
        public void Snap()
        {
            StopPlayingSound();

            if (!Directory.Exists(Globals.Settings.SnappedAudioFolder))
            {
                DisplaySimpleError(SFText.SNAP_FOLDER_NOTFOUND);
                return;
            }

            DateTime date = DateTime.Now;
            // The folder name is the year followed by the zero-padded month and day.
            string dayFolder = date.Year.ToString("D2") + date.Month.ToString("D2") + date.Day.ToString("D2");

            string dayPath = Globals.Settings.SnappedAudioFolder + Path.DirectorySeparatorChar + dayFolder;
            if (!Directory.Exists(dayPath))
            {
                try
                {
                    Directory.CreateDirectory(dayPath);
                }
                catch (Exception)
                {
                    // Folder can't be created : maybe suppressed between the check and the creation
                    DisplaySimpleError(SFText.SNAP_SUBFOLDER_CANTCREATE);
                    return;
                }
            }

            string file = TextManager.GetName(Globals.Categories[m_category].Sounds[m_lastSelectedSound]).Replace('/', '-') + "_";
            string[] files = Directory.GetFiles(dayPath);
            int lastIndex = 0;
            foreach (string str in files)
            {
                if (str.Contains(file))
                {
                    string clone = Path.GetFileNameWithoutExtension(str);
                    // The text after the last underscore must parse as an integer, since
                    // Convert.ToInt32 throws otherwise.
                    int val = Convert.ToInt32(clone.Substring(clone.LastIndexOf("_") + 1));
                    if (val > lastIndex)
                        lastIndex = val;
                }
            }
            file += (lastIndex + 1).ToString() + ".wav";

            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Snapping audio file: " + file + ".");

            DSPPatch dspPatch = Globals.Categories[m_category].Sounds[m_lastSelectedSound].Patch;    // Extract dspPatch information

            // Take snapshot of parameter values
            BackupParameterValues(dspPatch, ref m_valuesBeforeSnap);

            // If no latest is not available, or new playing value available, in both cases replace
            if (m_latestPlayValues == null || m_latestPlayedSound != Globals.Categories[m_category].Sounds[m_lastSelectedSound].Name)
            {
                // When no playback of this sound is stored, the current values are used.
                BackupParameterValues(dspPatch, ref m_latestPlayValues);
            }

            RestoreParameterValues(dspPatch, ref m_latestPlayValues);

            // Render to the file specified
            m_bDurationRequested = false;
            // Because m_bDurationRequested was cleared first, a duration request during this
            // render shows the dialog.
            RenderFile(dayPath + Path.DirectorySeparatorChar + file, dspPatch);

            RestoreParameterValues(dspPatch, ref m_valuesBeforeSnap);
        }

        /// <summary>
        /// Copies dspPatch's values into the shown sound's synth patch and renders it offline to a
        /// WAV at path. The rendering may call GetRenderingDuration. Frames equal samples divided
        /// by channels, so 88200 stereo samples give 44100 frames. Modular patches pass through
        /// NormalizeIfOverOne, and the file is written at the settings' sample rate and bit depth.
        /// </summary>
        public void RenderFile(string path, DSPPatch dspPatch)
        {
            // Render cursor
            Globals.MainForm.Cursor = Cursors.WaitCursor;

            GameSynth.Globals.Patch = Globals.Categories[m_category].Sounds[m_lastSelectedSound].GameSynthPatch;

            // Removing the handler before adding it keeps it attached exactly once, however often
            // this runs.
            GameSynth.Globals.Patch.ReferencedPatchLoaded -= Patch_ReferencedPatchLoaded;
            GameSynth.Globals.Patch.ReferencedPatchLoaded += Patch_ReferencedPatchLoaded;
            GameSynth.ExporterUtils.DSPParametersToGSParameters(dspPatch, null);

            AudioFile af = new AudioFile();
            af.SampleRate = (UInt32)Globals.Settings.SampleRate;
            af.Channels = (UInt32)GameSynth.Globals.Patch.GetChannelsNumber();

            GameSynth.Data.Patch.RenderingDurationRequested = GetRenderingDuration;
            af.Data = GameSynth.Data.Patch.GenerateOffline(ref GameSynth.Globals.Patch, af.Channels, 0f, 0f);

            af.Frames = (UInt32)af.Data.Length / af.Channels;

            // check for normalization                                                                                                           
            if (GameSynth.Globals.Patch is GameSynth.Data.Patches.Modular.ModularPatch)
            {
                GameSynth.DSP.Converter.NormalizeIfOverOne(af.Data);
            }

            // Rendered file
            GameSynth.WaveFile wav = new GameSynth.WaveFile(af.Data, af.SampleRate, (UInt16)af.Channels);
            wav.Write(path, Globals.Settings.BitDepth);

            // Restore cursor
            Globals.MainForm.Cursor = Cursors.Default;
        }

        // Delegate to get the rendering duration in silky synth and modular
        public float GetRenderingDuration()
        {
            // In a multi-file batch, the duration chosen for the first file is reused; in every
            // other case the dialog appears each time the engine asks.
            if (m_numFilesToRender != 1 && m_bDurationRequested)
            {
                return DurationControl.Duration;
            }

            DurationControl durationControl = new DurationControl();
            durationControl.Size = new Size(412, 104);
            DropShadowForm durationForm = new DropShadowForm(DropShadowForm.MessageType.Question, durationControl, "Duration");
            durationForm.ShowDialog();
            m_bDurationRequested = true;

            return DurationControl.Duration;
        }

        /// <summary>
        /// Raises the batch size by one, up to 20.
        /// </summary>
        public void RenderUp()
        {
            m_numFilesToRender++;

            if (m_numFilesToRender > 20)
            {
                m_numFilesToRender = 20;
            }

            DrawForm();
        }

        /// <summary>
        /// Lowers the batch size by one, not below 1.
        /// </summary>
        public void RenderDown()
        {
            m_numFilesToRender--;

            if (m_numFilesToRender < 1)
            {
                m_numFilesToRender = 1;
            }

            DrawForm();
        }

        /// <summary>
        /// Renders the shown sound to WAV. A count above 1 requires a randomizable patch and writes
        /// "name 01.wav", "name 02.wav" and so on beside the chosen file. The first file uses the
        /// current values, and each later one is randomized before rendering. The values from
        /// before the batch are restored at the end.
        /// </summary>
        public void Render()
        {
            StopPlayingSound();

            if ((m_numFilesToRender != 1) && (!Globals.Categories[m_category].Sounds[m_lastSelectedSound].Patch.IsRandomizable()))
            {
                DisplaySimpleError(SFText.RANDOM_NORENDER);
                return;
            }

            DrawForm();

            SaveFileDialog fd = new SaveFileDialog();
            fd.Title = TextManager.Get(SFText.SAVE_WAVE_TITLE);
            fd.Filter = TextManager.Get(SFText.SAVE_WAVE_FILTER);
            fd.InitialDirectory = Globals.Settings.RenderedAudioFolder;
            fd.FilterIndex = 0;
            fd.FileName = TextManager.GetName(Globals.Categories[m_category].Sounds[m_lastSelectedSound]).Replace('/', '-');
            fd.RestoreDirectory = true;

            if (fd.ShowDialog() == DialogResult.OK)
            {
                if (Globals.Logger != null)
                    Globals.Logger.Write(Logger.Level.Info, "Rendering audio file.");

                // Stop anything currently playing
                StopPlayingSound();

                m_bDurationRequested = false;

                if (m_numFilesToRender == 1)
                {
                    string path = fd.FileName;

                    RenderFile(path, Globals.Categories[m_category].Sounds[m_lastSelectedSound].Patch);
                }
                else
                {
                    // Archive and restore random state values because we might play randomized sound
                    BackupParameterValues(Globals.Categories[m_category].Sounds[m_lastSelectedSound].Patch, ref m_valuesBeforeRandomPlay);

                    for (uint i = 0; i < m_numFilesToRender; i++)
                    {
                        if (i != 0)
                        {
                            AssignRandomValues();
                        }
                        string path = fd.FileName;
                        // Drops the extension before numbering: out/laser.wav becomes out/laser
                        // 01.wav, out/laser 02.wav and so on.
                        path = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path));
                        path = path + " " + (i + 1).ToString("D2") + ".wav";

                        RenderFile(path, Globals.Categories[m_category].Sounds[m_lastSelectedSound].Patch);
                    }

                    RestoreParameterValues(Globals.Categories[m_category].Sounds[m_lastSelectedSound].Patch, ref m_valuesBeforeRandomPlay);
                }
            }
        }

        /// <summary>
        /// Opens the settings dialog; a changed sample rate is copied into the synth library's
        /// settings afterwards.
        /// </summary>
        public void EditSettings()
        {
            StopPlayingSound();
            DrawForm();

            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Editing settings.");

            SettingsControl settingsControl = new SettingsControl();
            settingsControl.Size = new Size(463, 330);
            DropShadowForm settingsForm = new DropShadowForm(DropShadowForm.MessageType.Settings, settingsControl, "Settings");
            settingsForm.ShowDialog();
            if (settingsControl.HasNewSampleRate)
            {
                GameSynth.Globals.Settings.SampleRate = Globals.Settings.SampleRate;
            }
        }

        /// <summary>
        /// Restarts playback after an edit when AUTO is pushed. It stops a current play through its
        /// button, stops the synth immediately, presses PLAY to start again and resets the random
        /// play button.
        /// </summary>
        private void AutoPlay()
        {
            SFCommandButton button = GetCommandButton("AUTO");
            if (!button.IsPushed)
            {
                return;
            }

            // Stop previous playback
            SFCommandButton stopButton = GetCommandButton("STOP");
            if (stopButton != null)
            {
                stopButton.Select();
                stopButton.UpdateBitmaps("PLAY");
            }

            // Play patch
            SFCommandButton playButton = GetCommandButton("PLAY");
            if (playButton != null)
            {
                // Stop playing
                StopImmediate();

                // Reset state
                playButton.Select();
                playButton.UpdateBitmaps("STOP");

                // Deactivate random mode button
                SFCommandButton randomPlayButton = GetCommandButton("RANDOMSTOP");
                if (randomPlayButton != null)
                {
                    randomPlayButton.UpdateBitmaps("RANDOMPLAY");
                    randomPlayButton.ButtonState = SFCommandButton.State.Normal;
                    randomPlayButton.IsPushed = false;
                }
            }
        }

        /// <summary>
        /// Plays the shown sound with its current values. If a random play is running, the values
        /// from before it are restored first so this play does not sound random values. The values
        /// are then stored as last played and copied into the synth patch, and the patch is
        /// initialized and handed to the engine.
        /// </summary>
        public void Play()
        {
            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Playing.");

            if (GetCommandButton("PLAY") != null)
            {
                Sound sound = Globals.Categories[m_category].Sounds[m_lastSelectedSound];
                DSPPatch dspPatch = sound.Patch;    // Fetch dspPatch parameters

                if (sound.GameSynthPatch == null)
                {
                    // Sound is not yet loaded
                    MessageBox.Show("Missing Sound Patch Data!");
                    return;
                }

                // Never archive values if randomly playing, this happen if user already clicked normal playing
                if (m_bIsPlayingRandom)
                {
                    m_bIsPlayingRandom = false;
                    RestoreParameterValues(dspPatch, ref m_valuesBeforeRandomPlay);
                    DrawForm();
                }

                // Archive last played patch
                BackupParameterValues(dspPatch, ref m_latestPlayValues);

                // The global patch is the one that Patch_ReferencedPatchLoaded and the engine
                // refer to; the playing-state handler restores the interface when the sound ends.
                GameSynth.Globals.Patch = sound.GameSynthPatch;
                GameSynth.Globals.Patch.ChangedPlayingState += Patch_ChangedPlayingState;

                GameSynth.Globals.Patch.ReferencedPatchLoaded -= Patch_ReferencedPatchLoaded;
                GameSynth.Globals.Patch.ReferencedPatchLoaded += Patch_ReferencedPatchLoaded;
                GameSynth.ExporterUtils.DSPParametersToGSParameters(dspPatch, null);

                StopEndOfVisualization();
                GameSynth.Globals.Patch.Initialize(false);

                Globals.Playback.PlaySynth(GameSynth.Globals.Patch);
            }
        }

        /// <summary>
        /// Runs when the patch's playing state changes. On stop, it resets both play buttons,
        /// restores values changed by a random play, detaches itself and stops the synth. Drawing
        /// goes through Invoke, so it runs on the form's thread whichever thread raised the event.
        /// </summary>
        private void Patch_ChangedPlayingState(GameSynth.Data.Patch sender)
        {
            if (!sender.IsPlaying)
            {
                // Set play/stop button icon back to play
                SFCommandButton btn = GetCommandButton("STOP");
                if (btn != null)
                {
                    btn.UpdateBitmaps("PLAY");
                    btn.ButtonState = SFCommandButton.State.Normal;
                    m_bIsPlayingRandom = false;
                    btn.IsPushed = false;
                }

                // Set random play/stop button icon back to play
                btn = GetCommandButton("RANDOMSTOP");
                if (btn != null)
                {
                    btn.UpdateBitmaps("RANDOMPLAY");
                    btn.ButtonState = SFCommandButton.State.Normal;
                    btn.IsPushed = false;

                    // Restore parameters
                    Sound sound = Globals.Categories[m_category].Sounds[m_lastSelectedSound];
                    DSPPatch dspPatch = sound.Patch;    // Fetch dspPatch parameters
                    m_bIsPlayingRandom = false;
                    RestoreParameterValues(dspPatch, ref m_valuesBeforeRandomPlay);
                }

                GameSynth.Globals.Patch.ChangedPlayingState -= Patch_ChangedPlayingState;
                Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);

                this.Invoke((MethodInvoker)delegate
                {
                    DrawForm();
                    StartSoundFinishedAnimation();
                });
            }
        }

        /// <summary>
        /// Starts the visualizer's after-play animation, which m_visuTimer drives until the
        /// visualizer reports it done.
        /// </summary>
        public void StartSoundFinishedAnimation()
        {
            Refresh();

            m_visuTimer.Enabled = true;
            m_visuTimer.Start();
            m_bVisuResetAnimation = true;
            
            Globals.Visualizer.StartAfterSoundPlayingAnimation(); // emphasized visualizer
        }

        /// <summary>
        /// Stops whatever is playing through the buttons. A button found in its stop state is
        /// reset; for random play, the values from before randomizing are restored. Only then are
        /// the synth stopped and the finish animation started. When no button is in a stop state,
        /// it does nothing.
        /// </summary>
        private void StopPlayingSound()
        {
            // Change command button
            bool changed = false;

            SFCommandButton btn = GetCommandButton("STOP");
            if (btn != null)
            {
                btn.UpdateBitmaps("PLAY");
                btn.ButtonState = SFCommandButton.State.Normal;
                btn.IsPushed = false;
                m_bIsPlayingRandom = false;
                changed = true;

            }

            btn = GetCommandButton("RANDOMSTOP");
            if (btn != null)
            {
                btn.UpdateBitmaps("RANDOMPLAY");
                btn.ButtonState = SFCommandButton.State.Normal;
                btn.IsPushed = false;
                changed = true;

                // Restore parameters
                Sound sound = Globals.Categories[m_category].Sounds[m_lastSelectedSound];
                DSPPatch dspPatch = sound.Patch;    // Fetch dspPatch parameters
                m_bIsPlayingRandom = false;
                RestoreParameterValues(dspPatch, ref m_valuesBeforeRandomPlay);
            }

            if (changed)
            {
                GameSynth.Globals.Patch.ChangedPlayingState -= Patch_ChangedPlayingState;
                Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
                this.Invoke((MethodInvoker)delegate
                {
                    DrawForm();
                    StartSoundFinishedAnimation();
                });
            }
        }

        /// <summary>
        /// When the patch loads a referenced patch, the shown sound's DSP values are applied to
        /// that patch as well.
        /// </summary>
        private void Patch_ReferencedPatchLoaded(GameSynth.Data.Patch sender, string refPatchPath, GameSynth.Data.Patch refPatch)
        {
            GameSynth.ExporterUtils.DSPParametersToGSParameters(Globals.Categories[m_category].Sounds[m_lastSelectedSound].Patch, refPatch);
        }

        /// <summary>
        /// Fades the synth out instead of cutting it as StopImmediate does.
        /// </summary>
        public void Stop()
        {
            Globals.Playback.StopSynth(Playback.StoppingMode.FadeOut);

            m_bIsPlayingRandom = false;
        }

        public void StopImmediate()
        {
            Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);

            m_bIsPlayingRandom = false;
        }

        /// <summary>
        /// Plays a randomized variant. A patch with nothing to randomize first gets full ranges,
        /// recorded for undo. The values before randomizing are stored for restoring later; the
        /// random values are assigned and stored as last played, so Keep and Snap reproduce them;
        /// then the patch plays.
        /// </summary>
        public void RandomPlay()
        {
            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Playing with randomization.");

            if (GetCommandButton("RANDOMPLAY") != null)
            {
                Sound sound = Globals.Categories[m_category].Sounds[m_lastSelectedSound];
                DSPPatch dspPatch = sound.Patch;

                if (sound.GameSynthPatch == null)
                {
                    // Sound is not yet loaded
                    MessageBox.Show("Missing Sound Patch Data!");
                    return;
                }

                // Set full random range if the patch can't be randomized
                if (!dspPatch.IsRandomizable())
                {
                    FullRange();
                    DrawForm();
                }

                m_bRandomPlayAborted = false;

                GameSynth.Globals.Patch = sound.GameSynthPatch;
                GameSynth.Globals.Patch.ChangedPlayingState += Patch_ChangedPlayingState;

                GameSynth.Globals.Patch.ReferencedPatchLoaded -= Patch_ReferencedPatchLoaded;
                GameSynth.Globals.Patch.ReferencedPatchLoaded += Patch_ReferencedPatchLoaded;

                BackupParameterValues(dspPatch, ref m_valuesBeforeRandomPlay);  // Save original values

                m_bIsPlayingRandom = true;

                AssignRandomValues();

                // Take snapshot of parameter values
                BackupParameterValues(dspPatch, ref m_latestPlayValues);
                GameSynth.ExporterUtils.DSPParametersToGSParameters(dspPatch, null);

                StopEndOfVisualization();
                GameSynth.Globals.Patch.Initialize(false);
                Globals.Playback.PlaySynth(GameSynth.Globals.Patch);
            }
        }

        // Called by snap or export random
        public DSPPatch GetDSPPatch()
        {
            if ((m_category != -1) && (m_lastSelectedSound != -1))
            {
                return Globals.Categories[m_category].Sounds[m_lastSelectedSound].Patch;
            }
            return null;
        }

        // Called by exporter to set memory values before render random set
        public void BackupParameterValuesBeforeRandom()
        {
            DSPPatch dspPatch = Globals.Categories[m_category].Sounds[m_lastSelectedSound].Patch;
            BackupParameterValues(dspPatch, ref m_valuesBeforeRandomPlay);
        }

        /// <summary>
        /// Counterpart of BackupParameterValuesBeforeRandom; it needs that backup to exist for the
        /// same patch.
        /// </summary>
        public void RestoreParameterValuesAfterRandom()
        {
            DSPPatch dspPatch = Globals.Categories[m_category].Sounds[m_lastSelectedSound].Patch;
            RestoreParameterValues(dspPatch, ref m_valuesBeforeRandomPlay);
        }

        /// <summary>
        /// Randomizes the shown sound's parameters within their ranges. Numbers are drawn uniformly
        /// from Value ± Range × (Max − Min), clipped to Min..Max and rounded for integers; Value 8
        /// with Range 0.3 on 0..10 gives 5..10. Enums change only when Range is exactly 1.
        /// Afterwards, amplitude-named parameters are lifted if all ended low, and the Transition
        /// sound gets one more adjustment.
        /// </summary>
        public void AssignRandomValues()
        {
            float maxPositiveValue = 0;
            List<DSPParameter> positiveAmplitudes = new List<DSPParameter>();

            // Seeding from the hash of a new GUID gives unrelated sequences even for calls made in
            // quick succession.
            Random rand = new Random(Guid.NewGuid().GetHashCode());
            DSPPatch dspPatch = Globals.Categories[m_category].Sounds[m_lastSelectedSound].Patch;

            // --- Transition stuff ---
            float drySilkyBefore = 0;
            float gainBefore = 0;
            float fadeBefore = 0;

            float silkyDryBefore = 0;

            // Keeps the values of four Transition parameters from before randomizing, found by
            // fixed section and parameter positions; step 3 uses them.
            if (Globals.Categories[m_category].Sounds[m_lastSelectedSound].Name == "Transition")
            {
                drySilkyBefore = dspPatch.Sections[0].DSPParameters[2].Value;
                gainBefore = dspPatch.Sections[1].DSPParameters[1].Value;
                fadeBefore = dspPatch.Sections[2].DSPParameters[0].Value;
                silkyDryBefore = dspPatch.Sections[3].DSPParameters[0].Value;
            }

            // --- Transition stuff end ---

            // 1st Step : We fetch dsp patch parameters from the current bank selected
            foreach (DSPSection section in dspPatch.Sections)
            {
                foreach (DSPParameter param in section.DSPParameters)
                {
                    if (param.Type == DSPParameter.DSPParameterType.Float || param.Type == DSPParameter.DSPParameterType.Integer)
                    {
                        float min = param.Value - param.Range * (param.Max - param.Min);
                        float max = param.Value + param.Range * (param.Max - param.Min);
                        if (min < param.Min)
                        {
                            min = param.Min;
                        }

                        if (max > param.Max)
                        {
                            max = param.Max;
                        }

                        float val = min + (max - min) * (float)rand.NextDouble();

                        if (param.Type == DSPParameter.DSPParameterType.Integer)
                        {
                            val = (float)Math.Round(val);
                        }
                        param.Value = val;

                        // Save the maximum value of amplitude parameters
                        if (TextManager.HasAmplitudeRelatedName(param))
                        {
                            positiveAmplitudes.Add(param);
                            if (param.Value > maxPositiveValue)
                            {
                                maxPositiveValue = param.Value;
                            }
                        }
                    }
                    else if (param.Type == DSPParameter.DSPParameterType.Enum)
                    {
                        if (param.Range == 1.0f)
                        {
                            int val = rand.Next(param.Strings.Count);
                            param.Value = val;
                        }
                    }
                }
            }

            // 2nd Step : Raise one amplitude if all of them are too low
            if (positiveAmplitudes.Count != 0 && maxPositiveValue < 0.5f)
            {
                // If amplitude parameters exist and all ended below 0.5, one picked at random is
                // set to the highest value plus up to 0.5; a highest value of 0.2 gives a new
                // value in 0.2..0.7.
                int i = rand.Next(positiveAmplitudes.Count);
                positiveAmplitudes[i].Value = maxPositiveValue + 0.5f * (float)rand.NextDouble();
            }

            // 3rd Step : If transition then correctly paste the computed random numbers together
            if (Globals.Categories[m_category].Sounds[m_lastSelectedSound].Name == "Transition")
            {
                // For Transition, if even the lowest of the four random values is above 0.30, the
                // first of them whose lower bound is below 0.30 is redrawn between that bound and
                // 0.30. The bound is the pre-random value minus the range span, clipped to Min. A
                // pre-random 0.5 with Range 0.4 on 0..1 gives a bound of 0.1 and a new value in
                // 0.1..0.3. If no bound is below 0.30, nothing changes.
                float lowestValue = 0;
                DSPParameter drySilkyParam = dspPatch.Sections[0].DSPParameters[2];
                float drySilkyValue = drySilkyParam.Value;
                lowestValue = drySilkyValue;
                float drySilkyLow = drySilkyBefore - drySilkyParam.Range * (drySilkyParam.Max - drySilkyParam.Min);
                if (drySilkyLow < drySilkyParam.Min)
                {
                    drySilkyLow = drySilkyParam.Min;
                }

                DSPParameter gainParam = dspPatch.Sections[1].DSPParameters[1];
                float gainValue = gainParam.Value;
                if (gainValue < lowestValue)
                {
                    lowestValue = gainValue;
                }
                float gainLow = gainBefore - gainParam.Range * (gainParam.Max - gainParam.Min);
                if (gainLow < gainParam.Min)
                {
                    gainLow = gainParam.Min;
                }

                DSPParameter fadeParam = dspPatch.Sections[2].DSPParameters[0];
                float fadeValue = fadeParam.Value;
                if (fadeValue < lowestValue)
                {
                    lowestValue = fadeValue;
                }
                float fadeLow = fadeBefore - fadeParam.Range * (fadeParam.Max - fadeParam.Min);
                if (fadeLow < fadeParam.Min)
                {
                    fadeLow = fadeParam.Min;
                }

                DSPParameter silkyDryParam = dspPatch.Sections[3].DSPParameters[0];
                float silkyDryValue = silkyDryParam.Value;
                if (silkyDryValue < lowestValue)
                {
                    lowestValue = silkyDryValue;
                }
                float silkyDryLow = silkyDryBefore - silkyDryParam.Range * (silkyDryParam.Max - silkyDryParam.Min);
                if (silkyDryLow < silkyDryParam.Min)
                {
                    silkyDryLow = silkyDryParam.Min;
                }


                // Make sure over max val 0.3
                if (lowestValue > 0.30f)
                {
                    if (drySilkyLow < 0.30f)
                    {
                        drySilkyParam.Value = drySilkyLow + (float)rand.NextDouble() * (0.30f - drySilkyLow);
                    }
                    else if (gainLow < 0.30f)
                    {
                        gainParam.Value = gainLow + (float)rand.NextDouble() * (0.30f - gainLow);
                    }
                    else if (fadeLow < 0.30f)
                    {
                        fadeParam.Value = fadeLow + (float)rand.NextDouble() * (0.30f - fadeLow);
                    }
                    else if (silkyDryLow < 0.30f)
                    {
                        silkyDryParam.Value = silkyDryLow + (float)rand.NextDouble() * (0.30f - silkyDryLow);
                    }
                }
            }
        }

        /// <summary>
        /// Fades the synth out and restores the values from before the random play.
        /// </summary>
        public void RandomStop()
        {
            Globals.Playback.StopSynth(Playback.StoppingMode.FadeOut);

            Sound sound = Globals.Categories[m_category].Sounds[m_lastSelectedSound];
            DSPPatch dspPatch = sound.Patch;
            m_bIsPlayingRandom = false;
            RestoreParameterValues(dspPatch, ref m_valuesBeforeRandomPlay);
        }

        /// <summary>
        /// Replaces dicValues with a new dictionary mapping "section:parameter" to the value for
        /// the whole patch. A repeated section and parameter name pair would make Dictionary.Add
        /// throw. When the caller passed m_latestPlayValues by ref, the field already holds the new
        /// dictionary, so the check matches and the shown sound is recorded as last played.
        /// </summary>
        private void BackupParameterValues(DSPPatch dspPatch, ref Dictionary<string, float> dicValues)
        {
            dicValues = new Dictionary<string, float>();
            foreach (DSPSection section in dspPatch.Sections)
            {
                foreach (DSPParameter param in section.DSPParameters)
                {
                    dicValues.Add(section.Name + ":" + param.Name, param.Value);
                }
            }

            if (dicValues == m_latestPlayValues)
            {
                m_latestPlayedSound = Globals.Categories[m_category].Sounds[m_lastSelectedSound].Name;
            }
        }

        /// <summary>
        /// Writes the stored values back by key. Every parameter of dspPatch must have an entry,
        /// because the indexer throws for a missing key, so the dictionary must come from a backup
        /// of the same patch.
        /// </summary>
        private void RestoreParameterValues(DSPPatch dspPatch, ref Dictionary<string, float> dicValues)
        {
            foreach (DSPSection section in dspPatch.Sections)
            {
                foreach (DSPParameter param in section.DSPParameters)
                {
                    param.Value = dicValues[section.Name + ":" + param.Name];
                }
            }
        }

        /// <summary>
        /// Undo and redo are carried out by the undo manager, which can select the affected sound
        /// through SelectPatchSection.
        /// </summary>
        public void Undo()
        {
            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Undo.");

            Globals.UndoManager.Undo();
        }

        public void Redo()
        {
            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Redo.");

            Globals.UndoManager.Redo();
        }

        /// <summary>
        /// Resets the shown patch, records the values before and after for undo, redraws, and plays
        /// the sound when AUTO is pushed.
        /// </summary>
        public void Reset()
        {
            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Reset.");

            // Archive parameter values for undo
            Sound sound = Globals.Categories[m_category].Sounds[m_lastSelectedSound];
            DSPPatch dspPatch = sound.Patch;
            float[] oldValues = Globals.UndoManager.GetPatchParameterData(dspPatch);

            // Reset all
            dspPatch.Reset();

            // Archive again after reset
            float[] newValues = Globals.UndoManager.GetPatchParameterData(dspPatch);
            Globals.UndoManager.ResetSoundParameters(m_category, m_lastSelectedSound, sound.SelectedSection, oldValues, newValues);

            DrawForm();

            if (GetCommandButton("AUTO").IsPushed)
            {
                Play();
            }
        }

        /// <summary>
        /// Sets every random range of the patch to 1 and records the change for undo as one step.
        /// </summary>
        public void FullRange()
        {
            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Full range.");

            // Archive parameter values for undo
            Sound sound = Globals.Categories[m_category].Sounds[m_lastSelectedSound];
            DSPPatch dspPatch = sound.Patch;
            float[] oldValues = Globals.UndoManager.GetPatchParameterData(dspPatch, false);

            // Reset all
            dspPatch.SetRandomRanges(1);

            // Archive again after reset
            float[] newValues = Globals.UndoManager.GetPatchParameterData(dspPatch, false);
            Globals.UndoManager.SetFullRandomRanges(m_category, m_lastSelectedSound, sound.SelectedSection, oldValues, newValues);

            DrawForm();
        }

        /// <summary>
        /// Sets every random range to 0 and records the change for undo as one step.
        /// </summary>
        public void ClearRange()
        {
            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Clear range.");

            // Archive parameter values for undo
            Sound sound = Globals.Categories[m_category].Sounds[m_lastSelectedSound];
            DSPPatch dspPatch = sound.Patch;
            float[] oldValues = Globals.UndoManager.GetPatchParameterData(dspPatch, false);

            // Reset all
            dspPatch.SetRandomRanges(0);

            // Archive again after reset
            float[] newValues = Globals.UndoManager.GetPatchParameterData(dspPatch, false);
            Globals.UndoManager.ClearRandomRanges(m_category, m_lastSelectedSound, sound.SelectedSection, oldValues, newValues);

            DrawForm();
        }

        /// <summary>
        /// Only logs the new state; AutoPlay and Reset read the AUTO button's pushed state
        /// themselves.
        /// </summary>
        public void Auto()
        {
            if (Globals.Logger != null)
            {
                string log = "Auto ";
                log += GetCommandButton("AUTO").IsPushed ? "On" : "Off";
                Globals.Logger.Write(Logger.Level.Info, log);
            }
        }
        
        /// <summary>
        /// Renders the shown sound to a temporary file and opens it in the configured audio editor.
        /// An empty or missing editor path shows an error before anything is rendered, and a
        /// failure to start the process shows another error.
        /// </summary>
        public void Edit()
        {
            StopPlayingSound();
            DrawForm();

            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Editing.");

            // Check file existence
            if (string.IsNullOrWhiteSpace(Globals.Settings.AudioEditorPath))
            {
                DisplaySimpleError(SFText.EDITOR_MISSING);
                return;
            }
            if (!File.Exists(Globals.Settings.AudioEditorPath))
            {
                DisplaySimpleError(SFText.EDITOR_NOTFOUND);
                return;
            }

            // Render file to a temp one
            string path = Path.GetTempFileName();

            // GetTempFileName has already created an empty file at path; RenderFile then writes
            // the WAV to that same path.
            m_bDurationRequested = false;

            RenderFile(path, Globals.Categories[m_category].Sounds[m_lastSelectedSound].Patch);

            // Run default application
            ProcessStartInfo startInfo = new ProcessStartInfo();
            // The file path is quoted because it may contain spaces; FileName needs no quotes.
            startInfo.FileName = Globals.Settings.AudioEditorPath;
            startInfo.Arguments = "\"" + path + "\"";

            try
            {
                Process.Start(startInfo);
            }
            catch (Exception)
            {
                // If the startup file is removed between the check & the process.start
                DisplaySimpleError(SFText.EDITOR_ERROR);
            }
        }

        /// <summary>
        /// Opens the export dialog modally.
        /// </summary>
        public void Export()
        {
            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Exporting.");

            UnityExportControl unityExport = new UnityExportControl();
            unityExport.Size = new Size(473, 364);
            DropShadowForm unityExportForm = new DropShadowForm(DropShadowForm.MessageType.Export, unityExport, "Export");
            unityExportForm.ShowDialog();
        }

        // Methods
        public void DisplaySimpleError(SFText text)
        {
            SFMessageBox msgBox = new SFMessageBox(TextManager.Get(text), SFMessageBox.ConfirmWindowButtons.OK);
            msgBox.Size = new Size(300, 100);
            DropShadowForm frmMsgBox = new DropShadowForm(DropShadowForm.MessageType.Error, msgBox, TextManager.Get(SFText.ERROR));
            frmMsgBox.ShowDialog();
        }

        // Overloaded for specific message text
        public void DisplaySimpleError(string text)
        {
            SFMessageBox msgBox = new SFMessageBox(text, SFMessageBox.ConfirmWindowButtons.OK);
            msgBox.Size = new Size(300, 100);
            DropShadowForm frmMsgBox = new DropShadowForm(DropShadowForm.MessageType.Error, msgBox, TextManager.Get(SFText.ERROR));
            frmMsgBox.ShowDialog();
        }

        /// <summary>
        /// Accepts a drop of a single file ending in .scifi in any letter case; any other drop gets
        /// no drop effect.
        /// </summary>
        private void MainForm_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] data = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (data.Length == 1 && data[0].ToLower().EndsWith(".scifi"))
                {
                    e.Effect = DragDropEffects.Move;
                }
            }
        }

        /// <summary>
        /// Loads the file only when DragEnter accepted the drop.
        /// </summary>
        private void MainForm_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Effect == DragDropEffects.Move)
            {
                string[] data = (string[])e.Data.GetData(DataFormats.FileDrop);
                LoadPatch(data[0]);
            }
        }

        // Double-click on file start
        public void LoadPatchFromDoubleClick(string[] args)
        {
            // Drag and drop double-click
            if (args.Length == 2)
            {
                // Expects exactly two arguments and treats the second as the file. The file must
                // exist and its name must contain .scifi, matched case-sensitively here. After
                // loading, the window is brought to the front.
                string dragDropFile = args[1];
                if (File.Exists(dragDropFile) && dragDropFile.Contains(".scifi"))
                {
                    LoadPatch(dragDropFile);
                    this.BringToFront();
                }
            }
        }

        /// <summary>
        /// Disposes the designer's components before the base form is disposed.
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
        /// Designer set-up. KeyPreview lets the form see key events first, AllowDrop enables file
        /// drops, and the form's mouse, key, drag, load, show, close and resize handlers are all
        /// attached here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.SuspendLayout();
            // 
            // MainForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1074, 670);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DSP Sci-Fi";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainForm_DragEnter);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyUp);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseUp);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.ResumeLayout(false);

        }
    }
}
