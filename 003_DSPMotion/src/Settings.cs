/*
 * Holds user preferences, window state and a launch count, and persists them under three subkeys
 * of HKEY_CURRENT_USER. The constructor sets defaults first, then Read overwrites each value the
 * registry holds, so a missing key or value leaves the default in place. Write stores the
 * booleans, sample rate, bit depth and three enums as text, the visualizer and duration unit as
 * numbers cast to short, and the window rectangle as invariant-culture text. Read parses each back
 * with the matching Convert or Enum.Parse call.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Microsoft.Win32;

namespace DSP_Motion
{
    public class Settings
    {
        /// <summary>
        /// Stored by member name and parsed back with Enum.Parse, so renaming a member makes a
        /// previously saved value throw in Read.
        /// </summary>
        public enum Language
        {
            English,
            Japanese
        }

        /// <summary>
        /// Saved by name like Language, so UseLastSelectedsound must keep its exact spelling for
        /// saved values to parse.
        /// </summary>
        public enum MotionSelectionMode
        {
            KeepSound,
            UseLastSelectedsound
        }

        /// <summary>
        /// Defaults applied by the constructor; the field initializers below repeat the same
        /// numbers.
        /// </summary>
        public const float DEFAULT_SAMPLE_RATE = 44100.0f;
        public const ushort DEFAULT_BIT_DEPTH = 16;
        public const DurationUnit DEFAULT_DURATION_UNIT = DurationUnit.Percents;
        /// <summary>
        /// Saved as its numeric value, so Percents must stay 0 and Seconds 1 for saved settings to
        /// keep their meaning.
        /// </summary>
        public enum DurationUnit
        {
            Percents,
            Seconds
        }

        /// <summary>
        /// The path fields start empty here and the constructor sets them to the user's Personal
        /// folder. Read replaces each one only if the Paths subkey holds it.
        /// </summary>
        private string m_soundParametersFolder = "";
        public string SoundParametersFolder
        {
            get { return m_soundParametersFolder; }
            set { m_soundParametersFolder = value; }
        }

        private string m_renderedAudioFolder = "";
        public string RenderedAudioFolder
        {
            get { return m_renderedAudioFolder; }
            set { m_renderedAudioFolder = value; }
        }

        private string m_snappedAudioFolder = "";
        public string SnappedAudioFolder
        {
            get { return m_snappedAudioFolder; }
            set { m_snappedAudioFolder = value; }
        }
        
        
        private string m_unityProjectsFolder = "";
        public string UnityProjectsFolder
        {
            get { return m_unityProjectsFolder; }
            set { m_unityProjectsFolder = value; }
        }
        
        
        private string m_audioEditorPath = "";
        public string AudioEditorPath
        {
            get { return m_audioEditorPath; }
            set { m_audioEditorPath = value; }
        }
        
        /// <summary>
        /// Stored under Editing as the text "True" or "False".
        /// </summary>
        private bool m_bConfirmBeforeReset = true;

        private Category.Names m_defaultMotion = Category.Names.Move;
        public Category.Names DefaultMotion
        {
            get { return m_defaultMotion; }
            set { m_defaultMotion = value; }
        }

        private float m_sampleRate = 44100.0f;
        public float SampleRate
        {
            get { return m_sampleRate; }
            set { m_sampleRate = value; }
        }

        private ushort m_bitDepth = 16;
        public ushort BitDepth
        {
            get { return m_bitDepth; }
            set { m_bitDepth = value; }
        }
        
        /// <summary>
        /// Has no initializer, so it holds DurationUnit.Percents (value 0) even before the
        /// constructor sets it explicitly.
        /// </summary>
        private DurationUnit m_durationUnit;
        public DurationUnit CurveDurationUnit
        {
            get { return m_durationUnit; }
            set { m_durationUnit = value; }
        }

        private Language m_language;
        public Language LanguageUsed
        {
            get { return m_language; }
            set { m_language = value; }
        }

        private MotionSelectionMode m_motionSelection;
        public MotionSelectionMode MotionSelection
        {
            get { return m_motionSelection; }
            set { m_motionSelection = value; }
        }

        /// <summary>
        /// Saved as a number like DurationUnit, so VisualizationType member order fixes what a
        /// stored value means.
        /// </summary>
        private Visualizer.VisualizationType m_visualizer;
        public Visualizer.VisualizationType Visualizer
        {
            get { return m_visualizer; }
            set { m_visualizer = value; }
        }

        /// <summary>
        /// Set to true only when Read finds a LastPosition value; until then LastPosition holds
        /// Rectangle.Empty unless a caller assigns it.
        /// </summary>
        private bool m_hasLastPosition = false;

        private Rectangle m_lastPosition;
        public bool ConfirmBeforeReset
        {
            get { return m_bConfirmBeforeReset; }
            set { m_bConfirmBeforeReset = value; }
        }
        public bool HasLastPosition
        {
            get { return m_hasLastPosition; }
            set { m_hasLastPosition = value; }
        }
        public Rectangle LastPosition
        {
            get { return m_lastPosition; }
            set { m_lastPosition = value; }
        }

        private bool m_wasMinimized = false;
        public bool WasMinimized
        {
            get { return m_wasMinimized; }
            set { m_wasMinimized = value; }
        }

        private bool m_wasMaximized = false;
        public bool WasMaximized
        {
            get { return m_wasMaximized; }
            set { m_wasMaximized = value; }
        }

        /// <summary>
        /// Kept at the top of the settings key rather than in a subkey; Read falls back to an empty
        /// string.
        /// </summary>
        private string m_licenseKey = "";
        public string LicenseKey
        {
            get { return m_licenseKey; }
            set { m_licenseKey = value; }
        }

        /// <summary>
        /// Stored in its own subkey as a 32-bit integer; Write and Read only copy it.
        /// </summary>
        private int m_numberLaunches = 0;
        public int NumberLaunches
        {
            get { return m_numberLaunches; }
            set { m_numberLaunches = value; }
        }

        /// <summary>
        /// All three are relative to HKEY_CURRENT_USER. Settings, window state and launch data each
        /// have a separate subkey, so each can be present or missing on its own.
        /// </summary>
        private string m_settingsKey = "SOFTWARE\\Cylerel\\DSP Motion\\Settings";
        private string m_lastSessionKey = "SOFTWARE\\Cylerel\\DSP Motion\\LastSession";
        private string m_launchesKey = "SOFTWARE\\Cylerel\\DSP Motion\\Data";

        
        /// <summary>
        /// Every default is set here, so an instance is usable even if Read finds nothing in the
        /// registry.
        /// </summary>
        public Settings()
        {
            m_soundParametersFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            m_renderedAudioFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            m_snappedAudioFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            m_unityProjectsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            m_audioEditorPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            m_bConfirmBeforeReset = true;
            m_defaultMotion = Category.Names.Move;
            m_visualizer = DSP_Motion.Visualizer.VisualizationType.Waveform;
            m_motionSelection = MotionSelectionMode.KeepSound;
            // Only the exact name "ja-JP" selects Japanese; for example, "ja" or "en-US" gives
            // English.
            if(CultureInfo.CurrentCulture.Name == "ja-JP"){
                m_language = Language.Japanese;
            }else{
                m_language = Language.English;
            }
            SampleRate = Settings.DEFAULT_SAMPLE_RATE;
            BitDepth = Settings.DEFAULT_BIT_DEPTH;
            CurveDurationUnit = Settings.DurationUnit.Percents;
            m_hasLastPosition = false;
            m_wasMinimized = false;
            m_wasMaximized = false;
        }

        /// <summary>
        /// Creates any missing keys and overwrites every value from the current fields; nothing is
        /// deleted.
        /// </summary>
        public void Write()
        {
            if (Globals.Logger != null) {
                Globals.Logger.Write(Logger.Level.Info, "Writing settings to registry.");
            }
            
            // CreateSubKey opens the key when it exists and creates it otherwise, so a first run
            // needs no setup.
            RegistryKey rkSettings = Registry.CurrentUser.CreateSubKey(m_settingsKey);
            if(rkSettings != null)
            {
                rkSettings.SetValue("LicenseKey", m_licenseKey);
                
                RegistryKey rkFolders = rkSettings.CreateSubKey("Paths");
                rkFolders.SetValue("SoundParametersFolder", m_soundParametersFolder);
                rkFolders.SetValue("RenderedAudioFolder", m_renderedAudioFolder);
                rkFolders.SetValue("SnappedAudioFolder", m_snappedAudioFolder);
                rkFolders.SetValue("UnityProjectsFolder", m_unityProjectsFolder);
                rkFolders.SetValue("AudioEditorPath", m_audioEditorPath);
                rkFolders.Close();
                
                RegistryKey rkEditing = rkSettings.CreateSubKey("Editing");
                // bool.ToString gives "True" or "False", which Convert.ToBoolean in Read parses
                // back.
                rkEditing.SetValue("ConfirmBeforeReset", m_bConfirmBeforeReset.ToString());
                rkEditing.SetValue("DefaultMotion", m_defaultMotion.ToString());
                rkEditing.SetValue("Language", m_language.ToString());
                rkEditing.SetValue("MotionSelection", m_motionSelection.ToString());
                // The enum is cast to short here and converted back with Convert.ToInt16 in Read.
                rkEditing.SetValue("Visualizer", (short)m_visualizer);
                rkEditing.Close();
                
                RegistryKey rkAudio = rkSettings.CreateSubKey("Audio");
                // ToString uses the current culture; the default 44100f is written as "44100".
                rkAudio.SetValue("SampleRate", m_sampleRate.ToString());
                rkAudio.SetValue("BitDepth", m_bitDepth.ToString());
                rkAudio.SetValue("DurationUnit", (short)m_durationUnit);
                rkAudio.Close();

                rkSettings.Close();
            }
            RegistryKey rkLastSession = Registry.CurrentUser.CreateSubKey(m_lastSessionKey);
            if (rkLastSession != null) {                
                RectangleConverter rectCv = new RectangleConverter();
                // The invariant culture formats the rectangle as comma-separated numbers; for
                // example X=10, Y=20, 800 by 600 becomes "10, 20, 800, 600".
                rkLastSession.SetValue("LastPosition", rectCv.ConvertToString(null, CultureInfo.InvariantCulture, m_lastPosition));
                rkLastSession.SetValue("WasMinimized", m_wasMinimized.ToString());
                rkLastSession.SetValue("WasMaximized", m_wasMaximized.ToString());
                rkLastSession.Close();

            }
            
            RegistryKey rkData = Registry.CurrentUser.CreateSubKey(m_launchesKey);
            if (rkData != null) {     
                // A boxed int, so the registry stores it as a DWORD.
                rkData.SetValue("Launches", m_numberLaunches);
            }
        }

        /// <summary>
        /// Call after construction. Every field not found in the registry keeps the value it
        /// already had, and a missing key skips its whole group.
        /// </summary>
        public void Read()
        {
            if (Globals.Logger != null) {
                Globals.Logger.Write(Logger.Level.Info, "Reading settings from registry.");
            }
            
            // OpenSubKey opens the key read-only and returns null when it does not exist, as on a
            // first run.
            RegistryKey rkSettings = Registry.CurrentUser.OpenSubKey(m_settingsKey);
            if(rkSettings != null)
            {
                m_licenseKey = (string)rkSettings.GetValue("LicenseKey", "");
                
                RegistryKey rkFolders = rkSettings.OpenSubKey("Paths");
                if(rkFolders != null)
                {
                    // Each lookup passes the current field as the default, so an absent value
                    // changes nothing.
                    m_soundParametersFolder = (string)rkFolders.GetValue("SoundParametersFolder", m_soundParametersFolder);
                    m_renderedAudioFolder = (string)rkFolders.GetValue("RenderedAudioFolder", m_renderedAudioFolder);
                    m_snappedAudioFolder = (string)rkFolders.GetValue("SnappedAudioFolder", m_snappedAudioFolder);
                    m_unityProjectsFolder = (string)rkFolders.GetValue("UnityProjectsFolder", m_unityProjectsFolder);
                    m_audioEditorPath = (string)rkFolders.GetValue("AudioEditorPath", m_audioEditorPath);
                    rkFolders.Close();
                }
                
                RegistryKey rkEditing = rkSettings.OpenSubKey("Editing");
                if(rkEditing != null)
                {
                    m_bConfirmBeforeReset = Convert.ToBoolean(rkEditing.GetValue("ConfirmBeforeReset", m_bConfirmBeforeReset));
                    string strDefaultMotion = rkEditing.GetValue("DefaultMotion", Category.Names.Move.ToString()).ToString();
                    // Enum.Parse is case-sensitive here and throws ArgumentException on a name
                    // that is not a member; nothing in this method catches it.
                    m_defaultMotion = (Category.Names)Enum.Parse(typeof(Category.Names), strDefaultMotion);
                    // If the Editing key exists but has no Language value, the fallback is
                    // English, not the culture-based choice the constructor made.
                    string strLanguage = rkEditing.GetValue("Language", Language.English.ToString()).ToString();
                    m_language = (Language)Enum.Parse(typeof(Language), strLanguage);
                    string strSelectionMode = rkEditing.GetValue("MotionSelection", MotionSelectionMode.KeepSound.ToString()).ToString();
                    m_motionSelection = (MotionSelectionMode)Enum.Parse(typeof(MotionSelectionMode), strSelectionMode);
                    // Convert.ToInt16 accepts the stored value whether it comes back as text or as
                    // a number.
                    m_visualizer = (Visualizer.VisualizationType)Convert.ToInt16(rkEditing.GetValue("Visualizer", (short)m_visualizer));
                    rkEditing.Close();
                }
                
                RegistryKey rkAudio = rkSettings.OpenSubKey("Audio");
                if(rkAudio != null)
                {
                    // Convert.ToSingle parses stored text with the current culture; when the value
                    // is absent it receives the float field itself.
                    SampleRate = Convert.ToSingle(rkAudio.GetValue("SampleRate", m_sampleRate));
                    BitDepth = Convert.ToUInt16(rkAudio.GetValue("BitDepth", m_bitDepth));
                    m_durationUnit = (DurationUnit)Convert.ToInt16(rkAudio.GetValue("DurationUnit", (short)m_durationUnit));
                    rkAudio.Close();
                }
                rkSettings.Close();
            }

            RegistryKey rkLastSession = Registry.CurrentUser.OpenSubKey(m_lastSessionKey);
            if (rkLastSession != null)
            {
                // A missing flag reads as false.
                m_wasMinimized = Convert.ToBoolean(rkLastSession.GetValue("WasMinimized", false));
                m_wasMaximized = Convert.ToBoolean(rkLastSession.GetValue("WasMaximized", false));
                if (rkLastSession.GetValue("LastPosition") != null) {
                    RectangleConverter rectCv = new RectangleConverter();
                    string strPosition = (string)rkLastSession.GetValue("LastPosition");
                    
                    // Replace non value characters with a comma
                    char[] chars = new char[] { '-', '+', '1', '2', '3', '4', '5', '6', '7', '8', '9', '0' };
                    // Turns every character that is not whitespace, a digit, '+' or '-' into a
                    // comma, so any separator becomes the one the invariant converter expects; for
                    // example "10; 20; 800; 600" becomes "10, 20, 800, 600". Replacing in place
                    // keeps the length, so the index stays aligned.
                    for (int i = 0; i < strPosition.Length; i++) {
                        char c = strPosition[i];
                        if (!char.IsWhiteSpace(c) && !chars.Contains(c)) {
                            strPosition = strPosition.Remove(i, 1).Insert(i, ",");
                        }
                    }
                    
                    // The converter needs exactly four integers; any other count throws, and then
                    // HasLastPosition is not set.
                    m_lastPosition = (Rectangle)rectCv.ConvertFrom(null, CultureInfo.InvariantCulture, strPosition);
                    m_hasLastPosition = true;
                } else {
                    m_hasLastPosition = false;
                }
                rkLastSession.Close();
            }
            
            RegistryKey rkData = Registry.CurrentUser.OpenSubKey(m_launchesKey);
            if (rkData != null) {
                // Defaults to 0 when the value is missing.
                m_numberLaunches = Convert.ToInt32(rkData.GetValue("Launches", 0));
            }
        }
    }
}
