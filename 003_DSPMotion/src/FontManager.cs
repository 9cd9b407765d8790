/*
 * Supplies the UI fonts by keeping an English and a Japanese Font for each screen role. Each
 * property read returns one of the pair, chosen by Globals.Settings.LanguageUsed at that moment.
 * Initialize loads four embedded font files from resources into separate PrivateFontCollections,
 * then calls UpdateFonts, which builds all sixteen Font objects from the first family of each
 * collection. All state lives in static fields, so Initialize must run before any property is
 * used, and Terminate, which disposes every Font and collection, only after the last use.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DSP_Motion.Properties;

namespace DSP_Motion
{
    internal static class FontManager
    {
        /// <summary>
        /// Every role property works the same way: English selects the EN field and any other
        /// Language value selects the JP one. The result is null until UpdateFonts has run. Both
        /// fields here use the m_oswald family at 10 pt, so category labels look the same in either
        /// language.
        /// </summary>
        public static Font CategoryName
        {  
            get
            {
                if(Globals.Settings.LanguageUsed == Settings.Language.English){
                    return m_categoryNameEN;
                }else{
                    return m_categoryNameJP;
                }
            }
        }
        
        /// <summary>
        /// The largest role, at 30 pt: EN draws with the m_lexend family and JP with
        /// m_soukouMincho.
        /// </summary>
        public static Font SoundName
        {
            get
            {
                if(Globals.Settings.LanguageUsed == Settings.Language.English){
                    return m_soundNameEN;
                }else{
                    return m_soundNameJP;
                }
            }
        }

        /// <summary>
        /// At 16 pt; the JP font uses the m_logoType family with the default Regular style, as do
        /// the other JP fonts built without a style argument.
        /// </summary>
        public static Font SectionName
        {
            get
            {
                if(Globals.Settings.LanguageUsed == Settings.Language.English){
                    return m_sectionNameEN;
                }else{
                    return m_sectionNameJP;
                }
            }
        }

        public static Font ParamName
        {
            get
            {
                if(Globals.Settings.LanguageUsed == Settings.Language.English){
                    return m_paramNameEN;
                }else{
                    return m_paramNameJP;
                }
            }
        }
        
        /// <summary>
        /// The JP message font is the only italic font in the set (m_logoType, 11 pt).
        /// </summary>
        public static Font MessageBox
        {
            get
            {
                if(Globals.Settings.LanguageUsed == Settings.Language.English){
                    return m_messageBoxEN;
                }else{
                    return m_messageBoxJP;
                }
            }
        }
        
        public static Font CommandButton
        {
            get
            {
                if(Globals.Settings.LanguageUsed == Settings.Language.English){
                    return m_commandButtonEN;
                }else{
                    return m_commandButtonJP;
                }
            }
        }

        /// <summary>
        /// EN slider values are bold, while JP ones are Regular at the same 10 pt.
        /// </summary>
        public static Font SliderValue
        {
            get
            {
                if(Globals.Settings.LanguageUsed == Settings.Language.English){
                    return m_sliderValueEN;
                }else{
                    return m_sliderValueJP;
                }
            }
        }

        public static Font EnumButton
        {
            get
            {
                if(Globals.Settings.LanguageUsed == Settings.Language.English){
                    return m_enumButtonEN;
                }else{
                    return m_enumButtonJP;
                }
            }
        }
        
        /// <summary>
        /// Must run before any property is read, because UpdateFonts at the end indexes all four
        /// collections created here.
        /// </summary>
        public static void Initialize()
        {
            // Logging is skipped when Globals.Logger is not set, so this can run before a logger
            // exists.
            if (Globals.Logger != null) {
                Globals.Logger.Write(Logger.Level.Info, "Initializing font manager.");
            }
            
            // Load fancy fonts
            Test.Display("Creating Private Font Collection");
            // Each font file gets its own collection, so Families[0] in UpdateFonts is exactly
            // that file's family rather than one picked from a shared set.
            m_logoType = new PrivateFontCollection();
            LoadFont(m_logoType, Resources.logotypejp_mp_m_1_1);
            
            // Generate EN fonts
            m_lexend = new PrivateFontCollection();
            LoadFont(m_lexend, Resources.LexendGiga_Regular);
            m_oswald = new PrivateFontCollection();
            LoadFont(m_oswald, Resources.Oswald_Regular);
            
            // Generate JP fonts
            m_soukouMincho = new PrivateFontCollection();
            LoadFont(m_soukouMincho, Resources.SoukouMincho);

            Test.Display("Updating fonts");
            UpdateFonts();
        }

        /// <summary>
        /// Rebuilds all sixteen Font fields from the four collections, so Initialize must have
        /// filled them first. A null collection throws NullReferenceException, and a file that
        /// yielded no family makes Families[0] throw IndexOutOfRangeException. Sizes are in points,
        /// the unit Font uses when none is given.
        /// </summary>
        public static void UpdateFonts()
        {
            // Each collection's first family is passed through GameSynth.GUIUtils.InstalledFamily,
            // and the Fonts below are built from what that returns.
            FontFamily logoType = GameSynth.GUIUtils.InstalledFamily(m_logoType.Families[0]);
            FontFamily lexend = GameSynth.GUIUtils.InstalledFamily(m_lexend.Families[0]);
            FontFamily oswald = GameSynth.GUIUtils.InstalledFamily(m_oswald.Families[0]);
            FontFamily soukouMincho = GameSynth.GUIUtils.InstalledFamily(m_soukouMincho.Families[0]);
            // An exact name match: "ja-JP" sets it, while a neutral "ja" culture does not. It
            // reads the OS culture, not Globals.Settings.LanguageUsed.
            bool isJapan = System.Globalization.CultureInfo.CurrentCulture.Name == "ja-JP";
            if (isJapan) {
                // Each branch builds one EN and one JP font per role; which of the two a caller
                // gets is decided later, in the property getters.
                m_categoryNameEN = new Font(oswald, 10, FontStyle.Regular);
                m_categoryNameJP = new Font(oswald, 10, FontStyle.Regular);

                m_soundNameEN = new Font(lexend, 30, FontStyle.Regular);
                m_soundNameJP = new Font(soukouMincho, 30, FontStyle.Regular);

                m_sectionNameEN = new Font(oswald, 16, FontStyle.Regular);
                m_sectionNameJP = new Font(logoType, 16);

                m_paramNameEN = new Font(oswald, 10, FontStyle.Bold);
                m_paramNameJP = new Font(logoType, 11);

                m_messageBoxEN = new Font(oswald, 10, FontStyle.Regular);
                m_messageBoxJP = new Font(logoType, 11, FontStyle.Italic);

                m_commandButtonEN = new Font(oswald, 14, FontStyle.Regular);
                m_commandButtonJP = new Font(logoType, 14, FontStyle.Regular);

                m_sliderValueEN = new Font(oswald, 10, FontStyle.Bold);
                m_sliderValueJP = new Font(logoType, 10, FontStyle.Regular);

                m_enumButtonEN = new Font(oswald, 10, FontStyle.Regular);
                m_enumButtonJP = new Font(logoType, 11);
            }else{
                m_categoryNameEN = new Font(oswald, 10, FontStyle.Regular);
                m_categoryNameJP = new Font(oswald, 10, FontStyle.Regular);

                m_soundNameEN = new Font(lexend, 30, FontStyle.Regular);
                m_soundNameJP = new Font(soukouMincho, 30, FontStyle.Regular);

                m_sectionNameEN = new Font(oswald, 16, FontStyle.Regular);
                m_sectionNameJP = new Font(logoType, 16);

                m_paramNameEN = new Font(oswald, 10, FontStyle.Bold);
                m_paramNameJP = new Font(logoType, 11);

                m_messageBoxEN = new Font(oswald, 10, FontStyle.Regular);
                m_messageBoxJP = new Font(logoType, 11, FontStyle.Italic);

                m_commandButtonEN = new Font(oswald, 14, FontStyle.Regular);
                m_commandButtonJP = new Font(logoType, 14, FontStyle.Regular);

                m_sliderValueEN = new Font(oswald, 10, FontStyle.Bold);
                m_sliderValueJP = new Font(logoType, 10, FontStyle.Regular);

                m_enumButtonEN = new Font(oswald, 10, FontStyle.Regular);
                m_enumButtonJP = new Font(logoType, 11);
            }
        }
        
        /// <summary>
        /// Needs UpdateFonts to have run, since it calls Dispose on every field without a null
        /// check. Afterwards the getters still return these disposed fonts, so no drawing may
        /// follow.
        /// </summary>
        public static void Terminate()
        {
            if (Globals.Logger != null) {
                Globals.Logger.Write(Logger.Level.Info, "Terminating font manager.");
            }
            
            m_categoryNameEN.Dispose();
            m_categoryNameJP.Dispose();
            
            m_soundNameEN.Dispose();
            m_soundNameJP.Dispose();
            
            m_sectionNameEN.Dispose();
            m_sectionNameJP.Dispose();

            m_paramNameEN.Dispose();
            m_paramNameJP.Dispose();

            m_messageBoxEN.Dispose();
            m_messageBoxJP.Dispose();

            m_commandButtonEN.Dispose();
            m_commandButtonJP.Dispose();

            m_sliderValueEN.Dispose();
            m_sliderValueJP.Dispose();

            m_enumButtonEN.Dispose();
            m_enumButtonJP.Dispose();

            // The collections are disposed last, after every Font built from their families.
            m_logoType.Dispose();
            m_lexend.Dispose();
            m_oswald.Dispose();
            m_soukouMincho.Dispose();
        }

        /// <summary>
        /// AddMemoryFont takes a raw pointer, and GDI+ keeps using that memory, so the array stays
        /// pinned for the life of the process.
        /// </summary>
        private static unsafe void LoadFont(PrivateFontCollection fonts, byte[] fontData)
        {
            IntPtr fontPtr;
            GCHandle.Alloc(fontData, GCHandleType.Pinned);
            // fixed yields the address of element 0. The pinned handle above keeps that address
            // valid after the block ends. The length passed is the file's byte count.
            fixed(byte * p = fontData)
            {
                fontPtr = (IntPtr)p;
                fonts.AddMemoryFont(fontPtr, fontData.Length);
            }
        }
		
		/// <summary>
		/// Shows a message box listing the installed UI, current UI and current culture names,
		/// followed by every family name in the four collections. Because it reads the collections,
		/// Initialize must have run.
		/// </summary>
		private static void DumpFonts()
		{
			string fontsList = "Installed UI culture: " + System.Globalization.CultureInfo.InstalledUICulture.Name + System.Environment.NewLine;
			fontsList += "Current UI culture: " + System.Globalization.CultureInfo.CurrentUICulture.Name + System.Environment.NewLine;
			fontsList += "Current culture: " + System.Globalization.CultureInfo.CurrentCulture.Name + System.Environment.NewLine;
			fontsList += System.Environment.NewLine;
			
            fontsList += "Font families in separate PrivateFontCollection:" + System.Environment.NewLine;
            foreach (FontFamily fontFamily in m_logoType.Families) {
                fontsList += fontFamily.Name + System.Environment.NewLine;
            }
            foreach (FontFamily fontFamily in m_lexend.Families) {
                fontsList += fontFamily.Name + System.Environment.NewLine;
            }
            foreach (FontFamily fontFamily in m_oswald.Families) {
                fontsList += fontFamily.Name + System.Environment.NewLine;
            }
            foreach (FontFamily fontFamily in m_soukouMincho.Families) {
                fontsList += fontFamily.Name + System.Environment.NewLine;
            }
			// Fully qualified because FontManager's own MessageBox property would otherwise shadow
			// the Forms class.
			System.Windows.Forms.MessageBox.Show(fontsList, "Font Manager Information");
		}

        /// <summary>
        /// Null until Initialize; UpdateFonts takes its families from these collections.
        /// </summary>
        private static PrivateFontCollection m_logoType = null;
        private static PrivateFontCollection m_lexend = null;
        private static PrivateFontCollection m_oswald = null;
        private static PrivateFontCollection m_soukouMincho = null;

        /// <summary>
        /// One EN/JP pair per role, filled by UpdateFonts and returned by the matching property.
        /// </summary>
        private static Font m_categoryNameEN = null;
        private static Font m_categoryNameJP = null;

        private static Font m_soundNameEN = null;
        private static Font m_soundNameJP = null;

        private static Font m_sectionNameEN = null;
        private static Font m_sectionNameJP = null;

        private static Font m_paramNameEN = null;
        private static Font m_paramNameJP = null;

        private static Font m_messageBoxEN = null;
        private static Font m_messageBoxJP = null;

        private static Font m_commandButtonEN = null;
        private static Font m_commandButtonJP = null;

        private static Font m_sliderValueEN = null;
        private static Font m_sliderValueJP = null;

        private static Font m_enumButtonEN = null;
        private static Font m_enumButtonJP = null;
    }
}
