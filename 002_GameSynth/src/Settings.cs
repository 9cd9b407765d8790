/*
 * Holds the application's user preferences (folder paths, editing and launch flags, audio rate,
 * author name, default model) and the last window state, and stores them under HKEY_CURRENT_USER.
 * The constructor fills in defaults, mostly the user's Documents and Pictures folders. Read then
 * overwrites only the values it finds in the registry, so anything missing keeps its default.
 * Write saves the preferences to one key and the window state to a second key. Read must parse
 * back exactly the value names and text formats that Write produces. SampleRate always goes
 * through its setter, so AngularFreqScaler stays in step with it.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GameSynth
{
    /// <summary>
    /// Plain data holder with no locking; callers read and set properties directly and decide when
    /// to call Read and Write.
    /// </summary>
    public class Settings
    {
        //============================================================
        // Audio
        //============================================================
        public const float DEFAULT_SAMPLE_RATE = 44100;
        /// <summary>
        /// Neither Read nor Write stores AudioRateToControlRateRatio, so every session starts from
        /// this value.
        /// </summary>
        public const int DEFAULT_ARATE_TO_KRATE_RATIO = 16;
        /// <summary>
        /// FramesPerBuffer is not stored in the registry either, so it starts at this value every
        /// session.
        /// </summary>
        public const uint DEFAULT_FRAMES_PER_BUFFER = 2048;

        //============================================================
        // Paths
        //============================================================
        public string PatchPath { get { return m_patchPath; } set { m_patchPath = value; } }
        /// <summary>
        /// Path accessors pass values through with no checks that the folder exists or is well
        /// formed; the values round-trip through the Paths subkey.
        /// </summary>
        public string AudioExportPath {  get { return m_audioExportPath; } set { m_audioExportPath = value; } }
        public string AudioAssetsPath { get { return m_audioAssetsPath; } set { m_audioAssetsPath = value; } }
        public string PictureAssetsPath { get { return m_pictureAssetsPath; } set { m_pictureAssetsPath = value; } }
        public string LastPatchPath { get { return m_lastPatchPath; } set { m_lastPatchPath = value; } }
        public string WwisePath { get { return m_wwisePath; } set { m_wwisePath = value; } }
        public string AtomCraftPath { get { return m_atomCraftPath; } set { m_atomCraftPath = value; } }
        public string FmodStudioPath { get { return m_fmodStudioPath; } set { m_fmodStudioPath = value; } }
        public string Cocos2dPath { get { return m_cocos2dPath; } set { m_cocos2dPath = value; } }
        public string ReaperPath { get { return m_reaperPath; } set { m_reaperPath = value; } }
        public string BankPath { get { return m_bankPath; } set { m_bankPath = value; } }
        public string BinaryPath { get { return m_binaryPath; } set { m_binaryPath = value; } }
        public string MiddlewareExportPath { get { return m_middlewarePath; } set { m_middlewarePath = value; } }

        /// <summary>
        /// These initializers are mostly replaced in the constructor, which points most path fields
        /// at the Documents folder.
        /// </summary>
        string m_patchPath = "";
        string m_audioExportPath = "";
        string m_audioAssetsPath = "";
        string m_pictureAssetsPath = "";
        /// <summary>
        /// An empty LastPatchPath is the default when no patch path has been saved yet.
        /// </summary>
        string m_lastPatchPath = "";
        string m_wwisePath = "";
        string m_atomCraftPath = "";
        string m_fmodStudioPath = "";
        string m_cocos2dPath = "";
        string m_reaperPath = "";
        string m_bankPath = "";
        string m_binaryPath = "";
        /// <summary>
        /// Starts empty here, but the constructor changes it to the Documents folder.
        /// </summary>
        string m_middlewarePath = string.Empty;

        //============================================================
        // Editing
        //============================================================
        bool m_bReloadLastProject = true;
        /// <summary>
        /// Persisted as a "True"/"False" string under the Editing subkey.
        /// </summary>
        bool m_bConfirmBeforeDelete = true;

        //============================================================
        // Misc
        //============================================================
        public string AuthorName { get { return m_authorName; } set { m_authorName = value; } }
        public string DefaultModel { get { return m_defaultModel; } set { m_defaultModel = value; } }

        /// <summary>
        /// Environment.UserName is the current Windows logon name, so the author field starts
        /// filled without asking the user.
        /// </summary>
        string m_authorName = Environment.UserName;
        /// <summary>
        /// "&lt;None&gt;" is a literal sentinel string, not null; LastModel starts with the same
        /// text.
        /// </summary>
        string m_defaultModel = "<None>";

        //============================================================
		//------------------------------------------------------------
        //  Audio Settings
		//------------------------------------------------------------
        //============================================================
        public float SampleRate
        { 
            // Returns the stored rate; AngularFreqScaler is derived from it and has no setter of
            // its own.
            get 
            {
                return m_sampleRate;
            }
            set
            {
                // The scaler is recomputed right after the rate is stored so both stay consistent.
                m_sampleRate = value;
                // 2π divided by the rate: at 44100 this is about 0.00014248, so a 440 Hz frequency
                // times the scaler gives about 0.0627 radians per sample.
                m_angularFreqScaler = (float) (2.0 * Math.PI / m_sampleRate);
            }
        }

        /// <summary>
        /// Read-only; the only way to change it is to set SampleRate.
        /// </summary>
        public float AngularFreqScaler { get { return m_angularFreqScaler; } }

        /// <summary>
        /// A plain value with no range check; zero or negative values are accepted here.
        /// </summary>
        public int AudioRateToControlRateRatio { get { return m_audioRateToControlRateRatio; } set { m_audioRateToControlRateRatio = value; } }

        public uint FramesPerBuffer { get { return m_framesPerBuffer; } set { m_framesPerBuffer = value; } }

        float m_sampleRate = DEFAULT_SAMPLE_RATE;
        uint m_framesPerBuffer = DEFAULT_FRAMES_PER_BUFFER;
        int m_audioRateToControlRateRatio = DEFAULT_ARATE_TO_KRATE_RATIO;
        /// <summary>
        /// Matches what the SampleRate setter would compute for the default rate, so the pair is
        /// consistent even before the constructor runs.
        /// </summary>
        float m_angularFreqScaler = (float)(2.0 * Math.PI / DEFAULT_SAMPLE_RATE);

        //============================================================
		//------------------------------------------------------------
        //  UI
		//------------------------------------------------------------
        //============================================================

        //------------------------------------------------------------
        //  Run

        public bool BypassProjectLauncher { get { return m_bBypassProjectLauncher; } set { m_bBypassProjectLauncher = value; } }
        /// <summary>
        /// The Run flags are stored under the Misc subkey, except ReloadLastProject and
        /// ConfirmBeforeDelete, which go under Editing.
        /// </summary>
        public bool ReloadLastProject { get { return m_bReloadLastProject; } set { m_bReloadLastProject = value; } }
        public bool ConfirmBeforeDelete { get { return m_bConfirmBeforeDelete; } set { m_bConfirmBeforeDelete = value; } }
        public bool AutoPlayPreset { get { return m_bAutoPlayPreset; } set { m_bAutoPlayPreset = value; } }

        bool m_bBypassProjectLauncher = false;
        bool m_bAutoPlayPreset = true;

        //------------------------------------------------------------
		//  Positions

        public bool HasLastPosition {  get { return m_hasLastPosition; } set { m_hasLastPosition = value; } }
        /// <summary>
        /// Stored in the LastSession key as invariant-culture text produced by RectangleConverter.
        /// </summary>
        public Rectangle LastPosition { get { return m_lastPosition; } set { m_lastPosition = value; } }
        public bool WasMinimized {  get { return m_wasMinimized; } set { m_wasMinimized = value; } }
        public bool WasMaximized { get { return m_wasMaximized; } set { m_wasMaximized = value; } }
        /// <summary>
        /// Only Read sets this to true, and only when a LastPosition value exists; a fresh instance
        /// reports false.
        /// </summary>
        bool m_hasLastPosition;
        Rectangle m_lastPosition;
        bool m_wasMinimized = false;
        bool m_wasMaximized = false;

        /// <summary>
        /// Kept in the LastSession key, apart from the preferences, together with the window state.
        /// </summary>
        public string LastModel { get { return m_lastModel; } set { m_lastModel = value; } }
        string m_lastModel = "<None>";

        /// <summary>
        /// Stored under a value name that differs from this property's name,
        /// ModularModuleParametersInFloatingWindow.
        /// </summary>
        public bool IsDisplayModuleParameterInFloatingWindow { get { return m_bIsDisplayModuleParameterInFloatingWindow; } set { m_bIsDisplayModuleParameterInFloatingWindow = value; } }
        bool m_bIsDisplayModuleParameterInFloatingWindow = false;

        //============================================================
        //  Registration keys for settings and last session
        //============================================================
        string m_settingsKey = @"SOFTWARE\Cylerel\GameSynth\Settings";
        /// <summary>
        /// Both key paths are relative to HKEY_CURRENT_USER, so each Windows user has separate
        /// settings and session state.
        /// </summary>
        string m_lastSessionKey = @"SOFTWARE\Cylerel\GameSynth\LastSession";

        //  License Key
        public string LicenseKey { get { return m_licenseKey; } set { m_licenseKey = value; } }
        public string EnginesPugInLicenseKey { get { return m_enginesPlugInLicenseKey; } set { m_enginesPlugInLicenseKey = value; } }
        string m_licenseKey = "";
        string m_enginesPlugInLicenseKey = "";

        /// <summary>
        /// Sets every default explicitly. This matters because Read passes each current field value
        /// as the fallback, so whatever is set here is what survives when a registry value is
        /// missing.
        /// </summary>
        public Settings()
        {
            m_patchPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            m_audioExportPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            m_audioAssetsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            m_pictureAssetsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            m_lastPatchPath = "";
            m_wwisePath = string.Empty;
            m_atomCraftPath = string.Empty;
            m_fmodStudioPath = string.Empty;
            m_cocos2dPath = string.Empty;
            m_reaperPath = string.Empty;
            m_bankPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            m_binaryPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            m_middlewarePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            m_bReloadLastProject = true;
            m_bConfirmBeforeDelete = true;

            // Assigned through the property rather than the field so the angular frequency scaler
            // is recomputed.
            SampleRate = DEFAULT_SAMPLE_RATE;

            m_authorName = Environment.UserName;
            m_defaultModel = "<None>";

            m_bAutoPlayPreset = true;
            m_bBypassProjectLauncher = false;
            m_hasLastPosition = false;
            m_wasMinimized = false;
            m_wasMaximized = false;
            m_bIsDisplayModuleParameterInFloatingWindow = false;
        }

        /// <summary>
        /// Saves preferences under the settings key, in the Paths, Editing, Audio and Misc subkeys,
        /// and saves window state under the session key. Each key is closed after its values are
        /// written.
        /// </summary>
        public void Write()
        {
            //============================================================
			//------------------------------------------------------------
            //  Settings
			//------------------------------------------------------------
            //============================================================
            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Writing settings to registry.");

            // CreateSubKey opens the key if it exists or creates it, and returns it writable.
            RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(m_settingsKey);
            if (key != null)
            {
                // The licence values sit directly on the settings key, not in a subkey; Read looks
                // for them in the same place.
                key.SetValue("LicenseKey", m_licenseKey);
                key.SetValue("EnginesPlugInLicenseKey", m_enginesPlugInLicenseKey);

                // Each value name here must match the name Read asks for; note the spelling
                // "FMODStudioPath".
                RegistryKey pathsKey = key.CreateSubKey("Paths");
                pathsKey.SetValue("PatchPath", m_patchPath);
                pathsKey.SetValue("BankPath", m_bankPath);
                pathsKey.SetValue("BinaryPath", m_binaryPath);
                pathsKey.SetValue("MiddlewarePath", m_middlewarePath);
                pathsKey.SetValue("AudioExportPath", m_audioExportPath);
                pathsKey.SetValue("AudioAssetsPath", m_audioAssetsPath);
                pathsKey.SetValue("PictureAssetsPath", m_pictureAssetsPath);
                pathsKey.SetValue("WwisePath", m_wwisePath);
                pathsKey.SetValue("AtomCraftPath", m_atomCraftPath);
                pathsKey.SetValue("FMODStudioPath", m_fmodStudioPath);
                pathsKey.SetValue("Cocos2dPath", m_cocos2dPath);
                pathsKey.SetValue("ReaperPath", m_reaperPath);
                pathsKey.SetValue("LastPatchPath", m_lastPatchPath);
                pathsKey.Close();

                RegistryKey editingKey = key.CreateSubKey("Editing");
                // Booleans are written as "True"/"False" strings; Read turns them back into bools
                // with Convert.ToBoolean.
                editingKey.SetValue("ReloadLastProject", m_bReloadLastProject.ToString());
                editingKey.SetValue("ConfirmBeforeDelete", m_bConfirmBeforeDelete.ToString());
                editingKey.Close();

                RegistryKey audioKey = key.CreateSubKey("Audio");
                // Only the sample rate is written under Audio. It is formatted with the current
                // culture, and Read parses it with Convert.ToSingle, which also uses the current
                // culture.
                audioKey.SetValue("SampleRate", m_sampleRate.ToString());
                audioKey.Close();

                RegistryKey miscKey = key.CreateSubKey("Misc");
                miscKey.SetValue("AuthorName", m_authorName);
                miscKey.SetValue("DefaultModel", m_defaultModel);
                miscKey.SetValue("BypassProjectLauncher", m_bBypassProjectLauncher.ToString());
                miscKey.SetValue("AutoPlayPreset", m_bAutoPlayPreset.ToString());
                // The value name differs from the property name; Read uses this same name, so the
                // two must be changed together.
                miscKey.SetValue("ModularModuleParametersInFloatingWindow", m_bIsDisplayModuleParameterInFloatingWindow.ToString());
                miscKey.Close();

                key.Close();
            }

            //============================================================
            //------------------------------------------------------------
            //  Session
            //------------------------------------------------------------
            //============================================================            
            key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(m_lastSessionKey);
            // Session state is written even when the settings key could not be opened.
            if (key != null)
            {
                RectangleConverter rectConverter = new RectangleConverter();
                // The invariant culture fixes the separator as a comma, so a rectangle at 100,50
                // sized 800x600 becomes "100, 50, 800, 600" whatever the user's locale is.
                key.SetValue("LastPosition", rectConverter.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, m_lastPosition));
                key.SetValue("WasMinimized", m_wasMinimized.ToString());
                key.SetValue("WasMaximized", m_wasMaximized.ToString());
                key.SetValue("LastModel", m_lastModel);
                key.Close();
            }
        }

        /// <summary>
        /// Loads values from the registry. Each missing key or value leaves the current field
        /// unchanged, so call this after construction to overlay saved values on the defaults.
        /// </summary>
        public void Read()
        {
            if (Globals.Logger != null)
                Globals.Logger.Write(Logger.Level.Info, "Reading settings from registry.");

            //============================================================
            //------------------------------------------------------------
            //  Settings
            //------------------------------------------------------------
            //============================================================
            RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(m_settingsKey);
            // OpenSubKey returns null when the key does not exist, for example on a first run; all
            // preferences then keep their defaults.
            if (key != null)
            {
                // The licence values fall back to an empty string rather than to their current
                // field values.
                m_licenseKey = (string) key.GetValue("LicenseKey", "");
                m_enginesPlugInLicenseKey = (string)key.GetValue("EnginesPlugInLicenseKey", "");

                RegistryKey pathsKey = key.OpenSubKey("Paths");
                if (pathsKey != null)
                {
                    // Passing the current field as the GetValue default means a missing value
                    // keeps whatever the constructor set.
                    m_patchPath = (string)pathsKey.GetValue("PatchPath", m_patchPath);
                    m_bankPath = (string)pathsKey.GetValue("BankPath", m_bankPath);
                    m_binaryPath = (string)pathsKey.GetValue("BinaryPath", m_binaryPath);
                    m_middlewarePath = (string)pathsKey.GetValue("MiddlewarePath", m_middlewarePath);
                    m_audioExportPath = (string)pathsKey.GetValue("AudioExportPath", m_audioExportPath);
                    m_audioAssetsPath = (string)pathsKey.GetValue("AudioAssetsPath", m_audioAssetsPath);
                    m_pictureAssetsPath = (string)pathsKey.GetValue("PictureAssetsPath", m_pictureAssetsPath);
                    m_wwisePath = (string)pathsKey.GetValue("WwisePath", m_wwisePath);
                    m_atomCraftPath = (string)pathsKey.GetValue("AtomCraftPath", m_atomCraftPath);
                    m_fmodStudioPath = (string)pathsKey.GetValue("FMODStudioPath", m_fmodStudioPath);
                    m_cocos2dPath = (string)pathsKey.GetValue("Cocos2dPath", m_cocos2dPath);
                    m_reaperPath = (string)pathsKey.GetValue("ReaperPath", m_reaperPath);
                    m_lastPatchPath = (string)pathsKey.GetValue("LastPatchPath", m_lastPatchPath);
                    pathsKey.Close();
                }

                RegistryKey editingKey = key.OpenSubKey("Editing");
                if (editingKey != null)
                {
                    // Convert.ToBoolean accepts both the stored "True"/"False" string and the bool
                    // fallback passed in when the value is absent.
                    m_bReloadLastProject = Convert.ToBoolean(editingKey.GetValue("ReloadLastProject", m_bReloadLastProject));
                    m_bConfirmBeforeDelete = Convert.ToBoolean(editingKey.GetValue("ConfirmBeforeDelete", m_bConfirmBeforeDelete));
                    editingKey.Close();
                }

                RegistryKey audioKey = key.OpenSubKey("Audio");
                if (audioKey != null)
                {
                    // Goes through the setter so AngularFreqScaler is recomputed from the loaded
                    // rate.
                    SampleRate = Convert.ToSingle(audioKey.GetValue("SampleRate", m_sampleRate));
                    audioKey.Close();
                }

                RegistryKey miscKey = key.OpenSubKey("Misc");
                if (miscKey != null)
                {
                    m_authorName = (string)miscKey.GetValue("AuthorName", m_authorName);
                    m_defaultModel = (string)miscKey.GetValue("DefaultModel", m_defaultModel);
                    m_bBypassProjectLauncher = Convert.ToBoolean(miscKey.GetValue("BypassProjectLauncher", m_bBypassProjectLauncher));
                    m_bAutoPlayPreset = Convert.ToBoolean(miscKey.GetValue("AutoPlayPreset", m_bAutoPlayPreset));
                    m_bIsDisplayModuleParameterInFloatingWindow = Convert.ToBoolean(miscKey.GetValue("ModularModuleParametersInFloatingWindow", m_bIsDisplayModuleParameterInFloatingWindow));
                    miscKey.Close();
                }

                key.Close();
            }

            //============================================================
            //------------------------------------------------------------
            //  Session
            //------------------------------------------------------------
            //============================================================            
            key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(m_lastSessionKey);
            if (key != null)
            {
                // Missing window flags default to false here, not to the current fields.
                m_wasMinimized = Convert.ToBoolean(key.GetValue("WasMinimized", false));
                m_wasMaximized = Convert.ToBoolean(key.GetValue("WasMaximized", false));

                // An absent LastPosition clears HasLastPosition, so callers can skip restoring the
                // window position.
                if( key.GetValue("LastPosition") != null )
                {
                    RectangleConverter rectConverter = new RectangleConverter();
                    string lastPosition = (string) key.GetValue("LastPosition");

                    // Convert old rect string style.
                    char[] nonDelimitCharSet = { '-', '+', '1', '2', '3', '4', '5', '6', '7', '8', '9', '0' };

                    // Every character that is not whitespace, a digit, '+' or '-' is replaced by a
                    // comma, so "10;20;300;400" becomes "10,20,300,400". RectangleConverter can
                    // then parse it with the invariant culture.
                    for (int i = 0; i < lastPosition.Length; ++i)
                    {
                        var curChar = lastPosition[i];
                        if (!char.IsWhiteSpace(curChar) && !nonDelimitCharSet.Contains(curChar))
                        {
                            // Replacing one character with one character keeps the string length
                            // unchanged, so the index i stays valid as the loop continues.
                            lastPosition = lastPosition.Remove(i, 1).Insert(i, ",");
                        }
                    }

                    // Parsed with the same invariant culture Write used to format it.
                    m_lastPosition = (Rectangle) rectConverter.ConvertFrom(null, System.Globalization.CultureInfo.InvariantCulture, lastPosition);
                    m_hasLastPosition = true;
                }
                else
                {
                    m_hasLastPosition = false;
                }

                // LastModel falls back to its current value, initially "<None>".
                m_lastModel = (string) key.GetValue("LastModel", m_lastModel);
                key.Close();
            }
        }
    }
}
