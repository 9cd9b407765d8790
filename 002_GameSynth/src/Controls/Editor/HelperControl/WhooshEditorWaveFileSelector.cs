/*
 * Shows a read-only wave file path with a button to pick a .wav file and a play/stop button. The
 * click and text-change handlers are wired in OnLoad, so text changes made before loading neither
 * enable the play button nor raise WaveFileChanged; CheckWaveFilePath resyncs the button without
 * raising the event. Playback itself is left to PlayButtonClick listeners.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using GameSynth.Properties;

using System.IO;

namespace GameSynth.Controls.Editor.HelperControl
{
    public partial class WhooshEditorWaveFileSelector : UserControl, IPlayButtonControl
    {
        public WhooshEditorWaveFileSelector()
        {
            InitializeComponent();
        }

        #region load

        protected override void OnLoad(EventArgs e)
        {
            this.m_txtWaveFilePath.BackColor = Colors.COLOR_TEXT_BOX_BACK;

            this.m_btnSelectWaveFile.Click += this.m_btnSelectWaveFile_Click;
            this.m_btnPlayback.Click += this.m_btnPlayback_Click;

            this.m_txtWaveFilePath.TextChanged += this.m_txtWaveFilePath_TextChanged;

            base.OnLoad(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Draws a 1-pixel frame just outside the borderless text box: with its bounds
            // (1,3,208,15), the rectangle becomes (0,2,209,16), whose right and bottom edges at x
            // 209 and y 18 sit one pixel past the box.
            Rectangle r = this.m_txtWaveFilePath.Bounds;
            r.X--;
            r.Y--;
            r.Width++;
            r.Height++;

            using (Pen borderPen = new Pen(Colors.COLOR_TEXT_BOX_FRAME, 1))
            {
                e.Graphics.DrawRectangle(borderPen, r);
            }
        }
        #endregion

        public string WaveFilePath
        {
            get { return this.m_txtWaveFilePath.Text; }
            set 
            {
                // Assigning the same text raises no TextChanged, so the handler is called directly
                // to refresh the play button and still raise WaveFileChanged.
                if (this.m_txtWaveFilePath.Text == value)
                {
                    this.m_txtWaveFilePath_TextChanged(this.m_txtWaveFilePath, EventArgs.Empty);
                }
                else
                {
                    this.m_txtWaveFilePath.Text = value;
                }
            }
        }

        public void SetPlayButtonImages(bool setPlayback)
        {
            // Invoke needs a window handle, so before the handle exists the call returns without
            // changing any images.
            if (!this.IsHandleCreated)
            {
                return;
            }

            // Runs the image swap synchronously on the thread that owns the control's handle.
            Invoke(((MethodInvoker)(delegate()
            {
                // true selects the play images, false the stop images.
                if (setPlayback)
                {
                    this.m_btnPlayback.ForeDisabledImage = Resources.WEWFS_Play_Disabled;
                    this.m_btnPlayback.ForeHotImage = Resources.WEWFS_Play_Hot;
                    this.m_btnPlayback.ForeNomalImage = Resources.WEWFS_Play_Normal;
                    this.m_btnPlayback.ForePressedImage = Resources.WEWFS_Play_Pressed;
                }
                else
                {
                    this.m_btnPlayback.ForeDisabledImage = Resources.WEWFS_Stop_Disabled;
                    this.m_btnPlayback.ForeHotImage = Resources.WEWFS_Stop_Hot;
                    this.m_btnPlayback.ForeNomalImage = Resources.WEWFS_Stop_Normal;
                    this.m_btnPlayback.ForePressedImage = Resources.WEWFS_Stop_Pressed;
                }

                // Shows the hot image at once if the pointer is over the button; a disabled panel
                // then overrides this with the disabled image.
                if(m_btnPlayback.ClientRectangle.Contains(m_btnPlayback.PointToClient(Control.MousePosition)))
                {
                    this.m_btnPlayback.Image = this.m_btnPlayback.ForeHotImage;
                }

                if (!this.Enabled)
                {
                    this.m_btnPlayback.Image = this.m_btnPlayback.ForeDisabledImage;
                }
            })));
        }
        #region イベントハンドラ

        private void m_btnSelectWaveFile_Click(object sender, EventArgs e)
        {
            using (var ofd = new OpenFileDialog())
            {
                ofd.Filter = "Wave file (*.wav)|*.wav";
                ofd.FilterIndex = 0;
                ofd.Title = "Select a wave file";
                ofd.CheckFileExists = true;
                ofd.Multiselect = false;
                // Starts in the configured audio assets folder, replaced by the current file's
                // folder when a path is already set.
                ofd.InitialDirectory = Globals.Settings.AudioAssetsPath;

                if (this.m_txtWaveFilePath.Text != string.Empty)
                {
                    ofd.InitialDirectory = Path.GetDirectoryName(this.m_txtWaveFilePath.Text);
                }

                DialogResult result = ofd.ShowDialog();

                if (result == DialogResult.OK)
                {
                    // Only an OK result changes the path, which raises TextChanged and then
                    // WaveFileChanged.
                    this.m_txtWaveFilePath.Text = ofd.FileName;
                }
            }
        }

        private void m_btnPlayback_Click(object sender, EventArgs e)
        {
            if (Globals.Playback.EngineMode == Playback.Mode.Synth || Globals.Playback.EngineMode == Playback.Mode.SynthFadeOut)
            {
                // A running or fading synth is stopped immediately and the patch is marked not
                // playing before listeners handle the click.
                Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);

                Globals.Patch.IsPlaying = false;
                
            }

            if (this.PlayButtonClick != null)
            {
                this.PlayButtonClick(this);
            }
        }

        private void m_txtWaveFilePath_TextChanged(object sender, EventArgs e)
        {
            // The play button is usable only while a path is set.
            this.m_btnPlayback.Enabled = this.WaveFilePath != string.Empty;

            if (this.WaveFileChanged != null)
            {
                this.WaveFileChanged(this);
            }
        }

        public delegate void WhooshEditorWaveFileSelectorEventHandler(WhooshEditorWaveFileSelector sender);

        public event WhooshEditorWaveFileSelectorEventHandler WaveFileChanged;

        public event WhooshEditorWaveFileSelectorEventHandler PlayButtonClick;
        #endregion

        public void CheckWaveFilePath()
        {
            // Same enable rule as the text handler, without raising WaveFileChanged.
            this.m_btnPlayback.Enabled = this.WaveFilePath != string.Empty;
        }
    }
}
