/*
 * Shows one string parameter as a framed, borderless text box, with an optional browse button and
 * an optional play button. Setup picks the mode from the StringType. Plain text and keypad entry
 * keep the box editable and drop the browse button. Path types make the box read-only and wire the
 * browse button to a file-open, file-save or folder dialog, whose result is written into the box.
 * Every change to the text, typed or picked, first stops a preview this panel owns and then raises
 * the panel's TextChanged. The play button exists only after AddPlayButton. Its clicks cut off a
 * running synth before raising PlayButtonClick, and the global playback UserData, compared with
 * ParameterName or Tag, shows whether the current preview belongs to this panel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Microsoft.WindowsAPICodePack.Dialogs;

using GameSynth.Data;

namespace GameSynth.Controls.Editor
{
    public class GameSynthStringPanel : UserControl
    {
        /// <summary>
        /// Handler for the panel's notifications; it passes the panel itself, so one handler can
        /// serve many panels and read ParameterName or Text from the sender.
        /// </summary>
        public delegate void GameSynthTextPanelEventHandler(GameSynthStringPanel sender);

        /// <summary>
        /// Handler that answers yes or no; CancelFileRead uses it, and a true answer stops the
        /// open-file dialog from being shown.
        /// </summary>
        public delegate bool GameSynthTextPanelGetBooleanEventHandler(GameSynthStringPanel sender);

        /// <summary>
        /// Raised after the inner text box changes, whether by typing, by a dialog pick or through
        /// the Text property; it is separate from the inherited Control event of the same name.
        /// </summary>
        public event GameSynthTextPanelEventHandler TextChanged;

        /// <summary>
        /// Raised on every play button click, including those sent by StopSound and by
        /// OnEnabledChanged when the panel is disabled during its own preview.
        /// </summary>
        public event GameSynthTextPanelEventHandler PlayButtonClick;

        /// <summary>
        /// Asked before the open-file dialog appears; with several subscribers only the value
        /// returned by the last one counts.
        /// </summary>
        public event GameSynthTextPanelGetBooleanEventHandler CancelFileRead;

        /// <summary>
        /// Forwards to the inner text box, so setting a different value raises TextChanged and
        /// stops this panel's preview just as typing does.
        /// </summary>
        public override string Text
        {
            get
            {
                return m_textBox.Text;
            }
            set
            {
                m_textBox.Text = value;
            }
        }

        /// <summary>
        /// Set only by Setup; it is one of the two keys compared with the playback UserData to
        /// recognise this panel's preview.
        /// </summary>
        public string ParameterName
        {
            get
            {
                return m_parameterName;
            }
        }

        private string m_parameterName = string.Empty;

        /// <summary>
        /// Decides the dialog wiring in Setup and which check the file-open handler runs on the
        /// chosen file.
        /// </summary>
        private StringType m_type;

        /// <summary>
        /// Null until AddPlayButton creates it, so the play-button methods need that call first.
        /// </summary>
        private GameSynthButton m_btnPlay;

        /// <summary>
        /// Applied to the open and save dialogs only when non-empty.
        /// </summary>
        public string FileFilter { get; set; }

        public string FileDialogTitle { get; set; }

        /// <summary>
        /// Starting folder for the file dialogs, used only when the text box is empty and the
        /// folder exists on disk.
        /// </summary>
        public string FileDialogInitialDirectry { get; set; }

        /// <summary>
        /// Setup is not called here, so the browse button has no click handler and the box stays
        /// editable until Setup runs.
        /// </summary>
        public GameSynthStringPanel()
        {
            InitializeComponent();

            this.DoubleBuffered = true;

            m_textBox.BackColor = Colors.COLOR_TEXT_BOX_BACK;
            m_textBox.ForeColor = Color.Black;

            m_textBox.TextChanged += m_textBox_TextChanged;

            GUIUtils.SetUpLabels(this.Controls, null);
        }

        public GameSynthStringPanel(string parameterName, StringType type)
        {
            InitializeComponent();

            this.DoubleBuffered = true;

            m_textBox.BackColor = Colors.COLOR_TEXT_BOX_BACK;
            m_textBox.ForeColor = Color.Black;

            m_textBox.TextChanged += m_textBox_TextChanged;

            // Setup must follow InitializeComponent because it removes or rewires the controls
            // created there.
            Setup(parameterName, type);

            GUIUtils.SetUpLabels(this.Controls, null);
        }

        /// <summary>
        /// The text box has no border, so the panel draws a one-pixel frame just outside it: with
        /// the box at (3,3) size 125x15 the rectangle is (2,2) size 126x16, and DrawRectangle,
        /// covering width+1 pixels, frames x 2 and 128 around the box's pixels 3 to 127.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rect = Rectangle.Empty;
            rect.X = m_textBox.Left - 1;
            rect.Y = m_textBox.Top - 1;
            rect.Width = m_textBox.Width + 1;
            rect.Height = m_textBox.Height + 1;
            using (Pen pen = new Pen(Colors.COLOR_TEXT_BOX_FRAME))
            {
                e.Graphics.DrawRectangle(pen, rect);
            }
            base.OnPaint(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // Any preview this panel owns is stopped when the panel becomes disabled.
            // PerformClick does nothing on a disabled control, so the click handler is called directly.
            if (!this.Enabled && IsPlayingOwnPreview())
            {
                m_btnPlay_Click(m_btnPlay, EventArgs.Empty);
            }
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// Places the play button right of the browse button and makes room by narrowing the text
        /// box.
        /// </summary>
        public void AddPlayButton()
        {
            m_btnPlay = new GameSynthButton();
            m_btnPlay.Kind = GameSynthButton.ButtonKind.UserSetting;
            m_btnPlay.ForeDisabledImage = Properties.Resources.GSBTN_Playback16x16_Disabled;
            m_btnPlay.ForeHotImage = Properties.Resources.GSBTN_Playback16x16_Hot;
            m_btnPlay.ForeNomalImage = Properties.Resources.GSBTN_Playback16x16_Normal;
            m_btnPlay.ForePressedImage = Properties.Resources.GSBTN_Playback16x16_Pressed;
            m_btnPlay.Size = m_button.Size;
            m_btnPlay.Top = m_button.Top;
            m_btnPlay.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // Stays disabled until ChangePlayButtonEnable(true).
            m_btnPlay.Enabled = false;
            m_btnPlay.FocusedRectanglePadding = new Padding(2, 2, 5, 5);
            m_btnPlay.Click += m_btnPlay_Click;

            // With the initial sizes the box shrinks from 125 to 106 and ends at x 109, the browse
            // button moves to x 115, and the play button starts at x 134 and ends at the panel's
            // 150-pixel edge.
            m_textBox.Width -= m_button.Size.Width + 3;
            m_button.Left = m_textBox.Right + 6;
            m_btnPlay.Left = m_button.Right + 3;

            this.Controls.Add(m_btnPlay);
        }

        /// <summary>
        /// Requires AddPlayButton to have run.
        /// </summary>
        public void ChangePlayButtonEnable(bool enable)
        {
            m_btnPlay.Enabled = enable;
        }

        /// <summary>
        /// Switches between the playback and stop icon sets; Invoke runs the change on the
        /// control's UI thread and waits, so callers on other threads can use it.
        /// </summary>
        public void SetPlayButtonImages(bool setPlayback)
        {
            this.Invoke((MethodInvoker)delegate
            {
                if (setPlayback)
                {
                    m_btnPlay.ForeDisabledImage = Properties.Resources.GSBTN_Playback16x16_Disabled;
                    m_btnPlay.ForeHotImage = Properties.Resources.GSBTN_Playback16x16_Hot;
                    m_btnPlay.ForeNomalImage = Properties.Resources.GSBTN_Playback16x16_Normal;
                    m_btnPlay.ForePressedImage = Properties.Resources.GSBTN_Playback16x16_Pressed;
                }
                else
                {
                    m_btnPlay.ForeDisabledImage = Properties.Resources.GSBTN_Stop16x16_Disabled;
                    m_btnPlay.ForeHotImage = Properties.Resources.GSBTN_Stop16x16_Hot;
                    m_btnPlay.ForeNomalImage = Properties.Resources.GSBTN_Stop16x16_Normal;
                    m_btnPlay.ForePressedImage = Properties.Resources.GSBTN_Stop16x16_Pressed;
                }

                // When the pointer is already over the button, the hot image of the new set is
                // applied at once, and Refresh then repaints immediately.
                if (m_btnPlay.ClientRectangle.Contains(m_btnPlay.PointToClient(Control.MousePosition)))
                {
                    m_btnPlay.Image = m_btnPlay.ForeHotImage;
                }
                m_btnPlay.Refresh();
            });
        }

        /// <summary>
        /// Configures the panel for one parameter and input kind.
        /// </summary>
        public void Setup(string parameterName, StringType type)
        {
            m_parameterName = parameterName;
            m_type = type;

            if (type == StringType.Text || type == StringType.Keypad)
            {
                this.Controls.Remove(m_button);
                // Without the browse button, the box takes the full width minus 6, keeping its
                // 3-pixel offset on both sides; a 150-pixel panel gives 144.
                m_textBox.Width = this.Width - 6;

                if (type == StringType.Keypad)
                {
                    // Only Keypad filters keystrokes; Text accepts any character.
                    m_textBox.KeyPress += m_textBox_KeyPress;
                }
            }
            else
            {
                // Path types are set only through the dialogs, so typing is blocked.
                m_textBox.ReadOnly = true;
                switch (type)
                {
                    case StringType.FileReadPath:
                    case StringType.WaveFileReadPath:
                    case StringType.PatchFileReadPath:
                        // The three read kinds share one handler, which branches on m_type for the
                        // patch and wave checks.
                        m_button.Click += m_button_Click_FileRead;
                        break;
                    case StringType.FileWritePath:
                        m_button.Click += m_button_Click_FileWrite;
                        break;
                    case StringType.FolderPath:
                        m_button.Click += m_button_Click_SelectFolder;
                        break;
                }
            }
        }

        /// <summary>
        /// Stops only a preview this panel started, by clicking the play button so the stop goes
        /// through PlayButtonClick like a user click; PerformClick has no effect while the button
        /// is disabled.
        /// </summary>
        public void StopSound()
        {
            if (IsPlayingOwnPreview())
            {
                m_btnPlay.PerformClick();
            }
        }

        /// <summary>
        /// True while the engine plays back a preview that this panel started.
        /// </summary>
        private bool IsPlayingOwnPreview()
        {
            // A match on either the parameter name or the Tag counts as this panel's preview.
            return Globals.Playback.EngineMode == Playback.Mode.PlayBack &&
                (Globals.Playback.UserData.Equals(this.ParameterName) ||
                 Globals.Playback.UserData.Equals(this.Tag));
        }

        private void m_textBox_TextChanged(object sender, EventArgs e)
        {
            // This panel's preview is stopped before subscribers see the new text.
            this.StopSound();
            if (TextChanged != null)
            {
                TextChanged(this);
            }
        }

        private void m_textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Allowed are digits, whitespace, '.', '#', '*' and control characters, the last so
            // Backspace and clipboard shortcuts keep working; anything else, such as 'a' or '-',
            // is swallowed by setting Handled.
            if (!(
                char.IsNumber(e.KeyChar) ||
                char.IsWhiteSpace(e.KeyChar) ||
                e.KeyChar == '.' ||
                e.KeyChar == '#' ||
                char.IsControl(e.KeyChar) ||
                e.KeyChar == '*'))
            {
                e.Handled = true;
            }
        }

        private void m_button_Click_FileRead(object sender, EventArgs e)
        {
            // Stops this panel's preview before anything else, then lets CancelFileRead
            // subscribers veto the dialog.
            this.StopSound();
            if (CancelFileRead != null && CancelFileRead(this))
            {
                return;
            }

            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Multiselect = false;
                if (FileFilter != null && FileFilter != string.Empty)
                {
                    dlg.Filter = FileFilter;
                    // FilterIndex is 1-based, so this selects the first filter pair.
                    dlg.FilterIndex = 1;
                }
                if (FileDialogTitle != null && FileDialogTitle != string.Empty)
                {
                    dlg.Title = FileDialogTitle;
                }
                // The current path's folder wins over FileDialogInitialDirectry; a text of
                // C:\Sounds\kick.wav opens the dialog in C:\Sounds.
                if (m_textBox.Text != string.Empty)
                {
                    dlg.InitialDirectory = System.IO.Path.GetDirectoryName(m_textBox.Text);
                }
                else
                {
                    if (FileDialogInitialDirectry != null &&
                        FileDialogInitialDirectry != string.Empty &&
                        Directory.Exists(FileDialogInitialDirectry))
                    {
                        dlg.InitialDirectory = FileDialogInitialDirectry;
                    }
                }
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // The file is checked only after the user confirms; a rejected file shows the
                    // reason and returns before the text box is touched, so no TextChanged is
                    // raised.
                    if (m_type == StringType.PatchFileReadPath)
                    {
                        string reason = "";
                        if (!XmlUtils.IsValidPatch(dlg.FileName, out reason))
                        {
                            GameSynthMessageBox.Show(
                                reason,
                                "Cannot select this file", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                            return;
                        }
                    }
                    else if (m_type == StringType.WaveFileReadPath)
                    {
                        string detail;
                        string title;
                        // A true result from CheckAudioHeader counts as a rejection here, and
                        // detail becomes the message.
                        if (AudioUtils.WAVFileManager.CheckAudioHeader(dlg.FileName, out detail, out title))
                        {
                            GameSynthMessageBox.Show(
                                detail,
                                "Cannot select this file", GameSynthMessageBox.Buttons.Ok, GameSynthMessageBox.Types.Error);
                            return;
                        }
                    }
                    // Writing the path raises TextChanged through the text box handler.
                    m_textBox.Text = dlg.FileName;
                }
            }
        }

        private void m_button_Click_FileWrite(object sender, EventArgs e)
        {
            // Same dialog setup as the open handler, but with no preview stop, no CancelFileRead
            // check and no check of the file.
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                if (FileFilter != null && FileFilter != string.Empty)
                {
                    dlg.Filter = FileFilter;
                    dlg.FilterIndex = 1;
                }
                if (FileDialogTitle != null && FileDialogTitle != string.Empty)
                {
                    dlg.Title = FileDialogTitle;
                }
                if (m_textBox.Text != string.Empty)
                {
                    dlg.InitialDirectory = System.IO.Path.GetDirectoryName(m_textBox.Text);
                }
                else
                {
                    if (FileDialogInitialDirectry != null &&
                        FileDialogInitialDirectry != string.Empty &&
                        Directory.Exists(FileDialogInitialDirectry))
                    {
                        dlg.InitialDirectory = FileDialogInitialDirectry;
                    }
                }
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    m_textBox.Text = dlg.FileName;
                }
            }
        }

        private void m_button_Click_SelectFolder(object sender, EventArgs e)
        {
            // At 96 DPI the CommonOpenFileDialog, set up by GUIUtils.SetUpCommonOpenFileDialog, is
            // shown; otherwise the FolderBrowserDialog is used.
            if (!GUIUtils.Not96DPI)
            {
                using (CommonOpenFileDialog dlg = new CommonOpenFileDialog())
                {
                    GUIUtils.SetUpCommonOpenFileDialog(dlg, false);
                    if (m_textBox.Text != string.Empty)
                    {
                        // GetDirectoryName of a folder path yields its parent, so a text of
                        // C:\Sounds\Drums opens the picker in C:\Sounds.
                        dlg.InitialDirectory = System.IO.Path.GetDirectoryName(m_textBox.Text);
                    }
                    if (dlg.ShowDialog() == CommonFileDialogResult.Ok)
                    {
                        m_textBox.Text = dlg.FileName;
                    }
                }
            }
            else
            {
                using (FolderBrowserDialog dlg = new FolderBrowserDialog())
                {
                    if (m_textBox.Text != string.Empty)
                    {
                        dlg.SelectedPath = System.IO.Path.GetDirectoryName(m_textBox.Text);
                    }
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        m_textBox.Text = dlg.SelectedPath;
                    }
                }
            }
        }

        /// <summary>
        /// A synth that is playing or fading out is cut off immediately and the patch marked not
        /// playing before PlayButtonClick subscribers run.
        /// </summary>
        private void m_btnPlay_Click(object sender, EventArgs e)
        {
            if (Globals.Playback.EngineMode == Playback.Mode.Synth ||
                Globals.Playback.EngineMode == Playback.Mode.SynthFadeOut)
            {
                Globals.Playback.StopSynth(Playback.StoppingMode.Immediate);
                Globals.Patch.IsPlaying = false;
            }
            if (PlayButtonClick != null)
            {
                PlayButtonClick(this);
            }
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Holds the value; it has no border, so OnPaint supplies its frame.
        /// </summary>
        private System.Windows.Forms.TextBox m_textBox;
        /// <summary>
        /// Browse button; it is removed from the panel for Text and Keypad, and for the path types
        /// Setup wires its Click.
        /// </summary>
        private GameSynthButton m_button;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GameSynthStringPanel));
            this.m_textBox = new System.Windows.Forms.TextBox();
            this.m_button = new GameSynthButton();
            this.SuspendLayout();
            // 
            // m_textBox
            // 
            this.m_textBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.m_textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_textBox.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_textBox.Location = new System.Drawing.Point(3, 3);
            this.m_textBox.Name = "m_textBox";
            this.m_textBox.Size = new System.Drawing.Size(125, 15);
            this.m_textBox.TabIndex = 0;
            // 
            // m_button
            // 
            this.m_button.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.m_button.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_button.FocusedRectanglePadding = new System.Windows.Forms.Padding(2, 2, 5, 5);
            this.m_button.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_button.ForeDisabledImage")));
            this.m_button.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_button.ForeHotImage")));
            this.m_button.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_button.ForeNomalImage")));
            this.m_button.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_button.ForePressedImage")));
            this.m_button.Image = ((System.Drawing.Image)(resources.GetObject("m_button.Image")));
            this.m_button.Kind = GameSynthButton.ButtonKind.Open;
            this.m_button.Location = new System.Drawing.Point(134, 2);
            this.m_button.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.m_button.Name = "m_button";
            this.m_button.Size = new System.Drawing.Size(16, 16);
            this.m_button.TabIndex = 1;
            this.m_button.Text = "gameSynthButton1";
            this.m_button.UseVisualStyleBackColor = false;
            // 
            // GameSynthTextPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.m_button);
            this.Controls.Add(this.m_textBox);
            this.Name = "GameSynthTextPanel";
            this.Size = new System.Drawing.Size(150, 21);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion
    }
}
