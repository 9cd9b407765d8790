using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
namespace DSP_SciFi
{
    /// <summary>
    /// Holds one preset category: its button artwork in both languages and a fixed list of
    /// MaxSounds sound slots.
    /// </summary>
    public class Category
    {
        #region Constants
        public static readonly Point Offset = new Point(30, 30);
        public static readonly Size  ButtonSize = new Size(150, 80);
        public static uint MaxSounds = 12;
        /// <summary>
        /// One hit-test path per sound slot, shared by all categories because slot positions are
        /// the same in each.
        /// </summary>
        public static GraphicsPath[] SoundZones = new GraphicsPath[MaxSounds];
        #endregion

        #region Enums
        public enum CategoryState
        {
            Normal,
            Hover,
            Selected
        }
        public enum Names
        {
            Ambiences,
            Interfaces,
            Lifeforms,
            Mechanisms,
            Vehicles,
            Weapons
        }
        #endregion

        #region Properties
        public CategoryState State
        {
            get { return m_state; }
            set { m_state = value; }
        }
        public List<Sound> Sounds
        {
            get { return m_sounds; }
            set { m_sounds = value; }
        }
        public int SelectedSound
        {
            get { return m_selectedSound; }
            set { m_selectedSound = value; }
        }
        #endregion

        #region Attributes
        public readonly string Name = "";
        private CategoryState m_state;
        private List<Sound> m_sounds = new List<Sound>();
        private int m_selectedSound;
        private Bitmap m_bmpNormalEN, m_bmpHoverEN, m_bmpSelectedEN,
                       m_bmpNormalJP, m_bmpHoverJP, m_bmpSelectedJP;
        #endregion

        #region Methods
        #region Constructors
        /// <summary>
        /// soundNamesJP must be at least as long as soundNames, since it is indexed by the same i.
        /// Names beyond MaxSounds are ignored.
        /// </summary>
        public Category(string name, string[] soundNames, string[] soundNamesJP)
        {
            Name = name;
            // Resource names follow "SF_<NAME>_CATEGORY_BTN_<STATE>_<LANG>", for example
            // "SF_WEAPONS_CATEGORY_BTN_HOVER_EN" for name "Weapons".
            string bmpName_Prefix = String.Concat("SF_", name.ToUpperInvariant(), "_CATEGORY_BTN_");
            m_bmpNormalEN = (Bitmap)DSPSciFi.Properties.Resources
                                              .ResourceManager
                                              .GetObject(String.Concat(bmpName_Prefix, "NORMAL_EN"));
            m_bmpHoverEN = (Bitmap)DSPSciFi.Properties.Resources
                                             .ResourceManager
                                             .GetObject(String.Concat(bmpName_Prefix, "HOVER_EN"));
            m_bmpSelectedEN = (Bitmap)DSPSciFi.Properties.Resources
                                                .ResourceManager
                                                .GetObject(String.Concat(bmpName_Prefix, "SELECTED_EN"));
            m_bmpNormalJP = (Bitmap)DSPSciFi.Properties.Resources
                                              .ResourceManager
                                              .GetObject(String.Concat(bmpName_Prefix, "NORMAL_JP"));
            m_bmpHoverJP = (Bitmap)DSPSciFi.Properties.Resources
                                             .ResourceManager
                                             .GetObject(String.Concat(bmpName_Prefix, "HOVER_JP"));
            m_bmpSelectedJP = (Bitmap)DSPSciFi.Properties.Resources
                                                .ResourceManager
                                                .GetObject(String.Concat(bmpName_Prefix, "SELECTED_JP"));

            // Load the sounds
            for (int i = 0; i < MaxSounds; ++i)
            {
                Sound newSound = null;

                // Slots past the given names become Unused placeholders, so Sounds always holds
                // exactly MaxSounds entries.
                if (i < soundNames.Length)
                {
                    newSound = new Sound(soundNames[i], soundNamesJP[i]);

                    // The first real sound starts selected, matching SelectedSound = 0 below.
                    if (i == 0)
                    {
                        newSound.State = Sound.SoundState.Selected;
                    }
                    else
                    {
                        newSound.State = Sound.SoundState.Normal;
                    }
                }
                else
                {
                    newSound = new Sound("", "");
                    newSound.State = Sound.SoundState.Unused;
                }

                m_sounds.Add(newSound);
            }

            SelectedSound = 0;
        }
        #endregion
        public Bitmap GetCurrentBitmap()
        {
            switch (m_state)
            {
                case CategoryState.Normal:
                    // Any language other than English falls back to the Japanese artwork.
                    switch (Globals.Settings.LanguageUsed)
                    {
                        case Settings.Language.English: return m_bmpNormalEN;
                        default: return m_bmpNormalJP;
                    }
                case CategoryState.Hover:
                    switch (Globals.Settings.LanguageUsed)
                    {
                        case Settings.Language.English: return m_bmpHoverEN;
                        default: return m_bmpHoverJP;
                    }
                case CategoryState.Selected:
                    switch (Globals.Settings.LanguageUsed)
                    {
                        case Settings.Language.English: return m_bmpSelectedEN;
                        default: return m_bmpSelectedJP;
                    }
            }

            // Only reached if m_state holds a value outside the enum.
            return null;
        }
        #endregion
    }
}
