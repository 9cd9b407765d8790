/*
 * Hosts four alternate sound-source editors (a deflector peak graph, a sample, a drop tone and a
 * patch) in one graph area, and swaps them when one of four radio buttons is checked. The
 * constructor builds the designer controls first, then creates the editors sized to the graph
 * panel, then wires the radio buttons and checks Deflectors, which performs the first swap. Peak
 * edits and play-button requests from the deflector editor are raised again as this panel's own
 * events. Reset and the mode methods read and write shared patch parameters by name through
 * Globals.Patch. Level sliders are supplied later, so until then a swap changes only the editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using GameSynth.Properties;
using GameSynth.Data;

using tsugiFeatureExtractionCSharp;

namespace GameSynth.Controls.Editor.HelperControl.WhooshHelper
{
    public class WhooshDeflectorsSectionPanel : UserControl
    {
        /// <summary>
        /// Named peak presets; SetPeakLocation maps each value to one preset method on the
        /// deflector editor.
        /// </summary>
        public enum PeakLocations
        {
            Flexible,
            Invincible,
            Powerful,
            Strong,
            Stronger,
            Thin,
        }

        public delegate void WhooshDeflectorsSectionPanelEventHandler(WhooshDeflectorsSectionPanel sender);
        public delegate void WhooshDeflectorsSectionPanelUpdatePeaksEventHandler(WhooshDeflectorsSectionPanel sender, PeakData[] peakDataArray);
        /// <summary>
        /// Raised with the peak array whenever the deflector editor reports changed peaks, with
        /// this panel as sender.
        /// </summary>
        public event WhooshDeflectorsSectionPanelUpdatePeaksEventHandler UpdatePeaks;
        public event WhooshEditor.WhooshEditorPlayButtonHelperEventHandler PlaybackFromButton;

        /// <summary>
        /// The four editors are created once in the constructor and kept for the control's
        /// lifetime; ChangeMode parents at most one of them into m_pnlDeflectorsGraph at a time.
        /// </summary>
        private WhooshDeflectorsDeflectorsEditPanel m_pnlDeflectorsEdit = null;
        private WhooshDeflectorsSampleEditPanel m_pnlSampleEdit = null;
        private WhooshDeflectorsDropToneEditPanel m_pnlDropToneEdit = null;
        private WhooshDeflectorsPatchEditPanel m_pnlPatchEdit = null;

        /// <summary>
        /// The editor ChangeMode last added to the graph panel, so the next swap knows which one to
        /// remove; it is null before the first swap.
        /// </summary>
        private Control m_curerntEditPanel = null;

        /// <summary>
        /// These sliders stay null until SetSoundSourcesLevelSliders runs, and ChangeMode skips
        /// slider handling while the selected one is null.
        /// </summary>
        private GameSynthSliderPanel m_sliderDeflectorsLevel = null;
        private GameSynthSliderPanel m_sliderSampleLevel = null;
        private GameSynthSliderPanel m_sliderToneLevel = null;
        private GameSynthSliderPanel m_sliderPatchLevel = null;

        private IContainer components = null;
        private SectionTitlePictureBox m_stpbSectionTitle;
        private GameSynthDoubleBufferedPanel m_pnlRadioGroup;
        private GameSynthDoubleBufferedPanel m_pnlDeflectorsGraph;
        private WhooshDeflectorsRadioButton m_radioDeflectors;
        private WhooshDeflectorsRadioButton m_radioSample;
        private WhooshDeflectorsRadioButton m_radioDropTone;
        private Panel m_pnlLevelSliderContainer;
        private WhooshDeflectorsRadioButton m_radioPatch;

        public WhooshDeflectorsSectionPanel()
        {
            // Must run first, because the Setup methods read m_pnlDeflectorsGraph.Size and attach
            // handlers to radio buttons created here.
            InitializeComponent();

            SetupDeflectorsEditPanel();
            SetupSampleEditPanel();
            SetupDropToneEditPanel();
            SetupPatchEditPanel();

            // Runs last, because checking Deflectors triggers ChangeMode, which adds
            // m_pnlDeflectorsEdit and so needs it to exist already.
            SetupRadioButtons();
        }

        /// <summary>
        /// Stretches the slider container over the space to the right of the radio group. With the
        /// designer sizes, Width 413 gives left = 230 + 3 = 233 and width = 413 - 3 - 233 = 177.
        /// Once the requested width reaches MaximumSize (333), the container is right-aligned
        /// instead: at Width 700, Left = 700 - 333 - 3 = 364.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            int left = m_pnlRadioGroup.Right + m_pnlRadioGroup.Margin.Right;
            int width = Width - m_pnlLevelSliderContainer.Margin.Right - left;

            m_pnlLevelSliderContainer.Width = width;
            if (m_pnlLevelSliderContainer.Width >= m_pnlLevelSliderContainer.MaximumSize.Width)
                m_pnlLevelSliderContainer.Left = this.Width - m_pnlLevelSliderContainer.Width - m_pnlLevelSliderContainer.Margin.Right;
            else
                m_pnlLevelSliderContainer.Left = left;

            base.OnSizeChanged(e);
        }

        #region + Public +

        /// <summary>
        /// サンプルファイルパスの変更
        /// </summary>
        /// <param name="waveFilePath"></param>
        public void SetWaveFilePath(string waveFilePath)
        {
            m_pnlSampleEdit.SetWaveFilePath(waveFilePath);
        }

        /// <summary>
        /// Deflectorパッチファイルパスの変更
        /// </summary>
        /// <param name="patchFilePath"></param>
        public void SetPatchFilePath(string patchFilePath)
        {
            m_pnlPatchEdit.SetPatchFilePath(patchFilePath);
        }

        /// <summary>
        /// Replaces the deflector editor's peaks directly, without reading or writing the Noise
        /// Bands parameter.
        /// </summary>
        public void SetDeflectorsPeaks(PeakData[] peaks)
        {
            m_pnlDeflectorsEdit.Peaks = peaks;
        }

        /// <summary>
        /// Loads the analysis sample path, stores the editor's resulting path in the patch,
        /// rebuilds the peaks from the Noise Bands parameter and then forces Deflectors mode.
        /// </summary>
        public void Reset(SpectralModel spectral)
        {
            Int16 idx = -1;

            #region * Analysis Sample *
            m_pnlSampleEdit.SetWaveFilePath(spectral.SpectrumSourceFile);
            idx = Globals.Patch.Parameter_GetIndex("Deflector Analysis");
            // Parameter_GetIndex returns -1 for a missing parameter, so the write is skipped in
            // that case.
            if (idx != -1)
                Globals.Patch.Parameter_SetValue(idx, m_pnlSampleEdit.WaveFilePath);
            #endregion

            #region + Noise Bands +
            // ノイズバンドの初期化
            idx = Globals.Patch.Parameter_GetIndex("Noise Bands");
            if (idx != -1)
            {
                // The cast assumes this index holds a NoiseBandsParameter; any other type throws
                // here.
                NoiseBandsParameter noiseBands = (NoiseBandsParameter)Globals.Patch.Parameter_GetInfo(idx);

                List<PeakData> peaks = new List<PeakData>();
                foreach (GameSynth.DSP.NoiseBand band in noiseBands.Bands)
                {
                    PeakData peak = new PeakData();
                    // Each noise band becomes one peak: frequency goes on X, amplitude on Y, and
                    // bandwidth becomes the peak width.
                    peak.Position = new PointF(band.Frequency, band.Amplitude);
                    peak.Width = band.Bandwidth;
                    peaks.Add(peak);
                }
                m_pnlDeflectorsEdit.Peaks = peaks.ToArray();
            }
            #endregion

            // ラジオボタンのモード切り替え
            m_radioDeflectors.Checked = false;
            // Clearing every button first means the final assignment always changes Deflectors
            // from unchecked to checked. This raises CheckedChanged, so ChangeMode runs again even
            // if Deflectors was already selected.
            m_radioSample.Checked = false;
            m_radioDropTone.Checked = false;
            m_radioPatch.Checked = false;
            m_radioDeflectors.Checked = true;
        }

        public void SetMaximumPeakCount(uint count)
        {
            m_pnlDeflectorsEdit.MaximumPeakcount = count;
        }

        public void SetPeakLocation(PeakLocations location)
        {
            // Does nothing if the deflector editor has not been created.
            if (m_pnlDeflectorsEdit != null)
            {
                switch (location)
                {
                    case PeakLocations.Flexible:
                        m_pnlDeflectorsEdit.SetFlexiblePeaks();
                        break;

                    case PeakLocations.Invincible:
                        m_pnlDeflectorsEdit.SetInvinciblePeaks();
                        break;

                    case PeakLocations.Powerful:
                        m_pnlDeflectorsEdit.SetPowerfulPeaks();
                        break;

                    case PeakLocations.Strong:
                        m_pnlDeflectorsEdit.SetStrongPeaks();
                        break;

                    case PeakLocations.Stronger:
                        m_pnlDeflectorsEdit.SetStrongerPeaks();
                        break;

                    case PeakLocations.Thin:
                        m_pnlDeflectorsEdit.SetThinPeaks();
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same clear-then-check sequence as the end of Reset, so the Deflectors editor
        /// and slider are re-parented every time.
        /// </summary>
        public void SwitchDeflectorMode()
        {
            m_radioDeflectors.Checked = false;
            m_radioSample.Checked = false;
            m_radioDropTone.Checked = false;
            m_radioPatch.Checked = false;
            m_radioDeflectors.Checked = true;
        }

        public void ResetWaveFileSelectorPlayButtonSurface()
        {
            m_pnlSampleEdit.SetPlayButtonImages(true);
        }

        public void AddDropToneControl(Control ctrl)
        {
            m_pnlDropToneEdit.AddParameterControl(ctrl);
        }

        public void ResetSampleCheckBoxValues()
        {
            m_pnlSampleEdit.ResetCheckBoxValue();
        }

        /// <summary>
        /// Stores and styles the four sliders but does not show any of them. A slider enters the
        /// container only on the next checked change for its mode. Every argument must be non-null,
        /// because the loop dereferences each one.
        /// </summary>
        public void SetSoundSourcesLevelSliders(GameSynthSliderPanel deflectorsLevelSlider, GameSynthSliderPanel sampleLevelSlider, GameSynthSliderPanel toneLevelSlider, GameSynthSliderPanel patchLevelSlider)
        {
            m_sliderDeflectorsLevel = deflectorsLevelSlider;
            m_sliderSampleLevel = sampleLevelSlider;
            m_sliderToneLevel = toneLevelSlider;
            m_sliderPatchLevel = patchLevelSlider;

            foreach (GameSynthSliderPanel slider in new GameSynthSliderPanel[] { m_sliderDeflectorsLevel, m_sliderSampleLevel, m_sliderToneLevel, m_sliderPatchLevel })
            {
                slider.Anchor = AnchorStyles.Right | AnchorStyles.Left;
                slider.SetValueLabelWidth(30);
                slider.FitSlider();
                slider.AddOffsetToTitleLabelLeft(8);
                slider.AddOffsetToValueLabelLeft(-6);
            }
        }

        /// <summary>
        /// After all buttons are cleared, each assignment that newly checks a button passes through
        /// ChangeMode for that mode, so each supplied slider is sized and placed once. The last
        /// assignment leaves Deflectors as the requested mode.
        /// </summary>
        public void ChangeModeSequential()
        {
            m_radioDeflectors.Checked = false;
            m_radioSample.Checked = false;
            m_radioDropTone.Checked = false;
            m_radioPatch.Checked = false;
            
            m_radioDeflectors.Checked = true;
            m_radioSample.Checked = true;
            m_radioDropTone.Checked = true;
            m_radioPatch.Checked = true;
            m_radioDeflectors.Checked = true;
        }

        /// <summary>
        /// Maps an old patch onto the four-source mix. Tone and Patch levels go to 0, and exactly
        /// one of Deflectors or Sample goes to 1, matching the button checked afterwards. Unlike
        /// Reset, these indices are not tested for -1.
        /// </summary>
        public void ChangeModeByOldVersionPatch(bool useSample)
        {
            m_radioDeflectors.Checked = false;
            m_radioSample.Checked = false;
            m_radioDropTone.Checked = false;
            m_radioPatch.Checked = false;

            Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex("Tone Level"), 0f);
            Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex("Patch Level"), 0f);

            if (useSample)
            {
                Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex("Deflectors Level"), 0f);
                Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex("Sample Level"), 1f);
                m_radioSample.Checked = true;
            }
            else
            {
                Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex("Deflectors Level"), 1f);
                Globals.Patch.Parameter_SetValue(Globals.Patch.Parameter_GetIndex("Sample Level"), 0f);
                m_radioDeflectors.Checked = true;
            }
        }

        #endregion

        #region + Private +

        /// <summary>
        /// The deflector editor starts with the Strong preset. Its two events are forwarded through
        /// the handlers below.
        /// </summary>
        private void SetupDeflectorsEditPanel()
        {
            m_pnlDeflectorsEdit = new WhooshDeflectorsDeflectorsEditPanel();
            m_pnlDeflectorsEdit.Size = m_pnlDeflectorsGraph.Size;
            m_pnlDeflectorsEdit.Location = new Point(0, 0);
            m_pnlDeflectorsEdit.Dock = DockStyle.Fill;
            m_pnlDeflectorsEdit.SetStrongPeaks();
            m_pnlDeflectorsEdit.UpdatePeaks += (sender, peakDataArray) => m_pnlDeflectorsEdit_UpdatePeaks(sender, peakDataArray);
            m_pnlDeflectorsEdit.PlaybackFromButton += (sender, userData, playbackFinishedCallback, playButtonControl) => m_pnlDeflectorsEdit_PlaybackFromButton(sender, userData, playbackFinishedCallback, playButtonControl);
        }

        private void SetupSampleEditPanel()
        {
            m_pnlSampleEdit = new WhooshDeflectorsSampleEditPanel();
            m_pnlSampleEdit.Size = m_pnlDeflectorsGraph.Size;
            m_pnlSampleEdit.Location = new Point(0, 0);
            m_pnlSampleEdit.Dock = DockStyle.Fill;
        }

        private void SetupDropToneEditPanel()
        {
            m_pnlDropToneEdit = new WhooshDeflectorsDropToneEditPanel();
            m_pnlDropToneEdit.Size = m_pnlDeflectorsGraph.Size;
            m_pnlDropToneEdit.Location = new Point(0, 0);
            m_pnlDropToneEdit.Dock = DockStyle.Fill;
        }

        private void SetupPatchEditPanel()
        {
            m_pnlPatchEdit = new WhooshDeflectorsPatchEditPanel();
            // The patch editor takes the graph's width and the drop tone editor's height, and is
            // docked at the top rather than filling the area. For this reason it must be set up
            // after the drop tone editor.
            m_pnlPatchEdit.Size = new Size(m_pnlDeflectorsGraph.Size.Width, m_pnlDropToneEdit.Size.Height);
            m_pnlPatchEdit.Location = new Point(0, 0);
            m_pnlPatchEdit.Dock = DockStyle.Top;
        }
        private void SetupRadioButtons()
        {
            m_radioDeflectors.CheckedChanged += new EventHandler(DeflectorModeRadioButtonCheckedChanged);
            m_radioSample.CheckedChanged += new EventHandler(DeflectorModeRadioButtonCheckedChanged);
            m_radioDropTone.CheckedChanged += new EventHandler(DeflectorModeRadioButtonCheckedChanged);
            m_radioPatch.CheckedChanged += new EventHandler(DeflectorModeRadioButtonCheckedChanged);

            m_radioDeflectors.Checked = true;
        }

        /// <summary>
        /// Swaps the shown editor and, when a slider is given, makes it the only child of the level
        /// container. The slider is centred vertically and shifted 6 px down: with a container
        /// height of 52 and a slider height of 20, Top = 26 - 10 + 6 = 22.
        /// </summary>
        private void ChangeMode(bool enableWavFileSelector, Control addCtrl, GameSynthSliderPanel levelSlider)
        {
            m_pnlDeflectorsGraph.Controls.Remove(m_curerntEditPanel);
            m_pnlDeflectorsGraph.Controls.Add(addCtrl);
            m_curerntEditPanel = addCtrl;

            if (levelSlider != null)
            {
                levelSlider.Width = m_pnlLevelSliderContainer.Width;
                levelSlider.Top = m_pnlLevelSliderContainer.Height / 2 - levelSlider.Height / 2 + 6;
                m_pnlLevelSliderContainer.Controls.Add(levelSlider);

                // Removal is done only after the loop, because removing controls while enumerating
                // the same Controls collection would change the collection during the enumeration.
                List<Control> ctrlList = new List<Control>();
                foreach (Control ctrl in m_pnlLevelSliderContainer.Controls)
                {
                    if (ctrl != levelSlider)
                        ctrlList.Add(ctrl);
                }
                ctrlList.ForEach(new Action<Control>((ctrl) =>
                    {
                        m_pnlLevelSliderContainer.Controls.Remove(ctrl);
                    }
                ));
            }
        }
        #endregion

        #region + Event handler +

        #region + Deflectors edit panel +
        /// <summary>
        /// Raised again with this panel as sender, so subscribers never see the inner editor.
        /// </summary>
        void m_pnlDeflectorsEdit_UpdatePeaks(WhooshDeflectorsDeflectorsEditPanel arg1, PeakData[] arg2)
        {
            if (UpdatePeaks != null)
                UpdatePeaks(this, arg2);
        }

        /// <summary>
        /// Passes the callback and button through unchanged, so the subscriber finishes playback on
        /// the button that requested it.
        /// </summary>
        void m_pnlDeflectorsEdit_PlaybackFromButton(object sender, string userData, Playback.PlaybackFinishedCallback playbackFinishedCallback, IPlayButtonControl playButtonControl)
        {
            if (PlaybackFromButton != null)
                PlaybackFromButton(this, userData, playbackFinishedCallback, playButtonControl);
        }
        #endregion

        #region + Deflectors mode radio button +
        /// <summary>
        /// CheckedChanged also fires when a button is unchecked; testing Checked makes only the
        /// newly checked button change the mode.
        /// </summary>
        private void DeflectorModeRadioButtonCheckedChanged(object sender, EventArgs e)
        {
            if (sender == m_radioDeflectors && m_radioDeflectors.Checked)
                ChangeMode(false, m_pnlDeflectorsEdit, m_sliderDeflectorsLevel);
            else if (sender == m_radioSample && m_radioSample.Checked)
                ChangeMode(true, m_pnlSampleEdit, m_sliderSampleLevel);
            else if (sender == m_radioDropTone && m_radioDropTone.Checked)
                ChangeMode(true, m_pnlDropToneEdit, m_sliderToneLevel);
            else if (sender == m_radioPatch && m_radioPatch.Checked)
                ChangeMode(true, m_pnlPatchEdit, m_sliderPatchLevel);
        }
        #endregion

        #endregion

        #region + Designer +

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer sizes set here (container 177x52 at x 233, maximum 333 wide; radio group
        /// 230 wide with a right margin of 3) are the values OnSizeChanged's arithmetic is based
        /// on.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pnlLevelSliderContainer = new Panel();
            this.m_pnlDeflectorsGraph = new GameSynthDoubleBufferedPanel();
            this.m_pnlRadioGroup = new GameSynthDoubleBufferedPanel();
            this.m_radioPatch = new WhooshDeflectorsRadioButton();
            this.m_radioDropTone = new WhooshDeflectorsRadioButton();
            this.m_radioSample = new WhooshDeflectorsRadioButton();
            this.m_radioDeflectors = new WhooshDeflectorsRadioButton();
            this.m_stpbSectionTitle = new SectionTitlePictureBox();
            this.m_pnlRadioGroup.SuspendLayout();
            ((ISupportInitialize)(this.m_stpbSectionTitle)).BeginInit();
            this.SuspendLayout();
            // 
            // m_pnlLevelSliderContainer
            // 
            this.m_pnlLevelSliderContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.m_pnlLevelSliderContainer.Location = new Point(233, 23);
            this.m_pnlLevelSliderContainer.Margin = new Padding(0, 0, 3, 3);
            this.m_pnlLevelSliderContainer.MaximumSize = new Size(333, 52);
            this.m_pnlLevelSliderContainer.Name = "m_pnlLevelSliderContainer";
            this.m_pnlLevelSliderContainer.Size = new Size(177, 52);
            this.m_pnlLevelSliderContainer.TabIndex = 28;
            // 
            // m_pnlDeflectorsGraph
            // 
            this.m_pnlDeflectorsGraph.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_pnlDeflectorsGraph.Location = new Point(0, 78);
            this.m_pnlDeflectorsGraph.Margin = new Padding(0, 0, 0, 3);
            this.m_pnlDeflectorsGraph.Name = "m_pnlDeflectorsGraph";
            this.m_pnlDeflectorsGraph.Size = new Size(410, 198);
            this.m_pnlDeflectorsGraph.TabIndex = 2;
            // 
            // m_pnlRadioGroup
            // 
            this.m_pnlRadioGroup.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.m_pnlRadioGroup.Controls.Add(this.m_radioPatch);
            this.m_pnlRadioGroup.Controls.Add(this.m_radioDropTone);
            this.m_pnlRadioGroup.Controls.Add(this.m_radioSample);
            this.m_pnlRadioGroup.Controls.Add(this.m_radioDeflectors);
            this.m_pnlRadioGroup.Location = new Point(0, 23);
            this.m_pnlRadioGroup.Margin = new Padding(0, 0, 3, 7);
            this.m_pnlRadioGroup.Name = "m_pnlRadioGroup";
            this.m_pnlRadioGroup.Size = new Size(230, 48);
            this.m_pnlRadioGroup.TabIndex = 0;
            // 
            // m_radioPatch
            // 
            this.m_radioPatch.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.m_radioPatch.Appearance = Appearance.Button;
            this.m_radioPatch.FlatStyle = FlatStyle.Flat;
            this.m_radioPatch.Location = new Point(182, 3);
            this.m_radioPatch.Margin = new Padding(2, 0, 2, 0);
            this.m_radioPatch.Name = "m_radioPatch";
            this.m_radioPatch.Size = new Size(36, 42);
            this.m_radioPatch.TabIndex = 5;
            this.m_radioPatch.TabStop = true;
            this.m_radioPatch.Text = "Patch";
            this.m_radioPatch.UseVisualStyleBackColor = true;
            // 
            // m_radioDropTone
            // 
            this.m_radioDropTone.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.m_radioDropTone.Appearance = Appearance.Button;
            this.m_radioDropTone.FlatStyle = FlatStyle.Flat;
            this.m_radioDropTone.Location = new Point(117, 3);
            this.m_radioDropTone.Margin = new Padding(2, 0, 0, 0);
            this.m_radioDropTone.Name = "m_radioDropTone";
            this.m_radioDropTone.Size = new Size(60, 42);
            this.m_radioDropTone.TabIndex = 4;
            this.m_radioDropTone.TabStop = true;
            this.m_radioDropTone.Text = "Drop tone";
            this.m_radioDropTone.UseVisualStyleBackColor = true;
            // 
            // m_radioSample
            // 
            this.m_radioSample.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.m_radioSample.Appearance = Appearance.Button;
            this.m_radioSample.FlatStyle = FlatStyle.Flat;
            this.m_radioSample.Location = new Point(66, 3);
            this.m_radioSample.Margin = new Padding(2, 0, 2, 0);
            this.m_radioSample.Name = "m_radioSample";
            this.m_radioSample.Size = new Size(47, 42);
            this.m_radioSample.TabIndex = 3;
            this.m_radioSample.TabStop = true;
            this.m_radioSample.Text = "Sample";
            this.m_radioSample.UseVisualStyleBackColor = true;
            // 
            // m_radioDeflectors
            // 
            this.m_radioDeflectors.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.m_radioDeflectors.Appearance = Appearance.Button;
            this.m_radioDeflectors.FlatStyle = FlatStyle.Flat;
            this.m_radioDeflectors.Location = new Point(0, 3);
            this.m_radioDeflectors.Margin = new Padding(0, 0, 2, 0);
            this.m_radioDeflectors.Name = "m_radioDeflectors";
            this.m_radioDeflectors.Size = new Size(62, 42);
            this.m_radioDeflectors.TabIndex = 0;
            this.m_radioDeflectors.TabStop = true;
            this.m_radioDeflectors.Text = "Deflectors";
            this.m_radioDeflectors.UseVisualStyleBackColor = true;
            // 
            // m_stpbSectionTitle
            // 
            this.m_stpbSectionTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_stpbSectionTitle.Image = Resources.GSE_Whoosh_Title_Deflectors;
            this.m_stpbSectionTitle.LineColor = Color.White;
            this.m_stpbSectionTitle.LineStyle = DashStyle.Solid;
            this.m_stpbSectionTitle.LineWidth = 1;
            this.m_stpbSectionTitle.Location = new Point(0, 0);
            this.m_stpbSectionTitle.Margin = new Padding(0, 0, 0, 3);
            this.m_stpbSectionTitle.Name = "m_stpbSectionTitle";
            this.m_stpbSectionTitle.Size = new Size(413, 20);
            this.m_stpbSectionTitle.TabIndex = 27;
            this.m_stpbSectionTitle.TabStop = false;
            // 
            // WhooshDeflectorsSectionPanel
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(73, 77, 80);
            this.Controls.Add(this.m_pnlLevelSliderContainer);
            this.Controls.Add(this.m_pnlDeflectorsGraph);
            this.Controls.Add(this.m_pnlRadioGroup);
            this.Controls.Add(this.m_stpbSectionTitle);
            this.DoubleBuffered = true;
            this.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = Color.White;
            this.MaximumSize = new Size(3600, 279);
            this.MinimumSize = new Size(360, 279);
            this.Name = "WhooshDeflectorsSectionPanel";
            this.Size = new Size(413, 279);
            this.m_pnlRadioGroup.ResumeLayout(false);
            ((ISupportInitialize)(this.m_stpbSectionTitle)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
