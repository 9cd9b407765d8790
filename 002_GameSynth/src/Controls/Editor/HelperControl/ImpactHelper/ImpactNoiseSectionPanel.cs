/*
 * A WinForms control for editing an impact sound. It shows three tabbed views (a noise-band
 * editor, an amplitude-envelope editor and a waveform panel for an impact sample), one shared
 * utility button strip and a column of parameter controls. ResetNoiseBandsParameterGUI pushes band
 * and curve data into the two editors. AddParameterControl stacks controls in the column and hooks
 * the "Impact Sample" string panel; a change to its text loads a wave file, normalizes it and
 * keeps it as the signal the waveform panel paints. The editor play buttons and the utility Play
 * button all go through Editor_PlaybackFromButton, which starts or stops synth playback on the
 * global patch; the sample's own play button plays the file directly. ImpactEditor must be set
 * before any synth playback, and the sample panel must have been added before the drop, clear or
 * sample-play paths are used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using GameSynth.Data;
using GameSynth.DSP;
using GameSynth.Controls.SignalDisplay;
using Signal = GameSynth.Controls.SignalDisplay.Signal;

namespace GameSynth.Controls.Editor.HelperControl.ImpactHelper
{
    public class ImpactNoiseSectionPanel : UserControl
    {

        //-------------------------------------------------------------------
        //! @brief Define tab names.
        //-------------------------------------------------------------------
        public const string TAB_NOISE = "Hard impact";
        /// <summary>
        /// These names are both the page captions given to AddPage and the keys
        /// m_tabControl_PageSelected compares against, so changing one also changes which view gets
        /// enabled.
        /// </summary>
        public const string TAB_AMPLITUDE_ENVELOPE = "Envelope";
        public const string TAB_IMPACT_SAMPLE = "Impact sample";

        //------------------------------------------------------
        // Fields for editor.
        //------------------------------------------------------
        private ImpactNoiseEditor m_noiseEditor;
        private ImpactAmplitudeEnvelopeEditor m_amplitudeEnvelopeEditor;

        //------------------------------------------------------
        // Fields for waveform of sample.
        //------------------------------------------------------
        private GameSynthDoubleBufferedPanel m_pnlWaveform;

        /// <summary>
        /// The button that made the latest synth playback request. Patch_ChangedPlayingState
        /// restores its images when the patch stops.
        /// </summary>
        private IPlayButtonControl m_playButton;
        /// <summary>
        /// Its InitializePatch is called before every synth start, so it must be set before a play
        /// button is pressed.
        /// </summary>
        private ImpactEditor m_impactEditor;

        /// <summary>
        /// Impact editorをセットする。
        /// </summary>
        public ImpactEditor ImpactEditor { set { m_impactEditor = value; } }

        //-------------------------------------------------------------------
        //! @brief Signal array to display.
        //-------------------------------------------------------------------
        private Signal[] m_audioSignals;
        /// <summary>
        /// Index of the last frame of the loaded sample, used as the display end offset. It is 0
        /// when no sample is loaded. For example, a 44100-frame file gives 44099.
        /// </summary>
        private uint m_offsetOfDisplayWaveformEnd;

        //-------------------------------------------------------------------
        //! @brief String panel as text box to set sample path.
        //-------------------------------------------------------------------
        private GameSynthStringPanel m_samplePathTextBoxPanel;

        //-------------------------------------------------------------------
        //! @brief Called when play synth button is pushed (before calling playback method).
        //-------------------------------------------------------------------
        public event ImpactNoiseSectionPanelEventHandler PlaySynth;

        //-------------------------------------------------------------------
        //! @brief Constructor.
        //-------------------------------------------------------------------
        public ImpactNoiseSectionPanel()
        {
            // InitializeComponent creates the utility strip, tab control and parameter column that
            // the two setup calls use.
            this.InitializeComponent();

            // This must run before SetupTabControl, because AddPage receives the editors and the
            // waveform panel created here.
            this.SetupPanels();
            this.SetupTabControl();
        }

        /// <summary>
        /// ピークの最大数を設定する。
        /// </summary>
        /// <param name="count"></param>
        public void SetMaximumPeakCount(uint count)
        {
            // This is passed straight to the noise editor, which owns the peak list.
            this.m_noiseEditor.MaximumPeakCount = count;
        }

        //-------------------------------------------------------------------
        //! @brief Set parameters passed from the outside and update GUI.
        //-------------------------------------------------------------------
        public void ResetNoiseBandsParameterGUI(NoiseBandsParameter param)
        {
            // Each band becomes one peak: X is the frequency, Y is the amplitude and Width is the
            // bandwidth. A band with frequency 1000, amplitude 0.5 and bandwidth 200 becomes a
            // peak at (1000, 0.5) with width 200.
            List<PeakData> peaks = new List<PeakData>();
            foreach (var item in param.Bands)
            {
                PeakData data = new PeakData()
                {
                    Position = new PointF(item.Frequency, item.Amplitude),
                    Width = item.Bandwidth
                };
                peaks.Add(data);
            }
            m_noiseEditor.SetPeaks(peaks.ToArray());
            // The envelope editor takes the curve data and is then refreshed so the new curve is
            // drawn at once.
            m_amplitudeEnvelopeEditor.SetCurve(param.Curve.Data);
            m_amplitudeEnvelopeEditor.Refresh();
        }

        public void SetupParametersPanel(Color backColor)
        {
            m_pnlParameters.BackColor = backColor;
            // The layout handler must be attached before AddParameterControl runs, or added
            // controls keep their own positions. Each call attaches one more handler.
            m_pnlParameters.ControlAdded += new ControlEventHandler(m_pnlParameters_ControlAdded);
        }

        public void AddParameterControl(Control ctrl)
        {
            // The sample path panel is recognised only by its parameter name. Any other control is
            // simply appended to the column.
            var stringPanel = ctrl as GameSynthStringPanel;
            if (stringPanel != null && stringPanel.ParameterName == "Impact Sample")
            {
                m_samplePathTextBoxPanel = stringPanel;
                // This sets up the panel as a wave-file picker with its own play button. Its text
                // and play events drive sample loading and sample playback.
                m_samplePathTextBoxPanel.AddPlayButton();
                m_samplePathTextBoxPanel.FileDialogTitle = "Select a wave file";
                m_samplePathTextBoxPanel.FileDialogInitialDirectry = Globals.Settings.AudioAssetsPath;
                m_samplePathTextBoxPanel.FileFilter = "Wave file (*.wav)|*.wav";
                m_samplePathTextBoxPanel.TextChanged += new GameSynthStringPanel.GameSynthTextPanelEventHandler(m_samplePathTextBoxPanel_TextChanged);
                m_samplePathTextBoxPanel.PlayButtonClick += new GameSynthStringPanel.GameSynthTextPanelEventHandler(m_samplePathTextBoxPanel_PlayButtonClick);

                // A caption label is added ahead of the panel, so the layout handler sees it as
                // the previous control. Its text matches the "Impact Sample" check there, which
                // places the panel right under it with no gap.
                var label = new Label();
                label.AutoSize = true;
                label.Text = m_samplePathTextBoxPanel.ParameterName;
                m_pnlParameters.Controls.Add(label);
            }

            m_pnlParameters.Controls.Add(ctrl);
        }

        /// <summary>
        /// 名前を指定してEnvelopeのカーブを設定する。
        /// </summary>
        /// <param name="name"></param>
        public void SetCurve(string name)
        {
            // The envelope panel may not exist, so the named curve is applied only when it does.
            if (this.m_amplitudeEnvelopeEditor.EnvelopePanel != null) this.m_amplitudeEnvelopeEditor.EnvelopePanel.SetCurve(name);
        }

        //-------------------------------------------------------------------
        //! @brief Setup each child panel.
        //-------------------------------------------------------------------
        private void SetupPanels()
        {
            //---------------------
            // Noise panel.
            //---------------------
            this.m_noiseEditor = new ImpactNoiseEditor();
            // Both editors are given the same utility strip, so its buttons act on whichever
            // editor is on the shown page.
            m_noiseEditor.Dock = DockStyle.Fill;
            m_noiseEditor.AddUtilityPanel(m_pnlUtilityButtons);
            m_noiseEditor.PlaybackFromButton += new EditorBase.EditorPlayButtonHelperEventHandler(Editor_PlaybackFromButton);

            //---------------------
            // Amplitude envelope panel.
            //---------------------
            this.m_amplitudeEnvelopeEditor = new ImpactAmplitudeEnvelopeEditor();
            m_amplitudeEnvelopeEditor.Dock = DockStyle.Fill;
            m_amplitudeEnvelopeEditor.AddUtilityPanel(m_pnlUtilityButtons);
            m_amplitudeEnvelopeEditor.PlaybackFromButton += new EditorBase.EditorPlayButtonHelperEventHandler(Editor_PlaybackFromButton);

            //--------------------------------------------------
            // Waveform panel.
            //--------------------------------------------------
            this.m_pnlWaveform = new GameSynthDoubleBufferedPanel();
            // AllowDrop lets the panel receive the file drags handled by the DragEnter and
            // DragDrop handlers.
            m_pnlWaveform.AllowDrop = true;
            m_pnlWaveform.Dock = DockStyle.Fill;
            m_pnlWaveform.Paint += new PaintEventHandler(m_pnlWaveform_Paint);
            m_pnlWaveform.DragEnter += new DragEventHandler(m_pnlWaveform_DragEnter);
            m_pnlWaveform.DragDrop += new DragEventHandler(m_pnlWaveform_DragDrop);
            // The waveform is redrawn on resize so the render fills the new client area.
            m_pnlWaveform.SizeChanged += new EventHandler(m_pnlWaveform_SizeChanged);

            //--------------------------------------------------
            // Utility button panel (common to noise and amplitude
            // envelope editors).
            //--------------------------------------------------
            this.m_pnlUtilityButtons.ButtonClearClick += m_pnlUtilityButtons_ButtonClearClick_ForSample;
            this.m_pnlUtilityButtons.ButtonPlayClick += m_pnlUtilityButtons_ButtonPlayClick;
        }

        //-------------------------------------------------------------------
        //! @brief Setup tab control.
        //-------------------------------------------------------------------
        private void SetupTabControl()
        {
            m_tabControl.PageSelected += new GameSynthTabControl.PageSelectEventHandler(m_tabControl_PageSelected);
            m_tabControl.AddPage(TAB_NOISE, m_noiseEditor);
            m_tabControl.AddPage(TAB_AMPLITUDE_ENVELOPE, m_amplitudeEnvelopeEditor);
            m_tabControl.AddPage(TAB_IMPACT_SAMPLE, m_pnlWaveform);
        }

        //-------------------------------------------------------------------
        //! @brief Setup tool tips to utility buttons for noise.
        //-------------------------------------------------------------------
        private void SetToolTipsToUtilitiesForNoise()
        {
            // These are the tooltips applied while the noise page is shown.
            var dict = new Dictionary<GraphUtilityPanel.ButtonKinds, string>() 
            {
                { GraphUtilityPanel.ButtonKinds.Random, "Randomize" },
                { GraphUtilityPanel.ButtonKinds.Clear, "Clear" },
                { GraphUtilityPanel.ButtonKinds.Left, "Decrease center freq" },
                { GraphUtilityPanel.ButtonKinds.Right, "Increase centrer freq" },
                { GraphUtilityPanel.ButtonKinds.Up, "Increase amplitude" },
                { GraphUtilityPanel.ButtonKinds.Down, "Decrease amplitude" },
                { GraphUtilityPanel.ButtonKinds.Plus, "Increase bandwidth" },
                { GraphUtilityPanel.ButtonKinds.Minus, "Decrease bandwidth" },
                { GraphUtilityPanel.ButtonKinds.Band, "Stretch noise bands" },
                { GraphUtilityPanel.ButtonKinds.Align, "Align amplitudes" },
                { GraphUtilityPanel.ButtonKinds.Play, "Play" }
            };

            // Each entry replaces the tooltip on the matching button kind.
            foreach (var item in dict)
                m_pnlUtilityButtons.AddToolTip(item.Key, item.Value);
        }

        //-------------------------------------------------------------------
        //! @brief Setup tool tips to utility buttons for amplitude envelope.
        //-------------------------------------------------------------------
        private void SetToolTipsToUtilitiesForEnvelope()
        {
            // The envelope set also covers FlipX, FlipY, Load and Save, which are shown only on
            // the envelope page.
            var dict = new Dictionary<GraphUtilityPanel.ButtonKinds, string>() 
            {
                { GraphUtilityPanel.ButtonKinds.Random, "Randomize" },
                { GraphUtilityPanel.ButtonKinds.Clear, "Clear" },
                { GraphUtilityPanel.ButtonKinds.Left, "Move left" },
                { GraphUtilityPanel.ButtonKinds.Right, "Move right" },
                { GraphUtilityPanel.ButtonKinds.Up, "Move up" },
                { GraphUtilityPanel.ButtonKinds.Down, "Move down" },
                { GraphUtilityPanel.ButtonKinds.Plus, "ImpactNoise_Plus" },
                { GraphUtilityPanel.ButtonKinds.Minus, "ImpactNoise_Minus" },
                { GraphUtilityPanel.ButtonKinds.Band, "Stretch" },
                { GraphUtilityPanel.ButtonKinds.Align, "Align" },
                { GraphUtilityPanel.ButtonKinds.FlipX, "Flip X" },
                { GraphUtilityPanel.ButtonKinds.FlipY, "Flip Y" },
                { GraphUtilityPanel.ButtonKinds.Play, "Play" },
                { GraphUtilityPanel.ButtonKinds.Load, "Load envelope" },
                { GraphUtilityPanel.ButtonKinds.Save, "Save envelope" }
            };

            foreach (var item in dict)
                m_pnlUtilityButtons.AddToolTip(item.Key, item.Value);
        }

        //-------------------------------------------------------------------
        //! @brief Stop playback from text panel (text panel is impact sample specified).
        //-------------------------------------------------------------------
        private void FinishedPlaybackFromImpactSampleTextPanel()
        {
            // This is the finish callback passed to PlaySignal, and it also runs when the sample's
            // play button is pressed again during its own playback. Passing true restores the idle
            // image, as every stop path in this class does.
            Globals.Playback.StopSignal();
            m_samplePathTextBoxPanel.SetPlayButtonImages(true);
        }

        //-------------------------------------------------------------------
        //! @brief Callback function on playback button in an editor is clicked.
        //-------------------------------------------------------------------
        private void Editor_PlaybackFromButton(object sender, string userData, IPlayButtonControl playButtonControl)
        {
            // The button is kept so Patch_ChangedPlayingState can reset it when the patch finishes
            // by itself.
            m_playButton = playButtonControl;
            // Subscribers are told before playback starts or stops.
            if (this.PlaySynth != null) this.PlaySynth(this);

            // The call toggles playback. Any engine mode other than Synth, including SynthFadeOut,
            // takes the start branch.
            if (Globals.Playback.EngineMode != Playback.Mode.Synth)
            {
                playButtonControl.SetPlayButtonImages(false);
                // The patch plays, and the handler is subscribed, only when InitializePatch
                // reports success.
                if (m_impactEditor.InitializePatch(false, true))
                {
                    // The handler resets the button and unsubscribes itself once the patch reports
                    // it is no longer playing.
                    Globals.Patch.ChangedPlayingState += new Patch.PatchEventHandler(Patch_ChangedPlayingState);
                    Globals.Playback.PlaySynth(Globals.Patch);
                }
            }
            else
            {
                // IsPlaying is cleared before the synth is stopped and the button reset to its
                // idle image.
                Globals.Patch.IsPlaying = false;
                Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
                playButtonControl.SetPlayButtonImages(true);
                // A new delegate removes the earlier subscription because delegates compare equal
                // by target and method.
                Globals.Patch.ChangedPlayingState -= new Patch.PatchEventHandler(Patch_ChangedPlayingState);
            }
        }

        //-------------------------------------------------------------------
        //! @brief Page selected event handler.
        //-------------------------------------------------------------------
        private void m_tabControl_PageSelected(GameSynthTabControl sender, string pageName)
        {
            //---------------------
            // Update enabled state of sub panels.
            //---------------------
            m_noiseEditor.Enabled = (pageName == TAB_NOISE ? true : false);
            // Exactly one view is enabled when the name matches a tab constant. An unknown name
            // disables all three.
            m_amplitudeEnvelopeEditor.Enabled = (pageName == TAB_AMPLITUDE_ENVELOPE ? true : false);
            m_pnlWaveform.Enabled = (pageName == TAB_IMPACT_SAMPLE ? true : false);

            //---------------------
            // Setup visibilities of common.
            //---------------------
            m_pnlUtilityButtons.ButtonAlign = !m_pnlWaveform.Enabled;
            m_pnlUtilityButtons.ButtonBand = !m_pnlWaveform.Enabled;
            m_pnlUtilityButtons.ButtonDown = !m_pnlWaveform.Enabled;
            m_pnlUtilityButtons.ButtonLeft = !m_pnlWaveform.Enabled;
            m_pnlUtilityButtons.ButtonMinus = !m_pnlWaveform.Enabled;
            m_pnlUtilityButtons.ButtonPlus = !m_pnlWaveform.Enabled;
            m_pnlUtilityButtons.ButtonRandom = !m_pnlWaveform.Enabled;
            m_pnlUtilityButtons.ButtonRight = !m_pnlWaveform.Enabled;
            m_pnlUtilityButtons.ButtonUp = !m_pnlWaveform.Enabled;

            //---------------------
            // Setup visibilities and tool tips of common.
            //---------------------
            m_pnlUtilityButtons.ButtonPlus = m_noiseEditor.Enabled;
            m_pnlUtilityButtons.ButtonMinus = m_noiseEditor.Enabled;
            
            // Flip, Load and Save show only on the envelope page.
            m_pnlUtilityButtons.ButtonFlipX = m_amplitudeEnvelopeEditor.Enabled;
            m_pnlUtilityButtons.ButtonFlipY = m_amplitudeEnvelopeEditor.Enabled;
            m_pnlUtilityButtons.ButtonLoad = m_amplitudeEnvelopeEditor.Enabled;
            m_pnlUtilityButtons.ButtonSave = m_amplitudeEnvelopeEditor.Enabled;

            // Tooltips are reset only for the editor pages. The sample page keeps whichever set
            // was applied last.
            if (m_noiseEditor.Enabled == true)
                SetToolTipsToUtilitiesForNoise();
            else if (m_amplitudeEnvelopeEditor.Enabled == true)
                SetToolTipsToUtilitiesForEnvelope();

        }

        //-------------------------------------------------------------------
        //! @brief Control added event of panel.
        //-------------------------------------------------------------------
        private void m_pnlParameters_ControlAdded(object sender, ControlEventArgs e)
        {
            // Each added control is placed under the one added before it, so the column fills top
            // to bottom in the order controls are added.
            Panel pnlParams = sender as Panel;
            if (pnlParams != null)
            {
                int bottom = 0;
                // The first control goes at the top, at 0.
                if (pnlParams.Controls.Count != 1)
                {
                    // Count - 2 is the control before the new one, because the new control is
                    // already last in the collection.
                    var bottomControl = pnlParams.Controls[pnlParams.Controls.Count - 2];
                    var label = bottomControl as Label;
                    var sliderPanel = bottomControl as GameSynthSliderPanel;
                    if (label != null && label.Text == "Impact Sample")
                    {
                        // No gap is left under the sample label, so the path panel sits directly
                        // beneath its caption.
                        bottom = bottomControl.Bottom;
                    }
                    else if (sliderPanel != null)
                    {
                        if (sliderPanel.ParameterName == "Impact Sample Detune" ||
                            sliderPanel.ParameterName == "Hard Impact Level" ||
                            sliderPanel.ParameterName == "Soft Impact Attenuation")
                        {
                            // These three sliders get a 12-pixel gap below them. For example,
                            // "Hard Impact Level" ending at 80 puts the next control at 92.
                            bottom = bottomControl.Bottom + 12;
                        }
                        else
                        {
                            bottom = bottomControl.Bottom + 3;
                        }
                    }
                    else
                    {
                        // Every other control gets a 3-pixel gap below it.
                        bottom = bottomControl.Bottom + 3;
                    }
                }

                // The control is anchored right and given the column's width, so it stretches when
                // the column is resized.
                e.Control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                e.Control.Top = bottom;
                e.Control.Width = pnlParams.Width;
            }
        }

        //-------------------------------------------------------------------
        //! @brief Paint event handler of waveform panel.
        //-------------------------------------------------------------------
        private void m_pnlWaveform_Paint(object sender, PaintEventArgs e)
        {
            // The grid is drawn first, so it shows under both the hint text and the waveform.
            GUIUtils.DrawBackgroundGrid(e.Graphics, m_pnlWaveform.Size, 10, 10);

            // With no sample loaded, a drop hint is painted instead of a waveform.
            if (m_audioSignals == null)
            {
                GUIUtils.DrawTransparentBigText(e.Graphics, "Drop a sample here", this.Font.FontFamily, m_pnlWaveform.Size);
                return;
            }

            var displayParam = new SignalDisplayParameters();

            // The transparent background leaves the grid visible. The fill colour is the impact
            // colour at alpha 64 out of 255, with an opaque edge.
            displayParam.BackAngle = 0;                                                         // Disable back gradient.
            displayParam.BackColor1 = Color.Transparent;                                        // Disable back gradient.
            displayParam.BackColor2 = Color.Transparent;                                        // Disable back gradient.
            displayParam.EdgeColor = ImpactEditor.COLOR_OF_IMPACT;                              // Display edge.

            displayParam.SignalColor1 = Color.FromArgb(64, ImpactEditor.COLOR_OF_IMPACT);
            displayParam.SignalColor2 = Color.FromArgb(64, ImpactEditor.COLOR_OF_IMPACT);
            displayParam.SignalFillingMode = SignalDisplayParameters.FillingMode.Solid;         // Signal color is filled with solid color.

            displayParam.Signals = m_audioSignals;
            // The whole sample is shown, from frame 0 to its last frame.
            displayParam.DisplayStartOffset = 0;
            displayParam.DisplayEndOffset = m_offsetOfDisplayWaveformEnd;

            SignalDisplayRenderer.Render(e.Graphics, m_pnlWaveform.ClientRectangle, displayParam);
        }

        //-------------------------------------------------------------------
        //! @brief DragEnter event handler of waveform panel.
        //-------------------------------------------------------------------
        private void m_pnlWaveform_DragEnter(object sender, DragEventArgs e)
        {
            // The drop is accepted only for exactly one file with a .wav extension, matched
            // without regard to case. Otherwise the effect stays None and the drop is refused.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] dropData = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (dropData != null)
                {
                    if (dropData.Length == 1 && Path.GetExtension(dropData[0]).ToUpper() == ".WAV")
                    {
                        // ANDing with AllowedEffect yields Copy only if the drag source allows
                        // copying.
                        e.Effect = e.AllowedEffect & DragDropEffects.Copy;
                    }
                }
            }
        }

        //-------------------------------------------------------------------
        //! @brief DragDrop event handler of waveform panel.
        //-------------------------------------------------------------------
        private void m_pnlWaveform_DragDrop(object sender, DragEventArgs e)
        {
            // Dropping a single file puts its path into the sample panel's text. Loading and
            // display follow from that panel's TextChanged handler.
            string[] dropData = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (dropData != null)
            {
                if (dropData.Length == 1)
                {
                    m_samplePathTextBoxPanel.Text = dropData.First();
                }
            }
        }

        //-------------------------------------------------------------------
        //! @brief SizeChange event handler of waveform panel.
        //-------------------------------------------------------------------
        private void m_pnlWaveform_SizeChanged(object sender, EventArgs e)
        {
            // Refresh repaints at once, so the waveform is rescaled to the new size.
            m_pnlWaveform.Refresh();
        }

        //-------------------------------------------------------------------
        //! @brief Reset play button images on patch playing state is finished.
        //-------------------------------------------------------------------
        private void Patch_ChangedPlayingState(Patch sender)
        {
            // The handler acts only on the transition to stopped. Start notifications are ignored.
            if (sender.IsPlaying == false)
            {
                Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
                if (m_playButton != null)
                {
                    m_playButton.SetPlayButtonImages(true);
                }
                // Unsubscribing here means the handler runs once per playback started by
                // Editor_PlaybackFromButton.
                Globals.Patch.ChangedPlayingState -= new Patch.PatchEventHandler(Patch_ChangedPlayingState);
                // The main form's play button is resynced as well, because it reflects the same
                // patch.
                Globals.MainForm.SetPlayButtonImagesToMainPlayButton();
            }
        }

        //-------------------------------------------------------------------
        //! @brief TextChanged event handler of text panel (text panel is impact sample specified).
        //-------------------------------------------------------------------
        private void m_samplePathTextBoxPanel_TextChanged(GameSynthStringPanel sender)
        {
            // State is cleared first, so an empty or unreadable path leaves no old waveform and a
            // disabled play button.
            m_audioSignals = null;
            m_offsetOfDisplayWaveformEnd = 0;
            m_samplePathTextBoxPanel.ChangePlayButtonEnable(false);
	        if (string.IsNullOrEmpty(sender.Text)) return;

            WaveFile wav = new WaveFile(sender.Text);
	        if (wav.ReadAll() != WaveFile.Result.Success)
            {
                // On a read error the message is shown, the path is cleared and the panel repaints
                // to show the drop hint.
                GameSynthMessageBox.Show(this, wav.GetLastResultText(), "Error", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                sender.Text = string.Empty;
                m_pnlWaveform.Refresh();
	            return;
	        }

            // The wait cursor covers normalization and signal creation.
            Cursor = Cursors.WaitCursor;
	        // The normalized data is what gets wrapped in the displayed signal. Playback reads the
	        // file again and does not use this data.
	        GameSynth.DSP.Converter.Normalize(wav.Data);
            m_audioSignals = new Signal[1] { new Signal(wav.Data, wav.SampleRate) };
	        // For example, a 48000-frame file ends the display at frame 47999.
	        m_offsetOfDisplayWaveformEnd = wav.Frames - 1;
            Cursor = Cursors.Default;

            // The play button is enabled only after a successful load.
            m_samplePathTextBoxPanel.ChangePlayButtonEnable(true);

            m_pnlWaveform.Refresh();
        }

        //-------------------------------------------------------------------
        //! @brief PlayButtonClick event handler of text panel (text panel is impact sample specified).
        //-------------------------------------------------------------------
        private void m_samplePathTextBoxPanel_PlayButtonClick(GameSynthStringPanel sender)
        {
            // If the engine is in PlayBack mode and its user data is this panel's parameter name,
            // this sample is the one playing, and pressing again stops it.
            if (Globals.Playback.EngineMode == Playback.Mode.PlayBack &&
                Globals.Playback.UserData.Equals(sender.ParameterName) == true)
            {
                FinishedPlaybackFromImpactSampleTextPanel();
            }
            else
            {
                // A running or fading synth is stopped first, so the sample does not play over it.
                if (Globals.Playback.EngineMode == Playback.Mode.Synth || Globals.Playback.EngineMode == Playback.Mode.SynthFadeOut)
                {
                    Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
                    Globals.Patch.IsPlaying = false;
                }

                //---------------------
                // Setup playback.
                //---------------------
                PlaybackExt.InvokePlaybackFinishedCallback(Globals.Playback);
                // The button switches to its playing image before the file is read.
                m_samplePathTextBoxPanel.SetPlayButtonImages(false);
                WaveFile wav = new WaveFile(sender.Text);
		        if (wav.ReadAll() == WaveFile.Result.Success)
                {
		            AudioFile waveToPlay = AudioUtils.ToAudioFile(wav);
                    // The parameter name is stored as playback user data, which is what the check
                    // above compares against on the next press.
                    Globals.Playback.PlaySignal(waveToPlay, () => FinishedPlaybackFromImpactSampleTextPanel(), sender.ParameterName);
		        }
            }
        }

        //-------------------------------------------------------------------
        //! @brief ButtonClearClick event handler of utility button panel (clears impact sample).
        //-------------------------------------------------------------------
        private void m_pnlUtilityButtons_ButtonClearClick_ForSample(GraphUtilityPanel sender)
        {
            // On the editor pages this handler does nothing. On the sample page it clears the
            // path, which takes the same path as an emptied text box.
            if (m_pnlWaveform.Enabled == true)
            {
                m_samplePathTextBoxPanel.Text = string.Empty;
            }
        }

        //-------------------------------------------------------------------
        //! @brief ButtonPlayClick event handler of utility button panel (impact sample page).
        //-------------------------------------------------------------------
        private void m_pnlUtilityButtons_ButtonPlayClick(GraphUtilityPanel sender)
        {
            if (m_pnlWaveform.Enabled == true)
            {
                // The utility strip is passed as the button so its images toggle with playback.
                // Editor_PlaybackFromButton does not read the user data string.
                Editor_PlaybackFromButton(m_pnlWaveform, "PlaybackFromNoiseEditor", m_pnlUtilityButtons);
            }
        }

        //-------------------------------------------------------------------
        //! @brief Delegate.
        //-------------------------------------------------------------------
        public delegate void ImpactNoiseSectionPanelEventHandler(ImpactNoiseSectionPanel sender);

        //------------------------------------------------------------------------------------------------------------------------
        // Codes generated by Designer.
        //------------------------------------------------------------------------------------------------------------------------

        private System.ComponentModel.IContainer components;
        private SectionTitlePictureBox m_picSection;
        private GameSynthTabControl m_tabControl;
        private GraphUtilityPanel m_pnlUtilityButtons;
        /// <summary>
        /// The right-hand column filled by AddParameterControl and laid out by
        /// m_pnlParameters_ControlAdded.
        /// </summary>
        private GameSynthCustomScrollBarPanel2 m_pnlParameters;

        /// <summary> For designer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's component container is released here, and then the base class
            // disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> For designer.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pnlParameters = new GameSynthCustomScrollBarPanel2();
            this.m_pnlUtilityButtons = new GraphUtilityPanel();
            this.m_tabControl = new GameSynthTabControl();
            this.m_picSection = new SectionTitlePictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_picSection)).BeginInit();
            this.SuspendLayout();
            // 
            // m_pnlParameters
            // 
            this.m_pnlParameters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlParameters.Location = new System.Drawing.Point(367, 27);
            this.m_pnlParameters.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.m_pnlParameters.Name = "m_pnlParameters";
            this.m_pnlParameters.ScrollButtonHot = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.m_pnlParameters.ScrollButtonNormal = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(169)))), ((int)(((byte)(169)))));
            this.m_pnlParameters.ScrollButtonPressed = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(211)))), ((int)(((byte)(211)))));
            this.m_pnlParameters.ScrollThumbMoveColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(61)))), ((int)(((byte)(66)))));
            this.m_pnlParameters.ScrollThumbNormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(56)))));
            this.m_pnlParameters.ScrollTrackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(67)))), ((int)(((byte)(70)))));
            this.m_pnlParameters.Size = new System.Drawing.Size(250, 329);
            this.m_pnlParameters.TabIndex = 10;
            // 
            // m_pnlUtilityButtons
            // 
            this.m_pnlUtilityButtons.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_pnlUtilityButtons.AutoSize = true;
            this.m_pnlUtilityButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_pnlUtilityButtons.ButtonAlign = true;
            this.m_pnlUtilityButtons.ButtonBand = true;
            this.m_pnlUtilityButtons.ButtonClear = true;
            this.m_pnlUtilityButtons.ButtonDown = true;
            this.m_pnlUtilityButtons.ButtonFlipX = true;
            this.m_pnlUtilityButtons.ButtonFlipY = true;
            this.m_pnlUtilityButtons.ButtonLeft = true;
            this.m_pnlUtilityButtons.ButtonLoad = true;
            this.m_pnlUtilityButtons.ButtonMinus = true;
            this.m_pnlUtilityButtons.ButtonPlay = true;
            this.m_pnlUtilityButtons.ButtonPlus = true;
            this.m_pnlUtilityButtons.ButtonRandom = true;
            this.m_pnlUtilityButtons.ButtonRight = true;
            this.m_pnlUtilityButtons.ButtonSave = true;
            this.m_pnlUtilityButtons.ButtonUp = true;
            this.m_pnlUtilityButtons.Location = new System.Drawing.Point(0, 327);
            this.m_pnlUtilityButtons.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
            this.m_pnlUtilityButtons.Name = "m_pnlUtilityButtons";
            this.m_pnlUtilityButtons.Size = new System.Drawing.Size(422, 32);
            this.m_pnlUtilityButtons.TabIndex = 6;
            // 
            // m_tabControl
            // 
            this.m_tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_tabControl.FrameColor = System.Drawing.Color.Black;
            this.m_tabControl.InnerControlOffset = new System.Drawing.Point(0, 1);
            this.m_tabControl.Location = new System.Drawing.Point(0, 26);
            this.m_tabControl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.m_tabControl.MaximumSize = new System.Drawing.Size(700, 400);
            this.m_tabControl.MinimumSize = new System.Drawing.Size(200, 100);
            this.m_tabControl.Name = "m_tabControl";
            this.m_tabControl.Size = new System.Drawing.Size(360, 295);
            this.m_tabControl.TabCheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(72)))), ((int)(((byte)(75)))), ((int)(((byte)(78)))));
            this.m_tabControl.TabCheckedForeColor = System.Drawing.Color.White;
            this.m_tabControl.TabHeight = 20;
            this.m_tabControl.TabHotBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(65)))), ((int)(((byte)(68)))));
            this.m_tabControl.TabHotForeColor = System.Drawing.Color.White;
            this.m_tabControl.TabIndex = 0;
            this.m_tabControl.TabNormalBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(54)))), ((int)(((byte)(58)))));
            this.m_tabControl.TabNormalForeColor = System.Drawing.Color.White;
            // 
            // m_picSection
            // 
            this.m_picSection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_picSection.Image = global::GameSynth.Properties.Resources.GSE_Impact_Title_ImpactNoise;
            this.m_picSection.LineColor = System.Drawing.Color.White;
            this.m_picSection.LineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.m_picSection.LineWidth = 1;
            this.m_picSection.Location = new System.Drawing.Point(0, 0);
            this.m_picSection.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.m_picSection.Name = "m_picSection";
            this.m_picSection.Size = new System.Drawing.Size(617, 20);
            this.m_picSection.TabIndex = 9;
            this.m_picSection.TabStop = false;
            // 
            // ImpactNoiseSectionPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_pnlParameters);
            this.Controls.Add(this.m_pnlUtilityButtons);
            this.Controls.Add(this.m_tabControl);
            this.Controls.Add(this.m_picSection);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "ImpactNoiseSectionPanel";
            this.Size = new System.Drawing.Size(617, 359);
            ((System.ComponentModel.ISupportInitialize)(this.m_picSection)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
