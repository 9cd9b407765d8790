/*
 * Connects the Impact patch to a resonant-modes section, an impact-noise section, a surface editor
 * and a stroke sketch pad, all hosted in one editor. At load the section panels get a reference
 * back to this editor and the sketch pad's events are hooked. InitializeParameters then builds one
 * control per patch parameter, places each in a section by its name and records it in
 * m_allParameterDic. After that, every control edit is written straight into Globals.Patch.
 * Playback first calls InitializePatch, which sets the play flags and sketch-pad curves and then
 * initializes the patch. The sketch pad's play button toggles between starting and stopping the
 * synth, and a self-removing ChangedPlayingState handler restores the button images when playing
 * ends.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using GameSynth.Controls.Editor.HelperControl.WhooshHelper;
using Microsoft.StylusInput.PluginData;
using System.Drawing;
using GameSynth.Controls;
using GameSynth.Controls.Editor;
using GameSynth.Controls.Editor.HelperControl;
using GameSynth.Controls.Editor.HelperControl.ImpactHelper;
using GameSynth.Data;
using static GameSynth.Controls.ResonantPanel;
using GameSynth.Properties;
using GameSynth.DSP;

namespace GameSynth
{
    /// <summary>
    /// Editor for template synthesizer "Impact"
    /// </summary>
    public partial class ImpactEditor : EditorBase
    {
        /// <summary>
        /// Stroke colour given to the sketch pad in SetupSketchPad; it is public and static so
        /// other code can draw in the same colour without an instance.
        /// </summary>
        public static readonly Color COLOR_OF_IMPACT = Color.FromArgb(210, 150, 0);
        /// <summary>
        /// Placeholder shown on an empty sketch pad while it is enabled;
        /// SetEnabledToSketchPadAndSurfaces swaps it with the next text when the pad is disabled.
        /// </summary>
        private const string TEXT_OF_NO_STROKES = "Draw here to generate a contact";
        private const string TEXT_OF_NOT_AVAILABLE_STROKES = "Contact is not available for analyzed sound";

        /// <summary>
        /// Set to the sketch pad when its play button is clicked and stays null until then;
        /// Patch_ChangedPlayingState uses it to put the play image back when playing stops.
        /// </summary>
        private Controls.IPlayButtonControl m_playButton;
        /// <summary>
        /// Duration kept from the last stroke-duration dialog; it is reported to the sketch pad
        /// multiplied by 1000, so the default 1.0 is reported as 1000.
        /// </summary>
        private float m_duration = 1.0f;
        /// <summary>
        /// Raised only while ResetParameterFromMaterialSelected runs ResetParameters, so any
        /// ResetSketchPadControl call during that reset returns early and the drawn strokes are
        /// kept.
        /// </summary>
        private bool m_bNoNeedResetSkectPadControl;

        #region Initialize

        public ImpactEditor()
        {
            InitializeComponent();
            DoubleBuffered = true;
            // Section events are wired here at construction, while the sketch pad's handlers are
            // only hooked in OnLoad.
            SetupResonantSection();
            SetupNoiseSection();
            // Size.Empty removes any minimum or maximum size limit, so the surface editor's
            // designer anchors can stretch or shrink it freely.
            m_surfaceEditor.MinimumSize = Size.Empty;
            m_surfaceEditor.MaximumSize = Size.Empty;
        }

        protected override void OnLoad(EventArgs e)
        {
            m_pnlNoiseSection.ImpactEditor = this;
            m_pnlResonantSection.ImpactEditor = this;
            SetupSketchPad();
            // The enum value is passed as its uint form to choose where preset stroke prints are
            // placed.
            AddPresetStrokesPanelToSketchPad((uint)SoundPresetStrokePrintingLocation.ImpactParameterBackground);
            base.OnLoad(e);
            // setup control initial state
            m_pnlNoiseSection.SetCurve("Hard exponential release");
            // Fills the stroke panel from the current patch; this does nothing if the flag is set
            // or the global patch is not an ImpactPatch.
            ResetSketchPadControl();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Rebuilds the sketch pad's background for the new size, then repaints the whole
            // editor.
            m_sketchPadControl.ResizeAndSetBackgroundImage();
            Refresh();
        }

        #endregion

        #region Setup Helper

        private void SetupResonantSection()
        {
            m_pnlResonantSection.ResonantPeakLocationChanged += m_pnlResonantSection_ResonantPeakLocationChanged;
            m_pnlResonantSection.MaterialButtonClicked += m_pnlResonantSection_MaterialButtonClicked;
            m_pnlResonantSection.PlaySynth += m_pnlResonantSection_PlaySynth;
        }

        private void SetupNoiseSection()
        {
            m_pnlNoiseSection.SetupParametersPanel(BackColor);
            m_pnlNoiseSection.PlaySynth += m_pnlNoiseSection_PlaySynth;
        }

        private void SetupSketchPad()
        {
            m_sketchPad.OnlyRemoveEnvelopeCheckBox();
            m_sketchPad.PlayButtonClicked += new SketchPadControl.SketchPadControlEventHandler(m_sketchPad_PlayButtonClicked);
            m_sketchPad.StrokeColorChanged += new SketchPadControl.SketchPadControlChangeStrokeColorEventHandler(m_sketchPad_StrokeColorChanged);
            m_sketchPad.CheckSynthesizerType += new SketchPadControl.SketchPadControlCheckingEventHandler(m_sketchPad_CheckSynthesizerType);
            m_sketchPad.GetDurationFromEditor += new SketchPadControl.SketchPadControlGetDurationEventHandler(m_sketchPad_GetDurationFromEditor);
            m_sketchPad.PlayByRandom += new SketchPadControl.SketchPadControlEventHandler(m_sketchPad_PlayByRandom);
            m_sketchPad.SetStrokeColor(COLOR_OF_IMPACT, false);
            // Overrides the false value set in InitializeComponent.
            m_sketchPad.ClearStrokeEachTime = true;
        }

        #endregion

        #region Initialize Parameters

        /// <summary>
        /// Builds one control per patch parameter and sorts it into a section by matching its name
        /// against the four lists below. A parameter named in no list, such as "Surface Type",
        /// still gets a control and a dictionary entry, but it is not placed in any section here.
        /// </summary>
        private void InitializeParameters(ImpactPatch patch)
        {
            // glboal parameter
            string[] GlobalParameterName = new string[] 
            { 
                "Base Pitch", "Pitch Spread", "Global Damping", 
                "Global Amplitude", "Impact Force", "Detune", "Pitch Range",
            };

            // individual parameter
            string[] IndividualParameterName = new string[] 
            {
                "Mode Pitch Variation", "Mode Damping Variation", "Mode Amplitude Variation",
            };

            // modulation parameter
            string[] ModulationParameterName = new string[] 
            {
                "Modulation Amount", "Modulation Rate",
            };

            // impact noise
            string[] ImpactNoiseParameterName = new string[] 
            {
                "Hard Impact Level",
                "Soft Impact Level",
                "Soft Impact Density",
                "Soft Impact Attenuation",
                "Impact Sample",
                "Impact Sample Level",
                "Impact Sample Detune",
                "Impact Noise Duration",
                "Use at contact start",
            };

            m_pnlResonantSection.InitializePanels(BackColor);
            // The index is cast to short because the patch accessors take short indices.
            for (int i = 0; i < patch.Parameter_GetNumber(); i++)
            {
                var pi = patch.Parameter_GetInfo((short)i);

                // c stays null for a parameter that is none of the four handled types, and that
                // null is still stored in the dictionary.
                Control c = null;
                if (pi is NumberParameter)
                {
                    var gssp = GUIUtils.GetParameterSliderPanel(pi as NumberParameter, null);
                    gssp.ValueChanged += gssp_ValueChanged;
                    c = gssp;
                }
                else if (pi is EnumParameter)
                {
                    GameSynthComboBox gscb = GUIUtils.GetParameterComboBox(pi as EnumParameter, null);
                    // The generic combo box for "Surface Type" is disposed and replaced by the
                    // surface editor's own combo box, so the surface editor shows this parameter
                    // while its IndexChanged still goes through gscb_IndexChanged.
                    if (pi.Name == "Surface Type")
                    {
                        // surface parameter will be created in surface panel.
                        if (gscb != null)
                        {
                            gscb.Dispose();
                            gscb = null;
                        }
                        gscb = m_surfaceEditor.SurfaceTypeComboBox;
                    }
                    gscb.IndexChanged += gscb_IndexChanged;
                    c = gscb;
                }
                else if (pi is BooleanParameter)
                {
                    var gscbp = GUIUtils.GetParameterCheckBox(pi as BooleanParameter, null);
                    // Only the label changes; the parameter keeps its own name for lookups.
                    if (pi.Name == "Use at contact start")
                        gscbp.ChangeDisplayText("Play impact at contact start");

                    gscbp.CheckedChanged += gscbp_CheckedChanged;
                    c = gscbp;
                }
                else if (pi is StringParameter)
                {
                    var gstp = GUIUtils.GetParameterTextPanel(pi as StringParameter, null);
                    gstp.TextChanged += gstp_TextChanged;
                    c = gstp;
                }

                // The lists are checked in this order and the first match decides the section.
                if (GlobalParameterName.Contains(pi.Name))
                {
                    m_pnlResonantSection.AddGlobalParameterControl(c);
                }
                else if (IndividualParameterName.Contains(pi.Name))
                {
                    m_pnlResonantSection.AddIndividualParameterControl(c);
                }
                else if (ModulationParameterName.Contains(pi.Name))
                {
                    m_pnlResonantSection.AddModulationParameterControl(c);
                }
                else if (ImpactNoiseParameterName.Contains(pi.Name))
                {
                    m_pnlNoiseSection.AddParameterControl(c);
                }

                // Dictionary.Add throws on a duplicate key, so each parameter name must be unique
                // within the patch.
                m_allParameterDic.Add(pi.Name, c);
            }

            // setup ctrl initialstate
            m_pnlResonantSection.SetupTabs();
            // Runs only after every control has been added, so the tabs and slider positions are
            // laid out around the complete set.
            m_pnlResonantSection.SetDetuneSliderAndPitchRangeSliderLocation();

            m_surfaceEditor.SurfaceTypeChanged += m_surfaceEditor_SurfaceTypeChanged;
            m_surfaceEditor.SurfaceParameterValueChanged += m_surfaceEditor_SurfaceParameterValueChanged;
            // The surface editor's two handlers are attached before Initialize, so they are in
            // place for any events it raises while initializing.
            m_surfaceEditor.Initialize(patch);
        }

        /// <summary>
        /// Accepts only an ImpactPatch. It starts a fresh control dictionary, builds the controls,
        /// listens for algorithm-parameter changes, and then caps the peak counts with "Max Modes"
        /// and "Max Noise Bands". Convert.ToUInt32 throws if either value is negative or cannot be
        /// converted.
        /// </summary>
        public override void InitializeParameters(Patch patch)
        {
            if (patch is ImpactPatch)
            {
                m_allParameterDic = new Dictionary<string, Control>();
                InitializeParameters(patch as ImpactPatch);
                patch.ChangeAlgoParameterValue += new Patch.PatchChangeAlgoParameterValueEventHandler(impactPatch_ChangeAlgoParameterValue);
                m_pnlResonantSection.SetMaximumPeakCount(Convert.ToUInt32(patch.AlgoParameter_GetValue(patch.AlgoParameter_GetIndex("Max Modes"))));
                m_pnlNoiseSection.SetMaximumPeakCount(Convert.ToUInt32(patch.AlgoParameter_GetValue(patch.AlgoParameter_GetIndex("Max Noise Bands"))));
            }
            else
            {
                // Any other patch type is rejected with an exception rather than being ignored.
                throw new InvalidCastException("patch is not impact patch");
            }
        }

        #endregion

        public override void UpdateStylusInfo(object data)
        {
            // On pen down, the current surface settings are written to the patch before the sketch
            // pad sees the data, so a new contact starts with those values.
            if (data is StylusDownData)
            {
                m_surfaceEditor.SetValueToPatch();
            }

            m_sketchPad.UpdateStylusInfo(data);
        }

        protected override void ResetModesParameterGUI(ModesParameter param)
        {
            m_pnlResonantSection.ResetModesParameterGUI(param);
        }

        protected override void ResetNoiseBandsParameterGUI(NoiseBandsParameter param)
        {
            m_pnlNoiseSection.ResetNoiseBandsParameterGUI(param);
        }

        protected override void ResetSketchPadControl()
        {
            if (m_bNoNeedResetSkectPadControl)
                return;

            var patch = Globals.Patch as ImpactPatch;
            if (patch != null)
            {
                // The true argument is passed through to the stroke panel along with the patch.
                m_sketchPad.UpdateStrokePanel(patch, true);
            }
        }

        #region Reset Parameter

        public override void ResetParameters(ResetSource source)
        {
            // Repeats the listening and peak-cap steps of InitializeParameters for whatever patch
            // is global now; the surface editor is refreshed only after the base reset has
            // finished.
            Globals.Patch.ChangeAlgoParameterValue += new Patch.PatchChangeAlgoParameterValueEventHandler(impactPatch_ChangeAlgoParameterValue);
            m_pnlResonantSection.SetMaximumPeakCount(Convert.ToUInt32(Globals.Patch.AlgoParameter_GetValue(Globals.Patch.AlgoParameter_GetIndex("Max Modes"))));
            m_pnlNoiseSection.SetMaximumPeakCount(Convert.ToUInt32(Globals.Patch.AlgoParameter_GetValue(Globals.Patch.AlgoParameter_GetIndex("Max Noise Bands"))));
            base.ResetParameters(source);
            m_surfaceEditor.Refresh();
        }

        #endregion

        public override void Shown()
        {
            ShownHelperForEditorWithSketchPad();
            base.Shown();
        }

        public override void RemoveFromParent()
        {
            RemoveFromParentHelperForEditorWithSketchPad();
            base.RemoveFromParent();
        }

        public override bool CheckPatchType(Patch patch)
        {
            return patch is ImpactPatch;
        }

        public override void PlaybackByMainPlayButton()
        {
            ResetTextPanelPlayButtonImage();

            // Both sections are switched on for the main play button; nothing plays, and no
            // initialized event is raised, when the patch is not an ImpactPatch or fails to
            // initialize.
            if (InitializePatch(true, true))
            {
                RaisePatchInitialized();
                Globals.Playback.PlaySynth(Globals.Patch);
            }
        }

        /// <summary>
        /// Asks for a duration in a modal dialog before the base class creates the stroke data. The
        /// value is read back however the dialog was closed, and GetDurationFromEditor reports it
        /// later.
        /// </summary>
        public override void CreatePresetStrokeData(WhooshPresetStrokesListPanel.StrokeData data)
        {
            // Open dialog for setting duration
            using (var f = new ImpactStrokeDurationSettingsForm())
            {
                f.Duration = m_duration;
                f.StartPosition = FormStartPosition.Manual;
                // Puts the dialog's corner at the stroke panel's centre in screen coordinates, and
                // the next two lines shift it back by half the form's size. For example, a 400x300
                // panel gives a centre of (200,150), and a 240x120 form then moves 120 left and 60
                // up, so it sits centred over the panel.
                f.Location = m_sketchPadControl.StrokePanel.PointToScreen(new Point(m_sketchPadControl.StrokePanel.Width / 2, m_sketchPadControl.StrokePanel.Height / 2));
                f.Left -= f.Width / 2;
                f.Top -= f.Height / 2;
                f.ShowDialog(m_sketchPad.StrokePanel);
                m_duration = f.Duration;
            }
            base.CreatePresetStrokeData(data);
        }

        #region Tutorial Helper

        public override void DisplayTutorial(Action<Control> actScrollControlIntoView)
        {
            // The first callback returns a screen point for steps 2 to 4, the second returns the
            // sketch pad for step 5, and the third always returns null; every other step gets null
            // from each.
            Globals.TutorialManager.ShowTutorial(TutorialManager.TutorialID.Impact1,
                (TutorialManager.TutorialID id) =>
                {
                    Point? location = null;
                    if (id == TutorialManager.TutorialID.Impact2)
                    {
                        actScrollControlIntoView(m_pnlResonantSection);
                        // Points at the middle of the panel's right edge, in its parent's
                        // coordinates. A 631x407 panel at (0,0) gives (631,203), which is then
                        // turned into screen coordinates through the parent.
                        Point p = m_pnlResonantSection.Location;
                        p.X += m_pnlResonantSection.Width;
                        p.Y += m_pnlResonantSection.Height / 2;
                        location = m_pnlResonantSection.Parent.PointToScreen(p);
                    }
                    else if (id == TutorialManager.TutorialID.Impact3)
                    {
                        actScrollControlIntoView(m_pnlNoiseSection);
                        Point p = m_pnlNoiseSection.Location;
                        p.X += m_pnlNoiseSection.Width;
                        p.Y += m_pnlNoiseSection.Height / 2;
                        location = m_pnlNoiseSection.Parent.PointToScreen(p);
                    }
                    else if (id == TutorialManager.TutorialID.Impact4)
                    {
                        actScrollControlIntoView(m_surfaceEditor);
                        Point p = m_surfaceEditor.Location;
                        p.X += m_surfaceEditor.Width / 2;
                        // Only X is shifted here, so the target is the middle of the surface
                        // editor's top edge.
                        location = m_surfaceEditor.Parent.PointToScreen(p);
                    }
                    return location;
                },
                (TutorialManager.TutorialID id) =>
                {
                    if (id == TutorialManager.TutorialID.Impact5)
                    {
                        actScrollControlIntoView(m_sketchPad);
                        return m_sketchPad;
                    }
                    return null;
                },
                (TutorialManager.TutorialID id) =>
                {
                    return null;
                },
                null);
        }

        public override IACMPControl GetMetaParameterAndAutomationCurveTutorialDisplayTargetControl(Action<Control> actScrollControlIntoView)
        {
            // The indexer throws if "Impact Sample Level" is missing, which is the case before
            // InitializeParameters has run or for a patch without that parameter.
            if (m_allParameterDic["Impact Sample Level"] is IACMPControl)
            {
                actScrollControlIntoView(m_allParameterDic["Impact Sample Level"]);
                return m_allParameterDic["Impact Sample Level"] as IACMPControl;
            }
            return null;
        }

        #endregion

        #region Support Function

        /// <summary>
        /// The two flags choose whether resonant modes and impact noise are rendered. Sketch-pad
        /// parameter curves are attached before Initialize(false), so the patch is initialized with
        /// them. Returns false when the global patch is not an ImpactPatch.
        /// </summary>
        public bool InitializePatch(bool playResonantModes, bool playImpactNoise)
        {
            ImpactPatch patch = Globals.Patch as ImpactPatch;
            if (patch != null)
            {
                patch.PlayResonantModes = playResonantModes;
                patch.PlayImpactNoise = playImpactNoise;
                patch.SetSketchPadParameterCurves(BuildParameterCurveList());
                return patch.Initialize(false);
            }
            return false;
        }

        /// <summary>
        /// Disabling sets the surface type to index 0, clears all strokes and shows the
        /// not-available text. Enabling only turns the controls back on and restores the
        /// placeholder; the surface type and strokes are left unchanged.
        /// </summary>
        public void SetEnabledToSketchPadAndSurfaces(bool enabled)
        {
            if (!enabled)
                m_surfaceEditor.SurfaceTypeIndex = 0;

            m_surfaceEditor.Enabled = enabled;
            if (!enabled)
            {
                m_sketchPad.ClearStrokesHelper(true, true);
            }

            m_sketchPad.NoStrokesText = enabled ? TEXT_OF_NO_STROKES : TEXT_OF_NOT_AVAILABLE_STROKES;
            m_sketchPad.Enabled = enabled;
        }

        #endregion

        #region Implement Event Handler

        // Impact Editor
        private void SetModesParameterData(ResonantPanel.PeakData[] peakDataArray)
        {
            short index = Globals.Patch.Parameter_GetIndex("Resonant Modes");
            // Parameter_GetIndex returns -1 when the patch has no "Resonant Modes"; in that case
            // nothing is changed.
            if (index != -1)
            {
                ModesParameter modePm = Globals.Patch.Parameter_GetInfo(index) as ModesParameter;
                // The list is cleared and rebuilt so it mirrors the panel's peaks exactly; an
                // empty array leaves no modes.
                modePm.Modes.Clear();

                foreach (ResonantPanel.PeakData d in peakDataArray)
                {
                    // A peak's X becomes the Mode's first argument, its colour index the second
                    // and its Y the third.
                    Mode mode = new Mode(d.Position.X, d.ColorIndex, d.Position.Y);

                    if (d.Envelope != null)
                    {
                        // The envelope is copied into a new array rather than shared with the
                        // peak.
                        mode.Envelope = d.Envelope.ToArray();
                    }

                    modePm.Modes.Add(mode);
                }
            }
        }

        private void ResetParameterFromMaterialSelected(string materialName)
        {
            ((ImpactPatch)Globals.Patch).CreateRandomMaterial(materialName);
            m_bNoNeedResetSkectPadControl = true;
            ResetParameters(ResetSource.Other);
            m_bNoNeedResetSkectPadControl = false;
        }

        // Impact parameter
        private void gssp_ValueChanged(GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
        {
            // The value goes to the parameter named by the slider, and then the slider's random
            // range is stored on that NumberParameter.
            Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex(sender.ParameterName), value);
            NumberParameter np = Globals.Patch.Parameter_GetInfo(Globals.Patch.Parameter_GetIndex(sender.ParameterName)) as NumberParameter;
            if (np != null)
                np.RandomRange = sender.RandomValue;
        }

        private void gscb_IndexChanged(GameSynthComboBox sender, int index)
        {
            // The combo box's Tag holds the parameter name, and its selected text is stored as the
            // value.
            Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex((string)sender.Tag), sender.SelectedText);
        }

        private void gscbp_CheckedChanged(GameSynthCheckBoxPanel sender, bool check)
        {
            Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex(sender.ParameterName), check);
        }

        private void gstp_TextChanged(GameSynthStringPanel sender)
        {
            Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex(sender.ParameterName), sender.Text);
        }

        private void m_pnlResonantSection_ResonantPeakLocationChanged(ImpactResonantSectionPanel sender, ResonantPanel.PeakData[] peakDataArray)
        {
            SetModesParameterData(peakDataArray);
        }

        private void m_pnlResonantSection_MaterialButtonClicked(ImpactResonantSectionPanel sender, string materialName)
        {
            // Sound is cut at once before the material replaces the patch values.
            Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
            ResetParameterFromMaterialSelected(materialName);
        }

        private void m_pnlResonantSection_PlaySynth(ImpactResonantSectionPanel sender)
        {
            ResetTextPanelPlayButtonImage();
        }

        private void m_pnlNoiseSection_PlaySynth(ImpactNoiseSectionPanel sender)
        {
            ResetTextPanelPlayButtonImage();
        }

        private void m_surfaceEditor_SurfaceTypeChanged(ImpactSurfaceEditor sender)
        {
        }

        private void m_surfaceEditor_SurfaceParameterValueChanged(ImpactSurfaceEditor sender)
        {
        }

        private void impactPatch_ChangeAlgoParameterValue(Patch sender, string parameterName, short index, object value)
        {
            // Only these two algorithm parameters matter here; any other name is ignored.
            if (parameterName == "Max Modes")
                m_pnlResonantSection.SetMaximumPeakCount(Convert.ToUInt32(value));
            else if (parameterName == "Max Noise Bands")
                m_pnlNoiseSection.SetMaximumPeakCount(Convert.ToUInt32(value));
        }

        #endregion

        #region Sketch Pad Event Handler

        /// <summary>
        /// Toggles sketch-pad playback. A running playback is stopped and its finished callback
        /// fired first. The synth then starts when the engine is idle or fading out; in any other
        /// mode the synth is stopped and the button images are reset.
        /// </summary>
        void m_sketchPad_PlayButtonClicked(SketchPadControl sender)
        {
            m_playButton = m_sketchPad;

            if (Globals.Playback.EngineMode == Playback.Mode.PlayBack)
            {
                Globals.Playback.StopSignal();
                PlaybackExt.InvokePlaybackFinishedCallback(Globals.Playback);
            }

            if (Globals.Playback.EngineMode == Playback.Mode.Idle || Globals.Playback.EngineMode == Playback.Mode.SynthFadeOut)
            {
                ResetTextPanelPlayButtonImage();

                m_sketchPad.SetPlayButtonImages(false);

                if (InitializePatch(true, true))
                {
                    // Subscribed only when the patch initialized; the handler removes itself when
                    // playing ends.
                    Globals.Patch.ChangedPlayingState += Patch_ChangedPlayingState;
                    Globals.Playback.PlaySynth(Globals.Patch);
                }
            }
            else
            {
                Globals.Patch.IsPlaying = false;
                Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
                m_sketchPad.SetPlayButtonImages(true);
                // Unsubscribing here stops a later notification from touching the buttons again
                // after a manual stop.
                Globals.Patch.ChangedPlayingState -= Patch_ChangedPlayingState;
            }
        }

        void m_sketchPad_StrokeColorChanged(SketchPadControl sender, Color strokeColor)
        {
            if (m_sketchPad.RefreshByDataUpdate)
                m_sketchPad.Refresh();
        }

        bool m_sketchPad_CheckSynthesizerType(SketchPadControl sender)
        {
            return CheckPatchType(Globals.Patch);
        }

        float m_sketchPad_GetDurationFromEditor(SketchPadControl sender)
        {
            // Scales the stored duration by 1000 before handing it to the sketch pad; 1.5 becomes
            // 1500.
            return m_duration * 1000f;
        }

        void m_sketchPad_PlayByRandom(SketchPadControl sender)
        {
            // A synth that is still running is cut before random playback starts.
            if (Globals.Playback.EngineMode == Playback.Mode.Synth)
                Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
        }

        void Patch_ChangedPlayingState(Patch sender)
        {
            // Acts only once the patch reports it has stopped playing. It restores the sketch-pad
            // and main play buttons, stops the synth and removes itself, so each start is matched
            // by one stop.
            if (!sender.IsPlaying)
            {
                if (m_playButton != null)
                    m_playButton.SetPlayButtonImages(true);

                Globals.Patch.ChangedPlayingState -= Patch_ChangedPlayingState;
                Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);

                Globals.MainForm.SetPlayButtonImagesToMainPlayButton();
            }
        }

        #endregion
    }
}
