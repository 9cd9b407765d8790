/*
 * Shows the mixer effect's controls: a sample file selector with a looping checkbox beside it, a
 * waveform preview that accepts a dropped audio file, and gain and tuning sliders. A file path can
 * come from the selector, from a drop onto the waveform, or from the effect's stored "Sample"
 * parameter. Each of them goes through the FileName setter, which checks the file's audio header
 * and then passes the result to AssignFilePath. AssignFilePath writes the path into the selector,
 * the parameter and the waveform, marks the patch modified and raises the path-changed event. A
 * lock flag stops the selector's own change event from feeding the path back in while this code
 * sets it.
 */
namespace GameSynth.Controls.Editor.HelperControl.VoiceFXHelper.Parameters
{
    using GameSynth.Data.Patches.VoiceFX;
    using GameSynth.Properties;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// The <see cref="VoiceFXMixer"/> effect panel.
    /// </summary>
    [VoiceFXEffectPanel(typeof(VoiceFXMixer))]
    public class VoiceFXMixerPanel : VoiceFXEffectPanelBase, IVoiceFXFilePathResettable
    {
        /// <summary>
        /// Shared by every mixer panel; the static constructor starts it at the configured audio
        /// assets path, and each non-empty selector path replaces it with that file's directory.
        /// </summary>
        private static string m_s_folderLocation = string.Empty;

        /// <summary>
        /// Counts panels created in this process; each constructor takes the current value and then
        /// increments it, so the first panel gets id 0.
        /// </summary>
        private static uint m_s_count = 0;

        /// <summary>
        /// Set to true only while this code writes the selector's path, so that a WaveFileChanged
        /// raised by that write does not call FileName again.
        /// </summary>
        private bool m_waveFileSelectorLock = false;
        private WhooshEditorWaveFileSelector m_waveFileSelector;
        private VoiceFXWaveformPanel m_pnlWaveform;

        private readonly uint m_id;

        private IContainer components;

        static VoiceFXMixerPanel()
        {
            m_s_folderLocation = Globals.Settings.AudioAssetsPath;
        }

        /// <summary>
        /// A path that fails the header check becomes an empty string and is still assigned, which
        /// clears the sample rather than keeping the old one.
        /// </summary>
        public string FileName
        {
            set { this.AssignFilePath(this.CheckAudioHeader(value)); }
        }

        /// <summary>
        /// Pushes one path to every consumer in turn: selector first, under the lock, then the
        /// effect parameter, then the waveform, and last the patch modified flag and the change
        /// event.
        /// </summary>
        private void AssignFilePath(string path)
        {
            m_waveFileSelectorLock = true;
            m_waveFileSelector.WaveFilePath = path;
            m_waveFileSelectorLock = false;

            var effect = this.EffectInstance.Effect as VoiceFXMixer;

            effect.Parameters["Sample"].Value = path;

            m_pnlWaveform.FileName = path;
            // The waveform is drawn from the audio file the effect's file manager returns for this
            // path.
            m_pnlWaveform.RefreshWaveform(effect.WAVFileManager.GetCurrentAudioFile(path));

            Globals.Patch.IsModified = true;
            RaiseFilePathChanged();
        }

        /// <summary>
        /// Resets the internal file path to the path that was last selected in the panel (not the current patch path).
        /// </summary>
        public void ResetFilePath()
        {
            var effect = this.EffectInstance.Effect as VoiceFXMixer;
            // Takes the path from the file manager's current path, not from the "Sample"
            // parameter, so a value written elsewhere is overwritten.
            var path = effect.WAVFileManager.CurrentPath;

            m_waveFileSelectorLock = true;
            m_waveFileSelector.WaveFilePath = path;
            // Unlike AssignFilePath, this also asks the selector to check the restored path.
            m_waveFileSelector.CheckWaveFilePath();
            m_waveFileSelectorLock = false;

            this.EffectInstance.Effect.Parameters["Sample"].Value = path;

            m_pnlWaveform.FileName = path;
            // Redraws from the manager's currently held wave file, without a lookup by path.
            m_pnlWaveform.RefreshWaveform(effect.WAVFileManager.WaveFile);

            Globals.Patch.IsModified = true;
            RaiseFilePathChanged();
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="effectInstance">The effect instance to wrap.</param>
        public VoiceFXMixerPanel(VoiceFXEffectInstance effectInstance) : base(effectInstance)
        {
            this.InitializeComponent();

            // Post-increment: for example, with the counter at 3 this panel gets id 3 and the next
            // panel gets 4.
            m_id = m_s_count++;
        }

        protected override Image GetIcon()
        {
            return Resources.GS_VoiceFX_EP_Icon_Mixer;
        }

        protected override Control[] GetSpecificContentControls()
        {
            // build controls

            m_waveFileSelector = this.GetWaveFileSelector();
            // The selector sits directly under the title, and the other controls are placed
            // relative to it.
            m_waveFileSelector.Location = this.TitleLabelLeftBottom;
            m_waveFileSelector.Width = 400;
            m_waveFileSelector.WaveFileChanged += m_waveFileSelector_WaveFileChanged;

            // The waveform starts 6 px below the selector; its width and height are set once the
            // sliders are placed.
            m_pnlWaveform = new VoiceFXWaveformPanel { Top = m_waveFileSelector.Bottom + 6, Left = m_waveFileSelector.Left, AllowDrop = true, BackColor = BACKGROUND_DARK, TypeOfEffectPanel = this.GetType() };
            m_pnlWaveform.DragEnter += m_pnlWaveform_DragEnter;
            m_pnlWaveform.DragDrop += m_pnlWaveform_DragDrop;
            m_pnlWaveform.Paint += m_pnlWaveform_Paint;

            var gainCtrl = GetRandomRangeSlider("Gain");
            var tHashCtrl = GetRandomRangeSlider("Tuning");

            // Both sliders share one column 203 px in from the right edge of the contents area.
            gainCtrl.Left = tHashCtrl.Left = this.ContentsPanelWidth - 203;

            gainCtrl.Top = m_pnlWaveform.Top;
            tHashCtrl.Top = gainCtrl.Bottom + 6;

            // The waveform spans both sliders vertically, from the top of gain to the bottom of
            // tuning.
            m_pnlWaveform.Height = tHashCtrl.Bottom - gainCtrl.Top;
            // Fills the space left of the slider column with a 6 px gap; for example, with a
            // contents width of 700 and a title x of 10, the sliders sit at 497 and the waveform
            // width is 497 - 6 - 10 = 481.
            m_pnlWaveform.Width = gainCtrl.Left - 6 - this.TitleLabelLeftBottom.X;

            var enableLoopCheckbox = GetCheckBox("Looping", 66);
            // Bottom-aligns the checkbox with the selector and places it 6 px to the right.
            enableLoopCheckbox.Top = m_waveFileSelector.Bottom - enableLoopCheckbox.Height;
            enableLoopCheckbox.Left = m_waveFileSelector.Right + 6;

            // fill controls

            this.FileName = this.EffectInstance.Effect.Parameters["Sample"].Value.ToString();

            // add controls

            return new Control[]
            {
                m_waveFileSelector,
                enableLoopCheckbox,
                m_pnlWaveform,
                gainCtrl,
                tHashCtrl
            };
        }

        public override VoiceFXParameter GetWaveformReadParameter()
        {
            // The waveform is read from the "Sample" parameter.
            return this.EffectInstance.Effect.Parameters["Sample"] as VoiceFXParameter;
        }

        protected override void OnLoad(EventArgs e)
        {
            // Labels are set up before the base load logic runs.
            GUIUtils.SetUpLabels(this.Controls, null);

            base.OnLoad(e);
        }

        protected override string GetSamplePlaybackUserData()
        {
            return "VoiceFXMixerSamplePlayback";
        }

        private string CheckAudioHeader(string path)
        {
            // An empty path skips the header check and is accepted as is.
            if (path == string.Empty) { return path; }

            string caption;
            string message;
            // A true result means the header was rejected: the error message is shown and an empty
            // path is returned.
            if (AudioUtils.WAVFileManager.CheckAudioHeader(path, out message, out caption))
            {
                GameSynthMessageBox.Show(this, message, caption, GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                return string.Empty;
            }
            else { return path; }
        }

        /// <summary>
        /// The lock only suppresses feeding the path back in; the shared folder is still updated
        /// while it is set.
        /// </summary>
        private void m_waveFileSelector_WaveFileChanged(WhooshEditorWaveFileSelector sender)
        {
            if (!m_waveFileSelectorLock)
            {
                this.FileName = sender.WaveFilePath;
            }

            if (sender.WaveFilePath != string.Empty)
            {
                m_s_folderLocation = Path.GetDirectoryName(sender.WaveFilePath);
            }
        }

        private void m_pnlWaveform_DragEnter(object sender, DragEventArgs e)
        {
            // Only file-list drags are considered; for anything else the drop effect keeps its
            // default, so the drop is refused.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);

                // Exactly one file is accepted; a drag of several files is refused.
                if (files.Length == 1)
                {
                    // The extension is lower-cased so that ".WAV" matches ".wav".
                    var extension = Path.GetExtension(files[0]).ToLower();
                    string[] supportedFormats = new string[] { ".aif", ".aiff", ".flac", ".mp3", ".ogg", ".wav" };

                    if (supportedFormats.Contains(extension))
                    {
                        // Grants Copy only if the source allows it; otherwise the result is None.
                        e.Effect = e.AllowedEffect & DragDropEffects.Copy;
                    }
                }
            }
        }

        private void m_pnlWaveform_DragDrop(object sender, DragEventArgs e)
        {
            // Proceeds only when DragEnter granted Copy, that is, for a single file with a
            // supported extension.
            if (e.Effect == DragDropEffects.Copy)
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);

                if (files.Length == 1)
                {
                    // The dropped file goes through the same header check as a path picked in the
                    // selector.
                    this.FileName = files[0];
                }
            }
        }

        private void m_pnlWaveform_Paint(object sender, PaintEventArgs e)
        {
            // Draws the disabled overlay over the waveform area.
            this.DrawCurveGraphDisabled(m_pnlWaveform, e);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, then lets the base class release the rest.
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
            this.Name = "VoiceFXMixerPanel";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
