/*
 * Runs the synthesizer's main window. It creates one patch object and one editor per sound model,
 * shows the selected editor inside the scrolling editor panel, and sends command-panel buttons,
 * keyboard shortcuts, drag and drop, and patch-info list actions to the load, save, render, export
 * and bank routines. The patch being edited lives in the shared Globals.Patch, which nearly every
 * handler reads, so selecting a model must assign it before its editor is shown. Playback starts
 * from the main play button or a meta-parameter form and is followed through the patch's
 * ChangedPlayingState event. A timer decays the VU meter between engine updates, and presets are
 * written with their external resources copied next to them. The two defines at the top keep the
 * calls to the license checks marked Conditional with those symbols, which OnShown runs before
 * opening a file or the launcher.
 */
#define FULLVERSION
#define ENGINESPLUGIN

using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using System.Data;
using System.Threading;
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using System.Security.Cryptography;
using System.Reflection;

using GameSynth.Data;
using GameSynth.Data.Patches.Modular;
using GameSynth.Properties;
using GameSynth.Controls;
using GameSynth.Export;

namespace GameSynth
{
	public partial class MainForm : Form
	{
		private string m_exeFolder = "";
		/// <summary>
		/// Root of the per-user data folder under local application data, ending with a separator.
		/// The preset folders below are built by appending to it, so each of them ends with a
		/// separator too.
		/// </summary>
		public static readonly string GAMESYNTH_DATA_FOLDER = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar + "velmora" + Path.DirectorySeparatorChar + "GameSynth" + Path.DirectorySeparatorChar;
        /// <summary>
        /// Folder of the bundled presets. GetPresetFileName appends the model name and the preset
        /// file name to it, and CheckPresets probes one file under it to decide whether the presets
        /// are installed.
        /// </summary>
        public static readonly string PRESET_PATCHES_TSUGI_FOLDER = GAMESYNTH_DATA_FOLDER + "Patches" + Path.DirectorySeparatorChar + "Velmora" + Path.DirectorySeparatorChar;
        public static readonly string PRESET_PATCHES_USER_FOLDER = GAMESYNTH_DATA_FOLDER + "Patches" + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar;

        /// <summary>
        /// Amount taken from the form's outer Width and Height when sizing the editor panel. For
        /// example, with a form 1500 pixels wide and the panel's Left at 245, the panel becomes
        /// 1500 - (245 + 28) = 1227 pixels wide.
        /// </summary>
        private static readonly Size SIZE_OF_EDITOR_PARENT_PANEL_OFFSET = new Size(28, 51);

        // Product ids at the licensing service.
        private const int FULL_VERSION_PRODUCT_ID = 0;
        private const int ENGINES_PLUGIN_PRODUCT_ID = 0;

        /// <summary>
        /// Folder last used to load or save a patch. LoadPatchHelper and SaveAsPatch update it, a
        /// failed load empties it, and an empty value makes SaveAsPatch start in
        /// Globals.Settings.PatchPath instead.
        /// </summary>
        public static string m_s_lastPatchFolder = "";

        public bool IsDesignMode { get { return this.DesignMode; } }
		/// <summary>
		/// When true, OnKeyDown returns before any shortcut, before the editor's key handling and
		/// before base.OnKeyDown, so the form raises no KeyDown event either.
		/// </summary>
		public bool BypassOnKeyDown { get; set; }
        /// <summary>
        /// False only while SetSelectedModelEditor resizes an editor to the panel's client area,
        /// and true again as soon as that resize is done.
        /// </summary>
        public bool IsRescalingStrokes { get; set; }
        /// <summary>
        /// True only around the second model selection in LoadPatchHelper, so that
        /// SetSelectedModelEditor calls PreShownFromLoadPatch on an editor that is already shown.
        /// </summary>
        public bool IsLoadingPatch { get; set; }
        public List<Patch> WorkingPatchList { get { return m_workingPatchList; } }

        /// <summary>
        /// Set from outside this form together with FileDoubleClickCommandLineArguments.
        /// OnActivated opens that file once and then clears both, so later activations do nothing.
        /// </summary>
        public bool IsLoadFileByFileDoubleClick { get; set; }
        public string[] FileDoubleClickCommandLineArguments { get; set; }

        public string ExecutableFolder { get { return m_exeFolder; } }

		// 保存するプロジェクトデータ
		List<Patch> m_workingPatchList = new List<Patch>();
		/// <summary>
		/// One editor per patch type, reused every time that model is selected.
		/// CreatePatchAndEditor fills it up front, and GetSelectedModelEditor adds any type that is
		/// still missing.
		/// </summary>
		Dictionary<Type, EditorBase> m_workingEditorDictionary = new Dictionary<Type, EditorBase>();
		private List<Type> m_listInitializedEditors = new List<Type>();

		/// <summary>
		/// Patch types the user has selected at least once. The first selection of a type resets
		/// the variation slider to 100 and clears the patch's modified flag; later selections keep
		/// both as they are.
		/// </summary>
		private List<Type> m_listUsedPatches = new List<Type>();
        /// <summary>
        /// Launcher dialog shared through a static field. ShowLauncher shows it modally, then
        /// disposes it and sets it to null, so it is shown at most once.
        /// </summary>
        public static LauncherForm LauncherForm = null;

        private EditorBase m_editor = null;
        /// <summary>
        /// Play button of the meta-parameter list form while that form drives playback.
        /// editor_PatchInitialized switches this button to the stop images instead of the main one,
        /// and Patch_ChangedPlayingStateForMetaParameter resets it to null when playback ends.
        /// </summary>
        private GameSynthButton m_btnPlayForMetaParameter = null;
        private MetaParameterEditForm m_metaParamEditForm = null;
        /// <summary>
        /// True only while a preset is being applied. SetSelectedModelEditor and SetPatchInfo read
        /// it to treat the load as a preset load.
        /// </summary>
        private bool m_bLoadPresetPatch = false;
        /// <summary>
        /// True only during the model reselection in NewPatch, so SetSelectedModelEditor calls
        /// PreShownFromNewPatch.
        /// </summary>
        private bool m_bNewPatch = false;
        /// <summary>
        /// Reentry guard for OpenPatchOrBankFromCommandLineArgs. While a file from the command line
        /// is being opened, a second request is ignored.
        /// </summary>
        private bool m_bOpenFileByCommandLine = false;
        /// <summary>
        /// Set by a failed license check, which also closes the form. OnShown then skips the
        /// plug-in check, the preset check and the tutorial, and OnClosing exits without asking and
        /// without saving settings.
        /// </summary>
        private bool m_bWasLicenseError = false;
        /// <summary>
        /// Numeric text box laid over m_lblValue only while the variation value is being typed. It
        /// is added to Controls on a label click and removed at the end of input, so it is disposed
        /// by hand in OnClosing.
        /// </summary>
        private GameSynthNumericTextBox m_ntxtRandomRangeEfficiencyValue = null;
        private GameSynth.Input.SenselMorph m_senselMorph = new GameSynth.Input.SenselMorph();

		// ------------------------------------------------------
		// 初期化
		public MainForm()
		{
			// The designer controls must exist before the event wiring and the selector and meter
			// setup below use them.
			InitializeComponent();

            // Static events raised by the meta-parameter edit form. They keep the main variation
            // slider in step with that form and let it start or stop playback through this window.
            GUIUtils.MPEF_RandomrangeSliderValueChanged += GUIUtils_MPEF_RandomrangeSliderValueChanged;
            GUIUtils.MPEF_PlayButtonClicked += GUIUtils_MPEF_PlayButtonClicked;

            // Registers the model buttons before anything can select a model, since selection and
            // loading look buttons up by name.
            SetupPatchModelSelector();

            // Keeps the window invisible until OnLoad has parented every editor once and restored
            // the opacity.
            Opacity = 0;

            Globals.CurrentReadPatchPath = string.Empty;

            // The engine's meter events are handled through Invoke or act only on the timer, so
            // the handlers can be raised off the UI thread.
            Globals.Playback.UpdateVuMeter += new Playback.PlaybackEventHandler(Playback_UpdateVuMeter);
            Globals.Playback.ResetVuMeter += new Playback.PlaybackEventHandler(Playback_ResetVuMeter);

            // Creates m_timerVuMeter, which Playback_ResetVuMeter and StartVuMeterAnimation use
            // without a null check, so this has to happen in the constructor.
            SetupVuMeterPanel();
        }

        protected override void OnLoad(EventArgs e)
		{
            // The editor panel takes the form's color so the area around an editor matches the
            // window.
            m_pnlEditorParent.BackColor = BackColor;

            Assembly currentAssem;
            currentAssem = Assembly.GetExecutingAssembly();
            // The folder is cut at the last separator of the assembly path, so it has no trailing
            // separator. DisplayManual adds its own separator.
            m_exeFolder = currentAssem.Location.Substring(0, currentAssem.Location.LastIndexOf(Path.DirectorySeparatorChar));
			
			// Restores the saved bounds and maximized state before the window is first shown.
			ReadSettings();

            if (Globals.Logger != null)
            {
                Globals.Logger.Write(Logger.Level.Info, "Starting audio engine.");
            }

            // Playback start is retried until it succeeds. Choosing Exit ends the process at once,
            // so the dialog does not come back.
            while(!Globals.Playback.Start(Globals.Settings.SampleRate, Globals.Settings.FramesPerBuffer))
            {
                if (GameSynthMessageBox.Show("Please make sure that your headphones or speakers are connected.", "Unable to access the audio output", GameSynthMessageBox.Buttons.RetryExit, GameSynthMessageBox.Types.Error) == DialogResult.No)
                {
                    Environment.Exit(0);
                }
            }

            GUIUtils.BuildPrivateFontCollection();

            // Hardware inputs are opened here, on the UI thread, so MIDI events come back on it.
            string midiErrorText;
            Globals.MidiManager.Initialize(out midiErrorText);
            m_senselMorph.NewSenselEvent += SenselMorph_NewSenselEvent;
            m_senselMorph.Inititialize();

            // Routes the patch info panel's preset, meta-parameter, automation-curve and event
            // list actions to the handlers below, which edit Globals.Patch and tell m_editor to
            // refresh.
            m_pnlPatchInfo.PresetItemNameChanged += new PatchInfoPanel.ListingPanelPatchPresetItemNameChangedEventHandler(m_pnlPatchInfo_PresetItemNameChanged);
            m_pnlPatchInfo.PresetItemRemoved += new PatchInfoPanel.ListingPanelPatchPresetItemEventHandler(m_pnlPatchInfo_PresetItemRemoved);
            m_pnlPatchInfo.PresetItemSelected += new PatchInfoPanel.ListingPanelPatchPresetItemEventHandler(m_pnlPatchInfo_PresetItemSelected);
            m_pnlPatchInfo.PresetItemApply += new PatchInfoPanel.ListingPanelPatchPresetItemEventHandler(m_pnlPatchInfo_PresetItemApply);
            
            m_pnlPatchInfo.MetaParameterItemNameChanged += new PatchInfoPanel.ListingPanelItemNameChangedEventHandler(m_pnlPatchInfo_MetaParameterItemNameChanged);
			m_pnlPatchInfo.MetaParameterItemRemoved += new PatchInfoPanel.ListingPanelItemEventHandler(m_pnlPatchInfo_MetaParameterItemRemoved);
			m_pnlPatchInfo.MetaParameterItemSelected += new PatchInfoPanel.ListingPanelItemEventHandler(m_pnlPatchInfo_MetaParameterItemSelected);

			m_pnlPatchInfo.AutomationCurveItemNameChanged += new PatchInfoPanel.ListingPanelItemNameChangedEventHandler(m_pnlPatchInfo_AutomationCurveItemNameChanged);
			m_pnlPatchInfo.AutomationCurveItemRemoved += new PatchInfoPanel.ListingPanelItemEventHandler(m_pnlPatchInfo_AutomationCurveItemRemoved);
			m_pnlPatchInfo.AutomationCurveItemSelected += new PatchInfoPanel.ListingPanelItemEventHandler(m_pnlPatchInfo_AutomationCurveItemSelected);

            m_pnlPatchInfo.EventItemSelected += new PatchInfoPanel.ListingPanelItemEventHandler(m_pnlPatchInfo_EventItemSelected);
            m_pnlPatchInfo.EventItemRemoved += new PatchInfoPanel.ListingPanelItemEventHandler(m_pnlPatchInfo_EventItemRemoved);
            m_pnlPatchInfo.EventItemNameChanged += new PatchInfoPanel.ListingPanelItemNameChangedEventHandler(m_pnlPatchInfo_EventItemNameChanged);

            // The variation slider runs from 0 to 100 percent with no random range. ValueChanged
            // is hooked before SetValue(100), so the label shows "100.00" and an existing patch
            // gets RandomPlay set to 100.
            m_sliderRandomRangeEfficiency.SetRange(0f, 100f);
            m_sliderRandomRangeEfficiency.SetRandomRange(0f, 0f);
            m_sliderRandomRangeEfficiency.ValueChanged += new GameSynthRandomRangeSlider.GameSynthRandomRangeSliderEventHandler(m_sliderRandomRangeEfficiency_ValueChanged);
            m_sliderRandomRangeEfficiency.SetValue(100f);
            m_sliderRandomRangeEfficiency.Refresh();

            m_btnPlay.Click += new EventHandler(m_btnPlay_Click);

            m_synthesizerSelector.Enabled = true;
            m_pnlPatchInfo.Enabled = true;

            KeyPreview = true;

            UpdateTitle();

            // Builds the shared meta-parameter and automation-curve images used by these two
            // control classes before any editor or list is filled.
            GameSynth.Controls.PatchInfoListPanel.CreateMetaParameterAndAutomationCurveImages();
            GameSynth.Controls.Editor.GameSynthSliderPanel.CreateMetaParameterAndAutomationCurveImages();

            Opacity = 0;
            this.SuspendLayout();
            m_pnlEditorParent.SuspendLayout();
            // Each working editor is added to the panel once while Globals.Patch points at its own
            // patch, then all are removed again by the Clear below, so every editor has been
            // parented once before a model is picked. With an empty m_workingPatchList the loop
            // does nothing; a patch type without an editor throws KeyNotFoundException.
            foreach (Patch patch in m_workingPatchList)
            {
                EditorBase editor = m_workingEditorDictionary[patch.GetType()];

                Globals.Patch = patch;
                m_pnlEditorParent.Controls.Add(editor);
                Globals.Patch = null;
            }
            m_pnlEditorParent.Controls.Clear();
            m_pnlEditorParent.ResumeLayout();
            this.ResumeLayout();
            Thread.Sleep(100);
            Opacity = 100;

            // Runs after the slider's range and value are set, because the text box copies Minimum
            // 0, Maximum 100 and Value 100 from it.
            SetupRandomRangeEfficiencyControls();

            base.OnLoad(e);
        }

        protected override void OnShown(EventArgs e)
        {
            // Paints the window before the license checks can show modal dialogs over it.
            Refresh();

            // The plug-in license is checked only if the full-version check passed. Either check
            // may call Close on failure.
            CheckFullVersionLicense();
            if (m_bWasLicenseError == false)
            {
                CheckEnginesPlugInLicense();
            }

			// Exactly two arguments means the executable path plus one file to open; any other
			// count shows the launcher instead.
			if(Environment.GetCommandLineArgs().Length == 2)
			{
                OpenPatchOrBankFromCommandLineArgs(Environment.GetCommandLineArgs());
            }
            else
            {
                ShowLauncher();
            }
            
            base.OnShown(e);

            if (m_bWasLicenseError == false)
            {
                CheckPresets();
                // The first callback gives the arrow tip for a tutorial step: null for Start1,
                // otherwise the point below the middle of the model selector, converted to screen
                // coordinates. The second callback gives this form and the third gives null.
                Globals.TutorialManager.ShowTutorial(TutorialManager.TutorialID.Start1, new Func<TutorialManager.TutorialID, Point?>(delegate (TutorialManager.TutorialID id)
                {
                    if (id == TutorialManager.TutorialID.Start1)
                    {
                        return null;
                    }

                    Point displayPt = m_synthesizerSelector.Location;
                    displayPt.X += m_synthesizerSelector.Width / 2;
                    displayPt.Y += m_synthesizerSelector.Height;
                    return PointToScreen(displayPt);
                }), new Func<TutorialManager.TutorialID, Control>(delegate (TutorialManager.TutorialID id)
                {
                    return this;
                }), new Func<TutorialManager.TutorialID, Control>(delegate (TutorialManager.TutorialID id)
                {
                    return null;
                }));
            }
        }

        private void CheckPresets()
        {
            // One known bundled preset file is used as a probe for the whole preset folder. If it
            // is missing, the user may open the preset download page, whose file name ends in the
            // assembly's major and minor version, so version 1.1 gives a name ending "1.1.zip".
            string checkedPath = PRESET_PATCHES_TSUGI_FOLDER + Path.DirectorySeparatorChar + "Retro" + Path.DirectorySeparatorChar + "01 - Level up!.gspatch";
            if (File.Exists(checkedPath) == false)
            {
                string message = "GameSynth could not find the presets in the folder:" + Environment.NewLine + PRESET_PATCHES_TSUGI_FOLDER + Environment.NewLine + Environment.NewLine +
                                 "Please make sure that GameSynth is authorized to access your AppData folder." + Environment.NewLine + 
                                 "If you deleted the presets or the installer could not copy them, you can also install them manually." + Environment.NewLine + Environment.NewLine +
                                 "Do you want to download the GameSynth presets from the Velmora web site?";
                if (GameSynthMessageBox.Show(message, "Presets not found", GameSynthMessageBox.Buttons.YesNo, GameSynthMessageBox.Types.Information) == DialogResult.Yes)
                {
                    Version fullVSersion = Assembly.GetExecutingAssembly().GetName().Version;
                    WebUtils.Open("http://velmora.example/Software/GameSynth/GameSynth_Presets_" + fullVSersion.Major.ToString() + "." + fullVSersion.Minor.ToString() + ".zip");

                    GameSynthMessageBox.Show("Once the download is complete, please unzip the package in the following folder:" + Environment.NewLine + GAMESYNTH_DATA_FOLDER, "Installing the presets", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Information);
                }
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Closing is allowed by default. Only the confirmation dialog below sets Cancel.
			e.Cancel = false;

            if(Globals.Logger != null)
            {
                Globals.Logger.Write(Logger.Level.Info, "Stopping audio engine.");
            }

            // Sound is stopped before the confirmation, so it stays stopped even if the user then
            // cancels the close. The stop call depends on the engine mode: file playback uses
            // Stop, and synthesis or its fade-out uses an immediate StopSynth.
            if (Globals.Playback.EngineMode == Playback.Mode.PlayBack)
            {
                Globals.Playback.Stop();
            }
            else if (Globals.Playback.EngineMode == Playback.Mode.Synth || Globals.Playback.EngineMode == Playback.Mode.SynthFadeOut)
            {
                Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
            }

            if (Globals.Patch != null && Globals.Patch.IsPlaying == true)
            {
                Globals.Patch.IsPlaying = false;
            }

            // After a license failure the form closes at once, without the confirmation and
            // without writing settings or tutorial state.
            if (m_bWasLicenseError == true)
            {
                base.OnClosing(e);
                return;
            }

            if (GameSynthMessageBox.Show("Do you really want to exit GameSynth?", "Confirmation", GameSynthMessageBox.Buttons.YesNo, GameSynthMessageBox.Types.Question) == DialogResult.No)
            {
                e.Cancel = true;
                return;
            }

            // Bounds are only saved from the normal window state. Before a maximize or minimize,
            // WndProc has already stored the normal bounds, so the restore rectangle is kept
            // either way.
            if (WindowState == FormWindowState.Normal)
            {
                Globals.Settings.LastPosition = new Rectangle(Left, Top, Width, Height);
                Globals.Settings.HasLastPosition = true;
            }
            Globals.Settings.WasMinimized = WindowState == FormWindowState.Minimized;
            Globals.Settings.WasMaximized = WindowState == FormWindowState.Maximized;

            // The "<None>" value is what ShowLauncher tests for when the launcher is bypassed and
            // the last used model is wanted.
            Globals.Settings.LastModel = Globals.Patch == null ? "<None>" : Globals.Patch.Name;
            Globals.Settings.Write();

            Globals.TutorialManager.Write();

            m_senselMorph.Terminate();

            // The text box is only inside Controls while editing, so the form's own disposal may
            // not reach it.
            if (m_ntxtRandomRangeEfficiencyValue != null && m_ntxtRandomRangeEfficiencyValue.IsDisposed == false)
            {
                m_ntxtRandomRangeEfficiencyValue.Dispose();
                m_ntxtRandomRangeEfficiencyValue = null;
            }

            base.OnClosing(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (BypassOnKeyDown == true)
			{
				return;
			}

            // CheckActiveControlNotTextBox returns true when some focused control is a TextBox, so
            // the shortcuts below run only when no text box has focus. Keys typed into a text box
            // fall through to the editor and base handling.
            if (CheckActiveControlNotTextBox(Controls) == false)
            {
                switch (e.KeyCode)
                {
                    case Keys.B:
                        if (e.Control)
                        {
                            e.Handled = true;
                            EditBank();
                        }
                        break;

                    case Keys.E:
                        if (e.Control)
                        {
                            e.Handled = true;
                            if (Globals.Patch != null)
                            {
                                ExportData();
                            }
                        }
                        break;

                    // Ctrl+L shows the saved patch file selected in the Windows file explorer.
                    // Plain L has a different use: in the Whoosh editor it toggles the horizontal
                    // line drawn on the spectral analysis.
                    case Keys.L:
                        if (e.Control)
                        {
                            e.Handled = true;
                            if (Globals.Patch != null)
                            {
                                if (string.IsNullOrWhiteSpace(Globals.Patch.Path))
                                {
                                    GameSynthMessageBox.Show("The patch has not been saved on disk yet, or is not accessible.", "Unable to locate the patch", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
                                }
                                else
                                {
                                    Process.Start("explorer.exe", "/select, \"" + Globals.Patch.Path + "\"");
                                }
                            }
                        }
                        else if (m_editor is WhooshEditor)
                        {
                            e.Handled = true;
                            WhooshEditor whooshEditor = m_editor as WhooshEditor;
                            whooshEditor.DrawAnalysisSpectralHoriLine = !whooshEditor.DrawAnalysisSpectralHoriLine;
                        }
                        break;

                    case Keys.N:
                        if (e.Control)
                        {
                            e.Handled = true;
                            NewPatch();
                        }
                        break;

                    case Keys.O:
                        if (e.Control)
                        {
                            e.Handled = true;
                            LoadPatch();
                        }
                        break;

                    case Keys.R:
                        if (e.Control)
                        {
                            e.Handled = true;
                            if (Globals.Patch != null)
                            {
                                RenderAudio();
                            }
                        }
                        break;

                    case Keys.S:
                        if (e.Control)
                        {
                            e.Handled = true;
                            if (Globals.Patch != null)
                            {
                                SavePatch(Globals.Patch.Path);
                            }
                        }
                        break;

                    // T works without Ctrl. For an unsaved patch it returns before base.OnKeyDown;
                    // otherwise it opens the DSP series form modally. Handled is not set here, so
                    // the editor also receives the key.
                    case Keys.T:
                        if (Globals.Patch != null)
                        {
                            if (Globals.Patch.Path == string.Empty)
                            {
                                GameSynthMessageBox.Show("The patch must be saved first, so that it can be referenced.", "Save your patch", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
                                return;
                            }
                            else
                            {
                                GameSynth.Export.DSPSeriesExporter.DSPSeriesForm dspSeriesForm = new GameSynth.Export.DSPSeriesExporter.DSPSeriesForm();
                                dspSeriesForm.ShowDialog(this);
                            }
                        }
                        break;

                    case Keys.W:
                        if (e.Control)
                        {
                            e.Handled = true;
                            OpenRepository();
                        }
                        break;

                    // Space plays only when a patch and an editor exist. SuppressKeyPress also
                    // stops the KeyPress that would follow, so a focused button is not clicked as
                    // well.
                    case Keys.Space:
                        if (Globals.Patch != null && m_editor != null)
                        {
                            e.Handled = true;
                            m_editor.PrePlaybackByMainPlayButton();
                            PerformPlayButtonClick();
                            e.SuppressKeyPress = true;
                        }
                        break;

                    // Delete removes the selected sketch-pad object only in the weather editor; in
                    // any other editor the key is passed on.
                    case Keys.Delete:
                        WeatherEditor weatherEditor = m_editor as WeatherEditor;
                        if (weatherEditor != null)
                        {
                            e.Handled = true;
                            weatherEditor.DeleteSelectedSketchPadObject();
                        }
                        break;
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
                    case Keys.F13:
                    case Keys.F14:
                    case Keys.F15:
                    case Keys.F16:
                    case Keys.F17:
                    case Keys.F18:
                    case Keys.F19:
                    case Keys.F20:
                    case Keys.F21:
                    case Keys.F22:
                    case Keys.F23:
                    case Keys.F24:
                        // Any function key from F1 to F24 stops the sound and lets the selector
                        // map the key to a model button.
                        e.Handled = true;
                        StopSoundImmediately();
                        m_synthesizerSelector.SelectButtonFromFunctionKey(e.KeyCode);
                        break;

                    default:
                        e.Handled = false;
                        break;
                }
            }

            // Keys not claimed above, including every key typed while a text box has focus, go to
            // the current editor.
            if (e.Handled == false)
            {
                if (m_editor != null)
                {
                    m_editor.OnGameSynthKeyEvent(e);
                }
            }

            base.OnKeyDown(e);
		}

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Stores the launcher's settings whenever closing starts, before the base handling
            // runs.
            GameSynth.Controls.Launcher.LauncherPanel.SaveLauncherSettings();

            base.OnFormClosing(e);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x0112) // WM_SYSCOMMAND
            {
                if (m.WParam == new IntPtr(0xF030) || m.WParam == new IntPtr(0xF020)) // SC_MAXIMIZE, SC_MINIMIZE
                {
                    // Stores the normal bounds just before the window maximizes or minimizes,
                    // because OnClosing saves bounds only in the normal state.
                    Globals.Settings.LastPosition = new Rectangle(Left, Top, Width, Height);
                    Globals.Settings.HasLastPosition = true;
                }
            }
            base.WndProc(ref m);
        }

        protected override void OnActivated(EventArgs e)
        {
            // The file stored for this activation is opened once; clearing both values afterwards
            // keeps later activations from opening it again.
            if(IsLoadFileByFileDoubleClick == true && FileDoubleClickCommandLineArguments != null)
	        {
                OpenPatchOrBankFromCommandLineArgs(FileDoubleClickCommandLineArguments);

                IsLoadFileByFileDoubleClick = false;
                FileDoubleClickCommandLineArguments = null;
	        }

            base.OnActivated(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            // Frees static images shared by these control classes once the window is closed.
            GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.GameSynthVoiceFXSliderPanel.ReleaseImages();
            GameSynth.Controls.Editor.GameSynthButtonPanel.ReleaseImages();

            base.OnClosed(e);
        }

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

            // Both resize and size-change rerun the layout, so the bottom controls and the editor
            // panel follow every change in size.
            RelocationControls();
		}

        protected override void OnSizeChanged(EventArgs e)
		{
            base.OnSizeChanged(e);

            RelocationControls();
        }

		public void CreatePatchAndEditor()
		{
			// Builds one patch and one editor for each entry in Globals.ModelsInfo. Globals.Patch
			// is set to the new patch because SetupEditor initializes the editor from it, then
			// reset to null. A repeated PatchType makes Dictionary.Add throw ArgumentException.
			foreach (ModelInformation info in Globals.ModelsInfo)
			{
				Patch patch = (Patch)Activator.CreateInstance(info.PatchType);
				Globals.Patch = patch;
				m_workingPatchList.Add(patch);
	
				EditorBase editor = (EditorBase)Activator.CreateInstance(info.EditorType);
				SetupEditor(editor);
	
				m_workingEditorDictionary.Add(info.PatchType, editor);
				Globals.Patch = null;
			}
		}

        public void OpenPatchOrBankFromCommandLineArgs(string[] args)
        {
            // args[0] is the executable; only args[1] is opened. The test on extensions uses
            // Contains, so any path that has ".gspatch" anywhere, such as "a.gspatch.bak", is
            // treated as a patch, and patches are tested before banks.
            if (args.Length == 2)
            {
                string filePath = args[1];
                if (File.Exists(filePath) == true && m_bOpenFileByCommandLine == false)
                {
                    // The flag blocks a second call from opening another file while this one still
                    // shows dialogs, for example through OnActivated.
                    m_bOpenFileByCommandLine = true;

                    if (filePath.Contains(PATCH_EXTENSION_WITH_DOT))
                    {
                        if (ShowSavingConfirmMessage() == false)
                        {
                            LoadPatchHelper(filePath);
                        }
                    }
                    else if (filePath.Contains(".gsbank"))
                    {
                        string openTargetFile = string.Empty;
                        // A bank opens in the bank editor; only when it closes with OK is the
                        // patch it names loaded.
                        if (OpenBankEditor(out openTargetFile, filePath) == DialogResult.OK)
                        {
                            LoadPatchHelper(openTargetFile);
                        }
                    }

                    m_bOpenFileByCommandLine = false;
                }
            }
        }
			
		private void SetupRandomRangeEfficiencyControls()
        {
            // The text box takes the label's size, place, font and color so that it covers the
            // label exactly while editing. Its range, value and step come from the slider.
            m_ntxtRandomRangeEfficiencyValue = new GameSynthNumericTextBox();
            m_ntxtRandomRangeEfficiencyValue.Size = m_lblValue.Size;
            m_ntxtRandomRangeEfficiencyValue.Location = m_lblValue.Location;
            m_ntxtRandomRangeEfficiencyValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            m_ntxtRandomRangeEfficiencyValue.Font = m_lblValue.Font;
            m_ntxtRandomRangeEfficiencyValue.ForeColor = m_lblValue.ForeColor;
            m_ntxtRandomRangeEfficiencyValue.Minimum = m_sliderRandomRangeEfficiency.GetRange().Minimum;
            m_ntxtRandomRangeEfficiencyValue.Maximum = m_sliderRandomRangeEfficiency.GetRange().Maximum;
            m_ntxtRandomRangeEfficiencyValue.Value = m_sliderRandomRangeEfficiency.DisplayValue;
            m_ntxtRandomRangeEfficiencyValue.Increment = m_sliderRandomRangeEfficiency.SmallIncrementalValue;
            m_ntxtRandomRangeEfficiencyValue.IsInteger = false;
            m_ntxtRandomRangeEfficiencyValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            m_ntxtRandomRangeEfficiencyValue.Multiline = false;

            // Backcolor is a little dark than m_lblValue.
            float r = m_lblValue.BackColor.R * 0.9f;
            float g = m_lblValue.BackColor.G * 0.9f;
            float b = m_lblValue.BackColor.B * 0.9f;
            m_ntxtRandomRangeEfficiencyValue.BackColor = Color.FromArgb(m_lblValue.BackColor.A, (int)r, (int)g, (int)b);

            m_ntxtRandomRangeEfficiencyValue.ValueChanged += m_ntxtRandomRangeEfficiencyValue_ValueChanged;
            m_ntxtRandomRangeEfficiencyValue.EndOfKeyInput += m_ntxtRandomRangeEfficiencyValue_EndOfKeyInput;

            m_sliderRandomRangeEfficiency.KeyDown += m_sliderRandomRangeEfficiency_KeyDown;
            m_lblValue.Click += m_lblValue_Click;
        }

        private void ReadSettings()
        {
            // Saved bounds are restored only if they overlap the working area of some current
            // screen. If none does, the saved position is dropped and the designer's centered
            // start is used instead.
            if(Globals.Settings.HasLastPosition)
            {
                Screen[] screens = Screen.AllScreens;
                bool foundWorkingPlace = false;
                foreach(Screen screen in screens)
                {
                    if(screen.WorkingArea.IntersectsWith(Globals.Settings.LastPosition))
                    {
                        Left = Globals.Settings.LastPosition.Left;
                        Top = Globals.Settings.LastPosition.Top;
                        Size = Globals.Settings.LastPosition.Size;
                        foundWorkingPlace = true;
                        break;
                    }
                }

                if(foundWorkingPlace == false)
                {
                    Globals.Settings.HasLastPosition = false;
                }
            }

            if(Globals.Settings.WasMaximized)
            {
                WindowState = FormWindowState.Maximized;
            }
        }
		
		private void ShowLauncher()
        {
            // A failed license check calls Close in OnShown, which disposes the form, so nothing
            // more is shown after that.
            if(this.IsDisposed == true)
            {
                return;
            }

            // With the launcher bypassed, DefaultModel "<None>" selects no model, "<Last Used>"
            // selects LastModel unless that is "<None>", and any other value is taken as a model
            // button name.
            if(Globals.Settings.BypassProjectLauncher == true)
            {
                if(Globals.Settings.DefaultModel != "<None>")
                {
                    if(Globals.Settings.DefaultModel != "<Last Used>")
                    {
                        m_synthesizerSelector.SelectButton(Globals.Settings.DefaultModel);
                    }
                    else
                    {
                        if(Globals.Settings.LastModel != "<None>")
                        {
                            m_synthesizerSelector.SelectButton(Globals.Settings.LastModel);
                        }
                    }
                }
                return;
            }
            
            // New opens a fresh patch, and both open modes load ProjectPath and add it to the
            // recent projects list.
            if(LauncherForm.ShowDialog(this) == DialogResult.OK)
            {
                switch (LauncherForm.ProjectOpenMode)
                {
                    case LauncherForm.ProjectOpenModes.New:
                        NewPatch();
                        break;

                    case LauncherForm.ProjectOpenModes.OpenOther:
                    case LauncherForm.ProjectOpenModes.Open:
                        LoadPatchHelper(LauncherForm.ProjectPath, true);
                        break;
                }
            }

            LauncherForm.Dispose();
            LauncherForm = null;
        }

		private void ResetPatch(Patch patch, bool needInitParameter)
		{
			// Replaces the working patch of the same type, keeping one patch per type in the list.
			// If no patch of that type is in the list, FindIndex returns -1 and the indexer throws
			// ArgumentOutOfRangeException.
			m_workingPatchList[m_workingPatchList.FindIndex(delegate(Patch p)
			{
				return p.GetType().Equals(patch.GetType());
			})] = patch;

			if(m_workingEditorDictionary.ContainsKey(patch.GetType()))
			{
				// The flag is read by the model selection handler, which reinitializes the editor
				// from the patch when it is true. Both callers shown pass false.
				m_workingEditorDictionary[patch.GetType()].NeedInitializeParameters = needInitParameter;
			}
		}

        public bool CheckActiveControlNotTextBox(Control.ControlCollection collection)
        {
            // Searches depth-first through every control and its children, stopping at the first
            // focused TextBox.
            foreach(Control control in collection)
            {
                if(control.Focused == true)
                {
                    if(control is TextBox)
                    {
                        return true;
                    }
                }

                if(CheckActiveControlNotTextBox(control.Controls) == true)
                {
                    return true;
                }
            }

            return false;
        }

        public static int GetColorIndexForMetaParameter(Patch patch)
        {
            // Returns the lowest color index from 0 to 15 that no meta-parameter of the patch
            // uses. With indices {0, 1, 3} in use it returns 2; when all 16 are used, First throws
            // InvalidOperationException.
            List<int> listUsedIndeces = new List<int>();
            List<string> p = patch.MetaParameter_GetNames();
            foreach (string n in p)
            {
                MetaParameter m = patch.MetaParameter_Get(n);
                listUsedIndeces.Add(m.ColorIndex);
            }

            List<int> listIndeces = new List<int>();
            for (int i = 0; i < 16; i++)
            {
                listIndeces.Add(i);
            }

            if (listUsedIndeces.Count != 0)
            {
                listUsedIndeces.ForEach(delegate(int v)
                {
                    listIndeces.Remove(v);
                });
            }

            return listIndeces.First();
        }

        private int GetMetaParameterAndAutomationCurveColorIndex(bool forAutomationCurve)
        {
            // Same lowest-free-index rule as GetColorIndexForMetaParameter, but on Globals.Patch,
            // with meta-parameters and automation curves counted as two separate pools, so a curve
            // and a meta-parameter can share an index.
            List<int> listUsedIndeces = new List<int>();

            if (forAutomationCurve == false)
            {
                foreach (string n in Globals.Patch.MetaParameter_GetNames())
                {
                    MetaParameter m = Globals.Patch.MetaParameter_Get(n);
                    listUsedIndeces.Add(m.ColorIndex);
                }
            }
            else
            {
                foreach (string n in Globals.Patch.AutomationCurve_GetNames())
                {
                    AutomationCurve a = Globals.Patch.AutomationCurve_Get(n);
                    listUsedIndeces.Add(a.ColorIndex);
                }
            }

            List<int> listIndeces = new List<int>();
            for (int i = 0; i < 16; i++)
            {
                listIndeces.Add(i);
            }

            if (listUsedIndeces.Count != 0)
            {
                listUsedIndeces.ForEach(delegate(int v)
                {
                    listIndeces.Remove(v);
                });
            }

            return listIndeces.First();
        }

        public void StopSoundImmediately()
        {
            // Stops synthesis at once, resets the main play button images, stops the info panel's
            // animation and clears the patch's playing flag. Most commands call this first.
            Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
            PlaybackFinished();
            m_pnlPatchInfo.StopAnimationImmediately();

            if (Globals.Patch != null)
            {
                Globals.Patch.IsPlaying = false;
            }
        }

        #region Preset files.

        private string GetPresetFileName(string presetName, PatchPresetKinds kind)
        {
            // Builds folder, model name, preset name and extension, for example
            // ...\Patches\User\Whoosh\MyPreset.gspatch. It reads Globals.Patch.Name, so a model
            // must be selected.
            string presetFolder = (kind == PatchPresetKinds.User) ? PRESET_PATCHES_USER_FOLDER : PRESET_PATCHES_TSUGI_FOLDER;
            return presetFolder + Globals.Patch.Name + Path.DirectorySeparatorChar + presetName + PATCH_EXTENSION_WITH_DOT;
        }

        private string GetPresetSamplesFolderName(string presetFileName)
        {
            // The resources of "MyPreset.gspatch" go in the sibling folder "MyPreset_Data".
            return Path.GetDirectoryName(presetFileName) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(presetFileName) + "_Data";
        }

        private static XDocument LoadPresetXmlDocument(string fileName)
        {
            // DTDs are refused and no resolver is set, so no external entity is fetched while
            // reading; whitespace is dropped from the loaded tree.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            settings.IgnoreWhitespace = true;
            using (XmlReader reader = XmlReader.Create(fileName, settings))
            {
                return XDocument.Load(reader);
            }
        }

        private void SaveExternalResourceOfPreset(string presetPatchFileName)
        {
            // Copies every external file that the written preset refers to into the preset's _Data
            // folder, then rewrites those references to be relative to the preset folder and saves
            // the preset again. With no references, nothing is created.
            XDocument presetDocument = LoadPresetXmlDocument(presetPatchFileName);
            List<XAttribute> resourceAttributes = GetExternalResourcePathValueAttributes(presetDocument);
            if (resourceAttributes.Count == 0)
            {
                return;
            }

            string samplesFolder = GetPresetSamplesFolderName(presetPatchFileName);
            // The folder is deleted and recreated so that copies left from an earlier save of the
            // same preset do not stay behind.
            if (Directory.Exists(samplesFolder) == true)
            {
                RemoveReadonlyAttribute(new DirectoryInfo(samplesFolder));
                Directory.Delete(samplesFolder, true);
            }
            Directory.CreateDirectory(samplesFolder);

            // Group the resource paths by their file name.
            Dictionary<string, List<string>> pathsByFileName = new Dictionary<string, List<string>>();
            foreach (XAttribute attribute in resourceAttributes)
            {
                string fileName = Path.GetFileName(attribute.Value);
                if (pathsByFileName.ContainsKey(fileName) == false)
                {
                    pathsByFileName.Add(fileName, new List<string>());
                }
                pathsByFileName[fileName].Add(attribute.Value);
            }

            // Copy the resources. Different files sharing a name get a number.
            Dictionary<string, string> copiedPaths = new Dictionary<string, string>();
            foreach (KeyValuePair<string, List<string>> entry in pathsByFileName)
            {
                // The same path can appear in several attributes; Distinct copies it once. Two
                // different paths named kick.wav become kick(1).wav and kick(2).wav. File.Copy
                // throws if a source file is missing or a destination already exists.
                List<string> sourcePaths = entry.Value.Distinct().ToList();
                if (sourcePaths.Count == 1)
                {
                    string sourcePath = sourcePaths.First();
                    string destinationPath = samplesFolder + Path.DirectorySeparatorChar + Path.GetFileName(sourcePath);
                    File.Copy(sourcePath, destinationPath);
                    copiedPaths.Add(sourcePath, destinationPath);
                }
                else
                {
                    for (int i = 0; i < sourcePaths.Count; i++)
                    {
                        string sourcePath = sourcePaths[i];
                        string destinationPath = samplesFolder + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(sourcePath) + "(" + (i + 1).ToString() + ")" + Path.GetExtension(sourcePath);
                        File.Copy(sourcePath, destinationPath);
                        copiedPaths.Add(sourcePath, destinationPath);
                    }
                }
            }

            // Store the paths relative to the preset folder.
            string presetFolder = Path.GetDirectoryName(presetPatchFileName);
            foreach (XAttribute attribute in resourceAttributes)
            {
                if (copiedPaths.ContainsKey(attribute.Value))
                {
                    // Cutting the preset folder's length leaves a path that starts with a
                    // separator, for example "\MyPreset_Data\kick.wav". An attribute listed twice
                    // finds its value already rewritten and no longer a key, so the second visit
                    // skips it.
                    attribute.Value = copiedPaths[attribute.Value].Remove(0, presetFolder.Length);
                }
            }

            presetDocument.Save(presetPatchFileName);
        }

        private void RemoveReadonlyAttribute(DirectoryInfo dirInfo)
        {
            // Read-only flags are cleared on the folder, its files and every subfolder, because
            // Directory.Delete throws on read-only files.
            if ((dirInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                dirInfo.Attributes = FileAttributes.Normal;
            }

            foreach (FileInfo fileInfo in dirInfo.GetFiles())
            {
                if ((fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    fileInfo.Attributes = FileAttributes.Normal;
                }
            }

            foreach (DirectoryInfo subDirInfo in dirInfo.GetDirectories())
            {
                RemoveReadonlyAttribute(subDirInfo);
            }
        }

        private string RestorePresetExternalResourcesPath(string presetPathFileName)
        {
            // Turns the relative resource paths of a preset back into full paths by putting the
            // preset folder in front of each. The result is saved as "<name>_load.gspatch" next to
            // the preset and that file name is returned; a preset without resources is returned
            // unchanged.
            string presetFolder = Path.GetDirectoryName(presetPathFileName);
            XDocument presetDocument = LoadPresetXmlDocument(presetPathFileName);
            List<XAttribute> resourceAttributes = GetExternalResourcePathValueAttributes(presetDocument);
            if (resourceAttributes.Count == 0)
            {
                return presetPathFileName;
            }

            foreach (XAttribute attribute in resourceAttributes)
            {
                attribute.Value = presetFolder + attribute.Value;
            }

            string loadFileName = presetFolder + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(presetPathFileName) + "_load" + Path.GetExtension(presetPathFileName);
            presetDocument.Save(loadFileName);
            return loadFileName;
        }

        private List<XElement> GetExternalResourcePathElementsFromPresetPatchXMLDocument(XDocument presetPatchXMLDocument)
        {
            // Collects elements with any attribute containing ".wav" or the patch extension,
            // comparing in lower case. An element matching both tests is listed twice.
            List<XElement> elements = presetPatchXMLDocument.Descendants()
                .Where(elem => elem.Attributes().Any(attr => attr.Value.ToLower().Contains(".wav")))
                .ToList();

            elements.AddRange(presetPatchXMLDocument.Descendants()
                .Where(elem => elem.Attributes().Any(attr => attr.Value.ToLower().Contains(PATCH_EXTENSION_WITH_DOT)))
                .ToList());

            return elements;
        }

        private List<XAttribute> GetExternalResourcePathValueAttributes(XDocument presetPatchXMLDocument)
        {
            List<XAttribute> listAttributes = new List<XAttribute>();
            GetExternalResourcePathElementsFromPresetPatchXMLDocument(presetPatchXMLDocument).ForEach(delegate(XElement elem)
            {
                listAttributes.AddRange(elem.Attributes());
            });

            // Only the attributes that hold such paths are kept; other attributes of the same
            // elements are dropped.
            return listAttributes.Where(attr => attr.Value.ToLower().Contains(".wav") || attr.Value.ToLower().Contains(PATCH_EXTENSION_WITH_DOT)).ToList();
        }

        private void ResetPresetExternalResourcePaths(string presetPatchFileName, string newReseruceFolderName)
        {
            XDocument presetDocument = LoadPresetXmlDocument(presetPatchFileName);
            List<XAttribute> resourceAttributes = GetExternalResourcePathValueAttributes(presetDocument);
            if (resourceAttributes.Count == 0)
            {
                return;
            }

            string presetFolder = Path.GetDirectoryName(presetPatchFileName);
            foreach (XAttribute attribute in resourceAttributes)
            {
                // Used after a rename: each resource keeps its file name and gets the new data
                // folder, relative to the preset folder. For a preset folder "P\Whoosh", the new
                // folder "P\Whoosh\New_Data" and "\Old_Data\kick(1).wav" give
                // "\New_Data\kick(1).wav". This depends on the new folder starting with the preset
                // folder, which GetPresetSamplesFolderName ensures.
                attribute.Value = newReseruceFolderName.Remove(0, presetFolder.Length) + Path.DirectorySeparatorChar + Path.GetFileName(attribute.Value);
            }

            presetDocument.Save(presetPatchFileName);
        }

        #endregion Preset files.

        public void SetPlayButtonImagesToMainPlayButton()
        {
            m_btnPlay.ForeDisabledImage = Resources.GSBTN_Play_Disabled;
            m_btnPlay.ForeHotImage = Resources.GSBTN_Play_Hot;
            m_btnPlay.ForeNomalImage = Resources.GSBTN_Play_Normal;
            m_btnPlay.ForePressedImage = Resources.GSBTN_Play_Pressed;
            // Resetting to the play images also starts the meter's decay toward zero.
            StartVuMeterAnimation();
        }

        public void SyncMetaParameterSlider()
        {
            m_pnlPatchInfo.SyncMetaParameterSlider();
        }

        public void DisableAutomationAndMetaParametersInPatchInfoPanel(bool enable)
        {
            m_pnlPatchInfo.ChangeMetaParameterAndAutomationCurveEnable(enable);
        }

        public bool IsRendering()
        {
            // True while the render or export dialog is open, since those routines set the panel's
            // RenderAudio flag around the dialog.
            return (m_pnlPatchInfo == null) ? false : m_pnlPatchInfo.RenderAudio;
        }

        public void ModularEditor_UpdateAutomationCurveInfinitySymbol()
        {
            ModularEditor modularEditorObj = m_editor as ModularEditor;
            // Acts only when both the patch and the current editor are modular.
            if ((Globals.Patch is ModularPatch) && modularEditorObj != null)
            {
                modularEditorObj.UpdateAutomationCurveInfinitySymbol();
            }
        }

        public List<IACMPControl> GetAllMetaParameterAutomaionCurveControlsFromEditor()
        {
            List<IACMPControl> acmpControlList = new List<IACMPControl>();

            // With no editor selected, an empty list is returned rather than null.
            if (m_editor != null)
            {
                acmpControlList = m_editor.GetAllMetaParameterAutomationCurveControl();
            }

            return acmpControlList;
        }


        // ------------------------------------------------------
        #region Tutorial Target

        public Point GetTipOfTutorialArrowOfMainPlayButtonArea()
        {
            // Tip of the tutorial arrow: the middle of the slider's top edge, in screen
            // coordinates.
            Point displayPt = m_sliderRandomRangeEfficiency.Location;
            displayPt.X += m_sliderRandomRangeEfficiency.Width / 2;
            return m_sliderRandomRangeEfficiency.Parent.PointToScreen(displayPt);
        }

        public IACMPControl GetMetaParameterAndAutomationCurveTutorialDisplayTargetControl()
        {
            if (m_editor != null)
            {
                // The editor gets a callback that scrolls the editor panel, so it can bring its
                // target control into view.
                return m_editor.GetMetaParameterAndAutomationCurveTutorialDisplayTargetControl((ctrl => { ScrollControlIntoViewForPartOfEditor(ctrl); }));
            }
            return null;
        }

        public void ScrollControlIntoViewForPartOfEditor(Control ctrl)
        {
            m_pnlEditorParent.ScrollControlIntoView(ctrl);
        }


        #endregion Tutorial Target

        // ------------------------------------------------------
        private void SetupPatchModelSelector()
        {
            m_synthesizerSelector.AllowDrop = true;
            m_synthesizerSelector.DragEnter += new DragEventHandler(m_syntheSizerSelector_DragEnter);
            m_synthesizerSelector.DragDrop += new DragEventHandler(m_syntheSizerSelector_DragDrop);

            // Each button name has to equal its patch type name without "Patch", because
            // LoadPatchHelper selects buttons that way: WhooshPatch gives "Whoosh", ParticlesPatch
            // gives "Particles".
            m_synthesizerSelector.AddButton("Whoosh", typeof(WhooshPatch), typeof(WhooshEditor),
                                                             Resources.GSSMS_Model_Whoosh_Noramal,
                                                             Resources.GSSMS_Model_Whoosh_Hot,
                                                             Resources.GSSMS_Model_Whoosh_Selected);

            m_synthesizerSelector.AddButton("Impact", typeof(ImpactPatch), typeof(ImpactEditor),
                                                             Resources.GSSMS_Model_Impact_Normal,
                                                             Resources.GSSMS_Model_Impact_Hot,
                                                             Resources.GSSMS_Model_Impact_Selected);
			
			m_synthesizerSelector.AddButton("Modular", typeof(ModularPatch), typeof(ModularEditor),
															 Resources.GSSMS_Model_Modular_Normal,
															 Resources.GSSMS_Model_Modular_Hot,
															 Resources.GSSMS_Model_Modular_Selected);

            m_synthesizerSelector.AddButton("Retro", typeof(RetroPatch), typeof(RetroEditor),
                                                             Resources.GSSMS_Model_Retro_Normal,
                                                             Resources.GSSMS_Model_Retro_Hot,
                                                             Resources.GSSMS_Model_Retro_Selected);

            m_synthesizerSelector.AddButton("Particles", typeof(ParticlesPatch), typeof(ParticleEditor),
                                                             Resources.GSSMS_Model_Particles_Normal,
                                                             Resources.GSSMS_Model_Particles_Hot,
                                                             Resources.GSSMS_Model_Particles_Selected);

            m_synthesizerSelector.AddButton("VoiceFX", typeof(VoiceFXPatch), typeof(VoiceFXEditor),
                                                             Resources.GSSMS_Model_VoiceFX_Normal,
                                                             Resources.GSSMS_Model_VoiceFX_Hot,
                                                             Resources.GSSMS_Model_VoiceFX_Selected);

            m_synthesizerSelector.AddButton("Footsteps", typeof(FootstepsPatch), typeof(FootstepsEditor),
                                                             Resources.GSSMS_Model_Footsteps_Normal,
                                                             Resources.GSSMS_Model_Footsteps_Hot,
                                                             Resources.GSSMS_Model_Footsteps_Selected);

            m_synthesizerSelector.AddButton("Weather", typeof(WeatherPatch), typeof(WeatherEditor),
                                                             Resources.GSSMS_Model_Weather_Normal,
                                                             Resources.GSSMS_Model_Weather_Hot,
                                                             Resources.GSSMS_Model_Weather_Selected);
        }

        private void UpdateEditorParentPanelSize()
        {
            // The panel fills the form except for the fixed offset; see
            // SIZE_OF_EDITOR_PARENT_PANEL_OFFSET for a worked width.
            m_pnlEditorParent.Size = new Size()
            {
                Width = Width - (m_pnlEditorParent.Left + SIZE_OF_EDITOR_PARENT_PANEL_OFFSET.Width),
                Height = Height - (m_pnlEditorParent.Top + SIZE_OF_EDITOR_PARENT_PANEL_OFFSET.Height)
            };

            if (m_editor != null)
            {
                // AutoScroll is turned off while the editor takes the panel's client size and
                // turned back on afterwards, so scrolling is recomputed once for the final size.
                m_pnlEditorParent.AutoScroll = false;
                m_editor.Size = m_pnlEditorParent.ClientSize;
                m_pnlEditorParent.AutoScroll = true;
            }

            if (m_pnlEditorParent.ScrollBarInfra != null)
            {
                // The custom scroll bars sit outside the panel's own layout, so they are moved by
                // hand: the vertical bar along the right edge at full height, the horizontal bar
                // along the bottom at full width.
                m_pnlEditorParent.CheckScrollBarEnableAndRedraw();

                if (m_pnlEditorParent.ScrollBarInfra.VerticleScrollBarPanel != null)
                {
                    m_pnlEditorParent.ScrollBarInfra.VerticleScrollBarPanel.Height = m_pnlEditorParent.Height;
                    m_pnlEditorParent.ScrollBarInfra.VerticleScrollBarPanel.Left = m_pnlEditorParent.Right - m_pnlEditorParent.ScrollBarInfra.VerticleScrollBarPanel.Width;
                    m_pnlEditorParent.ScrollBarInfra.VerticleScrollBarPanel.Top = m_pnlEditorParent.Top;
                }

                if (m_pnlEditorParent.ScrollBarInfra.HorizontalScrollBarPanel != null)
                {
                    m_pnlEditorParent.ScrollBarInfra.HorizontalScrollBarPanel.Width = m_pnlEditorParent.Width;
                    m_pnlEditorParent.ScrollBarInfra.HorizontalScrollBarPanel.Left = m_pnlEditorParent.Left;
                    m_pnlEditorParent.ScrollBarInfra.HorizontalScrollBarPanel.Top = m_pnlEditorParent.Bottom - m_pnlEditorParent.ScrollBarInfra.HorizontalScrollBarPanel.Height;
                }
            }
        }

        private void RelocationControls()
        {
            // Command panel.
            m_picGameSynthLogo.Left = this.ClientSize.Width - m_picGameSynthLogo.Width;
            m_synthesizerSelector.Width = m_picGameSynthLogo.Left - (m_synthesizerSelector.Left + m_synthesizerSelector.Margin.Right + m_picGameSynthLogo.Margin.Left);

            m_btnPlay.Top = ClientSize.Height - (m_btnPlay.Height + m_btnPlay.Margin.Bottom + Padding.Bottom);

            // The bottom controls stack upward from the client bottom. For a client height of 911
            // the meter's Top is 911 - (18 + 3) = 890, the slider's is 890 - (22 + 1 + 1) = 866,
            // the labels' is 866 - (12 + 1 + 1) = 852, and the patch info panel ends 852 - (92 + 3
            // + 1) = 756 pixels high.
            m_pnlVuMeter.Top = ClientSize.Height - (m_pnlVuMeter.Height + m_pnlVuMeter.Margin.Bottom + Padding.Bottom);
            m_sliderRandomRangeEfficiency.Top = m_pnlVuMeter.Top - (m_sliderRandomRangeEfficiency.Height + m_sliderRandomRangeEfficiency.Margin.Bottom + m_pnlVuMeter.Margin.Top);
            label1.Top = m_sliderRandomRangeEfficiency.Top - (label1.Height + label1.Margin.Bottom + m_sliderRandomRangeEfficiency.Margin.Top);
            m_lblValue.Top = label1.Top;
            label3.Top = m_lblValue.Top;
            m_pnlPatchInfo.Height = label3.Top - (m_pnlPatchInfo.Top + m_pnlPatchInfo.Margin.Bottom + label3.Margin.Top);

            UpdateEditorParentPanelSize();
        }

        private DialogResult OpenBankEditor(out string openTargetFile, string args = null)
        {
            DialogResult result = DialogResult.Cancel;
            // The patch to open is read from the form before it is disposed. openTargetFile is set
            // whatever the dialog result, so callers test the result first.
            using (BankEditForm form = (args == null) ? new BankEditForm() : new BankEditForm(args))
            {
                form.SavePatchNeeded += new BankEditForm.BankEditFormEventHandler(form_SavePatchNeeded);
                result = form.ShowDialog(this);
                openTargetFile = form.OpenTargetPatch;
            }
            return result;
        }

        public void UpdateStylusInfo(object data)
        {
            // Sends stylus data to every editor currently inside the editor panel.
            foreach (object child in m_pnlEditorParent.Controls)
            {
                EditorBase editorBaseObj = child as EditorBase;
                if (editorBaseObj != null)
                {
                    editorBaseObj.UpdateStylusInfo(data);
                } 
            }
        }

		public void UpdateAfterLoad(string path, bool raiseIsModifiedFlag = false)
		{
			// Applies a freshly loaded patch: command buttons, the variation slider from the
			// patch's RandomPlay, then the editor's parameters and strokes.
			UpdateCommandButtons();

            m_sliderRandomRangeEfficiency.SetValue(Globals.Patch.RandomPlay);

			// Title updates caused by the editor reset are suppressed; the modified flag is then
			// set to the caller's value and the title is built once.
			m_bSkipUpdateTitle = true;
			m_editor.ResetParameters(EditorBase.ResetSource.LoadPatch);
			m_editor.CorrectionStroke();
			m_bSkipUpdateTitle = false;

			Globals.Patch.IsModified = raiseIsModifiedFlag;

			UpdateTitle();

            m_synthesizerSelector.Refresh();
        }

        /// <summary>
        /// While true, UpdateTitle does nothing. Callers set it around editor resets and model
        /// switches and then call UpdateTitle once themselves.
        /// </summary>
        bool m_bSkipUpdateTitle = false;

	    public void UpdateTitle()
		{
            if(m_bSkipUpdateTitle == true)
            {
                return;
            }

            // For a modified, unsaved Whoosh patch the result is "GameSynth Tool - Whoosh - new
            // patch (modified)"; without a patch it is just "GameSynth Tool".
            string title = "GameSynth Tool";
            if (Globals.Patch != null)
            {
                title += " - " + Globals.Patch.Name;
                if (Globals.Patch.Path == "")
                {
                    title += " - new patch";
                }
                else
                {
                    title += " - " + Globals.Patch.Path;
                }
                if (Globals.Patch.IsModified == true)
                {
                    title += " (modified)";
                }
            }
            Text = title;
        }

        /// <summary>
        /// The values match the order in which controlPanel1_Load adds the groups, and each button
        /// enum matches the order of buttons in its group's single sub-group, so reordering one
        /// requires reordering the other.
        /// </summary>
        public enum MainGroups
        {
            Project, Export, Bank, Info
        }

        public enum ProjectButton
        {
            NewPatch, LoadPatch, SavePatch, SaveAsPatch, Repository
        }

        public enum ExportButton
        {
            Rendering, Exporting
        }

        public enum BankButton
        {
            Bank
        }     

        public enum InfoButton
        {
            Settings, Manual, About
        }

        public void UpdateCommandButtons()
        {
			//Enable
			SetButtonState((int)MainGroups.Project, (int)ProjectButton.NewPatch, (int) ProjectButton.NewPatch, GameSynth.Controls.CommandButton.ButtonState.Normal);
			// Every call passes 0 as the sub-group, because each group has one sub-group; the enum
			// member used in that place only supplies the value 0.
			SetButtonState((int)MainGroups.Project, (int)ProjectButton.NewPatch, (int) ProjectButton.LoadPatch, GameSynth.Controls.CommandButton.ButtonState.Normal);
			SetButtonState((int)MainGroups.Info, (int)InfoButton.Settings, (int) InfoButton.Manual, GameSynth.Controls.CommandButton.ButtonState.Normal);
			SetButtonState((int)MainGroups.Info, (int)InfoButton.Settings, (int) InfoButton.About, GameSynth.Controls.CommandButton.ButtonState.Normal);
			SetButtonState((int)MainGroups.Info, (int)InfoButton.Settings, (int) InfoButton.Settings, GameSynth.Controls.CommandButton.ButtonState.Normal);

            GameSynth.Controls.CommandButton.ButtonState enableState = GameSynth.Controls.CommandButton.ButtonState.Normal;

			// Without a patch, New, Save, Save As, Render and Export are disabled; Load, Bank and
			// the info buttons stay enabled.
			if(Globals.Patch == null)
			{
				enableState = GameSynth.Controls.CommandButton.ButtonState.Disabled;
			}

			SetButtonState((int)MainGroups.Project, (int)ProjectButton.NewPatch, (int) ProjectButton.NewPatch, enableState);
			SetButtonState((int)MainGroups.Project, (int)ProjectButton.NewPatch, (int) ProjectButton.SavePatch, enableState);
			SetButtonState((int)MainGroups.Project, (int)ProjectButton.NewPatch, (int) ProjectButton.SaveAsPatch, enableState);

			SetButtonState((int)MainGroups.Export, (int)ExportButton.Rendering, (int) ExportButton.Rendering, enableState);
			SetButtonState((int)MainGroups.Export, (int)ExportButton.Rendering, (int) ExportButton.Exporting, enableState);

            SetButtonState((int)MainGroups.Bank, (int)BankButton.Bank, (int) BankButton.Bank, GameSynth.Controls.CommandButton.ButtonState.Normal);

            // A modular patch with no modules cannot be saved, so its save buttons are disabled
            // even when a patch exists.
            if (Globals.Patch is ModularPatch)
			{
				ModularPatch patch = Globals.Patch as ModularPatch;					
				SetSaveCommandButtonsEnable(patch.ModuleInstances.Count > 0);
			}
        }

        public void SetSaveCommandButtonsEnable(bool enabled)
        {
            GameSynth.Controls.CommandButton.ButtonState enableState;
            if (enabled == true)
            {
                enableState = GameSynth.Controls.CommandButton.ButtonState.Normal;
            }
            else
            {
                enableState = GameSynth.Controls.CommandButton.ButtonState.Disabled;
            }
            SetButtonState((int)MainGroups.Project, (int)ProjectButton.NewPatch, (int)ProjectButton.SaveAsPatch, enableState);
            SetButtonState((int)MainGroups.Project, (int)ProjectButton.NewPatch, (int)ProjectButton.SavePatch, enableState);

            // The panel is redrawn at once so the new button states show.
            controlPanel1.Refresh();
		}
        
        private void SetButtonState(int group, int subGroup, int button, GameSynth.Controls.CommandButton.ButtonState state)
        {
            controlPanel1.SetButtonState(group, subGroup, button, state);
        }

        private void controlPanel1_Load(object sender, EventArgs e)
        {
            // Builds the four command groups in the order Project, Export, Bank, Info, which gives
            // them the indices 0 to 3 used by MainGroups.
            controlPanel1.CommandButtonMouseEnter += new ControlPanel.CommandEventHandler(controlPanel1_CommandButtonMouseEnter);

            // Project group.
            GameSynth.Controls.CommandGroup project = new GameSynth.Controls.CommandGroup();
            GameSynth.Controls.CommandSubGroup projectPatch = new GameSynth.Controls.CommandSubGroup();
            projectPatch.Buttons.Add(new GameSynth.Controls.CommandButton("NewProjectNormal", "NewProjectHover", "NewProjectSelected", "NewProjectDisabled", "", 0, 0));
            projectPatch.Buttons.Add(new GameSynth.Controls.CommandButton("LoadPatchNormal", "LoadPatchHover", "LoadPatchSelected", "LoadPatchDisabled", "", 0, 0));
            projectPatch.Buttons.Add(new GameSynth.Controls.CommandButton("SavePatchNormal", "SavePatchHover", "SavePatchSelected", "SavePatchDisabled", "", 0, 0));
            projectPatch.Buttons.Add(new GameSynth.Controls.CommandButton("SaveAsPatchNormal", "SaveAsPatchHover", "SaveAsPatchSelected", "SaveAsPatchDisabled", "", 0, 0));
            projectPatch.Buttons.Add(new GameSynth.Controls.CommandButton("RepositoryNormal", "RepositoryHover", "RepositorySelected", "RepositoryDisabled", "", 0, 0));
            project.SubGroups.Add(projectPatch);
            controlPanel1.AddGroup(project);

            
            // Export group.
            GameSynth.Controls.CommandGroup export = new GameSynth.Controls.CommandGroup();
            GameSynth.Controls.CommandSubGroup exportAudio = new GameSynth.Controls.CommandSubGroup();
            exportAudio.Buttons.Add(new GameSynth.Controls.CommandButton("RenderNormal", "RenderHover", "RenderSelected", "RenderDisabled", "", 1, 0));
            exportAudio.Buttons.Add(new GameSynth.Controls.CommandButton("ExportAudioNormal", "ExportAudioHover", "ExportAudioSelected", "ExportAudioDisabled", "", 1, 0));
            export.SubGroups.Add(exportAudio);
            controlPanel1.AddGroup(export);

            // Bank.
            GameSynth.Controls.CommandGroup bank1 = new GameSynth.Controls.CommandGroup();
            GameSynth.Controls.CommandSubGroup bank2 = new GameSynth.Controls.CommandSubGroup();
            bank2.Buttons.Add(new GameSynth.Controls.CommandButton("BankNormal", "BankHover", "BankSelected", "BankDisabled", "", 2, 0));
            bank1.SubGroups.Add(bank2);
            controlPanel1.AddGroup(bank1);


            GameSynth.Controls.CommandGroup help = new GameSynth.Controls.CommandGroup();
            GameSynth.Controls.CommandSubGroup helpItems = new GameSynth.Controls.CommandSubGroup();
            helpItems.Buttons.Add(new GameSynth.Controls.CommandButton("SettingsNormal", "SettingsHover", "SettingsSelected", "SettingsDisabled", "", 3, 0));
            helpItems.Buttons.Add(new GameSynth.Controls.CommandButton("ManualNormal", "ManualHover", "ManualSelected", "ManualDisabled", "", 3, 0));
            helpItems.Buttons.Add(new GameSynth.Controls.CommandButton("AboutNormal", "AboutHover", "AboutSelected", "AboutDisabled", "", 3, 0));
            help.SubGroups.Add(helpItems);
            controlPanel1.AddGroup(help);

            UpdateCommandButtons();
        }

        private void controlPanel1_CommandTriggered(object sender, ControlPanel.CommandEventArgs e)
        {
            // Every command stops the sound first.
            StopSoundImmediately();

            switch (e.Group)
            {
                case (int)MainGroups.Project:
                    switch (e.Button)
                    {
                        case (int)ProjectButton.NewPatch:
                            NewPatch();
                            break;

                        case (int)ProjectButton.LoadPatch:
                            LoadPatch();
                            break;

                        case (int)ProjectButton.SavePatch:
                            // Save and Save As read Globals.Patch.Path, and the enable rules in
                            // UpdateCommandButtons keep those buttons disabled while no patch
                            // exists. An empty path makes SavePatch fall through to Save As.
                            SavePatch(Globals.Patch.Path);
                            break;

                        case (int)ProjectButton.SaveAsPatch:
                            SaveAsPatch(Globals.Patch.Path);
                            break;

                        case (int)ProjectButton.Repository:
                            OpenRepository();
                            break;
                    }
                    break;

                case (int)MainGroups.Export:
                    switch (e.Button)
                    {
                        case (int)ExportButton.Rendering:
                            RenderAudio();
                            break;

                        case (int)ExportButton.Exporting:
                            ExportData();
                            break;
                    }
                    break;

                case (int)MainGroups.Bank:
                    switch (e.Button)
                    {
                        case (int)BankButton.Bank:
                            EditBank();
                            break;
                    }
                    break;

                case (int)MainGroups.Info:
                    switch (e.Button)
                    {
                        case (int)InfoButton.Settings:
                            DisplaySettings();
                            break;

                        case (int)InfoButton.Manual:
                            DisplayManual();
                            break;

                        case (int)InfoButton.About:
                            DisplayAboutBox();
                            break;
                    }
                    break;
            }
        }

        private void controlPanel1_CommandButtonMouseEnter(object sender, ControlPanel.CommandEventArgs e)
        {
            // Tutorials are shown only for Export and Bank buttons: Exporting shows the Export
            // tutorial, Rendering the Render tutorial, and the bank button the Banks tutorial.
            if (e.Group == (int)MainGroups.Export || e.Group == (int)MainGroups.Bank)
            {
                Rectangle rectButton = controlPanel1.GetButtonScreenBounds(e.Group, e.SubGroup, e.Button);

                // Tutorial.
                TutorialManager.TutorialID buttonID = TutorialManager.TutorialID.Banks;
                if (e.Group == (int)MainGroups.Export)
                {
                    if (e.Button == (int)ExportButton.Exporting)
                    {
                        buttonID = TutorialManager.TutorialID.Export;
                    }
                    else
                    {
                        buttonID = TutorialManager.TutorialID.Render;
                    }
                }

                Globals.TutorialManager.ShowTutorial(buttonID, new Func<TutorialManager.TutorialID, Point?>(delegate (TutorialManager.TutorialID id)
                {
                    // The button bounds are already in screen coordinates, so the arrow points at
                    // the middle of the button's bottom edge without conversion.
                    Point displayPt = rectButton.Location;
                    displayPt.X += rectButton.Width / 2;
                    displayPt.Y += rectButton.Height;
                    return displayPt;

                }), new Func<TutorialManager.TutorialID, Control>(delegate (TutorialManager.TutorialID id)
                {
                    return null;
                }), new Func<TutorialManager.TutorialID, Control>(delegate (TutorialManager.TutorialID id)
                {
                    return null;
                }));
            }
        }

		// ------------------------------------------------------
		private void NewPatch()
		{
            if(Globals.Logger != null)
            {
                Globals.Logger.Write(Logger.Level.Info, "Creating new patch.");
            }

            // Without a selected model there is nothing to replace, so only the log line is
            // written.
            if (Globals.Patch == null)
			{
				return;
			}

            StopSoundImmediately();

            if (Globals.Patch != null && Globals.Patch.IsModified == true)
			{
                if (GameSynthMessageBox.Show("This will close the current patch without saving. Are you sure you want to proceed?", "Confirmation", GameSynthMessageBox.Buttons.OkCancel, GameSynthMessageBox.Types.Question) == DialogResult.Cancel)
				{
					return;
				}
			}

			// A new instance of the current patch type replaces the working one, since the
			// selection handler reads Globals.Patch back from m_workingPatchList.
			Globals.Patch = (Patch)Activator.CreateInstance(Globals.Patch.GetType());
			ResetPatch(Globals.Patch, false);

			m_editor.ReleaseInkData();

            m_bNewPatch = true;
			// Reselecting the same model with m_bNewPatch set makes SetSelectedModelEditor call
			// PreShownFromNewPatch on the editor already shown.
			m_synthesizerSelector.SelectButton(Globals.Patch.Name);
			m_bNewPatch = false;

			// ここまでで　IsModified = trueとなっているので，再度falseをセットして，以下の処理からはIsModifiedフラグが立たないようにする．
			Globals.Patch.IsModified = false;

            // While this flag is set, the slider reset and the editor's parameter reset below do
            // not mark the new patch as modified.
            Globals.Patch.SkipIsModifiedSetterByNewPatch = true;

			UpdateTitle();
			UpdateCommandButtons();

            m_sliderRandomRangeEfficiency.SetValue(100);
            m_sliderRandomRangeEfficiency.Refresh();
			
			m_editor.ResetParameters(EditorBase.ResetSource.NewPatch);

			m_editor.Refresh();
            m_synthesizerSelector.Refresh();

            Globals.Patch.SkipIsModifiedSetterByNewPatch = false;
        }

		private void LoadPatch()
		{
            StopSoundImmediately();

			// A true result means the user chose to keep the unsaved patch, so nothing is loaded.
			if(ShowSavingConfirmMessage() == true)
			{
				return;
			}

            string fileName = string.Empty;
            if (GUIUtils.ShowPatchFileOpenFileDialog(m_s_lastPatchFolder, out fileName))
            {
                LoadPatchHelper(fileName);
            }
        }

        private bool ShowSavingConfirmMessage()
        {
            // Returns true only when the user answers No to discarding changes. An unmodified
            // patch, a modular patch with no modules, or a Yes answer all return false.
            if (Globals.Patch != null && Globals.Patch.IsModified == true)
            {
                if(CheckSavingConfirmationDisplayingMoreConditions() == false)
                {
                    return false;
                }

                string mes = "The latest modifications to the current patch have not been saved. Are you sure you want to load another patch?";
                if (GameSynthMessageBox.Show(this, mes, "Confirmation", GameSynthMessageBox.Buttons.YesNo, GameSynthMessageBox.Types.Question) == DialogResult.No)
                {
                    return true;
                }
            }
            return false;
        }

        private bool CheckSavingConfirmationDisplayingMoreConditions()
        {
            // Do not display the confirmation in case of a Modular patch with 0 modules.
            if (Globals.Patch is ModularPatch)
            {
                // A modular patch with no modules has nothing worth saving, so no confirmation is
                // shown for it.
                if (((ModularPatch)Globals.Patch).ModuleInstances.Count == 0)
                {
                    return false;
                }
            }

            return true;
        }

		void LoadPatchHelper(string patchPath, bool updateResentProjectList = true, string altPatchPath = null, string altAuthor = null, bool updateLastPatchFolder = true, bool raiseIsModifiedFlag = false)
		{
            if (Globals.Logger != null)
            {
                Globals.Logger.Write(Logger.Level.Info, "Loading patch: " + patchPath);
            }

            if(updateLastPatchFolder == true)
            {
                m_s_lastPatchFolder = Path.GetDirectoryName(patchPath);
            }
            
            // The path is published in Globals before reading starts.
            Globals.CurrentReadPatchPath = patchPath;
            try
            {
                Type typeOfPatch = XmlUtils.GetPatchType(patchPath);
                if (typeOfPatch == null)
                {
                    throw new Exception();
                }

                // The model is switched first, so the matching editor is shown before the file is
                // read; on a later failure the switch remains.
                m_synthesizerSelector.SelectButton(typeOfPatch.Name.Replace("Patch", string.Empty));
                Patch readedPatch = Activator.CreateInstance(typeOfPatch) as Patch;
                // An unknown patch type, a failed Read or any exception thrown in this block all
                // end in the catch below.
                if(readedPatch == null || readedPatch.Read(null, patchPath, Patch.LoadingSource.GUI) == false)
                {
                    throw new Exception();
                }

                // altPatchPath replaces the stored path; the repository passes an empty string, so
                // the patch then counts as unsaved and Save asks for a location.
                if (altPatchPath != null)
                {
                    readedPatch.Path = altPatchPath;
                }
                if(altAuthor != null)
                {
                    readedPatch.Author = altAuthor;
                }

                // The loaded patch is stored first, then the model is selected again with
                // IsLoadingPatch set, so the selection handler takes the new instance from
                // m_workingPatchList.
                ResetPatch(readedPatch, false);

                IsLoadingPatch = true;
                m_synthesizerSelector.SelectButton(typeOfPatch.Name.Replace("Patch", string.Empty));
                m_editor.SaveInkDataWhenLoadPatch();
                IsLoadingPatch = false;

                UpdateAfterLoad(patchPath, raiseIsModifiedFlag);

                if(updateResentProjectList == true)
                {
                    GameSynth.Controls.Launcher.LauncherPanel.UpdateRecentProjectsList(patchPath);
                }
                

                if (Globals.Logger != null)
                {
                    Globals.Logger.Write(Logger.Level.Info, "Patch type: " + typeOfPatch.ToString());
                }
            }
            catch (Exception)
            {
                GameSynthMessageBox.Show("Could not read the patch. Please make sure it exists and that you have access rights.", "Cannot open the patch", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                 // On failure the path is dropped from the recent projects list and the last
                 // folder is cleared.
                 GameSynth.Controls.Launcher.LauncherPanel.RemoveProjectFromRecentProjectList(patchPath);
                m_s_lastPatchFolder = string.Empty;
            }
        }

		private void SavePatch(string patchName)
        {
            StopSoundImmediately();

			if(patchName == "")
			{
				SaveAsPatch(string.Empty);
				return;
			}

            SavePatchHelper(patchName);
        }

        private void SavePatchHelper(string patchName)
        {
            if (Globals.Logger != null)
            {
                Globals.Logger.Write(Logger.Level.Info, "Saving patch: " + patchName);
            }

            // The author always becomes the name from the settings before the patch is written.
            Globals.Patch.Author = Globals.Settings.AuthorName;
            // Path, modified flag, title, recent list and the info panel are updated only when
            // Write succeeds.
            if (Globals.Patch.Write(patchName) == true)
            {
                Globals.Settings.LastPatchPath = patchName;
                Globals.Patch.Path = patchName;
                Globals.Patch.IsModified = false;
                UpdateTitle();
                GameSynth.Controls.Launcher.LauncherPanel.UpdateRecentProjectsList(patchName);
                SetPatchInfo(true);
            }
            else
            {
                GameSynthMessageBox.Show("Unable to save the patch. Please make sure the path is valid and that you have access rights.", "Unable to save", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
            }
        }

        void SaveAsPatch(string patchName, string title = "Save a GameSynth patch", IWin32Window owner = null)
        {
            using(SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Filter = "GameSynth patch file (*.gspatch)|*.gspatch";
                saveFileDialog.FilterIndex = 0;
                saveFileDialog.Title = title;
                saveFileDialog.CheckFileExists = false;

                // Without a path the dialog starts in the last patch folder, or the settings'
                // patch folder, and proposes the patch name; with a path it starts at that file.
                if (string.IsNullOrEmpty(patchName))
                {
                    saveFileDialog.InitialDirectory = (m_s_lastPatchFolder != string.Empty) ? m_s_lastPatchFolder : Globals.Settings.PatchPath;
                    saveFileDialog.FileName = Globals.Patch.Name;
                }
                else
                {
                    saveFileDialog.InitialDirectory = Path.GetDirectoryName(patchName);
                    saveFileDialog.FileName = Path.GetFileName(patchName);
                }

                // owner lets a bank editor form own the dialog instead of this window. A canceled
                // dialog saves nothing.
                if(saveFileDialog.ShowDialog((owner == null) ? this : owner) == DialogResult.OK)
                {
                    m_s_lastPatchFolder = Path.GetDirectoryName(saveFileDialog.FileName);

                    patchName = saveFileDialog.FileName;
                }
                else
                {
                    return;
                }

                SavePatchHelper(patchName);
            }
        }

        public const string PATCH_EXTENSION_WITH_DOT = ".gspatch";

        private void RenderAudio()
        {
            StopSoundImmediately();
            // The flag stays set while the render dialog is open; IsRendering reports it.
            m_pnlPatchInfo.RenderAudio = true;
            
            using (RenderSettingsForm form = new RenderSettingsForm())
            {
                // Sketch-pad patches get their parameter curves from the editor before the dialog
                // renders them.
                ISketchPadData sketchPadDataObj = Globals.Patch as ISketchPadData;
                if (sketchPadDataObj != null)
                {
                    sketchPadDataObj.SetSketchPadParameterCurves(m_editor.BuildParameterCurveList());
                }

                // A variation change made in the dialog is copied back to the main slider.
                form.VariationValueChanged += form_VariationValueChanged;
                form.ShowDialog(this);
            }
            
            m_pnlPatchInfo.RenderAudio = false;
        }

		private void ExportData()
		{
            StopSoundImmediately();

            m_pnlPatchInfo.RenderAudio = true;

            using (ExportSettingsForm form = new ExportSettingsForm())
            {
                ISketchPadData sketchPadDataObj = Globals.Patch as ISketchPadData;
                if (sketchPadDataObj != null)
                {
                    sketchPadDataObj.SetSketchPadParameterCurves(m_editor.BuildParameterCurveList());
                }

                // A RandomPlay change made in the export dialog is copied back to the main slider.
                form.ChangedPatchRandomPlayValue += form_ChangedPatchRandomPlayValue;
                form.ShowDialog(this);
            }

            m_pnlPatchInfo.RenderAudio = false;
        }

        private void EditBank()
        {
            StopSoundImmediately();
            
			string openTargetFile = string.Empty;
			DialogResult result = OpenBankEditor(out openTargetFile);
			// The patch named by the bank editor is loaded only after OK and after the user agrees
			// to lose unsaved changes.
			if (result == DialogResult.OK)
			{
				if(ShowSavingConfirmMessage() == false)
				{
					LoadPatchHelper(openTargetFile);
				}
			}
        }
		
		void OpenRepository()
		{
			if (WebUtils.IsConnectedToInternet() == false)
			{
                GameSynthMessageBox.Show("You need to be connected to the internet to access the online patch repository.", "Unable to open the repository", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
				return;				
			}
			
			RepositoryForm repositoryForm = new RepositoryForm();
			// The repository window is modeless, so the main window stays usable while it is open.
			repositoryForm.Show(this);
		}

		public void LoadPatchFromRepository(string path)
		{
            // Repository patches do not enter the recent list or change the last folder, and get
            // an empty path so they load as unsaved.
            LoadPatchHelper(path, false, string.Empty, null, false);
        }

        public void LoadPatchFromDSPExporter(string path)
        {
            LoadPatchHelper(path);
        }

        private void DisplayManual()
        {
            string filePath = "";
            // A Japanese UI culture opens the Japanese manual; every other culture opens the
            // default one.
            if (CultureInfo.CurrentCulture.Name == "ja-JP")
            {
                filePath = m_exeFolder + Path.DirectorySeparatorChar + "GameSynth Documentation (JP).pdf";
            }
            else
            {
                filePath = m_exeFolder + Path.DirectorySeparatorChar + "GameSynth Documentation.pdf";
            }

            try
            {
				// The path is quoted so the spaces in the manual's file name survive
				// the opener.
				filePath = "\"" + filePath + "\"";
                WebUtils.Open(filePath);
            }
            catch
            {
                // Any failure while opening the manual shows this message.
                GameSynthMessageBox.Show("Please make sure that a PDF reader is installed on your machine.", "Unable to open the manual", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
            }
        }

		private void DisplayAboutBox()
		{
			using(AboutForm aboutBox = new AboutForm())
			{
				aboutBox.ShowDialog(this);			
			}
		}

        private void DisplaySettings()
        {
            using (SettingsForm settingsForm = new SettingsForm())
            {
                settingsForm.ShowDialog(this);
            }

            // After the settings dialog closes, every editor is notified, including those not
            // shown.
            foreach(KeyValuePair<Type, EditorBase> entry in m_workingEditorDictionary)
            {
                entry.Value.PostCloseSettingsWindow();
            }
        }
		
        private void m_syntheSizerSelector_SynthesizerSelected(SoundModelSelectorV2 sender, string soundModelName, Type patchType, Type editorType)
        {
            StopSoundImmediately();

            // A selection without a patch type only redraws the selector.
            if(patchType == null)
            {
                sender.Refresh();
                return;
            }

            Globals.Patch = null;

            bool newUserModel = !m_listUsedPatches.Contains(patchType);

            // Single takes the one working patch of the chosen type and throws if there is none or
            // more than one.
            Globals.Patch = m_workingPatchList.Single(delegate (Patch p)
            {
                return p.GetType().Equals(patchType);
            });

            if (Globals.Patch != null)
            {
                // Removing before adding keeps one subscription when the same patch is selected
                // again.
                Globals.Patch.ChangedModifiedState -= new Patch.PatchEventHandler(Patch_ChangedModifiedState);
                Globals.Patch.ChangedModifiedState += new Patch.PatchEventHandler(Patch_ChangedModifiedState);
            }

            if(newUserModel == true)
            {
                m_sliderRandomRangeEfficiency.SetValue(100);
                m_sliderRandomRangeEfficiency.Refresh();
                m_listUsedPatches.Add(patchType);
            }

            m_bSkipUpdateTitle = true;
            // Title updates are held back while the editor is swapped and, if flagged,
            // reinitialized from the patch.
            SetSelectedModelEditor(GetSelectedModelEditor(Globals.Patch.GetType(), editorType));

            if (m_editor.NeedInitializeParameters)
            {
                m_editor.InitializeParameters(Globals.Patch);
                m_editor.NeedInitializeParameters = false;
            }
            m_bSkipUpdateTitle = false;

            UpdateCommandButtons();
            controlPanel1.Refresh();

            SetPatchInfo(false);

            // On the first selection of a model, the setup above may have marked the patch as
            // modified, so the flag is cleared before the title is built.
            if (newUserModel == true)
            {
                Globals.Patch.IsModified = false;
            }

            UpdateTitle();

            m_editor.DisplayTutorial(new Action<Control>(ctrl => { ScrollControlIntoViewForPartOfEditor(ctrl); }));
        }

        private void SetSelectedModelEditor(EditorBase selectedModelEditor)
        {
            // Strokes are not rescaled while the editor takes the panel's client size.
            IsRescalingStrokes = false;
            m_pnlEditorParent.AutoScroll = false;
            selectedModelEditor.Size = m_pnlEditorParent.ClientSize;
            m_pnlEditorParent.AutoScroll = true;
            IsRescalingStrokes = true;

            // The new editor is added hidden; the previous one is removed only if it differs.
            // Reselecting the same editor instead runs the load or new-patch hook chosen by the
            // flags.
            selectedModelEditor.Visible = false;
            m_pnlEditorParent.Controls.Add(selectedModelEditor);

            if (m_editor != null)
            {
                if (m_editor.Equals(selectedModelEditor) == false)
                {
                    m_editor.RemoveFromParent();
                    m_pnlEditorParent.Controls.Remove(m_editor);
                }
                else
                {
                    if (IsLoadingPatch == true || m_bLoadPresetPatch == true)
                    {
                        m_editor.PreShownFromLoadPatch();
                    }
                    else if (m_bNewPatch == true)
                    {
                        m_editor.PreShownFromNewPatch();
                    }
                }
            }

            // The editor is placed at the panel's origin and shown only after the old editor is
            // gone.
            selectedModelEditor.Location = new Point(0, 0);
            selectedModelEditor.Visible = true;

            m_editor = selectedModelEditor;
            m_editor.Shown();

        }

        private EditorBase GetSelectedModelEditor(Type typeOfPatch, Type typeOfEditor)
        {
            // Editors are created on demand for types not yet in the dictionary. SetupEditor
            // initializes from Globals.Patch, which the selection handler has set before calling
            // this.
            if (m_workingEditorDictionary.ContainsKey(typeOfPatch))
            {
                return m_workingEditorDictionary[typeOfPatch];
            }
            else
            {
                EditorBase editor = (EditorBase)Activator.CreateInstance(typeOfEditor);
                SetupEditor(editor);
                m_workingEditorDictionary.Add(typeOfPatch, editor);
                return editor;
            }
        }

        private void SetPatchInfo(bool callBySavePatchFunc)
        {
            // The panel's section sizes are updated first; true marks a call that comes from
            // saving.
            m_pnlPatchInfo.UpdateSectionSizeConfigrationsDictionary(m_editor, callBySavePatchFunc);

            string secondLine = string.Empty;
            // The second line is "Author: <name>", a line break, then "Last modified: " with the
            // saved file's last write date, or today's date for an unsaved patch.
            secondLine += "Author: " + Globals.Patch.Author + Environment.NewLine;
            secondLine += "Last modified: ";
            if (Globals.Patch.Path != string.Empty)
            {
                secondLine += new FileInfo(Globals.Patch.Path).LastWriteTime.ToShortDateString();
            }
            else
            {
                secondLine += DateTime.Now.ToShortDateString();
            }

            if (Globals.Patch != null)
            {
                GameSynthDoubleBufferedPanel pnlSetting = GUIUtils.GetModelSettingPanel(m_pnlPatchInfo.ContentWidth, Globals.Patch);
                // The name shown is the file name without extension, or "No name" for an unsaved
                // patch.
                string patchName = Path.GetFileNameWithoutExtension(Globals.Patch.Path);
                if (patchName == string.Empty)
                {
                    patchName = "No name";
                }

                m_pnlPatchInfo.SetPatchData(patchName, secondLine, pnlSetting,
                                            Globals.Patch.MetaParameter_GetNames(),
                                            Globals.Patch.AutomationCurve_GetNames(),
                                            m_editor,
                                            m_bLoadPresetPatch);
            }
        }

        #region DragDrop.

        private void m_syntheSizerSelector_DragEnter(object sender, DragEventArgs e)
        {
            // Only a single dropped file whose path contains the patch extension is accepted;
            // anything else shows the no-drop cursor.
            e.Effect = DragDropEffects.None;

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] droppedFilePathes = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (droppedFilePathes.Length == 1 && droppedFilePathes[0].Contains(PATCH_EXTENSION_WITH_DOT))
                {
                    e.Effect = DragDropEffects.Move;
                }
            }
        }

        private void m_syntheSizerSelector_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Effect == DragDropEffects.Move)
            {
                string[] droppedFilePathes = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (ShowSavingConfirmMessage() == false)
                {
                    LoadPatchHelper(droppedFilePathes[0]);

                    // If the engine is still in Synth mode after loading, this click goes through
                    // m_btnPlay_Click's stop branch. A modular editor then gets one more click,
                    // which starts playback if the engine is idle or fading out by then.
                    if (Globals.Playback.EngineMode == Playback.Mode.Synth)
                    {
                        m_btnPlay.PerformClick();
                    }

                    if (m_editor is ModularEditor)
                    {
                        m_btnPlay.PerformClick();
                    }
                }
            }
        }

        #endregion DragDrop.

        #region Preset and MetaParameter define/remove controller.

        private void m_pnlPatchInfo_PresetItemSelected(PatchInfoPanel sender, string itemName, PatchPresetKinds kind)
        {
            string presetFileName = GetPresetFileName(itemName, kind);

            // Selecting a preset name that has no file yet saves the current patch as that preset,
            // then copies its external resources next to it. An existing preset is left as it is.
            if (File.Exists(presetFileName) == false)
            {
                Cursor = Cursors.WaitCursor;

                // Save patch.
                if (Globals.Patch.Write(presetFileName) == true)
                {
                    // Save external resources.
                    SaveExternalResourceOfPreset(presetFileName);
                }
                else
                {
                    GameSynthMessageBox.Show("Unable to save the preset. Please make sure the path is valid and that you have access rights.", "Unable to save preset", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                }

                Cursor = Cursors.Default;
            }
        }

        private void m_pnlPatchInfo_PresetItemRemoved(PatchInfoPanel sender, string itemName, PatchPresetKinds kind)
        {
            string presetFileName = GetPresetFileName(itemName, kind);

            // Deleting a preset also deletes its _Data folder, after clearing read-only flags so
            // the recursive delete can succeed.
            if (File.Exists(presetFileName) == true)
            {
                File.Delete(presetFileName);

                string presets_Samples_Folder = GetPresetSamplesFolderName(presetFileName);
                if (Directory.Exists(presets_Samples_Folder) == true)
                {
                    RemoveReadonlyAttribute(new DirectoryInfo(presets_Samples_Folder));
                    Directory.Delete(presets_Samples_Folder, true);
                }
            }
        }

        private void m_pnlPatchInfo_PresetItemNameChanged(PatchInfoPanel sender, string oldItemName, string newItemName, PatchPresetKinds kind)
        {
            string oldPresetFileName = GetPresetFileName(oldItemName, kind);
            string newPresetFileName = GetPresetFileName(newItemName, kind);

            // Renaming moves the preset file and, if present, its _Data folder, then rewrites the
            // resource paths in the moved file to point into the renamed folder.
            if (File.Exists(oldPresetFileName) == true && oldPresetFileName != newPresetFileName)
            {
                File.Move(oldPresetFileName, newPresetFileName);

                string oldPresets_Samples_Folder = GetPresetSamplesFolderName(oldPresetFileName);
                string newPresets_Samples_Folder = GetPresetSamplesFolderName(newPresetFileName);
                if (Directory.Exists(oldPresets_Samples_Folder) == true && oldPresets_Samples_Folder != newPresets_Samples_Folder)
                {
                    Directory.Move(oldPresets_Samples_Folder, newPresets_Samples_Folder);
                    ResetPresetExternalResourcePaths(newPresetFileName, newPresets_Samples_Folder);
                }
            }
        }

        private void m_pnlPatchInfo_PresetItemApply(PatchInfoPanel sender, string itemName, PatchPresetKinds kind)
        {
            string presetFileName = GetPresetFileName(itemName, kind);

            if (File.Exists(presetFileName) == true)
            {
                // Sound is stopped before the confirmation, so it stays stopped even if the user
                // declines.
                if (Globals.Patch.IsPlaying == true)
                {
                    Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
                    Globals.Patch.IsPlaying = false;
                }

				// Do not confirm saving patch when the patch is modular patch and number of modules is 0.
				if (Globals.Patch.IsModified == true && (CheckSavingConfirmationDisplayingMoreConditions() == true))
                {
                    string mes = "The current patch has not been saved yet and will be lost. Are you sure you want to apply the preset?";
                    if (GameSynthMessageBox.Show(mes, "Confirm", GameSynthMessageBox.Buttons.YesNo, GameSynthMessageBox.Types.Question) == DialogResult.No)
                    {
                        return;
                    }
                }

                string fileName = presetFileName;
                // The preset loads as a preset load, with no recent-list entry, an empty path and
                // the last folder unchanged, so saving afterwards asks for a new file rather than
                // overwriting the preset.
                m_bLoadPresetPatch = true;
                LoadPatchHelper(fileName, false, string.Empty, null, false);
                m_bLoadPresetPatch = false;

                // Remove a temporary file.
                if (fileName != presetFileName)
                {
                    File.Delete(fileName);
                }

                // With auto-play on, the main play button is clicked after the load.
                if (Globals.Settings.AutoPlayPreset == true)
                {
                    PerformPlayButtonClick();
                }
            }
        }

        private void m_pnlPatchInfo_MetaParameterItemSelected(PatchInfoPanel sender, string itemName)
        {
            // Selecting a name unknown to the patch creates that meta-parameter with no variations
            // and the lowest free color; a name that already exists changes nothing.
            if (Globals.Patch.MetaParameter_GetIndex(itemName) == -1)
            {
                MetaParameter param = new MetaParameter();
                param.Name = itemName;
                param.Variations = new List<ParameterVariation>();
                param.ColorIndex = GetMetaParameterAndAutomationCurveColorIndex(false);
                Globals.Patch.MetaParameter_Add(param);

                m_editor.ModifieredMetaParameters();
            }
        }

        private void m_pnlPatchInfo_MetaParameterItemRemoved(PatchInfoPanel sender, string itemName)
        {
            // The editor is unassigned first, while the meta-parameter still exists in the patch.
            m_editor.UnassignMetaParameter(itemName);
            Globals.Patch.MetaParameter_Remove(itemName);

            m_editor.ModifieredMetaParameters();
        }

        private void m_pnlPatchInfo_MetaParameterItemNameChanged(PatchInfoPanel sender, string oldItemName, string newItemName)
        {
            // Editor assignments are renamed before the patch entry; a modular editor also renames
            // the value inside its modules.
            m_editor.UpdateAssignedMetaParameterName(oldItemName, newItemName);
            Globals.Patch.MetaParameter_Rename(oldItemName, newItemName);

            m_editor.ModifieredMetaParameters();

            ModularEditor modularEditorObj = m_editor as ModularEditor;
            if (modularEditorObj != null)
            {
                modularEditorObj.UpdateMetaParameterModuleValue(oldItemName, newItemName);
            }
        }

        private void m_pnlPatchInfo_AutomationCurveItemSelected(PatchInfoPanel sender, string itemName)
        {
            // Selecting an unknown curve name creates that curve with the lowest free curve color;
            // an existing name changes nothing.
            if (Globals.Patch.AutomationCurve_GetIndex(itemName) == -1)
            {
                AutomationCurve curve = new AutomationCurve();
                curve.Name = itemName;
                curve.ColorIndex = GetMetaParameterAndAutomationCurveColorIndex(true);
                Globals.Patch.AutomationCurve_Add(curve);

                m_editor.ModifieredAutomationCurves();
            }
        }

        private void m_pnlPatchInfo_AutomationCurveItemRemoved(PatchInfoPanel sender, string itemName)
        {
            m_editor.UnassignAutomationCurve(itemName);
            Globals.Patch.AutomationCurve_Remove(itemName);

            m_editor.ModifieredAutomationCurves();

            // A removed curve can change the infinity symbol shown by the modular editor.
            ModularEditor_UpdateAutomationCurveInfinitySymbol();
        }

        private void m_pnlPatchInfo_AutomationCurveItemNameChanged(PatchInfoPanel sender, string oldItemName, string newItemName)
        {
            m_editor.UpdateAssignedAutomationCurveName(oldItemName, newItemName);
            Globals.Patch.AutomationCurve_Rename(oldItemName, newItemName);

            m_editor.ModifieredAutomationCurves();

            ModularEditor modularEditorObj = m_editor as ModularEditor;
            if (modularEditorObj != null)
            {
                modularEditorObj.UpdateAutomationCurveModuleValue(oldItemName, newItemName);
            }
        }

        private void m_pnlPatchInfo_EventItemSelected(PatchInfoPanel sender, string itemName)
        {
            // Selecting an unknown event name adds that event; an existing name changes nothing.
            if (Globals.Patch.Event_GetIndex(itemName) == -1)
            {
                Event event_ = new Event(itemName, false);
                Globals.Patch.Event_Add(event_);

                m_editor.ModifiedEvents();
            }
        }

        private void m_pnlPatchInfo_EventItemRemoved(PatchInfoPanel sender, string itemName)
        {
            Globals.Patch.Event_Remove(itemName);

            m_editor.ModifiedEvents();
        }

        private void m_pnlPatchInfo_EventItemNameChanged(PatchInfoPanel sender, string oldItemName, string newItemName)
        {
            Globals.Patch.Event_Rename(oldItemName, newItemName);

            m_editor.ModifiedEvents();

            ModularEditor modularEditorObj = m_editor as ModularEditor;
            if (modularEditorObj != null)
            {
                modularEditorObj.UpdateEventModuleValue(oldItemName, newItemName);
            }
        }

        #endregion Preset and MetaParameter define/remove controller.

		void SetupEditor(EditorBase editor)
		{
			// Only the modular editor fills the panel by docking; the others are sized by hand in
			// SetSelectedModelEditor and UpdateEditorParentPanelSize.
			if (editor is ModularEditor)
			{
				editor.Dock = DockStyle.Fill;
			}

            editor.CheckCurrentSelectedMetaParameterName += editor_CheckCurrentSelectedMetaParameterName;
            editor.PatchInitialized += editor_PatchInitialized;
            editor.SketchPadStopSynth += editor_SketchPadStopSynth;

            // The editor is initialized from Globals.Patch, so callers set that first.
            editor.InitializeParameters(Globals.Patch);
            editor.NeedInitializeParameters = false;
        }

        private void editor_CheckCurrentSelectedMetaParameterName(EditorBase sender)
        {
            if (m_pnlPatchInfo != null)
            {
                m_pnlPatchInfo.UpdateMetaParameterEditEnable();
            }
        }

        private void editor_PatchInitialized(EditorBase sender)
        {
            // When the patch is ready, the active play button gets stop images: the infinite
            // variant for a patch that plays without end. The meta-parameter form's button takes
            // precedence while it drives playback.
            if (Globals.Patch.IsInfinite() == false)
            {
                if (m_btnPlayForMetaParameter != null)
                {
                    m_btnPlayForMetaParameter.ForeDisabledImage = Resources.GSBTN_Stop_Disabled;
                    m_btnPlayForMetaParameter.ForeHotImage = Resources.GSBTN_Stop_Hot;
                    m_btnPlayForMetaParameter.ForeNomalImage = Resources.GSBTN_Stop_Normal;
                    m_btnPlayForMetaParameter.ForePressedImage = Resources.GSBTN_Stop_Pressed;
                }
                else
                {
                    m_btnPlay.ForeDisabledImage = Resources.GSBTN_Stop_Disabled;
                    m_btnPlay.ForeHotImage = Resources.GSBTN_Stop_Hot;
                    m_btnPlay.ForeNomalImage = Resources.GSBTN_Stop_Normal;
                    m_btnPlay.ForePressedImage = Resources.GSBTN_Stop_Pressed;
                }
            }
            else
            {
                if (m_btnPlayForMetaParameter != null)
                {
                    m_btnPlayForMetaParameter.ForeDisabledImage = Resources.GSBTN_Stop_Infinite_Disabled;
                    m_btnPlayForMetaParameter.ForeHotImage = Resources.GSBTN_Stop_Infinite_Hot;
                    m_btnPlayForMetaParameter.ForeNomalImage = Resources.GSBTN_Stop_Infinite_Normal;
                    m_btnPlayForMetaParameter.ForePressedImage = Resources.GSBTN_Stop_Infinite_Pressed;
                }
                else
                {
                    m_btnPlay.ForeDisabledImage = Resources.GSBTN_Stop_Infinite_Disabled;
                    m_btnPlay.ForeHotImage = Resources.GSBTN_Stop_Infinite_Hot;
                    m_btnPlay.ForeNomalImage = Resources.GSBTN_Stop_Infinite_Normal;
                    m_btnPlay.ForePressedImage = Resources.GSBTN_Stop_Infinite_Pressed;
                }
            }
        }

        private void editor_SketchPadStopSynth(EditorBase sender)
        {
            StartVuMeterAnimation();
        }

        public void PerformPlayButtonClick()
        {
            m_btnPlay.PerformClick();
        }

        void m_btnPlay_Click(object sender, EventArgs e)
        {
            if (m_editor == null)
            {
                return;
            }

            // File playback is signaled to stop first. Synthesis starts only from Idle or
            // fade-out; any other mode stops the sound instead.
            if (Globals.Playback.EngineMode == Playback.Mode.PlayBack)
            {
                Globals.Playback.StopSignal();
            }

            if (Globals.Playback.EngineMode == Playback.Mode.Idle || Globals.Playback.EngineMode == Playback.Mode.SynthFadeOut)
            {
                // The playing flag is cleared before subscribing, so the reset does not reach
                // Patch_ChangedPlayingState. That handler removes itself when playback ends, so
                // each start adds one subscription.
                Globals.Patch.IsPlaying = false;
                Globals.Patch.ChangedPlayingState += new Patch.PatchEventHandler(Patch_ChangedPlayingState);

                m_btnPlay.ForeDisabledImage = Resources.GSBTN_Stop_Disabled;
                m_btnPlay.ForeHotImage = Resources.GSBTN_Stop_Hot;
                m_btnPlay.ForeNomalImage = Resources.GSBTN_Stop_Normal;
                m_btnPlay.ForePressedImage = Resources.GSBTN_Stop_Pressed;

                // Meta-parameter and automation-curve editing stay disabled until
                // Patch_ChangedPlayingState enables them again.
                m_pnlPatchInfo.ChangeMetaParameterAndAutomationCurveEnable(false);
                m_editor.PlaybackByMainPlayButton();
            }
            else
            {
                StopSoundImmediately();
            }
        }

        public void PlaybackStart()
        {
            m_btnPlay.ForeDisabledImage = Resources.GSBTN_Stop_Disabled;
            m_btnPlay.ForeHotImage = Resources.GSBTN_Stop_Hot;
            m_btnPlay.ForeNomalImage = Resources.GSBTN_Stop_Normal;
            m_btnPlay.ForePressedImage = Resources.GSBTN_Stop_Pressed;
        }

        public void PlaybackFinished()
        {
            m_btnPlay.ForeDisabledImage = Resources.GSBTN_Play_Disabled;
            m_btnPlay.ForeHotImage = Resources.GSBTN_Play_Hot;
            m_btnPlay.ForeNomalImage = Resources.GSBTN_Play_Normal;
            m_btnPlay.ForePressedImage = Resources.GSBTN_Play_Pressed;
        }

        private void Patch_ChangedModifiedState(Patch sender)
        {
            UpdateTitle();
        }

        void Patch_ChangedPlayingState(Patch sender)
        {
            if (sender.IsPlaying == false)
            {
                // Runs when the patch stops playing: synthesis stops, the play images and meter
                // decay come back, and the handler unsubscribes itself. The panel call goes
                // through Invoke so it runs on the UI thread.
                Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
                SetPlayButtonImagesToMainPlayButton();
                Globals.Patch.ChangedPlayingState -= Patch_ChangedPlayingState;

                Invoke((MethodInvoker) delegate 
                {
                    m_pnlPatchInfo.ChangeMetaParameterAndAutomationCurveEnable(true); 
                });
            }
        }

        void Patch_ChangedPlayingStateForMetaParameter(Patch sender)
        {
            // Same end-of-playback handling for playback started from the meta-parameter form: its
            // button gets play images back, and both references are reset to null so the main
            // button is used again.
            if (sender.IsPlaying == false)
            {
                Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);

                if (m_btnPlayForMetaParameter != null)
                {
                    m_btnPlayForMetaParameter.ForeDisabledImage = Resources.GSBTN_Play_Disabled;
                    m_btnPlayForMetaParameter.ForeHotImage = Resources.GSBTN_Play_Hot;
                    m_btnPlayForMetaParameter.ForeNomalImage = Resources.GSBTN_Play_Normal;
                    m_btnPlayForMetaParameter.ForePressedImage = Resources.GSBTN_Play_Pressed;
                    m_btnPlayForMetaParameter = null;
                }

                if (m_metaParamEditForm != null)
                {
                    m_metaParamEditForm.IsPlaying = false;
                    m_metaParamEditForm = null;
                }

                Globals.Patch.ChangedPlayingState -= Patch_ChangedPlayingStateForMetaParameter;

                StartVuMeterAnimation();
            }
        }

        private void form_ChangedPatchRandomPlayValue(ExportSettingsForm sender)
        {
            m_sliderRandomRangeEfficiency.SetValue(Globals.Patch.RandomPlay);
        }

        #region Picture box event.

        private void m_picGameSynthLogo_MouseEnter(object sender, EventArgs e)
        {
            // The logo acts as a link: the cursor shows a hand over it, and a click opens the
            // product page in the browser.
            Cursor = Cursors.Hand;
        }

        private void m_picGameSynthLogo_MouseClick(object sender, MouseEventArgs e)
        {
            WebUtils.Open("http://velmora.example/web/en/products-gamesynth.html");
        }

        private void m_picGameSynthLogo_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
        }

        #endregion Picture box event.

        private void form_VariationValueChanged(RenderSettingsForm sender)
        {
            // Keeps the main slider in step with a variation set in the render dialog.
            m_sliderRandomRangeEfficiency.SetValue(sender.Variation);
        }

        private void GUIUtils_MPEF_RandomrangeSliderValueChanged(MetaParameterEditForm sender)
        {
            m_sliderRandomRangeEfficiency.SetValue(Globals.Patch.RandomPlay);
        }

        private void GUIUtils_MPEF_PlayButtonClicked(MetaParameterEditForm sender)
        {
            if (m_editor == null)
            {
                return;
            }

            // Playback starts from the meta-parameter form only when the engine is idle or fading
            // out; otherwise it stops, and clearing IsPlaying raises the event that resets the
            // form's button.
            if (Globals.Playback.EngineMode == Playback.Mode.Idle || Globals.Playback.EngineMode == Playback.Mode.SynthFadeOut)
            {
                Globals.Patch.ChangedPlayingState += new Patch.PatchEventHandler(Patch_ChangedPlayingStateForMetaParameter);
                m_btnPlayForMetaParameter = sender.ListForm.PlayButton;
                m_metaParamEditForm = sender;
                m_metaParamEditForm.IsPlaying = true;
                m_editor.PlaybackByMainPlayButton();
            }
            else
            {
                Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
                Globals.Patch.IsPlaying = false;
            }
        }

        #region BankEditor event.

        private void form_SavePatchNeeded(BankEditForm sender)
        {
			SaveAsPatch(string.Empty, sender.SaveAsTitle, sender);
		}

        private void form_SavePatchNeeded(BankEditFormV2 sender)
		{
            SaveAsPatch(string.Empty, sender.SaveAsTitle, sender);
		}

        #endregion BankEditor event.

		#region Meters.

        /// <summary>
        /// Left offset of the meter scale image inside the panel.
        /// </summary>
        private const int OFFSET_METER_LEFT = 11;
        private const int WIDTH_OF_METER = 140;
        /// <summary>
        /// The peak LED sits 3 pixels in from the panel's right edge; with the designer's 171-pixel
        /// panel its X is 171 - 14 - 3 = 154.
        /// </summary>
        private static readonly Size SIZE_OF_PEAK_LED = new Size(14, 7);
        /// <summary>
        /// A tick every 16 ms, each taking 1/15 of the last engine value, brings the meter to zero
        /// in about 15 ticks, roughly 240 ms. A value of 0.6 falls by 0.04 per tick.
        /// </summary>
        private const float TIMER_INTERVAL_MILLI_SECONDS = 16f;
        private const float VU_METER_ANIMATION_FRAMES = 15f;

        private System.Timers.Timer m_timerVuMeter;
        private float m_meterValueDecrement;

        private void Playback_UpdateVuMeter(Playback sender)
        {
            if (this.IsDisposed == false)
            {
                this.Invoke((MethodInvoker)delegate
                {
                    // Each engine update resets the decay step to 1/15 of the new value. Invoke
                    // moves the work onto the UI thread.
                    m_meterValueDecrement = Globals.Playback.VuMeterValue / VU_METER_ANIMATION_FRAMES;
                    if (m_pnlVuMeter.IsDisposed == false)
                    {
                        m_pnlVuMeter.Refresh();
                    }
                });
            }
        }

        private void Playback_ResetVuMeter(Playback sender)
        {
            // An engine reset stops the decay timer.
            m_timerVuMeter.Stop();
        }

        private void m_pnlVuMeter_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rect = new Rectangle(OFFSET_METER_LEFT, 0, 0, 0);

            Image vuMeterScaleImage = GetVuMeterScaleImage();
            rect.Size = vuMeterScaleImage.Size;
            e.Graphics.DrawImage(vuMeterScaleImage, rect);

            // Color gauge.
            Image vuMeterColorBar = GetVuMeterColorBarImage();

            // The colored bar is cut to the fraction given by the meter value. With a 138-pixel
            // bar and a value of 0.5, the left 69 pixels are drawn one pixel inside the scale.
            // Negative, infinite or NaN widths draw nothing.
            float a = vuMeterColorBar.Width * Globals.Playback.VuMeterValue;
            if (a <= 0.0f || float.IsInfinity(a) || float.IsNaN(a))
            {
                a = 0.0f;
            }

            RectangleF destArea = new RectangleF(
                rect.X + 1,
                rect.Y + 1,
                a,
                vuMeterColorBar.Height);
            RectangleF srcArea = new RectangleF(
                0,
                0,
                a,
                vuMeterColorBar.Height);

            e.Graphics.DrawImage(vuMeterColorBar, destArea, srcArea, GraphicsUnit.Pixel);

            // Peak Led.
            Image peakLEDImg = GetPeakLEDImage();
            e.Graphics.DrawImage(peakLEDImg, GetPeakLEDBounds());
        }

        private void m_pnlVuMeter_MouseMove(object sender, MouseEventArgs e)
        {
            // While nothing plays, engine updates do not repaint the meter, so mouse moves repaint
            // it to update the LED's hover image.
            if (Globals.Patch == null || Globals.Patch.IsPlaying == false)
            {
                m_pnlVuMeter.Refresh();
            }
        }

        private void m_pnlVuMeter_MouseClick(object sender, MouseEventArgs e)
        {
            Rectangle rectPeak = GetPeakLEDBounds();
            if (rectPeak.Contains(e.Location))
            {
                // Clicking the LED clears the peak indicator.
                Globals.Playback.IsVuMeterPeak = false;
            }
        }

        private void m_pnlVuMeter_MouseLeave(object sender, EventArgs e)
        {
            if (Globals.Patch == null || Globals.Patch.IsPlaying == false)
            {
                m_pnlVuMeter.Refresh();
            }
        }

        private void SetupVuMeterPanel()
        {
            m_pnlVuMeter.ChangeSelectableState(true);
            m_pnlVuMeter.TabStop = true;
            m_pnlVuMeter.Paint += new PaintEventHandler(m_pnlVuMeter_Paint);
            m_pnlVuMeter.MouseMove += new MouseEventHandler(m_pnlVuMeter_MouseMove);
            m_pnlVuMeter.MouseLeave += new EventHandler(m_pnlVuMeter_MouseLeave);
            m_pnlVuMeter.MouseClick += new MouseEventHandler(m_pnlVuMeter_MouseClick);

            // A System.Timers.Timer raises Elapsed on a pool thread, so its handler marshals to
            // the UI thread.
            m_timerVuMeter = new System.Timers.Timer();
            m_timerVuMeter.Interval = TIMER_INTERVAL_MILLI_SECONDS;
            m_timerVuMeter.Elapsed += new System.Timers.ElapsedEventHandler(m_timerVuMeter_Elapsed);
        }

        private Image GetVuMeterScaleImage()
        {
            Image result = null;
            // Picks the scale image for the current meter type; a type without a case here gives
            // null.
            switch (Globals.Playback.VuMeterType)
            {
                case GameSynth.DSP.Meters.Type.K12: result = Resources.GS_MainVuMeter_Scale_K12; break;
                case GameSynth.DSP.Meters.Type.K14: result = Resources.GS_MainVuMeter_Scale_K14; break;
                case GameSynth.DSP.Meters.Type.K20: result = Resources.GS_MainVuMeter_Scale_K20; break;
                case GameSynth.DSP.Meters.Type.RMS: result = Resources.GS_MainVuMeter_Scale_RMS; break;
            }
            return result;
        }

        private Image GetVuMeterColorBarImage()
        {
            Image result = null;
            switch (Globals.Playback.VuMeterType)
            {
                case GameSynth.DSP.Meters.Type.K12: result = Resources.GS_MainVuMeter_ColorBar_K12; break;
                case GameSynth.DSP.Meters.Type.K14: result = Resources.GS_MainVuMeter_ColorBar_K14; break;
                case GameSynth.DSP.Meters.Type.K20: result = Resources.GS_MainVuMeter_ColorBar_K20; break;
                case GameSynth.DSP.Meters.Type.RMS: result = Resources.GS_MainVuMeter_ColorBar_RMS; break;
            }
            return result;
        }

        private Image GetPeakLEDImage()
        {
            // The LED image shows whether a peak occurred and whether the mouse is over the LED.
            bool isHot = GetPeakLEDBounds().Contains(m_pnlVuMeter.PointToClient(Control.MousePosition));
            Image result = null;
            if (Globals.Playback.IsVuMeterPeak)
            {
                result = (isHot) ? Resources.GS_MainVuMeter_PeakLED_On_Hot : Resources.GS_MainVuMeter_PeakLED_On_Normal;
            }
            else
            {
                result = (isHot) ? Resources.GS_MainVuMeter_PeakLED_Off_Hot : Resources.GS_MainVuMeter_PeakLED_Off_Normal;
            }
            return result;
        }

        private Rectangle GetPeakLEDBounds()
        {
            Rectangle rect = new Rectangle(Point.Empty, SIZE_OF_PEAK_LED);
            rect.X = m_pnlVuMeter.Width - SIZE_OF_PEAK_LED.Width;
            rect.X -= 3;
            return rect;
        }

        private void StartVuMeterAnimation()
        {
            // The decay step comes from the current meter value. Enabled starts the timer; from a
            // thread other than the UI thread, Start is also called through the panel's Invoke.
            m_meterValueDecrement = Globals.Playback.VuMeterValue / VU_METER_ANIMATION_FRAMES;

            // Start timer.
            m_timerVuMeter.Enabled = true;
            if (this.InvokeRequired)
            {
                m_pnlVuMeter.Invoke((MethodInvoker)delegate
                {
                    m_timerVuMeter.Start();
                });
            }
        }

        private void m_timerVuMeter_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (m_pnlVuMeter.IsHandleCreated == true && m_pnlVuMeter.IsDisposed == false)
            {
                m_pnlVuMeter.Invoke((MethodInvoker)delegate
                {
                    // The value drops one step per tick. Once it goes below zero it is set to
                    // negative infinity and the timer stops; the infinity check keeps that value
                    // from being reset again.
                    Globals.Playback.VuMeterValue -= m_meterValueDecrement;
                    if (Globals.Playback.VuMeterValue < 0.0f && float.IsInfinity(Globals.Playback.VuMeterValue) == false)
                    {
                        Globals.Playback.VuMeterValue = float.NegativeInfinity;
                        m_timerVuMeter.Stop();
                    }

                    m_pnlVuMeter.Refresh();
                });
            }
        }

		#endregion Meters.

        private void m_sliderRandomRangeEfficiency_ValueChanged(GameSynthRandomRangeSlider sender, float value, float randomMin, float randomMax)
        {
            // The label shows two decimals, so 42.5 appears as "42.50"; the value also becomes the
            // patch's RandomPlay when a patch exists.
            m_lblValue.Text = value.ToString("0.00");
            if (Globals.Patch != null)
            {
                Globals.Patch.RandomPlay = value;
            }
        }

        private void m_sliderRandomRangeEfficiency_KeyDown(object sender, KeyEventArgs e)
        {
            // Return on the slider opens the numeric text box, just like clicking the value label.
            if ((e.KeyCode == Keys.Return) || (e.KeyCode == Keys.Return))
            {
                m_lblValue_Click(null, EventArgs.Empty);
            }
        }

        private void m_ntxtRandomRangeEfficiencyValue_ValueChanged(GameSynthNumericTextBox sender)
        {
            m_sliderRandomRangeEfficiency.SetValue((float)sender.Value);
        }

        private void m_ntxtRandomRangeEfficiencyValue_EndOfKeyInput(GameSynthNumericTextBox sender)
        {
            // When typing ends, the text box leaves the form so the label shows again, and focus
            // goes back to the slider.
            if (m_ntxtRandomRangeEfficiencyValue.Parent != null)
            {
                m_ntxtRandomRangeEfficiencyValue.Parent.Controls.Remove(m_ntxtRandomRangeEfficiencyValue);
            }
            m_sliderRandomRangeEfficiency.Focus();
        }

        private void m_lblValue_Click(object sender, EventArgs e)
        {
            // A text box that already has a parent is open, so a second click does nothing.
            if (m_ntxtRandomRangeEfficiencyValue.Parent != null)
            {
                return;
            }

            // The text box is refreshed from the slider and the label each time, then added on top
            // and focused.
            m_ntxtRandomRangeEfficiencyValue.Value = m_sliderRandomRangeEfficiency.DisplayValue;
            m_ntxtRandomRangeEfficiencyValue.Size = m_lblValue.Size;
            m_ntxtRandomRangeEfficiencyValue.Location = m_lblValue.Location;
            this.Controls.Add(m_ntxtRandomRangeEfficiencyValue);
            m_ntxtRandomRangeEfficiencyValue.Focus();
            m_ntxtRandomRangeEfficiencyValue.BringToFront();
        }

        #region HardwareInput SenselMorph

        private void SenselMorph_NewSenselEvent(object sender, GameSynth.Input.SenselMorph.SenselEventArgs e)
        {
            if (m_editor != null)
            {
                // Hardware input events reach the editor only while this form or the sketch-pad
                // module edit form is active.
                if (Form.ActiveForm is MainForm || Form.ActiveForm is SketchPadModuleEditForm)
                {
                    m_editor.UpdateSenselInfo(new PointF(e.X, e.Y), e.Pressure, e.State);
                }
            }
        }
        #endregion HardwareInput SenselMorph

        [Conditional("FREETRIAL")]
        void CheckFreeTrialLimit()
        {
            if(Globals.Logger != null)
            {
                Globals.Logger.Write(Logger.Level.Info, "Checking free trial license.");
            }

            switch(LicenseUtils.CheckServerLicenseText())
            {
                case LicenseUtils.LicenseTextCheckResult.Ok:
                    if (FreeTrialLicenseChecker.CheckEqualComputerUtcAndNtpUtc() == false)
                    {
                        GameSynthMessageBox.Show(this, "This computer's time is incorrect.", "License", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                        m_bWasLicenseError = true;
                        Close();
                    }
                    else if (FreeTrialLicenseChecker.IsLimit() == true)
                    {
                        GameSynthMessageBox.Show(this, "You reached the end of the trial period.", "License", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
                        m_bWasLicenseError = true;
                        Close();
                    }
                    else
                    {
                        string mes = "Thank you for using the GameSynth trial version. This version is fully functional." + Environment.NewLine + Environment.NewLine +
                                     "However, blocks of silence will be randomly inserted when saving sounds on disk with the render and export functions." + Environment.NewLine + Environment.NewLine +
                                     "The trial duration is set to 15 days.";
                        GameSynthMessageBox.Show(this, mes, "GameSynth", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Message);
                    }
                    break;

                default:
                    m_bWasLicenseError = true;
                    Close();
                    break;
            }
        }

        [Conditional("FULLVERSION")]
        void CheckFullVersionLicense()
        {
            FullLicenseChecker licenseChecker = new FullLicenseChecker(FULL_VERSION_PRODUCT_ID);

            string keyCode = Globals.Settings.LicenseKey;


            if(Globals.Logger != null)
            {
                Globals.Logger.Write(Logger.Level.Info, "Checking full version license.");
            }

            switch (licenseChecker.ObtainLicense("GameSynth", ref keyCode))
            {
                case tsugiLicensing.LicensingResult.Success:
                    {
                        Globals.Settings.LicenseKey = keyCode;

                        if(Globals.Logger != null)
                        {
                            Globals.Logger.Write(Logger.Level.Info, "Found license key.");
                        }
                    }
                    break;

                default:
                    {
                        m_bWasLicenseError = true;
                        Close();
                    }
                    break;
            }
        }

        [Conditional("ENGINESPLUGIN")]
        void CheckEnginesPlugInLicense()
        {
            FullLicenseChecker licenseChecker = new FullLicenseChecker(ENGINES_PLUGIN_PRODUCT_ID);

            string keyCode = Globals.Settings.EnginesPugInLicenseKey;

            
            if(Globals.Logger != null)
            {
                Globals.Logger.Write(Logger.Level.Info, "Checking Engines plug-in license.");
            }

            switch (licenseChecker.ObtainLicense("Engines plug-in", ref keyCode))
            {
                case tsugiLicensing.LicensingResult.Success:
                    {
                        Globals.Settings.EnginesPugInLicenseKey = keyCode;

                        if(Globals.Logger != null)
                        {
                            Globals.Logger.Write(Logger.Level.Info, "Found license key.");
                        }
                    }
                    break;

                default:
                    {
                        m_bWasLicenseError = true;
                        Close();
                    }
                    break;
            }
        }
    }
}
