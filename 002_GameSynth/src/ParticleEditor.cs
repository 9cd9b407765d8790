/*
 * A WinForms editor for particle patches. It builds one control per patch parameter and sorts them
 * into emitter, particle and sound sections on the left, an effects section on the right and a
 * modulation strip under the sketch pad. Each control writes its changes back into Globals.Patch.
 * While the patch plays, every NewParticleEvent adds an on-screen particle. A 16 ms timer ages and
 * moves the particles and hands a snapshot to a BackgroundWorker, which draws them into a bitmap;
 * the sketch pad then paints a cloned copy of that bitmap. The particle list, both bitmaps and the
 * snapshot are shared across these threads, so each of those steps holds m_syncObject while it
 * works.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Ink;
using Microsoft.StylusInput;
using Microsoft.StylusInput.PluginData;
using System.Threading.Tasks;
using GameSynth.Controls;
using GameSynth.Controls.Editor;
using GameSynth.Controls.Editor.HelperControl;
using GameSynth.Data;

namespace GameSynth
{
    public class ParticleEditor : EditorBase
    {
        /// <summary>
        /// One visible particle: a circle that moves by a fixed velocity on each Update call and
        /// fades as its remaining lifetime (in milliseconds) falls toward zero.
        /// </summary>
        class Particle
        {
            #region Member Variables
            private PointF m_position = PointF.Empty;
            private PointF m_velocity = PointF.Empty;
            /// <summary>
            /// Base diameter in pixels before the constructor scales it by the particle's level.
            /// </summary>
            private float m_size = 20;
            /// <summary>
            /// The starting lifetime, kept so that Opacity can give the fraction of life that
            /// remains.
            /// </summary>
            private readonly float m_originalLifetime;
            #endregion

            #region Properties
            public int Lifetime { get; private set; }
            /// <summary>
            /// The bounding box of the circle, centred on m_position: a size of 20 at (100, 50)
            /// gives X 90, Y 40, width and height 20.
            /// </summary>
            public RectangleF Rectangle
            {
                get
                {
                    RectangleF result = new RectangleF(this.m_position, new SizeF(this.m_size, this.m_size));
                    result.X -= this.m_size / 2;
                    result.Y -= this.m_size / 2;

                    return result;
                }
            }
            /// <summary>
            /// A negative Lifetime counts as 0. For example, an original lifetime of 1000 with 250
            /// left gives 0.25.
            /// </summary>
            public float Opacity { get { return Math.Max(0.0f, this.Lifetime) / this.m_originalLifetime; } }
            /// <summary>
            /// Index of the sample that spawned the particle; the render worker uses it to pick a
            /// fill colour.
            /// </summary>
            public uint SampleIndex { get; private set; }
            #endregion

            #region Public Method
            /// <summary>
            /// Angle is in degrees and speed is a percentage. The velocity is the pixels added per
            /// Update call, so it scales with the pad size rather than with elapsed time.
            /// </summary>
            public Particle(PointF position, float angle, float speed, int lifeTime, float sizeLevel, Size sketchPadSize, uint sampleIndex)
            {
                this.m_position = new PointF(position.X, position.Y);
                this.Lifetime = lifeTime;

                double rad = angle * Math.PI / 180.0;
                // At speed 100 a particle moves 1/60 of the pad width per update. For example, a
                // 600-pixel pad at speed 50 gives 600 / 60 * 0.5 = 5 pixels.
                float unit = sketchPadSize.Width / 60.0f * (speed / 100.0f);
                this.m_velocity.X = (float)Math.Cos(rad) * unit;

                // The vertical unit uses the pad height, so a particle crosses a non-square pad in
                // the same number of steps either way.
                unit = sketchPadSize.Height / 60.0f * (speed / 100.0f);
                // Screen Y grows downward, so a 90-degree angle moves the particle down the pad.
                this.m_velocity.Y = (float)Math.Sin(rad) * unit;

                this.m_originalLifetime = lifeTime;

                // A level of 0.5, for example, gives a 10-pixel circle.
                this.m_size *= sizeLevel;

                this.SampleIndex = sampleIndex;
            }

            /// <summary>
            /// The decrement is real elapsed milliseconds, so a particle fades over wall-clock
            /// time. The position still moves by one velocity step per call, whatever the interval.
            /// </summary>
            public void Update(int lifeTimeDecrement)
            {
                this.Lifetime -= lifeTimeDecrement;
                // Lifetime is clamped at 0 so that Opacity never drops below zero; the timer
                // removes particles whose lifetime has reached 0.
                if (this.Lifetime <= 0)
                {
                    this.Lifetime = 0;
                }
                this.m_position.X += this.m_velocity.X;
                this.m_position.Y += this.m_velocity.Y;
            }
            #endregion
        }

        #region Member Variables
        private IPlayButtonControl m_playButton;
        /// <summary>
        /// Cleared when the stylus goes down; nothing in this class adds to it.
        /// </summary>
        private List<int> m_listPackets = new List<int>();
        /// <summary>
        /// Drives the animation at about 60 ticks per second. Being a System.Timers.Timer, it
        /// raises Elapsed on a thread-pool thread, not on the UI thread.
        /// </summary>
        private System.Timers.Timer m_timerAnimation;
        private Color m_currentStrokeColor = Color.Gold;
        /// <summary>
        /// The live particles. They are added by NewParticleEvent, aged by the timer and cleared on
        /// stop or stylus down, and every access holds m_syncObject.
        /// </summary>
        private List<Particle> m_listParticles = new List<Particle>();
        /// <summary>
        /// Guards m_listParticles, both bitmaps and m_listRenderParticleData across the UI, timer
        /// and worker threads.
        /// </summary>
        private object m_syncObject = new object();
        /// <summary>
        /// The tick count at the end of the previous timer tick; the next tick subtracts it to
        /// learn how many milliseconds to age the particles.
        /// </summary>
        private Int32 m_lastTickCount = Environment.TickCount;
        private GameSynthComboBoxPanel m_rcbpStrokeXModulation, m_rcbpStrokeYModulation, m_rcbpStrokePressureModulation;
        /// <summary>
        /// True between stylus down and stylus up. While it is set, the timer keeps running even
        /// when no particles are alive.
        /// </summary>
        private bool m_bStylusInput = false;
        private BackgroundWorker m_bwParticlesRendering;
        /// <summary>
        /// The worker draws each frame into m_bmpRenderTarget. The completed handler copies it to
        /// m_bmpRenderTargetClone, which is the only bitmap the sketch pad paints.
        /// </summary>
        private Bitmap m_bmpRenderTarget, m_bmpRenderTargetClone;
        /// <summary>
        /// A per-frame snapshot of each particle as (opacity, rectangle, sample index), built in
        /// the timer tick so that the worker does not read live particles.
        /// </summary>
        private List<Tuple<float, RectangleF, uint>> m_listRenderParticleData;
        /// <summary>
        /// Preset stroke duration in seconds; the sketch pad asks for it in milliseconds.
        /// </summary>
        private float m_duration = 1.0f;
        /// <summary>
        /// Maps each sample name to its position in the sample list and its drawing colour. Rebuilt
        /// whenever the samples or the stroke colour change.
        /// </summary>
        private Dictionary<string, Tuple<uint, Color>> m_dicSampleColors = new Dictionary<string, Tuple<uint, Color>>();
        /// <summary>
        /// The header of the Particle section, kept so that the tutorial can point at it.
        /// </summary>
        private Control m_ctrlParticleSectionHeader;
        #endregion

        #region Constructor
        public ParticleEditor() : base()
        {
            this.InitializeComponent();

            // 16 ms is about 60 frames per second. The timer is only created here; later code
            // starts it.
            this.m_timerAnimation = new System.Timers.Timer(16.0);
            this.m_timerAnimation.Elapsed += this.m_timerAnimation_Elapsed;
            this.m_sketchPad.NoNeedSenselRealTimeStrokeDrawing = true;
        }
        #endregion

        #region Overriding Methods
        protected override void OnLoad(EventArgs e)
        {
            // The sketch pad is set up first so that its events are wired before
            // ResetSketchPadControl refreshes it. The worker must exist before the timer first
            // fires, because Elapsed reads its IsBusy.
            this.SetupSketchPad();
            this.SetupParticlesRenderingBackgroundWorker();
            this.ResetSketchPadControl();
            base.OnLoad(e);
        }

        /// <summary>
        /// Does nothing unless the patch is a ParticlesPatch. It subscribes to new particles,
        /// builds one control per parameter by parameter type, and records each under its full
        /// parameter name in m_allParameterDic. Every later handler uses that dictionary to map a
        /// control back to its parameter.
        /// </summary>
        public override void InitializeParameters(Patch patch)
        {
            if (patch is ParticlesPatch)
            {
                ParticlesPatch particlesPatch = patch as ParticlesPatch;
                particlesPatch.NewParticleEvent += this.particlesPatch_NewParticleEvent;

                this.m_allParameterDic = new Dictionary<string, Control>();

                // These name lists decide which section each control joins. A parameter whose name
                // is in none of them is still recorded in the dictionary but is not placed on
                // screen.
                string[] shapeParams = { "Shape", "Size", "Rate", "Periodic" };
                string[] particlesParams = { "Lifetime", "Particles Speed", "Emission Angle", "Movement Modulation" };
                string[] soundParams = { "Start", "Level", "Fading", "Samples", "Loop", "Snap to Markers", "Pitch Scale" };
                string[] modulationDestParams = { "Pos X", "Pos Y", "Pressure" };
                string[] effectParams = { "Filter Type", "Filter Cutoff", "Filter Resonance", "LFO Rate", "LFO Amount",
                                            "LFO Delay", "LFO Attack", "EQ Control", "Saturation", "Delay Time",
                                            "Delay Feedback", "Delay Dry/Wet Mix", "Gain" };

                List<Control> shapeControlList = new List<Control>();
                List<Control> particlesControlList = new List<Control>();
                List<Control> soundControlList = new List<Control>();
                List<Control> modulationDestControlList = new List<Control>();
                List<Control> effectsControlList = new List<Control>();

                for (int i = 0; i < patch.Parameter_GetNumber(); i++)
                {
                    Parameter parameter = patch.Parameter_GetInfo((short)i);
                    var wordArray = parameter.Name.Split(' ');
                    // The label shows only the last word of the name, so "Filter Cutoff" shows as
                    // "Cutoff". The names tested just below keep their full text.
                    string paramName = wordArray.Last();

                    if (parameter.Name == "Pitch Scale" || parameter.Name.Contains("LFO") || parameter.Name.Contains("Delay") || parameter.Name.Contains("Filter Type"))
                    {
                        paramName = parameter.Name;
                    }

                    Control ctrl = null;
                    if (parameter is NumberParameter)
                    {
                        GameSynthSliderPanel slider = GUIUtils.GetParameterSliderPanel((NumberParameter)parameter, paramName);
                        slider.ValueChanged += this.gssp_ValueChanged;
                        ctrl = slider;
                    }
                    else if (parameter is EnumParameter)
                    {
                        // Only an enum whose flags equal Random alone gets the random combo box;
                        // any other enum gets the plain combo box.
                        if (parameter.ParamFlags == Parameter.Flags.Random)
                        {
                            var randomCombobox = GUIUtils.GetParameterRandomComboBoxPanel((EnumParameter)parameter, paramName);
                            randomCombobox.Load += this.gsrcbp_Load;
                            randomCombobox.SelectedIndexChanged += this.gsrcbp_SelectedIndexChanged;
                            randomCombobox.SizeChanged += this.gsrcbp_SizeChanged;
                            ctrl = randomCombobox;
                        }
                        else
                        {
                            var combobox = GUIUtils.GetParameterComboBoxPanel((EnumParameter)parameter, paramName);
                            combobox.Load += this.gscbp_Load;
                            combobox.SelectedIndexChanged += this.gscbp_SelectedIndexChanged;
                            ctrl = combobox;
                        }
                    }
                    else if (parameter is BooleanParameter)
                    {
                        var checkBox = GUIUtils.GetParameterCheckBox((BooleanParameter)parameter, null);
                        checkBox.CheckedChanged += this.gscbp_CheckedChanged;
                        ctrl = checkBox;

                        if (parameter.Name == "Snap to Markers")
                        {
                            // Stays disabled until a sample change finds that the loaded waves
                            // have markers (see gsslp_UpdateSampleWeightDictionary).
                            ctrl.Enabled = false;
                        }
                    }
                    else if (parameter is SampleListParameter)
                    {
                        var sampleListPanel = GUIUtils.GetParameterSampleListPanel((SampleListParameter)parameter, paramName);
                        sampleListPanel.UpdateSampleWeightDictionary += this.gsslp_UpdateSampleWeightDictionary;
                        sampleListPanel.FinishedWeightUpdate += this.gsslp_FinishedWeightUpdate;
                        sampleListPanel.ClickPlayButton += this.gsslp_ClickPlayButton;
                        ctrl = sampleListPanel;
                        ctrl.Height = 179;
                    }
                    else if (parameter is EQCurveParameter)
                    {
                        var gse5BandsModulePanel = GUIUtils.GetParameterEq5BandsPanel((EQCurveParameter)parameter, parameter.Name);
                        gse5BandsModulePanel.SizeChanged += this.gse5bmp_SizeChanged;
                        ctrl = gse5BandsModulePanel;
                    }

                    if (shapeParams.Contains(parameter.Name))
                    {
                        shapeControlList.Add(ctrl);
                    }
                    else if (particlesParams.Contains(parameter.Name))
                    {
                        particlesControlList.Add(ctrl);
                    }
                    else if (soundParams.Contains(parameter.Name))
                    {
                        soundControlList.Add(ctrl);
                    }
                    else if (modulationDestParams.Contains(parameter.Name))
                    {
                        modulationDestControlList.Add(ctrl);
                    }
                    else if (effectParams.Contains(parameter.Name))
                    {
                        effectsControlList.Add(ctrl);
                    }

                    // Keyed by the full parameter name. Dictionary.Add throws if two parameters
                    // share a name.
                    this.m_allParameterDic.Add(parameter.Name, ctrl);
                }

                // The first three sections share m_flowPanelEmitterParticle, so the order of these
                // calls is the order the sections appear in.
                this.AddEmitterSectionToLeftFlowPanel(shapeControlList);
                this.AddParticlesSectionToLeftFlowPanel(particlesControlList);
                this.AddSoundSectionToLeftFlowPanel(soundControlList);
                this.AddModulationDestinationSectionToSketchPad(modulationDestControlList);
                this.AddEffectsSectionToRightFlowPanel(effectsControlList);
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Repaints the editor and its child controls immediately so that the layout catches up
            // with the new size.
            this.Refresh();
            base.OnSizeChanged(e);
        }

        public override bool CheckPatchType(Patch patch)
        {
            return patch is ParticlesPatch;
        }

        /// <summary>
        /// On stylus down, the UI thread clears the old particles and restarts the timer with a
        /// fresh tick baseline, so the first tick does not age the new particles by the idle time.
        /// Every stylus message is then passed on to the sketch pad.
        /// </summary>
        public override void UpdateStylusInfo(object data)
        {
            if (data is StylusDownData)
            {
                this.m_bStylusInput = true;

                this.Invoke((MethodInvoker)delegate()
                {
                    this.m_sketchPad.Focus();
                    this.m_timerAnimation.Stop();
                    this.m_listPackets.Clear();
                    lock (this.m_syncObject)
                    {
                        this.m_listParticles.Clear();
                    }
                    this.m_lastTickCount = Environment.TickCount;
                    this.m_timerAnimation.Start();
                });
            }
            else if (data is StylusUpData)
            {
                this.m_bStylusInput = false;
            }

            this.m_sketchPad.UpdateStylusInfo(data);
        }

        /// <summary>
        /// Pushes the sketch pad curves into the patch before Initialize, so playback uses the
        /// strokes as drawn. If Initialize fails, the playing-state handler is unsubscribed and
        /// then called once directly, which resets the play buttons as if playback had ended.
        /// </summary>
        public override void PlaybackByMainPlayButton()
        {
            this.StopSampleListSamplePlayback();

            ParticlesPatch patch = Globals.Patch as ParticlesPatch;
            if (patch != null)
            {
                patch.SetSketchPadParameterCurves(this.BuildParameterCurveList());
                bool success = patch.Initialize(false);

                if (success)
                {
                    this.RaisePatchInitialized();
                    // The timer is started before PlaySynth so that particles raised as soon as
                    // playback begins are animated.
                    this.m_timerAnimation.Start();
                    Globals.Playback.PlaySynth(Globals.Patch);
                }
                else
                {
                    Globals.Patch.ChangedPlayingState -= this.Patch_ChangedPlayingState;
                    this.Patch_ChangedPlayingState(Globals.Patch);
                    Globals.MainForm.PlaybackFinished();
                }
            }
        }

        /// <summary>
        /// After the base reset, this subscribes to new particles on the current patch again and
        /// hands the patch's sample list and EQ curve objects to their panels. Both are looked up
        /// by the fixed names "Samples" and "EQ Control".
        /// </summary>
        public override void ResetParameters(ResetSource source)
        {
            base.ResetParameters(source);

            ParticlesPatch patch = Globals.Patch as ParticlesPatch;
            if (patch != null)
            {
                patch.NewParticleEvent += this.particlesPatch_NewParticleEvent;
            }

            foreach (Control ctrl in this.m_allParameterDic.Values)
            {
                if (ctrl is GameSynthSampleListPanel)
                {
                    SampleListParameter sampleListParam = Globals.Patch.Parameter_GetInfo(Globals.Patch.Parameter_GetIndex("Samples")) as SampleListParameter;
                    if (sampleListParam != null)
                    {
                        ((GameSynthSampleListPanel)ctrl).SampleWeightDictionary = sampleListParam.Samples;
                    }
                }
                else if (ctrl is GameSynthEq5BandsModulePanel)
                {
                    EQCurveParameter eqCurveParam = Globals.Patch.Parameter_GetInfo(Globals.Patch.Parameter_GetIndex("EQ Control")) as EQCurveParameter;
                    if (eqCurveParam != null)
                    {
                        ((GameSynthEq5BandsModulePanel)ctrl).Parameter = eqCurveParam;
                    }
                }
            }
        }

        /// <summary>
        /// Particles and the last frame are cleared only if the animation was running. The stroke
        /// panel is updated whenever the patch is a ParticlesPatch.
        /// </summary>
        protected override void ResetSketchPadControl()
        {
            if (this.m_timerAnimation.Enabled)
            {
                this.m_timerAnimation.Stop();
                lock (this.m_syncObject)
                {
                    this.m_listParticles.Clear();
                    if (this.m_bmpRenderTargetClone != null)
                    {
                        this.m_bmpRenderTargetClone.Dispose();
                        this.m_bmpRenderTargetClone = null;
                        // Repainting after the clone is disposed leaves the pad with no particle
                        // frame, since DrawStrokes draws only when the clone exists.
                        this.m_sketchPad.Refresh();
                    }
                }
            }

            ParticlesPatch patch = Globals.Patch as ParticlesPatch;
            if (patch != null)
            {
                this.m_sketchPad.UpdateStrokePanel(patch, true);
            }
        }

        /// <summary>
        /// Asks for the preset duration in a modal dialog before the base class builds the stroke.
        /// The dialog is centred on the stroke panel: it is placed at the panel's screen centre and
        /// then moved back by half its own size.
        /// </summary>
        public override void CreatePresetStrokeData(Controls.Editor.HelperControl.WhooshHelper.WhooshPresetStrokesListPanel.StrokeData data)
        {
            using (var form = new ImpactStrokeDurationSettingsForm())
            {
                form.Duration = this.m_duration;
                form.StartPosition = FormStartPosition.Manual;
                form.Location = this.m_sketchPadControl.StrokePanel.PointToScreen(new Point(
                        this.m_sketchPadControl.StrokePanel.Width / 2,
                        this.m_sketchPadControl.StrokePanel.Height / 2
                    ));
                form.Left -= form.Width / 2;
                form.Top -= form.Height / 2;
                form.ShowDialog(this.m_sketchPadControl.StrokePanel);

                // Read after ShowDialog returns; base.CreatePresetStrokeData presumably asks for
                // the duration through GetDurationFromEditor.
                this.m_duration = form.Duration;
            }
            base.CreatePresetStrokeData(data);
        }

        public override void Shown()
        {
            this.ShownHelperForEditorWithSketchPad();
            base.Shown();
        }

        public override void RemoveFromParent()
        {
            this.RemoveFromParentHelperForEditorWithSketchPad();
            base.RemoveFromParent();
        }

        /// <summary>
        /// The first callback returns the screen point a tutorial step points at, after scrolling
        /// its target into view. Steps it does not recognise return null.
        /// </summary>
        public override void DisplayTutorial(Action<Control> actScrollControlIntoView)
        {
            Globals.TutorialManager.ShowTutorial(TutorialManager.TutorialID.Particles1, (id) =>
            {
                Point? point = null;
                if (id == TutorialManager.TutorialID.Particles2)
                {
                    Control sampleControl = this.m_allParameterDic["Samples"];
                    actScrollControlIntoView(sampleControl);
                    var referPoint = sampleControl.Location;
                    // Points at the right edge and vertical middle of the control, in the parent's
                    // coordinates, before conversion to screen coordinates.
                    referPoint.X += sampleControl.Width;
                    referPoint.Y += sampleControl.Height / 2;
                    point = sampleControl.Parent.PointToScreen(referPoint);
                }
                else if (id == TutorialManager.TutorialID.Particles3)
                {
                    actScrollControlIntoView(this.m_ctrlParticleSectionHeader);
                    var referPoint = this.m_ctrlParticleSectionHeader.Location;
                    referPoint.X += this.m_ctrlParticleSectionHeader.Width;
                    referPoint.Y += this.m_ctrlParticleSectionHeader.Height / 2;
                    point = this.m_ctrlParticleSectionHeader.Parent.PointToScreen(referPoint);
                }
                else if (id == TutorialManager.TutorialID.Particles4)
                {
                    actScrollControlIntoView(this.m_rcbpStrokeXModulation);
                    var referPoint = this.m_rcbpStrokeXModulation.Location;
                    // X is set to, not added to, half the span from the X combo's left to the
                    // pressure combo's right; a left of 10 and a right of 310 give 150. Y stays at
                    // the X combo's top.
                    referPoint.X = (this.m_rcbpStrokePressureModulation.Right - this.m_rcbpStrokeXModulation.Left) / 2;
                    point = this.m_rcbpStrokeXModulation.Parent.PointToScreen(referPoint);
                }
                else if (id == TutorialManager.TutorialID.Particles5)
                {
                    actScrollControlIntoView(this.m_flowPanelSoundEffectors);
                    var referPoint = this.m_flowPanelSoundEffectors.Location;
                    // Points a third of the way down the effects panel, at its left edge.
                    referPoint.Y += this.m_flowPanelSoundEffectors.Height / 3;
                    point = this.m_flowPanelSoundEffectors.Parent.PointToScreen(referPoint);
                }
                return point;
            },
            (id) =>
            {
                return null;
            },
            (id) =>
            {
                return null;
            }, null);
        }

        /// <summary>
        /// Uses the Emission Angle control as the target of the meta-parameter tutorial when that
        /// control supports it, and returns null otherwise. The lookup throws if no parameter has
        /// that name.
        /// </summary>
        public override IACMPControl GetMetaParameterAndAutomationCurveTutorialDisplayTargetControl(Action<Control> actScrollControlIntoView)
        {
            if (this.m_allParameterDic["Emission Angle"] is IACMPControl)
            {
                actScrollControlIntoView(this.m_allParameterDic["Emission Angle"]);
                return this.m_allParameterDic["Emission Angle"] as IACMPControl;
            }
            return null;
        }
        #endregion

        #region Private Methods
        private void SetupSketchPad()
        {
            this.m_sketchPad.VisibleBackgroundSelector = false;
            this.m_sketchPad.VisibleComboBox = false;

            // Each new drawing replaces the previous stroke.
            this.m_sketchPad.ClearStrokeEachTime = true;

            this.m_sketchPad.OnlyRemoveEnvelopeCheckBox();
            this.m_sketchPad.OnlyRemovePressureCheckBox();
            this.m_sketchPad.OnlyRemovePanCheckBox();

            this.m_sketchPad.SetStrokeColor(this.m_currentStrokeColor, false);

            // The argument 1 is passed to AddPresetStrokesPanelToSketchPad as given.
            this.AddPresetStrokesPanelToSketchPad(1);

            this.m_sketchPad.PlayButtonClicked += this.m_sketchPad_PlayButtonClicked;
            this.m_sketchPad.StrokeColorChanged += this.m_sketchPad_StrokeColorChanged;
            this.m_sketchPad.GetDurationFromEditor += this.m_sketchPad_GetDurationFromEditor;
            this.m_sketchPad.PlayByRandom += this.m_sketchPad_PlayByRandom;
            this.m_sketchPad.CheckSynthesizerType += this.m_sketchPad_CheckSynthesizerType;
            this.m_sketchPad.AddStroke += this.m_sketchPad_AddStroke;
            this.m_sketchPad.DrawStrokes += this.m_sketchPad_DrawStrokes;
        }

        private void SetupParticlesRenderingBackgroundWorker()
        {
            this.m_bwParticlesRendering = new BackgroundWorker();
            this.m_bwParticlesRendering.DoWork += this.m_bwParticlesRendering_DoWork;
            this.m_bwParticlesRendering.RunWorkerCompleted += this.m_bwParticlesRendering_RunWorkerCompleted;
        }

        /// <summary>
        /// A reverse lookup from control to parameter index. It returns -1 when the control is not
        /// in the dictionary, and Single throws if the same control is stored under more than one
        /// name.
        /// </summary>
        private Int16 GetParameterIndexUseAllParameterDictionary(Control paramControl)
        {
            if (this.m_allParameterDic.ContainsValue(paramControl))
            {
                string paramName = this.m_allParameterDic.Single(pair => (pair.Value != null) && pair.Value.Equals(paramControl)).Key;
                return Globals.Patch.Parameter_GetIndex(paramName);
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Makes a 20-pixel-high section header that fills the parent's inner width minus its own
        /// margins, with a 6-pixel bottom margin and the given top margin. Later sections pass 9 to
        /// leave space above.
        /// </summary>
        private SectionTitlePictureBox GetSectionTitlePicturePanel(FlowLayoutPanel parentControl, Image titlePicture, int marginTop = 0)
        {
            SectionTitlePictureBox tpp = new SectionTitlePictureBox();
            tpp.Width = parentControl.Width - parentControl.Padding.Horizontal;
            tpp.Height = 20;
            tpp.Image = titlePicture;

            Padding margin = tpp.Margin;
            margin.Bottom = 6;
            margin.Top = marginTop;
            tpp.Margin = margin;
            tpp.Width -= tpp.Margin.Horizontal;

            return tpp;
        }

        private void AddEmitterSectionToLeftFlowPanel(List<Control> emitterSectionControls)
        {
            SectionTitlePictureBox tpp = this.GetSectionTitlePicturePanel(this.m_flowPanelEmitterParticle, Properties.Resources.GSE_Particles_Title_Emitter);
            this.m_flowPanelEmitterParticle.Controls.Add(tpp);

            foreach (var ctrl in emitterSectionControls)
            {
                // Fills the panel's client width minus padding and the control's own margins, so
                // each FlowLayoutPanel row holds one control.
                ctrl.Width = this.m_flowPanelEmitterParticle.ClientSize.Width - this.m_flowPanelEmitterParticle.Padding.Horizontal;
                ctrl.Width -= ctrl.Margin.Horizontal;
                this.m_flowPanelEmitterParticle.Controls.Add(ctrl);
            }
        }

        private void AddParticlesSectionToLeftFlowPanel(List<Control> particlesSectionControls)
        {
            SectionTitlePictureBox tpp = this.GetSectionTitlePicturePanel(this.m_flowPanelEmitterParticle, Properties.Resources.GSE_Particles_Title_Particle, 9);
            this.m_flowPanelEmitterParticle.Controls.Add(tpp);
            // Saved for tutorial step Particles3.
            this.m_ctrlParticleSectionHeader = tpp;

            foreach (var ctrl in particlesSectionControls)
            {
                ctrl.Width = this.m_flowPanelEmitterParticle.ClientSize.Width - this.m_flowPanelEmitterParticle.Padding.Horizontal;
                ctrl.Width -= ctrl.Margin.Horizontal;
                this.m_flowPanelEmitterParticle.Controls.Add(ctrl);
            }
        }

        private void AddSoundSectionToLeftFlowPanel(List<Control> soundSectionControls)
        {
            SectionTitlePictureBox tpp = this.GetSectionTitlePicturePanel(this.m_flowPanelEmitterParticle, Properties.Resources.GSE_Particles_Title_Sound, 9);
            this.m_flowPanelEmitterParticle.Controls.Add(tpp);

            foreach (var ctrl in soundSectionControls)
            {
                ctrl.Width = this.m_flowPanelEmitterParticle.ClientSize.Width - this.m_flowPanelEmitterParticle.Padding.Horizontal;
                ctrl.Width -= ctrl.Margin.Horizontal;
                this.m_flowPanelEmitterParticle.Controls.Add(ctrl);
            }
        }

        /// <summary>
        /// Builds the strip under the sketch pad: each combo box is 90 pixels wide with its title
        /// as a separate label, and the strip is sized to fit them in one row. It then finds the
        /// Pos X, Pos Y and Pressure combo boxes and tags each with its parameter name.
        /// </summary>
        private void AddModulationDestinationSectionToSketchPad(List<Control> modulationDestControls)
        {
            modulationDestControls.ForEach(ctrl => { ctrl.Width = 90; });

            List<Control> allModulationControl = this.GetAllSketchPadModulationControls(modulationDestControls);

            // The total width of all labels and combo boxes including their horizontal margins.
            // The height is the tallest control plus the largest vertical margin, so the row fits
            // without wrapping.
            int width = allModulationControl.Sum(ctrl => ctrl.Width + ctrl.Margin.Horizontal);
            int height = allModulationControl.Max(ctrl => ctrl.Height) + allModulationControl.Max(ctrl => ctrl.Margin.Vertical);

            FlowLayoutPanel pnlSketchPadModulationDestSection = new FlowLayoutPanel();
            pnlSketchPadModulationDestSection.Size = new Size(width, height);
            allModulationControl.ForEach(ctrl => { pnlSketchPadModulationDestSection.Controls.Add(ctrl); });
            this.m_sketchPad.AddExtraControlToBottom(pnlSketchPadModulationDestSection);

            foreach (var ctrl in allModulationControl)
            {
                // Matches the control back to its parameter name. The inner break on any match
                // stops this search early, since a control appears only once in the dictionary.
                foreach (KeyValuePair<string, Control> pair in this.m_allParameterDic)
                {
                    if (pair.Value == ctrl)
                    {
                        if (pair.Key == "Pos X")
                        {
                            this.m_rcbpStrokeXModulation = ctrl as GameSynthComboBoxPanel;
                            // The Tag holds the parameter name;
                            // CheckStrokeModulationDestinationDuplicate uses it to read the
                            // parameter's value.
                            this.m_rcbpStrokeXModulation.Tag = "Pos X";
                            break;
                        }
                        else if (pair.Key == "Pos Y")
                        {
                            this.m_rcbpStrokeYModulation = ctrl as GameSynthComboBoxPanel;
                            this.m_rcbpStrokeYModulation.Tag = "Pos Y";
                            break;
                        }
                        else if (pair.Key == "Pressure")
                        {
                            this.m_rcbpStrokePressureModulation = ctrl as GameSynthComboBoxPanel;
                            this.m_rcbpStrokePressureModulation.Tag = "Pressure";
                            break;
                        }
                        break;
                    }
                }

                if ((this.m_rcbpStrokePressureModulation != null) && (this.m_rcbpStrokeXModulation != null) && (this.m_rcbpStrokeYModulation != null))
                {
                    break;
                }
            }

            // These calls read the Tag of all three combo boxes, so all three modulation
            // parameters must have been found above. Each one is also given its default value,
            // unless that default clashes with another combo box.
            this.CheckStrokeModulationDestinationDuplicate(this.m_rcbpStrokeXModulation, true);
            this.CheckStrokeModulationDestinationDuplicate(this.m_rcbpStrokeYModulation, true);
            this.CheckStrokeModulationDestinationDuplicate(this.m_rcbpStrokePressureModulation, true);
        }

        /// <summary>
        /// Keeps X, Y and Pressure from choosing the same modulation target. When cbp's selection
        /// equals the stored value of either of the other two, it puts cbp back to newValue and
        /// returns true, and the caller skips writing the value. Index 0 is exempt, so any number
        /// of them can select it.
        /// </summary>
        private bool CheckStrokeModulationDestinationDuplicate(GameSynthComboBoxPanel cbp, bool setDefault = false)
        {
            EnumParameter enumParam = Globals.Patch.Parameter_GetInfo(Globals.Patch.Parameter_GetIndex(cbp.Tag.ToString())) as EnumParameter;

            int xModulationValue = Convert.ToInt32(Globals.Patch.Parameter_GetValue(this.m_rcbpStrokeXModulation.Tag.ToString()));
            int yModulationValue = Convert.ToInt32(Globals.Patch.Parameter_GetValue(this.m_rcbpStrokeYModulation.Tag.ToString()));
            int pressureModulationValue = Convert.ToInt32(Globals.Patch.Parameter_GetValue(this.m_rcbpStrokePressureModulation.Tag.ToString()));

            int[] valuesForChecking = null;
            if (cbp == this.m_rcbpStrokeXModulation)
            {
                valuesForChecking = new int[] { yModulationValue, pressureModulationValue };
            }
            else if (cbp == this.m_rcbpStrokeYModulation)
            {
                valuesForChecking = new int[] { xModulationValue, pressureModulationValue };
            }
            else if (cbp == this.m_rcbpStrokePressureModulation)
            {
                valuesForChecking = new int[] { xModulationValue, yModulationValue };
            }

            // Without setDefault, newValue is the parameter's stored value, which the caller has
            // not yet changed, so a clashing pick is undone. For example, with Y at 2 and Pressure
            // at 0, selecting 2 for X puts X back to its old value.
            int newValue = Convert.ToInt32(enumParam.Value);
            if (setDefault)
            {
                newValue = Convert.ToInt32(enumParam.DefaultValue);
                // With setDefault, a default that another combo box already uses falls back to 0.
                if (valuesForChecking.Contains(newValue))
                {
                    newValue = 0;
                }
            }

            if ((cbp.SelectedIndex != 0) && (valuesForChecking.Contains(cbp.SelectedIndex)))
            {
                cbp.SelectedIndex = newValue;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only combo box panels are kept. Each one's built-in title is hidden and replaced by a
        /// label placed before it, so the result alternates label and combo box.
        /// </summary>
        private List<Control> GetAllSketchPadModulationControls(List<Control> baseControls)
        {
            List<Control> result = new List<Control>();

            foreach (var ctrl in baseControls)
            {
                if (ctrl is GameSynthComboBoxPanel)
                {
                    GameSynthComboBoxPanel cbp = ctrl as GameSynthComboBoxPanel;

                    cbp.HideTitle();

                    Label lbl = new Label();
                    lbl.AutoSize = true;
                    lbl.Font = this.Font;
                    lbl.ForeColor = this.ForeColor;
                    lbl.Text = cbp.Title;
                    lbl.TextAlign = ContentAlignment.MiddleLeft;

                    // The label's natural text width is measured first; then AutoSize is turned
                    // off so that the height can be set to the combo box's and the text centred
                    // vertically.
                    int preferredWidth = lbl.PreferredWidth;
                    lbl.AutoSize = false;
                    lbl.Width = preferredWidth;
                    lbl.Height = cbp.Height;

                    Padding margin = new Padding(3);
                    // The label has no right margin and the combo box no left margin, so each
                    // label sits flush against its combo box.
                    margin.Right = 0;
                    lbl.Margin = margin;

                    result.Add(lbl);

                    margin = cbp.Margin;
                    margin.Left = 0;
                    cbp.Margin = margin;

                    result.Add(cbp);
                }
            }

            return result;
        }

        private void AddEffectsSectionToRightFlowPanel(List<Control> effectsSectionControls)
        {
            SectionTitlePictureBox tpp = this.GetSectionTitlePicturePanel(this.m_flowPanelSoundEffectors, Properties.Resources.GSE_Particles_Title_Effects);
            this.m_flowPanelSoundEffectors.Controls.Add(tpp);

            foreach (var ctrl in effectsSectionControls)
            {
                ctrl.Width = this.m_flowPanelSoundEffectors.ClientSize.Width - this.m_flowPanelSoundEffectors.Padding.Horizontal;
                ctrl.Width -= ctrl.Margin.Horizontal;
                this.m_flowPanelSoundEffectors.Controls.Add(ctrl);
            }
        }

        /// <summary>
        /// Stops the timer, disposes both frame bitmaps and clears the particles under the lock.
        /// The invalidate afterwards repaints the pad without any particle frame.
        /// </summary>
        private void StopAnimation()
        {
            this.m_timerAnimation.Stop();
            lock (this.m_syncObject)
            {
                if (this.m_bmpRenderTargetClone != null)
                {
                    this.m_bmpRenderTargetClone.Dispose();
                    this.m_bmpRenderTargetClone = null;
                }
                if (this.m_bmpRenderTarget != null)
                {
                    this.m_bmpRenderTarget.Dispose();
                    this.m_bmpRenderTarget = null;
                }
                this.m_listParticles.Clear();
            }
            this.m_sketchPad.StrokePanel.Invalidate();
        }

        /// <summary>
        /// Acts only when the combo box is the Shape control: the Size slider is disabled while the
        /// shape shows "point". FirstOrDefault gives a pair with a null Value when nothing matches,
        /// hence the null checks.
        /// </summary>
        private void SetSizeSliderEnabled(GameSynthComboBoxPanel comboBoxPanel)
        {
            var shapeControlPair = (from pair in this.m_allParameterDic
                                    where pair.Value == comboBoxPanel &&
                                    pair.Key == "Shape"
                                    select pair).FirstOrDefault();

            var sizeControlPair = (from pair in this.m_allParameterDic
                                   where pair.Value != comboBoxPanel &&
                                   pair.Key == "Size"
                                   select pair).FirstOrDefault();

            if (shapeControlPair.Value != null && sizeControlPair.Value != null)
            {
                sizeControlPair.Value.Enabled = comboBoxPanel.SelectedText != "point";
            }
        }

        /// <summary>
        /// Only the Pitch Scale combo box has an effect: the sketch pad's numeric up-downs are
        /// enabled only while it shows "None".
        /// </summary>
        private void ChangeSketchPadNumericUpDownsEnabledByPitchScaleValue(GameSynthComboBoxPanel comboBoxPanel)
        {
            var pitchScalePair = (from pair in this.m_allParameterDic
                                  where pair.Value == comboBoxPanel &&
                                  pair.Key == "Pitch Scale"
                                  select pair).FirstOrDefault();

            if (pitchScalePair.Value != null)
            {
                this.m_sketchPad.NumericUpDownEnabled = comboBoxPanel.SelectedText == "None";
            }
        }

        private void StopSampleListSamplePlayback()
        {
            foreach (var ctrl in this.m_allParameterDic.Values.ToList().Where(ctrl => ctrl is GameSynthSampleListPanel))
            {
                GameSynthSampleListPanel list = ctrl as GameSynthSampleListPanel;
                if (list != null)
                {
                    list.FinishedPlaybackSample();
                }
            }
        }

        /// <summary>
        /// Gives each sample name its position in the list and a palette colour built from the
        /// stroke colour and the grid background. For example, three names get indices 0, 1 and 2
        /// with three palette colours.
        /// </summary>
        private void UpdateSampleColorsDictionary(List<string> sampleNames)
        {
            this.m_dicSampleColors.Clear();

            Color[] colors = GraphicUtils.GetColorPalette((uint)sampleNames.Count, this.m_currentStrokeColor, GUIUtils.COLOR_GRID_BACKGROUND);
            for (int i = 0; i < sampleNames.Count; i++)
            {
                this.m_dicSampleColors.Add(sampleNames[i], new Tuple<uint, Color>((uint)i, colors[i]));
            }
        }

        #region Parameter ValueChanged/SelectedIndexChanged Event Handler
        /// <summary>
        /// Writes the new value, then copies the slider's random range into the same number
        /// parameter.
        /// </summary>
        private void gssp_ValueChanged(GameSynthSliderPanel sender, Single value, Single randomMin, Single randomMax)
        {
            Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex(sender.ParameterName), value);

            NumberParameter numParam = Globals.Patch.Parameter_GetInfo(Globals.Patch.Parameter_GetIndex(sender.ParameterName)) as NumberParameter;
            if (numParam != null)
            {
                numParam.RandomRange = sender.RandomValue;
            }
        }

        /// <summary>
        /// When the random combo box loads, it receives the random choices already stored in its
        /// parameter.
        /// </summary>
        private void gsrcbp_Load(object sender, EventArgs e)
        {
            GameSynthRandomComboBoxPanel cbp = sender as GameSynthRandomComboBoxPanel;
            if (cbp != null)
            {
                if (this.m_allParameterDic.ContainsValue(cbp))
                {
                    EnumParameter param = Globals.Patch.Parameter_GetInfo(this.GetParameterIndexUseAllParameterDictionary(cbp)) as EnumParameter;
                    if (param != null)
                    {
                        cbp.RandomNameIndices = param.RandomNameIndices;
                    }
                }
            }
        }

        /// <summary>
        /// Stores both the selected index and the chosen random indices in the enum parameter.
        /// </summary>
        private void gsrcbp_SelectedIndexChanged(GameSynthRandomComboBoxPanel sender, Int32 selectedIndex, Int16[] randomIndices)
        {
            if (this.m_allParameterDic.ContainsValue(sender))
            {
                EnumParameter param = Globals.Patch.Parameter_GetInfo(this.GetParameterIndexUseAllParameterDictionary(sender)) as EnumParameter;
                if (param != null)
                {
                    param.Value = selectedIndex;
                    param.RandomNameIndices = randomIndices;
                }
            }
        }

        private void gsrcbp_SizeChanged(object sender, EventArgs e)
        {
            Control ctrl = sender as Control;
            if (ctrl != null)
            {
                ctrl.Refresh();
            }
        }

        private void gscbp_Load(object sender, EventArgs e)
        {
            GameSynthComboBoxPanel cbp = sender as GameSynthComboBoxPanel;
            if (cbp != null)
            {
                if (this.m_allParameterDic.ContainsValue(cbp))
                {
                    this.SetSizeSliderEnabled(cbp);
                    this.ChangeSketchPadNumericUpDownsEnabledByPitchScaleValue(cbp);
                }
            }
        }

        /// <summary>
        /// For the three modulation combo boxes, a clashing choice is undone and nothing is
        /// written. Otherwise the selected item (not its index) is written, and the Size slider and
        /// pitch up-downs are updated.
        /// </summary>
        private void gscbp_SelectedIndexChanged(GameSynthComboBoxPanel sender, Int32 selectedIdex)
        {
            if (this.m_allParameterDic.ContainsValue(sender))
            {
                if (sender == this.m_rcbpStrokePressureModulation || sender == this.m_rcbpStrokeXModulation || sender == this.m_rcbpStrokeYModulation)
                {
                    if (this.CheckStrokeModulationDestinationDuplicate(sender, false))
                    {
                        return;
                    }
                }

                Globals.Patch.Parameter_SetValue(this.GetParameterIndexUseAllParameterDictionary(sender), sender.Items[selectedIdex]);

                this.SetSizeSliderEnabled(sender);
                this.ChangeSketchPadNumericUpDownsEnabledByPitchScaleValue(sender);
            }
        }

        private void gscbp_CheckedChanged(GameSynthCheckBoxPanel sender, Boolean check)
        {
            Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex(sender.ParameterName), check);
        }

        /// <summary>
        /// Runs when the sample list changes. It writes the samples into the parameter and reloads
        /// the waves when the number of samples changed, which also decides whether Snap to Markers
        /// is enabled. It marks the patch modified, stops any running synth at once and rebuilds
        /// the sample colours.
        /// </summary>
        private void gsslp_UpdateSampleWeightDictionary(GameSynthSampleListPanel sender)
        {
            foreach (KeyValuePair<string, Control> pair in this.m_allParameterDic)
            {
                if (pair.Value == sender)
                {
                    SampleListParameter sampleList = Globals.Patch.Parameter_GetInfo(Globals.Patch.Parameter_GetIndex(pair.Key)) as SampleListParameter;
                    if (sampleList == null)
                    {
                        break;
                    }

                    sampleList.Samples = sender.SampleWeightDictionary;

                    ParticlesPatch patch = Globals.Patch as ParticlesPatch;
                    if (patch != null)
                    {
                        GameSynthSampleListPanel.SamplesChangeModes mode = sender.Mode;
                        if ((mode == GameSynthSampleListPanel.SamplesChangeModes.ChangeSamplesCount) || (mode == GameSynthSampleListPanel.SamplesChangeModes.Both))
                        {
                            patch.UpdateWaves();
                            this.m_allParameterDic["Snap to Markers"].Enabled = patch.HasWaveMarkers();
                        }
                    }

                    Globals.Patch.IsModified = true;

                    if (Globals.Playback.EngineMode == Playback.Mode.Synth || Globals.Playback.EngineMode == Playback.Mode.SynthFadeOut)
                    {
                        Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
                        if (Globals.Patch.IsPlaying)
                        {
                            Globals.Patch.IsPlaying = false;
                        }
                    }

                    this.UpdateSampleColorsDictionary(sender.SampleWeightDictionary.Keys.ToList());

                    break;
                }
            }
        }

        /// <summary>
        /// Used when only the weights changed: the samples are written back and the weights
        /// recomputed, without reloading waves or stopping playback.
        /// </summary>
        private void gsslp_FinishedWeightUpdate(GameSynthSampleListPanel sender)
        {
            ParticlesPatch patch = Globals.Patch as ParticlesPatch;
            if (patch != null)
            {
                foreach (KeyValuePair<string, Control> pair in this.m_allParameterDic)
                {
                    if (pair.Value == sender)
                    {
                        SampleListParameter sampleList = patch.Parameter_GetInfo(patch.Parameter_GetIndex(pair.Key)) as SampleListParameter;
                        if (sampleList == null)
                        {
                            break;
                        }

                        sampleList.Samples = sender.SampleWeightDictionary;
                        patch.UpdateWeights();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Previewing a sample from the list first stops synth playback and the particle animation,
        /// so the two don't play together.
        /// </summary>
        private void gsslp_ClickPlayButton(GameSynthSampleListPanel sender)
        {
            if (Globals.Playback.EngineMode == Playback.Mode.Synth || Globals.Playback.EngineMode == Playback.Mode.SynthFadeOut)
            {
                Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
                Globals.Patch.IsPlaying = false;
                if (this.m_timerAnimation.Enabled)
                {
                    this.StopAnimation();
                }
            }
        }

        private void gse5bmp_SizeChanged(object sender, EventArgs e)
        {
            Control ctrl = sender as Control;
            if (ctrl != null)
            {
                ctrl.Refresh();
            }
        }
        #endregion

        #region SketchPadControl Event Handler
        /// <summary>
        /// The play button toggles. From Idle or SynthFadeOut it starts playback and subscribes so
        /// that the button image resets when playback ends. In any other mode it stops at once and
        /// clears the animation. m_playButton records which button the reset applies to.
        /// </summary>
        private void m_sketchPad_PlayButtonClicked(SketchPadControl sender)
        {
            this.m_playButton = this.m_sketchPad;
            this.StopSampleListSamplePlayback();

            if (Globals.Playback.EngineMode == Playback.Mode.Idle || Globals.Playback.EngineMode == Playback.Mode.SynthFadeOut)
            {
                this.m_sketchPad.SetPlayButtonImages(false);
                Globals.Patch.ChangedPlayingState += this.Patch_ChangedPlayingState;
                this.PlaybackByMainPlayButton();
            }
            else
            {
                Globals.Patch.IsPlaying = false;
                Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
                this.m_sketchPad.SetPlayButtonImages(true);
                Globals.Patch.ChangedPlayingState -= this.Patch_ChangedPlayingState;
                this.StopAnimation();
            }
        }

        private void m_sketchPad_StrokeColorChanged(SketchPadControl sender, Color strokeColor)
        {
            this.m_currentStrokeColor = strokeColor;
            this.m_sketchPad.Refresh();
            // The palette is derived from the stroke colour, so the sample colours are rebuilt
            // with it, keeping the same sample names.
            this.UpdateSampleColorsDictionary(this.m_dicSampleColors.Keys.ToList());
        }

        private float m_sketchPad_GetDurationFromEditor(SketchPadControl sender)
        {
            // Converts seconds to milliseconds, so 1.0 gives 1000.
            return (this.m_duration * 1000.0f);
        }

        private void m_sketchPad_PlayByRandom(SketchPadControl sender)
        {
            if (Globals.Playback.EngineMode == Playback.Mode.Synth)
            {
                Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
            }
        }

        private bool m_sketchPad_CheckSynthesizerType(SketchPadControl sender)
        {
            return this.CheckPatchType(Globals.Patch);
        }

        /// <summary>
        /// Runs the point conversion on the UI thread through Invoke, because InkSpaceToPixel takes
        /// the control's window handle.
        /// </summary>
        private void m_sketchPad_AddStroke(SketchPadControl sender, Stroke stroke)
        {
            this.Invoke((MethodInvoker)delegate()
            {
                Point[] ptts = stroke.GetPoints();
                sender.Renderer.InkSpaceToPixel(sender.Handle, ref ptts);
            });
        }

        /// <summary>
        /// Paints the most recent completed frame, and only while particles are alive. The lock
        /// keeps the completed handler and StopAnimation from disposing the clone during the draw.
        /// </summary>
        private void m_sketchPad_DrawStrokes(SketchPadControl sender, Graphics g)
        {
            lock (this.m_syncObject)
            {
                if ((this.m_bmpRenderTargetClone != null) && (this.m_listParticles.Count > 0))
                {
                    g.DrawImage(this.m_bmpRenderTargetClone, 0, 0, this.m_bmpRenderTargetClone.Width, this.m_bmpRenderTargetClone.Height);
                }
            }
        }
        #endregion

        #region Event Handling Methods
        /// <summary>
        /// Handles the end of playback: it restores the play button images on this editor and on
        /// the main form, stops the synth and unsubscribes itself, so it runs once per playback.
        /// </summary>
        private void Patch_ChangedPlayingState(Patch sender)
        {
            if (!sender.IsPlaying)
            {
                if (this.m_playButton != null)
                {
                    this.m_playButton.SetPlayButtonImages(true);
                }

                Globals.Patch.ChangedPlayingState -= this.Patch_ChangedPlayingState;
                Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
                Globals.MainForm.SetPlayButtonImagesToMainPlayButton();
            }
        }

        /// <summary>
        /// Maps the particle's normalised position onto the stroke panel, so PosX 0.5 on a
        /// 600-pixel panel gives 300. The lifetime arrives in samples and becomes milliseconds:
        /// 22050 samples at 44100 Hz gives 500 ms.
        /// </summary>
        private void particlesPatch_NewParticleEvent(Object sender, NewParticleEventArgs e)
        {
            // The timer is restarted when a particle arrives after the animation has stopped.
            if (!this.m_timerAnimation.Enabled)
            {
                this.m_timerAnimation.Start();
            }

            lock (this.m_syncObject)
            {
                float newParticlePosX = this.m_sketchPad.StrokePanel.Width * e.NewParticle.PosX;
                float newParticlePosY = this.m_sketchPad.StrokePanel.Height * e.NewParticle.PosY;
                int newParticleLifetimeInMs = (int)(((float)e.NewParticle.Lifetime / Globals.Settings.SampleRate) * 1000.0f);
                float newParticleSpeed = e.NewParticle.Speed;

                this.m_listParticles.Add(new Particle(
                    new PointF(newParticlePosX, newParticlePosY), e.NewParticle.Angle, newParticleSpeed, newParticleLifetimeInMs, e.NewParticle.Level, this.m_sketchPad.StrokePanel.Size, e.NewParticle.Wave));
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. If particles are alive and no render is in progress, it
        /// snapshots them and starts the worker. It then ages every particle by the real
        /// milliseconds since the last tick, drops dead ones, and stops the animation once nothing
        /// is left to draw and the stylus is up.
        /// </summary>
        private void m_timerAnimation_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (this.m_syncObject)
            {
                int diffCount = Environment.TickCount - this.m_lastTickCount;

                // While the worker is still busy, this tick does not render, but the particles
                // still move and age below.
                if (this.m_listParticles.Count > 0 && !this.m_bwParticlesRendering.IsBusy)
                {
                    if (this.m_bmpRenderTarget != null)
                    {
                        this.m_bmpRenderTarget.Dispose();
                        this.m_bmpRenderTarget = null;
                    }

                    // A fresh bitmap at the panel's current size each frame, so a resize affects
                    // the very next frame.
                    this.m_bmpRenderTarget = new Bitmap(this.m_sketchPad.StrokePanel.Width, this.m_sketchPad.StrokePanel.Height);
                    this.m_listRenderParticleData = new List<Tuple<float, RectangleF, uint>>();
                    // The snapshot is taken before Update moves the particles, so the frame shows
                    // the state at the start of this tick.
                    foreach (var particle in this.m_listParticles)
                    {
                        this.m_listRenderParticleData.Add(new Tuple<float, RectangleF, uint>(particle.Opacity, particle.Rectangle, particle.SampleIndex));
                    }

                    this.m_bwParticlesRendering.RunWorkerAsync();
                }

                // Each Update changes only its own particle, so the updates can run in parallel
                // while this thread holds the lock.
                Parallel.ForEach(this.m_listParticles, particle =>
                {
                    particle.Update(diffCount);
                });
                this.m_listParticles.RemoveAll(particle => particle.Lifetime <= 0);

                if (this.m_listParticles.Count == 0)
                {
                    // With no particles left, the repaint clears the last frame, because
                    // DrawStrokes draws nothing when the list is empty.
                    this.m_sketchPad.StrokePanel.Invalidate();
                }

                if (this.m_listParticles.Count == 0 && !this.m_bwParticlesRendering.IsBusy && !this.m_bStylusInput)
                {
                    this.StopAnimation();
                }

                // Taken at the end of the tick, so the next tick's elapsed time includes the
                // interval the timer waited.
                this.m_lastTickCount = Environment.TickCount;
            }
        }

        /// <summary>
        /// Runs on the worker thread and draws from m_listRenderParticleData, the snapshot prepared
        /// in the timer tick. It draws under the lock, so StopAnimation can't dispose the target
        /// meanwhile.
        /// </summary>
        private void m_bwParticlesRendering_DoWork(object sender, DoWorkEventArgs e)
        {
            lock (this.m_syncObject)
            using (Graphics g = Graphics.FromImage(this.m_bmpRenderTarget))
            {
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.Clear(Color.Transparent);

                // Reverses the sample colour map to index → colour for the lookups below.
                Dictionary<uint, Color> dicSampleColor = this.m_dicSampleColors.Values.ToDictionary(t => t.Item1, t => t.Item2);

                using (SolidBrush brush = new SolidBrush(this.m_currentStrokeColor))
                {
                    foreach (var particle in this.m_listRenderParticleData)
                    {
                        // When playback has stopped or the engine is idle, drawing stops partway
                        // and the work is marked cancelled.
                        if (!Globals.Patch.IsPlaying || Globals.Playback.EngineMode == Playback.Mode.Idle)
                        {
                            e.Cancel = true;
                            break;
                        }

                        // Alpha is the opacity scaled to 0–255 and clamped, so 0.25 gives 63.
                        // Sample index 0 uses the stroke colour; any other index takes its colour
                        // from the sample colour map.
                        brush.Color = Color.FromArgb(Math.Max(0, Math.Min(255, (int)(255 * particle.Item1))),
                                    (particle.Item3 == 0) ? this.m_currentStrokeColor : dicSampleColor[particle.Item3]);

                        g.FillEllipse(brush, particle.Item2);
                    }
                }
            }

            // On cancel, the snapshot is discarded and the animation stopped, disposing both
            // bitmaps and the particles.
            if (e.Cancel)
            {
                this.m_listRenderParticleData.Clear();
                this.StopAnimation();
            }
        }

        /// <summary>
        /// Clones the finished frame so that the sketch pad paints a copy that stays fixed while
        /// later ticks make new targets. The clone is skipped when StopAnimation has already
        /// disposed the target.
        /// </summary>
        private void m_bwParticlesRendering_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            lock (this.m_syncObject)
            {
                if (this.m_bmpRenderTarget != null)
                {
                    if (this.m_bmpRenderTargetClone != null)
                    {
                        this.m_bmpRenderTargetClone.Dispose();
                    }
                    this.m_bmpRenderTargetClone = (Bitmap)this.m_bmpRenderTarget.Clone();
                    this.m_sketchPad.StrokePanel.Invalidate();
                }
            }
        }
        #endregion

        /// <summary>
        /// Disposes the designer's component container, if one exists, before the base control's
        /// own disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer-created fields. The sketch pad sits between the two flow panels, and
        /// InitializeComponent fills these in.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private GameSynth.Controls.SketchPadControl m_sketchPad;
        private System.Windows.Forms.FlowLayoutPanel m_flowPanelEmitterParticle;
        private System.Windows.Forms.FlowLayoutPanel m_flowPanelSoundEffectors;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_sketchPad = new GameSynth.Controls.SketchPadControl();
            this.m_flowPanelEmitterParticle = new System.Windows.Forms.FlowLayoutPanel();
            this.m_flowPanelSoundEffectors = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // m_sketchPad
            // 
            this.m_sketchPad.ActiveStrokeCount = -1;
            this.m_sketchPad.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_sketchPad.ClearStrokeEachTime = false;
            this.m_sketchPad.ComboBoxIndex = 0;
            this.m_sketchPad.DrawAnalysisSpectralHoriLine = true;
            this.m_sketchPad.InitialSketchPadSize = new System.Drawing.Size(669, 718);
            this.m_sketchPad.Location = new System.Drawing.Point(240, 3);
            this.m_sketchPad.Name = "m_sketchPad";
            this.m_sketchPad.NoStrokesText = "Add samples and draw to generate sound particles";
            this.m_sketchPad.NumericUpDownEnabled = true;
            this.m_sketchPad.Size = new System.Drawing.Size(740, 794);
            this.m_sketchPad.SketchPadBackgroundImage = null;
            this.m_sketchPad.SketchPadBakColor = System.Drawing.Color.White;
            this.m_sketchPad.TabIndex = 1;
            this.m_sketchPad.VisibleBackgroundSelector = true;
            this.m_sketchPad.VisibleColorButton = true;
            this.m_sketchPad.VisibleComboBox = true;
            this.m_sketchPad.VisibleEnvelopeCheckBox = true;
            this.m_sketchPad.VisibleNumericUpDowns = true;
            this.m_sketchPad.VisiblePanCheckBox = true;
            this.m_sketchPad.VisiblePlayButton = true;
            this.m_sketchPad.VisiblePressureCheckBox = true;
            // 
            // m_flowPanelEmitterParticle
            // 
            this.m_flowPanelEmitterParticle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.m_flowPanelEmitterParticle.Location = new System.Drawing.Point(0, 3);
            this.m_flowPanelEmitterParticle.Margin = new System.Windows.Forms.Padding(0, 3, 9, 3);
            this.m_flowPanelEmitterParticle.Name = "m_flowPanelEmitterParticle";
            this.m_flowPanelEmitterParticle.Size = new System.Drawing.Size(228, 794);
            this.m_flowPanelEmitterParticle.TabIndex = 0;
            // 
            // m_flowPanelSoundEffectors
            // 
            this.m_flowPanelSoundEffectors.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_flowPanelSoundEffectors.Location = new System.Drawing.Point(992, 3);
            this.m_flowPanelSoundEffectors.Margin = new System.Windows.Forms.Padding(9, 3, 0, 3);
            this.m_flowPanelSoundEffectors.Name = "m_flowPanelSoundEffectors";
            this.m_flowPanelSoundEffectors.Size = new System.Drawing.Size(228, 794);
            this.m_flowPanelSoundEffectors.TabIndex = 2;
            // 
            // ParticleEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.Controls.Add(this.m_flowPanelSoundEffectors);
            this.Controls.Add(this.m_flowPanelEmitterParticle);
            this.Controls.Add(this.m_sketchPad);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.MinimumSize = new System.Drawing.Size(1220, 800);
            this.Name = "ParticleEditor";
            this.Size = new System.Drawing.Size(1220, 800);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}
