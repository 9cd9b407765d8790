/*
 * Loads five embedded font files into one private font collection, builds the Font objects the
 * interface draws with, and hands them out through static getters. Initialize must run first: it
 * fills the collection from resource byte arrays, pinning each one, and then calls UpdateFonts.
 * UpdateFonts indexes the collection's families through one of two enum orders, chosen by the
 * current culture. Most text roles keep an English and a Japanese font side by side, and their
 * getters pick one on every read from the language in the global settings. Terminate disposes Font
 * objects and then the collection.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.InteropServices;

namespace DSP_SciFi
{
    static class FontManager
    {
        /// <summary>
        /// Index of each family in the converted families array when the current culture is not
        /// ja-JP. Member order is the index, so Oswald_Stencil is 3 and picks families[3];
        /// reordering members changes which face every font uses.
        /// </summary>
        private enum FamilyEN : int
        {
            LogoTypeJP,
            LatoBold,
            Oswald_Regular,
            Oswald_Stencil,
            SF_Movie_Poster_Bold,
        }
        /// <summary>
        /// Same families in the order used under ja-JP. Here LogoTypeJP is last (4) and
        /// Oswald_Stencil is 2, so an index taken from FamilyEN would pick a different face.
        /// </summary>
        private enum FamilyJP : int
        {
            LatoBold,
            Oswald_Regular,
            Oswald_Stencil,
            SF_Movie_Poster_Bold,
            LogoTypeJP,
        }

        /// <summary>
        /// Every Font built in UpdateFonts comes from this collection's Families, so the collection
        /// has to outlive those fonts until Terminate.
        /// </summary>
        private static PrivateFontCollection m_fonts;
        /// <summary>
        /// Shared by both languages; there is no Japanese variant of this font.
        /// </summary>
        public static Font CategoryNumber
        {
            get
            {
                return m_categoryNumber;
            }
        }
        public static Font SoundNumber
        {
            get
            {
                return m_soundNumber;
            }
        }
        /// <summary>
        /// Chosen on each read, so a change to LanguageUsed shows at the next draw without calling
        /// UpdateFonts. Any language other than English gets the JP font.
        /// </summary>
        public static Font SmallSoundName
        {
            get
            {
                if (Globals.Settings.LanguageUsed == Settings.Language.English)
                    return m_smallSoundNameEN;
                else
                    return m_smallSoundNameJP;
            }
        }
        public static Font BigSoundName
        {
            get
            {
                if (Globals.Settings.LanguageUsed == Settings.Language.English)
                    return m_bigSoundNameEN;
                else
                    return m_bigSoundNameJP;
            }
        }
        public static Font SectionName
        {
            get
            {
                if (Globals.Settings.LanguageUsed == Settings.Language.English)
                    return m_sectionNameEN;
                else
                    return m_sectionNameJP;
            }
        }
        public static Font ParamName
        {
            get
            {
                if (Globals.Settings.LanguageUsed == Settings.Language.English)
                    return m_paramNameEN;
                else
                    return m_paramNameJP;
            }
        }
        public static Font MessageBox
        {
            get
            {
                if (Globals.Settings.LanguageUsed == Settings.Language.English)
                    return m_messageBoxEN;
                else
                    return m_messageBoxJP;
            }
        }
        public static Font CommandButton
        {
            get
            {
                if (Globals.Settings.LanguageUsed == Settings.Language.English)
                    return m_commandButtonEN;
                else
                    return m_commandButtonJP;
            }
        }
        public static Font QuotesNumber
        {
            get
            {
                if (Globals.Settings.LanguageUsed == Settings.Language.English)
                    return m_quotesNumberEN;
                else
                    return m_quotesNumberJP;
            }
        }
        public static Font QuotesText
        {
            get
            {
                if (Globals.Settings.LanguageUsed == Settings.Language.English)
                    return m_quotesTextEN;
                else
                    return m_quotesTextJP;
            }
        }
        public static Font SliderValue
        {
            get
            {
                if (Globals.Settings.LanguageUsed == Settings.Language.English)
                    return m_sliderValueEN;
                else
                    return m_sliderValueJP;
            }
        }

        /// <summary>
        /// Null until UpdateFonts runs, so reading a getter before Initialize returns null.
        /// </summary>
        private static Font m_categoryNumber;
        private static Font m_soundNumber;
        private static Font m_smallSoundNameEN;
        private static Font m_smallSoundNameJP;
        private static Font m_bigSoundNameEN;
        private static Font m_bigSoundNameJP;
        private static Font m_sectionNameEN;
        private static Font m_sectionNameJP;
        private static Font m_paramNameEN;
        private static Font m_paramNameJP;
        private static Font m_messageBoxEN;
        private static Font m_messageBoxJP;
        private static Font m_commandButtonEN;
        private static Font m_commandButtonJP;
        private static Font m_quotesNumberEN;
        private static Font m_quotesNumberJP;
        private static Font m_quotesTextEN;
        private static Font m_quotesTextJP;
        private static Font m_sliderValueEN;
        private static Font m_sliderValueJP;

        /// <summary>
        /// Must run before UpdateFonts or any getter, since UpdateFonts reads m_fonts and it stays
        /// null until this creates it.
        /// </summary>
        public static void Initialize()
        {
            if (Globals.Logger != null) Globals.Logger.Write(Logger.Level.Info, "Initializing font manager.");
            m_fonts = new PrivateFontCollection();
            LoadFont(m_fonts, DSPSciFi.Properties.Resources.Lato_Bold);
            LoadFont(m_fonts, DSPSciFi.Properties.Resources.SF_Movie_Poster_Bold);
            LoadFont(m_fonts, DSPSciFi.Properties.Resources.logotypejp_mp_m_1_1);
            LoadFont(m_fonts, DSPSciFi.Properties.Resources.Oswald_Stencil);
            LoadFont(m_fonts, DSPSciFi.Properties.Resources.Oswald_Regular);

            UpdateFonts();
        }

        /// <summary>
        /// Rebuilds every Font field from the current families, making both English and Japanese
        /// variants whatever LanguageUsed is. A later call replaces the field references, and the
        /// getters then return the new fonts.
        /// </summary>
        public static void UpdateFonts()
        {
            // Array.ConvertAll keeps the collection's order and length, which the enum indices
            // below depend on.
            FontFamily[] families = Array.ConvertAll(m_fonts.Families, GameSynth.GUIUtils.InstalledFamily);
            // Tests the OS culture, not Settings.LanguageUsed, because the index table follows how
            // the collection orders families under that culture. Only the exact name ja-JP selects
            // FamilyJP; any other name, including plain ja, selects FamilyEN.
            if (System.Globalization.CultureInfo.CurrentCulture.Name != "ja-JP")
            {
                // English fonts
                m_categoryNumber = new Font(families[(int)FamilyEN.Oswald_Stencil], 50.0F, FontStyle.Bold);
                m_soundNumber = new Font(families[(int)FamilyEN.Oswald_Stencil], 24.0F, FontStyle.Bold);
                m_smallSoundNameEN = new Font(families[(int)FamilyEN.Oswald_Regular], 11.0F);
                // Whole-number sizes such as 13 convert to the float em size 13.0F, in points by
                // default.
                m_smallSoundNameJP = new Font(families[(int)FamilyEN.LogoTypeJP], 13);
                m_bigSoundNameEN = new Font(families[(int)FamilyEN.SF_Movie_Poster_Bold], 56.0F, FontStyle.Bold);
                m_bigSoundNameJP = new Font(families[(int)FamilyEN.LogoTypeJP], 43);
                m_sectionNameEN = new Font(families[(int)FamilyEN.Oswald_Regular], 14.0F);
                m_sectionNameJP = new Font(families[(int)FamilyEN.LogoTypeJP], 13);
                m_paramNameEN = new Font(families[(int)FamilyEN.Oswald_Regular], 10.0F);
                m_paramNameJP = new Font(families[(int)FamilyEN.LogoTypeJP], 11);
                m_messageBoxEN = new Font(families[(int)FamilyEN.Oswald_Regular], 10.0F);
                m_messageBoxJP = new Font(families[(int)FamilyEN.LogoTypeJP], 11);
                m_commandButtonEN = new Font(families[(int)FamilyEN.LatoBold], 14.0F, FontStyle.Bold);
                // From here down the JP variants reuse the English families and sizes, so
                // switching language changes nothing for these roles.
                m_commandButtonJP = new Font(families[(int)FamilyEN.LatoBold], 14.0F, FontStyle.Bold);
                m_quotesNumberEN = new Font(families[(int)FamilyEN.Oswald_Regular], 8.0F);
                m_quotesNumberJP = new Font(families[(int)FamilyEN.Oswald_Regular], 8.0F);
                m_quotesTextEN = new Font(families[(int)FamilyEN.Oswald_Regular], 11.0F);
                m_quotesTextJP = new Font(families[(int)FamilyEN.Oswald_Regular], 11.0F);
                m_sliderValueEN = new Font(families[(int)FamilyEN.Oswald_Regular], 10.0F);
                m_sliderValueJP = new Font(families[(int)FamilyEN.Oswald_Regular], 10.0F);
            }
            else
            {
                // Japanese fonts (different sets because fonts are named differently in registry)
                m_categoryNumber = new Font(families[(int)FamilyJP.Oswald_Stencil], 50.0F, FontStyle.Bold);
                m_soundNumber = new Font(families[(int)FamilyJP.Oswald_Stencil], 24.0F, FontStyle.Bold);
                m_smallSoundNameEN = new Font(families[(int)FamilyJP.Oswald_Regular], 11.0F);
                m_smallSoundNameJP = new Font(families[(int)FamilyJP.LogoTypeJP], 13);
                m_bigSoundNameEN = new Font(families[(int)FamilyJP.SF_Movie_Poster_Bold], 56.0F, FontStyle.Bold);
                m_bigSoundNameJP = new Font(families[(int)FamilyJP.LogoTypeJP], 43);
                m_sectionNameEN = new Font(families[(int)FamilyJP.Oswald_Regular], 14.0F);
                m_sectionNameJP = new Font(families[(int)FamilyJP.LogoTypeJP], 13);
                m_paramNameEN = new Font(families[(int)FamilyJP.Oswald_Regular], 10.0F);
                m_paramNameJP = new Font(families[(int)FamilyJP.LogoTypeJP], 11);
                m_messageBoxEN = new Font(families[(int)FamilyJP.Oswald_Regular], 10.0F);
                m_messageBoxJP = new Font(families[(int)FamilyJP.LogoTypeJP], 11);
                m_commandButtonEN = new Font(families[(int)FamilyJP.LatoBold], 14.0F, FontStyle.Bold);
                m_commandButtonJP = new Font(families[(int)FamilyJP.LatoBold], 14.0F, FontStyle.Bold);
                m_quotesNumberEN = new Font(families[(int)FamilyJP.Oswald_Regular], 8.0F);
                m_quotesNumberJP = new Font(families[(int)FamilyJP.Oswald_Regular], 8.0F);
                m_quotesTextEN = new Font(families[(int)FamilyJP.Oswald_Regular], 11.0F);
                m_quotesTextJP = new Font(families[(int)FamilyJP.Oswald_Regular], 11.0F);
                m_sliderValueEN = new Font(families[(int)FamilyJP.Oswald_Regular], 10.0F);
                m_sliderValueJP = new Font(families[(int)FamilyJP.Oswald_Regular], 10.0F);
            }
        }

        /// <summary>
        /// Call once at shutdown. Fields are not cleared, so a getter read afterwards returns a
        /// disposed Font.
        /// </summary>
        public static void Terminate()
        {
            if (Globals.Logger != null) Globals.Logger.Write(Logger.Level.Info, "Terminating font manager.");
            // Fonts built on the collection's families are released before the collection itself.
            m_categoryNumber.Dispose();
            m_soundNumber.Dispose();
            m_smallSoundNameEN.Dispose();
            m_smallSoundNameJP.Dispose();
            m_bigSoundNameEN.Dispose();
            m_bigSoundNameJP.Dispose();
            m_sectionNameEN.Dispose();
            m_sectionNameJP.Dispose();
            m_paramNameEN.Dispose();
            m_paramNameJP.Dispose();
            m_messageBoxEN.Dispose();
            m_messageBoxJP.Dispose();
            m_commandButtonEN.Dispose();
            m_commandButtonJP.Dispose();
            m_quotesNumberEN.Dispose();
            m_quotesNumberJP.Dispose();

            // If we don't dispose it before gc, it causes issues with rendering audio
            // Specifically, fonts go really small and they are misplaced
            m_fonts.Dispose();
        }

        // Private functions
        private static unsafe void LoadFont(PrivateFontCollection fonts, byte[] fontData)
        {
            // The byte array stays pinned for the life of the process, because GDI+ keeps using the
            // memory passed to AddMemoryFont.
            GCHandle.Alloc(fontData, GCHandleType.Pinned);
            // fixed only yields the address. The GCHandle above already stops the array from
            // moving, so the pointer stays valid after this block ends.
            fixed (byte* fontDataPtr = fontData)
            {
                // The length is the full byte count of the embedded font resource.
                fonts.AddMemoryFont((IntPtr)fontDataPtr, fontData.Length);
            }
        }
    }
}
