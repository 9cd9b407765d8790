using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using tsugiAudioExporter;

namespace DSP_Motion
{
  public partial class UnityExportControl : UserControl
  {
    /// <summary>
    /// The options are static, so the choices made in one dialog are the starting values the next
    /// time it opens.
    /// </summary>
    private static UnityOptions m_options = new UnityOptions();
    static public UnityOptions Options { get { return m_options; } }

    public UnityExportControl()
    {
      InitializeComponent();
    }

    private void UnityExportControl_Load( object sender, EventArgs e )
    {
      AdjustControlsForJapanese();

      // Set up text
      m_lblResourcesFolder.Text = TextManager.Get(MOText.UNITY_LABEL_ASSETSFOLDER);
      m_lblBaseName.Text = TextManager.Get(MOText.UNITY_LABEL_BASENAME);
      m_lblSoundNumber.Text = TextManager.Get(MOText.UNITY_LABEL_NUMSOUNDS);
      m_lblStartingIndex.Text = TextManager.Get(MOText.UNITY_LABEL_STARTINGINDEX);

      m_chkForceToMono.Text = TextManager.Get(MOText.UNITY_LABEL_FORCETOMONO);
      m_chkNormalize.Text = TextManager.Get(MOText.UNITY_LABEL_NORMALIZE);
      m_chkLoadInBackground.Text = TextManager.Get(MOText.UNITY_LABEL_LOADBKGND);
      m_chkPreloadAudioData.Text = TextManager.Get(MOText.UNITY_LABEL_PRELOAD);
      m_lblLoadType.Text = TextManager.Get(MOText.UNITY_LABEL_LOADTYPE);
      m_lblCompressionFormat.Text = TextManager.Get(MOText.UNITY_LABEL_FORMAT);
      m_lblQuality.Text = TextManager.Get(MOText.UNITY_LABEL_QUALITY);
      m_lblSampleRateSetting.Text = TextManager.Get(MOText.UNITY_LABEL_SRATESETTING);
      m_lblNewSampleRate.Text = TextManager.Get(MOText.UNITY_LABEL_NEWSRATE);

      m_chkGenerateScript.Text = TextManager.Get(MOText.UNITY_LABEL_GENERATESCRIPT);
      m_lblFilePath.Text = TextManager.Get(MOText.UNITY_LABEL_SCRIPTPATH);

      // Populate controls
      if (Options.ExportPath == "")
      {
        Options.ExportPath = Globals.Settings.UnityProjectsFolder;
      }
      m_txtResourcesFolder.Text = Options.ExportPath;

      m_txtFilePath.Text = "";

      // Use English to get the current sound name
      // Otherwise, we get funny characters in the filename if in Japanese mode.
      Settings.Language InitialLanguage = Globals.Settings.LanguageUsed;
      // The language is switched to English only for the duration of this call and then restored,
      // so the rest of the dialog stays in the user's language.
      Globals.Settings.LanguageUsed = Settings.Language.English;
      m_txtBaseName.Text = Globals.MainForm.GetCurrentSoundName();
      Globals.Settings.LanguageUsed = InitialLanguage;

      m_chkForceToMono.Checked = m_options.ForceToMono;
      m_chkLoadInBackground.Checked = m_options.LoadInBackground;
      m_chkNormalize.Checked = m_options.Normalize;
      m_chkPreloadAudioData.Checked = m_options.PreloadAudioData;

      // The starting index only matters when more than one sound is made, since a single file gets
      // no index.
      bool canChooseRandom = m_nudSounds.Value > 1;
      m_nudStartingIndex.Enabled = canChooseRandom;
      m_lblStartingIndex.ForeColor = canChooseRandom ? Color.White : Color.Gray;

      // The enum values are used directly as list positions, so the order of the items in each
      // combo box must match the order of the matching enum.
      m_cbLoadType.SelectedIndex = (int)m_options.LoadingType;

      m_cbCompressionFormat.SelectedIndex = (int)m_options.Format;
      m_cbSampleRateSetting.SelectedIndex = (int)m_options.SRateSettings;

      bool usingVorbis = m_options.Format == UnityOptions.AudioFormat.Vorbis;
      m_lblQuality.ForeColor = usingVorbis ? Color.White : Color.Gray;
      m_nudQuality.Enabled = usingVorbis;
      m_nudQuality.Value = m_options.Quality;

      bool usingOverride = m_options.SRateSettings == UnityOptions.SampleRateSettings.OverrideSampleRate;
      m_lblNewSampleRate.ForeColor = usingOverride ? Color.White : Color.Gray;
      m_cbNewSampleRate.Enabled = usingOverride;
      // The stored rate must match one of the list items exactly, e.g. 44100 selects "44100 Hz"; a
      // rate not in the list leaves the previous selection unchanged.
      m_cbNewSampleRate.SelectedItem = m_options.SampleRateOverride.ToString() + " Hz";

      bool enableScriptControl = m_options.WriteScript;
      m_chkGenerateScript.Checked = enableScriptControl;
      m_lblFilePath.ForeColor = enableScriptControl ? Color.White : Color.Gray;
      m_txtFilePath.Enabled = enableScriptControl;
      m_txtFilePath.Text = m_options.ScriptPath;
      m_btnBrowseFilePath.Enabled = enableScriptControl;

      // When the patch cannot be randomized, the sound count is locked; it keeps its current
      // value, which starts at 1.
      bool isRandomizable = Globals.MainForm.GetDSPPatch().IsRandomizable();
      m_lblSoundNumber.ForeColor = isRandomizable ? Color.White : Color.Gray;
      m_nudSounds.Enabled = isRandomizable;
    }

    /// <summary>
    /// Nudges controls by fixed pixel amounts to fit the shorter Japanese labels, or the longer
    /// English labels under a Japanese system culture.
    /// </summary>
    private void AdjustControlsForJapanese()
    {
      //
      // Languages have different number of letters, so things don't line up very well.
      // We have to adjust the positions of some of the labels and controls.
      //
      if (Globals.Settings.LanguageUsed == Settings.Language.Japanese)
      {
        m_lblQuality.Left += 8; // Quality has two letters, so we push it to the right
        m_lblNewSampleRate.Left += 20;  // New sample rate has 4 letters so move it
        m_chkLoadInBackground.Left += 2;  // "Start load in background" has 3 letters in Japanese
        m_chkPreloadAudioData.Left += 2;  // "Preload AudioData" has 3 letters in Japanese
        m_nudStartingIndex.Left += 10;  // Scoot this over as well
        m_txtBaseName.Width += 10;      // Make the text the same as "Unity resources folder"
      }
      else
      {
        // English text on a Japanese system
        if (Globals.Settings.LanguageUsed == Settings.Language.English && System.Globalization.CultureInfo.CurrentCulture.Name == "ja-JP")
        {
          m_lblSoundNumber.Left -= 6;   // "Number of sounds" has many letters in English
          m_lblStartingIndex.Left -= 6; // "Starting index" also has several letters
        }
      }
    }

    private void m_btnBrowseAssetsFolder_Click( object sender, EventArgs e )
    {
      m_folderBrowserDialog.Description = TextManager.Get(MOText.UNITY_ASSETSFOLDER_TITLE);
      m_folderBrowserDialog.SelectedPath = m_txtResourcesFolder.Text;

      if (m_folderBrowserDialog.ShowDialog() == DialogResult.OK)
      {
        m_txtResourcesFolder.Text = m_folderBrowserDialog.SelectedPath;
      }
    }

    private void m_btnBrowseScriptFile_Click( object sender, EventArgs e )
    {
      // Use English to get the current sound name
      // Otherwise, we get funny characters in the filename if in Japanese mode.
      Settings.Language InitialLanguage = Globals.Settings.LanguageUsed;
      // Same English switch as on load, so the suggested script file name matches the sound base
      // name.
      Globals.Settings.LanguageUsed = Settings.Language.English;
      string theSoundName = Globals.MainForm.GetCurrentSoundName();
      Globals.Settings.LanguageUsed = InitialLanguage;

      SaveFileDialog saveFileDialog = new SaveFileDialog();
      saveFileDialog.Title  = TextManager.Get(MOText.UNITY_SCRIPTPATH_TITLE);
      saveFileDialog.Filter = TextManager.Get(MOText.UNITY_SCRIPTPATH_FILTER);
      saveFileDialog.InitialDirectory = m_txtResourcesFolder.Text;
      saveFileDialog.FilterIndex = 0;
      saveFileDialog.FileName = theSoundName;
      saveFileDialog.RestoreDirectory = true;

      if (saveFileDialog.ShowDialog() == DialogResult.OK)
      {
        m_txtFilePath.Text = saveFileDialog.FileName;
      }
    }

    private void m_btnOk_Click( object sender, EventArgs e )
    {
      // Check whether folder is valid
      if (!Directory.Exists(m_txtResourcesFolder.Text))
      {
        Globals.MainForm.DisplaySimpleError(MOText.UNITY_ERROR_CANTFINDASSETSFOLDER);
        return;
      }

      // Check whether folder has "Assets" in it
      string assetsFolder = m_txtResourcesFolder.Text;
      // A separator is appended first so a folder that is itself named Assets matches, e.g.
      // C:\Game\Assets becomes C:\Game\Assets\ and contains \assets\. The test is case-insensitive
      // and uses the platform's separator.
      if ((assetsFolder + Path.DirectorySeparatorChar).ToLower().Contains(Path.DirectorySeparatorChar + "assets" + Path.DirectorySeparatorChar) == false)
      {
        Globals.MainForm.DisplaySimpleError(MOText.UNITY_ERROR_NOASSETSINPATH);
        return;
      }

      // A script path is only required when script generation is checked.
      if (m_chkGenerateScript.Checked && string.IsNullOrWhiteSpace(m_txtFilePath.Text))
      {
        Globals.MainForm.DisplaySimpleError(MOText.UNITY_ERROR_NOSCRIPTPATH);
        return;
      }

      // Update the options
      Options.ExportPath = (m_txtResourcesFolder.Text + Path.DirectorySeparatorChar);
      Options.ForceToMono = m_chkForceToMono.Checked;
      Options.Normalize = m_chkNormalize.Checked;
      Options.LoadInBackground = m_chkLoadInBackground.Checked;
      Options.LoadingType = (UnityOptions.LoadType)m_cbLoadType.SelectedIndex;
      Options.PreloadAudioData = m_chkPreloadAudioData.Checked;

      Options.Format = (UnityOptions.AudioFormat)m_cbCompressionFormat.SelectedIndex;
      Options.Quality = (UInt32)m_nudQuality.Value;
      Options.SRateSettings = (UnityOptions.SampleRateSettings) m_cbSampleRateSetting.SelectedIndex;
      // This relies on every item of the new sample rate list ending in " Hz", e.g. "44100 Hz"
      // gives 44100.
      Options.SampleRateOverride = Convert.ToUInt32(m_cbNewSampleRate.SelectedItem.ToString().Replace(" Hz", ""));

      Options.WriteScript = m_chkGenerateScript.Checked;
      Options.TypeOfScript = UnityOptions.ScriptType.CSharp;  // The only one we offer so far
      Options.ScriptPath = m_txtFilePath.Text;

      if (!string.IsNullOrWhiteSpace(Options.ScriptPath))
      {
        // Spaces are replaced only in the file name part, not the folder, e.g. C:\Game\Assets\My
        // Sound.cs becomes C:\Game\Assets\My_Sound.cs.
        Options.ScriptPath = Path.GetDirectoryName(Options.ScriptPath) + Path.DirectorySeparatorChar + Path.GetFileName(Options.ScriptPath).Replace(" ", "_");
      }

      // Set stuff we don't use in Unity
      Options.IsAmbisonic = false;
      Options.IsLoop = false;
      Options.RunEditorAfterExport = false;
      Options.Version = null;

      //
      // Generate the files
      //

      // First, create temporary directory
      string tempDirectory = Path.Combine( Path.GetTempPath(), Path.GetRandomFileName() );
      Directory.CreateDirectory( tempDirectory );

      // Keep track of this for deleting later
      Globals.TempDirectories.Add( tempDirectory );

      // Make a backup of the parameter values. If we use random values,
      // then the values will get changed, and we want to restore them after
      // we are done.
      Globals.MainForm.BackupParameterValuesBeforeRandom();

      // Create the files, applying random values if necessary
      int numberOfFiles = (int)m_nudSounds.Value;
      Globals.MainForm.NumFilesToRender = numberOfFiles;
      string[] filenames = new string[numberOfFiles];
      Globals.MainForm.DurationRequested = false;
      for ( uint i = 0; i < numberOfFiles; ++i )
      {
        // Create file
        filenames[i] = tempDirectory + Path.DirectorySeparatorChar + m_txtBaseName.Text;   // Full path for now

        // Add index if necessary
        if (numberOfFiles > 1)
        {
          // With a starting index of 7 and three sounds, the names end in _07, _08 and _09; "D2"
          // pads to at least two digits, so index 100 gives _100.
          filenames[i] += "_" + (((UInt32)m_nudStartingIndex.Value) + i).ToString("D2");
        }
        filenames[i] += ".wav";

        // A fresh set of random values is applied before every render so each file is a separate
        // variation.
        Globals.MainForm.AssignRandomValues();
        Globals.MainForm.RenderFile( filenames[i],  Globals.MainForm.GetDSPPatch() );
      }

      // Restore the parameter values we backed up earlier
      Globals.MainForm.RestoreParameterValuesAfterRandom();

      // Export the files
      string error = "";
      // The dialog is closed with OK even when the export fails; the error is shown first.
      if ( AudioExporter.Export( filenames, Options, out error) == false )
      {
        Globals.MainForm.DisplaySimpleError(error);
      }

      // Close the (modal) dialog
      ParentForm.DialogResult = DialogResult.OK;
      ParentForm.Close();
    }

    private void m_btnCancel_Click( object sender, EventArgs e )
    {
      // Do nothing
    }

    #region Value changed events

    private void m_nudSounds_ValueChanged( object sender, EventArgs e )
    {
      bool canChooseRandom = m_nudSounds.Value > 1;
      m_nudStartingIndex.Enabled = canChooseRandom;
      m_lblStartingIndex.ForeColor = canChooseRandom ? Color.White : Color.Gray;
    }

    private void m_cbCompressionFormat_SelectedIndexChanged( object sender, EventArgs e )
    {
      // Index 1 is Vorbis in the compression list; only Vorbis uses the quality setting.
      bool usingVorbis = m_cbCompressionFormat.SelectedIndex == 1;
      m_nudQuality.Enabled = usingVorbis;
      m_lblQuality.ForeColor = usingVorbis ? Color.White : Color.Gray;
    }

    private void m_cbSampleRateSetting_SelectedIndexChanged( object sender, EventArgs e )
    {
      // Index 2 is "Override sample rate"; only that choice uses the new rate.
      bool usingOverride = m_cbSampleRateSetting.SelectedIndex == 2;
      m_cbNewSampleRate.Enabled = usingOverride;
      m_lblNewSampleRate.ForeColor = usingOverride ? Color.White : Color.Gray;
    }

    private void m_chkGenerateScript_CheckedChanged( object sender, EventArgs e )
    {
      bool enableScriptControl = m_chkGenerateScript.Checked;
      m_txtFilePath.Enabled = enableScriptControl;
      m_lblFilePath.ForeColor = enableScriptControl ? Color.White : Color.Gray;
      m_btnBrowseFilePath.Enabled = enableScriptControl;
    }

    #endregion Value changed events

    private void UnityExportControl_Paint( object sender, PaintEventArgs e )
    {
      // Draw divider lines
      e.Graphics.DrawLine( new Pen( Color.DarkGray, 1.0f ), 30, 120, this.Width - 30, 120);
      e.Graphics.DrawLine( new Pen( Color.DarkGray, 1.0f ), 30, 245, this.Width - 30, 245 );
    }
  }
}
