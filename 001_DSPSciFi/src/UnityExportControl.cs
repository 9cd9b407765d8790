/*
 * Collects the export settings for a Unity project's audio, renders the current patch to one or
 * more WAV files in a new temporary folder, and hands those files with the settings to
 * AudioExporter.Export. All choices live in one static UnityOptions object. The Load handler
 * copies it into the controls, the change handlers enable or disable the controls that depend on a
 * choice, and the OK handler checks the input, writes the controls back into it, renders, exports
 * and closes the parent form. The combo boxes map to UnityOptions enums by item position, so the
 * item lists built in InitializeComponent and those enums must stay in the same order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Security.Permissions;
using System.Security.Principal;
using System.Xml.Schema;
using tsugiAudioExporter;
using System.Collections.Generic;

namespace DSP_SciFi
{
    public class UnityExportControl : UserControl
    {
        /// <summary>
        /// Static, so every instance of this control shares these settings and a later opening
        /// starts from the values the last OK stored.
        /// </summary>
        private static UnityOptions m_options = new UnityOptions();

            private System.ComponentModel.IContainer components;
            /// <summary>
            /// Editable base name for the rendered WAV files, filled from the current sound name on
            /// load.
            /// </summary>
            private System.Windows.Forms.TextBox m_txtBaseName;
            private System.Windows.Forms.Label m_lblBaseName;
            private SFButton m_btnBrowseAssetsFolder;
            /// <summary>
            /// Read-only, so only the Load handler and the folder browser change it.
            /// </summary>
            private System.Windows.Forms.TextBox m_txtResourcesFolder;
            private System.Windows.Forms.Label m_lblResourcesFolder;
            private SFButton m_btnCancel;
            private SFButton m_btnOk;
            private System.Windows.Forms.FolderBrowserDialog m_folderBrowserDialog;
            private System.Windows.Forms.OpenFileDialog m_openFileDialog;
            private System.Windows.Forms.Label m_lblFilePath;
            /// <summary>
            /// Read-only; only the Load handler and the save dialog fill it.
            /// </summary>
            private System.Windows.Forms.TextBox m_txtFilePath;
            private SFButton m_btnBrowseFilePath;
            private System.Windows.Forms.CheckBox m_chkGenerateScript;
            private System.Windows.Forms.CheckBox m_chkForceToMono;
            private System.Windows.Forms.CheckBox m_chkNormalize;
            private System.Windows.Forms.CheckBox m_chkLoadInBackground;
            private System.Windows.Forms.Label m_lblLoadType;
            private System.Windows.Forms.ComboBox m_cbLoadType;
            private System.Windows.Forms.CheckBox m_chkPreloadAudioData;
            private System.Windows.Forms.Label m_lblCompressionFormat;
            private System.Windows.Forms.ComboBox m_cbCompressionFormat;
            private System.Windows.Forms.Label m_lblQuality;
            private System.Windows.Forms.NumericUpDown m_nudQuality;
            private System.Windows.Forms.Label m_lblSampleRateSetting;
            private System.Windows.Forms.ComboBox m_cbSampleRateSetting;
            private System.Windows.Forms.ComboBox m_cbNewSampleRate;
            private System.Windows.Forms.Label m_lblNewSampleRate;
            private System.Windows.Forms.Label m_lblStartingIndex;
            private System.Windows.Forms.NumericUpDown m_nudStartingIndex;
            private System.Windows.Forms.Label m_lblSoundNumber;
            private System.Windows.Forms.NumericUpDown m_nudSounds;
            private System.Windows.Forms.GroupBox groupBox1;
            public UnityExportControl() {
                InitializeComponent();
            }

            private void UnityExportControl_Load(object sender, EventArgs e)
            {
                // Adjust different language
                AdjustControlsForJapanese();

                // Set text
                m_lblResourcesFolder.Text = TextManager.Get(SFText.UNITY_LABEL_ASSETSFOLDER);
                // Label texts come from TextManager and replace the English defaults set in
                // InitializeComponent.
                m_lblBaseName.Text = TextManager.Get(SFText.UNITY_LABEL_BASENAME);
                m_lblSoundNumber.Text = TextManager.Get(SFText.UNITY_LABEL_NUMSOUNDS);
                m_lblStartingIndex.Text = TextManager.Get(SFText.UNITY_LABEL_STARTINGINDEX);
                m_chkForceToMono.Text = TextManager.Get(SFText.UNITY_LABEL_FORCETOMONO);
                m_chkNormalize.Text = TextManager.Get(SFText.UNITY_LABEL_NORMALIZE);
                m_chkLoadInBackground.Text = TextManager.Get(SFText.UNITY_LABEL_LOADBKGND);
                m_chkPreloadAudioData.Text = TextManager.Get(SFText.UNITY_LABEL_PRELOAD);
                m_lblLoadType.Text = TextManager.Get(SFText.UNITY_LABEL_LOADTYPE);
                m_lblCompressionFormat.Text = TextManager.Get(SFText.UNITY_LABEL_FORMAT);
                m_lblQuality.Text = TextManager.Get(SFText.UNITY_LABEL_QUALITY);
                m_lblSampleRateSetting.Text = TextManager.Get(SFText.UNITY_LABEL_SRATESETTING);
                m_lblNewSampleRate.Text = TextManager.Get(SFText.UNITY_LABEL_NEWSRATE);
                m_chkGenerateScript.Text = TextManager.Get(SFText.UNITY_LABEL_GENERATESCRIPT);
                m_lblFilePath.Text = TextManager.Get(SFText.UNITY_LABEL_SCRIPTPATH);

                // Adjust some values
                if(m_options.ExportPath == "") {
                    // Empty only until an OK has stored a path, so the first opening falls back to
                    // the projects folder from the settings.
                    m_options.ExportPath = Globals.Settings.UnityProjectsFolder;
                }
                m_txtResourcesFolder.Text = m_options.ExportPath;
                m_txtFilePath.Text = "";
                Settings.Language tempLang = Globals.Settings.LanguageUsed;

                // Always use English for base name
                Globals.Settings.LanguageUsed = Settings.Language.English;
                // The language is switched to English just for this call and restored after it.
                // The '/' to '-' swap keeps the name from being taken as a folder when it becomes
                // a file name, so "Weapons/Laser" gives "Weapons-Laser".
                m_txtBaseName.Text = Globals.MainForm.GetCurrentSoundName().Replace('/', '-');
                Globals.Settings.LanguageUsed = tempLang;

                // Adjust some fields
                m_chkForceToMono.Checked = m_options.ForceToMono;
                m_chkLoadInBackground.Checked = m_options.LoadInBackground;
                m_chkNormalize.Checked = m_options.Normalize;
                m_chkPreloadAudioData.Checked = m_options.PreloadAudioData;
                // Starts false because the designer sets the count to 1, so the starting index
                // only matters once several files are numbered.
                bool enableNumericalBoxLabels = (m_nudSounds.Value > 1);
                m_nudStartingIndex.Enabled = enableNumericalBoxLabels;
                m_lblStartingIndex.Enabled = enableNumericalBoxLabels;
                // Enum values are used as item indexes, which requires each enum's order to match
                // its combo box items; the OK handler casts the index back.
                m_cbLoadType.SelectedIndex = (int)m_options.LoadingType;
                m_cbCompressionFormat.SelectedIndex = (int)m_options.Format;
                m_cbSampleRateSetting.SelectedIndex = (int)m_options.SRateSettings;
                // Vorbis is the only format with a quality value, so the quality controls are
                // enabled only for it.
                bool compFormatIsVorbis = (m_options.Format == UnityOptions.AudioFormat.Vorbis);
                m_lblQuality.Enabled = compFormatIsVorbis;
                m_nudQuality.Enabled = compFormatIsVorbis;
                m_nudQuality.Value = m_options.Quality;
                bool RateSettingOverride = (m_options.SRateSettings == UnityOptions.SampleRateSettings.OverrideSampleRate);
                m_lblNewSampleRate.Enabled = RateSettingOverride;
                m_cbNewSampleRate.Enabled = RateSettingOverride;
                // Builds the item text from the stored rate, so 44100 selects "44100 Hz"; the OK
                // handler strips the " Hz" to read it back.
                m_cbNewSampleRate.SelectedItem = m_options.SampleRateOverride + " Hz";
               
                // Script
                bool generateScript = m_options.WriteScript;
                m_chkGenerateScript.Checked = generateScript;
                 m_lblFilePath.Enabled = generateScript;
                m_txtFilePath.Enabled = generateScript;
                m_txtFilePath.Text = m_options.ScriptPath;
                m_btnBrowseFilePath.Enabled = generateScript;

                // Showing number of sounds options only when patch is randomizable
                bool randomizable = Globals.MainForm.GetDSPPatch().IsRandomizable();
                // The number of files can only change for a randomizable patch; otherwise it keeps
                // its designer value of 1.
                m_lblSoundNumber.Enabled = randomizable;
                m_nudSounds.Enabled = randomizable;
            }

            /// <summary>
            /// Shifts a few controls by fixed pixel amounts to fit label texts. It runs before the
            /// texts are set and only moves controls, so calling it twice would move them twice.
            /// </summary>
            private void AdjustControlsForJapanese()
            {
                if (Globals.Settings.LanguageUsed == Settings.Language.Japanese) {
                    m_lblQuality.Left += 8;
                    m_lblNewSampleRate.Left += 20;
                    m_chkLoadInBackground.Left += 2;
                    m_chkPreloadAudioData.Left += 2;
                    m_nudStartingIndex.Left +=10;
                    m_txtBaseName.Width += 10;
                } else if (Globals.Settings.LanguageUsed == Settings.Language.English) {
                    // We DO have to account for Japan people using a computer in English
                    if (System.Globalization.CultureInfo.CurrentCulture.Name == "ja-JP") {
                        // An English UI on a Japanese system culture still gets a small shift of
                        // these two labels.
                        m_lblSoundNumber.Left -= 6;
                        m_lblStartingIndex.Left -= 6;
                    }
                }
            }

            private void m_btnBrowseAssetsFolder_Click(object sender, EventArgs e)
            {
                m_folderBrowserDialog.Description = TextManager.Get(SFText.UNITY_ASSETSFOLDER_TITLE);
                m_folderBrowserDialog.SelectedPath = m_txtResourcesFolder.Text;
                // Cancelling the dialog leaves the folder text as it was.
                if(m_folderBrowserDialog.ShowDialog() == DialogResult.OK) {
                    m_txtResourcesFolder.Text = m_folderBrowserDialog.SelectedPath;
                }
            }

            /// <summary>
            /// Suggests a script file named after the sound in English, starting in the chosen
            /// assets folder. RestoreDirectory puts the process's current directory back after the
            /// dialog closes.
            /// </summary>
            private void m_btnBrowseScriptFile_Click(object sender, EventArgs e)
            {
                // English name
                Settings.Language tempLang = Globals.Settings.LanguageUsed;
                Globals.Settings.LanguageUsed = Settings.Language.English;
                string filename = Globals.MainForm.GetCurrentSoundName().Replace('/', '-');
                Globals.Settings.LanguageUsed = tempLang;

                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Title = TextManager.Get(SFText.UNITY_SCRIPTPATH_TITLE);
                saveFileDialog.Filter = TextManager.Get(SFText.UNITY_SCRIPTPATH_FILTER);
                saveFileDialog.InitialDirectory = m_txtResourcesFolder.Text;
                saveFileDialog.FilterIndex = 0;
                saveFileDialog.FileName = filename;
                saveFileDialog.RestoreDirectory =true;

                if(saveFileDialog.ShowDialog()  == DialogResult.OK) {
                    // Only the text box is updated; the path reaches m_options when OK is clicked.
                    m_txtFilePath.Text = saveFileDialog.FileName;
                }
            }

            /// <summary>
            /// Every check failure shows an error and returns before m_options is touched, so the
            /// dialog stays open with the user's input.
            /// </summary>
            private void m_btnOk_Click(object sender, EventArgs e)
            {
                // Are these paths legit
                if (!Directory.Exists(m_txtResourcesFolder.Text)) {
                    // The folder must exist before anything is rendered.
                    Globals.MainForm.DisplaySimpleError(SFText.UNITY_ERROR_CANTFINDASSETSFOLDER);
                    return;
                }

                string exportPath = m_txtResourcesFolder.Text;
                // A separator is appended first so that a folder ending in Assets also matches.
                // For example, "C:\Proj\Assets" becomes "c:\proj\assets\", which contains
                // "\assets\". The check is case-insensitive and uses the platform's separator.
                if (!(exportPath + Path.DirectorySeparatorChar).ToLower().Contains(Path.DirectorySeparatorChar + "assets" + Path.DirectorySeparatorChar)) {
                    Globals.MainForm.DisplaySimpleError(SFText.UNITY_ERROR_NOASSETSINPATH);
                    return;
                }

                // A script path is required only when script generation is ticked.
                if (m_chkGenerateScript.Checked && String.IsNullOrWhiteSpace(m_txtFilePath.Text)) {
                    Globals.MainForm.DisplaySimpleError(SFText.UNITY_ERROR_NOSCRIPTPATH);
                    return;
                }

                // Get data from UI
                m_options.ExportPath = m_txtResourcesFolder.Text + Path.DirectorySeparatorChar;
                // From here each option mirrors one control. ExportPath, set just above, gets a
                // trailing separator appended to the folder text.
                m_options.ForceToMono = m_chkForceToMono.Checked;
                m_options.Normalize = m_chkNormalize.Checked;
                m_options.LoadInBackground = m_chkLoadInBackground.Checked;
                m_options.LoadingType = (UnityOptions.LoadType)m_cbLoadType.SelectedIndex;
                m_options.PreloadAudioData = m_chkPreloadAudioData.Checked;
                m_options.Format = (UnityOptions.AudioFormat)m_cbCompressionFormat.SelectedIndex;
                // The quality box has a minimum of 1, so the value is never 0.
                m_options.Quality = (uint)m_nudQuality.Value;
                m_options.SRateSettings = (UnityOptions.SampleRateSettings)m_cbSampleRateSetting.SelectedIndex;
                // "48000 Hz" becomes "48000" and then 48000; the rate is read even when the
                // override is not chosen.
                m_options.SampleRateOverride = Convert.ToUInt32(m_cbNewSampleRate.SelectedItem.ToString().Replace(" Hz", ""));

                // Script
                m_options.WriteScript = m_chkGenerateScript.Checked;
                // The script type is always C#; there is no control for it.
                m_options.TypeOfScript = UnityOptions.ScriptType.CSharp;
                m_options.ScriptPath = m_txtFilePath.Text;

                // Only the file name part has spaces turned into underscores, so "C:\Proj\My
                // Sound.cs" becomes "C:\Proj\My_Sound.cs" while spaces in folder names stay. This
                // runs whenever the path is non-empty, even with the script box unticked.
                if (!String.IsNullOrWhiteSpace(m_options.ScriptPath)) {
                    m_options.ScriptPath = Path.GetDirectoryName(m_options.ScriptPath) 
                                    + Path.DirectorySeparatorChar 
                                    + Path.GetFileName(m_options.ScriptPath).Replace(" ", "_");
                }

                // These options have no controls and are reset to the same values on each export.
                m_options.IsAmbisonic = false;
                m_options.IsLoop = false;
                m_options.RunEditorAfterExport = false;
                m_options.Version = null;


                // Create temporary folder for export
                string tempFolderPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                // The folder gets a random name under the system temp path and is recorded in
                // Globals.TempDirectories; this control never deletes it.
                Directory.CreateDirectory(tempFolderPath);
                Globals.TempDirectories.Add(tempFolderPath);

                // Backup original parameter values because they should
                // exactly match what is rendered (ie, do not mess with the GUI controls)
                Globals.MainForm.BackupParameterValuesBeforeRandom();

                // Create sound(s)
                int numFiles = (int)m_nudSounds.Value;
                // The main form is told how many files the loop below will render.
                Globals.MainForm.NumFilesToRender = numFiles;
                string[] file = new string[numFiles];
                Globals.MainForm.DurationRequested = false;
                // The loop runs at least once, since the count's minimum is 1.
                for(uint i=0;i<(uint)numFiles;++i) {
                    file[i] = tempFolderPath + Path.DirectorySeparatorChar + m_txtBaseName.Text;
                    if (numFiles > 1)
                        file[i] += "_" + ((uint)(m_nudStartingIndex.Value + i)).ToString("D2");
                    file[i] += ".wav";

                    // New random values are assigned before each render, a single file included;
                    // the backup taken before the loop lets them be undone afterwards.
                    Globals.MainForm.AssignRandomValues();
                    Globals.MainForm.RenderFile(file[i], Globals.MainForm.GetDSPPatch());
                }

                // Restore original values
                Globals.MainForm.RestoreParameterValuesAfterRandom();

                string errorMsg = "";
                // All rendered paths go to the exporter at once. On failure its message is shown,
                // but the parent form still closes with OK.
                if (!AudioExporter.Export(file, m_options, out errorMsg)) {
                    Globals.MainForm.DisplaySimpleError(errorMsg);
                }

                ((Form)this.Parent).DialogResult = DialogResult.OK;
                ((Form)this.Parent).Close();
            }

            /// <summary>
            /// The designer sets this button's DialogResult to Cancel, and clicking it closes the
            /// parent form with that result; m_options keeps its previous values.
            /// </summary>
            private void m_btnCancel_Click(object sender, EventArgs e)
            {
                // Nothing to do here
            }

            private void m_nudSounds_ValueChanged(object sender, EventArgs e)
            {
                // Same rule as in the Load handler: the starting index matters only for more than
                // one file.
                bool enableNumericalBoxLabels = (m_nudSounds.Value > 1);
                m_nudStartingIndex.Enabled = enableNumericalBoxLabels;
                m_lblStartingIndex.Enabled = enableNumericalBoxLabels;
            }

            private void m_cbCompressionFormat_SelectedIndexChanged(object sender, EventArgs e)
            {
                // Index 1 is "Vorbis" in the item list; reordering the items would break this
                // test.
                bool compFormatIsVorbis = (m_cbCompressionFormat.SelectedIndex == 1);
                m_lblQuality.Enabled = compFormatIsVorbis;
                m_nudQuality.Enabled = compFormatIsVorbis;   
            }

            private void m_cbSampleRateSetting_SelectedIndexChanged(object sender, EventArgs e)
            {
                // Index 2 is "Override sample rate", the only setting that uses the new rate box.
                bool RateSettingOverride = (m_cbSampleRateSetting.SelectedIndex == 2);
                 m_lblNewSampleRate.Enabled = RateSettingOverride;
                m_cbNewSampleRate.Enabled = RateSettingOverride; 
            }

            private void m_chkGenerateScript_CheckedChanged(object sender, EventArgs e)
            {
                // Mirrors the script block of the Load handler.
                bool generateScript = m_chkGenerateScript.Checked;

                m_lblFilePath.Enabled = generateScript;
                m_txtFilePath.Enabled = generateScript;

                m_btnBrowseFilePath.Enabled = generateScript;
            }

            private void UnityExportControl_Paint(object sender, PaintEventArgs e)
            {
                // Draws the two gray separator lines at y 120 and 245, inset 30 pixels from each
                // side, so they follow the control's width.
                e.Graphics.DrawLine(new System.Drawing.Pen(System.Drawing.Color.DarkGray, Convert.ToSingle(1)), 30, 120, this.Width - 30, 120);
                e.Graphics.DrawLine(new System.Drawing.Pen(System.Drawing.Color.DarkGray, Convert.ToSingle(1)), 30, 245, this.Width - 30, 245);
            }

        #region Component Designer generated code
        /// <summary>
            /// Clean up any resources being used.
            /// </summary>
            protected override void Dispose( bool disposing )
            {
                // Releases designer components when disposing from code, then lets the base class
                // dispose the child controls.
                if( disposing && components != null )
                {
                    components.Dispose();
                }
                base.Dispose ( disposing );
            }

            /// <summary>
            /// Creates, positions and wires every control. The sound count is limited to 1 to 20,
            /// the starting index to 0 to 1000 and the quality to at least 1. The item order in
            /// each combo box sets the indexes that the handlers and the enum casts rely on.
            /// </summary>
            private void InitializeComponent() {
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UnityExportControl));
                this.m_txtBaseName = new System.Windows.Forms.TextBox();
                this.m_lblBaseName = new System.Windows.Forms.Label();
                this.m_txtResourcesFolder = new System.Windows.Forms.TextBox();
                this.m_lblResourcesFolder = new System.Windows.Forms.Label();
                this.m_folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
                this.m_openFileDialog = new System.Windows.Forms.OpenFileDialog();
                this.m_lblFilePath = new System.Windows.Forms.Label();
                this.m_txtFilePath = new System.Windows.Forms.TextBox();
                this.m_chkGenerateScript = new System.Windows.Forms.CheckBox();
                this.m_chkForceToMono = new System.Windows.Forms.CheckBox();
                this.m_chkNormalize = new System.Windows.Forms.CheckBox();
                this.m_chkLoadInBackground = new System.Windows.Forms.CheckBox();
                this.m_lblLoadType = new System.Windows.Forms.Label();
                this.m_cbLoadType = new System.Windows.Forms.ComboBox();
                this.m_chkPreloadAudioData = new System.Windows.Forms.CheckBox();
                this.m_lblCompressionFormat = new System.Windows.Forms.Label();
                this.m_cbCompressionFormat = new System.Windows.Forms.ComboBox();
                this.m_lblQuality = new System.Windows.Forms.Label();
                this.m_nudQuality = new System.Windows.Forms.NumericUpDown();
                this.m_lblSampleRateSetting = new System.Windows.Forms.Label();
                this.m_cbSampleRateSetting = new System.Windows.Forms.ComboBox();
                this.m_cbNewSampleRate = new System.Windows.Forms.ComboBox();
                this.m_lblNewSampleRate = new System.Windows.Forms.Label();
                this.m_lblStartingIndex = new System.Windows.Forms.Label();
                this.m_nudStartingIndex = new System.Windows.Forms.NumericUpDown();
                this.m_lblSoundNumber = new System.Windows.Forms.Label();
                this.m_nudSounds = new System.Windows.Forms.NumericUpDown();
                this.groupBox1 = new System.Windows.Forms.GroupBox();
                this.m_btnCancel = new SFButton();
                this.m_btnOk = new SFButton();
                this.m_btnBrowseFilePath = new SFButton();
                this.m_btnBrowseAssetsFolder = new SFButton();
                ((System.ComponentModel.ISupportInitialize)(this.m_nudQuality)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.m_nudStartingIndex)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.m_nudSounds)).BeginInit();
                this.SuspendLayout();
                // 
                // m_txtBaseName
                // 
                this.m_txtBaseName.Location = new System.Drawing.Point(144, 58);
                this.m_txtBaseName.Name = "m_txtBaseName";
                this.m_txtBaseName.ReadOnly = false;
                this.m_txtBaseName.Size = new System.Drawing.Size(185, 20);
                this.m_txtBaseName.TabIndex = 7;
                // 
                // m_lblBaseName
                // 
                this.m_lblBaseName.Location = new System.Drawing.Point(9, 58);
                this.m_lblBaseName.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
                this.m_lblBaseName.Name = "m_lblBaseName";
                this.m_lblBaseName.Size = new System.Drawing.Size(132, 19);
                this.m_lblBaseName.TabIndex = 6;
                this.m_lblBaseName.Text = "Sound base name";
                this.m_lblBaseName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                // 
                // m_txtResourcesFolder
                // 
                this.m_txtResourcesFolder.Location = new System.Drawing.Point(144, 15);
                this.m_txtResourcesFolder.Name = "m_txtResourcesFolder";
                this.m_txtResourcesFolder.ReadOnly = true;
                this.m_txtResourcesFolder.Size = new System.Drawing.Size(234, 20);
                this.m_txtResourcesFolder.TabIndex = 1;
                // 
                // m_lblResourcesFolder
                // 
                this.m_lblResourcesFolder.Location = new System.Drawing.Point(9, 15);
                this.m_lblResourcesFolder.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
                this.m_lblResourcesFolder.Name = "m_lblResourcesFolder";
                this.m_lblResourcesFolder.Size = new System.Drawing.Size(132, 19);
                this.m_lblResourcesFolder.TabIndex = 0;
                this.m_lblResourcesFolder.Text = "Unity resources folder";
                this.m_lblResourcesFolder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                // 
                // m_lblFilePath
                // 
                this.m_lblFilePath.Location = new System.Drawing.Point(9, 278);
                this.m_lblFilePath.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
                this.m_lblFilePath.Name = "m_lblFilePath";
                this.m_lblFilePath.Size = new System.Drawing.Size(132, 19);
                this.m_lblFilePath.TabIndex = 23;
                this.m_lblFilePath.Text = "File path";
                this.m_lblFilePath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                // 
                // m_txtFilePath
                // 
                this.m_txtFilePath.Location = new System.Drawing.Point(144, 278);
                this.m_txtFilePath.Name = "m_txtFilePath";
                this.m_txtFilePath.ReadOnly = true;
                this.m_txtFilePath.Size = new System.Drawing.Size(234, 20);
                this.m_txtFilePath.TabIndex = 24;
                // 
                // m_chkGenerateScript
                // 
                this.m_chkGenerateScript.AutoSize = true;
                this.m_chkGenerateScript.Location = new System.Drawing.Point(144, 254);
                this.m_chkGenerateScript.Name = "m_chkGenerateScript";
                this.m_chkGenerateScript.Size = new System.Drawing.Size(98, 17);
                this.m_chkGenerateScript.TabIndex = 33;
                this.m_chkGenerateScript.Text = "Generate script";
                this.m_chkGenerateScript.UseVisualStyleBackColor = true;
                this.m_chkGenerateScript.CheckedChanged += new System.EventHandler(this.m_chkGenerateScript_CheckedChanged);
                // 
                // m_chkForceToMono
                // 
                this.m_chkForceToMono.AutoSize = true;
                this.m_chkForceToMono.Location = new System.Drawing.Point(144, 129);
                this.m_chkForceToMono.Name = "m_chkForceToMono";
                this.m_chkForceToMono.Size = new System.Drawing.Size(94, 17);
                this.m_chkForceToMono.TabIndex = 33;
                this.m_chkForceToMono.Text = "Force to mono";
                this.m_chkForceToMono.UseVisualStyleBackColor = true;
                // 
                // m_chkNormalize
                // 
                this.m_chkNormalize.AutoSize = true;
                this.m_chkNormalize.Location = new System.Drawing.Point(245, 129);
                this.m_chkNormalize.Name = "m_chkNormalize";
                this.m_chkNormalize.Size = new System.Drawing.Size(72, 17);
                this.m_chkNormalize.TabIndex = 33;
                this.m_chkNormalize.Text = "Normalize";
                this.m_chkNormalize.UseVisualStyleBackColor = true;
                // 
                // m_chkLoadInBackground
                // 
                this.m_chkLoadInBackground.AutoSize = true;
                this.m_chkLoadInBackground.Location = new System.Drawing.Point(323, 129);
                this.m_chkLoadInBackground.Name = "m_chkLoadInBackground";
                this.m_chkLoadInBackground.Size = new System.Drawing.Size(121, 17);
                this.m_chkLoadInBackground.TabIndex = 33;
                this.m_chkLoadInBackground.Text = "Load in background";
                this.m_chkLoadInBackground.UseVisualStyleBackColor = true;
                // 
                // m_lblLoadType
                // 
                this.m_lblLoadType.Location = new System.Drawing.Point(9, 153);
                this.m_lblLoadType.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
                this.m_lblLoadType.Name = "m_lblLoadType";
                this.m_lblLoadType.Size = new System.Drawing.Size(132, 20);
                this.m_lblLoadType.TabIndex = 9;
                this.m_lblLoadType.Text = "Load type";
                this.m_lblLoadType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                // 
                // m_cbLoadType
                // 
                this.m_cbLoadType.AutoCompleteCustomSource.AddRange(new string[] {
            "Decompress on load",
            "Compressed in memory",
            "Streaming"});
                this.m_cbLoadType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.m_cbLoadType.FormattingEnabled = true;
                this.m_cbLoadType.Items.AddRange(new object[] {
            "Decompress on load",
            "Compressed in memory",
            "Streaming"});
                this.m_cbLoadType.Location = new System.Drawing.Point(144, 153);
                this.m_cbLoadType.Name = "m_cbLoadType";
                this.m_cbLoadType.Size = new System.Drawing.Size(141, 21);
                this.m_cbLoadType.TabIndex = 10;
                // 
                // m_chkPreloadAudioData
                // 
                this.m_chkPreloadAudioData.AutoSize = true;
                this.m_chkPreloadAudioData.Location = new System.Drawing.Point(323, 157);
                this.m_chkPreloadAudioData.Name = "m_chkPreloadAudioData";
                this.m_chkPreloadAudioData.Size = new System.Drawing.Size(115, 17);
                this.m_chkPreloadAudioData.TabIndex = 33;
                this.m_chkPreloadAudioData.Text = "Preload audio data";
                this.m_chkPreloadAudioData.UseVisualStyleBackColor = true;
                // 
                // m_lblCompressionFormat
                // 
                this.m_lblCompressionFormat.Location = new System.Drawing.Point(9, 180);
                this.m_lblCompressionFormat.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
                this.m_lblCompressionFormat.Name = "m_lblCompressionFormat";
                this.m_lblCompressionFormat.Size = new System.Drawing.Size(132, 20);
                this.m_lblCompressionFormat.TabIndex = 9;
                this.m_lblCompressionFormat.Text = "Compression format";
                this.m_lblCompressionFormat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                // 
                // m_cbCompressionFormat
                // 
                this.m_cbCompressionFormat.AutoCompleteCustomSource.AddRange(new string[] {
            "PCM",
            "Vorbis",
            "ADPCM"});
                this.m_cbCompressionFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.m_cbCompressionFormat.FormattingEnabled = true;
                this.m_cbCompressionFormat.Items.AddRange(new object[] {
            "PCM",
            "Vorbis",
            "ADPCM"});
                this.m_cbCompressionFormat.Location = new System.Drawing.Point(144, 180);
                this.m_cbCompressionFormat.Name = "m_cbCompressionFormat";
                this.m_cbCompressionFormat.Size = new System.Drawing.Size(141, 21);
                this.m_cbCompressionFormat.TabIndex = 10;
                this.m_cbCompressionFormat.SelectedIndexChanged += new System.EventHandler(this.m_cbCompressionFormat_SelectedIndexChanged);
                // 
                // m_lblQuality
                // 
                this.m_lblQuality.AutoSize = true;
                this.m_lblQuality.Location = new System.Drawing.Point(311, 184);
                this.m_lblQuality.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
                this.m_lblQuality.Name = "m_lblQuality";
                this.m_lblQuality.Size = new System.Drawing.Size(39, 13);
                this.m_lblQuality.TabIndex = 9;
                this.m_lblQuality.Text = "Quality";
                this.m_lblQuality.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                // 
                // m_nudQuality
                // 
                this.m_nudQuality.Location = new System.Drawing.Point(353, 181);
                this.m_nudQuality.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
                this.m_nudQuality.Name = "m_nudQuality";
                this.m_nudQuality.Size = new System.Drawing.Size(46, 20);
                this.m_nudQuality.TabIndex = 34;
                this.m_nudQuality.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
                // 
                // m_lblSampleRateSetting
                // 
                this.m_lblSampleRateSetting.Location = new System.Drawing.Point(9, 207);
                this.m_lblSampleRateSetting.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
                this.m_lblSampleRateSetting.Name = "m_lblSampleRateSetting";
                this.m_lblSampleRateSetting.Size = new System.Drawing.Size(132, 20);
                this.m_lblSampleRateSetting.TabIndex = 9;
                this.m_lblSampleRateSetting.Text = "Sample rate setting";
                this.m_lblSampleRateSetting.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                // 
                // m_cbSampleRateSetting
                // 
                this.m_cbSampleRateSetting.AutoCompleteCustomSource.AddRange(new string[] {
            "Preserve sample rate",
            "Optimize sample rate ",
            "Override sample rate"});
                this.m_cbSampleRateSetting.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.m_cbSampleRateSetting.FormattingEnabled = true;
                this.m_cbSampleRateSetting.Items.AddRange(new object[] {
            "Preserve sample rate",
            "Optimize sample rate ",
            "Override sample rate"});
                this.m_cbSampleRateSetting.Location = new System.Drawing.Point(144, 207);
                this.m_cbSampleRateSetting.Name = "m_cbSampleRateSetting";
                this.m_cbSampleRateSetting.Size = new System.Drawing.Size(141, 21);
                this.m_cbSampleRateSetting.TabIndex = 10;
                this.m_cbSampleRateSetting.SelectedIndexChanged += new System.EventHandler(this.m_cbSampleRateSetting_SelectedIndexChanged);
                // 
                // m_cbNewSampleRate
                // 
                this.m_cbNewSampleRate.AutoCompleteCustomSource.AddRange(new string[] {
            "8000 Hz",
            "11025 Hz",
            "22050 Hz",
            "44100 Hz",
            "48000 Hz",
            "96000 Hz",
            "192000 Hz"});
                this.m_cbNewSampleRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.m_cbNewSampleRate.FormattingEnabled = true;
                this.m_cbNewSampleRate.Items.AddRange(new object[] {
            "8000 Hz",
            "11025 Hz",
            "22050 Hz",
            "44100 Hz",
            "48000 Hz",
            "96000 Hz",
            "192000 Hz"});
                this.m_cbNewSampleRate.Location = new System.Drawing.Point(353, 208);
                this.m_cbNewSampleRate.Name = "m_cbNewSampleRate";
                this.m_cbNewSampleRate.Size = new System.Drawing.Size(85, 21);
                this.m_cbNewSampleRate.TabIndex = 10;
                // 
                // m_lblNewSampleRate
                // 
                this.m_lblNewSampleRate.AutoSize = true;
                this.m_lblNewSampleRate.Location = new System.Drawing.Point(294, 211);
                this.m_lblNewSampleRate.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
                this.m_lblNewSampleRate.Name = "m_lblNewSampleRate";
                this.m_lblNewSampleRate.Size = new System.Drawing.Size(58, 13);
                this.m_lblNewSampleRate.TabIndex = 9;
                this.m_lblNewSampleRate.Text = "New value";
                this.m_lblNewSampleRate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                // 
                // m_lblStartingIndex
                // 
                this.m_lblStartingIndex.AutoSize = true;
                this.m_lblStartingIndex.Location = new System.Drawing.Point(209, 87);
                this.m_lblStartingIndex.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
                this.m_lblStartingIndex.Name = "m_lblStartingIndex";
                this.m_lblStartingIndex.Size = new System.Drawing.Size(71, 13);
                this.m_lblStartingIndex.TabIndex = 9;
                this.m_lblStartingIndex.Text = "Starting index";
                this.m_lblStartingIndex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                // 
                // m_nudStartingIndex
                // 
                this.m_nudStartingIndex.Location = new System.Drawing.Point(283, 84);
                this.m_nudStartingIndex.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
                this.m_nudStartingIndex.Name = "m_nudStartingIndex";
                this.m_nudStartingIndex.Size = new System.Drawing.Size(46, 20);
                this.m_nudStartingIndex.TabIndex = 34;
                // 
                // m_lblSoundNumber
                // 
                this.m_lblSoundNumber.AutoSize = true;
                this.m_lblSoundNumber.Location = new System.Drawing.Point(48, 87);
                this.m_lblSoundNumber.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
                this.m_lblSoundNumber.Name = "m_lblSoundNumber";
                this.m_lblSoundNumber.Size = new System.Drawing.Size(93, 13);
                this.m_lblSoundNumber.TabIndex = 9;
                this.m_lblSoundNumber.Text = "Number of sounds";
                this.m_lblSoundNumber.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                // 
                // m_nudSounds
                // 
                this.m_nudSounds.Location = new System.Drawing.Point(144, 84);
                this.m_nudSounds.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
                this.m_nudSounds.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
                this.m_nudSounds.Name = "m_nudSounds";
                this.m_nudSounds.Size = new System.Drawing.Size(46, 20);
                this.m_nudSounds.TabIndex = 34;
                this.m_nudSounds.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
                this.m_nudSounds.ValueChanged += new System.EventHandler(this.m_nudSounds_ValueChanged);
                // 
                // groupBox1
                // 
                this.groupBox1.Location = new System.Drawing.Point(51, 116);
                this.groupBox1.Name = "groupBox1";
                this.groupBox1.Padding = new System.Windows.Forms.Padding(0);
                this.groupBox1.Size = new System.Drawing.Size(369, 1);
                this.groupBox1.TabIndex = 35;
                this.groupBox1.TabStop = false;
                // 
                // m_btnCancel
                // 
                this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
                this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.m_btnCancel.FocusedRectangleColor = System.Drawing.Color.White;
                this.m_btnCancel.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
                this.m_btnCancel.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeDisabledImage")));
                this.m_btnCancel.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeHotImage")));
                this.m_btnCancel.ForeNormalImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForeNormalImage")));
                this.m_btnCancel.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.ForePressedImage")));
                this.m_btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_btnCancel.Image")));
                this.m_btnCancel.Kind = SFButton.ButtonKind.Cancel;
                this.m_btnCancel.Location = new System.Drawing.Point(365, 325);
                this.m_btnCancel.Name = "m_btnCancel";
                this.m_btnCancel.Size = new System.Drawing.Size(93, 23);
                this.m_btnCancel.TabIndex = 32;
                this.m_btnCancel.Text = "Cancel";
                this.m_btnCancel.UseVisualStyleBackColor = true;
                this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
                // 
                // m_btnOk
                // 
                this.m_btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
                this.m_btnOk.FocusedRectangleColor = System.Drawing.Color.White;
                this.m_btnOk.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
                this.m_btnOk.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeDisabledImage")));
                this.m_btnOk.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeHotImage")));
                this.m_btnOk.ForeNormalImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForeNormalImage")));
                this.m_btnOk.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnOk.ForePressedImage")));
                this.m_btnOk.Image = ((System.Drawing.Image)(resources.GetObject("m_btnOk.Image")));
                this.m_btnOk.Kind = SFButton.ButtonKind.OK;
                this.m_btnOk.Location = new System.Drawing.Point(267, 325);
                this.m_btnOk.Name = "m_btnOk";
                this.m_btnOk.Size = new System.Drawing.Size(93, 23);
                this.m_btnOk.TabIndex = 31;
                this.m_btnOk.Text = "OK";
                this.m_btnOk.UseVisualStyleBackColor = true;
                this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
                // 
                // m_btnBrowseFilePath
                // 
                this.m_btnBrowseFilePath.AutoSize = true;
                this.m_btnBrowseFilePath.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
                this.m_btnBrowseFilePath.FocusedRectangleColor = System.Drawing.Color.White;
                this.m_btnBrowseFilePath.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
                this.m_btnBrowseFilePath.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseFilePath.ForeDisabledImage")));
                this.m_btnBrowseFilePath.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseFilePath.ForeHotImage")));
                this.m_btnBrowseFilePath.ForeNormalImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseFilePath.ForeNormalImage")));
                this.m_btnBrowseFilePath.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseFilePath.ForePressedImage")));
                this.m_btnBrowseFilePath.Image = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseFilePath.Image")));
                this.m_btnBrowseFilePath.Kind = SFButton.ButtonKind.Browse;
                this.m_btnBrowseFilePath.Location = new System.Drawing.Point(384, 279);
                this.m_btnBrowseFilePath.Margin = new System.Windows.Forms.Padding(0);
                this.m_btnBrowseFilePath.Name = "m_btnBrowseFilePath";
                this.m_btnBrowseFilePath.Size = new System.Drawing.Size(26, 24);
                this.m_btnBrowseFilePath.TabIndex = 2;
                this.m_btnBrowseFilePath.Text = "...";
                this.m_btnBrowseFilePath.UseVisualStyleBackColor = true;
                this.m_btnBrowseFilePath.Click += new System.EventHandler(this.m_btnBrowseScriptFile_Click);
                // 
                // m_btnBrowseAssetsFolder
                // 
                this.m_btnBrowseAssetsFolder.AutoSize = true;
                this.m_btnBrowseAssetsFolder.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
                this.m_btnBrowseAssetsFolder.FocusedRectangleColor = System.Drawing.Color.White;
                this.m_btnBrowseAssetsFolder.FocusedRectanglePadding = new System.Windows.Forms.Padding(0, 0, 1, 1);
                this.m_btnBrowseAssetsFolder.ForeDisabledImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseAssetsFolder.ForeDisabledImage")));
                this.m_btnBrowseAssetsFolder.ForeHotImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseAssetsFolder.ForeHotImage")));
                this.m_btnBrowseAssetsFolder.ForeNormalImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseAssetsFolder.ForeNormalImage")));
                this.m_btnBrowseAssetsFolder.ForePressedImage = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseAssetsFolder.ForePressedImage")));
                this.m_btnBrowseAssetsFolder.Image = ((System.Drawing.Image)(resources.GetObject("m_btnBrowseAssetsFolder.Image")));
                this.m_btnBrowseAssetsFolder.Kind = SFButton.ButtonKind.Browse;
                this.m_btnBrowseAssetsFolder.Location = new System.Drawing.Point(384, 16);
                this.m_btnBrowseAssetsFolder.Margin = new System.Windows.Forms.Padding(0);
                this.m_btnBrowseAssetsFolder.Name = "m_btnBrowseAssetsFolder";
                this.m_btnBrowseAssetsFolder.Size = new System.Drawing.Size(26, 24);
                this.m_btnBrowseAssetsFolder.TabIndex = 2;
                this.m_btnBrowseAssetsFolder.Text = "...";
                this.m_btnBrowseAssetsFolder.UseVisualStyleBackColor = true;
                this.m_btnBrowseAssetsFolder.Click += new System.EventHandler(this.m_btnBrowseAssetsFolder_Click);
                // 
                // UnityExportControl
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
                this.BackColor = System.Drawing.Color.White;
                this.Controls.Add(this.groupBox1);
                this.Controls.Add(this.m_nudSounds);
                this.Controls.Add(this.m_nudStartingIndex);
                this.Controls.Add(this.m_nudQuality);
                this.Controls.Add(this.m_chkLoadInBackground);
                this.Controls.Add(this.m_chkPreloadAudioData);
                this.Controls.Add(this.m_chkNormalize);
                this.Controls.Add(this.m_chkForceToMono);
                this.Controls.Add(this.m_chkGenerateScript);
                this.Controls.Add(this.m_txtFilePath);
                this.Controls.Add(this.m_lblFilePath);
                this.Controls.Add(this.m_btnCancel);
                this.Controls.Add(this.m_btnOk);
                this.Controls.Add(this.m_cbNewSampleRate);
                this.Controls.Add(this.m_cbSampleRateSetting);
                this.Controls.Add(this.m_cbCompressionFormat);
                this.Controls.Add(this.m_lblSoundNumber);
                this.Controls.Add(this.m_lblSampleRateSetting);
                this.Controls.Add(this.m_lblStartingIndex);
                this.Controls.Add(this.m_lblNewSampleRate);
                this.Controls.Add(this.m_lblQuality);
                this.Controls.Add(this.m_lblCompressionFormat);
                this.Controls.Add(this.m_cbLoadType);
                this.Controls.Add(this.m_lblLoadType);
                this.Controls.Add(this.m_lblResourcesFolder);
                this.Controls.Add(this.m_lblBaseName);
                this.Controls.Add(this.m_txtResourcesFolder);
                this.Controls.Add(this.m_txtBaseName);
                this.Controls.Add(this.m_btnBrowseFilePath);
                this.Controls.Add(this.m_btnBrowseAssetsFolder);
                this.Name = "UnityExportControl";
                this.Size = new System.Drawing.Size(473, 364);
                this.Load += new System.EventHandler(this.UnityExportControl_Load);
                this.Paint += new System.Windows.Forms.PaintEventHandler(this.UnityExportControl_Paint);
                ((System.ComponentModel.ISupportInitialize)(this.m_nudQuality)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.m_nudStartingIndex)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.m_nudSounds)).EndInit();
                this.ResumeLayout(false);
                this.PerformLayout();
            }
        #endregion
    }
}
