using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using GameSynth.Properties;
using GameSynth.Data;

namespace GameSynth.Controls.Editor.HelperControl.WhooshHelper
{
    /// <summary>
    /// This is the envelope section of the whoosh editor. It switches between two sources for the
    /// amplitude envelope: a drawn multi-segment curve with its duration slider, or the envelope
    /// analysed from a sample. Only the selected source's panel is shown.
    /// </summary>
    public class WhooshEnvelopeSectionPanel : UserControl
    {
        public delegate void WhooshEnvelopeSectionPanelUpdateNodesEventHandler(WhooshEnvelopeSectionPanel sender, PointF[] nodes);
        public delegate void WhooshEnvelopeSectionPanelChangeDurationEventHandler(WhooshEnvelopeSectionPanel sender, double duration, float randomValue);
        public delegate void WhooshEnvelopeSectionPanelModeChangeEventHandler(WhooshEnvelopeSectionPanel sender, bool useSample);

        public event WhooshEnvelopeSectionPanelUpdateNodesEventHandler UpdateNodes;
        public event WhooshEnvelopeSectionPanelChangeDurationEventHandler DurationChanged;
        public event WhooshEnvelopeSectionPanelModeChangeEventHandler ModeChanged;
        public event WhooshEditor.WhooshEditorPlayButtonHelperEventHandler PlaybackFromButton;

        /// <summary>
        /// Identifies the sample played from this section, so its play button can tell its own
        /// playback from others.
        /// </summary>
        private const string USER_DATA_SAMPLE = "WhooshEnvelopeSample";
        private const string USER_DATA_CURVE = "WhooshEnvelopeCurve";

        private IContainer components = null;
        private SectionTitlePictureBox m_stpbSectionTitle;
        private GameSynthDoubleBufferedPanel m_pnlRadioGroup;
        private WhooshDeflectorsRadioButton m_radioCurve;
        private WhooshDeflectorsRadioButton m_radioSample;
        private Panel m_pnlDurationSliderContainer;
        private GameSynthSliderPanel m_sliderDuration;
        private GameSynthDoubleBufferedPanel m_pnlEnvelopeGraph;

        // Curve mode
        private GameSynthDoubleBufferedPanel m_pnlCurveEdit;
        private EnvelopePanel m_pnlEnvelope;
        private GraphUtilityPanel m_pnlUtilityButtons;

        // Sample mode
        private GameSynthDoubleBufferedPanel m_pnlSampleEdit;
        private WhooshEditorWaveFileSelector m_selectorEnvelopeWaveFile;
        private EnvelopeDisplay m_displayEnvelope;

        private Control m_currentEditPanel = null;

        // Set while the mode is switched from the patch, so that no ModeChanged is raised.
        private bool m_bSwitchingFromPatch = false;

        public WhooshEnvelopeSectionPanel()
        {
            InitializeComponent();

            SetupCurveEditPanel();
            SetupSampleEditPanel();
            SetupDurationSlider();

            m_radioCurve.CheckedChanged += new EventHandler(EnvelopeModeRadioButtonCheckedChanged);
            m_radioSample.CheckedChanged += new EventHandler(EnvelopeModeRadioButtonCheckedChanged);
            // The handlers are attached first so that this raises CheckedChanged and hosts the
            // curve panel in the graph. Nothing is subscribed to ModeChanged yet, so none is
            // raised.
            m_radioCurve.Checked = true;
        }

        #region Public Methods

        /// <summary>
        /// Binds the duration slider to the patch's duration parameter.
        /// </summary>
        public void SetRandomRangeSlider(NumberParameter parameter)
        {
            GUIUtils.SetUpSliderPanel(m_sliderDuration, parameter);
            m_sliderDuration.DisplayingParameterName = "Duration";
            m_sliderDuration.SetValueFromParameter(parameter);
        }

        /// <summary>
        /// Where the tutorial arrow points, in screen coordinates: the middle of the envelope
        /// graph's top edge.
        /// </summary>
        public Point GetTipOfTutorialArrow()
        {
            // Uses the graph's own coordinates, so a graph 410 wide gives (205, 0) before the
            // conversion to screen coordinates.
            return m_pnlEnvelopeGraph.PointToScreen(new Point(m_pnlEnvelopeGraph.Width / 2, 0));
        }

        /// <summary>
        /// Sets one of the preset curves of the envelope panel.
        /// </summary>
        public void SetCurve(string name)
        {
            m_pnlEnvelope.SetCurve(name);
        }

        public void SetWaveFilePath(string path)
        {
            // A null path is stored as an empty string, so the selector never holds null.
            m_selectorEnvelopeWaveFile.WaveFilePath = (path == null) ? string.Empty : path;
        }

        public void SetNodes(PointF[] nodes)
        {
            m_pnlEnvelope.SetNodes(nodes);
        }

        /// <summary>
        /// Shows the panel of the patch's mode: the sample for FromAnalysis, the curve otherwise.
        /// </summary>
        public void SwitchEnvelopeMode(EnvelopeModel.EnvelopeMode mode)
        {
            // If the requested radio is already checked, no CheckedChanged is raised and the shown
            // panel stays as it is.
            m_bSwitchingFromPatch = true;
            if (mode == EnvelopeModel.EnvelopeMode.FromAnalysis)
            {
                m_radioSample.Checked = true;
            }
            else
            {
                m_radioCurve.Checked = true;
            }
            m_bSwitchingFromPatch = false;
        }

        public void ResetWaveFileSelectorPlayButtonSurface()
        {
            m_selectorEnvelopeWaveFile.SetPlayButtonImages(true);
            // True gives the idle look, the same one FinishedSamplePlayback restores.
            m_pnlUtilityButtons.SetPlayButtonImages(true);
        }

        #endregion

        #region Private Methods

        private void SetupCurveEditPanel()
        {
            m_pnlEnvelope.ChangedNodePosition += new EnvelopePanelNodeEventHandler(m_pnlEnvelope_NodesChanged);
            m_pnlEnvelope.AddedNode += new EnvelopePanelNodeEventHandler(m_pnlEnvelope_NodesChanged);
            m_pnlEnvelope.RemovedNode += new EnvelopePanelNodeEventHandler(m_pnlEnvelope_NodesChanged);
            m_pnlEnvelope.ContextMenuStrip = m_pnlEnvelope.GetContextMenuStrip();

            m_pnlUtilityButtons.ButtonClear = false;
            m_pnlUtilityButtons.ButtonLeft = false;
            m_pnlUtilityButtons.ButtonRight = false;
            m_pnlUtilityButtons.ButtonUp = false;
            m_pnlUtilityButtons.ButtonDown = false;
            m_pnlUtilityButtons.ButtonPlus = false;
            m_pnlUtilityButtons.ButtonMinus = false;
            m_pnlUtilityButtons.ButtonBand = false;
            m_pnlUtilityButtons.ButtonRandom = true;
            m_pnlUtilityButtons.ButtonAlign = true;
            m_pnlUtilityButtons.ButtonFlipX = true;
            m_pnlUtilityButtons.ButtonFlipY = true;
            m_pnlUtilityButtons.ButtonLoad = true;
            m_pnlUtilityButtons.ButtonSave = true;
            m_pnlUtilityButtons.ButtonPlay = true;
            // Each tool that changes the nodes raises UpdateNodes afterwards. Save leaves them
            // unchanged, so it raises nothing.
            m_pnlUtilityButtons.ButtonRandomClick += (sender) => { m_pnlEnvelope.Randomize(); RaiseUpdateNodes(); };
            m_pnlUtilityButtons.ButtonAlignClick += (sender) => { m_pnlEnvelope.AlignmentNodeHeight(); RaiseUpdateNodes(); };
            m_pnlUtilityButtons.ButtonFlipXClick += (sender) => { m_pnlEnvelope.FlipX(); RaiseUpdateNodes(); };
            m_pnlUtilityButtons.ButtonFlipYClick += (sender) => { m_pnlEnvelope.FlipY(); RaiseUpdateNodes(); };
            m_pnlUtilityButtons.ButtonLoadClick += (sender) => { m_pnlEnvelope.LoadFile(); RaiseUpdateNodes(); };
            m_pnlUtilityButtons.ButtonSaveClick += (sender) => { m_pnlEnvelope.SaveFile(); };
            m_pnlUtilityButtons.ButtonPlayClick += new GraphUtilityPanel.GraphUtilityPanelEventHandling(m_pnlUtilityButtons_ButtonPlayClick);
        }

        private void SetupSampleEditPanel()
        {
            m_selectorEnvelopeWaveFile.WaveFileChanged += new WhooshEditorWaveFileSelector.WhooshEditorWaveFileSelectorEventHandler(m_selectorEnvelopeWaveFile_WaveFileChanged);
            m_selectorEnvelopeWaveFile.PlayButtonClick += new WhooshEditorWaveFileSelector.WhooshEditorWaveFileSelectorEventHandler(m_selectorEnvelopeWaveFile_PlayButtonClick);
        }

        private void SetupDurationSlider()
        {
            m_sliderDuration.ValueChanged += new GameSynthSliderPanel.RandomRangeSliderEventHandler(m_sliderDuration_ValueChanged);
        }

        private void RaiseUpdateNodes()
        {
            if (UpdateNodes != null)
                UpdateNodes(this, m_pnlEnvelope.PointArray);
        }

        private void ChangeMode(Control editPanel, bool useSample)
        {
            // Only one edit panel is hosted at a time. The one shown before is taken out before
            // the new one is added.
            m_pnlEnvelopeGraph.Controls.Remove(m_currentEditPanel);
            m_pnlEnvelopeGraph.Controls.Add(editPanel);
            m_currentEditPanel = editPanel;

            // The duration only applies to the drawn curve; a sample sets its own length.
            m_pnlDurationSliderContainer.Visible = !useSample;

            // Only user clicks report a mode change, because switches made from the patch set the
            // flag first.
            if (!m_bSwitchingFromPatch && ModeChanged != null)
                ModeChanged(this, useSample);
        }

        /// <summary>
        /// Plays the selected sample on its own; a second click while it plays stops it.
        /// </summary>
        private void PlaybackSample()
        {
            PlaybackExt.InvokePlaybackFinishedCallback(Globals.Playback);

            WaveFile waveFile = new WaveFile(m_selectorEnvelopeWaveFile.WaveFilePath);
            // If the file cannot be read, nothing plays and the play button keeps its idle look.
            if (waveFile.ReadAll() == WaveFile.Result.Success)
            {
                AudioFile audioFile = AudioUtils.ToAudioFile(waveFile);
                // The user data tags this playback, so a later click can tell it is this section's
                // sample.
                Globals.Playback.PlaySignal(audioFile, new Playback.PlaybackFinishedCallback(FinishedSamplePlayback), USER_DATA_SAMPLE);
                // False shows the playing look until FinishedSamplePlayback resets it.
                m_selectorEnvelopeWaveFile.SetPlayButtonImages(false);
            }
        }

        private void FinishedSamplePlayback()
        {
            Globals.Playback.StopSignal();
            m_selectorEnvelopeWaveFile.SetPlayButtonImages(true);
        }

        #endregion

        #region Event Handlers

        private void EnvelopeModeRadioButtonCheckedChanged(object sender, EventArgs e)
        {
            RadioButton radio = sender as RadioButton;
            // CheckedChanged fires for the radio being unchecked too. Only the newly checked one
            // acts, so ChangeMode runs once per switch.
            if (radio == null || !radio.Checked)
                return;

            if (radio == m_radioSample)
            {
                ChangeMode(m_pnlSampleEdit, true);
            }
            else
            {
                ChangeMode(m_pnlCurveEdit, false);
            }
        }

        private void m_pnlEnvelope_NodesChanged(PointF[] pointArray)
        {
            if (UpdateNodes != null)
                UpdateNodes(this, pointArray);
        }

        private void m_sliderDuration_ValueChanged(GameSynthSliderPanel sender, float value, float randomMin, float randomMax)
        {
            if (DurationChanged != null)
                DurationChanged(this, (double)value, sender.RandomValue);
        }

        private void m_pnlUtilityButtons_ButtonPlayClick(GraphUtilityPanel sender)
        {
            if (PlaybackFromButton != null)
                PlaybackFromButton(this, USER_DATA_CURVE, null, sender);
        }

        /// <summary>
        /// A sample whose envelope cannot be analysed clears the path again; otherwise it becomes
        /// the patch's envelope analysis file.
        /// </summary>
        private void m_selectorEnvelopeWaveFile_WaveFileChanged(WhooshEditorWaveFileSelector sender)
        {
            if (!m_displayEnvelope.AnalyzeEnvelope(sender.WaveFilePath))
            {
                sender.WaveFilePath = string.Empty;
                return;
            }

            if (Globals.Patch != null)
            {
                // An index of -1 means the patch has no such parameter, and the path is then only
                // shown here. With no patch loaded, the same holds.
                short index = Globals.Patch.Parameter_GetIndex("Envelope Analysis");
                if (index != -1)
                {
                    Globals.Patch.Parameter_SetValue(index, sender.WaveFilePath);
                }
            }
        }

        private void m_selectorEnvelopeWaveFile_PlayButtonClick(WhooshEditorWaveFileSelector sender)
        {
            // A click while this section's own sample is playing stops it. Any other playback, or
            // none, starts the selected sample instead.
            if (Globals.Playback.EngineMode == Playback.Mode.PlayBack
                && Globals.Playback.UserData.Equals(USER_DATA_SAMPLE))
            {
                FinishedSamplePlayback();
                return;
            }

            PlaybackSample();
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_stpbSectionTitle = new SectionTitlePictureBox();
            this.m_pnlRadioGroup = new GameSynthDoubleBufferedPanel();
            this.m_radioCurve = new WhooshDeflectorsRadioButton();
            this.m_radioSample = new WhooshDeflectorsRadioButton();
            this.m_pnlDurationSliderContainer = new Panel();
            this.m_sliderDuration = new GameSynthSliderPanel();
            this.m_pnlEnvelopeGraph = new GameSynthDoubleBufferedPanel();
            this.m_pnlCurveEdit = new GameSynthDoubleBufferedPanel();
            this.m_pnlEnvelope = new EnvelopePanel();
            this.m_pnlUtilityButtons = new GraphUtilityPanel();
            this.m_pnlSampleEdit = new GameSynthDoubleBufferedPanel();
            this.m_selectorEnvelopeWaveFile = new WhooshEditorWaveFileSelector();
            this.m_displayEnvelope = new EnvelopeDisplay();
            this.m_pnlRadioGroup.SuspendLayout();
            ((ISupportInitialize)(this.m_stpbSectionTitle)).BeginInit();
            this.SuspendLayout();
            // 
            // m_stpbSectionTitle
            // 
            this.m_stpbSectionTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_stpbSectionTitle.Image = Resources.GSE_Whoosh_Title_Envelope;
            this.m_stpbSectionTitle.LineColor = Color.White;
            this.m_stpbSectionTitle.LineStyle = DashStyle.Solid;
            this.m_stpbSectionTitle.LineWidth = 1;
            this.m_stpbSectionTitle.Location = new Point(0, 0);
            this.m_stpbSectionTitle.Margin = new Padding(0, 0, 0, 3);
            this.m_stpbSectionTitle.Name = "m_stpbSectionTitle";
            this.m_stpbSectionTitle.Size = new Size(413, 20);
            this.m_stpbSectionTitle.TabStop = false;
            // 
            // m_pnlRadioGroup
            // 
            this.m_pnlRadioGroup.Controls.Add(this.m_radioSample);
            this.m_pnlRadioGroup.Controls.Add(this.m_radioCurve);
            this.m_pnlRadioGroup.Location = new Point(0, 23);
            this.m_pnlRadioGroup.Margin = new Padding(0, 0, 3, 7);
            this.m_pnlRadioGroup.Name = "m_pnlRadioGroup";
            this.m_pnlRadioGroup.Size = new Size(230, 48);
            this.m_pnlRadioGroup.TabIndex = 0;
            // 
            // m_radioCurve
            // 
            this.m_radioCurve.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.m_radioCurve.Appearance = Appearance.Button;
            this.m_radioCurve.FlatStyle = FlatStyle.Flat;
            this.m_radioCurve.Location = new Point(0, 3);
            this.m_radioCurve.Margin = new Padding(0, 0, 2, 0);
            this.m_radioCurve.Name = "m_radioCurve";
            this.m_radioCurve.Size = new Size(47, 42);
            this.m_radioCurve.TabIndex = 0;
            this.m_radioCurve.TabStop = true;
            this.m_radioCurve.Text = "Curve";
            this.m_radioCurve.UseVisualStyleBackColor = true;
            // 
            // m_radioSample
            // 
            this.m_radioSample.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.m_radioSample.Appearance = Appearance.Button;
            this.m_radioSample.FlatStyle = FlatStyle.Flat;
            this.m_radioSample.Location = new Point(51, 3);
            this.m_radioSample.Margin = new Padding(2, 0, 2, 0);
            this.m_radioSample.Name = "m_radioSample";
            this.m_radioSample.Size = new Size(47, 42);
            this.m_radioSample.TabIndex = 1;
            this.m_radioSample.TabStop = true;
            this.m_radioSample.Text = "Sample";
            this.m_radioSample.UseVisualStyleBackColor = true;
            // 
            // m_pnlDurationSliderContainer
            // 
            this.m_pnlDurationSliderContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.m_pnlDurationSliderContainer.Controls.Add(this.m_sliderDuration);
            this.m_pnlDurationSliderContainer.Location = new Point(233, 23);
            this.m_pnlDurationSliderContainer.Margin = new Padding(0, 0, 3, 3);
            this.m_pnlDurationSliderContainer.MaximumSize = new Size(333, 52);
            this.m_pnlDurationSliderContainer.Name = "m_pnlDurationSliderContainer";
            this.m_pnlDurationSliderContainer.Size = new Size(177, 52);
            this.m_pnlDurationSliderContainer.TabIndex = 1;
            // 
            // m_sliderDuration
            // 
            this.m_sliderDuration.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.m_sliderDuration.Location = new Point(0, 17);
            this.m_sliderDuration.Name = "m_sliderDuration";
            this.m_sliderDuration.Width = 177;
            this.m_sliderDuration.TabIndex = 0;
            // 
            // m_pnlEnvelopeGraph
            // 
            this.m_pnlEnvelopeGraph.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_pnlEnvelopeGraph.Location = new Point(0, 78);
            this.m_pnlEnvelopeGraph.Margin = new Padding(0, 0, 0, 3);
            this.m_pnlEnvelopeGraph.Name = "m_pnlEnvelopeGraph";
            this.m_pnlEnvelopeGraph.Size = new Size(410, 198);
            this.m_pnlEnvelopeGraph.TabIndex = 2;
            // 
            // m_pnlCurveEdit: envelope curve above its tool buttons
            // 
            this.m_pnlCurveEdit.Controls.Add(this.m_pnlEnvelope);
            this.m_pnlCurveEdit.Controls.Add(this.m_pnlUtilityButtons);
            this.m_pnlCurveEdit.Dock = DockStyle.Fill;
            this.m_pnlCurveEdit.Name = "m_pnlCurveEdit";
            this.m_pnlUtilityButtons.Dock = DockStyle.Bottom;
            this.m_pnlUtilityButtons.ForeColor = Color.White;
            this.m_pnlUtilityButtons.Name = "m_pnlUtilityButtons";
            this.m_pnlUtilityButtons.Size = new Size(410, 32);
            this.m_pnlEnvelope.Dock = DockStyle.Fill;
            this.m_pnlEnvelope.Filled = true;
            this.m_pnlEnvelope.Name = "m_pnlEnvelope";
            // 
            // m_pnlSampleEdit: sample selector above the analysed envelope
            // 
            this.m_pnlSampleEdit.Controls.Add(this.m_displayEnvelope);
            this.m_pnlSampleEdit.Controls.Add(this.m_selectorEnvelopeWaveFile);
            this.m_pnlSampleEdit.Dock = DockStyle.Fill;
            this.m_pnlSampleEdit.Name = "m_pnlSampleEdit";
            this.m_selectorEnvelopeWaveFile.Dock = DockStyle.Top;
            this.m_selectorEnvelopeWaveFile.Name = "m_selectorEnvelopeWaveFile";
            this.m_displayEnvelope.AllowDrop = true;
            this.m_displayEnvelope.Dock = DockStyle.Fill;
            this.m_displayEnvelope.Name = "m_displayEnvelope";
            // 
            // WhooshEnvelopeSectionPanel
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(73, 77, 80);
            this.Controls.Add(this.m_pnlDurationSliderContainer);
            this.Controls.Add(this.m_pnlEnvelopeGraph);
            this.Controls.Add(this.m_pnlRadioGroup);
            this.Controls.Add(this.m_stpbSectionTitle);
            this.DoubleBuffered = true;
            this.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = Color.White;
            this.MaximumSize = new Size(3600, 279);
            this.MinimumSize = new Size(360, 279);
            this.Name = "WhooshEnvelopeSectionPanel";
            this.Size = new Size(413, 279);
            this.m_pnlRadioGroup.ResumeLayout(false);
            ((ISupportInitialize)(this.m_stpbSectionTitle)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
