/*
 * Holds the user's preferences and window state in memory and mirrors them to HKEY_CURRENT_USER.
 * The constructor sets defaults, Read overlays whatever the registry holds, and Write stores the
 * current values back. Preferences go under a Settings key split into Paths, Editing and Audio
 * subkeys; window placement goes under LastSession, and a 13-byte bitmap of read quotes under
 * Data. Non-string values are stored as their ToString text and parsed back with Convert or
 * Enum.Parse, so Read expects the formats Write produced. The quote methods set and count bits in
 * that bitmap between Read and Write.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Globalization;
using System.ComponentModel;
using Microsoft.Win32;

namespace DSP_SciFi
{
    public class Settings
    {
        // Constants
        public enum Language
        {
            English,
            Japanese
        }

        // Constructors
        public Settings()
        {
            // Every folder and the editor path start as the user's Personal (Documents) folder.
            // Read replaces one only when its registry value exists.
            m_soundParametersFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            m_renderedAudioFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            m_snappedAudioFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            m_unityProjectsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            m_audioEditorPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            m_bConfirmBeforeReset = true;
            // Ambiences is also what Read falls back to when the DefaultCategory value is missing.
            m_defaultCategory = Category.Names.Ambiences;
            // The starting language follows the OS culture, and only the exact name ja-JP gives
            // Japanese. A saved Language value in the Editing key overrides it in Read.
            if (System.Globalization.CultureInfo.CurrentCulture.Name == "ja-JP") m_language = Language.Japanese;
            else m_language = Language.English;
            SampleRate = DEFAULT_SAMPLE_RATE;
            BitDepth = DEFAULT_BIT_DEPTH;
            // Stays false until Read finds a LastPosition value.
            m_hasLastPosition = false;
            m_wasMinimized = false;
            m_wasMaximized = false;
        }

        // Public accessors
        public string SoundParametersFolder
        {
            get
            {
                return m_soundParametersFolder;
            }
            set
            {
                m_soundParametersFolder = value;
            }
        }
        public string RenderedAudioFolder
        {
            get
            {
                return m_renderedAudioFolder;
            }
            set
            {
                m_renderedAudioFolder = value;
            }
        }
        public string SnappedAudioFolder
        {
            get
            {
                return m_snappedAudioFolder;
            }
            set
            {
                m_snappedAudioFolder = value;
            }
        }
        public string UnityProjectsFolder
        {
            get
            {
                return m_unityProjectsFolder;
            }
            set
            {
                m_unityProjectsFolder = value;
            }
        }
        public string AudioEditorPath
        {
            get
            {
                return m_audioEditorPath;
            }
            set
            {
                m_audioEditorPath = value;
            }
        }
        public Category.Names DefaultCategory
        {
            get
            {
                return m_defaultCategory;
            }
            set
            {
                m_defaultCategory = value;
            }
        }
        public float SampleRate
        {
            get
            {
                return m_sampleRate;
            }
            set
            {
                m_sampleRate = value;
            }
        }
        public UInt16 BitDepth
        {
            get
            {
                return m_bitDepth;
            }
            set
            {
                m_bitDepth = value;
            }
        }
        public Settings.Language LanguageUsed
        {
            get
            {
                return m_language;
            }
            set
            {
                m_language = value;
            }
        }
        public bool ConfirmBeforeReset
        {
            get
            {
                return m_bConfirmBeforeReset;
            }
            set
            {
                m_bConfirmBeforeReset = value;
            }
        }
        public bool HasLastPosition
        {
            get
            {
                return m_hasLastPosition;
            }
            set
            {
                m_hasLastPosition = value;
            }
        }
        public Rectangle LastPosition
        {
            get
            {
                return m_lastPosition;
            }
            set
            {
                m_lastPosition = value;
            }
        }
        public bool WasMinimized
        {
            get
            {
                return m_wasMinimized;
            }
            set
            {
                m_wasMinimized = value;
            }
        }
        public bool WasMaximized
        {
            get
            {
                return m_wasMaximized;
            }
            set
            {
                m_wasMaximized = value;
            }
        }

        public string LicenseKey
        {
            get
            {
                return m_licenseKey;
            }
            set
            {
                m_licenseKey = value;
            }
        }

        // Variables        
        public const float DEFAULT_SAMPLE_RATE = 44100f;
        public const UInt16 DEFAULT_BIT_DEPTH = 16;
        private string m_soundParametersFolder = "";
        private string m_renderedAudioFolder = "";
        private string m_snappedAudioFolder = "";
        private string m_unityProjectsFolder = "";
        private string m_audioEditorPath = "";
        private Language m_language;
        private Category.Names m_defaultCategory;
        private bool m_bConfirmBeforeReset = true;
        private bool m_hasLastPosition;
        private Rectangle m_lastPosition;
        private bool m_wasMinimized;
        private bool m_wasMaximized;
        private float m_sampleRate = DEFAULT_SAMPLE_RATE;
        private UInt16 m_bitDepth = DEFAULT_BIT_DEPTH;

        // Registry keys and state
        private string m_settingsKey = @"SOFTWARE\Tsugi\DSP SciFi\Settings";
        private string m_lastSessionKey = @"SOFTWARE\Tsugi\DSP SciFi\LastSession";
        private string m_quotesKey = @"SOFTWARE\Tsugi\DSP SciFi\Data";
        /// <summary>
        /// One bit per quote: 13 bytes give 104 bits, addressed by quote number in SetQuoteRead.
        /// </summary>
        private byte[] m_quotesState = new byte[13];
        private string m_licenseKey = "";

        // Register the settings to Windows registry
        public void Write()
        {
            if (Globals.Logger != null) Globals.Logger.Write(Logger.Level.Info, "Writing settings to registry.");

            // Write the settings to registry
            RegistryKey settingsRegistry = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(m_settingsKey);
            // CreateSubKey opens the key or creates it with write access. The whole settings block
            // is skipped if it returns null.
            if (settingsRegistry != null)
            {
                // Write license key
                settingsRegistry.SetValue("LicenseKey", m_licenseKey);

                // Write project paths
                RegistryKey projectPathsRegistry = settingsRegistry.CreateSubKey("Paths");
                projectPathsRegistry.SetValue("SoundParametersFolder", m_soundParametersFolder);
                projectPathsRegistry.SetValue("RenderedAudioFolder", m_renderedAudioFolder);
                projectPathsRegistry.SetValue("SnappedAudioFolder", m_snappedAudioFolder);
                projectPathsRegistry.SetValue("UnityProjectsFolder", m_unityProjectsFolder);
                projectPathsRegistry.SetValue("AudioEditorPath", m_audioEditorPath);
                projectPathsRegistry.Close();

                // Write editing settings
                RegistryKey editingRegistry = settingsRegistry.CreateSubKey("Editing");
                // Booleans and enums are stored as text, e.g. "True" and "Ambiences". Read turns
                // them back with Convert.ToBoolean and Enum.Parse.
                editingRegistry.SetValue("ConfirmBeforeReset", m_bConfirmBeforeReset.ToString());
                editingRegistry.SetValue("DefaultCategory", m_defaultCategory.ToString());
                editingRegistry.SetValue("Language", m_language.ToString());
                editingRegistry.Close();

                // Write audio settings
                RegistryKey audioRegistry = settingsRegistry.CreateSubKey("Audio");
                // Stored as text, e.g. 44100 becomes "44100". Read converts it back with
                // Convert.ToSingle and Convert.ToUInt16.
                audioRegistry.SetValue("SampleRate", m_sampleRate.ToString());
                audioRegistry.SetValue("BitDepth", m_bitDepth.ToString());
                audioRegistry.Close();

                settingsRegistry.Close();
            }

            // Need to keep the location of the app for the next session, to prevent this app's main 
            // window opening from starting in a wrong location when it is the first time this app opens on a  
            // current effect). This location will modify the default location for the first launch of this app.
            RegistryKey lastSessionStateRegistry = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(m_lastSessionKey);
            if (lastSessionStateRegistry != null)
            {
                RectangleConverter conv = new RectangleConverter();
                // Written with the invariant culture, giving text such as "10, 20, 800, 600" for
                // X, Y, width and height.
                lastSessionStateRegistry.SetValue("LastPosition", conv.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, m_lastPosition));
                lastSessionStateRegistry.SetValue("WasMinimized", m_wasMinimized.ToString());
                lastSessionStateRegistry.SetValue("WasMaximized", m_wasMaximized.ToString());
                lastSessionStateRegistry.Close();
            }

            RegistryKey dataRegistry = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(m_quotesKey);
            if (dataRegistry != null)
            {
                // The whole quote bitmap is saved as one REG_BINARY value.
                dataRegistry.SetValue("UX", m_quotesState, RegistryValueKind.Binary);
            }
        }

        // Retrieve settings from registry
        public void Read()
        {
            if (Globals.Logger != null) Globals.Logger.Write(Logger.Level.Info, "Reading settings from registry.");
            // Read settings from registry
            RegistryKey settingsRegistry = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(m_settingsKey);
            // Opened read-only. When the key is missing, every constructor default stays in place.
            if (settingsRegistry != null)
            {
                // Read license key
                m_licenseKey = (string)settingsRegistry.GetValue("LicenseKey", "");                

                // Read project paths
                RegistryKey projectPathsRegistry = settingsRegistry.OpenSubKey("Paths");
                if (projectPathsRegistry != null)
                {
                    // The current field is passed as the default, so a missing value keeps the
                    // constructor's Documents path.
                    m_soundParametersFolder = (string)projectPathsRegistry.GetValue("SoundParametersFolder", m_soundParametersFolder);
                    m_renderedAudioFolder = (string)projectPathsRegistry.GetValue("RenderedAudioFolder", m_renderedAudioFolder);
                    m_snappedAudioFolder = (string)projectPathsRegistry.GetValue("SnappedAudioFolder", m_snappedAudioFolder);
                    m_unityProjectsFolder = (string)projectPathsRegistry.GetValue("UnityProjectsFolder", m_unityProjectsFolder);
                    m_audioEditorPath = (string)projectPathsRegistry.GetValue("AudioEditorPath", m_audioEditorPath);
                    projectPathsRegistry.Close();
                }

                // Read editing settings
                RegistryKey editingRegistry = settingsRegistry.OpenSubKey("Editing");
                if (editingRegistry != null)
                {
                    // Accepts the "True"/"False" text Write stores. If the value is absent, the
                    // current field comes back unchanged.
                    m_bConfirmBeforeReset = Convert.ToBoolean(editingRegistry.GetValue("ConfirmBeforeReset", m_bConfirmBeforeReset));
                    string defCat = editingRegistry.GetValue("DefaultCategory", Category.Names.Ambiences.ToString()).ToString();
                    // Enum.Parse throws ArgumentException if the stored text names no
                    // Category.Names member.
                    m_defaultCategory = (Category.Names)Enum.Parse(typeof(Category.Names), defCat);
                    string lang = editingRegistry.GetValue("Language", Language.English.ToString()).ToString();
                    m_language = (Language)Enum.Parse(typeof(Language), lang);
                    editingRegistry.Close();
                }

                // Read audio settings
                RegistryKey audioRegistry = settingsRegistry.OpenSubKey("Audio");
                if (audioRegistry != null)
                {
                    // Goes through the properties. Absent values fall back to the current fields,
                    // 44100 and 16 unless something set them earlier.
                    SampleRate = Convert.ToSingle(audioRegistry.GetValue("SampleRate", m_sampleRate));
                    BitDepth = Convert.ToUInt16(audioRegistry.GetValue("BitDepth", m_bitDepth));
                    audioRegistry.Close();
                }

                settingsRegistry.Close();
            }

            // Need to keep the location of the app for the next session, to prevent this app's main 
            // window opening from starting in a wrong location when it is the first time this app opens on a  
            // current effect). This location will modify the default location for the first launch of this app.
            RegistryKey lastSessionRegistry = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(m_lastSessionKey);
            if (lastSessionRegistry != null)
            {
                // Missing flags read as false.
                m_wasMinimized = Convert.ToBoolean(lastSessionRegistry.GetValue("WasMinimized", false));
                m_wasMaximized = Convert.ToBoolean(lastSessionRegistry.GetValue("WasMaximized", false));

                // Without a saved LastPosition, HasLastPosition reports no saved placement.
                if (lastSessionRegistry.GetValue("LastPosition") != null)
                {
                    RectangleConverter conv = new RectangleConverter();
                    string rectRegString = (string)lastSessionRegistry.GetValue("LastPosition");
                    // Every character that is not whitespace, a sign or a digit becomes a comma,
                    // so text saved with another separator, e.g. "10;20;800;600", turns into
                    // "10,20,800,600" before the invariant parse. The string length never changes,
                    // so the index i stays aligned.
                    char[] refChars = { '-', '+', '1', '2', '3', '4', '5', '6', '7', '8', '9', '0' };
                    for (int i = 0; i < rectRegString.Length; i++)
                        if (!char.IsWhiteSpace(rectRegString[i]) && !refChars.Contains(rectRegString[i]))
                            rectRegString = rectRegString.Remove(i, 1).Insert(i, ",");
                    // ConvertFrom splits on commas and needs exactly four integers; any other
                    // count throws.
                    m_lastPosition = (Rectangle)conv.ConvertFrom(null, System.Globalization.CultureInfo.InvariantCulture, rectRegString);
                    m_hasLastPosition = true;
                }
                else m_hasLastPosition = false;
                lastSessionRegistry.Close();
            }

            RegistryKey dataRegistry = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(m_quotesKey);
            if (dataRegistry != null)
            {
                // A missing UX value gives a fresh, all-clear 13-byte bitmap. A stored value
                // replaces the array with whatever length it has.
                m_quotesState = (byte[])dataRegistry.GetValue("UX", new byte[13]);
            }
        }

        /// <summary>
        /// Sets one quote's bit: byte quote / 8, bit quote % 8, so quote 10 sets bit 2 of byte 1
        /// (mask 0x04). With the 13-byte bitmap, quote must be below 104. The change stays in
        /// memory until Write saves it.
        /// </summary>
        public void SetQuoteRead(uint quote)
        {
            uint byteIndex = quote / 8;
            // Holds the bit position 0 to 7, which the next line shifts into a one-bit mask.
            byte bitMask = (byte)(quote % 8);
            m_quotesState[byteIndex] |= (byte)(1 << (bitMask));
        }

        /// <summary>
        /// Sums the set bits over every byte of the bitmap. A total above 100 clears the bitmap in
        /// memory and returns 0, and a later Write saves the cleared state.
        /// </summary>
        public uint GetNumberQuotesRead()
        {
            uint count = 0;
            for (int i = 0; i < m_quotesState.Length; i++)
            {
                count += CountSetBits(m_quotesState[i]);
            }

            if (count > 100)
            {
                m_quotesState = new byte[13];
                count = 0;
            }

            return count;
        }

        /// <summary>
        /// Clears the lowest set bit on each pass, so the loop runs once per set bit. For example,
        /// 1011 goes to 1010, 1000 and then 0000, returning 3.
        /// </summary>
        private uint CountSetBits(byte b)
        {
            uint c;
            for (c = 0; b != 0; c++)
            {
                b = (byte)(b & (b - 1));
            }

            return c;
        }
    }
}
