/*
 * Shows and edits the application-wide settings held in Globals.Settings: folder paths, tool
 * executable paths, author name, sample rate, default model and three flags. OnLoad fills the
 * controls from Globals.Settings, hooks the browse buttons, and removes the audio-output row,
 * closing the gap it leaves. Browse buttons write only into their read-only text boxes. Only the
 * OK handler copies the control values back into Globals.Settings before closing; Cancel closes
 * without touching them. A shared flag, m_bDisplayingCommonOpenFileDialog, makes every button beep
 * and do nothing while the folder dialog opened by BrowseFileSystemByCommonOpenFileDialog is
 * showing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.IO;
using System.Media;
using GameSynth.Controls;

namespace GameSynth
{
    /// <summary>
    /// Settings dialog on the GameSynthFormBase look. Its layout comes from InitializeComponent and
    /// is then adjusted in OnLoad.
    /// </summary>
    public class SettingsForm : GameSynthFormBase
    {
        #region Private Fields

        /// <summary>
        /// True only while BrowseFileSystemByCommonOpenFileDialog is showing its
        /// CommonOpenFileDialog. Every click handler checks it first, beeps and returns, so no
        /// second dialog, OK or Cancel can run on top of the open one. The FolderBrowserDialog
        /// branch never sets it.
        /// </summary>
        private bool m_bDisplayingCommonOpenFileDialog;

        /// <summary>
        /// Designer component container, released in Dispose when disposing is true.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Every path text box is ReadOnly in the designer, so the browse buttons are the only way
        /// to change a path. m_txtAuthorName is the one editable text box.
        /// </summary>
        private TextBox m_txtAudioAssetsPath;

        private TextBox m_txtDefaultMiddlewareExportPath;

        private Label m_lblDefaultAudioAssetsPath;

        private TextBox m_txtPatchPath;

        private Label m_lblDefaultMiddlewareExportPath;

        private Label m_lblDefaultPatchPath;

        private Label m_lblSampleRate;

        private Label m_lblSampleRateUnit;

        private GameSynthButton m_btnBrowsePatchPath;

        private GameSynthButton m_btnBrowseMiddlewareExportPath;

        private GameSynthButton m_btnBrowseAudioAssets;

        private GameSynthButton m_btnOK;

        private GameSynthButton m_btnCancel;

        private GameSynthComboBox m_cmbSampleRates;

        private GameSynthCheckBox m_chkBypassProjectLauncher;

        private Label m_lblDefaultPictureAssets;

        private TextBox m_txtPictureAssetsPath;

        private GameSynthButton m_btnBrowsePictureAssetsPath;

        private Label m_lblWwiseExecutablePath;

        private TextBox m_txtWwiseExecutablePath;

        private GameSynthButton m_btnBrowseWwiseExecutablePath;

        private Label m_lblAdx2AtomCraftExecutablePath;

        private TextBox m_txtAtomCraftPath;

        private GameSynthButton m_btnBrowseAtomCraftPath;

        private Label m_lblFmodStudioPath;

        private TextBox m_txtFmodStudioExecutablePath;

        private GameSynthButton m_btnBrowseFmodStudioExecutablePath;

        /// <summary>
        /// The audio-output label and combo are built disabled by the designer and then removed
        /// from Controls in OnLoad, so they never appear.
        /// </summary>
        private Label m_lblAudioOutput;

        private GameSynthComboBox m_cmbAudioOutput;

        private Label m_lblDefaultBankPath;

        private TextBox m_txtDefaultBankPath;

        private GameSynthButton m_btnBrowseBankPath;

        private Label m_lblDefaultBinaryExportPath;

        private TextBox m_txtDefaultBinaryExportPath;

        private GameSynthButton m_btnBrowseBinaryExportPath;

        private Label m_lblDefaultAudioRenderingPath;

        private GameSynthButton m_btnBrowseDefaultAudioRenderingPath;

        private TextBox m_txtDefaultAudioRenderingPath;

        private GameSynthCheckBox m_chkAutoPlayPreset;

        private GameSynthCheckBox m_chkModularModuleParameterDisplayMode;

        private GameSynthButton m_btnBrowseReaperExecutablePath;

        private TextBox m_txtReaperExecutablePath;

        private Label m_lblReaperPath;

        private GameSynthButton m_btnBrowseCocosExecutablePath;

        private TextBox m_txtCocosExecutablePath;

        private Label m_lblCocosPath;

        private Label m_lblDefaultModel;
        /// <summary>
        /// Lists "&lt;None&gt;", "&lt;Last Used&gt;" and then each name in Globals.ModelsInfo, in
        /// that order.
        /// </summary>
        private GameSynthComboBox m_cmbDefaultModel;

        private Label m_lblAuthorName;

        private TextBox m_txtAuthorName;

        #endregion

        /// <summary>
        /// All controls are created here. Their values and most event hooks wait until OnLoad.
        /// </summary>
        public SettingsForm()
        {
            InitializeComponent();
        }
        #region Overrides

        /// <summary>
        /// Order matters here. Values are loaded before base.OnLoad raises Load, so subscribers see
        /// filled controls. The row removal runs last, after all controls exist at their designer
        /// positions.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            SetupTextBoxes();

            // Only these two rates are offered. The stored rate is cast to UInt32 and formatted to
            // find its index: 48000 gives "48000" and index 1. A stored rate outside the list
            // gives IndexOf = -1, which leaves the combo with no selection.
            string[] sampleRates = new string[] { "44100", "48000" };
            for (int i = 0; i < sampleRates.Length; i++)
            {
                m_cmbSampleRates.Items.Add(sampleRates[i]);
            }
            m_cmbSampleRates.SelectedIndex = sampleRates.ToList().IndexOf(Convert.ToString((UInt32) Globals.Settings.SampleRate));

            // The two fixed entries always occupy indexes 0 and 1, so model names start at index
            // 2.
            m_cmbDefaultModel.Items.Add("<None>");
            m_cmbDefaultModel.Items.Add("<Last Used>");
            foreach (var modelInfo in Globals.ModelsInfo)
            {
                m_cmbDefaultModel.Items.Add(modelInfo.Name);
            }
            // The loop selects the first entry that compares equal to
            // Globals.Settings.DefaultModel and stops there. With no match, SelectedIndex stays at
            // the designer's -1.
            for (int i = 0; i < m_cmbDefaultModel.Items.Count; i++)
            {
                if (m_cmbDefaultModel.Items[i] == Globals.Settings.DefaultModel)
                {
                    m_cmbDefaultModel.SelectedIndex = i;
                    break;
                }
            }

            // SetupButtons uses += on the browse buttons, so it must run only once per form. A
            // second call would open each dialog twice per click. OK and Cancel are hooked in
            // InitializeComponent instead.
            SetupCheckBoxes();
            SetupButtons();

            // The removed controls keep their bounds, so m_cmbAudioOutput.Bottom is still a valid
            // reference line below.
            Controls.Remove(m_lblAudioOutput);
            Controls.Remove(m_cmbAudioOutput);
            var controlsToMove = new List<Control>();
            foreach (Control c in Controls)
            {
                // OK and Cancel are skipped because they are anchored to the bottom-right.
                // Shrinking Height below moves them up by the same amount.
                if (c != m_cmbAudioOutput && c != m_lblAudioOutput && c.Top > m_cmbAudioOutput.Bottom && c != m_btnOK && c != m_btnCancel)
                {
                    controlsToMove.Add(c);
                }
            }
            // With the designer height of 21, the delta is 27. The sample-rate combo at Y 347 lies
            // below Bottom 342 and moves to 320, filling the removed row.
            var heightDelta = m_cmbAudioOutput.Height + 6;
            foreach (Control c in controlsToMove)
            {
                c.Top = c.Top - heightDelta;
            }
            Height -= heightDelta;
            base.OnLoad(e);
        }

        /// <summary>
        /// The text boxes have BorderStyle None, so this paints their frames on the form surface
        /// behind them.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            foreach (Control c in Controls)
            {
                if (c is TextBox)
                {
                    var r = c.Bounds;
                    // Growing the rectangle by one pixel each way puts the 1-pixel line just
                    // outside the box. A box at (292,10) sized 267x15 gets a frame from (291,9) to
                    // (559,25), while the box covers columns 292–558 and rows 10–24.
                    r.X--; r.Y--; r.Width++; r.Height++;
                    using (var pen = new Pen(Colors.COLOR_TEXT_BOX_FRAME, 1.0f))
                    {
                        e.Graphics.DrawRectangle(pen, r);
                    }
                }
            }
            base.OnPaint(e);
        }

        #endregion
        #region Setup UI

        /// <summary>
        /// Gives every TextBox directly on the form the themed back colour, then copies each stored
        /// string into its box. Nested text boxes are not reached.
        /// </summary>
        private void SetupTextBoxes()
        {
            foreach (Control c in Controls)
            {
                if (c is TextBox)
                {
                    c.BackColor = Colors.COLOR_TEXT_BOX_BACK;
                }
            }

            m_txtPatchPath.Text = Globals.Settings.PatchPath;
            m_txtDefaultBankPath.Text = Globals.Settings.BankPath;
            m_txtDefaultBinaryExportPath.Text = Globals.Settings.BinaryPath;
            m_txtDefaultMiddlewareExportPath.Text = Globals.Settings.MiddlewareExportPath;
            m_txtDefaultAudioRenderingPath.Text = Globals.Settings.AudioExportPath;
            m_txtAudioAssetsPath.Text = Globals.Settings.AudioAssetsPath;
            m_txtPictureAssetsPath.Text = Globals.Settings.PictureAssetsPath;
            m_txtAtomCraftPath.Text = Globals.Settings.AtomCraftPath;
            m_txtFmodStudioExecutablePath.Text = Globals.Settings.FmodStudioPath;
            m_txtWwiseExecutablePath.Text = Globals.Settings.WwisePath;
            m_txtCocosExecutablePath.Text = Globals.Settings.Cocos2dPath;
            m_txtReaperExecutablePath.Text = Globals.Settings.ReaperPath;
            m_txtAuthorName.Text = Globals.Settings.AuthorName;
        }

        /// <summary>
        /// Routes each browse button to its handler. Folder rows go through
        /// BrowseFileSystemByCommonOpenFileDialog, and executable rows open a filtered
        /// OpenFileDialog.
        /// </summary>
        private void SetupButtons()
        {
            m_btnBrowsePatchPath.Click += new EventHandler(m_btnBrowsePatchPath_Click);
            m_btnBrowseBankPath.Click += new EventHandler(m_btnBrowseBankPath_Click);
            m_btnBrowseBinaryExportPath.Click += new EventHandler(m_btnBrowseBinaryExportPath_Click);
            m_btnBrowseMiddlewareExportPath.Click += new EventHandler(m_btnBrowseMiddlewareExportPath_Click);
            m_btnBrowseDefaultAudioRenderingPath.Click += new EventHandler(m_btnBrowseDefaultAudioRenderingPath_Click);
            m_btnBrowseAudioAssets.Click += new EventHandler(m_btnBrowseAudioAssets_Click);
            m_btnBrowsePictureAssetsPath.Click += new EventHandler(m_btnPictureAssetsPath_Click);
            m_btnBrowseAtomCraftPath.Click += new EventHandler(m_btnBrowseAtomCraftPath_Click);
            m_btnBrowseFmodStudioExecutablePath.Click += new EventHandler(m_btnBrowseFmodStudioExecutablePath_Click);
            m_btnBrowseWwiseExecutablePath.Click += new EventHandler(m_btnBrowseWwiseExecutablePath_Click);
            m_btnBrowseCocosExecutablePath.Click += new EventHandler(m_btnBrowseCocosExecutablePath_Click);
            m_btnBrowseReaperExecutablePath.Click += new EventHandler(m_btnBrowseReaperExecutablePath_Click);
        }

        /// <summary>
        /// Copies the three boolean settings into their check boxes. m_btnOK_Click writes them
        /// back.
        /// </summary>
        private void SetupCheckBoxes()
        {
            m_chkAutoPlayPreset.Checked = Globals.Settings.AutoPlayPreset;
            m_chkBypassProjectLauncher.Checked = Globals.Settings.BypassProjectLauncher;
            m_chkModularModuleParameterDisplayMode.Checked = Globals.Settings.IsDisplayModuleParameterInFloatingWindow;
        }
        #endregion
        #region Actions

        /// <summary>
        /// Lets the user pick a folder, starting from the path already in textBox, and writes the
        /// choice back into it. On cancel the text is left as it was. Which dialog appears depends
        /// on GUIUtils.Not96DPI.
        /// </summary>
        private void BrowseFileSystemByCommonOpenFileDialog(TextBox textBox, String title)
        {
            if (!GUIUtils.Not96DPI)
            {
                // A call arriving while the flag is already set does nothing. The click handlers
                // also check the flag before calling.
                if (!m_bDisplayingCommonOpenFileDialog)
                {
                    m_bDisplayingCommonOpenFileDialog = true;
                    using (var cfd = new CommonOpenFileDialog())
                    {
                        // The false argument is passed as is to
                        // GUIUtils.SetUpCommonOpenFileDialog; its meaning is set there.
                        GUIUtils.SetUpCommonOpenFileDialog(cfd, false);

                        cfd.Title = title;
                        cfd.InitialDirectory = textBox.Text;
                        // The default directory is set to the same start folder as the initial
                        // one. An empty text box passes an empty start folder to both.
                        cfd.DefaultDirectory = cfd.InitialDirectory;
                        if (cfd.ShowDialog() == CommonFileDialogResult.Ok)
                        {
                            textBox.Text = cfd.FileName;
                        }
                    }
                    // The flag is cleared only after the dialog is disposed, so the guarded
                    // buttons stay blocked until the dialog has fully closed.
                    m_bDisplayingCommonOpenFileDialog = false;
                } 
            }
            else
            {
                // In this branch the flag is never set. Passing this as owner still makes the
                // dialog modal to the form.
                using (var fbd = new FolderBrowserDialog())
                {
                    fbd.Description = title;
                    fbd.SelectedPath = textBox.Text;
                    if (fbd.ShowDialog(this) == DialogResult.OK)
                    {
                        textBox.Text = fbd.SelectedPath;
                    }
                }
            }
        }

        /// <summary>
        /// This guard, beep and return pattern repeats in every handler below. Only the text box
        /// and title change between the folder handlers.
        /// </summary>
        private void m_btnBrowsePatchPath_Click(object sender, EventArgs e)
        {
            if (m_bDisplayingCommonOpenFileDialog)
            {
                SystemSounds.Beep.Play();
                return;
            }

            BrowseFileSystemByCommonOpenFileDialog(m_txtPatchPath, "Select the default GameSynth patch files folder");
        }

        private void m_btnBrowseBankPath_Click(object sender, EventArgs e)
        {
            if (m_bDisplayingCommonOpenFileDialog)
            {
                SystemSounds.Beep.Play();
                return;
            }

            BrowseFileSystemByCommonOpenFileDialog(m_txtDefaultBankPath, "Select the default GameSynth bank files folder");
        }

        private void m_btnBrowseBinaryExportPath_Click(object sender, EventArgs e)
        {
            if (m_bDisplayingCommonOpenFileDialog)
            {
                SystemSounds.Beep.Play();
                return;
            }

            BrowseFileSystemByCommonOpenFileDialog(m_txtDefaultBinaryExportPath, "Select the default GameSynth binary files folder");
        }

        private void m_btnBrowseMiddlewareExportPath_Click(object sender, EventArgs e)
        {
            if (m_bDisplayingCommonOpenFileDialog)
            {
                SystemSounds.Beep.Play();
                return;
            }

            BrowseFileSystemByCommonOpenFileDialog(m_txtDefaultMiddlewareExportPath, "Select the default middleware project files folder");
        }

        private void m_btnBrowseDefaultAudioRenderingPath_Click(object sender, EventArgs e)
        {
            if (m_bDisplayingCommonOpenFileDialog)
            {
                SystemSounds.Beep.Play();
                return;
            }

            BrowseFileSystemByCommonOpenFileDialog(m_txtDefaultAudioRenderingPath, "Select the default audio rendered files folder");
        }

        private void m_btnBrowseAudioAssets_Click(object sender, EventArgs e)
        {
            if (m_bDisplayingCommonOpenFileDialog)
            {
                SystemSounds.Beep.Play();
                return;
            }

            BrowseFileSystemByCommonOpenFileDialog(m_txtAudioAssetsPath, "Select the default audio assets folder");
        }

        private void m_btnPictureAssetsPath_Click(object sender, EventArgs e)
        {
            if (m_bDisplayingCommonOpenFileDialog)
            {
                SystemSounds.Beep.Play();
                return;
            }

            BrowseFileSystemByCommonOpenFileDialog(m_txtPictureAssetsPath, "Select the default picture assets folder");
        }

        /// <summary>
        /// The same pattern is used for each executable path. The filter allows only the one
        /// expected file name, and the start folder is the folder of the current path, or Program
        /// Files when the box is empty.
        /// </summary>
        private void m_btnBrowseWwiseExecutablePath_Click(object sender, EventArgs e)
        {
            if (m_bDisplayingCommonOpenFileDialog)
            {
                SystemSounds.Beep.Play();
                return;
            }

            using (var ofd = new OpenFileDialog())
            {
                ofd.Title = "Select the Wwise executable";
                // For example, a current value of C:\Tools\app.exe opens in C:\Tools. The
                // String.Empty test keeps GetDirectoryName from being asked about an empty path.
                ofd.InitialDirectory = m_txtWwiseExecutablePath.Text != String.Empty ? Path.GetDirectoryName(m_txtWwiseExecutablePath.Text) : Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                ofd.Filter = "Wwise executable (Wwise.exe)|Wwise.exe";
                ofd.Multiselect = false;

                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    m_txtWwiseExecutablePath.Text = ofd.FileName;
                }
            }
        }

        private void m_btnBrowseFmodStudioExecutablePath_Click(object sender, EventArgs e)
        {
            if (m_bDisplayingCommonOpenFileDialog)
            {
                SystemSounds.Beep.Play();
                return;
            }

            using (var ofd = new OpenFileDialog())
            {
                ofd.Title = "Select the FMOD Studio executable";
                ofd.InitialDirectory = m_txtFmodStudioExecutablePath.Text != String.Empty ? Path.GetDirectoryName(m_txtFmodStudioExecutablePath.Text) : Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                ofd.Filter = "FMOD Studio executable (FMOD Studio.exe)|FMOD Studio.exe";
                ofd.Multiselect = false;

                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    m_txtFmodStudioExecutablePath.Text = ofd.FileName;
                }
            }
        }

        private void m_btnBrowseAtomCraftPath_Click(object sender, EventArgs e)
        {
            if (m_bDisplayingCommonOpenFileDialog)
            {
                SystemSounds.Beep.Play();
                return;
            }

            using (var ofd = new OpenFileDialog())
            {
                ofd.Title = "Select the ADX2 AtomCraft executable";
                ofd.InitialDirectory = m_txtAtomCraftPath.Text != String.Empty ? Path.GetDirectoryName(m_txtAtomCraftPath.Text) : Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                ofd.Filter = "ADX2 AtomCraft executable (CriAtomCraft.exe)|CriAtomCraft.exe";
                ofd.Multiselect = false;

                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    m_txtAtomCraftPath.Text = ofd.FileName;
                }
            }
        }

        private void m_btnBrowseCocosExecutablePath_Click(object sender, EventArgs e)
        {
            if (m_bDisplayingCommonOpenFileDialog)
            {
                SystemSounds.Beep.Play();
                return;
            }

            using (var ofd = new OpenFileDialog())
            {
                ofd.Title = "Select the Cocos Creator executable";
                ofd.InitialDirectory = m_txtCocosExecutablePath.Text != String.Empty ? Path.GetDirectoryName(m_txtCocosExecutablePath.Text) : Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                ofd.Filter = "Cocos Creator executable (CocosCreator.exe)|CocosCreator.exe";
                ofd.Multiselect = false;

                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    m_txtCocosExecutablePath.Text = ofd.FileName;
                }
            }
        }

        private void m_btnBrowseReaperExecutablePath_Click(object sender, EventArgs e)
        {
            if (m_bDisplayingCommonOpenFileDialog)
            {
                SystemSounds.Beep.Play();
                return;
            }

            using (var ofd = new OpenFileDialog())
            {
                ofd.Title = "Select the Reaper executable";
                ofd.InitialDirectory = m_txtReaperExecutablePath.Text != String.Empty ? Path.GetDirectoryName(m_txtReaperExecutablePath.Text) : Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                ofd.Filter = "Reaper executable (reaper.exe)|reaper.exe";
                ofd.Multiselect = false;

                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    m_txtReaperExecutablePath.Text = ofd.FileName;
                }
            }
        }

        /// <summary>
        /// Writes every control value back into Globals.Settings, then closes. This is the only
        /// place the form changes settings.
        /// </summary>
        private void m_btnOK_Click(object sender, EventArgs e)
        {
            if (m_bDisplayingCommonOpenFileDialog)
            {
                SystemSounds.Beep.Play();
                return;
            }

            Globals.Settings.PatchPath = m_txtPatchPath.Text;
            Globals.Settings.BankPath = m_txtDefaultBankPath.Text;
            Globals.Settings.BinaryPath = m_txtDefaultBinaryExportPath.Text;
            Globals.Settings.MiddlewareExportPath = m_txtDefaultMiddlewareExportPath.Text;
            Globals.Settings.AudioExportPath = m_txtDefaultAudioRenderingPath.Text;
            Globals.Settings.AudioAssetsPath = m_txtAudioAssetsPath.Text;
            Globals.Settings.PictureAssetsPath = m_txtPictureAssetsPath.Text;
            Globals.Settings.WwisePath = m_txtWwiseExecutablePath.Text;
            Globals.Settings.AtomCraftPath = m_txtAtomCraftPath.Text;
            Globals.Settings.FmodStudioPath = m_txtFmodStudioExecutablePath.Text;
            Globals.Settings.Cocos2dPath = m_txtCocosExecutablePath.Text;
            Globals.Settings.ReaperPath = m_txtReaperExecutablePath.Text;
            // The sample rate is read from the combo's text and converted to the float-typed
            // setting, for example "44100" becomes 44100f.
            Globals.Settings.SampleRate = Convert.ToSingle(m_cmbSampleRates.SelectedText);
            Globals.Settings.AuthorName = m_txtAuthorName.Text;
            // The stored value is the combo's text, so "<None>" and "<Last Used>" are saved
            // literally, like any model name.
            Globals.Settings.DefaultModel = m_cmbDefaultModel.SelectedText;
            Globals.Settings.AutoPlayPreset = m_chkAutoPlayPreset.Checked;
            Globals.Settings.BypassProjectLauncher = m_chkBypassProjectLauncher.Checked;
            Globals.Settings.IsDisplayModuleParameterInFloatingWindow = m_chkModularModuleParameterDisplayMode.Checked;

            Close();
        }

        /// <summary>
        /// Closes without writing anything, so Globals.Settings keeps the values it had when the
        /// form opened.
        /// </summary>
        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            if (m_bDisplayingCommonOpenFileDialog)
            {
                SystemSounds.Beep.Play();
                return;
            }

            Close();
        }
        #endregion
        #region Dispose and InitializeComponent

        /// <summary>
        /// Disposes the designer container before the base class releases the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout. Rows start at Y 10 and step by 22 pixels, with labels at X
        /// 106, text boxes at 292 and browse buttons at 565. OnLoad's row removal relies on these
        /// Top values. AutoScaleMode Dpi with a 96 base rescales the form on other DPI settings.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
            this.m_cmbSampleRates = new GameSynth.Controls.GameSynthComboBox();
            this.m_btnCancel = new GameSynth.Controls.GameSynthButton();
            this.m_btnOK = new GameSynth.Controls.GameSynthButton();
            this.m_btnBrowseAudioAssets = new GameSynth.Controls.GameSynthButton();
            this.m_btnBrowseMiddlewareExportPath = new GameSynth.Controls.GameSynthButton();
            this.m_btnBrowsePatchPath = new GameSynth.Controls.GameSynthButton();
            this.m_txtAudioAssetsPath = new System.Windows.Forms.TextBox();
            this.m_txtDefaultMiddlewareExportPath = new System.Windows.Forms.TextBox();
            this.m_lblSampleRateUnit = new System.Windows.Forms.Label();
            this.m_lblSampleRate = new System.Windows.Forms.Label();
            this.m_lblDefaultAudioAssetsPath = new System.Windows.Forms.Label();
            this.m_txtPatchPath = new System.Windows.Forms.TextBox();
            this.m_lblDefaultMiddlewareExportPath = new System.Windows.Forms.Label();
            this.m_lblDefaultPatchPath = new System.Windows.Forms.Label();
            this.m_chkBypassProjectLauncher = new GameSynth.Controls.GameSynthCheckBox();
            this.m_lblDefaultPictureAssets = new System.Windows.Forms.Label();
            this.m_txtPictureAssetsPath = new System.Windows.Forms.TextBox();
            this.m_btnBrowsePictureAssetsPath = new GameSynth.Controls.GameSynthButton();
            this.m_lblWwiseExecutablePath = new System.Windows.Forms.Label();
            this.m_txtWwiseExecutablePath = new System.Windows.Forms.TextBox();
            this.m_btnBrowseWwiseExecutablePath = new GameSynth.Controls.GameSynthButton();
            this.m_lblAdx2AtomCraftExecutablePath = new System.Windows.Forms.Label();
            this.m_txtAtomCraftPath = new System.Windows.Forms.TextBox();
            this.m_btnBrowseAtomCraftPath = new GameSynth.Controls.GameSynthButton();
            this.m_lblFmodStudioPath = new System.Windows.Forms.Label();
            this.m_txtFmodStudioExecutablePath = new System.Windows.Forms.TextBox();
            this.m_btnBrowseFmodStudioExecutablePath = new GameSynth.Controls.GameSynthButton();
            this.m_lblAudioOutput = new System.Windows.Forms.Label();
            this.m_cmbAudioOutput = new GameSynth.Controls.GameSynthComboBox();
            this.m_lblDefaultBankPath = new System.Windows.Forms.Label();
            this.m_txtDefaultBankPath = new System.Windows.Forms.TextBox();
            this.m_btnBrowseBankPath = new GameSynth.Controls.GameSynthButton();
            this.m_lblDefaultBinaryExportPath = new System.Windows.Forms.Label();
            this.m_txtDefaultBinaryExportPath = new System.Windows.Forms.TextBox();
            this.m_btnBrowseBinaryExportPath = new GameSynth.Controls.GameSynthButton();
            this.m_lblDefaultAudioRenderingPath = new System.Windows.Forms.Label();
            this.m_btnBrowseDefaultAudioRenderingPath = new GameSynth.Controls.GameSynthButton();
            this.m_txtDefaultAudioRenderingPath = new System.Windows.Forms.TextBox();
            this.m_chkAutoPlayPreset = new GameSynth.Controls.GameSynthCheckBox();
            this.m_chkModularModuleParameterDisplayMode = new GameSynth.Controls.GameSynthCheckBox();
            this.m_btnBrowseReaperExecutablePath = new GameSynth.Controls.GameSynthButton();
            this.m_txtReaperExecutablePath = new System.Windows.Forms.TextBox();
            this.m_lblReaperPath = new System.Windows.Forms.Label();
            this.m_btnBrowseCocosExecutablePath = new GameSynth.Controls.GameSynthButton();
            this.m_txtCocosExecutablePath = new System.Windows.Forms.TextBox();
            this.m_lblCocosPath = new System.Windows.Forms.Label();
            this.m_lblDefaultModel = new System.Windows.Forms.Label();
            this.m_cmbDefaultModel = new GameSynth.Controls.GameSynthComboBox();
            this.m_lblAuthorName = new System.Windows.Forms.Label();
            this.m_txtAuthorName = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // m_cmbSampleRates
            // 
            this.m_cmbSampleRates.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(45)))), ((int)(((byte)(45)))));
            this.m_cmbSampleRates.ButtonHot = ((System.Drawing.Image)(resources.GetObject("m_cmbSampleRates.ButtonHot")));
            this.m_cmbSampleRates.ButtonNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbSampleRates.ButtonNormal")));
            this.m_cmbSampleRates.ButtonPressed = ((System.Drawing.Image)(resources.GetObject("m_cmbSampleRates.ButtonPressed")));
            this.m_cmbSampleRates.ButtonSurfacePressed = ((System.Drawing.Image)(resources.GetObject("m_cmbSampleRates.ButtonSurafacePressed")));
            this.m_cmbSampleRates.ButtonSurfaceHot = ((System.Drawing.Image)(resources.GetObject("m_cmbSampleRates.ButtonSurfaceHot")));
            this.m_cmbSampleRates.ButtonSurfaceNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbSampleRates.ButtonSurfaceNormal")));
            this.m_cmbSampleRates.DropDownHeight = 100;
            this.m_cmbSampleRates.Font = new System.Drawing.Font("Calibri", 9F);
            this.m_cmbSampleRates.ForeColor = System.Drawing.Color.Black;
            this.m_cmbSampleRates.ItemHotBackColor = System.Drawing.Color.BlanchedAlmond;
            this.m_cmbSampleRates.ItemHotForeColor = System.Drawing.Color.Black;
            this.m_cmbSampleRates.ItemNormalForeColor = System.Drawing.Color.Bisque;
            this.m_cmbSampleRates.Location = new System.Drawing.Point(291, 347);
            this.m_cmbSampleRates.Margin = new System.Windows.Forms.Padding(2, 3, 0, 3);
            this.m_cmbSampleRates.Name = "m_cmbSampleRates";
            this.m_cmbSampleRates.PopUpBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.m_cmbSampleRates.ScrollBarArrowHotColor = System.Drawing.Color.Aqua;
            this.m_cmbSampleRates.ScrollBarArrowNormalColor = System.Drawing.Color.AntiqueWhite;
            this.m_cmbSampleRates.ScrollBarArrowPressedColor = System.Drawing.Color.Aquamarine;
            this.m_cmbSampleRates.ScrollBarMinimumThumbHight = 10;
            this.m_cmbSampleRates.ScrollBarThumbMovingColor = System.Drawing.Color.Beige;
            this.m_cmbSampleRates.ScrollBarThumbNormalColor = System.Drawing.Color.Azure;
            this.m_cmbSampleRates.ScrollBarTrackColor = System.Drawing.Color.AliceBlue;
            this.m_cmbSampleRates.SelectedIndex = -1;
            this.m_cmbSampleRates.Size = new System.Drawing.Size(68, 21);
            this.m_cmbSampleRates.TabIndex = 33;
            this.m_cmbSampleRates.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_cmbSampleRates.TextBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnCancel.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnCancel.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeDisabledImage")));
            this.m_btnCancel.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeHotImage")));
            this.m_btnCancel.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeNomalImage")));
            this.m_btnCancel.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForePressedImage")));
            this.m_btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.Image")));
            this.m_btnCancel.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Cancel;
            this.m_btnCancel.Location = new System.Drawing.Point(516, 484);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(65, 19);
            this.m_btnCancel.TabIndex = 39;
            this.m_btnCancel.Text = "gameSynthButton1";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOK.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnOK.FocusedRectanglePadding = new System.Windows.Forms.Padding(3, 3, 7, 7);
            this.m_btnOK.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnOK.ForeDisabledImage")));
            this.m_btnOK.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnOK.ForeHotImage")));
            this.m_btnOK.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnOK.ForeNomalImage")));
            this.m_btnOK.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnOK.ForePressedImage")));
            this.m_btnOK.Image = ((System.Drawing.Image)(resources.GetObject("m_btnOK.Image")));
            this.m_btnOK.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Ok;
            this.m_btnOK.Location = new System.Drawing.Point(445, 484);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Padding = new System.Windows.Forms.Padding(0, 0, 6, 6);
            this.m_btnOK.Size = new System.Drawing.Size(65, 19);
            this.m_btnOK.TabIndex = 38;
            this.m_btnOK.Text = "gameSynthButton1";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // m_btnBrowseAudioAssets
            // 
            this.m_btnBrowseAudioAssets.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnBrowseAudioAssets.FocusedRectanglePadding = new System.Windows.Forms.Padding(2, 2, 5, 5);
            this.m_btnBrowseAudioAssets.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseAudioAssets.ForeDisabledImage")));
            this.m_btnBrowseAudioAssets.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseAudioAssets.ForeHotImage")));
            this.m_btnBrowseAudioAssets.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseAudioAssets.ForeNomalImage")));
            this.m_btnBrowseAudioAssets.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseAudioAssets.ForePressedImage")));
            this.m_btnBrowseAudioAssets.Image = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseAudioAssets.Image")));
            this.m_btnBrowseAudioAssets.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Open;
            this.m_btnBrowseAudioAssets.Location = new System.Drawing.Point(565, 119);
            this.m_btnBrowseAudioAssets.Name = "m_btnBrowseAudioAssets";
            this.m_btnBrowseAudioAssets.Size = new System.Drawing.Size(16, 16);
            this.m_btnBrowseAudioAssets.TabIndex = 17;
            this.m_btnBrowseAudioAssets.Text = "gameSynthButton1";
            this.m_btnBrowseAudioAssets.UseVisualStyleBackColor = true;
            // 
            // m_btnBrowseMiddlewareExportPath
            // 
            this.m_btnBrowseMiddlewareExportPath.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnBrowseMiddlewareExportPath.FocusedRectanglePadding = new System.Windows.Forms.Padding(2, 2, 5, 5);
            this.m_btnBrowseMiddlewareExportPath.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseMiddlewareExportPath.ForeDisabledImage")));
            this.m_btnBrowseMiddlewareExportPath.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseMiddlewareExportPath.ForeHotImage")));
            this.m_btnBrowseMiddlewareExportPath.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseMiddlewareExportPath.ForeNomalImage")));
            this.m_btnBrowseMiddlewareExportPath.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseMiddlewareExportPath.ForePressedImage")));
            this.m_btnBrowseMiddlewareExportPath.Image = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseMiddlewareExportPath.Image")));
            this.m_btnBrowseMiddlewareExportPath.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Open;
            this.m_btnBrowseMiddlewareExportPath.Location = new System.Drawing.Point(565, 75);
            this.m_btnBrowseMiddlewareExportPath.Name = "m_btnBrowseMiddlewareExportPath";
            this.m_btnBrowseMiddlewareExportPath.Size = new System.Drawing.Size(16, 16);
            this.m_btnBrowseMiddlewareExportPath.TabIndex = 11;
            this.m_btnBrowseMiddlewareExportPath.Text = "gameSynthButton1";
            this.m_btnBrowseMiddlewareExportPath.UseVisualStyleBackColor = true;
            // 
            // m_btnBrowsePatchPath
            // 
            this.m_btnBrowsePatchPath.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnBrowsePatchPath.FocusedRectanglePadding = new System.Windows.Forms.Padding(2, 2, 5, 5);
            this.m_btnBrowsePatchPath.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowsePatchPath.ForeDisabledImage")));
            this.m_btnBrowsePatchPath.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowsePatchPath.ForeHotImage")));
            this.m_btnBrowsePatchPath.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowsePatchPath.ForeNomalImage")));
            this.m_btnBrowsePatchPath.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowsePatchPath.ForePressedImage")));
            this.m_btnBrowsePatchPath.Image = ((System.Drawing.Image)(resources.GetObject("m_btnBrowsePatchPath.Image")));
            this.m_btnBrowsePatchPath.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Open;
            this.m_btnBrowsePatchPath.Location = new System.Drawing.Point(565, 9);
            this.m_btnBrowsePatchPath.Name = "m_btnBrowsePatchPath";
            this.m_btnBrowsePatchPath.Size = new System.Drawing.Size(16, 16);
            this.m_btnBrowsePatchPath.TabIndex = 2;
            this.m_btnBrowsePatchPath.Text = "gameSynthButton1";
            this.m_btnBrowsePatchPath.UseVisualStyleBackColor = true;
            // 
            // m_txtAudioAssetsPath
            // 
            this.m_txtAudioAssetsPath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_txtAudioAssetsPath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtAudioAssetsPath.Location = new System.Drawing.Point(292, 120);
            this.m_txtAudioAssetsPath.Name = "m_txtAudioAssetsPath";
            this.m_txtAudioAssetsPath.ReadOnly = true;
            this.m_txtAudioAssetsPath.Size = new System.Drawing.Size(267, 15);
            this.m_txtAudioAssetsPath.TabIndex = 16;
            // 
            // m_txtDefaultMiddlewareExportPath
            // 
            this.m_txtDefaultMiddlewareExportPath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_txtDefaultMiddlewareExportPath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtDefaultMiddlewareExportPath.Location = new System.Drawing.Point(292, 76);
            this.m_txtDefaultMiddlewareExportPath.Name = "m_txtDefaultMiddlewareExportPath";
            this.m_txtDefaultMiddlewareExportPath.ReadOnly = true;
            this.m_txtDefaultMiddlewareExportPath.Size = new System.Drawing.Size(267, 15);
            this.m_txtDefaultMiddlewareExportPath.TabIndex = 10;
            // 
            // m_lblSampleRateUnit
            // 
            this.m_lblSampleRateUnit.AutoSize = true;
            this.m_lblSampleRateUnit.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblSampleRateUnit.ForeColor = System.Drawing.Color.White;
            this.m_lblSampleRateUnit.Location = new System.Drawing.Point(359, 354);
            this.m_lblSampleRateUnit.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.m_lblSampleRateUnit.Name = "m_lblSampleRateUnit";
            this.m_lblSampleRateUnit.Size = new System.Drawing.Size(20, 14);
            this.m_lblSampleRateUnit.TabIndex = 34;
            this.m_lblSampleRateUnit.Text = "Hz";
            // 
            // m_lblSampleRate
            // 
            this.m_lblSampleRate.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblSampleRate.ForeColor = System.Drawing.Color.White;
            this.m_lblSampleRate.Location = new System.Drawing.Point(106, 347);
            this.m_lblSampleRate.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblSampleRate.Name = "m_lblSampleRate";
            this.m_lblSampleRate.Size = new System.Drawing.Size(180, 21);
            this.m_lblSampleRate.TabIndex = 32;
            this.m_lblSampleRate.Text = "Sample Rate";
            this.m_lblSampleRate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_lblDefaultAudioAssetsPath
            // 
            this.m_lblDefaultAudioAssetsPath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblDefaultAudioAssetsPath.ForeColor = System.Drawing.Color.White;
            this.m_lblDefaultAudioAssetsPath.Location = new System.Drawing.Point(106, 120);
            this.m_lblDefaultAudioAssetsPath.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblDefaultAudioAssetsPath.Name = "m_lblDefaultAudioAssetsPath";
            this.m_lblDefaultAudioAssetsPath.Size = new System.Drawing.Size(180, 15);
            this.m_lblDefaultAudioAssetsPath.TabIndex = 15;
            this.m_lblDefaultAudioAssetsPath.Text = "Default Audio Assets Path";
            this.m_lblDefaultAudioAssetsPath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_txtPatchPath
            // 
            this.m_txtPatchPath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_txtPatchPath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtPatchPath.Location = new System.Drawing.Point(292, 10);
            this.m_txtPatchPath.Name = "m_txtPatchPath";
            this.m_txtPatchPath.ReadOnly = true;
            this.m_txtPatchPath.Size = new System.Drawing.Size(267, 15);
            this.m_txtPatchPath.TabIndex = 1;
            // 
            // m_lblDefaultMiddlewareExportPath
            // 
            this.m_lblDefaultMiddlewareExportPath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblDefaultMiddlewareExportPath.ForeColor = System.Drawing.Color.White;
            this.m_lblDefaultMiddlewareExportPath.Location = new System.Drawing.Point(106, 76);
            this.m_lblDefaultMiddlewareExportPath.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblDefaultMiddlewareExportPath.Name = "m_lblDefaultMiddlewareExportPath";
            this.m_lblDefaultMiddlewareExportPath.Size = new System.Drawing.Size(180, 15);
            this.m_lblDefaultMiddlewareExportPath.TabIndex = 9;
            this.m_lblDefaultMiddlewareExportPath.Text = "Default Middleware Export Path";
            this.m_lblDefaultMiddlewareExportPath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_lblDefaultPatchPath
            // 
            this.m_lblDefaultPatchPath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblDefaultPatchPath.ForeColor = System.Drawing.Color.White;
            this.m_lblDefaultPatchPath.Location = new System.Drawing.Point(106, 10);
            this.m_lblDefaultPatchPath.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.m_lblDefaultPatchPath.Name = "m_lblDefaultPatchPath";
            this.m_lblDefaultPatchPath.Size = new System.Drawing.Size(180, 15);
            this.m_lblDefaultPatchPath.TabIndex = 0;
            this.m_lblDefaultPatchPath.Text = "Default Patch Path";
            this.m_lblDefaultPatchPath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_chkBypassProjectLauncher
            // 
            this.m_chkBypassProjectLauncher.AutoSize = true;
            this.m_chkBypassProjectLauncher.DrawFocusedRectangle = true;
            this.m_chkBypassProjectLauncher.DrawText = true;
            this.m_chkBypassProjectLauncher.FitImage = false;
            this.m_chkBypassProjectLauncher.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_chkBypassProjectLauncher.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_chkBypassProjectLauncher.ForeCheckedHot = ((System.Drawing.Image)(resources.GetObject("m_chkBypassProjectLauncher.ForeCheckedHot")));
            this.m_chkBypassProjectLauncher.ForeCheckedNormal = ((System.Drawing.Image)(resources.GetObject("m_chkBypassProjectLauncher.ForeCheckedNormal")));
            this.m_chkBypassProjectLauncher.ForeCheckedPressed = ((System.Drawing.Image)(resources.GetObject("m_chkBypassProjectLauncher.ForeCheckedPressed")));
            this.m_chkBypassProjectLauncher.ForeColor = System.Drawing.Color.White;
            this.m_chkBypassProjectLauncher.ForeDisabled = ((System.Drawing.Image)(resources.GetObject("m_chkBypassProjectLauncher.ForeDisabled")));
            this.m_chkBypassProjectLauncher.ForeUncheckedHot = ((System.Drawing.Image)(resources.GetObject("m_chkBypassProjectLauncher.ForeUncheckedHot")));
            this.m_chkBypassProjectLauncher.ForeUncheckedNormal = ((System.Drawing.Image)(resources.GetObject("m_chkBypassProjectLauncher.ForeUncheckedNormal")));
            this.m_chkBypassProjectLauncher.ForeUncheckedPressed = ((System.Drawing.Image)(resources.GetObject("m_chkBypassProjectLauncher.ForeUncheckedPressed")));
            this.m_chkBypassProjectLauncher.Image = ((System.Drawing.Image)(resources.GetObject("m_chkBypassProjectLauncher.Image")));
            this.m_chkBypassProjectLauncher.Location = new System.Drawing.Point(106, 388);
            this.m_chkBypassProjectLauncher.Margin = new System.Windows.Forms.Padding(3, 21, 3, 3);
            this.m_chkBypassProjectLauncher.Name = "m_chkBypassProjectLauncher";
            this.m_chkBypassProjectLauncher.Size = new System.Drawing.Size(181, 20);
            this.m_chkBypassProjectLauncher.TabIndex = 37;
            this.m_chkBypassProjectLauncher.Text = "Do not start Project Launcher";
            this.m_chkBypassProjectLauncher.UseVisualStyleBackColor = true;
            // 
            // m_lblDefaultPictureAssets
            // 
            this.m_lblDefaultPictureAssets.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblDefaultPictureAssets.ForeColor = System.Drawing.Color.White;
            this.m_lblDefaultPictureAssets.Location = new System.Drawing.Point(106, 142);
            this.m_lblDefaultPictureAssets.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblDefaultPictureAssets.Name = "m_lblDefaultPictureAssets";
            this.m_lblDefaultPictureAssets.Size = new System.Drawing.Size(180, 15);
            this.m_lblDefaultPictureAssets.TabIndex = 18;
            this.m_lblDefaultPictureAssets.Text = "Default Picture Assets Path";
            this.m_lblDefaultPictureAssets.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_txtPictureAssetsPath
            // 
            this.m_txtPictureAssetsPath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_txtPictureAssetsPath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtPictureAssetsPath.Location = new System.Drawing.Point(292, 142);
            this.m_txtPictureAssetsPath.Name = "m_txtPictureAssetsPath";
            this.m_txtPictureAssetsPath.ReadOnly = true;
            this.m_txtPictureAssetsPath.Size = new System.Drawing.Size(267, 15);
            this.m_txtPictureAssetsPath.TabIndex = 19;
            // 
            // m_btnBrowsePictureAssetsPath
            // 
            this.m_btnBrowsePictureAssetsPath.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnBrowsePictureAssetsPath.FocusedRectanglePadding = new System.Windows.Forms.Padding(2, 2, 5, 5);
            this.m_btnBrowsePictureAssetsPath.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowsePictureAssetsPath.ForeDisabledImage")));
            this.m_btnBrowsePictureAssetsPath.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowsePictureAssetsPath.ForeHotImage")));
            this.m_btnBrowsePictureAssetsPath.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowsePictureAssetsPath.ForeNomalImage")));
            this.m_btnBrowsePictureAssetsPath.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowsePictureAssetsPath.ForePressedImage")));
            this.m_btnBrowsePictureAssetsPath.Image = ((System.Drawing.Image)(resources.GetObject("m_btnBrowsePictureAssetsPath.Image")));
            this.m_btnBrowsePictureAssetsPath.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Open;
            this.m_btnBrowsePictureAssetsPath.Location = new System.Drawing.Point(565, 141);
            this.m_btnBrowsePictureAssetsPath.Name = "m_btnBrowsePictureAssetsPath";
            this.m_btnBrowsePictureAssetsPath.Size = new System.Drawing.Size(16, 16);
            this.m_btnBrowsePictureAssetsPath.TabIndex = 20;
            this.m_btnBrowsePictureAssetsPath.Text = "gameSynthButton1";
            this.m_btnBrowsePictureAssetsPath.UseVisualStyleBackColor = true;
            // 
            // m_lblWwiseExecutablePath
            // 
            this.m_lblWwiseExecutablePath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblWwiseExecutablePath.ForeColor = System.Drawing.Color.White;
            this.m_lblWwiseExecutablePath.Location = new System.Drawing.Point(106, 164);
            this.m_lblWwiseExecutablePath.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblWwiseExecutablePath.Name = "m_lblWwiseExecutablePath";
            this.m_lblWwiseExecutablePath.Size = new System.Drawing.Size(180, 15);
            this.m_lblWwiseExecutablePath.TabIndex = 21;
            this.m_lblWwiseExecutablePath.Text = "Wwise Executable Path";
            this.m_lblWwiseExecutablePath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_txtWwiseExecutablePath
            // 
            this.m_txtWwiseExecutablePath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_txtWwiseExecutablePath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtWwiseExecutablePath.Location = new System.Drawing.Point(292, 164);
            this.m_txtWwiseExecutablePath.Name = "m_txtWwiseExecutablePath";
            this.m_txtWwiseExecutablePath.ReadOnly = true;
            this.m_txtWwiseExecutablePath.Size = new System.Drawing.Size(267, 15);
            this.m_txtWwiseExecutablePath.TabIndex = 22;
            // 
            // m_btnBrowseWwiseExecutablePath
            // 
            this.m_btnBrowseWwiseExecutablePath.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnBrowseWwiseExecutablePath.FocusedRectanglePadding = new System.Windows.Forms.Padding(2, 2, 5, 5);
            this.m_btnBrowseWwiseExecutablePath.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseWwiseExecutablePath.ForeDisabledImage")));
            this.m_btnBrowseWwiseExecutablePath.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseWwiseExecutablePath.ForeHotImage")));
            this.m_btnBrowseWwiseExecutablePath.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseWwiseExecutablePath.ForeNomalImage")));
            this.m_btnBrowseWwiseExecutablePath.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseWwiseExecutablePath.ForePressedImage")));
            this.m_btnBrowseWwiseExecutablePath.Image = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseWwiseExecutablePath.Image")));
            this.m_btnBrowseWwiseExecutablePath.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Open;
            this.m_btnBrowseWwiseExecutablePath.Location = new System.Drawing.Point(565, 163);
            this.m_btnBrowseWwiseExecutablePath.Name = "m_btnBrowseWwiseExecutablePath";
            this.m_btnBrowseWwiseExecutablePath.Size = new System.Drawing.Size(16, 16);
            this.m_btnBrowseWwiseExecutablePath.TabIndex = 23;
            this.m_btnBrowseWwiseExecutablePath.Text = "gameSynthButton1";
            this.m_btnBrowseWwiseExecutablePath.UseVisualStyleBackColor = true;
            // 
            // m_lblAdx2AtomCraftExecutablePath
            // 
            this.m_lblAdx2AtomCraftExecutablePath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblAdx2AtomCraftExecutablePath.ForeColor = System.Drawing.Color.White;
            this.m_lblAdx2AtomCraftExecutablePath.Location = new System.Drawing.Point(106, 186);
            this.m_lblAdx2AtomCraftExecutablePath.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblAdx2AtomCraftExecutablePath.Name = "m_lblAdx2AtomCraftExecutablePath";
            this.m_lblAdx2AtomCraftExecutablePath.Size = new System.Drawing.Size(180, 15);
            this.m_lblAdx2AtomCraftExecutablePath.TabIndex = 24;
            this.m_lblAdx2AtomCraftExecutablePath.Text = "AtomCraft Executable Path";
            this.m_lblAdx2AtomCraftExecutablePath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_txtAtomCraftPath
            // 
            this.m_txtAtomCraftPath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_txtAtomCraftPath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtAtomCraftPath.Location = new System.Drawing.Point(292, 186);
            this.m_txtAtomCraftPath.Name = "m_txtAtomCraftPath";
            this.m_txtAtomCraftPath.ReadOnly = true;
            this.m_txtAtomCraftPath.Size = new System.Drawing.Size(267, 15);
            this.m_txtAtomCraftPath.TabIndex = 25;
            // 
            // m_btnBrowseAtomCraftPath
            // 
            this.m_btnBrowseAtomCraftPath.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnBrowseAtomCraftPath.FocusedRectanglePadding = new System.Windows.Forms.Padding(2, 2, 5, 5);
            this.m_btnBrowseAtomCraftPath.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseAtomCraftPath.ForeDisabledImage")));
            this.m_btnBrowseAtomCraftPath.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseAtomCraftPath.ForeHotImage")));
            this.m_btnBrowseAtomCraftPath.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseAtomCraftPath.ForeNomalImage")));
            this.m_btnBrowseAtomCraftPath.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseAtomCraftPath.ForePressedImage")));
            this.m_btnBrowseAtomCraftPath.Image = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseAtomCraftPath.Image")));
            this.m_btnBrowseAtomCraftPath.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Open;
            this.m_btnBrowseAtomCraftPath.Location = new System.Drawing.Point(565, 185);
            this.m_btnBrowseAtomCraftPath.Name = "m_btnBrowseAtomCraftPath";
            this.m_btnBrowseAtomCraftPath.Size = new System.Drawing.Size(16, 16);
            this.m_btnBrowseAtomCraftPath.TabIndex = 26;
            this.m_btnBrowseAtomCraftPath.Text = "gameSynthButton1";
            this.m_btnBrowseAtomCraftPath.UseVisualStyleBackColor = true;
            // 
            // m_lblFmodStudioPath
            // 
            this.m_lblFmodStudioPath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblFmodStudioPath.ForeColor = System.Drawing.Color.White;
            this.m_lblFmodStudioPath.Location = new System.Drawing.Point(106, 208);
            this.m_lblFmodStudioPath.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblFmodStudioPath.Name = "m_lblFmodStudioPath";
            this.m_lblFmodStudioPath.Size = new System.Drawing.Size(180, 15);
            this.m_lblFmodStudioPath.TabIndex = 27;
            this.m_lblFmodStudioPath.Text = "FMOD Studio Executable Path";
            this.m_lblFmodStudioPath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_txtFmodStudioExecutablePath
            // 
            this.m_txtFmodStudioExecutablePath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_txtFmodStudioExecutablePath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtFmodStudioExecutablePath.Location = new System.Drawing.Point(292, 208);
            this.m_txtFmodStudioExecutablePath.Name = "m_txtFmodStudioExecutablePath";
            this.m_txtFmodStudioExecutablePath.ReadOnly = true;
            this.m_txtFmodStudioExecutablePath.Size = new System.Drawing.Size(267, 15);
            this.m_txtFmodStudioExecutablePath.TabIndex = 28;
            // 
            // m_btnBrowseFmodStudioExecutablePath
            // 
            this.m_btnBrowseFmodStudioExecutablePath.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnBrowseFmodStudioExecutablePath.FocusedRectanglePadding = new System.Windows.Forms.Padding(2, 2, 5, 5);
            this.m_btnBrowseFmodStudioExecutablePath.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseFmodStudioExecutablePath.ForeDisabledImage")));
            this.m_btnBrowseFmodStudioExecutablePath.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseFmodStudioExecutablePath.ForeHotImage")));
            this.m_btnBrowseFmodStudioExecutablePath.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseFmodStudioExecutablePath.ForeNomalImage")));
            this.m_btnBrowseFmodStudioExecutablePath.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseFmodStudioExecutablePath.ForePressedImage")));
            this.m_btnBrowseFmodStudioExecutablePath.Image = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseFmodStudioExecutablePath.Image")));
            this.m_btnBrowseFmodStudioExecutablePath.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Open;
            this.m_btnBrowseFmodStudioExecutablePath.Location = new System.Drawing.Point(565, 207);
            this.m_btnBrowseFmodStudioExecutablePath.Name = "m_btnBrowseFmodStudioExecutablePath";
            this.m_btnBrowseFmodStudioExecutablePath.Size = new System.Drawing.Size(16, 16);
            this.m_btnBrowseFmodStudioExecutablePath.TabIndex = 29;
            this.m_btnBrowseFmodStudioExecutablePath.Text = "gameSynthButton1";
            this.m_btnBrowseFmodStudioExecutablePath.UseVisualStyleBackColor = true;
            // 
            // m_lblAudioOutput
            // 
            this.m_lblAudioOutput.Enabled = false;
            this.m_lblAudioOutput.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblAudioOutput.ForeColor = System.Drawing.Color.White;
            this.m_lblAudioOutput.Location = new System.Drawing.Point(106, 321);
            this.m_lblAudioOutput.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblAudioOutput.Name = "m_lblAudioOutput";
            this.m_lblAudioOutput.Size = new System.Drawing.Size(180, 21);
            this.m_lblAudioOutput.TabIndex = 30;
            this.m_lblAudioOutput.Text = "Audio Output";
            this.m_lblAudioOutput.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_cmbAudioOutput
            // 
            this.m_cmbAudioOutput.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(45)))), ((int)(((byte)(45)))));
            this.m_cmbAudioOutput.ButtonHot = ((System.Drawing.Image)(resources.GetObject("m_cmbAudioOutput.ButtonHot")));
            this.m_cmbAudioOutput.ButtonNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbAudioOutput.ButtonNormal")));
            this.m_cmbAudioOutput.ButtonPressed = ((System.Drawing.Image)(resources.GetObject("m_cmbAudioOutput.ButtonPressed")));
            this.m_cmbAudioOutput.ButtonSurfacePressed = ((System.Drawing.Image)(resources.GetObject("m_cmbAudioOutput.ButtonSurafacePressed")));
            this.m_cmbAudioOutput.ButtonSurfaceHot = ((System.Drawing.Image)(resources.GetObject("m_cmbAudioOutput.ButtonSurfaceHot")));
            this.m_cmbAudioOutput.ButtonSurfaceNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbAudioOutput.ButtonSurfaceNormal")));
            this.m_cmbAudioOutput.DropDownHeight = 100;
            this.m_cmbAudioOutput.Enabled = false;
            this.m_cmbAudioOutput.Font = new System.Drawing.Font("Calibri", 9F);
            this.m_cmbAudioOutput.ForeColor = System.Drawing.Color.Black;
            this.m_cmbAudioOutput.ItemHotBackColor = System.Drawing.Color.BlanchedAlmond;
            this.m_cmbAudioOutput.ItemHotForeColor = System.Drawing.Color.Black;
            this.m_cmbAudioOutput.ItemNormalForeColor = System.Drawing.Color.Bisque;
            this.m_cmbAudioOutput.Location = new System.Drawing.Point(291, 321);
            this.m_cmbAudioOutput.Margin = new System.Windows.Forms.Padding(2, 3, 0, 3);
            this.m_cmbAudioOutput.Name = "m_cmbAudioOutput";
            this.m_cmbAudioOutput.PopUpBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.m_cmbAudioOutput.ScrollBarArrowHotColor = System.Drawing.Color.Aqua;
            this.m_cmbAudioOutput.ScrollBarArrowNormalColor = System.Drawing.Color.AntiqueWhite;
            this.m_cmbAudioOutput.ScrollBarArrowPressedColor = System.Drawing.Color.Aquamarine;
            this.m_cmbAudioOutput.ScrollBarMinimumThumbHight = 10;
            this.m_cmbAudioOutput.ScrollBarThumbMovingColor = System.Drawing.Color.Beige;
            this.m_cmbAudioOutput.ScrollBarThumbNormalColor = System.Drawing.Color.Azure;
            this.m_cmbAudioOutput.ScrollBarTrackColor = System.Drawing.Color.AliceBlue;
            this.m_cmbAudioOutput.SelectedIndex = -1;
            this.m_cmbAudioOutput.Size = new System.Drawing.Size(186, 21);
            this.m_cmbAudioOutput.TabIndex = 31;
            this.m_cmbAudioOutput.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_cmbAudioOutput.TextBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
            // 
            // m_lblDefaultBankPath
            // 
            this.m_lblDefaultBankPath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblDefaultBankPath.ForeColor = System.Drawing.Color.White;
            this.m_lblDefaultBankPath.Location = new System.Drawing.Point(106, 32);
            this.m_lblDefaultBankPath.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblDefaultBankPath.Name = "m_lblDefaultBankPath";
            this.m_lblDefaultBankPath.Size = new System.Drawing.Size(180, 15);
            this.m_lblDefaultBankPath.TabIndex = 3;
            this.m_lblDefaultBankPath.Text = "Default Bank Path";
            this.m_lblDefaultBankPath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_txtDefaultBankPath
            // 
            this.m_txtDefaultBankPath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_txtDefaultBankPath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtDefaultBankPath.Location = new System.Drawing.Point(292, 32);
            this.m_txtDefaultBankPath.Name = "m_txtDefaultBankPath";
            this.m_txtDefaultBankPath.ReadOnly = true;
            this.m_txtDefaultBankPath.Size = new System.Drawing.Size(267, 15);
            this.m_txtDefaultBankPath.TabIndex = 4;
            // 
            // m_btnBrowseBankPath
            // 
            this.m_btnBrowseBankPath.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnBrowseBankPath.FocusedRectanglePadding = new System.Windows.Forms.Padding(2, 2, 5, 5);
            this.m_btnBrowseBankPath.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseBankPath.ForeDisabledImage")));
            this.m_btnBrowseBankPath.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseBankPath.ForeHotImage")));
            this.m_btnBrowseBankPath.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseBankPath.ForeNomalImage")));
            this.m_btnBrowseBankPath.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseBankPath.ForePressedImage")));
            this.m_btnBrowseBankPath.Image = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseBankPath.Image")));
            this.m_btnBrowseBankPath.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Open;
            this.m_btnBrowseBankPath.Location = new System.Drawing.Point(565, 31);
            this.m_btnBrowseBankPath.Name = "m_btnBrowseBankPath";
            this.m_btnBrowseBankPath.Size = new System.Drawing.Size(16, 16);
            this.m_btnBrowseBankPath.TabIndex = 5;
            this.m_btnBrowseBankPath.Text = "gameSynthButton1";
            this.m_btnBrowseBankPath.UseVisualStyleBackColor = true;
            // 
            // m_lblDefaultBinaryExportPath
            // 
            this.m_lblDefaultBinaryExportPath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblDefaultBinaryExportPath.ForeColor = System.Drawing.Color.White;
            this.m_lblDefaultBinaryExportPath.Location = new System.Drawing.Point(106, 54);
            this.m_lblDefaultBinaryExportPath.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblDefaultBinaryExportPath.Name = "m_lblDefaultBinaryExportPath";
            this.m_lblDefaultBinaryExportPath.Size = new System.Drawing.Size(180, 15);
            this.m_lblDefaultBinaryExportPath.TabIndex = 6;
            this.m_lblDefaultBinaryExportPath.Text = "Default Binary Export Path";
            this.m_lblDefaultBinaryExportPath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_txtDefaultBinaryExportPath
            // 
            this.m_txtDefaultBinaryExportPath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_txtDefaultBinaryExportPath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtDefaultBinaryExportPath.Location = new System.Drawing.Point(292, 54);
            this.m_txtDefaultBinaryExportPath.Name = "m_txtDefaultBinaryExportPath";
            this.m_txtDefaultBinaryExportPath.ReadOnly = true;
            this.m_txtDefaultBinaryExportPath.Size = new System.Drawing.Size(267, 15);
            this.m_txtDefaultBinaryExportPath.TabIndex = 7;
            // 
            // m_btnBrowseBinaryExportPath
            // 
            this.m_btnBrowseBinaryExportPath.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnBrowseBinaryExportPath.FocusedRectanglePadding = new System.Windows.Forms.Padding(2, 2, 5, 5);
            this.m_btnBrowseBinaryExportPath.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseBinaryExportPath.ForeDisabledImage")));
            this.m_btnBrowseBinaryExportPath.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseBinaryExportPath.ForeHotImage")));
            this.m_btnBrowseBinaryExportPath.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseBinaryExportPath.ForeNomalImage")));
            this.m_btnBrowseBinaryExportPath.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseBinaryExportPath.ForePressedImage")));
            this.m_btnBrowseBinaryExportPath.Image = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseBinaryExportPath.Image")));
            this.m_btnBrowseBinaryExportPath.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Open;
            this.m_btnBrowseBinaryExportPath.Location = new System.Drawing.Point(565, 53);
            this.m_btnBrowseBinaryExportPath.Name = "m_btnBrowseBinaryExportPath";
            this.m_btnBrowseBinaryExportPath.Size = new System.Drawing.Size(16, 16);
            this.m_btnBrowseBinaryExportPath.TabIndex = 8;
            this.m_btnBrowseBinaryExportPath.Text = "gameSynthButton1";
            this.m_btnBrowseBinaryExportPath.UseVisualStyleBackColor = true;
            // 
            // m_lblDefaultAudioRenderingPath
            // 
            this.m_lblDefaultAudioRenderingPath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblDefaultAudioRenderingPath.ForeColor = System.Drawing.Color.White;
            this.m_lblDefaultAudioRenderingPath.Location = new System.Drawing.Point(106, 98);
            this.m_lblDefaultAudioRenderingPath.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblDefaultAudioRenderingPath.Name = "m_lblDefaultAudioRenderingPath";
            this.m_lblDefaultAudioRenderingPath.Size = new System.Drawing.Size(180, 15);
            this.m_lblDefaultAudioRenderingPath.TabIndex = 12;
            this.m_lblDefaultAudioRenderingPath.Text = "Default Audio Rendering Path";
            this.m_lblDefaultAudioRenderingPath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_btnBrowseDefaultAudioRenderingPath
            // 
            this.m_btnBrowseDefaultAudioRenderingPath.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnBrowseDefaultAudioRenderingPath.FocusedRectanglePadding = new System.Windows.Forms.Padding(2, 2, 5, 5);
            this.m_btnBrowseDefaultAudioRenderingPath.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseDefaultAudioRenderingPath.ForeDisabledImage")));
            this.m_btnBrowseDefaultAudioRenderingPath.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseDefaultAudioRenderingPath.ForeHotImage")));
            this.m_btnBrowseDefaultAudioRenderingPath.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseDefaultAudioRenderingPath.ForeNomalImage")));
            this.m_btnBrowseDefaultAudioRenderingPath.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseDefaultAudioRenderingPath.ForePressedImage")));
            this.m_btnBrowseDefaultAudioRenderingPath.Image = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseDefaultAudioRenderingPath.Image")));
            this.m_btnBrowseDefaultAudioRenderingPath.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Open;
            this.m_btnBrowseDefaultAudioRenderingPath.Location = new System.Drawing.Point(565, 97);
            this.m_btnBrowseDefaultAudioRenderingPath.Name = "m_btnBrowseDefaultAudioRenderingPath";
            this.m_btnBrowseDefaultAudioRenderingPath.Size = new System.Drawing.Size(16, 16);
            this.m_btnBrowseDefaultAudioRenderingPath.TabIndex = 14;
            this.m_btnBrowseDefaultAudioRenderingPath.Text = "gameSynthButton1";
            this.m_btnBrowseDefaultAudioRenderingPath.UseVisualStyleBackColor = true;
            // 
            // m_txtDefaultAudioRenderingPath
            // 
            this.m_txtDefaultAudioRenderingPath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_txtDefaultAudioRenderingPath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtDefaultAudioRenderingPath.Location = new System.Drawing.Point(292, 98);
            this.m_txtDefaultAudioRenderingPath.Name = "m_txtDefaultAudioRenderingPath";
            this.m_txtDefaultAudioRenderingPath.ReadOnly = true;
            this.m_txtDefaultAudioRenderingPath.Size = new System.Drawing.Size(267, 15);
            this.m_txtDefaultAudioRenderingPath.TabIndex = 13;
            // 
            // m_chkAutoPlayPreset
            // 
            this.m_chkAutoPlayPreset.AutoSize = true;
            this.m_chkAutoPlayPreset.DrawFocusedRectangle = true;
            this.m_chkAutoPlayPreset.DrawText = true;
            this.m_chkAutoPlayPreset.FitImage = false;
            this.m_chkAutoPlayPreset.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_chkAutoPlayPreset.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_chkAutoPlayPreset.ForeCheckedHot = ((System.Drawing.Image)(resources.GetObject("m_chkAutoPlayPreset.ForeCheckedHot")));
            this.m_chkAutoPlayPreset.ForeCheckedNormal = ((System.Drawing.Image)(resources.GetObject("m_chkAutoPlayPreset.ForeCheckedNormal")));
            this.m_chkAutoPlayPreset.ForeCheckedPressed = ((System.Drawing.Image)(resources.GetObject("m_chkAutoPlayPreset.ForeCheckedPressed")));
            this.m_chkAutoPlayPreset.ForeColor = System.Drawing.Color.White;
            this.m_chkAutoPlayPreset.ForeDisabled = ((System.Drawing.Image)(resources.GetObject("m_chkAutoPlayPreset.ForeDisabled")));
            this.m_chkAutoPlayPreset.ForeUncheckedHot = ((System.Drawing.Image)(resources.GetObject("m_chkAutoPlayPreset.ForeUncheckedHot")));
            this.m_chkAutoPlayPreset.ForeUncheckedNormal = ((System.Drawing.Image)(resources.GetObject("m_chkAutoPlayPreset.ForeUncheckedNormal")));
            this.m_chkAutoPlayPreset.ForeUncheckedPressed = ((System.Drawing.Image)(resources.GetObject("m_chkAutoPlayPreset.ForeUncheckedPressed")));
            this.m_chkAutoPlayPreset.Image = ((System.Drawing.Image)(resources.GetObject("m_chkAutoPlayPreset.Image")));
            this.m_chkAutoPlayPreset.Location = new System.Drawing.Point(106, 414);
            this.m_chkAutoPlayPreset.Name = "m_chkAutoPlayPreset";
            this.m_chkAutoPlayPreset.Size = new System.Drawing.Size(214, 20);
            this.m_chkAutoPlayPreset.TabIndex = 36;
            this.m_chkAutoPlayPreset.Text = "Automatically play selected preset";
            this.m_chkAutoPlayPreset.UseVisualStyleBackColor = true;
            // 
            // m_chkModularModuleParameterDisplayMode
            // 
            this.m_chkModularModuleParameterDisplayMode.AutoSize = true;
            this.m_chkModularModuleParameterDisplayMode.DrawFocusedRectangle = true;
            this.m_chkModularModuleParameterDisplayMode.DrawText = true;
            this.m_chkModularModuleParameterDisplayMode.FitImage = false;
            this.m_chkModularModuleParameterDisplayMode.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_chkModularModuleParameterDisplayMode.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_chkModularModuleParameterDisplayMode.ForeCheckedHot = ((System.Drawing.Image)(resources.GetObject("m_chkModularModuleParameterDisplayMode.ForeCheckedHot")));
            this.m_chkModularModuleParameterDisplayMode.ForeCheckedNormal = ((System.Drawing.Image)(resources.GetObject("m_chkModularModuleParameterDisplayMode.ForeCheckedNormal")));
            this.m_chkModularModuleParameterDisplayMode.ForeCheckedPressed = ((System.Drawing.Image)(resources.GetObject("m_chkModularModuleParameterDisplayMode.ForeCheckedPressed")));
            this.m_chkModularModuleParameterDisplayMode.ForeColor = System.Drawing.Color.White;
            this.m_chkModularModuleParameterDisplayMode.ForeDisabled = ((System.Drawing.Image)(resources.GetObject("m_chkModularModuleParameterDisplayMode.ForeDisabled")));
            this.m_chkModularModuleParameterDisplayMode.ForeUncheckedHot = ((System.Drawing.Image)(resources.GetObject("m_chkModularModuleParameterDisplayMode.ForeUncheckedHot")));
            this.m_chkModularModuleParameterDisplayMode.ForeUncheckedNormal = ((System.Drawing.Image)(resources.GetObject("m_chkModularModuleParameterDisplayMode.ForeUncheckedNormal")));
            this.m_chkModularModuleParameterDisplayMode.ForeUncheckedPressed = ((System.Drawing.Image)(resources.GetObject("m_chkModularModuleParameterDisplayMode.ForeUncheckedPressed")));
            this.m_chkModularModuleParameterDisplayMode.Image = ((System.Drawing.Image)(resources.GetObject("m_chkModularModuleParameterDisplayMode.Image")));
            this.m_chkModularModuleParameterDisplayMode.Location = new System.Drawing.Point(106, 440);
            this.m_chkModularModuleParameterDisplayMode.Name = "m_chkModularModuleParameterDisplayMode";
            this.m_chkModularModuleParameterDisplayMode.Size = new System.Drawing.Size(287, 20);
            this.m_chkModularModuleParameterDisplayMode.TabIndex = 40;
            this.m_chkModularModuleParameterDisplayMode.Text = "Display module parameters in floating windows";
            this.m_chkModularModuleParameterDisplayMode.UseVisualStyleBackColor = true;
            // 
            // m_btnBrowseReaperExecutablePath
            // 
            this.m_btnBrowseReaperExecutablePath.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnBrowseReaperExecutablePath.FocusedRectanglePadding = new System.Windows.Forms.Padding(2, 2, 5, 5);
            this.m_btnBrowseReaperExecutablePath.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseReaperExecutablePath.ForeDisabledImage")));
            this.m_btnBrowseReaperExecutablePath.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseReaperExecutablePath.ForeHotImage")));
            this.m_btnBrowseReaperExecutablePath.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseReaperExecutablePath.ForeNomalImage")));
            this.m_btnBrowseReaperExecutablePath.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseReaperExecutablePath.ForePressedImage")));
            this.m_btnBrowseReaperExecutablePath.Image = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseReaperExecutablePath.Image")));
            this.m_btnBrowseReaperExecutablePath.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Open;
            this.m_btnBrowseReaperExecutablePath.Location = new System.Drawing.Point(565, 251);
            this.m_btnBrowseReaperExecutablePath.Name = "m_btnBrowseReaperExecutablePath";
            this.m_btnBrowseReaperExecutablePath.Size = new System.Drawing.Size(16, 16);
            this.m_btnBrowseReaperExecutablePath.TabIndex = 46;
            this.m_btnBrowseReaperExecutablePath.Text = "gameSynthButton1";
            this.m_btnBrowseReaperExecutablePath.UseVisualStyleBackColor = true;
            // 
            // m_txtReaperExecutablePath
            // 
            this.m_txtReaperExecutablePath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_txtReaperExecutablePath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtReaperExecutablePath.Location = new System.Drawing.Point(292, 252);
            this.m_txtReaperExecutablePath.Name = "m_txtReaperExecutablePath";
            this.m_txtReaperExecutablePath.ReadOnly = true;
            this.m_txtReaperExecutablePath.Size = new System.Drawing.Size(267, 15);
            this.m_txtReaperExecutablePath.TabIndex = 45;
            // 
            // m_lblReaperPath
            // 
            this.m_lblReaperPath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblReaperPath.ForeColor = System.Drawing.Color.White;
            this.m_lblReaperPath.Location = new System.Drawing.Point(106, 252);
            this.m_lblReaperPath.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblReaperPath.Name = "m_lblReaperPath";
            this.m_lblReaperPath.Size = new System.Drawing.Size(180, 15);
            this.m_lblReaperPath.TabIndex = 44;
            this.m_lblReaperPath.Text = "Reaper Executable Path";
            this.m_lblReaperPath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_btnBrowseCocosExecutablePath
            // 
            this.m_btnBrowseCocosExecutablePath.FocusedRectangleColor = System.Drawing.Color.White;
            this.m_btnBrowseCocosExecutablePath.FocusedRectanglePadding = new System.Windows.Forms.Padding(2, 2, 5, 5);
            this.m_btnBrowseCocosExecutablePath.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseCocosExecutablePath.ForeDisabledImage")));
            this.m_btnBrowseCocosExecutablePath.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseCocosExecutablePath.ForeHotImage")));
            this.m_btnBrowseCocosExecutablePath.ForeNomalImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseCocosExecutablePath.ForeNomalImage")));
            this.m_btnBrowseCocosExecutablePath.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseCocosExecutablePath.ForePressedImage")));
            this.m_btnBrowseCocosExecutablePath.Image = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseCocosExecutablePath.Image")));
            this.m_btnBrowseCocosExecutablePath.Kind = GameSynth.Controls.GameSynthButton.ButtonKind.Open;
            this.m_btnBrowseCocosExecutablePath.Location = new System.Drawing.Point(565, 229);
            this.m_btnBrowseCocosExecutablePath.Name = "m_btnBrowseCocosExecutablePath";
            this.m_btnBrowseCocosExecutablePath.Size = new System.Drawing.Size(16, 16);
            this.m_btnBrowseCocosExecutablePath.TabIndex = 43;
            this.m_btnBrowseCocosExecutablePath.Text = "gameSynthButton1";
            this.m_btnBrowseCocosExecutablePath.UseVisualStyleBackColor = true;
            // 
            // m_txtCocosExecutablePath
            // 
            this.m_txtCocosExecutablePath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_txtCocosExecutablePath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtCocosExecutablePath.Location = new System.Drawing.Point(292, 230);
            this.m_txtCocosExecutablePath.Name = "m_txtCocosExecutablePath";
            this.m_txtCocosExecutablePath.ReadOnly = true;
            this.m_txtCocosExecutablePath.Size = new System.Drawing.Size(267, 15);
            this.m_txtCocosExecutablePath.TabIndex = 42;
            // 
            // m_lblCocosPath
            // 
            this.m_lblCocosPath.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblCocosPath.ForeColor = System.Drawing.Color.White;
            this.m_lblCocosPath.Location = new System.Drawing.Point(106, 230);
            this.m_lblCocosPath.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblCocosPath.Name = "m_lblCocosPath";
            this.m_lblCocosPath.Size = new System.Drawing.Size(180, 15);
            this.m_lblCocosPath.TabIndex = 41;
            this.m_lblCocosPath.Text = "Cocos Creator Executable Path";
            this.m_lblCocosPath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_lblDefaultModel
            // 
            this.m_lblDefaultModel.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblDefaultModel.ForeColor = System.Drawing.Color.White;
            this.m_lblDefaultModel.Location = new System.Drawing.Point(106, 295);
            this.m_lblDefaultModel.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblDefaultModel.Name = "m_lblDefaultModel";
            this.m_lblDefaultModel.Size = new System.Drawing.Size(180, 21);
            this.m_lblDefaultModel.TabIndex = 30;
            this.m_lblDefaultModel.Text = "Default Model";
            this.m_lblDefaultModel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_cmbDefaultModel
            // 
            this.m_cmbDefaultModel.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(45)))), ((int)(((byte)(45)))));
            this.m_cmbDefaultModel.ButtonHot = ((System.Drawing.Image)(resources.GetObject("m_cmbDefaultModel.ButtonHot")));
            this.m_cmbDefaultModel.ButtonNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbDefaultModel.ButtonNormal")));
            this.m_cmbDefaultModel.ButtonPressed = ((System.Drawing.Image)(resources.GetObject("m_cmbDefaultModel.ButtonPressed")));
            this.m_cmbDefaultModel.ButtonSurfacePressed = ((System.Drawing.Image)(resources.GetObject("m_cmbDefaultModel.ButtonSurafacePressed")));
            this.m_cmbDefaultModel.ButtonSurfaceHot = ((System.Drawing.Image)(resources.GetObject("m_cmbDefaultModel.ButtonSurfaceHot")));
            this.m_cmbDefaultModel.ButtonSurfaceNormal = ((System.Drawing.Image)(resources.GetObject("m_cmbDefaultModel.ButtonSurfaceNormal")));
            this.m_cmbDefaultModel.DropDownHeight = 100;
            this.m_cmbDefaultModel.Font = new System.Drawing.Font("Calibri", 9F);
            this.m_cmbDefaultModel.ForeColor = System.Drawing.Color.Black;
            this.m_cmbDefaultModel.ItemHotBackColor = System.Drawing.Color.BlanchedAlmond;
            this.m_cmbDefaultModel.ItemHotForeColor = System.Drawing.Color.Black;
            this.m_cmbDefaultModel.ItemNormalForeColor = System.Drawing.Color.Bisque;
            this.m_cmbDefaultModel.Location = new System.Drawing.Point(291, 295);
            this.m_cmbDefaultModel.Margin = new System.Windows.Forms.Padding(2, 3, 0, 3);
            this.m_cmbDefaultModel.Name = "m_cmbDefaultModel";
            this.m_cmbDefaultModel.PopUpBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(73)))), ((int)(((byte)(77)))), ((int)(((byte)(80)))));
            this.m_cmbDefaultModel.ScrollBarArrowHotColor = System.Drawing.Color.Aqua;
            this.m_cmbDefaultModel.ScrollBarArrowNormalColor = System.Drawing.Color.AntiqueWhite;
            this.m_cmbDefaultModel.ScrollBarArrowPressedColor = System.Drawing.Color.Aquamarine;
            this.m_cmbDefaultModel.ScrollBarMinimumThumbHight = 10;
            this.m_cmbDefaultModel.ScrollBarThumbMovingColor = System.Drawing.Color.Beige;
            this.m_cmbDefaultModel.ScrollBarThumbNormalColor = System.Drawing.Color.Azure;
            this.m_cmbDefaultModel.ScrollBarTrackColor = System.Drawing.Color.AliceBlue;
            this.m_cmbDefaultModel.SelectedIndex = -1;
            this.m_cmbDefaultModel.Size = new System.Drawing.Size(186, 21);
            this.m_cmbDefaultModel.TabIndex = 31;
            this.m_cmbDefaultModel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_cmbDefaultModel.TextBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(152)))), ((int)(((byte)(152)))), ((int)(((byte)(157)))));
            // 
            // m_lblAuthorName
            // 
            this.m_lblAuthorName.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblAuthorName.ForeColor = System.Drawing.Color.White;
            this.m_lblAuthorName.Location = new System.Drawing.Point(106, 274);
            this.m_lblAuthorName.Margin = new System.Windows.Forms.Padding(3);
            this.m_lblAuthorName.Name = "m_lblAuthorName";
            this.m_lblAuthorName.Size = new System.Drawing.Size(180, 15);
            this.m_lblAuthorName.TabIndex = 44;
            this.m_lblAuthorName.Text = "Patch Author Name";
            this.m_lblAuthorName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_txtAuthorName
            // 
            this.m_txtAuthorName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_txtAuthorName.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_txtAuthorName.Location = new System.Drawing.Point(292, 274);
            this.m_txtAuthorName.Name = "m_txtAuthorName";
            this.m_txtAuthorName.Size = new System.Drawing.Size(184, 15);
            this.m_txtAuthorName.TabIndex = 45;
            // 
            // SettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Caption = "Settings";
            this.ClientSize = new System.Drawing.Size(590, 512);
            this.Controls.Add(this.m_btnBrowseReaperExecutablePath);
            this.Controls.Add(this.m_txtAuthorName);
            this.Controls.Add(this.m_lblAuthorName);
            this.Controls.Add(this.m_txtReaperExecutablePath);
            this.Controls.Add(this.m_lblReaperPath);
            this.Controls.Add(this.m_btnBrowseCocosExecutablePath);
            this.Controls.Add(this.m_txtCocosExecutablePath);
            this.Controls.Add(this.m_lblCocosPath);
            this.Controls.Add(this.m_chkModularModuleParameterDisplayMode);
            this.Controls.Add(this.m_chkAutoPlayPreset);
            this.Controls.Add(this.m_txtDefaultAudioRenderingPath);
            this.Controls.Add(this.m_btnBrowseDefaultAudioRenderingPath);
            this.Controls.Add(this.m_lblDefaultAudioRenderingPath);
            this.Controls.Add(this.m_btnBrowseBinaryExportPath);
            this.Controls.Add(this.m_txtDefaultBinaryExportPath);
            this.Controls.Add(this.m_lblDefaultBinaryExportPath);
            this.Controls.Add(this.m_btnBrowseBankPath);
            this.Controls.Add(this.m_txtDefaultBankPath);
            this.Controls.Add(this.m_lblDefaultBankPath);
            this.Controls.Add(this.m_cmbDefaultModel);
            this.Controls.Add(this.m_lblDefaultModel);
            this.Controls.Add(this.m_cmbAudioOutput);
            this.Controls.Add(this.m_lblAudioOutput);
            this.Controls.Add(this.m_btnBrowseFmodStudioExecutablePath);
            this.Controls.Add(this.m_txtFmodStudioExecutablePath);
            this.Controls.Add(this.m_lblFmodStudioPath);
            this.Controls.Add(this.m_btnBrowseAtomCraftPath);
            this.Controls.Add(this.m_txtAtomCraftPath);
            this.Controls.Add(this.m_lblAdx2AtomCraftExecutablePath);
            this.Controls.Add(this.m_btnBrowseWwiseExecutablePath);
            this.Controls.Add(this.m_txtWwiseExecutablePath);
            this.Controls.Add(this.m_lblWwiseExecutablePath);
            this.Controls.Add(this.m_btnBrowsePictureAssetsPath);
            this.Controls.Add(this.m_txtPictureAssetsPath);
            this.Controls.Add(this.m_lblDefaultPictureAssets);
            this.Controls.Add(this.m_chkBypassProjectLauncher);
            this.Controls.Add(this.m_cmbSampleRates);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_btnBrowseAudioAssets);
            this.Controls.Add(this.m_btnBrowseMiddlewareExportPath);
            this.Controls.Add(this.m_btnBrowsePatchPath);
            this.Controls.Add(this.m_txtAudioAssetsPath);
            this.Controls.Add(this.m_txtDefaultMiddlewareExportPath);
            this.Controls.Add(this.m_lblSampleRateUnit);
            this.Controls.Add(this.m_lblSampleRate);
            this.Controls.Add(this.m_lblDefaultAudioAssetsPath);
            this.Controls.Add(this.m_txtPatchPath);
            this.Controls.Add(this.m_lblDefaultMiddlewareExportPath);
            this.Controls.Add(this.m_lblDefaultPatchPath);
            this.DrawCaption = false;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SettingsForm";
            this.Padding = new System.Windows.Forms.Padding(103, 6, 6, 6);
            this.ShowInTaskbar = false;
            this.SpecialIconImage = GameSynth.Properties.Resources.GS_WI_Settings;
            this.Text = "Settings";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
