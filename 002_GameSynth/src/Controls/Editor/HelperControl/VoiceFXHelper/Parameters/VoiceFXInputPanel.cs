/*
 * Edits the input stage of a voice effect: a sample chosen through a wave file selector or dropped
 * onto a waveform preview, three modulation source panels, a settings button, Gain and Tuning
 * sliders and a Reverse check box. Every path to a new sample goes through the FileName setter,
 * which validates the audio header and hands the result to AssignFilePath. That method updates the
 * selector, the "Sample" parameter and the waveform, marks the patch modified and raises the path
 * change. ResetFilePath runs the same updates from the file manager's current path. The settings
 * form is created on the first button click and is afterwards only shown or hidden.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters;
using GameSynth.Data.Patches.VoiceFX;
using GameSynth.Data;
using System.Drawing;
using System.IO;
using static GameSynth.AudioUtils;
using GameSynth.Controls.Editor.HelperControl.VoiceFXHelper;

namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters
{
    [VoiceFXEffectPanel(typeof(VoiceFXInput))]
    public class VoiceFXInputPanel : VoiceFXEffectPanelBase, IVoiceFXFilePathResettable
    {
        #region Members

        /// <summary>
        /// Set while this panel writes the selector's path itself, so the WaveFileChanged handler
        /// ignores that change instead of feeding it back into FileName.
        /// </summary>
        private bool m_waveFileSelectorLock;
        private WhooshEditorWaveFileSelector m_waveFileSelector;
        private VoiceFXWaveformPanel m_pnlWaveform;
        /// <summary>
        /// Created lazily by btnSettings_Click and reused; CloseSettingsForm only hides it.
        /// </summary>
        private VoiceFXInputSettingsForm m_settingsForm;
        private System.ComponentModel.IContainer components;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the path to the sample.
        /// </summary>
        public string FileName
        {
            // Returns the stored sample path in its string form.
            get { return this.EffectInstance.Effect.Parameters["Sample"].Value.ToString(); }
            // Validation runs first, so a file with a bad header is replaced by an empty path
            // before anything is assigned.
            set { AssignFilePath(CheckAudioHeader(value)); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="effectInstance"></param>
        public VoiceFXInputPanel(VoiceFXEffectInstance effectInstance)
            : base(effectInstance)
        {
            InitializeComponent();

            // The input panel shows no power button and cannot be removed.
            this.HidePowerButton();
            this.EnableRemoveButton = false;
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~VoiceFXInputPanel()
        {
            // On finalization, closes the settings form if it is still shown and then disposes it.
            if (m_settingsForm != null)
            {
                if (m_settingsForm.Visible)
                {
                    m_settingsForm.Close();
                }

                m_settingsForm.Dispose();
                m_settingsForm = null;
            }
        }

        #endregion

        /// <summary>
        /// Gets the icon image for the effect panel.
        /// </summary>
        protected override Image GetIcon()
        {
            return GameSynth.Properties.Resources.GS_VoiceFX_EP_Icon_Input;
        }

        /// <summary>
        /// Gets the content panel controls specific for this effect panel.
        /// </summary>
        protected override Control[] GetSpecificContentControls()
        {
            // Get the button for opening the settings form.
            GameSynthButton btnSettings = new GameSynthButton()
            {
                Kind = GameSynthButton.ButtonKind.UserSetting,
                ForeDisabledImage = Properties.Resources.GSBTN_VoiceFX_Input_Modulation_Settings_Disabled,
                ForeHotImage = Properties.Resources.GSBTN_VoiceFX_Input_Modulation_Settings_Hot,
                ForeNomalImage = Properties.Resources.GSBTN_VoiceFX_Input_Modulation_Settings_Normal,
                ForePressedImage = Properties.Resources.GSBTN_VoiceFX_Input_Modulation_Settings_Pressed,
                Size = new Size(16, 16)
            };
            // The settings button sits 2 pixels below the title line, against the right edge with
            // a 3-pixel margin.
            btnSettings.Top = this.TitleLabelLeftBottom.Y + 2;
            btnSettings.Left = this.ContentsPanelWidth - (btnSettings.Width + 3);
            btnSettings.Click += btnSettings_Click;

            // Get the modulation source panels.
            VoiceFXModulationSourcePanel modulationPanelAmplitude = GetModulationSourcePanel(VoiceFXParameter.Modulations.Amplitude);
            VoiceFXModulationSourcePanel modulationPanelPitch = GetModulationSourcePanel(VoiceFXParameter.Modulations.Pitch);
            VoiceFXModulationSourcePanel modulationPanelNoisiness = GetModulationSourcePanel(VoiceFXParameter.Modulations.Noisiness);
            modulationPanelAmplitude.Width = 83;
            modulationPanelPitch.Width = 53;
            modulationPanelNoisiness.Width = 82;
            // Modulation panels are packed right to left from the button with 3-pixel gaps: with
            // ContentsPanelWidth 600 the button is at 581, Noisiness at 496, Pitch at 440 and
            // Amplitude at 354.
            modulationPanelNoisiness.Left = btnSettings.Left - (modulationPanelNoisiness.Width + 3);
            modulationPanelPitch.Left = modulationPanelNoisiness.Left - (modulationPanelPitch.Width + 3);
            modulationPanelAmplitude.Left = modulationPanelPitch.Left - (modulationPanelAmplitude.Width + 3);

            m_waveFileSelector = GetWaveFileSelector();
            m_waveFileSelector.Location = this.TitleLabelLeftBottom;
            // The selector fills the space from the title's left edge to 6 pixels before the
            // Amplitude panel.
            m_waveFileSelector.Width = modulationPanelAmplitude.Left - 6 - TitleLabelLeftBottom.X;
            m_waveFileSelector.WaveFileChanged += m_waveFileSelector_WaveFileChanged;

            m_pnlWaveform = new VoiceFXWaveformPanel()
            {
                Top = m_waveFileSelector.Bottom + 6,
                Left = m_waveFileSelector.Left,
                AllowDrop = true,
                TypeOfEffectPanel = this.GetType(),
                BackColor = VoiceFXEffectPanelBase.BACKGROUND_DARK
            };
            m_pnlWaveform.DragEnter += m_pnlWaveform_DragEnter;
            m_pnlWaveform.DragDrop += m_pnlWaveform_DragDrop;

            GameSynthVoiceFXSliderPanel gainSliderPanel = GetRandomRangeSlider("Gain");
            GameSynthVoiceFXSliderPanel pitchSliderPanel = GetRandomRangeSlider("Tuning");
            // Both sliders share a column 203 pixels in from the right edge of the content area.
            gainSliderPanel.Left = pitchSliderPanel.Left = ContentsPanelWidth - 203;
            gainSliderPanel.Top = m_pnlWaveform.Top;
            pitchSliderPanel.Top = gainSliderPanel.Bottom + 6;

            // The waveform spans the height of both sliders and the width up to 6 pixels before
            // their column.
            m_pnlWaveform.Height = pitchSliderPanel.Bottom - gainSliderPanel.Top;
            m_pnlWaveform.Width = gainSliderPanel.Left - 6 - TitleLabelLeftBottom.X;

            GameSynthVoiceFXCheckBox checkBoxReverse = GetCheckBox("Reverse", 69);
            checkBoxReverse.Top = m_pnlWaveform.Bottom + 6;
            checkBoxReverse.Left = m_pnlWaveform.Left;

            return new Control[] { m_waveFileSelector, modulationPanelAmplitude, modulationPanelPitch, modulationPanelNoisiness, 
                btnSettings, m_pnlWaveform, gainSliderPanel, pitchSliderPanel, checkBoxReverse };
        }

        /// <summary>
        /// Resets the parameters to their default value.
        /// </summary>
        public override void ResetParameters()
        {
            // Close the settings form first so we can update the components that it contains properly.
            CloseSettingsForm();
            // Layout is suspended while every control is reset, then resumed once.
            this.SuspendLayout();

            // Reset the sliders.
            foreach (Control control in this.m_pnlInnerContents.Controls)
            {
                // Only sliders and check boxes are reset; other controls in the inner panel keep
                // their state.
                if (control is GameSynthVoiceFXSliderPanel)
                {
                    ResetSlider((GameSynthVoiceFXSliderPanel)control);
                }
                else if (control is GameSynthVoiceFXCheckBox)
                {
                    ResetCheckBox((GameSynthVoiceFXCheckBox)control);
                }
            }
            this.ResumeLayout();

            // Other 
            VoiceFXInput input = this.EffectInstance.Effect as VoiceFXInput;
            if (input != null)
            {
                // These analysis thresholds and sensitivities have no control on this panel and
                // are set to fixed values.
                input.Parameters["AmplitudeNoiseThreshold"].Value = 0.001f;
                input.Parameters["NoisinessNoiseThreshold"].Value = 0.001f;
                input.Parameters["NoisiessSensitivity"].Value = 1f;
                input.Parameters["PitchNoiseThreshold"].Value = 0.001f;
                input.Parameters["PitchSensitivity"].Value = 0.99f;

                // The form's sliders are reloaded after the parameters change, so a form that was
                // already created shows the new values.
                if (m_settingsForm != null)
                {
                    m_settingsForm.ResetSliders();
                }
            }

            this.Refresh();
        }

        protected override string GetSamplePlaybackUserData()
        {
            // Every instance returns the same fixed string.
            return "VoiceFXInputSamplePlayback";
        }

        /// <summary>
        /// Closes the settings form.
        /// </summary>
        public void CloseSettingsForm()
        {
            if (m_settingsForm != null)
            {
                // Hides rather than disposes, so the next click on the settings button reuses the
                // same form at its last position.
                m_settingsForm.Visible = false;
            }
        }

        /// <summary>
        /// Gets the volume control for this instance.
        /// </summary>
        public IACMPControl GetMpAcSlider()
        {
            // Returns the first slider bound to "Gain", or null if there is none, for example
            // before the content controls exist.
            foreach (Control control in this.m_pnlInnerContents.Controls)
            {
                GameSynthVoiceFXSliderPanel sliderPanel = control as GameSynthVoiceFXSliderPanel;
                if (sliderPanel != null)
                {
                    if (sliderPanel.ParameterName == "Gain")
                    {
                        return sliderPanel;
                    }
                }
            }

            return null;
        }

        #region Private Methods

        /// <summary>
        /// Gets a modulation source panel.
        /// </summary>
        private VoiceFXModulationSourcePanel GetModulationSourcePanel(VoiceFXParameter.Modulations modulation)
        {
            VoiceFXModulationSourcePanel modulationSourcePanel = new VoiceFXModulationSourcePanel()
            {
                Top = TitleLabelLeftBottom.Y,
                TabStop = false,
                Height = 22
            };

            // The panel's label is the enum member's name, so Modulations.Pitch shows as "Pitch".
            modulationSourcePanel.SetData(Enum.GetName(typeof(VoiceFXParameter.Modulations), modulation), modulation, null);

            return modulationSourcePanel;
        }

        /// <summary>
        /// Assign the file path to the wave file selector and sample manager.
        /// </summary>
        /// <param name="path"></param>
        private void AssignFilePath(string path)
        {
            m_waveFileSelectorLock = true;

            // For some reason the file selector does not update until the control gets focus, this fixes that issue.
            m_waveFileSelector.WaveFilePath = path;
            m_waveFileSelectorLock = false;

            // The parameter, the waveform name and the waveform image are updated after the
            // selector, all from the same path.
            this.EffectInstance.Effect.Parameters["Sample"].Value = path;
            m_pnlWaveform.FileName = path;
            VoiceFXInput input = this.EffectInstance.Effect as VoiceFXInput;
            // The waveform is drawn from the file manager's audio for this path.
            m_pnlWaveform.RefreshWaveform(input.WAVFileManager.GetCurrentAudioFile(path));
            
            // Every assignment, the empty path included, marks the patch modified.
            Globals.Patch.IsModified = true;

            RaiseFilePathChanged();
        }   

        /// <summary>
        /// Resets the file path in the wave selector and sample manager. Called when there is and error loading the sample from the file path.
        /// </summary>
        public void ResetFilePath()
        {
            VoiceFXInput input = this.EffectInstance.Effect as VoiceFXInput;
            // Writes the file manager's current path back everywhere the new path had been
            // written.
            string currentPath = input.WAVFileManager.CurrentPath;

            m_waveFileSelectorLock = true; // For some reason the file selector does not update until the control gets focus, this fixes that issue.
            m_waveFileSelector.WaveFilePath = currentPath;
            // After the locked assignment the selector rechecks its path.
            m_waveFileSelector.CheckWaveFilePath();
            m_waveFileSelectorLock = false;

            this.EffectInstance.Effect.Parameters["Sample"].Value = currentPath;
            m_pnlWaveform.FileName = currentPath;
            m_pnlWaveform.RefreshWaveform(input.WAVFileManager.WaveFile);

            Globals.Patch.IsModified = true;

            RaiseFilePathChanged();
        }

        /// <summary>
        /// Check that the header is valid.
        /// </summary>
        private string CheckAudioHeader(string path)
        {
            // An empty path clears the sample and skips the header check.
            if (path == string.Empty)
            {
                return path;
            }

            string errorHeader, errorMessage;
            // The check returns true on error and fills in the message box text and title.
            bool error = WAVFileManager.CheckAudioHeader(path, out errorMessage, out errorHeader);

            if (error)
            {
                GameSynthMessageBox.Show(this, errorMessage, errorHeader, GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                // A rejected file becomes an empty path, so the sample is cleared rather than left
                // pointing at the bad file.
                return String.Empty;
            }
            else
            {
                return path;
            }
        }

        /// <summary>
        /// Open the settings form.
        /// </summary>
        private void btnSettings_Click(object sender, EventArgs e)
        {
            if (m_settingsForm == null)
            {
                // Creation and placement happen only once; later clicks keep the form where it
                // was.
                m_settingsForm = new VoiceFXInputSettingsForm(this.EffectInstance.Effect as VoiceFXInput);
                m_settingsForm.StartPosition = FormStartPosition.Manual;
                m_settingsForm.VisibleChanged += m_settingsForm_VisibleChanged;

                // Position the form over the button that was clicked.
                Control control = (Control)sender;
                // Centers the form on the button: a converted button location of (500, 300) with a
                // 16 by 16 button and a 200 by 100 form gives (408, 258).
                Point loc = this.PointToScreen(control.Location);
                int posx = loc.X + (control.Width / 2);
                posx -= m_settingsForm.Width / 2;

                int posy = loc.Y + (control.Height / 2);
                posy -= m_settingsForm.Height / 2;

                m_settingsForm.Location = new Point(posx, posy);
            }

            // A hidden form is shown owned by this panel; a visible one is only brought to the
            // front.
            if (!m_settingsForm.Visible)
            {
                m_settingsForm.Show(this);
            }
            else
            {
                m_settingsForm.BringToFront();
            }
        }

        private void m_waveFileSelector_WaveFileChanged(WhooshEditorWaveFileSelector sender)
        {
            // Changes caused by this panel's own writes are skipped while the lock is set.
            if (!m_waveFileSelectorLock)
            {
                this.FileName = sender.WaveFilePath;
            }
        }

        /// <summary>
        /// Called when something is dragged into the waveform panel.
        /// </summary>
        private void m_pnlWaveform_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts exactly one dropped file whose extension, compared in lower case, is one of
            // the listed audio types; anything else keeps the default no-drop effect.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] paths = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (paths.Length == 1)
                {
                    string[] audioFileExt = { ".aif", ".aiff", ".flac", ".mp3", ".ogg", ".wav" };
                    string fileExt = Path.GetExtension(paths[0]).ToLower();
                    if (audioFileExt.Contains(fileExt))
                    {
                        // Copy is offered only if the drag source allows it.
                        e.Effect = e.AllowedEffect & DragDropEffects.Copy;
                    }
                }
            }
        }

        private void m_pnlWaveform_DragDrop(object sender, DragEventArgs e)
        {
            // The drop is handled only if DragEnter granted Copy, and the path still goes through
            // the FileName setter and its header check.
            if (e.Effect == DragDropEffects.Copy)
            {
                string[] paths = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (paths.Length == 1)
                {
                    this.FileName = paths.First();
                }
            }
        }

        private void m_settingsForm_VisibleChanged(object sender, EventArgs e)
        {
            // Only hiding the form triggers the reordering.
            if (!m_settingsForm.Visible)
            {
                // Make sure that parent form is placed over all other forms, othwerwise the wave form may appear over (or cover) the parent form.
                // NOTE: This hack was found at: http://stackoverflow.com/questions/7185284/wpf-xaml-when-closing-my-window-the-main-window-opens-behind-other-windows
                this.Parent.Parent.BringToFront();
            }
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Name = "VoiceFXInputPanel";
            this.ResumeLayout(false);
        }
    }
}
