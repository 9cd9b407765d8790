using DSP_SciFi;
using GameSynth;
using GameSynth.Data;
using GameSynth.Export.DSPSeriesExporter;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace DSP_SciFi
{
    /// <summary>
    /// One preset: its display names, picture, DSP patch and GameSynth patch, all loaded from
    /// embedded resources.
    /// </summary>
    public class Sound
    {
        #region Constants
        public static readonly Size ButtonSize = new Size(125, 30);
        #endregion

        #region Enums
        public enum SoundState
        {
            Normal,
            Hover,
            Selected,
            Unused
        }
        #endregion

        #region Properties
        public SoundState State
        {
            get { return m_state; }
            set { m_state = value; }
        }
        public DSPPatch Patch
        {
            get { return m_patch; }
            set { m_patch = value; }
        }
        public GameSynth.Data.Patch GameSynthPatch
        {
            get { return m_gsPatch; }
            set { m_gsPatch = value; }
        }
        public int SelectedSection
        {
            get { return m_selectedSection; }
            set { m_selectedSection = value; }
        }
        public GraphicsPath[] SectionZones
        {
            get { return m_sectionZones; }
            set { m_sectionZones = value; }
        }
        #endregion

        #region Attributes
        public readonly string Name = "";
        public readonly string NameJP = "";
        public readonly Bitmap Picture;
        private SoundState m_state;
        /// <summary>
        /// Button images are shared by all sounds because they do not depend on the sound itself.
        /// </summary>
        private static readonly Bitmap NormalBitmap = (Bitmap)DSPSciFi.Properties.Resources
                                                                          .ResourceManager
                                                                          .GetObject("SF_MAIN_SOUND_BTN_NORMAL");
        private static readonly Bitmap HoverBitmap = (Bitmap)DSPSciFi.Properties.Resources
                                                                       .ResourceManager
                                                                       .GetObject("SF_MAIN_SOUND_BTN_HOVER");
        private static readonly Bitmap UnusedBitmap = (Bitmap)DSPSciFi.Properties.Resources
                                                                        .ResourceManager
                                                                        .GetObject("SF_MAIN_SOUND_BTN_NOCONTENT");
        private static readonly Bitmap SelectedBitmap = (Bitmap)DSPSciFi.Properties.Resources
                                                                          .ResourceManager
                                                                          .GetObject("SF_MAIN_SOUND_BTN_SELECTED");
        private DSPPatch m_patch;
        private GameSynth.Data.Patch m_gsPatch;
        private int m_selectedSection;
        private GraphicsPath[] m_sectionZones;

        public static readonly int ButtonWidth = Sound.ButtonSize.Width;
        public static readonly int ButtonHeight = Sound.ButtonSize.Height;
        #endregion

        #region Methods
        #region Constructors
        public Sound(string name,
                     string nameJP)
        {
            // The placeholder picture is set first so it remains when no matching picture resource
            // exists.
            Picture = (Bitmap)DSPSciFi.Properties.Resources
                                            .ResourceManager
                                            .GetObject("SF_NOPICTURE_BKGND");

            // Set the names
            Name = name;

            // An empty name marks an Unused slot: it keeps no Japanese name, picture or patches,
            // and m_patch stays null.
            if (name == "")
            {
                return;
            }

            NameJP = nameJP;

            // Attempt to load the image of the patch
            string picName = "";
            try
            {
                // Spaces are removed and upper-cased, e.g. "Laser Gun" looks for a resource
                // containing "LASERGUN_". Single throws on zero or several matches, which leaves
                // the placeholder picture.
                picName = name.Replace(" ", "").ToUpperInvariant();
                picName = Globals.Assembly
                                        .GetManifestResourceNames()
                                        .Single(str => str.Contains(picName + "_"));
                // Removes the extension and namespace to get the bare resource key for the
                // ResourceManager.
                picName = picName.Remove(picName.LastIndexOf("."));
                picName = picName.Substring(picName.LastIndexOf(".") + 1);
                Picture = (Bitmap)DSPSciFi.Properties.Resources
                                            .ResourceManager
                                            .GetObject(picName);
            }
            catch
            {
            }

            // Attempt to load the dsppatch file
            m_patch = new DSPPatch();

            string resName = "";
            try
            {
                // Example: name "Laser" matches the manifest resource ending "SF_Laser.dsppatch".
                // The match is case-sensitive, unlike the picture lookup.
                resName = String.Concat("SF_", name, ".dsppatch");
                resName = Globals.Assembly
                                        .GetManifestResourceNames()
                                        .Single(str => str.EndsWith(resName));

                string sErr = "";
                if (!m_patch.Read(Globals.Assembly.GetManifestResourceStream(resName),
                                  resName,
                                  out sErr))
                {
                    MessageBox.Show(sErr,
                                                        "Unable to read DSP Sci-Fi patch",
                                                        MessageBoxButtons.OK,
                                                        MessageBoxIcon.Error);
                }

                // Load the GS patch
                resName = resName.Replace(".dsppatch", ".gspatch");
                resName = resName.Replace(".SF_", ".GS_");
                LoadGameSynthPatch(Globals.Assembly.GetManifestResourceStream(resName),
                                       resName);
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// Returns false when the type cannot be found or reading fails; m_gsPatch may then hold a
        /// partly read or null patch.
        /// </summary>
        private bool LoadGameSynthPatch(Stream stream, string name)
        {
            try
            {
                Type patchType = XmlUtils.GetPatchType(stream);
                if (patchType == null)
                {
                    return false;
                }

                // Set before Read, since the patch reader takes its current path from this global.
                GameSynth.Globals.CurrentReadPatchPath = name;
                m_gsPatch = Activator.CreateInstance(patchType) as GameSynth.Data.Patch;
                var xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                if (stream != null)
                {
                    // GetPatchType has already consumed the stream, so it is rewound before
                    // loading.
                    stream.Position = 0;
                    xmlDoc.Load(stream);
                    stream.Position = 0;
                }
                if (m_gsPatch == null ||
                    !m_gsPatch.Read(stream, name, GameSynth.Data.Patch.LoadingSource.PatchPlayer))
                {
                    throw new Exception();
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public Bitmap GetButtonBitmap()
        {
            switch (m_state)
            {
                case SoundState.Hover: return Sound.HoverBitmap;
                case SoundState.Normal: return Sound.NormalBitmap;
                case SoundState.Selected: return Sound.SelectedBitmap;
                case SoundState.Unused: return Sound.UnusedBitmap;
                // Values outside the enum are shown as empty slots.
                default: return Sound.UnusedBitmap;
            }
        }
        #endregion
    }
}
